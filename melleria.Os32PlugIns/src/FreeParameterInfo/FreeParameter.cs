 /*
  * Models one free parameter of a unit, addressed by a LECOM code. It holds a fixed-width text
  * value, reads and writes it through an Os32FileWrapper, and tracks the value's lifecycle in a
  * small status machine. Reads store the unit's reply through TakeValueFromUnit and report
  * cOnReaded, edits through TakeValue report cOnParameterEdited, writes report cOnTransmited, and
  * ReadBackTransmited confirms a transmitted value to reach cIS_ACTIVATED. Every Value assignment
  * raises ValueChanged and every status event raises ParameterStatusChanged. SetFileWrapper must
  * be called after construction, otherwise every read and write returns -10000 without contacting
  * the unit. ReadXml, WriteXml and GetCvsFormat move the same five fields in and out of XML and
  * CSV text.
  */
 using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Timers ;
using System.Xml ;
using System.Threading;

using melleria.protocol.Lecom;

using melleria.Os32PlugIns.Wrapper;

namespace melleria.Os32PlugIns.FreeParameterInfo
{
    public class FreeParameter : ICloneable, IComparable 
    {
        /// <summary>
        /// These are inputs to SetParameterStatus; whether an event changes the status depends on
        /// the current status.
        /// </summary>
        internal enum eParameterEvents
        {
            cOnReaded = 1,
            cOnEditorChanged = 2,
            cOnParameterEdited = 3,
            cOnTransmited = 4,
            cOnReadedBack = 5,
            cOnActivated = 6,
            cOnStored = 7,
        }

        /// <summary>
        /// This is the value's lifecycle: read from the unit, changed locally, written to the unit,
        /// then confirmed by read-back.
        /// </summary>
        public enum eParameterStatus
        {
            cIS_NULL = 0,
            cIS_READED = 1,
            cIS_CHANGED = 2,
            cIS_TRANSMITED = 3,
            cIS_ACTIVATED = 4,
        }

        #region VARIABLES

        /// <summary>
        /// It is true only while a Write variant is sending. A write requested while it is set
        /// skips the send and returns -10000.
        /// </summary>
        private bool mIsActive;

        #endregion

        #region PROPERTIES

        /// <summary>
        /// Beinhaltet den Namen des Parameters
        /// </summary>
        private string mName = "FreeParameter 0";

        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }

        /// <summary>
        /// Returns the code's text, not the parameter name.
        /// </summary>
        public string Key
        {
            get { return  mCode.Value; }
        }

        /// <summary>
        /// Beinhaltet den hexadezimalen LECOM-Code /Bezeichner des Parameters
        /// </summary>
        private LecomStandard.Code mCode = new LecomStandard.Code();

        /// <summary>
        /// Replacing the code object changes what Key returns and which code all reads and writes
        /// address.
        /// </summary>
        public LecomStandard.Code Code
        {
            get { return mCode; }
            set { mCode = value; }
        }


        /// <summary>
        /// Beinhaltet die maximal mögliche Zünahl des Parameterwertes
        /// </summary>
        private int mMaxLength = 16;

        /// <summary>
        /// Changing the width later does not re-pad or trim the stored value. It only affects later
        /// calls to ConvertValue, CheckZeichen and GetSendArray.
        /// </summary>
        public int MaxLength
        {
            get { return mMaxLength; }
            set
            {
                lock (thisLock)
                {
                    mMaxLength = value;
                }
            }
        }

        /// <summary>
        /// Beinhaltet den aktuellen Wert des Parameters
        /// </summary>
        private string mValue = "";

