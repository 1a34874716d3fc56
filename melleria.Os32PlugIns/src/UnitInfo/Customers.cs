/*
 * Keeps the customer table built from the XML customer list and routes each CustomerData, by its
 * Id, to the matching Customer for group names and display text. The constructor seeds entries
 * "00" and "99". XML customers with those Ids, or with an unreadable Id that falls back to "00",
 * therefore never replace the seeded entries.
 */
using System.Collections.Generic;
using System.Xml;

namespace melleria.Os32PlugIns.UnitInfo
{
	public class Customers
	{
		public Customer DefaultCustomer
		{
			get
			{
				return _defaultCustomer;
			}
		}
		public Dictionary<string, Customer> Entries { get { return _Entries; } }

		Customer _defaultCustomer = null;
		Dictionary<string, Customer> _Entries = new Dictionary<string, Customer>();



		public Customers()
		{
			Customer c = new Customer();
			_Entries.Add(c.Id, c);

			c = new Customer("99");
			_Entries.Add(c.Id, c);
		}


		/// <summary>
		/// When Ids repeat, the first entry read is kept. The first customer read whose Id is not
		/// "00", "67" or "99" becomes DefaultCustomer.
		/// </summary>
		public bool ReadXml(XmlNode PNode)
		{
			if (PNode == null)
				return false;

			foreach (XmlNode n in PNode.ChildNodes)
			{
				switch (n.Name)
				{
					case "Customer":
						Customer c = new Customer();
						c.ReadXml(n);
						if (_Entries.ContainsKey(c.Id))
							continue;

			
							_Entries.Add(c.Id, c);

						if (c.Id.Equals("00") || c.Id.Equals("67") || c.Id.Equals("99"))
						{
						}
						else
						{
							if (_defaultCustomer == null)
							{
								_defaultCustomer = _Entries[c.Id];
							}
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

			if ((cData.Id.Equals("00")) || (cData.Id.Equals("99")))
			{
				return cData.Unit;
			}

			if (!_Entries.ContainsKey(cData.Id))
				return cData.Unit;

			Customer c = _Entries[cData.Id];
			return c.GetGroupName(cData);

		}

		public override string ToString()
		{
			return base.ToString();
		}

		public string ToString(CustomerData cData)
		{
			if (cData == null)
				return base.ToString();

			if ((cData.Id.Equals("00")) || (cData.Id.Equals("99")))
			{
				return cData.DefaultText;
			}

			// For an unknown Id, the Id is appended to the default text: DefaultText "X" and Id
			// "42" give "X -42".
			if (!_Entries.ContainsKey(cData.Id))
				return cData.DefaultText + " -" + cData.Id.ToString();

			Customer c = _Entries[cData.Id];
			return c.ToString(cData);
		}
	}
}
