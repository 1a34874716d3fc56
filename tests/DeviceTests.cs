/*
 * Runs Os32FileWrapper end to end against a SerialControlStandIn device, whose worker thread
 * answers the wrapper's mailbox from the codes in Os32Unit.xml beside the test assembly. xUnit
 * builds a new instance of the class for each test, so the field initializers give each test its
 * own wrapper and device. Dispose stops the device's worker before it releases the wrapper. The
 * last test checks LecomStandard.Code on its own.
 */
using System;
using System.IO;
using melleria.Devices.Serial;
using melleria.Os32PlugIns.UnitInfo;
using melleria.Os32PlugIns.Wrapper;
using melleria.protocol;
using melleria.protocol.Lecom;
using melleria.SerialControl;
using Xunit;

namespace melleria.Tests
{
    /// <summary>
    /// Os32FileWrapper against the unit stand-in and its data file, wired as the host wires them.
    /// </summary>
    public class DeviceTests : IDisposable
    {
        static readonly string Folder = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\');
        static readonly string UnitFile = Path.Combine(Folder, "Os32Unit.xml");
        Os32FileWrapper Wrapper = new Os32FileWrapper();
        SerialControlStandIn Device = new SerialControlStandIn();

        /// <summary>
        /// Load comes before Open so that the serving thread finds the codes; a missing file leaves
        /// a device that never answers.
        /// </summary>
        void Connect(string DataFile)
        {
            Device.Load(DataFile);
            Device.MailBox = Wrapper.MailBox;
            Wrapper.Device = Device;
            Device.Open();
        }

        public void Dispose()
        {
            Device.Dispose();
            Wrapper.Dispose();
        }

        [Fact]
        public void ReadsNumbersTextsAndArrays()
        {
            Connect(UnitFile);
            int Number;
            string Text;
            // Another wrapper, made and released, leaves this one's pipe to the unit.
            new Os32FileWrapper().Dispose();

            Assert.True(Wrapper.Ping());
            Assert.Equal(1, Wrapper.Read("01", out Number));
            Assert.Equal(50, Number);
            Assert.Equal(1, Wrapper.ReadInt(new LecomStandard.Code("8@"), true).Value);
            Assert.Equal(1, Wrapper.Read("98", out Text));
            Assert.Equal("ZP210-01", Text);
            Assert.Equal("Start}Stop}", Wrapper.ReadString(new LecomStandard.Code("9b"), 10240).Value);
            // The device keeps an Ints code as four big-endian bytes per number, so these five
            // take 20 bytes. A block read puts that length in front as 0x00 0x14, capped by the
            // buffer length asked for.
            Assert.Equal(new[] { 3, 100, 99, 3, 9 }, Wrapper.ReadIntArray(new LecomStandard.Code("9="), 10240).Value);
            Assert.Equal(new byte[5], Wrapper.ReadByteArray(new LecomStandard.Code("9;"), 10240).Value);
        }

        [Fact]
        public void WrittenValuesAreReadBack()
        {
            Connect(UnitFile);
            int Number;

            // Reading back 75 needs code 01 to have no Done value, since the device replaces every
            // accepted write with Done.
            Assert.Equal(1, Wrapper.Write("01", 75));
            Assert.Equal(1, Wrapper.Read("01", out Number));
            Assert.Equal(75, Number);
            Assert.Equal(1, Wrapper.Write(new LecomStandard.Code("9b"), "In 1}"));
            Assert.Equal("In 1}", Wrapper.ReadString(new LecomStandard.Code("9b"), 10240).Value);
            // Bytes written to a non-text code are kept unchanged; a text code would keep them
            // only up to the first 0 byte.
            Assert.Equal(1, Wrapper.Write("9;", new byte[] { 1, 2 }));
            Assert.Equal(new byte[] { 1, 2 }, Wrapper.ReadByteArray(new LecomStandard.Code("9;"), 10240).Value);
        }

        [Fact]
        public void AdminCommandsOpenCloseAndSwitchSpeed()
        {
            Connect(UnitFile);
            eDeviceState State = eDeviceState.Closed;
            eCommunicationSpeed Speed = eCommunicationSpeed.Standard;
            int Number;

            Assert.True(Wrapper.Open_msg());
            Assert.True(Wrapper.Get_CurrentState(ref State));
            Assert.Equal(eDeviceState.Open, State);
            Assert.Equal(1, Wrapper.Set_8_Bit_on());
            Assert.True(Wrapper.ChangeToCommunicationSpeedFast());
            Assert.True(Wrapper.Get_CurrentCommunicationSpeedState(ref Speed));
            Assert.Equal(eCommunicationSpeed.Fast, Speed);

            // With the port flag cleared, reads fail at once with COMMUNICATION_ERROR instead of
            // after the reply timeout that a silent unit costs.
            Assert.True(Wrapper.Close_File());
            Assert.True(Wrapper.Get_CurrentState(ref State));
            Assert.Equal(eDeviceState.Closed, State);
            Assert.Equal(ErrorReporting.eError.COMMUNICATION_ERROR, Wrapper.Read("01", out Number));
        }

