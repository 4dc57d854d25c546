using Microsoft.Office.Interop.Excel;

namespace braroMex.braroMexCore.Utility
{
    /// <summary>
    /// Helpers over the workbook's sheets
    /// </summary>
    public static class CommonUtilExcel
    {
        /// <summary>
        /// The worksheet of that name, or null when the workbook has none
        /// </summary>
        public static Worksheet WorkbookSheet(string sheetName)
        {
            // Sheets also holds chart sheets, and the as-cast skips them. The name comparison is
            // exact and case-sensitive.
            foreach (object sheet in braroMex.braroMexCore.Classes.CommonData._WORKBOOK.Sheets)
            {
                Worksheet ws = sheet as Worksheet;
                if (ws != null && ws.Name == sheetName)
                    return ws;
            }
            return null;
        }

        /// <summary>
        /// Deletes the worksheet of that name, without Excel's confirmation, when the workbook has it
        /// </summary>
        public static void DeleteSheet(string sheetName)
        {
            Worksheet ws = WorkbookSheet(sheetName);
            if (ws == null)
                return;
            Application app = braroMex.braroMexCore.Classes.CommonData._WORKBOOK.Application;
            // DisplayAlerts is restored in finally, so a failing Delete does not leave Excel's
            // prompts switched off.
            bool alerts = app.DisplayAlerts;
            app.DisplayAlerts = false;
            try
            {
                ws.Delete();
            }
            finally
            {
                app.DisplayAlerts = alerts;
            }
        }
    }
}
