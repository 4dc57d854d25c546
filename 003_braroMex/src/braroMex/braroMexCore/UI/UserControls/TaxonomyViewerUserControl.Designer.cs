namespace braroMex.braroMexCore.UI.UserControls
{
    partial class TaxonomyViewerUserControl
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
            this.cmbxPrsLink = new System.Windows.Forms.ComboBox();
            this.tvPresentation = new System.Windows.Forms.TreeView();
            this.SuspendLayout();
            // 
            // cmbxPrsLink
            // 
            this.cmbxPrsLink.Dock = System.Windows.Forms.DockStyle.Top;
            this.cmbxPrsLink.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxPrsLink.Name = "cmbxPrsLink";
            this.cmbxPrsLink.TabIndex = 0;
            this.cmbxPrsLink.SelectedIndexChanged += new System.EventHandler(this.cmbxPrsLink_SelectedIndexChanged);
            // 
            // tvPresentation
            // 
            this.tvPresentation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvPresentation.Name = "tvPresentation";
            this.tvPresentation.TabIndex = 1;
            // 
            // TaxonomyViewerUserControl
            // 
            this.Controls.Add(this.tvPresentation);
            this.Controls.Add(this.cmbxPrsLink);
            this.Name = "TaxonomyViewerUserControl";
            this.Size = new System.Drawing.Size(640, 560);
            this.ResumeLayout(false);

        }

        #endregion

        public System.Windows.Forms.ComboBox cmbxPrsLink;
        private System.Windows.Forms.TreeView tvPresentation;
    }
}
