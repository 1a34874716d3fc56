/*
 * Holds the options of one unit, keyed by upper-cased Name. It selects one option by the
 * customer's assembly option, or for TM data by the group name, to supply a group name or display
 * text. The "STANDARD" entry is the fallback.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace melleria.Os32PlugIns.UnitInfo
{
	public class Options
	{
		public bool HasEntries
		{
			get
			{
				return (_Entries.Count > 0);
			}
		}

		Dictionary<string, Option> _Entries = new Dictionary<string, Option>();

		public Options()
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
					case "Option":
						Option fw = new Option();
						// An option whose nested read fails is skipped, and the collection itself
						// still reports success.
						if (fw.ReadXml(n))
						{
							if (!_Entries.ContainsKey(fw.Name.ToUpper()))
							{
								_Entries.Add(fw.Name.ToUpper(), fw);
							}
						}
						break;
				}
			}

			return true;
		}

		/// <summary>
		/// cData must not be null here. The group name comes from the matching option, then from
		/// the "STANDARD" option, then from cData.Unit. For example, AssemblyOption "b2" finds the
		/// key "B2", while an unknown "zz" uses the STANDARD option's group name if that entry
		/// exists.
		/// </summary>
		public string GetGroupName(CustomerData cData)
		{
			Option o = null;
			string groupname = cData.Unit;

			if (cData.AssemblyOption.Length > 0)
			{
				if (_Entries.ContainsKey(cData.AssemblyOption.ToUpper()))
				{
					o = _Entries[cData.AssemblyOption.ToUpper()];
					groupname = o.GroupName;
				}
				else
				{
					if (_Entries.ContainsKey("STANDARD"))
					{
						o = _Entries["STANDARD"];
						groupname = o.GroupName;
					}
				}
			}
			else
			{
				if (_Entries.ContainsKey("STANDARD"))
				{
					o = _Entries["STANDARD"];
					groupname = o.GroupName;
				}
			}
			return groupname;
		}

		public override string ToString()
		{
			return base.ToString();
		}

		public string ToString(CustomerData cData)
		{
			if (cData == null)
				return base.ToString();

			Option fw = null;

			if (cData.DataType == eUnitDataType.TMCustomerData)
			{
				// For TM data the lookup key is its computed GroupName, which is either "STANDARD"
				// or the Unit prefix plus the hardware type.
				TMCustomerData tmData = (TMCustomerData)cData;

				if (!_Entries.ContainsKey(tmData.GroupName))
				{
					fw = _Entries["STANDARD"];
				}
				else
				{
					fw = _Entries[tmData.GroupName];
				}

			}
			else
			{
				if (!_Entries.ContainsKey(cData.AssemblyOption))
				{
					fw = _Entries["STANDARD"];
				}
				else
				{
					fw = _Entries[cData.AssemblyOption];
				}
			}
				return fw.ToString(cData);
		}
	}
}
