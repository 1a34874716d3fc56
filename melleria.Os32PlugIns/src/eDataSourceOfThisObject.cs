/*
 * Declares an enum that records whether an object's data came from a file, from a device, or from
 * an unknown source.
 */
using melleria.Os32PlugIns.UnitPlugIns.NewFirmwareStructure;
using melleria.Os32PlugIns.UnitPlugIns.ProfiNet;
using melleria.Os32PlugIns.BasisParameterInfo;

namespace melleria.Os32PlugIns
    {
    namespace BasisParameterInfo
        {

        public enum eDataSourceOfThisObject
            {
            /// <summary>
            /// This member has value zero, so a field of this type that is never assigned reads as
            /// unknown.
            /// </summary>
            SourceIsUnknown,
            SourceIsFile,
            SourceIsDevice
            }        

        }
}
