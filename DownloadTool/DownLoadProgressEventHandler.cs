using System;

namespace melleria.DownloadTool
{
    /// <summary>
    /// Repräsentiert den Delegate zu der Behandlung des Ereignis eines Fortschritts beim Down-Load
    /// </summary>
    public delegate void DownLoadProgressEventHandler(Object sender, DownLoadProgressArgs e);
}
