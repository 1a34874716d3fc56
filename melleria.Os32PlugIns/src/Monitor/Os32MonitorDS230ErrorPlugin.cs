using melleria.Os32PlugIns.UnitInfo;
using melleria.Os32PlugIns.Wrapper;
using melleria.PlugIn;
using melleria.protocol;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace melleria.Os32PlugIns.Monitor
{
    public class Os32MonitorDS230ErrorPlugin : IMonitorPlugin, IPluginBinderTarget
    {
        /*                                                                                          */
        /*                                                                                          */
        /*----------------------------------- Section for Interface ------------------------------*/
        /*                                                                                          */
        /*                                                                                          */
        #region Section for Interface

        int _SelectVariableSelftestError = 1;
        int _MLOSelftestError = 0;
        int _SelectVariableMLOError = 2;
        int _MLOError = 0;

        private string mName;
        private bool mIsActive;
        private OsPlugInBase mParent;
        private UserControl mUserControl;
        eChildState mState = eChildState.IsNotAvailable;
        private Os32FileWrapper mFileWrapper;
        private UnitFamily mUnitFamily;

        /// <summary>
        /// Returns the name of the plugin
        /// </summary>
        public string Name { get => mName; set => mName = value; }

        /// <summary>
        /// Returns if the plugin is active
        /// </summary>
        public bool IsActive { get => mIsActive; 
            set { mIsActive = value;
                if (mIsActive) mState = eChildState.IsExecuting;
                else mState = eChildState.IsInactive;
            } 
        }

        /// <summary>
        /// Returns the partent container
        /// </summary>
        public OsPlugInBase Parent { get => mParent; set => mParent = value; }

        /// <summary>
        /// Returns the Os32 interface
        /// </summary>
        public UserControl Interface { get => mUserControl; set => mUserControl = value; }
        
        /// <summary>
        /// Returns the State of the Children
        /// </summary>
        public eChildState State => mState;

        /// <summary>
        /// returns the container
        /// </summary>
        public IOsPluginChild Container { get => _Container; set => this._Container = value; }
        IOsPluginChild _Container = null;

        /// <summary>
        /// returns the state of the safety unit
        /// </summary>
        public bool IsSafetyUnit { get => _IsSafetyUnit; }
        bool _IsSafetyUnit = false;

        /// <summary>
        /// sets the unit to the state of a safetyunit
        /// </summary>
        /// <param name="IsSafetyUnit"></param>
        public void SetToSafetyUnit(bool IsSafetyUnit)
        {
            this._IsSafetyUnit = IsSafetyUnit;
            // The cast throws if no control or a different control type has been assigned;
            // SetGroupName checks for null first, but this method does not.
            var Interface = ((Os32MonitorDS230ErrorInterface)this.mUserControl);
            Interface.SetToSafetyUnit(IsSafetyUnit);
        }

        SafetyUnitInformation _SafetyUnitInformation = null;
        public object SafetyUnitInformationMessage => _SafetyUnitInformation;
        public bool GiveSafetyUnitInformation => false;

        /// <summary>
        /// updates the state of the safetyunit
        /// </summary>
        /// <param name="Data"></param>
        public void UpdateUnitSafetyInformation(object Data)
        {
            if (Data == null)
                return;

            // Matching is done on the short type name, so another type named SafetyUnitInformation
            // in a different namespace would also pass and then fail the cast.
            string State = Data.GetType().Name;

            //                     -------- start:  update the connection state ---------
            if (State.Equals(nameof(SafetyUnitInformation)))
            {
                SafetyUnitInformation NewState = (SafetyUnitInformation)Data;
                var Status = NewState.Information.State;

                switch (Status)
                {
                    case eSafetyUnitStates.StateProgramming:
                        break;

                    default:
                        break;
                }
                //                     -------- end:   update the connection state ---------
                return;
            }
        }

        /// <summary>
        /// Initialises the child
        /// </summary>
        /// <returns></returns>
        public bool Init()
            => true;

        /// <summary>
        /// used to update the data in the user interface
        /// for os32 the refresh cycle time is managed
        /// in the Os32Plugin. This method is called every 50 milliseconds
        /// </summary>
        public bool CycleUpdate()
        {
            // Nothing is read unless the plugin is executing; setting IsActive to true is the only
            // shown way to reach that state.
            if (mState == eChildState.IsExecuting)
            { 
                // Children[1] must be the self-test variable and Children[2] the output error
                // variable; after Clear() these indexes fail until the variables are added again.
                Variable VariableTemp = _Data.Children[_SelectVariableSelftestError];

                // A negative Read() result means the read failed; the cycle stops before any
                // monitor is updated, so the stored values keep their last good state.
                if (VariableTemp.Read() < 0)
                    return false;

                this._MLOSelftestError = VariableTemp.Value;

                // The output error variable is only read after the self-test read succeeded, so a
                // failed first read skips both values in that cycle.
                VariableTemp = _Data.Children[_SelectVariableMLOError];
                if (VariableTemp.Read() < 0)
                    return false;

                this._MLOError = VariableTemp.Value;

                // Only an OsMonitorUnitSafety family member receives the two values; any other
                // current member leaves its error lists untouched, but the cycle still reports
                // success.
                if (_Os100MonitorFamily.Current is OsMonitorUnitSafety)
                {
                    OsMonitorUnitSafety Unit = (OsMonitorUnitSafety)_Os100MonitorFamily.Current;

                    // The order is fixed: error list entry 0 takes the self-test value and entry 1
                    // takes the output error value, so both lists need at least two entries.
                    Unit.MonitorError.ErrorList[0].Update(this._MLOSelftestError);
                    Unit.MonitorError.ErrorList[1].Update(this._MLOError);
                }
            }
            return true;
        }
         
        /// <summary>
        /// This member sets the name for the logical organizing of the user interface , group name
        /// </summary>
        /// <param name="Name"></param>
        public void SetGroupName(string Name)
        {
            if (this.mUserControl == null)
                return;

            var Interface = ((Os32MonitorDS230ErrorInterface)this.mUserControl);
            Interface.SetGroupName(Name);
        }

        /// <summary>
        /// returns the reference to the wrapper
        /// </summary>
        public Os32FileWrapper FileWrapper => mFileWrapper;

        /// <summary>
        /// This member sets the referenz to the file Wrapper
        /// </summary>
        /// <param name="Source"></param>
        public void SetFileWrapper(ref Os32FileWrapper Source)
        {
            mFileWrapper = Source;
            _Data.SetFileWrapper(ref Source);
            _OsMonitorUnitFamilyList.SetFileWrapper(ref Source);

            // The active family is set in the constructor, so this check only matters if that
            // lookup returned null.
            if(_Os100MonitorFamily != null)
                _Os100MonitorFamily.SetFileWrapper(ref Source);
        }

        /// <summary>
        /// Unit Family information of current plug in
        /// </summary>
        public UnitFamily UnitFamily { get => mUnitFamily; set => mUnitFamily = value; }

        #endregion Section for Interface

        /*                                                                                          */
        /*                                                                                          */
        /*-------------------- Section for user data of the plugIn --------------------------------*/
        /*                                                                                          */
        /*                                                                                          */

        #region section for the user data of the safety state information of comparator

        /// <summary>
        /// Returns the Variables container of the plugin
        /// </summary>
        public Variablen Data => _Data;
        Variablen _Data = new Variablen();


        /// <summary>
        /// Clears all the children of the plugin
        /// </summary>
        public void Clear()
        {
            this._Data.Children.Clear();
        }

        /// <summary>
        /// returns access to the monitor unit family
        /// </summary>
        public OsMonitorUnitFamilyList OsMonitorUnitFamilyList => _OsMonitorUnitFamilyList;

        /// <summary>
        /// returns access to the monitor unit belongs to the Ds230 safety unit
        /// </summary>
        public OsMonitorUnitFamily Os100MonitorFamily => _Os100MonitorFamily;

        OsMonitorUnitFamilyList _OsMonitorUnitFamilyList = new OsMonitorUnitFamilyList();
        OsMonitorUnitFamily _Os100MonitorDs230Family = null;
        OsMonitorUnitFamily _Os100MonitorDs250Family = null;
        OsMonitorUnitFamily _Os100MonitorFamily = null;
        
        void InitOs100MonitorDs230Family()
        {
            // Until a data file is loaded, both families and the active family point to the same
            // "SAFETYSTANDARD" entry.
            _OsMonitorUnitFamilyList.SetCurrent("SAFETYSTANDARD");
            _Os100MonitorDs230Family = _OsMonitorUnitFamilyList.Current;
            _Os100MonitorDs250Family = _Os100MonitorDs230Family;
            _Os100MonitorFamily = _Os100MonitorDs230Family;
        }

        #endregion section for the user data of the safety state information of comparator

        public Os32MonitorDS230ErrorPlugin()
        {
            InitData(this.GetType().Name);
        }

        public Os32MonitorDS230ErrorPlugin(string Name)
        {
            InitData(Name);
        }
       
        void InitData(string Name)
        {
            // The state ends as inactive, as IsActive does, so CycleUpdate does nothing until
            // IsActive is set to true.
            this.mState = eChildState.IsLoading;
            this.mName = Name;
            this.mIsActive = false;
            this.mParent = null;
            this.mFileWrapper = null;
            this.mUnitFamily = null;
            this.mState = eChildState.IsInactive;
            InitOs100MonitorDs230Family();
            InitValueBinders();
        }

        public void SetupFamilyName(string StandardVersion, string SoftwareVersion)
        {
            // Any standard version containing "DS250", in any case, selects the DS250 family;
            // every other string, including an empty one, selects DS230. A null string throws.
            if (StandardVersion.ToUpper().Contains("DS250"))
            {
                _Os100MonitorFamily = _Os100MonitorDs250Family;
            }
            else
            {
                _Os100MonitorFamily = _Os100MonitorDs230Family;
            }

            // The software version picks the member inside the chosen family, so the family has to
            // be switched before this call.
            _Os100MonitorFamily.SetCurrent(SoftwareVersion);
            // The user control must already be set to an Os32MonitorDS230ErrorInterface; a null or
            // different control makes this throw.
            var Interface = ((Os32MonitorDS230ErrorInterface)this.mUserControl);
            Interface.SetupFamilyName(SoftwareVersion);
        }

        #region IParameterBinderTarget Member

        public object Clone()
        {
            // Only the variable container is cloned, not the plugin or its family selection.
            return this._Data.Clone();
        }

        public bool CanBind => false;

        public Dictionary<string, IParameterBinderTarget> ValueBinders => null;
        
        void InitValueBinders()
        {

        }

        public bool IsBindable => false;

        bool _IsBinded = false;
        public bool IsBinded => this._IsBinded;

        void OnBindingChanged(object sender, BindingChangedArgs e)
        {

        }

        event EventHandler<BindingChangedArgs> _BindingChanged = null;
        public event EventHandler<BindingChangedArgs> BindingChanged
        {
            // Handlers are silently dropped, so subscribing to this event never gets any calls.
            add { }
            remove { }
        }
        #endregion     

        #region Save and load methods
        FileInfo _FileInfo = null;
        public FileInfo FileInfo => _FileInfo;
        XmlDocument _xmlDoc = new XmlDocument();

        /// <summary>
        /// This member loads ds230 monitor unit information
        /// </summary>
        /// <param name="DataFile"></param>
        /// <returns></returns>
        public bool Load(FileInfo DataFile)
        {
            _FileInfo = DataFile;

            // With no data file, both families fall back to the built-in "SAFETYSTANDARD" entry,
            // and the caller still gets false.
            if (_FileInfo == null || !_FileInfo.Exists)
            {
                _Os100MonitorDs230Family = _OsMonitorUnitFamilyList["SAFETYSTANDARD"];
                _Os100MonitorDs250Family = _OsMonitorUnitFamilyList["SAFETYSTANDARD"];
                _Os100MonitorFamily = _Os100MonitorDs230Family;

                // default
                return false;
            }

            try
            {
                // Any failure after this point returns false without resetting the family fields,
                // so they keep whatever they held before.
                if (!_OsMonitorUnitFamilyList.Load(DataFile))
                    return false;

                // Both "DS230" and "DS250" must exist in the file; if either one is missing, no
                // family is taken from it.
                if (!_OsMonitorUnitFamilyList.Exist("DS230"))
                    return false;

                if (!_OsMonitorUnitFamilyList.Exist("DS250"))
                    return false;

                _Os100MonitorDs230Family = _OsMonitorUnitFamilyList["DS230"];
                _Os100MonitorDs250Family = _OsMonitorUnitFamilyList["DS250"];
                // After a successful load the active family is always reset to DS230 until
                // SetupFamilyName picks another one.
                _Os100MonitorFamily = _Os100MonitorDs230Family;

                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion
    }
}
