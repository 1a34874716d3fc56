using System;
using System.Collections.Generic;
using System.Globalization;
using melleria.Os32PlugIns.Wrapper;

namespace melleria.Os32PlugIns.ParameterInfo
{
    /// <summary>
    /// One parameter of the connected unit: reads and writes its value through the file wrapper,
    /// keeps it within the unit's limits, tracks its status (read, changed, transmitted,
    /// activated) and reports value and status to bound targets. A safety unit outside its
    /// programming state refuses edits.
    /// </summary>
    public class Parameter : ParameterBase, IBinding<IParameterBinderTarget>, IMonitorParameter
    {
        /// <summary>
        /// NULL until the value is first read, READED when it matches the unit, CHANGED after an
        /// edit, TRANSMITED after a write and ACTIVATED once the read-back after activation
        /// matches.
        /// </summary>
        public enum eParameterStatus
        {
            cIS_NULL = 0,
            cIS_READED = 1,
            cIS_CHANGED = 2,
            cIS_TRANSMITED = 3,
            cIS_ACTIVATED = 4,
        }

        private Parameters mParent;

        public new Parameters Parent
        {
            get { return mParent; }
        }

        private bool mIsDummy = false;

        public bool IsDummy
        {
            get { return mIsDummy; }
        }

        private Os32FileWrapper mFileWrapper = null;

        public Os32FileWrapper FileWrapper
        {
            get { return mFileWrapper; }
        }

        public void SetFileWrapper(ref Os32FileWrapper Source)
        {
            mFileWrapper = Source;
        }

        private string _StatusString = string.Empty;

        public string StatusString
        {
            get { return _StatusString; }
        }

        private eParameterStatus _ParameterStatus = eParameterStatus.cIS_NULL;

        public eParameterStatus ParameterStatus
        {
            get { return _ParameterStatus; }
        }

        public event EventHandler ValueChanged;

        public event EventHandler ParameterStatusChanged;

        /// <summary>
        /// Empty while no value was read or edited.
        /// </summary>
        public override string ValueAsString
        {
            get { return _ParameterStatus == eParameterStatus.cIS_NULL ? string.Empty : base.ValueAsString; }
        }

        public Parameter(string Text, string Code, Parameters Parent)
            : base(Text, Code, null)
        {
            mParent = Parent;
        }

        /// <summary>
        /// A dummy is kept under its code plus "_" plus the parent's count (Parameters.Add).
        /// </summary>
        public Parameter(string Text, string Code, Parameters Parent, bool IsDummy)
            : this(Text, Code, Parent)
        {
            mIsDummy = IsDummy;
            if (IsDummy)
                Key = Code + "_" + Parent.Count.ToString();
        }

        private void SetValue(int NewValue)
        {
            mValue = NewValue;
            if (ValueChanged != null)
                ValueChanged(this, EventArgs.Empty);
            foreach (IParameterBinderTarget T in mTargets)
                T.ParameterValueChanged(this, new ParameterChangedArgs(mValue, false));
        }

        private void SetParameterStatus(eParameterStatus NewStatus)
        {
            if (_ParameterStatus == NewStatus)
                return;

            _ParameterStatus = NewStatus;
            if (ParameterStatusChanged != null)
                ParameterStatusChanged(this, EventArgs.Empty);
            foreach (IParameterBinderTarget T in mTargets)
                T.ParameterStatusValueChanged(this, new ParameterChangedArgs((int)_ParameterStatus, false));
        }

        /// <summary>
        /// The value the unit gave in its table of values (code 9i).
        /// </summary>
        public void InitValue(int Value)
        {
            SetValue(Value);
            SetParameterStatus(eParameterStatus.cIS_READED);
        }

        #region Values from the user and from files
        /// <summary>
        /// An edit: the text as ValueAsString shows it ("12.5" with one decimal place). False
        /// when it is no number with at most Zeichen decimals, lies outside Minimum..Maximum, or
        /// the safety unit is locked.
        /// </summary>
        public bool TakeValue(string Data)
        {
            decimal Number;
            if (Data == null || !decimal.TryParse(Data.Trim(), NumberStyles.Number, CultureInfo.CurrentCulture, out Number))
                return false;

            Number *= Scale;
            if (Number != decimal.Truncate(Number) || Number < Int32.MinValue || Number > Int32.MaxValue)
                return false;

            return TakeEditedValue((int)Number);
        }

        /// <summary>
        /// Takes the value of a data file's parameter.
        /// </summary>
        public bool TakeValue(ParameterBase Source)
        {
            return TakeEditedValue(Source.Value);
        }

        /// <summary>
        /// A parameter file's value: the unit's integer ("125" for 12.5 with one decimal place)
        /// within Minimum..Maximum.
        /// </summary>
        public bool CheckValue(string Data)
        {
            int Number;
            return Int32.TryParse(Data, NumberStyles.Integer, CultureInfo.InvariantCulture, out Number)
                && Number >= Minimum && Number <= Maximum;
        }

