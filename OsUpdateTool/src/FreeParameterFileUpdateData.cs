/*
 * Copies firmware parameter files from a source set to a target set and reports each step through
 * three delegate fields, whose argument object carries a text, a tag and, for error and end
 * events, the source and target information objects. PerformUpdateTargetThread either copies the
 * whole source directory tree, when the target has no index file, or walks the source families and
 * copies only entries flagged as different, adding each copied firmware to the matching target
 * family so the target index can later be written out again. It relies on the IsDifferent flags
 * and NumberOfDifferent already set on the source information, as CheckDifference or
 * SetAllToDifferent set them. SetAbortToken sets a flag the family loops check before each
 * firmware, and IsRunning stays true until one of the method's return paths clears it.
 */
namespace melleria.Update
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.IO;

    /// <summary>
    /// The one- and two-argument constructors leave InfoEventType at IsProgressInfo and both
    /// information references null; only the five-argument constructor, used for error and end
    /// events, fills them.
    /// </summary>
    public class FreeParameterFileUpdateInfoEventsArgs : EventArgs
    {
        public eInfoEventType InfoEventType
        {
            get { return _InfoEventType; }
        }
        public string Text
        {
            get { return _Text; }
        }
        public OsFreeParameterInformation SourceInformation
        {
            get { return _SourceInformation; }
        }
        public OsFreeParameterInformation TargetInformation
        {
            get { return _TargetInformation; }
        }
        private eInfoEventType _InfoEventType = eInfoEventType.IsProgressInfo;
        private string _Text = "";
        private OsFreeParameterInformation _SourceInformation = null;
        private OsFreeParameterInformation _TargetInformation = null;
        private object _Tag = null;
        public FreeParameterFileUpdateInfoEventsArgs(string InfoText)
        {
            _Text = InfoText;
        }
        public object Tag
        {
            get { return _Tag; }
        }
        public FreeParameterFileUpdateInfoEventsArgs(string InfoText, object Tag)
        {
            _Text = InfoText;
            _Tag = Tag;
        }
        /// <summary>
        /// The ref parameters are only read; the stored values are references to the same
        /// information objects the updater keeps changing, so a handler sees their live state.
        /// </summary>
        public FreeParameterFileUpdateInfoEventsArgs(string InfoText,
            object Tag, eInfoEventType EventType, ref OsFreeParameterInformation SourceInformation,
            ref OsFreeParameterInformation TargetInformation)
        {
            _Text = InfoText;
            _Tag = Tag;
            _InfoEventType = EventType;
            _SourceInformation = SourceInformation;
            _TargetInformation = TargetInformation;
        }
    }
    public class FreeParameterFileUpdateData
    {
        /// <summary>
        /// These are public delegate fields, not events, so any caller can assign or replace them;
        /// they are invoked synchronously on the thread running PerformUpdateTargetThread, and if
        /// that is a worker thread, handlers that touch WinForms controls have to marshal the call
        /// themselves.
        /// </summary>
        public EventHandler<FreeParameterFileUpdateInfoEventsArgs> CopyProgress = null;
        public EventHandler<FreeParameterFileUpdateInfoEventsArgs> CopyError = null;
        public EventHandler<FreeParameterFileUpdateInfoEventsArgs> CopyEnd = null;
        /// <summary>
        /// Raises a progress event only when a handler is assigned; Tag is the firmware entry, file
        /// or directory the message is about, or null.
        /// </summary>
        private void OnCopyProgress(string InfoText, object Tag = null)
        {
            if (this.CopyProgress != null)
            {
                CopyProgress(this, new FreeParameterFileUpdateInfoEventsArgs(InfoText, Tag));
            }
        }
        /// <summary>
        /// Error events carry IsErrorInfo plus both information objects, and the failing firmware
        /// entry as Tag.
        /// </summary>
        private void OnCopyError(string InfoText, ref OsFreeParameterInformation SourceInformation, 
            ref OsFreeParameterInformation TargetInformation,  object Tag = null)
        {
            if (this.CopyError != null)
            {
                CopyError(this, new FreeParameterFileUpdateInfoEventsArgs(InfoText, Tag, 
                    eInfoEventType.IsErrorInfo, ref SourceInformation,  ref TargetInformation ));
            }
        }
        /// <summary>
        /// End events carry IsEndInfo and are raised on normal completion and on abort alike, so
        /// the text is the only way to tell the two apart.
        /// </summary>
        private void OnCopyEnd(string InfoText, ref OsFreeParameterInformation SourceInformation,
            ref OsFreeParameterInformation TargetInformation, object Tag = null)
        {
            if (this.CopyEnd != null)
            {
                CopyEnd(this, new FreeParameterFileUpdateInfoEventsArgs(InfoText, Tag, 
                    eInfoEventType.IsEndInfo, ref SourceInformation, ref TargetInformation ));
            }
        }
        public OsFreeParameterInformation SourceInformation
        {
            get { return _SourceInformation; }
        }
        public OsFreeParameterInformation TargetInformation
        {
            get { return _TargetInformation; }
        }
        /// <summary>
        /// Nothing in this class clears the flag, so once set, every later run of the same object
        /// stops before its first firmware in the incremental path.
        /// </summary>
        public bool AbortToken
        {
            get { return _AbortToken; }
        }
        /// <summary>
        /// The flag is only checked in the incremental family loops; the full directory copy taken
        /// when the target has no index file runs to its end regardless.
        /// </summary>
        public void SetAbortToken()
        {
            _AbortToken = true;
        }
        public bool IsRunning
        {
            get { return _IsRunning; }
        }
        private OsFreeParameterInformation _SourceInformation = null;
        private OsFreeParameterInformation _TargetInformation = null;
        private bool _AbortToken = false;
        private bool _IsRunning = false;
        /// <summary>
        /// Only the object references are kept; the caller's variables are not rebound.
        /// </summary>
        public FreeParameterFileUpdateData(ref OsFreeParameterInformation SourceInformation,
            ref OsFreeParameterInformation TargetInformation)
        {
            _SourceInformation = SourceInformation;
            _TargetInformation = TargetInformation;
        }
        /// <summary>
        /// Runs the whole update on the calling thread; any exception from directory deletion or
        /// creation, or from a missing family lookup, leaves this method without raising CopyEnd or
        /// clearing IsRunning.
        /// </summary>
        public void PerformUpdateTargetThread()
        {
            _IsRunning = true;
            // Counts the copy steps reported as progress across all families, shown against
            // NumberOfCopy, for example "Copy Files 3/7".
            int CopyActNumber = 0;
            OnCopyProgress("Start copy of files  ..");
            // If either side is null nothing is copied and control falls through to the normal
            // finished event.
            if ((_SourceInformation != null) && (_TargetInformation != null))
            {
                string SourceDirectoryName = _SourceInformation.DirectoryInfo.FullName;
                // Family folders are the target directory's subfolders named by the family key,
                // joined with a backslash as in Windows paths.
                string TargetDirectoryName = _TargetInformation.DirectoryInfo.FullName;
                // With no target index file every file and subfolder of the source directory is
                // copied; the target directory must already exist, otherwise CopyDirectory copies
                // nothing, and its result is not checked before the end event.
                if (_TargetInformation.FileInfo == null)
                {
                    //////////////////////////////////////////////////////////////////////
                    /////// no existing xml file, everything must be copied
                    CopyDirectory(_SourceInformation.DirectoryInfo, _TargetInformation.DirectoryInfo, true);
                    OnCopyEnd("Copy of files finished.", ref _SourceInformation, ref _TargetInformation);
                    _IsRunning = false;
                    return;
                }
                // The denominator of the progress text, taken from the source's differing-firmware
                // count.
                int NumberOfCopy = _SourceInformation.NumberOfDifferent;
                // Families are ordered by FamilyComparer, so they are processed by their first
                // five characters compared case-insensitively.
                SortedDictionary<string, OsFreeparameterFamilyInformation> Families = _SourceInformation.FileList.Families;
                foreach (OsFreeparameterFamilyInformation AktFamily in Families.Values)
                {
                    string key = AktFamily.Name;
                    string AktFamilyName = TargetDirectoryName + "\\" + key;
                    DirectoryInfo AktFamilyDirectory = new DirectoryInfo(AktFamilyName);
                    // A family flagged different is either new to the target or has changed
                    // firmwares; unflagged families are handled in the else branch.
                    if (AktFamily.IsDifferent)
                    {
                         //// the content of the firmware-family must be copied to the target device
                         if (_TargetInformation.FileList.Exist(key) == false)
                         {  ///// the firmware-family does not exist on the target device, 
                             ///// the content of the firmware-directory must be deleted
                             ///// the files of family has now also to be copied
                             if (AktFamilyDirectory.Exists == true)
                             {
                                 // Deleting recursively removes files the target index does not
                                 // list for this family, so the folder ends up holding only what
                                 // is copied now.
                                 AktFamilyDirectory.Delete(true);
                             }
                             AktFamilyDirectory.Create();
                             // A target-side family built from the source family and given the
                             // target's XML helper; it is added to the target list only after all
                             // its firmwares have been tried.
                             OsFreeparameterFamilyInformation NewTargetFamily = new OsFreeparameterFamilyInformation(_TargetInformation.FileList, AktFamily);
                             NewTargetFamily.SetXmlHelper(ref _TargetInformation.XmlHelper);

                             foreach (OsFreeparameterFirmwareInformation AktFirmware in AktFamily.Firmwares.Values)
                             {
                                 // On abort here the family folder has already been emptied and
                                 // recreated, but NewTargetFamily is not added to the target list.
                                 if (_AbortToken == true)
                                 {    //// Abbruch field by user
                                     OnCopyEnd("Copy Abort ...", ref _SourceInformation, ref _TargetInformation);
                                     _IsRunning = false;
                                     return;
                                 }
                                 // Passing NewTargetFamily by ref lets CopyFirmwareFile add each
                                 // successfully copied firmware to it.
                                 if (CopyFirmwareFile(AktFirmware, AktFamilyDirectory, ref NewTargetFamily))
                                 {
                                     CopyActNumber += 1;
                                     OnCopyProgress("Copy Files " + CopyActNumber + "/" + NumberOfCopy, AktFirmware);
                                 }
                                 else
                                 {
                                     // A failed copy is reported and the loop goes on with the
                                     // next firmware; one failure does not stop the update.
                                     OnCopyError("Copy of File " + AktFirmware.FileInfo.Name + "failed.",
                                         ref _SourceInformation, ref _TargetInformation, AktFirmware);
                                 }
                             }
                             // The key is the upper-cased name, matching the keys Load uses.
                             _TargetInformation.FileList.Families.Add(NewTargetFamily.Name.ToUpper(), NewTargetFamily);
                         }
                         else
                         {
                             /////// the firmware-family exist on the target device
                             /// the difference files has only to be checked
                             OsFreeparameterFamilyInformation TargetFamily = _TargetInformation.FileList.Families[key];
                             // CopyFirmwareFile returns true for an unchanged firmware without
                             // copying it, so in this branch such entries are still counted and
                             // reported as progress.
                             foreach (OsFreeparameterFirmwareInformation AktFirmware in AktFamily.Firmwares.Values)
                             {
                                 if (_AbortToken == true)
                                 {    //// Abbruch field by user
                                     OnCopyEnd("Copy Abort ...", ref _SourceInformation, ref _TargetInformation);
                                     _IsRunning = false;
                                     return;
                                 }
                                 /////// copy and add AktFirmware to target
                                 if (CopyFirmwareFile(AktFirmware, AktFamilyDirectory, ref TargetFamily))
                                 {
                                     CopyActNumber += 1;
                                     OnCopyProgress("Copy Files " + CopyActNumber + "/" + NumberOfCopy, AktFirmware);
                                 }
                                 else
                                 {
                                     OnCopyError("Copy of file " + AktFirmware.FileInfo.Name + " failed.", 
                                         ref _SourceInformation, ref _TargetInformation, AktFirmware);
                                 }
                             }
                        }
                    }
                    else
                    {
                        // Assumes the target lists this family; the indexer throws
                        // KeyNotFoundException otherwise.
                        OsFreeparameterFamilyInformation TargetFamily = _TargetInformation.FileList.Families[key];
                        foreach (OsFreeparameterFirmwareInformation AktFirmware in AktFamily.Firmwares.Values)
                        {
                            if (_AbortToken == true)
                            {    //// Abbruch field by user
                                OnCopyEnd("Copy Abort ...", ref _SourceInformation, ref _TargetInformation);
                                _IsRunning = false;
                                return;
                            }
                            // Only changed firmwares are copied and counted in a family that is
                            // not itself flagged different.
                            if (AktFirmware.IsDifferent == true)
                            {
                                if (CopyFirmwareFile(AktFirmware, AktFamilyDirectory, ref TargetFamily))
                                {
                                    CopyActNumber += 1;
                                    OnCopyProgress("Copy Files " + CopyActNumber + "/" + NumberOfCopy, AktFirmware);
                                }
                                else
                                {
                                    OnCopyError("Copy of file " + AktFirmware.FileInfo.Name + " failed.", 
                                        ref _SourceInformation, ref _TargetInformation, AktFirmware);
                                }
                            }
                        }
                    }
                }
            }
            // Reached on normal completion, including when source or target is null.
            OnCopyEnd("--> Copy of files finished.", ref _SourceInformation, ref _TargetInformation);
            _IsRunning = false;
        }
        /// <summary>
        /// Copies one firmware file only when it is flagged different, creating the family folder
        /// first if needed; the new target entry, built from the source entry, supplies the
        /// destination path through its FileInfo. Returns false only when that copy fails; an
        /// unchanged firmware returns true with nothing copied or registered.
        /// </summary>
        private bool CopyFirmwareFile(OsFreeparameterFirmwareInformation SourceFirmware,
            DirectoryInfo TargetDir, ref OsFreeparameterFamilyInformation Targetfamily)
        {
            if (SourceFirmware.IsDifferent == true)
            {
                if (!TargetDir.Exists)
                {
                    TargetDir.Create();
                }
                FileInfo FileSource = SourceFirmware.FileInfo;
                OsFreeparameterFirmwareInformation TargetFirmware = new OsFreeparameterFirmwareInformation(Targetfamily, SourceFirmware);
                TargetFirmware.SetXmlHelper(ref this._TargetInformation.XmlHelper);
                if (CopyFile(FileSource, TargetFirmware.FileInfo))
                {
                    // The entry replaces any one of the same name, which is the case when a
                    // changed file is copied over an entry the target index already lists.
                    Targetfamily.Firmwares[TargetFirmware.Name.ToUpper()] = TargetFirmware;
                    // Set only after a successful copy; a failed copy leaves the family's entries
                    // and this flag as they were.
                    Targetfamily.NewUpdateEntries = true;
                }
                else
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Overwrites an existing target file; a missing source or any exception from the copy,
        /// such as a locked file or denied access, is turned into false so callers only see the
        /// result.
        /// </summary>
        private bool CopyFile(FileInfo Source, FileInfo Target)
        {
            try
            {
                if (!Source.Exists)
                {
                    return false;
                }
                // Target.ToString() yields the path the FileInfo was created with, which is used
                // as the destination.
                Source.CopyTo(Target.ToString(), true);
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Copies the files of Source into the existing Target and, with WithSubDirs, recurses into
        /// each subfolder, creating it in the target as needed. Returns false only when a guard
        /// fails; individual file failures are reported as progress events with "NOT Copy File" and
        /// still end in true.
        /// </summary>
        private bool CopyDirectory(DirectoryInfo Source, DirectoryInfo Target, bool WithSubDirs)
        {
            if (Source == null)
            {
                return false;
            }
            if (!Source.Exists)
            {
                return false;
            }
            if (Target == null)
            {
                return false;
            }
            if (!Target.Exists)
            {
                return false;
            }
            FileInfo[] AktFileInfo = Source.GetFiles();
            if (AktFileInfo != null)
            {
                for (int n = 0; n < AktFileInfo.Length; n++)
                {
                    FileInfo AktFile = AktFileInfo[n];
                    string name = AktFile.Name;
                    // Each file keeps its name and lands directly in the target folder,
                    // overwriting any file of the same name.
                    FileInfo AktNewFile = new FileInfo(System.IO.Path.Combine(Target.FullName, name));
                    if (CopyFile(AktFile, AktNewFile))
                    {
                        OnCopyProgress("Copy File " + AktFile.Name, AktNewFile);
                    }
                    else
                    {
                        OnCopyProgress("NOT Copy File " + AktFile.Name, AktNewFile);
                    }
                }
            }
            if (WithSubDirs)
            {
                DirectoryInfo[] AktDirInfo = Source.GetDirectories();
                if (AktDirInfo != null)
                {
                    for (int n = 0; n < AktDirInfo.Length; n++)
                    {
                        DirectoryInfo AktDir = AktDirInfo[n];
                        string name = AktDir.Name;
                        DirectoryInfo AktNewDir = new DirectoryInfo(System.IO.Path.Combine(Target.FullName, name));
                        // A fresh DirectoryInfo is made after Create so Exists is read again; a
                        // cached false would make the recursive call's Target.Exists guard return
                        // at once and copy nothing.
                        if (!AktNewDir.Exists)
                        {
                            AktNewDir.Create();
                            string KopiePfad = AktNewDir.FullName;
                            AktNewDir = new DirectoryInfo(KopiePfad);
                        }
                        OnCopyProgress("Copy directory " + AktDir.Name, AktNewDir);
                        // Recursion depth equals the folder nesting depth; the result of the
                        // nested copy is not checked.
                        CopyDirectory(AktDir, AktNewDir, WithSubDirs);
                    }
                }
            }
            return true;
        }
    }


}
