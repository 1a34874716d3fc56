/*
 * Unpacks a zip archive into a target folder with SharpZipLib as soon as an object is built with
 * an archive and a folder. The constructor stores the logging callback, and Init records the file
 * name, source folder and target. UnZipFiles then walks the archive entry by entry. It skips
 * directory entries and entries that would land outside the target, creates subfolders and copies
 * each entry's bytes. Errors during unpacking are logged and shown in a message box rather than
 * thrown.
 */
using System;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using System.IO;

namespace melleria.Tools {
    public class Compression {
        /// <summary>
        /// Static, so it is shared by all instances. Each call of the constructor with arguments
        /// replaces it, and passing no callback switches logging off for every instance.
        /// </summary>
        private static Func<string, bool> Logging = null;

        private string _FileName = "";
        private string _Path = "";
        private string _ExtractPath = "";
        private string _ErrorMsg = "";

        /// <summary>
        /// Does nothing; all properties stay empty.
        /// </summary>
        public Compression() { }

        public Compression(
            FileInfo ZipSource,
            DirectoryInfo TargetDir,
            Func<string, bool> logging = null) {

            // Set before Init, so Init's log lines already go through the new callback.
            Logging = logging;

            Init(ZipSource, TargetDir);
        }


        #region properties --------------------------------------------------------
        public string FileName {
            get { return _FileName; }
        }

        public string Path {
            get { return _Path; }
        }

        public string ExtractPath {
            get { return _ExtractPath; }
        }

        public string ErrorMsg {
            get { return _ErrorMsg; }
        }

        #endregion

        #region public methods ----------------------------------------------------

        /// <summary>
        /// Verwende aktuell die SharedZipLib
        /// </summary>
        private void Init(
            FileInfo ZipSource,
            DirectoryInfo TargetDir) {

            // A null argument leaves every property empty and unpacks nothing.
            if(ZipSource==null) {
                return;
            }

            if (TargetDir==null) {
                return;
            }

            OnLogging("Compression.Init()");
            _FileName = ZipSource.Name;
            OnLogging("--> source : " + _FileName);

            _Path = ZipSource.DirectoryName;

            _ExtractPath = TargetDir.FullName;
            OnLogging("--> target : " + _ExtractPath);

            // UnZipFiles handles its own failures, so ErrorMsg is set only by an exception that
            // leaves it, such as one thrown by the logging callback.
            try {
                UnZipFiles(ZipSource.FullName, TargetDir.FullName);
            }
            catch (Exception err) {
                _ErrorMsg = err.Message;
            }
        }
        #endregion public methods

        #region private methods-----------------------------------------------------
        private static void UnZipFiles(
            String FullSourceFileName,
            String TargetFolder) {
            try {
                ZipInputStream s = new ZipInputStream(File.OpenRead(FullSourceFileName));
                ZipEntry theEntry = null;

                // Created before the first entry, so entries at the top level have a folder to
                // land in.
                if (!Directory.Exists(TargetFolder)) {
                    Directory.CreateDirectory(TargetFolder);
                }

                // uebergibt theEntry den ersten eintrag vom stream
                while ((theEntry = s.GetNextEntry()) != null) {
                    // Directory entries have no file name after the last separator and are
                    // skipped. Their folders come from MakeDirectory when a file inside them is
                    // written.
                    String fileName = System.IO.Path.GetFileName(theEntry.Name);

                    // wenn es einen dateinamen gibt, dann wird dies hier per 'combine' richtig zusammengefuehrt
                    if (fileName != String.Empty) {
                        // Anlegen und kombinieren
                        String fullPath = System.IO.Path.Combine(TargetFolder, theEntry.Name);
                        // Removes a space that follows a backslash, so "T\ sub\a.txt" becomes
                        // "T\sub\a.txt".
                        fullPath = fullPath.Replace("\\ ", "\\");
                        // An entry named "..\a.txt" under "C:\out" resolves to "C:\a.txt" and is
                        // skipped with a log line.
                        if (!IsInsideFolder(TargetFolder, fullPath)) {
                            OnLogging(
                                "Compression.UnZipFiles() - entry outside target skipped : " + theEntry.Name);
                            continue;
                        }
                        // A failure here is logged; WriteStream then fails on File.Create and
                        // reports that in a message box.
                        MakeDirectory(fullPath);
                        // Must run before the next GetNextEntry, because that call moves the
                        // stream on to the following entry.
                        WriteStream(s, fullPath);
                    }
                }

                // stream schliessen
                s.Close();
            }
            catch (Exception ex) {
                OnLogging(
                    "Compression.UnZipFiles() - cound not unpack " + FullSourceFileName);
                OnLogging(
                    "Compression.UnZipFiles() -    reason  : " + ex.Message);

                // The same details also go to a message box, which blocks until the user closes
                // it.
                string Str = "";
                Str = "Type = " + ex.GetType().Name + "\n";
                Str += "Source = " + ex.Source + "\n";
                Str += "Message  = " + ex.Message + "\n";
                Str += "StackTrace  = " + ex.StackTrace + "\n";
                MessageBox.Show(Str, "Error", MessageBoxButtons.OK);
             }
        }

