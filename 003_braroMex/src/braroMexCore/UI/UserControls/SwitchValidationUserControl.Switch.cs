using System.Collections.Generic;
using braroMex.braroMexCore.Classes;

namespace braroMex.braroMexCore.UI.UserControls
{
    /// <summary>
    /// The errors of a switch of the filing information (taxonomy, nature of statements, statements dropped) or of a migration,
    /// listed in the actions pane
    /// </summary>
    public partial class SwitchValidationUserControl
    {
        #region Data members

        /// <summary>
        /// The user chose to go on with the switch from the list of its errors: the screens do not ask again
        /// </summary>
        public static bool IsSwitchValidationContinue = false;

        /// <summary>
        /// What was switched (SwitchValidationData.ErrScoping...Switch / ErrMigrationSwitch)
        /// </summary>
        internal string SwitchType;

        #endregion

        #region Methods

        /// <summary>
        /// Lists what was switched and each error with the cells it is about
        /// </summary>
        internal void ShowErrors(string switchType, List<ErrorsToDisplay> errors)
        {
            SwitchType = switchType;
            lstErrors.Items.Clear();
            lstErrors.Items.Add(GetSwitchTitle(switchType));
            if (errors == null)
                return;
            foreach (ErrorsToDisplay error in errors)
            {
                lstErrors.Items.Add(error.errorType + ": " + error.errorMesg);
                if (error.lstEleLink == null)
                    continue;
                foreach (ErrorElementLinks link in error.lstEleLink)
                {
                    lstErrors.Items.Add("    " + link.linkelementExcelAddr + " " + link.linkelementLabel + " = " + link.linkelementVal);
                }
            }
        }

        private static string GetSwitchTitle(string switchType)
        {
            switch (switchType)
            {
                case SwitchValidationData.ErrScopingTaxonomySwitch:
                    return "The data could not be retained for the new taxonomy:";
                case SwitchValidationData.ErrScopingNatureSwitch:
                    return "The data could not be retained for the new nature of the financial statements:";
                case SwitchValidationData.ErrScopingStatementSwitch:
                    return "The data could not be retained when the statements changed:";
                case SwitchValidationData.ErrMigrationSwitch:
                    return "The data could not be migrated:";
                default:
                    return "The data could not be retained:";
            }
        }

        #endregion
    }
}
