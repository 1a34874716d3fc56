// Stand-in for TreeViewAdv of the outside library Aga.Controls (BSD), which no registry here
// serves. A small owner-drawn control written from its callers in 006 (the Inputs, Outputs, Free
// parameters and Parameters views and their models): it shows an ITreeModel's nodes as a tree
// with columns, expands and collapses, follows the model's events, selects, passes double clicks
// to the node controls, shows their tooltips and node menus, and edits through NodeTextBox.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using Aga.Controls.Tree.NodeControls;

namespace Aga.Controls.Tree
{
    /// <summary>
    /// Keeps the model's nodes as a tree of TreeNodeAdv objects under a hidden root, and flattens
    /// the expanded part into a row list. Painting, hit testing, the keyboard and the scroll bar
    /// all find nodes by their index in that row list. Expanding a node or a model event first
    /// reads that level's children again through ReadChildren, then rebuilds the rows with
    /// UpdateRows; the order matters, because the rows are taken from the children lists. Editing
    /// places one TextBox over a NodeTextBox's bounds. EndEdit runs before a model change,
    /// expanding, scrolling or resizing, because these can move the rows under that TextBox.
    /// </summary>
    public class TreeViewAdv : Control
    {
        private const int Indent = 16;

        private readonly TreeNodeAdv mRoot = new TreeNodeAdv(null, null);
        // The shown nodes from top to bottom: the expanded part of the tree.
        private readonly List<TreeNodeAdv> mRows = new List<TreeNodeAdv>();
        /// <summary>
        /// Only a vertical scroll bar: rows and columns wider than the control are cut off, unlike
        /// TreeViewAdv, which also scrolls horizontally.
        /// </summary>
        private readonly VScrollBar mScrollBar = new VScrollBar();
        private readonly ToolTip mToolTip = new ToolTip();
        private string mToolTipText = string.Empty;
        private ITreeModel mModel;
        /// <summary>
        /// Only one node can be selected at a time, unlike TreeViewAdv, whose SelectionMode also
        /// allows several selected nodes through SelectedNodes.
        /// </summary>
        private TreeNodeAdv mSelectedNode;
        private TextBox mEditor;
        private TreeNodeAdv mEditingNode;
        private NodeTextBox mEditingControl;

