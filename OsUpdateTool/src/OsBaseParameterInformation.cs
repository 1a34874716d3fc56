/*
 * Represents one parameter XML file: its location, its usage type and the family list read from
 * the Os100/_intern/OsBaseParameter/FileList path. The nested NamesTester checks family, firmware
 * and file names by fixed-length prefixes, and the family comparer uses it too. The constructor
 * hands the instance's XmlHelper to the FileList, so both work through the same helper. Load reads
 * the file into the FileList, and Save rebuilds the whole document from it. CheckDifference resets
 * the difference flags and then recomputes them against another set.
 */
using System;
using System.Xml;
using System.IO;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace melleria.Update
{
    public class OsBaseParameterInformation
    {
        public class NamesTester
        {
            public NamesTester()
            {
            }

            /// <summary>
            /// Test auf korrekten Familynamen. Entweder eine Standard "AAaaa" oder eine Sonderfamily. 
            /// AA = 2 Buchstaben  [A-Za-z]{2}   
            /// aaa = 3 Ziffern   [0-9]{3} ==> Standardfamily
            /// aaaaaaa  = 8 Ziffern ==> Sonderfamily
            /// 
            /// </summary>
            /// <param name="familyName">Family Name aus der Auswahl</param>
            /// <returns>true= zulässiger Family Name;false= kein zulässiger Family Name</returns>
            public bool IsFirmwareFamily(string familyName)
            {
                // Only the first five characters are tested: "ab123xyz" passes as "ab123", while
                // "A1234" fails. An all-digit name also fails, since only the
                // two-letters-three-digits form is matched.
                if (string.IsNullOrEmpty(familyName))
                    return false;
                if (familyName.Length < 5)
                    return false;
                if (familyName.Length > 5)
                    familyName = familyName.Substring(0, 5);

                Regex reg = new Regex("(^([A-Za-z]{2})([0-9]{3}))");
                return reg.IsMatch(familyName);
            }

            /// <summary>
            /// Test auf zulässige Firmwarenamen. Entweder eine Standard "AAaaaBBcC" oder eine Sonderfamily. 
            /// AA = 2 Buchstaben  [A-Za-z]{2}   
            /// aaa = 3 Ziffern   [0-9]{3} 
            /// BB = 2 Ziffern = Version 
            /// C = 1 Buchstabe    [A-Za-z]{1}
            /// 
            /// oder es handelt sot sich um  eine Sonderfirmware
            /// aaaaaaa  = 8 Ziffern  [0-9]{8}
            /// 
            /// </summary>
            /// <param name="firmwareName">Firmwarename aus der Auswahl</param>
            /// <returns>true==> zulässiger FirmwareNamel;false= unzulässiger Firmwarename</returns>
            public bool IsStandardFirmware(string firmwareName)
            {
                if (string.IsNullOrEmpty(firmwareName))
                    return false;
                // Only the first eight characters are tested. "AB12301C" passes; "AB1230C1" fails
                // because the sixth and seventh characters must be digits and the eighth a letter.
                if (firmwareName.Length < 8)
                    return false;
                if (firmwareName.Length > 8)
                    firmwareName = firmwareName.Substring(0, 8);

                Regex reg = new Regex("(^([A-Za-z]{2})([0-9]{3}))([0-9]{2})([A-Za-z]{1})");
                return reg.IsMatch(firmwareName);
            }

            public bool IsSonderFirmware(string firmwareName)
            {
                if (string.IsNullOrEmpty(firmwareName))
                    return false;
                if (firmwareName.Length < 8)
                    return false;
                if (firmwareName.Length > 8)
                    firmwareName = firmwareName.Substring(0, 8);

                // Eight leading digits qualify, e.g. "12345678abc" after truncation to "12345678".
                Regex reg = new Regex("(^([0-9]{8}))");
                bool isOkay = reg.IsMatch(firmwareName);
                return isOkay;
            }

            public bool IsCorrectFirmwareName(string firmwareName)
            {
                // The special form is tried first. No name can satisfy both forms, since one
                // starts with a letter and the other with a digit.
                if (IsSonderFirmware(firmwareName))
                    return true;
                return IsStandardFirmware(firmwareName);
            }

            /// <summary>
            /// Accepts names such as "OsBaseParameter_AB123_AB12301C.xml": exactly one dot, three
            /// or four underscore parts, the fixed prefix in any case, a five-character family and
            /// an eight-character firmware name. A fourth part is allowed but not examined.
            /// familename is set before the firmware test, so it can be filled while the method
            /// returns false.
            /// </summary>
            public bool IsCorrectFileName(string fileName, out string familename, out string firmwarename)
            {
                familename = "";
                firmwarename = "";
                if (string.IsNullOrEmpty(fileName))
                    return false;

                string[] Teile = fileName.Split('.');
                if (Teile.Length != 2)
                    return false;

                string[] TeileInName = Teile[0].Split('_');
                if (TeileInName.Length != 3 && TeileInName.Length != 4 )
                    return false;
                if (TeileInName[0].Length == 0)
                    return false;
                if (!TeileInName[0].ToUpper().Equals("OSBASEPARAMETER"))
                    return false;
                if (TeileInName[1].Length != 5)
                    return false;

                if (!IsFirmwareFamily(TeileInName[1]) )
                    return false;

                familename = TeileInName[1];

                // Toleranter Version
                if (TeileInName[2].Length != 8)
                    return false;
                if (!IsCorrectFirmwareName(TeileInName[2]))
                    return false;

                firmwarename = TeileInName[2];
                return true;

            }

            /// <summary>
            /// Returns the eFirmwareType value cast to int, testing special, then standard, then
            /// falling back to unknown.
            /// </summary>
            public int GetFirmwareType(string FirmwareName)
            {
                if (IsSonderFirmware(FirmwareName))
                    return (int)eFirmwareType.SonderFirmware;

                if (IsStandardFirmware(FirmwareName))
                    return (int)eFirmwareType.StandardFirmware;

                return (int)eFirmwareType.UnknowFirmware;
            }
        }                                                                             // Klasse   NamesTester
        
        
        private string _Name = "";						                                    // Name der Information = Name der Firmware
        public string Name { get => _Name; set => _Name = value; }

        private FileInfo _FileInfo = null;						                            // Zugriff auf das File, in dem die Information abgelegt ist.
        public FileInfo FileInfo { get => _FileInfo; }

        private DirectoryInfo _DirectoryInfo = null;							            // Zugriff auf das Directory
        /// <summary>
        /// The setter ignores null and nonexistent directories, keeping the previous value, and
        /// stores a new instance for the same path.
        /// </summary>
        public DirectoryInfo DirectoryInfo
        {
            get => _DirectoryInfo;
            set
            {
                if(value!=null)
                {
                    if (value.Exists)
                    {
                        _DirectoryInfo = new DirectoryInfo(value.FullName);
                    }
                }
            }
        }

        private eVerwendungsType _VerwendungsType = eVerwendungsType.IsUnknown;		// Hier sind alle Firmwares gleich für die Kommunikation
        public eVerwendungsType VerwendungsType { get => _VerwendungsType; }			// aber nur Scare+ Geräte können mit speziellen Firmware angesprochen werdem

        private bool _IsDifferent = false;					                                // Unterscheidet sich diese Datenstruktur von den der Standardfirmware
        public bool IsDifferent { get => _IsDifferent; }                                                   // wenn false dann dieser Dateisatz ungleich Standardfirmware

        /// <summary>
        /// Read from the FileList, which CheckDifference, SetAllToDifferent and ResetDifference
        /// update.
        /// </summary>
        public int NumberOfDifferent { get => _FileList.NumberOfDifferent; }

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

        private object _Tag = null;												            // Zugriffsmöglichkeit, wenn die Information aus den XML Datei gelesen wurde.
        public object Tag { get => _Tag; set => _Tag = value; }					                            // wenn eine neue gültige Information eingelesen wurde.

        private bool _IsLoaded = false;						                                // Zeigt an, ob die Information schon eine gültige Information ist.
        public bool IsLoaded { get => _IsLoaded; }

        private TreeNode _InfoNode = null;							                          // Zugriff auf den TreeView
        public TreeNode InfoNode { get => _InfoNode; }
        public void SetInfoNode(ref TreeNode InfoNode)
        {
            _InfoNode = InfoNode;
        }

        /// <summary>
        /// Declared as a field rather than a property, which lets the constructor pass it by ref to
        /// the FileList.
        /// </summary>
        public XmlHelperClass XmlHelper = new XmlHelperClass();

        private OsBaseParameterFileListInformation _FileList = null;

        public OsBaseParameterInformation()
        {
            // The FileList receives this object while VerwendungsType is still IsUnknown and
            // DirectoryInfo is null; FileList.Load later refreshes both from the parent.
            _FileList = new OsBaseParameterFileListInformation(this);
            _FileList.SetXmlHelperClass(ref XmlHelper);
        }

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
        /// FileInfo, DirectoryInfo and VerwendungsType are set before any check, so they change
        /// even when Load returns false. IsLoaded changes only once the FileList node is found. A
        /// missing file, an IsUnknown usage, an unreadable document or any missing node on the path
        /// gives false.
        /// </summary>
        public bool Load(FileInfo SourceFile, eVerwendungsType Verwendung)
        {
            if (SourceFile == null)
                return false;

            _FileInfo = SourceFile;
            _DirectoryInfo = _FileInfo.Directory;
            _VerwendungsType = Verwendung;

            if (!SourceFile.Exists)
                return false;

            if (Verwendung == eVerwendungsType.IsUnknown)
                return false;

            if (!XmlHelper.LoadxmlDoc(_FileInfo))
                return false;

            XmlNode root = XmlHelper.xmlDoc.DocumentElement;
            XmlNode intern = XmlHelper.GetNode(root, "_intern");
            if (intern == null)
                return false;

            XmlNode OsBaseParameter =XmlHelper.GetNode(intern, "OsBaseParameter");
            if (OsBaseParameter == null)
                return false;

            XmlNode fileList = XmlHelper.GetNode(OsBaseParameter, "FileList");
            if (fileList == null)
                return false;

            // Families read by an earlier Load stay in place, because FileList.Load keeps existing
            // keys.
            _IsLoaded = _FileList.Load(fileList, _VerwendungsType, this);

            return _IsLoaded;
        }

        /// <summary>
        /// Writes back to the file that Load or Save(FileInfo) last set; with none set, the
        /// exception is caught and false is returned.
        /// </summary>
        public bool Save()
        {
            try
            {

                XmlDocument xmlDoc = XmlHelper.xmlDoc;
                XmlDeclaration xmlDeclaration = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", "yes");
                // The new tree is built before the document is emptied, and the declaration is
                // then placed in front of it. XmlDocument accepts only nodes it owns, and any
                // failure ends in the catch with false.
                XmlNode root = GetRootNode();
                xmlDoc.RemoveAll();
                xmlDoc.AppendChild(root);
                xmlDoc.InsertBefore(xmlDeclaration, root);
                xmlDoc.Save(_FileInfo.FullName);
                return true;
            }
            catch(Exception ex)
            {
                string temp = ex.Message;
                return false;
            }
        }

        public bool Save(FileInfo fileInfo)
        {
            try
            {
                if (fileInfo == null)
                    return false;

                XmlDocument xmlDoc = XmlHelper.xmlDoc;
                XmlDeclaration xmlDeclaration = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", "yes");
                XmlNode root = GetRootNode();
                xmlDoc.RemoveAll();
                xmlDoc.AppendChild(root);
                xmlDoc.InsertBefore(xmlDeclaration, root);
                xmlDoc.Save(fileInfo.FullName);

                // After a successful write the instance points to the new file, so a later Save()
                // writes there too.
                _FileInfo = new FileInfo(fileInfo.FullName);
                _DirectoryInfo = new DirectoryInfo(_FileInfo.Directory.FullName);
                return true;
            }
            catch (Exception ex)
            {
                string temp = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Builds Os100/_intern/OsBaseParameter with the FileList XML as its only child, the same
        /// path Load reads.
        /// </summary>
        private XmlNode GetRootNode()
        {
            XmlDocument xmlDoc = XmlHelper.xmlDoc;

            // Os100 => _intern => OsBaseParameter
            XmlNode root = xmlDoc.CreateElement("Os100");
            XmlNode _Intern = xmlDoc.CreateElement("_intern");
            XmlNode CssBaseParameter = xmlDoc.CreateElement("OsBaseParameter");
            XmlNode FileListNode = _FileList.GetXml();
            CssBaseParameter.AppendChild(FileListNode);
            _Intern.AppendChild(CssBaseParameter);
            root.AppendChild(_Intern);
            return root;

        }



        public OsBaseParameterFileListInformation FileList { get => _FileList; }

        /// <summary>
        /// Source must be non-null. The flags are reset first because the FileList only ever raises
        /// its own flag during the comparison.
        /// </summary>
        public bool CheckDifference(OsBaseParameterInformation Source)
        {
            ResetDifference();
            _FileList.CheckDifference(Source.FileList);
            _IsDifferent = _FileList.IsDifferent;
            return _IsDifferent;
        }

    }

}
