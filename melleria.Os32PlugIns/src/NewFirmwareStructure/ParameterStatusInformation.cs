/*
 * Turns one 32-bit status word into separate flags and small integer fields that callers read as
 * properties. SetParameterStatus is the only writer: it stores the word, rewrites every decoded
 * field from it, and then marks the object as holding decoded information. Before that call the
 * properties report fixed defaults and RawParameterStatus reads 0.
 */
using System;
using System.Windows.Forms;

namespace melleria.Os32PlugIns.NewFirmwareStructure
{
    /// <summary>
    /// Decodes a packed 32-bit parameter status word into flags and small numeric fields.
    /// </summary>
    public class ParameterStatusInformation
    {
        /// <summary>
        /// False until the first SetParameterStatus call and never set back to false afterwards, so
        /// it shows whether the properties still hold defaults.
        /// </summary>
        public bool HasParameterStatusInformation
        {
            get { return _HasParameterStatusInformation; }
        }

        bool _HasParameterStatusInformation = false;

        /// <summary>
        /// Keeps the whole word as passed, including bits 28–31, which no field decodes.
        /// </summary>
        uint _RawParameterStatus = 0;

        /// <summary>
        /// These defaults apply until SetParameterStatus is called; HasParameterStatusInformation
        /// tells callers whether they were overwritten.
        /// </summary>
        bool _Is_Visible = true;
        bool _Is_ReadProtect = false;
        bool _Is_WriteProtect = false;
        bool _Is_PARA_FORM = true;
        bool _Is_TITLE_FORM = false;
        bool _Is_SIGNED = false;
        bool _Is_FORM_CHANGE = false;
        bool _Is_F999999 = true;
        bool _Is_F999959 = false;
        bool _Is_F995999 = false;
        bool _Is_F995959 = false;
        bool _Is_SUB_TXT = false;
        int _Sub_Text_Number = 0;
        bool _Is_SCAL_UNIT = false;
        int _Scal_Array_Nr = 0;
        int _DEC_POINT2_DISP = 0;

	    public ParameterStatusInformation()
		{
		}


        /// <summary>
        /// Reads 0 before any SetParameterStatus call, yet the defaults are not what a decoded 0
        /// gives: decoding 0 makes Is_Visible, Is_PARA_FORM and Is_F999999 false, while their
        /// defaults are true.
        /// </summary>
        public UInt32 RawParameterStatus
        {
            get { return _RawParameterStatus; }

        }