        public TreeViewAdv()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw
                | ControlStyles.UserPaint | ControlStyles.Selectable, true);
            mRoot.IsExpanded = true;
            mRoot.IsLeaf = false;
            Columns = new ItemCollection<TreeColumn>(this);
            NodeControls = new ItemCollection<NodeControl>(this);
            BackColor = SystemColors.Window;
            LineColor = SystemColors.ControlDark;
            DragDropMarkColor = Color.Black;
            LoadOnDemand = true;
            mScrollBar.Dock = DockStyle.Right;
            mScrollBar.Visible = false;
            mScrollBar.ValueChanged += delegate { EndEdit(true); Invalidate(); };
            Controls.Add(mScrollBar);
        }

        #region Properties

        public Collection<TreeColumn> Columns { get; private set; }

        public Collection<NodeControl> NodeControls { get; private set; }

        /// <summary>With columns a header row shows them; without, all node controls share one column.</summary>
        public bool UseColumns { get; set; }

        /// <summary>The selection marks the whole row, not only the first column.</summary>
        public bool FullRowSelect { get; set; }

        /// <summary>The colour of the expand boxes.</summary>
        public Color LineColor { get; set; }

        /// <summary>Kept for the designers; the tree has no drag and drop.</summary>
        public Color DragDropMarkColor { get; set; }

        /// <summary>True: a node's children are read from the model when it is expanded; false: at once.</summary>
        public bool LoadOnDemand { get; set; }

        public bool ShowNodeToolTips { get; set; }

        public ITreeModel Model
        {
            get { return mModel; }
            set
            {
                if (mModel == value)
                    return;
                EndEdit(false);
                if (mModel != null)
                {
                    mModel.NodesChanged -= Model_NodesChanged;
                    mModel.NodesInserted -= Model_LevelChanged;
                    mModel.NodesRemoved -= Model_LevelChanged;
                    mModel.StructureChanged -= Model_LevelChanged;
                }
                mModel = value;
                if (mModel != null)
                {
                    mModel.NodesChanged += Model_NodesChanged;
                    mModel.NodesInserted += Model_LevelChanged;
                    mModel.NodesRemoved += Model_LevelChanged;
                    mModel.StructureChanged += Model_LevelChanged;
                }
                mRoot.Children.Clear();
                ReadChildren(mRoot);
                SelectedNode = null;
                UpdateRows();
            }
        }

        public TreeNodeAdv SelectedNode
        {
            get { return mSelectedNode; }
            set
            {
                if (mSelectedNode == value)
                    return;
                mSelectedNode = value;
                EnsureVisible(value);
                Invalidate();
                if (SelectionChanged != null)
                    SelectionChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>The node being edited, else the selected one.</summary>
        public TreeNodeAdv CurrentNode
        {
            get { return mEditingNode ?? mSelectedNode; }
        }

        public event EventHandler SelectionChanged;

        #endregion

        /// <summary>
        /// Redraws the shown node whose data object is Tag (the models call it when an item's value
        /// changed).
        /// </summary>
        public void UpdateNode(object Tag)
        {
            int index = mRows.FindIndex(node => Equals(node.Tag, Tag));
            if (index >= FirstRow)
                Invalidate(new Rectangle(0, RowTop(index), ClientSize.Width, RowHeight));
        }

        #region Model

        private void Model_NodesChanged(object sender, TreeModelEventArgs e)
        {
            if (InvokeRequired)
                BeginInvoke(new EventHandler<TreeModelEventArgs>(Model_NodesChanged), sender, e);
            else if (sender == mModel)
                Invalidate();
        }

        private void Model_LevelChanged(object sender, TreePathEventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler<TreePathEventArgs>(Model_LevelChanged), sender, e);
                return;
            }
            TreeNodeAdv node = sender == mModel ? FindNode(e.Path) : null;
            if (node == null)
                return;
            EndEdit(false);
            if (node.ChildrenRead)
                ReadChildren(node);
            else
                node.IsLeaf = mModel.IsLeaf(node.Path);
            if (!IsInTree(mSelectedNode))
                SelectedNode = null;
            UpdateRows();
        }

        /// <summary>
        /// Reads a node's children from the model. A child whose data object equals one already
        /// shown keeps its node, so its own children and expansion stay.
        /// </summary>
        private void ReadChildren(TreeNodeAdv parent)
        {
            List<TreeNodeAdv> old = new List<TreeNodeAdv>(parent.Children);
            parent.Children.Clear();
            parent.ChildrenRead = true;
            if (mModel == null)
                return;
            foreach (object tag in mModel.GetChildren(parent.Path))
            {
                TreeNodeAdv child = old.Find(node => Equals(node.Tag, tag));
                if (child != null)
                    old.Remove(child);
                else
                    child = new TreeNodeAdv(parent, tag);
                child.Tag = tag;
                parent.Children.Add(child);
                child.IsLeaf = mModel.IsLeaf(child.Path);
                if (child.IsLeaf)
                    child.Children.Clear();
                else if (!LoadOnDemand && !child.ChildrenRead)
                    ReadChildren(child);
            }
        }

        private TreeNodeAdv FindNode(TreePath path)
        {
            TreeNodeAdv node = mRoot;
            foreach (object tag in path.FullPath)
            {
                node = node.Children.Find(child => Equals(child.Tag, tag));
                if (node == null)
                    return null;
            }
            return node;
        }

        private bool IsInTree(TreeNodeAdv node)
        {
            for (; node != null && node.Parent != null; node = node.Parent)
            {
                if (!node.Parent.Children.Contains(node))
                    return false;
            }
            return node == mRoot;
        }

        private void SetExpanded(TreeNodeAdv node, bool expanded)
        {
            if (node.IsLeaf || node.IsExpanded == expanded)
                return;
            EndEdit(true);
            if (expanded && !node.ChildrenRead)
                ReadChildren(node);
            node.IsExpanded = expanded;
            if (!expanded && mSelectedNode != null)
            {
                for (TreeNodeAdv n = mSelectedNode.Parent; n != null; n = n.Parent)
                {
                    if (n == node)
                        SelectedNode = node;
                }
            }
            UpdateRows();
        }

        #endregion

        #region Layout

        private int RowHeight
        {
            get { return Math.Max(Font.Height + 4, 18); }
        }

        private int HeaderHeight
        {
            get { return UseColumns ? RowHeight + 2 : 0; }
        }

        private int VisibleRowCount
        {
            get { return Math.Max(1, (ClientSize.Height - HeaderHeight) / RowHeight); }
        }

        private int FirstRow
        {
            get { return mScrollBar.Visible ? mScrollBar.Value : 0; }
        }

        private int ContentWidth
        {
            get { return ClientSize.Width - (mScrollBar.Visible ? mScrollBar.Width : 0); }
        }

        private int RowTop(int index)
        {
            return HeaderHeight + (index - FirstRow) * RowHeight;
        }

        private void UpdateRows()
        {
            mRows.Clear();
            AddRows(mRoot);
            int visible = VisibleRowCount;
            if (mRows.Count > visible)
            {
                mScrollBar.Maximum = mRows.Count - 1;
                mScrollBar.LargeChange = visible;
                mScrollBar.Value = Math.Min(mScrollBar.Value, mRows.Count - visible);
                mScrollBar.Visible = true;
            }
            else
            {
                mScrollBar.Value = 0;
                mScrollBar.Visible = false;
            }
            Invalidate();
        }

        private void AddRows(TreeNodeAdv node)
        {
            if (!node.IsExpanded)
                return;
            foreach (TreeNodeAdv child in node.Children)
            {
                mRows.Add(child);
                AddRows(child);
            }
        }

        private void EnsureVisible(TreeNodeAdv node)
        {
            int index = mRows.IndexOf(node);
            if (index < 0 || !mScrollBar.Visible)
                return;
            if (index < mScrollBar.Value)
                mScrollBar.Value = index;
            else if (index >= mScrollBar.Value + VisibleRowCount)
                mScrollBar.Value = Math.Min(index - VisibleRowCount + 1, mScrollBar.Maximum - mScrollBar.LargeChange + 1);
        }

        /// <summary>The columns' left edges and widths; one column over the whole width without columns.</summary>
        private List<Rectangle> GetCells(int top)
        {
            List<Rectangle> cells = new List<Rectangle>();
            if (UseColumns && Columns.Count > 0)
            {
                int x = 0;
                foreach (TreeColumn column in Columns)
                {
                    cells.Add(new Rectangle(x, top, column.Width, RowHeight));
                    x += column.Width;
                }
            }
            else
                cells.Add(new Rectangle(0, top, ContentWidth, RowHeight));
            return cells;
        }

        private int GlyphLeft(TreeNodeAdv node)
        {
            return node.Level * Indent;
        }

        /// <summary>
        /// Where each node control of a row is drawn: in its column, after the controls before it;
        /// the last one of a column takes the rest of the column.
        /// </summary>
        private List<KeyValuePair<NodeControl, Rectangle>> GetControlBounds(TreeNodeAdv node, int top)
        {
            List<KeyValuePair<NodeControl, Rectangle>> result = new List<KeyValuePair<NodeControl, Rectangle>>();
            List<Rectangle> cells = GetCells(top);
            for (int column = 0; column < cells.Count; column++)
            {
                Rectangle cell = cells[column];
                int x = column == 0 ? GlyphLeft(node) + Indent : cell.X;
                List<NodeControl> controls = new List<NodeControl>();
                foreach (NodeControl control in NodeControls)
                {
                    if (cells.Count == 1 || control.Column == column)
                        controls.Add(control);
                }
                for (int i = 0; i < controls.Count && x < cell.Right; i++)
                {
                    int width = i == controls.Count - 1 ? cell.Right - x : controls[i].MeasureWidth(this, node);
                    width = Math.Min(width, cell.Right - x);
                    result.Add(new KeyValuePair<NodeControl, Rectangle>(controls[i], new Rectangle(x, top, width, RowHeight)));
                    x += width;
                }
            }
            return result;
        }

        private TreeNodeAdv GetNodeAt(Point point, out int top)
        {
            top = 0;
            if (point.Y < HeaderHeight || point.X >= ContentWidth)
                return null;
            int index = FirstRow + (point.Y - HeaderHeight) / RowHeight;
            if (index >= mRows.Count)
                return null;
            top = RowTop(index);
            return mRows[index];
        }

        private NodeControl GetControlAt(TreeNodeAdv node, int top, Point point, out Rectangle bounds)
        {
            foreach (KeyValuePair<NodeControl, Rectangle> pair in GetControlBounds(node, top))
            {
                if (pair.Value.Contains(point))
                {
                    bounds = pair.Value;
                    return pair.Key;
                }
            }
            bounds = Rectangle.Empty;
            return null;
        }

        #endregion

        #region Painting

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics graphics = e.Graphics;
            graphics.Clear(BackColor);
            for (int index = FirstRow; index < mRows.Count && RowTop(index) < ClientSize.Height; index++)
                DrawRow(graphics, mRows[index], RowTop(index));
            if (UseColumns)
                DrawHeader(graphics);
            base.OnPaint(e);
        }

        private void DrawRow(Graphics graphics, TreeNodeAdv node, int top)
        {
            bool selected = node == mSelectedNode;
            if (selected)
            {
                int left = GlyphLeft(node) + Indent;
                int right = FullRowSelect ? ContentWidth : GetCells(top)[0].Right;
                graphics.FillRectangle(Focused || mEditor != null ? SystemBrushes.Highlight : SystemBrushes.ControlDark,
                    left, top, Math.Max(0, right - left), RowHeight);
            }
            // Only the plus and minus boxes are drawn, with no lines joining parents to their
            // children, unlike TreeViewAdv, which draws those lines in LineColor when ShowLines is
            // set.
            if (!node.IsLeaf)
            {
                int x = GlyphLeft(node) + 4;
                int y = top + (RowHeight - 8) / 2;
                using (Pen pen = new Pen(LineColor))
                {
                    graphics.DrawRectangle(pen, x, y, 8, 8);
                    graphics.DrawLine(pen, x + 2, y + 4, x + 6, y + 4);
                    if (!node.IsExpanded)
                        graphics.DrawLine(pen, x + 4, y + 2, x + 4, y + 6);
                }
            }
            foreach (KeyValuePair<NodeControl, Rectangle> pair in GetControlBounds(node, top))
            {
                graphics.SetClip(pair.Value);
                pair.Key.Draw(this, node, graphics, pair.Value, selected);
                graphics.ResetClip();
            }
        }

        /// <summary>
        /// The header is only drawn: its columns cannot be resized or clicked with the mouse,
        /// unlike TreeViewAdv, where dragging a column's edge changes its width.
        /// </summary>
        private void DrawHeader(Graphics graphics)
        {
            Rectangle header = new Rectangle(0, 0, ContentWidth, HeaderHeight);
            graphics.FillRectangle(SystemBrushes.Control, header);
            StringFormat format = new StringFormat(StringFormatFlags.NoWrap);
            format.LineAlignment = StringAlignment.Center;
            format.Trimming = StringTrimming.EllipsisCharacter;
            int x = 0;
            foreach (TreeColumn column in Columns)
            {
                Rectangle cell = new Rectangle(x, 0, column.Width, HeaderHeight);
                graphics.DrawString(column.Header, Font, SystemBrushes.ControlText, new Rectangle(cell.X + 3, 0, cell.Width - 6, cell.Height), format);
                graphics.DrawLine(SystemPens.ControlDark, cell.Right - 1, 2, cell.Right - 1, cell.Bottom - 3);
                x += column.Width;
            }
            graphics.DrawLine(SystemPens.ControlDark, 0, header.Bottom - 1, header.Right, header.Bottom - 1);
            format.Dispose();
        }

        #endregion

        #region Mouse and keyboard

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            int top;
            TreeNodeAdv node = GetNodeAt(e.Location, out top);
            if (node == null)
                return;
            if (e.Button == MouseButtons.Left && !node.IsLeaf && e.X >= GlyphLeft(node) && e.X < GlyphLeft(node) + Indent)
                SetExpanded(node, !node.IsExpanded);
            SelectedNode = node;
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            int top;
            TreeNodeAdv node = GetNodeAt(e.Location, out top);
            if (node == null || e.Button != MouseButtons.Left || e.X < GlyphLeft(node) + Indent)
                return;
            Rectangle bounds;
            NodeControl control = GetControlAt(node, top, e.Location, out bounds);
            TreeNodeAdvMouseEventArgs args = new TreeNodeAdvMouseEventArgs(e, node);
            if (control != null)
                control.MouseDoubleClick(args);
            if (args.Handled)
                return;
            NodeTextBox textBox = control as NodeTextBox;
            if (textBox != null && textBox.EditEnabled)
                BeginEdit(node, textBox, bounds);
            else
                SetExpanded(node, !node.IsExpanded);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            string text = string.Empty;
            int top;
            TreeNodeAdv node = GetNodeAt(e.Location, out top);
            if (node != null && ShowNodeToolTips)
            {
                Rectangle bounds;
                NodeControl control = GetControlAt(node, top, e.Location, out bounds);
                if (control != null && control.ToolTipProvider != null)
                    text = control.ToolTipProvider.GetToolTip(node) ?? string.Empty;
            }
            SetToolTip(text, e.Location);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            SetToolTip(string.Empty, Point.Empty);
        }

        /// <summary>Shows the text under the mouse pointer (on a tree with a window on a form), or hides the tooltip for an empty text.</summary>
        private void SetToolTip(string text, Point location)
        {
            if (text == mToolTipText)
                return;
            mToolTipText = text;
            if (text.Length == 0)
                mToolTip.Hide(this);
            else if (IsHandleCreated && FindForm() != null)
                mToolTip.Show(text, this, location.X, location.Y + 20);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if (mScrollBar.Visible)
                mScrollBar.Value = Math.Max(0, Math.Min(mScrollBar.Value - Math.Sign(e.Delta) * 3, mScrollBar.Maximum - mScrollBar.LargeChange + 1));
        }

        /// <summary>A right click on a node with its own menu shows that menu instead of the tree's.</summary>
        protected override void WndProc(ref Message m)
        {
            const int WM_CONTEXTMENU = 0x007B;
            if (m.Msg == WM_CONTEXTMENU)
            {
                Point point = PointToClient(Cursor.Position);
                int top;
                TreeNodeAdv node = GetNodeAt(point, out top);
                ContextMenuStrip menu = node != null ? node.ContextMenuStrip : null;
                if (menu != null)
                {
                    menu.Show(this, point);
                    return;
                }
            }
            base.WndProc(ref m);
        }

        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData)
            {
                case Keys.Up:
                case Keys.Down:
                case Keys.Left:
                case Keys.Right:
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            int index = mRows.IndexOf(mSelectedNode);
            switch (e.KeyCode)
            {
                case Keys.Up:
                    if (index > 0)
                        SelectedNode = mRows[index - 1];
                    break;
                case Keys.Down:
                    if (index < mRows.Count - 1)
                        SelectedNode = mRows[index + 1];
                    break;
                case Keys.Left:
                    if (index >= 0 && mSelectedNode.IsExpanded)
                        SetExpanded(mSelectedNode, false);
                    else if (index >= 0 && mSelectedNode.Parent != mRoot)
                        SelectedNode = mSelectedNode.Parent;
                    break;
                case Keys.Right:
                    if (index >= 0)
                        SetExpanded(mSelectedNode, true);
                    break;
                case Keys.F2:
                    if (index >= 0)
                    {
                        foreach (KeyValuePair<NodeControl, Rectangle> pair in GetControlBounds(mSelectedNode, RowTop(index)))
                        {
                            NodeTextBox textBox = pair.Key as NodeTextBox;
                            if (textBox != null && textBox.EditEnabled)
                            {
                                BeginEdit(mSelectedNode, textBox, pair.Value);
                                break;
                            }
                        }
                    }
                    break;
            }
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            Invalidate();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            Invalidate();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            EndEdit(true);
            UpdateRows();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            UpdateRows();
        }

        #endregion

        #region Editing

        private void BeginEdit(TreeNodeAdv node, NodeTextBox control, Rectangle bounds)
        {
            EndEdit(true);
            mEditingNode = node;
            if (!control.OnEditorShowing())
            {
                mEditingNode = null;
                return;
            }
            mEditingControl = control;
            mEditor = new TextBox();
            mEditor.Bounds = bounds;
            mEditor.Font = control.GetFont(this, node);
            mEditor.TextAlign = control.TextAlign;
            mEditor.Text = control.GetText(node);
            mEditor.KeyDown += Editor_KeyDown;
            mEditor.LostFocus += delegate { EndEdit(true); };
            Controls.Add(mEditor);
            mEditor.Focus();
            mEditor.SelectAll();
        }

        private void Editor_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Escape)
            {
                e.SuppressKeyPress = true;
                EndEdit(e.KeyCode == Keys.Enter);
            }
        }

        private void EndEdit(bool apply)
        {
            if (mEditor == null)
                return;
            TextBox editor = mEditor;
            mEditor = null;
            if (apply)
                mEditingControl.SetText(mEditingNode, editor.Text);
            mEditingNode = null;
            mEditingControl = null;
            Controls.Remove(editor);
            editor.Dispose();
            if (Visible)
                Focus();
            Invalidate();
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Model = null;
                mToolTip.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>Columns and node controls: the tree is laid out again when they change.</summary>
        private class ItemCollection<T> : Collection<T>
        {
            private readonly TreeViewAdv mOwner;

            public ItemCollection(TreeViewAdv owner)
            {
                mOwner = owner;
            }

            protected override void InsertItem(int index, T item)
            {
                base.InsertItem(index, item);
                mOwner.Invalidate();
            }

            protected override void RemoveItem(int index)
            {
                base.RemoveItem(index);
                mOwner.Invalidate();
            }

            protected override void SetItem(int index, T item)
            {
                base.SetItem(index, item);
                mOwner.Invalidate();
            }

            protected override void ClearItems()
            {
                base.ClearItems();
                mOwner.Invalidate();
            }
        }
    }
}
