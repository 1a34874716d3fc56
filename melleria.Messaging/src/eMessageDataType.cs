namespace melleria.Messaging
{
    /// <summary>
    /// Message data types supported by melleria framework. 
    /// </summary>
    public enum eMessageDataType
    {
        /// <summary>
        /// Base message class. All user and framework defined message data references this one.
        /// There is no native message data with this type allowed.
        /// </summary>
        AbstractMessageData,
        /// <summary>
        /// This is the base message data in every system reference. 
        /// </summary>
        BaseMessageData,
        /// <summary>
        /// Native error messages. Those messages are supported by the framework.
        /// </summary>
        ErrorMessageData,
        /// <summary>
        /// Administration messages are low level and reserved for the framework. Use it with care.
        /// </summary>
        AdminMessageData
    }
}
