/*
 * Loads one error-monitor family from an XML file, holds its units in a dictionary keyed by
 * uppercased software version, and writes them back. The constructor seeds a STANDARD unit, which
 * serves as the fallback for lookups and as the first Current. Load walks root > Monitoring >
 * Monitor > Family > Unit, requires the Monitor's PlugIn attribute to match, and adds each unit
 * that loads. Save rebuilds the whole document from the dictionary into the path Load stored, so
 * Load has to run before Save can write. A file wrapper set on the family is passed down to every
 * unit present at that moment.
 */
using System;
using System.Xml;
using System.IO;
using System.Collections.Generic;
using Wrapper = melleria.Os32PlugIns.Wrapper;

namespace melleria.Os32PlugIns.Monitor
{
    /// <summary>
    /// Die Klasse stellt sämtliche Informationen zur Verfügung die innerhalb einer ERROR-Monitor Familiie definiert wurden.
    /// </summary>
    public class MonitorDS230ErrorFamily:IMonitorFamilyBase<MonitorDS230ErrorUnit>
    {
        private string _Name = "MonitorDS230ErrorFamily";
        private string _FileVersion = "1.3.1.0";
        /// <summary>
        /// Set by Load even when the load then fails. Save returns false only while this is still
        /// null.
        /// </summary>
        private FileInfo _FileInfo = null;
        private eMonitorFamilyType _eFamilyType = eMonitorFamilyType.Sonder;
        private Wrapper.Os32FileWrapper _FileWrapper = null;
        /// <summary>
        /// Keys are uppercased software versions, so "v1.2" and "V1.2" reach the same entry. The
        /// first unit stored under a key is kept.
        /// </summary>
        private Dictionary<string, MonitorDS230ErrorUnit> _UnitList = new Dictionary<string, MonitorDS230ErrorUnit>();
        private MonitorDS230ErrorUnit _Current = null;

        /// <summary>
        /// One document is reused: Load fills it, and Save builds its new nodes from it and then
        /// clears its old content.
        /// </summary>
        private XmlDocument _xmlDoc = new XmlDocument();

        #region Eigenschaften
        public string Name
        {
            get { return this._Name.ToUpper(); }
        }
        public string   FileVersion
        {
            get { return _FileVersion; }
        }
        public string PlugIn
        {
            get { return  "Os32MonitorDS230ErrorPlugin"; }
        }
        public FileInfo FileInfo
        {
            get { return _FileInfo; }
        }
        public eMonitorFamilyType FamilyType
        {
            get { return this._eFamilyType; }
        }
        public Wrapper.Os32FileWrapper  FileWrapper
        {
            get { return this._FileWrapper; }
        }
        /// <summary>
        /// Only units already in the list receive the wrapper. Units added later by Load or
        /// DataTransfer need another call.
        /// </summary>
        public void SetFileWrapper(ref Wrapper.Os32FileWrapper Source)
        {
            this._FileWrapper = Source;
            foreach (MonitorDS230ErrorUnit Unit in this._UnitList.Values) Unit.SetFileWrapper(ref this._FileWrapper);
        }
        public Dictionary<string, MonitorDS230ErrorUnit> UnitList
        {
            get { return this._UnitList; }
        }
        public void Clear()
        {
            this._UnitList.Clear();
        }
        /// <summary>
        /// The match ignores case because of the ToUpper call. A null version throws
        /// NullReferenceException.
        /// </summary>
        public bool Exist(string SoftwareVersion)
        {
            return this._UnitList.ContainsKey(SoftwareVersion.ToUpper());
        }
        public MonitorDS230ErrorUnit this[string SoftwareVersion]
        {
            // An unknown version falls back to the STANDARD unit. For example, "x9" is looked up
            // as "X9" and, if that key is absent, STANDARD is returned. After Clear the fallback
            // is gone too, so an unknown version throws KeyNotFoundException.
            get
            {
                string Version = SoftwareVersion.ToUpper();
                if (!Exist(SoftwareVersion)) return this._UnitList["STANDARD"];
                return this._UnitList[SoftwareVersion.ToUpper()];
            }
        }
        private bool Add(string SoftwareVersion, MonitorDS230ErrorUnit NewEntry)
        {
            // Returns false instead of throwing when the uppercased key already exists, and leaves
            // the stored unit in place.
            if (Exist(SoftwareVersion)) return false;
            this._UnitList.Add(SoftwareVersion.ToUpper(), NewEntry);
            return true;
        }
        private bool Add(MonitorDS230ErrorUnit NewEntry)
        {
            if (Exist(NewEntry.SoftwareVersion)) return false;
            this._UnitList.Add(NewEntry.SoftwareVersion.ToUpper(), NewEntry);
            return true;
        }
        public MonitorDS230ErrorUnit Current
        {
            get { return this._Current; }
        }
        public void SetCurrent(string SoftwareVersion)
        {
            // Goes through the indexer, so an unknown version makes the STANDARD unit current.
            this._Current = this[SoftwareVersion];
        }
        #endregion

