namespace braroMex.braroMexCore.UI.Forms
{
    partial class AddUserLabel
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
            this.dgLabels = new System.Windows.Forms.DataGridView();
            this.colMember = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLabel = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnOk = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgLabels)).BeginInit();
            this.SuspendLayout();
            // 
            // dgLabels
            // 
            this.dgLabels.AllowUserToAddRows = false;
            this.dgLabels.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { this.colMember, this.colLabel });
            this.dgLabels.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgLabels.Name = "dgLabels";
            this.dgLabels.TabIndex = 0;
            // 
            // colMember
            // 
            this.colMember.HeaderText = "Domain member";
            this.colMember.Name = "colMember";
            this.colMember.ReadOnly = true;
            // 
            // colLabel
            // 
            this.colLabel.HeaderText = "Company label";
            this.colLabel.Name = "colLabel";
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.btnOk.Name = "btnOk";
            this.btnOk.Text = "OK";
            // 
            // AddUserLabel
            // 
            this.AcceptButton = this.btnOk;
            this.ClientSize = new System.Drawing.Size(420, 260);
            this.Controls.Add(this.dgLabels);
            this.Controls.Add(this.btnOk);
            this.Name = "AddUserLabel";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Company labels";
            ((System.ComponentModel.ISupportInitialize)(this.dgLabels)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridView dgLabels;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMember;
        private System.Windows.Forms.DataGridViewTextBoxColumn colLabel;
        private System.Windows.Forms.Button btnOk;
    }
}
