/*
 * Parses a monitor definition text file into two fixed-length lists. MdfFile.LoadFile reads 30
 * variable entries of two lines each, then 30 address entries of four lines each, passing each
 * group of lines to MdfVariablenEntries.Add or MdfAddressEntries.Add. Each entry classifies itself
 * in its constructor as a known type or as cUnknown, and the collection's Add turns that into a
 * bool. The first cUnknown entry aborts the load. Indices come from the list count at insertion,
 * so they run from 0 in file order.
 */
using System;
using System.Collections.Generic;

namespace melleria.Os32PlugIns.Monitor
{
    public class MdfVariablenEntry
    {
        public Int32 Index
        {
            get
            {
                return this._Index;
            }
        }

        public string Text
        {
            get
            {
                return this._Text;
            }
        }

        public string Status
        {
            get
            {
                return this._Status;
            }
        }

        public bool IsActive
        {
            get
            {
                return this._IsActive;
            }
        }

        public eMdfEntryType MdfEntryType
        {
            get
            {
                return this._MdfEntryType;
            }
        }


        Int32 _Index = 0;
        string _Text = "";
        string _Status = "";
        bool _IsActive = false;
        eMdfEntryType _MdfEntryType = eMdfEntryType.cUnknown;


        #region construction/destruction

        public MdfVariablenEntry()
        {
        }

        public MdfVariablenEntry(Int32 Index, string Text, string Status)
        {
            this._Index = Index;

            // Text falls back to empty and Status to "?", so a missing line never leaves a null
            // value, and "?" always classifies as cUnknown.
            if (string.IsNullOrEmpty(Text)) { Text = ""; }
            if (string.IsNullOrEmpty(Status)) { Status = "?"; }

            this._Text = Text;
            this._Status = Status;

            // Whitespace is trimmed before matching, so " 1 " counts as active; anything other
            // than "1" or "0", such as "2" or "yes", makes the entry cUnknown.
            switch(Status.Trim())
            {
                case "1":
                    this._IsActive = true;
                    this._MdfEntryType = eMdfEntryType.cVariableEntry;
                    break;

                case "0":
                    this._IsActive = false;
                    this._MdfEntryType = eMdfEntryType.cVariableEntry;
                    break;

                default:
                    this._IsActive = false;
                    this._MdfEntryType = eMdfEntryType.cUnknown;
                    break;
            }
        }

        #endregion construction/destruction
    }


    public class MdfVariablenEntries
    {
        public List<MdfVariablenEntry> Entries
        {
            get
            {
                return this._Entries;
            }
        }

        public int Count
        {
            get
            {
                return this._Entries.Count;
            }
        }
        List<MdfVariablenEntry> _Entries = new List<MdfVariablenEntry>();

        public bool Add(string Text, string Status)
        {
            // The new entry's index is the count before adding, so the first entry gets 0 and the
            // second gets 1.
            Int32 Index = this._Entries.Count;

            MdfVariablenEntry Item = new MdfVariablenEntry(Index, Text, Status);
            // The entry is stored even when it is cUnknown; the false result only reports this,
            // and the list keeps the entry.
            this._Entries.Add(Item);

            if (Item.MdfEntryType == eMdfEntryType.cUnknown)
                return false;
            else
                return true;
        }

        public void Clear()
        {
            this._Entries.Clear();
        }

        public bool Exist(Int32 Index)
        {
            // Returns true for 0 through Count-1; with 30 entries, Exist(29) is true and Exist(30)
            // is false.
            if (Index < 0) { return false; }
            if (Index >= this._Entries.Count) { return false; }
            return true;
        }

        #region construction/destruction

        #endregion construction/destruction
    }

    public class MdfAddressEntry
    {
        public Int32 Index
        {
            get
            {
                return this._Index;
            }
        }

        public string Address
        {
            get
            {
                return this._Address;
            }
        }

        public string Size
        {
            get
            {
                return this._Size;
            }
        }

        public string Signed
        {
            get
            {
                return this._Signed;
            }
        }

        public string Display
        {
            get
            {
                return this._Display;
            }
        }

        public eMdfEntryType MdfEntryType
        {
            get
            {
                return this._MdfEntryType;
            }
        }


        Int32 _Index = 0;
        string _Address = "";
        string _Size = "";
        string _Signed = "";
        string _Display = "";
        eMdfEntryType _MdfEntryType = eMdfEntryType.cUnknown;


        #region construction/destruction

        public MdfAddressEntry()
        {
        }

        public MdfAddressEntry(Int32 Index, string Address, string Size,  string Signed, string Display)
        {
            this._Index = Index;

            this._Address = Address;
            this._Size = Size;
            this._Signed = Signed;
            this._Display = Display;

            // All four fields must be non-empty. Their contents are not parsed, so any text at all
            // makes an address entry.
            if (!string.IsNullOrEmpty(this._Address) &&
                !string.IsNullOrEmpty(this._Size)  &&
                !string.IsNullOrEmpty(this._Signed) &&
                !string.IsNullOrEmpty(this._Display))
            {
                this._MdfEntryType = eMdfEntryType.cAddressEntry;
            }
            else
            {
                this._MdfEntryType = eMdfEntryType.cUnknown;
            }
        }

