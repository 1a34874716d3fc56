/*
 * Downloads a URL into a caller-supplied stream or checks whether a URL answers, reporting
 * everything through four callbacks: progress, end, error and info. WebDownload keeps the caller's
 * handlers and creates an inner Download object for each operation, passing its own relay methods.
 * Download's events therefore flow back out with the Download object as sender. CheckConnection
 * runs synchronously, while DownloadAsync starts PerformDownload on a new thread and returns at
 * once, so a download's callbacks fire on that thread. Both paths go through CreateUri,
 * CreateWebRequest and GetResponse, where each step reports its failure as an event and hands back
 * null or false.
 */
using melleria.Tools;
using System;
using System.IO;
using System.Net;
using System.Security;
using System.Security.Authentication;
using System.Threading;


namespace melleria.Update
{
    // Classe for Remote Download with progress feedback
    public class WebDownload

    {
        /// <summary>
        /// PerformDownload reports OpeningConnection before building the request and ReadingData
        /// once before the copy loop and after each block.
        /// </summary>
        public enum DownloadState
        {
            OpeningConnection,
            ReadingData,
            DataReady,
        }

        /// <summary>
        /// inner class for connection checking
        /// </summary>
        class Download
        {
            /// <summary>
            /// These helpers skip the work when no handler is set; each event gets a new TimeStamp
            /// value and this Download object as sender.
            /// </summary>
            private void OnDownloadProgress(DownloadState downloadState, int currentBytes, long totalBytes)
            {
                if (DownloadProgress != null)
                {
                    TimeStamp ts = new TimeStamp();
                    // While reading, PerformDownload passes -1 as totalBytes, so receivers get the
                    // running byte count but no total size.
                    DownLoadProgressEventArgs Args = new DownLoadProgressEventArgs(downloadState, currentBytes, totalBytes, ts.Value);
                    DownloadProgress(this, Args);
                }
            }


            private void OnDownloadEnd(System.IO.Stream destStream)
            {
                if (DownloadEnd != null)
                {
                    TimeStamp ts = new TimeStamp();
                    DownLoadEndEventArgs Args = new DownLoadEndEventArgs(destStream, ts.Value);
                    DownloadEnd(this, Args);
                }
            }

            private void OnDownloadError(string Name, string LogPosition, string Description, Exception ex)
            {
                if (DownloadError != null)
                {
                    TimeStamp ts = new TimeStamp();
                    DownLoadErrorEventArgs Args = new DownLoadErrorEventArgs(Name, LogPosition, ts.Value, Description, ex);
                    DownloadError(this, Args);
                }
            }

            private void OnDownloadInfo(string Name, string LogPosition, string Description)
            {
                if (DownloadInfo != null)
                {
                    TimeStamp ts = new TimeStamp();
                    DownLoadInfoEventArgs Args = new DownLoadInfoEventArgs(Name, LogPosition, ts.Value, Description);
                    DownloadInfo(this, Args);
                }
            }

            private string _Url = "";
            public string Url
            {
                get { return _Url; }
            }

            /// <summary>
            /// Public fields set in the constructor; any of them may be null, as in the connection
            /// check, where progress and end are not given.
            /// </summary>
            public EventHandler<DownLoadProgressEventArgs> DownloadProgress = null;
            public EventHandler<DownLoadEndEventArgs> DownloadEnd = null;
            public EventHandler<DownLoadErrorEventArgs> DownloadError = null;
            public EventHandler<DownLoadInfoEventArgs> DownloadInfo = null;

            /// <summary>
            /// Size of the read buffer and the most bytes asked for per Read; the connection check
            /// passes 0 because it reads no data.
            /// </summary>
            private int _BlockSize = 0;

            public int BlockSize
            {
                get { return _BlockSize; }
            }
            private Stream _DestStream = null;

            public Stream DestStream
            {
                get { return _DestStream; }
            }

