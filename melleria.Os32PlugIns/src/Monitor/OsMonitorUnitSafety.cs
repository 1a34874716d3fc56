/*
 * Represents one safety monitor unit whose variable list and error data live in their own XML file
 * in the parent family's directory. LoadXml takes an entry carrying Name, FileName and
 * OsMonitorType attributes, like the Firmware elements of the family list, checks them, and points
 * FileInfo at the named file. It then reads the Os100, Monitoring, Monitor, Unit nesting from that
 * file. Save writes the same nesting back through the MonitorXmlHelper document used for loading,
 * while both GetXml overloads build a Unit element in a document the caller supplies. Name follows
 * SoftwareVersion and FamilyName follows StandardVersion, and both feed the file name and the
 * loader's checks.
 */
using System;
using System.Linq;
using System.Xml;

namespace melleria.Os32PlugIns.Monitor
{
    public class OsMonitorUnitSafety : OsMonitorUnit
    {
        // ---------------------------------------------
        // Definition
        private string _Name = "STANDARD";
        /// <summary>
        /// Name der Firmwareserie
        /// </summary>
        private string _FamilyName = "SAFETYSTANDARD";
        /// <summary>
        /// Standardversion, ggf. mit Index hinter dem SW-Stand
        /// </summary>
        private string _StandardVersion = "SAFETYSTANDARD";
        /// <summary>
        /// Software-Version
        /// </summary>
        private string _SoftwareVersion = "STANDARD";




        /// <summary>
        /// Monitoring Werte
        /// </summary>
        private VariablenList _VariablenList = new VariablenList();


        /// <summary>
        /// The constructors set this field directly, which skips BuildFileInfo; only the Parent
        /// setter derives a file path from it.
        /// </summary>
        private OsMonitorUnitFamily _Parent = null;
        /// <summary>
        /// Null until the Parent setter or LoadXml assigns it, and Save returns false while it is
        /// null.
        /// </summary>
        private System.IO.FileInfo _FileInfo = null;




        /// <summary>
        /// Monitoring Error
        /// </summary>
        private OsMonitorUnitSafetyError _MonitorError = new OsMonitorUnitSafetyError();





        /// <summary>
        /// Never reassigned; both the list entry and the unit file are rejected when their
        /// OsMonitorType attribute differs from its name, compared case-insensitively.
        /// </summary>
        private eOsMonitorType _OsMonitorType = eOsMonitorType.Safety;

        /// <summary>
        /// One document serves loading and saving, so Save clears whatever LoadXml parsed into it.
        /// </summary>
        protected MonitorXmlHelper _XMLHelper = new MonitorXmlHelper();






        public override string Name
        {
            get { return _Name.ToUpper(); }
        }

        /// <summary>
        /// Null or empty assignments are ignored. The getter upper-cases, while BuildFileInfo uses
        /// the stored text as given.
        /// </summary>
        public override string FamilyName
        {
            get { return _FamilyName.ToUpper(); }
            set
            {
                if (string.IsNullOrEmpty(value) == false)
                {
                    _FamilyName = value;
                }
            }
        }

        /// <summary>
        /// Also resets the family to the first five characters: SA060B gives family SA060, and SA06
        /// stays SA06. A null value throws NullReferenceException at the length check.
        /// </summary>
        public override string StandardVersion
        {
            get { return _StandardVersion; }
            set
            {
                _StandardVersion = value;
                if (_StandardVersion.Length > 5)
                {
                    _FamilyName = _StandardVersion.Substring(0, 5);
                }
                else
                {
                    _FamilyName = _StandardVersion;
                }
            }
        }

        /// <summary>
        /// Setting this also renames the unit: after v12, Name returns V12, and that name is used
        /// by BuildFileInfo and by the Name check in LoadUnitNode.
        /// </summary>
        public override string SoftwareVersion
        {
            get { return _SoftwareVersion.ToUpper(); }
            set
            {
                _SoftwareVersion = value;
                this._Name = value;
            }
        }




        public override VariablenList VariablenList
        {
            get { return _VariablenList; }
        }

        public override Variablen Variablen
        {
            get
            {
                if (_VariablenList == null) { return null; }
                return _VariablenList.Current;
            }
        }




