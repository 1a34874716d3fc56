/*
 * Fetches a tool-list XML file and per-tool files from a base URL into local folders. WebLoader
 * owns a WebLoaderConfig for the list file and a WebLoaderPluginList for the tools.
 * DownloadToolsList starts the list download asynchronously, then blocks the caller until the end
 * or error callback has set a flag, and finally parses the downloaded file into a LocalSource.
 * CheckConnections probes each listed tool's URL and marks unreachable tools as faulty. Each
 * WebLoaderPlugin wraps a WebLoaderFile, which downloads Url/Name/FileName into DownloadDir\Name
 * through SingleWebLoader and re-raises its progress, end and error callbacks as events. A logging
 * delegate set on WebLoader is passed down to the config, its loader and its local source.
 */
using System;
using System.IO;
using System.Threading;

namespace melleria.DownloadTool
{
    /// <summary>
    /// Class = WebLoader
    /// </summary>
    internal class WebLoader : IDisposable
    {
        /// <summary>
        /// Starts non-signaled. The pool thread sets it once the list download has ended or failed,
        /// and Download_ExternalToolsList waits on it.
        /// </summary>
        private AutoResetEvent _AutoEventWebLoaderConfig;

        private string _Url = "";

        private DirectoryInfo _TempDir = null;

        private DirectoryInfo _DownloadDir = null;

        private WebLoaderConfig _WebLoaderConfig = null;

        /// <summary>
        /// Set by the DownloadEnd handler, reset before each download, and polled from another
        /// thread.
        /// </summary>
        private bool _IsDownload = false;

        /// <summary>
        /// Set by the DownloadError handler. It also ends the wait, but makes the download count as
        /// failed.
        /// </summary>
        private bool _HasDownloadError = false;

        private WebLoaderPluginList _WebLoaderPluginList = null;

        #region Construction / Destruction    ---------------------------

        /// <summary>
        /// Ctor des Objektes. 
        /// </summary>
        public WebLoader(string StartupPath, string Url, DirectoryInfo DownloadDir, DirectoryInfo TempDir)
        {
            Init(StartupPath, Url, DownloadDir, TempDir);
        }

        #endregion

        #region Public Methods    -----------------------------------------
        /// <summary>
        /// Methode initialisiert das Objekt
        /// downloadDir = TempPath/downloads
        /// tempDir     = TempPath/temp
        /// </summary>
        private void Init(string StartupPath, string Url, DirectoryInfo DownloadDir, DirectoryInfo TempDir)
        {
            // Returning early here leaves _WebLoaderConfig and _WebLoaderPluginList null.
            // DownloadToolsList, CheckConnections and the Logging setter all use them, so
            // StartupPath must name an existing directory. The path itself is only checked, never
            // stored.
            if (String.IsNullOrEmpty(StartupPath))
                return;

            if (!Directory.Exists(StartupPath))
                return;

            // New DirectoryInfo objects are built from the full paths, so both directory arguments
            // must be non-null.
            _DownloadDir = new DirectoryInfo(DownloadDir.FullName);
            _TempDir = new DirectoryInfo(TempDir.FullName);

            _Url = Url;
            InitWebLoaderConfig();
            InitWebLoaderPluginList();
        }
        #endregion



        public string Url
        {
            get { return _Url; }
        }

        public DirectoryInfo TempDir
        {
            get { return _TempDir; }
        }

        public DirectoryInfo DownloadDir
        {
            get { return _DownloadDir; }
        }
        #region private Methods   ---------------------------------------








        /// <summary>
        /// l?scht alle Unterverzeichnise
        /// </summary>
        private void DeleteSubDir(DirectoryInfo Parent)
        {
            // Recursively deletes every subfolder and deletes the top-level files, but keeps
            // Parent itself.
            foreach (DirectoryInfo dir in Parent.GetDirectories())
            {
                dir.Delete(true);  //DLL-Datein werden mit gel?scht!
            }
            foreach (FileInfo file in Parent.GetFiles())
            {
                file.Delete();
            }
        }
        /// <summary>
        /// Diese Methode stellt sicher, dass der angegebene Ordner gesaubert wird.
        /// Dabei wird der ParentPath ignoriert, wenn dieser nicht vorhanden ist.
        /// </summary>
        private DirectoryInfo MakeACleanDir(string ParentPath, string DirName)
        {
            // Creates the folder, including missing parents, if it is absent; otherwise empties
            // it. For example, ParentPath "C:\t" and DirName "temp" always give back an empty
            // C:\t\temp.
            DirectoryInfo dir = new DirectoryInfo(Path.Combine(ParentPath, DirName));
            if (!dir.Exists)
            {
                dir.Create(); //mit Zwischenverzeichis
            }
            else
            {
                DeleteSubDir(dir);
            }
            return dir;
        }

