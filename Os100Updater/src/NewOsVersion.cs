/*
 * Parses one XML element that describes a version offered on the server, and exposes the parsed
 * values through read-only properties. ReadXml takes the software name, info URL and version text
 * from the element's attributes. It also collects the non-empty InfoText entries found under
 * InfoTexte children. The properties only return what ReadXml stored. HasNewVersion becomes true
 * only after a call in which a name, a URL and a parseable version were all present.
 */
using System;
using System.Collections.Generic;

using System.Xml;

namespace Os100Updater
{
    /// <summary>
    /// Auswertung auf neue Versionen am Server
    /// </summary>
    public class NewOsVersion
    {
        #region Properties

        private string _SoftwareName = "";
        private string _VersionString = "";
        private Version _Version = new Version("0.0.0.0");
        private string _InfoUrl = "";
        /// <summary>
        /// Infotexte returns this same list object, so changes made through it show up in Count.
        /// ReadXml only appends and never clears, so a second call adds its texts to those from the
        /// first call.
        /// </summary>
        private List<string> _Infotexte = new List<string>();
        private bool _HasNewVersion = false;

        public string SoftwareName
        {
            get { return _SoftwareName; }
        }

        public string VersionString
        {
            get { return _VersionString; }
        }

        public Version Version
        {
            get { return _Version; }
        }

        public string InfoUrl
        {
            get { return _InfoUrl; }
        }

        public List<string> Infotexte
        {
            get { return _Infotexte; }
        }

        public int Count
        {
            get { return _Infotexte.Count; }
        }

        public bool HasNewVersion
        {
            get { return _HasNewVersion; }
        }

        #endregion Properties

        public NewOsVersion()
        {
        }

        /// <summary>
        /// Returns false on a null Root, an empty or missing SoftwareName or InfoUrl, or an
        /// unparseable Version attribute. Values read from the attributes stay set even when the
        /// method returns false. Attribute and element names are matched case-sensitively, and
        /// unknown ones are ignored.
        /// </summary>
        public bool ReadXml(XmlNode Root)
        {
            if (Root == null)
                return false;

            // Attribute holen
            foreach (XmlAttribute xa in Root.Attributes)
            {
                switch (xa.Name)
                {
                    case "Version":
                        _VersionString = xa.InnerText;
                        break;

                    case "InfoUrl":
                        _InfoUrl = xa.InnerText;
                        break;

                    case "SoftwareName":
                        _SoftwareName = xa.InnerText;
                        break;
                }
            }

            // Children holen
            foreach (XmlNode nn in Root.ChildNodes)
            {
                switch (nn.Name)
                {
                    case "InfoTexte":
                        foreach (XmlNode n in nn.ChildNodes)
                        {
                            // Only InfoText children count, and entries with empty text are
                            // dropped. For example, three InfoText entries where one is empty give
                            // Count 2.
                            if (n.Name.Equals("InfoText"))
                            {
                                string s = n.InnerText;
                                if (!string.IsNullOrEmpty(s))
                                    _Infotexte.Add(s);
                            }
                        }
                        break;
                }
            }

            if (_SoftwareName.Length == 0)
                return false;

            if (_InfoUrl.Length == 0)
                return false;

            // Version.TryParse needs two to four numeric parts: "1.2.3" parses, while "1" or
            // "1.2a" do not. On failure, _Version keeps its earlier value.
            Version v = new Version();
            if (!Version.TryParse(_VersionString, out v))
            {
                return false;
            }
            _Version = v;

            // Set last, so it becomes true only when every check above has passed.
            _HasNewVersion = true;
            return true;
        }
    }
}
