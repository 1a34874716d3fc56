namespace melleria.protocol
{
    public enum eMessagePriority
    {
        Normal,
        Admin
    }

    /// <summary>
    /// State of the device's port, answered by AdminCmdGetCurentState.
    /// </summary>
    public enum eDeviceState
    {
        Closed,
        Open
    }

    public enum eCommunicationSpeed
    {
        Standard,
        Fast
    }
}
