/*
 * Shows the error state of a monitor plugin as two tree views with grey, green and red icons. At
 * construction it creates an Os32MonitorDS230ErrorPlugin, loads the plugin from an XML file in the
 * user's Documents folder if that file exists, and puts the control into the Idle state with its
 * tool strip items hidden. SetupFamilyName must run before anything is drawn: it builds the trees
 * from error groups 0 and 1 and subscribes Update to their ValueChanged events, which then recolor
 * nodes. The menu item and button only raise NewMonitorStarting; the host switches the monitor on
 * and off through Starting and Stopping.
 */
#region

using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

#endregion

namespace melleria.Os32PlugIns.Monitor
{
    /// <summary>
    ///     <para>The user interface of the Mini-PlugIn. </para>
    /// </summary>
    public partial class Os32MonitorDS230ErrorInterface : UserControl
    {
        #region Data Objects

        /// <summary>
        /// Only the file name; GetOs100MonitorFile joins it to the directory under the user's
        /// Documents folder.
        /// </summary>
        private const string                    _Os100MonitorFileName = "Os100Monitor.xml";
        /// <summary>
        /// Stays Down only until InitData sets Idle. Starting runs only from Idle, and Stopping
        /// runs only from a state other than Idle or Stop.
        /// </summary>
        private       MonitorState              _State                = MonitorState.Down;
        /// <summary>
        /// Created when the field is initialized, before InitData runs; InitData then gives it this
        /// control as its Interface.
        /// </summary>
        private       Os32MonitorDS230ErrorPlugin     _PlugIn               = new Os32MonitorDS230ErrorPlugin();
        /// <summary>
        /// Both roots stay null until SetupFamilyName builds the trees, and every
        /// UpdatetreeViewError method returns at once while its root is null.
        /// </summary>
        private       TreeNode                  _Root1                = null;
        private       TreeNode                  _Root2                = null;
        /// <summary>
        /// These three are filled by GetOs100MonitorFile and keep their last values even when the
        /// file is missing.
        /// </summary>
        private       DirectoryInfo             _os100Directory       = null;
        private       DirectoryInfo             _os100MonitorDirectory= null;
        private       FileInfo                  _Os100MonitorFile     = null;
        /// <summary>
        /// Backing field for IsAvailable; it is only written through that property's setter.
        /// </summary>
        private       bool                      _IsAvailable          = false;

        #endregion
        #region Constructor

        /// <summary>
        /// initializes new instance
        /// </summary>
        public Os32MonitorDS230ErrorInterface()
        {
            // With no name given, the control is named after its runtime type.
            InitData(this.GetType().Name);
        }

        /// <summary>
        /// initializes new instance
        /// </summary>
        /// <param name="Name">name of plugin</param>
        public Os32MonitorDS230ErrorInterface(string Name)
        {
            InitData(Name);
        }

        #endregion
        #region Public Methodes

        /// <summary>
        /// initializes all datas
        /// </summary>
        /// <param name="Name">name of plugin</param>
        private void InitData(string Name)
        {
            // initialize components
            InitializeComponent();
                                       

            // init plugin
            _PlugIn.Interface = this;
            // The plugin is loaded only when the file exists; a failed Load leaves the control
            // running without loaded settings.
            if (GetOs100MonitorFile())
            {
                if (_PlugIn.Load(_Os100MonitorFile))
                {
                }
            }

            // Name is set after the plugin has loaded and is later passed to NewMonitorStarting
            // listeners.
            this.Name = Name;   
            // The IsAvailable setter hides all tool strip items and already sets _PlugIn.IsActive
            // to false and _State to Idle, so the next two lines repeat that result.
            IsAvailable = false;
            _PlugIn.IsActive = false;            
            _State = MonitorState.Idle;
            
            // tool strip menu
            toolStripMenuDS230Error.Tag = "DS230";
            // Disabled at start; Update(Unit, Firmware) enables the menu item once a non-empty
            // unit name arrives.
            toolStripMenuDS230Error.Enabled = false;

            // The button starts disabled as well and is enabled again by Stopping or by setting
            // IsAvailable to true.
            toolStripButtonDs230Error.Tag = "DS230";
            toolStripButtonDs230Error.Enabled = false;

            toolStripSeparator1.Tag = "DS230";
            toolStripSeparator2.Tag = "DS230";
        }

