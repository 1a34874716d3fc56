/*
 * Downloads one URL into one local file by wrapping a WebDownload, and passes its progress, end
 * and error notifications on to delegates supplied at construction. The caller builds the loader
 * with the URL, the destination path and the callbacks, then calls DownloadAsync, which creates
 * the file and starts the WebDownload. CancelAsync and IsBusy act on whichever WebDownload
 * instance the webDownload field holds, and CheckConnection also replaces it. Dispose releases
 * both the WebDownload and the file stream.
 */
using System;
using System.IO;
using melleria.DownloadTool;

namespace melleria.DownloadTool
{
    class SingleWebLoader : IDisposable
    {
        #region properties

        public string SourceUrl { get { return _Url; } }
        public string FileName { get { return _FileName; } }
        /// <summary>
        /// gets a value indicating whether this instance is busy.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is busy; otherwise, <c>false</c>.
        /// </value>
        public bool IsBusy
        {
            get
            {
                // Before CheckConnection or DownloadAsync has created a WebDownload, the loader
                // reports that it is idle.
                if (webDownload == null) return false;
                return webDownload.IsBusy;
            }
        }
        #endregion properties

        #region private variables

        #region from UrlLoadedEventArgs

        string _Url = "";
        string _FileName = "";
        FileStream _DownloadStream = null;

        #endregion from UrlLoadedEventArgs

        #region from EventArgUseWebDownload

        private WebDownload.DownloadProgress _DownloadProgress = null;
        private WebDownload.DownloadEnd _DownloadEnd = null;
        private WebDownload.DownloadError _DownloadError = null;

        #endregion from EventArgUseWebDownload

        #endregion private variables

        #region private functions

        /// <summary>
        /// Handed to WebDownload as its progress callback and passes the values through unchanged;
        /// it does nothing if the caller supplied no delegate.
        /// </summary>
        private void OnDownloadProgress(WebDownload.DownloadState downloadState, long currentBytes, long totalBytes)
        {
            if (_DownloadProgress != null)
            {
                _DownloadProgress(downloadState, currentBytes, totalBytes);
            }
        }
        /// <summary>
        /// Handed to WebDownload as its end callback. The stream is closed before the caller's
        /// delegate runs, which flushes the file, so the delegate receives a stream that is already
        /// closed.
        /// </summary>
        private void OnDownloadEnd(System.IO.Stream destStream, bool IsCancelAsync)
        {
            destStream.Close();
            if (_DownloadEnd != null)
            {
                _DownloadEnd(destStream, IsCancelAsync);
            }
        }

        /// <summary>
        /// Also receives failures raised in this class, such as file creation or start-up
        /// exceptions, so the caller has a single error channel.
        /// </summary>
        private void OnDownloadError(string Message)
        {
            if (_DownloadError != null)
            {
                _DownloadError(Message);
            }
        }
        #endregion private functions

        #region construction / destruction

        public SingleWebLoader() { }

        #endregion construction / destruction

        #region public functions

        /// <summary>
        /// Only stores the arguments; no file or connection is opened until DownloadAsync or
        /// CheckConnection runs.
        /// </summary>
        public SingleWebLoader(string Url, string DestinationFile, WebDownload.DownloadProgress DownloadProgress, WebDownload.DownloadEnd DownloadEnd, WebDownload.DownloadError DownloadError)
        {
            Init(Url, DestinationFile, DownloadProgress, DownloadEnd, DownloadError);
        }
        private void Init(string Url, string DestinationFile, WebDownload.DownloadProgress DownloadProgress, WebDownload.DownloadEnd DownloadEnd, WebDownload.DownloadError DownloadError)
        {
            _Url = Url;
            _FileName = DestinationFile;
            _DownloadProgress = DownloadProgress;
            _DownloadEnd = DownloadEnd;
            _DownloadError = DownloadError;
        }
        #endregion public functions

        #region dispose

        private bool _Disposed = false;

        /// <summary>
        /// The _Disposed flag turns every call after the first into a no-op.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_Disposed)
            {
                if (disposing)
                {
                    if (webDownload != null)
                    {
                        webDownload.Dispose();
                    }
                    if (_DownloadStream != null)
                    {
                        _DownloadStream.Dispose();
                    }
                }
                _Disposed = true;
            }
        }
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion

        #region internals

        WebDownload webDownload = null;

        #endregion internals

        #region global download functions

        private bool BuildDownloadStream()
        {
            _DownloadStream = null;
            try
            {
                // FileMode.Create empties an existing file at this path or creates a new one. On
                // failure the error delegate is called and false is returned.
                _DownloadStream = new System.IO.FileStream(_FileName, System.IO.FileMode.Create, System.IO.FileAccess.Write);
                return true;
            }
            catch (Exception ex)
            {
                OnDownloadError(ex.Message);
                try
                {
                    _DownloadStream.Close();
                }
                catch { }
                return false;
            }
        }

        public bool CheckConnection()
        {
            // Replaces any WebDownload already held in the field, so later calls to CancelAsync or
            // IsBusy refer to this instance.
            webDownload = new WebDownload();
            return webDownload.CheckConnection(_Url);
        }

        /// <summary>
        /// Returns true as soon as the download has started, not when it finishes; completion
        /// arrives through OnDownloadEnd. If the file cannot be created, no WebDownload is made.
        /// </summary>
        public bool DownloadAsync()
        {
            if (!BuildDownloadStream())
            {
                return false;
            }
            try
            {
                webDownload = new WebDownload();
                // Assigns the current delegate, so setting Logging on this loader later does not
                // reach the running WebDownload.
                webDownload.Logging = _Logging;
                webDownload.DownloadAsync(_Url, _DownloadStream, 1024, OnDownloadProgress, OnDownloadEnd, OnDownloadError);
                return true;
            }
            catch (Exception ex)
            {
                // The file created above stays open here until Dispose runs.
                OnDownloadError(ex.Message);
                return false;
            }

        }

        public void CancelAsync()
        {
            // Does nothing when no WebDownload has been created.
            if (webDownload == null) return;
            webDownload.CancelAsync();
        }

        #endregion global download functions

        #region Logging

        /// <summary>
        /// Optional callback passed to each WebDownload that DownloadAsync creates.
        /// </summary>
        private Func<string, bool> _Logging = null;

        public Func<string, bool> Logging
        {
            get { return _Logging; }
            set { _Logging = value; }
        }

        bool OnLogging(string text)
        {
            // With no delegate set, returns true, just as a successful log call would.
            if (Logging == null) { return true; }
            return Logging(text);
        }
        #endregion Logging

    }
}
