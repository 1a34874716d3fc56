using System;

namespace melleria.Update
{
    /// <summary>
    /// Progress report passed from the loader to subscribers; the values are fixed at construction.
    /// </summary>
    public class DownLoadProgressEventArgs : System.EventArgs
    {
        /// <summary>
        /// Fortschritt beim Download, bereits gelesene Bytes
        /// </summary>
        public long ReadedBytes { get { return _ReadedBytes; } }


        /// <summary>
        /// Die Gesamtbytezahl der Datei
        /// </summary>
        public long TotalBytes { get { return _TotalBytes; } }


        /// <summary>
        /// Der Status des Downloads
        /// </summary>
        public WebDownload.DownloadState DownloadState { get { return _DownloadState; } }


        /// <summary>
        /// Uhrzeit und Datum des letzten Fortschittberichtes
        /// </summary>
        public string LogTime { get { return _LogTime; } }


        /// <summary>
        /// The parameterless constructor leaves byte counts at zero, so TotalBytes can be 0 and a
        /// percentage must guard against dividing by it.
        /// </summary>
        long _ReadedBytes = 0;
        long _TotalBytes = 0;
        /// <summary>
        /// Default state for an instance built without arguments.
        /// </summary>
        WebDownload.DownloadState _DownloadState = WebDownload.DownloadState.OpeningConnection;
        string _LogTime = "";

        public DownLoadProgressEventArgs() { }


        /// <summary>
        /// Konstruktor
        /// </summary>
        public DownLoadProgressEventArgs(WebDownload.DownloadState DownloadState, long ReadedBytes, long TotalBytes, string LogTime)
        {
            _ReadedBytes = ReadedBytes;
            _TotalBytes = TotalBytes;
            _DownloadState = DownloadState;
            _LogTime = LogTime;
        }

    }
}
