/*
 * Represents one special-data XML file, used either as the update source or as the target, and
 * owns the customer data read from it. Load opens the file with its own XmlHelperClass, finds the
 * Customer node under the document element and passes it down. Save rebuilds the whole document
 * from the in-memory objects under an Os100 root. The same XmlHelperClass instance is handed to
 * the customer and its file list in the constructor and again on Load, and the nested NamesTester
 * checks names against fixed patterns.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Text.RegularExpressions;
using System.IO;

namespace melleria.Update
{
    public class OsSpecialDataInformation
    {

        /// <summary>
        /// Each check looks only at leading characters of a fixed length, 5 for a family and 8 for
        /// a firmware name, so a longer string passes if its start fits.
        /// </summary>
        public class NamesTester
        {
            public NamesTester(){}
            public bool IsFirmwareFamily(string familyName)
            {
                if(string.IsNullOrEmpty(familyName))  { return false; }
                if (familyName.Length < 5)  { return false;  }

                if (familyName.Length > 5) { familyName = familyName.Substring(0, 5); }

                // Two letters followed by three digits, e.g. "AB123", or "ab123xyz" after it is
                // cut to five characters.
                Regex expr = new Regex("(^([A-Za-z]{2})([0-9]{3}))");
               return  expr.IsMatch(familyName);
            }

            public bool IsStandardFirmware(string firmwareName)
            {
                if (string.IsNullOrEmpty(firmwareName))  { return false; }
                if (firmwareName.Length < 8)  { return false;  }

                if (firmwareName.Length > 8) { firmwareName = firmwareName.Substring(0, 8); }

                // The family pattern followed by two digits and a letter, e.g. "AB12345C".
                Regex expr = new Regex("(^([A-Za-z]{2})([0-9]{3}))([0-9]{2})([A-Za-z]{1})");
                return expr.IsMatch(firmwareName);
            }

            public bool IsSonderFirmware(string firmwareName)
            {
                if (string.IsNullOrEmpty(firmwareName)) { return false; }
                if (firmwareName.Length < 8) { return false; }

                if (firmwareName.Length > 8) { firmwareName = firmwareName.Substring(0, 8); }

                Regex expr = new Regex("(^([0-9]{8}))");
                bool test = expr.IsMatch(firmwareName);
                return test;
            }

            public  bool IsCorrectFirmwareName(string firmwareName)
            {
                if (IsSonderFirmware(firmwareName)) { return true; }
                return (IsStandardFirmware(firmwareName));
            }

            /// <summary>
            /// Expects exactly one dot and three or four underscore-separated parts. For example,
            /// "OsSpecialData_AB123_AB12345C.xml" gives family "AB123" and firmware "AB12345C". The
            /// prefix is compared case-insensitively, and a fourth part is not checked. The out
            /// values are filled as each check passes, so a later failure can leave familename
            /// already set.
            /// </summary>
            public bool IsCorrectFileName(string fileName, out string familename , out string firmwarename)
            {
                familename = "";
                firmwarename = "";

                if (string.IsNullOrEmpty(fileName)) { return false; }
                string[] fileparts = fileName.Split(new char[] { '.' });
                if (fileparts.Length != 2) return false;

                string[] partstosplit = fileparts[0].Split(new char[] { '_' });
                if ((partstosplit.Length != 3) && (partstosplit.Length != 4)) { return false; }
                if (partstosplit[0].Length == 0) { return false; }
                if (!partstosplit[0].ToUpperInvariant().Equals("OSSPECIALDATA")) { return false; }

                if (partstosplit[1].Length != 5) { return false; }
                if (!IsFirmwareFamily(partstosplit[1])) { return false; }
                familename = partstosplit[1];

                if (partstosplit[2].Length != 8) { return false; }
                if (!IsCorrectFirmwareName(partstosplit[2])) { return false; }
                firmwarename = partstosplit[2];

                return true;
            }

            /// <summary>
            /// Digit-only names are tested first and give 2, standard names give 1, and anything
            /// else gives 0.
            /// </summary>
            public int  GetFirmwareType(string FirmwareName)
            {
                if (IsSonderFirmware(FirmwareName)) { return 2; }
                if (IsStandardFirmware(FirmwareName)) { return 1;  }

                return 0;
            }
        }


        public string Name { get { return _Name; }  set { _Name = value;} }
        public FileInfo FileInfo { get { return _FileInfo; } }
        /// <summary>
        /// The setter ignores null or nonexistent folders and keeps the previous value; otherwise
        /// it stores a new DirectoryInfo for the same full path.
        /// </summary>
        public DirectoryInfo DirectoryInfo { get { return _DirectoryInfo; } set { if (value != null) { if (value.Exists) { _DirectoryInfo = new DirectoryInfo(value.FullName); } } } }
        public eVerwendungsType VerwendungsType { get { return _VerwendungsType; } }

        public bool IsDifferent { get { return _IsDifferent; } }

        public int NumberOfDifferent { get { return _SpecialDataCustomer.NumberOfDifferent; } }
        public void ResetDifference() { _IsDifferent = false; _SpecialDataCustomer.ResetDifference(); }
        public void SetAllToDifferent() { _IsDifferent = true; _SpecialDataCustomer.SetAllToDifferent();  }

        public object Tag { get { return _Tag; } set { _Tag = value; } }

        public bool IsLoaded { get { return _IsLoaded; } }

        public TreeNode InfoNode { get { return _InfoNode; } }
        public void SetInfoNode(ref TreeNode InfoNode) { _InfoNode = InfoNode; }

        public OsSpecialDataCustomer SpecialDataCustomer { get { return _SpecialDataCustomer; } }

        private string _Name = "";
        private FileInfo _FileInfo = null;
        private DirectoryInfo _DirectoryInfo = null;
        private eVerwendungsType _VerwendungsType = eVerwendungsType.IsUnknown;
        private bool _IsDifferent = false;
        private object _Tag = null;
        private bool _IsLoaded = false;
        private TreeNode _InfoNode = null;
        private OsSpecialDataCustomer _SpecialDataCustomer = new OsSpecialDataCustomer();
        public XmlHelperClass XmlHelper = new XmlHelperClass();

        /// <summary>
        /// Replaces the customer built by the field initializer with one that knows this object as
        /// its parent and shares XmlHelper.
        /// </summary>
        public OsSpecialDataInformation()
        {
            _SpecialDataCustomer = new OsSpecialDataCustomer(this);
            _SpecialDataCustomer.SetXmlHelper(ref XmlHelper);
        }

        public void  Clear()
        {
            _SpecialDataCustomer.Clear();
            _VerwendungsType = eVerwendungsType.IsUnknown;
            _IsDifferent = false;
        }

        public bool CheckingData()
        {
            return _SpecialDataCustomer.CheckingData(_VerwendungsType);
        }

        /// <summary>
        /// The usage type is stored before any check, and FileInfo and DirectoryInfo are stored as
        /// soon as the file exists, so a failed load can still change them. IsLoaded reflects only
        /// the last call, and CheckingData later drops entries by the usage stored here.
        /// </summary>
        public bool Load(System.IO.FileInfo SourceFile, eVerwendungsType Verwendung)
        {
            if (SourceFile == null) { return false; }

            _VerwendungsType = Verwendung;

            if (!SourceFile.Exists) { return false; }
            _FileInfo = SourceFile;
            _DirectoryInfo = _FileInfo.Directory;

            if (Verwendung == eVerwendungsType.IsUnknown) { return false; }

            if (!XmlHelper.LoadxmlDoc(_FileInfo)) { return false; }

            XmlNode RootNode = XmlHelper.xmlDoc.DocumentElement;
            
            XmlNode CustomerNode = XmlHelper.GetNode(RootNode, "Customer");
            
            if (CustomerNode == null) { return false; }

            _IsLoaded =_SpecialDataCustomer.Load(CustomerNode,this , ref XmlHelper);

            return _IsLoaded;
        }

        /// <summary>
        /// The new tree is built before RemoveAll empties the document, and the declaration is
        /// inserted ahead of the root so it is written first. Any exception, such as _FileInfo
        /// still being null, makes the method return false, possibly after the in-memory document
        /// has already been replaced.
        /// </summary>
        public bool Save()
        {

            try
            {
                XmlDocument Document = XmlHelper.xmlDoc;

                XmlDeclaration xmldecl = Document.CreateXmlDeclaration("1.0", "utf-8", "yes");
                XmlNode Root = GetRootNode();
                Document.RemoveAll();
                Document.AppendChild(Root);
                Document.InsertBefore(xmldecl, Root);

                Document.Save(_FileInfo.FullName);

                return true;
            }

            catch (System.Exception e )
            {
                string test = e.Message;
                return false;

            }
        }
        /// <summary>
        /// On success the object points at the new file and its folder, so a later Save() writes
        /// there.
        /// </summary>
        public bool Save(FileInfo fileInfo)
        {

            try
            {
                if (fileInfo == null) { return false; }

                XmlDocument Document = XmlHelper.xmlDoc;

                XmlDeclaration xmldecl = Document.CreateXmlDeclaration("1.0", "utf-8", "yes");
                XmlNode Root = GetRootNode();
                Document.RemoveAll();
                Document.AppendChild(Root);
                Document.InsertBefore(xmldecl, Root);

                Document.Save(fileInfo.FullName);
                _FileInfo = new FileInfo( fileInfo.FullName);
                 _DirectoryInfo = new DirectoryInfo(_FileInfo.Directory.FullName);

                return true;
            }

            catch (System.Exception e)
            {
                string test = e.Message;
                return false;

            }
        }

        private XmlNode GetRootNode()
        {
            XmlDocument Document = XmlHelper.xmlDoc;
            XmlNode Root = Document.CreateElement("Os100");
            XmlNode customerNode = _SpecialDataCustomer.GetXml();

            Root.AppendChild(customerNode);

            return Root;
        }

        /// <summary>
        /// Resets first because the lower levels only ever set their flags; without the reset,
        /// entries marked by an earlier comparison would still count as different.
        /// </summary>
        public bool  CheckDifference(OsSpecialDataInformation Source)
        {
            ResetDifference();
            _SpecialDataCustomer.CheckDifference(Source.SpecialDataCustomer);
            _IsDifferent = _SpecialDataCustomer.IsDifferent;
           
            return _IsDifferent;
        }
    }

}
