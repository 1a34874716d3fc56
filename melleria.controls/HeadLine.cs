using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace melleria.controls
{
    /// <summary>
    /// The title bar of a panel: HeadLineText in bold TextColor on a gradient from
    /// GradientColorBegin to the control's BackColor. With AutoSize its height follows the font.
    /// The defaults are the normal colours; the views switch to black on yellow for a safety unit.
    /// </summary>
    public class HeadLine : UserControl
    {
        private string mHeadLineText = string.Empty;
        private Color mTextColor = SystemColors.ControlLightLight;
        private Color mGradientColorBegin = Color.RoyalBlue;

        public HeadLine()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        }

        [Category("Appearance")]
        public string HeadLineText
        {
            get { return mHeadLineText; }
            set { mHeadLineText = value ?? string.Empty; Invalidate(); }
        }

        [Category("Appearance")]
        public Color TextColor
        {
            get { return mTextColor; }
            set { mTextColor = value; Invalidate(); }
        }

        [Category("Appearance")]
        public Color GradientColorBegin
        {
            get { return mGradientColorBegin; }
            set { mGradientColorBegin = value; Invalidate(); }
        }

        private Font HeadLineFont
        {
            get { return new Font(Font, FontStyle.Bold); }
        }

        private int AutoHeight
        {
            get
            {
                int border = BorderStyle == BorderStyle.Fixed3D ? 2 * SystemInformation.Border3DSize.Height
                    : BorderStyle == BorderStyle.FixedSingle ? 2 * SystemInformation.BorderSize.Height : 0;
                using (Font font = HeadLineFont)
                {
                    return font.Height + 6 + border;
                }
            }
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            return new Size(Width, AutoHeight);
        }

        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            if (AutoSize)
                height = AutoHeight;
            base.SetBoundsCore(x, y, width, height, specified);
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            if (AutoSize)
                Height = AutoHeight;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle area = ClientRectangle;
            if (area.Width <= 0 || area.Height <= 0)
                return;
            using (LinearGradientBrush background = new LinearGradientBrush(area, GradientColorBegin, BackColor, LinearGradientMode.Horizontal))
            using (SolidBrush text = new SolidBrush(TextColor))
            using (Font font = HeadLineFont)
            using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap))
            {
                e.Graphics.FillRectangle(background, area);
                format.LineAlignment = StringAlignment.Center;
                format.Trimming = StringTrimming.EllipsisCharacter;
                e.Graphics.DrawString(HeadLineText, font, text, new Rectangle(area.X + 4, area.Y, area.Width - 8, area.Height), format);
            }
            base.OnPaint(e);
        }
    }
}
