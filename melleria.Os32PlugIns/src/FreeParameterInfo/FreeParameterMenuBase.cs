/*
 * Holds one named menu and its file-side parameter collection, and moves them to and from a <Menu>
 * element that has a Name attribute and a Parameters child. The constructor creates the collection
 * with this menu as its owner. ReadXml takes a name first and then hands the Parameters child to
 * the collection. WriteXml builds the element in the caller's document and leaves attaching it to
 * the caller.
 */
namespace melleria.Os32PlugIns.FreeParameterInfo
{
    using System.Xml;

    /// <summary>
    /// File-side twin of FreeParameterMenu: a menu of free parameters as a parameter file holds it.
    /// </summary>
    public class FreeParameterMenuBase
    {
        string mName;
        FreeParameterMenuesBase mParent;
        FreeParametersBase mParameters;

        public string Name
        {
            get
            {
                return mName;
            }
        }

        public FreeParameterMenuesBase Parent
        {
            get
            {
                return mParent;
            }
            set
            {
                mParent = value;
            }
        }

        public FreeParametersBase Parameters
        {
            get
            {
                return mParameters;
            }
            set
            {
                mParameters = value;
            }
        }

        public FreeParameterMenuBase(string Name, FreeParameterMenuesBase Parent)
        {
            mName = Name;
            mParent = Parent;
            // The collection exists from construction on, so ReadXml and WriteXml call into it
            // without a null check.
            mParameters = new FreeParametersBase(this);
        }

        public bool ReadXml(XmlNode XmlRoot)
        {
            string Name = new XmlHelper().GetAttributeValue(XmlRoot, "Name");
            // A null or empty Name rejects the whole menu and leaves the old name and parameters
            // as they were. FreeParameterMenuesBase.ReadXml then drops the menu.
            if (string.IsNullOrEmpty(Name))
            {
                return false;
            }
            mName = Name;
            // The indexer gives the first child element named Parameters, or null when there is
            // none. By this point the name has already changed, even if reading the parameters
            // fails.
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
    }
}
