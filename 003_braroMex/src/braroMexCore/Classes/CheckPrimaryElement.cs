/*
 * Tests whether a worksheet cell has one specific fill: a light horizontal or light upward
 * pattern, pattern color index 15, over interior color index 2. Any other fill, or any exception
 * while reading the interior, gives false.
 */
using System;
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;

namespace braroMex.braroMexCore.Classes
{
    class CheckPrimaryElement
    {
        public static bool IsCurrentCellText(string col,int row, ref Worksheet ws)
        {
            Range cell = ws.get_Range(col + row);

            try
            {
                if ((Convert.ToInt32(cell.Interior.Pattern) == (int)XlPattern.xlPatternLightHorizontal || Convert.ToInt32(cell.Interior.Pattern) == (int)XlPattern.xlPatternLightUp)
                   && Convert.ToInt32(cell.Interior.PatternColorIndex) == 15 && Convert.ToInt32(cell.Interior.ColorIndex) == 2)
                {
                    return true;
                }
            }
            catch
            {

            }

            return false;
        }
    }
}
