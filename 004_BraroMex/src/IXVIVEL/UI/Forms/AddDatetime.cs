/*
 * A modal picker that sets one grid cell's date: it opens on the cell's current date when that
 * text parses, and OK writes the chosen date back as text in the dateFormat app setting and clears
 * the cell's error text.
 */
using System;
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;

namespace braroMex.IXVIVEL.UI.Forms
{
    /// <summary>
    /// Picks the date of a date question: the answer cell gets the date in the add-in's date format (app setting dateFormat)
    /// </summary>
    public class AddDatetime : Form
    {
        #region Data members

        private readonly DataGridViewCell cell;

        private DateTimePicker dtpDate;

        private Button btnOk;

        private Button btnCancel;

        #endregion

        public AddDatetime(DataGridViewCell cell, string value)
        {
            this.cell = cell;
            InitializeComponent();
            DateTime date;
            // Text that does not parse as a date leaves the picker on its default date.
            if (DateTime.TryParse(value, out date))
                dtpDate.Value = date;
        }

        #region Events

        private void btnOk_Click(object sender, EventArgs e)
        {
            cell.Value = dtpDate.Value.ToString(ConfigurationManager.AppSettings["dateFormat"]);
            cell.ErrorText = string.Empty;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        #endregion

        #region Component

        private void InitializeComponent()
        {
            this.dtpDate = new DateTimePicker();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.dtpDate.Format = DateTimePickerFormat.Long;
            this.dtpDate.Location = new Point(12, 12);
            this.dtpDate.Size = new Size(220, 22);
            this.btnOk.Text = "OK";
            this.btnOk.Location = new Point(76, 46);
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Location = new Point(157, 46);
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(244, 80);
            this.Controls.Add(this.dtpDate);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Select date";
        }

        #endregion
    }
}
