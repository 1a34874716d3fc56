// Stand-in for the model side of Aga.Controls TreeViewAdv (an outside library no registry here
// serves): the model interface the 006 views hand to the tree, its paths and its event arguments.
// Written from the models in 006 (InputsModel, OutputsModel, ParameterListModel).
using System;
using System.Collections;

namespace Aga.Controls.Tree
{
    /// <summary>
    /// The data behind a TreeViewAdv. The tree asks for the children of a path (the empty path is
    /// the top level) and whether a path is a leaf, and follows the four events.
    /// </summary>
    public interface ITreeModel
    {
        IEnumerable GetChildren(TreePath treePath);

        bool IsLeaf(TreePath treePath);

        /// <summary>Shown values of nodes changed: the tree redraws.</summary>
        event EventHandler<TreeModelEventArgs> NodesChanged;

        /// <summary>Children were added below the path: the tree reads that level again.</summary>
        event EventHandler<TreeModelEventArgs> NodesInserted;

        /// <summary>Children were removed below the path: the tree reads that level again.</summary>
        event EventHandler<TreeModelEventArgs> NodesRemoved;

        /// <summary>Anything below the path changed: the tree reads that level again.</summary>
        event EventHandler<TreePathEventArgs> StructureChanged;
    }

    /// <summary>
    /// The data objects from the top level down to one node; empty for the top level.
    /// </summary>
    public class TreePath
    {
        private readonly object[] mPath;

        public TreePath()
        {
            mPath = new object[0];
        }

        public TreePath(object[] path)
        {
            mPath = path ?? new object[0];
        }

        /// <summary>The node's own data object; null for the top level.</summary>
        public object LastNode
        {
            get { return mPath.Length > 0 ? mPath[mPath.Length - 1] : null; }
        }

        public bool IsEmpty()
        {
            return mPath.Length == 0;
        }

        internal object[] FullPath
        {
            get { return mPath; }
        }
    }

    public class TreePathEventArgs : EventArgs
    {
        private readonly TreePath mPath;

        public TreePathEventArgs(TreePath path)
        {
            mPath = path ?? new TreePath();
        }

        public TreePath Path
        {
            get { return mPath; }
        }
    }

    /// <summary>
    /// A change below Path. The tree reads the level again from the model, so it needs only the
    /// path; the changed objects are accepted as the models hand them.
    /// </summary>
    public class TreeModelEventArgs : TreePathEventArgs
    {
        public TreeModelEventArgs(TreePath parent, object[] children) : base(parent)
        {
        }
    }
}
