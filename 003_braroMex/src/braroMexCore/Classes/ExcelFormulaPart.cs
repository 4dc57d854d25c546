/*
 * Builds Excel formula text that adds up weighted cells, such as "=2*A7+0.5*C7", with either the
 * row or the column fixed across every part.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel.Design;
using Microsoft.Office.Interop.Excel;
using System.Xml.Serialization;





namespace braroMex.braroMexCore.Classes
{
    class ExcelFormulaPart
    {
        public double weight;
        public string Col;
        public int Row;

        /// <summary>
        /// Uses each part's Col and ignores its Row; parts (2,"A") and (0.5,"C") with row 7 give
        /// "=2*A7+0.5*C7".
        /// </summary>
        public static string GetFormulaByRow(List<ExcelFormulaPart> xlFormlParts , int row)
        {
            // An empty list gives an empty string, not "=".
            if (xlFormlParts.Count == 0)
                return "";
            string fr = "=";
            for (int i = 0; i < xlFormlParts.Count; i++)
            {
                if (i > 0)
                    fr += "+";
                fr += xlFormlParts[i].weight + "*" + xlFormlParts[i].Col + row;
            }
            return fr;
        }
        /// <summary>
        /// Mirrors GetFormulaByRow: uses each part's Row with the given column and ignores its Col.
        /// </summary>
        public static string GetFormulaByColumn(List<ExcelFormulaPart> xlFormlParts, string  col)
        {
            if (xlFormlParts.Count == 0)
                return "";
            string fr = "=";
            for (int i = 0; i < xlFormlParts.Count; i++)
            {
                if (i > 0)
                    fr += "+";
                fr += xlFormlParts[i].weight + "*" + col + xlFormlParts[i].Row;
            }
            return fr;
        }
    }
}
