using System.Drawing;
using System.Windows.Forms;

namespace melleria.Os32PlugIns.ParameterFile.Model
{
    /// <summary>
    /// Node type of a job file's tree items (KommentarItem): name, value, look and context menu
    /// come from the item, the parent is kept here.
    /// </summary>
    public abstract class BaseItem
    {
        private BaseItem mParent = null;

        public BaseItem Parent
        {
            get { return mParent; }
            set { mParent = value; }
        }

        public abstract string Name { get; set; }

        public abstract string Value { get; set; }

        public abstract Font Font { get; set; }

        public abstract Brush Brush { get; set; }

        public abstract ContextMenuStrip ContextMenuStrip { get; set; }
    }
}
