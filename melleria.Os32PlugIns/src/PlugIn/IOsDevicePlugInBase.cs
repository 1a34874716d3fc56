namespace melleria.PlugIn
{
    /// <summary>
    /// The device plug-in behind an Os32FileWrapper: the serial line to the unit. It serves the
    /// wrapper's mailbox; these members set up its port.
    /// </summary>
    public interface IOsDevicePlugInBase
    {
        /// <summary>
        /// "name:baud;format", for example "COM1:9600;7Even1".
        /// </summary>
        string CurrentSetting { get; }

        /// <summary>
        /// A setting for Setup from a whole "name:baud;format" text.
        /// </summary>
        object GetNewSetting(string Setting);

        /// <summary>
        /// A setting for Setup that changes one part ("Baudrate" or "Setting") of the current one.
        /// </summary>
        object GetNewSetting(string Name, string Value);

        bool Setup(object Setting);

        bool Open();
    }
}
