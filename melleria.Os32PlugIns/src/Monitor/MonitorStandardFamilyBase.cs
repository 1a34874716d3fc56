/*
 * Reads and writes one monitor family as XML. Load walks from the root element to Monitoring,
 * Monitor and Family, and accepts the file only when the Monitor element's FileVersion equals the
 * current _FileVersion string. It then collects the Unit children into UnitList, keyed by unit
 * name. Save rebuilds the whole document from UnitList under a fresh Os60 root and overwrites the
 * file remembered by Load, so Load must come first. Update merges units from another family, and
 * SetNewVersion changes the version that later loads require and saves write.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;

namespace melleria.Os32PlugIns.Monitor
{
    public class MonitorStandardFamilyBase : IMonitorFamilyBase<MonitorUnitBase>
    {
        /// <summary>
        /// Replaced by the Family element's Name attribute on load and written back as read; the
        /// Name property upper-cases it.
        /// </summary>
        private string _Name = "STANDARD";
        private string _FileVersion = "1.2.0.0";
        /// <summary>
        /// Can differ from _FileVersion after a load, because ParseNewVersion takes the file's
        /// version before the equality check.
        /// </summary>
        private Version _Version = new Version("1.2.0.0");
        private FileInfo _FileInfo = null;
        private eMonitorFamilyType _eFamilyType = eMonitorFamilyType.Standard;
        private Dictionary<string, MonitorUnitBase> _UnitList = new Dictionary<string, MonitorUnitBase>();

        /// <summary>
        /// One document serves both loading and saving; Save empties it and rebuilds it.
        /// </summary>
        private XmlDocument _xmlDoc = new XmlDocument();

        public string Name
        {
            get { return this._Name.ToUpper(); }
        }
        public string FileVersion
        {
            get { return _FileVersion; }
        }
        public Version Version
        {
            get { return _Version; }
        }
        /// <summary>
        /// Going through the string keeps both fields in step; e.g. new Version(1, 3) gives "1.3",
        /// after which Load accepts only files whose FileVersion attribute is exactly "1.3", and
        /// Save writes that string.
        /// </summary>
        public void SetNewVersion(Version NewVersion)
        {
            _FileVersion = NewVersion.ToString();
            _Version = new Version(_FileVersion);
        }

        public FileInfo FileInfo
        {
            get { return _FileInfo; }
        }
        public eMonitorFamilyType FamilyType
        {
            get { return _eFamilyType; }
        }
        public string ClassTypeName
        {
            get { return this.GetType().Name; }
        }
        public Dictionary<string, MonitorUnitBase> UnitList
        {
            get { return _UnitList; }
        }
        public void Clear()
        {
            _UnitList.Clear();
        }
        /// <summary>
        /// The key checked is the one Load fills with each unit's Name.
        /// </summary>
        public bool Exist(string SoftwareVersion)
        {
            return _UnitList.ContainsKey(SoftwareVersion);
        }
        /// <summary>
        /// Returns null for a missing key instead of throwing.
        /// </summary>
        public MonitorUnitBase this[string SoftwareVersion]
        {
            get
            {
                if (_UnitList.ContainsKey(SoftwareVersion) == false) return null;
                return _UnitList[SoftwareVersion];
            }
        }

        public MonitorStandardFamilyBase()
        {
        }

        /// <summary>
        /// Returns false for a null or missing file, a wrong structure or version, a missing family
        /// name, or any exception. _FileInfo is set before the existence check, so it keeps the
        /// path even when loading fails. Existing units are not cleared, so repeated loads add to
        /// UnitList.
        /// </summary>
        public bool Load(FileInfo DataFile)
        {
            if (DataFile == null) return false;
            _FileInfo = new FileInfo(DataFile.FullName);
            if (_FileInfo.Exists == false) return false;

            try
            {
                // With no resolver, external resources that the file references, such as DTDs, are
                // not fetched.
                _xmlDoc.XmlResolver = null;
                _xmlDoc.Load(_FileInfo.FullName);
                XmlNode xmlRoot = _xmlDoc.DocumentElement;
                XmlNode MonitorNode = GetMonitorNode(xmlRoot);
                if (MonitorNode == null) return false;
                XmlNode FamilyNode = GetFamilyNode(MonitorNode);
                if (FamilyNode == null) return false;
                if (GetFamilyName(FamilyNode) == false) return false;
                foreach (XmlNode xn in FamilyNode.ChildNodes)
                {
                    switch (xn.Name)
                    {
                        case "Unit":
                            MonitorUnitBase UnitEntry = new MonitorUnitBase(this);
                            if (UnitEntry.LoadXml(xn))
                            {
                                // When two units share a name, the first one read is kept.
                                if(_UnitList.ContainsKey(UnitEntry.Name) == false)
                                {
                                    _UnitList.Add(UnitEntry.Name, UnitEntry);
                                }
                            }
                            break;
                    }
                }
                return true;

            }
            catch (Exception)
            {
            }
            return false;
        }
        public bool Save()
        {
            if (_FileInfo == null) return false;

            // The new tree is built from _xmlDoc before RemoveAll empties it, and the declaration
            // is then placed in front of the root.
            XmlDeclaration xDeclaration = _xmlDoc.CreateXmlDeclaration("1.0", "utf-8", "yes");
            XmlNode xmlRoot = GetRootNode();
            _xmlDoc.RemoveAll();
            _xmlDoc.AppendChild(xmlRoot);
            _xmlDoc.InsertBefore(xDeclaration, xmlRoot);
            _xmlDoc.Save(_FileInfo.FullName);

            return true;
        }

        /// <summary>
        /// Looks only at the root's direct Monitoring children and their direct Monitor children;
        /// the last Monitor found wins because the loop keeps assigning. The root element's own
        /// name is not checked.
        /// </summary>
        private XmlNode GetMonitorNode(XmlNode Root)
        {
            System.Xml.XmlNode xMonitorNode = null;
            foreach (System.Xml.XmlNode xn in Root.ChildNodes)
            {
                switch (xn.Name)
                {
                    case "Monitoring":
                        foreach (System.Xml.XmlNode xnn in xn.ChildNodes)
                        {
                            switch (xnn.Name)
                            {
                                case "Monitor":
                                    xMonitorNode = xnn;
                                    break;
                            }
                        }
                        break;
                }
            }
            return xMonitorNode;
        }

        private XmlNode GetFamilyNode(XmlNode Root)
        {
            XmlNode xFamilyNode = null;
            string sFileVersion = "";
            foreach (XmlAttribute xa in Root.Attributes)
            {
                switch (xa.Name)
                {
                    case "FileVersion":
                        sFileVersion = xa.InnerText;
                        ParseNewVersion(sFileVersion);
                        break;
                }
            }
            if (string.IsNullOrEmpty(sFileVersion)) return xFamilyNode;
            if (_FileVersion.Equals(sFileVersion) == false) return xFamilyNode;
            foreach (XmlNode xn in Root.ChildNodes)
            {
                switch (xn.Name)
                {
                    case "Family":
                        return xn;
                }
            }
            return xFamilyNode;
        }

        /// <summary>
        /// Only strings that VersionBaseComparator reports as numeric reach the Version
        /// constructor; any other string leaves _Version unchanged.
        /// </summary>
        private void ParseNewVersion(string NewVersion)
        {
            VersionBaseComparator pStatus = new VersionBaseComparator();
            if (pStatus.IsNunericVersion(NewVersion))
            {
                _Version = new Version(NewVersion);
            }
        }

        /// <summary>
        /// _Name is emptied first, so a Family element without a Name attribute leaves the name
        /// empty and the load fails.
        /// </summary>
        private bool GetFamilyName(XmlNode XmlRoot)
        {
            if (XmlRoot == null) return false;
            this._Name = "";
            foreach (XmlAttribute xa in XmlRoot.Attributes)
            {
                switch (xa.Name)
                {
                    case "Name":
                        this._Name = xa.InnerText;
                        break;
                }
            }
            if (this._Name.Length <= 0) return false;
            return true;
        }

        /// <summary>
        /// Produces Os60, Monitoring, Monitor with FileVersion, Family, then one element per unit:
        /// the same path that Load follows.
        /// </summary>
        private XmlNode GetRootNode()
        {
            if (_xmlDoc == null) return null;

            System.Xml.XmlNode xMonitorNode = _xmlDoc.CreateElement("Os60");
            System.Xml.XmlNode xMonitoringNode = _xmlDoc.CreateElement("Monitoring");
            System.Xml.XmlNode xMonitorsNode = _xmlDoc.CreateElement("Monitor");
            xMonitorsNode.Attributes.Append(ErzeugeXmlAttribute(_xmlDoc, "FileVersion", _FileVersion));

            System.Xml.XmlNode FamilyNode = GetFamilyNode();

            foreach (MonitorUnitBase pUnit in _UnitList.Values)
            {
                System.Xml.XmlNode xFamilyNode = pUnit.GetXml(_xmlDoc);
                FamilyNode.AppendChild(xFamilyNode);
            }

            xMonitorsNode.AppendChild(FamilyNode);
            xMonitoringNode.AppendChild(xMonitorsNode);
            xMonitorNode.AppendChild(xMonitoringNode);

            return xMonitorNode;
        }
        /// <summary>
        /// Needs _FileInfo, since FileName and Path come from it; Save checks it before getting
        /// here.
        /// </summary>
        private XmlNode GetFamilyNode()
        {
            System.Xml.XmlNode xFamilysNode = _xmlDoc.CreateElement("Family");
            xFamilysNode.Attributes.Append(ErzeugeXmlAttribute(_xmlDoc, "Name", _Name));
            xFamilysNode.Attributes.Append(ErzeugeXmlAttribute(_xmlDoc, "FileName", _FileInfo.Name));
            xFamilysNode.Attributes.Append(ErzeugeXmlAttribute(_xmlDoc, "Path", _FileInfo.DirectoryName));
            return xFamilysNode;
        }
        private XmlAttribute ErzeugeXmlAttribute(XmlDocument XmlDoc, string Name, string Value)
        {
            XmlAttribute xmlAttribute = XmlDoc.CreateAttribute(Name);
            xmlAttribute.InnerText = Value;
            return xmlAttribute;
        }

        /// <summary>
        /// Returns how many source units were added or reported a change. Existing units are
        /// matched by the upper-cased software version, while new ones are added under their Name.
        /// </summary>
        public int Update(MonitorStandardFamilyBase Source)
        {
            int iUpdated = 0;
            foreach (MonitorUnitBase pMonitorUnit in Source.UnitList.Values)
            {
                string sSource = pMonitorUnit.SoftwareVersion.ToUpper();
                if (_UnitList.ContainsKey(sSource))
                {
                    if (_UnitList[sSource].Update(pMonitorUnit) > 0)
                        iUpdated++;
                }
                else
                {
                    _UnitList.Add(pMonitorUnit.Name, pMonitorUnit);
                    iUpdated++;
                }
            }
            return iUpdated;
        }
    }
}
