/*
 * Represents one tool entry with name, full name, version, size and hash, read from or written to
 * a "Tool" XML element. It also compares its version with another to set the IsNewer and IsSameAge
 * flags. The XML constructor fills the fields through ReadXml. The other constructors take the
 * values directly and leave Version at 0.0, because only ReadXml parses the version string.
 * Comparisons parse VersionString each time, and WriteXml needs XmlDoc to be set first, because
 * the attributes are created from that document.
 */
using System;
using System.Linq;
using System.Xml;

namespace melleria.DownloadTool {
    public class ExternalTool : IComparable {
        // =====================================================================
        #region Attribute ------------------------------------------------------

        private string _Name = "ExternalTool";
        private string _FullName = "";
        /// <summary>
        /// Parsed form of the version attribute; stays 0.0 when the attribute is missing or does
        /// not parse.
        /// </summary>
        private Version _Version = new Version();

        private string _VersionString = "";
        private string _Size = "";
        private string _Hash = "";
        private XmlDocument _xmlDoc = null;
        private bool _IsNewer = false;
        private bool _IsSameAge = false;
        /// <summary>
        /// Caller data carried along unchanged; nothing in this class reads it.
        /// </summary>
        private object _Tag = null;
        private string _FileName = "";

        private XmlNode _PNode = null;
        #endregion


        // =====================================================================
        #region Construktion----------------------------------------------------
        public ExternalTool() {
        }


        public ExternalTool(XmlNode PNode) {
            ReadXml(PNode);
        }
        public ExternalTool(
            string Name,
            string FullName,
            string Version,
            string Size,
            string Hash,
            object Tag
            ) {
            _Name = Name;
            _FullName = FullName;
            _VersionString = Version;
            _Size = Size;
            _Hash = Hash;
            _Tag = Tag;
        }

        public ExternalTool(
            string Name,
            string FullName,
            string Version,
            string Size,
            string Hash,
            object Tag,
            bool IsNewer,
            bool IsSameAge
            ) {
            _Name = Name;
            _FullName = FullName;
            _VersionString = Version;
            _Size = Size;
            _Hash = Hash;
            _Tag = Tag;
            _IsSameAge = IsSameAge;
            _IsNewer = IsNewer;
        }
        #endregion


        // =====================================================================
        #region Properties -----------------------------------------------------
        public string Name {
            get { return _Name; }
        }

        public string FullName {
            get { return _FullName; }
        }

        public Version Version {
            get { return _Version; }
        }

        public string VersionString {
            get { return _VersionString; }
        }


        /// <summary>
        /// Falls back to 0.0 instead of throwing for empty or malformed text; for example "1.2.3"
        /// parses, while "v1.2" gives 0.0.
        /// </summary>
        private Version GetVersion(string Source) {

            if (string.IsNullOrEmpty(Source)) {
                return new Version();
            }

            Version Ver;
            if (Version.TryParse(Source, out Ver)) {
                return Ver;
            }

            return new Version();

        }

        public string Size {
            get { return _Size; }
        }

        public string Hash {
            get { return _Hash; }

        }


        public XmlDocument XmlDoc {
            get { return _xmlDoc; }
            set { _xmlDoc = value; }
        }


        public bool IsNewer {
            get { return _IsNewer; }
        }


        public bool IsSameAge {
            get { return _IsSameAge; }
        }


        public object Tag {
            get { return _Tag; }
        }

        public string FileName {
            get { return _FileName; }
            set { _FileName = value; }
        }

        #endregion

        #region Protected
        protected XmlNode PNode {
            get { return _PNode; }
        }

        #endregion



        #region IComparable Member

        public int CompareTo(object obj) {
            // Compares the runtime type name, so an instance of a subclass also gets -1.
            if (obj.GetType().Name != "ExternalTool") {
                return -1;
            }
            return CompareTo((ExternalTool)obj);
        }

        public int CompareTo(ExternalTool Tool) {
            int CompareRes = 0;

            // weil keine Version vorhanden ist, vergleichen wir gar nichts
            if (string.IsNullOrEmpty(Tool.VersionString)) {
                // Without a version on the other tool, the result is -1 and IsNewer is cleared,
                // while IsSameAge is left as it was.
                _IsNewer = false;
                CompareRes = -1;
            }
            // Version wird verglichen
            else {
                // The other tool's version text is checked against this tool's own version, and
                // this tool's flags are updated.
                CompareRes = CompareTo(Tool.VersionString);
            }

            return CompareRes;
        }

