using System;

namespace melleria.Update
{
    /// <summary>
    /// Sent when a download finishes, carrying the stream of the written file.
    /// </summary>
    public class DownLoadEndEventArgs:System.EventArgs
    {
        /// <summary>
        /// Der Stream der gedownloadeten Datei
        /// </summary>
        public System.IO.Stream DestStream { get { return _Stream; } }


        /// <summary>
        /// Das Datum und die Uhrzeit des Downloadabschlusses
        /// </summary>
        public string LogTime { get { return _LogTime; } }

        /// <summary>
        /// The stream is handed over as given; this class neither opens nor closes it.
        /// </summary>
        System.IO.Stream _Stream = null;
        string _LogTime = "";

        public DownLoadEndEventArgs(System.IO.Stream DestStream,string LogTime)
        {
            _Stream = DestStream;
            _LogTime = LogTime;
        }
    }
}
