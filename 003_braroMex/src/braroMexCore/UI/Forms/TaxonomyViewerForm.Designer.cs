namespace braroMex.braroMexCore.UI.Forms
{
    partial class TaxonomyViewerForm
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
            this.panelUc = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // panelUc
            // 
            this.panelUc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelUc.Name = "panelUc";
            this.panelUc.TabIndex = 0;
            // 
            // TaxonomyViewerForm
            // 
            this.ClientSize = new System.Drawing.Size(640, 560);
            this.Controls.Add(this.panelUc);
            this.Name = "TaxonomyViewerForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Taxonomy Viewer";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TaxonomyViewerForm_FormClosing);
            this.ResumeLayout(false);

        }

        #endregion

        public System.Windows.Forms.Panel panelUc;
    }
}
