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
            foreach (object sheet in braroMex.braroMexCore.Classes.CommonData._WORKBOOK.Sheets)
            {
                Worksheet ws = sheet as Worksheet;
                if (ws != null && ws.Name == sheetName)
                    return ws;
            }
            return null;
        }
    }
}
