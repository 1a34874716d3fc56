/*
 * Loads serial port configuration from XML into nested holders: a list of named serial
 * configurations, each with attributes, two value lists (baud rates and line settings) and two
 * named port settings. Each level has a ReadXml that reads its node's attributes, gives matching
 * child elements to a fresh child object and reports success as a bool. The collection levels skip
 * a child that fails, but SerialConfigData.ReadXml fails along with it. The outer list builds a
 * built-in "Default" configuration in its constructor and keeps a Current entry that SetCurrent
 * switches by name, falling back to that default.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace melleria.Devices.Serial
{
    #region " SerialConfigData Class + sub-classes "

		/// <summary>
		/// eStandard is the first member, so a SerialConfigData whose XML has no ConnectionType
		/// attribute also ends up eStandard.
		/// </summary>
		public enum eConnectionType
		{
			eStandard,
			eFast
		}

		/// <summary>
		/// Strings are kept exactly as read; the parameterless constructor leaves all three empty
		/// for ReadXml to fill.
		/// </summary>
		public class SerialSettingsDataEntry : IEquatable<SerialSettingsDataEntry>
		{
			private string _Name = string.Empty;
			public string Name
			{
				get { return _Name; }
			}

			private string _BaudRate = string.Empty;
			public string BaudRate
			{
				get { return _BaudRate; }
			}

			private string _Setting = string.Empty;
			public string Setting
			{
				get { return _Setting; }
			}

			public SerialSettingsDataEntry() { }
			public SerialSettingsDataEntry(string Name, string Baudrate, string Setting)
			{
				_Name = Name;
				_BaudRate = Baudrate;
				_Setting = Setting;
			}

			/// <summary>
			/// Attribute names are matched case-sensitively and others are ignored; returns true
			/// only when Name, BaudRate and Setting all ended up non-empty.
			/// </summary>
			public bool ReadXml(XmlNode _PNode)
			{
				if (_PNode == null)
				{
					return false;
				}

				foreach (XmlAttribute _Attribute in _PNode.Attributes)
				{
					switch (_Attribute.Name)
					{
						case "Name":
							_Name = _Attribute.Value;
							break;
						case "Baudrate":
							_BaudRate = _Attribute.Value;
							break;
						case "Setting":
							_Setting = _Attribute.Value;
							break;
					}
				}

				if (string.IsNullOrEmpty(_Name))
				{
					return false;
				}
				else if (string.IsNullOrEmpty(_BaudRate))
				{
					return false;
				}
				else if (string.IsNullOrEmpty(_Setting))
				{
					return false;
				}
				else
				{
					return true;
				}
			}

			/// <summary>
			/// Compares only BaudRate and Setting, ignoring case, and not Name, so a
			/// "DefaultSetting" 9600/7Even1 equals an "InitialisationSetting" 9600/7EVEN1. An entry
			/// whose own BaudRate or Setting is empty equals nothing, not even another empty entry.
			/// </summary>
			public bool Equals(SerialSettingsDataEntry other)
			{
				if (other == null)
				{ return false; }

				if (string.IsNullOrEmpty(_BaudRate))
				{
					return false;
				}
				else
				{
					if (!_BaudRate.ToUpper().Equals(other.BaudRate.ToUpper()))
					{ return false; }
				}

				if (string.IsNullOrEmpty(_Setting))
				{
					return false;
				}
				else
				{
					if (!_Setting.ToUpper().Equals(other.Setting.ToUpper()))
					{ return false; }
				}

				return true;
			}
		}

		public class SerialSettingsDataList
		{
			public const string cDefaultSettingName = "DefaultSetting";
			public const string cInitialisationSettingName = "InitialisationSetting";

			private string _PortName = string.Empty;
			public string PortName
			{
				get { return _PortName; }
			}

			private string _UnitId = string.Empty;
			public string UnitId
			{
				get { return _UnitId; }
			}

			private Dictionary<string, SerialSettingsDataEntry> _Settings = new Dictionary<string, SerialSettingsDataEntry>();
			public Dictionary<string, SerialSettingsDataEntry> Settings
			{
				get { return _Settings; }
			}

			public int Count
			{
				get { return _Settings.Count; }
			}

			public SerialSettingsDataList() { }
			public SerialSettingsDataList(string PortName, string UnitId)
			{
				_PortName = PortName;
				_UnitId = UnitId;
			}

			/// <summary>
			/// A SerialSetting child is kept only if it parses, its Name is exactly one of the two
			/// constants and that name is not stored yet, so the first valid occurrence wins.
			/// Returns true only when both names are present; the dictionary is not cleared, so
			/// entries already held count toward the two.
			/// </summary>
			public bool ReadXml(XmlNode _PNode)
			{
				if (_PNode == null)
				{
					return false;
				}

				foreach (XmlAttribute _Attribute in _PNode.Attributes)
				{
					switch (_Attribute.Name)
					{
						case "PortName":
							_PortName = _Attribute.Value;
							break;
						case "UnitId":
							_UnitId = _Attribute.Value;
							break;
					}
				}

				foreach (XmlNode _XmlNodeData in _PNode.ChildNodes)
				{
					switch (_XmlNodeData.Name)
					{
						case "SerialSetting":
							SerialSettingsDataEntry _Val = new SerialSettingsDataEntry();
							if (_Val.ReadXml(_XmlNodeData))
							{
								if (_Val.Name.Equals(cDefaultSettingName) || _Val.Name.Equals(cInitialisationSettingName))
								{
									if (!_Settings.ContainsKey(_Val.Name))
									{
										_Settings.Add(_Val.Name, _Val);
									}
								}
							}
							break;
					}
				}

				if (_Settings.Count != 2)
				{
					return false;
				}

				return true;
			}
		}

		public class ConfigDataListEntry
		{
			private string _Name = string.Empty;
			public string Name
			{
				get { return _Name; }
			}

			private string _Values = string.Empty;
			public string Values
			{
				get { return _Values; }
			}

			/// <summary>
			/// Until a non-empty Values is set, ValueArray is a one-element array holding null, not
			/// an empty array.
			/// </summary>
			private string[] _ValueArray = new string[1];
			public string[] ValueArray
			{
				get { return _ValueArray; }
			}

			public ConfigDataListEntry() { }
			public ConfigDataListEntry(string Name, string Values)
			{
				_Name = Name;
				_Values = Values;
				if (!string.IsNullOrEmpty(_Values))
				{
					// RemoveEmptyEntries drops gaps but does not trim, so "9600,,4800," gives two
					// elements, 9600 and 4800.
					_ValueArray = _Values.Split(new char[1] { ',' }, StringSplitOptions.RemoveEmptyEntries);
				}
			}

			/// <summary>
			/// Returns false if Name or Values is empty, and then ValueArray keeps its previous
			/// content.
			/// </summary>
			public bool ReadXml(XmlNode _PNode)
			{
				if (_PNode == null)
				{
					return false;
				}

				foreach (XmlAttribute _Attribute in _PNode.Attributes)
				{
					switch (_Attribute.Name)
					{
						case "Name":
							_Name = _Attribute.Value;
							break;
						case "Values":
							_Values = _Attribute.Value;
							break;
					}
				}

				if (string.IsNullOrEmpty(_Name))
				{
					return false;
				}
				else if (string.IsNullOrEmpty(_Values))
				{
					return false;
				}

				if (!string.IsNullOrEmpty(_Values))
				{
					_ValueArray = _Values.Split(new char[1] { ',' }, StringSplitOptions.RemoveEmptyEntries);
				}

				return true;
			}
		}

		public class ConfigDataLists
		{
			private Dictionary<string, ConfigDataListEntry> _Configs = new Dictionary<string, ConfigDataListEntry>();
			public Dictionary<string, ConfigDataListEntry> Configs
			{
				get { return _Configs; }
			}

			public int Count
			{
				get { return _Configs.Count; }
			}

			public ConfigDataLists() { }

			/// <summary>
			/// Only lists named Baudrates and Settings are kept, first occurrence wins, and the
			/// result is true only when both are present. Because the dictionary is not cleared, an
			/// instance that already holds both succeeds even if the node adds nothing.
			/// </summary>
			public bool ReadXml(XmlNode _PNode)
			{
				if (_PNode == null)
				{
					return false;
				}

				foreach (XmlNode _XmlNodeData in _PNode.ChildNodes)
				{
					switch (_XmlNodeData.Name)
					{
						case "ConfigList":
							ConfigDataListEntry _Val = new ConfigDataListEntry();
							if (_Val.ReadXml(_XmlNodeData))
							{
								if (_Val.Name.Equals("Baudrates") || _Val.Name.Equals("Settings"))
								{
									if (!_Configs.ContainsKey(_Val.Name))
									{
										_Configs.Add(_Val.Name, _Val);
									}
								}
							}
							break;
					}
				}

				if (_Configs.Count != 2)
				{
					return false;
				}

				return true;
			}
		}

		/// <summary>
		/// Members is assigned by UnitFamiliesConfigurationData after loading, not by ReadXml.
		/// </summary>
		public class SerialConfigData
		{
			private eConnectionType _ConnectionType;
			private SerialSettingsDataList _SerialSettings;
			private ConfigDataLists _ConfigLists;

			private string _Group = string.Empty;
			public string Group
			{
				get { return _Group; }
			}

			private string _Name = string.Empty;
			public string Name
			{
				get { return _Name; }
			}

			private string _ToolTipText = string.Empty;
			public string ToolTipText
			{
				// Members is appended with no separator: tooltip "Unit A" with Members "X1,X2"
				// gives "Unit AX1,X2".
				get
				{
					if (_Members.Length > 0)
					{
						return _ToolTipText + _Members;
					}
					else
					{
						return _ToolTipText;
					}
				}
			}

			public eConnectionType ConnectionType
			{
				get { return _ConnectionType; }
			}

			public SerialSettingsDataList SerialSettings
			{
				get { return _SerialSettings; }
			}

			public ConfigDataLists ConfigDataLists
			{
				get { return _ConfigLists; }
			}

			private string _Members = "";
			public string Members
			{
				get { return _Members; }
				set { _Members = value; }
			}

			/// <summary>
			/// The shorter constructors supply fresh empty child objects, so ReadXml always has
			/// non-null lists to fill.
			/// </summary>
			public SerialConfigData()
				: this("", "", "", new ConfigDataLists(), new SerialSettingsDataList())
			{ }

			public SerialConfigData(string Group, string Name, string ToolTipText)
				: this(Group, Name, ToolTipText, new ConfigDataLists(), new SerialSettingsDataList())
			{ }

			public SerialConfigData(string Group, string Name, string ToolTipText, ConfigDataLists ConfigLists, SerialSettingsDataList SerialSettings)
			{
				this.Init(Group, Name, ToolTipText, ConfigLists, SerialSettings);
			}

			private void Init(string Group, string Name, string ToolTipText, ConfigDataLists ConfigLists, SerialSettingsDataList SerialSettings)
			{
				_Group = Group;
				_Name = Name;
				_ToolTipText = ToolTipText;

				_ConfigLists = ConfigLists;
				_SerialSettings = SerialSettings;
			}

			/// <summary>
			/// Fails if Name is empty after the attributes are read. The ConfigLists and
			/// SerialSettings children go to the existing child objects, and the first one that
			/// fails makes the call return false, with the attributes already assigned. A node with
			/// neither child returns true and keeps empty lists.
			/// </summary>
			public bool ReadXml(XmlNode PNode)
			{
				if (PNode == null)
				{
					return false;
				}

				foreach (XmlAttribute _Attribute in PNode.Attributes)
				{
					switch (_Attribute.Name)
					{
						case "Group":
							_Group = _Attribute.Value;
							break;
						case "Name":
							_Name = _Attribute.Value;
							break;
						case "ToolTipText":
							_ToolTipText = _Attribute.Value;
							break;
						case "ConnectionType":
							// "Fast" in any case selects eFast; every other value, including
							// empty, selects eStandard.
							switch (_Attribute.Value.ToUpper())
							{
								case "FAST": _ConnectionType = eConnectionType.eFast; break;
								default: _ConnectionType = eConnectionType.eStandard; break;
							}
							break;
					}
				}

				if (string.IsNullOrEmpty(_Name))
				{
					return false;
				}

				foreach (XmlNode _XmlNodeData in PNode.ChildNodes)
				{
					switch (_XmlNodeData.Name)
					{
						case "ConfigLists":
							if (!_ConfigLists.ReadXml(_XmlNodeData))
							{ return false; }
							break;
						case "SerialSettings":
							if (!_SerialSettings.ReadXml(_XmlNodeData))
							{ return false; }
							break;
					}
				}

				return true;
			}
		}

		/// <summary>
		/// The constructor inserts the built-in entry under "Default" before anything else, so
		/// Current is set from construction on.
		/// </summary>
		public class SerialConfigsDataList
		{
			private object _Parent;
			private SerialConfigData _Current;
			private XmlNode _XmlData;
			private Dictionary<string, SerialConfigData> _SerialConfigs = new Dictionary<string, SerialConfigData>();
			private string _DefaultGroup = "Os32";
			private string _DefaultEntryName = "Default";

			public Dictionary<string, SerialConfigData> SerialConfigs
			{
				get { return _SerialConfigs; }
			}

			public int Count
			{
				get { return _SerialConfigs.Count; }
			}

			public object Parent
			{
				get { return _Parent; }
			}

			public SerialConfigData Current
			{
				get { return _Current; }
			}

			/// <summary>
			/// Keys match exactly; with no match Current becomes the "Default" entry and false is
			/// returned, so callers still get a usable Current.
			/// </summary>
			public bool SetCurrent(string UnitFamilyName)
			{
				if (_SerialConfigs.ContainsKey(UnitFamilyName))
				{
					_Current = _SerialConfigs[UnitFamilyName];
					return true;
				}
				else
				{
					_Current = _SerialConfigs[_DefaultEntryName];
					return false;
				}
			}

			public string DefaultGroup
			{
				get { return _DefaultGroup;	}
			}

			public string DefaultEntryName
			{
				get { return _DefaultEntryName; }
			}

			public SerialConfigsDataList()
				: this(null)
			{ }

			public SerialConfigsDataList(Object Parent)
			{
				Init(Parent);
			}

			private void Init(object Parent)
			{
				_Parent = Parent;

				GeneratedDefaultEntry();
				_Current = _SerialConfigs["Default"];
			}

			/// <summary>
			/// Builds the same shape ReadXml requires: both value lists plus the two required named
			/// settings, on port COM1 with unit id "11".
			/// </summary>
			private void GeneratedDefaultEntry()
			{
				ConfigDataLists _ConfigLists = new ConfigDataLists();
				ConfigDataListEntry _ConfigList = new ConfigDataListEntry("Baudrates", "9600,4800,2400,1200,600,19200,38400");
				_ConfigLists.Configs.Add(_ConfigList.Name, _ConfigList);

				_ConfigList = new ConfigDataListEntry("Settings", "7Even1,7Even2,7Odd1,7Odd2,7None1,7None2,8Even1,8Odd1,8None1,8None2");
				_ConfigLists.Configs.Add(_ConfigList.Name, _ConfigList);

				SerialSettingsDataList _SerialSettings = new SerialSettingsDataList("COM1", "11");
				SerialSettingsDataEntry _SettingsEntry = new SerialSettingsDataEntry("DefaultSetting", "9600", "7Even1");
				_SerialSettings.Settings.Add(_SettingsEntry.Name, _SettingsEntry);

				_SettingsEntry = new SerialSettingsDataEntry("InitialisationSetting", "9600", "8Even1");
				_SerialSettings.Settings.Add(_SettingsEntry.Name, _SettingsEntry);

				SerialConfigData _SerialConfig = new SerialConfigData(_DefaultGroup, _DefaultEntryName, "Default setting for all Units", _ConfigLists, _SerialSettings);

				_SerialConfigs.Add(_SerialConfig.Name, _SerialConfig);

				_Current = _SerialConfig;
			}


			public XmlNode XmlData
			{
				get { return _XmlData; }
			}

			/// <summary>
			/// Adds each SerialConfig child that parses and whose Name is not a key yet, skipping
			/// invalid ones silently. Because the generated entry already sits under "Default", a
			/// SerialConfig named Default in the XML is ignored. Apart from a null node, false
			/// comes only from an empty dictionary.
			/// </summary>
			public bool ReadXml(XmlNode PNode)
			{
				if (PNode == null)
				{
					return false;
				}

				_XmlData = PNode;

				foreach (XmlNode _XmlNodeData in PNode.ChildNodes)
				{
					switch (_XmlNodeData.Name)
					{
						case "SerialConfig":
							SerialConfigData _SerialConfig = new SerialConfigData();
							if (_SerialConfig.ReadXml(_XmlNodeData))
							{
								if (!_SerialConfigs.ContainsKey(_SerialConfig.Name))
								{
									_SerialConfigs.Add(_SerialConfig.Name, _SerialConfig);
								}
							}
							break;
					}
				}

				if (_SerialConfigs.Count == 0)
				{
					return false;
				}

				return true;
			}
		}
    #endregion " SerialConfigData Class + sub - classes "



    #region " EventArgSettingsUpdated : System.EventArgs "
    /// <summary>
    /// Stores the two entry references as given and exposes them as Source and Target.
    /// </summary>
    public class EventArgSettingsUpdated : EventArgs
    {
		SerialSettingsDataEntry _Source;
		SerialSettingsDataEntry _Target;

		public SerialSettingsDataEntry Source
		{
			get { return _Source; }
		}

		public SerialSettingsDataEntry Target
		{
			get { return _Target; }
		}

		public EventArgSettingsUpdated(SerialSettingsDataEntry Source, SerialSettingsDataEntry Target)
		{
			_Source = Source;
			_Target = Target;
		}

    }
    #endregion " SettingsUpdatedEventArgs : System.EventArgs "
}
