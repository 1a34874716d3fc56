/*
 * Presents one unit on a serial message link as a file-like object: callers read and write values
 * addressed by a code, ping the unit and send admin commands, and each call becomes a request
 * message. Every request goes through SendAndWaitForResonse, which writes it into this wrapper's
 * mailbox pipe, blocks until a reply appears there and reduces the reply to an int status. The
 * typed readers then decode the reply bytes with the GetData, GetDataBin and GetLargeData helpers.
 * Most read, write and ping members take mLockObject, and all wrappers share one static lock
 * around the request and reply exchange, so exchanges run one at a time. The peer reaches the pipe
 * through the MailBox property, and once Dispose has run, requests end in their callers' catch
 * blocks.
 */
using System;
using System.Threading;
using System.IO.Ports;

using melleria.protocol;
using melleria.PlugIn;
using melleria.Os32PlugIns.UnitInfo;
using melleria.protocol.Lecom;
using static melleria.protocol.Lecom.LecomStandard;
using melleria.Messaging;
using melleria.Devices.Serial;


namespace melleria.Os32PlugIns.Wrapper
{
    /// <summary>
    /// Holds no port of its own: all device traffic is a MessageBase written to mMailPipe, and only
    /// SetUp talks to the device plugin directly.
    /// </summary>
    public class Os32FileWrapper : IFile, IFileName, IOsFileWrapper, IOsFileBase, IOs32File, IDisposable
    {
        #region static private declaration

        /// <summary>
        /// Taken by most public read, write and ping members so a call's message building, exchange
        /// and decoding run as one unit. Monitor locks are re-entrant, so nested takes on the same
        /// thread, as when Write() calls ReadInt, do not block.
        /// </summary>
        static object mLockObject;
        /// <summary>
        /// Static, so every wrapper shares it; SendAndWaitForResonse holds it for a whole request
        /// and reply exchange.
        /// </summary>
        static object mSendAndWaitForResonseLockObject = new object();

        #endregion static private declaration

        #region private declaration
        /// <summary>
        /// Built over mOsFilename by reference in Init, so the name object and Name work on the
        /// same UnitId; handed out through FileName.
        /// </summary>
        Os32FileName _FileName;
        /// <summary>
        /// Source of CurrentSetting for Speed, Format and both SetUp overloads. Init sets it to
        /// null, and until Device is assigned those members return an empty string or
        /// COMMUNICATION_ERROR.
        /// </summary>
        IOsDevicePlugInBase mDevice;
        /// <summary>
        /// Receives the serial configuration in SetSerialSettings; exposed through Translator.
        /// </summary>
        Translator mTranslator;
        /// <summary>
        /// Flag only: Open and Close change it and send nothing to the device.
        /// </summary>
        bool mIsOpen;
        /// <summary>
        /// True only while Read(string, out byte[]) is running; no other member sets it.
        /// </summary>
        bool mIsInUse;
        /// <summary>
        /// Unit address used by every overload that takes no explicit Source or Target; Name reads
        /// and writes its Id.
        /// </summary>
        UnitId mOsFilename;
        /// <summary>
        /// Consecutive failed pings seen by Ping5Times; reset to 0 on success, on reporting failure
        /// and on any exception.
        /// </summary>
        int _Ping5TimesCounter = 0;
        /// <summary>
        /// Each wrapper has its own pipe, made by its constructor and released by its Dispose.
        /// </summary>
        MailBoxPipe mMailPipe;
        /// <summary>
        /// Only stored and returned by the UnitFamily property.
        /// </summary>
        UnitFamily mUnitFamily;
        /// <summary>
        /// Created unsignalled in Init; WaitCallBack sets it and SendAndWaitForResonse blocks on
        /// it.
        /// </summary>
        AutoResetEvent mAutoEvents;
        /// <summary>
        /// Makes Dispose(bool) run its body once; later calls do nothing.
        /// </summary>
        bool _disposed = false;
        /// <summary>
        /// Set at the start of Dispose() and polled by WaitCallBack so a pending wait ends once
        /// disposal begins.
        /// </summary>
        bool _startdisposing = false;
        /// <summary>
        /// Signature of UpdateNameEvent; the string is the new Name value.
        /// </summary>
        public delegate void UpdateNameHandler(object sender, string e);
        /// <summary>
        /// Last id given out by GetNextMessageId; 0 before the first request, so the first message
        /// gets id 1.
        /// </summary>
        ulong _MessageId = 0;
        #endregion private declaration

        #region public properties
        /// <summary>
        /// Returns the Os32FileName made in Init, which shares mOsFilename.
        /// </summary>
        public IFileName FileName
        {
            get
            {
                return _FileName;
            }
        }
        /// <summary>
        /// Can be replaced at any time; SetUp and the Speed and Format getters read it on each
        /// call.
        /// </summary>
        public IOsDevicePlugInBase Device
        {
            get
            {
                return mDevice;
            }
            set
            {
                mDevice = value;
            }
        }
        /// <summary>
        /// The instance made in Init; SetSerialSettings passes the serial config to its Os32ToPc
        /// part.
        /// </summary>
        public Translator Translator
        {
            get
            {
                return mTranslator;
            }
        }


        /// <summary>
        /// A null Settings is ignored. Otherwise the config reaches the translator first and then
        /// the config name goes to the peer as an admin message.
        /// </summary>
        public void SetSerialSettings(SerialConfigData Settings)
        {
            if (Settings != null)
            {
                // Set_Configuration_Name does a full request and reply exchange and its bool
                // result is dropped, so a failed admin send does not undo the translator change.
                mTranslator.Os32ToPc.SetSerialConfig(Settings);
                /* Anpassen Config im Filename */
                Set_Configuration_Name(Settings.Name);

            }
        }


        /// <summary>
        /// The getter and setter work on mOsFilename.Id directly.
        /// </summary>
        public string Name
        {
            get { return mOsFilename.Id; }
            // The Id is changed before the event fires, so handlers that read Name see the new
            // value.
            set
            {
                mOsFilename.Id = value;
                /* Neuzuweisung des Virtuellen Gerätenamens */
                if (UpdateNameEvent != null)
                    UpdateNameEvent(this, value);
            }
        }

        /// <summary>
        /// Raised only by the Name setter; no handler means no call.
        /// </summary>
        public event UpdateNameHandler UpdateNameEvent;

        /// <summary>
        /// Taken from the UnitId made in Init.
        /// </summary>
        public string[] NamesList
        {
            get { return mOsFilename.IdList; }
        }

        public string DefaultName
        {
            get { return mOsFilename.DefaultId; }
        }

        /// <summary>
        /// Baud part of the device's CurrentSetting, read fresh on each get; empty while Device is
        /// null.
        /// </summary>
        public string Speed
        {
            get
            {
                return GetSetUpParameter("Baud");
            }
        }

        /// <summary>
        /// Format part of the device's CurrentSetting, the text after ';'; empty while Device is
        /// null.
        /// </summary>
        public string Format
        {
            get
            {
                return GetSetUpParameter("Settings");
            }
        }
        /// <summary>
        /// Splits CurrentSetting as "name:baud;format". With "A:19200;8N1", "Baud" gives "19200",
        /// "Settings" gives "8N1" and "Name" gives "A"; any other key gives an empty string. The
        /// setting must contain ':' and, after it, ';', or the array indexing throws to the caller.
        /// </summary>
        private string GetSetUpParameter(string Name)
        {
            string ret = String.Empty;

            // No device means no setting to parse, so the empty default is returned.
            if (mDevice == null)
                return ret;

            string CurrSetting = mDevice.CurrentSetting;
            // bits[0] is the name part and bits[1] the "baud;format" part.
            string[] bits = CurrSetting.Split(new char[] { ':' });
            string[] bits2 = bits[1].Split(new char[] { ';' });
            switch (Name)
            {
                case ("Baud"):
                    ret = bits2[0];
                    break;

                case ("Settings"):
                    ret = bits2[1];
                    break;

                case ("Name"):
                    ret = bits[0];
                    break;

            }

            return ret;
        }


        /// <summary>
        /// Reflects only the last Open or Close call, not the state of the device.
        /// </summary>
        public bool IsOpen
        {
            get { return mIsOpen; }
        }
        /// <summary>
        /// Always succeeds and returns true; nothing is sent.
        /// </summary>
        public bool Open()
        {
            mIsOpen = true;
            return mIsOpen;
        }
        /// <summary>
        /// Only clears the flag; the pipe and the device are left as they are.
        /// </summary>
        public void Close()
        {
            mIsOpen = false;
        }
        /// <summary>
        /// Keeps the name and format and replaces the baud. With CurrentSetting "A:19200;8N1" and
        /// Speed "9600", the new setting is "A:9600;8N1". Returns 1 when the device accepts it,
        /// else COMMUNICATION_ERROR.
        /// </summary>
        public int SetUp(string Speed)
        {
            if (mDevice == null)
                return ErrorReporting.eError.COMMUNICATION_ERROR;


            string CurrSetting = mDevice.CurrentSetting;
            string[] bits = CurrSetting.Split(new char[] { ':' });
            string[] bits2 = bits[1].Split(new char[] { ';' });
            // bits2[1] carries the current format unchanged, so CurrentSetting must already have a
            // ';' after ':'.
            string NewSetting = bits[0] + ":" + Speed + ";" + bits2[1];

            // GetNewSetting turns the text into the device's setting object, and Setup applies it.
            if (mDevice.Setup(mDevice.GetNewSetting(NewSetting)))
                return 1;
            else
                return ErrorReporting.eError.COMMUNICATION_ERROR;
        }

