namespace melleria.Os32PlugIns.FreeParameterInfo
{
    partial class Os32FreeParameterInterface
    {
        private System.ComponentModel.IContainer components = null;

        private melleria.controls.HeadLine headLine;
        private Aga.Controls.Tree.TreeViewAdv tvwMain;
        private System.Windows.Forms.ImageList imlLarge;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemLoad;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemWrite;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSave;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Os32FreeParameterInterface));
            this.headLine = new melleria.controls.HeadLine();
            this.tvwMain = new Aga.Controls.Tree.TreeViewAdv();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemLoad = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItemWrite = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemSave = new System.Windows.Forms.ToolStripMenuItem();
            this.imlLarge = new System.Windows.Forms.ImageList(this.components);
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // headLine
            // 
            this.headLine.AutoSize = true;
            this.headLine.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.headLine.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.headLine.Dock = System.Windows.Forms.DockStyle.Top;
            this.headLine.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.headLine.Location = new System.Drawing.Point(0, 0);
            this.headLine.Name = "headLine";
            this.headLine.Size = new System.Drawing.Size(150, 10);
            this.headLine.TabIndex = 6;
            // 
            // tvwMain
            // 
            this.tvwMain.BackColor = System.Drawing.SystemColors.Window;
            this.tvwMain.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.tvwMain.ContextMenuStrip = this.contextMenuStrip;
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
            this.tvwMain.Size = new System.Drawing.Size(150, 140);
            this.tvwMain.TabIndex = 7;
            this.tvwMain.Text = "tvwMain";
            this.tvwMain.UseColumns = true;
            this.tvwMain.Click += new System.EventHandler(this.tvwMain_Click);
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemLoad,
            this.toolStripSeparator1,
            this.toolStripMenuItemWrite,
            this.toolStripMenuItemSave});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(181, 54);
            // 
            // toolStripMenuItemLoad
            // 
            this.toolStripMenuItemLoad.Name = "toolStripMenuItemLoad";
            this.toolStripMenuItemLoad.Size = new System.Drawing.Size(180, 22);
            this.toolStripMenuItemLoad.Text = "Load BasicParameters";
            this.toolStripMenuItemLoad.Click += new System.EventHandler(this.toolStripMenuItemLoad_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(177, 6);
            // 
            // toolStripMenuItemWrite
            // 
            this.toolStripMenuItemWrite.Name = "toolStripMenuItemWrite";
            this.toolStripMenuItemWrite.Size = new System.Drawing.Size(180, 22);
            this.toolStripMenuItemWrite.Text = "Write Special Parameters => Unit";
            this.toolStripMenuItemWrite.Click += new System.EventHandler(this.toolStripMenuItemWrite_Click);
            // 
            // toolStripMenuItemSave
            // 
            this.toolStripMenuItemSave.Name = "toolStripMenuItemSave";
            this.toolStripMenuItemSave.Size = new System.Drawing.Size(180, 22);
            this.toolStripMenuItemSave.Text = "Save Special Parameters => File";
            this.toolStripMenuItemSave.Click += new System.EventHandler(this.toolStripMenuItemSave_Click);
            // 
            // imlLarge
            // 
            this.imlLarge.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imlLarge.ImageStream")));
            this.imlLarge.TransparentColor = System.Drawing.Color.Transparent;
            this.imlLarge.Images.SetKeyName(0, "Ic1");
            this.imlLarge.Images.SetKeyName(1, "Ic2");
            // 
            // Os32FreeParameterInterface
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.tvwMain);
            this.Controls.Add(this.headLine);
            this.DoubleBuffered = true;
            this.Name = "Os32BasisParameterInterface";
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
