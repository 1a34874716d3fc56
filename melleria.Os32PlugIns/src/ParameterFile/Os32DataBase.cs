using System.Xml;
using melleria.Os32PlugIns.Input;
using melleria.Os32PlugIns.Output;
using melleria.Os32PlugIns.ParameterInfo;
using melleria.Os32PlugIns.UnitInfo;

namespace melleria.Os32PlugIns.ParameterFile
{
    /// <summary>
    /// The data of one unit in a job file (FileEntry): references to its unit information,
    /// parameter list, inputs and outputs, which other containers may share, and the operator's
    /// information. Key is the file's full path. In XML it is the element Os32Data with Comment,
    /// UnitInfoList and ParameterList.
    /// </summary>
    public class Os32DataBase
    {
        private string mKey = string.Empty;
        private object mParent = null;
        private Inputs mInputs = null;
        private OutputsBase mOutputs = null;
        private ParameterListeBase mParameterListe = null;
        private UnitInfosBase mUnitInfos = null;
        private OperatorInformation mOperatorInfo = new OperatorInformation();

        public string Key
        {
            get { return mKey; }
            set { mKey = value; }
        }

        /// <summary>
        /// The FileEntry that owns the container.
        /// </summary>
        public object Parent
        {
            get { return mParent; }
            set { mParent = value; }
        }

        public Inputs Inputs
        {
            get { return mInputs; }
            set { mInputs = value; }
        }

        public OutputsBase Outputs
        {
            get { return mOutputs; }
            set { mOutputs = value; }
        }

        public ParameterListeBase ParameterListe
        {
            get { return mParameterListe; }
            set { mParameterListe = value; }
        }

        public UnitInfosBase UnitInfos
        {
            get { return mUnitInfos; }
            set { mUnitInfos = value; }
        }

        public OperatorInformation OperatorInfo
        {
            get { return mOperatorInfo; }
            set { mOperatorInfo = value; }
        }

        /// <summary>
        /// True while the container points to none of the unit's data objects.
        /// </summary>
        public bool IsEmpty
        {
            get { return mInputs == null && mOutputs == null && mParameterListe == null && mUnitInfos == null; }
        }

        /// <summary>
        /// Drops the references to the unit's data and the operator's information; Key and Parent
        /// stay.
        /// </summary>
        public void Clear()
        {
            mInputs = null;
            mOutputs = null;
            mParameterListe = null;
            mUnitInfos = null;
            mOperatorInfo = new OperatorInformation();
        }

        #region XML
        /// <summary>
        /// Fills the unit information and parameter list the container holds from an Os32Data
        /// element; false when one of them finds no element of its own.
        /// </summary>
        public bool LoadXml(XmlNode XmlRoot)
        {
            if (XmlRoot == null)
                return false;

            XmlNode Comment = XmlRoot["Comment"];
            if (Comment != null)
                mOperatorInfo.Comment = Comment.InnerText;

            bool Result = true;
            if (mUnitInfos != null)
                Result &= mUnitInfos.LoadXml(XmlRoot["UnitInfoList"]);
            if (mParameterListe != null)
                Result &= mParameterListe.LoadXml(XmlRoot["ParameterList"]);
            return Result;
        }

        public XmlNode GetXml(XmlDocument XmlDoc)
        {
            XmlNode Root = XmlDoc.CreateElement("Os32Data");
            XmlNode Comment = XmlDoc.CreateElement("Comment");
            Comment.InnerText = mOperatorInfo.Comment;
            Root.AppendChild(Comment);
            if (mUnitInfos != null)
                Root.AppendChild(mUnitInfos.GetXml(XmlDoc));
            if (mParameterListe != null)
                Root.AppendChild(mParameterListe.GetXml(XmlDoc));
            return Root;
        }
        #endregion
    }
}
