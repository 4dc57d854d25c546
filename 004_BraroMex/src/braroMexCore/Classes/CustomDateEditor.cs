using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.Excel;

namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// Date columns of layouts: restated columns, the distinct periods of a layout, copies of a layout, the combined-date headers
    /// </summary>
    class CustomDateEditor
    {
        #region Restated columns

        /// <summary>
        /// The domain string of the restated column (app setting RestatedDimDom)
        /// </summary>
        public static string GetRestatedDomainString()
        {
            return Convert.ToString(System.Configuration.ConfigurationManager.AppSettings["RestatedDimDom"]);
        }

        public static bool IsRestatedDomainPresentInColumn(LayoutDetails lyt, string column, Worksheet ws)
        {
            return GenerateTemplate.IsRestatedPlaceholderPresent(lyt, column, ref ws);
        }

        public static bool IsRestatedDomainPresentInLayout(LayoutDetails lyt, Worksheet ws, out string column)
        {
            // column starts empty and holds whatever the template check writes back.
            column = string.Empty;
            return GenerateTemplate.IsRestatedPlaceholderPresentInLayout(lyt, ref ws, ref column);
        }

        #endregion

        #region Periods

        /// <summary>
        /// The number of distinct periods (start and end date) among the layout's columns; for "Group" only the columns
        /// before the company columns count. At least 1.
        /// </summary>
        public int GetDifferentDate(Worksheet ws, LayoutDetails lyt, string companyType)
        {
            Placeholder start = lyt.GetPrecedencePlaceholder(PlaceholderIdentifier.StartDate);
            Placeholder end = lyt.GetPrecedencePlaceholder(PlaceholderIdentifier.EndDate);
            // Returns 1 when either date placeholder is missing or the start date runs vertically.
            if (start == null || end == null || !lyt.IsPlaceholderHorizontal(start))
                return 1;
            int lastCol = lyt.TablePlaceholder.EndCol.Asc();
            string companyCol;
            // For "Group", counting stops one column before the company column.
            if (companyType == "Group" && GroupCompanyEditor.IsComapanyPlaceholderPresent(lyt, ws, out companyCol))
                lastCol = companyCol.Asc() - 1;
            HashSet<string> periods = new HashSet<string>();
            for (int col = lyt.TablePlaceholder.StartCol.Asc(); col <= lastCol; col++)
            {
                // Each period is keyed as "start|end". Example: three columns with start/end
                // S1/E1, S1/E1 and S2/E2 give 2. Empty date cells form a key of their own ("|").
                periods.Add(Convert.ToString(ws.get_Range(col.Chr() + start.StartRow).Value2) + "|" +
                    Convert.ToString(ws.get_Range(col.Chr() + end.StartRow).Value2));
            }
            // The result is at least 1, also when the company column sits at or before the first
            // table column.
            return Math.Max(1, periods.Count);
        }

        /// <summary>
        /// Rewrites the combined-date headers of a layout and its copies
        /// </summary>
        public void ChangeCombineDateFormula(List<LayoutDetails> relatedLayouts, Worksheet ws)
        {
            string extendedLink = new SheetDetails(ws.Name).ExtendedLink;
            GenerateFormat format = new GenerateFormat();
            foreach (LayoutDetails lyt in relatedLayouts)
            {
                // The extended link is read once and used for every related layout.
                format.WriteCombineDateFormula(ref ws, lyt, extendedLink);
            }
        }

        #endregion

        #region Copy

        /// <summary>
        /// Copies a layout (its whole area, tags and information included) to the rows just below another layout,
        /// inserting the rows it needs. The copy keeps the layout index, is not a root and gets its own LayoutID.
        /// </summary>
        /// <param name="ws">the sheet</param>
        /// <param name="source">the layout to copy</param>
        /// <param name="after">the layout the copy goes below (the source itself when null)</param>
        /// <param name="retRow">set to the first row of the copy</param>
        /// <returns>the copy, read back from the sheet</returns>
        public LayoutDetails CopyLayout(Worksheet ws, LayoutDetails source, LayoutDetails after, ref int retRow)
        {
            if (after == null)
                after = source;
            int srcStart = source.GetActualStartRow();
            int height = source.GetActualEndRow() - srcStart + 1;
            // The copy starts two rows below the end of after, which leaves one empty row between
            // them.
            int destStart = after.GetActualEndRow() + 2;
            int offset = destStart - srcStart;

            ws.get_Range("A" + destStart, "A" + (destStart + height - 1)).EntireRow.Insert(XlInsertShiftDirection.xlShiftDown);
            // Inserting rows at or above the source pushes the source down by height, so its copy
            // range moves with it. Example: source rows 10–14 with after ending at 5 gives
            // destStart 7, and the source now sits at 15–19.
            if (srcStart >= destStart)
                srcStart += height;
            Range from = ws.get_Range(source.GetActualStartCol() + srcStart, source.GetActualEndCol() + (srcStart + height - 1));
            from.Copy(ws.get_Range(source.GetActualStartCol() + destStart));

            LayoutDetails copy = new LayoutDetails();
            copy.StartCol = source.StartCol;
            copy.EndCol = source.EndCol;
            // The offset is taken before the insert, from the actual rows, and is applied to the
            // layout's StartRow.
            copy.StartRow = source.StartRow + offset;
            copy.EndRow = copy.StartRow + (source.EndRow - source.StartRow);
            new LayoutEditorBL().GetLayoutDetailsFromLayoutCordinates(ref ws, ref copy, true);
            // These are set after the read-back, so values read from the copied cells cannot
            // replace the new ID, the index or the root flag.
            copy.LayoutID = Guid.NewGuid().ToString();
            copy.LayoutIndex = source.LayoutIndex;
            copy.IsRoot = false;
            copy.WriteLayoutInformation(ref ws);
            retRow = copy.GetActualStartRow();
            return copy;
        }

        #endregion
    }
}
