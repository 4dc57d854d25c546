/*
 * Works out which table cells a selection covers in the TX Text Control editor, and also handles
 * attaching and detaching the form, dirty tracking, zoom, the draft header, pasting and shortcuts.
 * The cell helpers find a cell's row and column by collapsing EditorControl.Selection, putting the
 * caret on the selection's first and then its last character, and asking the table which cell is
 * there. Those two cells are the corners of a rectangle whose cells are then listed. Several
 * helpers move the live selection this way and leave it collapsed. Most of them swallow exceptions
 * and return a default or a partial result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Linq;
using TXTextControl;

using braroMex.braroMexCore.UI.UserControls;
using braroMex.braroMexCore.Classes;

using braroMex.IXVIVEL.Forms.FormFilter;
using braroMex.IXVIVEL.UI.UserControls;
using braroMex.IXVIVEL.Classes;
using braroMex.IXVIVEL.Utility;
using braroMex.braroMexCore.Utilities;
using braroMex.IXVIVEL.UI.Forms.TaggingHelper;


namespace braroMex.IXVIVEL.UI.Forms
{
    /// <summary>
    /// Class for the HTML editor form
    /// </summary>
    public partial class FrmHtmlEditor : Form
    {
        #region Private Methods

        #region Row Selection Methods

        /// <summary>
        /// Handles double click event on the row indicator
        /// </summary>
        private void RowUpperOnClick()
        {
            // Moves the selection up one row. It finds the cells the selection overlaps and
            // reselects from the start of the row above the first such cell to the end of the row
            // above the last one. Any exception is silently ignored.
            try
            {
                InputPosition position = EditorControl.InputPosition;

                // GetItem() with no arguments gives the table at the current input position;
                // outside a table nothing happens.
                Table table = EditorControl.Tables.GetItem();

                if (table != null)
                {
                    // A selection that starts at position 0 is left unchanged.
                    if (EditorControl.Selection != null && EditorControl.Selection.Start != 0)
                    {
                        // Starts at the text length so the first overlapped cell lowers it.
                        // Despite the names, this ends up holding the start of the target range
                        // and MinSize2Select holds its end.
                        int MaxSize2Select = ((Control)EditorControl).Text.Length;
                        int MinSize2Select = 0;

                        int selStart = EditorControl.Selection.Start;

                        // These are the cells whose span overlaps the current selection, in the
                        // table's enumeration order.
                        List<TableCell> cells = ReturnNoSelectedCellsRowWise(table);

                        // This snapshot is taken before the loop below adds whole rows to cells,
                        // so the range calculation further down walks only the originally
                        // overlapped cells.
                        TableCell[] TblCells = cells.ToList().ToArray();

                        // Adds every other cell that shares a row with an overlapped cell; the
                        // Exists check keeps each cell in the list only once.
                        foreach (TableCell tableCell in cells.ToList())
                        {
                            foreach (TableCell cellAll in table.Cells)
                            {
                                if (cellAll.Row == tableCell.Row)
                                {
                                    if (!cells.Exists(cdd => cdd == cellAll))
                                    {
                                        cells.Add(cellAll);
                                    }
                                }
                            }
                        }

                        // Set when an overlapped cell is in row 1, because there is no row above
                        // to move to; the selection then stays as it was.
                        bool breakOut = false;

                        foreach (TableCell tableCell in TblCells.ToList())
                        {
                            // Once set, MaxSize2Select is a start position in a row above, so
                            // cells further down no longer pass this test. The range start
                            // therefore stays at the row above the first overlapped cell.
                            if (MaxSize2Select > tableCell.Start)
                            {
                                if (tableCell.Row > 1)
                                {
                                    MaxSize2Select = GetMinPositionOfRow(table, tableCell.Row - 1);
                                }
                                else
                                {
                                    breakOut = true;
                                }
                            }
                            // This test keeps passing for later cells, since the end of a row
                            // above still lies before them. MinSize2Select therefore ends as the
                            // end of the row above the last overlapped cell.
                            if (MinSize2Select < tableCell.Start)
                            {
                                if (tableCell.Row > 1)
                                {
                                    MinSize2Select = GetMaxPositionOfRow(table, tableCell.Row - 1);
                                }
                                else
                                {
                                    breakOut = true;
                                }
                            }
                        }
                        if (!breakOut)
                        {
                            // Cell positions run one higher than selection positions, hence the
                            // -1. Example: if the row above has cells at 40 (length 5) and 50
                            // (length 8), MaxSize2Select is 40 and MinSize2Select is 58, so the
                            // selection becomes start 39, length 19.
                            EditorControl.Selection.Start = MaxSize2Select - 1;
                            EditorControl.Selection.Length = MinSize2Select - MaxSize2Select + 1;

                            // If the computed range is empty, the selection falls back to running
                            // from the original start to just before MinSize2Select.
                            if (EditorControl.Selection.Length == 0)
                            {
                                EditorControl.Selection.Start = selStart;
                                EditorControl.Selection.Length = MinSize2Select - selStart - 1;
                            }
                        }
                    }
                }
            }
            catch
            {

            }
        }

        #endregion

        #region Cell Selection Methods

        /// <summary>
        /// Returns the minimum position of row
        /// </summary>
        /// <param name="table">Table Object</param>
        /// <param name="row">Row from which to calculate min value</param>
        /// <returns>Minimum value</returns>
        private int GetMinPositionOfRow(Table table, int row)
        {
            // Starts at the text length, which is returned unchanged when the row has no cells;
            // otherwise the result is the smallest Start among the row's cells.
            int minValue = ((Control)EditorControl).Text.Length;

            try
            {
                foreach (TableCell itemTableCell in table.Cells)
                {
                    if (minValue > itemTableCell.Start && row == itemTableCell.Row)
                    {
                        minValue = itemTableCell.Start;
                    }
                }
            }
            catch
            {

            }
            finally
            {
                // This clears only the local parameter; the caller's reference is unaffected.
                table = null;
            }

            return minValue;
        }
        /// <summary>
        /// Returns the maximum position of row
        /// </summary>
        /// <param name="table">Table Object</param>
        /// <param name="row">Row from which to calculate max value</param>
        /// <returns>Maximum value</returns>
        private int GetMaxPositionOfRow(Table table, int row)
        {
            // Returns 0 when the row has no cells. A cell counts only if its Start lies past the
            // end recorded so far, and the value recorded is Start + Length. Cells at 40 (length
            // 5) and 50 (length 8) give 45, then 58.
            int maxValue = 0;

            try
            {
                foreach (TableCell itemTableCell in table.Cells)
                {
                    if (maxValue < itemTableCell.Start && row == itemTableCell.Row)
                    {
                        maxValue = itemTableCell.Start + itemTableCell.Length;
                    }
                }
            }
            catch
            {

            }
            finally
            {
                table = null;
            }

            return maxValue;
        }

        /// <summary>
        /// Returns the maximum column count in a table
        /// </summary>
        /// <param name="table">Table Object</param>
        /// <returns>Maximum column count</returns>
        private int GetMaxColCount(Table table)
        {
            // The result is the highest Column number seen; a null table or one with no cells
            // gives 0.
            int maxColValue = 0;

            if (table != null)
            {
                foreach (TableCell itemTableCell in table.Cells)
                {
                    if (maxColValue < itemTableCell.Column)
                    {
                        maxColValue = itemTableCell.Column;
                    }
                }
            }

            return maxColValue;
        }

        /// <summary>
        /// Returns the list of currently selected cells for a given table object
        /// </summary>
        /// <param name="curTable">Table Object</param>
        /// <returns>List of selected cells</returns>
        private List<TableCell> ReturnSelectedCells(Table curTable)
        {
            // Delegates to ReturnNoSelectedCells, which lists the rectangle of cells between the
            // selection's first and last character. An exception leaves the list empty.
            List<TableCell> selectedCells = new List<TableCell>();

            try
            {
                selectedCells = this.ReturnNoSelectedCells(curTable);
                return selectedCells;
            }
            catch
            {

            }

            return selectedCells;
        }
        /// <summary>
        /// Returns the list of selected cells for a given table (used during HTML editor drag and drop)
        /// </summary>
        /// <param name="curTable">Table Object</param>
        /// <returns>List of selected cells</returns>
        private List<TableCell> ReturnSelectedCells4DragDrop(Table curTable)
        {
            List<TableCell> selectedCells = new List<TableCell>();

            try
            {
                // Keeps the selection's start and its end (start plus length) before the caret is
                // moved to probe each corner.
                int tempStart = EditorControl.Selection.Start;
                int tempVal = EditorControl.Selection.Start + EditorControl.Selection.Length;

                EditorControl.Selection.Start = tempStart;
                EditorControl.Selection.Length = 0;

                Point p1 = new Point();

                // First probe: with the caret collapsed at the start, the cell there gives the
                // first corner as Point(row, column). Without a cell, the row comes from
                // GetMouseClickRowIndex and column 1 is assumed.
                if (curTable != null && curTable.Cells.GetItem() != null && curTable.Cells.GetItem() != null)
                {
                    p1 = new Point(curTable.Cells.GetItem().Row, curTable.Cells.GetItem().Column);
                }
                else if (curTable != null)
                {
                    p1 = new Point(this.GetMouseClickRowIndex(curTable), 1);
                }

                // The second probe sits on the last selected character, end - 1, so a selection
                // that ends exactly at a cell boundary still resolves to the cell it covers.
                EditorControl.Selection.Start = tempVal - 1;
                EditorControl.Selection.Length = 0;

                Point p2 = new Point();

                // The end corner needs a positive row and column; otherwise the same fallback as
                // for the first corner is used.
                if (curTable != null && curTable.Cells.GetItem() != null && curTable.Cells.GetItem() != null && curTable.Cells.GetItem().Row > 0 && curTable.Cells.GetItem().Column > 0)
                {
                    p2 = new Point(curTable.Cells.GetItem().Row, curTable.Cells.GetItem().Column);
                }
                else if (curTable != null)
                {
                    p2 = new Point(this.GetMouseClickRowIndex(curTable), 1);
                }

                int j, k;

                // Rows run from the first corner to the second. Columns run from the smaller to
                // the larger, so a selection dragged right to left still yields cells. Example:
                // corners (2,3) and (4,1) give rows 2 to 4 by columns 1 to 3, nine cells.
                for (j = p1.X; j <= p2.X; j++)
                {
                    if (p1.Y < p2.Y)
                    {
                        for (k = p1.Y; k <= p2.Y; k++)
                        {
                            selectedCells.Add(curTable.Cells.GetItem(j, k));
                        }
                    }
                    else
                    {
                        for (k = p2.Y; k <= p1.Y; k++)
                        {
                            selectedCells.Add(curTable.Cells.GetItem(j, k));
                        }
                    }
                }

                // If the selection ends in a row above its start, the row loop adds nothing. The
                // caret goes back to the start and ReturnNoSelectedCells is used instead.
                // Selection.Length is 0 at this point, so that method takes its single-cell branch
                // and returns only the cell at the start.
                if (p1.X > p2.X)
                {
                    EditorControl.Selection.Start = tempStart;
                    selectedCells = this.ReturnNoSelectedCells(curTable);
                }

                return selectedCells;
            }
            catch
            {

            }

            return selectedCells;
        }
        /// <summary>
        /// Returns the list of currently selected cells for a given table
        /// </summary>
        /// <param name="curTable">Table Object</param>
        /// <returns>List of selected cells</returns>
        private List<TableCell> GetSelectedCells(Table curTable)
        {
            List<TableCell> selectedCells = new List<TableCell>();

            try
            {
                // Probes the corners the same way as ReturnSelectedCells4DragDrop, but handles
                // neither reversed columns nor reversed rows.
                int tempStart = EditorControl.Selection.Start;
                int tempVal = EditorControl.Selection.Start + EditorControl.Selection.Length;

                EditorControl.Selection.Start = tempStart;
                EditorControl.Selection.Length = 0;

                Point p1 = new Point();

                if (curTable != null && curTable.Cells.GetItem() != null && curTable.Cells.GetItem() != null)
                {
                    p1 = new Point(curTable.Cells.GetItem().Row, curTable.Cells.GetItem().Column);
                }
                else if (curTable != null)
                {
                    p1 = new Point(this.GetMouseClickRowIndex(curTable), 1);
                }

                EditorControl.Selection.Start = tempVal - 1;
                EditorControl.Selection.Length = 0;

                Point p2 = new Point();

                if (curTable != null && curTable.Cells.GetItem() != null && curTable.Cells.GetItem() != null && curTable.Cells.GetItem().Row > 0 && curTable.Cells.GetItem().Column > 0)
                {
                    p2 = new Point(curTable.Cells.GetItem().Row, curTable.Cells.GetItem().Column);
                }
                else if (curTable != null)
                {
                    p2 = new Point(this.GetMouseClickRowIndex(curTable), 1);
                }

                // The rectangle is listed row by row only when both row and column grow from the
                // first corner to the second. Corners (1,1) and (2,2) give (1,1), (1,2), (2,1),
                // (2,2); an end corner to the lower left gives an empty list.
                for (int j = p1.X; j <= p2.X; j++)
                {
                    for (int k = p1.Y; k <= p2.Y; k++)
                    {
                        if (k >= p1.Y && k <= p2.Y && j >= p1.X && j <= p2.X)
                        {
                            selectedCells.Add(curTable.Cells.GetItem(j, k));
                        }
                    }
                }
            }
            catch
            {

            }

            return selectedCells;
        }

        /// <summary>
        /// Returns the mouse click row index for a given table
        /// </summary>
        /// <param name="table">Table Object</param>
        /// <returns>Mouse Click Row Index</returns>
        private int GetMouseClickRowIndex(Table table)
        {
            try
            {
                // This flag never changes, so the middle branch below never skips a cell.
                bool IsValueFound = false;
                // Searches only when some text is selected; otherwise, or on error, row 1 is
                // returned.
                if (EditorControl.Selection != null && EditorControl.Selection.Length > 0)
                {
                    StringBuilder selectedStrings = new StringBuilder();

                    foreach (TableCell item in table.Cells)
                    {
                        bool skipItem;

                        // Cell Start is compared with Selection.Start + 1, so this matches a cell
                        // that begins exactly at the selection start or one that contains it. The
                        // first such cell in enumeration order gives the row.
                        if (item.Start == EditorControl.Selection.Start + 1)
                        {
                            skipItem = false;
                        }
                        else if (item.Start <= EditorControl.Selection.Start + 1 && item.Start + item.Length >= EditorControl.Selection.Start + 1)
                        {
                            skipItem = IsValueFound;
                        }
                        else
                        {
                            skipItem = true;
                        }

                        if (!skipItem)
                        {
                            return item.Row;
                        }
                    }
                }
            }
            catch
            {

            }

            return 1;
        }

        /// <summary>
        /// Returns the list of currently not selected cells
        /// </summary>
        /// <param name="table">Table Object</param>
        /// <returns>List of not selected cells</returns>
        private List<TableCell> ReturnNoSelectedCellsRowWise(Table table)
        {
            // Despite the name, the list keeps the cells that overlap the selection.
            List<TableCell> selectedCells = new List<TableCell>();
            try
            {
                if (EditorControl.Selection != null)
                {
                    bool IsValueFound;

                    foreach (TableCell item in table.Cells)
                    {
                        // Let s be Selection.Start + 1 and e be Selection.Start + Length. A cell
                        // is kept if it starts at s, or if its span reaches s and it starts no
                        // later than e. Example: start 9, length 20 keeps a cell at 25 of length
                        // 10 but drops one at 30 and one at 3 of length 6, which ends at 9.
                        if (item.Start == EditorControl.Selection.Start + 1)
                        {
                            IsValueFound = false;
                        }
                        else if (item.Start + item.Length >= EditorControl.Selection.Start + 1 && item.Start <= EditorControl.Selection.Start + EditorControl.Selection.Length)
                        {
                            IsValueFound = false;
                        }
                        else
                        {
                            IsValueFound = true;
                        }

                        if (!IsValueFound)
                        {
                            selectedCells.Add(item);
                        }
                    }


                }
            }
            catch
            {

            }


            return selectedCells;
        }

        /// <summary>
        /// Returns the list of currently not selected cells
        /// </summary>
        /// <param name="table">Table Object</param>
        /// <returns>List of not selected cells</returns>
        private List<TableCell> ReturnNoSelectedCells(Table table)
        {
            // Lists the rectangle of cells spanned by the selection, using the cells under its
            // first and last characters as corners. The selection is left collapsed afterwards.
            List<TableCell> selectedCells = new List<TableCell>();

            try
            {
                if (EditorControl.Selection != null)
                {
                    List<TableCell> selectedCells1 = new List<TableCell>();

                    int tempStart = EditorControl.Selection.Start;
                    int tempLength = EditorControl.Selection.Length;
                    int tempVal = EditorControl.Selection.Start + EditorControl.Selection.Length;
                    // Collapses the selection so the cell lookup reflects only the start position.
                    EditorControl.Selection.Length = 0;

                    Point p1 = new Point();

                    if (table != null && table.Cells.GetItem() != null && table.Cells.GetItem() != null && table.Cells.GetItem().Row > 0 && table.Cells.GetItem().Column > 0)
                    {
                        // For a table that reports it can split, the first corner is the cell
                        // whose Start equals tempStart + 1. The list is cleared before each add,
                        // so a later match replaces an earlier one. If nothing matches, p1 stays
                        // (0, 0).
                        if (table.CanSplitCells || table.CanSplit)
                        {
                            List<TableCell> newList = new List<TableCell>();

                            foreach (TableCell item in table.Cells)
                            {
                                if (item.Start == tempStart + 1)
                                {
                                    if (newList.Count > 0)
                                    {
                                        newList.Clear();
                                    }
                                    newList.Add(item);
                                }
                            }

                            if (newList != null && newList.Count > 0)
                            {
                                try
                                {
                                    p1.X = newList[0].Row;
                                    p1.Y = newList[0].Column;
                                }
                                catch
                                {
                                    p1 = new Point(table.Cells.GetItem().Row, table.Cells.GetItem().Column);
                                }
                            }
                        }
                        else
                        {
                            // Otherwise the first corner is the cell under the caret.
                            p1 = new Point(table.Cells.GetItem().Row, table.Cells.GetItem().Column);
                        }
                    }

                    // An empty selection returns just the cell at the first corner, without
                    // probing an end.
                    if (tempVal != tempStart)
                    {
                        // Puts the caret on the last selected character to find the second corner.
                        // p2 stays (0, 0) when no cell with a positive row and column is found
                        // there.
                        EditorControl.Selection.Start = tempVal - 1;
                    }
                    else
                    {
                        selectedCells.Add(table.Cells.GetItem(p1.X, p1.Y));
                        return selectedCells;
                    }

                    EditorControl.Selection.Length = 0;

                    Point p2 = new Point();

                    if (table != null && table.Cells.GetItem() != null && table.Cells.GetItem() != null && table.Cells.GetItem().Row > 0 && table.Cells.GetItem().Column > 0)
                    {
                        p2 = new Point(table.Cells.GetItem().Row, table.Cells.GetItem().Column);
                    }

                    // The start cell is added on its own when the end lies left of it in the same
                    // row, above and to the right of it, or outside any cell. In each of these
                    // cases the loop below adds nothing. Example: p1 (2,3) and p2 (2,1) yield only
                    // cell (2,3).
                    if ((p2.X == p1.X && p2.Y < p1.Y) || (p2.X < p1.X && p2.Y > p1.Y) || ((p2.X == 0 && p2.X == 0) && (p1.X != 0 && p1.Y != 0)))
                    {
                        selectedCells.Add(table.Cells.GetItem(p1.X, p1.Y));
                    }

                    // Lists the cells row by row from p1 to p2; p1 (1,1) and p2 (2,2) add four
                    // cells.
                    for (int j = p1.X; j <= p2.X; j++)
                    {
                        for (int k = p1.Y; k <= p2.Y; k++)
                        {
                            if (k >= p1.Y && k <= p2.Y && j >= p1.X && j <= p2.X)
                            {
                                selectedCells.Add(table.Cells.GetItem(j, k));
                            }
                        }
                    }
                }
            }
            catch
            {

            }
            finally
            {
                table = null;
            }

            return selectedCells;
        }

        #endregion

        #region AUTOTAGGING

        /// <summary>
        /// Called when Auto Tag is clicked
        /// </summary>
        /// <param name="sender">Object whose event called this method</param>
        /// <param name="e">Event argument</param>
        private void buttonAutoTag_Click(object sender, EventArgs e)
        {
            // Runs the same auto-tagging as the context-menu item.
            RunAutoTaggingAlgorithm();
        }

        private void ProgressPollingCheck4Autotagging()
        {
            // Shows the progress bar and the wait label, then applies the current step.
            progressBar.Visible = true;
            labelWait.Visible = true;
            ChangeProgressValue();
        }
        private void ChangeProgressValue()
        {
            // Negative steps are ignored. When called off the UI thread, the method re-queues
            // itself with BeginInvoke and returns, so the controls are touched only on their own
            // thread.
            if (progressValue >= 0)
            {
                if (this.InvokeRequired)
                {
                    this.BeginInvoke((Delegate)new SetProgressValueDelegate(ChangeProgressValue));
                    return;
                }

                // A step that would push the bar past 100 pins it at 100 without adding to
                // calcProgVal. Otherwise the step is added to the running total in calcProgVal,
                // which is cast to int for the bar. Example: bar 90, step 15 gives 100; a total of
                // 40 plus a step of 25 gives 65.
                if (progressValue + progressBar.Value > 100)
                {
                    progressBar.Value = 100;
                }
                else if (progressBar.Value + progressValue <= 100)
                {
                    calcProgVal = calcProgVal + progressValue;
                    progressBar.Value = (int)calcProgVal;
                }
            }
        }

        #endregion

        /// <summary>
        /// Called when the AutoTag item in context menu is clicked
        /// </summary>
        /// <param name="sender">Object whose event called this method</param>
        /// <param name="e">Event argument</param>
        private void autoTagToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Runs the same auto-tagging as the Auto Tag button.
            RunAutoTaggingAlgorithm();
        }

        /// <summary>
        /// Called when Attach/Detach In-Line Editor button is clicked
        /// </summary>
        /// <param name="sender">Object whose event called this method</param>
        /// <param name="e">Event argument</param>
        private void btnAttachDetach_Click(object sender, EventArgs e)
        {
            AttachDetachForm();
        }

        /// <summary>
        /// Function which makes the inline editor detach or attach to the parent depending 
        /// on the state
        /// </summary>
        internal void AttachDetachForm()
        {
            // Stops unless switch validation already allows continuing or the user confirms in the
            // validation window. The window is asked only when the first test fails.
            if (!SwitchValidationUserControl.IsSwitchValidationContinue && !SwitchValidationUserControl.ToContinueFromSwitchViewValidationWindow())
            {
                return;
            }

            // The button text, compared case-insensitively, decides the action. It is flipped
            // after each branch, so the next click does the opposite.
            if (btnAttachDetach.Text.ToLower().Equals("Attach".ToLower()))
            {
                try
                {
                    // Before attaching, any text in a NotesPreview hosted first in the actions
                    // pane's PanelContainer is saved. If a control along that path is missing, the
                    // exception is ignored.
                    Control ctrl = CommonData._WORKBOOK.ActionsPane.Controls[0].Controls[0].Controls["PanelContainer"];
                    if (ctrl.Controls.Count > 0)
                    {
                        if (ctrl.Controls[0].GetType() == typeof(NotesPreview))
                        {
                            (ctrl.Controls[0] as NotesPreview).SaveText();
                        }
                    }
                }
                catch { }

                AttachForm();

                btnAttachDetach.Text = "Detach";
            }
            else
            {
                this.DetachForm();

                btnAttachDetach.Text = "Attach";

            }
        }

        /// <summary>
        /// Function to detach the in-line editor form from its parent container
        /// </summary>
        internal void DetachForm()
        {
            try
            {
                // Acts only while the form sits in a parent that holds it under its Name.
                if (this.Parent != null && this.Parent.Controls.Count > 0 && this.Parent.Controls.ContainsKey(this.Name))
                {
                    this.Parent.Controls.RemoveByKey(this.Name);

                    // The form becomes a top-level window again, with the size and window state
                    // that AttachForm saved.
                    this.TopLevel = true;

                    this.Size = formSize;
                    this.WindowState = frmStoreWindowState;

                    this.FormBorderStyle = FormBorderStyle.Sizable;
                    this.ShowInTaskbar = true;

                    this.Show();

                    // If the toolbox panel has exactly one control left and that panel has a Tag,
                    // the command named by the Tag is run. Errors here are swallowed like the
                    // rest.
                    if (CommonData._WORKBOOK.ActionsPane.Controls.Count > 0)
                    {
                        StandardToolBox standardWindow = CommonData._WORKBOOK.ActionsPane.Controls[0] as StandardToolBox;

                        if (standardWindow.PanelContainer.Controls.Count > 0)
                        {
                            if (standardWindow.PanelContainer.Controls.Count == 1)
                            {
                                if (standardWindow.PanelContainer.Tag != null)
                                {
                                    standardWindow.ExecuteCommand(standardWindow.PanelContainer.Tag.ToString());
                                }
                            }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Function to attach the form to in-line editor form
        /// </summary>
        internal void AttachForm()
        {
            // Saved before the form is handed to the toolbox, so DetachForm can restore them.
            frmStoreWindowState = WindowState;
            formSize = Size;

            StandardToolBox f = StandardToolBox.GetStandardToolbox();

            f.EditorFormAttach(this);

            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;

            // After hosting the form, asks the toolbox to run its Attach command.
            f.ExecuteCommand("Attach");

        }

        /// <summary>
        /// Called when the editor control is changed
        /// </summary>
        /// <param name="sender">Object whose event called this method</param>
        /// <param name="e">Event argument</param>
        private void EditorControl_Changed(object sender, EventArgs e)
        {
            try
            {
                // SetDocumentDirty recomputes this flag at once, so the document stays dirty only
                // when the editor can undo.
                IsDocumentDirty = true;

                SetDocumentDirty(true,EditorControl.CanUndo);
            }
            catch (Exception ex)
            {
                MsgBox.Show(MessageResource.GEN_02, ex);
            }
        }

        /// <summary>
        /// Sets the Dirty status of the Document
        /// </summary>
        /// <param name="isDirty">True or False</param>
        /// <param name="canUndo">True or False</param>
        public void SetDocumentDirty(bool isDirty, bool canUndo)
        {
            // The net effect is IsDocumentDirty = isDirty && canUndo; with nothing to undo, the
            // document counts as clean.
            if (!canUndo)
            {
                IsDocumentDirty = false;
            }
            else
            {
                if (isDirty)
                {
                    IsDocumentDirty = true;
                }
                else
                {
                    IsDocumentDirty = false;
                }
            }
        }

        /// <summary>
        /// Called when the zoom value is changed in the in-line editor
        /// </summary>
        /// <param name="sender">Object whose event called this method</param>
        /// <param name="e">Event argument</param>
        private void zoomControl1_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Errors are shown through MsgBox instead of being thrown.
                EditorControl.ZoomFactor = zoomControl1.Value;
            }
            catch (Exception ex)
            {
                MsgBox.Show(MessageResource.GEN_02, ex);
            }
        }

        /// <summary>
        /// Called when TxtEditor View/Zoom is changed
        /// </summary>
        /// <param name="sender">Object whose event called this method</param>
        /// <param name="e">Event argument</param>
        private void EditorControl_Zoomed(object sender, EventArgs e)
        {
            try
            {
                // Clamps the zoom to the range set in Constant.NotesPreview, then copies the final
                // value back to the zoom control.
                if (EditorControl.ZoomFactor < Constant.NotesPreview.MinZoomFactor)
                {
                    EditorControl.ZoomFactor = Constant.NotesPreview.MinZoomFactor;
                }
                else if (EditorControl.ZoomFactor > Constant.NotesPreview.MaxZoomFactor)
                {
                    EditorControl.ZoomFactor = Constant.NotesPreview.MaxZoomFactor;
                }
                zoomControl1.Value = EditorControl.ZoomFactor;
            }
            catch (Exception ex)
            {
                MsgBox.Show(MessageResource.GEN_02, ex);
            }
        }

        /// <summary>
        /// Called when the Draft copy checkbox value is changed
        /// </summary>
        /// <param name="sender">Object whose event called this method</param>
        /// <param name="e">Event argument</param>
        private void draftCopy_CheckedChanged_1(object sender, EventArgs e)
        {
            try
            {
                IsDocumentDirty = true;

                // Undo is off while the headers are rebuilt so these edits are not recorded, and
                // it is switched back on at the end.
                EditorControl.AllowUndo = false;

                TextControl tempTextControl = new TextControl();
                tempTextControl.CreateControl();

                if (draftCopy.Checked)
                {
                    foreach (Section sectionItem in (SectionCollection)EditorControl.Sections)
                    {
                        // Section 1 is never touched. Every other section loses its header; when
                        // none remains, a new one is added with a right-aligned 9pt paragraph
                        // reading [ Draft Copy ].
                        if (sectionItem.Number != 1)
                        {
                            sectionItem.HeadersAndFooters.Remove(HeaderFooterType.Header);


                            HeaderFooter objHeaderReference = sectionItem.HeadersAndFooters.GetItem(HeaderFooterType.Header);
                            HeaderFooter objFooterReference = sectionItem.HeadersAndFooters.GetItem(HeaderFooterType.Footer);

                            if (objHeaderReference == null)
                            {
                                sectionItem.HeadersAndFooters.Add(HeaderFooterType.Header);

                                objHeaderReference = sectionItem.HeadersAndFooters.GetItem(HeaderFooterType.Header);
                                objHeaderReference.Selection.Load("<p style='font-size:9.0pt;font-family:\"Times New Roman\"' align=\"right\">[ Draft Copy ]</p>", StringStreamType.HTMLFormat);
                            }
                        }
                    }
                }
                else
                {
                    foreach (Section sectionItem in (SectionCollection)EditorControl.Sections)
                    {
                        if (sectionItem.Number != 1)
                        {
                            sectionItem.HeadersAndFooters.Remove(HeaderFooterType.Header);

                            HeaderFooter objHeaderReference = sectionItem.HeadersAndFooters.GetItem(HeaderFooterType.Header);
                            HeaderFooter objFooterReference = sectionItem.HeadersAndFooters.GetItem(HeaderFooterType.Footer);

                            if (objHeaderReference == null)
                            {
                                sectionItem.HeadersAndFooters.Add(HeaderFooterType.Header);

                                objHeaderReference = sectionItem.HeadersAndFooters.GetItem(HeaderFooterType.Header);
                                // Unchecking rebuilds the same header with a single space in place
                                // of the label.
                                objHeaderReference.Selection.Load("<p style='font-size:9.0pt;font-family:\"Times New Roman\"' align=\"right\"> </p>", StringStreamType.HTMLFormat);
                            }
                        }
                    }
                }

                EditorControl.AllowUndo = true;
            }
            catch (Exception ex)
            {
                MsgBox.Show(MessageResource.GEN_02, ex);
            }
        }

        /// <summary>
        /// Function to handle paste operation
        /// </summary>
        public void HandlePasteOperation()
        {
            // The clipboard size is checked only when the caret is inside a table.
            Table table = EditorControl.Tables.GetItem();

            if (table != null)
            {
                RichTextBox box = new RichTextBox();
                // Loads the clipboard RTF into a RichTextBox to measure it; above 200000
                // characters the paste is refused with GEN_11.
                box.Rtf = Clipboard.GetText(TextDataFormat.Rtf);

                if (box.Rtf.Length <= 200000)
                {
                    try
                    {
                        EditorControl.Paste();
                    }
                    catch 
                    {
                        // A failed paste shows GEN_10 instead of letting the exception escape.
                        MsgBox.Show(MessageResource.GEN_10, MessageBoxIcon.Asterisk);
                    }
                }
                else
                {
                    MsgBox.Show(MessageResource.GEN_11, MessageBoxIcon.Asterisk);
                }
            }
            else
            {
                try
                {
                    EditorControl.Paste();
                }
                catch 
                {
                    MsgBox.Show(MessageResource.GEN_10, MessageBoxIcon.Asterisk);
                }
            }
        }

        #endregion

        #region Internal Methods

        #region Overridden

        /// <summary>
        /// Called when a shortcut is pressed in the editor
        /// </summary>
        /// <param name="msg">Form Message</param>
        /// <param name="keyData">Key Data</param>
        /// <returns>TRUE or FALSE</returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            bool isShortCutFound = false;

            // Returning true marks the key as handled, so the base form does not process it.
            switch (keyData)
            {
                // Ctrl+H and Ctrl+J are consumed without any action.
                case Keys.Control | Keys.H:
                    {
                        isShortCutFound = true;
                        break;
                    }
                case Keys.Control | Keys.I:
                    {
                        EditorControl.Selection.Italic = !EditorControl.Selection.Italic;

                        isShortCutFound = true;
                        break;
                    }
                case Keys.Control | Keys.J:
                    {
                        isShortCutFound = true;
                        break;
                    }
                case Keys.Control | Keys.V:
                    {
                        // Ctrl+V is handled only when the editor has focus; otherwise it falls
                        // through to the base handler.
                        if (EditorControl.Focused)
                        {
                            DocumentTarget CurDocumentTartget = EditorControl.DocumentTargets.GetItem();

                            if (CurDocumentTartget != null)
                            {
                                // Removes the document target at the caret before pasting.
                                EditorControl.DocumentTargets.Remove(CurDocumentTartget);
                            }

                            this.HandlePasteOperation();

                            isShortCutFound = true;
                        }
                        break;
                    }
            }

            // Any other key goes to the standard form handling.
            if (!isShortCutFound)
            {
                isShortCutFound = base.ProcessCmdKey(ref msg, keyData);
            }

            return isShortCutFound;

        }

        #endregion

        #endregion
    }
}
