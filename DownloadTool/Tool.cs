/*
 * Describes one downloadable tool version read from an XML element, checks that its description is
 * complete and its file is present, and compares its version with others. ReadXml fills the fields
 * from attributes and sets the faulty flag from CheckParsing. Assigning Directory, normally done
 * by the owning ToolGroup, then resolves the file and combines both checks into IsFaulty. The
 * CompareTo overloads return 1 when this tool is newer than the argument and record that outcome
 * in IsNewer and IsSameAge, which ConvertToExternalTool copies into the ExternalTool it creates,
 * so the flags reflect the last comparison made.
 */
using System;
using System.IO;

namespace melleria.DownloadTool
{
    public class Tool : IComparable
    {

        #region MyRegion
        public string Name { get { return _Name; } }
        public System.Version Version { get { return _Version; } }
        public string VersionString { get { return _VersionString; } }
        public string FullName { get { return _FullName; } }
        public eInstallationType InstallationType { get { return _InstallationType; } }
        public string DependingOn { get { return _DependingOn; } }
        public string FileName { get { return _FileName; } }
        public string SetupProgram { get { return _SetupProgram; } }
        public string Size { get { return _Size; } }
        public string Hash { get { return _Hash; } }
        public ToolGroup Parent
        {
            get { return _Parent; }
            set { _Parent = value; }
        }

        /// <summary>
        /// Setting an existing directory re-resolves the file and the faulty flag, but only when a
        /// file name is known; a directory that does not exist leaves both unchanged, and null
        /// clears the file but keeps the current faulty flag.
        /// </summary>
        public System.IO.DirectoryInfo Directory
        {
            get { return _Directory; }
            set { 
                _Directory = value;
                if (_Directory != null)
                {
                    if (_Directory.Exists)
                    {
                        if (!string.IsNullOrEmpty(_FileName))
                        {
                            // For example, folder "Updates\Viewer" and FileName "viewer.zip" give
                            // "Updates\Viewer\viewer.zip".
                            _FileInfo = new FileInfo(Path.Combine(_Directory.FullName, _FileName));
                            // A tool that failed parsing stays faulty even if its file
                            // happens to exist.
                            _IsFaulty = !(CheckParsing() && CheckFile());
                        }
                    }
                }
                else
                {
                    _FileInfo = null;
                }
            }
        }
        public FileInfo FInfo { get { return _FileInfo; } }

        /// <summary>
        /// Needs Directory to be set first, since it reads its full name; unlike the setter it does
        /// not check whether the folder exists.
        /// </summary>
        public void SetFileInfo() 
        {
            _FileInfo = new FileInfo(Path.Combine(_Directory.FullName, _FileName));
            _IsFaulty = !(CheckParsing() && CheckFile());
        }
        /// <summary>
        /// Overwrites IsFaulty with file presence alone, so calling it directly can clear a fault
        /// found by CheckParsing; a tool with no resolved file counts as faulty.
        /// </summary>
        public bool CheckFile() 
        {
            _IsFaulty = true;
            if (_FileInfo != null)
            {
                _IsFaulty = !_FileInfo.Exists;
            }
            return !_IsFaulty;
        }

        public bool IsFaulty { get { return _IsFaulty; } }
        public void SetToFaulty(bool IsFaulty) 
        {
            _IsFaulty = IsFaulty;
        }
        #endregion Properties

        #region FieldPrivate
        private string _Name = "";
        private System.Version _Version = new Version();
        private string _VersionString = "";
        private string _FullName = "";
        private eInstallationType _InstallationType = eInstallationType.UnKnown;
        private string _DependingOn = "";
        private string _FileName = "";
        private string _SetupProgram = "";
        private string _Size = "";
        private string _Hash = "";

        private ToolGroup _Parent = null;

        private System.IO.DirectoryInfo _Directory = null;
        private System.IO.FileInfo _FileInfo = null;

        /// <summary>
        /// Starts faulty until ReadXml and the directory checks show otherwise.
        /// </summary>
        private bool _IsFaulty = true;

        /// <summary>
        /// Both are set only by the CompareTo overloads that take a string or a version, including
        /// the ones that route to them.
        /// </summary>
        private bool _IsNewer = false;
        private bool _IsSameAge = false;

        private Func<string, bool> _Logging = null; 
        #endregion FieldPrivate
        public Tool()
        {
        }