            public Download(string url, Stream destStream, int blockSize, EventHandler<DownLoadProgressEventArgs> downloadProgress,
                EventHandler<DownLoadEndEventArgs> downloadEnd, EventHandler<DownLoadErrorEventArgs> DownloadError,
                EventHandler<DownLoadInfoEventArgs> DownloadInfo
                )
            {
                _Url = url;
                _BlockSize = blockSize;
                DownloadProgress = downloadProgress;
                DownloadEnd = downloadEnd;
                _DestStream = destStream;

                this.DownloadError = DownloadError;
                this.DownloadInfo = DownloadInfo;
            }

            /// <summary>
            /// checkconnection 
            /// </summary>
            public bool CheckConnection(bool WithLogging)
            {
                // Builds the URI and the request, fetches the response headers and closes the
                // response without reading the body; each failed step sends an End with Error info
                // event after the error event.
                Uri uri = null;
                WebRequest wrequest = null;
                WebResponse wresponse = null;

                OnDownloadInfo("WebDownload.Download", "CheckConnection()", "Start");

                uri = CreateUri(_Url);
                if (uri == null)
                {
                    OnDownloadInfo("WebDownload.Download", "CheckConnection()", "End with Error");
                    return false;
                }
                OnDownloadInfo("WebDownload.Download", "CheckConnection()", "Create WebRequest");
                wrequest = CreateWebRequest(uri);
                if (wrequest == null)
                {
                    OnDownloadInfo("WebDownload.Download", "CheckConnection()", "End with Error");
                    return false;
                }
                try
                {
                    OnDownloadInfo("WebDownload.Download", "CheckConnection()", "Get Response");
                    // GetResponse has already raised the error event, and wresponse is null in
                    // this case.
                    if (!GetResponse(wrequest, out wresponse))
                    {
                        OnDownloadInfo("WebDownload.Download", "CheckConnection()", "End with Error");
                        return false;
                    }
                    // Closing releases the connection; only a successful response matters for the
                    // check.
                    wresponse.Close();
                }
                catch (Exception ex)
                {
                    // Both branches produce ERROR - type - [0xhex] message; HResult is shown as
                    // eight lower-case hex digits, so 255 gives [0x000000ff] and negative values
                    // show their full 32-bit form.
                    if (ex is NotImplementedException)
                    {
                        string des = "ERROR - NotImplementedException - [0x" + ex.HResult.ToString("X8").ToLower() + "] " + ex.Message;
                        OnDownloadError("WebDownload.Download", "CheckConnection()", des, ex);
                    }
                    else
                    {
                        string xt = ex.GetType().ToString();
                        string des = "ERROR - " + xt + " - [0x" + ex.HResult.ToString("X8").ToLower() + "] " + ex.Message;
                        OnDownloadError("WebDownload.Download", "CheckConnection()", des, ex);
                    }
                    OnDownloadInfo("WebDownload.Download", "CheckConnection()", "End with Error");
                    return false;
                }
                OnDownloadInfo("WebDownload.Download", "CheckConnection()", "End");
                return true;
            }


            /// <summary>
            /// new Uri accepts only absolute URIs, so a relative string like files/data.xml fails
            /// with UriFormatException, and a null string with ArgumentNullException; both end in a
            /// null return after an error event.
            /// </summary>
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
                    // Logs the host and the normalized absolute URI before any request is made.
                    OnDownloadInfo("WebDownload.Download", "CreateUri()", "Info - uri.DnsSafeHost = " + uri.DnsSafeHost);
                    OnDownloadInfo("WebDownload.Download", "CreateUri()", "Info - uri.AbsoluteUri = " + uri.AbsoluteUri);
                }
                catch (Exception ex)
                {
                    if (ex is ArgumentNullException)
                    {
                        OnDownloadError("WebDownload.Download", "CreateUri()", "ERROR - ArgumentNullException: the URI string is empty or contains only spaces.", ex);
                    }
                    else if (ex is UriFormatException)
                    {
                        UriFormatException urie = (UriFormatException)ex;
                        string des = "ERROR - UriFormatException - [0x" + urie.HResult.ToString("X8").ToLower() + "] " + urie.Message;
                        OnDownloadError("WebDownload.Download", "CreateUri()", des, ex);
                    }
                    else
                    {
                        string xt = ex.GetType().ToString();
                        OnDownloadError("WebDownload.Download", "CreateUri()", "ERROR - " + xt, ex);
                    }
                    return null;
                }
                return uri;
            }

