using System.Collections.Generic;

namespace melleria.PlugIn
{
    /// <summary>
    /// The root plug-in of a host: it owns the children and is their Parent.
    /// </summary>
    public abstract class OsPlugInBase
    {
        private List<IOsPluginChild> _Children = new List<IOsPluginChild>();

        public string Name { get; set; }

        public List<IOsPluginChild> Children
        {
            get { return _Children; }
        }

        public virtual void AddChild(IOsPluginChild Child)
        {
            Child.Parent = this;
            _Children.Add(Child);
        }
    }
}
