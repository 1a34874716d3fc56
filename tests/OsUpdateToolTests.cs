/*
 * Exercises the update tool's classes without its window. It covers command-line parsing of the
 * caller and the two-step discovery of updates over a local HTTP server. That chain runs
 * OsUpdate.xml → getUpdateUrl.xml → OsUpdateInfo.xml. The tests then apply a Monitor zip and a
 * special-data list to a caller's folder, and call the private hash check. NewScratch, Write,
 * MonitorList and SpecialDataList build each test's own temporary files. FileServer serves a
 * folder the way the download classes expect.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using ICSharpCode.SharpZipLib.Zip;
using melleria.Tools;
using melleria.Update;
using Xunit;

namespace melleria.Tests
{
    /// <summary>
    /// OsUpdateTool (010): the caller's command line, finding the update on a server, applying an
    /// entry to the caller's lists, and the hash check, through the classes frmMain joins.
    /// </summary>
    public class OsUpdateToolTests
    {
        /// <summary>
        /// Each call makes a fresh, uniquely named temporary folder, so tests never share files.
        /// The folders are not deleted afterwards.
        /// </summary>
        static string NewScratch()
        {
            string root = Path.Combine(Path.GetTempPath(), "OsUpdateToolTests" + Path.GetRandomFileName());
            Directory.CreateDirectory(root);
            return root;
        }

        /// <summary>
        /// Creates the parent folders first and returns the path, so a call can both create a file
        /// and name it.
        /// </summary>
        static string Write(string path, string text)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>
        /// Each argument is "Family/Firmware", and arguments are grouped by the family part. For
        /// example, "AB123/AB12301A", "AB123/AB12302A" and "CD456/45600001" yield two Family
        /// elements. AB123 gets two Firmware entries, whose file names look like
        /// OsMonitorFile_AB123_AB12301A.xml.
        /// </summary>
        static string MonitorList(params string[] familyFirmwares)
        {
            string families = string.Join("", familyFirmwares.GroupBy(f => f.Split('/')[0]).Select(g =>
                "<Family Name=\"" + g.Key + "\">" + string.Join("", g.Select(f => "<Firmware Name=\"" + f.Split('/')[1]
                + "\" FileName=\"OsMonitorFile_" + g.Key + "_" + f.Split('/')[1] + ".xml\" OsMonitorType=\"Standard\" />")) + "</Family>"));
            return "<Os100><Monitoring><Monitor><FileList>" + families + "</FileList></Monitor></Monitoring></Os100>";
        }

        /// <summary>
        /// Each argument is "Name_Version" under customer "07". "CustomerData_1.1" becomes Name
        /// CustomerData, FileName OsCustomerData_07_1.1.xml and TargetName OsCustomerData.xml. The
        /// argument text itself is used as the hash value.
        /// </summary>
        static string SpecialDataList(params string[] nameVersions)
        {
            return "<Os100><Customer Id=\"07\"><FileList>" + string.Join("", nameVersions.Select(n =>
                "<File Name=\"" + n.Split('_')[0] + "\" FileName=\"Os" + n.Split('_')[0] + "_07_" + n.Split('_')[1]
                + ".xml\" TargetName=\"Os" + n.Split('_')[0] + ".xml\" hash_sha256=\"" + n + "\" />")) + "</FileList></Customer></Os100>";
        }

        /// <summary>Serves the files of a folder on a free local port, as the update server does.</summary>
        sealed class FileServer : IDisposable
        {
            readonly HttpListener _Listener = new HttpListener();
            public readonly string BaseUrl;

            public FileServer(string root)
            {
                // Port 0 lets the operating system choose a free port. The probe is released
                // before the HttpListener claims the port.
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                BaseUrl = "http://127.0.0.1:" + port;
                _Listener.Prefixes.Add(BaseUrl + "/");
                _Listener.Start();
                new Thread(() =>
                {
                    try
                    {
                        // The loop ends when Dispose closes the listener: GetContext then throws,
                        // and the catch below swallows the exception.
                        while (true)
                        {
                            HttpListenerContext context = _Listener.GetContext();
                            // The URL path maps to a file under root, so "/os100/x.xml" reads
                            // root/os100/x.xml. A missing file is answered with 404.
                            string file = Path.Combine(root, context.Request.Url.AbsolutePath.TrimStart('/'));
                            if (File.Exists(file))
                            {
                                byte[] data = File.ReadAllBytes(file);
                                context.Response.ContentLength64 = data.Length;
                                context.Response.OutputStream.Write(data, 0, data.Length);
                            }
                            else
                            {
                                context.Response.StatusCode = 404;
                            }
                            context.Response.Close();
                        }
                    }
                    catch (Exception) { }
                }) { IsBackground = true }.Start();
            }

            public void Dispose()
            {
                // Closing the listener stops the serving thread started in the constructor.
                _Listener.Close();
            }
        }

        /// <summary>
        /// Starts WebDownload into a file stream and waits up to 20 seconds for the completion
        /// callback, the second constructor argument, which stores e.DestStream. The stream is
        /// closed only after that, so the file is complete before callers read it.
        /// </summary>
        static FileInfo Download(string url, string file)
        {
            ManualResetEvent done = new ManualResetEvent(false);
            Stream received = null;
            FileStream stream = new FileStream(file, FileMode.Create, FileAccess.Write);
            Update.WebDownload web = new Update.WebDownload(null, (s, e) => { received = e.DestStream; done.Set(); }, null, null);
            web.DownloadAsync(url, stream, 1024);
            Assert.True(done.WaitOne(20000));
            stream.Close();
            Assert.NotNull(received);
            return new FileInfo(file);
        }

        [Fact]
        public void CallerCommandLineIsAccepted()
        {
            // The folder name holds a blank, so the path splits when passed unquoted.
            string callerDir = Path.Combine(NewScratch(), "Os 60");
            string caller = Write(Path.Combine(callerDir, "Os60.exe"), "");

            // The main program passes "/PROGRAM=<exe path>" unquoted, so a blank splits the path.
            string[] blank = ("/PROGRAM=" + caller).Split(new[] { ' ' }, 2);
            // The path arrives as two arguments. The parser must put them back together for
            // CallerFileInfo to match the file written above.
            CmdLineParser parser = new CmdLineParser(new[] { "OsUpdateTool.exe", blank[0], blank[1], "/RESTART=true", "/logging" });

            Assert.True(parser.ParsingSuccessfull);
            Assert.True(parser.CallerExit);
            Assert.True(parser.Restart);
            Assert.True(parser.LoggingActive);
            Assert.Equal(caller, parser.CallerFileInfo.FullName);
            Assert.Equal(callerDir, parser.CallerDirectoryInfo.FullName);
        }

        [Fact]
        public void StartWithoutCallerIsRefused()
        {
            // With only the program name, parsing fails and no option is set.
            CmdLineParser direct = new CmdLineParser(new[] { "OsUpdateTool.exe" });
            Assert.False(direct.ParsingSuccessfull);
            Assert.False(direct.CallerExit);
            Assert.False(direct.LoggingActive);

            // NewScratch creates the folder but not Os60.exe. The caller path must name an
            // existing file, or parsing fails.
            CmdLineParser missing = new CmdLineParser(new[] { "OsUpdateTool.exe", "/PROGRAM=" + Path.Combine(NewScratch(), "Os60.exe"), "/RESTART=true" });
            Assert.False(missing.ParsingSuccessfull);
            Assert.False(missing.CallerExit);
        }

        /// <summary>
        /// tr-TR is included because its casing rules for the letter i differ from en-US. The
        /// discovery chain must give the same result under both cultures.
        /// </summary>
        [Theory]
        [InlineData("en-US")]
        [InlineData("tr-TR")]
        public void UpdateIsFoundOnTheServer(string culture)
        {
            // The culture is restored in finally, so a failing run does not leave other tests
            // under tr-TR.
            System.Globalization.CultureInfo before = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(culture);
            try { FindUpdateOnTheServer(); }
            finally { Thread.CurrentThread.CurrentCulture = before; }
        }

        static void FindUpdateOnTheServer()
        {
            string root = NewScratch();
            DirectoryInfo updateDir = Directory.CreateDirectory(Path.Combine(root, "Update"));
            using (FileServer server = new FileServer(Path.Combine(root, "site")))
            {
                string site = server.BaseUrl + "/os100";
                // The tool's config names getUpdateUrl.xml. That file names OsUpdateInfo.xml,
                // whose entries name the zips; each step is downloaded and loaded in turn below.
                Write(Path.Combine(root, "tool", "OsUpdate.xml"), "<OsUpdate><UpdateUrl>" + site + "/getUpdateUrl.xml</UpdateUrl></OsUpdate>");
                Write(Path.Combine(root, "site", "os100", "getUpdateUrl.xml"), "<R><UpdateUrl Location=\"" + site + "/OsUpdateInfo.xml\" hash_sha256=\"-\" /></R>");
                // Three entries are offered. Only Monitor and OsSpecialData are expected back, so
                // the entry named Unknown must be dropped. Only the second entry sets
                // NeedAdminRights.
                Write(Path.Combine(root, "site", "os100", "OsUpdateInfo.xml"), "<R><Update>"
                    + "<E Name=\"Monitor\" Key=\"k1\" Text=\"Monitor files\" RelativePath=\"Monitor\" TargetFileName=\"Os100Monitor.xml\" UpdateFileListe=\"x\" IsCompress=\"true\">"
                    + "<WebFileInfo Name=\"m\" Text=\"m\" Uri=\"" + site + "/Monitor.zip\" hash_sha256=\"AB\" /></E>"
                    + "<E Name=\"OsSpecialData\" Key=\"k2\" Text=\"Special data\" RelativePath=\"Special\" TargetFileName=\"OsSpecialDataFileList.xml\" UpdateFileListe=\"x\" IsCompress=\"true\" NeedAdminRights=\"true\">"
                    + "<WebFileInfo Name=\"s\" Text=\"s\" Uri=\"" + site + "/Special.zip\" hash_sha256=\"CD\" /></E>"
                    + "<E Name=\"Unknown\" Key=\"k3\" Text=\"other\" RelativePath=\"x\" TargetFileName=\"x\" UpdateFileListe=\"x\"><WebFileInfo Name=\"u\" Text=\"u\" Uri=\"" + site + "/u.zip\" /></E>"
                    + "</Update></R>");

                OsUpdate config = new OsUpdate();
                Assert.True(config.LoadConfigFile(new DirectoryInfo(Path.Combine(root, "tool"))));
                GetUpdateUrl getUpdateUrl = new GetUpdateUrl();
                // SetDownLoadInformation splits the configured URL into SourceUriPath and
                // FileName. The download below joins them again with "/".
                Assert.True(getUpdateUrl.SetDownLoadInformation(config, updateDir));
                FileInfo urlFile = Download(getUpdateUrl.SourceUriPath + "/" + getUpdateUrl.FileName, Path.Combine(updateDir.FullName, getUpdateUrl.FileName));
                Assert.True(getUpdateUrl.Load(urlFile.FullName));

                OsUpdateInfoDownloadData infoData = new OsUpdateInfoDownloadData();
                Assert.True(infoData.SetDownLoadInformation(getUpdateUrl, updateDir));
                FileInfo infoFile = Download(infoData.SourceUriPath + "/" + infoData.FileName, Path.Combine(updateDir.FullName, infoData.FileName));
                OsUpdateInformation information = new OsUpdateInformation();
                Assert.True(information.Load(infoFile, updateDir));

                // Entries are sorted by Key (k1, k2), so index 0 is Monitor whatever order the
                // dictionary holds.
                UpdateEntry[] entries = information.UpdateListe.Entries.Values.OrderBy(e => e.Key).ToArray();
                Assert.Equal(new[] { "Monitor", "OsSpecialData" }, entries.Select(e => e.Name));
                Assert.False(entries[0].NeedAdminRights);
                Assert.True(entries[1].NeedAdminRights);
                // The entry's Uri is split too: "…/os100/Monitor.zip" gives FileName Monitor.zip
                // and UriPaths equal to site.
                Assert.Equal("Monitor.zip", entries[0].WebFileInfo.FileName);
                Assert.Equal(site, entries[0].WebFileInfo.UriPaths);
                // TargetDirectory is updateDir joined with RelativePath. Backslashes are replaced
                // so the comparison also holds where the separator is "/".
                Assert.Equal(Path.Combine(updateDir.FullName, "Monitor"), entries[0].TargetDirectory.FullName.Replace('\\', Path.DirectorySeparatorChar));
            }
        }

        [Fact]
        public void MonitorEntryCopiesNewFirmwaresIntoTheCallersList()
        {
            string root = NewScratch();
            string zipFile = Path.Combine(root, "Update", "Monitor", "Monitor.zip");
            Directory.CreateDirectory(Path.GetDirectoryName(zipFile));
            // The zip holds a Monitor folder with the full list and three firmware files. The
            // caller below already has AB12301A, holding "old 1".
            using (ZipOutputStream zip = new ZipOutputStream(File.Create(zipFile)))
            {
                foreach (string[] entry in new[] {
                    new[] { "Monitor/Os100Monitor.xml", MonitorList("AB123/AB12301A", "AB123/AB12302A", "CD456/45600001") },
                    new[] { "Monitor/AB123/OsMonitorFile_AB123_AB12301A.xml", "new 1" },
                    new[] { "Monitor/AB123/OsMonitorFile_AB123_AB12302A.xml", "new 2" },
                    new[] { "Monitor/CD456/OsMonitorFile_CD456_45600001.xml", "new 3" } })
                {
                    zip.PutNextEntry(new ZipEntry(entry[0]));
                    byte[] data = System.Text.Encoding.ASCII.GetBytes(entry[1]);
                    zip.Write(data, 0, data.Length);
                }
            }
            string monitorDir = Path.Combine(root, "Os60", "Monitoring", "Monitor");
            string targetList = Write(Path.Combine(monitorDir, "Os100Monitor.xml"), MonitorList("AB123/AB12301A"));
            Write(Path.Combine(monitorDir, "AB123", "OsMonitorFile_AB123_AB12301A.xml"), "old 1");

            // The constructor is used only for its effect: extracting the zip beside itself. That
            // is why the list lies under Update/Monitor/Monitor.
            new Compression(new FileInfo(zipFile), new DirectoryInfo(Path.GetDirectoryName(zipFile)));
            OsMonitorParameterInformation source = new OsMonitorParameterInformation();
            Assert.True(source.Load(new FileInfo(Path.Combine(root, "Update", "Monitor", "Monitor", "Os100Monitor.xml")), eVerwendungsType.IsSource));
            source.CheckingData();
            OsMonitorParameterInformation target = new OsMonitorParameterInformation();
            Assert.True(target.Load(new FileInfo(targetList), eVerwendungsType.IsTarget));
            target.CheckingData();

            // AB12301A is in both lists, so only AB12302A and CD456/45600001 count, giving 2. The
            // existing file keeps "old 1".
            Assert.True(source.CheckDifference(target));
            Assert.Equal(2, source.NumberOfDifferent);
            MonitorParameterFileUpdateData copy = new MonitorParameterFileUpdateData(ref source, ref target);
            bool ended = false;
            // ended is checked right after the call, so the test expects CopyEnd to be raised
            // before PerformUpdateTargetThread returns. The handler saves the caller's list.
            copy.CopyEnd += (s, e) => { ended = true; e.TargetInformation.Save(); };
            copy.PerformUpdateTargetThread();

            Assert.True(ended);
            Assert.Equal("old 1", File.ReadAllText(Path.Combine(monitorDir, "AB123", "OsMonitorFile_AB123_AB12301A.xml")));
            Assert.Equal("new 2", File.ReadAllText(Path.Combine(monitorDir, "AB123", "OsMonitorFile_AB123_AB12302A.xml")));
            Assert.Equal("new 3", File.ReadAllText(Path.Combine(monitorDir, "CD456", "OsMonitorFile_CD456_45600001.xml")));
            OsMonitorParameterInformation saved = new OsMonitorParameterInformation();
            Assert.True(saved.Load(new FileInfo(targetList), eVerwendungsType.IsTarget));
            // The saved list keeps AB123's firmwares in order and gains the new CD456 family.
            Assert.Equal(new[] { "AB12301A", "AB12302A" }, saved.FileList.Families["AB123"].Firmwares.Values.Select(f => f.Name));
            Assert.True(saved.FileList.Families["CD456"].Exist("45600001"));
        }

        [Fact]
        public void SpecialDataCopiesOnlyNewerOrNewFiles()
        {
            string root = NewScratch();
            string sourceDir = Path.Combine(root, "Update", "OsSpecialData", "OsSpecialData");
            // Source offers CustomerData 1.1, CustomerTable 1.0 and CustomerLogo 1.0, and the
            // caller has CustomerData 1.0 and CustomerTable 2.0. The expected outcome is that Data
            // is replaced, Table is kept because the caller's 2.0 is higher, and Logo is added.
            string sourceList = Write(Path.Combine(sourceDir, "OsSpecialDataFileList.xml"), SpecialDataList("CustomerData_1.1", "CustomerTable_1.0", "CustomerLogo_1.0"));
            Write(Path.Combine(sourceDir, "OsCustomerData_07_1.1.xml"), "data 1.1");
            Write(Path.Combine(sourceDir, "OsCustomerTable_07_1.0.xml"), "table 1.0");
            Write(Path.Combine(sourceDir, "OsCustomerLogo_07_1.0.xml"), "logo 1.0");
            string callerDir = Path.Combine(root, "Os60");
            string targetList = Write(Path.Combine(callerDir, "OsSpecialDataFileList.xml"), SpecialDataList("CustomerData_1.0", "CustomerTable_2.0"));
            Write(Path.Combine(callerDir, "OsCustomerData.xml"), "data 1.0");
            Write(Path.Combine(callerDir, "OsCustomerTable.xml"), "table 2.0");

            OsSpecialDataInformation source = new OsSpecialDataInformation();
            Assert.True(source.Load(new FileInfo(sourceList), eVerwendungsType.IsSource));
            OsSpecialDataInformation target = new OsSpecialDataInformation();
            Assert.True(target.Load(new FileInfo(targetList), eVerwendungsType.IsTarget));
            // Both lists come from SpecialDataList, so both carry customer Id 07.
            Assert.Equal(source.SpecialDataCustomer.Id, target.SpecialDataCustomer.Id);
            Assert.True(source.CheckDifference(target));

            SpecialDataFileUpdateData copy = new SpecialDataFileUpdateData(ref source, ref target);
            copy.CopyEnd += (s, e) => e.TargetInformation.Save();
            copy.PerformUpdateTargetThread();

            // Copied files are written under their TargetName, such as OsCustomerData.xml, not
            // under the versioned source name.
            Assert.Equal("data 1.1", File.ReadAllText(Path.Combine(callerDir, "OsCustomerData.xml")));
            Assert.Equal("table 2.0", File.ReadAllText(Path.Combine(callerDir, "OsCustomerTable.xml")));
            Assert.Equal("logo 1.0", File.ReadAllText(Path.Combine(callerDir, "OsCustomerLogo.xml")));
            // After saving, the caller's list records the source FileName of the updated entry.
            Assert.Contains("OsCustomerData_07_1.1.xml", File.ReadAllText(targetList));
        }

        [Fact]
        public void DownloadWithWrongHashIsRefused()
        {
            string zipFile = Write(Path.Combine(NewScratch(), "Monitor.zip"), "zip content");
            // The expected value is the file's SHA-256 as uppercase hexadecimal.
            string hash = string.Concat(System.Security.Cryptography.SHA256.Create().ComputeHash(File.ReadAllBytes(zipFile)).Select(b => b.ToString("X2")));
            MethodInfo checkHash = typeof(frmMain).GetMethod("CheckHash", BindingFlags.NonPublic | BindingFlags.Instance);
            // GetUninitializedObject builds the form without running its constructor, so no window
            // is made. SuppressFinalize keeps the finalizer from running on that half-built
            // object.
            object form = FormatterServices.GetUninitializedObject(typeof(frmMain));
            GC.SuppressFinalize(form);

            Assert.True((bool)checkHash.Invoke(form, new object[] { hash, new FileInfo(zipFile) }));
            // Dropping the first character and appending "0" keeps the length but changes the
            // value, so a same-length mismatch must be refused.
            Assert.False((bool)checkHash.Invoke(form, new object[] { hash.Substring(1) + "0", new FileInfo(zipFile) }));
            // An empty expected hash must also be refused.
            Assert.False((bool)checkHash.Invoke(form, new object[] { "", new FileInfo(zipFile) }));
        }
    }
}
