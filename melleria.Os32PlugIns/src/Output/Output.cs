using System;
using System.Xml;

namespace melleria.Os32PlugIns.Output
{
    /// <summary>
    /// Live state of one output bit, owned by Outputs and refreshed from the status word on each
    /// cycle. When added through Os32OutputPlugin.Add, its key in Outputs.Children equals Id.
    /// </summary>
    public class Output : ICloneable {
        #region Variables
        
        /// <summary>
        /// status des Outputs (gesetzt oder nicht gesetzt)
        /// </summary>
        private Boolean mIsOn;
        /// <summary>
        /// Text, siehe auch Get Xml
        /// </summary>
        private string mName;
        /// <summary>
        /// das Bit welches in der Output Satus Variable geändert wird
        /// </summary>
        private UInt32 mCommand_Bit;
        /// <summary>
        /// der Class Typ des Parents
        /// </summary>
        private Outputs mParent;
        /// <summary>
        /// status Anzeige
        /// </summary>
        private eOutputTriState mOutputState;

        private eOutputBitType _BitType;

        private Int32 mId = 0;
        private Boolean mIsUsed = false;

        #endregion
        #region Properties
        /// <summary>
        /// Beschreibung des Bit (lesen/Schreiben)
        /// </summary>
        public Boolean IsOn
        {
            get
            {
                return mIsOn;
            }
            set
            {
                mIsOn = value;
            }
        }

        /// <summary>
        /// Beschreibung des Bit (lesen/Schreiben)
        /// </summary>
        public string Name
        {
            get
            {
                return mName;
            }
            // A null value throws. A new name updates IsUsed only; OutputState keeps its value
            // from construction, so an output built with an empty name stays NotUsed.
            set
            {
                mName = value;
                if (value.Length > 0)
                {
                    mIsUsed = true;
                }
                else
                {
                    mIsUsed = false;
                }
            }
        }
        /// <summary>
        /// das Bit das geändert wird in der Output Status Variable
        /// </summary>
        public UInt32 Command_Bit
        {
            get
            {
                return mCommand_Bit;
            }
            set
            {
                mCommand_Bit = value;
            }
        }

        /// <summary>
        /// Identifikation für die Verarbeitung in XMLModel
        /// </summary>
        public Int32 Id
        {
            get
            {
                return mId;
            }
            set
            {
                mId = value;
            }
        }

        /// <summary>
        /// wird der Output benutzt (nur lesen)
        /// </summary>
        public Boolean IsUsed
        {
            get
            {
                return mIsUsed;
            }
        }

        /// <summary>
        /// Class Parent dieses Objektes (lesen/Schreiben)
        /// </summary>
        public Outputs Parent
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
        /// status des OUtPut (nur lesen)
        /// </summary>
        public eOutputTriState OutputState
        {
            get
            {
                return mOutputState;
            }
        }
        #endregion

        #region overrideable methods
        public override string ToString()
        {
            return mName;
        }
        #endregion
        #region public Methods

        /// <summary>
        /// Set from the unit family's "WARNING" entries in Outputs.UnitFamily. It only changes the
        /// icon when IsSafetyUnit is also true.
        /// </summary>
        public eOutputBitType BitType
        {
            get
            {
                return _BitType;
            }
            set
            {
                _BitType = value;
            }
        }
        private bool _IsSafetyUnit = false;
        public bool IsSafetyUnit
        {
            get
            {
                return _IsSafetyUnit;
            }
        }

        public void SetToSafetyUnit( bool IsSafetyUnit)
        {
            _IsSafetyUnit = IsSafetyUnit;
        }

        /// <summary>
        /// Copied from the unit family in Outputs.UnitFamily, so it stays empty for outputs added
        /// after that assignment.
        /// </summary>
        private string _ToolTipTextOff = "";
        public string ToolTipTextOff
        {
            get
            {
                return _ToolTipTextOff;
            }
            set
            {
                _ToolTipTextOff = value;
            }
        }
        private string _ToolTipTextOn = "";
        public string ToolTipTextOn
        {
            get
            {
                return _ToolTipTextOn;
            }
            set
            {
                _ToolTipTextOn = value;
            }
        }
        /// <summary>
        /// Klassen Construktor für diese Klasse
        /// </summary>
        public Output() {
            // The default name is the type name, so a default Output counts as used and starts
            // Off.
            InitData(null, this.GetType().Name, 0, 0);
        }
        /// <summary>
        /// Klassen Construktor für diese Klasse
        /// </summary>
        /// <param name="Parent"></param>
        /// <param name="Name"></param>
        /// <param name="Id"></param>
        public Output(Outputs Parent, string Name, Int32 Id) {
            InitData(Parent, Name, Id, 0);
        }

