/*
 * Downloads one file from a URL into a local directory and reports progress, completion and errors
 * as .NET events. WebLoaderFile builds the full URL and the destination path, refuses a
 * destination that resolves outside the download directory, and wraps a SingleWebLoader.
 * SingleWebLoader opens the destination FileStream and passes it, together with callbacks, to
 * WebDownload.DownloadAsync. Callbacks travel back from WebDownload through SingleWebLoader, which
 * closes the stream at the end, to WebLoaderFile, which raises DownLoadProgress, DownloadEnd and
 * DownloadError.
 */
using System;
using System.IO;

namespace melleria.Update
{
  #region Class that handles a single file

  #region Parameter WebDownloadArgs-class

  /// <summary>
  /// Values are fixed at construction. The parameterless constructor leaves both counts at 0 and
  /// the state at its default.
  /// </summary>
  public class DownLoadProgressArgs : EventArgs
  {
    long _CurrentBytes;
    long _TotalBytes;
    WebDownload.DownloadState _DownloadState;
    #endregion Parameter






    #region Properties
    public long CurrentBytes
    {
      get
      {
        return _CurrentBytes;
      }
    }

    public long TotalBytes
    {
      get
      {
        return _TotalBytes;
      }
    }

    public WebDownload.DownloadState DownloadState
    {
      get
      {
        return _DownloadState;
      }
    }

    #endregion Properties




    #region Instantiating

    public DownLoadProgressArgs()
    {
    }


    public DownLoadProgressArgs(WebDownload.DownloadState DownloadState, long CurrentBytes, long TotalBytes)
    {
      _CurrentBytes           = CurrentBytes;
      _TotalBytes             = TotalBytes;

      _DownloadState          = DownloadState;
    }
    #endregion Instantiating
  }

  /// <summary>
  /// Signature of WebLoaderFile.DownLoadProgress, which FileEntryDataWeb hooks up to
  /// WebDownloadEvents.OnDownLoadProgress.
  /// </summary>
  public delegate void DownLoadProgressEventHandler(object sender, DownLoadProgressArgs e);

  #endregion






  //#########################################################################


  #region Commands to Access the Web to Load a Single File

  internal class WebLoaderFile
  {
    #region Parameter
    string _FileName          = "";


    string _Url               = "";


    DirectoryInfo _DownloadDir;



    SingleWebLoader _WebLoader;
    #endregion Parameter






    #region Events
    public event DownLoadProgressEventHandler DownLoadProgress;
    void OnDownloadProgress(WebDownload.DownloadState downloadState, long currentBytes, long totalBytes)
    {

      // Packs the three callback values into one argument object, with this loader as the sender.
      if (DownLoadProgress != null)
        DownLoadProgress(this, new DownLoadProgressArgs(downloadState, currentBytes, totalBytes));

    }


    public event EventHandler DownloadEnd;
    /// <summary>
    /// The stream and the cancel flag are dropped, so subscribers receive empty EventArgs and
    /// cannot tell a cancelled download from a finished one.
    /// </summary>
    void OnDownloadEnd(Stream destStream, bool IsCancelAsync)
    {
      if (DownloadEnd != null)
        DownloadEnd(this, new EventArgs());
    }


    public event ErrorEventHandler DownloadError;
    void OnDownloadError(string Message)
    {
      // Only the message text is passed on, wrapped in a new Exception inside ErrorEventArgs.
      if (DownloadError != null)
        DownloadError(this, new ErrorEventArgs(new Exception(Message)));
    }
    #endregion events




    #region Properties
    public string FileName
    {
      get
      {
        return _FileName;
      }
    }

    public string Url
    {
      get
      {
        return _Url;
      }
    }

    public DirectoryInfo DownloadDir
    {
      get
      {
        return _DownloadDir;
      }
    }
    #endregion Properties




    #region Instantiating

    public WebLoaderFile()
    {
    }


    public WebLoaderFile(string FileName, string Url, DirectoryInfo DownloadDir)
    {
      Init(FileName, Url, DownloadDir);
    }


    void Init(string FileName, string Url, DirectoryInfo DownloadDir)
    {

      _FileName         = FileName;

      if (Url.EndsWith(_FileName))
      {
          _Url          = Url;
      }
      else
      {
          _Url          = Url + "/" + _FileName;
      }

      _DownloadDir      = DownloadDir;

      string destinationFile   = _DownloadDir.FullName + "\\" + _FileName;

      // If the destination escapes the directory, _WebLoader stays null, so CheckConnection
      // returns false and Download does nothing.
      if (IsInsideFolder(destinationFile, _DownloadDir.FullName) == false)
        return;

      //Construction

      _WebLoader               = new SingleWebLoader(_Url,
                                                    destinationFile,
                                                    new WebDownload.DownloadProgress(OnDownloadProgress),
                                                    new WebDownload.DownloadEnd(OnDownloadEnd),
                                                    new WebDownload.DownloadError(OnDownloadError));
    }


