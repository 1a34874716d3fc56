namespace melleria.Messaging
{
    /// <summary>
    /// Marker interface for all classes launched as message data.
    /// </summary>
    public interface IMessageDataInfo
    {
        /// <summary>
        /// Return the message data type for this class. The returned value is coded in <see cref="eMessageDataType"/>.
        /// </summary>
        eMessageDataType MessageDataType { get; }
    }
}
