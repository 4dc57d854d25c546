/*
 * Shows a newline-separated error report as list lines and ties each line to a cell in
 * CommonData._WORKBOOK. Choosing a line reads its last "[sheet:address]" part and selects that
 * sheet and range. Each context menu item reads its own text ("Apply value to [sheet:address]"),
 * writes the value to the cell, removes a pair of lines from the list and updates the error count.
 * All handlers share the listbox's DataSource string array, which they replace with a new array
 * rather than edit in place.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using braroMex.braroMexCore.Classes;
using System.Collections;
using Excel = Microsoft.Office.Interop.Excel;
using System.Text.RegularExpressions;
using System.IO;

namespace braroMex.braroMexCore.UI.Forms
{
    public partial class ErrorWindow : Form
    {

        public ErrorWindow(string errorStr)
        {
            // Only one window of this kind stays open: any open form named "ErrorWindow" is closed
            // before this one builds its controls.
            Form frm = Application.OpenForms["ErrorWindow"];
            if (frm != null)
                frm.Close();
            InitializeComponent();
            // Environment.NewLine is used as a regex pattern, and "\r\n" has no special regex
            // characters. For example, "Error>> bad\r\n[Data:B2]" becomes two list entries.
            string[] str = Regex.Split(errorStr, Environment.NewLine);
            lsBxErr.DataSource = str;
            int count = 0;
            foreach (string s in str)
            {
                // Only lines containing "Error>> " with its trailing space are counted, so
                // location lines are shown but not counted.
                if (s.Contains("Error>> "))
                    count++;
            }
            // Instance generation is offered only when the count is zero.
            if (count > 0)
            {
                btnGenIns.Enabled = false;
            }
          
            else
            {
                btnGenIns.Enabled = true;
            }
            lblErrHdr.Text = "Found " + count + " errors";

          
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnSaveErr_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveDlg = new SaveFileDialog();
            saveDlg.Filter = "Text file(*.txt)|*.txt";
            // The suggested name is the workbook name without its extension, then "_errors_", then
            // the day-month-year. The filter adds the .txt extension.
            saveDlg.FileName = Path.GetFileNameWithoutExtension(CommonData._WORKBOOK.FullName) + "_errors_" + DateTime.Now.ToString("dd-MM-yyyy");
            DialogResult dlgResult = saveDlg.ShowDialog();
            if (dlgResult == DialogResult.OK)
            {
                if (saveDlg.FileName != "")
                {
                    using (TextWriter writer = new StreamWriter(saveDlg.FileName))
                    {
                        writer.WriteLine("Errors for file " + CommonData._WORKBOOK.FullName + " at time:" + DateTime.Now.ToString("dd/MM/yyyy hh:mm:s"));
                        // DataSource is the current array, so lines removed by the menu handlers
                        // are not saved.
                        writer.Write(string.Join(Environment.NewLine, lsBxErr.DataSource as string[]));
                        writer.Close();
                    }
                    MessageBox.Show(LngLbl.Get("Errors saved to the file"));
                }
            }
        }

       

        private void Valuetwo_Click(object sender, EventArgs e)
        {
            try
            {
                string content = Valuetwo.Text;
                // The item text is expected as "Apply <value> to [<sheet>:<address>]". For
                // example, "Apply 10 to [Data:B2]" gives the value "10", the sheet "Data" and the
                // address "B2". Text without " to " or ":" throws an exception, which the catch
                // shows in a message box.
                string[] strContent = Regex.Split(content, " to ");
                string valueToApply = strContent[0].Replace("Apply ", "").Trim();
                string cellInfo = strContent[1];
                //hardcoded delimiter
                string SheetName = cellInfo.Split(':')[0].Trim('[').Trim();
                string cellAddress = strContent[1].Split(':')[1].Trim(']').Trim();
                Excel.Worksheet activeworksheet = CommonData._WORKBOOK.Sheets.get_Item(SheetName) as Excel.Worksheet;
                activeworksheet.Select();
                if (cellAddress != "")
                {
                    // Value2 receives the value as a string, not as a parsed number.
                    activeworksheet.get_Range(cellAddress).Value2 = valueToApply;
                }
                string[] val = lsBxErr.DataSource as string[];

                // tmparray is a separate list, so removing from it leaves lsBxErr.SelectedIndex
                // unchanged between the two RemoveAt calls.
                ArrayList tmparray = new ArrayList();
                tmparray.AddRange(val);
                string strSelectedVal = lsBxErr.SelectedValue as string;
                // Lines are treated as pairs: an "Error>>" line followed by its location line. For
                // example, with [E1, L1, E2, L2] and L2 selected (index 3), index 2 is removed
                // twice, which leaves [E1, L1].
                if (strSelectedVal.Contains("Error>>"))
                {
                    tmparray.RemoveAt(lsBxErr.SelectedIndex);
                    tmparray.RemoveAt(lsBxErr.SelectedIndex);
                }
                else
                {
                    tmparray.RemoveAt(lsBxErr.SelectedIndex - 1);
                    tmparray.RemoveAt(lsBxErr.SelectedIndex - 1);

                }
                val = null;
                val = tmparray.ToArray(typeof(string)) as string[];
                // A new array is bound, then the count and header are rebuilt from it. After that,
                // the applied cell is selected again.
                lsBxErr.DataSource = val;
                int count = 0;
                foreach (string s in val)
                {
                    if (s.Contains("Error>> "))
                        count++;
                }
                lblErrHdr.Text = "Found " + count + " errors";
                activeworksheet.Select();
                activeworksheet.get_Range(cellAddress).Select();
            }
            catch (Exception inrr)
            {
                MessageBox.Show(inrr.ToString());
            }

        }

      

        /// <summary>
        /// Same as Valuetwo_Click, but it reads its own menu item's text.
        /// </summary>
        private void Valueone_Click(object sender, EventArgs e)
        {
            try
            {
                string content = Valueone.Text;
                string[] strContent = Regex.Split(content, " to ");
                string valueToApply = strContent[0].Replace("Apply ", "").Trim();
                string cellInfo = strContent[1];
                //hardcoded delimiter
                string SheetName = cellInfo.Split(':')[0].Trim('[').Trim();
                string cellAddress = strContent[1].Split(':')[1].Trim(']').Trim();
                Excel.Worksheet activeworksheet = CommonData._WORKBOOK.Sheets.get_Item(SheetName) as Excel.Worksheet;
                activeworksheet.Select();
                if (cellAddress != "")
                {
                    activeworksheet.get_Range(cellAddress).Value2 = valueToApply;
                }
                string[] val = lsBxErr.DataSource as string[];

                ArrayList tmparray = new ArrayList();
                tmparray.AddRange(val);
                string strSelectedVal = lsBxErr.SelectedValue as string;
                if (strSelectedVal.Contains("Error>>"))
                {
                    tmparray.RemoveAt(lsBxErr.SelectedIndex);
                    tmparray.RemoveAt(lsBxErr.SelectedIndex);
                }
                else
                {
                    tmparray.RemoveAt(lsBxErr.SelectedIndex - 1);
                    tmparray.RemoveAt(lsBxErr.SelectedIndex - 1);
                }
                val = null;
                val = tmparray.ToArray(typeof(string)) as string[];
                lsBxErr.DataSource = val;

                int count = 0;
                foreach (string s in val)
                {
                    if (s.Contains("Error>> "))
                        count++;
                }
                lblErrHdr.Text = "Found " + count + " errors";
                activeworksheet.Select();
                activeworksheet.get_Range(cellAddress).Select();
            }
            catch (Exception inrr)
            {
                MessageBox.Show(inrr.ToString());
            }
        }

        private void lsBxErr_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lsBxErr.SelectedIndex < 0)
            {
                return;
            }
            try
            {
                // An empty line, such as a trailing blank from the split, selects nothing.
                string cellInfo = lsBxErr.SelectedValue as string;
                if (cellInfo == "")
                    return;
                // When the box is checked, the window minimizes so the selected cell is visible.
                if (chkMin.Checked)
                    this.WindowState = FormWindowState.Minimized;
                // Only the text after the last '[' is parsed. For example, "x [Data:B2]" gives
                // "Data:B2]", so the sheet is "Data" and the address is "B2".
                string strContent = cellInfo.Substring(cellInfo.LastIndexOf('[') + 1);
                string[] strArr = strContent.Split(':');
                string shName = strArr[0];
                string strAdddr = "";
                try
                {
                    // With no ':', as in "[Data]", strArr[1] throws. The catch trims ']' so that
                    // only the sheet is selected.
                    strAdddr = strArr[1].Split(']')[0];
                }
                catch { shName = shName.TrimEnd(']'); }
                // Unknown sheets and other failures fall to the empty outer catch and are ignored
                // without a message.
                Excel.Worksheet activeworksheet = CommonData._WORKBOOK.Sheets.get_Item(shName) as Excel.Worksheet;
                activeworksheet.Select();
                if (strAdddr != "")
                    activeworksheet.get_Range(strAdddr).Select();

            }
            catch
            {
            }
        }

        private void btnGenIns_Click(object sender, EventArgs e)
        {
            // The window closes first, then GenerateInstanceXml runs through a BackgroundForm with
            // the given caption.
            this.Close();
            GenerateInstance _generateInstance = new GenerateInstance(true);
            BackgroundForm bForm = new BackgroundForm(_generateInstance.GenerateInstanceXml, "Generating instance data");
            bForm.RunBackgroundForm();

        }
    }
}
