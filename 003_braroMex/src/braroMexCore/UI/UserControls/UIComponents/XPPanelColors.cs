using System.Drawing;
using System.Windows.Forms;

namespace braroMex.braroMexCore.UI.UserControls.UIComponents
{
    /// <summary>
    /// The two colours of a gradient an XPPanel paints (its caption bar or its body); a change repaints the panel.
    /// </summary>
    public class GradientColor
    {
        /// <summary>
        /// The constructor stores owner without checking it and does not repaint. A null owner only
        /// shows up at the first setter call, as a NullReferenceException from Invalidate.
        /// </summary>
        private readonly Control owner;
        private Color start;
        private Color end;

        public GradientColor(Control owner, Color start, Color end)
        {
            this.owner = owner;
            this.start = start;
            this.end = end;
        }

        public Color Start
        {
            get { return start; }
            set
            {
                start = value;
                // Invalidate runs on every assignment, even when the colour is the same, so each
                // set schedules a repaint.
                owner.Invalidate();
            }
        }

        public Color End
        {
            get { return end; }
            set
            {
                end = value;
                owner.Invalidate();
            }
        }
    }

    /// <summary>
    /// The colour an XPPanel writes its caption in (normal or under the mouse); a change repaints the panel.
    /// </summary>
    public class XPPanelTextColors
    {
        private readonly Control owner;
        private Color foreground;

        public XPPanelTextColors(Control owner, Color foreground)
        {
            this.owner = owner;
            this.foreground = foreground;
        }

        public Color Foreground
        {
            get { return foreground; }
            set
            {
                foreground = value;
                owner.Invalidate();
            }
        }
    }
}
