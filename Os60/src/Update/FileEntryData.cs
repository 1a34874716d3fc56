/*
 * Holds one file of an update list: its name, the directory it sits in and a release date kept as
 * a TimeStamp. It moves that record to and from a File XML element with DateOfRelease and Name
 * attributes. Owning lists build entries from XML nodes or FileInfo objects and keep them in a
 * dictionary keyed by file name. CompareTo against an entry from another list stores the other
 * entry and an age verdict in instance fields, so AgeState and Other reflect only the most recent
 * comparison.
 */
using System;
using System.Linq;
using System.Xml;
using System.IO;

namespace melleria.Update
{
    public class FileEntryData : IComparable<FileEntryData>
    {
        private TimeStamp _DateOfRelease = null;
        private string _FileName = "";
        private string _Path = "";
        private FileListData _Parent = null;


        private XmlHelper _XmlHelper = new XmlHelper();



        public TimeStamp DateOfRelease { get { return _DateOfRelease; } }
        /// <summary>
        /// The date stays null only when the FileInfo constructor gets a null file; otherwise this
        /// turns false when a string or XML date failed to parse and fell back to year 1.
        /// </summary>
        public bool IsDateCorrect { get { if (_DateOfRelease == null) return false; return _DateOfRelease.IsCorrectInitialized; } }
        /// <summary>
        /// Null or empty strings are ignored and the previous date stays; any other string replaces
        /// the date even if it fails to parse, and IsDateCorrect then reports that.
        /// </summary>
        public string Date { get { return _DateOfRelease.Value; } set { if (string.IsNullOrEmpty(value)) return; _DateOfRelease = new TimeStamp(value); } }
        public void SetDateOfRelease(TimeStamp NewDateOfRelease) { if (NewDateOfRelease == null) return; _DateOfRelease = NewDateOfRelease; }
        public string Name { get { return _FileName; } }
        public string FileName { get { return _FileName; } }
        public FileListData Parent { get { return _Parent; } set { _Parent = value; } }
        public string Path { get { return _Path; } set { _Path = value; } }
        /// <summary>
        /// The backslash is added even when Path is empty, so an entry with no path yields the bare
        /// name with a leading backslash.
        /// </summary>
        public string FullPath { get { return (_Path + "\\" + _FileName); } }
        object _Tag = null;
        public object Tag { get { return _Tag; } set { _Tag = value; } }




        #region Constructors
        public FileEntryData()
        {
            _DateOfRelease = new TimeStamp();
        }
        public FileEntryData(string Name)
        {
            _FileName = Name;
            _DateOfRelease = new TimeStamp();
        }
        /// <summary>
        /// ReadXml sets a name and a date whether or not the node is valid, so test
        /// IsXmlReadingCorrect afterwards.
        /// </summary>
        public FileEntryData(FileListData Parent, XmlNode Data)
        {
            _Parent = Parent;
            ReadXml(Data);
        }
        /// <summary>
        /// The date becomes today, not the file's own timestamp; the Path stays empty unless the
        /// caller sets it.
        /// </summary>
        public FileEntryData(FileListData Parent, FileInfo NewFile)
        {
            _Parent = Parent;
            if (NewFile != null)
            {
                _FileName = NewFile.Name;
                _DateOfRelease = new TimeStamp();
            }
        }
        /// <summary>
        /// The date is rebuilt from its string Value, so the copy gets its own TimeStamp instead of
        /// sharing Source's. Source and its date must be non-null. Tag and the comparison state are
        /// not copied.
        /// </summary>
        public FileEntryData(FileEntryData Source)
        {
            _Parent = Source.Parent;
            _DateOfRelease = new TimeStamp(Source.DateOfRelease.Value);
            _FileName = Source.FileName;
            _Path = Source.Path;
        }
        /// <summary>
        /// Date must be non-null; like the copy constructor, it takes a fresh TimeStamp built from
        /// Date's string value.
        /// </summary>
        public FileEntryData(FileListData Parent, TimeStamp Date, string FileName, string Path)
        {
            _Parent = Parent;
            _DateOfRelease = new TimeStamp(Date.Value);
            _FileName = FileName;
            _Path = Path;
        }
        #endregion







