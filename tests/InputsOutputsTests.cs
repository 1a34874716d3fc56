/*
 * Checks the Inputs and Outputs plug-ins after the host connects to a unit. The unit is read from
 * Os32Unit.xml beside the test assembly, or from a modified copy that turns it into a DS230 safety
 * unit. The tests change unit values with Write on the host's wrapper, run Cycle to move those
 * values into the plug-ins' models, and read results back with ReadInt. A minimal extra child
 * added to the host records the safety information the outputs plug-in passes on. Each test gets
 * its own host, which xUnit disposes afterwards.
 */
extern alias Os60;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Aga.Controls.Tree;
using melleria.controls;
using melleria.Os32PlugIns;
using melleria.Os32PlugIns.Input;
using melleria.Os32PlugIns.Input.Model;
using melleria.Os32PlugIns.Output;
using melleria.Os32PlugIns.Wrapper;
using melleria.PlugIn;
using melleria.protocol.Lecom;
using Xunit;
using Host = Os60::melleria.Os32PlugIns.Os32Interface;

namespace melleria.Tests
{
    /// <summary>
    /// The Inputs and Outputs plug-ins as the main program's host registers and cycles them,
    /// against the unit stand-in. Another program's change of the unit is a write through the
    /// wrapper.
    /// </summary>
    public class InputsOutputsTests : IDisposable
    {
        /// <summary>
        /// Os32Unit.xml and its modified copies start from the folder the test assembly runs from.
        /// </summary>
        static readonly string Folder = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\');
        Host Host = new Host();

        public void Dispose()
        {
            Host.Dispose();
        }

        T Child<T>() where T : IOsPluginChild
        {
            // Single throws unless exactly one child of type T is registered, so a missing or
            // duplicated plug-in fails the test at once.
            return Host.OSPlugIn.Children.OfType<T>().Single();
        }

        int UnitValue(string Code)
        {
            // Reads the unit value straight through the wrapper, without a cycle.
            return Host.OSPlugIn.Os32Wrapper.ReadInt(new LecomStandard.Code(Code)).Value;
        }

        /// <summary>
        /// Os32Unit.xml as a DS230 safety unit with eight outputs and the given output status.
        /// </summary>
        static string SafetyUnitFile(int OutputStatus)
        {
            // Each Replace silently changes nothing if its text is absent. The result therefore
            // depends on Os32Unit.xml containing these exact strings: the type, code 94's number,
            // the output names Ready and Fault, and code 8@'s number.
            string Xml = File.ReadAllText(Path.Combine(Folder, "Os32Unit.xml"))
                .Replace("\"ZP210-01\"", "\"DS230-11\"").Replace("Id=\"94\" Number=\"0\"", "Id=\"94\" Number=\"1\"")
                .Replace("Ready}Fault}", "Safe}Warning}O2}O3}O4}Error}O6}Reset}").Replace("Id=\"8@\" Number=\"1\"", "Id=\"8@\" Number=\"" + OutputStatus + "\"");
            // The same temporary file is used on every call and overwritten each time.
            string FileName = Path.Combine(Path.GetTempPath(), "InputsOutputsTests.xml");
            File.WriteAllText(FileName, Xml);
            return FileName;
        }

        [Fact]
        public void InputsShowNamesAndStatesAndADoubleClickTogglesTheSerialInputOnTheUnit()
        {
            Host.OSPlugIn.UnitDataFile = Path.Combine(Folder, "Os32Unit.xml");
            Assert.True(Host.OSPlugIn.Connect());
            Os32InputPlugin Plugin = Child<Os32InputPlugin>();
            // Names come in child order: Start is child 0 and Stop is child 1.
            Assert.Equal(new[] { "Start", "Stop" }, Plugin.Inputs.Children.Values.Select(i => i.Name));
            Input Stop = Plugin.Inputs.Children[1];
            Assert.Equal("8A", Stop.Command_Code.Value);
            // Stop's command is code 8A with Command_Bit 2; the value 2 that later appears in 8A
            // is this bit value.
            Assert.Equal(2u, Stop.Command_Bit);

            // Another program sets the external Stop input; the next cycle shows it.
            Host.OSPlugIn.Os32Wrapper.Write("8B", 2);
            // Only the cycle copies 8B into ExternalState; the serial state stays off because 8A
            // is unchanged.
            Host.OSPlugIn.Cycle();
            Assert.Equal(eInputTriState.cIsOn, Stop.ExternalState);
            Assert.Equal(eInputTriState.cIsOff, Stop.SerialState);
            TreeViewAdv Tree = Plugin.Interface.Controls.OfType<TreeViewAdv>().Single();
            // The last top-level item of the tree model is the Stop input.
            InputItem Item = ((InputsModel)Tree.Model).GetChildren(new TreePath()).Cast<InputItem>().Last();
            Assert.Equal("Stop", Item.Text);

            // The view's double click on the serial icon queues the change; the cycle writes it
            // and the next one reads it back.
            NodeChangingStateIcon Icon = Tree.NodeControls.OfType<NodeChangingStateIcon>().Single(c => c.OnMouseDoubleClick != null);
            // TreeNodeAdv has no public constructor, so reflection builds one with no tree and the
            // item as its tag, which is what the handler receives.
            TreeNodeAdv Node = (TreeNodeAdv)Activator.CreateInstance(typeof(TreeNodeAdv), System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, new object[] { null, Item }, null);
            // A left button with click count 2, the arguments a real double click would carry.
            Icon.OnMouseDoubleClick(Icon, new TreeNodeAdvMouseEventArgs(new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0), Node));
            // The first cycle writes the queued value 2 into 8A; the second reads it back into
            // SerialState.
            Host.OSPlugIn.Cycle();
            Assert.Equal(2, UnitValue("8A"));
            Host.OSPlugIn.Cycle();
            Assert.Equal(eInputTriState.cIsOn, Stop.SerialState);
            // Start's serial state is not affected by Stop's bit.
            Assert.Equal(eInputTriState.cIsOff, Plugin.Inputs.Children[0].SerialState);

