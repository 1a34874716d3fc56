using melleria.Messaging;
using melleria.protocol.Lecom;

namespace melleria.protocol
{
    /// <summary>
    /// A request to one unit on the line: its address (Source) and the LECOM code it is about.
    /// </summary>
    public abstract class ProtocolBase : IMessageDataInfo
    {
        private UnitId mSource;
        private LecomStandard.Code mCode;

        public UnitId Source { get { return mSource; } }
        public LecomStandard.Code Code { get { return mCode; } }
        public eMessageDataType MessageDataType { get { return eMessageDataType.BaseMessageData; } }

        protected ProtocolBase(UnitId Source, LecomStandard.Code Code)
        {
            mSource = Source;
            mCode = Code;
        }
    }

    /// <summary>
    /// Reads a code; the unit answers in ASCII (decimal or text).
    /// </summary>
    public class Read : ProtocolBase
    {
        public Read(UnitId Source, LecomStandard.Code Code) : base(Source, Code) { }
    }

    /// <summary>
    /// Reads a code; the unit answers with 'H' and the value in hex digits.
    /// </summary>
    public class ReadBin : ProtocolBase
    {
        public ReadBin(UnitId Source, LecomStandard.Code Code) : base(Source, Code) { }
    }

    /// <summary>
    /// Reads a data block of up to BufferLength bytes.
    /// </summary>
    public class ReadLarge : ProtocolBase
    {
        private int mBufferLength;

        public int BufferLength { get { return mBufferLength; } }

        public ReadLarge(UnitId Source, LecomStandard.Code Code, int BufferLength)
            : base(Source, Code)
        {
            mBufferLength = BufferLength;
        }
    }

    /// <summary>
    /// Writes to a code. Without a value it is a command; a number travels as ASCII decimal text,
    /// like a text; bytes travel as they are.
    /// </summary>
    public class Write : ProtocolBase
    {
        private string mValue;
        private byte[] mBytes;

        /// <summary>
        /// The value as text, or null for a command or a byte write.
        /// </summary>
        public string Value { get { return mValue; } }
        public byte[] Bytes { get { return mBytes; } }

        public Write(UnitId Source, LecomStandard.Code Code) : base(Source, Code) { }

        public Write(UnitId Source, LecomStandard.Code Code, string Value)
            : base(Source, Code)
        {
            mValue = Value;
        }

        public Write(UnitId Source, LecomStandard.Code Code, int Value)
            : this(Source, Code, Value.ToString())
        {
        }

        public Write(UnitId Source, LecomStandard.Code Code, byte[] Value)
            : base(Source, Code)
        {
            mBytes = Value;
        }
    }
}