        /// <summary>
        /// Replaces baud and format at once, so only the name part of CurrentSetting is needed.
        /// With "A:19200;8N1", Speed "9600" and Format "7E1", the result is "A:9600;7E1".
        /// </summary>
        public int SetUp(string Speed, string Format)
        {

            if (mDevice == null)
                return ErrorReporting.eError.COMMUNICATION_ERROR;


            string CurrSetting = mDevice.CurrentSetting;
            string[] bits = CurrSetting.Split(new char[] { ':' });
            string NewSetting = bits[0] + ":" + Speed + ";" + Format;

            if (mDevice.Setup(mDevice.GetNewSetting(NewSetting)))
                return 1;
            else
                return ErrorReporting.eError.COMMUNICATION_ERROR;

        }
        /// <summary>
        /// See mIsInUse: only Read(string, out byte[]) sets it.
        /// </summary>
        public bool IsInUse
        {
            get { return mIsInUse; }
        }

        /// <summary>
        /// The same UnitId object that Name and FileName work on.
        /// </summary>
        public UnitId OsFilename
        {
            get { return mOsFilename; }
        }
        /// <summary>
        /// Throws NullReferenceException after this wrapper has been disposed, because its pipe is
        /// nulled then.
        /// </summary>
        public IMailBox MailBox
        {
            get { return mMailPipe.MailBoxExtern; }
        }
        /// <summary>
        /// Stored for other code; nothing in this class reads it.
        /// </summary>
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
        #endregion public properties

        #region constructor
        /// <summary>
        /// All state is set up in Init, so a new wrapper has its own pipe, event and unit id but no
        /// device.
        /// </summary>
        public Os32FileWrapper()
        {
            Init();
        }
        #endregion constructor

        #region private methods
        /// <summary>
        /// mOsFilename must exist before Os32FileName takes it by reference, so the order of these
        /// two lines matters.
        /// </summary>
        private void Init()
        {
            // The field is static, so this assignment replaces the lock object seen by every
            // wrapper.
            mLockObject = new object();
            mIsOpen = false;
            mIsInUse = false;
            mDevice = null;
            mUnitFamily = null;
            mOsFilename = new UnitId(11);
            _FileName = new Os32FileName(ref mOsFilename);
            // Request and reply exchanges, MailBox and WaitCallBack all depend on this pipe.
            mMailPipe = new MailBoxPipe();
            // Starts unsignalled so WaitOne blocks until WaitCallBack sets it.
            mAutoEvents = new AutoResetEvent(false);

            mTranslator = new Translator();
        }

        #endregion private methods

        #region Dispose
        /// <summary>
        /// _startdisposing goes first so that a WaitCallBack still polling stops and releases the
        /// waiting request before the pipe and event are released.
        /// </summary>
        public void Dispose()
        {
            _startdisposing = true;
            // Dispose of unmanaged resources.
            Dispose(true);
            // Suppress finalization.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Guarded by _disposed, so calling it twice is harmless. The managed event and pipe are
        /// disposed only when disposing is true, but both fields are nulled either way.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    if (mAutoEvents != null)
                    {
                        mAutoEvents.Dispose();
                    }
                    if (mMailPipe != null)
                    {
                        mMailPipe.Dispose();
                    }
                }

                // Indicate that the instance has been disposed.

                mAutoEvents = null;


                // From here on, MailBox throws NullReferenceException, and so does each request
                // through SendAndWaitForResonse; request members catch that and return -1,
                // PLUGIN_ERROR or false.
                mMailPipe = null;


