using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Linq;
using braroMex.IXVIVEL.Classes;
using braroMex.IXVIVEL.Utility;
using Microsoft.Office.Interop.Excel;

namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// Resizes a layout's table to the typed-domain members entered for it and writes the members' domain strings;
    /// keeps the domain combinations of a sheet's layouts in a file (SaveExistingDomComb)
    /// </summary>
    partial class DimDomBL
    {
        #region Methods

        /// <summary>
        /// Gives the table exactly rowCount rows (at least one), adding or removing rows at its end
        /// </summary>
        public void AddRemoveRows(Worksheet ws, ref LayoutDetails lyt, int rowCount)
        {
            LayoutEditorBL bl = new LayoutEditorBL();
            int current = lyt.TablePlaceholder.EndRow - lyt.TablePlaceholder.StartRow + 1;
            // A table never drops below one row. Example: rows 10 to 14 give current 5; rowCount 3
            // deletes 2 rows from row 13, rowCount 8 adds 3 after row 14, and rowCount 0 deletes
            // 4.
            int wanted = rowCount < 1 ? 1 : rowCount;
            if (wanted > current)
                bl.AddRowsToTable(wanted - current, false, ref ws, lyt.TablePlaceholder.EndRow, lyt.TablePlaceholder.StartCol, true);
            else if (wanted < current)
                bl.DeleteRowsFromTable(current - wanted, ref ws, lyt.TablePlaceholder.StartRow + wanted, lyt.TablePlaceholder.StartCol, true);
            // Adding or deleting rows shifts the layout. The caller's lyt is replaced by the one
            // read back from the sheet, or kept when its LayoutID is no longer found.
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
            // With no domain strings, the single remaining column is left unwritten.
            for (int i = 0; i < domainStrings.Count; i++)
            {
                string col = (lyt.TablePlaceholder.StartCol.Asc() + i).Chr();
                ws.get_Range(col + lyt.GetTopDomainRow()).Value2 = domainStrings[i];
                // Member lists pair with top placeholders by position, in dictionary order.
                // Surplus lists or placeholders are skipped.
                for (int d = 0; d < topDomains.Count && d < members.Count; d++)
                {
                    if (i < members[d].Count)
                        ws.get_Range(col + topDomains[d].StartRow).Value2 = members[d][i];
                }
            }
        }

        /// <summary>
        /// Saves the domain combinations of the active sheet's layouts (per layout and position: the domain strings of its rows or
        /// columns and, per dimension, the member labels shown) as "Domain Combination#sheet.xml" in the user's braroMex2Temp folder
        /// </summary>
        public void SaveExistingDomComb()
        {
            Worksheet ws = CommonData._WORKBOOK.ActiveSheet as Worksheet;
            XElement extendedLink = new XElement(Constant.SaveDomainCombination.ExtendedLink,
                new XAttribute(Constant.SaveDomainCombination.ExtendedLinkName, new SheetDetails(ws.Name).ExtendedLink ?? string.Empty));
            foreach (LayoutDetails lyt in new LayoutEditorBL().GetLayoutDetailsFromSheet(ws.Name, true))
            {
                // Each layout is read on both sides. A side without domain placeholders adds no
                // element.
                foreach (bool left in new[] { true, false })
                {
                    XElement domains = GetDomComb(ws, lyt, left);
                    if (domains != null)
                    {
                        extendedLink.Add(new XElement(Constant.SaveDomainCombination.Hypercube,
                            new XAttribute(Constant.SaveDomainCombination.HypercubeName, lyt.LayoutHycHref ?? string.Empty),
                            new XAttribute(Constant.SaveDomainCombination.PositionAttribute, left ? Constant.SaveDomainCombination.LeftPosition : Constant.SaveDomainCombination.TopPosition),
                            domains));
                    }
                }
            }
            // The file sits beside the log file and is named after the sheet, so saving the same
            // sheet again replaces the earlier file.
            string path = Path.Combine(Path.GetDirectoryName(ApplicationLog.LogFilePath), Constant.SaveDomainCombination.FileNamePrefix + ws.Name + ".xml");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            new XDocument(new XElement(Constant.SaveDomainCombination.RootElement, extendedLink)).Save(path);
            MessageBox.Show(LngLbl.Get("Domain combinations saved to") + " " + path);
        }

        /// <summary>
        /// The domain strings of the table rows (left) or columns (top) and the member labels of each dimension there, or null
        /// when the layout has no domain placeholder on that side
        /// </summary>
        private static XElement GetDomComb(Worksheet ws, LayoutDetails lyt, bool left)
        {
            List<Placeholder> domains = lyt.GetPlaceholderInRegion(PlaceholderIdentifier.Domain, left ? PlaceholderType.Left : PlaceholderType.Top);
            // Null tells SaveExistingDomComb to skip this side.
            if (domains.Count == 0)
                return null;
            List<string> cells = new List<string>();
            // cells holds only the varying half of each address: row numbers on the left, column
            // letters on top.
            if (left)
            {
                for (int row = lyt.TablePlaceholder.StartRow; row <= lyt.TablePlaceholder.EndRow; row++)
                    cells.Add(row.ToString());
            }
            else
            {
                for (int col = lyt.TablePlaceholder.StartCol.Asc(); col <= lyt.TablePlaceholder.EndCol.Asc(); col++)
                    cells.Add(col.Chr());
            }
            XElement tags = new XElement(Constant.SaveDomainCombination.DomainTagElement);
            foreach (string cell in cells)
            {
                string tag = left ? lyt.GetLeftDomainCol() + cell : cell + lyt.GetTopDomainRow();
                tags.Add(new XElement(Constant.SaveDomainCombination.TagElement, ExtensionMethods.ToNullString(ws.get_Range(tag, Type.Missing).Value2) ?? string.Empty));
            }
            XElement dimensions = new XElement(Constant.SaveDomainCombination.DimensionRootElement);
            foreach (Placeholder domain in domains)
            {
                // This is the dimension's header cell, at the same place GetExistingLytDomComb
                // reads it.
                string hycDim = ExtensionMethods.ToNullString(ws.get_Range(left ? domain.StartCol + lyt.GetTopDomainRow() : lyt.GetLeftDomainCol() + domain.StartRow, Type.Missing).Value2) ?? string.Empty;
                XElement values = new XElement(Constant.SaveDomainCombination.ValuesRootElement);
                foreach (string cell in cells)
                {
                    string label = left ? domain.StartCol + cell : cell + domain.StartRow;
                    values.Add(new XElement(Constant.SaveDomainCombination.ValueElement, ExtensionMethods.ToNullString(ws.get_Range(label, Type.Missing).Value2) ?? string.Empty));
                }
                dimensions.Add(new XElement(Constant.SaveDomainCombination.DimensionElement,
                    new XElement(Constant.SaveDomainCombination.DimensionNameElement, Regex.Split(hycDim, DomainElement.S_HycDimDom).Last()), values));
            }
            return new XElement(Constant.SaveDomainCombination.SheetDomainElement, tags, dimensions);
        }

        private static void Reload(LayoutEditorBL bl, Worksheet ws, ref LayoutDetails lyt)
        {
            // Copied to a local because a lambda cannot capture a ref parameter.
            string layoutId = lyt.LayoutID;
            LayoutDetails reloaded = bl.GetLayoutDetailsFromSheet(ws.Name, true).Find(p => p.LayoutID == layoutId);
            if (reloaded != null)
                lyt = reloaded;
        }

        #endregion
    }
}
