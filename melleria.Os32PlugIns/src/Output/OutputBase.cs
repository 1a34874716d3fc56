/*
 * Detached copy of one output bit. It holds the name, id, command bit mask, on-state, tri-state
 * display state, bit type and safety flag that Output.Clone passes in, and it belongs to an
 * OutputsBase rather than to the live Outputs. SetOutputState recomputes the tri-state from a
 * status word by masking it with Command_Bit. The XML methods write the bit either in the plain
 * OutputItem form or, for error logging, as one attribute-only Output element.
 */
using System;
using System.Xml;

namespace melleria.Os32PlugIns.Output
{
    public class OutputBase : ICloneable
    {
        /// <summary>
        /// Key of this output in OutputsBase.Children; Outputs.Clone adds each copy under this
        /// value.
        /// </summary>
        private int mId = 0;

        #region Variables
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
        private OutputsBase mParent;
        /// <summary>
        /// status Anzeige
        /// </summary>
        private eOutputTriState mOutputState;
        /// <summary>
        /// True exactly when Name is non-empty; set by InitData and the Name setter, never
        /// directly.
        /// </summary>
        private bool mIsUsed = false;
        private eOutputBitType _BitType = eOutputBitType.Info;
        #endregion
        #region Propeties
        /// <summary>
        /// Beschreibung des Bit (lesen/Schreiben)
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
                // An empty name marks the output unused, and a null name throws here because
                // Length is read. Only IsUsed changes, not OutputState, so renaming an output from
                // empty to a real name leaves it NotUsed, and SetOutputState keeps it there.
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
        public int Id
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
        public bool IsUsed
        {
            get
            {
                return mIsUsed;
            }
        }

        /// <summary>
        /// Class Parent dieses Objektes (lesen/Schreiben)
        /// </summary>
        public OutputsBase Parent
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

