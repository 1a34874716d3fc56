using System;
using System.IO;
using System.Net;
using System.Threading;

namespace melleria
{
    /// <summary>
    /// Downloads one URL into a stream on a worker thread and reports through three delegates.
    /// Every callback runs on that worker thread; IsBusy is already false when the last one runs.
    /// A URL that cannot be opened reports UrlNotExist, then the error, and no end. A transfer that
    /// breaks reports ErrorInProgress, then the error, then the end. Otherwise the end comes alone,
    /// with isCancel set when CancelAsync stopped it.
    /// </summary>
    public class WebDownload : IDisposable
    {
        public enum DownloadState { OpeningConnection, ReadingData, ErrorInProgress, UrlNotExist }

        public delegate void DownloadProgress(DownloadState downloadState, long currentBytes, long totalBytes);
        public delegate void DownloadEnd(Stream destStream, bool isCancel);
        public delegate void DownloadError(string message);

        private volatile bool _IsBusy = false;
        private volatile bool _Cancel = false;

        public Func<string, bool> Logging { get; set; }

        public bool IsBusy { get { return _IsBusy; } }

        public WebDownload()
        {
        }

        /// <summary>
        /// True when the server answers a HEAD request for the URL without an error status.
        /// </summary>
        public bool CheckConnection(string url)
        {
            try
            {
                WebRequest request = WebRequest.Create(url);
                request.Method = "HEAD";
                using (request.GetResponse())
                {
                    OnLogging("WebDownload.CheckConnection() - " + url + " : ok");
                    return true;
                }
            }
            catch (Exception ex)
            {
                (ex as WebException)?.Response?.Close();
                OnLogging("WebDownload.CheckConnection() - " + url + " : " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Starts the download and returns at once; throws when a download of this object runs.
        /// The progress total is the content length, or the bytes read so far when the server
        /// sends none.
        /// </summary>
        public void DownloadAsync(string url, Stream destStream, int blockSize,
            DownloadProgress progress, DownloadEnd end, DownloadError error)
        {
            if (_IsBusy)
                throw new InvalidOperationException("WebDownload is busy with another download");
            _Cancel = false;
            _IsBusy = true;
            Thread worker = new Thread(() => Download(url, destStream, Math.Max(blockSize, 1), progress, end, error));
            worker.IsBackground = true;
            worker.Name = "WebDownload";
            worker.Start();
        }

        public void CancelAsync()
        {
            _Cancel = true;
        }

        private void Download(string url, Stream destStream, int blockSize,
            DownloadProgress progress, DownloadEnd end, DownloadError error)
        {
            OnLogging("WebDownload.Download() - " + url);
            WebResponse response;
            try
            {
                response = WebRequest.Create(url).GetResponse();
            }
            catch (Exception ex)
            {
                (ex as WebException)?.Response?.Close();
                OnLogging("WebDownload.Download() - " + url + " : " + ex.Message);
                _IsBusy = false;
                if (progress != null) progress(DownloadState.UrlNotExist, 0, 0);
                if (error != null) error(url + " : " + ex.Message);
                return;
            }

            long current = 0;
            bool cancelled = false;
            try
            {
                using (response)
                using (Stream source = response.GetResponseStream())
                {
                    long total = response.ContentLength;
                    byte[] buffer = new byte[blockSize];
                    int read;
                    while (!(cancelled = _Cancel) && (read = source.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        destStream.Write(buffer, 0, read);
                        current += read;
                        if (progress != null) progress(DownloadState.ReadingData, current, total > 0 ? total : current);
                    }
                }
                destStream.Flush();
            }
            catch (Exception ex)
            {
                OnLogging("WebDownload.Download() - " + url + " broke after " + current + " bytes : " + ex.Message);
                _IsBusy = false;
                if (progress != null) progress(DownloadState.ErrorInProgress, current, 0);
                if (error != null) error(url + " : " + ex.Message);
                if (end != null) end(destStream, false);
                return;
            }
            OnLogging("WebDownload.Download() - " + url + " : " + current + " bytes" + (cancelled ? ", cancelled" : ""));
            _IsBusy = false;
            if (end != null) end(destStream, cancelled);
        }

        public void Dispose()
        {
            _Cancel = true;
        }

        private bool OnLogging(string text)
        {
            Func<string, bool> logging = Logging;
            if (logging == null) return true;
            return logging(text);
        }
    }
}
