/*
 * Reads the update source address from a file named OsUpdate.xml in a given directory.
 * LoadConfigFile finds the file. Load reads the text of the UpdateUrl element into a Uri, and
 * ParseUriPath removes the last path segment to get the source location. IsLoaded holds the result
 * of the last load that found the file.
 */
using System;
using System.IO;
using System.Xml;

namespace melleria.Update
{
    public class OsUpdate
    {
        private const string _ConfigFileName = "OsUpdate.xml";
        public string ConfigFileName { get { return _ConfigFileName; } }
        public FileInfo FileInfo { get { return _FileInfo; } }
        public DirectoryInfo DirectoryInfo { get { return _DirectoryInfo; } }

        public string SourceUrlString { get { return _SourceUrlString; } }
        public string SourceUriPath { get { return _SourceUriPath; } }
        public Uri SourceUri { get { return _SourceUri; } }

        public bool IsLoaded { get { return _IsLoaded; } }

        private FileInfo _FileInfo = null;
        private DirectoryInfo _DirectoryInfo = null;
        private string _SourceUrlString = "";
        private string _SourceUriPath = "";
        private Uri _SourceUri = null;
        private bool _IsLoaded = false;
        private XmlHelperClass _xmlHelper = new XmlHelperClass();

        public OsUpdate()
        {
        }

        /// <summary>
        /// Returns null instead of throwing when the text is not a valid absolute URI.
        /// </summary>
        private Uri GetUri(string UrlString)
        {
            try
            {
                Uri path = new Uri(UrlString);
                return path;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// A null or missing directory returns false without touching the stored state. Once the
        /// directory exists, DirectoryInfo and FileInfo are replaced even if the config file turns
        /// out to be missing, and in that case IsLoaded keeps its earlier value.
        /// </summary>
        public bool LoadConfigFile(DirectoryInfo dir)
        {
            if (dir == null)
            {
                return false;
            }
            if (!dir.Exists)
            {
                return false;
            }
            _DirectoryInfo = new DirectoryInfo(dir.FullName);
            _FileInfo = new FileInfo(Path.Combine(_DirectoryInfo.FullName, _ConfigFileName));
            if (!_FileInfo.Exists)
            {
                return false;
            }
            _IsLoaded = Load(_FileInfo);
            return _IsLoaded;
        }
        /// <summary>
        /// The UpdateUrl element must exist, be non-empty and parse as a URI. SourceUrlString is
        /// stored before the Uri check, so it may hold text that failed to parse.
        /// </summary>
        private bool Load(FileInfo configfile)
        {
            if (!_xmlHelper.LoadxmlDoc(configfile))
            {
                return false;
            }
            XmlNode Root = _xmlHelper.xmlDoc.DocumentElement;
            XmlNode UpdateNode = _xmlHelper.GetNode(Root, "UpdateUrl");
            if (UpdateNode == null)
            {
                return false;
            }
            _SourceUrlString = UpdateNode.InnerText;
            if (string.IsNullOrEmpty(_SourceUrlString))
            {
                return false;
            }
            if (!CreateUri(_SourceUrlString, ref _SourceUri))
            {
                return false;
            }
            _SourceUriPath = ParseUriPath(_SourceUri);


            return true;
        }

        private bool CreateUri(string Url, ref Uri newUri)
        {
            // newUri is cleared first so that every false return leaves it null.
            newUri = null;
            try
            {
                if (string.IsNullOrEmpty(Url))
                {
                    return false;
                }
                newUri = new Uri(Url);
                if (newUri == null)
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
        /// <summary>
        /// Removes the last segment and its leading slash from the original text. For example,
        /// segments /, dir/ and file.xml give file.xml as the last segment, so a string ending in
        /// /dir/file.xml ends in /dir afterwards. A trailing dir/ segment removes /dir/ in the same
        /// way. Segments are escaped, so a name with a space appears there as %20, is not found in
        /// the original text, and the whole string is returned.
        /// </summary>
        private string ParseUriPath(Uri Uri)
        {
            string UriFullName = Uri.OriginalString;
            string UriFileName = "";
            string[] p1 = Uri.Segments;
            int last = p1.Length;

            UriFileName = p1[last - 1];
            // Only the last occurrence of "/" plus the file name is removed; a root URI keeps its text.
            int idx = UriFileName == "/" ? -1 : UriFullName.LastIndexOf("/" + UriFileName, StringComparison.Ordinal);
            return idx < 0 ? UriFullName : UriFullName.Remove(idx, UriFileName.Length + 1);
        }
        /// <summary>
        /// Returns the last path segment in Uri's escaped form, such as file.xml, or / for a root
        /// address.
        /// </summary>
        private string ParseFromUriFileName(Uri Uri)
        {
            string UriFileName = "";
            string[] p1 = Uri.Segments;
            int last = p1.Length;
            UriFileName = p1[last - 1];
            return UriFileName;
        }
    }



}
