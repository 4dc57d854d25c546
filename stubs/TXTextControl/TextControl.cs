// Stand-in for TX Text Control's TextControl (TXTextControl.TextControl), the word-processing control of the add-in's
// editor screen, built on a WinForms RichTextBox. Tables are lines of tab-separated cells in the text that follow
// the edits (Tables.cs); documents load and save as plain text, RTF, HTML and DOCX (DocumentFormats.cs).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace TXTextControl
{
    public class TextControl : Control
    {
        internal readonly RichTextBox Box = new RichTextBox { BorderStyle = BorderStyle.None, AcceptsTab = true, HideSelection = false };
        private readonly SectionFormat m_sectionFormat = new SectionFormat();
        private string m_text = string.Empty;
        private int m_zoomFactor = 100;
        private ViewMode m_viewMode;
        private ButtonBar m_buttonBar;
        private RulerBar m_rulerBar, m_verticalRulerBar;
        private StatusBar m_statusBar;
        private Point m_selection, m_lastSelection, m_dragFrom;
        private Rectangle m_dragBox = Rectangle.Empty;

        public TextControl()
        {
            Selection = new Selection(this);
            Tables = new TableCollection(this);
            PageUnit = MeasuringUnit.Centimeter;
            Box.TextChanged += Box_TextChanged;
            Box.SelectionChanged += (s, e) =>
            {
                m_lastSelection = m_selection;
                m_selection = new Point(Box.SelectionStart, Box.SelectionLength);
                RefreshBars();
            };
            Box.VScroll += (s, e) => RefreshBars();
            Box.HScroll += (s, e) => RefreshBars();
            Box.KeyDown += Box_KeyDown;
            Box.KeyUp += (s, e) => OnKeyUp(e);
            Box.KeyPress += (s, e) => OnKeyPress(e);
            Box.MouseDown += Box_MouseDown;
            Box.MouseMove += Box_MouseMove;
            Box.MouseUp += (s, e) => OnMouseUp(e);
            Box.DragEnter += (s, e) => OnDragEnter(e);
            Box.DragOver += (s, e) => OnDragOver(e);
            Box.DragDrop += (s, e) => OnDragDrop(e);
            Box.DragLeave += (s, e) => OnDragLeave(e);
            Controls.Add(Box);
        }

        #region Properties

        /// <summary>The whole text, paragraphs separated by CR LF, table cells by tabs.</summary>
        public override string Text
        {
            get { return m_text.Replace("\n", "\r\n"); }
            set
            {
                Tables.List.Clear();
                Box.Text = Normalize(value);
            }
        }

        public Selection Selection { get; private set; }

        public TableCollection Tables { get; private set; }

        /// <summary>Zoom in percent (10 to 400).</summary>
        public int ZoomFactor
        {
            get { return m_zoomFactor; }
            set
            {
                m_zoomFactor = Math.Max(10, Math.Min(400, value));
                Box.ZoomFactor = m_zoomFactor / 100f;
                RefreshBars();
            }
        }

        /// <summary>Dragging selected text with the mouse (done here: Mono's RichTextBox ignores EnableAutoDragDrop).</summary>
        public bool AllowDrag { get; set; }

        public override bool AllowDrop { get => base.AllowDrop; set => base.AllowDrop = Box.AllowDrop = value; }

        /// <summary>The background of the text.</summary>
        public override Color BackColor { get => Box.BackColor; set => Box.BackColor = value; }

        /// <summary>PageView shows the text on a grey border.</summary>
        public ViewMode ViewMode
        {
            get { return m_viewMode; }
            set
            {
                m_viewMode = value;
                PerformLayout();
                Invalidate();
            }
        }

        /// <summary>The unit the paragraph and list dialogs show distances in.</summary>
        public MeasuringUnit PageUnit { get; set; }

        public ButtonBar ButtonBar { get => m_buttonBar; set => (m_buttonBar = value)?.Attach(this); }

        public RulerBar RulerBar { get => m_rulerBar; set => (m_rulerBar = value)?.Attach(this); }

        public RulerBar VerticalRulerBar { get => m_verticalRulerBar; set => (m_verticalRulerBar = value)?.Attach(this); }

        public StatusBar StatusBar { get => m_statusBar; set => (m_statusBar = value)?.Attach(this); }

        /// <summary>The document point (twips) shown at the top left corner.</summary>
        public Point ScrollLocation
        {
            get
            {
                Point origin = Box.GetPositionFromCharIndex(0);
                return new Point((int)(Math.Max(0, -origin.X) * 1440f / DpiX), (int)(Math.Max(0, -origin.Y) * 1440f / DpiX));
            }
        }

        /// <summary>Setting it from a document point (twips) puts the caret on the character there.</summary>
        public InputPosition InputPosition
        {
            set
            {
                Point scroll = ScrollLocation;
                float pixelsPerTwip = DpiX / 1440f;
                Box.Select(Box.GetCharIndexFromPosition(new Point((int)((value.Location.X - scroll.X) * pixelsPerTwip),
                                                                  (int)((value.Location.Y - scroll.Y) * pixelsPerTwip))), 0);
            }
        }

        internal SectionFormat SectionFormat => m_sectionFormat;

        /// <summary>The text as the tables see it: paragraphs separated by LF.</summary>
        internal string CurrentText => m_text;

        internal float DpiX
        {
            get
            {
                using (Graphics g = Box.CreateGraphics())
                    return g.DpiX;
            }
        }

        #endregion

        #region Commands

        public void Undo() => Box.Undo();

        public void Redo() => Box.Redo();

        public void Copy() => Box.Copy();

        public void SelectAll() => Box.SelectAll();

        public void Cut()
        {
            Box.Copy();
            Clear();
        }

        /// <summary>Pastes the clipboard; inside a table the text stays in the cell.</summary>
        public void Paste()
        {
            if (Tables.TableAt(Box.SelectionStart) != null && Clipboard.ContainsText())
                Box.SelectedText = Table.CleanCellText(Clipboard.GetText());
            else
                Box.Paste();
        }

        /// <summary>Deletes the selection; within one table it empties the selected cells and keeps the table.</summary>
        public void Clear()
        {
            int start = Box.SelectionStart, end = start + Box.SelectionLength;
            Table table = Tables.TableAt(start);
            if (table != null && table == Tables.TableAt(end) && m_text.IndexOfAny(new[] { '\t', '\n' }, start, end - start) >= 0)
                table.ClearCells(start, end);
            else
                Box.SelectedText = string.Empty;
        }

        /// <summary>Removes all text, tables and formatting.</summary>
        public void ResetContents()
        {
            Tables.List.Clear();
            Box.Clear();
            Box.SelectAll();
            Box.SelectionFont = Font;
            Box.SelectionColor = ForeColor;
            Box.SelectionIndent = 0;
            Box.SelectionBullet = false;
        }

        public void Find() => EditorDialogs.FindReplace(this, false);

        public void Replace() => EditorDialogs.FindReplace(this, true);

        public DialogResult FontDialog() => EditorDialogs.Font(this);

        public DialogResult ParagraphFormatDialog() => EditorDialogs.Paragraph(this);

        public DialogResult ListFormatDialog() => EditorDialogs.List(this);

        public DialogResult TableFormatDialog() => EditorDialogs.TableFormat(this);

        public void PrintPreview(string documentName) => EditorDialogs.PrintPreview(this, documentName);

        #endregion

        #region Load and Save

        public void Load(string text, StringStreamType type)
        {
            if (type == StringStreamType.PlainText)
                Text = text;
            else if (type == StringStreamType.RichTextFormat)
                LoadRtf(text);
            else
                SetBlocks(DocumentFormats.ReadHtml(text));
        }

        public void Save(out string text, StringStreamType type)
        {
            text = type == StringStreamType.PlainText ? Text
                 : type == StringStreamType.RichTextFormat ? DocumentFormats.AddTableMarks(Box.Rtf, Tables.List)
                 : DocumentFormats.WriteHtml(GetBlocks());
        }

        /// <summary>Loads a file; MSWord reads RTF-based .doc files (what Save writes), not binary Word 97-2003 ones.</summary>
        public void Load(string path, StreamType type)
        {
            if (type == StreamType.PlainText)
                Text = File.ReadAllText(path);
            else if (type == StreamType.HTMLFormat)
                SetBlocks(DocumentFormats.ReadHtml(File.ReadAllText(path)));
            else if (type == StreamType.WordprocessingML)
                SetBlocks(DocumentFormats.ReadDocx(path));
            else
            {
                string rtf = File.ReadAllText(path, Encoding.Default);
                if (!rtf.StartsWith(@"{\rtf", StringComparison.Ordinal))
                    throw new NotSupportedException("Only RTF-based Word documents can be read: " + path);
                LoadRtf(rtf);
            }
        }

        /// <summary>Saves to a file; MSWord writes RTF, which Word opens as a .doc file.</summary>
        public void Save(string path, StreamType type)
        {
            string text;
            if (type == StreamType.WordprocessingML)
            {
                DocumentFormats.WriteDocx(path, GetBlocks(), m_sectionFormat);
                return;
            }
            Save(out text, type == StreamType.PlainText ? StringStreamType.PlainText
                         : type == StreamType.HTMLFormat ? StringStreamType.HTMLFormat : StringStreamType.RichTextFormat);
            File.WriteAllText(path, text, type == StreamType.PlainText || type == StreamType.HTMLFormat ? Encoding.UTF8 : Encoding.Default);
        }

        private void LoadRtf(string rtf)
        {
            List<int[]> marks;
            List<int[]> rows = new List<int[]>();
            string plain = DocumentFormats.RemoveTableMarks(rtf, out marks);
            if (marks.Count == 0)
                plain = DocumentFormats.TableRowsToLines(plain, out rows);
            Tables.List.Clear();
            Box.Rtf = plain;
            Box_TextChanged(Box, EventArgs.Empty);
            foreach (int[] mark in marks)
                Tables.Restore(mark[0], mark[1], mark[2], mark[3], mark[4]);
            // rows of other programs' RTF: each run of rows on consecutive lines with as many cells is a table
            string[] lines = m_text.Split('\n');
            for (int first = 0, last; first < rows.Count; first = last + 1)
            {
                for (last = first; last + 1 < rows.Count && rows[last + 1][0] == rows[last][0] + 1 && rows[last + 1][1] == rows[first][1]; last++)
                {
                }
                int start = lines.Take(rows[first][0]).Sum(l => l.Length + 1);
                if (rows[last][0] < lines.Length)
                    Tables.Restore(0, start, start + lines.Skip(rows[first][0]).Take(last - first + 1).Sum(l => l.Length + 1) - 1, last - first + 1, rows[first][1]);
            }
        }

        /// <summary>The document as paragraphs (strings) and tables (cell texts by row).</summary>
        internal List<object> GetBlocks()
        {
            List<object> blocks = new List<object>();
            for (int pos = 0; pos < m_text.Length;)
            {
                Table table = Tables.List.Find(t => t.Start == pos);
                int end = table != null ? table.End : m_text.IndexOf('\n', pos);
                if (end < 0)
                    end = m_text.Length;
                blocks.Add(table != null ? (object)table.Grid() : m_text.Substring(pos, end - pos));
                pos = end + 1;
                if (pos == m_text.Length && table == null)
                    blocks.Add(string.Empty);
            }
            return blocks;
        }

        /// <summary>Replaces the document by paragraphs (strings) and tables (cell texts by row).</summary>
        internal void SetBlocks(List<object> blocks)
        {
            StringBuilder text = new StringBuilder();
            List<KeyValuePair<int, List<string[]>>> tables = new List<KeyValuePair<int, List<string[]>>>();
            foreach (object block in blocks)
            {
                List<string[]> rows = block as List<string[]>;
                if (rows != null)
                    tables.Add(new KeyValuePair<int, List<string[]>>(text.Length, rows));
                text.Append(rows != null ? Table.Serialize(rows) : Normalize((string)block)).Append('\n');
            }
            if (blocks.Count > 0 && blocks[blocks.Count - 1] is string)
                text.Length--;
            Tables.List.Clear();
            Box.Text = text.ToString();
            Box_TextChanged(Box, EventArgs.Empty);
            foreach (KeyValuePair<int, List<string[]>> table in tables)
                Tables.Restore(0, table.Key, table.Key + Table.Serialize(table.Value).Length, table.Value.Count, table.Value[0].Length);
            Box.Select(0, 0);
        }

        #endregion

        #region Text tracking

        internal static string Normalize(string text) => (text ?? string.Empty).Replace("\r\n", "\n").Replace('\r', '\n');

        /// <summary>
        /// Replaces a range of the text, keeping the caret where it was. Only the part that differs is replaced, removed
        /// first and then inserted: Mono's RichTextBox can fail replacing several lines by several lines at once.
        /// </summary>
        internal void ReplaceText(int start, int length, string text)
        {
            string old = m_text.Substring(start, length);
            int prefix = 0, suffix = 0, max = Math.Min(old.Length, text.Length);
            while (prefix < max && old[prefix] == text[prefix])
                prefix++;
            while (suffix < max - prefix && old[old.Length - 1 - suffix] == text[text.Length - 1 - suffix])
                suffix++;
            int caret = Box.SelectionStart, selected = Box.SelectionLength;
            if (old.Length - prefix - suffix > 0)
            {
                Box.Select(start + prefix, old.Length - prefix - suffix);
                Box.SelectedText = string.Empty;
            }
            if (text.Length - prefix - suffix > 0)
            {
                Box.Select(start + prefix, 0);
                Box.SelectedText = text.Substring(prefix, text.Length - prefix - suffix);
            }
            if (caret + selected <= m_text.Length)
                Box.Select(caret, selected);
        }

        /// <summary>Finds the edited range by comparing with the previous text and lets the tables follow it.</summary>
        private void Box_TextChanged(object sender, EventArgs e)
        {
            string now = Box.Text;
            if (now == m_text)
                return;
            int max = Math.Min(now.Length, m_text.Length), prefix = 0, suffix = 0;
            while (prefix < max && now[prefix] == m_text[prefix])
                prefix++;
            while (suffix < max - prefix && now[now.Length - 1 - suffix] == m_text[m_text.Length - 1 - suffix])
                suffix++;
            int removed = m_text.Length - prefix - suffix;
            m_text = now;
            Tables.TextEdited(prefix, removed, now.Substring(prefix, now.Length - prefix - suffix));
            OnTextChanged(e);
            // The RichTextBox settles its selection after TextChanged: the bars read it afterwards.
            if (IsHandleCreated)
                BeginInvoke((Action)RefreshBars);
        }

        /// <summary>In a table Tab goes to the next cell (Shift+Tab back), Enter is kept out, Ctrl+V pastes into the cell,
        /// and Backspace/Delete neither remove a cell border nor the line ends around the table.</summary>
        private void Box_KeyDown(object sender, KeyEventArgs e)
        {
            OnKeyDown(e);
            int pos = Box.SelectionStart;
            Table table = Tables.TableAt(pos);
            bool deleting = e.KeyCode == Keys.Back || e.KeyCode == Keys.Delete;
            if (e.Handled)
                return;
            if (table != null && e.KeyCode == Keys.Tab)
                table.MoveToNextCell(pos, e.Shift);
            else if (table != null && e.Control && e.KeyCode == Keys.V)
                Paste();
            else if (deleting && Box.SelectionLength > 0)
                Clear();
            else if (!(table != null && e.KeyCode == Keys.Enter)
                     && !(e.KeyCode == Keys.Back && pos > 0 && Tables.IsStructure(pos - 1))
                     && !(e.KeyCode == Keys.Delete && pos < m_text.Length && Tables.IsStructure(pos)))
                return;
            e.Handled = e.SuppressKeyPress = true;
        }

        /// <summary>With AllowDrag, a press on the selected text (which the RichTextBox has already turned into a caret)
        /// may start dragging it: the selection is remembered until the mouse moves away or is released.</summary>
        private void Box_MouseDown(object sender, MouseEventArgs e)
        {
            int pos = Box.GetCharIndexFromPosition(e.Location);
            Point selected = m_selection.Y > 0 ? m_selection : m_lastSelection;
            m_dragBox = AllowDrag && e.Button == MouseButtons.Left && selected.Y > 0 && pos >= selected.X && pos < selected.X + selected.Y
                ? new Rectangle(e.X - SystemInformation.DragSize.Width / 2, e.Y - SystemInformation.DragSize.Height / 2, SystemInformation.DragSize.Width, SystemInformation.DragSize.Height)
                : Rectangle.Empty;
            m_dragFrom = selected;
            OnMouseDown(e);
        }

        /// <summary>Dragging the selected text copies it to where it is dropped, as Copy puts it on the clipboard (table cells
        /// separated by tabs, rows by line ends).</summary>
        private void Box_MouseMove(object sender, MouseEventArgs e)
        {
            if (m_dragBox.IsEmpty || e.Button != MouseButtons.Left || m_dragBox.Contains(e.Location))
                return;
            m_dragBox = Rectangle.Empty;
            Box.Select(m_dragFrom.X, m_dragFrom.Y);
            Box.DoDragDrop(m_text.Substring(m_dragFrom.X, Math.Min(m_dragFrom.Y, m_text.Length - m_dragFrom.X)).Replace("\n", "\r\n"), DragDropEffects.Copy);
        }

        /// <summary>The text fills the control; in PageView it lies on a grey border.</summary>
        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            int border = m_viewMode == ViewMode.PageView ? 12 : 0;
            Box.SetBounds(border, border, Math.Max(0, ClientSize.Width - 2 * border), Math.Max(0, ClientSize.Height - 2 * border));
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            e.Graphics.Clear(m_viewMode == ViewMode.PageView ? SystemColors.ControlDark : Box.BackColor);
        }

        protected override void OnContextMenuStripChanged(EventArgs e)
        {
            Box.ContextMenuStrip = ContextMenuStrip;
            base.OnContextMenuStripChanged(e);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            Box.Focus();
        }

        internal void RefreshBars()
        {
            m_buttonBar?.ShowSelection();
            m_rulerBar?.Invalidate();
            m_verticalRulerBar?.Invalidate();
            m_statusBar?.Invalidate();
        }

        #endregion
    }
}
