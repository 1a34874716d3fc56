/*
 * Holds one firmware family: its name, its folder below the file list's directory, and its
 * firmware entries keyed by upper-cased name and ordered by FirmwareComparer. Load reads the
 * family element's Name attribute and tries every child node as a firmware entry, keeping only
 * those whose file exists; GetXml writes the same shape back. The parent's XmlHelper is pushed
 * into each firmware entry, both by SetXmlHelper and by Add. CheckDifference counts the firmware
 * entries missing from a same-named family of another list. The flags it sets are cleared by
 * ResetDifference, which OsMonitorParameterInformation.CheckDifference runs first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace melleria.Update
{
    public class OsMonitorParameterFamilyInformation
    {
        //======================================
        // Name
        //
        private String _Name = "";
        public String Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        //====================================================
        // Firmware-Directory

        private DirectoryInfo _DirectoryInfo = null;
        public DirectoryInfo DirectoryInfo
        {
            get
            {
                return _DirectoryInfo;
            }
        }

        // XmlHelper hier definiert, weil bei den Dateien für Update nicht mehr separiert lesen werden muß
        private XmlHelperClass _xmlHelper = null;
        public XmlHelperClass XmlHelper
        {
            get
            {
                return _xmlHelper;
            }
        }

        public void SetXmlHelper(ref XmlHelperClass HelperClass)
        {
            _xmlHelper = HelperClass;

            foreach (var item in _Firmwares.Values)
            {
                item.SetXmlHelper(ref _xmlHelper);
            }
        }

        private SortedDictionary<String, OsMonitorParameterFirmwareInformation> _Firmwares = new SortedDictionary<String, OsMonitorParameterFirmwareInformation>(new FirmwareComparer());

        /// <summary>
        /// Es wird von außen nicht auf diese Liste zugegriffen, bzw. darf dieses geschehen
        /// Leserechte liegen in diesem Falle daher bei den lesenden Routinen
        /// </summary>
        public virtual SortedDictionary<String,OsMonitorParameterFirmwareInformation> Firmwares 
        {
            get
            {
                return _Firmwares;
            }
        }


        //================================================================================
        // Prüfen, ob die Firmware vorhanden ist
        //
        public virtual bool Exist(String FirmwareName)
        {
            if (String.IsNullOrEmpty(FirmwareName)) return false;
            // The comparer decides the match, not string equality. Standard names match on their
            // first eight characters ignoring case, eight-digit names match by numeric value, and
            // any name of neither kind matches any other such name. Example: Exist(AB12345CXX) is
            // true when AB12345C is stored.
            return _Firmwares.ContainsKey(FirmwareName.ToUpper());
        }

        //================================================================================
        // neue Firmware anfügen
        //
        public bool Add(OsMonitorParameterFirmwareInformation newFirmware)
        {
            // Rejects null and any name the comparer already holds. An accepted entry is
            // re-parented to this family and given its helper.
            if (newFirmware == null) return false;
            String Firmware = newFirmware.Name.ToUpper();
            if (Exist(Firmware)) return false;

            newFirmware.Parent = this;
            newFirmware.SetXmlHelper(ref _xmlHelper);
            _Firmwares.Add(Firmware, newFirmware);
            return true;
        }
       
        //********************************************************************
        // Parent
        OsMonitorParameterFileListInformation _Parent = null;
        public OsMonitorParameterFileListInformation Parent
        {
            get
            {
                return _Parent;
            }
        }

        //********************************************************************
        // VerwendungsType
        private eVerwendungsType _VerwendungsType = eVerwendungsType.IsUnknown;
        public eVerwendungsType VerwendungsType
        {
            get { return _VerwendungsType; }
        }


        //********************************************************************
        // IsDifferent
        private bool _IsDifferent = false;
        public bool IsDifferent
        {
            get { return _IsDifferent; }
        }
        public void ResetDifference()
        {
            _IsDifferent = false;
            _NumberOfDifferent = 0;

            foreach (var item in _Firmwares.Values)
            {
                item.ResetDifference();
            }
        }

        /// <summary>
        /// The count becomes the number of firmware entries; for example, three entries give 3.
        /// </summary>
        public void SetAllToDifferent()
        {
            _IsDifferent = true;
            foreach (var item in _Firmwares.Values)
            {
                item.IsDifferent = true;
            }
            _NumberOfDifferent = _Firmwares.Count;
        }

        private int _NumberOfDifferent = 0;
        public int NumberOfDifferent
        {
            get
            {
                return _NumberOfDifferent;
            }
        }

        //********************************************************************
        // Tag
        private object _Tag = null;
        public object Tag
        {
            get { return _Tag; }
            set { _Tag = value; }
        }

        private bool _NewUpdateEntries = false;
        public bool NewUpdateEntries
        {
            get { return _NewUpdateEntries; }
            set { _NewUpdateEntries = value; }
        }

        //================================================================================
        // New Instanz
        //
        public OsMonitorParameterFamilyInformation()
        {
        }

        //================================================================================
        // New Instanz
        //
        public OsMonitorParameterFamilyInformation(OsMonitorParameterFileListInformation Parent, OsMonitorParameterFamilyInformation Source)
        {
            // With a null argument the object stays empty. Only the name is copied from Source,
            // not its firmware entries, and no helper is set. Parent.ParentDirectory must not be
            // null.
            if (Parent == null) return;
            if (Source == null) return;

            _Parent = Parent;
            _VerwendungsType = Parent.VerwendungsType;
            _Name = Source.Name;
            _DirectoryInfo = new DirectoryInfo(Parent.ParentDirectory.FullName + "\\" + _Name);
        }


        public void CheckingData()
        {
            // The keys are copied into an array first, because removing entries from the
            // SortedDictionary while enumerating its Keys would throw. Entries whose file does not
            // exist are removed.
            int NumberElements = _Firmwares.Keys.Count;

            String[] OperatorList = new String[NumberElements];
            _Firmwares.Keys.CopyTo(OperatorList, 0);

            for (int i = 0; i < NumberElements; i++)
            {
                String KeyOperator = OperatorList[i];
                if (!_Firmwares[KeyOperator].FileInfo.Exists)
                {
                    _Firmwares.Remove(KeyOperator);
                    continue;
                }
            }
        }

        /// <summary>
        /// Lesen und Laden einer Family in die Datenstruktur
        /// </summary>
        /// <param name="Root"></param>
        /// <param name="Parent"></param>
        /// <param name="xmlHelper"></param>
        /// <returns></returns>
        public bool Load(XmlNode Root, OsMonitorParameterFileListInformation Parent, ref XmlHelperClass xmlHelper)
        {
            if (Root == null) return false;
            if (Parent == null) return false;
            if (xmlHelper == null) return false;
            _Parent = Parent;
            _VerwendungsType = _Parent.VerwendungsType;
            SetXmlHelper(ref xmlHelper);

            // A missing or empty Name attribute fails the whole family. The folder is the list's
            // directory plus the family name, so firmware files are looked up in a subfolder named
            // after the family.
            String name = _xmlHelper.GetAttributeValue(Root, "Name");
            if (String.IsNullOrEmpty(name)) return false;
            _Name = name;
            _DirectoryInfo = new DirectoryInfo(_Parent.ParentDirectory + "\\" + _Name);

            // Every child node is tried without checking its element name. Entries are skipped
            // silently when they fail to load, when their file does not exist, or when the
            // comparer already holds their key. The method returns true even if no firmware entry
            // was kept, and the file list then drops such a family.
            foreach (XmlNode item in Root.ChildNodes)
            {

                OsMonitorParameterFirmwareInformation NewFirmware = new OsMonitorParameterFirmwareInformation();
                if (NewFirmware.Load(item, this, ref _xmlHelper))
                {

                    if (NewFirmware.FileInfo.Exists)
                    {
                        String FirmwareName = NewFirmware.Name.ToUpper();
                        if (!_Firmwares.ContainsKey(FirmwareName))
                        {
                            _Firmwares.Add(FirmwareName, NewFirmware);
                        }
                    }
                }

            }
            return true;
        }


        /// <summary>
        /// Returns null if the helper cannot create the element; firmware elements are appended in
        /// comparer order.
        /// </summary>
        public virtual XmlNode GetXml()
        {
            XmlNode FamilyX = _xmlHelper.ErzeugeXmlNode("Family");
            if (FamilyX == null) return null;

            FamilyX.Attributes.Append(_xmlHelper.ErzeugeXmlAttribute("Name", _Name));

            foreach (OsMonitorParameterFirmwareInformation item in _Firmwares.Values)
            {
                XmlNode FirmwareX = item.GetXml();
                FamilyX.AppendChild(FirmwareX);
            }

            return FamilyX;
        }

        /// <summary>
        /// Does nothing unless Source has the same name, ignoring case. Firmware entries missing
        /// from Source are flagged and counted; entries found there keep their flags, and
        /// _IsDifferent is only set here, never cleared.
        /// </summary>
        public void CheckDifference(OsMonitorParameterFamilyInformation Source)
        {
            if (Source == null) return;
            if (!Source.Name.ToUpper().Equals(_Name.ToUpper())) return;
            _NumberOfDifferent = 0;

            foreach (OsMonitorParameterFirmwareInformation item in _Firmwares.Values)
            {
                String Name = item.Name.ToUpper();
                if (!Source.Exist(Name))
                {
                    _NumberOfDifferent++;
                    item.IsDifferent = true;
                    _IsDifferent = true;
                }
            }
        }

        #region Sub Class
        /// <summary>
        /// Klasse vergleicht Firmware-Namen
        /// </summary>
        public class FirmwareComparer : IComparable<String>, IComparer<String>
        {
            private OsMonitorParameterInformation.NamesTester _NamesTester = new OsMonitorParameterInformation.NamesTester();
            public FirmwareComparer()
            {
            }

            /// <summary>
            /// Name is stored only when it passes FirmwareChecker, and the result goes to
            /// _IsCorrectInitialised. A rejected value therefore keeps the earlier name but marks
            /// the object as not initialised; the Name setter behaves the same way.
            /// </summary>
            public FirmwareComparer(string Name)
            {
                if (_IsCorrectInitialised = FirmwareChecker(Name))
                {
                    _Name = Name;
                }
            }

            public string Name
            {
                get
                {
                    return _Name;
                }
                set
                {
                    if (_IsCorrectInitialised = FirmwareChecker(value))
                    {
                        _Name = value;
                    }
                }
            }

            public bool FirmwareChecker(string Firmware)
            {
                if (_NamesTester.IsSonderFirmware(Firmware)) return true;
                if (!_NamesTester.IsStandardFirmware(Firmware)) return false;
                return true;
            }

            private string _Name = "";
            private bool _IsCorrectInitialised = false;

            /// <summary>
            /// Compares Name with other. An object that is not initialised returns -1, and an
            /// invalid other returns 1. Two eight-digit names compare as numbers, so 00000010
            /// against 00000009 gives 1. An eight-digit Name sorts before a standard other, a
            /// standard Name sorts after an eight-digit other, and two standard names compare by
            /// upper-cased text.
            /// </summary>
            public int CompareTo(string other)
            {
                if (!_IsCorrectInitialised) return -1;
                if (!FirmwareChecker(other)) return 1; //" ist Standard und Special Firmware"

                if (_NamesTester.IsSonderFirmware(_Name))
                {
                    if (_NamesTester.IsSonderFirmware(other))
                    {
                        int x = 0;
                        if (Int32.TryParse(_Name, out x))
                        {
                            int y = 0;
                            if (Int32.TryParse(other, out y))
                            {
                                return x.CompareTo(y);
                            }
                            else
                            {
                                return 1;
                            }
                        }
                        else
                        {
                            return -1;
                        }
                    }
                    else
                    {
                        return -1;
                    }
                }
                else
                {
                    if (_NamesTester.IsSonderFirmware(other)) return 1;
                    return _Name.ToUpper().CompareTo(other.ToUpper());

                }
            }

            /// <summary>
            /// Orders the firmware keys: names of neither kind come first, then eight-digit names
            /// by numeric value, then standard names by their first eight characters upper-cased.
            /// Example: Compare(12345678, AB12345C) is -1, and Compare(ab12345c, AB12345CXX) is 0,
            /// so those two count as one key.
            /// </summary>
            public int Compare(string x, string y)
            {
                int Xw = _NamesTester.GetFirmwareType(x);
                int Yw = _NamesTester.GetFirmwareType(y);

                // Two names of neither kind compare equal, so the dictionary can hold at most one
                // such key.
                if (Xw == 0 && Yw == 0) return 0;
                if (Xw == 0) return -1;
                if (Yw == 0) return 1;

                if (x.Length > 8) x = x.Substring(0, 8);
                if (y.Length > 8) y = y.Substring(0, 8);


                if (Xw == 2)
                {
                    if (Yw == 1) return -1;
                    Int32 x1 = 0;
                    // Eight digits always fit in Int32, and after truncation both texts are all
                    // digits, so TryParse succeeds here.
                    Int32.TryParse(x, out x1);
                    Int32 y1 = 0;
                    Int32.TryParse(y, out y1);

                    if (x1 < y1) return -1;
                    if (x1 == y1) return 0;
                    return 1;
                }
                if (Xw == 1)
                {
                    if (Yw == 2) return 1;
                    return x.ToUpper().CompareTo(y.ToUpper());
                }
                return 0;
            }
        }
        #endregion

    }
}
