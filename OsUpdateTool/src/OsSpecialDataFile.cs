/*
 * Describes one special-data file entry read from an XML node. Load reads the Name, FileName,
 * TargetName and hash_sha256 attributes through the shared XmlHelperClass, and ParserFilename
 * derives a two-digit customer id and a Version from the file name. GetXml writes the same four
 * attributes back into a File node, so an entry that is loaded and then written again carries the
 * same values. The directory comes from the owning OsSpecialDataFileList, and when that list has
 * one, a FileInfo for the local copy is built. Equals compares the four attribute values, and
 * IsDifferent is a flag that callers set and clear.
 */
using System;
using System.IO;
using System.Xml;

namespace melleria.Update 
{
    /// <summary>
    /// OsSpecialDataFile is a Helper to manage Versions and CustomerId´s
    /// </summary>
    public class OsSpecialDataFile : System.IEquatable<OsSpecialDataFile>
    {
        /// <summary>
        /// All four string fields start as empty strings, and Load only assigns checked or
        /// defaulted values, so Equals and GetXml never see null here.
        /// </summary>
        private string _Name = "";

        public string Name
        {
            get { return _Name; }
        }

        private string _FileName = "";

        public string FileName
        {
            get { return _FileName; }
        }


        private string _TargetName = "";

        public string TargetName
        {
            get { return _TargetName; }
        }


        private string _hash = "";

        public string Hash
        {
            get { return _hash; }
        }

        /// <summary>
        /// parent is the List where the Configurationfile is in 
        /// </summary>
        private OsSpecialDataFileList _Parent = null;

        /// <summary>
        /// OsSpecialDataFileList is the List where the Configurationfile is in 
        /// </summary>
        public OsSpecialDataFileList Parent
        {
            get { return _Parent; }
        }

        /// <summary>
        /// is the local stored Configuration file different to the file description
        /// </summary>
        private bool _IsDifferent = false;

        /// <summary>
        /// is the local stored Configuration file different to the file description
        /// </summary>
        public bool IsDifferent
        {
            get { return _IsDifferent; }
            // Nothing in this class sets the flag; callers mark a difference here and clear it
            // with ResetDifference.
            set { _IsDifferent = value; }
        }

        /// <summary>
        /// reset the differente flag
        /// </summary>
        public void ResetDifference()
        {
            _IsDifferent = false;
        }

        /// <summary>
        /// Stays null when the parent list has no directory.
        /// </summary>
        private FileInfo _FileInfo = null;

        public FileInfo FileInfo
        {
            get { return _FileInfo; }
        }

        private DirectoryInfo _DirectoryInfo = null;

        public DirectoryInfo DirectoryInfo
        {
            get { return _DirectoryInfo; }
        }

        private Version _version = new System.Version("0.0.0.0");

        public Version Version
        {
            get { return _version; }
        }

        private string _CustomerId = "";

        public string CustomerId
        {
            get { return _CustomerId; }
        }

        private XmlHelperClass _xmlHelper = null;
        public XmlHelperClass XmlHelper
        {
            get { return _xmlHelper; }
        }
        /// <summary>
        /// Lets GetXml work on an entry that was created without Load.
        /// </summary>
        public void SetXmlHelper(ref XmlHelperClass HelperClass)
        {
            _xmlHelper = HelperClass;
        }

        public OsSpecialDataFile()
        {
        }


