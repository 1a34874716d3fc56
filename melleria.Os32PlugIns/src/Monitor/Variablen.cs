/*
 * Keeps pages of monitor variables, where each page is a dictionary of variables keyed by Id, and
 * lists of such pages keyed by page Id with a selected page. Pages are generated with up to 70
 * variables whose codes advance from ":0". They are written to and read from XML as Variablen
 * elements under a VariablenList element, and Update merges them from another instance.
 * VariablenBase and VariablenListBase hold VariableBase children, while Variablen and
 * VariablenList hold Variable children and pass a file wrapper from the list down to its pages.
 * Loading only fills or adds pages and variables by Id and never removes any.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace melleria.Os32PlugIns.Monitor
{
    /// <summary>
    /// die Basisklasse der Variablen
    /// hier sind die benötigten Daten als VariableBase hinterlegt
    /// Das Be- und Entladen der Variablen in XML erfolgt an dieser Stelle
    /// </summary>
    public class VariablenBase : ICloneable, IEquatable<VariablenBase>
    {
        /// <summary>
        /// Upper bound for Generate and for the counted constructors. Nothing changes it, so a page
        /// never generates more than 70 variables.
        /// </summary>
        private int mMaxNumbers = 70;
        private string mName;
        private string mText;

        /// <summary>
        /// Keyed by each variable's Id. Update, LoadXml and Equals all look variables up by that
        /// key.
        /// </summary>
        private Dictionary<int, VariableBase> mChildren;

        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }

        public string Text
        {
            get { return mText; }
            set { mText = value; }
        }

        public int MaxNumbers
        {
            get { return mMaxNumbers; }
        }

        /// <summary>
        /// Hands out the live dictionary, so changes made by a caller change the page itself.
        /// </summary>
        public Dictionary<int, VariableBase> Children
        {
            get { return mChildren; }
        }

        public VariableBase this[int Key]
        {
            get
            {
                // An unknown key gives null when read and is ignored when written, so the indexer
                // never adds a variable.
                if (mChildren.ContainsKey(Key))
                {
                    return mChildren[Key];
                }
                return null;
            }
            set
            {
                if (mChildren.ContainsKey(Key))
                {
                    mChildren[Key] = value;
                }
            }
        }

        private object _Parent = null;
        public object Parent
        {
            get { return _Parent; }
            set { _Parent = value; }
        }

        private int _Id = 0;
        public int Id
        {
            get { return _Id; }
            set
            {
                // Negative ids are ignored and the old Id stays. LoadXml writes _Id directly and
                // so does not go through this check.
                if (value >= 0)
                {
                    _Id = value;
                }
            }
        }

        public VariablenBase()
        {
            mName = "Variablen";
            mChildren = new Dictionary<int, VariableBase>();
            // The default page holds 30 variables.
            Generate(30);
        }

        private VariablenBase(int NumberOf)
        {
            mName = "Variablen";
            mChildren = new Dictionary<int, VariableBase>();
            // Counts outside 1 to mMaxNumbers fall back to 30, so both 0 and 80 give 30 variables.
            if ((NumberOf >= 1) && (NumberOf <= mMaxNumbers))
            {
                Generate(NumberOf);
            }
            else
            {
                Generate(30);
            }
        }

        public VariablenBase(int NumberOf, object Parent)
        {
            // Works like the private constructor but also records the owner.
            _Parent = Parent;
            mName = "Variablen";
            mChildren = new Dictionary<int, VariableBase>();
            if ((NumberOf >= 1) && (NumberOf <= mMaxNumbers))
            {
                Generate(NumberOf);
            }
            else
            {
                Generate(30);
            }
        }

        /// <summary>
        /// The page of another owner: the same names and variables, as copies of Source's.
        /// </summary>
        public VariablenBase(object Parent, VariablenBase Source)
        {
            _Parent = Parent;
            _Id = Source.Id;
            mName = Source.Name;
            mText = Source.Text;
            mChildren = new Dictionary<int, VariableBase>();
            // Each copy belongs to this page and is stored under the source variable's Id, so the
            // keys follow Source even where they are not 0, 1, 2, and so on.
            foreach (VariableBase Entry in Source.Children.Values)
            {
                VariableBase NewField = new VariableBase(this);
                NewField.Id = Entry.Id;
                NewField.Update(Entry, true);
                mChildren.Add(NewField.Id, NewField);
            }
        }

        public void Clear()
        {
            mChildren.Clear();
        }

        public bool Exist(int Key)
        {
            return mChildren.ContainsKey(Key);
        }

        public void Generate(int Numbers)
        {
            // A count outside the range leaves the page unchanged. Otherwise all variables are
            // replaced, and earlier names, texts and loaded values are lost.
            if ((Numbers > 0) && (Numbers <= mMaxNumbers))
            {
                mChildren.Clear();
                // A single code object is advanced after each variable, so the variable at Index
                // gets the code reached Index steps after ":0".
                melleria.protocol.Lecom.LecomStandard.Code ZCodeInfo = new melleria.protocol.Lecom.LecomStandard.Code(":0");
                for (int Index = 0; Index < Numbers; Index++)
                {
                    VariableBase NewField = new VariableBase(this);
                    NewField.Name = "Variable " + Index.ToString();
                    NewField.Text = "Variable " + Index.ToString();
                    NewField.Id = Index;
                    NewField.Code.Value = ZCodeInfo.Value;
                    NewField.IsUsed = false;
                    mChildren.Add(Index, NewField);
                    ZCodeInfo.SetNextCode();
                }
            }
        }

        public object Clone()
        {
            // The copy shares mChildren and Parent with this page, so a variable changed through
            // one shows in the other. Only Name, Text and Id become separate.
            return this.MemberwiseClone();
        }

        public bool LoadXml(XmlNode XmlRoot)
        {
            if (XmlRoot == null) return false;

            // Resetting first means that a variable with no node in the XML ends up with standard
            // values rather than earlier data.
            foreach (VariableBase EntryObj in mChildren.Values)
            {
                EntryObj.SetStandardValues();
            }

            string tmpS = "";
            foreach (XmlAttribute AttrObj in XmlRoot.Attributes)
            {
                switch (AttrObj.Name)
                {
                    case "Id":
                        tmpS = AttrObj.InnerText;
                        break;
                    case "Name":
                        mName = AttrObj.InnerText;
                        break;
                }
            }
            // A missing or unparsable Id attribute sets Id to 0, because TryParse writes 0 when it
            // fails.
            int.TryParse(tmpS, out _Id);

            foreach (XmlNode NodeObj in XmlRoot.ChildNodes)
            {
                switch (NodeObj.Name)
                {
                    case "Variable":
                        // Nodes without a matching key are skipped, so loading never adds
                        // variables to the page.
                        int Index = GetIdFromNode(NodeObj);
                        if (mChildren.ContainsKey(Index))
                        {
                            mChildren[Index].LoadXml(NodeObj);
                        }
                        break;
                }
            }

            return true;
        }

        private int GetIdFromNode(XmlNode XmlRoot)
        {
            // -1 marks a node without an Id attribute and -10 a node whose Id does not parse. Both
            // are below every key that Generate makes.
            int Index = -1;
            string ScanData = "";

            foreach (XmlAttribute AttrObj in XmlRoot.Attributes)
            {
                switch (AttrObj.Name)
                {
                    case "Id":
                        ScanData = AttrObj.InnerText;
                        break;
                }
            }
            if (ScanData.Length > 0)
            {
                if (!int.TryParse(ScanData, out Index))
                {
                    Index = -10;
                }
            }
            return Index;
        }

        public XmlNode GetXml(XmlDocument XmlDoc)
        {
            if (XmlDoc == null) return null;

            // The element carries the page Id and Name as attributes and one child per variable,
            // and LoadXml reads the same Id and Name back.
            XmlNode NewNode = XmlDoc.CreateElement("Variablen");

            NewNode.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "Id", _Id.ToString()));
            NewNode.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "Name", mName));

            XmlNode tmpNode;
            foreach (VariableBase ZField in mChildren.Values)
            {
                // A variable whose GetXml gives null is left out of the element.
                if ((tmpNode = ZField.GetXml(XmlDoc)) != null)
                {
                    NewNode.AppendChild(tmpNode);
                }
            }

            return NewNode;
        }

        private XmlNode ErzeugeXmlNode(XmlDocument XmlDoc, string Name, string Value)
        {
            XmlNode NewNode = XmlDoc.CreateElement(Name);
            NewNode.InnerText = Value;
            return NewNode;
        }

        private XmlAttribute ErzeugeXmlAttribute(XmlDocument XmlDoc, string Name, string Value)
        {
            XmlAttribute NewAttribute = XmlDoc.CreateAttribute(Name);
            NewAttribute.InnerText = Value;
            return NewAttribute;
        }

        /// <summary>
        /// this ist der eigene IstWert und Source ist der NeueWert der vom
        /// Gerät ausgelesen wurde.
        /// </summary>
        /// <param name="Source"></param>
        /// <returns>liefert die Menge der Unterschiede</returns>
        public int Update(VariablenBase Source)
        {
            // Counts one for a changed name plus whatever each matching variable's Update reports.
            // A result of 0 also stands for a null Source or a different Id.
            int Result = 0;

            // falsche übergabe
            if (Source == null) return Result;

            // die Klasse ist für einen falschen Index gedacht
            if (_Id != Source.Id) return Result;

            if (!mName.Equals(Source.Name))
            {
                mName = Source.Name;
                Result++;
            }

            // Variables in Source that have no key here are ignored, so the page does not grow.
            foreach (VariableBase Entry in Source.Children.Values)
            {
                int Index = Entry.Id;
                if (mChildren.ContainsKey(Index))
                {
                    VariableBase ZVar = mChildren[Index];
                    Result += ZVar.Update(Entry);
                }
            }

            return Result;
        }

        public int Update(VariablenBase Source, bool Full)
        {
            // The full form copies Text but not Name, while the short form copies Name but not
            // Text. The full form returns -1 for a null Source, -2 for a different Id and 1
            // otherwise, not a count of differences.
            if (!Full)
            {
                return Update(Source);
            }
            if (Source == null)
            {
                return -1;
            }
            if (!(_Id.Equals(Source.Id)))
            {
                return -2;
            }

            mText = Source.Text;

            foreach (VariableBase Entry in Source.Children.Values)
            {
                int Index = Entry.Id;
                if (mChildren.ContainsKey(Index))
                {
                    mChildren[Index].Update(Entry, Full);
                }
            }

            return 1;
        }


        public void SetToStandard()
        {
            // Each variable resets itself through its own SetToStandard, and the page's Name, Text
            // and Id stay as they are.
            foreach (VariableBase Entry in mChildren.Values)
            {
                Entry.SetToStandard();
            }
        }

        public override string ToString()
        {
            // The header names the columns, and each variable adds the line its own ToString
            // gives, in dictionary order.
            string Result = "Id;Name;Text;Code;IsUsed;Size;Sign;DisplayFormat\n";
            string Daten = "";
            foreach (VariableBase Entry in mChildren.Values)
            {
                Daten += Entry.ToString() + "\n";
            }
            return Result + Daten;
        }
        #region IEquatable<VariablenBase> Member
        public bool Equals(VariablenBase other)
        {
            // When the name is null or empty, only the variables are compared, not Name or Id.
            if (!string.IsNullOrEmpty(mName))
            {
                if (!mName.Equals(other.Name)) return false;

                if (!(_Id.Equals(other.Id))) return false;
            }
            // An equal count, together with every key of other being present here, means both
            // pages hold the same keys. Each pair is then compared with VariableBase.Equals. Keys
            // are taken from Entry.Id, so other's keys must equal its variables' Ids.
            if (!(mChildren.Count == other.Children.Count)) return false;

            foreach (VariableBase Entry in other.Children.Values)
            {
                if (!mChildren.ContainsKey(Entry.Id)) return false;

                if (!mChildren[Entry.Id].Equals(Entry)) return false;
            }
            return true;
        }

        #endregion IEquatable<VariablenBase> Member
    }


    /// <summary>
    /// Pages of VariableBase variables keyed by page Id, with a selected page. The list starts
    /// empty and gets its pages from LoadXml and Update.
    /// </summary>
    public class VariablenListBase : ICloneable
    {
        public string Name
        {
            get { return "VariablenListBase"; }
        }

        private Dictionary<int, VariablenBase> _Entries = new Dictionary<int, VariablenBase>();
        public Dictionary<int, VariablenBase> Entries
        {
            get { return _Entries; }
        }

        public void Clear()
        {
            _Entries.Clear();
        }

        public bool Exist(int Id)
        {
            return _Entries.ContainsKey(Id);
        }

        #region Standardwert und Auswhal +Abfrage
        private int _Default = 0;
        /// <summary>
        /// Nothing in this class sets Default, so it stays 0.
        /// </summary>
        public int Default
        {
            get { return _Default; }
        }

        private int _Select = 0;
        public int Select
        {
            get { return _Select; }
        }

        private VariablenBase _Current = null;
        public VariablenBase Current
        {
            get { return _Current; }
        }

        /// <summary>
        /// An unknown id leaves both Select and Current unchanged.
        /// </summary>
        public void SetCurrent(int Id)
        {
            if (Exist(Id))
            {
                _Select = Id;
                _Current = _Entries[Id];
            }
        }

        #endregion Standardwert und Auswhal +Abfrage

        private object _Parent = null;
        public object Parent
        {
            get { return _Parent; }
            set { _Parent = value; }
        }

        public VariablenListBase()
        {
        }

        private void GeneratedFirstEntry()
        {
            VariablenBase NewEntry = new VariablenBase();
            _Entries.Add(NewEntry.Id, NewEntry);
        }

        public bool LoadXml(XmlNode XmlRoot)
        {
            if (XmlRoot == null) return false;

            foreach (XmlNode NodeObj in XmlRoot.ChildNodes)
            {
                int Index;
                switch (NodeObj.Name)
                {
                    case "Variablen":
                        Index = GetIdFromNode(NodeObj);
                        if (_Entries.ContainsKey(Index))
                        {
                            _Entries[Index].LoadXml(NodeObj);
                        }
                        else
                        {
                            // A new page is made only for an Id of 0 or more, so nodes whose Id is
                            // missing (-1) or does not parse (-10) are dropped.
                            if (Index >= 0)
                            {
                                // The new page starts with 30 generated variables, so only
                                // Variable nodes with Ids 0 to 29 are loaded into it.
                                VariablenBase NewPage = new VariablenBase();
                                NewPage.Id = Index;
                                NewPage.LoadXml(NodeObj);
                                _Entries.Add(NewPage.Id, NewPage);
                            }
                        }
                        break;
                }
            }

            return true;
        }

        /// <summary>
        /// Uses the same rule as VariablenBase: -1 when there is no Id attribute and -10 when the
        /// Id does not parse.
        /// </summary>
        private int GetIdFromNode(XmlNode XmlRoot)
        {
            int Index = -1;
            string ScanData = "";

            foreach (XmlAttribute AttrObj in XmlRoot.Attributes)
            {
                switch (AttrObj.Name)
                {
                    case "Id":
                        ScanData = AttrObj.InnerText;
                        break;
                }
            }
            if (ScanData.Length > 0)
            {
                if (!int.TryParse(ScanData, out Index))
                {
                    Index = -10;
                }
            }
            return Index;
        }

        public XmlNode GetXml(XmlDocument XmlDoc)
        {
            if (XmlDoc == null) return null;

            // Default and Select are written as attributes, but this class's LoadXml reads only
            // the pages.
            XmlNode NewNode = XmlDoc.CreateElement("VariablenList");

            NewNode.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "Default", _Default.ToString()));
            NewNode.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "Select", _Select.ToString()));

            XmlNode tmpNode;
            foreach (VariablenBase ZField in _Entries.Values)
            {
                if ((tmpNode = ZField.GetXml(XmlDoc)) != null)
                {
                    NewNode.AppendChild(tmpNode);
                }
            }

            return NewNode;
        }

        private XmlAttribute ErzeugeXmlAttribute(XmlDocument XmlDoc, string Name, string Value)
        {
            XmlAttribute NewAttribute = XmlDoc.CreateAttribute(Name);
            NewAttribute.InnerText = Value;
            return NewAttribute;
        }
        #region Updatefunktionen
        /// <summary>
        /// this ist der eigene IstWert und Source ist der NeueWert der vom
        /// Gerät ausgelesen wurde.
        /// </summary>
        /// <param name="Source"></param>
        /// <returns></returns>
        public int Update(VariablenListBase Source)
        {
            int Result = 0;

            // falsche übergabe
            if (Source == null) return Result;

            foreach (VariablenBase Entry in Source.Entries.Values)
            {
                int Index = Entry.Id;
                // A page new to this list is added as the very object Source holds, so both lists
                // share it afterwards, and it counts as one difference. A known page is merged by
                // VariablenBase.Update, and its count is added. For example, two new pages plus
                // one renamed page give 3.
                if (!(_Entries.ContainsKey(Entry.Id)))
                {
                    _Entries.Add(Index, Entry);
                    Result++;
                }
                else
                {
                    Result += _Entries[Index].Update(Entry);
                }
            }

            return Result;
        }
        #endregion Updatefunktionen

        #region ICloneable Member
        public object Clone()
        {
            // The copy shares the _Entries dictionary and Current with this list.
            return this.MemberwiseClone();
        }
        #endregion ICloneable Member
    }


    /// <summary>
    /// Pages of Variable variables with a selected Current page, a change event and a file wrapper
    /// passed on to the pages. The public constructor always starts the list with one generated
    /// page of Id 0.
    /// </summary>
    public class VariablenList : ICloneable
    {
        public string Name
        {
            get { return "VariablenList"; }
        }

        private Dictionary<int, Variablen> _Entries = new Dictionary<int, Variablen>();
        public Dictionary<int, Variablen> Entries
        {
            get { return _Entries; }
        }

        public void Clear()
        {
            _Entries.Clear();
        }

        public bool Exist(int Id)
        {
            return _Entries.ContainsKey(Id);
        }

        #region Standardwert und Auswahl +Abfrage
        private int _Default = 0;
        public int Default
        {
            get { return _Default; }
        }

        private int _Select = 0;
        public int Select
        {
            get { return _Select; }
        }

        private Variablen _Current = null;
        public Variablen Current
        {
            get { return _Current; }
        }

        /// <summary>
        /// Holds at most one handler, because the add accessor below keeps the first handler and
        /// ignores the others while it is set.
        /// </summary>
        private event EventHandler<EventArgs> _CurrentChanged = null;

        public void SetCurrent(int Id)
        {
            if (Exist(Id))
            {
                _Select = Id;
                _Current = _Entries[Id];
                // Raised only when the id exists. The sender is the new current page, not the
                // list.
                OnCurrentChanged(_Current);
            }
        }

        private void OnCurrentChanged(Variablen Current)
        {
            if (_CurrentChanged != null)
            {
                lock (_CurrentChanged)
                {
                    _CurrentChanged(Current, new EventArgs());
                }
            }
        }

        public event EventHandler<EventArgs> CurrentChanged
        {
            add
            {
                // A second handler added while one is set is dropped silently. After the only
                // handler is removed, the next add is accepted again.
                if (_CurrentChanged == null)
                {
                    _CurrentChanged = value;
                }
            }
            remove
            {
                if (_CurrentChanged != null)
                {
                    lock (_CurrentChanged)
                    {
                        _CurrentChanged -= value;
                    }
                }
            }
        }
        #endregion Standandwert und Selektion

        #region Updatefunktionen
        public bool Update(VariablenList Source)
        {
            if (Source == null) return false;

            // All pages are replaced with copies made from Source. Current is then set to the new
            // page with the selected id, or the default page when that id no longer exists.
            _Entries.Clear();
            foreach (Variablen ZEntry in Source.Entries.Values)
            {
                // The copy takes the wrapper of Source's page, not this list's _FileWrapper.
                // SetFileWrapper must be called again for these pages to use the list's wrapper.
                Variablen NewVar = new Variablen(ZEntry);
                _Entries.Add(NewVar.Id, NewVar);
            }

            if (Exist(_Select))
            {
                // Going through SetCurrent raises CurrentChanged. The fallback to null below does
                // not raise it.
                SetCurrent(_Select);
            }
            else if (Exist(_Default))
            {
                SetCurrent(_Default);
            }
            else
            {
                _Current = null;
            }

            return true;
        }
        #endregion Updatefunktionen

        #region Zugriff auf die Daten
        public Wrapper.Os32FileWrapper FileWrapper
        {
            get { return _FileWrapper; }
        }

        private Wrapper.Os32FileWrapper _FileWrapper = null;
        public void SetFileWrapper(ref Wrapper.Os32FileWrapper Source)
        {
            _FileWrapper = Source;
            // Only the pages present now get the wrapper. Pages added later by LoadXml or
            // BuildDummy start without one.
            foreach (Variablen ZEntry in _Entries.Values)
            {
                ZEntry.SetFileWrapper(ref _FileWrapper);
            }
        }
        #endregion Zugriff auf die Daten

        private object _Parent = null;
        public object Parent
        {
            get { return _Parent; }
            set { _Parent = value; }
        }

        public VariablenList()
        {
            GeneratedFirstEntry();
        }

        private void GeneratedFirstEntry()
        {
            Variablen ZVar = new Variablen();
            _Entries.Add(ZVar.Id, ZVar);
            // The new page has Id 0, so key 0 exists at this point.
            _Current = _Entries[0];
        }

        public bool LoadXml(XmlNode XmlRoot)
        {
            try
            {
                if (XmlRoot == null) return false;

                string ScanData = "";
                int Index = 0;
                // Default and Select are only stored here. Current is not moved, so a caller has
                // to call SetCurrent to follow the loaded Select.
                ScanData = GetAttributeValue(XmlRoot, "Default");
                if (!string.IsNullOrEmpty(ScanData))
                {
                    if (int.TryParse(ScanData, out Index))
                    {
                        _Default = Index;
                    }
                }

                ScanData = GetAttributeValue(XmlRoot, "Select");
                if (!string.IsNullOrEmpty(ScanData))
                {
                    if (int.TryParse(ScanData, out Index))
                    {
                        _Select = Index;
                    }
                }

                foreach (XmlNode NodeObj in XmlRoot.ChildNodes)
                {
                    switch (NodeObj.Name)
                    {
                        case "Variablen":
                            // Existing pages are reloaded in place. An unknown Id gives a new
                            // 30-variable page, and its Id is set before loading because
                            // Variablen.LoadXml does not read it.
                            Index = GetIdFromNode(NodeObj);
                            if (_Entries.ContainsKey(Index))
                            {
                                _Entries[Index].LoadXml(NodeObj);
                            }
                            else
                            {
                                Variablen NewVar = new Variablen();
                                NewVar.Id = Index;
                                NewVar.LoadXml(NodeObj);
                                _Entries.Add(NewVar.Id, NewVar);
                            }
                            break;
                    }
                }

                return true;
            }
            catch (Exception Error)
            {
                // Any exception while loading ends with false, and pages loaded before the
                // exception keep their new data.
                string Catcher = Error.Message;
                return false;
            }
        }

        private int GetIdFromNode(XmlNode XmlRoot)
        {
            int Index = -1;
            string ScanData = "";

            foreach (XmlAttribute AttrObj in XmlRoot.Attributes)
            {
                switch (AttrObj.Name)
                {
                    case "Id":
                        ScanData = AttrObj.InnerText;
                        break;
                }
            }
            if (ScanData.Length > 0)
            {
                if (!int.TryParse(ScanData, out Index))
                {
                    Index = -10;
                }
            }
            return Index;
        }

        public XmlNode GetXml(XmlDocument XmlDoc)
        {
            if (XmlDoc == null) return null;

            XmlNode NewNode = XmlDoc.CreateElement("VariablenList");

            NewNode.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "Default", _Default.ToString()));
            NewNode.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "Select", _Select.ToString()));

            XmlNode tmpNode;
            // Pages are written in dictionary order, each as a Variablen element.
            foreach (Variablen ZField in _Entries.Values)
            {
                if ((tmpNode = ZField.GetXml(XmlDoc)) != null)
                {
                    NewNode.AppendChild(tmpNode);
                }
            }

            return NewNode;
        }

        public XmlNode GetXml(XmlDocument XmlDoc, bool ErrorLogging)
        {
            if (XmlDoc == null) return null;
            // When ErrorLogging is false, this is the same as GetXml(XmlDoc). When it is true,
            // each page writes only its monitored variables and their values.
            if (!ErrorLogging)
            {
                return GetXml(XmlDoc);
            }

            XmlNode NewNode = XmlDoc.CreateElement("VariablenList");

            NewNode.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "Default", _Default.ToString()));
            NewNode.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "Select", _Select.ToString()));

            XmlNode tmpNode;
            foreach (Variablen ZField in _Entries.Values)
            {
                if ((tmpNode = ZField.GetXml(XmlDoc, ErrorLogging)) != null)
                {
                    NewNode.AppendChild(tmpNode);
                }
            }

            return NewNode;
        }

        private XmlAttribute ErzeugeXmlAttribute(XmlDocument XmlDoc, string Name, string Value)
        {
            XmlAttribute NewAttribute = XmlDoc.CreateAttribute(Name);
            NewAttribute.InnerText = Value;
            return NewAttribute;
        }

        private string GetAttributeValue(XmlNode XmlRoot, string Name)
        {
            if (XmlRoot == null) return "";

            foreach (XmlAttribute AttrObj in XmlRoot.Attributes)
            {
                // The first attribute with exactly this name wins. A missing attribute gives "",
                // and so does a null node.
                if (AttrObj.Name.Equals(Name, StringComparison.InvariantCulture))
                {
                    return AttrObj.InnerText;
                }
            }
            return "";
        }

        #region ICloneable-Member
        public object Clone()
        {
            return null;
        }
        #endregion ICloneable-Member

        public bool BuildDummy(int NumberOfEntries)
        {
            // Counts below 1 become 1, and there is no upper limit. For example, 3 gives "Page 0",
            // "Page 1" and "Page 2", each with 30 variables.
            if (NumberOfEntries < 1) NumberOfEntries = 1;

            if (_Entries.Count != 0)
            {
                _Entries.Clear();
            }

            for (int Index = 0; Index < NumberOfEntries; Index++)
            {
                string Name = "Page " + Index.ToString();
                Variablen NewEntry = new Variablen(Index, Name);
                _Entries.Add(NewEntry.Id, NewEntry);
            }

            _Select = 0;
            // Current is set directly, so CurrentChanged is not raised, and the new pages have no
            // wrapper until SetFileWrapper is called.
            _Current = _Entries[0];

            return true;
        }
    }

    /// <summary>
    /// A page of monitor variables of a unit, as VariablenBase, whose Variable children read their
    /// values from the unit through the page's wrapper. Generated pages hold the variables with the
    /// codes ":0", ":1", ... in their keys 0, 1, ...
    /// </summary>
    public class Variablen : ICloneable
    {
        private int _Id = 0;
        private string mName = "Variablen";
        private string mText = "";
        private object _Parent = null;
        /// <summary>
        /// Keyed by variable Id. The generating constructors use the keys 0 to count minus 1.
        /// </summary>
        private Dictionary<int, Variable> mChildren = new Dictionary<int, Variable>();
        private bool mIsUsed = false;
        private Wrapper.Os32FileWrapper _FileWrapper = null;

        public int Id
        {
            get { return _Id; }
            set
            {
                // Negative ids are ignored, so Variablen(int Id, string Name) called with -1 keeps
                // Id 0.
                if (value >= 0)
                {
                    _Id = value;
                }
            }
        }

        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }

        public string Text
        {
            get { return mText; }
            set { mText = value; }
        }

        public object Parent
        {
            get { return _Parent; }
            set { _Parent = value; }
        }

        public Dictionary<int, Variable> Children
        {
            get { return mChildren; }
        }

        /// <summary>
        /// Null for a key that is not on the page.
        /// </summary>
        public Variable this[int Key]
        {
            get { return Exist(Key) ? mChildren[Key] : null; }
        }

        public bool Exist(int Key)
        {
            return mChildren.ContainsKey(Key);
        }

        /// <summary>
        /// Whether a variable of the page is monitored, as CheckIsUsing found it last.
        /// </summary>
        public bool IsUsed
        {
            get { return mIsUsed; }
        }

        public void CheckIsUsing()
        {
            // Recomputed from scratch each time: true when at least one variable reports IsUsed.
            // An empty page gives false.
            mIsUsed = false;
            foreach (Variable Entry in mChildren.Values)
            {
                mIsUsed |= Entry.IsUsed;
            }
        }

        /// <summary>
        /// Whether every variable of the page is logged.
        /// </summary>
        public bool LoggingActive
        {
            get
            {
                // An empty page counts as fully logged, because no variable fails the test.
                foreach (Variable Entry in mChildren.Values)
                {
                    if (!Entry.LoggingActive) return false;
                }
                return true;
            }
        }

        public bool LoggingActiveForAtLastOneElement
        {
            get
            {
                // True as soon as one variable logs. An empty page gives false.
                foreach (Variable Entry in mChildren.Values)
                {
                    if (Entry.LoggingActive) return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Drops the logged reads of all variables.
        /// </summary>
        public void ClearHistory()
        {
            foreach (Variable Entry in mChildren.Values)
            {
                Entry.ClearLogging();
            }
        }

        /// <summary>
        /// As VariablenBase.Update: takes the name and the variables of Source (the same Id) and
        /// returns how many values differed.
        /// </summary>
        public int Update(Variablen Source)
        {
            // A null Source or a different Id gives 0, the same as no difference. Variables of
            // Source with no key here are skipped.
            if (Source == null || Source.Id != _Id) return 0;

            int Result = 0;
            // != compares the string contents and also copes with null names.
            if (mName != Source.Name)
            {
                mName = Source.Name;
                Result++;
            }
            foreach (Variable Entry in Source.Children.Values)
            {
                if (mChildren.ContainsKey(Entry.Id))
                {
                    Result += mChildren[Entry.Id].Update(Entry);
                }
            }
            return Result;
        }

        public Wrapper.Os32FileWrapper FileWrapper
        {
            get { return _FileWrapper; }
        }

        public void SetFileWrapper(ref Wrapper.Os32FileWrapper Source)
        {
            // Only the page's own field is set here.
            _FileWrapper = Source;
        }

        public Variablen()
        {
            // The page gets 30 variables and keeps Id 0.
            Generate(30);
        }

        /// <summary>
        /// Counts outside 1..70 give 30 variables, as in VariablenBase.
        /// </summary>
        public Variablen(int NumberOf, object Parent)
        {
            _Parent = Parent;
            Generate((NumberOf >= 1) && (NumberOf <= 70) ? NumberOf : 30);
        }

        public Variablen(int Id, string Name)
        {
            this.Id = Id;
            mName = Name;
            Generate(30);
        }

        /// <summary>
        /// A copy with its own variables; it reads through the same wrapper.
        /// </summary>
        public Variablen(Variablen Source)
        {
            _Id = Source.Id;
            mName = Source.Name;
            mText = Source.Text;
            // The parent and the wrapper are shared with Source, while each copied variable is new
            // and has this page as its parent.
            _Parent = Source.Parent;
            _FileWrapper = Source.FileWrapper;
            foreach (Variable Entry in Source.Children.Values)
            {
                Variable NewField = new Variable(this);
                // The Id is set first so that the copy is stored under the source's key.
                NewField.Id = Entry.Id;
                NewField.Update(Entry, true);
                mChildren.Add(NewField.Id, NewField);
            }
        }

        private void Generate(int Numbers)
        {
            // Does not clear mChildren, so it runs once per page, from a constructor. A second run
            // would try to add keys that already exist.
            melleria.protocol.Lecom.LecomStandard.Code ZCodeInfo = new melleria.protocol.Lecom.LecomStandard.Code(":0");
            for (int Index = 0; Index < Numbers; Index++)
            {
                Variable NewField = new Variable(this);
                NewField.Name = "Variable " + Index.ToString();
                NewField.Text = NewField.Name;
                NewField.Id = Index;
                NewField.Code.Value = ZCodeInfo.Value;
                mChildren.Add(Index, NewField);
                ZCodeInfo.SetNextCode();
            }
        }

        /// <summary>
        /// As VariablenBase.LoadXml: the variables are reset to their standard values, then each
        /// Variable node loads the variable of its Id; nodes of other Ids are skipped.
        /// </summary>
        public virtual bool LoadXml(XmlNode XmlRoot)
        {
            if (XmlRoot == null) return false;

            foreach (Variable Entry in mChildren.Values)
            {
                Entry.SetStandardValues();
            }
            // The page's own Id is not read from the node, so callers set Id before loading.
            XmlAttribute Attr = XmlRoot.Attributes["Name"];
            if (Attr != null)
            {
                mName = Attr.InnerText;
            }
            foreach (XmlNode NodeObj in XmlRoot.ChildNodes)
            {
                int Index;
                // Non-element children such as text or comments have no attributes, so Attributes
                // is null for them. Such nodes, and Variable nodes without a parsable Id, are
                // skipped.
                XmlAttribute IdAttr = NodeObj.Attributes == null ? null : NodeObj.Attributes["Id"];
                if (NodeObj.Name == "Variable" && IdAttr != null && int.TryParse(IdAttr.InnerText, out Index) && mChildren.ContainsKey(Index))
                {
                    mChildren[Index].LoadXml(NodeObj);
                }
            }
            return true;
        }

        public virtual XmlNode GetXml(XmlDocument XmlDoc)
        {
            // The full form writes every variable.
            return GetXml(XmlDoc, false);
        }

        /// <summary>
        /// With ErrorLogging only the monitored variables are written, each with its last value.
        /// </summary>
        public virtual XmlNode GetXml(XmlDocument XmlDoc, bool ErrorLogging)
        {
            if (XmlDoc == null) return null;

            XmlNode NewNode = XmlDoc.CreateElement("Variablen");
            // Id and Name are written as attributes so that VariablenList.LoadXml can find the
            // page by Id and LoadXml can read the name back.
            NewNode.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "Id", _Id.ToString()));
            NewNode.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "Name", mName));
            foreach (Variable Entry in mChildren.Values)
            {
                if (!ErrorLogging)
                {
                    // Without ErrorLogging, every variable writes its complete node.
                    NewNode.AppendChild(Entry.GetXml(XmlDoc));
                }
                else if (Entry.IsUsed)
                {
                    // The short node carries only Id, Name and the shown value.
                    XmlNode ValueNode = XmlDoc.CreateElement("Variable");
                    ValueNode.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "Id", Entry.Id.ToString()));
                    ValueNode.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "Name", Entry.Name));
                    ValueNode.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "Value", Entry.DisplayValue));
                    NewNode.AppendChild(ValueNode);
                }
            }
            return NewNode;
        }

        protected XmlAttribute ErzeugeXmlAttribute(XmlDocument XmlDoc, string Name, string Value)
        {
            XmlAttribute NewAttribute = XmlDoc.CreateAttribute(Name);
            NewAttribute.InnerText = Value;
            return NewAttribute;
        }

        /// <summary>
        /// A shallow copy that shares the variables, as VariablenBase.Clone.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
