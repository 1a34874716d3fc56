/*
 * Translates numeric serial-port codes into baud-rate and line-setting strings, choosing the
 * lookup table from the name of a serial configuration. Translator only holds a name and one
 * Os32ToPc that it creates; all translation happens in Os32ToPc. Os32ToPc keeps the configuration
 * given to SetSerialConfig and passes it to its private Baud and SerialSettings overloads. If
 * SetSerialConfig has not been called, or was given null, the default tables apply. Codes outside
 * a table return the method's starting default.
 */
using System;
using melleria.Devices.Serial;

namespace melleria.Os32PlugIns
{
    public class Translator
    {
        private string mName = null;
        private Os32ToPc mOs32ToPc = null;
        public string Name { get { return mName; } }
        public Os32ToPc Os32ToPc { get { return mOs32ToPc; } }

        /// <summary>
        /// GetType() returns the runtime type, so a subclass built through this constructor is
        /// named after the subclass, not "Translator".
        /// </summary>
        public Translator()
        {
            InitData(GetType().Name);
        }

        public Translator(string Name)
        {
            InitData(Name);
        }

        /// <summary>
        /// Shared by both constructors, so every Translator gets its own new Os32ToPc. That object
        /// has no serial configuration until SetSerialConfig is called on it.
        /// </summary>
        private void InitData(string Name)
        {
            mName = Name;
            mOs32ToPc = new Os32ToPc();
        }
    }

    public class Os32ToPc
    {
        private string mName;
        public string Name { get { return mName; } }


        /// <summary>
        /// Stores Source for later Baud and SerialSettings calls. Passing null clears both the
        /// stored configuration and aBaudRates.
        /// </summary>
        public void SetSerialConfig(SerialConfigData Source)
        {
            _SerialConfig = Source;
            string Buffer = "";
            if (_SerialConfig != null)
            {
                Buffer = _SerialConfig.ConfigDataLists.Configs["Baudrates"].Values;
                // Splits on commas without trimming, so "9600, 19200" yields "9600" and " 19200".
                aBaudRates = Buffer.Split(new char[] { ',' });
            }
            else
                aBaudRates = null;
        }

        private SerialConfigData _SerialConfig = null;

        private string[] aBaudRates = null;

        public Os32ToPc()
        {
            mName = GetType().Name;
        }

        /// <summary>
        /// Uses whatever configuration SetSerialConfig last stored, so the result for the same code
        /// can change after that call.
        /// </summary>
        public string Baud(int Data)
        {
            return Baud(Data, _SerialConfig);
        }

        /// <summary>
        /// The configuration name is upper-cased before matching, so "zp210_series" selects the
        /// ZP210 table. A null configuration gives an empty name, which falls to the default table.
        /// A code missing from the chosen table keeps "9600". For example, code 5 gives "19200"
        /// under SAFETY230_SERIES but "9600" under ZP210_SERIES, whose table stops at 3.
        /// </summary>
        private string Baud(int Data, SerialConfigData SerialConfig)
        {
            string Ret = "";
            string Default = "9600";
            if (SerialConfig != null)
                Ret = SerialConfig.Name;
            switch (Ret.ToUpper())
            {
                case "SAFETY230_SERIES":
                    switch (Data)
                    {
                        case 0: Default = "9600"; break;
                        case 1: Default = "4800"; break;
                        case 2: Default = "2400"; break;
                        case 3: Default = "1200"; break;
                        case 4: Default = "600"; break;
                        case 5: Default = "19200"; break;
                        case 6: Default = "38400"; break;
                        case 7: Default = "56000"; break;
                        case 8: Default = "57600"; break;
                        case 9: Default = "76800"; break;
                        case 10: Default = "115200"; break;
                        default: break;
                    }
                    break;
                case "ZP210_SERIES":
                    switch (Data)
                    {
                        case 0: Default = "9600"; break;
                        case 1: Default = "19200"; break;
                        case 2: Default = "38400"; break;
                        case 3: Default = "115200"; break;
                        default: break;
                    }
                    break;
                case "AX350_SERIES":
                    switch (Data)
                    {
                        case 0: Default = "9600"; break;
                        case 1: Default = "19200"; break;
                        case 2: Default = "38400"; break;
                        default: break;
                    }
                    break;
                // Data is ignored here: FM210_SERIES always yields "115200".
                case "FM210_SERIES":
                    Default = "115200";
                    break;
                case "ZU210_SERIES":
                    switch (Data)
                    {
                        case 0: Default = "9600"; break;
                        case 1: Default = "19200"; break;
                        case 2: Default = "38400"; break;
                        default: break;
                    }
                    break;
                // Reached for a null configuration and for any unrecognized name. This table
                // covers codes 0 to 6 only, so code 10 gives "9600" here but "115200" under
                // SAFETY230_SERIES.
                default:
                    switch (Data)
                    {
                        case 0: Default = "9600"; break;
                        case 1: Default = "4800"; break;
                        case 2: Default = "2400"; break;
                        case 3: Default = "1200"; break;
                        case 4: Default = "600"; break;
                        case 5: Default = "19200"; break;
                        case 6: Default = "38400"; break;
                        default: break;
                    }
                    break;
            }
            return Default;
        }

        /// <summary>
        /// Each result packs data bits, parity and stop bits into one string; for example, code 6
        /// gives "8Even1". FM210_SERIES ignores Data and always gives "8None1". Every other name,
        /// and a null configuration, uses the 0 to 9 table, and codes outside that range keep
        /// "7Even1".
        /// </summary>
        private string SerialSettings(int Data, SerialConfigData SerialConfig)
        {
            string Ret = "";
            string Default = "7Even1";
            if (SerialConfig != null)
                Ret = SerialConfig.Name;

            switch (Ret.ToUpper())
            {
                case "FM210_SERIES":
                    Default = "8None1";
                    break;
                default:
                    switch (Data)
                    {
                        case 0: Default = "7Even1"; break;
                        case 1: Default = "7Even2"; break;
                        case 2: Default = "7Odd1"; break;
                        case 3: Default = "7Odd2"; break;
                        case 4: Default = "7None1"; break;
                        case 5: Default = "7None2"; break;
                        case 6: Default = "8Even1"; break;
                        case 7: Default = "8Odd1"; break;
                        case 8: Default = "8None1"; break;
                        case 9: Default = "8None2"; break;
                        default: break;
                    }
                    break;
            }
            return Default;
        }

        /// <summary>
        /// Public entry point that passes the stored configuration, as Baud does.
        /// </summary>
        public string SerialSettings(int Data)
        {
            return SerialSettings(Data, _SerialConfig);
        }

    }
}
