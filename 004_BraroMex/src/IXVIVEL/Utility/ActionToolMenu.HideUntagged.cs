/*
 * Hides the rows of the active worksheet's layout tables that lie inside the user's selection and
 * hold no tagged content, and writes "BCH" into the column three to the right of each layout's end
 * column on every row it hides. For each layout it first maps the formula cells along the table's
 * first row or first column, depending on the primary placeholder's orientation, to the cells
 * those formulas refer to. That map is used to judge formula cells showing 0. For vertical layouts
 * a second pass treats rows with abstract elements as group headers and hides them when their
 * expanded block is empty or already hidden. If every table row ends up hidden, the top
 * placeholder rows and the row just above the table are hidden too. The sheets are unlocked before
 * any change and locked again at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Excel;
using braroMex.braroMexCore.Classes;
using System.Windows.Forms;
using TaxonomyLoader;
using static braroMex.braroMexCore.Classes.ExtensionMethods;


namespace braroMex.IXVIVEL.Utility
{
    public partial class ActionToolMenu
    {

        /// <summary>
        /// Works on the active sheet and the current window selection, so the user must select the
        /// rows before calling it; column letters are turned into codes with Asc and back into
        /// letters with Chr for all column loops.
        /// </summary>
        private void HideSelectedUntaggedRows()
        {

            Microsoft.Office.Interop.Excel.Worksheet ws = CommonData._WORKBOOK.ActiveSheet as Microsoft.Office.Interop.Excel.Worksheet;

            LayoutEditorBL layoutBl = new LayoutEditorBL();

            List<LayoutDetails> layoutDetails = layoutBl.GetLayoutDetailsFromSheet(ws.Name, true);

            TaxonomyLoader.TaxonomyManaging tManage = new TaxonomyLoader.TaxonomyManaging();

            SheetDetails sheetdetails = new SheetDetails(ws.Name);
            if (sheetdetails == null) return;

            // Sheets are unlocked here so rows can be hidden and cells written; the matching
            // LockAllSheets call at the end runs only if nothing in between throws.
            braroMexCore.Classes.Startup.UnlockAllSheets(ws.Name);



            bool taggingSheet = false;
            if (CommonData.SheetMinTag != null && CommonData.SheetMinTag.Items.Count == 0)
            {
                taggingSheet = true;
            }
            else if (CommonData.SheetMinTag != null)
            {
                foreach (MinimumTagSheetsMinimumTagSheet minTag in CommonData.SheetMinTag.Items)
                {
                    if (minTag.ExtLink == sheetdetails.ExtendedLink)
                    {
                        taggingSheet = true;
                        break;
                    }
                }
            }

            // Each layout is handled on its own, with its own formula map, selection clamp and
            // count of hidden rows.
            if (layoutDetails != null && layoutDetails.Count > 0)
            {
                for (int i = 0; i < layoutDetails.Count; i++)
                {
                    braroMexCore.Classes.LayoutDetails ld = layoutDetails[i];

                    // The "#PRIM#" placeholder decides the orientation; a horizontal one means
                    // formulas are read across the table's start row, otherwise down its start
                    // column.
                    braroMexCore.Classes.Placeholder ph = ld.GetPrecedencePlaceholder("#PRIM#");
                    bool IsPHhorizontal = ld.IsPlaceholderHorizontal(ph);

                    Range r = null;
                    // Keyed by column letter for horizontal layouts and by row number as text for
                    // vertical ones; each value lists the references found in that cell's formula,
                    // and an empty list is stored when the cell has no formula.
                    var dictFormulaRowWise = new Dictionary<string, List<string>>();

                    if (IsPHhorizontal)
                    {
                        for (int colr = Asc(ld.TablePlaceholder.StartCol); colr <= Asc(ld.TablePlaceholder.EndCol); colr++)
                        {
                            r = ws.Range[Chr(colr) + ld.TablePlaceholder.StartRow];
                            var referencedCells = new List<string>();
                            var formula = ZeroFormulaCalculation.GetFormulaForCell(ref r, IsPHhorizontal);
                            if (!string.IsNullOrEmpty(formula) && (formula != null))
                            {
                                // Drops the first character, the leading "=", before the formula
                                // is parsed for references.
                                formula = formula.Substring(1);
                                ZeroFormulaCalculation.GetRelatedFormula(formula, ws, ref referencedCells, IsPHhorizontal, ld.TablePlaceholder.StartRow.ToString());
                            }
                            // Add throws on a duplicate key, so each column letter in the range
                            // must appear only once.
                            dictFormulaRowWise.Add(Chr(colr), referencedCells);
                        }

                    }
                    else
                    {
                        for (int rowc = ld.TablePlaceholder.StartRow; rowc <= ld.TablePlaceholder.EndRow; rowc++)
                        {

                            r = ws.Range[ld.TablePlaceholder.StartCol + rowc];
                            var referencedCells = new List<string>();
                            var formula = ZeroFormulaCalculation.GetFormulaForCell(ref r, IsPHhorizontal);
                            if (!string.IsNullOrEmpty(formula) && (formula != null))
                            {
                                formula = formula.Substring(1);
                                // For vertical layouts the references are resolved against the
                                // start column; the lookups later convert each entry with
                                // Convert.ToInt32, so these entries are read as row numbers.
                                ZeroFormulaCalculation.GetRelatedFormula(formula, ws, ref referencedCells, IsPHhorizontal, ld.TablePlaceholder.StartCol);
                            }
                            dictFormulaRowWise.Add(rowc.ToString(), referencedCells);

                        }

                    }

                    int hiddenCellsCount = 0;
                    bool taggedRow;
                    Range r1 = null;
                    var selection = CommonData._WORKBOOK.Application.ActiveWindow.RangeSelection;
                    var selectionFirstRow = selection.Row;
                    // Last selected row is first row plus count minus one, e.g. a selection
                    // starting at row 5 with 26 rows ends at row 30.
                    var selectionLastRow = selection.Row - 1 + selection.Rows.Count;

                    // Clamps the selection to the table, e.g. selected rows 5..30 on a table
                    // spanning rows 10..20 become 10..20, so rows outside the table are never
                    // hidden.
                    if (selectionFirstRow <= ld.TablePlaceholder.StartRow)
                        selectionFirstRow = ld.TablePlaceholder.StartRow;
                    if (selectionLastRow >= ld.TablePlaceholder.EndRow)
                        selectionLastRow = ld.TablePlaceholder.EndRow;

                    for (int row = selectionFirstRow; row <= selectionLastRow; row++)
                    {
                        taggedRow = false;
                        r1 = ws.Range[ld.TablePlaceholder.StartCol + row];
                        // Rows already hidden are left alone and only counted.
                        if (Convert.ToBoolean(r1.EntireRow.Hidden))
                        {
                            // skipping hidden row
                            hiddenCellsCount += 1;
                        }
                        else
                        {
                            // A row counts as tagged as soon as one column gives a reason; most
                            // reasons break out of this loop at once.
                            for (int col = Asc(ld.TablePlaceholder.StartCol); col <= Asc(ld.TablePlaceholder.EndCol); col++)
                            {
                                var columnFirstChar = Chr(col);
                                var primaryElementForTable = GetPlaceholderValue.GetPrimaryElementForCell(Chr(col), row, ref ws, ref ld, ph);
                                if (primaryElementForTable != null)
                                {
                                    var XsdDetail = tManage.GetElementDetailByHref(primaryElementForTable.ElHref);
                                    // An abstract element marks the row as tagged but the loop
                                    // continues to the next column instead of breaking, so the
                                    // remaining columns are still checked.
                                    if (XsdDetail.IsAbstract)
                                    {
                                        // Typed dimesions rows having placeholders: considered tagged for hiding untaged rows
                                        taggedRow = true;
                                        continue;
                                    }
                                }
                                r1 = ws.Range[Chr(col) + row];
                                // A non-formula cell tags the row only when its value is
                                // non-empty.
                                if (Convert.ToBoolean(r1.HasFormula) == false)
                                {
                                    if ((r1.Value2.ToNullString() != null) && (r1.Value2.ToNullString() != string.Empty))
                                    {
                                        taggedRow = true; break;
                                        // No need to check other columns, mark row as tagged
                                    }
                                }
                                else
                                {
                                    // Reading Formula can throw through interop; the empty default
                                    // then fails the "=" test below and the cell falls to the
                                    // plain value check.
                                    string testForFormula = "";
                                    try
                                    {
                                        testForFormula = r1.Formula.ToString();
                                    }
                                    catch
                                    {
                                    }

                                    // Only locked formula cells get the zero analysis; unlocked
                                    // ones or ones without "=" tag the row whenever their value is
                                    // non-null.
                                    if ((testForFormula.StartsWith("=")) && (Convert.ToBoolean(r1.Locked)))
                                    {
                                        // A locked formula showing anything but "0" tags the row;
                                        // a "0" result is examined against the cells its formula
                                        // depends on.
                                        if ((r1.Value2.ToNullString() != null) && (r1.Value2.ToNullString() == "0"))
                                        {
                                            # region find ids on which checked cell by user was dependent on it(it was used as source in another cell for calculation)
                                            // For horizontal layouts the dependency list is taken
                                            // from this cell's column and matched on the row; for
                                            // vertical layouts it is taken from this row and
                                            // matched on the column letter.
                                            List<string> depened = null;
                                            string ValueToMatch = "";
                                            if (IsPHhorizontal)
                                            {
                                                if (dictFormulaRowWise.ContainsKey(columnFirstChar))
                                                {
                                                    depened = dictFormulaRowWise[columnFirstChar];
                                                }
                                                ValueToMatch = row.ToString();
                                            }
                                            else
                                            {
                                                if (dictFormulaRowWise.ContainsKey(row.ToString()))
                                                {
                                                    depened = dictFormulaRowWise[row.ToString()];
                                                }
                                                ValueToMatch = columnFirstChar;
                                            }
                                            bool all0AndBlankCheck = true;


                                            // Scans the referenced rows; a visible one outside the
                                            // selection clears the flag, e.g. a reference to row
                                            // 25 with selection 10..20 and row 25 visible, while
                                            // visible rows inside the selection are skipped
                                            // because they may be hidden by this same operation.
                                            for (int cellCount = 0; cellCount < depened.Count; cellCount++)
                                            {
                                                int childRow = Convert.ToInt32(depened[cellCount]);
                                                var cellStatus = Convert.ToBoolean(ws.Range[ld.TablePlaceholder.StartCol + childRow].EntireRow.Hidden);
                                                if (!cellStatus)
                                                {
                                                    if (childRow >= selectionFirstRow && childRow <= selectionLastRow) continue;
                                                    all0AndBlankCheck = false;
                                                    break;
                                                }
                                            }
                                            if (all0AndBlankCheck)
                                            {
                                                // Runs only when every referenced row is hidden or
                                                // inside the selection; the row is tagged when this
                                                // call returns true, and otherwise stays untagged
                                                // unless another column tags it.
                                                all0AndBlankCheck = ZeroFormulaCalculation.CheckIfChildCellContains0(ws, depened, ValueToMatch, IsPHhorizontal);
                                                if (all0AndBlankCheck)
                                                {
                                                    taggedRow = true; break;
                                                    // No need to check other columns, mark row as tagged
                                                }

                                            }
                                            else
                                            {
                                                // A visible dependency outside the selection keeps
                                                // this row visible.
                                                taggedRow = true; break;
                                                // No need to check other columns, mark row as tagged
                                            }
                                            #endregion

                                        }
                                        else
                                        {
                                            taggedRow = true; break;
                                            // No need to check other columns, mark row as tagged
                                        }
                                    }
                                    else
                                    {
                                        if (r1.Value2.ToNullString() != null)
                                        {

                                            taggedRow = true; break;
                                            // No need to check other columns, mark row as tagged
                                        }
                                    }
                                }

                            }

                            // Only visible rows with no tagging reason in any column reach this
                            // point.
                            if ((!taggedRow))
                            {
                                // With an end column of "H" the marker goes into column "K" (code
                                // 72 + 3 = 75); the marker is written before the row is hidden.
                                ws.Range[Chr(Asc(ld.EndCol) + 3) + row].Value2 = "BCH";
                                ws.Range[ld.TablePlaceholder.StartCol + row].EntireRow.Hidden = true;
                                hiddenCellsCount += 1;
                            }
                        }
                    }

                    #region hide untagged in updated code
                    // hiding in cases where user has selected rows

                    r1 = null;


                    // The second pass only handles vertical layouts; it revisits rows still
                    // visible after the first pass and decides about group header rows.
                    if(!IsPHhorizontal)
                    {
                        for (int row = selectionFirstRow; row <= selectionLastRow; row++)
                        {
                            Predicate<PrimaryElement> cpd = null;
                            PrimaryElement pelem, last_elem;
                            taggedRow = false;
                            r1 = ws.Range[ld.TablePlaceholder.StartCol + row];
                            if (Convert.ToBoolean(r1.EntireRow.Hidden))
                            {
                                continue;
                            }
                            // The element is looked up in the start column only; when no element
                            // is found the row stays untagged and is hidden below.
                            PrimaryElement primaryElementForTable = GetPlaceholderValue.GetPrimaryElementForCell(ld.TablePlaceholder.StartCol, row, ref ws, ref ld, ph);
                            if (primaryElementForTable != null)
                            {
                                var XsdDetail = tManage.GetElementDetailByHref(primaryElementForTable.ElHref);
                                // Rows with a non-abstract element are skipped here, which also
                                // skips the hiding at the end of the loop, so they stay visible.
                                if (!XsdDetail.IsAbstract) continue;

                                LayoutTaxonomy layoutTaxB = new LayoutTaxonomy(ld);

                                // The header's siblings are gathered from the left primary
                                // elements within the sheet's extended link, and the header is
                                // found among them by href, role name, line number and indent
                                // level.
                                var mergedFilerElementsL = layoutTaxB.GetLeftPrimaryElements(ref ws, ph);

                                var SameLevelPrimaryElementList = new List<PrimaryElement>();
                                pelem = new PrimaryElement();
                                last_elem = new PrimaryElement();
                                GetSameLevelElementList(mergedFilerElementsL, primaryElementForTable, ref SameLevelPrimaryElementList, sheetdetails.ExtendedLink);
                                pelem = SameLevelPrimaryElementList.Find(cpd ?? (cpd = pelem2 => pelem2.ElHref == primaryElementForTable.ElHref
                                                            && pelem2.RoleName == primaryElementForTable.RoleName
                                                            && pelem2.LineNo == primaryElementForTable.LineNo
                                                            && pelem2.IndentLevel == primaryElementForTable.IndentLevel));

                                // Expands the matched element; last_elem's Row is then used as the
                                // last row of the block the header covers.
                                GetExpansionOfElement(pelem, ref last_elem);

                                for (int col = Asc(ld.TablePlaceholder.StartCol); col <= Asc(ld.TablePlaceholder.EndCol); col++)
                                {

                                    // row should not e outside of the range selection
                                    if ((primaryElementForTable.Row >= selectionFirstRow && last_elem.Row <= selectionLastRow))
                                    {
                                        // When the whole block lies inside the selection, any
                                        // visible non-empty cell in this column from the header
                                        // row down to the block's last row tags the header.
                                        for (int processRow = primaryElementForTable.Row; processRow <= last_elem.Row; processRow++)
                                        {
                                            r1 = ws.Range[Chr(col) + processRow];
                                            if (Convert.ToBoolean(r1.EntireRow.Hidden)) continue;

                                            if ((r1.Value2.ToNullString() != null) && (r1.Value2.ToNullString() != string.Empty))
                                            {
                                                taggedRow = true; break;
                                                // No need to check other columns, mark row as tagged
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // we need to crosscheck if any of the other rows is still visible
                                        var dependentRowTagged = false;
                                        // When the block extends past the selection, the header is
                                        // kept if any row below it in the block is still visible,
                                        // whatever that row holds.
                                        for (int dependentRow = primaryElementForTable.Row + 1; dependentRow <= last_elem.Row; dependentRow++)
                                        {
                                            r1 = ws.Range[Chr(col) + dependentRow];
                                            if (Convert.ToBoolean(r1.EntireRow.Hidden)) continue;

                                            dependentRowTagged = true;
                                            break;
                                        }
                                        if (dependentRowTagged)
                                        {
                                            taggedRow = true;
                                            break;
                                        }
                                    }
                                    // Stops the column loop once a column has tagged the header.
                                    if (taggedRow)
                                        break;


                                }
                            }
                            // Headers whose block is empty or fully hidden are marked and hidden
                            // the same way as in the first pass.
                            if ((!taggedRow))
                            {
                                ws.Range[Chr(Asc(ld.EndCol) + 3) + row].Value2 = "BCH";
                                ws.Range[ld.TablePlaceholder.StartCol + row].EntireRow.Hidden = true;
                                hiddenCellsCount += 1;
                            }
                            r1 = null;

                        }
                    }
                   
                    #endregion
                    // The counts from the earlier passes are discarded; hidden rows are now
                    // recounted over the whole table, not just the selection.
                    hiddenCellsCount = 0;

                    for (int row = ld.TablePlaceholder.StartRow; row <= ld.TablePlaceholder.EndRow; row++)
                    {
                        r1 = ws.Range[ld.TablePlaceholder.StartCol + row];
                        if (Convert.ToBoolean(r1.EntireRow.Hidden))
                        {
                            hiddenCellsCount += 1;
                        }
                    }
                    // True only when every row from StartRow to EndRow is hidden, e.g. 11 hidden
                    // rows for a table spanning rows 10..20.
                    if (hiddenCellsCount == (ld.TablePlaceholder.EndRow - ld.TablePlaceholder.StartRow + 1))
                    {
                        // complete table is hidden due to user selection (BCH placeholder row should be hidden in this case)
                        foreach (var top in ld.TopPlaceholders())
                        {
                            // Each top placeholder's first row is marked with "BCH" and hidden,
                            // unless that row is already hidden.
                            r1 = ws.Range[top.StartCol + top.StartRow];
                            if (Convert.ToBoolean(r1.EntireRow.Hidden))
                            {
                                // skipping hidden row
                            }
                            else
                            {
                                ws.Range[Chr(Asc(ld.EndCol) + 3) + top.StartRow].Value2 = "BCH";
                                r1.EntireRow.Hidden = true;
                            }
                        }
                        // hideing Bch row
                        var rbch = ws.Range[ld.TablePlaceholder.StartCol + (ld.TablePlaceholder.StartRow - 1)]; // - 1 for bch row
                        // The row just above the table's start row is hidden as well.
                        rbch.EntireRow.Hidden = true;
                    }

                }
                // Moves the selection to A1 once all layouts are processed, and only when the
                // sheet had at least one layout.
                ws.Range["A1"].Select(); // added for removing range after hiding as it was caoming to the view
            }

            // Locks the sheets again after all changes, pairing with the unlock near the start.
            braroMexCore.Classes.Startup.LockAllSheets(ws.Name);

        }
    }
}
