/*
 * Collects download sources from the children of one XML element, keyed by their type. ReadXml
 * builds a DownloadSource from each child node and adds it only when its type is non-empty and not
 * yet present. The first entry for a type therefore wins, and entries from earlier reads are kept.
 * The indexer and KeyListe give lookup and a snapshot of the keys, and GetActive picks the type of
 * an active source.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace melleria.DownloadTool {
    public class DownloadSources {

        // =====================================================================
        #region Attributes ---------------------------------------------------
        private Dictionary<string, DownloadSource> _Children
            = new Dictionary<string, DownloadSource>();

        private XmlNode _PNode = null;
        #endregion


        // =====================================================================
        #region Construktion ---------------------------------------------------
        public DownloadSources() {
        }
        #endregion


        // =====================================================================
        #region Properties -----------------------------------------------------

        public Dictionary<string, DownloadSource> Children {
            get { return _Children; }
        }

        public DownloadSource this[string key] {
            get {
                // A missing key gives null instead of throwing.
                if (_Children.ContainsKey(key)) {
                    return _Children[key];
                }
                else {
                    return null;
                }
            }
            set {
                // Only replaces an existing key and ignores null values; a new type can never be
                // added this way.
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
                    // A new array on each call, so later changes to the dictionary do not affect
                    // it.
                    string[] Keys = new string[_Children.Count];
                    _Children.Keys.CopyTo(Keys, 0);
                    return Keys;
                }
            }
        }


        public XmlNode PNode {
            get { return _PNode; }
        }



        #endregion


        // =====================================================================
        #region Public Methods 

        public void ReadXml(XmlNode PNode) {
            _PNode = PNode;

            foreach (XmlNode CNode in PNode.ChildNodes) {
                // Comment children yield an empty type and are dropped by the check below.
                DownloadSource NewDownloadSource = new DownloadSource(CNode);
                string Type = NewDownloadSource.DownloadType;

                if (!string.IsNullOrEmpty(Type)) {
                    // Keys are compared case-sensitively, so "File" and "file" become two separate
                    // entries.
                    if (!_Children.ContainsKey(Type)) {
                        _Children.Add(Type, NewDownloadSource);
                    }
                }
            }
        }



        #endregion


        #region private methods
        /// <summary>
        /// Returns the type of the first active source that the dictionary enumeration yields, or
        /// an empty string when the set is empty or no source is active.
        /// </summary>
        private string GetActive() {
            if (_Children.Count > 0) {

                foreach (DownloadSource DLSource in _Children.Values) {
                    if (DLSource.IsActive) {
                        return DLSource.DownloadType;
                    }
                }
            }
            return "";
        }

        #endregion
    }
}
