#region uses

using melleria.Os32PlugIns.Wrapper;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;

#endregion uses

namespace melleria.Os32PlugIns.Monitor
{
    /// <summary>
    /// Helper dictinary for the family-based composition of monitor definitions.
    /// Holds the families keyed by their standard version and always keeps a
    /// "STANDARD" fallback entry.
    /// </summary>
    public class MonitorExtendedFamilyList
    {
        /// <summary>
        /// Name of the list, corresponds to the filename minus extension
        /// </summary>
        public string Name { get { return "STANDARD"; } }
        /// <summary>
        /// Version number of the existing definition file 
        /// </summary>
        public string FileVersion { get { return _FileVersion; } }
        /// <summary>
        /// Version of the local list class
        /// </summary>
        public System.Version Version { get { return _Version; } }

        Os32FileWrapper _FileWrapper = null;
        /// <summary>
        /// Current active XmlFile wrapper
        /// </summary>
        public Os32FileWrapper FileWrapper
        {
            get { return _FileWrapper; }
        }
        /// <summary>
        /// Assign a file wrapper class to this class and all sub families
        /// </summary>
        /// <param name="Source">Wrapper class</param>
        public void SetFileWrapper(ref Os32FileWrapper Source)
        {
            _FileWrapper = Source;
            // Only the families present at this moment receive the wrapper.
            foreach (MonitorExtendedFamily f in _Families.Values)
            {
                f.SetFileWrapper(ref _FileWrapper);
            }

        }
        Dictionary<String, MonitorExtendedFamily> _Families = new Dictionary<String, MonitorExtendedFamily>();
        /// <summary>
        /// Return the internal family dict for this class
        /// </summary>
        public Dictionary<String, MonitorExtendedFamily> Families
        {
            get { return _Families; }
        }

        /// <summary>
        /// Clears the list.
        /// </summary>
        public void Clear()
        {
            _Families.Clear();
            GenerateStandardEntry();
            _Current = _Families["STANDARD"];
        }
        /// <summary>
        /// Checks if an entry of type StandardVersion exists in the dictionary
        /// </summary>
        /// <param name="StandardVersion">StandardVersion type e.g. "STD30"</param>
        /// <returns>true or false</returns>
        public Boolean Exist(String StandardVersion)
        {
            // Keys are compared in upper case and cut to five characters, so "std30b" is looked up
            // as "STD30". "STANDARD" is kept whole because it is longer than five characters. A
            // null argument throws here.
            String cmp = StandardVersion.ToUpper();
            if (!cmp.Equals("STANDARD"))
            {
                if (cmp.Length > 5)
                {
                    cmp = cmp.Substring(0, 5);
                }
            }
            return _Families.ContainsKey(cmp);

        }
        /// <summary>
        /// Checks if an entry of type StandardVersion/SoftwareVersion exists in the dictionary
        /// </summary>
        /// <param name="StandardVersion">StandardVersion type e.g. "STD30"</param>
        /// <param name="SoftwareVersion">SoftwareVersion type e.g. "M3000"</param>
        /// <returns>true or false</returns>
        public Boolean Exist(String StandardVersion, String SoftwareVersion)
        {
            String cmp = StandardVersion.ToUpper();
            if (!cmp.Equals("STANDARD"))
            {
                if (cmp.Length > 5)
                {
                    cmp = cmp.Substring(0, 5);
                }
            }
            // If the family is missing, the result is false and the units are never asked. The
            // software version is upper-cased before the family checks it.
            if (!_Families.ContainsKey(cmp)) return false;
            MonitorExtendedFamily f = _Families[cmp];
            return f.Exist(SoftwareVersion.ToUpper());
        }
        /// <summary>
        /// Lookup by SoftwareVersion only; always returns null
        /// </summary>
        /// <param name="SoftwareVersion">Current software verion e.g. "M3000"</param>
        /// <returns>null</returns>
        public MonitorExtendedUnit this[String SoftwareVersion]
        {
            get
            {
                return null;
            }


        }

