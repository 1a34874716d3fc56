/*
 * Tests the parameters plug-in through the host as the main program registers it. xUnit builds a
 * new instance per test, so each test connects a fresh Os32Interface to Os32Unit.xml in the output
 * folder and disposes it afterwards. Tests change values through ParameterListe and then read the
 * raw integers straight from Os32Wrapper to see what reached the unit. Speed, code "01", has one
 * decimal place, so raw 50 shows as "5.0" and an entry of "7.5" becomes 75.
 */
extern alias Os60;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Aga.Controls.Tree;
using melleria.Os32PlugIns;
using melleria.Os32PlugIns.ParameterInfo;
using melleria.Os32PlugIns.ParameterInfo.Model;
using melleria.PlugIn;
using Os60::melleria.Os32PlugIns;
using Xunit;

namespace melleria.Tests
{
    /// <summary>
    /// The parameters plug-in as the main program's host registers it (Device > Parameters),
    /// against the unit stand-in and its data file.
    /// </summary>
    public class ParametersTests : IDisposable
    {
        /// <summary>
        /// Trailing separators are trimmed before Path.Combine joins the data file name.
        /// </summary>
        static readonly string Folder = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\');
        Os32Interface Host = new Os32Interface();
        Os32ParameterPlugIn PlugIn;
        ParameterListe Liste;

        public ParametersTests()
        {
            // The data file must be set before Connect, which builds the plug-ins from it.
            Host.OSPlugIn.UnitDataFile = Path.Combine(Folder, "Os32Unit.xml");
            Assert.True(Host.OSPlugIn.Connect());
            // Single fails the setup unless exactly one child is the parameters plug-in.
            PlugIn = (Os32ParameterPlugIn)Host.OSPlugIn.Children.Single(Child => Child is Os32ParameterPlugIn);
            Liste = PlugIn.ParameterListe;
        }

        public void Dispose()
        {
            Host.Dispose();
        }

        Parameter Speed
        {
            get { return Liste.Find("01"); }
        }

        /// <summary>
        /// Read returning 1 is taken as success. Any other result fails the calling test.
        /// </summary>
        int UnitValue(string Code)
        {
            int Value;
            Assert.Equal(1, Host.OSPlugIn.Os32Wrapper.Read(Code, out Value));
            return Value;
        }

        [Fact]
        public void ConnectBuildsTheMenusFromTheUnitsTablesAndTheTreeShowsThem()
        {
            Assert.Equal(new[] { "Basic", "Serial" }, Liste.Menues.Children.Values.Select(M => M.Name));
            Menu Basic = Liste.Menues["Basic"];
            Assert.Equal("Operating mode and speed", Basic.Kommentare.Children[0].Text);
            Assert.Equal(new[] { "00", "01" }, Basic.Parameters.Children.Keys);
            Assert.Equal(new[] { "90", "91", "92" }, Liste.Menues["Serial"].Parameters.Children.Keys);
            Assert.Equal("Speed", Speed.Name);
            // Zeichen 1 means one decimal. Minimum, Maximum and Default are raw values, so 100
            // shows as "10.0".
            Assert.Equal(new[] { 0, 100, 50, 1 }, new[] { Speed.Minimum, Speed.Maximum, Speed.Default, Speed.Zeichen });
            // Before any read the value has no text.
            Assert.Equal("", Speed.ValueAsString);

            ParameterListModel Model = new ParameterListModel(Liste.Menues);
            RootItem Root = Model.GetChildren(new TreePath()).Cast<RootItem>().First();
            Assert.Equal(new[] { "Operating mode and speed", "Mode", "Speed" },
                Model.GetChildren(new TreePath(new object[] { Root })).Cast<BaseItem>().Select(I => I.Name));
        }

