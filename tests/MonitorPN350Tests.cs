/*
 * Opens the host with its monitor view, connects it to a unit described by a data file next to the
 * tests, and checks what the monitor shows, logs and saves. The constructor clears the PN350
 * monitor folder and Os100MonitorStandard2.xml, so each test's first connect writes the firmware
 * configuration anew. Start must come before Connect: it creates the host and captures the monitor
 * view through the callback handed to InitShowEditorTool. Values reach the monitor when a block is
 * written under a code through the wrapper and Cycle is then called. Dispose releases the host.
 */
extern alias Os60;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using melleria.Os32PlugIns.Monitor;
using melleria.Os32PlugIns.ParameterInfo;
using Xunit;
using Os32Interface = Os60::melleria.Os32PlugIns.Os32Interface;

namespace melleria.Tests
{
    /// <summary>
    /// Monitor > Monitoring for a unit that describes its own monitor variables (the PN350 view),
    /// and the monitor's binding to the parameters, through the host against the stand-in's data
    /// files Os32Unit_PN350.xml and Os32Unit_DS250.xml.
    /// </summary>
    public class MonitorPN350Tests : IDisposable
    {
        /// <summary>
        /// The test output folder, where the unit data files are placed.
        /// </summary>
        static readonly string Folder = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\');
        static readonly string MonitorFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Os100", "Monitoring", "Monitor");
        /// <summary>
        /// The configuration file name combines the unit and firmware names. The saved index must
        /// refer to this name.
        /// </summary>
        static readonly string ConfigFile = Path.Combine(MonitorFolder, "PN350", "OsMonitorFile_PN350-01_PN35001A.xml");
        Os32Interface Host;
        Os32MonitorMasterInterface Monitor;

        public MonitorPN350Tests()
        {
            if (Directory.Exists(Path.Combine(MonitorFolder, "PN350")))
                Directory.Delete(Path.Combine(MonitorFolder, "PN350"), true);
            // File.Delete does not throw when the file is absent, so the first run needs no check.
            File.Delete(Path.Combine(MonitorFolder, "Os100MonitorStandard2.xml"));
            // The folder the program's start fills with its monitor files.
            Directory.CreateDirectory(MonitorFolder);
            Start();
        }

        public void Dispose()
        {
            Host.Dispose();
        }

        /// <summary>
        /// The program's start: the host with its monitor shown.
        /// </summary>
        void Start()
        {
            Host = new Os32Interface();
            // The callback stores the view the host shows. It runs on the menu click below, and
            // Monitor is unset until then.
            Host.InitShowEditorTool(View => Monitor = (Os32MonitorMasterInterface)View);
            Host.MenuMonitor.DropDownItems[0].PerformClick();
            // Reading Handle creates the window handle without showing the window.
            IntPtr Handle = Host.Handle;
        }

        void Connect(string DataFile)
        {
            // Connect reads the unit from this data file. DoEvents then lets the view handle the
            // updates that the connection queued.
            Host.OSPlugIn.UnitDataFile = Path.Combine(Folder, DataFile);
            Assert.True(Host.OSPlugIn.Connect());
            Application.DoEvents();
        }

        static T Find<T>(Control Root, Func<T, bool> Match = null) where T : Control
        {
            return MonitorTests.Find(Root, Match);
        }

        void Click(string Text)
        {
            // The match uses Contains and takes the first hit, so a short text such as "Start"
            // must not occur in an earlier item.
            Monitor.ToolStripMain.Items.Cast<ToolStripItem>().First(Item => Item.Text.Contains(Text)).PerformClick();
        }

        OsMonitorUnitStandard2 Unit
        {
            // This is valid only after Connect, since the unit comes from the PN350 view's current
            // family.
            get { return Find<Os32MonitorPN350Interface>(Monitor).Os32MonitorPlugin.CurrentFamily.CurrentUnit; }
        }

