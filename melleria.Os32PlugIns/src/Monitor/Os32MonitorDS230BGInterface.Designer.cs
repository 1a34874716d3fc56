namespace melleria.Os32PlugIns.Monitor
{
    partial class Os32MonitorDS230BGInterface
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Alle verwendeten Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Os32MonitorDS230BGInterface));
            System.Windows.Forms.ListViewGroup listViewGroup1 = new System.Windows.Forms.ListViewGroup("Frequency Conversion", System.Windows.Forms.HorizontalAlignment.Left);
            System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem("Sensor 1");
            System.Windows.Forms.ListViewItem listViewItem2 = new System.Windows.Forms.ListViewItem("Sensor 2");
            System.Windows.Forms.ListViewGroup listViewGroup2 = new System.Windows.Forms.ListViewGroup("Divergence", System.Windows.Forms.HorizontalAlignment.Left);
            System.Windows.Forms.ListViewItem listViewItem3 = new System.Windows.Forms.ListViewItem("Divergence");
            this.menuStripMain = new System.Windows.Forms.MenuStrip();
            this.toolStripMenuOPU = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMain = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonLoad = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.imlLarge = new System.Windows.Forms.ImageList(this.components);
            this.headLine = new melleria.controls.HeadLine();
            this.lvwMeasurement = new System.Windows.Forms.ListView();
            this.columnHeaderName = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderFrequency = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderMultiplier = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderDivisor = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderOffset = new System.Windows.Forms.ColumnHeader();
            this.ColumnHeaderDecimalPoint = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderResult = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderUnits = new System.Windows.Forms.ColumnHeader();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.lvwMeasurementDivergence = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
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
            this.toolStripMenuOPU});
            this.menuStripMain.Location = new System.Drawing.Point(0, 0);
            this.menuStripMain.Name = "menuStripMain";
            this.menuStripMain.ShowItemToolTips = true;
            this.menuStripMain.Size = new System.Drawing.Size(390, 24);
            this.menuStripMain.TabIndex = 3;
            this.menuStripMain.Text = "OPU";
            // 
            // toolStripMenuOPU
            // 
            this.toolStripMenuOPU.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolStripMenuOPU.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.toolStripMenuOPU.Name = "toolStripMenuOPU";
            this.toolStripMenuOPU.Size = new System.Drawing.Size(75, 20);
            this.toolStripMenuOPU.Text = "OPU Viewer";
            this.toolStripMenuOPU.Click += new System.EventHandler(this.toolStripMenuDiffCounter_Click);
            // 
            // toolStripMain
            // 
            this.toolStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparator1,
            this.toolStripButtonLoad,
            this.toolStripSeparator2});
            this.toolStripMain.Location = new System.Drawing.Point(0, 0);
            this.toolStripMain.Name = "toolStripMain";
            this.toolStripMain.Size = new System.Drawing.Size(405, 25);
            this.toolStripMain.TabIndex = 4;
            this.toolStripMain.Text = "toolStripMain";
            // 
            // toolStripButtonLoad
            // 
            this.toolStripButtonLoad.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.toolStripButtonLoad.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButtonLoad.Image")));
            this.toolStripButtonLoad.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButtonLoad.Name = "toolStripButtonLoad";
            this.toolStripButtonLoad.Size = new System.Drawing.Size(83, 22);
            this.toolStripButtonLoad.Text = "OPU Viewer";
            this.toolStripButtonLoad.Click += new System.EventHandler(this.toolStripMenuDiffCounter_Click);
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
            // headLine
            // 
            this.headLine.AutoSize = true;
            this.headLine.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.headLine.Cursor = System.Windows.Forms.Cursors.Default;
            this.headLine.Dock = System.Windows.Forms.DockStyle.Top;
            this.headLine.Location = new System.Drawing.Point(0, 0);
            this.headLine.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.headLine.Name = "headLine";
            this.headLine.Size = new System.Drawing.Size(750, 10);
            this.headLine.TabIndex = 5;
            // 
            // lvwMeasurement
            // 
            this.lvwMeasurement.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderName,
            this.columnHeaderFrequency,
            this.columnHeaderMultiplier,
            this.columnHeaderDivisor,
            this.columnHeaderOffset,
            this.ColumnHeaderDecimalPoint,
            this.columnHeaderResult,
            this.columnHeaderUnits});
            this.lvwMeasurement.Cursor = System.Windows.Forms.Cursors.Default;
            this.lvwMeasurement.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvwMeasurement.GridLines = true;
            listViewGroup1.Header = "Frequency Conversion";
            listViewGroup1.Name = "listViewGroupMeasurement";
            this.lvwMeasurement.Groups.AddRange(new System.Windows.Forms.ListViewGroup[] {
            listViewGroup1});
            listViewItem1.Group = listViewGroup1;
            listViewItem1.ToolTipText = "Sensor 1:  [Scaled Input 1] = [10*Frequency 1] * [X Factor 1] / [Divisor 1]  +  [ " +
                "+/-Value 1]";
            listViewItem1.UseItemStyleForSubItems = false;
            listViewItem2.Group = listViewGroup1;
            listViewItem2.ToolTipText = "Sensor 2:  [Scaled Input 2] = [10*Frequency 2] * [X Factor 2] / [Divisor 2]  +  [" +
                "+/- Value 2]";
            listViewItem2.UseItemStyleForSubItems = false;
            this.lvwMeasurement.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem1,
            listViewItem2});
            this.lvwMeasurement.Location = new System.Drawing.Point(0, 0);
            this.lvwMeasurement.Name = "lvwMeasurement";
            this.lvwMeasurement.ShowItemToolTips = true;
            this.lvwMeasurement.Size = new System.Drawing.Size(750, 158);
            this.lvwMeasurement.TabIndex = 9;
            this.lvwMeasurement.UseCompatibleStateImageBehavior = false;
            this.lvwMeasurement.View = System.Windows.Forms.View.Details;
            // 
            // columnHeaderName
            // 
            this.columnHeaderName.Text = "Name";
            this.columnHeaderName.Width = 70;
            // 
            // columnHeaderFrequency
            // 
            this.columnHeaderFrequency.Text = "Frequency [Hz]";
            this.columnHeaderFrequency.Width = 100;
            // 
            // columnHeaderMultiplier
            // 
            this.columnHeaderMultiplier.Text = "X Factor";
            this.columnHeaderMultiplier.Width = 90;
            // 
            // columnHeaderDivisor
            // 
            this.columnHeaderDivisor.Text = "/ Factor";
            this.columnHeaderDivisor.Width = 90;
            // 
            // columnHeaderOffset
            // 
            this.columnHeaderOffset.Text = "+/- Value";
            this.columnHeaderOffset.Width = 90;
            // 
            // ColumnHeaderDecimalPoint
            // 
            this.ColumnHeaderDecimalPoint.Text = "Decimal Point";
            this.ColumnHeaderDecimalPoint.Width = 95;
            // 
            // columnHeaderResult
            // 
            this.columnHeaderResult.Text = "Scaled Input";
            this.columnHeaderResult.Width = 90;
            // 
            // columnHeaderUnits
            // 
            this.columnHeaderUnits.Text = "Units";
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 10);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.lvwMeasurement);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.lvwMeasurementDivergence);
            this.splitContainer1.Size = new System.Drawing.Size(750, 317);
            this.splitContainer1.SplitterDistance = 158;
            this.splitContainer1.TabIndex = 10;
            // 
            // lvwMeasurementDivergence
            // 
            this.lvwMeasurementDivergence.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.lvwMeasurementDivergence.Cursor = System.Windows.Forms.Cursors.Default;
            this.lvwMeasurementDivergence.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvwMeasurementDivergence.GridLines = true;
            listViewGroup2.Header = "Divergence";
            listViewGroup2.Name = "listViewGroupMeasurement";
            this.lvwMeasurementDivergence.Groups.AddRange(new System.Windows.Forms.ListViewGroup[] {
            listViewGroup2});
            listViewItem3.Group = listViewGroup2;
            listViewItem3.UseItemStyleForSubItems = false;
            this.lvwMeasurementDivergence.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem3});
            this.lvwMeasurementDivergence.Location = new System.Drawing.Point(0, 0);
            this.lvwMeasurementDivergence.Name = "lvwMeasurementDivergence";
            this.lvwMeasurementDivergence.ShowItemToolTips = true;
            this.lvwMeasurementDivergence.Size = new System.Drawing.Size(750, 155);
            this.lvwMeasurementDivergence.TabIndex = 10;
            this.lvwMeasurementDivergence.UseCompatibleStateImageBehavior = false;
            this.lvwMeasurementDivergence.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Name";
            this.columnHeader1.Width = 70;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Value [%]";
            this.columnHeader2.Width = 100;
            // 
            // Os32MonitorDS230BGInterface
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.headLine);
            this.Name = "Os32MonitorDS230BGInterface";
            this.Size = new System.Drawing.Size(750, 327);
            this.menuStripMain.ResumeLayout(false);
            this.menuStripMain.PerformLayout();
            this.toolStripMain.ResumeLayout(false);
            this.toolStripMain.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.MenuStrip menuStripMain;
        private System.Windows.Forms.ToolStrip toolStripMain;
        private System.Windows.Forms.ImageList imlLarge;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuOPU;
        private System.Windows.Forms.ToolStripButton toolStripButtonLoad;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private melleria.controls.HeadLine headLine;
        private System.Windows.Forms.ListView lvwMeasurement;
        private System.Windows.Forms.ColumnHeader columnHeaderName;
        private System.Windows.Forms.ColumnHeader columnHeaderFrequency;
        private System.Windows.Forms.ColumnHeader columnHeaderMultiplier;
        private System.Windows.Forms.ColumnHeader columnHeaderDivisor;
        private System.Windows.Forms.ColumnHeader columnHeaderResult;
        private System.Windows.Forms.ColumnHeader columnHeaderOffset;
        private System.Windows.Forms.ColumnHeader columnHeaderUnits;
        private System.Windows.Forms.ColumnHeader ColumnHeaderDecimalPoint;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ListView lvwMeasurementDivergence;
    }
}
