/*
 * Holds where an update package comes from and where it goes, and reads an update descriptor XML
 * that gives the package location and its SHA-256 hash. SetDownLoadInformation accepts a loaded
 * OsUpdate and an existing target directory and copies the OsUpdate's URL strings. Load separately
 * parses a given file and sets IsLoaded only when both attributes are present.
 */
using System.Xml;
using System.IO;

namespace melleria.Update
{
    public class GetUpdateUrl
    {
        /// <summary>
        /// Only exposed through FileName; Load takes its own full path.
        /// </summary>
        private const string _FileName = "getUpdateUrl.xml";
        public string FileName { get =>_FileName ;}

        private OsUpdate _DownloadSource = null;
        public OsUpdate DownloadSource { get => _DownloadSource; }

        private string _SourceUrlString = "";
        public string SourceUrlString { get => _SourceUrlString; }

        private string _SourceUriPath = "";
        public string SourceUriPath { get => _SourceUriPath ; }

        private DirectoryInfo _TargetDirectory = null;
        public DirectoryInfo TargetDirectory { get => _TargetDirectory; }

        private string _Location = "";
        public string Location { get => _Location; }

        private string _Hash = "";
        public string Hash { get => _Hash; }

        private FileInfo _TargetFile = null;
        public FileInfo TargetFile { get => _TargetFile ;}

        private bool _IsLoaded = false;
        public bool IsLoaded { get => _IsLoaded; }

        private XmlHelperClass _xmlHelper = new XmlHelperClass();

        public GetUpdateUrl()
        {

        }

        /// <summary>
        /// All four checks must pass before any field changes, so a rejected call leaves earlier
        /// values intact. The directory is stored as a new DirectoryInfo for the same path.
        /// </summary>
        public bool SetDownLoadInformation(OsUpdate DownloadSource,DirectoryInfo TargetDirectory)
        {
            if (DownloadSource == null)
                return false;

            if (!DownloadSource.IsLoaded)
                return false;

            if (TargetDirectory == null)
                return false;

            if (!TargetDirectory.Exists)
                return false;

            _DownloadSource = DownloadSource;
            _TargetDirectory = new DirectoryInfo(TargetDirectory.FullName);
            _SourceUrlString = _DownloadSource.SourceUrlString;
            _SourceUriPath = _DownloadSource.SourceUriPath;
            return true;
        }

        public bool Load(string fullpath)
        {
            if (string.IsNullOrEmpty( fullpath ))
                return false;

            // TargetFile is replaced by the result of the check, so a missing file leaves it null.
            if ((_TargetFile = BuildAndCheckNewFileInfo(fullpath)) == null)
                return false;

            // IsLoaded reflects only the latest Load call.
            _IsLoaded= LoadXml(_TargetFile);
            return _IsLoaded;
        }

        private FileInfo BuildAndCheckNewFileInfo(string fullpath)
        {
            if (string.IsNullOrEmpty(fullpath))
                return null;

            try
            {
                FileInfo fi = new FileInfo(fullpath);
                if (!fi.Exists)
                    return null;

                return fi;

            }
            catch
            {
                return null;
            }
        }


        private bool LoadXml(FileInfo fi)
        {
            try
            {
                _xmlHelper.LoadxmlDoc(fi);

                XmlNode root = _xmlHelper.xmlDoc.DocumentElement;
                XmlNode updateUrl = _xmlHelper.GetNode(root, "UpdateUrl");
                if (updateUrl == null)
                    return false;

                // Location is stored before the hash is checked, so a descriptor lacking
                // hash_sha256 keeps the new Location while Load returns false.
                _Location = _xmlHelper.GetAttributeValue(updateUrl, "Location");
                if (string.IsNullOrEmpty(_Location))
                    return false;

                _Hash = _xmlHelper.GetAttributeValue(updateUrl, "hash_sha256");
                if (string.IsNullOrEmpty(_Hash))
                    return false;

                return true;
            }
            catch
            {
                // Any exception while loading or reading the XML maps to false.
                return false;
            }
        }


    }
}
