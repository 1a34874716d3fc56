using melleria.protocol.Lecom;
using melleria.PlugIn;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using melleria.Os32PlugIns.Wrapper;

/// <summary>
/// Holds all data about the (Slave) unit 
/// Inherited from IEquatable
/// </summary>
namespace melleria.Os32PlugIns.UnitInfo
{
    /// <summary>
    /// Holds all data about the (Slave) unit 
    /// </summary>
    public class UnitInfos : IComparable, ICloneable, IEquatable<UnitInfos>
    {

        #region General Member
 
        /// <summary>
        /// Name of the object (Will be fixed during generation)
        /// </summary>
        private string _Name;

        /// <summary>
        /// Holds the reference to the parent module 
        /// </summary>
        private Os32UnitInfoPlugin _Parent;

        /// <summary>
        /// State of the information (Full/Part/..)
        /// </summary>
        private eChildState _State;

        /// <summary>
        /// Unit model
        /// </summary>
        private string _Unit;

        /// <summary>
        /// _UnitFamily field
        /// </summary>
        private UnitFamily _UnitFamily;

        /// <summary>
        /// Holds the reference to the current file or null
        /// </summary>
        private Os32FileWrapper _FileWrapper;

        #endregion

        #region Child Members

        /// <summary>
        /// Child object -> collection every register we need to load from slave unit
        /// </summary>
        private Dictionary<string, UnitInfo> _Children;

        #endregion

        #region Code
 
        /// <summary>
        /// Code for Safety identification
        /// </summary>
        private LecomStandard.Code _CodeSafety = new LecomStandard.Code("94");

        /// <summary>
        /// Code for date of last information update
        /// </summary>
        private LecomStandard.Code _CodeDatum = new LecomStandard.Code("95");
       
        /// <summary>
        /// Code for last information update user
        /// </summary>
        private LecomStandard.Code _CodeAutor = new LecomStandard.Code("96");
        
        /// <summary>
        /// Code for last information update ?
        /// </summary>
        private LecomStandard.Code _CodeKunde = new LecomStandard.Code("97");

        /// <summary>
        /// Code for Unit model (standard)
        /// </summary>
        private LecomStandard.Code _CodeStandardVersion = new LecomStandard.Code("98");

        /// <summary>
        /// Code for current (active) firmware
        /// </summary>
        private LecomStandard.Code _CodeSoftwareVersion = new LecomStandard.Code("99");

        /// <summary>
        /// Code for current (active) (co) firmware
        /// </summary>
        private LecomStandard.Code _CodeCoprocessorVersion = new LecomStandard.Code("9/");

        /// <summary>
        /// Code for mask information from assembly option
        /// </summary>
        private LecomStandard.Code _CodeAssemblyOption = new LecomStandard.Code(":0");

        /// <summary>
        /// Code for protocol/baudrate switch
        /// </summary>
        private LecomStandard.Code _CodeInitBaudRatenUmstellung = new LecomStandard.Code("9~");

        /// <summary>
        /// Code for customer (assembly option) identification
        /// </summary>
        private LecomStandard.Code _CodeKundenId = new LecomStandard.Code("~1");

        /// <summary>
        /// Code for unit serial number (standard)
        /// </summary>
        private LecomStandard.Code _CodeSerialNumber = new LecomStandard.Code("~2");

        /// <summary>
        /// Code for OS32 hardware id information
        /// </summary>
        private LecomStandard.Code _HW_Option = new LecomStandard.Code("~4");

        /// <summary>
        /// Code for OS32 hardware id information
        /// </summary>
        private LecomStandard.Code _HW_Type = new LecomStandard.Code("~5");

        /// <summary>
        /// Code for TME serial number 1
        /// </summary>
        private LecomStandard.Code _CodeSerialNumber1 = new LecomStandard.Code("22");

        /// <summary>
        /// Code for TME serial number 2
        /// </summary>
        private LecomStandard.Code _CodeSerialNumber2 = new LecomStandard.Code("23");

        /// <summary>
        /// Code for CheckSum low 
        /// </summary>
        private LecomStandard.Code _CodeCheckSumLow = new LecomStandard.Code("2e");

        /// <summary>
        /// Code for CheckSum high
        /// </summary>
        private LecomStandard.Code _CodeCheckSumHigh = new LecomStandard.Code("2g");

        #endregion

        #region IsComparator

        /// <summary>
        /// If a unit have this firmware prefix we need some additional code to be accepted as full available
        /// Otherwise we treated the unit as partival data only
        /// </summary>
        private IsSafetyFirmware _SafetyComparator = new IsSafetyFirmware();

        #endregion

        private bool _IsFastInitialization = false;

        /// <summary>
        /// FieldName for Property --> HasCoProcessor
        /// </summary>
        private bool _HasCoProcessor = false;

        #region Properties


        /// <summary>
        /// Name of the object (Will be fixed after generation)
        /// </summary>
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
        /// Parent object
        /// </summary>
        public Os32UnitInfoPlugin Parent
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

        /// <summary>
        /// State of the information (Full/Part/..)
        /// </summary>
        public eChildState State
        {
            get
            {
                return _State;
            }
        }

        /// <summary>
        ///  Indicator switch baudrate / protocol change
        /// </summary>
        public bool IsFastInitialization
        {
            get
            {
                return _IsFastInitialization;
            }
        }

        #endregion

        #region Functions