        /// <summary>
        /// Each assignment reruns BuildFileInfo; when that returns false, the previous FileInfo
        /// stays.
        /// </summary>
        public override OsMonitorUnitFamily Parent
        {
            get { return _Parent; }
            set
            {
                _Parent = value;
                BuildFileInfo();

            }
        }





        public override System.IO.FileInfo FileInfo
        {
            get { return _FileInfo; }
            set
            {
                _FileInfo = value;
            }
        }




        public OsMonitorUnitSafetyError MonitorError
        {
            get { return _MonitorError; }
        }

        public override eOsMonitorType OsMonitorType
        {
            get { return _OsMonitorType; }
        }







        /// <summary>
        /// Read from the variable list only, although SetFileWrapper passes the wrapper to the
        /// error data as well.
        /// </summary>
        public override Wrapper.Os32FileWrapper FileWrapper
        {
            get
            {
                return VariablenList.FileWrapper;
            }
        }

        public override void SetFileWrapper(ref Wrapper.Os32FileWrapper Source)
        {
            VariablenList.SetFileWrapper(ref Source);
            _MonitorError.SetFileWrapper(ref Source);
        }




        // ---------------------------------------------
        // Constructor
        public OsMonitorUnitSafety(OsMonitorUnitFamily Parent)
        {
            // Assigning the field rather than the property leaves FileInfo null until Parent is
            // set or LoadXml runs.
            this._Parent = Parent;
        }

        public OsMonitorUnitSafety(string Name, OsMonitorUnitFamily Parent)
        {
            this._Name = Name;
            this._Parent = Parent;
        }




        // ---------------------------------------------
        private bool BuildFileInfo()
        {
            // Without a parent, or with a name still exactly STANDARD (case-sensitive), FileInfo
            // is left unchanged and false is returned.
            if (this._Parent == null)
            {
                return false;
            }

            if (this._Name.Equals("STANDARD") == true)
            {
                return false;
            }

            try
            {
                // With family SA060 and name V12, this gives OsMonitorFile_SA060_V12.xml, joined
                // to the parent's directory with a backslash, using the raw fields rather than the
                // upper-cased properties.
                string _FileName = "OsMonitorFile_" + _FamilyName + "_" + this._Name + ".xml";
                string _FullFile = this._Parent.DirectoryInfo.FullName + "\\" + _FileName;
                _FileInfo = new System.IO.FileInfo(_FullFile);
                return true;
            }
            catch (Exception ex)
            {
                string _Message = ex.Message;
                return false;
            }
        }


        /// <summary>
        /// Unlike the family list, the root is built before RemoveAll; the new nodes belong to the
        /// document but are not yet attached, so the clearing leaves them intact. Any exception
        /// returns false.
        /// </summary>
        public override bool Save()
        {
            if (this.FileInfo == null)
            {
                return false;
            }


            try
            {
                System.Xml.XmlDocument _XML = _XMLHelper.XmlDoc;
                XmlDeclaration _Dec = _XML.CreateXmlDeclaration("1.0", "utf-8", "yes");
                XmlNode _Root = GetRootNode();
                _XML.RemoveAll();
                _XML.AppendChild(_Root);
                _XML.InsertBefore(_Dec, _Root);
                _XML.Save(FileInfo.FullName);
                return true;
            }
            catch (Exception ex)
            {
                string _Message = ex.Message;
                return false;
            }
        }


        private XmlNode GetRootNode()
        {
            XmlDocument _XML = _XMLHelper.XmlDoc;
            XmlNode _OS100 = _XML.CreateElement("Os100");
            XmlNode _Monitoring = _XML.CreateElement("Monitoring");
            XmlNode _Monitor = _XML.CreateElement("Monitor");
            XmlNode _Unit = GetUnitNode();
            _Monitor.AppendChild(_Unit);
            _Monitoring.AppendChild(_Monitor);
            _OS100.AppendChild(_Monitoring);
            return _OS100;
        }




