/*
 * Collects sub-options keyed by upper-cased Name. It picks the display text for a CustomerData by
 * its upper-cased assembly option and falls back to the "STANDARD" entry.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace melleria.Os32PlugIns.UnitInfo
{
	public class SubOptions
	{
		public bool HasEntries
		{
			get
			{
				return (_Entries.Count > 0);
			}
		}

		Dictionary<string, SubOption> _Entries = new Dictionary<string, SubOption>();

		public SubOptions()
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
					case "SubOption":
						SubOption so = new SubOption();
						// A failed sub-option read stops the whole read and returns false. When
						// names repeat, the first entry is kept.
						if (!so.ReadXml(n))
							return false;

						if (!_Entries.ContainsKey(so.Name.ToUpper()))
						{
							_Entries.Add(so.Name.ToUpper(), so);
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

			SubOption so = null;

			// The assembly-option lookup runs only when the firmware string has at least six
			// characters. A shorter firmware string always uses the STANDARD entry.
			if (cData.Firmware.Length > 5)
			{
				string so_id = cData.AssemblyOption.ToUpper();

				if (_Entries.ContainsKey(so_id))
				{
					so = _Entries[so_id];
				}
				else
				{
					so = _Entries["STANDARD"];
				}
			}
			else
			{
				so = _Entries["STANDARD"];
			}

			return so.ToString(cData);
		}
	}
}
