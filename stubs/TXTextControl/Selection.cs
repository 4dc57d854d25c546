// Stand-in for TX Text Control's Selection, SectionFormat, PageSize, PageMargins and InputPosition
// (TXTextControl namespace): the selected text of a TextControl and the page layout of its single section.
using System;
using System.Drawing;
using System.Text;

namespace TXTextControl
{
    /// <summary>The selection of a TextControl; positions are 0-based, a paragraph end counts one.</summary>
    public class Selection
    {
        private readonly TextControl m_owner;

        internal Selection(TextControl owner) => m_owner = owner;

        public int Start { get => m_owner.Box.SelectionStart; set => m_owner.Box.SelectionStart = value; }

        public int Length { get => m_owner.Box.SelectionLength; set => m_owner.Box.SelectionLength = value; }

        /// <summary>The selected text; paragraphs end with CR LF, and so does each table cell (also the last one when
        /// the selection ends at its end).</summary>
        public string Text
        {
            get
            {
                string text = m_owner.CurrentText;
                int start = Start, end = Math.Min(text.Length, start + Length);
                StringBuilder result = new StringBuilder();
                for (int i = start; i < end; i++)
                    result.Append(text[i] == '\n' || (text[i] == '\t' && m_owner.Tables.TableAt(i) != null) ? "\r\n" : text[i].ToString());
                Table table = m_owner.Tables.TableAt(end);
                if (end > start && table != null && (end == table.End || text[end] == '\t' || text[end] == '\n'))
                    result.Append("\r\n");
                return result.ToString();
            }
            set { m_owner.Box.SelectedText = TextControl.Normalize(value); }
        }

        public Color ForeColor { get => m_owner.Box.SelectionColor; set => m_owner.Box.SelectionColor = value; }

        public Color TextBackColor { get => m_owner.Box.SelectionBackColor; set => m_owner.Box.SelectionBackColor = value; }

        public SectionFormat SectionFormat => m_owner.SectionFormat;

        /// <summary>Moves the selected paragraphs one centimetre to the right.</summary>
        public void IncreaseIndent() => Indent(1);

        /// <summary>Moves the selected paragraphs one centimetre to the left, not past the margin.</summary>
        public void DecreaseIndent() => Indent(-1);

        private void Indent(int centimetres)
        {
            m_owner.Box.SelectionIndent = Math.Max(0, m_owner.Box.SelectionIndent + (int)Math.Round(centimetres * m_owner.DpiX / 2.54f));
            m_owner.RefreshBars();
        }
    }

    /// <summary>The page layout of a section, in hundredths of an inch (US Letter with 1 inch margins at first).</summary>
    public class SectionFormat
    {
        public PageSize PageSize { get; } = new PageSize { Width = 850, Height = 1100 };

        public PageMargins PageMargins { get; } = new PageMargins { Left = 100, Top = 100, Right = 100, Bottom = 100 };

        /// <summary>True when the page is wider than high; changing it swaps width and height.</summary>
        public bool Landscape
        {
            get { return PageSize.Width > PageSize.Height; }
            set
            {
                if (value == Landscape)
                    return;
                float width = PageSize.Width;
                PageSize.Width = PageSize.Height;
                PageSize.Height = width;
            }
        }
    }

    public class PageSize
    {
        public float Width { get; set; }

        public float Height { get; set; }
    }

    public class PageMargins
    {
        public float Left { get; set; }

        public float Top { get; set; }

        public float Right { get; set; }

        public float Bottom { get; set; }
    }

    /// <summary>A caret position given as a point in the document, in twips.</summary>
    public class InputPosition
    {
        public InputPosition(Point location) => Location = location;

        public Point Location { get; private set; }
    }
}
