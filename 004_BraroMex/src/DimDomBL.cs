using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Excel;

namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// Resizes a layout's table to the typed-domain members entered for it and writes the members' domain strings
    /// </summary>
    class DimDomBL
    {
        #region Methods

        /// <summary>
        /// Gives the table exactly rowCount rows (at least one), adding or removing rows at its end
        /// </summary>
        public void AddRemoveRows(Worksheet ws, ref LayoutDetails lyt, int rowCount)
        {
            LayoutEditorBL bl = new LayoutEditorBL();
            int current = lyt.TablePlaceholder.EndRow - lyt.TablePlaceholder.StartRow + 1;
            int wanted = rowCount < 1 ? 1 : rowCount;
            if (wanted > current)
                bl.AddRowsToTable(wanted - current, false, ref ws, lyt.TablePlaceholder.EndRow, lyt.TablePlaceholder.StartCol, true);
            else if (wanted < current)
                bl.DeleteRowsFromTable(current - wanted, ref ws, lyt.TablePlaceholder.StartRow + wanted, lyt.TablePlaceholder.StartCol, true);
            Reload(bl, ws, ref lyt);
        }

        /// <summary>
        /// Gives the table one column per domain string and writes, per column, its domain string in the top domain row
        /// and the member of each top domain placeholder (values: one list per dimension, in placeholder order)
        /// </summary>
        public void WriteHorizontalDomainsForTypedDomain(Worksheet ws, ref LayoutDetails lyt, List<string> domainStrings, Dictionary<string, List<string>> values)
        {
            LayoutEditorBL bl = new LayoutEditorBL();
            int current = lyt.TablePlaceholder.EndCol.Asc() - lyt.TablePlaceholder.StartCol.Asc() + 1;
            int wanted = domainStrings.Count < 1 ? 1 : domainStrings.Count;
            if (wanted > current)
                bl.AddColumnsToTable(wanted - current, false, ref ws, lyt.TablePlaceholder.StartRow, lyt.TablePlaceholder.EndCol, true);
            else if (wanted < current)
                bl.DeleteColumnsFromTable(current - wanted, ref ws, lyt.TablePlaceholder.StartRow, (lyt.TablePlaceholder.StartCol.Asc() + wanted).Chr(), true);
            Reload(bl, ws, ref lyt);

            List<Placeholder> topDomains = lyt.GetPlaceholderInRegion(PlaceholderIdentifier.Domain, PlaceholderType.Top);
            List<List<string>> members = values.Values.ToList();
            for (int i = 0; i < domainStrings.Count; i++)
            {
                string col = (lyt.TablePlaceholder.StartCol.Asc() + i).Chr();
                ws.get_Range(col + lyt.GetTopDomainRow()).Value2 = domainStrings[i];
                for (int d = 0; d < topDomains.Count && d < members.Count; d++)
                {
                    if (i < members[d].Count)
                        ws.get_Range(col + topDomains[d].StartRow).Value2 = members[d][i];
                }
            }
        }

        private static void Reload(LayoutEditorBL bl, Worksheet ws, ref LayoutDetails lyt)
        {
            string layoutId = lyt.LayoutID;
            LayoutDetails reloaded = bl.GetLayoutDetailsFromSheet(ws.Name, true).Find(p => p.LayoutID == layoutId);
            if (reloaded != null)
                lyt = reloaded;
        }

        #endregion
    }
}
