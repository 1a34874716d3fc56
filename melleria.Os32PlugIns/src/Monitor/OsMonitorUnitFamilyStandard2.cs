/*
 * Keeps one family of monitor units, each an OsMonitorUnitStandard2 keyed by its upper-cased
 * firmware name in a dictionary ordered by FirmwareComparer and seeded with a STANDARD unit that
 * lookups fall back to. The indexer maps a requested firmware onto the best existing unit. It
 * rebuilds a FirmwareTestGroupList from the current keys, which files each valid key into a group
 * by its name prefix through FirmwareTestListEntry. The matching FirmwareTestGroup then returns
 * the highest stored version that is not above the requested one. GenerateNewFamilyEntry adds or
 * replaces a unit for a firmware, ties it to a MonitorFile in the family's MonitorFileDirectory
 * and makes it current. The file wrapper given to SetFileWrapper is shared with the units, and
 * Save and GetRootNode walk all units in key order.
 */
using System;
using System.Collections.Generic;
using System.Xml;


using System.IO;
using melleria.Os32PlugIns.Wrapper;
using System.Text.RegularExpressions;

namespace melleria.Os32PlugIns.Monitor
{
    /// <summary>
    /// Owns the unit list, the current unit and the search helpers. Both constructors need a
    /// non-null parent, because its MonitorFileList is read to build the MonitorFileDirectory.
    /// </summary>
    public class OsMonitorUnitFamilyStandard2
    {
        #region Properties
        /// <summary>
        /// Liefert den Name der Familie!
        /// Bei Standard is es immer STANDARD
        /// Bei Sonderproduktion wird der Name der Firma aus dem subDirectory.name übernommen
        /// </summary>
        public string Name { get { return _Name.ToUpper(); } }
        public string FileVersion { get { return _FileVersion; } }
        public System.Version Version { get { return _Version; } }
        /// <summary>
        /// DirectoryInfo des Subdirectory innerhalb von Monitoring
        /// </summary>
        public DirectoryInfo DirectoryInfo
        {
            get
            {
                // Both constructors create a directory, so this is null only after null was
                // assigned through the MonitorFileDirectory setter.
                if (_MonitorFileDirectory == null) return null;
                return _MonitorFileDirectory.DirectoryInfo;
            }
        }

        public Os32FileWrapper FileWrapper
        {
            get { return _FileWrapper; }
        }

        /// <summary>
        /// Muss vor dem Einlesen des Monitor aufgerufen werden!
        /// </summary>
        /// <param name="Source"></param>
        public virtual void SetFileWrapper(ref Os32FileWrapper Source)
        {
            // Keeps the wrapper for units created later by GenerateNewFamilyEntry and hands the
            // same reference to every unit already in the list.
            _FileWrapper = Source;
            foreach (OsMonitorUnitStandard2 Entry in _UnitList.Values)
            {
                Entry.SetFileWrapper(ref Source);
            }
        }

        public OsMonitorUnitFamilyListStandard2 Parent
        {
            get { return _Parent; }
            set { _Parent = value; }
        }

        public virtual eOsMonitorType OsMonitorType { get { return _OsMonitorType; } }
        public MonitorFileDirectory MonitorFileDirectory
        {
            get { return _MonitorFileDirectory; }
            set { _MonitorFileDirectory = value; }
        }

        #endregion

        #region AccessToUnitList
        /// <summary>
        /// Exposes the live dictionary, so entries added here skip the upper-casing and duplicate
        /// check done by Add; key equality is decided by the list's comparer, not by plain string
        /// equality.
        /// </summary>
        public SortedDictionary<string, OsMonitorUnitStandard2> UnitList
        {
            get { return _UnitList; }
         }

        /// <summary>
        /// Removes every unit, including the STANDARD one that the indexer and SetCurrent fall back
        /// to; after this their fallback lookups fail with KeyNotFoundException.
        /// </summary>
        public void Clear()
        {
            _UnitList.Clear();
        }

