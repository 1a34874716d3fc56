/*
 * Fetches a resource named by a URL, either as a blocking reachability check or as a background
 * copy into a caller's stream. It reports progress, the end, errors and info through four handlers
 * given to the constructor. WebDownload passes its own forwarding methods to a private Download
 * object, which runs the chain CreateUri, CreateWebRequest, GetResponse and, for a download,
 * GetResponseStream plus a block-wise read loop. Each step logs its own failure and returns null,
 * false or -1, so the caller stops at the first failed step. Events from PerformDownload are
 * raised on the worker thread, not on the GUI thread.
 */
using System;
using System.Net;
using System.IO;
using System.Threading;
using System.ComponentModel;
using System.Net.NetworkInformation;
using melleria;


namespace Os100Updater
{
    public class WebDownload
    {
        // Used to inform the GUI of work progress
        protected EventHandler<DownLoadProgressEventArgs> _DownloadProgress = null;

        protected EventHandler<DownLoadEndEventArgs> _DownloadEnd = null;

        protected EventHandler<DownLoadErrorEventArgs> _DownloadError = null;

        protected EventHandler<DownLoadInfoEventArgs> _DownLoadInfo = null;

        /// <summary>
        /// Enumeration / Download-Status
        /// </summary>
        public enum DownloadState
        {
            /// <summary>
            /// PerformDownload sends OpeningConnection before building the URI. It sends
            /// ReadingData once before the read loop and after every block.
            /// </summary>
            OpeningConnection = 0,
            ReadingData = 1,
            DataReady = 2
        }

        /// <summary>
        /// The forwarders pass on the sender they receive, so subscribers get the inner Download
        /// instance as sender, not this object. A forwarder does nothing while its handler is null.
        /// </summary>
        protected void OnDownloadProgress(object sender, DownLoadProgressEventArgs Args)
        {
            if (_DownloadProgress != null)
                _DownloadProgress(sender, Args);
        }

        protected void OnDownloadEnd(object sender, DownLoadEndEventArgs Args)
        {
            if (_DownloadEnd != null)
                _DownloadEnd(sender, Args);
        }

        protected void OnDownloadError(object sender, DownLoadErrorEventArgs Args)
        {
            if (_DownloadError != null)
                _DownloadError(sender, Args);
        }

        protected void OnDownLoadInfo(object sender, DownLoadInfoEventArgs Args)
        {
            if (_DownLoadInfo != null)
                _DownLoadInfo(sender, Args);
        }

        /// <summary>
        /// This overload builds the event arguments itself, with a TimeStamp value and this object
        /// as sender. CheckConnection uses it to bracket the check with Start and End messages.
        /// </summary>
        protected void OnDownLoadInfo(string Name, string LogPosition, string Description)
        {
            if (_DownLoadInfo != null)
            {
                TimeStamp ts = new TimeStamp();
                _DownLoadInfo(this, new DownLoadInfoEventArgs(Name, LogPosition, ts.Value, Description));
            }
        }

        /// <summary>
        /// Any handler may be null; the matching events are then skipped silently.
        /// </summary>
        public WebDownload(EventHandler<DownLoadProgressEventArgs> DownloadProgress,
                            EventHandler<DownLoadEndEventArgs> DownloadEnd,
                            EventHandler<DownLoadErrorEventArgs> DownloadError,
                            EventHandler<DownLoadInfoEventArgs>DownLoadInfo)
        {
            _DownloadProgress = DownloadProgress;
            _DownloadEnd = DownloadEnd;
            _DownloadError = DownloadError;
            _DownLoadInfo = DownLoadInfo;
        }

