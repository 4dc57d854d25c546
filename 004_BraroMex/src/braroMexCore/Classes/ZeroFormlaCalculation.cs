/*
 * Follows the chain of cell references behind a formula along one row or column of a sheet, and
 * checks whether the cells it ends at hold values. GetRelatedFormula splits a formula into terms
 * and maps each term's last factor to a column (horizontal case) or a row (vertical case) on the
 * fixed row or column. It recurses through cells that themselves hold formulas and collects only
 * the leaf columns or rows. CheckIfChildCellContains0 then reads those collected cells.
 */
using System;
using Microsoft.Office.Interop.Excel;
using System.Collections.Generic;

namespace braroMex.braroMexCore.Classes
{
    class ZeroFormulaCalculation
    {
        public const char Plus = '+';
        public const char Multiplier = '*';

        public static string GetFormulaForCell(ref Range tmpRng, bool isPrPlcHor)
        {
            string tmpFormula = string.Empty;
            // Only locked cells whose formula text starts with = count as formula cells; any other
            // cell gives string.Empty, which the caller treats as a leaf.
            if(Convert.ToBoolean(tmpRng.Locked) == true)
            {
                string formula = tmpRng.Formula.ToNullString();
                if (null != formula && formula.StartsWith("="))
                {
                    tmpFormula = formula;
                }
            }
            return tmpFormula;
        }

        public static void GetRelatedFormula(string formstr, Worksheet ws, ref List<string> formCells, bool isPrPlcHor, string fixedRowOrCol)
        {
            // Only + and * act as separators, and for each + term only the last *-separated factor
            // is used: for A1+B1*C1 the factors examined are A1 and C1.
            string[] strFormulaArr = formstr.Split(Plus);

            foreach (string formulaPart in strFormulaArr)
            {
                string[] strFormulaArr1 = formulaPart.Split(Multiplier);

                string columnName = string.Empty;
                Range tmpRng = null;
                if (isPrPlcHor == true)
                {
                    columnName = strFormulaArr1[strFormulaArr1.Length - 1].GetColumnFromCellAddress();
                    tmpRng = ws.get_Range(columnName + fixedRowOrCol, Type.Missing);
                }
                else
                {
                    int rowNumber = strFormulaArr1[strFormulaArr1.Length - 1].GetRowFromCellAddress();
                    columnName = rowNumber.ToString();
                    tmpRng = ws.get_Range(fixedRowOrCol + columnName, Type.Missing);
                }

                bool addCoulmn = true;
                string formlastr = GetFormulaForCell(ref tmpRng, isPrPlcHor);
                if (false == string.IsNullOrEmpty(formlastr))
                {
                    addCoulmn = false;
                    // The leading = is removed before recursing so that the nested formula splits
                    // the same way as the outer one.
                    formlastr = formlastr.Substring(1);

                    GetRelatedFormula(formlastr, ws, ref formCells, isPrPlcHor, fixedRowOrCol);
                }

                if (true == addCoulmn)
                {
                    // Duplicates are skipped, so each column or row appears once in formCells, in
                    // the order it was first seen.
                    if (false == formCells.Contains(columnName))
                        formCells.Add(columnName);
                }
            }
        }

        public static bool CheckIfChildCellContains0(Worksheet ws, List<string> formlCells, string fixedRowOrCol, bool isPrPlcHor)
        {
            foreach (var cellName in formlCells)
            {
                string cellVal = null;
                if (isPrPlcHor == true)
                {
                    cellVal = ws.get_Range(cellName + fixedRowOrCol, Type.Missing).Value2.ToNullString();
                }
                else
                {
                    cellVal = ws.get_Range(fixedRowOrCol + cellName, Type.Missing).Value2.ToNullString();
                }

                // Returns true at the first listed cell whose Value2 text is non-empty; an empty
                // list, or cells that are all empty, give false.
                if (false == string.IsNullOrEmpty(cellVal)) return true;
            }

            return false;
        }
    }
}
