/*
 * Offers XML lookups and node creation against a document passed in, matching names exactly and
 * case-sensitively. XmlHelperClass, by contrast, works on its own document and ignores case.
 */
using System;
using System.Xml;

namespace melleria.Update
{
	public class XmlHelper
	{
		public XmlHelper()
		{
		}

		/// <summary>
		/// Scans every attribute and returns true at the first exact-name match.
		/// </summary>
		public bool AttributeExist(XmlNode Source, string Name)
		{
			bool ret = false;
			foreach (XmlAttribute attr in Source.Attributes)
			{
				if (attr.Name.Equals(Name))
				{
					return true;
				}
			}
			return ret;
		}

		public XmlAttribute GetAttribute(XmlNode Root, string Name)
		{
			if (!AttributeExist(Root, Name))
			{
				return null;
			}
			return Root.Attributes[Name];
		}

		/// <summary>
		/// A null document or an empty name gives null. A null or empty value leaves the
		/// attribute's value unset.
		/// </summary>
		public XmlAttribute MakeAttribute(XmlDocument Doc, string Name, string Value)
		{
			if (Doc == null)
			{
				return null;
			}
			if (string.IsNullOrEmpty(Name))
			{
				return null;
			}
			XmlAttribute ret = Doc.CreateAttribute(Name);
			if (!string.IsNullOrEmpty(Value))
			{
				ret.Value = Value;
			}
			return ret;
		}

		public bool NodeExist(XmlNode Source, string Name)
		{
			bool ret = false;
			foreach (XmlNode node in Source.ChildNodes)
			{
				if (node.Name.Equals(Name))
				{
					return true;
				}
			}
			return ret;
		}

		/// <summary>
		/// Returns the first direct child with exactly this name, or null; deeper levels are not
		/// searched.
		/// </summary>
		public XmlNode GetNode(XmlNode Root, string Name)
		{
			if (Root == null)
			{
				return null;
			}
			if (string.IsNullOrEmpty(Name))
			{
				return null;
			}
			foreach (XmlNode node in Root.ChildNodes)
			{
				if (node.Name.Equals(Name))
				{
					return node;
				}
			}
			return null;
		}

		public XmlNode MakeNode(XmlDocument XmlDoc, string Name)
		{
			if (XmlDoc == null)
			{
				return null;
			}
			if (string.IsNullOrEmpty(Name))
			{
				return null;
			}
			return XmlDoc.CreateElement(Name);
		}
	}
}
