namespace braroMex.braroMexCore.UI.UserControls
{
    partial class SelectSheetCntrl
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.chkSheets = new System.Windows.Forms.CheckedListBox();
            this.btnGenerate = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // chkSheets
            // 
            this.chkSheets.CheckOnClick = true;
            this.chkSheets.Dock = System.Windows.Forms.DockStyle.Fill;
            this.chkSheets.Name = "chkSheets";
            this.chkSheets.TabIndex = 0;
            // 
            // btnGenerate
            // 
            this.btnGenerate.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.btnGenerate.Name = "btnGenerate";
            this.btnGenerate.TabIndex = 1;
            this.btnGenerate.Text = "Generate sheets";
            this.btnGenerate.Click += new System.EventHandler(this.btnGenerate_Click);
            // 
            // SelectSheetCntrl
            // 
            this.Controls.Add(this.chkSheets);
            this.Controls.Add(this.btnGenerate);
            this.Name = "SelectSheetCntrl";
            this.Size = new System.Drawing.Size(260, 480);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.CheckedListBox chkSheets;
        private System.Windows.Forms.Button btnGenerate;
    }
}
