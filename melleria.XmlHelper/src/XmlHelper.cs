using System;
using System.Xml;

namespace melleria
{
    public class XmlHelper
    {
        public XmlHelper()
        {
        }

        /// <summary>
        /// Überprüft ob das angegebene Xml Attribute vorhanden ist
        /// </summary>
        /// <param name="Source">Beinhaltet einen Dokumenten, Element oder EintragsKnoten</param>
        /// <param name="Name">Der Name des Attributes</param>
        /// <returns>TRUE wenn vorhanden, sonst FALSE</returns>
        public bool AttributeExist(XmlNode Source, string Name)
        {
            bool Found = false;

            // A document node or text node has no attribute collection, so Attributes is null
            // there; treat that the same as "not found".
            if (Source == null || Source.Attributes == null)
            {
                return Found;
            }

            foreach (XmlAttribute Attr in Source.Attributes)
            {
                // Match is ordinal and case-sensitive on the qualified name, so "id" does not find
                // "ID" and "x:id" needs the prefix.
                if (Attr.Name.Equals(Name))
                {
                    return true;
                }
            }

            return Found;
        }

        /// <summary>
        /// Holt das angegebene AttributeObject
        /// </summary>
        /// <param name="Root">Der ElternKnoten, von wo aus gesucht werden soll</param>
        /// <param name="Name">Der Name des Attributs</param>
        /// <returns>Das gefundene Attribute / null wenn nicht gefunden</returns>
        public System.Xml.XmlAttribute GetAttribute(System.Xml.XmlNode Root, string Name)
        {
            if (this.AttributeExist(Root, Name) == false)
            {
                return null;
            }
            // Found by AttributeExist, which matches Attr.Name (the qualified name); the indexer
            // looks up the same qualified name, so a null result here is not expected.
            return Root.Attributes[Name];
        }

        /// <summary>
        /// Macht ein neues Xml Attribute
        /// </summary>
        /// <param name="Doc">Innerhalb welches Dokument das Element ist</param>
        /// <param name="Name">Der Name des Knotens (Tabellenname)</param>
        /// <param name="Value">Der Wert des Attributes</param>
        /// <returns>das Objekt / null wenn nicht ertsellt</returns>
        public System.Xml.XmlAttribute MakeAttribute(System.Xml.XmlDocument Doc, string Name, string Value)
        {
            if (Doc == null)
            {
                return null;
            }
            if (string.IsNullOrEmpty(Name))
            {
                return null;
            }

            // The attribute is created but not attached; the caller must add it to an element's
            // Attributes.
            System.Xml.XmlAttribute Attribute = Doc.CreateAttribute(Name);
            // An empty or null Value leaves the attribute value empty rather than setting it.
            if (!string.IsNullOrEmpty(Value))
            {
                Attribute.Value = Value;
            }

            return Attribute;
        }

        /// <summary>
        /// Überprüft ob das angegebene Xml Knoten vorhanden ist
        /// </summary>
        /// <param name="Source">Beinhaltet einen Dokumenten, Element oder EintragsKnoten</param>
        /// <param name="Name">Der Name des Knotens</param>
        /// <returns>TRUE wenn vorhanden, sonst FALSE</returns>
        public bool NodeExist(XmlNode Source, string Name)
        {
            bool Found = false;

            // Source is not null-checked here, unlike GetNode; a null Source throws instead of
            // returning false.
            foreach (XmlNode Node in Source.ChildNodes)
            {
                // Only direct children are searched, and text or comment children compare as
                // "#text" or "#comment".
                if (Node.Name.Equals(Name))
                {
                    return true;
                }
            }

            return Found;
        }

        /// <summary>
        /// Holt den angegebenen Knoten
        /// </summary>
        /// <param name="Root">Der ElternKnoten, von wo aus gesucht werden soll</param>
        /// <param name="Name">Der Name des Knotens</param>
        /// <returns>Den gefunden Knoten / null wenn nicht gefunden</returns>
        public System.Xml.XmlNode GetNode(System.Xml.XmlNode Root, string Name)
        {
            if (Root == null)
            {
                return null;
            }
            if (string.IsNullOrEmpty(Name))
            {
                return null;
            }

            // The first child with a matching name wins; later duplicates are never returned.
            foreach (XmlNode Node in Root.ChildNodes)
            {
                if (Node.Name.Equals(Name))
                {
                    return Node;
                }
            }

            return null;
        }

        /// <summary>
        /// Macht einen neuen Xml Knoten
        /// </summary>
        /// <param name="XmlDoc">Innerhalb welches Dokument das Element ist</param>
        /// <param name="Name">Der Name des Knotens (Tabellenname)</param>
        /// <returns>das Objekt / null wenn nicht ertsellt</returns>
        public System.Xml.XmlNode MakeNode(XmlDocument XmlDoc, string Name)
        {
            if (XmlDoc == null)
            {
                return null;
            }
            if (string.IsNullOrEmpty(Name))
            {
                return null;
            }
            // The element belongs to XmlDoc but is not inserted; the caller must append it to a
            // parent.
            return XmlDoc.CreateElement(Name);
        }
    }
}
