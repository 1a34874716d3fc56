/*
 * Downloads one named file from a base address into a local folder. It wraps a SingleWebLoader and
 * relays that loader's progress, end, error and info callbacks to its own public delegate fields,
 * with itself as sender. The parameterised constructor builds the full address and target path and
 * creates the loader. CheckConnection and Download then forward to that loader. Handlers are
 * looked up when a callback fires, so a callback reaches only the handlers attached at that
 * moment.
 */
using System;

namespace melleria.Update
{
    class WebLoaderFile
    {
        #region Propertys

        /// <summary>
        /// Name der Datei
        /// </summary>
        public string FileName { get { return _FileName; } }


        /// <summary>
        /// Die Url
        /// </summary>
        public string Url { get { return _Url; } }


        /// <summary>
        /// Das Downloadverzeichnis
        /// </summary>
        public System.IO.DirectoryInfo DownloadDir { get { return _DownloadDir; } }

        #endregion


        #region Eingetragenen Handler aufrufen

        /// <summary>
        /// Passed to the loader as its progress callback. It replaces the loader's sender with this
        /// instance and skips the call when no handler is attached.
        /// </summary>
        protected void OnDownloadProgress(object sender, DownLoadProgressEventArgs Args)
        {
            if(DownLoadProgress!=null)
            DownLoadProgress(this, Args);
        }

        protected void OnDownloadEnd(object sender, DownLoadEndEventArgs Args)
        {
            if (DownloadEnd != null)
                DownloadEnd(this, Args);
        }

        protected void OnDownloadError(object sender, DownLoadErrorEventArgs Args)
        {
            if (DownloadError != null)
                DownloadError(this, Args);
        }

        protected void OnDownloadInfo(object sender, DownLoadInfoEventArgs Args)
        {
            if (DownloadInfo != null)
                DownloadInfo(this, Args);
        }

        #endregion


        #region Eigene Variablen

        string _FileName = "";
        string _Url = "";
        System.IO.DirectoryInfo _DownloadDir = null;

        /// <summary>
        /// Stays null after the parameterless constructor, in which case Download does nothing.
        /// </summary>
        SingleWebLoader _WebLoader = null;

        #endregion


        #region Events

        /// <summary>
        /// These are public fields rather than events, so outside code can also invoke or replace
        /// them directly.
        /// </summary>
        public EventHandler<DownLoadProgressEventArgs> DownLoadProgress = null;
        public EventHandler<DownLoadEndEventArgs> DownloadEnd = null;
        public EventHandler<DownLoadErrorEventArgs> DownloadError = null;
        public EventHandler<DownLoadInfoEventArgs> DownloadInfo = null;

        #endregion


        #region Konstruktoren


        public WebLoaderFile() { }


        public WebLoaderFile(string FileName, string Url, System.IO.DirectoryInfo DownloadDir)
        {
            Init(FileName,Url,DownloadDir);
        }

        #endregion


        #region Initialisieren

        private void Init(string FileName, string Url, System.IO.DirectoryInfo DownloadDir)
        {
            _FileName = FileName;
            // Joins the parts with a slash, for example Url "base" and FileName "a.zip" give
            // "base/a.zip".
            _Url = Url + "/" + _FileName;
            _DownloadDir = DownloadDir;
            // Joins with a backslash, so folder "D" and FileName "a.zip" give the target
            // "D\a.zip".
            string DestFileName = _DownloadDir.FullName + "\\" + _FileName;

            _WebLoader = new SingleWebLoader(_Url, DestFileName,
                new System.EventHandler<DownLoadProgressEventArgs>(OnDownloadProgress),
                new System.EventHandler<DownLoadEndEventArgs>(OnDownloadEnd),
                new System.EventHandler<DownLoadErrorEventArgs>(OnDownloadError),
                new System.EventHandler<DownLoadInfoEventArgs>(OnDownloadInfo));
        }

        #endregion


        #region Öffentliche Funktionen


        public bool CheckConnection(bool withlogging)
        {
            
            return (_WebLoader.CheckConnection(withlogging));
        }


        public void Download()
        {
            if (_WebLoader != null)
                _WebLoader.DownloadAsync();
        }

        #endregion


    }
}
