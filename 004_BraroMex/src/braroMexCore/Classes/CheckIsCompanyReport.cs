/*
 * Builds a static, in-memory index of where primary elements sit across the workbook's worksheets,
 * then answers lookups by element id. InitLayoutElements scans every active, unlocked sheet's root
 * layouts and records one entry per value read from the primary placeholder range. SearchElements
 * reads that shared list, and ClearLayoutElements empties it and sets it to null, so
 * InitLayoutElements must run again before the next search.
 */
using System;
using System.Collections.Generic;
using System.Linq;



namespace braroMex.braroMexCore.Classes
{
    class LayoutElement
    {
        /// <summary>
        /// Shared by all three static methods; replaced on each init and null after a clear.
        /// </summary>
        private static List<LayoutElement> lytels = new List<LayoutElement>();

        public string WorksheetName;
        public string ElementId;
        public string ElementCellAddress;

        public static void InitLayoutElements (bool getDomains)
        {                        
            lytels = new List<LayoutElement>();            
            SheetEditorBL sheetobj = new SheetEditorBL();  
            foreach (Microsoft.Office.Interop.Excel.Worksheet matches in CommonData._WORKBOOK.Worksheets)
            {
                // Locked names are matched against the upper-cased sheet name, so those sheets are
                // skipped whatever their casing.
                if (CommonData._LOCKEDSHEETNAMES.Contains(((Microsoft.Office.Interop.Excel.Worksheet)matches).Name.ToUpper())) continue;

                string sheetName = ((Microsoft.Office.Interop.Excel.Worksheet)matches).Name;
                SheetDetails shtdetails = sheetobj.GetSheetDetails(sheetName, true, true);
                // Sheets with no details or marked inactive contribute no entries.
                if (shtdetails == null || shtdetails.IsActive == false)
                    continue;
                // Any exception while reading a sheet's layouts is swallowed; entries already
                // added for that sheet stay, and the scan moves on to the next sheet.
                try
                {
                    foreach (LayoutDetails layouts in shtdetails.Layouts)
                    {
                        if (layouts.IsRoot == false)
                            continue;
                        Placeholder plhsld = layouts.GetPrecedencePlaceholder("#PRIM#");
                        Microsoft.Office.Interop.Excel.Range listRange = null;

                        bool IsPrimRangeHoriz = layouts.IsPlaceholderHorizontal(plhsld);
                        string leftCol = layouts.GetLeftPrimaryCol();
                        int topRow = layouts.GetTopPrimaryRow();
                        string leftDomainCol = layouts.GetLeftDomainCol();
                        int topDomainRow = layouts.GetTopDomainRow();

                        // A vertical placeholder spans its start to end row in the primary left
                        // column; a horizontal one spans its start to end column in the top
                        // primary row.
                        if (IsPrimRangeHoriz == false)
                        {
                            listRange = (Microsoft.Office.Interop.Excel.Range)matches.get_Range(leftCol + plhsld.StartRow, leftCol + plhsld.EndRow);
                        }
                        else
                        {
                            listRange = (Microsoft.Office.Interop.Excel.Range)matches.get_Range(plhsld.StartCol + topRow, plhsld.EndCol + topRow);

                        }

                        List<string> prmList = CommonData.GetListValues(listRange, IsPrimRangeHoriz);

                        // This is a row number when vertical, or the start column converted with
                        // Asc when horizontal, and it advances by one per list value. For example,
                        // vertical with leftCol "B" and StartRow 5 maps three values to B5, B6 and
                        // B7.
                        int curcellValue = 0;
                        if (IsPrimRangeHoriz)
                        {
                            curcellValue = plhsld.StartCol.Asc();
                        }
                        else
                        {
                            curcellValue = plhsld.StartRow;

                        }
                        foreach (string item in prmList)
                        {
                            PrimaryElement prm = new PrimaryElement();
                            prm.SetElHrfLabRol(item);

                            string ElementCellAddress = null;
                            if (IsPrimRangeHoriz)
                                ElementCellAddress = curcellValue.Chr() + topRow;
                            else
                                ElementCellAddress = leftCol + curcellValue;

                            // Duplicate ids are kept as separate entries, so a search can return
                            // several addresses.
                            lytels.Add(new LayoutElement { WorksheetName = shtdetails.SheetName, ElementId = prm.ElHref.ElementId(), ElementCellAddress = ElementCellAddress });
                            curcellValue = curcellValue + 1;
                        }
                    }
                }
                catch
                {
                    CommonData.GcCollect();
                }
                CommonData.GcCollect();
            }
            
        }

        public static void ClearLayoutElements()
        {
            if (lytels != null)
                lytels.Clear();
            lytels = null;
            CommonData.GcCollect();
        }

        /// <summary>
        /// Linear scan with exact, case-sensitive id comparison. It returns an empty list when
        /// nothing matches, and each hit is formatted as "sheet:address".
        /// </summary>
        public static List<string> SearchElements(string elementId)
        {
            List<string> lsSheets = new List<string>();

            foreach (LayoutElement eles in lytels)
            {
                if (eles.ElementId == elementId)
                {
                    lsSheets.Add(eles.WorksheetName + ":" + eles.ElementCellAddress);
                }
            }
            return lsSheets;
        }

    }
}
