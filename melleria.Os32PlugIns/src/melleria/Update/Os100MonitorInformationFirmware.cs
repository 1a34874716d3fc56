/*
 * Describes one firmware entry of a family: its name, the monitor file it points to, and an
 * OsMonitorType string read from and written to XML attributes. Load checks the name and file name
 * against the NamesTester rules and against the family, then resolves the file in the family's
 * directory. GetXml writes the three attributes back, and family and list comparisons set
 * IsDifferent.
 */
using System;
using System.Linq;
using System.Xml;
using System.IO;

namespace melleria.Update
{
	public class Os100MonitorInformationFirmware
	{
		#region Public Membervars
		public string Name
		{
			get
			{
				return _Name;
			}
		}
		public string FileName
		{
			get
			{
				return _FileName;
			}
		}
		public string OsMonitorType
		{
			get
			{
				return _OsMonitorType;
			}
		}
		public FileInfo FileInfo
		{
			get
			{
				return _FileInfo;
			}
		}
		public DirectoryInfo DirectoryInfo
		{
			get
			{
				return _DirectoryInfo;
			}
		}
		public Os100MonitorInformationFamily Parent
		{
			get
			{
				return _Parent;
			}
			set
			{
				_Parent = value;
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
			set
			{
				_IsDifferent = value;
			}
		}
		public void ResetDifference()
		{
			_IsDifferent = false;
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

		public XmlHelperClass XmlHelper
		{
			get
			{
				return _xmlHelper;
			}
		}
		public void SetXmlHelper(ref XmlHelperClass HelperClass)
		{
			_xmlHelper = HelperClass;
		}
		#endregion

		#region private membervars
		private string _Name = "";
		private string _FileName = "";
		private string _OsMonitorType = "";
		private FileInfo _FileInfo = null;
		private DirectoryInfo _DirectoryInfo = null;
		private Os100MonitorInformationFamily _Parent = null;
		private Os100MonitorInformation.eVerwendungsType _VerwendungsType = Os100MonitorInformation.eVerwendungsType.IsUnknown;
		private bool _IsDifferent = false;
		private object _Tag = null;
		private XmlHelperClass _xmlHelper = null;
		#endregion

		public Os100MonitorInformationFirmware()
		{
		}
		/// <summary>
		/// Takes the name, file name and type from Source and resolves the file under Parent's
		/// directory. Usage, helper and difference flag stay at their defaults.
		/// </summary>
		public Os100MonitorInformationFirmware(Os100MonitorInformationFamily Parent, Os100MonitorInformationFirmware Source)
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
			_Name = Source.Name;
			_FileName = Source.FileName;
			_OsMonitorType = Source.OsMonitorType;
			_DirectoryInfo = new DirectoryInfo(_Parent.DirectoryInfo.FullName);
			_FileInfo = new FileInfo(_DirectoryInfo.FullName + "\\" + _FileName);
		}

		#region Public Member
		/// <summary>
		/// Attributes are read case-insensitively, and missing ones come back empty. The file name
		/// must follow the OsMonitorFile pattern, with parts equal to the family name and this
		/// name, ignoring case. For family AB123 and name AB12345C that needs a file like
		/// OsMonitorFile_AB123_AB12345C.bin. Name and type are stored before the file-name checks,
		/// so a false result can leave them set.
		/// </summary>
		public bool Load(XmlNode Root, Os100MonitorInformationFamily Parent, ref XmlHelperClass xmlHelper)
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
			_xmlHelper = xmlHelper;
			_DirectoryInfo = _Parent.DirectoryInfo;
			string strname = "";
			string strFileName = "";
			string strOsMonitorType = "";
			strname = _xmlHelper.GetAttributeValue(Root, "Name");
			strFileName = _xmlHelper.GetAttributeValue(Root, "FileName");
			strOsMonitorType = _xmlHelper.GetAttributeValue(Root, "OsMonitorType");
			Os100MonitorInformation.NamesTester tests = new Os100MonitorInformation.NamesTester();
			if (!tests.IsCorrectFirmwareName(strname))
			{
				return false;
			}
			_Name = strname;
			_OsMonitorType = strOsMonitorType;

			string StrTestFilename1 = "";
			string StrTestFilename2 = "";
			if (!tests.IsCorrectFileName(strFileName, out StrTestFilename1, out StrTestFilename2))
			{
				return false;
			}
			if (!_Parent.Name.ToUpper().Equals(StrTestFilename1.ToUpper()))
			{
				return false;
			}
			if (!_Name.ToUpper().Equals(StrTestFilename2.ToUpper()))
			{
				return false;
			}
			_FileName = strFileName;
			// The path uses a backslash separator. The family checks whether the file exists; this
			// method does not.
			_FileInfo = new FileInfo(_DirectoryInfo.FullName + "\\" + _FileName);
			return true;
		}
		/// <summary>
		/// Empty fields are written as empty attributes.
		/// </summary>
		public virtual XmlNode GetXml()
		{
			XmlNode xmlFirmware = this._xmlHelper.ErzeugeXmlNode("Firmware");
			if (xmlFirmware == null)
			{
				return null;
			}
			#region Attribute
			xmlFirmware.Attributes.Append(_xmlHelper.ErzeugeXmlAttribute("Name", _Name));
			xmlFirmware.Attributes.Append(_xmlHelper.ErzeugeXmlAttribute("FileName", _FileName));
			xmlFirmware.Attributes.Append(_xmlHelper.ErzeugeXmlAttribute("OsMonitorType", _OsMonitorType));
			#endregion Attribute

			return xmlFirmware;
		}
		#endregion
	}
}
