/*
 * Drops values from a TX Text Control table onto Excel worksheet cells for the HTML editor form,
 * using the form's shared `ws` worksheet and `IsDocumentDirty` flag. `AddCellValue` finds the
 * layout that holds the target cell. Inside the layout's table it adds the dropped number to the
 * cell's existing number; elsewhere it appends the text to label or serial placeholders. A failed
 * drop turns the source cell orange. `ConcatenateForChildLayout` uses `FetchListFromDatatable` to
 * get per-column totals from a drag table and adds them, one by one, across a row range of the
 * `#PRIM#` placeholder. `Clean1stCell` collapses whitespace in text-control cells.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TXTextControl;
using braroMex.IXVIVEL.Utility;
using braroMex.braroMexCore.Classes;
using O = Microsoft.Office.Interop.Excel;


namespace braroMex.IXVIVEL.UI.Forms
{
    /// <summary>
    /// Form to Edit the Html
    /// </summary>
    public partial class FrmHtmlEditor : Form
    {
        #region Private Methods

        /// <summary>
        /// Concatenate the value with the existing for Child layouts. For PE -->Schedule BP08_2_1 and 2_2
        /// </summary>
        /// <param name="isNotesColumn">If is notes column</param>
        /// <param name="Target">Target Excel Range</param>
        /// <param name="autoTagObject">Auto Tag Object</param>
        /// <param name="dtDrag">Drag datatable</param>
        /// <param name="lytMaster">Master layout</param>
        private void ConcatenateForChildLayout(bool isNotesColumn, O.Range Target, ActionAutoTag autoTagObject, DataTable dtDrag, braroMexCore.Classes.LayoutDetails lytMaster)
        {
            // When `isNotesColumn` is true, `selectedColumn` is 2 and the call below passes 3 as
            // the start column; otherwise it passes 1, so the column totals begin after the
            // leading columns.
            var selectedColumn = Convert.ToBoolean(isNotesColumn) ? 2 : 1;
            var lytObject = GetPlaceHolder(lytMaster, "#PRIM#");
            // Gets the row-wise range of the `#PRIM#` placeholder for the target row; each cell in
            // it receives one column total, in order.
            var cellRange = GetTableRangeOnlyRowWise(lytObject, Target, ws, lytMaster);
            var lstCalculations = FetchListFromDatatable(dtDrag, (isNotesColumn) ? (selectedColumn + 1) : selectedColumn);
            // `iCnt` indexes into the totals list and advances only for non-null cells, so totals
            // stay aligned with the cells actually written.
            var iCnt = 0;
            foreach (O.Range cells in cellRange.Cells)
            {
                if (cells != null)
                {
                    decimal cAmt = 0;
                    // The existing cell is addressed by column letter plus row; if its value does
                    // not parse, `TryParse` leaves `cAmt` at 0, so the total is written as is.
                    decimal.TryParse(ws.get_Range((ExtensionMethods.Chr(cells.Column) + cells.Row)).Value2.ToNullString(), out cAmt);
                    // The loop stops once the totals run out: with 3 totals and 5 cells, the first
                    // three cells are updated and the loop breaks at the fourth.
                    if (lstCalculations.Count >= iCnt + 1)
                    {
                        decimal cCalc = 0;
                        decimal.TryParse(lstCalculations[iCnt], out cCalc);
                        // The sum goes back to the same cell as a string, so repeated drops keep
                        // adding to the running value.
                        ws.get_Range((ExtensionMethods.Chr(cells.Column) + cells.Row)).Value2 = (cAmt + cCalc).ToString();
                    }
                    else
                    {
                        break;
                    }
                    iCnt++;
                }
            }
        }

        /// <summary>
        /// To Fetch list of values from the drag datatable starting from a column
        /// </summary>
        /// <param name="dt">Drag datatable</param>
        /// <param name="figStart">Start column</param>
        /// <returns>List of values</returns>
        private List<string> FetchListFromDatatable(DataTable dt, int figStart)
        {
            // Returns one string per column from `figStart` to the last column; if `figStart` is
            // at or past `Columns.Count`, the list is empty.
            var result = new List<string>();
            for (int i = figStart; i < dt.Columns.Count; i++)
            {
                var amt = new Decimal();
                var res = new Decimal();

                // Sums every row of the column. Values that don't parse, including `DBNull`
                // (converted to an empty string), add 0: the rows "10", "abc" and "5.5" give
                // "15.5".
                foreach (DataRow item in dt.Rows)
                {
                    Decimal.TryParse(System.Convert.ToString(item[i]), out amt);
                    res += amt;
                }
                result.Add(res.ToString());
            }
            return result;
        }

        /// <summary>
        /// To check if the company/Trust label is locked
        /// </summary>
        /// <param name="ws">Worksheet</param>
        /// <param name="Target">Target range</param>
        /// <param name="autoTagObject">Auto tag object</param>
        /// <returns>If Company/trust label is locked</returns>
        private bool IsCompanyLabelLocked(O.Worksheet ws, O.Range Target, ActionAutoTag autoTagObject)
        {
            O.Range TargetCompany;
            // Finds the `#PRMUSRLBL#` placeholder cell that belongs to the target, and its
            // `Locked` state decides the result.
            TargetCompany = autoTagObject.GetTargetPlaceholderForCell(ws, Target, "#PRMUSRLBL#");
            if (TargetCompany.Locked)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Clean additional spaces for the first textcontrol cell
        /// </summary>
        /// <param name="cells">Textcontrol cells</param>
        private void Clean1stCell(List<TableCell> cells)
        {
            // Every cell in the list is processed, not only the first one.
            var sBuilder = new System.Text.StringBuilder();
            foreach (var c in cells)
            {
                if (!string.IsNullOrEmpty(c.Text))
                {
                    // A fresh builder for each cell keeps one cell's words from carrying into the
                    // next.
                    sBuilder = new System.Text.StringBuilder();
                    // Newlines, carriage returns and tabs become spaces before trimming, so
                    // line-broken text becomes a single line.
                    c.Text = c.Text.Replace("\n", " ").Replace("\r", " ").Replace("\t", " ").Trim();
                    // After the trim, a space can only be internal. Splitting with
                    // `RemoveEmptyEntries` and rejoining collapses runs of spaces: "a \r\n b"
                    // becomes "a b".
                    if (c.Text.IndexOf(" ") > 0)
                    {
                        foreach (var ch in c.Text.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                        {
                            sBuilder.Append(ch);
                            sBuilder.Append(" ");
                        }
                        if (!string.IsNullOrEmpty(sBuilder.ToString()))
                        {
                            c.Text = sBuilder.ToString().Trim();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Add value to the Excel range
        /// </summary>
        /// <param name="cells">Textcontrol cells</param>
        /// <param name="Target">Target Excel range</param>
        /// <returns>True/False</returns>
        private bool AddCellValue(List<TableCell> cells, O.Range Target)
        {
            // Calls `Application.Undo` once per cell in `Target` before the computed value is
            // written; any exception from undo is ignored so the drop still goes ahead.
            try
            {
                foreach (O.Range c in Target)
                {
                    c.Application.Undo();
                }
            }
            catch
            {
            }

            braroMexCore.Classes.LayoutDetails lay = null;

            try
            {
                // Indexing `cells[0]` on an empty list throws, and the outer catch then shows the
                // error and returns false.
                if (cells[0].Length >= 0)
                {
                    // Bind Data to Variables
                    var sebl = new braroMexCore.Classes.SheetEditorBL();
                    // The sheet details and layouts come from the form's worksheet name; the
                    // layout is looked up by the target's column letter and row.
                    var shtDtls = sebl.GetSheetDetails(ws.Name, true, true);

                    var lebl = new braroMexCore.Classes.LayoutEditorBL();
                    var lytList = shtDtls.Layouts;
                    lay = lebl.GetLayoutForCell(ExtensionMethods.Chr(Target.Column), Target.Row, ref lytList);

                    // The target must fall inside the layout's table placeholder, bounds
                    // inclusive, with column letters converted by `Asc`. For example, with
                    // StartCol "C" and EndCol "F", column 4 qualifies when the row is also in
                    // range.
                    if (lay != null && lay.TablePlaceholder.EndRow >= Target.Row && lay.TablePlaceholder.StartRow <= Target.Row && ExtensionMethods.Asc(lay.TablePlaceholder.EndCol) >= Target.Column && (ExtensionMethods.Asc(lay.TablePlaceholder.StartCol) <= Target.Column))
                    {
                        //Check if numeric
                        if (!CommonUtilExcel.CheckTargetDataTypeISNumeric(Target, ws))
                        {
                            // A non-numeric target cell rejects the drop: the source cell turns
                            // orange, but true is returned and the document is not marked dirty.
                            cells[0].CellFormat.BackColor = Color.Orange;
                            return true;
                        }

                        //paste the numeric value

                        bool isPercentage = false;
                        string cVal = cells[0].Text;

                        if (!string.IsNullOrEmpty(cVal))
                        {
                            //Trim
                            cVal = cVal.Trim();

                            //Replace % in PE Schedule2_1
                            if (cVal.IndexOf("%") > 0)
                            {
                                cVal = cVal.Replace("%", string.Empty);
                                isPercentage = true;
                            }
                            // Parentheses mean a negative amount: "(1,200)" becomes "-1,200",
                            // which the default decimal parse accepts as -1200 where comma is the
                            // group separator.
                            if ((cVal.IndexOf("(") >= 0 || cVal.IndexOf(")") > 0))
                            {
                                cVal = cVal.Replace("(", string.Empty).Replace(")", string.Empty);
                                cVal = "-" + cVal;
                            }
                        }
                        decimal amt;
                        // Text that still fails to parse leaves the target untouched and turns the
                        // source cell orange.
                        if (decimal.TryParse(cVal, out amt))
                        {
                            //Concatenate existing value
                            var existVal = Convert.ToString(Target.Value2);
                            decimal eVal;
                            decimal.TryParse(existVal, out eVal);
                            // A percent-formatted cell stores a fraction, so it is scaled to match
                            // the dropped percent: an existing 0.25 plus a drop of "10%" gives 35,
                            // written as "35%".
                            if (isPercentage && Convert.ToString(Target.NumberFormat).Contains("%"))
                            {
                                eVal *= 100;
                            }
                            // An existing value that doesn't parse counts as 0, so the dropped
                            // amount replaces it.
                            amt += eVal;

                            if (!isPercentage)
                            {
                                Target.Value2 = amt.ToString();
                            }
                            else
                            {
                                Target.Value2 = amt.ToString() + "%";
                            }

                            //Remove Footnote on paste of tranlog amount
                            try
                            {
                                var fnBL = new braroMexCore.Classes.FootNotesBL(true);
                                // Sheets are unlocked so the footnote for the target cell can be
                                // deleted; the finally block relocks them even when the delete
                                // throws.
                                Startup.UnlockAllSheets(ws.Name);
                                fnBL.DeleteFootNote(Target.Row, Target.Column.Chr(), ref ws);
                            }
                            catch
                            {
                                //Catch error if any Footnote not Found
                            }
                            finally
                            {
                                Startup.LockAllSheets(ws.Name);
                            }
                        }
                        else
                        {
                            cells[0].CellFormat.BackColor = Color.Orange;
                        }

                    }
                    else if (lay != null)// Format for partnership details
                    {

                        // Outside the table area, the drop is treated as label text and only fills
                        // the `#PRMUSRLBL#`, `#DIMUSRLBL#` or `#SERIAL#` placeholder that contains
                        // the target.
                        var lytMaster = lay;

                        // PRIMARY SHARING RATION
                        var lblBP_01_03 = GetPlaceHolder(lytMaster, "#PRMUSRLBL#");
                        var lblSerial = GetPlaceHolder(lytMaster, "#SERIAL#");
                        if (lblBP_01_03 != null)
                        {
                            if (lblBP_01_03.EndRow >= Target.Row && lblBP_01_03.StartRow <= Target.Row && ExtensionMethods.Asc(lblBP_01_03.EndCol) >= Target.Column && (ExtensionMethods.Asc(lblBP_01_03.StartCol) <= Target.Column))
                            {
                                //Concatenate
                                var cVal = Convert.ToString(Target.Value2);
                                if (!string.IsNullOrEmpty(cVal))
                                {
                                    if (!string.IsNullOrEmpty(cells[0].Text))
                                    {
                                        // Existing label text is kept and the new text is appended
                                        // with " | ": "A" plus " B " gives "A | B".
                                        cVal = cVal + " | " + (cells[0].Text).Trim();
                                        Target.Value2 = cVal;
                                    }
                                }
                                else
                                {
                                    if (!string.IsNullOrEmpty(cells[0].Text))
                                    {
                                        // An empty target simply takes the trimmed dropped text;
                                        // empty dropped text changes nothing.
                                        Target.Value2 = (cells[0].Text).Trim();
                                    }
                                }
                            }
                        }

                        // DIRECTOR NAME AND DIN
                        lblBP_01_03 = GetPlaceHolder(lytMaster, "#DIMUSRLBL#");
                        if (lblBP_01_03 != null)
                        {
                            if (lblBP_01_03.EndRow >= Target.Row && lblBP_01_03.StartRow <= Target.Row && ExtensionMethods.Asc(lblBP_01_03.EndCol) >= Target.Column && (ExtensionMethods.Asc(lblBP_01_03.StartCol) <= Target.Column))
                            {
                                //Concatenate
                                var cVal = Convert.ToString(Target.Value2);
                                if (!string.IsNullOrEmpty(cVal))
                                {
                                    if (!string.IsNullOrEmpty(cells[0].Text))
                                    {
                                        cVal = cVal + " | " + (cells[0].Text).Trim();
                                        Target.Value2 = cVal;
                                    }
                                }
                                else
                                {
                                    if (!string.IsNullOrEmpty(cells[0].Text))
                                    {
                                        Target.Value2 = (cells[0].Text).Trim();
                                    }
                                }
                            }
                        }

                        // SERIAL NUMBER
                        if (lblSerial != null)
                        {
                            if (lblSerial.EndRow >= Target.Row && lblSerial.StartRow <= Target.Row && ExtensionMethods.Asc(lblSerial.EndCol) >= Target.Column && (ExtensionMethods.Asc(lblSerial.StartCol) <= Target.Column))
                            {
                                //Concatenate
                                var cVal = Convert.ToString(Target.Value2);
                                if (!string.IsNullOrEmpty(cVal))
                                {
                                    if (!string.IsNullOrEmpty(cells[0].Text))
                                    {
                                        // Serial numbers are joined with a bare comma: "1" plus
                                        // "2" gives "1,2".
                                        cVal = cVal + "," + (cells[0].Text).Trim();
                                        Target.Value2 = cVal;
                                    }
                                }
                                else
                                {
                                    if (!string.IsNullOrEmpty(cells[0].Text))
                                    {
                                        Target.Value2 = (cells[0].Text).Trim();
                                    }
                                }
                            }
                        }
                    }
                }

                // When no layout matches the target, the drop is rejected: the source cell turns
                // orange, an error message is shown and false is returned.
                if (lay == null)
                {
                    if (cells != null && cells.Count > 0)
                    {
                        cells[0].CellFormat.BackColor = Color.Orange;
                    }
                    MsgBox.Show(MessageResource.BP02_03_EM06, MessageBoxIcon.Error);
                    return false;
                }

                // Reached after any handled drop inside a layout, including one that is only
                // flagged orange, so the document is marked as changed.
                IsDocumentDirty = true;
            }
            catch
            {
                // Any exception inside the processing, such as an empty `cells` list or a failed
                // sheet lookup, flags the source cell, marks the document dirty, shows the error
                // and returns false.
                if (cells != null && cells.Count > 0)
                {
                    cells[0].CellFormat.BackColor = Color.Orange;
                }
                IsDocumentDirty = true;
                MsgBox.Show(MessageResource.BP02_03_EM06, MessageBoxIcon.Error);
                return false;
            }

            return true;
        }

        #endregion
    }
}
