namespace melleria.protocol
{
    public class ErrorReporting
    {
        /// <summary>
        /// Negative result codes of a request; a positive result means success.
        /// </summary>
        public static class eError
        {
            /// <summary>No device, port closed or no answer on the line.</summary>
            public const int COMMUNICATION_ERROR = -1;
            /// <summary>A parameter the request or the unit does not accept.</summary>
            public const int WRONG_PARAMETER = -2;
            /// <summary>The unit does not know the code.</summary>
            public const int CODE_UNKNOWN = -3;
            /// <summary>The answer could not be decoded.</summary>
            public const int CONVERTING_ERROR = -4;
            /// <summary>The message could not be handed to the device plug-in.</summary>
            public const int PLUGIN_ERROR = -5;
        }
    }
}
