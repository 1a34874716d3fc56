/*
 * Keeps the files of one customer in a dictionary keyed by file name, filled from a FileList
 * element and written back as one. It compares itself with another list entry by entry and marks
 * entries that are missing there or unequal by OsSpecialDataFile.Equals. It can also drop entries
 * whose files have vanished, using different rules for source and target lists. The directory and
 * XML helper come from the parent customer on Load.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

namespace melleria.Update
{
    public class OsSpecialDataFileList
    {
        public OsSpecialDataCustomer Parent { get { return _Parent; } }
        public DirectoryInfo DirectoryInfo { get { return _DirectoryInfo; } }
        public bool IsDifferent { get { return _IsDifferent; } }
         public void ResetDifference() { _IsDifferent = false; _NumberOfDifferent = 0; foreach (OsSpecialDataFile item in _Entries.Values) { item.ResetDifference(); } }

        /// <summary>
        /// The count becomes the number of entries, so an empty list gets a count of 0 while its
        /// flag is still set.
        /// </summary>
        public void SetAllToDifferent() { _IsDifferent = true; foreach (OsSpecialDataFile item in _Entries.Values) { item.IsDifferent = true; } _NumberOfDifferent = _Entries.Count; }
        public int NumberOfDifferent { get { return _NumberOfDifferent; } }

        public Dictionary<string, OsSpecialDataFile> Entries { get { return _Entries; } }

        public XmlHelperClass XmlHelper { get { return _xmlHelper; } }
        public void SetXmlHelper(ref XmlHelperClass HelperClass) { _xmlHelper = HelperClass; }

        private OsSpecialDataCustomer _Parent = null;
        private DirectoryInfo _DirectoryInfo = null;
        private bool _IsDifferent = false;
        private int _NumberOfDifferent = 0;
        private Dictionary<string, OsSpecialDataFile> _Entries = new Dictionary<string, OsSpecialDataFile>();
        private XmlHelperClass _xmlHelper = null;


        public OsSpecialDataFileList(){ }

        public void  Clear()
        {
            _IsDifferent = false;
            _NumberOfDifferent = 0;
            _Entries.Clear();
        }

        public bool Exist(string Name)
        {
            if (string.IsNullOrEmpty(Name)) { return false; }
            return (_Entries.ContainsKey(Name));
        }

        /// <summary>
        /// Any type other than IsTarget, IsUnknown included, gets the source rule.
        /// </summary>
        public bool CheckingData(eVerwendungsType VerwendungsType)
        {
            if (VerwendungsType == eVerwendungsType.IsTarget) { return TargetDataCheck(); }
           
            return SourceDataCheck();
        }

        /// <summary>
        /// Removes entries whose FileInfo is null or whose file no longer exists, and returns true
        /// if any entry was removed. Keys are copied to an array first because removing from a
        /// Dictionary while enumerating it throws.
        /// </summary>
        private bool SourceDataCheck()
        {
            bool NeedRefresh = false;

            if (_Entries.Count == 0) { return false; }
            string[] keylist = _Entries.Keys.ToArray<string>();
            for (int cnt = 0; cnt < keylist.Length; cnt++)
            {
                string key = keylist[cnt];
                OsSpecialDataFile item = _Entries[key];
                if (item.FileInfo == null) { _Entries.Remove(key); NeedRefresh = true; }
                else if (!item.FileInfo.Exists) { _Entries.Remove(key); NeedRefresh = true; }
            }

            return NeedRefresh;
        }

        /// <summary>
        /// Keeps an entry only if a file named by its TargetName exists in the folder of its
        /// FileInfo, and returns true when something was removed.
        /// </summary>
        private bool TargetDataCheck()
        {
            bool NeedRefresh = false;

            if (_Entries.Count == 0) { return false; }
            string[] keylist = _Entries.Keys.ToArray<string>();
            for (int cnt = 0; cnt < keylist.Length; cnt++)
            {
                string key = keylist[cnt];
                OsSpecialDataFile item = _Entries[key];
                // The target check looks for the target name next to the entry's file; an entry
                // without FileInfo is dropped, as in the source check.
                if (item.FileInfo == null) { _Entries.Remove(key); NeedRefresh = true; continue; }
                string testname = System.IO.Path.Combine(item.FileInfo.DirectoryName, item.TargetName);
                FileInfo test = new FileInfo(testname);
                if (!test.Exists) { _Entries.Remove(key); NeedRefresh = true; }
            }

            return NeedRefresh;
        }

        /// <summary>
        /// Each child node is offered to OsSpecialDataFile.Load; nodes it rejects are skipped, and
        /// when names repeat the first entry stays. Returns true even when no entry was loaded.
        /// </summary>
        public bool Load(XmlNode Root, OsSpecialDataCustomer Parent, ref XmlHelperClass xmlHelper)
        {
            if (Root == null) { return false; }
            if (Parent == null) { return false; }
            if(xmlHelper == null) { return  false; }

            _Parent = Parent;
            _xmlHelper = xmlHelper;

            _DirectoryInfo = _Parent.DirectoryInfo;

            foreach (XmlNode node in Root.ChildNodes )
            {
                OsSpecialDataFile newFile = new OsSpecialDataFile();
                if (newFile.Load(node, this, ref xmlHelper))
                {
                    if (!_Entries.ContainsKey(newFile.Name)) { _Entries.Add(newFile.Name, newFile); }
                }
            }

            return true;
        }

        virtual public XmlNode GetXml()
        {
            XmlNode Root = _xmlHelper.ErzeugeXmlNode("FileList");
            if (Root == null) { return null; }

            foreach (OsSpecialDataFile item in _Entries.Values)
            {
                XmlNode test = item.GetXml();
                if (test != null) { Root.AppendChild(test); }
            }

            return Root;
        }

        /// <summary>
        /// The count restarts at zero, but the flags on the list and its entries are only ever set,
        /// never cleared, so results from an earlier call stay unless ResetDifference runs first.
        /// Example: own entries A and B against a source holding only an equal A gives a count of 1
        /// and IsDifferent true. A null source leaves everything as it was.
        /// </summary>
        public void  CheckDifference(OsSpecialDataFileList Source)
        {
            if (Source == null) { return; }

            _NumberOfDifferent = 0;
            foreach (OsSpecialDataFile thisentry in _Entries.Values)
            {
                string thisentryname = thisentry.Name;
                if (!Source.Exist(thisentryname))
                {
                    _NumberOfDifferent++;
                    thisentry.IsDifferent = true;
                    _IsDifferent = true;
                }
                else
                {
                    OsSpecialDataFile sourceentry = Source.Entries[thisentryname];
                    if (!sourceentry.Equals(thisentry))
                    {
                        _NumberOfDifferent++;
                        thisentry.IsDifferent = true;
                        _IsDifferent = true;
                    }
                }
            }
        }

        /// <summary>
        /// Returns a snapshot, so callers may change the dictionary while walking the array.
        /// </summary>
        public string[] GetKeyList()
        {
            string[] keylist = _Entries.Keys.ToArray<string>();

            return keylist;
        }

    }
}
