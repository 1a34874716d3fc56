/*
 * Reads a monitor description from an XML file and wraps one family object loaded from that same
 * file. Load walks from the document element to Monitoring and then to Monitor, copies the Monitor
 * attributes into the read-only properties and checks the required ones. It then picks the family
 * type from the Class attribute and lets that object load the file itself. Save and Update later
 * branch on the runtime type name of the stored family, so they need a successful Load first and
 * only act for the three family types named there.
 */
using melleria.Os32PlugIns.Wrapper;
using System;
using System.IO;
using System.Xml;

namespace melleria.Os32PlugIns.Monitor
{
    public class MonitorFile
    {
        public string FileVersion { get { return _FileVersion; } }
        public string PlugIn { get { return _PlugIn; } }
        public string Class { get { return _Class; } }
        public string FileName { get { return _FileName; } }
        public string Path { get { return _Path; } }
        public FileInfo FileInfo { get { return _FileInfo; } }
        public object Family { get { return _Family; } }

        private string _FileVersion = "0.0.0.0";
        private string _PlugIn = "";
        private string _Class = "";
        /// <summary>
        /// FileName and Path start empty, so Load fails unless the Monitor element supplies both
        /// with non-empty values; FileName is the key MonitorFileList stores each file under.
        /// </summary>
        private string _FileName = "";
        private string _Path = "";
        private FileInfo _FileInfo = null;
        /// <summary>
        /// Holds a MonitorDS230FamilyBase, MonitorDS230ErrorFamilyBase or MonitorFamilyBase once a
        /// Load succeeds in the family step, and is null before that; Save and Update test for null
        /// before casting it.
        /// </summary>
        private object _Family = null;      // das darf niemals public sein !

        private XmlDocument _xmlDoc = new XmlDocument();

        public MonitorFile()
        {
        }

        /// <summary>
        /// A null or empty path returns false; any other path goes to the FileInfo overload, so the
        /// same checks and exceptions apply.
        /// </summary>
        public bool Load(string FullFilePath)
        {
            if (string.IsNullOrEmpty(FullFilePath))
            {
                return false;
            }
            return Load(new FileInfo(FullFilePath));
        }

        /// <summary>
        /// Returns false for a null or missing file and for any missing element or required
        /// attribute. Malformed XML is not caught here, so the exception from XmlDocument.Load
        /// reaches the caller.
        /// </summary>
        public bool Load(FileInfo FileInformation)
        {
            if (FileInformation == null)
            {
                return false;
            }

            if (!FileInformation.Exists)
            {
                return false;
            }
            // Stores a new FileInfo for the same path rather than the caller's object; this
            // instance is what the chosen family receives in its own Load.
            _FileInfo = new FileInfo(FileInformation.FullName);

            _xmlDoc.Load(_FileInfo.FullName);
            XmlNode nodeDocumentElement = _xmlDoc.DocumentElement;

            XmlNode nodeMonitoring;
            // GetXmlNode looks only at direct children, so the file must have Monitoring directly
            // under the root element and Monitor directly under Monitoring; the root element's own
            // name is not checked.
            nodeMonitoring = GetXmlNode(nodeDocumentElement, "Monitoring");
            if (nodeMonitoring == null)
            {
                return false;
            }

            XmlNode nodeMonitor;
            nodeMonitor = GetXmlNode(nodeMonitoring, "Monitor");
            if (nodeMonitor == null)
            {
                return false;
            }

            // Attributes other than the five listed are ignored, and PlugIn and Class may be
            // absent.
            foreach (XmlAttribute atr in nodeMonitor.Attributes)
            {
                switch (atr.Name)
                {
                    case "FileVersion":
                        _FileVersion = atr.InnerText;
                        break;

                    case "PlugIn":
                        _PlugIn = atr.InnerText;
                        break;

                    case "Class":
                        _Class = atr.InnerText;
                        break;

                    case "FileName":
                        _FileName = atr.InnerText;
                        break;

                    case "Path":
                        _Path = atr.InnerText;
                        break;
                }
            }
            if (string.IsNullOrEmpty(_FileVersion))
            {
                return false;
            }
            if (string.IsNullOrEmpty(_FileName))
            {
                return false;
            }
            if (string.IsNullOrEmpty(_Path))
            {
                return false;
            }

            XmlNode nodeFamily;
            nodeFamily = GetXmlNode(nodeMonitoring, "Family");
            if (nodeMonitor == null)
            {
                return false;
            }

            // An empty or unrecognised Class, including a missing attribute, falls to the default
            // MonitorFamilyBase. The family reads the same file again, and if its Load fails this
            // method returns false without assigning _Family.
            switch (_Class)
            {
                case "MonitorDS230Family":
                    MonitorDS230FamilyBase mo;
                    mo = new MonitorDS230FamilyBase();
                    if (!mo.Load(_FileInfo))
                    {
                        return false;
                    }
                    _Family = mo;
                    break;

                case "MonitorDS230ErrorFamily":
                    MonitorDS230ErrorFamilyBase moe;
                    moe = new MonitorDS230ErrorFamilyBase();
                    if (!moe.Load(_FileInfo))
                    {
                        return false;
                    }
                    _Family = moe;
                    break;

                default:
                    MonitorFamilyBase moo;
                    moo = new MonitorFamilyBase();
                    if (!moo.Load(_FileInfo))
                    {
                        return false;
                    }
                    _Family = moo;
                    break;
            }

            return true;
        }

