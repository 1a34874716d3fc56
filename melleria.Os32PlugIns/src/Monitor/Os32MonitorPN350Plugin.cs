/*
 * Reads monitor variables from a unit through a file wrapper and shows their values on a user
 * control each cycle. SetupFamilyName drives the setup. It reads an info table from the unit and
 * turns each info entry into a group. Each group reads its variable descriptors and then its raw
 * int values. The groups go to the current unit of the family list, and that unit then saves or
 * loads its local config file. CycleUpdate then reads and shows the values while the plugin is
 * running, and marks them "Offline" otherwise. One file wrapper reference is handed to the info
 * reader, the group list and the family list, so SetFileWrapper must run before SetupFamilyName,
 * or the unit reads fail and setup returns early.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;

using melleria.PlugIn;
using melleria.protocol.Lecom;
using melleria.Os32PlugIns.Wrapper;
using melleria.Os32PlugIns.UnitInfo;
using Code = melleria.protocol.Lecom.LecomStandard.Code;

namespace melleria.Os32PlugIns.Monitor
{

    /// <summary>
    /// Monitor plugin whose lifecycle is carried by _State, whose displayed data comes from
    /// _CurrentFamily, and whose unit data is read through the nested helper classes below.
    /// </summary>
    public class Os32MonitorPN350Plugin : IMonitorPlugin, IPluginBinderTarget, IParameterBinderTargets
    {

        /// <summary>
        /// Changed only through the IsActive setter, which moves _State at the same time;
        /// SetLoggingInIntervals checks this flag.
        /// </summary>
        private bool _IsActive = false;
        private OsPlugInBase mParent = null;
        private Os32MonitorPN350Interface _Interface = null;
        string _Name = null;
        /// <summary>
        /// CycleUpdate decides between reading live values and showing "Offline" from this state
        /// alone, not from _IsActive.
        /// </summary>
        eChildState _State = eChildState.none;
        IOsPluginChild _Container = null;
        private bool _IsSafetyUnit = false;
        private SafetyUnitInformation _SafetyUnitInformation = null;
        private bool _LoggingInIntervals = false;
        private TimeSpan _LogInterval = new TimeSpan(0, 0, 0, 0, 0);
        private UnitIdentifier _UnitIdentifier = null;
        #region Variablen für Leseabfrage
        /// <summary>
        /// Holds one group per info entry; it is rebuilt by GenerateReadingList during each
        /// InitializationOfMonitorVariablen.
        /// </summary>
        private MonitorVariablenGroupList _MonitorVariablenGroupList = new MonitorVariablenGroupList();
        private melleria.Os32PlugIns.Wrapper.Os32FileWrapper _FileWrapper = null;

        private UnitFamily mUnitFamily = null;
        /// <summary>
        /// Starts true and is set to false only after InitializationOfMonitorVariablen succeeds
        /// inside SetupFamilyName.
        /// </summary>
        private bool _WorkingAsSafetyMonitor = true;
        private bool _WorkingAsExtendedMonitor = false;

        /// <summary>
        /// Selects its "STANDARD" entry in the constructor and receives a new family entry on each
        /// successful unit read.
        /// </summary>
        private OsMonitorUnitFamilyListStandard2 _OsMonitorUnitFamilyList = new OsMonitorUnitFamilyListStandard2();
        /// <summary>
        /// Cached from the family list in InitData and again in SetupFamilyName; CycleUpdate and
        /// Data return early while it is null.
        /// </summary>
        private OsMonitorUnitFamilyStandard2 _CurrentFamily = null;
        /// <summary>
        /// Nothing in this class adds entries; callers reach the dictionary through ValueBinders.
        /// </summary>
        private Dictionary<string, IParameterBinderTarget> _ValueBinders = new Dictionary<string, IParameterBinderTarget>();
        #endregion


        #region IOs32Monitor

        public string Name
        {
            get
            {
                return (_Name);
            }
            set
            {
                _Name = value;
            }
        }

        public bool IsActive
        {
            get
            {
                return (_IsActive);
            }
            // True maps to running and false to stop, so the init state left by InitData is
            // replaced either way.
            set
            {
                if (value == true)
                {
                    _State = eChildState.running;
                }
                else
                {
                    _State = eChildState.stop;
                }

                _IsActive = value;
            }
        }

        public OsPlugInBase Parent
        {
            get
            {
                return (mParent);
            }
            set
            {
                mParent = value;
            }
        }

        public UserControl Interface
        {
            get
            {
                return (_Interface);
            }

            // Controls of any other type are ignored without notice and the previous interface
            // stays in place.
            set
            {
                if (value is Os32MonitorPN350Interface)
                {
                    _Interface = (Os32MonitorPN350Interface)value;
                }
            }
        }

        public eChildState State
        {
            get
            {
                return (_State);
            }
        }


        public IOsPluginChild Container
        {
            get
            {
                return (_Container);
            }

            set
            {
                _Container = value;
            }
        }


        public bool IsSafetyUnit
        {
            get
            {
                return (_IsSafetyUnit);
            }
        }

        /// <summary>
        /// Interface must be assigned first, because the control is called here without a null
        /// check.
        /// </summary>
        public void SetToSafetyUnit(bool IsSafetyUnit)
        {
            _IsSafetyUnit = IsSafetyUnit;
            _Interface.SetToSafetyUnit(IsSafetyUnit);
        }

        /// <summary>
        /// Return the actual safety status Information of the Unit
        /// </summary>
        public object SafetyUnitInformationMessage
        {
            get
            {
                return (_SafetyUnitInformation);
            }
        }

        /// <summary>
        /// The Monitor Plugin Is giving Information about the safety status
        /// the TopWinStation depends on SafetyUnitInformation Changes. This Flag marks the Plugin
        /// to be able to send Information Data
        /// If this property terurns to true then the TopStation expects safetyinformation 
        /// every cyle time
        /// </summary>
        public bool GiveSafetyUnitInformation 
        { 
            // Returns a constant false; UpdateUnitSafetyInformation below has an empty body, so no
            // safety data passes through this plugin.
            get
            {
                return false;
            }
        }

        /// <summary>
        /// is done every cycletime
        /// </summary>
        /// <param name="Data"></param>
        public void UpdateUnitSafetyInformation(object Data)
        {
        }

        /// <summary>
        /// If a PlugIn can log in other time inter
        /// If this values is set to true then this overrules
        /// the general setting wich is set in the setup
        /// else the setup values are used
        /// </summary>
        /// <param name="Enable">overrule or not</param>
        /// <param name="Interval">time inerval</param>
        public void SetLoggingInIntervals(bool Enable, TimeSpan Interval)
        {    
            // Interval settings are taken only while the plugin is inactive; calls made while it
            // is running leave the old settings unchanged.
            if (!_IsActive)
            {
                bool Irrelevant = false;
                    _LoggingInIntervals = Enable;
                    // Building a TimeSpan from the same tick count gives a value equal to
                    // Interval.
                    _LogInterval = new TimeSpan(Interval.Ticks);
            }
        }

        public UnitIdentifier UnitIdentifier
        {
            get
            {
                return (_UnitIdentifier);
            }
            set
            { // der Identifyer kommt vom Unit und soll immer neu bestimmt werden
                // Whatever value is assigned is discarded and the field becomes null; only
                // SetupFamilyName creates a new identifier from the version strings.
                _UnitIdentifier = null;
            }
        }

        #endregion

        /// <summary>
        /// Performs no work and always reports success; setup happens in the constructor and in
        /// SetupFamilyName.
        /// </summary>
        public bool Init()
        {
            return (true);
        }

        /// <summary>
        /// Do the things that has to be done every cycle time
        /// </summary>
        public bool CycleUpdate()
        {
            // Every path returns true, including the one through the catch, so a caller cannot
            // tell a failed cycle from a good one by the return value.
            try
            {
                // Running: values are pulled from the unit, and the interface receives updates
                // with an empty status text only when ReadAllVariablesValues reports success. A
                // failed read leaves the shown values unchanged.
                if (_State == eChildState.running)
                {
                    if (_CurrentFamily == null)
                    {
                        return (true);
                    }

                    // Unlike the Data property, CurrentUnit is not checked for null here; a null
                    // unit throws, lands in the catch below and still yields true.
                    OsMonitorUnitStandard2 Unit = _CurrentFamily.CurrentUnit;
                    VariablenStandard2 Var = Unit.CurrentVariablen;
                    if (Var.IsUsed)
                    {
                        if (Var.ReadAllVariablesValues() == true)
                        {
                            foreach (Variable v in Var.Children.Values)
                            {
                                if (v.IsUsed)
                                {
                                    _Interface.Update(v, "");
                                }
                            }
                        }
                    }
                    return true;
                }
                else
                {
                    // Not running: the unit is not read, and each used variable is redrawn with
                    // the "Offline" text using the value it last held.
                    if (_CurrentFamily == null)
                    {
                        return (true);
                    }
                    OsMonitorUnitStandard2 Unit = _CurrentFamily.CurrentUnit;
                    VariablenStandard2 Var = Unit.CurrentVariablen;
                    if (Var.IsUsed)
                    {
                        foreach (Variable v in Var.Children.Values)
                        {
                            if (v.IsUsed)
                            {
                                _Interface.Update(v, "Offline");
                            }
                        }
                    }

                    return true;
                }
            }
            catch (Exception ex)
            {   // Ignore Exception
                string Info = ex.Message;
                return (true);
            }
        }

        public void SetGroupName(string Name)
        {
            // Tolerates a missing control, unlike SetToSafetyUnit and SetupFamilyName.
            if (_Interface == null)
            {
                return;
            }

            _Interface.SetGroupName(Name);
        }

        public Os32FileWrapper FileWrapper
        {
            get
            {
                return _FileWrapper;
            }
        }

        /// <summary>
        /// Hands the same wrapper to three holders. The group list stores it so GenerateReadingList
        /// can give it to each group it creates, which means groups built before this call keep the
        /// wrapper they were given then.
        /// </summary>
        public void SetFileWrapper(ref Os32FileWrapper Source)
        {
            _FileWrapper = Source;
            // _MonitorVariablenInfos is declared further down with an initializer, so it already
            // exists when this runs.
            _MonitorVariablenInfos.SetFileWrapper(ref Source);
            _MonitorVariablenGroupList.SetFileWrapper(ref Source);
            _OsMonitorUnitFamilyList.SetFileWrapper(ref Source);
        }


        public UnitFamily UnitFamily
        {
            get
            {
                return (mUnitFamily);
            }
            set
            {
                mUnitFamily = value;
            }
        }

        /// <summary>
        /// Returns null when no family is selected or the family has no current unit; otherwise it
        /// returns the current unit's variable set, the same set CycleUpdate refreshes.
        /// </summary>
        public Variablen Data
        {
            get
            {
                if (_CurrentFamily == null)
                {
                    return (null);
                }
                OsMonitorUnitStandard2 Unit = _CurrentFamily.CurrentUnit;
                if (Unit == null)
                {
                    return (null);
                }
                return (Unit.CurrentVariablen);
            }
        }

        /// <summary>
        /// Has an empty body; the groups, infos and family list keep their contents.
        /// </summary>
        public void Clear()
        {
            ;
        }

        public bool WorkingAsSafetyMonitor
        {
            get 
            {
                return _WorkingAsSafetyMonitor;
            }
        }

        public bool WorkingAsExtendedMonitor
        {
            get
            {
                return _WorkingAsExtendedMonitor;
            }
        }

        public OsMonitorUnitFamilyListStandard2 OsMonitorUnitFamilyList
        {
            get
            {
                return _OsMonitorUnitFamilyList;
            }
        }
        public OsMonitorUnitFamilyStandard2 CurrentFamily
        {
            get
            {
                 return _CurrentFamily;
            }
        }

        /// <summary>
        /// Selects the "STANDARD" family in the list and caches the list's resulting current
        /// family.
        /// </summary>
        private void InitOsMonitorUnitFamilyList()
        {
            _OsMonitorUnitFamilyList.SetCurrent("STANDARD");
            _CurrentFamily = _OsMonitorUnitFamilyList.CurrentFamily;
        }

        #region Constructor / Deconstructor
        public Os32MonitorPN350Plugin()
        {
            InitData(this.GetType().Name);
        }

        public Os32MonitorPN350Plugin(string Name)
        {
            InitData(Name);
        }

        /// <summary>
        /// The state passes through init and ends at stop, so a new plugin reads nothing from the
        /// unit until IsActive is set to true.
        /// </summary>
        private void InitData(string Name)
        {
            _State = eChildState.init;
            _Name = Name;
            InitOsMonitorUnitFamilyList();
            _State = eChildState.stop;
        }
#endregion	
        #region IPluginInstanceTarget Members

        /// <summary>
        /// Gets a value indicating whether this instance can bind.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance can bind; otherwise, <c>false</c>.
        /// </value>
        public bool CanBind
        {
            get { return (false); }
        }

        /// <summary>
        /// Gets the value binders.
        /// </summary>
        /// <value>The value binders.</value>
        public Dictionary<string, IParameterBinderTarget> ValueBinders
        {
            get { return _ValueBinders; }
        }
        #endregion
        #region IPluginInstanceTarget Members
        /// <summary>
        /// Gets a value indicating whether this instance is bindable.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is bindable; otherwise, <c>false</c>.
        /// </value>
        public bool IsBindable
        {
            get { return (true); }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is binded.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is binded; otherwise, <c>false</c>.
        /// </value>
        public bool IsBinded
        {
            get { return (_IsBinded); }
        }
        #endregion
        /// <summary>
        /// Set to true when the first BindingChanged handler is added and back to false when a
        /// handler is removed.
        /// </summary>
        private bool _IsBinded = false;

        #region IPluginInstanceTarget Members
        /// <summary>
        /// Handles the PropertyChanged event of the Input control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="melleria.ParameterBinder.BindingChangedArgs"/> instance containing the event data.</param>
        private void OnBindingChanged(object sender, BindingChangedArgs e)
        {
            if (_BindingChanged != null)
                _BindingChanged(sender, e);
        }

        private event EventHandler<BindingChangedArgs> _BindingChanged = null;
        /// <summary>
        /// A change in the binding status occours. This is forwarded
        /// from the parent to the child Param.
        /// </summary>
        public event EventHandler<BindingChangedArgs> BindingChanged
        {
            // Only the first handler is kept; while one is attached, further adds are ignored. The
            // new handler is invoked at once with args carrying this plugin as binder targets, so
            // the subscriber learns of the binding immediately.
            add
            {
                if (_BindingChanged == null)
                {
                    _BindingChanged += value;
                    OnBindingChanged(this, new BindingChangedArgs((IParameterBinderTargets)this));
                    _IsBinded = true;
                }
            }
            // The attached handler is called with empty args before it is detached, so it hears of
            // the unbinding before it stops receiving events.
            remove
            {
                if (_BindingChanged != null)
                {
                    OnBindingChanged(this, new BindingChangedArgs());
                    _BindingChanged -= value;
                    _IsBinded = false;
                }
            }
        }
        #endregion

        /// <summary>
        /// Builds the identifier from the two versions and runs the full unit read. On any failure
        /// it returns with _UnitIdentifier already replaced, while the monitor flags,
        /// _CurrentFamily and the interface stay as they were. On success both flags drop to false,
        /// the current family is re-read because GenerateNewFamilyEntry may have changed it, and
        /// the interface, which must already be set, receives the standard version.
        /// </summary>
        public void SetupFamilyName(string StandardVersion, string SoftwareVersion)
        {
          _UnitIdentifier = new UnitIdentifier(StandardVersion, SoftwareVersion);
            if (InitializationOfMonitorVariablen(_UnitIdentifier) == false)
            {
                return;
            }
            _WorkingAsSafetyMonitor = false;
            _WorkingAsExtendedMonitor = false;
            _CurrentFamily = _OsMonitorUnitFamilyList.CurrentFamily;
            _Interface.SetupFamilyName(StandardVersion);
        }


        #region ICloneable Members
        /// <summary>
        /// Returns null instead of a copy.
        /// </summary>
        public object Clone()
        {
            return (null);
        }
        #endregion

        private FileInfo _FileInfo = null;
        public FileInfo FileInfo
        {
            get {
                return (_FileInfo);
            }
        }

        /// <summary>
        /// The file is stored before loading, so FileInfo names the last file tried even when the
        /// load fails.
        /// </summary>
        public bool Load(FileInfo DataFile,string FamilyName)
        {
            _FileInfo = DataFile;
            return _OsMonitorUnitFamilyList.Load(DataFile);
        }

        /// <summary>
        /// Saves the family list and returns whether its list file was written.
        /// </summary>
        public bool Save()
        {
            return _OsMonitorUnitFamilyList.Save();
        }

        #region Initialisierung der Monitorvariable
        private XmlDocument _xmlDoc = new XmlDocument();
        private MonitorVariablenInfos _MonitorVariablenInfos = new MonitorVariablenInfos();

        /// <summary>
        /// Runs these stages in order: read the info table, build one group per entry, read every
        /// group, add a family entry, load the groups into the current unit, then check the local
        /// config file. The first stage that fails returns false and the later stages do not run.
        /// </summary>
        internal bool InitializationOfMonitorVariablen(UnitIdentifier UnitIdentifier)
        {
            if (UnitIdentifier == null)
            {
                return false;
            }
            if (_MonitorVariablenInfos.ReadFromUnit() == false)
            {
                return false;
            }
            if (_MonitorVariablenGroupList.GenerateReadingList(_MonitorVariablenInfos) == false)
            {
                return false;
            }
            if (_MonitorVariablenGroupList.ReadFromUnit() == false)
            {
                return false;
            }
            // Uses the _UnitIdentifier field rather than the parameter that was null-checked
            // above; when called from SetupFamilyName both refer to the same object.
            _OsMonitorUnitFamilyList.GenerateNewFamilyEntry(_UnitIdentifier);

             OsMonitorUnitFamilyStandard2 CurrentFamily = _OsMonitorUnitFamilyList.CurrentFamily;
            OsMonitorUnitStandard2 CurrentUnit = CurrentFamily.CurrentUnit;
             if (CurrentUnit.LoadMonitorVariablenGroupList(_MonitorVariablenGroupList) == false)
             {
                 return (false);
             }
            // When the local config file check fails, the file is rewritten. Any stale directory
            // entry under the unit's upper-cased name is removed first, and the new file is
            // registered only if the save succeeds. For example, a unit named "Drive1" is stored
            // under "DRIVE1".
            if (CurrentUnit.CheckLocalConfigFile() == false)
                 {
                     string MonitorFileKey = CurrentUnit.Name.ToUpper();
                     MonitorFileDirectory MonitorFiles = CurrentFamily.MonitorFileDirectory;
                    if (MonitorFiles.MonitorFiles.ContainsKey(MonitorFileKey))
                    {
                        MonitorFiles.MonitorFiles.Remove(MonitorFileKey);
                    }
                    if (CurrentUnit.SaveLocalConfigFile() == true)
                    {
                        MonitorFiles.MonitorFiles.Add(MonitorFileKey, CurrentUnit.MonitorFile);
                    }
                 }
                 else
                 {
                     // The result of loading the existing config file is not checked, so
                     // initialization reports success either way.
                     CurrentUnit.LoadLocalConfigFile();
                 }
             MonitorFileList HKL = _OsMonitorUnitFamilyList.MonitorFileList;
            return (true);
           
        }
        #endregion

        #region class MonitorVariablenInfos
        /// <summary>
        /// Reads the unit's table of monitor info records with one fixed read code and parses each
        /// record into an InfoOfMonitorVariablenListEntry; the group list builds its groups from
        /// the parsed list.
        /// </summary>
        public class MonitorVariablenInfos
        {
            public Os32FileWrapper FileWrapper
            {
                get
                {
                    return _FileWrapper;
                }
            }

            public void SetFileWrapper(ref Os32FileWrapper Source)
            {
                _FileWrapper = Source;
            }

            public MonitorVariablenInfos()
            {
            }

            #region Variablen
            /// <summary>
            /// Fixed code sent with every ReadFromUnit request for the info table.
            /// </summary>
            private Code _ReadCode = new Code("|C");
            private melleria.Os32PlugIns.UnitPlugIns.NewFirmwareStructure.MonitorInfoData _LeseBuffer = new melleria.Os32PlugIns.UnitPlugIns.NewFirmwareStructure.MonitorInfoData();

            private Os32FileWrapper _FileWrapper = null;
            /// <summary>
            /// Contains the NMonitoring Infos for each Entry
            /// </summary>
            private InfoOfMonitorVariablenList _InfosOfMonitorVariablen = new InfoOfMonitorVariablenList();
            #endregion
            #region Properties

            #endregion
            #region AccessMethods
            /// <summary>
            /// Filling _InfosOfMonitorVariablen with Data from the Unit
            /// </summary>
            /// <returns></returns>
            public bool ReadFromUnit()
            {
                // Without a wrapper the read fails and the previously parsed infos stay untouched.
                if (_FileWrapper == null)
                {
                    return (false);
                }
                // Clearing the buffer first keeps repeated reads from appending. The parsed list
                // is cleared only later in ParseInfos, so a failed read leaves the old infos
                // beside an empty buffer.
                _LeseBuffer.Clear();
                Os32FileWrapper.sResultByteArray Result = new Os32FileWrapper.sResultByteArray();
                Code CurrentReadCode = new Code();
                // Requests up to 65536 bytes; a negative Result signals a failed read.
                Result = _FileWrapper.ReadByteArray(_ReadCode, 65536);
                if (Result.Result < 0)
                {
                    return (false);
                }
                int ResultCounter = Result.Value.Length;
                int SizeOfStruct = System.Runtime.InteropServices.Marshal.SizeOf(typeof(melleria.Os32PlugIns.UnitPlugIns.NewFirmwareStructure.sMonitorInfo));
                int NumberOfEntries = ResultCounter / SizeOfStruct;
                melleria.Os32PlugIns.UnitPlugIns.NewFirmwareStructure.sMonitorInfo Data;
                int i = 0;
                // Walks the reply in steps of one record size. A trailing fragment shorter than a
                // record makes ByteArrayToStruct return null and is skipped; for a record size S
                // and a reply of 2S+5 bytes, two records are read and the last 5 bytes are
                // dropped.
                while (ResultCounter > i)
                {
                    object myObject = ByteArrayToStruct(Result.Value, i);
                    if (myObject != null)
                    {
                        Data = (melleria.Os32PlugIns.UnitPlugIns.NewFirmwareStructure.sMonitorInfo)myObject;
                        _LeseBuffer.Add(Data);
                    }

                    i += SizeOfStruct;
                }
                ParseInfos();
                return (true);
            }

            /// <summary>
            /// Pins the array so the garbage collector cannot move it while a record is copied
            /// through a raw pointer, and frees the pin in finally even if marshaling throws.
            /// Returns null for a null array, an array shorter than one record, or an offset whose
            /// record would run past the end; otherwise it returns a boxed copy of the record at
            /// offset.
            /// </summary>
            private static object ByteArrayToStruct(byte[] array, int offset)
            {
                if (array == null)
                    return null;

                int size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(melleria.Os32PlugIns.UnitPlugIns.NewFirmwareStructure.sMonitorInfo));

                if (array.Length < size)
                    return null;

                if ((offset < 0) || ((offset + size) > array.Length))
                    return null;

                object result;

                System.Runtime.InteropServices.GCHandle pinPtr = System.Runtime.InteropServices.GCHandle.Alloc(array, System.Runtime.InteropServices.GCHandleType.Pinned);
                try
                {
                    IntPtr ptr = pinPtr.AddrOfPinnedObject();
                    ptr += offset;
                    result = System.Runtime.InteropServices.Marshal.PtrToStructure(ptr, typeof(melleria.Os32PlugIns.UnitPlugIns.NewFirmwareStructure.sMonitorInfo));
                }
                finally
                {
                    pinPtr.Free();
                }

                return result;
            }

            /// <summary>
            /// Copies numberofentries 32-bit ints, in the byte order they have in memory, from
            /// source starting at offset into destination from index 0. It fails for a count below
            /// 1, a source too short for the span, or a destination that is null or too small. For
            /// example, 3 entries at offset 0 need at least 12 source bytes.
            /// </summary>
            static bool ByteArrayToRefIntArray(byte[] source, int offset, int numberofentries, ref int[] destination)
            {
                if (source == null)
                    return false;

                if (offset < 0)
                    return false;

                if (numberofentries < 1)
                    return false;

                int size = numberofentries * 4;
                if (source.Length < size)
                    return false;

                if ((offset < 0) || ((offset + size) > source.Length))
                    return false;

                if (destination==null )
                {
                    return false;
                }                

                if (numberofentries>destination.Length)
                {
                    return false;
                }

                System.Runtime.InteropServices.GCHandle pinPtr = System.Runtime.InteropServices.GCHandle.Alloc(source, System.Runtime.InteropServices.GCHandleType.Pinned);
                try
                {
                    IntPtr ptr = pinPtr.AddrOfPinnedObject();
                    ptr += offset;
                    System.Runtime.InteropServices.Marshal.Copy(ptr,destination,0,numberofentries);
                    
                }
                finally
                {
                    pinPtr.Free();
                }
                return (true);
            }

            /// <summary>
            /// Rebuilds the entry list from scratch with one entry per buffered record, in buffer
            /// order, and always returns true.
            /// </summary>
            private bool ParseInfos()
            {
                _InfosOfMonitorVariablen.Clear();
                // a structure element for each index
                for (int i = 0; i < _LeseBuffer.Count; i++)
                {
                    InfoOfMonitorVariablenListEntry NewEntry = new InfoOfMonitorVariablenListEntry(_LeseBuffer.MonitorInfos[i]);
                    _InfosOfMonitorVariablen.Add(NewEntry);
                }
                return (true);
            }

#region Properties
            public InfoOfMonitorVariablenList InfosOfMonitorVariablen
            {
                get
                {
                    return (_InfosOfMonitorVariablen);
                }
            }
#endregion
#endregion 
        }

        #endregion

        #region InfoOfMonitorVariablenListEntry
        /// <summary>
        /// Holds one info record's index, list name and two read codes.
        /// MonitorVariablenGroup.ReadFromUnit uses the set code to fetch the group's variable
        /// descriptors and the ram code to fetch their values.
        /// </summary>
        public class InfoOfMonitorVariablenListEntry
        {
            private string _ListName = "";
            private string _Variable_Set_Read_Code;
            private string _Variable_Ram_Read_Code;
            private int _Index = 0;
            #region Properties
            public int Index
            {
                get
                {
                    return (_Index);
                }
            }
            public string ListName
            {
                get
                {
                    return (_ListName);
                }
            }
            public string Variable_Set_Read_Code
            {
                get
                {
                    return (_Variable_Set_Read_Code);
                }
            }
            public string Variable_Ram_Read_Code
            {
                get
                {
                    return (_Variable_Ram_Read_Code);
                }
            }
#endregion
#region Constructor
            public InfoOfMonitorVariablenListEntry(melleria.Os32PlugIns.UnitPlugIns.NewFirmwareStructure.sMonitorInfo Source)
            {
                _Index = Source.Index;
                _ListName = this.GetText(Source);
                _Variable_Set_Read_Code = CodeMonitorTexte(Source);
                _Variable_Ram_Read_Code = CodeMonitorWerte(Source);
            }

            /// <summary>
            /// Copy constructor that MonitorVariablenGroup uses so each group owns a separate entry
            /// object.
            /// </summary>
            public InfoOfMonitorVariablenListEntry(InfoOfMonitorVariablenListEntry Source)
            {
                _Index = Source.Index;
                _ListName = Source.ListName;
                _Variable_Set_Read_Code = Source.Variable_Set_Read_Code;
                _Variable_Ram_Read_Code = Source._Variable_Ram_Read_Code;
            }
#endregion	
#region AccessMethods
            /// <summary>
            /// Reads the first 23 bytes of Text and appends each non-zero byte as ASCII. Zero bytes
            /// are skipped rather than ending the string, so bytes 'A', 0, 'B' give "AB".
            /// Encoding.ASCII turns bytes above 0x7F into '?'.
            /// </summary>
            private unsafe string GetText(   melleria.Os32PlugIns.UnitPlugIns.NewFirmwareStructure.sMonitorInfo NewData)
        {
            string Result = "";
            byte[] b = new byte[1];
            for (int i = 0; i < 23; i++)
            {
                b[0] = NewData.Text[i];
                if (b[0] != 0)
                {
                  Result += Encoding.ASCII.GetString(b, 0, 1);
                }
            }
            return (Result);
        }

        /// <summary>
        /// Builds the set read code from two bytes under the same rule, so one zero byte yields a
        /// one-character code and two zero bytes yield an empty one.
        /// </summary>
        private unsafe string CodeMonitorTexte(melleria.Os32PlugIns.UnitPlugIns.NewFirmwareStructure.sMonitorInfo NewData)
        {
            string Result = "";
            byte[] b = new byte[1];
            for (int i = 0; i < 2; i++)
            {
                b[0] = NewData.CodeMonitorTexte[i];
                if (b[0] != 0)
                {
                    Result += Encoding.ASCII.GetString(b, 0, 1);
                }
            }
            return (Result);
        }

        /// <summary>
        /// Builds the ram read code from two bytes under the same zero-skipping rule as the set
        /// read code.
        /// </summary>
        private unsafe string CodeMonitorWerte(melleria.Os32PlugIns.UnitPlugIns.NewFirmwareStructure.sMonitorInfo NewData)
        {
            string Result = "";
            byte[] b = new byte[1];
            for (int i = 0; i < 2; i++)
            {
                b[0] = NewData.CodeMonitorWerte[i];
                if (b[0] != 0)
                {
                    Result += Encoding.ASCII.GetString(b, 0, 1);
                }
            }
            return (Result);
        }

#endregion
        }
        #endregion

        #region InfoOfMonitorVariablenList
        /// <summary>
        /// Info of monitorvariablen or states
        /// </summary>
        public class InfoOfMonitorVariablenList
        {
            #region Variablen
            /// <summary>
            /// the list of all paravariablen
            /// </summary>
            private List<InfoOfMonitorVariablenListEntry> _Entries = new List<InfoOfMonitorVariablenListEntry>();
            #endregion
            #region Properties
            /// <summary>
            /// gets the list of all paravariablen
            /// </summary>
            public List<InfoOfMonitorVariablenListEntry> Entries
            {
                get { return (_Entries); }
            }
            /// <summary>
            /// gets the number of elements in this list
            /// </summary>
            public int Count
            {
                get { return (_Entries.Count); }
            }
            #endregion
            #region Constructor / Destructor
#region Constructor
            public InfoOfMonitorVariablenList()
            {
            }
#endregion
#endregion				
            #region AccessMethods
            /// <summary>
            /// A null entry is ignored. Entries are compared by reference, since the shown entry
            /// class does not override Equals, so adding the same instance again moves it to the
            /// end, while a different entry with the same index is kept as a second item.
            /// </summary>
            public void Add(InfoOfMonitorVariablenListEntry newEntry)
            {
                if (newEntry == null)
                {
                    return;
                }

                // if already exists remove the old one
                if (_Entries.Contains(newEntry))
                {
                    _Entries.Remove(newEntry);
                }

                _Entries.Add(newEntry);
            }
            public void Clear()
            {
                _Entries.Clear();
            }
            #endregion        
        }
        #endregion

        #region class MonitorVariablenGroup
        /// <summary>
        /// Eine Gruppe von Monitorvariablen
        /// Beispielsweise Fehler, Warnung, Monitorwerte, Dateninkosistenz
        /// </summary>
        public class MonitorVariablenGroup
        {
            public int Index
            {
                get
                {
                    return _Index;
                }
            }
            public InfoOfMonitorVariablenListEntry ReadInfos
            {
                get
                {
                    return (_ReadInfos);
                }
            }
            public MonitorVariablenGroupData LeseBuffer
            {
                get
                {
                    return (_LeseBuffer);
                }
            }
            public Os32FileWrapper FileWrapper
            {
                get
                {
                    return _FileWrapper;
                }
            }
            public void SetFileWrapper(ref Os32FileWrapper Source)
            {
                _FileWrapper = Source;
            }
            private int _Index = 0;
            private InfoOfMonitorVariablenListEntry _ReadInfos = null;
            private MonitorVariablenGroupData _LeseBuffer = new MonitorVariablenGroupData();
            private Os32FileWrapper _FileWrapper = null;
            /// <summary>
            /// Copies the entry so later changes to the shared info list do not alter this group's
            /// read codes; Index comes from the source entry.
            /// </summary>
            public MonitorVariablenGroup(InfoOfMonitorVariablenListEntry ReadInfos)
            {
                _ReadInfos = new InfoOfMonitorVariablenListEntry(ReadInfos);
                _Index = ReadInfos.Index;
            }

            /// <summary>
            /// Performs two reads. The set code returns descriptor records, and the ram code
            /// returns one int per descriptor, paired by position. For example, with a 28-byte
            /// record an 84-byte first reply gives 3 descriptors, and the second reply must hold at
            /// least 12 bytes, of which the first 12 become values. A first reply with no whole
            /// record gives a count of 0, which ByteArrayToRefIntArray rejects, so the group read
            /// fails.
            /// </summary>
            public bool ReadFromUnit()
            {
                if (_FileWrapper == null)
                {
                    return (false);
                }
                if (_ReadInfos == null)
                {
                    return false;
                }

                // Clear empties only the descriptors; the values from an earlier read stay until
                // SetParameterValues replaces them.
                _LeseBuffer.Clear();
                Os32FileWrapper.sResultByteArray Result = new Os32FileWrapper.sResultByteArray();
                Code CurrentReadCode = new Code(_ReadInfos.Variable_Set_Read_Code);
                Result = _FileWrapper.ReadByteArray(CurrentReadCode, 65536);
                if (Result.Result < 0)
                {
                    return (false);
                }
                int ResultCounter = Result.Value.Length;
                int SizeOfStruct = System.Runtime.InteropServices.Marshal.SizeOf(typeof(sMonitorVariableEntry));
                // Counts whole records only; this count sizes the value read below so values line
                // up with descriptors.
                int NumberOfEntries = ResultCounter / SizeOfStruct;
                sMonitorVariableEntry Data1;
                int i = 0;
                int[] HelpBuffer;
                while (ResultCounter > i)
                {
                    object myObject = ByteArrayToStruct(Result.Value, i);
                    if (myObject != null)
                    {
                        Data1 = (sMonitorVariableEntry)myObject;
                        _LeseBuffer.Add(Data1);
                    }
                    i += SizeOfStruct;
                }

                CurrentReadCode = new Code(_ReadInfos.Variable_Ram_Read_Code);
                Result = _FileWrapper.ReadByteArray(CurrentReadCode, 65536);
                if (Result.Result < 0)
                {
                    return (false);
                }
                HelpBuffer = new int[NumberOfEntries];
                if (ByteArrayToRefIntArray(Result.Value,0,NumberOfEntries, ref HelpBuffer) == false)
                {
                    return (false);
                }
                // Stores a copy of the values, so HelpBuffer is not kept by the group data.
                _LeseBuffer.SetParameterValues(HelpBuffer);

                return (true);
            }

            /// <summary>
            /// Same pinned copy as the info reader's helper, but for sMonitorVariableEntry records.
            /// </summary>
            private static object ByteArrayToStruct(byte[] array, int offset)
            {
                if (array == null)
                    return null;

                int size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(sMonitorVariableEntry));

                if (array.Length < size)
                    return null;

                if ((offset < 0) || ((offset + size) > array.Length))
                    return null;

                object result;

                System.Runtime.InteropServices.GCHandle pinPtr = System.Runtime.InteropServices.GCHandle.Alloc(array, System.Runtime.InteropServices.GCHandleType.Pinned);
                try
                {
                    IntPtr ptr = pinPtr.AddrOfPinnedObject();
                    ptr += offset;
                    result = System.Runtime.InteropServices.Marshal.PtrToStructure(ptr, typeof(sMonitorVariableEntry));
                }
                finally
                {
                    pinPtr.Free();
                }

                return result;
            }


            /// <summary>
            /// Same bounds rules and copy as the info reader's helper: numberofentries ints times 4
            /// bytes must fit from offset.
            /// </summary>
            static bool ByteArrayToRefIntArray(byte[] source, int offset, int numberofentries, ref int[] destination)
            {
                if (source == null)
                    return false;

                if (offset < 0)
                    return false;

                if (numberofentries < 1)
                    return false;

                int size = numberofentries * 4;
                if (source.Length < size)
                    return false;

                if ((offset < 0) || ((offset + size) > source.Length))
                    return false;

                if (destination == null)
                {
                    return false;
                }

                if (numberofentries > destination.Length)
                {
                    return false;
                }

                System.Runtime.InteropServices.GCHandle pinPtr = System.Runtime.InteropServices.GCHandle.Alloc(source, System.Runtime.InteropServices.GCHandleType.Pinned);
                try
                {
                    IntPtr ptr = pinPtr.AddrOfPinnedObject();
                    ptr += offset;
                    System.Runtime.InteropServices.Marshal.Copy(ptr, destination, 0, numberofentries);

                }
                finally
                {
                    pinPtr.Free();
                }
                return (true);
            }
        }
        #endregion

        #region MonitorVariablenGroupList

        public class MonitorVariablenGroupList
        {
            public List<MonitorVariablenGroup> VariablenGroup
            {
                get
                {
                    return _VariablenGroup;
                }

            }

            public Os32FileWrapper FileWrapper
            {
                get
                {                    
                    return _FileWrapper;
                }
            }

            public void SetFileWrapper(ref Os32FileWrapper Source)
            {
                _FileWrapper = Source;
            }

            public InfoOfMonitorVariablenList InfosOfMonitorVariablen
            {
                get
                {
                    return _infosOfMonitorVariablen;
                }
            }

            public void Clear()
            {
                _VariablenGroup.Clear();
            }
            public void Add(MonitorVariablenGroup newEntry)
            {
                if (newEntry == null)
                {
                    return;
                }
                else
                {
                    _VariablenGroup.Add(newEntry);
                }
            }
            private List<MonitorVariablenGroup> _VariablenGroup = new List<MonitorVariablenGroup>();
            private Os32FileWrapper _FileWrapper = null;
            /// <summary>
            /// Stays null until GenerateReadingList stores the source's list by reference, without
            /// copying it.
            /// </summary>
            private InfoOfMonitorVariablenList _infosOfMonitorVariablen = null;
#region Constructor
            public MonitorVariablenGroupList()
            {
            }
#endregion
#region Destructor
#endregion
#region access
          /// <summary>
          /// A null source or an empty info list returns false and leaves the existing groups
          /// unchanged. Otherwise the groups are replaced by one per info entry, in list order, and
          /// each receives the wrapper this list holds at that moment.
          /// </summary>
          public bool GenerateReadingList(MonitorVariablenInfos Source)
            {
                if (Source == null)
                {
                    return false;
                }

                 _infosOfMonitorVariablen = Source.InfosOfMonitorVariablen;

                 if (_infosOfMonitorVariablen.Count == 0)
                 {
                     return false;
                 }

                _VariablenGroup.Clear();

                // a structure element for each index
                for (int i = 0; i < _infosOfMonitorVariablen.Count; i++)
                {
                    InfoOfMonitorVariablenListEntry NewEntry = _infosOfMonitorVariablen.Entries[i];

                    MonitorVariablenGroup NewGroup = new MonitorVariablenGroup(NewEntry);
                    NewGroup.SetFileWrapper(ref _FileWrapper);
                    _VariablenGroup.Add(NewGroup);
                }
                return (true);
            }

            /// <summary>
            /// Reads the groups in order and stops at the first failure, so earlier groups hold new
            /// data while later ones keep what they read before.
            /// </summary>
            public bool ReadFromUnit()
            {
                if (_FileWrapper == null)
                {
                    return (false);
                }
                for (int i = 0; i < _VariablenGroup.Count; i++)
                {
                    MonitorVariablenGroup Group = _VariablenGroup[i];

                    if (Group.ReadFromUnit() == false)
                    {
                        return (false);
                    }
                }
                return (true);
            }
#endregion
        }


        #endregion

        #region class MonitorVariablenGroupData
        /// <summary>
        /// Keeps one group's descriptors in Monitors and its raw values in ParaValues, matched by
        /// position.
        /// </summary>
        public class MonitorVariablenGroupData
        {
            #region Properties

            public List<Os32MonitorPN350Plugin.sMonitorVariableEntry> Monitors
            {
                get
                {
                    return _Monitors;
                }
            }

            public int[] ParaValues
            {
                get
                {
                    return paravalues;
                }
            }

            public int Count
            {
                get
                {
                    return _Monitors.Count;
                }
            }
#endregion

            private List<sMonitorVariableEntry> _Monitors = new List<sMonitorVariableEntry>();
            /// <summary>
            /// Null until the first SetParameterValues; Clear does not reset it.
            /// </summary>
            private int[] paravalues = null;
            #region Constructor
            public MonitorVariablenGroupData()
            {
                _Monitors.Clear();
            }
#endregion
            #region Funktions
            public void Clear()
            {
                _Monitors.Clear();
            }

            /// <summary>
            /// Returns the count after adding, which is the 1-based position of the new descriptor.
            /// </summary>
            public int Add(sMonitorVariableEntry newentry)
            {
                _Monitors.Add(newentry);
                return (_Monitors.Count);
            }

            /// <summary>
            /// A null array is ignored and the previous values stay. Otherwise an own copy is made,
            /// so later changes to the caller's array do not show up here.
            /// </summary>
            public void SetParameterValues(int[] ParaValues)
            {
                if (ParaValues == null)
                {
                    return;
                }
                int count = ParaValues.Length;
                paravalues = new int[count];
                for (int i=0;i<count;i++)
                {
                    paravalues[i] = ParaValues[i];
                }

            }
#endregion
        }
#endregion

#region Structur MonitorVariablenInfos
        /// <summary>
        /// Descriptor record that is copied straight from the unit's reply bytes, so field order
        /// and sizes must match that layout. It holds 24 inline text bytes, a ushort index and 2
        /// code bytes, which under sequential layout gives a marshaled size of 28.
        /// </summary>
        public unsafe struct sMonitorVariableEntry
        {
            public fixed byte Text[24];
            public ushort Index;
            public fixed byte Code[2];
        }
        #endregion
    }
}
