using System;
using System.Windows.Forms;

namespace melleria.Os32PlugIns.Monitor
{
    public partial class Os32MonitorContainerInterface_Ds230 : UserControl, IOs32MonitorContainerInterface
    {
        #region - Data -
          
        /// <summary>
        /// Starts Down. InitData moves it to Idle, each unload passes through Stop back to Idle,
        /// and each load passes through Start to Run.
        /// </summary>
        private MonitorState                    _State                      = MonitorState.Down;            // Monitor State: Global

        private UserControl                     _CurrentControl             = null;                         // Current Control

        /// <summary>
        /// LoadComponente, UnloadCurrentComponente and the NewMonitorStarting handlers switch on
        /// these exact strings, so changing one here means changing those switches as well.
        /// </summary>
        private Os32MonitorDS230FrequencyInterface  _DS230FrequencyInterface    = new Os32MonitorDS230FrequencyInterface("DS230 Frequency Check");     // Frequency
        private Os32MonitorDS230ErrorInterface      _DS230ErrorInterface        = new Os32MonitorDS230ErrorInterface("DS230 Errors");                  // Errors
        private Os32MonitorDS230Interface           _DS230MonitorInterface      = new Os32MonitorDS230Interface("DS230 Monitor");                      // Monitor
        /// <summary>
        /// No switch case matches "DS230 Scope", so a request for this name reaches the default
        /// branch of LoadComponente, which loads the error view.
        /// </summary>
        private Os32MonitorDS230Interface           _DS230ScopeInterface        = new Os32MonitorDS230Interface("DS230 Scope");                        // Scope

        /// <summary>
        /// This is the plugin the host sees. Each view's own plugin is registered in it, and it
        /// forwards cycles to the current one.
        /// </summary>
        private Os32MonitorContainerPlugin_Ds230    _Plugin                     = new Os32MonitorContainerPlugin_Ds230();                              // Monitor Plug In

        #endregion

        #region - Properties - 

        /// <summary>
        /// Headline control
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public controls.HeadLine HeadLine	{  get { return headLine;	} }

        /// <summary>
        /// Monitor state
        /// </summary>
        public MonitorState State
        {
            get { return _State; }
        }

        /// <summary>
        /// Name of the Container
        /// </summary>
        public string ContainerName => "DS230";

        /// <summary>
        /// Main Menu Item from Container
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public ToolStripMenuItem Menu
        {
            // Its drop-down items are the menus of the four views, added in InitData.
            get => toolStripMenuMonitoring;
        }

        /// <summary>
        /// Status Strip (no need here)
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public StatusStrip StatusStripMain
        {
            // Callers must accept null, because this container has no status strip.
            get => null;
        }

        
        /// <summary>
        /// Return the tool strip of the container
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public ToolStrip ToolStripMain
        {
            get { return toolStripMain; }
        }

        #endregion

        #region - private helper -

        // DS230 Frequency Interface
        private void InitDS230FrequencyInterface(bool IsCurrent)
        {
            // Add Plugin to List
            _Plugin.AddComponent(_DS230FrequencyInterface.Os32MonitorPlugin, IsCurrent);

            _DS230FrequencyInterface.Dock = DockStyle.Fill;
            _DS230FrequencyInterface.HeadLineText = "Monitor: Frequency";
            _DS230FrequencyInterface.NewMonitorStarting += DS230Frequency_NewMonitorStarting;
        }

        /// <summary>
        /// Anforderung eines neuen Monitors
        /// </summary>
        private void DS230Frequency_NewMonitorStarting(object sender, ActivityChangingEventArgs args)
        {
            // Wenn neue Komponente nicht gestartet werden soll
            if (_CurrentControl.Equals(sender))
            {
                return;
            }
            // Only a request from a view other than the one shown reaches here. The target view
            // comes from args.Name, not from sender.
            StartNewComponente(args.Name);
        }


