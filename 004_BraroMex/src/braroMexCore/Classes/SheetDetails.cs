using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Microsoft.Office.Interop.Excel;

namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// A template sheet: its identity and extended link, kept in the sheet's information cell (A1, a hidden column)
    /// in the form SheetID:~:ExtendedLink:~:MandatoryOption:~:IsActive:~:MinimumTagStatus, as a layout keeps its own
    /// (LayoutDetails.WriteLayoutInformation), and the layouts on it.
    /// </summary>
    public class SheetDetails
    {
        #region Attributes

        /// <summary>
        /// A1 holds the information string, not sheet content.
        /// </summary>
        private const string InfoCell = "A1";
        private const string Delimiter = ":~:";

        public string SheetID { get; set; }

        public string SheetName { get; set; }

        public string ExtendedLink { get; set; }

        public string MandatoryOption { get; set; }

        public bool IsActive { get; set; }

        /// <summary>
        /// "None" for a sheet in the full view, "Minimum" for one in the minimum-tagging view
        /// </summary>
        public string MinimumTagStatus { get; set; }

        /// <summary>
        /// The layouts of the sheet (a field: callers pass it by ref)
        /// </summary>
        public List<LayoutDetails> Layouts;

        #endregion

        #region Constructors

        public SheetDetails()
        {
            Layouts = new List<LayoutDetails>();
        }

        /// <summary>
        /// Reads the information of the named sheet; a sheet without it (or a missing sheet) gives an empty SheetID
        /// </summary>
        public SheetDetails(string sheetName) : this()
        {
            SheetName = sheetName;
            Worksheet ws = null;
            try
            {
                ws = CommonData._WORKBOOK.Sheets[sheetName] as Worksheet;
            }
            catch
            {
                // Sheets[] throws for a name the workbook lacks. Catching it leaves SheetID unset
                // (null) instead of failing construction.
                ws = null;
            }
            if (ws != null)
                ReadSheetInformation(ws);
        }

        #endregion

        #region Methods

        private void ReadSheetInformation(Worksheet ws)
        {
            object value = ws.get_Range(InfoCell, Type.Missing).Value2;
            if (value == null)
                return;
            // ":~:" holds no regex metacharacters, so the split is literal. A field containing
            // ":~:" would shift the later fields.
            string[] info = Regex.Split(value.ToString(), Delimiter);
            // With fewer than four fields nothing is set. A four-field cell gets MinimumTagStatus
            // "None" below.
            if (info.Length < 4)
                return;
            SheetID = info[0];
            ExtendedLink = info[1];
            MandatoryOption = info[2];
            bool active;
            // Any text that is not a boolean reads as inactive.
            IsActive = Boolean.TryParse(info[3], out active) && active;
            MinimumTagStatus = info.Length > 4 ? info[4] : "None";
        }

        /// <summary>
        /// Writes the sheet information into its information cell
        /// </summary>
        /// <param name="ws">the sheet</param>
        /// <param name="isMinimumView">true when the sheet is shown in the minimum-tagging view</param>
        public void WriteSheetInformation(ref Worksheet ws, bool isMinimumView)
        {
            // A full-view write keeps an existing "Minimum" status, and only an empty status
            // becomes "None".
            if (isMinimumView)
                MinimumTagStatus = "Minimum";
            else if (string.IsNullOrEmpty(MinimumTagStatus))
                MinimumTagStatus = "None";
            // IsActive concatenates as "True" or "False", which Boolean.TryParse reads back. For
            // example: "S1:~:link:~:M:~:True:~:None".
            ws.get_Range(InfoCell, Type.Missing).Value2 = SheetID + Delimiter + ExtendedLink + Delimiter + MandatoryOption +
                Delimiter + IsActive + Delimiter + MinimumTagStatus;
        }

        #endregion
    }
}
