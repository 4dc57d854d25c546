using System;
using Microsoft.Office.Interop.Excel;

namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// Changes the sheet selection brings about
    /// </summary>
    class SelectSheetCtrlHelper
    {
        #region Methods

        /// <summary>
        /// A report prepared for the first time since incorporation has no comparative period: the previous-period
        /// dates of the workbook (the cells AppConf names) are cleared
        /// </summary>
        public void HandleFirstYearIPO()
        {
            // Each of the four previous-period addresses is cleared on its own, so a workbook may
            // configure only some of them.
            foreach (string address in new[] { CommonData._APPCONFIG.PreviousStartDate, CommonData._APPCONFIG.PreviousEndDate,
                CommonData._APPCONFIG.PrevToPrevStartDate, CommonData._APPCONFIG.PrevToPrevEndDate })
            {
                // An address AppConf leaves empty is skipped instead of being split.
                if (string.IsNullOrEmpty(address))
                    continue;
                // The address has the form Sheet!Cell: the text before '!' picks the sheet and the
                // text after it picks the range.
                string[] parts = address.Split('!');
                Worksheet ws = CommonData._WORKBOOK.Sheets[parts[0]] as Worksheet;
                ws.get_Range(parts[1], Type.Missing).Value2 = string.Empty;
            }
        }

        #endregion
    }
}
