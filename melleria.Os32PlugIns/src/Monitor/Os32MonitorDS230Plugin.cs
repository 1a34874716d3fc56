/*
 * A monitor plugin child that shows unit variables on a DS230 interface control. It keeps a family
 * list of monitor definitions, picks the current family by name (DS230, DS250 or another standard
 * version), and exposes that family's current variables. Variables to show go into a queue while
 * the child is inactive. Once IsActive sets the state to Active, each CycleUpdate reads the next
 * variable in turn, optionally logs its value, and passes it to the interface. A bound "~0"
 * monitor parameter supplies a page number and a status, and status 1 or 4 switches the family's
 * current variable list to that page.
 */
using melleria.Os32PlugIns.Wrapper;
using System;
using System.Xml;
using melleria.PlugIn;
using System.Windows.Forms;
using System.Collections.Generic;
using melleria.Os32PlugIns.UnitInfo;
using System.Threading;
using System.IO;

namespace melleria.Os32PlugIns.Monitor
{
    /// <summary>
    /// Several calls cast Interface to Os32MonitorDS230Interface, so it must hold that control type
    /// before SetToSafetyUnit or SetupFamilyName run. In CycleUpdate such a failure is caught and
    /// discarded.
    /// </summary>
    public class Os32MonitorDS230Plugin : IMonitorPlugin
    {
        #region Properties
        #region IMonitorPlugin

        private string _Name;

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

