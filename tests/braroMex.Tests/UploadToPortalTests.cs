/*
 * Runs the Help button's upload path end to end against a local portal process and checks what the
 * add-in shows and saves. The test takes a free loopback port, writes a copy of the add-in config
 * with MiriNiaPortalURL set to that address, starts Portal.exe on it, and runs UploadFromHelp in
 * AddInDomain with that config. Inside, a WinForms timer that ticks every 300 ms plays the user.
 * It records and confirms message boxes, fills file dialogs with the zip or review-copy path, and
 * presses each known screen's button once. Once the review copy is saved, or none is coming, it
 * closes the screens it answered, the most recently opened first. The recorded messages, portal
 * answer, offered file name and saved PDF are returned.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using braroMex.braroMexCore.UI.Forms;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace braroMex.Tests
{
    /// <summary>
    /// The Content Page's Help button after the start and the generation of BalanceSheet (values typed), with the portal
    /// stand-in started here on a free port and the add-in's MiriNiaPortalURL pointed at it: the upload screen generates and
    /// saves the zip, the zip chosen is uploaded, the portal's answer shown; Acknowledge, then Download Review copy, saves the
    /// review copy under the name the add-in offers. The screens and dialogs are answered as the user answers them.
    /// </summary>
    [Collection("AddIn")]
    public class UploadToPortalTests
    {
        [Fact]
        public void HelpUploadsTheGeneratedZipShowsThePortalsAnswerAndSavesItsReviewCopy()
        {
            // Port 0 makes the OS pick a free port; the listener is stopped so the portal can bind
            // that port.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            string address = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/portal/";
            free.Stop();
            string folder = Path.GetDirectoryName(new Uri(typeof(ThisWorkbook).Assembly.CodeBase).LocalPath);
            // A uniquely named temporary copy of the config, so the installed one stays untouched.
            string settings = Path.Combine(Path.GetTempPath(), "braroMex-" + Guid.NewGuid().ToString("N") + ".config");
            XDocument config = XDocument.Load(Path.Combine(folder, "braroMex.dll.config"));
            // Single requires exactly one "add" element with the MiriNiaPortalURL key.
            config.Descendants("add").Single(a => (string)a.Attribute("key") == "MiriNiaPortalURL").SetAttributeValue("value", address);
            config.Save(settings);
            // Redirecting standard output requires UseShellExecute false.
            Process portal = Process.Start(new ProcessStartInfo(Path.Combine(folder, "Portal.exe"), address) { UseShellExecute = false, RedirectStandardOutput = true });
            Dictionary<string, object> got;
            try
            {
                portal.StandardOutput.ReadLine();   // "listening on ...": it takes uploads from now on
                got = AddInDomain.Run(UploadFromHelp, configuration: settings);
            }
            finally
            {
                // The portal is killed and the temporary config deleted even if the run throws.
                portal.Kill();
                File.Delete(settings);
            }

            Assert.Equal(new[] { "Instance file generated successfully" }, (string[])got["messages"]);
            string[] answer = ((string)got["answer"]).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal("Facts: 4, contexts: 2, units: 1", answer[1]);
            Assert.Equal("No error found.", answer[2]);
            Assert.StartsWith("Review copy: " + address, answer[3]);
            // The file name offered in the Save Review Copy dialog, captured before the path is
            // replaced.
            Assert.Equal("201912345A_Review.pdf", got["offered"]);
            Assert.StartsWith("%PDF-", (string)got["pdf"]);
            Assert.Contains("tiny:Cash   2024-12-31   1500 iso4217:SGD", (string)got["pdf"]);
        }

        #region The add-in's domain

        private static void UploadFromHelp()
        {
            Dictionary<string, object> got = new Dictionary<string, object>();
            // The zip path comes from the AppDomain's "zip" slot, and the review copy is saved
            // next to it as zip + ".pdf".
            string zip = (string)AppDomain.CurrentDomain.GetData("zip"), pdf = zip + ".pdf";
            Excel.Workbook wb = AddInDomain.StartAndGenerate("BalanceSheet");
            Excel.Worksheet ws = (Excel.Worksheet)wb.Sheets["BalanceSheet"];
            ws.get_Range("E16", Type.Missing).Value2 = 1500.0;
            ws.get_Range("E17", Type.Missing).Value2 = 250.0;
            // The Help button is an embedded control, reached through its shape's OLE object.
            Control help = (Control)((Excel.Worksheet)wb.Sheets["Content Page"]).Shapes.Item("HelpBtn").OLEFormat.Object;

            // Maps each screen's type name to the button pressed on it.
            Dictionary<string, string> buttons = new Dictionary<string, string> { { "UploadToPortal", "btnUpload" }, { "NewValidationWindow", "btnAcknowledge" }, { "AckUpload", "btnReviewCopy" } };
            // HashSet.Add returns false for a screen already seen, so each screen's button is
            // pressed once.
            HashSet<Form> answered = new HashSet<Form>();
            List<string> messages = new List<string>();
            Timer answer = new Timer { Interval = 300 };
            answer.Tick += (s, e) =>
            {
                // done when the review copy is saved, or when none is coming: the screens are then closed, the last opened first
                bool done = File.Exists(pdf) || messages.Any(m => m.StartsWith("The upload failed")) || got.ContainsKey("answer") && NewValidationWindow.UrlRcopy == null;
                // The open forms are copied first because closing forms changes
                // Application.OpenForms.
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    string type = form.GetType().Name;
                    if (type == "MessageBoxForm")
                    {
                        // The message text is read from the form's private field, then OK closes
                        // the box.
                        messages.Add((string)form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form));
                        form.DialogResult = DialogResult.OK;
                    }
                    else if (type == "DialogForm")   // the zip saved, then chosen; the review copy saved
                    {
                        // The dialog form's owner is the FileDialog, whose file name box and
                        // Save/Open button are reached through private fields.
                        FileDialog dialog = (FileDialog)form.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                        Func<string, object> field = n => typeof(FileDialog).GetField(n, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
                        ComboBox name = (ComboBox)field("fileNameComboBox");
                        if (dialog.Title == "Save Review Copy")
                            got["offered"] = name.Text;
                        name.Text = dialog.Title == "Save Review Copy" ? pdf : zip;
                        ((Button)field("openSaveButton")).PerformClick();
                    }
                    else if (buttons.ContainsKey(type) && answered.Add(form))
                    {
                        if (form is NewValidationWindow)
                            got["answer"] = form.Controls.Find("txtResult", true)[0].Text;
                        // The click is posted with BeginInvoke so this tick returns before the
                        // button's handler runs and opens further screens.
                        form.BeginInvoke((Action)((Button)form.Controls.Find(buttons[type], true)[0]).PerformClick);
                    }
                    else if (done && answered.Contains(form) && form == Application.OpenForms[Application.OpenForms.Count - 1])
                        form.Close();
                }
            };
            answer.Start();
            try
            {
                // OnClick is protected, so it is invoked by reflection; the timer was started
                // first to answer the screens the click opens.
                typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(help, new object[] { EventArgs.Empty });
            }
            finally
            {
                answer.Stop();
            }
            got["messages"] = messages.ToArray();
            // null when the review copy was never saved.
            got["pdf"] = File.Exists(pdf) ? File.ReadAllText(pdf) : null;
            File.Delete(zip);
            File.Delete(pdf);
            AppDomain.CurrentDomain.SetData("got", got);
        }

        #endregion
    }
}
