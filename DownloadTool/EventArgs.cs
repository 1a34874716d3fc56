/*
 * Two argument classes for download events: one carries the current download state with the bytes
 * received so far and the total, and the other reports whether the download ended by cancellation,
 * plus an arbitrary tag. Their values are set only through the constructors and exposed as
 * read-only properties.
 */
using System;
using melleria.DownloadTool;

namespace melleria.DownloadTool
{
    public class DownLoadProgressArgs : EventArgs
    {
        /// <summary>
        /// Leaves the defaults below in place: zero byte counts and the OpeningConnection state.
        /// </summary>
        public DownLoadProgressArgs() { }
        public DownLoadProgressArgs(WebDownload.DownloadState DownloadState, long CurrentBytes, long TotalBytes)
        {
            _CurrentBytes = CurrentBytes;
            _TotalBytes = TotalBytes;
            _DownloadState = DownloadState;
        }

        #region Properties

        public long CurrentBytes { get { return _CurrentBytes; } }
        public long TotalBytes { get { return _TotalBytes; } }
        public WebDownload.DownloadState DownloadState { get { return _DownloadState; } }

        #endregion Properties

        #region private variables

        private long _CurrentBytes = 0;
        private long _TotalBytes = 0;
        private WebDownload.DownloadState _DownloadState = WebDownload.DownloadState.OpeningConnection;

        #endregion private variables
    }

    public class DownloadEndProgressArgs : EventArgs
    {
        /// <summary>
        /// Leaves IsCancelAsync false and Tag null.
        /// </summary>
        public DownloadEndProgressArgs() { }
        public DownloadEndProgressArgs(bool IsCancelAsync, object Tag)
        {
            _IsCancelAsync = IsCancelAsync;
            _Tag = Tag;
        }

        #region Properties

        public bool IsCancelAsync { get { return _IsCancelAsync; } }
        public object Tag { get { return _Tag; } }

        #endregion Properties

        #region private variables

        private bool _IsCancelAsync = false;
        private object _Tag = null;

        #endregion private variables
    }
}
