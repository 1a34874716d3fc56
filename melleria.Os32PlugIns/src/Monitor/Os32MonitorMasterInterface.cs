/*
 * Hosts the monitor containers in one user control and switches between them to match the
 * connected unit. The constructor builds a list keyed by name with a standard and a DS230
 * container, registers both containers' plug-ins with the master plug-in and shows the standard
 * one. Update picks the container for the unit name, falling back to the standard one. When it
 * differs from the shown container, the current one is unloaded, getting its menu and tool strip
 * items back, before the new one is loaded and its items are moved in. The master plug-in is
 * active while a unit name is given, and the call then passes to the current container.
 */
using System.Windows.Forms;
using System.Collections.Generic;


namespace melleria.Os32PlugIns.Monitor
{

    public partial class Os32MonitorMasterInterface : UserControl, IOs32MonitorContainerInterface
    {
        /// <summary>
        /// _Plugin already exists from its field initializer. InitializeComponent must run before
        /// InitContainerList, which fills toolStripMenuMonitoring and toolStripMain.
        /// </summary>
        public Os32MonitorMasterInterface()
        {
            InitializeComponent();
            _Plugin.Interface = this;
            InitContainerList();
        }

        private void InitContainerList()
        {
            _ContainerList.Clear();

            Os32MonitorContainerInterface Stand = new Os32MonitorContainerInterface("STANDARD");
            _ContainerList.Add("STANDARD", Stand);

            Os32MonitorContainerInterface_Ds230 Ds230 = new Os32MonitorContainerInterface_Ds230("DS230");
            _ContainerList.Add("DS230", Ds230);
            // Registered now, so it gets the wrapper and the unit's settings as the standard one.
            _Plugin.AddComponent(Ds230.Os32MonitorPlugin, false);

            _CurrentContainer = LoadStandardContainer();

        }

        private IOs32MonitorContainerInterface LoadStandardContainer()
        {
            // The cast needs the STANDARD entry to be an Os32MonitorContainerInterface, as
            // InitContainerList creates it.
            Os32MonitorContainerInterface NameCont = (Os32MonitorContainerInterface)_ContainerList["STANDARD"];
            toolStripMenuMonitoring.DropDownItems.Clear();
            toolStripMenuMonitoring.DropDownItems.AddRange(NameCont.Menu.DropDownItems);

            // The standard plug-in becomes current through AddComponent, not StartComponent, and
            // its container's Starting is not called here.
            _Plugin.AddComponent(NameCont.Os32MonitorPlugin, true);

            // A ToolStripItem belongs to one strip at a time. It is removed from the source before
            // it is added (Mono's Add leaves it there), so Count falls on each pass and the loop ends.
            while (NameCont.ToolStripMain.Items.Count > 0)
            {
                ToolStripItem Slot = NameCont.ToolStripMain.Items[0];
                NameCont.ToolStripMain.Items.Remove(Slot);
                toolStripMain.Items.Add(Slot);
            }

            ShowContainer(NameCont);
            return NameCont;
        }

        /// <summary>
        /// The container's view fills the space below the merged tool strip.
        /// </summary>
        private void ShowContainer(IOs32MonitorContainerInterface Container)
        {
            // The container must be a Control. Docking is laid out from the back of the child
            // order, so putting the view at index 0 lets it take the space left after
            // toolStripMain.
            Control View = (Control)Container;
            View.Dock = DockStyle.Fill;
            Controls.Add(View);
            Controls.SetChildIndex(View, 0);
        }

        /// <summary>
        /// Unloading first hands the merged items back before LoadContainer clears the menu and
        /// fills it again.
        /// </summary>
        private void StartNewContaimer(string Name)
        {
            UnloadCurrentContainer();
            LoadContainer(Name);
        }

