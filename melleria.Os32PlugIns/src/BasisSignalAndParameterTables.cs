using melleria.Os32PlugIns.UnitPlugIns.NewFirmwareStructure;
using System;

namespace melleria.Os32PlugIns
{
	namespace NewFirmwareStructure
	{
        /// <summary>
        /// Fixed-layout record of one device parameter as transported over the link; field order
        /// and sizes must match the device's byte layout, so do not reorder, resize or insert
        /// fields. Status holds eParameterStatus bits.
        /// </summary>
        public unsafe struct sParameter
        {
            ///<summary>
            /// The name of the parameter in clear text
            /// !!!!! This string may have at maximum 24 characters !!!!!
            /// It is transported as byte array only (only Ansi characters)
            ///</summary>
            public fixed byte Text[24];

            ///<summary>
            /// This is the appropriate index ( :S35 ) for addressing the parameter.
            ///</summary>
            public ushort Index;

            ///<summary>
            /// This is the appropriate sub index ( number ) for addressing the parameter.
            ///</summary>
            public ushort SubIndex;

            ///<summary>
            /// The min value. minus is allowed
            ///</summary>
            public int Min;

            ///<summary>
            /// The max value.
            ///</summary>
            public int Max;

            ///<summary>
            /// The default value. minus is allowed
            ///</summary>
            public int Default;

            /// <summary>
            /// The number of digits of the parameter value.
            /// </summary>
            public byte Digits;

            /// <summary>
            /// The position of the decimal point.
            /// </summary>
            public byte Dec_Point;

            ///<summary>
            /// This is the appropriate code for addressing the parameter.
            ///</summary>
            public fixed byte Code[2];

            ///<summary>
            /// This flag structure/aggregation carries all settings for visible/blank etc.
            ///</summary>
            public uint Status;
        }

        /// <summary>
        /// One sub-text entry of 17 bytes: up to 16 characters plus a terminating zero byte, so a
        /// full 17-byte copy must still leave the last byte zero.
        /// </summary>
        public unsafe struct sSubTextEntry
        {
            ///<summary>
            /// The name of the SubText in clear text
            /// !!!!! This string may have at maximum 16+1 characters !!!!!
            /// It is transported as byte array only (only Ansi characters)
            ///</summary>
            public fixed byte Text[17];
        }

        /// <summary>
        /// Free parameter descriptor; like sParameter but without range, default, digits or sub
        /// index. Keep the field order, since the record is read as raw bytes.
        /// </summary>
        public unsafe struct sFreeParameter
        {
            ///<summary>
            /// The name of the free parameter in clear text
            /// !!!!! This string may have at maximum 23+1 characters !!!!!
            /// These 24 characters are transported as byte array only (only Ansi characters)
            ///</summary>
            public fixed byte Text[24];

            ///<summary>
            /// This is the appropriate index ( :S35 ) for addressing the parameter.
            ///</summary>
            public ushort Index;

            ///<summary>
            /// This is the appropriate Code for addressing the parameter.
            ///</summary>
            public fixed byte Code[2];

            ///<summary>
            /// This flag structure/aggregation carries all settings for visible/blank etc.
            ///</summary>
            public uint Status;
        } 

        /// <summary>
        /// Value of a free parameter, held separately from its sFreeParameter descriptor; 16
        /// display characters plus one zero byte.
        /// </summary>
        public unsafe struct sFreeParameterValue
			{
				///<summary>
				/// This is the string of a free parameter.
				/// 16 distinct chars for display and one zero-byte terminated
				///</summary>
				public fixed byte	Text[17];
			} 

        /// <summary>
        /// Input descriptor. Status is only 16 bits wide here, so only eInPutStatus bits up to
        /// 0x8000 fit; all defined flags (up to STORE_CMD = 0x200) do.
        /// </summary>
        public unsafe struct sInPut
			{
				///<summary>
				/// The name of the Input in clear text
				/// !!!!! This string may have at maximum 24 characters !!!!!
				/// It is transported as byte array only (only Ansi characters)
				///</summary>
				public fixed byte	Text[24];

				///<summary>
				/// This is the appropriate index ( :S35 ) for addressing the Input.
				///</summary>
				public ushort	Index;
				
				///<summary>
				/// This is the appropriate code for addressing the Input.
				///</summary>
				public fixed byte	Code[2];
																
				///<summary>
				/// The status flags of the Input.
				///</summary>
				public ushort	Status;								
			} 

		/// <summary>
		/// Output descriptor: only a name and the :S35 index, with no code or status.
		/// </summary>
		public unsafe struct sOutPut
			{
				///<summary>
				/// The name of the Output in clear text
				/// !!!!! This string may have at maximum 23+1 characters !!!!!
				/// It is transported as byte array only (only Ansi characters)
				///</summary>
				public fixed byte	Text[24];

				///<summary>
				/// This is the appropriate index ( :S35 ) for addressing the Output.
				///</summary>
				public ushort	Index;
			} 

		/// <summary>
		/// Device identity block. Most text fields are 9 bytes, that is 8 characters plus a zero
		/// byte; the serial number has 10 bytes and the customer ID 2, so not every field is zero
		/// terminated.
		/// </summary>
		public unsafe struct sUnitDef
			{
                ///<summary>
                /// The family ( 8 distinct chars ) describing what is the device (e.g. CIP5)
                ///</summary>
                public fixed byte	Unit_Family[9];
			
                ///<summary>
                /// The version number of the firmware
                ///</summary>
                public fixed byte	Unit_Firmware[9];
			
                ///<summary>
                /// The version number of the hardware
                ///</summary>
                public fixed byte	Unit_Hardware[9];
			
                ///<summary>
                /// A string given by the customer (system designer) ( 8 distinct chars )
                ///</summary>
                public fixed byte	Customer[9];
			
                ///<summary>
                /// A date ( 8 distinct chars )
                ///</summary>
                public fixed byte	Date[9];
			
                ///<summary>
                /// A string that names the origin of the firmware ( system design / programming )
                ///</summary>
                public fixed byte	Publisher[9];
			
                ///<summary>
                /// A serial number that allows to identify the device
                ///</summary>
                public fixed byte	Unit_Ser_Nr[10];
			
                ///<summary>
                /// Here the customer may put an own ID
                ///</summary>
                public fixed byte	Customer_ID[2];
								
                ///<summary>
                /// This is filled with a bit pattern where each bit has the meaning
                /// that the firmware detects some kind of hardware. 
                ///</summary>
                public ushort	HW_Option;
                    
                ///<summary>
                /// The device ID.
                ///</summary>
                public uint		Device_ID;

                ///<summary>
                /// The vendor ID.
                ///</summary>
                public uint		Vendor_ID;								
                }
	}
}