        /// <summary>
        /// Holds the Download from the latest CheckConnection call, and is replaced on each call.
        /// </summary>
        private Download _CheckConnectionObject = null;
        
 
        /// <summary>
        /// Runs synchronously on the caller's thread and returns the inner check's result, which is
        /// true only when the server answered without error. Each call builds a new Download with
        /// no destination stream and no progress or end handler, so only error and info events can
        /// fire.
        /// </summary>
        public bool CheckConnection(string url,bool withlogging)
        {
            if (_CheckConnectionObject != null)
                _CheckConnectionObject = null;
            OnDownLoadInfo("WebDownload", "CheckConnection", "Start ");
            _CheckConnectionObject = new Download(url, null, 0, 
                                                  null, null , 
                                                  OnDownloadError, OnDownLoadInfo);

            bool ok = _CheckConnectionObject.CheckConnection(withlogging);
            OnDownLoadInfo("WebDownload", "CheckConnection", "End");
            return ok;
        }

        /// <summary>
        /// Returns true right after starting the thread; the outcome arrives only through the
        /// progress, end and error handlers. destStream is written from the worker thread until the
        /// end event fires. blockSize is both the buffer length and the largest single read. A
        /// value of 0 ends the loop at once with nothing written, and a negative value is reported
        /// as an error.
        /// </summary>
        public bool DownloadAsync(string url, Stream destStream, int blockSize)
        {
            Download dn = new Download(url, destStream, blockSize,
                                       OnDownloadProgress, OnDownloadEnd, 
                                       OnDownloadError, OnDownLoadInfo);
            // A new Thread is a foreground thread by default, so the process keeps running until
            // the download finishes or fails.
            Thread t = new Thread(new ThreadStart(dn.PerformDownload));
            t.Start();
            return true;
        }

        /// <summary>
        /// Nulls all four handlers. Running Download objects call back through this instance's
        /// forwarders, so their later events are dropped as well.
        /// </summary>
        public void Clear()
        {
            if (_DownloadProgress != null)
                _DownloadProgress = null;
            if (_DownloadEnd != null)
                _DownloadEnd = null;
            if (_DownloadError != null)
                _DownloadError = null;
            if (_DownLoadInfo != null)
                _DownLoadInfo = null;
        }

        /// <summary>
        /// Class internal to handle the Download
        /// </summary>
        private class Download 
        {
            #region Delegates

            #region Thread Delegates
            // Used to inform the GUI of work progress
            public EventHandler<DownLoadProgressEventArgs> DownloadProgress = null;

            /// <summary>
            /// Filled from the constructor. With the handlers below it, these are the only channels
            /// through which results leave this object.
            /// </summary>
            public EventHandler<DownLoadEndEventArgs> DownloadEnd = null;

            public EventHandler<DownLoadErrorEventArgs> DownloadError = null;

            public EventHandler<DownLoadInfoEventArgs> DownloadInfo = null;

            /// <summary>
            /// totalBytes is 0 when a phase is announced and -1 during reading, because the content
            /// length is never read here. currentBytes is the running total written to DestStream.
            /// </summary>
            private void OnDownloadProgress(DownloadState downloadState, int currentBytes, long totalBytes)
            {
                if (DownloadProgress != null)
                {
                    TimeStamp ts = new TimeStamp();
                    DownloadProgress(this, new DownLoadProgressEventArgs(downloadState, currentBytes, totalBytes, ts.Value));
                }
            }

            /// <summary>
            /// PerformDownload calls this from its finally block, so it fires after success, after
            /// a failed step and after an exception alike. The stream is handed back unchanged, and
            /// this class does not close it.
            /// </summary>
            private void OnDownloadEnd(Stream destStream)
            {
                if (DownloadEnd != null)
                {
                    TimeStamp ts = new TimeStamp();
                    DownloadEnd(this, new DownLoadEndEventArgs(destStream, ts.Value));
                }
            }

            /// <summary>
            /// Every failure report in this class goes through this four-argument overload. It adds
            /// a TimeStamp value and passes the exception along.
            /// </summary>
            private void OnDownloadError(string Name, string LogPosition, string Description, Exception ex)
            {
                if (DownloadError != null)
                {
                    TimeStamp ts = new TimeStamp();
                    DownloadError(this, new DownLoadErrorEventArgs(Name, LogPosition, ts.Value, Description, ex));
                }
            }

