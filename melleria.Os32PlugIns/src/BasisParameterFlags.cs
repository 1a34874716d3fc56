namespace melleria.Os32PlugIns
    {
    namespace NewFirmwareStructure
        {
        /// <summary>
        /// Bits of sParameter.Status. Is_SUB_NR (bits 12 to 17) and Is_SCAL_ARRAY_NR (bits 19 to
        /// 22) are multibit fields: mask and shift right by 12 or 19 to read the number, for
        /// example (Status &amp; 0x3F000) &gt;&gt; 12 for a sub text number of 0 to 63.
        /// DEC_POINT2_DISP covers bits 25 to 27.
        /// </summary>
        public enum eParameterStatus
            {
            Is_Visible = 0x000000001,
            Is_ReadProtect = 0x000000002,
            Is_WriteProtect = 0x000000004,
            Is_PARA_FORM = 0x000000008,
            Is_TITLE_FORM = 0x000000010,
            Is_SIGNED = 0x000000020,
            Is_FORM_CHANGE = 0x000000040,
            Is_F999999 = 0x000000080,
            Is_F999959 = 0x00000100,
            Is_F995999 = 0x0000200,
            Is_F995959 = 0x000000400,
            Is_SUB_TXT = 0x000000800,
            /// <summary>
            /// Multibit member holding the sub text number.
            /// </summary>
            Is_SUB_NR = 0x0003F000,
            Is_SCAL_UNIT =  0x00040000,            
            Is_SCAL_ARRAY_NR = 0x00780000,
            DEC_POINT2_DISP             =   0x0E000000
            }


        /// <summary>
        /// Bits of sInPut.Status. Several change-over sources may be set at once, as this is a flag
        /// set, not a single choice.
        /// </summary>
        public enum eInPutStatus
			{
			/// <summary>
			/// Use the external terminal as change over
			/// </summary>
			EXTERN_CMD			= 0x00000001,
			/// <summary>
			/// Use the serial interface as change over
			/// </summary>
			SERIAL_CMD			= 0x00000002,
			/// <summary>
			/// Use the bus as change over
			/// </summary>
			BUS_CMD				= 0x00000004,
			/// <summary>
			/// Use the internal key as change over
			/// </summary>
			KEY_CMD				= 0x00000008,
			/// <summary>
			/// Use the static mode as change over
			/// </summary>
			STATIC_CMD			= 0x00000010,
			/// <summary>
			/// Use the rising edge of the external terminal as change over
			/// </summary>
			RISING_CMD			= 0x00000020,
			/// <summary>
			/// Use the falling edge of the external terminal as change over
			/// </summary>
			FALLING_CMD			= 0x00000040,
			/// <summary>
			/// This flag is a display type flag that makes the input visible.
			/// </summary>
			VISIBLE_CMD			= 0x00000080,
			/// <summary>
			/// This flag activates this signal change over input.
			/// </summary>
			ACTIVATE_CMD		= 0x00000100,
			/// <summary>
			/// This command lets the firmware store the active state as
			/// power on initialization state.
			/// </summary>
			STORE_CMD			= 0x00000200
			}
        }
    }
