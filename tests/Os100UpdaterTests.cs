/*
 * Tests the updater window's check for a newer version. Check writes a temporary version.xml and
 * creates the form without showing it. It starts CheckForNewVersion, then pumps window messages
 * until the status label stops reading "Checking" or 20 seconds pass, and returns the status and
 * info texts. The first test serves one fixed reply over local HTTP and checks three cases in
 * order: an older local version, an equal one, and one made after the server is closed.
 */
extern alias Os100;
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Os100::Os100Updater;
using Xunit;

namespace melleria.Tests
{
    public class Os100UpdaterTests
    {
        // Runs the window's check on a version.xml with the given Version and Location and returns
        // the status and info texts once the check has ended.
        static string[] Check(string version, string location)
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "<Os60><Version>" + version + "</Version><Location>" + location + "</Location></Os60>");
            using (frmMain form = new frmMain())
            {
                // Reading Handle creates the window handle although the form is never shown, so
                // calls marshalled to the form's thread have a window to reach.
                IntPtr handle = form.Handle;
                Control status = form.Controls.Find("lblStatus", true)[0];
                form.CheckForNewVersion(file);
                DateTime end = DateTime.Now.AddSeconds(20);
                // DoEvents lets updates posted to the form land on the label. If 20 seconds pass
                // first, the returned text still starts with "Checking" and the caller's
                // assertions fail.
                while (status.Text.StartsWith("Checking") && DateTime.Now < end)
                {
                    Application.DoEvents();
                    Thread.Sleep(20);
                }
                return new[] { status.Text, form.Controls.Find("txtInfo", true)[0].Text };
            }
        }

        [Fact]
        public void ReportsANewerVersionOnlyWhenTheServersIsHigherAndWhyTheDownloadFailed()
        {
            // Binding port 0 makes the operating system pick a free port. The probe is stopped at
            // once so HttpListener can take that port.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
            free.Stop();
            HttpListener server = new HttpListener();
            server.Prefixes.Add(url);
            server.Start();
            new Thread(() =>
            {
                // Every request gets this same reply whatever its path, offering Version 2.1.0.0.
                byte[] xml = Encoding.UTF8.GetBytes("<Os60 SoftwareName='Os60' Version='2.1.0.0' InfoUrl='http://info'>"
                                                    + "<InfoTexte><InfoText>Neu</InfoText></InfoTexte></Os60>");
                while (true)
                {
                    HttpListenerContext context;
                    // GetContext throws once server.Close runs, which ends this thread.
                    try { context = server.GetContext(); } catch { return; }
                    context.Response.OutputStream.Write(xml, 0, xml.Length);
                    context.Response.Close();
                }
            }) { IsBackground = true }.Start();

            string[] newer = Check("2.0.9.0", url + "Os60Version.xml");
            string[] current = Check("2.1.0.0", url + "Os60Version.xml");
            server.Close();
            string[] down = Check("1.0.0.0", url + "Os60Version.xml");

            Assert.StartsWith("A new version of Os60 is available: 2.1.0.0", newer[0]);
            Assert.Contains("Neu", newer[1]);
            Assert.Contains("http://info", newer[1]);
            Assert.Equal("The installed version 2.1.0.0 is current.", current[0]);
            Assert.StartsWith("The check failed: ERROR", down[0]);
        }

        [Fact]
        public void RefusesAVersionXmlWithoutAValidVersion()
        {
            // "zwei" cannot be read as a version, so the check stops before any download.
            string[] result = Check("zwei", "");

            Assert.StartsWith("version.xml has no valid Version", result[0]);
        }
    }
}