        // DS230 Error Monitor Interface
        private void InitDS230ErroInterface(bool IsCurrent)
        {
            // InitData passes IsCurrent true only for this view, which matches _CurrentControl
            // being set to the error view before registration.
            _Plugin.AddComponent(_DS230ErrorInterface.Os32MonitorPlugin, IsCurrent);

            _DS230ErrorInterface.Dock = DockStyle.Fill;
            _DS230ErrorInterface.HeadLineText = "Monitor: Errors";
            _DS230ErrorInterface.NewMonitorStarting += DS230Error_NewMonitorStarting;
        }

        /// <summary>
        /// Anforderung eines neuen Monitors
        /// </summary>
        private void DS230Error_NewMonitorStarting(object sender, ActivityChangingEventArgs args)
        {
            // Wenn neue Komponente nicht gestartet werden soll
            if (_CurrentControl.Equals(sender))
            {
                // Same rule as DS230Frequency_NewMonitorStarting.
                return;
            }
            StartNewComponente(args.Name);
        }


        // DS230 Monitor Interface
        private void InitDS230MonitorInterface(bool IsCurrent)
        {
            _Plugin.AddComponent(_DS230MonitorInterface.Os32MonitorPlugin, IsCurrent);

            _DS230MonitorInterface.Dock = DockStyle.Fill;
            _DS230MonitorInterface.HeadLineText = "Monitor: Monitor";
            _DS230MonitorInterface.NewMonitorStarting += DS230Monitor_NewMonitorStarting;
        }

        /// <summary>
        /// Anforderung eines neuen Monitors
        /// </summary>
        private void DS230Monitor_NewMonitorStarting(object sender, ActivityChangingEventArgs args)
        {
            // Wenn neue Komponente nicht gestartet werden soll
            if (_CurrentControl.Equals(sender))
            {
                return;
            }
            StartNewComponente(args.Name);
        }


        // DS230 Scope Interface
        private void InitDS230ScopeInterface(bool IsCurrent)
        {
            _Plugin.AddComponent(_DS230ScopeInterface.Os32MonitorPlugin, IsCurrent);

            _DS230ScopeInterface.Dock = DockStyle.Fill;
            _DS230ScopeInterface.HeadLineText = "Monitor: Monitor";
            _DS230ScopeInterface.NewMonitorStarting += DS230Scope_NewMonitorStarting;
        }

        /// <summary>
        /// Anforderung eines neuen Monitors
        /// </summary>
        private void DS230Scope_NewMonitorStarting(object sender, ActivityChangingEventArgs args)
        {
            // Wenn neue Komponente nicht gestartet werden soll
            if (_CurrentControl.Equals(sender))
            {
                return;
            }
            StartNewComponente(args.Name);
        }

        /// <summary>
        /// Return the melleria os32 plug in (mandatory)
        /// </summary>
        public IMonitorPlugin Os32MonitorPlugin
        {
            get { return _Plugin; }
        }

        #endregion

        #region  + Constructed +

        public Os32MonitorContainerInterface_Ds230() : base()
        {
            InitData("DS230");
        }

        public Os32MonitorContainerInterface_Ds230(string Name) : base()
        {
            InitData(Name);
        }

