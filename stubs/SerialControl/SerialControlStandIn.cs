// Stand-in for the serial-control library (the device plug-in "serial" behind Os32FileWrapper)
// together with the Os32 unit on its serial line; neither can be had here, and Mono's SerialPort
// cannot open a pseudo-terminal. It serves the wrapper's mailbox and answers each request as the
// unit would, from the codes of a data file (Os32Unit.xml beside it), keeping written values.
//
// A host wires it like this:
//   Os32FileWrapper wrapper = new Os32FileWrapper();
//   SerialControlStandIn device = new SerialControlStandIn();
//   device.Load(Path.Combine(Application.StartupPath, "Os32Unit.xml")); // false: no file, a silent unit
//   device.SerialConfigs = unitFamilies.SerialConfigs;  // optional: the families' port settings
//   device.MailBox = wrapper.MailBox;                    // the device end of that wrapper's pipe
//   wrapper.Device = device;
//   device.Open();
//   ...
//   device.Dispose();
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Xml;
using melleria.Devices.Serial;
using melleria.Messaging;
using melleria.PlugIn;
using melleria.protocol;

namespace melleria.SerialControl
{
    public class SerialControlStandIn : IOsDevicePlugInBase, IDisposable
    {
        private const byte STX = 0x02;
        private const byte ETX = 0x03;
        private const byte ACK = 0x06;
        private const byte NAK = 0x15;
        private static readonly Encoding Latin1 = Encoding.GetEncoding(28591);

        private class UnitCode
        {
            public byte[] Value = new byte[0];
            public bool IsNumber;
            public bool IsText;
            public int? Min;
            public int? Max;
            public byte[] Done;
        }

        private Dictionary<string, UnitCode> _Codes = new Dictionary<string, UnitCode>();
        private bool _Answers = false;
        private int _ReplyTimeout = 500;
        private IMailBox _MailBox;
        private SerialConfigsDataList _SerialConfigs;
        private string _PortName = "";
        private string _BaudRate = "";
        private string _Setting = "";
        private bool _IsPortOpen = false;
        private eCommunicationSpeed _Speed = eCommunicationSpeed.Standard;
        private Thread _Worker;
        private volatile bool _Stop = false;

        /// <summary>
        /// The device end of the wrapper's mail pipe (Os32FileWrapper.MailBox).
        /// </summary>
        public IMailBox MailBox { get { return _MailBox; } set { _MailBox = value; } }

        /// <summary>
        /// The serial configurations that the admin commands choose from; at first the built-in
        /// default. Setting them takes the default setting of their current configuration.
        /// </summary>
        public SerialConfigsDataList SerialConfigs
        {
            get { return _SerialConfigs; }
            set
            {
                _SerialConfigs = value;
                TakeSetting(SerialSettingsDataList.cDefaultSettingName);
            }
        }

        public string CurrentSetting { get { return _PortName + ":" + _BaudRate + ";" + _Setting; } }

        public SerialControlStandIn()
        {
            SerialConfigs = new SerialConfigsDataList();
        }

        /// <summary>
        /// Reads the unit's codes. Without the file the unit stays silent and false is returned.
        /// </summary>
        public bool Load(string DataFile)
        {
            _Codes.Clear();
            _Answers = false;
            if (!File.Exists(DataFile))
                return false;

            XmlDocument Doc = new XmlDocument();
            Doc.Load(DataFile);
            XmlElement Root = Doc.DocumentElement;
            _Answers = Root.GetAttribute("Answers") != "no";
            if (Root.HasAttribute("ReplyTimeout"))
                _ReplyTimeout = int.Parse(Root.GetAttribute("ReplyTimeout"), CultureInfo.InvariantCulture);
            foreach (XmlElement Node in Root.GetElementsByTagName("Code"))
                _Codes[Node.GetAttribute("Id")] = ReadCode(Node);
            return true;
        }

        private static UnitCode ReadCode(XmlElement Node)
        {
            UnitCode Code = new UnitCode();
            if (Node.HasAttribute("Number"))
            {
                Code.IsNumber = true;
                Code.Value = Latin1.GetBytes(int.Parse(Node.GetAttribute("Number"), CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));
            }
            else if (Node.HasAttribute("Text"))
            {
                Code.IsText = true;
                Code.Value = Latin1.GetBytes(Node.GetAttribute("Text"));
            }
            else if (Node.HasAttribute("Ints"))
            {
                List<byte> Bytes = new List<byte>();
                foreach (string Part in Node.GetAttribute("Ints").Split(','))
                {
                    int Value = int.Parse(Part.Trim(), CultureInfo.InvariantCulture);
                    Bytes.AddRange(new byte[] { (byte)(Value >> 24), (byte)(Value >> 16), (byte)(Value >> 8), (byte)Value });
                }
                Code.Value = Bytes.ToArray();
            }
            else if (Node.HasAttribute("Bytes"))
            {
                string[] Parts = Node.GetAttribute("Bytes").Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                Code.Value = Array.ConvertAll(Parts, Part => Convert.ToByte(Part, 16));
            }
            if (Node.HasAttribute("Min"))
                Code.Min = int.Parse(Node.GetAttribute("Min"), CultureInfo.InvariantCulture);
            if (Node.HasAttribute("Max"))
                Code.Max = int.Parse(Node.GetAttribute("Max"), CultureInfo.InvariantCulture);
            if (Node.HasAttribute("Done"))
                Code.Done = Latin1.GetBytes(Node.GetAttribute("Done"));
            return Code;
        }

