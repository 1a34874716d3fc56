/*
 * Holds one monitor-parameter file list that is read from an XML file and written back to it. Load
 * walks from the document element through Monitoring and Monitor to FileList. It hands that node
 * to an OsMonitorParameterFileListInformation, which builds the families and their firmware
 * entries. Save rebuilds the same Os100/Monitoring/Monitor/FileList shape from that tree. The one
 * XmlHelper created here is passed down to the file list and from there to every family and
 * firmware entry, so all levels read and build nodes through the same helper. CheckDifference
 * flags entries that another instance lacks, and the nested NamesTester holds the name checks used
 * by the loaders and the sorting comparers.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;


namespace melleria.Update
{
    public class OsMonitorParameterInformation
    {
        //======================================
        // Name
        //
        private String _Name = "";
        public String Name
        {
            get { return _Name; }
            set 
            {
                _Name = value;
            }
        }

        //======================================
        // FileInfo
        //
        private FileInfo _FileInfo = null;
        public FileInfo FileInfo
        {
            get 
            { 
                return _FileInfo; 
            }
        }

        //======================================
        // Directory
        //
        private DirectoryInfo _DirectoryInfo = null;
        public DirectoryInfo DirectoryInfo
        {
            get
            {
                return _DirectoryInfo;
            }
            set
            {
                // A null value or a directory that does not exist is ignored, and the earlier
                // value stays. An accepted value is stored as a new DirectoryInfo built from its
                // FullName.
                if (value != null)
                {
                    if (value.Exists)
                    {
                        _DirectoryInfo = new DirectoryInfo(value.FullName);
                    }
                }
            }
        }

        //======================================
        // VerwendungsType
        //
        private eVerwendungsType _VerwendungsType = eVerwendungsType.IsUnknown;
        public eVerwendungsType VerwendungsType
        {
            get { return _VerwendungsType; }
        }

        private bool _IsDifferent = false;
        public bool IsDifferent
        {
            get { return _IsDifferent; }
        }

        /// <summary>
        /// Delegates to the file list, which sums the family counts during CheckDifference or
        /// SetAllToDifferent; before either runs, the count is zero.
        /// </summary>
        public int NumberOfDifferent
        {
            get 
            {
                return _FileList.NumberOfDifferent;
            }
        }

        /// <summary>
        /// Clears the flag here and, through the file list, on every family and firmware entry
        /// below it.
        /// </summary>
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

        //======================================
        // Tag
        //
        private Object _Tag = null;
        public Object Tag
        {
            get { return _Tag; }
            set { _Tag = value; }
        }


        //======================================
        // Aktualisiert
        //
        private bool _IsLoaded = false;
        public bool IsLoaded
        {
            get { return _IsLoaded; }
        }

        //======================================
        // InfoNode
        //
        private TreeNode _InfoNode = null;
        public TreeNode InfoNode
        {
            get { return _InfoNode; }
        }
        public void SetInfoNode(ref TreeNode InfoNode)
        {
            _InfoNode = InfoNode;
        }


        public XmlHelperClass XmlHelper = new XmlHelperClass();
        private OsMonitorParameterFileListInformation _FileList = null;

        /// <summary>
        /// The file list is created while VerwendungsType is still IsUnknown and DirectoryInfo is
        /// null; its Load later replaces both values. The shared XmlHelper must be handed over
        /// here, because a family load returns false when it has no helper.
        /// </summary>
        public OsMonitorParameterInformation()
        {
            _FileList = new OsMonitorParameterFileListInformation(this);
            _FileList.SetXmlHelperClass(ref XmlHelper);
        }

        /// <summary>
        ///  Rücksetzten der Datenstruktur
        /// </summary>
        public void Clear()
        {
            // Drops all families and resets the usage type and flag; _IsLoaded, FileInfo and
            // DirectoryInfo keep their values.
            _FileList.Clear();
            _VerwendungsType = eVerwendungsType.IsUnknown;
            _IsDifferent = false;
        }

        public void CheckingData()
        {
            _FileList.CheckingData();
        }


        /// <summary>
        /// Lesen und Laden der Monitor Parameter Update Protokollierung in die Datenstruktur
        /// </summary>
        /// <param name="SourceFile"></param>
        /// <param name="Verwendung"></param>
        /// <returns></returns>
        public bool Load(FileInfo SourceFile, eVerwendungsType Verwendung)
        {
            //----------------------------------------------------------
            // Zunächst alles valdideren
            //
            if (SourceFile == null) return false;
            // FileInfo, DirectoryInfo and VerwendungsType are stored before the existence and
            // usage checks, so they are set even when the method returns false for a missing file
            // or for IsUnknown.
            _FileInfo = SourceFile;
            _DirectoryInfo = _FileInfo.Directory;
            _VerwendungsType = Verwendung;

            if (!SourceFile.Exists) return false;
            if (Verwendung == eVerwendungsType.IsUnknown) return false;

            //------------------------------------------------------
            //Xml Document laden
            //
            if (!XmlHelper.LoadxmlDoc(_FileInfo)) return false;
            //------------------------------------------------------
            // FileList im Xml-Dokument finden

            XmlNode Root = XmlHelper.xmlDoc.DocumentElement;
            // The required path is document element, Monitoring, Monitor, FileList; the name of
            // the document element itself is not checked. Each missing step returns false and
            // leaves _IsLoaded as it was.
            XmlNode Moni = XmlHelper.GetNode(Root, "Monitoring");
            if (Moni == null) return false;

            XmlNode Mon = XmlHelper.GetNode(Moni, "Monitor");
            if (Mon == null) return false;

            XmlNode FileL = XmlHelper.GetNode(Mon, "FileList");
            if (FileL == null) return false;

            _IsLoaded = _FileList.Load(FileL, _VerwendungsType, this);
            return _IsLoaded;
         }

        /// <summary>
        /// Writes to the file that was last loaded or saved. If neither has happened, _FileInfo is
        /// null and the caught exception makes this return false.
        /// </summary>
        public bool Save()
        {
            try
            {
                XmlDocument XmlDoc = XmlHelper.xmlDoc;
                XmlDeclaration xmldecl = XmlDoc.CreateXmlDeclaration("1.0", "utf-8", "yes");
                // The new root is built from the in-memory tree before RemoveAll clears the
                // document. It is then appended, with the XML declaration put in front of it, so
                // the file holds only the declaration and the Os100 element.
                XmlNode RootNode = GetRootNode();

                XmlDoc.RemoveAll();
                XmlDoc.AppendChild(RootNode);
                XmlDoc.InsertBefore(xmldecl, RootNode);

                XmlDoc.Save(_FileInfo.FullName);
                return true;
            }
            catch (Exception ex)
            {
                String ss = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Produces the same output as Save() but writes it to the given path. On success this
        /// object then points to that file and its directory, so a later Save() writes there.
        /// </summary>
        public bool Save(FileInfo fileInfo)
        {
            try
            {
                if (fileInfo == null) return false;
                XmlDocument XmlDoc = XmlHelper.xmlDoc;
                XmlDeclaration xmldecl = XmlDoc.CreateXmlDeclaration("1.0", "utf-8", "yes");
                XmlNode RootNode = GetRootNode();

                XmlDoc.RemoveAll();
                XmlDoc.AppendChild(RootNode);
                XmlDoc.InsertBefore(xmldecl, RootNode);

                XmlDoc.Save(fileInfo.FullName);
                _FileInfo = new FileInfo(fileInfo.FullName);
                _DirectoryInfo = new DirectoryInfo(_FileInfo.Directory.FullName);
                return true;
            }
            catch (Exception ex)
            {
                String ss = ex.Message;
                return false;
            }
        }

        private XmlNode GetRootNode()
        {
            XmlDocument XmlDoc = XmlHelper.xmlDoc;
            XmlNode XmlRoot = XmlDoc.CreateElement("Os100");
            XmlNode Moni = XmlDoc.CreateElement("Monitoring");
            XmlNode Mon = XmlDoc.CreateElement("Monitor");
            XmlNode FileL = _FileList.GetXml();

            Mon.AppendChild(FileL);
            Moni.AppendChild(Mon);
            XmlRoot.AppendChild(Moni);
            return XmlRoot;
        }

        public OsMonitorParameterFileListInformation FileList
        {
            get
            {
                return _FileList;
            }
        }


        /// <summary>
        /// ResetDifference runs first, so flags and counts from an earlier comparison do not carry
        /// over. Source must not be null, because its FileList is read directly.
        /// </summary>
        public bool CheckDifference(OsMonitorParameterInformation Source)
        {
            ResetDifference();
            _FileList.CheckDifference(Source.FileList);

            _IsDifferent = _FileList.IsDifferent;
            return _IsDifferent;
        }



        /// <summary>
        /// Stateless pattern checks for family and firmware names; any instance gives the same
        /// answers.
        /// </summary>
        public class NamesTester
        {
            public NamesTester()
            {
            }

            /// <summary>
            /// Rejects names shorter than five characters and tests only the first five: two ASCII
            /// letters, then three digits. Example: AB123X is cut to AB123 and passes, while A1234
            /// fails.
            /// </summary>
            public bool IsFirmwareFamily(String familyName)
            {
                if (String.IsNullOrEmpty(familyName)) return false;
                if (familyName.Length < 5) return false; // minimum Länge
                if (familyName.Length > 5)
                {
                    familyName = familyName.Substring(0, 5);
                }
                System.Text.RegularExpressions.Regex Text = new System.Text.RegularExpressions.Regex(@"(^([A-Za-z]{2})([0-9]{3}))");

                return Text.IsMatch(familyName);
            }

            /// <summary>
            /// Es wird davon ausgegangen, dass die LEN einer sinvollen Font entspricht
            /// Es wird nicht geprüft, ob es die Firmware überhaupt gibt
            /// </summary>
            /// <param name="firmwareName"></param>
            /// <returns></returns>
            public bool IsStandardFirmware(String firmwareName)
            {
                // Only the first eight characters are tested: two letters, five digits, one
                // letter. Example: AB12345C and AB12345C99 pass, AB1234CD fails.
                if (String.IsNullOrEmpty(firmwareName)) return false;
                if (firmwareName.Length < 8) return false; // minimum Länge
                if (firmwareName.Length > 8)
                {
                    firmwareName = firmwareName.Substring(0, 8);
                }
                System.Text.RegularExpressions.Regex Text = new System.Text.RegularExpressions.Regex(@"(^([A-Za-z]{2})([0-9]{3}))([0-9]{2})([A-Za-z]{1})");

                return Text.IsMatch(firmwareName);
            }
            /// <summary>
            /// Prüft Firmware = 8 Zahlen
            /// </summary>
            /// <param name="firmwareName"></param>
            /// <returns></returns>
            public bool IsSonderFirmware(String firmwareName)
            {
                // Passes when the first eight characters are all digits, for example 12345678 or
                // 123456789; 1234567A fails.
                if (String.IsNullOrEmpty(firmwareName)) return false;
                if (firmwareName.Length < 8) return false; // minimum Länge
                if (firmwareName.Length > 8)
                {
                    firmwareName = firmwareName.Substring(0, 8);
                }

                System.Text.RegularExpressions.Regex Text = new System.Text.RegularExpressions.Regex(@"(^([0-9]{8}))");
                bool er = Text.IsMatch(firmwareName);
                return er;
            }

            public bool IsCorrectFirmwareName(String firmwareName)
            {
                if (IsSonderFirmware(firmwareName)) return true;
                if (IsStandardFirmware(firmwareName)) return true;

                return false;
            }

            /// <summary>
            /// Accepts names of the form OsMonitorFile_family_firmware.ext, with an optional fourth
            /// underscore part that is not checked. Example: OsMonitorFile_AB123_AB12345C.xml
            /// returns true with AB123 and AB12345C as out values. The whole name must contain
            /// exactly one dot, so a fourth part cannot contain one. The out values stay empty on
            /// early failure, but familename stays set when only the firmware test fails.
            /// </summary>
            public bool IsCorrectFileName(String fileName, out String familename, out String firmwarename)
            {
                familename = "";
                firmwarename = "";

                // 1. Test :  name of file
                if (String.IsNullOrEmpty(fileName)) return false;

                // 2. Test :  trennen  einfachen  .  Text
                String[] SplittetCharToText = fileName.Split('.');
                if (SplittetCharToText.Length != 2) return false;

                // 3.Test :  trennen  einfachen _  Text
                String[] SplittetCharsOne = SplittetCharToText[0].Split('_');
                if ((SplittetCharsOne.Length != 3) && (SplittetCharsOne.Length != 4)) return false;

                // 4.Test :  Test auf emptyString
                if (SplittetCharsOne[0].Length == 0) return false;

                // 5.Test :  Test ist OsMonitorFile
                if (!SplittetCharsOne[0].ToUpperInvariant().Equals("OSMONITORFILE")) return false;

                // 6.Test :  Test FirmwareFamily
                if (SplittetCharsOne[1].Length != 5) return false; // Wert != 5
                // The exact length check above is needed because IsFirmwareFamily alone would
                // accept a longer part by its first five characters.
                if (!IsFirmwareFamily(SplittetCharsOne[1])) return false;

                familename = SplittetCharsOne[1];

                // 7.Test :  Test ist Firmware
                if (SplittetCharsOne[2].Length != 8) return false; // Wert != 8

                // As with the family, the length check stops a longer part from passing on its
                // first eight characters.
                if (!IsCorrectFirmwareName(SplittetCharsOne[2])) return false;

                firmwarename = SplittetCharsOne[2];

                return true;
            }

            /// <summary>
            /// Returns 2 for an eight-digit name, 1 for the letter-digit form and 0 otherwise;
            /// FirmwareComparer.Compare orders names by this code.
            /// </summary>
            public int GetFirmwareType(String FirmwareName)
            {

                if (IsSonderFirmware(FirmwareName)) return 2;
                if (IsStandardFirmware(FirmwareName)) return 1;

                return 0;
            }
        }        
    }
}
