/*
 * Copies special-data files from a source folder to a target folder and reports progress, errors
 * and the end through three public event handler fields. PerformUpdateTargetThread runs the whole
 * update in one call. If no target XML file is loaded, it copies the source directory tree
 * wholesale; otherwise it walks the source file list and copies only files that are new or have a
 * higher Version than the target's. Copied entries are added to or replaced in the target list in
 * memory, and nothing here saves the target XML.
 */
using System;
using System.IO;

namespace melleria.Update
{
    /// <summary>
    /// The two-argument constructor leaves the type at IsProgressInfo and both information
    /// references null; this code's progress events use that constructor.
    /// </summary>
    public class SpecialDataFileUpdateInfoEventsArgs : EventArgs
    {
        public eInfoEventType InfoEventType { get { return _InfoEventType; } }
        public string Text { get { return _Text; } }
        public OsSpecialDataInformation SourceInformation { get { return _SourceInformation; } }
        public OsSpecialDataInformation TargetInformation { get { return _TargetInformation; } }

        public object Tag { get { return _Tag; } }

        private eInfoEventType _InfoEventType = eInfoEventType.IsProgressInfo;
        private string _Text = "";
        private OsSpecialDataInformation _SourceInformation = null;
        private OsSpecialDataInformation _TargetInformation = null;
        private object _Tag = null;


        public SpecialDataFileUpdateInfoEventsArgs(string InfoText, object Tag)
        {
            this._Text = InfoText;
            this._Tag = Tag;
        }

        public SpecialDataFileUpdateInfoEventsArgs(string InfoText, object Tag, eInfoEventType EventType, ref OsSpecialDataInformation SourceInformation, ref OsSpecialDataInformation TargetInformation)
        {
            this._Text = InfoText;
            this._Tag = Tag;
            this._InfoEventType = EventType; 
            this._SourceInformation = SourceInformation;
            this._TargetInformation = TargetInformation;
        }

    }

    public class SpecialDataFileUpdateData
    {
        public  EventHandler<SpecialDataFileUpdateInfoEventsArgs> CopyProgress = null;
        public  EventHandler<SpecialDataFileUpdateInfoEventsArgs> CopyError = null;
        public EventHandler<SpecialDataFileUpdateInfoEventsArgs> CopyEnd = null;

        /// <summary>
        /// Each raise does nothing when no handler is attached.
        /// </summary>
        private void OnCopyProgress(string InfoText, object Tag = null  ) { CopyProgress?.Invoke(this, new SpecialDataFileUpdateInfoEventsArgs(InfoText, Tag)); }
        private void OnCopyError(string InfoText, ref OsSpecialDataInformation SourceInformation, ref OsSpecialDataInformation TargetInformation, object Tag = null) { CopyError?.Invoke(this, new SpecialDataFileUpdateInfoEventsArgs(InfoText, Tag, eInfoEventType.IsErrorInfo, ref SourceInformation, ref TargetInformation)); }
        private void OnCopyEnd(string InfoText, ref OsSpecialDataInformation SourceInformation, ref OsSpecialDataInformation TargetInformation, object Tag = null) { CopyEnd?.Invoke(this, new SpecialDataFileUpdateInfoEventsArgs(InfoText, Tag, eInfoEventType.IsEndInfo , ref SourceInformation, ref TargetInformation)); }

        public OsSpecialDataInformation SourceInformation { get { return _SourceInformation; } }
        public OsSpecialDataInformation TargetInformation { get { return _TargetInformation; } }

        public bool AbortToken { get { return _AbortToken; } }
        public void SetAbortToken() { _AbortToken = true; }

        public bool IsRunning { get { return _IsRunning; } }


        private OsSpecialDataInformation _SourceInformation = null;
        private OsSpecialDataInformation _TargetInformation = null;

        private bool _AbortToken = false;
        private bool _IsRunning = false;

        public SpecialDataFileUpdateData(ref OsSpecialDataInformation SourceInformation, ref  OsSpecialDataInformation TargetInformation)
        {
            this._SourceInformation = SourceInformation;
            this._TargetInformation = TargetInformation;
        }

