using System;
using System.Drawing;
using System.Windows.Forms;
using braroMex.IXVIVEL.Utility;

namespace braroMex.IXVIVEL.UI.Forms
{
    /// <summary>
    /// The help of a filing-information question shown beside the grid: at a point of the grid, or at a point of the screen
    /// (the help of an answer chosen in a list); it closes when it loses the focus
    /// </summary>
    public class FrmToolTipInfo : Form
    {
        #region Data members

        /// <summary>
        /// One shared window serves every grid. GetInstance builds a new one once the old one has
        /// been disposed.
        /// </summary>
        private static FrmToolTipInfo instance;

        private Label lblInfo;

        #endregion

        private FrmToolTipInfo()
        {
            InitializeComponent();
        }

        #region Methods

        public static FrmToolTipInfo GetInstance()
        {
            if (instance == null || instance.IsDisposed)
                instance = new FrmToolTipInfo();
            return instance;
        }

        /// <summary>
        /// Shows the help (nothing when it has no text) at x, y: of the grid, or of the screen when isScreenPoint
        /// </summary>
        public void LoadTooltipTextAndShow(TagHelp tagHelp, int x, int y, DataGridView dg, bool isScreenPoint)
        {
            // Help with no text hides the window, so text from the previous question never stays
            // on screen.
            if (tagHelp == null || string.IsNullOrEmpty(tagHelp.Info))
            {
                this.Hide();
                return;
            }
            this.Text = tagHelp.Title ?? string.Empty;
            lblInfo.Text = tagHelp.Info;
            // Text wraps at 360 pixels wide. The extra 16 is the label's 8-pixel padding on both
            // sides, so text measuring 300×40 gives a 316×56 client area.
            Size size = TextRenderer.MeasureText(tagHelp.Info, lblInfo.Font, new Size(360, 0), TextFormatFlags.WordBreak);
            this.ClientSize = new Size(size.Width + 16, size.Height + 16);
            // A top-level form's Location is in screen coordinates, so a grid point is converted
            // first.
            this.Location = isScreenPoint ? new Point(x, y) : dg.PointToScreen(new Point(x, y));
            // Only the first show sets the grid's form as owner. Later calls just move and resize
            // the visible window.
            if (!this.Visible)
                this.Show(dg.FindForm());
        }

        #endregion

        #region Events

        /// <summary>
        /// Hiding instead of closing keeps the instance undisposed, so it can be reused.
        /// </summary>
        private void FrmToolTipInfo_Deactivate(object sender, EventArgs e)
        {
            this.Hide();
        }

        #endregion

        #region Component

        private void InitializeComponent()
        {
            this.lblInfo = new Label();
            this.lblInfo.Dock = DockStyle.Fill;
            this.lblInfo.Padding = new Padding(8);
            this.lblInfo.BackColor = SystemColors.Info;
            this.lblInfo.ForeColor = SystemColors.InfoText;
            this.Controls.Add(this.lblInfo);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.Deactivate += new EventHandler(this.FrmToolTipInfo_Deactivate);
        }

        #endregion
    }
}
