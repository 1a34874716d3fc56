/*
 * A WinForms user control that shows two sensor rows (frequency, scaling factors, scaled result)
 * and one divergence row, and drives an "OPU" menu item and tool button. Every list cell is found
 * by the subitem Name given in InitSourceItem or InitListViewDivergence, so the update methods
 * depend on those names. The constructor must run InitData first, because it builds the designer
 * controls and adds the subitems. Update(Unit, Firmware) shows or hides the menu according to the
 * connected unit. Starting and Stopping move _State between Idle and Run and switch the shared
 * plugin's IsActive flag. Public update methods may be called from any thread, because each one
 * marshals itself onto the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Resources;
using System.ComponentModel.Design;

namespace melleria.Os32PlugIns.Monitor
{
    public partial class Os32MonitorDS230BGInterface : UserControl
    {        
        #region Fields

        /// <summary>
        /// Starts as Down, but InitData sets it to Idle before the constructor returns. After that
        /// it only ever holds Idle, Stop, Start or Run.
        /// </summary>
        private MonitorState _State = MonitorState.Down;
        /// <summary>
        /// Created by the field initializer, so it already exists when InitData hands this control
        /// to it as its Interface.
        /// </summary>
        private Os32MonitorDS230BGPlugin _PlugIn = new Os32MonitorDS230BGPlugin();
        /// <summary>
        /// Set only by Update(Unit, Firmware): true when the unit name starts with DS230 and the
        /// firmware sorts at or after DS23004A.
        /// </summary>
        bool _IsCorrectUnitVersion = false;
        /// <summary>
        /// Backing field for IsAvailable. Always write it through the property, because the setter
        /// also changes the tool strip items and the state.
        /// </summary>
        bool _IsAvailable = false;
        #endregion
        #region Properties
        /// <summary>
        /// Gets or sets the text of the Headline.
        /// </summary>
        public string HeadLineText
        {
            get { return headLine.HeadLineText; }
            set { 
                this.headLine.HeadLineText = value; 
            }
        }

        /// <summary>
        /// Gets the current monitor state.
        /// </summary>
        public MonitorState State
        {
            get { return _State; }
        }
        #endregion
        #region Public
        /// <summary>
        /// The default constructor names the control after its own type name.
        /// </summary>
        public Os32MonitorDS230BGInterface()
        {
            InitData(this.GetType().Name);
        }

        public Os32MonitorDS230BGInterface(string Name)
        {
            InitData(Name);
        }
        #endregion Public
        #region Public Interface
        /// <summary>
        /// Shared by both constructors. InitializeComponent must run first, because every later
        /// line uses controls and list items that it creates.
        /// </summary>
        private void InitData(string Name)
        {
            InitializeComponent();
            this.DoubleBuffered = true;

            // To automatically show the interface in to the plugin
            _PlugIn.Interface = this;

            // Overwrites the designer-assigned Name. This Name is also the name sent in
            // NewMonitorStarting events.
            this.Name = Name;

            _PlugIn.IsActive = false;
            _State = MonitorState.Idle;
            // The property setter hides all four tool strip items and forces _State back to Idle.
            // The two lines after it also disable the menu and button.
            IsAvailable = false;
            toolStripMenuOPU.Tag = "DS230";
            toolStripMenuOPU.Enabled = false;
            toolStripButtonLoad.Tag = "DS230";
            toolStripButtonLoad.Enabled = false;
            toolStripSeparator1.Tag = "DS230";
            toolStripSeparator2.Tag = "DS230";

            InitListView();
            InitListViewDivergence();
        }

        /// <summary>
        /// Items[0] is "Sensor 1" and Items[1] is "Sensor 2", both created in the designer.
        /// Accessing them by index assumes that designer order.
        /// </summary>
        private void InitListView()
        {
            InitSourceItem(this.lvwMeasurement.Items[0]);
            InitSourceItem(this.lvwMeasurement.Items[1]);
        }

        /// <summary>
        /// Adds seven subitems after the item's own text, so the row fills the eight columns in
        /// order: Name, Frequency, X Factor, / Factor, +/- Value, Decimal Point, Scaled Input,
        /// Units. The Name passed for each subitem is the key that later updates look up; the
        /// columns' display texts are not used.
        /// </summary>
        private void InitSourceItem(ListViewItem item)
        {
            ListViewItem.ListViewSubItem subItem = item.SubItems.Add(GetNewListViewSubItem(item, "Frequency", "0"));
            item.SubItems.Add(GetNewListViewSubItem(item, "X Factor", "1"));
            item.SubItems.Add(GetNewListViewSubItem(item, "/ Factor", "1"));
            item.SubItems.Add(GetNewListViewSubItem(item, "+/- Value", "0"));
            item.SubItems.Add(GetNewListViewSubItem(item, "Decimal Point", "0"));
            
            ListViewItem.ListViewSubItem subItemResult;
            item.SubItems.Add(subItemResult= GetNewListViewSubItem(item, "Result", "0"));
            // The result cell is bold from the start. For this to show, the designer sets
            // UseItemStyleForSubItems to false on these items.
            subItemResult.Font = new Font(item.Font, FontStyle.Bold);

            item.SubItems.Add(GetNewListViewSubItem(item, "Units", "0"));

        }
        /// <summary>
        /// Returns a subitem tied to Owner whose Name is the lookup key used by Item.SubItems[name]
        /// and by the parameter update loops.
        /// </summary>
        private ListViewItem.ListViewSubItem GetNewListViewSubItem(ListViewItem Owner, string Name, string Text)
        {
            ListViewItem.ListViewSubItem item = new ListViewItem.ListViewSubItem(Owner, Text);
            item.Name = Name;
            return item;
        }

        /// <summary>
        /// Start monitoring.
        /// </summary>
        /// <returns>success</returns>
        public bool Starting()
        {
            // Succeeds only from Idle. Within one call the state passes through Start to Run. From
            // any other state it returns false and changes nothing.
            bool result = false;
            if (_State == MonitorState.Idle)
            {
                _State = MonitorState.Start;
                _PlugIn.IsActive = true;
                toolStripMenuOPU.Checked = true;
                // The load button stays disabled while monitoring runs; Stopping enables it again.
                toolStripButtonLoad.Enabled = false;
                _State = MonitorState.Run;
                // Called after Checked changes, so the tooltips follow the new checked state.
                this.UpdateMenu();
                result = true;
            }
            return (result);
        }

        /// <summary>
        /// Stop monitoring.
        /// </summary>
        /// <returns></returns>
        public bool Stopping()
        {
            // Returns false when nothing is running or a stop is already under way. Otherwise it
            // ends in Idle and returns true.
            if(_State == MonitorState.Idle)
            {
                return (false);
            }
            if(_State == MonitorState.Stop)
            {
                return (false);
            }
            _State = MonitorState.Stop;
            toolStripMenuOPU.Checked = false;
            toolStripButtonLoad.Enabled = true;
            _PlugIn.IsActive = false;
            _State = MonitorState.Idle;
            UpdateMenu();
            return (true);
        }

        /// <summary>
        /// Writes frequency f and result r into the Sensor 1 row. A call from a worker thread
        /// blocks until the UI thread has run it.
        /// </summary>
        public void UpdateSensor1(string f, string r)
        {
            if (this.InvokeRequired)
            {
                // The string array converts to object[] by array covariance, so f and r arrive as
                // the two separate arguments of the re-invoked method.
                this.Invoke(new System.Action<string,string>(this.UpdateSensor1), new[] { f, r});
                return;
            }
            // Layout is suspended while both cells change, so the list lays out once, in
            // PerformLayout.
            this.lvwMeasurement.SuspendLayout();
            UpdateSubItems(this.lvwMeasurement.Items[0], "Frequency", f);
            UpdateSubItems(this.lvwMeasurement.Items[0], "Result", r);
            this.lvwMeasurement.ResumeLayout(false);
            this.lvwMeasurement.PerformLayout();
        }
        /// <summary>
        /// Same as UpdateSensor1, but for the "Sensor 2" row, Items[1].
        /// </summary>
        public void UpdateSensor2(string f, string r)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new System.Action<string, string>(this.UpdateSensor2), new[] { f, r });
                return;
            }
            this.lvwMeasurement.SuspendLayout();
            UpdateSubItems(this.lvwMeasurement.Items[1], "Frequency", f);
            UpdateSubItems(this.lvwMeasurement.Items[1], "Result", r);
            this.lvwMeasurement.ResumeLayout(false);
            this.lvwMeasurement.PerformLayout();
        }
        /// <summary>
        /// Writes Value into the single divergence row, in its "Value" subitem, shown under "Value
        /// [%]".
        /// </summary>
        public void UpdateDivergence(string Value)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new System.Action<string>(this.UpdateDivergence), new[] { Value });
                return;
            }
            this.lvwMeasurementDivergence.SuspendLayout();
            UpdateSubItems(this.lvwMeasurementDivergence.Items[0], "Value", Value);
            this.lvwMeasurementDivergence.ResumeLayout(false);
            this.lvwMeasurementDivergence.PerformLayout();
        }
        /// <summary>
        /// Gives the designer's "Divergence" item one bold subitem named "Value", which fills the
        /// second column.
        /// </summary>
        private void InitListViewDivergence()
        {
            ListViewItem item = this.lvwMeasurementDivergence.Items[0];

            ListViewItem.ListViewSubItem subItem;
            item.SubItems.Add(subItem = GetNewListViewSubItem(item, "Value", "0"));
            subItem.Font = new Font(item.Font, FontStyle.Bold);
        }
        /// <summary>
        /// Returns false and does no work when the text is unchanged. Otherwise it sets the text,
        /// bolds a "Result" cell that has lost its bold font, and invalidates only that cell's
        /// bounds. An unknown SubItemsName makes the indexer return null.
        /// </summary>
        private bool UpdateSubItems(ListViewItem Item, string SubItemsName, string NewText)
        {
            ListViewItem.ListViewSubItem SubItem = Item.SubItems[SubItemsName];
            if(SubItem.Text.Equals(NewText))
            {
                return false;
            }
            if(SubItemsName.Equals("Result"))
            {
                if (!SubItem.Font.Bold)
                    SubItem.Font = new Font(SubItem.Font, FontStyle.Bold);
            }
            SubItem.Text = NewText;
            Rectangle rc = SubItem.Bounds;
            lvwMeasurement.Invalidate(rc);
            return true;
        }
        /// <summary>
        /// Handles plugin variables by their Code: ":4" writes Sensor 1's frequency and ":5" writes
        /// Sensor 2's. ":1", ":2", other codes and a null Source are ignored.
        /// </summary>
        public void Update(Variable Source)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new System.Action<Variable>(this.Update), new[] { Source });
                return;
            }

            if(Source !=null)
            {
                switch (Source.Code.Value)
                {
                    case ":1":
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

        /// <summary>
        /// Copies DisplayValue into Sensor 1's Frequency cell, skipping the write when the text is
        /// already equal.
        /// </summary>
        private void UpdateFrequency1(Variable Source)
        {
            ListViewItem item = lvwMeasurement.Items[0];
            ListViewItem.ListViewSubItem subItem = item.SubItems["Frequency"];

            if (subItem.Text.Equals(Source.DisplayValue))
                return;

            subItem.Text = Source.DisplayValue;
        }
        private void UpdateFrequency2(Variable Source)
        {
            ListViewItem item = lvwMeasurement.Items[1];
            ListViewItem.ListViewSubItem subItem = item.SubItems["Frequency"];

            if (subItem.Text.Equals(Source.DisplayValue))
                return;

            subItem.Text = Source.DisplayValue;
        }
        public void SetupFamilyName(string FamilyName)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new System.Action<string>(this.SetupFamilyName), new[] { FamilyName });
                return;
            }
        }

        /// <summary>
        /// The plugin can be activated only while the OPU menu item is checked. When it is
        /// unchecked, any Value deactivates it.
        /// </summary>
        public void SetActive(bool Value)
        {
            if (toolStripMenuOPU.Checked)
            {
                _PlugIn.IsActive = Value;
            }
            else
            {
                _PlugIn.IsActive = false;
            }
        }
        /// <summary>
        /// Setting true checks the menu item and enables its drop-down items. Setting false
        /// unchecks and disables them, and deactivates the plugin through SetActive. The getter
        /// reports the checked state.
        /// </summary>
        public bool IsSelect 
        {
            set
            {
                toolStripMenuOPU.Checked = value;
                foreach (ToolStripItem item in toolStripMenuOPU.DropDownItems)
                {
                    item.Enabled = value;
                }
                if (!value)
                {
                    this.SetActive(value);
                }
            }
            get
            {
                return (toolStripMenuOPU.Checked);
            }
        }
        /// <summary>
        /// Returns null for a null document. Otherwise it returns a "DiffCounter" element, which
        /// contains the plugin data's XML when that is not null.
        /// </summary>
        public XmlNode GetXml(XmlDocument XmlDoc)
        {
            if (XmlDoc == null)
                return (null);
            XmlNode XMLNode;
            XMLNode = XmlDoc.CreateElement("DiffCounter");
            XmlNode InternalXmlNode;
            if ((InternalXmlNode = _PlugIn.Data.GetXml(XmlDoc)) != null)
                XMLNode.AppendChild(InternalXmlNode);
            return (XMLNode);
        }

        /// <summary>
        /// A null or empty Unit disables the menu and button, deactivates the plugin and returns. A
        /// known unit instead sets visibility.
        /// </summary>
        public void Update(string Unit, string Firmware)
        {
            if (string.IsNullOrEmpty(Unit))
            {
                if (toolStripMenuOPU.Enabled)
                {
                    toolStripMenuOPU.Enabled = false;
                    toolStripButtonLoad.Enabled = false;
                }
                if (_PlugIn.IsActive)
                {
                    _PlugIn.IsActive = false;
                }
                _IsCorrectUnitVersion = false;
                return;
            }
            _IsCorrectUnitVersion = false;
            // Only the first five characters are compared, so "DS230BG" becomes "DS230". A name
            // shorter than five characters is used whole, and the comparison ignores case.
            string Test = Unit.Length > 5 ? Unit.Remove(5) : Unit;
            if (Test.ToUpper().Equals("DS230"))
            {
                // A string comparison, not a numeric one. For example, "DS23005B" compares at or
                // after "DS23004A" and passes, while "DS23003Z" fails.
                if (Firmware.ToUpper().CompareTo("DS23004A") >= 0)
                {
                    _IsCorrectUnitVersion = true;
                }
            }
            if (_IsCorrectUnitVersion)
            {
                toolStripMenuOPU.Visible = true;
                toolStripButtonLoad.Visible = true;
                toolStripMenuOPU.Enabled = true;
                // The menu is enabled but the load button stays disabled, and the plugin is
                // activated if it is not already active.
                toolStripButtonLoad.Enabled = false;
                if (!_PlugIn.IsActive)
                {
                    _PlugIn.IsActive = true;
                }
            }
            else
            {
                toolStripMenuOPU.Visible = false;
                toolStripButtonLoad.Visible = false;
            }
        }
        #endregion Public Interface

        #region Private
        /// <summary>
        /// The "Click for selection" tooltip appears only when the menu item is enabled but
        /// unchecked. In every other case both tooltips are cleared and the button's automatic
        /// tooltip is turned off.
        /// </summary>
        private void UpdateMenu()
        {
            if(toolStripMenuOPU.Enabled)
            {
                if(toolStripMenuOPU.Checked)
                {
                    toolStripMenuOPU.ToolTipText = "";
                    toolStripButtonLoad.ToolTipText = "";
                    toolStripButtonLoad.AutoToolTip = false;
                }
                else
                {
                    toolStripMenuOPU.ToolTipText = "Click for selection";
                    toolStripButtonLoad.ToolTipText = "Click for selection";
                    toolStripButtonLoad.AutoToolTip = true;
                }
            }
            else
            {
                toolStripMenuOPU.ToolTipText = "";
                toolStripButtonLoad.ToolTipText = "";
                toolStripButtonLoad.AutoToolTip = false;
            }
        }

        /// <summary>
        /// Finds the row whose text equals Parameter.Group, such as "Sensor 1", then the subitem
        /// whose Name equals Parameter.Text. It returns quietly if either is missing.
        /// </summary>
        public void UpdateInterfaceParameterValue(MonitorParameter Parameter)
        {
            if (lvwMeasurement.InvokeRequired)
            {
                lvwMeasurement.Invoke(new Action<MonitorParameter>(UpdateInterfaceParameterValue), new object[] { Parameter });
                return;
            }
            if (Parameter == null)
                return;
            string Name = Parameter.Group;
            ListViewItem lviGroup = null;
            foreach (ListViewItem item in lvwMeasurement.Items)
            {
                if (item.Text.Equals(Name))
                {
                    lviGroup = item;
                    break;
                }
            }
            if (lviGroup == null)
                return;

            string Key = Parameter.Text;
            ListViewItem.ListViewSubItem SubItem = null;
            foreach (ListViewItem.ListViewSubItem item in lviGroup.SubItems)
            {
                if (item.Name.Equals(Key))
                {
                    SubItem = item;
                    break;
                }
            }
            if (SubItem == null)
                return;
            // A "Direction" subitem shows "-" for a value of 0 and "+" for any other value. All
            // other subitems show the value's ToString.
            if (Key.Equals("Direction"))
            {
                if (Parameter.Value == 0) SubItem.Text = "-";
                else SubItem.Text = "+";
            }
            else
            {
                SubItem.Text = Parameter.Value.ToString();
            }
        }

        /// <summary>
        /// Same row and subitem lookup as the MonitorParameter overload, but it writes Value
        /// unchanged, with no Direction mapping.
        /// </summary>
        public void UpdateInterfaceParameterValue(string Group, string Text, string Value)
        {
            if (lvwMeasurement.InvokeRequired)
            {
                lvwMeasurement.Invoke(new Action<string, string, string>(UpdateInterfaceParameterValue), new object[] { Group, Text, Value });
                return;
            }
            ListViewItem lviGroup = null;
            foreach (ListViewItem item in lvwMeasurement.Items)
            {
                if (item.Text.Equals(Group))
                {
                    lviGroup = item;
                    break;
                }
            }
            if (lviGroup == null)
                return;

            ListViewItem.ListViewSubItem SubItem = null;
            foreach (ListViewItem.ListViewSubItem item in lviGroup.SubItems)
            {
                if (item.Name.Equals(Text))
                {
                    SubItem = item;
                    break;
                }
            }
            if (SubItem == null)
                return;
            SubItem.Text = Value;
        }

        /// <summary>
        /// Colours the matched cell by Parameter.Status: 2 is red, 3 orange, 4 green, and anything
        /// else black. It then repaints the whole list.
        /// </summary>
        public void UpdateInterfaceParameterStatus(MonitorParameter Parameter)
        {
            if (lvwMeasurement.InvokeRequired)
            {
                lvwMeasurement.Invoke(new Action<MonitorParameter>(UpdateInterfaceParameterStatus), new object[] { Parameter });
                return;
            }
            if (Parameter == null)
                return;
            string Name = Parameter.Group;
            ListViewItem lviGroup = null;
            foreach (ListViewItem item in lvwMeasurement.Items)
            {
                if (item.Text.Equals(Name))
                {
                    lviGroup = item;
                    break;
                }
            }
            if (lviGroup == null)
                return;

            string Key = Parameter.Text;
            ListViewItem.ListViewSubItem SubItem = null;
            foreach (ListViewItem.ListViewSubItem item in lviGroup.SubItems)
            {
                if (item.Name.Equals(Key))
                {
                    SubItem = item;
                    break;
                }
            }
            if (SubItem == null)
                return;
            Color c;
            switch (Parameter.Status)
            {
                case 2:
                    c = Color.Red;
                    break;
                case 3:
                    c = Color.Orange;
                    break;
                case 4:
                    c = Color.Green;
                    break;
                default:
                    c = Color.Black;
                    break;
            }

            SubItem.ForeColor = c;

            lvwMeasurement.Refresh();
        }
        /// <summary>
        /// Each helper checks for a thread switch on its own, so this may be called from any
        /// thread.
        /// </summary>
        public void SetGroupName(string Name)
        {
            SetGroupNameToMenuStripMain(Name);
            SetGroupNameToToolStripMenuFrequency(Name);
            SetGroupNameToToolStripButtonDiffCounter(Name);
            SetGroupNameToHeadLineText(Name);
        }
        /// <summary>
        /// For example, Name "Unit A" gives "Unit A: OPU". A null or empty Name gives "Safety Unit:
        /// OPU". Any exception raised while setting the text is caught and not rethrown.
        /// </summary>
        private void SetGroupNameToMenuStripMain(string Name)
        {
            if (this.menuStripMain.InvokeRequired)
            {
                this.menuStripMain.Invoke(new System.Action<string>(this.SetGroupNameToMenuStripMain), new[] { Name });
                return;
            }
            try
            {
                if (string.IsNullOrEmpty(Name))
                {
                    this.menuStripMain.Text = "Safety Unit: OPU";
                }
                else
                {
                    this.menuStripMain.Text = "" + Name + ": OPU";
                }
            }
            catch (Exception e)
            {
                string s = e.Message;
            }
        }
        private void SetGroupNameToToolStripMenuFrequency(string Name)
        {
            // A ToolStripItem is not a Control, so the thread check uses the tool strip that owns
            // it.
            if (this.toolStripMenuOPU.Owner.InvokeRequired)
            {
                this.toolStripMenuOPU.Owner.Invoke(new System.Action<string>(this.SetGroupNameToToolStripMenuFrequency), new[] { Name });
                return;
            }
            try
            {
                if (string.IsNullOrEmpty(Name))
                {
                    this.toolStripMenuOPU.Text = "Safety Unit: OPU";
                }
                else
                {
                    this.toolStripMenuOPU.Text = "" + Name + ": OPU";
                }
            }
            catch (Exception e)
            {
                string s = e.Message;
            }
        }
        private void SetGroupNameToToolStripButtonDiffCounter(string Name)
        {
            if (this.toolStripButtonLoad.Owner.InvokeRequired)
            {
                this.toolStripButtonLoad.Owner.Invoke(new System.Action<string>(this.SetGroupNameToToolStripButtonDiffCounter), new[] { Name });
                return;
            }
            try
            {
                if (string.IsNullOrEmpty(Name))
                {
                    this.toolStripButtonLoad.Text = "Safety Unit: OPU";
                }
                else
                {
                    this.toolStripButtonLoad.Text = "" + Name + ": OPU";
                }
            }
            catch (Exception e)
            {
                string s = e.Message;
            }
        }
        /// <summary>
        /// For example, Name "Unit A" gives the headline "Monitor: Unit A OPU Viewer". A null or
        /// empty Name gives "Monitor: Safety Unit OPU Viewer".
        /// </summary>
        private void SetGroupNameToHeadLineText(string Name)
        {
            if (this.headLine.InvokeRequired)
            {
                this.headLine.Invoke(new System.Action<string>(this.SetGroupNameToHeadLineText), new[] { Name });
                return;
            }
            try
            {
                if (string.IsNullOrEmpty(Name))
                {
                    this.headLine.HeadLineText = "Monitor: Safety Unit OPU Viewer";
                }
                else
                {
                    this.headLine.HeadLineText = "Monitor: " + Name + " OPU Viewer";
                }
            }
            catch (Exception e)
            {
                string s = e.Message;
            }
        }
        /// <summary>
        /// Switches the headline, the control and both lists between a yellow scheme on Info colour
        /// (safety unit) and a royal-blue scheme on Window colour.
        /// </summary>
        public void SetToSafetyUnit(bool IsSafetyUnit)
        {
            if (this.InvokeRequired)
            {
                // A bool cannot be passed through array covariance, so the argument is boxed into
                // an explicit object[].
                this.Invoke(new System.Action<bool>(this.SetToSafetyUnit), new object[] { IsSafetyUnit });
                return;
            }
            if (IsSafetyUnit)
            {
                this.headLine.TextColor = System.Drawing.Color.Black;
                this.headLine.GradientColorBegin = System.Drawing.Color.Yellow;
                this.BackColor = System.Drawing.SystemColors.Info;
                this.lvwMeasurement.BackColor = System.Drawing.SystemColors.Info;
                this.lvwMeasurementDivergence.BackColor = System.Drawing.SystemColors.Info;
            }
            else
            {
                this.headLine.TextColor = System.Drawing.SystemColors.ControlLightLight;
                this.headLine.GradientColorBegin = System.Drawing.Color.RoyalBlue;
                this.BackColor = System.Drawing.SystemColors.Window;
                this.lvwMeasurement.BackColor = System.Drawing.SystemColors.Window;
                this.lvwMeasurementDivergence.BackColor = System.Drawing.SystemColors.Window;
            }
        }

        /// <summary>
        /// Setting false deactivates the plugin, hides and disables all four tool strip items, and
        /// forces Idle. Setting true shows and enables the menu item, button and first separator,
        /// while the second separator stays hidden.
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
                if (!value)
                {
                    _PlugIn.IsActive = false;
                    AcivateToolStripItem(toolStripMenuOPU, false, false);
                    AcivateToolStripItem(toolStripButtonLoad, false, false);
                    AcivateToolStripItem(toolStripSeparator1, false, false);
                    AcivateToolStripItem(toolStripSeparator2, false, false);
                    _State = MonitorState.Idle;
                }
                else
                {
                    AcivateToolStripItem(toolStripMenuOPU, true, true);
                    AcivateToolStripItem(toolStripButtonLoad, true, true);
                    AcivateToolStripItem(toolStripSeparator1, true, true);
                    AcivateToolStripItem(toolStripSeparator2, false, false);
                }
            }
        }
        /// <summary>
        /// Sets Visible and then Enabled on Item.
        /// </summary>
        private void AcivateToolStripItem(ToolStripItem Item, bool Visible, bool Enabled)
        {
            Item.Visible = Visible;
            Item.Enabled = Enabled;
        }
        #endregion Private Interface
        #region ToolStrip
        /// <summary>
        /// Raised when the unchecked OPU menu item or load button is clicked. The arguments carry
        /// this control's Name, its current state and Start.
        /// </summary>
        public event EventHandler<ActivityChangingEventArgs> NewMonitorStarting;

        private void OnNewMonitorStarting(object sender, MonitorState CurrentState, MonitorState NewState)
        {
            if (NewMonitorStarting != null)
            {
                NewMonitorStarting(sender, new ActivityChangingEventArgs(this.Name, CurrentState, NewState));
            }
        }

        /// <summary>
        /// The designer wires both the menu item and the load button to this handler, and the
        /// sender passed on is always the menu item. The handler does not change _State itself.
        /// </summary>
        private void toolStripMenuDiffCounter_Click(object sender, EventArgs e)
        {
            if (!toolStripMenuOPU.Checked)
            {
                OnNewMonitorStarting(this.toolStripMenuOPU, this._State, MonitorState.Start);
            }
        }

        /// <summary>
        /// The host receives the designer's menu item, tool strip and plugin through these
        /// properties. Browsable(false) keeps them out of the designer's property grid.
        /// </summary>
        [Browsable(false)]
        public ToolStripMenuItem Menu { get { return toolStripMenuOPU; } }

        [Browsable (false)]
        public StatusStrip StatusStripMain { get { return null; } }

        [Browsable (false)]
        public ToolStrip ToolStripMain { get { return toolStripMain; } }

        public Os32MonitorDS230BGPlugin Os32MonitorPlugin { get { return _PlugIn; } }
        #endregion
    }
}
