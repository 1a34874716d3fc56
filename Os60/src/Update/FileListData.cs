/*
 * Keeps a named list of FileEntryData objects in a dictionary keyed by file name, together with a
 * release date for the whole list. It reads and writes the list as an XML element named after the
 * list, whose children are File elements. Entries come either from existing files on disk or from
 * XML; a name already present is skipped, so the first occurrence wins. The class also offers name
 * and time-stamp comparers and an age comparison against another list, which leaves its verdict in
 * AgeState and Other as FileEntryData does.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

namespace melleria.Update
{
    public class FileListData : IComparer<string>, IComparer, IComparable<FileListData>
    {
        private string _Name = "";
        private TimeStamp _DateOfRelease = null;
        private object _Parent = null;
        /// <summary>
        /// Keys are the entries' file names under the dictionary's default case-sensitive comparer,
        /// so names that differ only by case can coexist.
        /// </summary>
        private Dictionary<string, FileEntryData> _Files = new Dictionary<string, FileEntryData>();
        private XmlHelper _XmlHelper = new XmlHelper();


        public string Name { get { return _Name; } }
        public TimeStamp DateOfRelease { get { return _DateOfRelease; } }
        public bool IsDateCorrect { get { if (_DateOfRelease == null) return false; return _DateOfRelease.IsCorrectInitialized; } }
        public string Date { get { return _DateOfRelease.Value; } set { if (string.IsNullOrEmpty(value)) return; _DateOfRelease = new TimeStamp(value); } }
        public void SetDateOfRelease(TimeStamp NewDateOfRelease) { if (NewDateOfRelease == null) return; _DateOfRelease = NewDateOfRelease; }
        public object Parent { get { return _Parent; } set { _Parent = value; } }
        public Dictionary<string, FileEntryData> Files { get { return _Files; } }
        public bool IsEmpty { get { return (_Files.Count == 0); } }
        public bool Exist(string FileName) { return _Files.ContainsKey(FileName); }
        /// <summary>
        /// Returns null for a null file, a file that does not exist on disk or a name already
        /// listed, so a null result does not tell which case occurred. The new entry has today's
        /// date, this list as Parent and an empty Path.
        /// </summary>
        public FileEntryData Add(FileInfo NewFile)
        {
            if (NewFile == null) return null;
            if (NewFile.Exists == false) return null;
            if (Exist(NewFile.Name)) return null;
            FileEntryData Entry = new FileEntryData(this, NewFile);
            _Files.Add(Entry.Name, Entry);
            return Entry;
        }
        /// <summary>
        /// Works like the overload above but also stores Path on the entry. The duplicate test uses
        /// only the name, so the same name from another directory is rejected.
        /// </summary>
        public FileEntryData Add(FileInfo NewFile, string Path)
        {
            if (NewFile == null) return null;
            if (NewFile.Exists == false) return null;
            if (Exist(NewFile.Name)) return null;
            FileEntryData Entry = new FileEntryData(this, NewFile);
            Entry.Path = Path;
            _Files.Add(Entry.Name, Entry);
            return Entry;
        }
        /// <summary>
        /// Unknown names are ignored.
        /// </summary>
        public void Remove(string Name) { if (_Files.ContainsKey(Name)) _Files.Remove(Name); }
        public void Remove(FileEntryData Entry)
        {
            if (Entry == null) return;
            if (_Files.ContainsKey(Entry.Name)) _Files.Remove(Entry.Name);
        }


        /// <summary>
        /// Name has no setter, so on an instance built this way it stays empty: ReadXml returns
        /// false and WriteXml returns null.
        /// </summary>
        public FileListData() { }
        public FileListData(string Name, object Parent)
        {
            _Name = Name;
            _Parent = Parent;
            _DateOfRelease = new TimeStamp();
        }
        /// <summary>
        /// Name is set before ReadXml because the node's element name must equal it.
        /// </summary>
        public FileListData(string Name, object Parent, XmlNode Source)
        {
            _Name = Name;
            _Parent = Parent;
            ReadXml(Source);
        }



        #region Xml methods
        /// <summary>
        /// Entries already in the list are kept, and a child is added only when its name is not yet
        /// present, so a second call merges rather than replaces. When the node is missing,
        /// misnamed or has no usable date, the date is left at year 1 and no children are read.
        /// Children that are not valid File elements are dropped without failing the whole list.
        /// </summary>
        public bool ReadXml(XmlNode PNode)
        {
            _DateOfRelease = new TimeStamp(1, 1, 1);
            if (PNode == null) return false;
            if (string.IsNullOrEmpty(_Name)) return false;
            if (!PNode.Name.Equals(_Name)) return false;
            XmlAttribute DateAttribute = _XmlHelper.GetAttribute(PNode, "DateOfRelease");
            if (DateAttribute == null) return false;
            _DateOfRelease = new TimeStamp(DateAttribute.Value);
            // Unlike a single entry, the list needs a parseable date: a value that is not eight
            // characters or not a real day stops reading here and returns false.
            if (_DateOfRelease.IsCorrectInitialized == false) return false;
            foreach(XmlNode FileNode in PNode.ChildNodes)
            {
                FileEntryData FileEntry = new FileEntryData(this, FileNode);
                if (FileEntry.IsXmlReadingCorrect == true)
                {
                    if (_Files.ContainsKey(FileEntry.FileName) == false) _Files.Add(FileEntry.FileName, FileEntry);
                }
            }
            return true;
        }
        /// <summary>
        /// Needs a non-empty name and a non-null date. Children are written in the dictionary's
        /// enumeration order.
        /// </summary>
        public XmlNode WriteXml(XmlDocument XmlDoc)
        {
            if (XmlDoc == null) return null;
            if (string.IsNullOrEmpty(_Name)) return null;
            XmlNode ListNode = _XmlHelper.MakeNode(XmlDoc, _Name);
            ListNode.Attributes.Append(_XmlHelper.MakeAttribute(XmlDoc, "DateOfRelease", _DateOfRelease.Value));
            foreach (FileEntryData File in _Files.Values)
            {
                ListNode.AppendChild(File.WriteXml(XmlDoc));
            }
            return ListNode;
        }
        #endregion







        #region Compare
        /// <summary>
        /// compares two names (case insensitive) or two time stamps
        /// </summary>
        /// <returns>0 if both are null; -1 if only the first is null;
        /// 1 if only the second is null or the types differ</returns>
        public int Compare(object First, object Second)
        {
            // Mixed types give 1 whichever side is the string or the TimeStamp.
            if ((First == null) && (Second == null)) return 0;
            if (First == null) return -1;
            if (Second == null) return 1;
            if (First is string)
            {
                if (Second is string) return Compare((string)First, (string)Second);
                return 1;
            }
            if (First is TimeStamp)
            {
                if (Second is TimeStamp) return CompareTime((TimeStamp)First, (TimeStamp)Second);
                return 1;
            }
            // A first object that is neither a string nor a TimeStamp counts as equal to anything
            // non-null.
            return 0;
        }
        public int Compare(string FirstName, string SecondName)
        {
            // Both names are upper-cased with the current culture, so "readme.txt" and
            // "README.TXT" give 0. Both must be non-null.
            return FirstName.ToUpper().CompareTo(SecondName.ToUpper());
        }
        public int CompareTime(TimeStamp FirstTime, TimeStamp SecondTime)
        {
            if ((FirstTime == null) && (SecondTime == null)) return 0;
            if (FirstTime == null) return -1;
            // With a non-null first stamp and a null second, TimeStamp.CompareTo returns 1.
            return FirstTime.CompareTo(SecondTime);
        }
        #endregion



        #region compare
        private eAgeComparison _AgeComparison = eAgeComparison.Undefined;
        private FileListData _Other = null;


        public eAgeComparison AgeState { get { return _AgeComparison; } }
        public FileListData Other { get { return _Other; } }


        /// <summary>
        /// Compares according to date and time. Younger result. If same, it is 
        /// assumned that the file contents are identical for the target update.
        /// Files ins the same directory cannot have different contents but the same 
        /// name. If the data and time are greater in this, this is younger
        /// </summary>
        public int CompareTo(FileListData other)
        {
            // Works like FileEntryData.CompareTo but on the list name and list date. When the
            // names match, both dates must be non-null.
            _Other = other;
            if (other == null) { _AgeComparison = eAgeComparison.IsYounger; }
            else if (_Name.Equals(other.Name) == false) { _AgeComparison = eAgeComparison.IsYounger; }
            else if (_DateOfRelease.DateTime > other.DateOfRelease.DateTime) { _AgeComparison = eAgeComparison.IsYounger; }
            else if (_DateOfRelease.DateTime < other.DateOfRelease.DateTime) { _AgeComparison = eAgeComparison.IsOlder; }
            else { _AgeComparison = eAgeComparison.SameAge; }
            return (int)_AgeComparison;
        }
        #endregion
    }
}