            private void OnDownloadError(Exception ex)
            {

            }

            private void OnDownloadInfo(string Name, string LogPosition, string Description)
            {
                if (DownloadInfo != null)
                {
                    TimeStamp ts = new TimeStamp();
                    DownloadInfo(this, new DownLoadInfoEventArgs(Name, LogPosition, ts.Value, Description));
                }
            }
            #endregion Thread Delegates

            #endregion Delegates

            #region Properties

            /// <summary>
            /// _Url, _BlockSize and _DestStream are set once by the constructor, and only read
            /// afterwards.
            /// </summary>
            private string _Url = "";

            private int _BlockSize = 0;

            private Stream _DestStream = null;

            public string Url
            {
                get { return _Url; }
            }

            public int BlockSize
            {
                get { return _BlockSize; }
            }

            public Stream DestStream
            {
                get { return _DestStream; }
            }

            #endregion Properties


            #region Constructors

            /// <summary>
            /// A fresh Download is built for each check or download, so no request, response or
            /// buffer is shared between runs. destStream may be null for a check, because only
            /// PerformDownload writes to it.
            /// </summary>
            public Download(string url, Stream destStream, int blockSize,
                            EventHandler<DownLoadProgressEventArgs> downloadProgress,
                            EventHandler<DownLoadEndEventArgs> downloadEnd, 
                            EventHandler<DownLoadErrorEventArgs> DownloadError,
                            EventHandler<DownLoadInfoEventArgs> DownloadInfo)
            {
                _Url = url;
                _BlockSize = blockSize;
                DownloadProgress = downloadProgress;
                DownloadEnd = downloadEnd;
                _DestStream = destStream;
                this.DownloadError = DownloadError;
                this.DownloadInfo = DownloadInfo;
            }

            #endregion Constructors


            #region open an receive an download

            /// <summary>
            /// Testet die Verbindung mit der Internetadresse
            /// </summary>
            /// <param name="WithLogging">
            /// bei WithLogging = true erfolgen LogMeldungen über die übergebenen Events EventHandlerDownloadError und EventHandlerDownLoadInfo 
            /// </param>
            public bool CheckConnection(bool WithLogging)
            {
                Uri uri = null;
                WebRequest request = null;
                WebResponse response = null;

                OnDownloadInfo("WebDownload.Download", "CheckConnection()", "Start");
                if ((uri = CreateUri(_Url)) == null)
                {
                    OnDownloadInfo("WebDownload.Download", "CheckConnection()", "End with Error");
                    return false;
                }

                OnDownloadInfo("WebDownload.Download", "CheckConnection()", "Create WebRequest");
                if ((request = CreateWebRequest(uri)) == null)
                {
                    OnDownloadInfo("WebDownload.Download", "CheckConnection()", "End with Error");
                    return false;
                }

                try
                {
                    OnDownloadInfo("WebDownload.Download", "CheckConnection()", "Get Response");
                    if (!GetResponse(request, out response))
                    {
                        // On ProtocolError, GetResponse hands back the server's error response,
                        // which is closed here. On every other failure the response is null.
                        if (response != null)
                            response.Close();
                        OnDownloadInfo("WebDownload.Download", "CheckConnection()", "End with Error");
                        return false;
                    }
                    response.Close();
                }
                catch (Exception eEx)
                {
                    // Both branches produce the same message shape. NotImplementedException gets a
                    // fixed label, and every other type uses its full type name.
                    if (eEx is NotImplementedException)
                    {
                        string Error = "ERROR - NotImplementedException - [0x" + eEx.HResult.ToString("X8").ToLower() + "] " + eEx.Message;
                        OnDownloadError("WebDownload.Download", "CheckConnection()", Error, eEx);
                    }
                    else
                    {
                        string Name = eEx.GetType().ToString();
                        string Error = "ERROR - " + Name + " - [0x" + eEx.HResult.ToString("X8").ToLower() + "] " + eEx.Message;
                        OnDownloadError("WebDownload.Download", "CheckConnection()", Error, eEx);
                    }
                    OnDownloadInfo("WebDownload.Download", "CheckConnection()", "End with Error");
                    return false;
                }
                OnDownloadInfo("WebDownload.Download", "CheckConnection()", "End");
                return true;
            }

