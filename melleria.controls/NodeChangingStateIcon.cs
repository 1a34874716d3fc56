using System;
using Aga.Controls.Tree;
using Aga.Controls.Tree.NodeControls;

namespace melleria.controls
{
    /// <summary>
    /// A state icon the user can change: a double click on it calls OnMouseDoubleClick with the
    /// node (the Inputs view toggles the serial input there). Without a delegate the tree handles
    /// the double click as usual.
    /// </summary>
    public class NodeChangingStateIcon : NodeStateIcon
    {
        public EventHandler<TreeNodeAdvMouseEventArgs> OnMouseDoubleClick { get; set; }

        protected override void MouseDoubleClick(TreeNodeAdvMouseEventArgs args)
        {
            if (OnMouseDoubleClick == null)
                return;
            OnMouseDoubleClick(this, args);
            args.Handled = true;
        }
    }
}
