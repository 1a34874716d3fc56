/*
 * A WinForms user control that shows frequency measurements in a table with rows for two sensors
 * and a ratio. It also hands a menu item, a toolbar and a headline to a host, which merges them
 * into its own menus. The host drives it: IsAvailable and Update(Unit, Firmware) show, hide,
 * enable or disable those host-facing items, and Starting and Stopping move _State between Idle
 * and Run while switching the plug-in's IsActive flag. The Update and UpdateInterfaceParameter*
 * methods write values into the list view, using Invoke to run on the UI thread when called from
 * another thread. Every cell is found by the row text or subitem name assigned in
 * InitializeComponent and InitListView, so those names must stay in step. Clicking the menu item
 * or button only raises NewMonitorStarting, leaving the actual start to whoever handles the event.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using melleria.controls;

namespace melleria.Os32PlugIns.Monitor
{
    /// <summary>
    /// The control owns one Os32MonitorDS230FrequencyPlugin and links it back to itself in
    /// InitData, so the plug-in and this view always come in pairs.
    /// </summary>
    public class Os32MonitorDS230FrequencyInterface : UserControl
    {
        #region Fields
        private MenuStrip menuStripMain;
        private ToolStrip toolStripMain;
        private ImageList imlLarge;
        /// <summary>
        /// The initial Down value never survives construction, because InitData sets Idle and the
        /// IsAvailable setter it calls sets Idle again.
        /// </summary>
        private MonitorState _State = MonitorState.Down;
        private ToolStripMenuItem toolStripMenuFrequency;
        private ToolStripButton toolStripButtonDiffCounter;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripSeparator toolStripSeparator2;
        private HeadLine headLine;
        private GroupBox grbFrequency1;
        private melleria.controls.Label lblFrequency1;
        private melleria.controls.Label lblFactor1;
        private melleria.controls.Label lblTeiler1;
        private melleria.controls.Label lblResult1;
        private GroupBox grbFrequency2;
        private melleria.controls.Label lblFactor2;
        private melleria.controls.Label lblTeiler2;
        private melleria.controls.Label lblFrequency2;
        private melleria.controls.Label lblResult2;
        private GroupBox grbRatio;
        private melleria.controls.Label lblRatio;
        private ListView lvwMeasurement;
        private ColumnHeader columnHeaderName;
        private ColumnHeader columnHeaderFrequency;
        private ColumnHeader columnHeaderDirection;
        private ColumnHeader columnHeaderMultiplier;
        private ColumnHeader columnHeaderDivisor;
        private ColumnHeader columnHeaderResult;

        /// <summary>
        /// the plug in
        /// </summary>
        private Os32MonitorDS230FrequencyPlugin _PlugIn = new Os32MonitorDS230FrequencyPlugin();

        /// <summary>
        /// Backing value for IsAvailable; the setter also changes visibility and state, so assign
        /// through the property, not this field.
        /// </summary>
        private bool _IsAvailable = false;


        #endregion

        #region Properties
        /// <summary>
        /// Passes straight through to the headline control; SetGroupName overwrites this text later
        /// through SetGroupNameToHeadLineText.
        /// </summary>
        public string HeadLineText
        {
            get { return headLine.HeadLineText; }
            set { headLine.HeadLineText = value; }
        } 

        /// <summary>
        /// Read-only to callers; only InitData, Starting, Stopping and the IsAvailable setter
        /// change it.
        /// </summary>
        public MonitorState State
        {
            get { return _State; }
        }

        #endregion

        #region Events
        /// <summary>
        /// The arguments carry this control's Name, the current state and Start as the requested
        /// state; the host has to call Starting itself if it agrees.
        /// </summary>
        public event EventHandler<ActivityChangingEventArgs> NewMonitorStarting;
        /// <summary>
        /// The sender passed on is the clicked menu item, not this control, so handlers that need
        /// the monitor should use the Name in the event arguments.
        /// </summary>
        private void OnNewMonitorStarting(object sender, MonitorState CurrentState, MonitorState NewState)
        {
            if (NewMonitorStarting != null)
            { NewMonitorStarting(sender, new ActivityChangingEventArgs(this.Name, CurrentState, NewState)); }
        }

        #endregion

        #region EventHandling

        /// <summary>
        /// Shared by the menu item and the toolbar button, both wired in InitializeComponent. It
        /// does nothing while the menu item is checked, which Starting sets and Stopping clears, so
        /// clicks during a run raise no event.
        /// </summary>
        private void toolStripMenuDiffCounter_Click(object sender, EventArgs e)
        {
            if (!toolStripMenuFrequency.Checked)
            {
                OnNewMonitorStarting(toolStripMenuFrequency, _State, MonitorState.Start);
            }
        }

        #endregion

        [Browsable(false)]
        public ToolStripMenuItem Menu
        {
            get { return toolStripMenuFrequency; }
        }

        /// <summary>
        /// Always null; this monitor offers no status strip, so callers must handle a null result.
        /// </summary>
        [Browsable(false)]
        public StatusStrip StatusStripMain
        {
            get { return null; }
        }

        [Browsable(false)]
        public ToolStrip ToolStripMain
        {
            get { return toolStripMain; }
        }

        /// <summary>
        /// Gives the host the plug-in created with this control; InitData has already set its
        /// Interface to this instance.
        /// </summary>
        public Os32MonitorDS230FrequencyPlugin Os32MonitorPlugin
        {
            get { return _PlugIn; }
        }


        /// <summary>
        /// Holds only the image list created in InitializeComponent and is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Uses the class name as the control Name, which later goes out in NewMonitorStarting.
        /// </summary>
        public Os32MonitorDS230FrequencyInterface()
        {
            InitData(this.GetType().Name);
        }

        public Os32MonitorDS230FrequencyInterface(string Name)
        {
            InitData(Name);
        }

        /// <summary>
        /// InitializeComponent must run first because every field used below, including the three
        /// list view rows, is created there. Assigning IsAvailable false hides and disables the
        /// host-facing items and forces Idle, so a new instance stays invisible in the host until
        /// IsAvailable is set true. The Tag assignments give all four host-facing items the same
        /// value.
        /// </summary>
        private void InitData(string Name)
        {
            InitializeComponent();
            toolStripButtonDiffCounter.VisibleChanged += ToolStripButtonDiffCounter_VisibleChanged;
            this.DoubleBuffered = true;
            _PlugIn.Interface = this;
            this.Name = Name;
            _PlugIn.IsActive = false;
            _State = MonitorState.Idle;
            IsAvailable = false;
            toolStripMenuFrequency.Tag = "DS230";
            toolStripMenuFrequency.Enabled = false;
            toolStripButtonDiffCounter.Tag = "DS230";
            toolStripButtonDiffCounter.Enabled = false;
            toolStripSeparator1.Tag = "DS230";
            toolStripSeparator2.Tag = "DS230";
            InitListView();
        }

        private void ToolStripButtonDiffCounter_VisibleChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Relies on the three rows added in InitializeComponent: index 0 is Sensor 1, 1 is Sensor
        /// 2 and 2 is the ratio row. Calling it twice would append a second set of subitems with
        /// the same names.
        /// </summary>
        private void InitListView()
        {
            InitSourceItem(lvwMeasurement.Items[0]);
            InitSourceItem(lvwMeasurement.Items[1]);
            InitResultItem(lvwMeasurement.Items[2]);
        }

        /// <summary>
        /// Adds the cells after the row label in the order Frequency, Multiplier, Divisor, Result,
        /// matching columns 1 to 4 of the list view. The defaults fit the row tooltip r = f * m /
        /// d: 0 * 1 / 1 = 0.
        /// </summary>
        private void InitSourceItem(ListViewItem item)
        {
            ListViewItem.ListViewSubItem subItem;
            subItem = item.SubItems.Add(GetNewListViewSubItem(item, "Frequency", "0"));
            subItem = item.SubItems.Add(GetNewListViewSubItem(item, "Multiplier", "1"));
            subItem = item.SubItems.Add(GetNewListViewSubItem(item, "Divisor", "1"));
            subItem = item.SubItems.Add(GetNewListViewSubItem(item, "Result", "0"));
        }
        /// <summary>
        /// The ratio row has no frequency, multiplier or divisor, so those cells stay empty, and
        /// its result starts as the placeholder "xx" in bold.
        /// </summary>
        private void InitResultItem(ListViewItem item)
        {
            item.SubItems.Add(GetNewListViewSubItem(item, "Frequency", ""));
            item.SubItems.Add(GetNewListViewSubItem(item, "Multiplier", ""));
            item.SubItems.Add(GetNewListViewSubItem(item, "Divisor", ""));
            item.SubItems.Add(GetNewListViewSubItem(item, "Result", "xx", true));
        }
        /// <summary>
        /// The Name is what lets later lookups such as Item.SubItems["Result"] and the name loops
        /// in UpdateInterfaceParameterValue find this cell.
        /// </summary>
        private ListViewItem.ListViewSubItem GetNewListViewSubItem(ListViewItem Owner, string Name, string Text)
        {
            ListViewItem.ListViewSubItem subItem = new ListViewItem.ListViewSubItem(Owner, Text); ;
            subItem.Name = Name;
            return subItem;
        }
        /// <summary>
        /// The bold font is built from the owner row's font. For the ratio row, whose subitems use
        /// the row's style, bold in fact comes from the row font set in UpdateSubItems.
        /// </summary>
        private ListViewItem.ListViewSubItem GetNewListViewSubItem(ListViewItem Owner, string Name, string Text, bool SetBold)
        {
            ListViewItem.ListViewSubItem subItem = new ListViewItem.ListViewSubItem(Owner, Text); ;
            subItem.Name = Name;
            if (SetBold)
            { subItem.Font = new Font(Owner.Font, FontStyle.Bold); }
            return subItem;
        }


        #region Controlling
        /// <summary>
        /// Only allowed from Idle; any other state returns false and changes nothing. Start is set
        /// and then replaced by Run within the same call, so callers only ever see Run. UpdateMenu
        /// then clears the tooltips because the menu item is now checked.
        /// </summary>
        public bool Starting()
        {
            if (_State != MonitorState.Idle) return false;
            _State = MonitorState.Start;
            _PlugIn.IsActive = true;
            toolStripMenuFrequency.Checked = true;
            toolStripButtonDiffCounter.Enabled = false;
            _State = MonitorState.Run;
            UpdateMenu();
            return true;
        }

        /// <summary>
        /// Returns false when already Idle or Stop, so a repeated call does nothing. From Run it
        /// goes through Stop to Idle, clears the menu check and re-enables the toolbar button so it
        /// can raise NewMonitorStarting again.
        /// </summary>
        public bool Stopping()
        {
            if (_State == MonitorState.Idle) return false;
            if (_State == MonitorState.Stop) return false;
            _State = MonitorState.Stop;
            toolStripMenuFrequency.Checked = false;
            toolStripButtonDiffCounter.Enabled = true;
            _PlugIn.IsActive = false;
            _State = MonitorState.Idle;
            UpdateMenu();
            return true;
        }
        #endregion


        /// <summary>
        /// Invoke is synchronous, so a worker thread calling this waits until the UI thread has
        /// written the values. Only the frequency and result cells of the two sensors and the ratio
        /// result are written; multiplier and divisor cells keep their values.
        /// </summary>
        public void Update(string f1, string r1, string f2, string r2, string r)
        {
            if (this.InvokeRequired)
            { this.Invoke(new Action<string, string, string, string, string>(Update), f1, r1, f2, r2, r); }
            else
            {
                // Suspending layout around the five writes keeps the list from laying out again
                // after each cell.
                lvwMeasurement.SuspendLayout();
                UpdateSubItems(lvwMeasurement.Items[0], "Frequency", f1);
                UpdateSubItems(lvwMeasurement.Items[0], "Result", r1);
                UpdateSubItems(lvwMeasurement.Items[1], "Frequency", f2);
                UpdateSubItems(lvwMeasurement.Items[1], "Result", r2);
                UpdateSubItems(lvwMeasurement.Items[2], "Result", r,true);
                lvwMeasurement.ResumeLayout(false);
                lvwMeasurement.PerformLayout();
            }
        }
        /// <summary>
        /// SubItemsName must be one of the names given in InitSourceItem or InitResultItem.
        /// Unchanged text returns false without repainting; otherwise only that cell's bounds are
        /// invalidated instead of the whole list.
        /// </summary>
        private bool UpdateSubItems(ListViewItem Item, string SubItemsName, string NewText)
        {
            ListViewItem.ListViewSubItem s = Item.SubItems[SubItemsName];
            if (s.Text.Equals(NewText)) { return false; }
            s.Text = NewText;
            Rectangle rect = s.Bounds;
            lvwMeasurement.Invalidate(rect);
            return true;
        }
        /// <summary>
        /// The font is only touched when the text changes, so sending the same value again never
        /// switches bold on or off. The font is set on the whole row, which affects every cell of a
        /// row that uses item style for its subitems.
        /// </summary>
        private bool UpdateSubItems(ListViewItem Item, string SubItemsName, string NewText, bool SetBold)
        {
            ListViewItem.ListViewSubItem s = Item.SubItems[SubItemsName];
            if (s.Text.Equals(NewText)) { return false; }
            if (SetBold)
            { if (!Item.Font.Bold) { Item.Font = new Font(Item.Font, FontStyle.Bold); } }
            else
            { if (Item.Font.Bold) { Item.Font = new Font(Item.Font, FontStyle.Regular); } }
            s.Text = NewText;
            Rectangle rect = s.Bounds;
            lvwMeasurement.Invalidate(rect);
            return true;
        }

        #region Port interface for communication port class
        /// <summary>
        /// Null sources are ignored. Only code ":4" (Sensor 1) and ":5" (Sensor 2) change the
        /// display; ":1", ":2" and any other code fall through without effect.
        /// </summary>
        public void Update(Variable Source)
        {
            if (this.InvokeRequired)
            { this.Invoke(new Action<Variable>(Update), Source); }
            else
            {
                if (Source != null)
                {
                    switch (Source.Code.Value)
                    {
                        case ":1": /* DS230 Basis Measurement begin*/
                            break;
                        case ":2":
                            break;
                        case ":4":
                            UpdateFrequency1(Source);
                            break;
                        case ":5":
                            UpdateFrequency2(Source);
                            break;
                        default:
                            break;
                    }
                }
            }
        }


        /// <summary>
        /// Writes the variable's display text into the Sensor 1 frequency cell and returns early
        /// when it already shows that text; the result cell is left as it is.
        /// </summary>
        private void UpdateFrequency1(Variable Source)
        {
            ListViewItem item = lvwMeasurement.Items[0];
            ListViewItem.ListViewSubItem subItem = item.SubItems["Frequency"];
            if (subItem.Text.Equals(Source.DisplayValue))
            { return; }
            subItem.Text = Source.DisplayValue;
        }

        /// <summary>
        /// Same as UpdateFrequency1 but for the Sensor 2 row at index 1.
        /// </summary>
        private void UpdateFrequency2(Variable Source)
        {
            ListViewItem item = lvwMeasurement.Items[1];
            ListViewItem.ListViewSubItem subItem = item.SubItems["Frequency"];
            if (subItem.Text.Equals(Source.DisplayValue))
            { return; }
            subItem.Text = Source.DisplayValue;
        }
        #endregion
        #region INterface Support

        public void SetupFamilyName(string FamilyName)
        {
        }

        /// <summary>
        /// Set the device to active if it is selected else set to inactive
        /// </summary>
        /// <param name="Value">To be set</param>
        public void SetActive(bool Value)
        {
            // The plug-in can only become active while the menu item is checked; when it is
            // unchecked IsActive is forced to false whatever Value says.
            if (toolStripMenuFrequency.Checked)
            { (_PlugIn.IsActive) = Value; }
            else
            { (_PlugIn.IsActive) = false; }
        }
        /// <summary>
        /// Value to store if the interface is selected or not
        /// </summary>
        public bool IsSelect
        {
            // Selection is stored only as the menu item's Checked flag, the same flag that
            // Starting and Stopping set.
            get { return toolStripMenuFrequency.Checked; }
            set
            {
                // Setting true checks the item and enables its drop-down entries but does not
                // activate the plug-in; only false goes on to SetActive, which then forces
                // IsActive off.
                toolStripMenuFrequency.Checked = value;
                foreach (ToolStripItem item in toolStripMenuFrequency.DropDownItems)
                { item.Enabled = value; }
                if (value == false) { SetActive(value); }
            }
        }
        /// <summary>
        /// Write own section of the xml data into the XmlDocument
        /// </summary>
        /// <param name="XmlDoc">Used XmlDocument to create a new section</param>
        /// <returns>Returns the created section</returns>
        public System.Xml.XmlNode GetXml(System.Xml.XmlDocument XmlDoc)
        {
            // A null document gives null. The "DiffCounter" element is created but not attached to
            // XmlDoc, so the caller must append it; if the plug-in data returns null the element
            // is returned empty.
            if (XmlDoc == null) return null;
            System.Xml.XmlNode xmlTop = XmlDoc.CreateElement("DiffCounter");
            System.Xml.XmlNode xmlSub;
            if ((xmlSub = (_PlugIn.Data.GetXml(XmlDoc))) != null)
            { xmlTop.AppendChild(xmlSub); }
            return xmlTop;
        }
        #endregion

        #region Update of interface values or status

        /// <summary>
        /// Firmware is not used. An empty or null Unit disables the menu item and button and
        /// deactivates the plug-in. Any other Unit enables the menu item, keeps the button disabled
        /// and activates the plug-in, without touching _State, so IsActive can be true while State
        /// is still Idle.
        /// </summary>
        public void Update(string Unit, string Firmware)
        {
            if (string.IsNullOrEmpty(Unit))
            {
                if (toolStripMenuFrequency.Enabled)
                {
                    toolStripMenuFrequency.Enabled = false;
                    toolStripButtonDiffCounter.Enabled = false;
                }
                if (_PlugIn.IsActive)
                { _PlugIn.IsActive = false; }
            }
            else
            {
                toolStripMenuFrequency.Enabled = true;
                toolStripButtonDiffCounter.Enabled = false;
                if (!(_PlugIn.IsActive))
                { _PlugIn.IsActive = true; }
            }
        }

        /// <summary>
        /// The selection hint appears only when the menu item is enabled and unchecked; in every
        /// other case both tooltips are cleared and the button's automatic tooltip is turned off.
        /// </summary>
        private void UpdateMenu()
        {
            if (toolStripMenuFrequency.Enabled)
            {
                if (toolStripMenuFrequency.Checked)
                {
                    toolStripMenuFrequency.ToolTipText = "";
                    toolStripButtonDiffCounter.ToolTipText = "";
                    toolStripButtonDiffCounter.AutoToolTip = false;
                }
                else
                {
                    toolStripMenuFrequency.ToolTipText = "Click for selection";
                    toolStripButtonDiffCounter.ToolTipText = "Click for selection";
                    toolStripButtonDiffCounter.AutoToolTip = true;
                }
            }
            else
            {
                toolStripMenuFrequency.ToolTipText = "";
                toolStripButtonDiffCounter.ToolTipText = "";
                toolStripButtonDiffCounter.AutoToolTip = false;
            }
        }
        #endregion

        #region User Interface to data
        /// <summary>
        /// Parameter.Group must equal a row label exactly, e.g. "Sensor 1" or "Ratio [%]", and
        /// Parameter.Text must equal a subitem name such as "Multiplier". Any miss returns
        /// silently. For "Direction", 0 is shown as "-" and every other value as "+"; everything
        /// else is shown as Value.ToString().
        /// </summary>
        public void UpdateInterfaceParameterValue(MonitorParameter Parameter)
        {
            if (lvwMeasurement.InvokeRequired)
            { lvwMeasurement.Invoke(new Action<MonitorParameter>(UpdateInterfaceParameterValue), Parameter); }
            else
            {
                if (Parameter == null) { return; }
                string group = Parameter.Group;
                ListViewItem item = null;
                foreach (ListViewItem it in lvwMeasurement.Items)
                {
                    if (!it.Text.Equals(group)) { continue; }
                    item = it;
                    break;
                }
                if (item == null) { return; }
                string text = Parameter.Text;
                ListViewItem.ListViewSubItem subitem = null;
                foreach (ListViewItem.ListViewSubItem sit in item.SubItems)
                {
                    if (!sit.Name.Equals(text)) { continue; }
                    subitem = sit;
                    break;
                }
                if (subitem == null) { return; }
                if (text.Equals("Direction"))
                {
                    if (Parameter.Value == 0)
                    { subitem.Text = "-"; }
                    else
                    { subitem.Text = "+"; }
                }
                else
                { subitem.Text = Parameter.Value.ToString(); }

            }
        }
        /// <summary>
        /// Same lookup as the MonitorParameter overload, but the value text is written unchanged. A
        /// null or unknown Group or Text matches nothing and returns without a change.
        /// </summary>
        public void UpdateInterfaceParameterValue(string Group, string Text, string Value)
        {
            if (lvwMeasurement.InvokeRequired)
            { lvwMeasurement.Invoke(new Action<string, string, string>(UpdateInterfaceParameterValue), Group, Text, Value); }
            else
            {
                ListViewItem item = null;
                foreach (ListViewItem it in lvwMeasurement.Items)
                {
                    if (!it.Text.Equals(Group)) { continue; }
                    item = it;
                    break;
                }
                if (item == null) { return; }
                ListViewItem.ListViewSubItem subitem = null;
                foreach (ListViewItem.ListViewSubItem si in item.SubItems)
                {
                    if (!si.Name.Equals(Text)) { continue; }
                    subitem = si;
                    break;
                }
                if (subitem == null) { return; }
                subitem.Text = Value;
            }
        }

        /// <summary>
        /// Updates the status of the given parameter.
        /// Void of the given parameter is also possible.
        /// </summary>
        /// <param name="Parameter">Parameter and status</param>
        public void UpdateInterfaceParameterStatus(MonitorParameter Parameter)
        {
            // Status 2 shows red, 3 orange, 4 green and any other value black. The sensor rows set
            // UseItemStyleForSubItems to false in InitializeComponent, which is what lets one cell
            // carry its own colour. Refresh then repaints the whole list at once.
            if (lvwMeasurement.InvokeRequired)
            { lvwMeasurement.Invoke(new Action<MonitorParameter>(UpdateInterfaceParameterStatus), Parameter); }
            else
            {
                if (Parameter == null) { return; }
                string group = Parameter.Group;
                ListViewItem item = null;
                foreach (ListViewItem it in lvwMeasurement.Items)
                {
                    if (!it.Text.Equals(group)) { continue; }
                    item = it;
                    break;
                }
                if (item == null) { return; }
                string text = Parameter.Text;
                ListViewItem.ListViewSubItem subitem = null;
                foreach (ListViewItem.ListViewSubItem sit in item.SubItems)
                {
                    if (!sit.Name.Equals(text)) { continue; }
                    subitem = sit;
                    break;
                }
                if (subitem == null) { return; }
                Color c;
                switch (Parameter.Status)
                {
                    case 2: c = Color.Red; break;
                    case 3: c = Color.Orange; break;
                    case 4: c = Color.Green; break;
                    default: c = Color.Black; break;
                }
                subitem.ForeColor = c;
                lvwMeasurement.Refresh();
            }
        }

        #endregion

        #region safety unit specific
        /// <summary>
        /// Applies one name to the hidden main menu, the menu item, the toolbar button and the
        /// headline, in that order. Each helper catches its own errors, and this outer catch also
        /// takes any exception that escapes one, such as a failing Invoke; that skips the helpers
        /// after it.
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
            catch(Exception e)
            {
                string s = e.Message;
            }
        }

        private void SetGroupNameToMenuStripMain(string Name)
        {
            if (menuStripMain.InvokeRequired)
            { menuStripMain.Invoke(new Action<string>(SetGroupNameToMenuStripMain), Name); }
            else
            {
                try
                {
                    // A null or empty name falls back to "Safety Unit"; for example "Line A" gives
                    // "Line A: Frequency".
                    if (string.IsNullOrEmpty(Name))
                    { menuStripMain.Text = "Safety Unit: Frequency"; }
                    else
                    { menuStripMain.Text = Name + ": Frequency"; }
                }
                catch(Exception e)
                {
                    string s = e.Message;
                }
            }
        }
        private void SetGroupNameToToolStripMenuFrequency(string Name)
        {
            // A ToolStripMenuItem is not a Control, so the thread check and Invoke go through the
            // strip that currently owns it; the host may have moved the item onto its own menu
            // through the Menu property.
            if (toolStripMenuFrequency.Owner.InvokeRequired)
            { toolStripMenuFrequency.Owner.Invoke(new Action<string>(SetGroupNameToToolStripMenuFrequency), Name); }
            else
            {
                try
                {
                    if (string.IsNullOrEmpty(Name))
                    { toolStripMenuFrequency.Text = "Safety Unit: Frequency"; }
                    else
                    { toolStripMenuFrequency.Text = Name + ": Frequency"; }
                }
                catch (Exception e)
                {
                    string s = e.Message;
                }

            }
        }
        private void SetGroupNameToToolStripButtonDiffCounter(string Name)
        {
            // The toolbar button also is not a Control, so the thread check and Invoke go through
            // its owning strip, as for the menu item.
            if (toolStripButtonDiffCounter.Owner.InvokeRequired)
            { toolStripButtonDiffCounter.Owner.Invoke(new Action<string>(SetGroupNameToToolStripButtonDiffCounter), Name); }
            else
            {
                try
                {
                    if (string.IsNullOrEmpty(Name))
                    { toolStripButtonDiffCounter.Text = "Safety Unit: Frequency"; }
                    else
                    { toolStripButtonDiffCounter.Text = Name + ": Frequency"; }
                }
                catch (Exception e)
                {
                    string s = e.Message;
                }
            }
        }
        private void SetGroupNameToHeadLineText(string Name)
        {
            if (headLine.InvokeRequired)
            { headLine.Invoke(new Action<string>(SetGroupNameToHeadLineText), Name); }
            else
            {
                try
                {
                    // The headline uses its own pattern: "Line A" gives "Monitor: Line A
                    // Frequency", and an empty name gives "Monitor: Safety Unit Frequency".
                    if (string.IsNullOrEmpty(Name))
                    { headLine.HeadLineText = "Monitor: Safety Unit Frequency"; }
                    else
                    { headLine.HeadLineText = "Monitor: " + Name + " Frequency"; }
                }
                catch (Exception e)
                {
                    string s = e.Message;
                }
            }
        }

        /// <summary>
        /// Safety units get black headline text on a yellow gradient and the Info system colour as
        /// background; other units get light text on royal blue and the Window background. Both the
        /// control and the list view are recoloured so they match.
        /// </summary>
        public void SetToSafetyUnit(bool IsSafetyUnit)
        {
            if (this.InvokeRequired)
            { this.Invoke(new Action<bool>(SetToSafetyUnit), IsSafetyUnit); }
            else
            {
                if (IsSafetyUnit)
                {
                    headLine.TextColor = Color.Black;
                    headLine.GradientColorBegin = Color.Yellow;
                    this.BackColor = SystemColors.Info;
                    lvwMeasurement.BackColor = SystemColors.Info;
                }
                else
                {
                    headLine.TextColor = SystemColors.ControlLightLight;
                    headLine.GradientColorBegin = Color.RoyalBlue;
                    this.BackColor = SystemColors.Window;
                    lvwMeasurement.BackColor = SystemColors.Window;
                }
            }
        }

        #endregion

        #region Switch Availability to hide/show menu and buttons in connected main menu and toolstip
        /// <summary>
        /// Availability property 
        /// </summary>
        public bool IsAvailable
        {
            get { return _IsAvailable; }
            set
            {
                // False hides and disables all four host-facing items, deactivates the plug-in and
                // forces Idle without unchecking the menu item. True shows and enables the menu
                // item, the button and the first separator but keeps the second separator hidden,
                // and does not change State or the plug-in.
                _IsAvailable = value;
                if (!value)
                {
                    _PlugIn.IsActive = false;
                    AcivateToolStripItem(toolStripMenuFrequency, false, false);
                    AcivateToolStripItem(toolStripButtonDiffCounter, false, false);
                    AcivateToolStripItem(toolStripSeparator1, false, false);
                    AcivateToolStripItem(toolStripSeparator2, false, false);
                    _State = MonitorState.Idle;
                }
                else
                {
                    AcivateToolStripItem(toolStripMenuFrequency, true, true);
                    AcivateToolStripItem(toolStripButtonDiffCounter, true, true);
                    AcivateToolStripItem(toolStripSeparator1, true, true);
                    AcivateToolStripItem(toolStripSeparator2, false, false);
                }
            }
        }
        /// <summary>
        /// Activate or inactivate a ToolStripItem
        /// </summary>
        /// <param name="Item">Item to be changed</param>
        /// <param name="Visible">Visible status</param>
        /// <param name="Enabled">Enabled status</param>
        private void AcivateToolStripItem(ToolStripItem Item, bool Visible, bool Enabled)
        {
            // Visibility and enabled state are set together, so a hidden item is never left
            // enabled by this helper and vice versa.
            Item.Visible = Visible;
            Item.Enabled = Enabled;
        }

        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			// Only components needs explicit disposal here; it holds the image list, and
			// base.Dispose handles the child controls.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Os32MonitorDS230FrequencyInterface));
            System.Windows.Forms.ListViewGroup listViewGroup34 = new System.Windows.Forms.ListViewGroup("Measurement ", System.Windows.Forms.HorizontalAlignment.Left);
            System.Windows.Forms.ListViewGroup listViewGroup35 = new System.Windows.Forms.ListViewGroup("Result", System.Windows.Forms.HorizontalAlignment.Left);
            System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem("Sensor 1");
            System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem("Sensor 2");
            System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem("Ratio [%]");
            this.menuStripMain = new System.Windows.Forms.MenuStrip();
            this.toolStripMenuFrequency = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMain = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonDiffCounter = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.imlLarge = new System.Windows.Forms.ImageList(this.components);
            this.headLine = new melleria.controls.HeadLine();
            this.grbFrequency1 = new System.Windows.Forms.GroupBox();
            this.lblFactor1 = new melleria.controls.Label();
            this.lblTeiler1 = new melleria.controls.Label();
            this.lblFrequency1 = new melleria.controls.Label();
            this.lblResult1 = new melleria.controls.Label();
            this.grbFrequency2 = new System.Windows.Forms.GroupBox();
            this.lblFactor2 = new melleria.controls.Label();
            this.lblTeiler2 = new melleria.controls.Label();
            this.lblFrequency2 = new melleria.controls.Label();
            this.lblResult2 = new melleria.controls.Label();
            this.grbRatio = new System.Windows.Forms.GroupBox();
            this.lblRatio = new melleria.controls.Label();
            this.lvwMeasurement = new System.Windows.Forms.ListView();
            this.columnHeaderName = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderFrequency = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderMultiplier = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderDivisor = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderResult = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderDirection = new System.Windows.Forms.ColumnHeader();
            this.menuStripMain.SuspendLayout();
            this.toolStripMain.SuspendLayout();
            this.grbFrequency1.SuspendLayout();
            this.grbFrequency2.SuspendLayout();
            this.grbRatio.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStripMain
            // 
            this.menuStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuFrequency});
            this.menuStripMain.Location = new System.Drawing.Point(0, 0);
            this.menuStripMain.Name = "menuStripMain";
            this.menuStripMain.ShowItemToolTips = true;
            this.menuStripMain.Size = new System.Drawing.Size(390, 24);
            this.menuStripMain.TabIndex = 3;
            this.menuStripMain.Text = "Frequency";
            this.menuStripMain.Visible = false;
            // 
            // toolStripMenuFrequency
            // 
            this.toolStripMenuFrequency.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripMenuFrequency.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.toolStripMenuFrequency.Name = "toolStripMenuFrequency";
            this.toolStripMenuFrequency.Size = new System.Drawing.Size(70, 20);
            this.toolStripMenuFrequency.Text = "Frequency";
            this.toolStripMenuFrequency.Click += new System.EventHandler(this.toolStripMenuDiffCounter_Click);
            // 
            // toolStripMain
            // 
            this.toolStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonDiffCounter,
            this.toolStripSeparator1,
            this.toolStripSeparator2});
            this.toolStripMain.Location = new System.Drawing.Point(0, 0);
            this.toolStripMain.Name = "toolStripMain";
            this.toolStripMain.Size = new System.Drawing.Size(405, 25);
            this.toolStripMain.TabIndex = 4;
            this.toolStripMain.Text = "toolStripMain";
            // 
            // toolStripButtonDiffCounter
            // 
            this.toolStripButtonDiffCounter.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.toolStripButtonDiffCounter.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonDiffCounter.Image")));
            this.toolStripButtonDiffCounter.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonDiffCounter.Name = "toolStripButtonDiffCounter";
            this.toolStripButtonDiffCounter.Size = new System.Drawing.Size(78, 22);
            this.toolStripButtonDiffCounter.Text = "Frequency";
            this.toolStripButtonDiffCounter.Click += new System.EventHandler(this.toolStripMenuDiffCounter_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // imlLarge
            // 
            this.imlLarge.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imlLarge.ImageSize = new System.Drawing.Size(16, 16);
            this.imlLarge.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // headLine
            // 
            this.headLine.AutoSize = true;
            this.headLine.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.headLine.Cursor = System.Windows.Forms.Cursors.Default;
            this.headLine.Dock = System.Windows.Forms.DockStyle.Top;
            this.headLine.Location = new System.Drawing.Point(0, 0);
            this.headLine.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.headLine.Name = "headLine";
            this.headLine.Size = new System.Drawing.Size(771, 10);
            this.headLine.TabIndex = 5;
            // 
            // grbFrequency1
            // 
            this.grbFrequency1.Controls.Add(this.lblFactor1);
            this.grbFrequency1.Controls.Add(this.lblTeiler1);
            this.grbFrequency1.Controls.Add(this.lblFrequency1);
            this.grbFrequency1.Controls.Add(this.lblResult1);
            this.grbFrequency1.Location = new System.Drawing.Point(95, 39);
            this.grbFrequency1.Name = "grbFrequency1";
            this.grbFrequency1.Size = new System.Drawing.Size(147, 112);
            this.grbFrequency1.TabIndex = 6;
            this.grbFrequency1.TabStop = false;
            this.grbFrequency1.Text = "Frequency 1";
            // 
            // lblFactor1
            // 
            this.lblFactor1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblFactor1.Location = new System.Drawing.Point(181, 18);
            this.lblFactor1.Name = "lblFactor1";
            this.lblFactor1.Size = new System.Drawing.Size(89, 29);
            this.lblFactor1.TabIndex = 1;
            this.lblFactor1.Text = "";
            this.lblFactor1.TextBackColor = System.Drawing.Color.White;
            // 
            // lblTeiler1
            // 
            this.lblTeiler1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblTeiler1.Location = new System.Drawing.Point(181, 64);
            this.lblTeiler1.Name = "lblTeiler1";
            this.lblTeiler1.Size = new System.Drawing.Size(89, 29);
            this.lblTeiler1.TabIndex = 2;
            this.lblTeiler1.Text = "";
            this.lblTeiler1.TextBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            // 
            // lblFrequency1
            // 
            this.lblFrequency1.BackColor = System.Drawing.Color.White;
            this.lblFrequency1.Location = new System.Drawing.Point(27, 41);
            this.lblFrequency1.Name = "lblFrequency1";
            this.lblFrequency1.Size = new System.Drawing.Size(89, 29);
            this.lblFrequency1.TabIndex = 0;
            this.lblFrequency1.Text = "";
            this.lblFrequency1.TextBackColor = System.Drawing.Color.White;
            // 
            // lblResult1
            // 
            this.lblResult1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblResult1.Location = new System.Drawing.Point(314, 41);
            this.lblResult1.Name = "lblResult1";
            this.lblResult1.Size = new System.Drawing.Size(89, 29);
            this.lblResult1.TabIndex = 7;
            this.lblResult1.Text = "";
            this.lblResult1.TextBackColor = System.Drawing.Color.White;
            // 
            // grbFrequency2
            // 
            this.grbFrequency2.Controls.Add(this.lblFactor2);
            this.grbFrequency2.Controls.Add(this.lblTeiler2);
            this.grbFrequency2.Controls.Add(this.lblFrequency2);
            this.grbFrequency2.Controls.Add(this.lblResult2);
            this.grbFrequency2.Location = new System.Drawing.Point(95, 269);
            this.grbFrequency2.Name = "grbFrequency2";
            this.grbFrequency2.Size = new System.Drawing.Size(135, 112);
            this.grbFrequency2.TabIndex = 7;
            this.grbFrequency2.TabStop = false;
            this.grbFrequency2.Text = "Frequency 2";
            // 
            // lblFactor2
            // 
            this.lblFactor2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblFactor2.Location = new System.Drawing.Point(134, 19);
            this.lblFactor2.Name = "lblFactor2";
            this.lblFactor2.Size = new System.Drawing.Size(89, 29);
            this.lblFactor2.TabIndex = 1;
            this.lblFactor2.Text = "";
            this.lblFactor2.TextBackColor = System.Drawing.Color.White;
            // 
            // lblTeiler2
            // 
            this.lblTeiler2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblTeiler2.Location = new System.Drawing.Point(134, 65);
            this.lblTeiler2.Name = "lblTeiler2";
            this.lblTeiler2.Size = new System.Drawing.Size(89, 29);
            this.lblTeiler2.TabIndex = 2;
            this.lblTeiler2.Text = "";
            this.lblTeiler2.TextBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            // 
            // lblFrequency2
            // 
            this.lblFrequency2.BackColor = System.Drawing.Color.White;
            this.lblFrequency2.Location = new System.Drawing.Point(27, 41);
            this.lblFrequency2.Name = "lblFrequency2";
            this.lblFrequency2.Size = new System.Drawing.Size(89, 29);
            this.lblFrequency2.TabIndex = 0;
            this.lblFrequency2.Text = "";
            this.lblFrequency2.TextBackColor = System.Drawing.Color.White;
            // 
            // lblResult2
            // 
            this.lblResult2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblResult2.Location = new System.Drawing.Point(314, 41);
            this.lblResult2.Name = "lblResult2";
            this.lblResult2.Size = new System.Drawing.Size(89, 29);
            this.lblResult2.TabIndex = 7;
            this.lblResult2.Text = "";
            this.lblResult2.TextBackColor = System.Drawing.Color.White;
            // 
            // grbRatio
            // 
            this.grbRatio.Controls.Add(this.lblRatio);
            this.grbRatio.Location = new System.Drawing.Point(95, 157);
            this.grbRatio.Name = "grbRatio";
            this.grbRatio.Size = new System.Drawing.Size(116, 112);
            this.grbRatio.TabIndex = 8;
            this.grbRatio.TabStop = false;
            this.grbRatio.Text = "Ratio ";
            // 
            // lblRatio
            // 
            this.lblRatio.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.lblRatio.Location = new System.Drawing.Point(314, 41);
            this.lblRatio.Name = "lblRatio";
            this.lblRatio.Size = new System.Drawing.Size(89, 29);
            this.lblRatio.TabIndex = 7;
            this.lblRatio.Text = "";
            this.lblRatio.TextBackColor = System.Drawing.Color.White;
            // 
            // lvwMeasurement
            // 
            this.lvwMeasurement.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderName,
            this.columnHeaderFrequency,
            this.columnHeaderMultiplier,
            this.columnHeaderDivisor,
            this.columnHeaderResult});
            this.lvwMeasurement.Cursor = System.Windows.Forms.Cursors.Default;
            this.lvwMeasurement.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvwMeasurement.GridLines = true;
            listViewGroup34.Header = "Measurement ";
            listViewGroup34.Name = "listViewGroupMeasurement";
            listViewGroup35.Header = "Result";
            listViewGroup35.Name = "listViewGroupResult";
            this.lvwMeasurement.Groups.AddRange(new System.Windows.Forms.ListViewGroup[] {
            listViewGroup34,
            listViewGroup35});
            listViewItem1.Group = listViewGroup34;
            listViewItem1.ToolTipText = "Measurement of sensor 1 (r_1 = f_1* m_1/d_1)";
            listViewItem1.UseItemStyleForSubItems = false;
            listViewItem2.Group = listViewGroup34;
            listViewItem2.ToolTipText = "Measurement of sensor 2 (r_2 = f_2* m_2/d_2)";
            listViewItem2.UseItemStyleForSubItems = false;
            listViewItem3.Group = listViewGroup35;
            listViewItem3.ToolTipText = "Ratio: (r_1 - r_2 )/r_2";
            this.lvwMeasurement.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem1,
            listViewItem2,
            listViewItem3});
            this.lvwMeasurement.Location = new System.Drawing.Point(0, 10);
            this.lvwMeasurement.Name = "lvwMeasurement";
            this.lvwMeasurement.ShowItemToolTips = true;
            this.lvwMeasurement.Size = new System.Drawing.Size(771, 405);
            this.lvwMeasurement.TabIndex = 9;
            this.lvwMeasurement.UseCompatibleStateImageBehavior = false;
            this.lvwMeasurement.View = System.Windows.Forms.View.Details;
            // 
            // columnHeaderName
            // 
            this.columnHeaderName.Text = "Name";
            this.columnHeaderName.Width = 76;
            // 
            // columnHeaderFrequency
            // 
            this.columnHeaderFrequency.Text = "Frequency f_i [Hz]";
            this.columnHeaderFrequency.Width = 130;
            // 
            // columnHeaderMultiplier
            // 
            this.columnHeaderMultiplier.Text = "Multiplier m_i";
            this.columnHeaderMultiplier.Width = 89;
            // 
            // columnHeaderDivisor
            // 
            this.columnHeaderDivisor.Text = "Divisor d_i";
            this.columnHeaderDivisor.Width = 91;
            // 
            // columnHeaderResult
            // 
            this.columnHeaderResult.Text = "Results r_i";
            this.columnHeaderResult.Width = 91;
            // 
            // columnHeaderDirection
            // 
            this.columnHeaderDirection.Text = "Direction s_i";
            this.columnHeaderDirection.Width = 81;
            // 
            // Os32MonitorDS230FrequencyInterface
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lvwMeasurement);
            this.Controls.Add(this.grbRatio);
            this.Controls.Add(this.grbFrequency2);
            this.Controls.Add(this.grbFrequency1);
            this.Controls.Add(this.headLine);
            this.Name = "Os32MonitorDS230FrequencyInterface";
            this.Size = new System.Drawing.Size(771, 415);
            this.menuStripMain.ResumeLayout(false);
            this.menuStripMain.PerformLayout();
            this.toolStripMain.ResumeLayout(false);
            this.toolStripMain.PerformLayout();
            this.grbFrequency1.ResumeLayout(false);
            this.grbFrequency2.ResumeLayout(false);
            this.grbRatio.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
        #endregion
    }
}
