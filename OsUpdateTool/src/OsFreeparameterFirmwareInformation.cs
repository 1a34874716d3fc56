/*
 * Describes one free-parameter file of a family: its firmware name, file name and monitor type,
 * where the file lies under the family directory, and a version taken from the file name. Load
 * fills an instance from an XML node. It rejects the node unless the file name yields a family
 * name and firmware name that match the parent family and the Name attribute. GetXml writes the
 * same three attributes back, so a saved node can be read again. The copy constructor builds an
 * instance for another parent from an existing one. The XML helper must be set, by Load or
 * SetXmlHelper, before GetXml is called.
 */
using System;
using System.Linq;


using melleria.Update;
using System.Xml;
using System.IO;

namespace melleria.Update
{
    public class OsFreeparameterFirmwareInformation
    {

        #region Properties
        public string Name { get { return _Name; } }

        public string FileName { get { return _FileName; } }

        public string OsMonitorType { get { return _OsMonitorType; } }

        public FileInfo FileInfo { get { return _FileInfo; } }

        public DirectoryInfo DirectoryInfo { get { return _DirectoryInfo; } }

        public OsFreeparameterFamilyInformation Parent { get { return _Parent; } set { _Parent = value; } }

        public eVerwendungsType VerwendungsType { get { return _VerwendungsType; } }

        public bool IsDifferent { get { return _IsDifferent; } set { _IsDifferent = value; } }

        /// <summary>
        /// Flag zurücksetzen
        /// </summary>
        public void ResetDifference() { _IsDifferent = false; }

        /// <summary>
        /// Objekt zum Speichern von Attributen im Zusammenhang mit der Update Aktion (z.B. Controls für Anzeige)
        /// </summary>
        public object Tag { get { return _Tag; } set { _Tag = value; } }


       public Version Version { get { return _Version; } }

       public XmlHelperClass XmlHelper { get { return _xmlHelper; } }

       /// <summary>
       /// XmlHelper setzen
       /// </summary>
       /// <param name="HelperClass"></param>
       public void SetXmlHelper(ref XmlHelperClass HelperClass)
      {
         _xmlHelper = HelperClass;
      }


        #endregion

        #region Variables
        private string _Name = "";

        private string _FileName = "";

        private string _OsMonitorType = "";

        private FileInfo _FileInfo = null;

        private DirectoryInfo _DirectoryInfo = null;

        private OsFreeparameterFamilyInformation _Parent = null;

        private eVerwendungsType _VerwendungsType = eVerwendungsType.IsUnknown;

        private bool _IsDifferent = false;

        private object _Tag = null;

        /// <summary>
        /// Default kept whenever no version can be read from the file name; ParseVersion returns
        /// the same value for such names.
        /// </summary>
        private Version _Version = new Version(1, 0, 0, 0);

        private XmlHelperClass _xmlHelper = null;
        #endregion

        #region Costructors
        public OsFreeparameterFirmwareInformation()
        {
        }

        /// <summary>
        /// Takes name, file name and monitor type from Source but places the file under the new
        /// parent's directory, so the same file name resolves to a different path; if either
        /// argument is null the instance keeps its defaults.
        /// </summary>
        public OsFreeparameterFirmwareInformation(OsFreeparameterFamilyInformation Parent, OsFreeparameterFirmwareInformation Source)
        {
            if (Parent == null) return;
            if (Source == null) return;

            this._Parent = Parent;

            this._Name = Source.Name;
            this._FileName = Source.FileName;
            this._OsMonitorType = Source.OsMonitorType;
            this._Version = ParseVersion(this._FileName);
            this._DirectoryInfo = new DirectoryInfo(_Parent.DirectoryInfo.FullName);
            this._FileInfo = new FileInfo(this._DirectoryInfo.FullName + "\\" + _FileName);
        }
        #endregion

