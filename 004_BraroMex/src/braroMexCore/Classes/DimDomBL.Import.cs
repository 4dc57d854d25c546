using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using braroMex.IXVIVEL.Utility;
using Microsoft.Office.Interop.Excel;

namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// The domain combinations a layout shows (its rows when the line items are along the top, its columns when they are down
    /// the left), read and written again with the combinations an import needs
    /// </summary>
    partial class DimDomBL
    {
        #region Methods

        /// <summary>
        /// Reads the layout's combinations: dimCom their domain strings, exDomains per dimension (its header) the member
        /// labels shown, colInfos the cell of each combination. primariesHorizontal: the combinations are the table's rows
        /// </summary>
        public void GetExistingLytDomComb(Worksheet ws, LayoutDetails lyt, List<ColumnInfo> colInfos, List<string> dimCom, Dictionary<string, List<string>> exDomains, bool primariesHorizontal)
        {
            bool left = primariesHorizontal;
            List<Placeholder> domains = lyt.GetPlaceholderInRegion(PlaceholderIdentifier.Domain, left ? PlaceholderType.Left : PlaceholderType.Top);
            List<List<string>> domainLists = new List<List<string>>();
            foreach (Placeholder domain in domains)
            {
                // The dimension's header sits where the placeholder meets the other axis: for a
                // left placeholder, in the top domain row of its column; for a top one, in the
                // left domain column of its row. An empty cell gives an empty header.
                string header = ExtensionMethods.ToNullString(ws.get_Range(left ? domain.StartCol + lyt.GetTopDomainRow() : lyt.GetLeftDomainCol() + domain.StartRow, Type.Missing).Value2) ?? string.Empty;
                if (!exDomains.ContainsKey(header))
                    exDomains.Add(header, new List<string>());
                // A list already in domainLists means a second placeholder has the same header.
                // Its labels go to a fresh list that is never stored, so each header's list gets
                // one placeholder's labels. Labels are appended to any list exDomains already
                // held.
                domainLists.Add(domainLists.Contains(exDomains[header]) ? new List<string>() : exDomains[header]);
            }
            // Columns are walked as numbers (Asc) and turned back into letters (Chr) for each
            // address.
            int first = left ? lyt.TablePlaceholder.StartRow : lyt.TablePlaceholder.StartCol.Asc();
            int last = left ? lyt.TablePlaceholder.EndRow : lyt.TablePlaceholder.EndCol.Asc();
            for (int i = first; i <= last; i++)
            {
                string col = left ? lyt.GetLeftDomainCol() : i.Chr();
                int row = left ? i : lyt.GetTopDomainRow();
                string domString = ExtensionMethods.ToNullString(ws.get_Range(col + row, Type.Missing).Value2) ?? string.Empty;
                dimCom.Add(domString);
                colInfos.Add(new ColumnInfo { ColumnName = col + row, ColumnHeaderText = domString });
                for (int d = 0; d < domains.Count; d++)
                {
                    string label = left ? domains[d].StartCol + i : i.Chr() + domains[d].StartRow;
                    domainLists[d].Add(ExtensionMethods.ToNullString(ws.get_Range(label, Type.Missing).Value2) ?? string.Empty);
                }
            }
        }

        /// <summary>
        /// Gives the table one row per combination and writes each row's domain string and member labels; returns the sheet's
        /// layouts read again (reload) or the layout alone
        /// </summary>
        public List<LayoutDetails> WriteVerticalDomains(Worksheet ws, ref LayoutDetails lyt, List<string> dimCom, Dictionary<string, List<string>> exDomains, bool reload)
        {
            // Resize first: AddRemoveRows reloads lyt, so StartRow and the left placeholders used
            // below are those of the resized table.
            AddRemoveRows(ws, ref lyt, dimCom.Count);
            List<Placeholder> leftDomains = lyt.GetPlaceholderInRegion(PlaceholderIdentifier.Domain, PlaceholderType.Left);
            List<List<string>> members = exDomains.Values.ToList();
            for (int i = 0; i < dimCom.Count; i++)
            {
                int row = lyt.TablePlaceholder.StartRow + i;
                ws.get_Range(lyt.GetLeftDomainCol() + row).Value2 = dimCom[i];
                // Member lists pair with placeholders by position, in dictionary order. A list
                // shorter than dimCom leaves the rest of its cells as they were.
                for (int d = 0; d < leftDomains.Count && d < members.Count; d++)
                {
                    if (i < members[d].Count)
                        ws.get_Range(leftDomains[d].StartCol + row).Value2 = members[d][i];
                }
            }
            return reload ? new LayoutEditorBL().GetLayoutDetailsFromSheet(ws.Name, true) : new List<LayoutDetails> { lyt };
        }

        /// <summary>
        /// Gives the table one column per combination and writes each column's domain string and member labels; returns the
        /// sheet's layouts read again (reload) or the layout alone
        /// </summary>
        public List<LayoutDetails> WriteHorizontalDomains(Worksheet ws, ref LayoutDetails lyt, List<string> dimCom, Dictionary<string, List<string>> exDomains, bool reload)
        {
            WriteHorizontalDomainsForTypedDomain(ws, ref lyt, dimCom, exDomains);
            return reload ? new LayoutEditorBL().GetLayoutDetailsFromSheet(ws.Name, true) : new List<LayoutDetails> { lyt };
        }

        #endregion
    }
}
