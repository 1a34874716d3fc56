/*
 * Holds the company data read from one XML element. Every attribute is kept as a name/value pair
 * in attribute order, and three known attributes also overwrite the matching properties. Those
 * properties keep their built-in defaults when an attribute is absent. ReadXml also keeps the
 * element itself, so it can be reached later through PNode.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace melleria.DownloadTool {
    public class CompanyInfo {

        // =====================================================================
        #region Attributes 

        private List<InfoEntry> _InfoEntries = new List<InfoEntry>();

        private string _Name = "melleria";
        private string _Address = "melleria Gmbh";
        private string _WebPage = "www.melleria.com";

        /// <summary>
        /// Set only by ReadXml; stays null until a read has happened.
        /// </summary>
        private XmlNode _PNode = null;

        #endregion


        // =====================================================================
        #region Construktion

        public CompanyInfo() {
        }

        #endregion


        // =====================================================================
        #region Properties

        public InfoEntry[] Infos {
            get {
                // The array is new on each call, but its entries are the stored objects
                // themselves, so changing an entry's Name or Value changes the stored data.
                if (_InfoEntries.Count > 0) {
                    return _InfoEntries.ToArray();
                }
                else {
                    // With no entries read, callers still get a one-element array holding a
                    // placeholder entry named "Dummy" with an empty Value, so reading index 0
                    // never fails.
                    InfoEntry[] I = new InfoEntry[1];
                    I[0] = new InfoEntry();
                    I[0].Name = "Dummy";
                    return I;
                }
            }
        }

        public string Name {
            get { return _Name; }
            set { _Name = value; }
        }

        public string Address {
            get { return _Address; }
            set {_Address = value;
            }
        }

        public string WebPage {
            get { return _WebPage; }
            set { _WebPage = value; }
        }

        public XmlNode PNode {
            get { return _PNode; }
        }

        #endregion


        #region Public Methods

        public void ReadXml(XmlNode PNode) {
            _PNode = PNode;
            // Clearing first makes a repeated read replace the entries instead of appending. The
            // three named fields are not reset, so a value from an earlier read survives when the
            // new element lacks that attribute.
            _InfoEntries.Clear();

            foreach (XmlAttribute Attr in PNode.Attributes) {
                _InfoEntries.Add(new InfoEntry(Attr.Name, Attr.Value));
                // Attributes with other names are kept only as entries and change no property.
                switch (Attr.Name) {
                    case "Name":
                        _Name = Attr.Value;
                        break;
                    case "Address":
                        _Address = Attr.Value;
                        break;
                    case "WebPage":
                        _WebPage = Attr.Value;
                        break;
                    default:
                        break;
                }
            }
        }        
        #endregion


    }
}
