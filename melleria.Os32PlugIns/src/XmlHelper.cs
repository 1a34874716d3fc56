/*
 * Provides small lookup and factory helpers over System.Xml nodes. Names are compared with
 * case-sensitive string equality, and only direct attributes or direct children are examined,
 * never deeper descendants.
 */
using System;
using System.Xml;

namespace melleria.Os32PlugIns
{
    public class XmlHelper
    {
        public XmlHelper()
        {
        }

        /// ---------------------------------------------------------------
        public bool AttributeExist(XmlNode Source, String Name)
        {
            bool blFound = false;
            // Returns at the first exact, case-sensitive match, and false when no attribute
            // matches.
            foreach (XmlAttribute attrib in Source.Attributes)
            {
                if (attrib.Name.Equals(Name))
                {
                    return true;
                }
            }
            return blFound;
        }

        /// ---------------------------------------------------------------
        public XmlAttribute GetAttribute(XmlNode Root, String Name)
        {
            // Checking first makes a missing name return null without depending on the indexer's
            // behaviour.
            if (!this.AttributeExist(Root, Name))
            {
                return null;
            }
            return Root.Attributes[Name];
        }

        /// ---------------------------------------------------------------
        public XmlAttribute MakeAttribute(XmlDocument Doc, String Name, String Value)
        {
            if (Doc == null)
            {
                return null;
            }
            if (String.IsNullOrEmpty(Name))
            {
                return null;
            }

            // The attribute belongs to Doc but is not attached to any element, so the caller must
            // add it. A null or empty Value leaves the attribute's value empty.
            XmlAttribute Attrib = Doc.CreateAttribute(Name);
            if (!String.IsNullOrEmpty(Value))
            {
                Attrib.Value = Value;
            }
            return Attrib;
        }


        /// ---------------------------------------------------------------
        public bool NodeExist(XmlNode Source, String Name)
        {
            bool blFound = false;
            foreach (XmlNode Node in Source.ChildNodes)
            {
                // Only direct children are compared, so a grandchild with the name gives false.
                if (Node.Name.Equals(Name))
                {
                    return true;
                }
            }
            return blFound;
        }

        /// ---------------------------------------------------------------
        public XmlNode GetNode(XmlNode Root, String Name)
        {
            if (Root == null)
            {
                return null;
            }
            if (String.IsNullOrEmpty(Name))
            {
                return null;
            }

            // Returns the first matching direct child in document order; a deeper node with the
            // same name is not found.
            foreach (XmlNode childNode in Root.ChildNodes)
            {
                if (childNode.Name.Equals(Name))
                {
                    return childNode;
                }
            }
            return null;
        }


        /// ---------------------------------------------------------------
        public XmlNode MakeNode(XmlDocument XmlDoc, String Name)
        {
            if (XmlDoc == null) { return null; }
            if (String.IsNullOrEmpty(Name)) { return null; }

            // The element is created in XmlDoc but not appended anywhere; the caller must insert
            // it.
            return XmlDoc.CreateElement(Name);
        }
    }
}
