/*
 * Copies the grids of a form into a new workbook in the add-in's Excel application. FindGrids
 * collects each DataGridView under the form, depth first. ExportToExcel writes every grid onto a
 * single sheet named after the form, one grid after another, then activates the workbook.
 */
using System;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;
using braroMex.braroMexCore.Classes;

namespace braroMex.IXVIVEL.Utility
{
    /// <summary>
    /// Writes the questions and answers a screen's grids show into a new workbook (a sheet per grid: the question, the answer)
    /// </summary>
    public class ActionExportToExcel
    {
        #region Methods

        /// <summary>
        /// Exports the grids of the form: only the rows shown (visibleRowsOnly), with or without the questions not answered
        /// </summary>
        public void ExportToExcel(Form form, bool visibleRowsOnly, bool answeredOnly)
        {
            // The new workbook goes into the application of CommonData._WORKBOOK, so that workbook
            // has to be set before this call.
            Excel.Workbook book = CommonData._WORKBOOK.Application.Workbooks.Add(Type.Missing);
            Excel.Worksheet sheet = book.Worksheets[1] as Excel.Worksheet;
            int row = 1;
            // Excel limits sheet names to 31 characters, so longer titles are cut; an empty title
            // gives "Export".
            sheet.Name = string.IsNullOrEmpty(form.Text) ? "Export" : (form.Text.Length > 31 ? form.Text.Substring(0, 31) : form.Text);
            // Each grid is one block on the sheet: a header row, its data rows, then a blank row.
            foreach (DataGridView dg in FindGrids(form))
            {
                for (int col = 0; col < dg.Columns.Count; col++)
                {
                    (sheet.Cells[row, col + 1] as Excel.Range).Value2 = dg.Columns[col].HeaderText;
                }
                row++;
                foreach (DataGridViewRow gridRow in dg.Rows)
                {
                    if ((visibleRowsOnly && !gridRow.Visible) || gridRow.IsNewRow)
                        continue;
                    // The last column is read as the answer; an empty formatted answer counts as
                    // unanswered.
                    if (answeredOnly && string.IsNullOrEmpty(Convert.ToString(gridRow.Cells[dg.Columns.Count - 1].FormattedValue)))
                        continue;
                    for (int col = 0; col < dg.Columns.Count; col++)
                    {
                        // An image column's cell is left empty but keeps its place, so the headers
                        // stay in line.
                        if (dg.Columns[col] is DataGridViewImageColumn)
                            continue;
                        (sheet.Cells[row, col + 1] as Excel.Range).Value2 = Convert.ToString(gridRow.Cells[col].FormattedValue);
                    }
                    row++;
                }
                row++;
            }
            book.Activate();
        }

        /// <summary>
        /// Grids nested inside a grid are not looked for.
        /// </summary>
        private static System.Collections.Generic.List<DataGridView> FindGrids(Control parent)
        {
            System.Collections.Generic.List<DataGridView> grids = new System.Collections.Generic.List<DataGridView>();
            foreach (Control control in parent.Controls)
            {
                if (control is DataGridView)
                    grids.Add((DataGridView)control);
                else
                    grids.AddRange(FindGrids(control));
            }
            return grids;
        }

        #endregion
    }
}