        /// <summary>
        /// Returns false when any argument is null, a required attribute is empty or the file name
        /// does not match the Name_NN_Version pattern.
        /// </summary>
        public bool Load(System.Xml.XmlNode Root, OsSpecialDataFileList Parent, ref XmlHelperClass xmlHelper)
        {
            if (Root == null)
                return false;

            if (Parent == null)
                return false;

            if (xmlHelper == null)
                return false;


            // Parent, helper and directory are stored before the attributes are checked, so a Load
            // that later returns false can still leave these three set while the name fields keep
            // their old values.
            _Parent = Parent;
            _xmlHelper = xmlHelper;

            _DirectoryInfo = _Parent.DirectoryInfo;

            string name = "";
            string filename = "";
            string targetname = "";
            string hash = "";

            name = _xmlHelper.GetAttributeValue(Root, "Name"); 
            filename = _xmlHelper.GetAttributeValue(Root, "FileName");
            targetname = _xmlHelper.GetAttributeValue(Root, "TargetName");
            // The hash attribute is optional and is not checked for emptiness like the three
            // before it.
            hash = _xmlHelper.GetAttributeValue(Root, "hash_sha256");

            if (String.IsNullOrEmpty(name))
                return false;
            if (String.IsNullOrEmpty(filename))
                return false;
            if (String.IsNullOrEmpty(targetname))
                return false;
            

            // Runs before the name fields are assigned, so a rejected file name leaves Name,
            // FileName, TargetName and Hash unchanged, although CustomerId and Version may already
            // have been overwritten by the parser.
            if (!ParserFilename(filename))
                return false;


            _Name = name;
            _FileName = filename;
            _TargetName = targetname;
            // A missing hash becomes an empty string, which keeps the _hash.Equals call in Equals
            // from running on null.
            _hash = hash ?? "";
            if (_DirectoryInfo != null)
            {
                // Joins the list's directory with the relative file name, e.g. Data and
                // Config_07_1.2.3.4.xml give Data\Config_07_1.2.3.4.xml.
                string TotalFileName = Path.Combine(_DirectoryInfo.FullName, _FileName);
                _FileInfo = new System.IO.FileInfo(TotalFileName);
            }

            return true;
        }


        /// <summary>
        /// Call only after Load or SetXmlHelper has supplied the helper, which builds the node and
        /// each attribute; the result is null when the helper produces no node.
        /// </summary>
        public virtual System.Xml.XmlNode GetXml()
        {
            System.Xml.XmlNode fileNode = _xmlHelper.ErzeugeXmlNode("File");
            if (fileNode == null)
                return null;

            fileNode.Attributes.Append(_xmlHelper.ErzeugeXmlAttribute("Name", _Name));
            fileNode.Attributes.Append(_xmlHelper.ErzeugeXmlAttribute("FileName", _FileName));
            fileNode.Attributes.Append(_xmlHelper.ErzeugeXmlAttribute("TargetName", _TargetName));
            fileNode.Attributes.Append(_xmlHelper.ErzeugeXmlAttribute("hash_sha256", _hash));

            return fileNode;
        }

        /// <summary>
        /// reads the CustomerId and the Version from the file name
        /// </summary>
        private bool ParserFilename(string filename)
        {
            if (String.IsNullOrEmpty(filename))
                return false;

            string namepart = Path.GetFileNameWithoutExtension(filename);
            string[] parts = namepart.Split(new char[] { '_' });
            if (parts.Length < 3)
                return false;

            // The customer id is the second-to-last part and the version the last, so the leading
            // name may contain underscores: Special_Data_07_2.0 splits into Special, Data, 07 and
            // 2.0.
            int customerIndex = parts.Length - 2;
            if (parts[customerIndex].Length != 2)
                return false;

            int customerId = 0;
            if (!int.TryParse(parts[customerIndex], out customerId))
                return false;
            // -1 passes the two-character check and parses, so this sign test is what rejects it.
            if (customerId < 0)
                return false;
            if (customerId > 99)
                return false;

            // The text is kept rather than the parsed int, so 07 stays 07.
            _CustomerId = parts[customerIndex];

            int versionIndex = parts.Length - 1;
            if (String.IsNullOrEmpty(parts[versionIndex]))
                return false;
            // TryParse writes straight into _version and needs at least major.minor, so a last
            // part such as 2 fails and leaves _version null.
            if (!System.Version.TryParse(parts[versionIndex], out _version))
                return false;

            return true;
        }

        /// <summary>
        /// Ordinal, case-sensitive comparison of the four attribute values; CustomerId and Version
        /// follow from FileName, and Parent, FileInfo and IsDifferent are not compared.
        /// </summary>
        public bool Equals(OsSpecialDataFile other)
        {
            if (other == null)
                return false;
            if (!_Name.Equals(other.Name))
                return false;
            if (!_FileName.Equals(other.FileName))
                return false;
            if (!_TargetName.Equals(other.TargetName))
                return false;
            if (!_hash.Equals(other.Hash))
                return false;

            return true;
        }
    }
}
