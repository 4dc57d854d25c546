/*
 * Hosts a TX Text Control editor in a Windows Forms dialog whose menu and context menu items carry
 * Tag strings that ExecuteCommand routes to file, edit, view, format and table handlers. In
 * footnote mode the form loads HTML stored for one cell (ROW, COL) of an Excel worksheet reached
 * through Office interop, and SaveData writes the edited HTML back, names the cell range and marks
 * the cell, unprotecting the sheets before the change and protecting them again afterwards. In
 * import mode the constructor fills static DataStructure inputs and opens a Word or RTF file; auto
 * tagging then turns the selected table cells into a result DataTable that is handed out through
 * the AutoMap event. initialEditorText is the snapshot every change check compares against, and
 * formDisposing lets SaveData close the form without triggering the unsaved-changes prompt in
 * FrmHtmlEditor_FormClosing.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.Office.Interop.Excel;
using System.Data;
using System.Drawing.Printing;
using System.IO;
using DataTable = System.Data.DataTable;

#endregion Using Directives

namespace braroMex.IXVIVEL.UI.UserControls
{
    /// This is the Test HTML Editor Form.
    public partial class FrmHtmlEditor : Form
    {
        #region "Private member(s)"
        /// <summary>
        /// IContainer Variable
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// bool Variable
        /// </summary>
        private bool formDisposing = false;

        /// <summary>
        /// StringBuilder Variable
        /// </summary>
        private StringBuilder TextNotes = new StringBuilder();

        /// <summary>
        /// Table Object
        /// </summary>
        private TXTextControl.Table tableGlobal = null;

        /// <summary>
        /// WorkSheet Object
        /// </summary>
        private Worksheet ws = null;

        /// <summary>
        /// Notes object
        /// </summary>
        private braroMexCore.Classes.FootNotes note = null;

        /// <summary>
        /// Final Report flag
        /// </summary>
        private bool isFinalReport = false;

        /// <summary>
        /// Headline
        /// </summary>
        private string HeadLine = string.Empty;

        /// <summary>
        /// Initial editor text
        /// </summary>
        private string initialEditorText = string.Empty;

        /// <summary>
        /// Set when the last Save File As dialog saved a file
        /// </summary>
        private bool fileSavedAs = false;

        /// <summary>
        /// Column count of the dropped table; GetDatatableForDragDrop(List) uses it both as the
        /// stride between rows in the flat cell list and as the last FigureValue index.
        /// </summary>
        public int dragDropTableColumnCount = 0;

        /// <summary>
        /// Row count of the dropped table; it limits how many worksheet cells GetDropDatatable
        /// reads for primary items and how many rows GetDatatableForDragDrop builds.
        /// </summary>
        public int dragDropTableRowCount = 0;

        /// <summary>
        /// Set to true only by the import constructor; FrmHtmlEditor_FormClosing then offers Save
        /// File As instead of saving into the worksheet.
        /// </summary>
        public bool isImportDocuments = false;

        #endregion "Private member(s)"        
        
        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="disposing">bool</param>
        protected override void Dispose(bool disposing)
        {
            // Handlers are detached first because UnLoadEvents dereferences EditorControl, which
            // DisposeGlobalResource sets to null on the next call.
            UnLoadEvents();

            // Runs whatever the value of disposing, unlike the components block below.
            DisposeGlobalResource();

            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Initialize Component
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ContextMenuEditor = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ContextMenuCut = new System.Windows.Forms.ToolStripMenuItem();
            this.ContextMenuCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.ContextMenuPaste = new System.Windows.Forms.ToolStripMenuItem();
            this.ContextMenuChar = new System.Windows.Forms.ToolStripMenuItem();
            this.ContextMenuBulNum = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.ContextMenuTableProp = new System.Windows.Forms.ToolStripMenuItem();
            this.ContextMenuTablePropties = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.AutoTag = new System.Windows.Forms.ToolStripMenuItem();
            this.AutoTagWithNotes = new System.Windows.Forms.ToolStripMenuItem();
            this.RulerBarTop = new TXTextControl.RulerBar();
            this.EditorMenuStrip = new System.Windows.Forms.MenuStrip();
            this.FileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.StripMenuNew = new System.Windows.Forms.ToolStripMenuItem();
            this.StripMenuSave = new System.Windows.Forms.ToolStripMenuItem();
            this.saveFileAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.StripMenuPageSetup = new System.Windows.Forms.ToolStripMenuItem();
            this.StripMenuPrintPreview = new System.Windows.Forms.ToolStripMenuItem();
            this.StripMenuPrint = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.StripMenuExit = new System.Windows.Forms.ToolStripMenuItem();
            this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.StripMenuUndo = new System.Windows.Forms.ToolStripMenuItem();
            this.StripMenuRedo = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.StripMenuCut = new System.Windows.Forms.ToolStripMenuItem();
            this.StripMenuCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.StripMenuPaste = new System.Windows.Forms.ToolStripMenuItem();
            this.StripMenuDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.StripMenuSelectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.StripMenuClearAll = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.StripMenuFind = new System.Windows.Forms.ToolStripMenuItem();
            this.StripMenuReplace = new System.Windows.Forms.ToolStripMenuItem();
            this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.StripMenuFormat = new System.Windows.Forms.ToolStripMenuItem();
            this.StripMenuStatus = new System.Windows.Forms.ToolStripMenuItem();
            this.StripMenuHorRular = new System.Windows.Forms.ToolStripMenuItem();
            this.StripMenuVerRular = new System.Windows.Forms.ToolStripMenuItem();
            this.StripMenuZoom = new System.Windows.Forms.ToolStripMenuItem();
            this.StripMenu25 = new System.Windows.Forms.ToolStripMenuItem();
            this.StripMenu50 = new System.Windows.Forms.ToolStripMenuItem();
            this.StripMenu75 = new System.Windows.Forms.ToolStripMenuItem();
            this.StripMenu100 = new System.Windows.Forms.ToolStripMenuItem();
            this.formatToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.StripMenuFont = new System.Windows.Forms.ToolStripMenuItem();
            this.StripMenuPara = new System.Windows.Forms.ToolStripMenuItem();
            this.StripMenuBullets = new System.Windows.Forms.ToolStripMenuItem();
            this.StripMenuTextColor = new System.Windows.Forms.ToolStripMenuItem();
            this.StripMenuTextBg = new System.Windows.Forms.ToolStripMenuItem();
            this.StripMenuDocBg = new System.Windows.Forms.ToolStripMenuItem();
            this.sampleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.StripMenuIncIndent = new System.Windows.Forms.ToolStripMenuItem();
            this.StripMenuDecIndent = new System.Windows.Forms.ToolStripMenuItem();
            this.editToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.insertTableToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.StripMenuInsertTable = new System.Windows.Forms.ToolStripMenuItem();
            this.StripMenuColumnLeft = new System.Windows.Forms.ToolStripMenuItem();
            this.StripMenuColumnRight = new System.Windows.Forms.ToolStripMenuItem();
            this.StripMenuRowAbove = new System.Windows.Forms.ToolStripMenuItem();
            this.StripMenuRowBelow = new System.Windows.Forms.ToolStripMenuItem();
            this.StripMenuDeleteTable = new System.Windows.Forms.ToolStripMenuItem();
            this.StripMenuInsTable = new System.Windows.Forms.ToolStripMenuItem();
            this.StripMenuInsCols = new System.Windows.Forms.ToolStripMenuItem();
            this.StripMenuInsRows = new System.Windows.Forms.ToolStripMenuItem();
            this.StripMenuMergeCells = new System.Windows.Forms.ToolStripMenuItem();
            this.StripMenuSplitCells = new System.Windows.Forms.ToolStripMenuItem();
            this.StripMenuTablePropert = new System.Windows.Forms.ToolStripMenuItem();
            this.EditorControl = new TXTextControl.TextControl();
            this.FormatBar = new TXTextControl.ButtonBar();
            this.EditorStatusBar = new TXTextControl.StatusBar();
            this.RulerBarLeft = new TXTextControl.RulerBar();
            this.ContextMenuEditor.SuspendLayout();
            this.EditorMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // ContextMenuEditor
            // 
            this.ContextMenuEditor.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ContextMenuCut,
            this.ContextMenuCopy,
            this.ContextMenuPaste,
            this.ContextMenuChar,
            this.ContextMenuBulNum,
            this.toolStripSeparator6,
            this.ContextMenuTableProp,
            this.ContextMenuTablePropties,
            this.toolStripSeparator7,
            this.AutoTag, 
            this.AutoTagWithNotes,
            });
            this.ContextMenuEditor.Name = "ContextMenuEditor";
            this.ContextMenuEditor.Size = new System.Drawing.Size(181, 236);
            // 
            // ContextMenuCut
            // 
            this.ContextMenuCut.Name = "ContextMenuCut";
            this.ContextMenuCut.Size = new System.Drawing.Size(180, 22);
            this.ContextMenuCut.Tag = "Cut";
            this.ContextMenuCut.Text = "Cut";
            this.ContextMenuCut.Click += new System.EventHandler(this.ContextMenu_Click);
            // 
            // ContextMenuCopy
            // 
            this.ContextMenuCopy.Name = "ContextMenuCopy";
            this.ContextMenuCopy.Size = new System.Drawing.Size(180, 22);
            this.ContextMenuCopy.Tag = "Copy";
            this.ContextMenuCopy.Text = "Copy";
            this.ContextMenuCopy.Click += new System.EventHandler(this.ContextMenu_Click);
            // 
            // ContextMenuPaste
            // 
            this.ContextMenuPaste.Name = "ContextMenuPaste";
            this.ContextMenuPaste.Size = new System.Drawing.Size(180, 22);
            this.ContextMenuPaste.Tag = "Paste";
            this.ContextMenuPaste.Text = "Paste";
            this.ContextMenuPaste.Click += new System.EventHandler(this.ContextMenu_Click);
            // 
            // ContextMenuChar
            // 
            this.ContextMenuChar.Name = "ContextMenuChar";
            this.ContextMenuChar.Size = new System.Drawing.Size(180, 22);
            this.ContextMenuChar.Tag = "FontDlg";
            this.ContextMenuChar.Text = "Character";
            this.ContextMenuChar.Click += new System.EventHandler(this.ContextMenu_Click);
            // 
            // ContextMenuBulNum
            // 
            this.ContextMenuBulNum.Name = "ContextMenuBulNum";
            this.ContextMenuBulNum.Size = new System.Drawing.Size(180, 22);
            this.ContextMenuBulNum.Tag = "BulNum";
            this.ContextMenuBulNum.Text = "Bullets and Numbering";
            this.ContextMenuBulNum.Click += new System.EventHandler(this.ContextMenu_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(177, 6);
            // 
            // ContextMenuTableProp
            // 
            this.ContextMenuTableProp.Name = "ContextMenuTableProp";
            this.ContextMenuTableProp.Size = new System.Drawing.Size(180, 22);
            this.ContextMenuTableProp.Tag = "InsTable";
            this.ContextMenuTableProp.Text = "Insert Table";
            this.ContextMenuTableProp.Click += new System.EventHandler(this.ContextMenu_Click);
            // 
            // ContextMenuTablePropties
            // 
            this.ContextMenuTablePropties.Name = "ContextMenuTablePropties";
            this.ContextMenuTablePropties.Size = new System.Drawing.Size(180, 22);
            this.ContextMenuTablePropties.Tag = "TableProp";
            this.ContextMenuTablePropties.Text = "Table Properties";
            this.ContextMenuTablePropties.Click += new System.EventHandler(this.ContextMenu_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(177, 6);
            // 
            // AutoTag
            // 
            this.AutoTag.Name = "AutoTag";
            this.AutoTag.Size = new System.Drawing.Size(180, 22);
            this.AutoTag.Tag = "AutoTag";
            this.AutoTag.Text = "Auto tag";
            this.AutoTag.Click += new System.EventHandler(this.ContextMenu_Click);
            // 
            // AutoTagWithNotes
            // 
            this.AutoTagWithNotes.Name = "AutoTagWithNotes";
            this.AutoTagWithNotes.Size = new System.Drawing.Size(180, 22);
            this.AutoTagWithNotes.Tag = "AutoTagWithNotes";
            this.AutoTagWithNotes.Text = "Auto tag with notes";
            this.AutoTagWithNotes.Click += new System.EventHandler(this.ContextMenu_Click);
            // 
            // RulerBarTop
            // 
            this.RulerBarTop.BackColor = System.Drawing.SystemColors.Control;
            this.RulerBarTop.DisplayColors.BackColor = System.Drawing.SystemColors.Control;
            this.RulerBarTop.DisplayColors.GradientBackColor = System.Drawing.SystemColors.Control;
            this.RulerBarTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.RulerBarTop.Location = new System.Drawing.Point(0, 52);
            this.RulerBarTop.Name = "RulerBarTop";
            this.RulerBarTop.Size = new System.Drawing.Size(1001, 25);
            this.RulerBarTop.TabIndex = 1;
            this.RulerBarTop.Text = "Top Rular";
            // 
            // EditorMenuStrip
            // 
            this.EditorMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.FileToolStripMenuItem,
            this.editToolStripMenuItem,
            this.viewToolStripMenuItem,
            this.formatToolStripMenuItem,
            this.editToolStripMenuItem1});
            this.EditorMenuStrip.Location = new System.Drawing.Point(0, 0);
            this.EditorMenuStrip.Name = "EditorMenuStrip";
            this.EditorMenuStrip.Size = new System.Drawing.Size(1001, 24);
            this.EditorMenuStrip.TabIndex = 4;
            this.EditorMenuStrip.Text = "Editor Menu Strip";
            // 
            // FileToolStripMenuItem
            // 
            this.FileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.StripMenuNew,
            this.StripMenuSave,
            this.saveFileAsToolStripMenuItem,
            this.toolStripSeparator1,
            this.StripMenuPageSetup,
            this.StripMenuPrintPreview,
            this.StripMenuPrint,
            this.toolStripSeparator2,
            this.StripMenuExit});
            this.FileToolStripMenuItem.Name = "FileToolStripMenuItem";
            this.FileToolStripMenuItem.Size = new System.Drawing.Size(35, 20);
            this.FileToolStripMenuItem.Text = "&File";
            // 
            // StripMenuNew
            // 
            this.StripMenuNew.Name = "StripMenuNew";
            this.StripMenuNew.ShortcutKeyDisplayString = "Ctrl+O";
            this.StripMenuNew.Size = new System.Drawing.Size(161, 22);
            this.StripMenuNew.Tag = "OpenFile";
            this.StripMenuNew.Text = "Open File";
            this.StripMenuNew.Click += new System.EventHandler(this.Menu_Click);
            // 
            // StripMenuSave
            // 
            this.StripMenuSave.Name = "StripMenuSave";
            this.StripMenuSave.ShortcutKeyDisplayString = "Ctrl+S";
            this.StripMenuSave.Size = new System.Drawing.Size(161, 22);
            this.StripMenuSave.Tag = "SaveText";
            this.StripMenuSave.Text = "Save Text";
            this.StripMenuSave.Click += new System.EventHandler(this.Menu_Click);
            // 
            // saveFileAsToolStripMenuItem
            // 
            this.saveFileAsToolStripMenuItem.Name = "saveFileAsToolStripMenuItem";
            this.saveFileAsToolStripMenuItem.Size = new System.Drawing.Size(161, 22);
            this.saveFileAsToolStripMenuItem.Tag = "SaveFileAs";
            this.saveFileAsToolStripMenuItem.Text = "Save File As";
            this.saveFileAsToolStripMenuItem.Click += new System.EventHandler(this.Menu_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(158, 6);
            // 
            // StripMenuPageSetup
            // 
            this.StripMenuPageSetup.Name = "StripMenuPageSetup";
            this.StripMenuPageSetup.Size = new System.Drawing.Size(161, 22);
            this.StripMenuPageSetup.Tag = "PageSetup";
            this.StripMenuPageSetup.Text = "Page Setup";
            this.StripMenuPageSetup.Click += new System.EventHandler(this.Menu_Click);
            // 
            // StripMenuPrintPreview
            // 
            this.StripMenuPrintPreview.Name = "StripMenuPrintPreview";
            this.StripMenuPrintPreview.Size = new System.Drawing.Size(161, 22);
            this.StripMenuPrintPreview.Tag = "PrintPrev";
            this.StripMenuPrintPreview.Text = "Print Preview";
            this.StripMenuPrintPreview.Click += new System.EventHandler(this.Menu_Click);
            // 
            // StripMenuPrint
            // 
            this.StripMenuPrint.Name = "StripMenuPrint";
            this.StripMenuPrint.ShortcutKeyDisplayString = "Ctrl+P";
            this.StripMenuPrint.Size = new System.Drawing.Size(161, 22);
            this.StripMenuPrint.Tag = "Print";
            this.StripMenuPrint.Text = "Print";
            this.StripMenuPrint.Click += new System.EventHandler(this.Menu_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(158, 6);
            // 
            // StripMenuExit
            // 
            this.StripMenuExit.Name = "StripMenuExit";
            this.StripMenuExit.Size = new System.Drawing.Size(161, 22);
            this.StripMenuExit.Tag = "Exit";
            this.StripMenuExit.Text = "E&xit";
            this.StripMenuExit.Click += new System.EventHandler(this.Menu_Click);
            // 
            // editToolStripMenuItem
            // 
            this.editToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.StripMenuUndo,
            this.StripMenuRedo,
            this.toolStripSeparator5,
            this.StripMenuCut,
            this.StripMenuCopy,
            this.StripMenuPaste,
            this.StripMenuDelete,
            this.toolStripSeparator3,
            this.StripMenuSelectAll,
            this.StripMenuClearAll,
            this.toolStripSeparator4,
            this.StripMenuFind,
            this.StripMenuReplace});
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            this.editToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.editToolStripMenuItem.Text = "&Edit";
            // 
            // StripMenuUndo
            // 
            this.StripMenuUndo.Name = "StripMenuUndo";
            this.StripMenuUndo.ShortcutKeyDisplayString = "Ctrl+Z";
            this.StripMenuUndo.Size = new System.Drawing.Size(156, 22);
            this.StripMenuUndo.Tag = "Undo";
            this.StripMenuUndo.Text = "Undo";
            this.StripMenuUndo.Click += new System.EventHandler(this.Menu_Click);
            // 
            // StripMenuRedo
            // 
            this.StripMenuRedo.Name = "StripMenuRedo";
            this.StripMenuRedo.ShortcutKeyDisplayString = "Ctrl+Y";
            this.StripMenuRedo.Size = new System.Drawing.Size(156, 22);
            this.StripMenuRedo.Tag = "Redo";
            this.StripMenuRedo.Text = "Redo";
            this.StripMenuRedo.Click += new System.EventHandler(this.Menu_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(153, 6);
            // 
            // StripMenuCut
            // 
            this.StripMenuCut.Name = "StripMenuCut";
            this.StripMenuCut.ShortcutKeyDisplayString = "Ctrl+X";
            this.StripMenuCut.Size = new System.Drawing.Size(156, 22);
            this.StripMenuCut.Tag = "Cut";
            this.StripMenuCut.Text = "Cut";
            this.StripMenuCut.Click += new System.EventHandler(this.Menu_Click);
            // 
            // StripMenuCopy
            // 
            this.StripMenuCopy.Name = "StripMenuCopy";
            this.StripMenuCopy.ShortcutKeyDisplayString = "Ctrl+C";
            this.StripMenuCopy.Size = new System.Drawing.Size(156, 22);
            this.StripMenuCopy.Tag = "Copy";
            this.StripMenuCopy.Text = "Copy";
            this.StripMenuCopy.Click += new System.EventHandler(this.Menu_Click);
            // 
            // StripMenuPaste
            // 
            this.StripMenuPaste.Name = "StripMenuPaste";
            this.StripMenuPaste.ShortcutKeyDisplayString = "Ctrl+V";
            this.StripMenuPaste.Size = new System.Drawing.Size(156, 22);
            this.StripMenuPaste.Tag = "Paste";
            this.StripMenuPaste.Text = "Paste";
            this.StripMenuPaste.Click += new System.EventHandler(this.Menu_Click);
            // 
            // StripMenuDelete
            // 
            this.StripMenuDelete.Name = "StripMenuDelete";
            this.StripMenuDelete.ShortcutKeyDisplayString = "Del";
            this.StripMenuDelete.Size = new System.Drawing.Size(156, 22);
            this.StripMenuDelete.Tag = "Delete";
            this.StripMenuDelete.Text = "Delete";
            this.StripMenuDelete.Click += new System.EventHandler(this.Menu_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(153, 6);
            // 
            // StripMenuSelectAll
            // 
            this.StripMenuSelectAll.Name = "StripMenuSelectAll";
            this.StripMenuSelectAll.ShortcutKeyDisplayString = "Ctrl+A";
            this.StripMenuSelectAll.Size = new System.Drawing.Size(156, 22);
            this.StripMenuSelectAll.Tag = "SelectAll";
            this.StripMenuSelectAll.Text = "Select All";
            this.StripMenuSelectAll.Click += new System.EventHandler(this.Menu_Click);
            // 
            // StripMenuClearAll
            // 
            this.StripMenuClearAll.Name = "StripMenuClearAll";
            this.StripMenuClearAll.Size = new System.Drawing.Size(156, 22);
            this.StripMenuClearAll.Tag = "ClearAll";
            this.StripMenuClearAll.Text = "Clear All";
            this.StripMenuClearAll.Click += new System.EventHandler(this.Menu_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(153, 6);
            // 
            // StripMenuFind
            // 
            this.StripMenuFind.Name = "StripMenuFind";
            this.StripMenuFind.ShortcutKeyDisplayString = "Ctrl+F";
            this.StripMenuFind.Size = new System.Drawing.Size(156, 22);
            this.StripMenuFind.Tag = "Find";
            this.StripMenuFind.Text = "Find";
            this.StripMenuFind.Click += new System.EventHandler(this.Menu_Click);
            // 
            // StripMenuReplace
            // 
            this.StripMenuReplace.Name = "StripMenuReplace";
            this.StripMenuReplace.ShortcutKeyDisplayString = "Ctrl+R";
            this.StripMenuReplace.Size = new System.Drawing.Size(156, 22);
            this.StripMenuReplace.Tag = "Replace";
            this.StripMenuReplace.Text = "Replace";
            this.StripMenuReplace.Click += new System.EventHandler(this.Menu_Click);
            // 
            // viewToolStripMenuItem
            // 
            this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.StripMenuFormat,
            this.StripMenuStatus,
            this.StripMenuHorRular,
            this.StripMenuVerRular,
            this.StripMenuZoom});
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            this.viewToolStripMenuItem.Size = new System.Drawing.Size(41, 20);
            this.viewToolStripMenuItem.Text = "&View";
            // 
            // StripMenuFormat
            // 
            this.StripMenuFormat.Name = "StripMenuFormat";
            this.StripMenuFormat.Size = new System.Drawing.Size(150, 22);
            this.StripMenuFormat.Tag = "FormatBr";
            this.StripMenuFormat.Text = "Format Bar";
            this.StripMenuFormat.Click += new System.EventHandler(this.Menu_Click);
            // 
            // StripMenuStatus
            // 
            this.StripMenuStatus.Name = "StripMenuStatus";
            this.StripMenuStatus.Size = new System.Drawing.Size(150, 22);
            this.StripMenuStatus.Tag = "StatusBr";
            this.StripMenuStatus.Text = "Status Bar";
            this.StripMenuStatus.Click += new System.EventHandler(this.Menu_Click);
            // 
            // StripMenuHorRular
            // 
            this.StripMenuHorRular.Name = "StripMenuHorRular";
            this.StripMenuHorRular.Size = new System.Drawing.Size(150, 22);
            this.StripMenuHorRular.Tag = "HrRular";
            this.StripMenuHorRular.Text = "Horizontal Rular";
            this.StripMenuHorRular.Click += new System.EventHandler(this.Menu_Click);
            // 
            // StripMenuVerRular
            // 
            this.StripMenuVerRular.Name = "StripMenuVerRular";
            this.StripMenuVerRular.Size = new System.Drawing.Size(150, 22);
            this.StripMenuVerRular.Tag = "VrRular";
            this.StripMenuVerRular.Text = "Verticle Rular";
            this.StripMenuVerRular.Click += new System.EventHandler(this.Menu_Click);
            // 
            // StripMenuZoom
            // 
            this.StripMenuZoom.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.StripMenu25,
            this.StripMenu50,
            this.StripMenu75,
            this.StripMenu100});
            this.StripMenuZoom.Name = "StripMenuZoom";
            this.StripMenuZoom.Size = new System.Drawing.Size(150, 22);
            this.StripMenuZoom.Text = "Zoom";
            this.StripMenu25.Name = "StripMenu25";
            this.StripMenu25.Size = new System.Drawing.Size(103, 22);
            this.StripMenu25.Tag = "25%";
            this.StripMenu25.Text = "25%";
            this.StripMenu25.Click += new System.EventHandler(this.Menu_Click);
            // 
            // StripMenu50
            // 
            this.StripMenu50.Name = "StripMenu50";
            this.StripMenu50.Size = new System.Drawing.Size(103, 22);
            this.StripMenu50.Tag = "50%";
            this.StripMenu50.Text = "50%";
            this.StripMenu50.Click += new System.EventHandler(this.Menu_Click);
            // 
            // StripMenu75
            // 
            this.StripMenu75.Name = "StripMenu75";
            this.StripMenu75.Size = new System.Drawing.Size(103, 22);
            this.StripMenu75.Tag = "75%";
            this.StripMenu75.Text = "75%";
            this.StripMenu75.Click += new System.EventHandler(this.Menu_Click);
            // 
            // StripMenu100
            // 
            this.StripMenu100.Name = "StripMenu100";
            this.StripMenu100.Size = new System.Drawing.Size(103, 22);
            this.StripMenu100.Tag = "100%";
            this.StripMenu100.Text = "100%";
            this.StripMenu100.Click += new System.EventHandler(this.Menu_Click);
            // 
            // formatToolStripMenuItem
            // 
            this.formatToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.StripMenuFont,
            this.StripMenuPara,
            this.StripMenuBullets,
            this.StripMenuTextColor,
            this.StripMenuTextBg,
            this.StripMenuDocBg,
            this.sampleToolStripMenuItem});
            this.formatToolStripMenuItem.Name = "formatToolStripMenuItem";
            this.formatToolStripMenuItem.Size = new System.Drawing.Size(53, 20);
            this.formatToolStripMenuItem.Text = "F&ormat";
            this.StripMenuFont.Name = "StripMenuFont";
            this.StripMenuFont.Size = new System.Drawing.Size(209, 22);
            this.StripMenuFont.Tag = "FontDlg";
            this.StripMenuFont.Text = "Character";
            this.StripMenuFont.Click += new System.EventHandler(this.Menu_Click);
            // 
            // StripMenuPara
            // 
            this.StripMenuPara.Name = "StripMenuPara";
            this.StripMenuPara.Size = new System.Drawing.Size(209, 22);
            this.StripMenuPara.Tag = "Para";
            this.StripMenuPara.Text = "Paragraph";
            this.StripMenuPara.Click += new System.EventHandler(this.Menu_Click);
            // 
            // StripMenuBullets
            // 
            this.StripMenuBullets.Name = "StripMenuBullets";
            this.StripMenuBullets.Size = new System.Drawing.Size(209, 22);
            this.StripMenuBullets.Tag = "BulNum";
            this.StripMenuBullets.Text = "Bullets and Numbering";
            this.StripMenuBullets.Click += new System.EventHandler(this.Menu_Click);
            // 
            // StripMenuTextColor
            // 
            this.StripMenuTextColor.Name = "StripMenuTextColor";
            this.StripMenuTextColor.Size = new System.Drawing.Size(209, 22);
            this.StripMenuTextColor.Tag = "TextColor";
            this.StripMenuTextColor.Text = "Text Color";
            this.StripMenuTextColor.Click += new System.EventHandler(this.Menu_Click);
            // 
            // StripMenuTextBg
            // 
            this.StripMenuTextBg.Name = "StripMenuTextBg";
            this.StripMenuTextBg.Size = new System.Drawing.Size(209, 22);
            this.StripMenuTextBg.Tag = "TextBgColor";
            this.StripMenuTextBg.Text = "Text Background Color";
            this.StripMenuTextBg.Click += new System.EventHandler(this.Menu_Click);
            // 
            // StripMenuDocBg
            // 
            this.StripMenuDocBg.Name = "StripMenuDocBg";
            this.StripMenuDocBg.Size = new System.Drawing.Size(209, 22);
            this.StripMenuDocBg.Tag = "DocumentBg";
            this.StripMenuDocBg.Text = "Document Background Color";
            this.StripMenuDocBg.Click += new System.EventHandler(this.Menu_Click);
            // 
            // sampleToolStripMenuItem
            // 
            this.sampleToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.StripMenuIncIndent,
            this.StripMenuDecIndent});
            this.sampleToolStripMenuItem.Name = "sampleToolStripMenuItem";
            this.sampleToolStripMenuItem.Size = new System.Drawing.Size(209, 22);
            this.sampleToolStripMenuItem.Text = "Indent";
            this.StripMenuIncIndent.Name = "StripMenuIncIndent";
            this.StripMenuIncIndent.Size = new System.Drawing.Size(154, 22);
            this.StripMenuIncIndent.Tag = "IncIndent";
            this.StripMenuIncIndent.Text = "Increase Indent";
            this.StripMenuIncIndent.Click += new System.EventHandler(this.Menu_Click);
            // 
            // StripMenuDecIndent
            // 
            this.StripMenuDecIndent.Name = "StripMenuDecIndent";
            this.StripMenuDecIndent.Size = new System.Drawing.Size(154, 22);
            this.StripMenuDecIndent.Tag = "DecIndent";
            this.StripMenuDecIndent.Text = "Decrease Indent";
            this.StripMenuDecIndent.Click += new System.EventHandler(this.Menu_Click);
            // 
            // editToolStripMenuItem1
            // 
            this.editToolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.insertTableToolStripMenuItem,
            this.StripMenuDeleteTable,
            this.StripMenuMergeCells,
            this.StripMenuSplitCells,
            this.StripMenuTablePropert});
            this.editToolStripMenuItem1.Name = "editToolStripMenuItem1";
            this.editToolStripMenuItem1.Size = new System.Drawing.Size(45, 20);
            this.editToolStripMenuItem1.Text = "&Table";
            this.insertTableToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.StripMenuInsertTable,
            this.StripMenuColumnLeft,
            this.StripMenuColumnRight,
            this.StripMenuRowAbove,
            this.StripMenuRowBelow});
            this.insertTableToolStripMenuItem.Name = "insertTableToolStripMenuItem";
            this.insertTableToolStripMenuItem.Size = new System.Drawing.Size(129, 22);
            this.insertTableToolStripMenuItem.Text = "Insert";
            this.StripMenuInsertTable.Name = "StripMenuInsertTable";
            this.StripMenuInsertTable.Size = new System.Drawing.Size(173, 22);
            this.StripMenuInsertTable.Tag = "InsTable";
            this.StripMenuInsertTable.Text = "Table";
            this.StripMenuInsertTable.Click += new System.EventHandler(this.Menu_Click);
            // 
            // StripMenuColumnLeft
            // 
            this.StripMenuColumnLeft.Name = "StripMenuColumnLeft";
            this.StripMenuColumnLeft.Size = new System.Drawing.Size(173, 22);
            this.StripMenuColumnLeft.Tag = "ColumnLeft";
            this.StripMenuColumnLeft.Text = "Column To The Left";
            this.StripMenuColumnLeft.Click += new System.EventHandler(this.Menu_Click);
            // 
            // StripMenuColumnRight
            // 
            this.StripMenuColumnRight.Name = "StripMenuColumnRight";
            this.StripMenuColumnRight.Size = new System.Drawing.Size(173, 22);
            this.StripMenuColumnRight.Tag = "ColRight";
            this.StripMenuColumnRight.Text = "Column To The Right";
            this.StripMenuColumnRight.Click += new System.EventHandler(this.Menu_Click);
            // 
            // StripMenuRowAbove
            // 
            this.StripMenuRowAbove.Name = "StripMenuRowAbove";
            this.StripMenuRowAbove.Size = new System.Drawing.Size(173, 22);
            this.StripMenuRowAbove.Tag = "RowAbove";
            this.StripMenuRowAbove.Text = "Row Above";
            this.StripMenuRowAbove.Click += new System.EventHandler(this.Menu_Click);
            // 
            // StripMenuRowBelow
            // 
            this.StripMenuRowBelow.Name = "StripMenuRowBelow";
            this.StripMenuRowBelow.Size = new System.Drawing.Size(173, 22);
            this.StripMenuRowBelow.Tag = "RowBelow";
            this.StripMenuRowBelow.Text = "Row Below";
            this.StripMenuRowBelow.Click += new System.EventHandler(this.Menu_Click);
            // 
            // StripMenuDeleteTable
            // 
            this.StripMenuDeleteTable.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.StripMenuInsTable,
            this.StripMenuInsCols,
            this.StripMenuInsRows});
            this.StripMenuDeleteTable.Name = "StripMenuDeleteTable";
            this.StripMenuDeleteTable.Size = new System.Drawing.Size(129, 22);
            this.StripMenuDeleteTable.Text = "Delete";
            this.StripMenuInsTable.Name = "StripMenuInsTable";
            this.StripMenuInsTable.Size = new System.Drawing.Size(114, 22);
            this.StripMenuInsTable.Tag = "DelTable";
            this.StripMenuInsTable.Text = "Table";
            this.StripMenuInsTable.Click += new System.EventHandler(this.Menu_Click);
            // 
            // StripMenuInsCols
            // 
            this.StripMenuInsCols.Name = "StripMenuInsCols";
            this.StripMenuInsCols.Size = new System.Drawing.Size(114, 22);
            this.StripMenuInsCols.Tag = "DeleteCol";
            this.StripMenuInsCols.Text = "Columns";
            this.StripMenuInsCols.Click += new System.EventHandler(this.Menu_Click);
            // 
            // StripMenuInsRows
            // 
            this.StripMenuInsRows.Name = "StripMenuInsRows";
            this.StripMenuInsRows.Size = new System.Drawing.Size(114, 22);
            this.StripMenuInsRows.Tag = "DelRow";
            this.StripMenuInsRows.Text = "Rows";
            this.StripMenuInsRows.Click += new System.EventHandler(this.Menu_Click);
            // 
            // StripMenuMergeCells
            // 
            this.StripMenuMergeCells.Name = "StripMenuMergeCells";
            this.StripMenuMergeCells.Size = new System.Drawing.Size(129, 22);
            this.StripMenuMergeCells.Tag = "MergeCells";
            this.StripMenuMergeCells.Text = "Merge Cells";
            this.StripMenuMergeCells.Click += new System.EventHandler(this.Menu_Click);
            // 
            // StripMenuSplitCells
            // 
            this.StripMenuSplitCells.Name = "StripMenuSplitCells";
            this.StripMenuSplitCells.Size = new System.Drawing.Size(129, 22);
            this.StripMenuSplitCells.Tag = "SplitCells";
            this.StripMenuSplitCells.Text = "Split Cells";
            this.StripMenuSplitCells.Click += new System.EventHandler(this.Menu_Click);
            // 
            // StripMenuTablePropert
            // 
            this.StripMenuTablePropert.Name = "StripMenuTablePropert";
            this.StripMenuTablePropert.Size = new System.Drawing.Size(129, 22);
            this.StripMenuTablePropert.Tag = "TableProp";
            this.StripMenuTablePropert.Text = "Properties";
            this.StripMenuTablePropert.Click += new System.EventHandler(this.Menu_Click);
            // 
            // EditorControl
            // 
            this.EditorControl.AllowDrag = true;
            this.EditorControl.AllowDrop = true;
            this.EditorControl.ButtonBar = this.FormatBar;
            this.EditorControl.ContextMenuStrip = this.ContextMenuEditor;
            this.EditorControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.EditorControl.Font = new System.Drawing.Font("Arial", 10F);
            this.EditorControl.Location = new System.Drawing.Point(25, 77);
            this.EditorControl.Name = "EditorControl";
            this.EditorControl.RulerBar = this.RulerBarTop;
            this.EditorControl.Size = new System.Drawing.Size(976, 571);
            this.EditorControl.StatusBar = this.EditorStatusBar;
            this.EditorControl.TabIndex = 0;
            this.EditorControl.VerticalRulerBar = this.RulerBarLeft;
            this.EditorControl.ViewMode = TXTextControl.ViewMode.PageView;
            this.EditorControl.DragOver += new System.Windows.Forms.DragEventHandler(this.EditorControl_DragOver);
            this.EditorControl.Resize += new System.EventHandler(this.EditorControl_Resize);
            // 
            // FormatBar
            // 
            this.FormatBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.FormatBar.Location = new System.Drawing.Point(0, 24);
            this.FormatBar.Name = "FormatBar";
            this.FormatBar.Size = new System.Drawing.Size(1001, 28);
            this.FormatBar.TabIndex = 6;
            // 
            // EditorStatusBar
            // 
            this.EditorStatusBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.EditorStatusBar.Location = new System.Drawing.Point(0, 648);
            this.EditorStatusBar.Name = "EditorStatusBar";
            this.EditorStatusBar.ShowColumn = false;
            this.EditorStatusBar.ShowSection = false;
            this.EditorStatusBar.ShowSectionCounter = false;
            this.EditorStatusBar.Size = new System.Drawing.Size(1001, 19);
            this.EditorStatusBar.TabIndex = 8;
            // 
            // RulerBarLeft
            // 
            this.RulerBarLeft.Alignment = TXTextControl.RulerBarAlignment.Left;
            this.RulerBarLeft.DisplayColors.BackColor = System.Drawing.SystemColors.Control;
            this.RulerBarLeft.DisplayColors.GradientBackColor = System.Drawing.SystemColors.Control;
            this.RulerBarLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.RulerBarLeft.Location = new System.Drawing.Point(0, 77);
            this.RulerBarLeft.Name = "RulerBarLeft";
            this.RulerBarLeft.Size = new System.Drawing.Size(25, 571);
            this.RulerBarLeft.TabIndex = 7;
            this.RulerBarLeft.Text = "Rular Left";
            // 
            // FrmHtmlEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1001, 667);
            this.Controls.Add(this.EditorControl);
            this.Controls.Add(this.RulerBarLeft);
            this.Controls.Add(this.RulerBarTop);
            this.Controls.Add(this.FormatBar);
            this.Controls.Add(this.EditorStatusBar);
            this.Controls.Add(this.EditorMenuStrip);
            this.Name = "FrmHtmlEditor";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Text Editor";
            this.Load += new System.EventHandler(this.WordEditor_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmHtmlEditor_FormClosing);
            this.ContextMenuEditor.ResumeLayout(false);
            this.EditorMenuStrip.ResumeLayout(false);
            this.EditorMenuStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        public event DragDropTextEditor DragDropAutoMap;
        /// <summary>
        /// Raised by AutoMapProcess with the notes flag and DataStructure.AutoMapResultTable once
        /// auto tagging leaves rows in that table; DisposeGlobalResource drops every subscriber.
        /// </summary>
        public event AutoMapTextEditor AutoMap;

        public delegate bool DragDropTextEditor(string textData,int colCount);

        public delegate void AutoMapTextEditor(bool isNotes,DataTable table);

        /// <summary>
        /// Passed to every FootNotesBL created here; in SaveData, true adds a footnote comment to
        /// the cell, while false writes TextData.RichTextKey into the cell and locks it.
        /// </summary>
        public bool FootNoteFlag;

        #region Properties
        /// <summary>
        /// Static, so the value is shared by every instance of the form rather than held per
        /// editor.
        /// </summary>
        public static int TableRows
        {
            get { return tableRows; }
            set { tableRows = value; }
        }

        /// <summary>
        /// Same shared storage pattern as TableRows, backed by the static tableCols.
        /// </summary>
        public static int TableCols
        {
            get { return tableCols; }
            set { tableCols = value; }
        }
        #endregion

        private ContextMenuStrip ContextMenuEditor;
        private ToolStripMenuItem ContextMenuTableProp;
        private ToolStripMenuItem ContextMenuCut;
        private ToolStripMenuItem ContextMenuCopy;
        private ToolStripMenuItem ContextMenuPaste;
        private ToolStripMenuItem ContextMenuChar;
        private ToolStripMenuItem ContextMenuBulNum;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripMenuItem ContextMenuTablePropties;

        /// <summary>
        /// Public, so it can also be called before Dispose; after it runs, EditorControl is null
        /// and no editor method may run.
        /// </summary>
        public void DisposeGlobalResource()
        {
            // A fresh builder replaces the old one so that the old contents are no longer
            // referenced.
            TextNotes = new StringBuilder();
            tableGlobal = null;
            ws = null;
            note = null;
            dragDropText = null;
            dragDropTextNonTab = null;
            // Assigning null to the events from inside the class removes every subscriber, so the
            // form no longer references the handler targets.
            DragDropAutoMap = null;
            AutoMap = null;
            COL = null;
            RTF = null;
            HeadLine = null;
            initialEditorText = null;

            // Errors during disposal are swallowed so the rest of the cleanup still runs; the
            // field is cleared either way.
            if (EditorControl != null)
            {
                try
                {
                    EditorControl.Dispose();
                }
                catch { }
                EditorControl = null;
            }
        }
        private TXTextControl.TextControl EditorControl;

        #region "Add the buttonbar to the window"
        private TXTextControl.ButtonBar FormatBar;
        #endregion "Add the buttonbar to the window"

        #region "Add the status bar to the window"
        private TXTextControl.StatusBar EditorStatusBar;
        #endregion "Add the status bar to the window"

        #region "Add the rulerbar for the top"
        private TXTextControl.RulerBar RulerBarTop;
        #endregion "Add the rulerbar for the top"

        #region "Add the rulerbar for the left side"
        private TXTextControl.RulerBar RulerBarLeft;
        #endregion "Add the rulerbar for the left side"

        #region "Menu Items"
        private MenuStrip EditorMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem FileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem;
        private ToolStripMenuItem formatToolStripMenuItem;
        private ToolStripMenuItem editToolStripMenuItem1;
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
        private ToolStripMenuItem StripMenuStatus;
        private ToolStripMenuItem StripMenuHorRular;
        private ToolStripMenuItem StripMenuVerRular;
        private ToolStripMenuItem StripMenuZoom;
        private ToolStripMenuItem StripMenu25;
        private ToolStripMenuItem StripMenu50;
        private ToolStripMenuItem StripMenu75;
        private ToolStripMenuItem StripMenu100;
        private ToolStripMenuItem StripMenuFont;
        private ToolStripMenuItem StripMenuPara;
        private ToolStripMenuItem StripMenuBullets;
        private ToolStripMenuItem StripMenuTextColor;
        private ToolStripMenuItem StripMenuTextBg;
        private ToolStripMenuItem StripMenuDocBg;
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
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem StripMenuClearAll;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem saveFileAsToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripMenuItem sampleToolStripMenuItem;
        private ToolStripMenuItem StripMenuIncIndent;
        private ToolStripMenuItem StripMenuDecIndent;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripMenuItem AutoTag;
        private ToolStripMenuItem AutoTagWithNotes;
        #endregion "Menu items"

        #region util variables
        
        /// <summary>
        /// Variable to store row position for report sheet
        /// </summary>
        private int ROW;

        /// <summary>
        /// Variable to store column position for report sheet
        /// </summary>
        private string COL;

        /// <summary>
        /// bool Variable to check is there any add operation
        /// </summary>
        private bool toAdd;

        /// <summary>
        /// Variable to store text for drag drop operation
        /// for process data with tab in between
        /// which will be updated from before openening the control
        /// when open editor is clicked
        /// </summary>
        private string dragDropText = null;

        /// <summary>
        /// Variable to store text for drag drop operation
        /// for process data with tab in between
        /// which will be updated from before openening the control
        /// when open editor is clicked
        /// </summary>
        private string dragDropTextNonTab = null;

        private bool isDragDropEventFired = false;

        /// <summary>
        /// Variable to store RTF value
        /// </summary>
        private string RTF;

        /// <summary>
        /// Backing store for TableRows; being static, it is shared across all instances.
        /// </summary>
        private static int tableRows;

        private static int tableCols;

        #endregion util variables


        #region "Constructors"
        /// <summary>
        /// Parametrized constructor for Editor
        /// </summary>
        public FrmHtmlEditor(bool footNoteFlag,int row, string col, string headline)
        {            
            InitializeComponent();
            this.EditorControl.RulerBar = this.RulerBarTop;
            this.EditorControl.ButtonBar = this.FormatBar;
            this.EditorControl.StatusBar = this.EditorStatusBar;
            isFinalReport = false;

            // ROW and COL form the A1 address of the target cell, used as COL + ROW, so "C" and 12
            // give "C12"; BindFootNote and SaveData both rely on them.
            ROW = row;
            COL = col;
            // Without a workbook, ws stays null; SaveData reads ws.Name and ws.Names, so footnote
            // mode needs a workbook in order to save.
            if (braroMexCore.Classes.CommonData._WORKBOOK != null)
                ws = braroMexCore.Classes.CommonData._WORKBOOK.ActiveSheet as Microsoft.Office.Interop.Excel.Worksheet;
            FootNoteFlag = footNoteFlag;
            HeadLine = headline;

            //Disabling AutoMap options
            if (EditorControl.ContextMenuStrip != null && EditorControl.ContextMenuStrip.Items.ContainsKey(AutoTag.Name))
            {
                // The lookup is by Name, which InitializeComponent set to "AutoTag"; footnote mode
                // offers no auto tagging, so both auto tag entries are turned off.
                EditorControl.ContextMenuStrip.Items[AutoTag.Name].Enabled = false;
            }

            if (EditorControl.ContextMenuStrip != null && EditorControl.ContextMenuStrip.Items.ContainsKey(AutoTagWithNotes.Name))
            {
                EditorControl.ContextMenuStrip.Items[AutoTagWithNotes.Name].Enabled = false;
            }
        }

        /// <summary>
        /// Import-mode constructor: it loads rules before the form is built, stores the caller's
        /// inputs in static DataStructure members shared with the auto-tag code, enables auto
        /// tagging and immediately asks for a document to open.
        /// </summary>
        public FrmHtmlEditor(string formCaption, DataSet dsInput, string companyRegNo, string extendedLinkID, string[] delimitersForLabelSplitCheck, int ignoreCharacterDifferenceOf)
        {
            braroMex.IXVIVEL.Utility.CommonUtil.LoadRules();

            InitializeComponent();
            isImportDocuments = true;
            this.Text = formCaption;
            this.EditorControl.RulerBar = this.RulerBarTop;
            this.EditorControl.ButtonBar = this.FormatBar;
            this.EditorControl.StatusBar = this.EditorStatusBar;

            // These members are static, so a second import form overwrites the inputs of any
            // import form that is already open.
            IXVIVEL.Classes.DataStructure.InputDataSet = dsInput;
            IXVIVEL.Classes.DataStructure.CompanyRegistrationNo = companyRegNo;
            IXVIVEL.Classes.DataStructure.ExtendedLinkID = extendedLinkID;
            IXVIVEL.Classes.DataStructure.DelimitersForLabelSplitCheck = delimitersForLabelSplitCheck;
            IXVIVEL.Classes.DataStructure.IgnoreCharacterDifferenceOf = ignoreCharacterDifferenceOf;

            // Enabling AutoMap options
            if (EditorControl.ContextMenuStrip != null && EditorControl.ContextMenuStrip.Items.ContainsKey(AutoTag.Name))
            {
                EditorControl.ContextMenuStrip.Items[AutoTag.Name].Enabled = true ;
            }

            if (EditorControl.ContextMenuStrip != null && EditorControl.ContextMenuStrip.Items.ContainsKey(AutoTagWithNotes.Name))
            {
                EditorControl.ContextMenuStrip.Items[AutoTagWithNotes.Name].Enabled = true;
            }
            // CreateGraphics forces the window handle to exist before FileOpenDialogBox loads a
            // document, even though the form has not been shown yet.
            EditorControl.CreateControl();
            this.EditorControl.CreateGraphics();
            // The file dialog opens from the constructor, before Load; a successful open sets
            // initialEditorText, which LoadSettings later takes again from the editor text.
            FileOpenDialogBox();
            ws = braroMexCore.Classes.CommonData._WORKBOOK.ActiveSheet as Microsoft.Office.Interop.Excel.Worksheet;

            // Only this constructor wires these handlers; for the other constructors UnLoadEvents
            // removes nothing, which has no effect because removing a delegate that was never
            // added is a no-op.
            LoadEvents();
        }

        private void LoadEvents()
        {
            this.Paint += new PaintEventHandler(FrmHtmlEditor_Paint);
            this.EditorControl.DragDrop += new DragEventHandler(txtControl_DragDrop);
            this.EditorControl.DragEnter += new DragEventHandler(txtControl_DragEnter);
        }

        private void UnLoadEvents()
        {
            // Each new delegate compares equal to the one added in LoadEvents because it has the
            // same target and method, so these removals detach the originals.
            this.Paint -= new PaintEventHandler(FrmHtmlEditor_Paint);
            this.EditorControl.DragEnter -= new DragEventHandler(txtControl_DragEnter);
            this.EditorControl.DragDrop -= new DragEventHandler(txtControl_DragDrop);
        }

        private void FrmHtmlEditor_Paint(object sender, PaintEventArgs e)
        {
            // Recomputes zoom from the editor width on every paint, so in import mode a zoom
            // chosen from the View menu holds only until the next repaint.
            CalculateZoomFactor();
        }

        private void txtControl_DragEnter(object sender, DragEventArgs e)
        {
        } 
        
        private void txtControl_DragDrop(object sender, DragEventArgs e)
        {
        }

        private bool IsTableSelected()
        {
            // Reduces Tables.GetItem() to a bool; a null result means there is no current table at
            // the caret.
            if (EditorControl.Tables.GetItem() == null)
                return false;
            else
            return true;
        }

        /// <summary>
        /// Parametrized Constructor for Final Report
        /// </summary>
        /// <param name="rtf"></param>
        public FrmHtmlEditor(StringBuilder rtf)
        {
            InitializeComponent();
            // Despite the field name, BindFootNote loads RTF with HTMLFormat, so the builder must
            // contain HTML.
            RTF = rtf.ToString();
            // isFinalReport makes LoadSettings show RTF instead of a worksheet footnote, and makes
            // FrmHtmlEditor_FormClosing offer Save File As.
            isFinalReport = true;
        }

        /// <summary>
        /// Parameterless constructor for Final Report
        /// </summary>
        public FrmHtmlEditor()
        {
            InitializeComponent();
            // RTF is left null here; BindFootNote's catch absorbs any failure from loading it,
            // which leaves the editor empty.
            isFinalReport = true;
        }
        #endregion "Constructors"

        #region "Events"
        /// <summary>
        /// Load settings and initialize controls
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WordEditor_Load(object sender, EventArgs e)
        {
            // Load runs after every constructor; LoadSettings binds the content and takes the
            // unchanged-text snapshot.
            LoadSettings();            
        }

        #endregion "Events"

        #region "Methods"

        /// <summary>
        /// Method to execute commands on button click
        /// </summary>
        /// <param name="Command">Command Name</param>
        private void ExecuteCommand(string Command)
        {
            // Tags are matched case-sensitively, and an unknown tag falls through without any
            // action. Each case only forwards to a group handler that switches on the same string
            // again, so a new command needs an entry both here and in its handler.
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
                case "ClearAll":
                    EditDocument(Command);
                    break;
                case "Find":
                    EditDocument(Command);
                    break;
                case "Replace":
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
                // Auto tagging goes through TableFormatting, which swallows any exception that
                // AutoMapProcess throws.
                case "AutoTag":
                    TableFormatting(Command);
                    break;
                case "AutoTagWithNotes":
                    TableFormatting(Command);
                    break;
            }
        }

        /// <summary>
        /// Event for all menu click
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">EventArgs</param>
        private void Menu_Click(object sender, EventArgs e)
        {
            // Every item wired to this handler in InitializeComponent has a Tag; an item without
            // one would throw here, because ToString would be called on null.
            ToolStripMenuItem tMenu1 = sender as ToolStripMenuItem;
            ExecuteCommand(tMenu1.Tag.ToString());
        }

        /// <summary>
        /// Event for For Save File As
        /// </summary>
        private void SaveFileAs()
        {
            // In the filter, index 1 is .doc, 2 is .docx and 3 is .rtf, but the format written is
            // chosen from the extension of the file name, not from the filter index.
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.Filter = "Doc Files|*.doc|Docx File|*.docx|Richtext Files|*.rtf";
            
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {

                string fileName = saveFileDialog1.FileName;
                // Set as soon as the dialog returns OK, before the format switch;
                // FrmHtmlEditor_FormClosing reads it to decide whether to cancel closing.
                fileSavedAs = true;

                // Lower-casing lets "REPORT.DOCX" match ".docx"; a name whose extension is none of
                // the three reaches no Save call.
                switch (Path.GetExtension(saveFileDialog1.FileName).ToLower())
                {
                    // .doc maps to the MSWord stream type, .docx to WordprocessingML and .rtf to
                    // RichTextFormat; FileOpenDialogBox uses the same mapping when loading.
                    case ".doc":

                        EditorControl.Save(fileName, TXTextControl.StreamType.MSWord);
                        break;
                        
                    case ".docx":                                
                        EditorControl.Save(fileName, TXTextControl.StreamType.WordprocessingML);                        
                        break;

                    case ".rtf":
                        EditorControl.Save(fileName, TXTextControl.StreamType.RichTextFormat);
                        break;
                }                
                
                // Shown after any OK from the dialog, with the message text read from resources
                // under the key "199".
                Utility.MsgBox.Show("File Saved", Utility.ManageResourceReader.ReadResources().GetString(199.ToString()), 3);
            }
        }

        /// <summary>
        /// Menu click
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">EventArgs</param>
        private void ContextMenu_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem tMenu1 = sender as ToolStripMenuItem;
            // Same dispatch as Menu_Click; the context items share Tags such as "InsTable" and
            // "FontDlg" with the main menu, so both routes run the same code.
            ExecuteCommand(tMenu1.Tag.ToString());
        }

        /// <summary>
        /// Event for Key stroke operation
        /// </summary>
        /// <param name="sender">sender object KeyEventArgs</param>
        /// <param name="e">Key strokes</param>
        private void EditorControl_KeyUp(object sender, KeyEventArgs e)
        {
            if(((e.KeyCode == Keys.Control) && (e.KeyCode == Keys.O)))
                OpenFile();
            if (((e.KeyCode == Keys.Control) && (e.KeyCode == Keys.S)))
                SaveData();
            if (((e.KeyCode == Keys.Control) && (e.KeyCode == Keys.Z)))
                Undo();
            if (((e.KeyCode == Keys.Control) && (e.KeyCode == Keys.P)))
                Print();
            if (((e.KeyCode == Keys.Control) && (e.KeyCode == Keys.Z)))
                Undo();
            if (((e.KeyCode == Keys.Control) && (e.KeyCode == Keys.Y)))
                Redo();
            if (((e.KeyCode == Keys.Control) && (e.KeyCode == Keys.X)))
                Cut();
            if (((e.KeyCode == Keys.Control) && (e.KeyCode == Keys.C)))
                Copy();
            if (((e.KeyCode == Keys.Control) && (e.KeyCode == Keys.V)))
                Paste();
            if (((e.KeyCode == Keys.Control) && (e.KeyCode == Keys.F)))
                Find();
            if (((e.KeyCode == Keys.Control) && (e.KeyCode == Keys.R)))
                Replace();
            if (((e.KeyCode == Keys.Control) && (e.KeyCode == Keys.A)))
                SelectAll();

            // Delete needs no modifier key; it runs the same Clear call as the Delete menu
            // command.
            if (e.KeyCode == Keys.Delete)
                EditorControl.Clear();

            if (((e.KeyCode == Keys.Control) && (e.KeyCode == Keys.T)))
                TableFormatting("TableProp");
            if (((e.KeyCode == Keys.Control) && (e.KeyCode == Keys.D)))
                DocumentFormatting("FontDlg");
            // Tab is handed to InsertTableRowOnTabPress, which adds a row only when the caret is
            // in the last cell of a table.
            if (e.KeyCode == Keys.Tab)
                InsertTableRowOnTabPress(e);
        }

        /// <summary>
        /// Method to bind footnote
        /// </summary>
        /// <param name="finalReport">if true, it will bind FinalReport else Footnote</param>
        private void BindFootNote(bool finalReport)
        {
            // Any exception from the lookup or the load is swallowed, so the form still opens with
            // whatever the editor already held.
            try
            {
                if (!finalReport)
                {
                    // Footnote mode reads the sheet from Globals.ThisWorkbook, while the ws field
                    // was taken from CommonData._WORKBOOK in the constructor.
                    Microsoft.Office.Interop.Excel.Worksheet workSheet = Globals.ThisWorkbook.ActiveSheet as Microsoft.Office.Interop.Excel.Worksheet;

                    // GetFootNote looks up the stored note for ROW and COL; FootNoteFlag is passed
                    // to the FootNotesBL constructor.
                    note = new braroMexCore.Classes.FootNotesBL(FootNoteFlag).GetFootNote(ROW, COL, ref workSheet);

                    // A missing note, or one with null or empty HtmlText, leaves the editor empty;
                    // only a non-empty note is loaded, and only then is toAdd cleared.
                    if (note != null && note.HtmlText != null && note.HtmlText != "")
                    {
                        toAdd = false;

                        EditorControl.Load(note.HtmlText, TXTextControl.StringStreamType.HTMLFormat);
                    }
                }
                else
                {
                    // Final report mode skips the worksheet entirely and shows the text given to
                    // the constructor.
                    EditorControl.Load(RTF, TXTextControl.StringStreamType.HTMLFormat);
                }                
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Event to save data
        /// </summary>
        private void SaveData()
        {
            // notes receives the editor's HTML export; the local TextNotes below shadows the field
            // of the same name.
            string notes = "";
            try
            {                
                int noOfNames = braroMexCore.Classes.CommonData._WORKBOOK.Names.Count;
                braroMexCore.Classes.FootNotes noteBO = new braroMexCore.Classes.FootNotes();

                // Rejects text longer than 1,000,000 characters after trimming, before any sheet
                // is unprotected; the form stays open so the user can shorten the text.
                if (this.EditorControl.Text.Trim().Length > 1000000)
                {
                    Utility.MsgBox.Show("Information", Utility.ManageResourceReader.ReadResources().GetString("TextLength"), 3);
                    return;
                }

                // Exports the whole document as an HTML string; the replacements below strip the
                // document wrapper so that only the body markup is stored in HtmlText.
                EditorControl.Save(out notes, TXTextControl.StringStreamType.HTMLFormat);
                StringBuilder TextNotes = new StringBuilder(notes);
                
                // Each Replace matches only its exact text, so a generator meta line or body tag
                // that differs in any character stays in the stored HTML.
                TextNotes.Replace("<?xml version=\"1.0\" ?>", string.Empty);
                TextNotes.Replace("<html xmlns=\"http://www.w3.org/1999/xhtml\">", string.Empty);
                TextNotes.Replace("<head>", string.Empty);
                TextNotes.Replace("<meta content=\"TX17_HTM 17.0.401.500\" name=\"GENERATOR\" />", string.Empty);
                TextNotes.Replace("<title>", string.Empty);
                TextNotes.Replace("</title>", string.Empty);
                TextNotes.Replace("</head>", string.Empty);
                // This body tag matches only Arial 12pt left-aligned defaults; a document with
                // other defaults produces a body tag that is kept.
                TextNotes.Replace("<body style=\"font-family:'Arial';font-size:12pt;text-align:left;\">",
                                           string.Empty);
                TextNotes.Replace("</body>", string.Empty);
                TextNotes.Replace("</html>", string.Empty);                

                noteBO.HtmlText = TextNotes.ToString();

                braroMexCore.Classes.Startup StartupObj = new braroMexCore.Classes.Startup();
                // Workbook protection and the sheet locks are lifted before any name is added or
                // any cell is written, and both are restored after the change check.
                StartupObj.UnProtect();
                braroMexCore.Classes.Startup.UnlockAllSheets(ws.Name);
                
                // Unchanged text skips all worksheet writes; protection is still cycled and the
                // form still closes.
                if (initialEditorText != EditorControl.Text)
                {                   
                    // Check for existing range name and update 
                    string rangeName = "";                   

                    // Searches the sheet's names for one whose range starts at the target cell,
                    // meaning the row equals ROW and the column, converted by
                    // ExtensionMethods.Chr, equals COL.
                    foreach (Microsoft.Office.Interop.Excel.Name eachName in ws.Names)                    
                    {
                        if (eachName != null)
                        {
                            try
                            {
                                // RefersToRange throws for a name that does not refer to a range;
                                // the inner catch skips such names and the loop goes on.
                                Microsoft.Office.Interop.Excel.Range rng = (Microsoft.Office.Interop.Excel.Range)eachName.RefersToRange;

                                if (rng.Row == ROW && braroMexCore.Classes.ExtensionMethods.Chr(rng.Column) == COL)
                                {
                                    // Sheet-level names have the form "Sheet!name", and only the
                                    // part after "!" is kept; a name without "!" throws here and
                                    // is skipped by the catch.
                                    rangeName = eachName.Name.Split('!')[1];                                    
                                    break;
                                }                                                              
                            }
                            catch { }
                        }
                    }

                    if (rangeName != "")
                    {
                        noteBO.RangeName = rangeName;
                        noteBO.SheetID = ws.Name;                       
                    }
                    else
                    {
                        // New name: "fn_" + COL + ROW + "_" + current name count + "_" + today's
                        // date as ddMMyyyy; for example, COL "C", ROW 12 and 3 existing names give
                        // "fn_C12_3_" followed by the eight date digits.
                        noteBO.RangeName = "fn_" + COL + ROW + "_" + ws.Names.Count + "_" + DateTime.Now.ToString("ddMMyyyy");

                        Microsoft.Office.Interop.Excel.Range FootNoteRangeName = ws.get_Range(COL + ROW, Type.Missing);

                        // Adds a name pointing to the single target cell; the Type.Missing
                        // arguments leave the other optional parameters of Names.Add unset.
                        ws.Names.Add(noteBO.RangeName, FootNoteRangeName, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                        noteBO.SheetID = ws.Name;
                    }

                    // Persists HtmlText, RangeName and SheetID; the cell is marked only if this
                    // call reports success.
                    bool ret = (new braroMexCore.Classes.FootNotesBL(FootNoteFlag)).SetFootNote(noteBO);

                    if (ret)
                    {
                        // Footnote mode adds a footnote comment to the cell; otherwise the cell
                        // receives TextData.RichTextKey as its value and is locked, which takes
                        // effect once protection is back.
                        if (FootNoteFlag)
                        {
                            Microsoft.Office.Interop.Excel.Range rng = ws.get_Range(COL + ROW, Type.Missing);
                            braroMexCore.Classes.CommentData.AddFootnoteComment(ref rng);
                        }
                        else
                        {
                            ws.get_Range(COL + ROW, Type.Missing).Value2 = braroMexCore.Classes.TextData.RichTextKey;
                            ws.get_Range(COL + ROW, Type.Missing).Locked = true;
                        }
                    }
                }

                // Sheets are locked again before workbook protection is restored, the reverse of
                // the unlock order above.
                braroMexCore.Classes.Startup.LockAllSheets(ws.Name);
                StartupObj.Protect();

                // formDisposing is set before Close so that FrmHtmlEditor_FormClosing treats the
                // close as a completed save and skips its prompt; the check also stops a second
                // save from calling Close again.
                if (!formDisposing)
                {
                    formDisposing = true;
                    Close();
                }
            }
            catch (Exception ex)
            {
                // Any failure is shown in a plain message box and the form stays open.
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Event for Drag Drop operation in editor control
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">DragEventArgs</param>
        private void EditorControl_DragDrop(object sender, DragEventArgs e)
        {
            // Rebuilds tableGlobal at the drop point: its row and column counts are recorded, the
            // table is removed, the caret is moved to the drop location and a new table of the
            // same size is added there.
            int rows = tableGlobal.Rows.Count;
            int cols = tableGlobal.Columns.Count;

            //remove the table from it's current position
            EditorControl.Tables.Remove(tableGlobal.ID);

            //retrieve the InputPosition where the table was dropped
            System.Drawing.Graphics g = this.EditorControl.CreateGraphics();
            // Twips per pixel, computed as 1440 twips per inch divided by the screen DPI; 96 DPI
            // gives 15, and because the int cast truncates, 120 DPI gives 12 and 144 DPI gives 10.
            int conversionfactor = (int)(1440.0f / g.DpiX);

            // Event coordinates are scaled to twips and offset by the scroll position; for
            // example, e.X 100 at 96 DPI with ScrollLocation.X 0 gives 1500.
            System.Drawing.Point locationPoint = new System.Drawing.Point(e.X * conversionfactor + EditorControl.ScrollLocation.X, e.Y * conversionfactor + EditorControl.ScrollLocation.Y);
            EditorControl.InputPosition = new TXTextControl.InputPosition(locationPoint);

            //Add the table to the inputposition
            EditorControl.Tables.Add(rows, cols);
        }

        /// <summary>
        /// Method to open file
        /// </summary>
        private void OpenFile()
        {
            // Same path as the import constructor's initial open.
            FileOpenDialogBox();
        }

        /// <summary>
        /// Method to open file
        /// </summary>
        public void FileOpenDialogBox()
        {
            // Load errors are swallowed, which leaves the previous document and snapshot in place.
            try
            {
                // A null or empty result means no file was chosen, and the current document is
                // kept.
                string fileToOpen = braroMex.IXVIVEL.Utility.CommonUtil.OpenFileDialogSelectFile();
                if(!string.IsNullOrEmpty(fileToOpen))
                {
                    // Only .rtf, .doc and .docx (in any case) are loaded; each branch resets
                    // initialEditorText so the newly opened file counts as unchanged for SaveData
                    // and the closing prompt.
                    switch (Path.GetExtension(fileToOpen).ToLower())
                    {
                        case ".rtf":
                            EditorControl.Load(fileToOpen, TXTextControl.StreamType.RichTextFormat);
                            initialEditorText = EditorControl.Text;
                            break;

                        case ".doc":
                            EditorControl.Load(fileToOpen, TXTextControl.StreamType.MSWord);
                            initialEditorText = EditorControl.Text;
                            break;

                        case ".docx":
                            EditorControl.Load(fileToOpen, TXTextControl.StreamType.WordprocessingML);
                            initialEditorText = EditorControl.Text;
                            break;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Method to call page setup
        /// </summary>
        private void PageSetup()
        {
            PageSetupDialog pageSetupDialog1 = new PageSetupDialog();
            pageSetupDialog1.Document = new PrintDocument();
            // The editor's page unit is switched to centimetres before its page size is read, and
            // the setting remains after the dialog closes, whether the user confirms or cancels.
            EditorControl.PageUnit = TXTextControl.MeasuringUnit.Centimeter;
            pageSetupDialog1.EnableMetric = true;

            // The editor page size is copied into a custom PaperSize named "ss"; Convert.ToInt32
            // rounds the values to whole numbers.
            pageSetupDialog1.PageSettings.PaperSize = new PaperSize("ss", Convert.ToInt32(EditorControl.Selection.SectionFormat.PageSize.Width), Convert.ToInt32(EditorControl.Selection.SectionFormat.PageSize.Height));
            Margins printMargins = pageSetupDialog1.PageSettings.Margins;
            TXTextControl.PageMargins editorMargins = EditorControl.Selection.SectionFormat.PageMargins;

            // The (int) casts truncate the editor margins toward zero, unlike the rounding used
            // for the page size.
            printMargins.Top = (int)editorMargins.Top;
            printMargins.Right = (int)editorMargins.Right;
            printMargins.Bottom = (int)editorMargins.Bottom;
            printMargins.Left = (int)editorMargins.Left;

            pageSetupDialog1.PageSettings.Landscape = EditorControl.Selection.SectionFormat.Landscape;

            // Cancel leaves the editor untouched apart from the unit change above.
            if (pageSetupDialog1.ShowDialog() == DialogResult.OK)
            {
                // apply print margins
                printMargins = pageSetupDialog1.PageSettings.Margins;
                editorMargins.Top = printMargins.Top;
                editorMargins.Right = printMargins.Right;
                editorMargins.Bottom = printMargins.Bottom;
                editorMargins.Left = printMargins.Left;

                // apply landscape layout
                EditorControl.Selection.SectionFormat.Landscape = false;
                EditorControl.Selection.SectionFormat.PageSize.Height = pageSetupDialog1.PageSettings.PaperSize.Height;
                EditorControl.Selection.SectionFormat.PageSize.Width = pageSetupDialog1.PageSettings.PaperSize.Width;
                // Height and width are written while Landscape is false, and the dialog's
                // orientation is applied last.
                EditorControl.Selection.SectionFormat.Landscape = pageSetupDialog1.PageSettings.Landscape;
            }
        }

        /// <summary>
        /// Method to call print preview
        /// </summary>
        private void Print()
        {
            MessageBox.Show("To be implemented");
        }

        /// <summary>
        /// Method to preview report
        /// </summary>
        private void PreviewReport()
        {
            EditorControl.PrintPreview("");
        }

        /// <summary>
        /// Method to exit
        /// </summary>
        private void Exit()
        {
            // Close still passes through FrmHtmlEditor_FormClosing, so unsaved changes trigger the
            // save prompt.
            Close();
        }

        /// <summary>
        /// Method to un do
        /// </summary>
        private void Undo()
        {
            EditorControl.Undo();
        }

        /// <summary>
        /// Method to redo
        /// </summary>
        private void Redo()
        {
            EditorControl.Redo();
        }

        /// <summary>
        /// Method to call Cut on selection
        /// </summary>
        private void Cut()
        {
            EditorControl.Cut();
        }

        /// <summary>
        /// Method to call Copy on selection
        /// </summary>
        private void Copy()
        {
            EditorControl.Copy();
        }

        /// <summary>
        /// Method to call paste 
        /// </summary>
        private void Paste()
        {
            EditorControl.Paste();
        }

        /// <summary>
        /// Method to call delete on selection
        /// </summary>
        private void Delete()
        {
            EditorControl.Clear();
        }

        /// <summary>
        /// Method to call select all
        /// </summary>
        private void SelectAll()
        {
            EditorControl.SelectAll();
        }

        /// <summary>
        /// Method to clear all
        /// </summary>
        private void ClearAll()
        {
            // ResetContents empties the document, and Tables.Remove() then acts on the current
            // table, if there is one.
            EditorControl.ResetContents();
            EditorControl.Tables.Remove();
        }

        /// <summary>
        /// Method to call find dialog
        /// </summary>
        private void Find()
        {
            EditorControl.Find();
        }

        /// <summary>
        /// Method to call replace dialog
        /// </summary>
        private void Replace()
        {
            EditorControl.Replace();
        }

        /// <summary>
        /// Method to Show / Hide Bars
        /// </summary>
        /// <param name="BarInfo"></param>
        private void ShowHideBars(string BarInfo)
        {
            // Each case flips a bar's Visible state and its menu item's Checked state together, so
            // the check mark mirrors visibility; LoadSettings starts all four items checked.
            switch (BarInfo)
            {
                case "FormatBr":
                    if (StripMenuFormat.Checked)
                    {
                        FormatBar.Visible = false;
                        StripMenuFormat.Checked = false;
                    }
                    else
                    {
                        FormatBar.Visible = true;
                        StripMenuFormat.Checked = true;
                    }
                    break;

                case "StatusBr":
                    if (StripMenuStatus.Checked)
                    {
                        EditorStatusBar.Visible = false;
                        StripMenuStatus.Checked = false;
                    }
                    else
                    {
                        EditorStatusBar.Visible = true;
                        StripMenuStatus.Checked = true;
                    }
                    break;

                case "HrRular":
                    if (StripMenuHorRular.Checked)
                    {
                        RulerBarLeft.Visible = false;
                        StripMenuHorRular.Checked = false;
                    }
                    else
                    {
                        RulerBarLeft.Visible = true;
                        StripMenuHorRular.Checked = true;
                    }
                    break;

                case "VrRular":
                    if (StripMenuVerRular.Checked)
                    {
                        RulerBarTop.Visible = false;
                        StripMenuVerRular.Checked = false;
                    }
                    else
                    {
                        RulerBarTop.Visible = true;
                        StripMenuVerRular.Checked = true;
                    }
                    break;
            }
        }

        /// <summary>
        /// Method to manage Zoom Factor
        /// </summary>
        /// <param name="Zoom"></param>
        private void SetZoomFactor(string Zoom)
        {
            // Zoom strings map to percentages; CalculateZoomFactor overwrites the value on the
            // next resize.
            switch (Zoom)
            {
                case "25%":
                    EditorControl.ZoomFactor = 25;
                    break;

                case "50%":
                    EditorControl.ZoomFactor = 50;
                    break;

                case "75%":
                    EditorControl.ZoomFactor = 75;
                    break;

                case "100%":
                    EditorControl.ZoomFactor = 100;
                    break;
            }
        }

        /// <summary>
        /// Method to handle Document Formatting
        /// </summary>
        /// <param name="FormatCommand"></param>
        private void DocumentFormatting(string FormatCommand)
        {
            // A new ColorDialog is created for each colour command, and a cancelled dialog changes
            // nothing.
            ColorDialog colorDialog1 = null;
            switch (FormatCommand)
            {
                case "FontDlg":
                    EditorControl.FontDialog();
                    break;

                case "Para":
                    EditorControl.ParagraphFormatDialog();
                    break;

                case "BulNum":
                    EditorControl.ListFormatDialog();
                    break;

                case "TextColor":
                    colorDialog1 = new ColorDialog();
                    if (colorDialog1.ShowDialog() == DialogResult.OK)
                        this.EditorControl.Selection.ForeColor = colorDialog1.Color;
                    break;

                case "TextBgColor":
                    colorDialog1 = new ColorDialog();
                    if (colorDialog1.ShowDialog() == DialogResult.OK)
                        this.EditorControl.Selection.TextBackColor = colorDialog1.Color;
                    break;

                // Sets the control's BackColor rather than a property of the selection.
                case "DocumentBg":
                    colorDialog1 = new ColorDialog();
                    if (colorDialog1.ShowDialog() == DialogResult.OK)
                        this.EditorControl.BackColor = colorDialog1.Color;
                    break;

                case "IncIndent":
                    EditorControl.Selection.IncreaseIndent();
                    break;

                case "DecIndent":
                    EditorControl.Selection.DecreaseIndent();
                    break;
            }
        }

        /// <summary>
        /// Method to handle Table Formatting
        /// </summary>
        /// <param name="TableCommand"></param>
        private void TableFormatting(string TableCommand)
        {
            // Most cases act on the table at the input position and do nothing when there is none;
            // the others rely on try/catch instead, so any error there passes without a message.
            TXTextControl.Table Table = null;
            switch (TableCommand)
            {                
                case "InsTable":
                    // The insert dialog is shown modally, with the editor passed in.
                    FrmInsertTable frmTable = new FrmInsertTable(EditorControl);
                    frmTable.ShowDialog();                    
                    break;

                case "ColumnLeft":
                    Table = EditorControl.Tables.GetItem();
                    if (Table != null)
                        Table.Columns.Add(TXTextControl.TableAddPosition.Before);
                    break;

                case "ColRight":
                    Table = EditorControl.Tables.GetItem();
                    if (Table != null)
                        Table.Columns.Add(TXTextControl.TableAddPosition.After);
                    break;

                case "RowAbove":
                    Table = EditorControl.Tables.GetItem();
                    // Adds a single row, placed before the row at the caret; RowBelow uses After
                    // instead.
                    if (Table != null)
                        Table.Rows.Add(TXTextControl.TableAddPosition.Before, 1);
                    break;

                case "RowBelow":
                    Table = EditorControl.Tables.GetItem();
                    if (Table != null)
                        Table.Rows.Add(TXTextControl.TableAddPosition.After, 1);
                    break;

                case "DelTable":
                    try
                    {
                        // Tables.Remove() without an ID targets the current table; any exception
                        // it throws is swallowed.
                        EditorControl.Tables.Remove();
                    }
                    catch
                    {
                    }
                    break;

                case "DeleteCol":
                    Table = EditorControl.Tables.GetItem();
                    if (Table != null)
                        Table.Columns.Remove();
                    break;

                case "DelRow":
                    Table = EditorControl.Tables.GetItem();
                    if (Table != null)
                        Table.Rows.Remove();

                    break;

                case "MergeCells":
                    try
                    {
                        // GetItem() may return null; the call sits inside try/catch, so without a
                        // table nothing happens.
                        EditorControl.Tables.GetItem().MergeCells();
                    }
                    catch
                    {
                    }
                    break;

                case "SplitCells":
                    try
                    {
                        EditorControl.Tables.GetItem().SplitCells();
                    }
                    catch
                    {
                    }
                    break;

                case "TableProp":
                    try
                    {
                        EditorControl.TableFormatDialog();
                    }
                    catch
                    {
                    }
                    break;
                case "AutoTag":
                    try
                    {
                        AutoMapProcess("AutoTag");
                    }
                    catch
                    {
                    }
                    break;
                case "AutoTagWithNotes":
                    try
                    {
                        AutoMapProcess("AutoTagWithNotes");
                    }
                    catch
                    {
                    }
                    break;
            }
        }

        /// <summary>
        /// Auto map process
        /// </summary>
        private void AutoMapProcess(string tagValue)
        {
            // Requires a table at the caret, an open workbook with an active sheet, and sheet
            // details that carry an ExtendedLink; each unmet condition ends the process, and only
            // the first and last show a message.
            if(IsTableSelected())
            {
                if (braroMexCore.Classes.CommonData._WORKBOOK != null && braroMexCore.Classes.CommonData._WORKBOOK.ActiveSheet != null)
                {
                    ws = braroMexCore.Classes.CommonData._WORKBOOK.ActiveSheet as Microsoft.Office.Interop.Excel.Worksheet;
                    braroMexCore.Classes.SheetEditorBL xmlEditor = new braroMexCore.Classes.SheetEditorBL();
                    // Sheet details for the active sheet are read with both flags set to true;
                    // their ExtendedLink decides whether the sheet can be auto tagged.
                    braroMexCore.Classes.SheetDetails sheetDetails = xmlEditor.GetSheetDetails(ws.Name, true, true);

                    if (sheetDetails != null && !string.IsNullOrEmpty(sheetDetails.ExtendedLink))
                    {
                        //Prepare input dataset
                        Utility.ActionAutoTag autoTag = new Utility.ActionAutoTag();
                        DataSet inputDs = new DataSet();

                        // Builds the input dataset from the sheet layout, with "#PRIM#" as the
                        // placeholder id, and stores it in the static DataStructure.InputDataSet,
                        // replacing any import-mode input.
                        IXVIVEL.Classes.DataStructure.InputDataSet = autoTag.CreateSheetLayoutDataset(inputDs,
                                                                                                   xmlEditor,
                                                                                                   sheetDetails,
                                                                                                   ws,"#PRIM#");
                        //Prepare extended link
                        IXVIVEL.Classes.DataStructure.ExtendedLinkID = sheetDetails.ExtendedLink;



                        //Prepare auto map result table
                        IXVIVEL.Classes.DataStructure.AutoMapResultTable = new DataTable();

                        List<TXTextControl.TableCell> selectedCells;


                        if (tagValue.Equals("AutoTag"))
                        {

                            // Collects the selected cells and rebuilds AutoMapResultTable without
                            // a NotesNumber column; the with-notes branch below passes true and
                            // gets that column.
                            selectedCells = CreateSelectedTable(EditorControl.Tables.GetItem(), false);
                            if (selectedCells != null && selectedCells.Count > 0)
                            {
                                //Autotag
                                autoTag.AutoTag(selectedCells, false);
                                autoTag = null;

                                // CreateSelectedTable has already added one blank row per table
                                // row, so this check passes whenever the table has rows and
                                // AutoTag does not remove them.
                                if (IXVIVEL.Classes.DataStructure.AutoMapResultTable.Rows.Count > 0)
                                {
                                    // AutoMap is invoked directly, so a subscriber must be
                                    // attached; otherwise the call throws and TableFormatting's
                                    // catch swallows the exception.
                                    AutoMap(false, IXVIVEL.Classes.DataStructure.AutoMapResultTable);
                                }

                            }
                            else
                                MessageBox.Show("No table selected for auto map", "Select Table");
                        }
                        else if (tagValue.Equals("AutoTagWithNotes"))
                        {
                            autoTag = new Utility.ActionAutoTag();
                            selectedCells = CreateSelectedTable(EditorControl.Tables.GetItem(), true);
                            if (selectedCells != null && selectedCells.Count > 0)
                            {
                                //Autotag
                                autoTag.AutoTag(selectedCells, true);
                                autoTag = null;

                                if (IXVIVEL.Classes.DataStructure.AutoMapResultTable.Rows.Count > 0)
                                {
                                    AutoMap(true, IXVIVEL.Classes.DataStructure.AutoMapResultTable);
                                }
                            }
                            else
                                MessageBox.Show("No table selected for auto map", "Select Table");

                        }
                    }
                    else if( null == sheetDetails || string.IsNullOrEmpty(sheetDetails.ExtendedLink))
                    {
                        // Reached when the sheet has no details or no ExtendedLink; auto tagging
                        // needs a financial statement template sheet.
                        MessageBox.Show("Please select financial statement template sheet", "Improper sheet for auto tagging", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    // Clears the references, including ws, whichever branch ran.
                    xmlEditor = null;
                    sheetDetails = null;
                    ws = null;
                }
            }
            else
            {
                MessageBox.Show("No table selected for auto map", "Select Table");
            }
        }

        /// <summary>
        /// Walks the selected cells in the same way as CreateSelectedTable and turns BlanchedAlmond
        /// backgrounds back to white; cells in any other colour keep their colour.
        /// </summary>
        internal void UnHighlightCells(TXTextControl.Table table)
        {
            if (table != null)
            {
                List<TXTextControl.TableCell> selectedCells = new List<TXTextControl.TableCell>();
                bool selectionStarted = false;
                string[] selectedDataCellWise = null;
                int i = 0;
                foreach (TXTextControl.TableCell cell in table.Cells)
                {
                    if (cell.Start == EditorControl.Selection.Start + 1 && selectionStarted == false)
                    {
                        selectionStarted = true;
                        selectedDataCellWise = EditorControl.Selection.Text.Split(new string[] { "\r\n" }, StringSplitOptions.None);
                        selectedCells.Add(cell);
                        i++;
                        if (cell.CellFormat.BackColor == System.Drawing.Color.BlanchedAlmond)
                            cell.CellFormat.BackColor = System.Drawing.Color.White;
                    }
                    else if (selectionStarted == true &&
                            selectedDataCellWise != null &&
                            selectedDataCellWise.Count() - 1 > i &&
                            cell.Text.Equals(selectedDataCellWise[i]))
                    {
                        selectedCells.Add(cell);
                        i++;
                        if (cell.CellFormat.BackColor == System.Drawing.Color.BlanchedAlmond)
                            cell.CellFormat.BackColor = System.Drawing.Color.White;
                    }
                }
            }
        }

        /// <summary>
        /// Create table
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        private List<TXTextControl.TableCell> CreateSelectedTable(TXTextControl.Table table,
                                                                  bool isNotesColExist)
        {
            List<TXTextControl.TableCell> selectedCells = new List<TXTextControl.TableCell>();
            bool selectionStarted = false;
            string[] selectedDataCellWise = null;
            int i = 0;
            // Cells are visited in table order; the first cell whose Start equals Selection.Start
            // + 1 opens the run, and the selection text, split at each CRLF, supplies the expected
            // text of each following cell.
            foreach (TXTextControl.TableCell cell in table.Cells)
            {
                if (cell.Start == EditorControl.Selection.Start + 1 && selectionStarted == false)
                {
                    selectionStarted = true;
                    selectedDataCellWise = EditorControl.Selection.Text.Split(new string[]{"\r\n"}, StringSplitOptions.None);
                    selectedCells.Add(cell);
                    i++;
                }
                else if (selectionStarted == true && 
                        selectedDataCellWise != null &&
                        selectedDataCellWise.Count() - 1 > i && 
                        cell.Text.Equals(selectedDataCellWise[i]))
                {
                    // A later cell joins only if its text equals the next piece and more than one
                    // piece remains. For example, "Revenue\r\n100\r\n" splits into "Revenue",
                    // "100" and "", so the first cell and a following "100" cell are collected; i
                    // reaches 2, and 3 - 1 > 2 then fails. A non-matching cell does not end the
                    // run.
                    selectedCells.Add(cell);
                    i++;
                }
            }

            //Construct result datatable
            IXVIVEL.Classes.DataStructure.AutoMapResultTable = new DataTable("AutoMap Result");
            IXVIVEL.Classes.DataStructure.AutoMapResultTable.Columns.Add("LineItems");
            IXVIVEL.Classes.DataStructure.AutoMapResultTable.Columns.Add("Tags");

            if (isNotesColExist)
                IXVIVEL.Classes.DataStructure.AutoMapResultTable.Columns.Add("NotesNumber");

            // Column names keep the table column index, so a 4-column table gives FigureValue1 to
            // FigureValue3 without notes, and FigureValue2 and FigureValue3 with notes.
            for (i = 0; i < table.Columns.Count; i++)
            {
                if (isNotesColExist && i <= 1)
                    continue;//For 2010 and 2011 start from 3rd column
                else if (!isNotesColExist && i <= 0)
                    continue;
                IXVIVEL.Classes.DataStructure.AutoMapResultTable.Columns.Add("FigureValue" + i);
            }

            DataRow rw;
            // Adds one blank row for every row of the whole table, not only for the selected
            // cells; no values are set here.
            for (i = 0; i < table.Rows.Count; i++)
            {
                rw = IXVIVEL.Classes.DataStructure.AutoMapResultTable.NewRow();
                IXVIVEL.Classes.DataStructure.AutoMapResultTable.Rows.Add(rw);
            }

            // Only the cells found in the selection are returned; an empty list makes
            // AutoMapProcess show its "No table selected" message.
            return selectedCells;
        }

        /// <summary>
        /// Method to process Edit Document request
        /// </summary>
        /// <param name="Command"></param>
        private void EditDocument(string Command)
        {
            // Repeats the single-purpose methods above (Undo, Cut, ClearAll and the rest) for the
            // Tag dispatch, so a change to one copy does not reach the other.
            switch (Command)
            {
                case "Undo":
                    EditorControl.Undo();
                    break;

                case "Redo":
                    EditorControl.Redo();
                    break;

                case "Cut":
                    EditorControl.Cut();
                    break;

                case "Copy":
                    EditorControl.Copy();
                    break;

                case "Paste":
                    EditorControl.Paste();
                    break;

                case "Delete":
                    EditorControl.Clear();
                    break;

                case "SelectAll":
                    EditorControl.SelectAll();
                    break;

                case "ClearAll":
                    EditorControl.ResetContents();
                    EditorControl.Tables.Remove();
                    break;

                case "Find":
                    EditorControl.Find();
                    break;

                case "Replace":
                    EditorControl.Replace();
                    break;
            }
        }

        /// <summary>
        /// Method to process file editor request
        /// </summary>
        /// <param name="Command"></param>
        private void FileDocuments(string Command)
        {
            // SaveText saves into the worksheet and closes the form, while SaveFileAs writes a
            // file and leaves the form open.
            switch (Command)
            {
                case "OpenFile":
                    OpenFile();
                    break;

                case "SaveText":
                    SaveData();
                    break;

                case "SaveFileAs":
                    SaveFileAs();
                    break;

                case "PageSetup":
                    PageSetup();
                    break;

                case "PrintPrev":
                    PreviewReport();
                    break;

                case "Print":
                    Print();
                    break;

                case "Exit":
                    Exit();
                    break;
            }
        }

        /// <summary>
        /// Method to insert table row on Tab press
        /// </summary>
        /// <param name="e">KeyEventArgs</param>
        private void InsertTableRowOnTabPress(KeyEventArgs e)
        {
            TXTextControl.Table table = EditorControl.Tables.GetItem();
            if (table == null)
                return;

            int rows = table.Rows.Count;
            int cols = table.Columns.Count;

            // The current cell's Column and Row are compared with the counts, so they are 1-based;
            // in a 3-row, 4-column table only the cell at row 3, column 4 qualifies, and the row
            // is added after it with the key marked as handled.
            if ((table.Columns.GetItem().Column == cols) && (table.Rows.GetItem().Row == rows))
            {
                e.Handled = true;
                table.Rows.Add(TXTextControl.TableAddPosition.After, 1);
            }
        }

        /// <summary>
        /// Method to load initial settings
        /// </summary>
        private void LoadSettings()
        {
            // Setting up Format for selection
            StripMenuFormat.Checked = true;
            // All four View items start checked, matching the bars, which are visible at start.
            StripMenuStatus.Checked = true;
            StripMenuHorRular.Checked = true;
            StripMenuVerRular.Checked = true;

            // Footnote or final report content is bound first so that the snapshot below includes
            // it.
            BindFootNote(isFinalReport);

            // Snapshot used by SaveData and FrmHtmlEditor_FormClosing to tell whether the text
            // changed; only plain text is compared, so edits that change formatting alone look
            // unchanged.
            initialEditorText = EditorControl.Text;
        }

        #region DragDrop actions

        /// <summary>
        /// Return datatable for drag drop table
        /// </summary>
        /// <param name="primaryItem">Primary item</param>
        /// <param name="isNotes">Check whether note included</param>
        /// <returns>Newley created DataTable</returns>
        private DataTable GetDatatableForDragDrop(string primaryItem, bool isNotes)
        {
            DataTable dataTable = new DataTable();
            int dataTableColumns = 0;
            // Requires both CR and LF in the dragDropText field; otherwise an empty table without
            // columns is returned.
            if (dragDropText.IndexOf("\n") >= 0 && dragDropText.IndexOf("\r") >= 0)
            {
                // Empty pieces are dropped, so consecutive CRLFs do not create blank values.
                string[] rowData = dragDropText.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                dataTableColumns = rowData.Length;
                int dataOrderForTable = 0;
                dataTable.Columns.Add("LineItems");
                dataTable.Columns.Add("Tags");
                dataOrderForTable = 2;
                // One column more than there are pieces; after the header columns, FigureValue1
                // onward take the pieces that follow the line item (and the note, when present).
                dataTableColumns++;
                
                if (isNotes)
                {
                    dataOrderForTable++;
                    dataTable.Columns.Add("NotesNumber");
                }

                for (int i = 1; i <= dataTableColumns - dataOrderForTable; i++)
                {
                    dataTable.Columns.Add("FigureValue" + i);
                }

                DataRow dataRow = dataTable.NewRow();
                dataRow["LineItems"] = rowData[0];
                dataRow["Tags"] = primaryItem;
                if (isNotes)
                {
                    dataRow["NotesNumber"] = rowData[1];
                }

                // Figure column i takes piece i - 1. For example, "Sales\r\n5\r\n10\r\n" without
                // notes gives four columns, with 5 in FigureValue1 and 10 in FigureValue2; with
                // notes, "Sales\r\n3\r\n5\r\n10" puts 3 in NotesNumber and 5 and 10 in
                // FigureValue1 and FigureValue2.
                for (int i = dataOrderForTable; i < dataTable.Columns.Count; i++)
                {
                    dataRow[i] = rowData[i-1];
                }

                dataTable.Rows.Add(dataRow);
            }
            return dataTable;
        }

        /// <summary>
        /// Return datatable for drop table
        /// </summary>
        /// <param name="Target">Excel cell for tagging</param>
        /// <param name="sheetBL">Sheet Editor BL object</param>
        /// <param name="sheetDt">SheetDetails object</param>
        /// <param name="autoTagObject">ActionAutoTag object</param>
        /// <param name="dragDropText">Drag drop text</param>
        /// <param name="isNotes">Indicator to show whether NotesNumber column present</param>
        /// <returns>Newley created DataTable</returns>
        private DataTable GetDropDatatable(Range Target, 
                                           braroMexCore.Classes.SheetEditorBL sheetBL,
                                           braroMexCore.Classes.SheetDetails sheetDt, 
                                           Utility.ActionAutoTag autoTagObject, 
                                           string dragDropText,  
                                           bool isNotes)
        {
            DataTable dataTable = null;
            
            string excelPrimary = string.Empty;
            List<string> primaryItems = new List<string>();
            // Without an auto tag object nothing is looked up, and null is returned.
            if (autoTagObject != null)
            {
                braroMexCore.Classes.Placeholder placeholder = null;
                foreach (braroMexCore.Classes.LayoutDetails layoutDetails in sheetDt.Layouts)
                {
                    placeholder = null;
                    // A layout applies when the target cell lies within its rows and within its
                    // columns (StartCol and EndCol passed through ExtensionMethods.Asc), with all
                    // bounds inclusive.
                    if (Target.Column >= braroMexCore.Classes.ExtensionMethods.Asc(layoutDetails.StartCol) && Target.Column <= braroMexCore.Classes.ExtensionMethods.Asc(layoutDetails.EndCol) && Target.Row >= layoutDetails.StartRow && Target.Row <= layoutDetails.EndRow)
                    {
                        foreach (braroMexCore.Classes.Placeholder value in layoutDetails.Placeholders)
                        {
                            // Takes the first placeholder whose id is "#PRIM#".
                            if (value.PlaceholderId == "#PRIM#")
                                placeholder = value;
                            if (placeholder != null)
                                break;
                        }

                        // For a one-column #PRIM# placeholder, primary items are read down column
                        // A from the target row; otherwise they are read across the row three
                        // above the layout's StartRow, starting at the target column.
                        if (placeholder.StartCol == placeholder.EndCol)
                        {
                            for (int i = 0; i < dragDropTableRowCount; i++)
                            {
                                // Reads dragDropTableRowCount cells; target row 10 with 3 rows
                                // reads A10, A11 and A12. Empty cells are skipped, and a value is
                                // kept once after SplitHashAndRemoveAtTheRate has rewritten it.
                                excelPrimary = Convert.ToString(ws.get_Range("A" + (Target.Row + i), Type.Missing).Value2);
                                if (!string.IsNullOrEmpty(excelPrimary))
                                {
                                    autoTagObject.SplitHashAndRemoveAtTheRate(ref excelPrimary);
                                    if (!primaryItems.Contains(excelPrimary))
                                        primaryItems.Add(excelPrimary);
                                }
                            }
                            // The first matching layout that yields any primary item decides the
                            // result; otherwise the search moves on to the next layout.
                            if (primaryItems.Count > 0)
                            {
                                dataTable = GetDatatableForDragDrop(primaryItems, isNotes);
                                return dataTable;
                            }
                            else
                                primaryItems = new List<string>();
                        }
                        else
                        {
                            for (int i = 0; i < dragDropTableRowCount; i++)
                            {
                                // Column numbers Target.Column + i are converted by
                                // ExtensionMethods.Chr, and the row is StartRow - 3, so a layout
                                // with StartRow 8 is read on row 5.
                                excelPrimary = Convert.ToString(ws.get_Range(braroMexCore.Classes.ExtensionMethods.Chr(Target.Column + i) + (layoutDetails.StartRow - 3), Type.Missing).Value2);
                                if (!string.IsNullOrEmpty(excelPrimary))
                                {
                                    autoTagObject.SplitHashAndRemoveAtTheRate(ref excelPrimary);
                                    if (!primaryItems.Contains(excelPrimary))
                                        primaryItems.Add(excelPrimary);
                                }
                            }
                            if (primaryItems.Count > 0)
                            {
                                dataTable = GetDatatableForDragDrop(primaryItems, isNotes);
                                return dataTable;
                            }
                            else
                                primaryItems = new List<string>();
                        }
                    }
                }
            }
            // Null when no layout matches or when none yields a primary item.
            return dataTable;
        }

        /// <summary>
        /// Returns dataTable for made
        /// </summary>
        /// <param name="primaryItems">list of primary items</param>
        /// <param name="isNotes">Indicator to show whether NotesNumber column present</param>
        /// <returns>Newley created DataTable</returns>
        private DataTable GetDatatableForDragDrop(List<string> primaryItems, bool isNotes)
        {
            DataTable dataTable = new DataTable();
            // Works on the dragDropText field and the public dragDropTable counts; text without
            // both CR and LF yields an empty table.
            if (dragDropText.IndexOf("\n") >= 0 && dragDropText.IndexOf("\r") >= 0)
            {
                // A single trailing CRLF is trimmed so the split below does not end in an empty
                // piece; this changes the field itself.
                if (dragDropText.EndsWith("\r\n"))
                    dragDropText = dragDropText.Substring(0, dragDropText.LastIndexOf("\r\n"));

                // Empty pieces are kept so each cell keeps its slot in the flat, row-by-row list.
                string[] rowData = dragDropText.Split(new string[] { "\r\n" }, StringSplitOptions.None);

                int tableDataColumns = dragDropTableColumnCount;
                int tableDataRows = dragDropTableRowCount;

                int dataOrderForTable = 0;
                dataTable.Columns.Add("LineItems");
                dataTable.Columns.Add("Tags");
                dataOrderForTable = 2;
                if (isNotes)
                {
                    dataOrderForTable++;
                    dataTable.Columns.Add("NotesNumber");
                }

                // FigureValue names run from the header count up to the column count inclusive; 3
                // columns without notes give FigureValue2 and FigureValue3.
                for (int i = dataOrderForTable; i <= tableDataColumns; i++)
                {
                    dataTable.Columns.Add("FigureValue" + i);
                }

                DataRow dataRow = null;

                // Stops at the row count, or when a row's first index passes the last piece;
                // primaryItems needs an entry for each row read, or the indexing below throws.
                for (int i = 0; i < tableDataRows && i * tableDataColumns < rowData.Length; i++)
                {
                    dataRow = dataTable.NewRow();

                    if (i != 0)
                        dataRow["LineItems"] = rowData[i * tableDataColumns];
                    else
                        dataRow["LineItems"] = rowData[0];

                    dataRow["Tags"] = primaryItems[i];
                    if (isNotes)
                    {
                        if (i != 0)
                            dataRow["NotesNumber"] = rowData[i * tableDataColumns + 1];
                        else
                            dataRow["NotesNumber"] = rowData[1];
                    }

                    for (int j = dataOrderForTable; j < dataTable.Columns.Count; j++)
                    {
                        // Cell j of row i is piece i × columns + (j - 1). With 3 columns,
                        // "A\r\n1\r\n2\r\nB\r\n3\r\n4\r\n" gives row 0 = A, 1, 2 and row 1 = B
                        // (piece 3), 3 (piece 4), 4 (piece 5); missing pieces become empty
                        // strings.
                        if (rowData.Length > (i * tableDataColumns + (j - 1)))
                            dataRow[j] = rowData[i * tableDataColumns + (j - 1)];
                        else
                            dataRow[j] = string.Empty;
                    }

                    dataTable.Rows.Add(dataRow);
                }
            }

            return dataTable;
        }
        #endregion DragDrop actions

        /// <summary>
        /// Method to handle the zoom factor calculation
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EventArgs</param>
        private void EditorControl_Resize(object sender, EventArgs e)
        {
            // Every resize resets the zoom, replacing any value chosen from the View menu.
            CalculateZoomFactor();
        }

        private void CalculateZoomFactor()
        {
            // Zoom is the width divided by 9.3, raised to at least 10 and truncated to a multiple
            // of 10; width 976 gives 104.9 and zoom 100, width 500 gives 53.8 and zoom 50, and
            // width 50 gives 5.4, raised to 10.
            double calc = this.EditorControl.Width / 9.3;

            if (calc < 10)
                calc = 10;
            int raundvalue = (int)(calc / 10);
            calc = (raundvalue * 10);
            // calc is already a whole multiple of 10, so the round trip through a string and
            // Math.Round leaves the value unchanged.
            this.EditorControl.ZoomFactor = Convert.ToInt32(Convert.ToString(Math.Round(calc)));
        }

        private void FrmHtmlEditor_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A close started by SaveData has formDisposing set and skips the prompt entirely.
            if (!formDisposing)
            {
                // Compares plain text with the snapshot, so a form closed without changes gets no
                // prompt.
                if (!initialEditorText.Equals(EditorControl.Text))
                {
                    DialogResult result = MessageBox.Show("Please save the changes you made",
                                                          "Save your work",
                                                          MessageBoxButtons.OKCancel,
                                                          MessageBoxIcon.Question);

                    // Choosing Cancel in this prompt lets the form close without saving.
                    if (result == DialogResult.OK)
                    {
                        fileSavedAs = false;
                        // Import and final report forms save to a file; footnote forms save to the
                        // worksheet through SaveData.
                        if (isImportDocuments)
                            FileDocuments("SaveFileAs");
                        else if (isFinalReport)
                            FileDocuments("SaveFileAs");
                        else
                            FileDocuments("SaveText");
                        // If the Save File As dialog was cancelled, fileSavedAs stays false and
                        // closing is cancelled; footnote forms are not held open here.
                        if ((isImportDocuments || isFinalReport) && !fileSavedAs)
                            e.Cancel = true;
                    }
                }
            }
        }
        #endregion "Methods"

    }
}