        // =============================================================================
        private static void WriteStream(ZipInputStream zipstream, String fullPath) {

            try {
                FileStream fileWritingStream = File.Create(fullPath);
                int writingBlockSize = 2048;
                byte[] writingData = new byte[2048];

                while (true) {
                    // Read returns 0 at the end of the current entry, not of the whole archive,
                    // and that ends the loop.
                    writingBlockSize = zipstream.Read(writingData, 0, writingData.Length);
                    if (writingBlockSize > 0) {
                        // +++ Die Dateien aus der ZIP schreiben +++
                        fileWritingStream.Write(writingData, 0, writingBlockSize);
                    }
                    else {
                        break;
                    }
                } // end While
                fileWritingStream.Close();
            }
            catch (Exception ex) {
                string Str = "";
                Str = "Type = " + ex.GetType().Name + "\n";
                Str += "Source = " + ex.Source + "\n";
                Str += "Message  = " + ex.Message + "\n";
                Str += "StackTrace  = " + ex.StackTrace + "\n";
                // The error is reported per entry, and unpacking goes on with the next entry.
                MessageBox.Show(Str, "Error", MessageBoxButtons.OK);
            }
        }


        // =============================================================================
        private static bool MakeDirectory(String fullPath) {
            String dirName = "";

            try {
                dirName = System.IO.Path.GetDirectoryName(fullPath);
                // Creates every missing level; "C:\out\a\b\f.txt" creates both "C:\out\a" and
                // "C:\out\a\b".
                if (!Directory.Exists(dirName)) Directory.CreateDirectory(dirName);
                return true;
            }
            catch (Exception ex) {
                OnLogging(
                    "Compression.MakeDirectory() - could generated the directory  " + dirName);
                OnLogging(
                    "Compression.MakeDirectory() - reason  : " + ex.Message);
                return false;
            }
        }

        private static bool IsInsideFolder(String folder, String fullPath) {
            String baseDir = System.IO.Path.GetFullPath(folder);
            // The trailing separator keeps a sibling such as "C:\output" from counting as inside
            // "C:\out".
            if (!baseDir.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString())) {
                baseDir += System.IO.Path.DirectorySeparatorChar;
            }
            // Both paths are made absolute, so ".." parts are resolved before the prefix test;
            // letter case is ignored.
            return System.IO.Path.GetFullPath(fullPath).StartsWith(baseDir, StringComparison.OrdinalIgnoreCase);
        }

        private static bool OnLogging(string text) {
            if (Logging == null) {
                // Without a callback, logging counts as success.
                return true;
            }

            return Logging(text);
        }

        #endregion private methods
    }
}
