using System;
using System.IO;
using System.Text.RegularExpressions;

namespace melleria.Tools {

    /// <summary>
    /// Reads the command line a caller hands to a helper tool, in the form the main program builds
    /// it: "/PROGRAM=&lt;caller exe&gt; [/RESTART=true] [/LOGGING=true]". The array is the one
    /// Environment.GetCommandLineArgs gives, so its first element, the tool itself, is skipped.
    /// Keys are case-insensitive, a key without a value counts as true, and other keys (such as
    /// /COMPORT, which the main program fills for every tool) are ignored. A part that is no
    /// "/KEY" continues the value before it, so an unquoted caller path that was split at its
    /// blanks is joined again.
    /// </summary>
    public class CmdLineParser {

        // =====================================================================
        #region Attribute
        // -----------------------------
        private static readonly Regex _Option = new Regex(@"^/([A-Za-z]+)(=(.*))?$");

        private string _Program = null;
        private string _Restart = null;
        private string _Logging = null;
        private FileInfo _CallerFileInfo = null;
        private bool _ParsingSuccessfull = false;

        #endregion


        // =====================================================================
        #region Construction
        // ----------------------------------------------------------------------
        public CmdLineParser(string[] args) {
            if (args == null)
                return;

            string key = null;
            bool stray = false;
            for (int i = 1; i < args.Length; i++) {
                Match option = _Option.Match(args[i]);
                if (option.Success) {
                    key = option.Groups[1].Value.ToUpper();
                    SetValue(key, option.Groups[3].Value);
                }
                else if (key != null) {
                    SetValue(key, GetValue(key) + " " + args[i]);
                }
                else {
                    stray = true;
                }
            }

            if (String.IsNullOrEmpty(_Program) == false) {
                try {
                    _CallerFileInfo = new FileInfo(_Program.Trim());
                }
                catch (Exception) {
                    _CallerFileInfo = null;
                }
            }

            _ParsingSuccessfull = (stray == false) && CallerExit;
        }

        #endregion


        // =====================================================================
        #region Properties

        /// <summary>
        /// true when the command line was read without a stray part and names an existing caller.
        /// </summary>
        public bool ParsingSuccessfull {
            get { return _ParsingSuccessfull; }
        }

        /// <summary>
        /// true when /PROGRAM names a file that exists ("the caller exists").
        /// </summary>
        public bool CallerExit {
            get { return _CallerFileInfo != null && _CallerFileInfo.Exists; }
        }

        public bool Restart {
            get { return IsTrue(_Restart); }
        }

        public bool LoggingActive {
            get { return IsTrue(_Logging); }
        }

        public FileInfo CallerFileInfo {
            get { return _CallerFileInfo; }
        }

        public DirectoryInfo CallerDirectoryInfo {
            get { return _CallerFileInfo == null ? null : _CallerFileInfo.Directory; }
        }

        /// <summary>
        /// The caller's part of the command line, quoted, to hand on when the tool starts itself
        /// again.
        /// </summary>
        public string CallerString {
            get {
                if (_CallerFileInfo == null)
                    return "";
                string result = "/PROGRAM=\"" + _CallerFileInfo.FullName + "\"";
                if (Restart)
                    result += " /RESTART=true";
                if (LoggingActive)
                    result += " /LOGGING=true";
                return result;
            }
        }

        #endregion


        // =====================================================================
        #region Private Methods

        private void SetValue(string key, string value) {
            switch (key) {
                case "PROGRAM":
                    _Program = value;
                    break;
                case "RESTART":
                    _Restart = value;
                    break;
                case "LOGGING":
                    _Logging = value;
                    break;
            }
        }

        private string GetValue(string key) {
            switch (key) {
                case "PROGRAM":
                    return _Program;
                case "RESTART":
                    return _Restart;
                case "LOGGING":
                    return _Logging;
            }
            return "";
        }

        private static bool IsTrue(string value) {
            if (value == null)
                return false;
            return value.Trim().Length == 0 || value.Trim().Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        #endregion
    }
}
