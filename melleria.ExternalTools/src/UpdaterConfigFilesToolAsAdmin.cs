/*
 * Wraps an external updater executable as a menu-driven tool. Assigning MenuItem sets up the menu
 * entry and hooks its Click, and a click runs the CheckStartCondition, GetArgumentString and
 * PreStart hooks in that order before checking that the program exists. The launch itself happens
 * in StartTool, which starts the program from Path with the shell's "runas" verb so Windows asks
 * for elevation, records the outcome in RunInformation and then asks the host application to exit.
 * Settings come from defaults, from another tool copied in the constructor, or from the Tool
 * element of an XML file assigned to ConfigFile. Enabled and Visible changes are announced through
 * events that keep one subscriber each, not applied to the menu item directly.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using System.Diagnostics;
namespace melleria.ExternalTools {
    public class UpdaterConfigFilesToolAsAdmin : ExternalTool {
        /// <summary>
        /// File name of the executable, resolved relative to Path; a Program attribute in the
        /// loaded Tool element overrides it.
        /// </summary>
        private string _Program = "OsUpdateTool.exe";
        private string _MenuEntry = "Update Tool For ALL Configurations";
        private string _ActivationRequirement = "";
        /// <summary>
        /// Stored for callers only; CheckUnitList does not consult it.
        /// </summary>
        private string _UnitList = "All";
        /// <summary>
        /// Default value; loading a Tool element without a PreCondition attribute clears this to
        /// empty.
        /// </summary>
        private string _PreCondition = "DisConnecting,Disable,ShutDown";
        private string _PostCondition = "ENABLE";
        private string _Arguments = "";
        /// <summary>
        /// Stored and copied but not read by StartTool, which always launches with "runas";
        /// NeedAdminRight below is likewise not consulted on the launch path.
        /// </summary>
        private string _Verb = "";
        private bool _NeedAdminRight = false;
        private object _Plugin = null;
        /// <summary>
        /// Status text of the last StartTool call: empty before a launch, a start message on
        /// success, or an ERROR line with exception type, message and source.
        /// </summary>
        private string _RunInformation = "";
        private ToolStripMenuItem _MenuItem = null;
        #region PreStart
        /// <summary>
        /// Optional hooks supplied by the host; each On... wrapper treats a null hook as success
        /// (true) or, for arguments, passes the text through unchanged.
        /// </summary>
        private Func<string, ExternalTool, bool> _PreStart = null;
        private Func<string, ExternalTool, bool> _PostStart = null;
        private Func<ExternalTool, bool> _CheckStartCondition = null;
        private Func<String, string> _GetArgumentString = null;
        #endregion PreStart
        #region Events
        /// <summary>
        /// Backing delegates for the events; the custom add accessors keep at most one handler in
        /// each.
        /// </summary>
        private event ExternalToolEnabledChangedEventHandler _EnabledChanged = null;
        private event ExternalToolVisibleChangedEventHandler _VisibleChanged = null;
        #endregion Events
        #region _xmlDoc
        /// <summary>
        /// Reused by every ReadXml call; Load replaces its previous content.
        /// </summary>
        private XmlDocument _xmlDoc = new XmlDocument();
        #endregion _xmlDoc
        #region _ConfigFile
        /// <summary>
        /// Null until ConfigFile is set to a usable path, and reset to null if creating it or
        /// reading the XML throws.
        /// </summary>
        private FileInfo _ConfigFile = null;
        #endregion _ConfigFile
        #region public_members
        public override string Name {
            get {
                return "UpdaterConfigFilesToolAsAdmin";
            }
        }
        public override string Program {
            get {
                return _Program;
            }
            set {
                _Program = value;
            }
        }
        public override string MenuEntry {
            get {
                return _MenuEntry;
            }
            // MenuItem must already be assigned, because the new text is written straight onto it.
            set {
                _MenuEntry = value;
                _MenuItem.Text = _MenuEntry;
            }
        }
        public override string ActivationRequirement {
            get {
                return _ActivationRequirement;
            }
            set {
                _ActivationRequirement = value;
            }
        }
        public override string UnitList {
            get {
                return _UnitList;
            }
            set {
                _UnitList = value;
            }
        }
        public override string PreCondition {
            get {
                return _PreCondition;
            }
            set {
                _PreCondition = value;
            }
        }
        public override string PostCondition {
            get {
                return _PostCondition;
            }
            set {
                _PostCondition = value;
            }
        }
        public override string Arguments {
            get {
                return _Arguments;
            }
            set {
                _Arguments = value;
            }
        }
        public override string Verb {
            get {
                return _Verb;
            }
            set {
                _Verb = value;
            }
        }
        public override bool NeedAdminRight {
            get {
                return _NeedAdminRight;
            }
            set {
                _NeedAdminRight = value;
            }
        }
        public override object Plugin {
            get {
                return _Plugin;
            }
            set {
                _Plugin = value;
            }
        }
        public string RunInformation {
            get { return _RunInformation; }
        }
        #endregion public_members
        public UpdaterConfigFilesToolAsAdmin() : base() {}
        /// <summary>
        /// Copies launch settings and hooks from Source; Source.MenuItem must be non-null because
        /// its Text becomes the menu entry. UnitList, ActivationRequirement, NeedAdminRight, event
        /// handlers and the menu item itself are not copied, so MenuItem has to be assigned
        /// afterwards.
        /// </summary>
        public UpdaterConfigFilesToolAsAdmin(IExternalTool Source) : base() {
            if (Source != null) {
                _Program = Source.Program;
                this.Path = Source.Path;
                this.ToolType = Source.ToolType;
                _Arguments = Source.Arguments;
                _Verb = Source.Verb;
                _MenuEntry = Source.MenuItem.Text;
                _Plugin = Source.Plugin;
                _PreCondition = Source.PreCondition;
                _PostCondition = Source.PostCondition;
                _PreStart = Source.PreStart;
                _PostStart = Source.PostStart;
                _CheckStartCondition = Source.CheckStartCondition;
                _GetArgumentString = Source.GetArgumentString;
            }
        }
        /// <summary>
        /// Finalizer: detaches the Click handler and disposes the menu item, then drops the
        /// callbacks.
        /// </summary>
        ~UpdaterConfigFilesToolAsAdmin() {
            if (_MenuItem != null) {
                _MenuItem.Click -= new System.EventHandler(this.MenuItem_Click);
                _MenuItem.Dispose();
            }
            _GetArgumentString = null;
            _PreStart = null;
            _PostStart = null;
        }
        #region public_function_section
        public override ToolStripMenuItem MenuItem {
            get {
                return _MenuItem;
            }
            set {
                // Assigning applies text, tooltip, visibility and enabled state at once and
                // subscribes Click; each assignment adds another Click subscription.
                _MenuItem = value;
                InitMenu();
            }
        }
        private void InitMenu() {
            if (_MenuItem != null) {
                _MenuItem.Visible = true;
                _MenuItem.Enabled = true;
                _MenuItem.Text = _MenuEntry;
                _MenuItem.AutoToolTip = true;
                _MenuItem.ToolTipText = "Click for updating of the ALL configuration files (Administrator right necessary).";
                _MenuItem.CheckOnClick = false;
                _MenuItem.Click += new System.EventHandler(MenuItem_Click);
            }
        }
        /// <summary>
        /// A false from CheckStartCondition stops the click here; otherwise the arguments are built
        /// and Execute runs, and its result is not used.
        /// </summary>
        private void MenuItem_Click(object sender, System.EventArgs e) {
            if (!OnCheckStartCondition()) return;
            String ArgumentString = OnGetArgumentString(_Arguments);
            Execute(ArgumentString);
        }
        /// <summary>
        /// Ignores Unit: it raises EnabledChanged and VisibleChanged with true, using the menu item
        /// as sender, and returns true.
        /// </summary>
        public override bool CheckUnitList(string Unit) {
            OnEnabledChanged(_MenuItem, new EnabledEventArgs(true));
            OnVisibleChanged(_MenuItem, new VisibleEventArgs(true));
            return true;
        }
        public override Func<string, ExternalTool, bool> PreStart {
            get {
                return _PreStart;
            }
            set {
                _PreStart = value;
            }
        }
        private bool OnPreStartCondition(string Info) {
            if (_PreStart != null) return _PreStart(Info, this);
            else return true;
        }
        public override Func<string, ExternalTool, bool> PostStart {
            get {
                return _PostStart;
            }
            set {
                _PostStart = value;
            }
        }
        /// <summary>
        /// Called only from PostRun, which passes the host's info text through.
        /// </summary>
        private bool OnPostStartCondition(string Info) {
            if (_PostStart != null) return _PostStart(Info, this);
            else return true;
        }
        public override Func<ExternalTool, bool> CheckStartCondition {
            get {
                return _CheckStartCondition;
            }
            set {
                _CheckStartCondition = value;
            }
        }
        private bool OnCheckStartCondition() {
            if (_CheckStartCondition != null) return _CheckStartCondition(this);
            else return true;
        }
        public override Func<string, string> GetArgumentString {
            get {
                return _GetArgumentString;
            }
            set {
                _GetArgumentString = value;
            }
        }
        private string OnGetArgumentString(string Arguments) {
            // Without a GetArgumentString callback the configured Arguments are used as they are.
            if (_GetArgumentString != null) return _GetArgumentString(Arguments);
            else return Arguments;
        }
        /// <summary>
        /// Returns true only when Path\Program exists and PreStart agrees; e.g. Path "D:\Apps"
        /// gives "D:\Apps\OsUpdateTool.exe". No process is started here; launching happens in
        /// StartTool.
        /// </summary>
        private bool Execute(string ArgumentString) {
            string tpath = this.Path + @"\" + _Program;
            System.IO.FileInfo fi = new System.IO.FileInfo(tpath);
            if (!fi.Exists) return false;
            // PreStart is asked only after the file check, so a missing program never reaches the
            // hook.
            if (!OnPreStartCondition("Start of " + _Program + " ..")) return false;
            return true;
        }
        /// <summary>
        /// Builds the arguments through the GetArgumentString hook and launches; unlike the menu
        /// click, it does not run CheckStartCondition or PreStart.
        /// </summary>
        public override bool StartTool() {
            String ArgumentString = OnGetArgumentString(_Arguments);
            return StartTool(ArgumentString);
        }
        /// <summary>
        /// Returns false without touching RunInformation when the program is missing. Otherwise it
        /// returns true after the launch, or false with an ERROR text if any step throws.
        /// </summary>
        private bool StartTool(string ArgumentString) {
            try {
                System.IO.FileInfo FileInfo = new System.IO.FileInfo(System.Windows.Forms.Application.ExecutablePath);
                System.IO.DirectoryInfo CurrentMainDirectory = FileInfo.Directory;
                System.IO.DirectoryInfo TargetMainDirectory = new System.IO.DirectoryInfo(this.Path);

                // With Program empty, as after loading a Tool element that lacks it, Combine
                // yields the directory itself, which FileInfo.Exists reports as false.
                String TargetExeFullName = System.IO.Path.Combine(TargetMainDirectory.FullName, _Program);
                System.IO.FileInfo FileToCall = new System.IO.FileInfo(TargetExeFullName);
                if (!FileToCall.Exists) return false;

                _RunInformation = "";

                ProcessStartInfo LaunchInfo = new ProcessStartInfo();
                LaunchInfo.Arguments = ArgumentString;
                // UseShellExecute must be true for the "runas" verb to take effect; Windows then
                // shows the elevation prompt, and declining it makes Start throw, which the catch
                // below records.
                LaunchInfo.UseShellExecute = true;
                LaunchInfo.Verb = "runas";
                LaunchInfo.WindowStyle = ProcessWindowStyle.Normal;
                LaunchInfo.WorkingDirectory = TargetMainDirectory.FullName;
                LaunchInfo.FileName = TargetExeFullName;

                Process updProcess = new Process();
                updProcess.StartInfo = LaunchInfo;

                // Start returns false when no new process resource was started, for example when
                // the shell hands the file to an already running process.
                if (updProcess.Start()) {
                    _RunInformation = "Update starting with a new process ..";
                } else {
                    _RunInformation = "Update starting with a existing process ..";
                }

                // The host application is asked to exit after either outcome, so a true result
                // also means shutdown has been requested.
                System.Windows.Forms.Application.Exit();
                return true;
            } catch (Exception ex) {
                String t = ex.GetType().Name;
                String m = ex.Message;
                String ss = ex.Source;

                // Example: a declined elevation yields text of the form "ERROR: msgtype =
                // Win32Exception;msg = ...;source = ...;".
                _RunInformation = "ERROR: ";
                _RunInformation = _RunInformation + "msgtype = " + t +  ";";
                _RunInformation = _RunInformation + "msg = " + ex.Message + ";";
                _RunInformation = _RunInformation + "source = " + ex.Source + ";";
                return false;
            }
        }
        /// <summary>
        /// Copies Source to TargetFullName and returns the new file. It returns null when Source is
        /// missing or the copy throws, for example when the target exists and Overwrite is false.
        /// </summary>
        private System.IO.FileInfo CopyFile(System.IO.FileInfo Source, string TargetFullName, bool Overwrite) {
            if (!Source.Exists) return null;
            try {
                return Source.CopyTo(TargetFullName, Overwrite);
            } catch  {
                return null;
            }
        }
        /// <summary>
        /// Reports the PostStart hook's verdict, or true when none is set.
        /// </summary>
        public override bool PostRun(string Info) {
            return OnPostStartCondition(Info);
        }
        //Events
        private void OnEnabledChanged(object sender, EnabledEventArgs e) {
            if (_EnabledChanged != null) _EnabledChanged(sender, e);
        }
        public override event ExternalToolEnabledChangedEventHandler EnabledChanged {
            add {
                // Only the first subscriber is kept; later add calls are ignored until that one is
                // removed.
                if (_EnabledChanged == null) _EnabledChanged += value;
            }
            remove {
                if (_EnabledChanged != null) _EnabledChanged -= value;
            }
        }
        public override bool Enabled {
            get {
                if (_MenuItem != null) return _MenuItem.Enabled;
                else return false;
            }
            // The setter does not change the menu item; it only raises EnabledChanged with the
            // requested value. The getter reads the menu item, so the two can differ until a
            // handler applies the change.
            set {
                OnEnabledChanged(_MenuItem, new EnabledEventArgs(value));
            }
        }
        private void OnVisibleChanged(object sender, VisibleEventArgs e) {
            if (_VisibleChanged != null) _VisibleChanged(sender, e);
        }
        public override event ExternalToolVisibleChangedEventHandler VisibleChanged {
            add {
                if (_VisibleChanged == null) _VisibleChanged += value;
            }
            remove {
                if (_VisibleChanged != null) _VisibleChanged -= value;
            }
        }
        public override bool Visible {
            get {
                if (_MenuItem != null) return _MenuItem.Visible;
                else return false;
            }
            // Same pattern as Enabled: raises VisibleChanged and leaves the menu item to the
            // handler.
            set {
                OnVisibleChanged(_MenuItem, new VisibleEventArgs(value));
            }
        }
        public override string ConfigFile {
            get {
                if (_ConfigFile != null) return _ConfigFile.FullName;
                else return "";
            }
            // Null or empty values are ignored and the previous file is kept. A path to a missing
            // file is stored without loading, so the getter still returns it; an invalid path or
            // unreadable XML resets the field to null.
            set {
                if (!String.IsNullOrEmpty(value)) {
                    if (value.Length > 0) {
                        try {
                            _ConfigFile = new System.IO.FileInfo(value);
                            if (_ConfigFile.Exists) {
                                ReadXml();
                            }
                        } catch (Exception) {
                            _ConfigFile = null;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Loads the whole file, then passes the first direct child of the root named exactly
        /// "Tool" to ReadXml(XmlNode); without such a child nothing changes.
        /// </summary>
        protected override void ReadXml() {
            _xmlDoc.Load(_ConfigFile.FullName);
            XmlNode Node = _xmlDoc.DocumentElement;
            XmlNode Tools = GetChildNode(Node, "Tool");
            ReadXml(Tools);
        }
        protected override void ReadXml(XmlNode PNode) {
            if (PNode != null) {
                // Clear runs before the attributes are read, so every field not named in the Tool
                // element ends up empty rather than keeping its default. Path, MenuEntry,
                // PostCondition and UnitList keep their values, as Clear leaves them.
                Clear();
                // Attribute names match case-sensitively and other attributes are ignored; e.g.
                // <Tool Program="Upd.exe"/> leaves Program "Upd.exe" with Arguments and
                // PreCondition empty.
                foreach (XmlAttribute attr in PNode.Attributes) {
                    switch (attr.Name) {
                        case "Arguments":
                            _Arguments = attr.Value;
                            break;
                        case "PreCondition":
                            _PreCondition = attr.Value;
                            break;
                        case "Program":
                            _Program = attr.Value;
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Linear search over direct children only, returning the first exact-name match or null.
        /// </summary>
        protected override XmlNode GetChildNode(XmlNode Root, string ChildName) {
            foreach (XmlNode Node in Root.ChildNodes) {
                if (Node.Name == ChildName) {
                    return Node;
                }
            }
            return null;
        }
        /// <summary>
        /// Same search over the attributes of Root.
        /// </summary>
        protected override XmlAttribute GetAttributeNode(XmlNode Root, string Name) {
            foreach (XmlAttribute Node in Root.Attributes) {
                if (Node.Name == Name) {
                    return Node;
                }
            }
            return null;
        }
        /// <summary>
        /// Also resets ActivationRequirement, which ReadXml never sets again.
        /// </summary>
        private void Clear() {
            _ActivationRequirement = "";
            _Arguments = ""; _PreCondition = ""; _Program = "";
        }
        #endregion
    }
}
