namespace melleria.Os32PlugIns.ParameterFile
{
    /// <summary>
    /// What the operator notes on a job file: the comment of a .par file's head line, kept in the
    /// Os32Data XML as its Comment element.
    /// </summary>
    public class OperatorInformation
    {
        private string mComment = string.Empty;

        public string Comment
        {
            get { return mComment; }
            set { mComment = value ?? string.Empty; }
        }
    }
}