        /// <summary>
        /// Read the full data for the unit 
        /// </summary>
        /// <returns>TRUE - read full info / FALSE - could not read necessary infos</returns>
        public bool Init()
        {
            // State stays init while reading. Every early return below sets it to none, and only a
            // complete pass through all unlocked entries sets it to full.
            _State = eChildState.eState_init;

            // Both flags are reset because each call reads them fresh from the slave; otherwise
            // values from a previously connected unit would survive.
            _HasCoProcessor = false;
            _IsFastInitialization = false;

            // The standard version is read first and on its own because its value picks the unit
            // type, and the unit type decides which other entries are locked before the main loop
            // runs.
            UnitInfo lStandardVersion = _Children[_CodeStandardVersion.Value];

            // this information is necessary
            int lAnswer = lStandardVersion.Read();
            // Without the unit type no lock set can be chosen, so any read error here stops the
            // whole initialization with state none.
            if(lAnswer < 0)
            {
                _State = eChildState.eState_none;
                return false;
            }
            // reduce unit info to unit type (beginn18.04.2011)
            if(lStandardVersion.Value.Length > 5)
            {
                _Unit = lStandardVersion.Value.Remove(5);
            }
            else
            {
                _Unit = lStandardVersion.Value;
            }

            // Matching ignores case. DX350 and IX350 share the AX350 lock set, ZP210 shares the
            // ZU210 set, and every unknown type falls back to the standard set.
            switch (_Unit.ToUpper())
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
                case "DX350":
                    LockAX350();
                    break;
                case "IX350":
                    LockAX350();
                    break;
                case "ZU210":
                    LockZU210();
                    break;
                case "ZP210":
                    LockZU210();
                    break;
                default:
                    LockStandard();
                    break;
            }

            // Locked entries are skipped completely, so they keep whatever value they held before
            // this call. An early return leaves the entries read so far updated and the rest
            // untouched.
            foreach(UnitInfo item in _Children.Values)
            {
                if(!item.IsLocked)
                {
                    // Special handling for safety : only if safety is excisting otherwise we have to unlock the variant code
                    if(item.Code.Equals(_CodeSafety))
                    {
                        lAnswer = item.Read();
                        // A result of -3 is accepted here as "no safety entry"; any other negative
                        // result aborts the initialization.
                        if(lAnswer < 0 && lAnswer != -3)
                        {
                            item.Update("No");
                            _State = eChildState.eState_none;
                            return false;
                        }
                        
                        if(lAnswer == -3)
                        {
                            item.Update("No");
                        }
                        else
                        {
                            // The assembly option is read only when the safety value matches the
                            // safety firmware comparator. It is read at this point rather than in
                            // its own branch further down, so it is read even when it comes before
                            // the safety entry in the loop.
                            if(_SafetyComparator.Equals(item.Value))
                            {
                                item.Update(item.Value);
                                UnitInfo lAssemblyOption = _Children[_CodeAssemblyOption.Value];
                                lAnswer = lAssemblyOption.Read();
                                if(lAnswer < 0)
                                {
                                    _State = eChildState.eState_none;
                                    return false;
                                }
                            }
                            else
                            {
                                item.Update("No");
                            }
                        }
                    }
                    else if(item.Code.Equals(_CodeCoprocessorVersion)) // Special handling only to register that the unit has a coprocessor at all
                    {
                        lAnswer = item.Read();
                        // -3 is accepted as "no coprocessor" and clears the entry; any other
                        // negative result aborts.
                        if(lAnswer < 0 && lAnswer != -3)
                        {
                            _State = eChildState.eState_none;
                            return false;
                        }

                        if(lAnswer == -3)
                        {
                            item.Clear();
                        }
                        else
                        {
                            // If we have sucessfully read the co processor version we made a test on it's plausibility
                            string lCoProcessor = item.Value;
                            CharEnumerator lCoProcEnum = item.Value.GetEnumerator();
                            bool lCoProcessorIsValid = true;
                            // Each character must lie between '0' and 'z' in code order. That
                            // range also lets through upper case letters and signs such as ':' or
                            // '_'. An empty value passes the test, so an empty read still sets the
                            // coprocessor flag.
                            while (lCoProcEnum.MoveNext())
                            {
                                char lChar = lCoProcEnum.Current;
                                if((lChar < '0') || (lChar > 'z'))
                                {
                                    lCoProcessorIsValid = false;
                                    break;
                                }
                            }

                            // The flag is set only after the plausibility test passes; an
                            // implausible value is cleared and leaves the flag false.
                            if(lCoProcessorIsValid)
                            {
                                _HasCoProcessor = true;
                            }
                            else
                            {
                                // in case of unreadable or invalid code we have to clear the code data
                                item.Clear();
                            }
                        }
                       
                    }
                    else if(item.Code.Equals(_CodeAssemblyOption))
                    {

                    }
                    else if(item.Code.Equals(_CodeInitBaudRatenUmstellung))
                    {
                        // The result of this read never aborts initialization. Zero, negative
                        // results and non-numeric text all leave fast initialization off.
                        lAnswer = item.Read();
                        // init field for fast initialization is accepted to be empty

                        if(lAnswer > 0)
                        {
                            string lFastInit = item.Value;
                            Int32 lFast = 0;
                            if(Int32.TryParse(lFastInit, out lFast))
                            {
                                // Only the exact integer 1 turns fast initialization on; "2" or
                                // "01x" do not, while "01" parses to 1 and does.
                                if(lFast.Equals(1))
                                {
                                    _IsFastInitialization = true;
                                }
                            }
                        }
                    }
                    else if(item.Code.Equals(_CodeKundenId))
                    {
                        // -3 is accepted and stored as an empty value; any other read error
                        // aborts.
                        lAnswer = item.Read();
                        // customer id information is accepted to be empty
                        if(lAnswer < 0)
                        {
                            if(lAnswer == -3)
                            {
                                // Init as empty string
                                item.Clear();
                            }
                            else
                            {
                                _State = eChildState.eState_none;
                                return false;
                            }
                        }
                    }
                    else if(item.Code.Equals(_CodeSerialNumber))
                    {
                        // Same rule as the customer id: -3 gives an empty value, any other
                        // negative result aborts.
                        lAnswer = item.Read();
                        if(lAnswer < 0)
                        {
                            if(lAnswer == -3)
                            {
                                // Init as empty string
                                item.Clear();
                            }
                            else
                            {
                                _State = eChildState.eState_none;
                                return false;
                            }
                        }
                    }
                    else if(item.Code.Equals(_CodeSerialNumber1))
                    {
                        // Same rule: -3 gives an empty value, any other negative result aborts.
                        lAnswer = item.Read();
                        if(lAnswer < 0)
                        {
                            if(lAnswer == -3)
                            {
                                // Init as empty string
                                item.Clear();
                            }
                            else
                            {
                                _State = eChildState.eState_none;
                                return false;
                            }
                        }
                    }
                    else if(item.Code.Equals(_CodeSerialNumber2))
                    {
                        // Same rule: -3 gives an empty value, any other negative result aborts.
                        lAnswer = item.Read();
                        if(lAnswer < 0)
                        {
                            if(lAnswer == -3)
                            {
                                // Init as empty string
                                item.Clear();
                            }
                            else
                            {
                                _State = eChildState.eState_none;
                                return false;
                            }
                        }
                    }
                    else if(item.Code.Equals(_HW_Option))
                    {
                        // Same rule: -3 gives an empty value, any other negative result aborts.
                        lAnswer = item.Read();
                        if(lAnswer < 0)
                        {
                            if(lAnswer == -3)
                            {
                                // Init as empty string
                                item.Clear();
                            }
                            else
                            {
                                _State = eChildState.eState_none;
                                return false;
                            }
                        }
                    }
                    else if(item.Code.Equals(_HW_Type))
                    {
                        // Same rule: -3 gives an empty value, any other negative result aborts.
                        lAnswer = item.Read();
                        if(lAnswer < 0)
                        {
                            if(lAnswer == -3)
                            {
                                // Init as empty string
                                item.Clear();
                            }
                            else
                            {
                                _State = eChildState.eState_none;
                                return false;
                            }
                        }
                    }
                    else if(item.Code.Equals(_CodeStandardVersion))
                    {

                    }
                    else if(item.Code.Equals(_CodeCheckSumLow))
                    {
                        // Same rule: -3 gives an empty value, any other negative result aborts.
                        lAnswer = item.Read();
                        if(lAnswer < 0)
                        {
                            if(lAnswer == -3)
                            {
                                // Init as empty string
                                item.Clear();
                            }
                            else
                            {
                                _State = eChildState.eState_none;
                                return false;
                            }
                        }
                    }
                    else if(item.Code.Equals(_CodeCheckSumHigh))
                    {
                        // Same rule: -3 gives an empty value, any other negative result aborts.
                        lAnswer = item.Read();
                        if(lAnswer < 0)
                        {
                            if(lAnswer == -3)
                            {
                                // Init as empty string
                                item.Clear();
                            }
                            else
                            {
                                _State = eChildState.eState_none;
                                return false;
                            }
                        }
                    }
                    else
                    {
                        // Entries without a rule of their own (date, author, customer, firmware)
                        // have no tolerated error code; any negative result aborts.
                        lAnswer = item.Read();
                        if(lAnswer < 0)
                        {
                            _State = eChildState.eState_none;
                            return false;
                        }
                    }
                }
            }

