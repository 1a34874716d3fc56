using System;
using System.Windows.Forms;
using melleria.PlugIn;
using melleria.Os32PlugIns.UnitInfo;

namespace melleria.Os32PlugIns.Monitor
{
    /// <summary>
    /// A monitor plug-in: a host child that takes part in the safety handling and in the binding,
    /// and that is told the connected unit's type (StandardVersion) and firmware
    /// (SoftwareVersion). Containers hold their views' plug-ins as components of this type.
    /// </summary>
    public interface IMonitorPlugin : IOsPluginChild, ISafetyUnit, IPluginBinderTarget, ICloneable
    {
        UnitFamily UnitFamily { get; set; }

        /// <summary>
        /// The monitored variables; null where the plug-in has none of its own.
        /// </summary>
        Variablen Data { get; }

        void SetupFamilyName(string StandardVersion, string SoftwareVersion);
    }

    /// <summary>
    /// A monitor container: a view holding monitor views, whose menu items and tool strip items
    /// the master container merges into its own.
    /// </summary>
    public interface IOs32MonitorContainerInterface
    {
        string ContainerName { get; }

        ToolStripMenuItem Menu { get; }

        ToolStrip ToolStripMain { get; }

        IMonitorPlugin Os32MonitorPlugin { get; }

        /// <summary>
        /// The connected unit and its firmware; empty when no unit is connected.
        /// </summary>
        void Update(string Unit, string Firmware);

        bool Starting();

        bool Stopping();
    }

    /// <summary>
    /// The state of a monitor view: Down until it is set up, then Idle, Start, Run and Stop as it is
    /// started and stopped.
    /// </summary>
    public enum MonitorState
    {
        Down,
        Idle,
        Start,
        Run,
        Stop
    }

    /// <summary>
    /// The kind of a monitor unit and its file: OsMonitorType in the monitor files.
    /// </summary>
    public enum eOsMonitorType
    {
        Standard,
        Standard2,
        Safety
    }

    /// <summary>
    /// When an error bit is shown: Reserved bits are hidden.
    /// </summary>
    public enum eErrorEntryShow
    {
        Reserved,
        Always,
        ErrorOnly
    }

    public enum eAdressSize
    {
        c8Bit,
        c16Bit,
        c32Bit
    }

    public enum eDisplayFormat
    {
        Binary,
        Decimal,
        Hex
    }

    /// <summary>
    /// Monitor data made of entries of type T.
    /// </summary>
    public interface IMonitorData<T>
    {
    }

    /// <summary>
    /// A family of monitor units of type T.
    /// </summary>
    public interface IOsMonitorFamilyBase<T>
    {
    }
}
