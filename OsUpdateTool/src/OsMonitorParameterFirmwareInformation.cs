/*
 * Describes one firmware entry of a family: its name, its file name, a monitor type text and the
 * file's location in the family folder. Load reads the Name, FileName and OsMonitorType attributes
 * and accepts the entry only when the name and file name pass NamesTester and both name the same
 * family and firmware. It then builds the FileInfo that the family checks for existence. GetXml
 * writes the three attributes back unchanged, and IsDifferent is set by the family during
 * comparisons.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;

namespace melleria.Update
{
    public class OsMonitorParameterFirmwareInformation
    {
        private String _Name = "";
        public String Name
        {
            get { return _Name; }
        }

        //================================================================================
        // FileName
        String _FileName = "";
        public String FileName
        {
            get 
            {
                return _FileName;
            }
        }

        String _OsMonitorType = "";
        public String OsMonitorType
        {
            get 
            {
                return _OsMonitorType;
            }
        }

        //================================================================================
        // Datei-Information und Directory-Information
        //
        private FileInfo _FileInfo = null;
        public FileInfo FileInfo
        {
            get
            {
                return _FileInfo;
            }
        }

        private DirectoryInfo _DirectoryInfo = null;
        public DirectoryInfo DirectoryInfo
        {
            get
            {
                return _DirectoryInfo;
            }
        }

        //================================================================================
        // Parent
        private OsMonitorParameterFamilyInformation _Parent = null;
        public OsMonitorParameterFamilyInformation Parent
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

        //================================================================================
        // VerwendungsType
        // 
        private eVerwendungsType _VerwendungsType = eVerwendungsType.IsUnknown;
        public eVerwendungsType VerwendungsType
        {
            get { return _VerwendungsType; }
        }

        //================================================================================
        // IsDifferent
        // im Falle eines anderen Monitors   oder eines anderen Zeitstempels
        private bool _IsDifferent = false;
        public bool IsDifferent
        {
            get { return _IsDifferent; }  
            // The public setter lets the family mark this entry in CheckDifference and
            // SetAllToDifferent.
            set { _IsDifferent = value; } 
        }
        public void ResetDifference()
        {
            _IsDifferent = false;
        }


        //================================================================================
        // Tag
        private object _Tag = null;
        public object Tag
        {
            get { return _Tag; }
            set { _Tag = value; }
        }

        private Version _Version = new Version(1, 0, 0, 0);
        public Version Version
        {
            get { return _Version; }
        }

        //================================================================================
        // XmlHelper
        private XmlHelperClass _xmlHelper = null;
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
    

        //================================================================================
        // New Instanz
        //
        public OsMonitorParameterFirmwareInformation()
        {
        }

        //================================================================================
        // New Instanz
        //
        public OsMonitorParameterFirmwareInformation(OsMonitorParameterFamilyInformation Parent, OsMonitorParameterFirmwareInformation Source)
        {
            // With a null argument the object stays empty. The name, file name and monitor type
            // are copied from Source, and the file path is rebuilt under this parent's folder, so
            // Parent.DirectoryInfo must be set.
            if (Parent == null) return;
            if (Source == null) return;

            _Parent = Parent;
            _Name = Source.Name;
            _FileName = Source.FileName;
            _OsMonitorType = Source.OsMonitorType;
            _DirectoryInfo = new DirectoryInfo(_Parent.DirectoryInfo.FullName);
            _FileInfo = new FileInfo(_DirectoryInfo.FullName + "\\" + _FileName);
        }


        /// <summary>
        /// All three arguments must be non-null. The entry's folder is the family's DirectoryInfo,
        /// which Family.Load sets before loading its children.
        /// </summary>
        public bool Load(XmlNode Root, OsMonitorParameterFamilyInformation Parent, ref XmlHelperClass xmlHelper)
        {
            if (Root == null) return false;
            if (Parent == null) return false;
            if (xmlHelper == null) return false;
            _Parent = Parent;
            _VerwendungsType = _Parent.VerwendungsType;
            _xmlHelper = xmlHelper;
            _DirectoryInfo = _Parent.DirectoryInfo;

            String Firmware = "";
            String FileName = "";
            String OsMonitorType = "";

            Firmware = _xmlHelper.GetAttributeValue(Root, "Name");
            FileName = _xmlHelper.GetAttributeValue(Root, "FileName");
            OsMonitorType = _xmlHelper.GetAttributeValue(Root, "OsMonitorType");

            OsMonitorParameterInformation.NamesTester nt = new OsMonitorParameterInformation.NamesTester();
            // Example: Name AB12345C with FileName OsMonitorFile_AB123_AB12345C.xml loads inside
            // family AB123 and points to that file in the family folder. The same file name is
            // rejected under Name 12345678 or in family AB124. OsMonitorType is stored without any
            // check.
            if (!nt.IsCorrectFirmwareName(Firmware)) return false;
            _Name = Firmware;
            _OsMonitorType = OsMonitorType;

            String Family = "";
            String FirmwareFileTest = "";
            if (!nt.IsCorrectFileName(FileName, out Family, out FirmwareFileTest)) return false;
            // Both comparisons ignore case, so the file name may differ in case from the
            // attributes.
            if (!_Parent.Name.ToUpper().Equals(Family.ToUpper())) return false;
            if (!_Name.ToUpper().Equals(FirmwareFileTest.ToUpper())) return false;

            _FileName = FileName;
            _FileInfo = new FileInfo(_DirectoryInfo.FullName + "\\" + _FileName);

            return true;
        }


        /// <summary>
        /// Writes exactly the attribute values that Load read; returns null if the helper cannot
        /// create the element.
        /// </summary>
        public virtual XmlNode GetXml()
        {
            XmlNode FirmwareX = _xmlHelper.ErzeugeXmlNode("Firmware");
            if (FirmwareX == null) return null;

            FirmwareX.Attributes.Append(_xmlHelper.ErzeugeXmlAttribute("Name", _Name));
            FirmwareX.Attributes.Append(_xmlHelper.ErzeugeXmlAttribute("FileName", _FileName));
            FirmwareX.Attributes.Append(_xmlHelper.ErzeugeXmlAttribute("OsMonitorType", _OsMonitorType));

            return FirmwareX;
        }


        /// <summary>
        /// Version aus dem Dateinamen
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        private Version ParseVersion(string filename)
        {

            Version Standard = new Version( 1, 0, 0, 0);
            if (String.IsNullOrEmpty(filename)) return Standard;

            string text0 = Path.GetFileNameWithoutExtension(filename); // filename ohne Erweiterung   xxx_yyy_zzzz.extension

            string[] text1 = text0.Split('_');
            if (text1.Length == 4)
            {
                String Versionstext = text1[3];

                // A failed TryParse sets Standard to null, which is why a new default is returned
                // here instead of Standard.
                if(!Version.TryParse( Versionstext , out Standard))
                {
                    return new Version(1, 0, 0, 0);
                }
                if (Standard.Major == -1)
                {
                    return new Version(1, 0, 0, 0);
                }

                if (Standard.Minor == -1)
                {
                    return new Version(Standard.Major, 0, 0, 0);
                }

                if (Standard.Build == -1)
                {
                    return new Version(Standard.Major,Standard.Minor, 0, 0);
                }

                if (Standard.Revision == -1)
                {
                    return new Version(Standard.Major, Standard.Minor, Standard.Build, 0);
                }

            }
            return Standard;
        }



    }
}
