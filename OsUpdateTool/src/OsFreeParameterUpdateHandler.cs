/*
 * Loads two free-parameter file lists, one as source and one as target, into separate
 * OsFreeParameterInformation instances, and also holds a FreeParameterFileUpdateData object for
 * callers. Each load method checks that the given file exists and keeps its own FileInfo copy. It
 * then clears the matching configuration, loads it with the source or target usage type and calls
 * CheckingData on it. The two loads share no state and may run in either order; callers read the
 * results through SourceConfig and TargetConfig.
 */
using System.IO;


namespace melleria.Update
{
    public class OsFreeParameterUpdateHandler
    {
        #region Public Properties
        /// <summary>
        /// Parameter der Source-Instanz
        /// </summary>
        public OsFreeParameterInformation SourceConfig { get { return _SourceConfig; } }

        /// <summary>
        /// Parameter der Target-Instanz
        /// </summary>
        public OsFreeParameterInformation TargetConfig { get { return _TargetConfig; } }
        #endregion

        #region private Variables
        private const string _FileListName = ("OsFreeParameterFileList.xml");

        private FileInfo _SourceFileList = null;

        private FileInfo _TargetFileList = null;

        /// <summary>
        /// Created once and reused: each load clears and refills this same instance, so a reference
        /// obtained from SourceConfig stays the current one across reloads.
        /// </summary>
        private OsFreeParameterInformation _SourceConfig = new OsFreeParameterInformation();

        private OsFreeParameterInformation _TargetConfig = new OsFreeParameterInformation();

        private FreeParameterFileUpdateData _FreeParameterFileUpdateData = null;
        #endregion

        #region Methods
        public OsFreeParameterUpdateHandler()
        {
        }


        /// <summary>
        /// Load der SourceDaten
        /// </summary>
        /// <param name="SourcetFileList"></param>
        /// <returns></returns>
        public bool LoadSourceFileListe(FileInfo SourcetFileList)
        {
            if (SourcetFileList == null) return false;
            if (!SourcetFileList.Exists) return false;

            _SourceFileList = new FileInfo(SourcetFileList.FullName);

            // Clearing before Load means a failed load leaves the source configuration empty
            // rather than holding the previous list.
            _SourceConfig.Clear();
            if (!_SourceConfig.Load(_SourceFileList, eVerwendungsType.IsSource)) return false;

            // Inhalt der Listen auf Gültigkeit der Angaben prüfen
            _SourceConfig.CheckingData();

            // True only means that the file existed and Load succeeded; CheckingData has no
            // influence on it.
            return true;
        }


        /// <summary>
        /// Load der Target-Daten
        /// </summary>
        /// <param name="TargetFileList"></param>
        /// <returns></returns>
        public bool LoadTargetFileListe(FileInfo TargetFileList)
        {
            if (TargetFileList == null) return false;
            if (!TargetFileList.Exists) return false;

            _TargetFileList = new FileInfo(TargetFileList.FullName);

            _TargetConfig.Clear();
            if (!_TargetConfig.Load(_TargetFileList, eVerwendungsType.IsTarget)) return false;

            // Inhalt der Listen auf Gültigkeit der Angaben prüfen
            _TargetConfig.CheckingData();

            return true;
        }
        #endregion


        #region Public Properties
        /// <summary>
        /// FreeParameterFileUpdateData
        /// </summary>
        public FreeParameterFileUpdateData FreeParameterFileUpdateData { get { return _FreeParameterFileUpdateData; } set { _FreeParameterFileUpdateData = value; } }
        #endregion
    }
}
