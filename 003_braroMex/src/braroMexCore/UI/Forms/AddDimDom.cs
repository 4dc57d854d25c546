using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using braroMex.braroMexCore.Classes;
using Microsoft.Office.Interop.Excel;

namespace braroMex.braroMexCore.UI.Forms
{
    /// <summary>
    /// Adds a domain combination of explicit dimensions to a layout: a table row when the domain placeholder is on the left
    /// (its domain string goes in the left domain column), a table column when it is on top (the domain string goes in the
    /// top domain row). The user picks one member, or Total, of each dimension of the placeholder's region.
    /// RemoveDomTagCombFrmSht takes a combination out of the layout again.
    /// </summary>
    public partial class AddDimDom : System.Windows.Forms.Form
    {
        #region Data members

        /// <summary>
        /// Choosing Total leaves that dimension's DomainElement empty, with no hypercube, dimension
        /// or domain.
        /// </summary>
        private const string TotalMember = "Total";

        private Worksheet ws;
        private LayoutDetails lyt;
        private bool vertical;
        private List<Placeholder> regionDomains;

        /// <summary>
        /// Hypercube and dimension of each domain placeholder of the region, in placeholder order
        /// </summary>
        private List<string[]> hycDims = new List<string[]>();

        /// <summary>
        /// The members (and Total) offered for each dimension
        /// </summary>
        private List<List<LabelHref>> members = new List<List<LabelHref>>();

        #endregion

        public AddDimDom(ref Worksheet ws, ref LayoutDetails lyt, ref Placeholder plc)
        {
            InitializeComponent();
            this.ws = ws;
            this.lyt = lyt;
            vertical = lyt.IsPlaceholderVertical(plc);
            regionDomains = lyt.GetPlaceholderInRegion(PlaceholderIdentifier.Domain, vertical ? PlaceholderType.Left : PlaceholderType.Top);
            foreach (Placeholder domain in regionDomains)
            {
                // Each domain placeholder's hypercube and dimension string sits in the top domain
                // row of its column (left domains) or in the left domain column of its row (top
                // domains).
                string cell = vertical ? domain.StartCol + lyt.GetTopDomainRow() : lyt.GetLeftDomainCol() + domain.StartRow;
                string hycDim = ExtensionMethods.ToNullString(ws.get_Range(cell, Type.Missing).Value2) ?? string.Empty;
                string[] parts = Regex.Split(hycDim, DomainElement.S_HycDimDom);
                // A string without the separator is taken as the dimension alone, with an empty
                // hypercube, so index 1 is always the dimension.
                hycDims.Add(parts.Length > 1 ? parts : new[] { string.Empty, hycDim });
            }
        }

        #region Methods

