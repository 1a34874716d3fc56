/*
 * Holds the customer section of a special-data XML file: a two-digit Id and the list of files
 * under it, read from and written back to a Customer element. Load takes the owning
 * OsSpecialDataInformation, its folder and the shared XmlHelperClass, then hands the FileList
 * element to OsSpecialDataFileList. Difference checks and resets are passed down to that list, and
 * the count and flag it produces are copied up here.
 */
using System.IO;
using System.Xml;

namespace melleria.Update
{
    public  class OsSpecialDataCustomer 
    {
        public string Id { get { return _Id; } }
        public DirectoryInfo DirectoryInfo { get { return _DirectoryInfo; } }
        public OsSpecialDataInformation Parent { get { return _Parent; } }
        public OsSpecialDataFileList FileList { get { return _FileList; } }
        public bool IsDifferent { get { return _IsDifferent; } }

        public void ResetDifference() { _IsDifferent = false; _NumberOfDifferent = 0; _FileList.ResetDifference(); }
        public void SetAllToDifferent() { _IsDifferent = true; _FileList.SetAllToDifferent(); _NumberOfDifferent = _FileList.NumberOfDifferent;   }
        public int NumberOfDifferent { get { return _NumberOfDifferent; } }

        /// <summary>
        /// Clears only the count, not the flag, and the list never clears its own flag either, so
        /// callers reset first. A missing source or an empty own list marks this customer as
        /// different with a count of zero.
        /// </summary>
        public bool CheckDifference(OsSpecialDataCustomer Source)
        {
            _NumberOfDifferent = 0;

            if (Source == null) { _IsDifferent = true; return _IsDifferent; }
            if (_FileList.Entries.Count == 0) { _IsDifferent = true; return _IsDifferent; }
            
            _FileList.CheckDifference(Source.FileList);
            _NumberOfDifferent = _FileList.NumberOfDifferent;
            _IsDifferent = _FileList.IsDifferent;

            return _IsDifferent;
        }

        public XmlHelperClass XmlHelper { get { return _xmlHelper; } }
        /// <summary>
        /// The helper is passed to the list too, so both build XML with the same instance; GetXml
        /// needs a helper set here or by Load.
        /// </summary>
        public void SetXmlHelper(ref XmlHelperClass HelperClass)
        {
            _xmlHelper = HelperClass;
            _FileList.SetXmlHelper(ref HelperClass);
        }

        private string _Id = "00";
        private DirectoryInfo _DirectoryInfo = null;
        private OsSpecialDataInformation _Parent = null;
        private OsSpecialDataFileList _FileList = new OsSpecialDataFileList();
        private bool _IsDifferent = false;
        private int _NumberOfDifferent = 0;
        private XmlHelperClass _xmlHelper = null;

        public OsSpecialDataCustomer(){ }

        public OsSpecialDataCustomer(OsSpecialDataInformation Parent) { _Parent = Parent;}


        public bool CheckingData(eVerwendungsType VerwendungsType)
        {
            return _FileList.CheckingData(VerwendungsType);
        }
        public void Clear()
        {
            _Id = "";
            _FileList.Clear();
            _IsDifferent = false;
            _NumberOfDifferent = 0;
        }

        /// <summary>
        /// The directory is taken from the parent, so the parent's directory must be set before
        /// this call. Because _Id is passed by ref, a rejected Id leaves _Id empty rather than
        /// keeping the previous value.
        /// </summary>
        public bool Load(XmlNode Root, OsSpecialDataInformation Parent, ref XmlHelperClass xmlHelper)
        {
            if (Root == null) { return false; }
            if (Parent == null) { return false; }
            if(xmlHelper == null) { return  false; }
            
            _Parent = Parent;
            _xmlHelper = xmlHelper;

            _DirectoryInfo = _Parent.DirectoryInfo;

            string attributevalue = _xmlHelper.GetAttributeValue(Root, "Id");
            if (attributevalue == null) { return false; }
            if (!ParseCustomerId(attributevalue, ref _Id)) { return false; }

            XmlNode FileListNode = _xmlHelper.GetNode(Root, "FileList");
            if (FileListNode == null) { return false; }

            return _FileList.Load(FileListNode, this, ref xmlHelper);

        }

        virtual public XmlNode GetXml()
        {
            XmlNode Root = _xmlHelper.ErzeugeXmlNode("Customer");
            if (Root == null) { return null; }

            XmlAttribute Idattribute = _xmlHelper.ErzeugeXmlAttribute("Id", _Id);
            Root.Attributes.Append(Idattribute);

            XmlNode FilelistNode = _FileList.GetXml();
            if (FilelistNode != null) { Root.AppendChild(FilelistNode); }

            return Root;
        }

        /// <summary>
        /// Accepts exactly two characters that parse as an int from 0 to 99. For example, "07"
        /// gives Target "07", while "-1" parses to -1 and is rejected. Target is emptied first, so
        /// it is "" on every failure.
        /// </summary>
        private bool ParseCustomerId(string Source, ref string Target)
        {
            Target = "";
            if (string.IsNullOrEmpty(Source)) { return false; }
            if (Source.Length != 2) { return false; }

            int val = 0; 
            if (!int.TryParse(Source, out val)) { return false; }
            if (val < 0){ return false; }
            if (val > 99) { return false; }

            Target = Source;
            return true;
        }
    }
}
