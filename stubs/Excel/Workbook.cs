// Stand-in for Excel's Workbook, Workbooks, Window/Windows and Names/Name (Microsoft.Office.Interop.Excel):
// a workbook of in-memory sheets with defined names (sheet-scoped ones read back as "Sheet!name"), structure
// protection, one window, the workbook events, and open/save through the stand-in's own file format (WorkbookFile).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>The workbook events; Activate is reached through this interface because Activate() is also a method.</summary>
    public interface WorkbookEvents_Event
    {
        event WorkbookEvents_OpenEventHandler Open;
        event WorkbookEvents_ActivateEventHandler Activate;
        event WorkbookEvents_BeforeCloseEventHandler BeforeClose;
        event WorkbookEvents_BeforeSaveEventHandler BeforeSave;
        event WorkbookEvents_NewSheetEventHandler NewSheet;
        event WorkbookEvents_SheetSelectionChangeEventHandler SheetSelectionChange;
        event WorkbookEvents_SheetBeforeDoubleClickEventHandler SheetBeforeDoubleClick;
        event WorkbookEvents_SheetBeforeRightClickEventHandler SheetBeforeRightClick;
        event WorkbookEvents_SheetActivateEventHandler SheetActivate;
        event WorkbookEvents_SheetDeactivateEventHandler SheetDeactivate;
        event WorkbookEvents_SheetChangeEventHandler SheetChange;
        event WorkbookEvents_SheetFollowHyperlinkEventHandler SheetFollowHyperlink;
    }

    public class Workbook : WorkbookEvents_Event
    {
        internal readonly ApplicationClass app;
        internal readonly List<Worksheet> sheets = new List<Worksheet>();
        internal readonly List<NameDef> names = new List<NameDef>();
        internal Worksheet active;
        internal string name, path;
        internal int sheetCounter;
        internal bool protectStructure, protectWindows;
        internal string password = "";
        private readonly Window window;

        internal Workbook(ApplicationClass app, string name)
        {
            this.app = app;
            this.name = name;
            CodeName = "ThisWorkbook";
            window = new Window(this);
            Saved = true;
        }

        #region Internal helpers

        internal Worksheet FindSheet(string sheetName)
        {
            return sheets.FirstOrDefault(s => string.Equals(s.name, sheetName, StringComparison.OrdinalIgnoreCase));
        }

        internal string NextSheetName()
        {
            string n;
            do n = "Sheet" + (++sheetCounter); while (FindSheet(n) != null || sheets.Any(s => string.Equals(s.CodeName, n, StringComparison.OrdinalIgnoreCase)));
            return n;
        }

        internal void CheckStructure()
        {
            if (protectStructure) throw new COMException("Workbook is protected and cannot be changed.", unchecked((int)0x800A03EC));
        }

        /// <summary>A name as seen from a sheet: the sheet's own name first, then a workbook name; "Sheet!name" names a sheet's.</summary>
        internal NameDef FindName(string n, Worksheet from)
        {
            int bang = n.LastIndexOf('!');
            if (bang > 0)
            {
                Worksheet scope = FindSheet(n.Substring(0, bang).Trim('\''));
                string bare = n.Substring(bang + 1);
                return names.FirstOrDefault(x => x.Scope == scope && string.Equals(x.Name, bare, StringComparison.OrdinalIgnoreCase));
            }
            return names.FirstOrDefault(x => x.Scope == from && from != null && string.Equals(x.Name, n, StringComparison.OrdinalIgnoreCase))
                ?? names.FirstOrDefault(x => x.Scope == null && string.Equals(x.Name, n, StringComparison.OrdinalIgnoreCase));
        }

        #endregion

        #region Excel members

        public Application Application { get { return app; } }
        public object Parent { get { return app; } }
        public string Name { get { return name; } }
        public string FullName { get { return path ?? name; } }
        public string Path { get { return path == null ? "" : System.IO.Path.GetDirectoryName(path); } }
        public string CodeName { get; internal set; }
        public string _CodeName { get { return CodeName; } set { CodeName = value; } }
        public Sheets Sheets { get { return new Sheets(this); } }
        public Sheets Worksheets { get { return new Sheets(this); } }
        public object ActiveSheet { get { return active; } }
        public Names Names { get { return new Names(this, null); } }
        /// <summary>
        /// This stub's workbook always has exactly one window. In Excel, Windows lists every window
        /// open on the workbook, including those added with NewWindow.
        /// </summary>
        public Windows Windows { get { return new Windows(app, new[] { window }); } }
        internal Window Window { get { return window; } }
        public bool Saved { get; set; }
        public bool ReadOnly { get; internal set; }
        public bool ProtectStructure { get { return protectStructure; } }
        public bool ProtectWindows { get { return protectWindows; } }

        /// <summary>
        /// Here, a missing Structure turns structure protection on. Excel documents False as the
        /// default for Structure.
        /// </summary>
        public void Protect(object Password = null, object Structure = null, object Windows = null)
        {
            if (protectStructure || protectWindows) return;
            protectStructure = A1.IsMissing(Structure) || Convert.ToBoolean(Structure);
            protectWindows = !A1.IsMissing(Windows) && Convert.ToBoolean(Windows);
            password = A1.IsMissing(Password) ? "" : Convert.ToString(Password);
        }

        public void Unprotect(object Password = null)
        {
            string given = A1.IsMissing(Password) ? "" : Convert.ToString(Password);
            if ((protectStructure || protectWindows) && given != password)
                throw new COMException("The password you supplied is not correct.", unchecked((int)0x800A03EC));
            protectStructure = protectWindows = false;
            password = "";
        }

        public void Activate()
        {
            if (app.activeWorkbook == this) return;
            app.activeWorkbook = this;
            if (activateEvent != null && app.EnableEvents) activateEvent();
            app.RaiseWorkbookActivate(this);
        }

        public void Save()
        {
            SaveAs(path ?? System.IO.Path.Combine(Environment.CurrentDirectory, name));
        }

        /// <summary>Writes the workbook in the stand-in's file format (FileFormat and the other options do not change it).</summary>
        public void SaveAs(object Filename = null, object FileFormat = null, object Password = null, object WriteResPassword = null,
            object ReadOnlyRecommended = null, object CreateBackup = null, XlSaveAsAccessMode AccessMode = XlSaveAsAccessMode.xlNoChange,
            object ConflictResolution = null, object AddToMru = null, object TextCodepage = null, object TextVisualLayout = null, object Local = null)
        {
            bool cancel = false;
            if (app.EnableEvents)
            {
                if (BeforeSave != null) BeforeSave(!A1.IsMissing(Filename), ref cancel);
                app.RaiseWorkbookBeforeSave(this, !A1.IsMissing(Filename), ref cancel);
            }
            if (cancel) return;
            string file = A1.IsMissing(Filename) ? FullName : System.IO.Path.GetFullPath(Convert.ToString(Filename));
            WorkbookFile.Save(this, file);
            path = file;
            name = System.IO.Path.GetFileName(file);
            Saved = true;
        }

        public void SaveCopyAs(object Filename)
        {
            WorkbookFile.Save(this, System.IO.Path.GetFullPath(Convert.ToString(Filename)));
        }

        /// <summary>Closes the workbook, saving first when SaveChanges is true (to Filename when given).</summary>
        public void Close(object SaveChanges = null, object Filename = null, object RouteWorkbook = null)
        {
            bool cancel = false;
            if (app.EnableEvents)
            {
                if (BeforeClose != null) BeforeClose(ref cancel);
                app.RaiseWorkbookBeforeClose(this, ref cancel);
            }
            if (cancel) return;
            // A missing SaveChanges closes the workbook without saving and without asking. Excel
            // would instead prompt about a changed workbook while DisplayAlerts is on.
            if (!A1.IsMissing(SaveChanges) && Convert.ToBoolean(SaveChanges))
            {
                if (A1.IsMissing(Filename)) Save(); else SaveAs(Filename);
            }
            app.workbooks.Remove(this);
            if (app.clipboard != null && app.clipboard.ws.wb == this) app.clipboard = null;
            if (app.activeWorkbook == this) app.activeWorkbook = app.workbooks.LastOrDefault();
        }

        public override string ToString() { return name; }

        #endregion

        #region Events

        private WorkbookEvents_ActivateEventHandler activateEvent;
        public event WorkbookEvents_OpenEventHandler Open;
        event WorkbookEvents_ActivateEventHandler WorkbookEvents_Event.Activate { add { activateEvent += value; } remove { activateEvent -= value; } }
        public event WorkbookEvents_BeforeCloseEventHandler BeforeClose;
        public event WorkbookEvents_BeforeSaveEventHandler BeforeSave;
        public event WorkbookEvents_NewSheetEventHandler NewSheet;
        public event WorkbookEvents_SheetSelectionChangeEventHandler SheetSelectionChange;
        public event WorkbookEvents_SheetBeforeDoubleClickEventHandler SheetBeforeDoubleClick;
        public event WorkbookEvents_SheetBeforeRightClickEventHandler SheetBeforeRightClick;
        public event WorkbookEvents_SheetActivateEventHandler SheetActivate;
        public event WorkbookEvents_SheetDeactivateEventHandler SheetDeactivate;
        public event WorkbookEvents_SheetChangeEventHandler SheetChange;
        public event WorkbookEvents_SheetFollowHyperlinkEventHandler SheetFollowHyperlink;

        internal void RaiseOpen() { if (app.EnableEvents && Open != null) Open(); app.RaiseWorkbookOpen(this); }
        internal void RaiseNewSheet(Worksheet ws) { Saved = false; if (app.EnableEvents && NewSheet != null) NewSheet(ws); }
        internal void RaiseSheetChange(Worksheet ws, Range t) { if (SheetChange != null) SheetChange(ws, t); app.RaiseSheetChange(ws, t); }
        internal void RaiseSheetSelectionChange(Worksheet ws, Range t) { if (SheetSelectionChange != null) SheetSelectionChange(ws, t); app.RaiseSheetSelectionChange(ws, t); }
        internal void RaiseSheetActivate(Worksheet ws) { if (!app.EnableEvents) return; if (SheetActivate != null) SheetActivate(ws); app.RaiseSheetActivate(ws); }
        internal void RaiseSheetDeactivate(Worksheet ws) { if (SheetDeactivate != null) SheetDeactivate(ws); app.RaiseSheetDeactivate(ws); }
        internal void RaiseSheetFollowHyperlink(Worksheet ws, Hyperlink h) { if (SheetFollowHyperlink != null) SheetFollowHyperlink(ws, h); app.RaiseSheetFollowHyperlink(ws, h); }

        internal void RaiseSheetBeforeDoubleClick(Worksheet ws, Range t, ref bool cancel)
        {
            if (SheetBeforeDoubleClick != null) SheetBeforeDoubleClick(ws, t, ref cancel);
            app.RaiseSheetBeforeDoubleClick(ws, t, ref cancel);
        }

        internal void RaiseSheetBeforeRightClick(Worksheet ws, Range t, ref bool cancel)
        {
            if (SheetBeforeRightClick != null) SheetBeforeRightClick(ws, t, ref cancel);
            app.RaiseSheetBeforeRightClick(ws, t, ref cancel);
        }

        #endregion
    }

    public class Workbooks : IEnumerable
    {
        private readonly ApplicationClass app;
        internal Workbooks(ApplicationClass app) { this.app = app; }

        public int Count { get { return app.workbooks.Count; } }
        public Application Application { get { return app; } }
        public object Parent { get { return app; } }

        public Workbook this[object Index]
        {
            get
            {
                Workbook wb = Index is string
                    ? app.workbooks.FirstOrDefault(w => string.Equals(w.Name, (string)Index, StringComparison.OrdinalIgnoreCase))
                    : Convert.ToInt32(Index) >= 1 && Convert.ToInt32(Index) <= app.workbooks.Count ? app.workbooks[Convert.ToInt32(Index) - 1] : null;
                if (wb == null) throw new COMException("Invalid index.", unchecked((int)0x8002000B));
                return wb;
            }
        }

        /// <summary>A new workbook: a copy of the Template file when one is given, else empty sheets
        /// (one for xlWBATWorksheet, otherwise SheetsInNewWorkbook).</summary>
        public Workbook Add(object Template = null)
        {
            Workbook wb;
            string file = Template as string;
            if (file != null)
            {
                wb = WorkbookFile.Load(app, System.IO.Path.GetFullPath(file));
                wb.name = System.IO.Path.GetFileNameWithoutExtension(file) + "1";
                wb.path = null;
            }
            else
            {
                wb = new Workbook(app, "Book" + (++app.bookCounter));
                // Any Template that is not a string gives a single worksheet here, including
                // xlWBATChart. In Excel, xlWBATChart makes a workbook with one chart sheet.
                int n = A1.IsMissing(Template) ? app.SheetsInNewWorkbook : 1;
                for (int i = 0; i < n; i++) wb.sheets.Add(new Worksheet(wb, wb.NextSheetName()));
                wb.active = wb.sheets[0];
            }
            app.workbooks.Add(wb);
            wb.Activate();
            app.RaiseNewWorkbook(wb);
            return wb;
        }

        /// <summary>Opens a workbook file written by this stand-in (Workbook.SaveAs); an open one is returned as it is.</summary>
        public Workbook Open(string Filename, object UpdateLinks = null, object ReadOnly = null, object Format = null, object Password = null,
            object WriteResPassword = null, object IgnoreReadOnlyRecommended = null, object Origin = null, object Delimiter = null,
            object Editable = null, object Notify = null, object Converter = null, object AddToMru = null, object Local = null, object CorruptLoad = null)
        {
            string full = System.IO.Path.GetFullPath(Filename);
            Workbook wb = app.workbooks.FirstOrDefault(w => string.Equals(w.path, full, StringComparison.OrdinalIgnoreCase));
            if (wb == null)
            {
                if (!File.Exists(full)) throw new COMException("'" + Filename + "' could not be found.", unchecked((int)0x800A03EC));
                wb = WorkbookFile.Load(app, full);
                wb.ReadOnly = !A1.IsMissing(ReadOnly) && Convert.ToBoolean(ReadOnly);
                app.workbooks.Add(wb);
                wb.RaiseOpen();
                wb.Activate();
            }
            else wb.Activate();
            return wb;
        }

        public void Close()
        {
            foreach (Workbook wb in app.workbooks.ToArray()) wb.Close(false);
        }

        public IEnumerator GetEnumerator() { return app.workbooks.ToArray().GetEnumerator(); }
    }

    /// <summary>The workbook's window: what the user sees of it (active sheet, selection, frozen panes, gridlines).</summary>
    public class Window
    {
        private readonly Workbook wb;
        private bool freeze;
        internal Window(Workbook wb) { this.wb = wb; DisplayGridlines = DisplayHeadings = Visible = true; Zoom = 100; ScrollRow = ScrollColumn = 1; }

        public Application Application { get { return wb.app; } }
        public object Parent { get { return wb; } }
        /// <summary>
        /// Caption is always the workbook's name and cannot be set in this stub. Excel's
        /// Window.Caption is writable.
        /// </summary>
        public string Caption { get { return wb.Name; } }
        /// <summary>
        /// The index is fixed at 1 because the stub has only one window per workbook. Excel numbers
        /// each window in order.
        /// </summary>
        public int Index { get { return 1; } }
        public bool DisplayGridlines { get; set; }
        public bool DisplayHeadings { get; set; }
        public bool Visible { get; set; }
        public object Zoom { get; set; }
        public int ScrollRow { get; set; }
        public int ScrollColumn { get; set; }
        public int SplitRow { get; set; }
        public int SplitColumn { get; set; }
        public XlWindowState WindowState { get; set; }
        public object ActiveSheet { get { return wb.active; } }
        public Range ActiveCell { get { return wb.active == null ? null : new Range(wb.active, wb.active.activeRow, wb.active.activeCol, wb.active.activeRow, wb.active.activeCol); } }
        public Range RangeSelection { get { Worksheet s = wb.active; return s == null ? null : new Range(s, s.selection[0], s.selection[1], s.selection[2], s.selection[3]); } }
        public object Selection { get { return RangeSelection; } }

        /// <summary>Freezing splits the window above and left of the active cell, as Excel does.</summary>
        public bool FreezePanes
        {
            get { return freeze; }
            set
            {
                freeze = value;
                if (value && wb.active != null) { SplitRow = wb.active.activeRow - 1; SplitColumn = wb.active.activeCol - 1; }
                if (!value) SplitRow = SplitColumn = 0;
            }
        }

        internal void RestoreFreeze(bool frozen) { freeze = frozen; }

        public object Activate() { wb.Activate(); return true; }
    }

    public class Windows : IEnumerable
    {
        private readonly Window[] items;
        internal Windows(ApplicationClass app, Window[] items) { Application = app; this.items = items; }
        public Application Application { get; private set; }
        public int Count { get { return items.Length; } }
        public Window this[object Index] { get { return items[Convert.ToInt32(Index) - 1]; } }
        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }

    /// <summary>A defined name: a sheet area (null once a delete removed it: #REF!) or a constant formula.</summary>
    internal sealed class NameDef
    {
        public string Name, Formula;
        public Worksheet Scope, Sheet;
        public int[] Area;
        public bool Visible = true;
    }

    /// <summary>The names of a workbook (all of them) or of one sheet (its sheet-scoped names).</summary>
    public class Names : IEnumerable
    {
        private readonly Workbook wb;
        private readonly Worksheet scope;
        internal Names(Workbook wb, Worksheet scope) { this.wb = wb; this.scope = scope; }

        private List<NameDef> Items { get { return wb.names.Where(n => scope == null || n.Scope == scope).ToList(); } }
        public int Count { get { return Items.Count; } }
        public Application Application { get { return wb.app; } }
        public object Parent { get { return (object)scope ?? wb; } }
        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public Name this[object Index] { get { return Item(Index); } }

        public Name Item(object Index = null, object IndexLocal = null, object RefersTo = null)
        {
            object key = A1.IsMissing(Index) ? IndexLocal : Index;
            NameDef nd = key is string ? wb.FindName((string)key, scope)
                : key != null && Convert.ToInt32(key) >= 1 && Convert.ToInt32(key) <= Count ? Items[Convert.ToInt32(key) - 1] : null;
            if (nd == null || scope != null && nd.Scope != scope) throw new COMException("Exception from HRESULT: 0x800A03EC (no such name)", unchecked((int)0x800A03EC));
            return new NameObject(wb, nd);
        }

        /// <summary>Defines (or redefines) a name. Added through a sheet's Names it belongs to that sheet; "Sheet!name" also
        /// names the sheet. RefersTo is a Range, a reference such as "=Sheet1!$A$1:$B$2", or a constant formula.</summary>
        public Name Add(object Name = null, object RefersTo = null, object Visible = null, object MacroType = null, object ShortcutKey = null,
            object Category = null, object NameLocal = null, object RefersToLocal = null, object CategoryLocal = null,
            object RefersToR1C1 = null, object RefersToR1C1Local = null)
        {
            string n = Convert.ToString(A1.IsMissing(Name) ? NameLocal : Name);
            Worksheet owner = scope;
            int bang = n.LastIndexOf('!');
            if (bang > 0) { owner = wb.FindSheet(n.Substring(0, bang).Trim('\'')); n = n.Substring(bang + 1); }
            int a, b, c, d;
            if (!Regex.IsMatch(n, @"^[A-Za-z_\\][A-Za-z0-9_.\\]*$") || A1.TryParseArea(n, out a, out b, out c, out d) || Regex.IsMatch(n, @"^[RrCc]\d*$|^[Rr]\d+[Cc]\d+$"))
                throw new COMException("The name that you entered is not valid: " + n, unchecked((int)0x800A03EC));
            NameDef nd = wb.names.FirstOrDefault(x => x.Scope == owner && string.Equals(x.Name, n, StringComparison.OrdinalIgnoreCase));
            if (nd == null) wb.names.Add(nd = new NameDef { Name = n, Scope = owner });
            nd.Visible = A1.IsMissing(Visible) || Convert.ToBoolean(Visible);
            object target = A1.IsMissing(RefersTo) ? RefersToLocal : RefersTo;
            Range rg = target as Range;
            string text = Convert.ToString(target) ?? "";
            if (rg == null && text.StartsWith("="))
            {
                try { rg = (owner ?? wb.active ?? wb.sheets[0]).get_Range(text.Substring(1)); }
                catch (COMException) { rg = null; }
            }
            nd.Sheet = rg == null ? null : rg.ws;
            nd.Area = rg == null ? null : new[] { rg.r1, rg.c1, rg.r2, rg.c2 };
            nd.Formula = rg == null ? (text.StartsWith("=") ? text : "=\"" + text + "\"") : null;
            return new NameObject(wb, nd);
        }

        public IEnumerator GetEnumerator() { return Items.Select(n => (Name)new NameObject(wb, n)).ToList().GetEnumerator(); }
    }

    /// <summary>A defined name. Name of a sheet-scoped name reads "Sheet!name", as Excel gives it.</summary>
    public interface Name
    {
        string Name { get; set; }
        string NameLocal { get; }
        string RefersTo { get; }
        object Value { get; }
        Range RefersToRange { get; }
        bool Visible { get; set; }
        int Index { get; }
        object Parent { get; }
        void Delete();
    }

    internal sealed class NameObject : Name
    {
        private readonly Workbook wb;
        private readonly NameDef nd;
        public NameObject(Workbook wb, NameDef nd) { this.wb = wb; this.nd = nd; }

        public string Name
        {
            get { return nd.Scope == null ? nd.Name : A1.QuoteSheet(nd.Scope.Name) + "!" + nd.Name; }
            set { int bang = value.LastIndexOf('!'); nd.Name = bang >= 0 ? value.Substring(bang + 1) : value; }
        }

        public string NameLocal { get { return Name; } }
        public object Value { get { return RefersTo; } }
        public bool Visible { get { return nd.Visible; } set { nd.Visible = value; } }
        public int Index { get { return wb.names.IndexOf(nd) + 1; } }
        public object Parent { get { return (object)nd.Scope ?? wb; } }

        public string RefersTo
        {
            get
            {
                if (nd.Formula != null) return nd.Formula;
                if (nd.Area == null || nd.Sheet == null) return "=#REF!";
                return "=" + A1.QuoteSheet(nd.Sheet.Name) + "!" + A1.Address(nd.Area[0], nd.Area[1], nd.Area[2], nd.Area[3], true, true);
            }
        }

        public Range RefersToRange
        {
            get
            {
                if (nd.Area == null || nd.Sheet == null || !wb.sheets.Contains(nd.Sheet))
                    throw new COMException("Exception from HRESULT: 0x800A03EC (the name refers to no range)", unchecked((int)0x800A03EC));
                return new Range(nd.Sheet, nd.Area[0], nd.Area[1], nd.Area[2], nd.Area[3]);
            }
        }

        public void Delete() { wb.names.Remove(nd); }
        public override string ToString() { return RefersTo; }
    }
}