        /// <summary>
        /// L?dt die Datei der Tool-Liste vom Web
        /// </summary>
        public bool DownloadToolsList()
        {
            OnLogging("--> WebLoader.DownloadToolsList()");
            OnLogging("----> start ");

            // Returns false if the list download raised an error. Otherwise the result depends
            // only on whether the saved file can be loaded.
            if (Download_ExternalToolsList())
            {
                var result = _WebLoaderConfig.ParseConfigFile();
                OnLogging("----> end ");
                return result;
            }

            OnLogging("----> end ");
            return false;
        }

        public void CheckConnections()
        {

            // Works on the tools that LocalSource has loaded, so it only has something to check
            // after a successful DownloadToolsList.
            _WebLoaderConfig.CheckConnections();



        }

        private void BuildPluginList()
        {

        }
        #endregion

        #region WebLoaderConfig
        /// <summary>
        /// EigenSchaft
        /// </summary>
        public WebLoaderConfig WebLoaderConfig
        {
            get { return _WebLoaderConfig; }
        }

        /// <summary>
        /// Stellt sicher, dass dieser existiert
        /// </summary>
        private void InitWebLoaderConfig()
        {
            // The handlers are attached once, here. Every later call to Download reports through
            // the same two flags.
            _WebLoaderConfig = new WebLoaderConfig(_Url, _DownloadDir);
            _WebLoaderConfig.DownloadEnd += new EventHandler<DownloadEndProgressArgs>(_WebLoaderConfig_DownloadEnd);
            _WebLoaderConfig.DownloadError += new ErrorEventHandler(_WebLoaderConfig_DownloadError);

            _AutoEventWebLoaderConfig = new AutoResetEvent(false);
        }

        /// <summary>
        /// L?dt Os_EternalTools.xml herunter und wartet auf clbWebLoaderConfig
        /// </summary>
        private bool Download_ExternalToolsList()
        {
            OnLogging("--> WebLoader.Download_ExternalToolsList()");
            OnLogging("----> start ");
            // Both flags stay true after a previous download, so they must be cleared before
            // starting again, or the wait below would end at once.
            _IsDownload = false;
            _HasDownloadError = false;
            // DownloadAsync returns straight away. Completion is reported only through the
            // callbacks that raise DownloadEnd or DownloadError.
            _WebLoaderConfig.Download();
            #region Warte, bis der loader WebLoaderConfig fertig geworden ist
            // A pool thread polls the flags and signals the event, while the calling thread blocks
            // on it. WaitOne has no timeout, so this returns only after one of the two events has
            // been raised.
            ThreadPool.QueueUserWorkItem(new WaitCallback(WaitCallBackWebLoaderConfig), _AutoEventWebLoaderConfig);
            _AutoEventWebLoaderConfig.WaitOne();
            #endregion
            OnLogging("----> end (IsDownload = "+_IsDownload+")");
            OnLogging("--> WebLoader.Download_ExternalToolsList()");
            // A download counts as done whenever DownloadEnd was raised. The cancel flag in its
            // arguments is not looked at.
            if (_IsDownload) return true;
            return false;
        }

        /// <summary>
        /// Methode kehrt zur?ck, wenn der Thread beendet wurde
        /// </summary>
        private void _WebLoaderConfig_DownloadEnd(object sender, DownloadEndProgressArgs e )
        {
            // Runs on whatever thread SingleWebLoader uses to report the end. Only the flag is set
            // here, and the waiting thread picks it up.
            _IsDownload = true;
        }

        private void _WebLoaderConfig_DownloadError(object sender, ErrorEventArgs e)
        {
            _HasDownloadError = true;
        }