        /// <summary>
        /// The lookup goes through FirmwareComparer, so a key sharing the same first eight
        /// characters, ignoring case, counts as existing: with AB12345C-1 stored, AB12345C-2 exists
        /// too.
        /// </summary>
        public bool Exist(string SoftwareVersion)
        {
            return _UnitList.ContainsKey(SoftwareVersion.ToUpper());
        }
        /// <summary>
        /// Liefert den korrekten Monitor des SoftwareStandes!
        /// </summary>
        public OsMonitorUnitStandard2 this[string SoftwareVersion]
        {
            get
            {
                // Regenerates the groups from the current keys on every read, so units added or
                // removed since the last read are taken into account.
                _FirmwareTestGL.Generate(new List<string>(_UnitList.Keys).ToArray());
                // Example: keys STANDARD, AB12340A and AB12345C with request AB12347X give group
                // AB123 and version 47X, and the search returns AB12345C, the highest stored
                // version not above 47X.
                string SearchKey = _FirmwareTestGL.SearchValidEntry(SoftwareVersion);
                // A result that matches no unit, such as "" for an unknown group, a special
                // request below every stored number or a name that is no firmware, leads to the
                // STANDARD unit.
                if (_UnitList.ContainsKey(SearchKey) == false)
                {
                    return _UnitList["STANDARD"];
                }
                return _UnitList[SearchKey];
            }
        }

        private bool Add(OsMonitorUnitStandard2 NewEntry)
        {
            // Rejects a version that already exists by comparer instead of letting
            // SortedDictionary.Add throw; only the constructor's seeding calls this.
            if (Exist(NewEntry.SoftwareVersion))
            {
                return false;
            }
            _UnitList.Add(NewEntry.SoftwareVersion.ToUpper(), NewEntry);
            return true;
        }
        #endregion

        #region Current instance
        /// <summary>
        /// Set to STANDARD during construction, and later replaced by GenerateNewFamilyEntry or
        /// SetCurrent.
        /// </summary>
        private OsMonitorUnitStandard2 _CurrentUnit = null;
        public virtual OsMonitorUnitStandard2 CurrentUnit { get { return _CurrentUnit; } }
        public virtual void SetCurrent(string SoftwareVersion)
        {
            // Unlike Exist, the name isn't upper-cased here, but FirmwareComparer upper-cases
            // standard names itself and special ones are digits, so case doesn't matter; an
            // unknown name selects STANDARD.
            if (_UnitList.ContainsKey(SoftwareVersion) == false)
            {
                _CurrentUnit = _UnitList["STANDARD"];
            }
            else
            {
                _CurrentUnit = _UnitList[SoftwareVersion];
            }
        }
        #endregion

        #region privat member
        private MonitorXmlHelper _XmlHelper = new MonitorXmlHelper();
        /// <summary>
        /// Owner document for the elements GetRootNode creates; the nodes are returned without
        /// being attached to it.
        /// </summary>
        private XmlDocument _xmlDoc = new XmlDocument();

        private string _Name = "STANDARD";
        private string _FileVersion = "1.0.0.0";
        private Version _Version = new Version("1.0.0.0");
        private Os32FileWrapper _FileWrapper = null;
        private OsMonitorUnitFamilyListStandard2 _Parent = null;
        private eOsMonitorType _OsMonitorType = eOsMonitorType.Standard2;
        private MonitorFileDirectory _MonitorFileDirectory = null;

        /// <summary>
        /// Iteration order is eight-digit special firmware first in ascending numeric order, then
        /// standard names, STANDARD among them, by case-insensitive comparison of their first eight
        /// characters.
        /// </summary>
        private SortedDictionary<string, OsMonitorUnitStandard2> _UnitList = new SortedDictionary<string, OsMonitorUnitStandard2>(new FirmwareComparer());

        /// <summary>
        /// Rebuilt from the keys on each indexer read, so its groups never lag behind the list.
        /// </summary>
        private FirmwareTestGroupList _FirmwareTestGL = new FirmwareTestGroupList();

        #endregion privat member

        #region constructor
        public OsMonitorUnitFamilyStandard2(OsMonitorUnitFamilyListStandard2 Parent)
        {
            _Parent = Parent;
            // STANDARD is seeded before the directory exists; this constructor gives the directory
            // no family name.
            GeneratedFirstStandard2Entry();
            _MonitorFileDirectory = new MonitorFileDirectory(_Parent.MonitorFileList);
        }

        public OsMonitorUnitFamilyStandard2(string Name, OsMonitorUnitFamilyListStandard2 Parent)
        {
            // Stored as given; only the Name property upper-cases it.
            _Name = Name;
            _Parent = Parent;
            GeneratedFirstStandard2Entry();
            _MonitorFileDirectory = new MonitorFileDirectory(_Name, _Parent.MonitorFileList); 
        }

        private void GeneratedFirstStandard2Entry()
        {
            // The seeded unit is the fallback target of the indexer and SetCurrent.
            OsMonitorUnitStandard2 NewEntry = new OsMonitorUnitStandard2("STANDARD", this);
            _OsMonitorType = eOsMonitorType.Standard2;
            Add(NewEntry);
            _CurrentUnit = _UnitList[NewEntry.SoftwareVersion];

        }
        #endregion constructor

        #region public methods


