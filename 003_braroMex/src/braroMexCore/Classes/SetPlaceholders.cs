/*
 * Helpers that tie Excel cells to the add-in's sheet layouts, and that manage named value lists in
 * the workbook. GetPlaceholderLayoutForCell goes from the active sheet to its stored sheet
 * details, then to the layout that covers a cell, then to the placeholder inside that layout. It
 * stops at the first piece that is missing. SetListItems writes a list of labels into free space
 * on the "Data" sheet and names that block. GetListItems reads any workbook-level named range back
 * as a list of distinct strings.
 */
using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.Excel;
using System.Linq;
namespace braroMex.braroMexCore.Classes
{
    class SetPlaceholders
    {
        /// <summary>
        /// Returns true only when every step resolves. lyt is written before the placeholder
        /// lookup, so on a false return it may already hold a layout while plc is left unchanged.
        /// </summary>
        public static bool GetPlaceholderLayoutForCell(string colName, int row, ref Placeholder plc, ref LayoutDetails lyt)
        {
            // Comparing names makes the method refuse while another workbook is active, because
            // the sheet lookup below uses the workbook held in CommonData.
            if (CommonData._WORKBOOK.Application.ActiveWorkbook.Name != CommonData._WORKBOOK.Name)
                return false;

            Worksheet workSheet = CommonData._WORKBOOK.ActiveSheet as Worksheet;
            SheetEditorBL sEditorBL = new SheetEditorBL();
            SheetDetails sDetails = sEditorBL.GetSheetDetails(workSheet.Name, true, true);
            if (sDetails == null || !sDetails.IsActive)
                return false;

            List<LayoutDetails> lDetails = sDetails.Layouts;
            if (lDetails == null || lDetails.Count == 0)
                return false;

            LayoutEditorBL lBL = new LayoutEditorBL();
            lyt = lBL.GetLayoutForCell(colName, row, ref lDetails);
            if (lyt == null)
                return false;

            plc = lBL.GetPlaceholderForCell(colName, row, ref lyt);
            if (plc == null)
                return false;

            return true;
        }
        /// <summary>
        /// Finds a column with room, writes one label per row from that column's first empty row,
        /// and names the block "datasheet_&lt;column number&gt;_&lt;row after last label&gt;".
        /// Example: column 2 is empty from row 5 and there are three labels, so rows 5 to 7 are
        /// filled and "datasheet_2_8" is returned.
        /// </summary>
        public static string SetListItems(List<string> DomainLabels)
        {
            Worksheet sheet = CommonData._WORKBOOK.Sheets["Data"] as Worksheet;
            int c = 1;
            int r = 1;
            for (c = 1; c < 25; c++)
            {
                Array values = CommonData.ReadAllValues(sheet.get_Range(ExtensionMethods.Chr(c) + "1").EntireColumn);
                // r stops at the first null cell from the top of the column. A column with no null
                // cell ends with r one past its length.
                for (r = 1; r <= values.Length; r++)
                {
                    if (values.GetValue(r, 1) == null)
                    {
                        break;
                    }
                }
                // A column is taken once its first empty row leaves more rows spare than the label
                // count plus 100. If none of columns 1 to 24 qualifies, c leaves the loop as 25
                // and that column is used.
                if (r < values.Length - DomainLabels.Count - 100)
                {
                    break;
                }
            }
            // temp keeps the first row written, because the loop below moves r past the last
            // label.
            int temp = r;
            foreach (string s in DomainLabels)
            {
                sheet.get_Range(ExtensionMethods.Chr(c) + (r++)).Value2 = s;
            }
            string listname = "datasheet_" + c + "_" + r;
            sheet.get_Range(ExtensionMethods.Chr(c) + temp, ExtensionMethods.Chr(c) + (r - 1)).Name = listname;
            return listname;
        }
        /// <summary>
        /// Throws when no workbook name matches. A matching name whose RefersToRange throws is
        /// skipped and the search goes on.
        /// </summary>
        public static List<string> GetListItems(string rangeName)
        {
            Worksheet sheet = CommonData._WORKBOOK.Sheets["Data"] as Worksheet;
            if (rangeName == "UnitList" || rangeName == "ScaleList")
                sheet = CommonData._WORKBOOK.Sheets["StartUp"] as Worksheet;

            Range range = null;
            foreach (Name name in CommonData._WORKBOOK.Names)
            {
                if (name != null)
                {
                    if (name.Name == rangeName)
                    {
                        try
                        {
                            range = name.RefersToRange;
                            break;
                        }
                        catch { }
                    }
                }
            }
            if (range == null)
                throw new Exception(rangeName + " not found in workbook");

            List<string> list = new List<string>();

            Array values = CommonData.ReadAllValues(range);

            // Only the first column is read. Empty cells become an empty string, and repeated
            // values are dropped in first-seen order, so A, empty, A, B gives A, "", B.
            for (int r = 1; r <= values.Length; r++)
            {
                string val = "";
                if (values.GetValue(r, 1) != null)
                    val = values.GetValue(r, 1).ToString();

                if (!list.Contains(val))
                {
                    list.Add(val);
                }
            }

            return list;
        }
    }
}
