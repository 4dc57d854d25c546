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
                if ((cell.Interior.Pattern == XlPattern.xlPatternLightHorizontal || cell.Interior.Pattern == XlPattern.xlPatternLightUp)
                   && cell.Interior.PatternColorIndex == 15 && cell.Interior.ColorIndex == 2)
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
