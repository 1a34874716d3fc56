/*
 * Reads and writes one monitor description: an XML file whose root holds Monitoring, Monitor and
 * FileList elements, with families and their firmware entries below them. The object owns one
 * XmlHelperClass and hands it to its file list, which passes it on to families and firmwares, so
 * every node built for Save comes from the same XmlDocument. Load fills the tree, CheckDifference
 * marks entries that another description lacks, and Save rebuilds the document from the tree. The
 * nested NamesTester holds the naming rules that every level uses for families, firmwares and file
 * names.
 */
using System;
using System.IO;
using System.Xml;

namespace melleria.Update
{
	public class Os100MonitorInformation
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
		public eVerwendungsType VerwendungsType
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
			_FileList.ResetDifference();
		}
		public void SetAllToDifferent()
		{
			_IsDifferent = true;
			_FileList.SetAllToDifferent();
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
		public bool IsLoaded
		{
			get
			{
				return _IsLoaded;
			}
		}
		#endregion

		#region private membervars
		private string _Name = "";
		private FileInfo _FileInfo = null;
		private DirectoryInfo _DirectoryInfo = null;
		private eVerwendungsType _VerwendungsType = eVerwendungsType.IsUnknown;
		private bool _IsDifferent = false;
		private object _Tag = null;
		private bool _IsLoaded = false;
		#endregion

		#region Public Membervars
		/// <summary>
		/// Shared with the file list in the constructor. SetXmlHelperClass copies the reference, so
		/// the tree does not see a new helper assigned to this field later.
		/// </summary>
		public XmlHelperClass XmlHelper = new XmlHelperClass();
		#endregion

		#region Private membervars
		private Os100MonitorInformationFileList _FileList = null;
		#endregion

		public Os100MonitorInformation()
		{
			// The file list reads DirectoryInfo and VerwendungsType here, before any Load, so it
			// starts with a null directory and IsUnknown. Its own Load sets both again.
			_FileList = new Os100MonitorInformationFileList(this);
			_FileList.SetXmlHelperClass(ref XmlHelper);
		}

		#region Public Members
		/// <summary>
		/// Empties the families and resets the usage, but keeps the file and directory from the
		/// last Load, so Save still targets the same path.
		/// </summary>
		public void Clear()
		{
			_FileList.Clear();
			_VerwendungsType = eVerwendungsType.IsUnknown;
			_IsDifferent = false;
		}

		public void CheckingData()
		{
			_FileList.CheckingData();
		}

		/// <summary>
		/// File, directory and usage are stored before the existence and usage checks, so they
		/// reflect the last call even when it returns false. Element names below the root match
		/// case-insensitively and the first match wins; the root element's own name is not checked.
		/// Returns true only when the file list loaded.
		/// </summary>
		public bool Load(FileInfo SourceFile, eVerwendungsType Verwendung)
		{
			if (SourceFile == null)
			{
				return false;
			}
			_FileInfo = SourceFile;
			_DirectoryInfo = _FileInfo.Directory;
			_VerwendungsType = Verwendung;

			if (!SourceFile.Exists)
			{
				return false;
			}
			if (Verwendung == eVerwendungsType.IsUnknown)
			{
				return false;
			}
			#region Load Document
			if (!XmlHelper.LoadxmlDoc(_FileInfo))
			{
				return false;
			}
			#endregion

			#region eval document
			XmlNode xmlRoot = XmlHelper.xmlDoc.DocumentElement;
			#region Monitoring
			XmlNode xmlMonitoring = XmlHelper.GetNode(xmlRoot, "Monitoring");
			if (xmlMonitoring == null)
			{
				return false;
			}
			#endregion
			#region Monitor
			XmlNode xmlMonitor = XmlHelper.GetNode(xmlMonitoring, "Monitor");
			if (xmlMonitor == null)
			{
				return false;
			}
			#endregion
			#region FileList
			XmlNode xmlFileList = XmlHelper.GetNode(xmlMonitor, "FileList");
			if (xmlFileList == null)
			{
				return false;
			}
			#endregion
			#region FIlelist
			_IsLoaded = _FileList.Load(xmlFileList, _VerwendungsType, this);
			return _IsLoaded;
			#endregion
			#endregion eval document
		}

		/// <summary>
		/// Builds the new root first, then empties the document, appends the root and puts the
		/// declaration in front of it. Any exception gives false, such as a null file when Load was
		/// never called or a write error.
		/// </summary>
		public bool Save()
		{
			try
			{
				XmlDocument doc = XmlHelper.xmlDoc;
				XmlDeclaration decla = doc.CreateXmlDeclaration("1.0", "utf-8", "yes");
				XmlNode node = GetRootNode();
				// RemoveAll also drops any earlier declaration, so only the new one is written.
				doc.RemoveAll();
				doc.AppendChild(node);
				doc.InsertBefore(decla, node);
				doc.Save(_FileInfo.FullName);
				return true;
			}
			catch(Exception exc)
			{
				string s = exc.Message;
				return false;
			}
		}

		private XmlNode GetRootNode()
		{
			XmlDocument doc = XmlHelper.xmlDoc;
			XmlNode xmlOs100 = doc.CreateElement("Os100");
			#region Monitoring
			XmlNode xmlMonitoring = doc.CreateElement("Monitoring");
			XmlNode xmlMonitor = doc.CreateElement("Monitor");
			XmlNode xmlFileList = _FileList.GetXml();
			xmlMonitor.AppendChild(xmlFileList);
			xmlMonitoring.AppendChild(xmlMonitor);
			xmlOs100.AppendChild(xmlMonitoring);
			#endregion
			return xmlOs100;
		}
		#endregion

		#region Private memebrs

		public Os100MonitorInformationFileList FileList
		{
			get
			{
				return _FileList;
			}
		}

		/// <summary>
		/// Clears every flag in this tree first, so the flags show only this comparison against
		/// Source.
		/// </summary>
		public void CheckDifference(Os100MonitorInformation Source)
		{
			ResetDifference();
			_FileList.CheckDifference(Source.FileList);
		}

		#endregion

		#region embedded classes
		public class NamesTester
		{
			public NamesTester()
			{

			}

			/// <summary>
			/// Only the first five characters are tested, for two letters then three digits: AB123
			/// and AB123X pass, A1234 fails. Shorter or empty names fail.
			/// </summary>
			public bool IsFirmwareFamily(string familyName)
			{
				if (string.IsNullOrEmpty(familyName))
				{
					return false;
				}
				if (familyName.Length < 5)
				{
					return false;
				}
				if (familyName.Length > 5)
				{
					familyName = familyName.Substring(0, 5);
				}

				System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex("(^([A-Za-z]{2})([0-9]{3}))");
				return reg.IsMatch(familyName);
			}

			/// <summary>
			/// Tests the first eight characters for two letters, five digits and one letter, e.g.
			/// AB12345C. A longer name passes if its start matches.
			/// </summary>
			public bool IsStandardFirmware(string firmwareName)
			{
				if (string.IsNullOrEmpty(firmwareName))
				{
					return false;
				}
				if (firmwareName.Length < 8)
				{
					return false;
				}
				if (firmwareName.Length > 8)
				{
					firmwareName = firmwareName.Substring(0, 8);
				}

				System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex("(^([A-Za-z]{2})([0-9]{3}))([0-9]{2})([A-Za-z]{1})");
				return reg.IsMatch(firmwareName);
			}

			/// <summary>
			/// Tests the first eight characters for digits only, e.g. 12345678. Such names can
			/// never match the standard pattern, so the two kinds do not overlap.
			/// </summary>
			public bool IsSonderFirmware(string firmwareName)
			{
				if (string.IsNullOrEmpty(firmwareName))
				{
					return false;
				}
				if (firmwareName.Length < 8)
				{
					return false;
				}
				if (firmwareName.Length > 8)
				{
					firmwareName = firmwareName.Substring(0, 8);
				}

				System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex("(^([0-9]{8}))");
				bool b = reg.IsMatch(firmwareName);
				return b;
			}

			public bool IsCorrectFirmwareName(string firmwareName)
			{
				if (this.IsSonderFirmware(firmwareName))
				{
					return true;
				}
				return this.IsStandardFirmware(firmwareName);
			}

			/// <summary>
			/// Accepts OsMonitorFile_&lt;family&gt;_&lt;firmware&gt;.&lt;ext&gt; with exactly one
			/// dot and two underscores, the prefix in any case, a five-character family and an
			/// eight-character firmware. Example: OsMonitorFile_AB123_AB12345C.bin yields AB123 and
			/// AB12345C. familename is set before the firmware part is checked, so a false result
			/// can still carry it.
			/// </summary>
			public bool IsCorrectFileName(string fileName, out string familename, out string firmwarename)
			{
				familename = "";
				firmwarename = "";
				if (string.IsNullOrEmpty(fileName))
				{
					return false;
				}
				#region check basename delimiter
				string[] split = fileName.Split(new char[] { '.' });
				if (split.Length != 2)
				{
					return false;
				}
				#endregion
				#region check basename parts
				string[] basesplit = split[0].Split(new char[] { '_' });
				if (basesplit.Length != 3)		// OsMonitorFile_<Familie>_<Firmware>
				{
					return false;
				}
				#endregion
				#region check basename check part 1 - must be osmonitorfile
				if (basesplit[0].Length == 0)
				{
					return false;
				}
				if (!basesplit[0].ToUpperInvariant().Equals("OSMONITORFILE"))
				{
					return false;
				}
				#endregion
				#region check basename check part 2
				if (basesplit[1].Length != 5)
				{
					return false;
				}
				if (!this.IsFirmwareFamily(basesplit[1]))
				{
					return false;
				}
				familename = basesplit[1];
				#endregion
				#region check basename check part 3
				if (basesplit[2].Length != 8)
				{
					return false;
				}
				if (!this.IsCorrectFirmwareName(basesplit[2]))
				{
					return false;
				}
				firmwarename = basesplit[2];
				#endregion
				#region everything is correct
				return true;
				#endregion
			}
			
			public int GetFirmwareType(string FirmwareName)
			{
				// 0 - Incorrect
				// 1 - Standard
				// 2 - Sonder
				if (this.IsSonderFirmware(FirmwareName))
				{
					return 2;
				}
				if (this.IsStandardFirmware(FirmwareName))
				{
					return 1;
				}
				return 0;
			}
		}

		/// <summary>
		/// Load rejects IsUnknown. The value is copied down to the file list, families and
		/// firmwares.
		/// </summary>
		public enum eVerwendungsType
		{
			IsUnknown = 0,
			IsSource,
			IsTarget
		}
		#endregion
	}
}
