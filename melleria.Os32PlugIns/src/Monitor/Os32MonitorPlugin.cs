using System;
using System.ComponentModel;
using System.Windows.Forms;

using melleria.Messaging;

using melleria.PlugIn;
using melleria.Os32PlugIns.Wrapper;
using melleria.Os32PlugIns.UnitInfo;


namespace melleria.Os32PlugIns.Monitor
{
	/// <summary>
	/// Plugin half of the monitor: it holds the bound variables, reads the selected one on each
	/// CycleUpdate and hands it to the Os32MonitorInterface that owns it. State mirrors IsActive:
	/// Operational when active, Idle otherwise.
	/// </summary>
	public class Os32MonitorPlugin : IMonitorPlugin, IPluginBinderTarget, IBindable, IOsPluginChild, ISafetyUnit, IOsPluginTool, ICloneable
	{
        /* **************************************************************** */
        /// <summary>
        ///  Process state information.
        ///  usage:
        ///  - prevent repeatedly call
        /// </summary>
		private eChildState mState = eChildState.Undefined;

        /// <summary>
        /// IPluginBinderTarget
        /// </summary>
        private IOsPluginChild _Container = null;

        #region Safety
        private bool _IsSafetyUnit = false;

        private SafetyUnitInformation _SafetyUnitInformation = null;
        #endregion Safety

        /* **************************************************************** */
        #region csMembers

        /// <summary>
        /// Binding data
        /// </summary>
        private Variablen _Data = new Variablen();

        /// <summary>
        /// Index into Data.Children, starting at 1, not 0. An operational CycleUpdate therefore
        /// needs at least two children, or the indexer throws.
        /// </summary>
        private int _SelectVariable = 1;

        private System.Windows.Forms.UserControl mUserControl;
		private string mName = "";
		private bool mIsActive = false;
		private OsPlugInBase mParent = null;
		private Os32FileWrapper mFileWrapper = null;
		private UnitFamily mUnitFamily = null;

        #endregion

        #region csProperties

        /// <summary>
        /// IPlugin
        /// </summary>
		public string Name
		{
			get
			{
				return mName;
			}
			set
			{
				mName = value;
			}
		}

        /// <summary>
        /// IPlugin
        /// </summary>
		public bool IsActive
		{
			get
			{
                return mIsActive;
			}
			set
			{
                // Only this setter keeps mState in step with mIsActive. CycleUpdate reads only in
                // Operational, so this is the switch that starts and stops polling.
                mIsActive = value;
				if (mIsActive)
				{
					mState = eChildState.Operational;
				}
				else
				{
                    mState = eChildState.Idle;
				}
			}
		}

        /// <summary>
        /// IPlugin
        /// </summary>
		public OsPlugInBase Parent
		{
			get
			{
				return mParent;
			}
			set
			{
				mParent = value;
			}
		}

        /// <summary>
        /// IPlugin
        /// </summary>
		public UserControl Interface
		{
			get
			{
				return mUserControl;
			}
			set
			{
				mUserControl = value;
			}
		}

        /// <summary>
        /// IOsPluginChild
        /// </summary>
		public eChildState State
		{
			get
			{
				return mState;
			}
		}
        /// <summary>
        /// IPluginBinderTarget
        /// </summary>
        public IOsPluginChild Container
        {
            get { return _Container; }
            set { _Container = value; }
        }
        #region Safety
        /// <summary>
        /// ISafetyUnit - Check wether the current module is a safety unit or not
        /// </summary>
        public bool IsSafetyUnit
        {
            get { return _IsSafetyUnit; }
        }

        /// <summary>
        /// Set or reset safety unit information of current module
        /// </summary>
        public void SetToSafetyUnit(bool IsSafetyUnit)
        {
            _IsSafetyUnit = IsSafetyUnit;
            // The cast requires Interface to hold an Os32MonitorInterface.
            // Os32MonitorInterface.InitData sets it; a plugin built on its own has null here and
            // the call throws.
            Os32MonitorInterface Interface = (Os32MonitorInterface)mUserControl;
            Interface.SetToSafetyUnit(IsSafetyUnit);
        }

        /// <summary>
        /// ISafetyUnitParent - Message to provide safety unit information from the module when setting this module to a safety unit or reset this module from the safety unit
        /// </summary>
        public object SafetyUnitInformationMessage
        {
            get { return _SafetyUnitInformation; }
        }

        /// <summary>
        /// ISafetyUnitParent
        /// </summary>
        public bool GiveSafetyUnitInformation
        {
            // This plugin never supplies safety information to a parent.
            get { return false; }
        }

        /// <summary>
        /// Update safety unit information into the current module
        /// </summary>
        public void UpdateUnitSafetyInformation(object Data)
        {
        }
        #endregion Safety

        #endregion

