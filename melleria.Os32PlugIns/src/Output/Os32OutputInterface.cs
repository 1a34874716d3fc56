/*
 * Shows outputs in a two-column tree (name and state icon) under a headline, and exposes its menu,
 * tool strip and a show/hide button for a host to place. Construction runs InitializeComponent,
 * links the plugin object back to this control, builds the columns and node controls, and installs
 * an initial OutputsModel. UpdateTree and UpdateIsSafety can be called from any thread: they
 * marshal to the UI thread, then either replace the tree model or switch the headline and
 * background. The show/hide button expects this control to sit in a SplitterPanel of a
 * SplitContainer, whose Tag names the panel to collapse.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Aga.Controls.Tree;
using Aga.Controls.Tree.NodeControls;
using melleria.controls;
using melleria.Os32PlugIns.Output.Model;

namespace melleria.Os32PlugIns.Output
{
    /// <summary>
    /// This class contains the a plugIn for the Os32Outputinterface 
    /// </summary>
    public partial class Os32OutputInterface : UserControl
    {
        #region Member
        /// <summary>
        /// The columns are created in InitDataTreeCol and added to tvwMain in InitData.
        /// Dispose(bool) disposes them and sets them to null.
        /// </summary>
        private TreeColumn mTreeColName;
        private TreeColumn mTreeColValue;
        /// <summary>
        /// The text box binds each node's Name property. The icon binds each node's Icon property
        /// and is placed in column 1, the State column.
        /// </summary>
        private NodeTextBox mNodeTextBoxName;
        private NodeStateIcon mNodeStateIcon;

        /// <summary>
        /// Built in InitData, not by the designer, and handed to the host through VisibleButton.
        /// Its Tag holds "on" or "off" and is the only record of whether the control is shown.
        /// </summary>
        private ToolStripButton mToolStripButtonShowMe;
        [Browsable(true), Category("Os32Output")
        , Description("HeadLine of the control")]
        public HeadLine HeadLine
        {
            get { return headLine; }
        }

        [Browsable(false)]
        public MenuStrip MenuStripMain
        {
            get { return menuStripMain; }
        }

        [Browsable(false)]
        public StatusStrip StatusStripMain
        {
            // Always null, because this control has no status strip.
            get { return null; }
        }
        [Browsable(false)]
        public ToolStrip ToolStripMain
        {
            get { return toolStripMain; }
        }
        #endregion
        #region InitializeMe
        private void InitDataTreeCol()
        {
            mTreeColName = new TreeColumn();
            mTreeColName.Header = "Name";
            mTreeColName.Width = 150;

            mTreeColValue = new TreeColumn();
            mTreeColValue.Header = "State";
            mTreeColValue.Width = 150;
        }
        private void InitNodeTextBox()
        {
            mNodeTextBoxName = new NodeTextBox();
            mNodeTextBoxName.DataPropertyName = "Name";
            mNodeTextBoxName.EditEnabled = false;
            // The name column's tooltip shows the output's command bit, built by
            // ToolTipProviderName.
            mNodeTextBoxName.ToolTipProvider = new ToolTipProviderName();

            mNodeStateIcon = new NodeStateIcon();
            mNodeStateIcon.DataPropertyName = "Icon";
            mNodeStateIcon.Column = 1;
            // The icon's tooltip comes from ToolTipProvider and depends on the output's on/off
            // state.
            mNodeStateIcon.ToolTipProvider = new ToolTipProvider();
        }
        #endregion
        #region PlugInmember
        public ToolStripMenuItem ToolStripMenuItem
        {
            get { return outputsToolStripMenuItem; }
        }
        public ToolStripButton VisibleButton
        {
            get { return mToolStripButtonShowMe; }
        }
        #endregion
        #region member
        /// <summary>
        /// Created by the field initializer, before any constructor body runs, so InitData can set
        /// its Interface back to this control.
        /// </summary>
        private Os32OutputPlugin mInterface = new Os32OutputPlugin();
        public Os32OutputPlugin Os32OutputPlugin
        {
            get { return mInterface; }
        }
        #endregion
        #region Constructor
        /// <summary>
        /// This original creator
        /// </summary>
        public Os32OutputInterface()
        {
            // With no name given, the control takes its type name, "Os32OutputInterface", as its
            // Name.
            InitData(this.GetType().Name);
        }

        /// <summary>
        /// this the constructor, which is called from the plugIn
        /// </summary>
        /// <param name="Name">the name in the root-node of the tree</param>
        public Os32OutputInterface(string Name)
        {
            InitData(Name);
        }

        private bool _disposed = false;
        private bool _IsSafety = false;
        /// <summary>
        /// common initializer
        /// </summary>
        /// <param name="Name">the name in the root-node of the tree</param>
        private void InitData(string Name)
        {
            // Must come first, because the later steps use tvwMain, headLine and the other
            // designer-created controls.
            InitializeComponent();
            mInterface.Interface = this;
            this.Name = Name;

            InitDataTreeCol();
            InitNodeTextBox();

            // The tree starts with a model built without a source. UpdateTree replaces it as a
            // whole.
            this.tvwMain.Model = new OutputsModel();
            this.tvwMain.Columns.Add(mTreeColName);
            this.tvwMain.Columns.Add(mTreeColValue);
            this.tvwMain.NodeControls.Add(mNodeTextBoxName);
            this.tvwMain.NodeControls.Add(mNodeStateIcon);

            // The "on" and "off" button images are read from this control's own resources, as the
            // click handler does again.
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Os32OutputInterface));

            this.headLine.HeadLineText = "Outputs";
            mToolStripButtonShowMe = new ToolStripButton();
            mToolStripButtonShowMe.Name = "mToolStripButtonShowMe";
            mToolStripButtonShowMe.Text = "OutputInfo";
            mToolStripButtonShowMe.Image = ((System.Drawing.Image)(resources.GetObject("on")));
            mToolStripButtonShowMe.DisplayStyle = ToolStripItemDisplayStyle.Image;
            mToolStripButtonShowMe.ImageTransparentColor = System.Drawing.Color.Magenta;
            mToolStripButtonShowMe.Size = new System.Drawing.Size(23, 22);
          mToolStripButtonShowMe.Click += new System.EventHandler(mToolStripButtonShowMe_Click);
            // "on" means the control starts visible. The first click switches it to "off".
            mToolStripButtonShowMe.Tag = "on";
            
        }
        /// <summary>
        /// the destructor
        /// </summary>
        ~Os32OutputInterface()
        {
            // A view that was never disposed: its controls may already be finalized, so only
            // the base cleanup runs; the _disposed flag prevents a second one.
            Dispose(false);
        }
        /// <summary>
        /// the destructor-short
        /// </summary>
        protected void Dispose()
        {
            // Component.Dispose() calls Dispose(true) again, which finds _disposed already set, so
            // the cleanup runs only once.
            Dispose(true);
            base.Dispose();
            GC.SuppressFinalize(this);
        }

        public void UpdateTree(Outputs Source)
        {
            // Invoke blocks the calling thread until the UI thread has run this method with the
            // same Source.
            if (this.tvwMain.InvokeRequired)
            {
                this.tvwMain.Invoke(new Action<Outputs>(UpdateTree), new object[] { Source });
                return;
            }
            else
            {
                // Each call builds a new model from Source and hands it the image list. Assigning
                // Model makes the tree rebuild from it.
                OutputsModel Model = new OutputsModel(Source);
                Model.Images = imlLarge;
                this.tvwMain.Model = Model;
            }
        }
        #endregion
        #region Button-Events
     
        private void isActiveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Toggles the plugin's IsActive flag. A passive plugin also disables the tree, and the
            // menu text shows the new state.
            if (mInterface.IsActive)
            {
                mInterface.IsActive = false;
                this.tvwMain.Enabled = false;
                isActiveToolStripMenuItem.Text = "IsPassiv";
            }
            else
            {
                mInterface.IsActive = true;
                this.tvwMain.Enabled = true;
                isActiveToolStripMenuItem.Text = "IsActive";
            }
        }
        private void mToolStripButtonShowMe_Click(object sender, EventArgs e)
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Os32OutputInterface));
            string OnOff;
            // The Tag records the current state: "on" means the control is visible and this click
            // hides it.
            OnOff = (string)mToolStripButtonShowMe.Tag;

            // These casts throw InvalidCastException unless the parent is a SplitterPanel inside a
            // SplitContainer. The panel's Tag names its side.
            SplitterPanel pan = (SplitterPanel)Parent;
            string Name = (string)pan.Tag;

            Control cont = this.Parent;
            SplitContainer sc = (SplitContainer)cont.Parent;
            if (OnOff == "on")
            {
                mToolStripButtonShowMe.Tag = "off";
                mToolStripButtonShowMe.Image = (Image)resources.GetObject("off");
                mToolStripButtonShowMe.ToolTipText = "Outputinfo is not visible.";
                // A panel without a Tag is not collapsed. Only this control and its tool strip are
                // hidden.
                if (Name != null)
                    PanelCollapsed(sc, Name, true);
                this.Visible = false;
                toolStripMain.Visible = false;
            }
            else
            {
                mToolStripButtonShowMe.Tag = "on";
                mToolStripButtonShowMe.Image = (Image)resources.GetObject("on");
                mToolStripButtonShowMe.ToolTipText = "";
                if (Name != null)
                    PanelCollapsed(sc, Name, false);
                this.Visible = true;
                toolStripMain.Visible = true;
            }
        }

        private void PanelCollapsed(SplitContainer Sc , string Name , bool CollapsState)
        {
            // Any name other than "Panel1", for example "Panel2", collapses Panel2.
            if (Name == "Panel1")
                Sc.Panel1Collapsed = CollapsState;
            else
                Sc.Panel2Collapsed = CollapsState;
        }
        private class ToolTipProvider : IToolTipProvider
        {
            #region ITooltipProvider Member

            public string GetToolTip(TreeNodeAdv node)
            {
                string Text = string.Empty;
                if (node.Tag is OutputItem)
                {
                    OutputItem Item = (OutputItem)node.Tag;
                    Output Child = Item.Output;

                    if (Child != null)
                    {
                        // Custom texts are used only when neither is an empty string. For example,
                        // ToolTipTextOn "Pump running" with an empty ToolTipTextOff falls back to
                        // "Output is on.".
                        if ( (Child.ToolTipTextOff != "") && (Child.ToolTipTextOn != "") )
                        {
                            switch (Child.OutputState)
                            {
                                case eOutputTriState.On: Text = Child.ToolTipTextOn; break;
                                case eOutputTriState.Off: Text = Child.ToolTipTextOff; break;
                                // Any state other than On or Off gets this text.
                                default: Text = "Output is not using ..."; break;
                            }
                        }
                        else
                        {
                            switch (Child.OutputState)
                            {
                                case eOutputTriState.On: Text = "Output is on."; break;
                                case eOutputTriState.Off: Text = "Output is off."; break;
                                default: Text = "Output is not using ..."; break;
                            }
                        }
                    }
                }
                // Nodes that are not OutputItem, or that have no Output, get an empty tooltip.
                return Text;
            }
            #endregion
        }
        private class ToolTipProviderName : IToolTipProvider
        {
            #region ITooltipProvider Member

            public string GetToolTip(TreeNodeAdv node)
            {
                string Text = string.Empty;
                if (node.Tag is OutputItem)
                {
                    OutputItem Item = (OutputItem)node.Tag;
                    Output Child = Item.Output;

                    if (Child != null)
                    {
                        // Written as uppercase hex without padding. For example, Command_Bit 255
                        // gives "CmdBit = FF".
                        Text = "CmdBit = " + Child.Command_Bit.ToString("X");
                    }
                }
                return Text;
            }
            #endregion
        }
        #endregion
        #region Missing-Implementation
        protected override void Dispose(bool disposing)
        {
            // _disposed lets this run once, even when both the explicit Dispose path and the
            // finalizer reach it.
            if (!_disposed)
            {
                // Managed members are released only on the explicit path, and only when
                // InitializeComponent created components.
                if (disposing && (components != null))
                {
                    #region dispose all objects
                    if (mTreeColName != null)
                        mTreeColName.Dispose();

                    if (mTreeColValue != null)
                        mTreeColValue.Dispose();
                    #endregion
                    components.Dispose();
                    mTreeColName = null;
                    mTreeColValue = null;
                }
                // Base cleanup runs on both the finalizer path and the explicit path.
                base.Dispose(disposing);
                _disposed = true;
            }
        }
        #endregion
        #region Private Methods
        public void UpdateIsSafety(bool IsSafety)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action<bool>(UpdateIsSafety), new object[] { IsSafety});
                return;
            }
            else
            {
                // Safety mode relabels the headline "States" and tints the tree with the Info
                // colour. Leaving it restores the "Outputs" headline and Window background.
                _IsSafety = IsSafety;

                if (_IsSafety)
                {
                    this.headLine.HeadLineText = "States";
                    tvwMain.BackColor = SystemColors.Info;
                }
                else
                {
                    // Outputs
                    this.headLine.HeadLineText = "Outputs";
                    tvwMain.BackColor = SystemColors.Window;
                }
            }
        }
        #endregion
    }
}
