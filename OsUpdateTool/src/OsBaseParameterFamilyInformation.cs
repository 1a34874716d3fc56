/*
 * Holds one family of firmware entries read from an XML file list, and the firmware entries inside
 * that family. A family loads from an XML node and takes its directory from its parent list. It
 * keeps its firmwares in a sorted dictionary keyed by uppercased name and ordered by the nested
 * comparer. Each firmware checks its name and file name against its family, then builds a FileInfo
 * and a Version from them. One XmlHelperClass reference is handed down: the family passes it to
 * every firmware it adds or loads, and GetXml on either type needs it set. Difference flags are
 * set by CheckDifference or SetAllToDifferent and cleared by ResetDifference.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using System.Collections;

namespace melleria.Update
{
    public class OsBaseParameterFamilyInformation
    {
        #region Members
        private string                                          _Name = "";
        private System.IO.DirectoryInfo _DirectoryInfo = null;
        private XmlHelperClass _xmlHelper = null;
        /// <summary>
        /// Keys are the uppercased firmware names. The comparer decides both order and equality, so
        /// two names it rates as 0 count as one entry, and ContainsKey finds either of them.
        /// </summary>
        private SortedDictionary<string, OsBaseParameterFirmwareInformation> _Firmwares = new SortedDictionary<string, OsBaseParameterFirmwareInformation>(new OsBaseParameterFamilyInformation.FirmwareComparer());
        private OsBaseParameterFileListInformation _Parent = null;
        private eVerwendungsType                                _VerwendungsType = eVerwendungsType.IsUnknown;
        private bool                                            _IsDifferent = false;
        private int                                             _NumberOfDifferent = 0;
        private object                                          _Tag = null;
        private bool                                            _NewUpdateEntries = false;
        #endregion Members
        #region Constructors
        /// <summary>
        /// Default Konstruktor
        /// Anwendung: Erstellen aus einer Filelist
        /// </summary>
        public OsBaseParameterFamilyInformation()
        {
        }
        /// <summary>
        /// Standard Kopier-Konstruktor zum Ableiten einer neuen Family von einer Quell Familie
        /// Anwendung: Erstellen einer neuen Family mit den Daten der gewünschten Basis-Family
        /// </summary>
        /// <param name="Parent"></param>
        /// <param name="Source"></param>
        public OsBaseParameterFamilyInformation(OsBaseParameterFileListInformation Parent, OsBaseParameterFamilyInformation Source)
        {
            // With a null Parent or Source the object keeps its defaults: no parent, an empty name
            // and a null DirectoryInfo. Only the name is taken from Source; its firmwares are not
            // carried over.
            if (Parent == null)
            {
                return;
            }
            if (Source == null)
            {
                return;
            }
            _Parent = Parent;
            _VerwendungsType = Parent.VerwendungsType;
            _Name = Source.Name;
            // The path is the parent's ParentDirectory, a backslash and the family name. For
            // example, a ParentDirectory ending in \Lists and the name FAM1 give …\Lists\FAM1.
            _DirectoryInfo = new DirectoryInfo(Parent.ParentDirectory.FullName + "\\" + _Name);
        }
        #endregion Constructors
        #region properties
        public string Name      { get { return _Name; } set { _Name = value; } }
        public DirectoryInfo DirectoryInfo { get { return _DirectoryInfo; } }


        public XmlHelperClass XmlHelper { get { return _xmlHelper; } }
        /// <summary>
        /// Stores the helper reference and passes it to every firmware already in the dictionary.
        /// Add gives a new firmware whatever helper is held at that moment. Calling this again
        /// after later Adds updates them all.
        /// </summary>
        public void SetXmlHelper(ref XmlHelperClass HelperClass)
        {
            _xmlHelper = HelperClass;
            // auch an die FirmwareInfos durchreichen
            foreach (OsBaseParameterFirmwareInformation FirmwareInfo in _Firmwares.Values)
            {
                FirmwareInfo.SetXmlHelper(ref _xmlHelper);
            }
        }

        public virtual SortedDictionary<string, OsBaseParameterFirmwareInformation> Firmwares { get { return _Firmwares; } }
        /// <summary>
        /// Null or empty names give false. The name is uppercased to match the stored keys, and the
        /// lookup goes through the comparer, so a name the comparer rates equal to a stored key
        /// also counts as existing.
        /// </summary>
        public virtual bool Exist(string FirmwareName)
        {
            if (string.IsNullOrEmpty(FirmwareName))
            {
                return false;
            }
            return _Firmwares.ContainsKey(FirmwareName.ToUpper());
        }
        /// <summary>
        /// Returns false for null, and for a name the comparer already holds. On success the
        /// firmware's Parent is set to this family and it receives the current helper, which may
        /// still be null at this point.
        /// </summary>
        public bool Add(OsBaseParameterFirmwareInformation newFirmware)
        {
            if (newFirmware == null)
            {
                return false;
            }
            string Key = newFirmware.Name.ToUpper();
            if (Exist(Key))
            {
                return false;
            }
            newFirmware.Parent = this;
            newFirmware.SetXmlHelper(ref _xmlHelper);
            _Firmwares.Add(Key, newFirmware);
            return true;
        }

        public OsBaseParameterFileListInformation Parent { get { return _Parent; } }
        public eVerwendungsType VerwendungsType { get { return _VerwendungsType; } }

        /// <summary>
        /// Gibt an, ob diese Family von einer anderen Family abweicht.
        /// </summary>
        public bool IsDifferent { get { return _IsDifferent; } }

        /// <summary>
        /// Setzt den Flag einer Abweichung zurück.
        /// </summary>
        public void ResetDifference()
        {
            // Clears the family flag, the count and every firmware's flag, so a following
            // CheckDifference starts from nothing.
            _IsDifferent = false;
            _NumberOfDifferent = 0;
            foreach (OsBaseParameterFirmwareInformation Info in _Firmwares.Values)
            {
                Info.ResetDifference();
            }
        }

        /// <summary>
        /// Setzt alle verwendeten Eigenschaften als differenz.
        /// </summary>
        public void SetAllToDifferent()
        {
            _IsDifferent = true;
            foreach (OsBaseParameterFirmwareInformation Info in _Firmwares.Values)
            {
                Info.IsDifferent = true;
            }
            // Every firmware now counts as different, so the count equals the number of entries;
            // for example, 5 firmwares give 5.
            _NumberOfDifferent = _Firmwares.Count;
        }

        public int NumberOfDifferent { get { return _NumberOfDifferent; } }

        public object   Tag { get { return _Tag; } set { _Tag = value; } }

        public bool NewUpdateEntries { get { return _NewUpdateEntries; } set { _NewUpdateEntries = value; } }
        #endregion properties
        #region publics

        /// <summary>
        /// Entfernt alle Firmware-Einträge, deren Datei nicht existiert.
        /// </summary>
        public void CheckingData()
        {
            // The keys are copied to an array first because removing from a SortedDictionary while
            // enumerating its Keys throws InvalidOperationException. The copy lets entries be
            // removed inside the loop.
            int count = _Firmwares.Keys.Count;
            string[] Keys = new string[count];
            _Firmwares.Keys.CopyTo(Keys, 0);
            for (int i = 0; i < count; i++)
            {
                string Key = Keys[i];
                if (!_Firmwares[Key].FileInfo.Exists)
                {
                    _Firmwares.Remove(Key);
                }
            }
        }

        /// <summary>
        /// Returns false without changes if any argument is null. Otherwise the parent,
        /// VerwendungsType and helper are replaced before the Name attribute is checked, so a
        /// missing Name returns false with those already changed. Firmwares already in the
        /// dictionary are kept.
        /// </summary>
        public bool Load(XmlNode Root, OsBaseParameterFileListInformation Parent, ref XmlHelperClass xmlHelper)
        {
            if (Root == null)
            {
                return false;
            }
            if (Parent == null)
            {
                return false;
            }
            if (xmlHelper == null)
            {
                return false;
            }
            _Parent = Parent;
            _VerwendungsType = _Parent.VerwendungsType;
            SetXmlHelper(ref xmlHelper);
            string Name = "";
            Name = _xmlHelper.GetAttributeValue(Root, "Name");
            if (string.IsNullOrEmpty(Name))
            {
                return false;
            }
            _Name = Name;
            // The path text is the parent's ParentDirectory value, a backslash and the family
            // name. Each firmware loaded below uses this DirectoryInfo as its own directory.
            _DirectoryInfo = new DirectoryInfo(_Parent.ParentDirectory + "\\" + _Name);

            // nun laden der Firmwares
            foreach (XmlNode iNode in Root.ChildNodes)
            {
                // Each child node is tried as a firmware. Nodes that fail to load, whose file does
                // not exist, or whose name the comparer already holds are dropped silently, so the
                // first of two equal names wins. The result is true even if no firmware is kept.
                OsBaseParameterFirmwareInformation Firmware = new OsBaseParameterFirmwareInformation();
                if (Firmware.Load(iNode, this, ref _xmlHelper))
                {
                    if (Firmware.FileInfo.Exists)
                    {
                        string FirmKey = Firmware.Name.ToUpper();
                        if (!_Firmwares.ContainsKey(FirmKey))
                        {
                            _Firmwares.Add(FirmKey, Firmware);
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Needs the helper set through Load or SetXmlHelper, because the helper is used at once.
        /// Builds a Family element with a Name attribute and one child per firmware, in comparer
        /// order.
        /// </summary>
        public virtual XmlNode GetXml()
        {
            XmlNode FamilyNode = _xmlHelper.ErzeugeXmlNode("Family");
            if (FamilyNode == null)
            {
                return null;
            }
            FamilyNode.Attributes.Append(_xmlHelper.ErzeugeXmlAttribute("Name", _Name));
            // Firmwares
            foreach (OsBaseParameterFirmwareInformation Firm in _Firmwares.Values)
            {
                XmlNode FirmNode = Firm.GetXml();
                // Family füllen
                FamilyNode.AppendChild(FirmNode);
            }
            return FamilyNode;
        }

        /// <summary>
        /// Counts the firmwares of this family that Source lacks, matching names without regard to
        /// case, and flags each of them and the family. Firmwares that exist only in Source are not
        /// counted. A null Source, or one with another family name, changes nothing. The count
        /// restarts at 0, but flags set earlier stay set until ResetDifference.
        /// </summary>
        public void CheckDifference(OsBaseParameterFamilyInformation Source)
        {
            if (Source == null)
            {
                return;
            }
            // nur auf gleiche Familie prüfen
            if (!Source.Name.ToUpper().Equals(_Name.ToUpper()))
            {
                return;
            }
            _NumberOfDifferent = 0;
            // nun die einheiten überprüfen
            foreach (OsBaseParameterFirmwareInformation info in _Firmwares.Values)
            {
                string FirmName = info.Name.ToUpper();
                if (!Source.Exist(FirmName))
                {
                    _NumberOfDifferent++;
                    info.IsDifferent = true;
                    _IsDifferent = true;
                }
            }
        }

        #endregion publics

        #region Sorting
        /// <summary>
        /// Sortierung der Firmware-Namen im Dictionary, welches die Firmware-InformationsClassen enthält.
        /// </summary>
        public class FirmwareComparer : IComparable<string>, IComparer<string>
        {
            /// <summary>
            /// Assigning a name also records whether it passed FirmwareChecker. A rejected name
            /// leaves the old name in place but marks the comparer as not initialised, which makes
            /// CompareTo return -1.
            /// </summary>
            public string Name
            {
                get { return _Name; }
                set { if (_IsCorrectInitialised = FirmwareChecker(value)) _Name = value; }
            }
            private OsBaseParameterInformation.NamesTester _NamesTester = new OsBaseParameterInformation.NamesTester();
            private string _Name = "";
            private bool _IsCorrectInitialised = false;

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
            /// Prüft, ob es sich um eine Sonder- oder Standard-Firmware handelt.
            /// </summary>
            /// <param name="Firmware"></param>
            /// <returns></returns>
            public bool FirmwareChecker(string Firmware)
            {
                // A name is valid if the NamesTester accepts it as either Sonder or Standard
                // firmware; Sonder is tested first.
                if (_NamesTester.IsSonderFirmware(Firmware))
                {
                    return true;
                }
                if (!_NamesTester.IsStandardFirmware(Firmware))
                {
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Compares the stored Name with other. An invalid stored name gives -1 and an invalid
            /// other gives 1. A Sonder stored name sorts before a Standard other, and a Standard
            /// one after a Sonder other. Two Sonder names compare as integers; if the stored name
            /// does not parse the result is -1, and if only other fails it is 1. Two Standard names
            /// compare uppercased.
            /// </summary>
            public int CompareTo(string other)
            {
                if (!_IsCorrectInitialised)
                {
                    return -1;
                }
                if (!FirmwareChecker(other))
                {
                    return 1;
                }
                if (_NamesTester.IsSonderFirmware(_Name))
                {
                    if (_NamesTester.IsSonderFirmware(other))
                    {
                        int Wert1 = 0;
                        if (int.TryParse(_Name, out Wert1))
                        {
                            int Wert2 = 0;
                            if (int.TryParse(other, out Wert2))
                            {
                                return Wert1.CompareTo(Wert2);
                            }
                            return 1;
                        }
                        return -1;
                    }
                    return -1;
                }
                if (_NamesTester.IsSonderFirmware(other))
                {
                    return 1;
                }
                return _Name.ToUpper().CompareTo(other.ToUpper());
            }
            /// <summary>
            /// Vergleich zweier Firmwareangaben:
            /// hex < bin < dez
            /// letzteres von hinten mit numerischen Sortieren
            /// </summary>
            /// <param name="x">Name1</param>
            /// <param name="y">Name2</param>
            /// <returns></returns>
            public int Compare(string x, string y)
            {
                // The value from GetFirmwareType sets the order. Type 0 sorts first and two 0s are
                // equal. Type 2 sorts before type 1. Two type-2 names compare by integer value.
                // The rest compare as text.
                int typ1 = _NamesTester.GetFirmwareType(x);
                int typ2 = _NamesTester.GetFirmwareType(y);
                // mindestens einer falsch
                if ((typ1 == 0) && (typ2 == 0))
                {
                    return 0;
                }
                if (typ1 == 0)
                {
                    return -1;
                }
                if (typ2 == 0)
                {
                    return 1;
                }
                // alle restlichen mit Längen Beschränkung
                if (x.Length > 8)
                {
                    // Only the first 8 characters take part, so names that agree there are equal
                    // keys. For example, 123456789 and 123456780 both become 12345678, and the
                    // family's Add then rejects the second.
                    x = x.Substring(0, 8);
                }
                if (y.Length > 8)
                {
                    y = y.Substring(0, 8);
                }
                if (typ1 == 2)
                {
                    if (typ2 == 1)
                    {
                        return -1;
                    }
                    // beide numerisch ?
                    int i1 = 0;
                    // TryParse leaves 0 when a name does not parse, so such a name compares as the
                    // number 0.
                    int.TryParse(x, out i1);
                    int i2 = 0;
                    int.TryParse(y, out i2);
                    if (i1 < i2)
                    {
                        return -1;
                    }
                    if (i1 == i2)
                    {
                        return 0;
                    }
                    return 1;
                }
                if (typ2 == 2)
                {
                    // Here x has a nonzero type other than 2 and y has type 2, so x sorts after y,
                    // which mirrors the -1 above.
                    return 1;
                }
                // Pairs where neither side is type 2 are compared uppercased with
                // String.CompareTo, which uses the current culture.
                return (x.ToUpper().CompareTo(y.ToUpper()));
            }
        }

        #endregion Sorting
    }

    /// <summary>
    /// Name, file name and monitor type can only be set through Load or the copy constructor.
    /// </summary>
    public class OsBaseParameterFirmwareInformation
    {
        #region Members
        private string          _Name = "";
        private string          _FileName = "";
        private string          _OsMonitorType = "";
        private FileInfo        _FileInfo = null;
        private DirectoryInfo   _DirectoryInfo = null;
        private OsBaseParameterFamilyInformation _Parent = null;
        private eVerwendungsType                    _VerwendungsType = eVerwendungsType.IsUnknown;
        private bool            _IsDifferent = false;
        private object          _Tag = null;
        private Version _Version = new Version(1, 0, 0, 0);
        private XmlHelperClass _xmlHelper = null;
        #endregion Members
        #region Constructors
        /// <summary>
        /// Default Konstruktor
        /// Anwendung: Erstellen aus einer Filelist
        /// </summary>
        public OsBaseParameterFirmwareInformation()
        {
        }
        /// <summary>
        /// Standard Kopier-Konstruktor zum Ableiten einer neuen Firmware von einer Quell Firmware
        /// Anwendung: Erstellen einer neuen Firmware mit den Daten der gewünschten Basis-Firmware
        /// </summary>
        /// <param name="Parent"></param>
        /// <param name="Source"></param>
        public OsBaseParameterFirmwareInformation(OsBaseParameterFamilyInformation Parent, OsBaseParameterFirmwareInformation Source)
        {
            if (Parent == null)
            {
                return;
            }
            if (Source == null)
            {
                return;
            }
            _Parent = Parent;
            _Name = Source.Name;
            _FileName = Source.FileName;
            _OsMonitorType = Source.OsMonitorType;
            _DirectoryInfo = new DirectoryInfo(_Parent.DirectoryInfo.FullName);
            _FileInfo = new FileInfo(_DirectoryInfo.FullName + "\\" + _FileName);
        }
        #endregion Constructors
        #region properties
        public string       Name            { get { return _Name; } }
        public string       FileName        { get { return _FileName; } }
        public string       OsMonitorType   { get { return _OsMonitorType; } }
        public FileInfo     FileInfo        { get { return _FileInfo; } }
        public DirectoryInfo DirectoryInfo  { get { return _DirectoryInfo; } }

        /// <summary>
        /// Add in the family sets this. DirectoryInfo and FileInfo are not recomputed when it
        /// changes.
        /// </summary>
        public OsBaseParameterFamilyInformation Parent
        {
            get { return _Parent; }
            set { _Parent = value; }
        }
        public eVerwendungsType VerwendungsType { get { return _VerwendungsType; } }

        /// <summary>
        /// Gibt an, ob diese Firmware von einer anderen Firmware abweicht.
        /// </summary>
        public bool IsDifferent { get { return _IsDifferent; } set { _IsDifferent = value; } }

        /// <summary>
        /// Setzt den Flag einer Abweichung zurück.
        /// </summary>
        public void ResetDifference()
        {
            _IsDifferent = false;
        }

        public object               Tag { get { return _Tag; } set { _Tag = value; } }
        public Version Version { get { return _Version; } }

        public XmlHelperClass XmlHelper { get { return _xmlHelper; } }
        public void SetXmlHelper(ref XmlHelperClass HelperClass)
        {
            _xmlHelper = HelperClass;
        }
        #endregion properties
        #region publics

        /// <summary>
        /// Returns false for null arguments. Otherwise it takes the parent, VerwendungsType, helper
        /// and the parent's DirectoryInfo before any check, so these stay replaced even when a
        /// later check returns false.
        /// </summary>
        public bool Load(XmlNode Root, OsBaseParameterFamilyInformation Parent, ref XmlHelperClass xmlHelper)
        {
            if (Root == null)
            {
                return false;
            }
            if (Parent == null)
            {
                return false;
            }
            if (xmlHelper == null)
            {
                return false;
            }
            _Parent = Parent;
            _VerwendungsType = _Parent.VerwendungsType;
            _xmlHelper = xmlHelper;
            _DirectoryInfo = _Parent.DirectoryInfo;
            string Name         = "";
            string FileName     = "";
            string OsMonitorType = "";
            Name = _xmlHelper.GetAttributeValue(Root, "Name");
            FileName = _xmlHelper.GetAttributeValue(Root, "FileName");
            OsMonitorType = _xmlHelper.GetAttributeValue(Root, "OsMonitorType");
            OsBaseParameterInformation.NamesTester newTester = new OsBaseParameterInformation.NamesTester();
            // Name and OsMonitorType are stored as soon as the name passes, before the file name
            // is checked.
            if (!newTester.IsCorrectFirmwareName(Name))
            {
                return false;
            }
            _Name = Name;
            _OsMonitorType = OsMonitorType;

            string FamilyName = "";
            string FirmwareName = "";
            // alle Werte für den Dateinamen müssen Korrekt sein
            if (!newTester.IsCorrectFileName(FileName, out FamilyName, out FirmwareName))
            {
                return false;
            }
            // The file name must split into family and firmware parts equal to the parent's name
            // and this entry's name, ignoring case. A file listed under the wrong family or
            // firmware is refused.
            if (!_Parent.Name.ToUpper().Equals(FamilyName.ToUpper()))
            {
                return false;
            }
            if (!_Name.ToUpper().Equals(FirmwareName.ToUpper()))
            {
                return false;
            }

            _FileName = FileName;
            _Version = ParseVersion(_FileName);
            // FileInfo points into the parent family's directory. Whether the file exists is
            // checked by the caller.
            _FileInfo = new FileInfo(_DirectoryInfo.FullName + "\\" + _FileName);
            return true;
        }


        /// <summary>
        /// Needs the helper set, because the helper is used at once. Writes back the three
        /// attributes Load reads; Version is not stored and is derived again from FileName on the
        /// next load.
        /// </summary>
        public virtual XmlNode GetXml()
        {
            XmlNode FirmwareNode = _xmlHelper.ErzeugeXmlNode("Firmware");
            if (FirmwareNode == null)
            {
                return null;
            }
            FirmwareNode.Attributes.Append(_xmlHelper.ErzeugeXmlAttribute("Name", _Name));
            FirmwareNode.Attributes.Append(_xmlHelper.ErzeugeXmlAttribute("FileName", _FileName));
            FirmwareNode.Attributes.Append(_xmlHelper.ErzeugeXmlAttribute("OsMonitorType", _OsMonitorType));
            return FirmwareNode;
        }


        #endregion publics
        #region Helper
        /// <summary>
        /// Ermittelt die Version aus dem vierten, durch '_' getrennten Teil des Dateinamens.
        /// </summary>
        /// <param name="filename">Dateiname</param>
        /// <returns></returns>
        private Version ParseVersion(string filename)
        {
            // A file name without exactly four underscore-separated parts, or whose fourth part
            // Version.TryParse rejects, gives 1.0.0.0. Missing components become 0. For example,
            // FAM_A_B_2.3.bin loses its extension to FAM_A_B_2.3 and splits into four parts. Its
            // last part parses as 2.3 with Build and Revision -1, so the result is 2.3.0.0.
            Version pversion = new Version(1, 0, 0, 0);
            if (string.IsNullOrEmpty(filename))
            {
                return pversion;
            }
            string namewithoutext = System.IO.Path.GetFileNameWithoutExtension(filename);
            string[] namparts = namewithoutext.Split('_');
            if (namparts.Length == 4)
            {
                string versionstring = namparts[3];
                if (!System.Version.TryParse(versionstring, out pversion))
                {
                    return new Version(1, 0, 0, 0);
                }
                if (pversion.Major == -1)
                {
                    return new Version(1, 0, 0, 0);
                }
                if (pversion.Minor == -1)
                {
                    return new Version(pversion.Major, 0, 0, 0);
                }
                if (pversion.Build == -1)
                {
                    return new Version(pversion.Major, pversion.Minor, 0, 0);
                }
                if (pversion.Revision == -1)
                {
                    return new Version(pversion.Major, pversion.Minor, pversion.Build, 0);
                }
            }
            return pversion;
        }
        #endregion Helper
    }

}
