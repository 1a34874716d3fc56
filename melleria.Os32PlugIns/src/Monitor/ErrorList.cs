/*
 * Models a 32-bit error word as named bits and stores their display settings in XML. ErrorEntry
 * owns one bit, found by shifting 1 left by its index, and turns a raw word into a true/false
 * Value. ErrorEntries builds 32 such entries keyed 0 to 31 and derives its own Value from them.
 * ErrorList starts with lists at keys 0 and 1. Raw words flow down through Update(int), while
 * Update(other) merges names, texts and flags from a second tree and returns how many fields
 * changed. LoadXml and GetXml nest as ErrorList, Errors and Error elements, and the ErrorLogging
 * overloads write a reduced form that carries current values instead of settings.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace melleria.Os32PlugIns.Monitor
{
    /// <summary>
    /// One bit of an error word, with its name, its on and off messages and a visibility setting;
    /// it belongs to an ErrorEntries list through Parent.
    /// </summary>
    public class ErrorEntry
    {
        #region event
        #region Daten aktualisieren
        /// <summary>
        /// Raises ValueChanged with the given sender; nothing happens when no handler is attached.
        /// </summary>
        private void OnValueChanged(object sender, EventArgs e)
        {
            if (ValueChanged != null)
            {
                ValueChanged(sender, e);
            }
        }

        public event EventHandler ValueChanged = null;
        #endregion
        #endregion

        #region minicmarker
        /// <summary>
        /// Bit selected by this entry. The constructors that take an index set it to 1 shifted left
        /// by that index, so index 3 gives 0x0008; the parameterless constructor leaves 0x0001,
        /// which matches index 0.
        /// </summary>
        private int _Mask = 0x0001;

        public int Index
        {
            get
            {
                return _Index;
            }
        }
        private int _Index = 0;
        #endregion

        #region Properties allgemein

        private bool _Value = false;
        /// <summary>
        /// if true, error; flase, OK
        /// </summary>
        public bool Value
        {
            get { return _Value; }
        }

        private string _Name = "";
        /// <summary>
        /// the name of the error entry
        /// </summary>
        public string Name
        {
            get { return _Name; }
        }

        /// <summary>
        /// Loaded from the ShowEntry attribute; any text other than ALWAYS or ERRORONLY maps back
        /// to Reserved, and the logging XML of the list leaves Reserved entries out.
        /// </summary>
        private eErrorEntryShow _ShowEntry = eErrorEntryShow.Reserved;
        /// <summary>
        /// If reserved; not visible
        /// </summary>
        public eErrorEntryShow ShowEntry
        {
            get { return _ShowEntry; }
        }


        private string _OnText = "Error active";
        /// <summary>
        /// the message text when error is set.
        /// </summary>
        public string OnText
        {
            get { return _OnText; }
        }

        private string _OffText = "no Error";
        /// <summary>
        /// the message text when error is not set.
        /// </summary>
        public string OffText
        {
            get { return _OffText; }
        }
        #endregion

        #region parent
        private ErrorEntries _Parent = null;

        public ErrorEntries Parent
        {
            get
            {
                return _Parent;
            }
        }
        #endregion

        #region constructor
        /// <summary>
        /// Index stays 0, so the name is "Error 0" and the mask is bit 0.
        /// </summary>
        public ErrorEntry()
        {
            _Name = "Error " + _Index.ToString();
        }
        public ErrorEntry(int Index)
        {
            _Index = Index;
            _Mask = (0x0001 << _Index);
            _Name = "Error " + _Index.ToString();
        }

        /// <summary>
        /// Used by ErrorEntries.InitEntries, which passes the list itself so each entry knows its
        /// owner.
        /// </summary>
        public ErrorEntry(int Index, ErrorEntries Parent)
        {
            _Index = Index;
            _Mask = (0x0001 << _Index);
            _Name = "Error " + _Index.ToString();
            _Parent = Parent;
        }
        #endregion

        /// <summary>
        /// Value is true when this entry's bit is set in Source. With index 3 (mask 0x0008), Source
        /// 0x000A gives true and 0x0002 gives false. ValueChanged fires on every call, also when
        /// Value did not change.
        /// </summary>
        public void Update(int Source)
        {
            bool BValue = false;

            if ((Source & _Mask) != 0)
            {
                BValue = true;
            }
            _Value = BValue;
            OnValueChanged(this, new EventArgs());
        }

        /// <summary>
        /// Copies Name, OnText, OffText and ShowEntry from Source and counts each field that
        /// differed, so a full mismatch returns 4. A null Source, or one with another Index, leaves
        /// this entry untouched and returns 0. Value and the mask are not copied.
        /// </summary>
        public int Update(ErrorEntry Source)
        {
            if (Source == null)
            {
                return 0;
            }

            int Changes = 0;
            if (!_Index.Equals(Source.Index))
            {
                return Changes;
            }

            if (!_Name.Equals(Source.Name))
            {
                _Name = Source.Name;
                Changes += 1;
            }

            if (!_OnText.Equals(Source.OnText))
            {
                _OnText = Source.OnText;
                Changes += 1;
            }

            if (!_OffText.Equals(Source.OffText))
            {
                _OffText = Source.OffText;
                Changes += 1;
            }

            if (!_ShowEntry.Equals(Source.ShowEntry))
            {
                _ShowEntry = Source.ShowEntry;
                Changes += 1;
            }

            return Changes;
        }



        #region xmlhandling
        /// <summary>
        /// All five attributes Id, Name, OnText, OffText and ShowEntry must be present and
        /// non-empty, and Id must parse to this entry's own index; otherwise false is returned.
        /// Unknown attributes are ignored.
        /// </summary>
        public bool LoadXml(XmlNode XmlRoot)
        {
            if (XmlRoot == null)
            {
                return false;
            }

            int Id = 0;
            string SId = String.Empty;
            string SName = String.Empty;
            string SOnText = String.Empty;
            string SOffText = String.Empty;
            string SShowEntry = String.Empty;
            foreach (XmlAttribute Attribute in XmlRoot.Attributes)
            {
                switch (Attribute.Name)
                {
                    case "Id":
                        SId = Attribute.InnerText;
                        break;
                    case "Name":
                        SName = Attribute.InnerText;
                        break;
                    case "OnText":
                        SOnText = Attribute.InnerText;
                        break;
                    case "OffText":
                        SOffText = Attribute.InnerText;
                        break;
                    case "ShowEntry":
                        SShowEntry = Attribute.InnerText;
                        break;
                }
            }
            // Fields are only written after every check passes, so a rejected node leaves the
            // entry as it was.
            if ((SId != String.Empty) && (SName != String.Empty) && (SOnText != String.Empty) && (SOffText != String.Empty) && (SShowEntry != String.Empty))
            {
                if (!Int32.TryParse(SId, out Id))
                {
                    return false;
                }
                if (_Index != Id)
                {
                    return false;
                }

                _Name = SName;
                _OnText = SOnText;
                _OffText = SOffText;
                // Matching is case-insensitive, which pairs with GetXml writing the upper-cased
                // enum name, so a saved entry reloads to the same setting.
                switch (SShowEntry.ToUpper())
                {
                    case "ALWAYS":
                        _ShowEntry = eErrorEntryShow.Always;
                        break;
                    case "ERRORONLY":
                        _ShowEntry = eErrorEntryShow.ErrorOnly;
                        break;
                    default:
                        _ShowEntry = eErrorEntryShow.Reserved;
                        break;
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Writes the full settings form of the entry, using the attribute names and the ShowEntry
        /// spelling that LoadXml reads back. Returns null when XmlDoc is null.
        /// </summary>
        public XmlNode GetXml(XmlDocument XmlDoc)
        {
            if (XmlDoc == null)
            {
                return null;
            }
            XmlNode XmlRoot = XmlDoc.CreateElement("Error");

            XmlRoot.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "Id", _Index.ToString()));
            XmlRoot.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "Name", _Name));
            XmlRoot.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "OnText", _OnText));
            XmlRoot.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "OffText", _OffText));
            XmlRoot.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "ShowEntry", _ShowEntry.ToString().ToUpper()));

            return XmlRoot;
        }

        /// <summary>
        /// With ErrorLogging false this is the plain GetXml. With true the element carries only Id,
        /// Name and the current Value as "True" or "False". That form is for logging, not
        /// reloading: LoadXml would reject it for missing attributes.
        /// </summary>
        public XmlNode GetXml(XmlDocument XmlDoc, bool ErrorLogging)
        {
            if (XmlDoc == null)
            {
                return null;
            }

            if (!ErrorLogging)
            {
                return GetXml(XmlDoc);
            }

            XmlNode XmlRoot = XmlDoc.CreateElement("Error");

            XmlRoot.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "Id", _Index.ToString()));
            XmlRoot.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "Name", _Name));
            XmlRoot.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "Value", _Value.ToString()));

            return XmlRoot;
        }

            /// <summary>
            /// Creates an attribute owned by XmlDoc; it must come from the same document that the
            /// element is appended to.
            /// </summary>
            XmlAttribute ErzeugeXmlAttribute(XmlDocument XmlDoc, string Name, string Value)
        {
            XmlAttribute Att = XmlDoc.CreateAttribute(Name);
            Att.InnerText = Value;
            return Att;
        }
        #endregion

        /// <summary>
        /// One semicolon-separated line per entry, ending in a newline: index, name, on text, off
        /// text and ShowEntry. ErrorEntries prefixes it with its own index and name.
        /// </summary>
        public override string ToString()
        {
            string  Retu = _Index + ";" + _Name + ";" + _OnText + ";" + _OffText + ";" + _ShowEntry.ToString() + "\n";
            return Retu;
        }
    }

    /// <summary>
    /// A 32-entry error word. Entry keys and entry indexes both run 0 to 31, so bit i of the word
    /// belongs to key i. The list adds its own name, a Code string and a ShowAll flag to the
    /// entries.
    /// </summary>
    public class ErrorEntries
    {
        #region event
        #region Daten aktualisieren
        private void OnValueChanged(object sender, EventArgs e)
        {
            if (ValueChanged != null)
            {
                ValueChanged(sender, e);
            }
        }

        public event EventHandler ValueChanged = null;
        #endregion
        #endregion

        #region data
        #region Getter

        private bool _Value = false;
        /// <summary>
        /// if true, there is an error inside the list.
        /// </summary>
        public bool Value
        {
            get { return _Value; }
        }

        private string _Name = "";
        /// <summary>
        /// the name of the error entry
        /// </summary>
        public string Name
        {
            get { return _Name; }
        }

        private bool _ShowAll = true;
        /// <summary>
        /// Determines, if all entries are shown.
        /// </summary>
        public bool ShowAll
        {
            get
            {
                return _ShowAll;
            }
        }

        private int _Index = 0;
        public int Index
        {
            get
            {
                return _Index;
            }
        }

        /// <summary>
        /// Loaded and saved as the Code attribute and copied by Update(ErrorEntries); nothing in
        /// these classes interprets its value.
        /// </summary>
        private string _Code = ":1";
        /// <summary>
        /// Represents the command code. Naming ":1" ist also allowed. An single char only, to everwrite the system).
        /// </summary>
        public string Code
        {
            get
            {
                return _Code;
            }
        }

        /// <summary>
        /// The constructors fill it with exactly 32 entries. The dictionary itself is handed out,
        /// so callers can change its content.
        /// </summary>
        private Dictionary<int, ErrorEntry> _Entries = new Dictionary<int, ErrorEntry>();
        /// <summary>
        /// THe entries, already generated. 32 Entries per default
        /// </summary>
        public Dictionary<int, ErrorEntry> Entries
        {
            get { return _Entries; }
        }

        /// <summary>
        /// Check, if the given key is known
        /// </summary>
        /// <param name="Key"></param>
        /// <returns></returns>
        public bool Exist(int Key)
        {
            return _Entries.ContainsKey(Key);
        }

        #endregion
        #endregion

        #region constructor
        public ErrorEntries(int Index)
        {
            _Index = Index;
            InitEntries();
            _Name = "Error list " + _Index.ToString();
        }

        public ErrorEntries()
        {
            InitEntries();
            _Name = "Error list " + _Index.ToString();
        }

        /// <summary>
        /// _Entries.Count equals i at each pass, so every entry gets index i and mask bit i, and
        /// all 32 bits of an int are covered once. This must run before anything reads _Entries.
        /// </summary>
        private void InitEntries()
        {
            for (int i = 0; i < 32; i++)
            {
                ErrorEntry Ee = new ErrorEntry(_Entries.Count, this);
                _Entries.Add(i, Ee);
            }
        }
        #endregion

        /// <summary>
        /// Pushes the same raw word into every entry, so each entry raises its own ValueChanged. It
        /// then sets Value to the OR of all entries and raises this list's ValueChanged once.
        /// Because the 32 masks cover every bit, Value ends up true exactly when Source is not
        /// zero: 0x00000100 sets only entry 8 and makes Value true.
        /// </summary>
        public void Update(int Source)
        {
            bool BValue = false;
            foreach (ErrorEntry EErrorEntry in _Entries.Values)
            {
                EErrorEntry.Update(Source);
                BValue |= EErrorEntry.Value;
            }
            _Value = BValue;
            OnValueChanged(this, new EventArgs());
        }

        /// <summary>
        /// Merges the list-level fields and then each entry whose index also exists in
        /// Source.Entries. The result is the number of list-level changes plus every entry's own
        /// count. A null Source or a different Index returns 0 without changes.
        /// </summary>
        public int Update(ErrorEntries Source)
        {
            int Changes = 0;
            if (Source == null)
            {
                return Changes;
            }

            if (!_Index.Equals(Source.Index))
            {
                return Changes;
            }

            if (!_Name.Equals(Source.Name))
            {
                _Name = Source.Name;
                Changes += 1;
            }

            if (!_Code.Equals(Source.Code))
            {
                _Code = Source.Code;
                Changes += 1;
            }

            if (!_ShowAll.Equals(Source.ShowAll))
            {
                _ShowAll = Source.ShowAll;
                Changes += 1;
            }

            foreach (ErrorEntry Entry in _Entries.Values)
            {
                if (Source.Entries.ContainsKey(Entry.Index))
                {
                    ErrorEntry ErrEntry = Source.Entries[Entry.Index];
                    Changes += Entry.Update(ErrEntry);
                }

            }
            return Changes;
        }

        #region xmlhandling
        /// <summary>
        /// Needs Id, Name, ShowAll and Code, all non-empty, with Id equal to this list's index;
        /// otherwise it returns false and nothing changes. After that, each child Error node goes
        /// to the entry with the same Id.
        /// </summary>
        public bool LoadXml(XmlNode XmlRoot)
        {
            if (XmlRoot == null)
            {
                return false;
            }

            int Id = 0;
            string SId = String.Empty;
            string SName = String.Empty;
            string SShowAll = String.Empty;
            string SCode = String.Empty;
            foreach (XmlAttribute Attribute in XmlRoot.Attributes)
            {
                switch (Attribute.Name)
                {
                    case "Id":
                        SId = Attribute.InnerText;
                        break;
                    case "Name":
                        SName = Attribute.InnerText;
                        break;
                    case "ShowAll":
                        SShowAll = Attribute.InnerText;
                        break;
                    case "Code":
                        SCode = Attribute.InnerText;
                        break;
                }
            }
            if ((SId != String.Empty) && (SName != String.Empty) && (SShowAll != String.Empty) && (SCode != String.Empty))
            {
                if (!Int32.TryParse(SId, out Id))
                {
                    return false;
                }
                if (_Index != Id)
                {
                    return false;
                }

                _Name = SName;
                _Code = SCode;

                // Only "TRUE" in any case gives true. GetXml writes "True" or "False", so saved
                // values round-trip, and any other text reads as false.
                switch (SShowAll.ToUpper())
                {
                    case "TRUE":
                        _ShowAll = true;
                        break;
                    default:
                        _ShowAll = false;
                        break;
                }



                // Child nodes whose Id is missing or is not a known key are skipped. An entry's
                // own LoadXml result is not checked, so one bad Error node neither stops the
                // others nor changes the returned true.
                foreach (XmlNode node in XmlRoot.ChildNodes)
                {
                    switch (node.Name)
                    {
                        case "Error":
                            int Number = GetIdFromNode(node);
                            if (_Entries.ContainsKey(Number))
                            {
                                _Entries[Number].LoadXml(node);
                            }
                            break;

                    }
                }

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the Id attribute as an int: -1 when the attribute is absent or empty, -10 when
        /// it does not parse. Neither value is a key of the entry dictionary.
        /// </summary>
        int GetIdFromNode(XmlNode XmlRoot)
        {
            int Retu = -1;
            string AttributValue = "";

            foreach (XmlAttribute Attribute in XmlRoot.Attributes)
            {
                switch (Attribute.Name)
                {
                    case "Id":
                        AttributValue = Attribute.InnerText;
                        break;
                }
            }
            if (AttributValue.Length > 0)
            {
                if (!Int32.TryParse(AttributValue, out Retu))
                {
                    Retu = -10;
                }
            }

            return Retu;
        }

        /// <summary>
        /// Full settings form: an Errors element with Id, Name, ShowAll and Code, and one Error
        /// child for each of the 32 entries, reserved ones included.
        /// </summary>
        public XmlNode GetXml(XmlDocument XmlDoc)
        {
            if (XmlDoc == null)
            {
                return null;
            }

            XmlNode XmlRoot = XmlDoc.CreateElement("Errors");

            XmlRoot.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "Id", _Index.ToString()));
            XmlRoot.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "Name", _Name));
            XmlRoot.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "ShowAll", _ShowAll.ToString()));
            XmlRoot.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "Code", _Code));

            XmlNode X;

            foreach (ErrorEntry Entry in _Entries.Values)
            {
                if ((X = Entry.GetXml(XmlDoc)) != null)
                {
                    XmlRoot.AppendChild(X);
                }
            }

            return XmlRoot;
        }

        /// <summary>
        /// Logging form: the Errors element has only Id and Name, and its entries are written with
        /// their current Value through the ErrorLogging overload.
        /// </summary>
        public XmlNode GetXml(XmlDocument XmlDoc, bool ErrorLogging)
        {
            if (XmlDoc == null)
            {
                return null;
            }

            if (!ErrorLogging)
            {
                return GetXml(XmlDoc);
            }

            XmlNode XmlRoot = XmlDoc.CreateElement("Errors");

            XmlRoot.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "Id", _Index.ToString()));
            XmlRoot.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "Name", _Name));

            XmlNode X;

            foreach (ErrorEntry Entry in _Entries.Values)
            {
                // only add entries that are not reserved
                if (!Entry.ShowEntry.Equals(eErrorEntryShow.Reserved))
                {
                    if ((X = Entry.GetXml(XmlDoc, ErrorLogging)) != null)
                    {
                        XmlRoot.AppendChild(X);
                    }
                }
            }

            return XmlRoot;
        }

        XmlAttribute ErzeugeXmlAttribute(XmlDocument XmlDoc, string Name, string Value)
        {
            XmlAttribute Att = XmlDoc.CreateAttribute(Name);
            Att.InnerText = Value;
            return Att;
        }
        #endregion

        /// <summary>
        /// Returns a header line followed by one line per entry. Each entry line starts with this
        /// list's index and name, so 32 data lines follow the header.
        /// </summary>
        public override string ToString()
        {
            string Retu = "id;name;index;name;ontext;offtext;showentry" + "\n";
            string Para = _Index.ToString() + ";" + _Name + ";";
            string Value = "";
            foreach (ErrorEntry Entry in _Entries.Values)
            {
                Value += Para + Entry.ToString();
            }

            return Retu + Value;
        }
    }


    /// <summary>
    /// Top-level container of error lists keyed by index. The constructor creates lists 0 and 1,
    /// and LoadXml can add more.
    /// </summary>
    public class ErrorList : IMonitorData<ErrorEntries>
    {
        public string Name
        {
            get { return _Name; }
        }
        private string _Name = "ErrorList";

        public Dictionary<int, ErrorEntries> Entries
        {
            get { return _Entries; }
        }
        private Dictionary<int, ErrorEntries> _Entries = new Dictionary<int, ErrorEntries>();

        public bool Exist(int Key)
        {
            return _Entries.ContainsKey(Key);
        }

        /// <summary>
        /// Reading an unknown key returns null rather than throwing. Writing ignores null and never
        /// adds a key; it only replaces a list already stored under that key.
        /// </summary>
        public ErrorEntries this[int Key]
        {
            get
            {
                if (Exist(Key))
                {
                    return _Entries[Key];
                }
                else
                {
                    return null;
                }
            }
            set
            {
                if (value == null)
                {
                    return;
                }

                if (Exist(Key))
                {
                    // note: the setter only replaces existing keys. Only index zero and 1 are allowed!
                    _Entries[Key] = value;
                }
            }
        }

        /// <summary>
        /// Removes every list, including the default lists 0 and 1 that Update(ErrorList) reads
        /// directly.
        /// </summary>
        public void Clear()
        {
            _Entries.Clear();
        }

        #region constructor
        public ErrorList()
        {
            GenerateDefaultEntries();
        }

        /// <summary>
        /// Creates the two default lists; their Index values become the keys 0 and 1.
        /// </summary>
        void GenerateDefaultEntries()
        {
            ErrorEntries Ee = new ErrorEntries(0);
            _Entries.Add(Ee.Index, Ee);
            Ee = new ErrorEntries(1);
            _Entries.Add(Ee.Index, Ee);
        }
        #endregion

        /// <summary>
        /// Merges only keys 0 and 1 and returns the sum of their change counts. Both keys must
        /// exist in this list. If Source lacks one, its indexer gives null and that part adds 0.
        /// Lists under other keys are not merged.
        /// </summary>
        public int Update(ErrorList Source)
        {
            int Changes = 0;
            if (Source == null)
            {
                return Changes;
            }

            Changes += _Entries[0].Update(Source[0]);
            Changes += _Entries[1].Update(Source[1]);

            return Changes;
        }
        #region xmlhandling
        /// <summary>
        /// Every Errors child is loaded into the list with the same Id; an Id that is not yet a key
        /// creates a new list, added under that Id. The results of the nested LoadXml calls are not
        /// checked, so this returns true for any non-null node.
        /// </summary>
        public bool LoadXml(XmlNode XmlRoot)
        {
            if (XmlRoot == null)
            {
                return false;
            }

            int Number;
            foreach (XmlNode node in XmlRoot.ChildNodes)
            {
                switch (node.Name)
                {
                    case "Errors":
                        Number = GetIdFromNode(node);
                        if (!Exist(Number))
                        {
                            ErrorEntries Ee = new ErrorEntries(Number);
                            Ee.LoadXml(node);
                            _Entries.Add(Number, Ee);
                        }
                        else
                        {
                            ErrorEntries Ee = _Entries[Number];
                            Ee.LoadXml(node);
                        }

                        break;
                }
            }

            return true;
        }

        /// <summary>
        /// Same rule as ErrorEntries.GetIdFromNode: -1 for a missing or empty Id, -10 for text that
        /// does not parse.
        /// </summary>
        int GetIdFromNode(XmlNode XmlRoot)
        {
            int Retu = -1;
            string AttributValue = "";

            foreach (XmlAttribute Attribute in XmlRoot.Attributes)
            {
                switch (Attribute.Name)
                {
                    case "Id":
                        AttributValue = Attribute.InnerText;
                        break;
                }
            }
            if (AttributValue.Length > 0)
            {
                if (!Int32.TryParse(AttributValue, out Retu))
                {
                    Retu = -10;
                }
            }

            return Retu;
        }

        /// <summary>
        /// The plain ErrorList element carries no attributes, only one Errors child per stored
        /// list.
        /// </summary>
        public XmlNode GetXml(XmlDocument XmlDoc)
        {
            if (XmlDoc == null)
            {
                return null;
            }
            XmlNode XmlRoot = XmlDoc.CreateElement("ErrorList"); ;
            XmlNode X;
            foreach (ErrorEntries Entry in _Entries.Values)
            {
                if ((X = Entry.GetXml(XmlDoc)) != null)
                {
                    XmlRoot.AppendChild(X);
                }
            }

            return XmlRoot;
        }

        /// <summary>
        /// The logging form adds a Name attribute, "ErrorList" by default, and asks each list for
        /// its own logging form.
        /// </summary>
        public XmlNode GetXml(XmlDocument XmlDoc, bool ErrorLogging)
        {
            if (XmlDoc == null)
            {
                return null;
            }

            if (!ErrorLogging)
            {
                return GetXml(XmlDoc);
            }

            XmlNode XmlRoot = XmlDoc.CreateElement("ErrorList");
            XmlRoot.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "Name", _Name));

            XmlNode X;
            foreach (ErrorEntries Entry in _Entries.Values)
            {
                if ((X = Entry.GetXml(XmlDoc, ErrorLogging)) != null)
                {
                    XmlRoot.AppendChild(X);
                }
            }

            return XmlRoot;
        }

        XmlAttribute ErzeugeXmlAttribute(XmlDocument XmlDoc, string Name, string Value)
        {
            XmlAttribute Att = XmlDoc.CreateAttribute(Name);
            Att.InnerText = Value;
            return Att;
        }
        #endregion

        /// <summary>
        /// Concatenates "ErrorList" and the table text of each list, so the ErrorEntries header
        /// line repeats once per list.
        /// </summary>
        public override string ToString()
        {
            string Retu = "ErrorList" + "\n";
            string Value = "";
            foreach (ErrorEntries Entry in _Entries.Values)
            {
                Value += Entry.ToString();
            }

            return Retu + Value;
        }
    }
}