        /// <summary>
        /// The result is read from this tool's side: 1 when the given version is older or does not
        /// parse, 0 when equal, and -1 when it is newer or this tool's own version does not parse.
        /// For this tool at "1.2.0", "1.1.5" gives 1, "1.2.0" gives 0 and "2.0" gives -1. "1.2"
        /// gives 1, because System.Version counts the missing build part as -1 and so orders 1.2
        /// below 1.2.0.
        /// </summary>
        public int CompareTo(string Version) {
            int CompareRes = 0;
            Version argVersion = new Version();
            Version ToolVersion = new Version();

            if (!System.Version.TryParse(Version, out argVersion)) {
                CompareRes = 1;
            }
                // ->  Wenn die uebergebene Version keine richtige Version ist
                // muss eine UpdateTool (durch Aufrufer) uebernommen werden, da verm. veraltet
            else {
                // The argument is parsed first, so when both versions fail to parse the result is
                // 1.
                if (!System.Version.TryParse(this._VersionString, out ToolVersion)) {
                    CompareRes = -1;
                }
                else if (argVersion > ToolVersion) {
                    CompareRes = -1;
                }
                else if (argVersion == ToolVersion) {
                    CompareRes = 0;
                }
                else {
                    CompareRes = 1;
                }
            }

            // Merker fuer GUI reparieren (Tool.IsNewer: JA/NEIN)
            switch (CompareRes) {
                // The flags always mirror the last comparison; before any CompareTo call they hold
                // the constructor values.
                case 1:
                    _IsNewer = true;
                    _IsSameAge = false;
                    break;

                case 0:
                    _IsNewer = false;
                    _IsSameAge = true;
                    break;

                case -1:
                default:
                    _IsNewer = false;
                    _IsSameAge = false;
                    break;
            }

            return CompareRes;
        }
        //-----------------------------------
        #endregion

        #region Public Methods

        private void ReadXml(XmlNode PNode) {
            _PNode = PNode;

            // Unknown attributes are ignored and missing ones keep their defaults, so a Tool
            // element without a Name is named "ExternalTool".
            foreach (XmlAttribute Attr in PNode.Attributes) {
                switch (Attr.Name) {
                    case "Name":
                        _Name = Attr.Value;
                        break;
                    case "FullName":
                        _FullName = Attr.Value;
                        break;
                    case "Version":
                        _VersionString = Attr.Value;
                        // Both forms are kept: the text for writing back and for comparing, the
                        // parsed value for the Version property.
                        _Version = GetVersion(_VersionString);
                        break;
                    case "Size":
                        _Size = Attr.Value;
                        break;
                    case "Hash":
                        _Hash = Attr.Value;
                        break;
                    default:
                        break;
                }
            }
        }


        public bool WriteXml(XmlNode Target) {

            if (_xmlDoc == null) {
                return false;
            }

            // All existing attributes of the target are dropped, then the five are added in a
            // fixed order; empty values still produce empty attributes.
            Target.Attributes.RemoveAll();
            // The attributes come from XmlDoc, so Target must belong to that same document, or
            // XmlAttributeCollection.Append throws ArgumentException.
            Target.Attributes.Append(CreateAttribute("Name", _Name));
            Target.Attributes.Append(CreateAttribute("FullName", _FullName));
            Target.Attributes.Append(CreateAttribute("Version", _VersionString));
            Target.Attributes.Append(CreateAttribute("Size", _Size));
            Target.Attributes.Append(CreateAttribute("Hash", _Hash));

            return true;
        }

        private XmlAttribute CreateAttribute(string Name, string Value) {
            if (_xmlDoc == null) {
                // WriteXml never reaches this case, because it already returns false when no
                // document is set.
                return null;
            }
            XmlAttribute TmpAttribute = _xmlDoc.CreateAttribute(Name);
            TmpAttribute.Value = Value;
            return TmpAttribute;
        }



        /*
            <xs:element name="Tool">
            <xs:complexType>
            <xs:attribute name="Name" type="xs:string" />
            <xs:attribute name="FullName" type="xs:string" />
            <xs:attribute name="Version" type="xs:string" />
            <xs:attribute name="Size" type="xs:string" />
            <xs:attribute name="Hash" type="xs:string" />
            </xs:complexType>
            </xs:element>
         * 
         */
        #endregion
    }
}
