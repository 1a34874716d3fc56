namespace melleria.protocol.Lecom
{
    /// <summary>
    /// LECOM codes: two visible ASCII characters ('!' to '~'), such as "94", "9a" or "|C".
    /// Numbered codes run from "00": the second character counts up to '~' and then carries into
    /// the first, so "09" is followed by "0:", "9/" by "90" and "9~" by ":0".
    /// </summary>
    public class LecomStandard
    {
        private const char cLowest = '!';
        private const char cCountFirst = '0';
        private const char cHighest = '~';

        public class Code
        {
            private string mValue;

            public string Value { get { return mValue; } set { mValue = value; } }

            public string GetFirst { get { return "00"; } }

            public Code()
            {
                SetFirst();
            }

            public Code(string Value)
            {
                mValue = Value;
            }

            public bool IsCode(string Value)
            {
                return Value != null && Value.Length == 2 && IsCodeChar(Value[0]) && IsCodeChar(Value[1]);
            }

            public void SetFirst()
            {
                mValue = GetFirst;
            }

            /// <summary>
            /// The code after Value; after "~~", or for a value that is no code, the first code.
            /// </summary>
            public string GetNextCode(string Value)
            {
                if (!IsCode(Value) || Value == "~~")
                    return GetFirst;
                if (Value[1] < cHighest)
                    return Value[0].ToString() + (char)(Value[1] + 1);
                return ((char)(Value[0] + 1)).ToString() + cCountFirst;
            }

            public void SetNextCode()
            {
                mValue = GetNextCode(mValue);
            }

            public override bool Equals(object obj)
            {
                Code other = obj as Code;
                return other != null && other.mValue == mValue;
            }

            public override int GetHashCode()
            {
                return mValue == null ? 0 : mValue.GetHashCode();
            }

            public override string ToString()
            {
                return mValue;
            }

            private static bool IsCodeChar(char c)
            {
                return c >= cLowest && c <= cHighest;
            }
        }
    }
}
