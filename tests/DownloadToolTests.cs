/*
 * Tests the download tool against a temporary site folder that holds a catalogue,
 * Os_ExternalTools.xml, and zip packages for ToolA 1.0 and ToolB 1.0 but not for ToolA 2.0. Serve
 * publishes such a folder over HTTP on the loopback address, so WebLoader and WebDownload fetch
 * from a running server. The tests cover which version MainForm.GetOffer picks, a full download,
 * install and record of a tool, and how WebDownload reports a 404.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using ICSharpCode.SharpZipLib.Zip;
using melleria.DownloadTool;
using Xunit;

namespace melleria.Tests
{
    public class DownloadToolTests
    {
        const string Catalogue = "<Os60><Tools Name=\"T\">"
            + "<Tool Name=\"ToolA\" FullName=\"Tool A\" Version=\"1.0.0.0\" FileName=\"A1.zip\" InstallationType=\"ZipUpdater\" />"
            + "<Tool Name=\"ToolA\" FullName=\"Tool A\" Version=\"2.0.0.0\" FileName=\"A2.zip\" InstallationType=\"ZipUpdater\" DependingOn=\"1.0.0.0\" />"
            + "<Tool Name=\"ToolB\" FullName=\"Tool B\" Version=\"1.0.0.0\" FileName=\"B1.zip\" InstallationType=\"ZipUpdater\" />"
            + "</Tools></Os60>";

        /// <summary>
        /// A site as the download server holds it: the catalogue, and ToolA's and ToolB's packages
        /// each with one text file; ToolA 2.0's package is left out.
        /// </summary>
        static string MakeSite()
        {
            // A random folder name keeps the sites of separate tests and runs apart.
            string site = Path.Combine(Path.GetTempPath(), "DownloadToolTests" + Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(site, "ToolA"));
            Directory.CreateDirectory(Path.Combine(site, "ToolB"));
            File.WriteAllText(Path.Combine(site, "Os_ExternalTools.xml"), Catalogue);
            // Each package holds tool.txt whose text is the package's own path, for example
            // ToolA/A1.zip, so an install can be traced back to the package it came from.
            foreach (string package in new[] { "ToolA/A1.zip", "ToolB/B1.zip" })
            {
                using (ZipOutputStream zip = new ZipOutputStream(File.Create(Path.Combine(site, package))))
                {
                    zip.PutNextEntry(new ZipEntry("tool.txt"));
                    byte[] data = Encoding.ASCII.GetBytes(package);
                    zip.Write(data, 0, data.Length);
                }
            }
            return site;
        }

        /// <summary>
        /// Serves the files of a folder over HTTP on a free port of 127.0.0.1 (GET and HEAD; 404
        /// for a missing file).
        /// </summary>
        internal static HttpListener Serve(string folder, out string url)
        {
            // Port 0 lets the system pick a free port; the probe is stopped right away so that
            // HttpListener can take that port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            HttpListener listener = new HttpListener();
            // HttpListener prefixes must end with a slash, so the bare url gets one here.
            listener.Prefixes.Add(url + "/");
            listener.Start();
            Thread thread = new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext context;
                    // Stopping the listener makes GetContext throw, and returning then ends the
                    // serving thread.
                    try { context = listener.GetContext(); }
                    catch { return; }
                    // The request path is mapped under the folder, so /ToolA/A1.zip reads
                    // site/ToolA/A1.zip.
                    string file = Path.Combine(folder, context.Request.Url.AbsolutePath.TrimStart('/'));
                    if (File.Exists(file))
                    {
                        byte[] data = File.ReadAllBytes(file);
                        // The length is set for HEAD too, so a HEAD request reports the file's
                        // size without sending its bytes.
                        context.Response.ContentLength64 = data.Length;
                        if (context.Request.HttpMethod != "HEAD")
                            context.Response.OutputStream.Write(data, 0, data.Length);
                    }
                    else
                        context.Response.StatusCode = 404;
                    context.Response.Close();
                }
            });
            // A background thread does not keep the test process alive after the tests end.
            thread.IsBackground = true;
            thread.Start();
            return listener;
        }

        [Fact]
        public void OffersThePrerequisiteFirstThenTheNewerVersionAndMarksTheSameVersion()
        {
            string site = MakeSite();
            // Unlike the other tests' sites, this one gets a ToolA 2.0 package file, though an
            // empty one.
            File.WriteAllText(Path.Combine(site, "ToolA", "A2.zip"), "");
            LocalSource source = new LocalSource();
            Assert.True(source.LoadConfigFile(new FileInfo(Path.Combine(site, "Os_ExternalTools.xml"))));
            ToolGroup toolA = source.ToolList.List["ToolA"];

            ExternalTool fresh = MainForm.GetOffer(source, toolA, null);
            ExternalTool update = MainForm.GetOffer(source, toolA, new ExternalTool("ToolA", "Tool A", "1.0.0.0", "", "", null));
            ExternalTool same = MainForm.GetOffer(source, source.ToolList.List["ToolB"], new ExternalTool("ToolB", "Tool B", "1.0.0.0", "", "", null));

            Assert.Equal("1.0.0.0", fresh.VersionString);
            Assert.True(fresh.IsNewer);
            Assert.Equal("2.0.0.0", update.VersionString);
            Assert.True(update.IsNewer);
            Assert.Equal("1.0.0.0", same.VersionString);
            Assert.False(same.IsNewer);
            Assert.True(same.IsSameAge);
            Directory.Delete(site, true);
        }

        [Fact]
        public void DownloadsFromTheServerInstallsAndRecordsAndMarksAMissingPackageFaulty()
        {
            string site = MakeSite();
            string work = Path.Combine(site, "work");
            DirectoryInfo downloadDir = Directory.CreateDirectory(Path.Combine(work, "downloads"));
            DirectoryInfo tempDir = Directory.CreateDirectory(Path.Combine(work, "temp"));
            string toolsDir = Directory.CreateDirectory(Path.Combine(work, "ExternalTools")).FullName;
            string url;
            HttpListener server = Serve(site, out url);

            WebLoader loader = new WebLoader(work, url, downloadDir, tempDir);
            Assert.True(loader.DownloadToolsList());
            // After the catalogue is loaded, the tool list is checked against the server, and
            // ToolA 2.0 is expected to be marked faulty because its package is absent from the
            // site.
            loader.CheckConnections();
            LocalSource source = loader.WebLoaderConfig.Source;
            Assert.True(source.ToolList.List["ToolA"].List["2.0.0.0"].IsFaulty);

            ExternalTool offer = MainForm.GetOffer(source, source.ToolList.List["ToolA"], null);
            // With nothing installed the offer is ToolA 1.0, whose package exists, so it is not
            // faulty.
            Assert.False(((Tool)offer.Tag).IsFaulty);
            DownloadTool.ExternalTools selected = new DownloadTool.ExternalTools();
            selected.Children.Add(offer.Name, offer);
            loader.WebLoaderPlugins.AddDownLoad(selected);
            WebLoaderPlugin plugin = loader.WebLoaderPlugins.PluginList["ToolA"];
            ManualResetEvent ended = new ManualResetEvent(false);
            // The download runs asynchronously; DownloadEnd signals the event, and the test waits
            // up to 20 s for it.
            plugin.DownloadEnd += (s, e) => ended.Set();
            loader.WebLoaderPlugins.Download();
            Assert.True(ended.WaitOne(20000));
            server.Stop();
            Assert.False(plugin.HasDownLoadError);

            FileLoader record = new FileLoader(toolsDir, MainForm.RecordFileName, "Target");
            // Install returns an empty string on success; it unpacks the downloaded zip into the
            // tools folder and writes the record.
            Assert.Equal("", MainForm.Install((Tool)offer.Tag, new FileInfo(Path.Combine(plugin.DownloadDir.FullName, plugin.FileName)), record, tempDir, null));

            Assert.Equal("ToolA/A1.zip", File.ReadAllText(Path.Combine(toolsDir, "ToolA", "tool.txt")));
            // A second FileLoader over the same folder and file name finds ToolA recorded at
            // 1.0.0.0.
            Assert.Equal("1.0.0.0", new FileLoader(toolsDir, MainForm.RecordFileName, "Target").ExtTools["ToolA"].VersionString);
            Directory.Delete(site, true);
        }

        [Fact]
        public void AMissingUrlReportsUrlNotExistAndTheErrorButNoEnd()
        {
            string site = MakeSite();
            string url;
            HttpListener server = Serve(site, out url);
            WebDownload download = new WebDownload();
            // The state starts at OpeningConnection, so the UrlNotExist assertion shows that the
            // progress callback reported it.
            WebDownload.DownloadState state = WebDownload.DownloadState.OpeningConnection;
            string error = null;
            bool end = false;
            ManualResetEvent failed = new ManualResetEvent(false);

            // The site has no A2.zip, so the server answers this URL with 404.
            download.DownloadAsync(url + "/ToolA/A2.zip", new MemoryStream(), 1024,
                (s, current, total) => state = s,
                (stream, isCancel) => end = true,
                message => { error = message; failed.Set(); });

            // The error callback sets the event; the end callback is expected not to run, and the
            // download is expected to be idle afterwards.
            Assert.True(failed.WaitOne(20000));
            server.Stop();
            Assert.Equal(WebDownload.DownloadState.UrlNotExist, state);
            Assert.Contains("404", error);
            Assert.False(end);
            Assert.False(download.IsBusy);
            Directory.Delete(site, true);
        }
    }
}
