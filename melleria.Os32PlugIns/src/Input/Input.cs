using System;
using System.Xml;
using melleria.protocol;
using melleria.protocol.Lecom;

namespace melleria.Os32PlugIns.Input
{
    /// <summary>
    /// One input of a unit, owned by Inputs: its name (code 9b) and its serial, external and bus
    /// states, each taken from its bit in the matching status word. An input with a command from
    /// the unit family is switched over the serial line by writing Command_Code.
    /// </summary>
    public class Input : ICloneable
    {
        #region Variables
        private string mName;
        private Int32 mId;
        private Boolean mIsUsed;
        private UInt32 mCommand_Bit;
        private LecomStandard.Code mCommand_Code;
        private Inputs mParent;
        private eInputTriState mSerialState;
        private eInputTriState mExternalState;
        private eInputTriState mBusState;
        #endregion

        #region Properties
        public string Name
        {
            get { return mName; }
            set
            {
                mName = value;
                mIsUsed = value.Length > 0;
            }
        }

        /// <summary>
        /// The text the tree shows: the name.
        /// </summary>
        public string Text
        {
            get { return Name; }
            set { Name = value; }
        }

        public Int32 Id
        {
            get { return mId; }
            set { mId = value; }
        }

        public Boolean IsUsed
        {
            get { return mIsUsed; }
        }

        /// <summary>
        /// The bit of this input in the status words.
        /// </summary>
        public UInt32 Command_Bit
        {
            get { return mCommand_Bit; }
            set { mCommand_Bit = value; }
        }

        /// <summary>
        /// The code a serial change is written to; empty for an input without a command.
        /// </summary>
        public LecomStandard.Code Command_Code
        {
            get { return mCommand_Code; }
            set { mCommand_Code = value; }
        }

        public Inputs Parent
        {
            get { return mParent; }
            set { mParent = value; }
        }

        public eInputTriState SerialState
        {
            get { return mSerialState; }
        }

        public eInputTriState ExternalState
        {
            get { return mExternalState; }
        }

        public eInputTriState BusState
        {
            get { return mBusState; }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// An input without a command: its bit is its position.
        /// </summary>
        public Input(Inputs Parent, string Name, Int32 Id)
        {
            InitData(Parent, Name, Id, (Id >= 0 && Id < 32) ? ((UInt32)0x01) << Id : 0, new LecomStandard.Code(string.Empty));
        }

        public Input(Inputs Parent, string Name, Int32 Id, UInt32 Command_Bit, LecomStandard.Code Command_Code)
        {
            InitData(Parent, Name, Id, Command_Bit, Command_Code);
        }

        private void InitData(Inputs Parent, string Name, Int32 Id, UInt32 Command_Bit, LecomStandard.Code Command_Code)
        {
            mParent = Parent;
            this.Name = Name;
            mId = Id;
            mCommand_Bit = Command_Bit;
            mCommand_Code = Command_Code;
            // As with the outputs, an input without a name stays cNotUsed for good.
            mSerialState = mExternalState = mBusState = mIsUsed ? eInputTriState.cIsOff : eInputTriState.cNotUsed;
        }
        #endregion

        #region public Methods
        public void SetSerialState(UInt32 State)
        {
            mSerialState = TriStateCheck(State, mSerialState);
        }

        public void SetExternalState(UInt32 State)
        {
            mExternalState = TriStateCheck(State, mExternalState);
        }

        public void SetBusState(UInt32 State)
        {
            mBusState = TriStateCheck(State, mBusState);
        }

        /// <summary>
        /// Toggles this input's bit in the serial status word last read and writes the word to
        /// Command_Code; the next cycle reads the new state back. Runs as a Scheduler operation:
        /// 1 when the unit took it, else the unit's error (negative).
        /// </summary>
        public int ChangeSerialState()
        {
            if (!mCommand_Code.IsCode(mCommand_Code.Value))
            {
                return ErrorReporting.eError.WRONG_PARAMETER;
            }
            UInt32 NewState = mParent.SerialState ^ mCommand_Bit;
            int Result = mParent.Parent.FileWrapper.Write(mCommand_Code.Value, (int)NewState);
            return Result < 0 ? Result : 1;
        }

        public override string ToString()
        {
            return mName;
        }
        #endregion

        #region privates
        private eInputTriState TriStateCheck(UInt32 State, eInputTriState Source)
        {
            if (Source == eInputTriState.cNotUsed)
            {
                return Source;
            }
            return (State & mCommand_Bit) != 0 ? eInputTriState.cIsOn : eInputTriState.cIsOff;
        }
        #endregion

        #region XML
        public XmlNode ToXml()
        {
            XmlDocument Doc = new XmlDocument();
            XmlNode Current = Doc.CreateElement("InputItem");
            foreach (string[] Pair in new string[][] { new[] { "Name", mName }, new[] { "Id", mId.ToString() },
                new[] { "Command_Bit", mCommand_Bit.ToString() }, new[] { "Command_Code", mCommand_Code.Value } })
            {
                XmlNode Node = Doc.CreateElement(Pair[0]);
                Node.InnerText = Pair[1];
                Current.AppendChild(Node);
            }
            return Current;
        }
        #endregion

        #region ICloneable Members
        /// <summary>
        /// A copy with the same parent; Inputs.Clone gives it the new one.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
        #endregion
    }
}
