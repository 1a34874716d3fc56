/*
 * Tests the monitoring view. The constructor copies the sample monitor XML files from beside the
 * test assembly into the user's Os100 monitor folder. It then creates the host, records the view
 * shown from the first Monitor menu entry and forces the host's window handle. Each test connects
 * a unit described by a rewritten copy of Os32Unit.xml and cycles the host to pull values.
 * Controls are found by walking the view's control tree, and panels are switched by clicking
 * toolbar entries by text. The last two tests run the monitor-file update on its own, redirected
 * by reflection to a chosen source folder.
 */
extern alias Os60;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using melleria.Os32PlugIns;
using melleria.Os32PlugIns.Monitor;
using melleria.Os32PlugIns.Wrapper;
using melleria.PlugIn;
using Xunit;
using Os32Interface = Os60::melleria.Os32PlugIns.Os32Interface;

namespace melleria.Tests
{
    /// <summary>
    /// The monitor (Monitor > Monitoring) as the host registers it, against the unit stand-in; the
    /// sample monitor files are put where the program's update copies them.
    /// </summary>
    public class MonitorTests : IDisposable
    {
        static readonly string Folder = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\');
        Os32Interface Host;
        Control Monitor;

        public MonitorTests()
        {
            // The files are in place before the host is created and the monitor opened; this also
            // ensures the user folder exists for the tests that move or delete files in it.
            CopyMonitorFiles(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Os100", "Monitoring", "Monitor"));
            Host = new Os32Interface();
            Host.InitShowEditorTool(View => Monitor = View);
            // The first Monitor entry opens the monitoring view, which the callback above stores
            // as Monitor.
            Host.MenuMonitor.DropDownItems[0].PerformClick();
            // Reading Handle creates the host's window handle if it has none yet; the value itself
            // is not used.
            IntPtr Handle = Host.Handle;
        }

        public void Dispose()
        {
            Host.Dispose();
        }

        /// <summary>
        /// The sample monitor files beside the program, copied into the folder Target.
        /// </summary>
        static void CopyMonitorFiles(string Target)
        {
            // Searches all subfolders, so family folders such as DS230 are copied with their
            // relative paths.
            foreach (string Source in Directory.GetFiles(Path.Combine(Folder, "Monitoring", "Monitor"), "*.xml", SearchOption.AllDirectories))
            {
                // Cuts the source root and its separator off the path:
                // Folder/Monitoring/Monitor/DS230/x.xml becomes Target/DS230/x.xml.
                string File = Path.Combine(Target, Source.Substring(Path.Combine(Folder, "Monitoring", "Monitor").Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(File));
                // Overwrites any existing copy, so user files changed by an earlier test are
                // reset.
                System.IO.File.Copy(Source, File, true);
            }
        }

        /// <summary>
        /// The stand-in's data file with the unit type, its firmware and the monitor codes.
        /// </summary>
        static string UnitFile(string Type, string Firmware, params string[] Codes)
        {
            // Type and firmware are replaced by their text, which assumes the base file contains
            // ZP210-01 and ZP21001A exactly as written here.
            string Xml = File.ReadAllText(Path.Combine(Folder, "Os32Unit.xml"))
                .Replace("Text=\"ZP210-01\"", "Text=\"" + Type + "\"").Replace("Text=\"ZP21001A\"", "Text=\"" + Firmware + "\"");
            // Codes come as id and number pairs: with ":1","23" the loop sets the Number of code
            // :1 to 23. An unpaired last entry is ignored.
            for (int i = 0; i + 1 < Codes.Length; i += 2)
                Xml = Regex.Replace(Xml, "<Code Id=\"" + Codes[i] + "\" Number=\"[^\"]*\"", "<Code Id=\"" + Codes[i] + "\" Number=\"" + Codes[i + 1] + "\"");
            // The same temporary file is used on every call and overwritten each time.
            string Name = Path.Combine(Path.GetTempPath(), "MonitorTests.xml");
            File.WriteAllText(Name, Xml);
            return Name;
        }

        /// <summary>
        /// Connects on the test's thread and lets the host hand the unit to the monitor.
        /// </summary>
        void Connect(string DataFile)
        {
            Host.OSPlugIn.UnitDataFile = DataFile;
            Assert.True(Host.OSPlugIn.Connect());
            // Processes the window messages queued on this thread, so work the host posted during
            // Connect is done before the test inspects the view.
            Application.DoEvents();
        }

        internal static T Find<T>(Control Root, Func<T, bool> Match = null) where T : Control
        {
            // Searches depth first in Controls order. A child that is not a T, or is a T that
            // fails Match, is searched into, and the first match below it is returned before later
            // siblings are tried.
            foreach (Control Child in Root.Controls)
            {
                T Found = Child as T;
                if (Found == null || (Match != null && !Match(Found)))
                    Found = Find<T>(Child, Match);
                if (Found != null) return Found;
            }
            // Returns null when nothing in the tree matches.
            return null;
        }

        static void Click(ToolStrip Strip, string Text)
        {
            // Matches by substring, so "Error" selects the first item whose text contains it;
            // First throws if none does.
            Strip.Items.Cast<ToolStripItem>().First(Item => Item.Text.Contains(Text)).PerformClick();
        }

        void Click(string Text)
        {
            Click(((Os32MonitorMasterInterface)Monitor).ToolStripMain, Text);
        }

        [Fact]
        public void AStandardUnitGetsTheDifferenceCounterWhichReadsItsVariableEachCycle()
        {
            // A ZP210-01 standard unit with code :1 set to 23.
            Connect(UnitFile("ZP210-01", "ZP21001A", ":1", "23"));

            Assert.NotNull(Find<Os32MonitorContainerInterface>(Monitor));
            // The first Os32MonitorInterface in the tree is the difference counter; its second
            // data child follows code :1.
            Os32MonitorInterface DiffCounter = Find<Os32MonitorInterface>(Monitor);
            Host.OSPlugIn.Cycle();
            Assert.Equal(23, DiffCounter.Os32MonitorPlugin.Data.Children[1].Value);

            // Write returns a positive count on success; the new value appears only after the next
            // cycle.
            Assert.True(Host.OSPlugIn.Os32Wrapper.Write(":1", -7) > 0);
            Host.OSPlugIn.Cycle();
            Assert.Equal(-7, DiffCounter.Os32MonitorPlugin.Data.Children[1].Value);
        }

        [Fact]
        public void ADs230GetsItsMonitorFileItsFrequenciesAndItsErrorWordsDecoded()
        {
            string DataFile = UnitFile("DS230-11", "DS23004A", ":1", "8", ":2", "5");
            // Renaming code :6 to z6 leaves the unit without :6. The variable list then shows
            // Unknown code in its fifth row, Divergence.
            File.WriteAllText(DataFile, File.ReadAllText(DataFile).Replace("<Code Id=\":6\"", "<Code Id=\"z6\""));
            Connect(DataFile);

            // A DS230 type gets the DS230 container instead of the standard one.
            Assert.NotNull(Find<Os32MonitorContainerInterface_Ds230>(Monitor));
            Host.OSPlugIn.Cycle();
            ListView Frequencies = Find<ListView>(Find<Os32MonitorDS230FrequencyInterface>(Monitor));
            Assert.Equal("50.00", Frequencies.Items[0].SubItems["Frequency"].Text);
            Assert.Equal("25.0", Frequencies.Items[2].SubItems["Result"].Text);

            Click("Error");
            Os32MonitorDS230ErrorPlugin Errors = Find<Os32MonitorDS230ErrorInterface>(Monitor).Os32MonitorPlugin;
            // The family's current unit is the safety kind, named after the firmware rather than
            // the type.
            OsMonitorUnitSafety Unit = Assert.IsType<OsMonitorUnitSafety>(Errors.Os100MonitorFamily.Current);
            Assert.Equal("DS23004A", Unit.Name);
            Host.OSPlugIn.Cycle();
            // ErrorList 0 holds the self-test entries and 1 the output entries; only entries whose
            // Value is set are compared.
            ErrorEntries SelfTest = Unit.MonitorError.ErrorList[0], Outputs = Unit.MonitorError.ErrorList[1];
            Assert.Equal(new[] { "Supply of sensor 2 out of range" }, SelfTest.Entries.Values.Where(Entry => Entry.Value).Select(Entry => Entry.OnText));
            // Code :2 is 5, binary 101 with two bits set, matching the two output entries and the
            // MLO row text 0000000000000101 below.
            Assert.Equal(new[] { "Output 1 short circuit", "Test pulse not read back" }, Outputs.Entries.Values.Where(Entry => Entry.Value).Select(Entry => Entry.OnText));

            // The monitor list of the file's used variables; an unknown code is reported as such.
            Click("DS230 Monitor");
            for (int i = 0; i < 5; i++)
                Host.OSPlugIn.Cycle();
            ListView Variables = Find<ListView>(Find<Os32MonitorDS230Interface>(Monitor));
            // Rows follow the variables the DS230 monitor file uses, in its order.
            Assert.Equal(new[] { "Self-test errors", "MLO errors", "Frequency 1", "Frequency 2", "Divergence" }, Variables.Items.Cast<ListViewItem>().Select(Item => Item.Text));
            Assert.Equal("0000000000000101", Variables.Items[1].SubItems[1].Text);
            Assert.Equal("Unknown code", Variables.Items[4].SubItems[2].Text);
            // After the cycles, Frequency 1 has a log entry and Frequency 2 has none.
            Assert.NotNull(((Variable)Variables.Items[2].Tag).LogList.LastEntry);
            Assert.Null(((Variable)Variables.Items[3].Tag).LogList.LastEntry);
        }

        [Fact]
        public void TheOpuViewerScalesBothSensorsWithTheParametersBoundToIt()
        {
            // The OPU viewer stands in the main container, which takes a DS230 itself.
            Os32MonitorContainerInterface Main = new Os32MonitorContainerInterface("STANDARD");
            object Bound = null;
            // Records which object the container binds parameters to, or null once the binding is
            // dropped.
            Main.Os32MonitorPlugin.BindingChanged += (sender, e) => Bound = e.BindingList;
            Connect(UnitFile("DS230-11", "DS23004A", ":4", "12345"));
            Os32FileWrapper Wrapper = Host.OSPlugIn.Os32Wrapper;
            // SetFileWrapper takes the wrapper by ref, hence the local variable.
            Main.Os32MonitorPlugin.SetFileWrapper(ref Wrapper);
            Main.Update("DS230-11", "DS23004A");
            Main.Os32MonitorPlugin.IsActive = true;

            Click(Main.ToolStripMain, "OPU");
            // Choosing OPU binds the DS230 BG plug-in as the target of parameter values.
            IParameterBinderTargets Targets = Assert.IsType<Os32MonitorDS230BGPlugin>(Bound);
            // The binders receive z0 2, z2 5, z4 1 and z6 0; z6 is the only zero given, and sensor
            // 2 reports its divisor as zero.
            Targets.ValueBinders["z0"].ParameterValueChanged(this, new ParameterChangedArgs(2, true));
            Targets.ValueBinders["z2"].ParameterValueChanged(this, new ParameterChangedArgs(5, true));
            Targets.ValueBinders["z4"].ParameterValueChanged(this, new ParameterChangedArgs(1, true));
            Targets.ValueBinders["z6"].ParameterValueChanged(this, new ParameterChangedArgs(0, true));
            // With the parameters set, one CycleUpdate fills the sensor list.
            Main.Os32MonitorPlugin.CycleUpdate();

            // The sensor list is the ListView whose first row is Sensor 1, because the container
            // holds other lists too.
            ListView Sensors = Find<ListView>(Main, List => List.Items[0].Text == "Sensor 1");
            Assert.Equal("247.4", Sensors.Items[0].SubItems["Result"].Text);
            Assert.Equal("2", Sensors.Items[0].SubItems["X Factor"].Text);
            Assert.Equal("Error: Divisor 2 is zero", Sensors.Items[1].SubItems["Result"].Text);

            Click(Main.ToolStripMain, "Frequency");
            // Leaving the OPU panel for Frequency clears the binding.
            Assert.Null(Bound);
        }

        [Fact]
        public void ANewFirmwareOfAFamilyTheUserAlreadyHasIsCopiedIntoTheUsersMonitorFiles()
        {
            // Source is the sample set beside the program; Target is the user copy the constructor
            // wrote.
            string Source = Path.Combine(Folder, "Monitoring", "Monitor");
            string Target = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Os100", "Monitoring", "Monitor");
            string Firmware = Path.Combine(Target, "DS230", "OsMonitorFile_DS230_DS23004A.xml");
            // Renaming the DS23004A file and listing DS23003A makes the user set one firmware
            // older than the source.
            File.Move(Firmware, Firmware.Replace("DS23004A", "DS23003A"));
            File.WriteAllText(Path.Combine(Target, "Os100Monitor.xml"), File.ReadAllText(Path.Combine(Source, "Os100Monitor.xml")).Replace("DS23004A", "DS23003A"));

            // The update copies the newer firmware file into the existing DS230 family and adds it
            // to the user's list.
            Assert.True(Update(Source));
            Assert.True(File.Exists(Firmware));
            Assert.Contains("DS23004A", File.ReadAllText(Path.Combine(Target, "Os100Monitor.xml")));
        }

        [Fact]
        public void ASourceListNamingAFamilyTwiceStillGetsTheMonitorFilesCopied()
        {
            string Source = Path.Combine(Path.GetTempPath(), "MonitorTestsSource");
            string Target = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Os100");
            // Removes the whole user Os100 folder, which the constructor's copy ensured exists, so
            // the update starts from nothing.
            Directory.Delete(Target, true);
            // The source is a temporary copy of the samples, so its list can be edited.
            CopyMonitorFiles(Source);
            string List = Path.Combine(Source, "Os100Monitor.xml");
            // Appends a second ZP210 family entry to the list's FileList.
            File.WriteAllText(List, File.ReadAllText(List).Replace("</FileList>", "<Family Name=\"ZP210\"><Firmware Name=\"ZP21001A\" FileName=\"OsMonitorFile_ZP210_ZP21001A.xml\" /></Family></FileList>"));

            // The update still succeeds and writes both the list and the ZP210 file into a freshly
            // created user folder.
            Assert.True(Update(Source));
            Assert.True(File.Exists(Path.Combine(Target, "Monitoring", "Monitor", "Os100Monitor.xml")));
            Assert.True(File.Exists(Path.Combine(Target, "Monitoring", "Monitor", "ZP210", "OsMonitorFile_ZP210_ZP21001A.xml")));
        }

        /// <summary>
        /// The program's update of the user's monitor files from the folder Source instead of the one
        /// beside the program (under the test runner that is not beside the runner).
        /// </summary>
        static bool Update(string Source)
        {
            OS100MonitorConfigFileUpdateHandler Handler = new OS100MonitorConfigFileUpdateHandler();
            // The source folder and list are private fields set through reflection; if a field is
            // renamed, GetField returns null and SetValue throws.
            typeof(OS100MonitorConfigFileUpdateHandler).GetField("_SourceMonitorDir", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Handler, new DirectoryInfo(Source));
            typeof(OS100MonitorConfigFileUpdateHandler).GetField("_SourceFileList", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Handler, new FileInfo(Path.Combine(Source, "Os100Monitor.xml")));
            return Handler.Update();
        }
    }
}
