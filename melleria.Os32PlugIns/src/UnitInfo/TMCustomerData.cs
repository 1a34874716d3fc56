/*
 * Extends the base customer data with a hardware type, which defaults to "350", a hardware option
 * and a derived group name. Options uses that group name as its lookup key for TM data.
 */
namespace melleria.Os32PlugIns.UnitInfo
{
    public class TMCustomerData : CustomerData, ITMCustomerData
    {
        override public eUnitDataType DataType { get { return eUnitDataType.TMCustomerData; } }

        public string HW_Type { get { return _HW_Type; } }
        public string HW_Option { get { return _HW_Option; } }
        public string GroupName { get { return _GroupName; } }

        string _HW_Type = "350";
        string _HW_Option = "";
        string _GroupName = "";

        public TMCustomerData()
        {

        }

        public TMCustomerData(string HW_Type, string HW_Option, ICustomerData BaseData)
            :base(BaseData)
        {
            // When there is no base data, Init is skipped and the defaults remain, including an
            // empty GroupName.
            if (BaseData == null)
                return;

            Init(HW_Type, HW_Option);
        }

        private void Init(string HW_Type, string HW_Option)
        {
            if (!string.IsNullOrEmpty(HW_Type))
            {
                _HW_Type = HW_Type;
            }
            if (!string.IsNullOrEmpty(HW_Option))
            {
                _HW_Option = HW_Option;
            }

            // A Unit of "standard", in any letter case, gives "STANDARD". Any other Unit gives its
            // first two characters plus the hardware type, so "XY9" with "350" gives "XY350". Unit
            // therefore needs at least two characters.
            if (Unit.ToUpper().Equals("STANDARD"))
            {
                _GroupName = Unit.ToUpper();
            }
            else
            {
                _GroupName = Unit.Substring(0, 2) + _HW_Type;
            }
        }
    }
}
