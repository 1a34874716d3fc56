using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace melleria.Os32PlugIns.Monitor
{
    /// <summary>
    /// The MonitorFile and MonitorFileList that the Standard2 chain (PN350) calls: the list of
    /// Os100MonitorStandard2.xml (Os100/Monitoring/Monitor/FileList/Family/Firmware), one
    /// MonitorFileDirectory per family and one MonitorFile per firmware. The older classes of
    /// these names (MonitorFile.cs, MonitorFileList.cs) stay out of the build (README).
    /// </summary>
    public class MonitorFile
    {
        public string Name { get { return _Name; } }

        public string FileName { get { return _FileName; } }

        public eOsMonitorType OsMonitorType { get { return _OsMonitorType; } }

        /// <summary>
        /// The file in the family's directory, refreshed, as the program writes it; null while the
        /// directory is not known.
        /// </summary>
        public FileInfo FileInfo
        {
            get
            {
                if (_FileInfo != null)
                {
                    _FileInfo.Refresh();
                }
                return _FileInfo;
            }
        }

        private string _Name = "";
        private string _FileName = "";
        private eOsMonitorType _OsMonitorType = eOsMonitorType.Standard2;
        private FileInfo _FileInfo = null;
        private MonitorXmlHelper _XmlHelper = new MonitorXmlHelper();

        public MonitorFile()
        {
        }

        public MonitorFile(string Name, string FileName, eOsMonitorType OsMonitorType, MonitorFileDirectory Directory)
        {
            _Name = Name.ToUpper();
            _FileName = FileName;
            _OsMonitorType = OsMonitorType;
            SetFileInfo(Directory);
        }

        /// <summary>
        /// Reads a Firmware node (Name, FileName, OsMonitorType) of the file list.
        /// </summary>
        public bool LoadXml(XmlNode FirmwareNode, MonitorFileDirectory Directory)
        {
            _Name = _XmlHelper.GetAttributeValue(FirmwareNode, "Name").ToUpper();
            _FileName = _XmlHelper.GetAttributeValue(FirmwareNode, "FileName");
            if (string.IsNullOrEmpty(_Name) || string.IsNullOrEmpty(_FileName))
            {
                return false;
            }
            if (!Enum.TryParse(_XmlHelper.GetAttributeValue(FirmwareNode, "OsMonitorType"), true, out _OsMonitorType))
            {
                return false;
            }
            SetFileInfo(Directory);
            return _FileInfo != null;
        }

        public XmlNode GetFirmwareNode()
        {
            XmlNode Node = _XmlHelper.XmlDoc.CreateElement("Firmware");
            Node.Attributes.Append(_XmlHelper.ErzeugeXmlAttribute("Name", _Name));
            Node.Attributes.Append(_XmlHelper.ErzeugeXmlAttribute("FileName", _FileName));
            Node.Attributes.Append(_XmlHelper.ErzeugeXmlAttribute("OsMonitorType", _OsMonitorType.ToString()));
            return Node;
        }

        private void SetFileInfo(MonitorFileDirectory Directory)
        {
            if (Directory == null || Directory.DirectoryInfo == null)
            {
                return;
            }
            _FileInfo = new FileInfo(Path.Combine(Directory.DirectoryInfo.FullName, _FileName));
        }
    }

    public class MonitorFileList
    {
        /// <summary>
        /// The folder of the list file (Os100\Monitoring\Monitor); the families' folders lie in it.
        /// </summary>
        public DirectoryInfo DirectoryInfo { get { return _DirectoryInfo; } }

        /// <summary>
        /// The list file itself (Os100MonitorStandard2.xml).
        /// </summary>
        public FileInfo FileInfo { get { return _FileInfo; } }

        /// <summary>
        /// Keyed by family like the family list: the first five characters, in any case.
        /// </summary>
        public SortedDictionary<string, MonitorFileDirectory> Directories { get { return _Directories; } }

        private DirectoryInfo _DirectoryInfo = null;
        private FileInfo _FileInfo = null;
        private SortedDictionary<string, MonitorFileDirectory> _Directories =
            new SortedDictionary<string, MonitorFileDirectory>(new OsMonitorUnitFamilyListStandard2.FamilyComparer());
        private MonitorXmlHelper _XmlHelper = new MonitorXmlHelper();

        public bool Exist(string Name)
        {
            return _Directories.ContainsKey(Name);
        }

        /// <summary>
        /// Takes the folder of the file, then its families; false when the file is missing or not
        /// a list.
        /// </summary>
        public bool Load(FileInfo FileList)
        {
            _Directories.Clear();
            if (FileList == null)
            {
                return false;
            }
            _FileInfo = FileList;
            _DirectoryInfo = FileList.Directory;
            if (!FileList.Exists || !_XmlHelper.LoadxmlDoc(FileList))
            {
                return false;
            }
            XmlNode Node = _XmlHelper.XmlDoc.DocumentElement;
            foreach (string Name in new string[] { "Monitoring", "Monitor", "FileList" })
            {
                Node = _XmlHelper.GetNode(Node, Name);
                if (Node == null)
                {
                    return false;
                }
            }
            foreach (XmlNode FamilyNode in Node.ChildNodes)
            {
                MonitorFileDirectory Directory = new MonitorFileDirectory(this);
                if (FamilyNode.Name.Equals("Family") && Directory.Load(FamilyNode, this) && !Exist(Directory.Name))
                {
                    _Directories.Add(Directory.Name, Directory);
                }
            }
            return true;
        }
    }
}
