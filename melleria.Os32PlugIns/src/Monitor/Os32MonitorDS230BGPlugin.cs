/*
 * Drives a monitor view for two frequency sensors and a divergence value. Ten parameter binders,
 * z0 to z4 for Sensor 1 and z5 to z9 for Sensor 2, hold a multiplier, divisor, offset, unit index
 * and decimal places per sensor. Their ValueChanged events copy the value into fields, refresh the
 * view and recompute that sensor's result. While the state is Ready, CycleUpdate reads both raw
 * frequencies and the divergence from the Variablen data, scales the frequencies through
 * CaculateResult1/2 and pushes the texts to the Os32MonitorDS230BGInterface held in Interface. The
 * state is Ready only while IsActive is true.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using melleria.PlugIn;
using melleria.Os32PlugIns.Wrapper;
using melleria.Os32PlugIns.UnitInfo;

namespace melleria.Os32PlugIns.Monitor
{
    /// <summary>
    /// Implements IParameterBinderTargets through CanBind and ValueBinders, which expose the ten
    /// parameters by code.
    /// </summary>
    public class Os32MonitorDS230BGPlugin : IMonitorPlugin, IParameterBinderTargets
    {

        #region Basis-Elemente für SPS-Element-Liste

        

        #region Vars

        /// <summary>
        /// InitData sets this to Init and then Absent, and the IsActive setter switches it between
        /// Ready and Absent. CycleUpdate works only in Ready.
        /// </summary>
        private eChildState mState;

        // Eigene Vars 
        int mFrequency1 = 0;

        /// <summary>
        /// Sensor 1 scaling from parameters z0 to z4: multiplier, divisor, offset, unit index and
        /// decimal places. The divisor starts at 1, so a result can be computed before z1 is first
        /// received.
        /// </summary>
        int mMultiplicator1 = 1;
        int mDivisor1 = 1;
        int mOffset1 = 0;
        int mUnits1 = 0;
        int mDecimalPoint1 = 0;

        /// <summary>
        /// Sensor 1 outputs of CaculateResult1: the clamped integer result, the frequency in
        /// display units (raw value / 100) and the result after shifting by the decimal places.
        /// </summary>
        int mResult1 = 0;
        double mDFrequency1 = 0.0;
        double mDResult1 = 0.0;


        /// <summary>
        /// Sensor 2 raw frequency as last read by CycleUpdate, in hundredths of the displayed
        /// value.
        /// </summary>
        int mFrequency2 = 0;

        /// <summary>
        /// Sensor 2 scaling from parameters z5 to z9, laid out like sensor 1's.
        /// </summary>
        int mMultiplicator2 = 1;
        int mDivisor2 = 1;
        int mOffset2 = 0;
        int mUnits2 = 0;
        int mDecimalPoint2 = 0;

        /// <summary>
        /// Sensor 2 outputs of CaculateResult2, with the same meaning as for sensor 1.
        /// </summary>
        int mResult2 = 0;
        double mDFrequency2 = 0.0;
        double mDResult2 = 0.0;


        string mName = "";
        bool mIsActive = false;
        OsPlugInBase mParent = null;
        UserControl mUserControl = null;
        IOsPluginChild mContainer = null;

        bool mIsSafetyUnit = false;
        SafetyUnitInformation mSafetyUnitInformation = null;

        Variablen mData = new Variablen();
        /// <summary>
        /// Fixed indices into mData.Children that CycleUpdate reads for frequency 1, frequency 2
        /// and divergence. The list needs at least seven entries before a Ready cycle.
        /// </summary>
        int mSelectVariableFrequency1 = 4;
        int mSelectVariableFrequency2 = 5;
        int mSelectVariableDivergence = 6;

        Os32FileWrapper mFileWrapper;
        UnitFamily mUnitFamily;

        #endregion

        #region Construktors
        public Os32MonitorDS230BGPlugin()
        {
            InitData(this.GetType().Name);
        }

        public Os32MonitorDS230BGPlugin(string Name)
        {
            InitData(Name);
        }

        /// <summary>
        /// The state passes through Init and ends as Absent, with IsActive false. It becomes Ready
        /// only when IsActive is set to true.
        /// </summary>
        void InitData(string Name)
        {
            mState = eChildState.Init;

            this.mName = Name;
            this.mIsActive = false;
            this.mParent = null;
            this.mFileWrapper = null;
            this.mUnitFamily = null;
            
            mState = eChildState.Absent;

            InitValueBinders();
        }
        #endregion

        #region SetupStandardVersion
        /// <summary>
        /// Passes only StandardVersion to the view and expects Interface to hold an
        /// Os32MonitorDS230BGInterface.
        /// </summary>
        public void SetupFamilyName(string StandardVersion , string SoftwareVersion)
        {
            Os32MonitorDS230BGInterface MonitorInterface = (Os32MonitorDS230BGInterface)this.mUserControl;

            MonitorInterface.SetupFamilyName(StandardVersion);
        }
        #endregion

        #region Clone
        /// <summary>
        /// Clones the variable data, not the plugin; the container's Clone returns this when the
        /// plugin is current.
        /// </summary>
        public object Clone()
        {
            return mData.Clone();
        }
        #endregion
        #region Binding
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

        private void OnBindingChanged(object sender, BindingChangedArgs e)
        {
            if (BindingChangedEvent != null)
            lock(BindingChangedEvent)
            {
                BindingChangedEvent(sender, e);
            }
        }

        /// <summary>
        /// Holds at most one handler. On add, the new handler is stored first and then raised with
        /// BindingChangedArgs(this), so it learns at once which plugin it is bound to. On remove,
        /// the empty BindingChangedArgs is raised before the handler is dropped, so the departing
        /// handler still receives the unbind notice.
        /// </summary>
        public event EventHandler<BindingChangedArgs> BindingChanged
        {
            add
            {
                if (BindingChangedEvent == null)
                {
                    BindingChangedEvent += value;
                    OnBindingChanged(this, new BindingChangedArgs(this));
                    this.mIsBinded = true;
                }
            }
            remove
            {
                if (BindingChangedEvent != null)
                {
                    OnBindingChanged(this, new BindingChangedArgs());
                    BindingChangedEvent -= value;
                    this.mIsBinded = false;
                }
            }
        }
        #endregion

        #region ValueBinders
        public bool CanBind
        {
            get { return true; }
        }

        private Dictionary<string, IParameterBinderTarget> mValueBinders = new Dictionary<string, IParameterBinderTarget>();
        public Dictionary<string, IParameterBinderTarget> ValueBinders
        {
            get { return mValueBinders; }
        }

        /// <summary>
        /// Creates the ten parameters keyed z0 to z9, passing each one's key to its constructor;
        /// UpdateInterfaceParameterValue switches on that code through CodeValue. Both sensors
        /// share one units array.
        /// </summary>
        private void InitValueBinders()
        {
            mValueBinders.Add("z0", new MonitorParameter("Sensor 1", "X Factor 1", "X Factor", "z0", 1));
            mValueBinders.Add("z1", new MonitorParameter("Sensor 1", "/ Factor 1", "/ Factor", "z1", 1));
            mValueBinders.Add("z2", new MonitorParameter("Sensor 1", "+/- Value 1", "+/- Value", "z2", 1));
            string[] Units = { "Hz", "kHz", "m/s", "km/h", "mph" ,
                               "min-1" ,   "rpm" , "sek-1" , "rps", 
                                "Stk/h" , "pcs/h" , 
                                "%" ,
                                ""
                              };
            mValueBinders.Add("z3", new MonitorParameterTextList("Sensor 1", "Units 1", "Units", "z3", 0, Units));
            mValueBinders.Add("z4", new MonitorParameter("Sensor 1", "Decimal Point 1", "Decimal Point", "z4", 1));

            mValueBinders.Add("z5", new MonitorParameter("Sensor 2", "X Factor 1", "X Factor", "z5", 1));
            mValueBinders.Add("z6", new MonitorParameter("Sensor 2", "/ Factor 1", "/ Factor", "z6", 1));
            mValueBinders.Add("z7", new MonitorParameter("Sensor 2", "+/- Value 1", "+/- Value", "z7", 1));
            mValueBinders.Add("z8", new MonitorParameterTextList("Sensor 2", "Units 1", "Units", "z8", 0, Units));
            mValueBinders.Add("z9", new MonitorParameter("Sensor 2", "Decimal Point 1", "Decimal Point", "z9", 1));


            // Each binder, the z3 and z8 text lists included, is cast to MonitorParameter here and
            // gets both change handlers.
            foreach (MonitorParameter Item in mValueBinders.Values )
            {
                    Item.ValueChanged += new EventHandler(UpdateInterfaceParameterValue);
                    Item.StatusValueChanged += new EventHandler(UpdateInterfaceStatusValue);
            }
        }

        /// <summary>
        /// Copies a changed parameter into its field, refreshes that parameter in the view, then
        /// recomputes and shows the result of the sensor named by the parameter's Group. Expects
        /// Interface to already hold an Os32MonitorDS230BGInterface when a value changes.
        /// </summary>
        private void UpdateInterfaceParameterValue(object sender, EventArgs e)
        {
            if (sender == null) return;

            MonitorParameter Parameter = (MonitorParameter)sender;

            switch (Parameter.CodeValue)
            {
                case "z0":
                    mMultiplicator1 = Parameter.Value;
                    break;
                case "z1":
                    mDivisor1 = Parameter.Value;
                    break;
                case "z2":
                    mOffset1 = Parameter.Value;
                    break;
                case "z3":
                    mUnits1 = Parameter.Value;
                    break;
                case "z4":
                    mDecimalPoint1 = Parameter.Value;
                    break;

                case "z5":
                    mMultiplicator2 = Parameter.Value;
                    break;
                case "z6":
                    mDivisor2 = Parameter.Value;
                    break;
                case "z7":
                    mOffset2 = Parameter.Value;
                    break;
                case "z8":
                    mUnits2 = Parameter.Value;
                    break;
                case "z9":
                    mDecimalPoint2 = Parameter.Value;
                    break;

            }

            Os32MonitorDS230BGInterface Interface = (Os32MonitorDS230BGInterface)this.mUserControl;
            // The two unit parameters send their text list's ValueText with group and text instead
            // of the parameter object; all others send the parameter itself.
            switch (Parameter.CodeValue)
            {
                case "z3":
                    MonitorParameterTextList MonitorParameterZ3 = (MonitorParameterTextList)ValueBinders["z3"];
                    Interface.UpdateInterfaceParameterValue(Parameter.Group, Parameter.Text, MonitorParameterZ3.ValueText);
                    break;
                case "z8":
                    MonitorParameterTextList MonitorParameterZ8 = (MonitorParameterTextList)ValueBinders["z8"];
                    Interface.UpdateInterfaceParameterValue(Parameter.Group, Parameter.Text, MonitorParameterZ8.ValueText);
                    break;

                default:
                    Interface.UpdateInterfaceParameterValue(Parameter);
                    break;
            }


            // The Group strings must match those given in InitValueBinders exactly; a parameter in
            // neither group refreshes no sensor.
            if (Parameter.Group.Equals("Sensor 1"))
            {
                string Result = CaculateResult1();
                Interface.UpdateSensor1(mDFrequency1.ToString("F1"), Result);
            }

            if (Parameter.Group.Equals("Sensor 2"))
            {
                string Result = CaculateResult2();
                Interface.UpdateSensor2(mDFrequency2.ToString("F2"), CaculateResult2());
            }

        }

        /// <summary>
        /// Computes (freq·mult + 10·offset·div) / (10·div) with integer division, clamps it to
        /// ±999999999, then shifts it by the decimal places. Example: freq 1234, mult 5, div 2,
        /// offset 3 gives (6170 + 60) / 20 = 311, truncated from 311.5. With 1 decimal place the
        /// text is 31.1 and the frequency 12.34. A zero divisor returns an error text, sets the
        /// result to 0 and leaves mDFrequency1 and mDResult1 at their old values.
        /// </summary>
        private string CaculateResult1()
        {
            string ReturnValue = "";

            if (mDivisor1 == 0)
            {
                mResult1 = 0;
                ReturnValue = "Error: Divisor 1 is zero";
            }
            else
            {
                long LValue = mMultiplicator1;
                long LDivisor = mDivisor1;
                long LOffset = mOffset1;

                // Widening to long keeps freq·mult and 10·offset·div from overflowing int before
                // the clamp; C# integer division truncates toward zero.
                long New = (mFrequency1 * LValue + 10 * LOffset * LDivisor) / (10 * LDivisor);

                if (New > 999999999)
                    mResult1 = 999999999;
                else if (New < -999999999)
                    mResult1 = -999999999;
                else
                    mResult1 = (int)New;

                mDFrequency1 = mFrequency1 / 100.0;

                mDResult1 = mResult1;
                // Math.Pow uses the decimal places as set, while the format string below clamps
                // them to 0 to 15.
                mDResult1 = mDResult1 / Math.Pow(10, mDecimalPoint1);

                ReturnValue = mDResult1.ToString(GetFormatDezimalPoint(mDecimalPoint1));

            }

            return ReturnValue;

        }

        /// <summary>
        /// Applies the same scaling as CaculateResult1 to sensor 2's fields; a zero divisor yields
        /// its own error text.
        /// </summary>
        private string CaculateResult2()
        {
            string ReturnValue = "";

            if (mDivisor2 == 0)
            {
                mResult2 = 0;
                ReturnValue = "Error: Divisor 2 is zero";
            }
            else
            {
                long LValue = mMultiplicator2;
                long LDivisor = mDivisor2;
                long LOffset = mOffset2;

                long New = (mFrequency2 * LValue + 10 * LOffset * LDivisor) / (10 * LDivisor);

                if (New > 999999999)
                    mResult2 = 999999999;
                else if (New < -999999999)
                    mResult2 = -999999999;
                else
                    mResult2 = (int)New;

                mDFrequency2 = mFrequency2 / 100.0;

                mDResult2 = mResult2;
                mDResult2 = mDResult2 / Math.Pow(10, mDecimalPoint2);

                ReturnValue = mDResult2.ToString(GetFormatDezimalPoint(mDecimalPoint2));

            }

            return ReturnValue;

        }

        /// <summary>
        /// Builds a fixed-point format string: 2 gives F2, a negative value gives F0, and anything
        /// above 15 gives F15.
        /// </summary>
        private string GetFormatDezimalPoint(int DecimalPoint)
        {
            string ReturnValue = "F";

            if (DecimalPoint < 0) DecimalPoint = 0;
            if (DecimalPoint > 15) DecimalPoint = 15;

            ReturnValue += DecimalPoint.ToString();

            return ReturnValue;
        }

        /// <summary>
        /// Forwards a parameter's status change straight to the view.
        /// </summary>
        private void UpdateInterfaceStatusValue(object sender, EventArgs e)
        {
            if (sender == null) return;

            MonitorParameter Parameter = (MonitorParameter)sender;

            Os32MonitorDS230BGInterface Interface = (Os32MonitorDS230BGInterface)this.mUserControl;
            Interface.UpdateInterfaceParameterStatus(Parameter);
        }
        #endregion

        #endregion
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
                mIsActive = value;
                // Activity alone decides the state: true gives Ready and false gives Absent,
                // whatever the state was before.
                if (this.mIsActive)
                {
                    this.mState = eChildState.Ready;
                }
                else
                {
                    this.mState = eChildState.Absent;
                }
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
                this.mUserControl = value;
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

        /// <summary>
        /// Stores the flag and passes it to the view; Interface must already hold an
        /// Os32MonitorDS230BGInterface.
        /// </summary>
        public void SetToSafetyUnit(bool IsSafetyUnit)
        {
            this.mIsSafetyUnit = IsSafetyUnit;
            Os32MonitorDS230BGInterface MonitorInterface = (Os32MonitorDS230BGInterface)this.mUserControl;
            MonitorInterface.SetToSafetyUnit(IsSafetyUnit);
        }

        public object SafetyUnitInformationMessage
        {
            get { return this.mSafetyUnitInformation; }
        }

        public bool GiveSafetyUnitInformation
        {
            get { return false; }
        }

        public void UpdateUnitSafetyInformation(object Data)
        {
        }
        #endregion
        public bool Init()
        {
            return true;
        }

        /// <summary>
        /// Reads frequency 1, frequency 2 and the divergence in that order. A negative Read result
        /// ends the cycle with false, keeps any frequency already stored and skips all view
        /// updates. When not Ready, returns true and does nothing.
        /// </summary>
        public bool CycleUpdate()
        {
            if (this.mState == eChildState.Ready)
            {
                Os32MonitorDS230BGInterface MonitorInterface = (Os32MonitorDS230BGInterface)this.mUserControl;
                Variable VMove = this.mData.Children[mSelectVariableFrequency1];
                int Result = VMove.Read();
                if (Result < 0) return false;
                this.mFrequency1 = VMove.Value;

                VMove = this.mData.Children[mSelectVariableFrequency2];
                Result = VMove.Read();
                if (Result < 0) return false;
                this.mFrequency2 = VMove.Value;

                VMove = this.mData.Children[mSelectVariableDivergence];
                Result = VMove.Read();
                if (Result < 0) return false;


                string Temp = CaculateResult1();

                // Both frequencies are shown with one decimal here; the divergence is shown as its
                // raw integer value.
                MonitorInterface.UpdateSensor1(mDFrequency1.ToString("F1"), Temp);

                 Temp = CaculateResult2();

                MonitorInterface.UpdateSensor2(mDFrequency2.ToString("F1"), Temp);

                MonitorInterface.UpdateDivergence(VMove.Value.ToString());

            }
            return true;
        }

        #region IMonitorPlugin Membere

        /// <summary>
        /// Unlike the other view calls, this one returns quietly when no view has been set.
        /// </summary>
        public void SetGroupName(string Name)
        {
            if (this.mUserControl == null)
            {
                return;
            }

            Os32MonitorDS230BGInterface MonitorInterface = (Os32MonitorDS230BGInterface)this.mUserControl;
            MonitorInterface.SetGroupName(Name);
        }


        public melleria.Os32PlugIns.Wrapper.Os32FileWrapper FileWrapper
        {
            get { return mFileWrapper; }
        }

        /// <summary>
        /// Keeps the wrapper and passes it to the variable data, which CycleUpdate reads through.
        /// </summary>
        public void SetFileWrapper(ref melleria.Os32PlugIns.Wrapper.Os32FileWrapper Source)
        {
            this.mFileWrapper = Source;
            this.mData.SetFileWrapper(ref Source);
        }

        public UnitFamily UnitFamily
        {
            get
            {
                return this.mUnitFamily;
            }
            set
            {
                this.mUnitFamily = value;
            }
        }
        #region Data
        public Variablen Data
        {
            get { return mData; }
        }

        #endregion
        #endregion



        /// <summary>
        /// Empties the variable list; CycleUpdate's fixed-index reads then need it filled again
        /// before the next Ready cycle.
        /// </summary>
        public void Clear()
        {
            this.mData.Children.Clear();
        }

    }
}
