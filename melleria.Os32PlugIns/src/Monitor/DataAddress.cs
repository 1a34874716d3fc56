/*
 * Holds one named number both as a ulong and as text in a chosen display format: hexadecimal,
 * decimal or binary. Setting Value rewrites the text. Setting DisplayValue first checks each
 * character against the current format with IsAdress, and only text that passes is parsed back
 * into the number. Size is fixed at construction and can only be read afterwards. A new instance
 * starts at 0, shown as "0", in Hex format.
 */
using System;

namespace melleria.Os32PlugIns.Monitor
{
    public class DataAddress
    {
        private string mName;
        /// <summary>
        /// Umsetzt werden die Werte immer als ulong
        /// </summary>
        private ulong mValue;
        private string mDisplayValue;
        private eAdressSize mSize;
        private eDisplayFormat mDisplayFormat;

        public string Name
        {
            get { return mName; }
        }

        /// <summary>
        /// Setting Value rewrites DisplayValue in the current DisplayFormat, so the text parses back
        /// to the same number.
        /// </summary>
        public ulong Value
        {
            get { return mValue; }
            set
            {
                // Example: 255 becomes "FF" with Hex, "255" with Decimal and "11111111" in the
                // binary branch, which handles every format other than Hex and Decimal.
                mValue = value;
                switch (mDisplayFormat)
                {
                    case eDisplayFormat.Hex:
                        mDisplayValue = mValue.ToString("X");
                        break;
                    case eDisplayFormat.Decimal:
                        mDisplayValue = mValue.ToString();
                        break;
                    default:
                        mDisplayValue = Convert.ToString((long)mValue, 2);
                        break;
                }
            }
        }

        public string DisplayValue
        {
            get { return mDisplayValue; }
            set
            {
                // Text that fails IsAdress is dropped. Neither DisplayValue nor Value changes, and
                // no error is raised.
                if (IsAdress(value))
                {
                    mDisplayValue = value;
                    switch (mDisplayFormat)
                    {
                        case eDisplayFormat.Hex:
                            // HexNumber accepts upper and lower case digits. TryParse writes 0
                            // into mValue when the text does not fit a ulong, for example 17 hex
                            // digits.
                            ulong.TryParse(value, System.Globalization.NumberStyles.HexNumber,
                                System.Globalization.CultureInfo.InvariantCulture, out mValue);
                            break;
                        case eDisplayFormat.Decimal:
                            ulong.TryParse(value, System.Globalization.NumberStyles.Integer,
                                System.Globalization.CultureInfo.InvariantCulture, out mValue);
                            break;
                        default:
                            {
                                // Builds the number from the left, one digit at a time: "1011"
                                // gives 0, 1, 2, 5, 11. Only '1' adds to the value. For the Binary
                                // format, IsAdress has already let only '0' and '1' through.
                                mValue = 0;
                                char[] ZCode = value.ToCharArray();
                                for (int Index = 0; Index < ZCode.GetLength(0); Index++)
                                {
                                    mValue *= 2;
                                    if (ZCode[Index] == '1')
                                    {
                                        mValue++;
                                    }
                                }
                            }
                            break;
                    }

                }
            }
        }

        public eAdressSize Size
        {
            get { return mSize; }
        }

        public eDisplayFormat DisplayFormat
        {
            get { return mDisplayFormat; }
            // Changing the format does not rewrite DisplayValue. The old text stays until Value or
            // DisplayValue is set again.
            set { mDisplayFormat = value; }
        }

        public DataAddress() 
        {
            // The default instance is named after its own type and is 16 bit.
            InitData(this.GetType().Name, eAdressSize.c16Bit);
        }

        public DataAddress(string Name, eAdressSize Size)
        {
            InitData(Name, Size);

        }

        private void InitData(string Name, eAdressSize Size)
        {
            mName = Name;
            mValue = 0;
            // "0" reads the same in every format, so the starting text matches the value whatever
            // DisplayFormat is set later.
            mDisplayValue = mValue.ToString();
            mSize = Size;
            mDisplayFormat = eDisplayFormat.Hex;
        }

        public bool IsAdress(string Source)
        {
            // An empty string is never accepted. Every character must then pass the test of the
            // current format, and any format other than Binary and Hex uses the decimal test.
            if (Source == string.Empty) return false;
            char[] ZCode = Source.ToCharArray();
            switch (mDisplayFormat)
            {
                case eDisplayFormat.Binary:
                    foreach (char TestObj in ZCode)
                    {
                        if (!Isbin(TestObj)) return false;
                    }
                    break;
                case eDisplayFormat.Hex:
                    foreach (char TestObj in ZCode)
                    {
                        if (!IsHex(TestObj)) return false;
                    }
                    break;
                default:
                    foreach (char TestObj in ZCode)
                    {
                        if (!IsDecimal(TestObj)) return false;
                    }
                    break;
            }

            return true;
        }

        private bool Isbin(char source)
        {
            if (source == '0')
            {
                return true;
            }

            if (source == '1')
            {
                return true;
            }

            return false;
        }

        private bool IsDecimal(char source)
        {
            if (source < '0') return false;

            if (source > '9') return false;

            return true;
        }

        private bool IsHex(char source)
        {
            // Accepts '0' to '9', 'A' to 'F' and 'a' to 'f'. For example, 'G' lies above 'F' but
            // below 'a', so it is rejected. No sign and no "0x" prefix can pass.
            if (source < '0') return false;

            if (source > '9')
            {
                if (source < 'A') return false;

                if (source > 'F')
                {
                    if (source < 'a') return false;

                    if (source > 'f') return false;
                }
            }

            return true;
        }

    }
}
