/*
 * Loads a unit-families XML file and links it to the serial configurations. Construction creates a
 * family list and a SerialConfigsDataList. ReadConfigFile loads Path plus FileName if that file
 * exists and walks the Os32 root, giving the Unit_Families_List and SerialConfigs nodes to those
 * lists. Afterwards each serial configuration receives the Members string of the family with the
 * same name. Family entries hold a Members string that GetFamilySeries searches by substring.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml;

namespace melleria.Devices.Serial
{
    #region " UnitFamiliesConfigurationData "
    public class UnitFamiliesConfigurationData
    {
        private string mDefaultFileName = "Os32_Config_UnitFamilies.xml";

        private string mName;
        private object mParent;
        private UnitFamiliesDataList mUnitFamiliesList;
        private SerialConfigsDataList _SerialConfigs;
        private string mFileName;
        private string mPath;

        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }

        public object Parent
        {
            get { return mParent; }
            set { mParent = value; }
        }

        public UnitFamiliesDataList UnitFamiliesList
        {
            get { return mUnitFamiliesList; }
        }

        public melleria.Devices.Serial.SerialConfigsDataList SerialConfigsDataList
        {
            get { return _SerialConfigs; }
        }

        public string FileName
        {
            get { return mFileName; }
            set { mFileName = value; }
        }

        public string Path
        {
            get { return mPath; }
            set { mPath = value; }
        }

        public string DefaultFileName
        {
            get { return mDefaultFileName; }
        }

        public UnitFamiliesConfigurationData()
        {
            this.Init();
        }

        public UnitFamiliesConfigurationData(Object Parent)
        {
            this.Init();
            this.mParent = Parent;
        }

        /// <summary>
        /// The lists get this object as parent, not the constructor's Parent argument, which is
        /// stored only after Init returns.
        /// </summary>
        private void Init()
        {
            this.mName = "UnitFamiliesConfigurationData";
            this.mParent = null;

            this.mFileName = this.mDefaultFileName;
            this.mPath = "";

            this.mUnitFamiliesList = new UnitFamiliesDataList(this);

            this._SerialConfigs = new SerialConfigsDataList(this);
        }

        /// <summary>
        /// Path "C:\Cfg" gives "C:\Cfg\Os32_Config_UnitFamilies.xml"; with Path left empty the
        /// string starts with a backslash. A missing file is ignored and the lists keep their
        /// constructor content.
        /// </summary>
        public void ReadConfigFile()
        {
            String _FullFilePath = this.mPath + "\\" + this.mFileName;
            FileInfo _File = new FileInfo(_FullFilePath);

            if (_File.Exists)
            {
                this.LoadUnitFamiliesConfigFile(_FullFilePath);
            }
        }

        /// <summary>
        /// XmlDocument.Load throws on unreadable or malformed XML, and nothing here catches it.
        /// Only a top-level element named Os32 is parsed.
        /// </summary>
        private void LoadUnitFamiliesConfigFile(string filename)
        {
            //open XMLDocument for loading
            XmlDocument _XmlDataDoc = new XmlDocument();

            _XmlDataDoc.Load(filename);

            if (_XmlDataDoc.HasChildNodes)
            {
                foreach (XmlNode _XmlNodeData in _XmlDataDoc.ChildNodes)
                {
                    switch (_XmlNodeData.Name)
                    {
                        case "Os32":
                            this.ParseOs32(_XmlNodeData);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Parses corresponding config file in XML format
        /// </summary>
        /// <param name="PNode">XmlNode for Os32</param>
        private void ParseOs32(XmlNode PNode)
        {
            // The bool results of both ReadXml calls are ignored.
            foreach (XmlNode _XmlNodeData in PNode.ChildNodes)
            {
                switch (_XmlNodeData.Name)
                {
                    case "Unit_Families_List":
                        mUnitFamiliesList.ReadXml(_XmlNodeData);
                        break;
					case "SerialConfigs":
						_SerialConfigs.ReadXml(_XmlNodeData);
						break;
				}
			}

			// Runs after both sections are read. Families are matched by exact name; a
			// configuration with no family gets empty Members, which also drops it from its
			// ToolTipText.
			foreach (SerialConfigData _Config in _SerialConfigs.SerialConfigs.Values)
			{
				if (mUnitFamiliesList.Children.ContainsKey(_Config.Name))
				{
					UnitFamiliesEntryData _UnitFamilyEntry = mUnitFamiliesList.Children[_Config.Name];
					_Config.Members = _UnitFamilyEntry.Members;
				}
				else
				{
					_Config.Members = "";
				}
			}
		}

    }
    #endregion " UnitFamiliesConfigurationData "


    #region " UnitFamiliesDataList "
    /// <summary>
    /// Before ReadXml it holds one placeholder entry named INCORRECT with empty Members, which
    /// IsThisFamily never matches.
    /// </summary>
    public class UnitFamiliesDataList
    {
        public string Name
        {
            get { return "serialUnitFamiliesList"; }
        }
        private object mParent;

        private Dictionary<string, UnitFamiliesEntryData> mChildren = new Dictionary<string, UnitFamiliesEntryData>();
        public Dictionary<string, UnitFamiliesEntryData> Children
        {
            get { return mChildren; }
            set { mChildren = value; }
        }

        public object Parent
        {
            get { return mParent; }
        }

        public UnitFamiliesDataList()
        {
            this.Init(null);
        }

        public UnitFamiliesDataList(Object Parent)
        {
            this.Init(Parent);
        }

        private void Init(Object Parent)
        {
			this.mParent = Parent;

			UnitFamiliesEntryData _UnitFamilyEntry = new UnitFamiliesEntryData(this, mParent);
            if (!this.mChildren.ContainsKey(_UnitFamilyEntry.Name))
            {
                this.mChildren.Add(_UnitFamilyEntry.Name, _UnitFamilyEntry);
            }
        }

        public bool Exist(string Key)
        {
            if (string.IsNullOrEmpty(Key))
            {
                return false;
            }
            return this.mChildren.ContainsKey(Key);
        }

        public void Clear()
        {
            this.mChildren.Clear();
        }

        /// <summary>
        /// Returns the name of the first entry in dictionary enumeration order whose Members
        /// contains Unit, else "INCORRECT". It is a plain substring test: Unit "12" matches Members
        /// "A12,B3" and also "112".
        /// </summary>
        public string GetFamilySeries(string Unit)
        {
            string _Family = "INCORRECT";

            foreach (UnitFamiliesEntryData _UnitFamilyEntry in this.mChildren.Values)
            {
                if (_UnitFamilyEntry.IsThisFamily(Unit))
                {
                    _Family = _UnitFamilyEntry.Name;
                    break;
                }
            }

            return _Family;
        }

        private XmlNode mXmlData;
        public XmlNode XmlData
        {
            get { return mXmlData; }
        }

        /// <summary>
        /// Clears everything, the placeholder too, so a node with no Unit_Families_Entry children
        /// leaves the list empty. The first entry with a given name wins; an entry with no Name
        /// attribute is keyed INCORRECT.
        /// </summary>
        public void ReadXml(XmlNode PNode)
        {
            this.mChildren.Clear();

            this.mXmlData = PNode;

            foreach (XmlNode _XmlNodeData in PNode.ChildNodes)
            {
                switch (_XmlNodeData.Name)
                {
                    case "Unit_Families_Entry":
                        UnitFamiliesEntryData _UnitFamilyEntry = new UnitFamiliesEntryData(this, this.mParent);
                        _UnitFamilyEntry.ReadXml(_XmlNodeData);
                        if (!this.Exist(_UnitFamilyEntry.Name))
                        {
                            this.mChildren.Add(_UnitFamilyEntry.Name, _UnitFamilyEntry);
                        }
                        break;
                }
            }
        }
    }
    #endregion " KnownUnitFamiliesDataList "


    #region " UnitFamiliesDataEntry "
    /// <summary>
    /// ForBear holds the object the owning list received as its parent.
    /// </summary>
    public class UnitFamiliesEntryData
    {
        private string mName = "INCORRECT";
        private int mValue;
        private string mMembers = "";
        private UnitFamiliesDataList mParent;

        private object mForBear;

        public string Name
        {
            get { return this.mName; }
        }

        public int Value
        {
            get { return this.mValue; }
        }

        public string Members
        {
            get { return this.mMembers; }
        }

        public UnitFamiliesDataList Parent
        {
            get { return this.mParent; }
        }

        public object ForBear
        {
            get { return mForBear; }
        }

        public UnitFamiliesEntryData(UnitFamiliesDataList Parent, Object ForBear)
        {
            mParent = Parent;
            mForBear = ForBear;
        }

        /// <summary>
        /// Null or empty Data never matches; otherwise this is an ordinal substring test on
        /// Members.
        /// </summary>
        public bool IsThisFamily(string Data)
        {
            if (Data == null)
            {
                return false;
            }
            return (Data.Length > 0) && (this.mMembers.Contains(Data));
        }

        /// <summary>
        /// int.Parse throws on a non-numeric or out-of-range Value, and the exception propagates
        /// through the list and file loaders. Missing attributes leave earlier values.
        /// </summary>
        public void ReadXml(XmlNode PNode)
        {
            foreach (XmlAttribute _Attribute in PNode.Attributes)
            {
                switch (_Attribute.Name)
                {
                    case "Name":
                        mName = _Attribute.Value;
                        break;
                    case "Value":
                        mValue = int.Parse(_Attribute.Value);
                        break;
                    case "Members":
                        mMembers = _Attribute.Value;
                        break;
                }
            }
        }
    }
    #endregion " KnownUnitFamiliesDataEntry "
}
