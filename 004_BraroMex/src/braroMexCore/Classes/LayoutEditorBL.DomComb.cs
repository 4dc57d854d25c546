using System;
using System.Linq;
using Microsoft.Office.Interop.Excel;
using braroMex.braroMexCore.UI.Forms;

namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// Deleting the domain combination of a table row (left domains) or table column (top domains), as the task pane
    /// (RightClickPopup) does it for the active cell
    /// </summary>
    partial class LayoutEditorBL
    {
        #region Domain combinations

        /// <summary>
        /// Deletes the table column whose domain combination (top domain row) is the one of the active column
        /// </summary>
        public void DeleteHorizontalDomComb(ref Worksheet ws, ref LayoutDetails lyt, ref Placeholder domPlc, string colName)
        {
            AddDimDom addDimDom = new AddDimDom(ref ws, ref lyt, ref domPlc);
            // The column's combination is the text in the top domain row at that column; AddDimDom
            // removes it from the sheet by that text.
            string domComb = ExtensionMethods.ToNullString(ws.get_Range(colName + lyt.GetTopDomainRow(), Type.Missing).Value2);
            addDimDom.RemoveDomTagCombFrmSht(domComb);
        }

        /// <summary>
        /// Deletes the table row; the last row of a table is emptied instead (its value cells cleared, its domains set to none)
        /// </summary>
        public void DeleteVerticalDomComb(ref Worksheet ws, ref LayoutDetails lyt, ref Placeholder domPlc, int rowNo)
        {
            Startup.UnlockAllSheets(ws.Name);
            // A single-row table cannot lose its only row, so that row is blanked instead of
            // deleted.
            if (lyt.TablePlaceholder.StartRow != lyt.TablePlaceholder.EndRow)
            {
                ws.get_Range(domPlc.StartCol + rowNo, Type.Missing).EntireRow.Delete(XlDeleteShiftDirection.xlShiftUp);
            }
            else
            {
                int tableStartCol = lyt.TablePlaceholder.StartCol.Asc();
                for (int col = lyt.StartCol.Asc(); col <= lyt.TablePlaceholder.EndCol.Asc(); col++)
                {
                    Range cell = ws.get_Range(col.Chr() + rowNo, Type.Missing);
                    // Inside the table only unlocked (value) cells are cleared; everything left of
                    // the table is cleared whether locked or not.
                    if (!Convert.ToBoolean(cell.Locked) || col < tableStartCol)
                        cell.Value2 = "";
                }
                // The row's domains are reset to one "0" per left domain placeholder, joined by
                // S_DimCom; two placeholders give "0", separator, "0".
                int domCount = lyt.LeftPlaceholders().Count(p => p.PlaceholderId == PlaceholderIdentifier.Domain);
                ws.get_Range(lyt.GetLeftDomainCol() + rowNo, Type.Missing).Value2 = string.Join(DomainElement.S_DimCom, Enumerable.Repeat("0", domCount));
            }
            Startup.LockAllSheets(ws.Name);
        }

        #endregion
    }
}
