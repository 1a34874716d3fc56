using System;
using System.IO;
using System.Windows.Forms;
using melleria.controls;

namespace melleria.Os32PlugIns.Monitor
{
    /// <summary>
    /// The monitor list of a unit: the variables that the unit's monitor file marks as used, which
    /// its Os32MonitorDS230Plugin reads one per cycle, each with its value and the message of its
    /// last read. The menu item and the tool button carry the view's name; the container merges
    /// them into its own menu and tool strip.
    /// </summary>
    public class Os32MonitorDS230Interface : UserControl
    {
        #region Fields
        private const string _Os100MonitorFileName = "Os100Monitor.xml";
        private MonitorState _State = MonitorState.Down;
        private Os32MonitorDS230Plugin _PlugIn = null;
        private bool _IsAvailable = false;

        private HeadLine headLine;
        private ListView lvwVariables;
        private ColumnHeader columnHeaderName;
        private ColumnHeader columnHeaderValue;
        private ColumnHeader columnHeaderMessage;
        private ToolStrip toolStripMain;
        private ToolStripMenuItem toolStripMenuMonitor;
        private ToolStripButton toolStripButtonMonitor;
        #endregion

        #region Properties
        public string HeadLineText
        {
            get { return headLine.HeadLineText; }
            set { headLine.HeadLineText = value; }
        }

        public MonitorState State
        {
            get { return _State; }
        }

        public Os32MonitorDS230Plugin Os32MonitorPlugin
        {
            get { return _PlugIn; }
        }

        public ToolStripMenuItem Menu
        {
            get { return toolStripMenuMonitor; }
        }

        public ToolStrip ToolStripMain
        {
            get { return toolStripMain; }
        }
        #endregion

        #region Events
        public event EventHandler<ActivityChangingEventArgs> NewMonitorStarting;

        /// <summary>
        /// Menu item and tool button only ask the container to show this view.
        /// </summary>
        private void toolStripMenuMonitor_Click(object sender, EventArgs e)
        {
            if (!toolStripMenuMonitor.Checked && NewMonitorStarting != null)
            {
                NewMonitorStarting(toolStripMenuMonitor, new ActivityChangingEventArgs(this.Name, _State, MonitorState.Start));
            }
        }
        #endregion

        public Os32MonitorDS230Interface(string Name)
        {
            InitializeComponent();
            this.Name = Name;
            toolStripMenuMonitor.Text = Name;
            toolStripButtonMonitor.Text = Name;

            // The plug-in carries the view's name, so the views of one container stay apart.
            _PlugIn = new Os32MonitorDS230Plugin(Name);
            _PlugIn.Interface = this;
            _PlugIn.Load(GetOs100MonitorFile(), Name);

            IsAvailable = false;
            _PlugIn.IsActive = false;
            _State = MonitorState.Idle;
        }

