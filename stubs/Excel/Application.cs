// Stand-in for Excel's Application, _Application, ApplicationClass, AppEvents_Event and WorksheetFunction
// (Microsoft.Office.Interop.Excel): the application object behind the workbooks, with the flags the add-in sets,
// the active workbook/sheet/cell/selection, the command bars, the copy/cut clipboard and the application-wide
// sheet events. Version answers "12.0" (Excel 2007, the VSTO 3.0 host).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Excel
{
    public interface _Application
    {
        Application Application { get; }
        Workbooks Workbooks { get; }
        Workbook ActiveWorkbook { get; }
        object ActiveSheet { get; }
        Range ActiveCell { get; }
        Window ActiveWindow { get; }
        Windows Windows { get; }
        object Selection { get; }
        string Name { get; }
        string Version { get; }
        object Caption { get; set; }
        bool ScreenUpdating { get; set; }
        bool DisplayAlerts { get; set; }
        bool EnableEvents { get; set; }
        bool Visible { get; set; }
        bool UserControl { get; set; }
        bool Interactive { get; set; }
        bool DisplayDocumentActionTaskPane { get; set; }
        XlWindowState WindowState { get; set; }
        XlCalculation Calculation { get; set; }
        object CutCopyMode { get; set; }
        object StatusBar { get; set; }
        int SheetsInNewWorkbook { get; set; }
        CommandBars CommandBars { get; }
        WorksheetFunction WorksheetFunction { get; }
        void Quit();
    }

    public interface AppEvents_Event
    {
        event AppEvents_NewWorkbookEventHandler NewWorkbook;
        event AppEvents_WorkbookOpenEventHandler WorkbookOpen;
        event AppEvents_WorkbookActivateEventHandler WorkbookActivate;
        event AppEvents_WorkbookBeforeCloseEventHandler WorkbookBeforeClose;
        event AppEvents_WorkbookBeforeSaveEventHandler WorkbookBeforeSave;
        event AppEvents_SheetSelectionChangeEventHandler SheetSelectionChange;
        event AppEvents_SheetBeforeDoubleClickEventHandler SheetBeforeDoubleClick;
        event AppEvents_SheetBeforeRightClickEventHandler SheetBeforeRightClick;
        event AppEvents_SheetActivateEventHandler SheetActivate;
        event AppEvents_SheetDeactivateEventHandler SheetDeactivate;
        event AppEvents_SheetChangeEventHandler SheetChange;
        event AppEvents_SheetFollowHyperlinkEventHandler SheetFollowHyperlink;
    }

    /// <summary>Excel's application object (an interface in the interop assembly; ApplicationClass makes one).</summary>
    public interface Application : _Application, AppEvents_Event
    {
    }

    public class ApplicationClass : Application
    {
        internal readonly List<Workbook> workbooks = new List<Workbook>();
        internal Workbook activeWorkbook;
        internal int bookCounter;
        internal Range clipboard;
        internal bool cutMode;
        private readonly CommandBars commandBars = new CommandBars();
        private object caption = "Microsoft Excel";

        public ApplicationClass()
        {
            ScreenUpdating = DisplayAlerts = EnableEvents = Interactive = true;
            WindowState = XlWindowState.xlNormal;
            Calculation = XlCalculation.xlCalculationAutomatic;
            SheetsInNewWorkbook = 3;
            StatusBar = false;
        }

        public Application Application { get { return this; } }
        public Workbooks Workbooks { get { return new Workbooks(this); } }
        public Workbook ActiveWorkbook { get { return activeWorkbook; } }
        public object ActiveSheet { get { return activeWorkbook == null ? null : activeWorkbook.ActiveSheet; } }
        public Window ActiveWindow { get { return activeWorkbook == null ? null : activeWorkbook.Window; } }
        /// <summary>
        /// Each workbook gives exactly one window here. In Excel a workbook can have several
        /// windows, and Windows lists all of them.
        /// </summary>
        public Windows Windows { get { return new Windows(this, workbooks.Select(w => w.Window).ToArray()); } }
        public Range ActiveCell { get { return activeWorkbook == null ? null : activeWorkbook.Window.ActiveCell; } }
        public object Selection { get { return activeWorkbook == null ? null : activeWorkbook.Window.Selection; } }
        public string Name { get { return "Microsoft Excel"; } }
        /// <summary>
        /// This value is fixed for every run, whereas Excel reports the version that is actually
        /// running.
        /// </summary>
        public string Version { get { return "12.0"; } }
        public object Caption { get { return caption; } set { caption = value ?? "Microsoft Excel"; } }
        public bool ScreenUpdating { get; set; }
        public bool DisplayAlerts { get; set; }
        public bool EnableEvents { get; set; }
        public bool Visible { get; set; }
        public bool UserControl { get; set; }
        public bool Interactive { get; set; }
        public bool DisplayDocumentActionTaskPane { get; set; }
        public XlWindowState WindowState { get; set; }
        public XlCalculation Calculation { get; set; }
        public object StatusBar { get; set; }
        public int SheetsInNewWorkbook { get; set; }
        public CommandBars CommandBars { get { return commandBars; } }
        public WorksheetFunction WorksheetFunction { get { return new WorksheetFunction(); } }

        /// <summary>xlCopy/xlCut while cells wait on the clipboard, else false; setting false empties the clipboard.</summary>
        public object CutCopyMode
        {
            get { return clipboard == null ? (object)false : cutMode ? XlCutCopyMode.xlCut : XlCutCopyMode.xlCopy; }
            set { if (value is bool && !(bool)value) clipboard = null; }
        }

        /// <summary>Closes every workbook without saving.</summary>
        public void Quit()
        {
            // Excel asks about unsaved workbooks unless DisplayAlerts is false. This stub never
            // asks and ignores DisplayAlerts.
            foreach (Workbook wb in workbooks.ToArray()) wb.Close(false);
            clipboard = null;
        }

        internal void PasteClipboard(Range dest)
        {
            Range src = clipboard;
            if (src == null) throw new COMException("Paste method of Worksheet class failed: nothing was copied.", unchecked((int)0x800A03EC));
            Cell[,] snap = src.Snapshot();
            if (cutMode)
            {
                src.ClearContents();
                src.ClearFormats();
                foreach (long k in src.ws.KeysIn(src.r1, src.c1, src.r2, src.c2)) src.ws.cells[k].Validation = null;
                clipboard = null;
            }
            Range target = dest.get_Resize(src.RowCount, src.ColCount);
            target.Put(snap, src);
            dest.ws.RaiseChange(target);
        }

        #region Events

        public event AppEvents_NewWorkbookEventHandler NewWorkbook;
        public event AppEvents_WorkbookOpenEventHandler WorkbookOpen;
        public event AppEvents_WorkbookActivateEventHandler WorkbookActivate;
        public event AppEvents_WorkbookBeforeCloseEventHandler WorkbookBeforeClose;
        public event AppEvents_WorkbookBeforeSaveEventHandler WorkbookBeforeSave;
        public event AppEvents_SheetSelectionChangeEventHandler SheetSelectionChange;
        public event AppEvents_SheetBeforeDoubleClickEventHandler SheetBeforeDoubleClick;
        public event AppEvents_SheetBeforeRightClickEventHandler SheetBeforeRightClick;
        public event AppEvents_SheetActivateEventHandler SheetActivate;
        public event AppEvents_SheetDeactivateEventHandler SheetDeactivate;
        public event AppEvents_SheetChangeEventHandler SheetChange;
        public event AppEvents_SheetFollowHyperlinkEventHandler SheetFollowHyperlink;

        /// <summary>
        /// In this stub only NewWorkbook, WorkbookOpen and WorkbookActivate check EnableEvents. The
        /// raisers below call their handlers even while EnableEvents is false, whereas Excel raises
        /// none of these application events while it is false.
        /// </summary>
        internal void RaiseNewWorkbook(Workbook wb) { if (EnableEvents && NewWorkbook != null) NewWorkbook(wb); }
        internal void RaiseWorkbookOpen(Workbook wb) { if (EnableEvents && WorkbookOpen != null) WorkbookOpen(wb); }
        internal void RaiseWorkbookActivate(Workbook wb) { if (EnableEvents && WorkbookActivate != null) WorkbookActivate(wb); }
        internal void RaiseWorkbookBeforeClose(Workbook wb, ref bool cancel) { if (WorkbookBeforeClose != null) WorkbookBeforeClose(wb, ref cancel); }
        internal void RaiseWorkbookBeforeSave(Workbook wb, bool ui, ref bool cancel) { if (WorkbookBeforeSave != null) WorkbookBeforeSave(wb, ui, ref cancel); }
        internal void RaiseSheetSelectionChange(object sh, Range t) { if (SheetSelectionChange != null) SheetSelectionChange(sh, t); }
        internal void RaiseSheetBeforeDoubleClick(object sh, Range t, ref bool cancel) { if (SheetBeforeDoubleClick != null) SheetBeforeDoubleClick(sh, t, ref cancel); }
        internal void RaiseSheetBeforeRightClick(object sh, Range t, ref bool cancel) { if (SheetBeforeRightClick != null) SheetBeforeRightClick(sh, t, ref cancel); }
        internal void RaiseSheetActivate(object sh) { if (SheetActivate != null) SheetActivate(sh); }
        internal void RaiseSheetDeactivate(object sh) { if (SheetDeactivate != null) SheetDeactivate(sh); }
        internal void RaiseSheetChange(object sh, Range t) { if (SheetChange != null) SheetChange(sh, t); }
        internal void RaiseSheetFollowHyperlink(object sh, Hyperlink h) { if (SheetFollowHyperlink != null) SheetFollowHyperlink(sh, h); }

        #endregion
    }

    /// <summary>The worksheet functions the add-in calls from code.</summary>
    public class WorksheetFunction
    {
        /// <summary>CLEAN: removes the non-printable characters (codes 0-31).</summary>
        public string Clean(object Arg1)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char ch in Convert.ToString(Arg1) ?? "") if (ch >= 32) sb.Append(ch);
            return sb.ToString();
        }

        /// <summary>TRIM: removes leading and trailing spaces and collapses inner runs to one space.</summary>
        public string Trim(object Arg1)
        {
            return string.Join(" ", (Convert.ToString(Arg1) ?? "").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
        }
    }
}
