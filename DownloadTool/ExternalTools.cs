/*
 * Holds a set of ExternalTool entries keyed by name, filled from the element children of one XML
 * node and written back as "Tool" elements. ReadXml keeps the first tool for each name and adds to
 * what is already there. XmlDoc has to be assigned after reading, because its setter hands the
 * document only to tools present at that moment. WriteXml relies on every tool having that
 * document. IsNewer reports whether any tool was marked newer by its last comparison.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace melleria.DownloadTool {
    public class ExternalTools {
        // =====================================================================
        #region Attributes 

        private Dictionary<string, ExternalTool> _Children
            = new Dictionary<string, ExternalTool>();
        /// <summary>
        /// Caller data passed in at construction; nothing in this class reads it.
        /// </summary>
        private object _Tag = null;
        private XmlDocument _xmlDoc = null;

        private XmlNode _PNode = null;
        #endregion


        // =====================================================================
        #region Construktion 

        public ExternalTools() {
        }

        public ExternalTools(object Tag) {
            _Tag = Tag;
        }
        #endregion


        // =====================================================================
        #region Properties 

        public Dictionary<string, ExternalTool> Children {
            get { return _Children; }
        }

        public ExternalTool this[string key] {
            get {
                // An unknown name gives null instead of throwing.
                if (_Children.ContainsKey(key)) {
                    return _Children[key];
                }
                else {
                    return null;
                }
            }
            set {
                // Only replaces an existing name and ignores null, so new names cannot be added
                // this way.
                if (value != null) {
                    if (_Children.ContainsKey(key)) {
                        _Children[key] = value;
                    }
                }
            }
        }

        // Slow but seldom
        public string[] KeyListe {
            get {
                if (_Children.Count == 0) {
                    return new string[0];
                }
                else {
                    string[] Keys = new string[_Children.Count];
                    _Children.Keys.CopyTo(Keys, 0);
                    return Keys;
                }
            }
        }


        public bool IsNotEmpty {
            get { return _Children.Count > 0; }
        }


        public bool IsNewer {
            // Wenn es ein neueres gibt dann liefere true sonst false
            get {
                // Depends on CompareTo having been called on the tools; tools freshly read from
                // XML are never flagged.
                foreach (ExternalTool ET in _Children.Values) {
                    if (ET.IsNewer) {
                        return true;
                    }
                }
                return false;
            }
        }


        public object Tag {
            get {
                return _Tag;
            }
        }


        public XmlDocument XmlDoc {
            get {
                return _xmlDoc;
            }
            set {
                _xmlDoc = value;
                // Tools added after this assignment keep their own null document.
                foreach (ExternalTool ET in _Children.Values) {
                    ET.XmlDoc = value;
                }
            }
        }


        #endregion



        // =====================================================================
        #region Protected Methods


        #endregion


        #region Protected Properties

        protected XmlNode PNode {
            get { return _PNode; }
        }

        #endregion

        // =====================================================================
        #region Public Methods

        #region Xml
        public void ReadXml(XmlNode PNode) {
            _PNode = PNode;

            foreach (XmlNode CNode in PNode.ChildNodes) {

                switch (CNode.NodeType) {
                    // Only elements become tools; comments and other node types, such as
                    // whitespace text, are skipped.
                    case XmlNodeType.Element:
                        ExternalTool ET = new ExternalTool(CNode);
                        string Name = ET.Name;

                        // The name is empty only when the attribute is present but empty, because
                        // the default name applies when it is absent. Several tools without a Name
                        // therefore collapse into the first one, under "ExternalTool".
                        if (!string.IsNullOrEmpty(Name)) {
                            if (!_Children.ContainsKey(Name)) {
                                _Children.Add(Name, ET);
                            }
                        }
                        break;
                    case XmlNodeType.Comment:
                        // kommt nicht vor
                        break;
                    default:
                        // tue einfach mal nichts
                        break;
                }
            }
        }


        public bool WriteXml(XmlNode Target) {

            if (_xmlDoc == null) {
                return false;
            }

            // RemoveAll clears both the children and the attributes of the target before the tools
            // are appended.
            Target.RemoveAll();

            foreach (ExternalTool ET in _Children.Values) {
                Target.AppendChild(CreateNode(ET));
            }

            return true;
        }

        private XmlNode CreateNode(ExternalTool Tool) {
            if (_xmlDoc == null) {
                return null;
            }

            // Each element is created from XmlDoc and filled by the tool itself. A tool without
            // its own document leaves the element without attributes.
            XmlNode TmpNode = _xmlDoc.CreateElement("Tool");
            Tool.WriteXml(TmpNode);

            return TmpNode;
        }

        #endregion

        #endregion Public Methods
    }
}
