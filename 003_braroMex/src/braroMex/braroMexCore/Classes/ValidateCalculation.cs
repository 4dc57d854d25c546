using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.Excel;

namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// Checks the calculation formulas of a generated sheet (the locked, coloured total cells CalcCell reads)
    /// </summary>
    class ValidateCalculation
    {
        #region Methods

        /// <summary>
        /// A calculation formula that adds cells outside its layout's table cannot hold (its rows or columns were not generated):
        /// such a cell keeps its present value, loses the formula and is opened for input.
        /// </summary>
        public void ValidateAll(Worksheet ws)
        {
            SheetDetails sheet = new SheetEditorBL().GetSheetDetails(ws.Name, true, true);
            foreach (LayoutDetails lyt in sheet.Layouts)
            {
                Placeholder table = lyt.TablePlaceholder;
                if (string.IsNullOrEmpty(table.StartCol) || string.IsNullOrEmpty(table.EndCol))
                    continue;
                for (int row = table.StartRow; row <= table.EndRow; row++)
                {
                    for (int col = table.StartCol.Asc(); col <= table.EndCol.Asc(); col++)
                    {
                        Range cell = ws.get_Range(col.Chr() + row);
                        List<CalcCell> parts = CalcCell.GetCalculationCells(cell);
                        if (parts == null || parts.TrueForAll(p => IsInTable(p, table)))
                            continue;
                        object value = cell.Value2;
                        cell.Formula = string.Empty;
                        cell.Value2 = value;
                        cell.Locked = false;
                    }
                }
            }
        }

        private static bool IsInTable(CalcCell part, Placeholder table)
        {
            return part.Row >= table.StartRow && part.Row <= table.EndRow &&
                part.Column.Asc() >= table.StartCol.Asc() && part.Column.Asc() <= table.EndCol.Asc();
        }

        #endregion
    }
}
