using System;
using System.Windows.Forms;
using braroMex.braroMexCore.Classes;

namespace braroMex.braroMexCore.UI.Forms
{
    /// <summary>
    /// The portal's validation result of the uploaded XBRL file. UrlRcopy keeps the address of the review copy the
    /// result names (AckUpload downloads it); with a review copy the result can go on to AckUpload.
    /// </summary>
    public partial class NewValidationWindow : Form
    {
        /// <summary>
        /// The review copy of the last validation result shown
        /// </summary>
        public static string UrlRcopy { get; private set; }

        public NewValidationWindow(ReturnValidationResult result)
        {
            InitializeComponent();
            txtResult.Text = result.ResultText;
            // This is static, so every window constructed overwrites it. AckUpload reads the
            // latest value, which may not be this window's.
            UrlRcopy = result.ReviewCopyUrl;
            // Without a review copy address, AckUpload cannot be reached from this window.
            btnAcknowledge.Enabled = !string.IsNullOrEmpty(UrlRcopy);
        }

        #region Methods

        private void btnAcknowledge_Click(object sender, EventArgs e)
        {
            // The using block disposes the modal form once it has closed.
            using (AckUpload ack = new AckUpload())
            {
                ack.ShowDialog(this);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #endregion
    }
}
