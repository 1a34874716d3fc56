/*
 * Loads the tool's XML configuration from a folder and spreads it over component objects that are
 * created once and filled in place. Setting Path records whether the fixed file name exists there,
 * and ReadConfigFile sets Path first and loads only when the file was found. LoadConfigFile parses
 * the root element's Company and Tool children; Tool carries the tool attributes and the UnitList,
 * HelpInfo and DownloadSources sections. Callers read the results through the getters, and
 * CheckUnitFam answers unit checks against the loaded list. Without a file, every value keeps its
 * built-in default.
 */
using System;
using System.Linq;
using System.Xml;

namespace melleria.DownloadTool {
    public class ConfigFile {


        // =====================================================================
        #region Attributes ----------------------------------------------------
        private string _Name = "Download Tool";
        private string _FullName = "OS Download Tool";
        /// <summary>
        /// Kept in step with Path, because each assignment to Path re-tests whether the file
        /// exists.
        /// </summary>
        private bool _ConfigFileFound = false;
        private string _FileName = "Os_DownloadTool.xml";
        private string _Path = "";
        private bool _NeedAdminRight = false;
        private bool _LoggingActive = false;

        private CompanyInfo _CompanyInfo = new CompanyInfo();
        private UnitList _UnitList = new UnitList();
        private HelpInfo _HelpInfo = new HelpInfo();
        private DownloadSources _DownloadSources = new DownloadSources();

        private XmlDocument _xmlDoc = new XmlDocument();
        /// <summary>
        /// Document element of the last loaded file, or null before any load.
        /// </summary>
        private XmlNode RootNode = null;
        #endregion

        
        // =====================================================================
        #region Construction --------------------------------------------------
        public ConfigFile() {

        }
        #endregion


        // =====================================================================
        #region Properties ----------------------------------------------------
        public string Name {
            get { return _Name; }
        }

        public string FullName {
            get { return _FullName; }
        }

        public bool ConfigFileFound {
            get { return _ConfigFileFound; }
        }

        public string FileName {
            get { return _FileName; }
        }

        public string Path {
            get { return _Path; }
            set {
                _Path = value;
                // The folder and file name are joined with a backslash here, so a Path that
                // already ends in one yields a doubled separator.
                string TmpPathFile = _Path + "\\" + _FileName;
                System.IO.FileInfo fi = new System.IO.FileInfo(TmpPathFile);

                if (fi.Exists) {
                    _ConfigFileFound = true;
                }
                else {
                    _ConfigFileFound = false;
                }
            }
        }

        public bool NeedAdminRight {
            get { return _NeedAdminRight; }
        }

        private void SetNeedAdminRight(string value) {
            // A missing or empty attribute keeps the current value. Any other text counts as true
            // only when it reads "true" in any letter case, so "yes" or "1" set false.
            if (string.IsNullOrEmpty(value)) {
            }
            else {
                if (value.ToUpper().Equals("TRUE")) {
                    _NeedAdminRight = true;
                }
                else {
                    _NeedAdminRight = false;
                }
            }
        }

        public bool LoggingActive {
            get { return _LoggingActive; }
        }

        private void SetLoggingActive(string value) {
            // Same rule as SetNeedAdminRight: empty keeps the value, "true" in any case sets true,
            // anything else sets false.
            if (string.IsNullOrEmpty(value)) {
            }
            else {
                if (value.ToUpper().Equals("TRUE")) {
                    _LoggingActive = true;
                }
                else {
                    _LoggingActive = false;
                }
            }
        }


        public CompanyInfo CompanyInfo {
            get { return _CompanyInfo; }
        }

        public UnitList UnitList {
            get { return _UnitList; }
        }



        /// <summary>
        /// prüft, ob das Gerät erlaubt ist
        /// </summary>
        public bool CheckUnitFam(string UnitFam) {
            // Exact, case-sensitive match against the comma-separated names from the UnitList
            // section; an empty list or an empty name gives false.
            return _UnitList.Contains(UnitFam);
        }


