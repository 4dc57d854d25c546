// Stand-in for Excel's Worksheet, _Worksheet, DocEvents_Event and Sheets (Microsoft.Office.Interop.Excel):
// an in-memory sheet that owns its cells, row/column sizes, merged areas, shapes and protection, moves its
// contents on insert/delete as Excel does (names and formula references follow) and raises the sheet events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>The members the add-in reaches through a cast to _Worksheet.</summary>
    public interface _Worksheet
    {
        string Name { get; set; }
        Names Names { get; }
        RangeIndexer Range { get; }
        Range Cells { get; }
        Range get_Range(object Cell1, object Cell2 = null);
        void Select(object Replace = null);
        void Activate();
        void Protect(object Password = null, object DrawingObjects = null, object Contents = null, object Scenarios = null,
            object UserInterfaceOnly = null, object AllowFormattingCells = null, object AllowFormattingColumns = null,
            object AllowFormattingRows = null, object AllowInsertingColumns = null, object AllowInsertingRows = null,
            object AllowInsertingHyperlinks = null, object AllowDeletingColumns = null, object AllowDeletingRows = null,
            object AllowSorting = null, object AllowFiltering = null, object AllowUsingPivotTables = null);
        void Unprotect(object Password = null);
    }

    /// <summary>The worksheet events; Activate is reached through this interface because Activate() is also a method.</summary>
    public interface DocEvents_Event
    {
        event DocEvents_SelectionChangeEventHandler SelectionChange;
        event DocEvents_BeforeDoubleClickEventHandler BeforeDoubleClick;
        event DocEvents_BeforeRightClickEventHandler BeforeRightClick;
        event DocEvents_ActivateEventHandler Activate;
        event DocEvents_DeactivateEventHandler Deactivate;
        event DocEvents_ChangeEventHandler Change;
        event DocEvents_FollowHyperlinkEventHandler FollowHyperlink;
    }

    /// <summary>Gives C# the COM indexed properties Range[Cell1, Cell2], Offset[r, c] and Resize[r, c].</summary>
    public class RangeIndexer
    {
        private readonly Func<object, object, Range> get;
        internal RangeIndexer(Func<object, object, Range> get) { this.get = get; }
        public Range this[object Cell1, object Cell2 = null] { get { return get(Cell1, Cell2); } }
    }

    public class Worksheet : _Worksheet, DocEvents_Event
    {
        internal readonly Dictionary<long, Cell> cells = new Dictionary<long, Cell>();
        internal readonly Dictionary<int, double> colWidths = new Dictionary<int, double>(), rowHeights = new Dictionary<int, double>();
        internal readonly HashSet<int> hiddenRows = new HashSet<int>(), hiddenCols = new HashSet<int>();
        internal readonly List<int[]> merges = new List<int[]>();
        internal readonly List<Shape> shapes = new List<Shape>();
        internal Workbook wb;
        internal string name;
        internal XlSheetVisibility visible = XlSheetVisibility.xlSheetVisible;
        internal bool protectContents, userInterfaceOnly;
        internal string password = "";
        internal int[] selection = { 1, 1, 1, 1 };
        internal int activeRow = 1, activeCol = 1, shapeCounter;
        internal object[] lastFind;   // What, LookIn, LookAt, SearchOrder, MatchCase: FindNext repeats them

        internal Worksheet(Workbook wb, string name)
        {
            this.wb = wb;
            this.name = name;
            CodeName = name;
            EnableSelection = XlEnableSelection.xlNoRestrictions;
        }

        #region Cell storage

        internal static long Key(int r, int c) { return ((long)r << 15) | (long)c; }
        internal static int RowOf(long key) { return (int)(key >> 15); }
        internal static int ColOf(long key) { return (int)(key & 0x7FFF); }

        internal Cell Get(int r, int c)
        {
            Cell cell;
            return cells.TryGetValue(Key(r, c), out cell) ? cell : null;
        }

        internal Cell GetOrAdd(int r, int c)
        {
            long k = Key(r, c);
            Cell cell;
            if (!cells.TryGetValue(k, out cell)) cells[k] = cell = new Cell();
            return cell;
        }

        internal void Tidy(int r, int c)
        {
            Cell cell = Get(r, c);
            if (cell != null && cell.IsEmpty) cells.Remove(Key(r, c));
        }

        /// <summary>Keys of the stored cells inside a rectangle.</summary>
        internal List<long> KeysIn(int r1, int c1, int r2, int c2)
        {
            List<long> keys = new List<long>();
            if ((long)(r2 - r1 + 1) * (c2 - c1 + 1) <= cells.Count)
            {
                for (int r = r1; r <= r2; r++)
                    for (int c = c1; c <= c2; c++)
                        if (cells.ContainsKey(Key(r, c))) keys.Add(Key(r, c));
            }
            else
            {
                foreach (long k in cells.Keys)
                {
                    int r = RowOf(k), c = ColOf(k);
                    if (r >= r1 && r <= r2 && c >= c1 && c <= c2) keys.Add(k);
                }
            }
            return keys;
        }

        /// <summary>The value a cell shows: its constant, or its formula's result.</summary>
        internal object ValueAt(int r, int c)
        {
            Cell cell = Get(r, c);
            if (cell == null) return null;
            return cell.Formula != null ? FormulaEngine.Evaluate(this, cell.Formula) : cell.Value;
        }

        /// <summary>Excel refuses changes to locked cells of a protected sheet unless protected for the user interface only.</summary>
        internal void CheckEditable(int r1, int c1, int r2, int c2)
        {
            if (!protectContents || userInterfaceOnly) return;
            List<long> stored = KeysIn(r1, c1, r2, c2);
            bool anyDefaultCell = (long)(r2 - r1 + 1) * (c2 - c1 + 1) > stored.Count;   // cells are locked by default
            if (anyDefaultCell || stored.Any(k => (bool)cells[k].GetFmt("Locked", true)))
                throw new COMException("The cell or chart that you are trying to change is protected and therefore read-only.", unchecked((int)0x800A03EC));
        }

        #endregion

        #region Insert and delete

        /// <summary>Moves cells for an insert (n &gt; 0: n rows/columns before 'at') or a delete (n &lt; 0: -n from 'at') inside
        /// the band [lo, hi] of the other direction; names, merged areas, sizes and formula references follow.</summary>
        internal void Shift(bool rows, int lo, int hi, int at, int n)
        {
            int max = rows ? A1.MaxRows : A1.MaxCols;
            Dictionary<long, Cell> moved = new Dictionary<long, Cell>();
            foreach (KeyValuePair<long, Cell> kv in cells.ToList())
            {
                int r = RowOf(kv.Key), c = ColOf(kv.Key);
                int pos = rows ? r : c, band = rows ? c : r;
                if (band < lo || band > hi || pos < at) continue;
                cells.Remove(kv.Key);
                if (n < 0 && pos < at - n) continue;
                int np = pos + n;
                if (np <= max) moved[rows ? Key(np, c) : Key(r, np)] = kv.Value;
            }
            foreach (KeyValuePair<long, Cell> kv in moved) cells[kv.Key] = kv.Value;
            bool whole = lo == 1 && hi == (rows ? A1.MaxCols : A1.MaxRows);
            if (whole)
            {
                ShiftSizes(rows ? rowHeights : colWidths, at, n);
                ShiftSet(rows ? hiddenRows : hiddenCols, at, n);
            }
            foreach (NameDef nd in wb.names.Where(x => x.Sheet == this)) nd.Area = ShiftArea(nd.Area, rows, lo, hi, at, n);
            for (int i = merges.Count - 1; i >= 0; i--)
            {
                merges[i] = ShiftArea(merges[i], rows, lo, hi, at, n);
                if (merges[i] == null) merges.RemoveAt(i);
            }
            FormulaEngine.AdjustForShift(this, rows, lo, hi, at, n);
        }

        private static void ShiftSizes(Dictionary<int, double> sizes, int at, int n)
        {
            Dictionary<int, double> copy = new Dictionary<int, double>(sizes);
            sizes.Clear();
            foreach (KeyValuePair<int, double> kv in copy)
                if (kv.Key < at) sizes[kv.Key] = kv.Value;
                else if (n > 0 || kv.Key >= at - n) sizes[kv.Key + n] = kv.Value;
        }

        private static void ShiftSet(HashSet<int> set, int at, int n)
        {
            List<int> copy = set.ToList();
            set.Clear();
            foreach (int i in copy)
                if (i < at) set.Add(i);
                else if (n > 0 || i >= at - n) set.Add(i + n);
        }

        /// <summary>An area {r1, c1, r2, c2} after a shift; null when a delete removes it whole.</summary>
        internal static int[] ShiftArea(int[] a, bool rows, int lo, int hi, int at, int n)
        {
            if (a == null) return null;
            int p1 = rows ? 0 : 1, p2 = rows ? 2 : 3, b1 = rows ? 1 : 0, b2 = rows ? 3 : 2;
            if (a[b1] < lo || a[b2] > hi) return a;
            int[] r = (int[])a.Clone();
            if (n > 0)
            {
                if (r[p1] >= at) r[p1] += n;
                if (r[p2] >= at) r[p2] += n;
            }
            else
            {
                int last = at - n - 1;
                if (r[p2] < at) return r;
                if (r[p1] >= at && r[p2] <= last) return null;
                r[p1] = r[p1] < at ? r[p1] : (r[p1] > last ? r[p1] + n : at);
                r[p2] = r[p2] > last ? r[p2] + n : at - 1;
            }
            return r;
        }

        #endregion

        #region Excel members

        public Application Application { get { return wb.Application; } }
        public object Parent { get { return wb; } }
        public string CodeName { get; internal set; }
        public string _CodeName { get { return CodeName; } set { CodeName = value; } }
        public int Index { get { return wb.sheets.IndexOf(this) + 1; } }

        public string Name
        {
            get { return name; }
            set
            {
                if (value == name) return;
                wb.CheckStructure();
                // Excel also refuses a name that begins or ends with an apostrophe, and the
                // reserved name History; this check lets both through.
                if (string.IsNullOrEmpty(value) || value.Length > 31 || value.IndexOfAny(@"[]:*?/\".ToCharArray()) >= 0
                    || wb.sheets.Any(s => s != this && string.Equals(s.name, value, StringComparison.OrdinalIgnoreCase)))
                    throw new COMException("Cannot rename a sheet to the same name as another sheet or to an invalid name.", unchecked((int)0x800A03EC));
                string old = name;
                name = value;
                FormulaEngine.RenameSheet(wb, old, value);
            }
        }

        public XlSheetVisibility Visible
        {
            get { return visible; }
            set
            {
                if (value == visible) return;
                wb.CheckStructure();
                if (value != XlSheetVisibility.xlSheetVisible && wb.sheets.Count(s => s.visible == XlSheetVisibility.xlSheetVisible && s != this) == 0)
                    throw new COMException("A workbook must contain at least one visible worksheet.", unchecked((int)0x800A03EC));
                visible = value;
                if (value != XlSheetVisibility.xlSheetVisible && wb.active == this)
                    wb.sheets.First(s => s.visible == XlSheetVisibility.xlSheetVisible).Activate();
            }
        }

        public Range Cells { get { return new Range(this, 1, 1, A1.MaxRows, A1.MaxCols); } }
        public Range Rows { get { return new Range(this, 1, 1, A1.MaxRows, A1.MaxCols, 1); } }
        public Range Columns { get { return new Range(this, 1, 1, A1.MaxRows, A1.MaxCols, 2); } }
        public RangeIndexer Range { get { return new RangeIndexer(get_Range); } }

        /// <summary>Range("A1"), Range("A1:B2"), Range("A1", "B2"), Range(cell1, cell2) or a defined name.</summary>
        public Range get_Range(object Cell1, object Cell2 = null)
        {
            Range a = Resolve(Cell1);
            if (A1.IsMissing(Cell2)) return a;
            Range b = Resolve(Cell2);
            return new Range(this, Math.Min(a.r1, b.r1), Math.Min(a.c1, b.c1), Math.Max(a.r2, b.r2), Math.Max(a.c2, b.c2));
        }

        private Range Resolve(object cell)
        {
            Range rg = cell as Range;
            if (rg != null) return rg.ws == this ? rg : new Range(this, rg.r1, rg.c1, rg.r2, rg.c2);
            string s = Convert.ToString(cell) ?? "";
            int bang = s.LastIndexOf('!');
            if (bang > 0)
            {
                Worksheet other = wb.FindSheet(s.Substring(0, bang).Trim('\'', '='));
                if (other != null) return other.get_Range(s.Substring(bang + 1));
            }
            int r1, c1, r2, c2;
            if (A1.TryParseArea(s, out r1, out c1, out r2, out c2)) return new Range(this, r1, c1, r2, c2);
            NameDef nd = wb.FindName(s, this);
            if (nd != null && nd.Area != null) return new Range(nd.Sheet, nd.Area[0], nd.Area[1], nd.Area[2], nd.Area[3]);
            throw new COMException("Exception from HRESULT: 0x800A03EC (no such range: " + s + ")", unchecked((int)0x800A03EC));
        }

        /// <summary>The rectangle from A1 (or the first used cell) to the last cell that holds anything.</summary>
        public Range UsedRange
        {
            get
            {
                if (cells.Count == 0) return new Range(this, 1, 1, 1, 1);
                int r1 = int.MaxValue, c1 = int.MaxValue, r2 = 0, c2 = 0;
                foreach (long k in cells.Keys)
                {
                    int r = RowOf(k), c = ColOf(k);
                    r1 = Math.Min(r1, r); c1 = Math.Min(c1, c); r2 = Math.Max(r2, r); c2 = Math.Max(c2, c);
                }
                return new Range(this, r1, c1, r2, c2);
            }
        }

        public Names Names { get { return new Names(wb, this); } }
        public Shapes Shapes { get { return new Shapes(this); } }
        public Hyperlinks Hyperlinks { get { return new Hyperlinks(this, 1, 1, A1.MaxRows, A1.MaxCols); } }
        public XlEnableSelection EnableSelection { get; set; }
        public bool ProtectContents { get { return protectContents; } }
        public bool ProtectionMode { get { return protectContents && userInterfaceOnly; } }
        /// <summary>
        /// This is a fixed value, and the stub gives no setter. In Excel the standard width follows
        /// the workbook's standard font and can be set.
        /// </summary>
        public double StandardWidth { get { return 8.43; } }
        /// <summary>
        /// This is a fixed value, unlike Excel, where the standard height depends on the workbook's
        /// standard font.
        /// </summary>
        public double StandardHeight { get { return 15; } }

        public void Protect(object Password = null, object DrawingObjects = null, object Contents = null, object Scenarios = null,
            object UserInterfaceOnly = null, object AllowFormattingCells = null, object AllowFormattingColumns = null,
            object AllowFormattingRows = null, object AllowInsertingColumns = null, object AllowInsertingRows = null,
            object AllowInsertingHyperlinks = null, object AllowDeletingColumns = null, object AllowDeletingRows = null,
            object AllowSorting = null, object AllowFiltering = null, object AllowUsingPivotTables = null)
        {
            // Only Password, Contents and UserInterfaceOnly are read. DrawingObjects, Scenarios
            // and every Allow... argument are ignored, while Excel applies and keeps those
            // settings for the sheet.
            bool again = protectContents;     // protecting a protected sheet again changes its settings, not its password
            protectContents = A1.IsMissing(Contents) || Convert.ToBoolean(Contents);
            userInterfaceOnly = !A1.IsMissing(UserInterfaceOnly) && Convert.ToBoolean(UserInterfaceOnly);
            if (!again) password = A1.IsMissing(Password) ? "" : Convert.ToString(Password);
        }

        public void Unprotect(object Password = null)
        {
            // A missing password on a password-protected sheet throws here. Excel instead prompts
            // the user for the password when the argument is omitted.
            string given = A1.IsMissing(Password) ? "" : Convert.ToString(Password);
            if (protectContents && password != given)
                throw new COMException("The password you supplied is not correct.", unchecked((int)0x800A03EC));
            protectContents = userInterfaceOnly = false;
            password = "";
        }

        /// <summary>Selecting a sheet makes it the active sheet.</summary>
        public void Select(object Replace = null) { Activate(); }

        public void Activate()
        {
            wb.Activate();
            if (wb.active == this) return;
            if (visible != XlSheetVisibility.xlSheetVisible)
                throw new COMException("Activate method of Worksheet class failed", unchecked((int)0x800A03EC));
            Worksheet old = wb.active;
            wb.active = this;
            if (old != null) old.RaiseDeactivate();
            if (activateEvent != null && wb.app.EnableEvents) activateEvent();
            wb.RaiseSheetActivate(this);
        }

        public void Delete()
        {
            // No confirmation is asked before the sheet goes. Excel asks the user first while
            // Application.DisplayAlerts is on.
            wb.CheckStructure();
            if (wb.sheets.Count(s => s.visible == XlSheetVisibility.xlSheetVisible && s != this) == 0)
                throw new COMException("A workbook must contain at least one visible worksheet.", unchecked((int)0x800A03EC));
            bool wasActive = wb.active == this;
            // Formulas on other sheets that refer to this sheet are not rewritten by this method.
            // Excel turns such references into #REF! when the sheet is deleted.
            wb.sheets.Remove(this);
            wb.names.RemoveAll(n => n.Scope == this);
            foreach (NameDef nd in wb.names.Where(n => n.Sheet == this)) nd.Area = null;
            if (wasActive)
            {
                wb.active = null;
                wb.sheets.First(s => s.visible == XlSheetVisibility.xlSheetVisible).Activate();
            }
        }

        /// <summary>Pastes what was copied or cut (Range.Copy()/Cut() without destination) at Destination or the selection.</summary>
        public void Paste(object Destination = null, object Link = null)
        {
            // The Link argument is ignored here. In Excel, Link set to true pastes a link to the
            // copied source instead of its contents.
            Range dest = Destination as Range ?? new Range(this, selection[0], selection[1], selection[2], selection[3]);
            wb.app.PasteClipboard(dest);
        }

        public override string ToString() { return name; }

        #endregion

        #region Events

        private DocEvents_ActivateEventHandler activateEvent;
        private DocEvents_DeactivateEventHandler deactivateEvent;
        public event DocEvents_SelectionChangeEventHandler SelectionChange;
        public event DocEvents_BeforeDoubleClickEventHandler BeforeDoubleClick;
        public event DocEvents_BeforeRightClickEventHandler BeforeRightClick;
        public event DocEvents_ChangeEventHandler Change;
        public event DocEvents_FollowHyperlinkEventHandler FollowHyperlink;
        event DocEvents_ActivateEventHandler DocEvents_Event.Activate { add { activateEvent += value; } remove { activateEvent -= value; } }
        public event DocEvents_DeactivateEventHandler Deactivate { add { deactivateEvent += value; } remove { deactivateEvent -= value; } }

        internal void RaiseChange(Range target)
        {
            wb.Saved = false;
            if (!wb.app.EnableEvents) return;
            if (Change != null) Change(target);
            wb.RaiseSheetChange(this, target);
        }

        internal void RaiseSelectionChange(Range target)
        {
            if (!wb.app.EnableEvents) return;
            if (SelectionChange != null) SelectionChange(target);
            wb.RaiseSheetSelectionChange(this, target);
        }

        internal void RaiseDeactivate()
        {
            if (!wb.app.EnableEvents) return;
            if (deactivateEvent != null) deactivateEvent();
            wb.RaiseSheetDeactivate(this);
        }

        internal void RaiseFollowHyperlink(Hyperlink link)
        {
            if (!wb.app.EnableEvents) return;
            if (FollowHyperlink != null) FollowHyperlink(link);
            wb.RaiseSheetFollowHyperlink(this, link);
        }

        /// <summary>For a host window: the user double-clicked Target. Returns true when a handler cancelled Excel's own action.</summary>
        public bool RaiseBeforeDoubleClick(Range Target)
        {
            bool cancel = false;
            if (!wb.app.EnableEvents) return false;
            if (BeforeDoubleClick != null) BeforeDoubleClick(Target, ref cancel);
            wb.RaiseSheetBeforeDoubleClick(this, Target, ref cancel);
            return cancel;
        }

        /// <summary>For a host window: the user right-clicked Target. Returns true when a handler cancelled the context menu.</summary>
        public bool RaiseBeforeRightClick(Range Target)
        {
            bool cancel = false;
            if (!wb.app.EnableEvents) return false;
            if (BeforeRightClick != null) BeforeRightClick(Target, ref cancel);
            wb.RaiseSheetBeforeRightClick(this, Target, ref cancel);
            return cancel;
        }

        #endregion
    }

    /// <summary>The workbook's worksheets, by 1-based index or case-insensitive name.</summary>
    public class Sheets : IEnumerable
    {
        private readonly Workbook wb;
        internal Sheets(Workbook wb) { this.wb = wb; }

        public int Count { get { return wb.sheets.Count; } }
        public Application Application { get { return wb.Application; } }
        public object Parent { get { return wb; } }
        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public object this[object Index] { get { return get_Item(Index); } }

        public object get_Item(object Index)
        {
            Worksheet ws = Index is string ? wb.FindSheet((string)Index)
                : (Convert.ToInt32(Index) >= 1 && Convert.ToInt32(Index) <= wb.sheets.Count ? wb.sheets[Convert.ToInt32(Index) - 1] : null);
            if (ws == null) throw new COMException("Invalid index. (Exception from HRESULT: 0x8002000B (DISP_E_BADINDEX))", unchecked((int)0x8002000B));
            return ws;
        }

        /// <summary>Adds Count new sheets before Before, after After, or before the active sheet; the last one becomes active.</summary>
        public object Add(object Before = null, object After = null, object Count = null, object Type = null)
        {
            // Type is ignored, so only worksheets are added. Excel's Type argument can also add
            // chart or macro sheets.
            wb.CheckStructure();
            int n = A1.IsMissing(Count) ? 1 : Convert.ToInt32(Count);
            Worksheet before = Before as Worksheet, after = After as Worksheet;
            if (!A1.IsMissing(Before) && before == null) before = (Worksheet)get_Item(Before);
            if (!A1.IsMissing(After) && after == null) after = (Worksheet)get_Item(After);
            int at = after != null ? wb.sheets.IndexOf(after) + 1 : before != null ? wb.sheets.IndexOf(before)
                : wb.active != null ? wb.sheets.IndexOf(wb.active) : wb.sheets.Count;
            Worksheet ws = null;
            for (int i = 0; i < n; i++)
            {
                ws = new Worksheet(wb, wb.NextSheetName());
                wb.sheets.Insert(at + i, ws);
                wb.RaiseNewSheet(ws);
            }
            if (ws != null) ws.Activate();
            return ws;
        }

        public IEnumerator GetEnumerator() { return wb.sheets.ToArray().GetEnumerator(); }
    }
}
