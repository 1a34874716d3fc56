/*
 * Small helpers for reading XML nodes and creating new nodes and attributes. Lookups scan only the
 * direct children or attributes of the given node, compare names case-sensitively and return the
 * first match. New nodes and attributes come from the helper's own XmlDocument, so they can only
 * be appended into that document.
 */
using System;
using System.Xml;
using System.IO;

namespace melleria.Os32PlugIns.FreeParameterInfo
{
    public class XmlHelper
    {
        XmlDocument _xmlDoc = new XmlDocument();
        public XmlHelper()
        {
        }

        public XmlDocument XmlDoc
        {
            get
            {
                return _xmlDoc;
            }
        }

        /// <summary>
        /// Any exception, including one from a null File, gives false; on success the document's
        /// previous contents are replaced.
        /// </summary>
        public Boolean LoadxmlDoc(FileInfo File)
        {
            try
            {
                _xmlDoc.Load(File.FullName);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns null when no direct child has that name.
        /// </summary>
        public XmlNode GetNode(XmlNode Root, String Name)
        {
            XmlNode returnValue = null;
            foreach (XmlNode SingleNode in Root.ChildNodes)
            {
                if (SingleNode.Name.Equals(Name, StringComparison.InvariantCulture))
                {
                    return SingleNode;
                }
            }
            return returnValue;
        }

        public XmlNode ErzeugeXmlNode(string Name)
        {
            XmlNode newXmlNode = _xmlDoc.CreateElement(Name);
            return newXmlNode;
        }

        /// <summary>
        /// Returns "" for a null node or a missing attribute, so callers cannot tell a missing
        /// attribute from an empty one.
        /// </summary>
        public String GetAttributeValue(XmlNode XmlRoot, String Name)
        {
            if (XmlRoot == null)
            {
                return "";
            }
            foreach (XmlAttribute SingleAttribute in XmlRoot.Attributes)
            {
                if (SingleAttribute.Name.Equals(Name, StringComparison.InvariantCulture))
                {
                    return SingleAttribute.InnerText;
                }
            }
            return "";
        }
        /// <summary>
        /// Returns null when the node has no attribute with that name.
        /// </summary>
        public XmlAttribute GetAttribute(XmlNode Root, String Name)
        {
            XmlAttribute returnValue = null;
            foreach (XmlAttribute SingleAttribute in Root.Attributes)
            {
                if (SingleAttribute.Name.Equals(Name, StringComparison.InvariantCulture))
                {
                    return SingleAttribute;
                }
            }
            return returnValue;
        }
        public XmlAttribute ErzeugeXmlAttribute(string Name, string Value)
        {
            XmlAttribute newAttribut = _xmlDoc.CreateAttribute(Name);
            newAttribut.InnerText = Value;
            return newAttribut;
        }
    }

}
