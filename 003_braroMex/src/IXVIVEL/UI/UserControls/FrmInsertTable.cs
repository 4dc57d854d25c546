using System;
using System.Windows.Forms;
using TXTextControl;

namespace braroMex.IXVIVEL.UI.UserControls
{
    /// <summary>
    /// Inserts a table of the rows and columns chosen at the editor's input position
    /// </summary>
    public partial class FrmInsertTable : Form
    {
        private readonly TextControl editor;

        public FrmInsertTable(TextControl editor)
        {
            InitializeComponent();
            this.editor = editor;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Both spinners are limited to 1–100, so the casts always give a valid size. The form
            // closes whether or not the table was added.
            if (!editor.Tables.Add((int)numRows.Value, (int)numColumns.Value))
                MessageBox.Show("A table cannot be inserted here.", "Insert table", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            this.Close();
        }
    }
}
