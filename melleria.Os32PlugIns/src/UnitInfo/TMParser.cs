/*
 * Turns raw device values into text for touch-matrix units. CheckTouchMatrix decides from a unit
 * family string whether the hardware values apply. GetHWType and GetHWOption map the numeric type
 * and option codes to display strings. GetData runs both mappings and wraps the results, with
 * unit, firmware, id and text, in nested UnitData, CustomerData and TMCustomerData objects.
 */
using System;

namespace melleria.Os32PlugIns.UnitInfo
{
	public class TMParser
	{
		public TMParser()
		{
		}

        /// <summary>
        /// Returns true for only three family strings; every other family, including an empty
        /// string, yields false.
        /// </summary>
        public bool CheckTouchMatrix(string UnitFamily)
        {
            bool lAnswer = false;

            // Upper-casing makes the match case-insensitive, so "ax350" is accepted as well.
            // UnitFamily must not be null, because ToUpper is called on it directly.
            switch (UnitFamily.ToUpper())
            {
                case "AX350":
                    lAnswer = true;
                    break;
                case "DX350":
                    lAnswer = true;
                    break;
                case "IX350":
                    lAnswer = true;
                    break;
            }
            return lAnswer;
        }

        /// <summary>
        /// Looks up a fixed table of option codes, so each listed code has its own entry. For
        /// example, 5 returns "/CO/RL" and 80 returns "/CR/AC".
        /// </summary>
        public string GetHWOption(int HWOption)
        {
            // Any code not in the table, such as 0 or 2, falls through and returns this empty
            // string, which callers can test with IsNullOrEmpty.
            string lAnswer = "";

            switch (HWOption)
            {
                case 1:
                    lAnswer = "/CO";
                    break;
                case 3:
                    lAnswer = "/AO";
                    break;
                case 4:
                    lAnswer = "/RL";
                    break;
                case 8:
                    lAnswer = "/IO";
                    break;
                case 5: 
                    lAnswer = "/CO/RL";
                    break;
                case 7: 
                    lAnswer = "/AO/RL";
                    break;
                case 9: 
                    lAnswer = "/CO/IO";
                    break;
                case 12: 
                    lAnswer = "/IO/RL";
                    break;
                case 16: 
                    lAnswer = "/CR";
                    break;
                case 48: 
                    lAnswer = "/AR";
                    break;
                case 64: 
                    lAnswer = "/AC";
                    break;
                case 128: 
                    lAnswer = "/PN";
                    break;
                case 80: 
                    lAnswer = "/CR/AC";
                    break;
                case 112: 
                    lAnswer = "/AR/AC";
                    break;
                case 120: 
                    lAnswer = "/AR/AC/IO";
                    break;
                case 65: 
                    lAnswer = "/CO/AC";
                    break;
                case 67: 
                    lAnswer = "/AO/AC";
                    break;
                case 73: 
                    lAnswer = "/CO/AC/IO";
                    break;
                case 75: 
                    lAnswer = "/AO/AC/IO";
                    break;
                case 69: 
                    lAnswer = "/CO/AC/RL";
                    break;
                case 71: 
                    lAnswer = "/AO/AC/RL";
                    break;
                case 68:
                    lAnswer = "/AC/RL";
                    break;
                case 20: 
                    lAnswer = "/CR/RL";
                    break;
                case 52: 
                    lAnswer = "/AR/RL";
                    break;
                case 84: 
                    lAnswer = "/CR/AC/RL";
                    break;
                case 116: 
                    lAnswer = "/AR/AC/RL";
                    break;

            }

            return lAnswer;
        }

        // Type = 1 = OS355, Type = 0/else = OS350
        public string GetHWType(int HWType)
        {
            // Only the exact value 1 yields "355"; 0, negative and any other value give "350".
            if(HWType == 1)
            {
                return "355";
            }

            return "350";
		}

        /// <summary>
        /// Converts both numeric codes first, then builds the objects inside out, because each
        /// wrapper takes the one before it.
        /// </summary>
        public TMCustomerData GetData(string Unit, string Firmware, string Id, string DefaultText, int HWType, int HWOption)
        {
            string lHWType = GetHWType(HWType);
            string lHWOption = GetHWOption(HWOption);
            // The third UnitData argument is left empty here; the option text is passed to
            // TMCustomerData instead.
            UnitData lUnit = new UnitData(Unit, Firmware, "");
            CustomerData lCustom = new CustomerData(Id, DefaultText, lUnit);
            TMCustomerData lTmCustom = new TMCustomerData(lHWType, lHWOption, lCustom);
            return (lTmCustom);
        }
    }
}
