/*
 * Mirrors FileListData for the remote side: a named list of FileEntryDataWeb objects keyed by file
 * name, with a list release date, a root URL and a download directory that it passes on to each
 * entry. Entries come only from XML. A child is kept when it parses, has a plain file name and is
 * not a duplicate, and it receives the list's root URL and download directory before it is stored.
 * Later changes through SetRootUrl or DownloadDir are pushed to every stored entry, so the list
 * and its entries stay in step.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml;

namespace melleria.Update
{
    public class FileListDataWeb
    {
        private string _Name = "";
        private object _Parent = null;
        private object _Tag = null;
        private Uri _RootUrl = null;
        private TimeStamp _DateOfRelease = null;
        private DirectoryInfo _DownloadDir = null;
        private Dictionary<string, FileEntryDataWeb> _Files = new Dictionary<string, FileEntryDataWeb>();
        private XmlHelper _XmlHelper = new XmlHelper();



        public string Name { get { return _Name; } }
        public object Parent { get { return _Parent; } set { _Parent = value; } }
        public object Tag { get { return _Tag; } set { _Tag = value; } }
        public Dictionary<string, FileEntryDataWeb> Files { get { return _Files; } }
        public bool IsEmpty { get { return (_Files.Count == 0); } }
        public bool Exist(string FileName) { return _Files.ContainsKey(FileName); }
        public Uri RootUrl { get { return _RootUrl; } }
        /// <summary>
        /// The same Uri object is handed to every entry, and null is passed on as well.
        /// </summary>
        public void SetRootUrl(Uri Root)
        {
            _RootUrl = Root;
            foreach (FileEntryDataWeb Entry in _Files.Values) { Entry.RootUrl = _RootUrl; }
        }
        public TimeStamp DateOfRelease { get { return _DateOfRelease; } }
        public bool IsDateCorrect { get { if (_DateOfRelease == null) return false; return _DateOfRelease.IsCorrectInitialized; } }
        public string Date { get { return _DateOfRelease.Value; } set { if (string.IsNullOrEmpty(value)) return; _DateOfRelease = new TimeStamp(value); } }
        public void SetDateOfRelease(TimeStamp NewDateOfRelease) { if (NewDateOfRelease == null) return; _DateOfRelease = NewDateOfRelease; }
        /// <summary>
        /// Setting this reassigns every stored entry's directory, null included.
        /// </summary>
        public DirectoryInfo DownloadDir { get { return _DownloadDir; } set { _DownloadDir = value; foreach (FileEntryDataWeb Entry in _Files.Values) { Entry.DownloadDir = _DownloadDir; } } }







        #region constructor
        public FileListDataWeb() { }
        /// <summary>
        /// Gives today's date but no URL or directory. The class has no Add, so the list fills only
        /// through ReadXml.
        /// </summary>
        public FileListDataWeb(string Name, object Parent)
        {
            _Name = Name;
            _Parent = Parent;
            _DateOfRelease = new TimeStamp();
        }
        /// <summary>
        /// URL and directory are stored before ReadXml so that each parsed entry receives them. The
        /// root is copied into a new Uri built from its absolute form.
        /// </summary>
        public FileListDataWeb(string Name, object Parent, XmlNode Source, DirectoryInfo DownloadDir, Uri RootUrl)
        {
            _Name = Name;
            _Parent = Parent;
            _DownloadDir = DownloadDir;
            if (RootUrl != null) { _RootUrl = new Uri(RootUrl.AbsoluteUri); }
            ReadXml(Source);
        }
        #endregion





        #region Xml methods
        private bool _IsXmlReadingCorrect = false;
        public bool IsXmlReadingCorrect { get { return _IsXmlReadingCorrect; } }


        /// <summary>
        /// As in FileListData, the date falls back to year 1, and a missing, misnamed or undated
        /// node stops before any child is read. Existing entries are kept and only new names are
        /// added.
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
            if (_DateOfRelease.IsCorrectInitialized == false) return false;
            foreach (XmlNode FileNode in PNode.ChildNodes)
            {
                FileEntryDataWeb FileEntry = new FileEntryDataWeb(this, FileNode);
                // IsPlainFileName rejects empty names, "." and "..", and any name holding a
                // character from Path.GetInvalidFileNameChars, which on Windows includes both
                // slashes. For example "sub\a.dll" is dropped and "a.dll" is kept.
                if (FileEntry.IsXmlReadingCorrect == true && IsPlainFileName(FileEntry.FileName))
                {
                    if (_Files.ContainsKey(FileEntry.FileName) == false)
                    {
                        // This is done before the entry is stored, so every stored entry carries
                        // the list's current URL and directory, either of which may be null.
                        FileEntry.SetUrlAndDir(_RootUrl, _DownloadDir);
                        _Files.Add(FileEntry.FileName, FileEntry);
                    }
                }
            }
            return true;
        }
        private static bool IsPlainFileName(string FileName)
        {
            if (string.IsNullOrEmpty(FileName)) return false;
            if (FileName.Equals(".") || FileName.Equals("..")) return false;
            return FileName.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
        }
        /// <summary>
        /// Needs a non-empty name and a non-null date; children are written in dictionary
        /// enumeration order.
        /// </summary>
        public XmlNode WriteXml(XmlDocument XmlDoc)
        {
            if (XmlDoc == null) return null;
            if (string.IsNullOrEmpty(_Name)) return null;
            XmlNode ListNode = _XmlHelper.MakeNode(XmlDoc, _Name);
            ListNode.Attributes.Append(_XmlHelper.MakeAttribute(XmlDoc, "DateOfRelease", _DateOfRelease.Value));
            foreach (FileEntryDataWeb File in _Files.Values)
            {
                ListNode.AppendChild(File.WriteXml(XmlDoc));
            }
            return ListNode;
        }
        #endregion







        #region compare
        private eAgeComparison _AgeComparison = eAgeComparison.Undefined;
        /// <summary>
        /// This is typed FileListData, not FileListDataWeb, because the remote list is compared
        /// against a local list.
        /// </summary>
        private FileListData _Other = null;


        /// <summary>
        /// This must only be used after
        /// int CompareTo(FileListData other) 
        /// has been called.
        /// </summary>
        public eAgeComparison AgeState { get { return _AgeComparison; } }
        /// <summary>
        /// This must only be used after
        /// int CompareTo(FileListData other) 
        /// has been called.
        /// </summary>
        public FileListData Other { get { return _Other; } }



        /// <summary>
        /// Uses the same rules as FileListData.CompareTo: a null or differently named local list
        /// counts as younger, otherwise the later list date decides. The enum value is returned as
        /// an int.
        /// </summary>
        public int CompareTo(FileListData other)
        {
            _Other = other;
            if (other == null) { _AgeComparison = eAgeComparison.IsYounger; }
            else if(_Name.Equals(other.Name) == false) { _AgeComparison = eAgeComparison.IsYounger; }
            else if (_DateOfRelease.DateTime > other.DateOfRelease.DateTime) { _AgeComparison = eAgeComparison.IsYounger; }
            else if (_DateOfRelease.DateTime < other.DateOfRelease.DateTime) { _AgeComparison = eAgeComparison.IsOlder; }
            else { _AgeComparison = eAgeComparison.SameAge; }
            return (int)_AgeComparison;
        }
        #endregion
    }
}
