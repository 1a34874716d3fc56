namespace melleria.Update
{
    /// <summary>
    /// Kind of a firmware name as the base parameter NamesTester reports it; the comparers read
    /// 0 as unknown, 1 as standard and 2 as special (Sonder) firmware.
    /// </summary>
    public enum eFirmwareType
    {
        UnknowFirmware = 0,
        StandardFirmware = 1,
        SonderFirmware = 2
    }

    /// <summary>
    /// Kind of a firmware name as the free parameter NamesTester reports it, with the same values.
    /// </summary>
    public enum eFirmwareTypes
    {
        IsUnknown = 0,
        IsStandard = 1,
        IsSonder = 2
    }
}
