/*
 * Keeps a unit address as a uint, defaulting to 11, and converts it to and from two-digit text;
 * text is taken only when IsUnitId accepts it, otherwise the address stays as it was.
 */
namespace melleria.protocol.Lecom
{
    /// <summary>
    /// The address of a unit on the line: 0 to 99, written with two digits ("11").
    /// </summary>
    public class UnitId
    {
        private const uint cDefaultValue = 11;
        private uint mValue;

        public uint Value { get { return mValue; } set { mValue = value; } }

        /// <summary>
        /// Setting a text that IsUnitId rejects keeps the old address.
        /// </summary>
        public string Id
        {
            // Pads to two digits, so 5 gives "05"; values above 99 give more digits.
            get { return mValue.ToString("00"); }
            set
            {
                if (IsUnitId(value))
                    mValue = uint.Parse(value);
            }
        }

        public string DefaultId { get { return cDefaultValue.ToString("00"); } }

        public string[] IdList
        {
            get
            {
                // Built anew on each get, holding "00" through "99".
                string[] Ids = new string[100];
                for (uint i = 0; i < Ids.Length; i++)
                    Ids[i] = i.ToString("00");
                return Ids;
            }
        }

        public UnitId()
        {
            mValue = cDefaultValue;
        }

        public UnitId(int Value)
        {
            mValue = (uint)Value;
        }

        public UnitId(string Id)
        {
            // The default is set first, so text that is rejected leaves 11, as with new
            // UnitId("ab").
            mValue = cDefaultValue;
            this.Id = Id;
        }

        public bool IsUnitId(string Id)
        {
            uint Value;
            // Accepts one or two characters that uint.TryParse can read, so "7" passes and "100"
            // fails on its length.
            return Id != null && Id.Length > 0 && Id.Length <= 2 && uint.TryParse(Id, out Value);
        }
    }
}
