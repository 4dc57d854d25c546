using System;
using System.Windows.Forms;
using braroMex.braroMexCore.UI.UserControls;

namespace braroMex.braroMexCore.UI.Forms
{
    /// <summary>
    /// The taxonomy viewer: one window per loaded taxonomy, holding the viewer control (the roles and their presentation, calculation and definition trees).
    /// </summary>
    public partial class TaxonomyViewerForm : Form
    {
        #region Data members

        /// <summary>
        /// The one shared viewer window. It is rebuilt whenever it is missing or has been disposed.
        /// </summary>
        private static TaxonomyViewerForm instance;

        #endregion

        private TaxonomyViewerForm()
        {
            InitializeComponent();
            TaxonomyViewerUserControl viewer = new TaxonomyViewerUserControl();
            viewer.Dock = DockStyle.Fill;
            panelUc.Controls.Add(viewer);
        }

        #region Methods

        /// <summary>
        /// The viewer of the loaded taxonomy (created on first use)
        /// </summary>
        public static TaxonomyViewerForm GetTaxonomyViewerForm()
        {
            // A disposed form cannot be shown again, so a disposed instance is replaced rather
            // than returned.
            if (instance == null || instance.IsDisposed)
                instance = new TaxonomyViewerForm();
            return instance;
        }

        /// <summary>
        /// Drops the viewer of the previous taxonomy, so that the next one shows the taxonomy now loaded
        /// </summary>
        public static void ClearTaxonomyViewerForm()
        {
            if (instance != null && !instance.IsDisposed)
                instance.Dispose();
            // This is reset even when the window was already disposed, so the next
            // GetTaxonomyViewerForm always builds a fresh window.
            instance = null;
        }

        private void TaxonomyViewerForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The window is kept for the template generation, which reads its trees: closing only hides it.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                // Only a close by the user is cancelled. Closes for any other reason still dispose
                // the window, and GetTaxonomyViewerForm then rebuilds it.
                e.Cancel = true;
                this.Hide();
            }
        }

        #endregion
    }
}
