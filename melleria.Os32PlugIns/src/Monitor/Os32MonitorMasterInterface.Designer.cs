namespace melleria.Os32PlugIns.Monitor
{
    partial class Os32MonitorMasterInterface
    {
        /// <summary>
        /// Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        [System.ComponentModel.Browsable(false)]
        public melleria.controls.HeadLine HeadLine
        {
            get
            {
                return this.headLine;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public System.Windows.Forms.ToolStripMenuItem Menu
        {
            get
            {
                return toolStripMenuMonitoring;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public System.Windows.Forms.StatusStrip StatusStripMain
        {
            get
            {
                return null;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public System.Windows.Forms.ToolStrip ToolStripMain
        {
            get
            {
                return toolStripMain;
            }
        }

        private System.Windows.Forms.MenuStrip menuStripMain;
        private System.Windows.Forms.ToolStrip toolStripMain;
        private System.Windows.Forms.ImageList imlLarge;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuMonitoring;
        private melleria.controls.HeadLine headLine;

        #region Vom Komponenten-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Os32MonitorMasterInterface));
			this.menuStripMain = new System.Windows.Forms.MenuStrip();
			this.toolStripMenuMonitoring = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMain = new System.Windows.Forms.ToolStrip();
			this.imlLarge = new System.Windows.Forms.ImageList(this.components);
			this.headLine = new melleria.controls.HeadLine();
			this.menuStripMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// menuStripMain
			// 
			this.menuStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuMonitoring});
			this.menuStripMain.Location = new System.Drawing.Point(0, 0);
			this.menuStripMain.Name = "menuStripMain";
			this.menuStripMain.ShowItemToolTips = true;
			this.menuStripMain.Size = new System.Drawing.Size(150, 24);
			this.menuStripMain.TabIndex = 5;
			this.menuStripMain.Text = "Monitor";
			this.menuStripMain.Visible = false;
			// 
			// toolStripMenuMonitoring
			// 
			this.toolStripMenuMonitoring.Name = "toolStripMenuMonitoring";
			this.toolStripMenuMonitoring.Size = new System.Drawing.Size(69, 20);
			this.toolStripMenuMonitoring.Text = "Monitoring";
			// 
			// toolStripMain
			// 
			this.toolStripMain.Location = new System.Drawing.Point(0, 24);
			this.toolStripMain.Name = "toolStripMain";
			this.toolStripMain.Size = new System.Drawing.Size(150, 25);
			this.toolStripMain.TabIndex = 6;
			this.toolStripMain.Text = "Monitoring";
			// 
			// imlLarge
			// 
			this.imlLarge.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imlLarge.ImageStream")));
			this.imlLarge.TransparentColor = System.Drawing.Color.Transparent;
			this.imlLarge.Images.SetKeyName(0, "grau");
			this.imlLarge.Images.SetKeyName(1, "gruen1");
			this.imlLarge.Images.SetKeyName(2, "gruen");
			this.imlLarge.Images.SetKeyName(3, "weiss");
			// 
			// headLine
			// 
			this.headLine.AutoSize = true;
			this.headLine.Dock = System.Windows.Forms.DockStyle.Top;
			this.headLine.Location = new System.Drawing.Point(0, 0);
			this.headLine.Name = "headLine";
			this.headLine.Size = new System.Drawing.Size(172, 22);
			this.headLine.TabIndex = 0;
			// 
			// Os32MonitorMasterInterface
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.Controls.Add(this.toolStripMain);
			this.Name = "Os32MonitorMasterInterface";
			this.menuStripMain.ResumeLayout(false);
			this.menuStripMain.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

        #endregion
    }
}
