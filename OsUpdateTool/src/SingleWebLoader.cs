/*
 * Downloads one URL into one local file and can test whether the URL answers. The constructor
 * stores the URL, the destination path and four callbacks. DownloadAsync opens the destination
 * file and then hands the stream to a new WebDownload with this class's On methods as relays.
 * Events then arrive on WebDownload's worker thread. OnDownloadEnd closes the file stream before
 * passing the end event on. CheckConnection builds a short-lived WebDownload that has only the
 * error and info relays, runs its synchronous check and drops it.
 */
using System;
using System.IO;
using melleria.Tools;

namespace melleria.Update
{
    /// <summary>
    /// klasse für den Download einer Datei mit Statusabfrage
    /// </summary>
    class SingleWebLoader
    {
        private string _Url = "";

        public string SourceUrl
        {
            get { return _Url; }
        }

        private string _FileName = "";

        public string DestinationFile
        {
            get { return _FileName; }
        }

        /// <summary>
        /// Opened by BuildDownloadStream; OnDownloadEnd closes it when the end event carries it.
        /// </summary>
        private FileStream _DownloadStream = null;

        #region // Informationenfür das Aufrufobjekt bereitstellen

        protected System.EventHandler<DownLoadProgressEventArgs> _DownloadProgress = null;
        protected System.EventHandler<DownLoadEndEventArgs>      _DownloadEnd = null;
        public    System.EventHandler<DownLoadErrorEventArgs>    _DownloadError = null;
        protected System.EventHandler<DownLoadInfoEventArgs>     _DownLoadInfo = null;

        /// <summary>
        /// The relays pass the sender through unchanged, so subscribers see the object that raised
        /// the event inside WebDownload, not this loader.
        /// </summary>
        protected void OnDownloadProgress(object sender, DownLoadProgressEventArgs Args)
        {
            if (_DownloadProgress != null)
                _DownloadProgress(sender, Args);
        }

        protected void OnDownloadEnd(object sender, DownLoadEndEventArgs Args)
        {
            // Closing before the handler runs flushes the written bytes to the file, so a
            // subscriber can open the finished file at once.
            if(Args.DestStream != null)
                Args.DestStream.Close();

            if (_DownloadEnd != null)
                _DownloadEnd(sender, Args);
        }

        protected void OnDownloadError(object sender, DownLoadErrorEventArgs Args)
        {
            if (_DownloadError != null)
                _DownloadError(sender, Args);
        }

        /// <summary>
        /// Used for errors raised by this class itself, with this loader as sender and a fresh
        /// TimeStamp value.
        /// </summary>
        private void OnDownloadError(string Name, string LogPosition, string Description, Exception ex)
        {
            if (_DownloadError != null)
            {
                TimeStamp ts = new TimeStamp();
                DownLoadErrorEventArgs Args = new DownLoadErrorEventArgs(Name, LogPosition, ts.Value, Description, ex);
                _DownloadError(this, Args);
            }
        }

        protected void OnDownLoadInfo(object sender, DownLoadInfoEventArgs Args)
        {
            if (_DownLoadInfo != null)
                _DownLoadInfo(sender, Args);
        }

        protected void OnDownLoadInfo(string Name, string LogPosition, string Description)
        {
            if (_DownLoadInfo != null)
            {
                TimeStamp ts = new TimeStamp();
                DownLoadInfoEventArgs Args = new DownLoadInfoEventArgs(Name, LogPosition, ts.Value, Description);
                _DownLoadInfo(this, Args);
            }
        }

        #endregion


        private WebDownload checkConnectionwebClient = null;

        private WebDownload downloadwebClient = null;

        /// <summary>
        /// Leaves URL and destination empty and all four callbacks null.
        /// </summary>
        public SingleWebLoader()
        {}


        public SingleWebLoader(string Url, string DestinationFile, 
                            EventHandler<DownLoadProgressEventArgs> DownloadProgress,
                            EventHandler<DownLoadEndEventArgs> DownloadEnd,
                            EventHandler<DownLoadErrorEventArgs> DownloadError,
                            EventHandler<DownLoadInfoEventArgs> DownLoadInfo)
        {
            Init(Url, DestinationFile, DownloadProgress, DownloadEnd, DownloadError, DownLoadInfo);
        }

        private void Init(string Url, string DestinationFile,
                            EventHandler<DownLoadProgressEventArgs> DownloadProgress,
                            EventHandler<DownLoadEndEventArgs> DownloadEnd,
                            EventHandler<DownLoadErrorEventArgs> DownloadError,
                            EventHandler<DownLoadInfoEventArgs> DownLoadInfo)
        {
            _Url = Url;
            _FileName = DestinationFile;

            _DownloadProgress = DownloadProgress;
            _DownloadEnd = DownloadEnd;
            _DownloadError = DownloadError;
            _DownLoadInfo = DownLoadInfo;
        }

        /// <summary>
        /// FileMode.Create creates the file or truncates an existing one, so an earlier download at
        /// the same path is overwritten.
        /// </summary>
        private bool BuildDownloadStream()
        {
            _DownloadStream = null;

            //**********************************************************
            //  öffne das OutStream
            //***********************************************************
            try
            {
                _DownloadStream = new FileStream(_FileName, FileMode.Create, FileAccess.Write);
                return true;
            }
            catch (Exception ex)
            {
                // Only the short type name goes into the description, for example IOException or
                // UnauthorizedAccessException.
                string ext = ex.GetType().Name;
                OnDownloadError("SingleWebLoader", "BuildDownloadStream", "Error - " + ext, ex);
                try
                {
                    if (_DownloadStream != null)
                        _DownloadStream.Close();
                }
                catch 
                {}
                return false;
            }
        }


        /// <summary>
        /// checkconnection 
        /// </summary>
        public bool CheckConnection(bool withlogging)
        {
            // Progress and end handlers are left null because the check runs synchronously and
            // reads no data; errors and info still reach this loader's callbacks.
            checkConnectionwebClient = new WebDownload(null, null, 
                        new EventHandler<DownLoadErrorEventArgs>(OnDownloadError), 
                        new EventHandler<DownLoadInfoEventArgs>(OnDownLoadInfo));
            bool checkresult = checkConnectionwebClient.CheckConnection(_Url, withlogging);
            // Drops the checker's handler references once the result is in hand.
            checkConnectionwebClient.Clear();
            checkConnectionwebClient = null;
            return checkresult;
        }


        /// <summary>
        /// Returns true as soon as the worker thread is started; the outcome arrives later through
        /// the end and error callbacks.
        /// </summary>
        public bool DownloadAsync()
        {
            // Outstream für die result Datei öffnen
            {
                // The file is opened first, so when it cannot be created, no network request is
                // made.
                if (!BuildDownloadStream())
                    return false;
            }

            // Download 
            try
            {
                downloadwebClient = new WebDownload(
                                new EventHandler<DownLoadProgressEventArgs>(OnDownloadProgress),
                                new EventHandler<DownLoadEndEventArgs>(OnDownloadEnd),
                                new EventHandler<DownLoadErrorEventArgs>(OnDownloadError),
                                new EventHandler<DownLoadInfoEventArgs>(OnDownLoadInfo));
                // Reads and writes the body in blocks of at most 1024 bytes.
                downloadwebClient.DownloadAsync(_Url, _DownloadStream, 1024);
                return true;
            }
            catch (Exception ex)
            {
                // Unlike BuildDownloadStream, this description uses the full type name including
                // its namespace.
                string ext = ex.GetType().ToString();
                OnDownloadError("SingleWebLoader", "DownloadAsync", "ERROR - " + ext, ex);
                return false;
            }
        }
    }
}
