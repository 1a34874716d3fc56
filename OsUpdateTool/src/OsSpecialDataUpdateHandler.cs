/*
 * Holds the state of a special-data update: a source and a target OsSpecialDataInformation, both
 * created with the handler, and an update-data object that starts null and is assigned from
 * outside.
 */
using System.CodeDom;
using System.Net.Sockets;


namespace melleria.Update
{
    public class OsSpecialDataUpdateHandler
    {
        private const string _FileListName = "OsSpecialDataFileList.xml";

        private OsSpecialDataInformation _SourceConfig = new OsSpecialDataInformation();
        public OsSpecialDataInformation SourceConfig
        {
            get { return _SourceConfig; }
        }
        private OsSpecialDataInformation _TargetConfig = new OsSpecialDataInformation();
        public OsSpecialDataInformation TargetConfig
        {
            get { return _TargetConfig; }
        }

        /// <summary>
        /// Null until a caller assigns it through the setter.
        /// </summary>
        private SpecialDataFileUpdateData _SpecialDataFileUpdateData = null;
        public SpecialDataFileUpdateData SpecialDataFileUpdateData
        {
            get { return _SpecialDataFileUpdateData; }
            set { _SpecialDataFileUpdateData = value; }
        }


        public OsSpecialDataUpdateHandler()
        {

        }

    }
}