        /// <summary>
        /// IsRunning is true for the duration of this call. If either information object is null,
        /// nothing is copied, but the end event still fires.
        /// </summary>
        public void PerformUpdateTargetThread()
        {
            _IsRunning = true;

            OnCopyProgress("Start copy of files  ..", null);

            if (_SourceInformation != null  && _TargetInformation != null)
            {
                // A target without a FileInfo has no XML file yet, so the whole source tree,
                // subfolders included, goes into the target folder, and the method returns after
                // raising its own end event.
                if (_TargetInformation.FileInfo == null) { CopyDirectory(_SourceInformation.DirectoryInfo, _TargetInformation.DirectoryInfo, true); OnCopyEnd("Copy of files finished.", ref _SourceInformation, ref _TargetInformation); _IsRunning = false; return; }

                string targetdestextensiondir = "";
                OsSpecialDataFileList srcfilelist = _SourceInformation.SpecialDataCustomer.FileList;
                System.Collections.Generic.Dictionary<string, OsSpecialDataFile> srcdic = srcfilelist.Entries;
                OsSpecialDataFileList tgtfilelist = _TargetInformation.SpecialDataCustomer.FileList;
                System.Collections.Generic.Dictionary<string, OsSpecialDataFile> tgtdic = tgtfilelist.Entries;

                int nbrrows = _SourceInformation.NumberOfDifferent;
                int cntcopy = 0;
                foreach (OsSpecialDataFile Srcentry in srcdic.Values)
                {
                    // Matching is by entry Name. A new file goes into the target list's folder
                    // under its TargetName, and the source entry's XML is loaded as a target entry
                    // only after a successful copy, so a failed copy leaves the target list
                    // unchanged.
                    if(!tgtdic.ContainsKey(Srcentry.Name)) // NEUE FILE
                    {
                        targetdestextensiondir = tgtfilelist.DirectoryInfo.FullName;
                        System.IO.FileInfo tfile = GetNewFileInfo(targetdestextensiondir, Srcentry.TargetName);
                        if (tfile != null)
                        {
                            if (CopyFile(Srcentry.FileInfo, tfile)) 
                            { OsSpecialDataFile NewTargetSpecialDataFile = new OsSpecialDataFile(); NewTargetSpecialDataFile.Load(Srcentry.GetXml(), tgtfilelist, ref  _TargetInformation.XmlHelper); tgtdic.Add(NewTargetSpecialDataFile.Name, NewTargetSpecialDataFile); cntcopy++;
                            }
                        }
                    }
                    else// Srcs  Same File 
                    {
                        OsSpecialDataFile TargetFileNew = tgtdic[Srcentry.Name];
                        // Example: source Version 3 over target Version 2 copies, while equal or
                        // lower versions are left alone. The copy lands in the existing target
                        // file's folder under the target's TargetName, and the entry is replaced
                        // by one loaded from the source entry's XML.
                        if (Srcentry.Version > TargetFileNew.Version)
                        {
                            targetdestextensiondir = TargetFileNew.FileInfo.Directory.FullName;
                            System.IO.FileInfo tfile = GetNewFileInfo(targetdestextensiondir, TargetFileNew.TargetName);
                            if (tfile != null)
                            {
                                if (CopyFile(Srcentry.FileInfo, tfile)) 
                                { OsSpecialDataFile NewTargetSpecialDataFile = new OsSpecialDataFile(); NewTargetSpecialDataFile.Load(Srcentry.GetXml(), tgtfilelist, ref _TargetInformation.XmlHelper); tgtdic.Remove(NewTargetSpecialDataFile.Name); tgtdic.Add(NewTargetSpecialDataFile.Name, NewTargetSpecialDataFile); cntcopy++;
                                }
                            }
                        }
                    }

                }
            }

                OnCopyEnd("--> Copy of files finished.", ref _SourceInformation, ref _TargetInformation);
            _IsRunning = false;
        }

        /// <summary>
        /// Overwrites an existing target, and returns false for a missing source or for any
        /// exception during the copy.
        /// </summary>
        private bool CopyFile(System.IO.FileInfo Source, System.IO.FileInfo Target)
        {
            try
            {
                if (!Source.Exists) { return false; }

                Source.CopyTo(Target.ToString(), true);

                return true;
            }
            catch { return false; }
        }

        /// <summary>
        /// Both folders must already exist. Files are copied flat into the target with one progress
        /// event each, using the destination FileInfo or DirectoryInfo as Tag. A failed copy is
        /// reported as such and does not stop the walk, and the method returns true once started,
        /// whatever the single results.
        /// </summary>
        private bool CopyDirectory(System.IO.DirectoryInfo Source, System.IO.DirectoryInfo Target, bool WithSubDirs)
        {
            if (Source == null) { return false; }
            if (!Source.Exists) { return false; }

            if (Target == null) { return false; }
            if (!Target.Exists) { return false; }

            FileInfo[] srcfileinfos = Source.GetFiles();
            if (srcfileinfos != null)
            {
                for (int cntfile = 0; cntfile < srcfileinfos.Length; cntfile++)
                {
                    FileInfo sourcefileinfo = srcfileinfos[cntfile];
                    string filename = sourcefileinfo.Name;
                    System.IO.FileInfo destfileinfo = new System.IO.FileInfo(System.IO.Path.Combine(Target.FullName, filename));

                    if (CopyFile(sourcefileinfo, destfileinfo)) { OnCopyProgress("Copy File " + sourcefileinfo.Name, destfileinfo); } else { OnCopyProgress("NOT Copy File " + sourcefileinfo.Name, destfileinfo); }
                }
            }

            if (WithSubDirs)
            {
                System.IO.DirectoryInfo[] subDirs = Source.GetDirectories();
                if (subDirs != null)
                {
                    for (int cntdirs = 0; cntdirs < subDirs.Length; cntdirs++)
                    {
                        System.IO.DirectoryInfo subdirinfo = subDirs[cntdirs];
                        string dirname = subdirinfo.Name;
                        System.IO.DirectoryInfo destsubdirectoryinfo = new System.IO.DirectoryInfo(System.IO.Path.Combine(Target.FullName, dirname));

                        // A fresh DirectoryInfo is made after Create so that the Exists check at
                        // the start of the recursive call sees the new folder.
                        if (!destsubdirectoryinfo.Exists) { destsubdirectoryinfo.Create(); string test = destsubdirectoryinfo.FullName; destsubdirectoryinfo = new System.IO.DirectoryInfo(test); }

                        OnCopyProgress("Copy directory " + subdirinfo.Name, destsubdirectoryinfo);
                        CopyDirectory(subdirinfo, destsubdirectoryinfo, WithSubDirs);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Returns null for an empty part or when the path cannot be combined or built into a
        /// FileInfo.
        /// </summary>
        private FileInfo GetNewFileInfo(string directoryfullname, string filename)
        {

            if (string.IsNullOrEmpty(directoryfullname)) { return null; }
            if (string.IsNullOrEmpty(filename)) { return null; }

            try
            {
                string combined = System.IO.Path.Combine(directoryfullname, filename);
                return new FileInfo(combined);
            }
            catch { return null;  }
        }


    }
}
