/*
 * Stores one sub-option's Name, which defaults to "Standard", and its Text and Groupname, all from
 * XML attributes. When customer data is given, it returns the Text as the display text. Unknown
 * attributes are ignored, and only a null node makes the read fail.
 */
using System.Xml;

namespace melleria.Os32PlugIns.UnitInfo
{
	public class SubOption
	{
		public string Name { get { return _Name; } }
		public string Text { get { return _Text; } }
		public string Groupname { get { return _Groupname; } }

		string _Name = "Standard";
		string _Text = "";
		string _Groupname = "";

		public SubOption()
		{
		}

		public bool ReadXml(XmlNode PNode)
		{
			if (PNode == null)
				return false;

			foreach (XmlAttribute at in PNode.Attributes)
			{
				switch (at.Name)
				{
					case "Groupname": _Groupname = at.Value;
						break;
					case "Name": _Name = at.Value;
						break;
					case "Text": _Text = at.Value;
						break;
				}
			}

			return true;
		}

		public override string ToString()
		{
			return base.ToString();
		}

		public string ToString(CustomerData cData)
		{
			if (cData == null)
				return base.ToString();

			return _Text;
		}
	}
}
