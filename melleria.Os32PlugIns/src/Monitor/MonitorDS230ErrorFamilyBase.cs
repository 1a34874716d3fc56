/*
 * Holds one error-monitor family read from an XML file: a dictionary of units keyed by uppercased
 * software version. The constructor seeds it with a STANDARD unit, which is the lookup fallback
 * and the first Current. Load follows root > Monitoring > Monitor > Family > Unit; it requires the
 * Monitor's PlugIn attribute to equal _PlugIn and the Family to carry a Name, and adds each unit
 * that loads. Save rebuilds the entire document from the dictionary into the path Load stored, so
 * Save writes nothing until Load has captured a path. Update merges another family's units into
 * this one and returns a count of changes.
 */
using System;
using System.Xml;
using System.IO;
using System.Collections.Generic;

namespace melleria.Os32PlugIns.Monitor
{
    /// <summary>
    /// Die Klasse stellt sämtliche Informationen zur Verfügung die innerhalb einer ERROR-Monitor Familiie definiert wurden.
    /// </summary>
    public class MonitorDS230ErrorFamilyBase : IMonitorFamilyBase<MonitorDS230ErrorUnitBase>
    {
        #region private members
        /// <summary>
        /// Replaced by the Family Name attribute during Load. The Name property returns it
        /// uppercased.
        /// </summary>
        private string _Name = "MonitorDS230ErrorFamilyBase";
        private const string _FileVersion = "1.3.1.0";
        /// <summary>
        /// Written to the Monitor element by Save and compared, case-sensitively, during Load, so
        /// only files with this exact value load.
        /// </summary>
        private const string _PlugIn = "Os32MonitorDS230ErrorPlugin";
        private const string _Class = "MonitorDS230ErrorFamily";
        /// <summary>
        /// Stored by Load unless the argument is null. Save returns false and Update returns 0
        /// while this is still null.
        /// </summary>
        private FileInfo _FileInfo = null;
        private eMonitorFamilyType _eFamilyType = eMonitorFamilyType.Sonder;
        /// <summary>
        /// Keys are uppercased software versions, so "v2" and "V2" share an entry. The first unit
        /// stored under a key is kept.
        /// </summary>
        private Dictionary<string, MonitorDS230ErrorUnitBase> _UnitList = new Dictionary<string, MonitorDS230ErrorUnitBase>();
        private MonitorDS230ErrorUnitBase _Current = null;

        /// <summary>
        /// One document is reused: Load fills it, and Save creates its new nodes from it before
        /// clearing its old content.
        /// </summary>
        private XmlDocument _xmlDoc = new XmlDocument();
        #endregion

        #region Eigenschaften
        public string Name
        {
            get { return this._Name.ToUpper(); }
        }
        public string FileVersion
        {
            get { return _FileVersion; }
        }
        public string PlugIn
        {
            get { return _PlugIn; }
        }
        public string Class
        {
            get { return _Class; }
        }
        public FileInfo FileInfo
        {
            get { return _FileInfo; }
        }
        public eMonitorFamilyType FamilyType
        {
            get { return this._eFamilyType; }
        }
        public Dictionary<string, MonitorDS230ErrorUnitBase>UnitList
        {
            get { return this._UnitList; }
        }
        public void Clear()
        {
            this._UnitList.Clear();
        }
        public bool Exist(string SoftwareVersion)
        {
            return this._UnitList.ContainsKey(SoftwareVersion.ToUpper());
        }
        public MonitorDS230ErrorUnitBase this[string SoftwareVersion]
        {
            // An unknown version falls back to the STANDARD unit. For example, "x9" becomes "X9"
            // and, if that key is absent, STANDARD is returned. After Clear that key is gone too,
            // so an unknown version throws KeyNotFoundException.
            get
            {
                string Version = SoftwareVersion.ToUpper();
                if (!Exist(SoftwareVersion)) return this._UnitList["STANDARD"];
                return this._UnitList[SoftwareVersion.ToUpper()];
            }
        }
        private bool Add(string SoftwareVersion, MonitorDS230ErrorUnitBase NewEntry)
        {
            // Returns false instead of throwing on a duplicate uppercased key, and leaves the
            // stored unit unchanged.
            if (Exist(SoftwareVersion)) return false;
            this._UnitList.Add(SoftwareVersion.ToUpper(), NewEntry);
            return true;
        }
        private bool Add(MonitorDS230ErrorUnitBase NewEntry)
        {
            if (Exist(NewEntry.SoftwareVersion)) return false;
            this._UnitList.Add(NewEntry.SoftwareVersion.ToUpper(), NewEntry);
            return true;
        }
        public MonitorDS230ErrorUnitBase      Current
        {
            get { return this._Current; }
        }
        public void           SetCurrent(string SoftwareVersion)
        {
            // Uses the indexer, so an unknown version selects the STANDARD unit.
            this._Current = this[SoftwareVersion];
        }
        #endregion

