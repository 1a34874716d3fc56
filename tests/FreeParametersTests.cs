/*
 * Drives the free parameters plug-in through its host. The constructor writes a family file list
 * and two definition files to a temporary folder, opens the editor from the Device menu and points
 * the plug-in's family list at those files. Each test connects a unit described by a generated
 * data file and lets a cycle load the matching definition. It then checks the chosen file and
 * shown values, the writing or saving of an edited text, or the lock of a safety unit. xUnit
 * builds a new instance for each test and disposes it afterwards, so every test starts from a
 * fresh host and freshly written files.
 */
extern alias Os60;
using System;
using System.IO;
using System.Windows.Forms;
using melleria.Os32PlugIns;
using melleria.Os32PlugIns.FreeParameterInfo;
using melleria.protocol.Lecom;
using Os32Interface = Os60::melleria.Os32PlugIns.Os32Interface;
using Xunit;

namespace melleria.Tests
{
    /// <summary>
    /// The free parameters plug-in as the main program's host joins it (Device > Free parameters),
    /// against the unit stand-in, with definition files made here.
    /// </summary>
    public class FreeParametersTests : IDisposable
    {
        static readonly string Folder = Path.Combine(Path.GetTempPath(), "FreeParametersTests");
        Os32Interface Host = new Os32Interface();
        Os32FreeParameterInterface View;
        Os32FreeParameterPlugIn Plugin;

        public FreeParametersTests()
        {
            // The definitions: family ZP210-01 with files for firmware ZP21001A and ZP21005A.
            if (Directory.Exists(Folder))
                Directory.Delete(Folder, true);
            // Starting from an empty folder leaves only the list and the two definitions below;
            // each family's definition files sit in a subfolder named after the family.
            Directory.CreateDirectory(Path.Combine(Folder, "ZP210-01"));
            // The list maps each firmware name of family ZP210-01 to a file name inside that
            // family folder.
            File.WriteAllText(Path.Combine(Folder, "OsFreeParameterFileList.xml"),
                "<Os100><_intern><OsFreeParameter><FileList><Family Name=\"ZP210-01\">"
                + "<Firmware Name=\"ZP21001A\" FileName=\"A.xml\" /><Firmware Name=\"ZP21005A\" FileName=\"B.xml\" />"
                + "</Family></FileList></OsFreeParameter></_intern></Os100>");
            // Both texts get MaxLength 16, the fixed length to which the unit's values and the
            // written text are padded in the tests below.
            Definition("A.xml", "Plant", "t0", 16);
            Definition("B.xml", "Newer", "t1", 16);

            // The callback keeps the control the host shows. Clicking the Free parameters item
            // shows the editor, so View is set only if that item exists, and Plugin below depends
            // on it.
            Host.InitShowEditorTool(Shown => View = (Os32FreeParameterInterface)Shown);
            foreach (ToolStripItem Item in Host.MenuDevice.DropDownItems)
                if (Item.Text == "Free parameters")
                    Item.PerformClick();
            Plugin = View.Os32ParameterPlugIn;
            // Loads the family list from the file written here, so definitions are looked up in
            // this folder.
            Plugin.bpFamilies.Load(new FileInfo(Path.Combine(Folder, "OsFreeParameterFileList.xml")));
        }

        static void Definition(string Name, string Menu, string Code, int MaxLength)
        {
            // One menu with one text parameter. Code is the unit code its value is read from and
            // written to, and MaxLength is its fixed length.
            File.WriteAllText(Path.Combine(Folder, "ZP210-01", Name),
                "<Os60><Unit><FreeParameters><ParameterList><Menus><Menu Name=\"" + Menu + "\"><Parameters>"
                + "<Parameter Name=\"Text\" Code=\"" + Code + "\" Value=\"\" MaxLength=\"" + MaxLength + "\" Default=\"-\" />"
                + "</Parameters></Menu></Menus></ParameterList></FreeParameters></Unit></Os60>");
        }

        /// <summary>
        /// Connects to a stand-in unit of this type and firmware and runs the plug-in's queued load.
        /// </summary>
        void Connect(string Type, string Firmware)
        {
            string Unit = Path.Combine(Folder, "Unit.xml");
            // Codes 98 and 99 carry the type and firmware the definition is chosen by. t0 and t1
            // hold 16-character texts, 6 letters plus 10 spaces, for the two definitions'
            // parameters.
            File.WriteAllText(Unit, "<Os32Unit><Code Id=\"98\" Text=\"" + Type + "\" /><Code Id=\"99\" Text=\"" + Firmware + "\" />"
                + "<Code Id=\"95\" Text=\"x\" /><Code Id=\"96\" Text=\"x\" /><Code Id=\"97\" Text=\"x\" /><Code Id=\"00\" Number=\"1\" />"
                + "<Code Id=\"t0\" Text=\"Mill 3          \" /><Code Id=\"t1\" Text=\"Hall B          \" /></Os32Unit>");
            Host.OSPlugIn.UnitDataFile = Unit;
            Assert.True(Host.OSPlugIn.Connect());
            Host.OSPlugIn.Cycle();
        }

