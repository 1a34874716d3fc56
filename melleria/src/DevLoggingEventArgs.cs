/*
 * Event data that hands one LogEntry, read-only after construction, to event handlers.
 */
using System;
using System.Windows.Forms;

namespace melleria
{
    public class DevLoggingEventArgs : EventArgs
    {
        private LogEntry _Entry;
        public LogEntry Entry { get { return this._Entry; } }

        /// <summary>
        /// Entry stays null when built this way.
        /// </summary>
        public DevLoggingEventArgs() { }
        public DevLoggingEventArgs(LogEntry Entry)
        {
            this._Entry = Entry;
        }
    }
}
