using System;
using System.Xml;

using melleria.protocol.Lecom;

namespace melleria.Os32PlugIns.FreeParameterInfo
{
    /// <summary>
    /// File-side twin of FreeParameter: one free parameter as a parameter file holds it (name,
    /// LECOM code, fixed length, value and default), without a link to the unit.
    /// </summary>
    public class FreeParameterBase
    {
        private string mName = "FreeParameter 0";
        private LecomStandard.Code mCode = new LecomStandard.Code();
        private int mMaxLength = 16;
        private string mValue = "";
        private string mDefault = "";
        private int mId = 0;
        private FreeParametersBase mParent = null;
        private eSafetyUnitStates _SafetyUnitStates = eSafetyUnitStates.StateProgramming;
        private bool _IsSafety = false;

        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }

        /// <summary>
        /// Key is the code string, as in FreeParameter.
        /// </summary>
        public string Key
        {
            get { return mCode.Value; }
        }

        public LecomStandard.Code Code
        {
            get { return mCode; }
            set { mCode = value; }
        }

        public int MaxLength
        {
            get { return mMaxLength; }
            set { mMaxLength = value; }
        }

        public string Value
        {
            get { return mValue; }
            set { mValue = value; }
        }

        public string Default
        {
            get { return mDefault; }
            set { mDefault = value; }
        }

        public int Id
        {
            get { return mId; }
            set { mId = value; }
        }

        public FreeParametersBase Parent
        {
            get { return mParent; }
            set { mParent = value; }
        }

        public eSafetyUnitStates SafetyUnitStates
        {
            get { return _SafetyUnitStates; }
        }

        public bool IsSafety
        {
            get { return _IsSafety; }
        }

        public FreeParameterBase()
        {
        }

        public FreeParameterBase(FreeParametersBase Parent)
        {
            mParent = Parent;
        }

        /// <summary>
        /// Only a safety unit takes the reported state; any other stays at StateProgramming.
        /// </summary>
        public void UpdateUnitSafetyInformation(SafetyUnitInformationMessage Msg)
        {
            _SafetyUnitStates = _IsSafety ? Msg.State : eSafetyUnitStates.StateProgramming;
        }

        public void UpdateIsSafety(bool IsSafety)
        {
            _IsSafety = IsSafety;
        }

        /// <summary>
        /// Name, code, value, length and default, as FreeParameter.GetCvsFormat gives them.
        /// </summary>
        public string GetCvsFormat(string Delimeter)
        {
            string Del = Delimeter.Length > 0 ? Delimeter : ";";
            return mName + Del + mCode.Value + Del + mValue + Del + mMaxLength + Del + mDefault + "\n";
        }

        /// <summary>
        /// Reads &lt;Parameter Name="" Code="" Value="" MaxLength="" Default=""/&gt;; Name, Code,
        /// MaxLength and Default must be there, as in FreeParameter.ReadXml.
        /// </summary>
        public bool ReadXml(XmlNode XmlRoot)
        {
            if (XmlRoot == null)
            {
                return false;
            }
            XmlHelper Helper = new XmlHelper();
            string Name = Helper.GetAttributeValue(XmlRoot, "Name");
            string Code = Helper.GetAttributeValue(XmlRoot, "Code");
            string MaxLength = Helper.GetAttributeValue(XmlRoot, "MaxLength");
            string Default = Helper.GetAttributeValue(XmlRoot, "Default");
            if (Name == string.Empty || Code == string.Empty || MaxLength == string.Empty || Default == string.Empty)
            {
                return false;
            }
            mName = Name;
            if (mCode.IsCode(Code))
            {
                mCode.Value = Code;
            }
            mValue = Helper.GetAttributeValue(XmlRoot, "Value");
            int Length;
            if (Int32.TryParse(MaxLength, out Length))
            {
                mMaxLength = Length;
            }
            mDefault = Default;
            return true;
        }

        /// <summary>
        /// A parameter file holds the value with the definition, so loading is reading.
        /// </summary>
        public bool LoadXml(XmlNode XmlRoot)
        {
            return ReadXml(XmlRoot);
        }

        public XmlNode WriteXml(XmlDocument XmlDoc)
        {
            if (XmlDoc == null)
            {
                return null;
            }
            XmlElement ParaItems = XmlDoc.CreateElement("Parameter");
            ParaItems.SetAttribute("Name", mName);
            ParaItems.SetAttribute("Code", mCode.Value);
            ParaItems.SetAttribute("Value", mValue);
            ParaItems.SetAttribute("MaxLength", mMaxLength.ToString());
            ParaItems.SetAttribute("Default", mDefault);
            return ParaItems;
        }

        public XmlNode GetXml(XmlDocument XmlDoc)
        {
            return WriteXml(XmlDoc);
        }
    }
}
