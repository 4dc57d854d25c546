/*
 * Builds an HTML report from the worksheets of an Excel workbook and opens it in an HTML editor
 * form. GetWorkBook suspends workbook events, runs one of three per-sheet extractors chosen by
 * repType on every sheet whose upper-cased name is not in the locked-name set, and collects each
 * DataSet that has tables. Each extractor takes layout and placeholder ranges from SheetEditorBL.
 * It copies cell values into DataTables whose columns are named by column letter, and puts note
 * and footnote HTML fetched through FootNotesBL into tables named "Notes" and "FootNotes".
 * FinalReport walks those DataSets in order and turns them into one HTML string.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;

using braroMex.braroMexCore.Classes;
using Worksheet = Microsoft.Office.Interop.Excel.Worksheet;
using _Worksheet = Microsoft.Office.Interop.Excel._Worksheet;

namespace braroMex.IXVIVEL.Utility
{
    public class ReportGenerator
    {
        /// <summary>
        /// Rebuilt by each GenerateFinancialStatements call; gets one row per failure, holding an
        /// error code and the exception's stack trace.
        /// </summary>
        DataTable ErrorTable = null;
        /// <summary>
        /// Note text that FinalReport gathers for the current DataSet; it is appended after that
        /// DataSet's tables and then replaced with a new builder.
        /// </summary>
        StringBuilder TextualNotes = new StringBuilder();
        /// <summary>
        /// Footnote HTML that FinalReport gathers for the current DataSet; it is cleared the same
        /// way as TextualNotes.
        /// </summary>
        StringBuilder HtmlFootNotes = new StringBuilder();
        /// <summary>
        /// The whole report HTML. FinalReport replaces it with a new builder at the start of each
        /// call and returns it.
        /// </summary>
        StringBuilder FinStatements = new StringBuilder();

        /// <summary>
        /// To Read the Entire Workbook
        /// </summary>
        /// <param name="wb"></param>
        /// <param name="repType"></param>
        public void GetWorkBook(ThisWorkbook wb, int repType)
        {
            // Starts as an empty DataSet, so a repType other than 1 to 3 leaves it with no tables
            // and no sheet gets collected.
            DataSet ds = new DataSet();

            //Stop events to enhance speed
            CommonData._WORKBOOK.UnloadEvents();

            List<DataSet> _sets = new List<DataSet>();

            foreach (Worksheet ws in wb.Worksheets)
            {
                // Ignore Sheets Form The Exception Set 
                if (CommonData._LOCKEDSHEETNAMES.Contains(ws.Name.ToUpper()))
                    continue;

                // repType picks the extractor: 1 gives financial statements, 2 gives text notes
                // only, 3 gives the AGM report.
                if (repType == 1)
                    ds = GenerateFinancialStatements(ws);
                if (repType == 2)
                    ds = GenerateNotes(ws);
                if (repType == 3)
                    ds = GenerateAGMReport(ws);

                // Sheets that yielded no tables are dropped, so FinalReport only sees sheets that
                // have data.
                if (ds.Tables.Count > 0)
                {
                    _sets.Add(ds);
                }
            }

            //Enable events to revert back to normal
            CommonData._WORKBOOK.LoadEvents();

            // The form is shown modeless, with the HTML built from every collected DataSet in
            // sheet order.
            new UI.UserControls.FrmHtmlEditor( FinalReport(_sets)).Show();
        
        }

        /// <summary>
        /// Returns one table per layout that has more than four rows, then a "FootNotes" and a
        /// "Notes" table for the whole sheet when any were found. Failures are logged into
        /// ErrorTable rather than thrown.
        /// </summary>
        public  DataSet GenerateFinancialStatements(Worksheet ws)
        {
            FootNotesBL objFootNotesBL = null;
            FootNotes objFootNotes = null;

            SheetEditorBL oSheetEditorBL = new SheetEditorBL();
            System.Data.DataTable dt = null;

            // Replaced on every call, so it only holds the errors from the most recent sheet.
            ErrorTable = new System.Data.DataTable("ErrorTable");
            ErrorTable.Columns.Add("ErrCode", typeof(string));
            ErrorTable.Columns.Add("Description", typeof(string));

            System.Data.DataSet ds = new System.Data.DataSet();

            // The FootNotes and Notes tables are shared by all layouts of the sheet, so their rows
            // pile up across layouts.
            System.Data.DataTable dtFootNotes = new System.Data.DataTable("FootNotes");
            dtFootNotes.Columns.Add("Indx", typeof(string));
            dtFootNotes.Columns.Add("Text", typeof(string));

            System.Data.DataTable dtNotes = new System.Data.DataTable("Notes");
            dtNotes.Columns.Add("Indx", typeof(string));
            dtNotes.Columns.Add("Text", typeof(string));


            bool CheckIsEmpty = false;
            System.Data.DataRow dr = null;
            System.Data.DataRow drFootNotes = null;
            System.Data.DataRow drNotes = null;
            System.Data.DataRow dr2 = null;

            try
            {
                Worksheet _WS = ws;

                // The layouts and their table placeholders come from the sheet-editor data looked
                // up by this sheet's name.
                braroMex.braroMexCore.Classes.SheetDetails sd = oSheetEditorBL.GetSheetDetails(ws.Name, true, true);

                #region Set Data

                for (int i = 0; i < sd.Layouts.Count; i++)
                {
                    braroMex.braroMexCore.Classes.LayoutDetails ld = sd.Layouts[i];
                    dt = new System.Data.DataTable();

                    // There is one string column per letter, from StartCol up to but not including
                    // EndCol.
                    for (int j = ld.StartCol.Asc(); j < ld.EndCol.Asc(); j++)
                        dt.Columns.Add(j.Chr(), typeof(string));

                    dr = dt.NewRow();
                    // The heading row takes cell D1 and drops everything up to and including the
                    // first ']'. For example, "[X]Balance" becomes "Balance"; with no ']', IndexOf
                    // gives -1 and the whole text is kept. An empty D1 throws here and ends the
                    // sheet through the outer catch.
                    string tmpHeading = ((_Worksheet)ws).get_Range("D1").Value2.ToString();
                    tmpHeading = tmpHeading.Substring(tmpHeading.IndexOf("]") + 1);
                    dr[0] = tmpHeading;
                    dt.Rows.Add(dr);


                    for (int j = ld.StartRow; j <= ld.EndRow; j++)
                    {
                        dr = dt.NewRow();

                        Microsoft.Office.Interop.Excel.Range rng = null;
                        Placeholder p = ld.TablePlaceholder;

                        object tmpObj = null;

                        CheckIsEmpty = false;

                        // Rows at or below the placeholder's first row are skipped unless some
                        // placeholder cell holds a value that is not a formula giving zero. So a
                        // typed 0 keeps the row, but a formula returning 0 does not. Rows above
                        // StartRow are always kept.
                        if (j >= p.StartRow)
                        {
                            CheckIsEmpty = false;
                            for (int h = p.StartCol.Asc(); h <= p.EndCol.Asc(); h++)
                            {

                                rng = ((_Worksheet)ws).get_Range(h.Chr() + j, System.Type.Missing);
                                tmpObj = rng.Value2;
                                if (tmpObj != null)
                                {
                                    if (Convert.ToBoolean((rng.HasFormula)) && tmpObj is double && (double)tmpObj == 0)
                                        continue;
                                    CheckIsEmpty = true;
                                    break;
                                }
                            }
                            if (!CheckIsEmpty)
                                continue;
                        }

                        for (int k = ld.StartCol.Asc(); k <= ld.EndCol.Asc(); k++)
                        {
                            try
                            {
                                rng = ((_Worksheet)ws).get_Range(k.Chr() + j, System.Type.Missing);
                                // Cells in hidden columns and empty cells are left blank in the
                                // row.
                                if (Convert.ToBoolean(rng.EntireColumn.Hidden))
                                    continue;
                                tmpObj = rng.Value2;
                                if (tmpObj == null)
                                    continue;


                                // A cell whose trimmed text equals RichTextKey marks a text note.
                                // Its HTML, fetched with the false flag, goes into Notes with an
                                // empty index.
                                if (tmpObj.ToString().Trim() == TextData.RichTextKey)
                                {
                                    objFootNotesBL = new FootNotesBL(false);
                                    objFootNotes = objFootNotesBL.GetFootNote(j, k.Chr(), ref _WS);
                                    if (objFootNotes != null)
                                    {
                                        if (objFootNotes.HtmlText != "" && objFootNotes.HtmlText != null)
                                        {
                                            drNotes = dtNotes.NewRow();
                                            drNotes[0] = "";
                                            drNotes[1] = objFootNotes.HtmlText;
                                            dtNotes.Rows.Add(drNotes);
                                        }
                                    }
                                }

                                // Every visible, non-empty cell is also checked for a footnote
                                // with the true flag; non-empty HTML is added to FootNotes.
                                objFootNotesBL = new FootNotesBL(true);
                                objFootNotes = objFootNotesBL.GetFootNote(j, k.Chr(), ref _WS);
                                if (objFootNotes != null)
                                {
                                    if (objFootNotes.HtmlText != "" && objFootNotes.HtmlText != null)
                                    {
                                        drFootNotes = dtFootNotes.NewRow();
                                        drFootNotes[0] = "";
                                        drFootNotes[1] = objFootNotes.HtmlText;
                                        dtFootNotes.Rows.Add(drFootNotes);
                                    }
                                }

                                // The raw cell value is stored under its column letter.
                                dr[k.Chr()] = tmpObj;

                            }
                            catch (Exception ex)
                            {
                                // A failing cell is logged with code 900 and the loop moves on to
                                // the next column, so one bad cell doesn't lose the rest of the
                                // row.
                                rng = null;
                                dr2 = ErrorTable.NewRow();
                                dr2[0] = "900";
                                dr2[1] = ex.StackTrace;
                                ErrorTable.Rows.Add(dr2);
                                dr2 = null;

                            }
                        }
                        dt.Rows.Add(dr);
                    }
                    // The heading row counts here. For example, a heading plus three data rows
                    // makes 4 rows, and that layout is dropped.
                    if (dt.Rows.Count > 4)
                        ds.Tables.Add(dt);

                }

                // The note tables are added after all the layout tables, once per sheet.
                if (dtFootNotes.Rows.Count > 0)
                    ds.Tables.Add(dtFootNotes);

                if (dtNotes.Rows.Count > 0)
                    ds.Tables.Add(dtNotes);

                #endregion

            }
            catch (Exception ex)
            {
                // A failure outside a single cell is logged with code 1000; the tables added
                // before it are still returned.
                dr2 = ErrorTable.NewRow();
                dr2[0] = "1000";
                dr2[1] = ex.StackTrace;
                ErrorTable.Rows.Add(dr2);
                dr2 = null;

            }

            return ds;
        }
      
        /// <summary>
        /// Collects only text notes into one "Notes" table. Its first row holds the sheet name,
        /// followed by one row for each RichTextKey cell inside the layouts' placeholders.
        /// </summary>
        public  DataSet GenerateNotes(Worksheet ws)
        {
            FootNotesBL objFootNotesBL = null;
            SheetEditorBL oSheetEditorBL = new SheetEditorBL();
            System.Data.DataTable dt = null;
            System.Data.DataRow dr = null;

            DataSet ds = new DataSet();


            try
            {

                braroMex.braroMexCore.Classes.SheetDetails sd = oSheetEditorBL.GetSheetDetails(ws.Name, true, true);

                dt = new System.Data.DataTable("Notes");
                dt.Columns.Add("Indx", typeof(string));
                dt.Columns.Add("Text", typeof(string));

                #region Set Data

                for (int i = 0; i < sd.Layouts.Count; i++)
                {
                    braroMex.braroMexCore.Classes.LayoutDetails ld = sd.Layouts[i];
                    // The table is created once and added to ds on the first layout, so every
                    // layout shares it. With no layouts, ds stays empty and GetWorkBook drops the
                    // sheet.
                    if (i == 0)
                    {
                        dr = dt.NewRow();
                        dr[0] = sd.SheetName;
                        dt.Rows.Add(dr);
                        ds.Tables.Add(dt);
                    }
                    Placeholder p = ld.TablePlaceholder;

                    for (int j = p.StartRow; j <= p.EndRow; j++)
                    {
                        dr = dt.NewRow();
                        string _level = "";
                        string _actualCellVal = "";
                        Microsoft.Office.Interop.Excel.Range rng = null;
                        object tmpObj = null;

                        for (int k = p.StartCol.Asc(); k <= p.EndCol.Asc(); k++)
                        {
                            try
                            {
                                rng = ((_Worksheet)ws).get_Range(k.Chr() + j, System.Type.Missing);
                                if (Convert.ToBoolean(rng.EntireColumn.Hidden))
                                    continue;

                                tmpObj = rng.Value2;

                                if (tmpObj == null)
                                    continue;

                                _actualCellVal = ((object)rng.Value2).ToString();

                                // The value is compared without trimming, unlike in
                                // GenerateFinancialStatements.
                                if (_actualCellVal == TextData.RichTextKey)
                                {
                                    objFootNotesBL = new FootNotesBL(false);
                                    FootNotes objFootNotes = objFootNotesBL.GetFootNote(j, k.Chr(), ref ws);
                                    if (objFootNotes != null)
                                    {
                                        if (objFootNotes.HtmlText != "")
                                        {
                                            dr = dt.NewRow();
                                            // _level is always empty here, so the index is just
                                            // the row number, for example "12".
                                            dr[0] = _level.ToUpper() + j.ToString();                                            
                                            dr[1] = objFootNotes.HtmlText;
                                            dt.Rows.Add(dr);
                                        }
                                    }
                                }

                            }
                            catch (Exception ex)
                            {
                                // The error is logged and the loop goes on with the next cell.
                                ApplicationLog.WriteLog(ex);

                                rng = null;
                                _level = "";

                            }

                        }
                    }
                }

                #endregion

            }

            catch (Exception ex)
            {
                // Errors outside a cell are logged, and the DataSet built so far is returned.
                ApplicationLog.WriteLog(ex);

            }

            return ds;
        }

        /// <summary>
        /// For each layout, adds a table of cell text with footnote markers, then that layout's own
        /// Notes and FootNotes tables keyed by cell address. So ds holds those tables in that
        /// order, layout after layout.
        /// </summary>
        public  DataSet GenerateAGMReport(Worksheet ws)
        {
            Dictionary<string, string> thisParent = null;
            Dictionary<string, string> thisFN = null;
            FootNotesBL objFootNotesBL = null;
            SheetEditorBL oSheetEditorBL = new SheetEditorBL();

            DataTable dt = null;
            DataSet ds = new DataSet();

            try
            {

                Worksheet _WS = ws;
                _Worksheet wsX = ws;

                braroMex.braroMexCore.Classes.SheetDetails sd = oSheetEditorBL.GetSheetDetails(ws.Name, true, true);

                #region Set Data

                for (int i = 0; i < sd.Layouts.Count; i++)
                {
                    braroMex.braroMexCore.Classes.LayoutDetails ld = sd.Layouts[i];

                    // Both dictionaries are rebuilt per layout, so notes stay with the table they
                    // came from.
                    thisParent = new Dictionary<string, string>();
                    thisFN = new Dictionary<string, string>();
                    dt = new DataTable();

                    // Unlike GenerateFinancialStatements, the columns here run through EndCol
                    // inclusive.
                    for (int j = ld.StartCol.Asc(); j <= ld.EndCol.Asc(); j++)
                        dt.Columns.Add(j.Chr(), typeof(string));

                    DataRow dr = null;

                    dr = dt.NewRow();
                    // The first row holds the sheet name, which FinalReport uses as the table
                    // heading.
                    dr[0] = wsX.Name;
                    dt.Rows.Add(dr);

                    for (int j = ld.StartRow; j <= ld.EndRow; j++)
                    {
                        dr = dt.NewRow();
                        string _level = "";
                        string _actualCellVal = "";
                        Microsoft.Office.Interop.Excel.Range rng = null;
                        Placeholder p = ld.TablePlaceholder;

                        object tmpObj = null;

                        bool CheckIsEmpty = false;

                        // Placeholder rows are kept only if some cell holds a positive number,
                        // whether typed or from a formula. A row holding only text, zeros or
                        // negatives, such as -5, is skipped.
                        if (j >= p.StartRow)
                        {
                            CheckIsEmpty = false;
                            for (int h = p.StartCol.Asc(); h <= p.EndCol.Asc(); h++)
                            {
                                rng = ((_Worksheet)wsX).get_Range(h.Chr() + j, System.Type.Missing);
                                tmpObj = rng.Value2;
                                if (tmpObj != null)
                                {
                                    if (Convert.ToBoolean((rng.HasFormula)) && tmpObj is double && (double)tmpObj > 0)
                                    {
                                        CheckIsEmpty = true;
                                        break;
                                    }
                                    if (tmpObj is double && (double)tmpObj > 0)
                                    {
                                        CheckIsEmpty = true;
                                        break;
                                    }
                                }
                            }
                            if (!CheckIsEmpty)
                                continue;

                        }

                        for (int k = ld.StartCol.Asc(); k <= ld.EndCol.Asc(); k++)
                        {
                            try
                            {
                                rng = ((_Worksheet)wsX).get_Range(k.Chr() + j, System.Type.Missing);

                                if (Convert.ToBoolean(rng.EntireColumn.Hidden))
                                    continue;

                                tmpObj = rng.Value2;

                                if (tmpObj == null)
                                    continue;

                                _actualCellVal = ((object)rng.Value2).ToString();

                                // A note is keyed by cell address, such as "C12"; each cell is
                                // visited once per layout, so the key cannot repeat.
                                if (_actualCellVal == TextData.RichTextKey)
                                {
                                    objFootNotesBL = new FootNotesBL(false);
                                    FootNotes objFootNotes = objFootNotesBL.GetFootNote(j, k.Chr(), ref _WS);
                                    if (objFootNotes != null)
                                    {
                                        if (objFootNotes.HtmlText != "")
                                        {
                                            thisParent.Add(k.Chr() + j.ToString(), objFootNotes.HtmlText);
                                        }
                                    }
                                }

                                objFootNotesBL = new FootNotesBL(true);
                                FootNotes objFootNotes2 = objFootNotesBL.GetFootNote(j, k.Chr(), ref _WS);
                                if (objFootNotes2 != null)
                                {
                                    if (objFootNotes2.HtmlText != "" && objFootNotes2.HtmlText != null)
                                    {
                                        thisFN.Add(k.Chr() + j.ToString(), objFootNotes2.HtmlText);
                                        // A footnoted cell gets "_FN_" plus its address appended.
                                        // For example, "Revenue" in C12 becomes "Revenue_FN_C12",
                                        // matching the FootNotes row indexed C12.
                                        _actualCellVal += "_FN_" + k.Chr() + j.ToString();
                                    }
                                }

                            }
                            catch
                            {
                                // Any failure blanks this cell's text, and the blank is still
                                // written below.
                                rng = null;
                                _actualCellVal = "";
                            }
                            // This line is reached only when no continue fired, so hidden and
                            // empty cells stay DBNull.
                            dr[k.Chr()] = _actualCellVal;
                        }
                        dt.Rows.Add(dr);

                        _level = "";

                    }

                    // The layout table is added whatever its row count, unlike in
                    // GenerateFinancialStatements.
                    ds.Tables.Add(dt);

                    if (thisParent.Count > 0)
                    {
                        dt = new DataTable("Notes");
                        dt.Columns.Add("Indx", typeof(string));
                        dt.Columns.Add("Text", typeof(string));
                        foreach (KeyValuePair<string, string> item in thisParent)
                        {
                            dr = dt.NewRow();
                            dr[0] = item.Key;
                            dr[1] = item.Value;
                            dt.Rows.Add(dr);
                        }
                        ds.Tables.Add(dt);
                    }

                    if (thisFN.Count > 0)
                    {
                        dt = new DataTable("FootNotes");
                        dt.Columns.Add("Indx", typeof(string));
                        dt.Columns.Add("Text", typeof(string));
                        foreach (KeyValuePair<string, string> item in thisFN)
                        {
                            dr = dt.NewRow();
                            dr[0] = item.Key;
                            dr[1] = item.Value;
                            dt.Rows.Add(dr);
                        }
                        ds.Tables.Add(dt);
                    }
                }

                #endregion
            }
            catch
            {
            }

            // Any exception ends the sheet silently and returns the tables added so far.
            return ds;
        }

        /// <summary>
        /// Data tables are written straight into FinStatements as bordered HTML tables as they are
        /// met. Notes and footnotes are buffered, and after each DataSet's tables the footnotes are
        /// written first, then the text notes.
        /// </summary>
        public  StringBuilder FinalReport(List<DataSet> datasets)
        {
            FinStatements = new StringBuilder();
            foreach (DataSet item in datasets)
            {
                foreach (DataTable dt in item.Tables)
                {
                    // Empty tables are skipped, and so are data tables with exactly two rows,
                    // meaning a heading plus one data row. Notes and FootNotes tables are kept at
                    // any size.
                    if (dt.Rows.Count == 0 || (dt.Rows.Count == 2 && dt.TableName != "Notes" && dt.TableName != "FootNotes"))
                        continue;

                    if (dt.TableName == "Notes")
                    {

                        foreach (System.Data.DataRow dr in dt.Rows)
                        {
                            // Each note is written as its index, a line break, then its HTML.
                            // GenerateNotes' heading row has no text, so only the sheet name
                            // shows.
                            TextualNotes.Append(dr[0].ToString());
                            TextualNotes.Append("</br>");
                            TextualNotes.Append(dr[1].ToString());
                        }
                    }
                    else if (dt.TableName == "FootNotes")
                    {
                        foreach (System.Data.DataRow dr in dt.Rows)
                        {
                            HtmlFootNotes.Append(dr["Text"].ToString());
                        }
                    }
                    else
                    {
                        // The first row's first cell is the heading and is written above the
                        // table; the loop below skips that row.
                        FinStatements.Append(dt.Rows[0][0].ToString());
                        FinStatements.Append("</br>");
                        FinStatements.Append("<table width='100%'>");
                        int z = 0;
                        int q = 0;
                        foreach (DataRow dr in dt.Rows)
                        {
                            if (z == 0)
                            {
                                z++;
                                continue;
                            }

                            FinStatements.Append("<tr>");
                            foreach (DataColumn dc in dt.Columns)
                            {
                                FinStatements.Append("<td style=\"border-top: 1pt solid #000000; border-right: 1pt solid #000000;border-bottom: 1pt solid #000000; border-left: 1pt solid #000000;\">");
                                // RichTextKey cells show as "Text Note" and "Company Label" cells
                                // as blank; other values are written as they are.
                                if (dr[dc].ToString() == TextData.RichTextKey)
                                    FinStatements.Append("Text Note");
                                else if (dr[dc].ToString() == "Company Label")
                                    FinStatements.Append("");
                                else
                                    FinStatements.Append(dr[dc].ToString());

                                FinStatements.Append("</td>");
                            }
                            q++;
                            FinStatements.Append("</tr>");
                        }
                        FinStatements.Append("</table>");

                        FinStatements.Append("</br>");
                    }
                }
                // The break is appended first, so the Length check below always passes and the
                // footnote block is always written.
                HtmlFootNotes.Append("</br>");
                HtmlFootNotes.Append("");
                if (HtmlFootNotes.Length > 0)
                    FinStatements.Append(HtmlFootNotes.ToString());
                



                FinStatements.Append("</br>");
                if (TextualNotes.Length > 0)
                    FinStatements.Append(TextualNotes.ToString());

                // The builders are reset so the next DataSet's notes don't repeat this one's.
                HtmlFootNotes = new StringBuilder();
                TextualNotes = new StringBuilder();
            }

            return FinStatements;
        }
    }
}
