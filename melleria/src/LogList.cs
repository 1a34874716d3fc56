using System;
using System.Collections.Generic;

namespace melleria
{
    /// <summary>
    /// collecting LogEntry objects inside of a list object
    /// </summary>
    public class LogList
    {
        /// <summary>
        /// list containing the collected LogEntry objects
        /// </summary>
        private List<LogEntry> _Entries = new List<LogEntry>();
        public List<LogEntry> Entries { get { return this._Entries; } }

        /// <summary>
        /// standard constructor
        /// </summary>
        public LogList()
        {
        }

        /// <summary>
        /// clears the LogEntry list
        /// </summary>
        public void Clear()
        {
            this._Entries.Clear();
        }

        /// <summary>
        /// adds a LogEntry object to the list if the max value isn't reached yet
        /// </summary>
        /// <param name="NewEntry">new LogEntry object</param>
        public void Add(LogEntry NewEntry)
        {
            // When the count reaches int.MaxValue the entry is silently discarded.
            if (this._Entries.Count < int.MaxValue)
            {
                // Each entry is stored as a copy numbered by its position, so ids run 0, 1, 2 and
                // any id on the passed entry is dropped. After Clear() numbering restarts at 0.
                this._Entries.Add(new LogEntry(this._Entries.Count, NewEntry));
            }
        }

        /// <summary>
        /// returns the title of a log table
        /// </summary>
        public override string ToString()
        {
            string title;
            // Column order matches LogEntry.ToString(); the titles read
            // "#;when;who;status;where;what".
            title = "#;Wann;Wer;Status;Wo;Was";
            return title;
        }
    }
}
