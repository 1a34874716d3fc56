/*
 * Represents the remote side of an update. It works out the URL of the configuration file
 * Os60FileList<Name>.xml and its root folder from a given URL, downloads that file into a local
 * directory through a WebLoaderFile, and parses the local copy into a FileListDataWeb. The
 * intended order is: construct with a download directory, call Download, call ReadXml once the
 * file is on disk, then CompareTo against the local UpdateData. Comparison marks each remote entry
 * relative to the same-named local entry, and the results are then read through FileList or
 * GetFileListArray.
 */
using System;
using System.IO;
using System.Xml;

namespace melleria.Update
{
    public class UpdateDataWeb : IComparable<UpdateData>
    {
        private string _Name = "";
        private object _Parent = null;
        /// <summary>
        /// ReadXml swaps in a new list built from the downloaded file, so a FileList reference
        /// taken earlier no longer reflects the current list.
        /// </summary>
        private FileListDataWeb _FileList = null;
        private object _Tag = null;
        private string _ConfigFileName = "";
        private Uri _ConfigFileUrl = null;
        private Uri _RootUrl = null;
        private const string _BaseFileName = "Os60FileList";
        private const string _BaseExtenstion = ".xml";
        private FileInfo _ConfigFileInfo = null;
        private XmlHelper _XmlHelper = new XmlHelper();
        private XmlDocument _xmlDoc = new XmlDocument();
        private DirectoryInfo _DownloadDir = null;
        /// <summary>
        /// Created only when a download directory is given at construction; without it, Download
        /// and CheckConnection return false.
        /// </summary>
        private melleria.Update.WebLoaderFile _WebFileDownload = null;
        private WebDownloadEvents _DownloadEvents = null;




        public string Name { get { return _Name; } }
        public object Parent { get { return _Parent; } set { _Parent = value; } }
        public FileListDataWeb FileList { get { return _FileList; } }
        public object Tag { get { return _Tag; } set { _Tag = value; } }
        /// <summary>
        /// After successful call of ReadXml, the FileList.Files contains the 
        /// file entries that will be downloaded
        /// </summary>
        public FileEntryDataWeb[] GetFileListArray()
        {
            if (_FileList == null) return null;
            if (_FileList == null) return null;
            int NumberOfFiles = _FileList.Files.Count;
            if (NumberOfFiles == 0) return null;
            FileEntryDataWeb[] FileList = new FileEntryDataWeb[NumberOfFiles];
            _FileList.Files.Values.CopyTo(FileList, 0);
            return FileList;
        }




