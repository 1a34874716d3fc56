using System;

namespace melleria.PlugIn
{
    public enum ChangeBindingCmd
    {
        Unbind,
        Bind
    }

    /// <summary>
    /// Without a list the binding is released; with one it is bound to that list.
    /// </summary>
    public class BindingChangedArgs : EventArgs
    {
        public ChangeBindingCmd ChangingTo { get; private set; }

        public object BindingList { get; private set; }

        public BindingChangedArgs()
        {
            ChangingTo = ChangeBindingCmd.Unbind;
        }

        public BindingChangedArgs(object BindingList)
        {
            ChangingTo = ChangeBindingCmd.Bind;
            this.BindingList = BindingList;
        }
    }

    public interface IBindable
    {
        bool IsBindable { get; }
    }

    /// <summary>
    /// A plug-in whose values others bind to; it takes their BindingChanged events.
    /// </summary>
    public interface IPluginBinderSource
    {
        bool IsBinded { get; }

        void BindingChanged(object sender, BindingChangedArgs e);
    }

    /// <summary>
    /// A plug-in that binds to a source: subscribing to BindingChanged binds it.
    /// </summary>
    public interface IPluginBinderTarget
    {
        bool IsBindable { get; }

        bool IsBinded { get; }

        event EventHandler<BindingChangedArgs> BindingChanged;
    }
}
