/*
 * Presents a group of child monitor plug-ins, kept by name, as one monitor plug-in, with one child
 * marked as the current one. Settings pushed in from outside are stored here and handed to every
 * child registered at that moment: the file wrapper, unit family, family and software version, and
 * the safety-unit flag. Activation, cycle updates and Clone reach only the current child. A child
 * must be added with AddComponent before StartComponent can select it, and binding changes raised
 * by the current child are raised again through this object's own BindingChanged event.
 */
using System;
using System.Collections.Generic;


using melleria.PlugIn;
using melleria.Os32PlugIns.UnitInfo;
using melleria.Os32PlugIns.Wrapper;

namespace melleria.Os32PlugIns.Monitor
{
    public class Os32MonitorMasterContainerPlugin : IMonitorPlugin
    {
        private bool _IsActive = false;

        /// <summary>
        /// Children keyed by the Name they had when added, so renaming a child later does not move
        /// its entry.
        /// </summary>
        private Dictionary<string, IMonitorPlugin> _PluginComponents = new Dictionary<string, IMonitorPlugin>();
        /// <summary>
        /// Null until a child is added as current or started; IsActive, CycleUpdate and Clone then
        /// go to it alone.
        /// </summary>
        private IMonitorPlugin _CurrentComponent = null;
        private Os32FileWrapper _FileWrapper = null;
        private UnitFamily _UnitFamily = null;
        private string _FamilyName = "";
        private string _SoftwareVersion = "";
        private bool _IsBinded = false;
        private event EventHandler<BindingChangedArgs> _BindingChanged = null;
        private IOsPluginChild _Container = null;
        private eChildState mState;
        private bool _IsSafetyUnit = false;
        private SafetyUnitInformationMessage _SafetyUnitInformation = null;
        private string _Name = "Os32MonitorMasterContainerPlugin";
        private OsPlugInBase _Parent = null;

        System.Windows.Forms.UserControl _UserControl = null;

        public Os32MonitorMasterContainerPlugin()
        { }

        /// <summary>
        /// Returns false for null or for a name already present, and the existing entry stays.
        /// Settings stored earlier are not replayed, so a child added after SetFileWrapper or
        /// SetupFamilyName only gets values from later calls. With IsCurrent the child replaces the
        /// current one and its BindingChanged is forwarded, whatever its IsBindable says.
        /// </summary>
        public bool AddComponent(IMonitorPlugin NewComponent, bool IsCurrent)
        {
            if(NewComponent == null) return false;

            string LocalName = NewComponent.Name;

            if(_PluginComponents.ContainsKey(LocalName))
            {
                return false;
            }

            // The child's Container points back here.
            NewComponent.Container = this;
            _PluginComponents.Add(LocalName, NewComponent);

            if(IsCurrent)
            {
                _CurrentComponent = NewComponent;
                _CurrentComponent.BindingChanged += new EventHandler<BindingChangedArgs>(OnBindingChanged);
            }

            return true;
        }

        /// <summary>
        /// Every child is switched off before the list is emptied; _CurrentComponent keeps its
        /// reference.
        /// </summary>
        private void ClearComponents()
        {
            foreach(IMonitorPlugin item in _PluginComponents.Values)
            {
                item.IsActive = false;
            }

            _PluginComponents.Clear();
        }

        /// <summary>
        /// Looks up by the argument's Name, so the entry stored under that name becomes current,
        /// not necessarily the instance passed in. Component must not be null. An unknown name
        /// returns false and leaves the current child unchanged.
        /// </summary>
        public bool StartComponent(IMonitorPlugin Component)
        {
            string LocalName = Component.Name;
            if(!_PluginComponents.ContainsKey(LocalName))
            {
                return false;
            }

            if(_CurrentComponent != null && _CurrentComponent.IsBinded)
            {
                // A new delegate for the same method and target compares equal, so this removes
                // the handler attached earlier.
                _CurrentComponent.BindingChanged -= new EventHandler<BindingChangedArgs>(OnBindingChanged);
            }

            _CurrentComponent = _PluginComponents[LocalName];
            // Only bindable children get their binding changes forwarded.
            if(_CurrentComponent.IsBindable)
            {
                _CurrentComponent.BindingChanged += new EventHandler<BindingChangedArgs>(OnBindingChanged);
            }

            return true;
        }

        public Os32FileWrapper FileWrapper
        {
            get
            {
                return _FileWrapper;
            }
        }

