/*
 * Holds a source and a target monitor-parameter configuration and loads each one from its own file
 * list. Each load method checks that the file exists, clears the matching configuration, loads it
 * with IsSource or IsTarget, and then prunes entries whose firmware files are missing.
 * MonitorParameterFileUpdateData is only stored and returned here.
 */
using System.IO;
using System.Windows.Forms;

namespace melleria.Update
{
    public class OsMonitorParameterUpdateHandler
    {
        private FileInfo _SourceFileList = null;
        private FileInfo _TargetFileList = null;

        private OsMonitorParameterInformation _SourceConfig = new OsMonitorParameterInformation();
        private OsMonitorParameterInformation _TargetConfig = new OsMonitorParameterInformation();

        public OsMonitorParameterInformation SourceConfig
        {
            get { return _SourceConfig; }
        }

        public OsMonitorParameterInformation TargetConfig
        {
            get { return _TargetConfig; }
        }

        private MonitorParameterFileUpdateData _MonitorParameterFileUpdateData = null;

        public OsMonitorParameterUpdateHandler()
        {
           
        }


        /// <summary>
        /// A missing file returns false without touching SourceConfig. A failed Load returns false
        /// after Clear, so SourceConfig is left without families and CheckingData is skipped.
        /// </summary>
        public bool LoadSourceFileListe(FileInfo SourcetFileList)
        {
            if (SourcetFileList == null) return false;
            if (!SourcetFileList.Exists) return false;
            _SourceFileList = new FileInfo(SourcetFileList.FullName);
            
            _SourceConfig.Clear();
            if (!_SourceConfig.Load(_SourceFileList, eVerwendungsType.IsSource)) return false;
            _SourceConfig.CheckingData();

            return true;
        }

        public bool LoadTargetFileListe(FileInfo TargetFileList)
        {
            if (TargetFileList == null) return false;
            if (!TargetFileList.Exists) return false;
            _TargetFileList = new FileInfo(TargetFileList.FullName);

            _TargetConfig.Clear();
            if (!_TargetConfig.Load(_TargetFileList, eVerwendungsType.IsTarget)) return false;
            _TargetConfig.CheckingData();

            return true;
        }

        public MonitorParameterFileUpdateData MonitorParameterFileUpdateData
        {
	        get { return _MonitorParameterFileUpdateData;}
	        set { _MonitorParameterFileUpdateData = value;}
        }

        
    }
   
}
