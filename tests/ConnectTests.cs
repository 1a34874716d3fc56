/*
 * Drives the main program's host, Os32Interface, and its OSPlugIn against a serial unit that
 * answers from an XML data file. The tests check what Connect, Disconnect and the background
 * Connecting and DisConnecting leave in the unit infos, the unit family, the device setting and
 * the connection text. Every test sets UnitDataFile before connecting. UnitFile writes its data
 * file to one fixed temp path, so each call replaces the file written before.
 */
extern alias Os60;
using System;
using System.IO;
using System.Windows.Forms;
using Os60::melleria.Os32PlugIns;
using Xunit;

namespace melleria.Tests
{
    /// <summary>
    /// The main program's host (Os32Interface and its root plug-in) against the unit stand-in.
    /// </summary>
    public class ConnectTests : IDisposable
    {
        /// <summary>
        /// The test assembly's folder without its trailing separator; the first test expects
        /// Os32Unit.xml there.
        /// </summary>
        static readonly string Folder = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\');
        /// <summary>
        /// xUnit creates a new class instance for each test, so every test gets a fresh host, which
        /// Dispose releases afterwards.
        /// </summary>
        Os32Interface Host = new Os32Interface();

        /// <summary>
        /// Attributes are pasted into the root tag as they stand, for example Answers="no"
        /// ReplyTimeout="50".
        /// </summary>
        static string UnitFile(string Attributes, params string[] Codes)
        {
            string File = Path.Combine(Path.GetTempPath(), "ConnectTests.xml");
            string Xml = "<Os32Unit " + Attributes + ">";
            // Codes come in pairs of Id and Text, and the loop only runs while a full pair
            // remains, so an odd last item is dropped; ("98", "XY999-7", "99", "V1.00") gives two
            // text codes, 98 and 99.
            for (int i = 0; i + 1 < Codes.Length; i += 2)
                Xml += "<Code Id=\"" + Codes[i] + "\" Text=\"" + Codes[i + 1] + "\" />";
            // Codes 95, 96 and 97 go into every file with the text x, and code 00 is appended
            // below as the number 1.
            foreach (string Id in new[] { "95", "96", "97" })
                Xml += "<Code Id=\"" + Id + "\" Text=\"x\" />";
            System.IO.File.WriteAllText(File, Xml + "<Code Id=\"00\" Number=\"1\" /></Os32Unit>");
            return File;
        }

        public void Dispose()
        {
            Host.Dispose();
        }

        [Fact]
        public void ConnectIdentifiesTheUnitAndItsFamilyAndDisconnectClearsThem()
        {
            Host.OSPlugIn.UnitDataFile = Path.Combine(Folder, "Os32Unit.xml");

            Assert.True(Host.OSPlugIn.Connect());
            Assert.Equal("ZP210", Host.OSPlugIn.UnitInfos.Unit);
            Assert.Equal("ZP21001A", Host.OSPlugIn.UnitInfos.FirmwareVersion);
            Assert.Equal("ZP210_SERIES", Host.OSPlugIn.Os32Wrapper.UnitFamily.Name);
            Assert.Equal("COM1:19200;7Even1", Host.OSPlugIn.Device.CurrentSetting);
            Assert.Equal("11", Host.OSPlugIn.Os32Wrapper.Name);
            Assert.False(Host.OSPlugIn.UnitInfos.IsSafetyUnit);
            Assert.Equal("ZP210-01/ZP21001A - C0102", Host.OSPlugIn.UnitInfos.ToString());
            Assert.Contains("Firmware;99;ZP21001A;", Host.OSPlugIn.UnitInfos.GetCvsFormat(";"));
            Assert.DoesNotContain(";~2;", Host.OSPlugIn.UnitInfos.GetCvsFormat(";"));

            Host.OSPlugIn.Disconnect();
            Assert.False(Host.OSPlugIn.IsConnected);
            Assert.Equal("", Host.OSPlugIn.UnitInfos.FirmwareVersion);
            Assert.Null(Host.OSPlugIn.Os32Wrapper.UnitFamily);
            Assert.Equal(eOs32States.Waiting, Host.OSPlugIn.State);
        }

        [Fact]
        public void AUnitOfUnknownTypeFallsBackToTheIncorrectFamily()
        {
            Host.OSPlugIn.UnitDataFile = UnitFile("", "98", "XY999-7", "99", "V1.00");

            Assert.True(Host.OSPlugIn.Connect());
            Assert.Equal("INCORRECT", Host.OSPlugIn.Os32Wrapper.UnitFamily.Name);
        }

        [Fact]
        public void AUnitThatDoesNotAnswerOrGivesNoTypeLeavesTheHostDisconnectedWithTheReason()
        {
            // Answers="no" makes the unit silent, so each request waits ReplyTimeout, here 50 ms,
            // before it fails; Connect is then expected to fail with a reason naming the port.
            Host.OSPlugIn.UnitDataFile = UnitFile("Answers=\"no\" ReplyTimeout=\"50\"", "98", "ZP210-01", "99", "ZP21001A");
            Assert.False(Host.OSPlugIn.Connect());
            Assert.False(Host.OSPlugIn.IsConnected);
            Assert.StartsWith("The unit does not answer at COM1:", Host.OSPlugIn.ConnectionText);

            // This file answers but has no code 98, so a read of that code gets an unknown-code
            // error, and Connect is expected to fail with the text below.
            Host.OSPlugIn.UnitDataFile = UnitFile("", "99", "ZP21001A");
            Assert.False(Host.OSPlugIn.Connect());
            Assert.Equal("The unit information could not be read", Host.OSPlugIn.ConnectionText);
        }

        [Fact]
        public void ConnectingInTheBackgroundReportsASafetyUnitAndItsTypeToTheMainWindow()
        {
            Host.OSPlugIn.UnitDataFile = UnitFile("", "98", "DS230-11", "99", "S1.00", "94", "1", ":0", "+12", "~1", "00");
            bool? IsSafety = null;
            string Unit = null;
            Host.SafetyUnitChanged += (sender, e) => IsSafety = e.Value;
            // The test treats a non-null Unit as the sign that the background connect has reported
            // the unit type.
            Host.UpdateToolMenu = Text => Unit = Text;

            Host.Connecting();
            // Reading Handle makes WinForms create the window's handle before messages are pumped
            // below.
            IntPtr Handle = Host.Handle;
            // Pumps window messages in up to 200 rounds of 20 ms, about 4 s, until UpdateToolMenu
            // has set Unit.
            for (int i = 0; i < 200 && Unit == null; i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }

            Assert.Equal("DS230", Unit);
            Assert.True(IsSafety);
            Assert.Equal("DS230_SERIES", Host.OSPlugIn.Os32Wrapper.UnitFamily.Name);
            Assert.Equal("DS230-11/S1.00/Assembly Option: 12", Host.OSPlugIn.UnitInfos.ToString());

            // Only a single DoEvents follows, so the cleared type and the false safety flag are
            // expected after one pump of messages.
            Host.DisConnecting();
            Application.DoEvents();
            Assert.Equal("", Unit);
            Assert.False(IsSafety);
        }
    }
}
