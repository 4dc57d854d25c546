using System.Collections.Generic;
using System.Windows.Forms;
using braroMex.IXVIVEL.Utility;
using braroMex.braroMexCore.UI.UserControls;

namespace braroMex.braroMexCore.Classes
{
    partial class CommonData
    {
        #region Data members

        /// <summary>
        /// Extended links whose sheets get their row heights fitted after the filing information generated them
        /// </summary>
        public static List<string> _AdjSheetWidth = new List<string>();

        #endregion

        #region Switch errors

        /// <summary>
        /// Lists the errors of a switch (by default those the last switch instance kept) in the actions pane
        /// </summary>
        public static void DisplaySwitchInstanceError(string switchType, List<ErrorsToDisplay> errors = null)
        {
            if (errors == null)
                errors = braroMex.braroMexCore.UI.Forms.EditXbrlData._GenerateInstanceSwitchErrors;
            SwitchValidationUserControl list = new SwitchValidationUserControl();
            list.ShowErrors(switchType, errors);
            _WORKBOOK.ActionsPane.Controls.Add(list);
            // The control only shows once the document actions pane is displayed.
            _WORKBOOK.Application.DisplayDocumentActionTaskPane = true;
        }

        /// <summary>
        /// Offers to save the workbook when it has changes not saved
        /// </summary>
        public static void CheckAndPromptForSave()
        {
            if (_WORKBOOK == null || _WORKBOOK.Saved)
                return;
            // Only Yes saves. Any other answer leaves the workbook unsaved.
            if (MsgBox.Show("The workbook has changes that are not saved. Save it now?", MessageBoxIcon.Question) == DialogResult.Yes)
                _WORKBOOK.Save();
        }

        #endregion
    }
}
