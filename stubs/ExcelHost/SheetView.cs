// Stand-in for the Excel host: one sheet tab of the Excel window. A grid shows the sheet's cells (display text, fill,
// font colour, bold, alignment, indent, row heights, column widths, hidden rows and columns) over the used range plus a margin;
// the user's actions reach the sheet as in Excel: typing writes the cell (Change), selecting selects the range
// (SelectionChange), double-click and right-click raise BeforeDoubleClick/BeforeRightClick, and when not cancelled
// edit the cell or show the "Cell" command bar; a click on a hyperlink follows it; text dropped on a cell lands there.
// Controls the add-in places on the sheet (control shapes, Controls.AddPictureBox) are shown over the cells and take clicks.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using XL = Microsoft.Office.Interop.Excel;

namespace ExcelHost
{
    internal sealed class SheetView : TabPage
    {
        private const int MarginRows = 20, MarginColumns = 5, MinRows = 50, MinColumns = 15;
        private const double White = 16777215;

        private readonly DataGridView grid = new DataGridView();
        private readonly Action changed;
        private readonly Dictionary<Control, XL.Shape> overlays = new Dictionary<Control, XL.Shape>();
        private readonly List<int> rowPx = new List<int>(), colPx = new List<int>();
        private readonly Font boldFont;
        private int[] shownSelection = new int[4];
        private Point editing = new Point(-1, -1);
        private bool syncing, selectionPending, editAsked;

        /// <param name="changed">called after each user action, so the window shows what the add-in did</param>
        public SheetView(XL.Worksheet sheet, ContextMenuStrip cellMenu, Action changed)
        {
            Sheet = sheet;
            CellMenu = cellMenu;
            this.changed = changed;
            grid.Dock = DockStyle.Fill;
            grid.VirtualMode = true;
            grid.AllowUserToAddRows = grid.AllowUserToDeleteRows = grid.AllowUserToResizeRows = grid.AllowUserToOrderColumns = false;
            grid.SelectionMode = DataGridViewSelectionMode.CellSelect;
            grid.EditMode = DataGridViewEditMode.EditProgrammatically;   // as in Excel: typing, F2 or double-click edits
            grid.RowHeadersWidth = 56;
            grid.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            grid.BackgroundColor = Color.White;
            grid.DefaultCellStyle.WrapMode = DataGridViewTriState.False;
            boldFont = new Font(grid.Font, FontStyle.Bold);
            grid.CellValueNeeded += CellValueNeeded;
            grid.CellValuePushed += CellValuePushed;
            grid.CellBeginEdit += CellBeginEdit;
            grid.CellEndEdit += (s, e) => editing = new Point(-1, -1);
            grid.CellFormatting += CellFormatting;
            grid.SelectionChanged += SelectionChanged;
            grid.CellDoubleClick += CellDoubleClick;
            grid.CellClick += FollowLink;
            grid.CellMouseDown += CellMouseDown;
            grid.KeyDown += GridKeyDown;
            grid.KeyPress += GridKeyPress;
            grid.RowPostPaint += RowPostPaint;
            grid.Scroll += (s, e) => PlaceOverlays();
            grid.DataError += (s, e) => e.ThrowException = false;
            grid.AllowDrop = true;
            grid.DragOver += GridDragOver;
            grid.DragDrop += GridDragDrop;
            Controls.Add(grid);
            RefreshView();
        }

        public XL.Worksheet Sheet { get; private set; }

        public ContextMenuStrip CellMenu { get; private set; }

        private bool IsActive { get { return ((XL.Workbook)Sheet.Parent).ActiveSheet == Sheet; } }

        private XL.Range Cell(int row, int column) { return (XL.Range)Sheet.Cells[row + 1, column + 1]; }

