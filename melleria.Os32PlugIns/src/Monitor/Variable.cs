using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using melleria.protocol;
using melleria.protocol.Lecom;
using melleria.Os32PlugIns.Wrapper;

namespace melleria.Os32PlugIns.Monitor
{
    /// <summary>
    /// One monitor variable as the monitor files describe it: its code in the unit, its names, its
    /// display format and whether it is monitored (IsUsed) and logged (LoggingActive).
    /// </summary>
    public class VariableBase : ICloneable, IEquatable<VariableBase>
    {
        private int mId = 0;
        private string mName = "";
        private string mText = "";
        private bool mIsUsed = false;
        private bool mLoggingActive = false;
        private LecomStandard.Code mCode = new LecomStandard.Code(":0");
        private VariableFormat mFormat = new VariableFormat();
        private object mParent = null;

        public int Id { get { return mId; } set { mId = value; } }

        public string Name { get { return mName; } set { mName = value; } }

        public string Text { get { return mText; } set { mText = value; } }

        public bool IsUsed { get { return mIsUsed; } set { mIsUsed = value; } }

        public bool LoggingActive { get { return mLoggingActive; } set { mLoggingActive = value; } }

        public LecomStandard.Code Code { get { return mCode; } }

        public VariableFormat Format { get { return mFormat; } }

        public VariableFormat.eVariableDisplayFormat DisplayFormat
        {
            get { return mFormat.DisplayFormat; }
            set { mFormat.DisplayFormat = value; }
        }

        /// <summary>
        /// The page (VariablenBase or Variablen) that holds the variable.
        /// </summary>
        public object Parent { get { return mParent; } set { mParent = value; } }

        public VariableBase()
        {
        }

        public VariableBase(object Parent)
        {
            mParent = Parent;
        }

        /// <summary>
        /// Reads Name, Text, Code, IsUsed, LoggingActive and the VariableFormat child; attributes
        /// that are missing keep their values. Returns false without a node.
        /// </summary>
        public virtual bool LoadXml(XmlNode XmlRoot)
        {
            if (XmlRoot == null) return false;

            bool Flag;
            foreach (XmlAttribute AttrObj in XmlRoot.Attributes)
            {
                switch (AttrObj.Name)
                {
                    case "Name":
                        mName = AttrObj.InnerText;
                        break;
                    case "Text":
                        mText = AttrObj.InnerText;
                        break;
                    case "Code":
                        mCode.Value = AttrObj.InnerText;
                        break;
                    case "IsUsed":
                        if (bool.TryParse(AttrObj.InnerText, out Flag)) mIsUsed = Flag;
                        break;
                    case "LoggingActive":
                        if (bool.TryParse(AttrObj.InnerText, out Flag)) mLoggingActive = Flag;
                        break;
                }
            }
            foreach (XmlNode NodeObj in XmlRoot.ChildNodes)
            {
                if (NodeObj.Name == "VariableFormat")
                    mFormat.LoadXml(NodeObj);
            }
            return true;
        }

