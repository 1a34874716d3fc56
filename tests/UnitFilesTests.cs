/*
 * Checks the host's unit file open and save against the unit data in Os32Unit.xml, which sits
 * beside the test binaries. xUnit builds a new instance for each test, so each test gets its own
 * connected Os32Interface and the parameter list of its one parameter plug-in. Dispose releases
 * that host afterwards. Tests write .par files into the temp folder and open them through the
 * host. They then compare the message it returns, the list's values and the values read back from
 * the unit.
 */
extern alias Os60;
using System;
using System.IO;
using System.Linq;
using melleria.Os32PlugIns.ParameterFile;
using melleria.Os32PlugIns.ParameterInfo;
using Os60::melleria.Os32PlugIns;
using Xunit;

namespace melleria.Tests
{
    /// <summary>
    /// The unit files of the main program's File menu (open, save) as the host runs them, against
    /// the unit stand-in.
    /// </summary>
    public class UnitFilesTests : IDisposable
    {
        static readonly string Folder = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\');
        Os32Interface Host = new Os32Interface();
        ParameterListe Liste;

        public UnitFilesTests()
        {
            // The data file is set before Connect is called; if Connect returns false, every test
            // fails at construction.
            Host.OSPlugIn.UnitDataFile = Path.Combine(Folder, "Os32Unit.xml");
            Assert.True(Host.OSPlugIn.Connect());
            Liste = Host.OSPlugIn.Children.OfType<Os32ParameterPlugIn>().Single().ParameterListe;
        }

        public void Dispose()
        {
            Host.Dispose();
        }

        static string WriteParFile(string Name, params string[] Lines)
        {
            // Several tests reuse one file name, and WriteAllLines overwrites any earlier file
            // with it.
            string File = Path.Combine(Path.GetTempPath(), Name);
            System.IO.File.WriteAllLines(File, Lines);
            return File;
        }

        int UnitValue(string Code)
        {
            int Value;
            // Read must return 1; any other result fails the test before Value is used.
            Assert.Equal(1, Host.OSPlugIn.Os32Wrapper.Read(Code, out Value));
            return Value;
        }

        [Fact]
        public void AUnitFileSavedFromTheUnitOpensAgainWithItsValues()
        {
            // ReadAll before saving brings the unit's current values into the list.
            Liste.ReadAll();
            string File = Path.Combine(Path.GetTempPath(), "UnitFilesTests.xml");
            Host.SaveUnitFile(File);

            FileEntry Entry = new FileEntry(File);
            Assert.Equal("ZP210-01", Entry.Os32Data.UnitInfos.UnitFamilyName);
            Assert.Equal(50, Entry.Os32Data.ParameterListe.Menues.Children[0].Parameters["01"].Value);

            // After 01 is changed to 7.5, opening the file must put back the saved raw value 50,
            // shown as "5.0".
            Assert.True(Liste.Find("01").TakeValue("7.5"));
            Assert.StartsWith("Loaded the values of UnitFilesTests.xml", Host.OpenUnitFile(File));
            Assert.Equal("5.0", Liste.Find("01").ValueAsString);
        }

        [Fact]
        public void ParFileValuesGoIntoTheParameterListAndAreTransmittedKeepingTheLink()
        {
            string File = WriteParFile("UnitFilesTests.par", "ZP210-01;ZP21001A;no serial menu", "Basic", "00;Mode;2;0;3;0;0", "01;Speed;75;0;100;0;1");

            Assert.StartsWith("Loaded the 2 values of UnitFilesTests.par", Host.OpenUnitFile(File));
            Assert.Equal("7.5", Liste.Find("01").ValueAsString);
            // Cycle is called after opening so the list values reach the unit. They are read back
            // raw, so 7.5 in the list arrives as 75.
            Host.OSPlugIn.Cycle();
            Assert.Equal(2, UnitValue("00"));
            Assert.Equal(75, UnitValue("01"));
            Assert.Equal(11, UnitValue("90"));
        }

        [Fact]
        public void TheParReaderGroupsMenusCommentsAndParametersAndRefusesABrokenLine()
        {
            FileEntry Sample = new FileEntry(Path.Combine(Folder, "UnitFiles", "ZP210-01.par"));
            Assert.Equal(eFileType.cParFile, Sample.FileType);
            Assert.Equal("ZP21001A", Sample.Os32Data.UnitInfos.FirmwareVersion);
            Assert.Equal("Sample parameter file of the stand-in unit", Sample.Os32Data.OperatorInfo.Comment);
            Menubase Serial = Sample.Os32Data.ParameterListe.Menues.Children[1];
            Assert.Equal("Serial", Serial.Name);
            Assert.Equal("Takes effect after Activate data", Serial.Kommentare.Children[0].Text);
            ParameterBase Speed = Sample.Os32Data.ParameterListe.Menues.Children[0].Parameters["01"];
            Assert.Equal(new[] { 75, 0, 100, 1 }, new[] { Speed.Value, Speed.Minimum, Speed.Maximum, Speed.Zeichen });

            // The same line with 7.5 in place of a whole number makes LoadFile return false.
            Assert.False(new ParFile().LoadFile(WriteParFile("UnitFilesTests.par", "ZP210-01;ZP21001A", "Basic", "01;Speed;7.5;0;100;0;1")));
        }

        [Fact]
        public void AValueOutsideItsLimitsAndAFileOfAnotherUnitAreRefused()
        {
            Liste.ReadAll();
            string Refused = Host.OpenUnitFile(WriteParFile("UnitFilesTests.par", "ZP210-01;ZP21001A;", "Basic", "00;Mode;2;0;3;0;0", "01;Speed;150;0;100;0;1"));
            Assert.Equal("The value 150 of Speed (code 01) in UnitFilesTests.par is outside its limits 0 .. 100. No value was loaded.", Refused);

            string Other = Host.OpenUnitFile(WriteParFile("UnitFilesTests.par", "DS230-11;ZP21001A;", "Basic", "00;Mode;2;0;3;0;0"));
            Assert.StartsWith("The file UnitFilesTests.par is for the unit DS230-11 ZP21001A, the connected unit is ZP210-01 ZP21001A.", Other);
            // Neither refused file changed the list: code 00 keeps the value 1 read from the unit,
            // not the 2 that both files carry.
            Assert.Equal(1, Liste.Find("00").Value);
        }
    }
}
