/*
 * Finds and tracks the helper programs that sit beside the application. Setting ParentDirectory
 * scans its subfolders for tool configuration files and fills one shared ExternalTools list. Init,
 * which both constructors run, points the update, download and updater-config tools at fixed
 * folders next to the running executable. The Check methods then confirm that such a folder holds
 * every file its tool needs before the caller relies on it.
 */
using System.IO;
using System.Windows.Forms;

namespace melleria.ExternalTools
{
    public class ExternalToolHandler
    {
        #region properties

        /// <summary>
        /// Root folder scanned for tools; stays null until ParentDirectory is given a path that
        /// exists, and LoadTools does nothing while it is null.
        /// </summary>
        private DirectoryInfo _ExternalToolDir = null;
        private string _parentDirectory = "";
        private ToolStripMenuItem _ParentMenu = null;
        /// <summary>
        /// Single list instance for the handler's lifetime; LoadTools empties and refills it rather
        /// than replacing it, so references taken from ExternalToolList stay current.
        /// </summary>
        private ExternalTools _ExternalTools = new ExternalTools();

        private UpdateTool _UpdateTool = new UpdateTool();
        private DirectoryInfo _UpdateDir = null;

        private DownloadExternalTools _DownloadTools = new DownloadExternalTools();
        private DirectoryInfo _DownloadDir = null;
        
        /// <summary>
        /// Folder shared by both updater-config tools below; Init gives them the same path.
        /// </summary>
        private DirectoryInfo _UpdaterConfigFilesDir = null;
        private UpdaterConfigFilesTool _UpdaterConfigFilesTool = new UpdaterConfigFilesTool();
        private UpdaterConfigFilesToolAsAdmin _UpdaterConfigFilesToolAsAdmin = new UpdaterConfigFilesToolAsAdmin();

        #endregion

        #region public properties

        public string ParentDirectory
        {
            get
            {
                return _parentDirectory;
            }
            set
            {
                // The raw string is kept even when the folder is missing, so the getter returns
                // whatever was last set.
                _parentDirectory = value;
                if (Directory.Exists(_parentDirectory))
                {
                    _ExternalToolDir = new DirectoryInfo(_parentDirectory);
                    // A rescan happens on every assignment of an existing folder, replacing the
                    // previous list.
                    LoadTools();
                }
                else
                {
                    // Only the folder reference is dropped here; tools loaded from an earlier
                    // folder remain in the list.
                    _ExternalToolDir = null;
                }
            }
        }

        public ToolStripMenuItem ParentMenu
        {
            get
            {
                return _ParentMenu;
            }
            set
            {
                _ParentMenu = value;
            }
        }

        public ExternalTools ExternalToolList
        {
            get
            {
                return _ExternalTools;
            }
        }

        public UpdateTool UpdateTool
        {
            get
            {
                return _UpdateTool;
            }
        }

        public DirectoryInfo UpdateDirectory
        {
            get
            {
                return _UpdateDir;
            }
        }

        /// <summary>
        /// Forwards straight to the update tool's menu item, so no separate field holds this menu.
        /// </summary>
        public ToolStripMenuItem ParentUpdateMenu
        {
            get
            {
                return _UpdateTool.MenuItem;
            }
            set
            {
                _UpdateTool.MenuItem = value;
            }
        }

        public DownloadExternalTools DownloadTools
        {
            get
            {
                return _DownloadTools;
            }
        }


        public DirectoryInfo UpdaterConfigFilesDirectory
        {
            get
            {
                return _UpdaterConfigFilesDir;
            }
        }

        public UpdaterConfigFilesTool UpdaterConfigFilesTool
        {
            get
            {
                return _UpdaterConfigFilesTool;
            }
        }


        public UpdaterConfigFilesToolAsAdmin UpdaterConfigFilesToolAsAdmin
        {
            get
            {
                return _UpdaterConfigFilesToolAsAdmin;
            }
        }

        #endregion

        #region ctor

        public ExternalToolHandler()
        {
            Init();
        }

        public ExternalToolHandler(ToolStripMenuItem ParentMenu, string ParentDirectory)
        {
            this.ParentMenu = ParentMenu;
            // Assigning through the property rather than the field triggers the folder check and
            // tool scan before Init runs.
            this.ParentDirectory = ParentDirectory;            
            Init();
        }

        #endregion

