/*
 * Represents one parameter index XML file and its directory, used as the source or target of an
 * update. Load reads the file through its XmlHelper and hands the node found at
 * _intern/OsFreeParameter/FileList to the owned file list, which shares the same XmlHelperClass
 * reference given to it in the constructor. Save rebuilds the whole document from the file list
 * under an Os100 root and writes it back. CheckDifference sets the difference flags on this
 * object's families and firmwares against another information object, and the nested NamesTester
 * checks family, firmware and file names against fixed patterns.
 */
namespace melleria.Update
{
    using System;
    using System.Xml;
    using System.IO;
    using System.Windows.Forms;
    using System.Text.RegularExpressions;

    public class OsFreeParameterInformation
    {
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        public FileInfo FileInfo
        {
            get { return _FileInfo; }
        }
        public DirectoryInfo DirectoryInfo
        {
            get { return _DirectoryInfo; }
            // A null or non-existent directory is ignored without notice and the previous value
            // stays; otherwise a new DirectoryInfo is built from the full path.
            set
            {
                if (value != null)
                {
                    if (value.Exists)
                    {
                        _DirectoryInfo = new DirectoryInfo(value.FullName);
                    }
                }
            }
        }
        public eVerwendungsType VerwendungsType
        {
            get { return _VerwendungsType; }
        }
        public bool IsDifferent
        {
            get { return _IsDifferent; }
        }
        /// <summary>
        /// Delegates to the file list, so the value is only meaningful after CheckDifference or
        /// SetAllToDifferent.
        /// </summary>
        public int NumberOfDifferent
        {
            get { return _FileList.NumberOfDifferent; }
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
            get { return _Tag; }
            set { _Tag = value; }
        }
        public bool IsLoaded
        {
            get { return _IsLoaded; }
        }
        public TreeNode InfoNode
        {
            get { return _InfoNode; }
        }
        /// <summary>
        /// Stores the tree node reference; ref only means the caller passes a variable.
        /// </summary>
        public void SetInfoNode(ref TreeNode InfoNode)
        {
            _InfoNode = InfoNode;
        }
        private string _Name = "";
        private FileInfo _FileInfo = null;
        private DirectoryInfo _DirectoryInfo = null;
        private eVerwendungsType _VerwendungsType = eVerwendungsType.IsUnknown;
        private bool _IsDifferent = false;
        private object _Tag = null;
        private bool _IsLoaded = false;
        private TreeNode _InfoNode = null;
        /// <summary>
        /// Given to the file list in the constructor as a reference copy; assigning a different
        /// helper to this field later does not change the one the list uses.
        /// </summary>
        public XmlHelperClass XmlHelper = new XmlHelperClass();
        private OsFreeParameterFileListInformation _FileList = null;
        public OsFreeParameterInformation()
        {
            _FileList = new OsFreeParameterFileListInformation(this);
            _FileList.SetXmlHelperClass(ref XmlHelper);
        }
        /// <summary>
        /// FileInfo, DirectoryInfo and IsLoaded are kept.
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
        /// A non-null SourceFile, its directory and the usage type are recorded before any check,
        /// so even a failed load leaves FileInfo non-null. Fails for a missing file, an unknown
        /// usage type, an unreadable document or a missing level of the node path.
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
            if (_VerwendungsType == eVerwendungsType.IsUnknown)
            {
                return false;
            }
            if (!this.XmlHelper.LoadxmlDoc(_FileInfo))
            {
                return false;
            }
            // The name of the document element itself is not checked; only the three nested levels
            // must each be found.
            XmlNode root = this.XmlHelper.xmlDoc.DocumentElement;
            XmlNode nodelevelOne = this.XmlHelper.GetNode(root, "_intern");
            if (nodelevelOne == null)
            {
                return false;
            }
            XmlNode nodelevelTwo = this.XmlHelper.GetNode(nodelevelOne, "OsFreeParameter");
            if (nodelevelTwo == null)
            {
                return false;
            }
            XmlNode nodelevelThree = this.XmlHelper.GetNode(nodelevelTwo, "FileList");
            if (nodelevelThree == null)
            {
                return false;
            }
            // The node is non-null here, so the list's Load returns true and IsLoaded becomes
            // true.
            _IsLoaded = _FileList.Load(nodelevelThree, _VerwendungsType, this);
            return _IsLoaded;
        }
        /// <summary>
        /// Replaces all content of the loaded document with a tree rebuilt from the current file
        /// list and writes it to the loaded file's path; any exception, including a null FileInfo,
        /// yields false. The declaration is created first and inserted before the new root once the
        /// document has been emptied.
        /// </summary>
        public bool Save()
        {
            try
            {
                XmlDocument rootDocument = this.XmlHelper.xmlDoc;
                XmlDeclaration decXmlDoc = rootDocument.CreateXmlDeclaration("1.0", "utf-8", "yes");
                XmlNode RootNode = GetRootNode();
                rootDocument.RemoveAll();
                rootDocument.AppendChild(RootNode);
                rootDocument.InsertBefore(decXmlDoc, RootNode);
                rootDocument.Save(_FileInfo.FullName);
                return true;
            }
            catch (Exception ex)
            {
                string text = ex.Message;
                return false;
            }
        }
        /// <summary>
        /// Same as Save, but writes to the given file and, only after a successful write, points
        /// FileInfo and DirectoryInfo at it.
        /// </summary>
        public bool Save(FileInfo fileInfo)
        {
            try
            {
                if (fileInfo == null)
                {
                    return false;
                }
                XmlDocument rootDocument = this.XmlHelper.xmlDoc;
                XmlDeclaration decXmlDoc = rootDocument.CreateXmlDeclaration("1.0", "utf-8", "yes");
                XmlNode RootNode = GetRootNode();
                rootDocument.RemoveAll();
                rootDocument.AppendChild(RootNode);
                rootDocument.InsertBefore(decXmlDoc, RootNode);
                rootDocument.Save(fileInfo.FullName);
                _FileInfo = new FileInfo(fileInfo.FullName);
                _DirectoryInfo = new DirectoryInfo(_FileInfo.Directory.FullName);
                return true;
            }
            catch (Exception ex)
            {
                string text = ex.Message;
                return false;
            }
        }
        private XmlNode GetRootNode()
        {
            XmlDocument rootDocument = this.XmlHelper.xmlDoc;
            // Builds Os100/_intern/OsFreeParameter/FileList, the same path Load descends, so a
            // saved file can be loaded again.
            XmlNode rootNode = rootDocument.CreateElement("Os100");
            XmlNode InternNode = rootDocument.CreateElement("_intern");
            XmlNode OsFreeParameterNode = rootDocument.CreateElement("OsFreeParameter");
            XmlNode FileListNode = _FileList.GetXml();
            OsFreeParameterNode.AppendChild(FileListNode);
            InternNode.AppendChild(OsFreeParameterNode);
            rootNode.AppendChild(InternNode);
            return rootNode;
        }

