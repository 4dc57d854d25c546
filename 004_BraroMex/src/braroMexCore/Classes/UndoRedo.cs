/*
 * Takes a snapshot of an Excel table region and writes it back, keyed by the domain tag of each
 * row (vertical layout) or each column (horizontal layout), so that entries that were moved or
 * removed are matched by tag, not by position. SaveData reads the tag, user label, start and end
 * date cells and table values of each tagged slice into a list of TableCellData entries. It also
 * lifts every footnote comment out of the table, deleting it from the sheet and recording it with
 * the primary tag it sat under. RestoreData needs an earlier SaveData on the same instance. It
 * reads the current tags, writes back the matching snapshot or blanks the slice, puts footnotes
 * back, and finally reloads user labels.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Collections.Generic;
using Excel = Microsoft.Office.Interop.Excel;
using Microsoft.Win32;

namespace braroMex.braroMexCore.Classes
{
    internal class TableCellData
    {
        /// <summary>
        /// The snapshot held by the instance that runs SaveData: one entry per row or column whose
        /// tag cell read as non-null. The per-slice entries are separate TableCellData objects
        /// whose own allValues stays null.
        /// </summary>
        List<TableCellData> allValues;
        public String Tag { get; set; }
        /// <summary>
        /// Raw 2-D array read from one table row or column; RestoreData hands it unchanged to
        /// CommonData.SetAllValues.
        /// </summary>
        public Array Data { get; set; }
        public String DomUsrLbl { get; set; }
        /// <summary>
        /// In vertical layout the dates hold the cell's displayed Text, and in horizontal layout
        /// they hold Value2 converted to string. Horizontal restore compares them as strings
        /// against freshly read Value2.
        /// </summary>
        public String StartDate { get; set; }
        public String EndDate { get; set; }
        /// <summary>
        /// Footnotes lifted from this slice's cells during SaveData; RestoreData uses them to put
        /// the footnotes back.
        /// </summary>
        public List<FootNoteInfo> fnInfo { get; set; }
        
                
               
        /// <summary>
        /// Save contents from Excel to Memory
        /// </summary>
        /// <param name="ws"></param>
        public void SaveData(ref Excel.Worksheet ws, ref LayoutDetails lytDet, bool isHorizontal, bool unlockSht)
        {
            // A new list on each call, so any earlier snapshot is dropped before reading starts.
            allValues = new List<TableCellData>();
            Placeholder domusrLbl;
            if (isHorizontal == false)
            {
                TableCellData tblData;
                // If the layout has no user label placeholder, DomUsrLbl is set to null for every
                // row.
                domusrLbl = lytDet.LeftPlaceholders().Find(p => p.PlaceholderId == "#DIMUSRLBL#");
                

                // Inclusive count: StartRow 5 and EndRow 9 give 5 rows, so rr runs 0..4 and
                // addresses sheet rows 5..9.
                int noRows = lytDet.TablePlaceholder.EndRow - lytDet.TablePlaceholder.StartRow + 1;
                for (int rr = 0; rr < noRows; rr++)
                {
                    tblData = new TableCellData();


                    List<FootNoteInfo> fnInfo = new List<FootNoteInfo>();

                    // The tag comes from the left domain column; when it reads as null the whole
                    // row is skipped and kept out of the snapshot.
                    String tag = ws.get_Range(lytDet.GetLeftDomainCol() + (lytDet.TablePlaceholder.StartRow + rr), Type.Missing).Value2.ToNullString();

                    if (tag != null)
                    {
                        tblData.Tag = tag;

                        if (domusrLbl != null)
                            tblData.DomUsrLbl = ws.get_Range(domusrLbl.StartCol + (lytDet.TablePlaceholder.StartRow + rr), Type.Missing).Value2.ToNullString();
                        else
                            tblData.DomUsrLbl = null;

                        Placeholder proStart;
                        proStart = lytDet.LeftPlaceholders().Find(p => p.PlaceholderId == "#STDT#");
                        // One-cell buffer reused for the start date and then the end date; only
                        // its string form is kept.
                        object[,] formatValues = new object[1, 1];
                        if (proStart != null)
                        {
                            Excel.Range pro_start = ws.get_Range(proStart.StartCol + (lytDet.TablePlaceholder.StartRow + rr));
                          
                            // Text returns the cell as displayed, so the stored date follows the
                            // cell's number format rather than its underlying value.
                            formatValues[0, 0] = Convert.ToString(pro_start.Text);

                            tblData.StartDate = formatValues[0, 0].ToNullString();
                        }

                         Placeholder proEnd;
                        proEnd = lytDet.LeftPlaceholders().Find(p => p.PlaceholderId == "#ENDT#");
                        if (proEnd != null)
                        {
                            Excel.Range pro_end = ws.get_Range(proEnd.StartCol + (lytDet.TablePlaceholder.StartRow + rr));
                            

                            formatValues[0, 0] = Convert.ToString(pro_end.Text);
                           
                            tblData.EndDate = formatValues[0, 0].ToNullString();      
                            }
                        

                        // Spans the table columns on this one row, e.g. StartCol C and EndCol H at
                        // row 7 gives C7:H7.
                        Excel.Range r = ws.get_Range(lytDet.TablePlaceholder.StartCol + (rr + lytDet.TablePlaceholder.StartRow), lytDet.TablePlaceholder.EndCol + (lytDet.TablePlaceholder.StartRow + rr));
                        object[,] values = CommonData.ReadAllValues(r);
                        tblData.Data = values;

                        fnInfo = new List<FootNoteInfo>();

                        for (int cc = lytDet.TablePlaceholder.StartCol.Asc(); cc <= lytDet.TablePlaceholder.EndCol.Asc(); cc++)
                        {
                            String chr = cc.Chr();
                            int vrtclVal = lytDet.TablePlaceholder.StartRow + rr;

                            Excel.Range rg = ws.get_Range(cc.Chr() + (lytDet.TablePlaceholder.StartRow + rr), Type.Missing);

                            // Each cell with a footnote comment yields one FootNoteInfo. Its local
                            // dates are read first, then the footnote is read and deleted from the
                            // sheet, so until RestoreData runs the footnote exists only in this
                            // snapshot.
                            if (CommentData.HasFootnoteComment(ref rg))
                            {
                                // These DateTimes are compared for exact equality in RestoreData
                                // to choose which saved footnote returns to which cell.
                                DateTime dtStart = GetPlaceholderValue.GetLocalStartDate(chr, vrtclVal, ref ws, ref lytDet);
                                DateTime dtEnd = GetPlaceholderValue.GetLocalEndDate(chr, vrtclVal, ref ws, ref lytDet);

                                FootNotesBL footNoteBL = new FootNotesBL(true);

                                var footNoteInfo = new FootNoteInfo();

                                footNoteInfo.fn = footNoteBL.GetFootNote(vrtclVal, chr, ref ws);
                                footNoteBL.DeleteFootNote(lytDet.TablePlaceholder.StartRow + rr, cc.Chr(), ref ws);

                                // The primary tag comes from the top primary row of the same
                                // column; RestoreData finds the target column by this tag, not by
                                // its letter.
                                footNoteInfo.prmTag = ws.get_Range(cc.Chr() + lytDet.GetTopPrimaryRow(), Type.Missing).Value2.ToNullString();
                                footNoteInfo.StartDate = dtStart;
                                footNoteInfo.EndDate = dtEnd;

                                fnInfo.Add(footNoteInfo);

                            }
                            
                        }

                        tblData.fnInfo = fnInfo;

                        // Only rows with a non-null tag reach the list.
                        allValues.Add(tblData);
                    }
                }

            }
            else
            {
                TableCellData tblData;
                // Horizontal layout reads its placeholders from the top of the table instead of
                // the left.
                domusrLbl = lytDet.TopPlaceholders().Find(p => p.PlaceholderId == "#DIMUSRLBL#");

                // Column count from letter codes: StartCol C and EndCol F give 4 columns, so cc
                // runs 0..3.
                int noCols = lytDet.TablePlaceholder.EndCol.Asc() - lytDet.TablePlaceholder.StartCol.Asc() + 1;
                

                for (int cc = 0; cc < noCols; cc++)
                {
                    // Tag taken from the top domain row in table column StartCol + cc; columns
                    // with a null tag are skipped.
                    String tag = ws.get_Range((lytDet.TablePlaceholder.StartCol.Asc() + cc).Chr() + lytDet.GetTopDomainRow(), Type.Missing).Value2.ToNullString();
                    if (tag != null)
                    {
                        tblData = new TableCellData();
                        List<FootNoteInfo> fnInfo = new List<FootNoteInfo>();
                        tblData.Tag = tag;

                        if (domusrLbl != null)
                            tblData.DomUsrLbl = ws.get_Range((lytDet.TablePlaceholder.StartCol.Asc() + cc).Chr() + domusrLbl.StartRow, Type.Missing).Value2.ToNullString();
                        else
                            tblData.DomUsrLbl = null;

                        Placeholder proStart;
                        proStart = lytDet.TopPlaceholders().Find(p => p.PlaceholderId == "#STDT#");

                        Placeholder proEnd;
                        proEnd = lytDet.TopPlaceholders().Find(p => p.PlaceholderId == "#ENDT#");

                        if (proStart != null)
                        {
                            // Each date is read from the placeholder's own start column shifted by
                            // cc, at the placeholder's row, using Value2 rather than Text.
                            tblData.StartDate = ws.get_Range((proStart.StartCol.Asc() + cc).Chr() + proStart.StartRow, Type.Missing).Value2.ToNullString();
                        }

                        if(proEnd != null)
                        {
                            tblData.EndDate = ws.get_Range((proEnd.StartCol.Asc() + cc).Chr() + proEnd.StartRow, Type.Missing).Value2.ToNullString();
                        }

                        // The range covers one table column from StartRow to EndRow.
                        Excel.Range r = ws.get_Range((lytDet.TablePlaceholder.StartCol.Asc() + cc).Chr() + lytDet.TablePlaceholder.StartRow, (lytDet.TablePlaceholder.StartCol.Asc() + cc).Chr() + lytDet.TablePlaceholder.EndRow);
                        object[,] values = CommonData.ReadAllValues(r);
                        tblData.Data = values;

                        // The entry is added before its footnotes are gathered; fnInfo is attached
                        // to the same object afterwards.
                        allValues.Add(tblData);

                        for (int rr = lytDet.TablePlaceholder.StartRow; rr <= lytDet.TablePlaceholder.EndRow; rr++)
                        {
                            Excel.Range rg = ws.get_Range((lytDet.TablePlaceholder.StartCol.Asc() + cc).Chr() + rr, Type.Missing);
                            // Unlike the vertical path, no local dates are recorded here, so
                            // StartDate and EndDate keep their default value. Restore matches
                            // these footnotes by primary tag alone.
                            if (CommentData.HasFootnoteComment(ref rg))
                            {
                                FootNotesBL footNoteBL = new FootNotesBL(true);

                                var footNoteInfo = new FootNoteInfo();

                                footNoteInfo.fn = footNoteBL.GetFootNote(rr, ((lytDet.TablePlaceholder.StartCol.Asc() + cc).Chr()), ref ws);
                                footNoteBL.DeleteFootNote(rr, (lytDet.TablePlaceholder.StartCol.Asc() + cc).Chr(), ref ws);

                                // Primary tag taken from the left primary column on the same row.
                                footNoteInfo.prmTag = ws.get_Range(lytDet.GetLeftPrimaryCol() + rr, Type.Missing).Value2.ToNullString();

                                fnInfo.Add(footNoteInfo);
                             }
                            
                        }

                        tblData.fnInfo = fnInfo;

                    }
                }
            }
        }

        
                
       
        /// <summary>
        /// Restore contents from Memory to Excel
        /// </summary>
        /// <param name="ws"></param>
        public void RestoreData(ref Excel.Worksheet ws, ref LayoutDetails lytDet, bool isHorizontal, bool unlockSht)
        {
            // Nothing is written until SaveData has filled allValues on this instance.
            if (allValues != null)
            {
                if (isHorizontal == false)
                {
                    // Tags are read again from the sheet, so rows are matched to the current
                    // order; tags[rr] belongs to sheet row StartRow + rr.
                    Excel.Range rTag = ws.get_Range(lytDet.GetLeftDomainCol() + lytDet.TablePlaceholder.StartRow, lytDet.GetLeftDomainCol() + lytDet.TablePlaceholder.EndRow);
                    List<String> tags = CommonData.GetListValues(rTag, false);

                    for (int rr = 0; rr < tags.Count; rr++)
                    {
                        // Find returns the first snapshot with this tag. If two saved rows shared
                        // a tag, every current row with that tag receives the first one.
                        TableCellData tblData = allValues.Find(p => p.Tag == tags[rr]);
                        Placeholder domUsrLblPld = lytDet.LeftPlaceholders().Find(p => p.PlaceholderId == "#DIMUSRLBL#");

                        if (tblData != null)
                        {
                            int curRow = lytDet.TablePlaceholder.StartRow + rr;
                            if (domUsrLblPld != null)
                                ws.get_Range(domUsrLblPld.StartCol + curRow, Type.Missing).Value2 = tblData.DomUsrLbl;

                            //Set Data
                            Excel.Range r =  ws.get_Range(lytDet.TablePlaceholder.StartCol + curRow, lytDet.TablePlaceholder.EndCol + curRow);
                            CommonData.SetAllValues(r, tblData.Data, isHorizontal);

                            Placeholder proStart;
                            proStart = lytDet.LeftPlaceholders().Find(p => p.PlaceholderId == "#STDT#");

                            if (proStart != null)
                            {
                                ws.get_Range(proStart.StartCol + curRow, Type.Missing).Value2 = tblData.StartDate;

                            }

                            Placeholder proEnd;
                            proEnd = lytDet.LeftPlaceholders().Find(p => p.PlaceholderId == "#ENDT#");

                            if (proEnd != null)
                            {
                               
                                ws.get_Range(proEnd.StartCol + curRow, Type.Missing).Value2 = tblData.EndDate;
                            }

                            // For each table column, candidate footnotes are those whose saved
                            // primary tag equals the column's current primary header. They are
                            // then narrowed by the cell's current local start and end dates, so a
                            // footnote goes back only to a cell with the same tag and the same
                            // period.
                            for (int cc = lytDet.TablePlaceholder.StartCol.Asc(); cc <= lytDet.TablePlaceholder.EndCol.Asc(); cc++)
                            {


                                String prmTag = ws.get_Range(cc.Chr() + lytDet.GetTopPrimaryRow(), Type.Missing).Value2.ToNullString();


                                List<FootNoteInfo> fnInfos = tblData.fnInfo.FindAll(p => p.prmTag == prmTag);

                                // FindAll returns a list, empty when nothing matches, so the date
                                // lookups below run for every column.
                                if (fnInfos != null)
                                {

                                    String chr = cc.Chr();

                                    int vrtclVal = curRow;

                                    DateTime dtStart = GetPlaceholderValue.GetLocalStartDate(chr, vrtclVal, ref ws, ref lytDet);

                                    DateTime dtEnd = GetPlaceholderValue.GetLocalEndDate(chr, vrtclVal, ref ws, ref lytDet);

                                    // The first footnote whose saved dates equal the cell's
                                    // current dates is restored; when none equals them, the cell
                                    // gets no footnote.
                                    FootNoteInfo fnInfo = fnInfos.Find(p => p.StartDate == dtStart && p.EndDate == dtEnd);


                                    if (fnInfo != null)
                                    {
                                        FootNotesBL footNoteBL = new FootNotesBL(true);
                                        footNoteBL.SetFootNote(ws, fnInfo.fn, vrtclVal, chr);
                                        footNoteBL = null;
                                    }

                                }
                            }

                        }
                        else
                        {
                            // The current tag has no snapshot, so the row's label, values and
                            // dates are cleared; footnotes are not touched.
                            if (domUsrLblPld != null)
                                ws.get_Range(domUsrLblPld.StartCol + (lytDet.TablePlaceholder.StartRow + rr), Type.Missing).Value2 = string.Empty;

                            Excel.Range r = ws.get_Range(lytDet.TablePlaceholder.StartCol + (rr + lytDet.TablePlaceholder.StartRow), lytDet.TablePlaceholder.EndCol + (lytDet.TablePlaceholder.StartRow + rr));
                            // A 1-based, all-null array of 1 row by the range's column count, e.g.
                            // 1 by 6 for C7:H7, which blanks the row through SetAllValues.
                            Array values = Array.CreateInstance(typeof(object), new int[] { 1, r.Columns.Count }, new int[] { 1, 1 });
                            CommonData.SetAllValues(r, values, isHorizontal);

                            Placeholder proStart;
                            proStart = lytDet.LeftPlaceholders().Find(p => p.PlaceholderId == "#STDT#");

                            if (proStart != null)
                            {
                                ws.get_Range(proStart.StartCol + (lytDet.TablePlaceholder.StartRow + rr), Type.Missing).Value2 = string.Empty;

                            }

                            Placeholder proEnd;
                            proEnd = lytDet.LeftPlaceholders().Find(p => p.PlaceholderId == "#ENDT#");

                            if (proEnd != null)
                            {
                               
                                ws.get_Range(proEnd.StartCol + (lytDet.TablePlaceholder.StartRow + rr), Type.Missing).Value2 = string.Empty;
                            }

                        }


                    }

                }
                else
                {
                    // Horizontal restore reads the current tags across the top domain row of the
                    // table columns.
                    Excel.Range rdom = ws.get_Range(lytDet.TablePlaceholder.StartCol + lytDet.GetTopDomainRow(), lytDet.TablePlaceholder.EndCol + lytDet.GetTopDomainRow());
                    List<String> tags = CommonData.GetListValues(rdom, true);

                    for (int cc = 0; cc < tags.Count; cc++)
                    {
                        // Plain tag match, used only when the layout lacks a start or an end date
                        // placeholder.
                        Predicate<TableCellData> precTblData = p => p.Tag == tags[cc];

                        // Every snapshot with this tag is collected, because in horizontal layout
                        // the same tag can appear for more than one period.
                        List<TableCellData> tblDatas = allValues.FindAll(p => p.Tag == tags[cc]);

                        Placeholder pro_start = lytDet.TopPlaceholders().Find(p => p.PlaceholderId == "#STDT#");
                        Placeholder pro_end = lytDet.TopPlaceholders().Find(p => p.PlaceholderId == "#ENDT#");

                        TableCellData tblData = null;
                        // With both date placeholders present, a snapshot counts only if its saved
                        // date strings equal the ones now in the sheet; if none does, tblData
                        // stays null and the column is blanked.
                        if (pro_start != null && pro_end != null)
                        {

                            String startDate = ws.get_Range((pro_start.StartCol.Asc() + cc).Chr() + pro_start.StartRow, Type.Missing).Value2.ToNullString();
                            String endDate = ws.get_Range((pro_start.StartCol.Asc() + cc).Chr() + pro_end.EndRow, Type.Missing).Value2.ToNullString();

                            tblData = tblDatas.Find(p => p.StartDate == startDate && p.EndDate == endDate);
                        }
                        else
                        {
                            tblData = tblDatas.Find(precTblData);
                        }

                        Placeholder domUsrLblPld = lytDet.TopPlaceholders().Find(p => p.PlaceholderId == "#DIMUSRLBL#");

                        if (tblData != null)
                        {
                            if (domUsrLblPld != null)
                                ws.get_Range((lytDet.TablePlaceholder.StartCol.Asc() + cc).Chr() + domUsrLblPld.StartRow, Type.Missing).Value2 = tblData.DomUsrLbl;

                            Excel.Range r = ws.get_Range((lytDet.TablePlaceholder.StartCol.Asc() + cc).Chr() + lytDet.TablePlaceholder.StartRow, (lytDet.TablePlaceholder.StartCol.Asc() + cc).Chr() + lytDet.TablePlaceholder.EndRow);
                            CommonData.SetAllValues(r, tblData.Data, isHorizontal);

                            // Footnotes are placed by matching each row's current left primary tag
                            // against the saved prmTag; the first match wins and dates play no
                            // part.
                            for (int rr = lytDet.TablePlaceholder.StartRow; rr <= lytDet.TablePlaceholder.EndRow; rr++)
                            {
                                String prmTag = ws.get_Range(lytDet.GetLeftPrimaryCol() + rr, Type.Missing).Value2.ToNullString();

                                FootNoteInfo fnInfo = tblData.fnInfo.Find(p => p.prmTag == prmTag);

                                if (fnInfo != null)
                                {
                                    FootNotesBL footNoteBL = new FootNotesBL(true);
                                    footNoteBL.SetFootNote(ws, fnInfo.fn, rr, ((lytDet.TablePlaceholder.StartCol.Asc() + cc).Chr()));
                                    footNoteBL = null;
                                }

                            }

                        }
                        else
                        {
                            // Unmatched column: the label and values are cleared, but the date
                            // cells are left as they are.
                            if (domUsrLblPld != null)
                                ws.get_Range((lytDet.TablePlaceholder.StartCol.Asc() + cc).Chr() + domUsrLblPld.StartRow, Type.Missing).Value2 = string.Empty;

                            Excel.Range r = ws.get_Range((lytDet.TablePlaceholder.StartCol.Asc() + cc).Chr() + lytDet.TablePlaceholder.StartRow, (lytDet.TablePlaceholder.StartCol.Asc() + cc).Chr() + lytDet.TablePlaceholder.EndRow);
                            // A 1-based, all-null array of the range's row count by 1 column,
                            // shaped to blank a single table column.
                            Array values = Array.CreateInstance(typeof(object), new int[] { r.Rows.Count, 1 }, new int[] { 1, 1 });
                            CommonData.SetAllValues(r, values, isHorizontal);
                        }
                    }
                }

                // The reload runs once after every slice is written, for the whole layout and
                // orientation.
                UserLabelsBL labelBL = new UserLabelsBL();
                labelBL.ReloadUserLabel(ws, lytDet, isHorizontal);

            }
        }

        
    }

    /// <summary>
    /// Combine Footnote Information in Save and Restore
    /// </summary>
    public class FootNoteInfo
    {
        /// <summary>
        /// Holds one footnote lifted by SaveData: fn is the content read by
        /// FootNotesBL.GetFootNote, prmTag is the primary tag used to find its column or row again,
        /// and the dates are the cell's local period in vertical layout and left at their default
        /// in horizontal layout.
        /// </summary>
        public FootNotes fn { get; set; }
        public string prmTag { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
    }
}
