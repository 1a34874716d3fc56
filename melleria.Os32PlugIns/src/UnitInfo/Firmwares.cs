/*
 * Collects firmware entries keyed by upper-cased Name. It picks the display text for a
 * CustomerData by the first six characters of its firmware string and falls back to the "STANDARD"
 * entry.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace melleria.Os32PlugIns.UnitInfo
{
	public class Firmwares
	{
		public bool HasEntries
		{
			get
			{
				return (_Entries.Count > 0);
			}
		}

		Dictionary<string, Firmware> _Entries = new Dictionary<string, Firmware>();

		public Firmwares()
		{
		}

		public bool ReadXml(XmlNode PNode)
		{
			if (PNode == null)
				return false;

			foreach (XmlNode n in PNode.ChildNodes)
			{
				switch (n.Name)
				{
					case "Firmware":
						Firmware fw = new Firmware();
						if (!fw.ReadXml(n))
							return false;

						// Because keys are upper-cased, "Standard" and "STANDARD" collide and the
						// first one read wins. An entry with no Name attribute is stored as
						// "STANDARD".
						if (!_Entries.ContainsKey(fw.Name.ToUpper()))
						{
							_Entries.Add(fw.Name.ToUpper(), fw);
						}
						break;
				}
			}

			return true;
		}

		public override string ToString()
		{
			return "";
		}

		public string ToString(CustomerData cData)
		{
			if (cData == null)
				return base.ToString();

			Firmware fw = null;

			if (cData.Firmware.Length > 5)
			{
				// Firmware "AB1234X" gives the key "AB1234". This key is not upper-cased, so it
				// matches only names that were written in upper case.
				string fw_id = cData.Firmware.Substring(0, 6);

				if (_Entries.ContainsKey(fw_id))
				{
					fw = _Entries[fw_id];
				}
				else
				{
					fw = _Entries["STANDARD"];
				}
			}
			else
			{
				fw = _Entries["STANDARD"];
			}

			return fw.ToString(cData);
		}
	}
}