            /// <summary>
            /// Erzeugt die Uri
            /// </summary>
            /// <param name="Url"></param>
            /// <returns></returns>
            private Uri CreateUri(string Url)
            {
                Uri uri = null;
                try
                {
                    uri = new Uri(Url);
                    if (uri == null)
                    {
                        OnDownloadInfo("WebDownload.Download", "CreateUri()", "ERROR - Can not build Uri from Url string");
                        return null;
                    }
                }
                catch (Exception eEx)
                {
                    if (eEx is ArgumentNullException)
                    {
                        OnDownloadError("WebDownload.Download", "CreateUri()", "ERROR - ArgumentNullException: the URI string is empty or contains only spaces.", eEx);
                    }
                    else if (eEx is UriFormatException)
                    {
                        UriFormatException uriEx = (UriFormatException)eEx;
                        // The message carries the HResult in hex and the parser's own text, which
                        // names what was wrong with the string.
                        OnDownloadError("WebDownload.Download", "CreateUri()", "ERROR - UriFormatException - [0x" + uriEx.HResult.ToString("X8").ToLower() + "] " + uriEx.Message, eEx);
                    }
                    else
                    {
                        string Name = eEx.GetType().ToString();
                        OnDownloadError("WebDownload.Download", "CreateUri()", "ERROR - " + Name, eEx);
                    }
                    return null;
                }
                return uri;
            }

            /// <summary>
            /// Schreibt bei der Uri-Erzeugung auftretende Fehlerausnahmen in das Log
            /// </summary>
            /// <param name="StatusMessage"></param>
            /// <returns></returns>
            private bool FireUriFormatException(string StatusMessage)
            {
                Exception ex = new Exception(StatusMessage);
                OnDownloadError("WebDownload.Download", "CreateUri()", "ERROR - UriFormatException", ex);
                return false;
            }

            /// <summary>
            /// Erzeugt den Web-Request
            /// </summary>
            /// <param name="uri"></param>
            /// <returns></returns>
            private WebRequest CreateWebRequest(Uri uri)
            {
                WebRequest request = null;
                try
                {
                    request = WebRequest.Create(uri);
                }

                catch (Exception eEx)
                {
                    if (eEx is NotSupportedException)
                    {
                        OnDownloadError("WebDownload", "Download.CreateWebRequest()", "ERROR - NotSupportedException", eEx);
                    }
                    else if (eEx is System.Security.SecurityException)
                    {
                        OnDownloadError("WebDownload", "Download.CreateWebRequest()", "ERROR - SecurityException", eEx);
                    }
                    else
                    {
                        string Name = eEx.GetType().ToString();
                        OnDownloadError("WebDownload", "Download.CreateWebRequest()", "ERROR - " + Name, eEx);
                    }
                    return null;
                }

                return request;
            }

