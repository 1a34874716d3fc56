/*
 * Hosts a set of monitor views in one UserControl and shows one of them at a time, filling the
 * area below the toolbar. InitData builds every view, registers each view's plugin with the
 * container plugin, collects the views' menu items under one Monitoring menu and moves their
 * toolbar buttons into the container's toolbar. It then starts the DiffCounter view. Every switch
 * runs through StartNewComponente, which stops and removes the shown view, then starts and docks
 * the new one and hands its plugin to the container plugin. A view asks for a switch by raising
 * NewMonitorStarting. Update(Unit, Firmware) passes unit data to every view and, from the unit
 * name, sets which views are available and which one is shown.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace melleria.Os32PlugIns.Monitor
{
    public partial class Os32MonitorContainerInterface : UserControl, IOs32MonitorContainerInterface
    {
        /// <summary>
        /// Joined to the monitor directory by GetOs100MonitorFile to form the full path of the file
        /// loaded in InitData.
        /// </summary>
        private const string _Os100MonitorFileName = "Os100Monitor.xml";

        /// <summary>
        /// Down until InitData ends, then Idle. During a switch it goes Stop, Idle, Start and
        /// finally Run. It is read through State.
        /// </summary>
        MonitorState _State = MonitorState.Down;
        /// <summary>
        /// The view now docked in Controls. Its Name selects the branch in both switch statements
        /// and is compared in Update and in the NewMonitorStarting handlers. Those calls
        /// dereference it, so it must be set, which InitData does before its last switch.
        /// </summary>
        private UserControl _CurrentControl = null;

        /// <summary>
        /// The nine view fields are only assigned in InitData. Update calls into all nine, so it
        /// can run only after InitData has finished.
        /// </summary>
        Os32MonitorInterface _DiffCounter = null;
        Os32MonitorDS230FrequencyInterface _DS230FrequencyInterface = null;
        Os32MonitorDS230ErrorInterface _DS230ErrorInterface = null;
        Os32MonitorDS230Interface _DS230MonitorInterface = null;
        Os32MonitorDS230BGInterface _DS230BGInterface = null;
        Os32MonitorDS230ErrorLoggingInterface _DS230ErrorLoggingInterface = null;
        Os32MonitorDS230MinMaxInterface _DS230MinMaxInterface = null;
        Os32MonitorDS230OutputStateInterface _DS230OutputStateInterface = null;
        Os32MonitorPN350Interface _PN350Interface = null;

        /// <summary>
        /// The container's own plugin. Its Interface points back to this control, every view's
        /// plugin is added to it, and LoadComponente passes it the plugin of each view it starts.
        /// </summary>
        Os32MonitorContainerPlugin _Plugin = null;

        [Browsable(false)]
        public melleria.controls.HeadLine HeadLine { get { return headLine; } }
        public MonitorState State { get { return _State; } }

        /// <summary>
        /// A constant container name, independent of the control's Name.
        /// </summary>
        public string ContainerName { get { return "MAIN"; } }

        [Browsable(false)]
        public ToolStripMenuItem Menu { get { return toolStripMenuMonitoring; } }

        /// <summary>
        /// Always null: the container has no status strip of its own.
        /// </summary>
        [Browsable(false)]
        public StatusStrip StatusStripMain { get { return null; } }

        /// <summary>
        /// After InitData this toolbar holds the buttons taken from every view's own toolbar.
        /// </summary>
        [Browsable(false)]
        public ToolStrip ToolStripMain { get { return toolStripMain; } }

        /// <summary>
        /// Must run after _DiffCounter is constructed, because it reads the view's plugin.
        /// IsCurrent is passed to AddComponent, and InitData passes true only for this view.
        /// </summary>
        private void InitDiffCounterInterface(bool IsCurrent)
        {
            _Plugin.AddComponent(_DiffCounter.Os32MonitorPlugin, IsCurrent);
            _DiffCounter.Dock = System.Windows.Forms.DockStyle.Fill;
            _DiffCounter.HeadLineText = "Differential Counter";
            _DiffCounter.NewMonitorStarting += DiffCounter_NewMonitorStarting;
        }

        /// <summary>
        /// A request raised by the view already shown is ignored. A request from any other view
        /// switches to the view named in args.Name. A name that matches no case in LoadComponente
        /// opens the DiffCounter.
        /// </summary>
        private void DiffCounter_NewMonitorStarting(object sender, ActivityChangingEventArgs args)
        {
            if (_CurrentControl.Equals(sender)) { }
            else
                StartNewComponente(args.Name);
        }

        /// <summary>
        /// Same wiring as InitDiffCounterInterface for the frequency view. Its handler applies the
        /// same sender check.
        /// </summary>
        private void InitDS230FrequencyInterface(bool IsCurrent)
        {
            _Plugin.AddComponent(_DS230FrequencyInterface.Os32MonitorPlugin, IsCurrent);
            _DS230FrequencyInterface.Dock = System.Windows.Forms.DockStyle.Fill;
            _DS230FrequencyInterface.HeadLineText = "Monitor: Frequency";
            _DS230FrequencyInterface.NewMonitorStarting += DS230Frequency_NewMonitorStarting;
        }

        private void DS230Frequency_NewMonitorStarting(object sender, ActivityChangingEventArgs args)
        {
            if (_CurrentControl.Equals(sender)) { }
            else
                StartNewComponente(args.Name);
        }

        /// <summary>
        /// Wires the errors view, whose switch name is "DS230 Errors".
        /// </summary>
        private void InitDS230ErroInterface(bool IsCurrent)
        {
            _Plugin.AddComponent(_DS230ErrorInterface.Os32MonitorPlugin, IsCurrent);
            _DS230ErrorInterface.Dock = System.Windows.Forms.DockStyle.Fill;
            _DS230ErrorInterface.HeadLineText = "Monitor: Errors";
            _DS230ErrorInterface.NewMonitorStarting += DS230Error_NewMonitorStarting;
        }

        private void DS230Error_NewMonitorStarting(object sender, ActivityChangingEventArgs args)
        {
            if (_CurrentControl.Equals(sender)) { }
            else
                StartNewComponente(args.Name);
        }

        /// <summary>
        /// The headline text is "Monitor: " with nothing after it.
        /// </summary>
        private void InitDS230MonitorInterface(bool IsCurrent)
        {
            _Plugin.AddComponent(_DS230MonitorInterface.Os32MonitorPlugin, IsCurrent);
            _DS230MonitorInterface.Dock = System.Windows.Forms.DockStyle.Fill;
            _DS230MonitorInterface.HeadLineText = "Monitor: ";
            _DS230MonitorInterface.NewMonitorStarting += DS230Monitor_NewMonitorStarting;
        }

        private void DS230Monitor_NewMonitorStarting(object sender, ActivityChangingEventArgs args)
        {
            if (_CurrentControl.Equals(sender)) { }
            else
                StartNewComponente(args.Name);
        }

        /// <summary>
        /// Wires the OPU viewer. InitData constructs it only after the first five views have been
        /// wired.
        /// </summary>
        private void InitDS230BGInterface(bool IsCurrent)
        {
            _Plugin.AddComponent(_DS230BGInterface.Os32MonitorPlugin, IsCurrent);
            _DS230BGInterface.Dock = System.Windows.Forms.DockStyle.Fill;
            _DS230BGInterface.HeadLineText = "Monitor: OPU Viewer";
            _DS230BGInterface.NewMonitorStarting += DS230BGMonitor_NewMonitorStarting;
        }

        private void DS230BGMonitor_NewMonitorStarting(object sender, ActivityChangingEventArgs args)
        {
            if (_CurrentControl.Equals(sender)) { }
            else
                StartNewComponente(args.Name);
        }

        /// <summary>
        /// Wires the error logging view. Its handler applies the same sender check as the others.
        /// </summary>
        private void InitDS230ErrorLoggingInterface(bool IsCurrent)
        {
            _Plugin.AddComponent(_DS230ErrorLoggingInterface.Os32MonitorPlugin, IsCurrent);
            _DS230ErrorLoggingInterface.Dock = System.Windows.Forms.DockStyle.Fill;
            _DS230ErrorLoggingInterface.HeadLineText = "Safety Unit: ErrorLogging";
            _DS230ErrorLoggingInterface.NewMonitorStarting += DS230ErrorLoggingMonitor_NewMonitorStarting;
        }

        private void DS230ErrorLoggingMonitor_NewMonitorStarting(object sender, ActivityChangingEventArgs args)
        {
            if (_CurrentControl.Equals(sender)) { }
            else
                StartNewComponente(args.Name);
        }

        /// <summary>
        /// Wires the Min/Max view held in _DS230MinMaxInterface. It must be called after that view
        /// is constructed, just before this call in InitData.
        /// </summary>
        private void InitDS230ScopeInterface(bool IsCurrent)
        {
            _Plugin.AddComponent(_DS230MinMaxInterface.Os32MonitorPlugin, IsCurrent);
            _DS230MinMaxInterface.Dock = System.Windows.Forms.DockStyle.Fill;
            _DS230MinMaxInterface.HeadLineText = "Safety Unit: Min/Max";
            _DS230MinMaxInterface.NewMonitorStarting += DS230ScopeMonitor_NewMonitorStarting;
        }

        private void DS230ScopeMonitor_NewMonitorStarting(object sender, ActivityChangingEventArgs args)
        {
            if (_CurrentControl.Equals(sender)) { }
            else
                StartNewComponente(args.Name);
        }

        /// <summary>
        /// Wires the output state view. That view is started with Loading and stopped with
        /// UnLoading rather than Starting and Stopping.
        /// </summary>
        private void InitDS230OutputStateInterface(bool IsCurrent)
        {
            _Plugin.AddComponent(_DS230OutputStateInterface.Os32MonitorPlugin, IsCurrent);
            _DS230OutputStateInterface.Dock = System.Windows.Forms.DockStyle.Fill;
            _DS230OutputStateInterface.HeadLineText = "Monitor:Output States";
            _DS230OutputStateInterface.NewMonitorStarting += DS230OutputStateMonitor_NewMonitorStarting;
        }

        private void DS230OutputStateMonitor_NewMonitorStarting(object sender, ActivityChangingEventArgs args)
        {
            if (_CurrentControl.Equals(sender)) { }
            else
                StartNewComponente(args.Name);
        }

        /// <summary>
        /// It subscribes DiffCounter_NewMonitorStarting, whose body is the same as that of every
        /// other NewMonitorStarting handler here.
        /// </summary>
        private void InitPN350Interface(bool IsCurrent)
        {
            _Plugin.AddComponent(_PN350Interface.Os32MonitorPlugin, IsCurrent);
            _PN350Interface.Dock = System.Windows.Forms.DockStyle.Fill;
            _PN350Interface.HeadLineText = "Monitor: PN350";
            _PN350Interface.NewMonitorStarting += DiffCounter_NewMonitorStarting;
        }


        private void ShowInterface(UserControl Interface)
        {
            Controls.Clear();
            Controls.Add(Interface);
            this.Controls.Add(headLine);
        }

        public IMonitorPlugin Os32MonitorPlugin { get { return _Plugin; } }

        /// <summary>
        /// Builds &lt;Personal&gt;\Os100\Monitoring\Monitor\Os100Monitor.xml, stores the directory
        /// and the file in the two fields below and reports whether the file exists. Nothing is
        /// created on disk.
        /// </summary>
        private bool GetOs100MonitorFile()
        {
            string home = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            System.IO.DirectoryInfo dir = new System.IO.DirectoryInfo(home + "\\Os100");
            _osMonitorDirectory = new System.IO.DirectoryInfo(dir.ToString() + "\\Monitoring\\Monitor");
            string path = _osMonitorDirectory.ToString() + "\\" + _Os100MonitorFileName;

            _Os100MonitorFile = new System.IO.FileInfo(path);
            return _Os100MonitorFile.Exists;
        }

        /// <summary>
        /// Both are set only by GetOs100MonitorFile.
        /// </summary>
        System.IO.FileInfo _Os100MonitorFile = null;
        System.IO.DirectoryInfo _osMonitorDirectory = null;

        /// <summary>
        /// A field initializer, so it exists before the constructor body calls InitData, which uses
        /// it through UpdateOs100MonitorConfigFiles.
        /// </summary>
        OS100MonitorConfigFileUpdateHandler _OS100MonitorFileUpdateHandler = new OS100MonitorConfigFileUpdateHandler();

        /// <summary>
        /// Names the control after its type, "Os32MonitorContainerInterface".
        /// </summary>
        public Os32MonitorContainerInterface()
        {
            InitData(this.GetType().Name);
        }

        public Os32MonitorContainerInterface(string Name)
        {
            InitData(Name);
        }

        /// <summary>
        /// InitializeComponent must come first, because the later steps fill menuStripMain's items,
        /// toolStripMain and headLine. _Plugin must exist before any Init method runs, because each
        /// Init method calls _Plugin.AddComponent.
        /// </summary>
        private void InitData(string Name)
        {
            InitializeComponent();

            _Plugin = new Os32MonitorContainerPlugin();
            _Plugin.Interface = this;

            // When the file is missing, the unit family list is simply not loaded. The config
            // update handler runs after this load.
            if (GetOs100MonitorFile())
            {
                _Plugin.OsMonitorUnitFamilyList.Load(_Os100MonitorFile);
            }
            _DiffCounter = new Os32MonitorInterface("DiffCounter");

            UpdateOs100MonitorConfigFiles();

            _DS230FrequencyInterface = new Os32MonitorDS230FrequencyInterface("DS230 Frequency Check");
            _DS230ErrorInterface = new Os32MonitorDS230ErrorInterface("DS230 Errors");
            _DS230MonitorInterface = new Os32MonitorDS230Interface("DS230 Monitor");
            _DS230ErrorLoggingInterface = new Os32MonitorDS230ErrorLoggingInterface("DS230 ErrorLogging Monitor");

            _Plugin.Interface = this;
            // The control's Name becomes the constructor argument.
            this.Name = Name;

            if (_Plugin != null)
            {
                _Plugin.IsActive = false;
            }

            // The DiffCounter is added as the current component and _CurrentControl points to it.
            // The switch at the end therefore first stops it through the default branch of
            // UnloadCurrentComponente and then starts it. Nothing is removed then, because it is
            // not yet in Controls.
            InitDiffCounterInterface(true);
            _CurrentControl = _DiffCounter;
            _DiffCounter.IsSelect = true;
            InitDS230FrequencyInterface(false);
            InitDS230ErroInterface(false);
            InitDS230MonitorInterface(false);
            InitDS230ErrorLoggingInterface(false);
            // Menu order ends up as DiffCounter, Errors, Frequency, Monitor and ErrorLogging, then
            // OPU Viewer, Min/Max, OutputState and PN350 as they are added below.
            toolStripMenuMonitoring.DropDownItems.Add(_DiffCounter.Menu);
            toolStripMenuMonitoring.DropDownItems.Add(_DS230ErrorInterface.Menu);
            toolStripMenuMonitoring.DropDownItems.Add(_DS230FrequencyInterface.Menu);
            toolStripMenuMonitoring.DropDownItems.Add(_DS230MonitorInterface.Menu);
            toolStripMenuMonitoring.DropDownItems.Add(_DS230ErrorLoggingInterface.Menu);

            // manue Items rüberholen
            while (_DiffCounter.ToolStripMain.Items.Count > 0)
            {
                // Always takes item 0. Removing it shifts the rest down, so the loop ends when the
                // view's toolbar is empty and the items keep their order. The container toolbar is
                // grouped DiffCounter, Errors, ErrorLogging, Frequency, Monitor, then the later
                // four views, which differs from the menu order.
                ToolStripItem item = _DiffCounter.ToolStripMain.Items[0];
                _DiffCounter.ToolStripMain.Items.Remove(item);
                toolStripMain.Items.Add(item);
            }

            while (_DS230ErrorInterface.ToolStripMain.Items.Count > 0)
            {
                ToolStripItem item = _DS230ErrorInterface.ToolStripMain.Items[0];
                _DS230ErrorInterface.ToolStripMain.Items.Remove(item);
                toolStripMain.Items.Add(item);
            }

            while (_DS230ErrorLoggingInterface.ToolStripMain.Items.Count > 0)
            {
                ToolStripItem item = _DS230ErrorLoggingInterface.ToolStripMain.Items[0];
                _DS230ErrorLoggingInterface.ToolStripMain.Items.Remove(item);
                toolStripMain.Items.Add(item);
            }

            while (_DS230FrequencyInterface.ToolStripMain.Items.Count > 0)
            {
                ToolStripItem item = _DS230FrequencyInterface.ToolStripMain.Items[0];
                _DS230FrequencyInterface.ToolStripMain.Items.Remove(item);
                toolStripMain.Items.Add(item);
            }

            while (_DS230MonitorInterface.ToolStripMain.Items.Count > 0)
            {
                ToolStripItem item = _DS230MonitorInterface.ToolStripMain.Items[0];
                _DS230MonitorInterface.ToolStripMain.Items.Remove(item);
                toolStripMain.Items.Add(item);
            }

            // Each of the remaining four views is built and wired in turn: construct, Init with
            // false, add its menu, then move its toolbar items.
            _DS230BGInterface = new Os32MonitorDS230BGInterface("DS230 OPU Viewer");
            InitDS230BGInterface(false);
            toolStripMenuMonitoring.DropDownItems.Add(_DS230BGInterface.Menu);

            while (_DS230BGInterface.ToolStripMain.Items.Count > 0)
            {
                ToolStripItem item = _DS230BGInterface.ToolStripMain.Items[0];
                _DS230BGInterface.ToolStripMain.Items.Remove(item);
                toolStripMain.Items.Add(item);
            }

            _DS230MinMaxInterface = new Os32MonitorDS230MinMaxInterface("Ds230 Min/Max");
            InitDS230ScopeInterface(false);
            toolStripMenuMonitoring.DropDownItems.Add(_DS230MinMaxInterface.Menu);

            while (_DS230MinMaxInterface.ToolStripMain.Items.Count > 0)
            {
                ToolStripItem item = _DS230MinMaxInterface.ToolStripMain.Items[0];
                _DS230MinMaxInterface.ToolStripMain.Items.Remove(item);
                toolStripMain.Items.Add(item);
            }

            _DS230OutputStateInterface = new Os32MonitorDS230OutputStateInterface("Ds230 OutputState");
            InitDS230OutputStateInterface(false);
            toolStripMenuMonitoring.DropDownItems.Add(_DS230OutputStateInterface.Menu);

            while (_DS230OutputStateInterface.ToolStripMain.Items.Count > 0)
            {
                ToolStripItem item = _DS230OutputStateInterface.ToolStripMain.Items[0];
                _DS230OutputStateInterface.ToolStripMain.Items.Remove(item);
                toolStripMain.Items.Add(item);
            }

            // The view of units that describe their own monitor variables (group table |C).
            _PN350Interface = new Os32MonitorPN350Interface("PN350 Monitor");
            // Same steps as the three views before it. The PN350 view is registered as not
            // current.
            InitPN350Interface(false);
            toolStripMenuMonitoring.DropDownItems.Add(_PN350Interface.Menu);

            while (_PN350Interface.ToolStripMain.Items.Count > 0)
            {
                ToolStripItem item = _PN350Interface.ToolStripMain.Items[0];
                _PN350Interface.ToolStripMain.Items.Remove(item);
                toolStripMain.Items.Add(item);
            }

            // Set to Idle before the first switch. StartNewComponente then drives the state
            // through Stop, Idle, Start and Run, ending with the DiffCounter shown.
            _State = MonitorState.Idle;
            StartNewComponente(_DiffCounter.Name);
        }

        /// <summary>
        /// Unload must come first, because LoadComponente overwrites _CurrentControl. Unloading
        /// last would stop the new view instead of the old one.
        /// </summary>
        private void StartNewComponente(string Name)
        {

            UnloadCurrentComponente();
            LoadComponente(Name);

        }


        /// <summary>
        /// Does nothing when no view is current. The case labels are the exact strings InitData
        /// passes to the view constructors, including the "Ds230" spelling of two of them, so a
        /// changed constructor name must be changed here and in LoadComponente too.
        /// </summary>
        private void UnloadCurrentComponente()
        {

            if (_CurrentControl == null) return;

            _State = MonitorState.Stop;
            // The headline shows which view is being stopped until LoadComponente resets it to
            // "Monitoring".
            headLine.HeadLineText = "Monitoring - stopping " + _CurrentControl.Name + ". Please wait .... ";

            switch (_CurrentControl.Name)
            {
                case "DS230 Errors":

                    _DS230ErrorInterface.Stopping();
                    if (Controls.Contains(_DS230ErrorInterface))
                    {
                        Controls.Remove(_DS230ErrorInterface);
                    }

                    break;

                case "DS230 Frequency Check":

                    _DS230FrequencyInterface.Stopping();
                    if (Controls.Contains(_DS230FrequencyInterface))
                    {
                        Controls.Remove(_DS230FrequencyInterface);
                    }
                    break;

                case "DS230 Monitor":

                    _DS230MonitorInterface.Stopping();
                    if (Controls.Contains(_DS230MonitorInterface))
                    {
                        Controls.Remove(_DS230MonitorInterface);
                    }

                    break;

                case "DS230 OPU Viewer":
                    _DS230BGInterface.Stopping();
                    if (Controls.Contains(_DS230BGInterface))
                    {
                        Controls.Remove(_DS230BGInterface);
                    }
                    break;

                case "DS230 ErrorLogging Monitor":
                    _DS230ErrorLoggingInterface.Stopping();
                    if (Controls.Contains(_DS230ErrorLoggingInterface))
                    {
                        Controls.Remove(_DS230ErrorLoggingInterface);
                    }
                    break;

                case "Ds230 Min/Max":
                    _DS230MinMaxInterface.Stopping();
                    if (Controls.Contains(_DS230MinMaxInterface))
                    {
                        Controls.Remove(_DS230MinMaxInterface);
                    }
                    break;

                // The output state view pairs UnLoading here with Loading in LoadComponente.
                case "Ds230 OutputState":
                    _DS230OutputStateInterface.UnLoading();
                    if (Controls.Contains(_DS230OutputStateInterface))
                    {
                        Controls.Remove(_DS230OutputStateInterface);
                    }
                    break;

                case "PN350 Monitor":
                    _PN350Interface.Stopping();
                    if (Controls.Contains(_PN350Interface))
                    {
                        Controls.Remove(_PN350Interface);
                    }
                    break;


                // Any name not listed above, the DiffCounter's included, stops and removes the
                // DiffCounter.
                default:
                    _DiffCounter.Stopping();
                    if (Controls.Contains(_DiffCounter))
                    {
                        Controls.Remove(_DiffCounter);
                    }
                    break;
            }
            // Cleared so that only LoadComponente sets the next current view.
            _CurrentControl = null;
            _State = MonitorState.Idle;
        }

        /// <summary>
        /// Same name mapping as UnloadCurrentComponente. An unknown name starts the DiffCounter, so
        /// the method always ends with some view current and newPlugin set.
        /// </summary>
        private void LoadComponente(string NewComponentName)
        {
            IMonitorPlugin newPlugin = null;

            _State = MonitorState.Start;

            switch (NewComponentName)
            {
                case "DS230 Errors":

                    _CurrentControl = _DS230ErrorInterface;
                    newPlugin = _DS230ErrorInterface.Os32MonitorPlugin;
                    _DS230ErrorInterface.Starting();
                    break;

                case "DS230 Frequency Check":
                    _CurrentControl = _DS230FrequencyInterface;
                    newPlugin = _DS230FrequencyInterface.Os32MonitorPlugin;
                    _DS230FrequencyInterface.Starting();
                    break;

                case "DS230 Monitor":
                    _CurrentControl = _DS230MonitorInterface;
                    newPlugin = _DS230MonitorInterface.Os32MonitorPlugin;
                    _DS230MonitorInterface.Starting();
                    break;

                case "DS230 OPU Viewer":
                    _CurrentControl = _DS230BGInterface;
                    newPlugin = _DS230BGInterface.Os32MonitorPlugin;
                    _DS230BGInterface.Starting();
                    break;

                case "DS230 ErrorLogging Monitor":
                    _CurrentControl = _DS230ErrorLoggingInterface;
                    newPlugin = _DS230ErrorLoggingInterface.Os32MonitorPlugin;
                    _DS230ErrorLoggingInterface.Starting();
                    break;

                case "Ds230 Min/Max":
                    _CurrentControl = _DS230MinMaxInterface;
                    newPlugin = _DS230MinMaxInterface.Os32MonitorPlugin;
                    _DS230MinMaxInterface.Starting();
                    break;

                case "Ds230 OutputState":
                    _CurrentControl = _DS230OutputStateInterface;
                    newPlugin = _DS230OutputStateInterface.Os32MonitorPlugin;
                    _DS230OutputStateInterface.Loading();
                    break;

                case "PN350 Monitor":
                    _CurrentControl = _PN350Interface;
                    newPlugin = _PN350Interface.Os32MonitorPlugin;
                    _PN350Interface.Starting();
                    break;

                default:
                    _CurrentControl = _DiffCounter;
                    newPlugin = _DiffCounter.Os32MonitorPlugin;
                    _DiffCounter.Starting();
                    break;

            }

            // Index 0 is laid out last when WinForms docks child controls. The Fill-docked view
            // therefore takes the space left after the docked toolbar.
            Controls.Add(_CurrentControl);
            Controls.SetChildIndex(_CurrentControl, 0);
            // Run is set before the container plugin is told which component started.
            _State = MonitorState.Run;
            _Plugin.StartComponent(newPlugin);
            headLine.HeadLineText = "Monitoring";
        }

        /// <summary>
        /// A null or empty Unit returns to the DiffCounter view and clears every view. Otherwise
        /// every view gets the unit data first, and then the unit name picks the available views
        /// and the shown one.
        /// </summary>
        public void Update(string Unit, string Firmware)
        {
            if (string.IsNullOrEmpty(Unit))
            {
                // Depends on _CurrentControl being set, which InitData guarantees.
                if (_CurrentControl.Name != _DiffCounter.Name)
                {
                    StartNewComponente(_DiffCounter.Name);
                }

                // Views receive empty strings even when Unit was null. The IsAvailable flags keep
                // whatever values they had.
                _DiffCounter.Update("", "");
                _DS230FrequencyInterface.Update("", "");
                _DS230ErrorInterface.Update("", "");
                _DS230MonitorInterface.Update("", "");
                _DS230BGInterface.Update("", "");
                _DS230ErrorLoggingInterface.Update("", "");
                _DS230MinMaxInterface.Update("", "");
                _DS230OutputStateInterface.Update("", "");
                _PN350Interface.Update("", "");
            }
            else
            {
                _DiffCounter.Update(Unit, Firmware);
                _DS230FrequencyInterface.Update(Unit, Firmware);
                _DS230ErrorInterface.Update(Unit, Firmware);
                _DS230MonitorInterface.Update(Unit, Firmware);
                _DS230BGInterface.Update(Unit, Firmware);
                _DS230ErrorLoggingInterface.Update(Unit, Firmware);
                _DS230MinMaxInterface.Update(Unit, Firmware);
                _DS230OutputStateInterface.Update(Unit, Firmware);
                _PN350Interface.Update(Unit, Firmware);

                // Only the first five upper-cased characters count. For example, "ds250-b" becomes
                // "DS250-B" and then "DS250", which takes the DS230 branch. "PN35" stays four
                // characters long and falls to the last branch.
                string MName = Unit.ToUpper();

                if (MName.Length > 5) { MName = MName.Remove(5); }

                // DS230 and DS250 units get every DS230 view except the DiffCounter and open on
                // the frequency view, a PN350 the PN350 view. Any other non-empty unit keeps the
                // DiffCounter and the DS230 Monitor only.
                if (MName.Equals("DS230") || MName.Equals("DS250"))
                {
                    // Flags are set before any switch, so the newly started view already sees the
                    // new availability.
                    _DiffCounter.IsAvailable = false;
                    _DS230ErrorInterface.IsAvailable = true;
                    _DS230FrequencyInterface.IsAvailable = true;
                    _DS230MonitorInterface.IsAvailable = true;
                    _DS230BGInterface.IsAvailable = true;
                    _DS230ErrorLoggingInterface.IsAvailable = true;
                    _DS230MinMaxInterface.IsAvailable = true;
                    _DS230OutputStateInterface.IsAvailable = true;
                    _PN350Interface.IsAvailable = false;

                    if (_CurrentControl.Name != _DS230FrequencyInterface.Name)
                    {
                        StartNewComponente(_DS230FrequencyInterface.Name);
                    }
                }
                else if (MName.Equals("PN350"))
                {
                    // A PN350 describes its own monitor variables: the PN350 view reads them.
                    _DiffCounter.IsAvailable = false;
                    _DS230ErrorInterface.IsAvailable = false;
                    _DS230FrequencyInterface.IsAvailable = false;
                    _DS230MonitorInterface.IsAvailable = false;
                    _DS230BGInterface.IsAvailable = false;
                    _DS230ErrorLoggingInterface.IsAvailable = false;
                    _DS230MinMaxInterface.IsAvailable = false;
                    _DS230OutputStateInterface.IsAvailable = false;
                    _PN350Interface.IsAvailable = true;

                    if (_CurrentControl.Name != _PN350Interface.Name)
                    {
                        StartNewComponente(_PN350Interface.Name);
                    }
                }
                else
                {
                    // Switching back to the DiffCounter happens only when it is not already shown,
                    // so a repeated Update with the same unit does not restart it.
                    _DiffCounter.IsAvailable = true;
                    _DS230ErrorInterface.IsAvailable = false;
                    _DS230FrequencyInterface.IsAvailable = false;
                    _DS230MonitorInterface.IsAvailable = true;
                    _DS230BGInterface.IsAvailable = false;
                    _DS230ErrorLoggingInterface.IsAvailable = false;
                    _DS230MinMaxInterface.IsAvailable = false;
                    _DS230OutputStateInterface.IsAvailable = false;
                    _PN350Interface.IsAvailable = false;

                    if (_CurrentControl.Name != _DiffCounter.Name)
                    {
                        StartNewComponente(_DiffCounter.Name);
                    }
                }

            }

        }

        /// <summary>
        /// Always reports success. The container does no work of its own on start.
        /// </summary>
        public bool Starting()
        {
            return true;
        }

        /// <summary>
        /// Always reports success. The shown view is not stopped here.
        /// </summary>
        public bool Stopping()
        {
            return true;
        }

        /// <summary>
        /// Called once from InitData, after the monitor file has been loaded into the unit family
        /// list.
        /// </summary>
        private void UpdateOs100MonitorConfigFiles()
        {
            _OS100MonitorFileUpdateHandler.Update();
        }
    }
}
