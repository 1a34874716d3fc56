/*
 * A WinForms user control that lists device inputs in a multi-column tree. Each row has a name and
 * icons for the serial, external and bus states, and the control owns the Os32InputPlugin that
 * feeds it. Construction links the two both ways: InitData stores this control in the plugin's
 * Interface, and the plugin later casts it back to call UpdateTree and UpdateIsSafety. Both of
 * those methods marshal onto the UI thread with Invoke. Each UpdateTree replaces the tree model
 * with one built freshly from the plugin's Inputs. A double-click on a serial icon queues a state
 * change on the plugin's scheduler instead of running it, and the menu, tool strip and show/hide
 * button are not added to this control's Controls but are exposed as properties for a host to
 * place.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Aga.Controls.Tree;
using Aga.Controls.Tree.NodeControls;
using melleria.Os32PlugIns.Input.Model;
using melleria.PlugIn;
using melleria.Os32PlugIns.Input;
using melleria.controls;

namespace melleria.Os32PlugIns.Input
{
    public class Os32InputInterface : System.Windows.Forms.UserControl
    {
        #region Local Variables
        /// <summary>
        /// Column objects are kept in fields so Dispose can release them. Their indexes follow the
        /// Add order in InitDataTreeCol, not this declaration order.
        /// </summary>
        private TreeColumn mTreeColName;
        private TreeColumn mTreeColSerial;
        private TreeColumn mTreeColBus;
        private TreeColumn mTreeColExternal;

        /// <summary>
        /// Cell renderers bound by DataPropertyName to properties of each node's item. The Column
        /// value set in InitNodeControls decides which column each icon draws in.
        /// </summary>
        private NodeTextBox mNodeTextBoxName;
        private NodeChangingStateIcon mNodeSerialIcon;
        private NodeChangingStateIcon mNodeBusIcon;

        private NodeChangingStateIcon mNodeExternalIcon;

        /// <summary>
        /// Created in code rather than by the designer and not added to toolStripMain here. Its Tag
        /// holds "on" or "off" as the show/hide toggle state.
        /// </summary>
        private ToolStripButton mToolStripButtonShowMe;
        private System.Windows.Forms.ImageList imlLarge;
        private System.Windows.Forms.MenuStrip menuStripMain;
        private System.Windows.Forms.ToolStripMenuItem inputsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem isActiveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem showAllToolStripMenuItem;
        private System.Windows.Forms.ToolStrip toolStripMain;
        private HeadLine headLine;
        private TreeViewAdv tvwMain;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem resetToolStripMenuItem;
        private ToolStripButton ResetToolStripButton;


        /// <summary>
        /// Each control owns a plugin made with the default constructor, so the plugin's Name
        /// starts as its type name. InitData then stores this control in the plugin's Interface.
        /// </summary>
        private Os32InputPlugin _Plugin = new Os32InputPlugin();
        [Browsable(true)]
        [Category("Os32Inputs")]
        [Description("HeadLine of the control")]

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
        public System.Windows.Forms.StatusStrip StatusStripMain
        {
            // This control has no status strip, so hosts get null.
            get { return null; }
        }

        [Browsable(false)]
        public ToolStrip ToolStripMain
        {
            get { return toolStripMain; }
        }
        /// <summary>
        /// Columns are added as Name, Serial, Extern, Bus, giving indexes 0 to 3. The icon
        /// controls' Column values in InitNodeControls refer to these indexes, so reordering the
        /// Add calls puts the icons under different headers.
        /// </summary>
        private void InitDataTreeCol()
        {
            mTreeColName = new TreeColumn();
            mTreeColName.Header = "Name";
            mTreeColName.Width = 150;

            mTreeColSerial = new TreeColumn();
            mTreeColSerial.Header = "Serial";
            mTreeColSerial.Width = 50;

            mTreeColBus = new TreeColumn();
            mTreeColBus.Header = "Bus";
            mTreeColBus.Width = 50;

            mTreeColExternal = new TreeColumn();
            mTreeColExternal.Header = "Extern";
            mTreeColExternal.Width = 50;

            tvwMain.Columns.Add(mTreeColName);
            tvwMain.Columns.Add(mTreeColSerial);
            tvwMain.Columns.Add(mTreeColExternal);
            tvwMain.Columns.Add(mTreeColBus);


        }


        #region ToolTip Provider
        private class ToolTipProvider : IToolTipProvider
        {
            #region IToolTipProvider Members

            /// <summary>
            /// Returns an empty string unless the node's Tag is an InputItem with a non-null Input.
            /// A used input shows its id, its command bit in hex and its command code; an unused
            /// one shows a fixed notice.
            /// </summary>
            public string GetToolTip(TreeNodeAdv node)
            {
                string t = string.Empty;
                if (node.Tag is InputItem)
                {
                    InputItem p = (InputItem)node.Tag;
                    Input C = p.Input;
                    if (C != null)
                    {
                        if (C.IsUsed)
                        {
                            t = C.Id.ToString() + " Input: CmdBit = " + C.Command_Bit.ToString("X") + ", Code = " + C.Command_Code.Value;
                        }
                        else
                        {
                            t = "Input is NOT using ...";
                        }
                    }
                }
                return t;
            }

            #endregion
        }
        // Provider To Serial
        private class ToolTipProviderSerial : IToolTipProvider
        {
            #region IToolTipProvider Members

            /// <summary>
            /// Describes only the serial state of a used input. Any state other than cIsOff and
            /// cIsOn, an unused input and a non-InputItem tag all yield an empty string.
            /// </summary>
            public string GetToolTip(TreeNodeAdv node)
            {
                string t = string.Empty;
                if (node.Tag is InputItem)
                {
                    InputItem p = (InputItem)node.Tag;
                    Input C = p.Input;
                    if (C != null)
                    {
                        if (C.IsUsed)
                        {
                            // Get of SerialState to show
                            switch (C.SerialState)
                            {
                                case eInputTriState.cIsOff:
                                    t = "is not set";
                                    break;

                                case eInputTriState.cIsOn:
                                    t = "is set";
                                    break;

                                default:
                                    t = "";
                                    break;
                            }
                        }
                        else
                        {
                            t = "";
                        }
                    }
                }
                return t;
            }

            #endregion
        }
        #endregion

        /// <summary>
        /// Binds renderers to the item properties Text, SerialIcon, ExternalIcon and BusIcon. The
        /// name text box has no Column set and keeps the library default, and only the serial icon
        /// reacts to double-clicks and has a tooltip. The NodeControls.Add order does not move
        /// icons between columns, because each icon carries its own Column index.
        /// </summary>
        private void InitNodeControls()
        {
            mNodeTextBoxName = new NodeTextBox();
            mNodeTextBoxName.DataPropertyName = "Text";
            mNodeTextBoxName.EditEnabled = false;
            mNodeTextBoxName.ToolTipProvider = new ToolTipProvider();

            mNodeSerialIcon = new NodeChangingStateIcon();
            mNodeSerialIcon.DataPropertyName = "SerialIcon";
            mNodeSerialIcon.Column = 1;
            mNodeSerialIcon.OnMouseDoubleClick = OnMouseDoubleClick;
            mNodeSerialIcon.ToolTipProvider = new ToolTipProviderSerial();

            mNodeExternalIcon = new NodeChangingStateIcon();
            mNodeExternalIcon.DataPropertyName = "ExternalIcon";
            mNodeExternalIcon.Column = 2;

            mNodeBusIcon = new NodeChangingStateIcon();
            mNodeBusIcon.DataPropertyName = "BusIcon";
            mNodeBusIcon.Column = 3;

            tvwMain.NodeControls.Add(mNodeTextBoxName);

            // Serial, Bus, Extern

            tvwMain.NodeControls.Add(mNodeSerialIcon);

            tvwMain.NodeControls.Add(mNodeBusIcon);

            tvwMain.NodeControls.Add(mNodeExternalIcon);

        }


        #endregion

        #region Propertys

        public Os32InputPlugin Os32InputPlugin
        {
            get { return _Plugin; }
        }

        public ToolStripButton VisibleButton
        {
            get { return mToolStripButtonShowMe; }
        }

        #endregion

        #region Constructor
        //------------------------------------
        public Os32InputInterface()
        //------------------------------------
        {
            // Both constructors funnel into InitData; the parameterless one names the control
            // after its type.
            InitData(this.GetType().Name);
        }
        //--------------------------------------------------
        public Os32InputInterface(String Name)
        //--------------------------------------------------
        {
            InitData(Name);
        }
        //------------------------------------------------
        private void InitData(String Name)
        //------------------------------------------------
        {
            // InitializeComponent must run first, because it creates tvwMain, headLine and
            // imlLarge, which every following step uses.
            InitializeComponent();
            // Links the plugin back to this control. CycleUpdate and SetToSafetyUnit in the plugin
            // cast Interface to Os32InputInterface, so those calls depend on this assignment.
            _Plugin.Interface = this;
            this.Name = Name;
             
            InitDataTreeCol();
            InitNodeControls();

            // A parameterless model is installed until the first UpdateTree replaces it with one
            // built from real inputs.
            tvwMain.Model = new InputsModel();

            headLine.HeadLineText = "Inputs";

            // Image for Visible to ShowMe Inputwindow
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Os32InputInterface));
            // The button starts in the "on" state with the "on" image, and
            // mToolStripButtonShowMe_Click flips both the Tag and the image.
            mToolStripButtonShowMe = new ToolStripButton();
            mToolStripButtonShowMe.Name = "mToolStripButtonShowMe";
            mToolStripButtonShowMe.Text = "InputInfo";
            mToolStripButtonShowMe.Image = ((System.Drawing.Image)(resources.GetObject("on")));
            mToolStripButtonShowMe.DisplayStyle = ToolStripItemDisplayStyle.Image;
            mToolStripButtonShowMe.ImageTransparentColor = System.Drawing.Color.Magenta;
            mToolStripButtonShowMe.Size = new System.Drawing.Size(23, 22);
            mToolStripButtonShowMe.Click += new EventHandler(mToolStripButtonShowMe_Click);
            mToolStripButtonShowMe.Tag = "on";

        }


        #endregion

        #region Private Methods
        //-------------------------------------------------------------------
        public void UpdateTree(Inputs Source)
        //-------------------------------------------------------------------
        {
            // A call from another thread is re-dispatched through Invoke, which blocks the caller
            // until the UI thread has run this method again with the same Source. The model swap
            // therefore only happens on the tree's thread.
            if (this.tvwMain.InvokeRequired)
            {
                this.tvwMain.Invoke(new Action<Inputs>(UpdateTree), Source);
            }
            else
            {
                // A new model is built from Source on every call and given imlLarge for its icons.
                // It is then swapped in whole rather than updating existing nodes in place.
                InputsModel MyModel = new InputsModel(Source);

                MyModel.Images = imlLarge;
                tvwMain.Model = MyModel;
            }
        }
        /// <summary>
        /// Assumes the clicked node's Tag is an InputItem. The change is wrapped in an Operation
        /// and queued on the plugin's Scheduler, so ChangeSerialState runs only when the scheduler
        /// executes it, reporting one of the three messages. Scheduler must have been set on the
        /// plugin beforehand.
        /// </summary>
        private void OnMouseDoubleClick(object sender, TreeNodeAdvMouseEventArgs args)
        {
            InputItem C = (InputItem)args.Node.Tag;
            Input pInput = C.Input;

            string waitMessage = "Start changing input state. Please wait ...";
            string successMessage = "Finished changing input state.";
            string errorMessage = "ERROR: changing of input state is failed.";
            Operation changingStateOp = new Operation(this.Name, pInput.ChangeSerialState, waitMessage, successMessage, errorMessage);
            Os32InputPlugin.Scheduler.Add(changingStateOp);
        }

        /// <summary>
        /// Toggles the plugin between active and passive. While passive, the tree is disabled and
        /// CycleUpdate(String) returns true without reading the device, so the display stays
        /// frozen.
        /// </summary>
        private void isActiveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Os32InputPlugin.IsActive)
            {
                Os32InputPlugin.IsActive = false;
                tvwMain.Enabled = false;

                isActiveToolStripMenuItem.Text = "IsPassiv";
            }
            else
            {
                Os32InputPlugin.IsActive = true;
                tvwMain.Enabled = true;

                isActiveToolStripMenuItem.Text = "IsActive";
            }

        }
        #endregion
        #region Events

        //Overwritten button + event for Show Inputwindow
        private void mToolStripButtonShowMe_Click(object sender, EventArgs e)
        //------------------------------------------------------------------- 
        {
            // Show/hide toggle driven by the button's Tag. The control must sit directly in a
            // SplitterPanel inside a SplitContainer, otherwise the casts throw, and the panel's
            // Tag names which side to collapse. Example: with button Tag "on" and panel Tag
            // "Panel1", a click collapses Panel1, hides this control and its tool strip, and sets
            // the Tag to "off"; the next click restores them. A null panel Tag skips collapsing
            // and only toggles visibility.
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Os32InputInterface));
            string sValue = (string)(mToolStripButtonShowMe.Tag);
           
            SplitterPanel SPP = (SplitterPanel)Parent;
            string pName = (string)SPP.Tag;

            Control X = Parent;
            SplitContainer SC = (SplitContainer)X.Parent;
            if (sValue == "on")
            {
                mToolStripButtonShowMe.Tag = "off";
                mToolStripButtonShowMe.Image = ((System.Drawing.Image)(resources.GetObject("off")));
                mToolStripButtonShowMe.ToolTipText = "Inputinfo is not visible.";
                if (pName != null)
                {
                    PanelCollapsed(SC, pName, true);
                }
                Visible = false;
                toolStripMain.Visible = false;

            }
            else
            {
                mToolStripButtonShowMe.Tag = "on";
                mToolStripButtonShowMe.Image = ((System.Drawing.Image)(resources.GetObject("on")));
                mToolStripButtonShowMe.ToolTipText = "";
                if (pName != null)
                {
                    PanelCollapsed(SC, pName, false);
                }
                Visible = true;
                toolStripMain.Visible = true;
            }
        }

        /// <summary>
        /// Only the exact name "Panel1" selects Panel1. Any other name collapses or expands Panel2.
        /// </summary>
        private void PanelCollapsed(SplitContainer Sc, string Name, bool CollapsState)
            //------------------------------------------------------------
        {

            if (Name == "Panel1")
            {
                Sc.Panel1Collapsed = CollapsState;
            }
            else
            {
                Sc.Panel2Collapsed = CollapsState;

            }

        }

        private void ResetToolStripButton_Click(object sender, EventArgs e)
        {

        }

        //--------------------------------------------------
        public void UpdateIsSafety(bool IsSafety)
        //--------------------------------------------------
        {
            // Marshals to the UI thread like UpdateTree. A safety unit gets the Info system colour
            // as the tree background, and any other unit gets the normal Window colour.
            if (this.InvokeRequired)
            {
                this.Invoke(new Action<bool>(UpdateIsSafety), IsSafety);
            }
            else
            {
                _IsSafety = IsSafety;
                if (_IsSafety)
                {
                    tvwMain.BackColor = SystemColors.Info;
                }
                else
                {
                    tvwMain.BackColor = SystemColors.Window;
                }
            }

        }

        /// <summary>
        /// Mirrors the safety flag last applied to the display by UpdateIsSafety.
        /// </summary>
        private bool _IsSafety = false;
  
        #endregion


        #region Dispose
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// The columns are disposed only when disposing is true and components exists.
        /// InitializeComponent creates components, so after normal construction this holds on every
        /// explicit Dispose. The fields are then nulled so a second Dispose skips the columns.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                if (mTreeColName != null)
                {
                    mTreeColName.Dispose();
                }
                if (mTreeColSerial != null)
                {
                    mTreeColSerial.Dispose();
                }
                if (mTreeColExternal != null)
                {
                    mTreeColExternal.Dispose();
                }
                if (mTreeColBus != null)
                {
                    mTreeColBus.Dispose();
                }
                components.Dispose();
                mTreeColName = null;
                mTreeColSerial = null;
                mTreeColExternal = null;
                mTreeColBus = null;
            }

            

            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Only tvwMain and headLine are added to Controls; menuStripMain and toolStripMain are
        /// built here but reached through MenuStripMain and ToolStripMain. Adding tvwMain before
        /// headLine matters for docking: the later-added headLine is docked to the top first, and
        /// tvwMain fills the remaining space. imlLarge is handed to each new model in UpdateTree.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Os32InputInterface));
            this.imlLarge = new System.Windows.Forms.ImageList(this.components);
            this.menuStripMain = new System.Windows.Forms.MenuStrip();
            this.inputsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.isActiveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.resetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMain = new System.Windows.Forms.ToolStrip();
            this.ResetToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.tvwMain = new Aga.Controls.Tree.TreeViewAdv();
            this.headLine = new melleria.controls.HeadLine();
            this.menuStripMain.SuspendLayout();
            this.toolStripMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // imlLarge
            // 
            this.imlLarge.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imlLarge.ImageStream")));
            this.imlLarge.TransparentColor = System.Drawing.Color.Transparent;
            this.imlLarge.Images.SetKeyName(0, "notused");
            this.imlLarge.Images.SetKeyName(1, "gruen");
            this.imlLarge.Images.SetKeyName(2, "grau");
            this.imlLarge.Images.SetKeyName(3, "gruen1");
            this.imlLarge.Images.SetKeyName(4, "weiss");
            this.imlLarge.Images.SetKeyName(5, "blau");
            this.imlLarge.Images.SetKeyName(6, "rot");
            // 
            // menuStripMain
            // 
            this.menuStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.inputsToolStripMenuItem});
            this.menuStripMain.Location = new System.Drawing.Point(0, 0);
            this.menuStripMain.Name = "menuStripMain";
            this.menuStripMain.ShowItemToolTips = true;
            this.menuStripMain.Size = new System.Drawing.Size(390, 24);
            this.menuStripMain.TabIndex = 3;
            this.menuStripMain.Text = "Inputs";
            // 
            // inputsToolStripMenuItem
            // 
            this.inputsToolStripMenuItem.AutoToolTip = true;
            this.inputsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.isActiveToolStripMenuItem,
            this.showAllToolStripMenuItem,
            this.toolStripSeparator1,
            this.resetToolStripMenuItem});
            this.inputsToolStripMenuItem.Name = "inputsToolStripMenuItem";
            this.inputsToolStripMenuItem.Size = new System.Drawing.Size(50, 20);
            this.inputsToolStripMenuItem.Text = "Inputs";
            // 
            // isActiveToolStripMenuItem
            // 
            this.isActiveToolStripMenuItem.AutoToolTip = true;
            this.isActiveToolStripMenuItem.Name = "isActiveToolStripMenuItem";
            this.isActiveToolStripMenuItem.Size = new System.Drawing.Size(127, 22);
            this.isActiveToolStripMenuItem.Text = "Is Active";
            this.isActiveToolStripMenuItem.Click += new System.EventHandler(this.isActiveToolStripMenuItem_Click);
            // 
            // showAllToolStripMenuItem
            // 
            this.showAllToolStripMenuItem.AutoToolTip = true;
            this.showAllToolStripMenuItem.Name = "showAllToolStripMenuItem";
            this.showAllToolStripMenuItem.Size = new System.Drawing.Size(127, 22);
            this.showAllToolStripMenuItem.Text = "Show All";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(124, 6);
            // 
            // resetToolStripMenuItem
            // 
            this.resetToolStripMenuItem.Name = "resetToolStripMenuItem";
            this.resetToolStripMenuItem.Size = new System.Drawing.Size(127, 22);
            this.resetToolStripMenuItem.Text = "Reset is ...";
            // 
            // toolStripMain
            // 
            this.toolStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ResetToolStripButton});
            this.toolStripMain.Location = new System.Drawing.Point(0, 0);
            this.toolStripMain.Name = "toolStripMain";
            this.toolStripMain.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStripMain.Size = new System.Drawing.Size(390, 25);
            this.toolStripMain.TabIndex = 4;
            this.toolStripMain.Text = "toolStrip1";
            // 
            // ResetToolStripButton
            // 
            this.ResetToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ResetToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("ResetToolStripButton.Image")));
            this.ResetToolStripButton.ImageTransparentColor = System.Drawing.Color.Black;
            this.ResetToolStripButton.Name = "ResetToolStripButton";
            this.ResetToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.ResetToolStripButton.Text = "Reset is ..";
            this.ResetToolStripButton.Click += new System.EventHandler(this.ResetToolStripButton_Click);
            // 
            // tvwMain
            // 
            this.tvwMain.BackColor = System.Drawing.SystemColors.Window;
            this.tvwMain.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.tvwMain.Cursor = System.Windows.Forms.Cursors.Default;
            this.tvwMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvwMain.DragDropMarkColor = System.Drawing.Color.Black;
            this.tvwMain.FullRowSelect = true;
            this.tvwMain.LineColor = System.Drawing.SystemColors.ControlDark;
            this.tvwMain.LoadOnDemand = true;
            this.tvwMain.Location = new System.Drawing.Point(0, 10);
            this.tvwMain.Model = null;
            this.tvwMain.Name = "tvwMain";
            this.tvwMain.SelectedNode = null;
            this.tvwMain.ShowNodeToolTips = true;
            this.tvwMain.Size = new System.Drawing.Size(390, 204);
            this.tvwMain.TabIndex = 4;
            this.tvwMain.Text = "tvwMain";
            this.tvwMain.UseColumns = true;
            // 
            // headLine
            // 
            this.headLine.AutoSize = true;
            this.headLine.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.headLine.Dock = System.Windows.Forms.DockStyle.Top;
            this.headLine.Location = new System.Drawing.Point(0, 0);
            this.headLine.Name = "headLine";
            this.headLine.Size = new System.Drawing.Size(390, 10);
            this.headLine.TabIndex = 3;
            // 
            // Os32InputInterface
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.Controls.Add(this.tvwMain);
            this.Controls.Add(this.headLine);
            this.Name = "Os32InputInterface";
            this.Size = new System.Drawing.Size(390, 214);
            this.menuStripMain.ResumeLayout(false);
            this.menuStripMain.PerformLayout();
            this.toolStripMain.ResumeLayout(false);
            this.toolStripMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
