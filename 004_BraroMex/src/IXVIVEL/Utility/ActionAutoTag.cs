/*
 * Copies values from a result table into the Excel sheet regions that a sheet layout marks for a
 * primary key, a user label, a serial or note number and a block of figure cells. It first makes
 * the user-label and serial-to-note areas visible, re-reading the sheet details when they are
 * shown, and hides them again at the end. It then walks every layout, or only the layout holding
 * the changed cell, and looks up each primary value in dtResult. A single-column primary
 * placeholder is filled row by row; any other placeholder is filled column by column. One nullable
 * overWriteData flag, set by Yes/No prompts, decides whether filled cells are overwritten, and
 * orange or pale green marks the matching highlight cells.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;

using braroMex.IXVIVEL.Classes;
using braroMex.IXVIVEL.UserControls;
using braroMex.braroMexCore.Classes;
using Application = Microsoft.Office.Interop.Excel.Application;

namespace braroMex.IXVIVEL.Utility
{
    /// <summary>
    /// Handles the Auto-mapping of Aggregates, Rectangle layouts and User labels
    /// </summary>
    public partial class ActionAutoTag
    {
        /// <summary>
        /// Following function runs the auto tagging for rectangular outline change, 1. Primary tag 2. Column tag 3. Figure tag 
        /// </summary>
        /// <param name="targetCell">manually changed cell where Primary mapping must be done</param>
        internal void SetAutoMapSheetLayoutDetails(Range targetCell, SheetEditorBL sheetBL, SheetDetails sheetDt, Worksheet ws, DataTable dtResult, Boolean isNoteColumn,Dictionary<int,AggregateFootnote> footnoteText, bool isOverwriteDragDrop)
        {
            // Screen redraw stays off for every read and write below; the finally block turns it
            // back on even when an exception escapes.
            ws.Application.ScreenUpdating = false;

            // These two helpers both reveal their sheet areas here and hide them again in the
            // finally block, so the same instances must last for the whole call.
            UserLabelsBL ulBl = new UserLabelsBL();
            SerialToNotesBL srToNtsBl = new SerialToNotesBL();
            // A flag is set only when the matching Show call returns false, and the finally block
            // hides the area only when its flag is still false, so an area that Show did not
            // reveal is left as it is.
            bool isSerialNotesHideOnEditRequired = false;
            bool isUserLabelHideOnEditRequired = false;
            var showElem = false;
            try
            {
                // When the labels are shown, the sheet details are read again below, so the
                // layouts that are walked match the sheet with the hidden areas visible.
                showElem = ulBl.ShowUserLabel(ws, true);
                if (!showElem)
                    isUserLabelHideOnEditRequired = true;
                else
                {
                    sheetDt = sheetBL.GetSheetDetails(ws.Name, true, true);
                }
                // The serial-to-note area gets the same handling; if both Show calls succeed, the
                // sheet details are read twice and the second read is the one that is used.
                showElem = srToNtsBl.ShowSerialToNote(ws, true);
                if (!showElem)
                    isSerialNotesHideOnEditRequired = true;
                else
                {
                    sheetDt = sheetBL.GetSheetDetails(ws.Name, true, true);
                }
            }
            catch { }
           
            // These are declared outside the try block so the finally block can clear them after
            // the work is done.
            Placeholder prim = null, usrLbl = null, serial = null, table = null;

            try
            {
                string primValue = string.Empty;
                string usrLabel = string.Empty;
                string text = string.Empty;
                // Each layout is handled on its own; prim, usrLbl and serial are reset to null so
                // that placeholders from one layout never carry over to the next.
                foreach (LayoutDetails l in sheetDt.Layouts)
                {
                    prim = null;
                    usrLbl = null;
                    serial = null;
                    table = l.TablePlaceholder;
                    // A null targetCell means every layout is filled; otherwise only a layout
                    // whose row and column range encloses the changed cell is processed, with the
                    // layout's column letters converted by Asc() for comparison with the numeric
                    // Range.Column.
                    if (targetCell == null || (targetCell.Column >= l.StartCol.Asc() && targetCell.Column <= l.EndCol.Asc() && targetCell.Row >= l.StartRow && targetCell.Row <= l.EndRow))
                    {
                        // If a layout holds two placeholders with the same id, the later one in
                        // the list wins.
                        foreach (Placeholder ph in l.Placeholders)
                        {
                            if (ph.PlaceholderId == "#PRIM#")
                            {
                                prim = ph;
                            }
                            if (ph.PlaceholderId == "#SERIAL#")
                            {
                               serial = ph;
                            }
                            if (ph.PlaceholderId == "#PRMUSRLBL#")
                            {
                                usrLbl = ph;
                            }
                        }

                        #region Column wise company label auto mapping, auto mapping defaults
                        
                        // A primary placeholder that spans one column holds one key per row, so
                        // the rows are walked; every other case goes to the column-wise branch
                        // below.
                        if (prim != null && prim.StartCol == prim.EndCol)
                        {
                            try
                            {
                                // i is the sheet row and addNum is its offset from the first
                                // primary row, for example StartRow 12 gives addNum 3 at row 15;
                                // both go up on every pass, even for skipped rows, so they stay in
                                // step.
                                int i = prim.StartRow;
                                int addNum = 0;
                                while (i <= prim.EndRow)
                                {
                                    // With a target cell, only the row of that cell is filled;
                                    // every other row falls through to the increments at the end
                                    // of the loop.
                                    if (targetCell != null && targetCell.Row != i)
                                    {
                                    }
                                    else
                                    {
                                        // The primary key is read from column A of the current
                                        // row, not from the primary placeholder's own column, and
                                        // is cleaned by SplitHashAndRemoveAtTheRate before lookup;
                                        // text keeps the raw value for the figure-cell checks.
                                        text = Convert.ToString(ws.Range["A" + i].Value2);
                                        primValue = text;
                                        string currCellText =
                                                Convert.ToString(ws.Range[prim.StartCol + i].Value2);
                                        if (!string.IsNullOrEmpty(primValue))
                                        {
                                            CommonUtil.SplitHashAndRemoveAtTheRate(ref primValue);
                                        }
                                        
                                        // Rows whose key is not found in dtResult are left
                                        // untouched.
                                        if (CheckIfPrimaryExist(primValue, dtResult) == true)
                                        {
                                            // Every highlight cell for this key turns orange
                                            // before any prompt, so the key stays marked even when
                                            // the user declines the overwrite.
                                            foreach (
                                                var cell in HighlightCell.HighlightCellsList.Where(
                                                    cell =>
                                                    (cell.ElementID != null) && cell.ElementID.Equals(primValue))
                                                )
                                            {
                                                cell.TxTableCell.CellFormat.BackColor = Color.Orange;
                                            }
                                            // Once the user has answered No in this or an earlier
                                            // call, each later row is skipped right away; i and
                                            // addNum must still go up here because continue
                                            // bypasses the increments at the end of the loop.
                                            if (overWriteData == false)
                                            {
                                                i = i + 1;
                                                addNum = addNum + 1;
                                                continue;
                                            }
                                            // The user is asked only while overWriteData has no
                                            // value and the label cell holds non-blank text, so
                                            // one answer covers all later rows and fields.
                                            if (usrLbl != null && !string.IsNullOrEmpty(Convert.ToString(ws.Range[usrLbl.StartCol + i].Value2)) && !overWriteData.HasValue && !string.IsNullOrEmpty(Convert.ToString(ws.Range[usrLbl.StartCol + i].Value2).Trim()))
                                            {
                                                if((MsgBox.Show(MessageResource.BP02_03_EM07, MessageBoxIcon.Question) == DialogResult.Yes))
                                                {
                                                    overWriteData = true;
                                                }
                                                else
                                                {
                                                    // The condition above requires overWriteData to have
                                                    // no value, so a No answer always stores false here.
                                                    if (overWriteData != true)
                                                    {
                                                        overWriteData = false;
                                                    }
                                                }
                                            }
                                            if (overWriteData == false)
                                            {
                                                i = i + 1;
                                                addNum = addNum + 1;
                                                continue;
                                            }
                                            // Only the first matching highlight cell in column 1
                                            // turns pale green, marking the label as filled; break
                                            // stops after that one.
                                            foreach (
                                                var cell in HighlightCell.HighlightCellsList.Where(
                                                    cell =>
                                                    (cell.ElementID != null) && cell.ElementID.Equals(primValue) && cell.TxTableCell.Column==1)
                                                )
                                            {
                                                cell.TxTableCell.CellFormat.BackColor = Color.PaleGreen;
                                                break;
                                            }
                                            // The label is written when no answer has been given
                                            // yet, when the answer was Yes, or when the cell is
                                            // empty; a No answer has already skipped the row
                                            // above.
                                            if (usrLbl != null && (!overWriteData.HasValue || overWriteData.Value || string.IsNullOrEmpty(Convert.ToString(ws.Range[usrLbl.StartCol+i].Value2))))
                                            {
                                                SetValueInSheetCell(ws, i, usrLbl.StartCol, SetCompanyLabels(primValue, dtResult, isNoteColumn));
                                            }
                                            // The serial cell gets the same one-time prompt as the
                                            // label cell, asked only if no earlier check in this
                                            // call or an earlier one produced an answer.
                                            if (serial != null && !string.IsNullOrEmpty(Convert.ToString(ws.Range[serial.StartCol + i].Value2)) && !overWriteData.HasValue && !string.IsNullOrEmpty(Convert.ToString(ws.Range[serial.StartCol + i].Value2).Trim()))
                                            {
                                                if ((MsgBox.Show(MessageResource.BP02_03_EM07, MessageBoxIcon.Question) == DialogResult.Yes))
                                                {
                                                    overWriteData = true;
                                                }
                                                else
                                                {
                                                    if (overWriteData != true)
                                                    {
                                                        overWriteData = false;
                                                    }
                                                }
                                            }
                                            if (overWriteData == false)
                                            {
                                                i = i + 1;
                                                addNum = addNum + 1;
                                                continue;
                                            }
                                            // Column 2 turns pale green only when note numbers are
                                            // in use, matching the serial write below.
                                            foreach (
                                                var cell in HighlightCell.HighlightCellsList.Where(
                                                    cell =>
                                                    (cell.ElementID != null) && cell.ElementID.Equals(primValue) && cell.TxTableCell.Column==2 && isNoteColumn)
                                                )
                                            {
                                                cell.TxTableCell.CellFormat.BackColor = Color.PaleGreen;
                                                break;
                                            }
                                            // Without a note column the serial cell is cleared;
                                            // with one, SetSerialNotes gets addNum so it can pick
                                            // the value for this row's offset.
                                            if (serial != null && (!overWriteData.HasValue || overWriteData.Value || string.IsNullOrEmpty(Convert.ToString(ws.Range[serial.StartCol + i].Value2))))
                                            {
                                                if(isNoteColumn == false)
                                                    ws.Range[serial.StartCol + i].Value2 = null;
                                                else
                                                    SetValueInSheetCell(ws, i, serial.StartCol, SetSerialNotes(primValue, dtResult, isNoteColumn, addNum));
                                            }
                                            // mExcessCol runs over every column of the table
                                            // placeholder; for a table from B to E, Asc() gives a
                                            // difference of 3, so offsets 0 to 3 address B, C, D
                                            // and E of the current row.
                                            int mExcessCol;
                                            for (mExcessCol = 0;
                                                 mExcessCol <= table.EndCol.Asc() - table.StartCol.Asc();
                                                 mExcessCol++)
                                            {
                                                // The prompt fires only for a figure cell that
                                                // IsFigureValueCellForEdit accepts, that already
                                                // holds non-blank text and for which dtResult has a
                                                // value, and only while no answer is stored.
                                                if (IsFigureValueCellForEdit(ws,
                                                                             (table.StartCol.Asc() + mExcessCol).Chr() +
                                                                             System.Convert.ToString(i)
                                                                             ,text)
                                                    &&
                                                    !string.IsNullOrEmpty(Convert.ToString(ws.Range[(table.StartCol.Asc() + mExcessCol).Chr() +
                                                                                          Convert.ToString(i)].Value2))
                                                    &&
                                                    !string.IsNullOrEmpty(
                                                        Convert.ToString(ws.Range[(table.StartCol.Asc() + mExcessCol).Chr() +
                                                                                  System.Convert.ToString(i)].Value2).
                                                            Trim())
                                                    && IsFigValueNull(primValue, dtResult, isNoteColumn, mExcessCol) ==
                                                    false &&
                                                    !overWriteData.HasValue)
                                                {
                                                    if(MsgBox.Show(MessageResource.BP02_03_EM07, MessageBoxIcon.Question) == DialogResult.Yes)
                                                    {
                                                        overWriteData = true;
                                                    }
                                                    else
                                                    {
                                                        if(overWriteData != true)
                                                        {
                                                            overWriteData = false;
                                                        }
                                                    }
                                                }

                                                // The write has the same cell and data checks, and
                                                // it goes ahead when no answer exists, when the
                                                // answer was Yes, or when the cell is empty.
                                                if (IsFigureValueCellForEdit(
                                                    ws, (table.StartCol.Asc() + mExcessCol).Chr() +
                                                        System.Convert.ToString(i),text)
                                                    &&
                                                    (!overWriteData.HasValue || overWriteData.Value ||
                                                     string.IsNullOrEmpty(Convert.ToString(ws.Range[(table.StartCol.Asc() + mExcessCol).Chr() +
                                                                                          Convert.ToString(i)].Value2)))
                                                    && IsFigValueNull(primValue, dtResult, isNoteColumn, mExcessCol) == false)
                                                {
                                                    var figVal =
                                                        Convert.ToString(
                                                            SetTagFigureValue(primValue, dtResult, isNoteColumn,
                                                                              mExcessCol));
                                                    
                                                    // Spaces are removed and brackets become a leading
                                                    // minus before parsing; for example " (1 234.50) "
                                                    // becomes "(1234.50)", then "-1234.50", and
                                                    // decimal.TryParse turns it into the number
                                                    // -1234.50, written back as text in the current
                                                    // culture.
                                                    if(!string.IsNullOrEmpty(figVal))
                                                    {
                                                        figVal = figVal.Replace(" ", "");
                                                        figVal = figVal.Trim();
                                                        int indexBk = figVal.IndexOf("(");
                                                        if(indexBk >= 0 && figVal.IndexOf(")") >= 0)
                                                        {
                                                            
                                                            figVal = figVal.Replace("(", "-");
                                                            figVal = figVal.Replace(")", "");
                                                            
                                                        }
                                                        decimal n;
                                                        // A value that does not parse as a decimal is
                                                        // written as the cleaned text and not as a number.
                                                        if(decimal.TryParse(figVal, out n))
                                                        {
                                                            figVal = n.ToString();
                                                        }
                                                    }
                                                    
                                                    // The cell's footnote is deleted with all sheets
                                                    // unlocked and they are locked again right after, so
                                                    // the locked check below sees the normal protection
                                                    // state.
                                                    FootNotesBL objFootnoteBL = new FootNotesBL(true);
                                                    Startup.UnlockAllSheets(ws.Name);
                                                    objFootnoteBL.DeleteFootNote(i,
                                                                                (table.StartCol.Asc() +
                                                                                    mExcessCol).Chr(), ref ws);
                                                    Startup.LockAllSheets(ws.Name);
                                                    // Locked cells are never written; an empty result is
                                                    // stored as null so that Excel clears the cell and
                                                    // no empty string is left in it.
                                                    if (!(bool)ws.Range[(table.StartCol.Asc() + mExcessCol).Chr() +
                                                                     Convert.ToString(i)].Locked)
                                                    {
                                                        if (string.IsNullOrEmpty(figVal))
                                                            figVal = null;
                                                        ws.Range[(table.StartCol.Asc() + mExcessCol).Chr() +
                                                                 Convert.ToString(i)].Value2 =
                                                                 figVal;
                                                    }
                                                }
                                                // A No answer from the prompt above ends the figure
                                                // loop for this row; the row loop still goes on, and
                                                // each later key row is skipped at the first check.
                                                if (overWriteData == false)
                                                {
                                                    break;
                                                }
                                            }
                                            
                                        }
                                    }
                                    i = i + 1;
                                    addNum = addNum + 1;
                                }
                            }
                            catch
                            {
                            }
                        }
                        #endregion Column wise company label auto mapping
                        
                        #region Row Wise company label auto mapping
                        
                        else
                        {
                            // Here the primary placeholder spans several columns, each holding one
                            // key, so the columns are walked and addNum is the column offset
                            // applied to the table, label and serial start columns.
                            try
                            {
                                // i is the numeric column from Asc(); Chr() turns it back into a
                                // letter for each cell address.
                                int i = prim.StartCol.Asc();
                                int addNum = 0;
                                while (i <= prim.EndCol.Asc())
                                {
                                    // The key is read three rows above the layout start in the
                                    // current column, for example row 7 for a layout starting at
                                    // row 10; the target cell does not narrow this branch, so
                                    // every column of the placeholder is filled.
                                    text = Convert.ToString(ws.Range[i.Chr() + (l.StartRow - 3)].Value2);
                                    primValue = text;
                                    var prevColText = Convert.ToString(ws.Range[i.Chr() + prim.StartRow].Value2);
                                    if (!string.IsNullOrEmpty(primValue))
                                    {
                                        CommonUtil.SplitHashAndRemoveAtTheRate(ref primValue);
                                    }
                                    
                                    // Columns whose key is not found in dtResult are skipped, but
                                    // i and addNum still go up at the end of the loop.
                                    if (CheckIfPrimaryExist(primValue, dtResult) == true)
                                    {
                                        int mExcessRow;
                                       
                                        // mExcessRow runs over every row of the table placeholder
                                        // and is also the row index passed to IsFigValueNull and
                                        // SetTagFigureValue.
                                        for (mExcessRow = 0;
                                             mExcessRow <= table.EndRow - table.StartRow;
                                             mExcessRow++)
                                        {
                                            // A prompt comes up, while no answer is stored, when
                                            // dtResult has a figure for an editable cell, that
                                            // cell and the first user-label cell hold text, and a
                                            // serial placeholder exists whose first cell is empty.
                                            if(!IsFigValueNull(primValue, dtResult, isNoteColumn,mExcessRow) && IsFigureValueCellForEdit(
                                                ws, (table.StartCol.Asc() + addNum).Chr() + 
                                                (table.StartRow + mExcessRow),text)
                                                &&
                                                !((string.IsNullOrEmpty(Convert.ToString(ws.Range[(table.StartCol.Asc() + addNum).Chr() +
                                                                                          (table.StartRow + mExcessRow)].Value2))
                                                 || (usrLbl != null && string.IsNullOrEmpty(Convert.ToString(ws.Range[usrLbl.StartCol +
                                                                                          usrLbl.StartRow].Value2)))) && serial != null && string.IsNullOrEmpty(Convert.ToString(ws.Range[serial.StartCol + serial.StartRow].Value2)))
                                                && !overWriteData.HasValue)
                                            {
                                                if (MsgBox.Show(MessageResource.BP02_03_EM07, MessageBoxIcon.Question) == DialogResult.Yes)
                                                {
                                                    overWriteData = true;
                                                }
                                                else
                                                {
                                                    if (overWriteData != true)
                                                    {
                                                        overWriteData = false;
                                                    }
                                                }
                                            }
                                            // The label and serial cells of this column, shifted
                                            // by addNum from their start columns, can each raise
                                            // the same one-time prompt when they already hold
                                            // text.
                                            if (usrLbl != null && !string.IsNullOrEmpty(Convert.ToString(ws.Range[(usrLbl.StartCol.Asc() + addNum).Chr() + usrLbl.StartRow].Value2)) && !overWriteData.HasValue)
                                            {
                                                if ((MsgBox.Show(MessageResource.BP02_03_EM07, MessageBoxIcon.Question) == DialogResult.Yes))
                                                {
                                                    overWriteData = true;
                                                }
                                                else
                                                {
                                                    if (overWriteData != true)
                                                    {
                                                        overWriteData = false;
                                                    }
                                                }
                                            }
                                            if (serial != null && !string.IsNullOrEmpty(Convert.ToString(ws.Range[(serial.StartCol.Asc() + addNum).Chr() + serial.StartRow].Value2)) && !overWriteData.HasValue)
                                            {
                                                if ((MsgBox.Show(MessageResource.BP02_03_EM07, MessageBoxIcon.Question) == DialogResult.Yes))
                                                {
                                                    overWriteData = true;
                                                }
                                                else
                                                {
                                                    if (overWriteData != true)
                                                    {
                                                        overWriteData = false;
                                                    }
                                                }
                                            }
                                            // After a No answer, every highlight cell for this key
                                            // turns orange, and the row loop ends when the
                                            // highlight list holds any entries; with an empty list
                                            // the loop goes on, but the write below is skipped for
                                            // any cell that is not empty.
                                            if (overWriteData == false)
                                            {
                                                foreach (
                                                    var cell in HighlightCell.HighlightCellsList.Where(
                                                        cell =>
                                                        (cell.ElementID != null) && cell.ElementID.Equals(primValue))
                                                    )
                                                {
                                                    cell.TxTableCell.CellFormat.BackColor = Color.Orange;
                                                }
                                                if (HighlightCell.HighlightCellsList != null && HighlightCell.HighlightCellsList.Count > 0)
                                                {
                                                    break;
                                                }
                                            }
                                            
                                            // The figure is written when dtResult has a value, the
                                            // cell is editable and the overwrite rule allows it,
                                            // and only if the cell is not locked; unlike the
                                            // single-column branch, the value is not normalised
                                            // first.
                                            if (IsFigValueNull(primValue, dtResult, isNoteColumn,
                                                                                            mExcessRow) ==
                                                                false && IsFigureValueCellForEdit(ws, (table.StartCol.Asc() + addNum).Chr() + 
                                            (table.StartRow + mExcessRow),text)
                                                &&
                                                (!overWriteData.HasValue || overWriteData.Value ||
                                                 string.IsNullOrEmpty(Convert.ToString(ws.Range[(table.StartCol.Asc() + addNum).Chr() +
                                                                                      (table.StartRow + mExcessRow)].Value2))))
                                            {
                                                if ((bool)ws.Range[(table.StartCol.Asc() + addNum).Chr() +
                                                             (table.StartRow + mExcessRow)].Locked == false)
                                                    ws.Range[(table.StartCol.Asc() + addNum).Chr() +
                                                             (table.StartRow + mExcessRow)].Value2 =
                                                        SetTagFigureValue(primValue, dtResult,
                                                                          isNoteColumn, mExcessRow);
                                            }
                                        }
                                        // Labels and serials are written whether no answer was
                                        // given or the answer was Yes; a No answer skips them.
                                        if (overWriteData != false)
                                        {
                                            // Start cells are computed once per key column: the
                                            // figure cell is the table's first row in the shifted
                                            // column, and the label and serial cells are their
                                            // placeholders' start rows in shifted columns, with 0
                                            // and null when the placeholder is absent.
                                            int pStartRow = table.StartRow;
                                            string pStartCol = (table.StartCol.Asc() + addNum).Chr();
                                            int uStartRow = usrLbl != null ? usrLbl.StartRow : 0;
                                            string uStartCol = usrLbl != null ? (usrLbl.StartCol.Asc() + addNum).Chr() : null;
                                            int sStartRowExist = serial != null ? serial.StartRow : 0;
                                            string sStartColExist = serial != null ? (serial.StartCol.Asc() + addNum).Chr() : null;

                                            //Adding primary after note no. /serial if text is existing in future
                                            if (usrLbl != null && IsFigureValueCellForEdit(ws, pStartCol + pStartRow,text) && (!overWriteData.HasValue || overWriteData.Value || ws.Range[uStartCol + sStartRowExist].Value2 == null))
                                            {
                                                // When footnoteText is given, this is not a
                                                // drag-and-drop overwrite and the label cell has
                                                // text, the text is kept and the parent label of
                                                // footnoteText[0] is added after a pipe, for example
                                                // "Sales|Revenue"; otherwise the label from dtResult
                                                // replaces it.
                                                string prevText = Convert.ToString(ws.Range[uStartCol + uStartRow].Value2);
                                                if (footnoteText != null && footnoteText.Count > 0 && isOverwriteDragDrop == false && !string.IsNullOrEmpty(prevText))
                                                {
                                                    prevText = prevText + "|" + footnoteText[0].ParentLabelText;
                                                    SetValueInSheetCell(ws, uStartRow, uStartCol, prevText);
                                                }
                                                else
                                                    SetValueInSheetCell(ws, uStartRow, uStartCol, SetCompanyLabels(primValue, dtResult, isNoteColumn));
                                            }

                                            //Adding note no. / serial after primary if text is existing in future.
                                            if (serial != null && isNoteColumn && IsFigureValueCellForEdit(ws, pStartCol + pStartRow,text) && (!overWriteData.HasValue || overWriteData.Value || string.IsNullOrEmpty(Convert.ToString(ws.Range[sStartColExist + sStartRowExist].Value2))))
                                            {
                                                // New note numbers are added after existing ones
                                                // with a comma, for example "1" and "3" give "1,3",
                                                // under the same footnote and drag-and-drop
                                                // conditions; otherwise the fresh value from
                                                // SetSerialNotes is written.
                                                string prevFootNote = Convert.ToString(ws.Range[sStartColExist + sStartRowExist].Value2);
                                                string newFootNote = SetSerialNotes(primValue, dtResult, isNoteColumn, addNum);
                                                if (footnoteText != null && footnoteText.Count > 0 && !string.IsNullOrEmpty(prevFootNote) && !string.IsNullOrEmpty(newFootNote) && isOverwriteDragDrop == false) 
                                                {
                                                    prevFootNote = prevFootNote + "," + newFootNote;//adding dragged footnote to the prev cell
                                                    SetValueInSheetCell(ws, sStartRowExist, sStartColExist, prevFootNote);
                                                }
                                                else
                                                    SetValueInSheetCell(ws, sStartRowExist, sStartColExist, SetSerialNotes(primValue, dtResult, isNoteColumn, addNum));
                                            }
                                        }
                                    }
                                    // Both counters go up together, so addNum stays equal to the
                                    // distance of column i from the primary start column.
                                    i = i + 1;
                                    addNum = addNum + 1;
                                }
                            }
                            catch
                            {
                            }
                        }
                        #endregion Row Wise company label auto mapping
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors from the layout walk go back to the caller once the finally block has
                // run; errors inside either branch's inner try are swallowed, and that branch
                // stops for the current layout.
                throw ex;
            }
            finally
            {
                // Each area is hidden again only if its Show call above reported true, so the
                // sheet returns to the view it had before the call.
                if (isUserLabelHideOnEditRequired == false)
                    ulBl.HideUserLabel(ws, true);
                if (isSerialNotesHideOnEditRequired == false)
                    srToNtsBl.HideSerialToNote(ws, true);
                // Sheets are locked again here as well, so a failure between the unlock and lock
                // around the footnote deletion still leaves them locked.
                if (ws != null)
                    Startup.LockAllSheets(ws.Name);
                // Redraw is turned back on before the locals are cleared; overWriteData is not
                // reset, so an answer given now still applies to later calls.
                ws.Application.ScreenUpdating = true;
                ws = null;
                prim = null;
                usrLbl = null;
                serial = null;
                table = null;
            }
        }
    }
}
