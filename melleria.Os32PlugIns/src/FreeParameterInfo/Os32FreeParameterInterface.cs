/*
 * Shows the special parameters in a column tree and hands Load, Write and Save from its context
 * menu to an Os32FreeParameterPlugIn that it creates itself. InitData points the plug-in's
 * Interface back at this control and subscribes to the plug-in's parameter list. From then on the
 * plug-in drives the panel through UpdateTree, UpdateIsSafety, UpdateUnitSafetyInformation,
 * UpdateEnable and the headline text. Each of these first re-invokes itself on the UI thread when
 * called from another thread. The safety flag is kept here and copied into every new
 * ParameterListModel. While it is set, unit state messages enable the panel only in the
 * programming state.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;


using Aga.Controls;
using Aga.Controls.Tree;
using Aga.Controls.Tree.NodeControls;

using melleria.Os32PlugIns.FreeParameterInfo.Model;


namespace melleria.Os32PlugIns.FreeParameterInfo
{
    public partial class Os32FreeParameterInterface : System.Windows.Forms.UserControl
    {

        /// <summary>
        /// Holds the last value given to the HeadLineText setter. The getter reads the headline
        /// control instead, so it also returns text that was set directly on headLine.
        /// </summary>
        private string _HeadLineText = "";

        /// <summary>
        /// The plug-in is created with the control, one per instance; InitData later sets its
        /// Interface to this control, which is how the plug-in reaches the tree.
        /// </summary>
        private Os32FreeParameterPlugIn _Plugin = new Os32FreeParameterPlugIn("Os32FreeParameterPlugIn");
        /// <summary>
        /// Model behind tvwMain; UpdateTree disposes it and builds a new one each time, and Dispose
        /// frees the last one.
        /// </summary>
        private melleria.Os32PlugIns.FreeParameterInfo.Model.ParameterListModel _Model = null;

        /// <summary>
        /// Copied into every new model as ShowAll; it is set to true in InitData and not changed
        /// anywhere else in this class.
        /// </summary>
        private bool mShowAll;

        /// <summary>
        /// Three columns are built, but InitData adds only name and value to the tree; the
        /// data-file column is created and not added.
        /// </summary>
        private TreeColumn mTreeColName;
        private TreeColumn mTreeColValue;
        private TreeColumn mTreeColDataFileValue;

        /// <summary>
        /// The name box is read-only and carries the code tooltip; the value box is editable and
        /// sits in the second column. Both send editor opening through ShowEditor.
        /// </summary>
        private NodeTextBox mNodeTextBoxName;
        private NodeTextBox mNodeTextBoxValue;

        /// <summary>
        /// Set by UpdateIsSafety; it decides how UpdateUnitSafetyInformation enables the panel and
        /// is pushed into each new model by UpdateTree.
        /// </summary>
        private bool _IsSafety = false;

        public Os32FreeParameterInterface()
        {
            // InitializeComponent must come first so headLine, tvwMain and imlLarge exist before
            // InitData uses them.
            InitializeComponent();
            InitData();
        }

        // Init the data of this class
        private void InitData()
        {
            headLine.HeadLineText = "Special Parameters";
            headLine.ForeColor = System.Drawing.SystemColors.ControlLightLight;

            // init the treeview
            InitDataTreeCol();
            // Columns and node boxes are built before the model is assigned and before they are
            // added to tvwMain below.
            InitNodeTextBox();

            _Plugin.Interface = this;
            // This first model has no menus. It gives UpdateTree something to dispose and gives
            // UpdateIsSafety and UpdateUnitSafetyInformation a _Model to update before any load.
            _Model = new Model.ParameterListModel();
            _Model.UserMessageBox = UserMessageBox;
            _Model.TreeView = tvwMain;
            tvwMain.Model = _Model;

            tvwMain.Columns.Add(mTreeColName);
            tvwMain.Columns.Add(mTreeColValue);

            tvwMain.NodeControls.Add(mNodeTextBoxName);
            tvwMain.NodeControls.Add(mNodeTextBoxValue);

            tvwMain.SelectionChanged += new EventHandler(TvwMain_SelectionChanged);

            mShowAll = true;

            // The panel starts disabled; UpdateEnable or a unit state message enables it later.
            EnableParameterChanging(false);

            // Whenever the parameter list reports new file information, the load menu item is
            // retitled with that file's name.
            _Plugin.ParameterListe.FileInformationChanged += ParameterListe_FileInformationChanged;
        }


        private void ParameterListe_FileInformationChanged(object sender, EventArgs e)
        {
            // Example: for a file named params.xml the menu item reads "Load Special Parameters <=
            // params.xml".
            string file = _Plugin.ParameterListe.FileInformation.Name;
            UpdatetoolStripMenuItemLoadText("Load Special Parameters <= " + file);
        }



        private void UpdatetoolStripMenuItemLoadText(string NewText)
        {

            // The strip that holds the item decides whether marshalling is needed; when there is
            // no parent strip, the text is set directly on the calling thread.
            ToolStrip ts = toolStripMenuItemLoad.GetCurrentParent();
            if (ts != null)
            {
                if (ts.InvokeRequired)
                {
                    // Re-enters on the strip's thread and returns, so the text is set once, on
                    // that thread.
                    ts.Invoke(new Action<string>(UpdatetoolStripMenuItemLoadText), new object[] { NewText });
                    return;
                }
                toolStripMenuItemLoad.Text = NewText;
                return;
            }

            // ts == null ??
            toolStripMenuItemLoad.Text = NewText;
        }





        /// <summary>
        /// Each column starts 150 pixels wide.
        /// </summary>
        private void InitDataTreeCol()
        {
            mTreeColName = new TreeColumn();
            mTreeColName.Header = "Name";
            mTreeColName.Width = 150;

            mTreeColValue = new TreeColumn();
            mTreeColValue.Header = "Value";
            mTreeColValue.Width = 150;

            mTreeColDataFileValue = new TreeColumn();
            mTreeColDataFileValue.Header = "DataFileValue";
            mTreeColDataFileValue.Width = 150;
        }

        private void InitNodeTextBox()
        {
            mNodeTextBoxName = new NodeTextBox();
            mNodeTextBoxName.DataPropertyName = "Name";
            mNodeTextBoxName.EditEnabled = false;

            // Hovering a name shows the parameter code and the item's safety flag, produced by
            // ToolTipProviderCode.
            mNodeTextBoxName.ToolTipProvider = new ToolTipProviderCode();
            mNodeTextBoxName.EditorShowing += ShowEditor;

            /////////////////////////////////////////////////////////////////
            mNodeTextBoxValue = new NodeTextBox();
            mNodeTextBoxValue.DataPropertyName = "Value";
            mNodeTextBoxValue.EditEnabled = true;
            // Places the value cells in the second column, which is the Value column added in
            // InitData; the name box keeps its default column.
            mNodeTextBoxValue.Column = 1;
            mNodeTextBoxValue.TextAlign = HorizontalAlignment.Right;

            mNodeTextBoxValue.EditorShowing += ShowEditor;
        }

        /// <summary>
        /// Editing opens only on ParameterItem nodes; for the root and any other node type, the
        /// editor is cancelled.
        /// </summary>
        private void ShowEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (tvwMain.CurrentNode.Tag is Os32PlugIns.FreeParameterInfo.Model.ParameterItem)
            {
                e.Cancel = false;
            }
            else
            {
                e.Cancel = true;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Os32FreeParameterPlugIn Os32ParameterPlugIn
        {
            get
            {
                return _Plugin;
            }
        }



        /// <summary>
        /// Menues may be null: the load menu item passes null to empty the tree before a load.
        /// Every call builds a new model and disposes the one before. The safety flag, callbacks
        /// and settings are copied onto it before it is assigned to the tree, so the first redraw
        /// already shows them.
        /// </summary>
        public void UpdateTree(Os32PlugIns.FreeParameterInfo.FreeParameterMenues Menues)
        {
            if (this.tvwMain.InvokeRequired)
            {
                // Re-enters on the tree's thread and returns, because the model swap below has to
                // run where tvwMain lives.
                tvwMain.Invoke(new Action<Os32PlugIns.FreeParameterInfo.FreeParameterMenues>(UpdateTree), new object[] { Menues });
                return;
            }

            // The old model is disposed before the replacement is built, so only one model exists
            // after the call.
            _Model.Dispose();
            _Model = new Model.ParameterListModel(Menues);
            _Model.UserMessageBox = UserMessageBox;
            _Model.UpdateIsSafety(_IsSafety);
            _Model.UpdateControl = this.UpdateControl;
            _Model.ShowAll = mShowAll;
            // imlLarge holds the two designer images keyed Ic1 and Ic2.
            _Model.Images = imlLarge;
            _Model.TreeView = tvwMain;
            tvwMain.Model = _Model;
        }


        /// <summary>
        /// Handed to each model as its UpdateControl callback. It redraws the tree node for the
        /// given object, switching to the UI thread first when needed.
        /// </summary>
        public void UpdateControl (object sender)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action<object>(UpdateControl), new object[] { sender });
                return;
            }
            tvwMain.UpdateNode(sender);
        }



        /// <summary>
        /// Applies a unit state message in three steps: to _Model, to the menus of whichever model
        /// the tree currently shows, and then to the enabled state. With the safety flag off, the
        /// panel is enabled for any state. With it on, StateProgramming enables the panel, and any
        /// other state disables it and marks the headline LOCKED.
        /// </summary>
        public void UpdateUnitSafetyInformation(SafetyUnitInformationMessage Msg)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action<SafetyUnitInformationMessage>(UpdateUnitSafetyInformation), new object[] { Msg });
                return;
            }

            // _Model and tvwMain.Model are the same object after UpdateTree. After Clear the tree
            // has no model, so only _Model receives the message and the menus are skipped.
            _Model.UpdateUnitSafetyInformation(Msg);

            // update all child nodes (and the root node)
            if (tvwMain.Model != null)
            {
                ITreeModel model = tvwMain.Model;
                TreeNodeAdv currentNode = tvwMain.SelectedNode;

                if (model is Model.ParameterListModel)
                {
                    Model.ParameterListModel pmodel = (Model.ParameterListModel)model;

                    if (pmodel.Menues != null)
                    {
                        pmodel.Menues.UpdateUnitSafetyInformation(Msg);
                    }
                }
            }

            if (_IsSafety)
            {
                // Only the programming state unlocks a safety unit; the headline loses its LOCKED
                // suffix again.
                if (Msg.State == eSafetyUnitStates.StateProgramming)
                {
                    headLine.HeadLineText = "Special Parameters";
                    this.EnableParameterChanging(true);
                }
                else
                {
                    headLine.HeadLineText = "Special Parameters: LOCKED";
                    this.EnableParameterChanging(false);

                    // If the selected node has a context menu that is open, it is hidden. The
                    // checks before that return early when the node has no menu or the menu has no
                    // source control.
                    TreeNodeAdv currentNode = tvwMain.SelectedNode;
                    if (currentNode != null)
                    {
                        object tag = currentNode.Tag;
                        if (tag is Os32PlugIns.FreeParameterInfo.Model.ParameterItem)
                        {
                        }

                        if (currentNode.ContextMenuStrip == null)
                        {
                            return;
                        }
                        if (currentNode.ContextMenuStrip.SourceControl == null)
                        {
                            return;
                        }
                        if (currentNode.ContextMenuStrip.Visible)
                        {
                            currentNode.ContextMenuStrip.Visible = false;
                        }
                    }
                }
                return;
            }
            // For units without the safety flag, every state message enables the panel.
            this.Enabled = true;
            this.EnableParameterChanging(true);
        }



        /// <summary>
        /// Thread-safe entry used by the plug-in; the plug-in's Clear calls it with false.
        /// </summary>
        public void UpdateEnable(bool Enable)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action<bool>(UpdateEnable), new object[] { Enable });
                return;
            }
            EnableParameterChanging(Enable);
        }




        public void UpdateVisible(bool Visible)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action<bool>(UpdateVisible), new object[] { Visible });
                return;
            }
            this.Visible = Visible;
        }




        /// <summary>
        /// Disabling the user control also disables its child controls, the tree and headline
        /// included.
        /// </summary>
        private void EnableParameterChanging(bool Enable)
        {
            this.Enabled = Enable;
        }


        /// <summary>
        /// Removes all items from the tree.
        /// </summary>
        public void Clear()
        {
            // Only detaches the model from the tree. _Model stays alive until the next UpdateTree
            // or Dispose frees it.
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(Clear), new object[] { });
                return;
            }
            if (tvwMain.Model != null)
            {
                tvwMain.Model = null;
            }
        }


        // -------------------------------------



        public void UpdateIsSafety (bool IsSafety)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action<bool>(UpdateIsSafety), new object[] { IsSafety });
                return;
            }

            // The flag is stored first so later UpdateTree calls copy it. It is then pushed into
            // _Model and into the menus of the model the tree shows, if any.
            _IsSafety = IsSafety;
            _Model.UpdateIsSafety(_IsSafety);
            if (tvwMain.Model != null)
            {
                ITreeModel model = tvwMain.Model;
                if (model is Model.ParameterListModel)
                {
                    Model.ParameterListModel pmodel = (Model.ParameterListModel)model;
                    if (pmodel.Menues != null)
                    {
                        pmodel.Menues.UpdateIsSafety(_IsSafety);
                    }
                }
            }

            // Safety units are drawn on the Info system colour; all others use the normal Window
            // colour.
            if (_IsSafety)
            {
                tvwMain.BackColor = System.Drawing.SystemColors.Info;
            }
            else
            {
                tvwMain.BackColor = System.Drawing.SystemColors.Window;
            }
        }




        // ----

        public DialogResult UserMessageBox(string msg, string caption)
        {
            // Abort is only the starting value; each path below overwrites it with the answer from
            // the dialog.
            DialogResult Result = DialogResult.Abort;
            if (this.InvokeRequired)
            {
                // From another thread the call is marshalled, and the DialogResult is unboxed from
                // Invoke's object result.
                Result = (DialogResult)this.Invoke(new Func<string, string, DialogResult>(UserMessageBox), new object[] { msg, caption });
                return Result;
            }
            MessageBoxButtons Buttons = MessageBoxButtons.YesNo;
            try
            {
                Result = MessageBox.Show(this, msg, caption, Buttons, MessageBoxIcon.Exclamation);
            }
            catch (Exception ex)
            {
                // If showing the dialog with this control as owner throws, the exception message
                // is shown in an ownerless box with the same Yes/No buttons, and that answer is
                // returned.
                Result = MessageBox.Show(ex.Message, "Source = " + ex.Source, Buttons, MessageBoxIcon.Exclamation);
            }
            return Result;
        }

        /// <summary>
        /// Same flow as the two-argument overload, except that the caller picks the buttons.
        /// </summary>
        public DialogResult UserMessageBox(string msg, string caption, MessageBoxButtons buttons)
        {
            DialogResult Result = DialogResult.Abort;

            if (this.InvokeRequired)
            {
                Result = (DialogResult)this.Invoke(new Func<string, string, MessageBoxButtons, DialogResult>(UserMessageBox), new object[] { msg, caption, buttons });
                return Result;
            }

            try
            {
                Result = MessageBox.Show(this, msg, caption, buttons, MessageBoxIcon.Exclamation);
            }
            catch (Exception ex)
            {
                Result = MessageBox.Show(ex.Message, "Source = " + ex.Source, buttons, MessageBoxIcon.Exclamation);
            }
            return Result;
        }


        // --- NEW ---
        [Browsable(true)]
        [Category("Os32FreeParameter")]
        [Description("HeadLine of the control")]
        public melleria.controls.HeadLine HeadLine
        {
            get
            {
                return headLine;
            }
        }

        /// <summary>
        /// The setter goes through UpdateHeadLineText, so it is thread-safe; the plug-in's Load
        /// uses it to report missing definitions.
        /// </summary>
        public string HeadLineText
        {
            get
            {
                return headLine.HeadLineText;
            }
            set
            {
                _HeadLineText = value;
                UpdateHeadLineText(_HeadLineText);
            }
        }

        private void UpdateHeadLineText(string NewText)
        {
            if (headLine.InvokeRequired)
            {
                headLine.Invoke(new Action<string>(UpdateHeadLineText), new object[] { NewText });
                return;
            }
            headLine.HeadLineText = NewText;
        }

        /// <summary>
        /// The panel exposes no main menu, status strip or tool strip; all three getters return
        /// null.
        /// </summary>
        [Browsable(false)]
        public MenuStrip MenuStripMain
        {
            get
            {
                return null;
            }
        }


        [Browsable(false)]
        public StatusStrip StatusStripMain
        {
            get
            {
                return null;
            }
        }

        [Browsable(false)]
        public ToolStrip ToolStripMain
        {
            get
            {
                return null;
            }
        }


        // ----
        private class ToolTipProvider : IToolTipProvider
        {
            #region IToolTipProvider Members

            /// <summary>
            /// Example: a parameter with MaxLength 20 gives "Maximal number of chars = 20;". The
            /// root, other node types, and items without a parameter get an empty string.
            /// </summary>
            public string GetToolTip(TreeNodeAdv node)
            {
                string Info = string.Empty;

                if (node.Tag is Os32PlugIns.FreeParameterInfo.Model.RootItem)
                {
                    // root
                }
                else if (node.Tag is Os32PlugIns.FreeParameterInfo.Model.ParameterItem)
                {
                    Os32PlugIns.FreeParameterInfo.Model.ParameterItem item = (Os32PlugIns.FreeParameterInfo.Model.ParameterItem)node.Tag;
                    FreeParameter par = item.Parameter;
                    if (par != null)
                    {
                        Info= "Maximal number of chars";
                        Info = Info + " = " + par.MaxLength;
                        Info = Info + ";";
                    }
                }
                else
                {
                }

                return Info;
            }
            #endregion
        }



        private class ToolTipProviderCode : IToolTipProvider
        {

            /// <summary>
            /// Example: a ParameterItem with code 17 on a safety item gives "Code = 17
            /// (IsSafeTy=True)". The root and other nodes get an empty tooltip.
            /// </summary>
            public string GetToolTip(TreeNodeAdv node)
            {
                string Info = string.Empty;

                if (node.Tag is Os32PlugIns.FreeParameterInfo.Model.RootItem)
                {
                    // root
                }
                else if (node.Tag is Os32PlugIns.FreeParameterInfo.Model.ParameterItem)
                {
                    Os32PlugIns.FreeParameterInfo.Model.ParameterItem item = (Os32PlugIns.FreeParameterInfo.Model.ParameterItem)node.Tag;
                    FreeParameter par = item.Parameter;
                    if (par != null)
                    {
                        Info = "Code = " + par.Code.Value + " (IsSafeTy=" + item.IsSafety.ToString() + ")";
                    }
                }
                else
                {
                }
                return Info;
            }
        }




        // *** context menu ***

        private void toolStripMenuItemLoad_Click(object sender, EventArgs e)
        {
            // Empties the tree first by building a model with null menus. The plug-in then queues
            // the load, and that load refills the tree through UpdateTree.
            UpdateTree(null);
            _Plugin.Load();
        }

        private void toolStripMenuItemWrite_Click(object sender, EventArgs e)
        {
            // Queues the write on the plug-in's scheduler; nothing is queued when the plug-in has
            // no scheduler.
            _Plugin.Write();
        }

        private void toolStripMenuItemSave_Click(object sender, EventArgs e)
        {
            // Queues the save; the plug-in skips it when it has no scheduler or no loaded file.
            _Plugin.Save();
        }


        /// <summary>
        /// Clicks with no selected node are ignored; a selected node without a tag clears the
        /// headline text.
        /// </summary>
        private void tvwMain_Click(object sender, System.EventArgs e)
        {
            TreeViewAdv tree = (TreeViewAdv)sender;
            TreeNodeAdv node = tree.SelectedNode;

            // if no node, then return...

            if (node == null)
            {
                return;
            }

            if (tree.SelectedNode == null)
            {

            }
            if (node.Tag == null)
            {
                headLine.HeadLineText = "";
            }
        }





        private void TvwMain_SelectionChanged(object sender, System.EventArgs e)
        {
            TreeViewAdv tree = (TreeViewAdv)sender;

            if (tree.SelectedNode == null)
            {


            }
        }


        /// <summary>
        /// Empty incoming lists are ignored; a non-empty one is passed to the plug-in's menus
        /// through Update.
        /// </summary>
        public void Os32DataUpdate(object sender, Os32FreeParameterListeEventArgs args)
        {
            if (args != null)
            {
                if (args.ParameterListe.Count == 0)
                {
                    return;
                }
                _Plugin.ParameterListe.Menues.Update(args.ParameterListe);
            }
        }

        /// <summary>
        /// The tree columns and the current model are disposed only on the disposing path and only
        /// when the designer container exists.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                if (mTreeColName != null)
                {
                    mTreeColName.Dispose();
                }
                if (mTreeColValue != null)
                {
                    mTreeColValue.Dispose();
                }

                if (_Model != null)
                {
                    _Model.Dispose();
                }

                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
