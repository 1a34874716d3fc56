using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace melleria.controls
{
    /// <summary>
    /// A value display: Text centred in a field of TextBackColor, framed by the control's
    /// BackColor.
    /// </summary>
    public class Label : Control
    {
        private Color mTextBackColor = SystemColors.Window;

        public Label()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }

        [Category("Appearance")]
        public Color TextBackColor
        {
            get { return mTextBackColor; }
            set { mTextBackColor = value; Invalidate(); }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle field = Rectangle.Inflate(ClientRectangle, -3, -3);
            e.Graphics.Clear(BackColor);
            using (SolidBrush back = new SolidBrush(TextBackColor))
            using (SolidBrush fore = new SolidBrush(ForeColor))
            using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap))
            {
                e.Graphics.FillRectangle(back, field);
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                e.Graphics.DrawString(Text, Font, fore, field, format);
            }
            base.OnPaint(e);
        }
    }
}
