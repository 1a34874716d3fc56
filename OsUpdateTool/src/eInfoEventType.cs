namespace melleria.Update
{
    /// <summary>
    /// Info-Typen die an die aufrufende Komponente weitergeleitet werden
    /// </summary>
    public enum eInfoEventType
    {
        /// <summary>
        /// Es wurde einer abgerbrochen
        /// </summary>
        IsErrorInfo = 0,


        /// <summary>
        /// Es wird nur der Fortschritt gemeldet
        /// </summary>
        IsProgressInfo = 1,


        /// <summary>
        /// Es wurde nur der Abschluss bekanntgegeben
        /// </summary>
        IsEndInfo = 2

    }
}