        public bool CheckAndTakeParfileValue(string Data)
        {
            if (!CheckValue(Data))
                return false;

            return TakeEditedValue(Int32.Parse(Data, NumberStyles.Integer, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// A new value marks the parameter changed; the same value leaves it as it is.
        /// </summary>
        private bool TakeEditedValue(int NewValue)
        {
            if (_IsSafety && _SafetyUnitStates != eSafetyUnitStates.StateProgramming)
                return false;
            if (NewValue < Minimum || NewValue > Maximum)
                return false;

            if (NewValue != mValue || _ParameterStatus == eParameterStatus.cIS_NULL)
            {
                SetValue(NewValue);
                SetParameterStatus(eParameterStatus.cIS_CHANGED);
            }
            return true;
        }
        #endregion

        #region Unit
        /// <summary>
        /// Reads the value from the unit when none is held yet.
        /// </summary>
        public int Read()
        {
            return Read(false);
        }

        /// <summary>
        /// EnforceRead reads even when a value is held. The result is the wrapper's: above 0 read,
        /// below 0 an error (-3 code unknown); -10000 without wrapper.
        /// </summary>
        public int Read(bool EnforceRead)
        {
            if (!EnforceRead && _ParameterStatus != eParameterStatus.cIS_NULL)
                return 1;

            _StatusString = Name + ": Read Value";
            int Number;
            int Result = ReadUnitValue(out Number);
            if (Result > 0)
            {
                SetValue(Number);
                SetParameterStatus(eParameterStatus.cIS_READED);
            }
            return Result;
        }

        private int ReadUnitValue(out int Number)
        {
            Number = 0;
            if (mFileWrapper == null)
                return -10000;

            return mFileWrapper.Read(CodeValue, out Number);
        }

        /// <summary>
        /// Compares the unit's value with the one held: 1 and READED when equal, 0 and CHANGED
        /// when not. Without a value held yet, the unit's value is taken.
        /// </summary>
        public int ReadBack()
        {
            _StatusString = Name + ": ReadBack Value";
            if (_ParameterStatus == eParameterStatus.cIS_NULL)
                return Read(true);

            return CompareWithUnit(eParameterStatus.cIS_READED);
        }

        /// <summary>
        /// Only a transmitted parameter is read back: 1 and ACTIVATED when the unit holds its
        /// value, 0 and CHANGED when not. Any other parameter gives 1 without asking the unit.
        /// </summary>
        public int ReadBackTransmited()
        {
            if (_ParameterStatus != eParameterStatus.cIS_TRANSMITED)
                return 1;

            _StatusString = Name + ": ReadBack Value";
            return CompareWithUnit(eParameterStatus.cIS_ACTIVATED);
        }

        private int CompareWithUnit(eParameterStatus StatusIfEqual)
        {
            int Number;
            int Result = ReadUnitValue(out Number);
            if (Result <= 0)
                return Result;

            bool IsEqual = Number == mValue;
            SetParameterStatus(IsEqual ? StatusIfEqual : eParameterStatus.cIS_CHANGED);
            return IsEqual ? 1 : 0;
        }

        /// <summary>
        /// Writes the value held to the unit, which refuses one outside its limits
        /// (WRONG_PARAMETER, -2). A parameter without a value writes nothing and gives 1.
        /// </summary>
        public int Write()
        {
            if (_ParameterStatus == eParameterStatus.cIS_NULL)
                return 1;

            _StatusString = Name + ": Write Value";
            if (mFileWrapper == null)
                return -10000;

            int Result = mFileWrapper.Write(CodeValue, mValue);
            if (Result > 0)
                SetParameterStatus(eParameterStatus.cIS_TRANSMITED);
            return Result;
        }

        /// <summary>
        /// Writes the value and, when that worked, "1" to the family's activate code.
        /// </summary>
        public int WriteAndActivate()
        {
            int Result = Write();
            if (Result < 0)
                return Result;

            _StatusString = Name + ": Write Activate Data";
            return mFileWrapper.Write(mFileWrapper.UnitFamily.Code_Activate_Data, "1");
        }
        #endregion

        #region Safety
        private eSafetyUnitStates _SafetyUnitStates = eSafetyUnitStates.StateProgramming;

        public eSafetyUnitStates SafetyUnitStates
        {
            get { return _SafetyUnitStates; }
        }

        /// <summary>
        /// Only a safety unit takes the state; edits are refused outside StateProgramming.
        /// </summary>
        public void UpdateUnitSafetyInformation(SafetyUnitInformationMessage Msg)
        {
            _SafetyUnitStates = _IsSafety ? Msg.State : eSafetyUnitStates.StateProgramming;
        }

        private bool _IsSafety = false;

        public bool IsSafety
        {
            get { return _IsSafety; }
        }

        public void UpdateIsSafety(bool IsSafety)
        {
            _IsSafety = IsSafety;
        }
        #endregion

        #region IBinding
        private List<IParameterBinderTarget> mTargets = new List<IParameterBinderTarget>();

        public bool IsBinded
        {
            get { return mTargets.Count > 0; }
        }

        /// <summary>
        /// The target gets the current value and status at once, then every change.
        /// </summary>
        public bool Bind(IParameterBinderTarget Target)
        {
            if (Target == null)
                return false;

            if (!mTargets.Contains(Target))
                mTargets.Add(Target);
            Target.ParameterValueChanged(this, new ParameterChangedArgs(mValue, true));
            Target.ParameterStatusValueChanged(this, new ParameterChangedArgs((int)_ParameterStatus, true));
            return true;
        }

        public void Unbind()
        {
            mTargets.Clear();
        }
        #endregion
    }
}
