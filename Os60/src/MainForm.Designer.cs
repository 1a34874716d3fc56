namespace melleria
{
   partial class MainForm
   {
      /// <summary>
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.IContainer components = null;

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
      protected override void Dispose( bool disposing )
		{
         if( disposing && ( components != null ) )
         {
            components.Dispose();
            _Os60Config.Dispose();
            this._AutoEventsPreStart.Dispose();
         }
			base.Dispose( disposing );
		}

      #region Windows Form Designer generated code

      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( MainForm ) );
         this.statusStrip = new System.Windows.Forms.StatusStrip();
         this.menuStrip = new System.Windows.Forms.MenuStrip();
         this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
         this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
         this.toolStripMenuItemExit = new System.Windows.Forms.ToolStripMenuItem();
         this.toolStripMenuItemTools = new System.Windows.Forms.ToolStripMenuItem();
         this.toolStripMenuItemView = new System.Windows.Forms.ToolStripMenuItem();
         this.symbolLeisteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
         this.statusleisteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
         this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
         this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
         this.hilfeAnzeigenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
         this.webPageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
         this.showSamplesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
         this.changeLogToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
         this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
         this.updateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
         this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
         this.checkUpdatesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
         this.toolStripMenuItemAutoConnect = new System.Windows.Forms.ToolStripMenuItem();
         this.toolStripMenuItemOffine = new System.Windows.Forms.ToolStripMenuItem();
         this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
         this.os32PluginToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
         this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
         this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
         this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
         this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
         this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
         this.toolStripContainer = new System.Windows.Forms.ToolStripContainer();
         this.splitContainer = new System.Windows.Forms.SplitContainer();
         this.os32Interface = new melleria.Os32PlugIns.Os32Interface();
         this.toolStrip = new System.Windows.Forms.ToolStrip();
         this.updateSamplesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
         this.menuStrip.SuspendLayout();
         this.toolStripContainer.ContentPanel.SuspendLayout();
         this.toolStripContainer.SuspendLayout();
         ( (System.ComponentModel.ISupportInitialize)( this.splitContainer ) ).BeginInit();
         this.splitContainer.Panel2.SuspendLayout();
         this.splitContainer.SuspendLayout();
         this.SuspendLayout();
         // 
         // statusStrip
         // 
         this.statusStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Visible;
         this.statusStrip.Location = new System.Drawing.Point( 0, 530 );
         this.statusStrip.Name = "statusStrip";
         this.statusStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.ManagerRenderMode;
         this.statusStrip.ShowItemToolTips = true;
         this.statusStrip.Size = new System.Drawing.Size( 963, 22 );
         this.statusStrip.TabIndex = 1;
         this.statusStrip.Text = "statusStrip";
         // 
         // menuStrip
         // 
         this.menuStrip.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.toolStripMenuItemTools,
            this.toolStripMenuItemView,
            this.helpToolStripMenuItem} );
         this.menuStrip.Location = new System.Drawing.Point( 0, 0 );
         this.menuStrip.Name = "menuStrip";
         this.menuStrip.Size = new System.Drawing.Size( 963, 24 );
         this.menuStrip.TabIndex = 2;
         this.menuStrip.Text = "menuStrip1";
         // 
         // fileToolStripMenuItem
         // 
         this.fileToolStripMenuItem.DropDownItems.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparator2,
            this.toolStripMenuItemExit} );
         this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
         this.fileToolStripMenuItem.Size = new System.Drawing.Size( 35, 20 );
         this.fileToolStripMenuItem.Text = "File";
         // 
         // toolStripSeparator2
         // 
         this.toolStripSeparator2.Name = "toolStripSeparator2";
         this.toolStripSeparator2.Size = new System.Drawing.Size( 130, 6 );
         // 
         // toolStripMenuItemExit
         // 
         this.toolStripMenuItemExit.AutoToolTip = true;
         this.toolStripMenuItemExit.Image = ( (System.Drawing.Image)( resources.GetObject( "toolStripMenuItemExit.Image" ) ) );
         this.toolStripMenuItemExit.Name = "toolStripMenuItemExit";
         this.toolStripMenuItemExit.ShortcutKeys = ( (System.Windows.Forms.Keys)( ( System.Windows.Forms.Keys.X | System.Windows.Forms.Keys.Control ) ) );
         this.toolStripMenuItemExit.Size = new System.Drawing.Size( 133, 22 );
         this.toolStripMenuItemExit.Text = "Exit";
         this.toolStripMenuItemExit.ToolTipText = "Exit the application";
         this.toolStripMenuItemExit.Click += new System.EventHandler( this.toolStripMenuItemExit_Click );
         // 
         // toolStripMenuItemTools
         // 
         this.toolStripMenuItemTools.AutoToolTip = true;
         this.toolStripMenuItemTools.Name = "toolStripMenuItemTools";
         this.toolStripMenuItemTools.Size = new System.Drawing.Size( 44, 20 );
         this.toolStripMenuItemTools.Text = "Tools";
         this.toolStripMenuItemTools.ToolTipText = "\"\"";
         // 
         // toolStripMenuItemView
         // 
         this.toolStripMenuItemView.DropDownItems.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.symbolLeisteToolStripMenuItem,
            this.statusleisteToolStripMenuItem,
            this.toolStripSeparator5} );
         this.toolStripMenuItemView.Enabled = false;
         this.toolStripMenuItemView.Name = "toolStripMenuItemView";
         this.toolStripMenuItemView.Size = new System.Drawing.Size( 41, 20 );
         this.toolStripMenuItemView.Text = "View";
         this.toolStripMenuItemView.Visible = false;
         // 
         // symbolLeisteToolStripMenuItem
         // 
         this.symbolLeisteToolStripMenuItem.Checked = true;
         this.symbolLeisteToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
         this.symbolLeisteToolStripMenuItem.Name = "symbolLeisteToolStripMenuItem";
         this.symbolLeisteToolStripMenuItem.Size = new System.Drawing.Size( 133, 22 );
         this.symbolLeisteToolStripMenuItem.Text = "Symbol Strip";
         this.symbolLeisteToolStripMenuItem.Click += new System.EventHandler( this.symbolLeisteToolStripMenuItem_Click );
         // 
         // statusleisteToolStripMenuItem
         // 
         this.statusleisteToolStripMenuItem.Checked = true;
         this.statusleisteToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
         this.statusleisteToolStripMenuItem.Name = "statusleisteToolStripMenuItem";
         this.statusleisteToolStripMenuItem.Size = new System.Drawing.Size( 133, 22 );
         this.statusleisteToolStripMenuItem.Text = "Status Strip";
         this.statusleisteToolStripMenuItem.Click += new System.EventHandler( this.statusleisteToolStripMenuItem_Click );
         // 
         // toolStripSeparator5
         // 
         this.toolStripSeparator5.Name = "toolStripSeparator5";
         this.toolStripSeparator5.Size = new System.Drawing.Size( 130, 6 );
         // 
         // helpToolStripMenuItem
         // 
         this.helpToolStripMenuItem.DropDownItems.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.hilfeAnzeigenToolStripMenuItem,
            this.webPageToolStripMenuItem} );
         this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
         this.helpToolStripMenuItem.Size = new System.Drawing.Size( 40, 20 );
         this.helpToolStripMenuItem.Text = "Help";
         // 
         // hilfeAnzeigenToolStripMenuItem
         // 
         this.hilfeAnzeigenToolStripMenuItem.AutoToolTip = true;
         this.hilfeAnzeigenToolStripMenuItem.Image = ( (System.Drawing.Image)( resources.GetObject( "hilfeAnzeigenToolStripMenuItem.Image" ) ) );
         this.hilfeAnzeigenToolStripMenuItem.Name = "hilfeAnzeigenToolStripMenuItem";
         this.hilfeAnzeigenToolStripMenuItem.Size = new System.Drawing.Size( 123, 22 );
         this.hilfeAnzeigenToolStripMenuItem.Text = "Show help";
         this.hilfeAnzeigenToolStripMenuItem.ToolTipText = "Open help directory";
         this.hilfeAnzeigenToolStripMenuItem.Click += new System.EventHandler( this.hilfeAnzeigenToolStripMenuItem_Click );
         // 
         // webPageToolStripMenuItem
         // 
         this.webPageToolStripMenuItem.Name = "webPageToolStripMenuItem";
         this.webPageToolStripMenuItem.Size = new System.Drawing.Size( 123, 22 );
         this.webPageToolStripMenuItem.Text = "Web Page";
         this.webPageToolStripMenuItem.ToolTipText = "Open web page";
         this.webPageToolStripMenuItem.Click += new System.EventHandler( this.webPageToolStripMenuItem_Click );
         // 
         // showSamplesToolStripMenuItem
         // 
         this.showSamplesToolStripMenuItem.Name = "showSamplesToolStripMenuItem";
         this.showSamplesToolStripMenuItem.Size = new System.Drawing.Size( 152, 22 );
         this.showSamplesToolStripMenuItem.Text = "Show samples";
         this.showSamplesToolStripMenuItem.ToolTipText = "Open the sample directory";
         this.showSamplesToolStripMenuItem.Click += new System.EventHandler( this.showSamplesToolStripMenuItem_Click );
         // 
         // changeLogToolStripMenuItem
         // 
         this.changeLogToolStripMenuItem.AutoToolTip = true;
         this.changeLogToolStripMenuItem.Name = "changeLogToolStripMenuItem";
         this.changeLogToolStripMenuItem.Size = new System.Drawing.Size( 152, 22 );
         this.changeLogToolStripMenuItem.Text = "Change Log";
         this.changeLogToolStripMenuItem.ToolTipText = "Show the Change Log File";
         this.changeLogToolStripMenuItem.Click += new System.EventHandler( this.changeLogToolStripMenuItem_Click );
         // 
         // toolStripSeparator6
         // 
         this.toolStripSeparator6.Name = "toolStripSeparator6";
         this.toolStripSeparator6.Size = new System.Drawing.Size( 149, 6 );
         // 
         // updateToolStripMenuItem
         // 
         this.updateToolStripMenuItem.Name = "updateToolStripMenuItem";
         this.updateToolStripMenuItem.Size = new System.Drawing.Size( 152, 22 );
         this.updateToolStripMenuItem.Text = "Update Documents";
         this.updateToolStripMenuItem.Click += new System.EventHandler( this.updateToolStripMenuItem_Click );
         // 
         // toolStripSeparator7
         // 
         this.toolStripSeparator7.Name = "toolStripSeparator7";
         this.toolStripSeparator7.Size = new System.Drawing.Size( 149, 6 );
         // 
         // checkUpdatesToolStripMenuItem
         // 
         this.checkUpdatesToolStripMenuItem.Name = "checkUpdatesToolStripMenuItem";
         this.checkUpdatesToolStripMenuItem.Size = new System.Drawing.Size( 152, 22 );
         this.checkUpdatesToolStripMenuItem.Text = "Download Tool";
         // 
         // toolStripMenuItemAutoConnect
         // 
         this.toolStripMenuItemAutoConnect.Checked = true;
         this.toolStripMenuItemAutoConnect.CheckState = System.Windows.Forms.CheckState.Checked;
         this.toolStripMenuItemAutoConnect.Name = "toolStripMenuItemAutoConnect";
         this.toolStripMenuItemAutoConnect.Size = new System.Drawing.Size( 151, 22 );
         this.toolStripMenuItemAutoConnect.Text = "Auto Connect";
         this.toolStripMenuItemAutoConnect.Click += new System.EventHandler( this.toolStripMenuItemAutoConnect_Click );
         // 
         // toolStripMenuItemOffine
         // 
         this.toolStripMenuItemOffine.Name = "toolStripMenuItemOffine";
         this.toolStripMenuItemOffine.Size = new System.Drawing.Size( 151, 22 );
         this.toolStripMenuItemOffine.Text = "Offline";
         this.toolStripMenuItemOffine.Click += new System.EventHandler( this.toolStripMenuItemOffine_Click );
         // 
         // toolStripSeparator9
         // 
         this.toolStripSeparator9.Name = "toolStripSeparator9";
         this.toolStripSeparator9.Size = new System.Drawing.Size( 148, 6 );
         // 
         // os32PluginToolStripMenuItem
         // 
         this.os32PluginToolStripMenuItem.Name = "os32PluginToolStripMenuItem";
         this.os32PluginToolStripMenuItem.Size = new System.Drawing.Size( 151, 22 );
         this.os32PluginToolStripMenuItem.Text = "Os32Plugin";
         // 
         // toolStripSeparator11
         // 
         this.toolStripSeparator11.Name = "toolStripSeparator11";
         this.toolStripSeparator11.Size = new System.Drawing.Size( 57, 6 );
         // 
         // toolStripSeparator10
         // 
         this.toolStripSeparator10.Name = "toolStripSeparator10";
         this.toolStripSeparator10.Size = new System.Drawing.Size( 57, 6 );
         // 
         // toolStripSeparator1
         // 
         this.toolStripSeparator1.Name = "toolStripSeparator1";
         this.toolStripSeparator1.Size = new System.Drawing.Size( 149, 6 );
         // 
         // toolStripSeparator3
         // 
         this.toolStripSeparator3.Name = "toolStripSeparator3";
         this.toolStripSeparator3.Size = new System.Drawing.Size( 149, 6 );
         // 
         // toolStripSeparator4
         // 
         this.toolStripSeparator4.Name = "toolStripSeparator4";
         this.toolStripSeparator4.Size = new System.Drawing.Size( 149, 6 );
         // 
         // toolStripContainer
         // 
         this.toolStripContainer.BottomToolStripPanelVisible = false;
         // 
         // toolStripContainer.ContentPanel
         // 
         this.toolStripContainer.ContentPanel.Controls.Add( this.splitContainer );
         this.toolStripContainer.ContentPanel.Size = new System.Drawing.Size( 963, 481 );
         this.toolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
         this.toolStripContainer.LeftToolStripPanelVisible = false;
         this.toolStripContainer.Location = new System.Drawing.Point( 0, 24 );
         this.toolStripContainer.Name = "toolStripContainer";
         this.toolStripContainer.RightToolStripPanelVisible = false;
         this.toolStripContainer.Size = new System.Drawing.Size( 963, 506 );
         this.toolStripContainer.TabIndex = 5;
         this.toolStripContainer.Text = "toolStripContainer";
         // 
         // toolStripContainer.TopToolStripPanel
         // 
         this.toolStripContainer.TopToolStripPanel.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
         // 
         // splitContainer
         // 
         this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
         this.splitContainer.Location = new System.Drawing.Point( 0, 0 );
         this.splitContainer.Name = "splitContainer";
         // 
         // splitContainer.Panel1
         // 
         this.splitContainer.Panel1Collapsed = true;
         // 
         // splitContainer.Panel2
         // 
         this.splitContainer.Panel2.Controls.Add( this.os32Interface );
         this.splitContainer.Panel2MinSize = 0;
         this.splitContainer.Size = new System.Drawing.Size( 963, 481 );
         this.splitContainer.SplitterDistance = 210;
         this.splitContainer.TabIndex = 5;
         // 
         // os32Interface
         // 
         this.os32Interface.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
         this.os32Interface.BackColor = System.Drawing.SystemColors.Control;
         this.os32Interface.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
         this.os32Interface.Dock = System.Windows.Forms.DockStyle.Fill;
         this.os32Interface.ForeColor = System.Drawing.SystemColors.ControlText;
         this.os32Interface.GradientColorBegin = System.Drawing.Color.RoyalBlue;
         this.os32Interface.GradientColorEnd = System.Drawing.SystemColors.GradientInactiveCaption;
         this.os32Interface.HeadLineFont = new System.Drawing.Font( "Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
         this.os32Interface.HeadLineText = "Unit";
         this.os32Interface.Location = new System.Drawing.Point( 0, 0 );
         this.os32Interface.Name = "os32Interface";
         this.os32Interface.RenderMode = System.Windows.Forms.ToolStripRenderMode.ManagerRenderMode;
         this.os32Interface.Size = new System.Drawing.Size( 963, 481 );
         this.os32Interface.TabIndex = 0;
         this.os32Interface.TextColor = System.Drawing.SystemColors.ControlLightLight;
         this.os32Interface.TitleBarColor = System.Drawing.Color.Purple;
         this.os32Interface.UpdateToolMenu = null;
         // 
         // toolStrip
         // 
         this.toolStrip.Location = new System.Drawing.Point( 0, 24 );
         this.toolStrip.Name = "toolStrip";
         this.toolStrip.Size = new System.Drawing.Size( 963, 25 );
         this.toolStrip.TabIndex = 6;
         this.toolStrip.Text = "toolStrip1";
         this.toolStrip.Visible = false;
         // 
         // updateSamplesToolStripMenuItem
         // 
         this.updateSamplesToolStripMenuItem.Name = "updateSamplesToolStripMenuItem";
         this.updateSamplesToolStripMenuItem.Size = new System.Drawing.Size( 152, 22 );
         this.updateSamplesToolStripMenuItem.Text = "Update Samples";
         this.updateSamplesToolStripMenuItem.Click += new System.EventHandler( this.updateSamplesToolStripMenuItem_Click );
         // 
         // MainForm
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
         this.BackColor = System.Drawing.SystemColors.Control;
         this.BackgroundImage = ( (System.Drawing.Image)( resources.GetObject( "$this.BackgroundImage" ) ) );
         this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
         this.ClientSize = new System.Drawing.Size( 963, 552 );
         this.Controls.Add( this.toolStripContainer );
         this.Controls.Add( this.statusStrip );
         this.Controls.Add( this.toolStrip );
         this.Controls.Add( this.menuStrip );
         this.DoubleBuffered = true;
         this.MainMenuStrip = this.menuStrip;
         this.MinimumSize = new System.Drawing.Size( 100, 100 );
         this.Name = "MainForm";
         this.Text = "OS 6.0";
         this.FormClosing += new System.Windows.Forms.FormClosingEventHandler( this.MainForm_FormClosing );
         this.Load += new System.EventHandler( this.MainForm_Load );
         this.menuStrip.ResumeLayout( false );
         this.menuStrip.PerformLayout();
         this.toolStripContainer.ContentPanel.ResumeLayout( false );
         this.toolStripContainer.ResumeLayout( false );
         this.toolStripContainer.PerformLayout();
         this.splitContainer.Panel2.ResumeLayout( false );
         ( (System.ComponentModel.ISupportInitialize)( this.splitContainer ) ).EndInit();
         this.splitContainer.ResumeLayout( false );
         this.ResumeLayout( false );
         this.PerformLayout();

      }

      #endregion

      #region private data

      private System.Windows.Forms.StatusStrip statusStrip;
      private System.Windows.Forms.MenuStrip menuStrip;
      private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
      private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
      private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
      private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
      private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemExit;
      private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
      private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
      private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemView;
      private System.Windows.Forms.ToolStripMenuItem symbolLeisteToolStripMenuItem;
      private System.Windows.Forms.ToolStripMenuItem statusleisteToolStripMenuItem;
      private System.Windows.Forms.ToolStripMenuItem hilfeAnzeigenToolStripMenuItem;
      private System.Windows.Forms.ToolStripMenuItem webPageToolStripMenuItem;
      private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
      private System.Windows.Forms.ToolStripContainer toolStripContainer;
      private System.Windows.Forms.SplitContainer splitContainer;
      private Os32PlugIns.Os32Interface os32Interface;
      private System.Windows.Forms.ToolStrip toolStrip;
      private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemTools;
      private System.Windows.Forms.ToolStripMenuItem os32PluginToolStripMenuItem;
      private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
      private System.Windows.Forms.ToolStripSeparator toolStripSeparator10;
      private System.Windows.Forms.ToolStripSeparator toolStripSeparator11;
      private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemAutoConnect;
      private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemOffine;
      private System.Windows.Forms.ToolStripMenuItem changeLogToolStripMenuItem;
      private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
      private System.Windows.Forms.ToolStripMenuItem checkUpdatesToolStripMenuItem;
      private System.Windows.Forms.ToolStripMenuItem updateToolStripMenuItem;
      private System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
      private System.Windows.Forms.ToolStripMenuItem updateSamplesToolStripMenuItem;
      private System.Windows.Forms.ToolStripMenuItem showSamplesToolStripMenuItem;
      #endregion
   }
}
