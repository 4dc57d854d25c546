using System;
using System.Collections.Generic;
using System.Windows.Forms;
using braroMex.braroMexCore.Classes;
using Microsoft.Office.Interop.Excel;

namespace braroMex.braroMexCore.UI.Forms
{
    /// <summary>
    /// The company's own labels for the domain members of a layout column or row. A user-label cell holds one label per
    /// domain member of its column (row), separated by s_Lbl; a label set here is written to every cell of that member.
    /// </summary>
    public partial class AddUserLabel : System.Windows.Forms.Form
    {
        #region Data members

        /// <summary>
        /// Separates the labels of the domain members in a user-label cell
        /// </summary>
        public static char s_Lbl = '|';

        private Worksheet ws;
        private LayoutDetails lytDet;
        private Placeholder usrLblPlc;
        private List<DomainElement> domains = new List<DomainElement>();

        #endregion

        public AddUserLabel()
        {
            InitializeComponent();
        }

        #region Methods

        /// <summary>
        /// Reads the domain members of the user-label cell and their labels; shows them for editing when show is set.
        /// Returns false when the cell's column (row) has no domain member.
        /// </summary>
        public bool FillDetails(string column, int row, ref Worksheet ws, ref LayoutDetails lytDet, ref Placeholder usrLblPlc, bool show)
        {
            this.ws = ws;
            this.lytDet = lytDet;
            this.usrLblPlc = usrLblPlc;
            // A horizontal placeholder takes its members from the top dimension of its column;
            // otherwise they come from the left dimension of its row.
            domains = lytDet.IsPlaceholderHorizontal(usrLblPlc)
                ? GetPlaceholderValue.GetTopDimensionDomainForCell(column, lytDet.TablePlaceholder.StartRow, ref ws, ref lytDet)
                : GetPlaceholderValue.GetLftDimenstionDomainForCell(lytDet.TablePlaceholder.StartCol, row, ref ws, ref lytDet);
            if (domains == null || domains.Count == 0)
                return false;

            string cellValue = Convert.ToString(ws.get_Range(column + row, Type.Missing).Value2);
            // Labels pair with members by position. For example, "Sales|Cost" with three members
            // leaves the third blank, and extra labels are dropped.
            string[] labels = string.IsNullOrEmpty(cellValue) ? new string[0] : cellValue.Split(s_Lbl);
            dgLabels.Rows.Clear();
            for (int i = 0; i < domains.Count; i++)
            {
                dgLabels.Rows.Add(domains[i].LabelValue, i < labels.Length ? labels[i] : string.Empty);
            }
            // Labels are written only when the dialog is shown and closed with OK. Otherwise the
            // caller decides whether to call UpdateUserLabels.
            if (show && this.ShowDialog() == DialogResult.OK)
                UpdateUserLabels();
            return true;
        }

        /// <summary>
        /// Writes each label entered to all the cells of its domain member in the layout
        /// </summary>
        public void UpdateUserLabels()
        {
            UserLabelsBL bl = new UserLabelsBL();
            for (int i = 0; i < domains.Count && i < dgLabels.Rows.Count; i++)
            {
                string label = Convert.ToString(dgLabels.Rows[i].Cells[1].Value);
                // An empty label is skipped, so clearing a row in the grid leaves the existing
                // label in the layout unchanged.
                if (!string.IsNullOrEmpty(label))
                    bl.SetUserLabel(ref ws, ref lytDet, domains[i].DomHref, label, ref usrLblPlc);
            }
        }

        #endregion
    }
}
