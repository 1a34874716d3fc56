/*
 * Ties a local file list to its configuration file Os60FileList<Name>.xml in a root directory. On
 * construction it loads the list from that file. When the file is missing, or cannot be read in
 * the expected Os60/Data/<Name> layout, it starts an empty list dated today and writes it out.
 * Loaded entries get the root directory as their Path. CompareTo runs each local entry against the
 * same-named entry of another UpdateData and leaves the verdict on each entry.
 */
using System;
using System.IO;
using System.Xml;

namespace melleria.Update
{
    public class UpdateData : IComparable<UpdateData>
    {
        private string _Name = "";
        private string _ConfigFileName = "";
        private FileInfo _ConfigFileInfo = null;
        /// <summary>
        /// With Name "App" the configuration file name becomes "Os60FileListApp.xml".
        /// </summary>
        private const string _BaseFileName = "Os60FileList";
        private const string _BaseExtenstion = ".xml";
        private XmlHelper _XmlHelper = new XmlHelper();
        private object _Parent = null;
        private FileListData _FileList = null;
        /// <summary>
        /// One document is reused for reading and writing; WriteXml clears it before building new
        /// content.
        /// </summary>
        private XmlDocument _xmlDoc = new XmlDocument();



        public string Name { get { return _Name; } }
        public string ConfigFileName { get { return _ConfigFileName; } }
        public FileInfo ConfigFileInfo { get { return _ConfigFileInfo; } }
        public object Parent { get { return _Parent; } set { _Parent = value; } }
        public FileListData FileList { get { return _FileList; } }
        public int Count
        {
            get
            {
                if (_FileList == null) return 0;
                return _FileList.Files.Count;
            }
        }
        /// <summary>
        /// Removes the entry from memory only; the file changes only when WriteXml runs.
        /// </summary>
        public bool Remove(string Key) { if (_FileList == null) return false; return _FileList.Files.Remove(Key); }
        /// <summary>
        /// Returns null, not an empty array, when there are no entries.
        /// </summary>
        public FileEntryData[] GetFileListArray()
        {
            if (_FileList == null) return null;
            int NumberOfFiles = _FileList.Files.Count;
            if (NumberOfFiles == 0) return null;
            FileEntryData[] FileList = new FileEntryData[NumberOfFiles];
            _FileList.Files.Values.CopyTo(FileList, 0);
            return FileList;
        }




        public UpdateData(string Name, DirectoryInfo RootDir)
        {
            Init(Name, RootDir, null);
        }
        public UpdateData(string Name, DirectoryInfo RootDir, object Parent)
        {
            Init(Name, RootDir, Parent);
        }
        /// <summary>
        /// Without a root directory, nothing is read or written and the list exists only in memory.
        /// </summary>
        private void Init(string Name, DirectoryInfo RootDir, object Parent)
        {
            _Name = Name;
            _Parent = Parent;
            _ConfigFileName = _BaseFileName + _Name + _BaseExtenstion;
            if(RootDir != null)
            {
                _ConfigFileInfo = new FileInfo(RootDir + "\\" + _ConfigFileName);
                if(_ConfigFileInfo.Exists)
                {
                    if(ReadXml() == false)
                    {
                        _FileList = new FileListData(_Name, this);
                        // A file that exists but cannot be read as expected is overwritten with an
                        // empty list.
                        WriteXml();
                    }
                    else
                    {
                        foreach(FileEntryData Entry in _FileList.Files.Values)
                        {
                            // Paths are set only after a successful read; a newly created list has
                            // no entries to set.
                            Entry.Path = RootDir.FullName;
                        }
                    }
                }
                else
                {
                    _FileList = new FileListData(_Name, this);
                    WriteXml();
                }
            }
            else { _FileList = new FileListData(_Name, this); }
        }
        /// <summary>
        /// Any exception from loading, such as malformed XML, becomes a false return.
        /// </summary>
        public bool ReadXml()
        {
            if (_ConfigFileInfo == null) return false;
            if (_ConfigFileInfo.Exists == false) return false;
            try
            {
                _xmlDoc.Load(_ConfigFileInfo.FullName);
                XmlNode RootElement = _xmlDoc.DocumentElement;
                // The expected structure is Os60, then Data, then an element named like this list;
                // _XmlHelper.GetNode returning null for any level gives false.
                if (RootElement.Name.Equals("Os60") == false) return false;
                XmlNode DataRoot = _XmlHelper.GetNode(RootElement, "Data");
                if (DataRoot == null) return false;
                XmlNode ListNode = _XmlHelper.GetNode(DataRoot, _Name);
                if (ListNode == null) return false;
                _FileList = new FileListData(_Name, this, ListNode);
                return true;
            }
            catch (Exception exc)
            {
                string Message = exc.Message;
                return false;
            }
        }
        /// <summary>
        /// Rebuilds the whole document as a declaration followed by Os60, Data and the list
        /// element. Any exception, including one from a null _FileList or a failed save, is caught
        /// and not reported.
        /// </summary>
        public void WriteXml()
        {
            try
            {
                XmlDeclaration xmldecl = _xmlDoc.CreateXmlDeclaration("1.0", "utf-8", "yes");
                XmlNode RootNode = _xmlDoc.CreateElement("Os60");
                XmlNode DataNode = _xmlDoc.CreateElement("Data");
                XmlNode ListNode = _FileList.WriteXml(_xmlDoc);
                DataNode.AppendChild(ListNode);
                RootNode.AppendChild(DataNode);
                // RemoveAll drops the content of an earlier load or write before the new tree is
                // attached, so the document keeps a single root.
                _xmlDoc.RemoveAll();
                _xmlDoc.AppendChild(RootNode);
                _xmlDoc.InsertBefore(xmldecl, RootNode);
                if (_ConfigFileInfo != null) { _xmlDoc.Save(_ConfigFileInfo.FullName); }
            }
            catch(Exception exc)
            {
                string Message = exc.Message;
            }
        }



        /// <summary>
        /// if parameter is null, all local files are marked with youger file age
        /// otherwise files missing in the other list are marked as younger and
        /// all others are compared with their entry in the other list.
        /// </summary>
        public int CompareTo(UpdateData other)
        {
            if (other == null)
            {
                foreach(FileEntryData Entry in _FileList.Files.Values)
                {
                    Entry.CompareTo(null);
                }
                return 1;
            }
            // other.FileList must be non-null. The existence test and the lookup both use the
            // case-sensitive dictionary key.
            foreach(FileEntryData LocalEntry in _FileList.Files.Values)
            {
                if (other.FileList.Exist(LocalEntry.Name) == false)
                {
                    LocalEntry.CompareTo(null);
                }
                else
                {
                    FileEntryData WebEntry = other.FileList.Files[LocalEntry.Name];
                    LocalEntry.CompareTo(WebEntry);
                }
            }
            // Returns 0 whenever other is given; the per-file results are read from each entry's
            // AgeState.
            return 0;
        }
    }
}
