/*
 * Stores one firmware entry's Name, which defaults to "Standard", and its display Text, both from
 * XML attributes. Unknown attributes are ignored, and ReadXml fails only on a null node.
 */
using System.Xml;

namespace melleria.Os32PlugIns.UnitInfo
{
	public class Firmware
	{
		public string Name { get { return _Name; } }
		public string Text { get { return _Text; } }

		string _Name = "Standard";
		string _Text = "";

		public Firmware()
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

		/// <summary>
		/// When customer data is given, the stored text is returned as read, and the data itself is
		/// not used.
		/// </summary>
		public string ToString(CustomerData cData)
		{
			if (cData == null)
				return base.ToString();

			return _Text;
		}

	}
}