        /// <summary>
        /// Wartet, bis das Ereignis DownloadEnd eingetreten ist.
        /// </summary>
        private void WaitCallBackWebLoaderConfig(object state)
        {
            AutoResetEvent autoEvent = (AutoResetEvent)state;
            // Polls every 2 ms until either flag is set.
            while ((!_IsDownload)&&(!_HasDownloadError))
            {
                System.Threading.Thread.Sleep(2);
            }
            if (autoEvent != null)
                autoEvent.Set();
        }
        #endregion



        #region WebLoaderPluginList


        /// <summary>
        /// EigenSchaft
        /// </summary>
        public WebLoaderPluginList WebLoaderPlugins
        {
            get { return _WebLoaderPluginList; }
        }

        /// <summary>
        /// Stellt sicher, dass dieser existiert
        /// </summary>
        private void InitWebLoaderPluginList()
        {
            _WebLoaderPluginList = new WebLoaderPluginList(_Url, _DownloadDir);
        }
        #endregion







        #region Dispose    ----------------------------------------------
        /// <summary>
        /// Dispose member
        /// </summary>
        private bool _Disposed = false;

        /// <summary>
        /// take off, even if external fkt cannot call it...
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // The guard makes a second Dispose call do nothing. Only the event and the config
            // loader are released here.
            if (!this._Disposed)
            { // Check to see if Dispose has already been called.

                if (disposing)
                { // Dispose both managed and unmanaged resources

                    //clean up autoEvent
                    if (_AutoEventWebLoaderConfig != null)
                    {
                        _AutoEventWebLoaderConfig.Dispose();
                    }

                    //clean up _WebLoaderConfig
                    if (_WebLoaderConfig != null)
                    {
                        _WebLoaderConfig.Dispose();
                    }
                }
                _Disposed = true;
            }
        }

        /// <summary>
        /// Do not make this method virtual.
        /// A derived class should not be able to override this method.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion

        #region Events    -----------------------------------------------
        private Func<string,bool> _Logging = null;

