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
            this.tabTrees = new System.Windows.Forms.TabControl();
            this.tabPresentation = new System.Windows.Forms.TabPage();
            this.tabCalculation = new System.Windows.Forms.TabPage();
            this.tabDefinition = new System.Windows.Forms.TabPage();
            this.tvPresentation = new System.Windows.Forms.TreeView();
            this.tvCalculation = new System.Windows.Forms.TreeView();
            this.tvDefinition = new System.Windows.Forms.TreeView();
            this.lblHint = new System.Windows.Forms.Label();
            this.tabTrees.SuspendLayout();
            this.tabPresentation.SuspendLayout();
            this.tabCalculation.SuspendLayout();
            this.tabDefinition.SuspendLayout();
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
            // tabTrees
            // 
            this.tabTrees.Controls.Add(this.tabPresentation);
            this.tabTrees.Controls.Add(this.tabCalculation);
            this.tabTrees.Controls.Add(this.tabDefinition);
            this.tabTrees.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabTrees.Name = "tabTrees";
            this.tabTrees.TabIndex = 1;
            // 
            // tabPresentation
            // 
            this.tabPresentation.Controls.Add(this.tvPresentation);
            this.tabPresentation.Name = "tabPresentation";
            this.tabPresentation.Text = "Presentation";
            // 
            // tabCalculation
            // 
            this.tabCalculation.Controls.Add(this.tvCalculation);
            this.tabCalculation.Name = "tabCalculation";
            this.tabCalculation.Text = "Calculation";
            // 
            // tabDefinition
            // 
            this.tabDefinition.Controls.Add(this.tvDefinition);
            this.tabDefinition.Name = "tabDefinition";
            this.tabDefinition.Text = "Definition";
            // 
            // tvPresentation
            // 
            this.tvPresentation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvPresentation.Name = "tvPresentation";
            this.tvPresentation.TabIndex = 0;
            this.tvPresentation.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tvElement_NodeMouseDoubleClick);
            // 
            // tvCalculation
            // 
            this.tvCalculation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvCalculation.Name = "tvCalculation";
            this.tvCalculation.TabIndex = 0;
            this.tvCalculation.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tvElement_NodeMouseDoubleClick);
            // 
            // tvDefinition
            // 
            this.tvDefinition.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvDefinition.Name = "tvDefinition";
            this.tvDefinition.TabIndex = 0;
            this.tvDefinition.NodeMouseDoubleClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tvElement_NodeMouseDoubleClick);
            // 
            // lblHint
            // 
            this.lblHint.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblHint.Name = "lblHint";
            this.lblHint.Size = new System.Drawing.Size(640, 20);
            this.lblHint.Text = "Double-click an element to see its details";
            // 
            // TaxonomyViewerUserControl
            // 
            this.Controls.Add(this.tabTrees);
            this.Controls.Add(this.lblHint);
            this.Controls.Add(this.cmbxPrsLink);
            this.Name = "TaxonomyViewerUserControl";
            this.Size = new System.Drawing.Size(640, 560);
            this.tabTrees.ResumeLayout(false);
            this.tabPresentation.ResumeLayout(false);
            this.tabCalculation.ResumeLayout(false);
            this.tabDefinition.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        public System.Windows.Forms.ComboBox cmbxPrsLink;
        private System.Windows.Forms.TabControl tabTrees;
        private System.Windows.Forms.TabPage tabPresentation;
        private System.Windows.Forms.TabPage tabCalculation;
        private System.Windows.Forms.TabPage tabDefinition;
        private System.Windows.Forms.TreeView tvPresentation;
        private System.Windows.Forms.TreeView tvCalculation;
        private System.Windows.Forms.TreeView tvDefinition;
        private System.Windows.Forms.Label lblHint;
    }
}
