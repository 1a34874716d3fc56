using System;
using System.Windows.Forms;

using melleria.PlugIn;
using melleria.Os32PlugIns.Wrapper;
using melleria.Os32PlugIns.UnitInfo;

namespace melleria.Os32PlugIns.Monitor
{
    /// <summary>
    /// The frequency check of a DS230: reads the frequencies of sensor 1 and 2 (variables 4 and 5,
    /// codes ":4" and ":5", in 0.01 Hz) each cycle and shows them with their results
    /// r_i = f_i * m_i / d_i and the ratio (r_1 - r_2) / r_2 in percent. Nothing sets the
    /// multipliers and divisors, so they stay 1, as the view shows them.
    /// </summary>
    public class Os32MonitorDS230FrequencyPlugin : IMonitorPlugin
    {
        #region Vars
        private eChildState mState = eChildState.Absent;
        private string mName = "";
        private bool mIsActive = false;
        private OsPlugInBase mParent = null;
        private UserControl mUserControl = null;
        private IOsPluginChild mContainer = null;
        private bool mIsSafetyUnit = false;
        private SafetyUnitInformation mSafetyUnitInformation = null;
        private UnitFamily mUnitFamily = null;

        private Variablen mData = new Variablen();
        private int mSelectVariableFrequency1 = 4;
        private int mSelectVariableFrequency2 = 5;
        #endregion

        public Os32MonitorDS230FrequencyPlugin()
        {
            mName = GetType().Name;
        }

        public string Name { get { return mName; } set { mName = value; } }

        /// <summary>
        /// Active: Ready, polled by CycleUpdate; inactive: Absent.
        /// </summary>
        public bool IsActive
        {
            get { return mIsActive; }
            set
            {
                mIsActive = value;
                mState = value ? eChildState.Ready : eChildState.Absent;
            }
        }

        public OsPlugInBase Parent { get { return mParent; } set { mParent = value; } }

        public UserControl Interface { get { return mUserControl; } set { mUserControl = value; } }

        public eChildState State { get { return mState; } }

        public IOsPluginChild Container { get { return mContainer; } set { mContainer = value; } }

        public UnitFamily UnitFamily { get { return mUnitFamily; } set { mUnitFamily = value; } }

        public Variablen Data { get { return mData; } }

        public void SetFileWrapper(ref Os32FileWrapper Source)
        {
            mData.SetFileWrapper(ref Source);
        }

        public bool Init()
        {
            return true;
        }

        /// <summary>
        /// A failed read ends the cycle with false and the view keeps its values.
        /// </summary>
        public bool CycleUpdate()
        {
            if (mState != eChildState.Ready) return true;

            Variable Frequency1 = mData.Children[mSelectVariableFrequency1];
            if (Frequency1.Read() < 0) return false;
            Variable Frequency2 = mData.Children[mSelectVariableFrequency2];
            if (Frequency2.Read() < 0) return false;

            double Result1 = Frequency1.Value / 100.0;
            double Result2 = Frequency2.Value / 100.0;
            string Ratio = Result2 == 0 ? "xx" : (100.0 * (Result1 - Result2) / Result2).ToString("F1");

            Os32MonitorDS230FrequencyInterface MonitorInterface = (Os32MonitorDS230FrequencyInterface)mUserControl;
            MonitorInterface.Update(Result1.ToString("F2"), Result1.ToString("F2"), Result2.ToString("F2"), Result2.ToString("F2"), Ratio);
            return true;
        }

        public void SetGroupName(string Name)
        {
            if (mUserControl == null) return;
            ((Os32MonitorDS230FrequencyInterface)mUserControl).SetGroupName(Name);
        }

        public void SetupFamilyName(string StandardVersion, string SoftwareVersion)
        {
            ((Os32MonitorDS230FrequencyInterface)mUserControl).SetupFamilyName(StandardVersion);
        }

        public void Clear()
        {
        }

        public object Clone()
        {
            return mData.Clone();
        }

        #region Safety Unit Interface
        public bool IsSafetyUnit { get { return mIsSafetyUnit; } }

        public void SetToSafetyUnit(bool IsSafetyUnit)
        {
            mIsSafetyUnit = IsSafetyUnit;
            ((Os32MonitorDS230FrequencyInterface)mUserControl).SetToSafetyUnit(IsSafetyUnit);
        }

        public object SafetyUnitInformationMessage { get { return mSafetyUnitInformation; } }

        public bool GiveSafetyUnitInformation { get { return false; } }

        public void UpdateUnitSafetyInformation(object Data)
        {
        }
        #endregion

        #region Binding
        /// <summary>
        /// The frequency check takes no parameters, so nothing binds to it.
        /// </summary>
        public bool IsBindable { get { return false; } }

        public bool IsBinded { get { return false; } }

        public event EventHandler<BindingChangedArgs> BindingChanged
        {
            add { }
            remove { }
        }
        #endregion
    }
}
