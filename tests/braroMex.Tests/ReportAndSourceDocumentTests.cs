using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using braroMex.braroMexCore.Classes;
using braroMex.IXVIVEL.UI.UserControls;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace braroMex.Tests
{
    /// <summary>
    /// The add-in's View Report and Source Document menu commands on generated sheets, run as the user runs them after the
    /// start (the scoping questions' default answers given): the report is read from the editor it opens; a source document
    /// (RTF with a table of labels and values) is chosen in the open dialog, its table selected and "Auto tag" clicked, the
    /// overwrite question answered Yes.
    /// </summary>
    [Collection("AddIn")]
    public class ReportAndSourceDocumentTests
    {
        /// <summary>
        /// "{{rows}}" is a plain placeholder, since the string is not interpolated. ImportIntoSheet
        /// replaces it with one RTF table row per label|value pair.
        /// </summary>
        private const string Rtf = @"{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}\pard Extract\par
{{rows}}\pard\par}";

        [Fact]
        public void TheReportShowsTheSheetsLabelsAndValuesLeavingOutRowsWithoutValues()
        {
            // Reports runs its whole scenario once, on first access, and the three report tests
            // read its results.
            string[] lines = (string[])Reports["ViewReport"];

            Assert.Equal("10 - Balance sheet", lines[0]);
            // The period header row holds a blank label followed by the current and prior years.
            Assert.Contains("\t2024\t2023", lines);
            Assert.Contains("Cash and cash equivalents\t1500\t1200", lines);
            // Receivables were typed only in the current column, so the line ends with an empty
            // prior value after the tab.
            Assert.Contains("Trade receivables\t500\t", lines);
            Assert.Contains("Total assets\t2000\t1200", lines);
            // E15 is typed only after View Report has been read, so the row still has no value and
            // is left out.
            Assert.DoesNotContain(lines, l => l.StartsWith("Name of company"));
        }

        [Fact]
        public void TheAgmReportKeepsTheSheetsPositiveAmountsBesideATextValue()
        {
            string[] lines = (string[])Reports["ViewAGM"];

            // StartsWith is used because an AGM line may carry more text after its values.
            Assert.Contains(lines, l => l.StartsWith("Cash and cash equivalents\t1500\t1200"));
            Assert.Contains(lines, l => l.StartsWith("Total assets\t2000\t1200"));
            // The text typed into E15 is not a positive amount and does not show in the AGM
            // report.
            Assert.DoesNotContain(lines, l => l.Contains("Acme"));
        }

        [Fact]
        public void TheNotesReportNamesEachSheetOnceAndShowsATextBlockAddedFromTheTaskPane()
        {
            string[] lines = (string[])Reports["ViewNotes"];

            // the text block's cell (row 14) on the Policies sheet, added on its freshly generated "Add Text Block"; the
            // Directors sheet's two layouts (its text table and its tuple table) named once
            Assert.Equal(new[] { "BalanceSheet", "Directors", "Policies", "14", "Revenue is recognised when control passes to the customer." },
                lines.Where(l => l != "").ToArray());
        }

        [Fact]
        public void TheAgmReportKeepsBothFootnotesOfARowAndItsValues()
        {
            // This scenario is not cached: it runs in a fresh domain of its own.
            string[] lines = (string[])AddInDomain.Run(ViewAgmWithFootnotes)["ViewAGM"];

            // Each value carries its own cell's footnote marker, E16 for the current value and F16
            // for the prior one.
            Assert.Contains(lines, l => l.StartsWith("Cash and cash equivalents\t1500_FN_E16\t1200_FN_F16"));
            Assert.Contains(lines, l => l.Contains("Cash held at banks"));
            Assert.Contains(lines, l => l.Contains("Cash held last year"));
        }

        [Fact]
        public void AutoTagFindsElementsByCompanyRuleAndSynonymAndAutoMapWritesTheirValues()
        {
            // "1,500" becomes 1500. "Goodwill|9" matches no element and is expected to be missing
            // from the tags.
            Dictionary<string, object> got = AddInDomain.Run(() => ImportIntoSheet("BalanceSheet",
                new[] { "Cash at bank|1,500", "Trade and other receivables|500", "Goodwill|9" }));

            // company rule of the scoping answer's registration number, synonym of the sheet's role; no match left out
            Assert.Equal(new[] { "Cash at bank=tiny_Cash=1500", "Trade and other receivables=tiny_Receivables=500" }, (string[])got["tags"]);
            // E18 gives 2000 = 1500 + 500, so the total's formula recalculated over the written
            // values.
            Assert.Equal(new object[] { 1500.0, 500.0, 2000.0 }, (object[])got["E16:E18"]);
        }

        [Fact]
        public void AutoMapFillsTheLastLineItemOfALayout()
        {
            Dictionary<string, object> got = AddInDomain.Run(() => ImportIntoSheet("Revenue", new[] { "Sales|100" }));

            Assert.Equal(new[] { "Sales=tiny_Revenue=100" }, (string[])got["tags"]);
            // Only the first line item is checked: the single row fills it.
            Assert.Equal(100.0, ((object[])got["E16:E18"])[0]);
        }

        #region The add-in's domain

        /// <summary>
        /// This is static so it is shared by every instance xUnit creates for this class. It is
        /// null until Reports is first read.
        /// </summary>
        private static Dictionary<string, object> reports;

        /// <summary>
        /// View Report and View AGM on a generated balance sheet, then View Notes (Directors generated too) after a text block
        /// is added on the Policies sheet from the task pane; run once for the tests that read them
        /// </summary>
        private static Dictionary<string, object> Reports
        {
            get { return reports ?? (reports = AddInDomain.Run(ViewReport)); }
        }

        /// <summary>
        /// The text of the editor the command opened (closed afterwards)
        /// </summary>
        private static string[] EditorText(string caption)
        {
            // Last picks the newest editor with that caption. Each one read is closed below, so an
            // earlier report is never picked again.
            Form editor = Application.OpenForms.Cast<Form>().Last(f => f is FrmHtmlEditor && f.Text == caption);
            string text = editor.Controls.OfType<TXTextControl.TextControl>().Single().Text;
            editor.Close();
            // StringSplitOptions.None keeps the empty lines, which the Notes test filters out
            // itself.
            return text.Split(new[] { "\r\n" }, StringSplitOptions.None);
        }

        private static void ViewReport()
        {
            Excel.Workbook wb = AddInDomain.StartAndGenerate("BalanceSheet", "Directors", "Policies");
            Excel.Worksheet ws = (Excel.Worksheet)wb.Sheets["BalanceSheet"];
            // Values are typed as text, which the report shows as written ("1500").
            ws.get_Range("E16", Type.Missing).Value2 = "1500";
            ws.get_Range("F16", Type.Missing).Value2 = "1200";
            ws.get_Range("E17", Type.Missing).Value2 = "500";
            Dictionary<string, object> got = new Dictionary<string, object>();
            AddInDomain.RunCommand(wb.Application, "ViewReport");
            got["ViewReport"] = EditorText("Text Editor");
            // This text is typed after View Report has been read. View AGM is expected not to show
            // it.
            ws.get_Range("E15", Type.Missing).Value2 = "Acme Pte Ltd";
            AddInDomain.RunCommand(wb.Application, "ViewAGM");
            got["ViewAGM"] = EditorText("Text Editor");
            // The task pane button opens a modal editor and blocks until it closes. The timer
            // waits for that editor and stops itself before saving, so the text is saved only
            // once.
            Timer save = new Timer { Interval = 100 };
            save.Tick += (s, e) =>
            {
                // Only a modal editor counts, so the non-modal report editors are ignored.
                FrmHtmlEditor editor = Application.OpenForms.OfType<FrmHtmlEditor>().LastOrDefault(f => f.Modal);
                if (editor == null)
                    return;
                save.Stop();
                TaskPaneTests.SaveInEditor(editor, "Revenue is recognised when control passes to the customer.");
            };
            save.Start();
            TaskPaneTests.Press((Excel.Worksheet)wb.Sheets["Policies"], "E14", "btnRtx");
            // The timer is stopped again in case the editor never appeared.
            save.Stop();
            AddInDomain.RunCommand(wb.Application, "ViewNotes");
            got["ViewNotes"] = EditorText("Text Editor");
            AppDomain.CurrentDomain.SetData("got", got);
        }

        private static void ViewAgmWithFootnotes()
        {
            Excel.Workbook wb = AddInDomain.StartAndGenerate("BalanceSheet");
            Excel.Worksheet ws = (Excel.Worksheet)wb.Sheets["BalanceSheet"];
            ws.get_Range("E16", Type.Missing).Value2 = "1500";
            ws.get_Range("F16", Type.Missing).Value2 = "1200";
            // Each footnote is saved with its own cell selected first, so it is attached to that
            // cell.
            TaskPaneTests.Select(ws, "E16");
            TaskPaneTests.SaveInEditor(new FrmHtmlEditor(true, 16, "E", ""), "Cash held at banks");
            TaskPaneTests.Select(ws, "F16");
            TaskPaneTests.SaveInEditor(new FrmHtmlEditor(true, 16, "F", ""), "Cash held last year");
            Dictionary<string, object> got = new Dictionary<string, object>();
            AddInDomain.RunCommand(wb.Application, "ViewAGM");
            got["ViewAGM"] = EditorText("Text Editor");
            AppDomain.CurrentDomain.SetData("got", got);
        }

        /// <summary>
        /// Source Document on the named sheet with an RTF of the rows (label|value); the dialogs are answered as the user does
        /// </summary>
        private static void ImportIntoSheet(string sheet, string[] rows)
        {
            Excel.Workbook wb = AddInDomain.StartAndGenerate(sheet);
            Excel.Worksheet ws = (Excel.Worksheet)wb.Sheets[sheet];
            ws.Select();
            // A GUID in the name keeps parallel or repeated runs from sharing a file. It is
            // deleted in the finally block.
            string document = Path.Combine(Path.GetTempPath(), "braroMex source " + Guid.NewGuid().ToString("N") + ".rtf");
            // Each "label|value" becomes a two-cell row with right edges at 4000 and 6000 twips.
            // For example, "Sales|100" becomes \trowd\cellx4000\cellx6000\pard\intbl Sales\cell
            // 100\cell\row.
            File.WriteAllText(document, Rtf.Replace("{{rows}}", string.Concat(rows.Select(r =>
                @"\trowd\cellx4000\cellx6000\pard\intbl " + r.Replace("|", @"\cell ") + @"\cell\row" + "\r\n"))));
            Dictionary<string, object> got = new Dictionary<string, object>();
            Timer answer = new Timer { Interval = 100 };
            answer.Tick += (s, e) =>
            {
                foreach (Form dialog in Application.OpenForms.Cast<Form>().ToList())
                {
                    // Every message box is answered Yes, including the overwrite question.
                    if (dialog.GetType().Name.Contains("MessageBox"))
                        dialog.DialogResult = DialogResult.Yes;
                    else if (dialog.GetType().FullName == "System.Windows.Forms.CommonDialog+DialogForm")
                    {
                        // The open dialog's editable combo box takes the path, and then Open is
                        // pressed.
                        dialog.Controls.OfType<ComboBox>().Single(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = document;
                        dialog.Controls.OfType<Button>().Single(b => b.Text == "Open").PerformClick();
                    }
                }
            };
            answer.Start();
            try
            {
                AddInDomain.RunCommand(wb.Application, "SourceDocument");
                // RunCommand returns with the import editor still open. Single fails the test if
                // there is none or more than one.
                FrmHtmlEditor editor = Application.OpenForms.OfType<FrmHtmlEditor>().Single(f => f.Text == "Import source documents");
                // The handler is attached before Auto tag is clicked, so the table it maps is the
                // one captured.
                editor.AutoMap += (isNotes, table) => got["tags"] = table.Rows.Cast<DataRow>()
                    .Select(r => r["LineItems"] + "=" + r["Tags"] + "=" + r["FigureValue1"]).ToArray();
                TXTextControl.TextControl text = editor.Controls.OfType<TXTextControl.TextControl>().Single();
                // Line breaks are cut to one character so the offsets below match the positions
                // Selection uses.
                string plain = text.Text.Replace("\r\n", "\n");
                string last = rows.Last().Split('|')[1];
                // The selection runs from the first row's label to the end of the last row's
                // value. For "Sales|100" it starts at "Sales" and ends just after "100".
                text.Selection.Start = plain.IndexOf(rows[0].Split('|')[0]);
                text.Selection.Length = plain.LastIndexOf(last) + last.Length - text.Selection.Start;
                text.ContextMenuStrip.Items["AutoTag"].PerformClick();
                editor.Close();
            }
            finally
            {
                answer.Stop();
                File.Delete(document);
            }
            // The cells are read after the editor has closed, so they hold what AutoMap wrote.
            got["E16:E18"] = Enumerable.Range(16, 3).Select(r => ws.get_Range("E" + r, Type.Missing).Value2).ToArray();
            AppDomain.CurrentDomain.SetData("got", got);
        }

        #endregion
    }
}
