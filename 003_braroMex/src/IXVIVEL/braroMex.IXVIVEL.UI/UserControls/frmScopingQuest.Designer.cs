namespace braroMex.IXVIVEL.UI.UserControls
{
    partial class frmScopingQuest
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.dgQuestions = new System.Windows.Forms.DataGridView();
            this.colQuestion = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colAnswer = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnOk = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgQuestions)).BeginInit();
            this.SuspendLayout();
            // 
            // dgQuestions
            // 
            this.dgQuestions.AllowUserToAddRows = false;
            this.dgQuestions.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { this.colQuestion, this.colAnswer });
            this.dgQuestions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgQuestions.Name = "dgQuestions";
            this.dgQuestions.TabIndex = 0;
            // 
            // colQuestion
            // 
            this.colQuestion.HeaderText = "Filing information";
            this.colQuestion.Name = "colQuestion";
            this.colQuestion.ReadOnly = true;
            this.colQuestion.Width = 320;
            // 
            // colAnswer
            // 
            this.colAnswer.HeaderText = "Value";
            this.colAnswer.Name = "colAnswer";
            this.colAnswer.Width = 240;
            // 
            // btnOk
            // 
            this.btnOk.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.btnOk.Name = "btnOk";
            this.btnOk.Text = "OK";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // frmScopingQuest
            // 
            this.ClientSize = new System.Drawing.Size(620, 480);
            this.Controls.Add(this.dgQuestions);
            this.Controls.Add(this.btnOk);
            this.Name = "frmScopingQuest";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Filing information";
            ((System.ComponentModel.ISupportInitialize)(this.dgQuestions)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridView dgQuestions;
        private System.Windows.Forms.DataGridViewTextBoxColumn colQuestion;
        private System.Windows.Forms.DataGridViewTextBoxColumn colAnswer;
        private System.Windows.Forms.Button btnOk;
    }
}
