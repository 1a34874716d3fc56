namespace melleria.Os32PlugIns.UnitInfo
{
    /// <summary>
    /// The customer texts of a unit: its group name and its text, chosen by customer, unit,
    /// option and firmware.
    /// </summary>
    public class CTexte
    {
        private Customers _Customers = new Customers();

        public Customers Customers
        {
            get { return _Customers; }
        }

        public string GetGroupName(CustomerData cData)
        {
            return _Customers.GetGroupName(cData);
        }

        public string ToString(CustomerData cData)
        {
            return _Customers.ToString(cData);
        }
    }
}
