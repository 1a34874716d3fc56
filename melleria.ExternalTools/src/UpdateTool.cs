namespace melleria.ExternalTools
{
    /// <summary>
    /// The Help menu's tool that starts the program updater Os100Updater.exe in the "updater"
    /// folder next to the main program (ExternalToolHandler sets Path, the main window Arguments).
    /// </summary>
    public class UpdateTool : ExternalTool
    {
        public UpdateTool()
        {
            Program = "Os100Updater.exe";
            MenuEntry = "Update Tool";
            UnitList = "All";
            PreCondition = "DisConnecting,Disable";
            PostCondition = "ENABLE";
        }

        public override string Name
        {
            get { return "UpdateTool"; }
        }
    }
}
