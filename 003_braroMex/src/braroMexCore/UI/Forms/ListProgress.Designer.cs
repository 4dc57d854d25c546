namespace braroMex.braroMexCore.UI.Forms
{
    partial class ListProgress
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
            this.lstProgress = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // lstProgress
            // 
            this.lstProgress.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstProgress.Name = "lstProgress";
            this.lstProgress.TabIndex = 0;
            // 
            // ListProgress
            // 
            this.ClientSize = new System.Drawing.Size(480, 300);
            this.Controls.Add(this.lstProgress);
            this.Name = "ListProgress";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Loading taxonomy";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ListProgress_FormClosing);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ListBox lstProgress;
    }
}
