using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;
using melleria.PlugIn;
using melleria.Os32PlugIns.ParameterFile;
using melleria.Os32PlugIns.ParameterInfo;
using melleria.Os32PlugIns.Tools.Printing;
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
        private FileListe _FileListe = new FileListe();
        private Os32BGPrinter _Printer = new Os32BGPrinter();
        private Os32ParameterPlugIn _ParameterPlugIn;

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
            // The unit files (File menu): open a unit file or a .par file into the parameters,
            // save the unit's data, print the active file or the unit's data.
            _ParameterPlugIn = ParameterView.Os32ParameterPlugIn;
            _Printer.Control = this;
            AddFileCommand(_MenuUnitFile, "Open unit file ...", OpenUnitFile);
            AddFileCommand(_MenuSaveToolFile, "Save unit file ...", SaveUnitFile);
            AddFileCommand(_MenuSaveToolFile, "Print preview ...", () => PrintUnitFile(true));
            AddFileCommand(_MenuSaveToolFile, "Print ...", () => PrintUnitFile(false));
            Input.Os32InputInterface InputView = new Input.Os32InputInterface();
            InputView.Os32InputPlugin.Scheduler = _OSPlugIn.Scheduler;
            AddPlugIn(_MenuDevice, "Inputs", InputView.Os32InputPlugin);
            AddPlugIn(_MenuDevice, "Outputs", new Output.Os32OutputInterface().Os32OutputPlugin);
            FreeParameterInfo.Os32FreeParameterInterface FreeParameterView = new FreeParameterInfo.Os32FreeParameterInterface();
            FreeParameterView.Os32ParameterPlugIn.Scheduler = _OSPlugIn.Scheduler;
            AddPlugIn(_MenuDevice, "Free parameters", FreeParameterView.Os32ParameterPlugIn);
            // After a connect the free parameters take the definition of the unit's type and firmware.
            _OSPlugIn.ConnectionChanged += (sender, e) =>
            {
                if (!e.Value)
                    return;
                FreeParameterView.Os32ParameterPlugIn.SetUnitIdentifier(_OSPlugIn.UnitInfos.GetUnitIdentifier());
                FreeParameterView.Os32ParameterPlugIn.Load();
            };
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

        private void AddFileCommand(ToolStripMenuItem Menu, string Text, Action Command)
        {
            ToolStripMenuItem Item = new ToolStripMenuItem(Text);
            Item.Click += (sender, e) => Command();
            Menu.DropDownItems.Add(Item);
        }

        #region Unit files

        private void OpenUnitFile()
        {
            using (OpenFileDialog Dialog = new OpenFileDialog())
            {
                Dialog.Filter = "Unit files (*.xml, *.par)|*.xml;*.par|All files (*.*)|*.*";
                if (Dialog.ShowDialog(this) == DialogResult.OK)
                    MessageBox.Show(this, OpenUnitFile(Dialog.FileName), "Open unit file");
            }
        }

        /// <summary>
        /// Opens a unit file (.xml) or a parameter file (.par) as the active file. When it belongs
        /// to the connected unit (UnitInfosBase.Equals: type and firmware), its values go into the
        /// unit's parameters: an .xml file's as changed values (Transmit changed sends them), a
        /// .par file's after all have been checked, and then all parameters are transmitted.
        /// Returns what was done, or why not.
        /// </summary>
        public string OpenUnitFile(string FullFilePath)
        {
            FileEntry Entry = new FileEntry(FullFilePath);
            if (Entry.IsEmpty)
                return "The file " + FullFilePath + " is no unit file (.xml) or parameter file (.par) that can be read.";
            ActivateFile(Entry);

            UnitInfo.UnitInfosBase FileUnit = Entry.Os32Data.UnitInfos;
            if (!_OSPlugIn.IsConnected)
                return "Opened " + Entry.FileName + " (" + FileUnit.UnitFamilyName + " " + FileUnit.FirmwareVersion
                    + "). No unit is connected, so its values are not loaded.";
            if (!FileUnit.Equals(_OSPlugIn.UnitInfos))
                return "The file " + Entry.FileName + " is for the unit " + FileUnit.UnitFamilyName + " " + FileUnit.FirmwareVersion
                    + ", the connected unit is " + _OSPlugIn.UnitInfos.UnitFamilyName + " " + _OSPlugIn.UnitInfos.FirmwareVersion
                    + ". Its values are not loaded.";

            ParameterListe Liste = _ParameterPlugIn.ParameterListe;
            if (Entry.FileType == eFileType.cXmlFile)
            {
                Liste.Os32DataUpdate(Entry.Os32Data.ParameterListe);
                ((Os32ParameterInterface)_ParameterPlugIn.Interface).UpdateTree(Liste.Menues);
                return "Loaded the values of " + Entry.FileName + " into the parameters; Transmit changed sends them to the unit.";
            }

            Dictionary<string, string> Values = new Dictionary<string, string>();
            foreach (Menubase Menu in Entry.Os32Data.ParameterListe.Menues.Children.Values)
                foreach (ParameterBase Parameter in Menu.Parameters.Children.Values)
                    Values[Parameter.Code.Value] = Parameter.Value.ToString(CultureInfo.InvariantCulture);
            string Result = _ParameterPlugIn.LoadParFileDataList(Values);
            if (Result == "true")
                return "Loaded the " + Values.Count + " values of " + Entry.FileName + "; all parameters are transmitted to the unit.";
            if (!Values.ContainsKey(Result))
                return "The file " + Entry.FileName + " holds no parameter values.";
            Parameter Refused = Liste.Find(Result);
            if (Refused == null)
                return "The file " + Entry.FileName + " names the code " + Result + ", which is no parameter of the unit. No value was loaded.";
            return "The value " + Values[Result] + " of " + Refused.Name + " (code " + Result + ") in " + Entry.FileName + " is outside its limits "
                + Refused.Minimum + " .. " + Refused.Maximum + ". No value was loaded.";
        }

        private void SaveUnitFile()
        {
            if (!_OSPlugIn.IsConnected)
            {
                MessageBox.Show(this, "No unit is connected.", "Save unit file");
                return;
            }
            using (SaveFileDialog Dialog = new SaveFileDialog())
            {
                Dialog.Filter = "Unit files (*.xml)|*.xml";
                Dialog.FileName = _OSPlugIn.UnitInfos.UnitFamilyName + ".xml";
                if (Dialog.ShowDialog(this) == DialogResult.OK)
                    SaveUnitFile(Dialog.FileName);
            }
        }

        /// <summary>
        /// Writes the connected unit's information and parameters to a unit file (.xml), which
        /// becomes the active file.
        /// </summary>
        public void SaveUnitFile(string FullFilePath)
        {
            UpdateUnitData();
            FileEntry Entry = new FileEntry();
            Entry.UpdatePath(FullFilePath);
            Entry.SetOs32Data(_FileListe.Os32Unit.Os32Data);
            ActivateFile(Entry);
            Entry.Save();
        }

        /// <summary>
        /// Prints (or previews) the active file, without one the connected unit's data.
        /// </summary>
        private void PrintUnitFile(bool Preview)
        {
            FileEntry Entry = _FileListe.ActiveFile;
            if (Entry == null && _OSPlugIn.IsConnected)
            {
                UpdateUnitData();
                Entry = _FileListe.Os32Unit;
            }
            if (Entry == null || Entry.Os32Data.ParameterListe == null || Entry.Os32Data.ParameterListe.Menues.Count == 0)
            {
                MessageBox.Show(this, "There are no parameters to print: open a unit file or connect a unit.", "Print");
                return;
            }
            _Printer.PrintFileEntry = Entry;
            if (Preview)
                _Printer.PrintPreview();
            else
                _Printer.Print();
        }

        /// <summary>
        /// The unit's own entry of the file list takes the connected unit's information and
        /// parameters.
        /// </summary>
        private void UpdateUnitData()
        {
            Os32DataBase UnitData = new Os32DataBase();
            UnitData.UnitInfos = (UnitInfo.UnitInfosBase)_OSPlugIn.UnitInfos.Clone();
            UnitData.ParameterListe = _ParameterPlugIn.GetData();
            _FileListe.Os32Unit.SetOs32Data(UnitData);
        }

        private void ActivateFile(FileEntry Entry)
        {
            _FileListe.Remove(Entry.FullFilePath);
            _FileListe.Add(Entry);
            _FileListe.SetActiveFile(Entry.FullFilePath);
        }

        #endregion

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
                _Printer.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
