using System;
using System.Windows.Forms;

namespace braroMex.braroMexCore.UI.Forms
{
    /// <summary>
    /// Lists the progress messages of a taxonomy load; the user can close it only once the load has finished.
    /// </summary>
    public partial class ListProgress : Form
    {
        #region Data members

        /// <summary>
        /// Set when the job is over and the window may be closed
        /// </summary>
        public static bool CanClose;

        #endregion

        public ListProgress()
        {
            InitializeComponent();
            // CanClose is static, so a new window resets it; otherwise a value left true by an
            // earlier load would let this one be closed at once.
            CanClose = false;
        }

        #region Methods

        /// <summary>
        /// Adds a progress line and keeps it in view (callable from the worker thread)
        /// </summary>
        public void UpdateMethod(string message)
        {
            if (this.InvokeRequired)
            {
                // Invoke waits until the UI thread has added the line, so messages stay in the
                // order they were sent.
                this.Invoke(new Action<string>(UpdateMethod), message);
                return;
            }
            lstProgress.Items.Add(message);
            // Scrolls so the newest line is the one in view.
            lstProgress.TopIndex = lstProgress.Items.Count - 1;
        }

        private void ListProgress_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only closes with the UserClosing reason are cancelled; other reasons, such as
            // Windows shutting down, always go through.
            if (!CanClose && e.CloseReason == CloseReason.UserClosing)
                e.Cancel = true;
        }

        #endregion
    }
}