        /* **************************************************************** */
        #region ProtocolInterfaces

        /// <summary>
        /// IPlugin
        /// Executed after construction
        /// return value is state
        /// </summary>
        public bool Init()
		{
			// optional
			return true;
		}

		/// <summary>
        /// IOsPluginChild
        /// Performs either a polling or directly calls the control element
		/// </summary>
		public bool CycleUpdate()
		{
            // Outside Operational nothing is read and the result is still true. Only a failed read
            // returns false.
            if (mState == eChildState.Operational)
            {
                Variable Var = _Data.Children[_SelectVariable];
                // A negative Read result skips the display update, so the scale keeps its last
                // value.
                if (Var.Read() < 0)
                {
                    return false;
                }

                Os32MonitorInterface Interface = (Os32MonitorInterface)mUserControl;
                Interface.Update(Var);
            }

            return true;
		}

        public void SetGroupName(string Name)
        {
        }

        /// <summary>
        /// Provides a wrapper for read and write of the protocol at the hardware for <b> shorthand writing </ b> <br>
        /// If the value is a value, then the value is compared to the desired value <br>
        /// Is the data to N (32-Bit) then contains the corresponding value in array
        /// </summary>
        public Os32FileWrapper FileWrapper
        {
            get
            {
                return mFileWrapper;
            }
        }

        /// <summary>
        /// IOsPluginChild
        /// </summary>
        public void SetFileWrapper(ref Os32FileWrapper Source)
        {
            mFileWrapper = Source;
            // The same wrapper goes to Data so the variables read through it. Set it before the
            // first operational cycle.
            _Data.SetFileWrapper(ref Source);
        }

        /// <summary>
        /// IOsPluginChild
        /// </summary>
        public UnitFamily UnitFamily
        {
            get
            {
                return mUnitFamily;
            }
            set
            {
                mUnitFamily = value;
            }
        }

        #endregion ProtocolInterfaces

        /* **************************************************************** */
        #region csInterface

        /// <summary>
        /// Interface to binding data
        /// </summary>
        public Variablen Data
		{
			get
			{
				return _Data;
			}
		}

        /// <summary>
        /// Remove all data
        /// </summary>
        public void Clear()
        {
            _Data.Children.Clear();
        }

        #endregion

        /* **************************************************************** */
        /* **************************************************************** */
        /* **************************************************************** */
        public Os32MonitorPlugin()
        {
            InitData(GetType().Name);
        }

        public Os32MonitorPlugin(string Name)
        {
            InitData(Name);
        }

        private void InitData(string Name)
        {
            // Fields are written directly, not through IsActive. A new plugin is inactive and
            // Idle, and CycleUpdate reads nothing until IsActive is set to true.
            mState = eChildState.Initialize;

            mName = Name;
            mIsActive = false;
            mParent = null;
            mFileWrapper = null;
            mUnitFamily = null;

            mState = eChildState.Idle;

            return;
        }

        public void SetupFamilyName(string StandardVersion, string SoftwareVersion)
        {
            // Only StandardVersion decides the family. The interface keys the scale on its first
            // five characters.
            Os32MonitorInterface UserControl = (Os32MonitorInterface)mUserControl;
            UserControl.SetupFamilyName(StandardVersion);
        }

        #region ICloneable Member 
        public object Clone()
        {
            // Returns the clone of Data, not a plugin, so callers must cast the result to
            // Variablen.
            return _Data.Clone();
        }
        #endregion

        /// <summary>
        /// IMonitorPlugin: 
        /// </summary>
        public int SelectVariable
        {
            get
            {
                return _SelectVariable;
            }
            set
            {
                // Values outside 0..Count-1 are ignored and the previous index stays. With no
                // children, every assignment is ignored.
                if (value < 0)
                {
                }
                else if (value >= _Data.Children.Count)
                {
                }
                else
                {
                    _SelectVariable = value;
                }

                return;
            }
        }

        #region csBindingInterface

        /// <summary>
        /// Can provide the plugin a binding by . _Children. to any element
        /// </summary>
        public bool IsBindable
        {
            get { return false; }
        }

        /// <summary>
        /// True, if Binding has create
        /// </summary>
        public bool IsBinded
        {
            get { return _IsBinded; }
        }

        private bool _IsBinded = false;

        private event EventHandler<BindingChangedArgs> _BindingChanged = null;

        private void OnBindingChanged(object sender, BindingChangedArgs e)
        {
            if (_BindingChanged != null)
            {
                _BindingChanged(sender, e);
            }
        }

        public event EventHandler<BindingChangedArgs> BindingChanged
        {
            // Adding or removing a handler only resets IsBinded to false.
            add { _IsBinded = false; }
            remove { _IsBinded = false; }
        }

        #endregion csBindingInterface
    }
}
