/*
 * Groups monitor plugins behind one IMonitorPlugin front. Components are kept in a dictionary
 * keyed by Name, and one of them at a time is the current component. Safety-unit state and
 * information, group name, file wrapper, unit family and family name are passed to each registered
 * component. Activity, cycle updates and cloning go only to the current one. AddComponent with
 * IsCurrent, or StartComponent, picks that component and hooks its BindingChanged event to
 * OnBindingChanged, which relays the change to the container's own single subscriber.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

using melleria.PlugIn;
using melleria.Os32PlugIns.Wrapper;
using melleria.Os32PlugIns.UnitInfo;

namespace melleria.Os32PlugIns.Monitor
{
    public  class Os32MonitorContainerPlugin : IMonitorPlugin
    {
        public OsMonitorUnitFamilyList OsMonitorUnitFamilyList
        {
            get { return mOsMonitorUnitFamilyList; }
        }

        /// <summary>
        /// Registers a component under its Name and makes this container its Container. Returns
        /// false for null, or for a name already present, and leaves the existing entry in place.
        /// With IsCurrent true it also becomes the current component and its BindingChanged is
        /// hooked. File wrapper, unit family or names set earlier on the container are not passed
        /// to it here.
        /// </summary>
        public bool AddComponent(IMonitorPlugin NewComponent, bool IsCurrent = false)
        {
            if (NewComponent == null) return false;

            string Name = NewComponent.Name ;
            if (mPluginComponents.ContainsKey(Name)) return false;
            NewComponent.Container = this;

            mPluginComponents.Add(Name, NewComponent);
            
            if (IsCurrent)
            {
                mCurrentComponent = NewComponent;
                mCurrentComponent.BindingChanged += new EventHandler<BindingChangedArgs>(OnBindingChanged);
            }

            return true;
        }

        /// <summary>
        /// Makes the instance stored under Component's Name current, so the registered object is
        /// used even if a different object with that name is passed. An unknown name returns false
        /// and leaves the current component unchanged.
        /// </summary>
        public bool StartComponent(IMonitorPlugin Component)
        {
            string Name = Component.Name;
            if (!mPluginComponents.ContainsKey(Name)) return false;

            // The old component is unhooked only when it reports IsBinded. Removing with a fresh
            // delegate works because delegates with the same target and method compare equal.
            if (mCurrentComponent != null && mCurrentComponent.IsBinded)
                mCurrentComponent.BindingChanged -= new EventHandler<BindingChangedArgs>(OnBindingChanged);

            mCurrentComponent = mPluginComponents[Name];
            // The new component is hooked only if it is bindable. For the DS230BG plugin the add
            // accessor raises BindingChanged at once, so the container's own subscriber, if any,
            // hears of the binding immediately.
            if (mCurrentComponent.IsBindable)
                mCurrentComponent.BindingChanged += new EventHandler<BindingChangedArgs>(OnBindingChanged);

            return true;
        }

        public string Name
        {
            get
            {
                return this.mName;
            }
            set
            {
                this.mName = value;
            }
        }

        public bool IsActive
        {
            get
            {
                return this.mIsActive;
            }
            set
            {
                // Only the current component follows the container's activity; other registered
                // components keep their own IsActive.
                mIsActive = value;
                if(mCurrentComponent != null)
                    mCurrentComponent.IsActive = value;
            }
        }

        public OsPlugInBase Parent
        {
            get
            {
                return this.mParent;
            }
            set
            {
                this.mParent = value;
            }
        }

        public UserControl Interface
        {
            get
            {
                return this.mUserControl;
            }
            set
            {
                // The cast throws InvalidCastException for any control that is not an
                // Os32MonitorContainerInterface; null is accepted.
                this.mUserControl = (Os32MonitorContainerInterface)value;
            }
        }

        public PlugIn.eChildState State
        {
            get
            {
                return this.mState;
            }
        }

        public IOsPluginChild Container
        {
            get 
            {
                return this.mContainer;
            }
            set
            {
                this.mContainer = value;
            }
        }

        #region Safety Unit Interface

        public bool IsSafetyUnit
        {
            get { return this.mIsSafetyUnit; }
        }

        public object SafetyUnitInformationMessage
        {
            get { return this.mSafetyUnitInformation; }
        }

        public void SetToSafetyUnit(bool IsSafetyUnit)
        {
            this.mIsSafetyUnit = IsSafetyUnit;

            foreach (IMonitorPlugin Item in mPluginComponents.Values )
            {
                Item.SetToSafetyUnit(IsSafetyUnit);
            }
        }

        public bool GiveSafetyUnitInformation
        {
            get { return false; }
        }

        /// <summary>
        /// Forwards only objects whose runtime type has the simple name
        /// SafetyUnitInformationMessage. The namespace is not compared, and null or other types are
        /// ignored.
        /// </summary>
        public void UpdateUnitSafetyInformation(object Data)
        {
            if (Data == null) return;

            string Name = Data.GetType().Name; 

            if(!Name.Equals("SafetyUnitInformationMessage") ) return;

            foreach (IMonitorPlugin Item in mPluginComponents.Values)
            {
                Item.UpdateUnitSafetyInformation(Data);
            }
        }
        #endregion

        public bool Init()
        {
            return true;
        }

        /// <summary>
        /// Runs only the current component's cycle, and only while the container is active. The
        /// component's result is ignored and true is always returned.
        /// </summary>
        public bool CycleUpdate()
        {
            if (this.mIsActive)
            {
                if (mCurrentComponent != null)
                    mCurrentComponent.CycleUpdate();
            }
            return true;
        }

        public void SetGroupName(string Name)
        {
            foreach (IMonitorPlugin item in mPluginComponents.Values)
            {
                item.SetGroupName(Name);
            }
        }
        #region SetFileWrapper
        public melleria.Os32PlugIns.Wrapper.Os32FileWrapper FileWrapper
        {
            get { return mFileWrapper; }
        }

        /// <summary>
        /// Keeps the wrapper, hands it to the unit family list, then to each component registered
        /// at this moment.
        /// </summary>
        public void SetFileWrapper(ref melleria.Os32PlugIns.Wrapper.Os32FileWrapper Source)
        {
            this.mFileWrapper = Source;
            this.mOsMonitorUnitFamilyList.SetFileWrapper(ref Source);

            foreach (IMonitorPlugin item in mPluginComponents.Values)
            {
                item.SetFileWrapper(ref Source);
            }
        }
        #endregion

        #region UnitFamiliy
        public UnitFamily UnitFamily
        {
            get
            {
                return this.mUnitFamily;
            }
            set
            {
                // Sets the family on each component registered now; components added later do not
                // get it from the container.
                this.mUnitFamily = value;

                foreach (IMonitorPlugin item in mPluginComponents.Values)
                {
                    item.UnitFamily = value;
                }
            }
        }
        #endregion



        #region Data
        public Variablen Data
        {
            get { return null; }
        }

        #endregion

        #region Vars
        private OsMonitorUnitFamilyList mOsMonitorUnitFamilyList = new OsMonitorUnitFamilyList();
        private Dictionary<string, IMonitorPlugin> mPluginComponents = new Dictionary<string,IMonitorPlugin>();
        private IMonitorPlugin mCurrentComponent = null;

        private string mName;
        private bool mIsActive;
        private OsPlugInBase mParent;
        private Os32MonitorContainerInterface mUserControl = null  ;
        private IOsPluginChild mContainer = null;

        private melleria.PlugIn.eChildState mState;

        private bool mIsSafetyUnit = false;
        private SafetyUnitInformationMessage mSafetyUnitInformation = null;
        private Os32FileWrapper mFileWrapper;
        private UnitFamily mUnitFamily;

        private string       mFamilyName = "";
        private string       mSoftwareVersion = "";

        #endregion

        #region Construktors
        public Os32MonitorContainerPlugin()
        {
            InitData(this.GetType().Name, null);
        }

        public Os32MonitorContainerPlugin(OsMonitorUnitFamilyList OsMonitorUnitFamilyList)
        {
            InitData(this.GetType().Name, OsMonitorUnitFamilyList );
        }

        public Os32MonitorContainerPlugin(string Name)
        {
            InitData(Name, null);
        }

        void InitData(string Name, OsMonitorUnitFamilyList  OsMonitorUnitFamilyList )
        {
            this.mName = Name;
            this.mIsActive = true;
            this.mParent = null;
            this.mFileWrapper = null;
            this.mUnitFamily = null;
            
            this.mState = PlugIn.eChildState.None;
        }
        #endregion

        #region Clear
        public void Clear()
        {
            ClearComponents();
        }

        /// <summary>
        /// Each component is deactivated before the entries are dropped. A DS230BG plugin thereby
        /// falls to Absent and stops its cycle work.
        /// </summary>
        private void ClearComponents()
        {
            foreach (IMonitorPlugin item in mPluginComponents.Values)
            {
                item.IsActive = false;
            }
            mPluginComponents.Clear();
        }

        #endregion

        #region SetupFamilyName
        /// <summary>
        /// Stores both strings and passes them to each registered component.
        /// </summary>
        public void SetupFamilyName(string StandardVersion, string SoftwareVersion)
        {
            this.mFamilyName = StandardVersion;
            this.mSoftwareVersion = SoftwareVersion;

            foreach (IMonitorPlugin item in mPluginComponents.Values)
            {
               item.SetupFamilyName(StandardVersion, SoftwareVersion);
            }

        }
        #endregion
        #region ToXml
        public XmlNode ToXml()
        {
            return null;
        }
        #endregion

        #region Cloning & Binding

        /// <summary>
        /// Returns the current component's clone, not a copy of the container; for the DS230BG
        /// plugin that is a clone of its variable data. Returns null when no component is current.
        /// </summary>
        public object Clone()
        {
            if(mCurrentComponent == null) return null;

            return ((ICloneable)mCurrentComponent).Clone();
        }

        public bool IsBindable
        {
            get { return true; }
        }

        private bool mIsBinded = false;

        public bool IsBinded
        {
            get { return mIsBinded; }
        }

        private event EventHandler<BindingChangedArgs> BindingChangedEvent = null;

        /// <summary>
        /// Relays a component's binding change with the component, not the container, as sender.
        /// The lock is taken on the delegate instance held at that moment.
        /// </summary>
        private void OnBindingChanged(object sender, BindingChangedArgs e)
        {
            if (BindingChangedEvent != null)
            lock(BindingChangedEvent)
            {
                BindingChangedEvent(sender, e);
            }
        }

        /// <summary>
        /// Holds at most one handler, so an add while one is attached is ignored. Remove clears
        /// IsBinded whenever any handler is attached, whichever delegate is passed.
        /// </summary>
        public event EventHandler<BindingChangedArgs> BindingChanged
        {
            add
            {
                if (BindingChangedEvent == null)
                {
                    BindingChangedEvent += value;
                    this.mIsBinded = true;
                }
            }
            remove
            {
                if (BindingChangedEvent != null)
                {
                    BindingChangedEvent -= value;
                    this.mIsBinded = false;
                }
            }
        }
        #endregion
    }
}