        /// <summary>
        /// Bit Type (Info oder Warning, in Abhängigkeit von IS_Safety)
        /// </summary>
        public eOutputBitType BitType
        {
            // Read-only here; it can only be given through the constructor.
            get
            {
                return _BitType;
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

        public void SetToSafetyUnit(bool IsSafetyUnit)
        {
            _IsSafetyUnit = IsSafetyUnit;
        }

        /// <summary>
        /// Copied in through the constructor; SetOutputState does not update it, so it can differ
        /// from OutputState after a new status word.
        /// </summary>
        private bool mIsOn = false;
        public bool IsOn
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
        #endregion
        #region public methods
        public OutputBase()
        {
            // The default name is the type name, so IsUsed is true, yet the state starts as
            // NotUsed, which SetOutputState never leaves.
            InitData(null, this.GetType().Name, 0, 0, false, eOutputTriState.NotUsed, eOutputBitType.Info, false);
        }

        public OutputBase(OutputsBase Parent,
                            string Name,
                            int Id,
                            UInt32 Command_Bit,
                            bool IsOn,
                            eOutputTriState OutputState,
                            eOutputBitType Bit_Type,
                            bool IsSafetyUnit)
        {
            InitData(Parent,
                            Name,
                            Id,
                            Command_Bit,
                            IsOn,
                            OutputState,
                            Bit_Type,
                            IsSafetyUnit);
        }

        private void InitData(OutputsBase Parent,
                              string Name,
                              int Id,
                              UInt32 Command_Bit,
                              bool IsOn,
                              eOutputTriState OutputState,
                              eOutputBitType Bit_Type,
                              bool IsSafetyUnit)
        {
            this.mParent = Parent;
            this.mName = Name;
            // IsUsed follows the name, but OutputState is taken as given, so the two are not
            // cross-checked here.
            if (Name.Length > 0)
            {
                this.mIsUsed = true;
            }
            else
            {
                this.mIsUsed = false;
            }
            this.mId = Id;
            this.mCommand_Bit = Command_Bit;
            this.mIsOn = IsOn;
            this.mOutputState = OutputState;
            this._BitType = Bit_Type;
            this._IsSafetyUnit = IsSafetyUnit;
        }

        public void SetOutputState(UInt32 State)
        {
            mOutputState = TriStateCheck(State, mOutputState);
        }
        #endregion
        #region privates
        /// <summary>
        /// NotUsed is sticky: once an output is NotUsed, every later status word leaves it NotUsed.
        /// Otherwise the result is On if any bit of Command_Bit is set in State, else Off. For
        /// example, Command_Bit 0x04 with State 0x06 masks to 0x04, so On, and State 0x02 masks to
        /// 0, so Off. A Command_Bit of 0 always gives Off.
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
            retVal = eOutputTriState.Off;
            if ((State & mCommand_Bit) != 0)
            {
                retVal = eOutputTriState.On;
            }

            return retVal;
        }

        #endregion
        #region XML
        public XmlNode ToXml()
        {
            // Each GetNewNode call makes its own XmlDocument, so children must be imported into
            // the owner document of current before AppendChild, which throws for a node from
            // another document.
            XmlNode current = GetNewNode("OutputItem");
            XmlDocument doc = current.OwnerDocument;

            current.AppendChild(doc.ImportNode(GetNewNode("Name", mName), true));
            // Written as an empty element.
            XmlNode xLanguageItem = doc.ImportNode(GetNewNode("LanguageItem"), true);
            current.AppendChild(xLanguageItem);

            current.AppendChild(doc.ImportNode(GetNewNode("Id", mId.ToString()), true));
            current.AppendChild(doc.ImportNode(GetNewNode("Command_Bit", mCommand_Bit.ToString()), true));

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

        /// <summary>
        /// den Output als Xml Struktur erzeugen
        /// </summary>
        /// <param name="XmlDoc"></param>
        /// <returns></returns>
        public XmlNode GetXml(XmlDocument XmlDoc)
        {
            // Unlike ToXml, nodes end up in the caller's document and no LanguageItem element is
            // written.
            if (XmlDoc == null) return null;
            XmlNode current = XmlDoc.CreateElement("OutputItem");
            current.AppendChild(XmlDoc.ImportNode(GetNewNode("Name", mName), true));
            current.AppendChild(XmlDoc.ImportNode(GetNewNode("Id", mId.ToString()), true));
            current.AppendChild(XmlDoc.ImportNode(GetNewNode("Command_Bit", mCommand_Bit.ToString()), true));
            return current;
        }

        /// <summary>
        /// Ausgabe der Optimierten Xml Struktur für die LogDateien
        /// </summary>
        /// <param name="XmlDoc"></param>
        /// <param name="ErrorLogging"></param>
        /// <returns></returns>
        public XmlNode GetXml(XmlDocument XmlDoc, bool ErrorLogging)
        {
            if (XmlDoc == null) return null;
            // With ErrorLogging false this is the same as the one-argument overload.
            if (!ErrorLogging) return GetXml(XmlDoc);
            // The log form puts everything in attributes of one Output element and adds
            // OutputState, Bit_Type and IsSafetyUnit, which the other forms leave out. Enum and
            // bool values are written with ToString, e.g. "On" and "True".
            XmlNode current = XmlDoc.CreateElement("Output");
            current.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "Id", mId.ToString()));
            current.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "Name", mName.ToString()));
            current.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "OutputState", mOutputState.ToString()));
            current.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "Command_Bit", mCommand_Bit.ToString()));
            current.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "Bit_Type", _BitType.ToString()));
            current.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "IsSafetyUnit", _IsSafetyUnit.ToString()));

            return current;
        }

        /// <summary>
        /// Attributes are created in XmlDoc itself, so the element can take them without importing.
        /// </summary>
        private XmlAttribute ErzeugeXmlAttribute(XmlDocument XmlDoc, string Name, string Value)
        {
            XmlAttribute current = XmlDoc.CreateAttribute(Name);
            current.InnerText = Value;
            return current;
        }
        #endregion
        #region ICloneable Members

        public object Clone()
        {
            // Shallow copy: the copy refers to the same Parent object; all other fields are values
            // or strings.
            return this.MemberwiseClone();
        }

        #endregion
    }
}
