/*
 * Wraps a single XmlDocument that loads a whole file and creates the elements and attributes the
 * caller adds back into it. The lookup helpers scan only the direct children or attributes of a
 * given node and compare names with invariant-culture rules. They return the first match, or null
 * or an empty string when nothing matches.
 */
using System;
using System.Xml;
using System.IO;

namespace melleria.Os32PlugIns.Monitor
{
    public class MonitorXmlHelper
    {

        private XmlDocument _xmlDoc = new XmlDocument();

        public MonitorXmlHelper()
        {
            // With no resolver, Load does not fetch external resources such as DTDs that a loaded
            // file refers to.
            _xmlDoc.XmlResolver = null;
        }

        public XmlDocument XmlDoc { get { return _xmlDoc; } }

        /// <summary>
        /// Any exception from loading, such as a missing file or malformed XML, is caught and
        /// reported only as false.
        /// </summary>
        public bool LoadxmlDoc(System.IO.FileInfo File)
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
        /// Only direct children are searched, not deeper descendants. Root must not be null because
        /// its ChildNodes is read without a check.
        /// </summary>
        public XmlNode GetNode(XmlNode Root, string Name)
        {
            XmlNode ret = null;
            foreach (XmlNode node in Root.ChildNodes)
            {
                if (node.Name.Equals(Name, System.StringComparison.InvariantCulture))
                {
                    return node;
                }
            }

            return ret;
        }

        /// <summary>
        /// The element is owned by _xmlDoc, so it can be appended only into that document unless it
        /// is imported elsewhere.
        /// </summary>
        public XmlNode ErzeugeXmlNode(string Name)
        {
            var ret = _xmlDoc.CreateElement(Name);
            return ret;
        }

        /// <summary>
        /// A null node, a missing attribute and an attribute with empty text all give "", so
        /// callers cannot tell these cases apart.
        /// </summary>
        public string GetAttributeValue(XmlNode XmlRoot, string Name)
        {

            if (XmlRoot == null) { return ""; }

            foreach (XmlAttribute item in XmlRoot.Attributes)
            {
                if (item.Name.Equals(Name, System.StringComparison.InvariantCulture))
                {
                    return item.InnerText;
                }
            }

            return "";
        }

        public XmlAttribute GetAttribute(XmlNode Root, string Name)
        {
            XmlAttribute ret = null;
            foreach (XmlAttribute item in Root.Attributes)
            {
                if (item.Name.Equals(Name, System.StringComparison.InvariantCulture))
                {
                    return item;
                }
            }

            return ret;
        }

        public XmlAttribute ErzeugeXmlAttribute(string Name, string Value)
        {

            var xmlAtt = _xmlDoc.CreateAttribute(Name);
            xmlAtt.InnerText = Value;

            return xmlAtt;
        }


    }
}
