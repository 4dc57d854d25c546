namespace braroMex.IXVIVEL.UI.UserControls
{
    partial class FrmInsertTable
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
            this.numRows = new System.Windows.Forms.NumericUpDown();
            this.numColumns = new System.Windows.Forms.NumericUpDown();
            this.lblRows = new System.Windows.Forms.Label();
            this.lblColumns = new System.Windows.Forms.Label();
            this.btnOk = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numRows)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numColumns)).BeginInit();
            this.SuspendLayout();
            // 
            // numRows
            // 
            this.numRows.Location = new System.Drawing.Point(110, 12);
            this.numRows.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            this.numRows.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numRows.Name = "numRows";
            this.numRows.Value = new decimal(new int[] { 2, 0, 0, 0 });
            // 
            // lblRows
            // 
            this.lblRows.Location = new System.Drawing.Point(12, 12);
            this.lblRows.Name = "lblRows";
            this.lblRows.Text = "Rows";
            // 
            // numColumns
            // 
            this.numColumns.Location = new System.Drawing.Point(110, 42);
            this.numColumns.Maximum = new decimal(new int[] { 100, 0, 0, 0 });
            this.numColumns.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numColumns.Name = "numColumns";
            this.numColumns.Value = new decimal(new int[] { 2, 0, 0, 0 });
            // 
            // lblColumns
            // 
            this.lblColumns.Location = new System.Drawing.Point(12, 42);
            this.lblColumns.Name = "lblColumns";
            this.lblColumns.Text = "Columns";
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(110, 76);
            this.btnOk.Name = "btnOk";
            this.btnOk.Text = "Insert";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // FrmInsertTable
            // 
            this.AcceptButton = this.btnOk;
            this.ClientSize = new System.Drawing.Size(240, 112);
            this.Controls.Add(this.numRows);
            this.Controls.Add(this.numColumns);
            this.Controls.Add(this.lblRows);
            this.Controls.Add(this.lblColumns);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "FrmInsertTable";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Insert table";
            ((System.ComponentModel.ISupportInitialize)(this.numRows)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numColumns)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.NumericUpDown numRows;
        private System.Windows.Forms.NumericUpDown numColumns;
        private System.Windows.Forms.Label lblRows;
        private System.Windows.Forms.Label lblColumns;
        private System.Windows.Forms.Button btnOk;
    }
}