        /// <summary>
        /// Holds the upper-cased FamilyName and Name, then the variable list, then the full
        /// OsMonitor_Error element that LoadUnitNode looks for; a child whose GetXml returns null
        /// is left out.
        /// </summary>
        private XmlNode GetUnitNode()
        {
            XmlDocument _XML = _XMLHelper.XmlDoc;
            XmlNode _Unit = _XML.CreateElement("Unit");
            _Unit.Attributes.Append(_XMLHelper.ErzeugeXmlAttribute("Family", FamilyName));
            _Unit.Attributes.Append(_XMLHelper.ErzeugeXmlAttribute("Name", Name));
            _Unit.Attributes.Append(_XMLHelper.ErzeugeXmlAttribute("OsMonitorType", _OsMonitorType.ToString()));

            XmlNode _VariablenList = this.VariablenList.GetXml(_XML);
            if (_VariablenList != null)
            {
                _Unit.AppendChild(_VariablenList);
            }


            _VariablenList = _MonitorError.GetXml(_XML);
            if (_VariablenList != null)
            {
                _Unit.AppendChild(_VariablenList);
            }

            return _Unit;
        }



        /// <summary>
        /// SoftwareVersion is first set to the parent's name and then replaced by the Name
        /// attribute, so a missing Name returns false with the unit named after its family. Each
        /// check returns at once and keeps the changes already made.
        /// </summary>
        public override bool LoadXml(XmlNode XmlRoot, OsMonitorUnitFamily Parent)
        {
            if (XmlRoot == null)
            {
                return false;
            }

            if (Parent == null)
            {
                return false;
            }
            SoftwareVersion = Parent.Name;

            string _Value = _XMLHelper.GetAttributeValue(XmlRoot, "Name");
            if (string.IsNullOrEmpty(_Value) == true)
            {
                return false;
            }
            SoftwareVersion = _Value;

            string _FileName = _XMLHelper.GetAttributeValue(XmlRoot, "FileName");
            if (string.IsNullOrEmpty(_FileName) == true)
            {
                return false;
            }
            // Setting the property runs BuildFileInfo, but the path it derives is replaced below
            // by the one built from the FileName attribute.
            this.Parent = Parent;

            _Value = _XMLHelper.GetAttributeValue(XmlRoot, "OsMonitorType");
            if (string.IsNullOrEmpty(_Value) == true)
            {
                return false;
            }

            if (_OsMonitorType.ToString().ToUpper().Equals(_Value.ToUpper()) == false)
            {
                return false;
            }

            // FileName is taken relative to the parent's directory, and a file that does not exist
            // returns false before any XML is read.
            string _FullFile = Parent.DirectoryInfo.FullName + "\\" + _FileName;
            FileInfo = new System.IO.FileInfo(_FullFile);
            if (FileInfo.Exists == false)
            {
                return false;
            }

            return LoadXml();
        }


        /// <summary>
        /// Follows the same nesting Save writes and hands the Unit element to LoadUnitNode; the
        /// name of the document element is not checked.
        /// </summary>
        private bool LoadXml()
        {
            if (_XMLHelper.LoadxmlDoc(FileInfo) == false)
            {
                return false;
            }

            XmlNode _OS100 = _XMLHelper.XmlDoc.DocumentElement;
            XmlNode _Monitoring = _XMLHelper.GetNode(_OS100, "Monitoring");
            if (_Monitoring == null)
            {
                return false;
            }

            XmlNode _Monitor = _XMLHelper.GetNode(_Monitoring, "Monitor");
            if (_Monitor == null)
            {
                return false;
            }

            XmlNode _Unit = _XMLHelper.GetNode(_Monitor, "Unit");
            if (_Unit == null)
            {
                return false;
            }

            return LoadUnitNode(_Unit);
        }


