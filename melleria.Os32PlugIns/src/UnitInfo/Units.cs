/*
 * Holds a customer's units keyed by upper-cased Name and routes each CustomerData, by its
 * upper-cased Unit, to the matching Unit.
 */
using System.Collections.Generic;
using System.Xml;

namespace melleria.Os32PlugIns.UnitInfo
{
	public class Units
	{
		public Dictionary<string, Unit> Entries { get { return _Entries; } }
		public bool HasEntries
		{
			get
			{
				return (_Entries.Count > 0);
			}
		}

		Dictionary<string, Unit> _Entries = new Dictionary<string, Unit>();

		public Units()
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
					case "Unit":
						Unit u = new Unit();
						// A unit whose read fails is skipped and does not fail the whole list.
						// When names repeat, the first entry is kept.
						if (!u.ReadXml(n))
							continue;

						if (!_Entries.ContainsKey(u.Name.ToUpper()))
						{
							_Entries.Add(u.Name.ToUpper(), u);
						}
						break;
				}
			}

			return true;
		}

		public string GetGroupName(CustomerData cData)
		{
			if (cData == null)
				return "";

			// An unknown unit yields an empty group name here, while ToString falls back to
			// DefaultText. Lookups ignore case, so Unit "ab" matches the key "AB".
			if (!_Entries.ContainsKey(cData.Unit.ToUpper()))
				return "";

			Unit u = _Entries[cData.Unit.ToUpper()];
			return u.GetGroupName(cData);
		}

		public override string ToString()
		{
			return base.ToString();
		}

		public string ToString(CustomerData cData)
		{
			if (cData == null)
				return base.ToString();

			if (!_Entries.ContainsKey(cData.Unit.ToUpper()))
				return cData.DefaultText;

			Unit u = _Entries[cData.Unit.ToUpper()];
			return u.ToString(cData);
		}
	}
}
