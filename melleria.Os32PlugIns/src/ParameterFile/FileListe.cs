using System;
using System.Collections.Generic;


namespace melleria.Os32PlugIns.ParameterFile
{
    #region Jobfile handling

    /// <summary>
    /// Entries are keyed by full file path, so each path is listed at most once.
    /// </summary>
    public class FileListe
    {
        #region public members

        // ===========================================================
        /// <summary>
        /// Reference to the object representing the os32 parameter file.
        /// </summary>
        public FileEntry Os32Unit { get { return _Os32Unit; } }

        // ===========================================================
        /// <summary>
        /// Reference to the active job file
        /// </summary>
        public FileEntry ActiveFile
        {
            get
            {
                // The key may name a file that was removed from the list, so an entry is only
                // returned when the key is still present.
                if (_ActiveFileKey == null)
                    return null;
                else if (!_Entries.ContainsKey(_ActiveFileKey))
                    return null;
                else
                    return _Entries[_ActiveFileKey];
            }
        }

        // ===========================================================
        /// <summary>
        /// Access to the key of the active job file (full file path)
        /// </summary>
        public string ActiveFileKey
        {
            get { return _ActiveFileKey; }
            // The setter does not check the key against the list; ActiveFile returns null for an
            // unknown key.
            set { _ActiveFileKey = value; }
        }

        // ===========================================================
        /// <summary>
        /// Access to the filelist.
        /// </summary>
        public Dictionary<string, FileEntry> Entries { get { return _Entries; } }

        // ===========================================================
        /// <summary>
        /// Returns number of objects in the filelist.
        /// </summary>
        public int Count { get { return _Entries.Count; } }


        // ===========================================================
        /// <summary>
        /// Adds a new filelist entry. 
        /// If there is no active job file the file will be
        /// set as active file.
        /// Check success.
        /// </summary>
        /// <param name="NewEntry"></param>
        /// <returns></returns>
        public bool Add(FileEntry NewEntry)
        {
            if (NewEntry != null)
            {
                string Key = NewEntry.FullFilePath;

                // A null path passes this test and makes ContainsKey throw.
                if (Key != string.Empty)
                {
                    if (!_Entries.ContainsKey(Key))
                    {
                        // Only the first file added becomes active; later files leave the active
                        // file as it is.
                        if (_Entries.Count == 0)
                            _ActiveFileKey = Key;
                        _Entries.Add(Key, NewEntry);
                        return true;
                    }
                }
            }

            return false;
        }


        // ===========================================================
        /// <summary>
        /// Overrides the active file. The active file
        /// will be removed from the list of entries/jobs and a new
        /// new job will be created.
        /// Usefull for "New" funtions.
        /// </summary>
        public bool OverrideActiveFile(FileEntry NewEntry)
        {
            if (NewEntry == null)
                return false;

            string Key = NewEntry.FullFilePath;

            if (string.IsNullOrEmpty(Key))
                return false;

            if (_Entries.Count == 0)
            {
                if (_Entries.Count == 0)
                    _ActiveFileKey = Key;
                _Entries.Add(Key, NewEntry);
            }
            else
            {
                // The active entry is removed first; if it was not in the list, the old entries
                // stay and only the active key moves.
                if (_Entries.ContainsKey(_ActiveFileKey))
                    _Entries.Remove(_ActiveFileKey);
                // An entry that Key already belongs to is replaced.
                _Entries[Key] = NewEntry;
                _ActiveFileKey = Key;
            }

            return true;
        }

        // ===========================================================
        /// <summary>
        /// Sets a file as active. Return false if an invalid key is given 
        /// or the file is not in the list of entries.
        /// </summary>
        /// <param name="Key"></param>
        /// <returns></returns>
        public bool SetActiveFile(string Key)
        {
            if(string.IsNullOrEmpty(Key))
                return false;

            if (!_Entries.ContainsKey(Key))
                return false;

            _ActiveFileKey = Key;
            return true;
        }