                _disposed = true;
            }
        }

        /// <summary>
        /// Sendet eine Kommunikations-Nachricht und wartet auf eine Antwort
        /// </summary>
        /// <param name="SendMsg"></param>
        /// <param name="ReceiveMsg"></param>
        /// <returns></returns>
        private int SendAndWaitForResonse(MessageBase SendMsg, out MessageBase ReceiveMsg)
        {
            // Assigned in every branch of the switch below, so the final return always has a
            // value.
            int error;

            // The lock is static, so all instances share it. Only one request and reply pair is
            // ever in flight.
            lock (mSendAndWaitForResonseLockObject)
            {
                // Gives the out parameter a value before any early return, so callers can read
                // rxmsg even after a failed send.
                ReceiveMsg = new MessageBase();

                // Drops anything left in the pipe so the reply read below belongs to this request.
                mMailPipe.Clear();

                // A refused write ends the exchange at once with PLUGIN_ERROR and no wait.
                if (!mMailPipe.MailBoxIntern.Write(SendMsg))
                    return ErrorReporting.eError.PLUGIN_ERROR;

                // The pool thread polls the pipe and the caller blocks here. There is no timeout:
                // the wait ends only when a reply is there or disposing starts.
                ThreadPool.QueueUserWorkItem(new WaitCallback(WaitCallBack), mAutoEvents);
                mAutoEvents.WaitOne();

                string DataType = "";
                try
                {
                    // A null reply or any exception while reading gives -1, so callers treat it
                    // like any negative status.
                    ReceiveMsg = (MessageBase)mMailPipe.MailBoxIntern.Read();

                    if (ReceiveMsg == null)
                        return -1;

                    DataType = ReceiveMsg.Data.GetType().Name;
                }
                catch (Exception ex)
                {
                    string s = ex.Message;
                    return -1;
                }
                // The reply is classified by the runtime type name of its Data. An ErrorDataBase
                // gives its ErrorCode, an AdminData gives 1, and any other type is taken as a
                // ResultData whose ErrorCode is returned.
                switch (DataType)
                {
                    case ("ErrorDataBase"):
                        ErrorDataBase eb = (ErrorDataBase)ReceiveMsg.Data;
                        error = eb.ErrorCode;
                        break;
                    // Admin replies count as success except for the two setup-config commands,
                    // which give -1 when IsSuccessful is false; that is how SetupConfig_Standard
                    // and SetupConfig_Init report failure.
                    case ("AdminData"):
                        AdminData ad = (AdminData)ReceiveMsg.Data;
                        error = 1;
                        switch (ad.Cmd)
                        {
                            case (eAdminMessageCmds.AdminCmdSetupConfigInit):
                                if (ad.IsSuccessful == false)
                                    error = -1;
                                break;
                            case (eAdminMessageCmds.AdminCmdSetupConfigStandard):
                                if (ad.IsSuccessful == false)
                                    error = -1;
                                break;
                        }

                        break;
                    // Data of any type other than the two above is cast to ResultData; a different
                    // type throws InvalidCastException out of this method to the caller's catch.
                    default:
                        ResultData rd = (ResultData)ReceiveMsg.Data;
                        error = rd.ErrorCode;
                        break;
                }
            }
            return error;
        }

        /// <summary>
        /// Runs on a pool thread and checks the internal mailbox every 20 ms. It sets the event
        /// when a message is there or when Dispose() has begun, so the requesting thread wakes in
        /// either case.
        /// </summary>
        private void WaitCallBack(Object state)
        {
            AutoResetEvent evt = (AutoResetEvent)state;

            while (_startdisposing == false && mMailPipe.MailBoxIntern.IsEmpty)
                System.Threading.Thread.Sleep(20);
            if (evt != null)
                evt.Set();
        }

        /// <summary>
        /// Builds a decimal value by hand, one char at a time, without checking that chars are
        /// digits. Any exception, such as on an empty string, is swallowed and the value built so
        /// far, 0 at first, is returned.
        /// </summary>
        private int StringToInt(string Data)
        {
            int dwValue = 0;

            try
            {
                int dwLength = Data.Length;
                char[] buffer = Data.ToCharArray();
                if (buffer[0] == '-')
                {
                    for (int dwIndex = 1; dwIndex < dwLength; dwIndex++)
                    {
                        dwValue += buffer[dwIndex] - 48;
                        if (dwIndex < dwLength - 3)
                        {
                            dwValue *= 10;
                        }
                    }
                }
                else
                {
                    for (int dwIndex = 0; dwIndex < dwLength; dwIndex++)
                    {
                        dwValue += buffer[dwIndex] - 48;
                        // Each digit except the last is followed by a shift of ten. For "407": 4
                        // becomes 40, 40 + 0 becomes 400, then 400 + 7 gives 407.
                        if (dwIndex < dwLength - 1)
                        {
                            dwValue *= 10;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
            }
            return dwValue;
        }

        /// <summary>
        /// True only when Convert.ToInt32 parses the text in base 10. Format and overflow
        /// exceptions both give false.
        /// </summary>
        private bool IsNumeric(string Data)
        {
            bool ret;
            try
            {
                //Aus der Hilfe
                int i = Convert.ToInt32(Data, 10);
                ret = true;
            }
            catch (Exception e)
            {
                string msg = e.Message;
                ret = false;
            }
            return ret;
        }

        /// <summary>
        /// Byte3 is most significant and Byte0 least. BytesToInt(0, 0, 1, 2) gives 2 + 256 * 1 =
        /// 258, so callers pass bytes in big-endian order.
        /// </summary>
        private int BytesToInt(byte Byte3, byte Byte2, byte Byte1, byte Byte0)
        {
            int ret = Convert.ToInt32(Byte0) + 256 * Convert.ToInt32(Byte1) + 65536 * Convert.ToInt32(Byte2) + 16777216 * Convert.ToInt32(Byte3);

            return ret;
        }
        /// <summary>
        /// Decodes a signed decimal text reply. The packet must be 6 to 24 bytes long, the text
        /// starts at index 3, and the scan stops at the first 0x03 byte. Outside that length Value
        /// stays int.MinValue and false is returned.
        /// </summary>
        private bool GetData(byte[] Paket, out int Value)
        {
            bool ret = false;
            int sign;
            int strp = 0;
            int i = 3;
            Value = int.MinValue;

            if ((Paket.Length > 5) && (Paket.Length < 25))
            {
                // A leading '-' gives a negative sign and a leading '+' is skipped; both tests use
                // the same index, so at most one of them applies.
                if (Paket[i] == '-')
                    sign = -1;
                else
                    sign = 1;
                if (Paket[i] == '-')
                    i++;
                if (Paket[i] == '+')
                    i++;

                // A 0x03 byte must be present, or the index runs past the array and the exception
                // reaches the caller's catch. With "123" at indices 3 to 5 in an 8-byte packet, 1
                // becomes 10, then 12 becomes 120, then 123; index 5 is not below 8 - 3, so the
                // last digit is not shifted.
                while (Paket[i] != 0x03)
                {
                    strp += Paket[i] - 48;
                    /* ab der zweiten Stelle um*10 nach links schieben */
                    if (i < (Paket.Length - 3))
                        strp *= 10;

                    i++;
                }
                Value = sign * strp;
                ret = true;
            }

            return ret;
        }
        /// <summary>
        /// Copies each byte from index 3 up to the first 0x03 as a char. The packet must be 6 to 24
        /// bytes long, otherwise it returns false with an empty Value.
        /// </summary>
        private bool GetData(byte[] Paket, out string Value)
        {

            bool ret = false;
            int i = 3;
            Value = "";

            if ((Paket.Length > 5) && (Paket.Length < 25))
            {
                // Without a 0x03 byte this loop indexes past the array and throws to the caller.
                while (Paket[i] != 0x03)
                {
                    Value += ((char)Paket[i]).ToString();

                    i++;
                }

                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// Packets of 6 to 24 bytes drop 3 leading and 2 trailing bytes. A 9-byte packet gives the
        /// 4 bytes at indices 3 to 6. Outside that range Value is null and false is returned.
        /// </summary>
        private bool GetData(byte[] Paket, out byte[] Value)
        {

            bool ret = false;
            int DataLength = 0;

            Value = null;

            if ((Paket.Length > 5) && (Paket.Length < 25))
            {
                /* 3 Startbytes */
                /* 2 Endbytes */
                DataLength = Paket.Length - 5;  // Anzahl der reinen Datenbytes
                Value = new byte[DataLength];
                for (int i = 0; i < DataLength; i++)
                    Value[i] = Paket[3 + i];
                ret = true;
            }

            return ret;
        }
        /// <summary>
        /// Reads uppercase hex digits from index Length - 3 back down to index 4, giving Length - 6
        /// digits, and treats the result as a 16-bit two's complement value. Any other char returns
        /// false with Value partly built.
        /// </summary>
        private bool GetDataBin(byte[] Paket, out int Value)
        {
            int PacketLength;
            int WertigkeitHex;

            Value = 0;
            PacketLength = Paket.Length - 1;

            WertigkeitHex = 1;

            // With a 10-byte packet, ind runs 0 to 3 and reads indices 7, 6, 5 and 4. The weight
            // starts at 1 and grows by 16 per digit, so "FFFE" gives 65534.
            for (int ind = 0; ind <= (PacketLength - 6); ind++)
            {
                if (Paket[(PacketLength - 2) - ind] >= '0' && Paket[(PacketLength - 2) - ind] <= '9')
                    Value = Value + ((int)(Paket[(PacketLength - 2) - ind] - '0') * WertigkeitHex);
                else if (Paket[(PacketLength - 2) - ind] >= 'A' && Paket[(PacketLength - 2) - ind] <= 'F')
                    Value = Value + ((int)(Paket[(PacketLength - 2) - ind] - 'A' + 10) * WertigkeitHex);
                else
                    return false;
                WertigkeitHex = WertigkeitHex * 16;
            }

            // Values above 32767 are folded into the negative range: 65534 becomes -2, and 32767
            // stays positive.
            if (Value > 32767)
                Value = Value - 65536;

            return true;
        }
        /// <summary>
        /// Same backward hex scan as the int overload but with ind strictly below Length - 7, so a
        /// 10-byte packet reads indices 7, 6 and 5. There is no sign folding, and a 64-bit weight
        /// is used.
        /// </summary>
        private bool GetDataBin(byte[] Paket, out long Value)
        {
            int PacketLength;
            long WertigkeitHex;

            Value = 0;
            PacketLength = Paket.Length - 1;

            WertigkeitHex = 1;

            for (int ind = 0; ind < (PacketLength - 6); ind++)
            {
                if (Paket[(PacketLength - 2) - ind] >= '0' && Paket[(PacketLength - 2) - ind] <= '9')
                    Value = Value + ((int)(Paket[(PacketLength - 2) - ind] - '0') * WertigkeitHex);
                else if (Paket[(PacketLength - 2) - ind] >= 'A' && Paket[(PacketLength - 2) - ind] <= 'F')
                    Value = Value + ((int)(Paket[(PacketLength - 2) - ind] - 'A' + 10) * WertigkeitHex);
                else
                    return false;
                WertigkeitHex *= 16;
            }

            return true;
        }
        /// <summary>
        /// Walks forward from index 4 over Length - 7 bytes. Chars outside 0 to 9 and A to F are
        /// written as '?'. It always returns true.
        /// </summary>
        private bool GetDataBin(byte[] Paket, out string Value)
        {

            int PacketLength;

            Value = "";
            PacketLength = Paket.Length - 1;

            for (int ind = 0; ind < (PacketLength - 6); ind++)
            {
                if (Paket[4 + ind] >= '0' && Paket[4 + ind] <= '9')
                    Value += Paket[4 + ind];
                else if (Paket[4 + ind] >= 'A' && Paket[4 + ind] <= 'F')
                    Value += Paket[4 + ind];
                else
                    Value += '?';
            }

            return true;
        }
        /// <summary>
        /// Allocates 2 bytes for an 8-byte packet and 4 otherwise, then copies Length - 7 bytes
        /// starting at index 4. It always returns true.
        /// </summary>
        private bool GetDataBin(byte[] Paket, out byte[] Value)
        {

            int PacketLength;

            PacketLength = Paket.Length - 1;
            if (PacketLength == 7)
                Value = new byte[2];
            else
                Value = new byte[4];

            for (int ind = 0; ind < (PacketLength - 6); ind++)
            {
                Value[ind] = Paket[4 + ind];
            }

            return true;
        }
        /// <summary>
        /// For ReadLarge replies: the text starts at index 5, after 5 leading bytes, and ends at
        /// the first 0x03. There is no upper length limit, unlike GetData. Packets of 5 bytes or
        /// fewer give false and an empty string.
        /// </summary>
        private bool GetLargeData(byte[] Paket, out string Value)
        {

            bool ret = false;
            int i = 5;
            Value = "";

            if (Paket.Length > 5)
            {
                while (Paket[i] != 0x03)
                {
                    Value += ((char)Paket[i]).ToString();

                    i++;
                }

                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// Copies Length - 7 bytes from index 5, dropping 5 leading and 2 trailing bytes. A 12-byte
        /// packet gives the 5 bytes at indices 5 to 9. Packets of 5 bytes or fewer give false and a
        /// null Value.
        /// </summary>
        private bool GetLargeData(byte[] Paket, out byte[] Value)
        {
            bool ret = false;
            int DataLength = 0;

            Value = null;

            if (Paket.Length > 5)
            {
                DataLength = Paket.Length - 7;
                Value = new byte[DataLength];
                for (int i = 0; i < DataLength; i++)
                    Value[i] = Paket[5 + i];
                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// Increments before returning, so ids start at 1. After ulong.MaxValue the next id is 0.
        /// </summary>
        private ulong GetNextMessageId()
        {
            if (_MessageId < ulong.MaxValue)
                _MessageId++;
            else
                _MessageId = 0;

            return _MessageId;
        }
        #endregion private methods

        #region interface methods IFileWrapper

        #region Lesen

        #region struct sResultError
        /// <summary>
        /// Pairs a status code with its text; the constructor fills both.
        /// </summary>
        public struct sResultError
        {
            public int Result;
            public string ErrorText;
            public sResultError(int ErrorCode, string ErrorDescription)
            {
                Result = ErrorCode;
                ErrorText = ErrorDescription;
            }
        }
        #endregion struct sResultError

        #region struct sResultByteArray
        /// <summary>
        /// Result of ReadByteArray; Result holds the status the large byte read returns, 1 on
        /// success.
        /// </summary>
        public struct sResultByteArray
        {
            public int Result;
            public byte[] Value;
            public string ErrorText;
        }
        #endregion struct sResultByteArray

        #region struct sResultInt
        /// <summary>
        /// Result of ReadInt. When the reply had no usable number, Value keeps the read's default,
        /// int.MinValue for decimal reads and 0 for hex reads.
        /// </summary>
        public struct sResultInt
        {
            public int Result;
            public int Value;
            public string ErrorText;
        }
        #endregion struct sResultInt

        #region struct sResultIntArray
        /// <summary>
        /// Result of ReadIntArray; Value is null unless the payload length was a multiple of four.
        /// </summary>
        public struct sResultIntArray
        {
            public int Result;
            public int[] Value;
            public string ErrorText;
        }
        #endregion struct sResultIntArray

        #region struct sResultString
        /// <summary>
        /// Result of both ReadString forms.
        /// </summary>
        public struct sResultString
        {
            public int Result;
            public string Value;
            public string ErrorText;
            public string LogTime;
        }
        #endregion struct sResultString

        #region struct sResultStringWithTimeLog
        /// <summary>
        /// Result of ReadStringWithTimeLog; LogTime is taken from the request that was sent, not
        /// from the reply.
        /// </summary>
        public struct sResultStringWithTimeLog
        {
            public int Result;
            public string Value;
            public string ErrorText;
            public TimeStamp LogTime;
        }
        #endregion struct sResultStringWithTimeLog

        #region struct sResultByteArrayWithTimeLog
        /// <summary>
        /// Like sResultByteArray, with the time stamp of the sent message.
        /// </summary>
        public struct sResultByteArrayWithTimeLog
        {
            public int Result;
            public byte[] Value;
            public string ErrorText;
            public TimeStamp LogTime;
        }
        #endregion struct sResultByteArrayWithTimeLog

        #region struct sResultIntWithTimeLog
        /// <summary>
        /// Result shape with a time stamp and an int value.
        /// </summary>
        public struct sResultIntWithTimeLog
        {
            public int Result;
            public int Value;
            public string ErrorText;
            public TimeStamp LogTime;
        }
        #endregion struct sResultIntWithTimeLog

        #region public Read Byte Array

        /// <summary>
        /// Sends a read with a default Code to the own unit and discards the value. Returns 1 only
        /// when the reply has a positive ErrorCode and a decimal payload that GetData accepts, and
        /// -1 in every other case.
        /// </summary>
        public int Read()
        {
            lock (mLockObject)
            {
                LecomStandard.Code Code = new LecomStandard.Code();
                int ret = -1;
                try
                {
                    // With no unit id the default -1 is returned before any message is built.
                    if (mOsFilename == null)
                        return ret;
                    int strp;
                    Read readmessage = new Read(mOsFilename, Code);
                    MessageBase sendmsg = new MessageBase(eMessagePriority.Normal, "serial", "", readmessage, GetNextMessageId());
                    MessageBase rxmsg = new MessageBase();
                    int error = SendAndWaitForResonse(sendmsg, out rxmsg);
                    // A non-negative status is still checked in full: the ResultData must report a
                    // positive ErrorCode and the payload must decode.
                    if (error >= 0)
                    {
                        ResultData res = (ResultData)rxmsg.Data;
                        if (res.ErrorCode > 0)
                        {
                            if (GetData(res.Msg, out strp))
                            {
                                ret = 1;
                            }
                        }
                    }
                    else
                        return ret;
                }
                catch
                {
                    ret = -1;
                }
                return ret;
            }
        }
        /// <summary>
        /// Byte read of a short reply for the own unit. mIsInUse is true only between the two
        /// assignments below; a missing unit id gives WRONG_PARAMETER and a null Value.
        /// </summary>
        public int Read(string Code, out byte[] Value)
        {
            lock (mLockObject)
            {
                int ret;
                mIsInUse = true;
                if (mOsFilename == null)
                {
                    Value = null;
                    ret = (int)ErrorReporting.eError.WRONG_PARAMETER;
                }
                else
                {
                    LecomStandard.Code tmpCode = new LecomStandard.Code(Code);
                    ret = Read(mOsFilename, tmpCode, out Value);
                }
                mIsInUse = false;
                return ret;
            }
        }
        /// <summary>
        /// Returns the exchange status as it stands. When the reply reports a positive ErrorCode
        /// but its packet length is outside 6 to 24, the result is CONVERTING_ERROR instead. Value
        /// starts as a one-byte array so callers never get null from a failed exchange.
        /// </summary>
        private int Read(UnitId Source, LecomStandard.Code Code, out byte[] Value)
        {
            byte[] bArray = new byte[1];
            int ret = ErrorReporting.eError.PLUGIN_ERROR;
            Value = bArray;
            try
            {
                Read readmessage = new Read(Source, Code);
                MessageBase sendmsg = new MessageBase(eMessagePriority.Normal, "serial", "", readmessage, GetNextMessageId());
                MessageBase rxmsg = new MessageBase();
                if ((ret = SendAndWaitForResonse(sendmsg, out rxmsg)) < 0)
                    return ret;
                ResultData res = (ResultData)rxmsg.Data;
                if (res.ErrorCode > 0)
                {
                    if (!GetData(res.Msg, out Value))
                        ret = ErrorReporting.eError.CONVERTING_ERROR;
                }
            }
            catch
            {
                ret = ErrorReporting.eError.PLUGIN_ERROR;
            }
            return ret;
        }

        /// <summary>
        /// Large byte read for the own unit; BufferLength is passed on in the ReadLarge request.
        /// </summary>
        public int Read(string Code, out byte[] Value, int BufferLength)
        {
            lock (mLockObject)
            {
                if (mOsFilename == null)
                {
                    Value = null;
                    return (int)ErrorReporting.eError.WRONG_PARAMETER;
                }
                LecomStandard.Code tmpCode = new LecomStandard.Code(Code);
                return Read(mOsFilename, tmpCode, out Value, BufferLength);
            }
        }

        /// <summary>
        /// Large byte read addressed to a unit given by text; the text is turned into a UnitId for
        /// this call only.
        /// </summary>
        public int Read(string Source, string Code, out byte[] Value, int BufferLength)
        {
            lock (mLockObject)
            {
                UnitId tmpSource = new UnitId(Source);
                LecomStandard.Code tmpCode = new LecomStandard.Code(Code);
                return Read(tmpSource, tmpCode, out Value, BufferLength);
            }
        }

        /// <summary>
        /// Sends ReadLarge with BufferLength and returns 1 only when GetLargeData accepts the
        /// reply. Otherwise it returns the exchange status, which can be positive with Value left
        /// as a one-byte array.
        /// </summary>
        private int Read(UnitId Source, LecomStandard.Code Code, out byte[] Value, int BufferLength)
        {
            byte[] bArray = new byte[1];
            int ret = -1;
            Value = bArray;
            try
            {
                ReadLarge readmessage = new ReadLarge(Source, Code, BufferLength);
                MessageBase sendmsg = new MessageBase(eMessagePriority.Normal, "serial", "", readmessage, GetNextMessageId());
                MessageBase rxmsg = new MessageBase();
                if ((ret = SendAndWaitForResonse(sendmsg, out rxmsg)) < 0)
                    return ret;
                ResultData res = (ResultData)rxmsg.Data;
                if (res.ErrorCode > 0)
                {
                    if (GetLargeData(res.Msg, out Value))
                        ret = 1;
                }
            }
            catch
            {
                ret = -1;
            }
            return ret;
        }
        #endregion

        #region public Read Int

        /// <summary>
        /// Decimal int read for the own unit; a missing unit id gives WRONG_PARAMETER and Value 0.
        /// </summary>
        public int Read(string Code, out int Value)
        {
            lock (mLockObject)
            {
                if (mOsFilename == null)
                {
                    Value = 0;
                    return (int)ErrorReporting.eError.WRONG_PARAMETER;
                }
                LecomStandard.Code tmpCode = new LecomStandard.Code(Code);
                return Read(mOsFilename, tmpCode, out Value);
            }
        }

        /// <summary>
        /// Decimal int read addressed to a unit given by text.
        /// </summary>
        public int Read(string Source, string Code, out int Value)
        {
            lock (mLockObject)
            {
                UnitId tmpSource = new UnitId(Source);
                LecomStandard.Code tmpCode = new LecomStandard.Code(Code);
                return Read(tmpSource, tmpCode, out Value);
            }
        }


        /// <summary>
        /// Value starts at int.MinValue and stays there unless the reply's ErrorCode is positive
        /// and GetData decodes it. The result is 1 on decode, otherwise the exchange status.
        /// </summary>
        private int Read(UnitId Source, LecomStandard.Code Code, out int Value)
        {
            int ret = 0;
            Value = int.MinValue;
            try
            {
                Read readmessage = new Read(Source, Code);
                MessageBase sendmsg = new MessageBase(eMessagePriority.Normal, "serial", "", readmessage, GetNextMessageId());
                MessageBase rxmsg = new MessageBase();
                if ((ret = SendAndWaitForResonse(sendmsg, out rxmsg)) < 0)
                    return ret;

                ResultData res = (ResultData)rxmsg.Data;
                if (res.ErrorCode > 0)
                {
                    if (GetData(res.Msg, out Value))
                        ret = 1;
                }

            }
            catch
            {
                ret = -1;
            }
            return ret;

        }


        /// <summary>
        /// IsBinare false goes to the decimal read above and true to the hex read below, so the two
        /// forms decode replies differently.
        /// </summary>
        public int Read(string Code, out int Value, bool IsBinare)
        {
            lock (mLockObject)
            {

                if (mOsFilename == null)
                {
                    Value = 0;
                    return ErrorReporting.eError.WRONG_PARAMETER;
                }
                LecomStandard.Code tmpCode = new LecomStandard.Code(Code);
                if (IsBinare == false)
                {
                    return Read(mOsFilename, tmpCode, out Value);
                }
                else
                {
                    return Read(mOsFilename, tmpCode, out Value, IsBinare);
                }
            }
        }


        /// <summary>
        /// Same routing on IsBinare as the own-unit form, for a unit given by text.
        /// </summary>
        public int Read(string Source, string Code, out int Value, bool IsBinare)
        {
            lock (mLockObject)
            {
                UnitId tmpSource = new UnitId(Source);
                LecomStandard.Code tmpCode = new LecomStandard.Code(Code);
                if (IsBinare == false)
                {
                    return Read(tmpSource, tmpCode, out Value);
                }
                else
                {
                    return Read(tmpSource, tmpCode, out Value, IsBinare);
                }
            }

        }

        /// <summary>
        /// Chooses the request type on IsBinare: Read with GetData decoding, or ReadBin with
        /// GetDataBin hex decoding. Value starts at 0. The result is 1 on decode, otherwise the
        /// exchange status, or -1 after any exception.
        /// </summary>
        private int Read(UnitId Source, LecomStandard.Code Code, out int Value, bool IsBinare)
        {
            int ret = 0;
            int rc = -1;
            Value = ret;
            try
            {
                ProtocolBase readmessage;
                if (IsBinare == false)
                {
                    readmessage = new Read(Source, Code);
                }
                else
                {
                    readmessage = new ReadBin(Source, Code);
                }
                MessageBase sendmsg = new MessageBase(eMessagePriority.Normal, "serial", "", readmessage, GetNextMessageId());
                MessageBase rxmsg = new MessageBase();
                if ((rc = SendAndWaitForResonse(sendmsg, out rxmsg)) < 0)
                    return rc;

                ResultData res = (ResultData)rxmsg.Data;
                if (res.ErrorCode > 0)
                {
                    if (!IsBinare)
                    {
                        if (GetData(res.Msg, out Value))
                            rc = 1;
                    }
                    else
                    {
                        if (GetDataBin(res.Msg, out Value))
                            rc = 1;
                    }

                }

            }
            catch
            {
                rc = -1;
            }
            return rc;

        }
        #endregion

        #region public Read Int Array

        /// <summary>
        /// Int array read for the own unit through ReadLarge; a missing unit id gives
        /// WRONG_PARAMETER and a null Value.
        /// </summary>
        public int Read(string Code, out int[] Value, int BufferLength)
        {
            lock (mLockObject)
            {
                if (mOsFilename == null)
                {
                    Value = null;
                    return ErrorReporting.eError.WRONG_PARAMETER;
                }
                LecomStandard.Code tmpCode = new LecomStandard.Code(Code);
                return Read(mOsFilename, tmpCode, out Value, BufferLength);
            }
        }

        /// <summary>
        /// Int array read addressed to a unit given by text.
        /// </summary>
        public int Read(string Source, string Code, out int[] Value, int BufferLength)
        {
            lock (mLockObject)
            {
                UnitId tmpSource = new UnitId(Source);
                LecomStandard.Code tmpCode = new LecomStandard.Code(Code);
                return Read(tmpSource, tmpCode, out Value, BufferLength);
            }
        }

        /// <summary>
        /// Reads a large payload and splits it into 4-byte big-endian ints with BytesToInt.
        /// </summary>
        private int Read(UnitId Source, LecomStandard.Code Code, out int[] Value, int BufferLength)
        {
            byte[] bArray = new byte[1];
            int ret = -1;
            Value = null;
            try
            {
                ReadLarge readmessage = new ReadLarge(Source, Code, BufferLength);
                MessageBase sendmsg = new MessageBase(eMessagePriority.Normal, "serial", "", readmessage, GetNextMessageId());
                MessageBase rxmsg = new MessageBase();
                if ((ret = SendAndWaitForResonse(sendmsg, out rxmsg)) < 0)
                    return ret;
                ResultData res = (ResultData)rxmsg.Data;
                if (res.ErrorCode > 0)
                {
                    if (GetLargeData(res.Msg, out bArray))
                    {
                        // Payload lengths that are not a multiple of four leave Value null and the
                        // exchange status as the result. An 8-byte payload of 0,0,1,2,0,0,0,5
                        // gives { 258, 5 }.
                        if (bArray.Length % 4 == 0)
                        {
                            int nUnits = bArray.Length / 4;
                            Value = new int[nUnits];
                            for (int ind = 0; ind < nUnits; ind++)
                            {
                                int i = 4 * ind;
                                Value[ind] = BytesToInt(bArray[i], bArray[i + 1], bArray[i + 2], bArray[i + 3]);
                            }
                            ret = 1;
                        }
                    }
                }
            }
            catch
            {
                ret = -1;
            }
            return ret;
        }
        #endregion

        #region public Read string

        /// <summary>
        /// Reads the own unit with the fixed Code "00" as text.
        /// </summary>
        public int Read(out string Value)
        {
            lock (mLockObject)
            {
                if (mOsFilename == null)
                {
                    Value = string.Empty;
                    return ErrorReporting.eError.WRONG_PARAMETER;
                }
                LecomStandard.Code tmpCode = new LecomStandard.Code("00");
                return Read(mOsFilename, tmpCode, out Value);
            }
        }

        /// <summary>
        /// Text read of a short reply for the own unit; a missing unit id gives WRONG_PARAMETER and
        /// an empty Value.
        /// </summary>
        public int Read(string Code, out string Value)
        {
            lock (mLockObject)
            {
                if (mOsFilename == null)
                {
                    Value = string.Empty;
                    return ErrorReporting.eError.WRONG_PARAMETER;
                }
                LecomStandard.Code tmpCode = new LecomStandard.Code(Code);
                return Read(mOsFilename, tmpCode, out Value);
            }
        }

        /// <summary>
        /// Text read addressed to a unit given by text.
        /// </summary>
        public int Read(string Source, string Code, out string Value)
        {
            lock (mLockObject)
            {
                UnitId tmpSource = new UnitId(Source);
                LecomStandard.Code tmpCode = new LecomStandard.Code(Code);
                return Read(tmpSource, tmpCode, out Value);
            }
        }
        /// <summary>
        /// Unlike the int reads, the result here is the reply's own ErrorCode, replaced by 1 when
        /// the text decodes. A non-positive ErrorCode is returned as is, with Value empty.
        /// </summary>
        private int Read(UnitId Source, LecomStandard.Code Code, out string Value)
        {
            int ret = 0;
            Value = "";
            try
            {
                Read readmessage = new Read(Source, Code);
                MessageBase sendmsg = new MessageBase(eMessagePriority.Normal, "serial", "", readmessage, GetNextMessageId());
                MessageBase rxmsg = new MessageBase();
                if ((ret = SendAndWaitForResonse(sendmsg, out rxmsg)) < 0)
                {
                    ResultData NumRecord = (ResultData)rxmsg.Data;
                    return ret;
                }
                ResultData res = (ResultData)rxmsg.Data;
                ret = res.ErrorCode;
                if (ret > 0)
                {
                    if (GetData(res.Msg, out Value))
                        ret = 1;
                }

            }
            catch
            {
                ret = -1;
            }

            return ret;

        }

        /// <summary>
        /// Same as the text read above, and also returns the reply message's LogTime value as a
        /// string.
        /// </summary>
        private int Read(UnitId Source, LecomStandard.Code Code, out string Value, out string LogTime)
        {
            int ret = 0;
            Value = "";
            LogTime = "";
            try
            {
                Read readmessage = new Read(Source, Code);
                MessageBase sendmsg = new MessageBase(eMessagePriority.Normal, "serial", "", readmessage, GetNextMessageId());
                MessageBase rxmsg = new MessageBase();
                if ((ret = SendAndWaitForResonse(sendmsg, out rxmsg)) < 0)
                {
                    ResultData NumRecord = (ResultData)rxmsg.Data;
                    return ret;
                }
                ResultData res = (ResultData)rxmsg.Data;
                // The time here comes from the received message, while the struct-based reads
                // below use the time stamp of the sent message.
                LogTime = rxmsg.LogTime.Value;
                ret = res.ErrorCode;
                if (ret > 0)
                {
                    if (GetData(res.Msg, out Value))
                        ret = 1;
                }

            }
            catch
            {
                ret = -1;
            }

            return ret;
        }


        /// <summary>
        /// Fills the whole Response struct on both paths. On a failed exchange it copies the
        /// reply's ErrorText and the sent message's LogTime and returns the negative status.
        /// </summary>
        private int Read(UnitId Source, LecomStandard.Code Code, out sResultStringWithTimeLog Response)
        {
            int ret = 0;
            Response = new sResultStringWithTimeLog();
            Response.Result = 0;
            Response.Value = "";
            Response.ErrorText = "";
            Response.LogTime = null;
            try
            {
                Read readmessage = new Read(Source, Code);
                MessageBase sendmsg = new MessageBase(eMessagePriority.Normal, "serial", "", readmessage, GetNextMessageId());
                MessageBase rxmsg = new MessageBase();
                if ((ret = SendAndWaitForResonse(sendmsg, out rxmsg)) < 0)
                {
                    ResultData NumRecord = (ResultData)rxmsg.Data;
                    Response.Result = ret;
                    Response.ErrorText = NumRecord.ErrorText;
                    Response.LogTime = sendmsg.LogTime;                     /* add Logtime from message*/
                    return ret;
                }
                ResultData res = (ResultData)rxmsg.Data;
                ret = res.ErrorCode;
                Response.ErrorText = res.ErrorText;
                Response.LogTime = sendmsg.LogTime;
                // The decoded text goes straight into Response.Value; a positive ErrorCode becomes
                // 1 only when GetData succeeds.
                if (ret > 0)
                {
                    if (GetData(res.Msg, out Response.Value))
                        ret = 1;
                }

            }
            catch
            {
                ret = -1;
            }

            return ret;
        }

        /// <summary>
        /// The large byte read, with the time stamp of the sent message as in the string read with
        /// time log.
        /// </summary>
        private int Read(UnitId Source, LecomStandard.Code Code, out sResultByteArrayWithTimeLog Response, int BufferLength)
        {
            int ret = -1;
            Response = new sResultByteArrayWithTimeLog();
            Response.Value = new byte[1];
            Response.ErrorText = "";
            Response.LogTime = null;
            try
            {
                ReadLarge readmessage = new ReadLarge(Source, Code, BufferLength);
                MessageBase sendmsg = new MessageBase(eMessagePriority.Normal, "serial", "", readmessage, GetNextMessageId());
                MessageBase rxmsg = new MessageBase();
                // The time stamp is taken before the exchange, so even a failed read returns the
                // send time.
                Response.LogTime = sendmsg.LogTime;
                if ((ret = SendAndWaitForResonse(sendmsg, out rxmsg)) < 0)
                    return ret;
                ResultData res = (ResultData)rxmsg.Data;
                // ErrorText is copied whatever the ErrorCode, so callers get the unit's text on a
                // refused read too.
                Response.ErrorText = res.ErrorText;
                if (res.ErrorCode > 0)
                {
                    if (GetLargeData(res.Msg, out Response.Value))
                        ret = 1;
                }
            }
            catch
            {
                ret = -1;
            }
            return ret;
        }

        /// <summary>
        /// Large text read for the own unit; BufferLength goes into the ReadLarge request.
        /// </summary>
        public int Read(string Code, out string Value, int BufferLength)
        {
            lock (mLockObject)
            {
                if (mOsFilename == null)
                {
                    Value = string.Empty;
                    return ErrorReporting.eError.WRONG_PARAMETER;
                }
                LecomStandard.Code tmpCode = new LecomStandard.Code(Code);
                return Read(mOsFilename, tmpCode, out Value, BufferLength);
            }
        }

        /// <summary>
        /// Large text read addressed to a unit given by text.
        /// </summary>
        public int Read(string Source, string Code, out string Value, int BufferLength)
        {
            lock (mLockObject)
            {
                UnitId tmpSource = new UnitId(Source);
                LecomStandard.Code tmpCode = new LecomStandard.Code(Code);
                return Read(tmpSource, tmpCode, out Value, BufferLength);
            }
        }

        /// <summary>
        /// Returns 1 only when GetLargeData accepts the reply, otherwise the exchange status, with
        /// Value empty.
        /// </summary>
        private int Read(UnitId Source, LecomStandard.Code Code, out string Value, int BufferLength)
        {
            int ret = -1;
            Value = "";
            try
            {
                ReadLarge readmessage = new ReadLarge(Source, Code, BufferLength);
                MessageBase sendmsg = new MessageBase(eMessagePriority.Normal, "serial", "", readmessage, GetNextMessageId());
                MessageBase rxmsg = new MessageBase();
                if ((ret = SendAndWaitForResonse(sendmsg, out rxmsg)) < 0)
                    return ret;
                ResultData res = (ResultData)rxmsg.Data;
                if (res.ErrorCode > 0)
                {
                    if (GetLargeData(res.Msg, out Value))
                        ret = 1;
                }

            }
            catch
            {
                ret = -1;
            }
            return ret;
        }

        #endregion

        #region public return struct

        /// <summary>
        /// Takes a ready Code object instead of text and wraps the large byte read's status and
        /// bytes in one struct.
        /// </summary>
        public sResultByteArray ReadByteArray(LecomStandard.Code Code, int BufferLength)
        {
            lock (mLockObject)
            {
                sResultByteArray ret = new sResultByteArray();
                if (mOsFilename == null)
                {
                    ret.Result = ErrorReporting.eError.WRONG_PARAMETER;
                    ret.Value = null;
                    return ret;
                }
                ret.Result = Read(mOsFilename, Code, out ret.Value, BufferLength);
                return ret;
            }
        }
        /// <summary>
        /// Same as above for an explicit unit; no unit id check is needed because the caller
        /// supplies it.
        /// </summary>
        public sResultByteArray ReadByteArray(UnitId Source, LecomStandard.Code Code, int BufferLength)
        {
            lock (mLockObject)
            {
                sResultByteArray ret = new sResultByteArray();
                ret.Result = Read(Source, Code, out ret.Value, BufferLength);
                return ret;
            }
        }
        /// <summary>
        /// Wraps the decimal int read; Result is 1 on success.
        /// </summary>
        public sResultInt ReadInt(LecomStandard.Code Code)
        {
            lock (mLockObject)
            {
                sResultInt ret = new sResultInt();
                if (mOsFilename == null)
                {
                    ret.Result = ErrorReporting.eError.WRONG_PARAMETER;
                    ret.Value = 0;
                    return ret;
                }
                ret.Result = Read(mOsFilename, Code, out ret.Value);
                return ret;
            }
        }

        public sResultInt ReadInt(UnitId Source, LecomStandard.Code Code)
        {
            lock (mLockObject)
            {
                sResultInt ret = new sResultInt();
                ret.Result = Read(Source, Code, out ret.Value);
                return ret;
            }
        }

        /// <summary>
        /// Wraps the read routed on IsBinare; both true and false go to the private overload, which
        /// picks Read or ReadBin itself.
        /// </summary>
        public sResultInt ReadInt(LecomStandard.Code Code, bool IsBinare)
        {
            lock (mLockObject)
            {
                sResultInt ret = new sResultInt();
                if (mOsFilename == null)
                {
                    ret.Result = ErrorReporting.eError.WRONG_PARAMETER;
                    ret.Value = 0;
                    return ret;
                }
                ret.Result = Read(mOsFilename, Code, out ret.Value, IsBinare);
                return ret;
            }
        }

        public sResultInt ReadInt(UnitId Source, LecomStandard.Code Code, bool IsBinare)
        {
            lock (mLockObject)
            {
                sResultInt ret = new sResultInt();
                ret.Result = Read(Source, Code, out ret.Value, IsBinare);
                return ret;
            }
        }

        /// <summary>
        /// Wraps the int array read; a missing unit id gives WRONG_PARAMETER and a null array.
        /// </summary>
        public sResultIntArray ReadIntArray(LecomStandard.Code Code, int BufferLength)
        {
            lock (mLockObject)
            {
                sResultIntArray ret = new sResultIntArray();
                if (mOsFilename == null)
                {
                    ret.Result = ErrorReporting.eError.WRONG_PARAMETER;
                    ret.Value = null;
                    return ret;
                }
                ret.Result = Read(mOsFilename, Code, out ret.Value, BufferLength);
                return ret;
            }
        }

        public sResultIntArray ReadIntArray(UnitId Source, LecomStandard.Code Code, int BufferLength)
        {
            lock (mLockObject)
            {
                sResultIntArray ret = new sResultIntArray();
                ret.Result = Read(Source, Code, out ret.Value, BufferLength);
                return ret;
            }
        }

        /// <summary>
        /// Wraps the short text read; Result is the reply's ErrorCode or 1 on decode.
        /// </summary>
        public sResultString ReadString(LecomStandard.Code Code)
        {
            lock (mLockObject)
            {
                sResultString ret = new sResultString();
                if (mOsFilename == null)
                {
                    ret.Result = ErrorReporting.eError.WRONG_PARAMETER;
                    ret.Value = string.Empty;
                    return ret;
                }
                ret.Result = Read(mOsFilename, Code, out ret.Value);
                return ret;
            }
        }

        public sResultString ReadString(UnitId Source, LecomStandard.Code Code)
        {
            lock (mLockObject)
            {
                sResultString ret = new sResultString();
                ret.Result = Read(Source, Code, out ret.Value);
                return ret;
            }
        }

        /// <summary>
        /// Wraps the large text read, which uses ReadLarge instead of Read.
        /// </summary>
        public sResultString ReadString(LecomStandard.Code Code, int BufferLength)
        {
            lock (mLockObject)
            {
                sResultString ret = new sResultString();
                if (mOsFilename == null)
                {
                    ret.Result = ErrorReporting.eError.WRONG_PARAMETER;
                    ret.Value = string.Empty;
                    return ret;
                }
                ret.Result = Read(mOsFilename, Code, out ret.Value, BufferLength);
                return ret;
            }
        }

        public sResultString ReadString(UnitId Source, LecomStandard.Code Code, int BufferLength)
        {
            lock (mLockObject)
            {
                sResultString ret = new sResultString();
                ret.Result = Read(Source, Code, out ret.Value, BufferLength);
                return ret;
            }
        }

        /// <summary>
        /// Returns the text together with the time stamp of the sent request.
        /// </summary>
        public sResultStringWithTimeLog ReadStringWithTimeLog(LecomStandard.Code Code)
        {
            lock (mLockObject)
            {
                sResultStringWithTimeLog ret = new sResultStringWithTimeLog();
                if (mOsFilename == null)
                {
                    ret.Result = ErrorReporting.eError.WRONG_PARAMETER;
                    ret.Value = string.Empty;
                    return ret;
                }
                // The private read fills the whole struct through out, and the assignment then
                // sets Result to its return value, so Result always ends as the returned status.
                ret.Result = Read(mOsFilename, Code, out ret);
                return ret;
            }
        }

        public sResultByteArrayWithTimeLog ReadByteArrayWithTimeLog(LecomStandard.Code Code, int BufferLength)
        {
            lock (mLockObject)
            {
                sResultByteArrayWithTimeLog ret = new sResultByteArrayWithTimeLog();
                if (mOsFilename == null)
                {
                    ret.Result = ErrorReporting.eError.WRONG_PARAMETER;
                    ret.Value = null;
                    return ret;
                }
                // Same pattern as ReadStringWithTimeLog: the out call fills ret, and its return
                // value then overwrites ret.Result.
                ret.Result = Read(mOsFilename, Code, out ret, BufferLength);
                return ret;
            }
        }

        #endregion
        #endregion Lesen

        #region Schreiben

        /// <summary>
        /// Reads the int at the default Code and writes the same value back to the unit. A negative
        /// read status is returned without writing. A read that fails to decode but has a
        /// non-negative status writes the value ReadInt left behind.
        /// </summary>
        public int Write()
        {
            lock (mLockObject)
            {
                if (mOsFilename == null)
                {
                    return ErrorReporting.eError.WRONG_PARAMETER;
                }
                LecomStandard.Code Code = new LecomStandard.Code();
                // ReadInt takes mLockObject again on the same thread; Monitor re-entry lets this
                // proceed.
                sResultInt Value = ReadInt(Code);
                if (Value.Result < 0)
                    return Value.Result;
                return Write(mOsFilename, Code, Value.Value);
            }
        }

        /// <summary>
        /// Sends a write with a Code and no value to the own unit.
        /// </summary>
        public int Write(string Code)
        {
            lock (mLockObject)
            {
                if (mOsFilename == null)
                {
                    return ErrorReporting.eError.WRONG_PARAMETER;
                }
                LecomStandard.Code tmpCode = new LecomStandard.Code(Code);
                return Write(mOsFilename, tmpCode);
            }
        }
        /// <summary>
        /// The result is the reply's ErrorCode, or the negative exchange status, or -1 after any
        /// exception.
        /// </summary>
        private int Write(UnitId Source, LecomStandard.Code Code)
        {
            int ret = 0;
            try
            {
                Write writemessage = new Write(Source, Code);
                MessageBase sendmsg = new MessageBase(eMessagePriority.Normal, "serial", "", writemessage, GetNextMessageId());
                MessageBase rxmsg = new MessageBase();

                if ((ret = SendAndWaitForResonse(sendmsg, out rxmsg)) < 0)
                    return ret;

                ResultData res = (ResultData)rxmsg.Data;
                ret = res.ErrorCode;
            }
            catch
            {
                ret = -1;
            }

            return ret;
        }

        /// <summary>
        /// Text value write for the own unit, with the Code given as text.
        /// </summary>
        public int Write(string Code, string Value)
        {
            lock (mLockObject)
            {
                if (mOsFilename == null)
                {
                    return ErrorReporting.eError.WRONG_PARAMETER;
                }
                LecomStandard.Code tmpCode = new LecomStandard.Code(Code);
                return Write(mOsFilename, tmpCode, Value);
            }
        }

        /// <summary>
        /// Text value write for the own unit, with a ready Code object.
        /// </summary>
        public int Write(LecomStandard.Code Code, string Value)
        {
            lock (mLockObject)
            {
                if (mOsFilename == null)
                {
                    return ErrorReporting.eError.WRONG_PARAMETER;
                }
                return Write(mOsFilename, Code, Value);
            }
        }

        /// <summary>
        /// Text value write addressed to a unit given by text.
        /// </summary>
        public int Write(string Target, string Code, string Value)
        {
            lock (mLockObject)
            {
                UnitId tmpTarget = new UnitId(Target);
                LecomStandard.Code tmpCode = new LecomStandard.Code(Code);
                return (Write(tmpTarget, tmpCode, Value));
            }
        }

        /// <summary>
        /// Builds a Write with the text value. Like the other writers it returns the reply's
        /// ErrorCode, so success depends on the unit's code, not on a fixed 1.
        /// </summary>
        private int Write(UnitId Target, LecomStandard.Code Code, string Value)
        {
            int ret = 0;
            try
            {
                Write writemessage = new Write(Target, Code, Value);
                MessageBase sendmsg = new MessageBase(eMessagePriority.Normal, "serial", "", writemessage, GetNextMessageId());
                MessageBase rxmsg = new MessageBase();
                if ((ret = SendAndWaitForResonse(sendmsg, out rxmsg)) < 0)
                    return ret;
                ResultData res = (ResultData)rxmsg.Data;
                ret = res.ErrorCode;
            }
            catch
            {
                ret = -1;
            }
            return ret;
        }


        /// <summary>
        /// A missing unit id returns -1 here, not WRONG_PARAMETER as in the other own-unit writers.
        /// </summary>
        public int Write(string Code, int Value)
        {
            lock (mLockObject)
            {
                if (mOsFilename == null)
                {
                    return -1;
                }
                LecomStandard.Code tmpCode = new LecomStandard.Code(Code);
                return Write(mOsFilename, tmpCode, Value);
            }
        }

        /// <summary>
        /// Int value write addressed to a unit given by text.
        /// </summary>
        public int Write(string Source, string Code, int Value)
        {
            lock (mLockObject)
            {
                UnitId tmpSource = new UnitId(Source);
                LecomStandard.Code tmpCode = new LecomStandard.Code(Code);
                return Write(tmpSource, tmpCode, Value);
            }
        }

        /// <summary>
        /// Sends a Write carrying an int value; the result is the reply's ErrorCode.
        /// </summary>
        private int Write(UnitId Source, LecomStandard.Code Code, int Value)
        {
            int ret = 0;
            try
            {
                Write writemessage = new Write(Source, Code, Value);
                MessageBase sendmsg = new MessageBase(eMessagePriority.Normal, "serial", "", writemessage, GetNextMessageId());
                MessageBase rxmsg = new MessageBase();
                if ((ret = SendAndWaitForResonse(sendmsg, out rxmsg)) < 0)
                    return ret;
                ResultData res = (ResultData)rxmsg.Data;
                ret = res.ErrorCode;
            }
            catch
            {
                ret = -1;
            }
            return ret;
        }

        /// <summary>
        /// Byte array write for the own unit, with the Code given as text.
        /// </summary>
        public int Write(string Code, byte[] Value)
        {
            lock (mLockObject)
            {
                if (mOsFilename == null)
                {
                    return ErrorReporting.eError.WRONG_PARAMETER;
                }
                LecomStandard.Code tmpCode = new LecomStandard.Code(Code);
                return Write(mOsFilename, tmpCode, Value);
            }
        }

        /// <summary>
        /// Byte array write for the own unit, with a ready Code object.
        /// </summary>
        public int Write(LecomStandard.Code Code, byte[] Value)
        {
            lock (mLockObject)
            {
                if (mOsFilename == null)
                {
                    return ErrorReporting.eError.WRONG_PARAMETER;
                }
                return Write(mOsFilename, Code, Value);
            }
        }

        /// <summary>
        /// Byte array write addressed to a unit given by text.
        /// </summary>
        public int Write(string Target, string Code, byte[] Value)
        {
            lock (mLockObject)
            {
                UnitId tmpTarget = new UnitId(Target);
                LecomStandard.Code tmpCode = new LecomStandard.Code(Code);
                return (Write(tmpTarget, tmpCode, Value));
            }
        }

        /// <summary>
        /// Sends a Write carrying the byte array; the result is the reply's ErrorCode.
        /// </summary>
        private int Write(UnitId Target, LecomStandard.Code Code, byte[] Value)
        {
            int ret = 0;
            try
            {
                Write writemessage = new Write(Target, Code, Value);
                MessageBase sendmsg = new MessageBase(eMessagePriority.Normal, "serial", "", writemessage, GetNextMessageId());
                MessageBase rxmsg = new MessageBase();
                if ((ret = SendAndWaitForResonse(sendmsg, out rxmsg)) < 0)
                    return ret;
                ResultData res = (ResultData)rxmsg.Data;
                ret = res.ErrorCode;
            }
            catch
            {
                ret = -1;
            }
            return ret;
        }

        #endregion Schreiben

        #region Hardware Methods
        /// <summary>
        /// Pings the own unit. A missing unit id or any exception gives false.
        /// </summary>
        public bool Ping()
        {
            try
            {
                if (mOsFilename != null)
                {
                    return Ping(mOsFilename);
                }
                return false;
            }
            catch (Exception e)
            {
                string errTxt = e.Message;
                return false;
            }
        }
        /// <summary>
        /// Hides short outages: 1 on success, and 0 for up to five consecutive failures. The sixth
        /// consecutive failure, a missing unit id or an exception gives -1 and restarts the count.
        /// </summary>
        public int Ping5Times()
        {
            try
            {
                int rc = 0;
                if (mOsFilename != null)
                {
                    if (Ping(mOsFilename))
                    {
                        _Ping5TimesCounter = 0;
                        rc = 1;
                    }
                    else
                    {
                        // Counter 0 to 4 on a failure becomes 1 to 5 with result 0; a failure seen
                        // with the counter at 5 resets it and reports -1.
                        if (_Ping5TimesCounter < 5)
                        {
                            _Ping5TimesCounter++;
                            rc = 0;
                        }
                        else
                        {
                            _Ping5TimesCounter = 0;
                            rc = -1;
                        }
                    }
                }
                else
                {
                    _Ping5TimesCounter = 0;
                    rc = -1;
                }
                return rc;
            }
            catch (Exception e)
            {
                string errTxt = e.Message;
                _Ping5TimesCounter = 0;
                return -1;
            }

        }

        /// <summary>
        /// The lock is taken in the UnitId overload, not here.
        /// </summary>
        public bool Ping(string Source)
        {
            UnitId tmpSource = new UnitId(Source);
            return Ping(tmpSource);
        }

        /// <summary>
        /// A ping is a read with a default Code. It succeeds only when the reply has a positive
        /// ErrorCode and a decimal payload that GetData accepts; the value itself is discarded.
        /// </summary>
        public bool Ping(UnitId Source)
        {
            lock (mLockObject)
            {
                LecomStandard.Code tmpCode = new LecomStandard.Code();
                bool ret = false;
                try
                {
                    int strp;
                    Read readmessage = new Read(Source, tmpCode);
                    MessageBase sendmsg = new MessageBase(eMessagePriority.Normal, "serial", "", readmessage, GetNextMessageId());
                    MessageBase rxmsg = new MessageBase();
                    int error = SendAndWaitForResonse(sendmsg, out rxmsg);
                    if (error >= 0)
                    {
                        ResultData res = (ResultData)rxmsg.Data;
                        if (res.ErrorCode > 0)
                        {
                            if (GetData(res.Msg, out strp))
                            {
                                ret = true;
                            }
                        }
                    }
                    else
                        return false;
                }
                catch
                {
                    ret = false;
                }
                return ret;
            }
        }

        /// <summary>
        /// Uses the own unit id; the lock is taken in the UnitId overload.
        /// </summary>
        public int Set_8_Bit_on()
        {
            if (mOsFilename == null)
            {
                return ErrorReporting.eError.WRONG_PARAMETER;
            }
            else
                return Set_8_Bit_on(mOsFilename);
        }
        public int Set_8_Bit_on(string Source)
        {
            UnitId tmpSource = new UnitId(Source);
            return Set_8_Bit_on(tmpSource);
        }
        /// <summary>
        /// Sends a Write with the fixed Code "9&gt;" and no value, and returns the reply's
        /// ErrorCode.
        /// </summary>
        public int Set_8_Bit_on(UnitId Source)
        {
            lock (mLockObject)
            {
                LecomStandard.Code tmpCode = new LecomStandard.Code("9>");
                int ret = 0;
                try
                {
                    Write writemessage = new Write(Source, tmpCode);
                    MessageBase sendmsg = new MessageBase(eMessagePriority.Normal, "serial", "", writemessage, GetNextMessageId());
                    MessageBase rxmsg = new MessageBase();

                    if ((ret = SendAndWaitForResonse(sendmsg, out rxmsg)) < 0)
                        return ret;

                    ResultData res = (ResultData)rxmsg.Data;
                    ret = res.ErrorCode;
                    // Waits 200 ms after a reply while still holding mLockObject, so other calls
                    // on the lock wait too.
                    System.Threading.Thread.Sleep(200);
                }
                catch
                {
                    ret = -1;
                }
                return ret;
            }
        }
        /// <summary>
        /// Uses the own unit id; the lock is taken in the UnitId overload.
        /// </summary>
        public int Set_8_Bit_off()
        {
            if (mOsFilename == null)
            {
                return ErrorReporting.eError.WRONG_PARAMETER;
            }
            else
                return Set_8_Bit_off(mOsFilename);
        }
        public int Set_8_Bit_off(string Source)
        {
            UnitId tmpSource = new UnitId(Source);
            return Set_8_Bit_off(tmpSource);
        }
        /// <summary>
        /// Counterpart of Set_8_Bit_on with the fixed Code "9?"; the same reply handling and 200 ms
        /// pause apply.
        /// </summary>
        public int Set_8_Bit_off(UnitId Source)
        {
            lock (mLockObject)
            {
                LecomStandard.Code tmpCode = new LecomStandard.Code("9?"); ;
                int ret = 0;
                try
                {
                    Write writemessage = new Write(Source, tmpCode);
                    MessageBase sendmsg = new MessageBase(eMessagePriority.Normal, "serial", "", writemessage, GetNextMessageId());
                    MessageBase rxmsg = new MessageBase();

                    if ((ret = SendAndWaitForResonse(sendmsg, out rxmsg)) < 0)
                        return ret;

                    ResultData res = (ResultData)rxmsg.Data;
                    ret = res.ErrorCode;
                    System.Threading.Thread.Sleep(200);
                }
                catch
                {
                    ret = -1;
                }
                return ret;
            }
        }

        /// <summary>
        /// Admin request with Admin priority. It does not take mLockObject, but the shared exchange
        /// lock still orders it with other requests. False when the exchange fails or the reply
        /// reports IsSuccessful false.
        /// </summary>
        public bool SetupConfig_Standard(bool IsFastInit)
        {
            int ret = 0;
            try
            {
                // bool.ToString gives "True" or "False", so the payload reads "IsFastInit=True" or
                // "IsFastInit=False".
                AdminData writemessage = new AdminData(eAdminMessageCmds.AdminCmdSetupConfigStandard, "IsFastInit=" + IsFastInit.ToString());
                MessageBase sendmsg = new MessageBase(eMessagePriority.Admin, "serial", "", writemessage, GetNextMessageId());
                MessageBase rxmsg = new MessageBase();

                if ((ret = SendAndWaitForResonse(sendmsg, out rxmsg)) < 0)
                    return false;

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Like SetupConfig_Standard with the init command; SendAndWaitForResonse turns an
        /// unsuccessful reply into -1 and so into false.
        /// </summary>
        public bool SetupConfig_Init(bool IsFastInit)
        {
            int ret = 0;
            try
            {
                AdminData writemessage = new AdminData(eAdminMessageCmds.AdminCmdSetupConfigInit, "IsFastInit=" + IsFastInit.ToString());
                MessageBase sendmsg = new MessageBase(eMessagePriority.Admin, "serial", "", writemessage, GetNextMessageId());
                MessageBase rxmsg = new MessageBase();

                if ((ret = SendAndWaitForResonse(sendmsg, out rxmsg)) < 0)
                    return false;

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Admin close request. Any non-negative exchange status gives true; it does not touch
        /// mIsOpen.
        /// </summary>
        public bool Close_File()
        {
            int ret = 0;
            try
            {
                AdminData writemessage = new AdminData(eAdminMessageCmds.AdminCmdClose, "");
                MessageBase sendmsg = new MessageBase(eMessagePriority.Admin, "serial", "", writemessage, GetNextMessageId());
                MessageBase rxmsg = new MessageBase();

                if ((ret = SendAndWaitForResonse(sendmsg, out rxmsg)) < 0)
                    return false;

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Admin open request. Any non-negative exchange status gives true; it does not touch
        /// mIsOpen.
        /// </summary>
        public bool Open_msg()
        {
            int ret = 0;
            try
            {
                AdminData writemessage = new AdminData(eAdminMessageCmds.AdminCmdOpen, "");
                MessageBase sendmsg = new MessageBase(eMessagePriority.Admin, "serial", "", writemessage, GetNextMessageId());
                MessageBase rxmsg = new MessageBase();

                if ((ret = SendAndWaitForResonse(sendmsg, out rxmsg)) < 0)
                    return false;

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Asks for the device state and parses the reply's Data text as an eDeviceState name,
        /// case-sensitive. On any failure State is left unchanged and false is returned.
        /// </summary>
        public bool Get_CurrentState(ref eDeviceState State)
        {
            int ret = 0;
            try
            {
                AdminData writemessage = new AdminData(eAdminMessageCmds.AdminCmdGetCurentState, "");
                MessageBase sendmsg = new MessageBase(eMessagePriority.Admin, "serial", "", writemessage, GetNextMessageId());
                MessageBase rxmsg = new MessageBase();

                if ((ret = SendAndWaitForResonse(sendmsg, out rxmsg)) < 0)
                    return false;

                AdminData valuemessage = (AdminData)rxmsg.Data;
                try
                {
                    // Enum.Parse also accepts a numeric string, so a number from the peer maps to
                    // the matching value.
                    object value = Enum.Parse(typeof(eDeviceState), valuemessage.Data, false);
                    Object o = value;
                    State = (eDeviceState)o;
                }
                catch (Exception)
                {
                    return false;
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Sends the name as "SetConfigurationName=" followed by Name. Any non-negative exchange
        /// status counts as success.
        /// </summary>
        public bool Set_Configuration_Name(string Name)
        {
            int ret = 0;
            try
            {
                AdminData writemessage = new AdminData(eAdminMessageCmds.AdminCmdSetConfigurationName, "SetConfigurationName=" + Name);
                MessageBase sendmsg = new MessageBase(eMessagePriority.Admin, "serial", "", writemessage, GetNextMessageId());
                MessageBase rxmsg = new MessageBase();

                if ((ret = SendAndWaitForResonse(sendmsg, out rxmsg)) < 0)
                    return false;

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }


        /// <summary>
        /// Same pattern as Get_CurrentState, parsing the reply's Data text as an
        /// eCommunicationSpeed name.
        /// </summary>
        public bool Get_CurrentCommunicationSpeedState(ref eCommunicationSpeed State)
        {
            int ret = 0;
            try
            {
                AdminData writemessage = new AdminData(eAdminMessageCmds.AdminCmdGetCurrentCommunicationSpeedState, "");
                MessageBase sendmsg = new MessageBase(eMessagePriority.Admin, "serial", "", writemessage, GetNextMessageId());
                MessageBase rxmsg = new MessageBase();

                if ((ret = SendAndWaitForResonse(sendmsg, out rxmsg)) < 0)
                    return false;

                AdminData valuemessage = (AdminData)rxmsg.Data;
                try
                {
                    object value = Enum.Parse(typeof(eCommunicationSpeed), valuemessage.Data, false);
                    Object o = value;
                    State = (eCommunicationSpeed)o;
                }
                catch (Exception)
                {
                    return false;
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Admin request with no payload. True whenever the exchange status is non-negative.
        /// </summary>
        public bool ChangeToCommunicationSpeedFast()
        {
            int ret = 0;
            try
            {
                AdminData writemessage = new AdminData(eAdminMessageCmds.AdminCmdChangeToCommunicationSpeedFast, "");
                MessageBase sendmsg = new MessageBase(eMessagePriority.Admin, "serial", "", writemessage, GetNextMessageId());
                MessageBase rxmsg = new MessageBase();

                if ((ret = SendAndWaitForResonse(sendmsg, out rxmsg)) < 0)
                    return false;

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Counterpart of ChangeToCommunicationSpeedFast; the same success rule applies.
        /// </summary>
        public bool ChangeToCommunicationSpeedStandard()
        {
            int ret = 0;
            try
            {
                AdminData writemessage = new AdminData(eAdminMessageCmds.AdminCmdChangeToCommunicationSpeedStandard, "");
                MessageBase sendmsg = new MessageBase(eMessagePriority.Admin, "serial", "", writemessage, GetNextMessageId());
                MessageBase rxmsg = new MessageBase();

                if ((ret = SendAndWaitForResonse(sendmsg, out rxmsg)) < 0)
                    return false;

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        #endregion Hardware Methods

        #endregion interface methods IFileWrapper
    }
}
