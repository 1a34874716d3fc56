/*
 * Describes one assembly option read from XML: its name, text and group name, plus either
 * firmware-dependent texts or sub-option texts. The display text comes from the sub-options first,
 * then from the firmwares, then from the option's own Text.
 */
using System.Xml;

namespace melleria.Os32PlugIns.UnitInfo
{
	public class Option
	{
		public string Name { get { return _Name; } }
		public string Text { get { return _Text; } }
		public string GroupName { get { return _GroupName; } }


		string _Name = "Standard";
		string _Text = "";
		string _GroupName = "";

		Firmwares _Firmwares = new Firmwares();
		SubOptions _SubOptions = new SubOptions();

		public Option()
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
					case "Groupname":
						_GroupName = at.Value;
						break;
					case "Name": _Name = at.Value;
						break;
					case "Text": _Text = at.Value;
						break;
				}
			}

			// The loop returns as soon as it meets the first Firmwares or SubOptions child. Only
			// one of the two is read, and the result of that read becomes the return value.
			foreach (XmlNode n in PNode.ChildNodes)
			{
				switch (n.Name)
				{
					case "Firmwares":
						return _Firmwares.ReadXml(n);
					case "SubOptions":
						return _SubOptions.ReadXml(n);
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

			if (_SubOptions.HasEntries)
			{
				return _SubOptions.ToString(cData);
			}
			else if (_Firmwares.HasEntries)
			{
				return _Firmwares.ToString(cData);
			}

			return _Text;
		}
	}
}
