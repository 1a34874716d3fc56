using System;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;
using melleria.PlugIn;
using melleria.Os32PlugIns.Wrapper;
using melleria.Os32PlugIns.UnitInfo;

namespace melleria.Os32PlugIns.Monitor
{
    /// <summary>
    /// Host-facing plugin for the DS230 container. It holds one IMonitorPlugin per view, cycles
    /// only the current one, and passes safety, file, family and unit settings to every registered
    /// one.
    /// </summary>
    public  class Os32MonitorContainerPlugin_Ds230 : IMonitorPlugin
    {
        #region - Data -

        /// <summary>
        /// Keyed by component Name. AddComponent rejects a second component with a Name already
        /// present.
        /// </summary>
        private Dictionary<string, IMonitorPlugin>  _PluginComponents       = new Dictionary<string, IMonitorPlugin>();
        private IMonitorPlugin                      _CurrentComponent       = null;

        private string                              mName                   = "";
        private bool                                _IsActive               = true;
 
        private OsPlugInBase                        mParent                 = null;
        private UserControl                         mUserControl            = null;
 
        private eChildState                         mState                  = eChildState.NoState;

        private IOsPluginChild                      _Container              = null;
        private bool                                _IsSafetyUnit           = false;
        private SafetyUnitInformationMessage        _SafetyUnitInformation  = null;


        private Os32FileWrapper                     _FileWrapper            = null;
        private UnitFamily                          mUnitFamily             = null;

        #endregion
        #region - Lokal -

        /// <summary>
        /// Add DS-Monitoring Interface as Component
        /// </summary>
        public bool AddComponent(IMonitorPlugin NewComponent, bool IsCurrent)
        {
            // Wenn aktuelle Komponent nicht vorhanden -> fertig
            if (NewComponent == null)
                return false;
            
            // Component String-ID ermitteln
            string Id = NewComponent.Name;

            // Wenn Komponente schon geladen -> fertig
            if (_PluginComponents.ContainsKey(Id))
            {
                // A duplicate returns false before Container is set or the current component is
                // changed.
                return false;
            }
            
            // Instanz einrichten
            NewComponent.Container = this;

            // Komponente in die liste eintragen
            _PluginComponents.Add(Id, NewComponent);

            // Wenn Aktuelle Nummer gesetzt werden soll -> Aktualisieren
            if (IsCurrent)
            {
                _CurrentComponent = NewComponent;
                // Subscribed here without the IsBindable check that StartComponent applies.
                _CurrentComponent.BindingChanged += OnBindingChanged;
            }
            return true;
        }


        /// <summary>
        /// Release all loaded components
        /// </summary>
        private void ClearComponents()
        {
            // Alle Monitoring - Komponenten auf nicht aktiv setzen
            foreach (IMonitorPlugin Active in _PluginComponents.Values)
            {
                // Each component is left inactive before the container drops its reference.
                Active.IsActive = false;
            }

            // Fertig -> Reset
            _PluginComponents.Clear();
            return;
        }

        /// <summary>
        /// Change current monitor component
        /// </summary>
        public bool StartComponent(IMonitorPlugin Component)
        {
           //  Komponent ID ermitteln
            string Id = Component.Name;

            // Wenn Komponente nicht vorhanden -> fertig
            if (!_PluginComponents.ContainsKey(Id))
            {
                // An unregistered component leaves the current one and its subscription unchanged.
                return false;
            }
            // Monitoring - Komponenten recycling
            if (_CurrentComponent != null && _CurrentComponent.IsBinded)
            {
                // Skipped while no current component has been set yet.
                // It is unsubscribed only while it reports IsBinded.
                _CurrentComponent.BindingChanged -= OnBindingChanged;
            }

            // Aktuelle Komponente neu setzen
            _CurrentComponent = _PluginComponents[Id];
            // A component that is not bindable gets no subscription, so its binding changes are
            // not forwarded.
            if(_CurrentComponent.IsBindable)
            {
                _CurrentComponent.BindingChanged += OnBindingChanged;
            }

            return true;
        }
        #endregion
        #region - IOs32PlugInBase -

        /// <summary>
        /// Name des Plugins
        /// </summary>
        public string Name
        {
            get  => mName;

            set { mName = value; }
        }


        /// <summary>
        /// Aktivzustand des Plugins
        /// </summary>
        public bool IsActive
        {
            get {  return _IsActive; }

            set
            {
                // Status merken
                _IsActive = value;

                // Komponente aktivieren / deaktivieren
                if (_CurrentComponent != null)
                {
                    // Only the current component follows the flag. Components registered but not
                    // current keep their own IsActive.
                    _CurrentComponent.IsActive = value;
                }
            }
        }

        /// <summary>
        /// Zeiger zum Parent
        /// </summary>
        public OsPlugInBase Parent
        {
            get { return mParent; }

            set { mParent = value; }
        }

        /// <summary>
        /// Zeiger auf die übergeordnete Benutzerschnittstelle
        /// </summary>
        public UserControl Interface
        {
            get { return mUserControl; }

            set { mUserControl = value; }
        }

        /// <summary>
        /// Aktueller Zustand des Plugins
        /// </summary>
        public eChildState State
        {
            get { return mState; }
        }