        private void AddDimDom_Load(object sender, EventArgs e)
        {
            Dictionary<LabelHref, List<LabelHref>> dimDoms = TypedMembers.GetimensionDomainListInLayout(ws, lyt);
            dgDimDom.Columns.Clear();
            members.Clear();
            foreach (string[] hycDim in hycDims)
            {
                // A dimension not found in the layout gets its href as the header and an empty
                // member list.
                LabelHref dimension = dimDoms.Keys.FirstOrDefault(d => d.strHref == hycDim[1]);
                DataGridViewComboBoxColumn column = new DataGridViewComboBoxColumn();
                column.HeaderText = dimension != null ? dimension.strLabel : hycDim[1];
                column.DisplayMember = "strLabel";
                column.ValueMember = "strHref";
                members.Add(dimension != null ? dimDoms[dimension] : new List<LabelHref>());
                column.DataSource = members[members.Count - 1];
                column.Width = 250;
                dgDimDom.Columns.Add(column);
            }
            // One row only: each column is a combo for one dimension, and btnAdd reads row 0.
            dgDimDom.Rows.Add();
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            List<DomainElement> domains = new List<DomainElement>();
            List<string> labels = new List<string>();
            for (int i = 0; i < hycDims.Count; i++)
            {
                string member = ExtensionMethods.ToNullString(dgDimDom.Rows[0].Cells[i].Value);
                // Mono's combo cell keeps the shown label as its value, .NET's the ValueMember (the href)
                member = members[i].Where(m => m.strLabel == member && m.strHref != member).Select(m => m.strHref).FirstOrDefault() ?? member;
                // Nothing is changed until every dimension has a member or Total.
                if (string.IsNullOrEmpty(member))
                {
                    MessageBox.Show(LngLbl.Get("Please select a domain for each dimension"));
                    return;
                }
                DomainElement domain = new DomainElement();
                if (member != TotalMember)
                {
                    domain.HycHref = hycDims[i][0];
                    domain.DimHref = hycDims[i][1];
                    domain.DomHref = member;
                }
                domains.Add(domain);
                // The label is shown in the new line. It falls back to the member's own text when
                // the member is not in the list.
                labels.Add(members[i].Where(m => m.strHref == member).Select(m => m.strLabel).FirstOrDefault() ?? member);
            }
            string domComb = DomainElement.GetDomainString(domains);
            // The duplicate check runs before the sheets are unlocked, so a duplicate leaves the
            // sheet untouched.
            if (FindDomComb(domComb) != null)
            {
                MessageBox.Show(LngLbl.Get("This domain combination is already present in the layout"));
                return;
            }

            Startup.UnlockAllSheets(ws.Name);
            LayoutEditorBL layoutEditor = new LayoutEditorBL();
            // The new line is inserted at the active cell. The line that was there moves down
            // (right) by one, and that shifted line is the neighbour copied from.
            Range active = CommonData._WORKBOOK.Application.ActiveCell;
            if (vertical)
            {
                int row = active.Row;
                // When the insert fails, nothing is written and the sheets are locked again.
                if (layoutEditor.AddRowsToTable(1, true, ref ws, row, lyt.TablePlaceholder.StartCol, true))
                {
                    CopyFromNeighbour(row.ToString(), (row + 1).ToString());
                    ws.get_Range(lyt.GetLeftDomainCol() + row, Type.Missing).Value2 = domComb;
                    for (int i = 0; i < regionDomains.Count; i++)
                        ws.get_Range(regionDomains[i].StartCol + row, Type.Missing).Value2 = labels[i];
                }
            }
            else
            {
                string col = active.Column.Chr();
                if (layoutEditor.AddColumnsToTable(1, true, ref ws, lyt.TablePlaceholder.StartRow, col, true))
                {
                    CopyFromNeighbour(col, (col.Asc() + 1).Chr());
                    ws.get_Range(col + lyt.GetTopDomainRow(), Type.Missing).Value2 = domComb;
                    for (int i = 0; i < regionDomains.Count; i++)
                        ws.get_Range(col + regionDomains[i].StartRow, Type.Missing).Value2 = labels[i];
                }
            }
            Startup.LockAllSheets(ws.Name);
            this.Close();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Takes the row (left domains) or column (top domains) of the domain combination out of the table; the last row
        /// or column of a table is emptied instead
        /// </summary>
        public void RemoveDomTagCombFrmSht(string domComb)
        {
            string found = FindDomComb(domComb);
            if (found == null)
            {
                MessageBox.Show(LngLbl.Get("The domain combination was not found in the layout"));
                return;
            }
            Startup.UnlockAllSheets(ws.Name);
            LayoutEditorBL layoutEditor = new LayoutEditorBL();
            // FindDomComb returns a row number as text for left domains, hence the conversion.
            string message = vertical
                ? layoutEditor.DeleteRowsFromTable(1, ref ws, Convert.ToInt32(found), lyt.TablePlaceholder.StartCol, true)
                : layoutEditor.DeleteColumnsFromTable(1, ref ws, lyt.TablePlaceholder.StartRow, found, true);
            // A non-empty message from the delete leads to the line being emptied in place, as for
            // a table's only row or column.
            if (message != string.Empty)
                ClearDomComb(found);
            Startup.LockAllSheets(ws.Name);
        }

        /// <summary>
        /// A new domain row (column) takes the periods, units and value-cell formats of the one it was inserted before, as
        /// GenerateTemplate's nature-of-report columns are copies of the table's columns: the neighbour's cells of the
        /// placeholders on the same side other than domains and line items, and of the table, are copied; the value cells
        /// open for input are emptied
        /// </summary>
        private void CopyFromNeighbour(string rowOrCol, string neighbour)
        {
            // Each entry is "start|end" of one placeholder across the line. Domain and line-item
            // placeholders are excluded, so their labels are not copied.
            List<string> lines = (vertical ? lyt.LeftPlaceholders() : lyt.TopPlaceholders())
                .Where(p => p.PlaceholderId != PlaceholderIdentifier.Domain && p.PlaceholderId != PlaceholderIdentifier.Primary)
                .Select(p => vertical ? p.StartCol + "|" + p.EndCol : p.StartRow + "|" + p.EndRow).ToList();
            lines.Add(vertical ? lyt.TablePlaceholder.StartCol + "|" + lyt.TablePlaceholder.EndCol : lyt.TablePlaceholder.StartRow + "|" + lyt.TablePlaceholder.EndRow);
            foreach (string[] line in lines.Select(l => l.Split('|')))
            {
                Range source = vertical ? ws.get_Range(line[0] + neighbour, line[1] + neighbour) : ws.get_Range(neighbour + line[0], neighbour + line[1]);
                source.Copy(vertical ? ws.get_Range(line[0] + rowOrCol, line[1] + rowOrCol) : ws.get_Range(rowOrCol + line[0], rowOrCol + line[1]));
            }
            Range table = vertical ? ws.get_Range(lyt.TablePlaceholder.StartCol + rowOrCol, lyt.TablePlaceholder.EndCol + rowOrCol)
                : ws.get_Range(rowOrCol + lyt.TablePlaceholder.StartRow, rowOrCol + lyt.TablePlaceholder.EndRow);
            // The copy also brings the neighbour's values. Cells open for input are emptied, while
            // locked cells, such as calculated totals, keep what was copied.
            foreach (Range cell in table.Cells)
            {
                if (!Convert.ToBoolean(cell.Locked))
                    cell.Value2 = null;
            }
        }

        /// <summary>
        /// The row number (left domains) or column name (top domains) holding the domain combination, or null
        /// </summary>
        private string FindDomComb(string domComb)
        {
            if (vertical)
            {
                // Only the table's rows are searched, and the first match wins.
                for (int row = lyt.TablePlaceholder.StartRow; row <= lyt.TablePlaceholder.EndRow; row++)
                {
                    if (ExtensionMethods.ToNullString(ws.get_Range(lyt.GetLeftDomainCol() + row, Type.Missing).Value2) == domComb)
                        return row.ToString();
                }
                return null;
            }
            for (int col = lyt.TablePlaceholder.StartCol.Asc(); col <= lyt.TablePlaceholder.EndCol.Asc(); col++)
            {
                if (ExtensionMethods.ToNullString(ws.get_Range(col.Chr() + lyt.GetTopDomainRow(), Type.Missing).Value2) == domComb)
                    return col.Chr();
            }
            return null;
        }

        /// <summary>
        /// Empties the only row (column) of a table: its value cells, its domain labels, and its domain string (no domains)
        /// </summary>
        private void ClearDomComb(string rowOrCol)
        {
            // One "0" per domain of the region, joined by DomainElement.S_DimCom, marks the line
            // as having no domains.
            string none = string.Join(DomainElement.S_DimCom, Enumerable.Repeat("0", regionDomains.Count));
            if (vertical)
            {
                ws.get_Range(lyt.TablePlaceholder.StartCol + rowOrCol, lyt.TablePlaceholder.EndCol + rowOrCol).Value2 = null;
                foreach (Placeholder domain in regionDomains)
                    ws.get_Range(domain.StartCol + rowOrCol, Type.Missing).Value2 = null;
                ws.get_Range(lyt.GetLeftDomainCol() + rowOrCol, Type.Missing).Value2 = none;
            }
            else
            {
                ws.get_Range(rowOrCol + lyt.TablePlaceholder.StartRow, rowOrCol + lyt.TablePlaceholder.EndRow).Value2 = null;
                foreach (Placeholder domain in regionDomains)
                    ws.get_Range(rowOrCol + domain.StartRow, Type.Missing).Value2 = null;
                ws.get_Range(rowOrCol + lyt.GetTopDomainRow(), Type.Missing).Value2 = none;
            }
        }

        #endregion
    }
}