            /// <summary>
            /// Stellt die Web-Verbindung her
            /// </summary>
            /// <param name="request"></param>
            /// <param name="response"></param>
            /// <returns></returns>
            private bool GetResponse(WebRequest request, out WebResponse response)
            {
                try
                {
                    if ((response = request.GetResponse()) == null)
                    {
                        Exception ex = new Exception("No response for the internet request ");
                        OnDownloadError("WebDownload.Download", "GetResponse()", "ERROR - ResponseException", ex);
                        return false;
                    }
                    return true;
                }
                catch (Exception eEx)
                {
                    if (eEx is WebException)
                    {
                        WebException ex = (WebException)eEx;
                        // Every status except ProtocolError goes through FireResponseWebException,
                        // which logs the error, nulls the response and returns false in one step.
                        switch (ex.Status)
                        {
                            case WebExceptionStatus.NameResolutionFailure:
                                return FireResponseWebException("NameResolutionFailure: The DNS could not resolve the host name.", out response, ex);

                            case WebExceptionStatus.ConnectFailure:
                                return FireResponseWebException("ConnectFailure: Can not connect the download server.", out response, ex);

                            case WebExceptionStatus.ReceiveFailure:
                                return FireResponseWebException("ReceiveFailure: No complete response from the download server.", out response, ex);

                            case WebExceptionStatus.SendFailure:
                                return FireResponseWebException("SendFailure: No complete request to the download server.", out response, ex);

                            case WebExceptionStatus.PipelineFailure:
                                return FireResponseWebException("PipelineFailure: The request was a piplined request and the connection was closed before the response was received.", out response, ex);

                            case WebExceptionStatus.RequestCanceled:
                                return FireResponseWebException("RequestCanceled: The request was canceled, Abort method was called, or an unclassifiable error occurred.", out response, ex);

                            case WebExceptionStatus.ProtocolError:
                                // ProtocolError carries the server's HTTP response. The code is
                                // padded to three digits, so a 404 with the description "Not
                                // Found" logs "ProtocolError: (404) Not Found".
                                HttpWebResponse hresponse = (HttpWebResponse)ex.Response;
                                int sc = (int)hresponse.StatusCode;
                                FireResponseWebException("ProtocolError: (" + sc.ToString("D3") + ") " + hresponse.StatusDescription, out response, ex);
                                // FireResponseWebException sets response to null, so the real
                                // error response is assigned after it.
                                response = hresponse;
                                return false;

                            case WebExceptionStatus.ConnectionClosed:
                                return FireResponseWebException("ConnectionClosed: The connection was prematurely closed.", out response, ex);

                            case WebExceptionStatus.TrustFailure:
                                return FireResponseWebException("TrustFailure: A server certificate could not be validated.", out response, ex);

                            case WebExceptionStatus.SecureChannelFailure:
                                return FireResponseWebException("SecureChannelFailure: An error occurred while establishing a connection using SSL.", out response, ex);

                            case WebExceptionStatus.ServerProtocolViolation:
                                return FireResponseWebException("ServerProtocolViolation: The server response was not a valid HTTP response.", out response, ex);

                            case WebExceptionStatus.KeepAliveFailure:
                                return FireResponseWebException("KeepAliveFailure: The connection for a request that specifies the Keep-alive header was closed unexpectedly.", out response, ex);

                            case WebExceptionStatus.Pending:
                                return FireResponseWebException("Pending: An internal asynchronous request is pending.", out response, ex);

                            case WebExceptionStatus.Timeout:
                                // Adds the request's Timeout in milliseconds; HttpWebRequest's
                                // default is 100000.
                                return FireResponseWebException("Timeout: No Response within " + request.Timeout.ToString() + " ms.", out response, ex);

                            case WebExceptionStatus.ProxyNameResolutionFailure:
                                return FireResponseWebException("ProxyNameResolutionFailure:  The name resolver service could not resolve the proxy host name.", out response, ex);

                            case WebExceptionStatus.UnknownError:
                                return FireResponseWebException("UnknownError: " + ex.Message, out response, ex);

                            case WebExceptionStatus.MessageLengthLimitExceeded:
                                return FireResponseWebException("MessageLengthLimitExceeded: A message was received that exceeded the specified limit.", out response, ex);

                            case WebExceptionStatus.CacheEntryNotFound:
                                return FireResponseWebException("CacheEntryNotFound: The specified cache entry was not found.", out response, ex);

                            case WebExceptionStatus.RequestProhibitedByCachePolicy:
                                return FireResponseWebException("RequestProhibitedByCachePolicy: The request was not permitted by the cache policy.", out response, ex);

                            case WebExceptionStatus.RequestProhibitedByProxy:
                                return FireResponseWebException("RequestProhibitedByProxy: This request was not permitted by the proxy.", out response, ex);

                            default:
                                return FireResponseWebException("UnknownError: " + ex.Message, out response, ex);
                        }
                    }
                    else if (eEx is System.Net.ProtocolViolationException)
                    {
                        System.Net.ProtocolViolationException ex = (System.Net.ProtocolViolationException)eEx;
                        OnDownloadError("WebDownload.Download", "GetResponse()", "ERROR - ProtocolViolationException - [0x" + ex.HResult.ToString("X8").ToLower() + "] " + ex.Message, eEx);
                    }
                    else
                    {
                        string Name = eEx.GetType().ToString();
                        OnDownloadError("WebDownload.Download", "GetResponse()", "ERROR - " + Name, eEx);
                    }
                    // Reached for ProtocolViolationException and for any exception that is not a
                    // WebException, after its own message has been logged.
                    response = null;
                    return false;
                }
            }

