/*
 * Shows the plug-in's parameter menus in a column tree and runs commands over all parameters. The
 * tree's rows come from a ParameterListModel that UpdateTree rebuilds around the given menus, and
 * that model gets this control's refresh and message-box callbacks. The public Update methods may
 * be called from any thread and move to the UI thread first: those using Invoke wait for it, those
 * using BeginInvoke return at once. Safety flows in two steps: UpdateIsSafety stores the flag, and
 * UpdateUnitSafetyInformation combines it with the unit's state to lock or unlock editing. Menu
 * clicks wrap parameter-list methods into operations queued on the plug-in's Scheduler.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

using Aga.Controls.Tree;
using Aga.Controls.Tree.NodeControls;

using melleria.Os32PlugIns.ParameterInfo.Model;

namespace melleria.Os32PlugIns.ParameterInfo
{
    /// <summary>
    /// The view of the parameters plug-in: the unit's menus and parameters as a tree (values are
    /// edited in the Value column, each parameter has Read and Transmit in its context menu) and
    /// the commands over all parameters, which run as operations of the plug-in's Scheduler.
    /// </summary>
    public class Os32ParameterInterface : UserControl
    {
        private const string HeadLineText = "Parameters";

        private Os32ParameterPlugIn _Plugin = new Os32ParameterPlugIn("Parameters");
        /// <summary>
        /// Starts as an empty model, so the first UpdateTree call has an old model to dispose.
        /// </summary>
        private ParameterListModel _Model = new ParameterListModel();
        /// <summary>
        /// Kept here so that each model UpdateTree builds starts with the current safety state.
        /// </summary>
        private bool _IsSafety = false;

        private System.ComponentModel.IContainer components = null;
        private melleria.controls.HeadLine headLine;
        private MenuStrip menuStrip;
        private ToolStripMenuItem toolStripMenuItemReadAll;
        private ToolStripMenuItem toolStripMenuItemTransmitAll;
        private ToolStripMenuItem toolStripMenuItemTransmitChanged;
        private ToolStripMenuItem toolStripMenuItemActivateData;
        private ToolStripMenuItem toolStripMenuItemStoreEEProm;
        private ToolStripMenuItem toolStripMenuItemExportCsv;
        private TreeViewAdv tvwMain;
        private NodeTextBox mNodeTextBoxValue;

        public Os32ParameterInterface()
        {
            InitializeComponent();

            // Set before any plug-in call reaches the view: the plug-in and its list cast
            // Interface to this class.
            _Plugin.Interface = this;
            UpdateTree(_Plugin.ParameterListe.Menues);
        }

        /// <summary>
        /// Builds four columns bound to Name, Value, RangeMin and RangeMax: the first is 160 wide
        /// and left-aligned, the rest are 70 wide and right-aligned. Each box's EditorShowing goes
        /// to ShowEditor, but only the box at index 1, the Value box, has editing turned on.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Os32ParameterInterface));
            this.headLine = new melleria.controls.HeadLine();
            this.menuStrip = new MenuStrip();
            this.toolStripMenuItemReadAll = new ToolStripMenuItem("Read all", null, toolStripMenuItemReadAll_Click);
            this.toolStripMenuItemTransmitAll = new ToolStripMenuItem("Transmit all", null, toolStripMenuItemTransmitAll_Click);
            this.toolStripMenuItemTransmitChanged = new ToolStripMenuItem("Transmit changed", null, toolStripMenuItemTransmitChanged_Click);
            this.toolStripMenuItemActivateData = new ToolStripMenuItem("Activate data", null, toolStripMenuItemActivateData_Click);
            this.toolStripMenuItemStoreEEProm = new ToolStripMenuItem("Store EEPROM", null, toolStripMenuItemStoreEEProm_Click);
            this.toolStripMenuItemExportCsv = new ToolStripMenuItem("Export CSV ...", null, toolStripMenuItemExportCsv_Click);
            this.tvwMain = new TreeViewAdv();
            this.SuspendLayout();
            // 
            // headLine
            // 
            this.headLine.AutoSize = true;
            this.headLine.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.headLine.Dock = DockStyle.Top;
            this.headLine.HeadLineText = HeadLineText;
            this.headLine.Name = "headLine";
            // 
            // menuStrip
            // 
            this.toolStripMenuItemReadAll.Name = "toolStripMenuItemReadAll";
            this.toolStripMenuItemReadAll.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemReadAll.Image")));
            this.toolStripMenuItemTransmitAll.Name = "toolStripMenuItemTransmitAll";
            this.toolStripMenuItemTransmitAll.Image = ((System.Drawing.Image)(resources.GetObject("toolStripMenuItemTransmitAll.Image")));
            this.toolStripMenuItemTransmitChanged.Name = "toolStripMenuItemTransmitChanged";
            this.toolStripMenuItemActivateData.Name = "toolStripMenuItemActivateData";
            this.toolStripMenuItemStoreEEProm.Name = "toolStripMenuItemStoreEEProm";
            this.toolStripMenuItemExportCsv.Name = "toolStripMenuItemExportCsv";
            this.menuStrip.Dock = DockStyle.Top;
            this.menuStrip.LayoutStyle = ToolStripLayoutStyle.Flow;
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Items.AddRange(new ToolStripItem[] {
                this.toolStripMenuItemReadAll, this.toolStripMenuItemTransmitAll, this.toolStripMenuItemTransmitChanged,
                this.toolStripMenuItemActivateData, this.toolStripMenuItemStoreEEProm, this.toolStripMenuItemExportCsv });
            // 
            // tvwMain: Name and Value of each node, the limits of a parameter
            // 
            this.tvwMain.Dock = DockStyle.Fill;
            this.tvwMain.FullRowSelect = true;
            this.tvwMain.LoadOnDemand = true;
            this.tvwMain.Name = "tvwMain";
            this.tvwMain.UseColumns = true;
            string[] Headers = { "Name", "Value", "Minimum", "Maximum" };
            string[] Properties = { "Name", "Value", "RangeMin", "RangeMax" };
            for (int i = 0; i < Headers.Length; i++)
            {
                TreeColumn Column = new TreeColumn();
                Column.Header = Headers[i];
                Column.Width = i == 0 ? 160 : 70;
                this.tvwMain.Columns.Add(Column);
                NodeTextBox Box = new NodeTextBox();
                Box.DataPropertyName = Properties[i];
                Box.Column = i;
                Box.TextAlign = i == 0 ? HorizontalAlignment.Left : HorizontalAlignment.Right;
                Box.EditorShowing += ShowEditor;
                this.tvwMain.NodeControls.Add(Box);
            }
            this.mNodeTextBoxValue = (NodeTextBox)this.tvwMain.NodeControls[1];
            this.mNodeTextBoxValue.EditEnabled = true;
            // 
            // Os32ParameterInterface
            // 
            this.Controls.Add(this.tvwMain);
            this.Controls.Add(this.menuStrip);
            this.Controls.Add(this.headLine);
            this.DoubleBuffered = true;
            this.Name = "Os32ParameterInterface";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// The editor opens only on a parameter's value.
        /// </summary>
        private void ShowEditor(object sender, CancelEventArgs e)
        {
            // A menu row, or no selected row at all, cancels the editor.
            e.Cancel = !(tvwMain.CurrentNode != null && tvwMain.CurrentNode.Tag is ParameterItem);
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Os32ParameterPlugIn Os32ParameterPlugIn
        {
            get { return _Plugin; }
        }

        /// <summary>
        /// Shows the menus in a new model, which takes the current safety state.
        /// </summary>
        public void UpdateTree(Menues Menues)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<Menues>(UpdateTree), new object[] { Menues });
                return;
            }

            // The new model gets its callbacks and safety state before the tree shows it, and the
            // old one is disposed only after the tree has moved to the new one.
            ParameterListModel OldModel = _Model;
            _Model = new ParameterListModel(Menues);
            _Model.UserMessageBox = UserMessageBox;
            _Model.UpdateControl = UpdateControl;
            _Model.UpdateIsSafety(_IsSafety);
            tvwMain.Model = _Model;
            OldModel.Dispose();
        }

        /// <summary>
        /// The model calls this with an item whose value or status changed, from any thread.
        /// </summary>
        public void UpdateControl(object sender)
        {
            if (InvokeRequired)
            {
                // BeginInvoke lets the calling thread go on without waiting for the tree to
                // redraw.
                BeginInvoke(new Action<object>(UpdateControl), new object[] { sender });
                return;
            }
            tvwMain.UpdateNode(sender);
        }

        /// <summary>
        /// A safety unit is shown on a yellow background.
        /// </summary>
        public void UpdateIsSafety(bool IsSafety)
        {
            if (InvokeRequired)
            {
                // Invoke waits, so the flag and the colour are set before the caller goes on.
                Invoke(new Action<bool>(UpdateIsSafety), new object[] { IsSafety });
                return;
            }

            _IsSafety = IsSafety;
            _Model.UpdateIsSafety(_IsSafety);
            tvwMain.BackColor = _IsSafety ? System.Drawing.SystemColors.Info : System.Drawing.SystemColors.Window;
            // Turning safety off unlocks at once; turning it on keeps the current lock until
            // UpdateUnitSafetyInformation brings the unit's state.
            if (!_IsSafety)
                EnableParameterChanging(true);
        }

        /// <summary>
        /// A safety unit allows changes only in StateProgramming; otherwise the values can't be
        /// edited nor sent, and the headline says LOCKED.
        /// </summary>
        public void UpdateUnitSafetyInformation(SafetyUnitInformationMessage Msg)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<SafetyUnitInformationMessage>(UpdateUnitSafetyInformation), new object[] { Msg });
                return;
            }

            // The plug-in's list and the shown model both take the state, so their locks match.
            _Plugin.ParameterListe.UpdateUnitSafetyInformation(Msg);
            _Model.UpdateUnitSafetyInformation(Msg);
            // A non-safety unit is always enabled; a safety unit is enabled only while its state
            // is StateProgramming, and in any other state it is locked.
            EnableParameterChanging(!_IsSafety || Msg.State == eSafetyUnitStates.StateProgramming);
        }

        private void EnableParameterChanging(bool Enable)
        {
            // Read all, Store EEPROM and Export CSV stay usable while the view is locked, since
            // they don't change values.
            headLine.HeadLineText = Enable ? HeadLineText : HeadLineText + ": LOCKED";
            mNodeTextBoxValue.EditEnabled = Enable;
            toolStripMenuItemTransmitAll.Enabled = Enable;
            toolStripMenuItemTransmitChanged.Enabled = Enable;
            toolStripMenuItemActivateData.Enabled = Enable;
        }

        /// <summary>
        /// False while the unit stores to its EEPROM.
        /// </summary>
        public void UpdateStoreEEProm(bool IsReady)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<bool>(UpdateStoreEEProm), new object[] { IsReady });
                return;
            }
            toolStripMenuItemStoreEEProm.Enabled = IsReady;
        }

        public DialogResult UserMessageBox(string msg, string caption, MessageBoxButtons buttons)
        {
            // Invoke returns object, so the result is cast back; the calling thread blocks until
            // the user answers.
            if (InvokeRequired)
                return (DialogResult)Invoke(new Func<string, string, MessageBoxButtons, DialogResult>(UserMessageBox), new object[] { msg, caption, buttons });

            return MessageBox.Show(this, msg, caption, buttons, MessageBoxIcon.Exclamation);
        }

        #region Commands
        /// <summary>
        /// The three messages are built from Name, e.g. "Activate data ...", "Activate data is
        /// finished." and "ERROR: Activate data failed.". Without a Scheduler the command does
        /// nothing.
        /// </summary>
        private void Schedule(string Name, Func<int> Execute)
        {
            if (_Plugin.Scheduler != null)
                _Plugin.Scheduler.Add(new Operation(Name, Execute, Name + " ...", Name + " is finished.", "ERROR: " + Name + " failed."));
        }

        private void toolStripMenuItemReadAll_Click(object sender, EventArgs e)
        {
            // Read all uses OperationWithUserInfos, whose delegate takes a text and a GUI-update
            // callback and passes both to ReadAll.
            if (_Plugin.Scheduler != null)
                _Plugin.Scheduler.Add(new OperationWithUserInfos("Read all parameters",
                    (Text, GuiUpdate) => _Plugin.ParameterListe.ReadAll(Text, GuiUpdate, true),
                    "Read all parameters", "Read all parameters is finished.", "ERROR: Read all parameters failed."));
        }

        private void toolStripMenuItemTransmitAll_Click(object sender, EventArgs e)
        {
            // The method group is taken from the list the plug-in holds at the moment of the
            // click.
            Schedule("Transmit all parameters", _Plugin.ParameterListe.TransmitAll);
        }

        private void toolStripMenuItemTransmitChanged_Click(object sender, EventArgs e)
        {
            Schedule("Transmit changed parameters", _Plugin.ParameterListe.TransmitChanged);
        }

        private void toolStripMenuItemActivateData_Click(object sender, EventArgs e)
        {
            Schedule("Activate data", _Plugin.ParameterListe.ActivateDataWithPolling);
        }

        private void toolStripMenuItemStoreEEProm_Click(object sender, EventArgs e)
        {
            if (_Plugin.Scheduler != null)
                _Plugin.Scheduler.Add(new OperationWithUserInfos("Store EEPROM", _Plugin.ParameterListe.StoreEepromWithPolling,
                    "Store EEPROM", "Store EEPROM is finished.", "ERROR: Store EEPROM failed."));
        }

        private void toolStripMenuItemExportCsv_Click(object sender, EventArgs e)
        {
            // Cancelling the dialog writes nothing; OK writes all parameters with ";" as the
            // delimiter and overwrites an existing file.
            using (SaveFileDialog Dialog = new SaveFileDialog())
            {
                Dialog.Filter = "CSV (*.csv)|*.csv";
                Dialog.FileName = "Parameters.csv";
                if (Dialog.ShowDialog(this) == DialogResult.OK)
                    File.WriteAllText(Dialog.FileName, _Plugin.ParameterListe.GetCvsFormat(";"));
            }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only the current model and the components are disposed here; _Plugin is not.
                _Model.Dispose();
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
