// Stand-in for the node, column, mouse and tooltip types of Aga.Controls TreeViewAdv (an outside
// library no registry here serves), written from their callers in 006.
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

namespace Aga.Controls.Tree
{
    /// <summary>
    /// One shown node. Tag is the model's data object.
    /// </summary>
    public class TreeNodeAdv
    {
        internal readonly TreeNodeAdv Parent;
        internal readonly List<TreeNodeAdv> Children = new List<TreeNodeAdv>();
        internal bool IsExpanded;
        internal bool IsLeaf = true;
        internal bool ChildrenRead;

        internal TreeNodeAdv(TreeNodeAdv parent, object tag)
        {
            Parent = parent;
            Tag = tag;
        }

        public object Tag { get; internal set; }

        /// <summary>
        /// The node's own menu: the ContextMenuStrip property of its data object (the models'
        /// items carry one), or null. The tree shows it on a right click on the node.
        /// </summary>
        public ContextMenuStrip ContextMenuStrip
        {
            get
            {
                if (Tag == null)
                    return null;
                PropertyInfo property = Tag.GetType().GetProperty("ContextMenuStrip", typeof(ContextMenuStrip));
                return property != null ? property.GetValue(Tag, null) as ContextMenuStrip : null;
            }
        }

        /// <summary>0 for the top level.</summary>
        internal int Level
        {
            get
            {
                int level = -1;
                for (TreeNodeAdv node = Parent; node != null; node = node.Parent)
                    level++;
                return level;
            }
        }

        internal TreePath Path
        {
            get
            {
                List<object> path = new List<object>();
                for (TreeNodeAdv node = this; node.Parent != null; node = node.Parent)
                    path.Insert(0, node.Tag);
                return new TreePath(path.ToArray());
            }
        }
    }

    /// <summary>
    /// A column of the tree; node controls name it by its index in TreeViewAdv.Columns. A
    /// component, as the views dispose their columns.
    /// </summary>
    public class TreeColumn : Component
    {
        public TreeColumn()
        {
            Header = string.Empty;
            Width = 50;
        }

        public string Header { get; set; }

        public int Width { get; set; }
    }

    /// <summary>
    /// A mouse event on a node. A node control that acts on it sets Handled, so the tree does not
    /// also expand the node or start an editor.
    /// </summary>
    public class TreeNodeAdvMouseEventArgs : MouseEventArgs
    {
        public TreeNodeAdvMouseEventArgs(MouseEventArgs e, TreeNodeAdv node)
            : base(e.Button, e.Clicks, e.X, e.Y, e.Delta)
        {
            Node = node;
        }

        public TreeNodeAdv Node { get; private set; }

        public bool Handled { get; set; }
    }

    /// <summary>
    /// Gives the tooltip of a node control for one node; an empty text shows none.
    /// </summary>
    public interface IToolTipProvider
    {
        string GetToolTip(TreeNodeAdv node);
    }
}
