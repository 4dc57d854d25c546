/*
 * Shows a fixed dialog saying the XBRL file passed validation, keeps the acknowledge button
 * disabled until a checkbox is ticked, and lets the user save a review PDF. The review-copy button
 * hands DownloadReviewCopy to a ProgressForm as a delegate. That method downloads bytes from
 * NewValidationWindow.UrlRcopy and offers a save dialog whose file name is built from the company
 * registration number.
 */
using braroMex.IXVIVEL.Utility;
using braroMex.braroMexCore.Classes;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using braroMex.braroMexCore.UI.Dialogs;


namespace braroMex.braroMexCore.UI.Forms
{
public class AckUpload : Form
{
    public AckUpload()
    {
        this.InitializeComponent();
        // Set after InitializeComponent so it replaces the "AckUpload" title assigned there.
        this.Text = "BizFinˣ Preparation Tool- Portal Validation Results";
    }

    private void btnack_Click(object sender, EventArgs e)
    {
    }

    private void chkackupload_CheckedChanged(object sender, EventArgs e)
    {
        // The button is enabled exactly while the box is checked; InitializeComponent starts it
        // disabled, which matches the initially unchecked box.
        if (this.chkackupload.Checked)
        {
            this.btnack.Enabled = true;
            return;
        }
        this.btnack.Enabled = false;
    }

    private void AckUpload_FormClosing(object sender, FormClosingEventArgs e)
    {
        
    }