        #region Konstruktor/Destruktor
        public MonitorDS230ErrorFamilyBase()
        {
            try
            {
                // A new unit's software version starts as "STANDARD", so it is stored under
                // exactly the key the next line reads.
                MonitorDS230ErrorUnitBase Unit = new MonitorDS230ErrorUnitBase(this);

                this._UnitList.Add(Unit.SoftwareVersion, Unit);
                this._Current = this._UnitList["STANDARD"];
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        #endregion

        #region Methoden
        public bool Load(FileInfo DataFile)
        {
            // A null argument returns false and leaves the stored path as it was. Otherwise the
            // path is stored even if the file is missing or parsing fails.
            if (DataFile == null) return false;
            // A fresh FileInfo checks whether the file exists now, instead of relying on state
            // cached in the caller's object.
            this._FileInfo = new FileInfo(DataFile.FullName);
            if (!this._FileInfo.Exists) return false;

            try
            {
                // Units are never removed here, so they pile up across calls. Any exception yields
                // false, but units added before it remain.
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
                if (!PlugIn.Equals(_PlugIn)) return false;

                XmlNode XmlFamilyNode = this.GetFamilyNode(XmlMonitor);
                if (XmlFamilyNode == null) return false;

                // A Family element without a non-empty Name attribute rejects the file.
                if (!this.GetFamilyName(XmlFamilyNode)) return false;
                foreach (XmlNode Unit in XmlFamilyNode.ChildNodes)
                {
                    switch (Unit.Name)
                    {
                        case "Unit":
                            MonitorDS230ErrorUnitBase MetaData = new MonitorDS230ErrorUnitBase(this);
                            // A unit that fails LoadXml is dropped. A duplicate version is also
                            // dropped, so the earlier unit stays.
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
        /// Returns true when the file is written.
        /// </summary>
        public bool Save()
        {
            if (this._FileInfo == null) return false;

            // The declaration is inserted only after the new root is appended, because
            // InsertBefore needs that root as a child.
            XmlDeclaration Decl = this._xmlDoc.CreateXmlDeclaration("1.0", "utf-8", "yes");
            XmlNode XmlDoc = this.GetRootNode();

            // Discards the loaded content so the file contains only the rebuilt tree. File-write
            // errors propagate as exceptions.
            this._xmlDoc.RemoveAll();
            this._xmlDoc.AppendChild(XmlDoc);
            this._xmlDoc.InsertBefore(Decl, XmlDoc);
            this._xmlDoc.Save(this._FileInfo.FullName);
            return true;
        }
        private XmlNode GetMonitorNode(XmlNode Root)
        {
            // The root element's name isn't checked. If several Monitor elements exist, the last
            // one found is used.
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
        private XmlNode GetFamilyNode(XmlNode Root)
        {
            // Returns the first Family child, or null.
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
            if (this._xmlDoc == null) return null;

            // Builds the Os60 > Monitoring > Monitor > Family > Unit path that Load reads. The
            // Monitor element also carries Class, FileName and Path, and FileName and Path are
            // repeated on Family.
            XmlNode Root        = this._xmlDoc.CreateElement("Os60");
            XmlNode Monitor     = this._xmlDoc.CreateElement("Monitoring");
            XmlNode MonitorNode = this._xmlDoc.CreateElement("Monitor");

            MonitorNode.Attributes.Append(this.ErzeugeXmlAttribute(_xmlDoc, "FileVersion", _FileVersion));
            MonitorNode.Attributes.Append(this.ErzeugeXmlAttribute(_xmlDoc, "PlugIn", _PlugIn));
            MonitorNode.Attributes.Append(this.ErzeugeXmlAttribute(_xmlDoc, "Class", _Class));
            MonitorNode.Attributes.Append(this.ErzeugeXmlAttribute(_xmlDoc, "FileName", this._FileInfo.Name));
            MonitorNode.Attributes.Append(this.ErzeugeXmlAttribute(_xmlDoc, "Path", this._FileInfo.DirectoryName));

            XmlNode FamNode = this.GetFamilyNode();
            foreach (MonitorDS230ErrorUnitBase Item in _UnitList.Values)
            {
                // The STANDARD unit isn't saved, because the constructor supplies it again.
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
        /// Depends on _FileInfo, which Save guarantees is set. The family name is written in its
        /// stored case.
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
        /// Counts only added units. Versions already present, including STANDARD, are skipped, and
        /// added units are the source's own objects.
        /// </summary>
        private int DataTransfer(IMonitorFamilyBase<MonitorDS230ErrorUnitBase> Source)
        {
            int Count = 0;
            foreach (MonitorDS230ErrorUnitBase Item in Source.UnitList.Values)
            {
                if (this.Add(Item))
                {
                    ++Count;
                }
            }
            return Count;
        }
        /// <summary>
        /// Returns 0 when the source is null, this family has no path yet, or the file versions
        /// differ. Otherwise each non-STANDARD source unit either updates the matching unit here,
        /// adding that unit's change count, or is added as the same object, counting 1. For
        /// example, V1 with two differing items plus a new V2 gives 2 + 1 = 3.
        /// </summary>
        public int Update(MonitorDS230ErrorFamilyBase Source)
        {
            int Count = 0;
            if (Source == null) return Count;
            if (this._FileInfo == null) return Count;
            if (!_FileVersion.Equals(Source.FileVersion)) return Count;

            foreach (MonitorDS230ErrorUnitBase Unit in Source.UnitList.Values)
            {
                string SoftwareVersion = Unit.SoftwareVersion.ToUpper();
                // This family keeps its own STANDARD fallback, so the source's one is ignored.
                if (SoftwareVersion.Equals("STANDARD")) continue;
                if (this._UnitList.ContainsKey(SoftwareVersion)) Count += this._UnitList[SoftwareVersion].Update(Unit);
                else
                {
                    this._UnitList.Add(SoftwareVersion, Unit);
                    ++Count;
                }
            }
            return Count;
        }
        #endregion
    }
}
