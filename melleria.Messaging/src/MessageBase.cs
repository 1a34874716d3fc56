using melleria.protocol;

namespace melleria.Messaging
{
    /// <summary>
    /// One message between a plug-in and a device: who sends it to whom, with which priority, and
    /// its data. LogTime is stamped when the message is created; a device sets its start and end
    /// time around the exchange on the line.
    /// </summary>
    public class MessageBase
    {
        private eMessagePriority mPriority;
        private string mTarget;
        private string mSender;
        private IMessageDataInfo mData;
        private ulong mId;
        private TimeStamp mLogTime = new TimeStamp();

        public eMessagePriority Priority { get { return mPriority; } }
        public string Target { get { return mTarget; } }
        public string Sender { get { return mSender; } }
        public IMessageDataInfo Data { get { return mData; } }
        public ulong Id { get { return mId; } }
        public TimeStamp LogTime { get { return mLogTime; } }

        public MessageBase()
            : this(eMessagePriority.Normal, "", "", null, 0)
        {
        }

        public MessageBase(eMessagePriority Priority, string Target, string Sender, IMessageDataInfo Data, ulong Id)
        {
            mPriority = Priority;
            mTarget = Target;
            mSender = Sender;
            mData = Data;
            mId = Id;
        }
    }
}
