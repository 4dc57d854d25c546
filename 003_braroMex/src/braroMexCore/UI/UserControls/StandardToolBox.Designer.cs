namespace braroMex.braroMexCore.UI.UserControls
{
    partial class StandardToolBox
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
            this.btnLegend = new System.Windows.Forms.Button();
            this.btnGenerate = new System.Windows.Forms.Button();
            this.btnTaxonomy = new System.Windows.Forms.Button();
            this.btnSheets = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnSheets
            // 
            this.btnSheets.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnSheets.Name = "btnSheets";
            this.btnSheets.Tag = "SheetSelector";
            this.btnSheets.Text = "Select sheets";
            this.btnSheets.Click += new System.EventHandler(this.ToolButton_Click);
            // 
            // btnTaxonomy
            // 
            this.btnTaxonomy.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnTaxonomy.Name = "btnTaxonomy";
            this.btnTaxonomy.Tag = "TaxonomyViewer";
            this.btnTaxonomy.Text = "Taxonomy viewer";
            this.btnTaxonomy.Click += new System.EventHandler(this.ToolButton_Click);
            // 
            // btnGenerate
            // 
            this.btnGenerate.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnGenerate.Name = "btnGenerate";
            this.btnGenerate.Tag = "GenerateDocument";
            this.btnGenerate.Text = "Generate instance";
            this.btnGenerate.Click += new System.EventHandler(this.ToolButton_Click);
            // 
            // btnLegend
            // 
            this.btnLegend.Dock = System.Windows.Forms.DockStyle.Top;
            this.btnLegend.Name = "btnLegend";
            this.btnLegend.Tag = "Legend";
            this.btnLegend.Text = "Legend";
            this.btnLegend.Click += new System.EventHandler(this.ToolButton_Click);
            // 
            // StandardToolBox
            // 
            this.Controls.Add(this.btnLegend);
            this.Controls.Add(this.btnGenerate);
            this.Controls.Add(this.btnTaxonomy);
            this.Controls.Add(this.btnSheets);
            this.Name = "StandardToolBox";
            this.Size = new System.Drawing.Size(200, 100);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnSheets;
        private System.Windows.Forms.Button btnTaxonomy;
        private System.Windows.Forms.Button btnGenerate;
        private System.Windows.Forms.Button btnLegend;
    }
}