        /// <summary>
        /// Save all Monitor files, no matter if there are any changes.
        /// </summary>
        /// <returns></returns>
        public bool Save()
        {
            // Units are saved in the list's sort order, and true is returned without looking at
            // any result of each unit's Save.
            foreach(OsMonitorUnitStandard2 Entry in _UnitList.Values)
            {
                Entry.Save();
            }
            return true;
        }

        /// <summary>
        /// Builds an Os100/Monitoring/Monitor/Family tree with the family name as attribute and one
        /// child for each unit that returns XML, leaving out the STANDARD unit; that comparison
        /// with "STANDARD" is case-sensitive.
        /// </summary>
        private XmlNode GetRootNode()
        {
            if (_xmlDoc == null) return null;
            XmlNode RootNode = _xmlDoc.CreateElement("Os100");
            XmlNode MonitoringNode = _xmlDoc.CreateElement("Monitoring");
            XmlNode MonitorNode = _xmlDoc.CreateElement("Monitor");
            XmlNode FamilyNode = GetFamilyNode();
            foreach (OsMonitorUnitStandard2 Entry in _UnitList.Values)
            {
                if (Entry.SoftwareVersion.Equals("STANDARD") == false)
                {
                    XmlNode UnitNode = Entry.GetXml(_xmlDoc);
                    if (UnitNode != null)
                    {
                        FamilyNode.AppendChild(UnitNode);
                    }
                }
            }
            MonitorNode.AppendChild(FamilyNode);
            MonitoringNode.AppendChild(MonitorNode);
            RootNode.AppendChild(MonitoringNode);
            return RootNode;
        }

        private XmlNode GetFamilyNode()
        {
            XmlNode FamilyNode = _xmlDoc.CreateElement("Family");
            FamilyNode.Attributes.Append(ErzeugeXmlAttribute(_xmlDoc, "Name", _Name));
            return FamilyNode;
        }

        /// <summary>
        /// Creates the attribute through the given document so it can be appended to that
        /// document's elements.
        /// </summary>
        private XmlAttribute ErzeugeXmlAttribute(XmlDocument XmlDoc, string Name, string Value)
        {
            XmlAttribute NewAttribute = XmlDoc.CreateAttribute(Name);
            NewAttribute.InnerText = Value;
            return NewAttribute;
        }

        public bool GenerateNewFamilyEntry(UnitIdentifier UnitIdentifier)
        {
            MonitorFile NewMonitorFile = null;
            // Upper-casing first means family abc and firmware ab12345c give key AB12345C and file
            // name OsMonitorFile_ABC_AB12345C.xml.
            string Firmware = UnitIdentifier.Firmware.ToUpper();
            string Family = UnitIdentifier.Family.ToUpper();
            // Removing first lets the new unit replace an old one, even one whose key only shares
            // the first eight characters, because SortedDictionary.Add throws on a key the
            // comparer sees as equal.
            if (_UnitList.ContainsKey(Firmware))
            {
                _UnitList.Remove(Firmware);
            }
            OsMonitorUnitStandard2 NewEntry = new OsMonitorUnitStandard2(Firmware, this);
            // A MonitorFile already registered under this firmware is reused, so the new unit
            // points at the same file; otherwise a new Standard2 file is registered in the
            // directory.
            if (_MonitorFileDirectory.MonitorFiles.ContainsKey(Firmware) == false)
            {
                string FileName = "OsMonitorFile_" + Family + "_" + Firmware + ".xml";
                NewMonitorFile = new MonitorFile(Firmware, FileName, eOsMonitorType.Standard2, _MonitorFileDirectory);
                _MonitorFileDirectory.MonitorFiles.Add(Firmware, NewMonitorFile);
            }
            else
            {
                NewMonitorFile = _MonitorFileDirectory.MonitorFiles[Firmware];
            }
            NewEntry.MonitorFile = NewMonitorFile;
            _UnitList.Add(Firmware, NewEntry);
            // The new unit becomes current and gets the stored wrapper, which is still null if
            // SetFileWrapper hasn't been called.
            _CurrentUnit = _UnitList[Firmware];
            _CurrentUnit.SetFileWrapper(ref _FileWrapper);
            return true;
        }

        /// <summary>
        /// Offers two orderings: Compare, used by the unit list, ranks two names by firmware type
        /// and value; CompareTo ranks a given name against the instance's Name and only gives real
        /// results once a valid Name was set.
        /// </summary>
        internal class FirmwareComparer : IComparable<string>,IComparer<string>
        {
            private string _Name = "";
            private bool _IsCorrectInitialised = false;

