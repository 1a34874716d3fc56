/*
 * Parse result codes: cNoError is 1 and cErrorNodata is -1000.
 */
using melleria.Os32PlugIns;

namespace melleria.Os32PlugIns.Monitor
{
    public enum eParseError
    {
        cErrorNodata = -1000,
        cNoError = 1
    }
}
