/*
 * Copies per-layout placeholder text between a layout worksheet and a register kept on the sheet
 * named MAINSHEET, so it can be written back later. SaveLayoutPlcInfo appends a block for one
 * layout. User-label entries go to columns D and E between #LBLSTART# and #LBLEND#, ahead of a
 * trailing #LEND# marker. Serial entries go to F and G between #SERSTART# and #SEREND#, ahead of
 * #SEND#. Each block holds the layout ID followed by key/text rows, with the key read from the
 * layout's primary or domain header cells. RestoreLayoutPlcInfo finds the block by layout ID,
 * reads it into tag/value pairs, deletes it from the register and writes each value back to the
 * placeholder cell whose header key matches.
 */
using System.Collections.Generic;
using Microsoft.Office.Interop.Excel;

namespace braroMex.braroMexCore.Classes
{ 
    /// <summary>
    /// Holds no state of its own; each call works on the shared workbook in CommonData._WORKBOOK
    /// plus the worksheet and layout passed in.
    /// </summary>
    class SavePlcInfoBL
    {
        /// <summary>
        /// Appends the current placeholder text of layout lytDet on ws to the MAINSHEET register.
        /// Either user-label id saves both label kinds together, #SERIAL# saves the serial section,
        /// and any other id writes nothing. ws and lytDet are only read here even though they are
        /// passed by ref.
        /// </summary>
        public void SaveLayoutPlcInfo(ref Worksheet ws, ref LayoutDetails lytDet, string plcId)
        {
            Startup stup = new Startup();
            stup.UnlockAllSheets("MAINSHEET");

            Worksheet tScreen = CommonData._WORKBOOK.Sheets["MAINSHEET"] as Worksheet;
            if (plcId == "#DIMUSRLBL#" || plcId == "#PRMUSRLBL#")
            {
                Placeholder lbl, val;

                // Label text comes from the #PRMUSRLBL# placeholder and value text from
                // #DIMUSRLBL#. Either may be absent, making Find return null, and the loops then
                // skip that half.
                lbl = lytDet.LeftPlaceholders().Find(p => p.PlaceholderId == "#PRMUSRLBL#");
                val = lytDet.LeftPlaceholders().Find(p=>p.PlaceholderId == "#DIMUSRLBL#");

                int plcRow = 1;

                //Append the present configuration at the end
                //Get the end identifier position
                Range LastTb = tScreen.Cells.Find("#LEND#", tScreen.Cells[1, 4], XlFindLookIn.xlValues, XlLookAt.xlWhole, XlSearchOrder.xlByColumns, XlSearchDirection.xlNext, true);
                // The row of the existing #LEND# marker becomes the first row of the new block, so
                // the marker is overwritten here and rewritten after the block. Row is read
                // straight from the Find result, so #LEND# must already be on the sheet. Example:
                // #LEND# in row 10 puts #LBLSTART# in row 10, the layout ID in row 11 and the
                // first entry in row 12.
                plcRow = LastTb.Row;

                tScreen.get_Range("D" + plcRow).Value2 = "#LBLSTART#";
                plcRow++;
                tScreen.get_Range("D" + plcRow).Value2 = lytDet.LayoutID;
                plcRow++;

                // Walks the rows of the table area. The left placeholder columns give the texts,
                // and the left primary and domain columns give the keys stored in column D.
                for (int plcQR = lytDet.TablePlaceholder.StartRow; plcQR <= lytDet.TablePlaceholder.EndRow; plcQR++)
                {
                    string strText, strValue;
                    strText = null;
                    strValue = null;

                    if (lbl != null)
                    {
                        strText = ws.get_Range(lbl.StartCol + plcQR).Value2.ToNullString();
                    }
                    if (val != null)
                    {
                        strValue = ws.get_Range(val.StartCol + plcQR).Value2.ToNullString();
                    }

                    // A row is recorded only when at least one text is non-null. If both
                    // placeholders exist, both entries are written even when only one of them has
                    // text.
                    if (strText != null || strValue != null)
                    {
                        if (lbl != null)
                        {
                            tScreen.get_Range("D" + plcRow).Value2 = ws.get_Range(lytDet.GetLeftPrimaryCol() + plcQR).Value2;
                            tScreen.get_Range("E" + plcRow).Value2 = strText;
                        }

                        if (val != null)
                        {
                            // When both parts exist, the value entry takes the next row. One table
                            // row can therefore use two register rows: primary key with label
                            // text, then domain key with value text.
                            if (lbl != null) plcRow++;
                            tScreen.get_Range("D" + plcRow).Value2 = ws.get_Range(lytDet.GetLeftDomainCol() + plcQR).Value2;
                            tScreen.get_Range("E" + plcRow).Value2 = strValue;
                        }

                        plcRow++;
                    }
                }
                // Same scheme for placeholders along the top: table columns are walked as numbers
                // via Asc/Chr, and keys come from the top primary and domain rows. plcRow carries
                // on, so left and top entries share one block.
                lbl = lytDet.TopPlaceholders().Find(p => p.PlaceholderId == "#PRMUSRLBL#");
                val = lytDet.TopPlaceholders().Find(p => p.PlaceholderId == "#DIMUSRLBL#"); 

                for (int plcSC = lytDet.TablePlaceholder.StartCol.Asc(); plcSC <= lytDet.TablePlaceholder.EndCol.Asc(); plcSC++)
                {
                    string strText, strValue;
                    strText = null;
                    strValue = null;

                    if (lbl != null)
                    {
                        strText = ws.get_Range(plcSC.Chr() + lbl.StartRow).Value2.ToNullString();
                    }
                    if (val != null)
                    {
                        strValue = ws.get_Range(plcSC.Chr() + val.StartRow).Value2.ToNullString();
                    }

                    if (strText != null || strValue != null)
                    {
                        if (lbl != null)
                        {
                            tScreen.get_Range("D" + plcRow).Value2 = ws.get_Range(plcSC.Chr() + lytDet.GetTopPrimaryRow()).Value2;
                            tScreen.get_Range("E" + plcRow).Value2 = strText;
                        }

                        if (val != null)
                        {
                            if (lbl != null) plcRow++;
                            tScreen.get_Range("D" + plcRow).Value2 = ws.get_Range(plcSC.Chr() + lytDet.GetTopDomainRow()).Value2;
                            tScreen.get_Range("E" + plcRow).Value2 = strValue;
                        }

                        plcRow++;
                    }
                }
                //Add end flag
                tScreen.get_Range("D" + plcRow).Value2 = "#LBLEND#";
                plcRow++;
                tScreen.get_Range("D" + plcRow).Value2 = "#LEND#";
            }
            else if (plcId == "#SERIAL#")
            {
                // The serial section has a single placeholder per side, and its key in column F
                // always comes from the primary header.
                Placeholder lnk = lytDet.LeftPlaceholders().Find (p=>p.PlaceholderId == "#SERIAL#");

                int plcRow = 1;

                //Append the present configuration at the end
                //Get the end identifier position
                Range LastTb = tScreen.Cells.Find("#SEND#", tScreen.Cells[1, 6], XlFindLookIn.xlValues, XlLookAt.xlWhole, XlSearchOrder.xlByColumns, XlSearchDirection.xlNext, true);
                // As in the label branch, the #SEND# row is where the new block starts; the search
                // begins after F1 and needs the marker to exist.
                plcRow = LastTb.Row ;

                tScreen.get_Range("F" + plcRow).Value2 = "#SERSTART#";
                plcRow++;
                tScreen.get_Range("F" + plcRow).Value2 = lytDet.LayoutID;
                plcRow++;

                for (int plcQR = lytDet.TablePlaceholder.StartRow; plcQR <= lytDet.TablePlaceholder.EndRow; plcQR++)
                {
                    string strText;
                    strText = null;

                    if (lnk != null)
                    {
                        strText = ws.get_Range(lnk.StartCol + plcQR).Value2.ToNullString();
                    }
                    // Rows whose serial text is null are skipped, so the block holds only rows
                    // where ToNullString returned a value.
                    if (strText != null)
                    {
                        if (lnk != null)
                        {
                            tScreen.get_Range("F" + plcRow).Value2 = ws.get_Range(lytDet.GetLeftPrimaryCol() + plcQR).Value2;
                            tScreen.get_Range("G" + plcRow).Value2 = strText;
                        }
                        plcRow++;
                    }
                }

                // The top serial placeholder is saved column by column, keyed by the top primary
                // row, continuing on the same plcRow.
                lnk = lytDet.TopPlaceholders().Find(p => p.PlaceholderId == "#SERIAL#");

                for (int plcSC = lytDet.TablePlaceholder.StartCol.Asc(); plcSC <= lytDet.TablePlaceholder.EndCol.Asc(); plcSC++)
                {
                    string strText;
                    strText = null;

                    if (lnk != null)
                    {
                        strText = ws.get_Range(plcSC.Chr() + lnk.StartRow).Value2.ToNullString();
                    }

                    if (strText != null)
                    {
                        if (lnk != null)
                        {
                            tScreen.get_Range("F" + plcRow).Value2 = ws.get_Range(plcSC.Chr() + lytDet.GetTopPrimaryRow()).Value2;
                            tScreen.get_Range("G" + plcRow).Value2 = strText;
                        }

                        plcRow++;
                    }
                }

                //Add end flag
                tScreen.get_Range("F" + plcRow).Value2 = "#SEREND#";
                // Unlike the label branch, plcRow is not advanced here; #SEND# is written one row
                // below #SEREND# by offset.
                tScreen.get_Range("F" + (plcRow +1)).Value2 = "#SEND#";
            }

            // Reached for every plcId, including ones that matched neither branch, so the lock
            // call always follows the unlock.
            stup.LockAllSheets("MAINSHEET");
        }

