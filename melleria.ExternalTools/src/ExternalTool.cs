/*
 * Describes one menu-launched program and runs it. Setting ConfigFile reads the Tool element's
 * attributes into the fields and points Path at the file's folder. Assigning MenuItem wires its
 * Click to the start check and StartTool. CheckUnitList shows or hides the item by raising
 * EnabledChanged and VisibleChanged, which a subscriber must apply to the item. StartTool resolves
 * Program under Path, asks PreStart, starts the process through the shell and reports its end or
 * failure to PostStart through PostRun; the four delegate properties are how a host plugs in its
 * own behaviour.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace melleria.ExternalTools
{
    /// <summary>
    /// Raised by the Enabled setter with the menu item, possibly null, as sender; this class never
    /// changes the item's Enabled itself.
    /// </summary>
    public delegate void ExternalToolEnabledChangedEventHandler(object sender, EnabledEventArgs e);

    public delegate void ExternalToolVisibleChangedEventHandler(object sender, VisibleEventArgs e);

    /// <summary>
    /// An installed tool of the Tools menu, read from the Tool element of its Os60_ExternalTool.xml:
    /// &lt;Os60&gt;&lt;Tool Name="" Program="" MenuEntry="" UnitList="All" ActivationRequirement=""
    /// PreCondition="DisConnecting,Disable" PostCondition="ENABLE" Arguments="/COMPORT /UNITID"
    /// Verb="" NeedAdminRight="false" /&gt;&lt;/Os60&gt;. Program is looked for in the folder of
    /// that file. A click on the menu item checks the start condition and calls StartTool.
    /// </summary>
    public class ExternalTool : IExternalTool
    {
        #region Private Memolist
        private string _Name = "";
        private string _Program = "";
        private string _MenuEntry = "";
        private string _ActivationRequirement = "";
        private string _UnitList = "";
        private string _PreCondition = "";
        private string _PostCondition = "";
        private string _Arguments = "";
        private string _Verb = "";
        private bool _NeedAdminRight = false;
        private object _Plugin = null;
        /// <summary>
        /// May stay null; the Enabled and Visible getters then report false, and their setters
        /// still raise events with a null sender.
        /// </summary>
        private ToolStripMenuItem _MenuItem = null;
        private FileInfo _ConfigFile = null;

        /// <summary>
        /// Each of these four delegates is optional; a null one means that step is skipped or its
        /// default is used.
        /// </summary>
        private Func<string, ExternalTool, bool> _PreStart = null;
        private Func<string, ExternalTool, bool> _PostStart = null;
        private Func<ExternalTool, bool> _CheckStartCondition = null;
        private Func<string, string> _GetArgumentString = null;
        #endregion

        #region Property
        /// <summary>
        /// The folder Program is resolved against. With the default empty value, Path.Combine
        /// yields Program alone, so the file is looked for relative to the current directory.
        /// </summary>
        public string Path { get; set; } = "";

        public string ToolType { get; set; } = "";

        /// <summary>
        /// Has no setter; only the Name attribute read by ReadXml fills it.
        /// </summary>
        public virtual string Name
        {
            get { return _Name; }
        }

        public virtual string Program
        {
            get { return _Program; }
            set { _Program = value; }
        }

        public virtual string MenuEntry
        {
            get { return _MenuEntry; }
            set
            {
                // ReadXml writes the field directly, so text read from the file reaches an already
                // assigned menu item only through this setter.
                _MenuEntry = value;
                if (_MenuItem != null)
                {
                    _MenuItem.Text = _MenuEntry;
                }
            }
        }

        public virtual string ActivationRequirement
        {
            get { return _ActivationRequirement; }
            set { _ActivationRequirement = value; }
        }

        /// <summary>
        /// The units the tool is for, separated by commas; "All" stands for any unit.
        /// </summary>
        public virtual string UnitList
        {
            get { return _UnitList; }
            set { _UnitList = value; }
        }

        public virtual string PreCondition
        {
            get { return _PreCondition; }
            set { _PreCondition = value; }
        }

        public virtual string PostCondition
        {
            get { return _PostCondition; }
            set { _PostCondition = value; }
        }

        public virtual string Arguments
        {
            get { return _Arguments; }
            set { _Arguments = value; }
        }

        public virtual string Verb
        {
            get { return _Verb; }
            set { _Verb = value; }
        }

        public virtual bool NeedAdminRight
        {
            get { return _NeedAdminRight; }
            set { _NeedAdminRight = value; }
        }

        public virtual object Plugin
        {
            get { return _Plugin; }
            set { _Plugin = value; }
        }

        public virtual ToolStripMenuItem MenuItem
        {
            get { return _MenuItem; }
            set
            {
                _MenuItem = value;
                if (_MenuItem != null)
                {
                    // Every assignment adds this handler, so a click on the item runs
                    // MenuItem_Click.
                    _MenuItem.Click += new EventHandler(MenuItem_Click);
                }
            }
        }

        public virtual Func<string, ExternalTool, bool> PreStart
        {
            get { return _PreStart; }
            set { _PreStart = value; }
        }

        public virtual Func<string, ExternalTool, bool> PostStart
        {
            get { return _PostStart; }
            set { _PostStart = value; }
        }

        public virtual Func<ExternalTool, bool> CheckStartCondition
        {
            get { return _CheckStartCondition; }
            set { _CheckStartCondition = value; }
        }

        public virtual Func<string, string> GetArgumentString
        {
            get { return _GetArgumentString; }
            set { _GetArgumentString = value; }
        }
        #endregion

        private void MenuItem_Click(object sender, EventArgs e)
        {
            // Without a CheckStartCondition the tool starts at once; the result of StartTool is
            // ignored here.
            if ((_CheckStartCondition == null) || _CheckStartCondition.Invoke(this))
            {
                StartTool();
            }
        }

        /// <summary>
        /// Enables and shows the menu item when the unit is in the UnitList, else disables and
        /// hides it. No unit (empty) matches no list.
        /// </summary>
        public virtual bool CheckUnitList(string Unit)
        {
            bool found = false;
            if (!string.IsNullOrEmpty(Unit))
            {
                // Example: UnitList "Os32, all" and Unit "os40" give entries "OS32" and "ALL", and
                // ALL matches. An empty UnitList splits into one empty entry, which matches
                // nothing.
                foreach (string Entry in _UnitList.Split(','))
                {
                    string Name = Entry.Trim().ToUpper();
                    found |= (Name == "ALL") || (Name == Unit.ToUpper());
                }
            }
            // Both events are raised on every call, even when the result is unchanged.
            Enabled = found;
            Visible = found;
            return found;
        }

        /// <summary>
        /// Builds the arguments with GetArgumentString (without it the Arguments are used as they
        /// are), asks PreStart, and starts Program; runas when NeedAdminRight, else Verb. PostStart
        /// is called through PostRun when the program has ended or could not be started. Returns
        /// false when the program is missing, PreStart refuses or the start fails.
        /// </summary>
        public virtual bool StartTool()
        {
            // The delegate gets the raw Arguments, such as "/COMPORT /UNITID", and returns the
            // command line actually passed.
            string ArgumentString = (_GetArgumentString != null) ? _GetArgumentString.Invoke(_Arguments) : _Arguments;
            FileInfo ProgramInfo = new FileInfo(System.IO.Path.Combine(Path, _Program));
            if (!ProgramInfo.Exists)
            {
                return false;
            }
            // A refusal returns before any process exists, so PostRun is not called in this case.
            if ((_PreStart != null) && !_PreStart.Invoke("Start of " + _Program + " ..", this))
            {
                return false;
            }

            ProcessStartInfo Info = new ProcessStartInfo(ProgramInfo.FullName, ArgumentString);
            // Shell execution is required for Info.Verb to take effect, such as "runas" asking for
            // elevation.
            Info.UseShellExecute = true;
            Info.Verb = _NeedAdminRight ? "runas" : _Verb;
            Info.WorkingDirectory = ProgramInfo.DirectoryName;
            Process Prozess = new Process();
            Prozess.StartInfo = Info;
            Prozess.EnableRaisingEvents = true;
            // With no SynchronizingObject set, Exited is raised on a thread-pool thread, so
            // PostStart may run outside the UI thread.
            Prozess.Exited += (sender, e) => PostRun("End of " + _Program);
            try
            {
                // Start returns false when no new process was started; PostStart is then told at
                // once, and the method still reports success.
                if (!Prozess.Start())
                {
                    PostRun("Start of " + _Program + " with a existing process");
                }
                return true;
            }
            catch (Exception Ex)
            {
                // Start failures, such as a missing association or a cancelled elevation prompt,
                // end here, and PostStart gets the message prefixed with "ERROR: ".
                PostRun("ERROR: " + Ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Returns PostStart's answer, or true when none is set.
        /// </summary>
        public virtual bool PostRun(string Info)
        {
            if (_PostStart != null)
            {
                return _PostStart.Invoke(Info, this);
            }
            return true;
        }

        #region ChangeEvent
        public virtual event ExternalToolEnabledChangedEventHandler EnabledChanged;

        public virtual event ExternalToolVisibleChangedEventHandler VisibleChanged;

        /// <summary>
        /// Setting it raises EnabledChanged with the menu item as sender; the menu item itself is
        /// changed by the subscriber.
        /// </summary>
        public virtual bool Enabled
        {
            // Reads the menu item's current state, not the last value given to the setter, which
            // stores nothing.
            get { return (_MenuItem != null) && _MenuItem.Enabled; }
            set
            {
                if (EnabledChanged != null)
                {
                    EnabledChanged(_MenuItem, new EnabledEventArgs(value));
                }
            }
        }

        public virtual bool Visible
        {
            get { return (_MenuItem != null) && _MenuItem.Visible; }
            set
            {
                if (VisibleChanged != null)
                {
                    VisibleChanged(_MenuItem, new VisibleEventArgs(value));
                }
            }
        }
        #endregion

        #region Methods for reading the XML-configuration
        /// <summary>
        /// Setting it reads the file and sets Path to its folder. A file that cannot be read
        /// leaves ConfigFile empty.
        /// </summary>
        public virtual string ConfigFile
        {
            get { return (_ConfigFile != null) ? _ConfigFile.FullName : ""; }
            set
            {
                // A null or empty value leaves the previous file, Path and fields unchanged.
                if (!string.IsNullOrEmpty(value))
                {
                    try
                    {
                        _ConfigFile = new FileInfo(value);
                        // Path is set even when the file does not exist; the fields then keep
                        // their values.
                        Path = _ConfigFile.DirectoryName;
                        if (_ConfigFile.Exists)
                        {
                            ReadXml();
                        }
                    }
                    catch (Exception)
                    {
                        // Path keeps the folder set above, and attributes already read keep their
                        // values.
                        _ConfigFile = null;
                    }
                }
            }
        }

        protected virtual void ReadXml()
        {
            XmlDocument Doc = new XmlDocument();
            Doc.Load(_ConfigFile.FullName);
            // Only the first direct child of the root named Tool is used. If there is none,
            // ReadXml returns without changing anything.
            ReadXml(GetChildNode(Doc.DocumentElement, "Tool"));
        }

        protected virtual void ReadXml(XmlNode PNode)
        {
            if (PNode == null)
            {
                return;
            }
            // Attributes the switch does not list are ignored, and attributes that are absent keep
            // their previous values.
            foreach (XmlAttribute Attr in PNode.Attributes)
            {
                switch (Attr.Name)
                {
                    case "Name": _Name = Attr.Value; break;
                    case "Program": _Program = Attr.Value; break;
                    case "MenuEntry": _MenuEntry = Attr.Value; break;
                    case "ActivationRequirement": _ActivationRequirement = Attr.Value; break;
                    case "UnitList": _UnitList = Attr.Value; break;
                    case "PreCondition": _PreCondition = Attr.Value; break;
                    case "PostCondition": _PostCondition = Attr.Value; break;
                    case "Arguments": _Arguments = Attr.Value; break;
                    case "Verb": _Verb = Attr.Value; break;
                    // Only "true" in any letter case gives true; values such as "1" or "yes" give
                    // false.
                    case "NeedAdminRight": _NeedAdminRight = Attr.Value.ToUpper().Equals("TRUE"); break;
                }
            }
        }

        protected virtual XmlNode GetChildNode(XmlNode Root, string ChildName)
        {
            // The name is compared exactly, case included, and only direct children are searched;
            // null is returned when none matches.
            foreach (XmlNode Child in Root.ChildNodes)
            {
                if (Child.Name == ChildName)
                {
                    return Child;
                }
            }
            return null;
        }

        protected virtual XmlAttribute GetAttributeNode(XmlNode Root, string Name)
        {
            // Returns the first attribute whose name matches exactly, or null when none does.
            foreach (XmlAttribute Attr in Root.Attributes)
            {
                if (Attr.Name == Name)
                {
                    return Attr;
                }
            }
            return null;
        }
        #endregion
    }
}
