// Stand-in for TX Text Control's ButtonBar, RulerBar and StatusBar (TXTextControl namespace): the format tool bar,
// the rulers and the status line of a TextControl, once given to its ButtonBar, (Vertical)RulerBar and StatusBar.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace TXTextControl
{
    /// <summary>Font, size, bold, italic, underline and alignment of the selection of its TextControl.</summary>
    public class ButtonBar : ToolStrip
    {
        private readonly ToolStripComboBox m_font = new ToolStripComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 150 };
        private readonly ToolStripComboBox m_size = new ToolStripComboBox { Width = 50 };
        private readonly ToolStripButton[] m_styles = { new ToolStripButton("B"), new ToolStripButton("I"), new ToolStripButton("U") };
        private readonly ToolStripButton[] m_alignments = { new ToolStripButton("Left"), new ToolStripButton("Center"), new ToolStripButton("Right") };
        private static readonly FontStyle[] Styles = { FontStyle.Bold, FontStyle.Italic, FontStyle.Underline };
        private static readonly HorizontalAlignment[] Alignments = { HorizontalAlignment.Left, HorizontalAlignment.Center, HorizontalAlignment.Right };
        private TextControl m_target;
        private bool m_showing;

        public ButtonBar()
        {
            GripStyle = ToolStripGripStyle.Hidden;
            m_font.Items.AddRange(FontFamily.Families.Select(f => (object)f.Name).ToArray());
            m_size.Items.AddRange(new object[] { "8", "9", "10", "11", "12", "14", "16", "18", "20", "24", "28", "36", "48", "72" });
            Items.AddRange(new ToolStripItem[] { m_font, m_size, new ToolStripSeparator() });
            Items.AddRange(m_styles);
            Items.Add(new ToolStripSeparator());
            Items.AddRange(m_alignments);
            m_font.SelectedIndexChanged += (s, e) => ChangeFont(m_font.Text, 0, FontStyle.Regular);
            m_size.SelectedIndexChanged += (s, e) => ChangeFont(null, float.TryParse(m_size.Text, out float size) ? size : 0, FontStyle.Regular);
            for (int i = 0; i < 3; i++)
            {
                FontStyle style = Styles[i];
                HorizontalAlignment alignment = Alignments[i];
                m_styles[i].Font = new Font(SystemFonts.DefaultFont, style);
                m_styles[i].Click += (s, e) => ChangeFont(null, 0, style);
                m_alignments[i].Click += (s, e) =>
                {
                    if (m_target != null)
                        m_target.Box.SelectionAlignment = alignment;
                    ShowSelection();
                };
            }
        }

        internal void Attach(TextControl target)
        {
            m_target = target;
            ShowSelection();
        }

        /// <summary>Shows the font and alignment at the selection.</summary>
        internal void ShowSelection()
        {
            if (m_target == null)
                return;
            Font font = SelectionFont() ?? m_target.Box.Font;
            m_showing = true;
            m_font.Text = font.Name;
            m_size.Text = font.SizeInPoints.ToString("0.#");
            m_showing = false;
            for (int i = 0; i < 3; i++)
            {
                m_styles[i].Checked = font.Style.HasFlag(Styles[i]);
                m_alignments[i].Checked = m_target.Box.SelectionAlignment == Alignments[i];
            }
        }

        /// <summary>The selection's font; null where it mixes fonts. Where back colours were set over parts of lines (table cell
        /// colours, Tables.ApplyColors) Mono's RichTextBox throws NullReferenceException instead: that is read as mixed too.</summary>
        private Font SelectionFont()
        {
            try
            {
                return m_target.Box.SelectionFont;
            }
            catch (NullReferenceException)
            {
                return null;
            }
        }

        /// <summary>Sets the selection's font name or size (when given) or switches a style (when not Regular).</summary>
        private void ChangeFont(string name, float size, FontStyle toggle)
        {
            if (m_target == null || m_showing || (string.IsNullOrEmpty(name) && size <= 0 && toggle == FontStyle.Regular))
                return;
            Font font = SelectionFont() ?? m_target.Box.Font;
            m_target.Box.SelectionFont = new Font(string.IsNullOrEmpty(name) ? font.Name : name, size > 0 ? size : font.SizeInPoints, font.Style ^ toggle);
            ShowSelection();
        }
    }

    /// <summary>Colours of a RulerBar: a gradient from BackColor to GradientBackColor.</summary>
    public class RulerBarColors
    {
        public Color BackColor { get; set; } = SystemColors.Control;

        public Color GradientBackColor { get; set; } = SystemColors.ControlLight;
    }

    /// <summary>A ruler in centimetres along the top (or left) of a TextControl's text, following its scrolling.</summary>
    public class RulerBar : Control
    {
        private TextControl m_target;

        public RulerBar()
        {
            DoubleBuffered = true;
            ResizeRedraw = true;
        }

        public RulerBarColors DisplayColors { get; } = new RulerBarColors();

        public RulerBarAlignment Alignment { get; set; }

        internal void Attach(TextControl target)
        {
            m_target = target;
            Invalidate();
        }

        /// <summary>
        /// Only the centimetre tick marks and their numbers are drawn. TX Text Control's RulerBar
        /// also shows the paragraph indents and tab stops and lets them be dragged.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            bool top = Alignment == RulerBarAlignment.Top;
            if (Width <= 0 || Height <= 0)
                return;
            using (LinearGradientBrush brush = new LinearGradientBrush(ClientRectangle, DisplayColors.BackColor, DisplayColors.GradientBackColor,
                                                                       top ? LinearGradientMode.Vertical : LinearGradientMode.Horizontal))
                e.Graphics.FillRectangle(brush, ClientRectangle);
            Point origin = Point.Empty;
            if (m_target != null && m_target.IsHandleCreated && IsHandleCreated)
                origin = PointToClient(m_target.Box.PointToScreen(m_target.Box.GetPositionFromCharIndex(0)));
            float zero = top ? origin.X : origin.Y, step = e.Graphics.DpiX / 2.54f * (m_target?.ZoomFactor ?? 100) / 400f;
            int length = top ? Width : Height, depth = top ? Height : Width;
            using (Brush ink = new SolidBrush(ForeColor))
            using (Pen pen = new Pen(ForeColor))
                for (int quarter = 0; zero + quarter * step < length; quarter++)
                {
                    float at = zero + quarter * step;
                    int tick = quarter % 4 == 0 ? depth / 2 : quarter % 2 == 0 ? depth / 3 : depth / 5;
                    if (at < 0)
                        continue;
                    if (top)
                        e.Graphics.DrawLine(pen, at, depth - tick, at, depth);
                    else
                        e.Graphics.DrawLine(pen, depth - tick, at, depth, at);
                    if (quarter % 4 == 0 && quarter > 0)
                        e.Graphics.DrawString((quarter / 4).ToString(), Font, ink, top ? at + 2 : 1, top ? 1 : at + 2);
                }
        }
    }

    /// <summary>The status line of a TextControl: line, column, section and zoom at the caret.</summary>
    public class StatusBar : Control
    {
        private TextControl m_target;

        public StatusBar()
        {
            DoubleBuffered = true;
            ResizeRedraw = true;
        }

        public bool ShowColumn { get; set; } = true;

        public bool ShowSection { get; set; } = true;

        public bool ShowSectionCounter { get; set; } = true;

        internal void Attach(TextControl target)
        {
            m_target = target;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(BackColor);
            ControlPaint.DrawBorder3D(e.Graphics, ClientRectangle, Border3DStyle.SunkenOuter);
            if (m_target == null)
                return;
            string text = m_target.CurrentText;
            int caret = Math.Min(m_target.Box.SelectionStart, text.Length), lineStart = caret == 0 ? 0 : text.LastIndexOf('\n', caret - 1) + 1;
            // Section and section count are fixed at 1 in this stub. TX Text Control's StatusBar
            // shows the section at the input position and the number of sections.
            string status = "Line: " + (text.Take(caret).Count(c => c == '\n') + 1) + (ShowColumn ? "    Column: " + (caret - lineStart + 1) : string.Empty)
                          + (ShowSection ? "    Section: 1" : string.Empty) + (ShowSectionCounter ? "    Sections: 1" : string.Empty)
                          + "    Zoom: " + m_target.ZoomFactor + "%";
            TextRenderer.DrawText(e.Graphics, status, Font, new Rectangle(4, 0, Width - 8, Height), ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
        }
    }
}
