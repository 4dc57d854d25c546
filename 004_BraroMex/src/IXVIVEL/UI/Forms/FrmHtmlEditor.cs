/*
 * Declares the menus, editing controls and per-form state of an editor window built around a TX
 * Text Control TextControl, plus the form's teardown. Several fields are static, so their values
 * belong to the type and are shared by every instance of the form rather than owned by one window.
 * Dispose first runs the form's own unload and release steps, then releases designer components
 * and the base form, and ends by forcing a full garbage collection before returning.
 */
#region Include Section

#region Using Directives

using System;
using System.Windows.Forms;

using TXTextControl;
using TXTextControl.Proofing;

using Color = System.Drawing.Color;
using Size = System.Drawing.Size;
using TableCell = TXTextControl.TableCell;
using braroMex.IXVIVEL.UI.UserControls;
using braroMex.IXVIVEL.Utility;
using braroMex.braroMexCore.Classes;

using Point = System.Drawing.Point;

#endregion Using Directive

using Worksheet = Microsoft.Office.Interop.Excel.Worksheet;

#endregion Include Section

namespace braroMex.IXVIVEL.UI.Forms
{
    /// <summary>
    /// FrmHtmlEditor
    /// </summary>
    public partial class FrmHtmlEditor : Form
    {
        #region Private Variables

        #region Properties

        /// <summary>
        /// Main menu strip and the items beneath it; each item is a separate field so handlers and
        /// enable/disable logic in the form can reach it directly.
        /// </summary>
        private MenuStrip EditorMenuStrip;
        private ToolStripMenuItem FileToolStripMenuItem;
        private ToolStripMenuItem editToolStripMenuItem;
        private ToolStripMenuItem viewToolStripMenuItem;
        private ToolStripMenuItem formatToolStripMenuItem;
        private ToolStripMenuItem tableToolStripMenuItem;
        private ToolStripMenuItem StripMenuNew;
        private ToolStripMenuItem StripMenuSave;
        private ToolStripMenuItem StripMenuPageSetup;
        private ToolStripMenuItem StripMenuPrintPreview;
        private ToolStripMenuItem StripMenuPrint;
        private ToolStripMenuItem StripMenuExit;
        private ToolStripMenuItem StripMenuUndo;
        private ToolStripMenuItem StripMenuRedo;
        private ToolStripMenuItem StripMenuCut;
        private ToolStripMenuItem StripMenuCopy;
        private ToolStripMenuItem StripMenuPaste;
        private ToolStripMenuItem StripMenuDelete;
        private ToolStripMenuItem StripMenuSelectAll;
        private ToolStripMenuItem StripMenuFind;
        private ToolStripMenuItem StripMenuReplace;
        private ToolStripMenuItem StripMenuFormat;
        private ToolStripMenuItem StripMenuZoom;
        private ToolStripMenuItem StripMenu25;
        private ToolStripMenuItem StripMenu50;
        private ToolStripMenuItem StripMenu75;
        private ToolStripMenuItem StripMenu100;
        private ToolStripMenuItem StripMenuFont;
        private ToolStripMenuItem StripMenuPara;
        private ToolStripMenuItem StripMenuTextColor;
        private ToolStripMenuItem StripMenuTextBg;
        private ToolStripMenuItem insertTableToolStripMenuItem;
        private ToolStripMenuItem StripMenuInsertTable;
        private ToolStripMenuItem StripMenuColumnLeft;
        private ToolStripMenuItem StripMenuColumnRight;
        private ToolStripMenuItem StripMenuRowAbove;
        private ToolStripMenuItem StripMenuRowBelow;
        private ToolStripMenuItem StripMenuDeleteTable;
        private ToolStripMenuItem StripMenuInsTable;
        private ToolStripMenuItem StripMenuInsCols;
        private ToolStripMenuItem StripMenuInsRows;
        private ToolStripMenuItem StripMenuMergeCells;
        private ToolStripMenuItem StripMenuSplitCells;
        private ToolStripMenuItem StripMenuTablePropert;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripMenuItem sampleToolStripMenuItem;
        private ToolStripMenuItem StripMenuIncIndent;
        private ToolStripMenuItem StripMenuDecIndent;
        /// <summary>
        /// Right-click menu for the editor, carrying clipboard and table actions alongside those in
        /// the main menu strip.
        /// </summary>
        private ContextMenuStrip ContextMenuEditor;
        private ToolStripMenuItem ContextMenuCut;
        private ToolStripMenuItem ContextMenuCopy;
        private ToolStripMenuItem ContextMenuPaste;
        private ToolStripMenuItem ContextMenuChar;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripMenuItem ContextMenuTablePropties;
        private ToolStripMenuItem saveFileAsToolStripMenuItem;
        private CheckBox chkBoxNoteColumn;
        private ToolStripSeparator toolStripSeparator9;
        private ToolStripSeparator toolStripSeparator10;
        private ToolStripMenuItem StripMenuPortrait;
        private ToolStripMenuItem StripMenuLandscape;
        /// <summary>
        /// Public, unlike the other controls, so code outside the form can read or change the
        /// document held in the editor directly.
        /// </summary>
        public TextControl EditorControl;
        private Button buttonAutoTag;
        internal Button btnAttachDetach;
        private FlowLayoutPanel flowLayoutPanel;
        private ProgressBar progressBar;
        private Label labelWait;
        private ZoomControl zoomControl1;
        private CheckBox draftCopy;
        private CheckBox chkBoxRowWise;
        private RulerBar RulerBarTop;
        private RulerBar RulerBarLeft;
        private ToolStripMenuItem splitCellsToolStripMenuItem;
        private ToolStripMenuItem mergeCellsToolStripMenuItem;
        private ToolStripMenuItem StripMenuJumpToPage;
        private ToolStripMenuItem legendToolStripMenuItem;
        private ToolStripMenuItem taggedDataToolStripMenuItem;
        private ToolStripMenuItem untaggedDataToolStripMenuItem;
        private ToolStripMenuItem unprocessedDataToolStripMenuItem;
        private Panel panel1;
        private PictureBox pbSearch;
        private ToolStripMenuItem tableToolStripMenuItem1;
        private ToolStripMenuItem insertToolStripMenuItem;
        private ToolStripMenuItem columnToTheLeftToolStripMenuItem;
        private ToolStripMenuItem columnToTheLeftToolStripMenuItem1;
        private ToolStripMenuItem rowsAboveToolStripMenuItem;
        private ToolStripMenuItem rowsBelowToolStripMenuItem;
        private ToolStripMenuItem ContextMenuDeleteTable;
        private ToolStripMenuItem tableToolStripMenuItem2;
        private ToolStripMenuItem columnToolStripMenuItem;
        private ToolStripMenuItem rowToolStripMenuItem;
        private Button formatPainter;
        private ButtonBar FormatBar;
        private TableLayoutPanel tableLayoutPanel1;
        private FlowLayoutPanel flowLayoutPanel1;
        private Panel FillerPanelForFlowLayout;
        private ToolStripMenuItem stripMenuHorizontal;
        private ToolStripMenuItem stripMenuVertical;
        private ToolStripMenuItem toolStripMenuBreak;
        private ContextMenuStrip contextMenuImageRightClick;
        private ToolStripMenuItem cutToolStripMenuItem;
        private ToolStripMenuItem copyToolStripMenuItem;
        private ToolStripMenuItem pasteToolStripMenuItem;
        private ToolStripMenuItem StripMenuAutoFit;
        private ToolStripMenuItem ContextAutoFit;
        private RichTextBox txtSearchRich;

