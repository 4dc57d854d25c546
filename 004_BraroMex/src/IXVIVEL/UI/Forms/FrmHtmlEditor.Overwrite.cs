/*
 * Merges a dragged DataTable into the layout block that contains the Target cell. The layout at
 * Target is looked up, the label, line-item and dimension placeholders are resolved, and the
 * current row of dimension values is read into a list. The old labels, line items and per-cell
 * footnotes are then cleared. With more than one dragged row and no overwrite requested, each
 * dragged value column is summed into its slot and a footnote showing the breakdown is posted on
 * the matching cell. Otherwise each slot is replaced by the dragged value. Both paths end by
 * writing the joined labels, joined note numbers and the value list back through the placeholder
 * helpers, and every footnote change is wrapped in an UnlockAllSheets/LockAllSheets pair on
 * ws.Name.
 */
using System;
using System.Linq;
using braroMex.braroMexCore.Classes;

namespace braroMex.IXVIVEL.UI.Forms
{
    public partial class FrmHtmlEditor : System.Windows.Forms.Form
    {
        /// <summary>
        /// Drops dtDrag onto the layout at Target. isOverwrite forces replace mode, and a table
        /// with one row or none also takes replace mode. dtDrag must have LineItems and Tags
        /// columns, plus NotesNumber when the notes checkbox is ticked, because they are read by
        /// name while walking the rows. autoTagObject supplies existing footnotes and the RTF
        /// conversion for posted ones.
        /// </summary>
        private void OverwriteDragDrop(Microsoft.Office.Interop.Excel.Range Target, braroMex.IXVIVEL.Utility.ActionAutoTag autoTagObject, System.Data.DataTable dtDrag, bool isOverwrite)
        {
            try
            {
                braroMex.braroMexCore.Classes.SheetEditorBL _sheetEditorBL = new braroMex.braroMexCore.Classes.SheetEditorBL();
                // The sheet details supply the layout list, and the layout that covers Target's
                // column and row is picked from it below.
                braroMex.braroMexCore.Classes.SheetDetails _sheetDetails = _sheetEditorBL.GetSheetDetails(ws.Name, true, true);
                braroMex.braroMexCore.Classes.LayoutEditorBL _layoutedirBL = new braroMex.braroMexCore.Classes.LayoutEditorBL();
                // The checkbox is read once here, so it decides for the whole drop whether dtDrag
                // carries a NotesNumber column and where value columns start.
                bool isNotesColumn = chkBoxNoteColumn.Checked;
                System.Collections.Generic.List<braroMex.braroMexCore.Classes.LayoutDetails> _layouts = _sheetDetails.Layouts;
                // _layouts is passed by ref, and the lookup uses Target's column and row.
                braroMex.braroMexCore.Classes.LayoutDetails _layoutDetails = _layoutedirBL.GetLayoutForCell(Target.Column.Chr(), Target.Row, ref _layouts);

                braroMex.braroMexCore.Classes.Placeholder phDescriptionValue = null;
                // Each lookup may return null when the layout lacks that placeholder, and the
                // Get/Update helpers receive the null as is.
                braroMex.braroMexCore.Classes.Placeholder phDescriptionLabel = GetPlaceHolder(_layoutDetails, "#PRMUSRLBL#");
                braroMex.braroMexCore.Classes.Placeholder phLineItems = GetPlaceHolder(_layoutDetails, "#SERIAL#");
                braroMex.braroMexCore.Classes.Placeholder phDimensionValue = GetPlaceHolder(_layoutDetails, "#PRIM#");

                // When the label placeholder lies horizontally, the #DIMUSRLBL# placeholder takes
                // over as the label target for every later read and write, and phDescriptionValue
                // points to the same object.
                if (phDescriptionLabel != null && _layoutDetails.IsPlaceholderHorizontal(phDescriptionLabel))
                {
                    phDescriptionValue = GetPlaceHolder(_layoutDetails, "#DIMUSRLBL#");
                    phDescriptionLabel = phDescriptionValue;
                }

                string descriptionLabel = string.Empty;
                descriptionLabel = GetValueForPlaceholderTarget(phDescriptionLabel, Target, ws, _layoutDetails);

                string dimentionValue = GetValueForPlaceholderTarget(phDimensionValue, Target, ws, _layoutDetails);

                Microsoft.Office.Interop.Excel.Range descriptionRange = GetTableRangeOnlyRowWise(phDescriptionLabel, Target, ws, _layoutDetails);

                string lineItemValue = GetValueForPlaceholderTarget(phLineItems, Target, ws, _layoutDetails);

                // selectedrem holds the dimension row's current values, one string per slot. It is
                // the list that both branches edit and write back, and it is read before the
                // updates below rewrite this row.
                System.Collections.Generic.List<string> selectedrem = GetTableValueForPlaceholderTarget(phDimensionValue, Target, ws, _layoutDetails);

                // The cells behind those slots are walked in order twice: once to delete
                // footnotes, and in aggregate mode again to pair each value column with a cell.
                Microsoft.Office.Interop.Excel.Range dimensionRange = GetTableRangeOnlyRowWise(phDimensionValue, Target, ws, _layoutDetails);

                // The label and line-item placeholders are blanked now, and they get the newly
                // joined texts at the end of either branch.
                UpdateValueForPlaceholderTarget(phDescriptionLabel, Target, ws, _layoutDetails, string.Empty, string.Empty);

                UpdateValueForPlaceholderTarget(phLineItems, Target, ws, _layoutDetails, string.Empty, string.Empty);

                // Writes the captured values back with the flag set to true; the final writes in
                // both branches pass false.
                UpdateValueTablePlaceholderTargetRowWise(phDimensionValue, Target, ws, _layoutDetails, selectedrem, true);

                // j counts cells so that the slot at the same position in selectedrem can be
                // blanked, and the Count check skips positions past the list's end. For example, a
                // range of four cells with three slots blanks slots 0 to 2.
                int j = 0;
                if (dimensionRange != null)
                {
                    foreach (Microsoft.Office.Interop.Excel.Range range in dimensionRange)
                    {
                        if (selectedrem.Count > j)
                        {
                            // Blanking here means aggregate mode starts each covered slot from
                            // zero, and replace mode leaves any covered slot with no dragged value
                            // empty.
                            selectedrem[j] = string.Empty;
                        }

                        j++;

                        // A new FootNotesBL is built for each cell, and the sheets are unlocked
                        // only around the delete and locked again right after it.
                        braroMex.braroMexCore.Classes.FootNotesBL fnotesBL = new braroMex.braroMexCore.Classes.FootNotesBL(true);

                        braroMex.braroMexCore.Classes.Startup.UnlockAllSheets(ws.Name);
                        fnotesBL.DeleteFootNote(range.Row, range.Column.Chr(), ref ws);
                        braroMex.braroMexCore.Classes.Startup.LockAllSheets(ws.Name);
                    }
                }

                System.Data.DataRow dtFileRow = null;
                var str = new System.Text.StringBuilder();
                var strNote = new System.Text.StringBuilder();
                System.Collections.Generic.List<Microsoft.Office.Interop.Excel.Range> rangeList = new System.Collections.Generic.List<Microsoft.Office.Interop.Excel.Range>();
                System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<braroMex.IXVIVEL.Classes.FootnoteAggregateText>> tempColumnTextDictionary
                       = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<braroMex.IXVIVEL.Classes.FootnoteAggregateText>>();

                // Footnote amounts use this scale: the template scale at Target, unless
                // ScaleDictionary has an entry for Target's primary tag, in which case that entry
                // wins. A template scale of 1 with a dictionary entry of 1000 gives 1000.
                long UnitScale = GetTemplateScale(ws, Target.Column.Chr(), Target.Row, _layoutDetails);
                string i = GetPrimaryTagFromRange(Target);
                if (FrmHtmlEditor.ScaleDictionary.ContainsKey(i))
                {
                    UnitScale = FrmHtmlEditor.ScaleDictionary[i];
                }

                // startColumn is the first dtDrag column whose values map to slots: 2, or 3 with
                // the notes column. A column's slot is columnNumber - startColumn, so with notes
                // on, column 3 goes to slot 0 and column 5 to slot 2.
                int startColumn = 2;
                int columnIndex = 0;
                if (isNotesColumn)
                {
                    startColumn++;
                }

                // These hold the state of the cell currently paired with a value column in
                // aggregate mode: its existing footnote, or the prefix template used when it has
                // none.
                string parentfootNoteText = string.Empty;
                string parentFootNoteTextStart = string.Empty;
                Microsoft.Office.Interop.Excel.Range parentRange = null;
                decimal existingValue = 0;
                // Aggregate mode is taken only for two or more dragged rows without overwrite. A
                // single row always falls to the replace branch below, even without overwrite, and
                // gets no footnote.
                if (dtDrag.Rows.Count > 1 && !isOverwrite)
                {
                    for (int columnNumber = 0; columnNumber < dtDrag.Columns.Count; columnNumber++)
                    {
                        // From startColumn on, each column claims the next cell of dimensionRange
                        // that rangeList has not taken yet, so value columns pair with cells in
                        // order. When the cells run out, parentRange stays null and that column's
                        // values are skipped below; columns before startColumn leave parentRange
                        // null too.
                        if (startColumn <= columnNumber && dimensionRange != null)
                        {
                            parentRange = null;
                            foreach (Microsoft.Office.Interop.Excel.Range range in dimensionRange)
                            {
                                if (!CheckWhetherRangeExist(rangeList, range))
                                {
                                    existingValue = 0;
                                    rangeList.Add(range);
                                    parentRange = range;
                                    // An existing footnote on the cell is kept and continued, and
                                    // a new prefix is built only when there is none.
                                    parentfootNoteText = GetExistingFootnote(range, ws, autoTagObject);

                                    if (string.IsNullOrEmpty(parentfootNoteText))
                                    {
                                        // The year of the cell's local end date opens the prefix
                                        // text.
                                        DateTime endDate = braroMex.braroMexCore.Classes.GetPlaceholderValue.GetLocalEndDate(range.Column.Chr(), range.Row, ref ws, ref _layoutDetails);
                                        int builder = endDate.Year;
                                        // An empty cell counts as 0 before parsing.
                                        string rangeValue = Convert.ToString(ws.get_Range(range.Column.Chr() + "" + range.Row).Value2);
                                        if (string.IsNullOrEmpty(rangeValue))
                                        {
                                            rangeValue = "0";
                                        }

                                        // The prefix is the year, a colon, the dimension value and
                                        // a {0} slot in brackets, ending with ' = '. {0} is filled
                                        // later by string.Format with the posted total; for
                                        // dimension value 'Revenue' and end year Y it reads 'Y:
                                        // Revenue [{0}] = '.
                                        var textToStore = new System.Text.StringBuilder();
                                        textToStore.Append(builder);
                                        textToStore.Append(": ");
                                        textToStore.Append(dimentionValue);
                                        textToStore.Append(" [");
                                        textToStore.Append("{0}");
                                        textToStore.Append("] = ");
                                        parentFootNoteTextStart = textToStore.ToString();
                                        decimal.TryParse(rangeValue, out existingValue);
                                    }

                                    // The loop stops at the first unclaimed cell, so each column
                                    // takes one cell at most.
                                    break;
                                }
                            }
                        }

                        // The row loop runs for every column. The == comparisons against LineItems
                        // and NotesNumber compare the two cell objects by reference, which matches
                        // on that named column itself.
                        for (int rowIndex = 0; rowIndex < dtDrag.Rows.Count; rowIndex++)
                        {
                            dtFileRow = dtDrag.Rows[rowIndex];
                            if (dtFileRow["LineItems"] == dtFileRow[columnNumber])
                            {
                                if (!string.IsNullOrEmpty(Convert.ToString(dtFileRow["LineItems"])))
                                {
                                    // The first row gets no separator, and each later row appends
                                    // '| ' before its label. Rows 'Sales' and 'Cost' give 'Sales |
                                    // Cost '.
                                    if (dtFileRow != dtDrag.Rows[0])
                                    {
                                        str.Append("| ");
                                        if (str.ToString().Equals("|"))
                                        {
                                            str = new System.Text.StringBuilder();
                                        }
                                    }

                                    str.Append(Convert.ToString(dtFileRow["LineItems"]) + " ");
                                }
                            }

                            if (isNotesColumn)
                            {
                                // Note numbers are comma-joined the same way, for example '3,5'.
                                // If the first row has no number, the lone leading comma is
                                // dropped by the reset.
                                if (dtFileRow["NotesNumber"] == dtFileRow[columnNumber])
                                {
                                    if (!string.IsNullOrEmpty(Convert.ToString(dtFileRow["NotesNumber"])))
                                    {
                                        if (dtFileRow != dtDrag.Rows[0] && !string.IsNullOrEmpty(Convert.ToString(dtFileRow["NotesNumber"])))
                                        {
                                            strNote.Append(",");
                                            if (strNote.ToString().Equals(","))
                                            {
                                                strNote = new System.Text.StringBuilder();
                                            }
                                        }

                                        strNote.Append(Convert.ToString(dtFileRow["NotesNumber"]));
                                    }
                                }
                            }

                            // Only value cells pass: the column must not be NotesNumber (when
                            // notes are on), LineItems or Tags, and a cell must have been paired
                            // with this column.
                            if ((isNotesColumn && dtFileRow["NotesNumber"] != dtFileRow[columnNumber] || !isNotesColumn)
                                && (dtFileRow["LineItems"] != dtFileRow[columnNumber]
                                    && dtFileRow["Tags"] != dtFileRow[columnNumber] && parentRange != null))
                            {
                                // The Count check drops value columns that have no slot in the
                                // dimension row.
                                if (selectedrem.Count > columnNumber - startColumn)
                                {
                                    decimal valueToBeStore = 0;
                                    decimal.TryParse(selectedrem[columnNumber - startColumn], out valueToBeStore);
                                    decimal valueComingFromDrag = 0;
                                    decimal.TryParse(Convert.ToString(dtFileRow[columnNumber]), out valueComingFromDrag);
                                    // Each slot keeps a running sum: every row adds its parsed
                                    // value, and unparsable text counts as 0. With the slot
                                    // blanked earlier, rows 12.5 and 7.5 leave '20'.
                                    selectedrem[columnNumber - startColumn] = string.Empty + (valueToBeStore + valueComingFromDrag);
                                    columnIndex = columnNumber - startColumn;
                                    // Entries are grouped by slot, one FootnoteAggregateText per
                                    // contributing row in row order. Each entry records the row
                                    // label, its value times UnitScale, the running total, the
                                    // paired cell and the text the footnote starts with.
                                    if (!tempColumnTextDictionary.Keys.Contains(columnIndex))
                                    {
                                        var tempTextList = new System.Collections.Generic.List<braroMex.IXVIVEL.Classes.FootnoteAggregateText>();
                                        var tempText = new braroMex.IXVIVEL.Classes.FootnoteAggregateText
                                        {
                                            Label = Convert.ToString(dtFileRow["LineItems"]),
                                            Value = valueComingFromDrag * UnitScale
                                        };

                                        if (!string.IsNullOrEmpty(parentfootNoteText))
                                        {
                                            // An existing footnote is continued with ' +', which
                                            // the join below treats as a point where no extra
                                            // separator is needed.
                                            tempText.ParentFootnoteText = parentfootNoteText + " +";
                                        }
                                        else
                                        {
                                            // Without an existing footnote, the entry carries the
                                            // new prefix, whose {0} is filled at posting time.
                                            tempText.ParentFootnoteText = parentFootNoteTextStart;
                                        }

                                        // TotalValue is the slot's running sum after this row,
                                        // times UnitScale.
                                        tempText.TotalValue = (valueToBeStore + valueComingFromDrag) * UnitScale;
                                        tempText.RangeCell = parentRange;
                                        tempTextList.Add(tempText);
                                        tempColumnTextDictionary.Add(columnIndex, tempTextList);
                                    }
                                    else
                                    {
                                        var tempTextTitle = tempColumnTextDictionary[columnIndex];
                                        var tempText = new braroMex.IXVIVEL.Classes.FootnoteAggregateText
                                        {
                                            Label = Convert.ToString(dtFileRow["LineItems"]),
                                            Value = valueComingFromDrag * UnitScale
                                        };
                                        if (!string.IsNullOrEmpty(parentfootNoteText))
                                        {
                                            tempText.ParentFootnoteText = parentfootNoteText + " +";
                                        }
                                        else
                                        {
                                            tempText.ParentFootnoteText = parentFootNoteTextStart;
                                        }

                                        tempText.TotalValue = (valueToBeStore + valueComingFromDrag) * UnitScale;
                                        tempText.RangeCell = parentRange;
                                        tempTextTitle.Add(tempText);
                                    }
                                }
                            }
                        }
                    }

                    // Builds one footnote per slot: the first entry's start text followed by each
                    // entry's FootnoteText, joined with ' + ' unless the text already ends in a
                    // plus or equals joint.
                    var rfnotebl = new System.Text.StringBuilder();
                    foreach (int colNumbers in tempColumnTextDictionary.Keys)
                    {
                        if (tempColumnTextDictionary[colNumbers].Count > 0)
                        {
                            rfnotebl.Append(tempColumnTextDictionary[colNumbers][0].ParentFootnoteText);
                        }

                        decimal totalValue = 0;

                        foreach (braroMex.IXVIVEL.Classes.FootnoteAggregateText tempText in tempColumnTextDictionary[colNumbers])
                        {
                            totalValue = totalValue + tempText.Value;
                            if (rfnotebl.ToString().EndsWith(" +") || rfnotebl.ToString().EndsWith(" + ") || rfnotebl.ToString().EndsWith(" = ") || rfnotebl.ToString().EndsWith(" ="))
                            {
                                // No ' + ' is added straight after the start text or another
                                // joint, so the first entry follows ' = ' or ' +' directly.
                                rfnotebl.Append(tempText.FootnoteText);
                            }
                            else
                            {
                                rfnotebl.Append(" + ");
                                rfnotebl.Append(tempText.FootnoteText);
                            }

                            // The footnote is posted only on the slot's last entry, because by
                            // then selectedrem holds the full sum for that slot.
                            if (tempColumnTextDictionary[colNumbers].Last().Equals(tempText))
                            {
                                decimal valueToPost = 0;
                                // selectedrem is indexed by the same slot key, so valueToPost is
                                // the summed value. For example, 20 with UnitScale 1000 formats as
                                // '20,000'.
                                decimal.TryParse(selectedrem[colNumbers], out valueToPost);
                                // Locked cells and dropdown cells get no footnote.
                                if (!(bool)tempText.RangeCell.Locked && !braroMex.IXVIVEL.Utility.CommonUtilExcel.CheckIfDropdownCell(tempText.RangeCell, ws, false))
                                {
                                    var fnotebl = new braroMex.braroMexCore.Classes.FootNotesBL(true);
                                    var footNoteToBePost = new braroMex.braroMexCore.Classes.FootNotes();
                                    // string.Format fills the {0} slot of a new prefix with the
                                    // scaled total. The format adds thousands separators and keeps
                                    // only the decimals present, with no trailing zeros.
                                    footNoteToBePost.HtmlText = string.Format(rfnotebl.ToString(), (valueToPost * UnitScale).ToString("#,##0.############################"));
                                    // autoTagObject converts the composed text before it is
                                    // stored.
                                    footNoteToBePost.HtmlText = autoTagObject.GetRTFtext(footNoteToBePost.HtmlText);
                                    braroMex.braroMexCore.Classes.Startup.UnlockAllSheets(ws.Name);
                                    fnotebl.SetFootNote(ws, footNoteToBePost, tempText.RangeCell.Row, tempText.RangeCell.Column.Chr());
                                    braroMex.braroMexCore.Classes.Startup.LockAllSheets(ws.Name);
                                    // The builder is cleared after a post so that the next slot
                                    // starts its own text.
                                    rfnotebl = new System.Text.StringBuilder();
                                }
                            }
                        }
                    }

                    // Aggregate results are written back: joined labels to the label placeholder,
                    // note numbers to the #SERIAL# placeholder, and the summed values to the
                    // dimension row.
                    UpdateValueForPlaceholderTarget(phDescriptionLabel, Target, ws, _layoutDetails, str.ToString(), string.Empty);

                    UpdateValueForPlaceholderTarget(phLineItems, Target, ws, _layoutDetails, strNote.ToString(), string.Empty);

                    UpdateValueTablePlaceholderTargetRowWise(phDimensionValue, Target, ws, _layoutDetails, selectedrem, false);
                }
                else
                {
                    // Replace mode uses the same label and note joining but with a bare '|'
                    // separator, so rows 'Sales' and 'Cost' give 'Sales |Cost '.
                    for (int columnNumber = 0; columnNumber < dtDrag.Columns.Count; columnNumber++)
                    {
                        for (int rowIndex = 0; rowIndex < dtDrag.Rows.Count; rowIndex++)
                        {
                            dtFileRow = dtDrag.Rows[rowIndex];
                            if (dtFileRow["LineItems"] == dtFileRow[columnNumber])
                            {
                                if (!string.IsNullOrEmpty(Convert.ToString(dtFileRow["LineItems"])))
                                {
                                    if (dtFileRow != dtDrag.Rows[0])
                                    {
                                        str.Append("|");
                                        // If the first row had no label, the lone '|' is dropped
                                        // here.
                                        if (str.ToString().Equals("|"))
                                        {
                                            str = new System.Text.StringBuilder();
                                        }
                                    }

                                    str.Append(Convert.ToString(dtFileRow["LineItems"]) + " ");
                                }
                            }

                            if (isNotesColumn)
                            {
                                if (dtFileRow["NotesNumber"] == dtFileRow[columnNumber])
                                {
                                    if (!string.IsNullOrEmpty(Convert.ToString(dtFileRow["NotesNumber"])))
                                    {
                                        if (dtFileRow != dtDrag.Rows[0])
                                        {
                                            strNote.Append(",");
                                            if (strNote.ToString().Equals(","))
                                            {
                                                strNote = new System.Text.StringBuilder();
                                            }
                                        }

                                        strNote.Append(Convert.ToString(dtFileRow["NotesNumber"]));
                                    }
                                }
                            }

                            // This is the same value-column test as in aggregate mode, but no
                            // paired cell is needed because no footnote is written.
                            if ((isNotesColumn && dtFileRow["NotesNumber"] != dtFileRow[columnNumber] || !isNotesColumn)
                                       && dtFileRow["LineItems"] != dtFileRow[columnNumber]
                                            && dtFileRow["Tags"] != dtFileRow[columnNumber])
                            {
                                if (selectedrem.Count > columnNumber - startColumn)
                                {
                                    // An empty dragged value blanks the slot; any other value
                                    // replaces the slot instead of being added to it.
                                    if (!string.IsNullOrEmpty(Convert.ToString(dtFileRow[columnNumber])))
                                    {
                                        decimal valueComingFromDrag = 0;
                                        bool percentagePresent = false;
                                        // If writing the stripped text back throws, the empty
                                        // catch leaves the flag false and the '%' in place, so the
                                        // value parses as 0.
                                        try
                                        {
                                            if (!string.IsNullOrEmpty(Convert.ToString(dtFileRow[columnNumber])))
                                            {
                                                // A '%' after the first character is stripped from
                                                // the cell in dtDrag itself and remembered, so
                                                // '12.5%' parses as 12.5 and is written back as
                                                // '12.5%'. A '%' at the very start stays in, and the
                                                // value then parses as 0.
                                                if (Convert.ToString(dtFileRow[columnNumber]).IndexOf("%") > 0)
                                                {
                                                    dtFileRow[columnNumber] = Convert.ToString(dtFileRow[columnNumber]).Replace("%", string.Empty);
                                                    percentagePresent = true;
                                                }
                                            }
                                        }
                                        catch
                                        {
                                        }

                                        // Unparsable text becomes 0.
                                        decimal.TryParse(Convert.ToString(dtFileRow[columnNumber]), out valueComingFromDrag);
                                        if (!percentagePresent)
                                        {
                                            selectedrem[columnNumber - startColumn] = string.Empty + valueComingFromDrag;
                                        }
                                        else
                                        {
                                            selectedrem[columnNumber - startColumn] = valueComingFromDrag + "%";
                                        }
                                    }
                                    else
                                    {
                                        selectedrem[columnNumber - startColumn] = string.Empty;
                                    }
                                }
                            }
                        }
                    }

                    // Replace-mode results are written back the same way as in aggregate mode.
                    UpdateValueForPlaceholderTarget(phDescriptionLabel, Target, ws, _layoutDetails, str.ToString(), string.Empty);

                    UpdateValueForPlaceholderTarget(phLineItems, Target, ws, _layoutDetails, strNote.ToString(), string.Empty);

                    UpdateValueTablePlaceholderTargetRowWise(phDimensionValue, Target, ws, _layoutDetails, selectedrem, false);
                }
            }
            catch (System.Exception ex)
            {
                throw ex;
            }
        }
    }
}
