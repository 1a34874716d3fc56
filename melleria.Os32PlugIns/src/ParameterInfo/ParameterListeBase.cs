using System.Xml;

namespace melleria.Os32PlugIns.ParameterInfo
{
    /// <summary>
    /// A unit's parameter menus as a data file holds them (ParameterListe.Clone gives one of the
    /// unit's list); ParameterListe.Os32DataUpdate takes its values back into the unit's list.
    /// </summary>
    public class ParameterListeBase
    {
        private string mName;

        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }

        private object mParent;

        public object Parent
        {
            get { return mParent; }
        }

        private Menuesbase mMenues;

        public Menuesbase Menues
        {
            get { return mMenues; }
        }

        public ParameterListeBase()
        {
            InitData(GetType().Name, null);
        }

        public ParameterListeBase(string Name)
        {
            InitData(Name, null);
        }

        public ParameterListeBase(string Name, object Parent)
        {
            InitData(Name, Parent);
        }

        private void InitData(string Name, object Parent)
        {
            mName = Name;
            mParent = Parent;
            mMenues = new Menuesbase("Menues", this);
        }

        public void Clear()
        {
            mMenues.Clear();
        }

        #region XML
        /// <summary>
        /// Reads a ParameterList element as GetXml writes it; false without one.
        /// </summary>
        public bool LoadXml(XmlNode XmlRoot)
        {
            if (XmlRoot == null)
                return false;

            XmlNode Node = XmlRoot["Menues"];
            if (Node == null)
                return false;

            return mMenues.LoadXml(Node);
        }

        public XmlNode GetXml(XmlDocument XmlDoc)
        {
            return GetXml(XmlDoc, false);
        }

        public XmlNode GetXml(XmlDocument XmlDoc, bool ErrorLogging)
        {
            if (XmlDoc == null)
                return null;

            XmlNode Node = XmlDoc.CreateElement("ParameterList");
            Node.AppendChild(mMenues.GetXml(XmlDoc, ErrorLogging));
            return Node;
        }
        #endregion
    }
}
