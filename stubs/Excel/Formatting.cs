// Stand-in for Excel's cell-formatting and annotation objects (Microsoft.Office.Interop.Excel): Interior, Font,
// Borders/Border, Characters, Validation and Comment. Each reads and writes the formatting kept on the cells of a
// range (colour indexes come back as boxed int, as the add-in casts them), so the values survive save/open.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    public class Interior
    {
        private readonly Range rg;
        internal Interior(Range rg) { this.rg = rg; }

        public object ColorIndex
        {
            get { return rg.GetFmt("Interior.ColorIndex", (int)XlColorIndex.xlColorIndexNone); }
            set
            {
                int v = Convert.ToInt32(value);
                rg.SetFmt("Interior.ColorIndex", v);
                rg.SetFmt("Interior.Color", v >= 1 && v <= 56 ? A1.ColorOfIndex(v) : 16777215.0);
                if (v == (int)XlColorIndex.xlColorIndexNone) rg.SetFmt("Interior.Pattern", (int)XlPattern.xlPatternNone);
                else if (Equals(Pattern, (int)XlPattern.xlPatternNone)) rg.SetFmt("Interior.Pattern", (int)XlPattern.xlPatternSolid);
            }
        }

        public object Color
        {
            get { return rg.GetFmt("Interior.Color", 16777215.0); }
            set
            {
                rg.SetFmt("Interior.Color", Convert.ToDouble(value));
                rg.SetFmt("Interior.ColorIndex", A1.IndexOfColor(Convert.ToDouble(value)));
                if (Equals(Pattern, (int)XlPattern.xlPatternNone)) rg.SetFmt("Interior.Pattern", (int)XlPattern.xlPatternSolid);
            }
        }

        public object Pattern { get { return rg.GetFmt("Interior.Pattern", (int)XlPattern.xlPatternNone); } set { rg.SetFmt("Interior.Pattern", Convert.ToInt32(value)); } }
        public object PatternColorIndex { get { return rg.GetFmt("Interior.PatternColorIndex", (int)XlColorIndex.xlColorIndexAutomatic); } set { rg.SetFmt("Interior.PatternColorIndex", Convert.ToInt32(value)); } }
    }

    /// <summary>A font over formatting held under a key prefix (a cell's, a run of characters', a shape's text).</summary>
    public class Font
    {
        private readonly Func<string, object, object> get;
        private readonly Action<string, object> set;

        internal Font(Range rg, string prefix) : this((k, d) => rg.GetFmt(prefix + k, d), (k, v) => rg.SetFmt(prefix + k, v)) { }
        internal Font(Func<string, object, object> get, Action<string, object> set) { this.get = get; this.set = set; }

        public object Bold { get { return get("Font.Bold", false); } set { set("Font.Bold", Convert.ToBoolean(value)); } }
        public object Italic { get { return get("Font.Italic", false); } set { set("Font.Italic", Convert.ToBoolean(value)); } }
        public object Strikethrough { get { return get("Font.Strikethrough", false); } set { set("Font.Strikethrough", Convert.ToBoolean(value)); } }
        /// <summary>
        /// An unset size reads 11 and, on the next line, an unset name reads Calibri, both fixed in
        /// this stub; Excel reports the font of the workbook's Normal style.
        /// </summary>
        public object Size { get { return get("Font.Size", 11.0); } set { set("Font.Size", Convert.ToDouble(value)); } }
        public object Name { get { return get("Font.Name", "Calibri"); } set { set("Font.Name", Convert.ToString(value)); } }

        /// <summary>True means a single underline and false none, as Excel takes them.</summary>
        public object Underline
        {
            get { return get("Font.Underline", (int)XlUnderlineStyle.xlUnderlineStyleNone); }
            set
            {
                int v = value is bool ? ((bool)value ? (int)XlUnderlineStyle.xlUnderlineStyleSingle : (int)XlUnderlineStyle.xlUnderlineStyleNone) : Convert.ToInt32(value);
                set("Font.Underline", v);
            }
        }

        public object ColorIndex
        {
            get { return get("Font.ColorIndex", (int)XlColorIndex.xlColorIndexAutomatic); }
            set { int v = Convert.ToInt32(value); set("Font.ColorIndex", v); set("Font.Color", v >= 1 && v <= 56 ? A1.ColorOfIndex(v) : 0.0); }
        }

        public object Color
        {
            get { return get("Font.Color", 0.0); }
            set { set("Font.Color", Convert.ToDouble(value)); set("Font.ColorIndex", A1.IndexOfColor(Convert.ToDouble(value))); }
        }
    }

    /// <summary>All borders of a range; Borders[index] is one edge (or the inside lines).</summary>
    public class Borders
    {
        private static readonly XlBordersIndex[] Edges = { XlBordersIndex.xlEdgeLeft, XlBordersIndex.xlEdgeTop, XlBordersIndex.xlEdgeBottom, XlBordersIndex.xlEdgeRight };
        private readonly Range rg;
        internal Borders(Range rg) { this.rg = rg; }

        public Border this[XlBordersIndex Index] { get { return new Border(rg, Index); } }
        public int Count { get { return Edges.Length; } }

        private object Common(Func<Border, object> read)
        {
            object first = read(this[Edges[0]]);
            return Edges.All(e => Equals(read(this[e]), first)) ? first : null;
        }

        private void SetAll(Action<Range, string> write)
        {
            foreach (XlBordersIndex e in Edges) write(rg, "Border" + (int)e + ".");
        }

        public object LineStyle { get { return Common(b => b.LineStyle); } set { SetAll((r, p) => r.SetFmt(p + "LineStyle", Convert.ToInt32(value))); } }
        public object Weight { get { return Common(b => b.Weight); } set { SetAll((r, p) => r.SetFmt(p + "Weight", Convert.ToInt32(value))); } }
        public object ColorIndex { get { return Common(b => b.ColorIndex); } set { SetAll((r, p) => r.SetFmt(p + "ColorIndex", Convert.ToInt32(value))); } }
        public object Color { get { return Common(b => b.Color); } set { SetAll((r, p) => r.SetFmt(p + "Color", Convert.ToDouble(value))); } }
    }

    /// <summary>One border: an edge applies to the cells along that edge of the range, inside lines to all its cells.</summary>
    public class Border
    {
        private readonly Range cells;
        private readonly string prefix;

        internal Border(Range rg, XlBordersIndex index)
        {
            prefix = "Border" + (int)index + ".";
            switch (index)
            {
                case XlBordersIndex.xlEdgeTop: cells = new Range(rg.ws, rg.r1, rg.c1, rg.r1, rg.c2); break;
                case XlBordersIndex.xlEdgeBottom: cells = new Range(rg.ws, rg.r2, rg.c1, rg.r2, rg.c2); break;
                case XlBordersIndex.xlEdgeLeft: cells = new Range(rg.ws, rg.r1, rg.c1, rg.r2, rg.c1); break;
                case XlBordersIndex.xlEdgeRight: cells = new Range(rg.ws, rg.r1, rg.c2, rg.r2, rg.c2); break;
                default: cells = rg; break;
            }
        }

        public object LineStyle { get { return cells.GetFmt(prefix + "LineStyle", (int)XlLineStyle.xlLineStyleNone); } set { cells.SetFmt(prefix + "LineStyle", Convert.ToInt32(value)); } }
        public object Weight { get { return cells.GetFmt(prefix + "Weight", (int)XlBorderWeight.xlThin); } set { cells.SetFmt(prefix + "Weight", Convert.ToInt32(value)); } }
        public object ColorIndex { get { return cells.GetFmt(prefix + "ColorIndex", (int)XlColorIndex.xlColorIndexAutomatic); } set { cells.SetFmt(prefix + "ColorIndex", Convert.ToInt32(value)); } }
        public object Color { get { return cells.GetFmt(prefix + "Color", 0.0); } set { cells.SetFmt(prefix + "Color", Convert.ToDouble(value)); } }
    }

    /// <summary>A run of characters of a cell's or a shape's text; its Font formats just that run.</summary>
    public class Characters
    {
        private readonly Func<string> getText;
        private readonly Action<string> setText;
        private readonly int start, length;   // 1-based start; -1 length = to the end
        private readonly Font font;

        internal Characters(Range rg, object Start, object Length)
            : this(() => Convert.ToString(rg.ws.ValueAt(rg.r1, rg.c1), CultureInfo.CurrentCulture) ?? "",
                   t => new Range(rg.ws, rg.r1, rg.c1, rg.r1, rg.c1).Value2 = t, Start, Length, null)
        {
            // The run's font is kept under a key made from its start and length. It is found again
            // only by a Characters call with the same two numbers, and it does not move when text
            // is inserted before it. In Excel the formatting belongs to the characters themselves,
            // so an overlapping run reports it and edits carry it along.
            string p = "Chars" + start + "," + length + ".";
            Range cell = new Range(rg.ws, rg.r1, rg.c1, rg.r1, rg.c1);
            font = new Font(cell, p);
        }

        internal Characters(Func<string> getText, Action<string> setText, object Start, object Length, Font font)
        {
            this.getText = getText;
            this.setText = setText;
            start = A1.IsMissing(Start) ? 1 : Math.Max(1, Convert.ToInt32(Start));
            length = A1.IsMissing(Length) ? -1 : Math.Max(0, Convert.ToInt32(Length));
            this.font = font;
        }

        public Font Font { get { return font; } }
        public int Count { get { return Text.Length; } }

        public string Text
        {
            get
            {
                string all = getText();
                if (start > all.Length) return "";
                return length < 0 ? all.Substring(start - 1) : all.Substring(start - 1, Math.Min(length, all.Length - start + 1));
            }
            set { Insert(value); }
        }

        /// <summary>Replaces this run of characters with String.</summary>
        public object Insert(string String)
        {
            string all = getText();
            int from = Math.Min(start - 1, all.Length);
            int len = length < 0 ? all.Length - from : Math.Min(length, all.Length - from);
            setText(all.Substring(0, from) + String + all.Substring(from + len));
            return true;
        }

        public object Delete() { return Insert(""); }
    }

    /// <summary>The data validation of a range's cells. Reading it where there is none fails, as in Excel.</summary>
    public class Validation
    {
        private readonly Range rg;
        internal Validation(Range rg) { this.rg = rg; }

        private ValidationRule Rule
        {
            get
            {
                Cell cell = rg.ws.Get(rg.r1, rg.c1);
                if (cell == null || cell.Validation == null)
                    throw new COMException("Application-defined or object-defined error (the cell has no validation)", unchecked((int)0x800A03EC));
                return cell.Validation;
            }
        }

        private IEnumerable<Cell> CellsOf()
        {
            if (rg.Size > 200000) return rg.ws.KeysIn(rg.r1, rg.c1, rg.r2, rg.c2).Select(k => rg.ws.cells[k]);
            List<Cell> list = new List<Cell>();
            for (int r = rg.r1; r <= rg.r2; r++)
                for (int c = rg.c1; c <= rg.c2; c++) list.Add(rg.ws.GetOrAdd(r, c));
            return list;
        }

        /// <summary>Changes a setting for this range only: cells sharing a rule with cells outside get their own copy.</summary>
        private void Change(Action<ValidationRule> edit)
        {
            Dictionary<ValidationRule, ValidationRule> copies = new Dictionary<ValidationRule, ValidationRule>();
            foreach (Cell cell in rg.ws.KeysIn(rg.r1, rg.c1, rg.r2, rg.c2).Select(k => rg.ws.cells[k]).Where(c => c.Validation != null))
            {
                ValidationRule copy;
                if (!copies.TryGetValue(cell.Validation, out copy)) { copy = cell.Validation.Clone(); edit(copy); copies[cell.Validation] = copy; }
                cell.Validation = copy;
            }
            if (copies.Count == 0)
                throw new COMException("Application-defined or object-defined error (the range has no validation)", unchecked((int)0x800A03EC));
        }

        public void Add(XlDVType Type, object AlertStyle = null, object Operator = null, object Formula1 = null, object Formula2 = null)
        {
            if (rg.ws.KeysIn(rg.r1, rg.c1, rg.r2, rg.c2).Any(k => rg.ws.cells[k].Validation != null))
                throw new COMException("Application-defined or object-defined error (the range already has validation)", unchecked((int)0x800A03EC));
            ValidationRule rule = new ValidationRule
            {
                Type = (int)Type,
                AlertStyle = A1.IsMissing(AlertStyle) ? 1 : Convert.ToInt32(AlertStyle),
                Operator = A1.IsMissing(Operator) ? 1 : Convert.ToInt32(Operator),
                Formula1 = A1.IsMissing(Formula1) ? "" : Convert.ToString(Formula1, CultureInfo.InvariantCulture),
                Formula2 = A1.IsMissing(Formula2) ? "" : Convert.ToString(Formula2, CultureInfo.InvariantCulture)
            };
            foreach (Cell cell in CellsOf()) cell.Validation = rule;
        }

        public void Modify(object Type = null, object AlertStyle = null, object Operator = null, object Formula1 = null, object Formula2 = null)
        {
            Change(r =>
            {
                if (!A1.IsMissing(Type)) r.Type = Convert.ToInt32(Type);
                if (!A1.IsMissing(AlertStyle)) r.AlertStyle = Convert.ToInt32(AlertStyle);
                if (!A1.IsMissing(Operator)) r.Operator = Convert.ToInt32(Operator);
                if (!A1.IsMissing(Formula1)) r.Formula1 = Convert.ToString(Formula1, CultureInfo.InvariantCulture);
                if (!A1.IsMissing(Formula2)) r.Formula2 = Convert.ToString(Formula2, CultureInfo.InvariantCulture);
            });
        }

        public void Delete()
        {
            foreach (long k in rg.ws.KeysIn(rg.r1, rg.c1, rg.r2, rg.c2)) { rg.ws.cells[k].Validation = null; rg.ws.Tidy(Worksheet.RowOf(k), Worksheet.ColOf(k)); }
        }

        public int Type { get { return Rule.Type; } }
        public int AlertStyle { get { return Rule.AlertStyle; } }
        public int Operator { get { return Rule.Operator; } }
        public string Formula1 { get { return Rule.Formula1; } }
        public string Formula2 { get { return Rule.Formula2; } }
        public bool IgnoreBlank { get { return Rule.IgnoreBlank; } set { Change(r => r.IgnoreBlank = value); } }
        public bool InCellDropdown { get { return Rule.InCellDropdown; } set { Change(r => r.InCellDropdown = value); } }
        public bool ShowError { get { return Rule.ShowError; } set { Change(r => r.ShowError = value); } }
        public bool ShowInput { get { return Rule.ShowInput; } set { Change(r => r.ShowInput = value); } }
        public string ErrorTitle { get { return Rule.ErrorTitle; } set { Change(r => r.ErrorTitle = value ?? ""); } }
        public string ErrorMessage { get { return Rule.ErrorMessage; } set { Change(r => r.ErrorMessage = value ?? ""); } }
        public string InputTitle { get { return Rule.InputTitle; } set { Change(r => r.InputTitle = value ?? ""); } }
        public string InputMessage { get { return Rule.InputMessage; } set { Change(r => r.InputMessage = value ?? ""); } }
    }

    /// <summary>A cell comment (the add-in keeps footnote markers in them).</summary>
    public class Comment
    {
        private readonly Worksheet ws;
        private readonly Cell cell;
        internal Comment(Worksheet ws, int r, int c) { this.ws = ws; cell = ws.Get(r, c); }

        /// <summary>Text() reads the comment. With Text: replaces it all, or inserts at Start (overwriting when Overwrite).</summary>
        public string Text(object Text = null, object Start = null, object Overwrite = null)
        {
            if (!A1.IsMissing(Text))
            {
                string add = Convert.ToString(Text), old = cell.Comment ?? "";
                if (A1.IsMissing(Start)) cell.Comment = add;
                else
                {
                    int at = Math.Min(old.Length, Math.Max(0, Convert.ToInt32(Start) - 1));
                    bool over = !A1.IsMissing(Overwrite) && Convert.ToBoolean(Overwrite);
                    cell.Comment = old.Substring(0, at) + add + old.Substring(Math.Min(old.Length, at + (over ? add.Length : 0)));
                }
            }
            return cell.Comment ?? "";
        }

        public bool Visible { get { return (bool)cell.GetFmt("Comment.Visible", false); } set { cell.SetFmt("Comment.Visible", value); } }
        /// <summary>
        /// This is always the current Windows user name here; Excel's Comment.Author gives the
        /// author stored with the comment.
        /// </summary>
        public string Author { get { return Environment.UserName; } }

        /// <summary>The comment's box; its settings are kept with the cell.</summary>
        public Shape Shape { get { return new Shape(ws, (k, d) => cell.GetFmt("Comment." + k, d), (k, v) => cell.SetFmt("Comment." + k, v)); } }

        public void Delete() { cell.Comment = null; }
    }
}