        #region IOsDevicePlugInBase

        public object GetNewSetting(string Setting)
        {
            string[] Bits = Setting.Split(':');
            if (Bits.Length != 2 || Bits[1].Split(';').Length != 2)
                return null;
            string[] Bits2 = Bits[1].Split(';');
            return new SerialSettingsDataEntry(Bits[0], Bits2[0], Bits2[1]);
        }

        public object GetNewSetting(string Name, string Value)
        {
            switch (Name)
            {
                case "Baudrate":
                    return new SerialSettingsDataEntry(_PortName, Value, _Setting);
                case "Setting":
                    return new SerialSettingsDataEntry(_PortName, _BaudRate, Value);
                default:
                    return null;
            }
        }

        public bool Setup(object Setting)
        {
            SerialSettingsDataEntry Entry = Setting as SerialSettingsDataEntry;
            if (Entry == null)
                return false;
            _PortName = Entry.Name;
            _BaudRate = Entry.BaudRate;
            _Setting = Entry.Setting;
            return true;
        }

        /// <summary>
        /// Opens the port with the current setting and starts serving the mailbox.
        /// </summary>
        public bool Open()
        {
            _IsPortOpen = true;
            if (_Worker == null)
            {
                _Worker = new Thread(Serve);
                _Worker.IsBackground = true;
                _Worker.Start();
            }
            return true;
        }

        #endregion

        public void Dispose()
        {
            _Stop = true;
            if (_Worker != null)
                _Worker.Join(_ReplyTimeout + 1000);
        }

        private void Serve()
        {
            while (!_Stop)
            {
                IMailBox Box = _MailBox;
                MessageBase Request = Box == null ? null : Box.Read();
                if (Request == null)
                    Thread.Sleep(5);
                else
                    Box.Write(Answer(Request));
            }
        }

        /// <summary>
        /// The request's LogTime spans the exchange on the line.
        /// </summary>
        private MessageBase Answer(MessageBase Request)
        {
            Request.LogTime.SetStartTime();
            IMessageDataInfo Data;
            AdminData Admin = Request.Data as AdminData;
            ProtocolBase Protocol = Request.Data as ProtocolBase;
            if (Admin != null)
                Data = AnswerAdmin(Admin);
            else if (!_IsPortOpen)
                Data = new ErrorDataBase(ErrorReporting.eError.COMMUNICATION_ERROR, "Port " + _PortName + " is closed");
            else if (Protocol == null || !_Answers || !IsAddressed(Protocol))
            {
                Thread.Sleep(_ReplyTimeout);
                Data = new ErrorDataBase(ErrorReporting.eError.COMMUNICATION_ERROR, "No answer from the unit");
            }
            else
                Data = AnswerUnit(Protocol);
            Request.LogTime.SetEndTime();
            return new MessageBase(Request.Priority, Request.Sender, "serial", Data, Request.Id);
        }

        private AdminData AnswerAdmin(AdminData Admin)
        {
            bool IsSuccessful = true;
            string Answer = "";
            switch (Admin.Cmd)
            {
                case eAdminMessageCmds.AdminCmdOpen:
                    _IsPortOpen = true;
                    break;
                case eAdminMessageCmds.AdminCmdClose:
                    _IsPortOpen = false;
                    break;
                case eAdminMessageCmds.AdminCmdSetConfigurationName:
                    IsSuccessful = _SerialConfigs.SetCurrent(Admin.Data.Substring(Admin.Data.IndexOf('=') + 1));
                    break;
                case eAdminMessageCmds.AdminCmdSetupConfigInit:
                    IsSuccessful = TakeSetting(SerialSettingsDataList.cInitialisationSettingName);
                    break;
                case eAdminMessageCmds.AdminCmdSetupConfigStandard:
                    IsSuccessful = TakeSetting(SerialSettingsDataList.cDefaultSettingName);
                    break;
                case eAdminMessageCmds.AdminCmdGetCurentState:
                    Answer = (_IsPortOpen ? eDeviceState.Open : eDeviceState.Closed).ToString();
                    break;
                case eAdminMessageCmds.AdminCmdGetCurrentCommunicationSpeedState:
                    Answer = _Speed.ToString();
                    break;
                case eAdminMessageCmds.AdminCmdChangeToCommunicationSpeedFast:
                    _Speed = eCommunicationSpeed.Fast;
                    break;
                case eAdminMessageCmds.AdminCmdChangeToCommunicationSpeedStandard:
                    _Speed = eCommunicationSpeed.Standard;
                    break;
            }
            return new AdminData(Admin.Cmd, Answer, IsSuccessful);
        }

