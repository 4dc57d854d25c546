/*
 * A dialog that edits the stored prefix. The constructor fills the text box from a new
 * GenerationDetails, and Submit checks the text and either shows a message and refocuses the box
 * or saves the prefix and closes.
 */
using System;
using System.Windows.Forms;
using braroMex.braroMexCore.Classes;

namespace braroMex.braroMexCore.UI.Forms
{
    public partial class TaxPrfNs : Form
    {
        GenerationDetails oGenerationDetails=new GenerationDetails();
        public TaxPrfNs()
        {
            InitializeComponent();
            txtPrefix.Text = oGenerationDetails.Prefix;
        }

        private void btnSubmit_Click(object sender, EventArgs e)
        {
            string _text = txtPrefix.Text.ToUpper();
            // Every upper-cased character must be 65 to 90, the ASCII codes for A to Z. So "ab1"
            // fails on '1', and spaces and digits are rejected.
            for (int i = 0; i < _text.Length; i++)
            {
                int _char=_text[i];
                if (_char < 65 || _char > 90)
                {
                    MessageBox.Show("Found invalid character '" + _text[i] + "' in prefix text");
                    txtPrefix.Focus();
                    return;
                }
            }
            // The length must be 2 to 10 characters; for example, "A" is refused and "AB" passes.
            if (_text.Length < 2)
            {
                MessageBox.Show("Prefix must be atleast of 2 characters");
                txtPrefix.Focus();
            }
            else if(_text.Length>10)
            {
                MessageBox.Show("Prefix length cannot be more than 10 characters");
                txtPrefix.Focus();
            }
            else {

                // The prefix is saved in lower case, and the namespace, scheme and schema file
                // name are cleared before WriteGenerationDetails is called.
                oGenerationDetails.Prefix = txtPrefix.Text.ToLower();
                oGenerationDetails.Namespace = "";
                oGenerationDetails.Scheme = "";
                oGenerationDetails.SchemaFileName = "";
                oGenerationDetails.WriteGenerationDetails();
                Close();
            }        
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
