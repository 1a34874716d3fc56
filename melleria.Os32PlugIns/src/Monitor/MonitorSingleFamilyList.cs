/*
 * Keeps a dictionary of monitor families in which one family, read back under the key "SINGLE",
 * holds a built-in "STANDARD" unit, and tracks which unit is current. The constructor and Clear
 * create that default entry. Load replaces every other unit with the first unit found in one or
 * more family files. SetCurrent picks between that loaded unit and the standard one, and the
 * indexer falls back to the standard unit for unknown names. The shared file wrapper is pushed
 * into every family present and into each family read later in Load.
 */
using System;
using System.IO;
using System.Collections.Generic;
using melleria.Os32PlugIns.Wrapper;

namespace melleria.Os32PlugIns.Monitor
{
    public class MonitorSingleFamilyList
    {
        private string _FileVersion = "1.1.0.0";
        private Dictionary<string, MonitorSingleFamily> _Families = new Dictionary<string, MonitorSingleFamily>();
        private Os32FileWrapper _FileWrapper = null;
        /// <summary>
        /// Unit returned by Current; it starts as the standard unit and is changed only by Clear,
        /// SetCurrent and Load.
        /// </summary>
        private MonitorUnit _Current = null;

        public string Name
        {
            get { return "MonitorSingleFamilyList"; }
        }
        public string FileVersion
        {
            get { return _FileVersion; }
        }

        public Os32FileWrapper FileWrapper
        {
            get { return _FileWrapper; }
        }

        /// <summary>
        /// Hands the same wrapper reference to every family present now; families created later in
        /// Load receive it there.
        /// </summary>
        public void SetFileWrapper(ref Os32FileWrapper Source)
        {
            _FileWrapper = Source;
            foreach (MonitorSingleFamily value in _Families.Values)
            {
                value.SetFileWrapper(ref _FileWrapper);
            }
        }

        public Dictionary<string, MonitorSingleFamily> Families
        {
            get { return _Families; }
        }

        /// <summary>
        /// Leaves only the default family with its standard unit and makes that unit current;
        /// _FirstEntry is not reset here, but its unit is gone, so the two-argument SetCurrent
        /// picks the standard unit until the next Load.
        /// </summary>
        public void Clear()
        {
            _Families.Clear();
            GenerateStandardEntry();
            _Current = _Families["SINGLE"].UnitList["STANDARD"];
        }
        
        public bool Exist(string Name)
        {
            // Throws KeyNotFoundException if the "SINGLE" family is gone.
            MonitorSingleFamily Family = _Families["SINGLE"];
            return Family.Exist(Name);
        }

        /// <summary>
        /// Unknown names give the standard unit rather than null or an exception; lookup is by
        /// exact key, and loaded units are stored under their Name as read, without upper-casing.
        /// </summary>
        public MonitorUnit this[string Name]
        {
            get
            {
                if (Exist(Name))
                {
                    return _Families["SINGLE"].UnitList[Name]; ;
                }
                else
                {
                    return _Families["SINGLE"].UnitList["STANDARD"]; ;
                }
            }
        }

        public MonitorUnit Current
        {
            get { return _Current; }
        }

        public void SetCurrent(string Name)
        {
            _Current = this[Name];
        }
        /// <summary>
        /// Only the unit remembered from the last Load is a candidate, and both versions must match
        /// exactly with case-sensitive comparison; otherwise the standard unit becomes current.
        /// </summary>
        public void SetCurrent(string StandardVersion, string SoftwareVersion)
        {
            MonitorUnit Standard = _Families["SINGLE"].UnitList["STANDARD"];
            if (Exist(_FirstEntry))
            {
                if (!Exist(_FirstEntry))
                {
                    _Current = Standard;
                }
                else
                {
                    MonitorUnit Unit = _Families["SINGLE"].UnitList[_FirstEntry];
                    string s = Unit.StandardVersion;
                    // Example: with a remembered unit whose standard version is "A" and software
                    // version is "B", ("A","B") selects it and ("A","C") selects standard.
                    // ("X","B") selects standard and also forgets the unit, so later calls choose
                    // standard until the next Load.
                    if (s.Equals(StandardVersion) == false)
                    {
                        _FirstEntry = "";
                        _Current = Standard;
                    }
                    else
                    {
                        string x = Unit.SoftwareVersion;
                        if (x.Equals(SoftwareVersion))
                        {
                            _Current = Unit;
                        }
                        else
                            _Current = Standard;
                    }
                }
            }
            else
            {
                _Current = Standard;
            }
        }

        /// <summary>
        /// Compares the first five characters of the argument, ignoring case, with the remembered
        /// unit's whole standard version; e.g. "ab123-x" passes only if that version is "AB123" in
        /// any case. Empty or shorter input returns false, and _FirstEntry must name an existing
        /// unit or the lookup throws.
        /// </summary>
        private bool CheckStandardVersion(string StandardVersion)
        {
            if (string.IsNullOrEmpty(StandardVersion)) return false;
            if (StandardVersion.Length < 5) return false;

            string s = StandardVersion.Substring(0, 5);
            MonitorUnit Unit = _Families["SINGLE"].UnitList[_FirstEntry];
            if (!Unit.StandardVersion.ToUpper().Equals(s.ToUpper())) return false;
            return true;
        }