        /// <summary>
        /// Takes the port and a named setting of the current serial configuration.
        /// </summary>
        private bool TakeSetting(string Name)
        {
            SerialSettingsDataList Settings = _SerialConfigs.Current.SerialSettings;
            SerialSettingsDataEntry Entry;
            if (!Settings.Settings.TryGetValue(Name, out Entry))
                return false;
            if (Settings.PortName.Length > 0)
                _PortName = Settings.PortName;
            _BaudRate = Entry.BaudRate;
            _Setting = Entry.Setting;
            return true;
        }

        /// <summary>
        /// The unit listens at the address held by code 90.
        /// </summary>
        private bool IsAddressed(ProtocolBase Request)
        {
            UnitCode Address;
            if (!_Codes.TryGetValue("90", out Address) || !Address.IsNumber)
                return true;
            return NumberOf(Address) == Request.Source.Value;
        }

        private static int NumberOf(UnitCode Code)
        {
            return int.Parse(Latin1.GetString(Code.Value), CultureInfo.InvariantCulture);
        }

        private ResultData AnswerUnit(ProtocolBase Request)
        {
            UnitCode Code;
            string CodeName = Request.Code.Value;
            if (!_Codes.TryGetValue(CodeName, out Code))
                return new ResultData(ErrorReporting.eError.CODE_UNKNOWN, "Code " + CodeName + " unknown", new byte[] { NAK });

            Write WriteRequest = Request as Write;
            if (WriteRequest != null)
                return WriteCode(Code, WriteRequest);

            byte[] Data;
            ReadLarge Large = Request as ReadLarge;
            if (Large != null)
            {
                // A block: its length in two bytes, high byte first, then the bytes.
                int Length = Math.Min(Code.Value.Length, Math.Min(Large.BufferLength, 0xFFFF));
                Data = new byte[2 + Length];
                Data[0] = (byte)(Length >> 8);
                Data[1] = (byte)Length;
                Array.Copy(Code.Value, 0, Data, 2, Length);
            }
            else if (Request is ReadBin)
            {
                if (!Code.IsNumber)
                    return Refused(CodeName);
                int Value = NumberOf(Code);
                string Hex = (Value >= short.MinValue && Value <= ushort.MaxValue) ? (Value & 0xFFFF).ToString("X4") : Value.ToString("X8");
                Data = Latin1.GetBytes("H" + Hex);
            }
            else
                Data = Code.Value;
            return new ResultData(1, "", Frame(CodeName, Data));
        }

        private ResultData WriteCode(UnitCode Code, Write Request)
        {
            if (Request.Bytes != null)
            {
                if (Code.IsNumber)
                    return Refused(Request.Code.Value);
                // A text sent as bytes ends at its first 0 byte, as in the unit.
                Code.Value = Code.IsText ? Latin1.GetBytes(Latin1.GetString(Request.Bytes).Split('\0')[0]) : Request.Bytes;
            }
            else if (Request.Value != null)
            {
                if (Code.IsNumber)
                {
                    int Value;
                    if (!int.TryParse(Request.Value, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out Value) || Value < Code.Min || Value > Code.Max)
                        return Refused(Request.Code.Value);
                    Code.Value = Latin1.GetBytes(Value.ToString(CultureInfo.InvariantCulture));
                }
                else
                    Code.Value = Latin1.GetBytes(Request.Value);
            }
            if (Code.Done != null)
                Code.Value = Code.Done;
            return new ResultData(1, "", new byte[] { ACK });
        }

        private static ResultData Refused(string CodeName)
        {
            return new ResultData(ErrorReporting.eError.WRONG_PARAMETER, "Code " + CodeName + ": value refused", new byte[] { NAK });
        }

        /// <summary>
        /// STX, the two code characters, the data, ETX and the block check: the XOR of all bytes
        /// after STX up to ETX.
        /// </summary>
        private static byte[] Frame(string CodeName, byte[] Data)
        {
            byte[] Paket = new byte[Data.Length + 5];
            Paket[0] = STX;
            Paket[1] = (byte)CodeName[0];
            Paket[2] = (byte)CodeName[1];
            Array.Copy(Data, 0, Paket, 3, Data.Length);
            Paket[Paket.Length - 2] = ETX;
            byte Bcc = 0;
            for (int i = 1; i < Paket.Length - 1; i++)
                Bcc ^= Paket[i];
            Paket[Paket.Length - 1] = Bcc;
            return Paket;
        }
    }
}
