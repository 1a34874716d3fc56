/*
 * Holds sMonitorInfo values in a list exposed directly as MonitorInfos. Add appends without checks
 * and returns the new count. There is no indexer, so callers read entries through the list.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace melleria.Os32PlugIns.UnitPlugIns.NewFirmwareStructure
{
    public class MonitorInfoData
    {
        public int Count
        {
            get { return _MonitorInfos.Count; }
        
        }

        public List<sMonitorInfo> MonitorInfos
        {
            get { return _MonitorInfos; }      
        }

        List<sMonitorInfo> _MonitorInfos = new List<sMonitorInfo>();

        public MonitorInfoData(): base()
        {
            _MonitorInfos.Clear();
        }

        public void Clear()
        {
            _MonitorInfos.Clear();
        }

        public int Add(sMonitorInfo newentry)
        {
            _MonitorInfos.Add(newentry);

            return _MonitorInfos.Count;
        }
    }
}
