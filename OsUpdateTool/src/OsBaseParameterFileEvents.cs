/*
 * Copies files to bring a target parameter set up to date with a source set, and reports progress,
 * errors and completion through three delegate fields. PerformUpdateTargetThread handles two
 * cases. With no target file it copies the whole source directory tree. Otherwise it walks the
 * source families, creates the families the target lacks, and copies changed firmware files into
 * them or into existing target families, registering each copied firmware in the target family
 * entry. Each callback receives event arguments with a text, an optional tag and, for errors and
 * end, the source and target information. The abort flag is polled before each firmware, and
 * IsRunning is set for the duration of the run.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace melleria.Update
{
    /// <summary>
    /// The short constructors leave InfoEventType at IsProgressInfo and both information references
    /// null. The ref parameters only pass references, which are stored as given.
    /// </summary>
    public class MonitorParameterFileUpdateInfoEventsArgs : EventArgs
    {
        public eInfoEventType InfoEventType { get { return _InfoEventType; } }
        public string Text { get { return _Text; } }

        public object Tag { get { return _Tag; } }

        public OsMonitorParameterInformation SourceInformation { get { return _SourceInformation; } }
        public OsMonitorParameterInformation TargetInformation { get { return _TargetInformation; } }

        private eInfoEventType _InfoEventType = eInfoEventType.IsProgressInfo;
        private string _Text = "";
        private OsMonitorParameterInformation _SourceInformation = null;
        private OsMonitorParameterInformation _TargetInformation = null;
        private object _Tag = null;

        public MonitorParameterFileUpdateInfoEventsArgs(string InfoText)
        {
            _Text = InfoText;
        }

        public MonitorParameterFileUpdateInfoEventsArgs(string InfoText, object Tag)
        {
            _Text = InfoText;
            _Tag = Tag;
        }

        public MonitorParameterFileUpdateInfoEventsArgs(string InfoText, object Tag, eInfoEventType EventType,
                                 ref OsMonitorParameterInformation SourceInformation,
                                 ref OsMonitorParameterInformation TargetInformation)
        {
            _Text = InfoText;
            _Tag = Tag;
            _InfoEventType = EventType;
            _SourceInformation = SourceInformation;
            _TargetInformation = TargetInformation;
        }
    }

    public class MonitorParameterFileUpdateData
    {
        /// <summary>
        /// Handlers are public delegate fields rather than events. A null field means there is no
        /// subscriber, and nothing is raised.
        /// </summary>
        private void OnCopyProgress(string InfoText, object Tag = null)
        {
            if (CopyProgress != null)
            {
                CopyProgress(this, new MonitorParameterFileUpdateInfoEventsArgs(InfoText, Tag));
            }
        }
        private void OnCopyError(string InfoText, ref OsMonitorParameterInformation SourceInformation, ref OsMonitorParameterInformation TargetInformation, object Tag = null)
        {
            if (CopyError != null)
            {
                CopyError(this, new MonitorParameterFileUpdateInfoEventsArgs(InfoText, Tag, eInfoEventType.IsErrorInfo, ref SourceInformation, ref TargetInformation));
            }
        }
        private void OnCopyEnd(string InfoText, ref OsMonitorParameterInformation SourceInformation, ref OsMonitorParameterInformation TargetInformation, object Tag = null)
        {
            if (CopyEnd != null)
            {
                CopyEnd(this, new MonitorParameterFileUpdateInfoEventsArgs(InfoText, Tag, eInfoEventType.IsEndInfo, ref SourceInformation, ref TargetInformation));
            }
        }

        public EventHandler<MonitorParameterFileUpdateInfoEventsArgs> CopyProgress = null;
        public EventHandler<MonitorParameterFileUpdateInfoEventsArgs> CopyError = null;
        public EventHandler<MonitorParameterFileUpdateInfoEventsArgs> CopyEnd = null;

        public OsMonitorParameterInformation SourceInformation { get { return _SourceInformation; } }
        public OsMonitorParameterInformation TargetInformation { get { return _TargetInformation; } }

        public bool IsRunning { get { return _IsRunning; } }
        public bool AbortToken { get { return _AbortToken; } }

        /// <summary>
        /// Sets a flag that the copy loop polls before each firmware. Nothing in this class clears
        /// it, so later runs on the same instance also stop at their first check.
        /// </summary>
        public void SetAbortToken()
        {
            _AbortToken = true;
        }
        private OsMonitorParameterInformation   _SourceInformation = null;
        private OsMonitorParameterInformation   _TargetInformation = null;
        private bool                            _AbortToken = false;
        private bool                            _IsRunning = false;

        public MonitorParameterFileUpdateData(ref OsMonitorParameterInformation SourceInformation, ref OsMonitorParameterInformation TargetInformation)
        {
            _SourceInformation  = SourceInformation;
            _TargetInformation  = TargetInformation;
        }

        /// <summary>
        /// Runs the whole copy inside this call.
        /// </summary>
        public void PerformUpdateTargetThread()
        {
            _IsRunning = true;
            OnCopyProgress("Start file copy ..");
            // If either information is missing, only the start progress event and the final end
            // event are raised.
            if ((_SourceInformation != null) && (_TargetInformation != null))
            {
                string SourceDir = _SourceInformation.DirectoryInfo.FullName;
                string TargetDir = _TargetInformation.DirectoryInfo.FullName;
                // gibt es ein Zielfile ?
                if (_TargetInformation.FileInfo == null)
                {
                    // alles von der Quelle kopieren, überschreiben ist gewünscht
                    CopyDirectory(_SourceInformation.DirectoryInfo, _TargetInformation.DirectoryInfo, true);
                    // CopyEnd is raised whatever CopyDirectory returned. That call copies nothing
                    // when the target directory does not exist; otherwise it overwrites files of
                    // the same name, including in subdirectories.
                    OnCopyEnd("Copy of file finished.", ref _SourceInformation, ref _TargetInformation);
                    _IsRunning = false;
                    return;
                }
                // count is the source's difference count, and i counts successful CopyFirmwareFile
                // calls across all families for the i/count progress text. Calls that skip an
                // unchanged firmware also return true and so advance i.
                int count = _SourceInformation.NumberOfDifferent;
                int i = 0;

                foreach (OsMonitorParameterFamilyInformation FamilyInfo in _SourceInformation.FileList.Families.Values)
                {
                    // die neue Dir erzeugen
                    string DirName = FamilyInfo.Name;
                    // Each family's target directory is the target root plus the family name.
                    string NewDirString = TargetDir + "\\" + DirName;
                    DirectoryInfo NewDir = new DirectoryInfo(NewDirString);
                    // die Familiy ist neu oder anders
                    if (FamilyInfo.IsDifferent)
                    {
                        // Quell Family nicht in den Ziel enthalten
                        if (!_TargetInformation.FileList.Exist(DirName))
                        {
                            // A family missing from the target list gets a fresh directory. Any
                            // existing folder with that name is first deleted together with its
                            // contents.
                            if (NewDir.Exists)
                            {
                                NewDir.Delete(true);
                            }
                            NewDir.Create();
                            // The new target family entry is built from the target file list and
                            // the source family. It gets the target's helper before any firmware
                            // is copied into it.
                            OsMonitorParameterFamilyInformation NewFamilyInfo = new OsMonitorParameterFamilyInformation(_TargetInformation.FileList, FamilyInfo);     // Create
                            NewFamilyInfo.SetXmlHelper(ref _TargetInformation.XmlHelper);
                            foreach (OsMonitorParameterFirmwareInformation FirmwareInfo in FamilyInfo.Firmwares.Values)
                            {
                                // Aborting returns before the new family is added to the target
                                // list, so its directory and any files already copied stay in
                                // place.
                                if (_AbortToken)
                                {
                                    OnCopyEnd("Copy Abort ...", ref _SourceInformation, ref _TargetInformation);
                                    _IsRunning = false;
                                    return;
                                }
                                if (CopyFirmwareFile(FirmwareInfo, NewDir, ref NewFamilyInfo))
                                {
                                    i++;
                                    OnCopyProgress("Copy File " + i + "/" + count, FirmwareInfo);
                                }
                                else
                                {
                                    OnCopyError("Copy of File " + FirmwareInfo.FileInfo.Name + "failed.", ref _SourceInformation, ref _TargetInformation, FirmwareInfo);
                                }
                            }
                            // bewußt als Verzweigung, sonst Neue entry im Families, unterbricht Schleife
                            _TargetInformation.FileList.Families.Add(NewFamilyInfo.Name.ToUpper(), NewFamilyInfo);
                        }
                        // Quell Family nur in Teilen anders oder neue Entries.
                        else
                        {
                            // The family already exists in the target. Every source firmware goes
                            // to CopyFirmwareFile, which copies only those flagged as different.
                            OsMonitorParameterFamilyInformation NewFamilyInfo = _TargetInformation.FileList.Families[DirName];
                            foreach (OsMonitorParameterFirmwareInformation FirmwareInfo in FamilyInfo.Firmwares.Values)
                            {
                                if (_AbortToken)
                                {
                                    OnCopyEnd("Copy Abort ...", ref _SourceInformation, ref _TargetInformation);
                                    _IsRunning = false;
                                    return;
                                }
                                if (CopyFirmwareFile(FirmwareInfo, NewDir, ref NewFamilyInfo))
                                {
                                    i++;
                                    OnCopyProgress("Copy File " + i + "/" + count, FirmwareInfo);
                                }
                                else
                                {
                                    OnCopyError("Copy of file " + FirmwareInfo.FileInfo.Name + " failed.", ref _SourceInformation, ref _TargetInformation, FirmwareInfo);
                                }
                            }
                        }
                    }
                    // nur die Dateien  sind anders, nur die Destinations
                    else
                    {
                        // The family itself is unchanged, so only firmwares flagged as different
                        // are passed on. Unchanged firmwares therefore do not advance the progress
                        // count in this branch.
                        OsMonitorParameterFamilyInformation NewFamilyInfo = _TargetInformation.FileList.Families[DirName];
                        foreach (OsMonitorParameterFirmwareInformation FirmwareInfo in FamilyInfo.Firmwares.Values)
                        {
                            if (_AbortToken)
                            {
                                OnCopyEnd("Copy Abort ...", ref _SourceInformation, ref _TargetInformation);
                                _IsRunning = false;
                                return;
                            }
                            if (FirmwareInfo.IsDifferent)
                            {
                                if (CopyFirmwareFile(FirmwareInfo, NewDir, ref NewFamilyInfo))
                                {
                                    i++;
                                    OnCopyProgress("Copy File " + i + "/" + count, FirmwareInfo);
                                }
                                else
                                {
                                    OnCopyError("Copy of file " + FirmwareInfo.FileInfo.Name + " failed.", ref _SourceInformation, ref _TargetInformation, FirmwareInfo);
                                }
                            }
                        }
                    }
                }
            }
            // Reached after a normal run, and also when the source or target was missing.
            OnCopyEnd("--> Copy of file finished.", ref _SourceInformation, ref _TargetInformation);
            _IsRunning = false;
        }
        /// <summary>
        /// Only a firmware flagged as different is copied; others return true at once. TargetDir is
        /// created if missing, and a new firmware entry is built with Targetfamily as parent, so
        /// its FileInfo lies in that family's directory. The file is copied there with overwrite.
        /// Only after a successful copy is the entry stored in the family's Firmwares under its
        /// uppercased name and the family marked with NewUpdateEntries. A failed copy returns false
        /// and leaves the family unchanged.
        /// </summary>
        private bool CopyFirmwareFile(OsMonitorParameterFirmwareInformation SourceFirmware, DirectoryInfo TargetDir, ref OsMonitorParameterFamilyInformation Targetfamily)
        {
            if (SourceFirmware.IsDifferent)
            {
                if (!TargetDir.Exists)
                {
                    TargetDir.Create();
                }
                FileInfo overwritefile = SourceFirmware.FileInfo;
                // neuen Firmware-Entry für die Ziel-Family erzeugen
                OsMonitorParameterFirmwareInformation NewFirmwareInfo = new OsMonitorParameterFirmwareInformation(Targetfamily, SourceFirmware);
                NewFirmwareInfo.SetXmlHelper(ref _TargetInformation.XmlHelper);
                if (CopyFile(overwritefile, NewFirmwareInfo.FileInfo))
                {
                    // neuen FirmwareEntry zum Information-Entry hinzufügen
                    Targetfamily.Firmwares[NewFirmwareInfo.Name.ToUpper()] = NewFirmwareInfo;
                    // Family als geändert markieren
                    Targetfamily.NewUpdateEntries = true;
                }
                else
                {
                    return false;
                }
            }
            // True is returned when the copy succeeded or the firmware was skipped.
            return true;
        }
        /// <summary>
        /// Kopiert eine Datei von Source nach Target .
        /// </summary>
        /// <param name="Source"></param>
        /// <param name="Target"></param>
        /// <returns></returns>
        private bool CopyFile(FileInfo Source, FileInfo Target)
        {
            // A missing source gives false, and any exception from the copy is also turned into
            // false. Target.ToString() gives the path the FileInfo was created with, and an
            // existing file there is overwritten.
            try
            {
                if (!Source.Exists)
                {
                    return false;
                }
                Source.CopyTo(Target.ToString(), true);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Kopiert den Inhalt eines Verzeichnisses einschließlich der Unterverzeichnisse in ein anderes Verzeichnis.
        /// </summary>
        /// <param name="Source">Verzeichnis </param>
        /// <param name="Target"></param>
        /// <param name="WithSubDirs">Auch Unterverzeichnisse</param>
        /// <returns>true, wenn beide Verzeichnisse existieren</returns>
        private bool CopyDirectory(DirectoryInfo Source, DirectoryInfo Target, bool WithSubDirs)
        {
            // Returns false without copying if either directory is null or does not exist.
            // Otherwise files are copied first. With WithSubDirs, each subdirectory is then
            // created in Target as needed and copied recursively. File failures are only reported
            // as NOT Copy progress events, so the return value only tells whether both top-level
            // directories exist.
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
            // zuerst die Dateien
            FileInfo[] files = Source.GetFiles();
            if (files != null)
            {
                foreach (FileInfo file in files)
                {
                    string name = file.Name;
                    FileInfo newFileInfo = new FileInfo(Path.Combine(Target.FullName, name));
                    if (CopyFile(file, newFileInfo))
                    {
                        OnCopyProgress("Copy File " + file.Name, newFileInfo);
                    }
                    else
                    {
                        OnCopyProgress("NOT Copy File " + file.Name, newFileInfo);
                    }
                }
            }
            // nun die subverzeichnisse
            if (WithSubDirs)
            {
                DirectoryInfo[] subdirs = Source.GetDirectories();
                if (subdirs != null)
                {
                    foreach (DirectoryInfo subdir in subdirs)
                    {
                        string name = subdir.Name;
                        DirectoryInfo newDirInfo = new DirectoryInfo(Path.Combine(Target.FullName, name));
                        if (!newDirInfo.Exists)
                        {
                            newDirInfo.Create();
                            string fullname = newDirInfo.FullName;
                            // A fresh DirectoryInfo reads the file system again. That way the
                            // Exists check at the start of the recursive call sees the new
                            // directory, rather than the state cached before Create.
                            newDirInfo = new DirectoryInfo(fullname);
                        }
                        OnCopyProgress("Copy directory " + subdir.Name, newDirInfo);
                        CopyDirectory(subdir, newDirInfo, WithSubDirs);
                    }
                }
            }
            return true;
        }
    }
}