        FreeParameter Parameter(string Menu, string Code)
        {
            // Menues is keyed by menu name and Parameters by parameter code.
            return Plugin.ParameterListe.Menues[Menu].Parameters[Code];
        }

        public void Dispose()
        {
            // xUnit calls this after each test, so no host outlives its test.
            Host.Dispose();
        }

        [Fact]
        public void TheDefinitionIsChosenByTypeAndTheNewestFirmwareNotNewerThanTheUnits()
        {
            // ZP21003B lies between the two listed firmwares, so the newest one not newer than it,
            // ZP21001A, selects A.xml; later, ZP21005A matches B.xml exactly.
            Connect("ZP210-01", "ZP21003B");
            Assert.Equal("A.xml", Plugin.ParameterListe.FileInformation.Name);
            // The value comes from the unit with its trailing spaces kept.
            Assert.Equal("Mill 3          ", Parameter("Plant", "t0").Value);
            Assert.Equal("Special Parameters", View.HeadLineText);
            Assert.True(View.Enabled);

            // The second connection follows a Disconnect, and its cycle replaces the loaded list
            // with the one from B.xml.
            Host.OSPlugIn.Disconnect();
            Connect("ZP210-01", "ZP21005A");
            Assert.Equal("B.xml", Plugin.ParameterListe.FileInformation.Name);
            Assert.Equal("Hall B          ", Parameter("Newer", "t1").Value);
        }

        [Fact]
        public void AUnitWithoutADefinitionSaysSo()
        {
            // An unknown type puts only the type in the headline. A known family whose firmware
            // fits no entry puts type and firmware there and leaves no menus.
            Connect("XY999-7", "ZP21003B");
            Assert.Equal("Special Parameters: no definition for XY999-7", View.HeadLineText);

            Host.OSPlugIn.Disconnect();
            Connect("ZP210-01", "V2.10");
            Assert.Equal("Special Parameters: no definition for ZP210-01 V2.10", View.HeadLineText);
            Assert.Equal(0, Plugin.ParameterListe.Menues.Count);
        }

        [Fact]
        public void AnEditedTextIsWrittenAtItsFixedLengthAndReadsBackFromTheUnit()
        {
            Connect("ZP210-01", "ZP21003B");
            // TakeValue accepts the 6-character text, within MaxLength 16, and marks the parameter
            // changed; nothing reaches the unit until Write and the cycle after it.
            Assert.True(Parameter("Plant", "t0").TakeValue("Mill 7"));
            Assert.Equal(FreeParameter.eParameterStatus.cIS_CHANGED, Parameter("Plant", "t0").ParameterStatus);

            Plugin.Write();
            Host.OSPlugIn.Cycle();
            // Reads the unit directly: the text arrives padded with spaces to 16 characters.
            Assert.Equal("Mill 7          ", Host.OSPlugIn.Os32Wrapper.ReadString(new LecomStandard.Code("t0")).Value);
            Assert.Equal(FreeParameter.eParameterStatus.cIS_TRANSMITED, Parameter("Plant", "t0").ParameterStatus);
            // ReadBack returns 1 once the unit holds the written value.
            Assert.Equal(1, Parameter("Plant", "t0").ReadBack());
        }

        [Fact]
        public void SavedValuesLoadAgainFromTheDefinitionFile()
        {
            Connect("ZP210-01", "ZP21003B");
            // The edit is held only in the list; Save and the cycle after it write the definition
            // file.
            Parameter("Plant", "t0").TakeValue("Mill 9");

            Plugin.Save();
            Host.OSPlugIn.Cycle();
            // A separate list reads the file, so the check does not depend on the plug-in's copy
            // in memory.
            FreeParameterListe Loaded = new FreeParameterListe();
            Assert.True(Loaded.Load(new FileInfo(Path.Combine(Folder, "ZP210-01", "A.xml"))));
            // The saved value is padded to 16 characters, and MaxLength survives the round trip.
            Assert.Equal("Mill 9          ", Loaded.Menues["Plant"].Parameters["t0"].Value);
            Assert.Equal(16, Loaded.Menues["Plant"].Parameters["t0"].MaxLength);
        }

        [Fact]
        public void ASafetyUnitIsLockedUntilItIsProgrammed()
        {
            Connect("ZP210-01", "ZP21003B");
            Assert.True(View.Enabled);
            Plugin.SetToSafetyUnit(true);
            // After a programming state followed by a normal one the view is disabled and shows
            // LOCKED; a further programming state enables it again and restores the plain
            // headline.
            Plugin.UpdateUnitSafetyInformation(new SafetyUnitInformationMessage(eSafetyUnitStates.StateProgramming, eSafetyUnitErrorStates.NoError));
            Plugin.UpdateUnitSafetyInformation(new SafetyUnitInformationMessage(eSafetyUnitStates.StateNormal, eSafetyUnitErrorStates.NoError));
            Assert.False(View.Enabled);
            Assert.Equal("Special Parameters: LOCKED", View.HeadLineText);

            Plugin.UpdateUnitSafetyInformation(new SafetyUnitInformationMessage(eSafetyUnitStates.StateProgramming, eSafetyUnitErrorStates.NoError));
            Assert.True(View.Enabled);
            Assert.Equal("Special Parameters", View.HeadLineText);
        }
    }
}
