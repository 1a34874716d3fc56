using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using Aga.Controls.Tree;

using melleria.PlugIn;
using melleria.Os32PlugIns.Wrapper;

using melleria.protocol.Lecom;

namespace melleria.Os32PlugIns.Monitor
{
    /// <summary>
    /// Monitor plugin that reads one queued device variable per CycleUpdate in turn and shows the
    /// result through Os32Monitor2Interface.
    /// </summary>
    public class Os32Monitor2Plugin : IMonitorPlugin
    {
        #region - Data -

        // Lecom Codes, Monitor
        private LecomStandard.Code _CodeVariablenAdress  = new LecomStandard.Code("=0");
        private LecomStandard.Code _CodeVariablenData    = new LecomStandard.Code("=1"); 
        private LecomStandard.Code _CodeVariablenDiffCounter = new LecomStandard.Code(":1");



        // Variablen Monitor
        private Queue<Variable>                     _WorkingQueue               = new Queue<Variable>();


        private string                              _Name                       = "";
        private bool                                _IsActive                   = false;
        private OsPlugInBase                        _Parent                     = null;
        private UserControl                         _UserControl                = null;
        private eChildState                         _State                      = eChildState.NoState;

        private IOsPluginChild                      _Container                  = null;
        private bool                                _IsSafetyUnit               = false;
        private SafetyUnitInformationMessage        _SafetyUnitInformation      = null;
 

        private Os32FileWrapper                     _FileWrapper                = null;
        private UnitFamily                          _UnitFamily                 = null;


        // Plugin Helper
        private MonitorDataFiles                    _MonitorDataFiles           = new MonitorDataFiles();


        /// <summary>
        /// Add Varibale to the monitor 
        /// </summary>
        public void Enqueue(Variable item)
        {
            // Variables can only be added while the plugin is inactive, so the queue cannot change
            // while CycleUpdate is working through it.
            if (IsActive)
            {
                return;
            }
            if (item == null)
            {
                return;
            }
            // Duplicates are skipped, which means each variable is read once per round.
            if (_WorkingQueue.Contains(item))
            {
                return;
            }
            _WorkingQueue.Enqueue(item);
        }


        /// <summary>
        /// Remove all dequeued stuff
        /// </summary>
        public void QueueClear()
        {
            // Clearing follows the same rule as Enqueue: it is ignored while active.
            if (_IsActive)
            {
                return;
            }
            _WorkingQueue.Clear();
        }

        #endregion

        #region - IOs32PlugInBase -

        /// <summary>
        /// Name des Plugins
        /// </summary>
        public string Name
        {
            get => _Name;

            set { _Name = value; }
        }


        /// <summary>
        /// Aktivzustand des Plugins
        /// </summary>
        public bool IsActive
        {
            get { return _IsActive; }

            set { _IsActive = value; }
        }

        /// <summary>
        /// Zeiger zum Parent
        /// </summary>
        public OsPlugInBase Parent
        {
            get { return _Parent; }

            set { _Parent = value; }
        }

        /// <summary>
        /// Zeiger auf die übergeordnete Benutzerschnittstelle
        /// </summary>
        public UserControl Interface
        {
            get { return _UserControl; }

            set { _UserControl = value; }
        }

        /// <summary>
        /// Aktueller Zustand des Plugins
        /// </summary>
        public eChildState State
        {
            get { return _State; }
        }


        /// <summary>
        /// return the container reference
        /// </summary>
        public IOsPluginChild Container
        {
            get { return _Container; }
            set { _Container = value;  }
        }

        #endregion
        #region - IOsPlugInSafety -

        /// <summary>
        /// return the safty unit state
        /// </summary>
        public bool IsSafetyUnit
        {
            get { return _IsSafetyUnit; }
        }

        /// <summary>
        /// Locking status
        /// </summary>
        public void SetToSafetyUnit(bool IsSafetyUnit)
        {
            // Save new Safety Unit status
            _IsSafetyUnit = IsSafetyUnit;
        }

        /// <summary>
        /// Information from the safety unit
        /// </summary>
        public object SafetyUnitInformationMessage
        {
            get { return _SafetyUnitInformation; }
        }

        /// <summary>
        /// Is this component for giving safty information ?
        /// </summary>
        public bool GiveSafetyUnitInformation => false;


        /// <summary>
        /// Empty message from device
        /// </summary>
        public void UpdateUnitSafetyInformation(object Data)
        {
            return;
        }

        #endregion
        #region - IOsPlugInChild -

        /// <summary>
        /// Anwenderspezifische Initialierung
        /// </summary>
        public bool Init()
        {
            return true;
        }

