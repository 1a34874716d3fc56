/*
 * Holds one unit of an error-monitor family: four identifying strings, a VariablenBase and an
 * ErrorList. LoadXml reads those strings from a Unit element's attributes, validates them against
 * the parent family type, and then loads the Variablen and ErrorList children. GetXml writes the
 * same shape back. Update copies differences from another unit and counts them, and Equals matches
 * units by standard-version prefix and software version.
 */
using System;

namespace melleria.Os32PlugIns.Monitor
{
    public class MonitorDS230ErrorUnitBase : MonitorUnitBase
    {
        #region private members
        private string _Name = "MonitorDS230ErrorUnitBase";
        private string _FamilyName = "DS230_ERROR";
        private string _StandardVersion = "STANDARD";
        /// <summary>
        /// The default "STANDARD" is the key the family classes use for their fallback unit.
        /// </summary>
        private string _SoftwareVersion = "STANDARD";
        private VariablenBase _Variablen = null;
        private ErrorList _ErrorList = new ErrorList();
        /// <summary>
        /// Only stored and handed out; nothing here reads it.
        /// </summary>
        private object _Parent = null;
        /// <summary>
        /// Controls LoadXml and CheckAttributes. It has to be set before LoadXml: Single keeps the
        /// Name case and skips the length and name checks, while Standard also requires Name to
        /// equal the uppercased SoftwareVersion.
        /// </summary>
        private eMonitorFamilyType _eParentFamilyType = eMonitorFamilyType.Sonder;
        #endregion

        #region Eigenschaften
        public string Name
        {
            get { return this._Name.ToUpper(); }
        }
        public string FamilyName
        {
            get { return this._FamilyName.ToUpper(); }
        }
        public string StandardVersion
        {
            get { return this._StandardVersion; }
        }
        public string SoftwareVersion
        {
            get { return this._SoftwareVersion; }
        }
        public VariablenBase Variablen
        {
            get { return this._Variablen; }
        }
        public ErrorList ErrorList
        {
            get { return this._ErrorList; }
        }
        public object Parent
        {
            get { return this._Parent; }
        }
        public eMonitorFamilyType eParentFamilyType
        {
            get { return this._eParentFamilyType; }
            set { this._eParentFamilyType = value; }
        }
        #endregion

        #region Konstruktor/Destruktor
        public MonitorDS230ErrorUnitBase()
        {
            // Constructors that don't pass NumberOf hand 30 on to VariablenBase.
            this.Init("MonitorDS230ErrorUnitBase", 30,  null);
        }
        public MonitorDS230ErrorUnitBase(object Parent)
        {
            this.Init("MonitorDS230ErrorUnitBase", 30, Parent);
        }
       
        public MonitorDS230ErrorUnitBase(int NumberOf, object Parent)
        {
            this.Init("MonitorDS230ErrorUnitBase", NumberOf, Parent);
        }

        public MonitorDS230ErrorUnitBase(string Name, object Parent)
        {
            this.Init(Name, 30, Parent);
        }
        public MonitorDS230ErrorUnitBase(string Name, int NumberOf, object Parent)
        {
            this.Init(Name, NumberOf, Parent);
        }

        private void Init(string Name, int NumberOf, object Parent)
        {
            this._Parent    = Parent;
            this._Name      = Name;

            // Every constructor goes through Init, so each unit gets a VariablenBase owned by
            // itself. ErrorList comes from the field initializer instead.
            this._Variablen = new VariablenBase(NumberOf, this);
        }
        #endregion

