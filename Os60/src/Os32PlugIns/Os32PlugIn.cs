using System;
using System.Configuration;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using melleria.Devices.Serial;
using melleria.PlugIn;
using melleria.SerialControl;
using melleria.Os32PlugIns.UnitInfo;
using melleria.Os32PlugIns.Wrapper;

namespace melleria.Os32PlugIns
{
    /// <summary>
    /// NotWaiting: the host is busy with the unit (connecting, reading, an operation runs);
    /// Waiting: it waits for the user.
    /// </summary>
    public enum eOs32States
    {
        NotWaiting,
        Waiting
    }

    public class IsActiveEventArgs : ValueEventArgs<bool>
    {
        public IsActiveEventArgs(bool Value)
            : base(Value)
        {
        }
    }

    /// <summary>
    /// The root plug-in of the main program: it owns the connection to the Os32 unit (the wrapper
    /// and its device), identifies the unit with the unit information plug-in, and drives its
    /// children: their wrapper, Init, group name and safety state after a connect, and then the
    /// cycle (queued operations of the Scheduler, else each active child's CycleUpdate).
    /// </summary>
    public class Os32PlugIn : OsPlugInBase, IDisposable
    {
        private const int CycleTime = 200;

        private Os32FileWrapper _Wrapper = new Os32FileWrapper();
        private SerialControlStandIn _Device;
        private bool _IsDeviceOpen = false;
        private UnitFamiliesConfiguration _UnitFamilies = new UnitFamiliesConfiguration();
        private Os32UnitInfoPlugin _UnitInfo;
        private Scheduler _Scheduler = new Scheduler("Os32PlugIn");
        private Thread _Worker;
        private volatile bool _Stop = false;

        public eOs32States State { get; private set; }

        public bool IsConnected { get; private set; }

        /// <summary>
        /// The port setting while connected, else why there is no connection.
        /// </summary>
        public string ConnectionText { get; private set; }

        /// <summary>
        /// The stand-in unit's data file (setting Os32UnitDataFile in Os60.exe.config, relative to
        /// the program's folder; default Os32Unit.xml).
        /// </summary>
        public string UnitDataFile { get; set; }

        public string OsName { get; private set; }

        public string OsVersion { get; private set; }

        public Os32FileWrapper Os32Wrapper
        {
            get { return _Wrapper; }
        }

        public IOsDevicePlugInBase Device
        {
            get { return _Device; }
        }

        public UnitFamiliesConfiguration UnitFamilies
        {
            get { return _UnitFamilies; }
        }

        public UnitInfos UnitInfos
        {
            get { return _UnitInfo.UnitInfos; }
        }

        /// <summary>
        /// The queue the children add their operations to; the cycle runs them.
        /// </summary>
        public ISchedulerInPut Scheduler
        {
            get { return _Scheduler; }
        }

        public string CompanyId
        {
            get { return UnitInfos.CompanyId; }
            set { UnitInfos.CompanyId = value; }
        }

        /// <summary>
        /// Raised after a connect (true) or when the connection ends or fails (false), on the
        /// worker's thread.
        /// </summary>
        public event EventHandler<IsActiveEventArgs> ConnectionChanged;

        /// <summary>
        /// Texts for the user: the infos of the operations and the children's progress.
        /// </summary>
        public event EventHandler<ValueEventArgs<string>> UserInformation;

        public Os32PlugIn(Os32UnitInfoPlugin UnitInfo)
        {
            Name = "OSPlugIn";
            State = eOs32States.Waiting;
            ConnectionText = "Offline";
            string Folder = AppDomain.CurrentDomain.BaseDirectory;
            UnitDataFile = Path.Combine(Folder, ConfigurationManager.AppSettings["Os32UnitDataFile"] ?? "Os32Unit.xml");
            _UnitFamilies.Path = Folder.TrimEnd('/', '\\');
            _UnitFamilies.ReadConfigFile();
            _UnitInfo = UnitInfo;
            AddChild(UnitInfo);
        }

        public void SetOSInformation(string Name, string Version)
        {
            OsName = Name;
            OsVersion = Version;
        }

        /// <summary>
        /// Connects on the worker thread, initialises the children and cycles them until Stop.
        /// </summary>
        public void Start()
        {
            if (_Worker != null && _Worker.IsAlive)
                return;
            _Stop = false;
            _Worker = new Thread(Run);
            _Worker.IsBackground = true;
            _Worker.Start();
        }

        /// <summary>
        /// Ends the worker and the connection.
        /// </summary>
        public void Stop()
        {
            _Stop = true;
            while (_Worker != null && !_Worker.Join(50))
                Application.DoEvents();
            _Worker = null;
            Disconnect();
        }

        private void Run()
        {
            if (!Connect())
                return;
            while (!_Stop)
                Cycle();
        }

