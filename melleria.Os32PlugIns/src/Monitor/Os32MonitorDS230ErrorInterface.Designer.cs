namespace melleria.Os32PlugIns.Monitor
{
    partial class Os32MonitorDS230ErrorInterface
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Os32MonitorDS230ErrorInterface));
            this.menuStripMain = new System.Windows.Forms.MenuStrip();
            this.toolStripMenuDS230Error = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMain = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonDs230Error = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.headLine = new melleria.controls.HeadLine();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.treeViewError1 = new System.Windows.Forms.TreeView();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.headLineError1 = new melleria.controls.HeadLine();
            this.treeViewError2 = new System.Windows.Forms.TreeView();
            this.headLineError2 = new melleria.controls.HeadLine();
            this.menuStripMain.SuspendLayout();
            this.toolStripMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStripMain
            // 
            this.menuStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuDS230Error});
            this.menuStripMain.Location = new System.Drawing.Point(0, 0);
            this.menuStripMain.Name = "menuStripMain";
            this.menuStripMain.ShowItemToolTips = true;
            this.menuStripMain.Size = new System.Drawing.Size(390, 24);
            this.menuStripMain.TabIndex = 3;
            this.menuStripMain.Text = "Errors";
            this.menuStripMain.Visible = false;
            // 
            // toolStripMenuDS230Error
            // 
            this.toolStripMenuDS230Error.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripMenuDS230Error.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.toolStripMenuDS230Error.Name = "toolStripMenuDS230Error";
            this.toolStripMenuDS230Error.Size = new System.Drawing.Size(48, 20);
            this.toolStripMenuDS230Error.Text = "Errors";
            this.toolStripMenuDS230Error.Click += new System.EventHandler(this.toolStripMenuDs230ErrorMonitor_Click);
            // 
            // toolStripMain
            // 
            this.toolStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonDs230Error,
            this.toolStripSeparator1,
            this.toolStripSeparator2});
            this.toolStripMain.Location = new System.Drawing.Point(0, 0);
            this.toolStripMain.Name = "toolStripMain";
            this.toolStripMain.Size = new System.Drawing.Size(405, 25);
            this.toolStripMain.TabIndex = 4;
            this.toolStripMain.Text = "toolStripMain";
            // 
            // toolStripButtonDs230Error
            // 
            this.toolStripButtonDs230Error.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.toolStripButtonDs230Error.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonDs230Error.Image")));
            this.toolStripButtonDs230Error.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonDs230Error.Name = "toolStripButtonDs230Error";
            this.toolStripButtonDs230Error.Size = new System.Drawing.Size(51, 22);
            this.toolStripButtonDs230Error.Text = "Error";
            this.toolStripButtonDs230Error.Click += new System.EventHandler(this.toolStripMenuDs230ErrorMonitor_Click);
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
            // headLine
            // 
            this.headLine.AutoSize = true;
            this.headLine.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.headLine.Cursor = System.Windows.Forms.Cursors.Default;
            this.headLine.Dock = System.Windows.Forms.DockStyle.Top;
            this.headLine.Location = new System.Drawing.Point(0, 0);
            this.headLine.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.headLine.Name = "headLine";
            this.headLine.Size = new System.Drawing.Size(831, 10);
            this.headLine.TabIndex = 5;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 10);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.treeViewError1);
            this.splitContainer1.Panel1.Controls.Add(this.headLineError1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.treeViewError2);
            this.splitContainer1.Panel2.Controls.Add(this.headLineError2);
            this.splitContainer1.Size = new System.Drawing.Size(831, 479);
            this.splitContainer1.SplitterDistance = 404;
            this.splitContainer1.TabIndex = 6;
            // 
            // treeViewError1
            // 
            this.treeViewError1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewError1.ImageIndex = 0;
            this.treeViewError1.ImageList = this.imageList;
            this.treeViewError1.Location = new System.Drawing.Point(0, 10);
            this.treeViewError1.Name = "treeViewError1";
            this.treeViewError1.SelectedImageIndex = 0;
            this.treeViewError1.ShowNodeToolTips = true;
            this.treeViewError1.Size = new System.Drawing.Size(404, 469);
            this.treeViewError1.TabIndex = 7;
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "grau");
            this.imageList.Images.SetKeyName(1, "gruen");
            this.imageList.Images.SetKeyName(2, "rot");
            // 
            // headLineError1
            // 
            this.headLineError1.AutoSize = true;
            this.headLineError1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.headLineError1.Cursor = System.Windows.Forms.Cursors.Default;
            this.headLineError1.Dock = System.Windows.Forms.DockStyle.Top;
            this.headLineError1.Location = new System.Drawing.Point(0, 0);
            this.headLineError1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.headLineError1.Name = "headLineError1";
            this.headLineError1.Size = new System.Drawing.Size(404, 10);
            this.headLineError1.TabIndex = 6;
            // 
            // treeViewError2
            // 
            this.treeViewError2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeViewError2.ImageIndex = 0;
            this.treeViewError2.ImageList = this.imageList;
            this.treeViewError2.Location = new System.Drawing.Point(0, 10);
            this.treeViewError2.Name = "treeViewError2";
            this.treeViewError2.SelectedImageIndex = 0;
            this.treeViewError2.ShowNodeToolTips = true;
            this.treeViewError2.Size = new System.Drawing.Size(423, 469);
            this.treeViewError2.TabIndex = 8;
            // 
            // headLineError2
            // 
            this.headLineError2.AutoSize = true;
            this.headLineError2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.headLineError2.Cursor = System.Windows.Forms.Cursors.Default;
            this.headLineError2.Dock = System.Windows.Forms.DockStyle.Top;
            this.headLineError2.Location = new System.Drawing.Point(0, 0);
            this.headLineError2.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.headLineError2.Name = "headLineError2";
            this.headLineError2.Size = new System.Drawing.Size(423, 10);
            this.headLineError2.TabIndex = 7;
            // 
            // Os32MonitorDS230ErrorInterface
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.headLine);
            this.Name = "Os32MonitorDS230ErrorInterface";
            this.Size = new System.Drawing.Size(831, 489);
            this.menuStripMain.ResumeLayout(false);
            this.menuStripMain.PerformLayout();
            this.toolStripMain.ResumeLayout(false);
            this.toolStripMain.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStripMain;
        private System.Windows.Forms.ToolStrip toolStripMain;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuDS230Error;
        private System.Windows.Forms.ToolStripButton toolStripButtonDs230Error;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private melleria.controls.HeadLine headLine;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private melleria.controls.HeadLine headLineError1;
        private melleria.controls.HeadLine headLineError2;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.TreeView treeViewError1;
        private System.Windows.Forms.TreeView treeViewError2;
    }
}
