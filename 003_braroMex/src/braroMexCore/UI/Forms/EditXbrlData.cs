using System;
using System.Windows.Forms;
using TaxonomyLoader;

namespace braroMex.braroMexCore.UI.Forms
{
    /// <summary>
    /// Opens an XBRL instance document to take its data back into the workbook. It reads the instance and shows what it holds
    /// (taxonomy, contexts, units, facts); the import into the sheets is PriorYearData's job.
    /// </summary>
    public partial class EditXbrlData : Form
    {
        #region Data members

        /// <summary>
        /// One window is reused; a new one is made only after the last was disposed.
        /// </summary>
        private static EditXbrlData activeInstance;

        #endregion

        /// <summary>
        /// Private so that windows are only made through GetActiveInstance.
        /// </summary>
        private EditXbrlData()
        {
            InitializeComponent();
        }

        #region Methods

        public static EditXbrlData GetActiveInstance()
        {
            // A disposed form cannot be shown again, so it is replaced rather than returned.
            if (activeInstance == null || activeInstance.IsDisposed)
                activeInstance = new EditXbrlData();
            return activeInstance;
        }

        private void btnOpen_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog { Title = "Select an XBRL instance document", Filter = "XBRL instance (*.xml;*.xbrl)|*.xml;*.xbrl" };
            if (dialog.ShowDialog() != DialogResult.OK)
                return;
            // Cleared only after a file is chosen, so cancelling the dialog keeps the last report.
            lstContent.Items.Clear();
            InstanceData instance = new InstanceClass().ReadInstance(dialog.FileName);
            // A null result is reported as not an instance, and the list then holds only that
            // line.
            if (instance == null)
            {
                lstContent.Items.Add("The file is not an XBRL instance document.");
                return;
            }
            lstContent.Items.Add("File: " + dialog.FileName);
            // One line per schema reference; none if the instance has none.
            foreach (string schema in instance.SchemaRef)
                lstContent.Items.Add("Taxonomy: " + schema);
            lstContent.Items.Add("Contexts: " + instance.insCtxs.Count);
            lstContent.Items.Add("Units: " + instance.insUns.Count);
            lstContent.Items.Add("Facts: " + instance.insEls.Count);
            lstContent.Items.Add("Footnotes: " + instance.insFns.Count);
        }

        #endregion
    }
}
