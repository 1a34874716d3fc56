/*
 * Carries a firmware name with an event; the parameterless constructor leaves it as an empty
 * string, and the other stores the given name.
 */
using System;

namespace melleria.Os32PlugIns.FreeParameterInfo
{

    public class FirmwareChangedEventArgs : EventArgs
    {
        private string _FirmwareName = "";

        public string FirmwareName
        {
            get { return _FirmwareName; }
        }

        public FirmwareChangedEventArgs ( ) 
        {
        }

         public FirmwareChangedEventArgs(string Name)
        {
            _FirmwareName = Name;
        }
        
    }
}