        /// <summary>
        /// return the container reference
        /// </summary>
        public IOsPluginChild Container
        {
            get { return _Container; }

            set { _Container = value; }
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
        /// Information from the safety unit
        /// </summary>
        public object SafetyUnitInformationMessage
        {
            get { return _SafetyUnitInformation; }
        }

        /// <summary>
        /// Locking status
        /// </summary>
        public void SetToSafetyUnit(bool IsSafetyUnit)
        {
            // Save new Safety Unit status
            _IsSafetyUnit = IsSafetyUnit;

            // alle bekannten Kompoenent systematisch versorgen
            foreach(IMonitorPlugin Component in _PluginComponents.Values)
            {
                ((ISafetyUnit)Component).SetToSafetyUnit(IsSafetyUnit);
            }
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
            // The container produces no safety information, matching GiveSafetyUnitInformation
            // being false.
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
        public bool CycleUpdate()
        {
            // Nur im Monitoring
            if (_IsActive)
            {
                // Only the current component is cycled, and only while the container is active.
                if (_CurrentComponent != null)
                {
                    _CurrentComponent.CycleUpdate();
                }
            }
            return true;
        }

        /// <summary>
        /// Container Name setzen
        /// </summary>
        public void SetGroupName(string Name)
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
            _FileWrapper = Source;

            // DS230 - interface einrichten und vorbereiten
            foreach (IMonitorPlugin Component in _PluginComponents.Values)
            {
                // Only components registered at this point receive the wrapper. A component added
                // later must be given it separately.
                Component.SetFileWrapper(ref Source);
            }
            return;
        }

        /// <summary>
        /// Unit family
        /// </summary>
        public UnitFamily UnitFamily
        {
             get { return mUnitFamily; }

            set
            {
                mUnitFamily = value;

                // DS230 - interface einrichten und vorbereiten
                foreach (IMonitorPlugin Component in _PluginComponents.Values)
                {
                    // As with the file wrapper, only components already registered get the family.
                    Component.UnitFamily = value;
                }
             }
        }


        /// <summary>
        /// No variables in the container
        /// </summary>
        public Variablen Data => null;
        #endregion
        #region - Family -

        private string _FamilyName      = "";
        private string _SoftwareVersion = "";

        /// <summary>
        /// Family Names setzen
        /// </summary>
        public void SetupFamilyName(string StandardVersion, string SoftwareVersion)
        {
            // lokale Kopie
            _FamilyName         = StandardVersion;
            _SoftwareVersion    = SoftwareVersion;

            // DS230 für neue Familie vorbereiten
            foreach (IMonitorPlugin Component in _PluginComponents.Values)
            {
                // Forwarded unchanged to every registered component. The local copies are kept
                // only in this class.
                Component.SetupFamilyName(StandardVersion, SoftwareVersion);
            }
            return;
        }

        #endregion
        #region - Konstruktoren -

        /// <summary>
        /// Konstruktor
        /// </summary>
        public Os32MonitorContainerPlugin_Ds230() : base()
        {
            // The default name is the type name.
            InitData(GetType().Name);
        }

        /// <summary>
        /// Konstruktor
        /// </summary>
        public Os32MonitorContainerPlugin_Ds230(string Name) : base()
        {
            InitData(Name);
        }

        /// <summary>
        /// Lokale Initialierung
        /// </summary>
        private void InitData(string Name)
        {
            mName           = Name;
            // Starts active. Os32MonitorContainerInterface_Ds230 sets it to false right after
            // creating it.
            _IsActive       = true;
            mParent         = null;
            _FileWrapper    = null;
            mUnitFamily     = null;
            mState          = eChildState.NoState;
        }
        #endregion

        #region - IOs32XmlExchange -

        /// <summary>
        /// Release all components
        /// </summary>
        public void Clear()
        {
            ClearComponents();
        }

        /// <summary>
        /// All data in the XML format
        /// </summary>
        public XmlNode ToXml()
        {
            return null;
        }

        #endregion
        #region - IBindable: - IPluginBinderTarget - IMonitorPlugin -

        /// <summary>
        /// Return a copy of the internal data to the binder
        /// </summary>
        public object Clone()
        {
            // The binder gets the current component's data. With no current component it gets
            // null.
            if (_CurrentComponent == null)
                return null;

            return _CurrentComponent.Clone();
        }

        /// <summary>
        /// Is the binder able to bind to this type
        /// </summary>
        public bool IsBindable => true;


        /// <summary>
        /// For readout only
        /// </summary>
        private bool        _IsBinded = false;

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
                lock (_BindingChanged)
                {
                    // Passes the current component's binding changes to the single outside
                    // subscriber.
                    _BindingChanged(sender, e);
                }
        }


        /// <summary>
        /// binding allowed
        /// </summary>
        public event EventHandler<BindingChangedArgs> BindingChanged
        {
            add
            {
                // Only the first handler is stored. Further adds are ignored while one is held,
                // and IsBinded turns true with the first.
                if (_BindingChanged == null)
                {
                    _BindingChanged += value;
                    _IsBinded = true;
                }
            }

            remove
            {
                // Any remove while a handler is held sets IsBinded to false, which lets the next
                // add store a handler again.
                if (_BindingChanged != null)
                {
                    _BindingChanged -= value;
                    _IsBinded = false;
                }
            }
        }
        #endregion
    }
}
