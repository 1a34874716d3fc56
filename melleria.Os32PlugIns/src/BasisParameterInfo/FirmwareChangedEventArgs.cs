/*
 * Carries a firmware name as event data. The parameterless constructor leaves FirmwareName as an
 * empty string, not null.
 */
using System;

namespace melleria.Os32PlugIns.BasisParameterInfo
{
    public class FirmwareChangedEventArgs : EventArgs
    {
        private string _FirmwareName = "";

        public string FirmwareName
        {
            get { return _FirmwareName; }
        }
        public FirmwareChangedEventArgs()
        {

        }
        public FirmwareChangedEventArgs(string Name)
        {
            _FirmwareName = Name;
        }
    }
}
