/*
 * Builds a zip archive on disk and lets Compression extract it into a target folder. The archive
 * holds one normal entry and one entry whose name climbs out of the target with "../". The test
 * then checks that no error message is set, that the normal entry is written under its own
 * subfolder, and that nothing is written beside the target.
 */
using System.IO;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using melleria.Tools;
using Xunit;

namespace melleria.Tests
{
    public class CompressionTests
    {
        /// <summary>
        /// Writes one entry whose content is the ASCII bytes of text; CloseEntry ends it before the
        /// next PutNextEntry starts another.
        /// </summary>
        static void AddEntry(ZipOutputStream zip, string name, string text)
        {
            zip.PutNextEntry(new ZipEntry(name));
            byte[] data = Encoding.ASCII.GetBytes(text);
            zip.Write(data, 0, data.Length);
            zip.CloseEntry();
        }

        [Fact]
        public void ExtractsEntriesAndSkipsOnesOutsideTheTarget()
        {
            string root = Path.Combine(Path.GetTempPath(), "CompressionTests" + Path.GetRandomFileName());
            string target = Path.Combine(root, "out");
            string zipFile = Path.Combine(root, "data.zip");
            Directory.CreateDirectory(root);
            using (ZipOutputStream zip = new ZipOutputStream(File.Create(zipFile)))
            {
                AddEntry(zip, "Monitor/Os100Monitor.xml", "<Os100/>");
                // Resolved from the target folder, this name would land at root/escaped.txt, which
                // is the file the last assertion checks is absent.
                AddEntry(zip, "../escaped.txt", "outside");
            }

            // Only the constructor runs here, so the extraction result is read from ErrorMsg and
            // from the file system.
            Compression compression = new Compression(new FileInfo(zipFile), new DirectoryInfo(target));

            Assert.Equal("", compression.ErrorMsg);
            Assert.Equal("<Os100/>", File.ReadAllText(Path.Combine(target, "Monitor", "Os100Monitor.xml")));
            Assert.False(File.Exists(Path.Combine(root, "escaped.txt")));
            Directory.Delete(root, true);
        }
    }
}