            public string Name
            {
                get { return _Name; }
                set 
                {
                    // The assignment sets the flag on every call, so an invalid value keeps the
                    // old name but makes CompareTo return -1 from then on.
                    if (_IsCorrectInitialised = FirmwareChecker(value))
                    {
                        _Name = value;
                    }
                }
            }

            public FirmwareComparer()
            {
            }

            public FirmwareComparer(string Name)
            {
                if (_IsCorrectInitialised = FirmwareChecker(Name))
                {
                    _Name = Name;
                }
            }

            /// <summary>
            /// Accepts an eight-digit prefix or a standard name; GetFirmwareType runs the same two
            /// tests in the same order.
            /// </summary>
            public bool FirmwareChecker(string Firmware)
            {
                if (IsSonderFirmware(Firmware)) return true;
                if (IsStandardFirmware(Firmware) == false) return false;
                return true;
            }

            /// <summary>
            /// Examples: 12345678 is special, AB12345C and STANDARD are standard, AB1 is no
            /// firmware; the digit and letter patterns can't both match one name.
            /// </summary>
            public eFirmwareType GetFirmwareType(string Firmware)
            {
                if (IsSonderFirmware(Firmware))
                {
                    return eFirmwareType.SpecialFirmware;
                }
                if (IsStandardFirmware(Firmware) == false)
                {
                    return eFirmwareType.NoFirmware;
                }
                return eFirmwareType.StandardFirmware;
            }

            /// <summary>
            /// The whole trimmed string must be digits, of any length; unlike the firmware tests it
            /// doesn't cut the string to eight characters.
            /// </summary>
            private static bool IsValidNumeric(string testData)
            {
                if (string.IsNullOrEmpty(testData)) return false;
                Regex reValidNumeric = new Regex("^[0-9]+$");
                return reValidNumeric.IsMatch(testData.Trim());
            }

            /// <summary>
            /// Only the first eight characters count: 12345678-X passes, 1234567X doesn't.
            /// </summary>
            private static bool IsSonderFirmware(string testData)
            {
                if (string.IsNullOrEmpty(testData)) return false;
                if (testData.Length < 8) return false;
                if (testData.Length > 8)
                {
                    testData = testData.Substring(0, 8);
                }
                Regex reValidNumeric = new Regex("^[0-9]{8}");
                return reValidNumeric.IsMatch(testData);
            }

            /// <summary>
            /// Besides the literals STANDARD and SAFTEYSTANDARD in any case, the first eight
            /// characters need two letters, five digits and one letter, e.g. AB12345C.
            /// </summary>
            private static bool IsStandardFirmware(string testData)
            {
                if (string.IsNullOrEmpty(testData)) return false;
                if (testData.ToUpper().Equals("STANDARD")) return true;
                if (testData.ToUpper().Equals("SAFTEYSTANDARD")) return true;
                if (testData.Length < 8) return false;
                if (testData.Length > 8)
                {
                    testData = testData.Substring(0, 8);
                }
                Regex reValidNumeric = new Regex("(^([A-Za-z]{2})([0-9]{3})([0-9]{2})([A-Za-z]{1}))");
                return reValidNumeric.IsMatch(testData);
            }

            /// <summary>
            /// Standard.CompareTo(Other)
            /// 1 if Standard is greater than Other
            /// 0 if Standard is equal to Other
            /// -1 if Standard is smaller than other
            /// </summary>
            /// <param name="other"></param>
            /// <returns></returns>
            public int CompareTo(string other)
            {
                // An uninitialised comparer ranks below everything, and an invalid other ranks
                // below a valid Name.
                if (_IsCorrectInitialised == false) return -1;
                if (FirmwareChecker(other) == false) return 1;

                // Numeric names compare by integer value, e.g. 12345678 against 12345679 gives -1;
                // a numeric name ranks below any valid non-numeric other.
                if (IsValidNumeric(_Name))
                {
                    if (IsValidNumeric(other))
                    {
                        int OwnValue = 0;
                        if (int.TryParse(_Name, out OwnValue))
                        {
                            int OtherValue = 0;
                            if (int.TryParse(other, out OtherValue))
                            {
                                return OwnValue.CompareTo(OtherValue);
                            }
                            //eigentlich gar nicht mehr notwendig
                            return 1;
                        }
                        // eigentlich auch nicht mehr ntwendig
                        return -1;
                    }
                    return -1;
                }
                if (IsValidNumeric(other))
                {
                    // ein Sonderrelease immer größer als ein Standardrelease
                    return 1;
                }
                // Both names are non-numeric: case-insensitive comparison of the full strings.
                return _Name.ToUpper().CompareTo(other.ToUpper());
            }

