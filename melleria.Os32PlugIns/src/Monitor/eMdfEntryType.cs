/*
 * Kinds of MDF entry: variable or address, with cUnknown as -1.
 */
using melleria.Os32PlugIns;

namespace melleria.Os32PlugIns.Monitor
{
    public enum eMdfEntryType
    {
        cUnknown = -1,
        cVariableEntry = 0,
        cAddressEntry = 1
    }
}
