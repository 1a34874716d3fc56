/*
 * Reads a unit's input names once and then polls its serial, external and bus input states,
 * storing them in an Inputs collection and pushing each successful poll to its Os32InputInterface.
 * The host must supply the Os32FileWrapper through SetFileWrapper before Init or CycleUpdate.
 * Interface must be set before CycleUpdate or SetToSafetyUnit, since both cast it back to
 * Os32InputInterface. Init splits the name text into mInputs; each CycleUpdate then reads up to
 * three status words, hands them to mInputs and refreshes the tree. Overloads taking a string or
 * UnitId address a specific unit, and the parameterless ones call the wrapper without an id.
 */
using System;
using System.Xml;

using TPlugIn = melleria.PlugIn;
using System.Windows.Forms;
using melleria.PlugIn;
using melleria.protocol.Lecom;
using melleria.Os32PlugIns.Wrapper;
using melleria.Os32PlugIns.Input.Model;

namespace melleria.Os32PlugIns.Input
{
    public class Os32InputPlugin : IOsPluginChild, ISafetyUnit, IOsPluginTool, ICloneable
    {
        /// <summary>
        /// The serial and external status codes come from the wrapper's UnitFamily, set in
        /// SetFileWrapper and again in each parameterless CycleUpdate. They stay null until then.
        /// </summary>
        private LecomStandard.Code mCodeSerialStatus = null;
        private LecomStandard.Code mCodeExternalStatus = null;
        /// <summary>
        /// The input-name and bus-status codes are fixed strings rather than taken from the unit
        /// family.
        /// </summary>
        private LecomStandard.Code mCodeInPutText = new LecomStandard.Code("9b");
        private LecomStandard.Code mCodeBusStatus = new LecomStandard.Code("8C");
        private string mName;
        private bool mIsActive;
        private OsPlugInBase mParent;
        private UserControl mUserControl;
        eChildState mState;
        private Os32FileWrapper mFileWrapper;
        private Inputs mInputs;
        /// <summary>
        /// Queue used by the interface's double-click handler; it is null until the host assigns
        /// it.
        /// </summary>
        private ISchedulerInPut mScheduler = null;
        private IOsPluginChild _Container = null;

        public ISchedulerInPut Scheduler
        {
            get { return mScheduler; }
            set { mScheduler = value; }
        }


        #region IOsPluginChild Members

        public String Name
        {
            get { return mName; }
            set { mName = value; }
        }

        public bool IsActive
        {
            get { return mIsActive; }
            set { mIsActive = value; }
        }

        public OsPlugInBase Parent
        {
            get { return mParent; }
            set { mParent = value; }
        }

        /// <summary>
        /// Set by Os32InputInterface.InitData. CycleUpdate and SetToSafetyUnit cast it to
        /// Os32InputInterface, so assigning any other UserControl makes those casts throw.
        /// </summary>
        public UserControl Interface
        {
            get { return mUserControl; }
            set { mUserControl = value; }
        }

        public eChildState State
        {
            get { return mState; }
        }

        public IOsPluginChild Container
        {
            get { return _Container; }
            set { _Container = value; }
        }

        #endregion


        #region Constructors

        //---------------------------------------------------------
        public Os32InputPlugin()
        //---------------------------------------------------------
        {
            InitData(this.GetType().Name);
        }


        //--------------------------------------------------------------
        public Os32InputPlugin(String Name)
        //--------------------------------------------------------------
        {
            InitData(Name);
        }

        //-------------------------------------------------------------
        private void InitData(String Name)
        //-------------------------------------------------------------
        {
            mName = Name;
            // New plugins start active, so cycle updates read the device until IsActive is
            // cleared.
            mIsActive = true;
            mParent = null;
            mFileWrapper = null;
            // The Inputs collection is created once here and keeps its identity; Clear only
            // empties its children.
            mInputs = new Inputs("Inputs", this);
            mState = eChildState.cIdle;
            mScheduler = null;
        }
        #endregion


