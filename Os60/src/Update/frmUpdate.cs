/*
 * Lets a user fetch a remote file list for one update configuration (documentation or samples),
 * check which listed files are reachable, compare them with the files already in a local target
 * folder, and download and copy the newer ones. InitConfigParameterList must run before
 * SetUpdateConfiguration(eUpdateConfiguration), which builds the Updater and loads the target list
 * into lvwConsumerTarget. The Check for Update click downloads the list file into the working
 * folder; its DownloadEnd event loads the list into listViewConsumerWorking and starts
 * _BgWChecking, whose completion prunes unreachable and not-newer entries. The download buttons
 * then start _BgWDownload, which downloads files one at a time, copies each into the target folder
 * and rewrites the target list XML. Worker-thread code reaches list views and buttons through the
 * Async* helpers, which re-run themselves on the UI thread via Invoke.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Deployment.Application;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;

using melleria.Threading;

namespace melleria.Update
{
    public partial class frmUpdate : Form
    {
        #region enum eUpdateState
        /// <summary>
        /// Stages of the update flow; _State starts at eReadyForDownload, and StateMashine is the
        /// only code here that changes it.
        /// </summary>
        public enum eUpdateState
        {
            Error = -1,
            eReadyForChecking = 0,
            eChecking = 1,
            eReadyForDownload = 2,
            eDownload = 3,
            eReadyForRestart = 4
        }
        #endregion
        #region enum eDownloadType
        /// <summary>
        /// Selects which entries Thread_Download processes: eAllFiles downloads every entry without
        /// copying it, eNewerFiles takes every entry whose AgeState is IsYounger, and eSelectFiles
        /// takes those that are also checked by the user; eSingleFile has no branch there.
        /// </summary>
        internal enum eDownloadType
        {
            eSingleFile,
            eNewerFiles,
            eSelectFiles,
            eAllFiles
        }
        #endregion
        #region enum eDownloadInfoType
        /// <summary>
        /// Kind of a DownloadInfo message; eIsDummy is 0, so it is what a DownloadInfo built with
        /// the parameterless constructor carries.
        /// </summary>
        internal enum eDownloadInfoType
        {
            eIsError = -1,
            eIsDummy = 0,
            eIsInfo = 1
        }
        #endregion
        #region class DownloadStartObjekt
        /// <summary>
        /// Argument handed to _BgWDownload.RunWorkerAsync; Thread_Download reads DownloadType to
        /// choose its branch, and every caller here passes null as DownloadObject.
        /// </summary>
        internal class DownloadStartObjekt
        {
            frmUpdate.eDownloadType _DownloadType;
            object _DownloadObject;

            public frmUpdate.eDownloadType DownloadType
            {
                get { return _DownloadType; }
            }

            public object DownloadObject
            {
                get { return _DownloadObject; }
            }

            public DownloadStartObjekt(frmUpdate.eDownloadType DownloadType, object DownloadObject)
            {
                _DownloadType = DownloadType;
                _DownloadObject = DownloadObject;
            }
        }
        #endregion
        #region class CheckInfo
        /// <summary>
        /// Result of checking one remote file: the entry and whether its CheckConnection succeeded.
        /// Thread_Checking sends it as the progress UserState, and _BgWChecking_ProgressChanged
        /// turns Exist into the row's icon.
        /// </summary>
        internal class CheckInfo
        {
            private FileEntryDataWeb _File = null;
            private bool _Exist = false;

            public FileEntryDataWeb File
            {
                get { return _File; }
            }

            public bool Exist
            {
                get { return _Exist; }
            }

            public CheckInfo() { }
            public CheckInfo(FileEntryDataWeb File, bool Exist) 
            {
                _File = File;
                _Exist = Exist;
            }
        }
        #endregion
        #region class DownloadInfo
        /// <summary>
        /// Progress payload for a file download; DownloadEvents_DownLoadProgress puts the
        /// percentage as text into Message, while _BgWDownload_ProgressChanged uses only File and
        /// the reported percentage.
        /// </summary>
        internal class DownloadInfo: CheckInfo
        {
            private string _Message = "";
            private frmUpdate.eDownloadInfoType _eInfoType;

            public string Message
            {
                get { return _Message; }
            }
            public frmUpdate.eDownloadInfoType eInfoType
            {
                get { return _eInfoType; }
            }

            public DownloadInfo() { }

            /// <summary>
            /// Message-only form with no file attached, tagged as plain information.
            /// </summary>
            public DownloadInfo(string Message) 
            {
                _Message = Message;
                _eInfoType = eDownloadInfoType.eIsInfo;
            }

            public DownloadInfo(FileEntryDataWeb File, bool Exist, string Message, frmUpdate.eDownloadInfoType InfoType) : base(File, Exist) 
            {
                _Message = Message;
                _eInfoType = eDownloadInfoType.eIsInfo;
            }
        }
        #endregion

        #region class UpdateConfigParameter
        /// <summary>
        /// Read-only set of values for one update configuration: name, window headline, URL of the
        /// remote file list XML, local working folder for downloads, and local path of the target
        /// file list XML. The field defaults are always replaced by the only constructor, even with
        /// null.
        /// </summary>
        public class UpdateConfigParameter
        {
            string _Name = "Docs";
            string _HeadLine = "Update OS 6.0 documentation";
            eUpdateConfiguration _Configuration;
            Uri _SourceUrl;
            DirectoryInfo _WorkingDir;
            FileInfo _TargetFile;

            public eUpdateConfiguration Configuration
            {
                get { return _Configuration; }
            }

            public string Name
            {
                get { return _Name; }
            }

            public string HeadLine
            {
                get { return _HeadLine; }
            }

            public Uri SourceUrl
            {
                get { return _SourceUrl; }
            }

            public DirectoryInfo WorkingDir
            {
                get { return _WorkingDir; }
            }

            public FileInfo TargetFile
            {
                get { return _TargetFile; }
            }

            public UpdateConfigParameter(eUpdateConfiguration Configuration, string Name, string HeadLine, Uri SourceUrl, DirectoryInfo WorkingDir, FileInfo TargetFile)
            {
                _Configuration = Configuration;
                _Name = Name;
                _HeadLine = HeadLine;
                _SourceUrl = SourceUrl;
                _WorkingDir = WorkingDir;
                _TargetFile = TargetFile;
            }

        }
        #endregion
        #region class UpdateConfigParameterList
        /// <summary>
        /// Builds and holds one UpdateConfigParameter per eUpdateConfiguration, keyed by that
        /// configuration, derived from one server root URL and two local root folders.
        /// </summary>
        public class UpdateConfigParameterList
        {
            Uri _RootSourceUrl;
            Dictionary<eUpdateConfiguration, UpdateConfigParameter> _Configurationen = new Dictionary<eUpdateConfiguration, UpdateConfigParameter>();
            DirectoryInfo _ApplicationDir;
            DirectoryInfo _RootTargetDir;

            public Dictionary<eUpdateConfiguration, UpdateConfigParameter> Configurationen
            {
                get { return _Configurationen; }
            }

            /// <summary>
            /// If any argument is null the constructor returns early and Configurationen stays
            /// empty, so SetUpdateConfiguration(eUpdateConfiguration) later finds no key and does
            /// nothing.
            /// </summary>
            public UpdateConfigParameterList(Uri RootSourceUrl, DirectoryInfo ApplicationDir, DirectoryInfo RootTargetDir)
            {
                if (RootSourceUrl == null)
                    return;
                if (ApplicationDir == null)
                    return;
                if (RootTargetDir == null)
                    return;
                _RootSourceUrl = RootSourceUrl;
                _ApplicationDir = ApplicationDir;
                _RootTargetDir = RootTargetDir;

                // Registers the documentation and samples configurations; each key can be added
                // only once, because Dictionary.Add throws ArgumentException on a duplicate.
                AddNewConfigurationen(eUpdateConfiguration.eDocumentenUpdate, "Docs", "Update OS 6.0 documentation", "Os60FileListDocs.xml", "Docs");
                AddNewConfigurationen(eUpdateConfiguration.eSamplesUpdate, "Samples", "Update OS 6.0 Samples", "Os60FileListSamples.xml", "Samples");
            }

            /// <summary>
            /// Derives the three locations for one configuration from the roots. With Parentdirname
            /// "Docs" and Filelistname "Os60FileListDocs.xml", the source URL is the root followed
            /// by "Data/Docs/Os60FileListDocs.xml", the working folder is the application folder
            /// plus "\Working", and the target file is the target root plus
            /// "\Data\Docs\Os60FileListDocs.xml".
            /// </summary>
            private void AddNewConfigurationen(eUpdateConfiguration Configuration, string Name, string HeadLine, string Filelistname, string Parentdirname)
            {
                Uri SourceUrl = null;

                // Inserts a slash only when the root does not already end with one, so roots with
                // and without a trailing slash give the same single-slash URL.
                if(_RootSourceUrl.AbsoluteUri.EndsWith("/"))
                    SourceUrl = new Uri(_RootSourceUrl + "Data/" + Parentdirname + "/" + Filelistname);
                else
                    SourceUrl = new Uri(_RootSourceUrl + "/Data/" +  Parentdirname + "/" + Filelistname);

                // Every configuration gets the same working folder under the application folder.
                DirectoryInfo WorkingDir = new DirectoryInfo(_ApplicationDir.FullName + @"\Working");

                FileInfo TargetFile = new FileInfo(_RootTargetDir + @"\Data\" + Parentdirname + "\\" + Filelistname);
                _Configurationen.Add(Configuration, new UpdateConfigParameter(Configuration, Name, HeadLine, SourceUrl, WorkingDir, TargetFile));
            }

        }
        #endregion
        /// <summary>
        /// Current stage of the flow; only StateMashine writes it.
        /// </summary>
        eUpdateState _State = eUpdateState.eReadyForDownload;
        /// <summary>
        /// Lock object taken when download event handlers clear _IsdownLoading.
        /// </summary>
        object _Mutex = new object();
        /// <summary>
        /// Remote file list of the selected configuration, created anew for each check by
        /// InitFileListDownload; its FileEntryDataWeb entries are linked to rows of
        /// listViewConsumerWorking through Tag.
        /// </summary>
        UpdateDataWeb _ConsumerSourceData = null;
        /// <summary>
        /// Installed file list of the selected configuration in the target folder, shown in
        /// lvwConsumerTarget and rewritten after downloads.
        /// </summary>
        UpdateData _ConsumerTargetData = null;
        /// <summary>
        /// Line in lvwDowloadInfo that shows the count of new files; set when checking completes
        /// and rewritten after each downloaded file.
        /// </summary>
        ListViewItem _DowloadInfoItem = null;
        /// <summary>
        /// Carries name, source list URL, target list file and working folder of the selected
        /// configuration.
        /// </summary>
        Updater _UpdaterTool = null;
        eUpdateConfiguration _UpdateConfiguration;
        Uri _Url = null;
        DirectoryInfo _TargetDir = null;
        /// <summary>
        /// Selected configuration; InitFileListDownload does nothing while it is null.
        /// </summary>
        UpdateConfigParameter _Configuration = null;
        bool _IsSafety = false;
        #region Background workers
        /// <summary>
        /// Worker that checks reachability of every remote entry; created once in InitForm.
        /// </summary>
        BgW _BgWChecking = null;
        /// <summary>
        /// Row whose text the progress handlers rewrite: a line in lvwDowloadInfo during the list
        /// download, and the row of the file being fetched in listViewConsumerWorking during
        /// Thread_Download.
        /// </summary>
        ListViewItem _ListViewItem = null;
        BgW _BgWDownload = null;
        /// <summary>
        /// Set before each file download and cleared by the download event handlers;
        /// Thread_Download polls it to wait until the current file is finished.
        /// </summary>
        bool _IsdownLoading = false;
        #endregion
        /// <summary>
        /// Null until InitConfigParameterList runs.
        /// </summary>
        UpdateConfigParameterList _ConfigParameterList = null;

        #region public properties
        /// <summary>
        /// This property and ToolStripMain both always return null; neither exposes the form's
        /// strips.
        /// </summary>
        [Browsable(false)]
        public StatusStrip StatusStripMain
        {
            get { return null; }
        }

        [Browsable(false)]
        public ToolStrip ToolStripMain
        {
            get { return null; }
        }

        public eUpdateConfiguration Configuration
        {
            get { return _UpdateConfiguration; }
            set { _UpdateConfiguration = value; }
        }

        /// <summary>
        /// The setter stores a new Uri built from value.AbsoluteUri rather than the passed
        /// instance; null clears it.
        /// </summary>
        public Uri UpdateUrl
        {
            get { return _Url; }
            set 
            {
                if (value == null)
                {
                    _Url = null;
                    return;
                }
                _Url = new Uri(value.AbsoluteUri);
            }
        }

        /// <summary>
        /// The setter stores a new DirectoryInfo for value.FullName rather than the caller's
        /// object; null clears it.
        /// </summary>
        public DirectoryInfo TargetDir
        {
            get { return _TargetDir; }
            set 
            {
                if (value == null)
                {
                    _TargetDir = null;
                    return;
                }
                _TargetDir = new DirectoryInfo(value.FullName);
            }
        }
        #endregion
        /// <summary>
        /// Overload taking explicit locations: builds the Updater from them, titles the window with
        /// the Updater's Name, creates the target list folder if it is missing, and loads that
        /// folder's list under the name "Docs" into lvwConsumerTarget.
        /// </summary>
        private void SetUpdateConfiguration(eUpdateConfiguration Configuration, string Name, Uri SourceConfigFile, FileInfo TargetConfigFile, DirectoryInfo WorkingDir)
        {
            _UpdaterTool = new Updater(Name, SourceConfigFile, TargetConfigFile, WorkingDir);
            Text = "Update of " + _UpdaterTool.Name;
            if (TargetConfigFile.Directory.Exists == false)
                TargetConfigFile.Directory.Create();
            _ConsumerTargetData = new UpdateData("Docs", TargetConfigFile.Directory, this);
            ConsumerInitTarget();

        }

        /// <summary>
        /// Selects a configuration from _ConfigParameterList and prepares the form for it; returns
        /// without change if InitConfigParameterList has not run or the key is absent. The order
        /// matters: the target folder must exist before UpdateData is built on it, and
        /// ConsumerInitTarget needs _ConsumerTargetData already set.
        /// </summary>
        public void SetUpdateConfiguration(eUpdateConfiguration Configuration)
        {
            if (_ConfigParameterList == null)
                return;
            if (!_ConfigParameterList.Configurationen.ContainsKey(Configuration))
                return;
            _Configuration = _ConfigParameterList.Configurationen[Configuration];
            _UpdaterTool = new Updater(_Configuration.Name, _Configuration.SourceUrl, _Configuration.TargetFile, _Configuration.WorkingDir);
            Text = "Update of " + _Configuration.HeadLine;
            if (_Configuration.TargetFile.Directory.Exists == false)
                _Configuration.TargetFile.Directory.Create();
            _ConsumerTargetData = new UpdateData(_Configuration.Name, _Configuration.TargetFile.Directory, this);
            ConsumerInitTarget();

        }

        #region Constructors
        #region Construktor  
        public frmUpdate()
        {
            InitForm();
        }
        #endregion
        #region Construktor  
        /// <summary>
        /// Sets Owner first, then builds the form exactly like the parameterless constructor.
        /// </summary>
        public frmUpdate(Form Owner)
        {
            this.Owner = Owner;
            InitForm();
        }
        #endregion
        #region method InitForm
        /// <summary>
        /// Shared setup for both constructors. InitializeComponent must run first because every
        /// following line touches controls it creates. Both download buttons start disabled and are
        /// enabled only once a check finds newer files.
        /// </summary>
        private void InitForm()
        {
            InitializeComponent();

            lvwDowloadInfo.Items.Add("--> Press the >Check for Update< button for checking of updates ..");

            lvwDowloadInfo.Items.Add("--> Press the >Exit< button for restarting of the OS 60 application ..");

    		InitBgWChecking();
    		InitBgWDownload();

            tsbtnDownloadNewer.Enabled = false;
            tsbtnDownloadSelect.Enabled = false;

            // Keeps FileEntryDataWeb.IsSelected in step with each row's check box, which the
            // Download Select button depends on.
            listViewConsumerWorking.ItemChecked += new ItemCheckedEventHandler(listViewConsumerWorking_ItemChecked);
        }
        #endregion
        #region method GetInfoString
		/// <summary>
		/// Formats "Name = value"; for example ("Size", 42) gives "Size = 42", and a null source
		/// gives "Size = No Data".
		/// </summary>
		private string GetInfoString(object Source, string Name)
		{
            if (Source == null)
                return Name + " = No Data";
            return Name + " = " + Source.ToString();
		}
        #endregion
        #region method WriteInfo
        /// <summary>
        /// Same format as GetInfoString with the argument order reversed.
        /// </summary>
        private string WriteInfo(string Text, object Source)
        {
            if (Source == null)
                return Text + " = No Data";
            return Text + " = " + Source.ToString();
        }
        #endregion
        #endregion
        #region EventHandler
    	/// <summary>
    	/// Both Exit entries lead to Restart, so leaving this form relaunches the application; the
    	/// window has no control box of its own.
    	/// </summary>
    	private void exitToolStripMenuItem_Click(object sender, EventArgs e)
    	{
            Restart();
   		}

        private void btnExit_Click(object sender, EventArgs e)
        {
            Restart();
        }

        #region method Restart
        /// <summary>
        /// Restarting is refused while either worker is busy, with a wait line added to
        /// lvwDowloadInfo; otherwise the form is made visible and Application.Restart shuts the
        /// application down and starts a new instance.
        /// </summary>
        private void Restart() 
        {
            if (_BgWChecking != null && _BgWChecking.IsBusy == true)
            {
                lvwDowloadInfo.Items.Add("----> (please wait until the checking is finished)");
                return;
            }
            if (_BgWDownload != null && _BgWDownload.IsBusy == true)
            {
                lvwDowloadInfo.Items.Add("----> (please wait until the downloading is finished)");
                return;
            }

            Visible = true;
            Application.Restart();
        }
        #endregion
        /// <summary>
        /// Records the new stage only; nothing else reacts to it.
        /// </summary>
        private void StateMashine(eUpdateState NewState)
    	{
            _State = NewState;
        }

        /// <summary>
        /// Passes the menu item's caption, which SetUpDateSource matches as text.
        /// </summary>
        private void updateDocumenationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetUpDateSource(updateDocumenationToolStripMenuItem.Text);
        }

        private void updateMonitorFilesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetUpDateSource(updateMonitorFilesToolStripMenuItem.Text);
        }

        #region method SetUpDateSource
        /// <summary>
        /// Chooses a branch by the menu item's caption, so renaming "Update Documenation" or
        /// "Update Monitor Files" in the designer stops the matching branch from running; any other
        /// text returns without change. The button image is looked up by key in imageList_OLD.
        /// </summary>
        private void SetUpDateSource(string SourceName)
        {
            if (SourceName == "Update Documenation")
            {
                updateDocumenationToolStripMenuItem.Checked = true;
                updateMonitorFilesToolStripMenuItem.Checked = false;
                Text = "Check for new OS 6.0 Documentation";
                toolStripButtonCheckforUpdates.Text = "Check for new Documentation";
                toolStripButtonCheckforUpdates.Image = imageList_OLD.Images["Doku"];
            }
            else if (SourceName == "Update Monitor Files")
            {
                updateDocumenationToolStripMenuItem.Checked = true;
                updateMonitorFilesToolStripMenuItem.Checked = false;
                Text = "Check for new OS 6.0 Monitor Files";
                toolStripButtonCheckforUpdates.Text = "Check for new Monitor files";
                toolStripButtonCheckforUpdates.Image = imageList_OLD.Images["Monitor"];
            }
            else
                return;

        }
        #endregion
        #region method UpdateIsSafety
        /// <summary>
        /// Callable from any thread: off the UI thread it re-invokes itself through Invoke and
        /// returns. True paints the four views with the Info system color, false restores Window.
        /// </summary>
        public void UpdateIsSafety(bool IsSafety)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<bool>(UpdateIsSafety), new object[] { IsSafety });
                return;
            }
            _IsSafety = IsSafety;
            if (_IsSafety)
            {
                tvwInternet.BackColor = System.Drawing.SystemColors.Info;
                lvwDowloadInfo.BackColor = System.Drawing.SystemColors.Info;
                listViewConsumerWorking.BackColor = System.Drawing.SystemColors.Info;
                lvwConsumerTarget.BackColor = System.Drawing.SystemColors.Info;
            }
            else
            {
                tvwInternet.BackColor = System.Drawing.SystemColors.Window;
                lvwDowloadInfo.BackColor = System.Drawing.SystemColors.Window;
                listViewConsumerWorking.BackColor = System.Drawing.SystemColors.Window;
                lvwConsumerTarget.BackColor = System.Drawing.SystemColors.Window;
            }
        }
        #endregion
        #region method  listViewConsumerWorking_ItemChecked
        /// <summary>
        /// Rows whose Tag is not a FileEntryDataWeb are ignored.
        /// </summary>
        void listViewConsumerWorking_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if (e.Item.Tag is FileEntryDataWeb)
            {
                FileEntryDataWeb Element = (FileEntryDataWeb)e.Item.Tag;
                Element.IsSelected = e.Item.Checked;
                EnableDownloadSelectButton(Element);
            }
        }
        #endregion
        #region method EnableDownloadSelectButton
        /// <summary>
        /// Enables Download Select if any entry in the same parent list is selected, scanning the
        /// parent's Files rather than the visible rows. With three entries and only the second
        /// checked, the loop stops at the second and enables the button; unchecking it leaves none
        /// selected and the button is disabled.
        /// </summary>
        private void EnableDownloadSelectButton(FileEntryDataWeb FileEntry)
        {
            foreach(FileEntryDataWeb Element in FileEntry.Parent.Files.Values){
                if(Element.IsSelected == true)
                {
                    tsbtnDownloadSelect.Enabled = true;
                    return;
                }
            }
            tsbtnDownloadSelect.Enabled = false;
        }
        #endregion

        #region method ConsumerInitTarget
        /// <summary>
        /// Fills lvwConsumerTarget from the target list, dropping entries whose XML could not be
        /// read or whose file is gone from disk, and saves the pruned list back. Each kept entry
        /// and its row point to each other through Tag.
        /// </summary>
        private void ConsumerInitTarget()
        {
            lvwConsumerTarget.Tag = _ConsumerTargetData;
            lvwConsumerTarget.Sorting = SortOrder.Ascending;
            lvwConsumerTarget.Items.Clear();
            // Iterates over an array copy, so removing entries from FileList.Files inside the loop
            // does not disturb the iteration.
            FileEntryData[] TargetDoc = _ConsumerTargetData.GetFileListArray();
            if (TargetDoc != null)
            {
                for (int i = 0; i < TargetDoc.Length; i++)
                {
                    FileEntryData Element = TargetDoc[i];
                    if (Element.IsXmlReadingCorrect == false)
                    {
                        _ConsumerTargetData.FileList.Files.Remove(Element.Name);
                        continue;
                    }
                    FileInfo FileInfo = new FileInfo(Element.FullPath);
                    if (FileInfo.Exists == false)
                    {
                        _ConsumerTargetData.FileList.Files.Remove(Element.Name);
                        continue;
                    }
                    FileEntryData ConsumerTarget = (FileEntryData)_ConsumerTargetData.FileList.Files[Element.Name];
                    ListViewItem Item = new ListViewItem(ConsumerTarget.Name);
                    Item.Tag = ConsumerTarget;
                    ConsumerTarget.Tag = Item;
                    lvwConsumerTarget.Items.Add(Item);
                }
                // Persists the removals; runs only when an array was returned.
                _ConsumerTargetData.WriteXml();
            }

            lvwConsumerTarget.Sort();
        }
        #endregion
        #region method toolStripButtonCheckforUpdates_Click
        /// <summary>
        /// Starts a check: refuses while a worker is busy, resets the working view and buttons,
        /// then tests the server. On success it empties the working folder, wires the list-file
        /// download events and starts the download, and processing continues in
        /// DownloadEvents_FileListDownloadEnd. On failure it shows a red error with the list URL.
        /// </summary>
        private void toolStripButtonCheckforUpdates_Click(object sender, EventArgs e)
        {

            if (_BgWChecking != null && _BgWChecking.IsBusy == true)
            {
                lvwDowloadInfo.Items.Add("----> (please wait until the checking is finished)");
                return;
            }
            if (_BgWDownload != null && _BgWDownload.IsBusy == true)
            {
                lvwDowloadInfo.Items.Add("----> (please wait until the downloading is finished)");
                return;
            }

            // Check boxes stay off until _BgWChecking_RunWorkerCompleted finds newer files.
            listViewConsumerWorking.CheckBoxes = false;
            tsbtnDownloadNewer.Enabled = false;
            tsbtnDownloadSelect.Enabled = false;
            lvwDowloadInfo.Items.Clear();
            lvwDowloadInfo.Items.Add("--> Check for Update:");
            lvwDowloadInfo.Items.Add("----> (please wait until the checking is finished)");

            // The server is tested before anything in the working folder is deleted, so a failed
            // connection leaves the old working files in place.
            if (_UpdaterTool.SourceData.CheckConnection() == true)
            {
                lvwDowloadInfo.Items.Add("----> The update server was found");
                ClearOldWorkingData();
                _ListViewItem = lvwDowloadInfo.Items.Add("----> Check update information file ..");
                InitFileListDownload();

                // False means only that the connection test failed; true means the download was
                // started, and its end arrives through the DownloadEnd event.
                if (DownloadFileList() == false)
                {
                    ListViewItem Item = new ListViewItem("---->Error: Checking of the update information file failed ..");
                    Item.Font = new System.Drawing.Font(_ListViewItem.Font, System.Drawing.FontStyle.Bold);
                    Item.ForeColor = System.Drawing.Color.Red;
                    lvwDowloadInfo.Items.Add(Item);
                    lvwDowloadInfo.Items.Add("--> Press the >Exit< button for restarting of the OS 60 application ..");
                }
                else
                {
                    _ListViewItem.Text = "----> Check information file successful";
                }

                // From here on, AsyncUpdate calls made with _ListViewItem return without effect
                // until ClearDowloadInfo_Async sets it again.
                _ListViewItem = null;
            }
            else
            {
                ListViewItem Item = new ListViewItem("----> ERROR: could not connect to the update server ..");
                Item.Font = new System.Drawing.Font(Item.Font, System.Drawing.FontStyle.Bold);
                Item.ForeColor = System.Drawing.Color.Red;
                lvwDowloadInfo.Items.Add(Item);
                Item = new ListViewItem("----> Source: " + _UpdaterTool.SourceData.ConfigFileUrl.AbsoluteUri);
                lvwDowloadInfo.Items.Add(Item);
                lvwDowloadInfo.Items.Add("--> Press the >Exit< button for restarting of the OS 60 application ..");


            }
        }
        #endregion
        #region method ClearOldWorkingData
		/// <summary>
		/// Deletes every subfolder recursively and every file directly in the working folder, then
		/// clears the working view, so the next list download starts from an empty folder. The file
		/// array is taken before the folders are deleted; WorkingDir must exist, or GetFiles throws
		/// DirectoryNotFoundException.
		/// </summary>
		private void ClearOldWorkingData()
		{
			FileInfo[] WorkingFiles = _UpdaterTool.WorkingDir.GetFiles();
            DirectoryInfo[] DirectoriesOfWorkingDir = _UpdaterTool.WorkingDir.GetDirectories();
            for (int i = 0; i < DirectoriesOfWorkingDir.Length; i++)
            {
                DirectoriesOfWorkingDir[i].Delete(true);
            }
			for(int i = 0; i < WorkingFiles.Length;i++)
			{
				WorkingFiles[i].Delete();
			}
            listViewConsumerWorking.Items.Clear();
		}
        #endregion
        #region method checkForUpdatesToolStripMenuItem_Click
        private void checkForUpdatesToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }
        #endregion
        #region method tsbtnCLoadFileList_Click
        private void tsbtnCLoadFileList_Click(object sender, EventArgs e)
        {
        	LoadDownloadFileList();
        }
        #endregion
        #region method InitFileListDownload
        /// <summary>
        /// Creates the remote list object for the selected configuration, downloading into the
        /// Updater's working folder, and attaches the three list-file handlers. Creates nothing
        /// while no configuration is selected.
        /// </summary>
        private void InitFileListDownload()
        {
            if (_Configuration == null)
                return;
            _ConsumerSourceData = new UpdateDataWeb(_Configuration.Name, _UpdaterTool.SourceConfigFile, this, _UpdaterTool.WorkingDir);

            if (_ConsumerSourceData.DownloadEvents != null)
            {
                _ConsumerSourceData.DownloadEvents.DownLoadProgress += new EventHandler<DownLoadProgressArgs>(DownloadEvents_FileListDownLoadProgress);
                _ConsumerSourceData.DownloadEvents.DownloadEnd += new EventHandler<EventArgs>(DownloadEvents_FileListDownloadEnd);
                _ConsumerSourceData.DownloadEvents.DownloadError += new EventHandler<System.IO.ErrorEventArgs>(DownloadEvents_FileListDownloadError);
            }
        }
        #endregion
        #region method RemoveFileListDownload
        /// <summary>
        /// Detaches the handlers attached in InitFileListDownload; a new delegate for the same
        /// method and target compares equal, so -= removes the earlier subscription.
        /// </summary>
        private void RemoveFileListDownload()
		{
            if (_ConsumerSourceData.DownloadEvents != null)
            {
                _ConsumerSourceData.DownloadEvents.DownLoadProgress -= new EventHandler<DownLoadProgressArgs>(DownloadEvents_FileListDownLoadProgress);
                _ConsumerSourceData.DownloadEvents.DownloadEnd -= new EventHandler<EventArgs>(DownloadEvents_FileListDownloadEnd);
                _ConsumerSourceData.DownloadEvents.DownloadError -= new EventHandler<System.IO.ErrorEventArgs>(DownloadEvents_FileListDownloadError);
            }
		}
        #endregion
        #region method DownloadFileList
        /// <summary>
        /// Returns false when the list URL cannot be reached; otherwise starts the download and
        /// returns true without waiting for it to finish.
        /// </summary>
        private bool DownloadFileList()
        {
            if (_ConsumerSourceData.CheckConnection() == false)
                return false;
            _ConsumerSourceData.Download();
            return true;

        }
        #endregion
        #region method LoadDownloadFileList
        /// <summary>
        /// Continues only if the list file arrived in the download folder under its configured
        /// name; then resets the info view and loads the list.
        /// </summary>
        private void LoadDownloadFileList()
        {
            FileInfo FileInfo = new FileInfo(_ConsumerSourceData.DownloadDir +  @"\" + _ConsumerSourceData.ConfigFileName);
            if (FileInfo.Exists == false)
                return;
            ClearDowloadInfo_Async("--> Load and check update file list");
            UpdatelistViewConsumerWorking_Async();

        }
        #endregion
        #region method ClearDowloadInfo_Async
        /// <summary>
        /// Callable from any thread: it re-invokes itself on the UI thread. Clears lvwDowloadInfo
        /// and makes the new first line the row that later progress text is written to.
        /// </summary>
        private void ClearDowloadInfo_Async(string Text)
        {
            if (lvwDowloadInfo.InvokeRequired)
            {
                lvwDowloadInfo.Invoke(new Action<string>(ClearDowloadInfo_Async), new object[] { Text });
                return;
            }
            lvwDowloadInfo.Items.Clear();
            _ListViewItem = lvwDowloadInfo.Items.Add(Text);
        }
        #endregion
        #region method UpdatelistViewConsumerWorking_Async
        /// <summary>
        /// Parses the downloaded list, shows each entry with the "fragezeichen" icon until its
        /// check result arrives, and links entry and row both ways through Tag so the checking
        /// progress handler can find the row. _BgWChecking is started last, after every row exists.
        /// </summary>
        private void UpdatelistViewConsumerWorking_Async()
        {
            if (listViewConsumerWorking.InvokeRequired)
            {
                listViewConsumerWorking.Invoke(new Action(UpdatelistViewConsumerWorking_Async), new object[] {});
                return;
            }

            _ConsumerSourceData.ReadXml();
            listViewConsumerWorking.Items.Clear();
            foreach (FileEntryDataWeb Element in _ConsumerSourceData.FileList.Files.Values)
            {
                ListViewItem Item = new ListViewItem(Element.Name);
                Item.Tag = Element;
                Item.ImageKey = "fragezeichen";
                Element.Tag = Item;
                listViewConsumerWorking.Items.Add(Item);
            }
            _BgWChecking.RunWorkerAsync(_ConsumerSourceData.FileList);

        }
        #endregion
        #region method DownloadEvents_FileListDownLoadProgress
        /// <summary>
        /// Shows bytes received so far, e.g. "----&gt; Os60FileListDocs.xml 1024/4096".
        /// </summary>
        private void DownloadEvents_FileListDownLoadProgress(object sender, DownLoadProgressArgs e)
        {
            AsyncUpdate(_ListViewItem, "----> " + _ConsumerSourceData.ConfigFileName + " " + e.CurrentBytes.ToString() + "/" + e.TotalBytes.ToString());
        }
        #endregion
        #region method DownloadEvents_FileListDownloadError
        /// <summary>
        /// Writes the exception message onto the status row and detaches the list handlers; the
        /// list is not loaded.
        /// </summary>
        void DownloadEvents_FileListDownloadError(object sender, ErrorEventArgs e)
		{
			AsyncUpdate(_ListViewItem, "----> " + _ConsumerSourceData.ConfigFileName + " - Error: " + e.GetException().Message);
			RemoveFileListDownload();
		}
        #endregion
        #region method DownloadEvents_FileListDownloadEnd
        /// <summary>
        /// Reports completion and detaches the list handlers before loading, so the loading step
        /// runs with no list-file handlers still attached.
        /// </summary>
        private void DownloadEvents_FileListDownloadEnd(object sender, EventArgs e)
        {
            AsyncUpdate(_ListViewItem, "----> " + _ConsumerSourceData.ConfigFileName + " downloaded");
            RemoveFileListDownload();
            LoadDownloadFileList();
        }
        #endregion
        #region method toolStripButtonStopChecking_Click
        private void toolStripButtonStopChecking_Click(object sender, EventArgs e)
        {
            CheckForUpdateAsyncCancel();
        }
        #endregion
        #region method cancelCheckingToolStripMenuItem_Click
        private void cancelCheckingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CheckForUpdateAsyncCancel();
        }
        #endregion
        #region method CheckForUpdateAsyncCancel
        /// <summary>
        /// Only requests cancellation; Thread_Checking notices it before the next file, and
        /// _BgWChecking_RunWorkerCompleted then reports "Checking canceled".
        /// </summary>
        private void CheckForUpdateAsyncCancel()
        {
            lvwDowloadInfo.Items.Add("----> .. Stop Checking ..");
            _BgWChecking.CancelAsync();
        }
        #endregion
        #region method tsbtnCPCompare_Click
        private void tsbtnCPCompare_Click(object sender, EventArgs e)
        {
            CompareWorkingWithCTarget();
        }
        #endregion
        #region method CompareWorkingWithCTarget
		/// <summary>
		/// Lets the remote list set each entry's AgeState against the target list, then keeps only
		/// rows whose entry is IsYounger, marked "green"; other rows leave the view while their
		/// entries stay in FileList.
		/// </summary>
		private void CompareWorkingWithCTarget()
		{
            _ConsumerSourceData.CompareTo(_ConsumerTargetData);

            foreach (ListViewItem Item in listViewConsumerWorking.Items)
            {
                if (Item.Tag != null)
                {
                    FileEntryDataWeb FileEntry = (FileEntryDataWeb)Item.Tag;
                    if (FileEntry.AgeState == eAgeComparison.IsYounger)
                        Item.ImageKey = "green";
                    else
                    {
                        Item.ImageKey = "empty";
                        listViewConsumerWorking.Items.Remove(Item);
                    }
                }

            }
		}
        #endregion
        #region method toolStripButtonStartUpdate_Click
        private void toolStripButtonStartUpdate_Click(object sender, EventArgs e)
    	{
    	}
        #endregion
        #region method startUpdateToolStripMenuItem_Click
        private void startUpdateToolStripMenuItem_Click(object sender, EventArgs e)
        {
		}
        #endregion
        #region method ClearList
		/// <summary>
		/// Drops entries that IsOnTheInternet marks as absent from FileList and removes their rows
		/// from the view. Values are copied to an array first so removing from Files does not
		/// disturb the loop; an empty list is skipped.
		/// </summary>
		private void ClearList()
		{
        	Int32 Count = _ConsumerSourceData.FileList.Files.Values.Count;
        	if(Count > 0)
        	{
        		FileEntryDataWeb[] DocFiles = new FileEntryDataWeb[Count];
        		_ConsumerSourceData.FileList.Files.Values.CopyTo(DocFiles,0);
        		for(Int32 i = 0; i < Count; i++)
        		{
        			FileEntryDataWeb Doc = DocFiles[i];
        			if(Doc.IsOnTheInternet == false)
        			{
			        	_ConsumerSourceData.FileList.Files.Remove(Doc.Name);	
			        	if(Doc.Tag != null && Doc.Tag is ListViewItem)
			        	{
		        			ListViewItem Item = (ListViewItem)Doc.Tag;
	        				listViewConsumerWorking.Items.Remove(Item);
			        	}
        			}
        		}
        	}
        }
        #endregion
        #region method toolStripButtonStopUpdating_Click
        private void toolStripButtonStopUpdating_Click(object sender, EventArgs e)
        {
			UpdateAsyncCancel();
        }
        #endregion
        #region method UpdateAsyncCancel
        /// <summary>
        /// Only appends a message to the info view; _BgWDownload is not touched here.
        /// </summary>
        private void UpdateAsyncCancel()
        {
            lvwDowloadInfo.Items.Add("Stopping Update  - Please wait ");
        }
        #endregion
        #region method toolStripButtonRestart_Click
        private void toolStripButtonRestart_Click(object sender, EventArgs e)
        {
            Restart();
        }
        #endregion
        #region method restartApplicationToolStripMenuItem_Click
        private void restartApplicationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Restart();
        }
        #endregion
        #region method InitBgWChecking

        /// <summary>
        /// Built with Thread_Checking as its work method; cancellation and progress are switched on
        /// because Thread_Checking polls CancellationPending and reports once per file.
        /// </summary>
        private void InitBgWChecking()
        {
            _BgWChecking = new BgW(Thread_Checking, "Checking");
            _BgWChecking.ProgressChanged += new ProgressChangedEventHandler(_BgWChecking_ProgressChanged);
            _BgWChecking.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_BgWChecking_RunWorkerCompleted);
            _BgWChecking.WorkerSupportsCancellation = true;
            _BgWChecking.WorkerReportsProgress = true;
        }
        #endregion
        #region method _BgWChecking_RunWorkerCompleted
        /// <summary>
        /// Runs after the check. A canceled run stops after its message; otherwise unreachable
        /// entries are removed, the rest are compared with the target, and the remaining row count
        /// decides the buttons and check boxes. _DowloadInfoItem keeps the count line so
        /// Thread_Download can rewrite it after each file.
        /// </summary>
        void _BgWChecking_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
        	if(e.Cancelled == true)
			{
				lvwDowloadInfo.Items.Add("---->Checking canceled");
				return;
			}
			lvwDowloadInfo.Items.Add("---->Checking complete");
			ListViewItem Item = lvwDowloadInfo.Items.Add("---->Compare with current documents ...");
			ClearList();
			CompareWorkingWithCTarget();
    		Item.Text = "---->Compare with current documents complete";
			if(listViewConsumerWorking.Items.Count == 0)
			{
            	tsbtnDownloadNewer.Enabled = false;
            	tsbtnDownloadSelect.Enabled = false;
				lvwDowloadInfo.Items.Add("---->No new documents was founded ...");
				listViewConsumerWorking.CheckBoxes = false;
			}
			else
			{
            	tsbtnDownloadNewer.Enabled = true;
				listViewConsumerWorking.CheckBoxes = true;
				_DowloadInfoItem = lvwDowloadInfo.Items.Add("---->" + listViewConsumerWorking.Items.Count.ToString() + " new documents was founded ...");
			}
		}
        
        #endregion
        #region method _BgWChecking_ProgressChanged
        /// <summary>
        /// Sets a row's icon from a CheckInfo: "hacken_gruen" when the file was reachable,
        /// "kreutz_rot" when not; other payloads and entries without a row are ignored.
        /// </summary>
        void _BgWChecking_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.UserState != null)
            {
                if (e.UserState is CheckInfo)
                {
                    CheckInfo Element = (CheckInfo)e.UserState;
                    FileEntryDataWeb File = Element.File;
                    if (File.Tag != null)
                    {
                        if (File.Tag is ListViewItem)
                        {
                            ListViewItem Item = (ListViewItem)File.Tag;
                            if (Element.Exist == true)
                                Item.ImageKey = "hacken_gruen";
                            else
                                Item.ImageKey = "kreutz_rot";
                        }

                    }
                }
            }
        }
        #endregion
        #region method Thread_Checking
        /// <summary>
        /// Runs on the worker: checks each entry of the FileListDataWeb argument for reachability
        /// and reports it. The while loop makes a single pass, since IsRunning is cleared at its
        /// end. Percent is i*100/Count: with 4 entries the reports are 25, 50, 75 and 100; an empty
        /// list reports nothing, so a Count of zero is never divided by.
        /// </summary>
        private void Thread_Checking(object sender, DoWorkEventArgs e)
        {
            bool IsRunning = true;
            while (IsRunning == true)
            {
                if (_BgWChecking.CancellationPending == true)
                {
                    e.Cancel = true;
                    IsRunning = false;
                    continue;
                }
                #region FileList - Check 
                if (e.Argument is FileListDataWeb)
                {
                    FileListDataWeb ConsumerSourceList = (FileListDataWeb)e.Argument;
                    Int32 Count = ConsumerSourceList.Files.Values.Count;
                    Int32 i = 1;
                    foreach (FileEntryDataWeb Element in ConsumerSourceList.Files.Values)
                    {
                        // Checked before each file, so a cancel takes effect between files rather
                        // than during one.
                        if (_BgWChecking.CancellationPending == true)
                        {
                            e.Cancel = true;
                            return;
                        }

                        if (Element.CheckConnection() == true)
                        {
                            _BgWChecking.ReportProgress((i * 100) / Count, new CheckInfo(Element, true));
                        }
                        else
                        {
                            _BgWChecking.ReportProgress((i * 100) / Count, new CheckInfo(Element, false));
                        }
                        i++;
                    }
                }
                #endregion

                IsRunning = false;

            }

        }
        #endregion
        #region method UpdateInetInformation
        /// <summary>
        /// Rebuilds the tree under one "Internet" node: a null result adds "No Update information
        /// available", a result without an update adds "No Update available", and an available
        /// update adds nothing more.
        /// </summary>
        private void UpdateInetInformation(System.Deployment.Application.CheckForUpdateCompletedEventArgs arg)
        {
            tvwInternet.Nodes.Clear();
            TreeNode Internet = tvwInternet.Nodes.Add("Internet");

            if (arg == null)
            {
                Internet.Nodes.Add("No Update information available");
            }
            else
            {
                if (arg.UpdateAvailable == false)
                    Internet.Nodes.Add("No Update available");
            }
        }
        #endregion
        #region method AsyncUpdate
        /// <summary>
        /// Sets a row's text from any thread, re-invoking on the owning ListView's thread. Returns
        /// quietly for a null row or one not attached to a ListView.
        /// </summary>
        private void AsyncUpdate(ListViewItem Item, string Text)
        {
            if (Item == null)
                return;
            ListView Field = Item.ListView;
            if (Field == null)
                return;

            if (Field.InvokeRequired)
            {
                Field.Invoke(new Action<ListViewItem, string>(AsyncUpdate), new object[] { Item, Text });
                return;
            }
            Item.Text = Text;
        }
        #endregion
        #region method AsyncUpdateListviewItemImage
        /// <summary>
        /// Sets a row's icon, falling back to "empty" when imageList lacks the key, then repaints
        /// the list at once with Update.
        /// </summary>
        private void AsyncUpdateListviewItemImage(ListViewItem Item, string Key)
        {
            if (Item == null)
                return;
            ListView Field = Item.ListView;

            if (Field.InvokeRequired)
            {
                Field.Invoke(new Action<ListViewItem, string>(AsyncUpdateListviewItemImage), new object[] { Item, Key });
                return;
            }

            if (imageList.Images.ContainsKey(Key) == true)
                Item.ImageKey = Key;
            else
                Item.ImageKey = "empty";
            Field.Update();
        }
        #endregion
        #region method AsyncUpdateAddTargetListItem
        /// <summary>
        /// Adds a target row with the "green" icon; re-invokes itself on the UI thread when called
        /// from the worker.
        /// </summary>
        private void AsyncUpdateAddTargetListItem(FileEntryData NewEntry)
        {
            if (NewEntry == null)
                return;
            if (lvwConsumerTarget.InvokeRequired)
            {
                lvwConsumerTarget.Invoke(new Action<FileEntryData>(AsyncUpdateAddTargetListItem), new object[] { NewEntry });
                return;
            }
            ListViewItem Item = new ListViewItem(NewEntry.Name);
            Item.Tag = NewEntry;
            Item.ImageKey = "green";
            Item.Tag = NewEntry;
            lvwConsumerTarget.Items.Add(Item);
        }
        #endregion
        #region method AsyncUpdateRemoveTargetItem
        /// <summary>
        /// Removes target rows whose text equals Name exactly, case included; null or empty names
        /// are ignored.
        /// </summary>
        private void AsyncUpdateRemoveTargetItem(string Name)
        {
            if (string.IsNullOrEmpty(Name) == true)
                return;
            if (lvwConsumerTarget.InvokeRequired)
            {
                lvwConsumerTarget.Invoke(new Action<string>(AsyncUpdateRemoveTargetItem), new object[] { Name });
                return;
            }

            foreach (ListViewItem Item in lvwConsumerTarget.Items)
            {
                if (Item.Text.Equals(Name) == true)
                    lvwConsumerTarget.Items.Remove(Item);
            }
        }
        #endregion
        #region method AsyncUpdateRemoveSourceItem
        /// <summary>
        /// Same as AsyncUpdateRemoveTargetItem, but for rows of the working view.
        /// </summary>
        private void AsyncUpdateRemoveSourceItem(string Name)
        {
            if (string.IsNullOrEmpty(Name) == true)
                return;
            
            if (listViewConsumerWorking.InvokeRequired)
            {
                listViewConsumerWorking.Invoke(new Action<string>(AsyncUpdateRemoveSourceItem), new object[] { Name });
                return;
            }

            foreach (ListViewItem Item in listViewConsumerWorking.Items)
            {
                if (Item.Text.Equals(Name) == true)
                    listViewConsumerWorking.Items.Remove(Item);
            }
        }

        /// <summary>
        /// Removes one given row from the working view, re-invoking on the UI thread when needed.
        /// </summary>
        private void AsyncUpdateRemoveSourceItem(ListViewItem Item)
        {
            if (Item == null)
                return;

            if (listViewConsumerWorking.InvokeRequired)
            {
                listViewConsumerWorking.Invoke(new Action<ListViewItem>(AsyncUpdateRemoveSourceItem), new object[] { Item });
                return;
            }
            listViewConsumerWorking.Items.Remove(Item);
        }
        #endregion
        #region method AsyncUpdateEnableToolButton
        /// <summary>
        /// Marshals through the tool strip that currently holds the button; does nothing if the
        /// button already has the wanted state, otherwise sets it and repaints the strip.
        /// </summary>
        private void AsyncUpdateEnableToolButton(ToolStripButton Button, bool Enable)
        {
            if (Button == null)
                return;
            System.Windows.Forms.ToolStrip ToolStrip = Button.GetCurrentParent();

            if (ToolStrip.InvokeRequired)
            {
                ToolStrip.Invoke(new Action<ToolStripButton, bool>(AsyncUpdateEnableToolButton), new object[] { Button, Enable });
                return;
            }
            if (Button.Enabled.Equals(Enable) == true)
                return;
            Button.Enabled = Enable;
            ToolStrip.Refresh();
        }

        #endregion
        #region method AsyncUpdateClearListView
        /// <summary>
        /// Clears a ListView from any thread and, if NewText is not empty, leaves it as the only
        /// line.
        /// </summary>
        private void AsyncUpdateClearListView(ListView Target, string NewText)
        {
            if (Target == null)
                return;
            if (Target.InvokeRequired)
            {
                Target.Invoke(new Action<ListView, string>(AsyncUpdateClearListView), new object[] { Target, NewText });
                return;
            }
            Target.Items.Clear();
            if (string.IsNullOrEmpty(NewText) == true)
                return;
            Target.Items.Add(NewText);
        }
        #endregion
        #region method tsbtnShowNewer_Click
        /// <summary>
        /// Rebuilds the working view with only IsYounger entries, each marked "green", in sorted
        /// order.
        /// </summary>
        private void tsbtnShowNewer_Click(object sender, EventArgs e)
        {

            listViewConsumerWorking.Items.Clear();
            foreach (FileEntryDataWeb Element in _ConsumerSourceData.FileList.Files.Values)
            {
                if (Element.AgeState == eAgeComparison.IsYounger)
                {
                    ListViewItem Item = new ListViewItem(Element.Name);
                    Item.Tag = Element;
                    Item.ImageKey = "green";
                    listViewConsumerWorking.Items.Add(Item);
                }
            }
            listViewConsumerWorking.Sort();
        }
        #endregion
        #region method tsbtnShowAll_Click
        /// <summary>
        /// Rebuilds the working view with every entry, "green" for IsYounger and "empty" otherwise,
        /// in sorted order.
        /// </summary>
        private void tsbtnShowAll_Click(object sender, EventArgs e)
        {

            listViewConsumerWorking.Items.Clear();
            foreach (FileEntryDataWeb Element in _ConsumerSourceData.FileList.Files.Values)
            {
                ListViewItem Item = new ListViewItem(Element.Name);
                Item.Tag = Element;
                if (Element.AgeState == eAgeComparison.IsYounger)
                    Item.ImageKey = "green";
                else
                    Item.ImageKey = "empty";
                listViewConsumerWorking.Items.Add(Item);
            }
            listViewConsumerWorking.Sort();
        }
        #endregion
        #region method tsbtnDownloadAll_Click
        /// <summary>
        /// Queues an eAllFiles run; DownloadObject is null because Thread_Download reads
        /// _ConsumerSourceData directly.
        /// </summary>
        private void tsbtnDownloadAll_Click(object sender, EventArgs e)
        {
            DownloadStartObjekt dStartAll = new DownloadStartObjekt(eDownloadType.eAllFiles, null);
            _BgWDownload.RunWorkerAsync(dStartAll);
        }
        #endregion
        #region method tsbtnDownloadNewer_Click
        /// <summary>
        /// The button captioned "Download All" runs eNewerFiles, i.e. every IsYounger entry. Both
        /// download buttons are disabled while it runs; only the select branch of Thread_Download
        /// or an error in _BgWDownload_RunWorkerCompleted turns Download All back on.
        /// </summary>
        private void tsbtnDownloadNewer_Click(object sender, EventArgs e)
        {
            if (_BgWDownload.IsBusy == true)
            {
                lvwDowloadInfo.Items.Add("----> (please wait until the downloading is finished)");
                return;
            }
            DownloadStartObjekt dStartNewer = new DownloadStartObjekt(eDownloadType.eNewerFiles, null);
            _BgWDownload.RunWorkerAsync(dStartNewer);
            tsbtnDownloadNewer.Enabled = false;
            tsbtnDownloadSelect.Enabled = false;
        }
        #endregion
        #region method tsbtnDownloadSelect_Click

        /// <summary>
        /// Runs eSelectFiles: only IsYounger entries the user has checked.
        /// </summary>
        private void tsbtnDownloadSelect_Click(object sender, EventArgs e)
        {

            if (_BgWDownload.IsBusy == true)
            {
                lvwDowloadInfo.Items.Add("----> (please wait until the downloading is finished)");
                return;
            }
            DownloadStartObjekt dStartNewer = new DownloadStartObjekt(eDownloadType.eSelectFiles, null);
            _BgWDownload.RunWorkerAsync(dStartNewer);
            tsbtnDownloadNewer.Enabled = false;
            tsbtnDownloadSelect.Enabled = false;
        }

        #endregion
        #region method InitBgWDownload

		/// <summary>
		/// Same setup as InitBgWChecking, with Thread_Download as the work method.
		/// </summary>
		private void InitBgWDownload()
		{
			_BgWDownload = new BgW(Thread_Download, "Download");
            _BgWDownload.ProgressChanged += new ProgressChangedEventHandler(_BgWDownload_ProgressChanged);
			_BgWDownload.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_BgWDownload_RunWorkerCompleted);
			_BgWDownload.WorkerSupportsCancellation = true;
			_BgWDownload.WorkerReportsProgress=true;

			
		}
        
        #endregion
        #region method Thread_Download
        /// <summary>
        /// Runs on the worker and handles one DownloadStartObjekt in a single pass. Files are
        /// fetched strictly one after another: each sets _IsdownLoading, starts Download, and polls
        /// every 10 ms until an event handler clears the flag, so a 2-second download waits about
        /// 200 rounds. Copied files replace same-named target entries, and the target list XML is
        /// rewritten once at the end if anything changed.
        /// </summary>
        private void Thread_Download(object sender, DoWorkEventArgs e)
        {
            bool IsRunning = true;
            while (IsRunning == true)
            {
                if (_BgWDownload.CancellationPending == true)
                {
                    e.Cancel = true;
                    IsRunning = false;
                    continue;
                }

                if (e.Argument is DownloadStartObjekt)
                {
                    DownloadStartObjekt StartObj = (DownloadStartObjekt)e.Argument;
                    #region Download All
                    // Downloads every entry into the working folder only; nothing is copied to the
                    // target here.
                    if (StartObj.DownloadType == eDownloadType.eAllFiles)
                    {
                        foreach (FileEntryDataWeb Element in _ConsumerSourceData.FileList.Files.Values)
                        {
                            _ListViewItem = null;
                            if(Element.Tag is ListViewItem)
                                _ListViewItem = (ListViewItem)Element.Tag;
                            // Handlers are attached to each entry before its download starts, so
                            // its first events are not missed.
                            Element.DownloadEvents.DownLoadProgress += new EventHandler<DownLoadProgressArgs>(DownloadEvents_DownLoadProgress);
                            Element.DownloadEvents.DownloadEnd += new EventHandler<EventArgs>(DownloadEvents_DownloadEnd);

                            _IsdownLoading = true;
                            Element.Download();
                            // Waiting here keeps a single download in flight, because
                            // _ListViewItem and _IsdownLoading are shared by all downloads.
                            while (_IsdownLoading == true)
                            {
                                Thread.Sleep(10);
                            }
                        }
                    }
                    #endregion
                    #region Load Newer
                    if (StartObj.DownloadType == eDownloadType.eNewerFiles)
                    {
                        bool DataHasChanged = false;
                        foreach (FileEntryDataWeb Element in _ConsumerSourceData.FileList.Files.Values)
                        {
                            if(Element.AgeState == eAgeComparison.IsYounger)
                            {
                                _ListViewItem = null;
                                // The cast expects the entry's Tag to be its working-view row, as
                                // set when the list was loaded.
                                _ListViewItem = (ListViewItem)Element.Tag;
                                Element.DownloadEvents.DownLoadProgress += new EventHandler<DownLoadProgressArgs>(DownloadEvents_DownLoadProgress);
                                Element.DownloadEvents.DownloadEnd += new EventHandler<EventArgs>(DownloadEvents_DownloadEnd);

                                _IsdownLoading = true;
                                Element.Download();
                                while (_IsdownLoading == true)
                                {
                                    Thread.Sleep(10);
                                }

                                AsyncUpdate(_ListViewItem, Element.Name + " downloaded");

                                #region Copy downloaded Data
                                // Moves the downloaded file from its working path into the target
                                // folder under the same name; the new FileEntryData carries the
                                // remote release date.
                                String TargetPath = _ConsumerTargetData.ConfigFileInfo.Directory.FullName;
                                FileInfo fInfo = new FileInfo(Element.FullPath);
                                FileEntryData newEntry = new FileEntryData(null, Element.DateOfRelease, Element.Name, "");
                                newEntry.Path = TargetPath;
                                newEntry.Parent = _ConsumerTargetData.FileList;
                                // The true argument overwrites a target file of the same name.
                                fInfo.CopyTo(newEntry.FullPath, true);
                                // An existing target entry with this name and its row are removed
                                // first, so the Files.Add below does not meet a duplicate key.
                                if(_ConsumerTargetData.FileList.Exist(newEntry.Name))
                                {
                                    AsyncUpdateRemoveTargetItem(newEntry.Name);

                                    _ConsumerTargetData.FileList.Remove(newEntry);
                                }

                                // The working copy is deleted only after the copy has succeeded.
                                fInfo.Delete();
                                _ConsumerTargetData.FileList.Files.Add(newEntry.Name, newEntry);
                                _ConsumerSourceData.CompareTo(newEntry);
                                AsyncUpdateAddTargetListItem(newEntry);
                                AsyncUpdateRemoveSourceItem(_ListViewItem);
                                // Rewrites the count line; the count is read from the working view
                                // after removal of this file's row was invoked.
                                AsyncUpdate(_DowloadInfoItem, "---->" + listViewConsumerWorking.Items.Count.ToString() + " new dokuments was founded ...");
                                DataHasChanged = true;
                                #endregion
                            }
                        }

                        // After the loop the info view is reset to this single line.
                        AsyncUpdateClearListView(lvwDowloadInfo, "---->No new dokuments was founded ...");
                        if (DataHasChanged == true)
                        {
                            // One new release stamp and one XML write for the whole batch; nothing
                            // is written when no file was copied.
                            _ConsumerTargetData.FileList.SetDateOfRelease(new TimeStamp());
                            _ConsumerTargetData.WriteXml();
                        }
                    }
                    #endregion
                    #region Load Select
                    else if (StartObj.DownloadType == eDownloadType.eSelectFiles)
                    {
                        bool DataHasChanged = false;
                        foreach (FileEntryDataWeb Element in _ConsumerSourceData.FileList.Files.Values)
                        {
                            // Both conditions must hold: newer than the target and checked by the
                            // user.
                            if (Element.AgeState == eAgeComparison.IsYounger && Element.IsSelected == true)
                            {
                                _ListViewItem = null;
                                _ListViewItem = (ListViewItem)Element.Tag;
                                Element.DownloadEvents.DownLoadProgress += new EventHandler<DownLoadProgressArgs>(DownloadEvents_DownLoadProgress);
                                Element.DownloadEvents.DownloadEnd += new EventHandler<EventArgs>(DownloadEvents_DownloadEnd);

                                _IsdownLoading = true;
                                Element.Download();
                                while (_IsdownLoading == true)
                                {
                                    Thread.Sleep(10);
                                }

                                AsyncUpdate(_ListViewItem, Element.Name + " downloaded");

                                #region Copy downloaded Data
                                String TargetPath = _ConsumerTargetData.ConfigFileInfo.Directory.FullName;
                                FileInfo fInfo = new FileInfo(Element.FullPath);
                                FileEntryData newEntry = new FileEntryData(null, Element.DateOfRelease, Element.Name, "");
                                newEntry.Path = TargetPath;
                                newEntry.Parent = _ConsumerTargetData.FileList;
                                fInfo.CopyTo(newEntry.FullPath, true);
                                if(_ConsumerTargetData.FileList.Exist(newEntry.Name))
                                {
                                    AsyncUpdateRemoveTargetItem(newEntry.Name);

                                    _ConsumerTargetData.FileList.Remove(newEntry);
                                }

                                fInfo.Delete();
                                _ConsumerTargetData.FileList.Files.Add(newEntry.Name, newEntry);
                                _ConsumerSourceData.CompareTo(newEntry);
                                AsyncUpdateAddTargetListItem(newEntry);
                                AsyncUpdateRemoveSourceItem(_ListViewItem);
                                AsyncUpdate(_DowloadInfoItem, "---->" + listViewConsumerWorking.Items.Count.ToString() + " new dokuments was founded ...");
                                DataHasChanged = true;
                                #endregion
                            }
                        }
                        // While rows remain, Download Select is turned off and Download All back
                        // on; with none left the info view shows only the "no new" line.
                        if(listViewConsumerWorking.Items.Count > 0)
						{
							AsyncUpdateEnableToolButton(tsbtnDownloadSelect, false);
							AsyncUpdateEnableToolButton(tsbtnDownloadNewer, true);
						}
                        else
                        {
                            AsyncUpdateClearListView(lvwDowloadInfo, "---->No new dokuments was founded ...");
                        }
                        if (DataHasChanged == true)
                        {
                            _ConsumerTargetData.FileList.SetDateOfRelease(new TimeStamp());
                            _ConsumerTargetData.WriteXml();
                        }
                    }
                    #endregion

                }
                // Ends the single pass; the loop only lets a cancel found at its top end the run.
                IsRunning = false;
            }
        }
        #endregion
        #region method DownloadEvents_DownloadEnd
        /// <summary>
        /// Ends the wait loop in Thread_Download for the current file.
        /// </summary>
        private void DownloadEvents_DownloadEnd(object sender, EventArgs e)
        {
            lock (_Mutex)
            {
                _IsdownLoading = false;
            }

        }
        #endregion
        #region method DownloadEvents_DownLoadProgress

        /// <summary>
        /// Works through _ListViewItem, the row of the current download. ReadingData reports the
        /// percent, e.g. 512 of 2048 bytes gives 25; ErrorInProgress is ignored, so waiting goes
        /// on; UrlNotExist and every other state clear _IsdownLoading and end the wait for this
        /// file.
        /// </summary>
        private void DownloadEvents_DownLoadProgress(object sender, DownLoadProgressArgs e)
        {
            if (_ListViewItem.Tag is FileEntryDataWeb)
            {
                FileEntryDataWeb Element = (FileEntryDataWeb)_ListViewItem.Tag;
                switch (e.DownloadState)
                {
                    case WebDownload.DownloadState.ErrorInProgress:
                        break;
                    case WebDownload.DownloadState.ReadingData:
                        Int64 Apercent = e.CurrentBytes * 100 / e.TotalBytes;
                        DownloadInfo Info = new DownloadInfo(Element, true, Apercent.ToString(), eDownloadInfoType.eIsInfo);
                        _BgWDownload.ReportProgress((int)(e.CurrentBytes * 100 / e.TotalBytes), Info);
                        break;
                    case WebDownload.DownloadState.UrlNotExist:
                    default:
                        lock (_Mutex)
                        {
                            _IsdownLoading = false;
                        }
                        break;

                }
            }
        }
        #endregion
        #region method _BgWDownload_ProgressChanged
        /// <summary>
        /// Shows the percent on the file's row as its name followed by e.g. "25%".
        /// </summary>
        private void _BgWDownload_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.UserState != null)
            {
                if (e.UserState is DownloadInfo)
                {
                    DownloadInfo Info = (DownloadInfo)e.UserState;
                    if (Info.File.Tag is ListViewItem)
                    {
                        ListViewItem Item = (ListViewItem)Info.File.Tag;
                        Item.Text = Info.File.Name + " " + e.ProgressPercentage.ToString() + "%";
                    }
                }
            }
        }
        #endregion
        #region method _BgWDownload_RunWorkerCompleted
        /// <summary>
        /// Acts only when the work method threw: adds a red line and turns Download All back on
        /// when working rows remain; a normal or canceled finish adds nothing here.
        /// </summary>
        void _BgWDownload_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
            if (e.Error != null)
            {
                ListViewItem Item = new ListViewItem("---->Error: " + e.Error.Message);
                Item.ForeColor = System.Drawing.Color.Red;
                lvwDowloadInfo.Items.Add(Item);
                tsbtnDownloadNewer.Enabled = listViewConsumerWorking.Items.Count > 0;
            }
		}
        #endregion
        #region method Download_DownloadEnd
        private void Download_DownloadEnd(object sender, EventArgs e)
        {
        }
        #endregion
        #region method Download_DownloadError
        private void Download_DownloadError(object sender, EventArgs e)
        {
        }
        #endregion
        #region method Download_DownLoadProgress
        private void Download_DownLoadProgress(object sender, DownLoadProgressArgs e)
        {
        }
        #endregion
        #endregion
        #region method InitConfigParameterList
        /// <summary>
        /// Null until InitConfigParameterList runs.
        /// </summary>
        public UpdateConfigParameterList ConfigParameterList
        {
            get { return _ConfigParameterList; }
        }

        /// <summary>
        /// Must be called before SetUpdateConfiguration(eUpdateConfiguration); replaces any earlier
        /// list, and a null argument leaves the new list empty.
        /// </summary>
        public void InitConfigParameterList(Uri RootSourceUrl, DirectoryInfo ApplicationDir, DirectoryInfo RootTargetDir)
        {
            _ConfigParameterList = new UpdateConfigParameterList(RootSourceUrl, ApplicationDir, RootTargetDir);
        }
        #endregion
    }
}
