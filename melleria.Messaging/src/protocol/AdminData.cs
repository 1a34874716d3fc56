using melleria.Messaging;

namespace melleria.protocol
{
    public enum eAdminMessageCmds
    {
        AdminCmdOpen,
        AdminCmdClose,
        AdminCmdSetConfigurationName,
        AdminCmdSetupConfigInit,
        AdminCmdSetupConfigStandard,
        AdminCmdGetCurentState,
        AdminCmdGetCurrentCommunicationSpeedState,
        AdminCmdChangeToCommunicationSpeedFast,
        AdminCmdChangeToCommunicationSpeedStandard
    }

    /// <summary>
    /// A command to the device plug-in itself, and its answer: the same command with the answer
    /// text in Data and whether it was carried out.
    /// </summary>
    public class AdminData : IMessageDataInfo
    {
        private eAdminMessageCmds mCmd;
        private string mData;
        private bool mIsSuccessful;

        public eAdminMessageCmds Cmd { get { return mCmd; } }
        public string Data { get { return mData; } }
        public bool IsSuccessful { get { return mIsSuccessful; } }
        public eMessageDataType MessageDataType { get { return eMessageDataType.AdminMessageData; } }

        public AdminData(eAdminMessageCmds Cmd, string Data)
            : this(Cmd, Data, false)
        {
        }

        public AdminData(eAdminMessageCmds Cmd, string Data, bool IsSuccessful)
        {
            mCmd = Cmd;
            mData = Data;
            mIsSuccessful = IsSuccessful;
        }
    }
}