        #region Public Methods

        //-----------------------------------
        public bool Init(String Id)
        //-----------------------------------
        {
            // A string that IsUnitId rejects returns false without reading anything.
            bool Result = false;
            UnitId pId = new UnitId();

            if (pId.IsUnitId(Id))
            {
                pId.Id = Id;
                Result = Init(pId);
            }
            return Result;
        }

        //-------------------------------
        public bool Init(UnitId Id)
        //-------------------------------
        {
            // Reads the unit's input-name text with a length limit of 10240. It returns false only
            // when the read reports a negative result; after a successful read it returns true
            // even if no input was added.
            bool Result = false;
            Os32FileWrapper.sResultString InPut;

            InPut = new Os32FileWrapper.sResultString();
            InPut = mFileWrapper.ReadString(Id, mCodeInPutText, 10240);

            if (InPut.Result < 0)
            {
                return false;
            }

            // Names are separated by "}". Every segment except the last becomes an input, and the
            // last counts only when it is neither empty nor a lone "\0". Example: "Start}Stop}"
            // splits into "Start", "Stop" and "", giving two inputs; "Start}Stop}\0" also gives
            // two.
            String[] seperator = new String[] { @"}" };
            String[] ArrIn = InPut.Value.Split(seperator, StringSplitOptions.None);

            for (int no = 0; no < ArrIn.Length; no++)
            {
                if (no < ArrIn.Length - 1)
                {
                    Result = true;
                }
                else
                {
                    if (ArrIn[no].Length > 0)
                    {
                        if (ArrIn[no] != "\0")
                        {
                            Result = true;
                        }
                    }
                }
                if (Result)
                {
                    Input addInput;
                    // The segment index no picks the command entry, while the new input's id is
                    // the current child count. The two match only when mInputs was empty before
                    // this call, because every segment but the last is accepted. FileWrapper must
                    // be non-null here.
                    UnitInfo.UnitFamily UnitT = FileWrapper.UnitFamily;
                    // With a known command, the input carries its hex bit and code and goes
                    // through AddInput, which skips an id already present. Without one, or with no
                    // UnitFamily, Add creates a name-only input or returns the existing one.
                    if (UnitT != null && UnitT.Commands.ContainsKey(no))
                    {
                        UnitInfo.CommandEntry C = UnitT.Commands[no];
                        addInput = new Input(mInputs, ArrIn[no], mInputs.Children.Count, C.GetHexBit(), C.Code);
                        AddInput(addInput);
                    }
                    else
                    {
                        addInput = Add(mInputs.Children.Count, ArrIn[no]);
                    }
                }
                // Reset so the next segment's acceptance is decided afresh.
                Result = false;
            }
            return true;
        }

        //---------------------
        public bool Init()
        //---------------------
        {
            // Same parsing as Init(UnitId), but the name text is read without a unit id.
            bool Result = false;
            Os32FileWrapper.sResultString InPut;

            InPut = new Os32FileWrapper.sResultString();
            InPut = mFileWrapper.ReadString(mCodeInPutText, 10240);

            if (InPut.Result < 0)
            {
                return false;
            }

            String[] seperator = new String[] { @"}" };
            String[] ArrIn = InPut.Value.Split(seperator, StringSplitOptions.None);

            for (int no = 0; no < ArrIn.Length; no++)
            {
                if (no < ArrIn.Length - 1)
                {
                    Result = true;
                }
                else
                {
                    if (ArrIn[no].Length > 0)
                    {
                        if (ArrIn[no] != "\0")
                        {
                            Result = true;
                        }
                    }
                }
                if (Result)
                {
                    Input addInput;
                    UnitInfo.UnitFamily UnitT = FileWrapper.UnitFamily;
                    if (UnitT != null && UnitT.Commands.ContainsKey(no))
                    {
                        UnitInfo.CommandEntry C = UnitT.Commands[no];
                        addInput = new Input(mInputs, ArrIn[no], mInputs.Children.Count, C.GetHexBit(), C.Code);
                        AddInput(addInput);
                    }
                    else
                    {
                        addInput = Add(mInputs.Children.Count, ArrIn[no]);
                    }
                }
                Result = false;
            }
            return true;
        }

