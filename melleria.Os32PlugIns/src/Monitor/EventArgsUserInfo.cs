/*
 * Passes one read-only text value as event data, which can be set only through the constructor.
 */
using System;

namespace melleria.Os32PlugIns.Monitor
{
    public class EventArgsUserInfo : EventArgs
    {
        public string UserInfo
        {
            get { return _UserInfo; }
        }
        private string _UserInfo = "";

        /// <summary>
        /// Leaves UserInfo as an empty string.
        /// </summary>
        public EventArgsUserInfo()
        {
        }
        public EventArgsUserInfo(string UserInfo)
        {
            _UserInfo = UserInfo;
        }
    }
}
