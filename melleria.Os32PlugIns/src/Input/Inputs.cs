using System;
using System.Collections.Generic;
using System.Xml;
using melleria.Os32PlugIns.UnitInfo;
using melleria.Os32PlugIns.Wrapper;

namespace melleria.Os32PlugIns.Input
{
    /// <summary>
    /// Live collection of one unit's inputs, owned by Os32InputPlugin, keyed by Id in the order the
    /// names were read. It keeps the status words of the last cycle and hands them to each input.
    /// </summary>
    public class Inputs : ICloneable
    {
        #region Variables
        private string mName;
        private Os32InputPlugin mParent;
        private Dictionary<Int32, Input> mChildren = new Dictionary<Int32, Input>();
        private UInt32 mSerialState = 0;
        #endregion

        #region Properties
        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }

        public Os32InputPlugin Parent
        {
            get { return mParent; }
            set { mParent = value; }
        }

        public Dictionary<Int32, Input> Children
        {
            get { return mChildren; }
        }

        /// <summary>
        /// The serial status word of the last cycle; a serial change toggles a bit of it.
        /// </summary>
        public UInt32 SerialState
        {
            get { return mSerialState; }
        }

        /// <summary>
        /// True while an input shows a bus state, i.e. a used input exists.
        /// </summary>
        public bool HasBusState
        {
            get
            {
                foreach (Input Child in mChildren.Values)
                {
                    if (Child.BusState != eInputTriState.cNotUsed)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// True when the unit family names a code that activates written data.
        /// </summary>
        public bool HasActivateData
        {
            get
            {
                UnitFamily Family = mParent == null || mParent.FileWrapper == null ? null : mParent.FileWrapper.UnitFamily;
                return Family != null && Family.Code_Activate_Data.IsCode(Family.Code_Activate_Data.Value);
            }
        }

        /// <summary>
        /// Reads the activate code: true when the unit reports its data activated (0), false while
        /// it is busy (1) or the read fails.
        /// </summary>
        public bool ActivateData
        {
            get
            {
                Os32FileWrapper.sResultInt Result = mParent.FileWrapper.ReadInt(mParent.FileWrapper.UnitFamily.Code_Activate_Data);
                return Result.Result >= 0 && Result.Value == 0;
            }
        }
        #endregion

        #region public methods
        public Inputs()
        {
            mName = this.GetType().Name;
        }

        public Inputs(string Name, Os32InputPlugin Parent)
        {
            mName = Name;
            mParent = Parent;
        }

        public void SetSerialState(UInt32 State)
        {
            mSerialState = State;
            foreach (Input Child in mChildren.Values)
            {
                Child.SetSerialState(State);
            }
        }

        public void SetExternalState(UInt32 State)
        {
            foreach (Input Child in mChildren.Values)
            {
                Child.SetExternalState(State);
            }
        }

        public void SetBusState(UInt32 State)
        {
            foreach (Input Child in mChildren.Values)
            {
                Child.SetBusState(State);
            }
        }
        #endregion

        #region XML
        public XmlNode ToXml()
        {
            XmlDocument Doc = new XmlDocument();
            XmlNode Current = Doc.CreateElement("InputItems");
            foreach (Input Child in mChildren.Values)
            {
                Current.AppendChild(Doc.ImportNode(Child.ToXml(), true));
            }
            return Current;
        }
        #endregion

        #region ICloneable Members
        /// <summary>
        /// A copy without a parent whose inputs are copies, so later cycles do not reach it.
        /// </summary>
        public object Clone()
        {
            Inputs Copy = new Inputs(mName, null);
            Copy.mSerialState = mSerialState;
            foreach (Input Child in mChildren.Values)
            {
                Input Current = (Input)Child.Clone();
                Current.Parent = Copy;
                Copy.Children.Add(Current.Id, Current);
            }
            return Copy;
        }
        #endregion
    }
}
