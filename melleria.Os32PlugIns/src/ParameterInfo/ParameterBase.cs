using System;
using System.Globalization;
using System.Xml;
using melleria.protocol.Lecom;

namespace melleria.Os32PlugIns.ParameterInfo
{
    /// <summary>
    /// One parameter as a data file holds it: name, code, value and the unit's limits. Values are
    /// kept as the unit sends them, integers with Zeichen decimal places (Value 125 with Zeichen 1
    /// is shown as 12.5); the low nibble of Stellen is the number of digits, its high nibble allows
    /// a sign.
    /// </summary>
    public class ParameterBase : ICloneable
    {
        private string mName = string.Empty;

        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }

        /// <summary>
        /// The parameter's text as the unit names it; the same as Name.
        /// </summary>
        public string Text
        {
            get { return mName; }
        }

        private LecomStandard.Code mCode = new LecomStandard.Code();

        public LecomStandard.Code Code
        {
            get { return mCode; }
            set { mCode = value; }
        }

        public string CodeValue
        {
            get { return mCode.Value; }
        }

        private string mKey = null;

        /// <summary>
        /// The key in the parent's children: the code, unless set otherwise (dummy entries).
        /// </summary>
        public string Key
        {
            get { return mKey ?? mCode.Value; }
            set { mKey = value; }
        }

        private int mId = 0;

        public int Id
        {
            get { return mId; }
            set { mId = value; }
        }

        protected int mValue = 0;

        public int Value
        {
            get { return mValue; }
            set { mValue = value; }
        }

        private int mMinimum = 0;

        public int Minimum
        {
            get { return mMinimum; }
            set { mMinimum = value; }
        }

        private int mMaximum = 0;

        public int Maximum
        {
            get { return mMaximum; }
            set { mMaximum = value; }
        }

        private int mDefault = Int32.MinValue;

        /// <summary>
        /// Int32.MinValue when the unit gives no default.
        /// </summary>
        public int Default
        {
            get { return mDefault; }
            set { mDefault = value; }
        }

        private int mStellen = 0;

        public int Stellen
        {
            get { return mStellen; }
            set { mStellen = value; }
        }

        private int mZeichen = 0;

        public int Zeichen
        {
            get { return mZeichen; }
            set { mZeichen = value; }
        }

        private bool mIsBlocked = false;

        public bool IsBlocked
        {
            get { return mIsBlocked; }
            set { mIsBlocked = value; }
        }

        private ParametersBase mParent = null;

        public ParametersBase Parent
        {
            get { return mParent; }
            set { mParent = value; }
        }

        /// <summary>
        /// The value with Zeichen decimal places in the current culture, e.g. 125 with Zeichen 1
        /// gives "12.5".
        /// </summary>
        public virtual string ValueAsString
        {
            get { return FormatValue(mValue); }
        }

        public ParameterBase()
        {
        }

        public ParameterBase(string Name, string Code, ParametersBase Parent)
        {
            mName = Name;
            mCode = new LecomStandard.Code(Code);
            mParent = Parent;
        }

        /// <summary>
        /// Decimal places beyond 9 are taken as 9.
        /// </summary>
        protected decimal Scale
        {
            get
            {
                decimal scale = 1;
                for (int i = 0; i < Math.Min(Math.Max(mZeichen, 0), 9); i++)
                    scale *= 10;
                return scale;
            }
        }

        protected string FormatValue(int Source)
        {
            int places = Math.Min(Math.Max(mZeichen, 0), 9);
            return (Source / Scale).ToString("F" + places, CultureInfo.CurrentCulture);
        }

        public string GetCvsFormat(string Delimeter)
        {
            return mName + Delimeter + mCode.Value + Delimeter + ValueAsString + Delimeter + mMinimum + Delimeter
                + mMaximum + Delimeter + mStellen + Delimeter + mZeichen + "\n";
        }

        /// <summary>
        /// A copy that holds only the data, as a file keeps it.
        /// </summary>
        public virtual object Clone()
        {
            ParameterBase item = new ParameterBase(mName, mCode.Value, null);
            item.Key = Key;
            item.Id = mId;
            item.Value = mValue;
            item.Minimum = mMinimum;
            item.Maximum = mMaximum;
            item.Default = mDefault;
            item.Stellen = mStellen;
            item.Zeichen = mZeichen;
            item.IsBlocked = mIsBlocked;
            return item;
        }

        #region XML
        /// <summary>
        /// Reads a ParameterItem as GetXml writes it; false when it has no valid code.
        /// </summary>
        public bool LoadXml(XmlNode XmlRoot)
        {
            foreach (XmlNode node in XmlRoot.ChildNodes)
            {
                string text = node.InnerText;
                switch (node.Name)
                {
                    case "Name": mName = text; break;
                    case "Code": mCode = new LecomStandard.Code(text); break;
                    case "Value": mValue = ToInt(text, mValue); break;
                    case "Minimum": mMinimum = ToInt(text, mMinimum); break;
                    case "Maximum": mMaximum = ToInt(text, mMaximum); break;
                    case "Default": mDefault = ToInt(text, mDefault); break;
                    case "Stellen": mStellen = ToInt(text, mStellen); break;
                    case "Zeichen": mZeichen = ToInt(text, mZeichen); break;
                }
            }

            return mCode.IsCode(mCode.Value);
        }

        private static int ToInt(string Text, int Old)
        {
            int value;
            return Int32.TryParse(Text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : Old;
        }

        public XmlNode GetXml(XmlDocument XmlDoc)
        {
            if (XmlDoc == null)
                return null;

            XmlNode Item = XmlDoc.CreateElement("ParameterItem");
            AddNode(XmlDoc, Item, "Name", mName);
            AddNode(XmlDoc, Item, "Code", mCode.Value);
            AddNode(XmlDoc, Item, "Value", mValue.ToString(CultureInfo.InvariantCulture));
            AddNode(XmlDoc, Item, "Minimum", mMinimum.ToString(CultureInfo.InvariantCulture));
            AddNode(XmlDoc, Item, "Maximum", mMaximum.ToString(CultureInfo.InvariantCulture));
            AddNode(XmlDoc, Item, "Default", mDefault.ToString(CultureInfo.InvariantCulture));
            AddNode(XmlDoc, Item, "Stellen", mStellen.ToString(CultureInfo.InvariantCulture));
            AddNode(XmlDoc, Item, "Zeichen", mZeichen.ToString(CultureInfo.InvariantCulture));
            return Item;
        }

        /// <summary>
        /// With ErrorLogging the item also tells its running number and whether it is blocked.
        /// </summary>
        public XmlNode GetXml(XmlDocument XmlDoc, bool ErrorLogging)
        {
            XmlNode Item = GetXml(XmlDoc);
            if (Item != null && ErrorLogging)
            {
                AddNode(XmlDoc, Item, "Id", mId.ToString(CultureInfo.InvariantCulture));
                AddNode(XmlDoc, Item, "IsBlocked", mIsBlocked.ToString());
            }
            return Item;
        }

        internal static void AddNode(XmlDocument XmlDoc, XmlNode Parent, string Name, string Text)
        {
            XmlNode Node = XmlDoc.CreateElement(Name);
            Node.InnerText = Text;
            Parent.AppendChild(Node);
        }
        #endregion
    }
}
