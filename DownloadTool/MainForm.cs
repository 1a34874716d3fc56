/*
 * Runs a window that loads a tool list from a local file or a web source and offers each listed
 * tool beside the version recorded as installed. When first shown, the form reads its
 * configuration, checks administrator rights if they are required, resets a downloads folder under
 * the system temp path, opens the installed-tools record and loads the list; FillList then builds
 * one row for each group that has an offer. For a file source, checked rows are installed straight
 * from their local packages. For a web source, they are handed to web loader plug-ins, whose
 * progress, error and end events are passed to the window's thread. Each finished download is
 * installed and recorded, and the list is rebuilt once no plug-in is busy.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using melleria.Tools;

namespace melleria.DownloadTool
{
    /// <summary>
    /// Main window of the DownloadTool: reads Os_DownloadTool.xml beside the program, loads the
    /// tool list of the active download source, shows each tool against the installed-tools
    /// record, and downloads, installs and records the checked tools.
    /// </summary>
    public partial class MainForm : Form
    {
        /// <summary>
        /// The installed-tools record in Documents\Os60\ExternalTools, beside the tools' folders.
        /// </summary>
        internal const string RecordFileName = "Os_ExternalTools.xml";

        /// <summary>
        /// Read in MainForm_Shown before any other field is set; the title, admin check, logging
        /// flag, download sources, help reader and about text all come from it.
        /// </summary>
        private ConfigFile _Config = new ConfigFile();
        /// <summary>
        /// The log callback handed to the loaders, to Compression and to Install; it stays null
        /// unless logging is active in the configuration, so callees then receive null.
        /// </summary>
        private Func<string, bool> _Logging = null;
        private string _LogFile = "";
        /// <summary>
        /// Serialises appends to the log file, so concurrent calls, if any, each write a whole line
        /// in turn.
        /// </summary>
        private readonly object _LogLock = new object();
        private DirectoryInfo _DownloadDir = null;
        private DirectoryInfo _TempDir = null;
        /// <summary>
        /// The installed-tools record: FillList looks up its ExtTools by group name, and Install
        /// adds an entry to it and saves it.
        /// </summary>
        private FileLoader _Installed = null;
        /// <summary>
        /// Null until LoadToolList assigns it; while it is null, FillList shows an empty list.
        /// </summary>
        private LocalSource _Source = null;
        /// <summary>
        /// Set only for a web source; buttonDownload_Click tests it for null to choose between
        /// installing local packages directly and downloading.
        /// </summary>
        private WebLoader _WebLoader = null;

        public MainForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Order matters here: the configuration is read before the admin check and logging setup,
        /// and the work folders and record exist before LoadToolList, which passes both work
        /// folders to the web loader.
        /// </summary>
        private void MainForm_Shown(object sender, EventArgs e)
        {
            _Config.ReadConfigFile(Application.StartupPath);
            Text = _Config.FullName;
            // When the configuration requires administrator rights and they are missing, the
            // window closes before any folder is created or deleted.
            if (_Config.NeedAdminRight && !new AdminTools().IsAdministrator())
            {
                MessageBox.Show(this, _Config.FullName + " needs administrator rights.", Text);
                Close();
                return;
            }
            // downloads and temp lie in the system's temp folder; downloads is emptied at each
            // start, so no package of an earlier run counts as present.
            string workDir = Path.Combine(Path.GetTempPath(), "DownloadTool");
            _DownloadDir = new DirectoryInfo(Path.Combine(workDir, "downloads"));
            if (_DownloadDir.Exists)
                _DownloadDir.Delete(true);
            _DownloadDir.Create();
            // CreateDirectory returns an existing folder unchanged, so temp, unlike downloads,
            // keeps files from earlier runs.
            _TempDir = Directory.CreateDirectory(Path.Combine(workDir, "temp"));
            if (_Config.LoggingActive)
            {
                // The log lies in the work folder rather than in downloads, so it survives the
                // clearing at the next start.
                _LogFile = Path.Combine(workDir, "DownloadTool.log");
                _Logging = WriteLog;
            }
            string toolsDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "Os60", "ExternalTools");
            // Created first, so the folder exists before FileLoader opens the record in it and
            // before Install saves the record or unpacks ZipUpdater tools beneath it.
            Directory.CreateDirectory(toolsDir);
            _Installed = new FileLoader(toolsDir, RecordFileName, "Target");

            labelStatus.Text = "Loading the tool list ...";
            UseWaitCursor = true;
            // Refresh paints the status text and wait cursor now, because LoadToolList runs on the
            // window's thread and no painting happens until it returns.
            Refresh();
            // The returned text is shown whether loading succeeded or not. _Source stays null when
            // no source is active or the web list fails, but a file list that fails to load still
            // leaves an empty LocalSource.
            labelStatus.Text = LoadToolList();
            UseWaitCursor = false;
            FillList();
        }

        /// <summary>
        /// Loads the tool list of the first active download source; a web source's packages are
        /// then probed, and unreachable ones marked faulty. Returns the text for the status line.
        /// </summary>
        private string LoadToolList()
        {
            DownloadSource active = null;
            // Sources are taken in the order the dictionary yields its values; the first active
            // one wins and any later active ones are ignored.
            foreach (DownloadSource source in _Config.DownloadSources.Children.Values)
            {
                if (source.IsActive)
                {
                    active = source;
                    break;
                }
            }
            if (active == null)
                return "No active download source in " + _Config.FileName;

            // The type is compared in lower case, so "File" and "FILE" also select a local list;
            // any other type is treated as a web source.
            if (active.DownloadType.ToLower().Equals("file"))
            {
                FileInfo list = new FileInfo(Path.Combine(active.SourceDirectory, active.SourceFile));
                // Assigned before loading, so _Source is non-null even when LoadConfigFile fails.
                _Source = new LocalSource();
                _Source.Logging = _Logging;
                if (!_Source.LoadConfigFile(list))
                    return "The tool list " + list.FullName + " cannot be read";
                // A tool whose folder is missing got no file check while loading.
                foreach (ToolGroup group in _Source.ToolList.List.Values)
                    foreach (Tool tool in group.List.Values)
                        tool.CheckFile();
                return "Tool list: " + list.FullName;
            }
            // The web loader gets the program folder, the source directory as its address, and the
            // downloads and temp folders.
            _WebLoader = new WebLoader(Application.StartupPath, active.SourceDirectory, _DownloadDir, _TempDir);
            _WebLoader.Logging = _Logging;
            if (!_WebLoader.DownloadToolsList())
                return "The tool list cannot be loaded from " + active.SourceDirectory;
            // Probing happens once, at load time; FillList shows the resulting faulty tools and
            // buttonDownload_Click refuses them.
            _WebLoader.CheckConnections();
            // For a web source the tool list is the loader's own configuration, not a file read
            // here.
            _Source = _WebLoader.WebLoaderConfig.Source;
            return "Tool list: " + _WebLoader.WebLoaderConfig.Url;
        }

        /// <summary>
        /// The version of a tool to offer against the installed one: the newer version that
        /// GetNewerTool picks (its prerequisite first), else the list's entry of the installed
        /// version, else null. IsNewer and IsSameAge of the result tell how it stands.
        /// </summary>
        internal static ExternalTool GetOffer(LocalSource source, ToolGroup group, ExternalTool installed)
        {
            Tool newer = source.GetNewerTool(group.Name, installed == null ? "0.0.0.0" : installed.VersionString);
            // A newer version is offered in preference to the installed one.
            if (newer != null)
                return newer.ConvertToExternalTool();
            // Null hides the group in FillList: nothing newer was found, and either nothing is
            // installed or the installed version is not in the list.
            if (installed == null || !group.List.ContainsKey(installed.VersionString))
                return null;
            Tool same = group.List[installed.VersionString];
            same.CompareTo(installed.VersionString);
            return same.ConvertToExternalTool();
        }

        private void FillList()
        {
            // The list is rebuilt from scratch on each call, so earlier check marks are gone
            // afterwards.
            listViewTools.Items.Clear();
            if (_Source == null)
                return;
            foreach (ToolGroup group in _Source.ToolList.List.Values)
            {
                // A null result is treated as nothing installed, both in the version column ("-")
                // and in GetOffer.
                ExternalTool installed = _Installed.ExtTools[group.Name];
                ExternalTool offer = GetOffer(_Source, group, installed);
                if (offer == null)
                    continue;
                // Columns in order: tool name, installed version or "-", offered version, state.
                ListViewItem item = new ListViewItem(offer.FullName);
                item.SubItems.Add(installed == null ? "-" : installed.VersionString);
                item.SubItems.Add(offer.VersionString);
                // The cast requires the offer's Tag to hold the Tool it was converted from;
                // buttonDownload_Click relies on the same cast.
                if (((Tool)offer.Tag).IsFaulty)
                    item.SubItems.Add("faulty: package not found");
                else
                    item.SubItems.Add(offer.IsNewer ? "newer" : "same");
                // The offer is kept on the row, so the download button can recover both it and its
                // Tool.
                item.Tag = offer;
                listViewTools.Items.Add(item);
            }
        }

        /// <summary>
        /// Installs a package by the tool's installation type and records the tool's version in
        /// the record. Returns "" or the reason the installation failed.
        /// </summary>
        internal static string Install(Tool tool, FileInfo package, FileLoader record, DirectoryInfo tempDir, Func<string, bool> logging)
        {
            // Any exception from unpacking, copying or starting a process becomes the returned
            // message, and the record is then left unchanged.
            try
            {
                switch (tool.InstallationType)
                {
                    case eInstallationType.ZipUpdater:
                        // ZipUpdater unpacks the package into a folder named after the tool,
                        // inside the record's folder.
                        new Compression(package, new DirectoryInfo(Path.Combine(record.Path, tool.Name)), logging);
                        break;
                    case eInstallationType.FullInstaller:
                        // The installer is copied into temp under its own name, overwriting an
                        // earlier copy, and started there. Process.Start does not wait, so the
                        // tool is recorded once setup has been launched, not once it has finished.
                        string setup = Path.Combine(tempDir.FullName, package.Name);
                        package.CopyTo(setup, true);
                        Process.Start(setup);
                        break;
                    case eInstallationType.FullInstallerZip:
                        // FullInstallerZip unpacks into temp\<tool name> and starts the tool's
                        // SetupProgram from that folder.
                        DirectoryInfo unpacked = new DirectoryInfo(Path.Combine(tempDir.FullName, tool.Name));
                        new Compression(package, unpacked, logging);
                        Process.Start(Path.Combine(unpacked.FullName, tool.SetupProgram));
                        break;
                }
            }
            catch (Exception ex)
            {
                return tool.FullName + ": " + ex.Message;
            }
            // Assigning by name replaces an existing entry of that name, so the record keeps one
            // version per tool.
            record.ExtTools.Children[tool.Name] = new ExternalTool(tool.Name, tool.FullName, tool.VersionString, tool.Size, tool.Hash, null);
            // Saved after each tool, so tools installed before a later failure stay recorded.
            record.SaveXmlDoc();
            // The empty string is how ShowInstalled recognises success.
            return "";
        }

        private void ShowInstalled(Tool tool, FileInfo package)
        {
            string error = Install(tool, package, _Installed, _TempDir, _Logging);
            labelStatus.Text = error == "" ? tool.FullName + " " + tool.VersionString + " installed" : error;
        }

        private void buttonDownload_Click(object sender, EventArgs e)
        {
            // Collects only the tools to download; local packages are installed one by one inside
            // the loop.
            ExternalTools selected = new ExternalTools();
            foreach (ListViewItem item in listViewTools.CheckedItems)
            {
                ExternalTool offer = (ExternalTool)item.Tag;
                Tool tool = (Tool)offer.Tag;
                // A faulty row only sets the status line, which a later row's message can
                // overwrite.
                if (tool.IsFaulty)
                    labelStatus.Text = offer.FullName + ": the package is faulty and is not loaded";
                else if (_WebLoader == null)
                    ShowInstalled(tool, tool.FInfo);
                else
                    selected.Children.Add(offer.Name, offer);
            }
            // Nothing to download (a file source, or only faulty rows): the list is rebuilt at
            // once to show the new installed versions.
            if (!selected.IsNotEmpty)
            {
                FillList();
                return;
            }

            WebLoaderPluginList plugins = _WebLoader.WebLoaderPlugins;
            // Plug-ins from an earlier round are disposed and removed before AddDownLoad fills the
            // list from the selection, so CheckIdle and cancel see only this round's plug-ins.
            foreach (WebLoaderPlugin old in plugins.PluginList.Values)
                old.Dispose();
            plugins.PluginList.Clear();
            plugins.AddDownLoad(selected);
            // The plug-ins report on their download threads; the reports are handed to the
            // window's thread, progress only when its percentage changes.
            foreach (WebLoaderPlugin plugin in plugins.PluginList.Values)
            {
                // Each handler captures its own p and its own shown counter, so percentages are
                // tracked per plug-in.
                WebLoaderPlugin p = plugin;
                long shown = -1;
                p.DownLoadProgress += (s, a) =>
                {
                    // Only ReadingData reports pass, and only when the whole percentage differs
                    // from the last one shown. For example, 5,100 of 10,000 bytes gives 51, and
                    // further reports stay hidden until 52.
                    if (a.DownloadState != WebDownload.DownloadState.ReadingData || a.CurrentBytes * 100 / a.TotalBytes == shown)
                        return;
                    shown = a.CurrentBytes * 100 / a.TotalBytes;
                    // BeginInvoke queues the update on the window's thread without blocking the
                    // download thread.
                    BeginInvoke(new Action(() => ShowProgress(p, a)));
                };
                // An error goes to DownloadFailed, which also checks whether every plug-in is
                // idle.
                p.DownloadError += (s, a) => BeginInvoke(new Action(() => DownloadFailed(p, a.GetException().Message)));
                p.DownloadEnd += (s, a) => BeginInvoke(new Action(() => DownloadEnded(p, a)));
            }
            SetBusy(true);
            plugins.Download();
            // Checking right after starting covers plug-ins that are no longer busy by then;
            // otherwise the last DownloadEnded or DownloadFailed restores the buttons.
            CheckIdle();
        }

        private void ShowProgress(WebLoaderPlugin plugin, DownLoadProgressArgs e)
        {
            // The same integer percentage as in the filter, e.g. 51 for 5,100 of 10,000 bytes.
            progressBar.Value = (int)(e.CurrentBytes * 100 / e.TotalBytes);
            labelStatus.Text = plugin.Name + ": " + e.CurrentBytes + " of " + e.TotalBytes + " bytes";
        }

        private void DownloadFailed(WebLoaderPlugin plugin, string message)
        {
            labelStatus.Text = plugin.Name + ": download failed, " + message;
            CheckIdle();
        }

        private void DownloadEnded(WebLoaderPlugin plugin, DownloadEndProgressArgs e)
        {
            // Cancelled downloads and downloads with an error are not installed; otherwise the
            // package is the plug-in's file in its download folder, and e.Tag must hold the Tool.
            if (e.IsCancelAsync)
                labelStatus.Text = plugin.Name + ": download cancelled";
            else if (!plugin.HasDownLoadError)
                ShowInstalled((Tool)e.Tag, new FileInfo(Path.Combine(plugin.DownloadDir.FullName, plugin.FileName)));
            // Every end checks idleness, installed or not, so the last plug-in to finish restores
            // the buttons and refreshes the list.
            CheckIdle();
        }

        private void CheckIdle()
        {
            // Returns while any plug-in is busy; only when all are idle are the buttons reset and
            // the list rebuilt.
            foreach (WebLoaderPlugin plugin in _WebLoader.WebLoaderPlugins.PluginList.Values)
            {
                if (plugin.IsBusy)
                    return;
            }
            SetBusy(false);
            FillList();
        }

        private void SetBusy(bool busy)
        {
            // Download and cancel are always enabled opposite to each other, and the progress bar
            // is reset in both states.
            buttonDownload.Enabled = !busy;
            buttonCancel.Enabled = busy;
            progressBar.Value = 0;
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Only busy plug-ins are asked to cancel.
            foreach (WebLoaderPlugin plugin in _WebLoader.WebLoaderPlugins.PluginList.Values)
            {
                if (plugin.IsBusy)
                    plugin.CancelAsync();
            }
        }

        /// <summary>
        /// Opens the help, DownloadTool.pdf beside the program, with the configured PDF reader.
        /// </summary>
        private void buttonHelp_Click(object sender, EventArgs e)
        {
            // The help path is the executable's path with a .pdf extension, e.g.
            // ...\DownloadTool.exe becomes ...\DownloadTool.pdf.
            string helpFile = Path.ChangeExtension(Application.ExecutablePath, ".pdf");
            try
            {
                // Quoted so a path containing spaces reaches the reader as one argument; a reader
                // that cannot be started is reported under its configured name.
                Process.Start(_Config.HelpInfo.PdfReader, "\"" + helpFile + "\"");
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, _Config.HelpInfo.PdfReader + ": " + ex.Message, Text);
            }
        }

        private void buttonAbout_Click(object sender, EventArgs e)
        {
            CompanyInfo company = _Config.CompanyInfo;
            MessageBox.Show(this, company.Name + "\n" + company.Address + "\n" + company.WebPage, Text);
        }

        private bool WriteLog(string text)
        {
            lock (_LogLock)
            {
                // Each entry is one line, prefixed with the local time to the millisecond;
                // AppendAllText opens and closes the file on every call.
                File.AppendAllText(_LogFile, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff ") + text + Environment.NewLine);
            }
            // Returns true on every call, as the Func<string, bool> signature the loaders take
            // requires a result.
            return true;
        }
    }
}
