/*
 * Builds, edits and removes table layouts drawn on Excel worksheets, where each layout is a block
 * bounded by four corner tags and holds a table placeholder plus row and column placeholders
 * marked by tag cells. SearchSheet and GetLayoutDetailsFromLayoutCordinates rebuild layout objects
 * from those tags on each call, and most editing methods first re-read the layouts, then change
 * the sheet, then re-read again to pick up new coordinates. Inserting rows, columns or
 * placeholders pushes neighbouring layouts away through the recursive AfterLayoutColumnInsert and
 * AfterLayoutRowInsert calls. The class holds no fields, so the sheet tags are the only state
 * shared between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Excel;
using System.Windows.Forms;
using braroMex.braroMexCore.UI.Forms;
using System.Drawing;

namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// Works directly on the sheet through Excel interop and keeps no state of its own, so a new
    /// instance, as ReformatCell creates, behaves the same as any other.
    /// </summary>
    class LayoutEditorBL
    {
        /// <summary>
        /// Clears space for a new layout next to existing ones, writes it, formats every
        /// placeholder, and writes the tags that SearchSheet later reads back. Any exception is
        /// swallowed, and the method then returns false, possibly after part of the sheet has
        /// already changed.
        /// </summary>
        public bool PrintLayoutToTheSheet(LayoutDetails lytDetails, string sheetName)
        {
            try
            {
                // Actual bounds are turned into column numbers so that the nearest-neighbour
                // searches below can compare them as integers.
                int StCol = ExtensionMethods.Asc(lytDetails.GetActualStartCol());
                int EndCol = ExtensionMethods.Asc(lytDetails.GetActualEndCol());
                int StRow = lytDetails.GetActualStartRow();
                int EndRow = lytDetails.GetActualEndRow();
                                
                // Other layouts are read without their placeholders, because only their outer
                // bounds are needed to find collisions.
                List<LayoutDetails> lytList = GetLayoutDetailsFromSheet(sheetName, false);

                int rCount = 0;//row Count
                int cCount = 0;//col Count
               
                //0th check for next Layouts on the sheet
                int nxtStartCol = NearestColToRightForLayout(ref lytList, StRow, StRow, StCol);
                // When no layout lies to the right, NearestColToRightForLayout returns the StCol
                // passed in, so the StCol != nxtStartCol test skips insertion. Example: StCol 3,
                // EndCol 10, next layout starting at 9 gives 10 >= 8, so cCount = 10 - 9 + 3 = 4
                // columns.
                if (EndCol >= nxtStartCol-1 && StCol != nxtStartCol)
                {
                    //insert the number of colums starting after lytDetail.startcol     
                    cCount = (EndCol - nxtStartCol + 3);
                }
                // StRow is passed as the lower bound, so when nothing lies below, the result
                // equals StRow and the guard on the next line skips insertion.
                int nxtStartRow = NearestRowBelowForLayout(ref lytList, StCol, EndCol, StRow);
                // Example: EndRow 20 with the next layout starting at row 18 gives 20 >= 17, so
                // rCount = 20 - 18 + 4 = 6 rows.
                if (EndRow >= (nxtStartRow - 1) && StRow != nxtStartRow)
                {
                    //insert the number of rows starting after lytDetail.StartRow
                    rCount = EndRow - nxtStartRow + 4;
                }
                //get the excel sheet
                Worksheet curWs = CommonData._WORKBOOK.Sheets[sheetName] as Worksheet;
                //create row move-demarcation range and insert them

                Range rowRange;
                // Each single-cell insert at the start cell pushes the rest of that row to the
                // right. AfterLayoutColumnInsert then shifts any layout that crosses the row so
                // that it stays intact.
                if (cCount > 0)
                {
                    // The same Range object is reused for every insert, so all cCount inserts
                    // happen at the start cell.
                    rowRange = curWs.get_Range(ExtensionMethods.Chr(StCol) + StRow,Type.Missing);
                    for (int i = 0; i < cCount; i++)
                    {
                        rowRange.Insert(XlInsertShiftDirection.xlShiftToRight, true);
                        AfterLayoutColumnInsert(StCol, StRow, StRow,ref lytList,ref curWs, false, true);
                    }
                }
                // The layout list is read again because the column inserts above have moved the
                // other layouts.
                if (rCount > 0)
                {
                    lytList = GetLayoutDetailsFromSheet(sheetName, false);
                    // Entire rows are inserted at StRow, so everything at and below that row on
                    // the sheet moves down by rCount.
                    rowRange = curWs.get_Range(ExtensionMethods.Chr(StCol) + StRow,ExtensionMethods.Chr(EndCol) + StRow).EntireRow;
                    for (int i = 0; i < rCount; i++)
                    {
                        rowRange.Insert(XlInsertShiftDirection.xlShiftDown, true);
                    }
                }
                //create demarcations
                int dStRow = lytDetails.StartRow - 1;
                int dEndRow = lytDetails.EndRow + 1;
                // The outline sits one cell outside the layout on each side. Tags written there
                // stay outside the area that SearchSheet returns after it moves one cell inward.
                string dStCol = ExtensionMethods.Chr(ExtensionMethods.Asc(lytDetails.StartCol) - 1);
                string dEndCol = ExtensionMethods.Chr(ExtensionMethods.Asc(lytDetails.EndCol)+ 1);
                //create layout coordinates on the layout chart
                lytDetails.WriteLayoutInformation(ref curWs);
                //sets placeholders on the layout chart
                Range rng = curWs.get_Range(ExtensionMethods.Chr(StCol) + StRow, ExtensionMethods.Chr(EndCol)+EndRow);
                // domCount counts Dom placeholders found in the vertical branch and dimCount
                // counts those found in the global or horizontal branch. Each count sets how many
                // zeros go into the matching tag string further down.
                int domCount = 0, dimCount = 0;
                foreach (Placeholder plc in lytDetails.Placeholders)
                {
                    
                    Range cell = curWs.get_Range(plc.StartCol + plc.StartRow,plc.EndCol + plc.EndRow);
                    
                    lytDetails.FormatRange(plc, ref cell);
                    //if it is vertical or horizontal put tag
                    if (lytDetails.IsPlaceholderGlobal(plc)|| lytDetails.IsPlaceholderHorizontal(plc))
                    {                        
                        // Row-type placeholders get their id in the outline column to the left, on
                        // the placeholder's own row. GetLayoutDetailsFromLayoutCordinates later
                        // scans a column for these ids.
                        curWs.get_Range(dStCol + plc.StartRow,Type.Missing).Value2 = plc.PlaceholderId;
                        //remember how many dom have been added
                        if (plc.PlaceholderId == PlaceholderType.Dom) dimCount++;
                    }
                    else if (lytDetails.IsPlaceholderVertical(plc))
                    {
                        // Column-type placeholders get their id in the outline row above, in the
                        // placeholder's own column.
                        curWs.get_Range(plc.StartCol + dStRow,Type.Missing).Value2 = plc.PlaceholderId;
                        //remember how many dom have been added
                        if (plc.PlaceholderId == PlaceholderType.Dom) domCount++;
                    }
                }
                // The table placeholder is formatted after the other placeholders, so its format
                // is the one left on any cell they share.
                Range tblCell = curWs.get_Range(lytDetails.TablePlaceholder.StartCol + lytDetails.TablePlaceholder.StartRow,
                                                                  lytDetails.TablePlaceholder.EndCol + lytDetails.TablePlaceholder.EndRow);
                lytDetails.FormatRange(lytDetails.TablePlaceholder, ref tblCell);

                // #TABLE# tags bracket the table. One sits just above its first row and one just
                // below its last row in the left outline column, and a third sits just right of
                // its last column in the top outline row. The reader relies on these positions to
                // recover the table bounds.
                curWs.get_Range(dStCol + (lytDetails.TablePlaceholder.StartRow - 1), Type.Missing).Value2 = lytDetails.TablePlaceholder.PlaceholderId;
                curWs.get_Range(dStCol + (lytDetails.TablePlaceholder.EndRow + 1), Type.Missing).Value2 = lytDetails.TablePlaceholder.PlaceholderId;
                curWs.get_Range(ExtensionMethods.Chr(ExtensionMethods.Asc(lytDetails.TablePlaceholder.EndCol) + 1) + dStRow,
                                                                   Type.Missing).Value2 = lytDetails.TablePlaceholder.PlaceholderId;
                //set the layout start and end coordinate tags                
                curWs.get_Range(dStCol + dStRow, Type.Missing).Value2 = "#LAYOUTSCSR#";
                // The four corner tags at the outline corners mark a layout for SearchSheet, which
                // pairs each start-corner tag with the nearest matching end tags.
                curWs.get_Range(dEndCol + dStRow, Type.Missing).Value2 = "#LAYOUTECSR#";
                curWs.get_Range(dStCol + dEndRow, Type.Missing).Value2 = "#LAYOUTSCER#";
                curWs.get_Range(dEndCol + dEndRow, Type.Missing).Value2 = "#LAYOUTECER#";
                //if domCount >0 add them in the layout on the domain tags
                if (domCount > 0)
                {
                    // Builds a string of domCount zeros joined by DomainElement.S_DimCom. For
                    // example, a count of 3 gives "0" + S_DimCom + "0" + S_DimCom + "0". It is
                    // written on every table row in the left domain column.
                    string domCol = lytDetails.GetLeftDomainCol();
                    string domAdd = "0";
                    domCount--;
                    while (domCount > 0)
                    {
                        domAdd = domAdd + DomainElement.S_DimCom + "0";
                        domCount--;
                    }
                    // Table rows are walked inclusively from the table start row to the table end
                    // row.
                    for (int i = lytDetails.TablePlaceholder.StartRow; i <= lytDetails.TablePlaceholder.EndRow; i++)
                    {
                        curWs.get_Range(domCol + i, Type.Missing).Value2 = domAdd;
                    }
                }
                //if dimcount >0 add them to layout on the dimension tags
                if (dimCount > 0)
                {
                    // Same zero-string pattern as above, written across every table column in the
                    // top domain row.
                    int dimRow = lytDetails.GetTopDomainRow();
                    string dimAdd = "0";
                    dimCount--;
                    while (dimCount > 0)
                    {
                        dimAdd = dimAdd + DomainElement.S_DimCom + "0";
                        dimCount--;
                    }
                    for (int i = ExtensionMethods.Asc(lytDetails.TablePlaceholder.StartCol); i <= ExtensionMethods.Asc(lytDetails.TablePlaceholder.EndCol); i++)
                    {
                        curWs.get_Range(ExtensionMethods.Chr(i) + dimRow, Type.Missing).Value2 = dimAdd;
                    }
                }
                                                                                                                                                                        
                return true;
            }
            catch
            {
                // Any failure during insertion or writing lands here, and earlier sheet changes
                // are not undone.
                return false;
            }
        }
        #region "Print Layout Support Methods"
        /// <summary>
        /// Returns the smallest actual start row among layouts found below actEndRow that cross any
        /// column from actStCol to actEndCol. When none is found it returns actEndRow unchanged,
        /// which callers use to detect that no layout was found.
        /// </summary>
        private int NearestRowBelowForLayout(ref List<LayoutDetails> lytList, int actStCol, int actEndCol,int actEndRow)
        {
            // The first column is queried on its own so that a hit there seeds the minimum. The
            // initialized flag covers the case where only later columns find a layout.
            LayoutDetails nxtLyt = GetNextLayoutBelowCrossingTheColumn(ref lytList, actStCol, actEndRow, false,true);
            int rowBelow = actEndRow;
            bool initialized = false;
            if (nxtLyt != null) { rowBelow = nxtLyt.GetActualStartRow(); initialized = true; }

            // Each further column is checked on its own, because a layout may overlap only part of
            // the column span.
            for (int i = actStCol + 1; i <= actEndCol; i++)
            {
                nxtLyt = GetNextLayoutBelowCrossingTheColumn(ref lytList, i, actEndRow, false,true);
                if (nxtLyt == null) continue;
                else if (!initialized)
                {
                    rowBelow = nxtLyt.GetActualStartRow();
                    initialized = true;
                }else{
                    if (nxtLyt.GetActualStartRow() < rowBelow) rowBelow = nxtLyt.GetActualStartRow();
                }
            }

            return rowBelow;
        }
        /// <summary>
        /// Returns a start column number of a layout on the right that crosses the row band. With
        /// no hit it returns actEndCol unchanged, which is how PrintLayoutToTheSheet detects that
        /// nothing is in the way.
        /// </summary>
        private int NearestColToRightForLayout(ref List<LayoutDetails> lytList, int actStRow,int actEndRow, int actEndCol)
        {
            // Only the first row seeds the result. The loop below takes any later hit as the first
            // value when this one is null.
            LayoutDetails nxtLyt = GetNextLayoutOnRightCrossingTheRow(ref lytList, actEndCol, actStRow, false,true);
            int colToRight = actEndCol;
            bool initialized = false;
            if (nxtLyt != null) { colToRight = ExtensionMethods.Asc(nxtLyt.GetActualStartCol()); initialized = true; }

            for (int i = actStRow+1; i <= actEndRow; i++)
            {
                nxtLyt = GetNextLayoutOnRightCrossingTheRow(ref lytList, actEndRow, i ,false,true);
                if (nxtLyt == null) continue;
                else if (!initialized)
                {
                    colToRight = ExtensionMethods.Asc(nxtLyt.GetActualStartCol());
                    initialized = true;
                }else{
                    if (nxtLyt.GetActualStartRow() < colToRight)
                        colToRight = ExtensionMethods.Asc(nxtLyt.GetActualStartCol());
                }
            }
            return colToRight;
        }

        /// <summary>
        /// Returns the nearest layout starting strictly below belowRow whose column span crosses
        /// actCol. forStart and forBoth choose which crossing test applies. The list is sorted by
        /// start row, so the first match of each test is the closest one.
        /// </summary>
        private LayoutDetails GetNextLayoutBelowCrossingTheColumn(ref List<LayoutDetails> lytList, int actCol, int belowRow, bool forStart,bool forBoth)
        {
            if (lytList == null || lytList.Count == 0) return null;

            // The layouts are filtered to those starting below belowRow and ordered by start row
            // ascending, so the loops below can stop at the first match.
            List<LayoutDetails> lyts = (from tmpLyt in lytList
                                        where tmpLyt.GetActualStartRow() > belowRow
                                        orderby tmpLyt.GetActualStartRow() ascending
                                        select tmpLyt).ToList<LayoutDetails>();
            LayoutDetails stCrossingLyt = null;
            LayoutDetails endCrossingLyt = null;
            if (forStart || forBoth)//if only start then check for only the start else for end (list is already ordered)
            {
                for (int i = 0; i < lyts.Count; i++)
                {
                    // Start test: the layout begins strictly left of actCol and reaches it. For
                    // actCol 5, a layout spanning columns 3 to 5 passes, while one spanning 5 to 8
                    // fails.
                    if (ExtensionMethods.Asc(lyts[i].GetActualStartCol()) < actCol &&
                        ExtensionMethods.Asc(lyts[i].GetActualEndCol()) >= actCol)
                    {
                        stCrossingLyt = lyts[i];
                        break;//get the lowermost one (dont need next one below them)
                    }
                }
                
                if (!forBoth) return stCrossingLyt;
            }

            if (!forStart || forBoth)//if only end then check for only the end else for start
            {
                for (int i = 0; i < lyts.Count; i++)
                {
                    // End test: the layout begins at or left of actCol and extends past it. For
                    // actCol 5, a layout spanning 5 to 8 passes, while one spanning 3 to 5 fails.
                    if (ExtensionMethods.Asc(lyts[i].GetActualStartCol()) <= actCol &&
                        ExtensionMethods.Asc(lyts[i].GetActualEndCol()) > actCol)
                    {
                        endCrossingLyt = lyts[i];
                        break;//get the lowermost one (dont need next one below them)
                    }
                }
                
                if (!forBoth) return endCrossingLyt;
            }

            if (forBoth)
            {
        //pick the one which is the closest/nearest/first one to be crossed
                //if no st or no end one is not there
                if(stCrossingLyt ==null && endCrossingLyt==null) return null;
                
                //if only end is there
                if (stCrossingLyt == null && endCrossingLyt != null) return endCrossingLyt;
                
                //if only start is there
                if (stCrossingLyt != null && endCrossingLyt == null) return stCrossingLyt;
                
                // When both tests find a layout, the one starting higher wins. On equal start rows
                // the start-test layout is returned.
                if (stCrossingLyt != null && endCrossingLyt != null){
                    if (stCrossingLyt.GetActualStartRow() > endCrossingLyt.GetActualStartRow())
                        return endCrossingLyt;
                    else
                        return stCrossingLyt;
                }
            }
            return null;
        }
        /// <summary>
        /// Mirror of GetNextLayoutBelowCrossingTheColumn for the horizontal direction. It looks at
        /// layouts starting right of rightCol, ordered by start column, and tests whether their row
        /// span crosses actRow.
        /// </summary>
        private LayoutDetails GetNextLayoutOnRightCrossingTheRow(ref List<LayoutDetails> lytList, int rightCol, int actRow, bool forStart,bool forBoth)
        {
            if (lytList == null || lytList.Count == 0) return null;

            // Filtering and sorting by start column lets each loop stop at the first, leftmost
            // crossing layout.
            List<LayoutDetails> lyts = (from tmpLyt in lytList
                                        where ExtensionMethods.Asc(tmpLyt.GetActualStartCol()) > rightCol
                                        orderby ExtensionMethods.Asc(tmpLyt.GetActualStartCol()) ascending
                                        select tmpLyt).ToList<LayoutDetails>();
            LayoutDetails stCrossingLyt = null;
            LayoutDetails endCrossingLyt = null;
            if (forStart || forBoth)//if only start then check for only the start else for end (list is already ordered)
            {
                for (int i = 0; i < lyts.Count; i++)
                {
                    if (lyts[i].GetActualStartRow() < actRow && lyts[i].GetActualEndRow() >= actRow)
                    {
                        stCrossingLyt = lyts[i];
                        break;//get the lowermost one (dont need next one below them)
                    }
                }
                if (!forBoth) return stCrossingLyt;
            }

            if (!forStart || forBoth)//if only end then check for only the end else for start
            {
                for (int i = 0; i <lyts.Count; i++)
                {
                    if (lyts[i].GetActualStartRow() <= actRow && lyts[i].GetActualEndRow() > actRow)
                    {
                        endCrossingLyt = lyts[i];
                        break;//get the lowermost one (dont need next one below them)
                    }
                }
                if (!forBoth) return endCrossingLyt;
            }

            if (forBoth)
            {
                //pick the one which is the closest/nearest/first one to be crossed
                //if no st or no end one is not there
                if (stCrossingLyt == null && endCrossingLyt == null) return null;
                
                //if only end is there
                if (stCrossingLyt == null && endCrossingLyt != null) return endCrossingLyt;

                //if only start is there
                if (stCrossingLyt != null && endCrossingLyt == null) return stCrossingLyt;

                if (stCrossingLyt != null && endCrossingLyt != null)
                {
                    // On a tie in start column, the layout found by the start test is returned.
                    if (ExtensionMethods.Asc(stCrossingLyt.GetActualStartCol()) > ExtensionMethods.Asc(endCrossingLyt.GetActualStartCol()))
                        return endCrossingLyt;
                    else
                        return stCrossingLyt;
                }
            }
            return null;
        }

        #endregion


        #region "Layout insertion (rows/columns)"
        // After adding test we have to call this function to shift the overlapping layouts ahead
        public void AfterLayoutColumnInsert(int endCol, int stRow, 
            int endRow, ref List<LayoutDetails> layouts, 
            ref Worksheet currWs, bool goforTop, bool both)
        {
            // Called after cells are pushed right. It finds layouts to the right that would be
            // split by the shift and pushes the part of each that did not move, then recurses on
            // that layout so the push cascades until nothing more is crossed. The layouts list is
            // not re-read between steps.
            LayoutDetails tmp;
            if (both || goforTop)
            {
                // it is just next to the selected layout added and its head layout horizontally
                tmp = GetNextLayoutOnRightCrossingTheRow(ref layouts, endCol, stRow, true,false);
                if (tmp != null)
                {
                    // The cells of the crossed layout above stRow did not move. Inserting there in
                    // its start column, from its start row to stRow - 1, shifts that top part
                    // right to line up with its shifted lower part.
                    Range rng = currWs.get_Range(tmp.GetActualStartCol() + tmp.GetActualStartRow(),
                        tmp.GetActualStartCol() + (stRow - 1));
                    rng.Insert(XlInsertShiftDirection.xlShiftToRight);
                    AfterLayoutColumnInsert(ExtensionMethods.Asc(tmp.GetActualEndCol()),tmp.GetActualStartRow(),tmp.GetActualEndRow(),ref layouts, ref currWs, true,false);
                }
            }

            if (both || !goforTop)
            {
                tmp = GetNextLayoutOnRightCrossingTheRow(ref layouts, endCol, endRow, false, false);
                if (tmp != null)
                {
                    // For a layout crossing the bottom edge, its rows below endRow are pushed
                    // right, from endRow + 1 to its end row, in its start column.
                    Range rng = currWs.get_Range(tmp.GetActualStartCol() + (endRow + 1),
                        tmp.GetActualStartCol() + tmp.GetActualEndRow());
                    rng.Insert(XlInsertShiftDirection.xlShiftToRight);
                    AfterLayoutColumnInsert(ExtensionMethods.Asc(tmp.GetActualEndCol()),tmp.GetActualStartRow(),tmp.GetActualEndRow(),ref layouts, ref currWs, false,false);
                }
            }
        }

        // After inserting a row we have to call this function to shift the overlapping layouts ahead 
        public void AfterLayoutRowInsert(int endRow, int stCol, int endCol, ref List<LayoutDetails> layouts, ref Worksheet currWs, bool goForLeft,bool both)
        {
            // Vertical counterpart of AfterLayoutColumnInsert. After rows are inserted, the parts
            // of crossing layouts that did not move down are pushed down, and the method recurses
            // on each moved layout.
            LayoutDetails tmp;
            if (both || goForLeft)
            {
                // it is just below the bottom left most point of selected layout added
                // and is its head layout vertically
                tmp = GetNextLayoutBelowCrossingTheColumn(ref layouts, stCol, endRow, true,false);
                if (tmp != null)
                {
                    // The left part of the crossing layout, from its start column to the column
                    // just before stCol on its start row, is pushed down one row to line up with
                    // the part that already moved.
                    Range rng = currWs.get_Range(tmp.GetActualStartCol() + tmp.GetActualStartRow(),
                         ExtensionMethods.Chr(stCol- 1) + tmp.GetActualStartRow() );
                    rng.Insert(XlInsertShiftDirection.xlShiftDown);
                    // once the rows are inserted for that layout recursively call this function to shift all the
                    // layouts overlapping right ahead of this
                    AfterLayoutRowInsert(tmp.GetActualEndRow(), ExtensionMethods.Asc(tmp.GetActualStartCol()),ExtensionMethods.Asc(tmp.GetActualEndCol()), ref layouts, ref currWs, true,false);
                }
            }
            if (both || !goForLeft)
            {
                tmp = GetNextLayoutBelowCrossingTheColumn(ref layouts, endCol, endRow, false,false);
                if (tmp != null)
                {
                    // The right part of the crossing layout, from endCol + 1 to its end column on
                    // its start row, is pushed down.
                    Range rng = currWs.get_Range(ExtensionMethods.Chr(endCol + 1) + tmp.GetActualStartRow(),
                        tmp.GetActualEndCol()  + tmp.GetActualStartRow());
                    rng.Insert(XlInsertShiftDirection.xlShiftDown);
                    AfterLayoutRowInsert(tmp.GetActualEndRow(), ExtensionMethods.Asc(tmp.GetActualStartCol()),ExtensionMethods.Asc(tmp.GetActualEndCol()), ref layouts,ref  currWs, false, false);
                }
            }
        }
        #endregion


        #region "Row/Column Insert Delete related"
        #region "AddRow"
        /// <summary>
        /// Inserts rowCount table rows into the layout containing the given cell. It returns false
        /// after showing a message when the layout has no left or right placeholders, and true once
        /// the sheet and layout are updated.
        /// </summary>
        public bool AddRowsToTable(int rowCount, bool shiftBelowOrRight, ref Worksheet ws, int row, string column, bool toReformat)
        {
            // When shiftBelowOrRight is false the new rows go below the chosen row rather than at
            // it.
            if (!shiftBelowOrRight)
            {
                row = row + 1;
            }
            List<LayoutDetails> lytDetails = GetLayoutDetailsFromSheet(ws.Name, true);
            LayoutDetails lytDetail = GetLayoutForCell(column, row, ref lytDetails);
            // A cell outside every layout makes GetLayoutForCell return null, and this line is
            // then reached with no layout.
            if (lytDetail.LeftPlaceholders().Count == 0 && lytDetail.RightPlaceholders().Count == 0)
            {
                MessageBox.Show("Cannot add another row as layout contains no right or left placeholders");
                return false;
            }
            int stCol = ExtensionMethods.Asc(lytDetail.GetActualStartCol());
            int endCol = ExtensionMethods.Asc(lytDetail.GetActualEndCol());
            int stRow = lytDetail.GetActualStartRow();
            int endRow = lytDetail.GetActualEndRow();
            //insert an equal number of empty rows in the layout after the selected one
            Range rowRng = ws.get_Range(lytDetail.GetActualStartCol() + row, lytDetail.GetActualEndCol() + row).EntireRow; ;
            // Each entire-row insert at the same row pushes the previous blank row down, so after
            // the loop rowCount blank rows start at row. The table columns on that row are cleared
            // and given continuous borders.
            for (int i = 0; i < rowCount; i++)
            {
                rowRng.Insert(XlInsertShiftDirection.xlShiftDown, false);
                //clear the entries if any from those position
                ws.get_Range(lytDetail.TablePlaceholder.StartCol + row, lytDetail.TablePlaceholder.EndCol + row).Clear();
                //set the borders boundaries
                ws.get_Range(lytDetail.TablePlaceholder.StartCol + row, lytDetail.TablePlaceholder.EndCol + row).Borders.LineStyle = XlLineStyle.xlContinuous;
            }
            //shift all placeholders below 
            lytDetail.EndRow += rowCount;
            // EndRow is widened first so that the re-read covers the grown layout and finds the
            // moved #TABLE# tags and placeholders.
            GetLayoutDetailsFromLayoutCordinates(ref ws, ref lytDetail, true);
            
            if(toReformat)
            {
                ReFormatLayout(lytDetail, ref ws);
            }
            return true;
        }
        #endregion
        #region "AddCol"
        /// <summary>
        /// Inserts colCount table columns into the layout containing the given cell. It needs at
        /// least one top or bottom placeholder, pushes crossing layouts to the right, moves
        /// global-placeholder tags when columns are added after the last table column, and copies
        /// the old last table column's width onto the new columns.
        /// </summary>
        public bool AddColumnsToTable(int colCount, bool shiftBelowOrRight, ref Worksheet ws, int row, string column, bool toReformat)
        {
            // When shiftBelowOrRight is false, the insertion column becomes the one right of the
            // chosen cell.
            if (!shiftBelowOrRight)
            {
                column = ExtensionMethods.Chr(ExtensionMethods.Asc(column) + 1);
            }
            List<LayoutDetails> lytDetails = GetLayoutDetailsFromSheet(ws.Name, true);
            LayoutDetails lytDetail = GetLayoutForCell(column, row, ref lytDetails);
            // With neither top nor bottom placeholders the user is told why, and nothing on the
            // sheet changes.
            if (lytDetail.TopPlaceholders().Count == 0 && lytDetail.BottomPlaceholders().Count == 0)
            {
                MessageBox.Show("Cannot insert value column as there is no top or bottom placeholder");
                return false;
            }
            int stCol = ExtensionMethods.Asc(lytDetail.GetActualStartCol());
            int endCol = ExtensionMethods.Asc(lytDetail.GetActualEndCol());
            int stRow = lytDetail.GetActualStartRow();
            int endRow = lytDetail.GetActualEndRow();
            //add colculmns equal to the colcount in the layout
            string endTablePhCol = lytDetail.TablePlaceholder.EndCol;
            //the spaces and border confusion is only created for the end table placeholder
            //hence sample it
            int endTablePhWidth = System.Convert.ToInt32(ws.get_Range(endTablePhCol + lytDetail.TablePlaceholder.StartRow, Type.Missing).EntireColumn.ColumnWidth);
            // Only the layout's own rows are shifted right, not entire columns. Each insert is
            // therefore followed by AfterLayoutColumnInsert so that layouts sharing these columns
            // above or below are not torn apart.
            Range colRange = ws.get_Range(column + lytDetail.GetActualStartRow(), column + lytDetail.GetActualEndRow());
            for (int i = 0; i < colCount; i++)
            {
                colRange.Insert(XlInsertShiftDirection.xlShiftToRight, false);

                ws.get_Range(column + lytDetail.TablePlaceholder.StartRow, column + lytDetail.TablePlaceholder.EndRow).Clear();
                //set the borders boundaries

                ws.get_Range(column + lytDetail.TablePlaceholder.StartRow, column + lytDetail.TablePlaceholder.EndRow).Borders.LineStyle = XlLineStyle.xlContinuous;

                // endCol, stRow and endRow are the bounds captured before any insert, so each call
                // looks for crossings from the original layout edge.
                AfterLayoutColumnInsert(endCol, stRow, endRow, ref lytDetails, ref ws, false, true);
            }
            //if shift at end then change the column to insert else and to form the placeholders
            int old_StTablePhCol = ExtensionMethods.Asc(lytDetail.TablePlaceholder.EndCol);
            // The column is switched back to the one the user chose, which the global-placeholder
            // check below compares with the old table end column.
            if (!shiftBelowOrRight) column = ExtensionMethods.Chr(ExtensionMethods.Asc(column) - 1);
            //resize the placholders by extending them from end

            lytDetail.EndCol = ExtensionMethods.Chr(ExtensionMethods.Asc(lytDetail.EndCol) + colCount);
            GetLayoutDetailsFromLayoutCordinates(ref ws, ref lytDetail, true);
            //move the vertical placeholders to next to previous last placeholder column
            List<Placeholder> vertPlacehdrs = lytDetail.GlobalPlaceholders();
            if (vertPlacehdrs.Count > 0)
            {
                // Applies only when adding after the old last table column. Per added column, one
                // block of global-placeholder rows is inserted two columns left of the old table
                // end and one is deleted just right of the new table end, which moves the tag
                // cells in between one column right.
                if (ExtensionMethods.Asc(column) == old_StTablePhCol && !shiftBelowOrRight)
                {
                    for (int i = 0; i < colCount; i++)
                    {
                        // The block covers one row per global placeholder, starting at the
                        // layout's first row.
                        Range cutRange = ws.get_Range
                            (ExtensionMethods.Chr(old_StTablePhCol - 2) + lytDetail.StartRow, 
                            ExtensionMethods.Chr(old_StTablePhCol - 2) + (lytDetail.StartRow + vertPlacehdrs.Count - 1));
                        cutRange.Insert(XlInsertShiftDirection.xlShiftToRight);
                        Range delRange = ws.get_Range
                            (ExtensionMethods.Chr(ExtensionMethods.Asc(lytDetail.TablePlaceholder.EndCol) + 1) + lytDetail.StartRow,
                            ExtensionMethods.Chr(ExtensionMethods.Asc(lytDetail.TablePlaceholder.EndCol) + 1) + (lytDetail.StartRow + vertPlacehdrs.Count - 1));
                        delRange.Delete(XlDeleteShiftDirection.xlShiftToLeft);
                    }
                }
            }
            if (toReformat)
            {
                ReFormatLayout(lytDetail, ref ws);
            }
            // Every new column right of the old table end column gets the width sampled before the
            // inserts, which Convert.ToInt32 rounded to a whole number.
            for (int backColCount = colCount; backColCount > 0; backColCount--)
            {
                ws.get_Range(ExtensionMethods.Chr(ExtensionMethods.Asc(endTablePhCol) + backColCount) + lytDetail.TablePlaceholder.StartRow, 
                    Type.Missing).EntireColumn.ColumnWidth = endTablePhWidth;
            }
            return true;
        }
        #endregion
        
        #region "ReformatLayout"
        //if only the colmns of the layout are inserted or deleted on the task pane, then reformat could be false
        //if only the rows are inserted or deleted on the task pane, then reformat could be false
        public void ReFormatLayout(LayoutDetails lytDetail, ref Worksheet ws)
        {
            // Formats each placeholder group in turn: global, top, bottom, left, right, and the
            // table last. The table's format therefore ends up on any cell that also belongs to
            // another group.
            Placeholder plc;
            Range rng;
            foreach (Placeholder vertPlc in lytDetail.GlobalPlaceholders())
            {
                plc = vertPlc;
                rng = ws.get_Range(plc.StartCol + plc.StartRow, plc.EndCol + plc.EndRow);
                lytDetail.FormatRange(plc, ref rng);
            }
            foreach (Placeholder topPlc in lytDetail.TopPlaceholders())
            {
                plc = topPlc;
                rng = ws.get_Range(plc.StartCol + plc.StartRow, plc.EndCol + plc.EndRow);
                lytDetail.FormatRange(plc, ref rng);
            }
            foreach (Placeholder btmPlc in lytDetail.BottomPlaceholders())
            {
                plc = btmPlc;
                rng = ws.get_Range(plc.StartCol + plc.StartRow, plc.EndCol + plc.EndRow);
                lytDetail.FormatRange(plc, ref rng);
            }
            foreach (Placeholder lftPlc in lytDetail.LeftPlaceholders())
            {
                plc = lftPlc;
                rng = ws.get_Range(plc.StartCol + plc.StartRow, plc.EndCol + plc.EndRow);
                lytDetail.FormatRange(plc, ref rng);
            }
            foreach (Placeholder rgtPlc in lytDetail.RightPlaceholders())
            {
                plc = rgtPlc;
                rng = ws.get_Range(plc.StartCol + plc.StartRow, plc.EndCol + plc.EndRow);
                lytDetail.FormatRange(plc, ref rng);
            }
            plc = lytDetail.TablePlaceholder;
            rng = ws.get_Range(plc.StartCol + plc.StartRow, plc.EndCol + plc.EndRow);
            lytDetail.FormatRange(plc, ref rng);
        }
        public void ReformatCell(string column, int row,ref Worksheet ws)
        {
            // The layout is looked up fresh from the sheet, and the method returns quietly if
            // there is no layout, no layout at the cell, or no table placeholder. Only the one
            // cell is given the table placeholder format.
            LayoutEditorBL eBL = new LayoutEditorBL();
            List<LayoutDetails> lids = eBL.GetLayoutDetailsFromSheet(ws.Name, true);
            if (lids == null || lids.Count == 0) return;
            LayoutDetails lid = eBL.GetLayoutForCell(column, row, ref lids);
            if (lid == null) return;
            Placeholder plc = lid.TablePlaceholder;
            if (plc == null) return;
            Range rng = ws.get_Range(column + row, column + row);
            lid.FormatRange(plc, ref rng);
        }
        #endregion
        #region "Placeholder Insert and Delete"
        /// <summary>
        /// Adds a placeholder with id plcId in the given region. Left and right placeholders become
        /// a new column spanning the table rows. Top, bottom and global placeholders become a new
        /// row. The id tag is written, the layout is widened or lengthened by one, and it is
        /// re-read from the sheet. An unknown region throws.
        /// </summary>
        public bool AddPlaceholderToLayout(string plcId, bool shiftBelowOrRight,
             ref LayoutDetails lytDetail, ref Worksheet ws, int row, string column, string region)
        {
            ////form the true position to start the shifting wether its below/front/right/left of the choosen cell
            Placeholder existPlc = GetPlaceholderForCell(column, row, ref lytDetail);
            string PlcRegion = "";
            if(existPlc !=null)
                PlcRegion = lytDetail.GetPlaceholderRegion(existPlc);
            string newCol = "";
            int newRow = 0;
            //confirm the position depending on the shiftbelow & region
            newCol = column;
            newRow = row;
         
            // If the chosen cell is not already in the target region, a default position for that
            // region is used. Left is the layout start column, right is two columns past the table
            // end, top is the row after the global placeholders, bottom is two rows below the
            // table, and global is the first layout row in the table end column.
            if (region != PlcRegion)
            {
                if (region == PlaceholderType.Left)
                {
                    newCol = lytDetail.StartCol;                                        
                }else if (region == PlaceholderType.Right)
                {
                    newCol = ExtensionMethods.Chr(ExtensionMethods.Asc(lytDetail.TablePlaceholder.EndCol) + 2);
                }else if (region == PlaceholderType.Top)
                {
                    newRow =lytDetail.StartRow + lytDetail.GlobalPlaceholders().Count;
                }else if (region == PlaceholderType.Bottom)
                {
                    newRow = lytDetail.TablePlaceholder.EndRow + 2;
                }else if (region == PlaceholderType.Global)
                {
                    newRow = lytDetail.StartRow;
                    newCol = lytDetail.TablePlaceholder.EndCol;
                }
            }

            List<LayoutDetails> lytDetails = GetLayoutDetailsFromSheet(ws.Name, true);
            
            int stCol = ExtensionMethods.Asc(lytDetail.GetActualStartCol());
            int endCol = ExtensionMethods.Asc(lytDetail.GetActualEndCol());
            int stRow = lytDetail.GetActualStartRow();
            int endRow = lytDetail.GetActualEndRow();
            bool hasRealTable = false;
            Range rng;

            if (region == PlaceholderType.Left || region == PlaceholderType.Right)
            {
                // When inserting after rather than at a position, and that side already has
                // placeholders, the new column moves one further right.
                if (!shiftBelowOrRight)
                {
                    if (region == PlaceholderType.Left && lytDetail.LeftPlaceholders().Count > 0)
                        newCol = ExtensionMethods.Chr(ExtensionMethods.Asc(newCol) + 1);
                    else if (region == PlaceholderType.Right && lytDetail.RightPlaceholders().Count > 0)
                        newCol = ExtensionMethods.Chr(ExtensionMethods.Asc(newCol) + 1);
                }
                //if inserting it at second vertical position replace them firt
                hasRealTable = false;
                // hasRealTable marks inserting right after the column just left of the table while
                // top placeholders exist. That column's header cells are then moved into the new
                // column further down.
                if (column == ExtensionMethods.Chr(ExtensionMethods.Asc(lytDetail.TablePlaceholder.StartCol) - 1)
                   && !shiftBelowOrRight && lytDetail.TopPlaceholders().Count > 0)
                {                    
                    hasRealTable = true;
                }
                // The insert shifts only the layout's own rows to the right, and
                // AfterLayoutColumnInsert then pushes any crossing layouts.
                rng = ws.get_Range(newCol + lytDetail.GetActualStartRow(), newCol + lytDetail.GetActualEndRow());
                rng.Insert(XlInsertShiftDirection.xlShiftToRight, false);
                AfterLayoutColumnInsert(endCol, stRow, endRow, ref lytDetails, ref ws, false, true);
                rng =rng.get_Offset(Type.Missing,-1);
                Placeholder newPlc = new Placeholder();
                newPlc.PlaceholderId = plcId;
                newPlc.StartRow = lytDetail.TablePlaceholder.StartRow;
                newPlc.EndRow = lytDetail.TablePlaceholder.EndRow;                
                newPlc.StartCol = newCol;
                newPlc.EndCol = newCol;                     
                rng = ws.get_Range(newPlc.StartCol + newPlc.StartRow, newPlc.EndCol + newPlc.EndRow);
                // The id is written in the reference row, in the new column, so
                // GetLayoutDetailsFromLayoutCordinates will report it as a vertical placeholder.
                ws.get_Range(newPlc.StartCol + lytDetail.GetReferenceRow(), Type.Missing).Value2 = newPlc.PlaceholderId;
                lytDetail.EndCol = ExtensionMethods.Chr(ExtensionMethods.Asc(lytDetail.EndCol) + 1);
                // GetLayoutDetailsFromLayoutCordinates below rebuilds Placeholders from the sheet,
                // so this list entry lasts only until that re-read. newPlc itself is still used
                // for formatting afterwards.
                lytDetail.Placeholders.Add(newPlc);
                if (newPlc.PlaceholderId == PlaceholderType.Dom)
                {
                    lytDetail.UpdateDomainTagPlaceholder(newPlc, ref ws,true);
                }
                // The header cells from the layout's first row down to two rows above the table
                // start are copied one column right and then cleared at their old place.
                if (hasRealTable)//copy th real tables values in the current position
                {
                    string lftCol = ExtensionMethods.Chr(ExtensionMethods.Asc(lytDetail.TablePlaceholder.StartCol) - 1);
                    string nxtCol = ExtensionMethods.Chr(ExtensionMethods.Asc(lftCol) + 1);
                    Range srcRng = ws.get_Range(lftCol + lytDetail.StartRow, lftCol + (lytDetail.TablePlaceholder.StartRow - 2));
                    Range destRng = ws.get_Range(nxtCol + lytDetail.StartRow, nxtCol + (lytDetail.TablePlaceholder.StartRow - 2));
                    srcRng.Copy(destRng);
                    srcRng.Clear();
                }
                GetLayoutDetailsFromLayoutCordinates(ref ws, ref lytDetail, true);
                lytDetail.FormatRange(newPlc, ref rng);
            }
            else if (region == PlaceholderType.Top || region == PlaceholderType.Bottom || region == PlaceholderType.Global)
            {
                // Inserting after an existing placeholder row of the same kind moves the new row
                // one down.
                if (!shiftBelowOrRight)
                {
                    if (region == PlaceholderType.Top && lytDetail.TopPlaceholders().Count > 0)
                        newRow++;
                    else if (region == PlaceholderType.Bottom && lytDetail.BottomPlaceholders().Count >0)
                        newRow++;
                    else if (region == PlaceholderType.Global && lytDetail.GlobalPlaceholders().Count >0)
                        newRow++;
                }
                // Entire rows are inserted, so the whole sheet below newRow moves down and no
                // neighbour-shifting call is needed.
                rng = ws.get_Range(lytDetail.GetActualStartCol() + newRow, lytDetail.GetActualEndCol() + newRow).EntireRow;
                rng.Insert(XlInsertShiftDirection.xlShiftDown, Type.Missing);
                rng = rng.get_Offset(-1, Type.Missing);
                Placeholder newPlc = new Placeholder();
                newPlc.PlaceholderId = plcId;
                newPlc.StartRow = newRow;
                newPlc.EndRow = newRow;                
                newPlc.EndCol = lytDetail.TablePlaceholder.EndCol;
                // A global placeholder occupies only the table's last column, while top and bottom
                // ones span every table column.
                if(region == PlaceholderType.Global) 
                    newPlc.StartCol = newPlc.EndCol;
                else 
                    newPlc.StartCol = lytDetail.TablePlaceholder.StartCol;
                rng = ws.get_Range(newPlc.StartCol + newPlc.StartRow, newPlc.EndCol + newPlc.EndRow);
                // The id goes in the reference column on the new row, which the reader treats as a
                // row-type placeholder.
                ws.get_Range(lytDetail.GetReferenceCol() + newPlc.StartRow, Type.Missing).Value2 = newPlc.PlaceholderId;
                lytDetail.EndRow = lytDetail.EndRow + 1;
                lytDetail.Placeholders.Add(newPlc);
                if (newPlc.PlaceholderId == PlaceholderType.Dom)
                {
                    lytDetail.UpdateDomainTagPlaceholder(newPlc, ref ws,true);
                }                
                GetLayoutDetailsFromLayoutCordinates(ref ws, ref lytDetail, true);
                lytDetail.FormatRange(newPlc, ref rng);
            }
            else
                throw new System.Exception("Invalid region in the layout to add a placeholder");
                              
            return true;
        }

        #endregion
        #region "DeleteRows"
        /// <summary>
        /// Deletes the given no of rows from the layout and returns the reason of error as empty string or the wrong no of rows entered
        /// </summary>
        /// <param name="rowCount"></param>
        /// <returns></returns>
        public string DeleteRowsFromTable(int rowCount,ref Worksheet ws, int row, string column, bool toReformat)
        {
            // Deletes rowCount rows starting at row. It returns an error message when the table
            // would lose all its rows or the span passes the table end, and an empty string on
            // success. Example: table rows 10 to 15, row 14 and rowCount 3 give 14 + 3 - 15 = 2 >
            // 1, so the error reports overflow by 1.
            List<LayoutDetails> lytDetails = GetLayoutDetailsFromSheet(ws.Name, true);
            LayoutDetails lytDetail = GetLayoutForCell(column, row, ref lytDetails);
            if (lytDetail.TablePlaceholder.EndRow == lytDetail.TablePlaceholder.StartRow)
            {
                return "Table placeholder must have atleast 1 row";
            }
            // A result of exactly 1 means the deletion ends on the last table row, which is
            // allowed unless it also starts at the first one, as checked next.
            if (row + rowCount - lytDetail.TablePlaceholder.EndRow > 1)
            {
                return "Number of columns entered exceeding the column boundary by " + (row + rowCount - lytDetail.TablePlaceholder.EndRow - 1);
            }
            if (row + rowCount - lytDetail.TablePlaceholder.EndRow == 1 && row == lytDetail.TablePlaceholder.StartRow)
            {
                return "Table-placeholder must have atleast one row";
            }
            int stCol = ExtensionMethods.Asc(lytDetail.GetActualStartCol());
            int endCol = ExtensionMethods.Asc(lytDetail.GetActualEndCol());
            int stRow = lytDetail.GetActualStartRow();
            int endRow = lytDetail.GetActualEndRow();
            //delete the given number of rows from the layout at the selected one
            
            for (int i = 0; i < rowCount; i++)
            {
                // Entire rows are deleted, one per pass at the same row index, because each delete
                // moves the next row up into place.
                Range rng = ws.get_Range(lytDetail.GetActualStartCol() + row, lytDetail.GetActualEndCol() + row).EntireRow;
                rng.Delete(XlDeleteShiftDirection.xlShiftUp);
            }
            //shift all placeholders below 
            lytDetail.EndRow -= rowCount;
            GetLayoutDetailsFromLayoutCordinates(ref ws, ref lytDetail, true);
            if (toReformat)
            {
                ReFormatLayout(lytDetail, ref ws);
            }
            return "";
        }
        #endregion
        #region "DeleteCols"
        /// <summary>
        /// Deletes colCount columns starting at column from the table and keeps the layout's outer
        /// width by inserting blank cells at its right edge. It returns a message on invalid counts
        /// and an empty string on success, with the same boundary checks as DeleteRowsFromTable.
        /// </summary>
        public string DeleteColumnsFromTable(int colCount,  ref Worksheet ws, int row, string column, bool toReformat)
        {
            List<LayoutDetails> lytDetails = GetLayoutDetailsFromSheet(ws.Name, true);
            LayoutDetails lytDetail = GetLayoutForCell(column, row, ref lytDetails);
            if (lytDetail.TablePlaceholder.StartCol == lytDetail.TablePlaceholder.EndCol)
            {
                return "Table placeholder must have atleast 1 column";
            }
            // Example: table columns 5 to 9, column 8 and colCount 3 give 8 + 3 - 9 = 2 > 1, so
            // one column too many is reported.
            if (ExtensionMethods.Asc(column) + colCount - ExtensionMethods.Asc(lytDetail.TablePlaceholder.EndCol) > 1)
            {
                return "Number of columns entered exceeding the column boundary by " + (ExtensionMethods.Asc(column) + colCount - ExtensionMethods.Asc(lytDetail.TablePlaceholder.EndCol) - 1);
            }
            if (ExtensionMethods.Asc(column) + colCount - ExtensionMethods.Asc(lytDetail.TablePlaceholder.EndCol) ==1 
                  && column == lytDetail.TablePlaceholder.StartCol)
            {
                return "Table-placeholder must have atleast one colum";
            }
            int stCol = ExtensionMethods.Asc(lytDetail.GetActualStartCol());
            int endCol = ExtensionMethods.Asc(lytDetail.GetActualEndCol());
            int stRow = lytDetail.GetActualStartRow();
            int endRow = lytDetail.GetActualEndRow();
            List<Placeholder> vertPlacehdrs = lytDetail.GlobalPlaceholders();
            //move the vertical placeholders to next to previous last placeholder column
            if (vertPlacehdrs.Count > 0)
            {
                // Deleting through the last table column would remove the global-placeholder tag
                // block, so for each deleted column that block is first shifted left and a blank
                // one is inserted after the table end.
                if (ExtensionMethods.Asc(column) + colCount - ExtensionMethods.Asc(lytDetail.TablePlaceholder.EndCol) == 1)
                {
                    for (int i = 0; i < colCount; i++)
                    {
                        Range delRange = ws.get_Range
                            (ExtensionMethods.Chr(ExtensionMethods.Asc(column)-1) + lytDetail.StartRow,
                            ExtensionMethods.Chr(ExtensionMethods.Asc(column)-1)+ (lytDetail.StartRow + vertPlacehdrs.Count-1));
                        delRange.Delete(XlDeleteShiftDirection.xlShiftToLeft);
                        Range insRange = ws.get_Range
                            (ExtensionMethods.Chr(ExtensionMethods.Asc(lytDetail.TablePlaceholder.EndCol) + 1) + lytDetail.StartRow,
                            ExtensionMethods.Chr(ExtensionMethods.Asc(lytDetail.TablePlaceholder.EndCol) + 1) + (lytDetail.StartRow + vertPlacehdrs.Count -1 ));
                        insRange.Insert(XlInsertShiftDirection.xlShiftToRight, false);
                    }
                }
            }
            //delete the given number of columns and insert empty ones at the end of the layout
            Range rng;
            // Each pass deletes the layout-height strip at column and inserts one at the actual
            // end column, so cells right of the layout stay where they were.
            for (int i = 0; i < colCount; i++)
            {
              rng = ws.get_Range(column + lytDetail.GetActualStartRow(), column + lytDetail.GetActualEndRow());
              rng.Delete(XlDeleteShiftDirection.xlShiftToLeft);
              rng = ws.get_Range(lytDetail.GetActualEndCol()+ lytDetail.GetActualStartRow(), lytDetail.GetActualEndCol() + lytDetail.GetActualEndRow());
              rng.Insert(XlInsertShiftDirection.xlShiftToRight, Type.Missing);
            }
            //shift all placeholders below 
            lytDetail.EndCol = ExtensionMethods.Chr(ExtensionMethods.Asc(lytDetail.EndCol) - colCount);
            GetLayoutDetailsFromLayoutCordinates(ref ws, ref lytDetail, true);
            if (toReformat)
            {
                ReFormatLayout(lytDetail, ref ws);
            }
            return "";
        }
        #endregion
        /// <summary>
        /// Deletes the placeholder under the active cell of the active sheet after LayoutDetails
        /// validates the request. It returns the validation message, an error text, or a success
        /// text. Primary and Dom placeholders first have their related tags updated.
        /// </summary>
        public string DeletePlaceholderFromLayout()
        {
            Worksheet curWs = CommonData._WORKBOOK.ActiveSheet as Worksheet;
            Range actCell =CommonData._WORKBOOK.Application.ActiveCell;
            List<LayoutDetails> lytDetails = GetLayoutDetailsFromSheet(curWs.Name, true);
            LayoutDetails lytDetail = GetLayoutForCell(ExtensionMethods.Chr(actCell.Column), actCell.Row, ref lytDetails);
            Placeholder plc = GetPlaceholderForCell(ExtensionMethods.Chr(actCell.Column), actCell.Row,ref lytDetail);
            string res = lytDetail.ValidatePlaceholderToDelete(plc.PlaceholderId,lytDetail.GetPlaceholderRegion(plc));
            if (res != "")
            {
                return res;
            }
            if (plc.PlaceholderId == "#PRIM#")
            {
                lytDetail.ClearPrimaryTagPlaceholder(plc, ref curWs);
                
            }
            if (plc.PlaceholderId == PlaceholderType.Dom)
            {
                lytDetail.UpdateDomainTagPlaceholder(plc, ref curWs,false);
            }
            // A vertical placeholder is removed as a layout-height strip shifted left, and a blank
            // strip is inserted at the actual end column so the outer width stays the same until
            // EndCol is reduced.
            if (lytDetail.IsPlaceholderVertical(plc))
            {
                //the vertical placeholders have the same column
                Range rng = curWs.get_Range(ExtensionMethods.Chr(actCell.Column) + lytDetail.GetActualStartRow(), ExtensionMethods.Chr(actCell.Column) + lytDetail.GetActualEndRow());
                //if it is equal to the previous column to the table placeholder column then retain the values in its prev position
                if (ExtensionMethods.Chr(rng.Column) == ExtensionMethods.Chr(ExtensionMethods.Asc(lytDetail.TablePlaceholder.StartCol) - 1))
                {
                    // When the deleted column sits directly left of the table, its header cells
                    // from the layout's first row to two rows above the table start are copied one
                    // column left and cleared, so they survive the delete.
                    string from = ExtensionMethods.Chr(ExtensionMethods.Asc(lytDetail.TablePlaceholder.StartCol) - 1);
                    string to = ExtensionMethods.Chr(ExtensionMethods.Asc(from) - 1);
                    Range cutRng = curWs.get_Range(from + lytDetail.StartRow, from + (lytDetail.TablePlaceholder.StartRow - 2));
                    Range pasteRng = curWs.get_Range(to + lytDetail.StartRow, to + (lytDetail.TablePlaceholder.StartRow - 2));
                    cutRng.Copy(pasteRng);
                    cutRng.Clear();
                }
                rng.Delete(XlDeleteShiftDirection.xlShiftToLeft);
                Range rng_act = curWs.get_Range((lytDetail.GetActualEndCol()) + lytDetail.GetActualStartRow(), lytDetail.GetActualEndCol() + lytDetail.GetActualEndRow());
                rng_act.Insert(XlInsertShiftDirection.xlShiftToRight);
                lytDetail.EndCol = ExtensionMethods.Chr(ExtensionMethods.Asc(lytDetail.EndCol) - 1);
                GetLayoutDetailsFromLayoutCordinates(ref curWs, ref lytDetail, true);
            }
            else if (lytDetail.IsPlaceholderHorizontal(plc) || lytDetail.IsPlaceholderGlobal(plc))
            {
                // Horizontal and global placeholders each occupy one sheet row, which is removed
                // entirely.
                Range rng = curWs.get_Range(lytDetail.GetActualStartCol() + actCell.Row, lytDetail.GetActualEndCol() + actCell.Row).EntireRow;
                rng.Delete(XlDeleteShiftDirection.xlShiftUp);
                lytDetail.EndRow = lytDetail.EndRow - 1;
                GetLayoutDetailsFromLayoutCordinates(ref curWs, ref lytDetail, true);
            }
            else
                return "Invalid region in the layout to delete placeholder";
            return "Placeholder deleted successfully";
        }
        //Overloaded function same as above but calling through tasks pane
        public void DeletePlaceholderFromLayout(ref Worksheet curWs, ref LayoutDetails lytDet, ref Placeholder plc)
        {

            // Removes a given placeholder without validation or tag updates and then re-reads the
            // layout. Placeholders that are neither horizontal nor vertical only trigger the
            // re-read.
            LayoutEditorBL eBl = new LayoutEditorBL();
            if (lytDet.IsPlaceholderHorizontal(plc))
            {
                curWs.get_Range(plc.StartCol + plc.StartRow,Type.Missing).EntireRow.Delete(XlDeleteShiftDirection.xlShiftUp);
            }
            else if (lytDet.IsPlaceholderVertical(plc))
            {
                // This case is the column directly left of the table start. The header area is
                // deleted in two parts around the table-head row, and the remaining header block
                // is then cut and pasted one column left.
                if ((ExtensionMethods.Asc(plc.StartCol)+1) == ExtensionMethods.Asc(lytDet.TablePlaceholder.StartCol))//2nd vertical
                {
                    //delete everything above in the tab-hdr and 1st vertical
                    curWs.get_Range(plc.StartCol + lytDet.GetActualStartRow(), plc.StartCol + (lytDet.StartRow - 1)).Delete(XlDeleteShiftDirection.xlShiftToLeft);
                    //delete placeholder on the left of th table-head
                    curWs.get_Range(plc.StartCol + (plc.StartRow -1) , plc.StartCol + lytDet.GetActualEndRow()).Delete(XlDeleteShiftDirection.xlShiftToLeft);
                    //move data
                    //Move the data out before deleting the column
                    Range cutRng = curWs.get_Range(plc.StartCol + lytDet.StartRow, lytDet.GetActualEndCol() + (lytDet.TablePlaceholder.StartRow - 2)).Cut() as Range;
                    // The paste target is one column left of the cut range and has the same
                    // height, so the header block ends up one column to the left.
                    Range pasteRng = curWs.get_Range(ExtensionMethods.Chr(ExtensionMethods.Asc(plc.StartCol)-1) + lytDet.StartRow, ExtensionMethods.Chr(ExtensionMethods.Asc(lytDet.GetActualEndCol()) - 1) + (lytDet.TablePlaceholder.StartRow - 2));
                    curWs.Paste(pasteRng, false);

                }
                else//a pseudo vertical or a separate vertical
                {
                    //delete the placeholder on the left of the table-head
                    curWs.get_Range(plc.StartCol + lytDet.GetActualStartRow(), plc.EndCol + lytDet.GetActualEndRow()).Delete(XlDeleteShiftDirection.xlShiftToLeft);
                    
                    
                }
            }
            // The re-read picks up coordinates that moved after the deletes.
            eBl.GetLayoutDetailsFromLayoutCordinates(ref curWs,ref lytDet, true);
        }
        #endregion

        #region "Layout Cordinates from the chart"
        /// <summary>
        /// Finds every layout on the sheet from its corner tags and fills in each layout's details,
        /// including placeholders only when asked. A hidden sheet yields an empty list.
        /// </summary>
        public List<LayoutDetails> GetLayoutDetailsFromSheet(string sheetName, bool getPlaceholders)
        {
            Worksheet curWs = CommonData._WORKBOOK.Sheets[sheetName] as Worksheet;
            List<LayoutDetails> lytList = SearchSheet(ref curWs);
            for (int i = 0; i < lytList.Count; i++)
            {
                LayoutDetails tmpLyt = lytList[i];
                GetLayoutDetailsFromLayoutCordinates(ref curWs, ref tmpLyt, getPlaceholders);
            }
            return lytList;
        }
        /// <summary>
        /// Rebuilds layout bounds from corner tags. Each start-corner tag gives a start column and
        /// row, the nearest end tag on the same row gives the end column, and the nearest end tag
        /// in that end column gives the end row.
        /// </summary>
        private List<LayoutDetails> SearchSheet(ref Worksheet currWs)
        {
            //first check if the given selection area has any layouts            
            // "#LAYOUTS" it also contains the tag #LAYOUTSCSR# and #LAYOUTSCER# as substring separate it out
            List<LayoutDetails> dummyLayouts = new List<LayoutDetails>();
            // Hidden sheets are skipped, so they always report no layouts.
            if (currWs.Visible == XlSheetVisibility.xlSheetVisible)
            {
                List<string> txt = FindItemsOnSheet("#LAYOUTSCSR#", ref currWs);
                foreach (string s in txt)//contains startCol + startRow
                {
                    string[] sArray = s.Split(':');
                    LayoutDetails dummyLayout = new LayoutDetails();
                    dummyLayout.StartCol = sArray[0];
                    dummyLayout.StartRow = int.Parse(sArray[1]);
                    dummyLayouts.Add(dummyLayout);
                }
                txt = FindItemsOnSheet("#LAYOUTECSR#", ref currWs);
                //ok now time to find coordinates
                for (int i = 0; i < dummyLayouts.Count; i++)
                {
                    // Each start tag is matched with the end-column tags on the same row. At least
                    // one match is expected, since layouts[0] is read next.
                    List<string> layouts = txt.FindAll(delegate(string p)
                    {
                        return int.Parse(p.Split(':')[1]) == dummyLayouts[i].StartRow;
                    });

                    int nxtStartCol = ExtensionMethods.Asc(dummyLayouts[i].StartCol);
                    int endCoord = ExtensionMethods.Asc(layouts[0].Split(':')[0]);
                    // The loop keeps the closest tag right of the start column. Example: start
                    // column 3 with candidates 2, 10, 6 gives 2, replaced by 10 because 2 is left
                    // of the start, then by 6 because 3 < 6 < 10.
                    for (int j = 1; j < layouts.Count; j++)
                    {
                        int tmp = ExtensionMethods.Asc(layouts[j].Split(':')[0]);
                        if (endCoord < nxtStartCol)
                        {
                            endCoord = tmp;
                            continue;
                        }
                        if (nxtStartCol < tmp && tmp < endCoord)
                        {
                            endCoord = tmp;
                            continue;
                        }
                    }
                    dummyLayouts[i].EndCol = ExtensionMethods.Chr(endCoord);
                }

                txt = FindItemsOnSheet("#LAYOUTECER#", ref currWs);
                for (int i = 0; i < dummyLayouts.Count; i++)
                {
                    List<string> layouts = txt.FindAll(delegate(string p)
                    {
                        return p.Split(':')[0] == dummyLayouts[i].EndCol;
                    });

                    // Rows are treated the same way: the end-row tag in the layout's end column
                    // that is closest below the start row is kept.
                    int ps = dummyLayouts[i].StartRow;
                    int cs = int.Parse(layouts[0].Split(':')[1]);
                    for (int j = 1; j < layouts.Count; j++)
                    {
                        int tmp = int.Parse(layouts[j].Split(':')[1]);
                        if (cs < ps)
                        {
                            cs = tmp;
                            continue;
                        }
                        if (ps < tmp && tmp < cs)
                        {
                            cs = tmp;
                            continue;
                        }
                    }
                    dummyLayouts[i].EndRow = cs;
                }
            }
            //come one row and col inside the coordinates
            for (int i = 0; i < dummyLayouts.Count; i++)
            {
                // The tags sit one cell outside the layout, so every edge moves one cell inward.
                dummyLayouts[i].StartRow = dummyLayouts[i].StartRow + 1;
                dummyLayouts[i].EndRow = dummyLayouts[i].EndRow - 1;
                dummyLayouts[i].StartCol = ExtensionMethods.Chr(ExtensionMethods.Asc(dummyLayouts[i].StartCol) +1);
                dummyLayouts[i].EndCol =ExtensionMethods.Chr(ExtensionMethods.Asc(dummyLayouts[i].EndCol) - 1);
            }
            return dummyLayouts;
        }

        #endregion

        /// <summary>
        /// Returns the cell of every exact, case-sensitive whole-cell value match on the sheet, as
        /// "column:row" strings in column-by-column search order.
        /// </summary>
        public List<string> FindItemsOnSheet(string item, ref Worksheet currWs)
        {
            List<String> txtList = new List<string>();

            currWs.Select(Type.Missing);
            // The search starts after A1, so a match in A1 itself is found last when the search
            // wraps around.
            Range findRange = currWs.Cells.Find(item, currWs.Cells[1, 1], XlFindLookIn.xlValues,
                    XlLookAt.xlWhole, XlSearchOrder.xlByColumns, XlSearchDirection.xlNext, true,
                   Type.Missing, Type.Missing);
            if (findRange != null)
            {
                String firstAddress = findRange.get_Address(true, true, XlReferenceStyle.xlA1, Type.Missing, Type.Missing);
                txtList.Add(ExtensionMethods.Chr(findRange.Column) + ":" + findRange.Row);//dont use addres outstide the loop
                findRange = currWs.Cells.FindNext(findRange);
                String address = findRange.get_Address(true, true, XlReferenceStyle.xlA1, Type.Missing, Type.Missing);
                // FindNext wraps back to the first match, so the loop stops when the address
                // repeats. Addresses are compared as strings because the COM range objects are
                // distinct wrappers.
                while (!address.Equals(firstAddress))//dont use reference as one of them is Interop
                {
                    txtList.Add(ExtensionMethods.Chr(findRange.Column) + ":" + findRange.Row);
                    findRange = currWs.Cells.FindNext(findRange);
                    address = findRange.get_Address(true, true, XlReferenceStyle.xlA1, Type.Missing, Type.Missing);
                }
            }
            return txtList;
        }

        #region "Get Layout for cell"

        /// <summary>
        /// Blanks the layout's area together with its surrounding outline. Contents, borders, fill
        /// and font colour are reset to plain black on white. It always returns true.
        /// </summary>
        public bool DeleteLayoutFromSheet(LayoutDetails lytDet, string sheetName)
        {
            //now once th linkage is removed from current layout , remove it from the sheet
            Worksheet curWs = CommonData._WORKBOOK.Sheets[sheetName] as Worksheet;

            // The area starts four rows above and three columns left of the layout, and ends one
            // row below and one column right.
            int stRow = lytDet.StartRow - 4;//the theme name and linkage boxes are written 3 rows above
            int endRow = lytDet.EndRow + 1;
            string stCol =ExtensionMethods.Chr(ExtensionMethods.Asc(lytDet.StartCol) - 3);
            string endCol = ExtensionMethods.Chr(ExtensionMethods.Asc(lytDet.EndCol) + 1);

            Range rng = curWs.get_Range(stCol + stRow, endCol + endRow);
            rng.Clear();//grid or cell names cleared
            rng.Borders.LineStyle = XlLineStyle.xlLineStyleNone;//the layout borders should be removed
            rng.Interior.ColorIndex = ExcelColor2003.White;//The layout colors should be removed
            rng.Font.Color = System.Drawing.ColorTranslator.ToOle(Color.FromArgb(0,0,0));//The font color set to its original
            return true;
        }

        /// <summary>
        /// Reads a layout's stored information and, when asked, rebuilds its table bounds and
        /// placeholder list from the tag cells in its reference column and reference row. The
        /// Placeholders list is always replaced, so a read without placeholders leaves it empty.
        /// </summary>
        public void GetLayoutDetailsFromLayoutCordinates(ref Worksheet currWs, ref LayoutDetails tmpLyt, bool getPlaceholders)
        {
            // 'call other functions or read the coordinates
            tmpLyt.ReadLayoutInformation(ref currWs);
            tmpLyt.Placeholders = new List<Placeholder>();
            if (getPlaceholders)
            {
                
                string rCol = tmpLyt.GetReferenceCol();// 'call function whether reference col or row left top
                int rRow = tmpLyt.GetReferenceRow();// 'converts to A1, B2 format itself based on version
                Range rng = currWs.get_Range(rCol + tmpLyt.StartRow, rCol + tmpLyt.EndRow);
                Range rng2 = currWs.get_Range(tmpLyt.StartCol + rRow, tmpLyt.EndCol + rRow);

                //convert to arrays for faster access
                Array rng2Arr = CommonData.ReadAllValues(rng2);
                // Both arrays are indexed from 1 in each dimension here. The reference row is read
                // as a single row and the reference column as a single column.
                Array rngArr = CommonData.ReadAllValues(rng);
                //ok now get the placeholders following the code below
                        
                bool needToLog = true;//now get the coordinates for hdr and stub placeholder
                bool needToLog2 = true;
                //horizontal hdr record

                for (int counter = 1; counter <= rng2Arr.Length; counter++)
                {
                    object val = rng2Arr.GetValue(1, counter);
                    // The first empty cell in the reference row sets the table start column one
                    // past that cell.
                    if (val == null && needToLog2)
                    {
                        needToLog2 = false;
                        tmpLyt.TablePlaceholder.StartCol = ExtensionMethods.Chr(ExtensionMethods.Asc(tmpLyt.StartCol) + counter);
                    }
                    if (val != null)
                    {
                        // The #TABLE# tag in the reference row marks one column past the table's
                        // last column, so the end column is the one before the tag.
                        if (val.ToString() == "#TABLE#")
                        {
                            tmpLyt.TablePlaceholder.EndCol = ExtensionMethods.Chr(ExtensionMethods.Asc(tmpLyt.StartCol) + counter - 2);
                            break; //as this will be last placeholder
                        }
                    }
                }

                needToLog = true;//now get the coordinates for hdr and stub placeholder
                //vertical hdr record
                for (int counter = 1; counter <= rngArr.Length; counter++)
                {
                    // In the reference column, the first #TABLE# sits one row above the table and
                    // the second one row below it. If no second tag is found, EndRow keeps its
                    // previous value.
                    object val = rngArr.GetValue(counter, 1);
                    if ( val!= null)
                    {
                        if (val.ToString() == "#TABLE#")
                        {
                            if (needToLog)
                            {
                                tmpLyt.TablePlaceholder.StartRow = tmpLyt.StartRow + counter;
                                needToLog = false;

                            }
                            else
                            {
                                tmpLyt.TablePlaceholder.EndRow = tmpLyt.StartRow + counter - 2;
                                //as this is last place holder 
                                break;
                            }
                        }
                    }
                }

                //record vertical placeholders
                for (int counter = 1; counter <= rng2Arr.Length; counter++)
                {
                    // Every other non-empty id in the reference row becomes a vertical placeholder
                    // in its own column, spanning the table rows and marked with precedence.
                    object tmpAr = rng2Arr.GetValue(1, counter);
                    if (tmpAr != null)
                    {
                        if (tmpAr.ToString() == "#TABLE#")
                            continue;

                        Placeholder plc = new Placeholder();
                        plc.PlaceholderId = tmpAr.ToString();
                        plc.StartCol = ExtensionMethods.Chr(ExtensionMethods.Asc(tmpLyt.StartCol) + counter - 1);
                        plc.EndCol = plc.StartCol;
                        plc.StartRow = tmpLyt.TablePlaceholder.StartRow;
                        plc.EndRow = tmpLyt.TablePlaceholder.EndRow;
                        plc.Precedence = true;
                        tmpLyt.Placeholders.Add(plc);
                    }

                }
                //record horizontal and global placeholders
                for (int counter = 1; counter <= rngArr.Length; counter++)
                {
                    object tmpAr = rngArr.GetValue(counter, 1);
                    if (tmpAr != null)
                    {
                        if (tmpAr.ToString() == "#TABLE#")
                            continue;

                        Placeholder plc = new Placeholder();
                        plc.PlaceholderId = tmpAr.ToString();
                        // In the reference column, global ids become a single cell in the table's
                        // last column, while other ids span all table columns and are marked with
                        // precedence.
                        if (tmpLyt.IsPlaceholderGlobal(plc))
                        {
                            plc.StartRow = tmpLyt.StartRow + counter - 1;
                            plc.EndRow = plc.StartRow;
                            plc.StartCol = tmpLyt.TablePlaceholder.EndCol;
                            plc.EndCol = tmpLyt.TablePlaceholder.EndCol;
                        }
                        else
                        {
                            plc.StartRow = tmpLyt.StartRow + counter - 1;
                            plc.EndRow = plc.StartRow;
                            plc.StartCol = tmpLyt.TablePlaceholder.StartCol;
                            plc.EndCol = tmpLyt.TablePlaceholder.EndCol;
                            plc.Precedence = true;
                        }
                        tmpLyt.Placeholders.Add(plc);
                    }
                    
                }
                
            }                      
        }

        /// <summary>
        /// Returns the first layout whose actual bounds contain the cell, with edges included, or
        /// null when none does.
        /// </summary>
        public LayoutDetails GetLayoutForCell(string column, int row, ref List<LayoutDetails> layouts)
        {
            foreach (LayoutDetails lyt in layouts)
            {
                if (lyt.GetActualStartRow() <= row && lyt.GetActualEndRow() >= row)
                {
                    if (ExtensionMethods.Asc(lyt.GetActualStartCol()) <= ExtensionMethods.Asc(column) && ExtensionMethods.Asc(lyt.GetActualEndCol()) >= ExtensionMethods.Asc(column))
                    {
                        return lyt;
                    }
                }
            }
            return null;
        }
        #endregion

        #region "Splitted from Reverse_Engineering No 4 functions"

        /// <summary>
        /// Looks in the table placeholder first, then in the placeholders in list order. It returns
        /// the first one containing the cell, or null.
        /// </summary>
        public Placeholder GetPlaceholderForCell(string column, int row, ref LayoutDetails lytDetail)
        {
            //return placeHolder id if present or nothing
            if (lytDetail.TablePlaceholder.StartRow <= row && lytDetail.TablePlaceholder.EndRow>= row)
            {
                if (ExtensionMethods.Asc(lytDetail.TablePlaceholder.StartCol) <= ExtensionMethods.Asc(column) && ExtensionMethods.Asc(lytDetail.TablePlaceholder.EndCol) >= ExtensionMethods.Asc(column))
                {
                    return lytDetail.TablePlaceholder;
                } 
            }
            foreach (Placeholder plc in lytDetail.Placeholders)
            {
                if (plc.StartRow <= row && plc.EndRow >= row)
                {
                    if (ExtensionMethods.Asc(plc.StartCol) <= ExtensionMethods.Asc(column) && ExtensionMethods.Asc(plc.EndCol) >= ExtensionMethods.Asc(column))
                    {
                        return plc;
                    }
                }
                 
            }
            
            return null;
            
        }
        /// <summary>
        /// Sets or clears the priority mark on the first cell of the placeholder under the active
        /// cell. It returns a status message, which also covers the cases where the cell is outside
        /// any layout or placeholder.
        /// </summary>
        public string SetPrecedenceForPlaceholder(bool high)
        {
            Range actCell =CommonData._WORKBOOK.Application.ActiveCell;
            Worksheet curWs = actCell.Worksheet;
            
            List<LayoutDetails> lytDetails = GetLayoutDetailsFromSheet(curWs.Name,true);
            LayoutDetails lytDetail = GetLayoutForCell(ExtensionMethods.Chr(actCell.Column), actCell.Row, ref lytDetails);
            if (lytDetail == null)
                return "The active cell is not in a layout";
            Placeholder plc = GetPlaceholderForCell(ExtensionMethods.Chr(actCell.Column), actCell.Row, ref lytDetail);
            if (plc == null)
                return "The active cell is not in a placeholder";
            // The flag is set on the freshly read placeholder before the global check, and only
            // the comment written below stays on the sheet.
            plc.Precedence = high;
            if (lytDetail.IsPlaceholderGlobal(plc))
                return "The precedence of global-placeholder is lowest and cannot be set";
            Range rng = curWs.get_Range(plc.StartCol + plc.StartRow, Type.Missing);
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
        #endregion

        #region "For Overlap Check"
        /// <summary>
        /// Reports the first layout whose actual bounds, widened by one cell on every side, contain
        /// the given cell, as its name followed by start and end cells. It returns an empty string
        /// when there is none.
        /// </summary>
        public string GetOverlappingLayout(string sheetName, int stRow, string stCol)
        {
            string overlapLyt = "";
            List<LayoutDetails> lytList = GetLayoutDetailsFromSheet(sheetName, false);
            foreach (LayoutDetails lyt in lytList)
            {
                // The one-cell margin also catches a start cell that lands on another layout's
                // outline, where its tags are stored.
                if (lyt.GetActualStartRow() - 1 <= stRow && lyt.GetActualEndRow() + 1 >= stRow)
                {
                    if (ExtensionMethods.Asc(lyt.GetActualStartCol()) - 1 <= ExtensionMethods.Asc(stCol) && ExtensionMethods.Asc(lyt.GetActualEndCol()) + 1 >= ExtensionMethods.Asc(stCol))
                    {
                        overlapLyt = lyt.LayoutName + " " + lyt.GetActualStartCol() + lyt.GetActualStartRow() + ":" + lyt.GetActualEndCol() + lyt.GetActualEndRow();
                        return overlapLyt;
                    }
                }
            }
            return overlapLyt;
        }
        #endregion

        /// <summary>
        /// Returns a comma-separated list of column letters for the given tag. "Date" gives the
        /// consolidated column or the layout end column. "Dimension" gives table columns where a
        /// new pair of values starts in the #STDT# row and the row below it. Any other tag gives an
        /// empty string.
        /// </summary>
        public string GetLayoutPartialColumns(ref Worksheet currWs, ref LayoutDetails lyt, string strTag)
        {
            string partialCols = "";
            if (strTag == "Date")
            {
                GenerateTemplate.IsConsolidatedPlaceholderPresent(lyt, ref currWs, ref partialCols);
                if (partialCols == "") partialCols = lyt.EndCol;
            }
            else if (strTag == "Dimension")
            {
                int stdtRow = 0;
                string consolCol = "";
                string visited = "";
                GenerateTemplate.IsConsolidatedPlaceholderPresent(lyt, ref currWs, ref consolCol);
                // If several #STDT# top placeholders exist, the last one in list order sets the
                // row.
                foreach (Placeholder plc in lyt.TopPlaceholders())
                {
                    if (plc.PlaceholderId == "#STDT#")
                    {
                        stdtRow = plc.StartRow;
                    }
                }
                if (stdtRow != 0)
                {
                    for (int col = ExtensionMethods.Asc(lyt.TablePlaceholder.StartCol); col <= ExtensionMethods.Asc(lyt.TablePlaceholder.EndCol); col++)
                    {
                        string firstVal = ExtensionMethods.ToNullString(currWs.get_Range(ExtensionMethods.Chr(col) + stdtRow, Type.Missing).Value2);
                        string secondVal = ExtensionMethods.ToNullString(currWs.get_Range(ExtensionMethods.Chr(col) + (stdtRow + 1), Type.Missing).Value2);
                        if (firstVal != null && secondVal != null)
                        {
                            // A column is added only when its two-row value pair has not been seen
                            // yet, so each run of equal pairs contributes its first column.
                            if (!visited.Contains(firstVal + secondVal))
                            {
                                partialCols = partialCols + "," + ExtensionMethods.Chr(col);
                                visited = visited + "," + firstVal + secondVal;
                            }
                        }
                        // Reaching the consolidated column clears the seen list and always adds
                        // that column, so pairs before and after it are handled separately.
                        if (consolCol != "" && consolCol != lyt.TablePlaceholder.StartCol)
                        {
                            if (ExtensionMethods.Chr(col) == consolCol)
                            {
                                visited = "";
                                partialCols = partialCols + "," + ExtensionMethods.Chr(col);
                                visited = visited + "," + firstVal + secondVal;
                            }
                        }
                    }
                    partialCols = partialCols.TrimStart(',');
                }
                // With nothing found, the table start column is used, followed by the consolidated
                // column when there is one.
                if (partialCols == "")
                {
                    if (consolCol != "")
                    {
                        partialCols = lyt.TablePlaceholder.StartCol + "," + consolCol;
                    }
                    else partialCols = lyt.TablePlaceholder.StartCol;
                }
            }
            return partialCols;
        }

        /// <summary>
        /// Reads the domain combination stored in the top domain row at colName and passes it to
        /// AddDimDom for removal from the sheet.
        /// </summary>
        public void DeleteHorizontalDomComb(ref Worksheet ws, ref LayoutDetails lyt, ref Placeholder domPlc, string colName)
        {
            AddDimDom addDimDom = new AddDimDom(ref ws, ref lyt, ref domPlc);
            string domComb = ExtensionMethods.ToNullString(ws.get_Range(colName + lyt.GetTopDomainRow(), Type.Missing).Value2);
            addDimDom.RemoveDomTagCombFrmSht(domComb);
        }

        /// <summary>
        /// Removes a table row's domain combination. With more than one table row the whole sheet
        /// row is deleted. With a single row, editable and left-side cells are blanked and the left
        /// domain cell is reset to zeros. Sheets are unlocked for the edit and relocked afterwards.
        /// </summary>
        public void DeleteVerticalDomComb(ref Worksheet ws, ref LayoutDetails lyt, ref Placeholder domPlc, int rowNo)
        {
            Startup startup = new Startup();
            startup.UnlockAllSheets(ws.Name);
            if (lyt.TablePlaceholder.StartRow != lyt.TablePlaceholder.EndRow)
            {
                ws.get_Range(domPlc.StartCol + rowNo, Type.Missing).EntireRow.Delete(XlDeleteShiftDirection.xlShiftUp);
            }
            else
            {
                //only one row left in the table, so clear it instead of deleting it
                int stCol = ExtensionMethods.Asc(lyt.StartCol);
                // The loop runs from the layout start column to the table end column. Cells left
                // of the table are always blanked, and table cells only when they are unlocked.
                int endCol = ExtensionMethods.Asc(lyt.TablePlaceholder.EndCol);
                for (int col = stCol; col <= endCol; col++)
                {
                    Range cell = ws.get_Range(ExtensionMethods.Chr(col) + rowNo, Type.Missing);
                    if (!(bool)cell.Locked || col < ExtensionMethods.Asc(lyt.TablePlaceholder.StartCol))
                    {
                        cell.Value2 = "";
                    }
                }
                // One zero per left Dom placeholder, joined by DomainElement.S_DimCom. For
                // example, a count of 2 gives "0" + S_DimCom + "0" after the trailing separator is
                // trimmed, and a count of 0 gives an empty string.
                int domCount = lyt.LeftPlaceholders().Count(p => p.PlaceholderId == PlaceholderType.Dom);
                string domAdd = "";
                for (int i = 0; i < domCount; i++)
                {
                    domAdd = domAdd + "0" + DomainElement.S_DimCom;
                }
                // TrimEnd removes any trailing characters found in the separator, which strips the
                // separator left after the last zero.
                domAdd = domAdd.TrimEnd(DomainElement.S_DimCom.ToCharArray());
                ws.get_Range(lyt.GetLeftDomainCol() + rowNo, Type.Missing).Value2 = domAdd;
            }
            startup.LockAllSheets(ws.Name);
        }

    }
}
