using System.Windows.Forms;
using braroMex.braroMexCore.Classes;

namespace braroMex.braroMexCore.UI.UserControls
{
    /// <summary>
    /// The actions-pane list of the errors found when the view (full/minimum) or the scoping answers were switched.
    /// While it is shown, the sheet commands ask before going on.
    /// </summary>
    public partial class SwitchValidationUserControl : UserControl
    {
        public SwitchValidationUserControl()
        {
            InitializeComponent();
        }

        #region Methods

        /// <summary>
        /// True when no switch-validation list is shown, or when the user chooses to go on (the list is then closed)
        /// </summary>
        public static bool ToContinueFromSwitchViewValidationWindow()
        {
            if (CommonData._WORKBOOK == null)
                return true;
            SwitchValidationUserControl shown = null;
            foreach (Control control in CommonData._WORKBOOK.ActionsPane.Controls)
            {
                if (control is SwitchValidationUserControl && control.Visible)
                    shown = (SwitchValidationUserControl)control;
            }
            if (shown == null || shown.lstErrors.Items.Count == 0)
                return true;
            if (MessageBox.Show("The errors of the last view switch are still listed. Continue and close the list?", "braroMex",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return false;
            CommonData._WORKBOOK.ActionsPane.Controls.Remove(shown);
            return true;
        }

        #endregion
    }
}