        private void Init()
        {
            FileInfo fi = new FileInfo(Application.ExecutablePath);

            // DirectoryInfo does not require the folder to exist; its presence is tested later, in
            // CheckDownloadTool and CheckUpdaterConfigFilesTool.
            _UpdateDir = new DirectoryInfo(fi.DirectoryName + "\\updater");
            _UpdateTool.Path = _UpdateDir.FullName;

            _DownloadDir = new DirectoryInfo(fi.DirectoryName + "\\DownloadTool");
            _DownloadTools.Path = _DownloadDir.FullName;

            _UpdaterConfigFilesDir = new DirectoryInfo(fi.DirectoryName + "\\update");
            _UpdaterConfigFilesTool.Path = _UpdaterConfigFilesDir.FullName;
            // The normal and the administrator variant of the config tool deliberately share one
            // folder.
            _UpdaterConfigFilesToolAsAdmin.Path = _UpdaterConfigFilesDir.FullName;
        }

        /// <summary>
        /// Looks exactly one level down: each direct subfolder of the root may supply one tool
        /// through a file with this fixed name, and files deeper down or in the root itself are
        /// ignored.
        /// </summary>
        private void LoadTools()
        {
            if (null != _ExternalToolDir)
            {
                _ExternalTools.Clear();
                foreach (DirectoryInfo di in _ExternalToolDir.EnumerateDirectories())
                {
                    // Folder access errors during enumeration are not caught here and propagate to
                    // whoever set ParentDirectory.
                    foreach (FileInfo fi in di.EnumerateFiles("Os60_ExternalTool.xml", SearchOption.TopDirectoryOnly))
                    {
                        ExternalTool tool = new ExternalTool();
                        // The tool is keyed by its Name when added, so a tool whose name is empty
                        // or already present is silently skipped by Add.
                        tool.ConfigFile = fi.FullName;
                        _ExternalTools.Add(tool);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when at least one loaded tool accepts the unit; with no tools loaded it is
        /// false.
        /// </summary>
        public bool CheckUnitList(string unit)
        {
            return _ExternalTools.CheckUnitList(unit);
        }

        /// <summary>
        /// Returns true only when the download folder exists and holds all four required files; the
        /// first missing item ends the check with false, so the order of the tests does not change
        /// the result.
        /// </summary>
        public bool CheckDownloadTool()
        {
            if (!_DownloadDir.Exists)
            {
                return false;
            }
            else
            {
                // Paths are joined with a backslash, which ties these checks to Windows path
                // syntax.
                FileInfo fi = new FileInfo(_DownloadDir.FullName + "\\DownloadTool.exe");
                if (!fi.Exists)
                {
                    return false;                   
                }
                else
                {
                    fi = new FileInfo(_DownloadDir.FullName + "\\controls.dll");
                    if (!fi.Exists)
                    {
                        return false;
                    }
                    else
                    {
                        fi = new FileInfo(_DownloadDir.FullName + "\\SharpZipLib.dll");
                        if (!fi.Exists)
                        {
                            return false;
                        }
                        else
                        {
                            fi = new FileInfo(_DownloadDir.FullName + "\\Os_DownloadTool.xml");
                            if (!fi.Exists)
                            {
                                return false;
                            }
                            else
                                return true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern as CheckDownloadTool, but requires five files in the update folder,
        /// including a license text next to the library it covers.
        /// </summary>
        public bool CheckUpdaterConfigFilesTool()
        {
            if (!_UpdaterConfigFilesDir.Exists)
            {
                return false;
            }
            else
            {
                FileInfo fi = new FileInfo(_UpdaterConfigFilesDir.FullName + "\\OsUpdateTool.exe");
                if (!fi.Exists)
                {
                    return false;
                }
                else
                {
                    fi = new FileInfo(_UpdaterConfigFilesDir.FullName + "\\OsUpdate.xml");
                    if (!fi.Exists)
                    {
                        return false;
                    }
                    else
                    {
                        fi = new FileInfo(_UpdaterConfigFilesDir.FullName + "\\Os_ExternalTool.xml");
                        if (!fi.Exists)
                        {
                            return false;
                        }
                        else
                        {
                            fi = new FileInfo(_UpdaterConfigFilesDir.FullName + "\\SharpZipLib.dll");
                            if (!fi.Exists)
                            {
                                return false;
                            }
                            else
                            {
                                fi = new FileInfo(_UpdaterConfigFilesDir.FullName + "\\LICENSE_SharpZipLib.txt");
                                if (!fi.Exists)
                                {
                                    return false;
                                }
                                else
                                    return true;
                            }
                        }
                    }
                }
            }
        }
    }
}