        public HelpInfo HelpInfo {
            get { return _HelpInfo; }
        }

        public DownloadSources DownloadSources {
            get { return _DownloadSources; }
        }
        #endregion


        // =====================================================================
        #region global methods -----------------------------------------------
        public void ReadConfigFile(string Path) {
            // Assigning the property rather than the field runs the existence check that decides
            // whether loading happens.
            this.Path = Path;
            if (_ConfigFileFound) {
                LoadConfigFile();
            }
        }

        /// <summary>
        /// Returns true only for a non-null FileInfo whose file exists at the time of the call.
        /// </summary>
        public bool AddLocalFileSources(System.IO.FileInfo AddLocalFileSources) {
            if (AddLocalFileSources == null) {
                return false;
            }

            if (!AddLocalFileSources.Exists) {
                return false;
            }

            return true;
        }
        #endregion



        // =====================================================================
        #region Private Methods -----------------------------------------------

        public bool LoadConfigFile() {
            // Checked again here because LoadConfigFile is public and can be called without going
            // through ReadConfigFile.
            string openConfigFile = _Path + "\\" + _FileName;

            if (System.IO.File.Exists(openConfigFile)) {
                // XmlDocument.Load throws XmlException for malformed XML, and nothing here catches
                // it, so it reaches the caller. The same document object is reused, and Load
                // replaces its previous content.
                _xmlDoc.Load(openConfigFile);
                RootNode = _xmlDoc.DocumentElement;

                if (RootNode != null) {
                    ParseOs60(RootNode);
                }
                // True only says that the file existed and loaded.
                return true;
            }
            else {
                return false;
            }
        }


        private void ParseOs60(XmlNode PNode) {

            // Only direct children are inspected. A second Company or Tool element is parsed again
            // and overwrites or extends the earlier values.
            foreach (XmlNode ChildNode in PNode.ChildNodes) {
                switch (ChildNode.Name) {
                    case "Company":
                        _CompanyInfo.ReadXml(ChildNode);
                        break;
                    case "Tool":
                        ParseTool(ChildNode);
                        break;
                    default:
                        // tue mal nichts
                        break;
                }
            }
        }

        private void ParseTool(XmlNode PNode) {

            // Tool attributes are handled before the child sections; attributes with unknown names
            // are skipped.
            foreach (XmlAttribute Attr in PNode.Attributes) {
                switch (Attr.Name) {
                    case "Name":
                        _Name = Attr.Value;
                        break;
                    case "FullName":
                        _FullName = Attr.Value;
                        break;
                    case "NeedAdminRight":
                        SetNeedAdminRight(Attr.Value);
                        break;
                    case "LoggingActive":
                        SetLoggingActive(Attr.Value);
                        break;
                    default:
                        // tue mal nichts
                        break;
                }
            }

            foreach (XmlNode ChildNode in PNode.ChildNodes) {
                switch (ChildNode.Name) {
                    case "UnitList":
                        _UnitList.ReadXml(ChildNode);
                        break;
                    case "HelpInfo":
                        _HelpInfo.ReadXml(ChildNode);
                        break;
                    case "DownloadSources":
                        // DownloadSources adds to what it already holds, so loading a second time
                        // keeps the earlier entry for each type.
                        _DownloadSources.ReadXml(ChildNode);
                        break;
                    default:
                        // tue mal nichts
                        break;
                }
            }
        }

        /// <summary>
        /// Returns the first direct child with exactly this name, or null; deeper descendants are
        /// not searched.
        /// </summary>
        private XmlNode GetChildNode(XmlNode Root, string ChildName) {
            foreach (XmlNode ChildNode in Root.ChildNodes) {
                if (ChildNode.Name == ChildName) {
                    return ChildNode;
                }
            }
            return null;
        }
        #endregion

    }
}
