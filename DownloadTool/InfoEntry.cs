/*
 * A mutable name/value pair, used for the attributes copied from XML. Without arguments, the name
 * is the type name and the value is empty.
 */
namespace melleria.DownloadTool {
    public class InfoEntry {

        // =====================================================================
        #region attributes
        private string _Name = "InfoEntry";
        private string _Value = "";

        #endregion


        // =====================================================================
        #region construction
        public InfoEntry() {
        }


        /// <summary>
        /// Both values are stored as given, null included.
        /// </summary>
        public InfoEntry(string Name, string Value) {
            _Name = Name;
            _Value = Value;
        }

        #endregion


        #region Properties

        public string Name {
            get { return _Name; }
            set { _Name = value; }
        }

        public string Value {
            get { return _Value; }
            set { _Value = value; }
        }


        #endregion

    }
}
