/*
 * Keeps a set of loaded monitor files keyed by the FileName attribute read from each file. Load
 * builds the set from a FileList, Save forwards to each file, and Update merges another list into
 * this one, adding new names and updating existing ones in place.
 */
using System.Collections.Generic;

namespace melleria.Os32PlugIns.Monitor
{
    public class MonitorFileList
    {
        public Dictionary<string, MonitorFile> Files { get { return _Files; } }
        public string FileLoadMode { get { return _FileLoadMode; } } 
        public string ShowVariableList { get { return _ShowVariableList; } }

        private Dictionary<string, MonitorFile> _Files = new Dictionary<string, MonitorFile>();
        private string _FileLoadMode = "";
        private string _ShowVariableList = "";

        public MonitorFileList()
        {
        }

        /// <summary>
        /// Clears the set before the checks, so a null or empty list returns -1 and leaves it
        /// empty. Files that fail to load are skipped; of two files with the same FileName the
        /// first is kept, and only added entries are counted.
        /// </summary>
        public int Load(FileList FileListe)
        {
            _Files.Clear();
            int ret = 0;

            if (FileListe == null)
            {
                return -1;
            }

            if (FileListe.Count == 0)
            {
                return -1;
            }
            foreach (FileListEntry fle in FileListe.FileEntries.Values)
            {
                MonitorFile ao = new MonitorFile();
                if (ao.Load(fle.FullFilePath))
                {
                    if (!_Files.ContainsKey(ao.FileName))
                    {
                        _Files.Add(ao.FileName, ao);
                        ret++;
                    }
                }
            }
            return ret;
        }

        public void Save()
        {
            // Each file's Save result is ignored.
            foreach (MonitorFile mf in _Files.Values)
            {
                mf.Save();
            }
        }

        /// <summary>
        /// Returns -1 for a null source, else the number of entries added plus those updated
        /// successfully. New names are added as the same MonitorFile object the source list holds.
        /// Example: source A new, B present with the same family type, C present with another type
        /// gives 2.
        /// </summary>
        public int Update(MonitorFileList SourceList)
        {
            int ret = 0;

            if (SourceList == null)
            {
                return -1;
            }

            foreach (MonitorFile mfa in SourceList.Files.Values)
            {
                if (!_Files.ContainsKey(mfa.FileName))
                {
                    _Files.Add(mfa.FileName, mfa);
                    ret++;
                }
                else
                {
                    MonitorFile mft = _Files[mfa.FileName];
                    if (mft.Update(mfa))
                    {
                        ret++;
                    }
                }
            }
            return ret;
        }
    }
}
