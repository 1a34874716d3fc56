/*
 * Loads a small XML file from disk and keeps the text of its Version and Location elements.
 * Assigning ConfigFileFillPath triggers the load. A non-empty path builds a FileInfo and calls
 * Read, whose result becomes IsConfigFileOk. A null or empty path clears both the path and the
 * FileInfo. Read looks only at direct children of the root element, and accepts the file only when
 * the Version text parses as a System.Version.
 */
using System;
using System.Xml;
using System.IO;

namespace Os100Updater
{
    /// <summary>
    /// Die Klasse enthält die vom Server zu laden Daten
    /// vesion.xml ist der Inhalt der Datei 
    /// </summary>
    public class Os60InterNetData
    {
        #region Properties

        private string _VersionString = "";
        private string _Location = "";
        /// <summary>
        /// Only the ConfigFileFillPath setter assigns this. Clearing the path, or an exception
        /// while building the FileInfo, leaves the previous value in place.
        /// </summary>
        private bool _IsConfigFileOk = false;
        private string _ConfigFileFillPath = "";
        private FileInfo _ConfigFile = null;

        public string VersionString
        {
            get { return _VersionString; }
        }

        public string Location
        {
            get { return _Location; }
        }

        public bool IsConfigFileOk
        {
            get { return _IsConfigFileOk; }
        }

        public string ConfigFileFillPath
        {
            get { return _ConfigFileFillPath; }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    _ConfigFileFillPath = "";
                    _ConfigFile = null;
                }
                else
                {
                    _ConfigFileFillPath = value;
                    // The FileInfo constructor throws on malformed paths. The catch then drops the
                    // FileInfo but keeps the path text in _ConfigFileFillPath.
                    try
                    {
                        _ConfigFile = new FileInfo(_ConfigFileFillPath);
                        _IsConfigFileOk = Read(_ConfigFile);
                    }
                    catch (Exception)
                    {
                        _ConfigFile = null;
                    }
                }
            }
        }

        public FileInfo ConfigFile
        {
            get { return _ConfigFile; }
        }

        #endregion Properties

        /// <summary>
        /// One XmlDocument is reused, and each Read loads into it, replacing its earlier content.
        /// </summary>
        private XmlDocument _xmlDoc = new XmlDocument();

        #region Constructors

        /// <summary>
        /// Der Defaultkonstruktor
        /// </summary>
        public Os60InterNetData()
        {
        }

        #endregion Constructors

        /// <summary>
        /// Returns false for a null or missing file, for any exception while loading, and for
        /// Version text that does not parse. Version and Location values already read stay set
        /// after a failure. An element absent from the file leaves its field at the earlier value.
        /// </summary>
        private bool Read(FileInfo fi)
        {
            if (fi == null)
                return false;
            if (!fi.Exists)
                return false;
            try
            {
                // With a null resolver, Load does not fetch external DTDs or entities that the
                // file refers to.
                _xmlDoc.XmlResolver = null;
                _xmlDoc.Load(fi.FullName);
                XmlNode n = _xmlDoc.DocumentElement;
                // Inhalt holen
                foreach (XmlNode nn in n.ChildNodes)
                {
                    // Names compare case-sensitively. If an element appears twice, the later one
                    // wins.
                    switch (nn.Name)
                    {
                        case "Version":
                            _VersionString = nn.InnerText;
                            break;

                        case "Location":
                            _Location = nn.InnerText;
                            break;
                    }
                }
                // Überprüfen, ob die Versionsnummer zulässig ist
                Version v = new Version();
                // For example, "2.1.0" passes and "2" fails. Location is not checked, so a file
                // with an empty Location can still yield true.
                if (!Version.TryParse(_VersionString, out v))
                {
                    return false;
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
