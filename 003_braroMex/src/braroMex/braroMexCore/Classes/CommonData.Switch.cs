using System.Collections.Generic;
using braroMex.braroMexCore.UI.UserControls;

namespace braroMex.braroMexCore.Classes
{
    partial class CommonData
    {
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
            _WORKBOOK.Application.DisplayDocumentActionTaskPane = true;
        }

        #endregion
    }
}