        #region Methods
        public bool Load(System.Xml.XmlNode Root, OsFreeparameterFamilyInformation Parent, ref XmlHelperClass xmlHelper)
        {
            if (Root == null) return false;
            if (Parent == null) return false;
            if (xmlHelper == null) return false;


            this._Parent = Parent;
            this._VerwendungsType = this._Parent.VerwendungsType;
            this._xmlHelper = xmlHelper;
            // The file path is built from the parent's directory, so the parent must have its
            // DirectoryInfo set before its children are loaded.
            this._DirectoryInfo = _Parent.DirectoryInfo;

            string strName = "";
            string strFileName = "";
            string strOsMonitorType = "";

            strName = _xmlHelper.GetAttributeValue(Root, "Name");
            strFileName = _xmlHelper.GetAttributeValue(Root, "FileName");
            strOsMonitorType = _xmlHelper.GetAttributeValue(Root, "OsMonitorType");

            OsFreeParameterInformation.NamesTester namesTester = new OsFreeParameterInformation.NamesTester();
            // Name and OsMonitorType are stored before the file name is checked, so a Load that
            // fails at a later step leaves them changed.
            if (!namesTester.IsCorrectFirmwareName(strName)) return false;
            this._Name = strName;
            this._OsMonitorType = strOsMonitorType;

            string familyName = "";
            string firmwareName = "";

            if (!namesTester.IsCorrectFileName(strFileName, out familyName, out firmwareName)) return false;
            // Both comparisons ignore case: a family part of fm210 matches a parent named FM210.
            if (!this._Parent.Name.ToUpper().Equals(familyName.ToUpper())) return false;
            if (!this._Name.ToUpper().Equals(firmwareName.ToUpper())) return false;

            this._FileName = strFileName;
            this._FileInfo = new FileInfo(this._DirectoryInfo.FullName + "\\" + this._FileName);

            this._Version = ParseVersion(this._FileName);

            return true;
        }

        /// <summary>
        /// XmlNode (dieser Instanz) erzeugen
        /// </summary>
        /// <returns></returns>
        public virtual XmlNode GetXml()
        {
            // Version is not written; it is derived again from FileName when the node is loaded.
            XmlNode erg = _xmlHelper.ErzeugeXmlNode("Firmware");
            if (erg == null) return null;

            erg.Attributes.Append(_xmlHelper.ErzeugeXmlAttribute("Name", _Name));
            erg.Attributes.Append(_xmlHelper.ErzeugeXmlAttribute("FileName", _FileName));
            erg.Attributes.Append(_xmlHelper.ErzeugeXmlAttribute("OsMonitorType", _OsMonitorType));

            return erg;
        }


        /// <summary>
        /// ermittelt die Version aus dem Dateinamen der OsFreeParameter-Datei
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        private Version ParseVersion(string filename)
        {
            Version erg = new Version(1, 0, 0, 0);
            if (string.IsNullOrEmpty(filename)) return erg;

            // "OsFreeParameter_FM210_FM21001A_1.2.4.xml"
            // Dateinamen ohne Extension
            string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(filename);

            // an '_' trennen
            string[] splitted = fileNameWithoutExtension.Split('_');
            // Only names with exactly four underscore-separated parts carry a version; any other
            // shape, such as one with an extra underscore inside the firmware part, returns
            // 1.0.0.0.
            if (splitted.Length == 4)
            {
                // Version
                string version = splitted[3];
                // Version.TryParse needs at least major and minor, so a part such as 1 fails and
                // yields 1.0.0.0.
                if (!Version.TryParse(version, out erg)) return new Version(1, 0, 0, 0);

                // [Major] <.> [Minor] <.> [Build] <.> [Revision]
                // OsFreeParameter_FM210_FM21001A_1.2.4
                if (erg.Major == -1) return new Version(1, 0, 0, 0);
                if (erg.Minor == -1) return new Version(erg.Major, 0, 0, 0);
                if (erg.Build == -1) return new Version(erg.Major, erg.Minor, 0, 0);
                if (erg.Revision == -1) return new Version(erg.Major, erg.Minor, erg.Build, 0);

            }
            return erg;
        }
        #endregion
    }
}
