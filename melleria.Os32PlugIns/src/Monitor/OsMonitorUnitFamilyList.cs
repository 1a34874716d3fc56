/*
 * Keeps the firmware families of a monitor configuration in a sorted dictionary, with built-in
 * STANDARD and SAFETYSTANDARD entries that the indexer and SetCurrent fall back to. Keys go
 * through FirmwareFamilyComparer, so family-shaped keys that share their first five characters, in
 * any case, reach the same family. Load walks a main XML list (document element, Monitoring,
 * Monitor, FileList) and adds one family per Family element. Save has each family save itself,
 * then rewrites the list at the path Load stored from the current dictionary. The file wrapper set
 * here is passed to the families held at that moment, and Current holds the family picked by
 * SetCurrent.
 */
using melleria.Os32PlugIns.Wrapper;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace melleria.Os32PlugIns.Monitor
{
    public class OsMonitorUnitFamilyList
    {
        /// <summary>
        /// Only this initializer sets it, so Name always reports STANDARD.
        /// </summary>
        private string _Name = "STANDARD";
        /// <summary>
        /// Lookups and inserts use the comparer, not ordinal equality, so the dictionary never
        /// holds two keys the comparer calls equal; Add with such a key throws ArgumentException.
        /// </summary>
        private SortedDictionary<string, OsMonitorUnitFamily> _Families = new SortedDictionary<string, OsMonitorUnitFamily>(new FirmwareFamilyComparer());

        /// <summary>
        /// Set to STANDARD by the constructor and changed only by SetCurrent; Clear leaves it
        /// pointing at the family object it held before.
        /// </summary>
        private OsMonitorUnitFamily _Current = null;

        /// <summary>
        /// Load sets this before the XML is parsed, so it stays set even when Load then returns
        /// false; SaveMainList will not write while it is null.
        /// </summary>
        private System.IO.FileInfo _MonitorFileList = null;
        private System.IO.DirectoryInfo _MonitorFileListDirectory = null;

        internal class FirmwareFamilyComparer : IComparer<string>
        {
            public FirmwareFamilyComparer()
            {
            }


            /// <summary>
            /// True for STANDARD or SAFETYSTANDARD in any case, or when the first five characters
            /// are two letters then three digits: SA060B is cut to SA060 and matches, SA06 is too
            /// short, and S1234 fails the letter pair.
            /// </summary>
            private static bool IsFirmwareFamily(string testData)
            {
                if (string.IsNullOrEmpty(testData)) { return false; }
                if (testData.ToUpper().Equals("STANDARD")) { return true; }
                if (testData.ToUpper().Equals("SAFETYSTANDARD")) { return true; }
                if (testData.Length < 5) { return false; }

                if (testData.Length > 5)
                {
                    testData = testData.Substring(0, 5);
                }

                // "SA060" "SA051" ...
                System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex("(^([A-Za-z]{2})([0-9]{3}))");
                return r.IsMatch(testData);
            }

            /// <summary>
            /// Two non-family strings return 0, so any two of them collide as keys, and a
            /// non-family string sorts before every family. Between families, the upper-cased first
            /// five characters decide through the culture-sensitive CompareTo: SA060X and sa060
            /// return 0, and STANDARD against SAFETYSTANDARD compares STAND with SAFET.
            /// </summary>
            public int Compare(string x, string y)
            {
                bool _xTest = IsFirmwareFamily(x);
                bool _yTest = IsFirmwareFamily(y);

                if ((_xTest == false) && (_yTest == false))
                {
                    return 0;
                }

                if (_xTest == false)
                {
                    return -1;
                }

                if (_yTest == false)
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


        // General

        public string Name
        {
            get { return _Name; }
        }

        private Wrapper.Os32FileWrapper _FileWrapper;

        public Wrapper.Os32FileWrapper FileWrapper
        {
            get { return _FileWrapper; }
        }

        /// <summary>
        /// Only families already in the dictionary get the wrapper, so families added later by Load
        /// are not reached; the order of Load and this call decides which families share it.
        /// </summary>
        public void SetFileWrapper(ref Wrapper.Os32FileWrapper Source)
        {
            _FileWrapper = Source;
            foreach (OsMonitorUnitFamily _Family in _Families.Values)
            {
                _Family.SetFileWrapper(ref _FileWrapper);
            }
        }

        // ---------------------------------------------
        // ---------------------------------------------
        // Families Functions -> Dictionary

        public SortedDictionary<string, OsMonitorUnitFamily> Families
        {
            get { return _Families; }
        }

        /// <summary>
        /// Only the entry made by GenerateStandardEntry comes back; SAFETYSTANDARD is not rebuilt,
        /// so afterwards the indexer and SetCurrent map SAFETYSTANDARD to STANDARD.
        /// </summary>
        public void Clear()
        {
            _Families.Clear();
            GenerateStandardEntry();
        }

        /// <summary>
        /// Prüfen, ob die Firmeware-STANDARDVersion in der Liste vorhanden ist
        /// </summary>
        /// <param name="StandardVersion"></param>
        /// <returns></returns>
        public bool Exist(string StandardVersion)
        {
            // A null argument throws NullReferenceException. STANDARD and SAFETYSTANDARD stay
            // whole, and anything else is cut to five characters, so sa060b is looked up as SA060.
            string _StandardVersion = StandardVersion.ToUpper();
            if (_StandardVersion.Equals("STANDARD") == false && _StandardVersion.Equals("SAFETYSTANDARD") == false)
            {
                if (_StandardVersion.Length > 5)
                {
                    _StandardVersion = _StandardVersion.Substring(0, 5);
                }
            }

            return _Families.ContainsKey(_StandardVersion);
        }

        /// <summary>
        /// The family is found as in the one-argument Exist; a missing family returns false before
        /// any family is asked about the upper-cased software version.
        /// </summary>
        public bool Exist(string StandardVersion, string SoftwareVersion)
        {
            string _StandardVersion = StandardVersion.ToUpper();
            if (_StandardVersion.Equals("STANDARD") == false && _StandardVersion.Equals("SAFETYSTANDARD") == false)
            {
                if (_StandardVersion.Length > 5)
                {
                    _StandardVersion = _StandardVersion.Substring(0, 5);
                }
            }

            if (_Families.ContainsKey(_StandardVersion) == false)
            {
                return false;
            }
            else
            {
                OsMonitorUnitFamily _Family = _Families[_StandardVersion];
                return _Family.Exist(SoftwareVersion.ToUpper());
            }
        }





        // Rückgabe der Famiile, die ggf. zurück gegeben wird
        // Steht die angegebenen Version nicht in der Liste, wird die Standardportion zurückgegeben

        /// <summary>
        /// Aktuelle Monitor-Liste zurückgeben
        /// Ist STANDARD angegeben, wird auch die Standard-Monitor-List genommen
        /// </summary>
        /// <param name="StandardVersion"></param>
        /// <returns></returns>
        public OsMonitorUnitFamily this[string StandardVersion]
        {
            // A missing family does not give null: XY999, or SAFETYSTANDARD after Clear, returns
            // the STANDARD family. A known version is upper-cased and cut to five characters, so
            // SA060B and sa060 reach the same family.
            get
            {
                if (Exist(StandardVersion))
                {
                    OsMonitorUnitFamily _Family = null;

                    string _StandardVersion = StandardVersion.ToUpper();
                    if (_StandardVersion.Equals("STANDARD"))
                    {
                        _Family = _Families["STANDARD"];
                    }
                    else if (_StandardVersion.Equals("SAFETYSTANDARD"))
                    {
                        _Family = _Families["SAFETYSTANDARD"];
                    }
                    else
                    {
                        if (_StandardVersion.Length > 5)
                        {
                            _StandardVersion = _StandardVersion.Substring(0, 5);
                        }

                        _Family = _Families[_StandardVersion];
                    }

                    return _Family;
                }
                else
                {
                    return _Families["STANDARD"];
                }
            }
        }




        public OsMonitorUnitFamily Current
        {
            get { return _Current; }
        }

        /// <summary>
        /// Null, empty and any version not in the dictionary select STANDARD, and SAFETYSTANDARD
        /// falls back to STANDARD when that entry is absent. Other versions are cut to five
        /// characters but not upper-cased, which the case-insensitive comparer allows: sa060x
        /// selects the SA060 family when it exists.
        /// </summary>
        public void SetCurrent(string StandardVersion)
        {
            string _StandardVersion = "";
            if (string.IsNullOrEmpty(StandardVersion))
            {
                _Current = _Families["STANDARD"];
            }
            else
            {
                if (StandardVersion.ToUpper().Equals("STANDARD"))
                {
                    _Current = _Families["STANDARD"];
                }
                else if (StandardVersion.ToUpper().Equals("SAFETYSTANDARD"))
                {
                    _Current = _Families.ContainsKey("SAFETYSTANDARD") ? _Families["SAFETYSTANDARD"] : _Families["STANDARD"];
                }
                else
                {
                    if (StandardVersion.Length > 5)
                    {
                        _StandardVersion = StandardVersion.Substring(0, 5);
                    }
                    else
                    {
                        _StandardVersion = StandardVersion;
                    }

                    if (_Families.ContainsKey(_StandardVersion) == false)
                    {
                        _Current = _Families["STANDARD"];
                    }
                    else
                        _Current = _Families[_StandardVersion];
                }
            }
        }



        //---------------------------------------------
        // Creator
        public OsMonitorUnitFamilyList()
        {
            // Both built-in entries must exist before Current is set; the STANDARD lookup throws
            // KeyNotFoundException if the default family reports another Name.
            GenerateStandardEntry();
            GenerateStandardSafetyEntry();
            _Current = _Families["STANDARD"];
        }



        /// <summary>
        /// The entry is keyed by the family's own Name. Any exception, such as a duplicate key from
        /// Add, is caught and dropped, so a failure only leaves the entry missing.
        /// </summary>
        private void GenerateStandardEntry()
        {
            try
            {
                OsMonitorUnitFamily _Family = new OsMonitorUnitFamily(this);
                _Families.Add(_Family.Name, _Family);
            }
            catch (Exception ex)
            {
                string _Message = ex.Message;
            }
        }

        private void GenerateStandardSafetyEntry()
        {
            try
            {
                OsMonitorUnitFamily _Family = new OsMonitorUnitFamily("SAFETYSTANDARD", this);
                _Families.Add(_Family.Name, _Family);
            }
            catch (Exception ex)
            {
                string _Message = ex.Message;
            }
        }



        public System.IO.FileInfo MonitorFileList
        {
            get { return _MonitorFileList; }
        }

        public System.IO.DirectoryInfo MonitorFileListDirectory
        {
            get { return _MonitorFileListDirectory; }
        }


        /// <summary>
        /// Shared by Load and SaveMainList, so saving clears and rebuilds the same document that
        /// Load parsed.
        /// </summary>
        MonitorXmlHelper _XMLHelper = new MonitorXmlHelper();

        /// <summary>
        /// Returns false for a null or missing file, when LoadxmlDoc fails, or when Monitoring,
        /// Monitor or FileList is absent; the name of the document element is not checked.
        /// </summary>
        public bool Load(System.IO.FileInfo MonitorFileList)
        {
            if (MonitorFileList == null)
            {
                return false;
            }

            if (MonitorFileList.Exists == false)
            {
                return false;
            }
            _MonitorFileList = new System.IO.FileInfo(MonitorFileList.FullName);
            _MonitorFileListDirectory = new System.IO.DirectoryInfo(_MonitorFileList.Directory.FullName);
            if (_XMLHelper.LoadxmlDoc(_MonitorFileList) == false)
            {
                return false;
            }

            XmlNode _OS100 = _XMLHelper.XmlDoc.DocumentElement;
            XmlNode _Monitoring = _XMLHelper.GetNode(_OS100, "Monitoring");
            if (_Monitoring == null)
            {
                return false;
            }

            XmlNode _Monitor = _XMLHelper.GetNode(_Monitoring, "Monitor");
            if (_Monitor == null)
            {
                return false;
            }

            XmlNode _FileList = _XMLHelper.GetNode(_Monitor, "FileList");
            if (_FileList == null)
            {
                return false;
            }

            // Entries already present are kept, so Load adds to them. A Family whose own Load
            // fails is dropped. A name the comparer matches to an existing key, such as STANDARD,
            // or SA060X after SA060, is skipped, so the earlier entry wins. True is returned even
            // if nothing was added.
            foreach (XmlNode _Family in _FileList.ChildNodes)
            {
                if (_Family.Name.Equals("Family", StringComparison.InvariantCulture))
                {
                    OsMonitorUnitFamily _Firmware = new OsMonitorUnitFamily(this);
                    if (_Firmware.Load(_Family, this) == true)
                    {
                        string _FirmwareName = _Firmware.Name.ToUpper();
                        if (_Families.ContainsKey(_FirmwareName) == false)
                        {
                            _Families.Add(_FirmwareName, _Firmware);
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// The declaration is created before RemoveAll; because it is not yet attached, the
        /// clearing leaves it intact, and it is then placed in front of the new root. Any exception
        /// while building or writing returns false.
        /// </summary>
        private bool SaveMainList()
        {
            if (_MonitorFileList == null)
            {
                return false;
            }

            try
            {
                System.Xml.XmlDocument _XML = _XMLHelper.XmlDoc;
                XmlDeclaration _Dec = _XML.CreateXmlDeclaration("1.0", "utf-8", "yes");
                _XML.RemoveAll();
                XmlNode _Root = GetRootNode();
                _XML.AppendChild(_Root);
                _XML.InsertBefore(_Dec, _Root);
                _XML.Save(_MonitorFileList.FullName);
                return true;
            }
            catch (Exception ex)
            {
                string _Message = ex.Message;
                return false;
            }
        }




        /// <summary>
        /// Builds the same Os100, Monitoring, Monitor, FileList nesting that Load walks, so a saved
        /// list can be loaded again.
        /// </summary>
        private XmlNode GetRootNode()
        {
            XmlDocument _XML = _XMLHelper.XmlDoc;
            XmlNode _OS100 = _XML.CreateElement("Os100");
            XmlNode _Monitoring = _XML.CreateElement("Monitoring");
            XmlNode _Monitor = _XML.CreateElement("Monitor");
            XmlNode _FileList = GetFileListNode();
            _Monitor.AppendChild(_FileList);
            _Monitoring.AppendChild(_Monitor);
            _OS100.AppendChild(_Monitoring);
            return _OS100;
        }

        /// <summary>
        /// Every family is written, built-in ones included, in the comparer's key order; a family
        /// with no file-backed units still gets an empty Family element. Units without FileInfo are
        /// left out, and FileName holds only the bare name, which OsMonitorUnitSafety.LoadXml joins
        /// to its parent family's directory.
        /// </summary>
        private XmlNode GetFileListNode()
        {
            XmlDocument _XML = _XMLHelper.XmlDoc;
            XmlNode _FileList = _XML.CreateElement("FileList");
            foreach (OsMonitorUnitFamily _Family in _Families.Values)
            {
                XmlNode _FamiliyNode = _XML.CreateElement("Family");
                _FamiliyNode.Attributes.Append(_XMLHelper.ErzeugeXmlAttribute("Name", _Family.Name));
                foreach (OsMonitorUnit _Unit in _Family.UnitList.Values)
                {
                    if (_Unit.FileInfo != null)
                    {
                        XmlNode _FirmwareNode = _XML.CreateElement("Firmware");
                        _FirmwareNode.Attributes.Append(_XMLHelper.ErzeugeXmlAttribute("Name", _Unit.Name));
                        _FirmwareNode.Attributes.Append(_XMLHelper.ErzeugeXmlAttribute("FileName", _Unit.FileInfo.Name));
                        _FirmwareNode.Attributes.Append(_XMLHelper.ErzeugeXmlAttribute("OsMonitorType", _Unit.OsMonitorType.ToString()));
                        _FamiliyNode.AppendChild(_FirmwareNode);
                    }
                }
                _FileList.AppendChild(_FamiliyNode);
            }
            return _FileList;
        }
        /// <summary>
        /// Saves each family, then the main list; the result is that of the main list.
        /// </summary>
        public bool Save()
        {
            // Any result from a family's Save is discarded, so a family that reports failure stops
            // neither the other families nor the main list.
            foreach (OsMonitorUnitFamily _Familiy in _Families.Values)
            {
                _Familiy.Save();
            }

            return SaveMainList();


        }

    }
}
