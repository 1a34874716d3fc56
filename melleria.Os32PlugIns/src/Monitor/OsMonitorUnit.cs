/*
 * Models one monitor unit, identified by a family and a name, that is stored in its own XML file
 * named OsMonitorFile_<family>_<name>.xml inside the parent family's directory. Loading starts
 * from a node supplied by the family: its attributes are checked against this instance and the
 * file name format, and then the unit file is read into the shared XmlHelper document. The file's
 * Unit element is checked again, and its VariablenList child is passed to the variable list. Save
 * rebuilds that same document as Os100/Monitoring/Monitor/Unit and writes it back. The setters for
 * StandardVersion, SoftwareVersion and Parent also rewrite the family name, the name or the file
 * path.
 */
using System.Xml;
using System.IO;
using melleria.Os32PlugIns.Wrapper;

namespace melleria.Os32PlugIns.Monitor
{
    public class OsMonitorUnit : System.IEquatable<OsMonitorUnit>
    {
        /// <summary>
        /// Always upper-cased on read. LoadUnitNode relies on this when it compares the name with
        /// an upper-cased attribute.
        /// </summary>
        public virtual string Name
        {
            get
            {
                var name = _Name;
                name = name.ToUpper();

                return name;
            }
        }
        public virtual string FamilyName
        {
            get
            {
                var name = _FamilyName;
                name = name.ToUpper();

                return name;
            }
            // A null or empty value is ignored and the previous family name is kept.
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    _FamilyName = value;
                }
            }
        }

        public virtual string StandardVersion
        {

            get
            {
                return _StandardVersion;
            }
            // The family name becomes the first five characters, for example "ABCDE42" gives
            // "ABCDE". A shorter value is used whole. A null value throws at the Length check.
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
        public virtual string SoftwareVersion
        {
            get
            {
                var name = _SoftwareVersion;

                name = name.ToUpper();

                return name;
            }
            // Name and SoftwareVersion share one backing value through this setter. The file path
            // is not rebuilt here.
            set
            {
                _SoftwareVersion = value;
                _Name = value;

            }

        }

        public virtual VariablenList VariablenList
        {
            get
            {
                return _VariablenList;
            }
        }
        public virtual Variablen Variablen
        {
            get
            {
                if (_VariablenList == null)
                {
                    return null;
                }
                else
                {
                    return _VariablenList.Current;
                }
            }
        }
        public virtual OsMonitorUnitFamily Parent
        {
            get
            {
                return _Parent;
            }
            // A null parent leaves the old family name in place. BuildFileInfo then returns false
            // without touching _FileInfo.
            set
            {
                _Parent = value;
                if (value != null)
                {
                    _FamilyName = value.Name;
                }
                BuildFileInfo();
  
            }
        }

        public virtual Os32FileWrapper FileWrapper
        {
            get
            {
                return _VariablenList.FileWrapper;
            }
        }
        public virtual void SetFileWrapper(ref Os32FileWrapper Source)
        {
            _VariablenList.SetFileWrapper(ref Source);
        }


        public virtual System.Version Version
        {
            get
            {
                return _Version;
            }
        }

        public virtual eOsMonitorType OsMonitorType
        {
            get
            {
                return _OsMonitorType;
            }
        }

        public virtual System.IO.FileInfo FileInfo
        {
            get
            {
                return _FileInfo;
            }
            set
            {
                _FileInfo = value;
            }
        }

        /// <summary>
        /// "STANDARD" marks an unnamed unit, and BuildFileInfo gives such a unit no file.
        /// </summary>
        private string _Name = "STANDARD";
        private string _FamilyName = "STANDARD";
        private string _StandardVersion = "STANDARD";
        private string _SoftwareVersion = "STANDARD";
        private VariablenList _VariablenList = new VariablenList();
        private OsMonitorUnitFamily _Parent = null;
        private System.Version _Version = new System.Version("1.0.0.0");
        private eOsMonitorType _OsMonitorType = eOsMonitorType.Standard;
        private System.IO.FileInfo _FileInfo = null;
        /// <summary>
        /// One document serves both loading and saving. Save clears it completely before writing.
        /// </summary>
        protected MonitorXmlHelper XmlHelper = new MonitorXmlHelper();
        public OsMonitorUnit()
        {
            Init("STANDARD", 30, null);
        }

        public OsMonitorUnit(OsMonitorUnitFamily Parent)
        {
            Init("STANDARD", 30, Parent);
        }

        public OsMonitorUnit(string Name, OsMonitorUnitFamily Parent)
        {
            Init(Name, 30, Parent);
        }

        /// <summary>
        /// The family name is taken from the parent before BuildFileInfo runs, because the file
        /// name includes the family.
        /// </summary>
        private void Init(string Name, int NumberOf, OsMonitorUnitFamily Parent)
        {
            _Parent = Parent;
            _Name = Name;

            if (Parent != null)
            {
                _FamilyName = Parent.Name;
            }

            BuildFileInfo();

            _VariablenList.Current.Name = "Standard";
        }

        public object Clone()
        {
            return null;
        }

        /// <summary>
        /// Checks run in order and stop at the first failure. _Parent and SoftwareVersion, and
        /// therefore Name, are already changed when a later check fails.
        /// </summary>
        public virtual bool LoadXml(System.Xml.XmlNode XmlRoot, OsMonitorUnitFamily Parent)
        {

            if (XmlRoot == null) { return false; }
            if (Parent == null) { return false; }

            _Parent = Parent;

            // Attributes aus Root Knoten auslesen
            var nodeValue = XmlHelper.GetAttributeValue(XmlRoot, "Name");
            if (string.IsNullOrEmpty(nodeValue)) { return false; }

            SoftwareVersion = nodeValue;

            var fileName = XmlHelper.GetAttributeValue(XmlRoot, "FileName");

            if (string.IsNullOrEmpty(fileName)) { return false; }

            var name = nodeValue;

            nodeValue = XmlHelper.GetAttributeValue(XmlRoot, "OsMonitorType");
            if (string.IsNullOrEmpty(nodeValue)) { return false; }

            // die XML enthält einen anderen OsMonitorTyp als der erwartete (der Instanz des OSMonitor)
            if (!_OsMonitorType.ToString().ToUpper().Equals(nodeValue.ToUpper())) { return false; }

            // die XML Datei hat ein falsches Format im Dateinamen
            if (!CheckFileName(name, fileName)) { return false; }

            // The path comes from the FileName attribute and the parent directory. BuildFileInfo
            // is not used here, so a name written in different case is kept as written.
            var filePath = System.IO.Path.Combine(_Parent.DirectoryInfo.FullName, fileName);
            _FileInfo = new System.IO.FileInfo(filePath);
            if (!_FileInfo.Exists) { return false; }

            return LoadXml();

        }

        /// <summary>
        /// Expects root/Monitoring/Monitor/Unit. Each level is matched by exact name among direct
        /// children. The root element's own name is not checked.
        /// </summary>
        private bool LoadXml()
        {

            // XML Datei laden
            if (!XmlHelper.LoadxmlDoc(_FileInfo)) { return false; }

            var xmlRoot = XmlHelper.XmlDoc.DocumentElement;
            var xmlMonitoring = XmlHelper.GetNode(xmlRoot, "Monitoring");
            if (xmlMonitoring == null) { return false; }

            var xmlMonitor = XmlHelper.GetNode(xmlMonitoring, "Monitor");
            if (xmlMonitor == null) { return false; }

            var xmlUnit = XmlHelper.GetNode(xmlMonitor, "Unit");
            if (xmlUnit == null) { return false; }

            return LoadUnitNode(xmlUnit);

        }

        private bool LoadUnitNode(System.Xml.XmlNode Root)
        {
            var family = XmlHelper.GetAttributeValue(Root, "Family");
            if (string.IsNullOrEmpty(family)) { return false; }

            // The match succeeds only if the parent's Name exactly equals the upper-cased Family
            // attribute.
            if (!_Parent.Name.Equals(family.ToUpper())) { return false; }

            // Both fields take the raw attribute text, not upper-cased. The FamilyName getter
            // upper-cases it on read.
            _StandardVersion = family;
            _FamilyName = family;

            var nodeValue = XmlHelper.GetAttributeValue(Root, "Name");
            if (string.IsNullOrEmpty(nodeValue)) { return false; }

            // Name is already upper-cased, so this is effectively a case-insensitive match against
            // the name taken from the family node.
            if (!this.Name.Equals(nodeValue.ToUpper())) { return false; }


            nodeValue = XmlHelper.GetAttributeValue(Root, "OsMonitorType");
            if (string.IsNullOrEmpty(nodeValue)) { return false; }

            if (!_OsMonitorType.ToString().ToUpper().Equals(nodeValue.ToUpper())) { return false; }

            var xmlVariablenList = XmlHelper.GetNode(Root, "VariablenList");
            if (xmlVariablenList == null) { return false; }

            return _VariablenList.LoadXml(xmlVariablenList);

        }


        /// <summary>
        /// The file name must split into exactly four parts on '_' and '.', with empty parts
        /// dropped. "OSMonitorFile_ABCDE_V1.xml" gives OSMonitorFile, ABCDE, V1, xml and passes.
        /// The name "V1.2" adds a fifth part and fails. "OSMonitorFile__ABCDE_V1.xml" still passes
        /// because the empty part is removed.
        /// </summary>
        private bool CheckFileName(string Name, string FileName)
        {

            var delimiters = new char[] { '_', '.' };
            var items = FileName.Split(delimiters, System.StringSplitOptions.RemoveEmptyEntries);

            if (items.Length != 4) { return false; }

            var text = "OSMonitorFile";

            if (!items[0].ToUpper().Equals(text.ToUpper())) { return false; }
            if (!_Parent.Name.ToUpper().Equals(items[1].ToUpper())) { return false; }
            if (!Name.ToUpper().Equals(items[2].ToUpper())) { return false; }

            text = "xml";
            if (!text.ToUpper().Equals(items[3].ToUpper())) { return false; }

            return true;

        }

        /// <summary>
        /// The stored family must equal the upper-cased first five characters of the standard
        /// version. A standard version shorter than five characters throws at Substring.
        /// </summary>
        private bool CheckAttributes()
        {
            if (string.IsNullOrEmpty(_FamilyName)) { return false; }
            if (string.IsNullOrEmpty(_StandardVersion)) { return false; }
            if (string.IsNullOrEmpty(_SoftwareVersion)) { return false; }

            var family = _StandardVersion.Substring(0, 5);

            if (!_FamilyName.Equals(family.ToUpper())) { return false; }

            return true;

        }

        /// <summary>
        /// Builds the same Unit element as GetUnitNode, but in the caller's document, so it can be
        /// appended into an outer XML document.
        /// </summary>
        public virtual System.Xml.XmlNode GetXml(System.Xml.XmlDocument XmlDoc)
        {

            var xmlUnit = XmlDoc.CreateElement("Unit");

            xmlUnit.Attributes.Append(XmlHelper.ErzeugeXmlAttribute("Family", _FamilyName));
            xmlUnit.Attributes.Append(XmlHelper.ErzeugeXmlAttribute("Name", _Name));
            xmlUnit.Attributes.Append(XmlHelper.ErzeugeXmlAttribute("OsMonitorType", _OsMonitorType.ToString()));

            var xmlVariablenList = _VariablenList.GetXml(XmlDoc);

            if (xmlVariablenList != null)
            {
                xmlUnit.AppendChild(xmlVariablenList);
            }

            return xmlUnit;

        }

        /// <summary>
        /// All nodes are created in XmlHelper's document, so Save can attach them to that document
        /// after clearing it.
        /// </summary>
        private System.Xml.XmlNode GetRootNode()
        {

            var doc = XmlHelper.XmlDoc;


            var xmlRoot = doc.CreateElement("Os100");
            var xmlMonitoring = doc.CreateElement("Monitoring");
            var xmlMonitor = doc.CreateElement("Monitor");
            var xmlUnit = GetUnitNode();

            xmlMonitor.AppendChild(xmlUnit);
            xmlMonitoring.AppendChild(xmlMonitor);
            xmlRoot.AppendChild(xmlMonitoring);

            return xmlRoot;

        }

        private System.Xml.XmlNode GetUnitNode()
        {

            var doc = XmlHelper.XmlDoc;

            var xmlUnit = doc.CreateElement("Unit");

            xmlUnit.Attributes.Append(XmlHelper.ErzeugeXmlAttribute("Family", _FamilyName));
            xmlUnit.Attributes.Append(XmlHelper.ErzeugeXmlAttribute("Name", _Name));
            xmlUnit.Attributes.Append(XmlHelper.ErzeugeXmlAttribute("OsMonitorType", _OsMonitorType.ToString()));

            var xmlVariablenList = _VariablenList.GetXml(doc);

            if (xmlVariablenList != null)
            {
                xmlUnit.AppendChild(xmlVariablenList);
            }

            return xmlUnit;

        }

        /// <summary>
        /// Returns false without writing when no file path has been set, for example while the name
        /// is still "STANDARD" or there is no parent.
        /// </summary>
        public virtual bool Save()
        {

            if (_FileInfo == null) { return false; }

            try
            {

                var doc = XmlHelper.XmlDoc;

                // The declaration and the new tree are created before RemoveAll because nodes that
                // are created but not attached survive the clear. The declaration is then inserted
                // before the root so that it comes first.
                var xmlDeclaration = doc.CreateXmlDeclaration("1.0", "utf-8", "yes");
                var root = GetRootNode();

                doc.RemoveAll();
                doc.AppendChild(root);
                doc.InsertBefore(xmlDeclaration, root);
                doc.Save(_FileInfo.FullName);

                return true;
            }
            catch (System.Exception ex)
            {
                var Error = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Family "ABCDE" and name "V1" give "&lt;dir&gt;\OsMonitorFile_ABCDE_V1.xml". The stored
        /// text is used without upper-casing, and a backslash separator is used rather than
        /// Path.Combine.
        /// </summary>
        private bool BuildFileInfo()
        {
            if (_Parent == null) { return false; }
            if (_Name.Equals("STANDARD")) { return false; }


            try
            {
                var name = "OsMonitorFile_" + _FamilyName + "_" + _Name + ".xml";
                var web = _Parent.DirectoryInfo.FullName + "\\" + name;

                _FileInfo = new System.IO.FileInfo(web);

                return true;
            }
            catch (System.Exception ex)
            {
                var Error = ex.Message;
                return false;
            }

        }

        /// <summary>
        /// A unit whose standard version is shorter than five characters is never equal to
        /// anything, not even itself. For example, "ABCDE1" and "ABCDE2" with the same software
        /// version are equal.
        /// </summary>
        public virtual bool Equals(OsMonitorUnit other)
        {

            if (other == null) { return false; }

            if (string.IsNullOrEmpty(_StandardVersion)) { return false; }
            if (_StandardVersion.Length < 5) { return false; }

            if (string.IsNullOrEmpty(other.StandardVersion)) { return false; }
            if (other.StandardVersion.Length < 5) { return false; }

            var thisStandardVersion = _StandardVersion.Substring(0, 5);
            var otherStandardVersion = other.StandardVersion.Substring(0, 5);

            // Equality needs the same first five characters of the standard version, case-sensitive,
            // and the same software version, both upper-cased.
            if (!thisStandardVersion.Equals(otherStandardVersion)) { return false; }

            return (SoftwareVersion.Equals(other.SoftwareVersion));

        }

        /// <summary>
        /// Produces one semicolon-separated line ending in Environment.NewLine. Fields are not
        /// quoted or escaped and use the stored, not upper-cased, family and name.
        /// </summary>
        public virtual string ToCvs()
        {
            var del = ";";
            var ret = "OsMonitorUnit";
            ret += del + _FamilyName;
            ret += del + _Name;
            ret += del + _OsMonitorType.ToString();
            ret += System.Environment.NewLine;

            return ret;

        }
    }
}