            /// <summary>
            /// Wraps the message in a plain Exception and reports it under CreateUri(); always
            /// returns false.
            /// </summary>
            private bool FireUriFormatException(string StatusMessage)
            {
                Exception exception = new Exception(StatusMessage);
                OnDownloadError("WebDownload.Download", "CreateUri()", "ERROR - UriFormatException", exception);
                return false;
            }

            /// <summary>
            /// WebRequest.Create picks the request type from the URI scheme, e.g. HttpWebRequest
            /// for http and https; an unregistered scheme throws NotSupportedException, which is
            /// reported and turned into null.
            /// </summary>
            private WebRequest CreateWebRequest(Uri uri)
            {
                WebRequest webrequest = null;
                try
                {
                    webrequest = WebRequest.Create(uri);
                    OnDownloadInfo("WebDownload.Download", "CreateWebRequest()", "Info - request.AuthenticationLevel= " + webrequest.AuthenticationLevel.ToString());
                    ICredentials credentials = webrequest.Credentials;
                    if (credentials == null)
                    {
                        OnDownloadInfo("WebDownload.Download", "CreateWebRequest()", "Info - credentials - keine Netzwerkanmeldeinformationen");
                    }
                    else
                    {
                        OnDownloadInfo("WebDownload.Download", "CreateWebRequest()", "Info - credentials - Netzwerkanmeldeinformationen vorhanden");
                        // The authentication level's name is passed as the authentication type
                        // when asking the credentials for a NetworkCredential.
                        NetworkCredential networkcredential = credentials.GetCredential(uri, webrequest.AuthenticationLevel.ToString());
                        if (networkcredential == null)
                        {
                            OnDownloadInfo("WebDownload.Download", "CreateWebRequest()", "Info - networkcredential = null");
                        }
                        else
                        {
                            OnDownloadInfo("WebDownload.Download", "CreateWebRequest()", "Info - networkcredential.Domain= " + networkcredential.Domain);
                            OnDownloadInfo("WebDownload.Download", "CreateWebRequest()", "Info - networkcredential.UserName= " + networkcredential.UserName);
                            // Only whether the password is empty is logged; its text never goes
                            // into an info event.
                            OnDownloadInfo("WebDownload.Download", "CreateWebRequest()", "Info - networkcredential.Password= " + (String.IsNullOrEmpty(networkcredential.Password) ? "(empty)" : "(hidden)"));
                        }
                    }
                }
                catch (Exception ex)
                {
                    if (ex is NotSupportedException)
                    {
                        OnDownloadError("WebDownload", "Download.CreateWebRequest()", "ERROR - NotSupportedException", ex);
                    }
                    else if (ex is SecurityException)
                    {
                        OnDownloadError("WebDownload", "Download.CreateWebRequest()", "ERROR - SecurityException", ex);
                    }
                    else
                    {
                        string xt = ex.GetType().ToString();
                        OnDownloadError("WebDownload", "Download.CreateWebRequest()", "ERROR - " + xt, ex);
                    }

                    return null;

                }
                return webrequest;
            }