        private void UnloadCurrentContainer()
        {
            if (_CurrentContainer == null)
            {
            }
            else
            {
                this.HeadLine.HeadLineText = "Monitoring - stopping " + _CurrentContainer.ContainerName + ". Please wait .... ";
                
                // Both branches stop the container, then give the merged menu items back to its
                // own menu.
                switch (_CurrentContainer.ContainerName)
                {
                    case "DS230":
                        _CurrentContainer.Stopping();

						_CurrentContainer.Menu.DropDownItems.AddRange(toolStripMenuMonitoring.DropDownItems);

						break;
                    default:
                        {
                            _CurrentContainer.Stopping();

                            _CurrentContainer.Menu.DropDownItems.AddRange(toolStripMenuMonitoring.DropDownItems);
                        }
                        break;
                }

                // The merged tool strip items go back as well, and the container's view leaves.
                while (toolStripMain.Items.Count > 0)
                {
                    ToolStripItem Slot = toolStripMain.Items[0];
                    toolStripMain.Items.Remove(Slot);
                    _CurrentContainer.ToolStripMain.Items.Add(Slot);
                }
                // The view is removed and the current container is reset, so LoadContainer can set
                // the next one.
                Controls.Remove((Control)_CurrentContainer);

                _CurrentContainer = null;
            }
        }

        /// <summary>
        /// As LoadStandardContainer for the container of that name: its menu items and tool strip
        /// items are merged, its plug-in becomes the current component and its view is shown.
        /// </summary>
        private void LoadContainer(string Name)
        {
            // Unknown, null or empty names fall back to the STANDARD container through the
            // indexer.
            IOs32MonitorContainerInterface Container = this[Name];
            toolStripMenuMonitoring.DropDownItems.Clear();
            toolStripMenuMonitoring.DropDownItems.AddRange(Container.Menu.DropDownItems);
            while (Container.ToolStripMain.Items.Count > 0)
            {
                ToolStripItem Slot = Container.ToolStripMain.Items[0];
                Container.ToolStripMain.Items.Remove(Slot);
                toolStripMain.Items.Add(Slot);
            }
            // Both plug-ins were registered in InitContainerList, so the name lookup in
            // StartComponent finds either one.
            _Plugin.StartComponent(Container.Os32MonitorPlugin);
            Container.Starting();
            ShowContainer(Container);
            _CurrentContainer = Container;
        }



        /// <summary>
        /// Keys are compared upper-cased, so "ds230" finds "DS230". A null, empty or unknown key
        /// yields the STANDARD container.
        /// </summary>
        private IOs32MonitorContainerInterface this[string Key]
        {
            get
            {
                if (!this.Exist(Key)) return _ContainerList["STANDARD"];
                return _ContainerList[Key.ToUpper()];
            }
        }

        private bool Exist(string Key)
        {
            if (string.IsNullOrEmpty(Key)) return false;
            return _ContainerList.ContainsKey(Key.ToUpper());
        }

        public string ContainerName
        {
            get { return "Os32MonitorMasterInterface"; }
        }


        private Dictionary<string, IOs32MonitorContainerInterface> _ContainerList = new Dictionary<string, IOs32MonitorContainerInterface>();
        private IOs32MonitorContainerInterface _CurrentContainer = null;

        private Os32MonitorMasterContainerPlugin _Plugin = new Os32MonitorMasterContainerPlugin();


        public IMonitorPlugin Os32MonitorPlugin
        {
            get
            {
                return _Plugin;
            }
        }
        /// <summary>
        /// Container identity is compared by reference. For example, "ds2301" is cut to "ds230",
        /// which finds DS230; "AB" finds no entry and maps to STANDARD, so no switch happens while
        /// STANDARD is shown. An empty unit name also selects STANDARD and leaves the plug-in
        /// inactive.
        /// </summary>
        public void Update(string Unit, string Firmware)
        {
            if (string.IsNullOrEmpty(Unit))
            {
                if (_CurrentContainer != _ContainerList["STANDARD"]) StartNewContaimer("STANDARD");
            }
            else
            {
                // Keeps only the first five characters.
                if (Unit.Length > 5) Unit = Unit.Remove(5);
                if (_CurrentContainer != this[Unit]) StartNewContaimer(Unit);
            }

            // The host cycles the monitor while a unit is connected.
            _Plugin.IsActive = !string.IsNullOrEmpty(Unit);
            // The current container receives the shortened unit name.
            _CurrentContainer.Update(Unit, Firmware);
        }

        /// <summary>
        /// This master is not itself started or stopped as a container; both members throw.
        /// </summary>
        public bool Starting()
        {
            throw new System.NotSupportedException();
        }

        public bool Stopping()
        {
            throw new System.NotSupportedException();
        }

        protected override void Dispose(bool disposing)
        {
            // Only managed components are released, and only when disposing explicitly.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
