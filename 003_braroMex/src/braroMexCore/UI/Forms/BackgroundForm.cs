using System;
using System.Windows.Forms;

namespace braroMex.braroMexCore.UI.Forms
{
    /// <summary>
    /// A small "please wait" window shown while a job runs: the job starts once the window is on screen and the
    /// window closes when the job calls CloseBackgroundForm (or when the job returns).
    /// </summary>
    public partial class BackgroundForm : Form
    {
        #region Data members

        /// <summary>
        /// The window the static SetLabel and CloseBackgroundForm act on; it is set only while
        /// RunBackgroundForm is inside ShowDialog.
        /// </summary>
        private static BackgroundForm activeInstance;
        private readonly Action work;

        #endregion

        #region Constructor

        public BackgroundForm(Action work, string message)
        {
            InitializeComponent();
            this.work = work;
            this.lblMessage.Text = message;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Shows the window and runs the job; returns when the job is done
        /// </summary>
        public void RunBackgroundForm()
        {
            // Set before ShowDialog because the job runs from the Shown handler and reaches this
            // window only through the static methods.
            activeInstance = this;
            try
            {
                this.ShowDialog();
            }
            finally
            {
                // Cleared only if it still points here, so a window opened later by the job keeps
                // its own entry.
                if (activeInstance == this)
                    activeInstance = null;
            }
        }

        /// <summary>
        /// Changes the message of the window on screen
        /// </summary>
        public static void SetLabel(string message)
        {
            BackgroundForm form = activeInstance;
            if (form == null || form.IsDisposed)
                return;
            form.lblMessage.Text = message;
            // The job runs on the UI thread, so without Refresh the new text would not be painted
            // until it returns.
            form.lblMessage.Refresh();
        }

        /// <summary>
        /// Closes the window on screen
        /// </summary>
        public static void CloseBackgroundForm()
        {
            BackgroundForm form = activeInstance;
            if (form == null || form.IsDisposed)
                return;
            form.Close();
        }

        private void BackgroundForm_Shown(object sender, EventArgs e)
        {
            // Paints the message before the job takes over the UI thread.
            this.Refresh();
            try
            {
                work();
            }
            finally
            {
                // The job may already have closed the window through CloseBackgroundForm, so the
                // window is closed again only if it is still open.
                if (!this.IsDisposed && this.Visible)
                    this.Close();
            }
        }

        #endregion
    }
}
