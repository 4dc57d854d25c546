/*
 * Reads, draws, resizes and deletes rectangular layouts on the worksheets of the workbook held in
 * CommonData._WORKBOOK. Each layout is framed by corner marker strings and holds a table
 * placeholder with other placeholders around it, whose IDs sit in a reference row and a reference
 * column. SearchSheet finds the markers to get the outer bounds, and
 * GetLayoutDetailsFromLayoutCordinates turns the reference cells into Placeholder objects.
 * GetLayoutDetailsFromSheet combines the two and is where most editing methods start. Editing
 * methods insert or delete sheet cells, change the bound on the LayoutDetails object, then re-read
 * coordinates and placeholders from the sheet. Column inserts push layouts lying to the right
 * through the recursive AfterLayoutColumnInsert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Excel;
using System.Drawing;

using braroMex.IXVIVEL.Utility;

namespace braroMex.braroMexCore.Classes
{
    partial class LayoutEditorBL
    {
        /// <summary>
        /// Prints the layout at the specified location in the specified worksheet
        /// </summary>
        /// <param name="lytDetails"></param>
        /// <param name="sheetName"></param>
        /// 
        public bool PrintLayoutToTheSheet(LayoutDetails lytDetails, string sheetName)
        {
            // Draws a new layout. If it would run into an existing layout on the right or below,
            // it first inserts cells to make room. It then writes the layout information, formats
            // every placeholder and the table, writes placeholder IDs into the label column and
            // header row, writes the corner markers that SearchSheet looks for, and seeds default
            // domain values. Any exception makes it return false, and sheet changes already made
            // are not undone.
            try
            {
                int actStartCol = lytDetails.GetActualStartCol().Asc();
                int actEndCol = lytDetails.GetActualEndCol().Asc();
                int actStartRow = lytDetails.GetActualStartRow();
                int actEndRow = lytDetails.GetActualEndRow();
                // Layouts already on the sheet are read without placeholders, because only their
                // outer bounds are needed to measure the overlap.
                List<LayoutDetails> lyts = GetLayoutDetailsFromSheet(sheetName, false);

                int diffEndRow = 0;
                int diffEndCol = 0;


                // Only the start row is probed to the right, since actStartRow is passed as both
                // start and end row, beginning from actStartCol. When nothing is found the helper
                // returns the column it was given, so currStCol equals actStartCol and the test
                // leaves diffEndCol at 0. Example: actStartCol 4, actEndCol 10 and a layout found
                // starting at column 8. Then 10 < 7 is false and 4 != 8, so diffEndCol = 10 - 8 +
                // 3 = 5 columns are inserted.
                int currStCol = NearestColToRightForLayout(ref lyts, actStartRow, actStartRow, actStartCol);
                if (!(actEndCol < currStCol - 1 || actStartCol == currStCol))
                    diffEndCol = actEndCol - currStCol + 3;
                // The same pattern runs downward across every column of the new layout. With no
                // layout below, actStartRow comes back and no rows are inserted. Example:
                // actEndRow 30 and the nearest layout below starts at row 25. Then 30 < 24 is
                // false, so diffEndRow = 30 - 25 + 4 = 9 rows.
                int currEndRow = NearestRowBelowForLayout(ref lyts, actStartCol, actEndCol, actStartRow);
                if (!(actEndRow < currEndRow - 1 || actStartRow == currEndRow))
                    diffEndRow = actEndRow - currEndRow + 4;

                Worksheet currWs = CommonData._WORKBOOK.Sheets[sheetName] as Worksheet;
                Range currCell = null;

                // Each single-cell insert at the start cell shifts the cells of that row one
                // column right. AfterLayoutColumnInsert then shifts the parts of the layouts on
                // the right that lie above or below that row, so those layouts move as blocks. It
                // works from the lyts list as read before any insert.
                if (diffEndCol > 0)
                {
                    currCell = currWs.get_Range(actStartCol.Chr().ToString() + actStartRow, Type.Missing);
                    for (int i = 0; i < diffEndCol; i++)
                    {
                        currCell.Insert(XlInsertShiftDirection.xlShiftToRight, true);
                        AfterLayoutColumnInsert(actStartCol, actStartRow, actStartRow, ref lyts, ref currWs, false, true);
                    }

                }
                if (diffEndRow > 0)
                {
                    // The list is re-read because the column inserts above may have moved layouts.
                    // Entire rows are inserted at the start row, which moves everything below down
                    // together, so no per-layout push is needed here.
                    lyts = GetLayoutDetailsFromSheet(sheetName,false);
                    currCell = currWs.get_Range(actStartCol.Chr().ToString() + actStartRow, actEndCol.Chr().ToString() + actStartRow).EntireRow;
                    for (int i = 0; i < diffEndRow; i++)
                    {
                        currCell.Insert(XlInsertShiftDirection.xlShiftDown, true);
                    }

                }

                // These are frame positions one step outside the layout's stored bounds: labelCol
                // on the left, handlerCol on the right, headerrow above and footerrow below.
                // SearchSheet later moves the bounds it finds one step inward, which gives back
                // StartRow, EndRow, StartCol and EndCol.
                int headerrow = lytDetails.StartRow - 1;
                int footerrow = lytDetails.EndRow + 1;
                string labelCol = (lytDetails.StartCol.Asc() - 1).Chr();
                string handlerCol = (lytDetails.EndCol.Asc() + 1).Chr();


                lytDetails.WriteLayoutInformation(ref currWs);


                Range currLytRange = currWs.get_Range(actStartCol.Chr().ToString() + actStartRow, actEndCol.Chr().ToString() + actEndRow);
                int tagCountTop = 0, tagCountLeft = 0;
                // Horizontal and global placeholders get their ID in the label column on their
                // start row. Vertical placeholders get theirs in the header row above their start
                // column. #DOM# placeholders are counted by direction for the domain defaults
                // written at the end.
                foreach (Placeholder cPlc in lytDetails.Placeholders)
                {
                   
                    Range phRange = currWs.get_Range(cPlc.StartCol + cPlc.StartRow, cPlc.EndCol + cPlc.EndRow);
                    lytDetails.FormatRange(cPlc, ref phRange);
                    if (lytDetails.IsPlaceholderGlobal(cPlc) || lytDetails.IsPlaceholderHorizontal(cPlc))
                    {
                        currWs.get_Range(labelCol + cPlc.StartRow, Type.Missing).Value2 = cPlc.PlaceholderId;
                        if (cPlc.PlaceholderId == "#DOM#")
                        {
                            tagCountLeft++;
                        }
                    }
                    else if (lytDetails.IsPlaceholderVertical(cPlc))
                    {
                        currWs.get_Range(cPlc.StartCol + headerrow, Type.Missing).Value2 = cPlc.PlaceholderId;
                        if (cPlc.PlaceholderId == "#DOM#")
                        {
                            tagCountTop++;
                        }
                    }

                }

                Range currLytTableRange = null;
                // The table placeholder's ID is written three times: in the label column one row
                // above the table and one row below it, and in the header row one column past the
                // table's end. GetLayoutDetailsFromLayoutCordinates reads the table bounds back
                // from #TABLE# cells at these same offsets, stepping one cell inward on each side.
                currLytTableRange = currWs.get_Range(lytDetails.TablePlaceholder.StartCol + lytDetails.TablePlaceholder.StartRow, lytDetails.TablePlaceholder.EndCol + lytDetails.TablePlaceholder.EndRow);
                lytDetails.FormatRange(lytDetails.TablePlaceholder, ref currLytTableRange);
               
                currWs.get_Range(labelCol + (lytDetails.TablePlaceholder.StartRow - 1), Type.Missing).Value2 = lytDetails.TablePlaceholder.PlaceholderId;

                currWs.get_Range(labelCol + (lytDetails.TablePlaceholder.EndRow + 1), Type.Missing).Value2 = lytDetails.TablePlaceholder.PlaceholderId;

                currWs.get_Range((lytDetails.TablePlaceholder.EndCol.Asc() + 1).Chr() + headerrow, Type.Missing).Value2 = lytDetails.TablePlaceholder.PlaceholderId;

                // SearchSheet rebuilds the layout bounds from #LAYOUTSCSR#, #LAYOUTECSR# and
                // #LAYOUTECER#, and counts a match only when its font ColorIndex is 2.
                // #LAYOUTSCER# is written here, but SearchSheet does not search for it.
                currWs.get_Range(labelCol + headerrow, Type.Missing).Value2 = "#LAYOUTSCSR#";
                currWs.get_Range(handlerCol + headerrow, Type.Missing).Value2 = "#LAYOUTECSR#";
                currWs.get_Range(labelCol + footerrow, Type.Missing).Value2 = "#LAYOUTSCER#";
                currWs.get_Range(handlerCol + footerrow, Type.Missing).Value2 = "#LAYOUTECER#";

                // For N vertical #DOM# placeholders, the default value is N zeros joined by
                // DomainElement.S_DimCom. For N = 3 it is "0", S_DimCom, "0", S_DimCom, "0", and
                // for N = 1 it is just "0". The value is written in the GetLeftDomainCol column on
                // every table row.
                if (tagCountTop > 0)
                {
                    string startRange = lytDetails.GetLeftDomainCol();
                    string rngValue = "0";
                    for (; tagCountTop > 1; tagCountTop--)
                    {
                        rngValue += DomainElement.S_DimCom + "0";
                    }
                    for (int i = lytDetails.TablePlaceholder.StartRow; i <= lytDetails.TablePlaceholder.EndRow; i++)
                    {
                        currWs.get_Range(startRange + i, Type.Missing).Value2 = rngValue;

                    }
                }
                // The same string is built for the #DOM# placeholders counted in the label column,
                // and written on the GetTopDomainRow row in every table column.
                if (tagCountLeft > 0)
                {
                    int currRow = lytDetails.GetTopDomainRow();
                    string rngValue = "0";
                    for (; tagCountLeft > 1; tagCountLeft--)
                    {
                        rngValue += DomainElement.S_DimCom + "0";
                    }
                    for (int i = lytDetails.TablePlaceholder.StartCol.Asc(); i <= lytDetails.TablePlaceholder.EndCol.Asc(); i++)
                    {
                        currWs.get_Range(i.Chr() + currRow, Type.Missing).Value2 = rngValue;

                    }
                }
                return true;
            }
            catch
            {
                return false;
            }

        }


        #region Axis Measure

        /// <summary>
        /// Finds the nearest row below for layout
        /// </summary>
        /// <param name="lytList"></param>
        /// <param name="actStCol"></param>
        /// <param name="actEndCol"></param>
        /// <param name="actEndRow"></param>
        /// <returns></returns>
        private int NearestRowBelowForLayout(ref List<LayoutDetails> lytList, int actStCol, int actEndCol, int actEndRow)
        {
            // Returns the smallest start row among the layouts found below actEndRow, probing
            // every column from actStCol to actEndCol. If no probe finds a layout, actEndRow
            // itself is returned, and the caller compares that with its own row to detect the
            // no-neighbour case. Example: probes at columns 3, 4 and 5 find layouts starting at
            // rows 40, none and 32, so the result is 32.
            LayoutDetails next = GetNextLayoutBelowCrossingTheColumn(ref lytList, actStCol, actEndRow, false, true);
            int minRow = actEndRow;
            bool found = false;
            if (next != null)
            {
                minRow = next.GetActualStartRow();
                found = true;
            }
            for (int i = actStCol + 1; i <= actEndCol; i++)
            {
                next = GetNextLayoutBelowCrossingTheColumn(ref lytList, i, actEndRow, false, true);
                if (next != null)
                {
                    if (!found)
                    {
                        minRow = next.GetActualStartRow();
                        found = true;
                    }
                    else if (next.GetActualStartRow() < minRow)
                    {
                        minRow = next.GetActualStartRow();
                    }
                }


            }
            return minRow;

        }

        /// <summary>
        /// Finds the nearest column to right for layout
        /// </summary>
        /// <param name="lytList"></param>
        /// <param name="actStRow"></param>
        /// <param name="actEndRow"></param>
        /// <param name="actEndCol"></param>
        /// <returns></returns>
        private int NearestColToRightForLayout(ref List<LayoutDetails> lytList, int actStRow, int actEndRow, int actEndCol)
        {
            // Probes row actStRow for the nearest layout that starts right of actEndCol and takes
            // its start column; the following rows up to actEndRow are probed as well. When no
            // probe finds anything, actEndCol is returned unchanged, which PrintLayoutToTheSheet
            // reads as having no neighbour.
            LayoutDetails next = GetNextLayoutOnRightCrossingTheRow(ref lytList, actEndCol, actStRow, false, true);
            int minCol = actEndCol;
            bool found = false;
            if (next != null)
            {
                minCol = next.GetActualStartCol().Asc();
                found = true;
            }
            for (int i = actStRow + 1; i <= actEndRow; i++)
            {
                next = GetNextLayoutOnRightCrossingTheRow(ref lytList, actEndRow, i, false, true);
                if (next != null)
                {
                    if (!found)
                    {
                        minCol = next.GetActualStartCol().Asc();
                        found = true;
                    }
                    else if (next.GetActualStartRow() < minCol)
                    {
                        minCol = next.GetActualStartCol().Asc();
                    }
                }


            }
            return minCol;

        }

        /// <summary>
        /// Gets the next below layout crossing the column
        /// </summary>
        /// <param name="lytList"></param>
        /// <param name="actCol"></param>
        /// <param name="belowRow"></param>
        /// <param name="forStart"></param>
        /// <param name="forBoth"></param>
        /// <returns></returns>
        private LayoutDetails GetNextLayoutBelowCrossingTheColumn(ref List<LayoutDetails> lytList, int actCol, int belowRow, bool forStart, bool forBoth)
        {
            // Among the layouts that start strictly below belowRow, finds the first one that
            // straddles actCol. The start test (start column < actCol <= end column) and the end
            // test (start column <= actCol < end column) differ only at the edges. For actCol 5, a
            // layout over columns 3..5 passes only the start test, one over 5..8 passes only the
            // end test, and one over 4..6 passes both. forStart uses the start test, otherwise the
            // end test is used. forBoth runs both tests and returns the match that starts higher,
            // preferring the start-test match on a tie.
            if (lytList != null && lytList.Count != 0)
            {
                // Sorting by start row makes the first match in each scan the nearest qualifying
                // layout below.
                List<LayoutDetails> lyts = (from tmpLyt in lytList where tmpLyt.GetActualStartRow() > belowRow orderby tmpLyt.GetActualStartRow() select tmpLyt).ToList();
                LayoutDetails startLyt = null;
                LayoutDetails endLyt = null;
                if (forStart || forBoth)
                {
                    for (int i = 0; i < lyts.Count; i++)
                    {
                        if (lyts[i].GetActualStartCol().Asc() < actCol && lyts[i].GetActualEndCol().Asc() >= actCol)
                        {
                            startLyt = lyts[i];
                            break;
                        }
                    }
                    if (!forBoth)
                    {
                        return startLyt;
                    }
                }
                if (!forStart || forBoth)
                {
                    for (int i = 0; i < lyts.Count; i++)
                    {
                        if (lyts[i].GetActualStartCol().Asc() <= actCol && lyts[i].GetActualEndCol().Asc() > actCol)
                        {
                            endLyt = lyts[i];
                            break;
                        }
                    }
                    if (!forBoth)
                    {
                        return endLyt;
                    }
                }
                if (forBoth)
                {
                    if (startLyt == null && endLyt == null)
                    {
                        return null;
                    }
                    else if (startLyt != null && endLyt == null)
                    {
                        return startLyt;
                    }
                    else if (startLyt == null && endLyt != null)
                    {
                        return endLyt;
                    }
                    else if (startLyt != null && endLyt != null)
                    {
                        if (startLyt.GetActualStartRow() <= endLyt.GetActualStartRow())
                        {
                            return startLyt;
                        }
                        else
                        {
                            return endLyt;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the next right layout crossing the row
        /// </summary>
        /// <param name="lytList"></param>
        /// <param name="rightCol"></param>
        /// <param name="actRow"></param>
        /// <param name="forStart"></param>
        /// <param name="forBoth"></param>
        /// <returns></returns>
        private LayoutDetails GetNextLayoutOnRightCrossingTheRow(ref List<LayoutDetails> lytList, int rightCol, int actRow, bool forStart, bool forBoth)
        {
            // Mirrors the method above with rows and columns swapped. Among layouts that start
            // strictly right of rightCol, sorted by start column, it finds the first whose rows
            // straddle actRow. The start and end tests work on rows in the same way. forBoth
            // returns the match further left, preferring the start-test match on a tie. A null or
            // empty list gives null.
            if (lytList != null && lytList.Count != 0)
            {
                List<LayoutDetails> lyts = (from tmpLyt in lytList where tmpLyt.GetActualStartCol().Asc() > rightCol orderby tmpLyt.GetActualStartCol().Asc() select tmpLyt).ToList();
                LayoutDetails startLyt = null;
                LayoutDetails endLyt = null;
                if (forStart || forBoth)
                {
                    for (int i = 0; i < lyts.Count; i++)
                    {
                        if (lyts[i].GetActualStartRow() < actRow && lyts[i].GetActualEndRow() >= actRow)
                        {
                            startLyt = lyts[i];
                            break;
                        }
                    }
                    if (!forBoth)
                    {
                        return startLyt;
                    }
                }
                if (!forStart || forBoth)
                {
                    for (int i = 0; i < lyts.Count; i++)
                    {
                        if (lyts[i].GetActualStartRow() <= actRow && lyts[i].GetActualEndRow() > actRow)
                        {
                            endLyt = lyts[i];
                            break;
                        }
                    }
                    if (!forBoth)
                    {
                        return endLyt;
                    }
                }
                if (forBoth)
                {
                    if (startLyt == null && endLyt == null)
                    {
                        return null;
                    }
                    else if (startLyt != null && endLyt == null)
                    {
                        return startLyt;
                    }
                    else if (startLyt == null && endLyt != null)
                    {
                        return endLyt;
                    }
                    else if (startLyt != null && endLyt != null)
                    {
                        if (startLyt.GetActualStartCol().Asc() <= endLyt.GetActualStartCol().Asc())
                        {
                            return startLyt;
                        }
                        else
                        {
                            return endLyt;
                        }
                    }
                }
            }
            return null;


        }




        /// <summary>
        /// Changes the width of the columns which are crossing the newly inserted layout columns, or move the existing rows after the newly inserted rows
        /// </summary>
        /// <param name="endCol">number of the column upto which the new layout is occupying and </param>
        /// <param name="stRow">The start row of the newly inserted layout</param>
        /// <param name="endRow">The end row of the newly inserted layout</param>
        /// <param name="layouts">The layout details of all the layouts in the worksheet</param>
        /// <param name="currWs">thecurrent worksheet</param>
        /// <param name="goforTop">Whether to go for top or bottom to change the crossing columns</param>
        /// <param name="both">Whether to go for the top and bottom columns crossing the newly inserted rows</param>
        public void AfterLayoutColumnInsert(int endCol, int stRow, int endRow, ref List<LayoutDetails> layouts, ref Worksheet currWs, bool goforTop, bool both)
        {

            // Pushes neighbouring layouts right after cells were inserted for a layout ending at
            // column endCol and spanning rows stRow..endRow. The top branch takes the nearest
            // layout on the right that starts above stRow and still covers it, and inserts cells
            // in that layout's start column only for its rows above stRow. The bottom branch takes
            // one that covers endRow and ends below it, and inserts cells only for its rows after
            // endRow. Each layout found is handled again in the same direction until none is
            // found. The layouts list is not refreshed during the recursion, so every step uses
            // the coordinates as passed in.
            if (both || goforTop)
            {
                LayoutDetails next = GetNextLayoutOnRightCrossingTheRow(ref layouts, endCol, stRow, true, false);
                if (next != null)
                {
                    // Example: the neighbour starts at row 4 and stRow is 10, so rows 4..9 of the
                    // neighbour's start column shift one cell right.
                    Range rngToInsert = currWs.get_Range(next.GetActualStartCol() + next.GetActualStartRow().ToString(), next.GetActualStartCol() + (stRow - 1));
                    rngToInsert.Insert(XlInsertShiftDirection.xlShiftToRight);
                    AfterLayoutColumnInsert(next.GetActualEndCol().Asc(), next.GetActualStartRow(), next.GetActualEndRow(), ref layouts, ref currWs, true, false);
                }
            }
            if (both || !goforTop)
            {
                LayoutDetails next = GetNextLayoutOnRightCrossingTheRow(ref layouts, endCol, endRow, false, false);
                if (next != null)
                {
                    // Example: endRow is 20 and the neighbour covers rows 15..30, so rows 21..30
                    // of its start column shift one cell right.
                    Range rngToInsert = currWs.get_Range(next.GetActualStartCol() + (endRow + 1).ToString(), next.GetActualStartCol() + next.GetActualEndRow());
                    rngToInsert.Insert(XlInsertShiftDirection.xlShiftToRight);
                    AfterLayoutColumnInsert(next.GetActualEndCol().Asc(), next.GetActualStartRow(), next.GetActualEndRow(), ref layouts, ref currWs, false, false);
                }
            }
        }


        /// <summary>
        /// Changes the position of the layouts that are crossing the newly inserted layout
        /// </summary>
        /// <param name="endRow"></param>
        /// <param name="stCol"></param>
        /// <param name="endCol"></param>
        /// <param name="layouts"></param>
        /// <param name="currWs"></param>
        /// <param name="goForLeft"></param>
        /// <param name="both"></param>
        public void AfterLayoutRowInsert(int endRow, int stCol, int endCol, ref List<LayoutDetails> layouts, ref Worksheet currWs, bool goForLeft, bool both)
        {
            // Row counterpart of AfterLayoutColumnInsert, for rows inserted for a layout ending at
            // endRow and spanning columns stCol..endCol. The left branch finds the nearest layout
            // below that starts left of stCol and covers it, and shifts down the cells of its
            // start row from its start column to stCol - 1. The right branch finds one that covers
            // endCol and extends past it, and shifts down its start-row cells from endCol + 1 to
            // its end column. Each layout found recurses in the same direction.
            if (both || goForLeft)
            {
                LayoutDetails next = GetNextLayoutBelowCrossingTheColumn(ref layouts, stCol, endRow, true, false);
                if (next != null)
                {
                    // Example: the neighbour spans columns 2..9 and stCol is 6, so columns 2..5 of
                    // the neighbour's start row move down one cell.
                    Range rngToInsert = currWs.get_Range(next.GetActualStartCol() + next.GetActualStartRow().ToString(), (stCol - 1).Chr() + next.GetActualStartRow());
                    rngToInsert.Insert(XlInsertShiftDirection.xlShiftDown);
                    AfterLayoutRowInsert(next.GetActualEndRow(), next.GetActualStartCol().Asc(), next.GetActualEndCol().Asc(), ref layouts, ref currWs, true, false);
                }
            }
            if (both || !goForLeft)
            {
                LayoutDetails next = GetNextLayoutBelowCrossingTheColumn(ref layouts, endCol, endRow, false, false);
                if (next != null)
                {
                    Range rngToInsert = currWs.get_Range((endCol + 1).Chr() + next.GetActualStartRow(), next.GetActualEndCol() + next.GetActualStartRow());
                    rngToInsert.Insert(XlInsertShiftDirection.xlShiftDown);
                    AfterLayoutRowInsert(next.GetActualEndRow(), next.GetActualStartCol().Asc(), next.GetActualEndCol().Asc(), ref layouts, ref currWs, false, false);
                }
            }

        }






        /// <summary>
        /// Adds additional rows to table of the current layout
        /// </summary>
        /// <param name="rowCount">Number of rows to be added</param>
        /// <param name="shiftBelowOrRight"> Whether the table has to be modified below or right</param>
        /// <param name="ws">The current worksheet</param>
        /// <param name="row">The row value wehre the activecell is positioned</param>
        /// <param name="column">The column value wehre the activecell is positioned</param>
        /// <param name="toReformat">Whether the inserted row should be reformatted or otherwise reconsider the format from recent most row</param>
        /// <returns>True/False , whether the operation is a success or not</returns>
        public bool AddRowsToTable(int rowCount, bool shiftBelowOrRight, ref Worksheet ws, int row, string column, bool toReformat)
        {

            // When shiftBelowOrRight is false the insert point moves to the next row, so the new
            // rows appear under the active cell. When it is true they are inserted at the active
            // row, which pushes that row down.
            if (!shiftBelowOrRight)
            {
                ++row;
            }
            List<LayoutDetails> lyts = GetLayoutDetailsFromSheet(ws.Name, true);
            LayoutDetails currLytDetail = GetLayoutForCell(column, row, ref lyts);
            // Rows can only be added to a layout that has left or right placeholders. Otherwise a
            // message box is shown and false is returned before the sheet is touched.
            if (currLytDetail.LeftPlaceholders().Count == 0 && currLytDetail.RightPlaceholders().Count == 0)
            {
                System.Windows.Forms.MessageBox.Show("Cannot add another row as layout contains no right or left placeholders");
                return false;
            }
            int actStCol = currLytDetail.GetActualStartCol().Asc();
            int actEndCol = currLytDetail.GetActualEndCol().Asc();
            int actStRow = currLytDetail.GetActualStartRow();
            int actEndRow = currLytDetail.GetActualEndRow();
            // Entire rows are inserted, so everything below on the sheet moves down together and
            // no neighbouring layout needs a separate push. Each new row lands at row, so the
            // table cells on that row are always the fresh ones. They are cleared and given
            // continuous borders.
            Range rngTobeInserted = ws.get_Range(currLytDetail.GetActualStartCol() + row, currLytDetail.GetActualEndCol() + row).EntireRow;
            for (int i = 0; i < rowCount; i++)
            {
                rngTobeInserted.Insert(XlInsertShiftDirection.xlShiftDown, false);
                Range tablerng = ws.get_Range(currLytDetail.TablePlaceholder.StartCol + row, currLytDetail.TablePlaceholder.EndCol + row);
                tablerng.Clear();
                tablerng.Borders.LineStyle = XlLineStyle.xlContinuous;
            }
            // Example: EndRow 20 with rowCount 3 becomes 23. Coordinates and placeholders are then
            // re-read from the sheet with the new bound, before the optional reformat.
            currLytDetail.EndRow += rowCount;
            GetLayoutDetailsFromLayoutCordinates(ref ws, ref currLytDetail, true);
            if (toReformat)
            {
                ReFormatLayout(currLytDetail, ref ws);
            }
            return true;
        }

        /// <summary>
        /// Adds additional columns to table of the current layout
        /// </summary>
        /// <param name="colCount">Number of columns to be added</param>
        /// <param name="shiftBelowOrRight"> Whether the table has to be modified below or right</param>
        /// <param name="ws">The current worksheet</param>
        /// <param name="row">The row value wehre the activecell is positioned</param>
        /// <param name="column">The column value wehre the activecell is positioned</param>
        /// <param name="toReformat">Whether the inserted column should be reformatted or otherwise reconsider the format from recent most column</param>
        /// <returns>True/False , whether the operation is a success or not</returns>
        public bool AddColumnsToTable(int colCount, bool shiftBelowOrRight, ref Worksheet ws, int row, string column, bool toReformat)
        {

            // When inserting to the right, the insert column moves one past the active cell. It is
            // moved back after the inserts, so the global-placeholder check below compares the
            // active column itself.
            if (!shiftBelowOrRight)
            {
                column = (column.Asc() + 1).Chr();
            }
            List<LayoutDetails> lyts = GetLayoutDetailsFromSheet(ws.Name, true);
            LayoutDetails currLytDetail = GetLayoutForCell(column, row, ref lyts);
            // Columns can only be added to a layout that has top or bottom placeholders. Otherwise
            // a message box is shown and false is returned with nothing changed.
            if (currLytDetail.TopPlaceholders().Count == 0 && currLytDetail.BottomPlaceholders().Count == 0)
            {
                System.Windows.Forms.MessageBox.Show("Cannot insert value column as there is no top or bottom placeholder");
                return false;
            }
            int actStCol = currLytDetail.GetActualStartCol().Asc();
            int actEndCol = currLytDetail.GetActualEndCol().Asc();
            int actStRow = currLytDetail.GetActualStartRow();
            int actEndRow = currLytDetail.GetActualEndRow();
            string oldEndColumn = currLytDetail.TablePlaceholder.EndCol;

            // The width of the old last table column is captured before inserting and applied to
            // every new column at the end. Convert.ToInt32 rounds the double to the nearest whole
            // number, with halves going to even, so a width of 12.71 becomes 13.
            int width = Convert.ToInt32(ws.get_Range(oldEndColumn + currLytDetail.TablePlaceholder.StartRow, Type.Missing).EntireColumn.ColumnWidth);

            // Cells are inserted only over the layout's own rows. Unlike the row case, the layouts
            // to the right must therefore be pushed with AfterLayoutColumnInsert on every pass,
            // using the layout's end column from before the inserts.
            Range rngTobeInserted = ws.get_Range(column + currLytDetail.GetActualStartRow(), column + currLytDetail.GetActualEndRow());
            for (int i = 0; i < colCount; i++)
            {
                rngTobeInserted.Insert(XlInsertShiftDirection.xlShiftToRight, false);
                Range tablerng = ws.get_Range(column + currLytDetail.TablePlaceholder.StartRow, column + currLytDetail.TablePlaceholder.EndRow);
                tablerng.Clear();
                tablerng.Borders.LineStyle = XlLineStyle.xlContinuous;
                AfterLayoutColumnInsert(actEndCol, actStRow, actEndRow, ref lyts, ref ws, false, true);
            }
            // tableEndCol is read before the re-read below, so it holds the table's old end
            // column.
            int tableEndCol = currLytDetail.TablePlaceholder.EndCol.Asc();
            if (!shiftBelowOrRight)
            {
                column = (column.Asc() - 1).Chr();
            }
            // Example: EndCol numbered 12 with colCount 2 becomes 14. The layout is then re-read
            // from the sheet.
            currLytDetail.EndCol = (currLytDetail.EndCol.Asc() + colCount).Chr();
            GetLayoutDetailsFromLayoutCordinates(ref ws, ref currLytDetail, true);
            List<Placeholder> phs = currLytDetail.GlobalPlaceholders();
            // This runs when columns were added after the old last table column and the layout has
            // global placeholders. Each pass inserts a block in the global rows (from StartRow,
            // one row per global placeholder) two columns left of the old table end. It then
            // deletes the same block just past the new table end. The cells in those rows shift
            // right by one inside the layout while cells beyond it stay in place.
            if (phs.Count > 0 && column.Asc() == tableEndCol && !shiftBelowOrRight)
            {
                for (int i = 0; i < colCount; i++)
                {
                    ws.get_Range((tableEndCol - 2).Chr().ToString() + currLytDetail.StartRow, (tableEndCol - 2).Chr().ToString() + (currLytDetail.StartRow + phs.Count - 1)).Insert(XlInsertShiftDirection.xlShiftToRight);
                    ws.get_Range((currLytDetail.TablePlaceholder.EndCol.Asc() + 1).Chr().ToString() + currLytDetail.StartRow, (currLytDetail.TablePlaceholder.EndCol.Asc() + 1).Chr().ToString() + (currLytDetail.StartRow + phs.Count - 1)).Delete(XlDeleteShiftDirection.xlShiftToLeft);
                }
            }
            if (toReformat)
            {
                ReFormatLayout(currLytDetail, ref ws);
            }
            // Example: old table end column 10 with colCount 2, so columns 12 and 11 get the saved
            // width.
            for (int i = colCount; i > 0; i--)
            {
                ws.get_Range((oldEndColumn.Asc() + i).Chr().ToString() + currLytDetail.TablePlaceholder.StartRow, Type.Missing).EntireColumn.ColumnWidth = width;
            }
            return true;
        }

        /// <summary>
        /// Reformats the layout format and calls the formatting for individual placeholders
        /// </summary>
        /// <param name="lytDetail">The detail of the layout that has to be reformatted</param>
        /// <param name="ws">The current worksheet</param>
        public void ReFormatLayout(LayoutDetails lytDetail, ref Worksheet ws)
        {
            // Applies FormatRange to each placeholder's rectangle in the order global, top,
            // bottom, left, right, and ends with the table placeholder. It uses the coordinates
            // held in lytDetail as given. The editing methods in this class re-read coordinates
            // before they call it.
            Range currPlcRange;
            foreach (Placeholder plc in lytDetail.GlobalPlaceholders())
            {
                currPlcRange = ws.get_Range(plc.StartCol + plc.StartRow, plc.EndCol + plc.EndRow);
                lytDetail.FormatRange(plc, ref currPlcRange);

            }
            foreach (Placeholder plc in lytDetail.TopPlaceholders())
            {
                currPlcRange = ws.get_Range(plc.StartCol + plc.StartRow, plc.EndCol + plc.EndRow);
                lytDetail.FormatRange(plc, ref currPlcRange);
            }
            foreach (Placeholder plc in lytDetail.BottomPlaceholders())
            {
                currPlcRange = ws.get_Range(plc.StartCol + plc.StartRow, plc.EndCol + plc.EndRow);
                lytDetail.FormatRange(plc, ref currPlcRange);
            }
            foreach (Placeholder plc in lytDetail.LeftPlaceholders())
            {
                currPlcRange = ws.get_Range(plc.StartCol + plc.StartRow, plc.EndCol + plc.EndRow);
                lytDetail.FormatRange(plc, ref currPlcRange);
            }
            foreach (Placeholder plc in lytDetail.RightPlaceholders())
            {
                currPlcRange = ws.get_Range(plc.StartCol + plc.StartRow, plc.EndCol + plc.EndRow);
                lytDetail.FormatRange(plc, ref currPlcRange);
            }
            Placeholder lytPlc = lytDetail.TablePlaceholder;
            Range rngTable = ws.get_Range(lytPlc.StartCol + lytPlc.StartRow, lytPlc.EndCol + lytPlc.EndRow);
            lytDetail.FormatRange(lytPlc, ref rngTable);
        }

        /// <summary>
        /// Reformat the cell at the specified column and row
        /// </summary>
        /// <param name="column">The column of the current active cell</param>
        /// <param name="row">The row of the current active cell</param>
        /// <param name="ws">The current worksheet</param>
        public void ReformatCell(string column, int row, ref Worksheet ws)
        {
            // Re-reads the layouts with placeholders through a separate LayoutEditorBL instance
            // and applies the table placeholder's format to the single given cell. Nothing happens
            // when the sheet has no layouts, when the cell lies in none of them, or when the
            // layout has no table placeholder.
            LayoutEditorBL lytBl = new LayoutEditorBL();
            List<LayoutDetails> lyts = lytBl.GetLayoutDetailsFromSheet(ws.Name, true);
            if (lyts != null && lyts.Count != 0)
            {
                LayoutDetails lytDetail = lytBl.GetLayoutForCell(column, row, ref lyts);
                if (lytDetail != null)
                {
                    Placeholder tablePlc = lytDetail.TablePlaceholder;
                    if (tablePlc != null)
                    {
                        Range rng = ws.get_Range(column + row, column + row);
                        lytDetail.FormatRange(tablePlc, ref rng);
                    }
                }

            }
        }
        #endregion

        #region Facts

        /// <summary>
        /// Inserts a placeholder into the current layout adjacent to the activecell
        /// </summary>
        /// <param name="plcId">Type of the placeholder element to be inserted</param>
        /// <param name="shiftBelowOrRight">whether to insert the value below or right to the currently activecell</param>
        /// <param name="lytDetail">The detail of the current layout</param>
        /// <param name="ws">The currentworksheet</param>
        /// <param name="row">The row value wehre the activecell is positioned</param>
        /// <param name="column">The column value wehre the activecell is positioned</param>
        /// <param name="region">The region of the current layout where the activecell is positioned</param>
        /// <returns></returns>
        public bool AddPlaceholderToLayout(string plcId, bool shiftBelowOrRight, ref LayoutDetails lytDetail, ref Worksheet ws, int row, string column, string region)
        {
            // Inserts one placeholder next to the active cell in the given region. Left and right
            // placeholders become a new column spanning the table rows; top, bottom and global
            // ones become a new row. The method records the ID in the reference row or reference
            // column, grows the layout bound by one, re-reads the layout from the sheet and
            // formats the new placeholder. An unknown region throws an exception.
            Placeholder plc = GetPlaceholderForCell(column, row, ref lytDetail);
            string regionOfPlceHolder = string.Empty;
            if (plc != null)
            {
                regionOfPlceHolder = lytDetail.GetPlaceholderRegion(plc);
            }
            //determine the starting points and check on the possibilities;
            //the constraint here is that the starting points has to be adjacent to the original activecell
            string startCol = string.Empty;
            int startRow = 0;

            startCol = column;
            startRow = row;

            // When the active cell is not in a placeholder of the requested region, the insert
            // point jumps to that region's edge. Example for Top: StartRow 10 with two global
            // placeholders gives startRow 12, the first row after the global rows. Right starts
            // two columns past the table end, and Bottom starts two rows below it.
            if (region != regionOfPlceHolder)
            {
                if (region == PlaceholderType.Left)
                {
                    startCol = lytDetail.StartCol;
                }
                else if (region == PlaceholderType.Right)
                {
                    startCol = (lytDetail.TablePlaceholder.EndCol.Asc() + 2).Chr();
                }
                else if (region == PlaceholderType.Top)
                {
                    startRow = lytDetail.StartRow + lytDetail.GlobalPlaceholders().Count;
                }
                else if (region == PlaceholderType.Bottom)
                {
                    startRow = lytDetail.TablePlaceholder.EndRow + 2;
                }
                else if (region == PlaceholderType.Global)
                {
                    startRow = lytDetail.StartRow;
                    startCol = lytDetail.TablePlaceholder.EndCol;

                }
            }
            // lyts is a fresh list of the sheet's layouts. It is used to push layouts to the right
            // after a column insert.
            List<LayoutDetails> lyts = GetLayoutDetailsFromSheet(ws.Name, true);
            int actStCol = lytDetail.GetActualStartCol().Asc();
            int actEndCol = lytDetail.GetActualEndCol().Asc();
            int actStRow = lytDetail.GetActualStartRow();
            int actEndRow = lytDetail.GetActualEndRow();
            if (region == PlaceholderType.Left || region == PlaceholderType.Right)
            {
                // Inserting after the active cell moves one column right only when the region
                // already holds placeholders. An empty region gets its insert at the edge position
                // chosen above.
                if (!shiftBelowOrRight)
                {
                    if (region == PlaceholderType.Left && lytDetail.LeftPlaceholders().Count > 0)
                        startCol = (startCol.Asc() + 1).Chr();
                    else if (region == PlaceholderType.Right && lytDetail.RightPlaceholders().Count > 0)
                        startCol = (startCol.Asc() + 1).Chr();
                }

                // extraMeasure is set when the active cell is in the column just left of the
                // table, the insert goes to the right, and the layout has top placeholders. After
                // the insert, the cells of the column left of the table start (as held before the
                // re-read) are copied into the next column, from StartRow to two rows above the
                // table, and the source cells are cleared.
                bool extraMeasure = false;
                if (column == (lytDetail.TablePlaceholder.StartCol.Asc() - 1).Chr() && !shiftBelowOrRight && lytDetail.TopPlaceholders().Count > 0)
                {
                    extraMeasure = true;
                }
                // Cells are inserted only over the layout's actual rows, and the neighbours to the
                // right are then pushed using the bounds from before the insert.
                Range oldRng = ws.get_Range(startCol + lytDetail.GetActualStartRow(), startCol + lytDetail.GetActualEndRow());
                oldRng.Insert(XlInsertShiftDirection.xlShiftToRight, false);
                AfterLayoutColumnInsert(actEndCol, actStRow, actEndRow, ref lyts, ref ws, false, true);

                Range rng = oldRng.get_Offset(Type.Missing, -1);
                Placeholder newPlc = new Placeholder();
                newPlc.PlaceholderId = plcId;
                newPlc.StartRow = lytDetail.TablePlaceholder.StartRow;
                newPlc.EndRow = lytDetail.TablePlaceholder.EndRow;
                newPlc.StartCol = startCol;
                newPlc.EndCol = startCol;
                rng = ws.get_Range(newPlc.StartCol + newPlc.StartRow, newPlc.EndCol + newPlc.EndRow);
                // The ID goes into the reference row above the new column, and EndCol grows by
                // one. Example: EndCol numbered 12 becomes 13.
                ws.get_Range(newPlc.StartCol + (lytDetail.GetReferenceRow()), Type.Missing).Value2 = newPlc.PlaceholderId;
                lytDetail.EndCol = (lytDetail.EndCol.Asc() + 1).Chr();
                lytDetail.Placeholders.Add(newPlc);
                if (newPlc.PlaceholderId == "#DOM#")
                {
                    lytDetail.UpdateDomainTagPlaceholder(newPlc, ref ws, true);
                }
                if (extraMeasure)
                {
                    string tableColumnStart = (lytDetail.TablePlaceholder.StartCol.Asc() - 1).Chr();
                    string tableColumnSecond = (tableColumnStart.Asc() + 1).Chr();
                    Range topMeasureSrcRng = ws.get_Range(tableColumnStart + lytDetail.StartRow, tableColumnStart + (lytDetail.TablePlaceholder.StartRow - 2));
                    Range topMeasureDestRng = ws.get_Range(tableColumnSecond + lytDetail.StartRow, tableColumnSecond + (lytDetail.TablePlaceholder.StartRow - 2));
                    topMeasureSrcRng.Copy(topMeasureDestRng);
                    topMeasureSrcRng.Clear();
                }
                // The re-read rebuilds Placeholders from the sheet and replaces the list newPlc
                // was added to. newPlc is still used afterwards to format the new range.
                GetLayoutDetailsFromLayoutCordinates(ref ws, ref lytDetail, true);
                lytDetail.FormatRange(newPlc, ref rng);

            }
            else if (region == PlaceholderType.Top || region == PlaceholderType.Bottom || region == PlaceholderType.Global)
            {
                // Inserting after the active cell moves startRow down by one only when the region
                // already has placeholders.
                if (!shiftBelowOrRight)
                {
                    if (region == PlaceholderType.Top && lytDetail.TopPlaceholders().Count > 0)
                        startRow++;
                    else if (region == PlaceholderType.Bottom && lytDetail.BottomPlaceholders().Count > 0)
                        startRow++;
                    else if (region == PlaceholderType.Global && lytDetail.GlobalPlaceholders().Count > 0)
                        startRow++;
                }
                // Entire rows are inserted, so layouts below move with them and no neighbour push
                // is needed.
                Range oldRng = ws.get_Range(lytDetail.GetActualStartCol() + startRow, lytDetail.GetActualEndCol() + startRow).EntireRow;
                oldRng.Insert(XlInsertShiftDirection.xlShiftDown, Type.Missing);


                Range rng = oldRng.get_Offset(-1, Type.Missing);
                Placeholder newPlc = new Placeholder();
                newPlc.PlaceholderId = plcId;
                newPlc.StartRow = startRow;
                newPlc.EndRow = startRow;
                // A global placeholder occupies only the table's end column on its row. Top and
                // bottom placeholders span all table columns.
                newPlc.EndCol = lytDetail.TablePlaceholder.EndCol;
                if (region == PlaceholderType.Global)
                {
                    newPlc.StartCol = newPlc.EndCol;
                }
                else
                {
                    newPlc.StartCol = lytDetail.TablePlaceholder.StartCol;
                }
                rng = ws.get_Range(newPlc.StartCol + newPlc.StartRow, newPlc.EndCol + newPlc.EndRow);
                // The ID goes into the reference column on the new row, and EndRow grows by one.
                ws.get_Range(lytDetail.GetReferenceCol() + newPlc.StartRow, Type.Missing).Value2 = newPlc.PlaceholderId;
                lytDetail.EndRow += 1;
                lytDetail.Placeholders.Add(newPlc);
                if (newPlc.PlaceholderId == "#DOM#")
                {
                    lytDetail.UpdateDomainTagPlaceholder(newPlc, ref ws, true);
                }
                GetLayoutDetailsFromLayoutCordinates(ref ws, ref lytDetail, true);
                lytDetail.FormatRange(newPlc, ref rng);
            }
            else
            {
                throw new Exception("Invalid region in the layout to add a placeholder");
            }
            return true;
        }

        /// <summary>
        /// Deletes desired number rows from the existing table
        /// </summary>
        /// <param name="rowCount">number of rows to be deleted</param>
        /// <param name="ws">The current worksheet</param>
        /// <param name="row">The row value in which the activecell is positioned</param>
        /// <param name="column">The column value in which the activecell is positioned</param>
        /// <param name="toReformat">whether the table has to be reformatted or otherwise the new rows takes the the format style 
        /// from the most recent row</param>
        /// <returns>The error message , if any and string empty if success</returns>
        public string DeleteRowsFromTable(int rowCount, ref Worksheet ws, int row, string column, bool toReformat)
        {
            // Deletes rowCount table rows starting at the active row. A failed check returns a
            // message and leaves the sheet unchanged. Example with table rows 15..20: a one-row
            // table is refused; row 18 with rowCount 4 gives 18 + 4 - 20 = 2, which is over the
            // limit and reported as exceeding by 1; row 15 with rowCount 6 would remove every row
            // and is refused. Success returns an empty string.
            List<LayoutDetails> lyts = GetLayoutDetailsFromSheet(ws.Name, true);
            LayoutDetails currLytDetail = GetLayoutForCell(column, row, ref lyts);
            if (currLytDetail.TablePlaceholder.EndRow == currLytDetail.TablePlaceholder.StartRow)
            {
                return "Table placeholder must have atleast 1 row";
            }
            else if (row + rowCount - currLytDetail.TablePlaceholder.EndRow > 1)
            {
                return "Number of columns entered exceeding the column boundary by " + (row + rowCount - currLytDetail.TablePlaceholder.EndRow - 1);
            }
            else if (row + rowCount - currLytDetail.TablePlaceholder.EndRow == 1 && row == currLytDetail.TablePlaceholder.StartRow)
            {
                return "Table-placeholder must have atleast one row";
            }
            else
            {


                int actStCol = currLytDetail.GetActualStartCol().Asc();
                int actEndCol = currLytDetail.GetActualEndCol().Asc();
                int actStRow = currLytDetail.GetActualStartRow();
                int actEndRow = currLytDetail.GetActualEndRow();


                // Each entire-row delete pulls the next row up into row, so deleting at the same
                // row rowCount times removes consecutive rows.
                for (int i = 0; i < rowCount; i++)
                {
                    Range rng = ws.get_Range(currLytDetail.GetActualStartCol() + row, currLytDetail.GetActualEndCol() + row).EntireRow;
                    rng.Delete(XlDeleteShiftDirection.xlShiftUp);
                }
                currLytDetail.EndRow -= rowCount;
                GetLayoutDetailsFromLayoutCordinates(ref ws, ref currLytDetail, true);
                if (toReformat)
                {
                    ReFormatLayout(currLytDetail, ref ws);
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Deletes desired number columns from the table of the current layout
        /// </summary>
        /// <param name="colCount">The number of columns to be deleted</param>
        /// <param name="ws">The current worksheet</param>
        /// <param name="row">The row value wehre the activecell is positioned</param>
        /// <param name="column">The column value wehre the activecell is positioned</param>
        /// <param name="toReformat">Whether the layout has to be reformatted after the deletion or ortherwise new row 
        /// take the format after most recent row</param>
        /// <returns>Returns the error message else the message will be empty incase of the success</returns>
        public string DeleteColumnsFromTable(int colCount, ref Worksheet ws, int row, string column, bool toReformat)
        {
            // Column counterpart of DeleteRowsFromTable, returning the same kind of messages.
            // Example with table columns 5..9: the active column 8 with colCount 3 gives 8 + 3 - 9
            // = 2, which is reported as exceeding by 1. Starting at column 5 with colCount 5 would
            // remove the whole table and is refused.
            List<LayoutDetails> lyts = GetLayoutDetailsFromSheet(ws.Name, true);
            LayoutDetails currLytDetail = GetLayoutForCell(column, row, ref lyts);
            if (currLytDetail.TablePlaceholder.StartCol == currLytDetail.TablePlaceholder.EndCol)
            {
                return "Table placeholder must have atleast 1 column";
            }
            else if (column.Asc() + colCount - currLytDetail.TablePlaceholder.EndCol.Asc() > 1)
            {
                return "Number of columns entered exceeding the column boundary by " + (column.Asc() + colCount - currLytDetail.TablePlaceholder.EndCol.Asc() - 1);
            }
            else if (column.Asc() + colCount - currLytDetail.TablePlaceholder.EndCol.Asc() == 1 && column == currLytDetail.TablePlaceholder.StartCol)
            {
                return "Table-placeholder must have atleast one colum";
            }
            else
            {
                int actStCol = currLytDetail.GetActualStartCol().Asc();
                int actEndCol = currLytDetail.GetActualEndCol().Asc();
                int actStRow = currLytDetail.GetActualStartRow();
                int actEndRow = currLytDetail.GetActualEndRow();
                List<Placeholder> phs = currLytDetail.GlobalPlaceholders();
                // This runs when the deletion reaches the table's last column and the layout has
                // global placeholders. Before the main delete, the cells in the global rows at
                // column - 1 are deleted with a left shift, and a blank block is inserted just
                // past the table end. This repeats once per global placeholder.
                if (phs.Count > 0 && ((column.Asc() + colCount - currLytDetail.TablePlaceholder.EndCol.Asc()) == 1))
                {
                    for (int i = 0; i < phs.Count; i++)
                    {
                        Range rng = ws.get_Range((column.Asc() - 1).Chr() + currLytDetail.StartRow, (column.Asc() - 1).Chr() + (currLytDetail.StartRow + phs.Count - 1));
                        rng.Delete(XlDeleteShiftDirection.xlShiftToLeft);
                        rng = ws.get_Range((currLytDetail.TablePlaceholder.EndCol.Asc() + 1).Chr() + currLytDetail.StartRow, (currLytDetail.TablePlaceholder.EndCol.Asc() + 1).Chr() + (currLytDetail.StartRow + phs.Count - 1));
                        rng.Insert(XlInsertShiftDirection.xlShiftToRight, false);

                    }
                }

                // Each pass deletes the active column's cells over the layout's rows and inserts a
                // blank block at the layout's end column, so cells right of the layout keep their
                // positions. The end column is read from currLytDetail, which is not re-read
                // inside the loop, so every insert lands at the same column.
                for (int i = 0; i < colCount; i++)
                {
                    Range rng = ws.get_Range(column + currLytDetail.GetActualStartRow(), column + currLytDetail.GetActualEndRow());
                    rng.Delete(XlDeleteShiftDirection.xlShiftToLeft);

                    rng = ws.get_Range(currLytDetail.GetActualEndCol() + currLytDetail.GetActualStartRow(), currLytDetail.GetActualEndCol() + currLytDetail.GetActualEndRow());
                    rng.Insert(XlInsertShiftDirection.xlShiftToRight, Type.Missing);
                }
                // Example: EndCol numbered 14 with colCount 2 becomes 12. The layout is then
                // re-read and optionally reformatted.
                currLytDetail.EndCol = (currLytDetail.EndCol.Asc() - colCount).Chr();
                GetLayoutDetailsFromLayoutCordinates(ref ws, ref currLytDetail, true);
                if (toReformat)
                {
                    ReFormatLayout(currLytDetail, ref ws);
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Deletes the desired placeholder in  the layout
        /// </summary>
        /// <returns>Return the status of the operation</returns>
        public string DeletePlaceholderFromLayout()
        {
            // Works on the active sheet and active cell of CommonData._WORKBOOK and reports every
            // outcome as a message string. ValidatePlaceholderToDelete must return an empty string
            // before anything changes. #PRIM# and #DOM# placeholders first have their tag data
            // cleared or updated.
            Worksheet currWs = CommonData._WORKBOOK.ActiveSheet as Worksheet;
            Range currActCell = CommonData._WORKBOOK.Application.ActiveCell;
            List<LayoutDetails> lyts = GetLayoutDetailsFromSheet(currWs.Name, true);
            LayoutDetails lytDetail = GetLayoutForCell(currActCell.Column.Chr(), currActCell.Row, ref lyts);
            if (lytDetail == null)
                return "Active cell is not inside a layout";
            Placeholder plc = GetPlaceholderForCell(currActCell.Column.Chr(), currActCell.Row, ref lytDetail);
            if (plc == null)
                return "Active cell is not inside a placeholder";
            string isValidatonSucess = lytDetail.ValidatePlaceholderToDelete(plc.PlaceholderId, lytDetail.GetPlaceholderRegion(plc));
            if (isValidatonSucess != string.Empty)
            {
                return isValidatonSucess;
            }
            else
            {
                if (plc.PlaceholderId == "#PRIM#")
                {
                    lytDetail.ClearPrimaryTagPlaceholder(plc, ref currWs);
                }
                else if (plc.PlaceholderId == "#DOM#")
                {
                    lytDetail.UpdateDomainTagPlaceholder(plc, ref currWs, false);
                }


                // A vertical placeholder is removed by deleting the active column's cells over the
                // layout rows. A blank block is then inserted at the layout's end column so cells
                // right of the layout stay in place, and EndCol shrinks by one.
                if (lytDetail.IsPlaceholderVertical(plc))
                {
                    Range rng = currWs.get_Range(currActCell.Column.Chr() + lytDetail.GetActualStartRow(), currActCell.Column.Chr() + lytDetail.GetActualEndRow());
                    // When the removed column is the one just left of the table, its cells from
                    // StartRow to two rows above the table are first copied one column left and
                    // cleared. After the delete shifts the table left, those cells again sit just
                    // left of the table.
                    if (rng.Column.Chr() == (lytDetail.TablePlaceholder.StartCol.Asc() - 1).Chr())
                    {
                        string measureFirstCol = (lytDetail.TablePlaceholder.StartCol.Asc() - 1).Chr();
                        string measureSecondCol = (measureFirstCol.Asc() - 1).Chr(); ;
                        Range measureSelection = currWs.get_Range(measureFirstCol + lytDetail.StartRow, measureFirstCol + (lytDetail.TablePlaceholder.StartRow - 2));
                        Range measureDest = currWs.get_Range(measureSecondCol + lytDetail.StartRow, measureSecondCol + (lytDetail.TablePlaceholder.StartRow - 2));
                        measureSelection.Copy(measureDest);
                        measureSelection.Clear();
                    }
                    rng.Delete(XlDeleteShiftDirection.xlShiftToLeft);
                    Range rngRight = currWs.get_Range(lytDetail.GetActualEndCol() + lytDetail.GetActualStartRow(), lytDetail.GetActualEndCol() + lytDetail.GetActualEndRow());
                    rngRight.Insert(XlInsertShiftDirection.xlShiftToRight, Type.Missing);
                    lytDetail.EndCol = (lytDetail.EndCol.Asc() - 1).Chr();
                    GetLayoutDetailsFromLayoutCordinates(ref currWs, ref lytDetail, true);
                }
                else if (lytDetail.IsPlaceholderHorizontal(plc) || lytDetail.IsPlaceholderGlobal(plc))
                {
                    // Horizontal and global placeholders occupy a row, so the entire active row is
                    // deleted and EndRow shrinks by one.
                    Range rng = currWs.get_Range(lytDetail.GetActualStartCol() + currActCell.Row, lytDetail.GetActualEndCol() + currActCell.Row).EntireRow;
                    rng.Delete(XlDeleteShiftDirection.xlShiftUp);
                    lytDetail.EndRow -= 1;
                    GetLayoutDetailsFromLayoutCordinates(ref currWs, ref lytDetail, true);
                }
                else
                {
                    return "Invalid region in the layout to delete placeholder";
                }
                return "Placeholder deleted successfully";
            }
        }

        /// <summary>
        /// Gets the layout details from the specified sheet
        /// </summary>
        /// <param name="sheetName">The sheet from which the layouts have to be read</param>
        /// <param name="getPlaceholders">Whether the placeholders have also to be retrieved (Slows the operation if true
        /// but the placeholder retrieval is mandatory for most of the places</param>
        /// <returns>LayoutDetails Collection</returns>
        public List<LayoutDetails> GetLayoutDetailsFromSheet(string sheetName ,bool getPlaceholders)
        {

            // Tries up to five times to find the layouts with SearchSheet and fill each one from
            // the sheet. Each failure is logged with the sheet name and followed by
            // CommonData.GcCollect, and the next attempt starts from scratch. After five failures
            // the last exception is thrown again. A hidden sheet, or one without markers, gives an
            // empty list.
            int trycnt = 0;
            Exception error = null;
            while (trycnt < 5)
            {
                try
                {
                    Worksheet currWs = CommonData._WORKBOOK.Sheets[sheetName] as Worksheet;
                    List<LayoutDetails> lyts = SearchSheet(ref currWs);
                    for (int i = 0; i < lyts.Count; i++)
                    {
                        LayoutDetails layout = lyts[i];
                        // With getPlaceholders false, the layout information is still read but the
                        // placeholder scan is skipped.
                        GetLayoutDetailsFromLayoutCordinates(ref currWs, ref layout, getPlaceholders);
                    }
                    return lyts;
                }
                catch (Exception objErr)
                {
                    error = objErr;
                    CommonData.GcCollect();
                    Exception mailError = new Exception(error.Message + error.StackTrace + " SheetName:" + sheetName);                   
                    ApplicationLog.WriteLog(mailError);
                    trycnt++;                    
                }

            }
            if (error != null)
                throw error;
            else
                throw new Exception("layoutdetailfromsheet");
        }

        /// <summary>
        /// Gets the layouts in sheet which has same index value as the one being specified
        /// </summary>
        /// <param name="sheetName"></param>
        /// <param name="lytIndex"></param>
        /// <returns></returns>
        public List<LayoutDetails> GetRelatedLayoutDetails(string sheetName, int lytIndex)
        {
            // Reads every layout without placeholders, then re-reads with placeholders only those
            // whose LayoutIndex equals lytIndex. The list is empty when none match.
            Worksheet currWs = CommonData._WORKBOOK.Sheets[sheetName] as Worksheet;
            List<LayoutDetails> coOrdinates = new List<LayoutDetails>();
            List<LayoutDetails> lyts = null;
            lyts = GetLayoutDetailsFromSheet(sheetName,false);
            for (int i = 0; i < lyts.Count; i++)
            {
                LayoutDetails layout = lyts[i];
                if (layout.LayoutIndex == lytIndex)
                {
                    GetLayoutDetailsFromLayoutCordinates(ref currWs, ref layout,true);
                    coOrdinates.Add(layout);
                }
            }
            return coOrdinates;

        }

        /// <summary>
        /// Searches the sheet for layouts
        /// </summary>
        /// <param name="currWs">The current worksheet</param>
        /// <returns>List of layoutdetails , if no layouts returns empty list</returns>
        private List<LayoutDetails> SearchSheet(ref Worksheet currWs)
        {
            // Builds layout bounds from the corner markers, and only on a visible sheet; any other
            // visibility gives an empty list. Start markers give the start column and start row.
            // For each start, the end column comes from #LAYOUTECSR# markers on the same row, and
            // the end row from #LAYOUTECER# markers in that end column. Finally all four bounds
            // move one cell inward, because the markers sit in the frame just outside the layout.
            List<LayoutDetails> dummyLayouts = new List<LayoutDetails>();
            if (currWs.Visible == XlSheetVisibility.xlSheetVisible)
            {
                #region Find start And end Rows for layout

                List<string> allStartTags = FindItemsOnSheet("#LAYOUTSCSR#", ref currWs);
                foreach (string test in allStartTags)
                {
                    // Each found item has the form column, colon, row, as built by
                    // FindItemsOnSheet.
                    string[] strArray = test.Split(':');
                    LayoutDetails currLyt = new LayoutDetails();
                    currLyt.StartCol = strArray[0];
                    currLyt.StartRow = int.Parse(strArray[1]);
                    dummyLayouts.Add(currLyt);
                }
                #endregion

                #region Find end of the layout columns and row

                allStartTags = FindItemsOnSheet("#LAYOUTECSR#", ref currWs);
                for (int i = 0; i < dummyLayouts.Count; i++)
                {
                    int currCol = dummyLayouts[i].StartCol.Asc();
                    // Each start marker needs at least one end marker on its row, and the first
                    // one seeds minCol. A later candidate replaces minCol when minCol lies left of
                    // the start column, or when the candidate lies between the start column and
                    // minCol. Example: start column 3 with end markers at 10, 2 and 7 in that
                    // order. minCol starts at 10, 2 is skipped, and 7 replaces it, giving 7.
                    List<string> allEndTags = allStartTags.FindAll(p => int.Parse(p.Split(':')[1]) == dummyLayouts[i].StartRow);
                    string[] strArr = allEndTags[0].Split(':');
                    int minCol = strArr[0].Asc();
                    for (int j = 1; j < allEndTags.Count; j++)
                    {
                        strArr = allEndTags[j].Split(':');
                        int newCol = strArr[0].Asc();
                        if (minCol < currCol)
                        {
                            minCol = newCol;
                        }
                        else if (currCol<newCol && newCol<minCol)
                        {
                            minCol = newCol;
                        }
                    }

                    dummyLayouts[i].EndCol = minCol.Chr();
                }

                #endregion

                #region Find End rows



                allStartTags = FindItemsOnSheet("#LAYOUTECER#", ref currWs);
                for (int i = 0; i < dummyLayouts.Count; i++)
                {
                    int currCol = dummyLayouts[i].StartRow;

                    // The end row uses the same rule, applied to the #LAYOUTECER# markers in the
                    // end column just chosen. Here currCol holds the start row. Example: start row
                    // 9 with markers at rows 30 and 21 gives 21.
                    List<string> allEndTags = allStartTags.FindAll(p => p.Split(':')[0] == dummyLayouts[i].EndCol);

                    string[] strArr = allEndTags[0].Split(':');
                    int minRow = int.Parse(strArr[1]);

                    for (int j = 1; j < allEndTags.Count; j++)
                    {
                        strArr = allEndTags[j].Split(':');
                        int newRow = int.Parse(strArr[1]);
                        if (minRow < currCol)
                        {
                            minRow = newRow;
                        }
                        else if (currCol < newRow && newRow < minRow)
                        {
                            minRow = newRow;
                        }
                    }
                    dummyLayouts[i].EndRow = minRow;
                }
                #endregion 
            }
            #region additional tags to move inwards
            // Example: markers at rows 9 and 21 and at columns numbered 3 and 12 give a layout
            // over rows 10..20 and columns 4..11.
            for (int i = 0; i < dummyLayouts.Count; i++)
            {
                dummyLayouts[i].StartRow = dummyLayouts[i].StartRow + 1;
                dummyLayouts[i].EndRow = dummyLayouts[i].EndRow - 1;
                dummyLayouts[i].StartCol = (dummyLayouts[i].StartCol.Asc() + 1).Chr();
                dummyLayouts[i].EndCol = (dummyLayouts[i].EndCol.Asc() - 1).Chr();
            }

            #endregion
            return dummyLayouts;

        }



        /// <summary>
        /// Finds items on the current worksheet which has the give font color
        /// </summary>
        /// <param name="item"></param>
        /// <param name="currWs"></param>
        /// <returns></returns>
        private List<string> FindItemsOnSheet(string item, ref Worksheet currWs)
        {
            // Returns column:row strings for every cell whose whole formula text equals item with
            // matching case. The search runs column by column, starting after A1 and wrapping.
            // Only cells whose font ColorIndex is 2 are kept, so the same text in another colour
            // is ignored. The loop follows FindNext until the address returns to the first find.
            // Example: a match in column 3, row 5 yields the Chr string of 3, a colon and 5.
            List<string> retString = new List<string>();
            try
            {
                // Selecting the sheet is tried twice, and a failure is ignored so the search runs
                // either way.
                currWs.Select(Type.Missing);
            }
            catch
            {
                try
                {
                    currWs.Select(Type.Missing);
                }
                catch { }
            }
            Range rng = currWs.Cells.Find(item, currWs.Cells[1, 1], XlFindLookIn.xlFormulas, XlLookAt.xlWhole, XlSearchOrder.xlByColumns, XlSearchDirection.xlNext, true);
            if (rng != null)
            {
                string firstFind = rng.get_Address(true, true, XlReferenceStyle.xlA1, Type.Missing, Type.Missing);
                if (Convert.ToInt32(rng.Font.ColorIndex) == 2)
                {
                    retString.Add(rng.Column.Chr() + ':' + rng.Row);

                }
                rng = currWs.Cells.FindNext(rng);
                if (rng != null)
                {
                    string sveCell = rng.get_Address(true, true, XlReferenceStyle.xlA1, Type.Missing, Type.Missing);

                    while (!sveCell.Equals(firstFind))
                    {

                        if (Convert.ToInt32(rng.Font.ColorIndex) == 2)
                        {

                            retString.Add(rng.Column.Chr() + ':' + rng.Row);
                        }

                        rng = currWs.Cells.FindNext(rng);
                        sveCell = rng.get_Address(true, true, XlReferenceStyle.xlA1, Type.Missing, Type.Missing);

                    }
                }

            }
            return retString;
        }

        /// <summary>
        /// Deletes the layout from the worksheet
        /// </summary>
        /// <param name="lytDet">THe detail of the layout that has to be deleted</param>
        /// <param name="sheetName">The sheet name from which the layout has to be deleted</param>
        /// <returns></returns>
        public bool DeleteLayoutFromSheet(LayoutDetails lytDet, string sheetName)
        {
            // Clears a rectangle that reaches four rows above StartRow and three columns left of
            // StartCol, down to one row below EndRow and one column right of EndCol. It then
            // removes borders, sets a white fill and sets a black font. Example: rows 10..20 and
            // columns numbered 5..12 clear rows 6..21 and columns 2..13. Cells are cleared, not
            // deleted, so nothing around them shifts. The result is always true.
            Worksheet ws = CommonData._WORKBOOK.Sheets[sheetName] as Worksheet;
            int stRow = lytDet.StartRow - 4;
            int endRow = lytDet.EndRow + 1;
            string stCol = (lytDet.StartCol.Asc() - 3).Chr();
            string endCol = (lytDet.EndCol.Asc() + 1).Chr();
            Range currRng = ws.get_Range(stCol + stRow, endCol + endRow);
            currRng.Clear();
            currRng.Borders.LineStyle = XlLineStyle.xlLineStyleNone;
            currRng.Interior.ColorIndex = ExcelColor2003.White;
            currRng.Font.Color = System.Drawing.ColorTranslator.ToOle(Color.FromArgb(0, 0, 0));

            return true;
        }

        /// <summary>
        /// Gets the layout information and placeholder information from specified cordinates in the worksheet
        /// </summary>
        /// <param name="currWs">The current worksheet</param>
        /// <param name="tmpLyt">The LayoutDetail object to which the location has to be set</param>
        /// <param name="getPlaceholders">Whether the placeholder information has to be processed or ortherwise</param>
        public void GetLayoutDetailsFromLayoutCordinates(ref Worksheet currWs, ref LayoutDetails tmpLyt, bool getPlaceholders)
        {
            // Refreshes tmpLyt from the sheet. ReadLayoutInformation runs first, then Placeholders
            // is reset to an empty list and, when getPlaceholders is set, rebuilt from the
            // reference row and reference column. There are up to five attempts with
            // CommonData.GcCollect between them. After the fifth failure the last error is logged
            // and thrown.
            int trycnt = 0;
            Exception error = null;
            while (trycnt < 5)
            {
                try
                {
                    tmpLyt.ReadLayoutInformation(ref currWs);
                    tmpLyt.Placeholders = new List<Placeholder>();

                    #region Read Placeholders from Layout
                    if (getPlaceholders)
                    {
                        string cellTypeCol = tmpLyt.GetReferenceCol();
                        int cellTypeRow = tmpLyt.GetReferenceRow();
                        Range cellType = currWs.get_Range(cellTypeCol + tmpLyt.StartRow, cellTypeCol + tmpLyt.EndRow);
                        Range rowType = currWs.get_Range(tmpLyt.StartCol.ToString() + cellTypeRow, tmpLyt.EndCol + cellTypeRow);
                        // Each range is read with one call into a 2-D array indexed from 1. Index
                        // i in the row array is column StartCol + i - 1, and index i in the column
                        // array is row StartRow + i - 1.
                        Array arrRows = CommonData.ReadAllValues(rowType);
                        Array arrCols = CommonData.ReadAllValues(cellType);
                        bool foundTopStart = true;           //Check whehter the search for the start display has been done  for column
                        bool foundBottomEnd = true;

                        // the Table placeholders starting and ending column and row
                        for (int i = 1; i <= arrRows.Length; i++)
                        {
                            // The table starts one column after the first empty reference-row cell
                            // and ends one column before the first #TABLE# cell. Example: StartCol
                            // numbered 5, index 2 empty and #TABLE# at index 6 (column 10) give
                            // table columns 7..9.
                            Object lytVal = arrRows.GetValue(1, i);
                            if (lytVal == null && foundTopStart)
                            {
                                foundTopStart = false;
                                tmpLyt.TablePlaceholder.StartCol = (tmpLyt.StartCol.Asc() + i).Chr();
                            }
                            if (lytVal != null && lytVal.ToString() == "#TABLE#")
                            {
                                tmpLyt.TablePlaceholder.EndCol = (tmpLyt.StartCol.Asc() + i - 2).Chr();
                                break;
                            }
                        }
                        // The first #TABLE# in the reference column marks the row above the table
                        // and the second marks the row below it. Example: StartRow 10 with #TABLE#
                        // at indexes 3 and 9 (rows 12 and 18) gives table rows 13..17.
                        foundBottomEnd = true;
                        for (int i = 1; i <= arrCols.Length; i++)
                        {
                            Object lytVal = arrCols.GetValue(i, 1);
                            if (lytVal != null && lytVal.ToString() == "#TABLE#")
                            {
                                if (foundBottomEnd)
                                {
                                    tmpLyt.TablePlaceholder.StartRow = tmpLyt.StartRow + i;
                                    foundBottomEnd = false;
                                }
                                else
                                {
                                    tmpLyt.TablePlaceholder.EndRow = tmpLyt.StartRow + i - 2;
                                    break;
                                }
                            }
                        }

                        //the other placeholders
                        for (int i = 1; i <= arrRows.Length; i++)
                        {
                            // Every other non-empty reference-row cell becomes a vertical
                            // placeholder one column wide, spanning the table rows, with
                            // Precedence set to true.
                            Object lytVal = arrRows.GetValue(1, i);
                            if (lytVal != null)
                            {
                                if (lytVal.ToString() == "#TABLE#")
                                    continue;
                                Placeholder plc = new Placeholder();
                                {
                                    plc.PlaceholderId = lytVal.ToString();
                                    plc.StartCol = (tmpLyt.StartCol.Asc() + i - 1).Chr();
                                    plc.EndCol = plc.StartCol;
                                    plc.StartRow = tmpLyt.TablePlaceholder.StartRow;
                                    plc.EndRow = tmpLyt.TablePlaceholder.EndRow;
                                    Range rng = currWs.get_Range(plc.StartCol + plc.StartRow, Type.Missing);
                                    plc.Precedence = true;
                                    tmpLyt.Placeholders.Add(plc);
                                }
                            }
                        }
                        
                        for (int i = 1; i <= arrCols.Length; i++)
                        {
                            Object lytVal = arrCols.GetValue(i, 1);
                            if (lytVal != null)
                            {
                                if (lytVal.ToString() == "#TABLE#")
                                    continue;
                                Placeholder plc = new Placeholder();
                                {
                                    plc.PlaceholderId = lytVal.ToString();
                                    // IsPlaceholderGlobal sees only the ID here, because the
                                    // coordinates are set after the check. Global placeholders
                                    // take the table's end column on their row. Every other entry
                                    // spans the table columns on its row and gets Precedence true.
                                    if (tmpLyt.IsPlaceholderGlobal(plc))
                                    {
                                        plc.StartRow = tmpLyt.StartRow + i - 1;
                                        plc.EndRow = plc.StartRow;
                                        plc.StartCol = tmpLyt.TablePlaceholder.EndCol;
                                        plc.EndCol = tmpLyt.TablePlaceholder.EndCol;
                                    }
                                    else
                                    {
                                        plc.StartRow = tmpLyt.StartRow + i - 1;
                                        plc.EndRow = plc.StartRow;
                                        plc.StartCol = tmpLyt.TablePlaceholder.StartCol;
                                        plc.EndCol = tmpLyt.TablePlaceholder.EndCol;
                                        Range rng = currWs.get_Range(plc.StartCol + plc.StartRow, Type.Missing);
                                        plc.Precedence = true;
                                    }
                                    tmpLyt.Placeholders.Add(plc);
                                }
                            }
                        }
                    }
                    #endregion
                    return;
                }
                catch (Exception objErr)
                {
                    error = objErr;
                    CommonData.GcCollect();
                    trycnt++;
                }
            }
            if (error == null)
            {
                throw new Exception("layoutdetailfromlayoutcordinate");
            }
            ApplicationLog.WriteLog(error);
            throw error;
        }

        /// <summary>
        /// Gets the layout which has region starting row between  and also one of the starting or ending column matching the column
        /// </summary>
        /// <param name="column">The column value</param>
        /// <param name="row">The row value</param>
        /// <param name="layouts">List of layotuts present in the sheet</param>
        /// <returns>The layout of null</returns>
        public LayoutDetails GetLayoutForCell(string column, int row, ref List<LayoutDetails> layouts)
        {
            // Returns the first layout in list order whose actual bounds contain the cell, edges
            // included, or null if there is none.
            foreach (LayoutDetails lyt in layouts)
            {
                if ((lyt.GetActualStartRow() <= row && lyt.GetActualEndRow() >= row) && ((lyt.GetActualStartCol().Asc() <= column.Asc() && lyt.GetActualEndCol().Asc() >= column.Asc())))
                {
                    return lyt;
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the nearest placeholder for the column on the layout
        /// </summary>
        /// <param name="column"></param>
        /// <param name="row"></param>
        /// <param name="lytDetail"></param>
        /// <returns></returns>
        public Placeholder GetPlaceholderForCell(string column, int row, ref LayoutDetails lytDetail)
        {
            // The table placeholder is checked first, then the other placeholders in list order.
            // The result is null when the cell lies in none of them.
            if ((lytDetail.TablePlaceholder.StartRow <= row && lytDetail.TablePlaceholder.EndRow >= row) && (lytDetail.TablePlaceholder.StartCol.Asc() <= column.Asc() && lytDetail.TablePlaceholder.EndCol.Asc() >= column.Asc()))
            {
                return lytDetail.TablePlaceholder;
            }
            foreach (Placeholder plc in lytDetail.Placeholders)
            {
                if ((plc.StartRow <= row && plc.EndRow >= row) && (plc.StartCol.Asc() <= column.Asc() && plc.EndCol.Asc() >= column.Asc()))
                {
                    return plc;
                }
            }
            return null;
        }

        /// <summary>
        /// Set the precedence for the current active placeholder
        /// </summary>
        /// <param name="high">whether to set the priority to high or ortherwise</param>
        public string SetPrecedenceForPlaceholder(bool high)
        {
            // Looks up the layout and placeholder at the active cell through new LayoutEditorBL
            // instances. Precedence is set on the object before the global check. Only non-global
            // placeholders get the change written to the sheet, through CommentData on the
            // placeholder's first cell. The outcome is returned as a message.
            Range currCell = CommonData._WORKBOOK.Application.ActiveCell;
            Worksheet currWs = currCell.Worksheet;
            List<LayoutDetails> lyts = new LayoutEditorBL().GetLayoutDetailsFromSheet(currWs.Name, true);
            LayoutDetails lytDetail = new LayoutEditorBL().GetLayoutForCell(currCell.Column.Chr(), currCell.Row, ref lyts);
            if (lytDetail == null)
                return "Active cell is not inside a layout";
            Placeholder plc = new LayoutEditorBL().GetPlaceholderForCell(currCell.Column.Chr(), currCell.Row, ref lytDetail);
            if (plc == null)
                return "Active cell is not inside a placeholder";
            plc.Precedence = high;
            if (lytDetail.IsPlaceholderGlobal(plc))
            {
                return "The precedence of global-placeholder is lowest and cannot be set";
            }
            else
            {
                Range rng = currWs.get_Range(plc.StartCol+plc.StartRow,Type.Missing);

                if (plc.Precedence)
                {
                    CommentData.SetPriority(ref rng);
                }
                else
                {
                    CommentData.RemovePriority(ref rng);
                }
                return "Precedence set successfully";
            }
        }

        /// <summary>
        /// Gets the overlapping layout for the specified row and column
        /// </summary>
        /// <param name="sheetName"></param>
        /// <param name="stRow"></param>
        /// <param name="stCol"></param>
        /// <returns></returns>
        public string GetOverlappingLayout(string sheetName, int stRow, string stCol)
        {
            // Reads layouts without placeholders and returns the first whose actual bounds,
            // widened by one cell on every side, contain the point. Example: a layout over rows
            // 5..20 matches start rows 4..21. The result is the layout name followed by its range,
            // or an empty string when nothing matches.
            string retValue = string.Empty;
            List<LayoutDetails> lyts = GetLayoutDetailsFromSheet(sheetName,false);
            foreach (LayoutDetails lyt in lyts)
            {
                if ((stRow) >= lyt.GetActualStartRow() - 1 && (stRow) <= lyt.GetActualEndRow() + 1)
                {
                    if ((stCol.Asc()) >= lyt.GetActualStartCol().Asc() - 1 && (stCol.Asc()) <= lyt.GetActualEndCol().Asc() + 1)
                    {
                        retValue = lyt.LayoutName + " " + lyt.GetActualStartCol() + lyt.GetActualStartRow() + ':' + lyt.GetActualEndCol() + lyt.GetActualEndRow();
                        return retValue;
                    }
                }
            }
            return retValue;
        }  

        /// <summary>
        /// Gets other columns which are to be used in the algorithm
        /// </summary>
        /// <param name="currWs">The current worksheet on which the activecell exists</param>
        /// <param name="lyt">The layout details object where it is present</param>
        /// <param name="strTag">The placehodler on which the search is going to take place</param>
        /// <returns>The columns seperated by comma</returns>
        public string GetLayoutPartialColumns(ref Worksheet currWs, ref LayoutDetails lyt, string strTag)
        {
            // For "Date", returns the company placeholder column reported by GroupCompanyEditor,
            // or the layout's EndCol when there is none. "Dimension" builds a comma-separated
            // column list. Any other tag returns an empty string.
            string  strCols = string.Empty;
            if (strTag == "Date")
            {
                GroupCompanyEditor.IsComapanyPlaceholderPresent(lyt, currWs, out strCols);
                if (strCols == string.Empty)
                {
                    strCols = lyt.EndCol;
                }
                return strCols;
            }
            
            if (strTag == "Dimension")
            {
                int stDtRow = 0;
                string comCol = string.Empty, dateCols = string.Empty;
                GroupCompanyEditor.IsComapanyPlaceholderPresent(lyt, currWs, out comCol);
                foreach (Placeholder plc in lyt.TopPlaceholders())
                {
                    if(plc.PlaceholderId=="#STDT#")
                    {
                        stDtRow = plc.StartRow;
                    }
                }
                // For each table column, the values in the #STDT# row and the row below it are
                // read. A column is added when both values are non-null and their joined text is
                // not yet found in dateCols, which is a substring test on the comma-joined pairs.
                // When the company column is not the table start column, reaching it adds that
                // column and resets dateCols to its own pair. The leading comma is then trimmed.
                // If several top placeholders are #STDT#, the last one sets the row.
                if (stDtRow != 0)
                {
                    for (int i = lyt.TablePlaceholder.StartCol.Asc(); i <= lyt.TablePlaceholder.EndCol.Asc(); i++)
                    {
                        string stCheck = currWs.get_Range(i.Chr() + stDtRow, Type.Missing).Value2.ToNullString();
                        string endCheck = currWs.get_Range(i.Chr() + (stDtRow + 1), Type.Missing).Value2.ToNullString();
                        if (stCheck != null && endCheck != null)
                        {
                            if (!dateCols.Contains((stCheck + endCheck)))
                            {
                                strCols += "," + i.Chr();
                                dateCols += "," + stCheck + endCheck;
                            }
                        }
                        if (comCol != string.Empty && comCol != lyt.TablePlaceholder.StartCol)
                        {
                            if (i.Chr() == comCol)
                            {
                                dateCols = string.Empty;
                                strCols += "," + i.Chr();
                                dateCols += "," + stCheck + endCheck;
                            }
                        }
                    }
                    strCols = strCols.TrimStart(new char[] {','});
                }
                // When nothing was collected, the fallback is the table start column, followed by
                // the company column when one exists.
                if (strCols == string.Empty)
                {
                    if (comCol != string.Empty)
                    {
                        strCols = lyt.TablePlaceholder.StartCol + "," + comCol;
                    }
                    else
                    {
                        strCols = lyt.TablePlaceholder.StartCol;
                    }
                }
            }
            return strCols;
        }

        /// <summary>
        /// Deletes the placehodler from the current layout
        /// </summary>
        /// <param name="curWs"></param>
        /// <param name="lytDet"></param>
        /// <param name="plc"></param>
        public void DeletePlaceholderFromLayout(ref Worksheet curWs, ref LayoutDetails lytDet, ref Placeholder plc)
        {
            // Removes a placeholder's cells without the checks, tag updates or bound changes of
            // the parameterless overload, then re-reads the layout through a separate instance. A
            // horizontal placeholder removes its entire row. Placeholders that are neither
            // horizontal nor vertical only get the re-read.
            LayoutEditorBL layoutBl = new LayoutEditorBL();
            if (lytDet.IsPlaceholderHorizontal(plc))
            {
                curWs.get_Range(plc.StartCol + plc.StartRow, Type.Missing).EntireRow.Delete(XlDeleteShiftDirection.xlShiftUp);
            }
            else if (lytDet.IsPlaceholderVertical(plc))
            {

                // A vertical placeholder directly left of the table is deleted in two parts: from
                // the actual start row to StartRow - 1, then from the row above the placeholder to
                // the actual end row. If there are top placeholders, the area from the placeholder
                // column to the layout end, rows StartRow to two above the table, is then cut and
                // pasted one column left.
                if (plc.StartCol.Asc() + 1 == lytDet.TablePlaceholder.StartCol.Asc())
                {
                    curWs.get_Range(plc.StartCol + lytDet.GetActualStartRow(), plc.StartCol + (lytDet.StartRow - 1)).Delete(XlDeleteShiftDirection.xlShiftToLeft);
                    curWs.get_Range(plc.StartCol + (plc.StartRow - 1), plc.StartCol + lytDet.GetActualEndRow()).Delete(XlDeleteShiftDirection.xlShiftToLeft);
                    if (lytDet.TopPlaceholders().Count > 0)
                    {
                        Range selection = curWs.get_Range(plc.StartCol + lytDet.StartRow, lytDet.GetActualEndCol() + (lytDet.TablePlaceholder.StartRow - 2)).Cut(Type.Missing) as Range;
                        Range pasteTarget = curWs.get_Range((plc.StartCol.Asc() - 1).Chr() + lytDet.StartRow, (lytDet.GetActualEndCol().Asc() - 1).Chr() + (lytDet.TablePlaceholder.StartRow - 2));
                        curWs.Paste(pasteTarget, false);
                    }
                }
                else
                {
                    curWs.get_Range(plc.StartCol + lytDet.GetActualStartRow(), plc.EndCol + lytDet.GetActualEndRow()).Delete(XlDeleteShiftDirection.xlShiftToLeft);
                }
            }
            layoutBl.GetLayoutDetailsFromLayoutCordinates(ref curWs, ref lytDet, true);
        }

        /// <summary>
        /// Gets the table of the mentioned element
        /// </summary>
        /// <param name="ws"></param>
        /// <param name="lyt"></param>
        /// <param name="elementTagID"></param>
        /// <returns></returns>
        public Range GetTableRngForElement(Worksheet ws, LayoutDetails lyt, string elementTagID)
        {
            // Finds the #PRIM# placeholder. If it is vertical, each table row is scanned by
            // reading the primary element in the table start column, and the first whose
            // ElHref.ElementId() equals elementTagID returns that whole table row. Otherwise the
            // table columns are scanned on the table start row and that column's table range is
            // returned. The result is null for a null layout or when nothing matches.
            Range rng = null;
            if (lyt != null)
            {
                Placeholder phPrimary = lyt.Placeholders.Find(p => p.PlaceholderId == "#PRIM#");
                if (lyt.IsPlaceholderVertical(phPrimary))
                {
                    PrimaryElement plcVal = null;
                    for (int j = lyt.TablePlaceholder.StartRow; j <= lyt.TablePlaceholder.EndRow; j++)
                    {
                        plcVal = GetPlaceholderValue.GetPrimaryElementForCell(lyt.TablePlaceholder.StartCol, j, ref ws, ref lyt, phPrimary);
                        if (plcVal.ElHref.ElementId() == elementTagID)
                        {
                            rng = ws.get_Range(lyt.TablePlaceholder.StartCol + j, lyt.TablePlaceholder.EndCol + j);
                            break;
                        }
                    }
                }
                else
                {
                    PrimaryElement plcVal = null;
                    for (int j = lyt.TablePlaceholder.StartCol.Asc(); j <= lyt.TablePlaceholder.EndCol.Asc(); j++)
                    {
                        plcVal = GetPlaceholderValue.GetPrimaryElementForCell(j.Chr(), lyt.TablePlaceholder.StartRow, ref ws, ref lyt, phPrimary);
                        if (plcVal.ElHref.ElementId() == elementTagID)
                        {
                            rng = ws.get_Range(j.Chr() + lyt.TablePlaceholder.StartRow, j.Chr() + lyt.TablePlaceholder.EndRow);
                            break;
                        }
                    }
                }
            }
            return rng;

        }

        /// <summary>
        /// Gets the labels of the mentioned element
        /// </summary>
        /// <param name="ws"></param>
        /// <param name="lyt"></param>
        /// <param name="elementTagID"></param>
        /// <returns></returns>
        public Range GetLabelRngForElement(Worksheet ws, LayoutDetails lyt, string elementTagID)
        {
            // phDomain holds the #PRIM# placeholder and phPrimary the #PRMUSRLBL# one. If #PRIM#
            // is vertical, its rows are scanned by reading the element in the label column, and
            // the matching single label cell is returned. Otherwise its columns are scanned on the
            // label row, and that column over the label rows is returned. The result is null when
            // there is no #PRMUSRLBL# placeholder or no match.
            Range rng = null;
            if (lyt != null)
            {
                Placeholder phDomain = lyt.Placeholders.Find(p => p.PlaceholderId == "#PRIM#");
                Placeholder phPrimary = lyt.Placeholders.Find(p => p.PlaceholderId == "#PRMUSRLBL#");
                if (lyt.IsPlaceholderVertical(phDomain) && phPrimary != null)
                {
                    PrimaryElement plcVal = null;
                    for (int j = phDomain.StartRow; j <= phDomain.EndRow; j++)
                    {
                        plcVal = GetPlaceholderValue.GetPrimaryElementForCell(phPrimary.StartCol, j, ref ws, ref lyt, phPrimary);
                        if (plcVal.ElHref.ElementId() == elementTagID)
                        {
                            rng = ws.get_Range(phPrimary.StartCol + j, phPrimary.StartCol + j);
                            break;
                        }
                    }
                }
                else
                {
                    if (phPrimary != null)
                    {
                        PrimaryElement plcVal = null;
                        for (int j = phDomain.StartCol.Asc(); j <= phDomain.EndCol.Asc(); j++)
                        {
                            plcVal = GetPlaceholderValue.GetPrimaryElementForCell(j.Chr(), phPrimary.StartRow, ref ws, ref lyt, phPrimary);
                            if (plcVal.ElHref.ElementId() == elementTagID)
                            {
                                rng = ws.get_Range(j.Chr() + phPrimary.StartRow, j.Chr() + phPrimary.EndRow);
                                break;
                            }
                        }
                    }
                }
            }
            return rng;
        }

        /// <summary>
        /// Gets the note labels of the mentioned element
        /// </summary>
        /// <param name="ws"></param>
        /// <param name="lyt"></param>
        /// <param name="elementTagID"></param>
        /// <returns></returns>
        public Range GetNoteNumberRngForElement(Worksheet ws, LayoutDetails lyt, string elementTagID)
        {
            // Same scan as GetLabelRngForElement, but the cell returned comes from the #SERIAL#
            // placeholder. The rows or columns come from #PRIM#, and elements are read at the
            // #SERIAL# column or row. The result is null when there is no #SERIAL# placeholder or
            // no match.
            Range rng = null;
            if (lyt != null)
            {
                Placeholder phPrm = lyt.Placeholders.Find(p => p.PlaceholderId == "#PRIM#");
                Placeholder phSrl = lyt.Placeholders.Find(p => p.PlaceholderId == "#SERIAL#");
                if (lyt.IsPlaceholderVertical(phPrm) && phSrl != null)
                {
                    PrimaryElement plcVal = null;
                    for (int j = phPrm.StartRow; j <= phPrm.EndRow; j++)
                    {
                        plcVal = GetPlaceholderValue.GetPrimaryElementForCell(phSrl.StartCol, j, ref ws, ref lyt, phSrl);
                        if (plcVal.ElHref.ElementId() == elementTagID)
                        {
                            rng = ws.get_Range(phSrl.StartCol + j, phSrl.StartCol + j);
                            break;
                        }
                    }
                }
                else
                {
                    if (phSrl != null)
                    {
                        PrimaryElement plcVal = null;
                        for (int j = phPrm.StartCol.Asc(); j <= phPrm.EndCol.Asc(); j++)
                        {
                            plcVal = GetPlaceholderValue.GetPrimaryElementForCell(j.Chr(), phSrl.StartRow, ref ws, ref lyt, phSrl);
                            if (plcVal.ElHref.ElementId() == elementTagID)
                            {
                                rng = ws.get_Range(j.Chr() + phSrl.StartRow, j.Chr() + phSrl.EndRow);
                                break;
                            }
                        }
                    }
                }
            }
            return rng;
        }

        /// <summary>
        /// Gets the root level layout detail
        /// </summary>
        /// <param name="ws"></param>
        /// <param name="lyts"></param>
        /// <returns></returns>
        public LayoutDetails GetRootLayoutDetail(Worksheet ws, List<LayoutDetails> lyts)
        {
            // Returns the first layout in the list flagged IsRoot, or null; ws is not used.
            LayoutDetails rootLyt = lyts.Find(p => p.IsRoot);
            return rootLyt;
        }

        /// <summary>
        /// Gets the root level layout detail
        /// </summary>
        /// <param name="ws"></param>
        /// <param name="lytIndex"></param>
        /// <returns></returns>
        public LayoutDetails GetRootLayoutDetail(Worksheet ws, int lytIndex)
        {
            // Restricts the search to the layouts sharing lytIndex, read with placeholders, then
            // takes the first root among them.
            List<LayoutDetails> currLayoutDetails = GetRelatedLayoutDetails(ws.Name, lytIndex);
            LayoutDetails rootLyt = GetRootLayoutDetail(ws, currLayoutDetails);
            return rootLyt;
        }

        /// <summary>
        /// Gets the all the root level layout details
        /// </summary>
        /// <param name="ws"></param>
        /// <param name="getPlaceholders"></param>
        /// <returns></returns>
        public List<LayoutDetails> GetRootLayoutDetail(Worksheet ws, bool getPlaceholders)
        {
            // Reads every layout on the sheet through a new instance and returns all of those
            // flagged IsRoot, possibly none.
            LayoutEditorBL objLayoutBL = new LayoutEditorBL();
            List<LayoutDetails> currLayoutDetails = objLayoutBL.GetLayoutDetailsFromSheet(ws.Name, getPlaceholders);
            List<LayoutDetails> rootLyt = currLayoutDetails.FindAll(p => p.IsRoot);
            
            return rootLyt;
        }
        #endregion

        // To check whether the user is in entireworksheet selection
        public bool isWholeSheetSelected()
        {
            // Builds "R1:R" plus the sheet's row count and returns true only when the selection's
            // R1C1 address equals that string. For a sheet of 1048576 rows the expected address is
            // "R1:R1048576". Any exception, such as a selection that is not a Range, leaves the
            // result false.
            bool isShtSelected = false;
            Worksheet sheet = CommonData._WORKBOOK.ActiveSheet as Worksheet;
            string shtCol = "R1:R";
            Microsoft.Office.Interop.Excel.Range usedRng = (CommonData._WORKBOOK.ActiveSheet as Worksheet).UsedRange;
            try
            {
                shtCol = shtCol + (sheet.Cells.Rows.Count).ToString();
                string selected = ((CommonData._WORKBOOK.Application.Selection) as Microsoft.Office.Interop.Excel.Range).get_Address(Type.Missing, Type.Missing, Microsoft.Office.Interop.Excel.XlReferenceStyle.xlR1C1, Type.Missing, Type.Missing);
                if (shtCol == selected)
                {
                    isShtSelected = true;
                }
            }
            catch { }
            return isShtSelected;
        }

    }
}
