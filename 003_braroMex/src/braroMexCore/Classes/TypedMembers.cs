/*
 * Helpers for typed dimension members in a worksheet layout, reading and writing cells through the
 * Excel interop API. Each left-region "#DOM#" placeholder has a cell in the layout's top domain
 * row whose text is split on DomainElement.S_HycDimDom, and the second part is taken as a
 * dimension href. GetTypedMemberPlaceholder uses this to find the column of a given typed
 * dimension, and several methods then read or write that column row by row. Inserting and deleting
 * rows keep integer-based typed members in sequence by shifting the numbers in later rows up or
 * down, written with at least two digits. LabelHref pairs an href with its label and the typed and
 * numeric flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Excel;
using System.Text.RegularExpressions;
using braroMex;
using braroMex.braroMexCore.Classes;
using TaxonomyLoader;

namespace braroMex.braroMexCore.Classes
{
    class TypedMembers
    {
        /// <summary>
        /// Appends to lstxele every element, among the dimension hrefs in the top domain row, that
        /// the taxonomy lookup returns with a non-null TypedDomainRef; empty cells and unresolved
        /// hrefs are skipped. The result is true whenever lstxele is non-empty afterwards, so
        /// entries already in the list passed in also count.
        /// </summary>
        public static bool IsTypedMemberPresentInLayout(ref Worksheet ws, LayoutDetails lyt, ref List<XsdElement> lstxele)
        {
            string myvalue = "";
            TaxonomyManaging ObjTaxonomyManaging = new TaxonomyManaging();
            List<Placeholder> LeftDomPlh = lyt.GetPlaceholderInRegion("#DOM#", PlaceholderType.Left);
            if (LeftDomPlh.Count > 0)
            {
                foreach (Placeholder p in LeftDomPlh)
                {
                    myvalue = ((Range)ws.get_Range(p.StartCol + lyt.GetTopDomainRow(), System.Type.Missing)).Value2.ToNullString();
                    if (myvalue != null)
                    {
                        if (myvalue != "")
                        {
                            string[] parts = Regex.Split(myvalue, DomainElement.S_HycDimDom);
                            if (parts != null)
                            {
                                XsdElement xe = ObjTaxonomyManaging.GetElementDetailByHref(parts[1]);
                                if (xe != null)
                                {
                                    if (xe.TypedDomainRef != null)
                                    {
                                        lstxele.Add(xe);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            if (lstxele.Count > 0)
                return true;
            else
                return false;
        }
        /// <summary>
        /// CustTyp is handed back whatever the outcome, including a null lookup result. Only a base
        /// type of XML Schema integer counts as numeric, so a decimal-based typed domain returns
        /// false.
        /// </summary>
        public static bool IsNumericTypeTypedMember(string xhref, ref CustomItemType CustTyp)
        {
            TaxonomyManaging ObjTaxonomyManaging = new TaxonomyManaging();
            CustTyp = ObjTaxonomyManaging.GetCustItemTypeByHref(xhref);
            if (CustTyp != null)
            {
                if (CustTyp.BaseItemType == "http://www.w3.org/2001/XMLSchema:integer")
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Fetches the dimension-to-domain map for the layout's hypercube within the sheet's
        /// extended link and wraps every href with its standard-role label. Each dimension key also
        /// records whether it is typed and, if so, whether its typed domain is integer-based. Keys
        /// are fresh LabelHref objects compared by reference, so callers look them up by strHref,
        /// as SetDimensionOrderAccordingToLayout does.
        /// </summary>
        public static Dictionary<LabelHref, List<LabelHref>> GetimensionDomainListInLayout(ref Worksheet curWs, LayoutDetails lyt)
        {
            SheetEditorBL objSheetEditorBL = new SheetEditorBL();
            SheetDetails objSheetDetails = objSheetEditorBL.GetSheetDetails(curWs.Name, false, false);
            TaxonomyManaging ObjTaxonomyManaging = new TaxonomyManaging();
            Dictionary<string, List<string>> dicDimDom = ObjTaxonomyManaging.GetDimensionDomainList(lyt.LayoutHycHref, objSheetDetails.ExtendedLink);
            Dictionary<LabelHref, List<LabelHref>> dicDimDomLabel = new Dictionary<LabelHref, List<LabelHref>>();
            if (dicDimDom.Count > 0)
            {
                foreach (string key in dicDimDom.Keys)
                {
                    LabelHref lblkey = new LabelHref();
                    string dimLabel = ObjTaxonomyManaging.GetLabelValue(key, "http://www.xbrl.org/2003/role/label");
                    lblkey.strHref = key; lblkey.strLabel = dimLabel;
                    XsdElement xe = ObjTaxonomyManaging.GetElementDetailByHref(key);
                    // The element for each dimension key is dereferenced directly, so every key
                    // must resolve in the taxonomy.
                    if (xe.TypedDomainRef != null)
                    {
                        lblkey.IsTyped = true;
                        CustomItemType CustTyp = new CustomItemType();
                        bool isNumeric = IsNumericTypeTypedMember(xe.TypedDomainRef, ref CustTyp);
                        if (isNumeric)
                            lblkey.IsNumeric = true;
                        else
                            lblkey.IsNumeric = false;
                    }
                    else
                    {
                        lblkey.IsTyped = false;
                        lblkey.IsNumeric = false;
                    }
                    List<LabelHref> dicdom = new List<LabelHref>();
                    foreach (string dom in dicDimDom[key])
                    {
                        LabelHref lbldom = new LabelHref();
                        string domLabel = ObjTaxonomyManaging.GetLabelValue(dom, "http://www.xbrl.org/2003/role/label");
                        lbldom.strHref = dom; lbldom.strLabel = domLabel;
                        dicdom.Add(lbldom);
                    }
                    dicDimDomLabel.Add(lblkey, dicdom);
                }
            }
            return dicDimDomLabel;
        }
        /// <summary>
        /// Assigns to plc the first left "#DOM#" placeholder whose top domain cell names
        /// typedDomhref as its second part. With no match, plc keeps what the caller passed, which
        /// in this class is always a newly constructed Placeholder.
        /// </summary>
        public static void GetTypedMemberPlaceholder(ref Worksheet curWs, LayoutDetails lyt, string typedDomhref, ref Placeholder plc)
        {
            List<Placeholder> LeftDomPlh = lyt.GetPlaceholderInRegion("#DOM#", PlaceholderType.Left);
            if (LeftDomPlh.Count > 0)
            {
                foreach (Placeholder p in LeftDomPlh)
                {
                    string myvalue = ((Range)curWs.get_Range(p.StartCol + lyt.GetTopDomainRow(), System.Type.Missing)).Value2.ToNullString();
                    if (myvalue != null)
                    {
                        if (myvalue != "")
                        {
                            string[] parts = Regex.Split(myvalue, DomainElement.S_HycDimDom);
                            if (parts != null)
                            {
                                if (parts[1] == typedDomhref)
                                {
                                    plc = p;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Returns the next number for an integer-based typed member: the cell value at row in the
        /// typed column plus one, or 1 when the cell is empty. For example, a cell holding "07"
        /// gives 8, and a non-integer cell makes Convert.ToInt32 throw.
        /// </summary>
        public static int GetLatestIntegerValue(ref Worksheet curWs, LayoutDetails lyt, string typedDomhref, int row)
        {
            int intValue = 0;
            Placeholder plc = new Placeholder();
            GetTypedMemberPlaceholder(ref curWs, lyt, typedDomhref, ref plc);
            string myvalue = ((Range)curWs.get_Range(plc.StartCol + row, System.Type.Missing)).Value2.ToNullString();
            if (myvalue != null && myvalue != "")
            {
                intValue = Convert.ToInt32(myvalue) + 1;
            }
            else
            {
                intValue = 1;
            }
            return intValue;
        }
        /// <summary>
        /// Writes a domain combination at row, using the typed column of the last href in
        /// lstTypedDimHref to decide where. If that cell is empty, the row is filled in place.
        /// Otherwise the current row is copied and inserted below, and row moves to the new row, a
        /// change the caller sees through ref. The new row gets dotted borders, and lyt is re-read
        /// from the sheet, located by its table start cell, so later steps use the layout as it now
        /// stands.
        /// </summary>
        public static void SetTypedDomainInLayout(ref Worksheet curWs, ref LayoutDetails lyt, List<DomainElement> lstDimDom, List<string> lstTypedDimHref, bool IsNumeric, ref int row)
        {
            string TypedDomHref = "";
            // Only the last href is kept; with an empty list TypedDomHref stays "" and no
            // placeholder will match.
            foreach (string t in lstTypedDimHref)
            {
                TypedDomHref = t;
            }
            Placeholder plc = new Placeholder();
            GetTypedMemberPlaceholder(ref curWs, lyt, TypedDomHref, ref plc);
            string myvalue = ((Range)curWs.get_Range(plc.StartCol + row, System.Type.Missing)).Value2.ToNullString();
            if (myvalue == null)
            {
                SetDomainStringInLayout(ref curWs, row, ref lyt, lstDimDom, lstTypedDimHref);
            }
            else
            {
                Range curR = (Range)curWs.get_Range(lyt.GetActualStartCol() + row, lyt.GetActualEndCol() + row).EntireRow;
                Range nextR = (Range)curWs.get_Range(lyt.GetActualStartCol() + (row + 1), lyt.GetActualEndCol() + (row + 1)).EntireRow;
                nextR.Insert(XlInsertShiftDirection.xlShiftDown, curR.Copy(System.Type.Missing));
                row = row + 1;
                ((Range)curWs.get_Range(lyt.StartCol + row, lyt.TablePlaceholder.EndCol + row)).Borders.LineStyle = XlLineStyle.xlDot;
                LayoutEditorBL objLayoutEditorBL = new LayoutEditorBL();
                List<LayoutDetails> Layoutdet = objLayoutEditorBL.GetLayoutDetailsFromSheet(curWs.Name, true);
                lyt = objLayoutEditorBL.GetLayoutForCell(lyt.TablePlaceholder.StartCol, lyt.TablePlaceholder.StartRow, ref Layoutdet);
                SetDomainStringInLayout(ref curWs, row, ref lyt, lstDimDom, lstTypedDimHref);
            }
        }
        /// <summary>
        /// Writes the combined domain string into the left domain column at rowno. For each
        /// integer-based typed dimension it then adds one to every non-empty number in that column
        /// from rowno+1 through the table's end row, keeping numbers after an inserted member
        /// consecutive. Finally it clears each table cell in rowno that has a value, unless its
        /// formula text contains '=' or it holds "Add Text Box".
        /// </summary>
        public static void SetDomainStringInLayout(ref Worksheet currWs, int rowno, ref LayoutDetails lytdet, List<DomainElement> lstDimDom, List<string> lstTypedDimHref)
        {
            string lefDomCol = lytdet.GetLeftDomainCol();
            string setDom = DomainElement.GetDomainString(lstDimDom);
            ((Range)currWs.get_Range(lefDomCol + rowno, System.Type.Missing)).Value2 = setDom;
            TaxonomyManaging ObjTaxonomyManaging = new TaxonomyManaging();
            foreach (string t in lstTypedDimHref)
            {
                XsdElement xe = ObjTaxonomyManaging.GetElementDetailByHref(t);
                CustomItemType CustTyp = new CustomItemType();
                bool isNumeric = IsNumericTypeTypedMember(xe.TypedDomainRef, ref CustTyp);
                if (isNumeric)
                {
                    if (rowno != lytdet.TablePlaceholder.EndRow)
                    {
                        Placeholder plc = new Placeholder();
                        GetTypedMemberPlaceholder(ref currWs, lytdet, t, ref plc);
                        for (int iCount = rowno + 1; iCount <= lytdet.TablePlaceholder.EndRow; iCount++)
                        {
                            string myvalue = ((Range)currWs.get_Range(plc.StartCol + iCount, System.Type.Missing)).Value2.ToNullString();
                            if (myvalue != null)
                            {
                                int txtnum = Convert.ToInt32(myvalue) + 1;
                                string chVal = "";
                                // Values below 10 are padded to two digits, so 9 becomes "09" and
                                // 12 stays "12".
                                if (txtnum < 10)
                                    chVal = "0" + (txtnum).ToString();
                                else
                                    chVal = (txtnum).ToString();
                                ((Range)currWs.get_Range(plc.StartCol + iCount, System.Type.Missing)).Value2 = chVal;
                            }
                        }
                    }
                }
            }
            // Columns are walked by character code from the table's start column to its end
            // column; each column name built here is a single character.
            for (int j = (int)lytdet.TablePlaceholder.StartCol.Asc(); j <= (int)lytdet.TablePlaceholder.EndCol.Asc(); j++)
            {
                string myvalue = ((Range)currWs.get_Range(j.Chr().ToString() + rowno, System.Type.Missing)).Value2.ToNullString();
                string myformual = "";
                try
                {
                    myformual = ((Range)currWs.get_Range(j.Chr().ToString() + rowno, System.Type.Missing)).Formula.ToNullString();
                }
                catch
                {
                }
                if (myvalue != null && myformual.Contains('=') == false && myvalue != "Add Text Box")
                    ((Range)currWs.get_Range(j.Chr().ToString() + rowno, System.Type.Missing)).Value2 = null;
            }
        }
        /// <summary>
        /// With a single-row table the row is kept but blanked. Each left "#DOM#" cell at rowno is
        /// cleared, the left domain column gets one "0" per placeholder joined by the separator,
        /// and non-formula table cells are cleared. Otherwise the member's row is removed with the
        /// cells below shifted up.
        /// </summary>
        public static void DeleteTypedDomainFromLayout(ref Worksheet currWs, int rowno, ref LayoutDetails lytdet, string TypedDomHref, bool IsNumeric)
        {
            if (lytdet.TablePlaceholder.EndRow == lytdet.TablePlaceholder.StartRow)
            {
                List<Placeholder> LeftDomPlh = lytdet.GetPlaceholderInRegion("#DOM#", PlaceholderType.Left);
                string lefDomCol = lytdet.GetLeftDomainCol();
                string setDom = "";
                foreach (Placeholder plc in LeftDomPlh)
                {
                    Placeholder p = plc;
                    setDom = setDom + "0" + DomainElement.S_HycDimDom;
                    ((Range)currWs.get_Range(p.StartCol + rowno, System.Type.Missing)).Value2 = null;
                }
                // TrimEnd treats the separator's characters as a set and strips the trailing
                // separator left by the loop; with two placeholders the result is "0", separator,
                // "0".
                char[] delimiterChars = DomainElement.S_HycDimDom.ToCharArray();
                setDom = setDom.TrimEnd(delimiterChars);
                ((Range)currWs.get_Range(lefDomCol + rowno, System.Type.Missing)).Value2 = setDom;
                for (int j = (int)lytdet.TablePlaceholder.StartCol.Asc(); j <= (int)lytdet.TablePlaceholder.EndCol.Asc(); j++)
                {
                    string myvalue = ((Range)currWs.get_Range(j.Chr() + rowno.ToString(), System.Type.Missing)).Value2.ToNullString();
                    string myformual = "";
                    try
                    {
                        myformual = ((Range)currWs.get_Range(j.Chr() + rowno.ToString(), System.Type.Missing)).Formula.ToNullString();
                    }
                    catch
                    {
                    }
                    if (myvalue != null && myformual.Contains('=') == false)
                        ((Range)currWs.get_Range(j.Chr() + rowno.ToString(), System.Type.Missing)).Value2 = null;
                }
            }
            else
            {
                // Renumbering runs before the delete while rows rowno+1 to EndRow still hold the
                // later members. For example, members 01, 02, 03 with 02 deleted become 01, 02.
                if (IsNumeric)
                {
                    if (rowno != lytdet.TablePlaceholder.EndRow)
                    {
                        Placeholder plc = new Placeholder();
                        GetTypedMemberPlaceholder(ref currWs, lytdet, TypedDomHref, ref plc);
                        for (int iCount = rowno + 1; iCount <= lytdet.TablePlaceholder.EndRow; iCount++)
                        {
                            string myvalue = ((Range)currWs.get_Range(plc.StartCol + iCount, System.Type.Missing)).Value2.ToNullString();
                            if (myvalue != null)
                            {
                                int txtnum = Convert.ToInt32(myvalue) - 1;
                                string chVal = "";
                                if (txtnum < 10)
                                    chVal = "0" + (txtnum).ToString();
                                else
                                    chVal = (txtnum).ToString();
                                ((Range)currWs.get_Range(plc.StartCol + iCount, System.Type.Missing)).Value2 = chVal;
                            }
                        }
                    }
                }
                Range currRange = (Range)currWs.get_Range(lytdet.GetActualStartCol() + rowno, lytdet.GetActualEndCol() + rowno).EntireRow;
                currRange.Delete(XlDeleteShiftDirection.xlShiftUp);
            }
        }
        /// <summary>
        /// Returns true when any table row already holds LblVal in the typed dimension's column,
        /// compared case-insensitively through ToLower.
        /// </summary>
        public static bool ValidateDuplicateTyepedDomainLabel(ref Worksheet currWs, ref LayoutDetails lytdet, string TypedDimHref, string LblVal)
        {
            Placeholder plc = new Placeholder();
            GetTypedMemberPlaceholder(ref currWs, lytdet, TypedDimHref, ref plc);
            for (int iCount = lytdet.TablePlaceholder.StartRow; iCount <= lytdet.TablePlaceholder.EndRow; iCount++)
            {
                string myvalue = ((Range)currWs.get_Range(plc.StartCol + iCount, System.Type.Missing)).Value2.ToNullString();
                if (myvalue != null)
                {
                    if (myvalue.ToLower() == LblVal.ToLower())
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Rebuilds lstDimDom in the left-to-right order of the left "#DOM#" placeholders, matching
        /// each placeholder's dimension href against the keys' strHref. Dimensions absent from the
        /// layout are dropped, and the same href in two placeholders makes Add throw on the
        /// repeated key.
        /// </summary>
        public static Dictionary<LabelHref, List<LabelHref>> SetDimensionOrderAccordingToLayout(ref Worksheet currWs, ref LayoutDetails lytdet, Dictionary<LabelHref, List<LabelHref>> lstDimDom)
        {
            Dictionary<LabelHref, List<LabelHref>> returnDic = new Dictionary<LabelHref, List<LabelHref>>();
            List<string> returnLst = new List<string>();
            List<Placeholder> LeftDomPlh = lytdet.GetPlaceholderInRegion("#DOM#", PlaceholderType.Left);
            if (LeftDomPlh.Count > 0)
            {
                foreach (Placeholder p in LeftDomPlh)
                {
                    string myvalue = ((Range)currWs.get_Range(p.StartCol + lytdet.GetTopDomainRow(), System.Type.Missing)).Value2.ToNullString();
                    if (myvalue != null)
                    {
                        if (myvalue != "")
                        {
                            string[] parts = Regex.Split(myvalue, DomainElement.S_HycDimDom);
                            if (parts != null)
                            {
                                returnLst.Add(parts[1]);
                            }
                        }
                    }
                }
            }
            foreach (string str in returnLst)
            {
                foreach (LabelHref hr in lstDimDom.Keys)
                {
                    if (str == hr.strHref)
                    {
                        returnDic.Add(hr, lstDimDom[hr]);
                        break;
                    }
                }
            }

            return returnDic;
        }
        /// <summary>
        /// Returns the typed member text at rowNo in the typed dimension's column, or null when
        /// that cell is empty.
        /// </summary>
        public static string GetValueForTypedDomain(ref Worksheet currWs, ref LayoutDetails lyt, string TypedDomHref, int rowNo)
        {
            string value = null;
            Placeholder plc = new Placeholder();
            GetTypedMemberPlaceholder(ref currWs, lyt, TypedDomHref, ref plc);
            string myvalue = ((Range)currWs.get_Range(plc.StartCol + rowNo, System.Type.Missing)).Value2.ToNullString();
            if (myvalue != null)
            {
                if (myvalue != "")
                {
                    value = myvalue;
                }
            }
            return value;
        }
    }
    /// <summary>
    /// Carries an href and its label. IsTyped and IsNumeric are set only on the dimension keys
    /// built by GetimensionDomainListInLayout, and with no equality members defined, instances
    /// compare by reference.
    /// </summary>
    public class LabelHref
    {
        private string strLbl;
        private string strHrf;
        private bool isTyped;
        private bool isNumeric;
        public string strLabel
        {
            get
            {
                return strLbl;
            }
            set
            {
                strLbl = value;
            }
        }
        public string strHref
        {
            get
            {
                return strHrf;
            }
            set
            {
                strHrf = value;
            }
        }
        public bool IsTyped
        {
            get
            {
                return isTyped;
            }
            set
            {
                isTyped = value;
            }
        }
        public bool IsNumeric
        {
            get
            {
                return isNumeric;
            }
            set
            {
                isNumeric = value;
            }
        }
    }
}