        //-----------------------------------
        public bool CycleUpdate(String Id)
        //-----------------------------------
        {
            // A passive plugin reports success without reading, so callers keep cycling. An active
            // one fails on an id that IsUnitId rejects.
            bool Result = false;
            if (mIsActive)
            {
                UnitId pId = new UnitId();

                if (pId.IsUnitId(Id))
                {
                    pId.Id = Id;
                    Result = CycleUpdate(pId);
                }
            }
            else
            {
                Result = true;
            }
            return Result;
        }
        //-----------------------------------
        public bool CycleUpdate(UnitId Id)
        //-----------------------------------
        {
            // Uses the status codes captured by SetFileWrapper, whereas the parameterless overload
            // re-reads them. Reads stop at the first negative result and return false. States
            // already stored in mInputs stay there, but the tree is not refreshed for that cycle.
            Os32FileWrapper.sResultInt SerialState;

            SerialState = new Os32FileWrapper.sResultInt();

            SerialState = mFileWrapper.ReadInt(Id, mCodeSerialStatus, true);
            if (SerialState.Result < 0)
            {
                return false;
            }
            mInputs.SetSerialState((UInt32)SerialState.Value);

            SerialState = mFileWrapper.ReadInt(Id, mCodeExternalStatus, true);
            if (SerialState.Result < 0)
            {
                return false;
            }
            mInputs.SetExternalState((UInt32)SerialState.Value);

            // The bus word is read only when mInputs reports bus state; units without one skip
            // this read.
            if (mInputs.HasBusState)
            {
                SerialState = mFileWrapper.ReadInt(Id, mCodeBusStatus, true);
                if (SerialState.Result < 0)
                {
                    return false;
                }
                mInputs.SetBusState((UInt32)SerialState.Value);
            }

            // The tree is refreshed once per successful cycle, after all states are stored.
            Os32InputInterface S = (Os32InputInterface)mUserControl;
            S.UpdateTree(mInputs);

            return true;
        }

        //---------------------
        public bool CycleUpdate()
        //---------------------
        {

            // Without a wrapper, the cycle fails at once.
            if (mFileWrapper == null)
            {
                return false;
            }
            // The codes are refreshed from UnitFamily on every cycle, so a family replaced on the
            // wrapper after SetFileWrapper is picked up here. UnitFamily must be non-null at this
            // point.
            mCodeSerialStatus = mFileWrapper.UnitFamily.SERIAL_STATUS;
            mCodeExternalStatus = mFileWrapper.UnitFamily.EXTERNAL_STATUS;

            Os32FileWrapper.sResultInt SerialState;

            SerialState = new Os32FileWrapper.sResultInt();

            SerialState = mFileWrapper.ReadInt(mCodeSerialStatus, true);
            if (SerialState.Result < 0)
            {
                return false;
            }
            mInputs.SetSerialState((UInt32)SerialState.Value);

            SerialState = mFileWrapper.ReadInt(mCodeExternalStatus, true);
            if (SerialState.Result < 0)
            {
                return false;
            }
            mInputs.SetExternalState((UInt32)SerialState.Value);

            if (mInputs.HasBusState)
            {
                SerialState = mFileWrapper.ReadInt(mCodeBusStatus, true);
                if (SerialState.Result < 0)
                {
                    return false;
                }
                mInputs.SetBusState((UInt32)SerialState.Value);
            }

            Os32InputInterface S = (Os32InputInterface)mUserControl;
            S.UpdateTree(mInputs);

            return true;
        }


        //--------------------------------------------
        public void SetGroupName(string Name)
        //--------------------------------------------
        {
        }

        #endregion


        #region Public Methods

