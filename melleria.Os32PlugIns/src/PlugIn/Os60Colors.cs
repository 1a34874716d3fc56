using System.Drawing;

namespace melleria.PlugIn
{
    /// <summary>
    /// The colours of a view: black on yellow for a safety unit, the standard look otherwise.
    /// </summary>
    public class Os60Colors
    {
        public Color TextColor { get; private set; }

        public Color GradientColorBegin { get; private set; }

        public Color BackColor { get; private set; }

        public Os60Colors()
        {
            SetColor(false);
        }

        public void SetColor(bool IsSafetyUnit)
        {
            TextColor = IsSafetyUnit ? Color.Black : SystemColors.ControlLightLight;
            GradientColorBegin = IsSafetyUnit ? Color.Yellow : Color.RoyalBlue;
            BackColor = IsSafetyUnit ? SystemColors.Info : SystemColors.Window;
        }
    }
}
