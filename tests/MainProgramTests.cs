/*
 * Drives the main window, the company settings reader and the documents update form through their
 * real controls, and asserts on menus, the status bar, tree models and files written to disk.
 * Every UI wait goes through one polling helper that pumps the message loop until a condition
 * holds or about ten seconds pass. A wait that times out returns silently, so the assertion after
 * it reports the failure. Tool settings are written into the user's documents folder before the
 * window is created. The update tests serve a scratch folder over HTTP and then click the update
 * form's toolbar buttons in order: check first, then download.
 */
extern alias Os60;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Aga.Controls.Tree;
using Os60::melleria.Update;
using Company = Os60::melleria.Company;
using MainForm = Os60::melleria.MainForm;
using Xunit;

namespace melleria.Tests
{
    /// <summary>
    /// The main program Os60: its window with the tools menu, its company settings and the
    /// documents update.
    /// </summary>
    public class MainProgramTests
    {
        /// <summary>
        /// Root for the update tests' files. Each test deletes its own subtree before rebuilding
        /// it, so files left from an earlier run cannot change which documents look newer.
        /// </summary>
        static readonly string Scratch = Path.Combine(Path.GetTempPath(), "MainProgramTests");

        static void WaitFor(Func<bool> Done)
        {
            // At most 500 polls with 20 ms sleeps, so roughly ten seconds. DoEvents lets the form
            // handle queued messages between checks, such as work posted back from other threads.
            for (int i = 0; i < 500 && !Done(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        static ToolStripItem Item(ToolStrip Strip, string Text)
        {
            // First throws when no item has exactly this text, so a renamed or absent entry fails
            // at the lookup. The match is exact and case-sensitive.
            return Strip.Items.Cast<ToolStripItem>().First(Entry => Entry.Text == Text);
        }

        static void WriteTool(string Folder, string Name, string UnitList)
        {
            Directory.CreateDirectory(Folder);
            // The name is also the menu entry, and the tests find the item by it. UnitList is a
            // comma-separated list of unit types. Both values are pasted into the attributes
            // unescaped, so they must not contain quotes or ampersands. The file name is fixed, so
            // each folder holds one tool.
            File.WriteAllText(Path.Combine(Folder, "Os60_ExternalTool.xml"), "<Os60><Tool Name=\"" + Name + "\" Program=\"t.sh\" MenuEntry=\"" + Name
                + "\" UnitList=\"" + UnitList + "\" ActivationRequirement=\"\" PreCondition=\"\" PostCondition=\"\" Arguments=\"\" Verb=\"\" NeedAdminRight=\"false\" /></Os60>");
        }

        [Fact]
        public void TheWindowBuildsItsToolsFromTheToolsFolderAndEnablesThoseOfTheConnectedUnit()
        {
            // This whole folder is deleted at the end of the test, together with anything else
            // stored in it.
            string Tools = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Os60", "ExternalTools");
            // The unit reported in the status bar is ZP210-01. So only this tool, whose list
            // includes ZP210, should end up enabled, and the DS230-only tool should not.
            WriteTool(Path.Combine(Tools, "ForZP210"), "For ZP210", "DS230, ZP210");
            WriteTool(Path.Combine(Tools, "ForDS230"), "For DS230", "DS230");
            // A tool that disables the window while it runs, named with a blank after the comma.
            string Spaced = Path.Combine(Tools, "Spaced");
            WriteTool(Spaced, "Spaced", "All");
            string Settings = Path.Combine(Spaced, "Os60_ExternalTool.xml");
            // The empty conditions become Disable before the run and "Connecting, Enable" after
            // it. The window is re-enabled only if the entry after the comma is recognised despite
            // its leading space.
            File.WriteAllText(Settings, File.ReadAllText(Settings).Replace("PreCondition=\"\" PostCondition=\"\"", "PreCondition=\"Disable\" PostCondition=\"Connecting, Enable\""));
            File.WriteAllText(Path.Combine(Spaced, "t.sh"), "#!/bin/sh\nexit 0\n");
            // The script is marked executable so that launching it succeeds. WaitForExit makes
            // sure the bit is set before the window can start it.
            System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(Spaced, "t.sh")).WaitForExit();

            using (MainForm Window = new MainForm())
            {
                Window.Show();
                ToolStripMenuItem Menu = (ToolStripMenuItem)Item(Window.MainMenuStrip, "Tools");
                // Enabling depends on the connected unit, so the test waits for it instead of
                // asserting at once.
                WaitFor(() => Item(Menu.DropDown, "For ZP210").Enabled);

                // Only visible top-level entries are compared, so hidden menus do not affect the
                // order check.
                Assert.Equal(new[] { "File", "Device", "Monitor", "Tools", "Help" }, Window.MainMenuStrip.Items.Cast<ToolStripItem>().Where(Entry => Entry.Visible).Select(Entry => Entry.Text));
                Assert.True(Item(Menu.DropDown, "For ZP210").Enabled);
                Assert.False(Item(Menu.DropDown, "For DS230").Enabled);
                StatusStrip Status = Window.Controls.OfType<StatusStrip>().Single();
                Assert.Equal("Unit: ZP210-01", Status.Items[0].Text);
                Assert.Equal("Firmware: ZP21001A", Status.Items[1].Text);

                // At the tool's end the window is enabled again.
                Item(Menu.DropDown, "Spaced").PerformClick();
                // This is checked right after the click, before any events are pumped, so the
                // PreCondition must disable the window synchronously.
                Assert.False(Window.Enabled);
                // Re-enabling comes after the script exits and the PostCondition runs, which needs
                // the message loop pumped.
                WaitFor(() => Window.Enabled);
                Assert.True(Window.Enabled);
            }
            Directory.Delete(Tools, true);
        }

        [Fact]
        public void SwitchingBetweenInputsAndOutputsKeepsTheProgramRunningAndTheShownViewUpdated()
        {
            using (MainForm Window = new MainForm())
            {
                Window.Show();
                StatusStrip Status = Window.Controls.OfType<StatusStrip>().Single();
                WaitFor(() => Status.Items[0].Text == "Unit: ZP210-01");
                ToolStripMenuItem Device = (ToolStripMenuItem)Item(Window.MainMenuStrip, "Device");
                // Alternating makes every click a real switch away from the view currently shown.
                // Doing it twice also covers a second teardown of each view.
                foreach (string View in new[] { "Outputs", "Inputs", "Outputs", "Inputs" })
                {
                    // The pointer moves over the view that is taken off the form, as after a click in the menu above it.
                    Control Before = Window.Controls.Find("tvwMain", true).SingleOrDefault();
                    // The cursor sweeps x from 100 to 290 in steps of 10 at y 30 over the tree
                    // that is about to be removed. The loop is skipped when no tree is on the form
                    // yet. SingleOrDefault throws if more than one tvwMain exists.
                    for (int X = 100; Before != null && X < 300; X += 10)
                        Cursor.Position = Before.PointToScreen(new System.Drawing.Point(X, 30));
                    Item(Device.DropDown, View).PerformClick();
                    // Only the shown view's tree is on the form; the cycle gives it a new model each time.
                    TreeViewAdv Tree = (TreeViewAdv)Window.Controls.Find("tvwMain", true).Single();
                    // The model is captured right after the click, so the wait below detects its
                    // later replacement.
                    ITreeModel Shown = Tree.Model;
                    WaitFor(() => Tree.Model != Shown);
                    Assert.NotSame(Shown, Tree.Model);
                    // The new model's type must match the chosen view: Inputs gives InputsModel
                    // and Outputs gives OutputsModel.
                    Assert.IsType(View == "Inputs" ? typeof(Os32PlugIns.Input.Model.InputsModel) : typeof(Os32PlugIns.Output.Model.OutputsModel), Tree.Model);
                }
            }
        }

        [Fact]
        public void ToolsDownloadToolStartsTheDownloadToolAndClosesTheWindow()
        {
            // The helper is looked for beside the running program (here the test runner); a script stands in for it.
            string Dir = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "DownloadTool");
            Directory.CreateDirectory(Dir);
            // The companion files are written empty; for this test only their presence matters.
            foreach (string Other in new[] { "controls.dll", "SharpZipLib.dll", "Os_DownloadTool.xml" })
                File.WriteAllText(Path.Combine(Dir, Other), "");
            // The script writes started.txt into its working directory, and the wait below expects
            // that directory to be the tool folder.
            File.WriteAllText(Path.Combine(Dir, "DownloadTool.exe"), "#!/bin/sh\necho started > started.txt\n");
            System.Diagnostics.Process.Start("chmod", "+x " + Path.Combine(Dir, "DownloadTool.exe")).WaitForExit();
            try
            {
                // There is no using block here, because the click is expected to dispose the
                // window itself.
                MainForm Window = new MainForm();
                Window.Show();
                ToolStripMenuItem Menu = (ToolStripMenuItem)Item(Window.MainMenuStrip, "Tools");
                StatusStrip Status = Window.Controls.OfType<StatusStrip>().Single();
                WaitFor(() => Status.Items[0].Text == "Unit: ZP210-01");

                Item(Menu.DropDown, "Os Download Tool").PerformClick();
                WaitFor(() => File.Exists(Path.Combine(Dir, "started.txt")));

                Assert.True(File.Exists(Path.Combine(Dir, "started.txt")));
                // Starting the download tool closes the window, which leaves it disposed.
                Assert.True(Window.IsDisposed);
            }
            finally
            {
                // The folder beside the test runner is removed even when an assertion fails.
                Directory.Delete(Dir, true);
            }
        }

        [Fact]
        public void ACompanySettingWithoutAllItsAttributesIsRefusedAndItsUrlsKeepPortQueryAndFragment()
        {
            XmlDocument Doc = new XmlDocument();
            // All seven attributes are present, with Picture and Icon empty. An empty value is
            // accepted; only an absent attribute is refused, as the removal below shows.
            Doc.LoadXml("<Company CompanyId=\"07\" Name=\"N\" Address=\"A\" WebPage=\"www.example.org/shop?lang=en#top\" UpdateUrl=\"http://127.0.0.1:8009/docs/\" Picture=\"\" Icon=\"\" />");
            Company Complete = new Company();

            Assert.True(Complete.LoadXml(Doc.DocumentElement));
            Assert.Equal("07", Complete.CompanyId);
            // AbsoluteUri keeps the explicit non-default port 8009 and the trailing slash of the
            // path.
            Assert.Equal("http://127.0.0.1:8009/docs/", Complete.UpdateUrl.AbsoluteUri);
            Assert.Equal("http://www.example.org/shop?lang=en#top", Complete.WebPage);

            Doc.DocumentElement.RemoveAttribute("Icon");
            // With only Icon removed, LoadXml returns false instead of throwing. A fresh Company
            // keeps the earlier load's state out of the result.
            Assert.False(new Company().LoadXml(Doc.DocumentElement));
        }

        [Fact]
        public void TheDocumentsUpdateFetchesTheNewerDocumentOnly()
        {
            if (Directory.Exists(Scratch))
                Directory.Delete(Scratch, true);
            string Site = Path.Combine(Scratch, "site", "Data", "Docs");
            string Target = Path.Combine(Scratch, "Os60", "Data", "Docs");
            Directory.CreateDirectory(Site);
            Directory.CreateDirectory(Target);
            // The exe folder passed to the update form gets an empty Working subfolder up front.
            Directory.CreateDirectory(Path.Combine(Scratch, "exe", "Working"));
            // {0} sets both the list's date and A's date, while B has the same fixed date in both
            // lists. Only A is therefore newer on the site, and B must stay untouched even though
            // its site content differs.
            string List = "<Os60><Data><Docs DateOfRelease=\"{0}\"><File Name=\"A.txt\" DateOfRelease=\"{0}\" /><File Name=\"B.txt\" DateOfRelease=\"20200101\" /></Docs></Data></Os60>";
            File.WriteAllText(Path.Combine(Site, "Os60FileListDocs.xml"), string.Format(List, "20240315"));
            File.WriteAllText(Path.Combine(Site, "A.txt"), "new A");
            File.WriteAllText(Path.Combine(Site, "B.txt"), "new B");
            File.WriteAllText(Path.Combine(Target, "Os60FileListDocs.xml"), string.Format(List, "20230101"));
            File.WriteAllText(Path.Combine(Target, "A.txt"), "old A");
            File.WriteAllText(Path.Combine(Target, "B.txt"), "old B");

            string Url;
            // Serve returns the listener and the local URL it serves the site folder on. The
            // listener is stopped after the form is disposed.
            HttpListener Server = DownloadToolTests.Serve(Path.Combine(Scratch, "site"), out Url);

            using (frmUpdate Update = new frmUpdate())
            {
                // The trailing slash makes relative paths resolve beneath the served root instead
                // of replacing its last segment.
                Update.InitConfigParameterList(new Uri(Url + "/"), new DirectoryInfo(Path.Combine(Scratch, "exe")), new DirectoryInfo(Path.Combine(Scratch, "Os60")));
                Update.SetUpdateConfiguration(eUpdateConfiguration.eDocumentenUpdate);
                Update.Show();
                ToolStrip Bar = (ToolStrip)Update.Controls.Find("toolStrip", true).Single();
                Bar.Items["toolStripButtonCheckforUpdates"].PerformClick();
                // Download Newer becomes enabled once the check has found newer files, so the
                // download is clicked only after that.
                WaitFor(() => Bar.Items["tsbtnDownloadNewer"].Enabled);
                Bar.Items["tsbtnDownloadNewer"].PerformClick();
                // The download is known to be finished when the local list has been rewritten with
                // the site's date.
                WaitFor(() => File.ReadAllText(Path.Combine(Target, "Os60FileListDocs.xml")).Contains("20240315"));
            }
            Server.Stop();

            Assert.Equal("new A", File.ReadAllText(Path.Combine(Target, "A.txt")));
            // B's release date is unchanged, so it is not fetched even though the server holds
            // different content.
            Assert.Equal("old B", File.ReadAllText(Path.Combine(Target, "B.txt")));
        }

        [Fact]
        public void ADocumentThatFailsToDownloadIsReportedAndDownloadAllIsOfferedAgain()
        {
            // Its own subtree keeps this test's files apart from the other update test's files.
            string Root = Path.Combine(Scratch, "missing");
            if (Directory.Exists(Root))
                Directory.Delete(Root, true);
            string Site = Path.Combine(Root, "site", "Data", "Docs");
            string Target = Path.Combine(Root, "Os60", "Data", "Docs");
            Directory.CreateDirectory(Site);
            Directory.CreateDirectory(Target);
            Directory.CreateDirectory(Path.Combine(Root, "exe", "Working"));
            string List = "<Os60><Data><Docs DateOfRelease=\"{0}\"><File Name=\"A.txt\" DateOfRelease=\"{0}\" /></Docs></Data></Os60>";
            File.WriteAllText(Path.Combine(Site, "Os60FileListDocs.xml"), string.Format(List, "20240315"));
            File.WriteAllText(Path.Combine(Target, "Os60FileListDocs.xml"), string.Format(List, "20230101"));
            File.WriteAllText(Path.Combine(Site, "A.txt"), "new A");
            File.WriteAllText(Path.Combine(Target, "A.txt"), "old A");

            string Url;
            HttpListener Server = DownloadToolTests.Serve(Path.Combine(Root, "site"), out Url);

            using (frmUpdate Update = new frmUpdate())
            {
                Update.InitConfigParameterList(new Uri(Url + "/"), new DirectoryInfo(Path.Combine(Root, "exe")), new DirectoryInfo(Path.Combine(Root, "Os60")));
                Update.SetUpdateConfiguration(eUpdateConfiguration.eDocumentenUpdate);
                Update.Show();
                ToolStrip Bar = (ToolStrip)Update.Controls.Find("toolStrip", true).Single();
                Bar.Items["toolStripButtonCheckforUpdates"].PerformClick();
                WaitFor(() => Bar.Items["tsbtnDownloadNewer"].Enabled);
                // The document is gone from the server between the check and the download.
                File.Delete(Path.Combine(Site, "A.txt"));
                Bar.Items["tsbtnDownloadNewer"].PerformClick();
                // The button is enabled again after the failed attempt, so waiting on it marks the
                // end of the download.
                WaitFor(() => Bar.Items["tsbtnDownloadNewer"].Enabled);
                ListView Info = (ListView)Update.Controls.Find("lvwDowloadInfo", true).Single();
                // The failure appears as an entry in the info list that starts with this prefix.
                Assert.Contains(Info.Items.Cast<ListViewItem>(), Entry => Entry.Text.StartsWith("---->Error: "));
            }
            Server.Stop();

            // The local copy is kept when its download fails.
            Assert.Equal("old A", File.ReadAllText(Path.Combine(Target, "A.txt")));
        }
    }
}
