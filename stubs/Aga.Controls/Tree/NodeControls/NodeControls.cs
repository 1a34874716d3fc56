// Stand-in for the node controls of Aga.Controls TreeViewAdv (an outside library no registry here
// serves), written from their callers in 006: a text box and a state icon, each bound by
// DataPropertyName to a property of the node's data object, drawn in the column it names.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;

namespace Aga.Controls.Tree.NodeControls
{
    /// <summary>
    /// Draws one part of each node in the tree column Column. Several controls in one column are
    /// drawn side by side in the order of TreeViewAdv.NodeControls.
    /// </summary>
    public abstract class NodeControl
    {
        public int Column { get; set; }

        /// <summary>Gives the tooltip over this control (TreeViewAdv.ShowNodeToolTips).</summary>
        public IToolTipProvider ToolTipProvider { get; set; }

        internal abstract int MeasureWidth(TreeViewAdv tree, TreeNodeAdv node);

        internal abstract void Draw(TreeViewAdv tree, TreeNodeAdv node, Graphics graphics, Rectangle bounds, bool selected);

        /// <summary>A double click on this control of the node; set args.Handled to take it.</summary>
        protected internal virtual void MouseDoubleClick(TreeNodeAdvMouseEventArgs args)
        {
        }
    }

    /// <summary>
    /// A node control that shows the property DataPropertyName of the node's data object.
    /// </summary>
    public abstract class BindableControl : NodeControl
    {
        public string DataPropertyName { get; set; }

        internal object GetValue(TreeNodeAdv node)
        {
            PropertyInfo property = GetProperty(node);
            return property != null && property.CanRead ? property.GetValue(node.Tag, null) : null;
        }

        internal void SetValue(TreeNodeAdv node, object value)
        {
            PropertyInfo property = GetProperty(node);
            if (property != null && property.CanWrite)
                property.SetValue(node.Tag, value, null);
        }

        internal Type GetValueType(TreeNodeAdv node)
        {
            PropertyInfo property = GetProperty(node);
            return property != null ? property.PropertyType : typeof(object);
        }

        private PropertyInfo GetProperty(TreeNodeAdv node)
        {
            if (node.Tag == null || string.IsNullOrEmpty(DataPropertyName))
                return null;
            return node.Tag.GetType().GetProperty(DataPropertyName);
        }
    }

    /// <summary>
    /// Shows the bound value as text, in the data object's own Font and Brush where it has them.
    /// With EditEnabled a double click (or F2 on the selected node) opens an editor; EditorShowing
    /// may cancel it, Enter or leaving the editor writes the text back to the property, Escape
    /// drops it.
    /// </summary>
    public class NodeTextBox : BindableControl
    {
        public bool EditEnabled { get; set; }

        public HorizontalAlignment TextAlign { get; set; }

        public event CancelEventHandler EditorShowing;

        internal string GetText(TreeNodeAdv node)
        {
            object value = GetValue(node);
            return value != null ? value.ToString() : string.Empty;
        }

        /// <summary>
        /// Writes the edited text, converted to the property's type; text that does not convert
        /// leaves the value as it was.
        /// </summary>
        internal void SetText(TreeNodeAdv node, string text)
        {
            Type type = GetValueType(node);
            try
            {
                SetValue(node, type == typeof(string) || type == typeof(object) ? text : Convert.ChangeType(text, type, CultureInfo.CurrentCulture));
            }
            catch (FormatException)
            {
            }
            catch (OverflowException)
            {
            }
        }

        internal bool OnEditorShowing()
        {
            CancelEventArgs args = new CancelEventArgs();
            if (EditorShowing != null)
                EditorShowing(this, args);
            return !args.Cancel;
        }

        internal Font GetFont(TreeViewAdv tree, TreeNodeAdv node)
        {
            return GetTagProperty(node, "Font") as Font ?? tree.Font;
        }

        internal override int MeasureWidth(TreeViewAdv tree, TreeNodeAdv node)
        {
            return TextRenderer.MeasureText(GetText(node), GetFont(tree, node)).Width + 4;
        }

        internal override void Draw(TreeViewAdv tree, TreeNodeAdv node, Graphics graphics, Rectangle bounds, bool selected)
        {
            StringFormat format = new StringFormat(StringFormatFlags.NoWrap);
            format.LineAlignment = StringAlignment.Center;
            format.Trimming = StringTrimming.EllipsisCharacter;
            format.Alignment = TextAlign == HorizontalAlignment.Right ? StringAlignment.Far
                : TextAlign == HorizontalAlignment.Center ? StringAlignment.Center : StringAlignment.Near;
            Brush brush = !tree.Enabled ? SystemBrushes.GrayText
                : selected ? SystemBrushes.HighlightText
                : GetTagProperty(node, "Brush") as Brush;
            using (SolidBrush foreBrush = new SolidBrush(tree.ForeColor))
            using (format)
            {
                graphics.DrawString(GetText(node), GetFont(tree, node), brush ?? foreBrush, bounds, format);
            }
        }

        private static object GetTagProperty(TreeNodeAdv node, string name)
        {
            PropertyInfo property = node.Tag != null ? node.Tag.GetType().GetProperty(name) : null;
            return property != null && property.CanRead ? property.GetValue(node.Tag, null) : null;
        }
    }

    /// <summary>
    /// Shows the bound value, an Image (none for null), centred in its row.
    /// </summary>
    public class NodeStateIcon : BindableControl
    {
        internal override int MeasureWidth(TreeViewAdv tree, TreeNodeAdv node)
        {
            Image image = GetValue(node) as Image;
            return (image != null ? image.Width : 16) + 2;
        }

        internal override void Draw(TreeViewAdv tree, TreeNodeAdv node, Graphics graphics, Rectangle bounds, bool selected)
        {
            Image image = GetValue(node) as Image;
            if (image != null)
                graphics.DrawImage(image, bounds.X + 1, bounds.Y + (bounds.Height - image.Height) / 2, image.Width, image.Height);
        }
    }
}
