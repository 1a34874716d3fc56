using System.Runtime.InteropServices;

namespace melleria.Os32PlugIns
    {
    namespace UnitPlugIns
        {
        namespace ProfiNet
            {
            /// <summary>
            /// Header of a stored record: 12-byte start token followed by the label and content
            /// sizes, 16 bytes in all. The sizes are read in machine byte order here;
            /// sFdlDataHeader_Bytes gives the same layout as raw bytes for explicit byte-order
            /// handling.
            /// </summary>
            [StructLayout(LayoutKind.Sequential)]
            public unsafe struct sFdlDataHeader
                {
                /// <summary>
                /// 12 bytes start token.
                /// </summary>
                public fixed byte StartToken[12];
                /// <summary>
                /// The size of the label.
                /// </summary>
                public ushort LabelSize;
                /// <summary>
                /// The size of the content.
                /// </summary>
                public ushort ContentSize;
                } // sFdlDataHeader
            /// <summary>
            /// Byte view of sFdlDataHeader with the same 16-byte layout; LabelSize and ContentSize
            /// stay as two raw bytes each so the caller decides the byte order.
            /// </summary>
            [StructLayout(LayoutKind.Sequential)]
            public unsafe struct sFdlDataHeader_Bytes
                {
                /// <summary>
                /// 12 bytes start token.
                /// </summary>
                public fixed byte StartToken[12];
                /// <summary>
                /// The size of the label.
                /// </summary>
                public fixed byte LabelSize[2];
                /// <summary>
                /// The size of the content.
                /// </summary>
                public fixed byte ContentSize[2];
                } // sFdlDataHeader
            /// <summary>
            /// Footer of a stored record: the CRC32 checksum followed by a 12-byte end token, 16
            /// bytes in all.
            /// </summary>
            [StructLayout(LayoutKind.Sequential)]
            public unsafe struct sFdlDataFooter
                {
                /// <summary>
                /// The calculated CRC32.
                /// </summary>
                public uint Checksum;
                /// <summary>
                /// 12 bytes end token.
                /// </summary>
                public fixed byte EndToken[12];
                } // sFdlDataFooter        
            [StructLayout(LayoutKind.Sequential)]
            public unsafe struct sFdlMacAdressesForApps
                {
                /// <summary>
                /// 32 raw bytes, which would hold four 8-byte sFdlMacAdress entries.
                /// </summary>
                public fixed byte Bytes[32];                                
                } // sFdlMacAdress
            [StructLayout(LayoutKind.Sequential)]
            public unsafe struct sFdlMacAdressesForApps_Bytes
                {
                /// <summary>
                /// Byte view of sFdlMacAdressesForApps with the same 32-byte size.
                /// </summary>
                public fixed byte Bytes[32];
                } // sFdlMacAdress
            /// <summary>
            /// The byte order when retrieveing the mac addresses is big endian
            /// </summary>
            [StructLayout(LayoutKind.Sequential)]
            public unsafe struct sFdlMacAdress
                {
                /// <summary>
                /// Six address bytes in big-endian order, as stated above.
                /// </summary>
                public fixed byte MacAddress[6];
                /// <summary>
                /// Pads each entry to 8 bytes so entries stay at fixed 8-byte steps.
                /// </summary>
                public fixed byte Reserved[2];
                } // sFdlMacAdress
            [StructLayout(LayoutKind.Sequential)]
            public unsafe struct sFdlMacAdresses
                {
                /// <summary>
                /// 64 raw bytes, which would hold eight 8-byte sFdlMacAdress entries.
                /// </summary>
                public fixed byte Bytes[64];
                } // sFdlMacAdress
            [StructLayout(LayoutKind.Sequential)]
            public unsafe struct sFdlMacAdresses_Bytes
                {
                /// <summary>
                /// Byte view of sFdlMacAdresses with the same 64-byte size.
                /// </summary>
                public fixed byte Bytes[64];
                } // sFdlMacAdress
            [StructLayout(LayoutKind.Sequential)]
            public unsafe struct sFdlUsb
                {
                /// <summary>
                /// USB IDs in machine byte order; sFdlUsb_Bytes keeps the same 36-byte layout as
                /// raw bytes.
                /// </summary>
                public ushort USBVendorID;
                public ushort usUSBProductID;
                /// <summary>
                /// Fixed 16-byte names with no room reserved for a terminator, so a 16-character
                /// name fills the field completely.
                /// </summary>
                public fixed byte USBVendorName[16];                
                public fixed byte USBProductName[16];
                }
            [StructLayout(LayoutKind.Sequential)]
            public unsafe struct sFdlUsb_Bytes
                {
                /// <summary>
                /// Two raw bytes each, matching the ushort fields of sFdlUsb so both views stay 36
                /// bytes.
                /// </summary>
                public fixed byte USBVendorID[2];
                public fixed byte usUSBProductID[2];
                public fixed byte USBVendorName[16];
                public fixed byte USBProductName[16];
                }
            [StructLayout(LayoutKind.Sequential)]
            public unsafe struct sFdlUsbProductIndentification
                {
                /// <summary>
                /// The 36-byte USB info plus 76 reserved bytes make a 112-byte block.
                /// </summary>
                public sFdlUsb USBInfo;
                /// <summary>
                /// Fills the block to 112 bytes; it is private and is not read or written through
                /// this struct.
                /// </summary>
                fixed byte Reserved[76];                                
                } // sFdlUsb
            [StructLayout(LayoutKind.Sequential)]
            public unsafe struct sFdlUsbProductIndentification_bytes
                {
                /// <summary>
                /// Byte view of the USB block, also 36 plus 76, or 112 bytes.
                /// </summary>
                public sFdlUsb_Bytes USBInfo_Bytes;
                fixed byte Reserved[76];                                
                } // sFdlUsb
            /// <summary>
            /// Basic device data: 2+2+4+4+1+1+2 = 16 bytes of values plus 16 reserved bytes, 32
            /// bytes in all, with no padding since each field falls on its natural boundary.
            /// </summary>
            [StructLayout(LayoutKind.Sequential)]
            public unsafe struct sFdlBasisDeviceData
                {
                /// <summary>
                /// Identifier for the manufacturer
                /// </summary>
                public ushort Manufacturer;
                /// <summary>
                /// Device class
                /// </summary>
                public ushort DeviceClass;
                /// <summary>
                /// Device specification number
                /// </summary>
                public uint DeviceNumber;
                /// <summary>
                /// Serial number of the device
                /// </summary>
                public uint SerialNumber;
                /// <summary>
                /// Compatibility level
                /// </summary>
                public byte Compatibility;
                /// <summary>
                /// The revision info
                /// </summary>
                public byte Revision;
                /// <summary>
                /// Production date
                /// </summary>
                public ushort ProductionDate;
                /// <summary>
                /// 16 bytes.
                /// </summary>
                public fixed byte Reserved[16];
                } // sFdlMalBasis
            /// <summary>
            /// Byte view of sFdlBasisDeviceData with the same 32-byte layout; multi-byte values
            /// stay as raw bytes so the caller handles byte order.
            /// </summary>
            [StructLayout(LayoutKind.Sequential)]
            public unsafe struct sFdlBasisDeviceData_Bytes
                {
                /// <summary>
                /// Identifier for the manufacturer
                /// </summary>
                public fixed byte Manufacturer[2];
                /// <summary>
                /// Device class
                /// </summary>
                public fixed byte DeviceClass[2];
                /// <summary>
                /// Device specification number
                /// </summary>
                public fixed byte DeviceNumber[4];
                /// <summary>
                /// Serial number of the device
                /// </summary>
                public fixed byte SerialNumber[4];
                /// <summary>
                /// Compatibility level
                /// </summary>
                public byte Compatibility;
                /// <summary>
                /// The revision info
                /// </summary>
                public byte Revision;
                /// <summary>
                /// Production date
                /// </summary>
                public fixed byte ProductionDate[2];
                /// <summary>
                /// 16 bytes.
                /// </summary>
                public fixed byte Reserved[16];
                } // sFdlMalBasis
            }
        }
    }
