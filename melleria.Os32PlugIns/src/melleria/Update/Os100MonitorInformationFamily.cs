/*
 * Keeps one firmware family: its name, the directory named after it below the description's
 * folder, and its firmware entries keyed by upper-case name. The entries sit in a SortedDictionary
 * ordered by the nested FirmwareComparer, which also decides which keys count as equal. Load
 * builds entries from child elements and keeps only those whose file exists. GetXml writes them
 * back, CheckingData drops entries whose file is gone, and CheckDifference flags entries that
 * another family lacks. The shared XmlHelperClass goes to every firmware as it is added or loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml;

namespace melleria.Update
{
	public class Os100MonitorInformationFamily
	{
		#region Public Membervars
		public string Name
		{
			get
			{
				return _Name;
			}
			set
			{
				_Name = value;
			}
		}
		public DirectoryInfo DirectoryInfo
		{
			get
			{
				return _DirectoryInfo;
			}
		}

		public XmlHelperClass XmlHelper
		{
			get
			{
				return _xmlHelper;
			}
		}
		/// <summary>
		/// Also pushes the helper to firmwares already present, so all nodes they create come from
		/// the same document.
		/// </summary>
		public void SetXmlHelper(ref XmlHelperClass HelperClass)
		{
			_xmlHelper = HelperClass;
			foreach (Os100MonitorInformationFirmware firmware in _Firmwares.Values)
			{
				firmware.SetXmlHelper(ref _xmlHelper);
			}
		}

		public virtual SortedDictionary<string, Os100MonitorInformationFirmware> Firmwares
		{
			get
			{
				return _Firmwares;
			}
		}

		/// <summary>
		/// Lookup goes through FirmwareComparer, so two names that agree in their first eight
		/// characters, or two invalid names, count as the same key.
		/// </summary>
		public virtual bool Exist(string FirmwareName)
		{
			if (string.IsNullOrEmpty(FirmwareName))
			{
				return false;
			}
			return _Firmwares.ContainsKey(FirmwareName.ToUpper());
		}

		/// <summary>
		/// Returns false for null or for a name the dictionary already treats as present. Otherwise
		/// it links the firmware to this family and gives it the shared helper.
		/// </summary>
		public bool Add(Os100MonitorInformationFirmware newFirmware)
		{
			if (newFirmware == null)
			{
				return false;
			}
			string key = newFirmware.Name.ToUpper();
			if (Exist(key))
			{
				return false;
			}
			newFirmware.Parent = this;
			newFirmware.SetXmlHelper(ref _xmlHelper);
			_Firmwares.Add(key, newFirmware);
			return true;
		}
		public Os100MonitorInformationFileList Parent
		{
			get
			{
				return _Parent;
			}
		}
		public Os100MonitorInformation.eVerwendungsType VerwendungsType
		{
			get
			{
				return _VerwendungsType;
			}
		}
		public bool IsDifferent
		{
			get
			{
				return _IsDifferent;
			}
		}

		public void ResetDifference()
		{
			_IsDifferent = false;
			foreach (Os100MonitorInformationFirmware firmware in _Firmwares.Values)
			{
				firmware.ResetDifference();
			}
		}

		public void SetAllToDifferent()
		{
			_IsDifferent = true;
			foreach (Os100MonitorInformationFirmware firmware in _Firmwares.Values)
			{
				firmware.IsDifferent = true;
			}
		}
		public object Tag
		{
			get
			{
				return _Tag;
			}
			set
			{
				_Tag = value;
			}
		}
		#endregion

		#region private membervars
		private string _Name = "";
		private DirectoryInfo _DirectoryInfo = null;
		private XmlHelperClass _xmlHelper = null;
		private SortedDictionary<string, Os100MonitorInformationFirmware> _Firmwares = new SortedDictionary<string, Os100MonitorInformationFirmware>(new FirmwareComparer());
		private Os100MonitorInformationFileList _Parent = null;
		private Os100MonitorInformation.eVerwendungsType _VerwendungsType = Os100MonitorInformation.eVerwendungsType.IsUnknown;
		private bool _IsDifferent = false;
		private object _Tag = null;
		#endregion

		public Os100MonitorInformationFamily()
		{
		}
		public Os100MonitorInformationFamily(Os100MonitorInformationFileList Parent, Os100MonitorInformationFamily Source)
		{
			if (Parent == null)
			{
				return;
			}
			if (Source == null)
			{
				return;
			}
			_Parent = Parent;
			_VerwendungsType = Parent.VerwendungsType;
			_Name = Source.Name;
			// Copies name and directory and takes the parent and its usage; firmwares are not
			// taken over.
			_DirectoryInfo = new DirectoryInfo(Parent.ParentDirectory.FullName + "\\" + _Name);
		}
		#region Public Members

		/// <summary>
		/// Keys are copied into an array first, because removing from the dictionary while
		/// enumerating it would throw.
		/// </summary>
		public void CheckingData()
		{
			int cnt = _Firmwares.Keys.Count;
			string[] names = new string[cnt];
			_Firmwares.Keys.CopyTo(names, 0);
			for (int i = 0; i < cnt; i++)
			{
				string name = names[i];
				if (!_Firmwares[name].FileInfo.Exists)
				{
					_Firmwares.Remove(name);
				}
			}
		}

		/// <summary>
		/// The Name attribute is required, and the directory is the parent's directory plus that
		/// name. Every child node is tried as a firmware, whatever its element name; it is kept
		/// only when it loads, its file exists and its key is new. Returns true even when no
		/// firmware was kept, and the file list then treats the family as empty.
		/// </summary>
		public bool Load(XmlNode Root, Os100MonitorInformationFileList Parent, ref XmlHelperClass xmlHelper)
		{
			if (Root == null)
			{
				return false;
			}
			if (Parent == null)
			{
				return false;
			}
			if (xmlHelper == null)
			{
				return false;
			}
			_Parent = Parent;
			_VerwendungsType = _Parent.VerwendungsType;
			SetXmlHelper(ref xmlHelper);
			string sname = _xmlHelper.GetAttributeValue(Root, "Name");
			if (string.IsNullOrEmpty(sname))
			{
				return false;
			}
			_Name = sname;
			_DirectoryInfo = new DirectoryInfo(_Parent.ParentDirectory + "\\" + _Name);
			#region Firmware
			foreach (XmlNode xmlFirmware in Root.ChildNodes)
			{
				Os100MonitorInformationFirmware firmware = new Os100MonitorInformationFirmware();
				if (firmware.Load(xmlFirmware, this, ref _xmlHelper))
				{
					if (firmware.FileInfo.Exists)
					{
						string key = firmware.Name.ToUpper();
						if (!_Firmwares.ContainsKey(key))
						{
							_Firmwares.Add(key, firmware);
						}
					}
				}
			}
			#endregion

			return true;
		}

		/// <summary>
		/// Writes a Family element with its Name and one child per firmware, in comparer order.
		/// </summary>
		public virtual XmlNode GetXml()
		{
			XmlNode xmlFamily = _xmlHelper.ErzeugeXmlNode("Family");
			if (xmlFamily == null)
			{
				return null;
			}

			#region Attribute
			xmlFamily.Attributes.Append(_xmlHelper.ErzeugeXmlAttribute("Name", _Name));
			#endregion Attribute
			#region subs
			foreach (Os100MonitorInformationFirmware item in _Firmwares.Values)
			{
				XmlNode xmlFirmware = item.GetXml();
				xmlFamily.AppendChild(xmlFirmware);
			}
			#endregion subs
			return xmlFamily;
		}

		/// <summary>
		/// Does nothing when Source is null or has another name (compared case-insensitively). Only
		/// firmwares here that Source lacks are flagged; entries present only in Source leave no
		/// mark.
		/// </summary>
		public void CheckDifference(Os100MonitorInformationFamily Source)
		{
			if (Source == null)
			{
				return;
			}
			if (!Source.Name.ToUpper().Equals(_Name.ToUpper()))
			{
				return;
			}
			foreach (Os100MonitorInformationFirmware firmware in _Firmwares.Values)
			{
				string key = firmware.Name.ToUpper();
				if (!Source.Exist(key))
				{
					firmware.IsDifferent = true;
					_IsDifferent = true;
				}
			}
		}
		#endregion

		#region embedded comparer
		/// <summary>
		/// SortedDictionary uses only Compare. CompareTo works against the Name set in the
		/// constructor or the setter.
		/// </summary>
		public class FirmwareComparer : IComparable<string>, IComparer<string>
		{
			#region public membervars
			public string Name
			{
				get
				{
					return _Name;
				}
				set
				{
					// The assignment inside the condition records whether value is a valid
					// firmware name. An invalid value keeps the old name but marks the comparer as
					// not initialised.
					if(_IsCorrectInitialised = FirmwareChecker(value))
					{
						_Name = value;
					}
				}
			}

			#endregion

			#region private membervars
			private Os100MonitorInformation.NamesTester _NamesTester = new Os100MonitorInformation.NamesTester();
			private string _Name = "";
			private bool _IsCorrectInitialised = false;
			#endregion


			#region constructors / destructors
			public FirmwareComparer()
			{
			}

			public FirmwareComparer(string Name)
			{
				if (_IsCorrectInitialised = FirmwareChecker(Name))
				{
					_Name = Name;
				}
			}

			#endregion

			#region private Members
			public bool FirmwareChecker(string Firmware)
			{
				#region Sonderfirmware
				if (_NamesTester.IsSonderFirmware(Firmware))
				{
					return true;
				}
				#endregion Sonderfirmware
				#region standardfirmware
				if (!_NamesTester.IsStandardFirmware(Firmware))
				{
					return false;
				}
				#endregion standardfirmware
				#region everything worksfine
				return true;
				#endregion everything worksfine
			}
			#endregion


			#region IComparable<Firmware> Members

			/// <summary>
			/// An uninitialised self sorts first and an invalid other sorts after. A digit-only
			/// self sorts before any standard name, and two digit-only names compare as numbers.
			/// Two standard names compare case-insensitively.
			/// </summary>
			public int CompareTo(string other)
			{
				#region comparebyself is not correct
				if (!_IsCorrectInitialised)
				{
					return -1;
				}
				#endregion comparebyself is not correct

				#region other is not correct
				if (!FirmwareChecker(other))
				{
					return 1;
				}
				#endregion other is not correct

				#region self is sonderfirmware
				if (_NamesTester.IsSonderFirmware(_Name))
				{
					
					#region other is sonderfirmware
					if (_NamesTester.IsSonderFirmware(other))
					{
						int i1 = 0;
						// Eight digits fit in an int, so both parses succeed for names that passed
						// the checks.
						if (int.TryParse(_Name, out i1))
						{
							int i2 = 0;
							if (int.TryParse(other, out i2))
							{
								return i1.CompareTo(i2);
							}
							else
							{
								return 1;
							}
						}
						else
						{
							return -1;
						}
					}
					#endregion other is sonderfirmware
					#region other is standardfirmware
					else
					{
						return -1;
					}
					#endregion other is standardfirmware
				}
				#endregion self is sonderfirmware
				#region self is standardfirmware
				else
				{
					#region other is sonderfirmware
					if (_NamesTester.IsSonderFirmware(other))
					{
						return 1;
					}
					#endregion other is sonderfirmware
					#region other is standardfirmware
					else
					{
						return _Name.ToUpper().CompareTo(other.ToUpper());
					}
					#endregion other is standardfirmware
				}
				#endregion self is standardfirmware
			}
			#endregion

			#region IComparer<string> Members

			/// <summary>
			/// Invalid names come first and are all equal to each other, then digit-only names by
			/// value, then standard names by upper-cased text. Only the first eight characters
			/// count. Example: 12345678 vs AB12345C gives -1, and 00000012 vs 00000009 gives 1
			/// since 12 &gt; 9.
			/// </summary>
			public int Compare(string x, string y)
			{
				// 0 - Incorrect
				// 1 - Standard
				// 2 - Sonder
				int tx = _NamesTester.GetFirmwareType(x);
				int ty = _NamesTester.GetFirmwareType(y);

				if (tx == 0 && ty == 0)
				{
					return 0;
				}
				if (tx == 0)
				{
					return -1;
				}
				if (ty == 0)
				{
					return 1;
				}
				if (x.Length > 8)
				{
					x = x.Substring(0, 8);
				}
				if (y.Length > 8)
				{
					y = y.Substring(0, 8);
				}
				// compare type
				if (tx == 2)
				{
					if (ty == 1)
					{
						return -1;
					}
					int i1 = 0;
					int.TryParse(x, out i1);
					int i2 = 0;
					int.TryParse(y, out i2);
					if (i1 < i2)
					{
						return -1;
					}
					if (i1 == i2)
					{
						return 0;
					}
					return 1;
				}
				// now Standard and Sondertype
				if (ty == 2)
				{
					return 1;
				}
				return x.ToUpper().CompareTo(y.ToUpper());
			}
			#endregion
		}
		#endregion
	}
}
