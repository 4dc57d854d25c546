// Stand-in for Excel's calculation engine (part of Microsoft.Office.Interop.Excel): formulas stay as text in
// the cells and are evaluated when read (references, ranges, names, arithmetic, comparison, & and a set of
// common functions); references are rewritten when cells are inserted/deleted, copied or a sheet is renamed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Microsoft.Office.Interop.Excel
{
    internal static class FormulaEngine
    {
        private const string SheetPart = @"(?:('(?:[^']|'')+'|[A-Za-z_][A-Za-z0-9_.]*)!)?";
        private static readonly Regex RefRx = new Regex(@"(?<![A-Za-z0-9_.!$'\\])" + SheetPart + @"(\$?)([A-Za-z]{1,3})(\$?)(\d{1,7})(?![A-Za-z0-9_(!])", RegexOptions.Compiled);
        [ThreadStatic] private static int depth;

        private delegate string RefMap(string sheetText, bool colAbs, int col, bool rowAbs, int row);

        private static string Unquote(string sheetText) { return sheetText.Trim('\'').Replace("''", "'"); }

        private static string Ref(string sheetText, bool ca, int c, bool ra, int r)
        {
            return (sheetText != "" ? sheetText + "!" : "") + (ca ? "$" : "") + A1.ColName(c) + (ra ? "$" : "") + r;
        }

        /// <summary>Applies map to every A1 reference outside string literals; map returns null to keep a reference.</summary>
        private static string Rewrite(string formula, RefMap map)
        {
            StringBuilder sb = new StringBuilder();
            int seg = 0;
            bool inText = false;
            MatchEvaluator each = m =>
            {
                int col = A1.ColNumber(m.Groups[3].Value), row = int.Parse(m.Groups[5].Value);
                if (col > A1.MaxCols || row < 1 || row > A1.MaxRows) return m.Value;
                return map(m.Groups[1].Value, m.Groups[2].Value == "$", col, m.Groups[4].Value == "$", row) ?? m.Value;
            };
            for (int i = 0; i < formula.Length; i++)
            {
                if (formula[i] != '"') continue;
                if (!inText) { sb.Append(RefRx.Replace(formula.Substring(seg, i - seg), each)); seg = i; inText = true; }
                else if (i + 1 < formula.Length && formula[i + 1] == '"') i++;
                else { sb.Append(formula, seg, i - seg + 1); seg = i + 1; inText = false; }
            }
            string rest = formula.Substring(seg);
            sb.Append(inText ? rest : RefRx.Replace(rest, each));
            return sb.ToString();
        }

        private static Worksheet Target(Worksheet home, string sheetText)
        {
            return sheetText == "" ? home : home.wb.FindSheet(Unquote(sheetText));
        }

        /// <summary>After Worksheet.Shift: references into the moved cells follow them; references into deleted cells become #REF!.</summary>
        internal static void AdjustForShift(Worksheet ws, bool rows, int lo, int hi, int at, int n)
        {
            int max = rows ? A1.MaxRows : A1.MaxCols;
            foreach (Worksheet s in ws.wb.sheets)
                foreach (Cell cell in s.cells.Values.Where(c => c.Formula != null))
                    cell.Formula = Rewrite(cell.Formula, (st, ca, c, ra, r) =>
                    {
                        if (Target(s, st) != ws) return null;
                        int pos = rows ? r : c, band = rows ? c : r;
                        if (band < lo || band > hi || pos < at) return null;
                        // An end of a range that lies in the deleted cells becomes #REF! too, so
                        // deleting row 10 turns A1:A10 into A1:#REF!; Excel instead shrinks such a
                        // range to A1:A9.
                        if (n < 0 && pos < at - n || pos + n > max) return (st != "" ? st + "!" : "") + "#REF!";
                        return Ref(st, ca, rows ? c : pos + n, ra, rows ? pos + n : r);
                    });
        }

        /// <summary>Cut cells of area (r1, c1, r2, c2) moved dr rows and dc columns on ws: references to them, and names of
        /// cells among them, follow them.</summary>
        internal static void FollowMove(Worksheet ws, int[] area, int dr, int dc)
        {
            foreach (NameDef nd in ws.wb.names.Where(n => n.Sheet == ws && n.Area != null && n.Area[0] >= area[0] && n.Area[2] <= area[2] && n.Area[1] >= area[1] && n.Area[3] <= area[3]))
                nd.Area = new[] { nd.Area[0] + dr, nd.Area[1] + dc, nd.Area[2] + dr, nd.Area[3] + dc };
            foreach (Worksheet s in ws.wb.sheets)
                foreach (Cell cell in s.cells.Values.Where(c => c.Formula != null))
                    cell.Formula = Rewrite(cell.Formula, (st, ca, c, ra, r) =>
                        Target(s, st) != ws || r < area[0] || r > area[2] || c < area[1] || c > area[3] ? null : Ref(st, ca, c + dc, ra, r + dr));
        }

        /// <summary>A formula copied dr rows and dc columns away: its relative references move by as much.</summary>
        internal static string Move(string formula, int dr, int dc)
        {
            return Rewrite(formula, (st, ca, c, ra, r) =>
            {
                int nc = ca ? c : c + dc, nr = ra ? r : r + dr;
                return nc < 1 || nr < 1 || nc > A1.MaxCols || nr > A1.MaxRows ? "#REF!" : Ref(st, ca, nc, ra, nr);
            });
        }

        internal static void RenameSheet(Workbook wb, string oldName, string newName)
        {
            foreach (Worksheet s in wb.sheets)
                foreach (Cell cell in s.cells.Values.Where(c => c.Formula != null))
                    cell.Formula = Rewrite(cell.Formula, (st, ca, c, ra, r) =>
                        st != "" && string.Equals(Unquote(st), oldName, StringComparison.OrdinalIgnoreCase) ? Ref(A1.QuoteSheet(newName), ca, c, ra, r) : null);
        }

        /// <summary>The date format of the cell a formula's first reference points to: Excel gives a formula cell that format
        /// when it is entered into a General cell, so =StartUp!D5 shows a date as D5 does.</summary>
        internal static string InheritedFormat(Worksheet ws, string formula)
        {
            // Only a date format is carried over here; Excel also carries over formats such as
            // currency or percentage from the referenced cell.
            Match m = RefRx.Match(formula);
            Worksheet t = m.Success ? Target(ws, m.Groups[1].Value) : null;
            if (t == null) return null;
            Cell c = t.Get(int.Parse(m.Groups[5].Value), A1.ColNumber(m.Groups[3].Value));
            string f = c == null ? null : c.GetFmt("NumberFormat", "General") as string;
            return f != null && A1.IsDateFormat(f) ? f : null;
        }

        /// <summary>The value of "=..." on a sheet: a number, text, bool or an Excel error code (int).</summary>
        internal static object Evaluate(Worksheet ws, string formula)
        {
            if (depth > 64) return 0.0;      // a circular reference: Excel shows 0
            depth++;
            try
            {
                Parser p = new Parser(ws, formula.Substring(1));
                object v = p.Scalar(p.Expr());
                if (!p.AtEnd) v = new Err(A1.ErrName);
                Err e = v as Err;
                return e != null ? e.Code : v ?? 0.0;
            }
            catch (Exception)
            {   // whatever cannot be computed shows #VALUE!, as in Excel
                return A1.ErrValue;
            }
            finally { depth--; }
        }

        private sealed class Err { public readonly int Code; public Err(int code) { Code = code; } }

        private sealed class Area
        {
            public Worksheet Ws; public int R1, C1, R2, C2;
            public IEnumerable<object> Values()
            {
                foreach (long k in Ws.KeysIn(R1, C1, R2, C2)) yield return Ws.ValueAt(Worksheet.RowOf(k), Worksheet.ColOf(k));
            }
        }

        private sealed class Parser
        {
            private static readonly Regex AreaRx = new Regex(@"\G" + SheetPart + @"(\$?[A-Za-z]{1,3}\$?\d{1,7})(?::(\$?[A-Za-z]{1,3}\$?\d{1,7}))?(?![A-Za-z0-9_(!])", RegexOptions.Compiled);
            private static readonly Regex NumRx = new Regex(@"\G\d*\.?\d+(?:[eE][+-]?\d+)?", RegexOptions.Compiled);
            private static readonly Regex IdRx = new Regex(@"\G[A-Za-z_\\][A-Za-z0-9_.\\]*", RegexOptions.Compiled);
            private static readonly Regex ErrRx = new Regex(@"\G#(REF!|N/A|DIV/0!|VALUE!|NAME\?|NUM!|NULL!)", RegexOptions.Compiled);
            private readonly Worksheet ws;
            private readonly string s;
            private int p;

            public Parser(Worksheet ws, string s) { this.ws = ws; this.s = s; }
            public bool AtEnd { get { Skip(); return p >= s.Length; } }

            private void Skip() { while (p < s.Length && s[p] == ' ') p++; }
            private bool Eat(string t) { Skip(); if (string.CompareOrdinal(s, p, t, 0, t.Length) != 0) return false; p += t.Length; return true; }

            public object Expr()
            {
                object a = Concat();
                foreach (string op in new[] { "<>", "<=", ">=", "=", "<", ">" })
                    if (Eat(op)) return Compare(a, Expr(), op);
                return a;
            }

            private object Concat()
            {
                object a = Sum();
                while (Eat("&")) { object b = Sum(); a = IsErr(a) ? a : IsErr(b) ? b : (object)(Text(a) + Text(b)); }
                return a;
            }

            private object Sum()
            {
                object a = Product();
                while (true)
                {
                    if (Eat("+")) a = Arith(a, Product(), (x, y) => x + y);
                    else if (Eat("-")) a = Arith(a, Product(), (x, y) => x - y);
                    else return a;
                }
            }

            private object Product()
            {
                object a = Power();
                while (true)
                {
                    if (Eat("*")) a = Arith(a, Power(), (x, y) => x * y);
                    else if (Eat("/")) { object b = Power(); a = Num(b) is double && (double)Num(b) == 0 && !IsErr(a) ? new Err(A1.ErrDiv0) : Arith(a, b, (x, y) => x / y); }
                    else return a;
                }
            }

            private object Power()
            {
                object a = Unary();
                while (Eat("^")) a = Arith(a, Unary(), Math.Pow);
                return a;
            }

            private object Unary()
            {
                if (Eat("-")) return Arith(0.0, Unary(), (x, y) => -y);
                if (Eat("+")) return Unary();
                object v = Primary();
                return Eat("%") ? Arith(v, 100.0, (x, y) => x / y) : v;
            }

            private object Primary()
            {
                Skip();
                if (p >= s.Length) return new Err(A1.ErrValue);
                if (Eat("(")) { object v = Expr(); Eat(")"); return v; }
                if (s[p] == '"')
                {
                    StringBuilder sb = new StringBuilder();
                    for (p++; p < s.Length; p++)
                    {
                        if (s[p] == '"' && p + 1 < s.Length && s[p + 1] == '"') { sb.Append('"'); p++; }
                        else if (s[p] == '"') { p++; break; }
                        else sb.Append(s[p]);
                    }
                    return sb.ToString();
                }
                Match m = ErrRx.Match(s, p);
                // #NAME?, #NUM! and #NULL! written in a formula all become #VALUE! here; Excel
                // keeps each error as written.
                if (m.Success) { p += m.Length; return new Err(m.Value == "#REF!" ? A1.ErrRef : m.Value == "#N/A" ? A1.ErrNA : m.Value == "#DIV/0!" ? A1.ErrDiv0 : A1.ErrValue); }
                m = NumRx.Match(s, p);
                if (m.Success) { p += m.Length; return double.Parse(m.Value, CultureInfo.InvariantCulture); }
                m = AreaRx.Match(s, p);
                if (m.Success)
                {
                    p += m.Length;
                    Worksheet target = m.Groups[1].Value == "" ? ws : ws.wb.FindSheet(Unquote(m.Groups[1].Value));
                    if (target == null) return new Err(A1.ErrRef);
                    Range r = target.get_Range(m.Groups[2].Value.Replace("$", ""), m.Groups[3].Success && m.Groups[3].Value != "" ? m.Groups[3].Value.Replace("$", "") : null);
                    return new Area { Ws = target, R1 = r.r1, C1 = r.c1, R2 = r.r2, C2 = r.c2 };
                }
                m = IdRx.Match(s, p);
                if (!m.Success) { p = s.Length; return new Err(A1.ErrName); }
                p += m.Length;
                string id = m.Value.ToUpperInvariant();
                if (Eat("("))
                {
                    List<object> args = new List<object>();
                    if (!Eat(")"))
                    {
                        do args.Add(Expr()); while (Eat(","));
                        Eat(")");
                    }
                    return Call(id, args);
                }
                if (id == "TRUE" || id == "FALSE") return id == "TRUE";
                NameDef nd = ws.wb.FindName(m.Value, ws);
                if (nd == null) return new Err(A1.ErrName);
                if (nd.Formula != null) return Evaluate(ws, nd.Formula);
                if (nd.Area == null) return new Err(A1.ErrRef);
                return new Area { Ws = nd.Sheet, R1 = nd.Area[0], C1 = nd.Area[1], R2 = nd.Area[2], C2 = nd.Area[3] };
            }

            private object Call(string fn, List<object> args)
            {
                // Range cells come through unchanged, so an error code stored in one is not an Err
                // and SUM, MIN, MAX, AVERAGE and CONCATENATE do not return it; Excel returns that
                // error.
                List<object> flat = args.SelectMany(a => a is Area ? ((Area)a).Values() : new[] { Scalar(a) }).ToList();
                object err = flat.FirstOrDefault(IsErr);
                Func<int, object> arg = i => i < args.Count ? Scalar(args[i]) : null;
                List<double> nums = args.SelectMany(a => a is Area ? ((Area)a).Values().OfType<double>().Select(d => (object)d) : new[] { Num(a) })
                    .Where(v => v is double).Cast<double>().ToList();
                switch (fn)
                {
                    case "SUM": return err ?? nums.Sum();
                    case "MIN": return err ?? (nums.Count == 0 ? 0.0 : nums.Min());
                    case "MAX": return err ?? (nums.Count == 0 ? 0.0 : nums.Max());
                    case "AVERAGE": return err ?? (nums.Count == 0 ? new Err(A1.ErrDiv0) : (object)nums.Average());
                    case "COUNTA": return (double)flat.Count(v => v != null);
                    case "ABS": return Arith(arg(0), 0.0, (x, y) => Math.Abs(x));
                    // Math.Round throws for fewer than 0 or more than 15 digits, which Evaluate
                    // shows as #VALUE!, so ROUND(1234,-2) fails here while Excel gives 1200.
                    case "ROUND": return Arith(arg(0), arg(1) ?? 0.0, (x, y) => Math.Round(x, (int)y, MidpointRounding.AwayFromZero));
                    case "IF":
                        object c = Num(arg(0));
                        return IsErr(c) ? c : (double)c != 0 ? (args.Count > 1 ? arg(1) : true) : (args.Count > 2 ? arg(2) : false);
                    case "CONCATENATE": return err ?? string.Concat(flat.Select(Text));
                    // Years below 1900 are used as written here, whereas Excel adds 1900 to years
                    // 0 to 1899, so DATE(99,1,1) falls in 1999 in Excel.
                    case "DATE": return Arith(arg(0), arg(1), (y, mo) => new DateTime((int)y, 1, 1).AddMonths((int)mo - 1).AddDays(Convert.ToDouble(Num(arg(2))) - 1).ToOADate());
                    case "MID":
                        object start = Num(arg(1)), count = Num(arg(2));
                        if (err != null || IsErr(start) || IsErr(count)) return err ?? (IsErr(start) ? start : count);
                        string whole = Text(arg(0));
                        int from = Math.Min((int)(double)start - 1, whole.Length);
                        return from < 0 ? new Err(A1.ErrValue) : (object)whole.Substring(from, Math.Min((int)(double)count, whole.Length - from));
                    case "TEXT":
                        object shown = arg(0) is string ? Num(arg(0)) : arg(0);
                        return err ?? (IsErr(shown) ? Text(arg(0)) : A1.Display(shown, Text(arg(1))));
                    default: return new Err(A1.ErrName);
                }
            }

            public object Scalar(object v)
            {
                Area a = v as Area;
                if (a == null) return v;
                // A range of more than one cell used as a single value always gives #VALUE! here;
                // Excel picks the cell in the formula's own row or column, or spills the range.
                if (a.R1 != a.R2 || a.C1 != a.C2) return new Err(A1.ErrValue);
                object x = a.Ws.ValueAt(a.R1, a.C1);
                return x is int && A1.IsErrorCode((int)x) ? new Err((int)x) : x;
            }

            private static bool IsErr(object v) { return v is Err; }

            private object Num(object v)
            {
                v = Scalar(v);
                double d;
                if (v == null) return 0.0;
                if (v is double || v is Err) return v;
                if (v is bool) return (bool)v ? 1.0 : 0.0;
                return double.TryParse(Convert.ToString(v, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : (object)new Err(A1.ErrValue);
            }

            private string Text(object v)
            {
                v = Scalar(v);
                return v is bool ? ((bool)v ? "TRUE" : "FALSE") : v is Err ? A1.ErrorText(((Err)v).Code) : A1.Display(v, "General");
            }


            private object Arith(object a, object b, Func<double, double, double> f)
            {
                object x = Num(a), y = Num(b);
                if (IsErr(x)) return x;
                if (IsErr(y)) return y;
                double r = f((double)x, (double)y);
                // Overflowing and invalid results such as 10^400 or (-1)^0.5 give #VALUE! here;
                // Excel gives #NUM! for them.
                return double.IsNaN(r) || double.IsInfinity(r) ? new Err(A1.ErrValue) : (object)r;
            }

            private object Compare(object a, object b, string op)
            {
                a = Scalar(a); b = Scalar(b);
                if (IsErr(a)) return a;
                if (IsErr(b)) return b;
                // A number or a bool against text is compared as text here, so "1"=1 and
                // TRUE="TRUE" are both TRUE. Excel never finds text equal to a number or a bool,
                // ranking numbers below text and text below bools.
                int c = (a == null || a is double || a is bool) && (b == null || b is double || b is bool)
                    ? ((double)Num(a)).CompareTo((double)Num(b))
                    : string.Compare(Text(a), Text(b), StringComparison.OrdinalIgnoreCase);
                switch (op)
                {
                    case "=": return c == 0;
                    case "<>": return c != 0;
                    case "<": return c < 0;
                    case ">": return c > 0;
                    case "<=": return c <= 0;
                    default: return c >= 0;
                }
            }
        }
    }
}