        public string ConfigFileName { get { return _ConfigFileName; } }
        public Uri ConfigFileUrl { get { return _ConfigFileUrl; } }
        public Uri RootUrl { get { return _RootUrl; } }
        /// <summary>
        /// Updates the root URL on the list and its entries, then rebuilds the configuration URL
        /// from the new root.
        /// </summary>
        public void SetConfigFileRootUrl(Uri Root)
        {
            _RootUrl = Root;
            _FileList.SetRootUrl(Root);
            _ConfigFileUrl = SetConfigFileUrl(Root, _ConfigFileName);
            // A downloader made by the constructor is made again for the new URL; DownloadEvents
            // stays, so its subscribers keep their events.
            if (_WebFileDownload != null)
            {
                _WebFileDownload = new WebLoaderFile(_ConfigFileName, _ConfigFileUrl.AbsoluteUri, _DownloadDir);
                _WebFileDownload.DownLoadProgress += new melleria.Update.DownLoadProgressEventHandler(_DownloadEvents.OnDownLoadProgress);
                _WebFileDownload.DownloadEnd += new EventHandler(_DownloadEvents.OnDownloadEnd);
                _WebFileDownload.DownloadError += new ErrorEventHandler(_DownloadEvents.OnDownloadError);
            }
        }
        /// <summary>
        /// Builds the URL as Root, a slash and the configuration file name; if the Uri constructor
        /// throws, null is returned.
        /// </summary>
        private Uri SetConfigFileUrl(Uri Root, string FileName)
        {
            try
            {
                return new Uri(Root + "/" + _ConfigFileName);
            }
            catch { return null; }
        }
        /// <summary>
        /// Setting the directory only changes where ReadXml looks for the local copy. No downloader
        /// is created here, and an existing one keeps the directory it was made with.
        /// </summary>
        public DirectoryInfo DownloadDir 
        { 
            get { return _DownloadDir; } 
            set 
            { 
                _DownloadDir = value; 
                if (_DownloadDir != null) 
                { 
                    _ConfigFileInfo = new FileInfo(_DownloadDir + "\\" + _ConfigFileName);
                }
            } 
        }
        public WebDownloadEvents DownloadEvents { get { return _DownloadEvents; } }
        /// <summary>
        /// The check will work only after a successful call of 
        /// the method Download()
        /// </summary>
        public bool CheckConnection()
        {
            if (_WebFileDownload == null) return false;
            return _WebFileDownload.CheckConnection();
        }
        /// <summary>
        /// downloads the file from url source to directory path DownloadDir
        /// </summary>
        /// <returns>false only if preconditions are not successful</returns>
        public bool Download()
        {
            if (_WebFileDownload == null) return false;
            if (_DownloadDir == null) return false;
            if (!_DownloadDir.Exists) return false;
            _WebFileDownload.Download();
            return true;
        }



        #region constructor
        /// <summary>
        /// the configuration file is downloaded to DownloadDir, if given
        /// </summary>
        /// <param name="Name">name of the file list</param>
        /// <param name="RootFile">the url of the configuration file or of 
        /// the directory that holds it</param>
        public UpdateDataWeb(string Name, Uri RootFile)
        {
            Init(Name, RootFile, null, null);
        }
        public UpdateDataWeb(string Name, Uri RootFile, object Parent)
        {
            Init(Name, RootFile, Parent, null);
        }
        public UpdateDataWeb(string Name, Uri RootFile, object Parent, DirectoryInfo DownloadDir)
        {
            Init(Name, RootFile, Parent, DownloadDir);
        }
        /// <summary>
        /// RootFile may be the configuration file's URL or its folder, and the check is whether its
        /// path ends with the configuration file name.
        /// </summary>
        private void Init(string Name, Uri RootFile, object Parent, DirectoryInfo DownloadDir)
        {
            _Name = Name;
            _Parent = Parent;
            _ConfigFileName = _BaseFileName + _Name + _BaseExtenstion;
            // If the path ends in /updates/Os60FileListApp.xml, the configuration URL is RootFile
            // and the root drops the last segment. If the path ends in /updates, the file name is
            // appended for the configuration URL and RootFile becomes the root.
            if (RootFile.AbsolutePath.EndsWith(_ConfigFileName))
            {
                _ConfigFileUrl = new Uri(RootFile.AbsoluteUri);
                _RootUrl = GetRootUri(RootFile, _ConfigFileName);
            }
            else
            {
                _ConfigFileUrl = SetConfigFileUrl(RootFile, _ConfigFileName);
                _RootUrl = new Uri(RootFile.AbsoluteUri);
            }
            // The list starts empty and dated today; ReadXml replaces it with the parsed list.
            _FileList = new FileListDataWeb(_Name, this);
            _DownloadDir = DownloadDir;
            // Only when a download directory is given are the local config path, the list's root
            // URL, the downloader and the event relay set up. Without one, the object can compute
            // URLs but cannot download.
            if (_DownloadDir != null)
            {
                _ConfigFileInfo = new FileInfo(_DownloadDir + "\\" + _ConfigFileName);
                _FileList.SetRootUrl(_RootUrl);
                _WebFileDownload = new WebLoaderFile(_ConfigFileName, _ConfigFileUrl.AbsoluteUri, _DownloadDir);
                // Progress, end and error events from the downloader are forwarded to this relay,
                // which callers reach through the DownloadEvents property; it stays null without a
                // download directory.
                _DownloadEvents = new WebDownloadEvents(_ConfigFileName);
                _WebFileDownload.DownLoadProgress += new melleria.Update.DownLoadProgressEventHandler(_DownloadEvents.OnDownLoadProgress);
                _WebFileDownload.DownloadEnd += new EventHandler(_DownloadEvents.OnDownloadEnd);
                _WebFileDownload.DownloadError += new ErrorEventHandler(_DownloadEvents.OnDownloadError);
            }
        }
        private Uri GetRootUri(Uri url, string filename)
        {
            if (url.AbsolutePath.EndsWith(filename))
            {
                // Scheme and authority are rebuilt, then every segment but the last is appended.
                // Uri.Segments keep their trailing slashes, so a path /a/b/file has segments "/",
                // "a/", "b/" and "file", and the root ends in /a/b/.
                string RootUri = url.Scheme + "://" + url.Authority;
                for (int k = 0; k < url.Segments.Length - 1; k++) { RootUri += url.Segments[k]; }
                return new Uri(RootUri);
            }
            return new Uri(url.Scheme + "://" + url.Scheme + url.AbsolutePath);
        }
        #endregion