        /// <summary>
        /// Rebuilds one tree from an error group. It clears the target, adds a green root keyed and
        /// labelled by the group name with the group in Tag, and subscribes Update to the group's
        /// ValueChanged event. It then adds one green child for each entry that passes the show
        /// filter and returns the root, which the caller keeps in _Root1 or _Root2.
        /// </summary>
        private TreeNode InitTreeView(ErrorEntries Errorlist, TreeView Target)
        {
            Target.Nodes.Clear();
            // The root's text must equal the group name, because UpdatetreeViewError1 and
            // UpdatetreeViewError2 compare Entries.Name with it.
            TreeNode RootNode = Target.Nodes.Add(Errorlist.Name, Errorlist.Name);
            RootNode.SelectedImageKey = "gruen";
            RootNode.ImageKey = "gruen";
            RootNode.Tag = Errorlist;
            Errorlist.ValueChanged += this.Update;

            // Children appear in the order the Entries collection lists its values.
            foreach (ErrorEntry DataEntry in Errorlist.Entries.Values)
            {
                bool DataEntryShow = false;
                // With ShowAll every entry is shown. Otherwise an entry is shown only when
                // ShowEntry is Always or ErrorOnly, and any other value leaves it out.
                if (Errorlist.ShowAll)
                    DataEntryShow = true;
                else
                {
                    switch (DataEntry.ShowEntry)
                    {
                        case eErrorEntryShow.Always:
                            DataEntryShow = true;
                            break;
                        case eErrorEntryShow.ErrorOnly:
                            DataEntryShow = true;
                            break;
                    }
                }
                if (DataEntryShow)
                {
                    // Only shown entries get the handler, so changes to hidden entries never reach
                    // this control.
                    DataEntry.ValueChanged += this.Update;
                    // Nodes are keyed by entry name, and the per-entry update methods find them
                    // with ContainsKey and the key indexer. If two entries share a name, the
                    // indexer returns the first matching node.
                    TreeNode EntryNode = RootNode.Nodes.Add(DataEntry.Name, DataEntry.Name);
                    EntryNode.SelectedImageKey = "gruen";
                    EntryNode.ImageKey = "gruen";
                    // A new node starts green, so its tooltip starts with the entry's OffText.
                    EntryNode.ToolTipText = DataEntry.OffText;
                    EntryNode.Tag = DataEntry;
                }
            }
            // Expands the whole tree so that every entry is visible without a click.
            Target.ExpandAll();
            return RootNode;
        }

        /// <summary>
        /// text of the head line
        /// </summary>
        public string HeadLineText
        {
            get
            {
                // Reads and writes pass straight through to the top headLine control.
                return headLine.HeadLineText;
            }
            set
            {
                headLine.HeadLineText = value;
            }
        }

        /// <summary>
        /// starting Monitor
        /// </summary>
        /// <returns>true if it starting</returns>
        public bool Starting()
        {
            // if monitor is in use no start possible  
            if(_State != MonitorState.Idle)
                return false;

            // starting monitor
            _State = MonitorState.Start;
            // The state moves through Start to Run within this one call, so no caller can see
            // Start.
            _PlugIn.IsActive = true;

            // only one monitor could be active
            toolStripMenuDS230Error.Checked = true;
            // The button is disabled while the monitor runs and enabled again by Stopping.
            toolStripButtonDs230Error.Enabled = false;

            // started
            _State = MonitorState.Run;
            // Must run after Checked changes, because UpdateMenu picks the tooltips from the
            // Checked and Enabled flags.
            UpdateMenu();

            // ok
            return true;
        }

        /// <summary>
        /// stopping Monitor
        /// </summary>
        /// <returns>true if it stopping</returns>
        public bool Stopping()
        {
            // stopping only if it is not stop
            if(_State == MonitorState.Idle)
                return false;

            // if in process
            if(_State == MonitorState.Stop)
                return false;

            // now stopping
            _State = MonitorState.Stop;

            // stopping monitor
            toolStripMenuDS230Error.Checked = false;
            // Unchecking the item and enabling the button undo what Starting set.
            toolStripButtonDs230Error.Enabled = true;
            _PlugIn.IsActive = false;

            // stopped
            _State = MonitorState.Idle;
            // With Checked now false and the menu item enabled, UpdateMenu restores the "Click for
            // selection" tooltips.
            UpdateMenu();

            // ok
            return true;
        }

