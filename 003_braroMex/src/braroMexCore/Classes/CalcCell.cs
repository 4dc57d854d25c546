/*
 * Turns a cell's simple additive Excel formula into a list of referenced cells, each with a signed
 * multiplier. It returns null when the formula can't be read, is empty, lacks a leading "=", sits
 * in an unlocked cell or a cell whose interior color index isn't 37, or contains IF(, a colon, "!"
 * or "$". Otherwise it splits the formula on "+" and then "-" into terms, and builds one CalcCell
 * from each term's column, row and multiplier. It throws when a parsed column is longer than two
 * characters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using Excel = Microsoft.Office.Interop.Excel;
using Office = Microsoft.Office.Core;
using vsto = Microsoft.VisualStudio.Tools.Applications.Runtime;
using System.Windows.Forms;

namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// One term of a parsed formula, made up of a column letter string, a row number and the factor
    /// applied to that cell's value.
    /// </summary>
    class CalcCell
    {
       
        string _column;
        public string Column { 
            get { return _column; }
            set { _column = value; }
        }

        int _row;
        public int Row
        {
            get { return _row; }
            set { _row = value; }
        }

        /// <summary>
        /// Holds -1 or 1 for a plain reference, or the numeric factor found beside "*".
        /// </summary>
        double _multiplier;
        /// <summary>
        /// Provades the posibility to define whre the value is negative ot positive
        /// </summary>
        public double Multiplier
        {
            get { return _multiplier; }
            set { _multiplier = value; }
        }

        

        public static List<CalcCell> GetCalculationCells(Excel.Range rng)
        {
            string calculationFormula = "";
            try
            {
                // Any failure while reading Formula leaves the string empty, so the method returns
                // null instead of throwing.
                calculationFormula = rng.Formula.ToString();
            }
            catch
            {
                
            }

            if (calculationFormula == null || calculationFormula == "")
            {
                return null; ;
            }
            else if (calculationFormula.StartsWith("=")==false)
            {
                return null;
            }else if(Convert.ToBoolean(rng.Locked) == false || (int)rng.Interior.ColorIndex != 37)
            {
                /*
                 * Attributes are only allowed if the cell is locked and has color index 37
                 */
                return null;
            }
            else if (
                calculationFormula.ToUpper().Contains("IF(") ||
                calculationFormula.Contains(":") || 
                calculationFormula.Contains( "!") ||
                calculationFormula.Contains("$")
                   
                )
            {
                /*
                 * COMPLEX CALCULATTIONS IS NOT YET SUPPORTED:
                 * WIHCTAR AS CELLS THAT MAY CONTAIN A IF STATEMNT(IF()) OR A RANGE (CELL1:CELL10)
                 */ 
                return null;
            }
            else
            {

                #pragma warning disable CC0025
                // For example, "=A1+B2-C3" splits on "+" into "=A1" and "B2-C3", and the inner
                // loop then turns these into the terms "=A1", "B2" and "-C3".
                string[] formulaToAssables = calculationFormula.Split("+".ToCharArray());
                #pragma warning restore CC0025


                List<string> formulaFixedList = new List<string>();
                foreach (string formulaToAssable in formulaToAssables)
                {
                    //WORKAROUND FOR REDUCTION
                    #pragma warning disable CC0025
                    string[] splitted = formulaToAssable.Split("-".ToCharArray());
                    #pragma warning restore CC0025                    
                    // A leading "=" before a minus, as in "=-A1", gives the parts "=" and "A1".
                    // The "=" is dropped and "-A1" is kept. A term such as "-C3" has an empty
                    // first part, so it is added unchanged.
                    if (splitted.Length > 1  && splitted[0] != "" )
                    {
                        if(splitted[0] != "=" && splitted[0] != "")
                            formulaFixedList.Add(splitted[0]);
                        for (var i = 1; i < splitted.Length;i++ )
                        {
                            formulaFixedList.Add("-" + splitted[i]);
                        }
                    }
                    else
                    {
                        formulaFixedList.Add(formulaToAssable);
                    }
                }

                List<CalcCell> ccs = new List<CalcCell>();
                foreach (string formulaFixed in formulaFixedList)
                {
                    string cl = formulaFixed.GetColumnFromCellAddress();
                    int rw = formulaFixed.GetRowFromCellAddress();

                    // Columns longer than two characters stop the whole parse with an error naming
                    // the sheet, the cell and the formula.
                    if (cl.Length > 2)
                    {
                        throw new Exception("Error >> Processing formula for [" + 
                            ((Excel._Worksheet)rng.Worksheet).Name + ":" +
                            ExtensionMethods.Chr(rng.Column) + rng.Row + "] Formula:"+calculationFormula);
                    }
                    double neg = 0;
                    if (formulaFixed.Contains("*"))
                    {
                        string p = formulaFixed;
                        #pragma warning disable CC0025
                        var multiplierArray = p.Split("*".ToCharArray());
                        #pragma warning restore CC0025
                        string left = multiplierArray[0].Replace("=", "");
                        double factor;
                        // For "=0.5*A1", the left side "0.5" parses under invariant culture, which
                        // gives 0.5. For "-A1*2", the left side isn't numeric, so the right side
                        // gives 2 and the leading "-" makes it -2.
                        if (double.TryParse(left, NumberStyles.Float, CultureInfo.InvariantCulture, out factor))
                            neg = factor;
                        else
                        {
                            neg = Convert.ToDouble(multiplierArray[1], CultureInfo.InvariantCulture);
                            if (left.StartsWith("-"))
                                neg = -neg;
                        }

                    }
                    else
                    {
                        // Any "-" in the term makes the multiplier -1.
                        if (formulaFixed.Contains("-"))
                            neg = -1;
                        else
                            neg = 1;
                    }

                    CalcCell cc = new CalcCell();
                    cc.Column = cl;
                    cc.Row = rw;
                    cc.Multiplier = neg;
                    ccs.Add(cc);



                }
                return ccs;
            }
        }
    }
}
