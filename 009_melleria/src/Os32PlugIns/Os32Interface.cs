using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using melleria.PlugIn;
using melleria.Os32PlugIns.UnitInfo;
using melleria.Os32PlugIns.Monitor;

namespace melleria.Os32PlugIns
{
    /// <summary>
    /// The main program's host of the Os32 plug-ins. It owns the root plug-in (OSPlugIn, the
    /// connection), the menus Device and Monitor that open the plug-ins' views through ShowTool,
    /// the File entries of the plug-ins, and the status items unit, firmware, connection and
    /// information. A plug-in is registered in the constructor with AddPlugIn.
    /// </summary>
    public partial class Os32Interface : UserControl
    {
        private Os32PlugIn _OSPlugIn;
        private Action<UserControl> _ShowTool;
        private StatusStrip _StatusStrip = new StatusStrip();
        private ToolStripStatusLabel _StatusUnit = new ToolStripStatusLabel();
        private ToolStripStatusLabel _StatusFirmware = new ToolStripStatusLabel();
        private ToolStripStatusLabel _StatusConnection = new ToolStripStatusLabel();
        private ToolStripStatusLabel _StatusInfo = new ToolStripStatusLabel();
        private ToolStripMenuItem _MenuDevice = new ToolStripMenuItem("Device");
        private ToolStripMenuItem _MenuMonitor = new ToolStripMenuItem("Monitor");
        private ToolStripMenuItem _MenuUnitFile = new ToolStripMenuItem("Unit File");
        private ToolStripMenuItem _MenuSaveToolFile = new ToolStripMenuItem("Save Tool File");
        private Label _UnitText = new Label();
        private List<Action> _PendingUi = new List<Action>();
        private Color _GradientColorBegin = Color.RoyalBlue;
        private Color _GradientColorEnd = SystemColors.GradientInactiveCaption;
        private Color _TextColor = SystemColors.ControlLightLight;
        private Color _TitleBarColor = Color.Purple;
        private Font _HeadLineFont;
        private string _HeadLineText = "Unit";

        #region Designer properties

        public Color GradientColorBegin { get { return _GradientColorBegin; } set { _GradientColorBegin = value; Invalidate(); } }

        public Color GradientColorEnd { get { return _GradientColorEnd; } set { _GradientColorEnd = value; Invalidate(); } }

        public Color TextColor { get { return _TextColor; } set { _TextColor = value; Invalidate(); } }

        /// <summary>
        /// The line under the headline.
        /// </summary>
        public Color TitleBarColor { get { return _TitleBarColor; } set { _TitleBarColor = value; Invalidate(); } }

        public Font HeadLineFont { get { return _HeadLineFont; } set { _HeadLineFont = value; Invalidate(); } }

        public string HeadLineText { get { return _HeadLineText; } set { _HeadLineText = value; Invalidate(); } }

        public ToolStripRenderMode RenderMode
        {
            get { return _StatusStrip.RenderMode; }
            set { _StatusStrip.RenderMode = value; }
        }

        #endregion

        #region What the main window takes

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Os32PlugIn OSPlugIn
        {
            get { return _OSPlugIn; }
        }

        /// <summary>
        /// The status items; the main window moves them into its status strip.
        /// </summary>
        [Browsable(false)]
        public ToolStripItemCollection StatusStripItems
        {
            get { return _StatusStrip.Items; }
        }

        [Browsable(false)]
        public ToolStripMenuItem MenuDevice
        {
            get { return _MenuDevice; }
        }

        [Browsable(false)]
        public ToolStripMenuItem MenuMonitor
        {
            get { return _MenuMonitor; }
        }

        /// <summary>
        /// The plug-ins' unit file entries for the File menu; none while no plug-in has one.
        /// </summary>
        [Browsable(false)]
        public ToolStripMenuItem MenuUnitFile
        {
            get { return _MenuUnitFile.HasDropDownItems ? _MenuUnitFile : null; }
        }

        [Browsable(false)]
        public ToolStripMenuItem MenuSaveToolFile
        {
            get { return _MenuSaveToolFile.HasDropDownItems ? _MenuSaveToolFile : null; }
        }

