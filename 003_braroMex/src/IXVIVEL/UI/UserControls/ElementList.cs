/*
 * Shows the active workbook's layouts as a tree and lets the user pick a cell from it. The user
 * can then open a note or footnote editor for that cell or clear its stored rich text.
 * GetElementAddress rebuilds the tree from the sheet details: one root for the sheet, one node per
 * layout, then nodes for the primary element's rows or columns whose children name cells. A leaf's
 * Name holds a column and row joined by a dash, such as "C-5". Selecting or clicking a leaf
 * selects that Excel range and stores the name in RowCol, which the context-menu handlers later
 * split back into column and row.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using braroMex.braroMexCore.Classes;
using braroMex.IXVIVEL.Utility;


namespace braroMex.IXVIVEL.UI.UserControls
{
    public class ElementList : UserControl
    {
        public TreeView TreeViewListNotes;
        private ContextMenuStrip ContextMenuTree;
        private ToolStripMenuItem ToolStripMenuInsertNote;
        private ToolStripMenuItem ToolStripMenuFootNote;
        private ToolStripSeparator ToolStripSeparatorCtx;
        private ToolStripMenuItem ToolStripMenuClearRichText;
        private ToolStripMenuItem ToolStripMenuClearFN;
        private IContainer components = null;
        /// <summary>
        /// Created lazily by GetElementList on its first call and returned on every later call; the
        /// public constructor can still make separate instances.
        /// </summary>
        private static ElementList eleInstance = null;

        public ElementList()
        {
            InitializeComponent();
        }
        public static ElementList GetElementList()
        {
            if (eleInstance == null)
            {
                eleInstance = new ElementList();
            }
            return eleInstance;
        }
        /// <summary>
        /// Any exception is shown in a message box instead of propagating; if it happens after the
        /// tree is cleared, the tree stays empty because the root is only added at the end.
        /// </summary>
        private void GetElementAddress(System.Object sh)
        {
            try
            {

                Worksheet sheet = sh as Worksheet;
                string sheetName = sheet.Name;
                SheetEditorBL SheetEditorBL = new SheetEditorBL();
                SheetDetails sheetDetails = SheetEditorBL.GetSheetDetails(sheet.Name, true, true);
                TreeViewListNotes.Nodes.Clear();
                TreeNode tdd = null;
                tdd = new TreeNode(sheet.Name);
                TreeNode nn = new TreeNode();
                for (int i = 0; i < sheetDetails.Layouts.Count; i++)
                {
                    LayoutDetails ld = sheetDetails.Layouts[i];
                    // Section label is the "SectionText" resource plus a 1-based index, so the
                    // second layout (i = 1) ends in "2".
                    nn = new TreeNode(ManageResourceReader.ReadResources().GetString("SectionText") + (i + 1));
                    System.Collections.Generic.List<Placeholder> plist = ld.Placeholders;
                    Placeholder PrimaryElement = null;
                    foreach (Placeholder placeholder in plist)
                    {
                        // The first placeholder whose id is "#PRIM#" is taken as the primary
                        // element; later matches are ignored.
                        if (placeholder.PlaceholderId == "#PRIM#")
                        {
                            PrimaryElement = placeholder;
                            break;
                        }
                    }
                    Placeholder TablePlaceholder = ld.TablePlaceholder;
                    int startRow = PrimaryElement.StartRow;

                    // A primary element in a single column gives one entry per row, from StartRow
                    // through EndRow inclusive.
                    if (PrimaryElement.StartCol == PrimaryElement.EndCol)
                    {
                        if (TablePlaceholder.StartCol == TablePlaceholder.EndCol)
                        {
                            for (int j = PrimaryElement.StartRow; j <= PrimaryElement.EndRow; j++)
                            {
                                // Key is the table column plus the row, text is the primary cell
                                // at that row: primary in A rows 3..5 with table in C gives keys
                                // "C-3", "C-4", "C-5" with the values of A3, A4, A5.
                                nn.Nodes.Add(TablePlaceholder.StartCol + "-" + j, sheet.Range[ PrimaryElement.StartCol + j].Value2.ToString());
                            }

                        }
                        else
                        {
                            // With a multi-column table, each primary row becomes an unnamed
                            // parent labelled with its primary cell, with one child per table
                            // column: table B..D at row 4 gives "B-4", "C-4", "D-4" shown as "Cell
                            // - B4" and so on.
                            for (int j = PrimaryElement.StartRow; j <= PrimaryElement.EndRow; j++)
                            {
                                TreeNode rw = new TreeNode(sheet.Range[PrimaryElement.StartCol + ( j)].Value2.ToString());
                                for (int k = TablePlaceholder.StartCol.Asc(); k <= TablePlaceholder.EndCol.Asc(); k++)
                                {
                                    rw.Nodes.Add(k.Chr() + "-" + (j), "Cell - " + k.Chr() + (j));
                                }
                                nn.Nodes.Add(rw);
                            }
                        }

                        tdd.Nodes.Add(nn);
                    }
                    // A primary element spanning several columns gives one node per column,
                    // labelled by that column's cell in the primary's StartRow, with a child per
                    // table row: column C with table rows 2..3 gives "C-2" and "C-3".
                    if (PrimaryElement.StartCol != PrimaryElement.EndCol)
                    {
                        for (int j = PrimaryElement.StartCol.Asc(); j <= PrimaryElement.EndCol.Asc(); j++)
                        {
                            TreeNode cl = new TreeNode( sheet.Range[( j.Chr() + PrimaryElement.StartRow)].Value2.ToString());
                            for (int k = TablePlaceholder.StartRow; k <= TablePlaceholder.EndRow; k++)
                            {
                                cl.Nodes.Add(j.Chr() + "-" + (k), "Cell  - " + j.Chr()+(k));
                            }
                            nn.Nodes.Add(cl);
                        }
                        tdd.Nodes.Add(nn);
                    }
                }

                tdd.Expand();
                // Nodes[0] throws when no layout added a section node; the catch below reports it.
                tdd.Nodes[0].Expand();

                TreeViewListNotes.Nodes.Add(tdd);

            }
            catch (Exception ex)
            {

                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// NodeMouseClick fires for any mouse button, including the right-click that opens the
        /// context menu, so RowCol follows the node under the pointer even when the selection does
        /// not move.
        /// </summary>
        private void TreeViewListNotes_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Sheet, section and row or column header nodes are created without a Name, so only
            // cell leaves get past this check.
            if (e.Node.Name == "")
                return;
            Worksheet ws = CommonData._WORKBOOK.ActiveSheet as Worksheet;
            // Dropping the dash turns the key into an A1 address, "C-5" becoming "C5".
            ws.Range[e.Node.Name.Replace("-", ""), System.Type.Missing].Select();
            RowCol = e.Node.Name;
        }

        /// <summary>
        /// Last cell key chosen in the tree, in "column-row" form; null until a leaf has been
        /// selected or clicked.
        /// </summary>
        private string RowCol = null;

        /// <summary>
        /// Opens the editor modally for the chosen cell, after IsCurrentCellText approves it,
        /// passing the header text of the cell's layout.
        /// </summary>
        private void ToolStripMenuInsertNote_Click(object sender, EventArgs e)
        {
            string celltext = "";
            if (RowCol != null)
            {
                string[] rc = RowCol.Split('-');
                Worksheet sheet = CommonData._WORKBOOK.ActiveSheet as Worksheet;
                if (!CheckPrimaryElement.IsCurrentCellText(rc[0], Convert.ToInt32(rc[1]), ref sheet))
                {
                    MsgBox.Show("Information", ManageResourceReader.ReadResources().GetString("ValidCellMsg"), 3);
                    return;
                }

                SheetEditorBL SheetEditorBL = new SheetEditorBL();
                SheetDetails sheetDetails = SheetEditorBL.GetSheetDetails(sheet.Name, true, true);
                LayoutEditorBL LayoutEditorBL = new LayoutEditorBL();
                LayoutDetails layoutDetails = LayoutEditorBL.GetLayoutForCell(rc[0], Convert.ToInt32(rc[1]), ref sheetDetails.Layouts);
                Placeholder PrimaryElement = null;
                foreach (Placeholder placeholder in layoutDetails.Placeholders)
                {
                    if (placeholder.PlaceholderId == "#PRIM#")
                    {
                        PrimaryElement = placeholder;
                        break;
                    }
                }
                // Header lookup: a single-column primary gives the primary column at the cell's
                // row, otherwise the cell's column at the primary's start row. With primary A and
                // cell "C-5" that is A5; with primary B..E starting at row 2 it is C2.
                if (PrimaryElement.StartCol == PrimaryElement.EndCol)
                    celltext = sheet.Range[PrimaryElement.StartCol + rc[1]].Value2.ToString();
                else
                    celltext = sheet.Range[rc[0] + PrimaryElement.StartRow].Value2.ToString();



                // The footnote handler opens the same form with true as the first argument; here
                // it is false.
                FrmHtmlEditor frm = new FrmHtmlEditor(false, Convert.ToInt32(rc[1]), rc[0], celltext);
                frm.ShowDialog();
                frm.Close();
            }

        }

        /// <summary>
        /// Keeps RowCol and the Excel selection in step when the selection changes by keyboard as
        /// well as by mouse.
        /// </summary>
        private void TreeViewListNotes_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (e.Node.Name == "")
                return;
            Worksheet ws = CommonData._WORKBOOK.ActiveSheet as Worksheet;
            ws.Range[e.Node.Name.Replace("-", ""), System.Type.Missing].Select();
            RowCol = e.Node.Name;
        }

        /// <summary>
        /// Works from the tree's current selection rather than the stored RowCol, and overwrites
        /// RowCol with it.
        /// </summary>
        private void ToolStripMenuClearRichText_Click(object sender, EventArgs e)
        {

            TreeNode selectedNode = TreeViewListNotes.SelectedNode;
            Worksheet ws = CommonData._WORKBOOK.ActiveSheet as Worksheet;
            if (selectedNode == null)
                return;
            if (selectedNode.Name == "")
                return;
            RowCol = selectedNode.Name;
            string[] rc = RowCol.Split('-');
            FootNotesBL FootNotesBL = new FootNotesBL(false);
            // If DeleteFootNote reports failure, the cell is left as it was and a message is
            // shown.
            bool Isdeleted = FootNotesBL.DeleteFootNote(Convert.ToInt32(rc[1]), rc[0], ref ws);
            if (!Isdeleted)
            {
                MsgBox.Show("Information", ManageResourceReader.ReadResources().GetString("ClearFailed"), 1);
                return;
            }
            Startup Startup=new Startup();
            // Rebuilds the A1 address from the key, "C" and 5 giving "C5", and empties the cell's
            // value.
            ws.Range[rc[0] + Convert.ToInt32(rc[1]), System.Type.Missing].Value2 = "";
            Startup.UnlockAllSheets(ws.Name);
            // The Locked change is made between UnlockAllSheets and LockAllSheets for this sheet's
            // name.
            ws.Range[rc[0] + Convert.ToInt32(rc[1]), System.Type.Missing].Locked =false;
            Startup.LockAllSheets(ws.Name);

        }

        /// <summary>
        /// Unlike the notes handler, this one only requires the chosen cell itself to hold a value
        /// and stops with the "FnValueBlank" message when it is empty.
        /// </summary>
        private void ToolStripMenuFootNote_Click(object sender, EventArgs e)
        {
            string celltext = "";
            Worksheet ws = CommonData._WORKBOOK.ActiveSheet as Worksheet;
            if (RowCol != null)
            {
                string[] rc = RowCol.Split('-');
                if (ws.Range[rc[0] + rc[1]].Value2 == null)
                {
                    MsgBox.Show("Information", ManageResourceReader.ReadResources().GetString("FnValueBlank"), 3);
                    return;
                }
                SheetEditorBL SheetEditorBL = new SheetEditorBL();
                SheetDetails sheetDetails = SheetEditorBL.GetSheetDetails(ws.Name, true, true);
                LayoutEditorBL LayoutEditorBL = new LayoutEditorBL();
                LayoutDetails layoutDetails = LayoutEditorBL.GetLayoutForCell(rc[0], Convert.ToInt32(rc[1]), ref sheetDetails.Layouts);
                Placeholder PrimaryElement = null;
                foreach (Placeholder placeholder in layoutDetails.Placeholders)
                {
                    if (placeholder.PlaceholderId == "#PRIM#")
                    {
                        PrimaryElement = placeholder;
                        break;
                    }
                }
                if (PrimaryElement.StartCol == PrimaryElement.EndCol)
                    celltext = ws.Range[PrimaryElement.StartCol + rc[1]].Value2.ToString();
                else
                    celltext = ws.Range[rc[0] + PrimaryElement.StartRow].Value2.ToString();
                FrmHtmlEditor frm = new FrmHtmlEditor(true, Convert.ToInt32(rc[1]), rc[0], celltext);
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// The components container owns the context menu, since the menu is constructed with it,
        /// so disposing it releases the menu.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the tree filling the control and attaches the context menu of four items and a
        /// separator; menu order here is the order shown to the user.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.TreeViewListNotes = new System.Windows.Forms.TreeView();
            this.ContextMenuTree = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ToolStripMenuInsertNote = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuFootNote = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripSeparatorCtx = new System.Windows.Forms.ToolStripSeparator();
            this.ToolStripMenuClearRichText = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripMenuClearFN = new System.Windows.Forms.ToolStripMenuItem();
            this.ContextMenuTree.SuspendLayout();
            this.SuspendLayout();
            // 
            // TreeViewListNotes
            // 
            this.TreeViewListNotes.ContextMenuStrip = this.ContextMenuTree;
            this.TreeViewListNotes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TreeViewListNotes.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TreeViewListNotes.Location = new System.Drawing.Point(0, 0);
            this.TreeViewListNotes.Name = "TreeViewListNotes";
            this.TreeViewListNotes.Size = new System.Drawing.Size(251, 371);
            this.TreeViewListNotes.TabIndex = 1;
            this.TreeViewListNotes.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.TreeViewListNotes_AfterSelect);
            this.TreeViewListNotes.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.TreeViewListNotes_NodeMouseClick);
            // 
            // ContextMenuTree
            // 
            this.ContextMenuTree.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ToolStripMenuInsertNote,
            this.ToolStripMenuFootNote,
            this.ToolStripSeparatorCtx,
            this.ToolStripMenuClearRichText,
            this.ToolStripMenuClearFN});
            this.ContextMenuTree.Name = "ContextMenuTree";
            this.ContextMenuTree.Size = new System.Drawing.Size(157, 98);
            // 
            // ToolStripMenuInsertNote
            // 
            this.ToolStripMenuInsertNote.Name = "ToolStripMenuInsertNote";
            this.ToolStripMenuInsertNote.Size = new System.Drawing.Size(156, 22);
            this.ToolStripMenuInsertNote.Text = "Insert Notes";
            this.ToolStripMenuInsertNote.Click += new System.EventHandler(this.ToolStripMenuInsertNote_Click);
            // 
            // ToolStripMenuFootNote
            // 
            this.ToolStripMenuFootNote.Name = "ToolStripMenuFootNote";
            this.ToolStripMenuFootNote.Size = new System.Drawing.Size(156, 22);
            this.ToolStripMenuFootNote.Text = "Insert FootNote";
            this.ToolStripMenuFootNote.Click += new System.EventHandler(this.ToolStripMenuFootNote_Click);
            // 
            // ToolStripSeparatorCtx
            // 
            this.ToolStripSeparatorCtx.Name = "ToolStripSeparatorCtx";
            this.ToolStripSeparatorCtx.Size = new System.Drawing.Size(153, 6);
            // 
            // ToolStripMenuClearRichText
            // 
            this.ToolStripMenuClearRichText.Name = "ToolStripMenuClearRichText";
            this.ToolStripMenuClearRichText.Size = new System.Drawing.Size(156, 22);
            this.ToolStripMenuClearRichText.Text = "Clear Rich Text";
            this.ToolStripMenuClearRichText.Click += new System.EventHandler(this.ToolStripMenuClearRichText_Click);
            // 
            // ToolStripMenuClearFN
            // 
            this.ToolStripMenuClearFN.Name = "ToolStripMenuClearFN";
            this.ToolStripMenuClearFN.Size = new System.Drawing.Size(156, 22);
            this.ToolStripMenuClearFN.Text = "Clear FootNote";
            // 
            // ElementList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.TreeViewListNotes);
            this.Name = "ElementList";
            this.Size = new System.Drawing.Size(251, 371);
            this.ContextMenuTree.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