        /// <summary>
        /// Each child receives the same wrapper reference that is stored here.
        /// </summary>
        public void SetFileWrapper(ref Os32FileWrapper Source)
        {
            _FileWrapper = Source;
            foreach(IMonitorPlugin item in _PluginComponents.Values)
            {
                item.SetFileWrapper(ref Source);
            }
        }

        public UnitFamily UnitFamily
        {
            get
            {
                return _UnitFamily;
            }
            set
            {
                _UnitFamily = value;
                foreach(IMonitorPlugin item in _PluginComponents.Values)
                {
                    item.UnitFamily = value;
                }
            }
        }

        public Variablen Data
        {
            get
            {
                // Data is always null.
                return null;
            }
        }

        public void SetupFamilyName(string StandardVersion, string SoftwareVersion)
        {
            // The standard version is what is stored as the family name.
            _FamilyName = StandardVersion;
            _SoftwareVersion = SoftwareVersion;

            foreach(IMonitorPlugin item in _PluginComponents.Values) item.SetupFamilyName(StandardVersion, SoftwareVersion);
        }

        public bool IsBindable
        {
            get
            {
                return true;
            }
        }

        public bool IsBinded
        {
            get
            {
                return _IsBinded;
            }
        }

        /// <summary>
        /// Passes the child's sender through, so listeners see the child that raised the change,
        /// not this container.
        /// </summary>
        private void OnBindingChanged(Object sender, BindingChangedArgs e)
        {
            if(_BindingChanged != null) lock(_BindingChanged) _BindingChanged(sender, e);
        }

        /// <summary>
        /// Add stores a handler only while none is held, so a second subscriber is ignored and
        /// IsBinded becomes true on the first. Remove clears IsBinded whenever a handler is held.
        /// </summary>
        public event EventHandler<BindingChangedArgs> BindingChanged
        {
            add
            {
                if(_BindingChanged == null)
                {
                    _BindingChanged += value;
                    _IsBinded = true;
                }
            }
            remove
            {
                if(_BindingChanged != null)
                {
                    _BindingChanged -= value;
                    _IsBinded = false;
                }
            }
        }

        public IOsPluginChild Container
        {
            get
            {
                return _Container;
            }
            set
            {
                _Container = value;
            }
        }

        public bool IsActive
        {
            get
            {
                return _IsActive;
            }
            // Only the current child is switched with this flag; the other children keep their
            // own.
            set
            {
                _IsActive = value;
                if(_CurrentComponent != null) _CurrentComponent.IsActive = value;
            }
        }

        public eChildState State
        {
            get
            {
                return mState;
            }
        }
        public bool Init()
        {
            return true;
        }

        /// <summary>
        /// Returns true without calling any child when inactive or when no child is current;
        /// otherwise returns the current child's result.
        /// </summary>
        public bool CycleUpdate()
        {
            if(_IsActive)
            {
                if(_CurrentComponent != null) return _CurrentComponent.CycleUpdate();
            }
            return true;
        }

        public void Clear()
        {
        }

        public bool IsSafetyUnit
        {
            get
            {
                return _IsSafetyUnit;
            }
        }
        public object SafetyUnitInformationMessage
        {
            get
            {
                return _SafetyUnitInformation;
            }
        }

        /// <summary>
        /// The flag is stored and passed on to every registered child.
        /// </summary>
        public void SetToSafetyUnit(bool IsSafetyUnit)
        {
            _IsSafetyUnit = IsSafetyUnit;
            foreach(IMonitorPlugin item in _PluginComponents.Values) item.SetToSafetyUnit(IsSafetyUnit);
        }

        public bool GiveSafetyUnitInformation
        {
            get
            {
                // Always false; UpdateUnitSafetyInformation below ignores its argument.
                return false;
            }
        }

        public void UpdateUnitSafetyInformation(Object Data)
        {
		}

        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                _Name = value;
            }
        }

        public OsPlugInBase Parent
        {
            get
            {
                return _Parent;
            }
            set
            {
                _Parent = value;
            }
        }

        public System.Windows.Forms.UserControl Interface
        {
            get
            {
                return _UserControl;
            }
            set
            {
                _UserControl = value;
            }
        }

        /// <summary>
        /// Returns null when no child is current; otherwise returns the current child's own Clone
        /// result.
        /// </summary>
        public Object Clone()
        {
            if(_CurrentComponent == null) return null;
            return _CurrentComponent.Clone();
        }

        public void SetGroupName(string Name)
        {
        }
    }
}