        /// <summary>
        /// Called with the unit's type after a connect, with "" when the connection ends.
        /// </summary>
        [Browsable(false)]
        public Action<string> UpdateToolMenu { get; set; }

        /// <summary>
        /// Whether the connected unit is a safety unit; raised on each connect and disconnect.
        /// </summary>
        public event EventHandler<IsActiveEventArgs> SafetyUnitChanged;

        #endregion

        public Os32Interface()
        {
            _HeadLineFont = new Font(Font, FontStyle.Bold);
            DoubleBuffered = true;
            _StatusUnit.Name = "StatusUnit";
            _StatusFirmware.Name = "StatusFirmware";
            _StatusConnection.Name = "StatusConnection";
            _StatusInfo.Name = "StatusInfo";
            _StatusInfo.Spring = true;
            _StatusInfo.TextAlign = ContentAlignment.MiddleLeft;
            _StatusStrip.Items.AddRange(new ToolStripItem[] { _StatusUnit, _StatusFirmware, _StatusConnection, _StatusInfo });
            Padding = new Padding(0, 28, 0, 0);
            _UnitText.Dock = DockStyle.Fill;
            _UnitText.Padding = new Padding(8);
            Controls.Add(_UnitText);

            Os32UnitInfoInterface UnitInfoView = new Os32UnitInfoInterface();
            _OSPlugIn = new Os32PlugIn(UnitInfoView.Os32UnitInfoPlugin);
            AddPlugIn(_MenuDevice, "Unit information", UnitInfoView.Os32UnitInfoPlugin);
            // Further plug-ins: create the view, hand its plug-in the Scheduler if it takes one,
            // and AddPlugIn it to MenuDevice or MenuMonitor.
            ParameterInfo.Os32ParameterInterface ParameterView = new ParameterInfo.Os32ParameterInterface();
            ParameterView.Os32ParameterPlugIn.Scheduler = _OSPlugIn.Scheduler;
            AddPlugIn(_MenuDevice, "Parameters", ParameterView.Os32ParameterPlugIn);
            Input.Os32InputInterface InputView = new Input.Os32InputInterface();
            InputView.Os32InputPlugin.Scheduler = _OSPlugIn.Scheduler;
            AddPlugIn(_MenuDevice, "Inputs", InputView.Os32InputPlugin);
            AddPlugIn(_MenuDevice, "Outputs", new Output.Os32OutputInterface().Os32OutputPlugin);
            Os32MonitorMasterInterface MonitorView = new Os32MonitorMasterInterface();
            AddPlugIn(_MenuMonitor, "Monitoring", MonitorView.Os32MonitorPlugin);
            // The monitor views that show parameters (the OPU viewer's z0-z9) bind to the
            // parameter list: the monitor hands its targets on, the parameters plug-in binds them.
            MonitorView.Os32MonitorPlugin.BindingChanged += ParameterView.Os32ParameterPlugIn.BindingChanged;
            // The monitor follows the unit: its type picks the container and its views, type and
            // firmware its monitor file.
            _OSPlugIn.ConnectionChanged += (sender, e) =>
            {
                string Unit = e.Value ? _OSPlugIn.UnitInfos.UnitFamilyName : "";
                string Firmware = e.Value ? _OSPlugIn.UnitInfos.FirmwareVersion : "";
                ToUi(() =>
                {
                    MonitorView.Update(Unit, Firmware);
                    if (e.Value)
                        MonitorView.Os32MonitorPlugin.SetupFamilyName(Unit, Firmware);
                });
            };
            _MenuMonitor.Visible = _MenuMonitor.HasDropDownItems;

            _OSPlugIn.ConnectionChanged += OSPlugIn_ConnectionChanged;
            _OSPlugIn.UserInformation += OSPlugIn_UserInformation;
            ShowConnection(false);
        }

