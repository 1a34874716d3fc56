/*
 * Keeps the unit families of the standard monitor in a sorted dictionary and tracks which family
 * is current. Family keys are the first five characters of a version, except "STANDARD", and
 * FamilyComparer orders them. The constructor, Clear and Reset add a standard entry built by the
 * family's parameterless constructor and later look it up under "STANDARD", which is where unknown
 * names fall back. New families are registered in the shared MonitorFileList, so a regenerated
 * family reuses its recorded directory, and the file wrapper is passed down to each family. Save
 * writes each non-standard family's own file and then rebuilds the main file list as
 * Os100/Monitoring/Monitor/FileList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using System.IO;
using melleria.Os32PlugIns.Wrapper;

namespace melleria.Os32PlugIns.Monitor
{
    public class OsMonitorUnitFamilyListStandard2
    {
        #region Class Consts
        /// <summary>
        /// Returned by Name; no code in this class assigns it.
        /// </summary>
        private string _Name = "STANDARD";
        #endregion


        #region Class Vars
        private Os32FileWrapper _FileWrapper = null;
        /// <summary>
        /// The dictionary uses FamilyComparer for both ordering and key equality, so ContainsKey,
        /// Remove and Add match keys the comparer ranks equal. For example, "ab123" finds an entry
        /// stored as "AB123".
        /// </summary>
        private SortedDictionary<string, OsMonitorUnitFamilyStandard2>
                                _Families =
                                new SortedDictionary<string, OsMonitorUnitFamilyStandard2>(new FamilyComparer());

        internal class FamilyComparer : IComparer<string>
        {
            public FamilyComparer()
            {
            }

            /// <summary>
            /// Returns true for "STANDARD" and "SAFETYSTANDARD" in any case. Otherwise the name
            /// needs at least five characters, and its first five must be two ASCII letters
            /// followed by three digits. For example, "ab123xyz" is cut to "ab123" and matches,
            /// while "A1234" does not.
            /// </summary>
            private static bool IsFirmwareFamily(string testData)
            {
                if (string.IsNullOrEmpty(testData) == true)
                {
                    return false;
                }

                if (testData.ToUpper().Equals("STANDARD") == true)
                {
                    return true;
                }

                if (testData.ToUpper().Equals("SAFETYSTANDARD") == true)
                {
                    return true;
                }

                if (testData.Length < 5)
                {
                    return false;
                }

                if (testData.Length > 5)
                {
                    testData = testData.Substring(0, 5);
                }

                // The pattern is anchored only at the start, but the input has at most five
                // characters here, so the whole prefix must fit the pattern.
                Regex r = new Regex(@"(^([A-Za-z]{2})([0-9]{3}))");

                return r.IsMatch(testData);
            }

            /// <summary>
            /// Any two non-firmware names compare as 0, and a non-firmware name sorts before a
            /// firmware one. Two firmware names compare on their upper-cased first five characters
            /// using culture-sensitive CompareTo. For example, "xy200a" against "AB100" compares
            /// "XY200" with "AB100" and is positive, and "STANDARD" compares as "STAND".
            /// </summary>
            public int Compare(string x, string y)
            {
                bool bFirtFirmVersion = IsFirmwareFamily(x);
                bool bSecondFirmVersion = IsFirmwareFamily(y);

                if (bFirtFirmVersion == false && bSecondFirmVersion == false)
                {
                    return 0;
                }

                if (bFirtFirmVersion == false)
                {
                    return -1;
                }

                if (bSecondFirmVersion == false)
                {
                    return 1;
                }

                if (x.Length > 5)
                {
                    x = x.Substring(0, 5);
                }

                if (y.Length > 5)
                {
                    y = y.Substring(0, 5);
                }

                return x.ToUpper().CompareTo(y.ToUpper());
            }
        }

        private OsMonitorUnitFamilyStandard2 _CurrentFamily = null;

        private MonitorFileList _MonitorFileList = new MonitorFileList();

        #endregion


        #region Class Properties

        public string Name { get { return _Name; } }

        public Os32FileWrapper FileWrapper
        {
            get
            {
                return _FileWrapper;
            }
        }

        /// <summary>
        /// Stores the wrapper and hands it to every family present now. Families added later
        /// receive it in GenerateNewFamilyEntry or Reset.
        /// </summary>
        public void SetFileWrapper(ref Os32FileWrapper Source)
        {
            _FileWrapper = Source;
            foreach (OsMonitorUnitFamilyStandard2 data in _Families.Values)
            {
                data.SetFileWrapper(ref _FileWrapper);
            }
        }

        /// <summary>
        /// Exposes the live dictionary, so callers' changes affect the list directly.
        /// </summary>
        public SortedDictionary<string, OsMonitorUnitFamilyStandard2> Families { get { return _Families; } }

        /// <summary>
        /// Unlike Reset, this leaves _CurrentFamily on its previous object and does not give the
        /// new standard entry the file wrapper.
        /// </summary>
        public void Clear()
        {
            _Families.Clear();
            GenerateStandardEntry();
        }

        /// <summary>
        /// Calling this with null throws NullReferenceException at ToUpper. Every name except
        /// "STANDARD" is cut to five characters before the lookup, for example "ab123-01" becomes
        /// "AB123".
        /// </summary>
        public bool Exist(string StandardVersion)
        {
            string name = StandardVersion.ToUpper();

            if (!name.Equals("STANDARD", StringComparison.OrdinalIgnoreCase))
            {
                if (name.Length > 5)
                {
                    name = name.Substring(0, 5);
                }
            }

            return _Families.ContainsKey(name);
        }

        /// <summary>
        /// Returns the standard entry for any name that Exist does not find, instead of null.
        /// </summary>
        public OsMonitorUnitFamilyStandard2 this[string StandardVersion]
        {
            get
            {
                if (Exist(StandardVersion) == true)
                {
                    OsMonitorUnitFamilyStandard2 unit = null;
                    string name = StandardVersion.ToUpper();

                    if (name.Equals("STANDARD", StringComparison.OrdinalIgnoreCase))
                    {
                        unit = _Families["STANDARD"];
                    }
                    else
                    {
                        if (name.Length > 5)
                        {
                            name = name.Substring(0, 5);
                        }

                        unit = _Families[name];
                    }

                    return unit;
                }

                return _Families["STANDARD"];
            }
        }

        public bool GenerateNewFamilyEntry(UnitIdentifier UnitIdentifier)
        {
            // The family is named by the first five characters, as the list keys and the unit's
            // FamilyName are, so the unit's file (Family attribute) is accepted when it is loaded.
            string name = UnitIdentifier.Family.ToUpper();
            if (name.Length > 5)
            {
                name = name.Substring(0, 5);
            }

            // Removes an existing family with the same key so the later Add does not throw on a
            // duplicate key, and the family is rebuilt from scratch.
            if (Exist(name))
            {
                _Families.Remove(name);
            }

            OsMonitorUnitFamilyStandard2 newFamily = new OsMonitorUnitFamilyStandard2(name, this);

            // The first time, the new family's directory is recorded. After that, the recorded
            // directory is copied back, so a rebuilt family keeps the same location.
            if (_MonitorFileList.Exist(name) == false)
            {
                _MonitorFileList.Directories.Add(name, newFamily.MonitorFileDirectory);
            }
            else
            {
                newFamily.MonitorFileDirectory = _MonitorFileList.Directories[name];
            }
            

            _Families.Add(name, newFamily);

            // The new family becomes current and receives the wrapper before it builds its own
            // entry from the identifier. The method returns true on every path that does not
            // throw.
            _CurrentFamily = _Families[name];

            _CurrentFamily.SetFileWrapper(ref _FileWrapper);
            _CurrentFamily.GenerateNewFamilyEntry(UnitIdentifier);

            return true;
        }

        public OsMonitorUnitFamilyStandard2 CurrentFamily { get { return _CurrentFamily; } }

        /// <summary>
        /// A null, empty or unknown version selects the standard entry. The name is cut to five
        /// characters but not upper-cased; upper-casing is not needed for firmware names, because
        /// the comparer upper-cases them.
        /// </summary>
        public void SetCurrent(string StandardVersion)
        {
            string name = "";

            if (string.IsNullOrEmpty(StandardVersion) == true)
            {
                _CurrentFamily = _Families["STANDARD"];
            }
            else
            {
                if (StandardVersion.Length > 5)
                {
                    name = StandardVersion.Substring(0, 5);
                }
                else
                {
                    name = StandardVersion;
                }

                if (_Families.ContainsKey(name) == false)
                {
                    _CurrentFamily = _Families["STANDARD"];
                }
                else _CurrentFamily = _Families[name];
            }
        }

        public MonitorFileList MonitorFileList { get { return _MonitorFileList; } }

        #endregion


        #region Construction/Destruction/Reset

        /// <summary>
        /// The standard entry must exist after GenerateStandardEntry; otherwise the lookup throws
        /// KeyNotFoundException.
        /// </summary>
        public OsMonitorUnitFamilyListStandard2()
        {
            GenerateStandardEntry();
            _CurrentFamily = _Families["STANDARD"];
        }

        /// <summary>
        /// Any exception, including a duplicate key, is caught and its message kept only in a local
        /// variable. The list then stays as it was.
        /// </summary>
        private void GenerateStandardEntry()
        {
            try
            {
                OsMonitorUnitFamilyStandard2 data = new OsMonitorUnitFamilyStandard2(this);
                _Families.Add(data.Name, data);
            }
            catch(System.Exception ex)
            {
                string hilf = ex.Message;
            }
        }

        /// <summary>
        /// Rebuilds the list with only the standard entry, makes it current and gives it the stored
        /// file wrapper.
        /// </summary>
        public void Reset()
        {
            _Families.Clear();
            GenerateStandardEntry();
            _CurrentFamily = _Families["STANDARD"];
            _CurrentFamily.SetFileWrapper(ref _FileWrapper);
        }

        #endregion


        #region Clase Functions

        /// <summary>
        /// Loads the Monitor List from the given file.
        /// </summary>
        /// <returns>Result of the loadingprozess</returns>
        public bool Load(FileInfo MonitorFileList)
        {
            // Reads only the file list into _MonitorFileList; it creates no families.
            return _MonitorFileList.Load(MonitorFileList);
        }

        private bool SaveNewMainList(FileInfo FullPath)
        {
            if (FullPath == null)
            {
                return false;
            }



            return false;
        }


        /// <summary>
        /// One document is reused for every save of the main list; SaveMainList empties it before
        /// each write.
        /// </summary>
        private MonitorXmlHelper _XMLHelper = new MonitorXmlHelper();

        /// <summary>
        /// Writes to the path held by _MonitorFileList.FileInfo. Any exception, including a missing
        /// FileInfo, makes the method return false.
        /// </summary>
        private bool SaveMainList()
        {
            if (_MonitorFileList == null)
            {
                return false;
            }

            try
            {
                XmlDocument XmlDoc = _XMLHelper.XmlDoc;
                XmlDeclaration XmlDeclaration = XmlDoc.CreateXmlDeclaration("1.0", "utf-8", "yes");

                // RemoveAll clears the previous save's content. The declaration is then placed
                // before the root so it ends up as the first node.
                XmlDoc.RemoveAll();
                XmlNode XmlRootNode = GetRootNode();
                XmlDoc.AppendChild(XmlRootNode);
                XmlDoc.InsertBefore(XmlDeclaration, XmlRootNode);
                XmlDoc.Save(_MonitorFileList.FileInfo.FullName);

                return true;
            }
            catch (System.Exception ex)
            {
                string Msg = ex.Message;

                return false;
            }

        }

        /// <summary>
        /// All nodes are created from the helper's document so they can be appended to it.
        /// </summary>
        private XmlNode GetRootNode()
        {
            XmlDocument XmlDoc = _XMLHelper.XmlDoc;
            XmlNode XmlRootNode = XmlDoc.CreateElement("Os100");
            XmlNode NodeMonitoring = XmlDoc.CreateElement("Monitoring");
            XmlNode NodeMonitor = XmlDoc.CreateElement("Monitor");

            XmlNode NodeFileList = GetFileListNode();

            NodeMonitor.AppendChild(NodeFileList);
            NodeMonitoring.AppendChild(NodeMonitor);
            XmlRootNode.AppendChild(NodeMonitoring);

            return XmlRootNode;
        }

        /// <summary>
        /// Writes one Family element per non-standard family, in dictionary order, and one Firmware
        /// child per unit that has a file. A family whose units have no files still gets an empty
        /// Family element.
        /// </summary>
        private XmlNode GetFileListNode()
        {
            XmlDocument XmlDoc = _XMLHelper.XmlDoc;
            XmlNode NodeFileList = XmlDoc.CreateElement("FileList");

            foreach (OsMonitorUnitFamilyStandard2 Family in _Families.Values)
            {
                if (Family.Name.ToUpper().Equals("STANDARD") == false)
                {
                    XmlNode FamilyNode = XmlDoc.CreateElement("Family");

                    FamilyNode.Attributes.Append(_XMLHelper.ErzeugeXmlAttribute("Name", Family.Name));

                    foreach (OsMonitorUnitStandard2 Unit in Family.UnitList.Values)
                    {
                        if (Unit.FileInfo != null)
                        {
                            XmlNode FileListEntry = XmlDoc.CreateElement("Firmware");

                            FileListEntry.Attributes.Append(_XMLHelper.ErzeugeXmlAttribute("Name", Unit.Name));
                            FileListEntry.Attributes.Append(_XMLHelper.ErzeugeXmlAttribute("FileName", Unit.FileInfo.Name));
                            FileListEntry.Attributes.Append(_XMLHelper.ErzeugeXmlAttribute("OsMonitorType", Unit.OsMonitorType.ToString()));
                            FamilyNode.AppendChild(FileListEntry);
                        }
                    }
                    NodeFileList.AppendChild(FamilyNode);
                }
            }
            return NodeFileList;
        }

        /// <summary>
        /// Saves each non-standard family's own file, then the main file list; the result is that
        /// of the list.
        /// </summary>
        public bool Save()
        {
            foreach (OsMonitorUnitFamilyStandard2 Family in _Families.Values)
            {
                if (Family.Name.ToUpper().Equals("STANDARD") == false)
                {
                    // The result of each family's save is ignored; only the main list's result is
                    // returned.
                    Family.Save();
                }
            }

            if (_MonitorFileList != null)
            {

            }

            return SaveMainList();
        }

        private bool LoadMonitorVariablesFromUnit(ref OsMonitorUnitFamilyStandard2 newFamily)
        {
            newFamily = null;

            return true;
        }

        public class FamilyListFile
        {
            public FamilyListFile()
            {
            }
        }

        #endregion

    }
}
