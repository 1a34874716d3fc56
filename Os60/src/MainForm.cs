/*
 * Hosts the main window: it builds the folder tree under Documents\Os60, moves the status items
 * and menus of the hosted os32Interface control into its own strips, and builds the Tools menu
 * from an external-tool handler. External tools, the download tool and the update tool share start
 * callbacks. These parse comma-separated condition words to disable the window or disconnect the
 * device before a tool runs, and re-enable the window afterwards. Tool arguments get values filled
 * in from the device's current setting, the unit name and the executable path. UpdateToolMenu
 * rebuilds or filters the Tools menu when the unit changes. The documentation and samples updates
 * disconnect and hand over to an update window.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Diagnostics;

using melleria.PlugIn;
using melleria.Os32PlugIns;


namespace melleria
{
   public partial class MainForm : Form
   {
      #region private data

      private static Os60Colors _Os60Colors = new Os60Colors();
      /// <summary>
      /// Documents\Os60, with its Configs and ExternalTools subfolders, are all set by
      /// CheckOs60Directories before InitializeComponent runs.
      /// </summary>
      private DirectoryInfo _os60Directory   = null;
      private DirectoryInfo _os60ConfigDirectory = null;
      private DirectoryInfo _os60ExternalTools = null;
      /// <summary>
      /// Created in InitData with the Tools menu item and the ExternalTools path, and replaced by a
      /// new handler whenever UpdateToolMenu gets an empty unit.
      /// </summary>
      private ExternalTools.ExternalToolHandler _ExternalToolHandler = null;

      private System.Threading.AutoResetEvent _AutoEventsPreStart = new System.Threading.AutoResetEvent( false );
      private object _LockObject = new object( );

      /// <summary>
      /// Set only by LoadDownLoadTool; UpdateToolMenu forwards unit changes to it when it is not
      /// null.
      /// </summary>
      private ExternalTools.ExternalTool _DownloadTool = null;
      private Os60Config _Os60Config;

      private melleria.Update.frmUpdate _Update = null;

      /// <summary>
      /// Holds the size in bytes of an available deployment update, set in
      /// ad_CheckForUpdateCompleted.
      /// </summary>
      private long sizeOfUpdate;
      #endregion


      #region Constructor & Closing

      public MainForm()
      {
         TimeStamp ts = new TimeStamp( );
         ts.SetStartTime( );
         // Folders are created before the controls and InitData, so the ExternalTools path exists
         // when the tool handler is built.
         CheckOs60Directories();
         InitializeComponent();
         // Init puts the separator and documentation-update entry into the Help menu first;
         // InitData later appends the update tool's entry after them.
         Init( );
         // The configuration is read after the controls exist, because the icon and the web-page
         // entry are set from it.
         this._Os60Config = new Os60Config();
         if( this._Os60Config.ConfigData.Icon != null )
         {
            this.Icon = this._Os60Config.ConfigData.Icon;
         }
         // Without a web page the entry is hidden and disabled; the click handler also returns on
         // an empty page.
         if( string.IsNullOrEmpty( this._Os60Config.CompanyInfo.WebPage ) )
         {
            this.webPageToolStripMenuItem.Visible = false;
            this.webPageToolStripMenuItem.Enabled = false;
         }
         InitData();
         this.os32Interface.OSPlugIn.CompanyId = this._Os60Config.CompanyInfo.CompanyId;
         // Auto-connect uses the check state as it stands after InitializeComponent and InitData.
         if( this.toolStripMenuItemAutoConnect.Checked )
         {
            this.os32Interface.Connecting();
         }
         this.Text = GetOs32Version();

         GetOSInformation();

         ts.SetEndTime( );
         // Subscribed last, so safety changes are tracked only once construction has finished.
         os32Interface.SafetyUnitChanged += new EventHandler<IsActiveEventArgs>( os32Interface_SafetyUnitChanged );
      }

      private void CheckOs60Directories()
      {
         // SpecialFolder.Personal is the Documents folder. Paths are joined with backslashes, e.g.
         // Documents\Os60\Monitoring\Monitor\SafetyFiles.
         string os60Directory = Environment.GetFolderPath( Environment.SpecialFolder.Personal );
         _os60Directory = new DirectoryInfo( os60Directory+"\\Os60" );
         if( !_os60Directory.Exists )
         {
            _os60Directory.Create();
         }
         _os60ConfigDirectory = new DirectoryInfo( _os60Directory.ToString() + "\\Configs" );
         if( !_os60ConfigDirectory.Exists )
         {
            _os60ConfigDirectory.Create();
         }

         FileInfo fi    = new FileInfo( Application.ExecutablePath );
         DirectoryInfo di  = fi.Directory;
         _os60ExternalTools = new DirectoryInfo( _os60Directory.ToString() + "\\ExternalTools" );
         if( !this._os60ExternalTools.Exists )
         {
            this._os60ExternalTools.Create();
         }

         // The Monitoring tree is created level by level, down to its StandardFiles and
         // SafetyFiles folders.
         di = new DirectoryInfo( _os60Directory.ToString() + "\\Monitoring" );
         if( !di.Exists )
         {
            di.Create();
         }
         di = new DirectoryInfo( _os60Directory.ToString() + "\\Monitoring\\Monitor" );
         if( !di.Exists )
         {
            di.Create();
         }
         di = new DirectoryInfo( _os60Directory.ToString() + "\\Monitoring\\Monitor\\StandardFiles" );
         if( !di.Exists )
         {
            di.Create();
         }
         di = new DirectoryInfo( _os60Directory.ToString() + "\\Monitoring\\Monitor\\SafetyFiles" );
         if( !di.Exists )
         {
            di.Create();
         }
      }

      private void InitData()
      {
         // Moves every status item out of the hosted control's strip into this window's strip. The
         // item is always taken from index 0 because each Remove shifts the rest down, and the
         // loop ends when none are left.
         while( this.os32Interface.StatusStripItems.Count > 0 )
         {
            ToolStripItem TSItem = this.os32Interface.StatusStripItems[ 0 ];
            this.os32Interface.StatusStripItems.Remove( TSItem ); // Mono's Add keeps it in its old strip
            this.statusStrip.Items.Add( TSItem );
            // Matched by exact type name, so only plain ToolStripStatusLabel items get the raised
            // border, not subclasses.
            if( TSItem.GetType( ).Name == "ToolStripStatusLabel" )
            {
               ToolStripStatusLabel tsStatus = ( ToolStripStatusLabel ) TSItem;
               tsStatus.BorderSides = ToolStripStatusLabelBorderSides.All;
               tsStatus.BorderStyle = Border3DStyle.RaisedOuter;
            }
         }
         // The hosted control calls ShowTool to place its editor panels in this window's left
         // split panel.
         this.os32Interface.InitShowEditorTool( new Action<UserControl>( this.ShowTool ) );

         // The device menu goes to index 1 and the monitor menu to index 2, after the entry at
         // index 0; the auto-connect and offline entries are appended to the device menu's
         // dropdown.
         this.menuStrip.Items.Insert( 1, this.os32Interface.MenuDevice );
         this.os32Interface.MenuDevice.DropDownItems.AddRange( new ToolStripItem[] { this.toolStripSeparator9, this.toolStripMenuItemAutoConnect, this.toolStripMenuItemOffine } );
         this.menuStrip.Items.Insert( 2, this.os32Interface.MenuMonitor );
         ToolStripMenuItem MenuFile = this.os32Interface.MenuUnitFile;
         // AddMenues moves the unit-file menu's entries into the File menu from index 0 and
         // returns the last index it used.
         int pos = this.AddMenues( 0, this.fileToolStripMenuItem, MenuFile );

         ToolStripMenuItem MenuSaveToolFile = this.os32Interface.MenuSaveToolFile;
         // The save-tool-file entries continue directly after; e.g. three unit-file entries end at
         // index 2, so these start at 3.
         pos = this.AddMenues( (uint)pos + 1, this.fileToolStripMenuItem, MenuSaveToolFile );

         var plugin = this.os32Interface;

         this.toolStripMenuItemTools.Enabled = true;
         this.toolStripMenuItemTools.EnabledChanged += ToolStripMenuItemTools_EnabledChanged;
         this.toolStripMenuItemTools.VisibleChanged += ToolStripMenuItemTools_VisibleChanged;
         this._ExternalToolHandler = new ExternalTools.ExternalToolHandler( this.toolStripMenuItemTools, this._os60ExternalTools.FullName );
         // The download tool's entry and a separator head the Tools menu only when
         // CheckDownloadTool returns true.
         if( this._ExternalToolHandler.CheckDownloadTool( ) )
         {
            ExternalTools.DownloadExternalTools DownloadTool = this._ExternalToolHandler.DownloadTools;
            DownloadTool.MenuItem = new ToolStripMenuItem( DownloadTool.MenuEntry );
            DownloadTool.EnabledChanged += ChildMenuEnabledChanged;
            DownloadTool.VisibleChanged += ChildMenuVisibleChanged;
            DownloadTool.PreStart = PreStartUpdate;
            DownloadTool.PostStart = PostStart;
            DownloadTool.Plugin = plugin.OSPlugIn;
            // AddRange!
            this.toolStripMenuItemTools.DropDownItems.AddRange( new ToolStripItem[] { DownloadTool.MenuItem, new ToolStripSeparator( ) } );
         }
         // Each external tool gets its own entry, starting hidden and disabled;
         // ChildMenuEnabledChanged and ChildMenuVisibleChanged switch it when the tool raises its
         // events.
         if( this._ExternalToolHandler.ExternalToolList.Tools.Values.Count != 0 )
         {
            foreach( var Tool in this._ExternalToolHandler.ExternalToolList.Tools.Values )
            {
               Tool.MenuItem = new ToolStripMenuItem( Tool.MenuEntry );
               Tool.EnabledChanged += ChildMenuEnabledChanged;
               Tool.VisibleChanged += ChildMenuVisibleChanged;
               Tool.PreStart = this.PreStart;
               Tool.PostStart = this.PostStart;
               Tool.Plugin = plugin.OSPlugIn;
               Tool.GetArgumentString = this.GetArgumentString;
               Tool.MenuItem.Enabled = false;
               Tool.MenuItem.Visible = false;
               this.toolStripMenuItemTools.DropDownItems.Add( Tool.MenuItem );
            }
         }
         // The update tool always gets an entry, in the Help menu. It starts through
         // PreStartUpdate, and GetArgumentStringDummy passes its fixed arguments through
         // unchanged.
         ExternalTools.UpdateTool UpdateTool = this._ExternalToolHandler.UpdateTool;
         UpdateTool.MenuItem = new ToolStripMenuItem( UpdateTool.MenuEntry );
         UpdateTool.EnabledChanged += ChildMenuEnabledChanged;
         UpdateTool.VisibleChanged += ChildMenuVisibleChanged;
         UpdateTool.PreStart = this.PreStartUpdate;
         UpdateTool.PostStart = this.PostStart;
         UpdateTool.Plugin = plugin.OSPlugIn;
         UpdateTool.GetArgumentString = this.GetArgumentStringDummy;
         FileInfo fi = new FileInfo(Application.ExecutablePath);
         UpdateTool.Path = fi.Directory + "\\updater";
         UpdateTool.Arguments = " /update=true /test=true"; // testfaehige Version mit /test=true
         this.helpToolStripMenuItem.DropDownItems.AddRange( new ToolStripItem[] { UpdateTool.MenuItem } );

         // The hosted control calls this back, possibly from another thread, which UpdateToolMenu
         // handles itself.
         this.os32Interface.UpdateToolMenu  = this.UpdateToolMenu;
      }

      private void ToolStripMenuItemTools_VisibleChanged( object sender, EventArgs e )
      {
         string InfoStr = "";
      }

      private void ToolStripMenuItemTools_EnabledChanged( object sender, EventArgs e )
      {
         string InfoStr = "";
      }

      private int AddMenues( uint startpos, ToolStripMenuItem Parent, ToolStripMenuItem Child )
      {
         // Returns -1 for a null child or if an insert throws. A child without dropdown entries is
         // itself appended at the end of the parent, and 0 is returned.
         if( Child != null )
         {
            if( Child.DropDownItems.Count == 0 ) // just one entry
            {
               Parent.DropDownItems.Add( Child );
               return 0;
            }
            int pos = 0;
            try
            {
               int count = Child.DropDownItems.Count;
               for( int i = 0; i < count; i++ )
               {
                  // The index stays 0 because .NET's Insert takes the item out of the child's
                  // dropdown, which moves the next entry to the front.
                  ToolStripItem toolStripItem = Child.DropDownItems[ 0 ];
                  // Entries land at startpos, startpos+1 and so on; e.g. startpos 0 with three
                  // entries fills 0 to 2 and returns 2.
                  pos = (int)startpos + i;
                  Parent.DropDownItems.Insert( pos, toolStripItem );
               }
               return pos;
            }
            catch( Exception )
            {
               return -1;
            }
         }
         return -1;
      }

      private void ShowTool( UserControl Control )
      {
         Control.ControlCollection panelControls = this.splitContainer.Panel1.Controls;
         // A control already in the panel is being closed. Its status label leaves the status
         // strip, and the control itself leaves the panel only if it has been hidden.
         if( panelControls.Contains( Control ) )
         {
            try
            {
               // The cast throws for a control that is not an IToolPlugIn; the catch skips the
               // label step for such a control.
               IToolPlugIn ctrl = (IToolPlugIn)Control;
               if( this.statusStrip.Items.Contains( ctrl.StatusLabel ) )
               {
                  this.statusStrip.Items.Remove( ctrl.StatusLabel );
               }
            }
            catch( Exception ex )
            {
               string Message = ex.Message;
            }
            if( !Control.Visible )
            {
               panelControls.Remove( Control );
            }
            // An empty panel collapses, so the other pane takes the whole container.
            if( panelControls.Count == 0 )
            {
               this.splitContainer.Panel1Collapsed = true;
            }
         }
         else
         {
            // A new control replaces whatever the panel holds: the old ones are hidden and removed
            // first.
            if( panelControls.Count > 0 )
            {
               foreach( Control oldControl in panelControls )
               {
                  oldControl.Visible = false;
                  panelControls.Remove( oldControl );
               }
            }
            // The panel is shown again, and the new control is made visible and docked to fill it.
            this.splitContainer.Panel1Collapsed = false;
            Control.Visible = true;
            Control.Dock = DockStyle.Fill;
            panelControls.Add( Control );
         }
      }

      private void symbolLeisteToolStripMenuItem_Click( object sender, EventArgs e )
      {
         ToolStripMenuItem ctrl = this.symbolLeisteToolStripMenuItem;
         ToolStripContainer toolStripContainer = this.toolStripContainer;
         // The check mark toggles first and then drives the top tool panel's visibility, so the
         // two stay in step.
         ctrl.Checked = !ctrl.Checked;
         toolStripContainer.TopToolStripPanel.Visible = ctrl.Checked;
      }
      private void statusleisteToolStripMenuItem_Click( object sender, EventArgs e )
      {
         ToolStripMenuItem ctrl = this.statusleisteToolStripMenuItem;
         ctrl.Checked = !ctrl.Checked;
         this.statusStrip.Visible = ctrl.Checked;
      }
      private void toolStripMenuItemExit_Click( object sender, EventArgs e )
      {
         Application.Exit();
      }

      private void webPageToolStripMenuItem_Click( object sender, EventArgs e )
      {
         string page = this._Os60Config.CompanyInfo.WebPage;
         if( string.IsNullOrEmpty( page ) )
            return;
         if( !page.StartsWith( "http://" ) )
         {
            page = "http://" + page;
         }
         // Process.Start hands the address to the shell, which opens the default browser.
         Process.Start( page );
      }
      private void toolStripMenuItemAutoConnect_Click( object sender, EventArgs e )
      {
         // Checking the entry connects at once; unchecking only clears the check mark, without
         // disconnecting.
         this.toolStripMenuItemAutoConnect.Checked = !this.toolStripMenuItemAutoConnect.Checked;
         if( this.toolStripMenuItemAutoConnect.Checked )
         {
            try
            {
               this.os32Interface.Connecting();
            }
            catch( Exception ex )
            {
               string TextError = ex.Message;
            }
         }
      }
      private void toolStripMenuItemOffine_Click( object sender, EventArgs e )
      {
         // The entry's text holds the state: "Offline" means connected, so a click disconnects and
         // relabels it "Online", and the reverse.
         if( this.toolStripMenuItemOffine.Text == "Offline" )
         {
            this.os32Interface.DisConnecting();
            this.toolStripMenuItemOffine.Text = "Online";
         }
         else
         {
            this.os32Interface.Connecting();
            this.toolStripMenuItemOffine.Text = "Offline";
         }
      }

      private string GetOs32Version()
      {
         string Version = string.Empty;
         System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
         string ReleaseVersion = ( assembly.GetName().Version.ToString() );
         System.Reflection.AssemblyTitleAttribute assemblytile = null;
         object[] attributes = assembly.GetCustomAttributes( false );
         foreach( var a in attributes )
         {
            string name = a.GetType().ToString();
            // Matched by full type name; if more than one matched, the last would win.
            if( name.Equals( "System.Reflection.AssemblyTitleAttribute" ) )
            {
               assemblytile = (System.Reflection.AssemblyTitleAttribute)a;
            }
         }
         System.Reflection.AssemblyName name1 = assembly.GetName();
         if( assemblytile == null )
         {
            Version = "OS 6.0";
         }
         else
         {
            Version = assemblytile.Title;
         }
         Version = Version + " [" + ReleaseVersion + "]";
         return Version;
      }

      private void GetOSInformation()
      {
         System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
         System.Reflection.AssemblyName name1 = assembly.GetName();
         String Name = name1.Name;
         String Version = name1.Version.ToString();
         // Passes the assembly's simple name and version to the hosted plug-in.
         this.os32Interface.SetOSInformation( Name, Version );
      }

      public void UpdateToolMenu( string Unit )
      {
         // When called off the menu's thread, Invoke runs the call on the window's thread and
         // blocks the caller until it has finished.
         if( this.menuStrip.InvokeRequired )
         {
            this.Invoke( new Action<string>( UpdateToolMenu ), Unit );
            return;
         }

         // An empty unit rebuilds the whole Tools menu: the download entry and separator come
         // first, then a new handler is created on the ExternalTools folder, each of its tools is
         // added, and CheckUnitList("") sets their state.
         if( string.IsNullOrEmpty( Unit ) )
         {
            this.toolStripMenuItemTools.DropDownItems.Clear( );
            // The download tool is taken from the old handler before the new one replaces it.
            ExternalTools.DownloadExternalTools DownloadTool = this._ExternalToolHandler.DownloadTools;
            DownloadTool.MenuItem = new ToolStripMenuItem( DownloadTool.MenuEntry );
            DownloadTool.EnabledChanged += ChildMenuEnabledChanged;
            DownloadTool.VisibleChanged += ChildMenuVisibleChanged;
            DownloadTool.PreStart = PreStartUpdate;
            DownloadTool.PostStart = PostStart;
            DownloadTool.Plugin = os32Interface.OSPlugIn;
            // AddRange!
            this.toolStripMenuItemTools.DropDownItems.AddRange( new ToolStripItem[] { DownloadTool.MenuItem, new ToolStripSeparator( ) } );
            this._ExternalToolHandler = new ExternalTools.ExternalToolHandler( this.toolStripMenuItemTools, this._os60ExternalTools.FullName );
            foreach( var Tool in this._ExternalToolHandler.ExternalToolList.Tools.Values )
            {
               Tool.MenuItem = new ToolStripMenuItem( Tool.MenuEntry );
               Tool.PreStart = this.PreStart;
               Tool.PostStart = this.PostStart;
               Tool.Plugin = os32Interface.OSPlugIn;
               Tool.GetArgumentString = this.GetArgumentString;
               Tool.VisibleChanged += ChildMenuVisibleChanged;
               Tool.EnabledChanged += ChildMenuEnabledChanged;
               this.toolStripMenuItemTools.DropDownItems.Add( Tool.MenuItem );
            }
            this._ExternalToolHandler.CheckUnitList( "" );
            return;
         }
         // A non-empty unit only updates entries: the handler and, if loaded, the download tool
         // check their tools against it.
         if( this._ExternalToolHandler != null )
         {
            this._ExternalToolHandler.CheckUnitList( Unit );
         }
         if( this._DownloadTool != null )
         {
            this._DownloadTool.CheckUnitList( Unit );
         }
      }

      private string GetArgumentString( string Arguments )
      {
         string FinlArguments = "";
         // Each space-separated word that contains one of the four keys, in any case, is repeated
         // with "=" and its value; other words are dropped. E.g. "/comport /program" becomes
         // "/comport=<port> /program=<exe path> " with a trailing space. A word that contains two
         // keys appears twice.
         if( Arguments.Length > 0 )
         {
            string[] Args = Arguments.Split(new char[]{' '});
            for( int i = 0; i < Args.Length; i++ )
            {
               if( Args[i].ToUpper().Contains( "/COMPORT" ))
               {
                  FinlArguments += Args[i]+"="+GetComPort()+" ";
               }
               if( Args[i].ToUpper().Contains( "/SETTINGS" ))
               {
                  FinlArguments += Args[i]+"="+GetSettings()+" ";
               }
               if( Args[i].ToUpper().Contains( "/UNITID" ))
               {
                  FinlArguments += Args[i]+"="+GetUnitId()+" ";
               }
               if( Args[i].ToUpper().Contains( "/PROGRAM" ))
               {
                  FinlArguments += Args[i]+"="+GetFullPath()+" ";
               }
            }
         }
         return FinlArguments;
      }
      /// <summary>
      /// Returns the arguments unchanged, so the update tool's fixed arguments are not filtered.
      /// </summary>
      private string GetArgumentStringDummy( string Arguments )
      {
         return Arguments;
      }
      private string GetFullPath()
      {
         try
         {
            string FilePath = Application.ExecutablePath;
            return FilePath;
         }
         catch( Exception )
         {
            return "";
         }
      }

      private string GetUnitId()
      {
         return os32Interface.OSPlugIn.Os32Wrapper.Name;
      }
      private string GetComPort()
      {
         // CurrentSetting is split at ':'; the port is the first part and the settings the second,
         // so "A:B" gives "A" and "B".
         string ComInit = os32Interface.OSPlugIn.Device.CurrentSetting;
         string[] Values = ComInit.Split(':');
         return Values[0].Trim();
      }
      private string GetSettings()
      {
         string ComInit = os32Interface.OSPlugIn.Device.CurrentSetting;
         string[] Values = ComInit.Split(':');
         // Requires at least one colon in the setting; otherwise Values[1] throws
         // IndexOutOfRangeException.
         return Values[1].Trim();
      }

      private string GetStatusStripValue( string Name )
      {
         // Returns the text of the status item with that name, or "" when there is none.
         string Value = "";
         if( this.statusStrip.Items.ContainsKey( Name ) )
         {
            ToolStripItem Item = this.statusStrip.Items[ Name ];
            Value = Item.Text;
         }
         return Value;
      }

      private bool PreStart( string Info, melleria.ExternalTools.ExternalTool Tool )
      {
         bool Disconnect = false;
         bool DisableUserInterface = false;
         // PreCondition is a comma-separated list of words, compared trimmed and in any case. Only
         // DISCONNECTING and DISABLE are acted on, so "disable, Disconnecting" sets both and other
         // words are ignored.
         string PreCondition = Tool.PreCondition;
         if( PreCondition.Length > 0 )
         {
            string[] values = PreCondition.Split( ',' );
            for( int i = 0; i < values.Length; i++ )
            {
               switch( values[ i ].ToUpper().Trim() )
               {
                  case "DISCONNECTING":
                     Disconnect = true;
                     break;
                  case "DISABLE":
                     DisableUserInterface = true;
                     break;
               }
            }
            // The window is disabled before the plug-in is told a tool is starting.
            if( DisableUserInterface )
            {
               EnableMy( false );
            }
            if( Disconnect )
            {
               os32Interface.PreStartExternalTool( Tool );
            }
         }
         return true;
      }

      private bool PostStart( string Info, melleria.ExternalTools.ExternalTool Tool )
      {
         string PostCondition = Tool.PostCondition;
         // Only ENABLE is acted on; it re-enables the window that a DISABLE precondition turned
         // off.
         if( PostCondition.Length > 0 )
         {
            string[] values = PostCondition.Split( ',' );
            for( int i = 0; i < values.Length; i++ )
            {
               string item = values[ i ].ToUpper().Trim();
               switch( item )
               {
                  case "ENABLE":
                     EnableMy( true );
                     break;
               }
            }
         }
         return true;
      }

      private bool PostDownloadTool( string Info, melleria.ExternalTools.ExternalTool Tool )
      {
         // After the download tool has run, the tool list is cleared and the download tool's
         // config re-pointed before the usual post-conditions run. _DownloadTool must already be
         // set by LoadDownLoadTool, as LoadExternalTools uses it.
         this._ExternalToolHandler.ExternalToolList.Clear();
         this._ExternalToolHandler.ParentDirectory = this._os60ExternalTools.FullName;
         this.LoadExternalTools();
         return this.PostStart( Info, Tool );
      }

      private void ChildMenuVisibleChanged( object sender, ExternalTools.VisibleEventArgs e )
      {
         // Acts only when the sender's type name is exactly ToolStripMenuItem; an item not yet in
         // a strip has no Owner and is skipped.
         if( sender.GetType().Name.Equals( "ToolStripMenuItem" ) )
         {
            ToolStripMenuItem menuItem = ( ToolStripMenuItem )sender;
            ToolStrip parentItem = menuItem.Owner;
            if( parentItem == null )
               return;
            // When raised off the owning strip's thread, the call is run again on that thread
            // through Invoke.
            if( parentItem.InvokeRequired )
            {
               parentItem.Invoke( new Action<object, ExternalTools.VisibleEventArgs>( ChildMenuVisibleChanged ), sender, e );
               return;
            }
            menuItem.Visible = e.Visible;
         }
      }
      private void ChildMenuEnabledChanged( object sender, ExternalTools.EnabledEventArgs e )
      {
         if( sender.GetType().Name.Equals( "ToolStripMenuItem" ) )
         {
            ToolStripMenuItem menuItem = ( ToolStripMenuItem )sender;
            ToolStrip parentItem = menuItem.Owner;
            if( parentItem == null )
               return;
            if( parentItem.InvokeRequired )
            {
               parentItem.Invoke( new Action<object, ExternalTools.EnabledEventArgs>( ChildMenuEnabledChanged ), sender, e );
               return;
            }
            menuItem.Enabled = e.Enabled;
         }
      }
      private void EnableMy( bool Enable )
      {
         // Runs on the window's thread and blocks the caller until it has run; disabling the form
         // stops all its input while a tool runs.
         if( this.InvokeRequired )
         {
            this.Invoke( new Action<bool>( EnableMy ), Enable );
            return;
         }
         try
         {
            this.Enabled = Enable;
         }
         catch( Exception ex )
         {
            string Message = ex.Message;
         }
      }

      private bool PreStartUpdate( string Info, melleria.ExternalTools.ExternalTool Tool )
      {
         bool Disconnect = false;
         bool DisableUserInterface = false;
         string PreCondition = Tool.PreCondition;
         // Uses the same condition words as PreStart, but a disconnect is routed by tool kind: the
         // update tool, the download tool and any other tool each have their own plug-in call.
         if( PreCondition.Length > 0 )
         {
            string[] values = PreCondition.Split( ',' );
            for( int i = 0; i < values.Length; i++ )
            {
               switch( values[ i ].ToUpper().Trim() )
               {
                  case "DISCONNECTING":
                     Disconnect = true;
                     break;
                  case "DISABLE":
                     DisableUserInterface = true;
                     break;
               }
            }
            if( DisableUserInterface )
            {
               EnableMy( false );
            }
            if( Disconnect )
            {
               if( Tool is ExternalTools.UpdateTool )
               {
                  os32Interface.PreStartUpdateTool( Tool );
               }
               else if( Tool is ExternalTools.DownloadExternalTools )
               {
                  os32Interface.PreStartDownloadExternalTool( Tool );
               }
               else
               {
                  os32Interface.PreStartExternalTool( Tool );
               }
            }
         }
         return true;
      }

      private bool PostStartUpdate( string Info, melleria.ExternalTools.ExternalTool Tool )
      {
         // Handles only ENABLE, in the same way as PostStart.
         string PostCondition = Tool.PostCondition;
         if( PostCondition.Length > 0 )
         {
            string[] values = PostCondition.Split( ',' );
            for( int i = 0; i < values.Length; i++ )
            {
               string item = values[ i ].ToUpper().Trim();
               switch( item )
               {
                  case "ENABLE":
                     EnableMy( true );
                     break;
               }
            }
         }
         return true;
      }

      private void updateToolStripMenuItem_Click( object sender, EventArgs e )
      {
         string Title = "Warning: Update of OS 6.0 documentation";
         string Headline = "";
         string msg = "";
         // NotWaiting only shows a notice and stops; Waiting asks yes or no and stops on No. Any
         // other state goes on without a question.
         switch( os32Interface.OSPlugIn.State )
         {
            case eOs32States.NotWaiting:
               Headline = "Update of the OS 6.0 documentation";
               msg = "Please wait until all parameter was download from the unit ... \n";
               this.UserMessageBox( msg, Headline, MessageBoxButtons.OK );
               return;
            case eOs32States.Waiting:
               msg = "During the update no parameter values are saved and thus YOU WILL LOSE all unsaved data.\n";
               msg += "\n";
               msg += "For starting of the documentation update press the yes-Button, please.\n";
               msg += "For stopping of the documentation update press the no-Button, please.\n";
               DialogResult result = this.UserMessageBox( msg, Title );
               if( result == DialogResult.No )
                  return;
               break;
         }
         // A new update window is made on each click, given the update address, the program folder
         // and the Os60 folder.
         this._Update = new Update.frmUpdate( this );
         this._Update.InitConfigParameterList(
            this._Os60Config.CompanyInfo.UpdateUrl,
               new DirectoryInfo( new FileInfo( Application.ExecutablePath ).Directory.FullName ), 
            this._Os60Config.Os60Directory
            );
         // The device is disconnected before the update window opens, and this window is hidden
         // behind it.
         this.os32Interface.DisConnecting( );
         // The safety flag as last reported by the plug-in goes to the update window.
         this._Update.UpdateIsSafety( this._IsSafety );
         this._Update.SetUpdateConfiguration( melleria.Update.eUpdateConfiguration.eDocumentenUpdate );
         this._Update.Show( this );
         this.Visible = false;
      }

      #region Application Update

      private void UpdateApplication()
      {
         // Only a ClickOnce-deployed copy checks for updates; the results arrive through the two
         // handlers.
         if( System.Deployment.Application.ApplicationDeployment.IsNetworkDeployed )
         {
            System.Deployment.Application.ApplicationDeployment ad = System.Deployment.Application.ApplicationDeployment.CurrentDeployment;
            ad.CheckForUpdateCompleted += new System.Deployment.Application.CheckForUpdateCompletedEventHandler( ad_CheckForUpdateCompleted );
            ad.CheckForUpdateProgressChanged += new System.Deployment.Application.DeploymentProgressChangedEventHandler( ad_CheckForUpdateProgressChanged );
            ad.CheckForUpdateAsync( );
         }
      }

      /// <summary>
      /// Analyze the currently running update.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void ad_CheckForUpdateProgressChanged( object sender, System.Deployment.Application.DeploymentProgressChangedEventArgs e )
      {
         // Byte counts become kilobytes by integer division, e.g. 5,000 bytes shows as 4K.
         String progress = string.Format( "Downloading: {0}. {1:D}K of {2:D}K downloaded.", GetProgressString(e.State), e.BytesCompleted / 1024, e.BytesTotal / 1024);
      }
      private string GetProgressString( System.Deployment.Application.DeploymentProgressState state )
      {
         // Any state other than the two tested reports as the deployment manifest.
         if( state == System.Deployment.Application.DeploymentProgressState.DownloadingApplicationFiles )
         {
            return "application files";
         }
         else if( state == System.Deployment.Application.DeploymentProgressState.DownloadingApplicationInformation )
         {
            return "application manifest";
         }
         else
         {
            return "deployment manifest";
         }
      }

      /// <summary>
      /// Check the Error Info from the last update check.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void ad_CheckForUpdateCompleted( object sender, System.Deployment.Application.CheckForUpdateCompletedEventArgs e )
      {
         // An error or a cancellation is reported and ends the handler; only a successful check
         // goes on to read the results.
         if( e.Error != null )
         {
            MessageBox.Show( "ERROR: Could not retrieve new version of the application. Reason: \n" + e.Error.Message + "\nPlease report this error to the system administrator." );
            return;
         }
         else if( e.Cancelled == true )
         {
            MessageBox.Show( "The update was cancelled." );
            return;
         }
         // just for info
         System.Version AvailableVersion     = e.AvailableVersion;
         bool Cancelled                      = e.Cancelled;
         Exception Error                     = e.Error;
         bool IsUpdateRequired               = e.IsUpdateRequired;
         System.Version MinimumRequiredVersion= e.MinimumRequiredVersion;
         bool UpdateAvailable                = e.UpdateAvailable;
         long UpdateSizeBytes                = e.UpdateSizeBytes;
         object UserState                    = e.UserState;
         //
         System.Deployment.Application.ApplicationDeployment ad = System.Deployment.Application.ApplicationDeployment.CurrentDeployment;
         System.Deployment.Application.UpdateCheckInfo Info = ad.CheckForDetailedUpdate();
         if( e.UpdateAvailable )
         {
            // The version text is built as Major.Minor.Build.Revision, e.g. 1.2.3.4.
            this.sizeOfUpdate = e.UpdateSizeBytes;
            System.Version MinRequiredVersion           = e.MinimumRequiredVersion;
            bool UpdateRequired                         = e.IsUpdateRequired;
            
            string Version = AvailableVersion.Major.ToString()+".";
            Version += AvailableVersion.Minor.ToString()+".";
            Version += AvailableVersion.Build.ToString()+".";
            Version += AvailableVersion.Revision.ToString();
            // An optional update asks with OK or Cancel, while a required one only informs.
            if( false == e.IsUpdateRequired )
            {
               DialogResult result = MessageBox.Show( "An update is available. Would you like to update the application now?\n\nEstimated Download Time: ", "Update Available", MessageBoxButtons.OKCancel );
            }
            else
            {
               MessageBox.Show( "A mandatory update is available for your application. We will install the update now, after which we will save all of your in-progress data and restart your application." );
            }
         }
      }
      #endregion

      private void changeLogToolStripMenuItem_Click( object sender, EventArgs e )
      {
         string name = "ChangeLog.txt";
         string fileName = Application.ExecutablePath;
         FileInfo fi = new FileInfo( fileName );
         fileName = fi.Directory + "\\" + name;
         FileInfo fileInfo = new FileInfo( fileName );
         // ChangeLog.txt is opened from the program folder in Notepad, and nothing happens if the
         // file is absent.
         if( fileInfo.Exists )
         {
            Process webProcess = new Process( );
            webProcess.StartInfo.FileName = "notepad.exe";
            webProcess.StartInfo.Arguments = fileName;
            webProcess.Start( );
         }
      }

      private void LoadDownLoadTool()
      {
         // search in the DownloadTool directory for a Os60_ExternalTool.xml
         FileInfo fi = new FileInfo(Application.ExecutablePath);
         DirectoryInfo DI = new DirectoryInfo(fi.DirectoryName+"\\DownloadTool");
         // Without a DownloadTool folder beside the program the check-updates entry is hidden and
         // disabled; with the folder but no Os60_ExternalTool.xml it is only disabled.
         if( !DI.Exists )
         {
            this.checkUpdatesToolStripMenuItem.Enabled = false;
            this.checkUpdatesToolStripMenuItem.Visible = false;
            return;
         }
         FileInfo fiJob = new FileInfo(DI.FullName+"\\Os60_ExternalTool.xml");
         if( !fiJob.Exists )
         {
            this.checkUpdatesToolStripMenuItem.Enabled = false;
            return;
         }
         // The check-updates entry becomes the menu item of a new tool configured from that file,
         // with PostDownloadTool as its post-start step so the tool list reloads after it runs.
         this._DownloadTool = new ExternalTools.ExternalTool();
         this._DownloadTool.ConfigFile = fiJob.FullName;
         this._DownloadTool.MenuItem = this.checkUpdatesToolStripMenuItem;
         this._DownloadTool.PreStart = PreStart;
         this._DownloadTool.PostStart = PostDownloadTool;
         this._DownloadTool.GetArgumentString = GetArgumentString;
         this._DownloadTool.Plugin = os32Interface.OSPlugIn;
         // Eventhandler
         this._DownloadTool.EnabledChanged += ChildMenuEnabledChanged;
         this._DownloadTool.VisibleChanged += ChildMenuVisibleChanged;
      }

      private void LoadExternalTools()
      {
         // search in the DownloadTool directory for a Os60_ExternalTool.xml
         FileInfo fi = new FileInfo(Application.ExecutablePath);
         DirectoryInfo DI = new DirectoryInfo(fi.DirectoryName+"\\DownloadTool");
         // Requires _DownloadTool to be set. A missing folder or file only re-enables it; a
         // present file re-points its config and shows and enables it.
         if( !DI.Exists )
         {
            this._DownloadTool.Enabled = true;
            return;
         }
         FileInfo fiJob = new FileInfo(DI.FullName+"\\Os60_ExternalTool.xml");
         if( !fiJob.Exists )
         {
            this._DownloadTool.Enabled = true;
            return;
         }
         this._DownloadTool.ConfigFile = fiJob.FullName;
         this._DownloadTool.Visible = true;
         this._DownloadTool.Enabled = true;
      }
      private void hilfeAnzeigenToolStripMenuItem_Click( object sender, EventArgs e )
      {
         // Opens Documents\Os60\Data\Docs in the shell; if that fails, the warning points the user
         // to the documentation update.
         string docDir = this._os60Directory + "\\Data\\Docs";
         try
         {
            var process = Process.Start( docDir );
         }
         catch( Exception ex )
         {
            string Message =ex.Message;
            string Text  = "Could not open the directory of the user documentation.\n";
            Text += "Please update the Documentation via menu >Update Documents<.\n";
            Text += "The directory of user documentation is automatically generated.";
            string Title = "Warning";
            MessageBox.Show( Text, Title, MessageBoxButtons.OK, MessageBoxIcon.Warning );
         }
      }
      /// <summary>
      /// The plug-in's last reported safety state, written only on the window's thread and passed
      /// to each update window.
      /// </summary>
      bool _IsSafety = false;
      private void os32Interface_SafetyUnitChanged( object sender, IsActiveEventArgs Arguments )
      {
         this.UpdateIsSafety(Arguments.Value);
      }
      public void UpdateIsSafety( bool IsSafety )
      {
         // Safety changes may be raised off the window's thread; Invoke stores the flag on that
         // thread.
         if( this.InvokeRequired )
         {
            this.Invoke( new Action<bool>( UpdateIsSafety ), IsSafety );
            return;
         }
         this._IsSafety = IsSafety;
         bool test = this._IsSafety;
      }

      private void Init()
      {
         // Appends the separator and the documentation-update entry to the Help menu; InitData
         // adds the update tool's entry after them.
         this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
               this.toolStripSeparator6,
               this.updateToolStripMenuItem});

      }

      private DialogResult UserMessageBox( string msg, string caption )
      {
         // Shows a yes/no warning owned by this window. If that throws, an unowned box reports the
         // exception and its answer is returned instead.
         DialogResult res = DialogResult.Abort;
         MessageBoxButtons BtnYesNo = MessageBoxButtons.YesNo;
         try
         {
            res = MessageBox.Show( this, msg, caption, BtnYesNo, MessageBoxIcon.Warning );
         }
         catch( Exception ex )
         {
            res = MessageBox.Show( ex.Message, "Source = " + ex.Source, BtnYesNo, MessageBoxIcon.Warning );
         }
         return res;
      }
      private DialogResult UserMessageBox( string msg, string caption, MessageBoxButtons buttons )
      {
         // Same as the yes/no overload, but with the caller's buttons.
         DialogResult res = DialogResult.Abort;
         try
         {
            res = MessageBox.Show( this, msg, caption, buttons, MessageBoxIcon.Warning );
         }
         catch( Exception ex )
         {
            res = MessageBox.Show( ex.Message, "Source = " + ex.Source, buttons, MessageBoxIcon.Warning );
         }
         return res;
      }

      #endregion //Constructor
      private void MainForm_FormClosing( object sender, FormClosingEventArgs e )
      {
      }

      private void MainForm_Load( object sender, EventArgs e )
      {
      }

      private void updateSamplesToolStripMenuItem_Click( object sender, EventArgs e )
      {
         string Title = "Warning: Update of OS 6.0 samples";
         string Headline = "";
         string msg = "";
         // Same flow as the documentation update, but with the samples configuration.
         switch( this.os32Interface.OSPlugIn.State )
         {
            case eOs32States.NotWaiting:
               Headline = "Update of the OS 6.0 samples";
               msg = "Please wait until all parameter was download from the unit ... \n";
               this.UserMessageBox( msg, Headline, MessageBoxButtons.OK );
               return;
            case eOs32States.Waiting:
               msg = "During the update no parameter values are saved and thus YOU WILL LOSE all unsaved data.\n";
               msg += "\n";
               msg += "For starting of the samples update press the yes-Button, please.\n";
               msg += "For stopping of the samples update press the no-Button, please.\n";
               DialogResult result = this.UserMessageBox( msg, Title );
               if( result == DialogResult.No )
                  return;
               break;
         }
         this._Update = new Update.frmUpdate( this );
         this._Update.InitConfigParameterList( 
            this._Os60Config.CompanyInfo.UpdateUrl, 
               new DirectoryInfo( new FileInfo( Application.ExecutablePath ).Directory.FullName ), 
            this._Os60Config.Os60Directory 
            );
         this.os32Interface.DisConnecting( );
         this._Update.UpdateIsSafety( this._IsSafety );
         this._Update.SetUpdateConfiguration( melleria.Update.eUpdateConfiguration.eSamplesUpdate );
         this._Update.Show( this );
         this.Visible = false;
      }

      private void showSamplesToolStripMenuItem_Click( object sender, EventArgs e )
      {
         // Opens Documents\Os60\Data\Samples in the shell, with the same warning as the
         // documentation folder if that fails.
         string docDir = this._os60Directory + "\\Data\\Samples";
         try
         {
            var process = Process.Start( docDir );
         }
         catch( Exception ex )
         {
            string Message =ex.Message;
            string Text  = "Could not open the sample directory.\n";
            Text += "Please update the Documentation via menu >Update Documents<.\n";
            Text += "The directory of user documentation is automatically generated.";
            string Title = "Warning";
            MessageBox.Show( Text, Title, MessageBoxButtons.OK, MessageBoxIcon.Warning );
         }
      }
   }
}