        /// <summary>
        /// Registers a child with the root plug-in; the menu item opens its view.
        /// </summary>
        public void AddPlugIn(ToolStripMenuItem Menu, string Text, IOsPluginChild Child)
        {
            _OSPlugIn.AddChild(Child);
            ToolStripMenuItem Item = new ToolStripMenuItem(Text);
            Item.Click += (sender, e) => ShowTool(Child.Interface);
            Menu.DropDownItems.Add(Item);
        }

        public void InitShowEditorTool(Action<UserControl> ShowTool)
        {
            _ShowTool = ShowTool;
        }

        public void ShowTool(UserControl View)
        {
            if (_ShowTool != null && View != null)
                _ShowTool(View);
        }

        public void SetOSInformation(string Name, string Version)
        {
            _OSPlugIn.SetOSInformation(Name, Version);
        }

        /// <summary>
        /// Connects to the unit in the background; the status strip shows the result.
        /// </summary>
        public void Connecting()
        {
            _StatusConnection.Text = "Connecting ...";
            _OSPlugIn.Start();
        }

        public void DisConnecting()
        {
            _OSPlugIn.Stop();
        }

        private void OSPlugIn_ConnectionChanged(object sender, IsActiveEventArgs e)
        {
            bool IsSafetyUnit = e.Value && _OSPlugIn.UnitInfos.IsSafetyUnit;
            string Unit = e.Value ? _OSPlugIn.UnitInfos.Unit : "";
            ToUi(() =>
            {
                ShowConnection(e.Value);
                EventHandler<IsActiveEventArgs> Handler = SafetyUnitChanged;
                if (Handler != null)
                    Handler(this, new IsActiveEventArgs(IsSafetyUnit));
                if (UpdateToolMenu != null)
                    UpdateToolMenu(Unit);
            });
        }

        private void OSPlugIn_UserInformation(object sender, ValueEventArgs<string> e)
        {
            ToUi(() => _StatusInfo.Text = e.Value);
        }

        private void ShowConnection(bool Connected)
        {
            UnitInfos Infos = _OSPlugIn.UnitInfos;
            _StatusUnit.Text = Connected ? "Unit: " + Infos.UnitFamilyName : "Unit: -";
            _StatusFirmware.Text = Connected ? "Firmware: " + Infos.FirmwareVersion : "Firmware: -";
            _StatusConnection.Text = Connected ? "Online " + _OSPlugIn.ConnectionText : "Offline";
            _StatusConnection.ToolTipText = _OSPlugIn.ConnectionText;
            if (Connected)
                _UnitText.Text = "Unit: " + Infos.ToString() + "\nFamily: " + Infos.UnitFamily.Name
                    + (Infos.IsSafetyUnit ? "\nSafety unit" : "") + "\nConnection: " + _OSPlugIn.ConnectionText;
            else
                _UnitText.Text = "Not connected: " + _OSPlugIn.ConnectionText;
        }

        /// <summary>
        /// Runs the work on the control's thread; before the control has its window, once it has.
        /// </summary>
        private void ToUi(Action Work)
        {
            lock (_PendingUi)
            {
                if (!IsHandleCreated)
                {
                    _PendingUi.Add(Work);
                    return;
                }
            }
            BeginInvoke(Work);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            lock (_PendingUi)
            {
                foreach (Action Work in _PendingUi)
                    BeginInvoke(Work);
                _PendingUi.Clear();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle Bar = new Rectangle(0, 0, Math.Max(ClientSize.Width, 1), 26);
            using (LinearGradientBrush Brush = new LinearGradientBrush(Bar, _GradientColorBegin, _GradientColorEnd, LinearGradientMode.Horizontal))
                e.Graphics.FillRectangle(Brush, Bar);
            using (Pen Line = new Pen(_TitleBarColor, 2))
                e.Graphics.DrawLine(Line, 0, Bar.Bottom - 1, Bar.Right, Bar.Bottom - 1);
            TextRenderer.DrawText(e.Graphics, _HeadLineText, _HeadLineFont, new Rectangle(6, 0, Bar.Width - 6, Bar.Height - 2), _TextColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            Invalidate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _OSPlugIn.Dispose();
                _StatusStrip.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