        [Fact]
        public void ReadAllEditAndTransmitChangedWritesOnlyTheChangedValue()
        {
            List<string> Progress = new List<string>();
            Assert.True(Liste.ReadAll("Read", Progress.Add, true) > 0);
            Assert.Contains("Read - Load parameter [1]", Progress);
            Assert.Equal("5.0", Speed.ValueAsString);

            Assert.True(Speed.TakeValue("7.5"));
            Assert.Equal(Parameter.eParameterStatus.cIS_CHANGED, Speed.ParameterStatus);
            // "00" is changed on the unit directly, behind the list's back. TransmitChanged must
            // send only Speed, so "00" stays 2 and keeps its read status.
            Assert.Equal(1, Host.OSPlugIn.Os32Wrapper.Write("00", 2));

            Assert.Equal(1, Liste.TransmitChanged());
            Assert.Equal(75, UnitValue("01"));
            Assert.Equal(2, UnitValue("00"));
            Assert.Equal(Parameter.eParameterStatus.cIS_ACTIVATED, Speed.ParameterStatus);
            Assert.Equal(Parameter.eParameterStatus.cIS_READED, Liste.Find("00").ParameterStatus);
        }

        [Fact]
        public void ValuesOutsideTheLimitsOrWithMoreDecimalsAreRefused()
        {
            Liste.ReadAll();
            // "10.1" is raw 101, above the maximum of 100. "7.55" has two decimals where one is
            // allowed. "-1" is below 0. None of them changes the value 50 or its status.
            Assert.False(Speed.TakeValue("10.1"));
            Assert.False(Speed.TakeValue("7.55"));
            Assert.False(Speed.CheckValue("-1"));
            Assert.Equal(50, Speed.Value);
            Assert.Equal(Parameter.eParameterStatus.cIS_READED, Speed.ParameterStatus);

            string Message = null;
            ParameterListModel Model = new ParameterListModel(Liste.Menues);
            // The message box is replaced so the test records the caption instead of showing a
            // dialog.
            Model.UserMessageBox = (Text, Caption, Buttons) => { Message = Caption; return System.Windows.Forms.DialogResult.OK; };
            ParameterItem Item = new ParameterItem("Speed", new RootItem("Basic"), Model);
            Item.Parameter = Speed;
            // "12" is raw 120, above 100. It is refused and the item shows the previous "5.0"
            // again.
            Item.Value = "12";
            Assert.Equal("Incorrect parameter value ..", Message);
            Assert.Equal("5.0", Item.Value);
        }

        [Fact]
        public void TransmitAllActivateDataAndStoreEepromAnswer()
        {
            Liste.ReadAll();
            Assert.True(Speed.TakeValue("2.5"));

            // TransmitAll sends the edited 2.5 as raw 25.
            Assert.Equal(1, Liste.TransmitAll());
            Assert.Equal(25, UnitValue("01"));
            Assert.Equal("11", Host.OSPlugIn.Os32Wrapper.Name);
            Assert.Equal(1, Liste.ActivateDataWithPolling());
            Assert.Equal(1, Liste.StoreEepromWithPolling());
            Assert.Equal(0, UnitValue("8E"));
        }

        [Fact]
        public void CsvExportListsEveryParameterWithItsMenu()
        {
            Liste.ReadAll();
            string Csv = Liste.GetCvsFormat(";");

            Assert.StartsWith("ParameterList\nMenuName;Name;Code;Value;Minimum;Maximum;Stellen;Zeichen\n", Csv);
            Assert.Contains("\nBasic;Speed;01;5.0;0;100;0;1\n", Csv);
            Assert.Contains("\nSerial;Address;90;11;1;99;0;0\n", Csv);
        }

        [Fact]
        public void ParFileValuesAreCheckedBeforeTheyAreLoadedAndTransmitted()
        {
            Liste.ReadAll();
            // The first set fails on "01" (101 > 100), and its code is returned. "00" keeps 1, so
            // no value of the set is taken.
            Assert.Equal("01", PlugIn.LoadParFileDataList(new Dictionary<string, string> { { "00", "3" }, { "01", "101" } }));
            Assert.Equal(1, Liste.Find("00").Value);

            Assert.Equal("true", PlugIn.LoadParFileDataList(new Dictionary<string, string> { { "00", "3" }, { "01", "80" } }));
            // After a set is accepted, the values reach the unit only after Cycle runs.
            Host.OSPlugIn.Cycle();
            Assert.Equal(3, UnitValue("00"));
            Assert.Equal(80, UnitValue("01"));
        }