        /// <summary>
        /// settings Family name in monitor items
        /// </summary>
        /// <param name="FamilyName"></param>
        public void SetupFamilyName(string FamilyName)
        {
            // Called from other threads, so the call is re-run on the control's UI thread through
            // Invoke.
            if(this.InvokeRequired)
            {
                this.Invoke(new Action<string>(SetupFamilyName), new object[] { FamilyName });
            }
            else
            {
                // Trees are built only when the plugin's current family object is an
                // OsMonitorUnitSafety; otherwise nothing changes and any earlier trees stay.
                if(_PlugIn.Os100MonitorFamily.Current is OsMonitorUnitSafety FamilyMonitor)
                {
                    foreach(ErrorEntries DataEntries in FamilyMonitor.MonitorError.ErrorList.Entries.Values)
                    {
                        // Groups are placed by Index: index 0 goes to the left pane and index 1 to
                        // the right one, each with its header set to the group name. Groups with
                        // any other index are skipped.
                        switch(DataEntries.Index)
                        {
                            case 0:
                                headLineError1.HeadLineText = DataEntries.Name;
                                _Root1 = InitTreeView(DataEntries, treeViewError1);
                                break;
                            case 1:
                                headLineError2.HeadLineText = DataEntries.Name; 
                                _Root2 = InitTreeView(DataEntries, treeViewError2);
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the active state
        /// </summary>
        /// <param name="Value">True = Monitor active, false = Monitor inactive</param>
        public void SetActive(bool Value)
        {
            // Activation is only passed on while the menu item is checked; an unchecked monitor is
            // always made inactive, whatever Value is.
            if (toolStripMenuDS230Error.Checked)
            {
                _PlugIn.IsActive = Value;
            }
            else
            {
                _PlugIn.IsActive = false;
            }
        }

        /// <summary>
        /// test if monitor is select
        /// any select select other monitor will deselect 
        /// it is only possible one monitor at the same time
        /// </summary>
        public bool IsSelect
        {
            // Selection is the checked state of the menu item.
            get
            {
                return toolStripMenuDS230Error.Checked;
            }
            // Checking the item enables its drop-down items and clearing it disables them. Only a
            // deselect changes the plugin, by making it inactive through SetActive(false); a
            // select does not activate it.
            set
            {
                // check menu
                toolStripMenuDS230Error.Checked = value;

                // select
                foreach (ToolStripItem item in toolStripMenuDS230Error.DropDownItems)
                    item.Enabled = value;

                // disable monitor
                if (!value)
                    SetActive(value);
            }
        }

        /// <summary>
        /// Reacts to a unit change. An empty or null Unit disables the menu item and button and
        /// deactivates the plugin. A non-empty Unit enables the menu item, leaves the button
        /// disabled and activates the plugin.
        /// </summary>
        public void Update(string Unit, string Firmware)
        {
            if (string.IsNullOrEmpty(Unit))
            {
                // The button is disabled only when the menu item was enabled. When the item was
                // already disabled, the button keeps its current state.
                if(toolStripMenuDS230Error.Enabled)
                {
                    toolStripMenuDS230Error.Enabled = false;
                    toolStripButtonDs230Error.Enabled = false;
                }
                if(_PlugIn.IsActive)
                    _PlugIn.IsActive = false;
            }
            else
            { 
                toolStripMenuDS230Error.Enabled = true;
                toolStripButtonDs230Error.Enabled = false;
                if(!_PlugIn.IsActive)
                    _PlugIn.IsActive = true;
            }
        }
        #endregion
        #region Private Methodes
        /// <summary>
        /// updates the form el´lements to actual state
        /// </summary>
        private void UpdateMenu()
        {
            // Only an enabled, unchecked menu item gets the "Click for selection" tooltips. A
            // checked or disabled item has its tooltips cleared, and AutoToolTip is turned off on
            // the button.
            if(toolStripMenuDS230Error.Enabled)
            {
                if (toolStripMenuDS230Error.Checked)
                {
                    toolStripMenuDS230Error.ToolTipText = "";
                    toolStripButtonDs230Error.ToolTipText = "";
                    toolStripButtonDs230Error.AutoToolTip = false;
                }
                else
                {
                    toolStripMenuDS230Error.ToolTipText = "Click for selection";
                    toolStripButtonDs230Error.ToolTipText = "Click for selection";
                    toolStripButtonDs230Error.AutoToolTip = true;
                }
            }
            else
            {
                toolStripMenuDS230Error.ToolTipText = "";
                toolStripButtonDs230Error.ToolTipText = "";
                toolStripButtonDs230Error.AutoToolTip = false;
            }
        }

        /// <summary>
        /// Marshals to the UI thread, then sets the colors: a yellow header with black text on an
        /// Info background for a safety unit, and a royal blue header with light text on a Window
        /// background otherwise.
        /// </summary>
        public void SetToSafetyUnit(bool IsSafetyUnit)
        {
            if(this.InvokeRequired)
            {
                this.Invoke(new Action<bool>(SetToSafetyUnit), new object[] { IsSafetyUnit });
            }
            else
            {
                if(IsSafetyUnit)
                {
                    headLine.TextColor = System.Drawing.Color.Black;
                    headLine.GradientColorBegin = System.Drawing.Color.Yellow;
                    this.BackColor= System.Drawing.SystemColors.Info;
                    treeViewError1.BackColor  = System.Drawing.SystemColors.Info;
                    treeViewError2.BackColor  = System.Drawing.SystemColors.Info;
                }
                else
                {
                    headLine.TextColor = System.Drawing.SystemColors.ControlLightLight;
                    headLine.GradientColorBegin = System.Drawing.Color.RoyalBlue;
                    this.BackColor= System.Drawing.SystemColors.Window;
                    treeViewError1.BackColor  = System.Drawing.SystemColors.Window;
                    treeViewError2.BackColor  = System.Drawing.SystemColors.Window;
                }
            }
        }

        /// <summary>
        /// gets the Os100 Monitor file
        /// </summary>
        /// <returns></returns>
        private bool GetOs100MonitorFile()
        {
            // SpecialFolder.Personal is the user's Documents folder, so the file looked for is
            // Documents\Os100\Monitoring\Monitor\Os100Monitor.xml. Paths are joined with
            // hard-coded backslashes.
            string UserDirectory        = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            _os100Directory             = new DirectoryInfo(UserDirectory + @"\Os100");
            _os100MonitorDirectory      = new DirectoryInfo(_os100Directory.ToString() + @"\Monitoring\Monitor");
            string MonitorFileName      = _os100MonitorDirectory.ToString() + @"\" + _Os100MonitorFileName;
            _Os100MonitorFile           = new FileInfo(MonitorFileName);
            // Only tells whether the file exists; the FileInfo is kept for _PlugIn.Load.
            return _Os100MonitorFile.Exists;
        }

        #endregion
        #region Callback

        /// <summary>
        /// Handler for ValueChanged on the groups and entries subscribed in InitTreeView. It sends
        /// each change to the tree that holds it.
        /// </summary>
        public void Update(object sender, EventArgs e)
        {
            if(sender == null)
                return;

            // Matches on the exact runtime type name, so a sender whose type has any other name,
            // even a derived type, is ignored.
            switch(sender.GetType().Name)
            {
                case "ErrorEntry":
                    ErrorEntry Entry = (ErrorEntry)sender;
                    // An entry whose parent has Index 1 goes to the right tree. An entry with no
                    // parent, or with any other parent index, goes to the left tree.
                    if(Entry.Parent == null)
                        UpdatetreeViewError1(Entry);
                    else if(Entry.Parent.Index == 1)
                        UpdatetreeViewError2(Entry);
                    else
                        UpdatetreeViewError1(Entry);
                    return;

                case "ErrorEntries":
                    ErrorEntries Entries = (ErrorEntries)sender;

                    // Group index 1 goes to the right tree and every other index to the left,
                    // matching the layout built in SetupFamilyName.
                    if(Entries.Index == 1)
                        UpdatetreeViewError2(Entries);
                    else
                        UpdatetreeViewError1(Entries);
                    return;

                default:
                    return;
            }
        }

        /// <summary>
        /// Recolors the left root when the given group is the one it shows. A true Value picks
        /// "rot" and false picks "gruen". When the key is unchanged it returns before touching the
        /// tooltip or repainting.
        /// </summary>
        private void UpdatetreeViewError1(ErrorEntries Entries)
        {
            // Checked before the thread test, so events that arrive before SetupFamilyName are
            // dropped on any thread.
            if(_Root1 == null)
            {
                return;                
            }

            if(treeViewError1.InvokeRequired)
            {
                treeViewError1.Invoke(new Action<ErrorEntries>(UpdatetreeViewError1), new object[] { Entries });
            }
            else
            {
                // A group whose name is not the root's text is ignored.
                if(_Root1.Text.Equals(Entries.Name))
                {
                    string ImageKey = "";
                    if(Entries.Value)
                        ImageKey = "rot";
                    else
                        ImageKey = "gruen";

                    if (_Root1.ImageKey.Equals(ImageKey))
                    {
                        return;
                    }

                    // error occurred
                    if(ImageKey.Equals("rot"))
                    {
                        _Root1.ToolTipText = "Attention: error is occurred !!! ";
                    }
                    // no error
                    else
                    {
                        _Root1.ToolTipText = "System ok";
                    }

                    // update color
                    _Root1.ImageKey = ImageKey;
                    _Root1.SelectedImageKey = ImageKey;
                    // Refresh repaints the tree at once so the new icon is shown.
                    treeViewError1.Refresh();
                }
            }
        }

        /// <summary>
        /// Recolors the child node of the left root whose key is the entry's name. Entries that
        /// were filtered out have no node and are ignored.
        /// </summary>
        private void UpdatetreeViewError1(ErrorEntry entry)
        {
            if(_Root1 == null)
            {
                return;                
            }

            if (treeViewError1.InvokeRequired)
            {
                treeViewError1.Invoke(new Action<ErrorEntry>(UpdatetreeViewError1), new object[] { entry});
            }
            else
            {                
                // Only the root's direct children are searched, which is the only level
                // InitTreeView creates.
                if(_Root1.Nodes.ContainsKey(entry.Name))
                {
                    TreeNode EventNode = _Root1.Nodes[entry.Name];
                    string ImageKey = "";
                    if(entry.Value)
                        ImageKey = "rot";
                    else
                        ImageKey = "gruen";

                    if(EventNode.ImageKey.Equals(ImageKey))
                    {
                        return;
                    }

                    // error occurred
                    if(ImageKey.Equals("rot"))
                    {
                        // The tooltip follows the color: OnText while red and OffText while green.
                        EventNode.ToolTipText = entry.OnText;
                    }
                    // no error
                    else
                    {
                        EventNode.ToolTipText = entry.OffText;
                    }

                    // update color
                    EventNode.ImageKey = ImageKey;
                    EventNode.SelectedImageKey = ImageKey;
                    treeViewError1.Refresh();
                    
                }
            }
        }

        /// <summary>
        /// Same as the left-tree group method, applied to _Root2 and treeViewError2.
        /// </summary>
        private void UpdatetreeViewError2(ErrorEntries Entries)
        {
            if(_Root2 == null)
            {
                return;                
            }

            if(treeViewError2.InvokeRequired)
            {
                treeViewError2.Invoke(new Action<ErrorEntries>(UpdatetreeViewError2), new object[] { Entries });
            }
            else
            {
                if(_Root2.Text.Equals(Entries.Name))
                {
                    string ImageKey = "";
                    if(Entries.Value)
                        ImageKey = "rot";
                    else
                        ImageKey = "gruen";

                    if (_Root2.ImageKey.Equals(ImageKey))
                    {
                        return;
                    }

                    // error occurred
                    if(ImageKey.Equals("rot"))
                    {
                        _Root2.ToolTipText = "Attention: error is occurred !!! ";
                    }
                    // no error
                    else
                    {
                        _Root2.ToolTipText = "System ok";
                    }

                    // update color
                    _Root2.ImageKey = ImageKey;
                    _Root2.SelectedImageKey = ImageKey;
                    treeViewError2.Refresh();
                }
            }
        }

        /// <summary>
        /// Same as the left-tree entry method for the right tree, but it wraps the icon change in
        /// SuspendLayout and PerformLayout instead of calling Refresh.
        /// </summary>
        private void UpdatetreeViewError2(ErrorEntry entry)
        {
            if(_Root2 == null)
            {
                return;                
            }
 
            if (treeViewError2.InvokeRequired)
            {
                treeViewError2.Invoke(new Action<ErrorEntry>(UpdatetreeViewError2), new object[] { entry});
            }
            else
            {                
                if(_Root2.Nodes.ContainsKey(entry.Name))
                {
                    TreeNode EventNode = _Root2.Nodes[entry.Name];
                    string ImageKey = "";
                    if(entry.Value)
                        ImageKey = "rot";
                    else
                        ImageKey = "gruen";

                    if(EventNode.ImageKey.Equals(ImageKey))
                    {
                        return;
                    }

                    // error occurred
                    if(ImageKey.Equals("rot"))
                    {
                        EventNode.ToolTipText = entry.OnText;
                    }
                    // no error
                    else
                    {
                        EventNode.ToolTipText = entry.OffText;
                    }

                    // update color
                    treeViewError2.SuspendLayout();
                    EventNode.ImageKey = ImageKey;
                    EventNode.SelectedImageKey = ImageKey;
                    treeViewError2.ResumeLayout(false);
                    treeViewError2.PerformLayout();
                }
            }
        }
                    
        /// <summary>
        /// Turning availability off deactivates the plugin, hides and disables all four tool strip
        /// items and sets the state to Idle. Turning it on shows and enables the menu item, button
        /// and first separator, while the second separator stays hidden.
        /// </summary>
        public bool IsAvailable
        {
            get
            {
                return _IsAvailable;
            }
            set
            {
                _IsAvailable = value;

                // setup
                if(!value)
                {   
                    _PlugIn.IsActive = false;
                    AcivateToolStripItem(toolStripMenuDS230Error, false, false);
                    AcivateToolStripItem(toolStripButtonDs230Error, false, false);
                    AcivateToolStripItem(toolStripSeparator1, false, false);
                    AcivateToolStripItem(toolStripSeparator2, false, false);
                    _State = MonitorState.Idle;
                }
                else
                {   
                    AcivateToolStripItem(toolStripMenuDS230Error, true, true);
                    AcivateToolStripItem(toolStripButtonDs230Error, true, true);
                    AcivateToolStripItem(toolStripSeparator1, true, true);
                    AcivateToolStripItem(toolStripSeparator2, false, false);
                }
            }
        }

        /// <summary>
        /// Sets visibility and enabled state of one tool strip item together.
        /// </summary>
        void AcivateToolStripItem(ToolStripItem Item, bool Visible, bool Enabled)
        {
            Item.Visible = Visible;
            Item.Enabled = Enabled;
        }

        /// <summary>
        /// Relabels every caption from one group name. For example, "Unit A" gives "Unit A: Errors"
        /// on the menus, "Unit A: Error" on the button and "Monitor: Unit A Error" in the header.
        /// An empty or null name gives the safety unit and DS230 defaults. Each helper marshals to
        /// its own UI thread, and any exception is caught and dropped.
        /// </summary>
        public void SetGroupName(string Name)
        {
            try
            {
                SetGroupNameToMenuStripMain(Name);
                SetGroupNameToToolStripMenuFrequency(Name);
                SetGroupNameToToolStripButtonDiffCounter(Name);
                SetGroupNameToHeadLineText(Name);
            }
            catch(Exception ex)
            {
                string Dummy = ex.Message;
            }
        }

        /// <summary>
        /// Read-only; only Starting, Stopping, InitData and the IsAvailable setter change the
        /// state.
        /// </summary>
        public MonitorState State
        {
            get
            {
                return _State;
            }
        }

        /// <summary>
        /// Browsable(false) keeps these properties out of the designer's property grid.
        /// </summary>
        [Browsable(false)]
        public ToolStripMenuItem Menu { get { return toolStripMenuDS230Error; } }

        /// <summary>
        /// This control has no status strip, so the property always returns null.
        /// </summary>
        [Browsable(false)]
        public StatusStrip StatusStripMain { get { return null; } }

        [Browsable(false)]
        public ToolStrip ToolStripMain { get { return toolStripMain; } }

        public Os32MonitorDS230ErrorPlugin Os32MonitorPlugin { get { return _PlugIn; } }
        private void SetGroupNameToMenuStripMain(string Name)
        {
            if(menuStripMain.InvokeRequired)
            {
                menuStripMain.Invoke(new Action<string>(SetGroupNameToMenuStripMain), new object[] { Name });
            }
            else
            {
                try
                {
                    if(string.IsNullOrEmpty(Name))
                    {
                        menuStripMain.Text = "Safety Unit: Errors";
                    }
                    else
                    {
                        menuStripMain.Text = Name + ": Errors";
                    }
                }
                catch(Exception ex)
                {
                    string Dummy = ex.Message;
                }
            }
        }

        private void SetGroupNameToToolStripMenuFrequency(string Name)
        {
            // The thread test uses the strip that owns the item, since a tool strip item is not a
            // control itself.
            if(toolStripMenuDS230Error.Owner.InvokeRequired)
            {
                toolStripMenuDS230Error.Owner.Invoke(new Action<string>(SetGroupNameToToolStripMenuFrequency), new object[] { Name });
            }
            else
            {
                try
                {
                    if(string.IsNullOrEmpty(Name))
                    {
                        toolStripMenuDS230Error.Text = "Safety Unit: Errors";
                    }
                    else
                    {
                        toolStripMenuDS230Error.Text = Name + ": Errors";
                    }
                }
                catch(Exception ex)
                {
                    string Dummy = ex.Message;
                }
            }
        }

        private void SetGroupNameToToolStripButtonDiffCounter(string Name)
        {
            if(toolStripButtonDs230Error.Owner.InvokeRequired)
            {
                toolStripButtonDs230Error.Owner.Invoke(new Action<string>(SetGroupNameToToolStripButtonDiffCounter), new object[] { Name });
            }
            else
            {
                try
                {
                    if(string.IsNullOrEmpty(Name))
                    {
                        toolStripButtonDs230Error.Text = "Safety Unit: Error";
                    }
                    else
                    {
                        toolStripButtonDs230Error.Text = Name + ": Error";
                    }
                }
                catch(Exception ex)
                {
                    string Dummy = ex.Message;
                }
            }
        }

        private void SetGroupNameToHeadLineText(string Name)
        {
            if(headLine.InvokeRequired)
            {
                headLine.Invoke(new Action<string>(SetGroupNameToHeadLineText), new object[] { Name });
            }
            else
            {
                try
                {
                    if(string.IsNullOrEmpty(Name))
                    {
                        headLine.HeadLineText = "Monitor: DS230 Error";
                    }
                    else
                    {
                        headLine.HeadLineText = "Monitor: " + Name + " Error";
                    }
                }
                catch(Exception ex)
                {
                    string Dummy = ex.Message;
                }
            }
        }

        public event EventHandler<ActivityChangingEventArgs> NewMonitorStarting;
        /// <summary>
        /// The event carries this control's Name with the current and requested states, so the host
        /// can tell which monitor asked to start.
        /// </summary>
        private void OnNewMonitorStarting(object sender, MonitorState CurrentState, MonitorState NewState)
        {
            if(this.NewMonitorStarting != null)
            {
                this.NewMonitorStarting(sender, new ActivityChangingEventArgs(this.Name, CurrentState, NewState));
            }
        }
        /// <summary>
        /// Both the menu item and the toolbar button are wired to this handler. A click on an
        /// unchecked item only asks the host to start through NewMonitorStarting and changes no
        /// state here, and a click on a checked item does nothing.
        /// </summary>
        private void toolStripMenuDs230ErrorMonitor_Click(object sender, EventArgs e)
        {
            if(!toolStripMenuDS230Error.Checked)
            {
                OnNewMonitorStarting(toolStripMenuDS230Error, _State, MonitorState.Start);
            }
        }

        #endregion
    }
}
