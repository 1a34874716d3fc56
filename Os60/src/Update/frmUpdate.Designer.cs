namespace melleria.Update
{
    partial class frmUpdate
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmUpdate));
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.updateDocumenationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.updateMonitorFilesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.checkForNewDocumentationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.downloadNewDocumentationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.checkForNewMonitorFilesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.downloadNewMonitorFilesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonCheckforUpdates = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbtnDownloadSelect = new System.Windows.Forms.ToolStripButton();
            this.tsbtnDownloadNewer = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonStopUpdating = new System.Windows.Forms.ToolStripButton();
            this.btnExit = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator17 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonRestart = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.imageList_OLD = new System.Windows.Forms.ImageList(this.components);
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.gbxSource = new System.Windows.Forms.GroupBox();
            this.listViewConsumerWorking = new System.Windows.Forms.ListView();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.gbrTarget = new System.Windows.Forms.GroupBox();
            this.lvwConsumerTarget = new System.Windows.Forms.ListView();
            this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
            this.tvwInternet = new System.Windows.Forms.TreeView();
            this.lvwDowloadInfo = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
            this.contextMenuStripConsumerWorking = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator13 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator14 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator16 = new System.Windows.Forms.ToolStripSeparator();
            this.checkForUpdatesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cancelCheckingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.restartApplicationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsMenuItemCPRemove = new System.Windows.Forms.ToolStripMenuItem();
            this.tsMenuItemCPSave = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.tsMenuItemCPCompare = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.tsMenuItemCPShowNewer = new System.Windows.Forms.ToolStripMenuItem();
            this.tsMenuItemCPShowAll = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.downLoadNewerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.downLoadAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.tsMenuItemCPCopyNewer = new System.Windows.Forms.ToolStripMenuItem();
            this.tsMenuItemCPCopyAll = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStrip.SuspendLayout();
            this.toolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).BeginInit();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            this.gbxSource.SuspendLayout();
            this.gbrTarget.SuspendLayout();
            this.contextMenuStripConsumerWorking.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusStrip
            // 
            this.statusStrip.Location = new System.Drawing.Point(0, 659);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(1205, 22);
            this.statusStrip.TabIndex = 0;
            this.statusStrip.Text = "statusStrip1";
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(1205, 24);
            this.menuStrip.TabIndex = 1;
            this.menuStrip.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(35, 20);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("exitToolStripMenuItem.Image")));
            this.exitToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.X)));
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // updateDocumenationToolStripMenuItem
            // 
            this.updateDocumenationToolStripMenuItem.Name = "updateDocumenationToolStripMenuItem";
            this.updateDocumenationToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D)));
            this.updateDocumenationToolStripMenuItem.Size = new System.Drawing.Size(222, 22);
            this.updateDocumenationToolStripMenuItem.Text = "Update Documenation";
            this.updateDocumenationToolStripMenuItem.Click += new System.EventHandler(this.updateDocumenationToolStripMenuItem_Click);
            // 
            // updateMonitorFilesToolStripMenuItem
            // 
            this.updateMonitorFilesToolStripMenuItem.Enabled = false;
            this.updateMonitorFilesToolStripMenuItem.Name = "updateMonitorFilesToolStripMenuItem";
            this.updateMonitorFilesToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.M)));
            this.updateMonitorFilesToolStripMenuItem.Size = new System.Drawing.Size(222, 22);
            this.updateMonitorFilesToolStripMenuItem.Text = "Update Monitor Files";
            this.updateMonitorFilesToolStripMenuItem.Visible = false;
            this.updateMonitorFilesToolStripMenuItem.Click += new System.EventHandler(this.updateMonitorFilesToolStripMenuItem_Click);
            // 
            // checkForNewDocumentationToolStripMenuItem
            // 
            this.checkForNewDocumentationToolStripMenuItem.Name = "checkForNewDocumentationToolStripMenuItem";
            this.checkForNewDocumentationToolStripMenuItem.Size = new System.Drawing.Size(219, 22);
            this.checkForNewDocumentationToolStripMenuItem.Text = "Check for new Documentation";
            // 
            // downloadNewDocumentationToolStripMenuItem
            // 
            this.downloadNewDocumentationToolStripMenuItem.Name = "downloadNewDocumentationToolStripMenuItem";
            this.downloadNewDocumentationToolStripMenuItem.Size = new System.Drawing.Size(219, 22);
            this.downloadNewDocumentationToolStripMenuItem.Text = "Download new Documentation";
            // 
            // checkForNewMonitorFilesToolStripMenuItem
            // 
            this.checkForNewMonitorFilesToolStripMenuItem.Name = "checkForNewMonitorFilesToolStripMenuItem";
            this.checkForNewMonitorFilesToolStripMenuItem.Size = new System.Drawing.Size(207, 22);
            this.checkForNewMonitorFilesToolStripMenuItem.Text = "Check for new Monitor Files";
            // 
            // downloadNewMonitorFilesToolStripMenuItem
            // 
            this.downloadNewMonitorFilesToolStripMenuItem.Name = "downloadNewMonitorFilesToolStripMenuItem";
            this.downloadNewMonitorFilesToolStripMenuItem.Size = new System.Drawing.Size(207, 22);
            this.downloadNewMonitorFilesToolStripMenuItem.Text = "Download new Monitor Files";
            // 
            // toolStrip
            // 
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonCheckforUpdates,
            this.toolStripSeparator4,
            this.tsbtnDownloadSelect,
            this.tsbtnDownloadNewer,
            this.toolStripSeparator6,
            this.toolStripSeparator3,
            this.toolStripButtonStopUpdating,
            this.btnExit,
            this.toolStripSeparator17});
            this.toolStrip.Location = new System.Drawing.Point(0, 24);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(1205, 25);
            this.toolStrip.TabIndex = 2;
            this.toolStrip.Text = "toolStrip1";
            // 
            // toolStripButtonCheckforUpdates
            // 
            this.toolStripButtonCheckforUpdates.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonCheckforUpdates.Image")));
            this.toolStripButtonCheckforUpdates.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonCheckforUpdates.Name = "toolStripButtonCheckforUpdates";
            this.toolStripButtonCheckforUpdates.Size = new System.Drawing.Size(111, 22);
            this.toolStripButtonCheckforUpdates.Text = "Check for Update";
            this.toolStripButtonCheckforUpdates.ToolTipText = "press for checking for new  updates";
            this.toolStripButtonCheckforUpdates.Click += new System.EventHandler(this.toolStripButtonCheckforUpdates_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // tsbtnDownloadSelect
            // 
            this.tsbtnDownloadSelect.Image = ((System.Drawing.Image)(resources.GetObject("tsbtnDownloadSelect.Image")));
            this.tsbtnDownloadSelect.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnDownloadSelect.Name = "tsbtnDownloadSelect";
            this.tsbtnDownloadSelect.Size = new System.Drawing.Size(106, 22);
            this.tsbtnDownloadSelect.Text = "Download Select";
            this.tsbtnDownloadSelect.Click += new System.EventHandler(this.tsbtnDownloadSelect_Click);
            // 
            // tsbtnDownloadNewer
            // 
            this.tsbtnDownloadNewer.Image = ((System.Drawing.Image)(resources.GetObject("tsbtnDownloadNewer.Image")));
            this.tsbtnDownloadNewer.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbtnDownloadNewer.Name = "tsbtnDownloadNewer";
            this.tsbtnDownloadNewer.Size = new System.Drawing.Size(88, 22);
            this.tsbtnDownloadNewer.Text = "Download All";
            this.tsbtnDownloadNewer.Click += new System.EventHandler(this.tsbtnDownloadNewer_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButtonStopUpdating
            // 
            this.toolStripButtonStopUpdating.Enabled = false;
            this.toolStripButtonStopUpdating.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonStopUpdating.Image")));
            this.toolStripButtonStopUpdating.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonStopUpdating.Name = "toolStripButtonStopUpdating";
            this.toolStripButtonStopUpdating.Size = new System.Drawing.Size(99, 22);
            this.toolStripButtonStopUpdating.Text = "Stop Download";
            this.toolStripButtonStopUpdating.Visible = false;
            this.toolStripButtonStopUpdating.Click += new System.EventHandler(this.toolStripButtonStopUpdating_Click);
            // 
            // btnExit
            // 
            this.btnExit.Image = ((System.Drawing.Image)(resources.GetObject("btnExit.Image")));
            this.btnExit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(45, 22);
            this.btnExit.Text = "Exit";
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // toolStripSeparator17
            // 
            this.toolStripSeparator17.Name = "toolStripSeparator17";
            this.toolStripSeparator17.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripButtonRestart
            // 
            this.toolStripButtonRestart.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonRestart.Image")));
            this.toolStripButtonRestart.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonRestart.Name = "toolStripButtonRestart";
            this.toolStripButtonRestart.Size = new System.Drawing.Size(63, 22);
            this.toolStripButtonRestart.Text = "Restart";
            this.toolStripButtonRestart.Click += new System.EventHandler(this.toolStripButtonRestart_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
            // 
            // imageList_OLD
            // 
            this.imageList_OLD.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList_OLD.ImageStream")));
            this.imageList_OLD.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList_OLD.Images.SetKeyName(0, "?");
            this.imageList_OLD.Images.SetKeyName(1, "stop");
            this.imageList_OLD.Images.SetKeyName(2, "Monitor");
            this.imageList_OLD.Images.SetKeyName(3, "Doku");
            this.imageList_OLD.Images.SetKeyName(4, "hacken1");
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
            this.splitContainer1.Panel2.Controls.Add(this.lvwDowloadInfo);
            this.splitContainer1.Size = new System.Drawing.Size(1205, 610);
            this.splitContainer1.SplitterDistance = 357;
            this.splitContainer1.TabIndex = 3;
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
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.tvwInternet);
            this.splitContainer2.Panel2Collapsed = true;
            this.splitContainer2.Size = new System.Drawing.Size(1205, 357);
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
            this.splitContainer3.Size = new System.Drawing.Size(1205, 357);
            this.splitContainer3.SplitterDistance = 592;
            this.splitContainer3.TabIndex = 0;
            // 
            // gbxSource
            // 
            this.gbxSource.Controls.Add(this.listViewConsumerWorking);
            this.gbxSource.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbxSource.Location = new System.Drawing.Point(0, 0);
            this.gbxSource.Name = "gbxSource";
            this.gbxSource.Size = new System.Drawing.Size(592, 357);
            this.gbxSource.TabIndex = 7;
            this.gbxSource.TabStop = false;
            this.gbxSource.Text = "Source";
            // 
            // listViewConsumerWorking
            // 
            this.listViewConsumerWorking.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader5});
            this.listViewConsumerWorking.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewConsumerWorking.FullRowSelect = true;
            this.listViewConsumerWorking.LargeImageList = this.imageList;
            this.listViewConsumerWorking.Location = new System.Drawing.Point(3, 16);
            this.listViewConsumerWorking.MultiSelect = false;
            this.listViewConsumerWorking.Name = "listViewConsumerWorking";
            this.listViewConsumerWorking.ShowItemToolTips = true;
            this.listViewConsumerWorking.Size = new System.Drawing.Size(586, 338);
            this.listViewConsumerWorking.SmallImageList = this.imageList;
            this.listViewConsumerWorking.TabIndex = 6;
            this.listViewConsumerWorking.UseCompatibleStateImageBehavior = false;
            this.listViewConsumerWorking.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "Name";
            this.columnHeader5.Width = 620;
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "empty");
            this.imageList.Images.SetKeyName(1, "green");
            this.imageList.Images.SetKeyName(2, "fragezeichen");
            this.imageList.Images.SetKeyName(3, "kreutz_rot");
            this.imageList.Images.SetKeyName(4, "hacken_gruen");
            // 
            // gbrTarget
            // 
            this.gbrTarget.Controls.Add(this.lvwConsumerTarget);
            this.gbrTarget.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbrTarget.Location = new System.Drawing.Point(0, 0);
            this.gbrTarget.Name = "gbrTarget";
            this.gbrTarget.Size = new System.Drawing.Size(609, 357);
            this.gbrTarget.TabIndex = 8;
            this.gbrTarget.TabStop = false;
            this.gbrTarget.Text = "Target";
            // 
            // lvwConsumerTarget
            // 
            this.lvwConsumerTarget.AllowColumnReorder = true;
            this.lvwConsumerTarget.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader7});
            this.lvwConsumerTarget.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvwConsumerTarget.FullRowSelect = true;
            this.lvwConsumerTarget.LargeImageList = this.imageList;
            this.lvwConsumerTarget.Location = new System.Drawing.Point(3, 16);
            this.lvwConsumerTarget.Name = "lvwConsumerTarget";
            this.lvwConsumerTarget.Size = new System.Drawing.Size(603, 338);
            this.lvwConsumerTarget.SmallImageList = this.imageList;
            this.lvwConsumerTarget.TabIndex = 7;
            this.lvwConsumerTarget.UseCompatibleStateImageBehavior = false;
            this.lvwConsumerTarget.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader7
            // 
            this.columnHeader7.Text = "Name";
            this.columnHeader7.Width = 589;
            // 
            // tvwInternet
            // 
            this.tvwInternet.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvwInternet.Location = new System.Drawing.Point(0, 0);
            this.tvwInternet.Name = "tvwInternet";
            this.tvwInternet.Size = new System.Drawing.Size(96, 100);
            this.tvwInternet.TabIndex = 0;
            this.tvwInternet.Visible = false;
            // 
            // lvwDowloadInfo
            // 
            this.lvwDowloadInfo.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.lvwDowloadInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvwDowloadInfo.Location = new System.Drawing.Point(0, 0);
            this.lvwDowloadInfo.Name = "lvwDowloadInfo";
            this.lvwDowloadInfo.Size = new System.Drawing.Size(1205, 249);
            this.lvwDowloadInfo.TabIndex = 1;
            this.lvwDowloadInfo.UseCompatibleStateImageBehavior = false;
            this.lvwDowloadInfo.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Update Information";
            this.columnHeader1.Width = 920;
            // 
            // columnHeader6
            // 
            this.columnHeader6.Text = "Date Of Release";
            this.columnHeader6.Width = 112;
            // 
            // columnHeader8
            // 
            this.columnHeader8.Text = "Date Of Release";
            this.columnHeader8.Width = 112;
            // 
            // contextMenuStripConsumerWorking
            // 
            this.contextMenuStripConsumerWorking.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparator11,
            this.toolStripSeparator12,
            this.toolStripSeparator13,
            this.toolStripSeparator14,
            this.toolStripSeparator16});
            this.contextMenuStripConsumerWorking.Name = "contextMenuStripProducerWorking";
            this.contextMenuStripConsumerWorking.Size = new System.Drawing.Size(61, 34);
            // 
            // toolStripSeparator11
            // 
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            this.toolStripSeparator11.Size = new System.Drawing.Size(57, 6);
            // 
            // toolStripSeparator12
            // 
            this.toolStripSeparator12.Name = "toolStripSeparator12";
            this.toolStripSeparator12.Size = new System.Drawing.Size(57, 6);
            // 
            // toolStripSeparator13
            // 
            this.toolStripSeparator13.Name = "toolStripSeparator13";
            this.toolStripSeparator13.Size = new System.Drawing.Size(57, 6);
            // 
            // toolStripSeparator14
            // 
            this.toolStripSeparator14.Name = "toolStripSeparator14";
            this.toolStripSeparator14.Size = new System.Drawing.Size(57, 6);
            // 
            // toolStripSeparator16
            // 
            this.toolStripSeparator16.Name = "toolStripSeparator16";
            this.toolStripSeparator16.Size = new System.Drawing.Size(57, 6);
            // 
            // checkForUpdatesToolStripMenuItem
            // 
            this.checkForUpdatesToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("checkForUpdatesToolStripMenuItem.Image")));
            this.checkForUpdatesToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.checkForUpdatesToolStripMenuItem.Name = "checkForUpdatesToolStripMenuItem";
            this.checkForUpdatesToolStripMenuItem.Size = new System.Drawing.Size(164, 22);
            this.checkForUpdatesToolStripMenuItem.Text = "Check for updates";
            // 
            // cancelCheckingToolStripMenuItem
            // 
            this.cancelCheckingToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("cancelCheckingToolStripMenuItem.Image")));
            this.cancelCheckingToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.cancelCheckingToolStripMenuItem.Name = "cancelCheckingToolStripMenuItem";
            this.cancelCheckingToolStripMenuItem.Size = new System.Drawing.Size(164, 22);
            this.cancelCheckingToolStripMenuItem.Text = "Cancel checking";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(161, 6);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(161, 6);
            // 
            // restartApplicationToolStripMenuItem
            // 
            this.restartApplicationToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("restartApplicationToolStripMenuItem.Image")));
            this.restartApplicationToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.restartApplicationToolStripMenuItem.Name = "restartApplicationToolStripMenuItem";
            this.restartApplicationToolStripMenuItem.Size = new System.Drawing.Size(164, 22);
            this.restartApplicationToolStripMenuItem.Text = "Restart application";
            // 
            // tsMenuItemCPRemove
            // 
            this.tsMenuItemCPRemove.Name = "tsMenuItemCPRemove";
            this.tsMenuItemCPRemove.Size = new System.Drawing.Size(162, 22);
            this.tsMenuItemCPRemove.Text = "Remove";
            // 
            // tsMenuItemCPSave
            // 
            this.tsMenuItemCPSave.Name = "tsMenuItemCPSave";
            this.tsMenuItemCPSave.Size = new System.Drawing.Size(162, 22);
            this.tsMenuItemCPSave.Text = "Save";
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(159, 6);
            // 
            // tsMenuItemCPCompare
            // 
            this.tsMenuItemCPCompare.Name = "tsMenuItemCPCompare";
            this.tsMenuItemCPCompare.Size = new System.Drawing.Size(162, 22);
            this.tsMenuItemCPCompare.Text = "Compare";
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(159, 6);
            // 
            // tsMenuItemCPShowNewer
            // 
            this.tsMenuItemCPShowNewer.Name = "tsMenuItemCPShowNewer";
            this.tsMenuItemCPShowNewer.Size = new System.Drawing.Size(162, 22);
            this.tsMenuItemCPShowNewer.Text = "ShowNewer";
            // 
            // tsMenuItemCPShowAll
            // 
            this.tsMenuItemCPShowAll.Name = "tsMenuItemCPShowAll";
            this.tsMenuItemCPShowAll.Size = new System.Drawing.Size(162, 22);
            this.tsMenuItemCPShowAll.Text = "ShowAll";
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.toolStripSeparator9.Size = new System.Drawing.Size(159, 6);
            // 
            // downLoadNewerToolStripMenuItem
            // 
            this.downLoadNewerToolStripMenuItem.Name = "downLoadNewerToolStripMenuItem";
            this.downLoadNewerToolStripMenuItem.Size = new System.Drawing.Size(162, 22);
            this.downLoadNewerToolStripMenuItem.Text = "DownloadNewer";
            // 
            // downLoadAllToolStripMenuItem
            // 
            this.downLoadAllToolStripMenuItem.Name = "downLoadAllToolStripMenuItem";
            this.downLoadAllToolStripMenuItem.Size = new System.Drawing.Size(162, 22);
            this.downLoadAllToolStripMenuItem.Text = "DownLoadAll";
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            this.toolStripSeparator10.Size = new System.Drawing.Size(159, 6);
            // 
            // tsMenuItemCPCopyNewer
            // 
            this.tsMenuItemCPCopyNewer.Name = "tsMenuItemCPCopyNewer";
            this.tsMenuItemCPCopyNewer.Size = new System.Drawing.Size(162, 22);
            this.tsMenuItemCPCopyNewer.Text = "CopyNewer";
            // 
            // tsMenuItemCPCopyAll
            // 
            this.tsMenuItemCPCopyAll.Name = "tsMenuItemCPCopyAll";
            this.tsMenuItemCPCopyAll.Size = new System.Drawing.Size(162, 22);
            this.tsMenuItemCPCopyAll.Text = "Copy All";
            this.tsMenuItemCPCopyAll.ToolTipText = "Warning: All Files in the target directory will be deleted!!";
            // 
            // frmUpdate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(1205, 681);
            this.ControlBox = false;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.menuStrip);
            this.DoubleBuffered = true;
            this.MainMenuStrip = this.menuStrip;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmUpdate";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Update of OS 6.0";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).EndInit();
            this.splitContainer3.ResumeLayout(false);
            this.gbxSource.ResumeLayout(false);
            this.gbrTarget.ResumeLayout(false);
            this.contextMenuStripConsumerWorking.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton toolStripButtonCheckforUpdates;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton toolStripButtonStopUpdating;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripButton toolStripButtonRestart;
        private System.Windows.Forms.ImageList imageList_OLD;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripButton btnExit;
        private System.Windows.Forms.ListView lvwDowloadInfo;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private System.Windows.Forms.TreeView tvwInternet;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripMenuItem updateDocumenationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem checkForNewDocumentationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem downloadNewDocumentationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem updateMonitorFilesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem checkForNewMonitorFilesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem downloadNewMonitorFilesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem checkForUpdatesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem cancelCheckingToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem restartApplicationToolStripMenuItem;
        private System.Windows.Forms.SplitContainer splitContainer3;
        private System.Windows.Forms.ListView listViewConsumerWorking;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.ColumnHeader columnHeader6;
        private System.Windows.Forms.ListView lvwConsumerTarget;
        private System.Windows.Forms.ColumnHeader columnHeader7;
        private System.Windows.Forms.ColumnHeader columnHeader8;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.ToolStripMenuItem tsMenuItemCPRemove;
        private System.Windows.Forms.ToolStripMenuItem tsMenuItemCPSave;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        private System.Windows.Forms.ToolStripMenuItem tsMenuItemCPCompare;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripMenuItem tsMenuItemCPShowNewer;
        private System.Windows.Forms.ToolStripMenuItem tsMenuItemCPShowAll;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        private System.Windows.Forms.ToolStripMenuItem downLoadNewerToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem downLoadAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
        private System.Windows.Forms.ToolStripMenuItem tsMenuItemCPCopyNewer;
        private System.Windows.Forms.ToolStripMenuItem tsMenuItemCPCopyAll;
        private System.Windows.Forms.GroupBox gbxSource;
        private System.Windows.Forms.GroupBox gbrTarget;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripConsumerWorking;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator11;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator12;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator13;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator14;
        private System.Windows.Forms.ToolStripButton tsbtnDownloadNewer;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator16;
        private System.Windows.Forms.ToolStripButton tsbtnDownloadSelect;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator17;
    }
}
