namespace melleria.Os32PlugIns.Monitor
{
	/// <summary>
	/// Containg Datengeber-Äquivalent reading device
	/// </summary>
	partial class Os32MonitorInterface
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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Os32MonitorInterface));
            this.menuStripMain = new System.Windows.Forms.MenuStrip();
            this.toolStripMenuDiffCounter = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMain = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonDiffCounter = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.imlLarge = new System.Windows.Forms.ImageList(this.components);
            this.slidingScale31 = new melleria.controls.SlidingScale3();
            this.menuStripMain.SuspendLayout();
            this.toolStripMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStripMain
            // 
            this.menuStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuDiffCounter});
            this.menuStripMain.Location = new System.Drawing.Point(0, 0);
            this.menuStripMain.Name = "menuStripMain";
            this.menuStripMain.ShowItemToolTips = true;
            this.menuStripMain.Size = new System.Drawing.Size(390, 24);
            this.menuStripMain.TabIndex = 3;
            this.menuStripMain.Text = "Differential Counter";
            this.menuStripMain.Visible = false;
            // 
            // toolStripMenuDiffCounter
            // 
            this.toolStripMenuDiffCounter.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripMenuDiffCounter.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.toolStripMenuDiffCounter.Name = "toolStripMenuDiffCounter";
            this.toolStripMenuDiffCounter.Size = new System.Drawing.Size(123, 20);
            this.toolStripMenuDiffCounter.Text = "Differential Counter";
            this.toolStripMenuDiffCounter.Click += new System.EventHandler(this.toolStripMenuDiffCounter_Click);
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
            this.toolStripButtonDiffCounter.Size = new System.Drawing.Size(92, 22);
            this.toolStripButtonDiffCounter.Text = "Diff Counter";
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
            // slidingScale31
            // 
            this.slidingScale31.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.slidingScale31.BackColor = System.Drawing.SystemColors.Window;
            this.slidingScale31.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.slidingScale31.Cursor = System.Windows.Forms.Cursors.Default;
            this.slidingScale31.Dock = System.Windows.Forms.DockStyle.Fill;
            this.slidingScale31.GradientColorBegin = System.Drawing.SystemColors.ActiveCaption;
            this.slidingScale31.HeadlineBackcolor = System.Drawing.Color.White;
            this.slidingScale31.HeadlineFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.slidingScale31.HeadlineForeColor = System.Drawing.SystemColors.ControlText;
            this.slidingScale31.HeadlineGradientColorEnd = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.slidingScale31.HeadlineRenderMode = System.Windows.Forms.ToolStripRenderMode.ManagerRenderMode;
            this.slidingScale31.HeadlineText = "Differential Counter";
            this.slidingScale31.HeadlineTextColor = System.Drawing.SystemColors.HighlightText;
            this.slidingScale31.HeadlineTitleBarColor = System.Drawing.Color.Black;
            this.slidingScale31.Labelposition = melleria.controls.SlidingScale3.eLabelposition.Bottom;
            this.slidingScale31.Location = new System.Drawing.Point(0, 0);
            this.slidingScale31.Name = "slidingScale31";
            this.slidingScale31.Size = new System.Drawing.Size(405, 232);
            this.slidingScale31.SlidingScaleAlpha = 255;
            this.slidingScale31.SlidingScaleAlpha2 = 255;
            this.slidingScale31.SlidingScaleBackcolor = System.Drawing.Color.White;
            this.slidingScale31.SlidingScaleFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.slidingScale31.SlidingScaleForeColor = System.Drawing.SystemColors.ControlText;
            this.slidingScale31.SlidingScaleLargeTicksCount = 5;
            this.slidingScale31.SlidingScaleLargeTicksLength = 15;
            this.slidingScale31.SlidingScaleNeedleColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.slidingScale31.SlidingScaleNeedleGauge = 3;
            this.slidingScale31.SlidingScaleOrientation = System.Windows.Forms.Orientation.Horizontal;
            this.slidingScale31.SlidingScaleRangeOnly = true;
            this.slidingScale31.SlidingScaleScaleRange = 200D;
            this.slidingScale31.SlidingScaleShadowBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.slidingScale31.SlidingScaleShadowColor = System.Drawing.Color.Red;
            this.slidingScale31.SlidingScaleShadowColor2 = System.Drawing.Color.Yellow;
            this.slidingScale31.SlidingScaleShadowEnabled = false;
            this.slidingScale31.SlidingScaleShadowMultiColor = true;
            this.slidingScale31.SlidingScaleShadowOnFront = false;
            this.slidingScale31.SlidingScaleShadowTransitionPosition = 40;
            this.slidingScale31.SlidingScaleSmallTickCount = 4;
            this.slidingScale31.SlidingScaleSmallTickLength = 10;
            this.slidingScale31.SlidingScaleTickHorizontalPosionTop = true;
            this.slidingScale31.SlidingScaleTickVerticalPosionLeft = true;
            this.slidingScale31.TabIndex = 5;
            this.slidingScale31.Value = 0D;
            // 
            // Os32MonitorInterface
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.slidingScale31);
            this.Name = "Os32MonitorInterface";
            this.Size = new System.Drawing.Size(405, 232);
            this.menuStripMain.ResumeLayout(false);
            this.menuStripMain.PerformLayout();
            this.toolStripMain.ResumeLayout(false);
            this.toolStripMain.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStripMain;
        private System.Windows.Forms.ToolStrip toolStripMain;
        private System.Windows.Forms.ImageList imlLarge;
        private melleria.controls.SlidingScale3 slidingScale31;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuDiffCounter;
        private System.Windows.Forms.ToolStripButton toolStripButtonDiffCounter;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
 }
}
