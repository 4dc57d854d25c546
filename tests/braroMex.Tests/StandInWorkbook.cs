using Microsoft.VisualStudio.Tools.Applications.Runtime;
using braroMex.braroMexCore.Classes;
using Excel = Microsoft.Office.Interop.Excel;

namespace braroMex.Tests
{
    /// <summary>
    /// One workbook of the Excel stand-in, bound to the add-in's ThisWorkbook host item as the VSTO runtime binds it
    /// (the host item can be initialized once per process: Globals keeps it).
    /// </summary>
    internal static class StandInWorkbook
    {
        private static readonly object gate = new object();

        public static ThisWorkbook Get()
        {
            // The lock stops two callers from both seeing null and each creating an Excel workbook
            // and host item. Every later call returns the one host kept in CommonData.
            lock (gate)
            {
                if (CommonData._WORKBOOK == null)
                {
                    Excel.Workbook wb = new Excel.ApplicationClass().Workbooks.Add();
                    ThisWorkbook host = new ThisWorkbook();
                    ((IStartup)host).Initialize(new WorkbookHostItemProvider(wb));
                    CommonData._WORKBOOK = host;
                    CommonData.GetLockSheetNames();
                }
                return CommonData._WORKBOOK;
            }
        }

        /// <summary>
        /// A new, empty sheet of the workbook
        /// </summary>
        public static Excel.Worksheet NewSheet(string name)
        {
            // Sheets.Add inserts before the active sheet. Setting a name already used in the
            // workbook throws, so each caller needs a name of its own.
            Excel.Worksheet ws = (Excel.Worksheet)Get().Sheets.Add();
            ws.Name = name;
            return ws;
        }
    }
}