        [Fact]
        public void ASafetyUnitLocksEditingOutsideItsProgrammingState()
        {
            Liste.ReadAll();
            melleria.controls.HeadLine HeadLine = PlugIn.Interface.Controls.OfType<melleria.controls.HeadLine>().Single();
            // The tree shows the first menu's parameters, and its worker has taken them in.
            ParameterListModel Model = (ParameterListModel)PlugIn.Interface.Controls.OfType<TreeViewAdv>().Single().Model;
            RootItem Root = Model.GetChildren(new TreePath()).Cast<RootItem>().First();
            ParameterItem Shown = Model.GetChildren(new TreePath(new object[] { Root })).OfType<ParameterItem>().First();
            System.Threading.Thread.Sleep(500);
            // A safety unit locks editing except in its programming state. The two messages below
            // switch the lock off and on again.
            PlugIn.SetToSafetyUnit(true);

            PlugIn.UpdateUnitSafetyInformation(new SafetyUnitInformationMessage(eSafetyUnitStates.StateNormal, eSafetyUnitErrorStates.NoError));
            Assert.False(Speed.TakeValue("6.0"));
            Assert.Equal("Parameters: LOCKED", HeadLine.HeadLineText);
            Assert.False(Shown.ContextMenuStrip.Enabled);

            PlugIn.UpdateUnitSafetyInformation(new SafetyUnitInformationMessage(eSafetyUnitStates.StateProgramming, eSafetyUnitErrorStates.NoError));
            Assert.True(Speed.TakeValue("6.0"));
            Assert.Equal("Parameters", HeadLine.HeadLineText);
            Assert.True(Shown.ContextMenuStrip.Enabled);
        }

        [Fact]
        public void GetDataKeepsTheValuesThroughXmlAndOs32DataUpdateTakesThemBack()
        {
            Liste.ReadAll();
            XmlDocument Doc = new XmlDocument();
            // The XML that GetData produces is loaded into a plain ParameterListeBase. This checks
            // that comments, raw values and Zeichen survive the round trip.
            XmlNode Node = PlugIn.GetData().GetXml(Doc);
            ParameterListeBase FileData = new ParameterListeBase("ParameterList");
            Assert.True(FileData.LoadXml(Node));

            Menubase Basic = FileData.Menues.Children[0];
            Assert.Equal("Operating mode and speed", Basic.Kommentare.Children[0].Text);
            Assert.Equal(50, Basic.Parameters["01"].Value);
            Assert.Equal(1, Basic.Parameters["01"].Zeichen);

            // Os32DataUpdate takes raw 90 back as "9.0" and marks Speed changed. Nothing is
            // transmitted.
            Basic.Parameters["01"].Value = 90;
            Liste.Os32DataUpdate(FileData);
            Assert.Equal("9.0", Speed.ValueAsString);
            Assert.Equal(Parameter.eParameterStatus.cIS_CHANGED, Speed.ParameterStatus);
        }

        /// <summary>
        /// Binds only code "01" and records each value it is told about.
        /// </summary>
        class Target : IParameterBinderTarget, IParameterBinderTargets
        {
            public List<int> Values = new List<int>();
            public string CodeValue { get { return "01"; } }
            public Dictionary<string, IParameterBinderTarget> ValueBinders
            {
                get { return new Dictionary<string, IParameterBinderTarget> { { CodeValue, this } }; }
            }
            public void ParameterValueChanged(object sender, ParameterChangedArgs e) { Values.Add(e.Value); }
            public void ParameterStatusValueChanged(object sender, ParameterChangedArgs e) { }
        }

        [Fact]
        public void ABoundTargetGetsItsParametersValueAndChangesUntilUnbound()
        {
            Liste.ReadAll();
            Target Monitor = new Target();

            // Binding delivers the current value 50 at once, and the edit to 6.5 adds 65. After
            // unbinding, the edit to 7.0 is no longer recorded.
            PlugIn.BindingChanged(Monitor, new BindingChangedArgs(Monitor));
            Assert.True(PlugIn.IsBinded);
            Assert.True(Speed.TakeValue("6.5"));

            PlugIn.BindingChanged(Monitor, new BindingChangedArgs());
            Assert.False(PlugIn.IsBinded);
            Assert.True(Speed.TakeValue("7.0"));
            Assert.Equal(new[] { 50, 65 }, Monitor.Values);
        }
    }
}
