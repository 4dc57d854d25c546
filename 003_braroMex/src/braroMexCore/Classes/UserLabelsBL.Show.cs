using Microsoft.Office.Interop.Excel;

namespace braroMex.braroMexCore.Classes
{
    partial class UserLabelsBL
    {
        /// <summary>
        /// Adds the user-label columns to the layouts of the sheet that lack them and puts back the labels kept in MAINSHEET
        /// (as the task pane's Show User Label does); onEdit: only the layouts that have labels kept. True when a layout got a
        /// column (the caller reads the layouts again)
        /// </summary>
        public bool ShowUserLabel(Worksheet ws, bool onEdit)
        {
            // Passes the primary user-label identifier to PlaceholderColumns.Show; onEdit is
            // handed on unchanged.
            return PlaceholderColumns.Show(ws, PlaceholderIdentifier.PrmUserLabel, onEdit);
        }
    }
}
