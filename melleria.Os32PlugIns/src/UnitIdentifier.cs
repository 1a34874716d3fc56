namespace melleria.Os32PlugIns
{
    /// <summary>
    /// A unit's identity: its type (code 98) and firmware (code 99); empty while none is known.
    /// </summary>
    public class UnitIdentifier
    {
        public string Family { get; private set; }

        public string Firmware { get; private set; }

        public bool IsEmpty
        {
            get { return string.IsNullOrEmpty(Family) || string.IsNullOrEmpty(Firmware); }
        }

        public UnitIdentifier()
        {
            Family = "";
            Firmware = "";
        }

        public UnitIdentifier(string Family, string Firmware)
        {
            this.Family = Family ?? "";
            this.Firmware = Firmware ?? "";
        }
    }
}
