/*
 * Wraps a menu item that launches an installer program for external tools, with callbacks from the
 * host deciding whether and how it runs. Assigning MenuItem sets up the item and hooks its Click.
 * A click runs CheckStartCondition, then GetArgumentString, then Execute. Execute checks Path plus
 * Program and the PreStart callback, and then StartTool launches the program elevated through the
 * shell and asks the application to exit. StartTool() can also be called directly, which skips the
 * start-condition and pre-start checks. Enabled and Visible changes are only reported through
 * single-subscriber events and never applied to the item here.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace melleria.ExternalTools
{
	/// <summary>
	/// Menu tool that starts the external-tools installer with admin rights. The menu click
	/// checks the start condition and the pre-start callback, then launches it through StartTool.
	/// </summary>
	public class DownloadExternalTools : ExternalTool
	{
		// Constructors ================================================================================================================
		public DownloadExternalTools()
		{
		}

		/// <summary>
		/// Copies settings and callbacks from another tool but not its menu item. The copy takes
		/// only the item's text, so Source.MenuItem must be non-null and MenuItem has to be
		/// assigned afterwards. Verb, ActivationRequirement and UnitList keep their field defaults.
		/// A null Source leaves every default in place.
		/// </summary>
		public DownloadExternalTools(IExternalTool Source)
		{
			if (Source != null)
			{
				_Program = Source.Program;
				Path = Source.Path;
				ToolType = Source.ToolType;
				_Arguments = Source.Arguments;
				_NeedAdminRight = Source.NeedAdminRight;
				_MenuEntry = Source.MenuItem.Text;
				_Plugin = Source.Plugin;
				_PreCondition = Source.PreCondition;
				_PostCondition = Source.PostCondition;
				_PreStart = Source.PreStart;
				_PostStart = Source.PostStart;
				_CheckStartCondition = Source.CheckStartCondition;
				_GetArgumentString = Source.GetArgumentString;
			}
		}


		/// <summary>
		/// Unhooks the menu item on finalization. This runs on the finalizer thread, not the UI
		/// thread, so the item is left to the form that holds it.
		/// </summary>
		~DownloadExternalTools()
		{
			if (_MenuItem != null)
			{
				_MenuItem.Click -= new EventHandler(MenuItem_Click);
			}
			_GetArgumentString = null;
			_PreStart = null;
			_PostStart = null;
		}

		#region Property ====================================================================================================================
		public override string Name
		{
			get
			{
				return "DownloadExternalTools";
			}
		}

		public override string Program
		{
			get
			{
				return _Program;
			}
			set
			{
				_Program = value;
			}
		}

		public override string MenuEntry
		{
			get
			{
				return _MenuEntry;
			}
			// Writes straight to the menu item's text, so MenuItem must be assigned before this
			// setter is used.
			set
			{
				_MenuEntry = value;
				_MenuItem.Text = _MenuEntry;
			}
		}


		public override string ActivationRequirement
		{
			get
			{
				return _ActivationRequirement;
			}
			set
			{
				_ActivationRequirement = value;
			}
		}

		public override string UnitList
		{
			get
			{
				return _UnitList;
			}
			set
			{
				_UnitList = value;
			}
		}

		public override string PreCondition
		{
			get
			{
				return _PreCondition;
			}
			set
			{
				_PreCondition = value;
			}
		}

		public override string PostCondition
		{
			get
			{
				return _PostCondition;
			}
			set
			{
				_PostCondition = value;
			}
		}

		public override string Arguments
		{
			get
			{
				return _Arguments;
			}
			set
			{
				_Arguments = value;
			}
		}

		public override string Verb
		{
			get
			{
				return _Verb;
			}
			set
			{
				_Verb = value;
			}
		}

		public override bool NeedAdminRight
		{
			get
			{
				return _NeedAdminRight;
			}
			set
			{
				_NeedAdminRight = value;
			}
		}

		public override object Plugin
		{
			get
			{
				return _Plugin;
			}
			set
			{
				_Plugin = value;
			}
		}

		/// <summary>
		/// StartTool resets this to an empty string when it finds the program, and nothing in this
		/// class writes any other value.
		/// </summary>
		public string RunInformation
		{
			get
			{
				return _RunInformation;
			}
		}
		#endregion

		#region Private Memolist
		/// <summary>
		/// These defaults hold until a copy constructor or setter replaces them. PreCondition and
		/// PostCondition are comma-separated lists that this class only stores.
		/// </summary>
		private string _Program = "DownloadTool.exe";
		private string _MenuEntry = "Os Download Tool";
		private string _ActivationRequirement = "";
		private string _UnitList = "All";
		private string _PreCondition = "DisConnecting,Disable,ShutDown";
		private string _PostCondition = "ENABLE";
		private string _Arguments = "";
		private string _Verb = "";
		private bool _NeedAdminRight = false;
		private object _Plugin = null;
		private string _RunInformation = "";

		private ToolStripMenuItem _MenuItem = null;

		/// <summary>
		/// Host callbacks. A null start, pre-start or post-start callback counts as a pass (true),
		/// and a null argument callback passes the arguments through unchanged.
		/// </summary>
		private Func<string, ExternalTool, bool> _PreStart = null;
		private Func<string, ExternalTool, bool> _PostStart = null;
		private Func<ExternalTool, bool> _CheckStartCondition = null;
		private Func<string, string> _GetArgumentString = null;

		#endregion


		public override ToolStripMenuItem MenuItem
		{
			get
			{
				return _MenuItem;
			}
			// Every assignment runs InitMenu, which adds another Click handler. Assigning the same
			// item twice therefore makes one click run the start path twice. A null value is
			// stored but not set up.
			set
			{
				_MenuItem = value;
				InitMenu();
			}
		}



		private void InitMenu()
		{
			if (_MenuItem != null)
			{
				_MenuItem.Visible = true;
				_MenuItem.Enabled = true;
				_MenuItem.Text = _MenuEntry;
				_MenuItem.AutoToolTip = true;
				_MenuItem.ToolTipText = "Click for installing or updating of the external tools.";
				_MenuItem.CheckOnClick = false;
				_MenuItem.Click += new EventHandler(MenuItem_Click);
			}
		}

		/// <summary>
		/// Runs for each click; if the start condition refuses, nothing else happens. The bool from
		/// Execute is discarded, so a missing program or a refusing pre-start callback gives no
		/// feedback here.
		/// </summary>
		private void MenuItem_Click(object sender, EventArgs e)
		{

			if (!OnCheckStartCondition())
			{
				return;
			}
			string ArgumentString = OnGetArgumentString(_Arguments);
			Execute(ArgumentString);
		}

		/// <summary>
		/// Ignores Unit. It always reports enabled and visible through the events and returns true.
		/// </summary>
		public override bool CheckUnitList(string Unit)
		{
			OnEnabledChanged(_MenuItem, new EnabledEventArgs(true));
			OnVisibleChanged(_MenuItem, new VisibleEventArgs(true));
			return true;
		}


		public override Func<string, ExternalTool, bool> PreStart
		{
			get
			{
				return _PreStart;
			}
			set
			{
				_PreStart = value;
			}
		}

		/// <summary>
		/// Execute calls this with the text "Start of &lt;program&gt; .." and this tool, so the
		/// callback can show the message and veto the start by returning false.
		/// </summary>
		private bool OnPreStartCondition(string Info)
		{
			if (_PreStart != null)
			{
				return _PreStart.Invoke(Info, this);
			}
			return true;
		}

		public override Func<string, ExternalTool, bool> PostStart
		{
			get
			{
				return _PostStart;
			}
			set
			{
				_PostStart = value;
			}
		}

		private bool OnPostStartCondition(string Info)
		{
			if (_PostStart != null)
			{
				return _PostStart.Invoke(Info, this);
			}
			return true;
		}


		public override Func<ExternalTool, bool> CheckStartCondition
		{
			get
			{
				return _CheckStartCondition;
			}
			set
			{
				_CheckStartCondition = value;
			}
		}

		private bool OnCheckStartCondition()
		{
			if (_CheckStartCondition != null)
			{
				return _CheckStartCondition.Invoke(this);
			}
			return true;
		}

		public override Func<string, string> GetArgumentString
		{
			get
			{
				return _GetArgumentString;
			}
			set
			{
				_GetArgumentString = value;
			}
		}

		private string OnGetArgumentString(string Arguments)
		{
			if (_GetArgumentString != null)
			{
				return _GetArgumentString.Invoke(Arguments);
			}
			// Without a callback the configured Arguments are passed on as they are.
			return Arguments;
		}

		/// <summary>
		/// Builds the path from the inherited Path, not from the folder that StartTool uses. It
		/// returns false if the file is missing or the pre-start callback refuses, and otherwise
		/// starts the tool.
		/// </summary>
		private bool Execute(string ArgumentString)
		{
			string FullProgramName = Path + "\\" + _Program;
			FileInfo ProgramInfo = new FileInfo(FullProgramName);
			if (!ProgramInfo.Exists)
			{
				return false;
			}

			if (!OnPreStartCondition("Start of " + _Program + " .."))
			{
				return false;
			}

			return StartTool(ArgumentString);
		}

		public override bool StartTool()
		{
			string Arguments = OnGetArgumentString(_Arguments);
			return StartTool(Arguments);
		}

		/// <summary>
		/// The program location is fixed to DownloadTool\DownloadTool.exe next to the running
		/// executable, whatever Program and Path hold. Example: for C:\App\Host.exe it starts
		/// C:\App\DownloadTool\DownloadTool.exe with C:\App\DownloadTool as working directory.
		/// </summary>
		private bool StartTool(string ArgumentString)
		{
			FileInfo FileInf = new FileInfo(System.Windows.Forms.Application.ExecutablePath);
			DirectoryInfo DirInf = FileInf.Directory;
			DirectoryInfo DirInfoTool = new DirectoryInfo(DirInf.FullName + "\\DownloadTool");
			string ProgramFullname = System.IO.Path.Combine(DirInfoTool.FullName, "DownloadTool.exe");
			FileInfo ProgramInfo = new FileInfo(ProgramFullname);
			if (!ProgramInfo.Exists)
			{
				return false;
			}

			_RunInformation = "";

			// first start the Updater-App.
			ProcessStartInfo Info = new ProcessStartInfo();
			Info.Arguments = ArgumentString;
			Info.UseShellExecute = true;
			// The runas verb with UseShellExecute asks Windows for elevation. If the user declines
			// the prompt, Start throws and the method returns false.
			Info.Verb = "runas";
			Info.WindowStyle = ProcessWindowStyle.Normal;
			Info.WorkingDirectory = DirInfoTool.FullName;
			Info.FileName = ProgramFullname;

			Process Prozess = new Process();
			Prozess.StartInfo = Info;

			try
			{
				Prozess.Start();
			}
			catch (Exception Ex)
			{
				string MsgText = Ex.Message;
				return false;
			}
			// After a successful start the host application is asked to exit, and false is
			// returned here too, the same value as for a failure.
			Application.Exit();
			return false;
		}

		/// <summary>
		/// Returns the copied file, or null when Source does not exist or CopyTo throws for any
		/// reason; the exception is swallowed.
		/// </summary>
		private FileInfo CopyFile(FileInfo Source, string TargetFullName, bool Overwrite)
		{
			if (!Source.Exists)
			{
				return null;
			}

			try
			{
				return Source.CopyTo(TargetFullName, Overwrite);
			}
			catch
			{
			}
			return null;
		}

		/// <summary>
		/// Hands Info to the PostStart callback and returns true when none is set.
		/// </summary>
		public override bool PostRun(string Info)
		{
			return OnPostStartCondition(Info);
		}


		#region ChangeEvent
		private void OnEnabledChanged(object sender, EnabledEventArgs e)
		{
			if (_EnabledChanged != null)
			{
				_EnabledChanged(sender, e);
			}
		}


		private event ExternalToolEnabledChangedEventHandler _EnabledChanged = null;

		/// <summary>
		/// Only one handler is kept. add stores value only while no handler is registered, so later
		/// subscribers are dropped until the first one is removed.
		/// </summary>
		public override event ExternalToolEnabledChangedEventHandler EnabledChanged
		{
			add
			{
				if (_EnabledChanged == null)
					_EnabledChanged += value;
			}
			remove
			{
				if (_EnabledChanged != null)
					_EnabledChanged -= value;
			}
		}

		/// <summary>
		/// The getter reads the menu item's state, or false without an item. The setter changes
		/// nothing on the item; it only raises EnabledChanged with the new value for the subscriber
		/// to apply.
		/// </summary>
		public override bool Enabled
		{
			get
			{
				if (_MenuItem != null)
				{
					return _MenuItem.Enabled;
				}

				return false;
			}
			set
			{
				OnEnabledChanged(_MenuItem, new EnabledEventArgs(value));
			}
		}

		private void OnVisibleChanged(object sender, VisibleEventArgs e)
		{
			if (_VisibleChanged != null)
			{
				_VisibleChanged(sender, e);
			}
		}
		private event ExternalToolVisibleChangedEventHandler _VisibleChanged = null;

		public override event ExternalToolVisibleChangedEventHandler VisibleChanged
		{
			add
			{
				if (_VisibleChanged == null)
					_VisibleChanged += value;
			}
			remove
			{
				if (_VisibleChanged != null)
					_VisibleChanged -= value;
			}
		}

		/// <summary>
		/// Same pattern as Enabled: the getter reads the item, and the setter only raises
		/// VisibleChanged.
		/// </summary>
		public override bool Visible
		{
			get
			{
				if (_MenuItem != null)
				{
					return _MenuItem.Visible;
				}

				return false;
			}

			set
			{
				OnVisibleChanged(_MenuItem, new VisibleEventArgs(value));
			}
		}
		#endregion
	}
}
