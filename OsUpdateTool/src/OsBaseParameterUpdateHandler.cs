/*
 * Holds the source and target parameter configurations for an update and loads each from an XML
 * file list. Each load checks that the file exists, clears the previous configuration, loads with
 * IsSource or IsTarget as the usage type, and then runs CheckingData on the result. The
 * update-data object is only stored and exposed through a property.
 */
using System.IO;

namespace melleria.Update
{
    public class OsBaseParameterUpdateHandler
    {
        private const string _FileListName = "OsBaseParameterFileList.xml";

        public OsBaseParameterInformation SourceConfig
        {
            get { return _SourceConfig; }
        }
        public OsBaseParameterInformation TargetConfig
        {
            get { return _TargetConfig; }
        }


        private FileInfo _SourceFileList = null;
        private FileInfo _TargetFileList = null;

        // die Image-Info
        private OsBaseParameterInformation _SourceConfig = new OsBaseParameterInformation();
        private OsBaseParameterInformation _TargetConfig = new OsBaseParameterInformation();

        private BaseParameterFileUpdateData _BaseParameterFileUpdateData = null;

        public OsBaseParameterUpdateHandler()
        {

        }

        public bool LoadSourceFileListe(FileInfo SourcetFileList)
        {
            if (SourcetFileList == null)
            {
                return false;
            }
            if (!SourcetFileList.Exists)
            {
                return false;
            }
            _SourceFileList = new FileInfo(SourcetFileList.FullName);
            // Clear runs before Load. A failed load therefore returns false with the old source
            // data already gone and _SourceFileList already pointing at the new file.
            _SourceConfig.Clear();
            if (!_SourceConfig.Load(_SourceFileList, eVerwendungsType.IsSource))
            {
                return false;
            }
            _SourceConfig.CheckingData();
            return true;
        }
        public bool LoadTargetFileListe(FileInfo TargetFileList)
        {
            if (TargetFileList == null)
            {
                return false;
            }
            if (!TargetFileList.Exists)
            {
                return false;
            }
            _TargetFileList = new FileInfo(TargetFileList.FullName);
            _TargetConfig.Clear();

            // As with the source, the target is cleared before loading, so a failed load leaves
            // the previous target data discarded.
            if (!_TargetConfig.Load(_TargetFileList, eVerwendungsType.IsTarget))
            {
                return false;
            }
            _TargetConfig.CheckingData();
            return true;
        }

        public BaseParameterFileUpdateData  BaseParameterFileUpdateData { get { return _BaseParameterFileUpdateData; } set { _BaseParameterFileUpdateData = value; } }
    }
}
