// Stand-in for Excel's Range (Microsoft.Office.Interop.Excel.Range): one rectangle of a sheet. Values come and go
// as object (1-based object[,] for several cells), formulas are kept as text and evaluated when read, formatting
// applies to every cell, and Insert/Delete/Copy/Cut/Find/FindNext behave as Excel's do.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    public class Range : IEnumerable
    {
        internal readonly Worksheet ws;
        internal readonly int r1, c1, r2, c2, kind;    // kind: 0 cells, 1 rows, 2 columns (what Count and foreach count)
        private const int BigArea = 200000;

        internal Range(Worksheet ws, int r1, int c1, int r2, int c2, int kind = 0)
        {
            if (r1 < 1 || c1 < 1 || r2 > A1.MaxRows || c2 > A1.MaxCols || r1 > r2 || c1 > c2)
                throw new COMException("Exception from HRESULT: 0x800A03EC (range outside the sheet)", unchecked((int)0x800A03EC));
            this.ws = ws; this.r1 = r1; this.c1 = c1; this.r2 = r2; this.c2 = c2; this.kind = kind;
        }

        internal int RowCount { get { return r2 - r1 + 1; } }
        internal int ColCount { get { return c2 - c1 + 1; } }
        internal long Size { get { return (long)RowCount * ColCount; } }
        internal bool WholeRows { get { return c1 == 1 && c2 == A1.MaxCols; } }
        internal bool WholeColumns { get { return r1 == 1 && r2 == A1.MaxRows; } }

        #region Position and shape

        public Application Application { get { return ws.Application; } }
        public Worksheet Worksheet { get { return ws; } }
        public object Parent { get { return ws; } }
        public int Row { get { return r1; } }
        public int Column { get { return c1; } }
        /// <summary>
        /// Cell counts beyond int.MaxValue, such as a whole sheet, are capped here; Excel's Count
        /// raises an overflow error for them instead.
        /// </summary>
        public int Count { get { return kind == 1 ? RowCount : kind == 2 ? ColCount : (int)Math.Min(int.MaxValue, Size); } }
        public object CountLarge { get { return kind == 1 ? RowCount : kind == 2 ? ColCount : Size; } }
        public Range EntireRow { get { return new Range(ws, r1, 1, r2, A1.MaxCols, 1); } }
        public Range EntireColumn { get { return new Range(ws, 1, c1, A1.MaxRows, c2, 2); } }
        public Range Rows { get { return new Range(ws, r1, c1, r2, c2, 1); } }
        public Range Columns { get { return new Range(ws, r1, c1, r2, c2, 2); } }
        public Range Cells { get { return new Range(ws, r1, c1, r2, c2); } }
        public RangeIndexer Offset { get { return new RangeIndexer(get_Offset); } }
        public RangeIndexer Resize { get { return new RangeIndexer(get_Resize); } }

        /// <summary>Cells[r, c] relative to this range's top-left cell; Cells[i] counts cells (or rows/columns) in order.</summary>
        public object this[object RowIndex, object ColumnIndex = null]
        {
            get { return CellAt(RowIndex, ColumnIndex); }
            set { CellAt(RowIndex, ColumnIndex).Value = value; }
        }

        private Range CellAt(object rowIndex, object colIndex)
        {
            if (A1.IsMissing(colIndex))
            {
                int i = Convert.ToInt32(rowIndex) - 1;
                if (kind == 1) return new Range(ws, r1 + i, c1, r1 + i, c2);
                if (kind == 2) return new Range(ws, r1, c1 + i, r2, c1 + i);
                return new Range(ws, r1 + i / ColCount, c1 + i % ColCount, r1 + i / ColCount, c1 + i % ColCount);
            }
            int col = colIndex is string ? A1.ColNumber((string)colIndex) : Convert.ToInt32(colIndex);
            int r = r1 + Convert.ToInt32(rowIndex) - 1, c = c1 + col - 1;
            return new Range(ws, r, c, r, c);
        }

        /// <summary>Range.Range("A1") is relative to this range's top-left cell, as in Excel.</summary>
        public Range get_Range(object Cell1, object Cell2 = null)
        {
            Range a = ws.get_Range(Cell1, Cell2);
            if (Cell1 is Range) return a;
            return new Range(ws, a.r1 + r1 - 1, a.c1 + c1 - 1, a.r2 + r1 - 1, a.c2 + c1 - 1);
        }

        public Range get_Offset(object RowOffset = null, object ColumnOffset = null)
        {
            int dr = A1.IsMissing(RowOffset) ? 0 : Convert.ToInt32(RowOffset), dc = A1.IsMissing(ColumnOffset) ? 0 : Convert.ToInt32(ColumnOffset);
            return new Range(ws, r1 + dr, c1 + dc, r2 + dr, c2 + dc, kind);
        }

        public Range get_Resize(object RowSize = null, object ColumnSize = null)
        {
            int rows = A1.IsMissing(RowSize) ? RowCount : Convert.ToInt32(RowSize), cols = A1.IsMissing(ColumnSize) ? ColCount : Convert.ToInt32(ColumnSize);
            return new Range(ws, r1, c1, r1 + rows - 1, c1 + cols - 1, kind);
        }

        public string get_Address(object RowAbsolute = null, object ColumnAbsolute = null, XlReferenceStyle ReferenceStyle = XlReferenceStyle.xlA1,
            object External = null, object RelativeTo = null)
        {
            bool ra = A1.IsMissing(RowAbsolute) || Convert.ToBoolean(RowAbsolute), ca = A1.IsMissing(ColumnAbsolute) || Convert.ToBoolean(ColumnAbsolute);
            string a;
            if (ReferenceStyle == XlReferenceStyle.xlR1C1)
            {
                Range rel = RelativeTo as Range;
                Func<string, int, int, bool, string> part = (p, v, b, abs) => abs || rel == null ? p + v : (v == b ? p : p + "[" + (v - b) + "]");
                a = part("R", r1, rel != null ? rel.r1 : 0, ra) + part("C", c1, rel != null ? rel.c1 : 0, ca);
                if (Size > 1) a += ":" + part("R", r2, rel != null ? rel.r1 : 0, ra) + part("C", c2, rel != null ? rel.c1 : 0, ca);
            }
            else a = A1.Address(r1, c1, r2, c2, ra, ca);
            if (!A1.IsMissing(External) && Convert.ToBoolean(External)) a = "[" + ws.wb.Name + "]" + A1.QuoteSheet(ws.Name) + "!" + a;
            return a;
        }

        public object Left { get { return Span(false, 1, c1 - 1); } }
        public object Top { get { return Span(true, 1, r1 - 1); } }
        public object Width { get { return Span(false, c1, c2); } }
        public object Height { get { return Span(true, r1, r2); } }

        private static double ColPoints(double chars) { return Math.Truncate(chars * 7 + 5) * 0.75; }

        /// <summary>Size in points of rows (or columns) from..to, hidden ones counting nothing.</summary>
        private double Span(bool rows, int from, int to)
        {
            if (to < from) return 0.0;
            Dictionary<int, double> sizes = rows ? ws.rowHeights : ws.colWidths;
            HashSet<int> hidden = rows ? ws.hiddenRows : ws.hiddenCols;
            Func<double, double> pts = rows ? (Func<double, double>)(h => h) : ColPoints;
            double dflt = pts(rows ? ws.StandardHeight : ws.StandardWidth), total = (to - from + 1) * dflt;
            foreach (KeyValuePair<int, double> kv in sizes)
                if (kv.Key >= from && kv.Key <= to) total += pts(kv.Value) - dflt;
            foreach (int h in hidden)
                if (h >= from && h <= to) total -= sizes.ContainsKey(h) ? pts(sizes[h]) : dflt;
            return total;
        }

        #endregion

        #region Values

        public object Value2 { get { return Read(false); } set { Write(value); } }
        public object Value { get { return Read(true); } set { Write(value); } }
        public object get_Value(object RangeValueDataType = null) { return Read(true); }
        public void set_Value(object RangeValueDataType, object value) { Write(value); }

        /// <summary>The formula text, or the constant as text ("" when empty).</summary>
        public object Formula
        {
            get { return Collect((r, c) => { Cell cl = ws.Get(r, c); return cl == null ? "" : cl.Formula ?? Convert.ToString(cl.Value, CultureInfo.InvariantCulture); }); }
            set { Write(value); }
        }

        public object HasFormula { get { return Common((r, c) => { Cell cl = ws.Get(r, c); return cl != null && cl.Formula != null; }); } }
        public object Text { get { return Common((r, c) => A1.Display(ws.ValueAt(r, c), (string)CellFmt(r, c, "NumberFormat", "General"))); } }

        private object Read(bool dates)
        {
            return Collect((r, c) =>
            {
                object v = ws.ValueAt(r, c);
                if (dates && v is double && (double)v > -657435 && (double)v < 2958466 && A1.IsDateFormat((string)CellFmt(r, c, "NumberFormat", "General")))
                    return DateTime.FromOADate((double)v);
                return v;
            });
        }

        /// <summary>One cell's item, or a 1-based object[rows, columns] of them.</summary>
        private object Collect(Func<int, int, object> item)
        {
            if (Size == 1) return item(r1, c1);
            Array a = Array.CreateInstance(typeof(object), new[] { RowCount, ColCount }, new[] { 1, 1 });
            for (int r = r1; r <= r2; r++)
                for (int c = c1; c <= c2; c++)
                    a.SetValue(item(r, c), r - r1 + 1, c - c1 + 1);
            return a;
        }

        /// <summary>The item shared by all cells, or null when they differ (as Excel answers for mixed ranges).</summary>
        private object Common(Func<int, int, object> item)
        {
            object first = item(r1, c1);
            // Past BigArea cells only the first cell is read, so a mixed whole-column range still
            // reports the first cell's item; Excel checks every cell and answers null.
            if (Size > BigArea) return first;
            for (int r = r1; r <= r2; r++)
                for (int c = c1; c <= c2; c++)
                    if (!Equals(item(r, c), first)) return null;
            return first;
        }

        private void Write(object value)
        {
            ws.CheckEditable(r1, c1, r2, c2);
            ws.wb.app.clipboard = null;     // as in Excel, entering values ends the copy/cut mode
            Array arr = value as Array;
            if (arr != null && arr.Rank == 2)
            {
                // Cells past the array's rows or columns keep their old contents here; Excel fills
                // them with #N/A when the array is smaller than the range.
                for (int i = 0; i < Math.Min(RowCount, arr.GetLength(0)); i++)
                    for (int j = 0; j < Math.Min(ColCount, arr.GetLength(1)); j++)
                        SetCell(r1 + i, c1 + j, arr.GetValue(arr.GetLowerBound(0) + i, arr.GetLowerBound(1) + j));
            }
            else if (arr != null && arr.Rank == 1)
            {
                // A one-dimensional array is written as a row into every row. Columns past its end
                // stay untouched here, where Excel would put #N/A.
                for (int r = r1; r <= r2; r++)
                    for (int j = 0; j < Math.Min(ColCount, arr.Length); j++)
                        SetCell(r, c1 + j, arr.GetValue(arr.GetLowerBound(0) + j));
            }
            else if (A1.IsMissing(value) || "".Equals(value))
            {
                foreach (long k in ws.KeysIn(r1, c1, r2, c2)) SetCell(Worksheet.RowOf(k), Worksheet.ColOf(k), null);
            }
            else
            {
                string formula = value as string;    // a formula given to several cells: relative references move cell by cell
                bool moves = formula != null && formula.StartsWith("=") && Size > 1;
                for (int r = r1; r <= r2; r++)
                    for (int c = c1; c <= c2; c++) SetCell(r, c, moves ? FormulaEngine.Move(formula, r - r1, c - c1) : value);
            }
            ws.RaiseChange(this);
        }

        private void SetCell(int r, int c, object v)
        {
            Cell cell = ws.GetOrAdd(r, c);
            string s = v as string;
            if (s != null && s.Length > 1 && s[0] == '=')
            {
                cell.Formula = s;
                cell.Value = null;
                string inherited = (string)cell.GetFmt("NumberFormat", "General") == "General" ? FormulaEngine.InheritedFormat(ws, s) : null;
                if (inherited != null) cell.SetFmt("NumberFormat", inherited);
            }
            else
            {
                bool isDate;
                cell.Formula = null;
                cell.Value = A1.Normalize(v, (string)cell.GetFmt("NumberFormat", "General"), out isDate);
                if (isDate && (string)cell.GetFmt("NumberFormat", "General") == "General") cell.SetFmt("NumberFormat", "m/d/yyyy");
            }
            ws.Tidy(r, c);
        }

        #endregion

        #region Formatting

        internal object CellFmt(int r, int c, string key, object dflt)
        {
            Cell cell = ws.Get(r, c);
            return cell == null ? dflt : cell.GetFmt(key, dflt);
        }

        internal object GetFmt(string key, object dflt) { return Common((r, c) => CellFmt(r, c, key, dflt)); }

        /// <summary>Sets a format on every cell (only on stored cells for areas as large as whole columns).</summary>
        internal void SetFmt(string key, object value)
        {
            if (value is Enum) value = Convert.ToInt32(value);
            // Only cells already stored get the format, so cells filled later in these columns
            // keep the default; in Excel a column format also applies to cells entered afterwards.
            if (Size > BigArea)
            {
                foreach (long k in ws.KeysIn(r1, c1, r2, c2)) ws.cells[k].SetFmt(key, value);
                return;
            }
            for (int r = r1; r <= r2; r++)
                for (int c = c1; c <= c2; c++) ws.GetOrAdd(r, c).SetFmt(key, value);
        }

        public object NumberFormat { get { return GetFmt("NumberFormat", "General"); } set { SetFmt("NumberFormat", Convert.ToString(value)); } }
        public object Locked { get { return GetFmt("Locked", true); } set { SetFmt("Locked", Convert.ToBoolean(value)); } }
        public object FormulaHidden { get { return GetFmt("FormulaHidden", false); } set { SetFmt("FormulaHidden", Convert.ToBoolean(value)); } }
        public object HorizontalAlignment { get { return GetFmt("HorizontalAlignment", (int)XlHAlign.xlHAlignGeneral); } set { SetFmt("HorizontalAlignment", Convert.ToInt32(value)); } }
        public object VerticalAlignment { get { return GetFmt("VerticalAlignment", (int)XlVAlign.xlVAlignBottom); } set { SetFmt("VerticalAlignment", Convert.ToInt32(value)); } }
        public object WrapText { get { return GetFmt("WrapText", false); } set { SetFmt("WrapText", Convert.ToBoolean(value)); } }
        public object ShrinkToFit { get { return GetFmt("ShrinkToFit", false); } set { SetFmt("ShrinkToFit", Convert.ToBoolean(value)); } }
        public object IndentLevel { get { return GetFmt("IndentLevel", 0); } set { SetFmt("IndentLevel", Convert.ToInt32(value)); } }
        public object Orientation { get { return GetFmt("Orientation", -4128); } set { SetFmt("Orientation", Convert.ToInt32(value)); } }
        public Interior Interior { get { return new Interior(this); } }
        public Font Font { get { return new Font(this, ""); } }
        public Borders Borders { get { return new Borders(this); } }
        public Validation Validation { get { return new Validation(this); } }
        public Hyperlinks Hyperlinks { get { return new Hyperlinks(ws, r1, c1, r2, c2); } }
        public Characters get_Characters(object Start = null, object Length = null) { return new Characters(this, Start, Length); }

        /// <summary>Hidden rows (for whole rows or single-row ranges) or hidden columns (for whole columns).</summary>
        public object Hidden
        {
            get
            {
                bool cols = kind == 2 || WholeColumns && !WholeRows;
                HashSet<int> set = cols ? ws.hiddenCols : ws.hiddenRows;
                int lo = cols ? c1 : r1, hi = cols ? c2 : r2;
                return Enumerable.Range(lo, hi - lo + 1).All(set.Contains);
            }
            set
            {
                // Any range sets hidden rows or columns here; Excel raises an error when Hidden is
                // set on a range that is not entire rows or columns.
                bool cols = kind == 2 || WholeColumns && !WholeRows, hide = Convert.ToBoolean(value);
                HashSet<int> set = cols ? ws.hiddenCols : ws.hiddenRows;
                for (int i = cols ? c1 : r1; i <= (cols ? c2 : r2); i++)
                    if (hide) set.Add(i); else set.Remove(i);
            }
        }

        public object ColumnWidth
        {
            get { return Common((r, c) => ws.colWidths.ContainsKey(c) ? ws.colWidths[c] : ws.StandardWidth); }
            // No limit is checked here; Excel rejects column widths above 255 characters.
            set { for (int c = c1; c <= c2; c++) ws.colWidths[c] = Convert.ToDouble(value); }
        }

        public object RowHeight
        {
            get { return Common((r, c) => ws.rowHeights.ContainsKey(r) ? ws.rowHeights[r] : ws.StandardHeight); }
            // No limit is checked here; Excel rejects row heights above 409 points.
            set { for (int r = r1; r <= r2; r++) ws.rowHeights[r] = Convert.ToDouble(value); }
        }

        /// <summary>Fits column widths to the longest text shown (Columns/EntireColumn) or row heights to the lines shown (Rows/EntireRow).</summary>
        public object AutoFit()
        {
            if (kind == 0) throw new COMException("AutoFit method of Range class failed", unchecked((int)0x800A03EC));
            Dictionary<int, double> fit = new Dictionary<int, double>();
            foreach (long k in ws.KeysIn(WholeColumns ? 1 : r1, c1, r2, c2))
            {
                int r = Worksheet.RowOf(k), c = Worksheet.ColOf(k);
                string text = A1.Display(ws.ValueAt(r, c), (string)CellFmt(r, c, "NumberFormat", "General"));
                int idx = kind == 2 ? c : r;
                // Sizes come from character and line counts, not from font measurement as in
                // Excel: a column gets its longest line's length plus one, a row gets 15 points
                // per line.
                double need = kind == 2 ? text.Split('\n').Max(l => l.Length) + 1.0 : 15.0 * text.Split('\n').Length;
                if (kind == 1 && (bool)CellFmt(r, c, "WrapText", false))
                {
                    double w = ws.colWidths.ContainsKey(c) ? ws.colWidths[c] : ws.StandardWidth;
                    need = 15.0 * text.Split('\n').Sum(l => Math.Max(1, Math.Ceiling(l.Length / Math.Max(1.0, w))));
                }
                fit[idx] = Math.Max(fit.ContainsKey(idx) ? fit[idx] : 0, need);
            }
            for (int i = kind == 2 ? c1 : r1; i <= (kind == 2 ? c2 : r2); i++)
            {
                if (kind == 2) ws.colWidths[i] = Math.Min(255, fit.ContainsKey(i) ? Math.Max(fit[i], 1) : ws.StandardWidth);
                else ws.rowHeights[i] = Math.Min(409, fit.ContainsKey(i) ? Math.Max(fit[i], ws.StandardHeight) : ws.StandardHeight);
            }
            return true;
        }

        /// <summary>Merges the range (each row separately when Across); only the top-left value stays, as in Excel.</summary>
        public void Merge(object Across = null)
        {
            bool across = !A1.IsMissing(Across) && Convert.ToBoolean(Across);
            UnMerge();
            for (int r = r1; r <= (across ? r2 : r1); r++)
            {
                int[] area = { r, c1, across ? r : r2, c2 };
                ws.merges.Add(area);
                foreach (long k in ws.KeysIn(area[0], area[1], area[2], area[3]))
                    if (k != Worksheet.Key(area[0], area[1])) { ws.cells[k].Value = null; ws.cells[k].Formula = null; ws.Tidy(Worksheet.RowOf(k), Worksheet.ColOf(k)); }
            }
        }

        public void UnMerge() { ws.merges.RemoveAll(m => m[0] <= r2 && m[2] >= r1 && m[1] <= c2 && m[3] >= c1); }

        public object MergeCells
        {
            // A range that is only partly merged gives false here; Excel returns null for it.
            get { return ws.merges.Any(m => m[0] <= r1 && m[2] >= r2 && m[1] <= c1 && m[3] >= c2); }
            set { if (Convert.ToBoolean(value)) Merge(false); else UnMerge(); }
        }

        #endregion

        #region Comments and names

        public Comment Comment
        {
            get { Cell cell = ws.Get(r1, c1); return cell == null || cell.Comment == null ? null : new Comment(ws, r1, c1); }
        }

        public Comment AddComment(object Text = null)
        {
            Cell cell = ws.GetOrAdd(r1, c1);
            if (cell.Comment != null) throw new COMException("AddComment method of Range class failed: the cell already has a comment.", unchecked((int)0x800A03EC));
            cell.Comment = A1.IsMissing(Text) ? "" : Convert.ToString(Text);
            return new Comment(ws, r1, c1);
        }

        public void ClearComments()
        {
            foreach (long k in ws.KeysIn(r1, c1, r2, c2)) { ws.cells[k].Comment = null; ws.Tidy(Worksheet.RowOf(k), Worksheet.ColOf(k)); }
        }

        /// <summary>The defined name whose reference is this range; setting it defines a workbook name for the range.</summary>
        public object Name
        {
            get
            {
                NameDef nd = ws.wb.names.FirstOrDefault(n => n.Sheet == ws && n.Area != null
                    && n.Area[0] == r1 && n.Area[1] == c1 && n.Area[2] == r2 && n.Area[3] == c2);
                if (nd == null) throw new COMException("Exception from HRESULT: 0x800A03EC (the range has no name)", unchecked((int)0x800A03EC));
                return new NameObject(ws.wb, nd);
            }
            set { ws.wb.Names.Add(Convert.ToString(value), this); }
        }

        #endregion

        #region Selection

        public object Select()
        {
            // The sheet is activated first; in Excel, Select on a range of a sheet that is not
            // active fails.
            ws.Activate();
            ws.selection = new[] { r1, c1, r2, c2 };
            ws.activeRow = r1; ws.activeCol = c1;
            ws.RaiseSelectionChange(this);
            return true;
        }

        /// <summary>Makes this the active cell, inside the current selection when it lies there.</summary>
        public object Activate()
        {
            int[] s = ws.selection;
            if (ws.wb.active == ws && r1 >= s[0] && r1 <= s[2] && c1 >= s[1] && c1 <= s[3] && Size == 1)
            {
                ws.activeRow = r1; ws.activeCol = c1;
                return true;
            }
            return Select();
        }

        #endregion

        #region Clear, insert, delete, copy

        public object Clear() { return ClearParts(true, true); }
        public object ClearContents() { return ClearParts(true, false); }
        public object ClearFormats() { return ClearParts(false, true); }

        private object ClearParts(bool contents, bool formats)
        {
            if (contents) ws.CheckEditable(r1, c1, r2, c2);
            foreach (long k in ws.KeysIn(r1, c1, r2, c2))
            {
                Cell cell = ws.cells[k];
                if (contents) { cell.Value = null; cell.Formula = null; }
                if (formats) cell.Fmt = null;
                if (contents && formats) { cell.Comment = null; cell.Link = null; }
                ws.Tidy(Worksheet.RowOf(k), Worksheet.ColOf(k));
            }
            if (contents) ws.RaiseChange(this);
            return true;
        }

        private bool Vertical(object shift)
        {
            if (kind == 1 || WholeRows) return true;
            if (kind == 2 || WholeColumns) return false;
            if (A1.IsMissing(shift)) return ColCount >= RowCount;
            int s = Convert.ToInt32(shift);
            return s == (int)XlInsertShiftDirection.xlShiftDown || s == (int)XlDeleteShiftDirection.xlShiftUp;
        }

        private void CheckStructureEditable()
        {
            if (ws.protectContents && !ws.userInterfaceOnly)
                throw new COMException("You cannot insert or delete cells on a protected sheet.", unchecked((int)0x800A03EC));
        }

        /// <summary>Deletes the cells; those below (xlShiftUp) or to the right (xlShiftToLeft) move in.</summary>
        public object Delete(object Shift = null)
        {
            CheckStructureEditable();
            bool down = Vertical(Shift);
            if (down) ws.Shift(true, c1, c2, r1, -RowCount); else ws.Shift(false, r1, r2, c1, -ColCount);
            ws.RaiseChange(this);
            return true;
        }

        /// <summary>Inserts empty cells here (formats taken from above/left), or the copied/cut cells when the
        /// clipboard holds some (Range.Copy()/Cut() without a destination), shifting the others down or right.</summary>
        public object Insert(object Shift = null, object CopyOrigin = null)
        {
            CheckStructureEditable();
            ApplicationClass app = ws.wb.app;
            Range src = app.clipboard;
            bool down = Vertical(Shift);
            if (src != null)
            {
                Cell[,] snap = src.Snapshot();
                Range space = new Range(ws, r1, c1, Math.Min(A1.MaxRows, r1 + src.RowCount - 1), Math.Min(A1.MaxCols, c1 + src.ColCount - 1));
                if (down) ws.Shift(true, space.c1, space.c2, r1, space.RowCount); else ws.Shift(false, space.r1, space.r2, c1, space.ColCount);
                int[] moved = src.ws == ws ? Worksheet.ShiftArea(new[] { src.r1, src.c1, src.r2, src.c2 }, down,
                    down ? space.c1 : space.r1, down ? space.c2 : space.r2, down ? r1 : c1, down ? space.RowCount : space.ColCount)
                    : new[] { src.r1, src.c1, src.r2, src.c2 };
                if (app.cutMode && src.ws == ws)
                {
                    // cut cells move as they are (their references stay), and references to them follow them
                    space.Put(new Range(ws, moved[0], moved[1], moved[2], moved[3]).Snapshot(), space);
                    FormulaEngine.FollowMove(ws, moved, space.r1 - moved[0], space.c1 - moved[1]);
                }
                else space.Put(snap, src);
                if (app.cutMode)
                {
                    Range gone = new Range(src.ws, moved[0], moved[1], moved[2], moved[3]);
                    if (down) src.ws.Shift(true, gone.c1, gone.c2, gone.r1, -gone.RowCount); else src.ws.Shift(false, gone.r1, gone.r2, gone.c1, -gone.ColCount);
                    app.clipboard = null;
                }
                ws.RaiseChange(space);
                return true;
            }
            if (down)
            {
                ws.Shift(true, c1, c2, r1, RowCount);
                if (r1 > 1) CopyFormats(r1 - 1, c1, r1 - 1, c2, true);
            }
            else
            {
                ws.Shift(false, r1, r2, c1, ColCount);
                if (c1 > 1) CopyFormats(r1, c1 - 1, r2, c1 - 1, false);
            }
            ws.RaiseChange(this);
            return true;
        }

        private void CopyFormats(int sr1, int sc1, int sr2, int sc2, bool down)
        {
            foreach (long k in ws.KeysIn(sr1, sc1, sr2, sc2))
            {
                Cell from = ws.cells[k];
                if (from.Fmt == null && from.Validation == null) continue;
                for (int i = 0; i < (down ? RowCount : ColCount); i++)
                {
                    Cell to = down ? ws.GetOrAdd(r1 + i, Worksheet.ColOf(k)) : ws.GetOrAdd(Worksheet.RowOf(k), c1 + i);
                    to.Fmt = from.Fmt == null ? null : new Dictionary<string, object>(from.Fmt);
                    to.Validation = from.Validation;
                }
            }
        }

        /// <summary>Copies to Destination, or (without one) puts the range on the clipboard for Paste/Insert.</summary>
        public object Copy(object Destination = null)
        {
            Range dest = Destination as Range;
            if (dest == null) { ws.wb.app.clipboard = this; ws.wb.app.cutMode = false; return true; }
            dest.Put(Snapshot(), this);
            dest.ws.RaiseChange(dest);
            return true;
        }

        /// <summary>Moves to Destination, or (without one) puts the range on the clipboard to be moved by Paste/Insert.</summary>
        public object Cut(object Destination = null)
        {
            Range dest = Destination as Range;
            if (dest == null) { ws.wb.app.clipboard = this; ws.wb.app.cutMode = true; return true; }
            Cell[,] snap = Snapshot();
            ClearParts(true, true);
            foreach (long k in ws.KeysIn(r1, c1, r2, c2)) ws.cells[k].Validation = null;
            dest.Put(snap, this);
            dest.ws.RaiseChange(dest);
            return true;
        }

        internal Cell[,] Snapshot()
        {
            Cell[,] snap = new Cell[RowCount, ColCount];
            foreach (long k in ws.KeysIn(r1, c1, r2, c2)) snap[Worksheet.RowOf(k) - r1, Worksheet.ColOf(k) - c1] = ws.cells[k].Clone();
            return snap;
        }

        /// <summary>Writes copied cells with this range's top-left cell as their origin; relative formula references move along.</summary>
        internal void Put(Cell[,] snap, Range from)
        {
            for (int i = 0; i < snap.GetLength(0) && r1 + i <= A1.MaxRows; i++)
                for (int j = 0; j < snap.GetLength(1) && c1 + j <= A1.MaxCols; j++)
                {
                    Cell s = snap[i, j];
                    if (s == null) { ws.cells.Remove(Worksheet.Key(r1 + i, c1 + j)); continue; }
                    if (s.Formula != null) s.Formula = FormulaEngine.Move(s.Formula, r1 - from.r1, c1 - from.c1);
                    ws.cells[Worksheet.Key(r1 + i, c1 + j)] = s;
                }
        }

        #endregion

        #region Find

        /// <summary>Finds the next cell after After (the top-left cell when missing) whose value, formula or comment matches;
        /// wraps around; null when nothing matches. FindNext repeats the search with the same settings.</summary>
        public Range Find(object What, object After = null, object LookIn = null, object LookAt = null, object SearchOrder = null,
            XlSearchDirection SearchDirection = XlSearchDirection.xlNext, object MatchCase = null, object MatchByte = null, object SearchFormat = null)
        {
            // Omitted LookIn, LookAt and SearchOrder fall back to defaults here, and the settings
            // are kept per sheet. Excel saves these settings from each call and reuses the saved
            // values when they are omitted.
            ws.lastFind = new[] { What, LookIn, LookAt, SearchOrder, MatchCase };
            return Search(After, SearchDirection == XlSearchDirection.xlPrevious);
        }

        public Range FindNext(object After = null) { return Search(After, false); }

        private Range Search(object after, bool back)
        {
            object[] p = ws.lastFind;
            if (p == null) return null;
            string what = Convert.ToString(p[0], CultureInfo.InvariantCulture) ?? "";
            int lookIn = A1.IsMissing(p[1]) ? (int)XlFindLookIn.xlFormulas : Convert.ToInt32(p[1]);
            bool whole = !A1.IsMissing(p[2]) && Convert.ToInt32(p[2]) == (int)XlLookAt.xlWhole;
            bool byCols = !A1.IsMissing(p[3]) && Convert.ToInt32(p[3]) == (int)XlSearchOrder.xlByColumns;
            StringComparison cmp = !A1.IsMissing(p[4]) && Convert.ToBoolean(p[4]) ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            Func<long, long> order = k => byCols ? ((long)Worksheet.ColOf(k) << 21) | (long)Worksheet.RowOf(k) : k;
            List<long> hits = new List<long>();
            foreach (long k in ws.KeysIn(r1, c1, r2, c2))
            {
                Cell cell = ws.cells[k];
                int r = Worksheet.RowOf(k), c = Worksheet.ColOf(k);
                string text = lookIn == (int)XlFindLookIn.xlComments ? cell.Comment
                    : lookIn == (int)XlFindLookIn.xlValues ? A1.Display(ws.ValueAt(r, c), (string)cell.GetFmt("NumberFormat", "General"))
                    : cell.Formula ?? Convert.ToString(cell.Value, CultureInfo.InvariantCulture);
                if (string.IsNullOrEmpty(text)) continue;
                if (whole ? string.Equals(text, what, cmp) : text.IndexOf(what, cmp) >= 0) hits.Add(order(k));
            }
            if (hits.Count == 0) return null;
            hits.Sort();
            Range a = after as Range;
            long from = order(Worksheet.Key(a != null ? a.r1 : r1, a != null ? a.c1 : c1));
            long found = back ? (hits.LastOrDefault(h => h < from) != 0 ? hits.Last(h => h < from) : hits[hits.Count - 1])
                : (hits.FirstOrDefault(h => h > from) != 0 ? hits.First(h => h > from) : hits[0]);
            int fr = byCols ? (int)(found & 0x1FFFFF) : Worksheet.RowOf(found), fc = byCols ? (int)(found >> 21) : Worksheet.ColOf(found);
            return new Range(ws, fr, fc, fr, fc);
        }

        #endregion

        public IEnumerator GetEnumerator()
        {
            if (kind == 1) for (int r = r1; r <= r2; r++) yield return new Range(ws, r, c1, r, c2);
            else if (kind == 2) for (int c = c1; c <= c2; c++) yield return new Range(ws, r1, c, r2, c);
            else for (int r = r1; r <= r2; r++) for (int c = c1; c <= c2; c++) yield return new Range(ws, r, c, r, c);
        }

        /// <summary>
        /// Gives the sheet name, "!" and the address; a real interop Range is a COM object whose
        /// ToString returns only its type name.
        /// </summary>
        public override string ToString() { return ws.Name + "!" + get_Address(); }
    }
}