        /// <summary>The cells of a grid area; the sheet's selection while the grid shows none of its own.</summary>
        private XL.Range Area(int[] a)
        {
            return a[0] < 0 ? ((XL.Workbook)Sheet.Parent).Windows[1].RangeSelection : Sheet.get_Range(Cell(a[0], a[1]), Cell(a[2], a[3]));
        }

        #region What the sheet shows

        /// <summary>Brings the grid in line with the sheet: name, size, row and column sizes, selection, controls.</summary>
        public void RefreshView()
        {
            Text = Sheet.Name;
            XL.Range used = Sheet.UsedRange;
            int rows = Math.Max(MinRows, used.Row + used.Rows.Count - 1 + MarginRows);
            int columns = Math.Max(MinColumns, used.Column + used.Columns.Count - 1 + MarginColumns);
            rows = Math.Max(rows, grid.ClientSize.Height / 20 + 1);       // at least a screenful, as Excel shows
            columns = Math.Max(columns, grid.ClientSize.Width / 64 + 1);
            XL.Range selection = IsActive ? ((XL.Workbook)Sheet.Parent).Windows[1].RangeSelection : null;
            if (selection != null)
            {
                rows = Math.Max(rows, Math.Min(selection.Row + selection.Rows.Count, selection.Row + MarginRows));
                columns = Math.Max(columns, Math.Min(selection.Column + selection.Columns.Count, selection.Column + MarginColumns));
            }
            syncing = true;
            try
            {
                while (grid.ColumnCount < columns)
                {
                    int i = grid.ColumnCount;
                    grid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = ColumnName(i + 1), SortMode = DataGridViewColumnSortMode.NotSortable });
                }
                while (grid.ColumnCount > columns) grid.Columns.RemoveAt(grid.ColumnCount - 1);
                if (grid.RowCount != rows) grid.RowCount = rows;
                SizeColumnsAndRows();
                if (selection != null) ShowSelection(selection);
            }
            finally { syncing = false; }
            SyncOverlays();
            grid.Invalidate();
        }

        private void SizeColumnsAndRows()
        {
            colPx.RemoveRange(Math.Min(colPx.Count, grid.ColumnCount), Math.Max(0, colPx.Count - grid.ColumnCount));
            for (int c = 0; c < grid.ColumnCount; c++)
            {
                XL.Range cell = Cell(0, c);
                int px = true.Equals(cell.EntireColumn.Hidden) ? 0 : (int)Math.Truncate(Convert.ToDouble(cell.ColumnWidth) * 7 + 5);
                if (c < colPx.Count && colPx[c] == px) continue;
                if (c < colPx.Count) colPx[c] = px; else colPx.Add(px);
                grid.Columns[c].Visible = px > 0;
                if (px > 0) grid.Columns[c].Width = Math.Max(px, 2);
            }
            rowPx.RemoveRange(Math.Min(rowPx.Count, grid.RowCount), Math.Max(0, rowPx.Count - grid.RowCount));
            for (int r = 0; r < grid.RowCount; r++)
            {
                XL.Range cell = Cell(r, 0);
                int px = true.Equals(cell.Hidden) ? 0 : (int)Math.Round(Convert.ToDouble(cell.RowHeight) * 4 / 3);
                if (r < rowPx.Count && rowPx[r] == px) continue;
                if (r < rowPx.Count) rowPx[r] = px; else rowPx.Add(px);
                grid.Rows[r].Visible = px > 0;
                if (px > 0) grid.Rows[r].Height = Math.Max(px, 3);
            }
        }

        /// <summary>Shows the sheet's selection when the add-in changed it.</summary>
        private void ShowSelection(XL.Range selection)
        {
            int[] a = { selection.Row - 1, selection.Column - 1, selection.Row + selection.Rows.Count - 2, selection.Column + selection.Columns.Count - 2 };
            if (a.SequenceEqual(shownSelection) || a[0] >= grid.RowCount || a[1] >= grid.ColumnCount) return;
            shownSelection = a;
            if (!grid.Rows[a[0]].Visible || !grid.Columns[a[1]].Visible) return;
            try { grid.CurrentCell = grid[a[1], a[0]]; }
            catch (ArgumentOutOfRangeException) { return; }   // Mono's grid cannot scroll while a row is taller than its area (not laid out yet)
            grid.ClearSelection();
            for (int r = a[0]; r <= Math.Min(a[2], grid.RowCount - 1); r++)
                for (int c = a[1]; c <= Math.Min(a[3], grid.ColumnCount - 1); c++) grid[c, r].Selected = true;
        }

        private void CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            XL.Range cell = Cell(e.RowIndex, e.ColumnIndex);
            // While the user edits a cell, Excel shows its formula (or constant) rather than its display text.
            e.Value = editing == new Point(e.ColumnIndex, e.RowIndex) ? Convert.ToString(cell.Formula) : Convert.ToString(cell.Text);
        }

        /// <summary>A click on a cell with a hyperlink follows it, as in Excel (a link into the workbook selects its place).</summary>
        private void FollowLink(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
            XL.Hyperlinks links = Cell(e.RowIndex, e.ColumnIndex).Hyperlinks;
            if (links.Count > 0) links[1].Follow();
        }

        private void CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
            XL.Range cell = Cell(e.RowIndex, e.ColumnIndex);
            double back = Convert.ToDouble(cell.Interior.Color), fore = Convert.ToDouble(cell.Font.Color);
            if (back != White) e.CellStyle.BackColor = ColorOf(back);
            if (fore != 0) e.CellStyle.ForeColor = ColorOf(fore);
            if (true.Equals(cell.Font.Bold)) e.CellStyle.Font = boldFont;
            int indent = Convert.ToInt32(cell.IndentLevel);
            if (indent > 0) e.CellStyle.Padding = new Padding(indent * 9, 0, 0, 0);   // Excel indents about a character a level
            switch (Convert.ToInt32(cell.HorizontalAlignment))
            {
                case (int)XL.XlHAlign.xlHAlignCenter: e.CellStyle.Alignment = DataGridViewContentAlignment.BottomCenter; break;
                case (int)XL.XlHAlign.xlHAlignRight: e.CellStyle.Alignment = DataGridViewContentAlignment.BottomRight; break;
                case (int)XL.XlHAlign.xlHAlignLeft: e.CellStyle.Alignment = DataGridViewContentAlignment.BottomLeft; break;
                default:
                    object v = cell.Value2;
                    e.CellStyle.Alignment = v is double || v is int ? DataGridViewContentAlignment.BottomRight
                        : v is bool ? DataGridViewContentAlignment.BottomCenter : DataGridViewContentAlignment.BottomLeft;
                    break;
            }
        }

        private void RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            Rectangle header = new Rectangle(e.RowBounds.Left, e.RowBounds.Top, grid.RowHeadersWidth, e.RowBounds.Height);
            TextRenderer.DrawText(e.Graphics, (e.RowIndex + 1).ToString(), grid.Font, header, SystemColors.ControlText,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }

        private static Color ColorOf(double excelColor)
        {
            int v = (int)excelColor;   // Excel colours are 0xBBGGRR
            return Color.FromArgb(v & 0xFF, (v >> 8) & 0xFF, (v >> 16) & 0xFF);
        }

        private static string ColumnName(int column)
        {
            string name = "";
            for (; column > 0; column = (column - 1) / 26) name = (char)('A' + (column - 1) % 26) + name;
            return name;
        }

        #endregion

        #region Controls over the sheet

        /// <summary>The controls on the sheet's control shapes, shown as Excel shows them: at the shape's place and size, gone with it.</summary>
        private void SyncOverlays()
        {
            Dictionary<Control, XL.Shape> current = Sheet.Shapes.Cast<XL.Shape>().Where(s => s.OLEFormat.Object is Control).ToDictionary(s => (Control)s.OLEFormat.Object);
            foreach (Control gone in overlays.Keys.Where(c => !current.ContainsKey(c)).ToList())
            {
                overlays.Remove(gone);
                if (!gone.IsDisposed) grid.Controls.Remove(gone);
            }
            foreach (KeyValuePair<Control, XL.Shape> added in current.Where(c => !overlays.ContainsKey(c.Key)))
            {
                overlays[added.Key] = added.Value;
                grid.Controls.Add(added.Key);
            }
            PlaceOverlays();
        }

        private void PlaceOverlays()
        {
            int first = grid.FirstDisplayedScrollingRowIndex, above = 0;
            for (int r = 0; r < first && r < rowPx.Count; r++) above += rowPx[r];
            Func<float, int> px = points => (int)(points * 4 / 3);
            foreach (KeyValuePair<Control, XL.Shape> o in overlays)
                o.Key.Bounds = new Rectangle(grid.RowHeadersWidth + px(o.Value.Left) - grid.HorizontalScrollingOffset,
                    grid.ColumnHeadersHeight + px(o.Value.Top) - above, px(o.Value.Width), px(o.Value.Height));
        }

        #endregion

        #region What the user does

        private void GridKeyDown(object sender, KeyEventArgs e)
        {
            if (grid.IsCurrentCellInEditMode) return;
            if (e.KeyCode == Keys.F2) StartEdit(null);
            else if (e.KeyCode == Keys.Delete && ProtectedFromUser(Area(shownSelection))) ShowProtected();
            else if (e.KeyCode == Keys.Delete)
            {
                try { Area(shownSelection).Value2 = ""; }
                catch (Exception ex) { HostForm.ShowError(ex); }
                changed();
            }
            else return;
            e.Handled = true;
        }

        private void GridKeyPress(object sender, KeyPressEventArgs e)
        {
            if (grid.IsCurrentCellInEditMode || char.IsControl(e.KeyChar)) return;
            StartEdit(e.KeyChar.ToString());
            e.Handled = true;
        }

        /// <summary>Edits the current cell: typing replaces what it holds, F2 and double-click edit it as it is.</summary>
        private void StartEdit(string typed)
        {
            if (grid.CurrentCell == null) return;
            editAsked = true;
            bool began = grid.BeginEdit(false);
            editAsked = false;
            if (!began) return;
            TextBox box = grid.EditingControl as TextBox;
            if (box == null) return;
            if (typed != null) box.Text = typed;
            BeginInvoke((Action)(() => box.Select(box.Text.Length, 0)));   // the caret at the end, once the box has focus
        }

        private bool ProtectedFromUser(XL.Range range) { return Sheet.ProtectContents && !false.Equals(range.Locked); }

        private void ShowProtected()
        {
            MessageBox.Show(this, "The cell or chart that you are trying to change is protected and therefore read-only.", "Microsoft Excel",
                MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        /// <summary>Only StartEdit edits: Mono's grid also begins an edit when the current cell is clicked again.</summary>
        private void CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            if (!editAsked)
            {
                e.Cancel = true;
                return;
            }
            if (ProtectedFromUser(Cell(e.RowIndex, e.ColumnIndex)))
            {
                e.Cancel = true;
                ShowProtected();
                return;
            }
            editing = new Point(e.ColumnIndex, e.RowIndex);
        }

        private void CellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
            XL.Range cell = Cell(e.RowIndex, e.ColumnIndex);
            string text = Convert.ToString(e.Value) ?? "";
            if (text == Convert.ToString(cell.Formula)) return;
            try { cell.Value2 = text; }
            catch (Exception ex) { HostForm.ShowError(ex); }
            BeginInvoke(changed);
        }

        /// <summary>The grid changes its selection in steps; the sheet's is set once they are done.</summary>
        private void SelectionChanged(object sender, EventArgs e)
        {
            if (syncing || selectionPending) return;
            selectionPending = true;
            BeginInvoke((Action)SelectRange);
        }

        private void SelectRange()
        {
            selectionPending = false;
            if (grid.SelectedCells.Count == 0 || !IsActive) return;
            if (!grid.ContainsFocus)
            {
                shownSelection = new[] { -1, -1, -1, -1 };   // the grid moved by itself (e.g. when first shown): show the sheet's again
                return;
            }
            List<DataGridViewCell> cells = grid.SelectedCells.Cast<DataGridViewCell>().ToList();
            int[] area = { cells.Min(c => c.RowIndex), cells.Min(c => c.ColumnIndex), cells.Max(c => c.RowIndex), cells.Max(c => c.ColumnIndex) };
            if (area.SequenceEqual(shownSelection)) return;
            shownSelection = area;
            try { Area(shownSelection).Select(); }
            catch (Exception ex) { HostForm.ShowError(ex); }
            changed();
        }

        private void CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
            if (!Sheet.RaiseBeforeDoubleClick(Cell(e.RowIndex, e.ColumnIndex))) StartEdit(null);
            changed();
        }

        /// <summary>Text dragged from another window can be dropped on a cell.</summary>
        private void GridDragOver(object sender, DragEventArgs e)
        {
            Point at = grid.PointToClient(new Point(e.X, e.Y));
            bool onCell = grid.HitTest(at.X, at.Y).Type == DataGridViewHitTestType.Cell;
            e.Effect = onCell && e.Data.GetDataPresent(DataFormats.Text) ? DragDropEffects.Copy : DragDropEffects.None;
        }

        /// <summary>As in Excel, dropped text lands in the cell under the mouse (as if typed there): a line a row, tab-separated
        /// parts in the cells to the right; protected cells refuse it.</summary>
        private void GridDragDrop(object sender, DragEventArgs e)
        {
            Point at = grid.PointToClient(new Point(e.X, e.Y));
            DataGridView.HitTestInfo hit = grid.HitTest(at.X, at.Y);
            string text = Convert.ToString(e.Data.GetData(DataFormats.Text)) ?? "";
            if (hit.Type != DataGridViewHitTestType.Cell || text.Length == 0) return;
            string[][] lines = text.TrimEnd('\r', '\n').Split(new[] { "\r\n", "\n" }, StringSplitOptions.None).Select(l => l.Split('\t')).ToArray();
            object[,] values = new object[lines.Length, lines.Max(l => l.Length)];
            for (int r = 0; r < lines.Length; r++)
                for (int c = 0; c < lines[r].Length; c++) values[r, c] = lines[r][c];
            XL.Range target = Sheet.get_Range(Cell(hit.RowIndex, hit.ColumnIndex), Cell(hit.RowIndex + values.GetLength(0) - 1, hit.ColumnIndex + values.GetLength(1) - 1));
            grid.Focus();
            grid.CurrentCell = grid[hit.ColumnIndex, hit.RowIndex];
            if (ProtectedFromUser(target))
            {
                ShowProtected();
                return;
            }
            try { target.Value2 = values; }
            catch (Exception ex) { HostForm.ShowError(ex); }
            changed();
        }

        /// <summary>A click on the grid takes the focus (after a dialog closes Mono leaves it elsewhere, and SelectRange would
        /// take the click for the grid moving by itself).</summary>
        private void CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            grid.Focus();
            if (e.Button != MouseButtons.Right || e.RowIndex < 0 || e.ColumnIndex < 0) return;
            if (!grid[e.ColumnIndex, e.RowIndex].Selected)
            {
                grid.CurrentCell = grid[e.ColumnIndex, e.RowIndex];
                SelectRange();   // Excel selects the clicked cell before BeforeRightClick
            }
            bool cancel = Sheet.RaiseBeforeRightClick(Area(shownSelection));
            changed();
            if (!cancel && CellMenu.Items.Count > 0) CellMenu.Show(grid, grid.PointToClient(Cursor.Position));
        }

        #endregion
    }
}
