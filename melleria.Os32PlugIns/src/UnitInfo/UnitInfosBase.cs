/*
 * Keeps a fixed set of device information entries, one UnitInfoBase per Lecom code, in a
 * dictionary keyed by the code string, and offers typed views of them. InitData fills the
 * dictionary once per construction. The properties, GetCTexte, DataTransfer, LoadXml and GetXml
 * all look entries up by those same code keys, so they rely on the keys being present. LoadXml
 * clears the values, copies in matching UnitInfoItem entries and then sets lock flags from the
 * first five characters of the unit name; GetXml later writes entries out according to those
 * flags. Equality uses unit family and firmware, and ordering uses the firmware string.
 */
#region using etc.
using System;
using System.Collections.Generic;
using System.Xml;
using melleria.protocol.Lecom;
using Lecom = melleria.protocol.Lecom.LecomStandard;
#endregion


namespace melleria.Os32PlugIns.UnitInfo
{
    #region class UnitInfosBase : IEquatable<UnitInfosBase>, IComparable, ICloneable
    /// <summary>
    /// IEquatable is met by comparing unit family and firmware entries, IComparable by ordering the
    /// firmware strings, and ICloneable by a shallow member copy.
    /// </summary>
    public class UnitInfosBase : IEquatable<UnitInfosBase>, IComparable, ICloneable
    {
        #region Data
        /// <summary>
        /// Each code object's Value is the key of its entry in _Children, so these objects link the
        /// typed properties, lock methods and XML routines to the entries created in InitData.
        /// </summary>
        private Lecom.Code _CodeSafety = new Lecom.Code("94");                    // Code 94
        private Lecom.Code _CodeDatum = new Lecom.Code("95");                     // Code 95
        private Lecom.Code _CodeAutor = new Lecom.Code("96");                     // Code 96
        private Lecom.Code _CodeKunde = new Lecom.Code("97");                     // Code 97
        private Lecom.Code _CodeStandardVersion = new Lecom.Code("98");           // Code 98
        private Lecom.Code _CodeSoftwareVersion = new Lecom.Code("99");           // Code 99
        private Lecom.Code _CodeCoprocessorVersion = new Lecom.Code("9/");        // Code 9/
        private Lecom.Code _CodeAssemblyOption = new Lecom.Code(":0");            // Code :0
        private Lecom.Code _CodeKundenId = new Lecom.Code("~1");                  // Code ~1
        private Lecom.Code _CodeSerialNumber = new Lecom.Code("~2");              // Code ~2
        private Lecom.Code _HW_Option = new Lecom.Code("~4");                     // Code ~4
        private Lecom.Code _HW_Type = new Lecom.Code("~5");                       // Code ~5

        /// <summary>
        /// Serial number parts and checksum codes are entries like the others; InitData gives the
        /// serial parts an integer comparator and the checksum entries a hex comparator.
        /// </summary>
        private Lecom.Code _CodeSerialNumber1 = new Lecom.Code("22");             // Code 22
        private Lecom.Code _CodeSerialNumber2 = new Lecom.Code("23");             // Code 23
        private Lecom.Code _CodeCheckSumLow = new Lecom.Code("2e");               // Code 2e
        private Lecom.Code _CodeCheckSumHigh = new Lecom.Code("2g");              // Code 2g

        /// <summary>
        /// Created in InitData with sixteen entries. The code-based properties index it directly
        /// and would throw KeyNotFoundException for an absent key, while the indexer returns null
        /// instead.
        /// </summary>
        private Dictionary<string, UnitInfoBase> _Children;
        /// <summary>
        /// Decides in IsSafetyUnit whether the value stored under the safety code marks a safety
        /// unit.
        /// </summary>
        private IsSafetyFirmware _SafetyComparator = new IsSafetyFirmware();
        /// <summary>
        /// Supplies the default customer and turns customer data into the text that GetCTexte
        /// returns.
        /// </summary>
        private CTexte _CTexte = new CTexte();
        /// <summary>
        /// Used by GetCTexte to tell whether the unit is a touch matrix and to map hardware type
        /// and option numbers to text.
        /// </summary>
        private TMParser _TMParser = new TMParser();
        #endregion