        /// <summary>
        /// Bits 0–11 are single flags, bits 12–17 are the sub-text number, bit 18 is the scale flag,
        /// bits 19–22 are the scale array number and bits 25–27 the decimal point display.
        /// </summary>
        public void SetParameterStatus(UInt32 value)
        {
           
            // Every field below is assigned on each call, so a second call fully replaces the
            // first and none of the defaults survives.
            _RawParameterStatus = value;

            // For example, 0x00000009 sets bits 0 and 3, so Is_Visible and Is_PARA_FORM become
            // true and every other flag becomes false.
            if ((_RawParameterStatus & 0x00000001) != 0)
            {
                _Is_Visible = true;
            }
            else
            {
                _Is_Visible = false;
            }

            if ((_RawParameterStatus & 0x00000002) != 0)
            {
                _Is_ReadProtect = true;
            }
            else
            {
                _Is_ReadProtect = false;
            }
            if ((_RawParameterStatus & 0x00000004) != 0)
            {
                _Is_WriteProtect = true;
            }
            else
            {
                _Is_WriteProtect = false;
            }
            if ((_RawParameterStatus & 0x00000008) != 0)
            {
                _Is_PARA_FORM = true;
            }
            else
            {
                _Is_PARA_FORM = false;
            }
            if ((_RawParameterStatus & 0x00000010) != 0)
            {
                _Is_TITLE_FORM = true;
            }
            else
            {
                _Is_TITLE_FORM = false;
            }
            if ((_RawParameterStatus & 0x00000020) != 0)
            {
                _Is_SIGNED = true;
            }
            else
            {
                _Is_SIGNED = false;
            }
            if ((_RawParameterStatus & 0x00000040) != 0)
            {
                _Is_FORM_CHANGE = true;
            }
            else
            {
                _Is_FORM_CHANGE = false;
            }
            // Bits 7 to 10 are decoded independently, so nothing here stops more than one of these
            // four flags from being true at once.
            if ((_RawParameterStatus & 0x00000080) != 0)
            {
                _Is_F999999 = true;
            }
            else
            {
                _Is_F999999 = false;
            }
            if ((_RawParameterStatus & 0x00000100) != 0)
            {
                _Is_F999959 = true;
            }
            else
            {
                _Is_F999959 = false;
            }
            if ((_RawParameterStatus & 0x00000200) != 0)
            {
                _Is_F995999 = true;
            }
            else
            {
                _Is_F995999 = false;
            }
            if ((_RawParameterStatus & 0x00000400) != 0)
            {
                _Is_F995959 = true;
            }
            else
            {
                _Is_F995959 = false;
            }
            if ((_RawParameterStatus & 0x00000800) != 0)
            {
                _Is_SUB_TXT = true;
            }
            else
            {
                _Is_SUB_TXT = false;
            }

            // Every mask here stays below bit 31, so the cast to int is never negative and the
            // right shift gives the plain field value.
            int v1 = (Int32)(_RawParameterStatus & 0x0003F000);
            // Six bits, so 0–63; for example 0x00005000 gives 5.
            _Sub_Text_Number = (v1 >> 12);
            
            // Bit 18 sits between the sub-text field and the scale array field.
            if ((_RawParameterStatus & 0x00040000) != 0)
            {
                _Is_SCAL_UNIT = true;
            }
            else
            {
                _Is_SCAL_UNIT = false;
            }


            int v2 = (int)(_RawParameterStatus & 0x00780000);
            // Four bits, so 0–15; for example 0x00180000 gives 3.
            _Scal_Array_Nr = (v2 >> 19);

            // Bits 23 and 24, between the scale array field and this one, are skipped.
            int v3 = (int)(_RawParameterStatus & 0x0E000000);
            // Three bits, so 0–7; for example 0x04000000 gives 2.
            _DEC_POINT2_DISP = (v3 >> 25);

            // Set after all fields are written, and set even when the word is 0.
            _HasParameterStatusInformation = true;
        }
        public bool Is_Visible
        {
            get { return _Is_Visible; }
        }

        public bool Is_ReadProtect
        {
            get { return _Is_ReadProtect; }
        }

        public bool Is_WriteProtect
        {
            get { return _Is_WriteProtect; }
        }

        public bool Is_PARA_FORM
        {
            get { return _Is_PARA_FORM; }
        }

        public bool Is_TITLE_FORM
        {
            get { return _Is_TITLE_FORM; }
        }

        public bool Is_SIGNED
        {
            get { return _Is_SIGNED; }
        }

        public bool Is_FORM_CHANGE
        {
            get { return _Is_FORM_CHANGE; }
        }

        public bool Is_F999999
        {
            get { return _Is_F999999; }
        }

        public bool Is_F999959
        {
            get { return _Is_F999959; }
        }


        public bool Is_F995999
        {
            get { return _Is_F995999; }
        }

        public bool Is_F995959
        {
            get { return _Is_F995959; }
        }

        public bool Is_SUB_TXT
        {
            get { return _Is_SUB_TXT; }
        }
        /// <summary>
        /// Decoded from bits 12–17 whether or not Is_SUB_TXT is set, so it can be non-zero while
        /// that flag is false.
        /// </summary>
        public int Sub_Text_Number
        {
            get { return _Sub_Text_Number; }
        }

        public bool Is_SCAL_UNIT
        {
            get { return _Is_SCAL_UNIT; }
        }

        /// <summary>
        /// Likewise decoded from bits 19–22 regardless of Is_SCAL_UNIT.
        /// </summary>
        public int Scal_Array_Nr
        {
            get { return _Scal_Array_Nr; }
        }

        /// <summary>
        /// Holds 0 both by default and for a word with bits 25–27 clear, so only
        /// HasParameterStatusInformation tells the two apart.
        /// </summary>
        public int DEC_POINT2_DISP
        {
            get { return _DEC_POINT2_DISP; }
        }
    }
}
