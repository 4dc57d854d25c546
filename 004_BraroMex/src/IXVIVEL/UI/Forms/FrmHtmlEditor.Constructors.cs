/*
 * Builds and wires the rich-text editor form that sits beside an Excel workbook. The constructors
 * set one of three modes: editing text for a worksheet cell, importing a source document for
 * auto-tagging, or showing a read-only final report. FrmHtmlEditor_Load then adjusts menus and
 * zoom for that mode. In auto-tagging mode, drag-over uses the selection helpers to check whether
 * the selection covers more than one table cell. A save/load pair keeps the document as RTF plus
 * scroll and selection for a later reload, and WndProc ties the form's minimize and move commands
 * to the Excel window and the attach/detach button.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using System.Xml.Linq;
using braroMex.IXVIVEL.Classes;
using braroMex.IXVIVEL.Enums;
using braroMex.IXVIVEL.Language;
using braroMex.IXVIVEL.Utility;
using braroMex.IXVIVEL.Utility.Excel;
using braroMex.IXVIVEL.Utility.ExcelTaxonomy;
using braroMex.braroMexCore;
using braroMex.braroMexCore.Classes;
using Ex = Microsoft.Office.Interop.Excel;
using MsgBox = braroMex.IXVIVEL.Utility.MsgBox;
using InputPosition = TXTextControl.InputPosition;
using KeyPressEventArgs = System.Windows.Forms.KeyPressEventArgs;
using System.Windows.Forms.VisualStyles;
using System.Data;
using braroMex.IXVIVEL.UI.Forms;
using System.Drawing;
using System.Collections;

namespace braroMex.IXVIVEL.UI.Forms
{
    public partial class FrmHtmlEditor : Form
    {
        #region Class Level Variables

        private IContainer components = null;
        private bool formDisposing = false;

        public bool isNewTextWindow = false;

        /// <summary>
        /// Close() reports false while this is true after the base close has run.
        /// </summary>
        public bool isClosingCancelled = false;
        /// <summary>
        /// FrmHtmlEditor_Load resets this to false at its end, so the initial setup is not counted
        /// as an edit.
        /// </summary>
        public bool IsDocumentDirty = false;

        private System.Text.StringBuilder TextNotes = new StringBuilder();
        public Ex.Worksheet ws = null;
        private FootNotes note = null;
        private bool isFinalReport = false;
        private string HeadLine = string.Empty;
        public bool flagLoadDocument = false;
        /// <summary>
        /// Holds the editor's RTF between SaveDelegateEditorBody and LoadDelegateEditorBody, and is
        /// emptied after each reload.
        /// </summary>
        private string OnMinimizeRTFData = string.Empty;
        /// <summary>
        /// Caret position that LoadDelegateEditorBody puts back into the editor after reloading the
        /// RTF.
        /// </summary>
        private InputPosition TempInputPosition = null;
        public bool isFrmClosing = false;
        private FormWindowState frmStoreWindowState = FormWindowState.Maximized;
        private bool formatPressed = false;
        private System.Collections.ArrayList myFormatAL = new System.Collections.ArrayList();
        private TXTextControl.Selection sel = new TXTextControl.Selection();
        private List<int> pageNumberList = new List<int>();
        public int dragDropTableColumnCount = 0;
        public int dragDropTableRowCount = 0;

        public bool isImportDocuments = false;
        private string dragDropText = null;
        private string dragDropTextNonTab = null;
        private bool isDragDropEventFired = false;
        private string cellSelectedValue = null;

        private double progressValue = 0;
        private double progressStepValue = 0;
        private double calcProgVal = 0;
        #endregion

        #region Properties and Events
        /// <summary>
        /// Static, so one value is shared by every editor instance rather than kept per form.
        /// </summary>
        public static int TableRows
        {
            get { return yn; }
            set { yn = value; }
        }

        public static int TableCols
        {
            get { return yo; }
            set { yo = value; }
        }

        /// <summary>
        /// Accessors marked Synchronized lock on the form instance, so concurrent subscribe and
        /// unsubscribe calls cannot lose a handler while the delegate chain is rebuilt.
        /// </summary>
        public event DragDropTextEditor DragDropAutoMap
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { yk = (DragDropTextEditor)Delegate.Combine(yk, value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { yk = (DragDropTextEditor)Delegate.Remove(yk, value); }
        }

        /// <summary>
        /// Same synchronized add/remove pattern as DragDropAutoMap.
        /// </summary>
        public event AutoMapTextEditor AutoMap
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { yl = (AutoMapTextEditor)Delegate.Combine(yl, value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { yl = (AutoMapTextEditor)Delegate.Remove(yl, value); }
        }

        /// <summary>
        /// Same synchronized add/remove pattern as DragDropAutoMap.
        /// </summary>
        public event AutoMapDimensionTextEditor AutoMapDimension
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { ym = (AutoMapDimensionTextEditor)Delegate.Combine(ym, value); }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { ym = (AutoMapDimensionTextEditor)Delegate.Remove(ym, value); }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Opens the editor for the cell given by row and column on a worksheet, read-only:
        /// DisableAutotaging at the end hides the tagging controls and sets ReadAndSelect edit
        /// mode.
        /// </summary>
        public FrmHtmlEditor(bool footNoteFlag, int row, string col, string headline, Ex.Worksheet wk)
        {
            curWk = wk;
            this.InitializeComponent();
            // Links the ruler and button bar to the editor so they act on its text.
            this.EditorControl.RulerBar = this.RulerBarTop;
            this.EditorControl.ButtonBar = this.FormatBar;
            //Assigning Worksheet object to ws property.
            string abc = ((Ex._Worksheet)wk).Name;
            // Marks this as a cell editor, not a final report as the other constructors do.
            isFinalReport = false;
            ROW = row;
            COL = col;
            // ws keeps its default null when no workbook is open.
            if (CommonData._WORKBOOK != null)
            {
                ws = wk;
            }
            // This assignment needed when form getting reopened. After closing and making the workbook as active,
            // then reopen the Editor for actual activesheet, so need to reassign the worksheet object..
            SpellChecker = CommonUtil.GetSpellCheckInstance();
            // The control gets its spell checker here; DisposeGlobalResource later disposes it
            // through the control.
            EditorControl.SpellChecker = SpellChecker;
            abc = ((Ex._Worksheet)ws).Name;
            FootNoteFlag = footNoteFlag;
            HeadLine = headline;
            this.DisableAutotaging();
        }

        /// <summary>
        /// Import mode: loads the rules, builds the form, hands the matching settings to
        /// DataStructure, enables auto-tagging and lets the user pick the document to open.
        /// </summary>
        public FrmHtmlEditor(string formCaption,
            System.Data.DataSet dsInput,
            string companyRegNo,
            string extendedLinkID,
            string[] delimitersForLabelSplitCheck,
            int ignoreCharacterDifferenceOf)
        {
            // Any exception during setup is swallowed, so the form is returned with only the steps
            // that ran before it.
            try
            {
                CommonUtil.LoadRules();
                InitializeComponent();
                // Name and isImportDocuments mark an import window; FrmHtmlEditor_Load checks the
                // flag to hide the draft-copy option and set zoom to 100.
                this.Name = "ImportSourceDocument";
                isImportDocuments = true;
                this.Text = formCaption;
                this.EditorControl.RulerBar = this.RulerBarTop;
                this.EditorControl.ButtonBar = this.FormatBar;

                IsDocumentChanged = false;

                SpellChecker = CommonUtil.GetSpellCheckInstance();
                EditorControl.SpellChecker = SpellChecker;

                // The input data set and label-matching settings are handed to DataStructure
                // before the document is opened.
                DataStructure.InputDataSet = dsInput;
                DataStructure.CompanyRegistrationNo = companyRegNo;
                DataStructure.ExtendedLinkID = extendedLinkID;
                DataStructure.DelimitersForLabelSplitCheck = delimitersForLabelSplitCheck;
                DataStructure.IgnoreCharacterDifferenceOf = ignoreCharacterDifferenceOf;

                // CreateControl creates the editor's window now, before FileOpenDialogBox loads a
                // document into it.
                EditorControl.CreateControl();
                EditorControl.CreateGraphics();

                // Tagging controls and the drag and mouse handlers are enabled before the file is
                // chosen.
                this.EnableAutotaging();
                FileOpenDialogBox();
                // ws follows the workbook's active sheet rather than a passed-in worksheet; the
                // as-cast gives null when the active sheet is not a worksheet.
                ws = CommonData._WORKBOOK.ActiveSheet as Ex.Worksheet;
                LoadEvents();
                // Caption is blanked once setup completes.
                this.Text = "  ";
            }
            catch
            {

            }
        }


          /// <summary>
          /// Removing before adding keeps a single Resize subscription even when LoadEvents runs
          /// more than once.
          /// </summary>
          private void LoadEvents()
        {
            this.Resize -= new System.EventHandler(FrmHtmlEditor_Resize);
            this.Resize += new System.EventHandler(FrmHtmlEditor_Resize);

        }

        /// <summary>
        /// Filters system commands: restores a minimized Excel window, remembers the state before
        /// minimizing, and blocks moving unless the form is detached.
        /// </summary>
        protected override void WndProc(ref Message message)
        {
            int cmd = 0;
            switch (message.Msg)
            {
                // WM_SYSCOMMAND: the low four bits of WParam are used by the system, so they are
                // masked off before comparing command codes.
                case 0x112: //WM_SYSCOMMAND
                    cmd = (int)message.WParam & 0xFFF0;
                    // While this form is minimized, an Excel application that is also minimized is
                    // brought back maximized.
                    if (WindowState == FormWindowState.Minimized)
                        if (CommonData._WORKBOOK.Windows.Application.WindowState == Ex.XlWindowState.xlMinimized)
                            CommonData._WORKBOOK.Windows.Application.WindowState = Ex.XlWindowState.xlMaximized;

                    // 0xF020 is SC_MINIMIZE; WindowState here is still the state before
                    // minimizing, and frmWindowState keeps it.
                    if (cmd == 0xF020)
                        frmWindowState = WindowState;
                    // 0xF010 is SC_MOVE: unless the attach/detach button reads Detach (compared
                    // case-insensitively), the message is dropped without calling base.WndProc, so
                    // the window cannot be dragged.
                    if (cmd == 0xF010 && !(btnAttachDetach.Text.ToLower().Equals("Detach".ToLower())))
                        return;
                    break;
            }
            // All other messages, and system commands not dropped above, go to the base handler.
            base.WndProc(ref message);
        }
        #endregion

        /// <summary>
        /// Remembers the last non-minimized window state, then steps the zoom down by one and back
        /// up.
        /// </summary>
        private void FrmHtmlEditor_Resize(object sender, EventArgs e)
        {
            try
            {
                if (WindowState != FormWindowState.Minimized)
                    this.frmWindowState = WindowState;
                
              /// to resolve the issue when form size is minimized and maximized after mouse drop in other window and then maximized 
             /// in the minimized state the form shows white area and the document is visible in the upper left most corner.     
		        if( EditorControl != null && EditorControl.ZoomFactor - 10 > 0)
		        {
                    // The net zoom is unchanged, e.g. 100 becomes 99 and then 100 again; the guard
                    // skips this when zoom is 10 or less.
                    EditorControl.ZoomFactor = EditorControl.ZoomFactor-1;
			        EditorControl.ZoomFactor = EditorControl.ZoomFactor+1;
		        }
            }
            catch (Exception ex)
            {
                // Errors are logged and shown rather than escaping the event handler.
                ApplicationLog.WriteLog(ex);
                MsgBox.Show(MessageResource.GEN_02, ex);
            }
        }

        /// <summary>
        /// Restores what SaveDelegateEditorBody captured: reloads the RTF, clears the buffer, then
        /// puts back caret, scroll and selection. Scroll comes back 100 units lower than saved, so
        /// a saved Y of 400 returns as 500. Any failure is swallowed and leaves the editor as it
        /// was at the failing step.
        /// </summary>
        private void LoadDelegateEditorBody()
        {
            try
            {
                EditorControl.Load(this.OnMinimizeRTFData,
                    TXTextControl.StringStreamType.RichTextFormat);
                // Clearing the buffer means a second call without a new save has no saved content
                // to reload.
                OnMinimizeRTFData = string.Empty;
                this.EditorControl.InputPosition = TempInputPosition;
                EditorControl.ScrollLocation = new Point(scrollLocation.X, scrollLocation.Y + 100);
                EditorControl.Selection.Start = inputSelection.Start;
                EditorControl.Selection.Length = inputSelection.Length;
            }
            catch
            {

            }
        }

        /// <summary>
        /// Captures scroll position, selection and the whole document as RTF; it must run before
        /// LoadDelegateEditorBody, which reads the same fields.
        /// </summary>
        private void SaveDelegateEditorBody()
        {
            try
            {
                scrollLocation = new Point(EditorControl.ScrollLocation.X, EditorControl.ScrollLocation.Y);
                inputSelection = EditorControl.Selection;
                EditorControl.Save(out this.OnMinimizeRTFData,
                    TXTextControl.StringStreamType.RichTextFormat);
            }
            catch
            {

            }
        }
        private void FrmHtmlEditor_Activated(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Disposes the spell checker and then clears the form's references, including
        /// EditorControl. Call it only when the form is finished, because members that use
        /// EditorControl without a null check would then fail.
        /// </summary>
        public void DisposeGlobalResource()
        {
            if (EditorControl != null && EditorControl.SpellChecker != null)
            {
                // EditorControl is the child for this winform FrmHtmlEditor,
                // so no need to dispose EditorControl explicitly as it is disposing along with winform.
                try
                {
                    // A failure while disposing is ignored so the remaining references are still
                    // cleared.
                    EditorControl.SpellChecker.Dispose();
                }
                catch { }

                EditorControl.SpellChecker = null;
            }

            ingWords = null;
            TextNotes = null;
            ws = null;
            note = null;
            RTF = null;
            HeadLine = null;
            EditorControl = null;
            curWk = null;
            hRO = null;
            ws = null;
            note = null;
            dragDropText = null;
            dragDropTextNonTab = null;
            COL = null;
            RTF = null;
            HeadLine = null;
            OnMinimizeRTFData = null;
            TempInputPosition = null;
            inputSelection = null;
            myFormatAL = null;
            sel = null;
            pageNumberList = null;

            dragDropText = null;
            dragDropTextNonTab = null;

            // Clearing these delegates detaches every handler that subscribed through the three
            // events above.
            yk = null;
            yl = null;
            ym = null;
        }
        /// <summary>
        /// Hides Form.Close with a bool result. The result is true unless isClosingCancelled is
        /// true once base.Close returns, so a closing handler that cancels has to set that flag for
        /// callers to see false.
        /// </summary>
        public bool Close()
        {
            base.Close();

            if (this.isClosingCancelled)
                return false;
            else
                return true;
        }

        #region Drag Drop Events

        /// <summary>
        /// Always allows a copy. Only when the selection spans more than one table cell is the
        /// dragged text passed to DragItem.
        /// </summary>
        private void EditorControl_DragOver(object sender, DragEventArgs e)
        {
            try
            {
                e.Effect = DragDropEffects.Copy;
                if (!CheckIfSingleCellData())
                {
                    // Convert.ToString turns a missing text payload (null) into an empty string.
                    var dropText = Convert.ToString(e.Data.GetData(DataFormats.Text));
                    this.DragItem(dropText);
                }
            }
            catch (Exception ex)
            {
                ApplicationLog.WriteLog(ex);
                MsgBox.Show(MessageResource.GEN_02, ex);
            }
        }

        /// <summary>
        /// True for a non-null list of zero or one cells, false for null or two or more; one cell
        /// gives true, three give false.
        /// </summary>
        private bool CheckIfSingleCellData(List<TXTextControl.TableCell> cells)
        {
            if (!((cells == null || cells.Count > 1)))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Same test on the cells selected in the table at the input position. With no table there,
        /// GetMultipleSelectedCells returns an empty list, so the result is true.
        /// </summary>
        private bool CheckIfSingleCellData()
        {
            var cells = this.GetMultipleSelectedCells(EditorControl.Tables.GetItem());
            if (!((cells == null || cells.Count > 1)))
                return true;
            else
                return false;

        }

        private bool IsTableSelected()
        {
            // No table at the input position: a selection that reaches into any table's cells
            // still counts; otherwise the user gets a message and the result is false.
            if (this.EditorControl.Tables.GetItem() == null)
            {
                if (CheckMultipleTablesSelected())
                {
                    return true;
                }
                else
                {
                    MsgBox.Show(braroMex.IXVIVEL.Language.MessageResource.BP02_03_EM04, MessageBoxIcon.Asterisk);
                    return false;
                }
            }
            else
            {
                // Inside a table, an empty selection is not treated as a table selection, and no
                // message is shown.
                if (string.IsNullOrEmpty(this.EditorControl.Selection.Text))
                    return false;
                return true;
            }
        }

        /// <summary>
        /// Collects cells of tbl whose Start lies from selection start + 1 up to, but not
        /// including, that value + length. With selection Start 9 and Length 20 the range is 10 to
        /// 29, so a cell starting at 30 is left out. A null table yields an empty list, never null.
        /// </summary>
        private List<TXTextControl.TableCell> GetMultipleSelectedCells(TXTextControl.Table tbl)
        {
            string selText = this.EditorControl.Selection.Text;
            long selStart = this.EditorControl.Selection.Start + 1;
            long selLength = this.EditorControl.Selection.Length;

            List<TXTextControl.TableCell> selectedCellColumnRow = new List<TXTextControl.TableCell>();

            if (tbl != null)
            {
                foreach (TXTextControl.TableCell cell in tbl.Cells)
                {
                    if (!(cell.Start < selStart || cell.Start >= selStart + selLength))
                        selectedCellColumnRow.Add(cell);
                }
            }

            return selectedCellColumnRow;
        }

        /// <summary>
        /// Lists each table with at least one cell starting in the selection range. Unlike
        /// GetMultipleSelectedCells, the end is inclusive, so with Start 9 and Length 20 a cell at
        /// 30 counts. The break adds each table only once.
        /// </summary>
        private List<TXTextControl.Table> GetMultipleSelectedTables()
        {
            string selText = this.EditorControl.Selection.Text;
            long selStart = this.EditorControl.Selection.Start + 1;
            long selLength = this.EditorControl.Selection.Length;

            List<TXTextControl.Table> selectedTables = new List<TXTextControl.Table>();
            foreach (TXTextControl.Table tbl in EditorControl.Tables)
            {
                if (tbl != null)
                {
                    foreach (TXTextControl.TableCell cell in tbl.Cells)
                    {
                        if (!(cell.Start < selStart || cell.Start > selStart + selLength))
                        {
                            selectedTables.Add(tbl);
                            break;
                        }
                    }
                }
            }
            return selectedTables;

        }

        /// <summary>
        /// Uses the same inclusive range as GetMultipleSelectedTables but returns true at the first
        /// matching cell. Tables with null or empty cell collections are skipped.
        /// </summary>
        private bool CheckMultipleTablesSelected()
        {
            long selStart = this.EditorControl.Selection.Start + 1;
            long selLength = this.EditorControl.Selection.Length;

            foreach (TXTextControl.Table tbl in EditorControl.Tables)
            {
                if (tbl != null && tbl.Cells != null && tbl.Cells.Count > 0)
                {
                    foreach (TXTextControl.TableCell cell in tbl.Cells)
                    {
                        if (cell != null && !(cell.Start < selStart || cell.Start > selStart + selLength))
                            return true;
                    }
                }
            }
            return false;
        }
        
        #endregion

        /// <summary>
        /// Opens a read-only final-report view of the given RTF. FrmHtmlEditor_Load checks the
        /// caption set here to hide Save, tick draft copy and disable New, and the form name tells
        /// the review copy apart from frmAGMCopy.
        /// </summary>
        public FrmHtmlEditor(System.Text.StringBuilder rtf, bool isReviewCopy)
        {
            InitializeComponent();
            RTF = rtf.ToString();
            isFinalReport = true;
            SpellChecker = CommonUtil.GetSpellCheckInstance();
            EditorControl.SpellChecker = SpellChecker;
            this.Text = "Human Readable Output";
            if (isReviewCopy)
                this.Name = "frmReviewCopy";
            else
                this.Name = "frmAGMCopy";
            this.DisableAutotaging();
            this.Activate();
        }

        /// <summary>
        /// Hides the tagging controls, enables Save and sets ReadAndSelect, so text can be selected
        /// but not typed into.
        /// </summary>
        private void DisableAutotaging()
        {
            buttonAutoTag.Visible = false;
            chkBoxNoteColumn.Visible = false;
            btnAttachDetach.Visible = false;
            StripMenuSave.Enabled = true;
            EditorControl.EditMode = TXTextControl.EditMode.ReadAndSelect;
        }
        /// <summary>
        /// Reverse of DisableAutotaging for import mode: shows the tagging controls and legend and
        /// disables Save. Edit mode is left as it is, and each handler is removed before it is
        /// added so repeated calls keep one subscription.
        /// </summary>
        private void EnableAutotaging()
        {
            buttonAutoTag.Enabled = true;
            buttonAutoTag.Visible = true;
            btnAttachDetach.Visible = true;
            chkBoxNoteColumn.Visible = true;
            StripMenuSave.Enabled = false;
            EditorControl.MouseUp -= new MouseEventHandler(EditorControl_MouseUp);
            EditorControl.MouseUp += new MouseEventHandler(EditorControl_MouseUp);

            EditorControl.DragOver -= new DragEventHandler(EditorControl_DragOver);
            EditorControl.DragOver += new DragEventHandler(EditorControl_DragOver);
            legendToolStripMenuItem.Visible = true;
            chkBoxRowWise.Visible = true;
        }

        /// <summary>
        /// This constructor use to show the editor in final statement form
        /// </summary>
        public FrmHtmlEditor()
        {
            // Final-report mode with no content passed in: read-only, with the tagging controls
            // hidden.
            InitializeComponent();
            isFinalReport = true;
            this.DisableAutotaging();

        }
        #region Form Load
        private void FrmHtmlEditor_Load(object sender, EventArgs e)
        {
            try
            {
                // When LoadSettings fails, the close is posted with BeginInvoke so it runs after
                // Load returns rather than inside it; the caption forcedClose marks the form
                // meanwhile.
                if (!LoadSettings())
                {
                    this.BeginInvoke((Action)(()=> {
                        this.Close();
                    }));
                    this.Text ="forcedClose";
                    return;
                }

                tableLayoutPanel1.Visible = false;
                txtSearchRich.Text = braroMex.IXVIVEL.Classes.Constant.EditRuleRepository.TypeToSearchText;
                txtSearchRich.Font = new Font(txtSearchRich.Font, FontStyle.Italic);
                // curWk is refreshed to the active sheet on every load and replaces any worksheet
                // given to the constructor.
                curWk = CommonData._WORKBOOK.ActiveSheet as Ex.Worksheet;
                string nm = ((Ex._Worksheet)curWk).Name;
                if (isImportDocuments)
                { draftCopy.Visible = false;
                    this.EditorControl.ZoomFactor = 100;
                }
                else
                {
                    // Report views are recognised by caption, which is why the report constructor
                    // sets this exact text.
                    if (this.Text == "Human Readable Output")
                    {
                        StripMenuSave.Visible = false;
                        draftCopy.Checked = true;
                        EditorControl.ZoomFactor = 100;
                        zoomControl1.Value = EditorControl.ZoomFactor;
                        StripMenuNew.Enabled = false;
                    }
                    else
                    {
                        this.EditorControl.ZoomFactor = 100;
                        StripMenuSave.Visible = true;
                        draftCopy.Visible = false;
                    }
                    // Note and footnote captions reuse the stored zoom, with 0 meaning nothing was
                    // stored and 100 used instead; a stored 150 opens at 150.
                    if (this.Text == "Note (MiriNia)" || this.Text == "Footnote (MiriNia)")
                    {
                        saveFileAsToolStripMenuItem.Visible = false;
                        if (storedZoomFactor == 0)
                        {
                            EditorControl.ZoomFactor = 100;
                        }
                        else
                        {
                            EditorControl.ZoomFactor = storedZoomFactor;
                        }
                        zoomControl1.Value = EditorControl.ZoomFactor;
                    }
                    else
                    {
                        saveFileAsToolStripMenuItem.Visible = true;
                        StripMenuNew.Visible = true;
                    }
                }

                // Caret goes to the document start, and the dirty flag is cleared so the setup
                // above does not count as an edit.
                TXTextControl.InputPosition ipos = new TXTextControl.InputPosition(0);
                EditorControl.InputPosition = ipos;
                IsDocumentDirty = false;
            }
            catch (Exception ex)
            {
                ApplicationLog.WriteLog(ex);
                MsgBox.Show(MessageResource.GEN_02, ex);
            }
        }
        #endregion


        #region Private procedure to execute tags.

        /// <summary>
        /// Maps a menu tag to one of six handlers by exact, case-sensitive text, and an unknown tag
        /// does nothing. The two ruler pairs differ: HrRular and VrRular go to ShowHideBars, while
        /// horizontalRuler and verticalRuler go to FileDocuments.
        /// </summary>
        private void ExecuteCommand(string Command)
        {
            switch (Command)
            {
                case "OpenFile":
                    FileDocuments(Command);
                    break;
                case "SaveText":
                    FileDocuments(Command);
                    break;
                case "SaveFileAs":
                    FileDocuments(Command);
                    break;
                case "PageSetup":
                    FileDocuments(Command);
                    break;
                case "Print":
                    FileDocuments(Command);
                    break;
                case "PrintPrev":
                    FileDocuments(Command);
                    break;
                case "Exit":
                    FileDocuments(Command);
                    break;
                case "Undo":
                    EditDocument(Command);
                    break;
                case "Redo":
                    EditDocument(Command);
                    break;
                case "Cut":
                    EditDocument(Command);
                    break;
                case "Copy":
                    EditDocument(Command);
                    break;
                case "Paste":
                    EditDocument(Command);
                    break;
                case "Delete":
                    EditDocument(Command);
                    break;
                case "SelectAll":
                    EditDocument(Command);
                    break;
                case "Find":
                    EditDocument(Command);
                    break;
                case "Replace":
                    EditDocument(Command);
                    break;
                case "JumptoPage":
                    EditDocument(Command);
                    break;
                case "FormatBr":
                    ShowHideBars(Command);
                    break;
                case "StatusBr":
                    ShowHideBars(Command);
                    break;
                case "HrRular":
                    ShowHideBars(Command);
                    break;
                case "VrRular":
                    ShowHideBars(Command);
                    break;
                // Zoom tags such as 50% are passed unchanged to SetZoomFactor.
                case "25%":
                    SetZoomFactor(Command);
                    break;
                case "50%":
                    SetZoomFactor(Command);
                    break;
                case "75%":
                    SetZoomFactor(Command);
                    break;
                case "100%":
                    SetZoomFactor(Command);
                    break;
                case "FontDlg":
                    DocumentFormatting(Command);
                    break;
                case "Para":
                    DocumentFormatting(Command);
                    break;
                case "BulNum":
                    DocumentFormatting(Command);
                    break;
                case "TextColor":
                    DocumentFormatting(Command);
                    break;
                case "TextBgColor":
                    DocumentFormatting(Command);
                    break;
                case "DocumentBg":
                    DocumentFormatting(Command);
                    break;
                case "IncIndent":
                    DocumentFormatting(Command);
                    break;
                case "DecIndent":
                    DocumentFormatting(Command);
                    break;
                case "InsTable":
                    TableFormatting(Command);
                    break;
                case "ColumnLeft":
                    TableFormatting(Command);
                    break;
                case "ColRight":
                    TableFormatting(Command);
                    break;
                case "RowAbove":
                    TableFormatting(Command);
                    break;
                case "RowBelow":
                    TableFormatting(Command);
                    break;
                case "DelTable":
                    TableFormatting(Command);
                    break;
                case "AutoFitTable":
                    TableFormatting(Command);
                    break;
                case "AutoFitSingleTable":
                    TableFormatting(Command);
                    break;
                case "DeleteCol":
                    TableFormatting(Command);
                    break;
                case "DelRow":
                    TableFormatting(Command);
                    break;
                case "MergeCells":
                    TableFormatting(Command);
                    break;
                case "SplitCells":
                    TableFormatting(Command);
                    break;
                case "TableProp":
                    TableFormatting(Command);
                    break;
                // Auto-tag variants are sent to TableFormatting along with the other table
                // commands.
                case "AutoTag":
                    TableFormatting(Command);
                    break;
                case "AutoTagWithNotes":
                    TableFormatting(Command);
                    break;
                case "AutoTagDimension":
                    TableFormatting(Command);
                    break;
                case "AutoTagDimensionWithNotes":
                    TableFormatting(Command);
                    break;
                // Orientation, section break, header, footer and ruler tags also go to
                // FileDocuments.
                case "LandScape":
                    FileDocuments(Command);
                    break;
                case "SectionBreak":
                    FileDocuments(Command);
                    break;
                case "Portrait":
                    FileDocuments(Command);
                    break;
                case "removeHeader":
                    FileDocuments(Command);
                    break;
                case "removeFooter":
                    FileDocuments(Command);
                    break;
                case "horizontalRuler":
                    FileDocuments(Command);
                    break;
                case "verticalRuler":
                    FileDocuments(Command);
                    break;
            }
        }

        #endregion

        #region Menus click event
        /// <summary>
        /// Each menu item using this handler needs its Tag set to a command string; a sender that
        /// is not a ToolStripMenuItem, or a null Tag, throws and ends in the error message.
        /// </summary>
        private void Menu_Click(object sender, EventArgs e)
        {
            try
            {
                var item = sender as ToolStripMenuItem;
                ExecuteCommand(item.Tag.ToString());
            }
            catch (Exception ex)
            {
                MsgBox.Show(MessageResource.GEN_02, ex);
            }
        }
        #endregion
    }
  
}
