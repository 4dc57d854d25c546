/*
 * Drives the add-in's filing-information logic and its screen. Two tests build bare grids on a
 * plain Form and call ActionScopingQuestion directly, saving answers to and reading them back from
 * a named sheet. The others run inside the add-in's domain through AddInDomain.Run: a workbook is
 * started or reopened, braroMex > Edit Startup is run, and timers answer each message box and act
 * on the screen once it is ready. A file path passed to AddInDomain.Run is read back in the domain
 * as its "job" data, and each run hands its results back as the domain's "got" dictionary.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using braroMex.IXVIVEL.Classes;
using braroMex.IXVIVEL.UI.Forms;
using braroMex.IXVIVEL.Utility;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace braroMex.Tests
{
    /// <summary>
    /// The filing-information screen's logic (ActionScopingQuestion) over its two grids, with the shipped questions: the accounting
    /// standard picks the taxonomy version; the answers entered are kept in the workbook, read back and shown again on reopening;
    /// a badly formed UEN is refused with its message; list answers picked in the screen itself run its handlers; a nature of the
    /// statements changed on Edit Startup switches a workbook with data; a reopened workbook keeps its prior period and statements
    /// and shows its Content Page's buttons again
    /// </summary>
    [Collection("AddIn")]
    public class ScopingScreenTests
    {
        [Fact]
        public void AnswersEnteredAreKeptInTheWorkbookAndABadUenIsRefused()
        {
            // A sheet named Scoping2 is added, and LoadQuestions points the configuration's
            // scoping sheet name at it, so the answers below are saved to and read back from that
            // sheet.
            StandInWorkbook.Get();
            StandInWorkbook.NewSheet("Scoping2");
            // The shipped configuration is found beside the assembly of ActionScopingQuestion;
            // CodeBase is a URI, so its LocalPath is taken before the folder.
            string folder = Path.GetDirectoryName(new Uri(typeof(ActionScopingQuestion).Assembly.CodeBase).LocalPath);
            CustomConfigureApp config = LoadQuestions(folder, "Scoping2");
            using (Form screen = new Form())
            {
                // Both grids get the same two columns and sit on the form, which is shown before
                // any questions are loaded into them.
                DataGridView dgMain = Grid(screen);
                DataGridView dgSub = Grid(screen);
                screen.Show();
                ActionScopingQuestion scoping = ActionScopingQuestion.GetInstance();
                scoping.LoadMainPanelScopingQuestion(dgMain, dgSub, false);
                // Each list question left without an answer is given the value of its first item,
                // so every list carries an answer when validation runs.
                foreach (DataGridViewRow row in dgMain.Rows.Cast<DataGridViewRow>().Where(r => r.Cells["Values"].Value == null && ((Question)r.Tag).type == "Combo"))
                    row.Cells["Values"].Value = ((Question)row.Tag).Item[0].value;
                // SetAnswer finds the row by the element ID held in its Values cell's Tag; Single
                // throws if the question is missing or appears twice.
                SetAnswer(dgMain, "sg-dei_PriorPeriodStartDate", "2023-01-01");
                SetAnswer(dgMain, "sg-dei_PriorPeriodEndDate", "2023-12-31");
                SetAnswer(dgMain, "sg-dei_UniqueEntityNumber", "201812345K");
                SetAnswer(dgMain, "sg-dei_LevelOfRoundingUsedInFinancialStatements", "3");
                // The standard is set by its shown text. ComputeAndSetSelectedTaxonomy, given the
                // TaxonomyVersion row's Tag, then fills that row; SFRS for Small entities must
                // lead to SFRS for SE 2024.
                scoping.SetDatagridTextCellValue("sg-dei_TypeOfAccountingStandardUsedToPrepareFinancialStatements", dgMain, "SFRS for Small entities");
                scoping.ComputeAndSetSelectedTaxonomy(dgMain, null, scoping.GetDatagridRow("sg-dei_TaxonomyVersion", dgMain, true).Tag, false);
                Assert.Equal("SFRS for SE 2024", scoping.GetDatagridRowCellText("sg-dei_TaxonomyVersion", dgMain));

                // Validation has to pass before SaveScopingQuestionToSheet writes both grids'
                // answers into Scoping2.
                Assert.True(scoping.MainPanelValidation(dgMain));
                scoping.SaveScopingQuestionToSheet(dgMain, dgSub);

                // The answers come back as a new ActionScopingQuestion, with the rounding answer
                // in DefaultValue. The count check shows one saved question for each configured
                // one: none dropped and none doubled.
                ActionScopingQuestion saved = scoping.GetScopingQuestionFromSheet();
                Question rounding = saved.ScopingQuestion.Single(q => q.ElementID == "sg-dei_LevelOfRoundingUsedInFinancialStatements");
                Assert.Equal("3", rounding.DefaultValue);
                Assert.Equal(config.Scoping.Question.Count, saved.ScopingQuestion.Count);
                // GetScopingFromSheet fills the instance's own properties from the sheet: the UEN,
                // the rounding level and the taxonomy with its version.
                scoping.GetScopingFromSheet();
                Assert.Equal("201812345K", scoping.CompanyRegisterationNo);
                Assert.Equal("3", scoping.LevelOfRoundingValue);
                Assert.Equal("SFRS for SE 2024", scoping.TaxonomySelectedWithVersion);

                // A freshly read configuration is installed before the second grid is loaded, so
                // the reopened screen starts from the shipped questions and takes its answers only
                // from the saved ones.
                config = LoadQuestions(folder, "Scoping2");
                DataGridView reopened = Grid(screen);
                scoping.LoadMainPanelScopingQuestion(reopened, dgSub, false);
                // The saved answers are laid onto the new grid by value, not by text: the standard
                // entered as SFRS for Small entities reads back as "2".
                scoping.SetMainDatagridScopingQuestionValues(reopened, saved);
                Assert.Equal("2", scoping.GetDatagridRowCellValue("sg-dei_TypeOfAccountingStandardUsedToPrepareFinancialStatements", reopened));
                Assert.Equal("3", scoping.GetDatagridRowCellValue("sg-dei_LevelOfRoundingUsedInFinancialStatements", reopened));

                // The UEN on the first grid loses one digit: 20181234K has eight digits before its
                // letter, where 201812345K has nine.
                SetAnswer(dgMain, "sg-dei_UniqueEntityNumber", "20181234K");
                List<string> messages = new List<string>();
                // Validation's message box would wait for a click. This timer reads each
                // MessageBoxForm's text from its private msgbox_text field, then closes the box
                // with OK.
                Timer answer = new Timer { Interval = 300 };
                answer.Tick += (s, e) =>
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                    {
                        messages.Add((string)form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form));
                        form.DialogResult = DialogResult.OK;
                    }
                };
                answer.Start();
                try
                {
                    Assert.False(scoping.MainPanelValidation(dgMain));
                }
                finally
                {
                    // Stopped in finally, so the timer does not go on closing boxes in later tests
                    // if the assert throws.
                    answer.Stop();
                }
                // Exactly one message is expected, and it must name the Unique Entity Number.
                Assert.Single(messages);
                Assert.Contains("Unique Entity Number", messages[0]);
            }
        }

        [Fact]
        public void ListAnswersPickedInTheScreenPickTheTaxonomyVersion()
        {
            // Same setup on a Scoping3 sheet, but this time the real screen is loaded and shown,
            // so its own handlers run.
            StandInWorkbook.Get();
            StandInWorkbook.NewSheet("Scoping3");
            LoadQuestions(Path.GetDirectoryName(new Uri(typeof(ActionScopingQuestion).Assembly.CodeBase).LocalPath), "Scoping3");
            FrmScopingQuestion screen = FrmScopingQuestion.GetInstance();
            screen.LoadData();
            screen.Show();
            try
            {
                // Both answers go through Pick, and the taxonomy version is never set here. Its
                // expected value can only come from the screen's handlers reacting to the picked
                // standard.
                Pick(screen.dgMainQuestion, "sg-dei_TypeOfXBRLInstanceDocumentPrepared", "Full set of financial statements");
                Pick(screen.dgMainQuestion, "sg-dei_TypeOfAccountingStandardUsedToPrepareFinancialStatements", "SFRS for Small entities");
                ActionScopingQuestion scoping = ActionScopingQuestion.GetInstance();
                // A picked list answer reads back as its item's value, "1", or as its shown text,
                // depending on the accessor used.
                Assert.Equal("1", scoping.GetDatagridRowCellValue("sg-dei_TypeOfXBRLInstanceDocumentPrepared", screen.dgMainQuestion));
                Assert.Equal("SFRS for Small entities", scoping.GetDatagridRowCellText("sg-dei_TypeOfAccountingStandardUsedToPrepareFinancialStatements", screen.dgMainQuestion));
                Assert.Equal("SFRS for SE 2024", scoping.GetDatagridRowCellText("sg-dei_TaxonomyVersion", screen.dgMainQuestion));
            }
            finally
            {
                // The screen instance returned by GetInstance is hidden, not disposed.
                screen.Hide();
            }
        }

        [Fact]
        public void ANatureChangedOnEditStartupRegeneratesTheSheetsAndLaysTheDataBack()
        {
            // SwitchNature runs in the add-in's domain and hands back its results as "got".
            Dictionary<string, object> got = AddInDomain.Run(SwitchNature);

            // The first message answered during Edit Startup must carry the code BP02_01_EM27.
            Assert.StartsWith("BP02_01_EM27", ((string[])got["messages"])[0]);
            // BalanceSheet made again with group and company columns (a header row more), the typed values in the group columns
            Assert.Equal(new[] { "Group", "Group", "Company", "Company" }, (string[])got["headers"]);
            // The typed values move down one row with the extra header row. E16 1500 is now E17,
            // F16 1200 is F17 and E17 2500 is E18, while G17, the new company column, stays empty.
            Assert.Equal(new object[] { 1500.0, 1200.0, 2500.0, null }, (object[])got["cells"]);
            Assert.Equal("Consolidated", got["nature"]);
        }

        /// <summary>
        /// In the add-in's domain: BalanceSheet generated on a new workbook, typed in, its answers (company level, a classified balance
        /// sheet) kept as the screen keeps them; then braroMex > Edit Startup:
        /// the nature set to consolidated, Proceed, the switch confirmed, the workbook not saved
        /// </summary>
        private static void SwitchNature()
        {
            // The sheet is typed in first, and company-level and classified answers are appended
            // to the saved answers. This makes Edit Startup start from a company-level workbook
            // that holds data.
            Dictionary<string, object> got = new Dictionary<string, object>();
            Excel.Workbook wb = AddInDomain.StartAndGenerate("BalanceSheet");
            Excel.Worksheet ws = (Excel.Worksheet)wb.Sheets["BalanceSheet"];
            ws.get_Range("E16", Type.Missing).Value2 = 1500.0;
            ws.get_Range("F16", Type.Missing).Value2 = 1200.0;
            ws.get_Range("E17", Type.Missing).Value2 = 2500.0;
            List<Question> answers = ActionScopingQuestion.GetInstance().GetScopingQuestionFromSheet().ScopingQuestion;
            answers.Add(new Question { ElementID = "sg-dei_NatureOfFinancialStatementsCompanyLevelOrConsolidated", TextValue = "Company level", DefaultValue = "1" });
            answers.Add(new Question { ElementID = "sg-dei_TypeOfStatementOfFinancialPosition", TextValue = "Classified", DefaultValue = "1" });
            ActionScopingQuestion.GetInstance().SaveScopingToSheet(answers);
            // Once the screen shows its sub-questions, Consolidated is picked in the sub-question
            // grid and Proceed is pressed. EditStartup answers the switch confirmation Yes and the
            // save offer No.
            List<string> messages = EditStartup(wb, form =>
            {
                Pick(form.dgSubQuestion, "sg-dei_NatureOfFinancialStatementsCompanyLevelOrConsolidated", "Consolidated");
                form.btnSubMainSubmit.PerformClick();
            });
            // BalanceSheet is looked up again because the switch regenerates it, and the earlier
            // reference may no longer be the workbook's sheet.
            ws = (Excel.Worksheet)wb.Sheets["BalanceSheet"];
            got["messages"] = messages.ToArray();
            // The headers of E9 to H9 are read as strings, so an empty header comes back as an
            // empty string rather than null.
            got["headers"] = new[] { "E9", "F9", "G9", "H9" }.Select(c => Convert.ToString(ws.get_Range(c, Type.Missing).Value2)).ToArray();
            got["cells"] = new[] { "E17", "F17", "E18", "G17" }.Select(c => ws.get_Range(c, Type.Missing).Value2).ToArray();
            // The nature the workbook now holds is read through the core library after the switch.
            got["nature"] = braroMex.braroMexCore.Classes.GetPlaceholderValue.GetNatureofReport();
            AppDomain.CurrentDomain.SetData("got", got);
        }

        [Fact]
        public void AReopenedWorkbookShowsItsPriorPeriodAndOffersTheStatementsItsAnswersChose()
        {
            // Each run uses its own temporary file, deleted in finally even if either domain run
            // fails.
            string file = Path.Combine(Path.GetTempPath(), "braroMex-" + Guid.NewGuid().ToString("N") + ".xlsx");
            try
            {
                // Saving and reopening happen in two separate runs, so Reopen sees only what the
                // saved file kept.
                AddInDomain.Run(SaveClassified, file);
                Dictionary<string, object> got = AddInDomain.Run(Reopen, file);

                // The prior period answered as 2023-04-01 and 2024-03-31 must be shown as
                // dd/MM/yyyy.
                Assert.Equal(new[] { "01/04/2023", "31/03/2024" }, (string[])got["prior"]);
                Assert.Equal(new[] { "BalanceSheet", "Revenue", "Directors", "Branches", "Policies" }, (string[])got["sheets"]);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void AReopenedWorkbookWhoseMandatoryStatementListsAreEmptyStarts()
        {
            string file = Path.Combine(Path.GetTempPath(), "braroMex-" + Guid.NewGuid().ToString("N") + ".xlsx");
            try
            {
                // This starts from the same saved workbook as the test above; only the emptied
                // lists differ, and the sheets offered must stay the same five.
                AddInDomain.Run(SaveClassified, file);
                Dictionary<string, object> got = AddInDomain.Run(ReopenWithEmptyLists, file);

                Assert.Equal(new[] { "BalanceSheet", "Revenue", "Directors", "Branches", "Policies" }, (string[])got["sheets"]);
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// In the add-in's domain: the saved workbook opened with its MainSheet's lists of mandatory and removed statements empty
        /// (B19:B20, as an empty list is kept), the add-in started on it; the sheet selector's sheets
        /// </summary>
        private static void ReopenWithEmptyLists()
        {
            Dictionary<string, object> got = new Dictionary<string, object>();
            // B19:B20 are emptied on the opened file before AddInDomain.Start, so the add-in reads
            // the empty lists when it starts.
            Excel.Workbook wb = new Excel.ApplicationClass().Workbooks.Open((string)AppDomain.CurrentDomain.GetData("job"));
            ((Excel.Worksheet)wb.Sheets["MainSheet"]).get_Range("B19", "B20").Value2 = "";
            AddInDomain.Start(wb);
            // The sheet selector is found among the actions pane's controls by type name, and its
            // chkSheets list is searched for through nested controls.
            Control pane = Globals.ThisWorkbook.ActionsPane.Controls.Cast<Control>().Single(c => c.GetType().Name == "SelectSheetCntrl");
            got["sheets"] = ((CheckedListBox)pane.Controls.Find("chkSheets", true)[0]).Items.Cast<string>().ToArray();
            AppDomain.CurrentDomain.SetData("got", got);
        }

        /// <summary>
        /// In the add-in's domain: a new workbook's answers given a prior period of 01/04/2023 - 31/03/2024 and a classified balance
        /// sheet, kept through Edit Startup's Proceed, the workbook saved as the file named
        /// </summary>
        private static void SaveClassified()
        {
            Excel.Workbook wb = AddInDomain.NewWorkbook();
            AddInDomain.Start(wb);
            List<Question> answers = ActionScopingQuestion.GetInstance().GetScopingQuestionFromSheet().ScopingQuestion;
            // Each date answer sets both TextValue and DefaultValue; Single throws if the sheet
            // holds no such question.
            Action<string, string> answer = (id, date) => { Question q = answers.Single(a => a.ElementID == "sg-dei_" + id); q.TextValue = q.DefaultValue = date; };
            answer("CurrentPeriodStartDate", "2024-04-01");
            answer("CurrentPeriodEndDate", "2025-03-31");
            answer("PriorPeriodStartDate", "2023-04-01");
            answer("PriorPeriodEndDate", "2024-03-31");
            // The nature and statement-of-financial-position answers are appended with value "1"
            // beside their text.
            answers.Add(new Question { ElementID = "sg-dei_NatureOfFinancialStatementsCompanyLevelOrConsolidated", TextValue = "Company level", DefaultValue = "1" });
            answers.Add(new Question { ElementID = "sg-dei_TypeOfStatementOfFinancialPosition", TextValue = "Classified", DefaultValue = "1" });
            ActionScopingQuestion.GetInstance().SaveScopingToSheet(answers);
            // Proceed is pressed as soon as the screen shows its sub-questions, and then the
            // workbook is saved to the job path.
            EditStartup(wb, form => form.btnSubMainSubmit.PerformClick());
            wb.SaveAs((string)AppDomain.CurrentDomain.GetData("job"));
        }

        /// <summary>
        /// In the add-in's domain: the saved workbook opened and the add-in started on it; the sheet selector's sheets and the prior
        /// period Edit Startup shows
        /// </summary>
        private static void Reopen()
        {
            Dictionary<string, object> got = new Dictionary<string, object>();
            Excel.Workbook wb = new Excel.ApplicationClass().Workbooks.Open((string)AppDomain.CurrentDomain.GetData("job"));
            AddInDomain.Start(wb);
            Control pane = Globals.ThisWorkbook.ActionsPane.Controls.Cast<Control>().Single(c => c.GetType().Name == "SelectSheetCntrl");
            got["sheets"] = ((CheckedListBox)pane.Controls.Find("chkSheets", true)[0]).Items.Cast<string>().ToArray();
            // The prior dates are read from the main grid while Edit Startup's screen is up, and
            // the form is then closed without Proceed.
            EditStartup(wb, form =>
            {
                got["prior"] = new[] { "PriorPeriodStartDate", "PriorPeriodEndDate" }
                    .Select(id => ActionScopingQuestion.GetInstance().GetDatagridRowCellText("sg-dei_" + id, form.dgMainQuestion)).ToArray();
                form.Close();
            });
            AppDomain.CurrentDomain.SetData("got", got);
        }

        [Fact]
        public void AReopenedWorkbookShowsHomeToolboxAndHelpOnItsContentPageAndKeepsItsActiveSheet()
        {
            string file = Path.Combine(Path.GetTempPath(), "braroMex-" + Guid.NewGuid().ToString("N") + ".xlsx");
            try
            {
                // SaveGenerated builds on SaveClassified's workbook, adds generated sheets and
                // saves it again before it is reopened.
                AddInDomain.Run(SaveGenerated, file);
                Dictionary<string, object> got = AddInDomain.Run(ReopenContentPage, file);

                Assert.Equal(new[] { "HomeBtn", "ToolboxBtn", "HelpBtn" }, (string[])got["buttons"]);
                Assert.Equal("BalanceSheet", got["active"]);
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// In the add-in's domain: the classified workbook of SaveClassified, then BalanceSheet and Revenue generated, BalanceSheet
        /// active, saved again as the file named
        /// </summary>
        private static void SaveGenerated()
        {
            SaveClassified();
            AddInDomain.GenerateSheets("BalanceSheet", "Revenue");
            ((Excel.Worksheet)Globals.ThisWorkbook.Sheets["BalanceSheet"]).Activate();
            Globals.ThisWorkbook.SaveAs((string)AppDomain.CurrentDomain.GetData("job"));
        }

        /// <summary>
        /// In the add-in's domain: the saved workbook opened and the add-in started on it; the picture buttons on its Content Page
        /// and the active sheet
        /// </summary>
        private static void ReopenContentPage()
        {
            Dictionary<string, object> got = new Dictionary<string, object>();
            Excel.Workbook wb = new Excel.ApplicationClass().Workbooks.Open((string)AppDomain.CurrentDomain.GetData("job"));
            AddInDomain.Start(wb);
            // Only shapes whose OLE object is a PictureBox are counted, and their names are listed
            // in the Shapes collection's order.
            got["buttons"] = ((Excel.Worksheet)wb.Sheets["Content Page"]).Shapes.Cast<Excel.Shape>().Where(s => s.OLEFormat.Object is PictureBox).Select(s => s.Name).ToArray();
            got["active"] = ((Excel.Worksheet)wb.ActiveSheet).Name;
            AppDomain.CurrentDomain.SetData("got", got);
        }

        /// <summary>
        /// braroMex > Edit Startup: the job done on the screen once it shows its sub-questions; each message answered yes, the one
        /// offering to save no; returns the messages
        /// </summary>
        private static List<string> EditStartup(Excel.Workbook wb, Action<FrmScopingQuestion> job)
        {
            List<string> messages = new List<string>();
            // Two timers tick every 300 ms while the command runs. One answers message boxes. The
            // other waits for a visible screen with the taxonomy loading active and rows in the
            // sub-question grid.
            Timer answer = new Timer { Interval = 300 }, screen = new Timer { Interval = 300 };
            answer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                {
                    string text = (string)form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                    messages.Add(text);
                    // The offer to save is refused so the workbook is not saved partway; the tests
                    // save it themselves where needed.
                    form.DialogResult = text.Contains("Save it now?") ? DialogResult.No : DialogResult.Yes;
                }
            };
            screen.Tick += (s, e) =>
            {
                FrmScopingQuestion form = FrmScopingQuestion.frmScopingQuestionObject;
                if (form == null || !form.Visible || !ActionScopingQuestion.GetInstance().IsTaxonomyLoadingProcessActive() || form.dgSubQuestion.RowCount == 0)
                    return;
                // The screen timer stops itself before running the job, so the job runs only once
                // even if the screen stays ready.
                screen.Stop();
                job(form);
            };
            answer.Start();
            screen.Start();
            try
            {
                // The job and the answers all happen while this command runs; finally stops both
                // timers even if the command throws or the screen never became ready.
                AddInDomain.RunCommand(wb.Application, "EditStartup");
            }
            finally
            {
                answer.Stop();
                screen.Stop();
            }
            return messages;
        }

        /// <summary>
        /// Picks the item in the question's list as the mouse does: the cell edited, the item chosen and committed, the cell left
        /// </summary>
        private static void Pick(DataGridView dg, string elementId, string itemName)
        {
            // The row is found by the element ID held in its Values cell's Tag.
            dg.CurrentCell = dg.Rows.Cast<DataGridViewRow>().Single(r => Convert.ToString(r.Cells["Values"].Tag) == elementId).Cells["Values"];
            // BeginEdit creates the editing control; the cast below throws if the question's cell
            // does not edit through a ComboBox.
            dg.BeginEdit(true);
            ComboBox list = (ComboBox)dg.EditingControl;
            // FindStringExact returns -1 when no item matches, which leaves the list with no
            // selection.
            list.SelectedIndex = list.FindStringExact(itemName);
            // Setting SelectedIndex in code does not raise SelectionChangeCommitted, so the
            // protected raiser is invoked by reflection to run the handlers attached to it.
            typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(list, new object[] { EventArgs.Empty });
            // EndEdit commits the picked item to the cell and leaves edit mode.
            dg.EndEdit();
        }

        private static CustomConfigureApp LoadQuestions(string folder, string sheet)
        {
            // Reads Conf/CustomConfigureApp.xml, points its scoping sheet at the named sheet and
            // installs the result as DataStructure's configuration object before the logic is
            // used.
            CustomConfigureApp config = ActionXMLSerializer<CustomConfigureApp>.Load(Path.Combine(folder, "Conf", "CustomConfigureApp.xml"), null);
            config.Scoping.SheetName = sheet;
            DataStructure.CustomConfigureAppObject = config;
            return config;
        }

        private static DataGridView Grid(Form screen)
        {
            // Without the user's blank new row, every row carries a Question Tag; a blank row's
            // null Tag would make the list-answer loop above throw.
            DataGridView dg = new DataGridView { AllowUserToAddRows = false };
            dg.Columns.Add("FilingInformation", "FilingInformation");
            dg.Columns.Add("Values", "Values");
            screen.Controls.Add(dg);
            return dg;
        }

        private static void SetAnswer(DataGridView dg, string elementId, object value)
        {
            dg.Rows.Cast<DataGridViewRow>().Single(r => Convert.ToString(r.Cells["Values"].Tag) == elementId).Cells["Values"].Value = value;
        }
    }
}