            /// <summary>
            /// Ergibt absteigend sortierte Liste
            /// Erst STANDARD-Versionen, anschliessend SONDER-Versionen
            /// 
            /// </summary>
            /// <param name="x"></param>
            /// <param name="y"></param>
            /// <returns></returns>
            public int Compare(string x, string y)
            {
                // Names that are no firmware sort first and are all equal to one another, so the
                // unit list can hold at most one such key.
                eFirmwareType TypeX = this.GetFirmwareType(x);
                eFirmwareType TypeY = this.GetFirmwareType(y);
                if (TypeX == eFirmwareType.NoFirmware && TypeY == eFirmwareType.NoFirmware) return 0;
                if (TypeX == eFirmwareType.NoFirmware) return -1;
                if (TypeY == eFirmwareType.NoFirmware) return 1;

                // Cutting to eight characters makes names that share them equal, e.g. AB12345C-1
                // and AB12345C-2.
                if (x.Length > 8) { x = x.Substring(0, 8); }
                if (y.Length > 8) { y = y.Substring(0, 8); }

                // Special firmware sorts before standard; two special names compare by their
                // eight-digit value, which always parses and fits in an int.
                if (TypeX == eFirmwareType.SpecialFirmware)
                {
                    if (TypeY == eFirmwareType.StandardFirmware) return -1;
                    int xv = 0;
                    int.TryParse(x, out xv);

                    int yv = 0;
                    int.TryParse(y, out yv);
                    if (xv < yv) { return -1; }
                    else if (xv == yv) { return 0; }
                    return 1;
                }

                if (TypeY == eFirmwareType.SpecialFirmware)
                { return 1; }

                // Both standard: upper-casing makes the comparison ignore case, e.g. STANDARD
                // sorts after AB12345C.
                return x.ToUpper().CompareTo(y.ToUpper());

            }
        }

        /// <summary>
        /// Same tests as in FirmwareComparer, except that IsStandardFirmware doesn't accept the
        /// STANDARD and SAFTEYSTANDARD literals, so those keys count as no firmware here and stay
        /// out of the test groups.
        /// </summary>
        internal class NameChecker
        {
            /// <summary>
            /// "^[0-9]{8}"
            /// </summary>
            /// <param name="testData"></param>
            /// <returns></returns>
            public bool IsSonderFirmware(string testData)
            {
                if (string.IsNullOrEmpty(testData)) return false;
                if (testData.Length < 8) return false;
                if (testData.Length > 8)
                {
                    testData = testData.Substring(0, 8);
                }
                Regex reValidNumeric = new Regex("^[0-9]{8}");
                return reValidNumeric.IsMatch(testData);
            }

            /// <summary>
            /// "(^([A-Za-z]{2})([0-9]{3})([0-9]{2})([A-Za-z]{1}))"
            /// </summary>
            /// <param name="testData"></param>
            /// <returns></returns>
            public bool IsStandardFirmware(string testData)
            {
                if (string.IsNullOrEmpty(testData)) return false;
                if (testData.Length < 8) return false;
                if (testData.Length > 8)
                {
                    testData = testData.Substring(0, 8);
                }
                Regex reValidNumeric = new Regex("(^([A-Za-z]{2})([0-9]{3})([0-9]{2})([A-Za-z]{1}))");
                return reValidNumeric.IsMatch(testData);
            }
        }

        /// <summary>
        /// Das Verfahren arbeitet mit einen sortierte Liste (Gruppen)
        /// Dabei werden die Firmware herausgefiltert, die in einem Namensschema vorliegen, das mit 2 Buchstaben beginnt.
        /// </summary>
        internal class FirmwareTestGroupList
        {
            public Dictionary<string, FirmwareTestGroup> SpecialGroupList
            {
                get { return _SpecialGroupList; }
            }

            public Dictionary<string, FirmwareTestGroup> StandardGroupList
            {
                get { return _StandardGroupList; }
            }
            
            NameChecker _NameChecker = new NameChecker();
            /// <summary>
            /// Both map a group name to its group: the first five characters for standard names
            /// (AB123), the first six digits for special ones (123456).
            /// </summary>
            Dictionary<string, FirmwareTestGroup> _SpecialGroupList = new Dictionary<string, FirmwareTestGroup>();
            Dictionary<string, FirmwareTestGroup> _StandardGroupList = new Dictionary<string, FirmwareTestGroup>();

            public FirmwareTestGroupList()
            {
            }

            public void Clear()
            {
                _SpecialGroupList.Clear();
                _StandardGroupList.Clear();
            }