        #region public Properties
        #region public string Name
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                _Name = value;
            }
        }
        /// <summary>
        /// Every constructor overwrites this through InitData; the parameterless one uses the
        /// runtime type name, so a subclass gets its own class name.
        /// </summary>
        private string _Name = "UnitInfosBase";
        #endregion


        #region public object Parent
        public object Parent
        {
            get
            {
                return _Parent;
            }
            set
            {
                _Parent = value;
            }
        }
        private object _Parent = null;
        #endregion


        #region CompanyId
        public string CompanyId
        {
            get
            {
                return _CompanyId;
            }
            set
            {
                _CompanyId = value;
            }
        }
        private string _CompanyId = "00";
        #endregion


        #region public CodeStandardVersion
        /// <summary>
        /// Liefert der UnitInfoBasis Klasse exklusiv die StandardVersion aus.
        /// </summary>
        public string CodeStandardVersion
        {
            get
            {
                // Returns the Value of the code object built from 98, which is the dictionary key,
                // not the unit text stored in that entry; UnitFamilyName returns the stored text.
                return _CodeStandardVersion.Value;
            }
        }
        #endregion


        #region public CodeSoftwareVersion
        /// <summary>
        /// Liefert der UnitInfoBasis Klasse exklusiv die Version der installierten Firmware aus.
        /// </summary>
        public string CodeSoftwareVersion
        {
            get
            {
                // Returns the Value of the code object built from 99, which is the dictionary key,
                // not the firmware stored in that entry; FirmwareVersion returns the stored text.
                return _CodeSoftwareVersion.Value;
            }
        }
        #endregion


        #region public UnitFamilyName
        public string UnitFamilyName
        {
            get
            {
                UnitInfoBase UnitFamilieName;
                // Reads the whole value stored under code 98; Unit returns the same value cut to
                // five characters.
                UnitFamilieName = _Children[_CodeStandardVersion.Value];
                return UnitFamilieName.Value;
            }
        }
        #endregion


        #region public CustomerFamilyName
        public string CustomerFamilyName
        {
            get
            {
                // GetCTexte yields the customer-specific text; when it is empty, the raw unit
                // value under code 98 is returned instead, so a unit without customer text still
                // has a name.
                string StandardVersion = GetCTexte();
                if (StandardVersion.Length > 0)
                {
                    return StandardVersion;
                }
                else
                {
                    UnitInfoBase UnitInfo = _Children[_CodeStandardVersion.Value];
                    return UnitInfo.Value;
                }
            }
        }
        #endregion


        #region public FirmwareVersion
        public string FirmwareVersion
        {
            get
            {
                UnitInfoBase FirmwareVersion;
                // Equals and CompareTo(object) both read the other instance's firmware through
                // this property.
                FirmwareVersion = _Children[_CodeSoftwareVersion.Value];
                return FirmwareVersion.Value;
            }
        }
        #endregion


        #region IsEmpty
        /// <summary>
        /// Prüft, ob eines der Items in der Liste leer ist.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                // The result becomes true as soon as any entry other than the one currently named
                // Coprocessor reports empty. The match is by Name, which DataTransfer can
                // overwrite, not by code; with no entries the result stays false.
                bool ReturnValue = false;
                foreach (UnitInfoBase UnitInfo in _Children.Values)
                {
                    if (UnitInfo.Name != "Coprocessor")                                      // Keinen Coprocessor auswerten.
                    {
                        ReturnValue |= UnitInfo.IsEmpty;
                    }
                }
                return ReturnValue;
            }
        }
        #endregion


        #region IsStandardUnitInfo
        #region public Unit
        /// <summary>
        /// Liefert das zur Verfügung stehende Unit zurück.
        /// </summary>
        public string Unit
        {
            get
            {
                // Aktuelles Standard Unit ermitteln
                string Unit = _Children[_CodeStandardVersion.Value].Value;

                // Only the first five characters identify the unit, e.g. DS250-02 gives DS250;
                // shorter values are returned whole.
                if (Unit.Length > 5)
                {
                    Unit = Unit.Remove(5);
                }
                return Unit;
            }
        }
        #endregion
        #endregion


        #region IsSafetyUnit
        /// <summary>
        /// Prüft ob das verbundene Device ein SafetyDevice ist
        /// </summary>
        public bool IsSafetyUnit
        {
            get
            {
                // The stored safety value is passed to IsSafetyFirmware.Equals, which decides what
                // counts as a safety unit.
                UnitInfoBase CodeSafety = _Children[_CodeSafety.Value];
                return _SafetyComparator.Equals(CodeSafety.Value);
            }
        }
        #endregion


        #region public AssemblyOption
        /// <summary>
        /// Liefert die AssemblyOption.
        /// </summary>
        public string AssemblyOption
        {
            get
            {
                UnitInfoBase AssemblyOption = _Children[_CodeAssemblyOption.Value];
                return AssemblyOption.Value;
            }
        }
        #endregion
        #endregion


        #region private string GetCTexte()
        /// <summary>
        /// Builds the customer text from the customer id, unit and firmware values plus either the
        /// hardware option (touch matrix) or the assembly option, and lets CTexte format it. Four
        /// entries are read up front, so all four codes must be keys.
        /// </summary>
        private string GetCTexte()
        {
            string CTexte = "";

            UnitInfoBase KundenId = _Children[_CodeKundenId.Value];
            UnitInfoBase StandardVersion = _Children[_CodeStandardVersion.Value];
            UnitInfoBase SoftwareVersion = _Children[_CodeSoftwareVersion.Value];
            UnitInfoBase AssemblyOption = _Children[_CodeAssemblyOption.Value];

            string CustomerId = "";
            // A customer id stored on the device wins; otherwise CTexte's default customer id is
            // used, and when there is no default customer the id 00.
            if (KundenId.Value.Length > 0)
            {
                CustomerId = KundenId.Value;
            }
            else
            {
                if ( _CTexte.Customers.DefaultCustomer == null )
                {
                    CustomerId = "00";
                }
                else
                {
                    CustomerId = _CTexte.Customers.DefaultCustomer.Id;
                }
            }

            string Name = "";
            // Same five-character cut as Unit, so the touch matrix check sees DS250 for a value of
            // DS250-02.
            if (StandardVersion.Value.Length > 5)
            {
                Name = StandardVersion.Value.Remove(5);
            }
            else
            {
                Name = StandardVersion.Value;
            }


            // Auswertung des Touch Passwortes
            if (_TMParser.CheckTouchMatrix(Name))
            {
                #region  Touch Matrix
                // Das ist eine TouchMatrix, hier muss das Passwort generiert werden
                // Es enthält unter anderem die Optionen der Hardware, liegt aber direkt in den 
                // entsprechenden Codes und nicht in dem AssemblyCode.
                UnitInfoBase CodeHW_Option = _Children[_HW_Type.Value];
                // The local names are crossed against the fields: CodeHW_Option holds the ~5 entry
                // and CodeHW_Type the ~4 entry. After parsing, HW_Type comes from ~5 and HW_Option
                // from ~4, which matches the field names.
                UnitInfoBase CodeHW_Type = _Children[_HW_Option.Value];

                int HW_Type = 0;
                // TryParse leaves 0 when the value is empty or not an integer, so a missing
                // hardware code maps to type or option 0.
                Int32.TryParse(CodeHW_Option.Value, out HW_Type);

                int HW_Option = 0;
                Int32.TryParse(CodeHW_Type.Value, out HW_Option);

                string HW_Passwordstring = _TMParser.GetHWOption(HW_Option);
                // When the option maps to text, CTexte, still empty at this point, becomes " -
                // Option: " followed by that text and goes into the CustomerData; otherwise the
                // CustomerData gets an empty text.
                if (!string.IsNullOrEmpty(HW_Passwordstring))
                {
                    CTexte = CTexte + " - Option: " + _TMParser.GetHWOption(HW_Option);
                }
                // For a touch matrix the hardware option string takes the place of the assembly
                // option in UnitData, and the wrapping TMCustomerData adds the hardware type text.
                CustomerData MainCustomerList = new CustomerData(CustomerId, CTexte, new UnitData(StandardVersion.Value, SoftwareVersion.Value, HW_Passwordstring));
                TMCustomerData TouchCustomerList = new TMCustomerData(_TMParser.GetHWType(HW_Type), HW_Passwordstring, MainCustomerList);

                // The local is replaced by CTexte's formatted text for the whole touch record, and
                // that text is what the method returns.
                CTexte = _CTexte.ToString(TouchCustomerList);
                #endregion
            }
            else
            {
                // Standard Einheit
                CustomerData CustomerList = new CustomerData(CustomerId, "", new UnitData(StandardVersion.Value, SoftwareVersion.Value, AssemblyOption.Value));

                CTexte = _CTexte.ToString(CustomerList);
            }


            // An empty result makes CustomerFamilyName fall back to the raw unit value.
            return CTexte;
        }
        #endregion


        #region public Dictionary<string, UnitInfoBase> Children
        public Dictionary<string, UnitInfoBase> Children
        {
            get
            {
                // Returns the live dictionary, so callers can change its entries and keys
                // directly.
                return _Children;
            }
        }
        #endregion


        #region public UnitInfoBase this[string Key]
        public UnitInfoBase this[string Key]
        {
            get
            {
                // Lookup that does not throw: a missing dictionary, a null or empty key or an
                // unknown code all give null.
                if (_Children == null)
                {
                    return null;
                }
                else
                {
                    if (String.IsNullOrEmpty(Key))
                    {
                        return null;
                    }
                    else
                    {
                        if (!_Children.ContainsKey(Key))
                        {
                            return null;
                        }
                        return _Children[Key];
                    }
                }
            }
        }
        #endregion


        #region Constructor
        #region public UnitInfosBase()
        /// <summary>
        /// Every constructor goes through InitData, which builds a new dictionary, so instances
        /// share entries only through Clone.
        /// </summary>
        public UnitInfosBase()
        {
            InitData(GetType().Name, null);
        }
        #endregion


        #region public UnitInfosBase(string Name)
        public UnitInfosBase(string Name)
        {
            InitData(Name, null);
        }
        #endregion


        #region public UnitInfosBase(string Name, object Parent)
        public UnitInfosBase(string Name, object Parent)
        {
            InitData(Name, Parent);
        }
        #endregion
        #endregion


        #region private void InitData(string Name, object Parent)
        /// <summary>
        /// Fills the dictionary with sixteen entries in a fixed order. _Children.Count is read
        /// before each Add, so the entries receive the counts 0 to 15 in that order. Each entry
        /// gets a comparator for its kind of data: unit family, firmware, integer, hex or plain
        /// equality.
        /// </summary>
        private void InitData(string Name, object Parent)
        {
            _Name = Name;
            _Parent = Parent;
            _Children = new Dictionary<string, UnitInfoBase>();
            // Dictionary.Add throws on a duplicate key, so every code used here must be distinct.
            _Children.Add(_CodeSafety.Value, new UnitInfoBase(this, "IsSafety", "Safety Unit", _CodeSafety, new IsEqualityStandard(), _Children.Count, false));
            _Children.Add(_CodeDatum.Value, new UnitInfoBase(this, "Datum", "Datum", _CodeDatum, new IsEqualityStandard(), _Children.Count, false));
            _Children.Add(_CodeAutor.Value, new UnitInfoBase(this, "Autor", "Autor", _CodeAutor, new IsEqualityStandard(), _Children.Count, false));
            _Children.Add(_CodeKunde.Value, new UnitInfoBase(this, "Kunde", "Kunde", _CodeKunde, new IsEqualityStandard(), _Children.Count, false));
            _Children.Add(_CodeStandardVersion.Value, new UnitInfoBase(this, "Unit", "Unit", _CodeStandardVersion, new IsEqualityUnitFamily(), _Children.Count, false));
            _Children.Add(_CodeSoftwareVersion.Value, new UnitInfoBase(this, "Firmware", "Firmware", _CodeSoftwareVersion, new IsEqualityFirmware(), _Children.Count, false));
            _Children.Add(_CodeCoprocessorVersion.Value, new UnitInfoBase(this, "Coprocessor", "Coprocessor", _CodeCoprocessorVersion, new IsEqualityStandard(), _Children.Count, false));
            _Children.Add(_CodeAssemblyOption.Value, new UnitInfoBase(this, "AssemblyOption", "Assembly Option", _CodeAssemblyOption, new IsEqualityInteger(), _Children.Count, false));
            _Children.Add(_CodeSerialNumber.Value, new UnitInfoBase(this, "Seriennummer", "Serial Number", _CodeSerialNumber, new IsEqualityInteger(), _Children.Count, false));
            _Children.Add(_CodeKundenId.Value, new UnitInfoBase(this, "Customer Id", "Customer Id", _CodeKundenId, new IsEqualityInteger(), _Children.Count, false));
            _Children.Add(_CodeSerialNumber1.Value, new UnitInfoBase(this, "Seriennummer 1", "Serial Number 1", _CodeSerialNumber1, new IsEqualityInteger(), _Children.Count, false));
            _Children.Add(_CodeSerialNumber2.Value, new UnitInfoBase(this, "Seriennummer 2", "Serial Number 2", _CodeSerialNumber2, new IsEqualityInteger(), _Children.Count, false));
            _Children.Add(_HW_Type.Value, new UnitInfoBase(this, "HW Typ", "HW Typ", _HW_Type, new IsEqualityInteger(), _Children.Count, false));
            _Children.Add(_HW_Option.Value, new UnitInfoBase(this, "HW Option", "HW Option", _HW_Option, new IsEqualityInteger(), _Children.Count, false));
            _Children.Add(_CodeCheckSumLow.Value, new UnitInfoBase(this, "CheckSum Low", "CheckSum Low", _CodeCheckSumLow, new IsEqualityHex(), _Children.Count, false));
            _Children.Add(_CodeCheckSumHigh.Value, new UnitInfoBase(this, "CheckSum High", "CheckSum High", _CodeCheckSumHigh, new IsEqualityHex(), _Children.Count, false));
        }
        #endregion


        //----------------------------------------------------------------------
        #region public void Clear()
        /// <summary>
        /// Löscht alle Werte.
        /// </summary>
        public void Clear()
        {
            // Delegates to each entry's Clear; the dictionary keeps all its keys, so the
            // code-based properties still work after clearing.
            foreach (UnitInfoBase UnitInfo in _Children.Values)
            {
                UnitInfo.Clear();
            }
        }
        #endregion


        #region public string GetCvsFormat(string Delimeter)
        /// <summary>
        /// Parst das UnitInfo Object in einen CVS formatierten String.
        /// </summary>
        /// <param name="Delimeter">Das zu verwendende Trennzeichen.</param>
        public string GetCvsFormat(string Delimeter)
        {
            string ConfigurationUnitInfo = string.Empty;
            string CharSeperator = ";";
            // An empty delimiter falls back to a semicolon.
            if (Delimeter.Length > 0)
            {
                CharSeperator = Delimeter;
            }

            // Output is a header line UnitInfo, then each entry's CSV text in dictionary order,
            // then one more line break.
            ConfigurationUnitInfo += "UnitInfo" + "\n";
            foreach (UnitInfoBase UnitInfo in _Children.Values)
            {
                ConfigurationUnitInfo += UnitInfo.GetCvsFormat(CharSeperator);
            }
            ConfigurationUnitInfo += "\n";
            return ConfigurationUnitInfo;
        }
        #endregion


        #region public bool DataTransfer(UnitInfoBase NewData)
        /// <summary>
        /// Kopiert einen in die enstprechenden Values.
        /// Alle nicht vorhanden Werte werden verworfen.
        /// </summary>
        /// <param name="NewData">UnitInfoBase</param>
        /// <returns>bool</returns>
        public bool DataTransfer(UnitInfoBase NewData)
        {
            // Returns false for null data or for a code that is not already a key; no entry is
            // ever added, so unknown codes are dropped.
            if (NewData == null)
            {
                return false;
            }

            string KeyCode = NewData.Code.Value;
            if (!_Children.ContainsKey(KeyCode))
            {
                return false;
            }

            UnitInfoBase DestinationList = _Children[KeyCode];
            // Name, text, value, id and lock flag are all taken over, so renaming here changes
            // which entry IsEmpty treats as the coprocessor.
            DestinationList.Name = NewData.Name;
            DestinationList.Text = NewData.Text;
            DestinationList.Value = NewData.Value;
            DestinationList.Id = NewData.Id;
            DestinationList.IsLocked = NewData.IsLocked;

            return true;
        }
        #endregion


        #region private void LockDS250()
        /// <summary>
        /// Lock methods run at the end of LoadXml and override the unlock that AddUnitInfoListEntry
        /// gives each loaded entry. For DS250 the assembly option, serial parts, customer id and
        /// both checksums are unlocked, so GetXml writes them, while coprocessor, serial number and
        /// hardware codes are locked.
        /// </summary>
        private void LockDS250()
        {
            _Children[_CodeAssemblyOption.Value].IsLocked = false;
            _Children[_CodeSerialNumber1.Value].IsLocked = false;
            _Children[_CodeSerialNumber2.Value].IsLocked = false;
            _Children[_CodeKundenId.Value].IsLocked = false;
            _Children[_CodeCheckSumLow.Value].IsLocked = false;
            _Children[_CodeCheckSumHigh.Value].IsLocked = false;

            _Children[_CodeCoprocessorVersion.Value].IsLocked = true;
            _Children[_CodeSerialNumber.Value].IsLocked = true;
            _Children[_HW_Type.Value].IsLocked = true;
            _Children[_HW_Option.Value].IsLocked = true;
        }
        #endregion


        #region private void LockDS230()
        /// <summary>
        /// DS230 unlocks the same group as DS250 except the checksum entries, whose flags stay as
        /// loading left them.
        /// </summary>
        private void LockDS230()
        {
            _Children[_CodeAssemblyOption.Value].IsLocked = false;
            _Children[_CodeSerialNumber1.Value].IsLocked = false;
            _Children[_CodeSerialNumber2.Value].IsLocked = false;
            _Children[_CodeKundenId.Value].IsLocked = false;
            _Children[_CodeAssemblyOption.Value].IsLocked = false;

            _Children[_CodeCoprocessorVersion.Value].IsLocked = true;
            _Children[_CodeSerialNumber.Value].IsLocked = true;
            _Children[_HW_Type.Value].IsLocked = true;
            _Children[_HW_Option.Value].IsLocked = true;
        }
        #endregion


        #region private void LockAX350()
        /// <summary>
        /// Used for AX350, DX350 and IX350: the customer id, serial number and hardware type and
        /// option are unlocked, and the assembly option, serial parts and coprocessor are locked.
        /// </summary>
        private void LockAX350()
        {
            _Children[_CodeAssemblyOption.Value].IsLocked = true;
            _Children[_CodeSerialNumber1.Value].IsLocked = true;
            _Children[_CodeSerialNumber2.Value].IsLocked = true;
            _Children[_CodeCoprocessorVersion.Value].IsLocked = true;

            _Children[_CodeKundenId.Value].IsLocked = false;
            _Children[_CodeSerialNumber.Value].IsLocked = false;
            _Children[_HW_Type.Value].IsLocked = false;
            _Children[_HW_Option.Value].IsLocked = false;
        }
        #endregion


        #region private void LockStandard()
        /// <summary>
        /// Any other unit: only the coprocessor is unlocked, and the assembly option, customer id,
        /// all serial codes and both hardware codes are locked. Entries not named here, such as
        /// date or checksums, keep the flag set while loading.
        /// </summary>
        private void LockStandard()
        {
            _Children[_CodeCoprocessorVersion.Value].IsLocked = false;

            _Children[_CodeAssemblyOption.Value].IsLocked = true;
            _Children[_CodeKundenId.Value].IsLocked = true;
            _Children[_CodeSerialNumber1.Value].IsLocked = true;
            _Children[_CodeSerialNumber2.Value].IsLocked = true;
            _Children[_CodeSerialNumber.Value].IsLocked = true;
            _Children[_HW_Type.Value].IsLocked = true;
            _Children[_HW_Option.Value].IsLocked = true;
        }
        #endregion


        #region LoadXml
        /// <summary>
        /// Parst ein XmlObject in das UnitInfo Object.
        /// Evtl. schon vorhandene Knoten werden geändert.
        /// </summary>
        /// <param name="XmlRoot">Das einzulesende Xml Object.</param>
        public bool LoadXml(XmlNode XmlRoot)
        {
            // Null returns false before anything is cleared.
            if (XmlRoot == null)
            {
                return false;
            }

            // Values are cleared first, so entries missing from the XML end up empty instead of
            // keeping old data.
            Clear();

            UnitInfoBase CodeStandardVersion;

            // Only direct children named UnitInfoItem are read; any other node is ignored.
            foreach (XmlNode ChildNode in XmlRoot.ChildNodes)
            {
                switch (ChildNode.Name)
                {
                case "UnitInfoItem":
                    AddUnitInfoListEntry(ChildNode);
                    break;
                }
            }

            CodeStandardVersion = _Children[_CodeStandardVersion.Value];

            // Namen parsen und geeignete Flags in der UnitInfo setzen
            string UnitName = CodeStandardVersion.Value;
            // Example: a stored value ds250abc is cut to ds250, and ToUpper makes it match DS250,
            // so the match ignores case. Any value that matches no case, including one shorter
            // than five characters, gets LockStandard.
            if (UnitName.Length > 5)
            {
                UnitName = UnitName.Remove(5);
            }
            switch (UnitName.ToUpper())
            {
                case "DS230":
                    LockDS230();
                    break;
                case "DS250":
                    LockDS250();
                    break;
                case "AX350":
                    LockAX350();
                    break;
                // DX350 and IX350 share the AX350 lock set.
                case "DX350":
                    LockAX350();
                    break;
                case "IX350":
                    LockAX350();
                    break;
                default:
                    LockStandard();
                    break;
            }

            // True only means the root was read, not that any item matched an entry.
            return true;
        }

        /// <summary>
        /// Reads one UnitInfoItem; for repeated Name, Value or Code children the last one wins, and
        /// other child elements are ignored.
        /// </summary>
        private void AddUnitInfoListEntry(XmlNode XmlRoot)
        {
            string Name = string.Empty;
            string Value = string.Empty;
            string Code = string.Empty;

            foreach (XmlNode ChildNode in XmlRoot.ChildNodes)
            {
                switch (ChildNode.Name)
                {
                    case "Name":
                        Name = ChildNode.InnerText;
                        break;

                    case "Value":
                        Value = ChildNode.InnerText;
                        break;

                    case "Code":
                        Code = ChildNode.InnerText;
                        break;
                }
            }

            // All three must be non-empty and the code must already be a key. Name is only
            // checked, not stored, and an item with an empty value leaves its entry as Clear left
            // it.
            if (Name != string.Empty && Value != string.Empty && Code != string.Empty)
            {
                if (_Children.ContainsKey(Code))
                {
                    UnitInfoBase List = _Children[Code];
                    List.Update(Value);
                    // Unlocked here, but the lock step in LoadXml that runs afterwards can lock it
                    // again.
                    List.IsLocked = false;
                }
            }
        }
        #endregion


        #region GetXml
        /// <summary>
        /// Legt ein XmlNode für das UnitInfos Object an.
        /// </summary>
        /// <param name="XmlDoc">Für das Xml Object gültiges XmlDocument.</param>
        /// <returns>Das erzeugte Xml Nodeset.</returns>
        public XmlNode GetXml(XmlDocument XmlDoc)
        {
            // Null returns null.
            if (XmlDoc == null)
            {
                return null;
            }

            // The element is created by XmlDoc but not attached; the caller has to append the
            // returned node.
            XmlNode List = XmlDoc.CreateElement("UnitInfoList");;

            // Locked entries and the entry with code 97 are left out, and child nodes that come
            // back null are skipped too.
            foreach (UnitInfoBase UnitInfo in _Children.Values)
            {
                // Nur unlocked Items
                if (UnitInfo.IsLocked)
                {
                    continue;
                }

                // Keine Customer Id
                if (UnitInfo.Code.Value == "97")
                {
                    continue;
                }

                XmlNode NodeInfo = UnitInfo.GetXml(XmlDoc);
                if (NodeInfo != null)
                {
                    List.AppendChild(NodeInfo);
                }
            }

            return List;
        }

        /// <summary>
        /// Legt ein XmlNode für das UnitInfos Object an.
        /// </summary>
        /// <param name="XmlDoc">Für das Xml Object gültiges XmlDocument.</param>
        /// <param name="ErrorLogging">Partielle Fehlererkennung im Kommunikator zu Unterstützung.</param>
        /// <returns>Das erzeugte Xml Nodeset.</returns>
        public XmlNode GetXml(XmlDocument XmlDoc, bool ErrorLogging)
        {
            if (XmlDoc == null)
            {
                return null;
            }

            // Without error logging this gives the same result as GetXml(XmlDoc).
            if (ErrorLogging == false)
            {
                return GetXml(XmlDoc);
            }


            // With error logging the root is named UnitInfos instead of UnitInfoList and locked
            // entries are included; only the code 97 entry is still skipped, and each entry is
            // asked for its error-logging form.
            XmlNode List = XmlDoc.CreateElement("UnitInfos"); ;

            foreach (UnitInfoBase UnitInfo in _Children.Values)
            {
                // Keine Customer Id
                if (UnitInfo.Code.Value == "97")
                {
                    continue;
                }

                XmlNode NodeInfo = UnitInfo.GetXml(XmlDoc, ErrorLogging);
                if (NodeInfo != null)
                {
                    List.AppendChild(NodeInfo);
                }
            }

            return List;
        }
        #endregion


        #region ICloneable ....
        /// <summary>
        /// MemberwiseClone is shallow: the clone shares the same _Children dictionary and its
        /// entries, so changing a value through one changes it for the other.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
        #endregion


        #region IEquatable ....
        /// <summary>
        /// A UnitInfos argument passes a clone of itself back through this method; any other type
        /// is unequal.
        /// </summary>
        public override bool Equals(object other)
        {
            if (other is UnitInfosBase)
            {
                return this.Equals((UnitInfosBase)other);
            }
            else if (other is UnitInfos)
            {
                return this.Equals(((UnitInfos)other).Clone());
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Null is unequal. Otherwise the unit entry is compared with the other's unit family name
        /// and the firmware entry with the other's firmware version, using the comparators given to
        /// those entries in InitData.
        /// </summary>
        public bool Equals(UnitInfosBase other)
        {
            if (other == null)
            {
                return false;
            }

            UnitInfoBase StandardVersion = _Children[_CodeStandardVersion.Value];
            UnitInfoBase SoftwareVersion = _Children[_CodeSoftwareVersion.Value];
            
            if (!StandardVersion.Equals(other.UnitFamilyName))
            {
                return false;
            }
            if (!SoftwareVersion.Equals(other.FirmwareVersion))
            {
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// Returns the reference-based hash from object, not one derived from the compared values.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion


        #region IComparable ....
        /// <summary>
        /// Orders this firmware against a version string. Null or empty input gives 1, and an empty
        /// own firmware gives -1. Otherwise the input is uppercased and cut to eight characters
        /// before a culture-sensitive string comparison, e.g. 1.02.003ab becomes 1.02.003AB and
        /// then 1.02.003; the own value is used as stored.
        /// </summary>
        public virtual int CompareTo(string others)
        {
            if (string.IsNullOrEmpty(others))
            {
                return 1;
            }

            UnitInfoBase FirmwareVersion = _Children[_CodeSoftwareVersion.Value];
            if (string.IsNullOrEmpty(FirmwareVersion.Value))
            {
                return -1;
            }

            string CheckVersion = others.ToUpper();
            if (CheckVersion.Length > 8)
            {
                CheckVersion = CheckVersion.Remove(8);
            }
            return FirmwareVersion.Value.CompareTo(CheckVersion);
        }

        /// <summary>
        /// Null gives 1, and an object whose runtime type has a different simple name gives
        /// Int32.MaxValue, so types are matched by Name only. Otherwise the other's firmware goes
        /// through CompareTo(string), including its uppercase and eight-character cut.
        /// </summary>
        public virtual int CompareTo(object others)
        {
            if (others == null)
            {
                return 1;
            }

            if (others.GetType().Name != GetType().Name)
            {
                return Int32.MaxValue;
            }

            UnitInfosBase Version = (UnitInfosBase)others;
            return CompareTo(Version.FirmwareVersion);
        }
        #endregion

        //----------------------------------------------------------------------


        #region private string IntStringToHexString(string Source)
        private string IntStringToHexString(string Source)
        {
            // Returns the input unchanged unless it parses as an Int32, which is then written as
            // eight uppercase hex digits, e.g. 255 becomes 000000FF and -1 becomes FFFFFFFF.
            string ReturnValue = Source;

            int Value;
            if (Int32.TryParse(Source, out Value))
            {
                ReturnValue = Value.ToString("X8");
            }
            return ReturnValue;
        }
        #endregion
    }
    #endregion
}