    /// <summary>
    /// Both paths are normalised, and exactly one separator is appended to the folder, so "C:\Dl"
    /// does not match "C:\Dl2\x". For example, "C:\Dl\..\x.txt" resolves to "C:\x.txt", which does
    /// not start with "C:\Dl\" and gives false. Any exception from path resolution also gives
    /// false.
    /// </summary>
    private static bool IsInsideFolder(string FilePath, string Folder)
    {
      try
      {
        string fullFile = Path.GetFullPath(FilePath);
        string root     = Path.GetFullPath(Folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;

        return fullFile.StartsWith(root, StringComparison.OrdinalIgnoreCase);
      }
      catch (Exception)
      {
        return false;
      }
    }
    #endregion Instantiating



    #region Methods

    public bool CheckConnection()
    {
      if (_WebLoader == null)
        return false;

      return _WebLoader.CheckConnection();
    }


    /// <summary>
    /// Returns at once without waiting; the bool result of DownloadAsync is discarded, and outcomes
    /// arrive only through the events.
    /// </summary>
    public void Download()
    {
      if (_WebLoader == null)
        return;


      _WebLoader.DownloadAsync();
    }


    public void Download(string CmdLine)
    {
      if (_WebLoader == null)
        return;


      _WebLoader.DownloadAsync();
    }

    #endregion Methods



  }

  #endregion Commands


  //#########################################################################


  //#########################################################################

  #region Get the Files in a Class

  internal class SingleWebLoader
  {
    #region Parameter

    /// <summary>
    /// Opened anew by BuildDownloadStream for each download and closed in OnDownloadEnd.
    /// </summary>
    FileStream _DownloadStream;


    WebDownload.DownloadProgress _DownloadProgress;
    WebDownload.DownloadEnd _DownloadEnd;
    WebDownload.DownloadError _DownloadError;

    #endregion Parameter





    #region Properties

    public string SourceUrl
    {
      get
      {
        return _Url;
      }
    }

    public string DestinationFile
    {
      get
      {
        return _FileName;
      }
    }

    #endregion Properties




    #region Ereignisse
    void OnDownloadProgress(WebDownload.DownloadState downloadState, long currentBytes, long totalBytes)
    {
      if (_DownloadProgress != null)
        _DownloadProgress(downloadState, currentBytes, totalBytes);
    }


    void OnDownloadEnd(Stream destStream, bool IsCancelAsync)
    {
      // The stream is closed before the end callback is forwarded, so downstream handlers receive
      // a stream that is already closed.
      destStream.Close();

      if (_DownloadEnd != null)
        _DownloadEnd(destStream, IsCancelAsync);
    }


    void OnDownloadError(string Message)
    {
      if (_DownloadError != null)
        _DownloadError(Message);
    }

    #endregion




    #region Instantiating

    string _Url = "";
    string _FileName = "";

    public SingleWebLoader()
    {
    }


    public SingleWebLoader(string Url, string DestinationFile, 
                          WebDownload.DownloadProgress DownloadProgress, 
                          WebDownload.DownloadEnd DownloadEnd, 
                          WebDownload.DownloadError DownloadError)
    {

      Init(Url, DestinationFile, DownloadProgress, DownloadEnd, DownloadError);
    }


    void Init(string Url, string DestinationFile, 
              WebDownload.DownloadProgress DownloadProgress, 
              WebDownload.DownloadEnd DownloadEnd, 
              WebDownload.DownloadError DownloadError)
    {
      _Url                = Url;
      _FileName           = DestinationFile;

      _DownloadProgress   = DownloadProgress;
      _DownloadEnd        = DownloadEnd;
      _DownloadError      = DownloadError;
    }


    bool BuildDownloadStream()
    {
      _DownloadStream = null;

      try
      {
        // FileMode.Create replaces any existing file at the destination or creates a new one.
        _DownloadStream = new FileStream(_FileName, FileMode.Create, FileAccess.Write);
      }
      catch (Exception e)
      {
        // Failure to open the file is reported through the error callback, and false is returned,
        // so no download starts.
        OnDownloadError(e.Message);
        try
        {
          _DownloadStream.Close();
        }
        catch
        {
        }

        return false;
      }

      return true;
    }


    #endregion Instantiating






    #region Methods

    public bool CheckConnection()
    {
      // Each check uses a fresh WebDownload against the stored URL.
      WebDownload Down = new WebDownload();

      return Down.CheckConnection(_Url);
    }


    public bool DownloadAsync()
    {
      // The destination file must be opened before the transfer starts, because WebDownload writes
      // into this stream.
      if (BuildDownloadStream() == false)
        return false;

      try
      {
        WebDownload Down                        = new WebDownload();

        Down.DownloadAsync(_Url,
                          _DownloadStream,
                          1024,
                          new WebDownload.DownloadProgress(OnDownloadProgress),
                          new WebDownload.DownloadEnd(OnDownloadEnd),
                          new WebDownload.DownloadError(OnDownloadError)
                          );

        // True means the asynchronous transfer was started. An exception thrown while starting it
        // is routed to the error callback, and false is returned.
        return true;
      }
      catch (Exception E)
      {
        OnDownloadError(E.Message);
        return false;
      }
    }


    public bool DownloadAsync(string CmdLine)
    {
      if (BuildDownloadStream() == false)
        return false;

      try
      {
        WebDownload Down = new WebDownload();

        Down.DownloadAsync(_Url,
                            _DownloadStream,
                            1024,
                            new WebDownload.DownloadProgress(OnDownloadProgress),
                            new WebDownload.DownloadEnd(OnDownloadEnd),
                            new WebDownload.DownloadError(OnDownloadError)
                          );

        return true;
      }
      catch (Exception E)
      {
        OnDownloadError(E.Message);
        return false;
      }
    }

    #endregion Methods


  }


  #endregion

}
