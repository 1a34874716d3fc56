/*
 * Represents one monitored unit (a software version within a family): its name, its family,
 * standard and software version strings, its list of variable groups, and the MonitorFile it is
 * stored in. The unit is filled either from a protocol-read MonitorVariablenGroupList or from its
 * local XML file, and saved back to that file as Os100/Monitoring/Monitor/Unit. Loading first
 * checks the file's Family, Name and OsMonitorType attributes against this unit, then reads the
 * variable list. The file wrapper set on the unit goes to its variable list and to every group
 * created from protocol data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.IO;

using static melleria.Os32PlugIns.Monitor.Os32MonitorPN350Plugin;

using melleria;
using melleria.Os32PlugIns.Wrapper;

namespace melleria.Os32PlugIns.Monitor
{
    public class OsMonitorUnitStandard2
    {
        #region Construction / Destruction


        /// <summary>
        /// The name is upper-cased and also used as the software version. With a parent,
        /// StandardVersion takes the parent's name, and its setter derives FamilyName. For example,
        /// parent "AB123" and name "ab123-07" give Name "AB123-07" and FamilyName "AB123".
        /// </summary>
        public OsMonitorUnitStandard2(string Name, OsMonitorUnitFamilyStandard2 Parent)
        {
            _Name = Name.ToUpper();
            _SoftwareVersion = _Name;
            _Parent = Parent;

            if (Parent != null)
            {
                StandardVersion = Parent.Name;
            }

            // Links the variable list back to this unit.
            _VariablenList.Parent = this;
        }


        #endregion


        #region Class Consts
        private string _Name = "STANDARD";
        #endregion


        #region Class Vars
        /// <summary>
        /// These "STANDARD" defaults remain when the unit is built without a parent.
        /// </summary>
        private string _FamilyName = "STANDARD";
        private string _StandardVersion = "STANDARD";
        private string _SoftwareVersion = "STANDARD";

        private VariablenListStandard2 _VariablenList = new VariablenListStandard2();
        private OsMonitorUnitFamilyStandard2 _Parent = null;
        private MonitorFile _MonitorFile = null;
        private eOsMonitorType _OsMonitorType = eOsMonitorType.Standard2;

        private Os32FileWrapper _FileWrapper = null;

        #endregion

        #region Class Properties

        public string Name { get { return _Name.ToUpper(); } }

        /// <summary>
        /// The setter ignores null or empty values. The value is stored as given and upper-cased
        /// only on read.
        /// </summary>
        public string FamilyName
        {
            get
            {
                return _FamilyName.ToUpper();
            }

            set
            {
                if (string.IsNullOrEmpty(value) == false)
                {
                    _FamilyName = value;
                }
            }
        }

        public string StandardVersion
        {
            get
            {
                return _StandardVersion;
            }

            // Setting this also sets the family to the first five characters; for example,
            // "SAFETYSTANDARD" gives "SAFET". A null value throws at Length.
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

        public string SoftwareVersion
        {
            get
            {
                return _SoftwareVersion.ToUpper();
            }

            // Setting the software version also renames the unit, which changes the Name that
            // LoadUnitNode compares against the file.
            set
            {
                _SoftwareVersion = value;

                _Name = value;
            }
        }

        public VariablenListStandard2 VariablenList { get { return _VariablenList; } }

        public VariablenStandard2 CurrentVariablen
        {
            get
            {
                if (_VariablenList == null)
                {
                    return null;
                }
                return _VariablenList.CurrentVariablen;
            }
        }

        public OsMonitorUnitFamilyStandard2 Parent { get { return _Parent; } }

        public MonitorFile MonitorFile
        {
            get
            {
                return _MonitorFile;
            }

            set
            {
                _MonitorFile = value;

            }
        }

        /// <summary>
        /// Returns null when no monitor file or no file path is set; the main file list skips such
        /// units.
        /// </summary>
        public FileInfo FileInfo
        {
            get
            {
                if (_MonitorFile == null)
                {
                    return null;
                }
                if (_MonitorFile.FileInfo == null)
                {
                    return null;
                }

                return _MonitorFile.FileInfo;
            }
        }

        public eOsMonitorType OsMonitorType { get { return _OsMonitorType; } }

        public Os32FileWrapper FileWrapper
        {
            get
            {
                return _FileWrapper;
            }
        }

        /// <summary>
        /// Groups created later by LoadMonitorVariablenGroupList take the stored wrapper directly.
        /// </summary>
        public void SetFileWrapper(ref Os32FileWrapper Source)
        {
            _FileWrapper = Source;
            _VariablenList.SetFileWrapper(ref Source);
        }
        #endregion

        #region Helper Functions
        /// <summary>
        /// One document per unit, reused by LoadXml and Save.
        /// </summary>
        private MonitorXmlHelper _XMLHelper = new MonitorXmlHelper();
        #region Read

        /// <summary>
        /// Returns false at the first missing piece: no file object, no path, a nonexistent file, a
        /// document the helper cannot load, or a missing Monitoring, Monitor or Unit node. The name
        /// of the root element is not checked.
        /// </summary>
        protected bool LoadXml()
        {
            if (_MonitorFile == null)
            {
                return false;
            }

            if (_MonitorFile.FileInfo == null)
            {
                return false;
            }

            if (_MonitorFile.FileInfo.Exists == false)
            {
                return false;
            }

            if (_XMLHelper.LoadxmlDoc(_MonitorFile.FileInfo) == false)
            {
                return false;
            }

            // Root
            XmlNode node = _XMLHelper.XmlDoc.DocumentElement;


            // Monitoring
            XmlNode mnode = _XMLHelper.GetNode(node, "Monitoring");

            if (mnode == null)
            {
                return false;
            }

            // Monitor
            XmlNode monitor = _XMLHelper.GetNode(mnode, "Monitor");

            if (monitor == null)
            {
                return false;
            }

            // Unit
            XmlNode unit = _XMLHelper.GetNode(monitor, "Unit");

            if (unit == null)
            {
                return false;
            }

            return LoadUnitNode(unit);
        }


        /// <summary>
        /// All three attribute checks compare upper-cased values, so case in the file does not
        /// matter. For example, Family="ab123" matches FamilyName "AB123". The variable list is
        /// read only if every check passes and a VariablenList node exists.
        /// </summary>
        private bool LoadUnitNode(XmlNode Root)
        {
            string Hilf = _XMLHelper.GetAttributeValue(Root, "Family");

            if (string.IsNullOrEmpty(Hilf) == true)
            {
                return false;
            }

            // The saved family holds the family name, the first five characters of the version.
            if (FamilyName.Equals(Hilf.ToUpper()) == false)
            {
                return false;
            }

            Hilf = _XMLHelper.GetAttributeValue(Root, "Name");

            if (string.IsNullOrEmpty(Hilf) == true)
            {
                return false;
            }

            if (Name.Equals(Hilf.ToUpper()) == false)
            {
                return false;
            }

            Hilf = _XMLHelper.GetAttributeValue(Root, "OsMonitorType");

            if (string.IsNullOrEmpty(Hilf) == true)
            {
                return false;
            }

            if (_OsMonitorType.ToString().ToUpper().Equals(Hilf.ToUpper()) == false)
            {
                return false;
            }

            XmlNode List = _XMLHelper.GetNode(Root, "VariablenList");

            if (List == null)
            {
                return false;
            }

            return _VariablenList.LoadXml(List);

        }

        /// <summary>
        /// A standard version shorter than five characters throws ArgumentOutOfRangeException at
        /// Substring. The stored family name is compared case-sensitively with the upper-cased
        /// prefix; for example, standard "AB123-01" with family "AB123" passes.
        /// </summary>
        protected bool CheckAttributes()
        {
            if (string.IsNullOrEmpty(_FamilyName))
            {
                return false;
            }

            if (string.IsNullOrEmpty(_StandardVersion))
            {
                return false;
            }

            if (string.IsNullOrEmpty(_SoftwareVersion))
            {
                return false;
            }

            string hilf = _StandardVersion.Substring(0, 5);

            if (_FamilyName.Equals(hilf.ToUpper()) == false)
            {
                return false;
            }

            return true;
        }
        #endregion

        #region Write XML
        /// <summary>
        /// Builds the Unit element in the caller's document. The attributes are written from the
        /// raw fields rather than the upper-casing getters, and the variable list is appended only
        /// when it yields a node.
        /// </summary>
        public virtual XmlNode GetXml(XmlDocument XmlDoc)
        {
            XmlNode node = XmlDoc.CreateElement("Unit");

            node.Attributes.Append(_XMLHelper.ErzeugeXmlAttribute("Family", _FamilyName));
            node.Attributes.Append(_XMLHelper.ErzeugeXmlAttribute("Name", _Name));
            node.Attributes.Append(_XMLHelper.ErzeugeXmlAttribute("OsMonitorType", _OsMonitorType.ToString()));

            XmlNode Child = _VariablenList.GetXml(XmlDoc);

            if (Child != null)
            {
                node.AppendChild(Child);
            }

            return node;
        }

        /// <summary>
        /// Builds the element tree in the helper's own document, which Save then writes.
        /// </summary>
        protected XmlNode GetRootNode()
        {
            XmlDocument XmlDoc = _XMLHelper.XmlDoc;

            XmlNode XmlRootNode = XmlDoc.CreateElement("Os100");
            XmlNode NodeMonitoring = XmlDoc.CreateElement("Monitoring");
            XmlNode NodeMonitor = XmlDoc.CreateElement("Monitor");

            XmlNode UnitNode = GetUnitNode();

            NodeMonitor.AppendChild(UnitNode);
            NodeMonitoring.AppendChild(NodeMonitor);
            XmlRootNode.AppendChild(NodeMonitoring);

            return XmlRootNode;
        }

        /// <summary>
        /// Produces the same element as GetXml, but in the helper's document.
        /// </summary>
        protected XmlNode GetUnitNode()
        {
            XmlDocument XmlDoc = _XMLHelper.XmlDoc;

            XmlNode node = XmlDoc.CreateElement("Unit");

            node.Attributes.Append(_XMLHelper.ErzeugeXmlAttribute("Family", _FamilyName));
            node.Attributes.Append(_XMLHelper.ErzeugeXmlAttribute("Name", _Name));
            node.Attributes.Append(_XMLHelper.ErzeugeXmlAttribute("OsMonitorType", _OsMonitorType.ToString()));

            XmlNode Child = _VariablenList.GetXml(XmlDoc);

            if (Child != null)
            {
                node.AppendChild(Child);
            }

            return node;
        }

        #endregion

        #endregion

        #region Class Functions


        /// <summary>
        /// Returns false when there is no file, or when any exception occurs while building or
        /// writing.
        /// </summary>
        public virtual bool Save()
        {
            if (_MonitorFile == null)
            {
                return false;
            }

            if (_MonitorFile.FileInfo == null)
            {
                return false;
            }

            try
            {
                XmlDocument XmlDoc = _XMLHelper.XmlDoc;
                XmlDeclaration XmlDeclaration = XmlDoc.CreateXmlDeclaration("1.0", "utf-8", "yes");
                // The root is built before RemoveAll. Created nodes that are not attached are
                // unaffected by clearing the document, so they can be appended afterwards.
                XmlNode XmlRootNode = GetRootNode();

                XmlDoc.RemoveAll();
                XmlDoc.AppendChild(XmlRootNode);
                XmlDoc.InsertBefore(XmlDeclaration, XmlRootNode);
                XmlDoc.Save(_MonitorFile.FileInfo.FullName);

                return true;
            }
            catch (System.Exception ex)
            {
                string Msg = ex.Message;

                return false;
            }
        }

        /// <summary>
        /// A null or empty source returns false and leaves the current groups untouched. Otherwise
        /// the list is cleared and each source group becomes a new group keyed by its index and
        /// named by its ListName, and the first group is made current.
        /// </summary>
        public bool LoadMonitorVariablenGroupList(MonitorVariablenGroupList Source)
        {
            if (Source == null)
            {
                return false;
            }

            int Anzahl = Source.VariablenGroup.Count;

            if (Anzahl == 0)
            {
                return false;
            }

            _VariablenList.Clear();

            for (int i = 0; i < Anzahl; i++)
            {
                MonitorVariablenGroup varGroup = Source.VariablenGroup[i];
                string hilf = varGroup.ReadInfos.ListName;
                VariablenStandard2 newOne = new VariablenStandard2(i, hilf);
                // The wrapper is set before loading, so the group can later read values through
                // it.
                newOne.SetFileWrapper(ref _FileWrapper);
                newOne.LoadMonitorVariablenGroup(varGroup);
                _VariablenList.Entries.Add(i, newOne);
            }

            _VariablenList.SetCurrent(0);


            return true;
        }

        /// <summary>
        /// True only when a file path is set and the file exists on disk.
        /// </summary>
        public bool CheckLocalConfigFile()
        {
            if (_MonitorFile == null)
            {
                return false;
            }

            if (_MonitorFile.FileInfo == null)
            {
                return false;
            }

            return _MonitorFile.FileInfo.Exists;
        }

        public bool LoadLocalConfigFile()
        {
            if (CheckLocalConfigFile() == false)
            {
                return false;
            }

            return LoadXml();
        }

        public bool SaveLocalConfigFile()
        {
            return Save();
        }

        #endregion
    }
}