            /// <summary>
            /// Blocks until the server answers or the request times out; every failure path raises
            /// one error event and returns false with response null.
            /// </summary>
            private bool GetResponse(WebRequest request, out WebResponse response)
            {
                try
                {
                    response = request.GetResponse();
                    if (response == null)
                    {
                        Exception exception = new Exception("No response for the internet request ");
                        OnDownloadError("WebDownload.Download", "GetResponse()", "ERROR - ResponseException", exception);
                        return false;
                    }
                    return true;
                }
                catch (Exception ex)
                {
                    if (ex is WebException)
                    {
                        WebException wex = (WebException)ex;

                        // Each known status becomes a readable message, and all of them end in
                        // FireResponseWebException, which clears response.
                        switch (wex.Status)
                        {
                            case WebExceptionStatus.NameResolutionFailure:
                                return FireResponseWebException("NameResolutionFailure: The DNS could not resolve the host name.", out response, wex);

                            case WebExceptionStatus.ConnectFailure:
                                return FireResponseWebException("ConnectFailure: Can not connect the download server.", out response, wex);

                            case WebExceptionStatus.ReceiveFailure:
                                return FireResponseWebException("ReceiveFailure: No complete response from the download server.", out response, wex);

                            case WebExceptionStatus.SendFailure:
                                return FireResponseWebException("SendFailure: No complete request to the download server.", out response, wex);

                            case WebExceptionStatus.PipelineFailure:
                                return FireResponseWebException("PipelineFailure: The request was a piplined request and the connection was closed before the response was received.", out response, wex);

                            case WebExceptionStatus.RequestCanceled:
                                return FireResponseWebException("RequestCanceled: The request was canceled, Abort method was called, or an unclassifiable error occurred.", out response, wex);

                            case WebExceptionStatus.ProtocolError:
                                // For an HTTP error status the server's response is put in
                                // response briefly to read its code, then closed. The call below
                                // sets response back to null. The caller always gets null on failure.
                                HttpWebResponse httpResponse = wex.Response as HttpWebResponse;
                                if (httpResponse == null)
                                    return FireResponseWebException("ProtocolError: " + wex.Message, out response, wex);

                                // D3 pads the code to three digits, so a 404 reply gives
                                // ProtocolError: (404) Not Found.
                                int statuscode = (int)httpResponse.StatusCode;
                                response = httpResponse;
                                string message = "ProtocolError: (" + statuscode.ToString("D3") + ") " + httpResponse.StatusDescription;
                                httpResponse.Close();
                                return FireResponseWebException(message, out response, wex);

                            case WebExceptionStatus.ConnectionClosed:
                                return FireResponseWebException("ConnectionClosed: The connection was prematurely closed.", out response, wex);

                            case WebExceptionStatus.TrustFailure:
                                return FireResponseWebException("TrustFailure: A server certificate could not be validated.", out response, wex);

                            case WebExceptionStatus.SecureChannelFailure:
                                return FireResponseWebException("SecureChannelFailure: An error occurred while establishing a connection using SSL.", out response, wex);

                            case WebExceptionStatus.ServerProtocolViolation:
                                return FireResponseWebException("ServerProtocolViolation: The server response was not a valid HTTP response.", out response, wex);

                            case WebExceptionStatus.KeepAliveFailure:
                                return FireResponseWebException("KeepAliveFailure: The connection for a request that specifies the Keep-alive header was closed unexpectedly.", out response, wex);

                            case WebExceptionStatus.Pending:
                                return FireResponseWebException("Pending: An internal asynchronous request is pending.", out response, wex);

                            case WebExceptionStatus.Timeout:
                                // Timeout is in milliseconds; with the HttpWebRequest default of
                                // 100000 the message reads No Response within 100000 ms.
                                return FireResponseWebException("Timeout: No Response within " + request.Timeout.ToString() + " ms.", out response, wex);

                            case WebExceptionStatus.ProxyNameResolutionFailure:
                                return FireResponseWebException("ProxyNameResolutionFailure:  The name resolver service could not resolve the proxy host name.", out response, wex);

                            case WebExceptionStatus.UnknownError:
                                // A TLS handshake failure can arrive as UnknownError wrapping an
                                // AuthenticationException; reporting the inner exception puts its
                                // HResult and type in the log instead of the WebException's.
                                if (ex.InnerException is AuthenticationException)
                                {
                                    AuthenticationException auex_inner = (AuthenticationException)ex.InnerException;
                                    return FireResponseAuthenticationException(": The remote server cannot be authenticated.", out response, auex_inner);
                                }
                                else
                                {
                                    return FireResponseWebException("UnknownError: " + wex.Message, out response, wex);
                                }

                            case WebExceptionStatus.MessageLengthLimitExceeded:
                                return FireResponseWebException("MessageLengthLimitExceeded: A message was received that exceeded the specified limit.", out response, wex);

                            case WebExceptionStatus.CacheEntryNotFound:
                                return FireResponseWebException("CacheEntryNotFound: The specified cache entry was not found.", out response, wex);

                            case WebExceptionStatus.RequestProhibitedByCachePolicy:
                                return FireResponseWebException("RequestProhibitedByCachePolicy: The request was not permitted by the cache policy.", out response, wex);

                            case WebExceptionStatus.RequestProhibitedByProxy:
                                return FireResponseWebException("RequestProhibitedByProxy: This request was not permitted by the proxy.", out response, wex);
                            default:
                                return FireResponseWebException("UnknownError: " + wex.Message, out response, wex);
                        }
                    }
                    else if (ex is ProtocolViolationException)
                    {

                        // Exceptions that are not WebException get their own error text and fall
                        // through to the shared null-and-false return below.
                        ProtocolViolationException pex = (ProtocolViolationException)ex;
                        OnDownloadError("WebDownload.Download", "GetResponse()", "ERROR - ProtocolViolationException - [0x" + pex.HResult.ToString("X8").ToLower() + "] " + pex.Message, ex);
                    }
                    else
                    {
                        string ext = ex.GetType().ToString();
                        OnDownloadError("WebDownload.Download", "GetResponse()", "ERROR - " + ext, ex);
                    }
                    response = null;
                    return false;
                }
            }

