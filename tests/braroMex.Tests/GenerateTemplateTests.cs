using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using braroMex.braroMexCore.Classes;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace braroMex.Tests
{
    /// <summary>
    /// The sheet selector's job on the add-in's workbook template after the start (as AddInStartupTests runs it, the
    /// scoping answers given): BalanceSheet ticked in the pane the start docks, "Generate sheets" pressed; the sheet is read
    /// back as the user and the instance generation see it.
    /// </summary>
    [Collection("AddIn")]
    public class GenerateTemplateTests
    {
        [Fact]
        public void GeneratingTheBalanceSheetGivesLabelsPlaceholdersPeriodsFormatsAndALinkAndButtonsOnTheContentPage()
        {
            // Each body runs through AddInDomain.Run and stores its results as strings or arrays
            // under the domain data key "got", so the asserts compare no Excel objects.
            Dictionary<string, object> got = AddInDomain.Run(GenerateAndRead);

            Assert.Equal(new[] { "BalanceSheet=True", "LiquidityBalanceSheet=False", "Revenue=False", "Directors=False", "Branches=False", "Policies=False" }, (string[])got["pane"]);
            Assert.Equal("10 - Balance sheet", got["D1"]);

            // labels and tags of the role's line items in presentation order, the children indented
            Assert.Equal(new[] { "Balance sheet", "Name of company", "Cash and cash equivalents", "Trade receivables", "Total assets" }, (string[])got["labels"]);
            // The abstract heading stays at indent 0, and every line item under it is at
            // IndentLevel 2.
            Assert.Equal(new[] { 0, 2, 2, 2, 2 }, (int[])got["indents"]);
            Assert.Equal(new[] { "tiny.xsd#tiny_BalanceSheetAbstract", "tiny.xsd#tiny_CompanyName", "tiny.xsd#tiny_Cash", "tiny.xsd#tiny_Receivables",
                "tiny.xsd#tiny_Assets@http://www.xbrl.org/2003/role/totalLabel" }, (string[])got["tags"]);

            // the layout's tags (white) and its placeholders as the program reads them back
            Assert.Equal("#LAYOUTSCSR#|2", got["C8"]);
            // Each corner tag is read as "text|Font.ColorIndex"; 2 is the white the corner tags
            // are written in.
            Assert.Equal("#LAYOUTECER#|2", got["H20"]);
            Assert.Equal(new[] { "#STDTENDTDATE#", "#UNITSCALE#", "#STDT#", "#ENDT#", "#PRIM#" }, (string[])got["placeholders"]);
            // Rows 14 to 18 hold the five line items and columns E and F the two periods, so the
            // table placeholder spans E14:F18.
            Assert.Equal("E14:F18", got["table"]);

            // period columns: the years over the current and prior period, their dates and the unit from the MainSheet
            Assert.Equal(new[] { "2024", "2023" }, (string[])got["years"]);
            Assert.Equal(new[] { "01/01/2024", "31/12/2024", "01/01/2023", "31/12/2023" }, (string[])got["dates"]);
            Assert.Equal(new[] { "SGD", "SGD" }, (string[])got["units"]);

            // formats by XBRL type: monetary numeric and validated, string open text, abstract locked, total calculated
            Assert.Equal("#,##0|False|2|-999999999999999|999999999999999", got["E16"]);
            // "none" means reading Validation.Type threw, because the string cell carries no
            // validation.
            Assert.Equal("General|False|none", got["E15"]);
            Assert.Equal("True", got["E14"]);
            // The total sums only the Cash and Receivables rows, not the company-name row 15, and
            // is locked.
            Assert.Equal("=E16+E17|True|37", got["E18"]);

            // Only hyperlinks with a sub address, which are links inside the workbook, are listed.
            Assert.Equal(new[] { "'BalanceSheet'!A2= Balance sheet" }, (string[])got["contentPage"]);
            Assert.Equal(new[] { "HomeBtn", "ToolboxBtn", "HelpBtn" }, (string[])got["buttons"]);
        }

        [Fact]
        public void ATotalThatDoesNotFollowTheCalculationArcsIsReported()
        {
            Dictionary<string, object> got = AddInDomain.Run(GenerateAndBreakTheTotal);

            // a formula leaving out a child: reported, and the total follows the arcs again
            Assert.Equal(new[] { "BalanceSheet:E18" }, (string[])got["wrongFormula"]);
            Assert.Equal("=E16+E17", got["E18 after"]);
            // a child not in the layout: reported for each period, the total opened for input with its value
            Assert.Equal(new[] { "BalanceSheet:E18", "BalanceSheet:F18" }, (string[])got["missingChild"]);
            Assert.Contains("Trade receivables", (string)got["message"]);
            // Nothing before the first bar means no formula; the total is unlocked and keeps 30,
            // the value written to E16.
            Assert.Equal("|False|30", got["E18 open"]);
        }

        [Fact]
        public void TheSheetsGeneratedForAConsolidatedDocumentTakeTheirGroupAndCompanyColumns()
        {
            Dictionary<string, object> got = AddInDomain.Run(GenerateConsolidated);

            // BalanceSheet, named in Conf/GroupDefault.xml, takes company columns beside the group's; Revenue only the group header
            Assert.Equal(new[] { "Group", "Group", "Company", "Company" }, (string[])got["BalanceSheet"]);
            Assert.Equal(new[] { "Group", "", "", "" }, (string[])got["Revenue"]);
        }

        #region The add-in's domain

        /// <summary>
        /// The start on the template with the default answers, then the pane's job for BalanceSheet
        /// </summary>
        private static Excel.Worksheet StartAndGenerate(Dictionary<string, object> got)
        {
            Excel.Workbook wb = AddInDomain.NewWorkbook();
            AddInDomain.Start(wb);
            CheckedListBox sheets = AddInDomain.GenerateSheets("BalanceSheet");
            // Pane items are read in list order as "name=checked".
            got["pane"] = Enumerable.Range(0, sheets.Items.Count).Select(i => sheets.Items[i] + "=" + sheets.GetItemChecked(i)).ToArray();
            return (Excel.Worksheet)wb.Sheets["BalanceSheet"];
        }

        private static void GenerateAndRead()
        {
            Dictionary<string, object> got = new Dictionary<string, object>();
            Excel.Worksheet ws = StartAndGenerate(got);
            Func<string, Excel.Range> at = a => ws.get_Range(a, Type.Missing);
            // Text gives the value as displayed, e.g. "01/01/2024" for the dates, where Value2
            // would give the stored value.
            Func<string, string> text = a => Convert.ToString(at(a).Text);

            got["D1"] = Convert.ToString(at("D1").Value2);
            // Rows 14 to 18 are the five line items; column D holds labels and column A tags.
            got["labels"] = Enumerable.Range(14, 5).Select(r => text("D" + r)).ToArray();
            got["indents"] = Enumerable.Range(14, 5).Select(r => Convert.ToInt32(at("D" + r).IndentLevel)).ToArray();
            got["tags"] = Enumerable.Range(14, 5).Select(r => text("A" + r)).ToArray();
            got["C8"] = text("C8") + "|" + at("C8").Font.ColorIndex;
            got["H20"] = text("H20") + "|" + at("H20").Font.ColorIndex;

            // Single: the generated sheet must carry exactly one layout.
            LayoutDetails lyt = new LayoutEditorBL().GetLayoutDetailsFromSheet(ws.Name, true).Single();
            // Placeholders are ordered by row, then column, so the expected array does not depend
            // on read order.
            got["placeholders"] = lyt.Placeholders.OrderBy(p => p.StartRow).ThenBy(p => p.StartCol).Select(p => p.PlaceholderId).ToArray();
            // Column letter followed by row number, giving e.g. "E14".
            got["table"] = lyt.TablePlaceholder.StartCol + lyt.TablePlaceholder.StartRow + ":" + lyt.TablePlaceholder.EndCol + lyt.TablePlaceholder.EndRow;

            got["years"] = new[] { text("E9"), text("F9") };
            got["dates"] = new[] { text("E11"), text("E12"), text("F11"), text("F12") };
            got["units"] = new[] { text("E10"), text("F10") };

            Excel.Range money = at("E16");
            got["E16"] = money.NumberFormat + "|" + money.Locked + "|" + money.Validation.Type + "|" + money.Validation.Formula1 + "|" + money.Validation.Formula2;
            string stringValidation;
            // Excel throws a COMException when Validation.Type is read on a cell without
            // validation.
            try { stringValidation = Convert.ToString(at("E15").Validation.Type); }
            catch (System.Runtime.InteropServices.COMException) { stringValidation = "none"; }
            got["E15"] = at("E15").NumberFormat + "|" + at("E15").Locked + "|" + stringValidation;
            got["E14"] = Convert.ToString(at("E14").Locked);
            got["E18"] = at("E18").Formula + "|" + at("E18").Locked + "|" + at("E18").Interior.ColorIndex;

            // The content page is looked up in the add-in's workbook through CommonData.
            Excel.Worksheet contents = (Excel.Worksheet)CommonData._WORKBOOK.Sheets["Content Page"];
            // Only shapes whose OLE object is a PictureBox count as buttons.
            got["buttons"] = contents.Shapes.Cast<Excel.Shape>().Where(s => s.OLEFormat.Object is PictureBox).Select(s => s.Name).ToArray();
            got["contentPage"] = contents.Hyperlinks.Cast<Excel.Hyperlink>().Where(h => h.SubAddress != "").Select(h => h.SubAddress + "=" + h.TextToDisplay).ToArray();
            AppDomain.CurrentDomain.SetData("got", got);
        }

        /// <summary>
        /// The start on the template with the default answers and the screen's next ones, consolidated statements and a classified
        /// balance sheet, then the pane's job for BalanceSheet and Revenue; the header row over each sheet's period columns
        /// </summary>
        private static void GenerateConsolidated()
        {
            Dictionary<string, object> got = new Dictionary<string, object>();
            Excel.Workbook wb = AddInDomain.NewWorkbook();
            // The scoping answers are saved as XML in MainSheet!B25 and must be edited before
            // Start reads them.
            Excel.Range saved = ((Excel.Worksheet)wb.Sheets["MainSheet"]).get_Range("B25", Type.Missing);
            XDocument answers = XDocument.Parse((string)saved.Value2);
            // The first element carrying an ElementID gives the element name the added answers
            // reuse.
            XElement first = answers.Descendants().First(q => q.Attribute("ElementID") != null);
            Func<string, string, string, XElement> answer = (id, text, value) =>
                new XElement(first.Name, new XAttribute("ElementID", "sg-dei_" + id), new XAttribute("TextValue", text), new XAttribute("DefaultValue", value));
            // Both answers are inserted right after that element, keeping the saved ones.
            first.AddAfterSelf(answer("NatureOfFinancialStatementsCompanyLevelOrConsolidated", "Consolidated", "2"), answer("TypeOfStatementOfFinancialPosition", "Classified", "1"));
            saved.Value2 = answers.ToString();
            AddInDomain.Start(wb);
            AddInDomain.GenerateSheets("BalanceSheet", "Revenue");
            foreach (string name in new[] { "BalanceSheet", "Revenue" })
            {
                Excel.Worksheet ws = (Excel.Worksheet)wb.Sheets[name];
                got[name] = new[] { "E9", "F9", "G9", "H9" }.Select(c => Convert.ToString(ws.get_Range(c, Type.Missing).Value2)).ToArray();
            }
            AppDomain.CurrentDomain.SetData("got", got);
        }

        private static void GenerateAndBreakTheTotal()
        {
            Dictionary<string, object> got = new Dictionary<string, object>();
            Excel.Worksheet ws = StartAndGenerate(got);
            ValidateCalculation check = new ValidateCalculation();

            // E18 is locked, so the sheet is unlocked before the formula is written.
            Startup.UnlockAllSheets(ws.Name);
            // Leaves out E17, one of the two children the calculation arcs give the total.
            ws.get_Range("E18", Type.Missing).Formula = "=E16";
            check.ValidateAll(ws);
            // Each error is reported by the Excel address of its first linked element.
            got["wrongFormula"] = check.Errors.Select(e => e.lstEleLink[0].linkelementExcelAddr).ToArray();
            got["E18 after"] = Convert.ToString(ws.get_Range("E18", Type.Missing).Formula);

            Startup.UnlockAllSheets(ws.Name);
            // Retagging row 17 takes the Receivables child out of the layout, while its label
            // stays.
            ws.get_Range("A17", Type.Missing).Value2 = "tiny.xsd#tiny_CompanyName";
            ws.get_Range("E16", Type.Missing).Value2 = 30.0;
            check.ValidateAll(ws);
            got["missingChild"] = check.Errors.Select(e => e.lstEleLink[0].linkelementExcelAddr).ToArray();
            got["message"] = check.Errors[0].errorMesg;
            Excel.Range total = ws.get_Range("E18", Type.Missing);
            // HasFormula comes back as an object; Equals(true) compares it without a cast.
            got["E18 open"] = (total.HasFormula.Equals(true) ? "formula" : "") + "|" + total.Locked + "|" + total.Value2;
            AppDomain.CurrentDomain.SetData("got", got);
        }

        #endregion
    }
}
