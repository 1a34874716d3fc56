/*
 * Describes one download source read from an XML element: its type, source folder and file, and an
 * active flag. ReadXml skips comment nodes and copies the known attributes. For the "file" type it
 * turns the folder into a path below the user's documents folder. Objects built directly from
 * values get no such folder adjustment.
 */
using System;
using System.Xml;

namespace melleria.DownloadTool {
    public class DownloadSource {


        // =====================================================================
        #region Attributes
        private string _DownloadType = "";
        private string _SourceDirectory = "";
        private string _SourceFile = "";
        private bool _IsActive = false;

        /// <summary>
        /// Holds the last element read; stays null for objects built from values or from a comment
        /// node.
        /// </summary>
        private XmlNode _PNode = null;

        #endregion


        // =====================================================================
        #region Construktion
        public DownloadSource() {
        }

        public DownloadSource(XmlNode PNode) {
            ReadXml(PNode);
        }

        public DownloadSource(string DownloadType, string SourceDirectory, string SourceFile, bool IsActive) {
            _DownloadType = DownloadType;
            _SourceDirectory = SourceDirectory;
            _SourceFile = SourceFile;
            _IsActive = IsActive;
        }
        #endregion


        // =====================================================================
        #region Properties 

        public string DownloadType {
            get { return _DownloadType; }
        }

        public string SourceDirectory {
            get { return _SourceDirectory; }
        }

        public string SourceFile {
            get { return _SourceFile; }
        }

        public bool IsActive {
            get { return _IsActive; }
            set { _IsActive = value; }
        }

        public XmlNode PNode {
            get { return _PNode; }
        }
        #endregion

        // =====================================================================
        #region public methods
        public void ReadXml(XmlNode PNode) {

            // Comment nodes inside the sources section come through here too. They leave every
            // field at its default, so the parent sees an empty type and drops them.
            if(PNode.NodeType==XmlNodeType.Comment) {
                // was da steht interessiert hier nicht
            }
            else {
                _PNode = PNode;

                foreach (XmlAttribute Attr in PNode.Attributes) {
                    switch (Attr.Name) {
                        case "Type":
                            _DownloadType = Attr.Value;
                            break;
                        case "SourceDirectory":
                            _SourceDirectory = Attr.Value;
                            break;
                        case "SourceFile":
                            _SourceFile = Attr.Value;
                            break;
                        case "IsActive":
                            // Only "yes" in any letter case sets the flag. Any other value leaves
                            // it as it was, so ReadXml never turns a source inactive.
                            string StrTmp = Attr.Value.ToLower();
                            if (StrTmp == "yes") {
                                _IsActive = true;
                            }
                            break;
                        default:
                            // tue mal nichts
                            break;
                    }
                }

                // The documents folder is prepended with no separator, so SourceDirectory must
                // start with one. A documents folder "D" with the attribute "\Sources" gives
                // "D\Sources", while "Sources" would give "DSources".
                if (_DownloadType.ToLower().Equals("file")) {
                    _SourceDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + _SourceDirectory;
                }
            }
        }
        #endregion
    }
}

/************************
<xs:element name="DownloadSource">
  <xs:complexType>
    <xs:simpleContent>
      <xs:extension base="xs:string">
        <xs:attribute name="Type" type="xs:string" use="required" />
        <xs:attribute name="SourceDirectory" type="xs:string" use="required" />
        <xs:attribute name="SourceFile" type="xs:string" use="required" />
        <xs:attribute name="IsActive" type="xs:string" use="required" />
      </xs:extension>
    </xs:simpleContent>
  </xs:complexType>
</xs:element>
 ******/
