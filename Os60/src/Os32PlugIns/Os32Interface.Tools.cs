using melleria.ExternalTools;

namespace melleria.Os32PlugIns
{
    public partial class Os32Interface
    {
        /// <summary>
        /// A tool that needs the unit's serial line (precondition DISCONNECTING) gets it: the
        /// host disconnects before the tool starts.
        /// </summary>
        public void PreStartExternalTool(ExternalTool Tool)
        {
            DisConnecting();
        }

        public void PreStartUpdateTool(ExternalTool Tool)
        {
            DisConnecting();
        }

        public void PreStartDownloadExternalTool(ExternalTool Tool)
        {
            DisConnecting();
        }
    }
}