        /// <summary>
        /// Access the UnitDefinitions and UnitState classes for the
        /// given StandardVersion and SoftwareVersion
        /// </summary>
        /// <param name="StandardVersion">Current StandardVersion e.g. "STD30"</param>
        /// <param name="SoftwareVersion">Current software verion e.g. "M3000"</param>
        /// <returns>MonitorExtendedUnitDefinition and MonitorExtendedState container</returns>
        public MonitorUnit this[String StandardVersion, String SoftwareVersion]
        {
            get
            {
                // Exist applies the same upper-casing and five-character cut, so a known family is
                // found under cmp1 below.
                if (Exist(StandardVersion))
                {
                    String cmp1 = StandardVersion.ToUpper();
                    if (!cmp1.Equals("STANDARD"))
                    {
                        if (cmp1.Length > 5)
                        {
                            cmp1 = cmp1.Substring(0, 5);
                        }
                    }
                    String cmp2 = SoftwareVersion.ToUpper();
                    MonitorExtendedFamily f = _Families[cmp1];

                    // An unknown standard version does not throw. It falls back to the STANDARD
                    // unit of the STANDARD family, which GenerateStandardEntry keeps present.
                    return f[cmp2]; // Checks internally for existing minor version;
                }
                else return _Families["STANDARD"].UnitList["STANDARD"];


            }
        }
        MonitorExtendedFamily _Current = null;
        /// <summary>
        /// Access the Currently active unit, value can be changed manually
        /// </summary>
        public MonitorExtendedFamily Current
        {
            get
            {
                return _Current;
            }
        }
        public void SetCurrent(String StandardVersion, String SoftwareVersion)
        {
            String sd = "";
            // The standard version is cut to five characters, e.g. "STD30X" becomes "STD30".
            // Unlike Exist, it is not upper-cased here, so the key must already match the stored
            // upper-case name.
            if (StandardVersion.Length > 5)
            {
                sd = StandardVersion.Substring(0, 5);
            }
            else sd = StandardVersion;
            if (!_Families.ContainsKey(sd))
            {
                // For an unknown family only the STANDARD family becomes current, and no unit is
                // selected inside it.
                _Current = _Families["STANDARD"];
            }
            else
            {
                _Current = _Families[sd];
                // The family picks its own current unit from the software version.
                _Current.SetCurrent(SoftwareVersion);
            }
        }

        public MonitorExtendedFamilyList()
        {
            // The fallback entry is created first, so Current is never null after construction.
            GenerateStandardEntry();
            _Current = _Families["STANDARD"];
        }
        private void GenerateStandardEntry()
        {
            try
            {
                MonitorExtendedFamily f = null;
                // This adds only the parts that are missing, so it can run again after Load
                // without creating duplicates. The family is stored under its own Name, which must
                // be "STANDARD" for the lookup below to succeed.
                if (!_Families.ContainsKey("STANDARD"))
                {
                    f = new MonitorExtendedFamily();
                    _Families.Add(f.Name, f);
                }
                f = _Families["STANDARD"];
                if (!f.Exist("STANDARD"))
                {
                    MonitorExtendedUnit SourceUnit = new MonitorExtendedUnit("STANDARD", f);
                    f.UnitList.Add(SourceUnit.Name, SourceUnit);
                }

            }
            catch (Exception fx)
            {
                String s = fx.Message;
            }

        }

        String _FileVersion = "1.3.*.*";
        System.Version _Version = new Version("1.3.0.0");
        /// <summary>
        /// Loads the unit definition file
        /// </summary>
        /// <param name="DataFiles">List of all .ini .xml files that could contain Unit definitions</param>
        public void Load(FileList DataFiles)
        {
            // Loading replaces all families. Families created here have not been given the file
            // wrapper, so SetFileWrapper must be called again after Load if they need it.
            _Families.Clear();
            foreach (FileListEntry e in DataFiles.FileEntries.Values)
            {
                if (e.FullFilePath.Length > 0)
                {
                    FileInfo f = new FileInfo(e.FullFilePath);
                    MonitorExtendedFamily d = new MonitorExtendedFamily();
                    // Files that fail to load, or that produce an empty name, are skipped
                    // silently.
                    if (d.Load(f))
                    {
                        if (d.Name.Length > 0)
                        {
                            // When two files declare the same family name, the first file loaded
                            // wins.
                            if (!_Families.ContainsKey(d.Name.ToUpper()))
                            {
                                _Families.Add(d.Name.ToUpper(), d);
                            }
                        }
                    }
                }
            }
            // The fallback is rebuilt after loading, so STANDARD exists even when no file loaded.
            // A file named STANDARD is completed with a STANDARD unit if it lacks one.
            GenerateStandardEntry();
        }
        /// <summary>
        /// Compares the families of the supplied list with the existing ones;
        /// no content is taken over.
        /// </summary>
        /// <param name="Source">New version of this class</param>
        public void Update(MonitorExtendedFamilyList Source)
        {
            // A null source is ignored.
            if (Source == null) return;
            foreach (MonitorExtendedFamily f in Source.Families.Values)
            {
                // Exist upper-cases and cuts the name to five characters, and the indexer below
                // uses the same normalised key.
                if (Exist(f.Name))
                {
                    String cmp = f.Name.ToUpper();
                    if (!cmp.Equals("STANDARD"))
                    {
                        if (cmp.Length > 5)
                        {
                            cmp = cmp.Substring(0, 5);
                        }
                    }
                    MonitorExtendedFamily i = _Families[cmp];
                    if (f.Version > i.Version)
                    {

                    }

                }

            }

        }
    }
}