        private void btnReviewCopy_Click(object sender, EventArgs e)
        {
            // ProgressForm decides when the download runs; the download itself does not touch the
            // form's controls.
            ProgressForm progress = new ProgressForm(
              new ProgressForm.VoidDelegate(DownloadReviewCopy),
              string.Empty,"Downloading Review copy",
              "Please wait this might take 1-2 minutes to complete.",
              "Downloading Review copy");
            progress.RunProgressForm();
        }
        public void DownloadReviewCopy()
        {
            ProgressForm progressForm = ProgressForm.ActiveInstance();
            try
            {
                ReturnValidationResult rvr = new ReturnValidationResult();
                System.Net.WebClient web = new System.Net.WebClient();
                System.Net.IWebProxy wb = WebRequest.DefaultWebProxy;
                // Gives the default proxy the current user's credentials so an authenticating
                // proxy accepts the request.
                wb.Credentials = CredentialCache.DefaultCredentials;
                web.Proxy = wb;
                // This setting is process-wide, so every later connection in the application also
                // uses TLS 1.2.
                System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
                byte[] data = web.DownloadData(new Uri(NewValidationWindow.UrlRcopy));
                byte[] filedata = data;
                // An empty response skips the save dialog with no message.
                if (filedata != null && filedata.Length > 0)
                {
                    // For registration number 12345 the suggested name is "12345_Review.pdf".
                    string file = ActionScopingQuestion.GetInstance().CompanyRegisterationNoText + "_Review.pdf";
                    SaveFileDialog pdfSaveFileDialog = new SaveFileDialog();
                    pdfSaveFileDialog.Title = "Save Review Copy";
                    try
                    {
                        // Failures here are ignored so the save dialog still opens.
                        BringExcelToFront.BringWindowToFront(pdfSaveFileDialog.Title);
                    }
                    catch { }
                    pdfSaveFileDialog.FileName = file;
                    if (pdfSaveFileDialog.ShowDialog() == DialogResult.OK)
                    {
                        File.WriteAllBytes(pdfSaveFileDialog.FileName, filedata);
                    }
                }
            }
            catch (Exception OtherException)
            {
                // Any download or write failure is shown to the user with the GEN_02 message
                // instead of being thrown to the caller.
                MsgBox.Show(MessageResource.GEN_02, OtherException);

            }
        }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (this.components != null))
        {
            this.components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// The texts of label2 and label3 are loaded from the form's resource file.
    /// </summary>
    private void InitializeComponent()
    {
        ComponentResourceManager resources = new ComponentResourceManager(typeof(AckUpload));
        this.btnack = new Button();
        this.chkackupload = new CheckBox();
        this.panel1 = new Panel();
        this.label3 = new Label();
        this.label2 = new Label();
        
        this.label1 = new Label();
        this.panel2 = new Panel();
        this.btnReviewCopy = new Button();

        this.panel1.SuspendLayout();
        this.panel2.SuspendLayout();

        this.SuspendLayout();

        this.btnack.BackColor = Color.FromArgb(110, 108, 108);
        btnack.Enabled = false;
        this.btnack.Font = new Font("Verdana", 8.25f, FontStyle.Bold);
        this.btnack.ForeColor = Color.White;
        this.btnack.Location = new Point(53, 314);
        this.btnack.Name = "btnack";
        this.btnack.Size = new Size(194, 33);
        this.btnack.TabIndex = 1;
        this.btnack.Text = "Acknowledge and Upload";
        this.btnack.UseVisualStyleBackColor = false;
        this.btnack.Click += new EventHandler(this.btnack_Click);
        this.chkackupload.AutoSize = true;
        this.chkackupload.BackColor = Color.Transparent;
        this.chkackupload.Font = new Font("Verdana", 8.25f);
        this.chkackupload.Location = new Point(89, 53);
        this.chkackupload.Name = "chkackupload";
        this.chkackupload.Size = new Size(268, 17);
        this.chkackupload.TabIndex = 0;
        this.chkackupload.Text = "Check this box to acknowledge the upload";
        this.chkackupload.UseVisualStyleBackColor = false;
        this.chkackupload.CheckedChanged += new EventHandler(this.chkackupload_CheckedChanged);

        this.panel1.BackColor = Color.White;
        this.panel1.Controls.Add(this.label3);
        this.panel1.Controls.Add(this.label2);
      
        this.panel1.Location = new Point(12, 12);
        this.panel1.Name = "panel1";
        this.panel1.Size = new Size(505, 176);
        this.panel1.TabIndex = 2;

        this.label3.Font = new Font("Verdana", 8.25f);
        this.label3.Image = Properties.Resources.mark;
        this.label3.ImageAlign = ContentAlignment.TopLeft;
        this.label3.Location = new Point(4, 98);
        this.label3.Name = "label3";
        this.label3.Size = new Size(488, 57);
        this.label3.TabIndex = 1;
        this.label3.Text = resources.GetString("label3.Text");
        this.label3.TextAlign = ContentAlignment.BottomLeft;

        this.label2.Font = new Font("Verdana", 8.25f);
        this.label2.Image = Properties.Resources.mark;
        this.label2.ImageAlign = ContentAlignment.TopLeft;
        this.label2.Location = new Point(4, 11);
        this.label2.Name = "label2";
        this.label2.Size = new Size(488, 71);
        this.label2.TabIndex = 0;
        this.label2.Text = resources.GetString("label2.Text");
        this.label2.TextAlign = ContentAlignment.BottomLeft;
        this.label1.BackColor = Color.White;
        this.label1.Font = new Font("Verdana", 8.25f);
        this.label1.Location = new Point(23, 13);
        this.label1.Name = "label1";
        this.label1.Size = new Size(469, 37);
        this.label1.TabIndex = 0;
        this.label1.Text = ("We found no validation error with the XBRL file. You may proceed to upload the file to BizFinˣ portal.");
        this.panel2.BackColor = Color.White;
        this.panel2.Controls.Add(this.chkackupload);
        this.panel2.Controls.Add(this.label1);
        this.panel2.Location = new Point(12, 208);
        this.panel2.Name = "panel2";
        this.panel2.Size = new Size(505, 89);
        this.panel2.TabIndex = 3;

        this.btnReviewCopy.BackColor = Color.FromArgb(110, 108, 108);
        this.btnReviewCopy.Font = new Font("Verdana", 8.25f, FontStyle.Bold);
        this.btnReviewCopy.ForeColor = Color.White;
        this.btnReviewCopy.Location = new Point(271, 314);
        this.btnReviewCopy.Name = "btnReviewCopy";
        this.btnReviewCopy.Size = new Size(166, 33);
        this.btnReviewCopy.TabIndex = 29;
        this.btnReviewCopy.Text = "Download Review copy";
        this.btnReviewCopy.UseVisualStyleBackColor = false;
        this.btnReviewCopy.Click += new EventHandler(this.btnReviewCopy_Click);

        base.AutoScaleDimensions = new SizeF(6f, 13f);
        base.AutoScaleMode = AutoScaleMode.Font;
        base.ClientSize = new Size(530, 359);
        base.Controls.Add(this.btnReviewCopy);
        base.Controls.Add(this.panel2);
        base.Controls.Add(this.btnack);
        base.Controls.Add(this.panel1);
        base.FormBorderStyle = FormBorderStyle.FixedDialog;
        base.MaximizeBox = false;
        base.MinimizeBox = false;
        base.Name = "AckUpload";
        base.StartPosition = FormStartPosition.CenterScreen;
        this.Text = "AckUpload";
        base.FormClosing += new FormClosingEventHandler(this.AckUpload_FormClosing);
        this.panel1.ResumeLayout(false);
        this.panel2.ResumeLayout(false);
        this.panel2.PerformLayout();
        this.ResumeLayout(false);
    }

    private Button btnack;
    private CheckBox chkackupload;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel panel2;
        private Label label3;
        private Button btnReviewCopy;

        private IContainer components = null;
}
}