        public Os32FileWrapper FileWrapper
        {
            get { return mFileWrapper; }
        }
        //-----------------------------------------------------
        public void SetFileWrapper(ref Os32FileWrapper Source)
        //-----------------------------------------------------
        {
            // The codes are cleared first, so a wrapper without a UnitFamily leaves them null
            // instead of keeping the previous unit's codes.
            mFileWrapper = Source;
            mCodeSerialStatus = null;
            mCodeExternalStatus = null;

            if (mFileWrapper != null)
            {
                if (mFileWrapper.UnitFamily != null)
                {
                    mCodeSerialStatus = mFileWrapper.UnitFamily.SERIAL_STATUS;
                    mCodeExternalStatus = mFileWrapper.UnitFamily.EXTERNAL_STATUS;
                }
            }
        }

        #endregion

        #region Propertys

        public Inputs Inputs
        {
            get { return mInputs; }
        }
        #endregion

        #region Private Methods
        //-------------------------------------------
        private bool AddInput(Input NewEntry)
        //-------------------------------------------
        {
            // The first input with a given id wins; a duplicate returns false and is discarded.
            int No = NewEntry.Id;

            if (mInputs.Children.ContainsKey(No))
            {
                return false;
            }
            mInputs.Children.Add(No, NewEntry);
            return true;
        }
        #endregion

        #region Public Methods
        //-----------------------------------------
        private Input Add(int Number, String Name)
        //-----------------------------------------
        {
            // Returns the existing input for a number already in use, ignoring the new name.
            // Otherwise it adds an input with a name but no command bit or code.
            if (mInputs.Children.ContainsKey(Number))
            {
                return mInputs.Children[Number];
            }

            Input New = new Input(mInputs, Name, Number);
            mInputs.Children.Add(Number, New);
            return New;
        }

        //---------------
        public void Clear()
        //---------------
        {
            // Empties the children. The next Init then numbers inputs from 0 again, since ids come
            // from the child count.
            mInputs.Children.Clear();
        }

        //-------------------------------
        public bool HasActivateData()
        //-------------------------------
        {
            // Activation data is held by the Inputs collection; this and GetActivateData just
            // forward its flags.
            return mInputs.HasActivateData;
        }

        //----------------------------
        public bool GetActivateData()
        //----------------------------
        {
            return mInputs.ActivateData;
        }

        //-------------------------
        public XmlNode ToXml()
        //-------------------------
        {
            // The XML is produced entirely by the Inputs collection.
            return mInputs.ToXml();
        }

        //-----------------------------------------------
        public object Clone()
        //-----------------------------------------------
        {
            // Delegates to mInputs.Clone, so the result is that collection's copy rather than a
            // copy built from this plugin's own fields.
            return mInputs.Clone();
        }

        #endregion


        #region ISafetyUnit Members

        //-------------------------------
        public bool IsSafetyUnit
        //-------------------------------
        {
            get { return _IsSafetyUnit; }
        }

        //-------------------------------
        public object SafetyUnitInformationMessage
        //-------------------------------
        {
            get { return _SafetyUnitInformation; }
        }

        //--------------------------------------------------
        public void SetToSafetyUnit(bool IsSafetyUnit)
        //--------------------------------------------------
        {
            // Stores the flag and recolours the interface's tree through UpdateIsSafety, which
            // marshals to the UI thread. Interface must be an Os32InputInterface.
            _IsSafetyUnit = IsSafetyUnit;

            Os32InputInterface pInterface = (Os32InputInterface)mUserControl;
            pInterface.UpdateIsSafety(_IsSafetyUnit);

        }

        private bool _IsSafetyUnit = false;
        private SafetyUnitInformationMessage _SafetyUnitInformation = null;

        //-------------------------------
        public bool GiveSafetyUnitInformation
        //-------------------------------
        {
            // This unit never offers safety information to others.
            get { return false; }
        }

        //--------------------------------------------------
        public void UpdateUnitSafetyInformation(object Data)
        //--------------------------------------------------
        {
           
        }
        #endregion
    }
}
