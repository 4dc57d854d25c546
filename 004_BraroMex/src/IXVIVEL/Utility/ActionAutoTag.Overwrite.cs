/*
 * Copies the aggregated label, note number and value for a shared rule into the tagged table of
 * the current sheet, then refreshes the footnote of each written value cell. IsCellValueUpdated
 * unlocks the sheet per result key and asks ConfirmOverwrite whenever a target already holds text.
 * It relocks the sheet before each return inside the write loop. The overwrite decision lives in
 * beAggregation.overWriteData: null means not yet asked, and the first answer sticks for later
 * cells and calls. HighlightTagCells colours the matching highlight cells green after a write and
 * orange after a refusal.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using braroMex.IXVIVEL.Classes;
using braroMex.braroMexCore.Classes;
using Microsoft.Office.Interop.Excel;

namespace braroMex.IXVIVEL.Utility
{
    public partial class ActionAutoTag
    {
        /// <summary>
        /// Writes the aggregated label, note number and value of a shared rule into the tagged tables of the sheet.
        /// </summary>
        /// <param name="rule">The aggregation rule.</param>
        private bool IsCellValueUpdated(AggregationRule rule)
        {
            // Writing happens only when the rule's element matches the current tag, the rule is
            // shared, and the company registration number differs case-insensitively from the
            // current one; otherwise the method just returns the dataInserted field.
            if (rule.ElementName.Equals(tag))
            {
                if (!cmpMst1.CompanyRegNo.ToUpper().Equals(DataStructure.CompanyRegistrationNo.ToUpper()) && rule.Shared)
                {
                    var results = beAggregation.GetMatchedLabelAndAutoSum(rule.AggregationLabels, tag, dr, isNotesColExist);
                    // Holds the keys already written; it spans every layout entry, so each result
                    // key is written at most once per call.
                    var aggregatedApended = new List<int>();
                    if (results != null && results.Count > 0)
                    {
                        var layoutDetails = beAggregation.GetLayoutDetailForTag(sheetDt, ws, tag);
                        if (layoutDetails != null && layoutDetails.Count > 0)
                        {
                            foreach (var item in layoutDetails)
                            {
                                var tableRng = lytEdtBL.GetTableRngForElement(ws, item, tag);
                                var labelRng = lytEdtBL.GetLabelRngForElement(ws, item, tag);
                                var notesRng = lytEdtBL.GetNoteNumberRngForElement(ws, item, tag);
                                // Keys are handed out in table order: each cell takes the first
                                // unwritten key and then breaks. With keys 3 and 4 and cells A, B
                                // and C, A gets key 3, B gets key 4 and C gets nothing.
                                foreach (Range cell in tableRng.Cells)
                                {
                                    if (cell != null)
                                    {
                                        foreach (var noteKey in results.Keys)
                                        {
                                            if (cell != null && !aggregatedApended.Contains(noteKey))
                                            {
                                                Startup.UnlockAllSheets(ws.Name);
                                                // The key counts as written once reached, even if
                                                // the cell turns out locked and receives no value
                                                // below.
                                                aggregatedApended.Add(noteKey);
                                                // An earlier refusal stops the run before anything
                                                // is written; null counts as not refused here.
                                                if (!(beAggregation.overWriteData ?? true))
                                                {
                                                    HighlightTagCells(column => column >= 1, Color.Orange);
                                                    Startup.LockAllSheets(ws.Name);
                                                    return false;
                                                }

                                                if (labelRng != null)
                                                {
                                                    // The label cell is addressed by column letter plus
                                                    // row, built from the label range.
                                                    string labelAddress = string.Concat(ExtensionMethods.Chr(labelRng.Column), labelRng.Row);
                                                    string labelValue = Convert.ToString(ws.get_Range(labelAddress, Type.Missing).Value2);
                                                    if (!string.IsNullOrEmpty(labelValue) && !string.IsNullOrEmpty(labelValue.Trim()))
                                                    {
                                                        dataInserted = true;
                                                        // Only a non-blank existing label triggers the
                                                        // question; blank cells are written without asking.
                                                        if (!ConfirmOverwrite())
                                                        {
                                                            HighlightTagCells(column => column >= 1, Color.Orange);
                                                            Startup.LockAllSheets(ws.Name);
                                                            return false;
                                                        }
                                                    }
                                                    ws.get_Range(labelAddress, Type.Missing).Value2 = results[noteKey].ParentLabelText;
                                                    HighlightTagCells(column => column == 1, Color.PaleGreen);
                                                    dataInserted = true;
                                                    // Cleared so the label is written only with the
                                                    // first key handled for this layout entry.
                                                    labelRng = null;
                                                }

                                                if (notesRng != null)
                                                {
                                                    string notesAddress = string.Concat(ExtensionMethods.Chr(notesRng.Column), notesRng.Row);
                                                    string notesValue = Convert.ToString(ws.get_Range(notesAddress, Type.Missing).Value2);
                                                    if (!string.IsNullOrEmpty(notesValue) && !string.IsNullOrEmpty(notesValue.Trim()))
                                                    {
                                                        dataInserted = true;
                                                        if (!ConfirmOverwrite())
                                                        {
                                                            HighlightTagCells(column => column >= 2, Color.Orange);
                                                            Startup.LockAllSheets(ws.Name);
                                                            return false;
                                                        }
                                                    }
                                                    // The note number is written first and then blanked
                                                    // when the sheet has no notes column, so in that
                                                    // case the cell ends empty and is not highlighted.
                                                    ws.get_Range(notesAddress, Type.Missing).Value2 = notesItem;
                                                    if (!isNotesColExist)
                                                    {
                                                        ws.get_Range(notesAddress, Type.Missing).Value2 = string.Empty;
                                                    }
                                                    if (isNotesColExist)
                                                    {
                                                        HighlightTagCells(column => column == 2, Color.PaleGreen);
                                                    }
                                                    dataInserted = true;
                                                    notesRng = null;
                                                }

                                                // Locked cells are skipped; an unlocked cell holding
                                                // any text, even whitespace, needs confirmation
                                                // before the unscaled parent value replaces it.
                                                if (!(bool)cell.Locked)
                                                {
                                                    if (!string.IsNullOrEmpty(Convert.ToString(cell.Value2)))
                                                    {
                                                        dataInserted = true;
                                                        if (!ConfirmOverwrite())
                                                        {
                                                            // Result keys double as column numbers for
                                                            // highlighting: after a refusal every cell from this
                                                            // key's column on turns orange, after a write only
                                                            // that column turns green.
                                                            HighlightTagCells(column => column >= noteKey, Color.Orange);
                                                            Startup.LockAllSheets(ws.Name);
                                                            return false;
                                                        }
                                                    }
                                                    cell.Value2 = results[noteKey].ParentValueWithNoScale;
                                                    HighlightTagCells(column => column == noteKey, Color.PaleGreen);
                                                }

                                                if (!(bool)cell.Locked)
                                                {
                                                    // Removes the cell's existing footnote before
                                                    // SetFootnote adds the new one below; the sheet is
                                                    // unlocked only around the deletion.
                                                    FootNotesBL footNotesBL = new FootNotesBL(true);
                                                    Startup.UnlockAllSheets(ws.Name);
                                                    footNotesBL.DeleteFootNote(cell.Row, ExtensionMethods.Chr(cell.Column), ref ws);
                                                    Startup.LockAllSheets(ws.Name);
                                                }

                                                // The footnote label comes from the primary tag's
                                                // label in the input data set and is stored on the
                                                // result before SetFootnote receives it.
                                                results[noteKey].FootnoteParentLabelText = beAggregation.GetPrimaryTagLabel(tag, DataStructure.InputDataSet);
                                                if (!(bool)cell.Locked)
                                                {
                                                    dataInserted = true;
                                                    beAggregation.SetFootnote(ws, cell.Row, ExtensionMethods.Chr(cell.Column), results, noteKey, item, results[noteKey].FootnoteParentLabelText, isOverwriteDragDrop);
                                                }
                                                Startup.LockAllSheets(ws.Name);
                                                // Relocks the sheet, then leaves the key loop so the
                                                // next cell takes the next key.
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // This method only ever sets the field to true, so when nothing is written the result
            // is whatever it held before the call.
            return dataInserted;
        }

        /// <summary>
        /// Asks once whether existing data may be overwritten and returns the current decision.
        /// </summary>
        private bool ConfirmOverwrite()
        {
            // Undecided plus Yes sets true; undecided plus No, or an earlier false, sets false; an
            // earlier true skips both branches with no dialog. The value is not null afterwards,
            // so the final ?? true just returns the stored decision.
            if (!beAggregation.overWriteData.HasValue && MsgBox.Show(MessageResource.BP02_03_EM07, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                beAggregation.overWriteData = true;
            }
            else if (!(beAggregation.overWriteData ?? false))
            {
                beAggregation.overWriteData = false;
            }
            return beAggregation.overWriteData ?? true;
        }

        /// <summary>
        /// Colours the highlighted text cells of the current tag whose column matches the filter.
        /// </summary>
        private void HighlightTagCells(Func<int, bool> columnFilter, Color color)
        {
            // Walks the global highlight list; entries without an element ID or belonging to
            // another tag are left alone.
            foreach (var highlight in HighlightCell.HighlightCellsList)
            {
                if (highlight.ElementID != null && highlight.ElementID.Equals(tag) && columnFilter(highlight.TxTableCell.Column))
                {
                    highlight.TxTableCell.CellFormat.BackColor = color;
                }
            }
        }
    }
}
