namespace melleria.Os32PlugIns.Output
{
    /// <summary>
    /// State of one output as shown: On or Off from its bit in the status word; NotUsed for an
    /// output without a name, which never changes.
    /// </summary>
    public enum eOutputTriState
    {
        On,
        Off,
        NotUsed
    }

    /// <summary>
    /// Kind of an output bit as the unit family names it (BitType="Warning"); a safety unit shows a
    /// Warning output red while it is on.
    /// </summary>
    public enum eOutputBitType
    {
        Info,
        Warning
    }
}
