/*
 * Holds one customer's two-digit Id and its unit table, both read from an XML element. Group-name
 * and text requests for a CustomerData are passed straight down to that unit table.
 */
using System.Xml;

namespace melleria.Os32PlugIns.UnitInfo
{
	public class Customer
	{
		public string Id { get { return _Id; } }
		public Units Units { get { return _Units; } }

		string _Id = "00";

		Units _Units = new Units();

		public Customer()
		{
		}

		public Customer(string Id)
		{
			_Id = Id;
		}

		/// <summary>
		/// The Id attribute is accepted only if it is two characters that parse to a number from 0
		/// to 99, so "07" is accepted and "7" is not. If the Id is not accepted, Id stays "00", the
		/// units are skipped and true is still returned. Only the first Units child is read, and
		/// its result is returned.
		/// </summary>
		public bool ReadXml(XmlNode PNode)
		{
			if (PNode == null)
				return false;

			bool Id_Ok = false;
			foreach (XmlAttribute at in PNode.Attributes)
			{
				switch (at.Name)
				{
					case "Id":
						if (at.Value.Length != 2)
							continue;

						int val = 0;
						if (!int.TryParse(at.Value, out val))
							continue;

						if ((val < 0) || (val > 99))
							continue;

						_Id = at.Value;
						Id_Ok = true;
						break;
				}
			}

			if (Id_Ok)
			{
				foreach (XmlNode n in PNode.ChildNodes)
				{
					switch (n.Name)
					{
						case "Units":
							return _Units.ReadXml(n);
					}
				}
			}


			return true;
		}

		public string GetGroupName(CustomerData cData)
		{
			return _Units.GetGroupName(cData);
		}

		public override string ToString()
		{
			return base.ToString();
		}

		public string ToString(CustomerData cData)
		{
			if (cData == null)
				return base.ToString();

			if (!_Units.HasEntries)
				return cData.DefaultText;

			return _Units.ToString(cData);
		}
	}
}
