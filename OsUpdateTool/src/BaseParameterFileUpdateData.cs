/*
 * Copies changed parameter firmware files from a source parameter set into a target directory and
 * reports each step through three handler fields. PerformUpdateTargetThread takes one of two
 * paths. When the target has no parameter file, it copies the whole source directory tree with
 * CopyDirectory. Otherwise it walks the source families and copies entries flagged as different
 * via CopyFirmwareFile and CopyFile, adding new families and entries to the target's file list.
 * Progress events carry the copied item in Tag, while error and end events also carry both
 * parameter sets. SetAbortToken is honoured before each firmware entry in the family loops.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace melleria.Update
{
    public class BaseParameterFileUpdateInfoEventsArgs : EventArgs
    {
        /// <summary>
        /// Progress is the default kind; only the five-argument constructor sets another kind.
        /// </summary>
        private eInfoEventType _InfoEventType = eInfoEventType.IsProgressInfo;

        public eInfoEventType InfoEventType { get => _InfoEventType;}

        private string _Text = "";
        public string Text { get => _Text;}

        private OsBaseParameterInformation _SourceInformation = null;
        public OsBaseParameterInformation SourceInformation { get => _SourceInformation; }

        private OsBaseParameterInformation _TargetInformation = null;
        public OsBaseParameterInformation TargetInformation { get => _TargetInformation; }

        private object _Tag = null;

        /// <summary>
        /// Used for progress messages: SourceInformation and TargetInformation stay null and the
        /// kind stays IsProgressInfo.
        /// </summary>
        public BaseParameterFileUpdateInfoEventsArgs(string InfoText)
        {
            _Text = InfoText;
        }

        public object Tag { get => _Tag ;}

        public BaseParameterFileUpdateInfoEventsArgs(string InfoText, object Tag)
        {
            _Text = InfoText;
            _Tag = Tag;
        }

        /// <summary>
        /// Used for error and end events. The ref parameters are only read, so the args hold the
        /// same objects as the caller's variables.
        /// </summary>
        public BaseParameterFileUpdateInfoEventsArgs(string InfoText, object Tag, eInfoEventType EventType, ref OsBaseParameterInformation SourceInformation, ref OsBaseParameterInformation TargetInformation)
        {
            _Text = InfoText;
            _Tag = Tag;
            _InfoEventType = EventType;
            _SourceInformation = SourceInformation;
            _TargetInformation = TargetInformation;
        }

    }

    public class BaseParameterFileUpdateData
    {

        /// <summary>
        /// These are plain public delegate fields rather than events, so any holder can replace or
        /// clear them by assignment. Each is raised synchronously on the thread running the copy
        /// and is skipped when null.
        /// </summary>
        public EventHandler<BaseParameterFileUpdateInfoEventsArgs> CopyProgress = null ;
        public EventHandler<BaseParameterFileUpdateInfoEventsArgs> CopyError = null;
        public EventHandler<BaseParameterFileUpdateInfoEventsArgs> CopyEnd = null;

        private void OnCopyProgress(string InfoText, object Tag = null)
        {
            CopyProgress?.Invoke(this, new BaseParameterFileUpdateInfoEventsArgs(InfoText,Tag));
        }

        private void OnCopyError(string InfoText, ref OsBaseParameterInformation SourceInformation, ref OsBaseParameterInformation TargetInformation, object Tag = null)
        {
            CopyError?.Invoke(this, new BaseParameterFileUpdateInfoEventsArgs(InfoText, Tag, eInfoEventType.IsErrorInfo, ref SourceInformation, ref TargetInformation));
        }

        private void OnCopyEnd(string InfoText, ref OsBaseParameterInformation SourceInformation, ref OsBaseParameterInformation TargetInformation, object Tag = null)
        {
            CopyEnd?.Invoke(this, new BaseParameterFileUpdateInfoEventsArgs(InfoText, Tag, eInfoEventType.IsEndInfo, ref SourceInformation, ref TargetInformation));
        }

        private OsBaseParameterInformation _SourceInformation = null;
        public OsBaseParameterInformation SourceInformation { get => _SourceInformation; }

        private OsBaseParameterInformation _TargetInformation = null;
        public OsBaseParameterInformation TargetInformation { get => _TargetInformation ; }

        private bool _AbortToken = false;
        public bool AbortToken { get => _AbortToken; }

        /// <summary>
        /// Only sets the flag; the running copy sees it at its next check before a firmware entry
        /// and then ends with a "Copy Abort ..." end event. Nothing in this class clears the flag
        /// again, so an aborted instance stays aborted.
        /// </summary>
        public void SetAbortToken()
        {
            _AbortToken = true;
        }

        /// <summary>
        /// True from the start of PerformUpdateTargetThread until it raises its end event on one of
        /// its return paths.
        /// </summary>
        private bool _IsRunning = false;

        public bool IsRunning { get => _IsRunning; }

        /// <summary>
        /// Keeps the two parameter sets as shared objects, so later additions to the target's file
        /// list are made on the caller's object.
        /// </summary>
        public BaseParameterFileUpdateData(ref OsBaseParameterInformation SourceInformation, ref OsBaseParameterInformation TargetInformation)
        {
            _SourceInformation = SourceInformation;
            _TargetInformation = TargetInformation;
        }


        /// <summary>
        /// Runs synchronously on the calling thread and returns after raising the end event; with a
        /// null source or target only the start and end events appear.
        /// </summary>
        public void PerformUpdateTargetThread()
        {
            _IsRunning = true;

            OnCopyProgress("Start copy of files  ..");

            // If either parameter set is missing, control falls through to the final end event
            // without copying anything.
            if (_SourceInformation != null && _TargetInformation != null)
            {
            string correctSourceName = _SourceInformation.DirectoryInfo.FullName;
            string correctTargetName = _TargetInformation.DirectoryInfo.FullName;

            // es ist noch kein Directory vorhanden
            if (_TargetInformation.FileInfo == null)
            {
                // A target without a loaded parameter file gets a full copy of the source
                // directory tree, including subdirectories, with no file-list bookkeeping.
                DirectoryInfo targetDirectory = new DirectoryInfo(correctTargetName);
                if (!targetDirectory.Exists)
                {
                    targetDirectory.Create();
                    // A fresh instance is built after Create so that the Exists check in
                    // CopyDirectory sees the new directory rather than a state cached before it.
                    targetDirectory = new DirectoryInfo(correctTargetName);
                }
                // False here only means a precondition of CopyDirectory failed; individual file
                // failures inside it were already reported as progress messages.
                if (!CopyDirectory(_SourceInformation.DirectoryInfo, targetDirectory, true))
                    OnCopyError("Copy of directory " + correctSourceName + " failed.", ref _SourceInformation, ref _TargetInformation);
                OnCopyEnd("Copy of files finished.", ref _SourceInformation, ref _TargetInformation);
                _IsRunning = false;
                return;
            }

            // The total in the progress text comes from the source's last difference check, e.g.
            // three differing firmwares give Copy Files 1/3, 2/3 and 3/3.
            int fileNumbers = _SourceInformation.NumberOfDifferent;
            int fileCounter = 0;
            // Families are visited in FamilyComparer order, that is by their upper-cased
            // five-character prefix.
            foreach (OsBaseParameterFamilyInformation sourcefamily in  _SourceInformation.FileList.Families.Values)
            {
                    string family = sourcefamily.Name;

                    // The family folder is the target directory plus the family name, joined with
                    // a Windows backslash.
                    string fulltargetName = correctTargetName + "\\" + family;
                DirectoryInfo directory = new DirectoryInfo(fulltargetName);

                if (sourcefamily.IsDifferent)
                {
                    // Exist and the indexers below match through FamilyComparer, so a source name
                    // "ab123" finds the target key "AB123".
                    if (!_TargetInformation.FileList.Exist(family))
                    {
                        // When the target list lacks the family, any folder already there is
                        // deleted with its contents and recreated, so only files copied in this
                        // run remain in it.
                        if (directory.Exists)
                            directory.Delete(true);
                        directory.Create();

                        // The new family object is built from the source family and shares the
                        // target parameter set's XmlHelper field.
                        OsBaseParameterFamilyInformation targetfamily = new OsBaseParameterFamilyInformation(_TargetInformation.FileList, sourcefamily);
                        targetfamily.SetXmlHelper(ref _TargetInformation.XmlHelper);
                        foreach (OsBaseParameterFirmwareInformation sourcefirmware in sourcefamily.Firmwares.Values)
                        {
                            if (_AbortToken)
                            {
                                OnCopyEnd("Copy Abort ...", ref _SourceInformation, ref _TargetInformation);
                                _IsRunning = false;
                                return;
                            }

                            // A false result is reported as an error.
                            if (CopyFirmwareFile(sourcefirmware, directory, ref targetfamily))
                            {
                                // CopyFirmwareFile also returns true for entries not flagged
                                // different without copying them, and those entries are counted
                                // here as well.
                                fileCounter++;
                                    OnCopyProgress($"Copy Files {fileCounter}/{fileNumbers}", sourcefirmware);
                            }
                            else
                            {
                                OnCopyError("Copy of File "+sourcefirmware.FileInfo.Name+"failed.", ref _SourceInformation, ref _TargetInformation, sourcefirmware);
                            }
                        }

                        // The family is registered in the target list only after its loop
                        // completes. An abort inside the loop returns before this point, leaving
                        // the copied files on disk without a family entry.
                        _TargetInformation.FileList.Families.Add(targetfamily.Name.ToUpper(), targetfamily);
                    }
                    else
                    {
                        // The existing target family receives the copied entries directly;
                        // CopyFirmwareFile adds or replaces them in its Firmwares.
                        OsBaseParameterFamilyInformation targetfamily = _TargetInformation.FileList.Families[family];
                        foreach (OsBaseParameterFirmwareInformation sourcefirmware in sourcefamily.Firmwares.Values)
                        {
                            if (_AbortToken)
                            {
                                OnCopyEnd("Copy Abort ...", ref _SourceInformation, ref _TargetInformation);
                                _IsRunning = false;
                                return;
                            }

                            if (CopyFirmwareFile(sourcefirmware, directory, ref targetfamily))
                            {
                                fileCounter++;
                                    OnCopyProgress($"Copy Files {fileCounter}/{fileNumbers}", sourcefirmware);
                                }
                            else
                            {
                                OnCopyError("Copy of file "+sourcefirmware.FileInfo.Name+" failed.", ref _SourceInformation, ref _TargetInformation, sourcefirmware);
                            }
                        }
                    }
                }
                else 
                {
                    // For a family not flagged different, the indexer throws KeyNotFoundException
                    // if the target has no family matching under FamilyComparer. Only entries
                    // flagged different are copied.
                    OsBaseParameterFamilyInformation targetfamily = _TargetInformation.FileList.Families[family];
                    foreach (OsBaseParameterFirmwareInformation sourcefirmware in sourcefamily.Firmwares.Values)
                    {
                        if (_AbortToken)
                        {
                            OnCopyEnd("Copy Abort ...", ref _SourceInformation, ref _TargetInformation);
                            _IsRunning = false;
                            return;
                        }

                        // Entries not flagged different are skipped without being counted.
                        if (sourcefirmware.IsDifferent)
                        {
                            if (CopyFirmwareFile(sourcefirmware, directory, ref targetfamily))
                            {
                                fileCounter++;
                                    OnCopyProgress($"Copy Files {fileCounter}/{fileNumbers}", sourcefirmware);
                                }
                            else
                            {
                                OnCopyError("Copy of file " + sourcefirmware.FileInfo.Name + " failed.", ref _SourceInformation, ref _TargetInformation, sourcefirmware);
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
        /// Returns true without copying when the source entry is not flagged different. Otherwise
        /// it creates the folder if needed, builds the target entry from the target family and
        /// source entry, and copies the file to that entry's FileInfo path, overwriting it.
        /// </summary>
        private bool CopyFirmwareFile(OsBaseParameterFirmwareInformation SourceFirmware, DirectoryInfo TargetDir , ref OsBaseParameterFamilyInformation Targetfamily)
        {
            if (SourceFirmware.IsDifferent)
            {
                if (!TargetDir.Exists)
                    TargetDir.Create();

                FileInfo sourceFile = SourceFirmware.FileInfo;

                OsBaseParameterFirmwareInformation targetFirmware = new OsBaseParameterFirmwareInformation(Targetfamily, SourceFirmware);
                // The target entry shares the target parameter set's XmlHelper field, like new
                // families in PerformUpdateTargetThread.
                targetFirmware.SetXmlHelper(ref _TargetInformation.XmlHelper);

                if (CopyFile(sourceFile, targetFirmware.FileInfo  ))
                {
                    // An entry the family already has under this firmware name is replaced,
                    // for example when a changed version replaces a target entry.
                    Targetfamily.Firmwares[targetFirmware.Name.ToUpper()] = targetFirmware;
                    // Marks that the family gained or replaced entries during this run.
                    Targetfamily.NewUpdateEntries = true;
                }
                else
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Returns false for a missing source or for any exception, such as a locked or read-only
        /// target; an existing target file is overwritten.
        /// </summary>
        private bool CopyFile(FileInfo Source, FileInfo Target)
        {
            try
            {
                if (!Source.Exists)
                    return false;

                    Source.CopyTo(Target.ToString(), true);
                return true;
            }
            catch
            {
                return false;
            }
        }

        // https://docs.microsoft.com/de-de/troubleshoot/dotnet/csharp-copy-directory-recursive
        /*********************************************************************************************/
        /// <summary>
        /// Routine zum Kopieren von Directories
        /// </summary>
        /// <param name="Source">QuellDirectory</param>
        /// <param name="Target">ZielDirectory</param>
        /// <param name="WithSubDirs">Wenn true, dann wird rekursiv gearbeitet</param>
        /// <returns>true=Aktion wurde ausgeführt, false=Aktion wurde nicht ausgeführt</returns>
        /********************************************************************************************/

        private bool CopyDirectory(DirectoryInfo Source, DirectoryInfo Target, bool WithSubDirs)
        {
            // Target must already exist, which is why the caller and the recursive step create it
            // first. The method returns true once these four checks pass, whatever happens to
            // individual files.
            if (Source == null)
                return false;
            if (!Source.Exists)
                return false;
            if (Target == null)
                return false;
            if (!Target.Exists)
                return false;

            // Files are copied before subdirectories, each overwriting a same-named file in
            // Target.
            FileInfo[] Files = Source.GetFiles();

            if (Files != null)
            {
                for (int i = 0; (i < Files.Length); i++)
                {
                    FileInfo Datei = (FileInfo)Files[i];
                    string name = Datei.Name;
                    FileInfo fi = new FileInfo(Path.Combine(Target.FullName, name));
                    if (CopyFile(Datei, fi))
                    {
                        OnCopyProgress("Copy File " + Datei.Name,fi);
                    }
                    else
                    {
                        // A failed copy goes to the progress handler, not to CopyError, with the
                        // intended target FileInfo as Tag.
                        OnCopyProgress("NOT Copy File " + Datei.Name, fi);
                    }
                }
            }

            if (WithSubDirs)
            {

                DirectoryInfo[] Verz = Source.GetDirectories();

                if (Verz != null)
                {
                    for (int i = 0; i < Verz.Length; i++)
                    {
                        DirectoryInfo d = (DirectoryInfo)Verz[i];
                        string name = d.Name;
                        DirectoryInfo newVerz = new DirectoryInfo(Path.Combine(Target.FullName, name));

                        if (!newVerz.Exists)
                        {
                            newVerz.Create();
                            string fullname = newVerz.FullName;
                            // Refreshed for the same reason as in PerformUpdateTargetThread,
                            // because the recursive call tests Target.Exists.
                            newVerz = new DirectoryInfo(fullname);
                        }
                        OnCopyProgress("Copy directory " + d.Name,newVerz);

                        // Recursion follows the source tree to its full depth.
                        CopyDirectory(d, newVerz, WithSubDirs);
                    }
                }

            }

            return true;

        }



    }
}
