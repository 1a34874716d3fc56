namespace melleria.Messaging
{
    /// <summary>
    /// One end of a mail pipe: Write posts a message to the other end, Read takes the oldest
    /// message that the other end posted (null when there is none).
    /// </summary>
    public interface IMailBox
    {
        bool Write(MessageBase Message);

        MessageBase Read();

        /// <summary>
        /// True while no message from the other end is waiting.
        /// </summary>
        bool IsEmpty { get; }
    }
}
