using System;
using System.Collections.Generic;

namespace melleria.Os32PlugIns
{
    // The parameter binder: a plug-in that shows unit parameters (a monitor) hands its targets,
    // keyed by parameter code, to the parameter list, which binds each to the parameter of that
    // code; the parameter then reports its value and status to the target. In the namespace
    // melleria.Os32PlugIns, which all users (ParameterInfo, Monitor) see without a using.

    /// <summary>Something that binds to targets of type T.</summary>
    public interface IBinding<T>
    {
        bool IsBinded { get; }

        /// <summary>False when nothing here takes the target.</summary>
        bool Bind(T Target);

        void Unbind();
    }

    /// <summary>One target: it names a parameter code and takes that parameter's changes.</summary>
    public interface IParameterBinderTarget
    {
        string CodeValue { get; }

        void ParameterValueChanged(object sender, ParameterChangedArgs e);

        void ParameterStatusValueChanged(object sender, ParameterChangedArgs e);
    }

    /// <summary>A plug-in's targets, keyed by parameter code.</summary>
    public interface IParameterBinderTargets
    {
        Dictionary<string, IParameterBinderTarget> ValueBinders { get; }
    }

    /// <summary>A parameter value as a monitor shows it.</summary>
    public interface IMonitorParameter
    {
        int Value { get; }

        event EventHandler ValueChanged;
    }

    /// <summary>
    /// A bound parameter's new value (or status). IsInitializationValue marks the first report
    /// after binding, which the target takes even when it equals what it holds.
    /// </summary>
    public class ParameterChangedArgs : EventArgs
    {
        public ParameterChangedArgs(int Value, bool IsInitializationValue)
        {
            this.Value = Value;
            this.IsInitializationValue = IsInitializationValue;
        }

        public int Value { get; private set; }

        public bool IsInitializationValue { get; private set; }
    }
}