        private bool _IsActive = false;
        /// <summary>
        /// Setting true moves State to Active, which CycleUpdate needs before it reads variables;
        /// false moves it back to Connected. While true, Enqueue, QueueClear and
        /// SetLoggingInIntervals do nothing.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return _IsActive;
            }
            set
            {
                if (value)
                {
                    _State = eChildState.Active;
                    // Only the variable at the front has its logging cleared, and it moves to the
                    // back of the queue, so the rotation order shifts by one.
                    if (_WorkingQueue.Count > 0)
                    {
                        Variable V = _WorkingQueue.Dequeue();
                        V.ClearLogging();
                        _WorkingQueue.Enqueue(V);
                    }
                }
                else
                {
                    _State = eChildState.Connected;
                }
                _IsActive = value;
            }
        }

        private OsPlugInBase mParent = null;
        public OsPlugInBase Parent
        {
            get { return mParent; }
            set { mParent = value; }
        }

        private UserControl _Interface = null;
        public UserControl Interface
        {
            get
            {
                return (_Interface);
            }
            set
            {
                _Interface = value;
            }
        }

        private eChildState _State = eChildState.Unknown;
        public eChildState State { get { return _State; } }

        private IOsPluginChild _Container = null;
        public IOsPluginChild Container
        {
            get { return _Container; }
            set { _Container = value; }
        }
        #endregion

        private bool _IsSafetyUnit = false;
        public bool IsSafetyUnit { get { return _IsSafetyUnit; } }

        /// <summary>
        /// Throws when Interface is null or holds another control type.
        /// </summary>
        public void SetToSafetyUnit(bool IsSafetyUnit)
        {
            _IsSafetyUnit = IsSafetyUnit;

            Os32MonitorDS230Interface OsMonitorDs230Interface = (Os32MonitorDS230Interface)_Interface;
            OsMonitorDs230Interface.SetToSafetyUnit(IsSafetyUnit);
        }

        //#################################################
        //## the data information for the safety data
        //#################################################
        private SafetyUnitInformation _SafetyUnitInformation = null;                            // the version information and so on

        /// <summary>
        /// the message for n:1 transmission. THis information is interpreted by the safety
        /// handler in the PlugIn interface and redirected to the unit as a safety message.
        /// </summary>
        public object SafetyUnitInformationMessage
        {
            get
            {
                return (_SafetyUnitInformation);
            }
        }

        /// <summary>
        /// Sets, that the unit gives specific safety information to the world.
        /// </summary>
        public bool GiveSafetyUnitInformation
        {
            get
            {
                return false;
            }
        }
        
        /// <summary>
        /// Interface function to update the safety version information to the
        /// interface of the child
        /// </summary>
        /// <param name="Data">the message, as interpreted by the unit</param>
        public void UpdateUnitSafetyInformation(Object Data)
        {
        }

        bool _LoggingInIntervals = false;
        TimeSpan _LogInterval = new TimeSpan(0, 0,0,0,0);   // set to zero.

        /// <summary>
        /// Ignored while active, so the logging mode cannot change during a running cycle. With
        /// Enable true, CycleUpdate logs a value only when more than Interval has passed since the
        /// variable's last log entry. The default zero interval lets any later reading through.
        /// </summary>
        public void SetLoggingInIntervals(bool Enable, TimeSpan Interval)
        {
            if(!_IsActive)
            {
                _LoggingInIntervals = Enable;
                _LogInterval = new TimeSpan(Interval.Ticks);
            }
        }

        public bool Init()
        {
            return true;
        }
        #endregion

        private melleria.Os32PlugIns.Wrapper.Os32FileWrapper _FileWrapper = null;
        public Os32FileWrapper FileWrapper
        {
            get
            {
                return _FileWrapper;        // if null, not laoded by the plugin!s
            }

        }

        /// <summary>
        /// Forwards the same wrapper to the family list, so both use one wrapper.
        /// </summary>
        public void SetFileWrapper(ref Os32FileWrapper Source)
        {
            _FileWrapper = Source;
            _OsMonitorUnitFamilyList.SetFileWrapper(ref Source);
        }

        private UnitFamily mUnitFamily = null;
        public UnitFamily UnitFamily
        {
            get
            {
                return mUnitFamily;
            }
            set
            {
                mUnitFamily = value;
            }
        }

        /// <summary>
        /// Null when the family in use has no current entry; otherwise the variables of that entry.
        /// </summary>
        public Variablen Data
        {
            get
            {
                if (_Os100MonitorFamily.Current == null)
                {
                    return null;
                }
                return _Os100MonitorFamily.Current.Variablen;
            }
        }

        #region Constructor
        public Os32MonitorDS230Plugin()
        {
            InitData(this.GetType().Name);
        }

        public Os32MonitorDS230Plugin( string Name )
        {
            InitData( Name );
        }

        /// <summary>
        /// State stays Initializing until both the family list and the value binders exist, then
        /// becomes Connected, not Active. IsActive has to be set before CycleUpdate reads anything.
        /// </summary>
        private void InitData(string Name)
        {
            _State = eChildState.Initializing;          // before init all data

            _Name = Name;
            InitOsMonitorUnitFamilyList();
            InitValueBinders();

            _State = eChildState.Connected;             // finished
        }
        #endregion
        #region extendedClass

        /// <summary>
        /// Starts true and is recomputed by SetupFamilyName. UpdateInterfaceStatusValue acts only
        /// when this flag or WorkingAsExtendedMonitor is true.
        /// </summary>
        private bool _WorkingAsSafetyMonitor = true;
        /// <summary>
        /// Determines, if the monitor works as a safety monitor 
        /// </summary>
        public bool WorkingAsSafetyMonitor
        {
            get
            {
                return _WorkingAsSafetyMonitor;
            }
        }

        private bool _WorkingAsExtendedMonitor = false;
        /// <summary>
        /// Determines, if the monitor works as an extended monitor 
        /// </summary>
        public bool WorkingAsExtendedMonitor
        {
            get
            {
                return _WorkingAsExtendedMonitor;
            }
        }

        #region Familienliste
        /// <summary>
        /// which monitors are know and which valueentries can be used for the monitor page update
        /// </summary>
        OsMonitorUnitFamilyList _OsMonitorUnitFamilyList = new OsMonitorUnitFamilyList();
        /// <summary>
        /// Read only property
        /// </summary>
        public OsMonitorUnitFamilyList OsMonitorUnitFamilyList
        {
            get { return _OsMonitorUnitFamilyList; }
        }
        #endregion
        /// <summary>
        /// the family parameter for the DS230 from the familylist
        /// </summary>
        OsMonitorUnitFamily _Os100MonitorDs230Family = null;
        /// <summary>
        /// Read only property
        /// </summary>
        public OsMonitorUnitFamily Os100MonitorDs230Family
        {
            get { return _Os100MonitorDs230Family; }
        }

        /// <summary>
        /// the family parameter for the DS250 from the familylist
        /// </summary>
        OsMonitorUnitFamily _Os100MonitorDs250Family = null;
        /// <summary>
        /// Read only property
        /// </summary>
        public OsMonitorUnitFamily Os100MonitorDs250Family
        {
            get { return _Os100MonitorDs250Family; }
        }

        /// <summary>
        /// The family in use: Data, Save and the "~0" status handling all go through this
        /// reference. SetMonitorFamily points it at the DS230 or DS250 family, and SetupFamilyName
        /// points it at the family list's current entry.
        /// </summary>
        OsMonitorUnitFamily _Os100MonitorFamily = null;
        /// <summary>
        /// Read only
        /// transfers the reference of standard or extended classes
        /// </summary>
        public OsMonitorUnitFamily Os100MonitorFamily
        {
            get { return _Os100MonitorFamily; }
        }


        /// <summary>
        /// Inits the monitorfamily lists
        /// </summary>
        private void InitOsMonitorUnitFamilyList()
        {
            _OsMonitorUnitFamilyList.SetCurrent("SAFETYSTANDARD");
            _Os100MonitorDs230Family = _OsMonitorUnitFamilyList.Current;
            _Os100MonitorDs250Family = _Os100MonitorDs230Family;

            _Os100MonitorFamily = _Os100MonitorDs230Family;
        }

        /// <summary>
        /// Sets the monitorfamilylist to standard
        /// </summary>
        /// <param name="Name">the name; ds230 or ds250</param>
        public void SetMonitorFamily(string Name)
        {
            if(Name.ToUpper().Equals("DS250"))
            {
                _Os100MonitorFamily = _Os100MonitorDs250Family;
            }
            else
            {
                _Os100MonitorFamily = _Os100MonitorDs230Family;
            }
        }


        #endregion

        #region Binding
        public bool CanBind
        {
            get { return true; }
        }

        Dictionary<string, IParameterBinderTarget> _ValueBinders = new Dictionary<string, IParameterBinderTarget>();
        public Dictionary<string, IParameterBinderTarget> ValueBinders
        {
            get { return _ValueBinders; }
        }

        /// <summary>
        /// Registers a single parameter under the code "~0" and attaches both handlers to it, so
        /// one parameter carries both the page value and the status.
        /// </summary>
        void InitValueBinders()
        {
            _ValueBinders.Add("~0", new MonitorParameter("Serial Menu", "Serial Page", "Serial Page", "~0", 0));

            foreach (MonitorParameter Mp in _ValueBinders.Values)
            {
                Mp.ValueChanged += new EventHandler(UpdateInterfaceParameterValue);
                Mp.StatusValueChanged += new EventHandler(UpdateInterfaceStatusValue);
            }
        }

        int _MonitorParameterValue = 0;
        int _MonitorParameterStatus = 0;
        /// <summary>
        /// Only stores the value; the page switches later, when a status arrives. The value is
        /// ignored while Interface is null.
        /// </summary>
        private void UpdateInterfaceParameterValue(object sender, EventArgs e)
        {
                if (sender == null) return;
                if (_Interface == null) return;

                MonitorParameter Mp = (MonitorParameter)sender;
                if (!Mp.CodeValue.Equals("~0")) return;

            _MonitorParameterValue = Mp.Value;
        }
        /// <summary>
        /// On status 1 or 4, the current variable list is set to the page last stored by
        /// UpdateInterfaceParameterValue, so the value must arrive before the status: value 2
        /// followed by status 4 selects page 2. Other statuses, a missing interface, or a family
        /// that is neither safety nor extended leave the page alone. Exceptions are caught and
        /// discarded.
        /// </summary>
        private void UpdateInterfaceStatusValue(object sender, EventArgs e)
        {
            try
            {
                if (sender == null)
                {

                    return;
                }

                if (_Interface == null)
                {
                    return;
                }


                if (!_WorkingAsSafetyMonitor && !_WorkingAsExtendedMonitor)
                {
                    return;
                }

                MonitorParameter Mp = (MonitorParameter)sender;
                if (!Mp.CodeValue.Equals("~0"))
                {
                    return;
                }


                _MonitorParameterStatus = Mp.Status;
                switch (_MonitorParameterStatus)
                {
                    case 1:
                        _Os100MonitorFamily.Current.VariablenList.SetCurrent(_MonitorParameterValue);
                        break;
                    case 4:
                        _Os100MonitorFamily.Current.VariablenList.SetCurrent(_MonitorParameterValue);
                        break;
                }
            }
            catch (Exception excp)
            {
                string test2 = excp.Message;
            }
        }
        #endregion
        
        #region Binder interface
        public bool IsBindable
        {
            get
            {
                return true;
            }
        }

        bool _IsBinded = false;
        public bool IsBinded
        {
            get
            {
                return _IsBinded;
            }
        }
        event EventHandler<BindingChangedArgs> _BindingChanged = null;
        void OnBindingChanged(object sender, BindingChangedArgs e)
        {
            if (_BindingChanged != null)
            {
                lock (_BindingChanged)
                {
                    _BindingChanged(sender, e);
                }
            }
        }
        /// <summary>
        /// Only the first subscriber is accepted; while one is attached, further add calls are
        /// ignored. Adding raises the event to the new handler with the plugin itself as argument
        /// and marks the plugin bound. Removing raises the event with empty arguments before
        /// detaching, then clears IsBinded.
        /// </summary>
        public event EventHandler<BindingChangedArgs> BindingChanged
        {
            add
            {
                if (_BindingChanged == null)
                {
                    _BindingChanged += value;
                    OnBindingChanged(this, new BindingChangedArgs(this));
                    _IsBinded = true;
                }
            }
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

        public void SetGroupName(string Name)
        {
            if (_Interface == null)
            {
                return;
            }

            Os32MonitorDS230Interface Mdsi = (Os32MonitorDS230Interface)_Interface;
            Mdsi.SetGroupName(Name);

        }


        /// <summary>
        /// StandardVersion picks the family in the list, and SoftwareVersion picks the entry inside
        /// it. The flags are reset first, then set by substring in any case: DS250 or DS230 make it
        /// a safety monitor, FM210 an extended one. Any other name leaves both flags false, so the
        /// "~0" status is ignored. Interface must be set.
        /// </summary>
        public void SetupFamilyName(string StandardVersion, string SoftwareVersion)
        {
            _WorkingAsSafetyMonitor = false;
            _WorkingAsExtendedMonitor = false;
            _OsMonitorUnitFamilyList.SetCurrent(StandardVersion);
            _Os100MonitorFamily = _OsMonitorUnitFamilyList.Current;
            _Os100MonitorFamily.SetCurrent(SoftwareVersion);

            if (StandardVersion.ToUpper().Contains("DS250"))
            {
                _WorkingAsSafetyMonitor = true;
            }
            else if(StandardVersion.ToUpper().Contains("DS230"))
            {
                _WorkingAsSafetyMonitor = true;
            }
            else if(StandardVersion.ToUpper().Contains("FM210"))
            {
                _WorkingAsExtendedMonitor = true;
            }

            Os32MonitorDS230Interface Mdsi = (Os32MonitorDS230Interface)_Interface;
            Mdsi.SetupFamilyName(SoftwareVersion);
        }






        public object Clone()
        {
            return null;
        }

        FileInfo _FileInfo = null;
        public FileInfo FileInfo
        {
            get
            {
                return _FileInfo;
            }
        }

        XmlDocument _xmlDoc = new XmlDocument();

        /// <summary>
        /// A null or missing file keeps the SAFETYSTANDARD placeholder family and returns false.
        /// Otherwise the family list is loaded, and both DS230 and DS250 must exist in it; the
        /// family in use then resets to DS230. Any failure or exception returns false and leaves
        /// the previous family references in place.
        /// </summary>
        public bool Load(FileInfo DataFile, string FamilyName, bool newlisttype = false)
        {
            _FileInfo = DataFile;

            if (_FileInfo == null || !_FileInfo.Exists)
            {
                //fill dummies
                _Os100MonitorDs230Family = _OsMonitorUnitFamilyList["SAFETYSTANDARD"];
                _Os100MonitorDs250Family = _OsMonitorUnitFamilyList["SAFETYSTANDARD"];
                _Os100MonitorFamily = _Os100MonitorDs230Family;

                return false;
            }


            try
            {
                if (!_OsMonitorUnitFamilyList.Load(DataFile))
                {
                    return false;
                }


                if (!_OsMonitorUnitFamilyList.Exist("DS230"))
                {
                    return false;
                }
                if (!_OsMonitorUnitFamilyList.Exist("DS250"))
                {
                    return false;
                }

                _Os100MonitorDs230Family = _OsMonitorUnitFamilyList["DS230"];
                _Os100MonitorDs250Family = _OsMonitorUnitFamilyList["DS250"];
                _Os100MonitorFamily = _Os100MonitorDs230Family;

                return true;
            }
            catch
            {
                return false;
            }



        }

        /// <summary>
        /// Saves only the family in use, not the whole list.
        /// </summary>
        public bool Save()
        {
            return _Os100MonitorFamily.Save();
        }


        /// <summary>
        /// Variables shown in turn by CycleUpdate; each call takes the front one and puts it back
        /// at the end. Only Enqueue and QueueClear change it, and only while inactive.
        /// </summary>
        private Queue<Variable> _WorkingQueue = new Queue<Variable>();

        #region Work on variablenqueue

        /// <summary>
        /// Sets a Variable in the list. These variable will be read when cyclicupdate(child active) was called.
        /// </summary>
        /// <param name="item"></param>
        public void Enqueue(Variable item)
        {
            // Ignores null and any variable already queued, so each variable appears once.
            if(!IsActive)
            {
                if (item == null)
                {
                    return;
                }
                if (_WorkingQueue.Contains(item))
                {
                    return;
                }

                _WorkingQueue.Enqueue(item);
            }
        }

        /// <summary>
        /// Clear the variable list, only when not active
        /// </summary>
        public void QueueClear()
        {
            if(!_IsActive)
            {
                _WorkingQueue.Clear();
            }
        }
        #endregion

        /// <summary>
        /// Called by child every cyclus. Reads registry variables with queue and update interface
        /// </summary>
        /// <returns></returns>
        public bool CycleUpdate()
        {
            // Handles one variable per call in round-robin order: with A, B and C queued, calls
            // show A, B, C, then A again. When not Active, the variable is passed with "Offline"
            // and is not read. Returns true in all cases, also when an exception is caught.
            try
            {
                if (_State == eChildState.Active)
                {
                    Os32MonitorDS230Interface Mdsi = (Os32MonitorDS230Interface)_Interface;

                    if (_WorkingQueue.Count > 0)
                    {
                        Variable V = _WorkingQueue.Dequeue();
                        _WorkingQueue.Enqueue(V);

                        int ret = 0;
                        string Message;
                        // Logged variables are read with a timestamp. With interval logging, a
                        // reading is added only if it is more than _LogInterval after the last log
                        // entry: with a 1 s interval and the last entry at 10.0 s, a reading at
                        // 10.6 s is dropped and one at 11.2 s is kept.
                        if (V.LoggingActive)
                        {
                            // read and log
                            Os32FileWrapper.sResultStringWithTimeLog Values = new Os32FileWrapper.sResultStringWithTimeLog();
                            ret = V.Read(out Values);

                            bool doing = _LoggingInIntervals;

                            // doing=true, wir nur geloggt im log interval!
                            if (doing)
                            {
                                if (V.LogList.LastEntry != null)
                                {
                                    VariableLogEntry LastTimeEntry = V.LogList.LastEntry;
                                    if (Values.LogTime.logTime - LastTimeEntry.LogTime.logTime > _LogInterval)
                                    {
                                        V.LogList.Add(Values);
                                    }
                                }
                                else
                                {
                                    V.LogList.Add(Values);
                                }
                            }
                            else
                            {
                                V.LogList.Add(Values);
                            }
                        }
                        else
                        {
                            ret = V.Read();
                        }

                        Message = "";


                        // Only -3 has a text. Other negative results pass an empty message, the
                        // same as success.
                        switch (ret)
                        {
                            case -3:
                                Message = "Unknown code";
                                break;
                        }

                        if (ret < 0)
                        {
                            Mdsi.Update(V, Message);
                        }
                        else
                        {
                            Mdsi.Update(V, "");
                        }
                    }
                }
                else
                {
                    // if offline, write 
                    Os32MonitorDS230Interface Mdsi = (Os32MonitorDS230Interface)_Interface;
                    if (_WorkingQueue.Count > 0)
                    {
                        Variable V = _WorkingQueue.Dequeue();
                        _WorkingQueue.Enqueue(V);

                        Mdsi.Update(V, "Offline");
                    }
                }
                return true;
            }
            catch (Exception exp)
            {
                string Text = exp.Message;
                return true;
            }
        }

        public void Clear()
        {
        }
    }
}