            /// <summary>
            /// Schreibt einen WebExceptionStatus in das Log 
            /// </summary>
            /// <param name="StatusMessage"></param>
            /// <param name="response"></param>
            /// <param name="wex"></param>
            /// <returns></returns>
            private bool FireResponseWebException(string StatusMessage, out WebResponse response, WebException wex)
            {
                string Error = "ERROR - WebException - [0x" + wex.HResult.ToString("X8").ToLower() + "] " + StatusMessage;
                OnDownloadError("WebDownload.Download", "GetResponse()", Error, wex);
                response = null;
                return false;
            }

            /// <summary>
            /// ResponseStream
            /// </summary>
            /// <param name="Response"></param>
            /// <returns></returns>
            private Stream GetResponseStream(WebResponse Response)
            {
                try
                {
                    return Response.GetResponseStream();
                }
                catch (Exception eEx)
                {
                    if (eEx is ProtocolViolationException)
                    {
                        ProtocolViolationException ex = (ProtocolViolationException)eEx;
                        OnDownloadError("WebDownload.Download", "GetResponseStream()", "ERROR - ProtocolViolationException - [0x" + ex.HResult.ToString("X8").ToLower() + "] " + ex.Message, eEx);
                    }
                    else
                    {
                        string Name = eEx.GetType().ToString();
                        OnDownloadError("WebDownload.Download", "GetResponseStream()", "ERROR - " + Name, eEx);
                    }
                    return null;
                }
            }

            /// <summary>
            /// Stellt die Daten im Response zur Verfügung 
            /// </summary>
            /// <param name="ResponseStream"></param>
            /// <param name="buffer"></param>
            /// <param name="offset"></param>
            /// <param name="count"></param>
            private int ReadResponseStream(ref Stream ResponseStream, ref byte[] buffer, int offset, int count)
            {
                try
                {
                    int RC = ResponseStream.Read(buffer, offset, count);
                    return RC;
                }
                catch (Exception eEx)
                {
                    string Name = eEx.GetType().ToString();
                    OnDownloadError("WebDownload.Download", "ReadResponseStream()", "ERROR - " + Name, eEx);
                    return -1;
                }
            }
            #endregion open an receive an download

