using System.Windows.Forms;

namespace braroMex.braroMexCore.UI.Forms
{
    /// <summary>
    /// The progress window of the long jobs; VoidDelegate is the form of the jobs and handlers it runs
    /// (also the click handlers of the sheets' picture buttons, see GenerateFormat.AddControlImageButton).
    /// </summary>
    public partial class ProgressForm : Form
    {
        public delegate void VoidDelegate();

        public ProgressForm()
        {
            InitializeComponent();
        }
    }
}
