/*
 * Keeps the user label texts and serial tags typed into a layout sheet's placeholder cells as
 * marker-delimited blocks on the MAINSHEET worksheet, so they can be written back later. Saving
 * deletes any earlier block for the layout ID and writes a new one where the terminator marker
 * stood. Label pairs go in columns D:E and serial pairs in F:G, and the terminator is moved below
 * the new block. Restoring reads the block into memory, deletes it and writes each value into the
 * placeholder cell whose header key matches. Pruning deletes label pairs whose key no longer
 * appears in the layout headers.
 */
using Microsoft.Office.Interop.Excel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// Holds no state: each method takes the layout sheet and its LayoutDetails and reaches
    /// MAINSHEET through CommonData._WORKBOOK. Restore and prune find nothing for a layout until a
    /// block with its layout ID exists on MAINSHEET, which the save method writes.
    /// </summary>
    class SavePlcInfoBL
    {
        /// <summary>
        /// For either label id, saves the #PRMUSRLBL# and #DIMUSRLBL# placeholders together into
        /// one D:E block. For #SERIAL# it saves an F:G block, and for any other id it only unlocks
        /// and relocks MAINSHEET. Each pair holds the header key of a table row or column and the
        /// text typed in the placeholder cell.
        /// </summary>
        public void SaveLayoutPlcInfo(ref Worksheet ws, ref LayoutDetails lytDet, string plcId)
        {
            Startup.UnlockAllSheets("MAINSHEET");
            Worksheet tws = CommonData._WORKBOOK.Sheets["MAINSHEET"] as Worksheet;

            if (plcId == "#DIMUSRLBL#" || plcId == "#PRMUSRLBL#")
            {
                Placeholder pl;
                Placeholder pl1;
                // Both label placeholders are looked up whichever label id was passed, so saving
                // either one rewrites the combined block. A placeholder the layout lacks stays
                // null, and its cells are then skipped.
                pl = lytDet.LeftPlaceholders().Find(p => p.PlaceholderId == "#PRMUSRLBL#");
                pl1 = lytDet.LeftPlaceholders().Find(p => p.PlaceholderId == "#DIMUSRLBL#");

                int row;
                Range rng;
                string usrTag;
                string value;
                int firstRow;

                row = 1;
                // Find starts after D1, so D1 is checked last. It uses whole-cell, case-sensitive
                // matching on formulas to locate the layout ID row of an earlier block.
                rng = ((Range)tws.Columns[4]).Find(lytDet.LayoutID, tws.Cells[1, 4],
                    XlFindLookIn.xlFormulas, XlLookAt.xlWhole,
                    XlSearchOrder.xlByRows, XlSearchDirection.xlNext, true);
                // When an earlier block exists, the D:E cells from its layout ID row down to its
                // #LBLEND# row are deleted and the cells below shift up. This keeps the layout
                // from being listed twice.
                if (rng != null && rng.Column == 4)
                {
                    firstRow = rng.Row;
                    row = firstRow;
                    // Finding #LBLEND# in column D is the only exit, so an earlier block without
                    // that marker keeps this loop running.
                    while (true)
                    {
                        if (ExtensionMethods.ToNullString(tws.get_Range("D" + row).Value2) == "#LBLEND#")
                        {
                            tws.get_Range("D" + firstRow, "E" + row).Delete(
                                XlDeleteShiftDirection.xlShiftUp);
                            break;
                        }
                        row++;
                    }
                }

                // The new block starts on the row holding #LEND#, and Cells.Find searches the
                // whole sheet for it. rng is used without a null check, so MAINSHEET must already
                // contain that marker.
                rng = tws.Cells.Find("#LEND#", tws.Cells[1, 4],
                    XlFindLookIn.xlFormulas, XlLookAt.xlWhole,
                    XlSearchOrder.xlByRows, XlSearchDirection.xlNext, true);
                row = rng.Row;
                tws.get_Range("D" + row).Value2 = "#LBLSTART#";
                row++;
                tws.get_Range("D" + row).Value2 = lytDet.LayoutID;
                row++;
                // Example: a table row whose #PRMUSRLBL# cell holds "Qty" and whose #DIMUSRLBL#
                // cell holds "Size" yields two lines, the primary key with "Qty" and then the
                // domain key with "Size". A row with one filled cell yields one line, and a row
                // with neither yields none.
                for (int r = lytDet.TablePlaceholder.StartRow;
                    r <= lytDet.TablePlaceholder.EndRow; r++)
                {
                    usrTag = null;
                    value = null;

                    if (pl != null)
                    {
                        usrTag = ExtensionMethods.ToNullString(ws.get_Range(pl.StartCol + r).Value2);
                    }
                    if (pl1 != null)
                    {
                        value = ExtensionMethods.ToNullString(ws.get_Range(pl1.StartCol + r).Value2);
                    }

                    if (!(String.IsNullOrEmpty(usrTag) && String.IsNullOrEmpty(value)))
                    {
                        if (!String.IsNullOrEmpty(usrTag))
                        {
                            tws.get_Range("D" + row).Value2 =
                                ws.get_Range(lytDet.GetLeftPrimaryCol() +
                                r).Value2;
                            tws.get_Range("E" + row).Value2 = usrTag;
                            // The extra increment, taken only when both texts exist, stops the
                            // domain pair from overwriting the primary pair. The shared increment
                            // below then finishes either case.
                            if (!String.IsNullOrEmpty(value))
                            {
                                row++;
                            }
                        }
                        if (!String.IsNullOrEmpty(value))
                        {
                            tws.get_Range("D" + row).Value2 =
                                ws.get_Range(lytDet.GetLeftDomainCol() +
                                r).Value2;
                            tws.get_Range("E" + row).Value2 = value;
                        }
                        row++;
                    }
                }

                pl = lytDet.TopPlaceholders().Find(p => p.PlaceholderId == "#PRMUSRLBL#");
                pl1 = lytDet.TopPlaceholders().Find(p => p.PlaceholderId == "#DIMUSRLBL#");

                // Applies the same pairing to the top header, walking the table's columns from
                // StartCol to EndCol through Asc and Chr. Keys come from the top primary and
                // domain rows, and the tests here are against null rather than empty.
                for (int c = ExtensionMethods.Asc(lytDet.TablePlaceholder.StartCol);
                    c <= ExtensionMethods.Asc(lytDet.TablePlaceholder.EndCol);
                    c++)
                {
                    usrTag = null;
                    value = null;

                    if (pl != null)
                    {
                        usrTag = ExtensionMethods.ToNullString(ws.get_Range(ExtensionMethods.Chr(c) +
                            pl.StartRow).Value2);
                    }
                    if (pl1 != null)
                    {
                        value = ExtensionMethods.ToNullString(ws.get_Range(ExtensionMethods.Chr(c) +
                            pl1.StartRow).Value2);
                    }

                    if (!(usrTag == null && value == null))
                    {
                        if (usrTag != null)
                        {
                            tws.get_Range("D" + row).Value2 =
                                ws.get_Range(ExtensionMethods.Chr(c) +
                                lytDet.GetTopPrimaryRow()).Value2;
                            tws.get_Range("E" + row).Value2 = usrTag;
                            if (value != null)
                            {
                                row++;
                            }
                        }
                        if (value != null)
                        {
                            tws.get_Range("D" + row).Value2 =
                                ws.get_Range(ExtensionMethods.Chr(c) +
                                lytDet.GetTopDomainRow()).Value2;
                            tws.get_Range("E" + row).Value2 = value;
                        }
                        row++;
                    }
                }
                // Closing the block and writing #LEND# on the next row puts back the terminator
                // that the next save searches for.
                tws.get_Range("D" + row).Value2 = "#LBLEND#";
                row++;
                tws.get_Range("D" + row).Value2 = "#LEND#";
            }
            else if (plcId == "#SERIAL#")
            {
                int row;
                Range rng;
                string tag;

                row = 1;
                // Follows the same delete-then-rewrite scheme as the label branch, but in columns
                // F:G with the #SERSTART#, #SEREND# and #SEND# markers. It writes at most one pair
                // per row or column, because only the #SERIAL# placeholder is read.
                rng = ((Range)tws.Columns[6]).Find(lytDet.LayoutID, tws.Cells[1, 6],
                    XlFindLookIn.xlFormulas, XlLookAt.xlWhole,
                    XlSearchOrder.xlByRows, XlSearchDirection.xlNext, true);
                if (rng != null && rng.Column == 6)
                {
                    int firstRow;
                    firstRow = rng.Row;
                    row = firstRow;
                    // Finding #SEREND# in column F is the only exit from this scan.
                    while (true)
                    {
                        if (ExtensionMethods.ToNullString(tws.get_Range("F" + row).Value2) == "#SEREND#")
                        {
                            tws.get_Range("F" + firstRow, "G" + row).Delete(
                                XlDeleteShiftDirection.xlShiftUp);
                            break;
                        }
                        row++;
                    }
                }

                // #SEND# must exist somewhere on MAINSHEET, because rng is used without a null
                // check.
                rng = tws.Cells.Find("#SEND#", tws.Cells[1, 6],
                    XlFindLookIn.xlFormulas, XlLookAt.xlWhole,
                    XlSearchOrder.xlByRows, XlSearchDirection.xlNext, true);
                row = rng.Row;
                tws.get_Range("F" + row).Value2 = "#SERSTART#";
                row++;
                tws.get_Range("F" + row).Value2 = lytDet.LayoutID;
                row++;
                Placeholder pl;
                // Left serial pairs take their key from the left primary column of the same table
                // row.
                pl = lytDet.LeftPlaceholders().Find(p => p.PlaceholderId == "#SERIAL#");
                for (int r = lytDet.TablePlaceholder.StartRow;
                    r <= lytDet.TablePlaceholder.EndRow; r++)
                {
                    tag = null;
                    if (pl != null)
                    {
                        tag = ExtensionMethods.ToNullString(ws.get_Range(pl.StartCol + r).Value2);
                    }
                    if (!(tag == null))
                    {
                        if (pl != null)
                        {
                            tws.get_Range("F" + row).Value2 = ws.get_Range(lytDet.GetLeftPrimaryCol() +
                                r).Value2;
                            tws.get_Range("G" + row).Value2 = tag;
                        }
                        row++;
                    }
                }

                // Top serial pairs take their key from the top primary row of the same table
                // column.
                pl = lytDet.TopPlaceholders().Find(p => p.PlaceholderId == "#SERIAL#");

                for (int c = ExtensionMethods.Asc(lytDet.TablePlaceholder.StartCol);
                    c <= ExtensionMethods.Asc(lytDet.TablePlaceholder.EndCol);
                    c++)
                {
                    tag = null;

                    if (pl != null)
                    {
                        tag = ExtensionMethods.ToNullString(ws.get_Range(ExtensionMethods.Chr(c) +
                            pl.StartRow).Value2);
                    }

                    if (!(tag == null))
                    {
                        if (pl != null)
                        {
                            tws.get_Range("F" + row).Value2 =
                                ws.get_Range(ExtensionMethods.Chr(c) +
                                lytDet.GetTopPrimaryRow()).Value2;
                            tws.get_Range("G" + row).Value2 = tag;
                        }
                        row++;
                    }
                }
                tws.get_Range("F" + row).Value2 = "#SEREND#";
                // row is not advanced after #SEREND#, so #SEND# is written through row + 1
                // directly beneath it.
                tws.get_Range("F" + (row + 1)).Value2 = "#SEND#";
            }
            // Reached only on normal completion, so an exception thrown above leaves MAINSHEET
            // unlocked.
            Startup.LockAllSheets("MAINSHEET");
        }

        /// <summary>
        /// Collects every non-empty key in the layout's top primary and domain rows and its left
        /// primary and domain columns. For #DIMUSRLBL# only, it then deletes each D:E pair in that
        /// layout's MAINSHEET block whose key is not among them. A null layout or an empty id does
        /// nothing, and other ids collect keys without touching the sheet.
        /// </summary>
        public void RemoveExtraPlcInfo(Worksheet ws, LayoutDetails lytDet, string plcId)
        {
            try
            {
                // Contains compares strings exactly and case-sensitively. A key listed twice does
                // no harm.
                List<string> allTags = new List<string>();

                if (lytDet != null && !String.IsNullOrEmpty(plcId))
                {
                    string tag;
                    string value;

                    for (int c = ExtensionMethods.Asc(lytDet.TablePlaceholder.StartCol);
                        c <= ExtensionMethods.Asc(lytDet.TablePlaceholder.EndCol);
                        c++)
                    {
                        tag = ExtensionMethods.ToNullString(ws.get_Range(ExtensionMethods.Chr(c) +
                            lytDet.GetTopPrimaryRow()).Value2);
                        if (!String.IsNullOrEmpty(tag))
                        {
                            allTags.Add(tag);
                        }

                        value = ExtensionMethods.ToNullString(ws.get_Range(ExtensionMethods.Chr(c) +
                            lytDet.GetTopDomainRow()).Value2);
                        if (!String.IsNullOrEmpty(value))
                        {
                            allTags.Add(value);
                        }
                    }
                    for (int r = lytDet.TablePlaceholder.StartRow;
                        r <= lytDet.TablePlaceholder.EndRow; r++)
                    {
                        tag = ExtensionMethods.ToNullString(ws.get_Range(lytDet.GetLeftPrimaryCol() +
                            r).Value2);
                        if (!String.IsNullOrEmpty(tag))
                        {
                            allTags.Add(tag);
                        }

                        value = ExtensionMethods.ToNullString(ws.get_Range(lytDet.GetLeftDomainCol() +
                            r).Value2);
                        if (!String.IsNullOrEmpty(value))
                        {
                            allTags.Add(value);
                        }
                    }

                    Worksheet tws = CommonData._WORKBOOK.Sheets["MAINSHEET"] as Worksheet;

                    // Unlocking happens only after the keys are collected, and only on the path
                    // that passes the null and empty checks above.
                    Startup.UnlockAllSheets(tws.Name);

                    if (plcId == "#DIMUSRLBL#")
                    {
                        Range rng;
                        int lastRow;
                        int row;

                        rng = ((Range)tws.Columns[4]).Find(lytDet.LayoutID, tws.Cells[1, 4],
                                XlFindLookIn.xlFormulas, XlLookAt.xlWhole,
                                XlSearchOrder.xlByRows, XlSearchDirection.xlNext, true);
                        if (rng != null && rng.Column == 4)
                        {
                            // Scanning starts one row below the layout ID, so the ID itself is
                            // never tested against the keys.
                            lastRow = rng.Row + 1;
                            row = lastRow;

                            while (true)
                            {
                                string a;

                                // Columns are addressed through Chr(4) and Chr(4 + 1) rather than
                                // letters, pairing the key cell with its value cell.
                                a = ExtensionMethods.ToNullString(tws.get_Range(ExtensionMethods.Chr(4) + row).Value2);
                                if (a == "#LBLEND#")
                                {
                                    break;
                                }

                                // Empty key cells are left in place, and only non-empty keys
                                // missing from the layout are removed.
                                if (!String.IsNullOrEmpty(a))
                                {
                                    // Example: column D holds ID, "A", "X", "B", #LBLEND# and the
                                    // keys are {A, B}. "X" is deleted and "B" shifts up into its
                                    // row. row-- and then row++ recheck that same row, so "B" is
                                    // not skipped.
                                    if (!allTags.Contains(a))
                                    {
                                        tws.get_Range(ExtensionMethods.Chr(4) + row,
                                            ExtensionMethods.Chr(4 + 1) + row).Delete(
                                            XlDeleteShiftDirection.xlShiftUp);
                                        row--;
                                    }
                                }
                                row++;
                            }
                        }
                    }
                    Startup.LockAllSheets(tws.Name);
                }
            }
            catch
            {
                // Any failure in the body is rethrown as a plain Exception with a fixed message
                // and no inner exception. The lock call above is then skipped.
                throw new Exception("Remove extra information of layout");
            }
        }

        /// <summary>
        /// Reads the layout's saved pairs from MAINSHEET into memory and deletes the whole block,
        /// including both markers. It then writes each saved value into the placeholder cell whose
        /// header key matches. Either label id restores both label placeholders from D:E, and every
        /// other id restores #SERIAL# from F:G. Because the block is deleted, a second restore
        /// without a new save finds nothing to apply.
        /// </summary>
        public void RestoreLayoutPlcInfo(ref Worksheet ws, ref LayoutDetails lytDet, string plcId)
        {
            Worksheet tws = CommonData._WORKBOOK.Sheets["MAINSHEET"] as Worksheet;

            Startup.UnlockAllSheets(tws.Name);

            if (plcId == "#PRMUSRLBL#" || plcId == "#DIMUSRLBL#")
            {
                Range rng;
                List<PlcData> data = new List<PlcData>();

                rng = ((Range)tws.Columns[4]).Find(lytDet.LayoutID, tws.Cells[1, 4],
                                XlFindLookIn.xlFormulas, XlLookAt.xlWhole,
                                XlSearchOrder.xlByRows, XlSearchDirection.xlNext, true);
                if (rng != null && rng.Column == 4)
                {
                    int lastRow;
                    int row;

                    // Reading starts one row below the layout ID row and stops only at #LBLEND#.
                    lastRow = rng.Row + 1;
                    row = lastRow;
                    int temp = row;
                    while (true)
                    {
                        // temp is set before the marker test, so it ends on the #LBLEND# row,
                        // which the delete below uses as its last row.
                        temp = row;
                        string a = ExtensionMethods.ToNullString(tws.get_Range(ExtensionMethods.Chr(4) + row).Value2);
                        if (a == "#LBLEND#")
                        {
                            break;
                        }
                        PlcData temp1;
                        // Empty key cells are stored too, with the null or empty tag that
                        // ToNullString returns.
                        temp1.tag = a;
                        temp1.value = ExtensionMethods.ToNullString(tws.get_Range(ExtensionMethods.Chr(4 + 1) + row).Value2);
                        data.Add(temp1);
                        row++;
                    }
                    // Deletes from the row above the layout ID, which holds #LBLSTART# from the
                    // save, through #LBLEND#. Example: a layout ID at row 11 and #LBLEND# at row
                    // 14 delete D10:E14.
                    tws.get_Range(ExtensionMethods.Chr(4) + (rng.Row - 1),
                        ExtensionMethods.Chr(4 + 1) + temp).Delete(
                        XlDeleteShiftDirection.xlShiftUp);

                    Placeholder pl;

                    pl = lytDet.LeftPlaceholders().Find(p => p.PlaceholderId == "#PRMUSRLBL#");
                    if (pl != null)
                    {
                        // Walks the placeholder's own row span rather than the table's and keys
                        // each row by the left primary column. A key with no saved pair leaves its
                        // cell unchanged.
                        for (int r = pl.StartRow;
                            r <= pl.EndRow; r++)
                        {
                            string key;

                            key = ExtensionMethods.ToNullString(ws.get_Range(lytDet.GetLeftPrimaryCol() +
                                r).Value2);

                            PlcData temp1;
                            // PlcData is a struct, so Find returns a default value with a null tag
                            // when nothing matches, and the test below skips it. With duplicate
                            // keys the first saved pair wins.
                            temp1 = data.Find(p => p.tag == key);
                            if (temp1.tag != null && temp1.value != null)
                            {
                                ws.get_Range(pl.StartCol + r).Value2 = temp1.value;
                            }
                        }
                    }

                    pl = lytDet.LeftPlaceholders().Find(p => p.PlaceholderId == "#DIMUSRLBL#");
                    if (pl != null)
                    {
                        for (int r = pl.StartRow;
                            r <= pl.EndRow; r++)
                        {
                            string key;

                            // Dimension labels are keyed by the left domain column, the same
                            // column the save used to pair them.
                            key = ExtensionMethods.ToNullString(ws.get_Range(lytDet.GetLeftDomainCol() +
                                r).Value2);

                            PlcData temp1;
                            temp1 = data.Find(p => p.tag == key);
                            if (temp1.tag != null && temp1.value != null)
                            {
                                ws.get_Range(pl.StartCol + r).Value2 = temp1.value;
                            }
                        }
                    }

                    pl = lytDet.TopPlaceholders().Find(p => p.PlaceholderId == "#PRMUSRLBL#");
                    if (pl != null)
                    {
                        // For top placeholders, the span runs over the placeholder's own columns,
                        // keys come from the top primary row, and values go into the placeholder's
                        // row.
                        for (int c = ExtensionMethods.Asc(pl.StartCol);
                            c <= ExtensionMethods.Asc(pl.EndCol);
                            c++)
                        {
                            string key;

                            key = ExtensionMethods.ToNullString(ws.get_Range(ExtensionMethods.Chr(c) + 
                                lytDet.GetTopPrimaryRow()).Value2);

                            PlcData temp1;
                            temp1 = data.Find(p => p.tag == key);
                            if (temp1.tag != null && temp1.value != null)
                            {
                                ws.get_Range(ExtensionMethods.Chr(c) +
                                    pl.StartRow).Value2 = temp1.value;
                            }
                        }
                    }

                    pl = lytDet.TopPlaceholders().Find(p => p.PlaceholderId == "#DIMUSRLBL#");
                    if (pl != null)
                    {
                        for (int c = ExtensionMethods.Asc(pl.StartCol);
                            c <= ExtensionMethods.Asc(pl.EndCol);
                            c++)
                        {
                            string key;

                            // Top dimension labels are keyed by the top domain row.
                            key = ExtensionMethods.ToNullString(ws.get_Range(ExtensionMethods.Chr(c) +
                                lytDet.GetTopDomainRow()).Value2);

                            PlcData temp1;
                            temp1 = data.Find(p => p.tag == key);
                            if (temp1.tag != null && temp1.value != null)
                            {
                                ws.get_Range(ExtensionMethods.Chr(c) +
                                    pl.StartRow).Value2 = temp1.value;
                            }
                        }
                    }
                }
            }
            else
            {
                // This branch runs for every id other than the two label ids, not only for
                // #SERIAL#.
                Range rng;
                List<PlcData> data = new List<PlcData>();

                rng = ((Range)tws.Columns[6]).Find(lytDet.LayoutID, tws.Cells[1, 6],
                                XlFindLookIn.xlFormulas, XlLookAt.xlWhole,
                                XlSearchOrder.xlByRows, XlSearchDirection.xlNext, true);
                if (rng != null && rng.Column == 6)
                {
                    int lastRow;
                    int row;

                    lastRow = rng.Row + 1;
                    row = lastRow;
                    int temp = row;
                    while (true)
                    {
                        temp = row;
                        string a = ExtensionMethods.ToNullString(tws.get_Range(ExtensionMethods.Chr(6) + row).Value2);
                        // #SEREND# is the only exit, and temp ends on its row.
                        if (a == "#SEREND#")
                        {
                            break;
                        }
                        PlcData temp1;
                        temp1.tag = a;
                        temp1.value = ExtensionMethods.ToNullString(tws.get_Range(ExtensionMethods.Chr(6 + 1) + row).Value2);
                        data.Add(temp1);
                        row++;
                    }
                    // Deletes F:G from the #SERSTART# row above the layout ID through #SEREND#.
                    tws.get_Range(ExtensionMethods.Chr(6) + (rng.Row - 1),
                        ExtensionMethods.Chr(6 + 1) + temp).Delete(
                        XlDeleteShiftDirection.xlShiftUp);

                    Placeholder pl;

                    pl = lytDet.LeftPlaceholders().Find(p => p.PlaceholderId == "#SERIAL#");
                    if (pl != null)
                    {
                        for (int r = pl.StartRow;
                            r <= pl.EndRow; r++)
                        {
                            string key;

                            // Left serial cells are keyed by the left primary column, the same as
                            // in the save.
                            key = ExtensionMethods.ToNullString(ws.get_Range(lytDet.GetLeftPrimaryCol() +
                                r).Value2);

                            PlcData temp1;
                            temp1 = data.Find(p => p.tag == key);
                            if (temp1.tag != null && temp1.value != null)
                            {
                                ws.get_Range(pl.StartCol + r).Value2 = temp1.value;
                            }
                        }
                    }

                    pl = lytDet.TopPlaceholders().Find(p => p.PlaceholderId == "#SERIAL#");
                    if (pl != null)
                    {
                        for (int c = ExtensionMethods.Asc(pl.StartCol);
                            c <= ExtensionMethods.Asc(pl.EndCol);
                            c++)
                        {
                            string key;

                            key = ExtensionMethods.ToNullString(ws.get_Range(ExtensionMethods.Chr(c) +
                                lytDet.GetTopPrimaryRow()).Value2);

                            PlcData temp1;
                            temp1 = data.Find(p => p.tag == key);
                            if (temp1.tag != null && temp1.value != null)
                            {
                                ws.get_Range(ExtensionMethods.Chr(c) +
                                    pl.StartRow).Value2 = temp1.value;
                            }
                        }
                    }
                }
            }
            // MAINSHEET is relocked even when no block was found.
            Startup.LockAllSheets(tws.Name);
        }

        /// <summary>
        /// Holds one saved pair from a MAINSHEET block: the header key from column D or F and the
        /// saved text from E or G. Being a value type, a List.Find with no match yields a copy with
        /// both fields null.
        /// </summary>
        public struct PlcData
        {
            public string tag;
            public string value;
        }
    }
}
