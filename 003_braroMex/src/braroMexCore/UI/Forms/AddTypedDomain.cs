/*
 * Dialog that collects one domain value per layout dimension and writes the values into the
 * worksheet. The constructor gets the dimensions and their members through TypedMembers and builds
 * a one-row grid with one column per dimension label. Double-clicking a cell offers member
 * choices, a generated number or free text. Apply validates the typed entries, hands the
 * DomainElement list to SetTypedDomainInLayout, then writes the grid's displayed values into the
 * resulting row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using braroMex.braroMexCore.Classes;
using TaxonomyLoader;
using Excel = Microsoft.Office.Interop.Excel;
using ExtensionMethods = braroMex.braroMexCore.Classes.ExtensionMethods;

namespace braroMex.braroMexCore.UI.Forms
{
    public partial class AddTypedDomain : Form
    {
        private Excel.Worksheet currWs = null;
        private LayoutDetails lyt = null;
        /// <summary>
        /// Maps each layout dimension to its domain members, ordered by
        /// SetDimensionOrderAccordingToLayout. Every method walks these keys and finds a
        /// dimension's grid column by matching its label to the header text.
        /// </summary>
        private Dictionary<LabelHref, List<LabelHref>> globDimDoms = null;
        private bool _IsNumeric = false;
        /// <summary>
        /// Hrefs of the typed dimension elements passed in. GetDomainElementList adds an empty
        /// DomainElement for each dimension whose href is listed here.
        /// </summary>
        private List<string> lstTypedDimHref = null;
        /// <summary>
        /// Active row when the dialog opens, used as the reference row when generating numeric
        /// typed values.
        /// </summary>
        private int _rowNo = 0;

        public AddTypedDomain(LayoutDetails lytDet, ref Excel.Worksheet ws, List<XsdElement> xelelst)
        {
            InitializeComponent();
            TaxonomyManaging txMgr = new TaxonomyManaging();
            currWs = ws;
            lyt = lytDet;
            _rowNo = CommonData._WORKBOOK.Application.ActiveCell.Row;
            lstTypedDimHref = new List<string>();
            string href;
            foreach (XsdElement xele in xelelst)
            {
                href = txMgr.GetHrefById(xele.Id);
                lstTypedDimHref.Add(href);
            }

            Dictionary<LabelHref, List<LabelHref>> dimDoms = TypedMembers.GetimensionDomainListInLayout(currWs, lyt);
            globDimDoms = TypedMembers.SetDimensionOrderAccordingToLayout(currWs, ref lyt, dimDoms);
            dgDimDom.AllowUserToAddRows = false;

            if (globDimDoms.Count > 0)
            {
                DataTable dt = new DataTable();
                foreach (LabelHref dim in globDimDoms.Keys)
                {
                    DataColumn dc = new DataColumn();
                    dc.Caption = dim.strLabel;
                    // Column names are dimension labels, so two dimensions with the same label
                    // would make DataTable throw on the duplicate name.
                    dc.ColumnName = dim.strLabel;
                    dt.Columns.Add(dc);
                }

                // The grid holds exactly this one all-null row. Every other method reads row 0,
                // and AllowUserToAddRows is off so that no second row appears.
                DataRow dr = dt.NewRow();
                for (int col = 0; col < dt.Columns.Count; col++)
                {
                    dr[col] = null;
                }
                dt.Rows.Add(dr);
                dgDimDom.DataSource = dt;

                for (int col = 0; col < dgDimDom.Columns.Count; col++)
                {
                    dgDimDom.Columns[col].Width = 300;
                    dgDimDom.Columns[col].SortMode = DataGridViewColumnSortMode.NotSortable;
                }
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// All checks finish before anything is written. An empty typed value, or a non-numeric
        /// typed value already present in the layout, shows a message and returns with the sheet
        /// unchanged.
        /// </summary>
        private void btnApply_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < dgDimDom.Columns.Count; i++)
            {
                foreach (LabelHref dim in globDimDoms.Keys)
                {
                    if (dim.strLabel == dgDimDom.Columns[i].HeaderText)
                    {
                        if (dim.IsTyped)
                        {
                            string domValue = ExtensionMethods.ToNullString(dgDimDom.Rows[0].Cells[i].Value);
                            if (domValue == null || domValue == "")
                            {
                                MessageBox.Show(LngLbl.Get("Domain value can not be empty for typed dimension:" + dim.strLabel));
                                return;
                            }
                            if (dim.IsNumeric)
                                _IsNumeric = true;
                            if (!dim.IsNumeric)
                            {
                                if (TypedMembers.ValidateDuplicateTyepedDomainLabel(ref currWs, ref lyt, dim.strHref, domValue))
                                {
                                    MessageBox.Show(LngLbl.Get("Entered domain is already present in layout for typed dimension:" + dim.strLabel));
                                    return;
                                }
                            }
                        }
                    }
                }
            }

            int colNo = CommonData._WORKBOOK.Application.ActiveCell.Column;
            int rowNo = CommonData._WORKBOOK.Application.ActiveCell.Row;
            List<DomainElement> domList = GetDomainElementList();
            // rowNo is passed by ref, so labels go to the row that SetTypedDomainInLayout leaves
            // in it.
            TypedMembers.SetTypedDomainInLayout(ref currWs, ref lyt, domList, lstTypedDimHref, _IsNumeric, ref rowNo);
            SetDomianLabel(ref currWs, rowNo, ref lyt);
            this.Close();
        }

        /// <summary>
        /// Builds DomainElements in key order. Dimensions listed in lstTypedDimHref get an empty
        /// placeholder. An empty cell also yields an element with no hrefs. Otherwise DomHref takes
        /// the cell value, which for a combo cell is the selected member's strHref.
        /// </summary>
        private List<DomainElement> GetDomainElementList()
        {
            List<DomainElement> domList = new List<DomainElement>();
            foreach (LabelHref dim in globDimDoms.Keys)
            {
                DomainElement de = new DomainElement();
                if (!lstTypedDimHref.Contains(dim.strHref))
                {
                    for (int col = 0; col < dgDimDom.Columns.Count; col++)
                    {
                        if (dgDimDom.Columns[col].HeaderText == dim.strLabel)
                        {
                            string domValue = ExtensionMethods.ToNullString(dgDimDom.Rows[0].Cells[col].Value);
                            if (domValue != null && domValue != "")
                            {
                                de.DimHref = dim.strHref;
                                de.HycHref = lyt.LayoutHycHref;
                                de.DomHref = domValue;
                            }
                            domList.Add(de);
                            break;
                        }
                    }
                }
                else
                {
                    domList.Add(de);
                }
            }
            return domList;
        }

        /// <summary>
        /// Writes each dimension's grid text into consecutive columns of row rowno, starting at
        /// StartCol. For example, StartCol "B" with three dimensions fills B, C and D. Text format
        /// keeps values like "05" intact, and FormattedValue writes a combo member's label rather
        /// than its href.
        /// </summary>
        private void SetDomianLabel(ref Excel.Worksheet currWs, int rowno, ref LayoutDetails lytdet)
        {
            int colOffset = 0;
            foreach (LabelHref dim in globDimDoms.Keys)
            {
                for (int col = 0; col < dgDimDom.Columns.Count; col++)
                {
                    if (dgDimDom.Columns[col].HeaderText == dim.strLabel)
                    {
                        string cellRef = string.Concat(ExtensionMethods.Chr(ExtensionMethods.Asc(lytdet.StartCol) + colOffset), rowno);
                        currWs.get_Range(cellRef, Type.Missing).NumberFormat = "@";
                        currWs.get_Range(cellRef, Type.Missing).Value2 = ExtensionMethods.ToNullString(dgDimDom.Rows[0].Cells[col].FormattedValue);
                        colOffset++;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Clicks on header cells carry an index of -1 and are ignored.
        /// </summary>
        private void dgDimDom_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex == -1 || e.ColumnIndex == -1)
                return;

            DataGridViewComboBoxCell cmbCell = new DataGridViewComboBoxCell();
            LabelHref selDim = new LabelHref();
            foreach (LabelHref dim in globDimDoms.Keys)
            {
                if (dim.strLabel == dgDimDom.Columns[e.ColumnIndex].HeaderText)
                {
                    selDim = dim;
                    break;
                }
            }

            // For a non-typed dimension with members, the cell becomes a combo bound to the member
            // list that shows labels and stores hrefs.
            if (!selDim.IsTyped)
            {
                if (globDimDoms[selDim].Count > 0)
                {
                    cmbCell.DisplayMember = "strLabel";
                    cmbCell.ValueMember = "strHref";
                    cmbCell.DataSource = globDimDoms[selDim];
                    dgDimDom.Rows[0].Cells[e.ColumnIndex] = cmbCell;
                    dgDimDom.BeginEdit(false);
                }
            }
            else
            {
                if (selDim.IsNumeric)
                {
                    // The generated number is padded below 10, so 7 becomes "07" while 12 stays
                    // "12". The cell is then locked against editing.
                    int latest = TypedMembers.GetLatestIntegerValue(currWs, lyt, selDim.strHref, _rowNo);
                    string latestText = Convert.ToString(latest);
                    if (latest < 10)
                        latestText = "0" + latestText;
                    dgDimDom.Rows[0].Cells[e.ColumnIndex].Value = latestText;
                    dgDimDom.BeginEdit(false);
                    dgDimDom.Rows[0].Cells[e.ColumnIndex].ReadOnly = true;
                }
                else
                {
                    // EditMode is EditProgrammatically, so editing starts only through these
                    // BeginEdit calls.
                    dgDimDom.Rows[0].Cells[e.ColumnIndex].ReadOnly = false;
                    dgDimDom.BeginEdit(true);
                }
            }
        }
    }
}
