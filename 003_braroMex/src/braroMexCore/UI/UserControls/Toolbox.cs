using System.Collections.Generic;
using System.Windows.Forms;
using braroMex.braroMexCore.Classes;

namespace braroMex.braroMexCore.UI.UserControls
{
    /// <summary>
    /// The toolbox part of the actions pane
    /// </summary>
    public static class Toolbox
    {
        /// <summary>
        /// Takes the toolbox off the actions pane (before another pane, e.g. the sheet selector, is shown)
        /// </summary>
        public static void DeleteFromActionPane()
        {
            List<Control> toolboxes = new List<Control>();
            foreach (Control control in CommonData._WORKBOOK.ActionsPane.Controls)
            {
                if (control is StandardToolBox)
                    toolboxes.Add(control);
            }
            foreach (Control control in toolboxes)
                CommonData._WORKBOOK.ActionsPane.Controls.Remove(control);
        }
    }
}