            // A second change toggles the bit back.
            Assert.Equal(1, Stop.ChangeSerialState());
            Assert.Equal(0, UnitValue("8A"));
        }

        [Fact]
        public void OutputsTakeBitTypesFromTheFamilyAndFollowTheUnitsOutputStatus()
        {
            Host.OSPlugIn.UnitDataFile = Path.Combine(Folder, "Os32Unit.xml");
            Assert.True(Host.OSPlugIn.Connect());
            Outputs Outputs = Child<Os32OutputPlugin>().Outputs;
            Output Ready = Outputs.Children[0], Fault = Outputs.Children[1];
            Assert.Equal("Ready", Ready.Name);
            // Info and Warning come from the unit family's output definitions, while names and
            // tooltips come with them.
            Assert.Equal(eOutputBitType.Info, Ready.BitType);
            Assert.Equal(eOutputBitType.Warning, Fault.BitType);
            Assert.Equal("Fault", Fault.ToolTipTextOn);

            Host.OSPlugIn.Cycle();
            // In the base file 8@ is 1, bit 0 only, so Ready is on and Fault is off.
            Assert.Equal(eOutputTriState.On, Ready.OutputState);
            Assert.Equal(eOutputTriState.Off, Fault.OutputState);

            // Writing 2 sets bit 1 only, which swaps the two states after the next cycle.
            Host.OSPlugIn.Os32Wrapper.Write("8@", 2);
            Host.OSPlugIn.Cycle();
            Assert.Equal(eOutputTriState.Off, Ready.OutputState);
            Assert.Equal(eOutputTriState.On, Fault.OutputState);

            Host.OSPlugIn.Disconnect();
            // Disconnect empties the output list.
            Assert.Empty(Outputs.Children);
        }

        /// <summary>
        /// Another plug-in of the host that takes the safety information.
        /// </summary>
        class SafetyTaker : IOsPluginChild, ISafetyUnit
        {
            public object Taken;
            public string Name { get; set; }
            public bool IsActive { get; set; }
            public OsPlugInBase Parent { get; set; }
            public UserControl Interface { get; set; }
            public eChildState State { get { return eChildState.Idle; } }
            public IOsPluginChild Container { get; set; }
            public void SetFileWrapper(ref Os32FileWrapper Source) { }
            public bool Init() { return true; }
            public bool CycleUpdate() { return true; }
            public void SetGroupName(string Name) { }
            public void Clear() { }
            public bool IsSafetyUnit { get; private set; }
            public void SetToSafetyUnit(bool IsSafetyUnit) { this.IsSafetyUnit = IsSafetyUnit; }
            public object SafetyUnitInformationMessage { get { return null; } }
            public bool GiveSafetyUnitInformation { get { return false; } }
            public void UpdateUnitSafetyInformation(object Data) { Taken = Data; }
        }

        [Fact]
        public void ASafetyUnitsOutputs015And7ReachTheOtherPlugInsAsItsSafetyState()
        {
            SafetyTaker Taker = new SafetyTaker();
            // Added before Connect, so it is among the host's children when the first cycle passes
            // the safety state on.
            Host.OSPlugIn.AddChild(Taker);
            // Safety signal (0) on, error (5) on.
            Host.OSPlugIn.UnitDataFile = SafetyUnitFile(0x21);
            Assert.True(Host.OSPlugIn.Connect());
            Os32OutputPlugin Plugin = Child<Os32OutputPlugin>();
            // The modified type switches both plug-ins to safety mode and changes the outputs
            // headline to States.
            Assert.True(Plugin.IsSafetyUnit && Child<Os32InputPlugin>().IsSafetyUnit);
            Assert.Equal("States", ((Os32OutputInterface)Plugin.Interface).HeadLine.HeadLineText);

            // The first cycle reads 8@ and hands a SafetyUnitInformationMessage to the taker.
            Host.OSPlugIn.Cycle();
            SafetyUnitInformationMessage Message = (SafetyUnitInformationMessage)Taker.Taken;
            Assert.Equal(eSafetyUnitStates.StateNormal, Message.State);
            Assert.Equal(eSafetyUnitErrorStates.Error, Message.ErrorState);

            // Safety signal off, warning (1) on: the unit is being programmed.
            Host.OSPlugIn.Os32Wrapper.Write("8@", 2);
            // 2 sets bit 1 only: safety signal off and warning on yield programming state with a
            // warning.
            Host.OSPlugIn.Cycle();
            Message = (SafetyUnitInformationMessage)Taker.Taken;
            Assert.Equal(eSafetyUnitStates.StateProgramming, Message.State);
            Assert.Equal(eSafetyUnitErrorStates.Warning, Message.ErrorState);
        }
    }
}