        public OsFreeParameterFileListInformation FileList
        {
            get { return _FileList; }
        }
        /// <summary>
        /// Flags are reset first so marks from an earlier comparison do not remain; families of
        /// this object missing from Source are flagged entirely. Source must not be null, since its
        /// FileList is read at once.
        /// </summary>
        public bool CheckDifference(OsFreeParameterInformation Source)
        {
            ResetDifference();
            _FileList.CheckDifference(Source.FileList);
            _IsDifferent = _FileList.IsDifferent;
            return _IsDifferent;
        }
        public class NamesTester
        {
            public NamesTester()
            {
            }
            /// <summary>
            /// True when the first five characters are two letters followed by three digits, as in
            /// "AB123" or "ab123x"; "AB12" is too short and "A1234" fails the pattern.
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
                Regex r = new Regex("(^([A-Za-z]{2})([0-9]{3}))");
                return r.IsMatch(familyName);
            }
            /// <summary>
            /// Checks the first eight characters for two letters, five digits and a letter, as in
            /// "AB12345C".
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
                Regex r = new Regex("(^([A-Za-z]{2})([0-9]{3}))([0-9]{2})([A-Za-z]{1})");
                return r.IsMatch(firmwareName);
            }
            /// <summary>
            /// Checks the first eight characters for eight digits, as in "12345678".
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
                Regex r = new Regex("(^([0-9]{8}))");
                bool test = r.IsMatch(firmwareName);
                return test;
            }
            /// <summary>
            /// The special form is tested first; since it starts with digits and the standard form
            /// with letters, no name matches both.
            /// </summary>
            public bool IsCorrectFirmwareName(string firmwareName)
            {
                if (IsSonderFirmware(firmwareName))
                {
                    return true;
                }
                return IsStandardFirmware(firmwareName);
            }

            /// <summary>
            /// Accepts names of the form
            /// OsFreeParameter_&lt;family&gt;_&lt;firmware&gt;.&lt;extension&gt;: exactly one dot,
            /// exactly two underscores before it, the prefix in any case, a five-character family
            /// and an eight-character firmware. "OsFreeParameter_AB123_AB12345C.xml" gives "AB123"
            /// and "AB12345C"; when only the firmware part fails, familename is already set while
            /// the result is false.
            /// </summary>
            public bool IsCorrectFileName(string fileName, out string familename, out string firmwarename)
            {
                familename = "";
                firmwarename = "";
                if (string.IsNullOrEmpty(fileName))
                {
                    return false;
                }
                string[] strArray = fileName.Split(new char[] { '.' });
                if (strArray.Length != 2)
                {
                    return false;
                }
                string[] strArray2 = strArray[0].Split(new char[] { '_' });
                if (strArray2.Length != 3)
                {
                    return false;
                }
                if (strArray2[0].Length == 0)
                {
                    return false;
                }
                if (!strArray2[0].ToUpper().Equals("OSFREEPARAMETER"))
                {
                    return false;
                }
                if (strArray2[1].Length != 5)
                {
                    return false;
                }
                if (!IsFirmwareFamily(strArray2[1]))
                {
                    return false;
                }
                familename = strArray2[1];
                if (strArray2[2].Length != 8)
                {
                    return false;
                }
                if (!IsCorrectFirmwareName(strArray2[2]))
                {
                    return false;
                }
                firmwarename = strArray2[2];
                return true;
            }
            /// <summary>
            /// Returns the eFirmwareTypes value as an int, testing the special form first.
            /// </summary>
            public int GetFirmwareType(string FirmwareName)
            { // 0 - unknown, 1 - Standard, 2 - Sonder
                if (IsSonderFirmware(FirmwareName))
                {
                    return ((int)eFirmwareTypes.IsSonder);
                }
                if (IsStandardFirmware(FirmwareName))
                {
                    return( (int)eFirmwareTypes.IsStandard);
                }
                return ((int)eFirmwareTypes.IsUnknown);
            }
        }//// class NamesTester
    }
}
