/*
 * Describes one kind of update read from an XML element. It holds a name, key, display text,
 * relative path, target file name and file list, four switches, and a source that is either a web
 * or a local file description. Load fills the entry from the element's attributes and from its
 * WebFileInfo or LocalFileInfo child node, using the XML helper handed to the constructor. The
 * caller then sets the target directory with SetTargetDirectory. The entry is ready for use only
 * after Load has returned true.
 */
using System;

using System.IO;
using System.Xml;

namespace melleria.Update
{
    public class UpdateEntry
    {
        #region Konstanten
        /// <summary>
        /// Art der Quelle eine Source-ZipDatei
        /// </summary>
        public enum eSourceType
           { IsUnKnown =0, IsWebSource, IsLocalSource };
        #endregion

        #region Public Properties
        public string Name { get { return _Name; } }

        public string Key { get { return _Key; } }

        public string Text { get { return _Text; } }

        public string RelativePath { get { return _RelativePath; } }

        public string TargetFileName { get { return _TargetFileName; } }

        public string UpdateFileListe { get { return _UpdateFileListe; } }

        public eSourceType SourceType { get { return _SourceType; } }

        /// <summary>
        /// wenn true: die aus dem WebDownload stammende Datei ist komprimiert
        /// </summary>
        public bool IsCompress { get { return _IsCompress; } }

        /// <summary>
        /// sind Administratorrechte notwendig für das Update
        /// </summary>
        public bool NeedAdminRights { get { return _NeedAdminRights; } }

        /// <summary>
        /// soll der gesamte Update laufen oder nur fehlende Files kopiert werden
        /// </summary>
        public bool FullUpdate { get { return _FullUpdate; } }

        /// <summary>
        /// Flag, ob für den Updatevorgang aus dem ResourceBereich von OsUpdateTool kopiert
        /// </summary>
        public bool CopyToMainApplication { get { return _CopyToMainApplication; } }

        /// <summary>
        /// WebfileInfo
        /// </summary>
        public WebFileInfo WebFileInfo { get { return _WebFileInfo; } }

        /// <summary>
        /// LocalFileInfo
        /// </summary>
        public LocalFileInfo LocalFileInfo { get { return _LocalFileInfo; } }

        /// <summary>
        /// Verzeichnis der Dateien auf dem Laufwerk
        /// </summary>
        public DirectoryInfo TargetDirectory { get { return _TargetDirectory; } }
        #endregion

        #region Private Variables
        private string _Name = "";
        private string _Key = "";
        private string _Text = "";
        private string _RelativePath = "";
        private string _TargetFileName = "";
        private string _UpdateFileListe = "";
        /// <summary>
        /// Stays IsUnKnown until Load finds a WebFileInfo or LocalFileInfo child; it tells which of
        /// the two info objects was filled.
        /// </summary>
        private eSourceType _SourceType = eSourceType.IsUnKnown;
        /// <summary>
        /// The four switches start false and Load only ever sets them to true, so calling Load
        /// again on the same entry cannot clear one.
        /// </summary>
        private bool _IsCompress = false;
        private bool _NeedAdminRights = false;
        private bool _FullUpdate = false;
        private bool _CopyToMainApplication = false;

        /// <summary>
        /// Supplied by the constructor; Load returns false while it is null.
        /// </summary>
        private XmlHelperClass _XmlHelper = null;

        /// <summary>
        /// Both info objects exist from the start, but Load fills only the one matching SourceType.
        /// </summary>
        private WebFileInfo _WebFileInfo = new WebFileInfo();

        private LocalFileInfo _LocalFileInfo = new LocalFileInfo();

        /// <summary>
        /// Null until SetTargetDirectory is called with a directory.
        /// </summary>
        private DirectoryInfo _TargetDirectory = null;
        #endregion

        #region external-delegate-Methoden
        /// <summary>
        /// Funktion zur Information
        /// </summary>
        public Action<string> AddDevelopmentInfo = null;
        #endregion

        #region Public Costructors
        public UpdateEntry(ref XmlHelperClass xmlhelper)
        {
            this._XmlHelper = xmlhelper;
        }
        #endregion

