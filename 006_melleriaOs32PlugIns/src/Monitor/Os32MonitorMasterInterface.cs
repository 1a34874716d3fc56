using System.Windows.Forms;
using System.Collections.Generic;


namespace melleria.Os32PlugIns.Monitor
{

    public partial class Os32MonitorMasterInterface : UserControl, IOs32MonitorContainerInterface
    {
        public Os32MonitorMasterInterface()
        {
            // _Plugin is created by its field initializer before this body runs. It gets its
            // Interface before containers are loaded, because loading registers a component with
            // it.
            InitializeComponent();
            _Plugin.Interface = this;
            InitContainerList();
        }

        private void InitContainerList()
        {
            // Keys are upper case to match the ToUpper lookups in the indexer and in Exist.
            _ContainerList.Clear();

            Os32MonitorContainerInterfaceStandard Stand = new Os32MonitorContainerInterfaceStandard("STANDARD");
            _ContainerList.Add("STANDARD", Stand);

            Os32MonitorContainerInterface_Ds230 Ds230 = new Os32MonitorContainerInterface_Ds230("DS230");
            _ContainerList.Add("DS230", Ds230);

            _CurrentContainer = LoadStandardContainer();

        }

        private IOs32MonitorContainerInterface LoadStandardContainer()
        {
            Os32MonitorContainerInterfaceStandard NameCont = (Os32MonitorContainerInterfaceStandard)_ContainerList["STANDARD"];
            toolStripMenuMonitoring.DropDownItems.Clear();
            toolStripMenuMonitoring.DropDownItems.AddRange(NameCont.Menu.DropDownItems);

            _Plugin.AddComponent(NameCont.Os32MonitorPlugin, true);

            // A ToolStripItem belongs to one strip at a time. Adding it to toolStripMain removes
            // it from the source, so Count falls on each pass and the loop ends.
            while (NameCont.ToolStripMain.Items.Count > 0)
            {
                ToolStripItem Slot = NameCont.ToolStripMain.Items[0];
                toolStripMain.Items.Add(Slot);
            }

            return NameCont;
        }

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
                
                switch (_CurrentContainer.ContainerName)
                {
                    case "DS230":
                        _CurrentContainer.Stopping();

						// The merged menu items go back to the container's own menu before the
						// container is released.
						_CurrentContainer.Menu.DropDownItems.AddRange(toolStripMenuMonitoring.DropDownItems);

						break;
                    default:
                        {
                            _CurrentContainer.Stopping();

                            _CurrentContainer.Menu.DropDownItems.AddRange(toolStripMenuMonitoring.DropDownItems);
                        }
                        break;
                }

                _CurrentContainer = null;
            }
        }

        private void LoadContainer(string Name)
        {
        }



        private IOs32MonitorContainerInterface this[string Key]
        {
            get
            {
                // Null, empty or unknown keys fall back to STANDARD. Lookup ignores case, so
                // "ds230" selects DS230.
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
        public void Update(string Unit, string Firmware)
        {
            if (string.IsNullOrEmpty(Unit))
            {
                _CurrentContainer = _ContainerList["STANDARD"];
            }
            else
            {
                // Only the first five characters select a container, so "DS2301" selects DS230.
                // The shortened value is also what Update receives.
                if (Unit.Length > 5) Unit = Unit.Remove(5);
                _CurrentContainer = this[Unit];
            }

            _CurrentContainer.Update(Unit, Firmware);
        }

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
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