        #endregion Properties

        #region Member Variables

        /// <summary>
        /// Static, so a single worksheet reference is held for the whole type, and an assignment
        /// made through one editor instance is what every other instance sees.
        /// </summary>
        internal static Worksheet curWk;

        internal static string hRO;

        /// <summary>
        /// Kept at type level, so the stored zoom outlives any single form instance; 0 is its value
        /// until something stores a zoom.
        /// </summary>
        internal static int storedZoomFactor = 0;

        /// <summary>
        /// Spell checker from the TX proofing library, held per form instance.
        /// </summary>
        private TXSpellChecker SpellChecker;

        public FormWindowState frmWindowState;

        /// <summary>
        /// ROW is an int and COL a string; both are public so other classes can set or read them.
        /// </summary>
        public int ROW;

        public string COL;
        /// <summary>
        /// Three editor helper objects held per form instance.
        /// </summary>
        private DragDropTextEditor ddte;

        private AutoMapTextEditor amte;

        private AutoMapDimensionTextEditor amde;
        
        private bool toAdd = false;

        public bool FootNoteFlag = false;

        /// <summary>
        /// Static counters, shared by all instances of the form and starting at zero.
        /// </summary>
        private static int removeCount;

        private static int histCount;

        /// <summary>
        /// Static predicates over placeholders and table cells; being static delegates, one
        /// assignment is used by every form instance, and each can be passed to List&lt;T&gt;
        /// search or removal methods such as Find or RemoveAll.
        /// </summary>
        private static Predicate<Placeholder> findSelectedString;
        private static Predicate<Placeholder> findSelectedStringWithoutGuid;
        private static Predicate<TableCell> findEditorCellWithSameRowColumn;
        private static Predicate<Placeholder> findSelectedStringToBeRemoved;

        private static Predicate<Placeholder> hypertextPlaceholder;
        private static Predicate<Placeholder> dtPlaceholder;
        private static Predicate<Placeholder> numctPlaceholder;

        /// <summary>
        /// Text held as a string field, so it persists between method calls on this form instance.
        /// </summary>
        private string RTF;

        /// <summary>
        /// Per-instance snapshot of scroll position, selection and form size.
        /// </summary>
        private Point scrollLocation;
        private Selection inputSelection;
        private Size formSize;

        #endregion Member Variables

        #endregion Private Variables

        #region Dispose

        /// <summary>
        /// Standard Dispose(bool) override: the form-specific cleanup calls run whether disposing
        /// is true or false, while designer components are released only when disposing is true.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            #region Steps

            // 1) detach all events
            // 2) dispose global objects
            UnLoadEvents();
            // Runs before base.Dispose, so the TextControl and other child controls still exist
            // while form-level resources are released.
            DisposeGlobalResource();
            // A further detach step through CommonUtil, given the form itself, after the form's
            // own event unloading.
            CommonUtil.DetachEvents(this);
            if (disposing)
            {
                // components is null when the designer added no components, so this check avoids a
                // NullReferenceException.
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // Base disposal comes last because it releases the window handle and disposes child
            // controls, so any step above that touches them must run first.
            base.Dispose(disposing);

            // GC
            System.GC.Collect();
            // Collect followed by WaitForPendingFinalizers blocks the closing thread until
            // finalizers queued by that collection have run; this happens on every call to
            // Dispose.
            System.GC.WaitForPendingFinalizers();

            #endregion Steps
        }

        #endregion Dispose
    }
}
