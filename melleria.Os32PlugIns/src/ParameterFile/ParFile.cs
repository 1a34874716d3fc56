using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace melleria.Os32PlugIns.ParameterFile
{
    /// <summary>
    /// The kind of a line of a .par file.
    /// </summary>
    public enum eParEntryType
    {
        cMenuCommentEntry,
        cBlankLineEntry,
        cParameterEntry
    }

    /// <summary>
    /// The head line of a .par file: the unit type (code 98), its firmware (code 99) and a
    /// comment.
    /// </summary>
    public class ParFileHeadLine
    {
        public string Standard_Program = string.Empty;
        public string Program = string.Empty;
        public string Kommentar = string.Empty;
    }

    /// <summary>
    /// A line of a .par file after the head line. A text line carries its text in Name; a
    /// parameter line its code, name and the unit's integers (Value 75 with Zeichen 1 is 7.5).
    /// </summary>
    public class ParFileEntry
    {
        public eParEntryType ParEntryType = eParEntryType.cBlankLineEntry;
        public string Name = string.Empty;
        public string Code = string.Empty;
        public int Value;
        public int Minimum;
        public int Maximum;
        public int Stellen;
        public int Zeichen;
    }

    /// <summary>
    /// Reads a .par parameter file, a text file of lines:
    ///   head line:  unit type;firmware;comment        e.g. ZP210-01;ZP21001A;Line 3
    ///   parameter:  code;name;value;minimum;maximum;digits (Stellen);decimal places (Zeichen)
    ///               the code is the line's first two characters, e.g. 01;Speed;75;0;100;0;1
    ///   blank line: ends a menu
    ///   any other:  a text: the first after a blank line or a parameter names a menu, those
    ///               right after it are the menu's comments (FileEntry.LoadPar groups them).
    /// </summary>
    public class ParFile
    {
        private const char cDelimiter = ';';
        private ParFileHeadLine mHeadLine = new ParFileHeadLine();
        private List<ParFileEntry> mEntries = new List<ParFileEntry>();

        public ParFileHeadLine HeadLine
        {
            get { return mHeadLine; }
        }

        public List<ParFileEntry> Entries
        {
            get { return mEntries; }
        }

        /// <summary>
        /// False when the file is missing, has no head line with unit type and firmware, or a
        /// parameter line without its six fields as integers.
        /// </summary>
        public bool LoadFile(string FullFilePath)
        {
            mHeadLine = new ParFileHeadLine();
            mEntries.Clear();
            if (!File.Exists(FullFilePath))
                return false;

            string[] Lines = File.ReadAllLines(FullFilePath);
            if (Lines.Length == 0)
                return false;
            string[] Head = Lines[0].Split(new char[] { cDelimiter }, 3);
            if (Head.Length < 2)
                return false;
            mHeadLine.Standard_Program = Head[0].Trim();
            mHeadLine.Program = Head[1].Trim();
            if (Head.Length > 2)
                mHeadLine.Kommentar = Head[2].Trim();

            for (int i = 1; i < Lines.Length; i++)
            {
                string Line = Lines[i].Trim();
                ParFileEntry Entry = new ParFileEntry();
                if (Line.Length == 0)
                {
                    Entry.ParEntryType = eParEntryType.cBlankLineEntry;
                }
                else if (Line.Length > 2 && Line[2] == cDelimiter)
                {
                    string[] Fields = Line.Substring(3).Split(cDelimiter);
                    if (Fields.Length != 6
                        || !int.TryParse(Fields[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out Entry.Value)
                        || !int.TryParse(Fields[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out Entry.Minimum)
                        || !int.TryParse(Fields[3], NumberStyles.Integer, CultureInfo.InvariantCulture, out Entry.Maximum)
                        || !int.TryParse(Fields[4], NumberStyles.Integer, CultureInfo.InvariantCulture, out Entry.Stellen)
                        || !int.TryParse(Fields[5], NumberStyles.Integer, CultureInfo.InvariantCulture, out Entry.Zeichen))
                        return false;
                    Entry.ParEntryType = eParEntryType.cParameterEntry;
                    Entry.Code = Line.Substring(0, 2);
                    Entry.Name = Fields[0].Trim();
                }
                else
                {
                    Entry.ParEntryType = eParEntryType.cMenuCommentEntry;
                    Entry.Name = Line;
                }
                mEntries.Add(Entry);
            }
            return true;
        }
    }
}