        #region Xml methods
        private bool _IsXmlReadingCorrect = false;
        public bool IsXmlReadingCorrect { get { return _IsXmlReadingCorrect; } }


        /// <summary>
        /// Placeholders are written first, so an early false return still leaves a non-null name
        /// and a date of year 1. The date is read before Name is checked, so a node with a date but
        /// a missing or empty Name keeps that date yet reports failure. The parsed date's own
        /// validity is not part of the result; use IsDateCorrect for it.
        /// </summary>
        public bool ReadXml(XmlNode PNode)
        {
            _IsXmlReadingCorrect = false;
            _FileName = "xxxxxxxx.xxx";
            _DateOfRelease = new TimeStamp(1, 1, 1);
            if (PNode == null) return false;
            // The element name must match exactly, case included.
            if (!PNode.Name.Equals("File")) return false;
            XmlAttribute DateAttribute = _XmlHelper.GetAttribute(PNode, "DateOfRelease");
            if (DateAttribute == null) return false;
            _DateOfRelease = new TimeStamp(DateAttribute.Value);
            DateAttribute = _XmlHelper.GetAttribute(PNode, "Name");
            if (DateAttribute == null) return false;
            if (string.IsNullOrEmpty(DateAttribute.Value)) return false;
            _FileName = DateAttribute.Value;
            _IsXmlReadingCorrect = true;
            return true;
        }

        /// <summary>
        /// The date must be non-null because its yyyyMMdd string is written. The node is returned
        /// for the caller to attach; FileListData.WriteXml appends it under the list element.
        /// </summary>
        public XmlNode WriteXml(XmlDocument XmlDoc)
        {
            if (XmlDoc == null) return null;
            XmlNode FileNode = _XmlHelper.MakeNode(XmlDoc, "File");
            FileNode.Attributes.Append(_XmlHelper.MakeAttribute(XmlDoc, "DateOfRelease", _DateOfRelease.Value));
            FileNode.Attributes.Append(_XmlHelper.MakeAttribute(XmlDoc, "Name", _FileName));
            return FileNode;
        }
        #endregion





        #region compare
        private eAgeComparison _AgeComparison = eAgeComparison.Undefined;
        private FileEntryData _Other = null;
        /// <summary>
        /// This must only be used after
        /// int CompareTo(FileEntryData other) 
        /// has been called.
        /// </summary>
        public eAgeComparison AgeState { get { return _AgeComparison; } }
        /// <summary>
        /// This must only be used after
        /// int CompareTo(FileEntryData other) 
        /// has been called.
        /// </summary>
        public FileEntryData Other { get { return _Other; } }


        /// <summary>
        /// Compares according to date and time. Younger result. If same, it is 
        /// assumned that the file contents are identiqual for the target update.
        /// Files ins the same directory cannot have different contents but the same 
        /// name. If the data and time are greater in this, this is younger
        /// </summary>
        public int CompareTo(FileEntryData other)
        {
            // Set before any branch, so Other is updated even for a null argument.
            _Other = other;
            // A missing counterpart or a different name both count as younger. Names compare
            // case-sensitively here, unlike FileListData.Compare. Only the DateTime is compared,
            // so with day-precision stamps an entry dated one day later than the other becomes
            // IsYounger, and the same day gives SameAge.
            if (other == null) { _AgeComparison = eAgeComparison.IsYounger; }
            else if(_FileName.Equals(other.FileName) == false) { _AgeComparison = eAgeComparison.IsYounger; }
            else if (_DateOfRelease.DateTime > other.DateOfRelease.DateTime) { _AgeComparison = eAgeComparison.IsYounger; }
            else if (_DateOfRelease.DateTime < other.DateOfRelease.DateTime) { _AgeComparison = eAgeComparison.IsOlder; }
            else { _AgeComparison = eAgeComparison.SameAge; }
            // The result is the enum's numeric value, not a sign-based ordering; read AgeState for
            // the verdict.
            return (int)_AgeComparison;
        }
        #endregion
    }
}
