/*
 * Describes one unit read from XML, with name, firmware and option attributes plus an option
 * table. It passes group-name and text requests to that table and returns the customer's default
 * text when the table is empty.
 */
using System.Xml;

namespace melleria.Os32PlugIns.UnitInfo
{
	public class Unit
	{
		public string Name { get { return _Name; } }
		public string Firmware { get { return _Firmware; } }
		public string Option { get { return _Option; } }

		string _Name = "Standard";
		string _Firmware = "";
		string _Option = "";

		Options _Options = new Options();

		public Unit()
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
					case "Firmware": _Firmware = at.Value;
						break;
					case "Option": _Option = at.Value;
						break;
				}
			}

			// Only the first Options child is read; its result is returned and later children are
			// ignored.
			foreach (XmlNode n in PNode.ChildNodes)
			{
				switch (n.Name)
				{
					case "Options":
						return _Options.ReadXml(n);
				}
			}

			return true;
		}

		public string GetGroupName(CustomerData cData)
		{
			return _Options.GetGroupName(cData);
		}

		public override string ToString()
		{
			return base.ToString();
		}

		public string ToString(CustomerData cData)
		{
			if (cData == null)
				return base.ToString();

			if (!_Options.HasEntries)
				return cData.DefaultText;

			return _Options.ToString(cData);
		}
	}
}