        /// <summary>
        /// Returns the first direct child of Root whose qualified name equals Name exactly
        /// (ordinal, case-sensitive), or null when none does; grandchildren are not searched.
        /// </summary>
        private XmlNode GetXmlNode(XmlNode Root, string Name)
        {
            XmlNode ret = null;
            foreach (XmlNode itemNode in Root.ChildNodes)
            {
                if (itemNode.Name.Equals(Name))
                {
                    ret = itemNode;
                    break;
                }
            }

            return ret;
        }

        /// <summary>
        /// The family object, not this class, writes the file. Returns false when nothing was
        /// loaded or when the runtime type name is none of the three; a subclass of them also gives
        /// false, since GetType().Name yields the derived name.
        /// </summary>
        public bool Save()
        {
            if (_Family == null)
            {
                return false;
            }

            switch (_Family.GetType().Name)
            {
                case "MonitorDS230FamilyBase":
                    MonitorDS230FamilyBase mdf;
                    mdf = (MonitorDS230FamilyBase)_Family;
                    return mdf.Save();

                case "MonitorDS230ErrorFamilyBase":
                    MonitorDS230ErrorFamilyBase mef;
                    mef = (MonitorDS230ErrorFamilyBase)_Family;
                    return mef.Save();

                case "MonitorFamilyBase":
                    MonitorFamilyBase mfb;
                    mfb = (MonitorFamilyBase)_Family;
                    return mfb.Save();
            }
            return false;
        }

        /// <summary>
        /// Source must not be null, as its Family is read directly. Both families must exist and
        /// share the same runtime type name. The results of the family Update calls are not
        /// inspected, so true only means the types matched one of the listed names.
        /// </summary>
        public bool Update(MonitorFile Source)
        {
            if (Source.Family == null)
            {
                return false;
            }
            if (_Family == null)
            {
                return false;
            }

            string SourceType;
            SourceType = Source.Family.GetType().Name;
            string TargetType;
            TargetType = _Family.GetType().Name;
            if (!TargetType.Equals(SourceType))
            {
                return false;
            }
            switch (TargetType)
            {
                case "MonitorDS230FamilyBase":
                    MonitorDS230FamilyBase src;
                    src = (MonitorDS230FamilyBase)Source.Family;
                    MonitorDS230FamilyBase tgt;
                    tgt = (MonitorDS230FamilyBase)_Family;
                    tgt.Update(src);
                    break;

                case "MonitorDS230ErrorFamilyBase":
                    MonitorDS230ErrorFamilyBase srcE;
                    srcE = (MonitorDS230ErrorFamilyBase)Source.Family;
                    MonitorDS230ErrorFamilyBase tgtE;
                    tgtE = (MonitorDS230ErrorFamilyBase)_Family;
                    tgtE.Update(srcE);
                    break;

                case "MonitorFamilyBase":
                    MonitorFamilyBase srcF;
                    srcF = (MonitorFamilyBase)Source.Family;
                    MonitorFamilyBase tgtF;
                    tgtF = (MonitorFamilyBase)_Family;
                    break;

                default:            // für den Zukunft (neue Family-Klassen
                                    // bzw. Bearbeitung im ersten switch über Class
                    return false;
            }
            return true;
        }

    }
}
