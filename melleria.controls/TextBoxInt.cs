using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace melleria.controls
{
    /// <summary>
    /// A text box for a whole number between Minimum and Maximum. Only digits (and a leading minus
    /// when Minimum is negative) can be typed; Value is the last number in range, and the text
    /// returns to it when the box is left.
    /// </summary>
    public class TextBoxInt : TextBox
    {
        private int mValue;
        private int mMinimum;
        private int mMaximum = int.MaxValue;

        public TextBoxInt()
        {
            Text = "0";
        }

        [Category("Behavior")]
        public int Minimum
        {
            get { return mMinimum; }
            set { mMinimum = value; TakeValue(Math.Max(mValue, value)); }
        }

        [Category("Behavior")]
        public int Maximum
        {
            get { return mMaximum; }
            set { mMaximum = value; TakeValue(Math.Min(mValue, value)); }
        }

        public int Value
        {
            get { return mValue; }
        }

        /// <summary>
        /// Shows Value when it lies in Minimum..Maximum and returns true; otherwise the box keeps
        /// its value and returns false.
        /// </summary>
        public bool TakeValue(int Value)
        {
            if (Value < mMinimum || Value > mMaximum)
                return false;
            mValue = Value;
            Text = Value.ToString(CultureInfo.InvariantCulture);
            return true;
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            bool minus = e.KeyChar == '-' && mMinimum < 0 && SelectionStart == 0;
            if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar) && !minus)
                e.Handled = true;
            base.OnKeyPress(e);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            int number;
            if (int.TryParse(Text, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out number)
                && number >= mMinimum && number <= mMaximum)
                mValue = number;
            base.OnTextChanged(e);
        }

        protected override void OnLeave(EventArgs e)
        {
            Text = mValue.ToString(CultureInfo.InvariantCulture);
            base.OnLeave(e);
        }
    }
}