        public Func<string, bool> Logging
        {
            // Forwards the delegate to the config and the plugin list, so both must already exist,
            // which needs a successful Init.
            set
            {
                _Logging = value;
                _WebLoaderConfig.Logging = value;
                _WebLoaderPluginList.Logging = value;
            }
            get
            {
                return _Logging;
            }
        }
        /// <summary>
        /// Returns true when no logger is set, otherwise whatever the logger returns.
        /// </summary>
        private bool OnLogging(string text)
        {
            if (_Logging == null)
            { return true; }
            return _Logging(text);
        }
        #endregion
    }
    /// <summary>
    /// Diese Klasse verwaltet alle Tools, die vom Web geladen werden sollen.
    /// </summary>
    internal class WebLoaderPluginList
    {
        #region Properties    -------------------------------------------   
        /// <summary>
        /// Name dieser Liste
        /// </summary>
        public string Name
        {
            get { return _Name; }
        }

        /// <summary>
        /// EigenSchaft
        /// </summary>
        public System.Collections.Generic.Dictionary<string, WebLoaderPlugin> PluginList
        {
            get { return _PluginList; }
        }
        #endregion
        #region EigenSchaften ----------------------------
        /// <summary>
        /// EigenSchaft
        /// </summary>
        public DirectoryInfo DownloadDir
        {
            get { return _DownloadDir; }
        }

        /// <summary>
        /// Source ist _Url
        /// </summary>
        public string SourceUrl
        {
            get { return _Url; }
        }

        /// <summary>
        /// Wenn die Liste leer ist, gibt true
        /// </summary>
        public bool IsEmpty
        {
            get { return (_PluginList.Count == 0); }
        }

        #endregion
        #region Var  --------------------------------------

        private string _Name = "WebLoaderPluginList";

        /// <summary>
        /// Keyed by tool Name, so there is at most one plugin for each name.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, WebLoaderPlugin> _PluginList = new System.Collections.Generic.Dictionary<string, WebLoaderPlugin>();

        /// <summary>
        /// Der DownloadPfad _CompleteFileName = _DownloadUrl + _FileName 
        /// </summary>
        private DirectoryInfo _DownloadDir = null;

        private string _Url = "";

        #endregion
        #region Construction / Destruction    ---------------------------

        public WebLoaderPluginList()
        {
            //Leer für den Designer
        }

        public WebLoaderPluginList(string Url, DirectoryInfo DownloadDir)
        {
            Init(Url, DownloadDir);
        }
        #endregion

        #region Public Methods    -----------------------------------------

        private void Init(string Url, DirectoryInfo DownloadDir)
        {
            _Url = Url;
            _DownloadDir = DownloadDir;
        }


        public void AddDownLoad(ExternalTools Tools)
        {
            // An empty tool collection adds nothing.
            if (!Tools.IsNotEmpty)
                return;

            foreach (ExternalTool downTool in Tools.Children.Values)
            {
                // Names already present are skipped and the first plugin is kept, so calling this
                // again only adds new tools. Every plugin shares this list's base URL and download
                // folder.
                if (!_PluginList.ContainsKey(downTool.Name))
                {
                    WebLoaderPlugin pg = new WebLoaderPlugin(_Url, _DownloadDir, downTool);
                    _PluginList.Add(downTool.Name, pg);
                }
            }
        }
        public void Download()
        {
            // Only starts the downloads. Each plugin clears its own folder and returns as soon as
            // its asynchronous download has begun. Plugins rejected by the path check return
            // false, and that result is ignored.
            foreach (WebLoaderPlugin wPlugin in _PluginList.Values)
            {
                wPlugin.Download();
            }
        }

        #endregion

        #region Events    -----------------------------------------------
        private Func<string, bool> _Logging = null;

        public Func<string, bool> Logging
        {
            set
            {
                _Logging = value;
            }
            get
            {
                return _Logging;
            }
        }
        private bool OnLogging(string text)
        {
            if (_Logging == null)
            { return true; }
            return _Logging(text);
        }
        #endregion
    }

    /// <summary>
    /// Diese Klasse handelt die einzelnen Tool-Plugins.
    /// </summary>
    internal class WebLoaderPlugin : IDisposable
    {
        #region Eigenschaften ----------------------------
        /// <summary>
        /// Name des Tools
        /// </summary>
        public string Name
        {
            get { return _Name; }
        }

        /// <summary>
        /// Dateiname der zip-Datei
        /// </summary>
        public string FileName
        {
            get { return _FileName; }
        }

        /// <summary>
        /// DownloadPath
        /// </summary>
        public DirectoryInfo DownloadDir
        {
            get { return _DownloadDir; }
        }

        public string Url
        {
            get { return _Url; }
        }
        public bool HasDownLoaded
        {
            get { return _HasFileDownLoaded; }
        }
        public bool HasDownLoadError
        {
            // The OR of the two error flags. On bools, | gives the same result as || here.
            get { return _HasZipDownLoadError | _HasConfigDownLoadError; }
        }
        public ExternalTool ExternalTool
        {
            get { return _ExternalTool; }
        }
        public object Tag
        {
            get { return _Tag; }
            set
            {
                _Tag = value;
            }
        }
        #endregion

        #region Var  --------------------------------------

        private string _Name = "";

        private string _FileName = "";

        private DirectoryInfo _DownloadDir = null;

        private string _Url = "";

        private bool _HasFileDownLoaded = false;

        private bool _HasZipDownLoadError = false;

        private bool _HasConfigDownLoadError = false;

        private ExternalTool _ExternalTool = null;

        private object _Tag = null;

        private WebLoaderFile _FileDownLoader = null;
        #endregion
        #region Event ----------------------------------------

        /// <summary>
        /// Download Progress
        /// </summary>
        public event DownLoadProgressEventHandler DownLoadProgress = null;

        /// <summary>
        /// Ereignis, das zurueckkehrt, wenn der Download beendet wurde DownLoadZipFile
        /// </summary>
        public event EventHandler<DownloadEndProgressArgs> DownloadEnd = null;

        /// <summary>
        /// Download-Error
        /// </summary>
        public event ErrorEventHandler DownloadError = null;

        #endregion

        #region Construction / Destruction    ---------------------------

        public WebLoaderPlugin()
        {
            //gibt es derzeit nicht.
        }

        public WebLoaderPlugin(string Url, DirectoryInfo DownloadDir, ExternalTool Tool)
        {
            Init(Url, DownloadDir, Tool);
        }
        #endregion

        #region Public Methods    -----------------------------------------

        private void Init(string Url, DirectoryInfo DownloadDir, ExternalTool Tool)
        {
            // For example, Url "U", Name "A" and FileName "a.zip" give _Url "U/A" and the folder
            // DownloadDir\A. The file is later fetched from "U/A/a.zip" into DownloadDir\A\a.zip.
            _Name = Tool.Name;
            _FileName = Tool.FileName;
            _Url = Url + "/" + _Name;
            _Tag = Tool.Tag;
            _DownloadDir = new DirectoryInfo(DownloadDir.FullName + "\\" + _Name);

            // The loader is created only if the tool folder lies strictly inside DownloadDir and
            // the file lies strictly inside the tool folder. A Name of ".." or a FileName like
            // "..\x" fails this check, leaving _FileDownLoader null, so Download returns false.
            if (IsWithin(DownloadDir.FullName, _DownloadDir.FullName)
                && IsWithin(_DownloadDir.FullName, _DownloadDir.FullName + "\\" + _FileName))
            {
                _FileDownLoader = new WebLoaderFile(_FileName, _Url, _DownloadDir);
                _FileDownLoader.DownloadEnd += new EventHandler<DownloadEndProgressArgs>(OnDownloadEndFile);
                _FileDownLoader.DownloadError += new ErrorEventHandler(OnDownloadErrorFile);
                _FileDownLoader.DownLoadProgress += new DownLoadProgressEventHandler(OnDownloadProgressFile);
            }

            // Set whether or not a file loader was created.
            _ExternalTool = Tool;
        }

        /// <summary>
        /// Both paths are normalized, and the base gets exactly one trailing separator, so "C:\dl"
        /// does not match "C:\dl2\x". The target must also be longer than the base, so the base
        /// folder itself is not "within". Case is ignored. Paths that GetFullPath rejects give
        /// false.
        /// </summary>
        private static bool IsWithin(string BaseDir, string FullPath)
        {
            try
            {
                string basePath = Path.GetFullPath(BaseDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                string target = Path.GetFullPath(FullPath);
                return target.Length > basePath.Length && target.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        private void OnDownloadProgressFile(object sender, DownLoadProgressArgs e)
        {
            if (DownLoadProgress != null)
            { DownLoadProgress(sender, e); }
        }

        /// <summary>
        /// The flag is set before the event is forwarded. The sender stays the WebLoaderFile, not
        /// this plugin.
        /// </summary>
        private void OnDownloadEndFile(object sender, DownloadEndProgressArgs e)
        {
            _HasFileDownLoaded = true;
            if (DownloadEnd != null)
            { DownloadEnd(sender, e); }
        }

        /// <summary>
        /// Only the zip flag is set here, and the error is forwarded with the original sender.
        /// </summary>
        private void OnDownloadErrorFile(object sender, ErrorEventArgs e)
        {
            _HasZipDownLoadError = true;
            if (DownloadError != null)
            { DownloadError(sender, e); }
        }


        /// <summary>
        /// Deletes the tool folder with everything in it, recreates it, hands Tag to the file
        /// loader so it comes back in DownloadEndProgressArgs, and starts the asynchronous
        /// download. True means the download started, not that it finished.
        /// </summary>
        public bool Download()
        {
            if (_FileDownLoader == null)
                return false;

            if (_DownloadDir.Exists)
            {
                _DownloadDir.Delete(true);//l?schen aller files und ordner
            }
            _DownloadDir.Create();

            if (_FileDownLoader != null)
            {
                _FileDownLoader.Tag = _Tag;
                _FileDownLoader.Download();
                return true;
            }
            return false;

        }

        public void CancelAsync()
        {
            if (_FileDownLoader != null)
            {
                _FileDownLoader.CancelAsync();    
            }

        }
        #endregion

        #region Dispose    ----------------------------------------------
        /// <summary>
        /// Dispose member
        /// </summary>
        private bool _Disposed = false;

        /// <summary>
        /// False when no file loader exists, for example after the path check failed.
        /// </summary>
        public bool IsBusy 
        {
            get 
            {
                if (_FileDownLoader == null)
                    return false;
                return _FileDownLoader.IsBusy;
            }
        }
        /// <summary>
        /// take off, even if external fkt cannot call it...
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this._Disposed)
            { // Check to see if Dispose has already been called.

                if (disposing)
                { // Dispose both managed and unmanaged resources

                    //clean up _WebLoaderConfigFile
                    if (_FileDownLoader != null)
                    {
                        _FileDownLoader.Dispose();
                    }
                }
                _Disposed = true;
            }
        }

        /// <summary>
        /// Do not make this method virtual.
        /// A derived class should not be able to override this method.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }


    /// <summary>
    /// Klasse für die Verwaltung aller Tools.
    /// </summary>
    internal class WebLoaderConfig : IDisposable
    {
        #region Eigenschaften ----------------------------
        /// <summary>
        /// EigenSchaft
        /// </summary>
        public LocalSource Source
        {
            get { return _LocalDataSource; }
        }

        /// <summary>
        /// Dateiname der zip-Datei
        /// </summary>
        public string FileName
        {
            get { return _FileName; }
        }

        /// <summary>
        /// EigenSchaft
        /// </summary>
        public string RootUrl
        {
            get { return _RootUrl; }
        }
        /// <summary>
        /// UrlOrt
        /// </summary>
        public string Url
        {
            get { return _Url; }
        }

        /// <summary>
        /// DownloadPath/_FileName
        /// </summary>
        public DirectoryInfo DownloadDir
        {
            get { return _DownloadDir; }
        }
        #endregion

        #region Var  --------------------------------------
        private LocalSource _LocalDataSource = new LocalSource();

        /// <summary>
        /// Fixed name of the list file, used both in the remote URL and as the local file name.
        /// </summary>
        private string _FileName = "Os_ExternalTools.xml";

        private string _RootUrl = "";

        private string _Url = "";

        /// <summary>
        /// Der DownloadPfad _CompleteFileName = _DownloadUrl + _FileName 
        /// </summary>
        private DirectoryInfo _DownloadDir = null;

        private SingleWebLoader _WebLoader = null;

        #endregion
        #region Event ----------------------------------------

        /// <summary>
        /// Prozent
        /// </summary>
        private void OnDownloadProgress(WebDownload.DownloadState downloadState, long currentBytes, long totalBytes)
        {
            if (_DownloadProgress != null)
            {
                _DownloadProgress(downloadState, currentBytes, totalBytes);
            }
        }

        private WebDownload.DownloadProgress _DownloadProgress = null;

        /// <summary>
        /// Ereignis, das zurueckkehrt, wenn der Download beendet wurde DownLoadZipFile
        /// </summary>
        public event EventHandler<DownloadEndProgressArgs> DownloadEnd = null;

        /// <summary>
        /// Download-Error
        /// </summary>
        public event ErrorEventHandler DownloadError = null;

        /// <summary>
        /// The stream is not used. The event carries the cancel flag and a null tag, with this
        /// object as sender.
        /// </summary>
        private void OnDownloadEnd(Stream destStream, bool IsCancelAsync)
        {
            if (DownloadEnd != null)
                DownloadEnd(this, new DownloadEndProgressArgs(IsCancelAsync,null));
        }

        /// <summary>
        /// The message is wrapped in an Exception because ErrorEventArgs carries an exception.
        /// </summary>
        private void OnDownloadError(string Message)
        {
            if (DownloadError != null)
                DownloadError(this, new ErrorEventArgs(new Exception(Message)));
        }
        #endregion

        #region Construction / Destruction    ---------------------------

        public WebLoaderConfig()
        {
            //gibt es derzeit nicht.
        }

        public WebLoaderConfig(string Url, DirectoryInfo DownloadDir)
        {
            Init(Url, DownloadDir);
        }
        #endregion

        #region Public Methods    -----------------------------------------

        /// <summary>
        /// For example, Url "U" gives RootUrl "U", the download URL "U/Os_ExternalTools.xml" and
        /// the local file DownloadDir\Os_ExternalTools.xml.
        /// </summary>
        private void Init(string Url, DirectoryInfo DownloadDir)
        {
            _RootUrl = Url;
            _Url = Url + "/" + _FileName;
            _DownloadDir = DownloadDir;
            String strCompleteFilname = _DownloadDir.FullName + "\\" + _FileName;
            _WebLoader = new SingleWebLoader(_Url, strCompleteFilname, 
                OnDownloadProgress, OnDownloadEnd, OnDownloadError);
        }

        public void Download()
        {
            if (_WebLoader != null)
            {
                _WebLoader.DownloadAsync();
            }
        }

        /// <summary>
        /// A missing file or any exception gives false. Otherwise the result is whatever
        /// LocalSource.LoadConfigFile returns.
        /// </summary>
        public bool ParseConfigFile()
        {
            OnLogging("--> WebLoaderConfig.ParseConfigFile()");
            try
            {
                FileInfo finfo = new FileInfo(Path.Combine(_DownloadDir.FullName, _FileName));
                OnLogging("----> finfo = " + finfo.FullName);

                if (finfo.Exists)
                {
                    return _LocalDataSource.LoadConfigFile(finfo);
                }
                
                return false;
            }
            catch
            {
                return false;
            }
        }

        public void CheckConnections()
        {
            // For each tool in each group, the URL RootUrl/Name/FileName is probed by a loader
            // with no local file and no callbacks. A failed probe marks the tool as faulty. A
            // successful probe leaves the tool's state unchanged, and each probe loader is
            // disposed afterwards.
            foreach (ToolGroup group in _LocalDataSource.ToolList.List.Values)
            {
                foreach (Tool ssc in group.List.Values)
                {
                    var strFile = ssc.FileName;
                    var strPath = ssc.Name;
                    String strCompleteFilname = _RootUrl + "/" + strPath + "/" + strFile;
                    SingleWebLoader checkLoader = new SingleWebLoader(strCompleteFilname, "",
                   null, null, null);
                    if (!checkLoader.CheckConnection())
                    {
                        ssc.SetToFaulty(true);
                    }
                    checkLoader.Dispose();
                }
            }  
        }
        #endregion



        #region Dispose    ----------------------------------------------
        /// <summary>
        /// Dispose member
        /// </summary>
        private bool _Disposed = false;

        /// <summary>
        /// take off, even if external fkt cannot call it...
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this._Disposed)
            { // Check to see if Dispose has already been called.

                if (disposing)
                { // Dispose both managed and unmanaged resources

                    //clean up _WebLoaderConfigFile
                    if (_WebLoader != null)
                    {
                        _WebLoader.Dispose();
                    }
                }
                _Disposed = true;
            }
        }

        /// <summary>
        /// Do not make this method virtual.
        /// A derived class should not be able to override this method.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion



        #region Events    -----------------------------------------------
        private Func<string, bool> _Logging = null;

        public Func<string, bool> Logging
        {
            // Passes the delegate on to the SingleWebLoader and the LocalSource. _WebLoader exists
            // only after the two-argument constructor.
            set
            {
                _Logging = value;
                _WebLoader.Logging = _Logging;
                _LocalDataSource.Logging = _Logging;
            }
            get
            {
                return _Logging;
            }
        }
        /// <summary>
        /// Reads through the property, so it sees the same delegate the setter stored.
        /// </summary>
        private bool OnLogging(string text)
        {
            if (Logging == null)
            { return true; }
            return Logging(text);
        }
        #endregion
    }

    /// <summary>
    /// Klasse fuer den Download einer einzelnen Datei.
    /// </summary>
    internal class WebLoaderFile : IDisposable
    {
        #region Eigenschaften ----------------------------
        /// <summary>
        /// Dateiname der zip-Datei
        /// </summary>
        public string FileName
        {
            get { return _FileName; }
        }
        /// <summary>
        /// UrlOrt
        /// </summary>
        public string Url
        {
            get { return _Url; }
        }

        /// <summary>
        /// DownloadPath/_FileName
        /// </summary>
        public DirectoryInfo DownloadDir
        {
            get { return _DownloadDir; }
        }

        public object Tag
        {
            get { return _Tag; }
            set
            {
                _Tag = value;
            }
        }

        /// <summary>
        /// False when no loader was created, as with the parameterless constructor.
        /// </summary>
        public bool IsBusy
        {
            get 
            {
                if (_WebLoader == null)
                    return false;
                return _WebLoader.IsBusy;
            }
        }

        #endregion
        #region Var  --------------------------------------

        private string _FileName = "";
        private string _Url = "";

        /// <summary>
        /// Der DownloadPfad _CompleteFileName = _DownloadUrl + _FileName 
        /// </summary>
        private DirectoryInfo _DownloadDir = null;

        private SingleWebLoader _WebLoader = null;
        
        private object _Tag = null;
        #endregion
        #region Event ----------------------------------------

        /// <summary>
        /// Download Progress
        /// </summary>
        public event DownLoadProgressEventHandler DownLoadProgress = null;

        /// <summary>
        /// Prozent
        /// </summary>
        private void OnDownloadProgress(WebDownload.DownloadState downloadState, long currentBytes, long totalBytes)
        {
            if (DownLoadProgress != null)
            {
                DownLoadProgress(this, new DownLoadProgressArgs(downloadState, currentBytes, totalBytes));
            }
        }

        /// <summary>
        /// Ereignis, das zurueckkehrt, wenn der Download beendet wurde DownLoadZipFile
        /// </summary>
        public event EventHandler<DownloadEndProgressArgs> DownloadEnd = null;

        /// <summary>
        /// Download-Error
        /// </summary>
        public event ErrorEventHandler DownloadError = null;

        /// <summary>
        /// The Tag is sent back with the event so handlers can tell which tool's file has finished.
        /// </summary>
        private void OnDownloadEnd(Stream destStream, bool IsCancelAsync)
        {
            if (DownloadEnd != null)
                DownloadEnd(this, new DownloadEndProgressArgs(IsCancelAsync,_Tag));
        }

        private void OnDownloadError(string Message)
        {
            if (DownloadError != null)
                DownloadError(this, new ErrorEventArgs(new Exception(Message)));
        }

        #endregion

        #region Construction / Destruction    ---------------------------

        public WebLoaderFile()
        {
            //Leer für den Designer.
        }

        public WebLoaderFile(string FileName, string Url, DirectoryInfo DownloadDir)
        {
            Init(FileName, Url, DownloadDir);
        }
        #endregion

        #region Init       --------------------

        /// <summary>
        /// For example, FileName "a.zip", Url "U/A" and folder D give the download URL "U/A/a.zip"
        /// and the local file D\a.zip.
        /// </summary>
        private void Init(string FileName, string Url, DirectoryInfo DownloadDir)
        {
            _FileName = FileName;
            _Url = Url + "/" + _FileName;
            _DownloadDir = DownloadDir;
            String strCompleteFilname = _DownloadDir.FullName + "\\" + _FileName;
            _WebLoader = new SingleWebLoader(_Url, strCompleteFilname,
                OnDownloadProgress, OnDownloadEnd, OnDownloadError);
        }
        #endregion
        #region Dispose    ----------------------------------------------
        /// <summary>
        /// Dispose member
        /// </summary>
        private bool _Disposed = false;

        /// <summary>
        /// take off, even if external fkt cannot call it...
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this._Disposed)
            { // Check to see if Dispose has already been called.

                if (disposing)
                { // Dispose both managed and unmanaged resources

                    //clean up _WebLoaderConfigFile
                    if (_WebLoader != null)
                    {
                        _WebLoader.Dispose();
                    }
                }
                _Disposed = true;
            }
        }

        /// <summary>
        /// Do not make this method virtual.
        /// A derived class should not be able to override this method.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        #endregion

        #region Public Methods    -----------------------------------------
        /// <summary>
        /// Gibt true zurueck, wenn eine Connection moeglich ist.
        /// </summary>
        public bool CheckConnection()
        {
            // Needs the loader built by the three-argument constructor.
            return _WebLoader.CheckConnection();
        }

        public void Download()
        {
            if (_WebLoader != null)
            {
                _WebLoader.DownloadAsync();
            }
        }

        /// <summary>
        /// Passes the cancel on to the running loader, if there is one.
        /// </summary>
        public void CancelAsync()
        {
            if (_WebLoader != null)
            {
                _WebLoader.CancelAsync();
            }

        }
        #endregion

    }
}