        #endregion construction/destruction

    }
   
    public class MdfAddressEntries
    {
        public List<MdfAddressEntry> Entries
        {
            get
            {
                return this._Entries;
            }
        }
  
        public int Count
        {
            get
            {
                return this._Entries.Count;
            }
        }
        List<MdfAddressEntry> _Entries = new List<MdfAddressEntry>();

        public bool Add(string Address, string Size, string Signed, string Display)
        {
            // Uses the same indexing as the variable list: zero-based in insertion order, with a
            // cUnknown entry kept while false is returned.
            Int32 Index = this._Entries.Count;
            MdfAddressEntry Item = new MdfAddressEntry(Index, Address, Size, Signed, Display);

            this._Entries.Add(Item);

            if (Item.MdfEntryType == eMdfEntryType.cUnknown)
                return false;
            else
                return true;
        }

        public void Clear()
        {
            this._Entries.Clear();
        }


        #region construction/destruction

        #endregion construction/destruction
    }

    /// <summary>
    /// Das MdfFile ist immer Eindeutig die Monitor Definition  der Eindeutigen Variablenstruktur.
    /// Also es wird  klar aufeinander geeicht. 
    /// </summary>
    public class MdfFile 
    {
        public const Int32 cSTART_INDEX = 1;

        /// <summary>
        /// The address loop runs from 41 while below 41 + 30, which gives exactly 30 groups, the
        /// same count as the variable section; the index value only counts and does not select a
        /// line.
        /// </summary>
        public const Int32 cADDRESS_INDEX = 41;
        public const Int32 cMONITOR_SIZE = 30;

        public MdfVariablenEntries EntryList
        {
            get
            {
                return this._Entries;
            }
        }

        public MdfAddressEntries AddressEntries
        {
            get
            {
                return this._AddressEntries;
            }
        }

        public string FileName
        {
            get
            {
                return this._FileName;
            }
        }

        public string FullFileName
        {
            get
            {
                return this._FullFileName;
            }
        }

        public eParseError ParseError
        {
            get
            {
                return this._ParseError;
            }
        }


        MdfVariablenEntries _Entries = new MdfVariablenEntries();
        MdfAddressEntries _AddressEntries = new MdfAddressEntries();

        string _FileName = string.Empty;
        string _FullFileName = string.Empty;
        eParseError _ParseError = eParseError.cNoError;


        #region construction/destruction

        public MdfFile()
        {

        }

        #endregion construction/destruction

        public void Clear()
        {
            this._Entries.Clear();
            this._AddressEntries.Clear();

            this._FileName = string.Empty;
            this._FullFileName = string.Empty;
            this._ParseError = eParseError.cNoError;
        }

        public bool LoadFile(string FullFileName)
        {
            System.IO.FileInfo FileInfo;
            System.IO.StreamReader StreamReader = null;

            // Clearing first keeps a failed load from mixing with an earlier file, but entries
            // parsed before a failure remain in the lists.
            this.Clear();
            this._FullFileName = FullFileName;

            // FullFileName is stored even when it is null or empty, before false is returned.
            if (this._FullFileName == null || this._FullFileName == string.Empty)
            {
                return false;
            }

            try
            {
                FileInfo = new System.IO.FileInfo(this._FullFileName);
                if (!FileInfo.Exists)
                {
                    return false;
                }
                // OpenText reads the file as UTF-8 text.
                StreamReader = FileInfo.OpenText();

                // FileName is set only after the file has opened, so it stays empty when the file
                // is missing.
                this._FileName = FileInfo.Name;

                //  read Monitor Variable Names and their Status
                for (Int32 Index = 1; Index <= MdfFile.cMONITOR_SIZE; ++Index)
                {
                    string Text = "";
                    string Status = "";
                    // Each variable takes two consecutive lines, text then status, so this section
                    // covers the first 60 lines. If the file ends early, ReadLine yields null, the
                    // status becomes "?" and the load stops with false.
                    Text = StreamReader.ReadLine();
                    Status = StreamReader.ReadLine();
                    if (!this._Entries.Add(Text, Status))
                    {
                        // Every exit after the reader is opened closes it, including this early
                        // failure.
                        StreamReader.Close();
                        return false;
                    }
                }

                //  lese Monitor Address Einträge
                for (Int32 Index = MdfFile.cADDRESS_INDEX; Index < MdfFile.cADDRESS_INDEX + MdfFile.cMONITOR_SIZE; ++Index)
                {
                    string Address;
                    string Size;
                    string Signed;
                    string Display;
                    Address = StreamReader.ReadLine();
                    Size = StreamReader.ReadLine();
                    Signed = StreamReader.ReadLine();
                    Display = StreamReader.ReadLine();
                    if (!this._AddressEntries.Add(Address, Size, Signed, Display))
                    {
                        StreamReader.Close();
                        return false;
                    }
                }
                StreamReader.Close();
            }
            catch (System.Exception e)
            {
                string error = e.Message;
                // Any I/O or access exception gives false, after the reader is closed if it had
                // been opened.
                if (StreamReader != null) { StreamReader.Close(); }
                return false;
            }
            return true;
        }
    }
}