        // ===========================================================
        /// <summary>
        /// Checks if a jobfile is in the list.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public bool Contain(string key)
        {
            // A null key reaches ContainsKey, which throws.
            if (key == string.Empty)
                return false;

            return _Entries.ContainsKey(key);
        }

        // ===========================================================
        /// <summary>
        /// Remove the active job from the list.
        /// </summary>
        /// <returns></returns>
        public bool Remove()
        {
            if (string.IsNullOrEmpty(_ActiveFileKey))
                return false;

            if (!_Entries.ContainsKey(_ActiveFileKey))
                return false;

            bool Ret = _Entries.Remove(_ActiveFileKey);
            // The active key is cleared instead of moving to another entry, so ActiveFile is null
            // until a file is selected.
            _ActiveFileKey = "";

            return Ret;
        }
        // ===========================================================
        /// <summary>
        /// Remove a job by using the key (full file path).
        /// </summary>
        /// <param name="key"></param>
        public bool Remove(string key)
        {
            if (key != null)
            {
                bool Ret = _Entries.Remove(key);

                if (Ret)
                {
                    // With one entry left it becomes active whatever was active before; with two
                    // or more left the active key is left as is, even if it named the removed
                    // file.
                    switch (_Entries.Count)
                    {
                        case 1:
                            // The loop runs once, since exactly one entry remains.
                            foreach (FileEntry Entry in _Entries.Values)
                                _ActiveFileKey = Entry.FullFilePath;
                            break;

                        case 0:
                            _ActiveFileKey = string.Empty;
                            break;
                    }
                }

                return Ret;
            }
            else
                return false;
        }

        // ===========================================================
        /// <summary>
        /// Remove all entries from the list.
        /// </summary>
        /// <returns></returns>
        public void Clear()
        {
            _Entries.Clear();
            _ActiveFileKey = string.Empty;
        }

        // ===========================================================
        /// <summary>
        /// Sets a new path for active jobfile.
        /// </summary>
        /// <param name="FullPath"></param>
        /// <returns></returns>
        public bool CopyActiveFile(string FullPath)
        {
            if (string.IsNullOrEmpty(_ActiveFileKey))
                return false;

            if (!_Entries.ContainsKey(_ActiveFileKey))
                return false;

            FileEntry OldEntry = _Entries[_ActiveFileKey];
            FileEntry NewEntry = new FileEntry();
            NewEntry.UpdatePath(FullPath);

            // The new entry takes the same OperatorInfo, ParameterListe and UnitInfos references
            // as the old one, so any content shared by reference is shared between old and new
            // entry.
            NewEntry.Os32Data.OperatorInfo      = OldEntry.Os32Data.OperatorInfo;
            NewEntry.Os32Data.ParameterListe    = OldEntry.Os32Data.ParameterListe;
            NewEntry.Os32Data.UnitInfos         = OldEntry.Os32Data.UnitInfos;

            // The old path is dropped before the new one is added, so the list never holds both
            // the old and the copied entry.
            _Entries.Remove(_ActiveFileKey);
            // A listed entry of that path is replaced, as the host's ActivateFile does.
            _Entries[FullPath] = NewEntry;

            _ActiveFileKey = FullPath;
            // Saving happens after the list and active key are updated, so a failing save still
            // leaves the new path active.
            NewEntry.Save();

            return true;
        }

        #endregion public members

        #region private members

        // ===========================================================
        /// <summary>
        /// Job file of the connected OS32-system holds upcoming job data
        /// </summary>
        private FileEntry _Os32Unit = new FileEntry("");

        // ===========================================================
        /// <summary>
        /// The active job file.
        /// </summary>
        private string _ActiveFileKey = string.Empty;

        // ===========================================================
        /// <summary>
        /// List of job file entries.
        /// </summary>
        private Dictionary<string, FileEntry> _Entries = new Dictionary<string, FileEntry>();

        #endregion private members

    }

    #endregion Jobfile handling
}
