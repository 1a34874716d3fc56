/*
 * Keeps a list of allowed unit names taken from one comma-separated string. UnitList fills it from
 * the Names attribute of an XML element, and UnitListBase from a constructor argument; both answer
 * exact membership checks. Clone turns a UnitList into a UnitListBase built from the same string,
 * not into another UnitList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace melleria.DownloadTool {
    public class UnitListBase {

        // =====================================================================
        #region Attribute ------------------------------------------------------
        private string _Name = "UnitListBase";
        private List<string> _UnitList = new List<string>();
        private string _Names = "";
        #endregion


        // =====================================================================
        #region Construktion -------------------------------------------------
        public UnitListBase() {
        }

        /// <summary>
        /// Splits the string at once; an empty string leaves the list empty.
        /// </summary>
        public UnitListBase(string Names) {
            _Names = Names;
            AddNames();
        }
        #endregion


        // =====================================================================
        #region Properties ----------------------------------------------------
        public string Name {
            get { return _Name; }
        }

        public string Names {
            get { return _Names; }
        }

        public string[] NamesArray {
            get {
                if (_UnitList.Count > 0) {
                    return _UnitList.ToArray();
                }
                else {
                    // With no names, the result is an array holding one null element, not an empty
                    // array.
                    return new string[1];
                }
            }
        }

        #endregion


        #region Public Methods
        private void AddNames() {
            if (_Names.Length > 0) {
                string[] Seperator = { "," };
                // Entries are not trimmed and empty ones are kept. "A, B,,C" gives "A", " B", ""
                // and "C", so Contains("B") is false.
                string[] Entries = _Names.Split(Seperator, StringSplitOptions.None);
                _UnitList.Clear();
                for (int i = Entries.GetLowerBound(0); i <= Entries.GetUpperBound(0); i++) {
                    _UnitList.Add(Entries[i]);
                }
            }
        }

        public bool Contains(string Source) {
            if (_UnitList.Count == 0) {
                return false;
            }
            // Source must not be null. An empty name is never a member, even when the list holds
            // an empty entry.
            if (Source.Length == 0) {
                return false;
            }

            // List.Contains uses ordinary string equality, so letter case must match.
            return _UnitList.Contains(Source);

        }

        #endregion

    }

    public class UnitList : ICloneable {

        // =====================================================================
        #region Attribute ------------------------------------------------------
        private string _Name = "UnitList";
        private List<string> _UnitList = new List<string>();
        private string _Names = "";
        #endregion


        // =====================================================================
        #region Construktion----------------------------------------------------
        public UnitList() {
        }
        #endregion


        // =====================================================================
        #region Properties -----------------------------------------------------
        public string Name {
            get { return _Name; }
        }

        public string Names {
            get { return _Names; }
        }

        public string[] NamesArray {
            get {
                if (_UnitList.Count > 0) {
                    return _UnitList.ToArray();
                }
                else {
                    // Same fallback as UnitListBase: one null element when the list is empty.
                    return new string[1];
                }
            }
        }
        #endregion


        #region Public Methods -------------------------------------------------


        public bool Contains(string Source) {
            if (_UnitList.Count == 0) {
                return false;
            }
            if (Source.Length == 0) {
                return false;
            }

            return _UnitList.Contains(Source);

        }


        public void ReadXml(XmlNode PNode) {

            foreach (XmlAttribute Attr in PNode.Attributes) {
                switch (Attr.Name) {
                    case "Names":
                        _Names = Attr.Value;
                        // An empty Names attribute keeps the previous list; a non-empty one
                        // replaces it, split the same way as in UnitListBase.
                        if (_Names.Length > 0) {
                            string[] Seperator = { "," };
                            string[] Entries = _Names.Split(Seperator, StringSplitOptions.None);
                            _UnitList.Clear();
                            for (int i = Entries.GetLowerBound(0); i <= Entries.GetUpperBound(0); i++) {
                                _UnitList.Add(Entries[i]);
                            }
                        }
                        break;
                    default:
                        // tue mal nichts
                        break;
                }
            }
        }
        #endregion


        #region ICloneable Member
        public object Clone() {

            // Callers must cast the result to UnitListBase. The copy shares no list with this
            // object, because it splits the string again.
            return new UnitListBase(this._Names);

        }
        #endregion

    }
}
