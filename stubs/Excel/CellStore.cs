// Stand-in for Excel's cell storage (part of Microsoft.Office.Interop.Excel): what one cell holds (constant or
// formula, formatting, comment, validation, hyperlink), A1 addresses, the conversion Excel applies to values
// written into cells, the display text of a value under a number format, and Excel's 56-colour palette.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>One stored cell. Absent cells are empty with default formatting.</summary>
    internal sealed class Cell
    {
        public object Value;                       // constant: string, double, bool or an Excel error code (int)
        public string Formula;                     // "=..." when the cell holds a formula
        public Dictionary<string, object> Fmt;     // formatting by property name, e.g. "Interior.ColorIndex"
        public string Comment;
        public ValidationRule Validation;
        public Hyperlink Link;

        public bool IsEmpty
        {
            get { return Value == null && Formula == null && Fmt == null && Comment == null && Validation == null && Link == null; }
        }

        public object GetFmt(string key, object dflt)
        {
            object v;
            return Fmt != null && Fmt.TryGetValue(key, out v) ? v : dflt;
        }

        public void SetFmt(string key, object value)
        {
            if (Fmt == null) Fmt = new Dictionary<string, object>();
            Fmt[key] = value;
        }

        public Cell Clone()
        {
            Cell c = (Cell)MemberwiseClone();
            if (Fmt != null) c.Fmt = new Dictionary<string, object>(Fmt);
            if (Validation != null) c.Validation = Validation.Clone();
            // The clone loses its hyperlink. In Excel, copying and pasting a cell carries its
            // hyperlink to the destination.
            c.Link = null;
            return c;
        }
    }

    /// <summary>A data-validation rule; cells validated by one Validation.Add share it.</summary>
    internal sealed class ValidationRule
    {
        public int Type, AlertStyle = 1, Operator = 1;
        public string Formula1 = "", Formula2 = "", ErrorTitle = "", ErrorMessage = "", InputTitle = "", InputMessage = "";
        public bool IgnoreBlank = true, InCellDropdown = true, ShowError = true, ShowInput = true;
        public ValidationRule Clone() { return (ValidationRule)MemberwiseClone(); }
    }

    /// <summary>A1 addresses, Excel's limits and value conversions.</summary>
    internal static class A1
    {
        public const int MaxRows = 1048576, MaxCols = 16384;
        private static readonly Regex AreaRx = new Regex(
            @"^\$?([A-Za-z]{1,3})?\$?(\d{1,7})?(?::\$?([A-Za-z]{1,3})?\$?(\d{1,7})?)?$", RegexOptions.Compiled);

        public static string ColName(int c)
        {
            string s = "";
            for (; c > 0; c = (c - 1) / 26) s = (char)('A' + (c - 1) % 26) + s;
            return s;
        }

        public static int ColNumber(string letters)
        {
            int n = 0;
            foreach (char ch in letters.ToUpperInvariant()) n = n * 26 + (ch - 'A' + 1);
            return n;
        }

        /// <summary>Parses "A1", "$A$1", "A1:B2", "A:C" or "1:3" (no sheet part) into a rectangle.</summary>
        public static bool TryParseArea(string s, out int r1, out int c1, out int r2, out int c2)
        {
            r1 = c1 = r2 = c2 = 0;
            Match m = AreaRx.Match(s.Trim());
            if (!m.Success || s.Trim().Length == 0) return false;
            string col1 = m.Groups[1].Value, row1 = m.Groups[2].Value, col2 = m.Groups[3].Value, row2 = m.Groups[4].Value;
            bool range = s.Contains(":");
            if (!range)
            {
                if (col1 == "" || row1 == "") return false;
                col2 = col1; row2 = row1;
            }
            else if ((col1 == "") != (col2 == "") || (row1 == "") != (row2 == "") || (col1 == "" && row1 == "")) return false;
            c1 = col1 == "" ? 1 : ColNumber(col1);
            c2 = col2 == "" ? MaxCols : ColNumber(col2);
            r1 = row1 == "" ? 1 : int.Parse(row1);
            r2 = row2 == "" ? MaxRows : int.Parse(row2);
            if (r1 > r2) { int t = r1; r1 = r2; r2 = t; }
            if (c1 > c2) { int t = c1; c1 = c2; c2 = t; }
            return r1 >= 1 && c1 >= 1 && r2 <= MaxRows && c2 <= MaxCols;
        }

        public static string Address(int r1, int c1, int r2, int c2, bool rowAbs, bool colAbs)
        {
            string cd = colAbs ? "$" : "", rd = rowAbs ? "$" : "";
            if (c1 == 1 && c2 == MaxCols) return rd + r1 + ":" + rd + r2;
            if (r1 == 1 && r2 == MaxRows) return cd + ColName(c1) + ":" + cd + ColName(c2);
            string a = cd + ColName(c1) + rd + r1;
            return r1 == r2 && c1 == c2 ? a : a + ":" + cd + ColName(c2) + rd + r2;
        }

        /// <summary>A sheet name as Excel writes it in references: quoted unless plain.</summary>
        public static string QuoteSheet(string name)
        {
            // Excel also quotes a sheet name that reads as a cell reference, such as AB12, but
            // this pattern leaves such a name bare.
            return Regex.IsMatch(name, @"^[A-Za-z_][A-Za-z0-9_.]*$") ? name : "'" + name.Replace("'", "''") + "'";
        }

        public static bool IsMissing(object o) { return o == null || o is Missing; }

        /// <summary>What Excel stores when a value is written: numbers as double, dates as serial numbers,
        /// "" as empty, and text that reads as a number, TRUE/FALSE or a date converted unless the cell is text ("@").</summary>
        public static object Normalize(object v, string numberFormat, out bool isDate)
        {
            isDate = false;
            if (v == null || v is Missing || v is DBNull) return null;
            if (v is string)
            {
                string s = (string)v;
                if (s.Length == 0) return null;
                if (numberFormat == "@") return s;
                double d;
                string t = s.Trim();
                // Only text that starts with a digit, a sign or a point can become a number here,
                // so "50%" stays text. Excel stores the same text as 0.5.
                if (t.Length > 0 && (char.IsDigit(t[0]) || "+-.".IndexOf(t[0]) >= 0) && (double.TryParse(t, NumberStyles.Float, CultureInfo.CurrentCulture, out d)
                    || double.TryParse(t, NumberStyles.Float, CultureInfo.InvariantCulture, out d))) return d;
                if (t.Equals("TRUE", StringComparison.OrdinalIgnoreCase)) return true;
                if (t.Equals("FALSE", StringComparison.OrdinalIgnoreCase)) return false;
                DateTime dt;
                // Only these date shapes are recognised. A time such as "10:30" stays text here,
                // whereas Excel stores it as a fraction of a day, 0.4375.
                if (Regex.IsMatch(t, @"^(\d{1,4}[/\-]\d{1,2}[/\-]\d{1,4}|\d{1,2}[ \-][A-Za-z]{3,9}[ \-]\d{2,4})$")
                    && DateTime.TryParse(t, CultureInfo.CurrentCulture, DateTimeStyles.None, out dt))
                {
                    isDate = true;
                    return dt.ToOADate();
                }
                return s;
            }
            if (v is bool || v is int && IsErrorCode((int)v)) return v;
            if (v is DateTime) { isDate = true; return ((DateTime)v).ToOADate(); }
            if (v is IConvertible && !(v is char)) return Convert.ToDouble(v, CultureInfo.InvariantCulture);
            return v.ToString();
        }

        public const int ErrDiv0 = -2146826281, ErrNA = -2146826246, ErrName = -2146826259, ErrRef = -2146826265, ErrValue = -2146826273;

        public static bool IsErrorCode(int v) { return v <= -2146826200 && v >= -2146826290; }

        /// <summary>
        /// Any code accepted by IsErrorCode other than the five named ones displays as #VALUE!
        /// here. Excel gives each of its other errors, such as #NUM! and #NULL!, its own text.
        /// </summary>
        public static string ErrorText(int code)
        {
            switch (code)
            {
                case ErrDiv0: return "#DIV/0!";
                case ErrNA: return "#N/A";
                case ErrName: return "#NAME?";
                case ErrRef: return "#REF!";
                default: return "#VALUE!";
            }
        }

        public static bool IsDateFormat(string f)
        {
            string plain = Regex.Replace(f ?? "", "\"[^\"]*\"|\\[[^\\]]*\\]|\\\\.", "");
            return plain != "General" && Regex.IsMatch(plain, "[dDyY]|[mM][^0#]*$|^[hH]");
        }

        /// <summary>The text Excel shows for a value under a number format (Range.Text).</summary>
        public static string Display(object v, string format)
        {
            if (v == null) return "";
            if (v is string) return (string)v;
            if (v is bool) return (bool)v ? "TRUE" : "FALSE";
            if (v is int && IsErrorCode((int)v)) return ErrorText((int)v);
            double d = Convert.ToDouble(v);
            if (string.IsNullOrEmpty(format) || format == "General" || format == "@")
                return d.ToString("0.##########", CultureInfo.CurrentCulture);
            try
            {
                if (IsDateFormat(format))
                {
                    DateTime dt = DateTime.FromOADate(d);
                    if (format == "m/d/yyyy") return dt.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
                    string net = Regex.Replace(format, "\\[[^\\]]*\\]", "");
                    net = Regex.Replace(net, "(?<![hH]:?)m+", x => x.Value.ToUpperInvariant());   // months are m, minutes follow h
                    net = net.Replace("AM/PM", "tt");
                    return dt.ToString(net, CultureInfo.CurrentCulture);
                }
                string nf = Regex.Replace(format, "\\[[^\\]]*\\]|_.|\\*.", "");
                return d.ToString(nf, CultureInfo.CurrentCulture);
            }
            catch (Exception ex) when (ex is FormatException || ex is ArgumentException)
            {
                return d.ToString(CultureInfo.CurrentCulture);
            }
        }

        /// <summary>Excel's default palette: ColorIndex 1..56 as RGB (Excel's BGR order in Color: r + g*256 + b*65536).</summary>
        public static readonly int[] Palette =
        {
            0x000000, 0xFFFFFF, 0xFF0000, 0x00FF00, 0x0000FF, 0xFFFF00, 0xFF00FF, 0x00FFFF, 0x800000, 0x008000,
            0x000080, 0x808000, 0x800080, 0x008080, 0xC0C0C0, 0x808080, 0x9999FF, 0x993366, 0xFFFFCC, 0xCCFFFF,
            0x660066, 0xFF8080, 0x0066CC, 0xCCCCFF, 0x000080, 0xFF00FF, 0xFFFF00, 0x00FFFF, 0x800080, 0x800000,
            0x008080, 0x0000FF, 0x00CCFF, 0xCCFFFF, 0xCCFFCC, 0xFFFF99, 0x99CCFF, 0xFF99CC, 0xCC99FF, 0xFFCC99,
            0x3366FF, 0x33CCCC, 0x99CC00, 0xFFCC00, 0xFF9900, 0xFF6600, 0x666699, 0x969696, 0x003366, 0x339966,
            0x003300, 0x333300, 0x993300, 0x993366, 0x333399, 0x333333
        };

        /// <summary>Excel's Color number (BGR) for a ColorIndex.</summary>
        public static double ColorOfIndex(int index)
        {
            if (index < 1 || index > 56) return 16777215;
            int rgb = Palette[index - 1];
            return ((rgb >> 16) & 255) + ((rgb >> 8) & 255) * 256 + (rgb & 255) * 65536;
        }

        /// <summary>The palette index nearest to an Excel Color number.</summary>
        public static int IndexOfColor(double color)
        {
            int c = (int)color, best = 1;
            long bestDist = long.MaxValue;
            for (int i = 1; i <= 56; i++)
            {
                int p = (int)ColorOfIndex(i);
                long dr = (c & 255) - (p & 255), dg = ((c >> 8) & 255) - ((p >> 8) & 255), db = ((c >> 16) & 255) - ((p >> 16) & 255);
                long dist = dr * dr + dg * dg + db * db;
                if (dist < bestDist) { bestDist = dist; best = i; }
            }
            return best;
        }
    }
}
