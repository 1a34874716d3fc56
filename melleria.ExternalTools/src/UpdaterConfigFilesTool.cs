/*
 * Wraps a menu item for an update program for configuration files, with host callbacks deciding
 * whether and how it runs and settings that can be read from an XML file. Setting ConfigFile to an
 * existing file loads it and applies the attributes of the root's first Tool child, replacing
 * Program, Arguments and PreCondition. A menu click runs CheckStartCondition, GetArgumentString
 * and Execute, which checks that Path plus Program exists and asks PreStart but starts nothing.
 * StartTool() launches Path plus Program through the shell, records the outcome in RunInformation
 * and asks the application to exit. Enabled and Visible changes are only reported through
 * single-subscriber events.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace melleria.ExternalTools
{
	public class UpdaterConfigFilesTool : ExternalTool
	{
		#region Constructors ================================================================================================================
		public UpdaterConfigFilesTool()
		{
		}

		/// <summary>
		/// Takes settings and callbacks from another tool but only the text of its menu item.
		/// Source.MenuItem must therefore be non-null, and MenuItem must be assigned to the copy
		/// later. NeedAdminRight, ActivationRequirement, UnitList and ConfigFile keep their
		/// defaults.
		/// </summary>
		public UpdaterConfigFilesTool(IExternalTool Source)
		{
			if (Source != null)
			{
				_Program = Source.Program;
				Path = Source.Path;
				ToolType = Source.ToolType;
				_Arguments = Source.Arguments;
				_Verb = Source.Verb;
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
		/// Runs on the finalizer thread. It unhooks the click handler, disposes the menu item held
		/// here, then drops the callbacks.
		/// </summary>
		~UpdaterConfigFilesTool()
		{
			if (_MenuItem != null)
			{
				_MenuItem.Click -= new EventHandler(MenuItem_Click);
				_MenuItem.Dispose();
			}
			_GetArgumentString = null;
			_PreStart = null;
			_PostStart = null;
		}
		#endregion

		#region Property ====================================================================================================================
		public override string Name
		{
			get
			{
				return "UpdaterConfigFiles";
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
		/// Holds the outcome of the last StartTool call that found the program: either a start
		/// message or an ERROR text built from the exception. It is empty until then.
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
		private string _Program = "OsUpdateTool.exe";
		private string _MenuEntry = "Update Tool For Configurations";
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

		private Func<string, ExternalTool, bool> _PreStart = null;
		private Func<string, ExternalTool, bool> _PostStart = null;
		private Func<ExternalTool, bool> _CheckStartCondition = null;
		private Func<string, string> _GetArgumentString = null;
		/// <summary>
		/// One document is reused for every load, and each Load replaces its previous content.
		/// </summary>
		private XmlDocument _xmlDoc = new XmlDocument();
		/// <summary>
		/// Null until ConfigFile is set to a valid path, and set back to null if that path or its
		/// XML fails.
		/// </summary>
		private FileInfo _ConfigFile = null;
		#endregion

		public override ToolStripMenuItem MenuItem
		{
			get
			{
				return _MenuItem;
			}
			// Every assignment runs InitMenu, which adds another Click handler, so assigning the
			// same item twice runs the click path twice. A null value is stored but not set up.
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
				_MenuItem.ToolTipText = "Click for updating of the configuration files.";
				_MenuItem.CheckOnClick = false;
				_MenuItem.Click += new EventHandler(MenuItem_Click);
			}
		}

		/// <summary>
		/// The click path ends in Execute, whose result is dropped; StartTool is not reached from
		/// here.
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
			return Arguments;
		}

		/// <summary>
		/// Builds the path by plain concatenation of Path, a backslash and Program. It returns
		/// false when the file is missing or PreStart refuses, and true otherwise, without starting
		/// a process.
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

			return true;
		}


		public override bool StartTool()
		{
			string Arguments = OnGetArgumentString(_Arguments);
			return StartTool(Arguments);
		}

		/// <summary>
		/// Here the location comes from Path and Program joined with Path.Combine, and no verb is
		/// set, so no elevation is requested. Every exception in the block, including one from an
		/// invalid Path, is caught and turned into RunInformation.
		/// </summary>
		private bool StartTool(string ArgumentString)
		{
			try
			{
				FileInfo FileInf = new FileInfo(System.Windows.Forms.Application.ExecutablePath);
				DirectoryInfo DirInf = FileInf.Directory;
				DirectoryInfo DirInfoTool = new DirectoryInfo(Path);
				string ProgramFullname = System.IO.Path.Combine(DirInfoTool.FullName, _Program);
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
				Info.WindowStyle = ProcessWindowStyle.Normal;
				Info.WorkingDirectory = DirInfoTool.FullName;
				Info.FileName = ProgramFullname;

				Process Prozess = new Process();
				Prozess.StartInfo = Info;

				// With UseShellExecute, Start returns false when the shell passed the file to an
				// already running process instead of creating one. Both cases count as a start.
				if (Prozess.Start())
				{
					_RunInformation = "Update starting with a new process ..";
				}
				else
				{
					_RunInformation = "Update starting with a existing process ..";
				}
				// Both outcomes end the host application and return true.
				Application.Exit();
				return true;
			}
			catch (Exception Ex)
			{
				string Msgtype = Ex.GetType().Name;
				string MsgText = Ex.Message;
				string Source = Ex.Source;

				// Example: for a Win32Exception from Process.Start the text becomes "ERROR:
				// msgtype = Win32Exception;msg = …;source = …;", with each part ended by a
				// semicolon.
				_RunInformation = "ERROR: ";
				_RunInformation += "msgtype = " + Msgtype + ";";
				_RunInformation += "msg = " + Ex.Message + ";";
				_RunInformation += "source = " + Ex.Source + ";";
				return false;
			}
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
		/// nothing on the item; it only raises EnabledChanged with the new value.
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
				if(_MenuItem != null)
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

		#region Methods for reading and setting the XML-configuration ===========================================================================

		/// <summary>
		/// The getter returns the full path, or an empty string when none is set. The setter
		/// ignores null and empty values and keeps the previous file. Otherwise it stores the path
		/// and loads it only if the file exists; a path that does not exist is kept without
		/// reading. An exception from the path or from ReadXml sets the file back to null. Since
		/// Load fails before Clear runs, malformed XML leaves the settings unchanged.
		/// </summary>
		public override string ConfigFile
		{
			get
			{
				if(_ConfigFile != null)
				{
					return _ConfigFile.FullName;
				}
				return "";
			}
			set
			{
				if (!string.IsNullOrEmpty(value))
				{
					if (value.Length > 0)
					{
						try
						{
							_ConfigFile = new FileInfo(value);
							if (_ConfigFile.Exists)
							{
								ReadXml();
							}
						}
						catch (Exception)
						{
							_ConfigFile = null;
						}
					}
				}
			}
		}

		/// <summary>
		/// Requires _ConfigFile to be set. If the root has no direct Tool child, ReadXml(null) does
		/// nothing and the settings stay as they were. Example: &lt;Tools&gt;&lt;Tool
		/// Program="Up.exe"/&gt;&lt;/Tools&gt; sets Program to Up.exe and leaves Arguments and
		/// PreCondition empty.
		/// </summary>
		protected override void ReadXml()
		{
			_xmlDoc.Load(_ConfigFile.FullName);
			XmlNode RootNode = _xmlDoc.DocumentElement;
			XmlNode ChildNode = GetChildNode(RootNode, "Tool");
			ReadXml(ChildNode);
		}

		protected override void ReadXml(XmlNode PNode)
		{
			if (PNode != null)
			{
				// Clear runs only when a Tool element exists. Path, MenuEntry, PostCondition and
				// UnitList keep their values, as Clear leaves them; of the others only Arguments,
				// PreCondition and Program can get values back. Any attribute not present ends up
				// as an empty string.
				Clear();
				foreach (XmlAttribute Attr in PNode.Attributes)
				{
					// Names are matched case-sensitively, and any other attribute is skipped.
					switch (Attr.Name)
					{
						case "Arguments":
							_Arguments = Attr.Value;
							break;
						case "PreCondition":
							_PreCondition = Attr.Value;
							break;
						case "Program":
							_Program = Attr.Value;
							break;
					}
				}
			}
		}

		/// <summary>
		/// Searches only direct children in document order and returns the first one whose name
		/// matches exactly, or null.
		/// </summary>
		protected override XmlNode GetChildNode(XmlNode Root, string ChildName)
		{
			foreach (XmlNode Child in Root.ChildNodes)
			{
				if (Child.Name == ChildName)
				{
					return Child;
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the first attribute of Root with exactly this name, or null. ReadXml does not
		/// use it.
		/// </summary>
		protected override XmlAttribute GetAttributeNode(XmlNode Root, string Name)
		{
			foreach (XmlAttribute Attr in Root.Attributes)
			{
				if (Attr.Name == Name)
				{
					return Attr;
				}
			}
			return null;
		}

		/// <summary>
		/// Resets the fields that ReadXml may fill, plus ActivationRequirement, before the
		/// attributes are applied.
		/// </summary>
		private void Clear()
		{
			_ActivationRequirement = "";
			_Arguments = "";
			_PreCondition = "";
			_Program = "";
		}
		#endregion
	}
}