            /// <summary>
            /// Starts from empty on each call; empty keys and names that are no firmware, STANDARD
            /// among them, are skipped. Afterwards each group builds its version-sorted list, while
            /// the number-sorted list waits for the first special search.
            /// </summary>
            public void Generate(string[] keylist)
            {
                Clear();
                if (keylist == null) { return; }
                for (int i = 0; i < keylist.Length; i++)
                {
                    if (keylist[i].Length > 0)
                    {
                        FirmwareTestListEntry NewEntry = new FirmwareTestListEntry(keylist[i]);
                        switch (NewEntry.FType)
                        {
                            case eFirmwareType.StandardFirmware:
                                {
                                    AddFirmwareToGroupList(NewEntry, this._StandardGroupList);
                                    break;
                                }
                            case eFirmwareType.SpecialFirmware:
                                {
                                    AddFirmwareToGroupList(NewEntry, this._SpecialGroupList);
                                    break;
                                }
                        }
                    }
                }
                foreach (FirmwareTestGroup Entry in _StandardGroupList.Values)
                {
                    Entry.BuildSortList();
                }
                foreach (FirmwareTestGroup Entry in _SpecialGroupList.Values)
                {
                    Entry.BuildSortList();
                }
            }

            /// <summary>
            /// Returns false when the group already holds that version, so the first key with a
            /// given group and version wins.
            /// </summary>
            private bool AddFirmwareToGroupList(FirmwareTestListEntry NewEntry, Dictionary<string, FirmwareTestGroup> GroupList)
            {
                FirmwareTestGroup _Entry = null;
                if (GroupList.ContainsKey(NewEntry.GroupName))
                {
                    _Entry = GroupList[NewEntry.GroupName];
                    if (_Entry.Group.ContainsKey(NewEntry.Version) == false)
                    {
                        _Entry.Add(NewEntry);
                        return true;
                    }
                }
                else
                {
                    _Entry = new FirmwareTestGroup(NewEntry.GroupName, NewEntry.FType);
                    _Entry.Add(NewEntry);
                    GroupList.Add(_Entry.Name, _Entry);
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Returns the full name of the chosen key, or "" for an empty name, a name that is no
            /// firmware or a group that has no entries.
            /// </summary>
            public string SearchValidEntry(string FirmwarefullName)
            {
                if (string.IsNullOrEmpty(FirmwarefullName)) return "";
                FirmwareTestListEntry TestEntry = new FirmwareTestListEntry(FirmwarefullName);
                switch (TestEntry.FType)
                {
                    case eFirmwareType.StandardFirmware:
                        {
                            return SearchStandardValidEntry(TestEntry);
                        }
                    case eFirmwareType.SpecialFirmware:
                        {
                            return SearchSpecialValidEntry(TestEntry);
                        }
                }
                return "";
            }

            private string SearchSpecialValidEntry(FirmwareTestListEntry TestEntry)
            {
                // Unknown special group: "" leads the indexer to the STANDARD unit.
                if (_SpecialGroupList.ContainsKey(TestEntry.GroupName) == false)
                {
                    return "";
                }
                FirmwareTestGroup GL = _SpecialGroupList[TestEntry.GroupName];
                return GL.SearchValidEntry(TestEntry);
            }

            private string SearchStandardValidEntry(FirmwareTestListEntry TestEntry)
            {
                // Unknown standard group: "" leads the indexer to the STANDARD unit.
                if (_StandardGroupList.ContainsKey(TestEntry.GroupName) == false)
                {
                    return "";
                }
                FirmwareTestGroup GL = _StandardGroupList[TestEntry.GroupName];
                return GL.SearchValidEntry(TestEntry);
            }

            /// <summary>
            /// Builds a line-based, semicolon-separated dump of both group lists, writing "-" for a
            /// list without groups.
            /// </summary>
            public string ToCvs()
            {
                string Report = "";
                Report = "GroupList" + Environment.NewLine;

                Report = Report + "StandardGroupList" + Environment.NewLine;
                if (_StandardGroupList.Count == 0)
                {
                    Report = Report + "-" + Environment.NewLine;
                }
                else
                {
                    foreach (FirmwareTestGroup entry in _StandardGroupList.Values)
                    {
                        Report += entry.ToCvs();
                    }
                }
                Report = Report + "SpecialGroupList" + Environment.NewLine;
                if (_SpecialGroupList.Count == 0)
                {
                    Report = Report + "-" + Environment.NewLine;
                }
                else
                {
                    foreach (FirmwareTestGroup entry in _SpecialGroupList.Values)
                    {
                        Report += entry.ToCvs();
                    }
                }
                return Report;
            }

        }

        /// <summary>
        /// Holds the versions of one group keyed by version; a search picks the highest stored
        /// version that isn't above the requested one.
        /// </summary>
        internal class FirmwareTestGroup
        {
            public string Name
            {
                get { return _Name; }
            }

            public eFirmwareType FType
            {
                get { return _FType; }
            }

            public void Clear()
            {
                _Group.Clear();
            }

            public Dictionary<string, FirmwareTestListEntry> Group
            {
                get { return _Group; }
            }

            private string _Name = "";
            private eFirmwareType _FType = eFirmwareType.NoFirmware;
            /// <summary>
            /// Keys are versions: three characters for standard names (45C), two digits for special
            /// ones (78).
            /// </summary>
            private Dictionary<string, FirmwareTestListEntry> _Group = new Dictionary<string, FirmwareTestListEntry>();
            private StandardSorter _StandardSorter = new StandardSorter();
            private NumberSorter _NumberSorter = new NumberSorter();
            /// <summary>
            /// Two sorted views of the same entries: _sortlist is built by Generate,
            /// _numbersortlist on the first special search; both sorters order strings the same
            /// way.
            /// </summary>
            private SortedList<string, FirmwareTestListEntry> _sortlist = null;
            private SortedList<string, FirmwareTestListEntry> _numbersortlist = null;


            public FirmwareTestGroup(string Name, eFirmwareType FType)
            {
                _Name = Name;
                _FType = FType;
            }

            /// <summary>
            /// Rejects null, an entry of another group and a version already held, so the
            /// dictionary keeps one entry per version.
            /// </summary>
            public bool Add(FirmwareTestListEntry NewEntry)
            {
                if (NewEntry == null) { return false; }
                if (_Name.Equals(NewEntry.GroupName) == false) { return false; }
                if (_Group.ContainsKey(NewEntry.Version))
                {
                    return false;
                }
                _Group.Add(NewEntry.Version, NewEntry);
                return true;
            }

            /// <summary>
            /// Dispatches by the group's own type; null or an entry of another group gives "".
            /// </summary>
            public string SearchValidEntry(FirmwareTestListEntry TestEntry)
            {
                if (TestEntry == null) { return ""; }
                if (_Name.Equals(TestEntry.GroupName) == false) { return ""; }

                switch (_FType)
                {
                    case eFirmwareType.SpecialFirmware:
                        {
                            return SearchSpecialFirmware(TestEntry.Version);
                        }
                    case eFirmwareType.StandardFirmware:
                        {
                            return SearchStandardFirmware(TestEntry.Version);
                        }
                }
                return "";
            }

            public bool BuildSortList()
            {
                if (_Group.Count == 0) { return false; }
                // Each build makes a new SortedList from _Group; an empty group builds nothing and
                // keeps any earlier list.
                if (_sortlist != null) { _sortlist.Clear(); }
                _sortlist = new SortedList<string, FirmwareTestListEntry>(_Group, _StandardSorter);
                return true;
            }

            public bool BuildNumberSortList()
            {
                if (_Group.Count == 0) { return false; }
                if (_numbersortlist != null) { _numbersortlist.Clear(); }
                _numbersortlist = new SortedList<string, FirmwareTestListEntry>(_Group, _NumberSorter);
                return true;
            }

            private string SearchStandardFirmware(string Version)
            {
                if (_sortlist == null) { BuildSortList(); }
                // Walks from the highest version down and returns the first one the request is
                // equal to or above; a request below all versions gives "STANDARD", the seeded
                // unit's key.
                for (int i = (_sortlist.Keys.Count - 1); i > -1; i--)
                {
                    int c = _StandardSorter.Compare(Version.ToUpper(), _sortlist.Keys[i]);
                    if (c < 0) { continue; }
                    if (c == 0) { return _sortlist.Values[i].FullName; }
                    return _sortlist.Values[i].FullName;
                }
                return "STANDARD";
            }

            private string SearchSpecialFirmware(string Version)
            {
                if (_numbersortlist == null) { BuildNumberSortList(); }
                // With stored versions 03, 07 and 12, request 12345605 returns the 03 entry's full
                // name and 12345602 returns "", which the indexer turns into STANDARD; two-digit
                // strings sort as their numbers do.
                for (int i = (_numbersortlist.Keys.Count - 1); i > -1; i--)
                {
                    int c = _StandardSorter.Compare(Version.ToUpper(), _numbersortlist.Keys[i]);
                    if (c < 0) { continue; }
                    if (c == 0) { return _numbersortlist.Values[i].FullName; }
                    return _numbersortlist.Values[i].FullName;
                }
                return "";
            }

            /// <summary>
            /// Both sections list the same entries, once per sorted view; a view not built yet
            /// prints "-".
            /// </summary>
            public string ToCvs()
            {
                string Report = "";
                Report = _Name + ";" + _FType.ToString() + Environment.NewLine;
                Report = Report + "Standard Versions" + Environment.NewLine;
                if (_sortlist == null || _sortlist.Count == 0)
                {
                    Report = Report + "-" + Environment.NewLine;
                }
                else
                {
                    foreach (FirmwareTestListEntry entry in _sortlist.Values)
                    {
                        Report += entry.ToCvs();
                    }
                }

                Report = Report + "Special Versions" + Environment.NewLine;
                if (_numbersortlist == null || _numbersortlist.Count == 0)
                {
                    Report = Report + "-" + Environment.NewLine;
                }
                else
                {
                    foreach (FirmwareTestListEntry entry in _numbersortlist.Values)
                    {
                        Report += entry.ToCvs();
                    }
                }
                return Report;
            }

            /// <summary>
            /// Equal references and nulls are settled before a culture-aware, case-insensitive
            /// string comparison; versions arrive upper-cased already.
            /// </summary>
            internal class StandardSorter : IComparer<string>
            {
                public StandardSorter()
                {
                }

                public int Compare(string x, string y)
                {

                    if (x == y) { return 0; }
                    if (x == null) { return -1; }
                    if (y == null) { return 1; }
                    return string.Compare(x, y, true);
                }
            }

            /// <summary>
            /// Its string comparison is the same as StandardSorter's; SortedList calls only that
            /// IComparer&lt;string&gt; member, not the int overload.
            /// </summary>
            internal class NumberSorter : IComparer<string>
            {
                public NumberSorter()
                {
                }

                public int Compare(string x, string y)
                {
                    if (x == y) { return 0; }
                    if (x == null) { return -1; }
                    if (y == null) { return 1; }
                    return string.Compare(x, y, true);
                }

                /// <summary>
                /// Plain numeric ordering of two ints: -1, 0 or 1.
                /// </summary>
                public int Compare(int x, int y)
                {
                    if (x < y)
                    {
                        return -1;
                    }
                    if (x == y)
                    {
                        return 0;
                    }
                    return 1;
                }
            }
        }

        /// <summary>
        /// Splits a name into group and version: AB12345C-1 gives group AB123, version 45C,
        /// standard; 12345678 gives group 123456, version 78, special; anything else keeps empty
        /// group and version and NoFirmware.
        /// </summary>
        internal class FirmwareTestListEntry
        {
            NameChecker _NameChecker = new NameChecker();

            private string _FullName = "";
            private string _GroupName = "";
            private string _Version = "";
            private eFirmwareType _eFirmwareType = eFirmwareType.NoFirmware;

            public string FullName
            {
                get { return _FullName; }
            }

            public string GroupName
            {
                get { return _GroupName; }
            }

            public string Version
            {
                get { return _Version; }
            }

            public eFirmwareType FType
            {
                get { return _eFirmwareType; }
            }

            public FirmwareTestListEntry(string FullName)
            {
                _FullName = FullName;
                if (_NameChecker.IsStandardFirmware(_FullName))
                {
                    _eFirmwareType = eFirmwareType.StandardFirmware;
                    // The standard test is run first; a match guarantees at least eight
                    // characters, so both substrings are in range.
                    _GroupName = _FullName.Substring(0, 5).ToUpper();
                    _Version = _FullName.Substring(5, 3).ToUpper();
                }
                else if (_NameChecker.IsSonderFirmware(_FullName))
                {
                    _eFirmwareType = eFirmwareType.SpecialFirmware;
                    // A special match also guarantees eight leading digits, so six plus two
                    // characters are always there.
                    _GroupName = _FullName.Substring(0, 6).ToUpper();
                    _Version = _FullName.Substring(6, 2).ToUpper();
                }
                else { }
            }

            /// <summary>
            /// One semicolon-separated line: full name, group, version and type.
            /// </summary>
            public string ToCvs()
            {
                string Report = "";
                Report = Report + _FullName + ";" + _GroupName + ";" + _Version + ";" + _eFirmwareType.ToString() + Environment.NewLine;
                return Report;
            }

        }

        /// <summary>
        /// Result of the firmware tests; FirmwareTestGroupList files only the two firmware kinds
        /// and ignores NoFirmware.
        /// </summary>
        internal enum eFirmwareType
        {
            /// <summary>
            /// Initialisierungszustand
            /// </summary>
            NoFirmware = 0,
            StandardFirmware = 1,
            SpecialFirmware = 2,
        }
        #endregion
    }
}
