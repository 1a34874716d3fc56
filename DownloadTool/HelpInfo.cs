/*
 * Holds help settings read from one XML element. Only the PdfReader attribute is taken from it and
 * replaces the built-in reader name; Name can only be set in code. The element is kept as PNode
 * for later access.
 */
using System.Xml;

namespace melleria.DownloadTool {
    public class HelpInfo {

        // =====================================================================
        #region attributes -----------------------------------------------------
        private string _Name = "HelpInfo";
        /// <summary>
        /// Used as it stands when the element has no PdfReader attribute or when no read happens.
        /// </summary>
        private string _PdfReader = "AcroRd32.exe";

        private XmlNode _PNode = null;
        #endregion


        // =====================================================================
        #region construktion ---------------------------------------------------
        public HelpInfo() {
        }
        #endregion


        #region properties -----------------------------------------------------
        public string Name {
            get { return _Name; }
            set { _Name = value; }
        }

        public string PdfReader {
            get { return _PdfReader; }
        }

        public XmlNode PNode {
            get { return _PNode; }
        }

        #endregion

        // =====================================================================
        #region public methods -------------------------------------------------
        public void ReadXml(XmlNode PNode) {
            _PNode = PNode;
            
            // Attributes other than PdfReader are ignored. An empty PdfReader attribute replaces
            // the default with an empty string.
            foreach(XmlAttribute Attr in PNode.Attributes) {
                switch(Attr.Name) {
                    case "PdfReader":
                        _PdfReader = Attr.Value;
                        break;
                    default:
                        break;
                }
            }
        }

        #endregion
    }
}
