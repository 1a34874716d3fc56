/*
 * Holds one unit of a DS230 monitor family: four identifying strings and a VariablenList. The
 * list's Current entry is exposed as Variablen, and the list also holds the file wrapper. LoadXml
 * reads the Unit element's attributes, validates them against the parent family type, and then
 * loads the VariablenList child. GetXml writes the unit back, or, in error-logging mode, emits a
 * Monitor element with only the list's logging output.
 */
using System;

namespace melleria.Os32PlugIns.Monitor
{
    public class MonitorDS230Unit:MonitorUnit
    {
        private string _Name = "MonitorDS230Unit";
        private string _FamilyName = "DS230";
        /// <summary>
        /// "DS230" is exactly five characters, the minimum that Equals and the non-Single checks in
        /// CheckAttributes accept.
        /// </summary>
        private string _StandardVersion = "DS230";
        private string _SoftwareVersion = "STANDARD";
        private VariablenList _VariablenList = new VariablenList();
        private object _Parent = null;
        private eMonitorFamilyType _eParentFamilyType = eMonitorFamilyType.Sonder;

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
            // Returned uppercased, while GetXml writes the stored case.
            get { return this._SoftwareVersion.ToUpper(); }
        }
        public Variablen Variablen
        {
            // Returns whichever entry the list currently marks as Current.
            get { return this._VariablenList.Current; }
        }
        public VariablenList VariablenList
        {
            get { return this._VariablenList; }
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
        public Os32PlugIns.Wrapper.Os32FileWrapper FileWrapper
        {
            get { return this._VariablenList.FileWrapper; }
        }
        public void SetFileWrapper(ref Os32PlugIns.Wrapper.Os32FileWrapper Source)
        {
            // The wrapper is kept in the variable list; this unit stores no reference of its own.
            this._VariablenList.SetFileWrapper(ref Source);
        }

        #endregion
        #region Konstruktor/Destruktor
        public MonitorDS230Unit()
        {
            this.Init("MonitorDS230Unit", 30, null);
        }
        public MonitorDS230Unit(object Parent)
        {
            this.Init("MonitorDS230Unit", 30, Parent);
        }
        public MonitorDS230Unit(string Name, object Parent)
        {
            this.Init(Name, 30, Parent);
        }

        private void Init(string Name, int NumberOf, object Parent)
        {
            // Only the parent and name are set here; the variable list comes from the field
            // initializer.
            this._Parent    = Parent;
            this._Name      = Name;
        }
        #endregion

        #region Methoden
        public object Clone()
        {
            return null;
        }
        public bool LoadXml(System.Xml.XmlNode XmlRoot)
        {
            if (XmlRoot == null) return false;

            // Cleared first, so any missing attribute leaves an empty value, which CheckAttributes
            // rejects.
            this._SoftwareVersion   = "";
            this._StandardVersion   = "";
            this._FamilyName        = "";
            this._Name              = "";

            foreach (System.Xml.XmlAttribute Item in XmlRoot.Attributes)
            {
                switch (Item.Name)
                {
                    case "Name":
                        // Names are uppercased unless the parent family type is Single.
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

            // Only a VariablenList child is read. If it fails, the method returns false with the
            // attributes already replaced.
            foreach (System.Xml.XmlNode Item in XmlRoot.ChildNodes)
            {
                switch (Item.Name)
                {
                    case "VariablenList":
                        if (!this._VariablenList.LoadXml(Item)) return false;
                        break;
                }
            }
            return true;
        }
        private bool CheckAttributes()
        {
            // All four strings must be non-empty. Non-Single units also need a standard version of
            // at least five characters. Standard units need Name to equal the uppercased
            // SoftwareVersion; for example, "V2" matches "v2".
            if (string.IsNullOrEmpty(this._Name)) return false;
            if (string.IsNullOrEmpty(this._FamilyName)) return false;
            if (string.IsNullOrEmpty(this._StandardVersion)) return false;
            if (string.IsNullOrEmpty(this._SoftwareVersion)) return false;

            if (this._eParentFamilyType == eMonitorFamilyType.Single) return true;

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
            // There is no null check here, so callers must pass a document. The two-argument
            // overload checks for null before calling this.
            System.Xml.XmlNode Root = XmlDoc.CreateElement("Unit");
            Root.Attributes.Append(this.ErzeugeXmlAttribute(XmlDoc, "StandardVersion", this._StandardVersion));
            Root.Attributes.Append(this.ErzeugeXmlAttribute(XmlDoc, "SoftwareVersion", this._SoftwareVersion));
            Root.Attributes.Append(this.ErzeugeXmlAttribute(XmlDoc, "FamilyName", this._FamilyName));
            Root.Attributes.Append(this.ErzeugeXmlAttribute(XmlDoc, "Name", this._Name));

            System.Xml.XmlNode XmlNode = this._VariablenList.GetXml(XmlDoc);
            if (XmlNode != null) Root.AppendChild(XmlNode);

            return Root;
        }
        public System.Xml.XmlNode GetXml(System.Xml.XmlDocument XmlDoc, bool ErrorLogging)
        {
            if (XmlDoc == null) return null;

            // Without error logging this returns the ordinary Unit element. With it, the result is
            // a Monitor element without the version attributes, holding only the list's logging
            // form.
            if (!ErrorLogging) return this.GetXml(XmlDoc);

            System.Xml.XmlNode Root = XmlDoc.CreateElement("Monitor");

            System.Xml.XmlNode XmlNode = this._VariablenList.GetXml(XmlDoc, ErrorLogging);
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

            // Compares five-character prefixes of the standard versions; the default "DS230" gives
            // "DS230" as is. The stored software version must then equal the other unit's value
            // exactly, case included.
            string xStandard = this._StandardVersion.Substring(0, 5);
            string yStandard = other.StandardVersion.Substring(0, 5);

            if (!xStandard.Equals(yStandard)) return false;

            return this._SoftwareVersion.Equals(other.SoftwareVersion);
        }
        #endregion
    }
}