            private bool FireResponseWebException(string StatusMessage, out WebResponse response, WebException wex)
            {
                // Gives a description such as ERROR - WebException - [0x followed by eight hex
                // digits] ConnectFailure: Can not connect the download server.
                string description = "ERROR - WebException - [0x" + wex.HResult.ToString("X8").ToLower() + "] " + StatusMessage;
                OnDownloadError("WebDownload.Download", "GetResponse()", description, wex);
                response = null;
                return false;
            }

            private bool FireResponseAuthenticationException(string StatusMessage, out WebResponse response, AuthenticationException aex)
            {
                string description = "ERROR - AuthenticationException - [0x" + aex.HResult.ToString("X8").ToLower() + "] " + StatusMessage;
                OnDownloadError("WebDownload.Download", "GetResponse()", description, aex);
                response = null;
                return false;
            }

            /// <summary>
            /// Returns null after an error event when the body stream cannot be opened.
            /// </summary>
            private Stream GetResponseStream(WebResponse Response)
            {
                try
                {
                    return Response.GetResponseStream();
                }
                catch (Exception ex)
                {
                    if (ex is ProtocolViolationException)
                    {
                        ProtocolViolationException pex = (ProtocolViolationException)ex;
                        OnDownloadError("WebDownload.Download", "GetResponseStream()", "ERROR - ProtocolViolationException - [0x" + pex.HResult.ToString("X8").ToLower() + "] " + pex.Message, ex);
                    }
                    else
                    {
                        string ext = ex.GetType().ToString();
                        OnDownloadError("WebDownload.Download", "GetResponseStream()", "ERROR - " + ext, ex);
                    }
                    return null;
                }
            }

            /// <summary>
            /// Returns the byte count, 0 at the end of the stream, or -1 after an error event;
            /// Stream.Read itself never returns -1, so callers can tell the two apart.
            /// </summary>
            private int ReadResponseStream(ref Stream ResponseStream, ref byte[] buffer, int offset, int count)
            {
                try
                {
                    int readresult = ResponseStream.Read(buffer, offset, count);
                    return readresult;
                }
                catch (Exception ex)
                {
                    string ext = ex.GetType().ToString();
                    OnDownloadError("WebDownload.Download", "ReadResponseStream()", "ERROR - " + ext, ex);
                    return -1;
                }
            }