        [Fact]
        public void APn350ShowsItsGroupsAndVariablesWithTheirValuesEachCycleAndLogsThem()
        {
            Connect("Os32Unit_PN350.xml");

            TreeView Pages = Find<TreeView>(Monitor, Tree => Tree.Nodes.Count > 0 && Tree.Nodes[0].Text == "PN35001A");
            Assert.Equal(new[] { "Drive", "Temperature" }, Pages.Nodes[0].Nodes.Cast<TreeNode>().Select(Node => Node.Text));
            VariablenStandard2 Drive = Unit.VariablenList.Entries[0], Temperature = Unit.VariablenList.Entries[1];
            // Each group has one code for its structure and one for its value block: D and E for
            // Drive, F and G for Temperature.
            Assert.Equal(new[] { "|D", "|E", "|F", "|G" }, new[] { Drive.CodeStructure.Value, Drive.CodeValues.Value, Temperature.CodeStructure.Value, Temperature.CodeValues.Value });
            Assert.Equal(new[] { "Speed", "Current", "Voltage", "Position" }, Drive.Children.Values.Take(4).Select(V => V.Text));
            Assert.Equal(new[] { 1500, 42, 230, 12345 }, Drive.Children.Values.Take(4).Select(V => V.Value));
            Assert.Equal(new[] { "a0", "b1" }, new[] { Drive[0].Code.Value, Temperature[1].Code.Value });
            Assert.Equal(38, Temperature[1].Value);

            // Speed monitored and logged; each cycle reads the group's value block.
            Drive[0].IsUsed = Drive[0].LoggingActive = true;
            // This is called after a child's flag changes so that the group counts as used too.
            Drive.CheckIsUsing();
            Click("Start");
            // Speed sits at offset 0 of the group's 120-byte block as a 4-byte integer.
            byte[] Values = new byte[120];
            BitConverter.GetBytes(1600).CopyTo(Values, 0);
            // Write returns a positive count on success.
            Assert.True(Host.OSPlugIn.Os32Wrapper.Write("|E", Values) > 0);
            Host.OSPlugIn.Cycle();
            Assert.Equal(1600, Drive[0].Value);
            Assert.Equal("1600", Drive[0].LogList.LastEntry.Value);

            Click("Stop");
            Find<TreeView>(Monitor, Tree => Tree.ContextMenuStrip != null).ContextMenuStrip.Items.Cast<ToolStripItem>().First(Item => Item.Text == "Save Logging").PerformClick();
            // The log goes one level above the Monitor folder and is named after the variable's
            // text.
            string[] Log = File.ReadAllLines(Path.Combine(MonitorFolder, "..", "Speed.log"));
            Assert.Equal("Time;Speed (a0)", Log[0]);
            Assert.EndsWith(";1600", Log.Last());
        }

        [Fact]
        public void TheFirmwaresConfigurationIsWrittenOnTheFirstReadAndLoadedOnTheNextStart()
        {
            Connect("Os32Unit_PN350.xml");
            // The first read writes every variable as unused.
            Assert.Contains("IsUsed=\"False\"", File.ReadAllText(ConfigFile));

            VariablenStandard2 Drive = Unit.VariablenList.Entries[0];
            Drive[3].IsUsed = true;
            Drive[3].DisplayFormat = VariableFormat.eVariableDisplayFormat.Hex;
            Assert.True(Find<Os32MonitorPN350Interface>(Monitor).Os32MonitorPlugin.Save());
            Assert.Contains("FileName=\"OsMonitorFile_PN350-01_PN35001A.xml\"", File.ReadAllText(Path.Combine(MonitorFolder, "Os100MonitorStandard2.xml")));

            // Disposing the host and starting again acts as the program's next start, reading back
            // the saved file.
            Host.Dispose();
            Start();
            Connect("Os32Unit_PN350.xml");
            Drive = Unit.VariablenList.Entries[0];
            Assert.Equal(new[] { false, false, false, true }, Drive.Children.Values.Take(4).Select(V => V.IsUsed));
            // Position's value 12345 is 0x3039, shown in hex as eight digits.
            Assert.Equal("00003039", Drive[3].DisplayValue);
            Assert.True(Drive.IsUsed);
        }

        [Fact]
        public void TheOpuViewerOfTheHostScalesWithTheUnitsParametersAndFollowsTheirChange()
        {
            Connect("Os32Unit_DS250.xml");
            // The parameter plug-in is the single child of that type, and ReadAll fills its
            // values.
            ParameterListe Liste = ((Os32ParameterPlugIn)Host.OSPlugIn.Children.Single(Child => Child is Os32ParameterPlugIn)).ParameterListe;
            Liste.ReadAll();

            Click("OPU");
            Host.OSPlugIn.Cycle();
            ListView Sensors = Find<ListView>(Monitor, List => List.Items.Count > 0 && List.Items[0].Text == "Sensor 1");
            Assert.Equal("3000.0", Sensors.Items[0].SubItems["Result"].Text);

            Assert.True(Liste.Find("z0").TakeValue("30"));
            // One parameter changed, so one is transmitted. The viewer follows without another
            // Cycle call, and Result halves from 3000.0 to 1500.0.
            Assert.Equal(1, Liste.TransmitChanged());
            Assert.Equal("1500.0", Sensors.Items[0].SubItems["Result"].Text);
            Assert.Equal("30", Sensors.Items[0].SubItems["X Factor"].Text);
        }
    }
}
