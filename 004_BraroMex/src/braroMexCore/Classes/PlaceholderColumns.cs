/*
 * Adds user-label or serial placeholders to the layouts of a sheet that have line items on a side
 * and lack the placeholder there. For each layout that gains one, it restores the texts kept for
 * it. Show unlocks the sheet and walks the layouts from last to first. ShowSerial and
 * ShowUserLabels decide, for the left and top sides, whether to insert a placeholder and at which
 * cell, counted from the table's start. In edit mode HasKeptTexts limits the work to layouts whose
 * ID appears in MAINSHEET.
 */
using System;
using Microsoft.Office.Interop.Excel;

namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// Shows the user-label (#PRMUSRLBL#, #DIMUSRLBL#) or serial-to-note (#SERIAL#) columns of a sheet's layouts, as the task
    /// pane's Show buttons do (RightClickPopup), and puts back the texts SavePlcInfoBL kept in MAINSHEET when they were hidden
    /// </summary>
    internal static class PlaceholderColumns
    {
        #region Methods

        /// <summary>
        /// onEdit: only the layouts whose texts are kept in MAINSHEET. True when a layout got a column
        /// </summary>
        public static bool Show(Worksheet ws, string plcId, bool onEdit)
        {
            // Any plcId other than #SERIAL# takes the user-label path, which adds both the
            // #PRMUSRLBL# and the #DIMUSRLBL# placeholders.
            bool serial = plcId == PlaceholderIdentifier.Serial;
            SheetDetails sd = new SheetEditorBL().GetSheetDetails(ws.Name, true, true);
            LayoutEditorBL leb = new LayoutEditorBL();
            bool shown = false;
            Startup.UnlockAllSheets(ws.Name);
            // Reverse changes sd.Layouts in place, so the loop visits the layouts from last to
            // first in the order GetSheetDetails returned them.
            sd.Layouts.Reverse();
            for (int i = 0; i < sd.Layouts.Count; i++)
            {
                LayoutDetails lytDet = sd.Layouts[i];
                // When onEdit is false this check is skipped and every layout is tried.
                if (onEdit && !HasKeptTexts(lytDet, serial ? 6 : 4))
                    continue;
                bool added = serial ? ShowSerial(leb, ws, ref lytDet) : ShowUserLabels(leb, ws, ref lytDet);
                if (added)
                {
                    // On the user-label path the restore is keyed by the member user-label
                    // identifier, even when only a line-item user-label placeholder was added.
                    new SavePlcInfoBL().RestoreLayoutPlcInfo(ref ws, ref lytDet, serial ? PlaceholderIdentifier.Serial : PlaceholderIdentifier.DomUserLabel);
                    shown = true;
                }
            }
            Startup.LockAllSheets(ws.Name);
            // Stays false when no layout gained a placeholder, for example when every layout
            // already had them.
            return shown;
        }

        private static bool ShowSerial(LayoutEditorBL leb, Worksheet ws, ref LayoutDetails lytDet)
        {
            bool added = false;
            // The left-side serial goes at the table's first row, one column before the table's
            // start column.
            if (lytDet.GetPlaceholderInRegion("#PRIM#", PlaceholderType.Left).Count > 0 && lytDet.LeftPlaceholders().Find(p => p.PlaceholderId == "#SERIAL#") == null)
                added |= leb.AddPlaceholderToLayout("#SERIAL#", false, ref lytDet, ref ws, lytDet.TablePlaceholder.StartRow, (lytDet.TablePlaceholder.StartCol.Asc() - 1).Chr(), PlaceholderType.Left);
            // The top-side serial goes two rows above the table's first row. For a table starting
            // at row 10, that is row 8.
            if (lytDet.GetPlaceholderInRegion("#PRIM#", PlaceholderType.Top).Count > 0 && lytDet.TopPlaceholders().Find(p => p.PlaceholderId == "#SERIAL#") == null)
                added |= leb.AddPlaceholderToLayout("#SERIAL#", false, ref lytDet, ref ws, lytDet.TablePlaceholder.StartRow - 2, lytDet.TablePlaceholder.StartCol, PlaceholderType.Top);
            // The |= operator keeps the result true once either side got a placeholder, and both
            // sides are still tried.
            return added;
        }

        private static bool ShowUserLabels(LayoutEditorBL leb, Worksheet ws, ref LayoutDetails lytDet)
        {
            bool added = false;
            // An existing serial sits next to the table, so the line-item user label moves one
            // place further out. For a table at row 10 with a top serial it goes to row 7 instead
            // of row 8; on the left it goes two columns back instead of one.
            bool leftSerial = lytDet.LeftPlaceholders().Find(p => p.PlaceholderId == "#SERIAL#") != null;
            bool topSerial = lytDet.TopPlaceholders().Find(p => p.PlaceholderId == "#SERIAL#") != null;
            if (lytDet.GetPlaceholderInRegion("#PRIM#", PlaceholderType.Left).Count > 0 && lytDet.LeftPlaceholders().Find(p => p.PlaceholderId == "#PRMUSRLBL#") == null)
                added |= leb.AddPlaceholderToLayout("#PRMUSRLBL#", false, ref lytDet, ref ws, lytDet.TablePlaceholder.StartRow, (lytDet.TablePlaceholder.StartCol.Asc() - (leftSerial ? 2 : 1)).Chr(), PlaceholderType.Left);
            if (lytDet.GetPlaceholderInRegion("#PRIM#", PlaceholderType.Top).Count > 0 && lytDet.TopPlaceholders().Find(p => p.PlaceholderId == "#PRMUSRLBL#") == null)
                added |= leb.AddPlaceholderToLayout("#PRMUSRLBL#", false, ref lytDet, ref ws, lytDet.TablePlaceholder.StartRow - (topSerial ? 3 : 2), lytDet.TablePlaceholder.StartCol, PlaceholderType.Top);
            // Member user labels take the column just before the table and the row two above it,
            // which are the same slots a new serial would take.
            if (lytDet.GetPlaceholderInRegion("#DOM#", PlaceholderType.Left).Count > 0 && lytDet.LeftPlaceholders().Find(p => p.PlaceholderId == "#DIMUSRLBL#") == null)
                added |= leb.AddPlaceholderToLayout("#DIMUSRLBL#", false, ref lytDet, ref ws, lytDet.TablePlaceholder.StartRow, (lytDet.TablePlaceholder.StartCol.Asc() - 1).Chr(), PlaceholderType.Left);
            if (lytDet.GetPlaceholderInRegion("#DOM#", PlaceholderType.Top).Count > 0 && lytDet.TopPlaceholders().Find(p => p.PlaceholderId == "#DIMUSRLBL#") == null)
                added |= leb.AddPlaceholderToLayout("#DIMUSRLBL#", false, ref lytDet, ref ws, lytDet.TablePlaceholder.StartRow - 2, lytDet.TablePlaceholder.StartCol, PlaceholderType.Top);
            return added;
        }

        /// <summary>
        /// Whether MAINSHEET keeps a block of the layout in the given column (4: user labels, 6: serial notes)
        /// </summary>
        private static bool HasKeptTexts(LayoutDetails lytDet, int column)
        {
            // The Sheets indexer fails when the workbook has no sheet of this name.
            Worksheet main = CommonData._WORKBOOK.Sheets["MAINSHEET"] as Worksheet;
            // The search covers only the given column and starts after its first cell. It matches
            // the whole cell formula to the layout ID, case-sensitively, because the last argument
            // is MatchCase.
            Range cell = ((Range)main.Columns[column]).Find(lytDet.LayoutID, main.Cells[1, column], XlFindLookIn.xlFormulas, XlLookAt.xlWhole, XlSearchOrder.xlByRows, XlSearchDirection.xlNext, true);
            // Find returns null when nothing matches.
            return cell != null && cell.Column == column;
        }

        #endregion
    }
}