        private void InitData(string Name)
        {
            InitializeComponent();

            // Set before any view is registered, so _Plugin already points back to this control
            // when the views are added.
            _Plugin.Interface = this;
            this.Name = Name;

            if (_Plugin != null)
            {
                // No component is registered yet at this point, so this only stores the flag.
                // CycleUpdate forwards nothing until the host sets IsActive to true.
                _Plugin.IsActive = false;
            }
            // The error view is marked current and started before the Init calls so that the
            // first StartNewComponente below has something to unload; its Stopping there takes the
            // check mark off again, so the view can be selected later.
            _CurrentControl = _DS230ErrorInterface;
            _DS230ErrorInterface.Starting();

            // Init und Add Interfaces as Component
            InitDS230ErroInterface(true);
            InitDS230FrequencyInterface(false);
            InitDS230MonitorInterface(false);
            InitDS230ScopeInterface(false);

            // Init und Add Interfaces as Menu
            toolStripMenuMonitoring.DropDownItems.Add(_DS230FrequencyInterface.Menu);
            // The menu order is Frequency, Errors, Monitor, Scope. The tool strip below is filled
            // in a different order.
            toolStripMenuMonitoring.DropDownItems.Add(_DS230ErrorInterface.Menu);
            toolStripMenuMonitoring.DropDownItems.Add(_DS230MonitorInterface.Menu);
            toolStripMenuMonitoring.DropDownItems.Add(_DS230ScopeInterface.Menu);

            // Each ToolStripItem is removed from the view's strip before it is added to this one
            // (Mono's Add leaves it in its previous owner). Items[0] is therefore a new item on
            // each pass, and the loop ends once the view's strip is empty.
            while (_DS230ErrorInterface.ToolStripMain.Items.Count > 0)
            {
                ToolStripItem Item = _DS230ErrorInterface.ToolStripMain.Items[0];
                _DS230ErrorInterface.ToolStripMain.Items.Remove(Item);
                toolStripMain.Items.Add(Item);
            }

            while (_DS230FrequencyInterface.ToolStripMain.Items.Count > 0)
            {
                ToolStripItem Item = _DS230FrequencyInterface.ToolStripMain.Items[0];
                _DS230FrequencyInterface.ToolStripMain.Items.Remove(Item);
                toolStripMain.Items.Add(Item);
            }

            while (_DS230MonitorInterface.ToolStripMain.Items.Count > 0)
            {
                ToolStripItem Item = _DS230MonitorInterface.ToolStripMain.Items[0];
                _DS230MonitorInterface.ToolStripMain.Items.Remove(Item);
                toolStripMain.Items.Add(Item);
            }

            while (_DS230ScopeInterface.ToolStripMain.Items.Count > 0)
            {
                ToolStripItem Item = _DS230ScopeInterface.ToolStripMain.Items[0];
                _DS230ScopeInterface.ToolStripMain.Items.Remove(Item);
                toolStripMain.Items.Add(Item);
            }
     
            // Idle must be set before the first load. The call below unloads the error view and
            // shows the frequency view.
            _State = MonitorState.Idle;

            // Init Monitor 
            StartNewComponente("DS230 Frequency Check");
        }

        #endregion

        #region - Member -

        /// <summary>
        /// Manages the component loading and unloading
        /// </summary>
        private void StartNewComponente(string Name)
        {
            // Release Resources
            UnloadCurrentComponente();

            // Load new component
            LoadComponente(Name);
        }

        /// <summary>
        /// Entladen der aktuellen Verwendeten Komponente
        /// </summary>
        private void UnloadCurrentComponente()
        {
            // Wenn keine Komponente geladen ist -> fertig
            if (_CurrentControl == null)
                return;

            // The state stays Stop until the view is out of Controls. The headline tells the user
            // while Stopping runs.
            _State = MonitorState.Stop;

            headLine.HeadLineText = "Monitoring - stopping " + _CurrentControl.Name + ". Please wait .... ";

            // Optionales Entladen der momentanen Komponente notwendig
            switch (_CurrentControl.Name)
            {
                // On the first switch from InitData, the error view is current but has not been
                // added to Controls, so only Stopping runs.
                case ("DS230 Errors"):
                    _DS230ErrorInterface.Stopping();
                    if (this.Controls.Contains(_DS230ErrorInterface))
                    {
                        this.Controls.Remove(_DS230ErrorInterface);
                    }
                    break;

                case ("DS230 Frequency Check"):
                    _DS230FrequencyInterface.Stopping();
                    if (this.Controls.Contains(_DS230FrequencyInterface))
                    {
                        this.Controls.Remove(_DS230FrequencyInterface);
                    }
                    break;

                case ("DS230 Monitor"):
                    _DS230MonitorInterface.Stopping();
                    if (this.Controls.Contains(_DS230MonitorInterface))
                    {
                        this.Controls.Remove(_DS230MonitorInterface);
                    }
                    break;

                default:
                    break;
            }

            // Cleared here and set again in LoadComponente, which StartNewComponente always calls
            // right after.
            _CurrentControl = null;
            _State = MonitorState.Idle;
        }