        #region Konstruktor/Destruktor
        public MonitorDS230ErrorFamily()
        {
            // The lookup two lines down expects a fresh unit to report "STANDARD" as its software
            // version; otherwise it throws KeyNotFoundException.
            MonitorDS230ErrorUnit Unit = new MonitorDS230ErrorUnit(this);

            this._UnitList.Add(Unit.SoftwareVersion, Unit);
            this._Current = this._UnitList["STANDARD"];
        }
        #endregion

        #region Methoden
        public bool Load(FileInfo DataFile)
        {
            // Nothing is removed before loading, so units pile up across calls, and existing keys,
            // STANDARD included, keep their earlier unit.
            this._FileInfo = DataFile;
            if (this._FileInfo == null || !this._FileInfo.Exists) return false;

            // Any exception, such as malformed XML, becomes a false result, but units added before
            // it stay in the list.
            try
            {
                this._xmlDoc.Load(this._FileInfo.FullName);

                XmlNode XmlRoot = this._xmlDoc.DocumentElement;

                XmlNode XmlMonitor = this.GetMonitorNode(XmlRoot);
                if (XmlMonitor == null) return false;

                string PlugIn = "";
                foreach (XmlAttribute Attribute in XmlMonitor.Attributes)
                {
                    switch (Attribute.Name)
                    {
                        case "PlugIn":
                            PlugIn = Attribute.InnerText;
                            break;
                    }
                }
                // Files marked for another plug-in are rejected. The comparison is case-sensitive
                // and needs the attribute to be present.
                if (!PlugIn.Equals("Os32MonitorDS230ErrorPlugin")) return false;

                XmlNode XmlFamilyNode = this.GetFamilyNode(XmlMonitor);
                if (XmlFamilyNode == null) return false;

                // A Family element without a non-empty Name attribute fails the whole load.
                if (!this.GetFamilyName(XmlFamilyNode)) return false;
                foreach (XmlNode Unit in XmlFamilyNode.ChildNodes)
                {
                    switch (Unit.Name)
                    {
                        case "Unit":
                            MonitorDS230ErrorUnit MetaData = new MonitorDS230ErrorUnit(this);
                            // A unit that fails LoadXml is skipped and doesn't stop the remaining
                            // units from loading.
                            if (MetaData.LoadXml(Unit))
                            {
                                string SoftwareVersion = MetaData.SoftwareVersion.ToUpper();
                                if (!this._UnitList.ContainsKey(SoftwareVersion)) this._UnitList.Add(SoftwareVersion, MetaData);
                            }
                            break;
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Returns true after a successful write.
        /// </summary>
        public bool Save()
        {
            if (this._FileInfo == null) return false;

            // The declaration is created now but inserted only after RemoveAll and AppendChild,
            // because InsertBefore needs the new root to already be a child.
            XmlDeclaration Decl = this._xmlDoc.CreateXmlDeclaration("1.0", "utf-8", "yes");
            XmlNode XmlDoc = this.GetRootNode();

            // Drops everything left from the last Load, so the file holds only the freshly built
            // tree. Errors from writing the file propagate as exceptions.
            this._xmlDoc.RemoveAll();
            this._xmlDoc.AppendChild(XmlDoc);
            this._xmlDoc.InsertBefore(Decl, XmlDoc);
            this._xmlDoc.Save(this._FileInfo.FullName);
            return true;
        }
        private XmlNode GetMonitorNode(XmlNode Root)
        {
            // The root element's own name isn't checked. If several Monitor elements exist, the
            // last one found wins.
            XmlNode Monitor = null;

            foreach (XmlNode Item in Root.ChildNodes)
            {
                switch (Item.Name)
                {
                    case "Monitoring":
                        foreach (XmlNode Root1 in Item.ChildNodes)
                        {
                            switch (Root1.Name)
                            {
                                case "Monitor":
                                    Monitor = Root1;
                                    break;
                            }
                        }
                        break;
                }
            }
            return Monitor;
        }
        /// <summary>
        /// Returns the first Family child, or null if there is none.
        /// </summary>
        private XmlNode GetFamilyNode(XmlNode Root)
        {
            XmlNode FamilyNode = null;
            foreach (XmlNode Item in Root.ChildNodes)
            {
                switch (Item.Name)
                {
                    case "Family":
                        return Item;
                }
            }
            return FamilyNode;
        }
        private bool GetFamilyName(XmlNode XmlRoot)
        {
            if (XmlRoot == null) return false;

            // Cleared first, so after a failed read Name is empty.
            this._Name = "";
            foreach (XmlAttribute Attribute in XmlRoot.Attributes)
            {
                switch (Attribute.Name)
                {
                    case "Name":
                        this._Name = Attribute.InnerText;
                        break;
                }
            }
            if (this._Name.Length > 0) return true;
            return false;
        }
        private XmlNode GetRootNode()
        {
            // Emits Os60 > Monitoring > Monitor > Family > Unit, the same path Load reads, with
            // FileVersion and PlugIn on the Monitor element.
            if (this._xmlDoc == null) return null;

            XmlNode Root        = this._xmlDoc.CreateElement("Os60");
            XmlNode Monitor     = this._xmlDoc.CreateElement("Monitoring");
            XmlNode MonitorNode = this._xmlDoc.CreateElement("Monitor");

            MonitorNode.Attributes.Append(this.ErzeugeXmlAttribute(_xmlDoc, "FileVersion", this._FileVersion));
            MonitorNode.Attributes.Append(this.ErzeugeXmlAttribute(_xmlDoc, "PlugIn", "Os32MonitorDS230ErrorPlugin"));

            XmlNode FamNode = this.GetFamilyNode();
            foreach (MonitorDS230ErrorUnit Item in _UnitList.Values)
            {
                // The built-in STANDARD unit isn't written out, since the constructor recreates it
                // on the next load.
                if (Item.SoftwareVersion.Equals("STANDARD")) continue;
                XmlNode UnitNode = Item.GetXml(this._xmlDoc);
                if (UnitNode != null) FamNode.AppendChild(UnitNode);
            }
            MonitorNode.AppendChild(FamNode);
            Monitor.AppendChild(MonitorNode);
            Root.AppendChild(Monitor);
           
            return Root;
        }
        /// <summary>
        /// Needs _FileInfo to be set, which Save checks before calling. The name is written in its
        /// stored case, not in the uppercased form that Name returns.
        /// </summary>
        private XmlNode GetFamilyNode()
        {
            XmlNode FamNode = this._xmlDoc.CreateElement("Family");
            FamNode.Attributes.Append(this.ErzeugeXmlAttribute(_xmlDoc, "Name", this._Name));
            FamNode.Attributes.Append(this.ErzeugeXmlAttribute(_xmlDoc, "FileName", this._FileInfo.Name));
            FamNode.Attributes.Append(this.ErzeugeXmlAttribute(_xmlDoc, "Path", this._FileInfo.DirectoryName));

            return FamNode;
        }
        private XmlAttribute ErzeugeXmlAttribute(XmlDocument XmlDoc, string Name, string Value)
        {
            XmlAttribute Attribute = XmlDoc.CreateAttribute(Name);
            Attribute.InnerText = Value;
            return Attribute;
        }
        /// <summary>
        /// Adds each source unit whose uppercased version is missing here and returns how many were
        /// added. The same unit objects are shared, not copied, and versions already present stay
        /// untouched. For example, source {STANDARD, V1} into {STANDARD} gives 1.
        /// </summary>
        public int DataTransfer(IMonitorFamilyBase<MonitorDS230ErrorUnit> Source)
        {
            int Count = 0;
            foreach (MonitorDS230ErrorUnit Item in Source.UnitList.Values)
            {
                if (this.Add(Item))
                {
                    ++Count;
                }
            }
            return Count;
        }
        #endregion
    }
}
