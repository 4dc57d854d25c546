/*
 * Dialog that collects a custom start and end date and applies them to the date placeholders of
 * layouts on one worksheet. The constructor picks one of two modes. The normal mode preloads the
 * current custom range and can add or replace a custom date placeholder, in the selected layout or
 * in all layouts. The restated mode adds a restated date to the selected layout only. Both submit
 * handlers check the range, unlock the sheets, reload the layout details from the worksheet and
 * apply changes through CustomDate and GenerateTemplate, then lock the sheets again and close.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using braroMex.braroMexCore.Classes;
using Worksheet = Microsoft.Office.Interop.Excel.Worksheet;

namespace braroMex.braroMexCore.UI.Forms
{
    public class AddCustomdate : Form
    {
        private DateTimePicker dtStdt;
        private DateTimePicker dtEnddt;
        private Button btnSubmit;
        private Label label1;
        private Label label2;
        private RadioButton rbAllLayout;
        private RadioButton rdSelectedLayout;
        /// <summary>
        /// Sits at the same position as btnSubmit. The constructor shows exactly one of the two
        /// buttons, so the visible one decides which handler runs.
        /// </summary>
        private Button btnRestated;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.dtStdt = new System.Windows.Forms.DateTimePicker();
            this.dtEnddt = new System.Windows.Forms.DateTimePicker();
            this.btnSubmit = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.rbAllLayout = new System.Windows.Forms.RadioButton();
            this.rdSelectedLayout = new System.Windows.Forms.RadioButton();
            this.btnRestated = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // dtStdt
            // 
            this.dtStdt.CustomFormat = "dd/MM/yyyy";
            this.dtStdt.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtStdt.Location = new System.Drawing.Point(130, 13);
            this.dtStdt.Name = "dtStdt";
            this.dtStdt.Size = new System.Drawing.Size(113, 21);
            this.dtStdt.TabIndex = 0;
            // 
            // dtEnddt
            // 
            this.dtEnddt.CustomFormat = "dd/MM/yyyy";
            this.dtEnddt.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtEnddt.Location = new System.Drawing.Point(130, 45);
            this.dtEnddt.Name = "dtEnddt";
            this.dtEnddt.Size = new System.Drawing.Size(113, 21);
            this.dtEnddt.TabIndex = 1;
            // 
            // btnSubmit
            // 
            this.btnSubmit.BackColor = System.Drawing.SystemColors.Control;
            this.btnSubmit.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnSubmit.Location = new System.Drawing.Point(162, 115);
            this.btnSubmit.Name = "btnSubmit";
            this.btnSubmit.Size = new System.Drawing.Size(87, 27);
            this.btnSubmit.TabIndex = 2;
            this.btnSubmit.Text = "Submit";
            this.btnSubmit.UseVisualStyleBackColor = false;
            this.btnSubmit.Click += new System.EventHandler(this.btnSubmit_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(15, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(106, 15);
            this.label1.TabIndex = 4;
            this.label1.Text = "Custom Start Date";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(15, 48);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(103, 15);
            this.label2.TabIndex = 5;
            this.label2.Text = "Custom End Date";
            // 
            // rbAllLayout
            // 
            this.rbAllLayout.AutoSize = true;
            this.rbAllLayout.Location = new System.Drawing.Point(134, 76);
            this.rbAllLayout.Name = "rbAllLayout";
            this.rbAllLayout.Size = new System.Drawing.Size(83, 19);
            this.rbAllLayout.TabIndex = 6;
            this.rbAllLayout.Text = "All Layouts";
            this.rbAllLayout.UseVisualStyleBackColor = true;
            // 
            // rdSelectedLayout
            // 
            this.rdSelectedLayout.AutoSize = true;
            this.rdSelectedLayout.Checked = true;
            this.rdSelectedLayout.Location = new System.Drawing.Point(17, 76);
            this.rdSelectedLayout.Name = "rdSelectedLayout";
            this.rdSelectedLayout.Size = new System.Drawing.Size(112, 19);
            this.rdSelectedLayout.TabIndex = 7;
            this.rdSelectedLayout.TabStop = true;
            this.rdSelectedLayout.Text = "Selected Layout";
            this.rdSelectedLayout.UseVisualStyleBackColor = true;
            // 
            // btnRestated
            // 
            this.btnRestated.BackColor = System.Drawing.SystemColors.Control;
            this.btnRestated.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnRestated.Location = new System.Drawing.Point(162, 115);
            this.btnRestated.Name = "btnRestated";
            this.btnRestated.Size = new System.Drawing.Size(87, 26);
            this.btnRestated.TabIndex = 8;
            this.btnRestated.Text = "Submit";
            this.btnRestated.UseVisualStyleBackColor = false;
            this.btnRestated.Visible = false;
            this.btnRestated.Click += new System.EventHandler(this.btnRestated_Click);
            // 
            // AddCustomdate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(261, 154);
            this.Controls.Add(this.btnRestated);
            this.Controls.Add(this.rdSelectedLayout);
            this.Controls.Add(this.rbAllLayout);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnSubmit);
            this.Controls.Add(this.dtEnddt);
            this.Controls.Add(this.dtStdt);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddCustomdate";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Custom Date";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// _row and _col locate the cell whose layout is changed when a single layout is targeted.
        /// </summary>
        private int _row;
        private string _col;
        private Worksheet _currws;
        /// <summary>
        /// _IsEdit switches Submit from adding a new placeholder to replacing the one that matches
        /// CustomDate.startDt and CustomDate.endDt.
        /// </summary>
        private bool _IsEdit;

        /// <summary>
        /// In restated mode the pickers are not preloaded and the layout scope choice is hidden,
        /// because btnRestated_Click works only on the selected layout.
        /// </summary>
        public AddCustomdate(ref Worksheet ws, string col, int row, bool IsEdit, bool IsRestated)
        {
            InitializeComponent();
            if (!IsRestated)
            {
                btnSubmit.Visible = true;
                btnRestated.Visible = false;
                rdSelectedLayout.Visible = true;
                rbAllLayout.Visible = true;
                // Preloads the pickers with the stored custom range, so an edit starts from the
                // existing values.
                dtStdt.Text = CustomDate.startDt;
                dtEnddt.Text = CustomDate.endDt;
            }
            else
            {
                btnRestated.Visible = true;
                btnSubmit.Visible = false;
                rdSelectedLayout.Visible = false;
                rbAllLayout.Visible = false;
            }

            _currws = ws;
            _row = row;
            _col = col;
            _IsEdit = IsEdit;

        }
        private void btnSubmit_Click(object sender, EventArgs e)
        {
            // Only the dates are compared, so a range that starts and ends on the same day is
            // rejected whatever the time. For example, 05/03 to 05/03 fails.
            if (dtEnddt.Value.Date <= dtStdt.Value.Date)
                MessageBox.Show(LngLbl.Get("End date can not be less than or equal to start date."));
            else
            {
                // Both ranges are formatted as dd/MM/yyyy strings so that a range equal to the
                // global current period is caught. A match on only one end is allowed.
                string sc_Start = GetPlaceholderValue.GlobalCurrentStartDate().ToString("dd/MM/yyyy");
                string sc_End = GetPlaceholderValue.GlobalCurrentEndDate().ToString("dd/MM/yyyy");
                if (sc_End == dtEnddt.Value.Date.ToString("dd/MM/yyyy")
                    && sc_Start == dtStdt.Value.Date.ToString("dd/MM/yyyy"))
                    MessageBox.Show(LngLbl.Get("Can not add new custom date placeholder with current date"));
                else
                {
                    Startup st = new Startup();
                    // The sheets stay unlocked until LockAllSheets below, and each early return
                    // locks them again before leaving.
                    Startup.UnlockAllSheets(_currws.Name);
                    LayoutEditorBL lBL = new LayoutEditorBL();
                    List<LayoutDetails> lDetails = lBL.GetLayoutDetailsFromSheet(_currws.Name, true);
                    // In all-layouts mode, a layout that already holds the new range is skipped
                    // without a message.
                    if (rbAllLayout.Checked)
                    {
                        for (int k = 0; k < lDetails.Count; k++)
                        {
                            var lDetail = lDetails[k];
                            {

                                string plcid = "", period = "";
                                int row = 0;
                                if (!_IsEdit)
                                {
                                    if (!CustomDate.GetDatePlaceholderDetails(ref _currws, lDetail, dtStdt.Text, dtEnddt.Text, ref plcid, ref period))
                                        GenerateTemplate.AddRestatedDate(lDetail, ref _currws, dtStdt.Text, dtEnddt.Text, dtStdt.Text, dtEnddt.Text, false, ref lDetails);
                                }
                                else
                                {
                                    // Edit mode replaces a placeholder only where the new range is
                                    // absent and the old CustomDate range is present. The row of
                                    // the old placeholder is looked up first and passed, with the
                                    // layout's EndCol, to SetNewTablePlaceholder.
                                    if (!CustomDate.GetDatePlaceholderDetails(ref _currws, lDetail, dtStdt.Text, dtEnddt.Text, ref plcid, ref period))
                                    {
                                        if (CustomDate.GetDatePlaceholderDetails(ref _currws, lDetail, CustomDate.startDt, CustomDate.endDt, ref plcid, ref period))
                                        {
                                            CustomDate.GetDatePlaceholderRow(ref _currws, lDetail, ref row);
                                            CustomDate.SetNewTablePlaceholder(plcid, period, lDetail, ref _currws, dtStdt.Text, dtEnddt.Text,
                                       true, row, lDetail.EndCol);
                                        }
                                    }

                                }

                            }
                        }
                    }
                    else
                    {
                        // The single target is the layout that covers the cell the form was opened
                        // for. If the range is already there, this is reported and the form stays
                        // open so another range can be chosen.
                        LayoutDetails lDetail = lBL.GetLayoutForCell(_col, _row, ref lDetails);
                        {

                            string plcid = "", period = "";
                            int row = 0;
                            if (!_IsEdit)
                            {
                                if (CustomDate.GetDatePlaceholderDetails(ref _currws, lDetail, dtStdt.Text, dtEnddt.Text, ref plcid, ref period))
                                {
                                    MessageBox.Show(LngLbl.Get("Selected custom date placeholder is already part of layout"));
                                    Startup.LockAllSheets(_currws.Name);
                                    return;
                                }

                                // The picker text is passed as both the first and the second date
                                // pair, with false here where the restated path passes true.
                                GenerateTemplate.AddRestatedDate(lDetail, ref _currws, dtStdt.Text, dtEnddt.Text, dtStdt.Text, dtEnddt.Text, false, ref lDetails);
                            }
                            else
                            {
                                if (CustomDate.GetDatePlaceholderDetails(ref _currws, lDetail, dtStdt.Text, dtEnddt.Text, ref plcid, ref period))
                                {
                                    MessageBox.Show(LngLbl.Get("Selected custom date placeholder is already part of layout"));
                                    Startup.LockAllSheets(_currws.Name);
                                    return;
                                }
                                if (CustomDate.GetDatePlaceholderDetails(ref _currws, lDetail, CustomDate.startDt, CustomDate.endDt, ref plcid, ref period))
                                {
                                    CustomDate.GetDatePlaceholderRow(ref _currws, lDetail, ref row);
                                    CustomDate.SetNewTablePlaceholder(plcid, period, lDetail, ref _currws, dtStdt.Text, dtEnddt.Text, true, row, lDetail.EndCol);
                                }
                            }

                        }

                    }
                    Startup.LockAllSheets(_currws.Name);
                    // The form closes only after a pass that gets through the checks; a failed
                    // check shows a message and leaves the dialog open.
                    this.Close();
                }
            }
        }
        /// <summary>
        /// Runs the same checks as Submit, but changes only the selected layout and passes true as
        /// the flag to AddRestatedDate.
        /// </summary>
        private void btnRestated_Click(object sender, EventArgs e)
        {
            if (dtEnddt.Value.Date <= dtStdt.Value.Date)
                MessageBox.Show(LngLbl.Get("End date can not be less than or equal to start date."));
            else
            {
                string sc_Start = GetPlaceholderValue.GlobalCurrentStartDate().ToString("dd/MM/yyyy");
                string sc_End = GetPlaceholderValue.GlobalCurrentEndDate().ToString("dd/MM/yyyy");
                if (sc_End == dtEnddt.Value.Date.ToString("dd/MM/yyyy")
                    && sc_Start == dtStdt.Value.Date.ToString("dd/MM/yyyy"))
                    MessageBox.Show(LngLbl.Get("Can not add new restated domain date with current date"));
                else
                {
                    Startup st = new Startup();
                    Startup.UnlockAllSheets(_currws.Name);
                    LayoutEditorBL lBL = new LayoutEditorBL();
                    List<LayoutDetails> lDetails = lBL.GetLayoutDetailsFromSheet(_currws.Name, true);
                    LayoutDetails lDetail = lBL.GetLayoutForCell(_col, _row, ref lDetails);

                    string plcid = "", period = "";
                    if (CustomDate.GetDatePlaceholderDetails(ref _currws, lDetail, dtStdt.Text, dtEnddt.Text, ref plcid, ref period))
                    {
                        MessageBox.Show(LngLbl.Get("Selected restated date is already part of layout"));
                        Startup.LockAllSheets(_currws.Name);
                        return;
                    }

                    // dt1 and dt2 hold the picker text, which follows the dd/MM/yyyy custom format
                    // set on both pickers.
                    string dt1 = "";
                    string dt2 = "";
                    dt1 = dtStdt.Text;
                    dt2 = dtEnddt.Text;
                    GenerateTemplate.AddRestatedDate(lDetail, ref _currws, dt1, dt2, dt1, dt2, true, ref lDetails);

                    Startup.LockAllSheets(_currws.Name);
                    this.Close();
                }
            }
        }
    }
}
