namespace melleria.Os32PlugIns.Output
{
    partial class Os32OutputInterface
    {
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Os32OutputInterface));
            this.imlLarge = new System.Windows.Forms.ImageList(this.components);
            this.menuStripMain = new System.Windows.Forms.MenuStrip();
            this.outputsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.isActiveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMain = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonIsActive = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonShowAll = new System.Windows.Forms.ToolStripButton();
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
            this.imlLarge.Images.SetKeyName(0, "grau");
            this.imlLarge.Images.SetKeyName(1, "gruen");
            this.imlLarge.Images.SetKeyName(2, "gruen1");
            this.imlLarge.Images.SetKeyName(3, "weiss");
            this.imlLarge.Images.SetKeyName(4, "blau");
            this.imlLarge.Images.SetKeyName(5, "rot");
            // 
            // menuStripMain
            // 
            this.menuStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.outputsToolStripMenuItem});
            this.menuStripMain.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.menuStripMain.Location = new System.Drawing.Point(0, 0);
            this.menuStripMain.Name = "menuStripMain";
            this.menuStripMain.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.menuStripMain.ShowItemToolTips = true;
            this.menuStripMain.Size = new System.Drawing.Size(390, 24);
            this.menuStripMain.TabIndex = 3;
            this.menuStripMain.Text = "Outputs";
            // 
            // outputsToolStripMenuItem
            // 
            this.outputsToolStripMenuItem.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.outputsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.isActiveToolStripMenuItem,
            this.showAllToolStripMenuItem});
            this.outputsToolStripMenuItem.Name = "outputsToolStripMenuItem";
            this.outputsToolStripMenuItem.Size = new System.Drawing.Size(58, 20);
            this.outputsToolStripMenuItem.Text = "Outputs";
            // 
            // isActiveToolStripMenuItem
            // 
            this.isActiveToolStripMenuItem.Name = "isActiveToolStripMenuItem";
            this.isActiveToolStripMenuItem.Size = new System.Drawing.Size(116, 22);
            this.isActiveToolStripMenuItem.Text = "Is Active";
            this.isActiveToolStripMenuItem.Click += new System.EventHandler(this.isActiveToolStripMenuItem_Click);
            // 
            // showAllToolStripMenuItem
            // 
            this.showAllToolStripMenuItem.Name = "showAllToolStripMenuItem";
            this.showAllToolStripMenuItem.Size = new System.Drawing.Size(116, 22);
            this.showAllToolStripMenuItem.Text = "ShowAll";
            // 
            // toolStripMain
            // 
            this.toolStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonIsActive,
            this.toolStripButtonShowAll});
            this.toolStripMain.Location = new System.Drawing.Point(0, 24);
            this.toolStripMain.Name = "toolStripMain";
            this.toolStripMain.Size = new System.Drawing.Size(390, 36);
            this.toolStripMain.TabIndex = 4;
            this.toolStripMain.Text = "toolStrip";
            // 
            // toolStripButtonIsActive
            // 
            this.toolStripButtonIsActive.ImageTransparentColor = System.Drawing.Color.Black;
            this.toolStripButtonIsActive.Name = "toolStripButtonIsActive";
            this.toolStripButtonIsActive.Size = new System.Drawing.Size(53, 33);
            this.toolStripButtonIsActive.Text = "Is Active";
            this.toolStripButtonIsActive.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // toolStripButtonShowAll
            // 
            this.toolStripButtonShowAll.ImageTransparentColor = System.Drawing.Color.Black;
            this.toolStripButtonShowAll.Name = "toolStripButtonShowAll";
            this.toolStripButtonShowAll.Size = new System.Drawing.Size(48, 33);
            this.toolStripButtonShowAll.Text = "ShowAll";
            this.toolStripButtonShowAll.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // tvwMain
            // 
            this.tvwMain.BackColor = System.Drawing.SystemColors.Window;
            this.tvwMain.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.tvwMain.Cursor = System.Windows.Forms.Cursors.Default;
            this.tvwMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvwMain.DragDropMarkColor = System.Drawing.Color.Black;
            this.tvwMain.ForeColor = System.Drawing.SystemColors.WindowText;
            this.tvwMain.FullRowSelect = true;
            this.tvwMain.LineColor = System.Drawing.SystemColors.ControlText;
            this.tvwMain.LoadOnDemand = true;
            this.tvwMain.Location = new System.Drawing.Point(0, 26);
            this.tvwMain.Model = null;
            this.tvwMain.Name = "tvwMain";
            this.tvwMain.SelectedNode = null;
            this.tvwMain.ShowNodeToolTips = true;
            this.tvwMain.Size = new System.Drawing.Size(390, 188);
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
            this.headLine.Size = new System.Drawing.Size(390, 26);
            this.headLine.TabIndex = 3;
            // 
            // Os32OutputInterface
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tvwMain);
            this.Controls.Add(this.headLine);
            this.Name = "Os32OutputInterface";
            this.Size = new System.Drawing.Size(390, 214);
            this.menuStripMain.ResumeLayout(false);
            this.menuStripMain.PerformLayout();
            this.toolStripMain.ResumeLayout(false);
            this.toolStripMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ImageList imlLarge;
        private System.Windows.Forms.MenuStrip menuStripMain;
        private System.Windows.Forms.ToolStripMenuItem outputsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem isActiveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem showAllToolStripMenuItem;
        private System.Windows.Forms.ToolStrip toolStripMain;
        private System.Windows.Forms.ToolStripButton toolStripButtonIsActive;
        private System.Windows.Forms.ToolStripButton toolStripButtonShowAll;
        private melleria.controls.HeadLine headLine;
        private Aga.Controls.Tree.TreeViewAdv tvwMain;
    }
}
