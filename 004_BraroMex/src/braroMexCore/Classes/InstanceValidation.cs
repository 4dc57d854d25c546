/*
 * Builds tabular views of validation results and writes the displayed results into a new worksheet
 * of the shared workbook. GetErrorWarningDataTable reads the error and warning entries for a path
 * into a six-column DataTable with one numbered row per entry. SaveErrorsToTemplate takes four
 * grids and replaces the "Validation Errors" sheet with a fresh one, placed after the first sheet
 * that has a sheet ID. It writes each non-empty grid there as a titled section, one below the
 * other. Protection is removed before any sheet is touched and restored once writing ends.
 */
using Microsoft.Office.Interop.Excel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

using System.Windows.Forms;
namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// Keeps no state of its own; SaveErrorsToTemplate works on the shared CommonData._WORKBOOK.
    /// </summary>
    public class InstanceValidation
    {
        /// <summary>
        /// Column positions set here are the indexes the loop writes by, so a new or reordered
        /// column must be matched in the row assignments below.
        /// </summary>
        public System.Data.DataTable GetErrorWarningDataTable(string strPath)
        {
            System.Data.DataTable table = new System.Data.DataTable();
            List<ErrorAndWarnings> EWList = new List<ErrorAndWarnings>();
            EWList = ListErrorWarnings.ReturnErrors(strPath);
            //header
            table.Columns.Add("ELR Name");
            table.Columns.Add("S/N");
            table.Columns.Add("ELR with Element Name");
            table.Columns.Add("Detailed Error Description");
            table.Columns.Add("Cateogory");
            table.Columns.Add("Error Code");

            // Numbers rows from 1 in list order, so three entries get S/N 1, 2 and 3.
            int SerialNumber = 1;
            foreach (var item in EWList)
            {
                DataRow ErrorWarningRow = table.NewRow();
                ErrorWarningRow[0] = item.extLink;
                ErrorWarningRow[1] = SerialNumber;
                // Prefers the element ID and falls back to the element name only when the ID is
                // null or empty. Square brackets are stripped either way, so "[abc]" becomes
                // "abc".
                if (item.elementId != null && item.elementId != string.Empty)
                {
                    String strElementID = item.elementId.Replace("[", string.Empty);
                    strElementID = strElementID.Replace("]", string.Empty);
                    ErrorWarningRow[2] = strElementID;
                }
                else
                {
                    string strElementName = item.elementName.Replace("[", string.Empty);
                    strElementName = strElementName.Replace("]", string.Empty);
                    ErrorWarningRow[2] = strElementName;
                }
                ErrorWarningRow[3] = item.description;
                ErrorWarningRow[4] = item.type;
                ErrorWarningRow[5] = item.code;
                table.Rows.Add(ErrorWarningRow);
                SerialNumber++;
            }
            return table;

        }
        /// <summary>
        /// Expects CommonData._WORKBOOK to be open. Any null or empty grid is skipped, and the
        /// sections follow a fixed order: general errors, XBRL errors, formula errors, then formula
        /// warnings.
        /// </summary>
        public void SaveErrorsToTemplate(DataGridView dgGenErrs, DataGridView dgErrWarn, DataGridView dgFormErr, DataGridView dgFormWarn)
        {
            Startup objStartup = new Startup();
            // Unprotecting comes before the try so that Protect at the end runs even after a
            // caught failure.
            objStartup.UnProtect();
            try
            {
                Worksheet WS = null;
                SheetEditorBL WSEditor = new SheetEditorBL();
                // Deleting first lets the new sheet take the same name without a clash.
                WSEditor.DeleteWorksheet("Validation Errors");
                // Picks the first sheet in workbook order whose SheetDetails carries a non-empty
                // SheetID; sheets without one are passed over.
                foreach (Worksheet item in CommonData._WORKBOOK.Sheets)
                {
                    SheetDetails objSheetDetails = new SheetDetails(item.Name);
                    if (objSheetDetails.SheetID == null || objSheetDetails.SheetID == string.Empty)
                        continue;
                    WS = CommonData._WORKBOOK.Sheets[item.Name] as Worksheet;
                    break;
                }
                // Sheets.Add takes Before, After, Count and Type in that order, so the new sheet
                // goes directly after the chosen sheet.
                Worksheet newWS = CommonData._WORKBOOK.Sheets.Add(Type.Missing, CommonData._WORKBOOK.Sheets[WS.Name], 1, Microsoft.Office.Interop.Excel.XlSheetType.xlWorksheet) as Worksheet;
                newWS.Name = "Validation Errors";
                newWS.Select(Type.Missing);
                newWS.Range["A1"].Select();

                GenerateFormat Format = new GenerateFormat();
                Format.InsertSheetTitleInErrorSheet(newWS);
                int Row = 3;
                // EntireColumn makes the row in the address irrelevant; only the column letters A
                // to D matter for the widths.
                newWS.Range["A" + (Row)].EntireColumn.ColumnWidth = 10;
                newWS.Range["B" + (Row)].EntireColumn.ColumnWidth = 70;
                newWS.Range["C" + (Row)].EntireColumn.ColumnWidth = 110;
                newWS.Range["D" + (Row)].EntireColumn.ColumnWidth = 20;
                // Row is now 4, the first row below the title area that
                // InsertSheetTitleInErrorSheet fills.
                Row++;
                // A section puts its title at Row, its header at Row+1 and data from Row+2 on,
                // with Row rising once per data row. With two rows starting at 4, data lands in
                // rows 6 and 7 and Row ends at 6.
                if (dgGenErrs != null && dgGenErrs.Rows.Count > 0)
                {

                    newWS.Cells[Row, 1] = "General Errors";
                    newWS.Range["A" + Row, "D" + Row].Font.Size = 14;
                    newWS.Range["A" + Row, "D" + Row].Font.Bold = true;
                    newWS.Cells[Row + 1, 1] = "S/N";
                    newWS.Cells[Row + 1, 2] = "Errors";
                    newWS.Cells[Row + 1, 3] = "Detailed Error Description";
                    newWS.Cells[Row + 1, 4] = "Cateogory";
                    newWS.Range["A" + (Row + 1), "D" + (Row + 1)].Font.Size = 12;
                    newWS.Range["A" + (Row + 1), "D" + (Row + 1)].Font.Bold = true;
                    for (int r = 0; r < dgGenErrs.Rows.Count; r++)
                    {
                        for (int c = 0; c < dgGenErrs.Columns.Count; c++)
                        {
                            // The grid column index plus one goes through ExtensionMethods.Chr and
                            // is joined with the sheet row to form the cell address.
                            Range rg = newWS.Range[ExtensionMethods.Chr(c + 1) + (Row + 2)];
                            rg.Value2 = (dgGenErrs[c, r].Value).ToNullString();
                        }
                        Row++;
                    }
                    // Adding 3 leaves one empty row: from Row 6 the last data row was 7, so the
                    // next title goes to row 9 and row 8 stays blank.
                    Row += 3;
                }
                if (dgErrWarn != null && dgErrWarn.Rows.Count > 0)
                {
                    newWS.Cells[Row, 1] = "XBRL Errors";
                    newWS.Range["A" + Row, "D" + Row].Font.Size = 14;
                    newWS.Range["A" + Row, "D" + Row].Font.Bold = true;
                    // This section moves Row past its title, unlike the others. The header sits
                    // directly below the title, and data starts two rows below the header, so one
                    // empty row separates them.
                    Row++;
                    newWS.Cells[Row, 1] = "S/N";
                    newWS.Cells[Row, 2] = "ELR with Element Name";
                    newWS.Cells[Row, 3] = "Detailed Error Description";
                    newWS.Cells[Row, 4] = "Cateogory";
                    newWS.Range["A" + Row, "D" + Row].Font.Size = 12;
                    newWS.Range["A" + Row, "D" + Row].Font.Bold = true;
                    for (int r = 0; r < dgErrWarn.Rows.Count; r++)
                    {
                        for (int c = 0; c < dgErrWarn.Columns.Count; c++)
                        {
                            Range rg = newWS.Range[ExtensionMethods.Chr(c + 1) + (Row + 2)];
                            if (c == 1)
                            {
                                // Only the second grid column is read as a tree cell. Its node is
                                // expanded before the value is read, and the node's level decides
                                // indentation, bolding and hyperlinks.
                                TreeViewDataGrid.TreeGridCell tDgr = (TreeViewDataGrid.TreeGridCell)(dgErrWarn[c, r]);
                                TreeViewDataGrid.TreeGridNode tT = tDgr.OwningNode;
                                tT.Expand();
                                string s = string.Empty;
                                // Indents by two spaces for each level above 1, so level 1 gets
                                // none and level 3 gets four spaces.
                                for (int i = 1; i < tDgr.Level; i++)
                                {
                                    s += "  ";
                                }
                                // Only levels deeper than 2 can become hyperlinks.
                                if (tDgr.Level > 2)
                                {
                                    string strHref = tDgr.Value.ToNullString();
                                    if (strHref != null && strHref != string.Empty)
                                    {
                                        string[] arr = strHref.Split(':');
                                        // Links only a value with exactly one colon. Every colon
                                        // becomes "!" to form a sheet!cell target, so "Sheet1:A5"
                                        // links to "Sheet1!A5". A non-empty value with zero or
                                        // several colons leaves the cell unwritten.
                                        if (arr.Length == 2)
                                        {
                                            strHref = strHref.Replace(':', '!');
                                            // The hyperlink is anchored on Application.Selection,
                                            // so the target cell must be selected first or the
                                            // link lands on whatever cell was selected before.
                                            rg.Select();
                                            newWS.Hyperlinks.Add(CommonData._WORKBOOK.Application.Selection, "", strHref, "", s + strHref);
                                        }
                                    }
                                    else
                                    {
                                        // Here the value was null or empty, so the cell gets only
                                        // the indent plus the grid value.
                                        rg.Value2 = s + (dgErrWarn[c, r].Value).ToNullString();
                                    }
                                }
                                else if (tDgr.Level == 1)
                                {
                                    // Level 1 rows are bolded and written without indentation.
                                    rg.Font.Bold = true;
                                    rg.Value2 = s + (dgErrWarn[c, r].Value).ToNullString();
                                }
                                else
                                {
                                    rg.Value2 = s + (dgErrWarn[c, r].Value).ToNullString();
                                }
                            }
                            else
                            {
                                rg.Value2 = (dgErrWarn[c, r].Value).ToNullString();
                            }

                        }
                        Row++;
                    }
                    Row += 3;
                }
                // Laid out like the general errors section, with the tree-cell handling of column
                // two used in the XBRL section.
                if (dgFormErr != null && dgFormErr.Rows.Count > 0)
                {
                    newWS.Cells[Row, 1] = "Formula Errors";
                    newWS.Range["A" + Row, "D" + Row].Font.Size = 14;
                    newWS.Range["A" + Row, "D" + Row].Font.Bold = true;
                    newWS.Cells[Row + 1, 1] = "S/N";
                    newWS.Cells[Row + 1, 2] = "Expression";
                    newWS.Cells[Row + 1, 3] = "Error Description";
                    newWS.Cells[Row + 1, 4] = "Formula ID";
                    newWS.Range["A" + (Row + 1), "D" + (Row + 1)].Font.Size = 12;
                    newWS.Range["A" + (Row + 1), "D" + (Row + 1)].Font.Bold = true;
                    for (int r = 0; r < dgFormErr.Rows.Count; r++)
                    {
                        for (int c = 0; c < dgFormErr.Columns.Count; c++)
                        {
                            Range rg = newWS.Range[ExtensionMethods.Chr(c + 1) + (Row + 2)];
                            if (c == 1)
                            {
                                TreeViewDataGrid.TreeGridCell tDgr = (TreeViewDataGrid.TreeGridCell)(dgFormErr[c, r]);
                                TreeViewDataGrid.TreeGridNode tT = tDgr.OwningNode;
                                tT.Expand();
                                string s = string.Empty;
                                for (int i = 1; i < tDgr.Level; i++)
                                {
                                    s += "  ";
                                }
                                if (tDgr.Level > 2)
                                {
                                    string strHref = tDgr.Value.ToNullString();
                                    if (strHref != null && strHref != string.Empty)
                                    {
                                        // Unlike the XBRL section, any colon is enough for a link,
                                        // and a value without one is still written as indented
                                        // text.
                                        if (strHref.Contains(":"))
                                        {
                                            strHref = strHref.Replace(':', '!');
                                            rg.Select();
                                            newWS.Hyperlinks.Add(CommonData._WORKBOOK.Application.Selection, "", strHref, "", s + strHref);
                                        }
                                        else
                                            rg.Value2 = s + strHref;
                                    }
                                    else
                                    {
                                        rg.Value2 = s + (dgFormErr[c, r].Value).ToNullString();
                                    }
                                }
                                else if (tDgr.Level == 1)
                                {
                                    rg.Font.Bold = true;
                                    rg.Value2 = s + (dgFormErr[c, r].Value).ToNullString();
                                }
                                else
                                {
                                    rg.Value2 = s + (dgFormErr[c, r].Value).ToNullString();
                                }
                            }
                            else
                            {
                                rg.Value2 = (dgFormErr[c, r].Value).ToNullString();
                            }

                        }
                        Row++;
                    }
                    Row += 3;
                }
                // Same layout and link rules as the formula errors section, with a different title
                // and a "Formula Id" header.
                if (dgFormWarn != null && dgFormWarn.Rows.Count > 0)
                {
                    newWS.Cells[Row, 1] = "Formula Warnings";
                    newWS.Range["A" + Row, "D" + Row].Font.Size = 14;
                    newWS.Range["A" + Row, "D" + Row].Font.Bold = true;
                    newWS.Cells[Row + 1, 1] = "S/N";
                    newWS.Cells[Row + 1, 2] = "Expression";
                    newWS.Cells[Row + 1, 3] = "Error Description";
                    newWS.Cells[Row + 1, 4] = "Formula Id";
                    newWS.Range["A" + (Row + 1), "D" + (Row + 1)].Font.Size = 12;
                    newWS.Range["A" + (Row + 1), "D" + (Row + 1)].Font.Bold = true;
                    for (int r = 0; r < dgFormWarn.Rows.Count; r++)
                    {
                        for (int c = 0; c < dgFormWarn.Columns.Count; c++)
                        {
                            Range rg = newWS.Range[ExtensionMethods.Chr(c + 1) + (Row + 2)];
                            if (c == 1)
                            {
                                TreeViewDataGrid.TreeGridCell tDgr = (TreeViewDataGrid.TreeGridCell)(dgFormWarn[c, r]);
                                TreeViewDataGrid.TreeGridNode tT = tDgr.OwningNode;
                                tT.Expand();
                                string s = string.Empty;
                                for (int i = 1; i < tDgr.Level; i++)
                                {
                                    s += "  ";
                                }
                                if (tDgr.Level > 2)
                                {
                                    string strHref = tDgr.Value.ToNullString();
                                    if (strHref != null && strHref != string.Empty)
                                    {
                                        if (strHref.Contains(":"))
                                        {
                                            strHref = strHref.Replace(':', '!');
                                            rg.Select();
                                            newWS.Hyperlinks.Add(CommonData._WORKBOOK.Application.Selection, "", strHref, "", s + strHref);
                                        }
                                        else
                                            rg.Value2 = s + strHref;
                                    }
                                    else
                                    {
                                        rg.Value2 = s + (dgFormWarn[c, r].Value).ToNullString();
                                    }
                                }
                                else if (tDgr.Level == 1)
                                {
                                    rg.Font.Bold = true;
                                    rg.Value2 = s + (dgFormWarn[c, r].Value).ToNullString();
                                }
                                else
                                {
                                    rg.Value2 = s + (dgFormWarn[c, r].Value).ToNullString();
                                }
                            }
                            else
                            {
                                rg.Value2 = (dgFormWarn[c, r].Value).ToNullString();
                            }

                        }
                        Row++;
                    }
                    Row += 3;
                }
                // Sets every row to 15 first, then raises rows 1 and 2 to 65 and 30 for the title
                // area; reversing the order would flatten the title rows.
                newWS.Rows.EntireRow.RowHeight = 15;
                Range rgRow = newWS.Range["A1"];
                rgRow.EntireRow.RowHeight = 65;
                rgRow = newWS.Range["A2"];
                rgRow.EntireRow.RowHeight = 30;
                // Runs only when every section was written without an exception.
                Startup.LockAllSheets(newWS.Name);
            }
            catch (Exception ex)
            {
                // Any failure inside the try, including one from the Excel interop calls, is shown
                // to the user rather than thrown to the caller.
                MessageBox.Show(ex.Message);
            }
            // Runs whether or not the try completed, since the catch does not rethrow.
            objStartup.Protect();
        }
    }

}