        /// <summary>
        /// Reverses SaveLayoutPlcInfo for one layout: it reads the saved block, removes it from
        /// MAINSHEET and refills the matching placeholder cells on ws. Any plcId other than the two
        /// label ids is treated as the serial section. If no block is found for the layout ID,
        /// neither sheet changes.
        /// </summary>
        public void RestoreLayoutPlcInfo(ref Worksheet ws, ref LayoutDetails lytDet, string plcId)
        {
            Worksheet tScreen = CommonData._WORKBOOK.Sheets["MAINSHEET"] as Worksheet;

            Startup stup = new Startup();
            stup.UnlockAllSheets(tScreen.Name);

            Range StartRng;

            if (plcId == "#PRMUSRLBL#" || plcId == "#DIMUSRLBL#")
            {
                List<PlcData> plcDataCol = new List<PlcData>();

                // Finds the first cell whose whole value equals the layout ID, searching by
                // columns after D1. The search covers the whole sheet, so the column check rejects
                // a match elsewhere, such as the same ID in the serial section.
                StartRng = tScreen.Cells.Find(lytDet.LayoutID, tScreen.Cells[1, 4], XlFindLookIn.xlValues, XlLookAt.xlWhole, XlSearchOrder.xlByColumns, XlSearchDirection.xlNext, true);
                if (StartRng != null && StartRng.Column == 4)
                {
                    // The row above the ID holds #LBLSTART#. The deletion after the loop removes
                    // columns 4 and 5 from that row through the #LBLEND# row, shifting cells up,
                    // so a block is consumed once and #LEND# moves up behind the remaining blocks.
                    int iStart = StartRng.Row + 1, i, iEnd;
                    i = iStart;
                    // Collects each row below the ID as a tag/value pair until the #LBLEND# row,
                    // where iEnd stops. The loop has no other exit, so that marker must exist
                    // below the ID.
                    while (true)
                    {
                        iEnd = i;
                        string strField = tScreen.get_Range(4.Chr() + i).Value2.ToNullString();
                        if (strField == "#LBLEND#")
                        {
                            break;
                        }
                        PlcData plcData = new PlcData();
                        plcData.tag = strField;
                        plcData.value = tScreen.get_Range(5.Chr() + i).Value2.ToNullString();

                        plcDataCol.Add(plcData);
                        i ++;
                    }
                    //Delete the details 
                    tScreen.get_Range(4.Chr() + (StartRng.Row - 1), 5.Chr() + iEnd).Delete(XlDeleteShiftDirection.xlShiftUp);

                    Placeholder pbl;

                    // Restoring loops over the placeholder's own row span, not the table span used
                    // when saving, and looks up each row's header key among the saved tags.
                    pbl = lytDet.LeftPlaceholders().Find(p => p.PlaceholderId == "#PRMUSRLBL#");
                    if (pbl != null)
                    {
                        for (int r = pbl.StartRow; r <= pbl.EndRow; r++)
                        {
                            string pblTag = ws.get_Range(lytDet.GetLeftPrimaryCol() + r).Value2.ToNullString();
                            // PlcData is a struct, so a tag that is not found yields a default
                            // value with a null tag, which the check below skips. Label and value
                            // entries share one list and the first match wins.
                            PlcData pblData = plcDataCol.Find(p => p.tag == pblTag);
                            if (pblData.tag != null && pblData.value != null)
                            {
                                ws.get_Range(pbl.StartCol + r).Value2 = pblData.value;
                            }
                        }
                    }

                    pbl = lytDet.LeftPlaceholders().Find(p => p.PlaceholderId == "#DIMUSRLBL#");
                    if (pbl != null)
                    {
                        for (int r = pbl.StartRow; r <= pbl.EndRow; r++)
                        {
                            string pblTag = ws.get_Range(lytDet.GetLeftDomainCol() + r).Value2.ToNullString();
                            PlcData pblData = plcDataCol.Find(p => p.tag == pblTag);
                            if (pblData.tag != null && pblData.value != null)
                            {
                                ws.get_Range(pbl.StartCol + r).Value2 = pblData.value;
                            }
                        }
                    }
    
                    // Top placeholders are refilled column by column, keyed from the top primary
                    // row, with the value written into the placeholder's start row.
                    pbl = lytDet.TopPlaceholders().Find(p => p.PlaceholderId == "#PRMUSRLBL#");
                    if (pbl != null)
                    {
                        for (int c = pbl.StartCol.Asc(); c <= pbl.EndCol.Asc(); c++)
                        {
                            string pblTag = ws.get_Range(c.Chr() + lytDet.GetTopPrimaryRow()).Value2.ToNullString();
                            PlcData pblData = plcDataCol.Find(p => p.tag == pblTag);
                            if (pblData.tag != null && pblData.value != null)
                            {
                                ws.get_Range(c.Chr() + pbl.StartRow).Value2 = pblData.value;
                            }
                        }
                    }

                    // Value placeholders along the top are keyed from the top domain row, the same
                    // header the save recorded for them.
                    pbl = lytDet.TopPlaceholders().Find(p => p.PlaceholderId == "#DIMUSRLBL#");
                    if (pbl != null)
                    {
                        for (int c = pbl.StartCol.Asc(); c <= pbl.EndCol.Asc(); c++)
                        {
                            string pblTag = ws.get_Range(c.Chr() + lytDet.GetTopDomainRow()).Value2.ToNullString();
                            PlcData pblData = plcDataCol.Find(p => p.tag == pblTag);
                            if (pblData.tag != null && pblData.value != null)
                            {
                                ws.get_Range(c.Chr() + pbl.StartRow).Value2 = pblData.value;
                            }
                        }
                    }
                }
            }
            else
            {
                // Serial section: the same read, delete and refill steps, over columns 6 and 7 and
                // ending at #SEREND#.
                List<PlcData> plcDataCol = new List<PlcData>();

                StartRng = tScreen.Cells.Find(lytDet.LayoutID, tScreen.Cells[1, 6], XlFindLookIn.xlValues, XlLookAt.xlWhole, XlSearchOrder.xlByColumns, XlSearchDirection.xlNext, true);
                // Rejects an ID match outside column 6, for example the same layout ID in the
                // label section.
                if (StartRng != null && StartRng.Column == 6)
                {
                    int iStart = StartRng.Row + 1, i, iEnd;
                    i = iStart;
                    while (true)
                    {
                        iEnd = i;
                        string strField = tScreen.get_Range(6.Chr() + i).Value2.ToNullString();
                        if (strField == "#SEREND#")
                        {
                            break;
                        }
                        PlcData plcData = new PlcData();
                        plcData.tag = strField;
                        plcData.value = tScreen.get_Range(7.Chr() + i).Value2.ToNullString();

                        plcDataCol.Add(plcData);
                        i ++;
                    }

                    //Delete the details 
                    tScreen.get_Range(6.Chr() + (StartRng.Row - 1), 7.Chr() + iEnd).Delete(XlDeleteShiftDirection.xlShiftUp);

                    // Serials were saved with primary keys only, so both sides match against the
                    // primary column or row.
                    Placeholder pbl;
                    pbl = lytDet.LeftPlaceholders().Find(p => p.PlaceholderId == "#SERIAL#");
                    if (pbl != null)
                    {
                        for (int r = pbl.StartRow; r <= pbl.EndRow; r++)
                        {
                            string pblTag = ws.get_Range(lytDet.GetLeftPrimaryCol() + r).Value2.ToNullString();
                            PlcData pblData = plcDataCol.Find (p => p.tag == pblTag);
                            if (pblData.tag != null && pblData.value != null )
                            {
                                ws.get_Range(pbl.StartCol + r).Value2 = pblData.value;
                            }
                        }
                    }

                    pbl = lytDet.TopPlaceholders().Find(p => p.PlaceholderId == "#SERIAL#");
                    if (pbl != null)
                    {
                        for (int c = pbl.StartCol.Asc(); c <= pbl.EndCol.Asc(); c++)
                        {
                            string pblTag = ws.get_Range(c.Chr() + lytDet.GetTopPrimaryRow()).Value2.ToNullString();
                            PlcData pblData = plcDataCol.Find(p => p.tag == pblTag);
                            if (pblData.tag != null && pblData.value != null)
                            {
                                ws.get_Range(c.Chr() + pbl.StartRow).Value2 = pblData.value;
                            }
                        }

                    }
                }
            }
            //Lock the cell after all the changes are done

            stup.LockAllSheets(tScreen.Name);
        }
        
        /// <summary>
        /// One saved register row: tag is the header key from column 4 or 6, and value is the
        /// placeholder text beside it. Its default has a null tag, which the restore code uses to
        /// detect a failed lookup.
        /// </summary>
        struct PlcData
        {
            public string tag;
            public string value;
        }
    }
}
