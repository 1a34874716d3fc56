/*
 * Runs a chained, event-driven update of local configuration files from downloaded data, with
 * progress shown in three tree views. The constructor checks the command line, sends a window
 * message to processes named like the caller, prepares local folders and target lists, loads a
 * config file and starts the first download. Each DownloadEnd event moves _State on by one step
 * and calls StateMashine, which loads the file and starts the next download. Update entries are
 * pushed onto a stack; each popped entry is downloaded, hash-checked, unzipped and compared with
 * its local target, and a worker thread copies the differences before its end event pops the next
 * entry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using melleria.Tools;


namespace melleria.Update
{
    public class frmMain : Form
    {
        /// <summary>
        /// Name of the monitor target list file. It is joined to _MonitorParameterRelativPath in
        /// BuildAndCheckTargetInfoList and the GetTargetFileList methods, and it is the file picked
        /// from the unzipped monitor download.
        /// </summary>
        private const string _FileOs100MonitorName = "Os100Monitor.xml";
        /// <summary>
        /// Starts with a backslash, so it is appended straight to a directory FullName. For
        /// example, C:\App becomes C:\App\Monitoring\Monitor.
        /// </summary>
        private const string _MonitorParameterRelativPath = "\\Monitoring\\Monitor";
        /// <summary>
        /// Filled by LoadConfigFile from the directory of this executable in the constructor, then
        /// handed to _GetUpdateUrl.SetDownLoadInformation.
        /// </summary>
        private OsUpdate _OsUpdateFile = new OsUpdate();
        /// <summary>
        /// Describes the first download. After the download ends, StateMashine reloads it from the
        /// downloaded file and uses it to set up _OsUpdateInfoDownloadData.
        /// </summary>
        private GetUpdateUrl _GetUpdateUrl = new GetUpdateUrl();
        /// <summary>
        /// Describes the second download, the update information file, which fills
        /// _OsUpdateInformation.
        /// </summary>
        private OsUpdateInfoDownloadData _OsUpdateInfoDownloadData = new OsUpdateInfoDownloadData();
        /// <summary>
        /// Stays null until the constructor parses the arguments. LoggingAddNode, Restart and the
        /// logging handlers read it, so none of them may run before that point.
        /// </summary>
        private melleria.Tools.CmdLineParser _CmdLineParser = null;
        private melleria.Tools.AdminTools _AdminTools = new Tools.AdminTools();
        private FileInfo _ApplicationFileInfo = null;
        /// <summary>
        /// Holds the unzipped download as SourceConfig, the local list as TargetConfig, and the
        /// MonitorParameterFileUpdateData that the worker thread runs.
        /// </summary>
        private OsMonitorParameterUpdateHandler _OsMonitorParameterUpdateHandler = new OsMonitorParameterUpdateHandler();
        /// <summary>
        /// Set by BuildMonitorTargetListFileInfo even when the file does not exist, so
        /// InitTargetMonitor can save a new, empty list at that path.
        /// </summary>
        private FileInfo _FileInfoMonitorParameterTarget = null;
      
        private const string _FileOs100FreeParameterName = "OsFreeParameterFileList.xml";
        private const string _FreeParameterRelativPath = "\\_intern\\OsFreeParameter";
        /// <summary>
        /// Same role as the monitor handler, for the free parameter lists under
        /// _intern\OsFreeParameter.
        /// </summary>
        private OsFreeParameterUpdateHandler _OsFreeParameterUpdateHandler = new OsFreeParameterUpdateHandler();
        private FileInfo _FileInfoFreeParameterTarget = null;
        
        
        private const string _FileOs100BaseParameterName = "OsBaseParameterFileList.xml";
        private const string _BaseParameterRelativePath = "\\_intern\\OsBaseParameter";
        /// <summary>
        /// Same role as the monitor handler, for the base parameter lists under
        /// _intern\OsBaseParameter.
        /// </summary>
        private OsBaseParameterUpdateHandler _OsBaseParameterUpdateHandler = new OsBaseParameterUpdateHandler();
        private FileInfo _FileInfoBaseParameterTarget = null;

        private const string _FileOs100SpecialDataName = "OsSpecialDataFileList.xml";
        private const string _SpecialDataRelativePath = "";
        /// <summary>
        /// Same role as the monitor handler, for the special data list, which lies directly in the
        /// caller's directory.
        /// </summary>
        private OsSpecialDataUpdateHandler _OsSpecialDataUpdateHandler = new OsSpecialDataUpdateHandler();
        private FileInfo _FileInfoSpecialDataTarget = null;

        /// <summary>
        /// The current line of the Info tree. AddNewUserInfo replaces it, AddToCurrentUserInfo
        /// appends text to it and AddUserInfo adds children below it. AddUserInfo needs it set
        /// first.
        /// </summary>
        private TreeNode _InfoNode = null;
        private Color _DevelopmentForeColor = Color.Black;
        private Color _ErrorForeColor = Color.Red;
       
        /// <summary>
        /// Steps of the download chain, in order: Idle, GetUpdateUrl Downloading then Downloaded,
        /// OsUpdateInfoDownloadData Downloading then Downloaded, OsUpdate Downloading then
        /// Downloaded, TargetUpdating, TargetUpdated, then back to OsUpdate_Downloading for the
        /// next stack entry.
        /// </summary>
        public enum eAsyncUpdateState
        {
            /// <summary>
            /// Error is 0, so default(eAsyncUpdateState) is Error. The _State field is given eIdle
            /// explicitly.
            /// </summary>
            Error = 0,
            eIdle,
            eGetUpdateUrl_Downloading,
            eGetUpdateUrl_Downloaded,
            eOsUpdateInfoDownloadData_Downloading,
            eOsUpdateInfoDownloadData_Downloaded,
            eOsUpdate_InitDownloadingForNextEntry,
            eOsUpdate_Downloading,
            eOsUpdate_Downloaded,
            eOsUpdate_DownloadedEnd,
            eOsUpdate_TargetUpdating,
            eOsUpdate_TargetUpdated
        }

        /// <summary>
        /// Built from the caller path given on the command line. Its Directory is the root for all
        /// four target lists when running as administrator.
        /// </summary>
        private FileInfo _callerFileInfo = null;
        /// <summary>
        /// The Update folder under _Os100Verzeichnis. Downloads and unzipped data go here, and
        /// CleanUpUpdate empties it for non-admin users.
        /// </summary>
        private DirectoryInfo _os100UpdateDirectory = null;
        private OsUpdateInformation _OsUpdateInformation = new OsUpdateInformation();
        /// <summary>
        /// Root folder. For admins it is under CommonApplicationData, otherwise under MyDocuments.
        /// CleanUpUpdate deletes it recursively when running as admin.
        /// </summary>
        private DirectoryInfo _Os100Verzeichnis = null;
             
       
      
        

        private FileInfo _FileInfoMonitorTargetList = null;
        private DirectoryInfo _DirectoryInfoMonitorTargetList = null;

        private DirectoryInfo _DirectoryInfoFreeParameterTargetList = null;
        private DirectoryInfo _DirectoryInfoBaseParameterTargetList = null;
        private DirectoryInfo _DirectoryInfoSpecialDataTargetList = null;

        /// <summary>
        /// Only one downloader exists at a time. Each Init method replaces it and subscribes the
        /// four handlers, and DestroyOldWebDownload unsubscribes them and sets it to null.
        /// </summary>
        private WebLoaderFile _WebLoaderFile = null;
        /// <summary>
        /// Read by OnDownloadEnd and StateMashine to decide what a finished download or copy means.
        /// It must be set before each Download or thread Start.
        /// </summary>
        private eAsyncUpdateState _State = eAsyncUpdateState.eIdle;

        /// <summary>
        /// LIFO order: entries are popped in reverse of the order they were pushed from the
        /// dictionary values.
        /// </summary>
        private Stack<UpdateEntry> _UpdateWorkingList = new Stack<UpdateEntry>();
        /// <summary>
        /// The entry being downloaded or copied. UnzipCurrentWebUpdateData and the hash checks read
        /// it.
        /// </summary>
        private UpdateEntry _CurrentUpdateEntry = null;

        private TreeNode _SourceInfoNode = null;
        private TreeNode _UpdateInfoNode = null;

        /// <summary>
        /// Runs PerformUpdateTargetThread of the current handler. Its copy events arrive on this
        /// thread, not the UI thread.
        /// </summary>
        private Thread _UpdateTargetThread = null;

        private string _FullFileName_logfile = "";

        private System.ComponentModel.IContainer components = null;
        private MenuStrip menuStrip;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem exitToolStripMenuItem;
        private StatusStrip statusStrip;
        private ToolStrip toolStrip;
        private ToolStripSeparator toolStripSeparator15;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripButton toolStripButtonStopUpdating;
        private ToolStripButton btnExit;
        private ToolStripSeparator toolStripSeparator17;
        private SplitContainer splitContainer1;
        private SplitContainer splitContainer2;
        private SplitContainer splitContainer3;
        private GroupBox gbxSource;
        private TreeView tvwSource;
        private GroupBox gbrTarget;
        private TreeView tvwTarget;
        private TreeView tvwInfo;
        private GroupBox gbxInfo;
        private ToolStripButton btnRestartAsAdmin;
        private ImageList imageList;
        private ToolStripStatusLabel toolStripStatusLabelInfo;
        private ImageList imageList_24x23;
        private ImageList imageList_32x32;
        private ContextMenuStrip contextMenuStripLogging;
        private ToolStripMenuItem saveLoggingToolStripMenuItem;
        private SaveFileDialog saveFileDialog;

        /// <summary>
        /// Everything runs in order inside one try. An early return leaves the form open with only
        /// the messages, and no download is started.
        /// </summary>
        public frmMain()
        {
            try
            {

                InitializeComponent();
               

                // Panel1 holds the Source and Logging trees. It stays hidden unless InitLogging
                // shows it.
                splitContainer1.Panel1Collapsed = true;
                
                _ApplicationFileInfo = GetApplicationFileInfo();

                InitSourceInfoNode();
                // GetCommandLineArgs puts the executable path at index 0, so the logged list
                // always starts with it.
                string[] args = System.Environment.GetCommandLineArgs();
                _CmdLineParser =  new melleria.Tools.CmdLineParser(args);

                // Must run before the first LoggingAddNode for the logging pane and menu to exist.
                // LoggingAddNode itself only needs LoggingActive.
                if (_CmdLineParser.LoggingActive)
                {
                    InitLogging();
                }

                if(args != null)
                {
                    LoggingAddNode("cmd line args");
                    for(int i=0; i<args.Length;i++)
                    {
                        LoggingAddNode("--> " + i.ToString() + ". arg: " + args[i]);
                    }
                }
                else
                {
                    LoggingAddNode("--> no cmd line args");
                }

                // The admin check picks the code paths in many methods below: target folders,
                // cleanup, restart and which update entries are kept.
                if(_AdminTools.IsAdministrator())
                {
                    LoggingAddNode("Start with");
                    LoggingAddNode("--> admin right");
                }
                // Failed parsing ends the constructor. _InfoNode is created by hand here because
                // AddUserInfo adds children to it and nothing has set it yet.
                if (_CmdLineParser.ParsingSuccessfull == false)
                {
                    _InfoNode = new TreeNode("Warning");
                    _InfoNode.ForeColor = _DevelopmentForeColor;
                    tvwInfo.Nodes.Add(_InfoNode);

                    _InfoNode.ForeColor = Color.Red;
                    // The "not permitted" line is shown only when the parser reports no caller
                    // exit flag. The closing hint is shown in both cases.
                    if(_CmdLineParser.CallerExit == false)
                    {
                        AddUserInfo("Starting this tool directly is not permitted.",Color.Red);
                    }
                    
                    AddUserInfo("To close click on the >Exist< button please. ", Color.Red);
                    _InfoNode.Expand();
                    return;
                }
                
                AddNewUserInfo("Starting of the Update of the config files."); 
                
                // BuildAndCheckFileInfo returns true only if the caller file exists. The process
                // name is the file name without extension; for example, C:\App\Tool.exe gives
                // "Tool".
                if(BuildAndCheckFileInfo(_CmdLineParser.CallerFileInfo.FullName, ref _callerFileInfo)== true)
                {
                    string ProcessName = System.IO.Path.GetFileNameWithoutExtension(_callerFileInfo.FullName);
                    CloseProcessByName(ProcessName);
                }

                
                // NoData appears only when both the update folders and the monitor target list
                // fail. SourceExist and TargetExist both continue.
                if (InitFileAndDirectories() == eUpdateData.NoData)
                {
                  

                    AddNewUserInfo("Error: No Update Information. ", Color.Red);
                    AddNewUserInfo("Error: To close click on the >Exist< button please. ", Color.Red);

                 
                    return;
                }

                // The monitor list is prepared for every user. The free parameter, base parameter
                // and special data lists are prepared only with admin rights, which matches the
                // entries kept later in StateMashine.
                InitTargetMonitor();

                if(_AdminTools.IsAdministrator() == true)
                {
                    InitTargetFreeParameter();
                    InitTargetBaseParameter();
                    InitTargetSpecialData();
                }
               

                AddNewUserInfo("Load of config file:"); 
                // The config file is looked up in the directory of this executable, not the
                // caller's directory.
                if(_OsUpdateFile.LoadConfigFile(_ApplicationFileInfo.Directory) == false)
                {
                    AddToCurrentUserInfo(" failed", Color.Red);

                    AddNewUserInfo("--> Error: Config file could not load.", Color.Red);
                    AddNewUserInfo("--> Error: To close click on the >Exist< button please. ", Color.Red);

                 
                    return;
                }
                AddToCurrentUserInfo(" succesfull", Color.DarkGreen);
               
                // Fills _GetUpdateUrl from the loaded config, with _os100UpdateDirectory as the
                // download target.
                if(_GetUpdateUrl.SetDownLoadInformation(_OsUpdateFile, _os100UpdateDirectory) == false)
                {
                    AddNewUserInfo("--> Could not parse update informations. ", Color.Red);
                    AddNewUserInfo("--> To close click on the >Exist< button please. ", Color.Red);

              
                    return;
                }
                LoggingAddNode("UpdateDirectory");
                LoggingAddNode("--> path= " + _os100UpdateDirectory.FullName);
                // Creates _WebLoaderFile and hooks its events to this form before the first
                // Download.
                if (InitDownloadgetUpdateUrl(_GetUpdateUrl) == false)
                {
                    AddNewUserInfo("--> Error during building of downloader for configfile getUpdateUrl.xml", Color.Red);
                    AddNewUserInfo("--> To close click on the >Exist< button please. ", Color.Red);

                    return;
                }   
                
                
                AddNewUserInfo("Get Download Link: ", Color.Blue);

                LoggingAddNode("Download Link");
                LoggingAddNode("--> path="+ _GetUpdateUrl.SourceUriPath + "/" + _GetUpdateUrl.FileName);
                
                // The state is set before Download, because OnDownloadEnd acts only on the state
                // it finds. It must already read eGetUpdateUrl_Downloading when the end event
                // arrives.
                StateChange(eAsyncUpdateState.eGetUpdateUrl_Downloading);
                _WebLoaderFile.Download();
            }
            catch(Exception ex)
            {
                // Writes the exception to the Info tree line by line, then shows the same data
                // again in a message box.
                ErrorLog ErrorLog = new ErrorLog(ex);

                AddUserInfo("ERROR", Color.Red);
                AddUserInfo("ERROR: Source=" + ErrorLog.Source, Color.Red);
                AddUserInfo("ERROR: Type=" + ErrorLog.Type, Color.Red);
                AddUserInfo("ERROR: Message=" + ErrorLog.Message, Color.Red);
                AddUserInfo("ERROR: StackTrace", Color.Red);
                for (int i = 0; i < ErrorLog.Count; i++)
                {
                    AddUserInfo("ERROR: StackTrace - " + ErrorLog.Trace.Entries[i].EntryString, Color.Red);
                }
                AddUserInfo("ERROR: StackTrace", Color.Red);

                string testerror;
                testerror = "";
                testerror = "Type = " + ex.GetType().Name + "\n";
                testerror += "Source = " + ex.Source + "\n";
                testerror += "Message  = " + ex.Message + "\n";
                testerror += "StackTrace  = " + ex.StackTrace + "\n";
                System.Windows.Forms.MessageBox.Show(testerror,"Error",MessageBoxButtons.OK);
            }

        }

        /// <summary>
        /// Root node of the Source tree. AddEntryToSourceInfoNode hangs every kept update entry
        /// below it.
        /// </summary>
        private void InitSourceInfoNode()
        {
            _SourceInfoNode = tvwSource.Nodes.Add("Source Information");
        }

        /// <summary>
        /// Returns false only for null. When called off the UI thread, it re-invokes itself on the
        /// tree's thread through Invoke and returns that call's result.
        /// </summary>
        private bool AddEntryToSourceInfoNode(UpdateEntry NewEntry)
        {
            if (NewEntry == null)
                return false;

            if (tvwSource.InvokeRequired == true)
            {
                return (bool)(tvwSource.Invoke(new Func<UpdateEntry, bool>(AddEntryToSourceInfoNode), NewEntry));
            }

            // Entries needing admin rights get a bold dark-blue node with a tooltip. The child
            // lines are the same in both branches.
            if (NewEntry.NeedAdminRights == true)
            {
                // A new Font based on the tree's own font, used only for this node.
                Font BoldFont = new Font(tvwSource.Font, FontStyle.Bold);
                TreeNode EntryNode = BuildNewTreeNode("UpdateSource = " + NewEntry.Text, Color.DarkBlue, BoldFont);
                EntryNode.ToolTipText = "Admin right requried !!!";
                _SourceInfoNode.Nodes.Add(EntryNode);
                EntryNode.Nodes.Add("Name = " + NewEntry.Name);
                EntryNode.Nodes.Add("Key = " + NewEntry.Key);
                EntryNode.Nodes.Add("RelativePath = " + NewEntry.RelativePath);
                EntryNode.Nodes.Add("TargetFileName = " + NewEntry.TargetFileName);
                EntryNode.Nodes.Add("IsCompress = " + NewEntry.IsCompress.ToString());
                EntryNode.Nodes.Add("NeedAdminRights = " + NewEntry.NeedAdminRights.ToString());
                // Only web sources have a WebFileInfo, so the download details are shown only for
                // them.
                if (NewEntry.SourceType == UpdateEntry.eSourceType.IsWebSource)
                {
                    TreeNode DownloadNode = EntryNode.Nodes.Add("Download informations");
                    WebFileInfo DownloadInfo = NewEntry.WebFileInfo;
                    DownloadNode.Nodes.Add("Name = " + DownloadInfo.Name);
                    DownloadNode.Nodes.Add("Uri = " + DownloadInfo.UriString);
                    DownloadNode.Nodes.Add("Hash = " + DownloadInfo.hash_sha256);
                }
            }
            else
            {
                TreeNode EntryNode = _SourceInfoNode.Nodes.Add("UpdateSource = " + NewEntry.Text);
                EntryNode.Nodes.Add("Name = " + NewEntry.Name);
                EntryNode.Nodes.Add("Key = " + NewEntry.Key);
                EntryNode.Nodes.Add("RelativePath = " + NewEntry.RelativePath);
                EntryNode.Nodes.Add("TargetFileName = " + NewEntry.TargetFileName);
                EntryNode.Nodes.Add("IsCompress = " + NewEntry.IsCompress.ToString());
                EntryNode.Nodes.Add("NeedAdminRights = " + NewEntry.NeedAdminRights.ToString());
                if (NewEntry.SourceType == UpdateEntry.eSourceType.IsWebSource)
                {
                    TreeNode DownloadNode = EntryNode.Nodes.Add("Download informations");
                    WebFileInfo DownloadInfo = NewEntry.WebFileInfo;
                    DownloadNode.Nodes.Add("Name = " + DownloadInfo.Name);
                    DownloadNode.Nodes.Add("Uri = " + DownloadInfo.UriString);
                    DownloadNode.Nodes.Add("Hash = " + DownloadInfo.hash_sha256);
                }
            }
            return true;
        }

        /// <summary>
        /// A null font leaves NodeFont unset, so the node uses the tree's font.
        /// </summary>
        private TreeNode BuildNewTreeNode(string text, Color forecolor, Font font)
        {
            TreeNode NewNode = new TreeNode(text);
            NewNode.ForeColor = forecolor;
            if (font != null)
            {
                NewNode.NodeFont = font;
            }
            return NewNode;
        }

        /// <summary>
        /// Returns true and does nothing when logging is off, so callers need no check. It is
        /// marshalled to the UI thread like the other helpers, and empty text adds no node.
        /// </summary>
        private bool LoggingAddNode(string Text)
        {
            if (_CmdLineParser.LoggingActive == false)
                return true;

            if(tvwTarget.InvokeRequired == true)
            {
                return (bool)(tvwTarget.Invoke(new Func<string, bool>(LoggingAddNode), Text));
            }


            if (String.IsNullOrEmpty(Text) == false)
            {
                TreeNode NewUpdateNode = new TreeNode(Text);
                tvwTarget.Nodes.Add(NewUpdateNode);
            }
            return true;
        }

        /// <summary>
        /// The FileInfo is set even if the file is missing; only the return value tells whether it
        /// exists. As admin, caller dir C:\App gives C:\App\Monitoring\Monitor\Os100Monitor.xml;
        /// otherwise the path starts from MyDocuments plus the fixed subfolder.
        /// </summary>
        private bool BuildMonitorTargetListFileInfo(ref FileInfo MonitorTargetListFileInfo)
        {
            MonitorTargetListFileInfo = null;
            string pathname;

            if (_AdminTools.IsAdministrator() == true)
            {
                pathname = _callerFileInfo.Directory.FullName;
            }
            else
            {
                pathname = _AdminTools.EnvironmentInformation.SpecialFolder.MyDocuments + "\\Os100";
            }

           
            pathname = pathname + "\\Monitoring\\Monitor\\Os100Monitor.xml";
            MonitorTargetListFileInfo = new FileInfo(pathname);
            return MonitorTargetListFileInfo.Exists;
        }
       
        /// <summary>
        /// If the list exists, it is loaded. Otherwise the admin path creates the
        /// Monitoring\Monitor folders, and TargetConfig saves itself to the path and is reloaded
        /// from it. Returns false only when a Load fails.
        /// </summary>
        private bool InitTargetMonitor()
        {
         
            if (BuildMonitorTargetListFileInfo(ref _FileInfoMonitorParameterTarget) == true)
            {
                OsMonitorParameterInformation TargetConfig = _OsMonitorParameterUpdateHandler.TargetConfig;
                if (TargetConfig.Load(_FileInfoMonitorParameterTarget, eVerwendungsType.IsTarget) == false)
                    return false;
            }
            else
            {

                if(_AdminTools.IsAdministrator() == true)
                {
                    DirectoryInfo TargetRoot = _callerFileInfo.Directory;
                    // WithDataDelete is false here, so existing monitor folders keep their
                    // content.
                    AddSubDir(TargetRoot,  _MonitorParameterRelativPath,false);
                }
                else
                {
                    
                }

                

                OsMonitorParameterInformation TargetConfig = _OsMonitorParameterUpdateHandler.TargetConfig;
                TargetConfig.Save(_FileInfoMonitorParameterTarget);
                // A fresh FileInfo is made after Save because FileInfo caches what it last read
                // about the file, such as Exists.
                _FileInfoMonitorParameterTarget = new FileInfo(_FileInfoMonitorParameterTarget.FullName);
                if (TargetConfig.Load(_FileInfoMonitorParameterTarget, eVerwendungsType.IsTarget) == false)
                    return false;
            }

            return true;
        }

       

        /// <summary>
        /// Only admins get here. It creates _intern and then _intern\OsFreeParameter under the
        /// caller directory, loading or creating the list file there. The result of Load does not
        /// change the return value of true.
        /// </summary>
        private bool InitTargetFreeParameter()
        {
            if (_AdminTools.IsAdministrator() == false)
                return false;

            string pathname;
            pathname = _callerFileInfo.Directory.FullName;
            pathname = pathname + "\\_intern";
            DirectoryInfo TargetDir = new DirectoryInfo(pathname);
            if (TargetDir.Exists == false)
            {
                TargetDir.Create();
                // DirectoryInfo objects are rebuilt after Create so their cached Exists reflects
                // the new folder.
                TargetDir = new DirectoryInfo(pathname);
            }
            pathname = pathname + "\\OsFreeParameter";
            TargetDir = new DirectoryInfo(pathname);
            if (TargetDir.Exists == false)
            {
                TargetDir.Create();
                TargetDir = new DirectoryInfo(pathname);
            }

            // Remembers the folder that holds the free parameter list.
            _DirectoryInfoFreeParameterTargetList = new DirectoryInfo(TargetDir.FullName); // DirectoryTargetParameter

            if (BuildFreeParameterTargetListFileInfo(ref _FileInfoFreeParameterTarget) == true)
            {
                OsFreeParameterInformation TargetConfig = _OsFreeParameterUpdateHandler.TargetConfig;
                if (TargetConfig.Load(_FileInfoFreeParameterTarget, eVerwendungsType.IsTarget) == false)
                {

                }
            }
            else
            {
                OsFreeParameterInformation TargetConfig = _OsFreeParameterUpdateHandler.TargetConfig;
                TargetConfig.Save(_FileInfoFreeParameterTarget);
                _FileInfoFreeParameterTarget = new FileInfo(_FileInfoFreeParameterTarget.FullName);
                if (TargetConfig.Load(_FileInfoFreeParameterTarget, eVerwendungsType.IsTarget) == false)
                {

                }
            }

            return true;
        }
        /// <summary>
        /// For caller dir C:\App this gives
        /// C:\App\_intern\OsFreeParameter\OsFreeParameterFileList.xml. The FileInfo is set even
        /// when false is returned.
        /// </summary>
        private bool BuildFreeParameterTargetListFileInfo(ref FileInfo FreeParameterTargetListFileInfo)
        {
            FreeParameterTargetListFileInfo = null;
            string pathname;

            pathname = _callerFileInfo.Directory.FullName;
            pathname = pathname + _FreeParameterRelativPath;
            pathname = pathname + "\\" + _FileOs100FreeParameterName;
            FreeParameterTargetListFileInfo = new FileInfo(pathname);
            return FreeParameterTargetListFileInfo.Exists;
        }


        /// <summary>
        /// Same steps as InitTargetFreeParameter, for _intern\OsBaseParameter and its list file.
        /// </summary>
        private bool InitTargetBaseParameter()
        {
            if (_AdminTools.IsAdministrator() == false)
                return false;

            string pathname;
            pathname = _callerFileInfo.Directory.FullName;
            pathname = pathname + "\\_intern";
            DirectoryInfo TargetDir = new DirectoryInfo(pathname);
            if (TargetDir.Exists == false)
            {
                TargetDir.Create();
                TargetDir = new DirectoryInfo(pathname);
            }
            pathname = pathname + "\\OsBaseParameter";
            TargetDir = new DirectoryInfo(pathname);
            if (TargetDir.Exists == false)
            {
                TargetDir.Create();
                TargetDir = new DirectoryInfo(pathname);
            }

            _DirectoryInfoBaseParameterTargetList = new DirectoryInfo(TargetDir.FullName); // DirectoryTargetParameter

            if (BuildBaseParameterTargetListFileInfo(ref _FileInfoBaseParameterTarget) == true)
            {
                OsBaseParameterInformation TargetConfig = _OsBaseParameterUpdateHandler.TargetConfig;
                if(TargetConfig.Load(_FileInfoBaseParameterTarget,eVerwendungsType.IsTarget) == false)
                {

                }
            }
            else
            {
                OsBaseParameterInformation TargetConfig = _OsBaseParameterUpdateHandler.TargetConfig;
                TargetConfig.Save(_FileInfoBaseParameterTarget);
                _FileInfoBaseParameterTarget = new FileInfo(_FileInfoBaseParameterTarget.FullName);
                if (TargetConfig.Load(_FileInfoBaseParameterTarget, eVerwendungsType.IsTarget) == false)
                {

                }
            }

            return true;
        }
        /// <summary>
        /// For caller dir C:\App this gives
        /// C:\App\_intern\OsBaseParameter\OsBaseParameterFileList.xml.
        /// </summary>
        private bool BuildBaseParameterTargetListFileInfo(ref FileInfo BaseParameterTargetListFileInfo)
        {
            BaseParameterTargetListFileInfo = null;
            string pathname;

            pathname = _callerFileInfo.Directory.FullName;
            pathname = pathname + _BaseParameterRelativePath;
            pathname = pathname + "\\" + _FileOs100BaseParameterName;
            BaseParameterTargetListFileInfo = new FileInfo(pathname);
            return BaseParameterTargetListFileInfo.Exists;
        }


        /// <summary>
        /// Unlike the parameter lists, no folders are created. The list sits directly in the caller
        /// directory, and the method returns false when that directory is missing.
        /// </summary>
        private bool InitTargetSpecialData()
        {
            if (_AdminTools.IsAdministrator() == false)
                return false;

            string pathname;
            pathname = _callerFileInfo.Directory.FullName;
            DirectoryInfo TargetDir = new DirectoryInfo(pathname);
            if (TargetDir.Exists == false)
            {
                return false;
            }

            _DirectoryInfoSpecialDataTargetList = new DirectoryInfo(TargetDir.FullName); // DirectoryTargetParameter

            if (BuildSpecialDataTargetListFileInfo(ref _FileInfoSpecialDataTarget) == true)
            {
                OsSpecialDataInformation TargetConfig = _OsSpecialDataUpdateHandler.TargetConfig;
                if (TargetConfig.Load(_FileInfoSpecialDataTarget, eVerwendungsType.IsTarget) == false)
                {

                }
            }
            else
            {
                OsSpecialDataInformation TargetConfig = _OsSpecialDataUpdateHandler.TargetConfig;
                TargetConfig.Save(_FileInfoSpecialDataTarget);
                _FileInfoSpecialDataTarget = new FileInfo(_FileInfoSpecialDataTarget.FullName);
                if (TargetConfig.Load(_FileInfoSpecialDataTarget, eVerwendungsType.IsTarget) == false)
                {

                }
            }

            return true;
        }
        /// <summary>
        /// For caller dir C:\App this gives C:\App\OsSpecialDataFileList.xml.
        /// </summary>
        private bool BuildSpecialDataTargetListFileInfo(ref FileInfo TargetListFileInfo)
        {
            TargetListFileInfo = null;
            string pathname;

            pathname = _callerFileInfo.Directory.FullName;
            pathname = pathname + "\\" + _FileOs100SpecialDataName;
            TargetListFileInfo = new FileInfo(pathname);
            return TargetListFileInfo.Exists;
        }

        /// <summary>
        /// The menu Exit (Ctrl+X) and the toolbar Exit both end in Restart.
        /// </summary>
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Restart();
        }
        private void btnExit_Click(object sender, EventArgs e)
        {
            Restart();
        }

        /// <summary>
        /// Cleans up first, then restarts the caller without arguments only for non-admins whose
        /// command line set both Restart and CallerExit. Admins always just exit, which matches the
        /// "restarted manually" note in ContinueOfTheUpdates.
        /// </summary>
        private void Restart()
        {
           

            CleanUpUpdate();

            if(_AdminTools.IsAdministrator() == false)
            {
                if(_CmdLineParser.Restart)
                {
                    if(_CmdLineParser.CallerExit == true)
                    {
                        string strFullFileName = _CmdLineParser.CallerFileInfo.FullName;
                        ProcessStartInfo startInfo = new ProcessStartInfo(strFullFileName)
                      {
                        Verb="",
                        Arguments = ""
                      };
                      System.Diagnostics.Process.Start(startInfo);
                    }
                }
            }

            Application.Exit();
        }



        /// <summary>
        /// Admins lose the whole root folder, including Update. Non-admins keep the folder but lose
        /// every subfolder and file in Update. A null or missing folder ends the method without
        /// doing anything.
        /// </summary>
        private void CleanUpUpdate()
        {
            if(_AdminTools.IsAdministrator() == true)
            {
                if(_Os100Verzeichnis == null)
                    return;
                if (_Os100Verzeichnis.Exists == false)
                    return;
                _Os100Verzeichnis.Delete(true);

            }
            else
            {
                if(_os100UpdateDirectory == null)
                    return;
                if (_os100UpdateDirectory.Exists == false)
                    return;

                DirectoryInfo[] DirList = _os100UpdateDirectory.GetDirectories();
                if(DirList != null)
                {
                    if(DirList.Length > 0)
                    {
                        for(int i=0;i<DirList.Length;i++)
                        {
                            DirList[i].Delete(true);
                        }
                    }
                }

                FileInfo[] FileList = _os100UpdateDirectory.GetFiles();
                if(FileList != null)
                {
                    if(FileList.Length>0)
                    {
                        for(int i=0;i<FileList.Length;i++)
                        {
                            FileList[i].Delete();
                        }
                    }
                }
            }
            
        }
        

        /// <summary>
        /// The "runas" verb makes the shell start the same executable elevated. The parsed caller
        /// string is passed again so the new instance gets the same arguments, and this instance
        /// then exits.
        /// </summary>
        private void btnRestartAsAdmin_Click(object sender, EventArgs e)
        {
           if(_AdminTools.IsUser())
            {
                string ExecutablePath = Application.ExecutablePath;
                ProcessStartInfo startInfo = new ProcessStartInfo(ExecutablePath)
                    {
                        Verb="runas"
                    };
                if(_CmdLineParser.ParsingSuccessfull)
                {
                    string NewString = _CmdLineParser.CallerString;
                    startInfo.Arguments = NewString;
                    
                }
                else
                {
                    startInfo.Arguments = "";
                }

                System.Diagnostics.Process.Start(startInfo);
                Application.Exit();
            }
        }

        /// <summary>
        /// Adds a coloured child below the current Info line. It does not marshal to the UI thread,
        /// so it must be called from that thread.
        /// </summary>
        private void AddUserInfo(string Text,Color ForeColor)
        {
            TreeNode UpdateNode = new TreeNode(Text);
            UpdateNode.ForeColor = ForeColor;
            _InfoNode.Nodes.Add(UpdateNode);
        }
        

        /// <summary>
        /// Appends to the current Info line. For example, "Load of config file:" plus " succesfull"
        /// becomes one line.
        /// </summary>
        private void AddToCurrentUserInfo(string Text)
        {
            if (tvwInfo.InvokeRequired == true)
            {
                tvwInfo.Invoke((MethodInvoker)(() => AddToCurrentUserInfo(Text)));
                return;
            }

            _InfoNode.Text += Text;
        }
        /// <summary>
        /// The colour applies to the whole current line. Calls with empty text only turn that line
        /// red to mark it as failed.
        /// </summary>
        private void AddToCurrentUserInfo(string Text, Color ForeColor)
        {
            if (tvwInfo.InvokeRequired == true)
            {
                tvwInfo.Invoke((MethodInvoker)(() => AddToCurrentUserInfo(Text, ForeColor)));
                return;
            }
           
            _InfoNode.Text += Text;
            _InfoNode.ForeColor = ForeColor;
        }

        /// <summary>
        /// Adds a new top-level Info line and makes it current, so later AddToCurrentUserInfo and
        /// AddUserInfo calls refer to it.
        /// </summary>
        private void AddNewUserInfo(string Text)
        {

            if (tvwInfo.InvokeRequired == true)
            {
                tvwInfo.Invoke((MethodInvoker)(() => AddNewUserInfo(Text)));
                return;
            }
            _InfoNode = tvwInfo.Nodes.Add(Text);
        }
        private void AddNewUserInfo(string Text, Color ForeColor)
        {
            if (tvwInfo.InvokeRequired == true)
            {
                tvwInfo.Invoke((MethodInvoker)(() => AddNewUserInfo(Text, ForeColor)));
                return;
            }
            _InfoNode = tvwInfo.Nodes.Add(Text);
            _InfoNode.ForeColor = ForeColor;
        }

        /// <summary>
        /// As admin the root is CommonApplicationData, otherwise MyDocuments, each with a fixed
        /// subfolder appended; below that sits Update. Missing folders are created and their
        /// DirectoryInfo rebuilt. Returns false on any failure after reporting it.
        /// </summary>
        private bool BuildAndCheckOsUpdateDirectories()
        {
            try
            {
                string pathname;

                if (_AdminTools.IsAdministrator() == true)
                {
                    pathname = _AdminTools.EnvironmentInformation.SpecialFolder.CommonApplicationData + "\\Os100";

                }
                else
                {
                    pathname = _AdminTools.EnvironmentInformation.SpecialFolder.MyDocuments + "\\Os100";
                }

                if (BuildDirectoryInfo(pathname,out _Os100Verzeichnis)== false)
                    return false;
                if(_Os100Verzeichnis.Exists == false)
                {
                    if (CreateDirectory(_Os100Verzeichnis) == false)
                        return false;
                    _Os100Verzeichnis = new DirectoryInfo(_Os100Verzeichnis.FullName);
                }

 
                    pathname = _Os100Verzeichnis.FullName + "\\Update";
                    if (BuildDirectoryInfo(pathname, out _os100UpdateDirectory) == false)
                        return false;
                    if(_os100UpdateDirectory.Exists == false)
                    {
                        if(CreateDirectory(_os100UpdateDirectory) == false)
                            return false;
                    _os100UpdateDirectory = new DirectoryInfo(_os100UpdateDirectory.FullName);
                    }

                return true;
            }
            catch (Exception ex)
            {
                AddUserInfo("ERROR", Color.Red);
                AddUserInfo("ERROR: BuildAndCheckOsUpdateDirectories()", Color.Red);
                AddUserInfo("ERROR: Errormessag =" + ex.Message, Color.Red);
                return false;
            }
        }
        

    
        /// <summary>
        /// Returns true only if the Monitoring\Monitor folder and the monitor list file inside it
        /// both exist. The root is the caller directory for admins, otherwise _Os100Verzeichnis,
        /// which BuildAndCheckOsUpdateDirectories must have set first.
        /// </summary>
        private bool BuildAndCheckTargetInfoList()
        {
            try
            {
                string pathname;


                if (_AdminTools.IsAdministrator() == true)
                {
                    pathname = _CmdLineParser.CallerDirectoryInfo.FullName;
                }
                else
                {
                    pathname = _Os100Verzeichnis.FullName;
                }
                
                
                if (_AdminTools.IsAdministrator() == true)
                {
                    pathname = _CmdLineParser.CallerDirectoryInfo.FullName + _MonitorParameterRelativPath;
                }
                else
                {
                    pathname = _Os100Verzeichnis.FullName + _MonitorParameterRelativPath;
                }
                if (BuildAndCheckDirectoryInfo(pathname,out _DirectoryInfoMonitorTargetList) == false)
                    return false;

                pathname = _DirectoryInfoMonitorTargetList.FullName + "\\" + _FileOs100MonitorName;
                if (BuildAndCheckFileInfo(pathname, ref _FileInfoMonitorTargetList) == false)
                    return false;

                return true;
            }
            catch (Exception ex)
            {
                AddUserInfo("ERROR", Color.Red);
                AddUserInfo("ERROR: BuildAndCheckOsUpdateInfoFile()", Color.Red);
                AddUserInfo("ERROR: Errormessag =" + ex.Message, Color.Red);
                return false;
            }
        }

        private void ClearUpdateInfoSubNodes()
        {
            _UpdateInfoNode.Nodes.Clear();
        }

        private FileInfo GetTargetFileListForUsers()
        {
            string Pathname;
            Pathname = _AdminTools.EnvironmentInformation.SpecialFolder.MyDocuments;
            _DirectoryInfoMonitorTargetList = new DirectoryInfo(Pathname + "\\Os100" + _MonitorParameterRelativPath);
            string Filename = _DirectoryInfoMonitorTargetList.FullName + "\\" + _FileOs100MonitorName;

            FileInfo TargetFilenInfo = new FileInfo(Filename);
            return TargetFilenInfo;
        }
        private FileInfo GetTargetFileListForAdmins()
        {
            string Pathname;
            Pathname = _CmdLineParser.CallerDirectoryInfo.FullName;
            _DirectoryInfoMonitorTargetList = new DirectoryInfo(Pathname + _MonitorParameterRelativPath);
            string Filename = _DirectoryInfoMonitorTargetList.FullName + "\\" + _FileOs100MonitorName;

            FileInfo TargetFilenInfo = new FileInfo(Filename);
            return TargetFilenInfo;
        }

        private bool LoadTargetInformation()
        {
            if (_AdminTools.IsAdministrator() == true)
            {
                _FileInfoMonitorTargetList = GetTargetFileListForAdmins();
            }
            else
            {
                _FileInfoMonitorTargetList = GetTargetFileListForUsers();
            }
            LoadTargetMonitorfiles(_FileInfoMonitorTargetList);

            return true;
        }

        private void toolStripMenuItemClearTarget_Click(object sender, EventArgs e)
        {
        }

        private bool LoadTargetMonitorfiles(FileInfo fileinfo)
        {
            if (fileinfo == null)
                return false;
            if (fileinfo.Exists == false)
                return false;

            OsMonitorParameterInformation MonitorParameterSource = _OsMonitorParameterUpdateHandler.TargetConfig;
            MonitorParameterSource.Name = "Monitor files";

            MonitorParameterSource.Clear();
            MonitorParameterSource.Load(_FileInfoMonitorTargetList,eVerwendungsType.IsTarget);

            return MonitorParameterSource.IsLoaded;
        }

        /// <summary>
        /// Returns the expected path of one file from the current compressed download, or null on
        /// any failure, including an exception. The file's existence is not checked; the later Load
        /// of the caller decides.
        /// </summary>
        public FileInfo UnzipCurrentWebUpdateData(string TargetFileName)
        {
            try
            {
                if (_CurrentUpdateEntry == null)
                    return null;
                if (String.IsNullOrEmpty(TargetFileName))
                    return null;
                if (_CurrentUpdateEntry.IsCompress == false)
                    return null;

                string RelativePath = _CurrentUpdateEntry.RelativePath;
                
                DirectoryInfo TargetDirectory = null;

                // An empty RelativePath extracts straight into the update folder. Otherwise the
                // folder below it is used, and a path that resolves outside the update folder, for
                // example through "..", gives null.
                if (String.IsNullOrEmpty(RelativePath)==true)
                {
                    TargetDirectory = new DirectoryInfo(_os100UpdateDirectory.FullName);
                }
                else
                {
                    TargetDirectory = new DirectoryInfo(_os100UpdateDirectory.FullName + "\\" + RelativePath);
                    if (IsBelowDirectory(_os100UpdateDirectory, TargetDirectory.FullName) == false)
                        return null;
                }

                // The zip file is expected in the target folder under the name from WebFileInfo,
                // and it is extracted into that same folder.
                string zipFileName = _CurrentUpdateEntry.WebFileInfo.FileName;
                FileInfo ZipFile = new FileInfo(TargetDirectory.FullName + "\\" + zipFileName);
                if (IsBelowDirectory(TargetDirectory, ZipFile.FullName) == false)
                    return null;

                if(Unzip(ZipFile, TargetDirectory) == false)
                    return null;

                string Filename = TargetDirectory.FullName;

                // With a RelativePath the entry Name is one more level. For example, update dir
                // D:\U, RelativePath "Mon", Name "Monitor" and "Os100Monitor.xml" give
                // D:\U\Mon\Monitor\Os100Monitor.xml; without a RelativePath this is
                // D:\U\Os100Monitor.xml.
                if (String.IsNullOrEmpty(RelativePath) == true)
                {
                    Filename = Filename + "\\" + TargetFileName;
                }
                else
                {
                    Filename = Filename + "\\" + _CurrentUpdateEntry.Name + "\\" + TargetFileName;
                }

                FileInfo fi = new FileInfo(Filename);
                if (IsBelowDirectory(TargetDirectory, fi.FullName) == false)
                    return null;
                
                return fi;
            }
            catch(Exception ex)
            {
                string ErrorMessag = ex.Message;
                return null;
                
            }
        }



        /// <summary>
        /// Builds the downloader for the URL file from its name, source path and target directory,
        /// then subscribes the four handlers. Only a null argument gives false.
        /// </summary>
        private bool InitDownloadgetUpdateUrl(GetUpdateUrl updateurlclass)
        {
            if (updateurlclass == null)
                return false;

            _WebLoaderFile = new WebLoaderFile(updateurlclass.FileName,updateurlclass.SourceUriPath,updateurlclass.TargetDirectory);
            _WebLoaderFile.DownLoadProgress += new EventHandler<DownLoadProgressEventArgs>(OnDownLoadProgress);
            _WebLoaderFile.DownloadEnd += new EventHandler<DownLoadEndEventArgs>(OnDownloadEnd);
            _WebLoaderFile.DownloadError += new EventHandler<DownLoadErrorEventArgs>(OnDownloadError);
            _WebLoaderFile.DownloadInfo += new EventHandler<DownLoadInfoEventArgs>(OnDownloadInfo);
            return  true;

        }
        /// <summary>
        /// Same as InitDownloadgetUpdateUrl, for the update information file.
        /// </summary>
        private bool InitDownloadOsUpdateInfoDownloadData(OsUpdateInfoDownloadData updateurlclass)
        {
            if (updateurlclass == null)
                return false;

            _WebLoaderFile = new WebLoaderFile(updateurlclass.FileName,updateurlclass.SourceUriPath,updateurlclass.TargetDirectory);
            _WebLoaderFile.DownLoadProgress += new EventHandler<DownLoadProgressEventArgs>(OnDownLoadProgress);
            _WebLoaderFile.DownloadEnd += new EventHandler<DownLoadEndEventArgs>(OnDownloadEnd);
            _WebLoaderFile.DownloadError += new EventHandler<DownLoadErrorEventArgs>(OnDownloadError);
            _WebLoaderFile.DownloadInfo += new EventHandler<DownLoadInfoEventArgs>(OnDownloadInfo);
            return  true;
        }

        private bool InitDownloaInitDownloadOsUpdateInformationdgetUpdateUrl(GetUpdateUrl updateurlclass)
        {
            if (updateurlclass == null)
                return false;

            _WebLoaderFile = new WebLoaderFile(updateurlclass.FileName,updateurlclass.SourceUriPath,updateurlclass.TargetDirectory);
            _WebLoaderFile.DownLoadProgress += new EventHandler<DownLoadProgressEventArgs>(OnDownLoadProgress);
            _WebLoaderFile.DownloadEnd += new EventHandler<DownLoadEndEventArgs>(OnDownloadEnd);
            _WebLoaderFile.DownloadError += new EventHandler<DownLoadErrorEventArgs>(OnDownloadError);
            _WebLoaderFile.DownloadInfo += new EventHandler<DownLoadInfoEventArgs>(OnDownloadInfo);
            return true;
        }
        /// <summary>
        /// Only web sources with a WebFileInfo get a downloader. The file goes to the entry's own
        /// TargetDirectory, and its UriPaths are passed as they stand.
        /// </summary>
        private bool InitCurrentUpdateEntryDownload(UpdateEntry currentupdate)
        {
            if(currentupdate == null)
                return false;
            if(currentupdate.SourceType != UpdateEntry.eSourceType.IsWebSource)
                return false;

            WebFileInfo TargetFileInfo = currentupdate.WebFileInfo;
            if (TargetFileInfo == null)
                return false;

           
            _WebLoaderFile = new WebLoaderFile(TargetFileInfo .FileName, TargetFileInfo.UriPaths, currentupdate.TargetDirectory);
            _WebLoaderFile.DownLoadProgress += new EventHandler<DownLoadProgressEventArgs>(OnDownLoadProgress);
            _WebLoaderFile.DownloadEnd += new EventHandler<DownLoadEndEventArgs>(OnDownloadEnd);
            _WebLoaderFile.DownloadError += new EventHandler<DownLoadErrorEventArgs>(OnDownloadError);
            _WebLoaderFile.DownloadInfo += new EventHandler<DownLoadInfoEventArgs>(OnDownloadInfo);
            return true;
        }
        /// <summary>
        /// Removing a new delegate instance works because delegates compare equal by target and
        /// method. Afterwards _WebLoaderFile is null, so another download needs a new Init call.
        /// </summary>
        private void DestroyOldWebDownload()
        {
            if(_WebLoaderFile != null)
            {
                _WebLoaderFile.DownLoadProgress -= new EventHandler<DownLoadProgressEventArgs>(OnDownLoadProgress);
                _WebLoaderFile.DownloadEnd -= new EventHandler<DownLoadEndEventArgs>(OnDownloadEnd);
                _WebLoaderFile.DownloadError -= new EventHandler<DownLoadErrorEventArgs>(OnDownloadError);
                _WebLoaderFile.DownloadInfo -= new EventHandler<DownLoadInfoEventArgs>(OnDownloadInfo);
                _WebLoaderFile = null;

            }
        }

        private void OnDownloadInfo(object sender, DownLoadInfoEventArgs e)
        {
           
        }
        /// <summary>
        /// Shows progress in the status bar. During the URL file phase each data read also adds a
        /// dot to the current Info line. With 2048 of 10240 bytes read, the text ends "downloading
        /// 2048 bytes/10240"; the total is omitted when it is 0 or less.
        /// </summary>
        private void OnDownLoadProgress(object sender, DownLoadProgressEventArgs e)
        {
            long bytes = e.ReadedBytes;

            switch(e.DownloadState)
            {
                case WebDownload.DownloadState.OpeningConnection:
                    ChangeInfoText(" downloading start");
                    break;
                case WebDownload.DownloadState.ReadingData:
                    String Text;
                   
                    
                    if(_State == eAsyncUpdateState.eGetUpdateUrl_Downloading)
                    {
                        AddToCurrentUserInfo(".");
                    }
                       
                    Text = e.ReadedBytes + " bytes";
                    if(e.TotalBytes > 0)
                    {
                        Text += "/" + e.TotalBytes;
                    }
                    ChangeInfoText("Download update information ... downloading " + Text );
                    break;
            }
        }

        /// <summary>
        /// Builds four red Info lines: the exception type, the logging position, the time, and a
        /// description. WebException, AuthenticationException, ProtocolViolationException and
        /// UriFormatException use the event's Description; all other exceptions use their Message.
        /// _State is not changed here.
        /// </summary>
        private void OnDownloadError(object sender, DownLoadErrorEventArgs e)
        {
            string ExceptionName = e.ex.GetType().Name;
            string LogText1 = "ERROR - " + ExceptionName;
            string LogText2 = LogText1 + " - " + e.Name + "." + e.LogPosition;
            string LogText3 = LogText1 + " - " + e.LogTime;
            string LogText4 = LogText1 + " - ";

            if( e.ex is WebException )
            {
                LogText4 = e.Description;
            }
            else if( e.ex is AuthenticationException )
            {
                LogText4 = e.Description;
            }
            else if( e.ex is ProtocolViolationException )
            {
                LogText4 = e.Description;
            }
            else if( e.ex is System.UriFormatException )
            {
                LogText4 = e.Description;
            }
            else
            {
                LogText4 = e.ex.Message;
            }

            AddErrorNode(LogText1, LogText2, LogText3, LogText4);
        }
        /// <summary>
        /// Marshalled to the UI thread. Any exception while adding the lines is caught and dropped,
        /// so the error report cannot throw into the downloader.
        /// </summary>
        private void AddErrorNode(string text, string text2, string text3,string text4)
        {
            try
            {
                if (tvwInfo.InvokeRequired == true)
                {
                    tvwInfo.Invoke((MethodInvoker)(() => AddErrorNode(text,text2,text3,text4)));
                    return;
                }

                AddNewUserInfo(text, Color.Red);
                AddNewUserInfo(text2, Color.Red);
                AddNewUserInfo(text3, Color.Red);
                AddNewUserInfo(text4, Color.Red);
            }
            catch (Exception ex)
            {
                string strTest = ex.Message;
            }
        }
        /// <summary>
        /// Each download state moves to its Downloaded state and StateMashine gets the destination
        /// stream. StateChange returns true in every case, so the call always follows. An end event
        /// in any other state is ignored.
        /// </summary>
        private void OnDownloadEnd(object sender, DownLoadEndEventArgs e)
        {
            switch(_State)
            {
                case eAsyncUpdateState.eGetUpdateUrl_Downloading: // Get get update url files 
                    if(StateChange(eAsyncUpdateState.eGetUpdateUrl_Downloaded))
                    {
                        StateMashine(e.DestStream);
                    }
                    break;
                case eAsyncUpdateState.eOsUpdateInfoDownloadData_Downloading: // Get OsUpdateInfo files 
                    if(StateChange(eAsyncUpdateState.eOsUpdateInfoDownloadData_Downloaded))
                    {
                        StateMashine(e.DestStream);
                    }
                    break;
                case eAsyncUpdateState.eOsUpdate_Downloading: // Get Update files 
                    if(StateChange(eAsyncUpdateState.eOsUpdate_Downloaded))
                    {
                        StateMashine(e.DestStream);
                    }
                    break;
            }
        }

        /// <summary>
        /// Data is the download's destination stream in the Downloaded states, and the copy event
        /// args in TargetUpdated. The Downloading and Updating cases do nothing, because those
        /// states only wait for their events.
        /// </summary>
        private void StateMashine(Object Data = null)
        {
            switch (_State)
            {
                case eAsyncUpdateState.eIdle: // Idel
                   
                    break;
                case eAsyncUpdateState.eGetUpdateUrl_Downloading:
                   
                    break;
                case eAsyncUpdateState.eGetUpdateUrl_Downloaded:
                    // A missing stream ends the chain here. The downloader is dropped and only the
                    // close hint remains.
                    if (Data == null)
                    {
                      
                        AddToCurrentUserInfo("", Color.Red);

                        DestroyOldWebDownload();

                        AddNewUserInfo("--> ERROR: no File downloaded ", Color.Red);
                        AddNewUserInfo("--> To close click on the >Exist< button please. ", Color.Red);
                      
                        return;
                    }

                    AddToCurrentUserInfo(" successful");
     
                    // Only a FileStream is handled; its Name is the path of the downloaded file,
                    // which is loaded again by path.
                    if (Data is System.IO.FileStream)
                    {
                        FileStream FileStream = (System.IO.FileStream)(Data);

                        string SourceFilename = FileStream.Name;

                        if (_GetUpdateUrl.Load(SourceFilename) == false)
                        {
                            AddToCurrentUserInfo("", Color.Red);
                            
                            AddNewUserInfo("--> ERROR: could no load downloaded File ", Color.Red);
                            AddNewUserInfo("--> To close click on the >Exist< button please. ", Color.Red);
                           
                            return;
                        }
                        // The loaded URL file decides where the update information file comes
                        // from. It is stored in the same update folder.
                        if(_OsUpdateInfoDownloadData.SetDownLoadInformation(_GetUpdateUrl, _os100UpdateDirectory) == false)
                        {
                            AddToCurrentUserInfo("", Color.Red);

                            AddNewUserInfo("--> ERROR: Could not parsing the informations. ", Color.Red);
                            AddNewUserInfo("--> To close click on the >Exist< button please. ", Color.Red);

                            return;
                        }

                        AddToCurrentUserInfo(" & loaded",Color.DarkGreen);

                        

                        if (InitDownloadOsUpdateInfoDownloadData(_OsUpdateInfoDownloadData) == false)
                        {
                            AddToCurrentUserInfo("", Color.Red);

                            AddNewUserInfo("--> ERROR: Error during building of downloader for the Update Information File ",Color.Red);
                            AddNewUserInfo("--> To close click on the >Exist< button please. ", Color.Red);

                           
                            return;
                        }

                        
                        AddNewUserInfo("Get Update Information File:",Color.Blue);
                        LoggingAddNode("Update Information File");
                        LoggingAddNode("--> path=" + _GetUpdateUrl.Location);
                        // State first, then Download, for the same reason as in the constructor.
                        StateChange(eAsyncUpdateState.eOsUpdateInfoDownloadData_Downloading);
                        _WebLoaderFile.Download();
                    }
                    else
                    {
                      
                    }
                    break;
                case eAsyncUpdateState.eOsUpdateInfoDownloadData_Downloading:
                  
                   
                    break;
                case eAsyncUpdateState.eOsUpdateInfoDownloadData_Downloaded:
                    if (Data == null)
                    {
                        DestroyOldWebDownload();

                        AddToCurrentUserInfo("", Color.Red);

                        AddNewUserInfo("--> ERROR: no  Update Information File ", Color.Red);
                        AddNewUserInfo("--> To close click on the >Exist< button please. ", Color.Red);

                        return;
                    }

                    AddToCurrentUserInfo(" successful",Color.Green);
                   

                    if (Data is System.IO.FileStream)
                    {
                        FileStream FileStream = (System.IO.FileStream)(Data);
                        string SourceFileName = FileStream.Name;

                        FileInfo fi = new FileInfo(SourceFileName);

                        // Loading takes the update folder as base, so entry paths are resolved
                        // against it.
                        if (_OsUpdateInformation.Load(fi, _os100UpdateDirectory) == false)
                        {
                            AddToCurrentUserInfo("", Color.Red);

                            AddNewUserInfo("--> ERROR: could no load Update Information File ", Color.Red);
                            AddNewUserInfo("--> To close click on the >Exist< button please. ", Color.Red);

                            return;
                        }

                        AddToCurrentUserInfo(" & loaded",Color.DarkGreen);
                      


                        //#########################################################
                        // Check update input and push updates to stack

                        UpdateListe entries = _OsUpdateInformation.UpdateListe;

                        // An empty list ends the run with only a message.
                        if(entries.Entries.Count == 0)
                        {
                            AddNewUserInfo("--> No Update informations");
                            AddNewUserInfo("--> To close click on the >Exist< button please. ");
                            
                            return;

                        }

                        // Cleared before filling, so entries from an earlier list cannot mix in.
                        _UpdateWorkingList.Clear();

                        // Non-admins keep only entries that do not need admin rights. Every kept
                        // entry is also listed in the Source tree.
                        foreach (UpdateEntry entry in entries.Entries.Values)
                        {
                            if (_AdminTools.IsAdministrator() == false)
                            {
                                if (entry.NeedAdminRights == false)
                                {
                                    _UpdateWorkingList.Push(entry);

                                    AddEntryToSourceInfoNode(entry);
                                }
                            }
                            else
                            {
                                _UpdateWorkingList.Push(entry);

                                AddEntryToSourceInfoNode(entry);
                            }
                        }

                        // Without administrator rights every entry may have been skipped; the run
                        // then ends as it does for an empty list.
                        if(_UpdateWorkingList.Count == 0)
                        {
                            AddNewUserInfo("--> No Update informations");
                            AddNewUserInfo("--> To close click on the >Exist< button please. ");

                            return;
                        }
                        // The stack gives reverse order: values A, B, C are pushed in that order
                        // and C is handled first.
                        _CurrentUpdateEntry = _UpdateWorkingList.Pop();
                        // On failure StartPreparationOfNextUpdateEntry has already written the
                        // error, so the chain just stops.
                        if(StartPreparationOfNextUpdateEntry() == false)
                            return;
                        
                        AddNewUserInfo("Download of \"" + _CurrentUpdateEntry.Text + "\" :",Color.Blue);


                        // The state must read eOsUpdate_Downloading before Download so
                        // OnDownloadEnd moves it to Downloaded.
                        StateChange(eAsyncUpdateState.eOsUpdate_Downloading);
                        _WebLoaderFile.Download();
                       
                    }
                    break;
                case eAsyncUpdateState.eOsUpdate_Downloading:
                 

                    break;
                case eAsyncUpdateState.eOsUpdate_Downloaded:
                    // A missing update file adds an error child and stops the chain without
                    // popping the next entry.
                    if (Data == null)
                    {
                        DestroyOldWebDownload();

                        AddToCurrentUserInfo("", Color.Red);

                        AddUserInfo("ERROR: no  Update  File ", Color.Red);

                        return;
                    }

                    if (Data is System.IO.FileStream)
                    {
                        AddToCurrentUserInfo(" successful",Color.Green);
                       

                        FileStream FileStream = (System.IO.FileStream)(Data);
                        string SourceFileName = FileStream.Name;

                        // The entry name is compared in upper case, so "Monitor" matches
                        // "MONITOR". The four cases share one pattern: hash check, unzip and load,
                        // compare with the target, then either start a copy thread or move on.
                        switch (_CurrentUpdateEntry.Name.ToUpperInvariant())
                        {
                           
                            case "OSSPECIALDATA":
                                ChangeInfoText("");
                                AddNewUserInfo("Checking downloaded data ...",Color.Blue);
                                // The hash is checked on the downloaded file before unzipping. A
                                // mismatch skips only this entry and ContinueOfTheUpdates takes
                                // the next one.
                                if (this.CheckHash(_CurrentUpdateEntry.WebFileInfo.hash_sha256,new FileInfo(SourceFileName)) == false)
                                {
                                    AddToCurrentUserInfo("", Color.Red);

                                    AddNewUserInfo("--> Error: hash of the downloaded file is not correct.",Color.Red);
                                    AddNewUserInfo("--> Error: This update will be canceled ...",Color.Red);
                                    ContinueOfTheUpdates();
                                    break;
                                }
                                if (HandleUnzipSpecialDataSource() == false)
                                {
                                    AddToCurrentUserInfo("", Color.Red);

                                    AddNewUserInfo("--> Error: downloaded file could not uncompressed",Color.Red);
                                    AddNewUserInfo("--> Error: This update will be canceled ...",Color.Red);
                                    ContinueOfTheUpdates();
                                    break;
                                }

                                // Special data is saved only when CheckingData succeeds, for both
                                // source and target. The other cases call CheckingData without
                                // using its result.
                                OsSpecialDataInformation SpecialDataSource = _OsSpecialDataUpdateHandler.SourceConfig;
                                if (SpecialDataSource.CheckingData())
                                {
                                    SpecialDataSource.Save();
                                }

                                AddToCurrentUserInfo(" successfull",Color.Green);
                               

                                OsSpecialDataInformation TargetConfig = _OsSpecialDataUpdateHandler.TargetConfig;
                                if (TargetConfig.CheckingData() == true)
                                {
                                    TargetConfig.Save();
                                }


                                // Special data is compared only when the downloaded and local
                                // customer Ids are equal. Otherwise the entry is skipped and the
                                // two Ids are logged.
                                if (SpecialDataSource.SpecialDataCustomer.Id.Equals(TargetConfig.SpecialDataCustomer.Id) == true)
                                {
                                    //Compare update elements
                                    if (SpecialDataSource.CheckDifference(TargetConfig) == true)
                                    {
                                        AddNewUserInfo("--> Update available : " + SpecialDataSource.NumberOfDifferent);
                                        // Creates the update data object and subscribes this form
                                        // to its events before the thread starts, so the end event
                                        // reaches OnAutoUpdateCopySpecialDataEventHandler.
                                        InitAutoUpdateTargetThread(ref SpecialDataSource, ref TargetConfig);
                                        if(_CmdLineParser.LoggingActive == true)
                                        {
                                            LoggingAddNode("OsSpecialData");
                                            OsSpecialDataFileList FileList = SpecialDataSource.SpecialDataCustomer.FileList;
                                            foreach (OsSpecialDataFile FileEntry in FileList.Entries.Values)
                                            {
                                                // Only files marked as different are logged.
                                                if (FileEntry.IsDifferent == false)
                                                    continue;

                                                LoggingAddNode("--> file=" + FileEntry.FileName);
                                            }
                                        }

                                        // The worker runs the handler's PerformUpdateTargetThread.
                                        // Its events come back on that thread, which is why the UI
                                        // helpers marshal through Invoke.
                                        _UpdateTargetThread = new Thread(_OsSpecialDataUpdateHandler.SpecialDataFileUpdateData.PerformUpdateTargetThread);

                                        // The state must be TargetUpdating before Start; the
                                        // handler's end event then moves it to TargetUpdated.
                                        StateChange(eAsyncUpdateState.eOsUpdate_TargetUpdating);
                                        _UpdateTargetThread.Start();
                                    }
                                    else
                                    {
                                        AddNewUserInfo("--> no Update available");
                                        ContinueOfTheUpdates();
                                    } 
                                   
                                }
                                else
                                {
                                    AddNewUserInfo("--> no Update available");
                                    LoggingAddNode("OsSpecialData");
                                    LoggingAddNode("--> Customer Id incorrect");
                                    LoggingAddNode("----> Download Id : " + SpecialDataSource.SpecialDataCustomer.Id);
                                    LoggingAddNode("----> Local Id : " + TargetConfig.SpecialDataCustomer.Id);
                                    ContinueOfTheUpdates();
                                    break;
                                }



                                break;
                            case "MONITOR":

                                ChangeInfoText("");
                                AddNewUserInfo("Checking downloaded data ...",Color.Blue);
                                // Same hash rule as for special data: an empty or different hash
                                // skips this entry.
                                if (this.CheckHash(_CurrentUpdateEntry.WebFileInfo.hash_sha256,new FileInfo(SourceFileName)) == false)
                                {
                                    AddToCurrentUserInfo("", Color.Red);

                                    AddNewUserInfo("--> Error: hash of the downloaded file is not correct.",Color.Red);
                                    AddNewUserInfo("--> Error: This update will be canceled ...",Color.Red);
                                    ContinueOfTheUpdates();
                                    break;
                                }


                                // Clears and reloads SourceConfig from the unzipped monitor list.
                                if (HandleUnzipMonitorParameterSource() == false)
                                {
                                    AddToCurrentUserInfo("", Color.Red);

                                    AddNewUserInfo("--> Error: downloaded file could not uncompressed",Color.Red);
                                    AddNewUserInfo("--> Error: This update will be canceled ...",Color.Red);
                                    ContinueOfTheUpdates();
                                    break;
                                }

                                OsMonitorParameterInformation MonitorParameterSource = _OsMonitorParameterUpdateHandler.SourceConfig;
                                MonitorParameterSource.CheckingData();


                                AddToCurrentUserInfo(" successfull",Color.Green);


                                OsMonitorParameterInformation MonitorParameterTarget = _OsMonitorParameterUpdateHandler.TargetConfig;
                                MonitorParameterTarget.CheckingData();

                                //Compare update elements
                                if (MonitorParameterSource.CheckDifference(MonitorParameterTarget) == true)
                                {
                                    AddNewUserInfo("--> Update available : " + MonitorParameterSource.NumberOfDifferent);


                                    if(_CmdLineParser.LoggingActive == true)
                                    {
                                        LoggingAddNode("Monitor");
                                        OsMonitorParameterFileListInformation TargetFileList = MonitorParameterSource.FileList;
                                        // Each family marked as different is logged with all of
                                        // its firmware names, not just the changed ones.
                                        foreach (OsMonitorParameterFamilyInformation FamilyTargetEntry in TargetFileList.Families.Values)
                                        {
                                            if (FamilyTargetEntry.IsDifferent == false)
                                                continue;
                                            LoggingAddNode("--> family=" + FamilyTargetEntry.Name);
                                            foreach (OsMonitorParameterFirmwareInformation FirmwareEntry in FamilyTargetEntry.Firmwares.Values)
                                            {
                                                LoggingAddNode("----> firmware=" + FirmwareEntry.Name);
                                            }
                                        }
                                    }


                                    // The target list is saved with its parent set before copying.
                                    // If it was not loaded, this is done only when the file list
                                    // has no parent directory yet.
                                    if (MonitorParameterTarget.IsLoaded == true)
                                    {
                                        MonitorParameterTarget.FileList.UpdateParent(MonitorParameterTarget);
                                        MonitorParameterTarget.Save();
                                    }
                                    else
                                    {
                                        if(MonitorParameterTarget.FileList.ParentDirectory == null)
                                        {
                                            MonitorParameterTarget.FileList.UpdateParent(MonitorParameterTarget);
                                            MonitorParameterTarget.Save();
                                        }
                                    }
                                    
                                    // Must come before the thread is created, since the thread
                                    // uses the MonitorParameterFileUpdateData this call creates.
                                    InitAutoUpdateTargetThread(ref MonitorParameterSource, ref MonitorParameterTarget);
                                    
                                    _UpdateTargetThread = new Thread(_OsMonitorParameterUpdateHandler.MonitorParameterFileUpdateData.PerformUpdateTargetThread);

                                    StateChange(eAsyncUpdateState.eOsUpdate_TargetUpdating);
                                    _UpdateTargetThread.Start();
                                }
                                else
                                {
                                    AddNewUserInfo("--> no Update available");
                                    ContinueOfTheUpdates();
                                }
                               

                                break;
                            case "OSFREEPARAMETER":
                                ChangeInfoText("");
                                AddNewUserInfo("Checking downloaded data ...",Color.Blue);
                                // Free parameter entries follow the same hash, unzip and compare
                                // steps as monitor entries.
                                if (this.CheckHash(_CurrentUpdateEntry.WebFileInfo.hash_sha256,new FileInfo(SourceFileName)) == false)
                                {
                                    AddToCurrentUserInfo("", Color.Red);

                                    AddNewUserInfo("--> Error: hash of the downloaded file is not correct.",Color.Red);
                                    AddNewUserInfo("--> Error: This update will be canceled ...",Color.Red);
                                    ContinueOfTheUpdates();
                                    break;
                                }


                                if (HandleUnzipFreeParameterSource() == false)
                                {
                                    AddToCurrentUserInfo("", Color.Red);

                                    AddNewUserInfo("--> Error: downloaded file could not uncompressed",Color.Red);
                                    AddNewUserInfo("--> Error: This update will be canceled ...",Color.Red);
                                    ContinueOfTheUpdates();
                                    break;
                                }

                                OsFreeParameterInformation FreeParameterSource = _OsFreeParameterUpdateHandler.SourceConfig;
                                FreeParameterSource.CheckingData();


                                AddToCurrentUserInfo(" successfull",Color.Green);


                                OsFreeParameterInformation FreeParameterTarget = _OsFreeParameterUpdateHandler.TargetConfig;
                                FreeParameterTarget.CheckingData();

                                //Compare update elements
                                if (FreeParameterSource.CheckDifference(FreeParameterTarget) == true)
                                {
                                    AddNewUserInfo("--> Update available : " + FreeParameterSource.NumberOfDifferent);

                                    if(_CmdLineParser.LoggingActive == true)
                                    {
                                        LoggingAddNode("OsFreeParameter");
                                        OsFreeParameterFileListInformation TargetFileList = FreeParameterSource.FileList;
                                        foreach (OsFreeparameterFamilyInformation FamilyTargetEntry in TargetFileList.Families.Values)
                                        {
                                            if (FamilyTargetEntry.IsDifferent == false)
                                                continue;
                                            LoggingAddNode("--> family=" + FamilyTargetEntry.Name);
                                            foreach (OsFreeparameterFirmwareInformation FirmwareEntry in FamilyTargetEntry.Firmwares.Values)
                                            {
                                                LoggingAddNode("----> firmware=" + FirmwareEntry.Name);
                                            }
                                        }
                                    }

                                    // Unlike the monitor case, an unloaded target list is not
                                    // saved here.
                                    if (FreeParameterTarget.IsLoaded == true)
                                    {
                                        FreeParameterTarget.FileList.UpdateParent(FreeParameterTarget);
                                        FreeParameterTarget.Save();
                                    }
                                    InitAutoUpdateTargetThread(ref FreeParameterSource, ref FreeParameterTarget);
                                    
                                    // The worker uses FreeParameterFileUpdateData, which
                                    // InitAutoUpdateTargetThread has just created, unless one was
                                    // already set.
                                    _UpdateTargetThread = new Thread(_OsFreeParameterUpdateHandler.FreeParameterFileUpdateData.PerformUpdateTargetThread);

                                    StateChange(eAsyncUpdateState.eOsUpdate_TargetUpdating);
                                    _UpdateTargetThread.Start();
                                }
                                else
                                {
                                    AddNewUserInfo("--> no Update available");
                                    ContinueOfTheUpdates();
                                }

                                break;
                             case "OSBASEPARAMETER":
                                ChangeInfoText("");
                                AddNewUserInfo("Checking downloaded data ...",Color.Blue);
                                // Base parameter entries follow the same hash, unzip and compare
                                // steps as free parameter entries.
                                if (this.CheckHash(_CurrentUpdateEntry.WebFileInfo.hash_sha256,new FileInfo(SourceFileName)) == false)
                                {
                                    AddToCurrentUserInfo("", Color.Red);

                                    AddNewUserInfo("--> Error: hash of the downloaded file is not correct.",Color.Red);
                                    AddNewUserInfo("--> Error: This update will be canceled ...",Color.Red);
                                    ContinueOfTheUpdates();
                                    break;
                                }


                                if (HandleUnzipBaseParameterSource() == false)
                                {
                                    AddToCurrentUserInfo("", Color.Red);

                                    AddNewUserInfo("--> Error: downloaded file could not uncompressed",Color.Red);
                                    AddNewUserInfo("--> Error: This update will be canceled ...",Color.Red);
                                    ContinueOfTheUpdates();
                                    break;
                                }

                                OsBaseParameterInformation BaseParameterSource = _OsBaseParameterUpdateHandler.SourceConfig;
                                BaseParameterSource.CheckingData();


                                AddToCurrentUserInfo(" successfull",Color.Green);


                                OsBaseParameterInformation BaseParameterTarget = _OsBaseParameterUpdateHandler.TargetConfig;
                                BaseParameterTarget.CheckingData();

                                //Compare update elements
                                if (BaseParameterSource.CheckDifference(BaseParameterTarget) == true)
                                {
                                    AddNewUserInfo("--> Update available : " + BaseParameterSource.NumberOfDifferent);


                                    if(_CmdLineParser.LoggingActive == true)
                                    {
                                        LoggingAddNode("OsBaseParameter");
                                        OsBaseParameterFileListInformation TargetFileList = BaseParameterSource.FileList;
                                        foreach (OsBaseParameterFamilyInformation FamilyTargetEntry in TargetFileList.Families.Values)
                                        {
                                            if (FamilyTargetEntry.IsDifferent == false)
                                                continue;
                                            LoggingAddNode("--> family=" + FamilyTargetEntry.Name);
                                            foreach (OsBaseParameterFirmwareInformation FirmwareEntry in FamilyTargetEntry.Firmwares.Values)
                                            {
                                                LoggingAddNode("----> firmware=" + FirmwareEntry.Name);
                                            }
                                        }
                                    }


                                    if (BaseParameterTarget.IsLoaded == true)
                                    {
                                        BaseParameterTarget.FileList.UpdateParent(BaseParameterTarget);
                                        BaseParameterTarget.Save();
                                    }
                                    InitAutoUpdateTargetThread(ref BaseParameterSource, ref BaseParameterTarget);
                                    
                                    // The worker uses BaseParameterFileUpdateData, set by the call
                                    // just above.
                                    _UpdateTargetThread = new Thread(_OsBaseParameterUpdateHandler.BaseParameterFileUpdateData.PerformUpdateTargetThread);

                                    StateChange(eAsyncUpdateState.eOsUpdate_TargetUpdating);
                                    _UpdateTargetThread.Start();
                                }
                                else
                                {
                                    AddNewUserInfo("--> no Update available");
                                    ContinueOfTheUpdates();
                                }
                                break;
                        }
                    }
                    break;
                case eAsyncUpdateState.eOsUpdate_TargetUpdating:
                 
                    break;
                case eAsyncUpdateState.eOsUpdate_TargetUpdated:
                    // A copy end without event args unsubscribes the monitor and free parameter
                    // copy handlers and stops the chain.
                    if (Data == null)
                    {

                        DestroyOldAutoUpdateTarget();
                        DestroyOldAutoFreeParameterUpdateTarget();

                        AddUserInfo("ERROR: Update Target ", Color.Red);

                        break;
                    }


                    // The args type shows which copy finished. For monitor and free parameter the
                    // update data is set to null, so the next entry of that kind gets a new one,
                    // and the target list is saved.
                    if ( Data is MonitorParameterFileUpdateInfoEventsArgs )
                    {
                        MonitorParameterFileUpdateInfoEventsArgs myData = (MonitorParameterFileUpdateInfoEventsArgs)Data;
                        _OsMonitorParameterUpdateHandler.MonitorParameterFileUpdateData = null;
                        myData.TargetInformation.Save();
                    }
                    else if(Data is FreeParameterFileUpdateInfoEventsArgs)
                    {
                        FreeParameterFileUpdateInfoEventsArgs myData = (FreeParameterFileUpdateInfoEventsArgs)Data;
                        _OsFreeParameterUpdateHandler.FreeParameterFileUpdateData = null;
                        myData.TargetInformation.Save();
                    }
                        

                    // An empty stack ends the run with a completion message. Otherwise the next
                    // entry is popped and downloaded, exactly as in ContinueOfTheUpdates.
                    if (_UpdateWorkingList.Count == 0)
                    {
                        AddNewUserInfo("");
                        AddNewUserInfo("The update process is complete...");
                        AddNewUserInfo("--> click on the >Exist< button to close this tool.");
                    }
                    else
                    {
                        _CurrentUpdateEntry = _UpdateWorkingList.Pop();
                        if(StartPreparationOfNextUpdateEntry() == false)
                        {
                            break;
                        }
                        AddNewUserInfo("Update of \"" + _CurrentUpdateEntry.Text + "\" :",Color.Blue);
                        StateChange(eAsyncUpdateState.eOsUpdate_Downloading);
                        _WebLoaderFile.Download();
                    }
                    break;

            }

        }

        /// <summary>
        /// Writes the schedule line, then for a web source builds its downloader and its subfolders
        /// under the update folder. Other source types return true without either step.
        /// </summary>
        private bool StartPreparationOfNextUpdateEntry()
        {
            AddNewUserInfo("");

            AddNewUserInfo("Schedule update for \"" + _CurrentUpdateEntry.Text + "\"", Color.Blue);
            if (_CurrentUpdateEntry.SourceType == UpdateEntry.eSourceType.IsWebSource)
            {

                if (InitCurrentUpdateEntryDownload(_CurrentUpdateEntry) == false)
                {
                    AddToCurrentUserInfo("", Color.Red);

                    AddNewUserInfo("--> Error: Building of downloader for the update failed.",Color.Red);
                    AddNewUserInfo("--> To close click on the >Exist< button please. ", Color.Red);


                    return false;
                }

             
                // Existing subfolders are wiped and recreated. For example, RelativePath "A\B"
                // rebuilds Update\A and then Update\A\B, each empty.
                if (AddSubDir(_os100UpdateDirectory, _CurrentUpdateEntry.RelativePath,true) == false)
                {
                    AddToCurrentUserInfo("", Color.Red);

                    AddNewUserInfo("--> Error during generating sub directories > " + _CurrentUpdateEntry.RelativePath + " <",Color.Red);
                    AddNewUserInfo("--> under the directory > " + _os100UpdateDirectory.FullName + " <",Color.Red);
                    AddNewUserInfo("--> To close click on the >Exist< button please. ", Color.Red);

                    return false;
                }
                AddToCurrentUserInfo(" successfull", Color.DarkGreen);
            }
            return true;
        }

        /// <summary>
        /// Used when an entry is skipped or has no changes. It either reports the end, including
        /// how the caller will be restarted, or pops and downloads the next entry.
        /// </summary>
        private void ContinueOfTheUpdates()
        {
            if (_UpdateWorkingList.Count == 0)
            {
                AddNewUserInfo("");
                AddNewUserInfo("No more updates available ...");
                AddNewUserInfo("--> click on the >Exist< button to close this tool.");

                // The message follows Restart: only non-admin runs with the Restart and CallerExit
                // flags start the caller again.
                if (_CmdLineParser.Restart == true && _CmdLineParser.CallerExit == true)
                {
                    if(_AdminTools.IsAdministrator() == true)
                    {
                        AddNewUserInfo("--> The " + _CmdLineParser.CallerFileInfo.Name + " have to be restarted manually.");
                    }
                    else
                    {
                        AddNewUserInfo("--> The " + _CmdLineParser.CallerFileInfo.Name + " will restart automatically.");
                    }
                }

                
            }
            else
            {
                AddNewUserInfo("");
                AddNewUserInfo("Start the next update ...");
                _CurrentUpdateEntry = _UpdateWorkingList.Pop();
                if (StartPreparationOfNextUpdateEntry() == false)
                {
                    return;
                }
                AddNewUserInfo("Download of \"" + _CurrentUpdateEntry.Text + "\" :", Color.Blue);
                StateChange(eAsyncUpdateState.eOsUpdate_Downloading);
                _WebLoaderFile.Download();
            }
        }
        
        /// <summary>
        /// False for an empty expected hash or an unreadable file. The computed value is uppercase
        /// hex, 64 characters for SHA-256's 32 bytes, and the ordinal Equals makes case count.
        /// </summary>
        private bool CheckHash(string testhash, FileInfo testfile)
        {
            if (String.IsNullOrEmpty(testhash) )
                return false;
            HashSha256 newhash = new HashSha256();
            if (newhash.Caculate(testfile) == false)
                return false;

            string newHashValue = newhash.HashValue;
            if (newHashValue.Equals(testhash) == false)
                return false;




            return true;
        }
        /// <summary>
        /// Clears SourceConfig before loading so no data from an earlier download stays in it.
        /// Returns false if the unzip gives null or the load fails.
        /// </summary>
        private bool HandleUnzipMonitorParameterSource()
        {
            FileInfo NewDataFile = UnzipCurrentWebUpdateData(_FileOs100MonitorName);
            if (NewDataFile != null)
            {
                _OsMonitorParameterUpdateHandler.SourceConfig.Clear();
                if (_OsMonitorParameterUpdateHandler.SourceConfig.Load(NewDataFile, eVerwendungsType.IsSource) == true)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Same as HandleUnzipMonitorParameterSource, for the free parameter list file.
        /// </summary>
        private bool HandleUnzipFreeParameterSource()
        {
            FileInfo NewDataFile = UnzipCurrentWebUpdateData(_FileOs100FreeParameterName);
            if (NewDataFile != null)
            {
                _OsFreeParameterUpdateHandler.SourceConfig.Clear();
                if (_OsFreeParameterUpdateHandler.SourceConfig.Load(NewDataFile, eVerwendungsType.IsSource) == true)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Same as HandleUnzipMonitorParameterSource, for the base parameter list file.
        /// </summary>
        private bool HandleUnzipBaseParameterSource()
        {
            FileInfo NewDataFile = UnzipCurrentWebUpdateData(_FileOs100BaseParameterName);
            if (NewDataFile != null)
            {
                _OsBaseParameterUpdateHandler.SourceConfig.Clear();
                if (_OsBaseParameterUpdateHandler.SourceConfig.Load(NewDataFile, eVerwendungsType.IsSource) == true)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Same as HandleUnzipMonitorParameterSource, for the special data list file.
        /// </summary>
        private bool HandleUnzipSpecialDataSource()
        {
            FileInfo NewDataFile = UnzipCurrentWebUpdateData(_FileOs100SpecialDataName);
            if (NewDataFile != null)
            {
                _OsSpecialDataUpdateHandler.SourceConfig.Clear();
                if (_OsSpecialDataUpdateHandler.SourceConfig.Load(NewDataFile, eVerwendungsType.IsSource) == true)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }
        
        /// <summary>
        /// Building the Compression object with source and target is the whole extraction step. Any
        /// exception from it gives false.
        /// </summary>
        private bool Unzip(FileInfo sourcezipfile, DirectoryInfo TargetDir)
        {
            
            try
            {
                Compression Comp = new Compression(sourcezipfile, TargetDir);

                return true;
            }
            catch
            {
               
                return false;
            }
        }

        private FileInfo GetApplicationFileInfo()
        {
            string ExecutablePath = Application.ExecutablePath;
            FileInfo appfileinfo = new FileInfo(ExecutablePath);
            
            return appfileinfo;
        }
        

        private FileInfo BuildFileInfo(string fullpath)
        {
            if (String.IsNullOrEmpty(fullpath))
                return null;

           try
            {
                FileInfo fi = new FileInfo(fullpath);                
                return fi;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// The ref output is set whenever the path can be parsed, even when the file is missing. An
        /// invalid path leaves it null and returns false.
        /// </summary>
        private bool BuildAndCheckFileInfo(string fullpath, ref FileInfo NewFileInfo)
        {
            NewFileInfo = null;
            if (String.IsNullOrEmpty(fullpath))
                return false;

            try
            {
                NewFileInfo = new FileInfo(fullpath);
                return NewFileInfo.Exists;
            }
            catch(System.Exception)
            {
                return false;
            }
        }   

        /// <summary>
        /// True means only that the path could be parsed, not that it exists. Each exception type
        /// gets its own lines under the current Info node.
        /// </summary>
        private bool BuildDirectoryInfo(string fullpath, out DirectoryInfo NewDirectoryInfo)
        {
            NewDirectoryInfo = null;

            if (String.IsNullOrEmpty(fullpath))
                return false;

            try
            {
                NewDirectoryInfo = new DirectoryInfo(fullpath);
                return true;
                
            }
            catch (System.Exception ex)
            {
                if(ex is System.Security.SecurityException)
                {
                    System.Security.SecurityException secex = (System.Security.SecurityException)ex;
                    AddUserInfo("ERROR", Color.Red);
                    AddUserInfo("ERROR: SecurityException", Color.Red);
                    AddUserInfo("ERROR: Could create a DirectoryInfo for:", Color.Red);
                    AddUserInfo("ERROR: --> " + fullpath, Color.Red);

                }
                else if(ex is System.ArgumentException)
                {
                    System.ArgumentException argex = (System.ArgumentException)ex;

                    AddUserInfo("ERROR", Color.Red);
                    AddUserInfo("ERROR: ArgumentException}", Color.Red);
                    AddUserInfo("ERROR: PATH contains invalid characters such as <, > or |",Color.Red);
                    AddUserInfo("ERROR: PATH =", Color.Red );
                    AddUserInfo("ERROR: --> " + fullpath,Color.Red);
                }
                else if(ex is System.IO.PathTooLongException)
                {
                    AddUserInfo("ERROR", Color.Red);
                    AddUserInfo("ERROR: PathTooLongException}", Color.Red);
                    AddUserInfo("ERROR: PATH is to long.",Color.Red);
                    AddUserInfo("ERROR: PATH =", Color.Red );
                    AddUserInfo("ERROR: --> " + fullpath,Color.Red);
                }
                else
                {
                    AddUserInfo("ERROR", Color.Red);
                    AddUserInfo("ERROR: " + ex.GetType().Name, Color.Red);
                    AddUserInfo("ERROR: " + ex.Message,Color.Red);
                    AddUserInfo("ERROR: PATH =", Color.Red );
                    AddUserInfo("ERROR: --> " + fullpath,Color.Red);
                }
                return false;
            }
        }
        /// <summary>
        /// True only when the path parses and the directory exists. Parse errors are already
        /// reported by BuildDirectoryInfo.
        /// </summary>
        private bool BuildAndCheckDirectoryInfo(string fullpath, out DirectoryInfo NewDirectoryInfo)
        {
            NewDirectoryInfo = null;

            if (String.IsNullOrEmpty(fullpath))
                return false;

            try
            {
                if( BuildDirectoryInfo(fullpath, out NewDirectoryInfo) == true )
                {
                    return NewDirectoryInfo.Exists;
                }
                else
                {
                    return false;
                }


            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Creating an existing directory does nothing, so true can also mean it was already there.
        /// Errors are reported with the path.
        /// </summary>
        private bool CreateDirectory(DirectoryInfo Directory)
        {
            try
            {
                if (Directory == null)
                    return false;

                Directory.Create();

                return true;

            }
            catch (System.Exception ex)
            {
                if (ex is System.IO.IOException)
                {
                    System.IO.IOException secex = (System.IO.IOException)ex;

                    AddUserInfo("ERROR", Color.Red);
                    AddUserInfo("ERROR: IOException}", Color.Red);
                    AddUserInfo("ERROR: The directory cannot be created.", Color.Red);
                    AddUserInfo("ERROR: PATH =", Color.Red);
                    AddUserInfo("ERROR: --> " + Directory.FullName, Color.Red);

                }
                else
                {
                    AddUserInfo("ERROR", Color.Red);
                    AddUserInfo("ERROR: " + ex.GetType().Name, Color.Red);
                    AddUserInfo("ERROR: " + ex.Message, Color.Red);
                    AddUserInfo("ERROR: PATH =", Color.Red);
                    AddUserInfo("ERROR: --> " + Directory.FullName, Color.Red);
                }
                return false;
            }              
        }

        /// <summary>
        /// Splits on backslashes and skips empty parts, so "\Monitoring\Monitor" creates two
        /// levels. Each level must stay below the previous one, which makes a ".." part fail the
        /// whole call.
        /// </summary>
        private bool AddSubDir(DirectoryInfo Root, string RelativePath,bool WithDataDelete)
        {
            string SearchPath = RelativePath;

            string[] directories = SearchPath.Split('\\');

            DirectoryInfo OldDir = Root;
            for(int i=0; i<directories.Length;i++)
            {
                if (directories[i].Length > 0)
                {
                    string path = OldDir.FullName + "\\" + directories[i];
                    if (IsBelowDirectory(OldDir, path) == false)
                        return false;
                    DirectoryInfo NewDir = CreateDir(path, WithDataDelete);
                    if (NewDir == null)
                        return false;

                    OldDir = NewDir;
                }

            }
            return true;

        }

        /// <summary>
        /// The root gets a trailing separator before the prefix test, so C:\Up does not match
        /// C:\Update\x. The root itself does not count as below, case is ignored, and an invalid
        /// path gives false.
        /// </summary>
        private static bool IsBelowDirectory(DirectoryInfo root, string path)
        {
            try
            {
                string rootPath = Path.GetFullPath(root.FullName).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                string fullPath = Path.GetFullPath(path);
                return fullPath.StartsWith(rootPath, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// With WithDataDelete, an existing directory is deleted with its content and created again
        /// empty. Any exception gives null.
        /// </summary>
        private DirectoryInfo CreateDir(string fullpath,bool WithDataDelete)
        {
            try
            {
               
                DirectoryInfo NewDir = new DirectoryInfo(fullpath);
                if (NewDir.Exists == true)
                {
                    if (WithDataDelete == true)
                    {
                        NewDir.Delete(true);
                        NewDir.Create();
                    }
                }
                else
                {
                    NewDir.Create();
                }

                return NewDir;

            }
           catch(System.Exception ex)
            {
                string Test = ex.Message;

                return null;
            }
        }


        private bool CopyDir(DirectoryInfo source,DirectoryInfo target)
        {
            // target darf nicht in source liegen
            // rekusiv ,weil alles Unterverzeichnise auch kopiert werden

            if (source.Exists == false)
                return false;
            if (target.Exists == false)
                return false;

            DirectoryInfo[] DirList = source.GetDirectories();
            FileInfo[] FileList = source.GetFiles();

            string TargetDir = target.FullName;

            foreach (FileInfo f in FileList)
            {
                string filename = System.IO.Path.Combine(TargetDir, f.Name);
                f.CopyTo(filename, false);
                ChangeInfoText("Copy of " + f.Name);
            }

            foreach (DirectoryInfo d in DirList)
            {
                string path = System.IO.Path.Combine(TargetDir, d.Name);
                DirectoryInfo TargetSubDir = new DirectoryInfo(path);
                if(TargetSubDir.Exists == false)
                {
                    TargetSubDir.Create();
                    TargetSubDir = new DirectoryInfo(path);
                   
                }
                CopyDir(d, TargetSubDir);
            }

            return true;
        }

        /// <summary>
        /// Sets the status bar text, marshalled to the UI thread. Empty text clears the status line
        /// after a step.
        /// </summary>
        private bool ChangeInfoText(string Text)
        {
            if(statusStrip.InvokeRequired == true)
            {
                return (bool)(statusStrip.Invoke(new Func<string, bool>(ChangeInfoText), Text));
            }
            toolStripStatusLabelInfo.Text = Text;
            return true;
        }

        //#####################################################################
        // Copy Monitor Parameter

        private void InitAutoUpdateTargetThread(ref OsMonitorParameterInformation SourceInformation,
                                                 ref OsMonitorParameterInformation TargetInformation)
        {
            // Does nothing while an update data object exists; StateMashine sets it to null after
            // a monitor copy ends, so the next monitor entry gets a new one.
            if (_OsMonitorParameterUpdateHandler.MonitorParameterFileUpdateData != null)
                return;

            _OsMonitorParameterUpdateHandler.MonitorParameterFileUpdateData = new MonitorParameterFileUpdateData(ref SourceInformation, ref TargetInformation);

            MonitorParameterFileUpdateData UpdateTarget = _OsMonitorParameterUpdateHandler.MonitorParameterFileUpdateData;

            // All three events go to one handler, which tells them apart by InfoEventType.
            UpdateTarget.CopyEnd       += new EventHandler<MonitorParameterFileUpdateInfoEventsArgs>(OnAutoUpdateCopyMonitorEventHandler);
            UpdateTarget.CopyProgress  += new EventHandler<MonitorParameterFileUpdateInfoEventsArgs>(OnAutoUpdateCopyMonitorEventHandler);
            UpdateTarget.CopyError     += new EventHandler<MonitorParameterFileUpdateInfoEventsArgs>(OnAutoUpdateCopyMonitorEventHandler);
        }
        /// <summary>
        /// Unsubscribes the three handlers but leaves the object in place.
        /// </summary>
        private void DestroyOldAutoUpdateTarget()
        {
            MonitorParameterFileUpdateData UpdateTarget = _OsMonitorParameterUpdateHandler.MonitorParameterFileUpdateData;

            if (UpdateTarget != null)
            {
                UpdateTarget.CopyEnd -= new EventHandler<MonitorParameterFileUpdateInfoEventsArgs>(OnAutoUpdateCopyMonitorEventHandler);
                UpdateTarget.CopyProgress -= new EventHandler<MonitorParameterFileUpdateInfoEventsArgs>(OnAutoUpdateCopyMonitorEventHandler);
                UpdateTarget.CopyError -= new EventHandler<MonitorParameterFileUpdateInfoEventsArgs>(OnAutoUpdateCopyMonitorEventHandler);
            }
        }

        /// <summary>
        /// Runs on the worker thread. The end event saves the target, sets TargetUpdated and
        /// re-enters StateMashine, which pops the next entry. Error events only add a red line and
        /// leave the state as it is, and any other event only updates the status bar.
        /// </summary>
        private void OnAutoUpdateCopyMonitorEventHandler(object sender, MonitorParameterFileUpdateInfoEventsArgs args)
        {

            switch (args.InfoEventType)
            {
                case eInfoEventType.IsEndInfo:

                    AddNewUserInfo(args.Text);
                    args.TargetInformation.Save();


                    StateChange(eAsyncUpdateState.eOsUpdate_TargetUpdated);
                    ChangeInfoText("");
                    StateMashine(args);

                    break;
                case eInfoEventType.IsErrorInfo:
                    AddNewUserInfo(args.Text, Color.Red);
                    break;
                default:
                    ChangeInfoText(args.Text);
                    break;

            }

        }


        //#####################################################################
        // Copy Free Parameter

        private void InitAutoUpdateTargetThread(ref OsFreeParameterInformation SourceInformation,
                                                 ref OsFreeParameterInformation TargetInformation)
        {
            // Same guard as for monitor data; StateMashine clears this object after a free
            // parameter copy ends.
            if (_OsFreeParameterUpdateHandler.FreeParameterFileUpdateData != null)
                return;

            _OsFreeParameterUpdateHandler.FreeParameterFileUpdateData = new FreeParameterFileUpdateData(ref SourceInformation, ref TargetInformation);

            FreeParameterFileUpdateData UpdateTarget = _OsFreeParameterUpdateHandler.FreeParameterFileUpdateData;

            // One handler takes all three events, as for monitor data.
            UpdateTarget.CopyEnd += new EventHandler<FreeParameterFileUpdateInfoEventsArgs>(OnAutoUpdateCopyFreeParameterEventHandler);
            UpdateTarget.CopyProgress += new EventHandler<FreeParameterFileUpdateInfoEventsArgs>(OnAutoUpdateCopyFreeParameterEventHandler);
            UpdateTarget.CopyError += new EventHandler<FreeParameterFileUpdateInfoEventsArgs>(OnAutoUpdateCopyFreeParameterEventHandler);
        }
        /// <summary>
        /// Unsubscribes the three handlers but leaves the object in place.
        /// </summary>
        private void DestroyOldAutoFreeParameterUpdateTarget()
        {
            FreeParameterFileUpdateData UpdateTarget = _OsFreeParameterUpdateHandler.FreeParameterFileUpdateData;

            if (UpdateTarget != null)
            {
                UpdateTarget.CopyEnd -= new EventHandler<FreeParameterFileUpdateInfoEventsArgs>(OnAutoUpdateCopyFreeParameterEventHandler);
                UpdateTarget.CopyProgress -= new EventHandler<FreeParameterFileUpdateInfoEventsArgs>(OnAutoUpdateCopyFreeParameterEventHandler);
                UpdateTarget.CopyError -= new EventHandler<FreeParameterFileUpdateInfoEventsArgs>(OnAutoUpdateCopyFreeParameterEventHandler);
            }
        }

        /// <summary>
        /// Same steps as the monitor handler, for free parameter copies.
        /// </summary>
        private void OnAutoUpdateCopyFreeParameterEventHandler(object sender, FreeParameterFileUpdateInfoEventsArgs args)
        {

            switch (args.InfoEventType)
            {
                case eInfoEventType.IsEndInfo:

                    AddNewUserInfo(args.Text);
                    args.TargetInformation.Save();

                    StateChange(eAsyncUpdateState.eOsUpdate_TargetUpdated);
                    ChangeInfoText("");
                    StateMashine(args);
                    break;
                case eInfoEventType.IsErrorInfo:
                    AddNewUserInfo(args.Text, Color.Red);
                    break;
                default:
                    ChangeInfoText(args.Text);
                    break;

            }

        }


        //#####################################################################
        // Copy Base Parameter

        private void InitAutoUpdateTargetThread(ref OsBaseParameterInformation SourceInformation,
                                                 ref OsBaseParameterInformation TargetInformation)
        {
            // Does nothing while a base parameter update data object exists.
            if (_OsBaseParameterUpdateHandler.BaseParameterFileUpdateData != null)
                return;

            _OsBaseParameterUpdateHandler.BaseParameterFileUpdateData = new BaseParameterFileUpdateData(ref SourceInformation, ref TargetInformation);

            BaseParameterFileUpdateData UpdateTarget = _OsBaseParameterUpdateHandler.BaseParameterFileUpdateData;

            UpdateTarget.CopyEnd += new EventHandler<BaseParameterFileUpdateInfoEventsArgs>(OnAutoUpdateCopyBaseParameterEventHandler);
            UpdateTarget.CopyProgress += new EventHandler<BaseParameterFileUpdateInfoEventsArgs>(OnAutoUpdateCopyBaseParameterEventHandler);
            UpdateTarget.CopyError += new EventHandler<BaseParameterFileUpdateInfoEventsArgs>(OnAutoUpdateCopyBaseParameterEventHandler);
        }
        /// <summary>
        /// Unsubscribes the three handlers but leaves the object in place.
        /// </summary>
        private void DestroyOldAutoBaseParameterUpdateTarget()
        {
            BaseParameterFileUpdateData UpdateTarget = _OsBaseParameterUpdateHandler.BaseParameterFileUpdateData;

            if (UpdateTarget != null)
            {
                UpdateTarget.CopyEnd -= new EventHandler<BaseParameterFileUpdateInfoEventsArgs>(OnAutoUpdateCopyBaseParameterEventHandler);
                UpdateTarget.CopyProgress -= new EventHandler<BaseParameterFileUpdateInfoEventsArgs>(OnAutoUpdateCopyBaseParameterEventHandler);
                UpdateTarget.CopyError -= new EventHandler<BaseParameterFileUpdateInfoEventsArgs>(OnAutoUpdateCopyBaseParameterEventHandler);
            }
        }

        /// <summary>
        /// Same steps as the monitor handler, for base parameter copies.
        /// </summary>
        private void OnAutoUpdateCopyBaseParameterEventHandler(object sender, BaseParameterFileUpdateInfoEventsArgs args)
        {

            switch (args.InfoEventType)
            {
                case eInfoEventType.IsEndInfo:

                    AddNewUserInfo(args.Text);
                    args.TargetInformation.Save();


                    StateChange(eAsyncUpdateState.eOsUpdate_TargetUpdated);
                    ChangeInfoText("");
                    StateMashine(args);
                    break;
                case eInfoEventType.IsErrorInfo:
                    AddNewUserInfo(args.Text, Color.Red);
                    break;
                default:
                    ChangeInfoText(args.Text);
                    break;

            }

        }

        //#####################################################################
        // Copy Special Data
        //---------------------------------------------------------------------



        private void InitAutoUpdateTargetThread(ref OsSpecialDataInformation SourceInformation,
                                                ref OsSpecialDataInformation TargetInformation)
        {
            // Does nothing while a special data update data object exists.
            if (_OsSpecialDataUpdateHandler.SpecialDataFileUpdateData != null)
                return;

            _OsSpecialDataUpdateHandler.SpecialDataFileUpdateData = new SpecialDataFileUpdateData(ref SourceInformation, ref TargetInformation);

            SpecialDataFileUpdateData UpdateTarget = _OsSpecialDataUpdateHandler.SpecialDataFileUpdateData;

            UpdateTarget.CopyEnd += new EventHandler<SpecialDataFileUpdateInfoEventsArgs>(OnAutoUpdateCopySpecialDataEventHandler);
            UpdateTarget.CopyProgress += new EventHandler<SpecialDataFileUpdateInfoEventsArgs>(OnAutoUpdateCopySpecialDataEventHandler);
            UpdateTarget.CopyError += new EventHandler<SpecialDataFileUpdateInfoEventsArgs>(OnAutoUpdateCopySpecialDataEventHandler);
        }
        /// <summary>
        /// Unsubscribes the three handlers but leaves the object in place.
        /// </summary>
        private void DestroyOldAutoSpecialDataUpdateTarget()
        {
            SpecialDataFileUpdateData UpdateTarget = _OsSpecialDataUpdateHandler.SpecialDataFileUpdateData;

            if (UpdateTarget != null)
            {
                UpdateTarget.CopyEnd -= new EventHandler<SpecialDataFileUpdateInfoEventsArgs>(OnAutoUpdateCopySpecialDataEventHandler);
                UpdateTarget.CopyProgress -= new EventHandler<SpecialDataFileUpdateInfoEventsArgs>(OnAutoUpdateCopySpecialDataEventHandler);
                UpdateTarget.CopyError -= new EventHandler<SpecialDataFileUpdateInfoEventsArgs>(OnAutoUpdateCopySpecialDataEventHandler);
            }
        }

        /// <summary>
        /// Same steps as the monitor handler, for special data copies.
        /// </summary>
        private void OnAutoUpdateCopySpecialDataEventHandler(object sender, SpecialDataFileUpdateInfoEventsArgs args)
        {

            switch (args.InfoEventType)
            {
                case eInfoEventType.IsEndInfo:

                    AddNewUserInfo(args.Text);
                    args.TargetInformation.Save();


                    StateChange(eAsyncUpdateState.eOsUpdate_TargetUpdated);
                    ChangeInfoText("");
                    StateMashine(args);
                    break;
                case eInfoEventType.IsErrorInfo:
                    AddNewUserInfo(args.Text, Color.Red);
                    break;
                default:
                    ChangeInfoText(args.Text);
                    break;

            }

        }
        //---------------------------------------------------------------------
        //#####################################################################

        private void CloseProcessByName(string Name)
        {
            // Collects the main window handle of each process with the given name and sends the
            // same message to each. A process without a main window gives IntPtr.Zero. Any
            // exception adds one error line.
            try
            {
                List<IntPtr> processIds = new List<IntPtr>();
                processIds = (from x in Process.GetProcessesByName(Name).ToList() select x.MainWindowHandle).ToList();

                foreach (IntPtr ProcessId in processIds)
                {
                    melleria.Tools.AdminTools.WinAPIWrapper.SendMessage(ProcessId, 0x10, IntPtr.Zero, IntPtr.Zero);
                }
            }
            catch (Exception) 
            {
                AddUserInfo("ERROR: CloseProcessByName", Color.Red);
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnClosing(e);
        }

        /// <summary>
        /// Computes the SHA-256 of a file and keeps the value as an uppercase hex string for
        /// CheckHash.
        /// </summary>
        internal class HashSha256
        {
            private FileInfo _fileinfo = null;
            private string _hashvalue = "";
            public FileInfo FileInfo
            {
                get { return _fileinfo; }
            }
            public string HashValue
            {
                get { return _hashvalue; }
            }
            public HashSha256()
            {

            }
            /// <summary>
            /// Returns false for null, missing or unreadable files. The whole file is hashed from
            /// position 0, and each byte becomes two hex digits, so 0x0A becomes "0A".
            /// </summary>
            public bool Caculate(FileInfo SourceFileInfo)
            {
                if (SourceFileInfo == null)
                    return false;

                if (SourceFileInfo.Exists == false)
                    return false;

                _fileinfo = SourceFileInfo;
                try
                {
                    using (SHA256 sha256Hash = SHA256.Create())
                    {
                        FileStream fs = _fileinfo.Open(FileMode.Open);
                        fs.Position = 0;

                        byte[] hash = sha256Hash.ComputeHash(fs);
                        _hashvalue = "";
                        for (int i = 0; i < hash.Length; i++)
                        {
                            _hashvalue += String.Format("{0:X2}", hash[i]);
                        }
                        fs.Close();
                    }
                    return true;
                }
                catch 
                {
                    return false;
                }
            }

          
        }
        /// <summary>
        /// Records which of the two folder checks in InitFileAndDirectories succeeded.
        /// </summary>
        private enum eUpdateData
        {
            NoData,
            SourceExist,
            TargetExist,
            SourceAndTargetExist
        }

        /// <summary>
        /// The update folders give SourceExist, and the monitor list gives TargetExist or both.
        /// Only when neither succeeds does the result stay NoData.
        /// </summary>
        private eUpdateData InitFileAndDirectories()
        {
            eUpdateData Result = eUpdateData.NoData;
            if( BuildAndCheckOsUpdateDirectories() == true )
            {
                Result = eUpdateData.SourceExist;
            }

            if (BuildAndCheckTargetInfoList() == true)
            {
                if (Result == eUpdateData.SourceExist)
                {
                    Result = eUpdateData.SourceAndTargetExist;
                }
                else
                {
                    Result = eUpdateData.TargetExist;
                }
            }


            return Result;
        }



        /// <summary>
        /// Sets _State and returns true in every case, including when the state is unchanged.
        /// </summary>
        private bool StateChange(eAsyncUpdateState newstate)
        {
            if (_State.Equals(newstate) == true)
                return true;

            _State = newstate;
            return true;

        }

        /// <summary>
        /// Shows the hidden logging pane and attaches the save menu to the Logging tree. The click
        /// handler is wired here, so it exists only when logging is on.
        /// </summary>
        private void InitLogging()
        {
            if (_CmdLineParser.LoggingActive == false)
                return;
            splitContainer1.Panel1Collapsed = false;

            tvwTarget.ContextMenuStrip = contextMenuStripLogging;

            saveLoggingToolStripMenuItem.Click += new EventHandler(saveLoggingToolStripMenuItem_Click);
        }
        /// <summary>
        /// Writes only the top-level lines of the Info and Logging trees, then the Source tree from
        /// its top node down through SaveSupNodes. An empty file name after the dialog writes
        /// nothing.
        /// </summary>
        private void saveLoggingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (_CmdLineParser.LoggingActive == false)
                return;

            saveFileDialog.Filter = "txt File|*.txt";
            saveFileDialog.Title = "Save logging information";

            saveFileDialog.DefaultExt = "txt";
            saveFileDialog.ShowDialog();
            if (saveFileDialog.FileName != "")
            {
                _FullFileName_logfile = saveFileDialog.FileName;

                FileStream LoggingStream = new FileStream(saveFileDialog.FileName, System.IO.FileMode.Create);
                StreamWriter LoggingWriter = new StreamWriter(LoggingStream);

                LoggingWriter.WriteLine("Info");
                String Text = "";
                foreach (TreeNode Entry in tvwInfo.Nodes)
                {
                    Text = "- " + Entry.Text;

                    LoggingWriter.WriteLine(Text);
                }
                LoggingWriter.WriteLine("");

                LoggingWriter.WriteLine("Logging");
                foreach (TreeNode Entry in tvwTarget.Nodes)
                {
                    Text = "- " + Entry.Text;
                    LoggingWriter.WriteLine(Text);
                }
                LoggingWriter.WriteLine("");

                LoggingWriter.WriteLine("Source");
                String Offset = "--";
                // TopNode is the first visible node of the tree, normally the "Source Information"
                // root.
                Text = Offset + " " + tvwSource.TopNode.Text;
                LoggingWriter.WriteLine(Text);
                SaveSupNodes(tvwSource.TopNode, LoggingWriter, Offset);



                LoggingWriter.Close();
            }
        }

        /// <summary>
        /// The offset doubles at each level: "--" for children, "----" for grandchildren, then
        /// "--------".
        /// </summary>
        private void SaveSupNodes(TreeNode root, StreamWriter writer, String offset)
        {
            if (root == null)
                return;

            String ChildOffset = offset + offset;
            foreach (TreeNode Entry in root.Nodes)
            {
                String Text = offset + " " + Entry.Text;
                writer.WriteLine(Text);

                SaveSupNodes(Entry, writer, ChildOffset);
            }
        }

        /// <summary>
        /// Releases the designer components container, which owns the image lists and context menu.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: splitContainer1 splits horizontally into the Source and Logging trees
        /// above and the Info tree below. The stop and admin-restart buttons are hidden and
        /// disabled, and ControlBox is false, so the title bar shows no close button.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabelInfo = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.btnExit = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator15 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator17 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonStopUpdating = new System.Windows.Forms.ToolStripButton();
            this.btnRestartAsAdmin = new System.Windows.Forms.ToolStripButton();
            this.imageList_24x23 = new System.Windows.Forms.ImageList(this.components);
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.gbxSource = new System.Windows.Forms.GroupBox();
            this.tvwSource = new System.Windows.Forms.TreeView();
            this.gbrTarget = new System.Windows.Forms.GroupBox();
            this.tvwTarget = new System.Windows.Forms.TreeView();
            this.gbxInfo = new System.Windows.Forms.GroupBox();
            this.tvwInfo = new System.Windows.Forms.TreeView();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.imageList_32x32 = new System.Windows.Forms.ImageList(this.components);
            this.contextMenuStripLogging = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.saveLoggingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.menuStrip.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.toolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).BeginInit();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            this.gbxSource.SuspendLayout();
            this.gbrTarget.SuspendLayout();
            this.gbxInfo.SuspendLayout();
            this.contextMenuStripLogging.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(533, 24);
            this.menuStrip.TabIndex = 2;
            this.menuStrip.Text = "menuStrip";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("exitToolStripMenuItem.Image")));
            this.exitToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.X)));
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(136, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabelInfo});
            this.statusStrip.Location = new System.Drawing.Point(0, 338);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(533, 22);
            this.statusStrip.TabIndex = 3;
            this.statusStrip.Text = "statusStrip";
            // 
            // toolStripStatusLabelInfo
            // 
            this.toolStripStatusLabelInfo.Name = "toolStripStatusLabelInfo";
            this.toolStripStatusLabelInfo.Size = new System.Drawing.Size(0, 17);
            // 
            // toolStrip
            // 
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnExit,
            this.toolStripSeparator3,
            this.toolStripSeparator4,
            this.toolStripSeparator15,
            this.toolStripSeparator6,
            this.toolStripSeparator17,
            this.toolStripButtonStopUpdating,
            this.btnRestartAsAdmin});
            this.toolStrip.Location = new System.Drawing.Point(0, 24);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(533, 25);
            this.toolStrip.TabIndex = 4;
            this.toolStrip.Text = "toolStrip1";
            // 
            // btnExit
            // 
            this.btnExit.Image = ((System.Drawing.Image)(resources.GetObject("btnExit.Image")));
            this.btnExit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(46, 22);
            this.btnExit.Text = "Exit";
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            this.toolStripSeparator4.Visible = false;
            // 
            // toolStripSeparator15
            // 
            this.toolStripSeparator15.Name = "toolStripSeparator15";
            this.toolStripSeparator15.Size = new System.Drawing.Size(6, 25);
            this.toolStripSeparator15.Visible = false;
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(6, 25);
            this.toolStripSeparator6.Visible = false;
            // 
            // toolStripSeparator17
            // 
            this.toolStripSeparator17.Name = "toolStripSeparator17";
            this.toolStripSeparator17.Size = new System.Drawing.Size(6, 25);
            this.toolStripSeparator17.Visible = false;
            // 
            // toolStripButtonStopUpdating
            // 
            this.toolStripButtonStopUpdating.Enabled = false;
            this.toolStripButtonStopUpdating.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonStopUpdating.Image")));
            this.toolStripButtonStopUpdating.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonStopUpdating.Name = "toolStripButtonStopUpdating";
            this.toolStripButtonStopUpdating.Size = new System.Drawing.Size(108, 22);
            this.toolStripButtonStopUpdating.Text = "Stop Download";
            this.toolStripButtonStopUpdating.Visible = false;
            // 
            // btnRestartAsAdmin
            // 
            this.btnRestartAsAdmin.Enabled = false;
            this.btnRestartAsAdmin.Image = ((System.Drawing.Image)(resources.GetObject("btnRestartAsAdmin.Image")));
            this.btnRestartAsAdmin.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnRestartAsAdmin.Name = "btnRestartAsAdmin";
            this.btnRestartAsAdmin.Size = new System.Drawing.Size(155, 22);
            this.btnRestartAsAdmin.Text = "Restart As Administrator";
            this.btnRestartAsAdmin.Visible = false;
            this.btnRestartAsAdmin.Click += new System.EventHandler(this.btnRestartAsAdmin_Click);
            // 
            // imageList_24x23
            // 
            this.imageList_24x23.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList_24x23.ImageStream")));
            this.imageList_24x23.TransparentColor = System.Drawing.Color.Magenta;
            this.imageList_24x23.Images.SetKeyName(0, "A");
            this.imageList_24x23.Images.SetKeyName(1, "M");
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 49);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.splitContainer2);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.gbxInfo);
            this.splitContainer1.Size = new System.Drawing.Size(533, 289);
            this.splitContainer1.SplitterDistance = 168;
            this.splitContainer1.TabIndex = 5;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer2.Location = new System.Drawing.Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.splitContainer3);
            this.splitContainer2.Panel2Collapsed = true;
            this.splitContainer2.Size = new System.Drawing.Size(533, 168);
            this.splitContainer2.SplitterDistance = 399;
            this.splitContainer2.TabIndex = 0;
            // 
            // splitContainer3
            // 
            this.splitContainer3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer3.Location = new System.Drawing.Point(0, 0);
            this.splitContainer3.Name = "splitContainer3";
            // 
            // splitContainer3.Panel1
            // 
            this.splitContainer3.Panel1.Controls.Add(this.gbxSource);
            // 
            // splitContainer3.Panel2
            // 
            this.splitContainer3.Panel2.Controls.Add(this.gbrTarget);
            this.splitContainer3.Size = new System.Drawing.Size(533, 168);
            this.splitContainer3.SplitterDistance = 249;
            this.splitContainer3.TabIndex = 0;
            // 
            // gbxSource
            // 
            this.gbxSource.Controls.Add(this.tvwSource);
            this.gbxSource.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbxSource.Location = new System.Drawing.Point(0, 0);
            this.gbxSource.Name = "gbxSource";
            this.gbxSource.Size = new System.Drawing.Size(249, 168);
            this.gbxSource.TabIndex = 7;
            this.gbxSource.TabStop = false;
            this.gbxSource.Text = "Source";
            // 
            // tvwSource
            // 
            this.tvwSource.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvwSource.Location = new System.Drawing.Point(3, 16);
            this.tvwSource.Name = "tvwSource";
            this.tvwSource.ShowNodeToolTips = true;
            this.tvwSource.Size = new System.Drawing.Size(243, 149);
            this.tvwSource.TabIndex = 7;
            // 
            // gbrTarget
            // 
            this.gbrTarget.Controls.Add(this.tvwTarget);
            this.gbrTarget.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbrTarget.Location = new System.Drawing.Point(0, 0);
            this.gbrTarget.Name = "gbrTarget";
            this.gbrTarget.Size = new System.Drawing.Size(280, 168);
            this.gbrTarget.TabIndex = 8;
            this.gbrTarget.TabStop = false;
            this.gbrTarget.Text = "Logging";
            // 
            // tvwTarget
            // 
            this.tvwTarget.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvwTarget.Location = new System.Drawing.Point(3, 16);
            this.tvwTarget.Name = "tvwTarget";
            this.tvwTarget.ShowNodeToolTips = true;
            this.tvwTarget.Size = new System.Drawing.Size(274, 149);
            this.tvwTarget.TabIndex = 8;
            // 
            // gbxInfo
            // 
            this.gbxInfo.Controls.Add(this.tvwInfo);
            this.gbxInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbxInfo.Location = new System.Drawing.Point(0, 0);
            this.gbxInfo.Name = "gbxInfo";
            this.gbxInfo.Size = new System.Drawing.Size(533, 117);
            this.gbxInfo.TabIndex = 9;
            this.gbxInfo.TabStop = false;
            this.gbxInfo.Text = "Info";
            // 
            // tvwInfo
            // 
            this.tvwInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvwInfo.Location = new System.Drawing.Point(3, 16);
            this.tvwInfo.Name = "tvwInfo";
            this.tvwInfo.ShowNodeToolTips = true;
            this.tvwInfo.Size = new System.Drawing.Size(527, 98);
            this.tvwInfo.TabIndex = 8;
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "A");
            this.imageList.Images.SetKeyName(1, "U");
            // 
            // imageList_32x32
            // 
            this.imageList_32x32.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList_32x32.ImageStream")));
            this.imageList_32x32.TransparentColor = System.Drawing.Color.Magenta;
            this.imageList_32x32.Images.SetKeyName(0, "Q1");
            this.imageList_32x32.Images.SetKeyName(1, "Q2");
            this.imageList_32x32.Images.SetKeyName(2, "Q3");
            // 
            // contextMenuStripLogging
            // 
            this.contextMenuStripLogging.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveLoggingToolStripMenuItem});
            this.contextMenuStripLogging.Name = "contextMenuStripLogging";
            this.contextMenuStripLogging.Size = new System.Drawing.Size(146, 26);
            // 
            // saveLoggingToolStripMenuItem
            // 
            this.saveLoggingToolStripMenuItem.Name = "saveLoggingToolStripMenuItem";
            this.saveLoggingToolStripMenuItem.Size = new System.Drawing.Size(145, 22);
            this.saveLoggingToolStripMenuItem.Text = "Save Logging";
            // 
            // frmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(533, 360);
            this.ControlBox = false;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.menuStrip);
            this.DoubleBuffered = true;
            this.Name = "frmMain";
            this.ShowIcon = false;
            this.Text = "Os Update Tool";
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).EndInit();
            this.splitContainer3.ResumeLayout(false);
            this.gbxSource.ResumeLayout(false);
            this.gbrTarget.ResumeLayout(false);
            this.gbxInfo.ResumeLayout(false);
            this.contextMenuStripLogging.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
