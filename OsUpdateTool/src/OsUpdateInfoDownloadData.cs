/*
 * Holds where an update information file comes from and where it goes, in two independent steps.
 * SetDownLoadInformation takes a loaded GetUpdateUrl and an existing target directory. It turns
 * the source's Location into a Uri and splits that into the base path and the last path segment,
 * which serves as the file name. Load checks that a local file exists and parses it with this
 * instance's own XML helper. It accepts the file only if an UpdateUrl node is found, and IsLoaded
 * keeps the outcome of the latest Load. Neither step calls or needs the other.
 */
using System;

using System.Xml;
using System.IO;

namespace melleria.Update
{
    public class OsUpdateInfoDownloadData
    {
        #region Properties
        public string FileName { get { return _FileName; } }

        public GetUpdateUrl DownloadSource { get { return _DownloadSource; } }
        public string SourceUrlString { get { return _SourceUrlString; } }
        public string SourceUriPath { get { return _SourceUriPath; } }
        public Uri SourceUri { get { return _SourceUri; } }

        public DirectoryInfo TargetDirectory { get { return _TargetDirectory; } }
        public FileInfo TargetFile { get { return _TargetFile; } }

        public bool IsLoaded { get { return _IsLoaded; } }
        #endregion


        #region private Variables
        private string _FileName = "";


        private GetUpdateUrl _DownloadSource = null;

        private string _SourceUrlString = "";

        private string _SourceUriPath = "";

        private Uri _SourceUri = null;


        private DirectoryInfo _TargetDirectory = null;
        /// <summary>
        /// Set by Load, independently of TargetDirectory, which comes from SetDownLoadInformation.
        /// </summary>
        private FileInfo _TargetFile = null;

        private bool _IsLoaded = false;

        /// <summary>
        /// Owned by this instance and reloaded on every Load, so the parsed document belongs to the
        /// most recent file.
        /// </summary>
        private XmlHelperClass _xmlHelper = new XmlHelperClass();
        #endregion


        #region Costructors
        public OsUpdateInfoDownloadData()
        {
            return;
        }
        #endregion


        #region Methods
        /// <summary>
        /// Download-Information hinterlegen
        /// </summary>
        /// <param name="DownloadSource"></param>
        /// <param name="TargetDirectory"></param>
        /// <returns></returns>
        public bool SetDownLoadInformation(GetUpdateUrl DownloadSource, DirectoryInfo TargetDirectory)
        {
            if (DownloadSource == null) return false;
            if (!DownloadSource.IsLoaded) return false;

            if (TargetDirectory == null) return false;
            if (!TargetDirectory.Exists) return false;

            this._DownloadSource = DownloadSource;
            // Fields are assigned as each step succeeds, so a failure further down returns false
            // with the source and directory already replaced.
            this._TargetDirectory = new DirectoryInfo(TargetDirectory.FullName);

            this._SourceUrlString = this._DownloadSource.Location;
            // Location must be an absolute URI; a relative or malformed string makes the Uri
            // constructor throw, which CreateUri turns into false.
            if (!CreateUri(this._SourceUrlString, out this._SourceUri)) return false;

            String tmpString;
            if ((tmpString = ParseUriPath(this._SourceUri)) == null) return false;
            this._SourceUriPath = tmpString;

            if ((tmpString = ParseFromUriFileName(this._SourceUri)) == null) return false;
            this._FileName = tmpString;

            return true;
        }


        /// <summary>
        /// erzeuge Uri
        /// </summary>
        /// <param name="Url"></param>
        /// <param name="newUri"></param>
        /// <returns></returns>
        private bool CreateUri(string Url, out Uri newUri)
        {
            newUri = null;
            try
            {
                if (string.IsNullOrEmpty(Url)) return false;

                newUri = new Uri(Url);
                if (newUri == null) return false;

                return true;
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// Pfad der Uri ohne Dateinamen ermitteln
        /// </summary>
        /// <param name="Uri"></param>
        /// <returns></returns>
        private string ParseUriPath(Uri Uri)
        {
            string erg = Uri.OriginalString;
            string filename = "";

            string[] UriSegments = Uri.Segments;
            int Segments = UriSegments.Length;
            filename = UriSegments[Segments - 1];

            // Only the last occurrence of "/" plus the file name is removed; a root URI keeps its text.
            int idx = filename == "/" ? -1 : erg.LastIndexOf(@"/" + filename, StringComparison.Ordinal);
            // Segments are built from the escaped path while OriginalString keeps the text as
            // given, so a name containing a space appears as %20 in the segment, is not found, and
            // the full text is returned.
            return idx < 0 ? erg : erg.Remove(idx, filename.Length + 1);
        }


        /// <summary>
        /// Dateinamen auslesen
        /// </summary>
        /// <param name="Uri"></param>
        /// <returns></returns>
        private string ParseFromUriFileName(Uri Uri)
        {
            string filename = "";

            string[] UriSegments = Uri.Segments;
            int Segments = UriSegments.Length;
            filename = UriSegments[Segments - 1];

            return filename;
        }



        public bool Load(string fullpath)
        {
            if (string.IsNullOrEmpty(fullpath)) return false;

            // On a missing file TargetFile becomes null and the method returns before IsLoaded is
            // updated, so IsLoaded keeps its previous value.
            if ((_TargetFile = BuildAndCheckNewFileInfo(fullpath)) == null) return false;

            _IsLoaded = this.LoadXml(_TargetFile);

            return _IsLoaded;
        }


        /// <summary>
        /// erzeugt eine FileInfo
        /// prüft ob diese im FileSystem existiert
        /// </summary>
        /// <param name="fullpath"></param>
        /// <returns></returns>
        private FileInfo BuildAndCheckNewFileInfo(string fullpath)
        {
            if (string.IsNullOrEmpty(fullpath)) return null;
            try
            {
                FileInfo fi = new FileInfo(fullpath);
                if (!fi.Exists) return null;

                return fi;
            }
            catch
            {
                return null;
            }
        }


        /// <summary>
        /// xml-File laden
        /// </summary>
        /// <param name="fi"></param>
        /// <returns></returns>
        private bool LoadXml(FileInfo fi)
        {
            // Any exception from loading or navigating the document is reported as false.
            try
            {
                // Doc in xmlHelper
                _xmlHelper.LoadxmlDoc(fi);

                // DocumentElement in xmlHelper
                XmlNode root = _xmlHelper.xmlDoc.DocumentElement;

                // UpdateUrlNode überprüfen
                XmlNode node = _xmlHelper.GetNode(root, "UpdateUrl");
                // The document counts as loaded only if an UpdateUrl node is found under the root
                // element.
                if (node == null) return false;

                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion
    }
}
