/*
 * Exposes a tool's launch settings only through getters, so code copying another tool can read its
 * program, path, arguments, verb, conditions, menu item and plug-in without changing it.
 */
using System;
using System.Windows.Forms;

namespace melleria.ExternalTools
{
    /// <summary>
    /// What the copy constructors of the tools read from another tool.
    /// </summary>
    public interface IExternalTool
    {
        string Program { get; }
        string Path { get; }
        string ToolType { get; }
        string Arguments { get; }
        string Verb { get; }
        bool NeedAdminRight { get; }
        ToolStripMenuItem MenuItem { get; }
        object Plugin { get; }
        string PreCondition { get; }
        string PostCondition { get; }
        /// <summary>
        /// These hooks are typed against the concrete ExternalTool, not against this interface.
        /// </summary>
        Func<string, ExternalTool, bool> PreStart { get; }
        Func<string, ExternalTool, bool> PostStart { get; }
        Func<ExternalTool, bool> CheckStartCondition { get; }
        Func<string, string> GetArgumentString { get; }
    }
}
