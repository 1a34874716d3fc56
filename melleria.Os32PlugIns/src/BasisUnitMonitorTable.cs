using System;
using System.Runtime.CompilerServices;

namespace melleria.Os32PlugIns
    {
    namespace UnitPlugIns
        {
        namespace NewFirmwareStructure
            {

            /// <summary>
            /// Monitor table entry; Index is a ushort here, unlike the byte-wide Index of
            /// sMonitorInfo, so the two layouts are not interchangeable.
            /// </summary>
            public unsafe struct sMonitor
                {
                /// <summary>
                /// This null terminated string contains the monitor display (e.g. velocity)
                /// </summary>
                public fixed byte                   Text[24];
                /// <summary>
                /// The index of the monitor function is used as index for the Get() command
                /// </summary>
                public ushort                       Index;
                /// <summary>
                /// The code is the code as in the appropriate firmware manual.
                /// </summary>
                public fixed byte                   Code[2];

                }
            /// <summary>
            /// Monitor info record. Index is a single byte at the start, so Text begins at offset
            /// 1; any copy of this record must not assume alignment padding differs from the
            /// sequential layout.
            /// </summary>
            public unsafe struct sMonitorInfo
                {
                /// <summary>
                /// This byte is the :S35 index of the monitor
                /// </summary>
                public byte             Index;
                /// <summary>
                /// This null terminated string contains the monitor display text.
                /// </summary>
                public fixed byte       Text[24];
                /// <summary>
                /// This is the CodeMonitorTexte, see documentation in the firmware manual for
                /// each device.
                /// </summary>
                public fixed byte        CodeMonitorTexte[2];
                /// <summary>
                /// This is the Code for the monitor value, see the firmware manual for
                /// each device
                /// </summary>
                public fixed byte       CodeMonitorWerte[2];
                }

            }
        }
    }