        /// <summary>
        /// Klassen Construktor für diese Klasse
        /// </summary>
        /// <param name="Parent"></param>
        /// <param name="Name"></param>
        /// <param name="Id"></param>
        /// <param name="Command_Bit"></param>
        public Output(Outputs Parent, string Name, Int32 Id, UInt32 Command_Bit)
        {
            InitData(Parent, Name, Id, Command_Bit);
        }

        /// <summary>
        /// Daten Initialisieren
        /// </summary>
        /// <param name="Parent"></param>
        /// <param name="Name"></param>
        /// <param name="Id"></param>
        /// <param name="Command_Bit"></param>
        private void InitData(Outputs Parent, string Name, Int32 Id, UInt32 Command_Bit)
        {
            this.mIsOn = false;
            this.mParent = Parent;
            this.mName = Name;
            // This is the only place OutputState can leave NotUsed. A non-empty name here starts
            // it Off; an empty one fixes it at NotUsed for good. Name must not be null.
            if (Name.Length > 0)
            {
                this.mIsUsed = true;
                this.mOutputState = eOutputTriState.Off;
            }
            else
            {
                this.mIsUsed = false;
                this.mOutputState = eOutputTriState.NotUsed;
            }
            _BitType = eOutputBitType.Info;
            this.mId = Id;
            this.mCommand_Bit = Command_Bit;
        }

        /// <summary>
        /// den Outputstatus setzen
        /// </summary>
        /// <param name="State"></param>
        public void SetOutputState(UInt32 State)
        {
            mOutputState = TriStateCheck(State, mOutputState);
        }
        #endregion
        #region privates
        /// <summary>
        /// NotUsed is final, and IsOn is left as it was for such outputs. Otherwise the result is
        /// On when any bit of Command_Bit is set in State. IsOn is kept in step so OutputItem.IsOn
        /// and the safety evaluation see the same value. Example: Command_Bit 0x20 with State 0x21
        /// gives On, and with State 0x01 gives Off.
        /// </summary>
        private eOutputTriState TriStateCheck(UInt32 State, eOutputTriState Source)
        {
            eOutputTriState retVal = eOutputTriState.NotUsed;
            // darf der Wert sich ändern?
            if (Source == eOutputTriState.NotUsed)
            {
                return retVal;
            }

            // setzen 
            if ((State & mCommand_Bit) != 0)
            {
                retVal = eOutputTriState.On;
                mIsOn = true;
            }
            else
            {
                retVal = eOutputTriState.Off;
                mIsOn = false;
            }

            return retVal;
        }
        #endregion
        #region XML
        public XmlNode ToXml() {
            XmlNode current = GetNewNode("OutputItem");

            current.AppendChild(current.OwnerDocument.ImportNode(GetNewNode("Name", mName), true));
            XmlNode xLanguageItem = current.OwnerDocument.ImportNode(GetNewNode("LanguageItem"), true);
            current.AppendChild(xLanguageItem);

            current.AppendChild(current.OwnerDocument.ImportNode(GetNewNode("Id", mId.ToString()), true));
            current.AppendChild(current.OwnerDocument.ImportNode(GetNewNode("Command_Bit", mCommand_Bit.ToString()), true));

            return current;
        }

        private XmlNode GetNewNode(string Name)
        {
            XmlDocument ADocument = new XmlDocument();
            return ADocument.CreateElement(Name);
        }

        private XmlNode GetNewNode(string Name, string Value)
        {
            XmlDocument ADocument = new XmlDocument();
            XmlElement current = ADocument.CreateElement(Name);
            current.InnerText = Value;
            return current;
        }
        #endregion
        #region ICloneable Members

        /// <summary>
        /// Returns an OutputBase, not an Output, with no parent and without the tooltips.
        /// Outputs.Clone casts the result to OutputBase and relies on this.
        /// </summary>
        public object Clone()
        {
            OutputBase current = new OutputBase(null, mName, mId, mCommand_Bit, mIsOn, mOutputState,_BitType,_IsSafetyUnit);
            return current;
        }

        #endregion
    }
}
