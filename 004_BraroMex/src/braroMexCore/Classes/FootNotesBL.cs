/*
 * Manages footnotes and text blocks attached to worksheet cells through Excel interop. A cell is
 * tied to its stored FootNotes record by a name in the sheet's Names collection, found by scanning
 * those names or created as fn_N from a counter kept in MainSheet!AB1. The record's HtmlText is
 * saved through FootNotes, and the ForFootNote flag picks footnote or text-block storage. A
 * footnote shows as a cell comment; a text block shows as TextData.RichTextKey written into the
 * locked cell. Text-block edits and deletes fan out to the cells GetMatchedTextBlockAddr finds
 * sharing the same primary element and period, with Excel events off until a finally restores
 * them.
 */
using braroMex.IXVIVEL.Classes;
using static braroMex.IXVIVEL.Classes.Constant;
using braroMex.IXVIVEL.Utility;
using Microsoft.Office.Interop.Excel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// The behaviour of an instance depends on ForFootNote: true works on footnotes shown as cell
    /// comments, false on text blocks shown as a marker value.
    /// </summary>
    public class FootNotesBL
    {
        /// <summary>
        /// Passed to every FootNotes get, set and clear call in this class;
        /// SyncTextBlockWithOtherWorksheet sets it to false for the rest of this instance's life.
        /// </summary>
        bool ForFootNote = false;
        public FootNotesBL(bool ForFootNotes)
        {
            ForFootNote = ForFootNotes;
        }

        /// <summary>
        /// Loads the stored record for the note's SheetID and RangeName, copies only HtmlText onto
        /// it and saves it back, so the other stored fields keep their values. Any exception from
        /// loading or saving becomes false, and callers add the comment or marker only when this
        /// returns true.
        /// </summary>
        public bool SetFootNote(FootNotes footnote)
        {
            try
            {
                FootNotes ftnote = FootNotes.GetFootnote(footnote.SheetID, footnote.RangeName, 0,ForFootNote);                 
                ftnote.HtmlText = footnote.HtmlText;
                FootNotes.SetFootnote(ftnote, ForFootNote);
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Cached handle to MainSheet!AB1, the counter cell behind generated fn_N names. It is
        /// static, so every instance shares it and it is fetched only once; the count itself lives
        /// in the workbook cell.
        /// </summary>
        static Range rngIncVal = null;
        /// <summary>
        /// Collects addresses, as 'Sheet!ColRow', of cells that share the primary element of the
        /// given cell and have the same start and end dates. This overload looks up the given
        /// cell's layout and #PRIM# placeholder itself. Returns an empty list when the cell has no
        /// primary element.
        /// </summary>
        private List<string> GetMatchedTextBlockAddr(Worksheet ws, int ROW, string COL)
        {
            List<string> SrcList = new List<string>();
            LayoutEditorBL layoutEditorBL = new LayoutEditorBL();

            List<LayoutDetails> lstLayouts = layoutEditorBL.GetLayoutDetailsFromSheet(((_Worksheet)ws).Name, true);

            LayoutDetails lyt = layoutEditorBL.GetLayoutForCell(COL, ROW, ref lstLayouts);
            List<Placeholder> plcs = lyt.Placeholders;
            // #PRIM# marks the placeholder that holds the primary element.
            Placeholder prmPlc = plcs.Find(p => p.PlaceholderId == "#PRIM#");

            PrimaryElement prmElement = GetPlaceholderValue.GetPrimaryElementForCell(COL, ROW, ref ws, ref lyt, prmPlc);
            if (prmElement != null)
            {
                List<string> srcAddr1 = null;
                string tmpSheetName1 = prmElement.ElHref;
                // The period of the source cell; candidates must match it exactly in
                // isDateMatchForTextBlock.
                DateTime StartDate = GetPlaceholderValue.GetLocalStartDate(COL, ROW, ref ws, ref lyt);
                DateTime EndDate = GetPlaceholderValue.GetLocalEndDate(COL, ROW, ref ws, ref lyt);
                //Handling for Signature tag
                if (StartDate == DateTime.MinValue)
                {
                    // MinValue means no local date was found, so the global current period stands
                    // in; isDateMatchForTextBlock applies the same fallback, so both sides stay
                    // comparable.
                    StartDate = GetPlaceholderValue.GlobalCurrentStartDate();
                }

                if (EndDate == DateTime.MinValue)
                {
                    EndDate = GetPlaceholderValue.GlobalCurrentEndDate(); ;
                }

                // Candidate addresses with a sheet part and a cell part, each parsed in the loop
                // below.
                srcAddr1 = CommonData.FindItemsOnSheet(prmElement.ElHref);
                string prvSheetName = string.Empty;
                List<LayoutDetails> allSheetsLyt = null;
                for (int iin = 0; iin < srcAddr1.Count; iin++)
                {
                    string tmpSheetName = srcAddr1[iin].GetSheetName();
                    string tmpCellAddr = srcAddr1[iin].GetCellAddress();
                    string col = tmpCellAddr.GetColumnFromCellAddress();
                    int row = tmpCellAddr.GetRowFromCellAddress();

                    // On a sheet change ws switches, and the address there must hold text starting
                    // with ElHref before that sheet's layouts are read. Once prvSheetName is set,
                    // later addresses on the same sheet skip this value check. A failing address
                    // leaves prvSheetName unchanged, so the next address on that sheet is checked
                    // again.
                    if (prvSheetName != tmpSheetName)
                    {
                        // Reassigning the parameter does not affect the caller's variable, because
                        // ws is a local copy of the reference.
                        ws = CommonData._WORKBOOK.Worksheets[tmpSheetName] as Worksheet;
                        string cellVal = (((_Worksheet)ws).Range[col + row].Value2).ToNullString();
                        if (cellVal == null || !cellVal.StartsWith(prmElement.ElHref))
                        {
                            continue;
                        }
                        allSheetsLyt = layoutEditorBL.GetLayoutDetailsFromSheet(((_Worksheet)ws).Name, true);
                        prvSheetName = tmpSheetName;
                    }
                    // Addresses outside any layout, or in a layout without #PRIM#, are dropped.
                    lyt = layoutEditorBL.GetLayoutForCell(col, row, ref allSheetsLyt);
                    if (lyt == null)
                        continue;

                    List<Placeholder> tmpPlcs = lyt.Placeholders;
                    prmPlc = tmpPlcs.Find(p => p.PlaceholderId == "#PRIM#");
                    if (prmPlc == null)
                        continue;

                    // Vertical primary placeholder: the element sits in a row, so every table
                    // column of that row is a candidate and each must pass the date test. Example:
                    // table columns C to F and an element at row 12 give candidates C12, D12, E12
                    // and F12.
                    if (lyt.IsPlaceholderVertical(prmPlc))
                    {
                        for (int i = lyt.TablePlaceholder.StartCol.Asc(); i <= lyt.TablePlaceholder.EndCol.Asc(); i++)
                        {
                            // The skip test looks at the primary cell col+row, not at column i. It
                            // drops the cell only when the cell lies left of the table and is also
                            // hidden or above StartRow.
                            Range r = ((_Worksheet)ws).Range[col + row];

                            if (((Convert.ToBoolean(r.EntireRow.Hidden)) || r.Row < lyt.TablePlaceholder.StartRow)
                                && r.Column < lyt.TablePlaceholder.StartCol.Asc())
                            {
                                continue;
                            }
                            if (isDateMatchForTextBlock(i.Chr(), row, StartDate, EndDate, ws, lyt, prmPlc))
                            {
                                string destRefString = string.Format("{0}!{1}{2}", ((_Worksheet)ws).Name, i.Chr(), row);
                                SrcList.Add(destRefString);
                            }
                        }
                    }
                    else
                    {
                        // Horizontal primary placeholder: the element sits in a column, and the
                        // one address kept is that column at the table's StartRow, with no date
                        // test. Example: an element at G20 in a table starting at row 5 gives
                        // 'Sheet!G5'.
                        Range r = ((_Worksheet)ws).Range[col + row];

                        if (((Convert.ToBoolean(r.EntireRow.Hidden)) || r.Row < lyt.TablePlaceholder.StartRow)
                            && r.Column < lyt.TablePlaceholder.StartCol.Asc())
                        {
                            continue;
                        }

                        string destRefString = string.Format("{0}!{1}{2}", ((_Worksheet)ws).Name, col, lyt.TablePlaceholder.StartRow);
                        SrcList.Add(destRefString);
                    }
                }
            }
            return SrcList;
        }

        #region As on 17-May-2016
        /// <summary>
        /// Runs the same search as the overload above, but the starting layout and #PRIM#
        /// placeholder come from the caller, which saves a layout lookup per cell when a whole
        /// layout is walked. Reassigning lyt and prmPlc inside the loop does not change the
        /// caller's variables.
        /// </summary>
        private List<string> GetMatchedTextBlockAddr(Worksheet ws, int ROW, string COL, LayoutDetails lyt, Placeholder prmPlc)
        {
            LayoutEditorBL layoutEditorBL = new LayoutEditorBL();
            List<string> SrcList = new List<string>();

            PrimaryElement prmElement = GetPlaceholderValue.GetPrimaryElementForCell(COL, ROW, ref ws, ref lyt, prmPlc);
            if (prmElement != null)
            {
                List<string> srcAddr1 = null;
                string tmpSheetName1 = prmElement.ElHref;
                DateTime StartDate = GetPlaceholderValue.GetLocalStartDate(COL, ROW, ref ws, ref lyt);
                DateTime EndDate = GetPlaceholderValue.GetLocalEndDate(COL, ROW, ref ws, ref lyt);

                //Handling for Signature tag
                if (StartDate == DateTime.MinValue)
                {
                    StartDate = GetPlaceholderValue.GlobalCurrentStartDate();
                }

                if (EndDate == DateTime.MinValue)
                {
                    EndDate = GetPlaceholderValue.GlobalCurrentEndDate(); ;
                }

                // From here the candidate walk matches the overload above step by step.
                srcAddr1 = CommonData.FindItemsOnSheet(prmElement.ElHref);
                string prvSheetName = string.Empty;
                List<LayoutDetails> allSheetsLyt = null;
                for (int iin = 0; iin < srcAddr1.Count; iin++)
                {
                    string tmpSheetName = srcAddr1[iin].GetSheetName();
                    string tmpCellAddr = srcAddr1[iin].GetCellAddress();
                    string col = tmpCellAddr.GetColumnFromCellAddress();
                    int row = tmpCellAddr.GetRowFromCellAddress();

                    if (prvSheetName != tmpSheetName)
                    {
                        ws = CommonData._WORKBOOK.Worksheets[tmpSheetName] as Worksheet;
                        string cellVal = (((_Worksheet)ws).Range[col + row].Value2).ToNullString();
                        if (cellVal == null || !cellVal.StartsWith(prmElement.ElHref))
                        {
                            continue;
                        }
                        allSheetsLyt = layoutEditorBL.GetLayoutDetailsFromSheet(((_Worksheet)ws).Name, true);
                        prvSheetName = tmpSheetName;
                    }
                    lyt = layoutEditorBL.GetLayoutForCell(col, row, ref allSheetsLyt);
                    if (lyt == null)
                        continue;

                    List<Placeholder> tmpPlcs = lyt.Placeholders;
                    prmPlc = tmpPlcs.Find(p => p.PlaceholderId == "#PRIM#");
                    if (prmPlc == null)
                        continue;

                    if (lyt.IsPlaceholderVertical(prmPlc))
                    {
                        for (int i = lyt.TablePlaceholder.StartCol.Asc(); i <= lyt.TablePlaceholder.EndCol.Asc(); i++)
                        {
                            Range r = ((_Worksheet)ws).Range[col + row];

                            if (((Convert.ToBoolean(r.EntireRow.Hidden)) || r.Row < lyt.TablePlaceholder.StartRow)
                                && r.Column < lyt.TablePlaceholder.StartCol.Asc())
                            {
                                continue;
                            }
                            if (isDateMatchForTextBlock(i.Chr(), row, StartDate, EndDate, ws, lyt, prmPlc))
                            {
                                string destRefString = string.Format("{0}!{1}{2}", ((_Worksheet)ws).Name, i.Chr(), row);
                                SrcList.Add(destRefString);
                            }
                        }
                    }
                    else
                    {
                        Range r = ((_Worksheet)ws).Range[col + row];

                        if (((Convert.ToBoolean(r.EntireRow.Hidden)) || r.Row < lyt.TablePlaceholder.StartRow)
                            && r.Column < lyt.TablePlaceholder.StartCol.Asc())
                        {
                            continue;
                        }

                        string destRefString = string.Format("{0}!{1}{2}", ((_Worksheet)ws).Name, col, lyt.TablePlaceholder.StartRow);
                        SrcList.Add(destRefString);
                    }
                }
            }
            return SrcList;
        }
        #endregion

        /// <summary>
        /// True only when the cell's start and end dates equal the given ones exactly, after the
        /// same MinValue-to-global fallback used for the source. Example: for a source period P, a
        /// cell with no local dates matches only if the global current period is also P.
        /// </summary>
        private bool isDateMatchForTextBlock(string COL, int ROW, DateTime startDate, DateTime endDate, Worksheet ws, LayoutDetails lyt, Placeholder prmPlc)
        {
            bool isDtMatch = false;
            DateTime cellStartDate = GetPlaceholderValue.GetLocalStartDate(COL, ROW, ref ws, ref lyt);
            DateTime cellEndDate = GetPlaceholderValue.GetLocalEndDate(COL, ROW, ref ws, ref lyt);
            //Handling for Signature tag
            if (cellStartDate == DateTime.MinValue)
            {
                cellStartDate = GetPlaceholderValue.GlobalCurrentStartDate();
            }

            if (cellEndDate == DateTime.MinValue)
            {
                cellEndDate = GetPlaceholderValue.GlobalCurrentEndDate();
            }

            if (cellStartDate == startDate && cellEndDate == endDate)
            {
                isDtMatch = true;
            }
            return isDtMatch;
        }

        /// <summary>
        /// Saves fnote's HtmlText as the footnote of one cell and marks the cell with a footnote
        /// comment. An existing name on the cell is reused, otherwise a new fn_N name is created.
        /// Either way, fnote.RangeName and SheetID are overwritten before saving.
        /// </summary>
        public void SetFootNote(Worksheet ws, FootNotes fnote, int ROW, string COL)
        {
            string rName = string.Empty;
            // Looks for the name whose range begins at this cell, comparing the top-left cell of
            // RefersToRange. Names with no range, or whose text has no '!', throw and are skipped
            // by the empty catch. The part after '!' is kept as the stored range name.
            foreach (Name name in ((_Worksheet)ws).Names)
            {
                if (name != null)
                {
                    try
                    {
                        Range r = name.RefersToRange;
                        if (r.Row == ROW && COL == r.Column.Chr())
                        {
                            rName = name.Name.Split('!')[1];
                            break;
                        }

                    }
                    catch { }
                }
            }

            if (rName != string.Empty)
            {
                fnote.RangeName = rName;
                fnote.SheetID = ((_Worksheet)ws).Name;
            }
            else
            {
                if (rngIncVal == null) //To Reduce time in browser thread
                {
                    rngIncVal = (((_Worksheet)(CommonData._WORKBOOK.Sheets["MainSheet"] as Worksheet))).Range["AB1"];
                }

                // Counter step: an empty AB1 yields fn_1, and AB1 holding 7 yields fn_8 and stores
                // 8. The counter is written before the name is added, so a failed Add still uses
                // up the number.
                int rngIncrementerValue = 1;
                if (rngIncVal.Value2 != null)
                {
                    rngIncrementerValue = Convert.ToInt32(rngIncVal.Value2) + 1;
                }

                rngIncVal.Value2 = rngIncrementerValue;
                fnote.RangeName = "fn_" + rngIncrementerValue;
                Range SrcRng = ((_Worksheet)ws).Range[COL + ROW];
                ((_Worksheet)ws).Names.Add(fnote.RangeName, SrcRng);
                fnote.SheetID = ((_Worksheet)ws).Name;
            }

            // Only after a successful save is any existing comment cleared and the footnote marker
            // comment added.
            if (SetFootNote(fnote))
            {
                Range rng = ((_Worksheet)ws).Range[COL + ROW];
                FootNotesBL fl = new FootNotesBL(true);
                FootNotes footNote = fl.GetFootNote(ROW, COL, ref ws);
                rng.ClearComments();
                CommentData.AddCommentForRange(ref rng, braroMex.IXVIVEL.Classes.Constant.CommentData.FootnoteComment);
                // AutoSize fits the comment shape to its text.
                rng.Comment.Shape.TextFrame.AutoSize = true;
            }
        }

        /// <summary>
        /// Applies one text block to every matching cell found by GetMatchedTextBlockAddr. Excel
        /// events are off during the writes, and the finally turns them back on and reselects the
        /// starting sheet even if a cell fails. Exceptions are swallowed, so cells after a failure
        /// are left unchanged with no report.
        /// </summary>
        public void SetTextBlock(Worksheet ws, FootNotes fnote, int ROW, string COL)
        {
            try
            {
                ((_Application)CommonData._WORKBOOK.Application).EnableEvents = false;

                // An empty list, such as for a cell with no primary element, writes nothing.
                List<string> textBlockRowCol = GetMatchedTextBlockAddr(ws, ROW, COL);
                foreach (var item in textBlockRowCol)
                {
                    Worksheet wk = CommonData._WORKBOOK.Worksheets[item.GetSheetName()] as Worksheet;
                    string addr = item.GetCellAddress();
                    COL = addr.GetColumnFromCellAddress();
                    ROW = addr.GetRowFromCellAddress();
                    // The same fnote object is reused: SetTextBlockForCell overwrites its
                    // RangeName and SheetID each time, and SetFootNote copies only its HtmlText,
                    // so every cell gets the same text.
                    SetTextBlockForCell(wk, fnote, ROW, COL);
                }
            }
            catch { }
            finally
            {
                ((_Application)CommonData._WORKBOOK.Application).EnableEvents = true;
                ws.Select();
            }
        }

        /// <summary>
        /// Stores fnote's HtmlText as the text block of one cell, then shows it by writing
        /// TextData.RichTextKey into the cell and marking the cell Locked. The sheets are unlocked
        /// just for that write and locked again right after.
        /// </summary>
        public void SetTextBlockForCell(Worksheet tmpWs, FootNotes fnote, int ROW, string COL)
        {
            string refName = string.Empty;
            // Same name lookup and fn_N creation as SetFootNote(ws, ...), sharing the static
            // counter.
            foreach (Name name in ((_Worksheet)tmpWs).Names)
            {
                if (name != null)
                {
                    try
                    {
                        Range r = name.RefersToRange;
                        if (r.Row == ROW && COL == r.Column.Chr())
                        {
                            refName = name.Name.Split('!')[1];
                            break;
                        }

                    }
                    catch { }
                }
            }

            if (refName != string.Empty)
            {
                fnote.RangeName = refName;
                fnote.SheetID = ((_Worksheet)tmpWs).Name;
            }
            else
            {
                if (rngIncVal == null) //To Reduce time in browser thread
                {
                    rngIncVal = (((_Worksheet)(CommonData._WORKBOOK.Sheets["MainSheet"] as Worksheet))).Range["AB1"];
                }

                int rngIncrementerValue = 1;
                if (rngIncVal.Value2 != null)
                {
                    rngIncrementerValue = Convert.ToInt32(rngIncVal.Value2) + 1;
                }

                rngIncVal.Value2 = rngIncrementerValue;
                fnote.RangeName = "fn_" + rngIncrementerValue;
                Range SrcRng = ((_Worksheet)tmpWs).Range[COL + ROW];
                ((_Worksheet)tmpWs).Names.Add(fnote.RangeName, SrcRng);
                fnote.SheetID = ((_Worksheet)tmpWs).Name;
            }

            if (SetFootNote(fnote))
            {
                Startup.UnlockAllSheets(((_Worksheet)tmpWs).Name);
                ((_Worksheet)tmpWs).Range[COL + ROW].Value2 = TextData.RichTextKey;//"[Text block added]";
                ((_Worksheet)tmpWs).Range[COL + ROW].Locked = true;
                Startup.LockAllSheets(((_Worksheet)tmpWs).Name);
            }
        }

        /// <summary>
        /// Returns the stored note for a cell from the store chosen by ForFootNote, or null on any
        /// exception. When no name points at the cell, rName stays empty and the lookup is made
        /// with an empty range name.
        /// </summary>
        public FootNotes GetFootNote(int row, string col, ref Worksheet ws)
        {
            try
            {
                string rName = string.Empty;
                foreach (Name name in ((_Worksheet)ws).Names)
                {
                    if (name != null)
                    {
                        try
                        {
                            Range r = name.RefersToRange;
                            if (r.Row == row && col == r.Column.Chr())
                            {
                                rName = name.Name.Split('!')[1];
                                break;
                            }

                        }
                        catch { }
                    }
                }

                string sheetName = ((_Worksheet)ws).Name;
                FootNotes footnote = FootNotes.GetFootnote(sheetName, rName, 0,ForFootNote);
                return footnote;
            }
            catch { }
            return null;
        }

        /// <summary>
        /// With ForFootNote set, removes the footnote of just this cell. Otherwise it deletes the
        /// text block from every matching cell: it clears each stored record, empties the cell and
        /// removes the cell's name when no footnote comment remains. Returns false if any step
        /// throws, leaving later cells untouched; events and the sheet selection are restored
        /// either way.
        /// </summary>
        public bool DeleteFootNote(int row, string column, ref Worksheet ws)
        {
            if (ForFootNote)
                return DeleteOnlyFootNote(row, column, ref ws);

            bool isExcp = false;
            try
            {
                ((_Application)CommonData._WORKBOOK.Application).EnableEvents = false;
                //For Text Block Selection
                List<string> textBlockRowCol = GetMatchedTextBlockAddr(ws, row, column);
                foreach (var item in textBlockRowCol)
                {
                    Worksheet wk = CommonData._WORKBOOK.Worksheets[item.GetSheetName()] as Worksheet;
                    string addr = item.GetCellAddress();
                    column = addr.GetColumnFromCellAddress();
                    row = addr.GetRowFromCellAddress();

                    string rName = string.Empty;
                    foreach (Name name in ((_Worksheet)wk).Names)
                    {
                        if (name != null)
                        {
                            try
                            {
                                Range r = name.RefersToRange;
                                if (r.Row == row && column == r.Column.Chr())
                                {
                                    rName = name.Name.Split('!')[1];
                                    break;
                                }
                            }
                            catch { }
                        }
                    }

                    string sheetName = ((_Worksheet)wk).Name;
                    // Clears the record under the cell's name in the store chosen by ForFootNote.
                    FootNotes.ClearFootnote(sheetName, rName, 0,ForFootNote);
                    Startup.UnlockAllSheets(((_Worksheet)wk).Name);

                    if (ForFootNote)
                    {
                        Range rng = wk.Range[column + row];
                        CommentData.DeleteFootnoteComment(ref rng);
                    }
                    else
                    {
                        ((_Worksheet)wk).Range[column + row].Value2 =string.Empty;
                        ((_Worksheet)wk).Range[column + row].Locked = true;
                    }
                    // A footnote on the same cell uses the same name, so the name is deleted only
                    // when no footnote comment remains. An empty rName makes Names.Item throw, and
                    // the catch ignores it.
                    try
                    {
                        Range rng = wk.Range[column + row];
                        if (!CommentData.HasFootnoteComment(ref rng))
                            ((_Worksheet)wk).Names.Item(rName).Delete();
                    }
                    catch { }

                    Startup.LockAllSheets(((_Worksheet)wk).Name);
                }
                // isExcp here means success: it is true only when the loop finishes.
                isExcp = true;
            }
            catch
            {
                isExcp = false;
            }
            finally
            {
                ((_Application)CommonData._WORKBOOK.Application).EnableEvents = true;
                ((_Worksheet)ws).Select();
            }
            return isExcp;
        }

        /// <summary>
        /// Clears the footnote record and comment for one cell. The name is deleted only when the
        /// cell is locked and does not show TextData.RichTextKey, so a text block on the same cell
        /// keeps the name. Always returns true; errors while deleting the name are ignored, but
        /// errors before that step propagate.
        /// </summary>
        public bool DeleteOnlyFootNote(int row, string column, ref Worksheet ws)
        {
            string rName = string.Empty;
            foreach (Name name in ((_Worksheet)ws).Names)
            {
                if (name != null)
                {
                    try
                    {
                        Range r = name.RefersToRange;
                        if (r.Row == row && column == r.Column.Chr())
                        {
                            rName = name.Name.Split('!')[1];
                            break;
                        }

                    }
                    catch { }
                }
            }

            string sheetName = ((_Worksheet)ws).Name;
            FootNotes.ClearFootnote(sheetName, rName, 0,ForFootNote);
            Range rng = ((_Worksheet)ws).Range[column + row];
            CommentData.DeleteFootnoteComment(ref rng);
            try
            {
                object valObj = ((_Worksheet)ws).Range[column + row].Value2;
                if (Convert.ToBoolean(rng.Locked) && (valObj == null || valObj.ToNullString() != TextData.RichTextKey))
                {
                    ((_Worksheet)ws).Names.Item(rName).Delete();
                }
            }
            catch { }
            return true;
        }

        #region "As on 17-May-2016"
        /// <summary>
        /// Deletes footnotes from the selected cells that carry a footnote comment, after the user
        /// confirms. Returns false when it ran or found nothing, and true when the user answered No
        /// or any exception occurred, including a whole-sheet selection. Per-cell delete results
        /// are not reported.
        /// </summary>
        public bool DeleteSelectedFootNote(Worksheet ws, Range selection)
        {
            bool isExcp = false;
            try
            {
                List<string> rowColList = GetValidSelectedCells(selection);

                Startup.UnlockAllSheets(((_Worksheet)ws).Name);
                bool hasExceptionInDelete = false;
                if (rowColList.Count > 0)
                {
                    // Answering No relocks the sheets and leaves every footnote in place.
                    if (MsgBox.Show(MessageResource.BP03_04_EM07, MessageBoxIcon.Question) == DialogResult.No)
                    {
                        Startup.LockAllSheets(((_Worksheet)ws).Name);
                        return !isExcp;
                    }
                }
                else
                {
                    // No footnote cells were found: the message is shown and the empty loop below
                    // deletes nothing.
                    MsgBox.Show(MessageResource.BP03_04_EM06, MessageBoxIcon.Hand);
                }

                foreach (string addr in rowColList)
                {
                    // Goes through DeleteFootNote, so this instance's ForFootNote decides between
                    // footnote and text-block deletion.
                    if (!DeleteFootNote(addr.GetRowFromCellAddress(), addr.GetColumnFromCellAddress(), ref ws))
                        hasExceptionInDelete = true;
                }

                Startup.LockAllSheets(((_Worksheet)ws).Name);
            }
            catch (Exception ex)
            {
                MsgBox.Show(MessageResource.GEN_02, ex);
                isExcp = true; 
            }            
            return isExcp;
        }

        /// <summary>
        /// Lists the selected cells that carry a footnote comment, each as its column from Chr()
        /// plus its row, such as 'C12'. A whole-sheet selection throws with
        /// MessageResource.BP03_04_EM06. A selection of 1000 cells or more returns an empty list
        /// without looking at any cell.
        /// </summary>
        private List<string> GetValidSelectedCells(Range selection)
        {
            LayoutEditorBL layoutEditorBL = new LayoutEditorBL();
            List<string> rowColList = new List<string>();
            bool isWholeSheetSel = layoutEditorBL.isWholeSheetSelected();
            if (!isWholeSheetSel)
            {
                if (selection.Cells.Count < 1000)
                {
                    foreach (object obj in selection.Cells)
                    {
                        Range rng = obj as Range;
                        bool isFootNote = CommentData.HasFootnoteComment(ref rng);
                        if (isFootNote)
                            rowColList.Add(rng.Column.Chr() + rng.Row);
                    }
                }
            }
            else
            {
                throw new Exception(MessageResource.BP03_04_EM06);
            }
            return rowColList;
        }

        /// <summary>
        /// Deletes text blocks from selected text cells that show TextData.RichTextKey, after the
        /// user confirms. When nothing qualifies, one of two messages is shown, depending on
        /// IsAllBlank, and the method returns true, as it does when the user answers No. False
        /// means the deletes ran; an exception shows a general error and returns true.
        /// </summary>
        public bool DeleteSelectedTextBlock(Worksheet ws, Range selection)
        {
            bool isExcp = false;
            try
            {
                bool IsAllBlank = false;
                List<string> rowColList = GetValidSelectedCellsForTextBlock(selection, ws, out IsAllBlank);

                Startup.UnlockAllSheets(((_Worksheet)ws).Name);
                bool hasExceptionInDelete = false;
                if (rowColList.Count > 0)
                {
                    if (MsgBox.Show(MessageResource.BP03_05_EM01, MessageBoxIcon.Question) == DialogResult.No)
                    {
                        Startup.LockAllSheets(((_Worksheet)ws).Name);
                        return !isExcp;
                    }
                }
                else
                {
                    // IsAllBlank: text cells were selected, but none of them held a text block.
                    if (IsAllBlank)
                    {
                        MsgBox.Show(MessageResource.BP03_05_EM04, MessageBoxIcon.Hand);
                    }
                    else
                    {
                        MsgBox.Show(MessageResource.BP03_05_EM03, MessageBoxIcon.Hand);
                    }
                    Startup.LockAllSheets(((_Worksheet)ws).Name);
                    return !isExcp;
                }

                foreach (string addr in rowColList)
                {
                    if (!DeleteFootNote(addr.GetRowFromCellAddress(), addr.GetColumnFromCellAddress(), ref ws))
                        hasExceptionInDelete = true;
                }

                Startup.LockAllSheets(((_Worksheet)ws).Name);
            }
            catch (Exception ex)
            {
                MsgBox.Show(MessageResource.GEN_02, ex);
                isExcp = true; 
            }
            return isExcp;
        }

        /// <summary>
        /// Walks a selection of fewer than 1000 cells and keeps the text cells whose value equals
        /// TextData.RichTextKey. RichTextCt counts text cells without that value and TotalCurCt
        /// counts all text cells; IsAllBlank is set when the two are equal and non-zero. Example:
        /// three text cells, none holding the key, give 3 and 3, an empty list and IsAllBlank true.
        /// With no text cells at all, IsAllBlank stays false.
        /// </summary>
        private List<string> GetValidSelectedCellsForTextBlock(Range selection, Worksheet ws, out bool IsAllBlank)
        {
            LayoutEditorBL layoutEditorBL = new LayoutEditorBL();
            List<string> rowColList = new List<string>();
            bool isWholeSheetSel = layoutEditorBL.isWholeSheetSelected();
            IsAllBlank = false;
            int RichTextCt = 0; int TotalCurCt = 0;
            if (!isWholeSheetSel)
            {
                if (selection.Cells.Count < 1000)
                {
                    foreach (object obj in selection.Cells)
                    {
                        Range rng = obj as Range;

                        bool isCellText = CheckPrimaryElement.IsCurrentCellText(rng.Column.Chr(), rng.Row, ref ws);
                        if (isCellText)
                        {
                            object tmpVal = rng.Value2;
                            if (tmpVal != null && tmpVal.ToString() == TextData.RichTextKey)
                            {
                                rowColList.Add(rng.Column.Chr() + rng.Row);
                            }
                            else
                            {
                                RichTextCt++;
                            }
                            TotalCurCt++;
                        }
                    }
                    if (TotalCurCt != 0 && TotalCurCt == RichTextCt)
                    {
                        IsAllBlank = true;
                    }
                }
            }
            else
            {
                throw new Exception(MessageResource.BP03_05_EM03);
            }
            return rowColList;
        }
        #endregion

        #region "As on 15-Aug-2016"

        /// <summary>
        /// Fills text blocks into the table cells of targetWs by copying them from matching cells.
        /// For each layout with #PRIM#, each element position is matched with
        /// GetMatchedTextBlockAddr: the rows of StartCol when vertical, the columns of StartRow
        /// when horizontal. The first match that shows '[Text block added]' and has non-blank
        /// HtmlText supplies the text, which is written through SetTextBlockForCell.
        /// </summary>
        public void SyncTextBlockWithOtherWorksheet(Worksheet targetWs)
        {
            LayoutEditorBL layoutEditorBL = new LayoutEditorBL();

            List<LayoutDetails> lyts = layoutEditorBL.GetLayoutDetailsFromSheet(((_Worksheet)targetWs).Name, true);
            if (lyts != null)
            {
                foreach (LayoutDetails lyt in lyts)
                {
                    List<Placeholder> tmpPlcs = lyt.Placeholders;
                    Placeholder prmPlc = tmpPlcs.Find(p => p.PlaceholderId == "#PRIM#");

                    if (prmPlc == null)
                        continue;

                    if (lyt.IsPlaceholderVertical(prmPlc))
                    {
                        for (int rw = lyt.TablePlaceholder.StartRow; rw <= lyt.TablePlaceholder.EndRow; rw++)
                        {
                            // In the vertical case only rows whose StartCol cell is a text cell
                            // are synced; the horizontal case below makes no such check.
                            if (CheckPrimaryElement.IsCurrentCellText(lyt.TablePlaceholder.StartCol, rw, ref targetWs))
                            {
                                List<string> textBlockRowCol = GetMatchedTextBlockAddr(targetWs, rw, lyt.TablePlaceholder.StartCol, lyt, prmPlc);
                                FootNotes fnote = null;
                                foreach (var item in textBlockRowCol)
                                {
                                    Worksheet wk = CommonData._WORKBOOK.Worksheets[item.GetSheetName()] as Worksheet;
                                    string addr = item.GetCellAddress();
                                    string COL = addr.GetColumnFromCellAddress();
                                    int ROW = addr.GetRowFromCellAddress();
                                    // Selects the text-block store for GetFootNote and the later
                                    // SetTextBlockForCell; the flag stays false on this instance
                                    // afterwards.
                                    ForFootNote = false;
                                    // Only cells showing this literal marker are read as sources.
                                    // A marker cell with blank HtmlText still leaves fnote set,
                                    // and the check after the loop rejects it.
                                    if (((_Worksheet)wk).Range[COL + ROW].Value2.ToNullString() == "[Text block added]")
                                    {
                                        fnote = GetFootNote(ROW, COL, ref wk);
                                        if (fnote != null && !string.IsNullOrEmpty(fnote.HtmlText) && !string.IsNullOrEmpty(fnote.HtmlText.Trim()))
                                        {
                                            break;
                                        }
                                    }
                                }

                                // Nothing is written when no match had text, so existing blocks on
                                // targetWs are not cleared.
                                if (fnote != null && !string.IsNullOrEmpty(fnote.HtmlText) && !string.IsNullOrEmpty(fnote.HtmlText.Trim()))
                                {
                                    SetTextBlockForCell(targetWs, fnote, rw, lyt.TablePlaceholder.StartCol);
                                }
                            }
                        }
                    }
                    else
                    {
                        for (int cl = lyt.TablePlaceholder.StartCol.Asc(); cl <= lyt.TablePlaceholder.EndCol.Asc(); cl++)
                        {
                            // Horizontal layouts hold one element per column, matched at the
                            // table's StartRow.
                            List<string> textBlockRowCol = GetMatchedTextBlockAddr(targetWs, lyt.TablePlaceholder.StartRow, cl.Chr(), lyt, prmPlc);
                            FootNotes fnote = null;
                            foreach (var item in textBlockRowCol)
                            {
                                Worksheet wk = CommonData._WORKBOOK.Worksheets[item.GetSheetName()] as Worksheet;
                                string addr = item.GetCellAddress();
                                string COL = addr.GetColumnFromCellAddress();
                                int ROW = addr.GetRowFromCellAddress();
                                ForFootNote = false;
                                if (((_Worksheet)wk).Range[COL + ROW].Value2.ToNullString() == "[Text block added]")
                                {
                                    fnote = GetFootNote(ROW, COL, ref wk);
                                    if (fnote != null && !string.IsNullOrEmpty(fnote.HtmlText) && !string.IsNullOrEmpty(fnote.HtmlText.Trim()))
                                    {
                                        break;
                                    }
                                }
                            }

                            if (fnote != null && !string.IsNullOrEmpty(fnote.HtmlText) && !string.IsNullOrEmpty(fnote.HtmlText.Trim()))
                            {
                                SetTextBlockForCell(targetWs, fnote, lyt.TablePlaceholder.StartRow, cl.Chr());
                            }
                        }
                    }

                }
            }
        }

        
        #endregion
    }
}
