/*
 * Holds an element's tuple relation details and locates, on a worksheet, the layout and the run of
 * columns belonging to one tuple relation. GetLayoutFromSheet loads the sheet's details by
 * worksheet name and picks the layout containing a cell; GetTupleRangeFromStart then scans that
 * layout's tuple relation row for consecutive cells containing the relation text.
 */
using Microsoft.Office.Interop.Excel;
using System;
using System.Linq;
using TaxonomyLoader;
using Excel = Microsoft.Office.Interop.Excel;

namespace braroMex.braroMexCore.Classes
{
    public class TupleRelation
    {
        public XsdElement elementDetails { get; set; }
        public bool hasChild { get; set; }
        public string tupleRelation { get; set; }

        public TupleRelation()
        {
            tupleRelation = string.Empty;
        }

        public LayoutDetails GetLayoutFromSheet(int curCol, int curRow, Excel.Worksheet sh)
        {
            SheetDetails shDetails = new SheetDetails();
            SheetEditorBL editor = new SheetEditorBL();
            LayoutEditorBL layoutEditor = new LayoutEditorBL();

            shDetails = editor.GetSheetDetails(sh.Name, true, true);
            return layoutEditor.GetLayoutForCell(curCol.Chr(), curRow, ref shDetails.Layouts);
        }

        public string[] GetTupleRangeFromStart(string tupleRel, Excel.Worksheet sh, int curCol, LayoutDetails lyt)
        {
            string[] range = new string[2];
            // Only the first character of StartCol and EndCol is read and columns are handled as
            // single character codes, so the scan covers one-letter columns only.
            int col = Convert.ToInt32(lyt.StartCol[0]);
            int row = lyt.GetTupleRelationRow();

            while (col < Convert.ToInt32(lyt.EndCol[0]) - 1)
            {
                // Convert.ToString turns an empty cell's null Value2 into an empty string, so
                // Contains is false there rather than throwing.
                if (Convert.ToString(sh.get_Range(((char)col).ToString() + row).Value2).Contains(tupleRel))
                {
                    break;
                }
                else
                {
                    col = col + 1;
                    continue;
                }
            }
            range[0] = ((char)col).ToString();
            while (col < Convert.ToInt32(lyt.EndCol[0]) - 1)
            {
                if (Convert.ToString(sh.get_Range(((char)col).ToString() + row).Value2).Contains(tupleRel))
                {
                    col = col + 1;
                    continue;
                }
                else
                {
                    break;
                }
            }
            // col stops one past the last matching column, so the end letter is col - 1.
            range[1] = ((char)(col - 1)).ToString();
            return range;
        }

    }
}
