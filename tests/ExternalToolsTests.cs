/*
 * Installs throwaway external tools under the user's documents folder, loads them through
 * ExternalToolHandler into a Tools menu, and checks three things: enabling by unit, the start
 * sequence, and the helper-tool checks. Each tool is an XML description plus a shell script that
 * records its arguments in args.txt, so a test can see whether the program ran and with what
 * arguments. Every test removes the folders it creates in a finally block, even when an assertion
 * fails.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using melleria.ExternalTools;
using Xunit;

namespace melleria.Tests
{
    public class ExternalToolsTests
    {
        /// <summary>
        /// Every tool is installed below this folder, which is also the folder the handler is given
        /// to scan in LoadTools.
        /// </summary>
        static readonly string ToolsDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Os60", "ExternalTools");

        // An installed tool: Os60_ExternalTool.xml and a script that writes its arguments to args.txt.
        static string InstallTool(string name, string unitList)
        {
            string dir = Path.Combine(ToolsDir, name);
            Directory.CreateDirectory(dir);
            // The description sets Program, the placeholder Arguments that GetArgumentString later
            // expands, and the conditions. The name is spliced into the XML as it stands, so it
            // must contain no quote or angle bracket.
            File.WriteAllText(Path.Combine(dir, "Os60_ExternalTool.xml"),
                "<Os60><Tool Name=\"" + name + "\" Program=\"tool.sh\" MenuEntry=\"" + name + " menu\" UnitList=\"" + unitList +
                "\" PreCondition=\"DisConnecting,Disable\" PostCondition=\"ENABLE\" Arguments=\"/COMPORT /UNITID\" /></Os60>");
            File.WriteAllText(Path.Combine(dir, "tool.sh"), "#!/bin/sh\necho \"$@\" > args.txt\n");
            // The script is started directly, so it needs the execute bit; WaitForExit makes sure
            // chmod has finished before any test clicks the tool.
            Process.Start("chmod", "+x " + Path.Combine(dir, "tool.sh")).WaitForExit();
            return dir;
        }

        // Joins the tools to a Tools menu as MainForm.InitData does.
        static ExternalToolHandler LoadTools(List<string> calls, Func<string, ExternalTool, bool> preStart)
        {
            ToolStripMenuItem toolsMenu = new ToolStripMenuItem("Tools");
            ExternalToolHandler handler = new ExternalToolHandler(toolsMenu, ToolsDir);
            foreach (ExternalTool tool in handler.ExternalToolList.Tools.Values)
            {
                tool.MenuItem = new ToolStripMenuItem(tool.MenuEntry);
                // Both handlers cast the event sender to ToolStripMenuItem, so they rely on the
                // tool raising these events with its menu item as sender.
                tool.EnabledChanged += (sender, e) => ((ToolStripMenuItem)sender).Enabled = e.Enabled;
                tool.VisibleChanged += (sender, e) => ((ToolStripMenuItem)sender).Visible = e.Visible;
                tool.PreStart = preStart;
                // The lock guards calls against the test thread, which polls the list while the
                // start sequence started by the click finishes; PostStart always reports success.
                tool.PostStart = (info, t) => { lock (calls) { calls.Add("PostStart " + t.Name); } return true; };
                // Expands the placeholders from the XML: "/COMPORT /UNITID" becomes "/COMPORT=COM3
                // /UNITID=11", the line the second test expects in args.txt.
                tool.GetArgumentString = args => args.Replace("/COMPORT", "/COMPORT=COM3").Replace("/UNITID", "/UNITID=11");
                // Items start disabled and hidden, so only the events raised by CheckUnitList can
                // make them usable.
                tool.MenuItem.Enabled = false;
                tool.MenuItem.Visible = false;
                toolsMenu.DropDownItems.Add(tool.MenuItem);
            }
            return handler;
        }

        [Fact]
        public void EnablesOnlyTheToolsWhoseUnitListNamesTheUnit()
        {
            string dirA = InstallTool("ToolA", "OS32A, OS32B");
            string dirAll = InstallTool("ToolAll", "All");
            try
            {
                ExternalToolHandler handler = LoadTools(new List<string>(), (info, t) => true);
                ExternalTool toolA = handler.ExternalToolList["ToolA"];
                ExternalTool toolAll = handler.ExternalToolList["ToolAll"];
                Assert.Equal("ToolA menu", toolA.MenuItem.Text);

                // Unit names match regardless of case and of the space after the comma, so "os32b"
                // enables ToolA; All enables ToolAll for any non-empty unit.
                Assert.True(handler.CheckUnitList("os32b"));
                Assert.True(toolA.Enabled && toolAll.Enabled);

                // OS32C is not in ToolA's list, yet the call returns true. In all three calls the
                // result is true exactly when at least one tool ends up enabled.
                Assert.True(handler.CheckUnitList("OS32C"));
                Assert.False(toolA.Enabled);
                Assert.True(toolAll.Enabled);

                // An empty unit name disables every tool, including the one listed for All.
                Assert.False(handler.CheckUnitList(""));
                Assert.False(toolA.Enabled || toolAll.Enabled);
            }
            finally
            {
                Directory.Delete(dirA, true);
                Directory.Delete(dirAll, true);
            }
        }

        [Fact]
        public void AClickStartsTheProgramWithItsArgumentsBetweenPreStartAndPostStart()
        {
            string dir = InstallTool("ToolA", "OS32A");
            string argsFile = Path.Combine(dir, "args.txt");
            List<string> calls = new List<string>();
            try
            {
                // PreStart records whether args.txt already exists, so "PreStart False" shows it
                // ran before the script wrote its file.
                ExternalToolHandler handler = LoadTools(calls, (info, t) => { calls.Add("PreStart " + File.Exists(argsFile)); return true; });
                ExternalTool tool = handler.ExternalToolList["ToolA"];
                // Enables the item; a disabled ToolStripMenuItem ignores PerformClick.
                handler.CheckUnitList("OS32A");

                tool.MenuItem.PerformClick();

                // Polls up to 100 times at 100 ms, about ten seconds in all, until both callbacks
                // are recorded, because the start finishes after PerformClick returns.
                for (int i = 0; i < 100 && calls.Count < 2; i++)
                {
                    Thread.Sleep(100);
                }
                Assert.Equal(new[] { "PreStart False", "PostStart ToolA" }, calls);
                // args.txt lands in the tool folder because the script writes it relative to its
                // working directory.
                Assert.Equal("/COMPORT=COM3 /UNITID=11", File.ReadAllText(argsFile).Trim());
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void AToolWhosePreStartRefusesIsNotStarted()
        {
            string dir = InstallTool("ToolA", "All");
            List<string> calls = new List<string>();
            try
            {
                // With unit list All and no CheckUnitList call, StartTool is invoked directly
                // rather than through the menu.
                ExternalTool tool = LoadTools(calls, (info, t) => false).ExternalToolList["ToolA"];

                // A refusing PreStart makes StartTool return false before PostStart and before the
                // script runs, leaving calls empty and no args.txt written.
                Assert.False(tool.StartTool());
                Assert.Empty(calls);
                Assert.False(File.Exists(Path.Combine(dir, "args.txt")));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        // The helper tools are looked for next to the running program (here the test runner).
        static void AssertFoundOnlyWithAllFiles(string folder, Func<ExternalToolHandler, bool> check, params string[] files)
        {
            string dir = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), folder);
            Directory.CreateDirectory(dir);
            try
            {
                // The check must fail before each file is written. For four files it fails four
                // times, with 0 to 3 present, then passes once all exist. Only these prefixes in
                // the listed order are tried, not every subset.
                foreach (string file in files)
                {
                    Assert.False(check(new ExternalToolHandler()));
                    File.WriteAllText(Path.Combine(dir, file), "");
                }
                Assert.True(check(new ExternalToolHandler()));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void TheHelperToolsAreFoundOnlyWithAllTheirFiles()
        {
            // For each helper, its folder and every listed file must be present.
            AssertFoundOnlyWithAllFiles("DownloadTool", h => h.CheckDownloadTool(),
                "DownloadTool.exe", "controls.dll", "SharpZipLib.dll", "Os_DownloadTool.xml");
            AssertFoundOnlyWithAllFiles("update", h => h.CheckUpdaterConfigFilesTool(),
                "OsUpdateTool.exe", "OsUpdate.xml", "Os_ExternalTool.xml", "SharpZipLib.dll", "LICENSE_SharpZipLib.txt");
        }
    }
}
