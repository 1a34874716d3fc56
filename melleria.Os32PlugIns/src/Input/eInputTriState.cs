namespace melleria.Os32PlugIns.Input
{
    /// <summary>
    /// State of one input in a status word (serial, external or bus): on or off from its bit;
    /// cNotUsed for an input without a name, which never changes.
    /// </summary>
    public enum eInputTriState
    {
        cIsOn,
        cIsOff,
        cNotUsed
    }
}