        /// <summary>
        /// Assignments here raise ValueChanged after this setter's own lock, even if the text is
        /// unchanged. Init and ReadXml write mValue directly and raise nothing.
        /// </summary>
        public string Value
        {
            get 
            {
                return mValue;
            }

            set
            {
                lock (thisLock)
                {
                    mValue = value;
                }                
                OnValueChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Konvertiert die Daten in einen String der exact die Zahl 
        /// an zeichen beinhaltet, wie der Parameter durch 
        /// LECOM im Empfangsbuffer gesendet werden.
        /// </summary>
        /// <param name="Source">Ein Zeichenketten, welche die Daten beinhaltet</param>
        /// <returns>Ein Zeichenketten, welche die Daten beinhaltet</returns>
        private string ConvertValue ( string Source )
        {
            // Pads with blanks or truncates so the result is exactly mMaxLength characters. With
            // mMaxLength 4, "ab" becomes "ab  ", "abcdef" becomes "abcd", and null or empty
            // becomes four blanks.
            string Result1 = "";
            int AnzaBlanks = 0;

            if (string.IsNullOrEmpty(Source))
            {
                AnzaBlanks = mMaxLength;
            }
            else
            {
                if ( Source.Length < mMaxLength )
                {
                    AnzaBlanks = mMaxLength - Source.Length;
                    Result1 = Source;
                }
                else
                {
                    AnzaBlanks = 0;
                    Result1 = Source.Substring(0, mMaxLength);
                }
            } 
            for (int i = 0; i < AnzaBlanks; i++)
            {
                Result1 += " ";
            }
            return Result1;
        }

        /// <summary>
        /// The Value setter raises this on every assignment.
        /// </summary>
        public event EventHandler ValueChanged;
        protected virtual void OnValueChanged(object sender, EventArgs e)
        {
            if (ValueChanged != null)
            {
                ValueChanged(sender, e);
            }
        }

        /// <summary>
        /// Guards writes to mValue and mMaxLength; reads of either take no lock.
        /// </summary>
        private object thisLock = new object();

        /// <summary>
        /// Beinhaltet den Wert des Parameters nach Resetanforderung.
        /// </summary>
        private string mDefault = "";

        /// <summary>
        /// Default is only stored and passed through XML, CSV and Clone; nothing in this class
        /// resets Value to it.
        /// </summary>
        public string Default
        {
            get { return mDefault; }
            set { mDefault = value; }
        }

        /// <summary>
        /// Original Bezug auf die Auflistungsklasse 
        /// für den Zugriff auf Ini-Datei und LecomServer 
        /// </summary>
        private FreeParameters mParent = null;

        /// <summary>
        /// Only the constructors set this; the parameterless constructor leaves it null.
        /// </summary>
        public FreeParameters Parent
        {
            get { return mParent; }
        }

        /// <summary>
        /// Die Verbindung zur Os32
        /// Die Tiefe-Verwendung (erzeugen, löschen etc.)
        /// gilt für alle.
        /// </summary>
         private Os32FileWrapper mFileWrapper = null;

         /// <summary>
         /// Read, ReadBack and all Write methods return -10000 while this is null.
         /// </summary>
         public Os32FileWrapper FileWrapper
        {
            get { return mFileWrapper; }
        }

         /// <summary>
         /// Stores the caller's wrapper. Init clears the field, so this must be called after
         /// construction.
         /// </summary>
         public void SetFileWrapper(ref Os32FileWrapper Source)
        {
            mFileWrapper = Source;
        }


        /// <summary>
        /// Identifiziert wenn eine Parameter ein Dummy ist.
        /// Ein Dummy-Parameter hat keine verbindung zum reale Parametermodell.
        /// </summary>
        private bool mIsDummy = true;

        /// <summary>
        /// All three constructors pass false to Init, so after construction this is false even
        /// though the field starts as true.
        /// </summary>
        public bool IsDummy
        {
            get { return mIsDummy; }
        }

        private int mId = 0;

        /// <summary>
        /// Init resets the id to 0; callers assign it afterwards.
        /// </summary>
        public int Id
        {
            get { return mId; }
            set { mId = value; }
        }

        private string _StatusString = "";

        /// <summary>
        /// Read, ReadHexFormat, ReadBack, ReadBackTransmited and the Write variants set this to
        /// name the last operation, for example "Speed: Write Value". It is never cleared
        /// afterwards.
        /// </summary>
        public string StatusString
        {
            get { return _StatusString; }
        }

        private eParameterStatus _ParameterStatus = eParameterStatus.cIS_NULL;

        public eParameterStatus ParameterStatus
        {
            get { return _ParameterStatus; }
        }

        /// <summary>
        /// Moves the status by event. cIS_NULL leaves only on cOnReaded, and edits lead to
        /// cIS_CHANGED from any non-null status. cOnTransmited counts only from cIS_READED or
        /// cIS_CHANGED, cOnReadedBack only turns cIS_TRANSMITED into cIS_ACTIVATED, and cOnStored
        /// only turns cIS_ACTIVATED back into cIS_READED. Unlisted pairs keep the status, yet the
        /// change event fires on every call and the result is always true.
        /// </summary>
        private bool SetParameterStatus (eParameterEvents Event)
        {
            switch (_ParameterStatus)
            {
                case eParameterStatus.cIS_READED:
                    switch (Event)
                    {
                        case eParameterEvents.cOnEditorChanged:
                            _ParameterStatus = eParameterStatus.cIS_CHANGED;
                            break;
                        case eParameterEvents.cOnParameterEdited:
                            _ParameterStatus = eParameterStatus.cIS_CHANGED;
                           break;
                        case eParameterEvents.cOnTransmited:
                            _ParameterStatus = eParameterStatus.cIS_TRANSMITED;
                            break;
                    }
                    break;
                case eParameterStatus.cIS_CHANGED:
                   switch (Event)
                   {
                       case eParameterEvents.cOnReaded:
                           _ParameterStatus = eParameterStatus.cIS_READED;
                           break;
                       case eParameterEvents.cOnTransmited:
                          _ParameterStatus = eParameterStatus.cIS_TRANSMITED;
                          break;
                       case eParameterEvents.cOnEditorChanged:
                           _ParameterStatus = eParameterStatus.cIS_CHANGED;
                          break;
                       case eParameterEvents.cOnParameterEdited:
                          _ParameterStatus = eParameterStatus.cIS_CHANGED;
                          break;
                   }
                   break;
                case eParameterStatus.cIS_TRANSMITED:
                       switch (Event)
                       {
                           case eParameterEvents.cOnReaded:
                               _ParameterStatus = eParameterStatus.cIS_READED;
                              break;
                           case eParameterEvents.cOnReadedBack:
                               _ParameterStatus = eParameterStatus.cIS_ACTIVATED;
                              break;
                           case eParameterEvents.cOnEditorChanged:
                               _ParameterStatus = eParameterStatus.cIS_CHANGED;
                               break;
                           case eParameterEvents.cOnParameterEdited:
                              _ParameterStatus = eParameterStatus.cIS_CHANGED;
                             break;
                       }
                       break;
                case eParameterStatus.cIS_ACTIVATED:
                    switch (Event)
                    {
                        case eParameterEvents.cOnReaded:
                            _ParameterStatus = eParameterStatus.cIS_READED;
                            break;
                        case eParameterEvents.cOnStored:
                            _ParameterStatus = eParameterStatus.cIS_READED;
                            break;
                        case eParameterEvents.cOnEditorChanged:
                            _ParameterStatus = eParameterStatus.cIS_CHANGED;
                            break;
                        case eParameterEvents.cOnParameterEdited:
                            _ParameterStatus = eParameterStatus.cIS_CHANGED;
                            break;
                    }
                    break;
                // Before the first successful read, writes and edits leave cIS_NULL unchanged,
                // because this branch reacts only to cOnReaded.
                default:
                       switch (Event)
                       {
                            case eParameterEvents.cOnReaded:
                                _ParameterStatus = eParameterStatus.cIS_READED;
                                break;
                      }
                     break;
            }
          
            // Fires even when the status did not change, so listeners also see repeats such as the
            // second cOnTransmited in WriteAndActivate.
            OnParameterStatusChanged(this, new EventArgs());

            return true;
        }

        public event EventHandler ParameterStatusChanged;

        protected virtual void OnParameterStatusChanged(object sender, EventArgs e)
        {
            if (ParameterStatusChanged != null)
            {
                ParameterStatusChanged(sender, e);
            }
        }

        /// <summary>
        /// Starts in programming state and stays there for non-safety parameters.
        /// </summary>
        private eSafetyUnitStates _SafetyUnitStates = eSafetyUnitStates.StateProgramming;

        public eSafetyUnitStates SafetyUnitStates
        {
            get { return _SafetyUnitStates; }
        }

        /// <summary>
        /// Takes the unit's reported state only when the parameter is marked as safety; otherwise
        /// the state is forced back to StateProgramming. So UpdateIsSafety must come first.
        /// </summary>
        public void UpdateUnitSafetyInformation (SafetyUnitInformationMessage Msg)
        {
            if (_IsSafety)
            {
                _SafetyUnitStates = Msg.State;
            }
            else
            {
                _SafetyUnitStates = eSafetyUnitStates.StateProgramming;
            }
        }

        private bool _IsSafety = false;

        public bool IsSafety
        {
            get
            {
                return _IsSafety;
            }
        }

        /// <summary>
        /// Changing the flag does not update SafetyUnitStates until the next call to
        /// UpdateUnitSafetyInformation.
        /// </summary>
        public void UpdateIsSafety (bool IsSafety)
        {
            _IsSafety = IsSafety;
        }

        #endregion

        #region METODES

        /// <summary>
        /// Default Constructor
        /// </summary>
        public FreeParameter() 
        {
            // The runtime class name becomes both the name and the initial value, with the value
            // blank-padded to 16 characters; Parent stays null.
            string ClassName = GetType().Name;
            Init(ClassName, ClassName, "00", 16, null, false);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="Parent"></param>
        public FreeParameter(FreeParameters Parent) 
        {
            // Uses the name "FreeParameter 0", code "00" and width 16. The initial value is that
            // name padded to 16 characters.
            Init("FreeParameter 0", "FreeParameter 0", "00", 16, Parent, false);
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="Name"></param>
        /// <param name="Value"></param>
        /// <param name="Code"></param>
        /// <param name="Maxlength"></param>
        /// <param name="Parent"></param>
        public FreeParameter(string Name, string Value, string Code, int Maxlength, FreeParameters Parent) 
        {
            // Init pads or truncates the value to Maxlength.
            Init ( Name, Value, Code, Maxlength, Parent, false );
        }

        /// <summary>
        /// Ini-Methode für erzeugt die Daten in den Containern und 
        /// Gibt Platz für die Zustandsparameter
        /// </summary>
        /// <param name="Name"></param>
        /// <param name="Value"></param>
        /// <param name="Code"></param>
        /// <param name="Maxlength"></param>
        /// <param name="Parent"></param>
        private void Init(string Name, string Value, string Code, int Maxlength, FreeParameters Parent, bool IsDummy)
        {
            mName = Name;
            mCode.Value = Code;
            // mMaxLength must be set before ConvertValue, which pads or truncates to it. The value
            // goes straight into mValue, so construction raises no ValueChanged or status event.
            mMaxLength = Maxlength;
            mValue = ConvertValue(Value); 
            mParent = Parent;
            mIsDummy = IsDummy;
            mId = 0;
            // Clearing the wrapper means a new instance cannot read or write until SetFileWrapper
            // is called.
            mFileWrapper = null;
            _StatusString = string.Empty;
            InitProtokol();
        }

        /// <summary>
        /// Formats a byte as two lower-case hex digits, high nibble first. For 167, ByteL is 167/16
        /// = 10 and ByteH is 167%16 = 7, giving "a7".
        /// </summary>
        private string ToHex ( Byte Data ) 
        {
            string Result = "";

            byte ByteH = (byte)(Data % 16);
            byte ByteL = (byte)(Data / 16);

            Result = NibbleToHex(ByteL) + NibbleToHex(ByteH);

            return Result;
        }

        /// <summary>
        /// Konvertiert Hexadezimale Daten in eine Zeichenkette
        /// </summary>
        /// <param name="Data"></param>
        /// <returns></returns>
        private string NibbleToHex ( byte Data ) 
        {
        
            string Result = "";

            // Reduces the input to 0-15 first, so any byte maps to one digit; 0 falls to the
            // default branch.
            switch ( (byte) (Data % 16) ) 
            {
            case 15:
                Result = "f" ;
                break;
            case 14 :
                Result = "e" ;
                break;
            case 13 :
                Result = "d" ;
                break;
            case 12 :
                Result = "c" ;
                break;
            case 11:
                Result = "b" ;
                break;
            case 10:
                Result = "a" ;
                break;
            case 9:
                Result = "9" ;
                break;
            case 8:
                Result = "8" ;
                break;
            case 7:
                Result = "7" ;
                break;
            case 6:
                Result = "6" ;
                break;
            case 5:
                Result = "5" ;
                break;
            case 4:
                Result = "4" ;
                break;
            case 3:
                Result = "3" ;
                break;
            case 2:
                Result = "2" ;
                break;
            case 1:
                Result = "1" ;
                break;
            default:
                Result = "0" ;
                break;
            }

            return Result;
        }

        #region METODES : BEZIEHUNG ZUR REALE PARAMETERMODELL
        /// <summary>
        /// Prüft den Byte-Stream auf Sinnhaftigkeit
        /// </summary>
        /// <param name="Data"></param>
        /// <returns></returns>
        public bool CheckValue(string Data)
        {
            // Rejects only null or empty text; length and characters are not checked.
            if (string.IsNullOrEmpty(Data))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Pads or truncates the edit to mMaxLength before storing it, then reports
        /// cOnParameterEdited. For null or empty input it returns false and changes nothing.
        /// </summary>
        public bool TakeValue(string Data)
        {
            if (string.IsNullOrEmpty(Data))
            {
                return false;
            }

            lock (thisLock)
            {
                // ValueChanged handlers run while thisLock is still held here, since the setter
                // re-enters the same lock.
                Value = ConvertValue(Data); 
            }

            SetParameterStatus(eParameterEvents.cOnParameterEdited);
            return true;
        }

        /// <summary>
        /// Stores unit replies unpadded and raises no status event; callers set the status
        /// themselves.
        /// </summary>
        private bool TakeValueFromUnit(string Data)
        {
            if (string.IsNullOrEmpty(Data))
            {
                return false;
            }

            lock (thisLock)
            {
                Value = Data;
            }
            return true;
        }

       
        /// <summary>
        /// Two empty values never count as equal. Otherwise this is an exact ordinal comparison
        /// with the stored value, which may be blank-padded.
        /// </summary>
        public bool Compare(string Data)
        {
            if (string.IsNullOrEmpty(mValue) || string.IsNullOrEmpty(Data))
            {
                return false;
            }

            return mValue.Equals(Data);
        }

        /// <summary>
        /// Fits text to mMaxLength, filling with '?' instead of blanks. With width 5, "abc" gives
        /// "abc??" and "abcdefg" gives "abcde".
        /// </summary>
        private string CheckZeichen(string Data)
        {
            string RetStr = string.Empty;

            int Fill = 0;

            if (Data.Length == mMaxLength)
            {
                RetStr = Data;
            }
            else if (Data.Length > mMaxLength)
            {
                RetStr = Data.Remove(mMaxLength);
            }
            else
            {
                Fill = mMaxLength - Data.Length;
                RetStr = Data;
                for (int i = 0; i < Fill; i++)
                {
                    RetStr += "?";
                }
            }
            return RetStr;
        }

        /// <summary>
        /// Parses decimal text with int.Parse, and any failure, including null or overflow, yields
        /// int.MinValue. So "0123" gives 123 and "12a" gives int.MinValue.
        /// </summary>
        private int BcdToInt( string Data)
        {
            int TempInt;
            try
            {
                TempInt = int.Parse(Data);
            }
            catch
            {
                TempInt = int.MinValue;
            }

            return TempInt ;

        }

        /// <summary>
        /// Ini Kommunikation Protocol
        /// </summary>
        private void InitProtokol()
        {
            mIsActive = false;
        }
        #endregion

        /// <summary>
        /// Liest dem Lecom-Parameter
        /// </summary>
        public int Read()
        {
            // Returns -10000 without a wrapper and -1000 when the unit answered with an empty
            // value. Other results come from the wrapper, where only a value above zero counts as
            // success.
            int iResult = -10000;

            if (mFileWrapper == null)
            {
                return iResult;
            }

            _StatusString = mName + ": Read Value";

            Os32FileWrapper.sResultString oResultString = mFileWrapper.ReadString(mCode);
            iResult = oResultString.Result;

            if (iResult > 0)
            {
                // On success the unit's text is stored as-is and the read is reported as
                // cOnReaded.
                if (!TakeValueFromUnit(oResultString.Value))
                {
                    iResult = -1000;
                }
                else
                {
                    SetParameterStatus(eParameterEvents.cOnReaded);
                }
            }
            else
            {
                // On failure an error text replaces Value and raises ValueChanged, while the
                // status stays as it was.
                switch (iResult)
                {
                    case -3: // Code unknown
                        TakeValueFromUnit( "Error: Code unknown");
                        break;

                    default:
                        TakeValueFromUnit( "Error: unknown; Error code = " + iResult.ToString());
                        break;
                }
            }
            return iResult;
        }

        /// <summary>
        /// Works like Read but stores the reply as hexadecimal character codes.
        /// </summary>
        public int ReadHexFormat()
        {
            int iResult = -10000;

            if (mFileWrapper == null)
            {
                return iResult;
            }

            _StatusString = mName + ": Read Value";

            Os32FileWrapper.sResultString oResultString = mFileWrapper.ReadString(mCode);
            iResult = oResultString.Result;

            if (iResult > 0)
            {
                string Value = "";
                char[] Sources = oResultString.Value.ToCharArray();
                // Each character becomes its code in upper-case hex, with at least two digits and
                // a blank after every fourth. So "ABCD1" becomes "41424344 31", and a
                // four-character reply ends with a trailing blank.
                for (int i = 0; i < Sources.Length; i++)
                {
                    Value += ((int)Sources[i]).ToString("X2");
                    if (((i+ 1) % 4) == 0)
                    {
                        Value += " ";
                    }
                }

                if (!TakeValueFromUnit( Value))
                {
                    iResult = -1000;
                }
                else
                {
                    SetParameterStatus (eParameterEvents.cOnReaded);
                }
            }
            else
            {
                switch (iResult)
                {
                    case -3: // Code unknown
                        TakeValueFromUnit( "Error: Code unknown");
                        break;

                    default:
                        TakeValueFromUnit( "Error: unknown; Error code = " + iResult.ToString());
                        break;
                }
            }
            return iResult;
        }

        /// <summary>
        /// Works like Read without setting StatusString or storing an error text on failure.
        /// </summary>
        private int ReadString()
        {
            int iResult = -10000;

            if (mFileWrapper == null)
            {
                return iResult;
            }

            Os32FileWrapper.sResultString oResultString = mFileWrapper.ReadString(mCode);
            iResult = oResultString.Result;

            if (iResult > 0)
            {

                if (!TakeValueFromUnit(oResultString.Value))
                {
                    iResult = -1000;
                }
                else
                {
                    SetParameterStatus(eParameterEvents.cOnReaded);
                }
            }
            return iResult;

        }

        /// <summary>
        /// Liest dem Lecom-Parameter, indem die Daten verglichen werden 
        /// und abhöngig des Vergleichs dem Status zugewiesen..
        /// </summary>
        public int ReadBack()
        {
            // Returns 1 when the unit's value matches mValue and 0 when it differs; otherwise it
            // returns the wrapper's failure code, or -10000 without a wrapper. String.CompareTo
            // does the matching, which is culture-sensitive, and mValue itself is not replaced.
            int iResult = -10000;
            // It is set before the wrapper check, so it changes even when no read happens.
            _StatusString = mName + ": ReadBack Value";

            if ( mFileWrapper == null ) 
            {
                return iResult;
            }

            Os32FileWrapper.sResultString oResultString = mFileWrapper.ReadString(mCode);
            iResult = oResultString.Result;

            if (iResult > 0)
            {
                if (mValue.CompareTo(oResultString.Value) == 0)
                {
                    iResult = 1;
                    // A match reports cOnReaded, and a mismatch reports cOnParameterEdited, which
                    // leads to cIS_CHANGED from any read status.
                    SetParameterStatus(eParameterEvents.cOnReaded);
                }
                else
                {
                    iResult = 0;
                    SetParameterStatus(eParameterEvents.cOnParameterEdited);
                }
            }
            return iResult;
        }

        public int ReadBackTransmited()
        {
            // Only a transmitted value is verified; any other status returns 1 at once, without
            // reading.
            if (_ParameterStatus != eParameterStatus.cIS_TRANSMITED) return 1;

            _StatusString = mName + ": ReadBack Value";

            int iResult = -10000;

            if (mFileWrapper == null)
            {
                return iResult;
            }

            Os32FileWrapper.sResultString oResultString = mFileWrapper.ReadString(mCode);
            iResult = oResultString.Result;

            if (iResult > 0)
            {
                // A match moves cIS_TRANSMITED to cIS_ACTIVATED, and a mismatch moves it to
                // cIS_CHANGED.
                if (mValue.CompareTo(oResultString.Value) == 0)
                {
                    iResult = 1;
                    SetParameterStatus(eParameterEvents.cOnReadedBack);
                }
                else
                {
                    iResult = 0;
                    SetParameterStatus(eParameterEvents.cOnParameterEdited);
                }
            }
            return iResult;
        }


        /// <summary>
        /// Beschreibt den Parameter im reale Parametermodell
        /// </summary>
        public int Write()
        {
            // Sends the current value blank-padded to mMaxLength plus a terminating zero byte.
            // Afterwards cOnTransmited is reported whatever the wrapper returned, which changes
            // the status only from cIS_READED or cIS_CHANGED.
            int iResult = -10000;

            if (mFileWrapper == null)
            {
                return iResult;
            }

            // Prevents overlapping writes on this instance; a skipped call returns -10000 and
            // raises no status event.
            if (!mIsActive)
            {
               mIsActive = true;

               _StatusString = mName + ": Write Value";

               byte[] Daten = GetSendArray(mValue);
               iResult = mFileWrapper.Write(mCode, Daten);

               mIsActive = false;

               SetParameterStatus(eParameterEvents.cOnTransmited);
            }
            return iResult;
       }

        /// <summary>
        /// Beschreibt den Parameter im reale Parametermodell
        /// </summary>
        public int Write(int Timeout)
        {
            int iResult = -10000;

            if (mFileWrapper == null)
            {
                return iResult;
            }

            if (!mIsActive)
            {
                mIsActive = true;

                _StatusString = mName + ": Write Value";

                byte[] Daten = GetSendArray(mValue);
                iResult = mFileWrapper.Write(mCode, Daten);

                mIsActive = false;

                SetParameterStatus(eParameterEvents.cOnTransmited);

                // Blocks the calling thread for Timeout milliseconds after a performed write; zero
                // or a negative value skips the pause.
                if (Timeout > 0)
                {
                    System.Threading.Thread.Sleep(Timeout);
                }
            }
            return iResult;
        }

        public int WriteWithTimeOut()
        {
            int iResult = -10000;

            if (mFileWrapper == null)
            {
                return iResult;
            }

            if (!mIsActive)
            {
                mIsActive = true;

                _StatusString = mName + ": Write Value";

                byte[] Daten = GetSendArray(mValue);
                iResult = mFileWrapper.Write(mCode, Daten);

                SetParameterStatus(eParameterEvents.cOnTransmited);

                mIsActive = false;

                // Every performed write ends with a fixed 500 ms pause that blocks the caller.
                Thread.Sleep(500);
            }
            return iResult;
        }

        public int WriteAndActivate()
        {
            // Write must return exactly 1 to continue; any other result, including -10000 from a
            // skipped write, is returned unchanged. Activation writes "1" to the unit family's
            // activate-data code and returns that result. The status stays cIS_TRANSMITED until
            // ReadBackTransmited confirms it.
            int iResult = Write();

            if (iResult != 1)
                return iResult;

            // Repeats the event Write already reported, so it cannot move the status further, but
            // it raises ParameterStatusChanged again.
            SetParameterStatus(eParameterEvents.cOnTransmited);

            _StatusString = mName + ": Write Activate Data";
            LecomStandard.Code ActivateCode = mFileWrapper.UnitFamily.Code_Activate_Data;
            iResult = mFileWrapper.Write(ActivateCode, "1");

            // A fixed 500 ms pause after activation blocks the caller.
            System.Threading.Thread.Sleep(500);

            return iResult;
        }

        /// <summary>
        /// Konvertiert die Daten
        /// Ich bekomme die Daten in ein Zeichenkette und ich konvertiere Sie in eine Array
        /// </summary>
        private byte[] GetSendArray(string Data)
        {
            // One extra byte holds a terminating zero after the mMaxLength blanks.
            byte[] Send = new byte[mMaxLength + 1] ;

            for (int i = 0; i < mMaxLength; i++)
            {
                Send[i] = 0x20;
            }
            Send[mMaxLength] = 0x0;

            if (Data.Length == 0)
            {
            }
            else
            {
                // ASCII encoding turns characters outside 0-127 into '?'. With width 4, "ab"
                // yields 'a', 'b', ' ', ' ', 0, and longer text is cut to four bytes.
                byte[] Source = System.Text.Encoding.ASCII.GetBytes(Data);
                int Count = Source.Length;

                if (Count > mMaxLength)
                {
                    Count = mMaxLength;
                }
                for (int i = 0; i < Count; i++)
                {
                    Send[i] = Source[i];
                }

            }

            return Send;
        }

        /// <summary>
        /// Erzeugt eine Zeichenkette in CVS-Format
        /// </summary>
        /// <param name="Delimeter">Trennzeichen</param>
        public string GetCvsFormat(string Delimeter)
        {
            // Emits name, code, value, max length and default in that order, ending with "\n", and
            // an empty delimiter falls back to ";". With "," this gives for example
            // "Speed,2300,0.5,7,0\n", with the value as stored, possibly blank-padded.
            string Result = string.Empty;
     
            string Del = ";" ;
            if (Delimeter.Length > 0)
            {
                Del = Delimeter ;
            }

            Result = Name + Del;
            Result += mCode.Value + Del;
            Result += mValue + Del;
            Result += mMaxLength + Del;
            Result += mDefault + "\n";

            return Result;
        }

        /// <summary>
        /// Liest den Parameter aus XML-Datei
        /// <Parameter Name="Type of KFactor" Code="2300" Value="0.000500" RfAReadBack="y" RfAWriteBack="y" ActValue="y" MaxLength="7" Default="0"/>
        /// </summary>
        /// <param name="XmlRoot"></param>
        /// <returns></returns>
        public bool ReadXml(XmlNode XmlRoot)
        {
            // Only the Name, Code, Value, MaxLength and Default attributes are read; others, such
            // as RfAReadBack in the sample above, are ignored.
            if (XmlRoot == null)
            {
                return false;
            }

            // Name, Code, MaxLength and Default must all be present and non-empty, or nothing
            // changes and the method returns false. Value may be missing and then becomes empty.
            string Name = string.Empty;
            string Code = string.Empty;
            string Value = string.Empty;
            string MaxLength = string.Empty;
            string Default = string.Empty;

            foreach (XmlAttribute Att in XmlRoot.Attributes)
            {
                switch (Att.Name)
                {
                    case "Name":
                        Name = Att.InnerText;
                        break;
                    case "Code":
                        Code = Att.InnerText;
                        break;
                    case "Value":
                        Value = Att.InnerText;
                        break;
                    case "MaxLength":
                        MaxLength = Att.InnerText;
                        break;
                    case "Default":
                        Default = Att.InnerText;
                        break;
                }
            }
             
            // Daten prüfen

            if (Name != string.Empty && Code != string.Empty && MaxLength != string.Empty && Default != string.Empty)
            {
                // name
                mName = Name;

                // Code
                if (mCode.IsCode(Code))
                {
                    // An invalid code keeps the previous one, yet the method still returns true.
                    mCode.Value = Code;
                }
                int i = 0;

                // Value
                mValue = Value;

                // max lenght
                if (Int32.TryParse(MaxLength, out i))
                {
                    // An unparseable MaxLength keeps the previous width.
                    mMaxLength = i;
                }

                // default
                mDefault = Default ;

                // The value was stored raw, neither fitted to the width nor set through the
                // property, so no ValueChanged or status event fires.
                return true;
            }
            return false;
        }

        public XmlNode WriteXml(XmlDocument XmlDoc)
        {
            if (XmlDoc == null)
            {
                return null;
            }

             // CreateElement does not attach the node; the caller must append the returned element
             // to the document.
             XmlNode ParaItems = XmlDoc.CreateElement("Parameter");

             // Writes the same five attributes that ReadXml requires or accepts.
             ParaItems.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "Name", mName));
             ParaItems.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "Code", mCode.Value));
             ParaItems.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "Value", mValue));
             ParaItems.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "MaxLength", mMaxLength.ToString()));
             ParaItems.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "Default", mDefault.ToString()));
             
            return ParaItems;
        }

         /// <summary>
        /// Erzeugt eine neue XML Attributinformation
        /// </summary>
        /// <param name="Name"></param>
        /// <param name="Value"></param>
        /// <returns></returns>

        private XmlAttribute ErzeugeXmlAttribute(XmlDocument XmlDoc, string Name, string Value)
        {
            XmlAttribute Att = XmlDoc.CreateAttribute(Name);
            Att.InnerText = Value;
            return Att;
        }

         /// <summary>
        /// Löst die Event IsStored aus
        /// </summary>
        public void IsStored ()
        {
            // Only an activated parameter returns to cIS_READED; in every other status this just
            // raises ParameterStatusChanged.
            SetParameterStatus(eParameterEvents.cOnStored);
        }

    #endregion

        #region ICloneable Members

        public object Clone()
        {
            // Name, code, width, value, default and id go into a new FreeParameterBase; parent,
            // wrapper, status and safety data are not carried over.
            FreeParameterBase NewObject = new FreeParameterBase();

            NewObject.Name = mName;
            NewObject.Code = mCode;
            NewObject.MaxLength = mMaxLength;
            NewObject.Value = mValue;
            NewObject.Default = mDefault;
            NewObject.Id = mId;

            return NewObject;
        }

        #endregion

        #region IComparable Members

        public int CompareTo(string value)
        {
            // Compares the stored value culture-sensitively, as String.CompareTo does.
            return mValue.CompareTo(value);
        }

        public int CompareTo(object value)
        {
            // Int32.MinValue signals an argument that is not a string, since only strings are
            // compared.
            int i = Int32.MinValue;
        
            if (mValue.GetType().Name == value.GetType().Name)
            {
                string valueString = (string)value;
                i =  mValue.CompareTo(valueString);
            }
            return i;
        }

        #endregion
    }
}
