namespace braroMex.IXVIVEL.UI.Forms
{
    partial class FrmScopingQuestion
    {
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelBottomButton;
        public System.Windows.Forms.DataGridView dgMainQuestion;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.Panel pnlImageLoader;
        private System.Windows.Forms.Label lblImageLoader;
        public System.Windows.Forms.Button btnSubMainSubmit;
        private System.Windows.Forms.ProgressBar progressBarTaxonomyLoading;
        public System.Windows.Forms.Button btnMainSubmit;
        private System.Windows.Forms.DataGridViewTextBoxColumn FilingInformation;
        private System.Windows.Forms.DataGridViewTextBoxColumn Values;
        public System.Windows.Forms.DataGridView dgSubQuestion;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private System.Windows.Forms.ErrorProvider errorDatagrid;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle11 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle12 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle13 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle14 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle15 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle16 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmScopingQuestion));
            this.dgSubQuestion = new System.Windows.Forms.DataGridView();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tableLayoutPanelBottomButton = new System.Windows.Forms.TableLayoutPanel();
            this.btnSubMainSubmit = new System.Windows.Forms.Button();
            this.pnlImageLoader = new System.Windows.Forms.Panel();
            this.lblImageLoader = new System.Windows.Forms.Label();
            this.progressBarTaxonomyLoading = new System.Windows.Forms.ProgressBar();
            this.dgMainQuestion = new System.Windows.Forms.DataGridView();
            this.FilingInformation = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Values = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnMainSubmit = new System.Windows.Forms.Button();
            this.errorDatagrid = new System.Windows.Forms.ErrorProvider(this.components);
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dgSubQuestion)).BeginInit();
            this.tableLayoutPanelBottomButton.SuspendLayout();
            this.pnlImageLoader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgMainQuestion)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorDatagrid)).BeginInit();
            this.SuspendLayout();
            // 
            // dgSubQuestion
            // 
            this.dgSubQuestion.AllowUserToAddRows = false;
            this.dgSubQuestion.AllowUserToDeleteRows = false;
            this.dgSubQuestion.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgSubQuestion.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dgSubQuestion.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.dgSubQuestion.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgSubQuestion.BackgroundColor = System.Drawing.Color.WhiteSmoke;
            this.dgSubQuestion.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgSubQuestion.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgSubQuestion.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dgSubQuestion.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgSubQuestion.ColumnHeadersVisible = false;
            this.dgSubQuestion.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataGridViewTextBoxColumn3,
            this.dataGridViewTextBoxColumn4});
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.Gainsboro;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgSubQuestion.DefaultCellStyle = dataGridViewCellStyle3;
            this.dgSubQuestion.GridColor = System.Drawing.Color.LightBlue;
            this.dgSubQuestion.Location = new System.Drawing.Point(17, 327);
            this.dgSubQuestion.Margin = new System.Windows.Forms.Padding(4);
            this.dgSubQuestion.Name = "dgSubQuestion";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgSubQuestion.RowHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.dgSubQuestion.RowHeadersVisible = false;
            dataGridViewCellStyle5.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.Color.Gainsboro;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgSubQuestion.RowsDefaultCellStyle = dataGridViewCellStyle5;
            this.dgSubQuestion.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.dgSubQuestion.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgSubQuestion.Size = new System.Drawing.Size(956, 299);
            this.dgSubQuestion.TabIndex = 2;
            this.dgSubQuestion.Tag = "";
            this.dgSubQuestion.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgQuestion_CellValueChanged);
            this.dgSubQuestion.MouseDown += new System.Windows.Forms.MouseEventHandler(this.DataGridView_MouseDown);
            this.dgSubQuestion.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dgSubQuestion_EditingControlShowing);
            this.dgSubQuestion.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgQuestion_CellEnter);
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewTextBoxColumn3.DefaultCellStyle = dataGridViewCellStyle6;
            this.dataGridViewTextBoxColumn3.FillWeight = 600F;
            this.dataGridViewTextBoxColumn3.HeaderText = "Filing Information";
            this.dataGridViewTextBoxColumn3.MinimumWidth = 600;
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.ReadOnly = true;
            this.dataGridViewTextBoxColumn3.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.dataGridViewTextBoxColumn3.Width = 600;
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle7.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewTextBoxColumn4.DefaultCellStyle = dataGridViewCellStyle7;
            this.dataGridViewTextBoxColumn4.FillWeight = 150F;
            this.dataGridViewTextBoxColumn4.HeaderText = "Values";
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // tableLayoutPanelBottomButton
            // 
            this.tableLayoutPanelBottomButton.ColumnCount = 4;
            this.tableLayoutPanelBottomButton.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 237F));
            this.tableLayoutPanelBottomButton.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelBottomButton.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 90F));
            this.tableLayoutPanelBottomButton.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 12F));
            this.tableLayoutPanelBottomButton.Controls.Add(this.btnSubMainSubmit, 2, 0);
            this.tableLayoutPanelBottomButton.Controls.Add(this.pnlImageLoader, 1, 0);
            this.tableLayoutPanelBottomButton.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tableLayoutPanelBottomButton.Location = new System.Drawing.Point(0, 633);
            this.tableLayoutPanelBottomButton.Name = "tableLayoutPanelBottomButton";
            this.tableLayoutPanelBottomButton.RowCount = 1;
            this.tableLayoutPanelBottomButton.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelBottomButton.Size = new System.Drawing.Size(988, 31);
            this.tableLayoutPanelBottomButton.TabIndex = 3;
            // 
            // btnSubMainSubmit
            // 
            this.btnSubMainSubmit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnSubMainSubmit.Enabled = false;
            this.btnSubMainSubmit.Location = new System.Drawing.Point(889, 3);
            this.btnSubMainSubmit.Name = "btnSubMainSubmit";
            this.btnSubMainSubmit.Size = new System.Drawing.Size(84, 25);
            this.btnSubMainSubmit.TabIndex = 4;
            this.btnSubMainSubmit.Text = "Proceed";
            this.btnSubMainSubmit.UseVisualStyleBackColor = true;
            this.btnSubMainSubmit.Click += new System.EventHandler(this.btnSubMainSubmit_Click);
            // 
            // pnlImageLoader
            // 
            this.pnlImageLoader.BackColor = System.Drawing.Color.Transparent;
            this.pnlImageLoader.Controls.Add(this.lblImageLoader);
            this.pnlImageLoader.Controls.Add(this.progressBarTaxonomyLoading);
            this.pnlImageLoader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlImageLoader.Location = new System.Drawing.Point(240, 3);
            this.pnlImageLoader.Name = "pnlImageLoader";
            this.pnlImageLoader.Size = new System.Drawing.Size(643, 25);
            this.pnlImageLoader.TabIndex = 6;
            this.pnlImageLoader.Visible = false;
            // 
            // lblImageLoader
            // 
            this.lblImageLoader.BackColor = System.Drawing.Color.Transparent;
            this.lblImageLoader.Dock = System.Windows.Forms.DockStyle.Right;
            this.lblImageLoader.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblImageLoader.ForeColor = System.Drawing.Color.Black;
            this.lblImageLoader.Location = new System.Drawing.Point(36, 0);
            this.lblImageLoader.Name = "lblImageLoader";
            this.lblImageLoader.Size = new System.Drawing.Size(307, 25);
            this.lblImageLoader.TabIndex = 6;
            this.lblImageLoader.Text = "Loading Taxonomy.. Please wait. ";
            this.lblImageLoader.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblImageLoader.UseCompatibleTextRendering = true;
            // 
            // progressBarTaxonomyLoading
            // 
            this.progressBarTaxonomyLoading.Dock = System.Windows.Forms.DockStyle.Right;
            this.progressBarTaxonomyLoading.Location = new System.Drawing.Point(343, 0);
            this.progressBarTaxonomyLoading.Name = "progressBarTaxonomyLoading";
            this.progressBarTaxonomyLoading.Size = new System.Drawing.Size(300, 25);
            this.progressBarTaxonomyLoading.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.progressBarTaxonomyLoading.TabIndex = 7;
            this.progressBarTaxonomyLoading.Visible = false;
            // 
            // dgMainQuestion
            // 
            this.dgMainQuestion.AllowUserToAddRows = false;
            this.dgMainQuestion.AllowUserToDeleteRows = false;
            this.dgMainQuestion.AllowUserToResizeRows = false;
            dataGridViewCellStyle8.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle8.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgMainQuestion.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle8;
            this.dgMainQuestion.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.dgMainQuestion.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgMainQuestion.BackgroundColor = System.Drawing.Color.WhiteSmoke;
            this.dgMainQuestion.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle9.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle9.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle9.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle9.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle9.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgMainQuestion.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle9;
            this.dgMainQuestion.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgMainQuestion.ColumnHeadersVisible = false;
            this.dgMainQuestion.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.FilingInformation,
            this.Values});
            dataGridViewCellStyle10.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle10.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle10.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle10.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle10.SelectionBackColor = System.Drawing.Color.Gainsboro;
            dataGridViewCellStyle10.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle10.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgMainQuestion.DefaultCellStyle = dataGridViewCellStyle10;
            this.dgMainQuestion.GridColor = System.Drawing.Color.LightBlue;
            this.dgMainQuestion.Location = new System.Drawing.Point(17, 13);
            this.dgMainQuestion.Margin = new System.Windows.Forms.Padding(4);
            this.dgMainQuestion.Name = "dgMainQuestion";
            dataGridViewCellStyle11.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle11.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle11.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle11.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle11.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle11.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle11.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgMainQuestion.RowHeadersDefaultCellStyle = dataGridViewCellStyle11;
            this.dgMainQuestion.RowHeadersVisible = false;
            dataGridViewCellStyle12.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle12.SelectionBackColor = System.Drawing.Color.Gainsboro;
            dataGridViewCellStyle12.SelectionForeColor = System.Drawing.Color.Black;
            dataGridViewCellStyle12.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgMainQuestion.RowsDefaultCellStyle = dataGridViewCellStyle12;
            this.dgMainQuestion.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgMainQuestion.Size = new System.Drawing.Size(956, 264);
            this.dgMainQuestion.TabIndex = 0;
            this.dgMainQuestion.Tag = "";
            this.dgMainQuestion.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgQuestion_CellValueChanged);
            this.dgMainQuestion.MouseDown += new System.Windows.Forms.MouseEventHandler(this.DataGridView_MouseDown);
            this.dgMainQuestion.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgQuestion_CellEnter);
            // 
            // FilingInformation
            // 
            this.FilingInformation.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            dataGridViewCellStyle13.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.FilingInformation.DefaultCellStyle = dataGridViewCellStyle13;
            this.FilingInformation.FillWeight = 540F;
            this.FilingInformation.HeaderText = "Filing Information";
            this.FilingInformation.MinimumWidth = 600;
            this.FilingInformation.Name = "FilingInformation";
            this.FilingInformation.ReadOnly = true;
            this.FilingInformation.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.FilingInformation.Width = 600;
            // 
            // Values
            // 
            this.Values.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle14.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.Values.DefaultCellStyle = dataGridViewCellStyle14;
            this.Values.FillWeight = 150F;
            this.Values.HeaderText = "Values";
            this.Values.Name = "Values";
            this.Values.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // btnMainSubmit
            // 
            this.btnMainSubmit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnMainSubmit.BackColor = System.Drawing.Color.Transparent;
            this.btnMainSubmit.Location = new System.Drawing.Point(897, 290);
            this.btnMainSubmit.Name = "btnMainSubmit";
            this.btnMainSubmit.Size = new System.Drawing.Size(76, 26);
            this.btnMainSubmit.TabIndex = 1;
            this.btnMainSubmit.Text = "Next";
            this.btnMainSubmit.UseVisualStyleBackColor = false;
            this.btnMainSubmit.Click += new System.EventHandler(this.btnMainSubmit_Click);
            // 
            // errorDatagrid
            // 
            this.errorDatagrid.ContainerControl = this;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle15.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewTextBoxColumn1.DefaultCellStyle = dataGridViewCellStyle15;
            this.dataGridViewTextBoxColumn1.FillWeight = 310F;
            this.dataGridViewTextBoxColumn1.HeaderText = "Filing Information";
            this.dataGridViewTextBoxColumn1.MinimumWidth = 600;
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle16.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewTextBoxColumn2.DefaultCellStyle = dataGridViewCellStyle16;
            this.dataGridViewTextBoxColumn2.FillWeight = 150F;
            this.dataGridViewTextBoxColumn2.HeaderText = "Values";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // FrmScopingQuestion
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.GhostWhite;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(988, 664);
            this.Controls.Add(this.btnMainSubmit);
            this.Controls.Add(this.dgMainQuestion);
            this.Controls.Add(this.dgSubQuestion);
            this.Controls.Add(this.tableLayoutPanelBottomButton);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FrmScopingQuestion";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "BizFinˣ Preparation Tool ";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.FrmScopingQuestion_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmScopingQuestion_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.dgSubQuestion)).EndInit();
            this.tableLayoutPanelBottomButton.ResumeLayout(false);
            this.pnlImageLoader.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgMainQuestion)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorDatagrid)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