        /// <summary>
        /// Opens the device, finds the serial setting the unit answers at, reads the unit's
        /// information, finds its family and prepares the children.
        /// </summary>
        public bool Connect()
        {
            State = eOs32States.NotWaiting;
            _Device = new SerialControlStandIn();
            _Device.Load(UnitDataFile);
            _Device.SerialConfigs = _UnitFamilies.SerialConfigs;
            _Device.MailBox = _Wrapper.MailBox;
            _Wrapper.Device = _Device;
            _Device.Open();
            _IsDeviceOpen = true;
            _Wrapper.Open_msg();
            _Wrapper.Open();
            Inform("Connecting ...");

            bool Answers = false;
            foreach (SerialConfigData Config in _UnitFamilies.SerialConfigs.SerialConfigs.Values)
            {
                TakeSerialConfig(Config, false);
                if (Answers = _Wrapper.Ping())
                    break;
            }
            if (!Answers)
                return Fail("The unit does not answer at " + _Device.CurrentSetting);
            foreach (IOsPluginChild Child in Children)
                Child.SetFileWrapper(ref _Wrapper);
            if (!_UnitInfo.Init())
                return Fail("The unit information could not be read");

            UnitFamily Family = _UnitFamilies.UnitFamilies.GetFamily(_UnitFamilies.UnitFamiliesList.GetFamilySeries(UnitInfos.Unit));
            if (Family == null)
                return Fail("No unit family for " + UnitInfos.Unit + " in " + _UnitFamilies.FileName);
            _Wrapper.UnitFamily = Family;
            UnitInfos.UnitFamily = Family;
            SerialConfigData FamilyConfig;
            if (_UnitFamilies.SerialConfigs.SerialConfigs.TryGetValue(Family.Name, out FamilyConfig))
                TakeSerialConfig(FamilyConfig, UnitInfos.IsFastInitialization);

            string GroupName = UnitInfos.GetGroupName();
            bool IsSafetyUnit = UnitInfos.IsSafetyUnit;
            foreach (IOsPluginChild Child in Children)
            {
                Child.SetFileWrapper(ref _Wrapper);
                Child.SetGroupName(GroupName);
                ISafetyUnit SafetyChild = Child as ISafetyUnit;
                if (SafetyChild != null)
                    SafetyChild.SetToSafetyUnit(IsSafetyUnit);
            }
            IsConnected = true;
            ConnectionText = _Device.CurrentSetting;
            OnConnectionChanged(true);

            foreach (IOsPluginChild Child in Children)
            {
                if (Child != _UnitInfo && !_Stop)
                {
                    Inform("Reading " + Child.Name + " ...");
                    Child.Init();
                }
            }
            Inform("Connected to " + UnitInfos.UnitFamilyName);
            State = eOs32States.Waiting;
            return true;
        }

        private void TakeSerialConfig(SerialConfigData Config, bool IsFastInit)
        {
            _Wrapper.SetSerialSettings(Config);
            _Wrapper.SetupConfig_Standard(IsFastInit);
            if (Config.SerialSettings.UnitId.Length > 0)
                _Wrapper.Name = Config.SerialSettings.UnitId;
        }

        private bool Fail(string Reason)
        {
            CloseDevice();
            ConnectionText = Reason;
            Inform(Reason);
            State = eOs32States.Waiting;
            OnConnectionChanged(false);
            return false;
        }

        /// <summary>
        /// Closes the port and clears the unit's data in all children.
        /// </summary>
        public void Disconnect()
        {
            bool WasConnected = IsConnected;
            CloseDevice();
            _Scheduler.Clear();
            foreach (IOsPluginChild Child in Children)
            {
                Child.Clear();
                ISafetyUnit SafetyChild = Child as ISafetyUnit;
                if (SafetyChild != null)
                    SafetyChild.SetToSafetyUnit(false);
            }
            _Wrapper.UnitFamily = null;
            UnitInfos.UnitFamily = null;
            State = eOs32States.Waiting;
            if (WasConnected)
            {
                ConnectionText = "Offline";
                Inform("Disconnected");
                OnConnectionChanged(false);
            }
        }

        private void CloseDevice()
        {
            IsConnected = false;
            if (!_IsDeviceOpen)
                return;
            _Wrapper.Close_File();
            _Wrapper.Close();
            _Device.Dispose();
            _IsDeviceOpen = false;
        }

        /// <summary>
        /// One step of the cycle: the queued operation, or else each active child's CycleUpdate;
        /// then the safety information of the children that give it goes to all.
        /// </summary>
        public void Cycle()
        {
            IBaseOperation Operation = _Scheduler.GetOperation(0);
            if (Operation != null)
            {
                Execute(Operation);
            }
            else
            {
                foreach (IOsPluginChild Child in Children)
                {
                    if (Child.IsActive && Child != _UnitInfo)
                        Child.CycleUpdate();
                }
                Thread.Sleep(CycleTime);
            }
            foreach (IOsPluginChild Child in Children)
            {
                ISafetyUnit Giver = Child as ISafetyUnit;
                if (Giver == null || !Giver.GiveSafetyUnitInformation || Giver.SafetyUnitInformationMessage == null)
                    continue;
                foreach (IOsPluginChild Other in Children)
                {
                    ISafetyUnit Taker = Other as ISafetyUnit;
                    if (Taker != null && Taker != Giver)
                        Taker.UpdateUnitSafetyInformation(Giver.SafetyUnitInformationMessage);
                }
            }
        }

        private void Execute(IBaseOperation Operation)
        {
            State = eOs32States.NotWaiting;
            Inform(Operation.StartInfo);
            OperationWithUserInfos WithInfos = Operation as OperationWithUserInfos;
            int Result = WithInfos != null ? WithInfos.Execute(Operation.StartInfo, Inform) : Operation.Execute();
            Inform(Result > 0 ? Operation.ReadyInfo : Operation.ErrorInfo);
            State = eOs32States.Waiting;
        }

        private void Inform(string Text)
        {
            EventHandler<ValueEventArgs<string>> Handler = UserInformation;
            if (Handler != null && !string.IsNullOrEmpty(Text))
                Handler(this, new ValueEventArgs<string>(Text));
        }

        private void OnConnectionChanged(bool Connected)
        {
            EventHandler<IsActiveEventArgs> Handler = ConnectionChanged;
            if (Handler != null)
                Handler(this, new IsActiveEventArgs(Connected));
        }

        public void Dispose()
        {
            Stop();
            _Scheduler.Dispose();
            _Wrapper.Dispose();
        }
    }
}
