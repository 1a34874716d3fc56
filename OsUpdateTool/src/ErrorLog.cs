using System;
using System.Collections.Generic;

namespace melleria.Update
{
    /// <summary>
    /// An exception taken apart for the info tree: its source, type name, message and one trace
    /// entry per line of its stack trace.
    /// </summary>
    public class ErrorLog
    {
        public class TraceEntry
        {
            public TraceEntry(string entrystring)
            {
                EntryString = entrystring;
            }
            public string EntryString { get; }
        }

        public class StackTraceInfo
        {
            public List<TraceEntry> Entries { get; } = new List<TraceEntry>();
        }

        public ErrorLog(Exception ex)
        {
            Source = ex.Source;
            Type = ex.GetType().Name;
            Message = ex.Message;
            if (ex.StackTrace != null)
            {
                foreach (string line in ex.StackTrace.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    Trace.Entries.Add(new TraceEntry(line.Trim()));
                }
            }
        }

        public string Source { get; }
        public string Type { get; }
        public string Message { get; }
        public StackTraceInfo Trace { get; } = new StackTraceInfo();
        public int Count
        {
            get { return Trace.Entries.Count; }
        }
    }
}
