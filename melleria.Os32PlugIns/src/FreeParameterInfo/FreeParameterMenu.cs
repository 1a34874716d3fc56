namespace melleria.Os32PlugIns.FreeParameterInfo
{
    using System;
    using System.Xml;

    /// <summary>
    /// Ein Menü der Freien Parameter: sein Name und seine Parameter, die mit der Unit sprechen.
    /// In der Datei: &lt;Menu Name=".."&gt;&lt;Parameters&gt;&lt;Parameter .../&gt;&lt;/Parameters&gt;&lt;/Menu&gt;.
    /// </summary>
    public class FreeParameterMenu : ICloneable
    {
        string mName;
        FreeParameterMenues mParent;
        FreeParameters mParameters;

        public string Name
        {
            get
            {
                return mName;
            }
        }

        public FreeParameterMenues Parent
        {
            get
            {
                return mParent;
            }
        }

        public FreeParameters Parameters
        {
            get
            {
                return mParameters;
            }
        }

        public FreeParameterMenu(string Name, FreeParameterMenues Parent)
        {
            mName = Name;
            mParent = Parent;
            mParameters = new FreeParameters(this);
        }

        /// <summary>
        /// A menu without a name is refused.
        /// </summary>
        public bool ReadXml(XmlNode XmlRoot)
        {
            string Name = new XmlHelper().GetAttributeValue(XmlRoot, "Name");
            if (string.IsNullOrEmpty(Name))
            {
                return false;
            }
            mName = Name;
            return mParameters.ReadXml(XmlRoot["Parameters"]);
        }

        public XmlNode WriteXml(XmlDocument XmlDoc)
        {
            if (XmlDoc == null)
            {
                return null;
            }
            XmlElement MenuNode = XmlDoc.CreateElement("Menu");
            MenuNode.SetAttribute("Name", mName);
            MenuNode.AppendChild(mParameters.WriteXml(XmlDoc));
            return MenuNode;
        }

        /// <summary>
        /// The copy is a FreeParameterMenuBase without parent, holding copies of the parameters.
        /// </summary>
        public object Clone()
        {
            FreeParameterMenuBase NewMenu = new FreeParameterMenuBase(mName, null);
            NewMenu.Parameters = (FreeParametersBase)mParameters.Clone();
            NewMenu.Parameters.Parent = NewMenu;
            return NewMenu;
        }
    }
}
