/*
 * Snapshots the values of a worksheet table area before the table is changed, then writes them
 * back into whichever rows or columns hold the same domain tags afterwards. SaveData reads the
 * table one row (vertical layout) or one column (horizontal layout) at a time, keyed by the tag in
 * the domain column or row, and fills the private list of entries. RestoreData must run after
 * SaveData on the same instance: it reads the current tags, finds the matching saved entry for
 * each position and writes its label and data back, or blanks the position when none matches.
 * Restoring unlocks the sheets first and locks them again at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Excel;

namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// One instance holds the snapshot list, and the list's entries are further instances of the
    /// same class, each holding one row's or one column's saved values.
    /// </summary>
    class TableCellData
    {
        /// <summary>
        /// Value of the domain cell for the saved row or column; RestoreData matches entries to
        /// their new positions by this value.
        /// </summary>
        private string _tag;

        public string Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

        /// <summary>
        /// Cell values of one table row or column as returned by CommonData.ReadAllValues; handed
        /// back unchanged to CommonData.SetAllValues on restore.
        /// </summary>
        private Array _data;

        public Array Data
        {
            get { return _data; }
            set { _data = value; }
        }

        private string _domUsrLbl;

        public string DomUsrLbl
        {
            get { return _domUsrLbl; }
            set { _domUsrLbl = value; }
        }

        /// <summary>
        /// Set only by a horizontal save, and only when the #STDT# placeholder exists; stays null
        /// for vertical rows.
        /// </summary>
        private string _startDate;

        public string StartDate
        {
            get { return _startDate; }
            set { _startDate = value; }
        }

        /// <summary>
        /// Set only by a horizontal save, and only when the #ENDT# placeholder exists; stays null
        /// for vertical rows.
        /// </summary>
        private string _endDate;

        public string EndDate
        {
            get { return _endDate; }
            set { _endDate = value; }
        }
        
        // values of the table saved before it is changed, restored afterwards
        private List<TableCellData> allValues;

        // Function will save the worksheets current values to temp variable
        public void SaveData(ref Worksheet ws, ref LayoutDetails lytDet, Boolean isHorizontal)
        {
            // A new list replaces any earlier snapshot, so only the most recent save can be
            // restored.
            allValues = new List<TableCellData>();
            if (isHorizontal == false) // vertical table
            {
                Placeholder ph = lytDet.LeftPlaceholders().Find(p => p.PlaceholderId == "#DIMUSRLBL#");
                // Counts the table rows inclusively; for example, StartRow 5 and EndRow 9 give 5
                // rows, j = 0..4, covering rows 5 through 9.
                int loop = lytDet.TablePlaceholder.EndRow - lytDet.TablePlaceholder.StartRow + 1;
                for (int j = 0; j < loop; j++)
                {
                    string tag = ws.get_Range(lytDet.GetLeftDomainCol() + (lytDet.TablePlaceholder.StartRow + j)).Value2.ToNullString();
                    // Rows whose domain cell gives null through ToNullString are not saved, so on
                    // restore they can only be matched by a later row carrying the same tag.
                    if (tag != null)
                    {
                        TableCellData cd = new TableCellData();
                        cd.Tag = tag;
                        // Without a #DIMUSRLBL# placeholder in the left placeholders, the entry
                        // keeps a null label.
                        if (ph != null)
                        {
                            cd.DomUsrLbl = ws.get_Range(ph.StartCol + (lytDet.TablePlaceholder.StartRow + j)).Value2.ToNullString();
                        }
                        else
                        {
                            cd.DomUsrLbl = null;
                        }

                        // The range spans the whole table width on one row, built by appending the
                        // row number StartRow + j to the start and end column letters.
                        Range tableRange = ws.get_Range(lytDet.TablePlaceholder.StartCol + (j + lytDet.TablePlaceholder.StartRow),
                                                        lytDet.TablePlaceholder.EndCol + (lytDet.TablePlaceholder.StartRow + j));
                        Array data = braroMex.braroMexCore.CommonData.ReadAllValues(tableRange);
                        cd.Data = data;
                        allValues.Add(cd);
                    }
                }
            }
            else // horizontal table
            {
                Placeholder ph = lytDet.TopPlaceholders().Find(p => p.PlaceholderId == "#DIMUSRLBL#");
                // Counts the table columns from the difference of the two column letters through
                // Asc; for example, StartCol B and EndCol E give 4 columns.
                int loop = lytDet.TablePlaceholder.EndCol.Asc() - lytDet.TablePlaceholder.StartCol.Asc() + 1;
                for (int j = 0; j < loop; j++)
                {
                    // Each column is addressed by shifting StartCol by j with Asc, turning it back
                    // into a letter with Chr, and appending the domain row number.
                    string tag = ws.get_Range((lytDet.TablePlaceholder.StartCol.Asc() + j).Chr().ToString() + lytDet.GetTopDomainRow()).Value2.ToNullString();
                    if (tag != null)
                    {
                        TableCellData cd = new TableCellData();
                        cd.Tag = tag;
                        if (ph != null)
                        {
                            cd.DomUsrLbl = ws.get_Range((lytDet.TablePlaceholder.StartCol.Asc() + j).Chr().ToString() + ph.StartRow).Value2.ToNullString();
                        }
                        else
                        {
                            cd.DomUsrLbl = null;
                        }

                        Range tableRange = ws.get_Range((lytDet.TablePlaceholder.StartCol.Asc() + j).Chr().ToString() + lytDet.TablePlaceholder.StartRow,
                                                        (lytDet.TablePlaceholder.StartCol.Asc() + j).Chr().ToString() + lytDet.TablePlaceholder.EndRow);
                        Array data = braroMex.braroMexCore.CommonData.ReadAllValues(tableRange);
                        cd.Data = data;

                        // The date placeholders are looked up inside the loop. Each date is read
                        // from the placeholder's own start column shifted by the same j, so the
                        // dates line up with the data column.
                        Placeholder d1_stdt = lytDet.TopPlaceholders().Find(p => p.PlaceholderId == "#STDT#");
                        Placeholder d1_endt = lytDet.TopPlaceholders().Find(p => p.PlaceholderId == "#ENDT#");
                        if (d1_stdt != null)
                        {
                            cd.StartDate = ws.get_Range((d1_stdt.StartCol.Asc() + j).Chr().ToString() + d1_stdt.StartRow).Value2.ToNullString();
                        }
                        if (d1_endt != null)
                        {
                            cd.EndDate = ws.get_Range((d1_endt.StartCol.Asc() + j).Chr().ToString() + d1_endt.StartRow).Value2.ToNullString();
                        }
                        allValues.Add(cd);
                    }
                }
            }            
        }

        // Function will restore all previously saved values into the worksheet
        public void RestoreData(ref Worksheet ws, ref LayoutDetails lytDet, Boolean isHorizontal)
        {
            // Sheets are unlocked before any write and relocked at the end, whether or not a
            // snapshot exists.
            braroMex.braroMexCecLink.Startup cec = new braroMex.braroMexCecLink.Startup();
            cec.UnlockAllSheets(ws.Name);

            // If SaveData was never called, no cells are written and only the unlock/lock pair
            // runs.
            if (allValues != null)
            {
                if (isHorizontal == false) // vertical
                {
                    Range dColRange = ws.get_Range(lytDet.GetLeftDomainCol() + lytDet.TablePlaceholder.StartRow,
                                                   lytDet.GetLeftDomainCol() + lytDet.TablePlaceholder.EndRow);
                    List<string> dColValues = braroMex.braroMexCore.CommonData.GetListValues(dColRange, false);

                    // j serves both as the index into the current tag list and as the row offset
                    // from StartRow, so the list must hold one entry per table row in order.
                    for (int j = 0; j < dColValues.Count; j++)
                    {
                        string tag1 = dColValues[j];
                        // Find returns the first saved entry with this tag, so when several rows
                        // share a tag, all of them are restored from the first saved row.
                        TableCellData cd = allValues.Find(p => p.Tag == tag1);
                        Placeholder dUsrLblRange_v = lytDet.LeftPlaceholders().Find(p => p.PlaceholderId == "#DIMUSRLBL#");
                        if (cd != null)
                        {
                            if (dUsrLblRange_v != null)
                            {
                                ws.get_Range(dUsrLblRange_v.StartCol + (lytDet.TablePlaceholder.StartRow + j)).Value2 = cd.DomUsrLbl;
                            }
                            Range rangeTable_v = ws.get_Range(lytDet.TablePlaceholder.StartCol + (j + lytDet.TablePlaceholder.StartRow),
                                                        lytDet.TablePlaceholder.EndCol + (lytDet.TablePlaceholder.StartRow + j));
                            braroMex.braroMexCore.CommonData.SetAllValues(rangeTable_v, cd.Data, isHorizontal);
                        }
                        else
                        {
                            if (dUsrLblRange_v != null)
                            {
                                ws.get_Range(dUsrLblRange_v.StartCol + (lytDet.TablePlaceholder.StartRow + j)).Value2 = "";
                            }
                            Range rangeTable_v = ws.get_Range(lytDet.TablePlaceholder.StartCol + (j + lytDet.TablePlaceholder.StartRow),
                                                        lytDet.TablePlaceholder.EndCol + (lytDet.TablePlaceholder.StartRow + j));
                            // Positions whose tag has no saved entry are cleared with an all-null
                            // array shaped 1 by the range's column count, with 1-based bounds in
                            // both dimensions.
                            Array data = Array.CreateInstance(typeof(object), new int[] { 1, rangeTable_v.Columns.Count }, new int[] { 1, 1 });
                            braroMex.braroMexCore.CommonData.SetAllValues(rangeTable_v, data, isHorizontal);
                        }
                    }
                }
                else // horizontal
                {
                    Range dRowRange = ws.get_Range(lytDet.TablePlaceholder.StartCol + lytDet.GetTopDomainRow(),
                                                  lytDet.TablePlaceholder.EndCol + lytDet.GetTopDomainRow());
                    List<string> dRowValues = braroMex.braroMexCore.CommonData.GetListValues(dRowRange, true);

                    for (int j = 0; j < dRowValues.Count; j++)
                    {
                        string tag1 = dRowValues[j];
                        // All entries with the tag are gathered, because in a horizontal table
                        // several columns can share a tag and differ only by their dates.
                        List<TableCellData> cdFound = allValues.FindAll(p => p.Tag == tag1);
                        
                        Placeholder d1_stdt = lytDet.TopPlaceholders().Find(p => p.PlaceholderId == "#STDT#");
                        Placeholder d1_endt = lytDet.TopPlaceholders().Find(p => p.PlaceholderId == "#ENDT#");
                        TableCellData cd = null;
                        // Dates decide the match only when both date placeholders exist; if either
                        // one is missing, the first entry with the tag is used.
                        if( d1_stdt != null && d1_endt != null )
                        {
                            // The current dates in this column must equal the saved StartDate and
                            // EndDate exactly as strings. If nothing matches, the column is
                            // blanked even though entries with the same tag exist.
                            string startDate = ws.get_Range((d1_stdt.StartCol.Asc() + j).Chr().ToString() + d1_stdt.StartRow).Value2.ToNullString();
                            string endDate = ws.get_Range((d1_stdt.StartCol.Asc() + j).Chr().ToString() + d1_endt.EndRow).Value2.ToNullString();
                            cd = cdFound.Find(p => p.StartDate == startDate && p.EndDate == endDate);
                        }
                        else
                        {
                            cd = cdFound.Find(p => p.Tag == tag1);
                        }
                        
                        Placeholder dUsrLblRange_h = lytDet.TopPlaceholders().Find(p => p.PlaceholderId == "#DIMUSRLBL#");
                        if (cd != null)
                        {
                            if (dUsrLblRange_h != null)
                            {
                                ws.get_Range((lytDet.TablePlaceholder.StartCol.Asc() + j).Chr().ToString() + dUsrLblRange_h.StartRow).Value2 = cd.DomUsrLbl;
                            }
                            Range rangeTable = ws.get_Range((lytDet.TablePlaceholder.StartCol.Asc() + j).Chr().ToString() + lytDet.TablePlaceholder.StartRow,
                                                        (lytDet.TablePlaceholder.StartCol.Asc() + j).Chr().ToString() + lytDet.TablePlaceholder.EndRow);
                            braroMex.braroMexCore.CommonData.SetAllValues(rangeTable, cd.Data, isHorizontal);
                        }
                        else
                        {
                            if (dUsrLblRange_h != null)
                            {
                                ws.get_Range((lytDet.TablePlaceholder.StartCol.Asc() + j).Chr().ToString() + dUsrLblRange_h.StartRow).Value2 = "";
                            }
                            Range rangeTable = ws.get_Range((lytDet.TablePlaceholder.StartCol.Asc() + j).Chr().ToString() + lytDet.TablePlaceholder.StartRow,
                                                        (lytDet.TablePlaceholder.StartCol.Asc() + j).Chr().ToString() + lytDet.TablePlaceholder.EndRow);
                            // For a horizontal column, the blank array is shaped by the range's
                            // row count by 1, again with 1-based bounds.
                            Array data = Array.CreateInstance(typeof(object), new int[] { rangeTable.Rows.Count, 1 }, new int[] { 1, 1 });
                            braroMex.braroMexCore.CommonData.SetAllValues(rangeTable, data, isHorizontal);
                        }
                    }
                }
                
                // restore user label worksheets
                braroMex.braroMexCore.BusinessLogic.UserLabelsBL objUsrLabelBL = new braroMex.braroMexCore.BusinessLogic.UserLabelsBL();
                // User labels are reloaded only after all positions are written, and only when a
                // snapshot was present.
                objUsrLabelBL.ReloadUserLabel(ref ws, ref lytDet, isHorizontal);
            }
            
            cec.LockAllSheets(ws.Name);
        }        
    }
}