        #region Public Methods
        public bool Load(XmlNode Root)
        {
            if (Root == null) return false;
            if (_XmlHelper == null) return false;

            string name = "";
            string key = "";
            string text = "";
            string relativepath = "";
            string targetFileName = "";
            string updateFileListe = "";
            string strIscompress = "";
            string strNeedadminright = "";
            string strFullupdate = "";
            string strCopytomainapplication = "";


            // Attribute names are compared in upper case, so relativePath and RELATIVEPATH are the
            // same; unknown attributes are ignored.
            foreach (XmlAttribute attr in Root.Attributes)
            {
                switch (attr.Name.ToUpperInvariant())
                {
                    case "NAME":
                        name = attr.Value;
                        OnAddDevelopmentInfo("--> child readed name =" + name);
                        break;
                    case "KEY":
                        key = attr.Value;
                        OnAddDevelopmentInfo("--> child readed key =" + key);
                        break;
                    case "TEXT":
                        text = attr.Value;
                        OnAddDevelopmentInfo("--> child readed _text =" + text);
                        break;
                    case "RELATIVEPATH":
                        relativepath = attr.Value;
                        OnAddDevelopmentInfo("--> child readed _relativepath =" + relativepath);
                        break;
                    case "TARGETFILENAME":
                        targetFileName = attr.Value;
                        OnAddDevelopmentInfo("--> child readed _targetFileName =" + targetFileName);
                        break;
                    case "UPDATEFILELISTE":
                        updateFileListe = attr.Value;
                        OnAddDevelopmentInfo("--> child readed _updateFileListe =" + updateFileListe);
                        break;
                    case "ISCOMPRESS":
                        strIscompress = attr.Value;
                        OnAddDevelopmentInfo("--> child readed _iscompress =" + strIscompress);
                        break;
                    case "NEEDADMINRIGHTS":
                        strNeedadminright = attr.Value;
                        OnAddDevelopmentInfo("--> child readed _needadminright =" + strNeedadminright);
                        break;
                    case "FULLUPDATE":
                        strFullupdate = attr.Value;
                        OnAddDevelopmentInfo("--> child readed _fullupdate =" + strFullupdate);
                        break;
                    case "COPYTOMAINAPPLICATION":
                        strCopytomainapplication = attr.Value;
                        OnAddDevelopmentInfo("--> child readed _copytomainapplication =" + strCopytomainapplication);
                        break;
                }
            }

            // All six text attributes are required; if any is missing or empty, e.g. no Text
            // attribute, Load returns false before any field is changed.
            if (string.IsNullOrEmpty(name)) return false;
            if (string.IsNullOrEmpty(key)) return false;
            if (string.IsNullOrEmpty(text)) return false;
            if (string.IsNullOrEmpty(relativepath)) return false;
            if (string.IsNullOrEmpty(targetFileName)) return false;
            if (string.IsNullOrEmpty(updateFileListe)) return false;


            // Änderungen übernehmen
            _Name = name;
            // From here on fields change, so a later failure in the child lookup leaves these
            // values in place.
            _Key = key;
            _Text = text;
            _RelativePath = relativepath;
            _TargetFileName = targetFileName;
            _UpdateFileListe = updateFileListe;

            // A switch becomes true only for the value true in any casing; values such as 1 or yes
            // leave it false.
            if (!string.IsNullOrEmpty(strIscompress))
            {
                if (strIscompress.ToUpper().Equals("TRUE")) _IsCompress = true;
            }
            if (!string.IsNullOrEmpty(strNeedadminright))
            {
                if (strNeedadminright.ToUpper().Equals("TRUE")) _NeedAdminRights = true;
            }
            if (!string.IsNullOrEmpty(strFullupdate))
            {
                if (strFullupdate.ToUpper().Equals("TRUE")) _FullUpdate = true;
            }
            if (!string.IsNullOrEmpty(strCopytomainapplication))
            {
                if (strCopytomainapplication.ToUpper().Equals("TRUE")) _CopyToMainApplication = true;
            }

            // UpdateEntry child lesen (auf WebApplikation oder Local bezogen)
            XmlNode specificsourceNode = _XmlHelper.GetNode(Root, "WebFileInfo");
            // WebFileInfo is looked up first, so if both child nodes are present the local one is
            // never read; the result of Load is the child's own load result.
            if (specificsourceNode != null)
            {
                // WebApplikation
                this._SourceType = eSourceType.IsWebSource;
                return _WebFileInfo.Load(specificsourceNode);
            }
            else
            {
                // LocalFileInfo
                specificsourceNode = _XmlHelper.GetNode(Root, "LocalFileInfo");
                if (specificsourceNode != null)
                {
                    // Local
                    this._SourceType = eSourceType.IsLocalSource;
                    // SourceType is set before the child is loaded, so a failed child load still
                    // leaves it naming this source.
                    return _LocalFileInfo.Load(specificsourceNode);
                }
            }

            // Without either child node the entry is rejected, although its text fields and
            // switches are already set.
            return false;
        }

        /// <summary>
        /// eingestelltes Verzeichnis der Datei im LocalFile
        /// </summary>
        /// <param name="targetdirectory"></param>
        /// <returns></returns>
        public bool SetTargetDirectory(DirectoryInfo targetdirectory)
        {
            // A null directory is rejected and the previous directory stays.
            if (targetdirectory == null) return false;

            _TargetDirectory = targetdirectory;

            return true;
        }
        #endregion

        #region Private Support-Methods
        private void OnAddDevelopmentInfo(string Text)
        {
        }
        #endregion
    }
}