        /// <summary>
        /// Laden der jeweiligen Komponente
        /// </summary>
        private void LoadComponente(string NewComponentName)
        {
            IMonitorPlugin NewInterface = null;

            _State = MonitorState.Start;

            // Monitor InitValues
            switch (NewComponentName)
            {
                case ("DS230 Frequency Check"):

                    _CurrentControl = _DS230FrequencyInterface;
                    NewInterface = _DS230FrequencyInterface.Os32MonitorPlugin;

                    // Monitoring Interface vorbreiten
                    _DS230FrequencyInterface.Starting();
                    break;

                case ("DS230 Monitor"):

                    _CurrentControl = _DS230MonitorInterface;
                    NewInterface = _DS230MonitorInterface.Os32MonitorPlugin;

                    // Monitoring Interface vorbreiten
                    _DS230MonitorInterface.Starting();
                    break;

                // Default is stacked on the Errors case, so any unknown name, including "DS230
                // Scope", loads the error view.
                default:
                case ("DS230 Errors"):

                    _CurrentControl = _DS230ErrorInterface;
                    NewInterface = _DS230ErrorInterface.Os32MonitorPlugin;

                    // Monitoring Interface vorbreiten
                    _DS230ErrorInterface.Starting();
                    break;
            }

            // Index 0 makes the view dock last, so its Fill takes the area left over by the tool
            // strip instead of lying under it.
            this.Controls.Add(_CurrentControl);
            this.Controls.SetChildIndex(_CurrentControl, 0);
            // Run is set before the plugin switches, so State already reads Run when the new
            // component starts to receive cycles.
            _State = MonitorState.Run;

            // Load Current Monitor
            _Plugin.StartComponent(NewInterface);

            headLine.HeadLineText = "Monitoring";
        }

        /// <summary>
        /// Update the monitors with the connected unit
        /// </summary>
        /// <param name="Unit">Unit name, empty if no unit is connected</param>
        /// <param name="Firmware">Firmware of the unit</param>
        public void Update(string Unit, string Firmware)
        {
            // Wenn das Gerät abgezogen wurde -> "Keine Geräte Monitoring" / Errors
            if (string.IsNullOrEmpty(Unit))
            {
                // An empty or null unit forces the error view, unless it is already shown, and
                // clears the frequency and error views with empty strings.
                if (_CurrentControl.Name != _DS230ErrorInterface.Name)
                {
                    StartNewComponente(_DS230ErrorInterface.Name);
                }
                _DS230FrequencyInterface.Update("", "");
                _DS230ErrorInterface.Update("", "");
                return;
            }
            // Only the error and frequency views get unit data. The monitor and scope views are
            // never updated from here. Then, as in the main container for a DS230, the three views
            // that can be loaded offer their menu items and tool buttons.
            _DS230ErrorInterface.Update(Unit, Firmware);
            _DS230FrequencyInterface.Update(Unit, Firmware);
            _DS230ErrorInterface.IsAvailable = true;
            _DS230FrequencyInterface.IsAvailable = true;
            _DS230MonitorInterface.IsAvailable = true;
        }

        /// <summary>
        /// As in the main container: the container itself always starts and stops; its views are
        /// switched by StartNewComponente.
        /// </summary>
        public bool Starting()
        {
            return true;
        }

        public bool Stopping()
        {
            return true;
        }
        #endregion

    }
}