        /// <summary>
        /// &lt;Documents&gt;\Os100\Monitoring\Monitor\Os100Monitor.xml, as the error view finds it.
        /// </summary>
        private FileInfo GetOs100MonitorFile()
        {
            string UserDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            return new FileInfo(UserDirectory + @"\Os100\Monitoring\Monitor\" + _Os100MonitorFileName);
        }

        #region Controlling
        public bool Starting()
        {
            if (_State != MonitorState.Idle) return false;
            _State = MonitorState.Start;
            _PlugIn.IsActive = true;
            toolStripMenuMonitor.Checked = true;
            toolStripButtonMonitor.Enabled = false;
            _State = MonitorState.Run;
            return true;
        }

        public bool Stopping()
        {
            if (_State == MonitorState.Idle) return false;
            if (_State == MonitorState.Stop) return false;
            _State = MonitorState.Stop;
            toolStripMenuMonitor.Checked = false;
            toolStripButtonMonitor.Enabled = _IsAvailable;
            _PlugIn.IsActive = false;
            _State = MonitorState.Idle;
            return true;
        }

        public bool IsAvailable
        {
            get { return _IsAvailable; }
            set
            {
                _IsAvailable = value;
                if (!value)
                {
                    _PlugIn.IsActive = false;
                    _State = MonitorState.Idle;
                }
                toolStripMenuMonitor.Visible = value;
                toolStripMenuMonitor.Enabled = value;
                toolStripButtonMonitor.Visible = value;
                toolStripButtonMonitor.Enabled = value && !toolStripMenuMonitor.Checked;
            }
        }

        /// <summary>
        /// Without a unit the plug-in stops; with one it reads again.
        /// </summary>
        public void Update(string Unit, string Firmware)
        {
            _PlugIn.IsActive = !string.IsNullOrEmpty(Unit);
        }
        #endregion

        #region Called by the plug-in
        /// <summary>
        /// Lists and queues the used variables of the unit's monitor (the plug-in's Data, chosen by
        /// the unit's type and firmware); the queue only changes while the plug-in is inactive.
        /// </summary>
        public void SetupFamilyName(string FamilyName)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action<string>(SetupFamilyName), FamilyName);
                return;
            }
            bool WasActive = _PlugIn.IsActive;
            _PlugIn.IsActive = false;
            _PlugIn.QueueClear();
            lvwVariables.Items.Clear();
            Variablen Data = _PlugIn.Data;
            if (Data != null)
            {
                foreach (Variable Entry in Data.Children.Values)
                {
                    if (!Entry.IsUsed) continue;
                    _PlugIn.Enqueue(Entry);
                    ListViewItem Item = lvwVariables.Items.Add(Entry.Name);
                    Item.ToolTipText = Entry.Text + " (" + Entry.Code.Value + ")";
                    Item.SubItems.Add(Entry.DisplayValue);
                    Item.SubItems.Add("");
                    Item.Tag = Entry;
                }
            }
            _PlugIn.IsActive = WasActive;
        }

        /// <summary>
        /// Shows a variable's value and the message of its read ("Offline" while the plug-in
        /// stands still).
        /// </summary>
        public void Update(Variable Source, string Message)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action<Variable, string>(Update), Source, Message);
                return;
            }
            foreach (ListViewItem Item in lvwVariables.Items)
            {
                if (Item.Tag == Source)
                {
                    Item.SubItems[1].Text = Source.DisplayValue;
                    Item.SubItems[2].Text = Message;
                }
            }
        }

        public void SetGroupName(string Name)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action<string>(SetGroupName), Name);
                return;
            }
            headLine.HeadLineText = "Monitor: " + (string.IsNullOrEmpty(Name) ? "Safety Unit" : Name);
        }

        public void SetToSafetyUnit(bool IsSafetyUnit)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action<bool>(SetToSafetyUnit), IsSafetyUnit);
                return;
            }
            headLine.TextColor = IsSafetyUnit ? System.Drawing.Color.Black : System.Drawing.SystemColors.ControlLightLight;
            headLine.GradientColorBegin = IsSafetyUnit ? System.Drawing.Color.Yellow : System.Drawing.Color.RoyalBlue;
            BackColor = IsSafetyUnit ? System.Drawing.SystemColors.Info : System.Drawing.SystemColors.Window;
            lvwVariables.BackColor = BackColor;
        }
        #endregion

        private void InitializeComponent()
        {
            this.headLine = new HeadLine();
            this.lvwVariables = new ListView();
            this.columnHeaderName = new ColumnHeader();
            this.columnHeaderValue = new ColumnHeader();
            this.columnHeaderMessage = new ColumnHeader();
            this.toolStripMain = new ToolStrip();
            this.toolStripMenuMonitor = new ToolStripMenuItem();
            this.toolStripButtonMonitor = new ToolStripButton();
            this.SuspendLayout();
            // 
            // headLine
            // 
            this.headLine.AutoSize = true;
            this.headLine.Dock = DockStyle.Top;
            this.headLine.Name = "headLine";
            // 
            // lvwVariables
            // 
            this.lvwVariables.Columns.AddRange(new ColumnHeader[] { this.columnHeaderName, this.columnHeaderValue, this.columnHeaderMessage });
            this.lvwVariables.Dock = DockStyle.Fill;
            this.lvwVariables.FullRowSelect = true;
            this.lvwVariables.Name = "lvwVariables";
            this.lvwVariables.ShowItemToolTips = true;
            this.lvwVariables.View = View.Details;
            this.columnHeaderName.Text = "Name";
            this.columnHeaderName.Width = 160;
            this.columnHeaderValue.Text = "Value";
            this.columnHeaderValue.Width = 200;
            this.columnHeaderMessage.Text = "Message";
            this.columnHeaderMessage.Width = 160;
            // 
            // toolStripMain
            // 
            this.toolStripMain.Items.AddRange(new ToolStripItem[] { this.toolStripButtonMonitor });
            this.toolStripMain.Name = "toolStripMain";
            this.toolStripMenuMonitor.Name = "toolStripMenuMonitor";
            this.toolStripMenuMonitor.Click += new EventHandler(this.toolStripMenuMonitor_Click);
            this.toolStripButtonMonitor.Name = "toolStripButtonMonitor";
            this.toolStripButtonMonitor.Click += new EventHandler(this.toolStripMenuMonitor_Click);
            // 
            // Os32MonitorDS230Interface
            // 
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.lvwVariables);
            this.Controls.Add(this.headLine);
            this.Name = "Os32MonitorDS230Interface";
            this.Size = new System.Drawing.Size(600, 300);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

    /// <summary>
    /// The main container's error logging view: a monitor list under its own name.
    /// </summary>
    public class Os32MonitorDS230ErrorLoggingInterface : Os32MonitorDS230Interface
    {
        public Os32MonitorDS230ErrorLoggingInterface(string Name) : base(Name)
        {
        }
    }

    /// <summary>
    /// The main container's min/max view: a monitor list under its own name.
    /// </summary>
    public class Os32MonitorDS230MinMaxInterface : Os32MonitorDS230Interface
    {
        public Os32MonitorDS230MinMaxInterface(string Name) : base(Name)
        {
        }
    }

    /// <summary>
    /// The main container's output state view: a monitor list that the container starts with
    /// Loading and stops with UnLoading.
    /// </summary>
    public class Os32MonitorDS230OutputStateInterface : Os32MonitorDS230Interface
    {
        public Os32MonitorDS230OutputStateInterface(string Name) : base(Name)
        {
        }

        public bool Loading()
        {
            return Starting();
        }

        public bool UnLoading()
        {
            return Stopping();
        }
    }
}
