/*
 * Exposes facts about the running process, the user and the system folders. The simple properties
 * read Environment live on every call. The folder paths, in contrast, are captured once into an
 * sSpecialFolder value when the object is built, so later changes to them are not seen. The two
 * X86 helpers choose between the 32-bit and native program folders depending on whether the
 * operating system is 64-bit.
 */
using System;

namespace melleria.Tools {
    public class EnvironmentInformation {

        /// <summary>
        /// Built with a name, so that its constructor fills every path; a default sSpecialFolder
        /// would hold only nulls.
        /// </summary>
        private sSpecialFolder _sSpecialFolder = new sSpecialFolder("EnvironmentInformation");

        public EnvironmentInformation() {

        }


        public string CurrentDirectory {
            // The current directory can change while the program runs, so two reads may differ.
            get { return Environment.CurrentDirectory; }
        }

        public bool Is64BitOperatingSystem {
            get { return Environment.Is64BitOperatingSystem; }
        }

        /// <summary>
        /// A 32-bit process on a 64-bit system gives false here but true from
        /// Is64BitOperatingSystem.
        /// </summary>
        public bool Is64BitProcess {
            get { return Environment.Is64BitProcess; }
        }

        public string SystemDirectory {
            get { return Environment.SystemDirectory; }
        }

        public string UserDomainName {
            get { return Environment.UserDomainName; }
        }

        public string UserName {
            get { return Environment.UserName; }
        }

        public string GetProgramFilesX86Path() {
            // On a 64-bit system the x86 folder is returned; otherwise the regular program folder,
            // the only one a 32-bit system has.
            if (Environment.Is64BitOperatingSystem) {
                return _sSpecialFolder.ProgramFilesX86;
            }
            else {
                return _sSpecialFolder.ProgramFiles;
            }
        }

        public string GetCommonProgramFilesX86Path() {
            // Same choice as in GetProgramFilesX86Path, made for the common program files folder.
            if (Environment.Is64BitOperatingSystem) {
                return _sSpecialFolder.CommonProgramFilesX86;
            }
            else {
                return _sSpecialFolder.CommonProgramFiles;
            }
        }

        public sSpecialFolder SpecialFolder {
            // Returned by value, so callers get a copy of the captured paths.
            get { return _sSpecialFolder; }
        }

        /// <summary>
        /// Value type holding a snapshot of system folder paths. Only the constructor that takes a
        /// name sets them, and nothing changes them afterwards.
        /// </summary>
        public struct sSpecialFolder {
            private string _Name;     // set in construction

            // set in construction
            private string _ApplicationData;
            private string _CommonApplicationData;
            private string _CommonDocuments;
            private string _CommonProgramFiles;
            private string _CommonProgramFilesX86;
            private string _Desktop;
            private string _DesktopDirectory;
            private string _LocalApplicationData;
            private string _MyDocuments;
            private string _ProgramFiles;
            private string _ProgramFilesX86;
            private string _UserProfile;
            private string _Windows;

            public string Name {
                get { return _Name; }
            }

            public string ApplicationData {
                get { return _ApplicationData; }
            }

            public string CommonApplicationData {
                get { return _CommonApplicationData; }
            }

            public string CommonDocuments {
                get { return _CommonDocuments; }
            }

            public string CommonProgramFiles {
                get { return _CommonProgramFiles; }
            }

            public string CommonProgramFilesX86 {
                get { return _CommonProgramFilesX86; }
            }

            public string Desktop {
                get { return _Desktop; }
            }

            public string DesktopDirectory {
                get { return _DesktopDirectory; }
            }

            public string LocalApplicationData {
                get { return _LocalApplicationData; }
            }

            public string MyDocuments {
                get { return _MyDocuments; }
            }

            public string ProgramFiles {
                get { return _ProgramFiles; }
            }

            public string ProgramFilesX86 {
                get { return _ProgramFilesX86; }
            }

            public string UserProfile {
                get { return _UserProfile; }
            }

            public string Windows {
                get { return _Windows; }
            }

            public sSpecialFolder(string Name) {
                _Name = Name;

                // GetFolderPath returns an empty string for a folder the platform does not have,
                // so any of these paths may be empty.
                _ApplicationData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                _CommonApplicationData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                _CommonProgramFiles = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles);
                _CommonProgramFilesX86 = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFilesX86);
                _CommonDocuments = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments);
                _Desktop = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                _DesktopDirectory = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
                _LocalApplicationData = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                // Personal is the same folder as MyDocuments; DownloadSource also uses it as the
                // base folder for file sources.
                _MyDocuments = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                _ProgramFiles = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
                _ProgramFilesX86 = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
                _UserProfile = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                _Windows = Environment.GetFolderPath(Environment.SpecialFolder.Windows);
            }

        }

    }
}