        /// <summary>
        /// Zyklische Abarbeitung durch den übergeordneten Scheduler
        /// </summary>
        /// <returns></returns>
        public bool CycleUpdate()
        {
            // Nur im Monitoring
            if (_IsActive)
            {
                // _UserControl must be an Os32Monitor2Interface, or the cast throws. The cast runs
                // on every active cycle, even when the queue is empty.
                Os32Monitor2Interface Interface = (Os32Monitor2Interface)_UserControl;

                if (_WorkingQueue.Count > 0)
                {
                    // Zeiger bewegen und die älteste Struktur abholen
                    Variable Element = _WorkingQueue.Dequeue();
                    // The variable goes back to the tail to give round-robin reads. For example,
                    // with the queue A, B, C, one cycle reads A and leaves B, C, A, so three
                    // cycles read each variable once.
                    _WorkingQueue.Enqueue(Element);

                    // Variable lesen
                    int StatusCode = Element.Read();
                    string StatusMessage = "";

                    // Only -3 gets a text. Other negative codes also pass an empty message, the
                    // same as codes of zero or more.
                    switch (StatusCode)
                    {
                        case (-3):
                            {
                                StatusMessage = "Unknown code";
                                break;
                            }
                        default: break;
                    }
                    if (StatusCode < 0)
                    {
                        Interface.Update(Element, StatusMessage);
                    }
                    else
                    {
                        Interface.Update(Element, "");
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Family Names setzen
        /// </summary>
        public void SetupFamilyName(string StandardVersion, string SoftwareVersion)
        {
            // Interface anpassen
            Os32Monitor2Interface Interface = (Os32Monitor2Interface)_UserControl;

           

            // .. und informieren
            Interface.SetupFamilyName(StandardVersion, SoftwareVersion);

            // The interface is updated first, then the data files. Both need _UserControl to be an
            // Os32Monitor2Interface, because of the cast above.
            _MonitorDataFiles.SetupFamilyName(StandardVersion, SoftwareVersion);
            return;
        }

        /// <summary>
        /// Container Name setzen
        /// </summary>
        public void SetGroupName(string Name)
        {
        }

        /// <summary>
        /// reset all
        /// </summary>
        public void Clear()
        {
        }

        #endregion
        #region - IOs32Tools -

        /// <summary>
        /// Low Level Wrapper
        /// </summary>
        public Os32FileWrapper FileWrapper
        {
            get { return _FileWrapper; }
        }

        /// <summary>
        /// Schnittstelle zum Low Level Wrapper setzen
        /// </summary>
        /// <param name="Source"></param>
        public void SetFileWrapper(ref Os32FileWrapper Source)
        {
            // The data files need the wrapper as well, so it is forwarded as soon as it is set.
            _FileWrapper = Source;

            // Daten Dateien setzen
            _MonitorDataFiles.SetFileWrapper(ref Source);
        }

        /// <summary>
        /// Familien Daten (skalierung etc. )
        /// </summary>
        public UnitFamily UnitFamily
        {
            get { return _UnitFamily; }

            set { _UnitFamily = value; }
        }


        /// <summary>
        /// Access the monitor data files
        /// </summary>
        public MonitorDataFiles DataFiles => _MonitorDataFiles;

        /// <summary>
        /// .... returns current unit variablen
        /// </summary>
        public Variablen Data => _MonitorDataFiles.CurrentUnit.Variablen;

        /// <summary>
        /// .... returns current unit 
        /// </summary>
        public MonitorUnit CurrentUnit => _MonitorDataFiles.CurrentUnit;
        #endregion
        #region - Konstruktoren -

        /// <summary>
        /// Konstruktor
        /// </summary>
        public Os32Monitor2Plugin() : base()
        {
            // The default name is the type name.
            InitData(GetType().Name);
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        public Os32Monitor2Plugin(string Name) : base()
        {
            InitData(Name);
        }

        /// <summary>
        /// Lokale Initialierung
        /// </summary>
        private void InitData(string Name)
        {
            _Name           = Name;
            // Starts inactive, so Enqueue and QueueClear work right after construction.
            _IsActive       = false;
            _Parent         = null;
            _FileWrapper    = null;
            _UnitFamily     = null;
            _State          = eChildState.NoState;
        }

    #endregion
    #region - IBindable: - IPluginBinderTarget -

    /// <summary>
    /// Return a copy of the internal data to the binder
    /// </summary>
    public object Clone()
    {
        // The binder gets a clone of the current unit from the data files, not the queue.
        return _MonitorDataFiles.CurrentUnit.Clone();
    }

        /// <summary>
        /// Is the binder able to bind to this type
        /// </summary>
        public bool IsBindable => false;


        /// <summary>
        /// For readout only
        /// </summary>
        private bool _IsBinded = false;

        /// <summary>
        /// For readout only
        /// </summary>
        public bool IsBinded => _IsBinded;

        /// <summary>
        /// Bound binding handler
        /// </summary>
        private event EventHandler<BindingChangedArgs> _BindingChanged = null;

        /// <summary>
        /// Helferprozedur
        /// </summary>
        private void OnBindingChanged(object sender, BindingChangedArgs e)
        {
            if (_BindingChanged != null)
                _BindingChanged(sender, e);
        }


        /// <summary>
        /// binding allowed
        /// </summary>
        public event EventHandler<BindingChangedArgs> BindingChanged
        {
            add
            {
                // The handler is never stored and IsBinded stays false. Together with IsBindable
                // being false, the container never subscribes to this component.
                _IsBinded = false;
            }

            remove
            {
                _IsBinded = false;
            }
        }
        #endregion
    }
}
