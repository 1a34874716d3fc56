/*
 * Holds the families of one description in a SortedDictionary keyed by upper-case name and ordered
 * by the nested FamilyComparer. Load reads Family elements and keeps those with at least one
 * firmware file, and GetXml writes them back under a FileList element. CheckingData prunes empty
 * families, and CheckDifference compares against another list and sets flags on this tree.
 * SetXmlHelperClass must run before Load or GetXml, since Load hands the helper on and GetXml
 * builds nodes with it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace melleria.Update
{
	public class Os100MonitorInformationFileList
	{
		#region Public Membervars
		public virtual SortedDictionary<string, Os100MonitorInformationFamily> Families
		{
			get
			{
				return _Families;
			}
		}

		/// <summary>
		/// Matching uses FamilyComparer, so only the first five characters count: AB123X finds the
		/// key AB123.
		/// </summary>
		public virtual bool Exist(String FamilyName)
		{
			if (string.IsNullOrEmpty(FamilyName))
			{
				return false;
			}
			return _Families.ContainsKey(FamilyName);
		}

		public Os100MonitorInformation Parent
		{
			get
			{
				return _Parent;
			}
		}
		/// <summary>
		/// Re-reads usage and directory from Parent, e.g. after Parent has loaded.
		/// </summary>
		public void UpdateParent(Os100MonitorInformation Parent)
		{
			_Parent = Parent;
			_VerwendungsType = _Parent.VerwendungsType;
			_ParentDirectory = _Parent.DirectoryInfo;
		}

		public DirectoryInfo ParentDirectory
		{
			get
			{
				return _ParentDirectory;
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
			foreach (Os100MonitorInformationFamily family in _Families.Values)
			{
				family.ResetDifference();
			}
		}

		public void SetAllToDifferent()
		{
			_IsDifferent = true;
			foreach (Os100MonitorInformationFamily family in _Families.Values)
			{
				family.SetAllToDifferent();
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
		private SortedDictionary<string, Os100MonitorInformationFamily> _Families = new SortedDictionary<string, Os100MonitorInformationFamily>(new FamilyComparer());
		private Os100MonitorInformation _Parent = null;
		private DirectoryInfo _ParentDirectory = null;
		private Os100MonitorInformation.eVerwendungsType _VerwendungsType = Os100MonitorInformation.eVerwendungsType.IsUnknown;
		private bool _IsDifferent = false;
		private object _Tag = null;
		private XmlHelperClass _xmlHelper = null;
		#endregion


		public Os100MonitorInformationFileList(Os100MonitorInformation Parent)
		{
			_Parent = Parent;
			_VerwendungsType = _Parent.VerwendungsType;
			_ParentDirectory = _Parent.DirectoryInfo;
		}

		#region Public Members
		public void Clear()
		{
			_Families.Clear();
			_VerwendungsType = Os100MonitorInformation.eVerwendungsType.IsUnknown;
			_IsDifferent = false;
		}

		/// <summary>
		/// A family is dropped if it has no firmwares, or has none left after its own pruning. Keys
		/// are copied first so that removal does not disturb enumeration.
		/// </summary>
		public void CheckingData()
		{
			int cnt = _Families.Keys.Count;
			string[] names = new string[cnt];
			_Families.Keys.CopyTo(names, 0);
			for (int i = 0; i < cnt; i++)
			{
				string name = names[i];
				Os100MonitorInformationFamily family = _Families[name];
				if (family.Firmwares.Count == 0)
				{
					_Families.Remove(name);
					continue;
				}
				family.CheckingData();
				if (family.Firmwares.Count == 0)
				{
					_Families.Remove(name);
					continue;
				}
			}
		}

		/// <summary>
		/// Only children named Family, in any case, are read. A family named STANDARD is left out,
		/// and so is one without firmware. Returns true for any non-null Root, even if nothing was
		/// kept.
		/// </summary>
		public bool Load(XmlNode Root, Os100MonitorInformation.eVerwendungsType Verwendung, Os100MonitorInformation Parent)
		{
			if (Root == null)
			{
				return false;
			}
			_VerwendungsType = Verwendung;
			_Parent = Parent;
			_ParentDirectory = _Parent.DirectoryInfo;

			#region Families
			foreach (XmlNode xmlfamily in Root.ChildNodes)
			{
				if (xmlfamily.Name.ToUpperInvariant().Equals("FAMILY"))
				{
					Os100MonitorInformationFamily family = new Os100MonitorInformationFamily();
					if (family.Load(xmlfamily, this, ref _xmlHelper))
					{
						string key = family.Name.ToUpper();
						if (!key.Equals("STANDARD"))
						{
							if (family.Firmwares.Count > 0)
							{
								// A second family of the same name is skipped; the comparer also
								// treats invalid names as equal, so a second invalid family name
								// is skipped as well.
								if (!_Families.ContainsKey(key)) _Families.Add(key, family);
							}
						}
					}
				}
			}
			#endregion
			return true;
		}

		public virtual XmlNode GetXml()
		{
			XmlNode xmlFileList = this._xmlHelper.ErzeugeXmlNode("FileList");
			if (xmlFileList == null)
			{
				return null;
			}
			#region subs
			foreach (Os100MonitorInformationFamily item in _Families.Values)
			{
				XmlNode xmlFamily = item.GetXml();
				xmlFileList.AppendChild(xmlFamily);
			}
			#endregion subs
			return xmlFileList;
		}

		/// <summary>
		/// A null Source or an empty list here marks the list as different. A family missing from
		/// Source has every firmware flagged; a matched family compares its own firmwares, and any
		/// flag set there marks the list.
		/// </summary>
		public void CheckDifference(Os100MonitorInformationFileList Source)
		{
			if (Source == null)
			{
				_IsDifferent = true;
				return;
			}

			if (_Families.Count == 0)
			{
				_IsDifferent = true;
				return;
			}

			foreach (Os100MonitorInformationFamily family in _Families.Values)
			{
				string familyName = family.Name.ToUpper();
				if (!Source.Exist(familyName))
				{
					family.SetAllToDifferent();
					_IsDifferent = true;
					continue;
				}

				// The indexer goes through the comparer, so it finds the same entry that Exist
				// matched.
				Os100MonitorInformationFamily sourcefamily = Source.Families[familyName];
				family.CheckDifference(sourcefamily);
				if (family.IsDifferent)
				{
					_IsDifferent = true;
				}
				
			}
		}
		
		public void SetXmlHelperClass(ref XmlHelperClass xmlHelper)
		{
			_xmlHelper = xmlHelper;
		}
		#endregion



		#region protected internal classes

		/// <summary>
		/// Invalid family names compare equal to each other and sort before valid ones. Valid names
		/// compare on their first five characters, upper-cased; e.g. AB123 vs CD456 is negative.
		/// </summary>
		protected internal class FamilyComparer : IComparer<string>
		{
			private Os100MonitorInformation.NamesTester _NamesTester = new Os100MonitorInformation.NamesTester();

			#region constructors / destructors
			public FamilyComparer()
			{
			}
			#endregion

			#region IComparer<string> Members
			public int Compare(string x, string y)
			{
				bool xIsCorrect = _NamesTester.IsFirmwareFamily(x);
				bool yIsCorrect = _NamesTester.IsFirmwareFamily(y);
				if (!xIsCorrect && !yIsCorrect)
				{
					return 0;
				}

				if (!xIsCorrect)
				{
					return -1;
				}
				if (!yIsCorrect)
				{
					return 1;
				}
				#region compare
				if (x.Length > 5)
				{
					x = x.Substring(0, 5);
				}
				if (y.Length > 5)
				{
					y = y.Substring(0, 5);
				}
				return x.ToUpper().CompareTo(y.ToUpper());
				#endregion compare
			}
			#endregion
		}
		#endregion


	}
}
