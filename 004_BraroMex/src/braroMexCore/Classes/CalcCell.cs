/*
 * Turns a simple additive Excel formula into a list of referenced cells, each with a signed
 * multiplier. GetCalculationCells reads the range's formula and accepts only qualifying cells. It
 * splits the formula into '+' and '-' terms and builds one CalcCell per term; anything that does
 * not qualify returns null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Excel;

namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// One formula term: the referenced column and row plus the factor applied to it (1, -1 or a
    /// leading coefficient).
    /// </summary>
    class CalcCell
    {
        public string Column { get; set; }
        public int Row { get; set; }
        public Double Multiplier { get; set; }

        public static List<CalcCell> GetCalculationCells(Microsoft.Office.Interop.Excel.Range rng)
        {
            string s = "";
            // If reading the formula throws, the empty catch leaves s empty, so the method ends by
            // returning null.
            try
            {
                s = rng.Formula.ToString();
            }
            catch { }

            if (s != null && s != "")
            {
                if (s.StartsWith("="))
                {
                    // Only locked pale-blue cells qualify, and formulas containing IF, ':' ranges,
                    // '!' sheet references or '$' addresses are rejected.
                    if (Convert.ToBoolean(rng.Locked) == true && (int)rng.Interior.ColorIndex == (int)ExcelColor2003.PaleBlue && s.IndexOf("if(", StringComparison.OrdinalIgnoreCase) < 0 && !s.Contains(":") && !s.Contains("!") && !s.Contains("$"))
                    {
                        // Splitting on '+' and then on '-' keeps the minus on each subtracted
                        // term, so "=A1+2*B3-C4" becomes "=A1", "2*B3", "-C4".
                        string[] arr1 = s.Split('+');
                        List<string> part2 = new List<string>();
                        foreach (string xx in arr1)
                        {
                            string[] d = xx.Split('-');
                            if (d.Length > 1 && d[0] != "")
                            {
                                // For a formula like "=-A1" the lone "=" piece is dropped and only
                                // "-A1" is kept.
                                if (!string.IsNullOrEmpty(d[0]) && d[0] != "=")
                                {
                                    part2.Add(d[0]);
                                }

                                for (int i = 1; i < d.Length; i++)
                                {
                                    part2.Add("-" + d[i]);
                                }

                            }
                            else
                            {
                                // Terms without '-', or starting with '-' as in "=A1+-B2", are
                                // kept whole.
                                part2.Add(xx);
                            }
                        }


                        List<CalcCell> li = new List<CalcCell>();
                        #region LoopCell calcs

                        foreach (var x in part2)
                        {
                            string col = x.GetColumnFromCellAddress();
                            int row = x.GetRowFromCellAddress();

                            // A column over two characters aborts the whole parse with an
                            // exception naming the sheet, cell and formula.
                            if (col.Length > 2)
                            {
                                throw new Exception("Error >> Processing formula for [" + rng.Worksheet.Name + ":" + rng.Column.Chr() + rng.Row + "] Formula:" + s);
                            }
                            double multi = 0;
                            // A coefficient before '*' is parsed with the invariant culture after
                            // stripping '=', so "2*B3" gives 2. Otherwise a '-' means -1 and
                            // anything else 1.
                            if (x.Contains("*") == true)
                            {

                                string[] arr = x.Split('*');
                                multi = Convert.ToDouble(arr[0].Replace("=", String.Empty), System.Globalization.CultureInfo.InvariantCulture);
                            }
                            else
                            {
                                if (x.Contains("-") == true)
                                {
                                    multi = -1;
                                }
                                else
                                {
                                multi = 1;
                                   
                                }
                                   
                           }

                            CalcCell c = new CalcCell();
                            c.Column = col;
                            c.Row = row;
                            c.Multiplier =multi;

                            li.Add(c);


                        }
                        #endregion
                        // For the example above the list holds A1 ×1, B3 ×2 and C4 ×-1.
                        return li;
                    }
                }
            }
            return null;
        }

    }
}
