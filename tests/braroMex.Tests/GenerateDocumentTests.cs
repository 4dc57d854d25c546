/*
 * Each test passes a private static job to AddInDomain.Run, which runs it inside a separate
 * AppDomain. The job builds a workbook from the template, starts the host items, generates sheets,
 * types values and runs commands. It then leaves what it found in the domain slot "got", which the
 * test checks after the domain is unloaded. The values cross the domain boundary, so the jobs only
 * put strings, string arrays and bools into got. Modal forms are answered by a WinForms timer that
 * polls Application.OpenForms.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using ICSharpCode.SharpZipLib.Zip;
using braroMex.braroMexCore.Classes;
using braroMex.braroMexCore.UI.UserControls;
using braroMex.IXVIVEL.UI.UserControls;
using braroMex.IXVIVEL.Utility;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace braroMex.Tests
{
    /// <summary>
    /// The menu's Generate Document on the add-in's workbook after the start (as AddInStartupTests runs it, the rounding
    /// answered "Thousands" in the first test) and the sheet selector's generation of BalanceSheet and Revenue: values typed for the current and prior period, Revenue's column
    /// given the Retail member (its domain string as the task pane's Add Domain writes it), the command run from the menu,
    /// its questions answered as the user answers them (confirm, save dialog, message), the saved zip read back.
    /// </summary>
    [Collection("AddIn")]
    public class GenerateDocumentTests
    {
        /// <summary>
        /// Namespace of the instance's context, period, entity, unit and measure elements.
        /// </summary>
        private static readonly XNamespace Xbrli = "http://www.xbrl.org/2003/instance";

        [Fact]
        public void TheSavedZipHoldsTheInstanceWithTheTypedFactsTheirContextsAndUnitsAndTheExtension()
        {
            // The job runs in the add-in's domain; got is read back before that domain is
            // unloaded.
            Dictionary<string, object> got = AddInDomain.Run(GenerateWithValues);

            // Exactly two message boxes, in this order: the confirmation, then the success
            // message. Any extra message box fails the test.
            Assert.Equal(new[] { "Do you want to generate instance document?", "Instance file generated successfully" }, (string[])got["messages"]);
            string[] files = (string[])got["files"];
            Assert.Contains("cmp_2024-12-31.xml", files);
            Assert.Contains("cmp_2024-12-31.xsd", files);
            Assert.Contains("pre_cmp_2024-12-31.xml", files);
            Assert.Contains("cal_cmp_2024-12-31.xml", files);

            XDocument instance = XDocument.Parse((string)got["cmp_2024-12-31.xml"]);
            Dictionary<string, XElement> contexts = instance.Root.Elements(Xbrli + "context").ToDictionary(c => (string)c.Attribute("id"));
            // Joins the period's child values with '/': an instant gives one date, a duration
            // gives start/end, such as "2024-01-01/2024-12-31".
            Func<XElement, string> period = f => string.Join("/", contexts[(string)f.Attribute("contextRef")].Element(Xbrli + "period").Elements().Select(p => p.Value));
            // Each fact becomes name=value@period|unitRef|decimals; a missing attribute becomes an
            // empty part, as in CompanyName's "||". The lines are sorted, so the expected array is
            // in sorted order, not document order.
            string[] facts = instance.Root.Elements().Where(e => e.Attribute("contextRef") != null)
                .Select(f => f.Name.LocalName + "=" + f.Value + "@" + period(f) + "|" + (string)f.Attribute("unitRef") + "|" + (string)f.Attribute("decimals"))
                .OrderBy(f => f).ToArray();
            // The rounding is Thousands, so 1500 typed in E16 becomes 1500000 with decimals -3.
            // 250.5 becomes 250500 with -2, and the total 1500 + 250.5 = 1750.5 becomes 1750500,
            // also with -2. Column F gives the 2023-12-31 facts: 900 + 100 = 1000 becomes 1000000.
            Assert.Equal(new[]
            {
                "Assets=1000000@2023-12-31|SGD|-3", "Assets=1750500@2024-12-31|SGD|-2", "Cash=1500000@2024-12-31|SGD|-3", "Cash=900000@2023-12-31|SGD|-3",
                "CompanyName=Acme Pte Ltd@2024-01-01/2024-12-31||", "Receivables=100000@2023-12-31|SGD|-3", "Receivables=250500@2024-12-31|SGD|-2",
                "Revenue=700000@2024-01-01/2024-12-31|SGD|-3"
            }, facts);
            // the member in the segment, as the hypercube's 'all' arc says; the other contexts have none
            XElement revenue = contexts[(string)instance.Root.Element(XName.Get("Revenue", "http://example.com/tiny")).Attribute("contextRef")];
            // Single: the Revenue context's segment holds exactly one member, the one built from
            // the domain string typed into the top domain row.
            XElement member = revenue.Element(Xbrli + "entity").Element(Xbrli + "segment").Elements().Single();
            Assert.Equal("tiny:SegmentsAxis=tiny:RetailMember", (string)member.Attribute("dimension") + "=" + member.Value);
            // No other context carries a segment.
            Assert.Equal(1, contexts.Values.Count(c => c.Descendants(Xbrli + "segment").Any()));
            // Every context must carry the same entity identifier.
            Assert.All(contexts.Values, c => Assert.Equal("201912345A", c.Element(Xbrli + "entity").Element(Xbrli + "identifier").Value));
            Assert.Equal("iso4217:SGD", instance.Root.Element(Xbrli + "unit").Element(Xbrli + "measure").Value);
            // The schemaRef points at the extension schema shipped in the same zip.
            Assert.Equal("cmp_2024-12-31.xsd", (string)instance.Root.Element(XName.Get("schemaRef", "http://www.xbrl.org/2003/linkbase")).Attribute(XName.Get("href", "http://www.w3.org/1999/xlink")));
        }

        [Fact]
        public void ATextInANumericCellIsListedAndNoInstanceIsSaved()
        {
            Dictionary<string, object> got = AddInDomain.Run(GenerateWithATextForANumber);

            // Only the confirmation appears; the success message never does, because generation
            // stops at the error list.
            Assert.Equal(new[] { "Do you want to generate instance document?" }, (string[])got["messages"]);
            // the text, and the total over it that Excel cannot compute
            Assert.Equal("Found 2 errors", got["header"]);
            // Empty lines in the list are dropped, so indices 0 and 1 are the two errors in list
            // order.
            string[] errors = ((string[])got["errors"]).Where(e => e.Length > 0).ToArray();
            Assert.All(errors, e => Assert.StartsWith("Error>> ", e));
            Assert.Contains("'Cash and cash equivalents' has invalid value 'twelve'", errors[0]);
            // Each error ends with its place as [sheet:cell].
            Assert.EndsWith("[BalanceSheet:E16]", errors[0]);
            Assert.Contains("'Total assets' has invalid value '#VALUE!'", errors[1]);
            Assert.EndsWith("[BalanceSheet:E18]", errors[1]);
            // The zip path was never written.
            Assert.False((bool)got["saved"]);
        }

        [Fact]
        public void ACompanyLabelTypedBesideALineItemIsKeptForTheCompany()
        {
            Dictionary<string, object> got = AddInDomain.Run(GenerateWithACompanyLabel);

            // The rules file is flattened to "regNo:element=label" per CompanyRules; a single
            // entry means Revenue added no rule.
            XElement rules = XDocument.Parse((string)got["rules"]).Root;
            Assert.Equal(new[] { "201912345A:tiny_Cash=Cash in hand" }, rules.Elements("CompanyMaster")
                .SelectMany(c => c.Elements("CompanyRules").Select(r => (string)c.Attribute("CompanyRegNo") + ":" + (string)r.Attribute("ElementName") + "=" + (string)r.Attribute("Label"))).ToArray());
        }

        [Fact]
        public void TupleRowsATextBlocksTextAndAFootnoteTiedToItsFactReachTheInstance()
        {
            Dictionary<string, object> got = AddInDomain.Run(GenerateWithTuplesATextBlockAndAFootnote);

            XDocument instance = XDocument.Parse((string)got["cmp_2024-12-31.xml"]);
            XNamespace tiny = "http://example.com/tiny", link = "http://www.xbrl.org/2003/linkbase", xlink = "http://www.w3.org/1999/xlink";
            // The tuples are in document order; each name has no unit, and each remuneration
            // carries unitRef SGD and keeps its typed value under the Units rounding.
            Assert.Equal(new[] { "Ann Lee|120000|SGD", "Bob Tan|80000|SGD" }, instance.Root.Elements(tiny + "DirectorsTuple")
                .Select(t => t.Element(tiny + "DirectorName").Value + "|" + t.Element(tiny + "DirectorRemuneration").Value + "|" + (string)t.Element(tiny + "DirectorRemuneration").Attribute("unitRef")).ToArray());
            // The text block holds the editor's HTML; newlines are stripped and the text trimmed
            // before comparing.
            Assert.Equal("<p>Acme Pte Ltd</p>", instance.Root.Element(tiny + "CompanyName").Value.Replace("\n", "").Trim());
            XElement footnotes = instance.Root.Element(link + "footnoteLink");
            XElement arc = footnotes.Element(link + "footnoteArc");
            // Follows the arc: the loc whose label is the arc's from gives an href whose part
            // after '#' is the id of the fact.
            string fact = ((string)footnotes.Elements(link + "loc").Single(l => (string)l.Attribute(xlink + "label") == (string)arc.Attribute(xlink + "from")).Attribute(xlink + "href")).TrimStart('#');
            Assert.Equal("Cash=1500", instance.Root.Elements().Where(e => (string)e.Attribute("id") == fact).Select(e => e.Name.LocalName + "=" + e.Value).Single());
            // The footnote that the arc's to reaches holds the editor's HTML.
            Assert.Equal("<p>Cash held at banks</p>", footnotes.Elements(link + "footnote").Single(f => (string)f.Attribute(xlink + "label") == (string)arc.Attribute(xlink + "to")).Value.Replace("\n", "").Trim());
        }

        [Fact]
        public void TypedBranchesAndACompanyColumnReachTheInstanceWithTheirMembers()
        {
            Dictionary<string, object> got = AddInDomain.Run(GenerateWithBranchesAndCompanyColumns);

            Assert.Equal(new[] { "Do you want to generate instance document?", "Instance file generated successfully" }, (string[])got["messages"]);
            XDocument instance = XDocument.Parse((string)got["cmp_2024-12-31.xml"]);
            Dictionary<string, XElement> contexts = instance.Root.Elements(Xbrli + "context").ToDictionary(c => (string)c.Attribute("id"));
            // For each xbrldi element in the fact's context this gives its parent (segment or
            // scenario), its kind and its dimension. A typed member adds its child's name and ':'
            // before the value, as in "segment typedMember tiny:BranchAxis=BranchName:North".
            Func<XElement, string> members = f => string.Join(",", contexts[(string)f.Attribute("contextRef")].Descendants().Where(m => m.Name.NamespaceName == "http://xbrl.org/2006/xbrldi")
                .Select(m => m.Parent.Name.LocalName + " " + m.Name.LocalName + " " + (string)m.Attribute("dimension") + "=" + string.Concat(m.Elements().Select(t => t.Name.LocalName + ":")) + m.Value));
            // the group column's figure without a consolidation member, the company column's with the company member in scenario (the
            // extension's new hypercube for BalanceSheet), the typed members in segment, where the Branches hypercube puts them
            Assert.Equal(new[]
            {
                "BranchRevenue=100@segment typedMember tiny:BranchAxis=BranchName:North", "BranchRevenue=200@segment typedMember tiny:BranchAxis=BranchName:South",
                "Cash=1000@scenario explicitMember tiny:ConsolidationAxis=tiny:CompanyMember", "Cash=1500@"
            }, instance.Root.Elements().Where(e => e.Name.LocalName == "Cash" || e.Name.LocalName == "BranchRevenue").Select(f => f.Name.LocalName + "=" + f.Value + "@" + members(f)).OrderBy(f => f).ToArray());
            // Only parsed, so the definition linkbase must be well-formed XML; its content is not
            // checked.
            XDocument.Parse((string)got["def_cmp_2024-12-31.xml"]);
        }

        [Fact]
        public void ALayoutWithAStartDateRowButNoEndDateRowIsReadWithTheGlobalEndDate()
        {
            Dictionary<string, object> got = AddInDomain.Run(ReadWithoutEndDateRow);

            // Both dates equal the global period passed to GetLayoutData.
            Assert.Equal("1500@01/01/2024-31/12/2024", got["cash"]);
        }

        #region The add-in's domain

        /// <summary>
        /// BalanceSheet's end date row taken out of its layout (its tag cleared), a value typed; the cells its layout gives
        /// </summary>
        private static void ReadWithoutEndDateRow()
        {
            // This is the private overload: rounding "Units", generating BalanceSheet, Revenue and
            // Units.
            Excel.Workbook wb = StartAndGenerate("Units");
            Excel.Worksheet ws = (Excel.Worksheet)wb.Sheets["BalanceSheet"];
            // Unlocking lets the layout's tag cell be written as well as the open cells.
            Startup.UnlockAllSheets(ws.Name);
            // Find returns null when no cell matches, so a template without the #ENDT# tag makes
            // this line throw.
            ws.Cells.Find("#ENDT#").Value2 = "";
            TypeInto(ws, "E16", 1500.0);
            // Single: the sheet must yield exactly one layout.
            LayoutDetails lyt = new LayoutEditorBL().GetLayoutDetailsFromSheet(ws.Name, true).Single();
            List<ErrorsToDisplay> errors = null;
            // errors starts as null and goes by ref; this job ignores what comes back.
            LayoutCellProperties cash = LayoutData.GetLayoutData(ws, lyt, new DateTime(2024, 1, 1), new DateTime(2024, 12, 31), "SGD", "0", null, ref errors, "yyyy-MM-dd")
                .Single(c => c.ColName + c.RowNo == "E16");
            // Value and both dates are packed into one string, with the dates as dd/MM/yyyy, for a
            // single comparison.
            AppDomain.CurrentDomain.SetData("got", new Dictionary<string, object> { { "cash", cash.CellValue + "@" + cash.StartDate.ToString("dd/MM/yyyy") + "-" + cash.EndDate.ToString("dd/MM/yyyy") } });
        }

        /// <summary>
        /// The start on the template with the default answers but the rounding, then the sheet selector's job for BalanceSheet
        /// and Revenue
        /// </summary>
        private static Excel.Workbook StartAndGenerate(string rounding, params string[] more)
        {
            Excel.Workbook wb = AddInDomain.NewWorkbook();
            // B25 of MainSheet holds the saved answers as XML, and the answers are written back
            // before Start.
            Excel.Range saved = ((Excel.Worksheet)wb.Sheets["MainSheet"]).get_Range("B25", Type.Missing);
            XDocument answers = XDocument.Parse((string)saved.Value2);
            // Single throws unless exactly one question has this ElementID.
            XElement level = answers.Descendants().Single(q => (string)q.Attribute("ElementID") == "sg-dei_LevelOfRoundingUsedInFinancialStatements");
            level.SetAttributeValue("TextValue", rounding);
            // "Thousands" gives DefaultValue "3"; any other rounding, such as "Units", gives "0".
            level.SetAttributeValue("DefaultValue", rounding == "Thousands" ? "3" : "0");
            saved.Value2 = answers.ToString();
            AddInDomain.Start(wb);
            // BalanceSheet and Revenue are always generated, with any further names after them.
            AddInDomain.GenerateSheets(new[] { "BalanceSheet", "Revenue" }.Concat(more).ToArray());
            ((Excel.Worksheet)wb.Sheets["BalanceSheet"]).Activate();
            return wb;
        }

        /// <summary>
        /// Types the values as the user types them into the open cells
        /// </summary>
        private static void TypeInto(Excel.Worksheet ws, params object[] cellsAndValues)
        {
            // The arguments come in pairs of address then value; an odd count throws at the last
            // address.
            for (int i = 0; i < cellsAndValues.Length; i += 2)
                ws.get_Range((string)cellsAndValues[i], Type.Missing).Value2 = cellsAndValues[i + 1];
        }

        /// <summary>
        /// Runs the menu's Generate Document, answering its questions as the user does: OK to the confirmation and the
        /// messages (their texts noted), the save dialog given the zip path
        /// </summary>
        private static List<string> RunGenerateDocument(string zip)
        {
            // The texts are kept in the order the timer finds the message boxes.
            List<string> messages = new List<string>();
            // A WinForms timer ticks through the message loop that a modal dialog runs, so it can
            // answer the dialogs the command opens; it polls every 300 ms.
            Timer answer = new Timer { Interval = 300 };
            answer.Tick += (s, e) =>
            {
                // Copied first, because answering a form closes it and changes OpenForms.
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (form.GetType().Name == "MessageBoxForm")
                    {
                        // The text is read from the form's private field msgbox_text; setting
                        // DialogResult then closes the modal form with OK.
                        messages.Add((string)form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form));
                        form.DialogResult = DialogResult.OK;
                    }
                    else if (form.GetType().Name == "DialogForm")
                    {
                        // The private field owner holds the FileDialog, whose private file name
                        // box is filled with the zip path before its save button is clicked.
                        object dialog = form.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                        Func<string, object> field = n => typeof(FileDialog).GetField(n, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
                        ((ComboBox)field("fileNameComboBox")).Text = zip;
                        ((Button)field("openSaveButton")).PerformClick();
                    }
                }
            };
            // Started before the command so every dialog it shows is answered; stopped in finally
            // even if the command throws.
            answer.Start();
            try
            {
                AddInDomain.RunCommand((Excel.Application)CommonData._WORKBOOK.Application, "GenerateDocument");
            }
            finally
            {
                answer.Stop();
            }
            return messages;
        }

        private static void GenerateWithValues()
        {
            Dictionary<string, object> got = new Dictionary<string, object>();
            string zip = (string)AppDomain.CurrentDomain.GetData("zip");
            // Thousands rounding makes the typed figures scale by 1000 in the instance.
            Excel.Workbook wb = StartAndGenerate("Thousands");
            // E15 takes the company's name; E16 and E17 are the current period, F16 and F17 the
            // prior period.
            TypeInto((Excel.Worksheet)wb.Sheets["BalanceSheet"], "E15", "Acme Pte Ltd", "E16", 1500.0, "E17", 250.5, "F16", 900.0, "F17", 100.0);
            Excel.Worksheet revenue = (Excel.Worksheet)wb.Sheets["Revenue"];
            LayoutDetails table = new LayoutEditorBL().GetLayoutDetailsFromSheet(revenue.Name, true).Single();
            DomainElement retail = new DomainElement { HycHref = "tiny.xsd#tiny_RevenueTable", DimHref = "tiny.xsd#tiny_SegmentsAxis", DomHref = "tiny.xsd#tiny_RetailMember" };
            Startup.UnlockAllSheets(revenue.Name);
            // The domain string is written into column E of the table's top domain row, which
            // gives that column the Retail member.
            TypeInto(revenue, "E" + table.GetTopDomainRow(), DomainElement.GetDomainString(new List<DomainElement> { retail }), "E16", 700.0);
            // Locked again before the command, as the user would leave the sheet.
            Startup.LockAllSheets(revenue.Name);
            got["messages"] = RunGenerateDocument(zip).ToArray();
            ReadZip(zip, got);
        }

        /// <summary>
        /// Branches generated too: two typed members added as the task pane adds them and their revenue typed; BalanceSheet
        /// given the company columns (the pane's Consolidated section) and figures in a group and a company column
        /// </summary>
        private static void GenerateWithBranchesAndCompanyColumns()
        {
            Dictionary<string, object> got = new Dictionary<string, object>();
            string zip = (string)AppDomain.CurrentDomain.GetData("zip");
            // Units rounding, with Branches generated as well as the default sheets.
            Excel.Workbook wb = StartAndGenerate("Units", "Branches");
            Excel.Worksheet branches = (Excel.Worksheet)wb.Sheets["Branches"];
            TaskPaneTests.AddTypedMember(branches, "North");
            TaskPaneTests.AddTypedMember(branches, "South");
            Startup.UnlockAllSheets(branches.Name);
            // E15 and E16 are the revenue rows for North and South, in the order they were added.
            TypeInto(branches, "E15", 100.0, "E16", 200.0);
            Excel.Worksheet ws = (Excel.Worksheet)wb.Sheets["BalanceSheet"];
            Startup.UnlockAllSheets(ws.Name);
            List<LayoutDetails> layouts = new LayoutEditorBL().GetLayoutDetailsFromSheet(ws.Name, true);
            // Adds the company columns; ws and layouts go by ref.
            GenerateTemplate.AddNatureOfReportDimension(layouts.Single(), ref ws, ref layouts, "Consolidated");
            // E18 is the group column and G18 the company column.
            TypeInto(ws, "E18", 1500.0, "G18", 1000.0);
            Startup.LockAllSheets(ws.Name);
            got["messages"] = RunGenerateDocument(zip).ToArray();
            ReadZip(zip, got);
        }

        /// <summary>
        /// The saved zip's files ("files") and each file's text under its name
        /// </summary>
        private static void ReadZip(string zip, Dictionary<string, object> got)
        {
            List<string> files = new List<string>();
            // Each entry's text is stored under its name, beside "files" and "messages".
            using (ZipFile archive = new ZipFile(zip))
            {
                foreach (ZipEntry entry in archive)
                {
                    files.Add(entry.Name);
                    using (StreamReader reader = new StreamReader(archive.GetInputStream(entry)))
                        got[entry.Name] = reader.ReadToEnd();
                }
            }
            // Deleted only after the using block has closed the archive's file.
            File.Delete(zip);
            got["files"] = files.ToArray();
            // This slot is what AddInDomain.Run reads back.
            AppDomain.CurrentDomain.SetData("got", got);
        }

        /// <summary>
        /// Directors generated too: two tuple rows (the second added as the task pane adds it), a text block on the company's
        /// name and a footnote on Cash saved in the editor as the pane opens it
        /// </summary>
        private static void GenerateWithTuplesATextBlockAndAFootnote()
        {
            Dictionary<string, object> got = new Dictionary<string, object>();
            string zip = (string)AppDomain.CurrentDomain.GetData("zip");
            Excel.Workbook wb = StartAndGenerate("Units", "Directors");
            Excel.Worksheet directors = (Excel.Worksheet)wb.Sheets["Directors"];
            // The second tuple row is added at D23 on the sheet's tuple layout.
            TaskPaneTests.AddTupleRow(directors, "D23", new LayoutEditorBL().GetLayoutDetailsFromSheet(directors.Name, true).Single(l => l.isTupleLayout()));
            Startup.UnlockAllSheets(directors.Name);
            // Columns D and E of rows 23 and 24 take each director's name and remuneration.
            TypeInto(directors, "D23", "Ann Lee", "E23", 120000.0, "D24", "Bob Tan", "E24", 80000.0);
            Excel.Worksheet ws = (Excel.Worksheet)wb.Sheets["BalanceSheet"];
            TypeInto(ws, "E16", 1500.0);
            TaskPaneTests.Select(ws, "E16");
            // With E16 selected, the editor opened with true for row 16, column E, saves the
            // footnote on Cash.
            TaskPaneTests.SaveInEditor(new FrmHtmlEditor(true, 16, "E", ""), "Cash held at banks");
            TaskPaneTests.Select(ws, "E15");
            // With E15 selected, the editor opened with false saves the text block on the
            // company's name.
            TaskPaneTests.SaveInEditor(new FrmHtmlEditor(false, 15, "E", ""), "Acme Pte Ltd");
            RunGenerateDocument(zip);
            ReadZip(zip, got);
        }

        private static void GenerateWithATextForANumber()
        {
            Dictionary<string, object> got = new Dictionary<string, object>();
            string zip = (string)AppDomain.CurrentDomain.GetData("zip");
            // Units rounding, so the typed figures stay as typed.
            Excel.Worksheet ws = (Excel.Worksheet)StartAndGenerate("Units").Sheets["BalanceSheet"];
            // E16 gets a text where a number belongs; E17 gets a valid value.
            TypeInto(ws, "E16", "twelve", "E17", 250.0);
            got["messages"] = RunGenerateDocument(zip).ToArray();

            // The command has already returned, so the error window stays open without being
            // modal; it is found by name, read and closed.
            Form errors = Application.OpenForms["ErrorWindow"];
            got["header"] = errors.Controls.Find("lblErrHdr", true)[0].Text;
            got["errors"] = (string[])((ListBox)errors.Controls.Find("lsBxErr", true)[0]).DataSource;
            errors.Close();
            // False means the save never happened.
            got["saved"] = File.Exists(zip);
            AppDomain.CurrentDomain.SetData("got", got);
        }

        /// <summary>
        /// The task pane's Show User Label on BalanceSheet only (Revenue keeps none), a company label typed beside Cash
        /// </summary>
        private static void GenerateWithACompanyLabel()
        {
            Dictionary<string, object> got = new Dictionary<string, object>();
            string zip = (string)AppDomain.CurrentDomain.GetData("zip");
            Excel.Worksheet ws = (Excel.Worksheet)StartAndGenerate("Units").Sheets["BalanceSheet"];
            // The rules file's contents are kept so that the finally block can restore them
            // whatever the test does.
            string rulesFile = CommonUtil.GetCompanyRuleMasterFileName();
            string shipped = File.ReadAllText(rulesFile);
            try
            {
                ws.get_Range("E16", Type.Missing).Select();
                RightClickPopup.AddToActionPane();
                Control pane = Globals.ThisWorkbook.ActionsPane.Controls.Cast<Control>().Single(c => c is RightClickPopup);
                // The private click handler is called by reflection with a null sender.
                typeof(RightClickPopup).GetMethod("btnShowUsrLbl_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(pane, new object[] { null, EventArgs.Empty });
                LayoutDetails table = new LayoutEditorBL().GetLayoutDetailsFromSheet(ws.Name, true).Single();
                // The layout is read again after the click; its #PRMUSRLBL# placeholder gives the
                // label column.
                string labels = table.Placeholders.Single(p => p.PlaceholderId == "#PRMUSRLBL#").StartCol;
                Startup.UnlockAllSheets(ws.Name);
                // The label goes in the label column and 1500 in the table's first column, both on
                // row 16.
                TypeInto(ws, labels + "16", "Cash in hand", table.TablePlaceholder.StartCol + "16", 1500.0);
                Startup.LockAllSheets(ws.Name);
                RunGenerateDocument(zip);
                got["rules"] = File.ReadAllText(rulesFile);
            }
            finally
            {
                // Restores the file; File.Delete does not throw when the zip was never written.
                File.WriteAllText(rulesFile, shipped);
                File.Delete(zip);
            }
            AppDomain.CurrentDomain.SetData("got", got);
        }

        #endregion
    }
}
