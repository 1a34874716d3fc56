/*
 * Loads unit family settings from an XML file into an object tree rooted at
 * UnitFamiliesConfiguration. ReadConfigFile finds the file, and ParseOs32 passes each known child
 * of the Os32 element to the ReadXml of the matching collection. Each collection then builds its
 * entries from attributes and child elements. UnitFamiliesList maps a unit string to a family name
 * by substring match. UnitFamilies maps that name to a UnitFamily holding Lecom codes, bit
 * numbers, a command table and an output bit layout, and falls back to the family named
 * "INCORRECT". UnitData and CustomerData normalise unit, firmware, assembly option and customer id
 * strings.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

using melleria.protocol.Lecom;
using melleria.Devices.Serial;

namespace melleria.Os32PlugIns.UnitInfo
{
	#region UnitFamiliesConfiguration
	/// <summary>
	/// Root of the configuration tree. The four collections are created once in Init with this
	/// object as their parent, and ReadConfigFile later fills them in place.
	/// </summary>
	public class UnitFamiliesConfiguration
	{
		#region Fields
		private string mName;
		private object mParent;
		private UnitFamilies mUnitFamilies;
		private UnitFamiliesList mUnitFamiliesList;
		private Adjust mAdjust;
		private SerialConfigsDataList _SerialConfigs;

		private string mFileName;
		private string mPath; 
		#endregion

		#region Properties
		public string Name 
		{ 
			get { return mName; }
			set { mName = value; }
		}

		public object   Parent { get { return mParent; } set { mParent = value; } }

		public UnitFamilies                     UnitFamilies     { get { return mUnitFamilies; }     }
		public UnitFamiliesList                 UnitFamiliesList { get { return mUnitFamiliesList; } }
		public Adjust                           Adjust           { get { return mAdjust; }           }
		public SerialConfigsDataList            SerialConfigs    { get { return _SerialConfigs; }    }

		public string FileName { get {return mFileName;} set{mFileName = value;} }
		public string Path     { get {return mPath;}     set{mPath = value;} }

		/// <summary>
		/// FileName starts with this value in Init, so ReadConfigFile uses it until a caller
		/// assigns FileName.
		/// </summary>
		private string   mDefaultFileName = "Os32_Config_UnitFamilies.xml";
		public String DefaultFileName { get {return mDefaultFileName;}  }
		#endregion

		#region Ctor
		public UnitFamiliesConfiguration()
		{
			Init();
		}

		/// <summary>
		/// Parent is assigned after Init because Init resets mParent to null.
		/// </summary>
		public UnitFamiliesConfiguration(object Parent)
		{
			Init();
			mParent = Parent;
		}

		private void Init()
		{
			mName = "UnitFamiliesConfiguration";
			mParent = null;
			mFileName = mDefaultFileName;
			mPath = "";

			mUnitFamilies     = new UnitFamilies(this);
			mUnitFamiliesList = new UnitFamiliesList(this);
			mAdjust           = new Adjust(this);
			_SerialConfigs    = new SerialConfigsDataList(this);
		} 
		#endregion

		#region XmlMethods

		/// <summary>
		/// Path and FileName are joined with a backslash, so the default empty Path gives
		/// "\Os32_Config_UnitFamilies.xml". When no file exists, nothing is read and earlier
		/// content stays. Errors thrown by XmlDocument.Load are not caught here and reach the
		/// caller.
		/// </summary>
		public void ReadConfigFile()
		{
			String FilePath = mPath+"\\"+mFileName;
			FileInfo myFilInfo = new FileInfo(FilePath);

			if (myFilInfo.Exists)
			{
				LoadUnitFamiliesConfigFile(FilePath);
			}
		}

		private void LoadUnitFamiliesConfigFile(string filename)  
		{
			XmlDocument xmlConfig = new XmlDocument();
			xmlConfig.Load(filename);

			// Only top-level nodes named "Os32" are parsed. The XML declaration, comments and a
			// root with any other name are skipped.
			if (xmlConfig.HasChildNodes)
			{
				foreach(XmlNode xn in xmlConfig.ChildNodes)
				{
					if (xn.Name == "Os32")
					{
						ParseOs32(xn);						
					}
				}
			}
		}
		/// <summary>
		/// Child elements may appear in any order, and unknown names are ignored. Members are
		/// linked in a second pass, after all children are read, so SerialConfigs may come before
		/// or after Unit_Families_List.
		/// </summary>
		private void ParseOs32(XmlNode PNode)
		{
			foreach(XmlNode xnChild in PNode.ChildNodes)
			{
				switch(xnChild.Name)
				{
					case "Unit_Families_List":         
						mUnitFamiliesList.ReadXml(xnChild);
						break;
					case "Adjust_Enabled":             
						mAdjust.ReadXml(xnChild);
						break;
					case "Unit_Families":              
						mUnitFamilies.ReadXml(xnChild);
						break;
					case "SerialConfigs":              
						_SerialConfigs.ReadXml(xnChild);
						break;
				}
			}

			// A serial config named "X" gets the Members string of the list entry named "X". A
			// name with no such entry gets an empty string.
			foreach(SerialConfigData scb in _SerialConfigs.SerialConfigs.Values)
			{
				if(mUnitFamiliesList.Children.ContainsKey(scb.Name))
				{
					UnitFamiliesEntry ufe = mUnitFamiliesList.Children[scb.Name];
					scb.Members = ufe.Members;
				}
				else
				{
					scb.Members = "";
				}
			}
		}
		#endregion
	}
	#endregion


	#region Adjust
	/// <summary>
	/// Name defaults to the runtime type name, which is "Adjust" for this class.
	/// </summary>
	public class Adjust
	{
		#region Fields
		private string mName;
		private object mParent;
		#endregion

		#region Properties
		public string Name   { get { return mName; }   set { mName = value; }     }
		public object Parent { get { return mParent; }                            }
		#endregion

		#region Ctor
		public Adjust()
		{
			Init();
		}

		public Adjust(object Parent)
		{
			Init();
			mName   = this.Name;
			mParent = Parent;

			SortedDictionary<String,String> sd = new SortedDictionary<String, String>();
		}

		private void Init()
		{
			mName = this.GetType().Name;
			mParent = null;
		}
		#endregion

		public void ReadXml(XmlNode PNode)
		{

		}
	}
	#endregion

	#region Command
	/// <summary>
	/// Pairs a Lecom code with a bit number. UnitFamily.Read_Command builds these with the family
	/// as Parent and the UnitFamilies collection as ForBear.
	/// </summary>
	public class CommandEntry
	{
		#region Fields
		private UnitFamily mParent;
		private object mForBear;

		private LecomStandard.Code mCode = new LecomStandard.Code();
		private eBIT mBit = eBIT.BIT_0;
		#endregion

		#region Properties
		public UnitFamily Parent  { get { return mParent; } }
		public object ForBear { get { return mForBear; } }

		public LecomStandard.Code Code
		{
			get { return mCode; }
			set { mCode = value; }
		}

		public eBIT Bit
		{
			get { return mBit; }
			set { mBit = value; }
		}
		#endregion

		#region Ctor
		public CommandEntry(UnitFamily Parent, object ForBear)
		{
			mParent = Parent;
			mForBear = ForBear;
		}

		/// <summary>
		/// The string is applied only when IsCode accepts it. Otherwise the entry keeps its
		/// default-constructed Code, and the bit stays BIT_0 unless given.
		/// </summary>
		public CommandEntry(UnitFamily Parent, object ForBear, string Code)
		{
			mParent = Parent;
			mForBear = ForBear;

			if(mCode.IsCode(Code))
			{
				mCode.Value = Code;
			}
		}

		public CommandEntry(UnitFamily Parent, object ForBear, string Code, eBIT Bit)
		{
			mParent = Parent;
			mForBear = ForBear;

			if(mCode.IsCode(Code))
			{
				mCode.Value = Code;
			}
			mBit = Bit;
		}

		public CommandEntry(UnitFamily Parent, object ForBear, LecomStandard.Code Code)
		{
			mParent = Parent;
			mForBear = ForBear;
			mCode = Code;
		}
		public CommandEntry(UnitFamily Parent, object ForBear, LecomStandard.Code Code, eBIT Bit)
		{
			mParent = Parent;
			mForBear = ForBear;
			mCode = Code;
			mBit = Bit;
		}
		#endregion
		/// <summary>
		/// Turns the bit number into a single-bit mask: an eBIT value of 5 gives 1 &lt;&lt; 5 =
		/// 0x20, and a negative value gives 0. The GeteBit helpers only produce values 0 to 31,
		/// which give masks 0x1 to 0x80000000.
		/// </summary>
		public uint GetHexBit()
		{
			uint Erg;
			int L = (int) mBit;
			if(L >= 0)
			{
				Erg = ((uint) 0x01) << L;
			}
			else
			{
				Erg = 0;
			}
			return Erg;
		}
	}
	#endregion

	#region Output xy
	/// <summary>
	/// One output position, identified by its index in the parent's Bits list. BitType defaults to
	/// "Info" and the tooltip texts to empty strings.
	/// </summary>
	public class UnitFamilyOutputEntry
	{
		private string _Name       = "OutPut";
		private int    _Id         =  0;
		private string _BitType    = "Info";
		private string _ToolTipTextOff = "";
		private string _ToolTipTextOn = "";

		public string Name         {get {return _Name;}}
		public int    Id           {get {return _Id;}}
		public string BitType      {get {return _BitType;}}
		public string ToolTipTextOff      {get {return _ToolTipTextOff;}}
		public string ToolTipTextOn      {get {return _ToolTipTextOn;}}


		public UnitFamilyOutputEntry()
		{
			Init(0, "Info");
		}

		public UnitFamilyOutputEntry(int Id)
		{
			Init(Id, "Info");
		}

		private void Init(int Id, string BitType)
		{
			_Id = Id;
			_BitType = BitType;
		}
		/// <summary>
		/// BitType is applied only when the Id attribute equals this entry's Id, while both tooltip
		/// texts are applied whatever the Id. A missing Id leaves -1, but an unparseable one
		/// becomes 0, because int.TryParse writes 0 on failure.
		/// </summary>
		public void ReadXml(XmlNode PNode)
		{
			int Attr_Id = -1;
			string Attr_BitType  = "Info";

			foreach(XmlAttribute Attri in PNode.Attributes)
			{
				switch(Attri.Name)
				{
					case "Id":
						int.TryParse(Attri.Value, out Attr_Id);
						break;
					case "BitType":
						Attr_BitType = Attri.Value;
						break;
					case "ToolTipTextOff":
						_ToolTipTextOff = Attri.Value;
						break;
					case "ToolTipTextOn":
						_ToolTipTextOn = Attri.Value;
						break;
				}
			}
			if(Attr_Id == _Id)
			{
				_BitType = Attr_BitType;
			}
		}
	}

	/// <summary>
	/// Output layout of a family: Output_Bits holds one bit number per position, and Children holds
	/// one entry per position under the same index.
	/// </summary>
	public class UnitFamilyOutputs
	{
		private string _Name      = "OutPuts";
		private List<eBIT> _Output_Bits = new List<eBIT>();
		private Dictionary<int, UnitFamilyOutputEntry> _Children = new Dictionary<int, UnitFamilyOutputEntry>();

		public string                                    Name       {get {return _Name;}}
		public List<eBIT>                                Output_Bits{get {return _Output_Bits;}}
		public Dictionary<int, UnitFamilyOutputEntry>    Children   {get {return _Children;}}

		public UnitFamilyOutputs()
		{
		}

		/// <summary>
		/// With Bits="3,5,7", Output_Bits becomes the eBIT values 3, 5 and 7, and Children gets
		/// entries 0, 1 and 2. An OutPut element with Id="1" then sets the BitType and tooltips of
		/// the second position.
		/// </summary>
		public void ReadXml(XmlNode PNode)
		{
			string Attr_Bits  = string.Empty;
			foreach(XmlAttribute Attri in PNode.Attributes)
			{
				switch(Attri.Name)
				{
					case "Bits":
						Attr_Bits = Attri.Value;
						break;

				}
			}
			// When Bits is absent or empty, the existing positions are kept, and OutPut elements
			// can only update those.
			if(Attr_Bits.Length > 0)
			{

				string[] CodeChopps = Attr_Bits.Split(',');

				_Children.Clear();
				_Output_Bits.Clear();

				for(int i = CodeChopps.GetLowerBound(0);i<= CodeChopps.GetUpperBound(0); ++i)
				{
					_Output_Bits.Add(GeteBit(CodeChopps[i]));
					_Children.Add(i, new UnitFamilyOutputEntry(i));
				}
			}

			if(PNode.ChildNodes.Count > 0)
			{
				foreach(XmlNode Node in PNode.ChildNodes)
				{
					switch(Node.Name)
					{
						case "OutPut":
							// A missing Id attribute gives -1, which matches no key, so that
							// element is skipped. A non-numeric Id gives 0 and updates position 0.
							int Id = GetId(Node);
							if(_Children.ContainsKey(Id))
							{
								_Children[Id].ReadXml(Node);
							}
							
							break;
					}
				}
			}
		}
		private int GetId(XmlNode PNode)
		{
			int Erg = -1;

			string strId = "";
			XmlNode oAid = PNode.Attributes.GetNamedItem("Id");
			if (oAid != null)
			{
				strId = oAid.Value;
				int.TryParse(strId, out Erg);
			}

			return Erg;
		}
		/// <summary>
		/// Values outside 0 to 31 map to BIT_0.
		/// </summary>
		private eBIT GeteBit(int Value)
		{
			eBIT Erg = eBIT.BIT_0;
			if((Value >= 0) & (Value <= 31))
			{
				Erg = (eBIT) Value;
			}
			return Erg;
		}
		/// <summary>
		/// int.Parse accepts leading and trailing whitespace, so "3, 5" yields 3 and 5. Null,
		/// empty, non-numeric or overflowing text falls back to BIT_0.
		/// </summary>
		private eBIT GeteBit(string Value)
		{
			try
			{
				return GeteBit(int.Parse(Value));
			}
			catch
			{
				return eBIT.BIT_0;
			}
		}
	}
	#endregion
	#region UnitFamily
	/// <summary>
	/// Settings for one family, read from a Unit_Family element: name, numeric value,
	/// initialisation type, special codes, reset bit, status codes, command table, output layout
	/// and test codes.
	/// </summary>
	public class UnitFamily
	{
		#region Fields
		private string mName = "";
		private int mValue = 0;
		private eInitialisationType _InitialisationType = eInitialisationType.cStandard;

		private UnitFamilies mParent;
		private Dictionary<string, string> mMembers = new Dictionary<string, string>();
		private bool mAdjustmenue = false;
		private LecomStandard.Code mCode_Activate_Data = new LecomStandard.Code();
		private LecomStandard.Code mCode_Store_Eeprom = new LecomStandard.Code();
		private LecomStandard.Code mCode_Reset = new LecomStandard.Code();
		private eBIT mReset_Bit = eBIT.BIT_0;

		private LecomStandard.Code mOUTPUT_STATUS = new LecomStandard.Code();
		private LecomStandard.Code mSERIAL_STATUS = new LecomStandard.Code();
		private LecomStandard.Code mEXTERNAL_STATUS = new LecomStandard.Code();
		private LecomStandard.Code mCONTROL_STATUS = new LecomStandard.Code();
		private LecomStandard.Code mDIFF_COUNTER = new LecomStandard.Code();
		private Dictionary<int, CommandEntry> mCommands = new Dictionary<int, CommandEntry>();

		private UnitFamilyOutputs _OutPuts = new UnitFamilyOutputs();

		private List<LecomStandard.Code> mTestCodes = new List<LecomStandard.Code>();

		#endregion

		#region Properties
		public string Name { get { return mName; } set { mName = value; } }
		public UnitFamilies Parent { get { return mParent; } }

		/// <summary>
		/// Negative values are ignored, so the previous value (initially 0) remains.
		/// </summary>
		public int Value { get { return mValue; } set { if(value >= 0) { mValue = value; } } }

		public eInitialisationType InitialisationType {get { return _InitialisationType;}}
		
		public Dictionary<string, string> Members { get { return mMembers; } set { mMembers = value; } }
		public bool Adjustmenue { get { return mAdjustmenue; } set { mAdjustmenue = value; } }

		public LecomStandard.Code Code_Activate_Data { get { return mCode_Activate_Data; } set { mCode_Activate_Data = value; } }
		public LecomStandard.Code Code_Store_Eeprom { get { return mCode_Store_Eeprom; } set { mCode_Store_Eeprom = value; } }
		public LecomStandard.Code Code_Reset { get { return mCode_Reset; } set { mCode_Reset = value; } }
		public eBIT   Reset_Bit { get { return mReset_Bit; } set { mReset_Bit = value; } }

		public LecomStandard.Code OUTPUT_STATUS { get { return mOUTPUT_STATUS; } set { mOUTPUT_STATUS = value; } }
		public LecomStandard.Code SERIAL_STATUS { get { return mSERIAL_STATUS; } set { mSERIAL_STATUS = value; } }
		public LecomStandard.Code EXTERNAL_STATUS { get { return mEXTERNAL_STATUS; } set { mEXTERNAL_STATUS = value; } }
		public LecomStandard.Code CONTROL_STATUS { get { return mCONTROL_STATUS; } set { mCONTROL_STATUS = value; } }
		public LecomStandard.Code DIFF_COUNTER { get { return mDIFF_COUNTER; } set { mDIFF_COUNTER = value; } }

		public Dictionary<int, CommandEntry> Commands { get { return mCommands; } set { mCommands = value; } }

		/// <summary>
		/// This is the same list instance as OutPuts.Output_Bits, not a copy.
		/// </summary>
		public List<eBIT> Output_Bits {get { return _OutPuts.Output_Bits;}}
		public UnitFamilyOutputs OutPuts { get { return _OutPuts; } }




		public List<LecomStandard.Code> TestCodes { get { return mTestCodes; } set { mTestCodes = value; } }
		#endregion

		#region Ctor
		public UnitFamily()
		{
			InitData(this.GetType().Name, null);
		}

		public UnitFamily(UnitFamilies Parent)
		{
			InitData(this.GetType().Name, Parent);
		}

		public UnitFamily(string Name, UnitFamilies Parent)
		{
			InitData(Name, Parent);
		}

		private void InitData(string Name, UnitFamilies Parent)
		{
			mName = Name;
			mParent = Parent;
		}
		#endregion

		~UnitFamily()
		{
			mMembers.Clear();
			mCommands.Clear();
			mTestCodes.Clear();
		}

		/// <summary>
		/// Attributes are read before child elements. Value uses Int32.Parse, so non-integer text
		/// throws out of this method, up through ReadConfigFile. Adjustmenue is true only for "yes"
		/// in any case. InitialisationsType gives cFast only for "fast" in any case. A repeated
		/// child element overwrites what the earlier one set.
		/// </summary>
		public void ReadXml(XmlNode PNode)
		{
			foreach(XmlAttribute Attr in PNode.Attributes)
			{
				switch(Attr.Name)
				{
					case "Name":
						mName = Attr.Value;
						break;
					case "Value":
						this.Value = Int32.Parse(Attr.Value);
						break;
					case "Adjustmenue":
						switch(Attr.Value.ToLower())
						{
							case "no":
								mAdjustmenue = false;
								break;
							case "yes":
								mAdjustmenue = true;
								break;
							default:
								mAdjustmenue = false;
								break;
						}
						break;
					case "InitialisationsType":
						switch(Attr.Value.ToUpper())
						{
							case "FAST":
								_InitialisationType = eInitialisationType.cFast;
								break;
							default:
								_InitialisationType = eInitialisationType.cStandard;
								break;
						}						
						break;
				}
			}

			foreach(XmlNode XNode in PNode.ChildNodes)
			{
				switch(XNode.Name)
				{
					case "Spezial_Code":
						Read_Spezial_Code(XNode);
						break;
					case "Spezial_Bits":
						Read_Spezial_Bits(XNode);
						break;
					case "Status":
						Read_Status(XNode);
						break;
					case "Command":
						Read_Command(XNode);
						break;
					case "OutPuts":
						_OutPuts.ReadXml(XNode);
						break;
					case "Test":
						Read_Test(XNode);
						break;
				}
			}
		}
		/// <summary>
		/// SetFirst runs on all three codes before any attribute is applied, so a code whose
		/// attribute is absent is left as SetFirst set it.
		/// </summary>
		private void Read_Spezial_Code(XmlNode PNode)
		{
			mCode_Activate_Data.SetFirst();
			mCode_Store_Eeprom.SetFirst();
			mCode_Reset.SetFirst();

			foreach(XmlAttribute Attr in PNode.Attributes)
			{
				switch(Attr.Name)
				{
					case "Code_Activate_Data":
						mCode_Activate_Data.Value = Attr.Value;
						break;
					case "Code_Store_Eeprom":
						mCode_Store_Eeprom.Value = Attr.Value;
						break;
					case "Code_Reset":
						mCode_Reset.Value = Attr.Value;
						break;
				}
			}
		}
		/// <summary>
		/// Reset to BIT_0 first, so an element without Reset_Bit, or with an invalid one, yields
		/// BIT_0.
		/// </summary>
		private void Read_Spezial_Bits(XmlNode PNode)
		{
			mReset_Bit = eBIT.BIT_0;
			foreach(XmlAttribute Attr in PNode.Attributes)
			{
				switch(Attr.Name)
				{
					case "Reset_Bit":
						mReset_Bit = GeteBit(Attr.Value);
						break;
				}
			}
		}
		/// <summary>
		/// SetFirst runs on all five status codes before the attributes are read, as in
		/// Read_Spezial_Code.
		/// </summary>
		private void Read_Status(XmlNode PNode)
		{
			mOUTPUT_STATUS.SetFirst();
			mSERIAL_STATUS.SetFirst();
			mEXTERNAL_STATUS.SetFirst();
			mCONTROL_STATUS.SetFirst();
			mDIFF_COUNTER.SetFirst();

			foreach(XmlAttribute Attr in PNode.Attributes)
			{
				switch(Attr.Name)
				{
					case "OUTPUT_STATUS":
						mOUTPUT_STATUS.Value = Attr.Value;
						break;
					case "SERIAL_STATUS":
						mSERIAL_STATUS.Value = Attr.Value;
						break;
					case "EXTERNAL_STATUS":
						mEXTERNAL_STATUS.Value = Attr.Value;
						break;
					case "CONTROL_STATUS":
						mCONTROL_STATUS.Value = Attr.Value;
						break;
					case "DIFF_COUNTER":
						mDIFF_COUNTER.Value = Attr.Value;
						break;
				}
			}
		}

		/// <summary>
		/// Codes and bits are paired by position: two comma-separated codes with Bits="2,4" give
		/// Commands[0] with bit 2 and Commands[1] with bit 4.
		/// </summary>
		private void Read_Command(XmlNode PNode)
		{
			string Attr_Code  = string.Empty;
			string Attr_Bits  = string.Empty;
			foreach(XmlAttribute Attri in PNode.Attributes)
			{
				switch(Attri.Name)
				{
					case "Code":
						Attr_Code  = Attri.Value;
						break;
					case "Bits":
						Attr_Bits  = Attri.Value;
						break;

				}
			}
			// Both attributes must be non-empty. Otherwise the existing command table is left
			// untouched.
			if((Attr_Code.Length > 0) && (Attr_Bits.Length > 0))
			{

				string[] CodeChopps = Attr_Code.Split(',');
				string[] BitChopps  = Attr_Bits.Split(',');

				mCommands.Clear();

				for(int i = CodeChopps.GetLowerBound(0);i<= CodeChopps.GetUpperBound(0); ++i)
				{
					mCommands.Add(i, new CommandEntry(this, mParent, CodeChopps[i], GeteBit(BitChopps[i])));
				}
			}

		}


		/// <summary>
		/// Each comma-separated piece of Code becomes one LecomStandard.Code, in order. The list is
		/// replaced only when Code is non-empty.
		/// </summary>
		private void Read_Test(XmlNode PNode)
		{
			string Attr_Code  = string.Empty;
			foreach(XmlAttribute Attri in PNode.Attributes)
			{
				switch(Attri.Name)
				{
					case "Code":
						Attr_Code  = Attri.Value;
						break;
				}
			}
			if(Attr_Code.Length > 0)
			{
				string[] CodeChopps = Attr_Code.Split(',');
				mTestCodes.Clear();

				foreach(string Chopp in CodeChopps)
				{
					mTestCodes.Add(new LecomStandard.Code(Chopp));
				}
			}
		}




		public XmlNode WriteXml()
		{
			XmlDocument xmlUnitFamilies = new XmlDocument();
			XmlNode Container = xmlUnitFamilies.CreateElement(this.Name);

			return Container;
		}
		private eBIT GeteBit(int Value)
		{
			eBIT Erg = eBIT.BIT_0;
			if((Value >= 0) & (Value <= 31))
			{
				Erg = (eBIT) Value;
			}
			return Erg;
		}
		private eBIT GeteBit(string Value)
		{
			try
			{
				return GeteBit(int.Parse(Value));
			}
			catch
			{
				return eBIT.BIT_0;
			}
		}
	}
	#endregion

	#region UnitFamilies
	/// <summary>
	/// Families keyed by name. The family named "INCORRECT" is kept separately as the fallback for
	/// GetFamily.
	/// </summary>
	public class UnitFamilies
	{
        #region Fields
        private string mName = "";
        private object mParent;
        private UnitFamily mDefaultFamily = null;
        private Dictionary<string, UnitFamily> mChildren = new Dictionary<string, UnitFamily>();
        #endregion

        #region Properties
        public string Name { get { return mName; } set { mName = value; } }
        public object Parent { get { return mParent; } }

        public UnitFamily DefaultFamily { get { return mDefaultFamily; } }

        public Dictionary<string, UnitFamily> Children { get { return mChildren; } }
        #endregion

        #region Ctor
        public UnitFamilies()
        {
            mParent = null;
        }

        public UnitFamilies(object Parent)
        {
            mParent = Parent;
        }
        #endregion

        #region XmlMethods

        private XmlDocument mConfigDoc = new XmlDocument();
        /// <summary>
        /// The dictionary is cleared, and the first family read for each name is kept. A family
        /// without a Name attribute is named "UnitFamily" from its type, so several nameless
        /// families collapse into the first one.
        /// </summary>
        public void ReadXml(XmlNode PNode)
        {
            mChildren.Clear();
            foreach (XmlNode xnChild in PNode.ChildNodes)
            {
                switch (xnChild.Name)
                {
                    case "Unit_Family":
                        UnitFamily Family = new UnitFamily(this);

                        Family.ReadXml(xnChild);
                        if (Exist(Family.Name) == false)
                        {
                            mChildren.Add(Family.Name, Family);
                            if (Family.Name == "INCORRECT")
                            {
                                mDefaultFamily = Family;
                            }
                        }
                        break;
                }
            }
        }
        #endregion

        public void Clear()
        {
            mChildren.Clear();
        }

        /// <summary>
        /// The indexer throws for a missing key, and for a null key. Both exceptions are caught, so
        /// the result is false in either case.
        /// </summary>
        public bool Exist(string Key)
        {
            bool Erg = false;
            try
            {
                UnitFamily e = mChildren[Key];
                Erg = true;
            }
            catch (Exception e)
            {
                string M = e.Message;
            }
            return Erg;
        }

        /// <summary>
        /// Linear search by Name. With no match the result is DefaultFamily, which is null if no
        /// "INCORRECT" family has been read.
        /// </summary>
        public UnitFamily GetFamily(string Name)
        {
            UnitFamily Erg = new UnitFamily(this);
            Erg = mDefaultFamily;

            foreach (UnitFamily UF in mChildren.Values)
            {
                if (UF.Name == Name)
                {
                    Erg = UF;
                    break;
                }
            }
            return Erg;
        }
    }
    #endregion


    #region UnitFamiliesList
    /// <summary>
    /// Entries keyed by family name, each carrying the Members string used to assign a unit string
    /// to a family.
    /// </summary>
    public class UnitFamiliesList
	{
		#region Fields
		private Dictionary<string, UnitFamiliesEntry> mChildren = new Dictionary<string, UnitFamiliesEntry>();
		private object mParent;
		#endregion

		#region Properties

		public string Name 
		{ 
			get { return "UnitFamiliesList"; } 
		}
		public object Parent { get { return mParent; } }
		public Dictionary<string, UnitFamiliesEntry> Children { set { mChildren = value; } get { return mChildren; } }
		#endregion

		#region Ctor
		public UnitFamiliesList()
		{
			mParent = null;
		}

		public UnitFamiliesList(object Parent)
		{
			mParent = Parent;
		} 
		#endregion


		public bool Exist(string Key)
		{
			bool Erg = false;
			try
			{
				UnitFamiliesEntry e = mChildren[Key];

				Erg = true;
			}
			catch(Exception e)
			{
				string M = e.Message;
			}
			return Erg;
		}

		public void Clear()
		{
			mChildren.Clear();
		}
		/// <summary>
		/// Returns the name of the first entry whose Members contains Unit. Otherwise it returns
		/// "INCORRECT", the same name UnitFamilies uses for its default, so passing this result to
		/// GetFamily falls back to DefaultFamily.
		/// </summary>
		public string GetFamilySeries(string Unit)
		{
			string Erg = "INCORRECT";

			foreach(UnitFamiliesEntry ufe in mChildren.Values)
			{
				if(ufe.IsThisFamily(Unit))
				{
					Erg = ufe.Name;
					break;
				}
			}
			return Erg;
		}

		private XmlNode _XmlData = null;
		public XmlNode XmlData {get {return _XmlData;}}

		#region XmlMethods
		private XmlDocument mConfigDoc = new XmlDocument();
		/// <summary>
		/// The raw node is kept in XmlData. Each entry gets this list's Parent, the configuration,
		/// as ForBear. An entry whose name already exists is dropped.
		/// </summary>
		public void ReadXml(XmlNode PNode)
		{
			mChildren.Clear();
			_XmlData = PNode;
			foreach(XmlNode xnChild in PNode.ChildNodes)
			{
				switch(xnChild.Name)
				{
					case "Unit_Families_Entry":
						UnitFamiliesEntry Entry = new UnitFamiliesEntry(this, Parent);

						Entry.ReadXml(xnChild);
						if(this.Exist(Entry.Name) == false)
						{
							mChildren.Add(Entry.Name, Entry);
						}
						break;
				}
			}
		} 
		#endregion
	}
	#endregion


	#region UnitFamiliesEntry
	public class UnitFamiliesEntry
	{
		#region Fields

		private int mValue = 0;
		private string mName = "";
		private string mMembers = "";
		
		private UnitFamiliesList mParent;
		private object mForBear;
		#endregion

		#region Properties
		public string Name 
		{ 
			get { return mName; }
		}
		public int Value { get { return mValue; } }
		public string Members { get { return mMembers; } }

		public UnitFamiliesList Parent { get { return mParent; } }
		public object ForBear { get { return mForBear; } }
		#endregion

		#region Ctor
		public UnitFamiliesEntry(UnitFamiliesList Parent, object ForBear)
		{
			mParent = Parent;
			mForBear = ForBear;
		} 
		#endregion

		/// <summary>
		/// This is a plain substring test: with Members "AB123,AB456", "AB456" and also "B45"
		/// return true. Null or empty input returns false.
		/// </summary>
		public bool IsThisFamily(string Data)
		{
			if(Data == null)
			{
				return false;
			}
			else
			{
				if(Data.Length > 0)
				{
					return mMembers.Contains(Data);
				}
				else
				{
					return false;
				}
			}
		}

		#region XmlMethods
		/// <summary>
		/// Value uses Int32.Parse, so non-integer text throws. Missing attributes keep their
		/// defaults: empty Name and Members, Value 0.
		/// </summary>
		public void ReadXml(XmlNode PNode)
		{
			foreach(XmlAttribute Attr in PNode.Attributes)
			{
				switch(Attr.Name)
				{
					case "Name":
						mName = Attr.Value;
						break;
					case "Value":
						mValue = Int32.Parse(Attr.Value);
						break;
					case "Members":
						mMembers = Attr.Value;
						break;
				}
			}
		} 
		#endregion
	}
	#endregion


	#region UnitData
	/// <summary>
	/// Unit, firmware and assembly option of a device. The defaults are "Standard", "" and "" until
	/// Init accepts input.
	/// </summary>
	public class UnitData:IUnitData
	{
		public virtual eUnitDataType DataType { get { return eUnitDataType.UnitData; } }
		public string Unit { get { return _Unit; } }
		public string Firmware { get { return _Firmware; } }
		public string AssemblyOption { get { return _AssemblyOption; } }

		private string _Unit           = "Standard";
		private string _Firmware       = "";
		private string _AssemblyOption = "";

		public UnitData()
		{
		}
		public UnitData(string Unit, string Firmware, string AssemblyOption)
		{
			Init(Unit, Firmware, AssemblyOption);
		}
		public UnitData(IUnitData UnitData)
		{
			if(UnitData == null)
			{
			}
			else
				Init(UnitData.Unit, UnitData.Firmware, UnitData.AssemblyOption);
		}

		/// <summary>
		/// An empty Unit, or an empty Firmware, leaves all three fields at their defaults. Units
		/// longer than five characters are cut to five ("ABCDEFG" gives "ABCDE") unless they equal
		/// "STANDARD" in any case. A leading "+" is removed from the assembly option ("+X1" gives
		/// "X1"), and a null option becomes "".
		/// </summary>
		private void Init(string Unit, string Firmware, string AssemblyOption)
		{
			if(string.IsNullOrEmpty(Unit))
			{
			}
			else
			{
				if(string.IsNullOrEmpty(Firmware))
				{
					return;
				}
				if(string.IsNullOrEmpty(AssemblyOption))
				{
					AssemblyOption = "";
				}

				if(Unit.Length > 5)
				{
					if(Unit.ToUpper().Equals("STANDARD"))
					{
						_Unit = Unit;
					}
					else
					{
						_Unit = Unit.Substring(0,5);
					}
				}
				else
				{
					_Unit = Unit;
				}
				_Firmware = Firmware;

				if(AssemblyOption.StartsWith("+"))
				{
					_AssemblyOption = AssemblyOption.Substring(1);
				}
				else
				{
					_AssemblyOption = AssemblyOption;
				}
			}
		}
	}
	#endregion

	#region CustomerData
	/// <summary>
	/// Unit data plus a two-digit customer Id and a default text.
	/// </summary>
	public class CustomerData:UnitData, ICustomerData
	{
		public override eUnitDataType DataType { get { return eUnitDataType.CustomerData; } }
		public string Id { get { return _Id; } }
		public string DefaultText { get { return _DefaultText; } }

		private string _Id          = "00";
		private string _DefaultText = "";

		public CustomerData()
		{
		}
		/// <summary>
		/// The base constructor runs first. With a null BaseData, Id stays "00" and DefaultText
		/// stays "".
		/// </summary>
		public CustomerData(string Id, string DefaultText, IUnitData BaseData):base(BaseData)
		{
			if(BaseData == null)
			{
			}
			else
				Init(Id, DefaultText);
		}
		public CustomerData(ICustomerData CustomerData):base(CustomerData as IUnitData)
		{
			if(CustomerData == null)
			{
			}
			else
				Init(CustomerData.Id , CustomerData.DefaultText);
		}
		/// <summary>
		/// Id is parsed as uint, and values above 99 or unparseable text become 0. The result is
		/// zero-padded to two digits: "7" gives "07", "150" gives "00", "abc" gives "00". A null
		/// DefaultText becomes "".
		/// </summary>
		private void Init(string Id, string DefaultText)
		{
			if(string.IsNullOrEmpty(Id))
			{
				_Id = "00";
			}
			if(string.IsNullOrEmpty(DefaultText))
			{
				DefaultText = "";
			}

			uint IId = 0;
			if(uint.TryParse(Id, out IId))
			{
				if(IId > 99)
				{
					IId = 0;
				}
			}
			_Id = IId.ToString();
			if(_Id.Length == 1)
			{
				_Id = "0" + _Id;
			}



			_DefaultText = DefaultText;
		}
	}
	#endregion
}
