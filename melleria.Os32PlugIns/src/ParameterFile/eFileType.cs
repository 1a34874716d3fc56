namespace melleria.Os32PlugIns.ParameterFile
{
    /// <summary>
    /// The kind of a job file, taken from its extension: .xml Os32 data, .par parameter file.
    /// </summary>
    public enum eFileType
    {
        cUnknownFile,
        cXmlFile,
        cParFile
    }
}