        /// <summary>
        /// Name of the unit taken from the most recently loaded file; cleared by
        /// RemoveAllWithoutStandard and by a standard-version mismatch in SetCurrent.
        /// </summary>
        private string _FirstEntry = "";
        public MonitorSingleFamilyList()
        {
            GenerateStandardEntry();
            _Current = _Families["SINGLE"].UnitList["STANDARD"];
        }

        /// <summary>
        /// Safe to call repeatedly: it creates the family with its standard unit when the family
        /// key is missing, otherwise it only re-adds a missing standard unit. Keys are upper-cased
        /// names, which the rest of the class reads as "SINGLE" and "STANDARD".
        /// </summary>
        private void GenerateStandardEntry()
        {
            if (_Families.ContainsKey("SINGLE") == false)
            {
                MonitorSingleFamily Family = new MonitorSingleFamily();
                MonitorUnit MonitorUnit = new MonitorUnit(30, Family);
                Family.UnitList.Add(MonitorUnit.Name.ToUpper(), MonitorUnit);
                _Families.Add(Family.Name.ToUpper(), Family);
            }
            else
            {
                MonitorSingleFamily pFamily = _Families["SINGLE"];
                if (pFamily.Exist("STANDARD") == false)
                {
                    MonitorUnit pUnit = new MonitorUnit(30, pFamily);
                    pFamily.UnitList.Add(pUnit.Name.ToUpper(), pUnit);
                }
            }
        }

        /// <summary>
        /// Files are processed in turn, so the last file that yields a unit decides Current and
        /// _FirstEntry. Files with an empty path, a failed parse, an empty family name or a family
        /// name that is not already a key are skipped. The loaded family object is not kept; only
        /// its first unit is copied into the default family.
        /// </summary>
        public void Load(FileList DataFiles)
        {
            RemoveAllWithoutStandard();
            foreach (FileListEntry pFileEntry in DataFiles.FileEntries.Values)
            {
                if (pFileEntry.FullFilePath.Length <= 0) continue;
                FileInfo pFileInfo = new FileInfo(pFileEntry.FullFilePath);
                MonitorSingleFamily pFamily = new MonitorSingleFamily();
                if (pFamily.Load(pFileInfo) == false) continue;
                if (pFamily.Name.Length <= 0) continue;
                if (_Families.ContainsKey(pFamily.Name.ToUpper()) == false) continue;

                pFamily.SetFileWrapper(ref _FileWrapper);

                System.String sUnitName = "STANDARD";
                // Only the first unit in the dictionary's enumeration order is used; a file with
                // no units makes the standard unit current.
                if (pFamily.UnitList.Count > 0)
                {
                    foreach (MonitorUnit pMonitorUnit in pFamily.UnitList.Values)
                    {
                        sUnitName = pMonitorUnit.Name;
                        _FirstEntry = pMonitorUnit.Name;
                        // A name already present is replaced, except "STANDARD", which keeps the
                        // built-in unit.
                        if (sUnitName != "STANDARD")
                            _Families["SINGLE"].UnitList[sUnitName] = pMonitorUnit;
                        break;
                    }
                }
                _Current = _Families["SINGLE"].UnitList[sUnitName];
            }
        }
        /// <summary>
        /// Single-file form of the loop above; a missing or rejected file returns after the
        /// non-standard units are already removed, leaving Current untouched.
        /// </summary>
        public void Load(string FullFilePath)
        {
            RemoveAllWithoutStandard();
            FileInfo pFileInfo = new FileInfo(FullFilePath);
            if (pFileInfo.Exists == false) return;
            MonitorSingleFamily pFamily = new MonitorSingleFamily();
            if (pFamily.Load(pFileInfo) == false) return;
            if (pFamily.Name.Length <= 0) return;
            if (_Families.ContainsKey(pFamily.Name.ToUpper()) == false) return;
            
            pFamily.SetFileWrapper(ref _FileWrapper);

            System.String sUnitName = "STANDARD";
            if (pFamily.UnitList.Count > 0)
            {
                foreach (MonitorUnit pMonitorUnit in pFamily.UnitList.Values)
                {
                    sUnitName = pMonitorUnit.Name;
                    _FirstEntry = pMonitorUnit.Name;
                    if (sUnitName != "STANDARD")
                        _Families["SINGLE"].UnitList[sUnitName] = pMonitorUnit;
                    break;
                }
            }
            _Current = _Families["SINGLE"].UnitList[sUnitName];
        }
        /// <summary>
        /// Keys are copied to an array first because removing from a Dictionary while enumerating
        /// its keys throws InvalidOperationException. Any key containing "STANDARD", not just the
        /// exact key, survives, and a missing "SINGLE" family throws KeyNotFoundException.
        /// </summary>
        public void RemoveAllWithoutStandard()
        {
            _FirstEntry = "";

            MonitorSingleFamily pFamily = _Families["SINGLE"];
            Int32 iCount = pFamily.UnitList.Keys.Count;
            System.String[] psKeys = new System.String[iCount];
            pFamily.UnitList.Keys.CopyTo(psKeys, 0);
            for (int i = 0; i < iCount; i++)
            {
                System.String sKey = psKeys[i];
                if (sKey.Contains("STANDARD")) continue;
                pFamily.UnitList.Remove(sKey);
            }
        }

        /// <summary>
        /// Asks each family to save itself and returns true whatever those calls report.
        /// </summary>
        public bool Save()
        {
            foreach (MonitorSingleFamily pFamily in _Families.Values)
                pFamily.Save();
            return true;
        }
    }
}