        /// <summary>
        /// Attributes not listed are ignored and missing ones keep their defaults; a second call
        /// keeps values from the first element that the second one does not carry.
        /// </summary>
        public bool ReadXml(System.Xml.XmlNode PNode)
        {
            if (PNode == null)
            {
                return false;
            }
            foreach (System.Xml.XmlAttribute att in PNode.Attributes)
            {
                switch (att.Name)
                {
                    case "Name":
                        _Name = att.Value;
                        break;
                    case "FullName":
                        _FullName = att.Value;
                        break;
                    case "Version":
                        _VersionString = att.Value;
                        // The text is kept as given in VersionString, while Version holds the
                        // parsed value or 0.0.
                        _Version = GetVersion(_VersionString);
                        break;
                    case "FileName":
                        _FileName = att.Value;
                        break;
                    case "InstallationType":
                        _InstallationType = GetInstallationType(att.Value);
                        break;
                    case "SetupProgram":
                        _SetupProgram = att.Value;
                        break;
                    case "DependingOn":
                        _DependingOn = att.Value;
                        break;
                    case "Size":
                        _Size = att.Value;
                        break;
                    case "Hash":
                        _Hash = att.Value;
                        break;
                }
            }
            // A faulty result is still returned to the caller, which decides whether to keep the
            // tool.
            _IsFaulty = !CheckParsing();
            return !_IsFaulty;
        }
        private eInstallationType GetInstallationType(string Source)
        {
            if (string.IsNullOrEmpty(Source))
            {
                return eInstallationType.UnKnown;
            }
            // Matching is case-insensitive through ToUpper, so "zipupdater" and "ZipUpdater" both
            // match; anything else becomes UnKnown, which CheckParsing rejects.
            switch (Source.ToUpper())
            {
                case "ZIPUPDATER":
                    return eInstallationType.ZipUpdater;
                case "FULLINSTALLER":
                    return eInstallationType.FullInstaller;
                case "FULLINSTALLERZIP":
                    return eInstallationType.FullInstallerZip;
            }
            return eInstallationType.UnKnown;
        }

        /// <summary>
        /// Text that System.Version cannot parse, such as a single number "3" or "1.x", becomes
        /// version 0.0, which never compares greater than a parsed version.
        /// </summary>
        private System.Version GetVersion(string Source)
        {
            if (string.IsNullOrEmpty(Source))
            {
                return new Version();
            }
            System.Version FileVersion;
            if (System.Version.TryParse(Source, out FileVersion))
            {
                return FileVersion;
            }
            return new Version();
        }

