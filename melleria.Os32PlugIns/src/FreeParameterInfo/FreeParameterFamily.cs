/*
 * Groups the parameter files of one device family by firmware and, for a unit's firmware, picks
 * the closest firmware file that exists. ReadXml finds the family's folder from its Name attribute
 * and reads each child node into a firmware entry keyed by its upper-case name. It then hands
 * those names to a test-group list, which splits them into standard or special firmware, groups
 * them by prefix and sorts each group by version. SetUnitIdentifier later asks that list for the
 * best match, stores it as CurrentFirmware and raises CurrentFirmwareChanged. ReadXml must run
 * first, or the match is empty. CurrentBasisParameterFirmware then maps that name back to its
 * firmware entry.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using melleria.Messaging;

namespace melleria.Os32PlugIns.FreeParameterInfo
{
    public class FreeParameterFamily : IComparable<string>
    {
        /// <summary>
        /// Die Name der Familie
        /// </summary>
        public string Name
        {
            get
            {
                return _Name;
            }
        }
        string _Name = "";

        public string CurrentFirmware
        {
            get
            {
                return _CurrentFirmware;
            }
        }
        /// <summary>
        /// Full name of the matched firmware as returned by the group search, or empty when nothing
        /// matched; only SetUnitIdentifier assigns it.
        /// </summary>
        string _CurrentFirmware = "";
        /// <summary>
        /// Raised by every SetUnitIdentifier call, even when the matched name is empty or the same
        /// as before.
        /// </summary>
        public event EventHandler<FirmwareChangedEventArgs> CurrentFirmwareChanged = null;
        private void OnCurrentFirmwareChanged(String Name)
        {
            if (CurrentFirmwareChanged != null)
            {
                var e = new FirmwareChangedEventArgs(Name);
                CurrentFirmwareChanged(this, e);
            }
        }


        public FreeParameterFamilies Parent
        {
            get
            {
                return _Parent;
            }
        }
        private FreeParameterFamilies _Parent = null;

        public Dictionary<string, FreeParameterFirmware> Firmwares
        {
            get
            {
                return _Firmwares;
            }
        }
        /// <summary>
        /// Keys are firmware names in upper case, so every lookup must upper-case too; when two
        /// nodes share a name ignoring case, ReadXml keeps the first one read.
        /// </summary>
        private Dictionary<string, FreeParameterFirmware> _Firmwares = new Dictionary<string, FreeParameterFirmware>();
        public FreeParameterFirmware CurrentBasisParameterFirmware
        {
            get
            {
                // The current name is upper-cased to match the dictionary keys; an empty or
                // unknown current firmware gives null instead of throwing.
                if (_Firmwares.ContainsKey(_CurrentFirmware.ToUpper()) == false)
                {
                    return null;
                }
                return _Firmwares[_CurrentFirmware.ToUpper()];
            }
        }


        public DirectoryInfo DirectoryInfo
        {
            get
            {
                return _DirectoryInfo;
            }
        }
        /// <summary>
        /// Set by ReadXml and null until then; FreeParameterFirmware builds its file path from this
        /// folder.
        /// </summary>
        private DirectoryInfo _DirectoryInfo = null;


        string _LastValidEntry = "";
        /// <summary>
        /// Built from the keys of _Firmwares in ReadXml and searched in SetUnitIdentifier; the
        /// names it returns are those keys, so they can index _Firmwares directly.
        /// </summary>
        FirmwareTestGroupList _FirmwareTestGL = new FirmwareTestGroupList();
        /// <summary>
        /// Replaced by a new instance on each SetUnitIdentifier call.
        /// </summary>
        UnitIdentifier _UnitIdentifier = new UnitIdentifier();

        XmlHelper _XmlHelper = new XmlHelper();

        /// <summary>
        /// Orders firmware names against its own name: an invalid own name sorts first, an invalid
        /// other name sorts last, all-digit names come before letter-led ones, two all-digit names
        /// compare as integers and two letter-led names compare as upper-cased strings.
        /// </summary>
        internal class FirmwareComparer : IComparable<string>
        {
            public string Name
            {
                get
                {
                    return _Name;
                }
            }


            string _Name = "";
            /// <summary>
            /// Stays false when the constructor's name fails FirmwareChecker; Name then stays empty
            /// and CompareTo returns -1 for any input.
            /// </summary>
            bool _IsCorrectInitialised = false;

            public FirmwareComparer(string Name)
            {
                // The assignment inside the condition stores the check result and branches on it
                // in one step.
                if ((_IsCorrectInitialised = FirmwareChecker(Name)))
                {
                    _Name = Name;
                }
            }

            /// <summary>
            /// Accepts a special name (first eight characters are digits) or a standard one (two
            /// letters, five digits, one letter); only the first eight characters are tested, so
            /// longer names with any suffix also pass.
            /// </summary>
            public bool FirmwareChecker(String Firmware)
            {
                if (IsSonderFirmware(Firmware) == true)
                {
                    return true;
                }
                if (IsStandardFirmware(Firmware) == false)
                {
                    return false;
                }
                return true;
            }
            static bool IsValidAlphaNumericString(string testData)
            {
                if (String.IsNullOrEmpty(testData))
                    return false;
                System.Text.RegularExpressions.Regex rg = new System.Text.RegularExpressions.Regex(@"^[A-Za-z0-9]+$");
                return rg.IsMatch(testData.Trim());
            }
            static bool IsValidLetter(String testData)
            {
                if (String.IsNullOrEmpty(testData))
                    return false;
                System.Text.RegularExpressions.Regex rg = new System.Text.RegularExpressions.Regex(@"^[A-Za-z]+$");
                return rg.IsMatch(testData.Trim());
            }
            /// <summary>
            /// The input is trimmed before matching, so " 123 " counts as numeric, while an empty
            /// or null string does not.
            /// </summary>
            static bool IsValidNumeric(string testData)
            {
                if (String.IsNullOrEmpty(testData))
                    return false;
                System.Text.RegularExpressions.Regex rg = new System.Text.RegularExpressions.Regex(@"^[0-9]+$");
                return rg.IsMatch(testData.Trim());
            }

            /// <summary>
            /// Needs at least eight characters and tests only the first eight: "12345678-X" passes,
            /// "1234567" fails on length.
            /// </summary>
            static bool IsSonderFirmware(string testData)
            {
                if (String.IsNullOrEmpty(testData))
                    return false;
                if (testData.Length < 8)
                    return false;
                if(testData.Length > 8)
                {
                    testData = testData.Substring(0, 8);
                }
                System.Text.RegularExpressions.Regex rg = new System.Text.RegularExpressions.Regex(@"^[0-9]{8}");
                return rg.IsMatch(testData);

            }

            /// <summary>
            /// The pattern covers exactly the eight tested characters: "AB12345C" passes,
            /// "A123456C" fails because the second character must be a letter.
            /// </summary>
            static bool IsStandardFirmware(string testData)
            {
                if (String.IsNullOrEmpty(testData))
                    return false;
                if (testData.Length < 8)
                    return false;
                if (testData.Length > 8)
                {
                    testData = testData.Substring(0, 8);
                }
                System.Text.RegularExpressions.Regex rg = new System.Text.RegularExpressions.Regex(@"(^([A-Za-z]{2})([0-9]{3})([0-9]{2})([A-Za-z]{1}))");
                return rg.IsMatch(testData);
            }

            /// <summary>
            /// Example: own "12345678" against "00001000" parses both and compares 12345678 with
            /// 1000, giving a positive result; own "12345678" against "AB12345C" gives -1 because
            /// all-digit names sort first.
            /// </summary>
            public int CompareTo(string other)
            {
                if(_IsCorrectInitialised == false)
                {
                    return -1;
                }
                if(FirmwareChecker(other) == false)
                {
                    return 1;
                }
                if(IsValidNumeric(_Name) == true)
                {
                    if(IsValidNumeric(other) == true)
                    {
                        int mt;
                        // An all-digit name above int.MaxValue fails to parse: if it is the own
                        // name the result is -1, if it is the other name the result is 1.
                        if(int.TryParse(_Name, out mt))
                        {
                            int ot;
                            if(int.TryParse(other, out ot) == true)
                            {
                                return mt.CompareTo(ot);
                            }
                            return 1;
                        }
                        return -1;
                    }
                    return -1;
                }
                if(IsValidNumeric(other) == true)
                {
                    return 1;
                }
                // Both names are letter-led here; the upper-cased strings are compared with
                // String.CompareTo, which is culture-sensitive.
                return _Name.ToUpper().CompareTo(other.ToUpper());
            }
        }



        /// <summary>
        /// Holds the same name checks as instance methods, used by FirmwareTestListEntry to
        /// classify names, plus validators for the version part on its own.
        /// </summary>
        internal class NameChecker
        {

            public bool IsValidAlphaNumericString(string testData)
            {
                if (String.IsNullOrEmpty(testData))
                    return false;
                System.Text.RegularExpressions.Regex rg = new System.Text.RegularExpressions.Regex(@"^[A-Za-z0-9]+$");
                return rg.IsMatch(testData.Trim());
            }
            public bool IsValidLetter(String testData)
            {
                if (String.IsNullOrEmpty(testData))
                    return false;
                System.Text.RegularExpressions.Regex rg = new System.Text.RegularExpressions.Regex(@"^[A-Za-z]+$");
                return rg.IsMatch(testData.Trim());
            }
            public bool IsValidNumeric(string testData)
            {
                if (String.IsNullOrEmpty(testData))
                    return false;
                System.Text.RegularExpressions.Regex rg = new System.Text.RegularExpressions.Regex(@"^[0-9]+$");
                return rg.IsMatch(testData.Trim());
            }

            public bool IsSonderFirmware(string testData)
            {
                if (String.IsNullOrEmpty(testData))
                    return false;
                if (testData.Length < 8)
                    return false;
                if (testData.Length > 8)
                {
                    testData = testData.Substring(0, 8);
                }
                System.Text.RegularExpressions.Regex rg = new System.Text.RegularExpressions.Regex(@"^[0-9]{8}");
                return rg.IsMatch(testData);

            }

            public bool IsStandardFirmware(string testData)
            {
                if (String.IsNullOrEmpty(testData))
                    return false;
                if (testData.Length < 8)
                    return false;
                if (testData.Length > 8)
                {
                    testData = testData.Substring(0, 8);
                }
                System.Text.RegularExpressions.Regex rg = new System.Text.RegularExpressions.Regex(@"(^([A-Za-z]{2})([0-9]{3})([0-9]{2})([A-Za-z]{1}))");
                return rg.IsMatch(testData);
            }


            /// <summary>
            /// The standard pattern is tried first; no name matches both patterns, since one starts
            /// with a letter and the other with a digit.
            /// </summary>
            public bool IsFirmware(string testData)
            {
                if (IsStandardFirmware(testData) == true)
                {
                    return true;
                }
                if (IsSonderFirmware(testData) == true)
                {
                    return true;
                }
                return false;
            }
            /// <summary>
            /// Exactly three characters, two digits then a letter, e.g. "45C", the version part cut
            /// from a standard name.
            /// </summary>
            public bool IsStandardFirmwareVersion(string testData)
            {
                if (String.IsNullOrEmpty(testData))
                    return false;
                if(testData.Length != 3)
                {
                    return false;
                }
                System.Text.RegularExpressions.Regex rg = new System.Text.RegularExpressions.Regex(@"(^([0-9]{2})([A-Za-z]{1}))");
                return rg.IsMatch(testData);
            }
            /// <summary>
            /// Exactly two digits, e.g. "78", the version part cut from a special name.
            /// </summary>
            public bool IsSpecialFirmwareVersion(string testData)
            {
                if (String.IsNullOrEmpty(testData))
                    return false;
                if (testData.Length != 2)
                {
                    return false;
                }
                System.Text.RegularExpressions.Regex rg = new System.Text.RegularExpressions.Regex(@"(^([0-9]{2}))");
                return rg.IsMatch(testData);
            }

        }

        #region internal classen FirmWareNameTest
        internal class FirmWareNameTest
        {


            public FirmWareNameTest()
            {
            }
            public FirmWareNameTest(string[] keylist)
            {
                if (keylist == null)
                {
                    return;
                }
            }
        }
        #endregion internal classen FirmWareNameTest


        #region FirmwareTestGroup

        /// <summary>
        /// Names that match neither pattern get NoFirmware; Generate and SearchValidEntry then
        /// ignore them.
        /// </summary>
        internal enum eFirmwareType
        {
            NoFirmware,
            StandardFirmware,
            SpecialFirmware
        }


        /// <summary>
        /// Keeps one map from group name to group for each firmware type, so a standard name and a
        /// special name never share a group.
        /// </summary>
        internal class FirmwareTestGroupList
        {

            public Dictionary<String, FirmwareTestGroup> SpecialGroupList
            {
                get
                {
                    return _SpecialGroupList;
                }
            }
            public Dictionary<String, FirmwareTestGroup> StandardGroupList
            {
                get
                {
                    return _StandardGroupList;
                }
            }

            NameChecker _NameChecker = new NameChecker();

            Dictionary<String, FirmwareTestGroup> _SpecialGroupList = new Dictionary<string, FirmwareTestGroup>();
            Dictionary<String, FirmwareTestGroup> _StandardGroupList = new Dictionary<string, FirmwareTestGroup>();



            public FirmwareTestGroupList()
            {
            }

            public void Clear()
            {
                _SpecialGroupList.Clear();
                _StandardGroupList.Clear();
            }


            /// <summary>
            /// Rebuilds both maps from scratch. A null list leaves them empty, and empty strings
            /// and names of neither type are skipped. Example: "AB12340A", "AB12345C" and
            /// "12345678" give standard group "AB123" with versions "40A" and "45C", and special
            /// group "123456" with version "78".
            /// </summary>
            public void Generate(String[] keylist)
            {
                Clear();
                if (keylist == null)
                {
                    return;
                }


                for (Int32 runner = 0; runner < keylist.Length; runner++)
                {
                    if (keylist[runner].Length == 0)
                    {
                        continue;
                    }
                    FirmwareTestListEntry newEntry = new FirmwareTestListEntry(keylist[runner]);
                    switch (newEntry.FType)
                    {
                        case FreeParameterFamily.eFirmwareType.StandardFirmware:
                            AddFirmwareToGroupList(newEntry, _StandardGroupList);
                            break;
                        case FreeParameterFamily.eFirmwareType.SpecialFirmware:
                            AddFirmwareToGroupList(newEntry, _SpecialGroupList);
                            break;
                    }
                }
                // Sort lists are built only after every name is added, because BuildSortList
                // copies the group as it is at that moment.
                foreach (FirmwareTestGroup fg in _StandardGroupList.Values)
                {
                    fg.BuildSortList();
                }
                foreach (FirmwareTestGroup fg in _SpecialGroupList.Values)
                {
                    fg.BuildSortList();
                }
            }

            /// <summary>
            /// Creates the group on first use; a version already present in an existing group is
            /// dropped with false, so the first name listed for that version wins.
            /// </summary>
            bool AddFirmwareToGroupList(FirmwareTestListEntry NewEntry, Dictionary<String, FirmwareTestGroup> GroupList)
            {
                FirmwareTestGroup groupEntry = null;
                if (GroupList.ContainsKey(NewEntry.GroupName) == true)
                {
                    groupEntry = GroupList[NewEntry.GroupName];
                    if (groupEntry.Group.ContainsKey(NewEntry.Version) == false)
                    {
                        groupEntry.Add(NewEntry);
                        return true;
                    }
                    return false;
                }
                groupEntry = new FirmwareTestGroup(NewEntry.GroupName, NewEntry.FType);
                groupEntry.Add(NewEntry);
                GroupList.Add(groupEntry.Name, groupEntry);
                return true;
            }

            /// <summary>
            /// Splits the requested name into type, group and version the same way Generate split
            /// the keys, then asks the matching group. An empty result means the name fits neither
            /// type, no group has that type and prefix, or no version is at or below the requested
            /// one.
            /// </summary>
            public String SearchValidEntry(String FirmwarefullName)
            {
                if (String.IsNullOrEmpty(FirmwarefullName))
                {
                    return "";
                }
                FirmwareTestListEntry TestEntry = new FirmwareTestListEntry(FirmwarefullName);
                switch (TestEntry.FType)
                {
                    case eFirmwareType.StandardFirmware:
                        return SearchStandardValidEntry(TestEntry);
                    case eFirmwareType.SpecialFirmware:
                        return SearchSpecialValidEntry(TestEntry);
                }
                return "";
            }
            private String SearchSpecialValidEntry(FirmwareTestListEntry TestEntry)
            {
                if (_SpecialGroupList.ContainsKey(TestEntry.GroupName) == false)
                {
                    return "";
                }
                FirmwareTestGroup ftg = _SpecialGroupList[TestEntry.GroupName];

                return ftg.SearchValidEntry(TestEntry);
            }
            private String SearchStandardValidEntry(FirmwareTestListEntry TestEntry)
            {
                if (_StandardGroupList.ContainsKey(TestEntry.GroupName) == false)
                {
                    return "";
                }
                FirmwareTestGroup ftg = _StandardGroupList[TestEntry.GroupName];

                return ftg.SearchValidEntry(TestEntry);
            }

        }

        /// <summary>
        /// Holds all entries of one type that share a group prefix, keyed by their upper-case
        /// version.
        /// </summary>
        internal class FirmwareTestGroup
        {

            string _Name = "";


            public string Name
            {
                get
                {
                    return _Name;
                }
            }

            eFirmwareType _FType = eFirmwareType.NoFirmware;
            public eFirmwareType FType
            {
                get
                {
                    return _FType;
                }
            }

            Dictionary<String, FirmwareTestListEntry> _Group = new Dictionary<string, FirmwareTestListEntry>();
            public Dictionary<String, FirmwareTestListEntry> Group
            {
                get
                {
                    return _Group;
                }
            }
            public FirmwareTestGroup(String Name, eFirmwareType FType)
            {
                _Name = Name;
                _FType = FType;
            }
            public void Clear()
            {
                _Group.Clear();
            }
            /// <summary>
            /// Rejects null, another type, another group or a version already present, so Group
            /// holds at most one entry per version.
            /// </summary>
            public Boolean Add(FirmwareTestListEntry NewEntry)
            {
                if (NewEntry == null)
                {
                    return false;
                }
                if (_FType.Equals(NewEntry.FType) == false)
                {
                    return false;
                }
                if (_Name.Equals(NewEntry.GroupName) == false)
                {
                    return false;
                }
                if (_Group.ContainsKey(NewEntry.Version) == true)
                {
                    return false;
                }
                _Group.Add(NewEntry.Version, NewEntry);
                return true;
            }

            public String SearchValidEntry(FirmwareTestListEntry TestEntry)
            {
                if (TestEntry == null)
                {
                    return "";
                }
                if (_Name.Equals(TestEntry.GroupName) == false)
                {
                    return "";
                }
                switch (_FType)
                {
                    case eFirmwareType.SpecialFirmware:
                        return SearchSpecialFirmware(TestEntry.Version);
                    case eFirmwareType.StandardFirmware:
                        return SearchStandardFirmware(TestEntry.Version);
                }
                return "";
            }


            /// <summary>
            /// A copy of _Group sorted ascending by version with StandardSorter; it is null until
            /// BuildSortList succeeds, and entries added later are missing until it is rebuilt.
            /// </summary>
            SortedList<String, FirmwareTestListEntry> _sortlist = null;


            /// <summary>
            /// Returns false for an empty group and leaves any existing list untouched.
            /// </summary>
            public bool BuildSortList()
            {
                if (_Group.Count == 0)
                {
                    return false;
                }

                if(_sortlist != null)
                {
                    _sortlist.Clear();
                }
                
                // The SortedList constructor copies every dictionary entry and orders the keys
                // with the given comparer.
                _sortlist = new SortedList<string, FirmwareTestListEntry>(_Group, _StandardSorter);

                return true;
            }


            StandardSorter _StandardSorter = new StandardSorter();


            /// <summary>
            /// Walks versions from highest to lowest and returns the full name of the first one not
            /// above the requested version, which is the exact match or the nearest lower one.
            /// Example: versions "40A", "45C", "50B" with a request of "47A": "50B" compares above
            /// and is skipped, so the full name of "45C" is returned; a request of "30A" returns
            /// "". The comparison is a case-insensitive string comparison of the version text.
            /// </summary>
            private String SearchStandardFirmware(String Version)
            {
                if (_sortlist == null)
                {
                    BuildSortList();
                }
                for (int runner = (_sortlist.Keys.Count - 1); runner > -1; runner--)
                {
                    int compare = _StandardSorter.Compare(Version, _sortlist.Keys[runner]);
                    if (compare < 0)
                    {
                        continue;
                    }
                    if (compare == 0)
                    {
                        return _sortlist.Values[runner].FullName;
                    }
                    return _sortlist.Values[runner].FullName;
                }
                return "";
            }
            /// <summary>
            /// The same descending walk for two-digit special versions: with versions "70" and
            /// "80", a request of "78" returns the full name of the "70" entry.
            /// </summary>
            private String SearchSpecialFirmware(String Version)
            {
                if (_sortlist == null)
                {
                    BuildSortList();
                }
                for (int runner = (_sortlist.Keys.Count - 1); runner > -1; runner--)
                {
                    int compare = _StandardSorter.Compare(Version, _sortlist.Keys[runner]);
                    if (compare < 0)
                    {
                        continue;
                    }
                    if (compare == 0)
                    {
                        return _sortlist.Values[runner].FullName;
                    }
                    return _sortlist.Values[runner].FullName;
                }
                return "";
            }

            /// <summary>
            /// One line of the form name;type followed by a newline.
            /// </summary>
            public String ToCvs()
            {
                String cvstext = "";
                cvstext = _Name + ";" + _FType.ToString() + Environment.NewLine;
                return cvstext;
            }

            /// <summary>
            /// Equal strings, including two nulls, give 0; null sorts before any string; otherwise
            /// the strings are compared with culture-sensitive rules, ignoring case.
            /// </summary>
            internal class StandardSorter : IComparer<String>
            {
                public Int32 Compare(String x, String y)
                {
                    if (x == y)
                    {
                        return 0;
                    }
                    if (x == null)
                    {
                        return -1;
                    }
                    if (y == null)
                    {
                        return 1;
                    }
                    return String.Compare(x, y, true);
                }
            }


        }

        internal class FirmwareTestListEntry
        {
            public string FullName
            {
                get
                {
                    return _FullName;
                }
            }
            public string GroupName
            {
                get
                {
                    return _GroupName;
                }
            }
            public string Version
            {
                get
                {
                    return _Version;
                }
            }

            public eFirmwareType FType
            {
                get
                {
                    return _eFirmwareType;
                }
            }

            NameChecker _NameChecker = new NameChecker();
            string _FullName = "";
            string _GroupName = "";
            string _Version = "";
            eFirmwareType _eFirmwareType = eFirmwareType.NoFirmware;

            /// <summary>
            /// Splits a standard name into a five-character group and a three-character version,
            /// e.g. "ab12345c-x" gives "AB123" and "45C", and a special name into six plus two,
            /// e.g. "12345678" gives "123456" and "78". FullName keeps the text unchanged, with its
            /// case and any suffix. A null name or one of neither type leaves group and version
            /// empty and the type NoFirmware.
            /// </summary>
            public FirmwareTestListEntry(String FullName)
            {
                _FullName = FullName;
                if (_NameChecker.IsStandardFirmware(_FullName) == true)
                {
                    _eFirmwareType = eFirmwareType.StandardFirmware;
                    _GroupName = _FullName.Substring(0, 5).ToUpper();
                    _Version = _FullName.Substring(5, 3).ToUpper();
                }
                else if (_NameChecker.IsSonderFirmware(_FullName) == true)
                {
                    _eFirmwareType = eFirmwareType.SpecialFirmware;
                    _GroupName = _FullName.Substring(0, 6).ToUpper();
                    _Version = _FullName.Substring(6, 2).ToUpper();
                }
            }

            /// <summary>
            /// One line of the form fullname;group;version;type followed by a newline.
            /// </summary>
            public String ToCvs()
            {
                String cvstext = "";
                cvstext += _FullName + ";" + _GroupName + ";" + _Version + ";" + _eFirmwareType.ToString() + Environment.NewLine;
                return cvstext;

            }
        }
        #endregion FirmwareTestGroup

        /// <summary>
        /// Clears each firmware's parameter list before dropping the entries; the test-group list
        /// and CurrentFirmware keep their values.
        /// </summary>
        public void Clear()
        {
            if (_Firmwares.Count > 0)
            {
                foreach (FreeParameterFirmware ffp in _Firmwares.Values)
                {
                    ffp.Clear();
                }
            }
            _Firmwares.Clear();
        }

        public FreeParameterFamily()
        {
        }
        /// <summary>
        /// Parent must be set before ReadXml, which builds the family folder from
        /// Parent.DirectoryInfo.
        /// </summary>
        public FreeParameterFamily(string FamileName, FreeParameterFamilies Parent)
        {
            _Name = FamileName;
            _Parent = Parent;
        }

        #region IComparable<string> Members

        public int CompareTo(string other)
        {
            return 0;
        }
        /// <summary>
        /// A null or empty identifier is replaced by a default UnitIdentifier; any other is rebuilt
        /// from its Family and Firmware. The firmware is then matched against the loaded groups,
        /// and the result becomes CurrentFirmware. Always returns true.
        /// </summary>
        public bool SetUnitIdentifier(UnitIdentifier Identifier)
        {
            if (Identifier != null)
            {
                if (Identifier.IsEmpty == true)
                {
                    _UnitIdentifier = new UnitIdentifier();
                }
                else
                {
                    _UnitIdentifier = new UnitIdentifier(Identifier.Family, Identifier.Firmware);
                }
            }
            else
            {
                _UnitIdentifier = new UnitIdentifier();
            }


            // With keys "AB12340A" and "AB12345C" loaded, a unit firmware "AB12347A" yields
            // "AB12345C"; an unknown prefix yields "", and CurrentBasisParameterFirmware then
            // returns null.
            String validFirmware = _FirmwareTestGL.SearchValidEntry(_UnitIdentifier.Firmware);

            _CurrentFirmware = validFirmware;
            OnCurrentFirmwareChanged(_CurrentFirmware);
            return true;
        }

        #endregion
        /// <summary>
        /// Returns false for a null node, a missing Name attribute or a missing folder; otherwise
        /// returns true, even when no child node yields a firmware.
        /// </summary>
        public bool ReadXml(XmlNode Root)
        {
            if (Root == null)
            {
                return false;
            }
            String Name = _XmlHelper.GetAttributeValue(Root, "Name");
            if (String.IsNullOrEmpty(Name) == true)
            {
                return false;
            }

            // The family folder is the parent's folder joined with the Name attribute; it is set
            // before the loop because each firmware resolves its file inside it.
            _DirectoryInfo = new DirectoryInfo(Parent.DirectoryInfo.FullName + "\\" + Name);
            if (_DirectoryInfo.Exists == false)
            {
                return false;
            }
            foreach (XmlNode SingleNode in Root.ChildNodes)
            {
                // Each child gets this family as parent so that its ReadXml can reach
                // _DirectoryInfo; only children whose ReadXml returns true are stored.
                FreeParameterFirmware ffp = new FreeParameterFirmware(this);
                if (ffp.ReadXml(SingleNode) == true)
                {
                    if (_Firmwares.ContainsKey(ffp.Name.ToUpper()) == false)
                    {
                        _Firmwares.Add(ffp.Name.ToUpper(), ffp);
                    }
                }
            }
            // With no firmware read, Generate is not called and the groups keep whatever they held
            // before.
            if (_Firmwares.Keys.Count > 0)
            {
                String[] fitems = new String[_Firmwares.Keys.Count];
                try
                {
                    _Firmwares.Keys.CopyTo(fitems, 0);
                    _FirmwareTestGL.Generate(fitems);
                }
                catch (Exception ex)
                {
                    string mn = ex.Message;
                }
            }
            return true;
        }
    }
}
