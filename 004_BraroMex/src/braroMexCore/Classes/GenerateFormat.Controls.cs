using System;
using System.IO;
using braroMex.braroMexCore.UI.Forms;
using Microsoft.Office.Interop.Excel;

namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// The picture buttons of the sheets (Introduction, toolbox, help, legend) and the combined-date headers of related layouts
    /// </summary>
    partial class GenerateFormat
    {
        #region Picture buttons

        /// <summary>
        /// Places a picture button on the sheet (a picture box of the sheet's host item, made for a sheet added at run time) that runs onClick when clicked.
        /// A button of that name already on the sheet is replaced.
        /// </summary>
        private void AddControlImageButton(string imagePath, string name, double left, double top, double width, double height, Worksheet ws, ProgressForm.VoidDelegate onClick)
        {
            Microsoft.Office.Tools.Excel.Worksheet host = Microsoft.Office.Tools.Excel.Worksheet.GetVstoObject(ws);
            if (host.Controls.Contains(name))
                host.Controls.Remove(name);
            Microsoft.Office.Tools.Excel.Controls.PictureBox button = host.Controls.AddPictureBox(left, top, width, height, name);
            imagePath = imagePath.Replace('\\', Path.DirectorySeparatorChar);
            if (File.Exists(imagePath))
                button.Image = System.Drawing.Image.FromFile(imagePath);
            button.Cursor = System.Windows.Forms.Cursors.Hand;
            button.Click += (sender, e) => onClick();
        }

        #endregion

        #region Combined dates

        /// <summary>
        /// Writes the formulas of the combined-date headers (#STDTENDTDATE#) of a layout
        /// </summary>
        internal void WriteCombineDateFormula(ref Worksheet ws, LayoutDetails lyt, string extendedLink)
        {
            foreach (Placeholder plc in lyt.Placeholders.FindAll(p => p.PlaceholderId == PlaceholderIdentifier.StartEndDate))
            {
                SetCombineDateFormula(ref ws, plc, lyt, extendedLink);
            }
        }

        #endregion
    }
}