            _State = eChildState.eState_full;
            return true;
        }

        /// <summary>
        /// Configure type specific read / lock status
        /// </summary>
        private void LockDS230()
        {
            // Sets only the entries listed here. Init Baud Rate is not touched, so it keeps its
            // lock state from construction or an earlier Init.
            _Children[_CodeAssemblyOption.Value].IsLocked = false;
            _Children[_CodeSerialNumber1.Value].IsLocked = false;
            _Children[_CodeSerialNumber2.Value].IsLocked = false;
            _Children[_CodeKundenId.Value].IsLocked = false;

            _Children[_CodeCoprocessorVersion.Value].IsLocked = true;
            _Children[_CodeSerialNumber.Value].IsLocked = true;
            _Children[_HW_Type.Value].IsLocked = true;
            _Children[_HW_Option.Value].IsLocked = true;

            // Locked at the moment no values are availabel inside the slave for checksum
            _Children[_CodeCheckSumLow.Value].IsLocked = true;
            _Children[_CodeCheckSumHigh.Value].IsLocked = true;
        }

        /// <summary>
        /// Configure type specific read / lock status
        /// </summary>
        private void LockDS250()
        {
            // Like DS230, but with the checksum entries unlocked. Init Baud Rate keeps its earlier
            // lock state.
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

        /// <summary>
        /// Shared by AX350, DX350 and IX350. Only the customer id, serial number and the two
        /// hardware entries are read; the hardware entries later feed the touch-matrix text in
        /// ToString.
        /// </summary>
        private void LockAX350()
        {
            _Children[_CodeAssemblyOption.Value].IsLocked = true;
            _Children[_CodeSerialNumber1.Value].IsLocked = true;
            _Children[_CodeSerialNumber2.Value].IsLocked = true;
            _Children[_CodeInitBaudRatenUmstellung.Value].IsLocked = true;
            _Children[_CodeCoprocessorVersion.Value].IsLocked = true;
            _Children[_CodeCheckSumLow.Value].IsLocked = true;
            _Children[_CodeCheckSumHigh.Value].IsLocked = true;
            _Children[_CodeKundenId.Value].IsLocked = false;
            _Children[_CodeSerialNumber.Value].IsLocked = false;
            _Children[_HW_Type.Value].IsLocked = false;
            _Children[_HW_Option.Value].IsLocked = false;

        }

        /// <summary>
        /// Configure type specific read / lock status
        /// </summary>
        private void LockZU210()
        {
            // Shared by ZU210 and ZP210. It differs from the standard set only in that the baud
            // rate / protocol entry is unlocked.
            _Children[_CodeCoprocessorVersion.Value].IsLocked = false;
            _Children[_CodeKundenId.Value].IsLocked = false;

            _Children[_CodeAssemblyOption.Value].IsLocked = true;
            _Children[_CodeSerialNumber1.Value].IsLocked = true;
            _Children[_CodeSerialNumber2.Value].IsLocked = true;
            _Children[_CodeInitBaudRatenUmstellung.Value].IsLocked = false;
            _Children[_CodeCheckSumLow.Value].IsLocked = true;
            _Children[_CodeCheckSumHigh.Value].IsLocked = true;
            _Children[_CodeSerialNumber.Value].IsLocked = true;
            _Children[_HW_Type.Value].IsLocked = true;
            _Children[_HW_Option.Value].IsLocked = true;

        }

        /// <summary>
        /// Configure type specific read / lock status
        /// </summary>
        private void LockStandard()
        {
            // Default for every unknown unit type: only coprocessor and customer id are read,
            // besides entries that no lock method touches.
            _Children[_CodeCoprocessorVersion.Value].IsLocked = false;
            _Children[_CodeKundenId.Value].IsLocked = false;

            _Children[_CodeAssemblyOption.Value].IsLocked = true;
            _Children[_CodeSerialNumber1.Value].IsLocked = true;
            _Children[_CodeSerialNumber2.Value].IsLocked = true;
            _Children[_CodeInitBaudRatenUmstellung.Value].IsLocked = true;
            _Children[_CodeCheckSumLow.Value].IsLocked = true;
            _Children[_CodeCheckSumHigh.Value].IsLocked = true;
            _Children[_CodeSerialNumber.Value].IsLocked = true;
            _Children[_HW_Type.Value].IsLocked = true;
            _Children[_HW_Option.Value].IsLocked = true;
        }

        /// <summary>
        /// Own logic after reading infomrations from slave unit (devices may need it)
        /// </summary>
        public int PostActiveFunction()
        {
            // Only DS250 has extra work; every other type returns 1 at once. Compares ignoring
            // case, so it depends on _Unit having been set by Init.
            switch(_Unit.ToUpper())
            {
                case "DS250":
                    return PostActiveFunctionDS250();
            }
            return 1;
        }

        /// <summary>
        /// Own logic after reading infomrations from slave unit (devices may need it)
        /// </summary>
        private int PostActiveFunctionDS250()
        {
            // If entries are not properly availabel inside the memory of teh sensor they become invalid and should not displayed
            // to the user with the value reading from the sensor
            UnitInfo lLowCode = null;
            UnitInfo lHighCode = null;

            // check if the entry is available
            if(_Children.ContainsKey(_CodeCheckSumLow.Value))
            {
                lLowCode = _Children[_CodeCheckSumLow.Value];
                int lState = lLowCode.Read();
                // in case of reading error
                if(lState < 0)
                {
                    // Eight dashes match the width of the eight-digit hex text that the checksum
                    // converter produces, so a failed read keeps the same column width.
                    lLowCode.Update("--------");
                }
            }

            // check if the entry is available
            if(_Children.ContainsKey(_CodeCheckSumHigh.Value))
            {
                lHighCode = _Children[_CodeCheckSumHigh.Value];
                int lState = lHighCode.Read();
                // in case of reading error
                if(lState < 0)
                {
                    lHighCode.Update("--------");
                }
            }

            // Always returns 1, even when both checksum reads failed.
            return 1;
        }

        /// <summary>
        /// Indicator to show Co - Processor
        /// </summary>
        public bool HasCoProcessor
        {
            get
            {
                return _HasCoProcessor;
            }
        }

        /// <summary>
        /// Return the unit type
        /// </summary>
        public string Unit
        {
            get
            {
                return _Unit;
            }
        }


        /// <summary>
        /// Read/Write Property UnitFamily
        /// </summary>
        public UnitFamily UnitFamily
        {
            get
            {
                return _UnitFamily;
            }
            set
            {
                _UnitFamily = value;
            }
        }



        /// <summary>
        /// Read the unitfamily name (for example OS32/DS40/DS90)
        /// </summary>
        public string UnitFamilyName
        {
            get
            {
                // Returns the full standard version text, not the five-character unit type kept in
                // Unit.
                UnitInfo lStandardVersion = _Children[_CodeStandardVersion.Value];
                return lStandardVersion.Value;
            }
        }

        /// <summary>
        /// read the active related master firmware name (OS32 V2.0/OS32 V2.1/ -- n/a)
        /// </summary>
        public string FirmwareVersion
        {
            get
            {
                UnitInfo lVersion = _Children[_CodeSoftwareVersion.Value];
                return lVersion.Value;
            }
        }

        /// <summary>
        /// Read the unitfamily name (for example OS32/DS40/DS90)
        /// </summary>
        public string FamilyName
        {
            get
            {
                return (UnitFamilyName);
            }
        }

        /// <summary>
        /// Getter for File wrapper
        /// </summary>
        public Os32FileWrapper FileWrapper
        {
            get
            {
                return (_FileWrapper);
            }
        }

        /// <summary>
        /// Set the file wrapper to the link to the bin stream
        /// </summary>
        public void SetFileWrapper(ref Os32FileWrapper Source)
        {
            // A null source is stored here but not passed to the children, so they keep the
            // wrapper they had before.
            _FileWrapper = Source;
            if (_FileWrapper != null)
            {
                foreach (UnitInfo item in _Children.Values)
                {
                    item.SetFileWrapper(ref _FileWrapper);
                }
            }
        }



        /// <summary>
        /// Unit type for controlling the max active firmware loading
        /// </summary>
        public string CodeStandardVersion
        {
            get
            {
                return _CodeStandardVersion.Value;
            }
        }

        /// <summary>
        /// Active firmware
        /// </summary>
        public string CodeSoftwareVersion
        {
            get
            {
                return _CodeSoftwareVersion.Value;
            }
        }

        /// <summary>
        ///  Is any of the entrys empty (firmware leeren)
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                bool lAnswer = false;
                // for each available code
                foreach(UnitInfo item in _Children.Values)
                {
                    // only use it if not empty
                    if (item.Name != "Coprocessor")
                    {
                        lAnswer |= item.IsEmpty;
                    }
                }
                return lAnswer;
            }
        }

        /// <summary>
        /// Parsing typename for id 
        /// </summary>
        public bool IsSafetyUnit
        {
            get
            {
                // variants contain the prefix in the typename
                UnitInfo lPattern = _Children[_CodeSafety.Value];
                // Decided only by the stored safety value, so a unit whose safety entry was read
                // as -3 and set to "No" is never a safety unit here.
                if (_SafetyComparator.Equals(lPattern.Value))
                {
                    return (true);
                }

                return (false);
            }
        }

        /// <summary>
        /// For VariantCode related log
        /// </summary>
        public string AssemblyOption
        {
            get
            {
                UnitInfo lPattern = _Children[_CodeAssemblyOption.Value];
                return (lPattern.Value);
            }
        }

        /// <summary>
        /// Fallback group index used whenever the customer id is empty.
        /// </summary>
        private string _CompanyId = "00";
        public string CompanyId
        {
            get 
            {
                return (_CompanyId);
            }
            set
            {
                _CompanyId = value;
            }
        }

        /// <summary>
        /// Hands out the live dictionary, so callers can change entries and their lock state
        /// directly.
        /// </summary>
        public Dictionary<string, UnitInfo> Children
        {
            get
            {
                return _Children;
            }
        }

        #endregion
        
        #region MessageClassSetup

        /// <summary>
        /// Text container
        /// </summary>
        private CTexte _CTexte = new CTexte(); 
        #endregion

        #region FamilyString


        /// <summary>
        /// field for FamilyName
        /// </summary>
        private string mFamilyName = string.Empty;
 
        #endregion

        //######################## begin Hw info ####################################
        #region Hw info

        private TMParser _TMParser = new TMParser();

        #endregion

        #region Construction

        /// <summary>
        /// Uses the runtime type name as object name and has no parent.
        /// </summary>
        public UnitInfos()
        {
            InitData(null, GetType().Name);


        }

        /// <summary>
        /// Constructor UnitInfo
        /// </summary>
        /// <param name="Parent">Parent object if available null otherwise</param>
        /// <param name="Name">Unique name for this object</param>
        public UnitInfos(Os32UnitInfoPlugin Parent, string Name)
        {
            InitData(Parent, Name);
        }

        /// <summary>
        /// Execute data initialization
        /// </summary>
        private void InitData(Os32UnitInfoPlugin Parent, string Name)
        {
            // Resets every field, so this can be used to bring an instance back to a blank state.
            _Parent = Parent;
            _Name = Name;
            _Unit = "";
            _UnitFamily = null;
            _HasCoProcessor = false;
            _State = eChildState.eState_none;
            _FileWrapper = null;

            // generate all code infos for the (slave) unit
            _Children = new Dictionary<string, UnitInfo>();
            // _Children.Count is taken before each Add, so each entry receives its position 0..16
            // in the order of these lines.
            _Children.Add(_CodeSafety.Value                      , new UnitInfo(this, "IsSafety", "Safety Unit", _CodeSafety, new IsEqualityStandard(), _Children.Count));
            _Children.Add(_CodeDatum.Value                       , new UnitInfo(this, "Datum", "Datum", _CodeDatum, new IsEqualityStandard(), _Children.Count));
            _Children.Add(_CodeAutor.Value                       , new UnitInfo(this, "Autor", "Autor", _CodeAutor, new IsEqualityStandard(), _Children.Count));
            _Children.Add(_CodeKunde.Value                       , new UnitInfo(this, "Kunde", "Kunde", _CodeKunde, new IsEqualityStandard(), _Children.Count));
            _Children.Add(_CodeStandardVersion.Value             , new UnitInfo(this, "Unit", "Unit", _CodeStandardVersion, new IsEqualityUnitFamily(), _Children.Count));
            _Children.Add(_CodeSoftwareVersion.Value             , new UnitInfo(this, "Firmware", "Firmware", _CodeSoftwareVersion, new IsEqualityFirmware(), _Children.Count));
            _Children.Add(_CodeCoprocessorVersion.Value          , new UnitInfo(this, "Coprocessor", "Coprocessor", _CodeCoprocessorVersion, new IsEqualityStandard(), _Children.Count));
            // Entries from here to the plain serial number pass an extra false, which the others
            // leave at its default.
            _Children.Add(_CodeAssemblyOption.Value              , new UnitInfo(this, "AssemblyOption", "Assembly Option", _CodeAssemblyOption, new IsEqualityInteger(), _Children.Count, false));
            _Children.Add(_CodeInitBaudRatenUmstellung.Value     , new UnitInfo(this, "Init Baud Rate", "Init Baud Rate", _CodeInitBaudRatenUmstellung, new IsEqualityInteger(), _Children.Count, false));
            _Children.Add(_CodeKundenId.Value                    , new UnitInfo(this, "Customer Id", "Customer Id", _CodeKundenId, new IsEqualityInteger(), _Children.Count, false));
            _Children.Add(_CodeSerialNumber1.Value               , new UnitInfo(this, "Seriennummer 1", "Serial Number 1", _CodeSerialNumber1, new IsEqualityInteger(), _Children.Count, false));
            _Children.Add(_CodeSerialNumber2.Value               , new UnitInfo(this, "Seriennummer 2", "Serial Number 2", _CodeSerialNumber2, new IsEqualityInteger(), _Children.Count, false));
            _Children.Add(_CodeSerialNumber.Value                , new UnitInfo(this, "Seriennummer", "Serial Number", _CodeSerialNumber, new IsEqualityInteger(), _Children.Count, false));
            _Children.Add(_HW_Type.Value                         , new UnitInfo(this, "HW Typ", "HW Typ", _HW_Type, new IsEqualityInteger(), _Children.Count));
            _Children.Add(_HW_Option.Value                       , new UnitInfo(this, "HW Option", "HW Option", _HW_Option, new IsEqualityInteger(), _Children.Count));
            _Children.Add(_CodeCheckSumLow.Value                 , new UnitInfo(this, "CheckSum Low", "CheckSum Low", _CodeCheckSumLow, new IsEqualityHex(), _Children.Count));
            _Children.Add(_CodeCheckSumHigh.Value                , new UnitInfo(this, "CheckSum High", "CheckSum High", _CodeCheckSumHigh, new IsEqualityHex(), _Children.Count));

            // additional handling
            _Children[_CodeCheckSumLow.Value].Converter = IntStringToHexString;
            _Children[_CodeCheckSumHigh.Value].Converter = IntStringToHexString;
        }

        #endregion

        #region IOS32ContentValidation

        /// <summary>
        /// Clear all current data
        /// </summary>
        public void Clear()
        {
            // Only values and state are reset; lock state, unit type, flags and the file wrapper
            // stay as they are.
            foreach (UnitInfo item in _Children.Values)
            {
                item.Clear();
            }
            _State = eChildState.eState_none;
        }

        #endregion

        #region Interface IQueryTest

        /// <summary>
        /// Build the string id for comboboxes as selectable groups
        /// </summary>
        public string GetGroupName()
        {
            // "-.-" stays when the standard version or the firmware is empty; the coprocessor
            // version is appended only when both are present.
            string lFirmwareId = "-.-";

            UnitInfo lMainVersion = _Children[_CodeStandardVersion.Value];
            UnitInfo lMainFirmware = _Children[_CodeSoftwareVersion.Value];
            UnitInfo lCoVersion = _Children[_CodeCoprocessorVersion.Value];
            UnitInfo lAssemblyOption = _Children[_CodeAssemblyOption.Value];
            UnitInfo lCustomerId = _Children[_CodeKundenId.Value];

            if (lMainVersion.Value.Length > 0 && lMainFirmware.Value.Length > 0)
            {
                // Example: standard " DS250 " and firmware "V1.20" with coprocessor "C1.0" give
                // "DS250/V1.20 - C1.0". Only the standard version is trimmed.
                lFirmwareId = lMainVersion.Value.Trim() + "/" + lMainFirmware.Value;
                if (lCoVersion.Value.Length > 0)
                {
                    lFirmwareId = lFirmwareId + " - " + lCoVersion.Value;
                }
            }

            UnitInfo lPattern = _Children[_CodeSafety.Value];
            UnitInfo lMask = _Children[_CodeAssemblyOption.Value];
            // The assembly option text is added only for safety units, e.g. "+12" becomes
            // "/Assembly Option: 12". Only one leading '+' is removed.
            if (_SafetyComparator.Equals(lPattern.Value))
            {
                //variants contain the prefix in the typename
                string lMaskText = lMask.Value;
                if (lMaskText.Length > 0)
                {
                    if(lMaskText.StartsWith("+"))
                    {
                        lMaskText = lMaskText.Substring(1);
                    }
                }
                lFirmwareId = lFirmwareId + "/" + "Assembly Option: " + lMaskText;
            }

            // build the indoex for the group
            string lCutomerIdx = "" ;
            // An empty or null customer id falls back to the company id, which is "00" unless set.
            if(String.IsNullOrEmpty(lCustomerId.Value))
            {
                lCutomerIdx = _CompanyId;
            }
            else
            {
                lCutomerIdx = lCustomerId.Value;
            }


            // The raw assembly option is passed here even for non-safety units, while the text
            // part carries it only for safety units.
            CustomerData lUnit 
            = new CustomerData(lCutomerIdx, lFirmwareId
                , new UnitData(lMainVersion.Value, lMainFirmware.Value, lAssemblyOption.Value));

            

            return _CTexte.GetGroupName(lUnit);
        }

        #endregion

        #region Identifier

        /// <summary>
        /// Build an unique identifier for this unit to store its content 
        /// into a unique location on the disc
        /// </summary>
        public UnitIdentifier GetUnitIdentifier()
        {
            UnitInfo lMainVersion = _Children[_CodeStandardVersion.Value];
            UnitInfo lMainFirmware = _Children[_CodeSoftwareVersion.Value];

            // Both values must be non-empty; otherwise the identifier is built with no arguments,
            // so every incomplete unit maps to that same identifier.
            if (lMainVersion.Value.Length > 0 && lMainFirmware.Value.Length > 0)
            {
                return (new UnitIdentifier(lMainVersion.Value, lMainFirmware.Value));
            }

            return (new UnitIdentifier());
        }

        #endregion

        #region Ex IToString

        /// <summary>
        /// Build the string representation of this object
        /// </summary>
        /// <returns>String representation of this object and its content</returns>
        public override string ToString()
        {
            // build FirmwareName
            string lFirmwareId = "-.-";

            // Builds the firmware text the same way as GetGroupName, so both must be changed
            // together to stay in step.
            UnitInfo lMainVersion = _Children[_CodeStandardVersion.Value];
            UnitInfo lMainFirmware = _Children[_CodeSoftwareVersion.Value];
            UnitInfo lCoVersion = _Children[_CodeCoprocessorVersion.Value];
            UnitInfo lAssemblyOption = _Children[_CodeAssemblyOption.Value];
            UnitInfo lCustomerId = _Children[_CodeKundenId.Value];

            if (lMainVersion.Value.Length > 0 && lMainFirmware.Value.Length > 0)
            {
                lFirmwareId = lMainVersion.Value.Trim() + "/" + lMainFirmware.Value;
                if (lCoVersion.Value.Length > 0)
                {
                    lFirmwareId = lFirmwareId + " - " + lCoVersion.Value;
                }
                
            }

            UnitInfo lPattern = _Children[_CodeSafety.Value];
            UnitInfo lMask = _Children[_CodeAssemblyOption.Value];
            if(_SafetyComparator.Equals(lPattern.Value))
            {
                //variants contain the prefix in the typename
                string lMaskText = lMask.Value;
                if (lMaskText.Length > 0)
                {
                    if(lMaskText.StartsWith("+"))
                    {
                        lMaskText = lMaskText.Substring(1);
                    }
                }
                lFirmwareId = lFirmwareId + "/" + "Assembly Option: " + lMaskText;
            }

            // build the indoex for the group
            string lCutomerIdx = "" ;
            if(String.IsNullOrEmpty(lCustomerId.Value))
            {
                lCutomerIdx = _CompanyId;
            }
            else
            {
                lCutomerIdx = lCustomerId.Value;
            }

            // truncate the information to 5 characters (0568 => -- only to id touch matrix
            string lUnitFamily = "";
            // Cut to the same five-character unit type as in Init, because the touch-matrix check
            // matches only five-character names.
            if(lMainVersion.Value.Length > 5)
            {
                lUnitFamily = lMainVersion.Value.Remove(5);
            }
            else
            {
                lUnitFamily = lMainVersion.Value;
            }


            if(_TMParser.CheckTouchMatrix(lUnitFamily))
            {
                // parse the device type
                UnitInfo lHWTyp = _Children[ _HW_Type.Value];
                UnitInfo lHWOption = _Children[ _HW_Option.Value];
                // A hardware type or option that is empty or not numeric stays 0, which gives type
                // "350" and an empty option text.
                int lTyp = 0;
                int.TryParse(lHWTyp.Value, out lTyp);
                int lOption = 0;
                int.TryParse(lHWOption.Value, out lOption);
                string lStrinOption = _TMParser.GetHWOption(lOption);
                // The option is added to the firmware text only when the table knows it; unknown
                // values add nothing.
                if (!String.IsNullOrEmpty(lStrinOption))
				{
                    lFirmwareId = lFirmwareId + " - Option: " + _TMParser.GetHWOption(lOption);
				}
                
                // For touch-matrix units the option text takes the place of the assembly option in
                // UnitData.
                CustomerData lUnit = new CustomerData(lCutomerIdx, lFirmwareId, new UnitData(lMainVersion.Value, lMainFirmware.Value, lStrinOption));
                
                TMCustomerData lTmUnit = new TMCustomerData(_TMParser.GetHWType(lTyp), lStrinOption, lUnit);

                return (_CTexte.ToString(lTmUnit));
            }
            else
            {
                CustomerData lUnit = new CustomerData(lCutomerIdx, lFirmwareId, new UnitData(lMainVersion.Value, lMainFirmware.Value, lAssemblyOption.Value));
                return (_CTexte.ToString(lUnit));
            }
        }

        #endregion

        /// <summary>
        /// Cvs expoert format for the X-Journal Unit Data section
        /// </summary>
        public string GetCvsFormat(string Delimeter)
        {
            string lAnswer = string.Empty;

            // the default delimeter
            string lDelimeter = ";";
            // An empty delimiter falls back to ";". A null delimiter throws here.
            if(Delimeter.Length > 0)
            {
                lDelimeter = Delimeter;
            }

            // Output is a header line "UnitInfo", one block per entry in dictionary order, and a
            // closing empty line.
            lAnswer += "UnitInfo\n";
            foreach(UnitInfo item in _Children.Values)
            {
                lAnswer += item.GetCvsFormat(lDelimeter);
            }
            lAnswer += "\n";

            return lAnswer;
        }

        #region ICloneable

        /// <summary>
        /// Cone this object
        /// </summary>
        /// <returns>new instance of UnitInfos</returns>
        public object Clone()
        {
            string UserDefinedName = _Name;
            // The clone is a UnitInfosBase, not a UnitInfos, and has no parent. Lock state, flags,
            // unit type and file wrapper are not carried over, only the company id and the cloned
            // entries.
            UnitInfosBase lUnitClone = new UnitInfosBase(null, UserDefinedName);

            lUnitClone.CompanyId = this._CompanyId;
            foreach (UnitInfo item in _Children.Values)
            {
                UnitInfoBase lCloned = (UnitInfoBase)item.Clone();
                lUnitClone.DataTransfer(lCloned);
            }
            return lUnitClone;
        }

        #endregion

        #region IEquatable
        /// <summary>
        /// Overriden Equals
        /// </summary>
        /// <returns>true - equal/false - not equal</returns>
        public override bool Equals(object other)
        {
            // Every comparison goes through the UnitInfosBase overload. A UnitInfos is first
            // cloned into a UnitInfosBase, so the rules of that overload decide.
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
        /// Indicator that this object contain the same unit information than the other
        /// </summary>
        /// <param name="other">the other item to compare with</param>
        /// <returns>TRUE - identical / FALSE - not identical</returns>
        public bool Equals(UnitInfos other)
        {
            // Compares the standard version with the other's UnitFamily object and the firmware
            // with its firmware text. Assembly option, customer id and serial numbers play no
            // part. A null argument throws.
            UnitInfo lStandard = _Children[_CodeStandardVersion.Value];
            UnitInfo lSoftware = _Children[_CodeSoftwareVersion.Value];

            if (!lStandard.Equals(other.UnitFamily))
            {
                return false;
            }

            return lSoftware.Equals(other.FirmwareVersion);
        }

        /// <summary>
        /// Overriden GetHashCode (required for ICompareable)
        /// </summary>
        public override int GetHashCode()
        {
            // Hash is per instance, so two instances that Equals calls equal can still land in
            // different hash buckets.
            return base.GetHashCode();
        }
        #endregion

        #region IComparible
        /// <summary>
        /// IComparible interface for sorting firmware names
        /// </summary>
        public virtual int CompareTo(String others)
        {
            // A missing other value sorts before this one; a missing own value sorts first.
            if (String.IsNullOrEmpty(others))
            {
                return 1;
            }

            UnitInfo lSoftware = _Children[_CodeSoftwareVersion.Value];

            if (String.IsNullOrEmpty(lSoftware.Value))
            {
                return -1;
            }

            // ensure to compare only AA.BB to BB.CC and not V 1.39 to 1.39.00 -> Windows explorer style
            string lCompareTo = others.ToUpper();
            if (lCompareTo.Length > 8)
            {
                lCompareTo = lCompareTo.Remove(8);
            }

            // String.CompareTo uses the current culture, so the order can differ between machines
            // with different culture settings.
            return lSoftware.Value.CompareTo(lCompareTo);
        }

        /// <summary>
        /// IComparible interface for sorting firmware names
        /// </summary>
        public virtual int CompareTo(object others)
        {
            if(others == null)
            {
                return 1;
            }

            // The type is matched by name only. Any other type, subclasses included, returns
            // int.MaxValue rather than a usual -1/0/1.
            string name = others.GetType().Name;
            if(name == "UnitInfosBase")
            {
                UnitInfosBase lInfo = (UnitInfosBase)others;
                return CompareTo(lInfo.FirmwareVersion);
            }
            else if(name == this.GetType().Name)
            {
                UnitInfos lInfo = (UnitInfos)others;
                return CompareTo(lInfo.FirmwareVersion);
            }
            return int.MaxValue;
        }
        #endregion

        #region HexString
        private string IntStringToHexString(string Source)
        {
            string lAnswer = Source;
            int lSource;
            // Decimal text becomes eight upper-case hex digits: "255" gives "000000FF", "-1" gives
            // "FFFFFFFF". Text that is not an int, including empty text, comes back unchanged.
            if (int.TryParse(Source, out lSource))
            {

                lAnswer = lSource.ToString("X8");

            }
            
            return lAnswer;
        }

        private bool IsIntHexNumber(string Source)
        {
            if (string.IsNullOrEmpty(Source))
            {
                return false;
            }

            // Accepts 1 to 8 hex digits in either case, the most an int can hold. No sign or "0x"
            // prefix is allowed.
            if (Source.Length == 0 || Source.Length > 8)
            {
                return false;
            }

            char[] lHex = Source.ToCharArray();
            foreach (char item in lHex)
            {
                string lpattern = "0123456789ABCDEFabcdef";
                if (lpattern.IndexOf(item) < 0)
                {
                    return false;
                }
            }

            return true;
        }

        private string IntToHex(int Source)
        {
            return Source.ToString("X8");
        }

        private bool HexToInt(string Source, out int Target)
        {
            
            // Target is int.MinValue whenever false is returned. Eight digits with the top bit set
            // parse as negative, e.g. "FFFFFFFF" gives -1.
            Target = Int32.MinValue;
            if (!IsIntHexNumber(Source))
            {
                return false;
            }

            if(!int.TryParse(Source, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out Target))
            {
                return false;
            }

            return true;
        }
        #endregion

        public void ShowDs250Entry(bool IsVisible)
        {
            // Changes only visibility; whether the checksums are read is still decided by the lock
            // set of the unit type.
            _Children[_CodeCheckSumLow.Value].IsVisible = IsVisible;
            _Children[_CodeCheckSumHigh.Value].IsVisible = IsVisible;
        }


    }
}
