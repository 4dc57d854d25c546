namespace braroMex.braroMexCore.UI.Forms
{
    partial class EditXbrlData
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
            this.lstContent = new System.Windows.Forms.ListBox();
            this.btnOpen = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lstContent
            // 
            this.lstContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstContent.Name = "lstContent";
            this.lstContent.TabIndex = 0;
            // 
            // btnOpen
            // 
            this.btnOpen.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Text = "Open instance document...";
            this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
            // 
            // EditXbrlData
            // 
            this.ClientSize = new System.Drawing.Size(480, 260);
            this.Controls.Add(this.lstContent);
            this.Controls.Add(this.btnOpen);
            this.Name = "EditXbrlData";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Edit XBRL data";
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ListBox lstContent;
        private System.Windows.Forms.Button btnOpen;
    }
}