        [Fact]
        public void UnknownCodesWrongValuesAndMissingUnitsGiveErrors()
        {
            Connect(UnitFile);
            int Number;
            string Text;

            Assert.Equal(ErrorReporting.eError.CODE_UNKNOWN, Wrapper.Read("zz", out Number));
            Assert.Equal(ErrorReporting.eError.CODE_UNKNOWN, Wrapper.Read("zz", out Text));
            // The device gives WRONG_PARAMETER only through Refused: a number outside the code's
            // Min/Max or not parsable, bytes written to a number code, or a binary read of a code
            // that is not a number.
            Assert.Equal(ErrorReporting.eError.WRONG_PARAMETER, Wrapper.Write("01", 101));
            Assert.Equal(ErrorReporting.eError.WRONG_PARAMETER, Wrapper.ReadInt(new LecomStandard.Code("98"), true).Result);
            // Besides a closed port, the device gives COMMUNICATION_ERROR when the unit stays
            // silent: no data file, Answers="no", or a Source other than the number in code 90. It
            // sleeps the reply timeout first.
            Assert.Equal(ErrorReporting.eError.COMMUNICATION_ERROR, Wrapper.Read("12", "01", out Number));

            // Reloading a missing file clears the codes and silences the unit while its worker
            // keeps running. The reply timeout keeps the value from the earlier load.
            Device.Load(Path.Combine(Folder, "NoSuchUnit.xml"));
            Assert.False(Wrapper.Ping());
            Assert.Equal(ErrorReporting.eError.COMMUNICATION_ERROR, Wrapper.Write("01", 5));
        }

        [Fact]
        public void ReadWithoutDeviceEndsWhenTheWrapperIsDisposed()
        {
            int Result = 0;
            int Number;
            // Without Connect nothing serves the mailbox, so the read must still block after 300
            // ms and must return -1 only once the wrapper is disposed.
            System.Threading.Thread Reader = new System.Threading.Thread(() => Result = Wrapper.Read("01", out Number));
            Reader.Start();

            Assert.False(Reader.Join(300));
            Wrapper.Dispose();
            Assert.True(Reader.Join(2000));
            Assert.Equal(-1, Result);
        }

        [Fact]
        public void FamilyFileSetsTheSerialConfiguration()
        {
            UnitFamiliesConfiguration Families = new UnitFamiliesConfiguration();
            Families.Path = Folder;
            Families.ReadConfigFile();
            string Family = Families.UnitFamiliesList.GetFamilySeries("ZP210");
            Device.SerialConfigs = Families.SerialConfigs;
            Connect(UnitFile);

            Assert.Equal("ZP210_SERIES", Family);
            Assert.Equal("8A", Families.UnitFamilies.GetFamily(Family).SERIAL_STATUS.Value);
            Assert.Equal("4800", Wrapper.Translator.Os32ToPc.Baud(1));
            Wrapper.SetSerialSettings(Families.SerialConfigs.SerialConfigs[Family]);
            Assert.Equal("19200", Wrapper.Translator.Os32ToPc.Baud(1));
            Assert.True(Wrapper.SetupConfig_Init(false));
            Assert.Equal("COM1:9600;8Even1", Device.CurrentSetting);
            Assert.True(Wrapper.SetupConfig_Standard(false));
            Assert.Equal("19200", Wrapper.Speed);
            Assert.Equal("7Even1", Wrapper.Format);
        }

        [Fact]
        public void CodesCountOnThroughTheVisibleCharacters()
        {
            LecomStandard.Code Code = new LecomStandard.Code();

            Assert.Equal("00", Code.Value);
            // Each character counts up in ASCII: '9' is followed by ':' and '/' by '0'. '~', the
            // last visible one, wraps to '0' and carries into the first character, so "9~" gives
            // ":0".
            Assert.Equal("0:", Code.GetNextCode("09"));
            Assert.Equal("90", Code.GetNextCode("9/"));
            Assert.Equal(":0", Code.GetNextCode("9~"));
            Assert.True(Code.IsCode("|C"));
            Assert.False(Code.IsCode("9 "));
        }
    }
}
