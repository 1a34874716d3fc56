/*
 * Checks whether the server offers a newer version than the one recorded in version.xml beside the
 * program, and shows the outcome and the server's info texts. On load, CheckForNewVersion reads
 * the local file and starts an asynchronous download of the server's version description into a
 * memory stream. The error and end events arrive on a worker thread and are passed to the window's
 * thread, where ShowResult parses the XML, compares the two versions and fills the text box.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using melleria.Update;

namespace Os100Updater
{
    /// <summary>
    /// Hauptfenster: prüft, ob am Server eine neuere Version vorliegt als in version.xml
    /// </summary>
    public class frmMain : Form
    {
        /// <summary>
        /// The local configuration; ShowResult later reads the installed version string from it.
        /// </summary>
        private Os60InterNetData _InterNetData = null;
        private MemoryStream _Data = null;
        /// <summary>
        /// The first error of the current check; cleared before each download and only ever set on
        /// the window's thread.
        /// </summary>
        private string _DownloadError = null;

        public frmMain()
        {
            InitializeComponent();
        }

        private void frmMain_Load(object sender, EventArgs e)
        {
            CheckForNewVersion(Path.Combine(Application.StartupPath, "version.xml"));
        }

        /// <summary>
        /// Liest version.xml und lädt die Versionsbeschreibung von Location
        /// </summary>
        public void CheckForNewVersion(string ConfigFileFillPath)
        {
            txtInfo.Clear();
            _InterNetData = new Os60InterNetData();
            _InterNetData.ConfigFileFillPath = ConfigFileFillPath;
            // A missing file and a file without a valid version are told apart by whether
            // ConfigFile exists.
            if (!_InterNetData.IsConfigFileOk)
            {
                if (_InterNetData.ConfigFile == null || !_InterNetData.ConfigFile.Exists)
                    lblStatus.Text = "version.xml not found: " + ConfigFileFillPath;
                else
                    lblStatus.Text = "version.xml has no valid Version: " + ConfigFileFillPath;
                return;
            }

            lblStatus.Text = "Checking for a new version at " + _InterNetData.Location + " ...";
            _DownloadError = null;
            _Data = new MemoryStream();
            // Only the end and error handlers are supplied; the other two arguments are null.
            WebDownload webDownload = new WebDownload(null, WebDownload_End, WebDownload_Error, null);
            webDownload.DownloadAsync(_InterNetData.Location, _Data, 4096);
        }

        // The download events arrive on the worker thread.
        private void WebDownload_Error(object sender, DownLoadErrorEventArgs e)
        {
            string error = e.Description + (e.ex == null ? "" : " " + e.ex.Message);
            // BeginInvoke needs a window handle, so events that arrive before the handle exists or
            // after it is gone are dropped.
            if (IsHandleCreated)
                BeginInvoke(new Action(() => { if (_DownloadError == null) _DownloadError = error; }));
        }

        private void WebDownload_End(object sender, DownLoadEndEventArgs e)
        {
            if (IsHandleCreated)
                BeginInvoke(new Action<Stream>(ShowResult), e.DestStream);
        }

        private void ShowResult(Stream data)
        {
            if (data == null || _DownloadError != null)
            {
                lblStatus.Text = "The check failed: " + _DownloadError;
                return;
            }

            NewOsVersion newVersion = new NewOsVersion();
            try
            {
                XmlDocument doc = new XmlDocument();
                // Without a resolver, loading fetches no external DTDs or entities.
                doc.XmlResolver = null;
                // The stream was just written to, so it is rewound before parsing.
                data.Position = 0;
                doc.Load(data);
                newVersion.ReadXml(doc.DocumentElement);
            }
            catch (XmlException ex)
            {
                lblStatus.Text = "The server's version description is invalid: " + ex.Message;
                return;
            }
            if (!newVersion.HasNewVersion)
            {
                lblStatus.Text = "The server's version description is invalid.";
                return;
            }

            Version installed = new Version(_InterNetData.VersionString);
            // System.Version compares component by component, so 1.10 counts as newer than 1.9,
            // and an equal version counts as current.
            if (newVersion.Version <= installed)
            {
                lblStatus.Text = "The installed version " + installed + " is current.";
                return;
            }

            lblStatus.Text = "A new version of " + newVersion.SoftwareName + " is available: " + newVersion.VersionString
                             + " (installed: " + installed + ")";
            foreach (string s in newVersion.Infotexte)
                txtInfo.AppendText(s + Environment.NewLine);
            txtInfo.AppendText(Environment.NewLine + "Info: " + newVersion.InfoUrl);
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        #region Windows Form Designer generated code

        private Label lblStatus;
        private TextBox txtInfo;
        private Button btnClose;

        private void InitializeComponent()
        {
            this.lblStatus = new System.Windows.Forms.Label();
            this.txtInfo = new System.Windows.Forms.TextBox();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblStatus
            // 
            this.lblStatus.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Padding = new System.Windows.Forms.Padding(6);
            this.lblStatus.Size = new System.Drawing.Size(464, 60);
            this.lblStatus.TabIndex = 0;
            // 
            // txtInfo
            // 
            this.txtInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtInfo.Multiline = true;
            this.txtInfo.Name = "txtInfo";
            this.txtInfo.ReadOnly = true;
            this.txtInfo.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtInfo.TabIndex = 1;
            // 
            // btnClose
            // 
            this.btnClose.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(464, 28);
            this.btnClose.TabIndex = 2;
            this.btnClose.Text = "Close";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // frmMain
            // 
            this.AcceptButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(464, 241);
            this.Controls.Add(this.txtInfo);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.lblStatus);
            this.Name = "frmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Os100Updater";
            this.Load += new System.EventHandler(this.frmMain_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