            /// <summary>
            /// Laden einer Datei aus dem Internet - läuft in einem separaten Thread
            /// </summary>
            public void PerformDownload()
            {
                Uri uri = null;
                WebRequest request = null;
                WebResponse response = null;
                Stream responseStream = null;

                try
                {
                    OnDownloadProgress(DownloadState.OpeningConnection, 0, 0);

                    // Early returns from here on still run the finally block, so the end event
                    // follows even a failed start.
                    if ((uri = CreateUri(Url)) == null)
                    {
                        OnDownloadInfo("WebDownload.Download", "PerformDownload()", "End with Error");
                        return;
                    }

                    if ((request = CreateWebRequest(uri)) == null)
                    {
                        OnDownloadInfo("WebDownload.Download", "PerformDownload()", "End with Error");
                        return;
                    }

                    OnDownloadInfo("WebDownload.Download", "PerformDownload()", "Connect to server ...");

                    if (!GetResponse(request, out response))
                    {
                        if (response != null)
                            response.Close();
                        OnDownloadInfo("WebDownload.Download", "PerformDownload()", "End with Error");
                        return;
                    }

                    OnDownloadInfo("WebDownload.Download", "PerformDownload()", "Server connected ...");

                    if ((responseStream = GetResponseStream(response)) == null)
                    {
                        // response is non-null here, because GetResponse returned true.
                        response.Close();
                        OnDownloadInfo("WebDownload.Download", "PerformDownload()", "End with Error");
                        return;
                    }

                    int bytesRead = 0;
                    int allBytesRead = 0;
                    // A BlockSize of 0 makes the first read return 0, which ends the loop with
                    // nothing written. A negative size throws here and is reported by the catch
                    // below.
                    byte[] buffer = new byte[BlockSize];

                    // Start reading data from web response
                    OnDownloadProgress(DownloadState.ReadingData, 0, 0);

                    do
                    {
                        // Read some bytes from the response stream
                        if ((bytesRead = ReadResponseStream(ref responseStream, ref buffer, 0, BlockSize)) < 0)
                        {
                            if (responseStream != null)
                                responseStream.Close();
                            if (response != null)
                                response.Close();
                            OnDownloadInfo("WebDownload.Download", "PerformDownload()", "End with Error");
                            return;
                        }

                        // Update the total # of bytes and fire the event that lets other classes know about the progress
                        allBytesRead += bytesRead;
                        // A read may return fewer bytes than BlockSize, and the final pass writes
                        // nothing but still reports progress. For example, reads of 4096, 4096,
                        // 1808 and 0 bytes report totals of 4096, 8192, 10000 and 10000.
                        DestStream.Write(buffer, 0, bytesRead);
                        OnDownloadProgress(DownloadState.ReadingData, allBytesRead, -1);

                        // Continue in the loop until we stop reading
                    } while (bytesRead > 0);
                }
                // Catch & log Exceptions
                catch (Exception eEx)
                {
                    // Catches failures from DestStream.Write and anything else not handled by the
                    // helper methods, such as a negative buffer size.
                    OnDownloadError("WebDownload.Download", "PerformDownload()", "Error ", eEx);
                }
                // Clean up the sockets, streams and files
                finally
                {

                    // Errors while closing are swallowed, so the end event below is always raised.
                    try
                    {
                        if (responseStream != null)
                            responseStream.Close();
                        if (response != null)
                            response.Close();
                    }
                    catch { }

                    OnDownloadEnd(DestStream);
                }
            }
        }

        /// <summary>
        /// Class die die HTTP-Statuscodes enthält
        /// </summary>
        private class HTTPStatusCodes
        {