        /// <summary>
        /// Name, version text, full name and file name are required, the installation type must be
        /// known, and FullInstallerZip also needs a setup program; the version text only has to be
        /// non-empty here, not parseable.
        /// </summary>
        private bool CheckParsing()
        {
            if (string.IsNullOrEmpty(_Name))
            {
                return false;
            }
            if (string.IsNullOrEmpty(_VersionString))
            {
                return false;
            }
            if (string.IsNullOrEmpty(_FullName))
            {
                return false;
            }
            if (string.IsNullOrEmpty(_FileName))
            {
                return false;
            }
            if (_InstallationType == eInstallationType.FullInstallerZip)
            {
                if (string.IsNullOrEmpty(_SetupProgram))
                {
                    return false;
                }
            }
            if (_InstallationType == eInstallationType.UnKnown)
            {
                return false;
            }
            return true;
 
        }
        public bool IsNewer { get { return _IsNewer; } }
        public bool IsSameAge { get { return _IsSameAge; } }
        /// <summary>
        /// Objects of any other type, including null, give -1 without touching IsNewer or
        /// IsSameAge.
        /// </summary>
        public int CompareTo(Object obj) 
        {
            if (obj is ExternalTool)
            {
                return CompareTo((ExternalTool)obj);
            }
            if (obj is Tool)
            {
                return CompareTo((Tool)obj);
            }
            if (obj is string)
            {
                return CompareTo((string)obj);
            }
            return -1;
        }
        /// <summary>
        /// An empty version on the other tool gives -1 and clears IsNewer but leaves IsSameAge as
        /// it was; otherwise the comparison is done on the version text.
        /// </summary>
        public int CompareTo(ExternalTool Tool) 
        {
            int Result = 0;
            if (string.IsNullOrEmpty(Tool.VersionString))
            {
                _IsNewer = false;
                Result = -1;
            }
            else
            {
                Result = CompareTo(Tool.VersionString);
            }
            return Result;
        }
        /// <summary>
        /// Returns 1 when this tool is newer than the given text, 0 when equal and -1 when older;
        /// for example, this "2.1" against "2.0" gives 1 and sets IsNewer. Unparseable given text
        /// counts as older than this tool (1), and an unparseable own version text gives -1.
        /// </summary>
        public int CompareTo(string Version) 
        {
            int Result = 0;
            Version FileVersion = new Version();
            if (!System.Version.TryParse(Version, out FileVersion)) {
                Result = 1;
            }
            else
            {
                System.Version LocalVersion;
                if (!System.Version.TryParse(_VersionString, out LocalVersion))
                {
                    Result = -1;
                }
                else
                {
                    if (FileVersion > LocalVersion) {
                        Result = -1;
                    }
                    else if (FileVersion == LocalVersion) {
                        Result = 0;
                    }
                    else {
                        Result = 1;
                    }
                }
            }
            // The flags follow the result: 1 means newer, 0 means same age, and -1 sets neither.
            switch (Result)
            {
                case 1:
                    _IsNewer = true;
                    _IsSameAge = false;
                    break;
                case 0:
                    _IsNewer = false;
                    _IsSameAge = true;
                    break;
                default:
                    _IsNewer = false;
                    _IsSameAge = false;
                    break;
            }
            return Result;
        }
        /// <summary>
        /// Same sign convention, but against the parsed Version field, so a tool whose version text
        /// failed to parse compares as 0.0; a null argument gives 1.
        /// </summary>
        public int CompareTo(System.Version Version)
        {
            int Result = 0;
            if (Version == null)
            {
                Result = 1;
            }
            else if (_Version == null)
            {
                Result = -1;
            }
            else
            {
                if (Version > this._Version)
                {
                    Result = -1;
                }
                else if (Version == this._Version)
                {
                    Result = 0;
                }
                else
                {
                    Result = 1;
                }
            }
            switch (Result)
            {
                case 1:
                    _IsNewer = true;
                    _IsSameAge = false;
                    break;
                case 0:
                    _IsNewer = false;
                    _IsSameAge = true;
                    break;
                default:
                    _IsNewer = false;
                    _IsSameAge = false;
                    break;
            }
            return Result;
        }
        /// <summary>
        /// Compares by the other tool's parsed Version rather than its text.
        /// </summary>
        public int CompareTo(Tool Tool) 
        {
            return CompareTo(Tool.Version);
        }

        /// <summary>
        /// IsNewer and IsSameAge are passed as they stand after the last CompareTo call, so compare
        /// first when they matter.
        /// </summary>
        public ExternalTool ConvertToExternalTool() 
        {
            ExternalTool NewTool = new ExternalTool(_Name, _FullName, _VersionString, _Size, _Hash, this, _IsNewer, _IsSameAge);
            NewTool.FileName = _FileName;
            return NewTool;
        }

        #region Properties
        /// <summary>
        /// Setzt oder liefert die Delegate die bei 
        /// </summary>
        public Func<string, bool> Logging
        {
            get { return _Logging; }
            set
            {
                _Logging = value;
            }
        }

        #endregion Properties

        /// <summary>
        /// Übermittelt der Hauptanwendung die daten zur Anwendung
        /// </summary>
        /// <param name="text">Daten die zur Anwendung übergenen werden</param>
        private bool OnLogging(string text)
        {
            if (Logging == null)
            {
                return true;
            }
            return Logging(text);
        }
       

    }

    /// <summary>
    /// Geibt an welchen Typ von Installation ausgeführt werden soll
    /// </summary>
    public enum eInstallationType { 
    /// <summary>
    /// Noch unbekannt
    /// </summary>
        UnKnown,
        /// <summary>
        /// Entpacken einer Zip und umkopieren der Dateien 
        /// in das vorgesehene Verzeichnis 
        /// </summary>
        ZipUpdater,
        /// <summary>
        /// Kopieren einer exe Datei aus dem Installationsverzeichnis in 
        /// ein temporäres Verzeichnis und starten des Installationsprogramms
        /// </summary>
        FullInstaller,
        /// <summary>
        /// Entpacken einer Zip in das temporäres Verzeichnis und Starten des Befehles
        /// </summary>
        FullInstallerZip
    };

}
