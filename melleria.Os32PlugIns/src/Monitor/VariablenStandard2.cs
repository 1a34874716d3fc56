/*
 * A variable group of the standard monitor that carries two protocol codes: one for reading the
 * group's structure and one for reading its values. It also holds a shadow group, created with a
 * size argument of 30, that receives saved settings from XML; those settings are then copied onto
 * this group's own variables by index. LoadMonitorVariablenGroup fills the codes, texts, variable
 * codes and first values from protocol data. ReadAllVariablesValues fetches all values in one
 * byte-array read through the file wrapper and hands them to the used variables, logging them when
 * requested. The XML output is the base element plus both codes as attributes.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;
using System.Runtime.InteropServices;


using static melleria.Os32PlugIns.Monitor.Os32MonitorPN350Plugin;

using melleria.protocol.Lecom;

using melleria;
using melleria.Os32PlugIns.Wrapper;

namespace melleria.Os32PlugIns.Monitor
{
    public class VariablenStandard2 : Variablen
    {
        #region Variables Code's (2 Codes / Variable Group)
        private LecomStandard.Code mCodeStructure = new LecomStandard.Code();
        /// <summary>
        /// Code for Structure Informationen
        /// </summary>
        public LecomStandard.Code CodeStructure { get { return mCodeStructure; } }
        private LecomStandard.Code mCodeValues = new LecomStandard.Code();
        /// <summary>
        /// Code for Variable Data
        /// </summary>
        public LecomStandard.Code CodeValues { get { return mCodeValues; } }

        #endregion

        #region Variables Functions
        /// <summary>
        /// Receives XML settings in LoadXml; 30 is the same count that ReadAllVariablesValues
        /// iterates.
        /// </summary>
        private VariablenBase _SpeicherVariablen = null;
        public VariablenStandard2()
        {
            _SpeicherVariablen = new VariablenBase(30, this);
        }
        public VariablenStandard2(int Id, string Name) : base(Id, Name)
        {
            _SpeicherVariablen = new VariablenBase(30, this);
        }
        /// <summary>
        /// Both codes are copied into new Code objects, so the copy does not share them with the
        /// source. The shadow group is created fresh, not copied.
        /// </summary>
        public VariablenStandard2(VariablenStandard2 Source) : base(Source)
        {
            if (Source != null)
            {
                if (Source.CodeStructure != null)
                {
                    mCodeStructure = new LecomStandard.Code(Source.CodeStructure.Value);
                }

                if (Source.CodeValues != null)
                {
                    mCodeValues = new LecomStandard.Code(Source.CodeValues.Value);
                }
            }
            _SpeicherVariablen = new VariablenBase(30, this);
            

        }
        #region Load
        /// <summary>
        /// The XML is loaded into the shadow group, not into this group. Only IsUsed, LoggingActive
        /// and DisplayFormat are then copied, for indices present in both groups, and CheckIsUsing
        /// runs afterwards. A failed shadow load returns false and changes nothing here.
        /// </summary>
        public override bool LoadXml(XmlNode XmlRoot)
        {
            if (XmlRoot == null)
            {
                return false;
            }

            if (_SpeicherVariablen.LoadXml(XmlRoot) == true)

            {
                for (int i = 0; i < this.Children.Count; i++)
                {
                    if (i < _SpeicherVariablen.Children.Count)
                    {
                        VariableBase Speicher = _SpeicherVariablen.Children[i];
                        Variable Aktualisiere = Children[i];
                        Aktualisiere.IsUsed = Speicher.IsUsed;
                        Aktualisiere.LoggingActive = Speicher.LoggingActive;
                        Aktualisiere.DisplayFormat = Speicher.DisplayFormat;
                    }
                }
                CheckIsUsing();
                return true;
            }
            else
            {
                return false;
            }
        }

        #endregion

        #region Save
        /// <summary>
        /// Returns null for a null document. Otherwise it returns the base element with
        /// CodeStructure and CodeValues added as attributes.
        /// </summary>
        public override XmlNode GetXml(XmlDocument XmlDoc)
        {
            if (XmlDoc == null)
            {
                return null;
            }

            XmlNode node = base.GetXml(XmlDoc);

            node.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "CodeStructure", mCodeStructure.Value));
            node.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "CodeValues", mCodeValues.Value));

            return node;
        }

        /// <summary>
        /// Same as the single-argument overload, but builds the base element with the ErrorLogging
        /// flag.
        /// </summary>
        public override System.Xml.XmlNode GetXml(XmlDocument XmlDoc, bool ErrorLogging)
        {
            if (XmlDoc == null)
            {
                return null;
            }

            XmlNode node = base.GetXml(XmlDoc, ErrorLogging);

            node.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "CodeStructure", mCodeStructure.Value));
            node.Attributes.Append(ErzeugeXmlAttribute(XmlDoc, "CodeValues", mCodeValues.Value));

            return node;
        }
        #endregion

        /// <summary>
        /// When Full is false, the work is passed to the base Update. Otherwise it returns -1 for a
        /// null source and -2 for a different Id. It then copies Text and updates each child whose
        /// Id exists here; children found only in the source are ignored, and the codes are not
        /// copied. It returns 1 on success.
        /// </summary>
        public int Update(VariablenStandard2 Source, bool Full)
        {
            if (Full == false)
            {
                return Update((Variablen)Source);
            }

            if (Source == null)
            {
                return -1;
            }

            if (Id.Equals(Source.Id) == false)
            {
                return -2;
            }

            Text    = Source.Text;

            foreach (Variable child in Source.Children.Values)
            {
                int key = child.Id;
                if (Children.ContainsKey(key) == true)
                {
                    Children[key].Update(child, Full);
                }
            }
            
            return 1;
        }
        /// <summary>
        /// Same as the two-argument overload, except that it also copies Name when WithName is
        /// true.
        /// </summary>
        public int Update(VariablenStandard2 Source, bool Full, bool WithName)
        {
            if (Full == false)
            {
                return Update((Variablen)Source);
            }

            if (Source == null)
            {
                return -1;
            }

            if (Id.Equals(Source.Id) == false)
            {
                return -2;
            }

            Text = Source.Text;
            if (WithName == true)
            {
                Name = Source.Name;
            }

            foreach (Variable child in Source.Children.Values)
            {
                int key = child.Id;
                if (Children.ContainsKey(key) == true)
                {
                    Children[key].Update(child, Full);
                }
            }

            return 1;
        }

        /// <summary>
        /// Reads up to 65536 bytes with the values code and turns every four bytes into an int in
        /// native byte order. For example, 120 bytes give 30 ints, and any remainder below four
        /// bytes is dropped. It returns false for a negative read result or fewer than four bytes.
        /// Only used variables among Children[0..29] take their value.
        /// </summary>
        public bool ReadAllVariablesValues()
        {
            // When any element logs, the timestamped read is used, so each log entry carries that
            // read's time and error text.
            if (LoggingActiveForAtLastOneElement == true)
            {
                Os32FileWrapper.sResultByteArrayWithTimeLog Result = new Os32FileWrapper.sResultByteArrayWithTimeLog();
                Result = FileWrapper.ReadByteArrayWithTimeLog(mCodeValues, 65536);

                if (Result.Result < 0)
                {
                    return false;
                }

                int AnzahlInts = Result.Value.Length / 4;

                int[] Values = new Int32[AnzahlInts];

                if (ByteArrayToRefIntArray(Result.Value, 0, AnzahlInts, ref Values) == false)
                {
                    return false;
                }

                for (int i = 0; i < 30; i++)
                {
                    Variable data = Children[i];

                    if (data.IsUsed == true)
                    {
                        data.TakeValue(Values[i]);

                        if (data.LoggingActive == true)
                        {
                            // The log entry takes the variable's Value as it stands after
                            // TakeValue, not the raw int.
                            Os32FileWrapper.sResultIntWithTimeLog Value = new Os32FileWrapper.sResultIntWithTimeLog();
                            Value.ErrorText = Result.ErrorText;
                            Value.LogTime = Result.LogTime;
                            Value.Result = Result.Result;
                            Value.Value = data.Value;
                                                        
                            data.LogList.Add(Value, this.Name);
                        }
                    }
                }
            }
            else
            {
                Os32FileWrapper.sResultByteArray Result = new Os32FileWrapper.sResultByteArray();
                Result = FileWrapper.ReadByteArray(mCodeValues, 65536);

                if (Result.Result < 0)
                {
                    return false;
                }

                int AnzahlInts = Result.Value.Length / 4;

                int[] Values = new Int32[AnzahlInts];

                if (ByteArrayToRefIntArray(Result.Value, 0, AnzahlInts, ref Values) == false)
                {
                    return false;
                }

                for (int i = 0; i < 30; i++)
                {
                    Variable data = Children[i];

                    if (data.IsUsed == true)
                    {
                        data.TakeValue(Values[i]);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Copies numberofentries 32-bit ints from the byte array, starting at the byte offset. It
        /// returns false if the source or destination is too small or an argument is out of range.
        /// For example, 8 bytes at offset 0 with 2 entries give 2 ints.
        /// </summary>
        private static bool ByteArrayToRefIntArray(byte[] source, int offset, int numberofentries, ref int[] destination)
        {
            if (source == null) return false;
            if (offset < 0) return false;
            if (numberofentries < 1) return false;
            int RequiredSourceSize = numberofentries*4;
            if (source.Length < RequiredSourceSize) return false;
            if (offset < 0 || offset+RequiredSourceSize > source.Length) return false;
            if( destination == null )
            {
                return false;
            }
            if( numberofentries > destination.Length )
            {
                return false; 
            }

            // Pinning keeps the array at a fixed address while Marshal.Copy reads from it; the
            // finally block frees the handle even if the copy throws.
            GCHandle gch = GCHandle.Alloc(source, GCHandleType.Pinned);
            try
            {
                IntPtr pstructIntArray = gch.AddrOfPinnedObject();
                pstructIntArray += offset;
                Marshal.Copy(pstructIntArray, destination, 0, numberofentries); 
            }
            finally
            {
                gch.Free();
            }

            return true;
        }
        #endregion

        #region Interface
        #region Protokoll Loading


        #region Load Standard
        /// <summary>
        /// The structure code comes from Variable_Set_Read_Code and the values code from
        /// Variable_Ram_Read_Code. Entries are copied by index only while both counts allow, and
        /// extras on either side are ignored. A null source throws.
        /// </summary>
        public bool LoadMonitorVariablenGroup(MonitorVariablenGroup Source)
        {
            InfoOfMonitorVariablenListEntry Entry = Source.ReadInfos;

            mCodeStructure.Value = Entry.Variable_Set_Read_Code;
            mCodeValues.Value = Entry.Variable_Ram_Read_Code;

            MonitorVariablenGroupData Data = Source.LeseBuffer;

            int SourceLength = Data.Monitors.Count;
            int DestinationLength = Children.Count;

            for (int i = 0; i < SourceLength; i++)
            {
                if (i < DestinationLength)
                {
                    sMonitorVariableEntry NewData = Data.Monitors[i];
                    string Code = GetCode(NewData);
                    string Text = GetText(NewData);
                    int Value = Data.ParaValues[i];

                    Variable var = Children[i];
                    var.Text = Text;
                    var.Code.Value = Code;
                    var.Value = Value;

                    // The log list's parent is a clone made after text, code and value are set, so
                    // it is a snapshot rather than the live variable.
                    var.LogList.Parent = (VariableBase)(var.Clone());
                }
            }


            return true;
        }

        /// <summary>
        /// Decodes the first 23 bytes as ASCII and skips zero bytes instead of stopping at them;
        /// for example, 'A', 0, 'B' gives "AB". Bytes above 0x7F decode as '?'.
        /// </summary>
        private unsafe string GetText(sMonitorVariableEntry NewData)
        {
            string ErgebnisString = "";
            byte[] Buffer = new byte[1];
            for (int IndexS = 0; IndexS < 23; IndexS++)
            {
                Buffer[0] = NewData.Text[IndexS];

                if (Buffer[0] != (byte)0x00)
                {
                    ErgebnisString += System.Text.Encoding.ASCII.GetString(Buffer, 0, 1);

                }
            }

            return ErgebnisString;
        }

        /// <summary>
        /// Same decoding as GetText, applied to the two code bytes.
        /// </summary>
        private unsafe string GetCode(sMonitorVariableEntry NewData)
        {
            string ErgebnisString = "";
            byte[] Buffer = new byte[1];

            for (int IndexS = 0; IndexS < 2; IndexS++)
            {
                Buffer[0] = NewData.Code[IndexS];

                if (Buffer[0] != (byte)0x00)
                {
                    ErgebnisString += System.Text.Encoding.ASCII.GetString(Buffer, 0, 1);

                }
            }

            return ErgebnisString;
        }
        #endregion

        #endregion
        #endregion
    }
}
