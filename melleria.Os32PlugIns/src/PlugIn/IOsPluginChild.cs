using System.Windows.Forms;
using melleria.Os32PlugIns.Wrapper;

namespace melleria.PlugIn
{
    /// <summary>
    /// An Os32 plug-in held by the host's root plug-in: the host hands it the unit's wrapper,
    /// initialises it after a connect, drives its CycleUpdate and shows its Interface.
    /// </summary>
    public interface IOsPluginChild
    {
        string Name { get; set; }

        /// <summary>
        /// Only active children are cycled.
        /// </summary>
        bool IsActive { get; set; }

        OsPlugInBase Parent { get; set; }

        /// <summary>
        /// The plug-in's view; the host shows it through its ShowTool.
        /// </summary>
        UserControl Interface { get; set; }

        eChildState State { get; }

        IOsPluginChild Container { get; set; }

        void SetFileWrapper(ref Os32FileWrapper Source);

        /// <summary>
        /// Reads what the plug-in needs from the connected unit.
        /// </summary>
        bool Init();

        bool CycleUpdate();

        void SetGroupName(string Name);

        void Clear();
    }

    /// <summary>
    /// Marks a plug-in that the user opens as a tool (its view).
    /// </summary>
    public interface IOsPluginTool
    {
    }

    /// <summary>
    /// The states the plug-ins give their children; each plug-in uses its own names.
    /// </summary>
    public enum eChildState
    {
        Undefined,
        NoState,
        None,
        none,
        Unknown,
        Created,
        Init,
        init,
        Initialize,
        Initializing,
        IsLoading,
        Idle,
        cIdle,
        Ready,
        Operational,
        Active,
        Connected,
        running,
        stop,
        Absent,
        IsInactive,
        IsExecuting,
        IsNotAvailable,
        eState_none,
        eState_init,
        eState_full
    }
}
