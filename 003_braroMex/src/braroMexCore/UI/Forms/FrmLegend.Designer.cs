namespace braroMex.braroMexCore.UI.Forms
{
    partial class FrmLegend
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
            this.lvLegend = new System.Windows.Forms.ListView();
            this.SuspendLayout();
            // 
            // lvLegend
            // 
            this.lvLegend.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvLegend.Name = "lvLegend";
            this.lvLegend.TabIndex = 0;
            this.lvLegend.View = System.Windows.Forms.View.List;
            // 
            // FrmLegend
            // 
            this.ClientSize = new System.Drawing.Size(240, 220);
            this.Controls.Add(this.lvLegend);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "FrmLegend";
            this.Text = "Legend";
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ListView lvLegend;
    }
}
