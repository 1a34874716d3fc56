using System;
using System.Collections.Generic;
using System.Linq;

using System.Xml;
using System.IO;

namespace melleria.Update
{
    /// <summary>
    /// Holds the firmware parameter files of one family, keyed by upper-cased firmware name and
    /// ordered by FirmwareComparer.
    /// </summary>
    public class OsFreeparameterFamilyInformation
    {
        #region Properties
        /// <summary>
        /// Name der Liste
        /// </summary>
        public string Name { get { return _Name; } set { _Name = value; } }

        /// <summary>
        /// Directory mit Dateien
        /// </summary>
        public DirectoryInfo DirectoryInfo { get { return _DirectoryInfo; } }

        public XmlHelperClass XmlHelper { get { return _xmlHelper; } }

        /// <summary>
        /// XmlHelper lokal setzen und allen ChildClassen zur Verfügung stellen
        /// </summary>
        /// <param name="HelperClass"></param>
        public void SetXmlHelper(ref XmlHelperClass HelperClass)
        {
            // The helper is shared by reference with every child, so all firmware nodes are
            // created through the same XML helper.
            _xmlHelper = HelperClass;

            // alle ChildClassen auf diesen XmlHelper setzen
            foreach (OsFreeparameterFirmwareInformation Information in this._Firmwares.Values)
            {
                Information.SetXmlHelper(ref _xmlHelper);
            }
        }


        public virtual SortedDictionary<string, OsFreeparameterFirmwareInformation> Firmwares { get { return _Firmwares; } }

        public virtual bool Exist(string FirmwareName)
        {
            if (string.IsNullOrEmpty(FirmwareName)) return false;
            // Keys are stored upper-cased, so the lookup is case-insensitive; null or empty names
            // are never found.
            return _Firmwares.ContainsKey(FirmwareName.ToUpper());
        }

        /// <summary>
        /// neue Version eines Freiparameter hinzufügen
        /// </summary>
        /// <param name="newFirmware"></param>
        /// <returns></returns>
        public bool Add(OsFreeparameterFirmwareInformation newFirmware)
        {
            if (newFirmware == null) return false;
            // The key is upper-cased before the duplicate check, so "fm21001a" and "FM21001A"
            // count as the same firmware and the second Add returns false.
            string Key = newFirmware.Name.ToUpper();
            if (Exist(Key)) return false;
            // Parent and helper are set before insertion so the child can build its XML and paths
            // through this family.
            newFirmware.Parent = this;
            newFirmware.SetXmlHelper(ref _xmlHelper);
            this._Firmwares.Add(Key, newFirmware);

            return true;
        }

        public OsFreeParameterFileListInformation Parent { get { return _Parent; } }

        public eVerwendungsType VerwendungsType { get { return _VerwendungsType; } }

        public bool IsDifferent { get { return _IsDifferent; } }

        /// <summary>
        /// Flag zurücksetzen alle untergeorneten Instanzen auf False setzen
        /// </summary>
        public void ResetDifference()
        {
            _IsDifferent = false;
            _NumberOfDifferent = 0;

            foreach (var child in _Firmwares.Values)
                child.ResetDifference();
        }

        /// <summary>
        /// Flag IsDifferent der FamilyInformation und der untergeordneten FirmwareInformation auf True setzen
        /// </summary>
        public void SetAllToDifferent()
        {
            _IsDifferent = true;
            foreach (var firmwares in _Firmwares.Values)
                firmwares.IsDifferent = true;
            // The count equals all entries, matching the flag set on each child above.
            _NumberOfDifferent = _Firmwares.Count;
        }


        /// <summary>
        /// ermittelte Anzahl von Unterschieden
        /// </summary>
        public int NumberOfDifferent { get { return _NumberOfDifferent; } }

        /// <summary>
        /// Objekt zum Speichern von Attributen im Zusammenhang mit der Update Aktion (z.B. Controls für Anzeige)
        /// </summary>
        public object Tag { get { return _Tag; } set { _Tag = value; } }

        public bool NewUpdateEntries { get { return _NewUpdateEntries; } set { _NewUpdateEntries = value; } }

        #endregion



        #region Variables
        private string _Name = "";

        private DirectoryInfo _DirectoryInfo = null;

        private XmlHelperClass _xmlHelper = null;

        /// <summary>
        /// Freiparameter Dateien eines Freiparameter-Familie
        /// </summary>
        private SortedDictionary<string, OsFreeparameterFirmwareInformation> _Firmwares = new SortedDictionary<string, OsFreeparameterFirmwareInformation>(new FirmwareComparer());

        private OsFreeParameterFileListInformation _Parent = null;

        private eVerwendungsType _VerwendungsType = eVerwendungsType.IsUnknown;

        private bool _IsDifferent = false;

        private int _NumberOfDifferent = 0;

        private object _Tag = null;

        private bool _NewUpdateEntries = false;
        #endregion

        #region Costructors
        public OsFreeparameterFamilyInformation()
        {
            return;
        }