        public XmlNode GetXml(XmlDocument XmlDoc)
        {
            if (XmlDoc == null) return null;

            XmlNode NewNode = XmlDoc.CreateElement("Variable");
            NewNode.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "Id", mId.ToString()));
            NewNode.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "Name", mName));
            NewNode.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "Text", mText));
            NewNode.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "Code", mCode.Value));
            NewNode.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "IsUsed", mIsUsed.ToString()));
            NewNode.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "LoggingActive", mLoggingActive.ToString()));
            NewNode.AppendChild(mFormat.GetXml(XmlDoc));
            return NewNode;
        }

        private XmlAttribute ErzeugeXmlAttribute(XmlDocument XmlDoc, string Name, string Value)
        {
            XmlAttribute NewAttribute = XmlDoc.CreateAttribute(Name);
            NewAttribute.InnerText = Value;
            return NewAttribute;
        }

        /// <summary>
        /// Not monitored, not logged, the standard format.
        /// </summary>
        public void SetStandardValues()
        {
            mIsUsed = false;
            mLoggingActive = false;
            mFormat.SetStandardValues();
        }

        public void SetToStandard()
        {
            SetStandardValues();
        }

        /// <summary>
        /// Takes Name, Text, Code and IsUsed from Source (a variable of the same Id) and returns how
        /// many of them differed.
        /// </summary>
        public int Update(VariableBase Source)
        {
            if (Source == null || Source.Id != mId) return 0;

            int Result = 0;
            if (mName != Source.Name) { mName = Source.Name; Result++; }
            if (mText != Source.Text) { mText = Source.Text; Result++; }
            if (mCode.Value != Source.Code.Value) { mCode.Value = Source.Code.Value; Result++; }
            if (mIsUsed != Source.IsUsed) { mIsUsed = Source.IsUsed; Result++; }
            return Result;
        }

        /// <summary>
        /// Full also takes the logging flag and the format; then the result is -1 for a null
        /// Source, -2 for another Id and 1 on success, as VariablenBase.Update does.
        /// </summary>
        public int Update(VariableBase Source, bool Full)
        {
            if (!Full) return Update(Source);
            if (Source == null) return -1;
            if (Source.Id != mId) return -2;

            Update(Source);
            mLoggingActive = Source.LoggingActive;
            mFormat.Size = Source.Format.Size;
            mFormat.Sign = Source.Format.Sign;
            mFormat.DisplayFormat = Source.Format.DisplayFormat;
            return 1;
        }

        public object Clone()
        {
            return MemberwiseClone();
        }

        public bool Equals(VariableBase other)
        {
            return other != null && mId == other.Id && mName == other.Name && mText == other.Text
                && mCode.Value == other.Code.Value && mIsUsed == other.IsUsed && mFormat.Equals(other.Format);
        }

        public override string ToString()
        {
            return mId + ";" + mName + ";" + mText + ";" + mCode.Value + ";" + mIsUsed + ";" + mFormat.ToString();
        }
    }

    /// <summary>
    /// A monitor variable of a unit: Read takes its value from the unit through the wrapper of its
    /// Variablen; a logged read is kept in LogList.
    /// </summary>
    public class Variable : VariableBase
    {
        private int mValue = 0;
        private VariableLogList mLogList;

        public Variable() : this(null)
        {
        }

        public Variable(Variablen Parent) : base(Parent)
        {
            mLogList = new VariableLogList(this);
        }

        public Variable(Variablen Parent, LecomStandard.Code Code) : this(Parent)
        {
            this.Code.Value = Code.Value;
        }

        /// <summary>
        /// The value of the last good read, or as the unit's value table gave it.
        /// </summary>
        public int Value { get { return mValue; } set { mValue = value; } }

        public void TakeValue(int Value)
        {
            mValue = Value;
        }

        /// <summary>
        /// Where SaveLogging writes the log.
        /// </summary>
        public DirectoryInfo Directory { get; set; }

        /// <summary>
        /// The value in the variable's format (size, sign, binary, decimal or hex).
        /// </summary>
        public string DisplayValue { get { return Format.Convert(mValue); } }

        public VariableLogList LogList { get { return mLogList; } }

        public VariableLogList VariableLogList { get { return mLogList; } }

        private Os32FileWrapper FileWrapper
        {
            get
            {
                Variablen Page = Parent as Variablen;
                return Page == null ? null : Page.FileWrapper;
            }
        }

        /// <summary>
        /// Reads the value from the unit. Returns the wrapper's result: negative on an error (the
        /// value stays), COMMUNICATION_ERROR without a wrapper.
        /// </summary>
        public int Read()
        {
            Os32FileWrapper Wrapper = FileWrapper;
            if (Wrapper == null) return ErrorReporting.eError.COMMUNICATION_ERROR;

            Os32FileWrapper.sResultInt Result = Wrapper.ReadInt(Code);
            if (Result.Result >= 0)
                mValue = Result.Value;
            return Result.Result;
        }

        /// <summary>
        /// Reads the value with the time of the request, for logging.
        /// </summary>
        public int Read(out Os32FileWrapper.sResultStringWithTimeLog Result)
        {
            Result = new Os32FileWrapper.sResultStringWithTimeLog();
            Os32FileWrapper Wrapper = FileWrapper;
            if (Wrapper == null) return Result.Result = ErrorReporting.eError.COMMUNICATION_ERROR;

            Result = Wrapper.ReadStringWithTimeLog(Code);
            int Number;
            if (Result.Result >= 0)
            {
                if (!int.TryParse(Result.Value, out Number))
                    return Result.Result = ErrorReporting.eError.CONVERTING_ERROR;
                mValue = Number;
            }
            return Result.Result;
        }

        public void ClearLogging()
        {
            mLogList.Clear();
        }

        /// <summary>
        /// Writes the logged reads to &lt;Directory&gt;\&lt;Text&gt;.log, one "time;value" line each.
        /// </summary>
        public bool SaveLogging()
        {
            if (Directory == null) return false;
            List<string> Lines = new List<string>();
            Lines.Add("Time;" + Text + " (" + Code.Value + ")");
            foreach (VariableLogEntry Entry in mLogList.Entries)
                Lines.Add(Entry.LogTime.Value + ";" + Entry.Value);
            try
            {
                File.WriteAllLines(Path.Combine(Directory.FullName, Text + ".log"), Lines);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Decimal, then Hex, then Binary, then Decimal again.
        /// </summary>
        public void NextDisplayFormat()
        {
            switch (DisplayFormat)
            {
                case VariableFormat.eVariableDisplayFormat.Decimal:
                    DisplayFormat = VariableFormat.eVariableDisplayFormat.Hex;
                    break;
                case VariableFormat.eVariableDisplayFormat.Hex:
                    DisplayFormat = VariableFormat.eVariableDisplayFormat.Binary;
                    break;
                default:
                    DisplayFormat = VariableFormat.eVariableDisplayFormat.Decimal;
                    break;
            }
        }

        /// <summary>
        /// Takes text and code of a monitor table entry of the unit, and its value.
        /// </summary>
        public unsafe void UpdateWithNewParotocollData(UnitPlugIns.NewFirmwareStructure.sMonitor Data, int Value)
        {
            Text = new string((sbyte*)Data.Text, 0, 24).TrimEnd('\0');
            Code.Value = new string((sbyte*)Data.Code, 0, 2).TrimEnd('\0');
            mValue = Value;
        }
    }

    /// <summary>
    /// One logged read: its time and value.
    /// </summary>
    public class VariableLogEntry
    {
        public TimeStamp LogTime { get; private set; }

        public string Value { get; private set; }

        public VariableLogEntry(Os32FileWrapper.sResultStringWithTimeLog Source)
        {
            LogTime = Source.LogTime;
            Value = Source.Value;
        }

        public VariableLogEntry(Os32FileWrapper.sResultIntWithTimeLog Source)
        {
            LogTime = Source.LogTime;
            Value = Source.Value.ToString();
        }
    }

    /// <summary>
    /// The logged reads of a variable, oldest first.
    /// </summary>
    public class VariableLogList
    {
        private List<VariableLogEntry> mEntries = new List<VariableLogEntry>();

        public VariableBase Parent { get; set; }

        public VariableLogEntry LastEntry
        {
            get { return mEntries.Count == 0 ? null : mEntries[mEntries.Count - 1]; }
        }

        public VariableLogList(VariableBase Parent)
        {
            this.Parent = Parent;
        }

        public List<VariableLogEntry> Entries { get { return mEntries; } }

        public void Add(Os32FileWrapper.sResultStringWithTimeLog Source)
        {
            mEntries.Add(new VariableLogEntry(Source));
        }

        /// <summary>
        /// A value of the page's value block, read at the block's time.
        /// </summary>
        public void Add(Os32FileWrapper.sResultIntWithTimeLog Source, string PageName)
        {
            mEntries.Add(new VariableLogEntry(Source));
        }

        public void Clear()
        {
            mEntries.Clear();
        }
    }
}
