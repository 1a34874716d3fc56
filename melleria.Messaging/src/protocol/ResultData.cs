using melleria.Messaging;

namespace melleria.protocol
{
    /// <summary>
    /// A failure reported by the device plug-in itself (port closed, no answer on the line).
    /// ErrorCode is one of ErrorReporting.eError.
    /// </summary>
    public class ErrorDataBase : IMessageDataInfo
    {
        private int mErrorCode;
        private string mErrorText;

        public int ErrorCode { get { return mErrorCode; } }
        public string ErrorText { get { return mErrorText; } }
        public virtual eMessageDataType MessageDataType { get { return eMessageDataType.ErrorMessageData; } }

        public ErrorDataBase(int ErrorCode, string ErrorText)
        {
            mErrorCode = ErrorCode;
            mErrorText = ErrorText;
        }
    }

    /// <summary>
    /// The unit's answer to a request: a positive ErrorCode with the received frame in Msg, or a
    /// negative ErrorReporting.eError code.
    /// </summary>
    public class ResultData : ErrorDataBase
    {
        private byte[] mMsg;

        public byte[] Msg { get { return mMsg; } }
        public override eMessageDataType MessageDataType { get { return eMessageDataType.BaseMessageData; } }

        public ResultData(int ErrorCode, string ErrorText, byte[] Msg)
            : base(ErrorCode, ErrorText)
        {
            mMsg = Msg;
        }
    }
}