        public OsFreeparameterFamilyInformation(OsFreeParameterFileListInformation Parent, OsFreeparameterFamilyInformation Source)
        {
            if (Parent == null) return;
            if (Source == null) return;

            this._Parent = Parent;
            this._VerwendungsType = Parent.VerwendungsType;
            this._Name = Source.Name;
            // The family directory is the parent directory plus the family name; the source's
            // firmwares are not copied.
            this._DirectoryInfo = new DirectoryInfo(Parent.ParentDirectory.FullName + "\\" + this._Name);
        }
        #endregion



        #region Methods
        /// <summary>
        /// Inhalt der Listen auf Gültigkeit der Angaben prüfen und WRONG-Einträge entfernen
        /// </summary>
        public void CheckingData()
        {
            // über alle FileInfos
            int count = _Firmwares.Keys.Count;
            // Keys are copied into an array first because removing from the SortedDictionary while
            // enumerating it would throw.
            string[] strKeys = new string[count];
            _Firmwares.Keys.CopyTo(strKeys, 0);
            for (int i = 0; i < count; i++)
            {
                string KeyFiles = strKeys[i];
                // Entries whose file is missing on disk are dropped, so later comparisons only see
                // files that exist.
                if (!_Firmwares[KeyFiles].FileInfo.Exists)
                {
                    // Fehler (FileInfo gibt es nicht!!!) bei den Freiparametern (Liste gelesen nach xml) und die Liste korrigieren
                    _Firmwares.Remove(KeyFiles);
                }
            }
        }

