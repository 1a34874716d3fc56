/*
 * Collects sMonitor values in a directly exposed list. Add appends without checks and returns the
 * resulting count, one past the new entry's index.
 */
using System.Collections.Generic;


namespace melleria.Os32PlugIns.UnitPlugIns.NewFirmwareStructure
{
    public class MonitorTestData
    {
        public int Count
        {
            get { return _Monitors.Count; }
        
        }

        public List<sMonitor> Monitors
        {
            get { return _Monitors; }
        
        }

        List<sMonitor> _Monitors = new List<sMonitor>();
        
        
		public MonitorTestData():base()
		{
            _Monitors.Clear();
		}

        public void Clear()
        {
           _Monitors.Clear();
        }

        public int Add(sMonitor newentry)
        {
            _Monitors.Add(newentry);

            return _Monitors.Count;
        }
    }
}