            public HTTPStatusCodes()
            {
            }
            /// <summary>
            /// Builds "(code) reason" with the code padded to three digits. For example, 404 gives
            /// "(404) Not Found", and 99 gives "(099) Unassigned", because any code not listed
            /// falls to the default case.
            /// </summary>
            public string GetStatusMessage(int StatusCodes)
            {
                string TxtStatus = "(" + StatusCodes.ToString("D3") + ") ";
                switch (StatusCodes)
                {
                    case 100: TxtStatus += "Continue"; break;
                    case 101: TxtStatus += "Switching Protocols"; break;
                    case 102: TxtStatus += "Processing"; break;
                    case 103: TxtStatus += "Early Hints"; break;
                    case 200: TxtStatus += "Ok"; break;
                    case 201: TxtStatus += "Created"; break;
                    case 202: TxtStatus += "Accepted"; break;
                    case 203: TxtStatus += "Non - Authoritative Information"; break;
                    case 204: TxtStatus += "No Content"; break;
                    case 205: TxtStatus += "Reset Content"; break;
                    case 206: TxtStatus += "Partial Content"; break;
                    case 207: TxtStatus += "Multi - Status"; break;
                    case 208: TxtStatus += "Already Reported"; break;
                    case 218: TxtStatus += "This is fine"; break;
                    case 226: TxtStatus += "IM Used"; break;
                    case 300: TxtStatus += "Multiple Choices"; break;
                    case 301: TxtStatus += "Moved Permanently"; break;
                    case 302: TxtStatus += "Found"; break;
                    case 303: TxtStatus += "See Other"; break;
                    case 304: TxtStatus += "Not Modified"; break;
                    case 305: TxtStatus += "Use Proxy"; break;
                    case 306: TxtStatus += "Unused"; break;
                    case 307: TxtStatus += "Temporary Redirect"; break;
                    case 308: TxtStatus += "Permanent Redirect "; break;
                    case 400: TxtStatus += "Bad Request"; break;
                    case 401: TxtStatus += "Unauthorized"; break;
                    case 402: TxtStatus += "Payment Required"; break;
                    case 403: TxtStatus += "Forbidden"; break;
                    case 404: TxtStatus += "Not Found"; break;
                    case 405: TxtStatus += "Method Not Allowed"; break;
                    case 406: TxtStatus += "Not Acceptable"; break;
                    case 407: TxtStatus += "Proxy Authentication Required"; break;
                    case 408: TxtStatus += "Request Timeout"; break;
                    case 409: TxtStatus += "Conflict"; break;
                    case 410: TxtStatus += "Gone"; break;
                    case 411: TxtStatus += "Length Required"; break;
                    case 412: TxtStatus += "Precondition Failed"; break;
                    case 413: TxtStatus += "Payload Too Large"; break;
                    case 414: TxtStatus += "URI Too Long"; break;
                    case 415: TxtStatus += "Unsupported Media Type"; break;
                    case 416: TxtStatus += "Range Not Satisfiable"; break;
                    case 417: TxtStatus += "Expectation Failed"; break;
                    case 419: TxtStatus += "Page Expired"; break;
                    case 420: TxtStatus += "Method Failure"; break;
                    case 421: TxtStatus += "Misdirected Request"; break;
                    case 422: TxtStatus += "Unprocessable Entity"; break;
                    case 423: TxtStatus += "Locked"; break;
                    case 424: TxtStatus += "Failed Dependency"; break;
                    case 425: TxtStatus += "Too Early"; break;
                    case 426: TxtStatus += "Upgrade Required"; break;
                    case 428: TxtStatus += "Precondition Required"; break;
                    case 429: TxtStatus += "Too Many Requests"; break;
                    case 431: TxtStatus += "Request Header Fields Too Large"; break;
                    case 451: TxtStatus += "Unavailable For Legal Reasons"; break;
                    case 500: TxtStatus += "Internal Server Error"; break;
                    case 501: TxtStatus += "Not Implemented"; break;
                    case 502: TxtStatus += "Bad Gateway"; break;
                    case 503: TxtStatus += "Service Unavailable"; break;
                    case 504: TxtStatus += "Gateway Timeout"; break;
                    case 505: TxtStatus += "HTTP Version Not Supported"; break;
                    case 506: TxtStatus += "Variant Also Negotiates"; break;
                    case 507: TxtStatus += "Insufficient Storage"; break;
                    case 508: TxtStatus += "Loop Detected"; break;
                    case 510: TxtStatus += "Not Extended"; break;
                    case 511: TxtStatus += "Network Authentication Required"; break;
                    default: TxtStatus += "Unassigned"; break;
                }
                return TxtStatus;
            }
        }
    }
}