        /// <summary>
        /// The upper-cased Family attribute must equal Parent.Name exactly and then becomes
        /// StandardVersion, which cuts the family name to five characters. Name must match the name
        /// set by LoadXml, and OsMonitorType must name Safety. The variable list is loaded before
        /// OsMonitor_Error is looked up, so a missing error node returns false after the variables
        /// were loaded. Any exception also returns false.
        /// </summary>
        private bool LoadUnitNode(XmlNode Root)
        {
            try
            {
                string _FamilyName = _XMLHelper.GetAttributeValue(Root, "Family");
                if (string.IsNullOrEmpty(_FamilyName) == true)
                {
                    return false;
                }

                if (Parent.Name.Equals(_FamilyName.ToUpper()) == false)
                {
                    return false;
                }
                this.StandardVersion = _FamilyName;

                string _Name = _XMLHelper.GetAttributeValue(Root, "Name");
                if (string.IsNullOrEmpty(_Name) == true)
                {
                    return false;
                }

                if (this.Name.Equals(_Name.ToUpper()) == false)
                {
                    return false;
                }

                string _OsMonitor = _XMLHelper.GetAttributeValue(Root, "OsMonitorType");
                if (string.IsNullOrEmpty(_OsMonitor) == true)
                {
                    return false;
                }

                if (_OsMonitorType.ToString().ToUpper().Equals(_OsMonitor.ToUpper()) == false)
                {
                    return false;
                }

                XmlNode _Variablen = _XMLHelper.GetNode(Root, "VariablenList");
                if (_Variablen == null)
                {
                    return false;
                }

                if (this.VariablenList.LoadXml(_Variablen) == false)
                {
                    return false;
                }

                XmlNode _ErrorNode = _XMLHelper.GetNode(Root, "OsMonitor_Error");
                if (_ErrorNode == null)
                {
                    return false;
                }
                return this._MonitorError.LoadXml(_ErrorNode);
            }
            catch (Exception ex)
            {
                string _Message = ex.Message;

                return false;
            }
        }




        /// <summary>
        /// Builds the Unit element in the caller's document with the same attributes Save writes,
        /// but without error data; this unit's own helper document is not touched.
        /// </summary>
        public override XmlNode GetXml(XmlDocument XmlDoc)
        {
            if (XmlDoc == null)
            {
                return null;
            }


            XmlNode _FileNode = XmlDoc.CreateElement("Unit");
            XmlAttribute _Attribute = XmlDoc.CreateAttribute("Family");
            _Attribute.InnerText = this.FamilyName;
            _FileNode.Attributes.Append(_Attribute);

            _Attribute = XmlDoc.CreateAttribute("Name");
            _Attribute.InnerText = this.Name;
            _FileNode.Attributes.Append(_Attribute);

            _Attribute = XmlDoc.CreateAttribute("OsMonitorType");
            _Attribute.InnerText = _OsMonitorType.ToString();
            _FileNode.Attributes.Append(_Attribute);

            XmlNode _XmlVariablenListNode = this.VariablenList.GetXml(XmlDoc);
            if (_XmlVariablenListNode != null)
            {
                _FileNode.AppendChild(_XmlVariablenListNode);
            }
            return _FileNode;
        }


        /// <summary>
        /// ErrorLogging goes to both children. From OsMonitorUnitSafetyError.GetXml, false gives
        /// the full OsMonitor_Error element, and true gives an ErrorData element holding only the
        /// error list.
        /// </summary>
        public virtual XmlNode GetXml(XmlDocument XmlDoc, bool ErrorLogging)
        {
            if (XmlDoc == null)
            {
                return null;
            }


            XmlNode _FileNode = XmlDoc.CreateElement("Unit");
            XmlAttribute _Attribute = XmlDoc.CreateAttribute("Family");
            _Attribute.InnerText = this.FamilyName;
            _FileNode.Attributes.Append(_Attribute);

            _Attribute = XmlDoc.CreateAttribute("Name");
            _Attribute.InnerText = this.Name;
            _FileNode.Attributes.Append(_Attribute);

            _Attribute = XmlDoc.CreateAttribute("OsMonitorType");
            _Attribute.InnerText = _OsMonitorType.ToString();
            _FileNode.Attributes.Append(_Attribute);

            XmlNode _XmlVariablenListNode = this.VariablenList.GetXml(XmlDoc, ErrorLogging);
            if (_XmlVariablenListNode != null)
            {
                _FileNode.AppendChild(_XmlVariablenListNode);
            }

            XmlNode _XmlMonitorErrorNode = _MonitorError.GetXml(XmlDoc, ErrorLogging);
            if (_XmlMonitorErrorNode != null)
            {
                _FileNode.AppendChild(_XmlMonitorErrorNode);
            }

            return _FileNode;
        }
    }
}
