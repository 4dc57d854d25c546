using System.Windows.Forms;

namespace braroMex.braroMexCore.UI.Forms
{
    partial class ErrorWindow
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ErrorWindow));
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblErrHdr = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.chkMin = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.panel7 = new System.Windows.Forms.Panel();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnGenIns = new System.Windows.Forms.Button();
            this.btnSaveErr = new System.Windows.Forms.Button();
            this.panel6 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.lsBxErr = new System.Windows.Forms.ListBox();
            this.panel5 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.cntxsolution = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.Valueone = new System.Windows.Forms.ToolStripMenuItem();
            this.Valuetwo = new System.Windows.Forms.ToolStripMenuItem();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel7.SuspendLayout();
            this.panel3.SuspendLayout();
            this.cntxsolution.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lblErrHdr);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // lblErrHdr
            // 
            resources.ApplyResources(this.lblErrHdr, "lblErrHdr");
            this.lblErrHdr.Name = "lblErrHdr";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.chkMin);
            this.panel2.Controls.Add(this.label1);
            this.panel2.Controls.Add(this.panel7);
            this.panel2.Controls.Add(this.panel6);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // chkMin
            // 
            resources.ApplyResources(this.chkMin, "chkMin");
            this.chkMin.ForeColor = System.Drawing.Color.DarkRed;
            this.chkMin.Name = "chkMin";
            this.chkMin.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.DarkRed;
            this.label1.Name = "label1";
            // 
            // panel7
            // 
            this.panel7.Controls.Add(this.btnOk);
            this.panel7.Controls.Add(this.btnGenIns);
            this.panel7.Controls.Add(this.btnSaveErr);
            resources.ApplyResources(this.panel7, "panel7");
            this.panel7.Name = "panel7";
            // 
            // btnOk
            // 
            this.btnOk.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = false;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnGenIns
            // 
            this.btnGenIns.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.btnGenIns, "btnGenIns");
            this.btnGenIns.Name = "btnGenIns";
            this.btnGenIns.UseVisualStyleBackColor = false;
            this.btnGenIns.Click += new System.EventHandler(this.btnGenIns_Click);
            // 
            // btnSaveErr
            // 
            this.btnSaveErr.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.btnSaveErr, "btnSaveErr");
            this.btnSaveErr.Name = "btnSaveErr";
            this.btnSaveErr.UseVisualStyleBackColor = false;
            this.btnSaveErr.Click += new System.EventHandler(this.btnSaveErr_Click);
            // 
            // panel6
            // 
            resources.ApplyResources(this.panel6, "panel6");
            this.panel6.Name = "panel6";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.lsBxErr);
            this.panel3.Controls.Add(this.panel5);
            this.panel3.Controls.Add(this.panel4);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // lsBxErr
            // 
            resources.ApplyResources(this.lsBxErr, "lsBxErr");
            this.lsBxErr.FormattingEnabled = true;
            this.lsBxErr.Name = "lsBxErr";
            this.lsBxErr.SelectedIndexChanged += new System.EventHandler(this.lsBxErr_SelectedIndexChanged);
            // 
            // panel5
            // 
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.Name = "panel5";
            // 
            // panel4
            // 
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            // 
            // cntxsolution
            // 
            this.cntxsolution.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.Valueone,
            this.Valuetwo});
            this.cntxsolution.Name = "cntxsolution";
            resources.ApplyResources(this.cntxsolution, "cntxsolution");
            // 
            // Valueone
            // 
            this.Valueone.Name = "Valueone";
            resources.ApplyResources(this.Valueone, "Valueone");
            this.Valueone.Click += new System.EventHandler(this.Valueone_Click);
            // 
            // Valuetwo
            // 
            this.Valuetwo.Name = "Valuetwo";
            resources.ApplyResources(this.Valuetwo, "Valuetwo");
            this.Valuetwo.Click += new System.EventHandler(this.Valuetwo_Click);
            // 
            // ErrorWindow
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Name = "ErrorWindow";
            this.TopMost = true;
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel7.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.cntxsolution.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private Panel panel1;
        private Panel panel2;
        private Panel panel3;
        private Panel panel4;
        private Panel panel5;
        private Button btnOk;
        private Label lblErrHdr;
        private Panel panel7;
        private Panel panel6;
        private Button btnSaveErr;
        private ListBox lsBxErr;
        private ContextMenuStrip cntxsolution;
        private ToolStripMenuItem Valueone;
        private ToolStripMenuItem Valuetwo;
        private Button btnGenIns;
        private CheckBox chkMin;
        private Label label1;
    }
}
