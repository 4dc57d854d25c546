using System;
using braroMex.braroMexCore.Classes;
using Microsoft.Office.Interop.Excel;

namespace braroMex.IXVIVEL.Utility
{
    public partial class ActionToolMenu
    {
        /// <summary>
        /// Whether a layout of the sheet is hidden (the rows or the columns of its table): such a sheet is not edited or filled
        /// </summary>
        internal static bool CheckAtleastOneLayoutIsHidden(Worksheet ws)
        {
            SheetDetails sd = new SheetEditorBL().GetSheetDetails(ws.Name, true, true);
            if (sd == null || sd.Layouts == null)
                return false;
            foreach (LayoutDetails lyt in sd.Layouts)
            {
                // Layouts with no usable table start are skipped. Only the table's first cell is
                // tested, so rows or columns hidden elsewhere in the table do not count.
                if (lyt.TablePlaceholder == null || string.IsNullOrEmpty(lyt.TablePlaceholder.StartCol) || lyt.TablePlaceholder.StartRow <= 0)
                    continue;
                Range first = ws.get_Range(lyt.TablePlaceholder.StartCol + lyt.TablePlaceholder.StartRow);
                if (Convert.ToBoolean(first.EntireRow.Hidden) || Convert.ToBoolean(first.EntireColumn.Hidden))
                    return true;
            }
            return false;
        }
    }
}
