/*
 * Runs each task-pane section's job against a workbook generated from the template and asserts on
 * the values the job recorded. Each Fact passes RunJob and its job's name to AddInDomain.Run.
 * RunJob looks up the private static method named in the current AppDomain's "job" data slot and
 * calls it with the BalanceSheet sheet and a fresh dictionary. It then leaves that dictionary in
 * the "got" slot, which Run returns. Jobs unlock the sheet with Startup.UnlockAllSheets before
 * writing cells, and they read results back as displayed cell text. Press rebuilds the
 * RightClickPopup for the selected cell and clicks one of its buttons; other helpers fill in and
 * submit the screens the buttons would open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using braroMex.braroMexCore.Classes;
using braroMex.braroMexCore.UI.Forms;
using braroMex.braroMexCore.UI.UserControls;
using braroMex.IXVIVEL.UI.UserControls;
using TaxonomyLoader;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace braroMex.Tests
{
    /// <summary>
    /// The task pane's sections (RightClickPopup) on sheets generated after the start (BalanceSheet and Revenue ticked in
    /// the sheet selector, as GenerateTemplateTests runs it): each section's job through the pane's buttons where they ask
    /// nothing, else through the screens and classes the button calls, and the sheet read back.
    /// </summary>
    [Collection("AddIn")]
    public class TaskPaneTests
    {
        [Fact]
        public void ValueCellFootnoteAndTextBlockAreKeptInTheFootnoteSheetAndCleared()
        {
            Dictionary<string, object> got = AddInDomain.Run(RunJob, nameof(FootnoteAndTextBlock));

            // "True" is what HasFootnoteComment returned for E16, followed by the saved HTML with
            // its newlines stripped.
            Assert.Equal("True|<p>Cash held at banks</p>", got["footnote"]);
            // After DeleteFootNote the cell has no footnote comment, and GetFootNote yields
            // nothing, which Html turns into an empty string.
            Assert.Equal("False|", got["footnote cleared"]);
            // Saving a text block leaves the marker text in E15 and keeps the HTML retrievable by
            // row 15 and column E.
            Assert.Equal("[Text block added]|<p>Acme Pte Ltd</p>", got["text block"]);
            // The job itself writes "Add Text Block" back into E15, so this checks only that no
            // stored text block remains.
            Assert.Equal("Add Text Block|", got["text block cleared"]);
        }

        [Fact]
        public void LineItemMovedUpTakesItsRowAlongAndTheTotalFollowsIt()
        {
            Dictionary<string, object> got = AddInDomain.Run(RunJob, nameof(MoveLineItem));

            // Rows 14 to 18 hold Abstract, CompanyName, Cash, Receivables and Assets; moving Cash
            // up from row 16 swaps it with CompanyName.
            Assert.Equal(new[] { "tiny_BalanceSheetAbstract", "tiny_Cash", "tiny_CompanyName", "tiny_Receivables", "tiny_Assets" }, (string[])got["up"]);
            // The total formula in E18 now points at Cash's new row: E15 (30) + E17 (10) = 40.
            Assert.Equal("=E15+E17|40", got["total up"]);
            Assert.Equal(new[] { "tiny_BalanceSheetAbstract", "tiny_CompanyName", "tiny_Cash", "tiny_Receivables", "tiny_Assets" }, (string[])got["down"]);
            // Moving Cash back down restores E16 in the formula, and the sum is still 40.
            Assert.Equal("=E16+E17|40", got["total down"]);
            // The details grid lists the element's properties as "property=value" strings.
            Assert.Contains("Type=http://www.xbrl.org/2003/instance:monetaryItemType", (string[])got["details"]);
            Assert.Contains("Balance=debit", (string[])got["details"]);
        }

        [Fact]
        public void LastLineItemMovedDownStaysAndTheSheetIsProtectedAgain()
        {
            Dictionary<string, object> got = AddInDomain.Run(RunJob, nameof(MoveLastLineItemDown));

            // Pressing Move down on the last line item (Assets, row 18) leaves the order
            // unchanged.
            Assert.Equal(new[] { "tiny_BalanceSheetAbstract", "tiny_CompanyName", "tiny_Cash", "tiny_Receivables", "tiny_Assets" }, (string[])got["down"]);
            // The sheet's contents are protected after the press, even though this job never
            // unlocked the sheet itself.
            Assert.Equal(true, got["protected"]);
        }

        [Fact]
        public void FootnotedLineItemMovedUpAndDownStillOpensItsFootnote()
        {
            Dictionary<string, object> got = AddInDomain.Run(RunJob, nameof(MoveFootnotedLineItem));

            // The footnote is found at the row Cash moved to (15), so it travels with the line
            // item.
            Assert.Equal("<p>Cash held at banks</p>", got["up"]);
            // After the move back down, the footnote is found at row 16 again.
            Assert.Equal("<p>Cash held at banks</p>", got["down"]);
        }

        [Fact]
        public void DomainMemberColumnGetsItsMemberAndPeriodAndIsDeletedAgain()
        {
            Dictionary<string, object> got = AddInDomain.Run(RunJob, nameof(AddAndDeleteMember));

            // E7 holds the new member's relation as table, axis and member joined by "::"; the
            // neighbouring column F shows "0".
            Assert.Equal(new[] { "tiny.xsd#tiny_RevenueTable::tiny.xsd#tiny_SegmentsAxis::tiny.xsd#tiny_RetailMember", "0" }, (string[])got["domains"]);
            Assert.Equal(new[] { "Retail", "" }, (string[])got["labels"]);
            // Rows 9 to 12 and 16 are read for each column; both share the period fields, and the
            // 500 typed into E16 is now read in F16, leaving the new member column E empty.
            Assert.Equal(new[] { "2024|SGD|01/01/2024|31/12/2024|", "2024|SGD|01/01/2024|31/12/2024|500" }, (string[])got["columns"]);
            // After the delete, E7 shows what F7 showed before, and F7 is empty.
            Assert.Equal(new[] { "0", "" }, (string[])got["after delete"]);
        }

        [Fact]
        public void TypedMemberRowsAreAddedBelowEachOtherAndDeleted()
        {
            Dictionary<string, object> got = AddInDomain.Run(RunJob, nameof(AddAndDeleteTypedMembers));

            Assert.Equal("tiny.xsd#tiny_BranchAxis", got["typed dimension"]);
            // Each row reads as C|D|B|E: the two members sit in rows 15 and 16 with 0 in B, and
            // the "#TABLE#" marker in C follows in row 17.
            Assert.Equal(new[] { "|North|0|", "|South|0|", "#TABLE#|||" }, (string[])got["rows"]);
            // Deleting South's row 16 keeps North with its 250, and the marker moves up to row 16.
            Assert.Equal(new[] { "|North|0|250", "#TABLE#|||" }, (string[])got["after delete"]);
        }

        [Fact]
        public void TupleRowIsAddedOpenForInputAndDeleted()
        {
            Dictionary<string, object> got = AddInDomain.Run(RunJob, nameof(AddAndDeleteTupleRow));

            Assert.Equal(new[] { "Director" }, (string[])got["offered"]);
            // The table range grows from D23:E23 to D23:E24, and the new row's D and E cells are
            // unlocked for input.
            Assert.Equal("D23:E24|False|False", got["added"]);
            // Deleting row 24 shrinks the range read back from the sheet to D23:E23, and the
            // existing entry stays.
            Assert.Equal("D23:E23|Ann Lee", got["deleted"]);
        }

        [Fact]
        public void CustomDateColumnIsAddedEditedAndDeleted()
        {
            Dictionary<string, object> got = AddInDomain.Run(RunJob, nameof(CustomDates));

            // Column G is read as heading, start, end and currency (G9, G11, G12, G10); the added
            // half year is 1 July to 31 December 2024.
            Assert.Equal("01/07/2024 - 31/12/2024|01/07/2024|31/12/2024|SGD", got["added"]);
            Assert.Equal("01/04/2024 - 31/12/2024|01/04/2024|31/12/2024|SGD", got["edited"]);
            // After the delete, G8 holds the "#TABLE#" marker and G11 is empty.
            Assert.Equal("#TABLE#|", got["deleted"]);
        }

        [Fact]
        public void RestatedAndCompanyColumnsCarryTheirMembersBesideThePeriods()
        {
            Dictionary<string, object> got = AddInDomain.Run(RunJob, nameof(RestatedAndConsolidated));

            // Adding the restated member puts "0" in E7, the restatement relation in F7 and the
            // "Restated" label in F11.
            Assert.Equal("0|tiny.xsd#tiny_ReportingTable::tiny.xsd#tiny_RestatementAxis::tiny.xsd#tiny_RestatedMember|Restated", got["restated"]);
            // Removing it empties E7 and F7, and F11 shows the prior-period start date again.
            Assert.Equal("||01/01/2023", got["restated cleared"]);
            // Each column reads as row 9|row 12: the two periods appear first without a member and
            // then again with "Company".
            Assert.Equal(new[] { "|01/01/2024", "|01/01/2023", "Company|01/01/2024", "Company|01/01/2023" }, (string[])got["company columns"]);
            // The line items are read from row 16, two rows lower than the 14 used on a sheet
            // without this dimension.
            Assert.Equal(new[] { "tiny_BalanceSheetAbstract", "tiny_CompanyName", "tiny_Cash", "tiny_Receivables", "tiny_Assets" }, (string[])got["line items"]);
            // Removing "Standalone" with the last flag true leaves only the Company columns, now
            // in E and F, with the marker in G8.
            Assert.Equal(new[] { "Company|01/01/2024", "Company|01/01/2023", "#TABLE#|" }, (string[])got["standalone deleted"]);
        }

        [Fact]
        public void UserLabelIsKeptWhileTheLabelsAreHiddenAndSerialColumnComesAndGoes()
        {
            Dictionary<string, object> got = AddInDomain.Run(RunJob, nameof(UserLabelsAndSerials));

            // Showing user labels marks column E with "#PRMUSRLBL#" in row 8, and the label cell
            // E17 starts empty.
            Assert.Equal("#PRMUSRLBL#|", got["shown"]);
            // While hidden, D17 shows the element's own label and the marker row no longer has the
            // user-label column.
            Assert.Equal("Trade receivables|", got["hidden"]);
            // Showing the labels again brings back the text typed before hiding, so it is kept
            // while the labels are hidden.
            Assert.Equal("#PRMUSRLBL#|Receivables from customers", got["shown again"]);
            // The serial column is marked "#SERIAL#" in F8, beside the user-label column in E.
            Assert.Equal("#SERIAL#|#PRMUSRLBL#", got["serial shown"]);
            Assert.Equal("#PRMUSRLBL#|", got["serial hidden"]);
        }

        [Fact]
        public void RightClickOverTheSelectorAndToolboxLeavesOnlyTheTaskPane()
        {
            Dictionary<string, object> got = AddInDomain.Run(RunJob, nameof(RightClickOverTwoControls));

            // Pane control type names are sorted, so both lists compare regardless of the order
            // they were added in.
            Assert.Equal(new[] { "SelectSheetCntrl", "StandardToolBox" }, (string[])got["before"]);
            Assert.Equal(new[] { "RightClickPopup" }, (string[])got["after"]);
        }

        #region Jobs

        /// <summary>
        /// E16 gets a footnote (editor flag true) and E15 a text block (flag false), each saved,
        /// read back and deleted.
        /// </summary>
        private static void FootnoteAndTextBlock(Excel.Worksheet ws, Dictionary<string, object> got)
        {
            // The sheet is unlocked before cells are written by the job.
            Startup.UnlockAllSheets(ws.Name);
            ws.get_Range("E16", Type.Missing).Value2 = 100.0;
            ws.get_Range("E15", Type.Missing).Value2 = "Acme";
            // The range is held in a variable because HasFootnoteComment takes it by ref.
            Excel.Range cash = ws.get_Range("E16", Type.Missing);

            Select(ws, "E16");
            SaveInEditor(new FrmHtmlEditor(true, 16, "E", ""), "Cash held at banks");
            FootNotesBL footnotes = new FootNotesBL(true);
            got["footnote"] = CommentData.HasFootnoteComment(ref cash) + "|" + Html(footnotes.GetFootNote(16, "E", ref ws));
            footnotes.DeleteFootNote(16, "E", ref ws);
            got["footnote cleared"] = CommentData.HasFootnoteComment(ref cash) + "|" + Html(footnotes.GetFootNote(16, "E", ref ws));

            Select(ws, "E15");
            SaveInEditor(new FrmHtmlEditor(false, 15, "E", ""), "Acme Pte Ltd");
            FootNotesBL textBlocks = new FootNotesBL(false);
            got["text block"] = ws.get_Range("E15", Type.Missing).Value2 + "|" + Html(textBlocks.GetFootNote(15, "E", ref ws));
            textBlocks.DeleteFootNote(15, "E", ref ws);
            // The sheet is unlocked again before the job writes E15.
            Startup.UnlockAllSheets(ws.Name);
            ws.get_Range("E15", Type.Missing).Value2 = "Add Text Block";
            got["text block cleared"] = ws.get_Range("E15", Type.Missing).Value2 + "|" + Html(textBlocks.GetFootNote(15, "E", ref ws));
        }

        private static void MoveLineItem(Excel.Worksheet ws, Dictionary<string, object> got)
        {
            Startup.UnlockAllSheets(ws.Name);
            // Cash 30 and Receivables 10, so the total in E18 is 40 whichever row Cash sits in.
            ws.get_Range("E16", Type.Missing).Value2 = 30.0;
            ws.get_Range("E17", Type.Missing).Value2 = 10.0;

            Press(ws, "D16", "btnMoveup");
            got["up"] = LineItems(ws, 14);
            got["total up"] = ws.get_Range("E18", Type.Missing).Formula + "|" + ws.get_Range("E18", Type.Missing).Value2;
            // Cash is now in row 15, so the second press starts from D15.
            Press(ws, "D15", "btnMovedown");
            got["down"] = LineItems(ws, 14);
            got["total down"] = ws.get_Range("E18", Type.Missing).Formula + "|" + ws.get_Range("E18", Type.Missing).Value2;

            PrimaryElement cash = new PrimaryElement();
            // The element is rebuilt from the text in A16, the row Cash is back in, to open its
            // details screen.
            cash.SetElHrfLabRol(Convert.ToString(ws.get_Range("A16", Type.Missing).Value2));
            using (TaxonomyElementDetails details = new TaxonomyElementDetails(cash, "Cash and cash equivalents"))
            {
                DataGridView grid = (DataGridView)details.Controls.Find("dgDetails", true)[0];
                // The grid's trailing new-row placeholder is skipped.
                got["details"] = grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => r.Cells[0].Value + "=" + r.Cells[1].Value).ToArray();
            }
        }

        private static void MoveLastLineItemDown(Excel.Worksheet ws, Dictionary<string, object> got)
        {
            // No unlock before the press, so the protection read afterwards comes from the sheet
            // as the pane leaves it.
            Press(ws, "D18", "btnMovedown");
            got["down"] = LineItems(ws, 14);
            got["protected"] = ws.ProtectContents;
        }

        private static void MoveFootnotedLineItem(Excel.Worksheet ws, Dictionary<string, object> got)
        {
            Startup.UnlockAllSheets(ws.Name);
            ws.get_Range("E16", Type.Missing).Value2 = 100.0;
            Select(ws, "E16");
            SaveInEditor(new FrmHtmlEditor(true, 16, "E", ""), "Cash held at banks");

            Press(ws, "D16", "btnMoveup");
            got["up"] = Html(new FootNotesBL(true).GetFootNote(15, "E", ref ws));
            Press(ws, "D15", "btnMovedown");
            got["down"] = Html(new FootNotesBL(true).GetFootNote(16, "E", ref ws));
        }

        /// <summary>
        /// The sheet parameter is ignored because this job works on Revenue.
        /// </summary>
        private static void AddAndDeleteMember(Excel.Worksheet unused, Dictionary<string, object> got)
        {
            Excel.Worksheet ws = (Excel.Worksheet)CommonData._WORKBOOK.Sheets["Revenue"];
            Startup.UnlockAllSheets(ws.Name);
            ws.get_Range("E16", Type.Missing).Value2 = 500.0;
            Select(ws, "E13");
            // Single throws unless the sheet yields exactly one layout.
            LayoutDetails lyt = new LayoutEditorBL().GetLayoutDetailsFromSheet(ws.Name, true).Single();
            Placeholder domain = new LayoutEditorBL().GetPlaceholderForCell("E", 13, ref lyt);
            // The member's href is typed into the screen's first grid row, then Add is pressed.
            using (AddDimDom form = new AddDimDom(ref ws, ref lyt, ref domain))
            {
                form.Show();
                DataGridView grid = (DataGridView)form.Controls.Find("dgDimDom", true)[0];
                grid.Rows[0].Cells[0].Value = "tiny.xsd#tiny_RetailMember";
                ((Button)form.Controls.Find("btnAdd", true)[0]).PerformClick();
            }
            got["domains"] = new[] { "E7", "F7" }.Select(a => Text(ws, a)).ToArray();
            got["labels"] = new[] { "E13", "F13" }.Select(a => Text(ws, a)).ToArray();
            // For each column, rows 9 to 12 and row 16 are joined with '|'.
            got["columns"] = new[] { "E", "F" }.Select(c => string.Join("|", new[] { 9, 10, 11, 12, 16 }.Select(r => Text(ws, c + r)))).ToArray();

            // The delete is pressed from the label cell E13, the cell the member was added on.
            Press(ws, "E13", "btnDelCurrDom");
            got["after delete"] = new[] { "E7", "F7" }.Select(a => Text(ws, a)).ToArray();
        }

        private static void AddAndDeleteTypedMembers(Excel.Worksheet unused, Dictionary<string, object> got)
        {
            // The sheet parameter is ignored because this job works on the Branches sheet.
            Excel.Worksheet ws = (Excel.Worksheet)CommonData._WORKBOOK.Sheets["Branches"];
            // Formats a row as C|D|B|E, matching the asserted strings.
            Func<int, string> row = r => Text(ws, "C" + r) + "|" + Text(ws, "D" + r) + "|" + Text(ws, "B" + r) + "|" + Text(ws, "E" + r);
            LayoutEditorBL editor = new LayoutEditorBL();
            AddTypedMember(ws, "North");
            // The typed dimensions found by the second call are the ones reported and passed to
            // the delete.
            List<XsdElement> typed = AddTypedMember(ws, "South");
            // Single requires the layout to carry exactly one typed dimension.
            got["typed dimension"] = new TaxonomyManaging().GetHrefById(typed.Single().Id);
            got["rows"] = new[] { 15, 16, 17 }.Select(row).ToArray();

            Startup.UnlockAllSheets(ws.Name);
            ws.get_Range("E15", Type.Missing).Value2 = 250.0;
            LayoutDetails layout = editor.GetLayoutDetailsFromSheet(ws.Name, true).Single();
            // Row 16 in column D is South's row.
            TypedMembers.DeleteTypedDomainFromLayout(ws, 16, "D", ref layout, typed);
            got["after delete"] = new[] { 15, 16 }.Select(row).ToArray();
        }

        private static void AddAndDeleteTupleRow(Excel.Worksheet unused, Dictionary<string, object> got)
        {
            Excel.Worksheet ws = (Excel.Worksheet)CommonData._WORKBOOK.Sheets["Directors"];
            LayoutEditorBL editor = new LayoutEditorBL();
            // Picks the sheet's only tuple layout; Single throws on none or several.
            Func<LayoutDetails> tuple = () => editor.GetLayoutDetailsFromSheet(ws.Name, true).Single(l => l.isTupleLayout());
            // Each call re-reads the layout from the sheet, so the range reflects every change
            // made since.
            Func<string> table = () => tuple().TablePlaceholder.StartCol + tuple().TablePlaceholder.StartRow + ":" + tuple().TablePlaceholder.EndCol + tuple().TablePlaceholder.EndRow;
            Startup.UnlockAllSheets(ws.Name);
            ws.get_Range("D23", Type.Missing).Value2 = "Ann Lee";

            got["offered"] = AddTupleRow(ws, "D23", tuple());
            got["added"] = table() + "|" + ws.get_Range("D24", Type.Missing).Locked + "|" + ws.get_Range("E24", Type.Missing).Locked;

            Startup.UnlockAllSheets(ws.Name);
            // The added row is removed with Excel's own row delete, not through the pane.
            ws.get_Range("D24", Type.Missing).EntireRow.Delete(Excel.XlDeleteShiftDirection.xlShiftUp);
            got["deleted"] = table() + "|" + Text(ws, "D23");
        }

        private static void CustomDates(Excel.Worksheet ws, Dictionary<string, object> got)
        {
            // Column G is read as heading, start, end and currency.
            Func<string> column = () => string.Join("|", new[] { "G9", "G11", "G12", "G10" }.Select(a => Text(ws, a)));
            Select(ws, "E16");
            // Opened from E16 in add mode; the new column is read at G.
            EnterDates(new AddCustomdate(ref ws, "E", 16, false, false), new DateTime(2024, 7, 1), new DateTime(2024, 12, 31));
            got["added"] = column();

            string start = "", end = "";
            // Reads the current dates of the column at G11 into start and end, which are copied
            // into CustomDate's static fields before the screen is opened in edit mode.
            CustomDate.IsCustomDatePlaceholder(ref ws, "G", 11, ref start, ref end);
            CustomDate.startDt = start;
            CustomDate.endDt = end;
            Select(ws, "G11");
            EnterDates(new AddCustomdate(ref ws, "G", 11, true, false), new DateTime(2024, 4, 1), new DateTime(2024, 12, 31));
            got["edited"] = column();

            // The dates are read again after the edit, because the delete is given the column's
            // current start and end.
            CustomDate.IsCustomDatePlaceholder(ref ws, "G", 11, ref start, ref end);
            Startup.UnlockAllSheets(ws.Name);
            CustomDate.DeleteDatePlaceholder(ref ws, "G", 11, start, end);
            got["deleted"] = Text(ws, "G8") + "|" + Text(ws, "G11");
        }

        private static void RestatedAndConsolidated(Excel.Worksheet ws, Dictionary<string, object> got)
        {
            LayoutEditorBL editor = new LayoutEditorBL();
            Startup.UnlockAllSheets(ws.Name);
            LayoutDetails lyt = editor.GetLayoutDetailsFromSheet(ws.Name, true).Single();
            // F11 and F12 hold the prior column's dates, which are passed to AddRestatedDomain.
            GenerateTemplate.AddRestatedDomain(lyt, ref ws, Text(ws, "F11"), Text(ws, "F12"));
            got["restated"] = Text(ws, "E7") + "|" + Text(ws, "F7") + "|" + Text(ws, "F11");
            // The layout is read from the sheet again after each change, so the next call sees the
            // current columns.
            lyt = editor.GetLayoutDetailsFromSheet(ws.Name, true).Single();
            GenerateTemplate.RemoveRestatedDomain(lyt, ref ws, "01/01/2023", "31/12/2023", false);
            got["restated cleared"] = Text(ws, "E7") + "|" + Text(ws, "F7") + "|" + Text(ws, "F11");

            lyt = editor.GetLayoutDetailsFromSheet(ws.Name, true).Single();
            // The sheet's layouts are also passed, by ref, alongside the single layout.
            List<LayoutDetails> layouts = editor.GetLayoutDetailsFromSheet(ws.Name, true);
            GenerateTemplate.AddNatureOfReportDimension(lyt, ref ws, ref layouts, "Consolidated");
            got["company columns"] = new[] { "E", "F", "G", "H" }.Select(c => Text(ws, c + 9) + "|" + Text(ws, c + 12)).ToArray();
            got["line items"] = LineItems(ws, 16);

            lyt = editor.GetLayoutDetailsFromSheet(ws.Name, true).Single();
            GenerateTemplate.RemoveNatureOfReportDomain(lyt, ref ws, "Standalone", true);
            // G is read from row 8, where the table marker lands, while E and F are read from row
            // 9.
            got["standalone deleted"] = new[] { "E", "F", "G" }.Select(c => Text(ws, c + (c == "G" ? 8 : 9)) + "|" + Text(ws, c + 12)).ToArray();
        }

        private static void UserLabelsAndSerials(Excel.Worksheet ws, Dictionary<string, object> got)
        {
            Press(ws, "E16", "btnShowUsrLbl");
            got["shown"] = Text(ws, "E8") + "|" + Text(ws, "E17");
            Startup.UnlockAllSheets(ws.Name);
            // The user label is typed while the user-label column is shown.
            ws.get_Range("E17", Type.Missing).Value2 = "Receivables from customers";
            Press(ws, "F16", "btnHideUsrLbl");
            got["hidden"] = Text(ws, "D17") + "|" + Text(ws, "E8");
            Press(ws, "E16", "btnShowUsrLbl");
            got["shown again"] = Text(ws, "E8") + "|" + Text(ws, "E17");

            Press(ws, "F16", "btnShowSerPlc");
            got["serial shown"] = Text(ws, "F8") + "|" + Text(ws, "E8");
            Press(ws, "G16", "btnHideSerPlc");
            got["serial hidden"] = Text(ws, "E8") + "|" + Text(ws, "F8");
        }

        private static void RightClickOverTwoControls(Excel.Worksheet ws, Dictionary<string, object> got)
        {
            // The toolbox command adds the toolbox to the pane, which before the right click holds
            // the sheet selector and the toolbox.
            StandardToolBox.GetStandardToolbox().ExecuteCommand("XbrlToolBox");
            got["before"] = PaneControls();
            Select(ws, "E16");
            // The right click is raised on E16 while that cell is selected.
            ws.RaiseBeforeRightClick(ws.get_Range("E16", Type.Missing));
            got["after"] = PaneControls();
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Returns the displayed text, not the value, so 500.0 reads as "500" and dates read as
        /// formatted on the sheet.
        /// </summary>
        private static string Text(Excel.Worksheet ws, string address)
        {
            return Convert.ToString(ws.get_Range(address, Type.Missing).Text);
        }

        /// <summary>
        /// Null notes and null HTML both give "", and newlines are removed so multi-line HTML
        /// compares as one line.
        /// </summary>
        private static string Html(FootNotes note)
        {
            return note == null || note.HtmlText == null ? "" : note.HtmlText.Replace("\n", "").Trim();
        }

        /// <summary>
        /// Reads five rows from firstRow and keeps the text between the first '#' or '@' and the
        /// next one. A cell with neither separator throws.
        /// </summary>
        private static string[] LineItems(Excel.Worksheet ws, int firstRow)
        {
            return Enumerable.Range(firstRow, 5).Select(r => Text(ws, "A" + r).Split('#', '@')[1]).ToArray();
        }

        private static string[] PaneControls()
        {
            // Type names are sorted so the result does not depend on the order the controls were
            // added in.
            return CommonData._WORKBOOK.ActionsPane.Controls.Cast<Control>().Select(c => c.GetType().Name).OrderBy(n => n).ToArray();
        }

        internal static void Select(Excel.Worksheet ws, string address)
        {
            // Excel only selects a range on the active sheet, so the sheet is activated first.
            ws.Activate();
            ws.get_Range(address, Type.Missing).Select();
        }

        /// <summary>
        /// A right click on the cell puts a new pane in the actions pane (ThisWorkbook's handler); the button is pressed
        /// </summary>
        internal static void Press(Excel.Worksheet ws, string address, string button)
        {
            Select(ws, address);
            // Removing before adding leaves exactly one RightClickPopup, built for the selected
            // cell; Single below throws otherwise.
            RightClickPopup.DeleteFromActionPane();
            RightClickPopup.AddToActionPane();
            Control pane = CommonData._WORKBOOK.ActionsPane.Controls.OfType<RightClickPopup>().Single();
            ((Button)pane.Controls.Find(button, true)[0]).PerformClick();
        }

        /// <summary>
        /// The pane's Add Typed Member on the typed layout's first cell: AddTypedDomain given the member; returns the typed dimensions
        /// </summary>
        internal static List<XsdElement> AddTypedMember(Excel.Worksheet ws, string member)
        {
            Select(ws, "D15");
            LayoutDetails lyt = new LayoutEditorBL().GetLayoutDetailsFromSheet(ws.Name, true).Single();
            List<XsdElement> typed = new List<XsdElement>();
            // The list is filled through the ref parameter with the typed dimensions found in the
            // layout.
            TypedMembers.IsTypedMemberPresentInLayout(ws, lyt, ref typed);
            Startup.UnlockAllSheets(ws.Name);
            using (AddTypedDomain form = new AddTypedDomain(lyt, ref ws, typed))
            {
                form.Show();
                ((DataGridView)form.Controls.Find("dgDimDom", true)[0]).Rows[0].Cells[0].Value = member;
                ((Button)form.Controls.Find("btnApply", true)[0]).PerformClick();
            }
            // The sheets are locked again after the screen has applied the member.
            Startup.LockAllSheets(ws.Name);
            return typed;
        }

        /// <summary>
        /// The pane's Add Tuple Row on the cell of the tuple layout: AddTupleChild on the column's relation, its first tuple
        /// added; returns the tuples it offered
        /// </summary>
        internal static string[] AddTupleRow(Excel.Worksheet ws, string address, LayoutDetails tuple)
        {
            Select(ws, address);
            // Takes the column letter of the address (single-letter columns only), reads that
            // column's cell in the tuple's relation row, splits it on ':' and reverses the parts.
            string[] relation = Text(ws, address.Substring(0, 1) + tuple.GetTupleRelationRow()).Split(':').Reverse().ToArray();
            using (AddTupleChild form = new AddTupleChild(relation.ToList(), ws))
            {
                form.Show();
                ComboBox tuples = (ComboBox)form.Controls.Find("cmbxTuple", true)[0];
                // The offered tuples are captured before Add, which adds the first one.
                string[] offered = tuples.Items.Cast<object>().Select(Convert.ToString).ToArray();
                ((Button)form.Controls.Find("btnAdd", true)[0]).PerformClick();
                // Returning inside using still disposes the screen.
                return offered;
            }
        }

        /// <summary>
        /// The editor as the pane opens it, its text typed and File > Save chosen (saving closes it)
        /// </summary>
        internal static void SaveInEditor(FrmHtmlEditor editor, string text)
        {
            editor.Show();
            editor.Controls.Find("EditorControl", true)[0].Text = text;
            MenuStrip menu = (MenuStrip)editor.Controls.Find("EditorMenuStrip", true)[0];
            Func<ToolStripItemCollection, ToolStripMenuItem> save = null;
            // Searches the menu depth first for the first item tagged "SaveText"; if none is found
            // the result is null and the click throws.
            save = items => items.OfType<ToolStripMenuItem>().Select(i => Convert.ToString(i.Tag) == "SaveText" ? i : save(i.DropDownItems)).FirstOrDefault(i => i != null);
            save(menu.Items).PerformClick();
        }

        private static void EnterDates(AddCustomdate form, DateTime start, DateTime end)
        {
            using (form)
            {
                // Start, end and "selected layout only" are set, then Submit is clicked.
                form.Show();
                ((DateTimePicker)form.Controls.Find("dtStdt", true)[0]).Value = start;
                ((DateTimePicker)form.Controls.Find("dtEnddt", true)[0]).Value = end;
                ((RadioButton)form.Controls.Find("rdSelectedLayout", true)[0]).Checked = true;
                ((Button)form.Controls.Find("btnSubmit", true)[0]).PerformClick();
            }
        }

        #endregion

        #region The add-in's domain

        /// <summary>
        /// The start on the template with the default answers, BalanceSheet and Revenue generated from the sheet selector,
        /// then the job on BalanceSheet
        /// </summary>
        private static void RunJob()
        {
            Excel.Workbook wb = AddInDomain.StartAndGenerate();

            Dictionary<string, object> got = new Dictionary<string, object>();
            // The job must be a private static method taking the sheet and the dictionary.
            MethodInfo job = typeof(TaskPaneTests).GetMethod((string)AppDomain.CurrentDomain.GetData("job"), BindingFlags.NonPublic | BindingFlags.Static);
            job.Invoke(null, new object[] { (Excel.Worksheet)wb.Sheets["BalanceSheet"], got });
            // The dictionary is handed back through the AppDomain's "got" slot.
            AppDomain.CurrentDomain.SetData("got", got);
        }

        #endregion
    }
}