            /// <summary>
            /// Runs on the worker thread started by DownloadAsync and raises no exception to it;
            /// the finally block raises the end event on every path that leaves the method.
            /// </summary>
            public void PerformDownload()
            {
                Uri uri = null;
                WebRequest wrequest = null;
                WebResponse wresponse = null;
                Stream httpstream = null;
                // Set only when setup fails (URI, request, response or response stream), so the
                // end event then carries null instead of the destination stream.
                bool DownLoadEnd_Error = false;

                try
                {
                    //
                    // Information an den Aufrufer senden
                    //
                    OnDownloadProgress(DownloadState.OpeningConnection, 0, 0);

                    //
                    // Aufbau der HTTP Connection
                    //

                    uri = CreateUri(Url);
                    if (uri == null)
                    {
                        OnDownloadInfo("WebDownload.Download", "PerformDownload()", "End with Error");
                        DownLoadEnd_Error = true;
                        return;
                    }
                    wrequest = CreateWebRequest(uri);
                    if (wrequest == null)
                    {
                        OnDownloadInfo("WebDownload.Download", "PerformDownload()", "End with Error");
                        DownLoadEnd_Error = true;
                        return;
                    }

                    if (!GetResponse(wrequest, out wresponse))
                    {
                        OnDownloadInfo("WebDownload.Download", "PerformDownload()", "End with Error");
                        DownLoadEnd_Error = true;
                        return; 
                    }

                    httpstream = GetResponseStream(wresponse);
                    if (httpstream == null)
                    {
                        // The response was opened but its stream was not, so the response is
                        // closed before returning.
                        wresponse.Close();
                        OnDownloadInfo("WebDownload.Download", "PerformDownload()", "End with Error");
                        DownLoadEnd_Error = true;
                        return;
                    }

                    //
                    // Daten von http Stream zum Destination Stream schreiben
                    //

                    int bytesRead = 0;
                    int totalsize = 0;
                    // The buffer matches BlockSize, so with the 1024 used by SingleWebLoader each
                    // Read fills at most 1024 bytes.
                    Byte[] buffer = new Byte[_BlockSize];

                    // Information an den Aufrufer senden
                    OnDownloadProgress(DownloadState.ReadingData, 0, 0);

                    // Reads can return fewer bytes than asked: a 2500-byte body might come as
                    // 1024, 1024, 452 and then 0, giving progress totals 1024, 2048, 2500 and
                    // 2500; the final zero-byte read writes nothing and ends the loop.
                    do
                    {
                        bytesRead = ReadResponseStream(ref httpstream, ref buffer, 0, _BlockSize);
                        if (bytesRead < 0)
                        {
                            // Closes both streams here and returns; the finally block still runs,
                            // closes them again under its own try and raises the end event.
                            if (httpstream != null)
                                httpstream.Close();
                            if (wresponse != null)
                                wresponse.Close();

                            OnDownloadInfo("WebDownload.Download", "PerformDownload()", "End with Error");
                            return;
                        }
                        totalsize += bytesRead;
                        // The destination stream is written to but never closed here; closing is
                        // left to the end-event receiver.
                        DestStream.Write(buffer, 0, bytesRead);

                        OnDownloadProgress(DownloadState.ReadingData, totalsize, -1);

                    } while (bytesRead > 0);

                    OnDownloadInfo("WebDownload.Download", "PerformDownload()", "End");

                    // Information an den Aufrufer senden
                    OnDownloadProgress(DownloadState.ReadingData, totalsize, -1);

                }
                catch (Exception ex)
                {
                    // Any other exception, for example from writing to the destination stream, is
                    // reported with a generic description and the exception attached.
                    OnDownloadError("WebDownload.Download", "PerformDownload()", "Error " , ex);
                }
                finally
                {
                    // Close failures are swallowed so the end event below is still raised.
                    try
                    {
                        if (httpstream != null)
                            httpstream.Close();

                        if (wresponse != null)
                            wresponse.Close();
                    }
                    catch
                    {}
                    // Receivers get null when connection setup failed and the destination stream
                    // otherwise.
                    if (DownLoadEnd_Error)
                        OnDownloadEnd(null);
                    else
                        OnDownloadEnd(DestStream);

                }
            }
        }


        /// <summary>
        /// The four relays read the handler fields when each event fires, so events raised by an
        /// inner Download keep that Download as sender on the way to the caller.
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
        /// Used for WebDownload's own log lines, with WebDownload rather than a Download object as
        /// sender.
        /// </summary>
        protected void OnDownLoadInfo(string Name, string LogPosition, string Description)
        {
            if (_DownLoadInfo != null)
            {
                TimeStamp ts = new TimeStamp();
                DownLoadInfoEventArgs Args = new DownLoadInfoEventArgs(Name, LogPosition, ts.Value, Description);
                _DownLoadInfo(this, Args);
            }
        }

        // informiert ueber den status der verbindung während des Download
        protected System.EventHandler<DownLoadProgressEventArgs>    _DownloadProgress = null;
        protected System.EventHandler<DownLoadEndEventArgs>         _DownloadEnd = null;
        protected System.EventHandler<DownLoadErrorEventArgs>       _DownloadError = null;
        protected System.EventHandler<DownLoadInfoEventArgs>        _DownLoadInfo = null;

        /// <summary>
        /// Holds the Download object of the latest CheckConnection call; each call replaces it.
        /// </summary>
        private Download _CheckConnectionObject = null;

        public WebDownload(
            EventHandler<DownLoadProgressEventArgs> DownloadProgress, 
            EventHandler<DownLoadEndEventArgs> DownloadEnd, 
            EventHandler<DownLoadErrorEventArgs> DownloadError, 
            EventHandler<DownLoadInfoEventArgs> DownLoadInfo)
        {
            _DownloadProgress = DownloadProgress;
            _DownloadEnd = DownloadEnd;
            _DownloadError = DownloadError;
            _DownLoadInfo = DownLoadInfo;
        }

        /// <summary>
        /// checkconnection 
        /// </summary>
        public bool CheckConnection(string url, bool withlogging)
        {

            if (_CheckConnectionObject != null)
                _CheckConnectionObject = null;

            OnDownLoadInfo("WebDownload", "CheckConnection", "Start ");
            // No destination stream, block size 0 and no progress or end handlers, because the
            // check never reads the body.
            _CheckConnectionObject = new Download(url, null, 0 , null, null, new EventHandler<DownLoadErrorEventArgs>(OnDownloadError), new EventHandler<DownLoadInfoEventArgs>(OnDownLoadInfo));
            bool checkresult = _CheckConnectionObject.CheckConnection(withlogging);
            OnDownLoadInfo("WebDownload", "CheckConnection", "End");
            return checkresult;
        }


        /// <summary>
        /// start download
        /// </summary>
        public bool DownloadAsync(string url, System.IO.Stream destStream, int blockSize)
        {
            // Each call gets its own Download object, so several downloads can run at once, each
            // on its own thread with its own destination stream.
            Download DownloadObject = new Download(
                url, destStream, blockSize,
                new EventHandler<DownLoadProgressEventArgs>(OnDownloadProgress),
                new EventHandler<DownLoadEndEventArgs>(OnDownloadEnd),
                new EventHandler<DownLoadErrorEventArgs>(OnDownloadError),
                new EventHandler<DownLoadInfoEventArgs>(OnDownLoadInfo)
                );
            // new Thread creates a foreground thread, so a running download keeps the process
            // alive until PerformDownload returns.
            var thread = new Thread(DownloadObject.PerformDownload);
            thread.Start();
            // Returns true once the thread is started, never waiting for the result, which arrives
            // through the end and error events.
            return true;
        }


        /// <summary>
        /// clear event handler list 
        /// </summary>
        public void Clear()
        {
            // The relays check these fields on every event, so clearing them also silences a
            // download thread that is still running.
            if (_DownloadProgress != null)
                _DownloadProgress = null;
            if (_DownloadEnd != null)
                _DownloadEnd = null;
            if (_DownloadError != null)
                _DownloadError = null;
            if (_DownLoadInfo != null)
                _DownLoadInfo = null;
        }

    }
}
