using System;
using System.Windows.Forms;

namespace braroMex.braroMexCore.UI.Forms
{
    /// <summary>
    /// The progress window of the long jobs; VoidDelegate is the form of the jobs and handlers it runs
    /// (also the click handlers of the sheets' picture buttons, see GenerateFormat.AddControlImageButton).
    /// RunProgressForm shows the window (title, caption, message and the action under way), runs the job once the window
    /// is on screen and closes it when the job returns; the job finds the window through ActiveInstance.
    /// </summary>
    public partial class ProgressForm : Form
    {
        public delegate void VoidDelegate();

        #region Data members

        /// <summary>
        /// The window on screen; set only while RunProgressForm is inside ShowDialog.
        /// </summary>
        private static ProgressForm activeInstance;
        private readonly VoidDelegate work;

        #endregion

        public ProgressForm(VoidDelegate work, string actionName, string title, string message, string caption)
        {
            InitializeComponent();
            this.work = work;
            this.Text = title;
            lblCaption.Text = caption;
            lblMessage.Text = message;
            lblAction.Text = actionName;
        }

        #region Methods

        /// <summary>
        /// The progress window on screen, or null
        /// </summary>
        public static ProgressForm ActiveInstance()
        {
            return activeInstance;
        }

        /// <summary>
        /// Shows the window and runs the job; returns when the job is done
        /// </summary>
        public void RunProgressForm()
        {
            // Set before ShowDialog because the job runs from the Shown handler and finds the
            // window through ActiveInstance.
            activeInstance = this;
            try
            {
                this.ShowDialog();
            }
            finally
            {
                // Cleared only if it still points here, so a progress window the job opened does
                // not lose its own entry.
                if (activeInstance == this)
                    activeInstance = null;
            }
        }

        private void ProgressForm_Shown(object sender, EventArgs e)
        {
            // Paints the captions before the job takes over the UI thread.
            this.Refresh();
            try
            {
                work();
            }
            finally
            {
                // The job may already have closed the window, so the window is closed again only
                // if it is still open.
                if (!this.IsDisposed && this.Visible)
                    this.Close();
            }
        }

        #endregion
    }
}
