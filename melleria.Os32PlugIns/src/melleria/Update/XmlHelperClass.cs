/*
 * Wraps one XmlDocument that loads a file and creates every node and attribute the monitor classes
 * write. All of them therefore belong to that document and can be appended to it.
 */
using System;
using System.Xml;
using System.IO;

namespace melleria.Update
{
	public class XmlHelperClass
	{
		#region public Membervars

		public XmlDocument xmlDoc
		{
			get
			{
				return _xmlDoc;
			}
			// A null value is ignored, so xmlDoc is never null.
			set
			{
				if (value != null)
				{
					_xmlDoc = value;
				}
			}
		}
		#endregion

		#region private member vars
		private XmlDocument _xmlDoc = new XmlDocument();
		#endregion

		public XmlHelperClass()
		{
		}

		/// <summary>
		/// Any parse or read exception is caught and reported as false.
		/// </summary>
		public virtual bool LoadxmlDoc(FileInfo File)
		{
			if (File == null)
			{
				return false;
			}
			if (!File.Exists)
			{
				return false;
			}

			try
			{
				_xmlDoc.Load(File.FullName);
				return true;
			}
			catch
			{
				return false;
			}
		}
		/// <summary>
		/// Names match ignoring case, and the first matching direct child is returned.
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
				if (node.Name.ToUpper().Equals(Name.ToUpper()))
				{
					return node;
				}
			}
			return null;
		}

		public XmlNode ErzeugeXmlNode(string Name)
		{
			if (string.IsNullOrEmpty(Name))
			{
				return null;
			}
			return _xmlDoc.CreateElement(Name);
		}

		/// <summary>
		/// Returns an empty string when the node, the name or the attribute is missing. Callers
		/// therefore cannot tell a missing attribute from an empty one.
		/// </summary>
		public string GetAttributeValue(XmlNode XmlRoot, string Name)
		{
			if (XmlRoot == null)
			{
				return "";
			}
			if (string.IsNullOrEmpty(Name))
			{
				return "";
			}
			foreach (XmlAttribute att in XmlRoot.Attributes)
			{
				if (att.Name.ToUpper().Equals(Name.ToUpper()))
				{
					return att.Value;
				}
			}

			return "";
		}
		public XmlAttribute ErzeugeXmlAttribute(string Name, string Value)
		{
			if (string.IsNullOrEmpty(Name))
			{
				return null;
			}

			XmlAttribute newatt = _xmlDoc.CreateAttribute(Name);
			newatt.Value = Value;
			return newatt;
		}
	}
}