        /// <summary>
        /// Load from xml-file
        /// </summary>
        /// <param name="Root"></param>
        /// <returns></returns>
        public bool Load(System.Xml.XmlNode Root, OsFreeParameterFileListInformation Parent, ref XmlHelperClass xmlHelper)
        {
            if (Root == null) return false;
            if (Parent == null) return false;
            if (xmlHelper == null) return false;


            this._Parent = Parent;
            // The usage type comes from the parent list and must be set before children load,
            // because each child copies it from here.
            this._VerwendungsType = _Parent.VerwendungsType;
            SetXmlHelper(ref xmlHelper);

            string strName = _xmlHelper.GetAttributeValue(Root, "Name");
            if (string.IsNullOrEmpty(strName)) return false;

            this._Name = strName;
            // The directory must be set before children load, since each child builds its FileInfo
            // from it.
            this._DirectoryInfo = new DirectoryInfo(_Parent.ParentDirectory + @"\" + _Name);

            foreach (XmlNode childNodes in Root.ChildNodes)
            {
                OsFreeparameterFirmwareInformation firmwareInformation = new OsFreeparameterFirmwareInformation();
                // Children that fail to load, whose file does not exist, or whose upper-cased name
                // is already present are skipped silently; the first one wins.
                if (firmwareInformation.Load(childNodes, this, ref _xmlHelper))
                {
                    if (firmwareInformation.FileInfo.Exists)
                    {
                        string strKey = firmwareInformation.Name.ToUpper();
                        if (!this._Firmwares.ContainsKey(strKey))
                            this._Firmwares.Add(strKey, firmwareInformation);
                    }
                }
            }

            // True even when no child was accepted; only a missing Name attribute or argument
            // fails.
            return true;
        }

        /// <summary>
        /// XmlNode (dieser Instanz) erzeugen
        /// </summary>
        /// <returns></returns>
        public virtual XmlNode GetXml()
        {
            // Needs a helper set through Load or SetXmlHelper; with none this call fails on a null
            // reference.
            XmlNode erg = _xmlHelper.ErzeugeXmlNode("Family");
            if (erg == null) return null;

            erg.Attributes.Append(_xmlHelper.ErzeugeXmlAttribute("Name", _Name));

            foreach (OsFreeparameterFirmwareInformation firmware in _Firmwares.Values)
            {
                XmlNode firmwareNode = firmware.GetXml();
                erg.AppendChild(firmwareNode);
            }
            return erg;
        }


        /// <summary>
        /// ermittelt für die Freiparameter dieser Instanz, die es in der Quellinstanz nicht gibt
        /// </summary>
        /// <param name="Source"></param>
        public void CheckDifference(OsFreeparameterFamilyInformation Source)
        {
            if (Source == null) return;
            // Only families with the same name, ignoring case, are compared; otherwise the
            // counters are left untouched.
            if (!Source.Name.ToUpper().Equals(this._Name.ToUpper())) return;

            // The counter is reset but IsDifferent flags are not, so call ResetDifference first to
            // clear earlier results.
            _NumberOfDifferent = 0;
            foreach (OsFreeparameterFirmwareInformation info in _Firmwares.Values)
            {
                string key = info.Name.ToUpper();
                // Only one direction is checked: entries here that the source lacks. Entries only
                // in the source are not counted.
                if (!Source.Exist(key))
                {
                    _NumberOfDifferent += 1;
                    info.IsDifferent = true;
                    _IsDifferent = true;
                }
            }

        }
        #endregion


        /// <summary>
        /// der Vergleicher
        /// </summary>
        public class FirmwareComparer : System.IComparable<string>, System.Collections.Generic.IComparer<string>
        {
            public string Name
            {
                get
                {
                    return _Name;
                }
                set
                {
                    // The assignment inside the condition records validity; an invalid name leaves
                    // the previous _Name in place.
                    if (_IsCorrectInitialised = FirmwareChecker(value)) _Name = value;
                }
            }

            private OsFreeParameterInformation.NamesTester _NamesTester = new OsFreeParameterInformation.NamesTester();
            private string _Name = "";
            private bool _IsCorrectInitialised = false;

            public FirmwareComparer()
            {
            }

            public FirmwareComparer(string Name)
            {
                if (_IsCorrectInitialised = FirmwareChecker(Name)) _Name = Name;

                return;
            }

            /// <summary>
            /// prüfen, ob Firmware korrekte Angabe
            /// </summary>
            /// <param name="Firmware"></param>
            /// <returns></returns>
            public bool FirmwareChecker(string Firmware)
            {
                // Sonderfirmware
                if (_NamesTester.IsSonderFirmware(Firmware)) return true;

                // Standardfirmware
                if (!_NamesTester.IsStandardFirmware(Firmware)) return false;

                return true;
            }


            /// <summary>
            /// System.IComparable-Member
            /// 
            /// zum Vergleich mit..
            /// es kann verglichen werden, wenn der eigene Vergleichsname gültig ist und der übergebene gültige ist
            /// es wird der Vergleich, ob eine Standard oder Sonderfirmware nach der Prüfung des Namens gemacht
            /// - es wird vergliechen (ToUpper) (Sonderzeichen ergeben Fehler)
            /// </summary>
            /// <param name="other"></param>
            /// <returns></returns>
            public int CompareTo(string other)
            {
                // An uninitialised comparer always reports itself as smaller.
                if (!this._IsCorrectInitialised) return -1;

                if (!FirmwareChecker(other)) return 1;

                // eigener Name ist Sonderfirmware?
                if (_NamesTester.IsSonderFirmware(this._Name))
                {
                    // richtiger Name ist Sonderfirmware?
                    if (_NamesTester.IsSonderFirmware(other))
                    {
                        int ownPrefix = 0;
                        // Special firmware names are ordered numerically when both parse as
                        // integers; a non-numeric own name sorts first, a non-numeric other sorts
                        // after.
                        if (int.TryParse(this._Name, out ownPrefix))
                        {
                            int otherPrefix = 0;
                            if (int.TryParse(other, out otherPrefix))
                            {
                                return ownPrefix.CompareTo(otherPrefix);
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
                        // "STANDARD" > x
                        return -1;
                    }
                }


                // eigener Name ist Standardfirmware
                // richtiger Name ist Sonderfirmware?
                if (_NamesTester.IsSonderFirmware(other))
                {
                    // "STANDARD" < "Sonder"
                    return 1;
                }
                else
                {
                    // Two standard names compare case-insensitively as strings.
                    return _Name.ToUpper().CompareTo(other.ToUpper());
                }
            }

            /// <summary>
            /// System.Collections.Generic.IComparer-Member
            /// </summary>
            /// <param name="x"></param>
            /// <param name="y"></param>
            /// <returns></returns>
            public int Compare(string x, string y)
            {
                // Compare is the one the SortedDictionary uses; type 0 is undefined, 1 is
                // standard, 2 is a number-like name, as the branches below treat them.
                int leftertype = _NamesTester.GetFirmwareType(x);
                int rechtertype = _NamesTester.GetFirmwareType(y);

                // Sonderfall 0 = undefiniert: nur bei Sortierung innerhalb der Dictionary
                if ((leftertype == 0) && (rechtertype == 0)) return 0;

                // Fehler wenn irgendwelche undefiniert in Sortierung sind (x undefiniert vor Strings, am Ende der Liste)
                if (leftertype == 0) return -1;
                if (rechtertype == 0) return 1;


                // Only the first eight characters matter, so names that differ only after that
                // compare equal and collide as dictionary keys.
                if (x.Length > 8) x = x.Substring(0, 8);
                if (y.Length > 8) y = y.Substring(0, 8);

                // prüfen, ob Zahlen oder nicht
                if (leftertype == 2)
                {
                    // Zahl
                    if (rechtertype == 1)
                    {
                        // andere ist STANDARD, Zahl ist kleiner
                        return -1;
                    }
                    else
                    {
                        int xvalue = 0;
                        // A failed parse leaves 0, so unparsable numeric names sort together as 0.
                        int.TryParse(x, out xvalue);
                        int yvalue = 0;
                        int.TryParse(y, out yvalue);

                        // Numeric names sort before standard names, and among themselves by value,
                        // e.g. "9" before "10".
                        if (xvalue < yvalue) return -1;
                        if (xvalue == yvalue) return 0;
                        return 1;
                    }
                }
                else
                {
                    // STANDARD
                    if (rechtertype == 2)
                    {
                        // andere ist Zahl , x ist gröeßer
                        return 1;
                    }
                    else
                    {
                        return x.ToUpper().CompareTo(y.ToUpper());
                    }
                }
            }
        }/// class FirmwareComparer

    }
}
