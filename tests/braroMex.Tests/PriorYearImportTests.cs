/*
 * Imports a previous filing into the generated BalanceSheet and checks which cells change and
 * which facts are listed as unplaced. ImportPriorYear types current-period values, writes a zip
 * holding an instance and its schema, then runs the PriorYearData command. While the command runs,
 * a WinForms timer answers each dialog it opens: message boxes are recorded and closed, and the
 * file dialog is filled with the zip's path and confirmed. The cells, the total's formula and the
 * recorded messages go onto the AppDomain under "got", and the assertions read them from there.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using braroMex.braroMexCore.Classes;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace braroMex.Tests
{
    /// <summary>
    /// The menu's Prior Year Data on the add-in's workbook after the start (current period 2024, previous 2023) with BalanceSheet
    /// generated: a previous filing's instance zip (its current period 2023, its previous 2022, a Revenue fact no generated sheet
    /// shows) is picked in the file dialog and the overwrite confirmed, as the user does.
    /// </summary>
    [Collection("AddIn")]
    public class PriorYearImportTests
    {
        [Fact]
        public void TheFilingsCurrentYearFillsThePriorColumnAndWhatNoCellShowsIsListed()
        {
            Dictionary<string, object> got = AddInDomain.Run(ImportPriorYear);

            // the instance's 2023 facts in the prior column (F), the current column (E) as typed, the total left to its formula
            Assert.Equal(new object[] { 1500.0, 900.0, 250.0, 100.0 }, (object[])got["cells"]);
            // The filing gives Assets as 1000, but F18 is expected to keep its formula rather than
            // take the imported value.
            Assert.Equal("=F16+F17", got["F18"]);
            string[] messages = (string[])got["messages"];
            // The first message is the overwrite confirmation and the second lists the unmatched
            // facts. No other dialog text is expected.
            Assert.Equal(2, messages.Length);
            Assert.Contains("prior-period cells of the sheets will be overwritten", messages[0]);
            // the 2022 Cash fact falls on 2022-12-31 (no column) and Revenue has no generated sheet: both listed
            Assert.Equal(new[] { "[tiny_Cash] 31/12/2022 = 800", "[tiny_Revenue] 01/01/2023 - 31/12/2023 = 650" },
                ((string[])got["unmatched"]).Select(u => u.Substring(u.IndexOf('['))).OrderBy(u => u).ToArray());
            // The unmatched line must also appear in the dialog text itself, not only in the list
            // split from it.
            Assert.Contains("[tiny_Cash] 31/12/2022 = 800", messages[1]);
        }

        #region The add-in's domain

        private static void ImportPriorYear()
        {
            Dictionary<string, object> got = new Dictionary<string, object>();
            // The zip's path comes from AppDomain data. The file is written below and deleted in
            // the finally block.
            string zip = (string)AppDomain.CurrentDomain.GetData("zip");
            Excel.Workbook wb = AddInDomain.StartAndGenerate("BalanceSheet");
            Excel.Worksheet ws = (Excel.Worksheet)wb.Sheets["BalanceSheet"];
            // Values typed into the current column E must survive the import, which fills only the
            // prior column F.
            ws.get_Range("E16", Type.Missing).Value2 = 1500.0;
            ws.get_Range("E17", Type.Missing).Value2 = 250.0;

            WritePreviousFiling(zip);
            List<string> messages = new List<string>();
            // A WinForms Timer ticks through the UI thread's message loop, and a modal dialog
            // keeps that loop running. The handler can therefore close dialogs that RunCommand
            // blocks on, which is why the timer starts before the command.
            Timer answer = new Timer { Interval = 300 };
            answer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (form.GetType().Name == "MessageBoxForm")
                    {
                        // MessageBoxForm keeps its shown text in the private field msgbox_text. A
                        // question ending in "Continue?" gets Yes so the overwrite goes ahead; any
                        // other message gets OK, which closes the modal form.
                        string text = (string)form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                        messages.Add(text);
                        form.DialogResult = text.EndsWith("Continue?") ? DialogResult.Yes : DialogResult.OK;
                    }
                    else if (form.GetType().Name == "DialogForm")
                    {
                        // The dialog form's private owner field is the FileDialog itself. Typing
                        // the path into its file name box and clicking its open button confirms
                        // the pick as a user would.
                        object dialog = form.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                        Func<string, object> field = n => typeof(FileDialog).GetField(n, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
                        ((ComboBox)field("fileNameComboBox")).Text = zip;
                        ((Button)field("openSaveButton")).PerformClick();
                    }
                }
            };
            answer.Start();
            try
            {
                AddInDomain.RunCommand(wb.Application, "PriorYearData");
            }
            finally
            {
                // Stopping the timer and deleting the zip run even if the command throws, so the
                // timer does not go on answering dialogs afterwards.
                answer.Stop();
                File.Delete(zip);
            }
            got["cells"] = new[] { "E16", "F16", "E17", "F17" }.Select(c => ws.get_Range(c, Type.Missing).Value2).ToArray();
            got["F18"] = Convert.ToString(ws.get_Range("F18", Type.Missing).Formula);
            got["messages"] = messages.ToArray();
            // Only the second message's lines that contain '[' count as unmatched facts. With
            // fewer than two messages, the list is empty. The test then drops any text before '['
            // and sorts the lines, so the prefix and the order do not matter.
            got["unmatched"] = messages.Count > 1 ? messages[1].Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).Where(l => l.Contains("[")).ToArray() : new string[0];
            AppDomain.CurrentDomain.SetData("got", got);
        }

        /// <summary>
        /// A previous filing as GenerateDocument zips it: the instance and its extension schema (importing the sample taxonomy)
        /// </summary>
        private static void WritePreviousFiling(string zip)
        {
            // Cash, Receivables and Assets at 2023-12-31 fall on the workbook's prior period. Cash
            // at 2022-12-31 and Revenue for the 2023 duration have no cell to go to.
            string instance = @"<?xml version=""1.0"" encoding=""utf-8""?>
<xbrli:xbrl xmlns:xbrli=""http://www.xbrl.org/2003/instance"" xmlns:link=""http://www.xbrl.org/2003/linkbase"" xmlns:xlink=""http://www.w3.org/1999/xlink""
  xmlns:iso4217=""http://www.xbrl.org/2003/iso4217"" xmlns:tiny=""http://example.com/tiny"">
  <link:schemaRef xlink:type=""simple"" xlink:href=""cmp_2023-12-31.xsd"" />
  <xbrli:context id=""I2023""><xbrli:entity><xbrli:identifier scheme=""http://www.acra.gov.sg"">201912345A</xbrli:identifier></xbrli:entity><xbrli:period><xbrli:instant>2023-12-31</xbrli:instant></xbrli:period></xbrli:context>
  <xbrli:context id=""I2022""><xbrli:entity><xbrli:identifier scheme=""http://www.acra.gov.sg"">201912345A</xbrli:identifier></xbrli:entity><xbrli:period><xbrli:instant>2022-12-31</xbrli:instant></xbrli:period></xbrli:context>
  <xbrli:context id=""D2023""><xbrli:entity><xbrli:identifier scheme=""http://www.acra.gov.sg"">201912345A</xbrli:identifier></xbrli:entity><xbrli:period><xbrli:startDate>2023-01-01</xbrli:startDate><xbrli:endDate>2023-12-31</xbrli:endDate></xbrli:period></xbrli:context>
  <xbrli:unit id=""SGD""><xbrli:measure>iso4217:SGD</xbrli:measure></xbrli:unit>
  <tiny:Cash contextRef=""I2023"" unitRef=""SGD"" decimals=""0"">900</tiny:Cash>
  <tiny:Receivables contextRef=""I2023"" unitRef=""SGD"" decimals=""0"">100</tiny:Receivables>
  <tiny:Assets contextRef=""I2023"" unitRef=""SGD"" decimals=""0"">1000</tiny:Assets>
  <tiny:Cash contextRef=""I2022"" unitRef=""SGD"" decimals=""0"">800</tiny:Cash>
  <tiny:Revenue contextRef=""D2023"" unitRef=""SGD"" decimals=""0"">650</tiny:Revenue>
</xbrli:xbrl>";
            // The extension schema only imports tiny.xsd, so the facts' elements resolve against
            // the sample taxonomy.
            string schema = @"<?xml version=""1.0"" encoding=""utf-8""?>
<xsd:schema targetNamespace=""http://example.com/cmp"" xmlns:xsd=""http://www.w3.org/2001/XMLSchema"">
  <xsd:import namespace=""http://example.com/tiny"" schemaLocation=""tiny.xsd"" />
</xsd:schema>";
            // Disposing the ZipOutputStream finishes the archive and closes the file it wraps, so
            // the zip is complete before the command opens it.
            using (ZipOutputStream output = new ZipOutputStream(File.Create(zip)))
            {
                // The .xsd entry carries the name that the instance's schemaRef points at.
                foreach (KeyValuePair<string, string> file in new Dictionary<string, string> { { "cmp_2023-12-31.xml", instance }, { "cmp_2023-12-31.xsd", schema } })
                {
                    output.PutNextEntry(new ZipEntry(file.Key));
                    byte[] bytes = System.Text.Encoding.UTF8.GetBytes(file.Value);
                    output.Write(bytes, 0, bytes.Length);
                }
            }
        }

        #endregion
    }
}
