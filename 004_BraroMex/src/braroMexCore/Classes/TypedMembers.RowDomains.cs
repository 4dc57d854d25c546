using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Excel;
using TaxonomyLoader;

namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// Typed-domain rows added one at a time from the task pane (RightClickPopup, AddTypedDomain): the member goes on the
    /// active row, or on a new row inserted below it when that row already holds a member.
    /// </summary>
    partial class TypedMembers
    {
        #region Row of a typed domain

        /// <summary>
        /// Writes the domain combination of lstDimDom (the typed dimensions lstTypedDimHref) on the given row of the layout;
        /// when the row's typed member cell is already filled, a copy of the row is inserted below it and row moves to it
        /// </summary>
        public static void SetTypedDomainInLayout(ref Worksheet curWs, ref LayoutDetails lyt, List<DomainElement> lstDimDom, List<string> lstTypedDimHref, bool IsNumeric, ref int row)
        {
            // Only the last typed dimension locates the member column. An empty list gives an
            // empty href, which matches no placeholder, so plc keeps its defaults.
            string typedDomHref = lstTypedDimHref.LastOrDefault() ?? string.Empty;
            Placeholder plc = new Placeholder();
            GetTypedMemberPlaceholder(curWs, lyt, typedDomHref, ref plc);
            // Type.Missing as the second corner makes this a single-cell range.
            string current = ExtensionMethods.ToNullString(curWs.get_Range(plc.StartCol + row, Type.Missing).Value2);
            if (current != null)
            {
                Range curRow = curWs.get_Range(lyt.GetActualStartCol() + row, lyt.GetActualEndCol() + row).EntireRow;
                Range nextRow = curWs.get_Range(lyt.GetActualStartCol() + (row + 1), lyt.GetActualEndCol() + (row + 1)).EntireRow;
                // Copying the current row and inserting at the next one puts a copy with the same
                // formats below it and shifts the rest down. row then points at the copy.
                curRow.Copy(Type.Missing);
                nextRow.Insert(XlInsertShiftDirection.xlShiftDown, Type.Missing);
                row = row + 1;
                curWs.get_Range(lyt.StartCol + row, lyt.TablePlaceholder.EndCol + row).Borders.LineStyle = XlLineStyle.xlDot;
                LayoutEditorBL layoutEditor = new LayoutEditorBL();
                // The insert moved the table's end row down by one. The layout is read again from
                // the sheet so that the new row lies inside lyt.
                List<LayoutDetails> layouts = layoutEditor.GetLayoutDetailsFromSheet(curWs.Name, true);
                lyt = layoutEditor.GetLayoutForCell(lyt.TablePlaceholder.StartCol, lyt.TablePlaceholder.StartRow, ref layouts);
            }
            // Written on the inserted row when one was added; otherwise on the given row.
            SetDomainStringInLayout(curWs, row, lyt, lstDimDom, lstTypedDimHref);
        }

        /// <summary>
        /// Whether the label is already the member of the typed dimension on some row of the layout (case ignored)
        /// </summary>
        public static bool ValidateDuplicateTyepedDomainLabel(ref Worksheet currWs, ref LayoutDetails lytdet, string TypedDimHref, string LblVal)
        {
            Placeholder plc = new Placeholder();
            GetTypedMemberPlaceholder(currWs, lytdet, TypedDimHref, ref plc);
            // The scan covers every table row, including the row being edited.
            for (int row = lytdet.TablePlaceholder.StartRow; row <= lytdet.TablePlaceholder.EndRow; row++)
            {
                string value = ExtensionMethods.ToNullString(currWs.get_Range(plc.StartCol + row, Type.Missing).Value2);
                if (value != null && value.ToLower() == LblVal.ToLower())
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Writes the domain string in the left domain column of the row, numbers the numeric typed members of the rows
        /// below on by one, and clears the row's value cells (formulas and "Add Text Box" cells stay)
        /// </summary>
        private static void SetDomainStringInLayout(Worksheet currWs, int rowno, LayoutDetails lytdet, List<DomainElement> lstDimDom, List<string> lstTypedDimHref)
        {
            currWs.get_Range(lytdet.GetLeftDomainCol() + rowno, Type.Missing).Value2 = DomainElement.GetDomainString(lstDimDom);
            TaxonomyManaging taxonomy = new TaxonomyManaging();
            foreach (string typedHref in lstTypedDimHref)
            {
                XsdElement element = taxonomy.GetElementDetailByHref(typedHref);
                CustomItemType itemType = new CustomItemType();
                // Renumbering applies only to integer typed members, and not when the row is the
                // table's last row, since no rows lie below it.
                if (element == null || !IsNumericTypeTypedMember(element.TypedDomainRef, ref itemType) || rowno == lytdet.TablePlaceholder.EndRow)
                    continue;
                Placeholder plc = new Placeholder();
                GetTypedMemberPlaceholder(currWs, lytdet, typedHref, ref plc);
                for (int row = rowno + 1; row <= lytdet.TablePlaceholder.EndRow; row++)
                {
                    string value = ExtensionMethods.ToNullString(currWs.get_Range(plc.StartCol + row, Type.Missing).Value2);
                    // Each member below goes up by one and is padded to two digits: "07" becomes
                    // "08", and "99" becomes "100". A non-numeric member makes Convert.ToInt32
                    // throw.
                    if (value != null)
                        currWs.get_Range(plc.StartCol + row, Type.Missing).Value2 = (Convert.ToInt32(value) + 1).ToString("00");
                }
            }
            for (int col = lytdet.TablePlaceholder.StartCol.Asc(); col <= lytdet.TablePlaceholder.EndCol.Asc(); col++)
            {
                Range cell = currWs.get_Range(col.Chr() + rowno, Type.Missing);
                string value = ExtensionMethods.ToNullString(cell.Value2);
                string formula = ExtensionMethods.ToNullString(cell.Formula) ?? string.Empty;
                // Cells whose formula text holds '=' and "Add Text Box" cells keep their content.
                // Every other value is cleared, so a copied row starts empty.
                if (value != null && !formula.Contains('=') && value != "Add Text Box")
                    cell.Value2 = null;
            }
        }

        #endregion
    }
}