        #region xml
        /// <summary>
        /// method loads the FileList completely from the downloaded configuration file
        /// </summary>
        public bool ReadXml()
        {
            if (_ConfigFileInfo == null) return false;
            if (_ConfigFileInfo.Exists == false) return false;
            // Load sits outside the try, so a malformed file raises its exception to the caller
            // instead of returning false.
            _xmlDoc.Load(_ConfigFileInfo.FullName);
            XmlNode RootElement = null;
            try
            {
                RootElement = _xmlDoc.DocumentElement;
            }
            catch (Exception exc)
            {
                string Message = exc.Message;
            }
            if (RootElement.Name.Equals("Os60") == false) return false;
            XmlNode DataRoot = _XmlHelper.GetNode(RootElement, "Data");
            if (DataRoot == null) return false;
            XmlNode ListNode = _XmlHelper.GetNode(DataRoot, _Name);
            if (ListNode == null) return false;
            // The new list receives the current download directory and root URL and hands them to
            // each entry it keeps.
            _FileList = new FileListDataWeb(_Name, this, ListNode, _DownloadDir, _RootUrl);
            return true;
        }
        #endregion


        /// <summary>
        /// if the parameter is null, all web entries are marked with youger file age
        /// 
        /// This does only work after successful call of ReadXml
        /// </summary>
        public int CompareTo(UpdateData other)
        {
            if (other == null)
            {
                foreach (FileEntryDataWeb Entry in _FileList.Files.Values)
                {
                    Entry.CompareTo(null);
                }
                return 1;
            }
            // Each remote entry is compared with the local entry of the same name, and names that
            // exist only in the remote list are marked younger. other.FileList must be non-null.
            foreach (FileEntryDataWeb WebEntry in _FileList.Files.Values)
            {
                if (other.FileList.Exist(WebEntry.Name) == false)
                {
                    WebEntry.CompareTo(null);
                }
                else
                {
                    FileEntryData LocalEntry = other.FileList.Files[WebEntry.Name];
                    WebEntry.CompareTo(LocalEntry);
                }
            }
            // Returns 0 whenever other is given; the verdicts are left on the remote entries.
            return 0;
        }
        /// <summary>
        /// returns 1 if the argument is null or the argument file is not contained
        /// in this.
        /// </summary>
        public int CompareTo(FileEntryData other)
        {
            // Otherwise the result comes from the same-named remote entry's own CompareTo, which
            // also updates that entry's comparison state.
            if (other == null) return 1;
            if (_FileList.Files.ContainsKey(other.Name) == false) return 1;
            FileEntryDataWeb WebEntry = _FileList.Files[other.Name];
            return WebEntry.CompareTo(other);
        }
    }
}