        #region Methoden
        public object Clone()
        {
            // A shallow copy: the clone shares this unit's Variablen, ErrorList and Parent
            // objects.
            return this.MemberwiseClone();
        }
        public bool LoadXml(System.Xml.XmlNode XmlRoot)
        {
            if (XmlRoot == null) return false;

            // Cleared first, so an attribute missing from the element leaves its value empty and
            // CheckAttributes then rejects the unit.
            this._SoftwareVersion = "";
            this._StandardVersion = "";
            this._FamilyName = "";
            this._Name = "";
  
            foreach (System.Xml.XmlAttribute Item in XmlRoot.Attributes)
            {
                switch (Item.Name)
                {
                    case "Name":
                        if (this._eParentFamilyType == eMonitorFamilyType.Single) this._Name = Item.InnerText;
                        else this._Name = Item.InnerText.ToUpper();
                        break;
                    case "FamilyName":
                        this._FamilyName = Item.InnerText.ToUpper();
                        break;
                    case "StandardVersion":
                        this._StandardVersion = Item.InnerText;
                        break;
                    case "SoftwareVersion":
                        this._SoftwareVersion = Item.InnerText;
                        break;
                }
            }
            if (!CheckAttributes()) return false;

            // Children are matched by name, so their order doesn't matter, and a missing child is
            // allowed. A failing child returns false at once, leaving the attributes and any
            // earlier child already loaded.
            foreach (System.Xml.XmlNode Item in XmlRoot.ChildNodes)
            {
                switch (Item.Name)
                {
                    case "Variablen":
                        if (!this._Variablen.LoadXml(Item)) return false;
                        break;
                    case "ErrorList":
                        if (!this._ErrorList.LoadXml(Item)) return false;
                        break;
                }
            }
            return true;
        }
        private bool CheckAttributes()
        {
            // All four strings must be non-empty for every parent type.
            if (string.IsNullOrEmpty(this._Name)) return false;
            if (string.IsNullOrEmpty(this._FamilyName)) return false;
            if (string.IsNullOrEmpty(this._StandardVersion)) return false;
            if (string.IsNullOrEmpty(this._SoftwareVersion)) return false;

            if (this._eParentFamilyType == eMonitorFamilyType.Single) return true;

            // Non-Single units need a StandardVersion of at least five characters. A Standard unit
            // must also satisfy Name == uppercased SoftwareVersion; for example, Name "V1.0A" with
            // SoftwareVersion "v1.0a" passes.
            if (this._StandardVersion.Length < 5) return false;
            string Keyword = this._StandardVersion.Substring(0, 5);
            if (this._eParentFamilyType == eMonitorFamilyType.Standard)
            {
                if (!this._Name.Equals(this._SoftwareVersion.ToUpper())) return false;
            }

            return true;
        }
        public System.Xml.XmlNode GetXml(System.Xml.XmlDocument XmlDoc)
        {
            // A null document returns null.
            if (XmlDoc == null) return null;
      
            System.Xml.XmlNode Root = XmlDoc.CreateElement("Unit");
            Root.Attributes.Append(this.ErzeugeXmlAttribute(XmlDoc, "StandardVersion", this._StandardVersion));
            Root.Attributes.Append(this.ErzeugeXmlAttribute(XmlDoc, "SoftwareVersion", this._SoftwareVersion));
            Root.Attributes.Append(this.ErzeugeXmlAttribute(XmlDoc, "FamilyName", this._FamilyName));
            Root.Attributes.Append(this.ErzeugeXmlAttribute(XmlDoc, "Name", this._Name));


            // ErrorList is written before Variablen. LoadXml finds children by name, so this order
            // isn't needed for reading.
            System.Xml.XmlNode XmlNode = this._ErrorList.GetXml(XmlDoc);
            if (XmlNode != null) Root.AppendChild(XmlNode);

            XmlNode = this._Variablen.GetXml(XmlDoc);
            if (XmlNode != null) Root.AppendChild(XmlNode);

            return Root;
        }

        private System.Xml.XmlAttribute ErzeugeXmlAttribute(System.Xml.XmlDocument XmlDoc, string Name, string Value)
        {
            System.Xml.XmlAttribute Attribute = XmlDoc.CreateAttribute(Name);
            Attribute.InnerText = Value;
            return Attribute;
        }
        /// <summary>
        /// Vordefinierte Gleicheit
        /// StandardVersion und SoftwareVersion müssen gleich sein
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Equals(MonitorUnitBase other)
        {
            if (other == null) return false;

            if (string.IsNullOrEmpty(this._StandardVersion)) return false;
            if (this._StandardVersion.Length < 5) return false;

            if (string.IsNullOrEmpty(other.StandardVersion)) return false;
            if (other.StandardVersion.Length < 5) return false;

            // Only the first five characters of each standard version are compared; for example,
            // "DS230-A" and "DS230-B" both give "DS230". The software versions then have to match
            // exactly, case included. Either standard version shorter than five characters gives
            // false.
            string xStandard = this._StandardVersion.Substring(0, 5);
            string yStandard = other.StandardVersion.Substring(0, 5);

            if (!xStandard.Equals(yStandard)) return false;

            return this._SoftwareVersion.Equals(other.SoftwareVersion);
        }

        public override string ToString()
        {
            // A semicolon-joined header and a blank line, followed by the text of Variablen and
            // then ErrorList.
            string Value = this._Name + ";" + this._FamilyName + ";" + this._StandardVersion + ";" + this._SoftwareVersion + "\n\n";
            return Value + this._Variablen.ToString() + this._ErrorList.ToString();
        }
        /// <summary>
        /// Returns the number of changes: the counts from ErrorList.Update and Variablen.Update,
        /// plus 1 for each of FamilyName, StandardVersion and SoftwareVersion that differs and gets
        /// overwritten. Name isn't merged. A null source gives 0.
        /// </summary>
        public int Update(MonitorDS230ErrorUnitBase Source)
        {
            int Count = 0;
            if (Source == null) return Count;

            Count += this._ErrorList.Update(Source.ErrorList);
            Count += this._Variablen.Update(Source.Variablen);

            if (!this._FamilyName.Equals(Source.FamilyName))
            {
                this._FamilyName = Source.FamilyName;
                ++Count;
            }
            if (!this._StandardVersion.Equals(Source.StandardVersion))
            {
                this._StandardVersion = Source.StandardVersion;
                ++Count;
            }
            if (!this._SoftwareVersion.Equals(Source.SoftwareVersion))
            {
                this._SoftwareVersion = Source.SoftwareVersion;
                ++Count;
            }
            return Count;
        }
        #endregion
    }
}
