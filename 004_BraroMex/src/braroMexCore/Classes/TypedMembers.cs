using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Excel;
using System.Text.RegularExpressions;
using System.Data;
using System.Xml;
using TaxonomyLoader;
using System.Xml.Linq;
using braroMex.IXVIVEL.Utility;
using DataTable = System.Data.DataTable;

namespace braroMex.braroMexCore.Classes
{
    partial class TypedMembers
    {
        /// <summary>
        /// Checks whether any typed member is present in a original layout
        /// </summary>
        /// <param name="ws">Current Layout Worksheet</param>
        /// <param name="lyt">Current Layout</param>
        /// <param name="lstxele">List of Domain related to Typed Member</param>
        /// <returns>Boolean</returns>
        public static bool IsTypedMemberPresentInLayout(Worksheet ws, LayoutDetails lyt,ref List<XsdElement> lstxele)
        {
            // The region found here decides which placeholders are scanned; when it is empty
            // neither branch runs and the result depends only on what the caller already put in
            // lstxele.
            string strdimpos = GetTypedDimensionPositionInLayout(ws, lyt);
            string strdomhref = string.Empty;
            TaxonomyManaging txMgr = new TaxonomyManaging();
            if (strdimpos == PlaceholderType.Left)
            {
                // In the left region each #DOM# placeholder is a column whose header cell, in the
                // layout's top domain row, holds the domain string; the address is the column
                // letter joined to the row number, so StartCol "D" with top domain row 5 reads
                // "D5".
                List<Placeholder> lstdom = lyt.GetPlaceholderInRegion("#DOM#", PlaceholderType.Left);

                if (lstdom.Count > 0)
                {
                    foreach (Placeholder plcDom in lstdom)
                    {
                        strdomhref = null;
                        strdomhref = ExtensionMethods.ToNullString(ws.get_Range(plcDom.StartCol + lyt.GetTopDomainRow()).Value2);
                        if (strdomhref != null && strdomhref != string.Empty)
                        {
                            // Element [1] of the split on DomainElement.S_HycDimDom is taken as
                            // the dimension href and looked up in the taxonomy; the other parts of
                            // the header string are not used here.
                            string[] spldimdom = Regex.Split(strdomhref, DomainElement.S_HycDimDom);
                            if (spldimdom != null)
                            {
                                XsdElement dimxelem = txMgr.GetElementDetailByHref(spldimdom[1]);
                                if (dimxelem != null)
                                {
                                    // A non-null TypedDomainRef is the test for a typed dimension
                                    // throughout this class; explicit dimensions carry none and
                                    // are not added.
                                    if (dimxelem.TypedDomainRef != null)
                                    {
                                        // Entries are appended to the caller's list without
                                        // clearing it or checking for repeats, so passing the same
                                        // list twice doubles them.
                                        lstxele.Add(dimxelem);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else if (strdimpos == PlaceholderType.Top)
            {
                // Top-region counterpart of the loop above: each placeholder is a row, and its
                // header is read from the layout's left domain column on that row.
                List<Placeholder> lstdom = lyt.GetPlaceholderInRegion("#DOM#", PlaceholderType.Top);
                if (lstdom.Count > 0)
                {
                    foreach (Placeholder plcDom in lstdom)
                    {
                        strdomhref = null;
                        strdomhref = ExtensionMethods.ToNullString(ws.get_Range(lyt.GetLeftDomainCol() +plcDom.StartRow).Value2);
                        if (strdomhref!=null && strdomhref!=string.Empty)
                        {
                            string[] spldimdom = Regex.Split(strdomhref, DomainElement.S_HycDimDom);
                            if (spldimdom != null)
                            {
                                XsdElement dimxelem = txMgr.GetElementDetailByHref(spldimdom[1]);
                                if (dimxelem != null)
                                {
                                    if (dimxelem.TypedDomainRef != null)
                                    {
                                        lstxele.Add(dimxelem);
                                    }
                                }
                            }
                        }
                    }
                }
            }


            // Any entry in lstxele gives true, including entries the caller placed there before
            // the call.
            if(lstxele.Count>0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks whether typed member is numeric
        /// </summary>
        /// <param name="xhref">Href for Typed Dimension</param>
        /// <param name="CustTyp">data type of Typed Dimension</param>
        /// <returns>Boolean</returns>
        public static bool IsNumericTypeTypedMember(string xhref,ref CustomItemType CustTyp)
        {
            TaxonomyManaging txMgr = new TaxonomyManaging();
            // CustTyp is replaced through ref before the test, so the caller receives the
            // looked-up custom type even when the result is false.
            CustTyp = txMgr.GetCustItemTypeByHref(xhref);
            if (CustTyp != null)
            {
                // Only this exact namespace:local string for XML Schema integer counts as numeric;
                // any other base type, such as decimal, gives false.
                if (CustTyp.BaseItemType == "http://www.w3.org/2001/XMLSchema:integer")
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Checks whether a dimension is typed
        /// </summary>
        /// <param name="dimHref">Href for Dimension</param>
        /// <returns>Boolean</returns>
        public static bool IsDimensionTyped(string dimHref)
        {
            // Any exception from the taxonomy lookup is swallowed and reported as false, so
            // callers cannot tell an untyped dimension from a failed lookup.
            try
            {
                TaxonomyManaging txMgr = new TaxonomyManaging();
                XsdElement dimxelem = txMgr.GetElementDetailByHref(dimHref);
                if (dimxelem != null)
                {
                    if (dimxelem.TypedDomainRef != null)
                    {
                        return true;
                    }
                }
            }
            catch
            { }
            return false;
        }

        /// <summary>
        /// Returns placeholder dimension position in current layout
        /// </summary>
        /// <param name="ws">Current Layout Worksheet</param>
        /// <param name="lyt">Current Layout</param>
        /// <returns>Placeholder Position</returns>
        public static string GetTypedDimensionPositionInLayout(Worksheet ws, LayoutDetails lyt)
        {
            // Starts empty; an empty result means no typed dimension was found in either region,
            // and the Left/Top comparisons made by callers then match nothing, so they do nothing.
            string strdimType=string.Empty;
            string strdomhref = string.Empty;
            TaxonomyManaging txMgr = new TaxonomyManaging();
            List<Placeholder> lstdom = lyt.GetPlaceholderInRegion("#DOM#", PlaceholderType.Left);
            // The left region is scanned first; break leaves the placeholder loop at the first
            // typed dimension found there.
            if (lstdom.Count > 0)
            {
                foreach (Placeholder plcDom in lstdom)
                {
                    strdomhref = ExtensionMethods.ToNullString(ws.get_Range(plcDom.StartCol + lyt.GetTopDomainRow()).Value2);
                    if (strdomhref != null && strdomhref != string.Empty)
                    {
                        string[] spldimdom = Regex.Split(strdomhref, DomainElement.S_HycDimDom);
                        if (spldimdom != null)
                        {
                            XsdElement dimxelem = txMgr.GetElementDetailByHref(spldimdom[1]);
                            if (dimxelem != null)
                            {
                                if (dimxelem.TypedDomainRef != null)
                                {
                                    strdimType = PlaceholderType.Left;
                                    break;
                                }
                            }
                        }
                    }
                }
            }

             // The top region is scanned whether or not the left one matched, so a typed dimension
             // in the top region overwrites Left and the result is Top when both regions hold one.
             lstdom = lyt.GetPlaceholderInRegion("#DOM#", PlaceholderType.Top);
            if (lstdom.Count > 0)
            {
                foreach (Placeholder plcDom in lstdom)
                {
                    strdomhref = ExtensionMethods.ToNullString(ws.get_Range(lyt.GetLeftDomainCol() + plcDom.StartRow).Value2);
                    if (strdomhref != null && strdomhref != string.Empty)
                    {
                        string[] spldimdom = Regex.Split(strdomhref, DomainElement.S_HycDimDom);
                        if (spldimdom != null)
                        {
                            XsdElement dimxelem = txMgr.GetElementDetailByHref(spldimdom[1]);
                            if (dimxelem != null)
                            {
                                if (dimxelem.TypedDomainRef != null)
                                {
                                    strdimType = PlaceholderType.Top;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return strdimType;
        }

        /// <summary>
        /// Return List of domain added in layout with domain name dictionary
        /// </summary>
        /// <param name="curWs">Current Worksheet of Layout</param>
        /// <param name="lyt">Current Layout</param>
        /// <returns>Dimensions with their domains</returns>
        public static Dictionary<LabelHref, List<LabelHref>> GetimensionDomainListInLayout(Worksheet curWs, LayoutDetails lyt)
        {
            // SheetDetails built from the worksheet name supplies the extended link which,
            // together with the layout's LayoutHycHref, scopes every taxonomy query in this
            // method.
            SheetDetails shtDet = new SheetDetails(curWs.Name.ToString());
            TaxonomyManaging txMgr = new TaxonomyManaging();
            // Keys are dimension hrefs and values their member hrefs, in the order the taxonomy
            // returns them; SetDimensionOrderAccordingToLayout later reorders the result to match
            // the sheet.
            Dictionary<string, List<string>> dicdim = txMgr.GetDimensionDomainList(lyt.LayoutHycHref, shtDet.ExtendedLink);
            Dictionary<LabelHref, List<LabelHref>> dicNeew = new Dictionary<LabelHref, List<LabelHref>>();
            if (dicdim.Count > 0)
            {
                foreach (string key in dicdim.Keys)
                {
                    LabelHref lblH = new LabelHref();
                    // The label role is the presentation arc's PreferredLabel when an arc exists,
                    // otherwise the standard label role; member labels below are chosen the same
                    // way.
                    PresentationArc pa = txMgr.GetPresentationArcsForDomainHref(shtDet.ExtendedLink, lyt.LayoutHycHref, key);
                    string strdimlbl = string.Empty;
                    if (pa != null)
                     {
                         strdimlbl = txMgr.GetLabelValue(key, pa.PreferredLabel);
                     }
                     else
                     {
                         strdimlbl = txMgr.GetLabelValue(key, "http://www.xbrl.org/2003/role/label");
                     }
                    lblH.strHref = key;
                    lblH.strLabel = strdimlbl;

                    XsdElement xelc = txMgr.GetElementDetailByHref(key);
                    // Typed dimensions are flagged, and IsNumeric comes from the custom item type
                    // of the typed domain element; explicit dimensions are marked neither typed
                    // nor numeric.
                    if (xelc.TypedDomainRef != null)
                    {
                        lblH.IsTyped = true;

                        CustomItemType txitm = new CustomItemType();
                        // The TypedDomainRef, not the dimension href, is passed, so the numeric
                        // test looks at the type of the typed domain element.
                        bool blnisnumeric = IsNumericTypeTypedMember(xelc.TypedDomainRef, ref txitm);
                        if (blnisnumeric)
                        {
                            lblH.IsNumeric = true;
                        }
                        else
                        {
                            lblH.IsNumeric = false;
                        }
                    }
                    else
                    {
                        lblH.IsTyped = false;
                        lblH.IsNumeric = false;
                    }
                    List<LabelHref> lstnew = new List<LabelHref>();
                    // Each member becomes a LabelHref holding href and label; the grid and the
                    // sheet show labels, and GetDomainElementList and the top writer map a label
                    // back to its href.
                    foreach (string strval in dicdim[key])
                    {
                        LabelHref lblHval = new LabelHref();
                        string strdomlbl = string.Empty;
                        PresentationArc pardom = txMgr.GetPresentationArcsForDomainHref(shtDet.ExtendedLink, lyt.LayoutHycHref, strval);
                        if (pardom != null)
                        {
                            strdomlbl = txMgr.GetLabelValue(strval, pardom.PreferredLabel);
                        }
                        else
                        {
                            strdomlbl = txMgr.GetLabelValue(strval, "http://www.xbrl.org/2003/role/label");
                        }
                        lblHval.strHref = strval;
                        lblHval.strLabel = strdomlbl;
                        lstnew.Add(lblHval);
                    }

                    // Explicit dimensions get a literal "Total" entry, with "Total" as both label
                    // and href, inserted at the front, so members [A, B] become [Total, A, B];
                    // typed dimensions get no such entry.
                    if (xelc.TypedDomainRef == null)
                    {
                        LabelHref lblHval = new LabelHref();
                        lblHval.strHref = "Total";
                        lblHval.strLabel = "Total";
                        lstnew.Insert(0, lblHval);
                    }

                    dicNeew.Add(lblH, lstnew);

                }
            }
            return dicNeew;
        }


        /// <summary>
        /// Get typed member Placeholder
        /// </summary>
        /// <param name="curWs">Active WorkSheet</param>
        /// <param name="lyt">Layout</param>
        /// <param name="typedDomhref">href</param>
        /// <param name="plc">Found Placeholder</param>
        public static void GetTypedMemberPlaceholder(Worksheet curWs, LayoutDetails lyt, string typedDomhref, ref Placeholder plc)
        {
            // plc changes only on a match; when the position is empty or no header matches, the
            // caller keeps the Placeholder it passed in.
            string strdimpos = GetTypedDimensionPositionInLayout(curWs, lyt);
            if (strdimpos == PlaceholderType.Left)
            {
                List<Placeholder> lstdim = lyt.GetPlaceholderInRegion("#DOM#", PlaceholderType.Left);
                if (lstdim.Count > 0)
                {

                    foreach (Placeholder pt in lstdim)
                    {
                        string domval = ExtensionMethods.ToNullString(curWs.get_Range(pt.StartCol + lyt.GetTopDomainRow()).Value2);
                        if (domval != null && domval != string.Empty)
                        {
                            string[] spldomhref = Regex.Split(domval, DomainElement.S_HycDimDom);
                            if (spldomhref != null)
                            { 
                                // The match is exact, case-sensitive equality of the header's
                                // dimension href with typedDomhref; the first matching placeholder
                                // wins.
                                if(spldomhref[1]==typedDomhref)
                                {
                                    plc = pt;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            else if (strdimpos == PlaceholderType.Top)
            {
                List<Placeholder> lstdim = lyt.GetPlaceholderInRegion("#DOM#", PlaceholderType.Top);
                if (lstdim.Count > 0)
                {
                    foreach (Placeholder pt in lstdim)
                    {
                        string domval = ExtensionMethods.ToNullString(curWs.get_Range(lyt.GetLeftDomainCol() + pt.StartRow).Value2);
                        if (domval != null && domval != string.Empty)
                        {
                            string[] spldomhref = Regex.Split(domval, DomainElement.S_HycDimDom);
                            if (spldomhref != null)
                            {
                                if (spldomhref[1] == typedDomhref)
                                {
                                    plc = pt;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the next integer for a numeric typed member: the value in the member cell at the
        /// given row plus one, or 1 when the cell is empty, so "7" gives 8. The cell is addressed
        /// by the placeholder's StartCol and the row, the left-region arrangement.
        /// </summary>
        public static int GetLatestIntegerValue(Worksheet curWs, LayoutDetails lyt, string typedDomhref,int row)
        {
            int max=0;
            Placeholder pt = new Placeholder();
            GetTypedMemberPlaceholder(curWs,lyt,typedDomhref,ref pt);
            string nm = ExtensionMethods.ToNullString(curWs.get_Range(pt.StartCol + row).Value2);
            if (nm != null && nm != string.Empty)
            {
                // Convert.ToInt32 throws FormatException for text that is not a whole number, such
                // as "7.5".
                max = Convert.ToInt32(nm) + 1;
            }
            else
            {
                 max = 1;
            }
            return max;
        }


        /// <summary>
        /// Write current typed dimension data to remove them.
        /// </summary>
        /// <param name="currWs">Current Worksheet</param>
        /// <param name="rowno">Typed Member Row No</param>
        /// <param name="col">Typed Member Column Name</param>
        /// <param name="lytdet">Current Layout</param>
        /// <param name="lstxele">List of Typed Dimensions</param>
        public static void DeleteTypedDomainFromLayout(Worksheet currWs, int rowno, string col, ref LayoutDetails lytdet, List<XsdElement> lstxele)
        {
            try
            {
                // Each typed dimension element is turned into its href through its Id; the list is
                // handed to the save at the end.
                TaxonomyManaging txMgr = new TaxonomyManaging();
                List<string> listTypedDimHref = new List<string>();
                foreach (XsdElement xele in lstxele)
                {
                    string HycHref = txMgr.GetHrefById(xele.Id);
                    listTypedDimHref.Add(HycHref);
                }
                //Page Level Data
                DataTable dtTemp = null;

                //Layout Level data;
                List<TypedDimLayoutData> lytdataori = GetDataFromLayout(currWs, lytdet);

                // The dimension map is put in layout order so that dtTemp's columns line up, one
                // to one, with the #DOM# placeholders that GetTypedDomainValue reads.
                Dictionary<LabelHref, List<LabelHref>> tempglobDimDoms = GetimensionDomainListInLayout(currWs, lytdet);

                tempglobDimDoms = SetDimensionOrderAccordingToLayout(currWs, ref lytdet, tempglobDimDoms);

                dtTemp = new DataTable();

                // One column per dimension, with the label as both caption and name; DataTable
                // rejects a second column with the same name (case-insensitive) with
                // DuplicateNameException, so two dimensions sharing a label fail here.
                foreach (LabelHref lbls in tempglobDimDoms.Keys)
                {
                    DataColumn dc = new DataColumn();
                    dc.Caption = lbls.strLabel;
                    dc.ColumnName = lbls.strLabel;
                    dtTemp.Columns.Add(dc);
                }
                                // GetTypedDomainValue fills dtTemp with the members now on the
                                // sheet and returns string.Empty on every path, so the branch
                                // below is taken.
                                string strtyp = GetTypedDomainValue(currWs, lytdet, ref dtTemp);
                if (strtyp == string.Empty)
                {
                    string str = string.Empty;

                    // The key of the row being deleted is built by joining, with commas and in
                    // placeholder order, the member of every valid dimension placeholder; it must
                    // match the key built from dtTemp rows below.
                    string typedDimPos = GetTypedDimensionPositionInLayout(currWs, lytdet);
                    if (typedDimPos == PlaceholderType.Left)
                    {
                        List<Placeholder> lstplc = lytdet.GetPlaceholderInRegion("#DOM#", PlaceholderType.Left);
                        foreach (Placeholder plcElle in lstplc)
                        {
                            string strdim = ExtensionMethods.ToNullString(currWs.get_Range(plcElle.StartCol + lytdet.GetTopDomainRow()).Value2);
                            if (strdim != null)
                            {
                                // isValidDim leaves out the restated and consolidated dimensions,
                                // keeping this key the same shape as the joined table rows.
                                if (isValidDim(strdim))
                                {
                                    // Left region: the member for this placeholder is in its
                                    // column at rowno.
                                    str = str + "," + ExtensionMethods.ToNullString(currWs.get_Range(plcElle.StartCol + rowno).Value2);
                                }
                            }
                        }

                    }
                    else if (typedDimPos == PlaceholderType.Top)
                    {
                        Placeholder plcTop = GetTopDomainPlaceholder(currWs, lytdet);
                        List<Placeholder> lstplc = lytdet.GetPlaceholderInRegion("#DOM#", PlaceholderType.Top);
                        foreach (Placeholder plcElle in lstplc)
                        {
                            string strdim = ExtensionMethods.ToNullString(currWs.get_Range(lytdet.GetLeftDomainCol() + plcElle.StartRow).Value2);
                            if (strdim != null)
                            {
                                if (isValidDim(strdim))
                                {
                                    // Top region: the member for this placeholder is in column col
                                    // on the placeholder's row.
                                    str = str + "," + ExtensionMethods.ToNullString(currWs.get_Range(col + plcElle.StartRow).Value2);
                                }
                            }
                        }
                    }


                    // TrimStart removes every leading comma, not only the first, so ",,X,Y"
                    // becomes "X,Y"; table-row keys are trimmed the same way so the two still
                    // compare equal.
                    str = str.TrimStart(",".ToCharArray());

                    // With no members found there is nothing to match, and the sheet is left as it
                    // is.
                    if (str != string.Empty)
                    {
                        for (int rno = 0; rno < dtTemp.Rows.Count; rno++)
                        {
                            string newStr = string.Empty;
                            for (int colno = 0; colno < dtTemp.Columns.Count; colno++)
                            {
                                // Empty grid cells add nothing between commas, so a row (null, X,
                                // Y) joins and trims to "X,Y", the same as the sheet key.
                                newStr = newStr + "," + dtTemp.Rows[rno][colno];
                            }
                            newStr = newStr.TrimStart(",".ToCharArray());
                            if (str == newStr)
                            {
                                // Only the first matching row is removed; the comparison is
                                // case-sensitive.
                                dtTemp.Rows.RemoveAt(rno);
                                break;
                            }
                        }
                        // The remaining rows are written back with IsShowErr false, so save errors
                        // reach the catch below, and IsDataToRetain true, so cell data is
                        // snapshotted and restored around the rewrite.
                        SaveTypedDimensionDomainInLayout(currWs, lytdet, dtTemp, tempglobDimDoms, listTypedDimHref,false,true);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure in the whole sequence is shown with the GEN_02 message and the
                // exception; nothing is returned to the caller.
                MsgBox.Show(MessageResource.GEN_02, ex);
            }
        }


        /// <summary>
        /// Check whether duplicates value is added as domain for Typed Dimensions
        /// </summary>
        /// <param name="dtTemp">Table from GlobalDomainList</param>
        /// <param name="globDimDoms">Global Dimension List</param>
        /// <returns>Validation message</returns>
        public static string ValidateDuplicateTyepedDomainLabel(ref DataTable dtTemp, Dictionary<LabelHref, List<LabelHref>> globDimDoms)
        {
            string strmsg = string.Empty;

            // First pass: every blank or null cell in a column whose caption matches a dimension
            // label adds that label to the message once; typed and explicit dimensions are treated
            // alike.
            for (int rcou = 0; rcou < dtTemp.Rows.Count; rcou++)
            {
                for (int dcou = 0; dcou < dtTemp.Columns.Count; dcou++)
                {
                    foreach (LabelHref lbl in globDimDoms.Keys)
                    {
                        if (lbl.strLabel == dtTemp.Columns[dcou].Caption)
                        {
                            if (dtTemp.Rows[rcou][dcou].ToNullString() == null || dtTemp.Rows[rcou][dcou].ToNullString().Trim() == string.Empty)
                            {
                                if(lbl.IsTyped)
                                {
                                    if(!strmsg.Contains(lbl.strLabel))
                                        strmsg = strmsg + ", " + lbl.strLabel;

                                }
                                else
                                {
                                    if (!strmsg.Contains(lbl.strLabel))
                                        strmsg = strmsg + ", " + lbl.strLabel;
                                }
                                // break leaves the label loop once the cell's dimension has been
                                // found.
                                break;
                            }
                        }
                    }
                }
            }
            if (strmsg != string.Empty)
            {
                // The message is built as ", A, B", so the leading comma and space are trimmed,
                // giving "Value for A, B should be completed. ...".
                strmsg = strmsg.TrimStart(",".ToCharArray());
                strmsg = strmsg.TrimStart();
                strmsg = "Value for " + strmsg + " should be completed. Please fill in the required information before saving.";
            }

            TaxonomyManaging txMgr = new TaxonomyManaging();

            // Second pass, run only when nothing is missing: each date-typed column is checked row
            // by row.
            if (strmsg == string.Empty)
            {
                for (int cm = 0; cm < dtTemp.Columns.Count; cm++)
                {
                    bool strout = false;
                    foreach (LabelHref lbl in globDimDoms.Keys)
                    {
                        if (lbl.strLabel == dtTemp.Columns[cm].Caption)
                        {
                            // The dimension element's Type is the starting type name; for a typed
                            // dimension the restriction lookup below may replace it through ref
                            // with the type the date test uses.
                            XsdElement globXmlele = txMgr.GetElementDetailByHref(lbl.strHref);

                            string strpredT = globXmlele.Type;

                            if (globXmlele.TypedDomainRef != null)
                            {
                                string strNsPrefix = string.Empty;
                                string strNsval = string.Empty;
                                string strDocName = txMgr.GetNamespaceNameForHref(globXmlele.TypedDomainRef, ref strNsPrefix, ref strNsval);
                                SimpleRestriction stSmp = XbrlType.GetSimpleRestrictionForType(strNsval, strNsPrefix, ref strpredT);
                            }

                            // Only columns whose resolved type is XML Schema date are checked;
                            // other columns pass untouched.
                            if (strpredT == "http://www.w3.org/2001/XMLSchema:date")
                            {
                                for (int rw = 0; rw < dtTemp.Rows.Count; rw++)
                                {
                                    string strDateVal = string.Empty;
                                    // Null cells and "Total" in any letter case are skipped.
                                    if (ExtensionMethods.ToNullString(dtTemp.Rows[rw][cm]) != null && ExtensionMethods.ToNullString(dtTemp.Rows[rw][cm]).ToLower() != "Total".ToLower())
                                    {
                                        string str = ExtensionMethods.ToNullString(dtTemp.Rows[rw][cm]);
                                        DateTime dt = DateTime.MinValue;
                                        // DateTime.TryParse uses the current culture, so which
                                        // texts parse depends on the machine's regional settings.
                                        if (!DateTime.TryParse(str, out dt))
                                        {
                                            // Row and column numbers in the message are 1-based:
                                            // cm 0 and rw 2 are reported as column number 1 row
                                            // number 3.
                                            strmsg = strmsg + " Please enter valid date value in datagrid at column number: " + (cm + 1) + " row number: " + (rw + 1) + "\n";
                                            strout = true;
                                        }
                                        else
                                        {
                                            // The accepted range runs from 1900-01-01 through
                                            // 2050-12-31, both ends included.
                                            DateTime minDate = new DateTime(1900, 1, 1);
                                            DateTime maxdate = new DateTime(2050, 12, 31);
                                            if (dt >= minDate && dt <= maxdate)
                                            {

                                            }
                                            else
                                            {
                                                strmsg = strmsg + " Please enter valid date value between  01-01-1900 and 31-12-2050 in datagrid at column number: " + (cm + 1) + " row number: " + (rw + 1) + "\n";
                                                strout = true;
                                            }
                                        }

                                    }
                                }
                            }

                        }
                    }
                    // After the first column with a bad date, later columns are not checked; every
                    // bad row in that column is still listed.
                    if (strout)
                    {
                        break;
                    }
                }
            }

            if (strmsg == string.Empty)
            {
                // Third pass, only when there are no errors so far: each parseable date is
                // rewritten in the caller's table as dd-MM-yyyy, so a value read as 5 March 2021
                // becomes "05-03-2021" before it reaches the sheet.
                for (int cm = 0; cm < dtTemp.Columns.Count; cm++)
                {
                    foreach (LabelHref lbl in globDimDoms.Keys)
                    {
                        if (lbl.strLabel == dtTemp.Columns[cm].Caption)
                        {
                            XsdElement globXmlele = txMgr.GetElementDetailByHref(lbl.strHref);
                            string strpredT = globXmlele.Type;

                            if (globXmlele.TypedDomainRef != null)
                            {
                                string strNsPrefix = string.Empty;
                                string strNsval = string.Empty;
                                string strDocName = txMgr.GetNamespaceNameForHref(globXmlele.TypedDomainRef, ref strNsPrefix, ref strNsval);
                                SimpleRestriction stSmp = XbrlType.GetSimpleRestrictionForType(strNsval, strNsPrefix, ref strpredT);
                            }


                            if (strpredT == "http://www.w3.org/2001/XMLSchema:date")
                            {
                                for (int rw = 0; rw < dtTemp.Rows.Count; rw++)
                                {
                                    if (ExtensionMethods.ToNullString(dtTemp.Rows[rw][cm]) != null && ExtensionMethods.ToNullString(dtTemp.Rows[rw][cm]).ToLower() != "Total".ToLower())
                                    {
                                        string str = ExtensionMethods.ToNullString(dtTemp.Rows[rw][cm]);
                                        DateTime dt = DateTime.MinValue;
                                        if (DateTime.TryParse(str, out dt))
                                        {
                                            dtTemp.Rows[rw][cm] = dt.ToString("dd-MM-yyyy");
                                        }
                                    }
                                }
                            }
                            // Here break stops at the first matching label, unlike the second
                            // pass, which keeps scanning labels.
                            break;
                        }
                    }
                }
            }




            // Fourth pass, run whatever earlier passes reported: each row is joined with commas
            // and compared, case-insensitively, with every other row; the first duplicate adds a
            // message and ends the pass.
            for (int c = 0; c < dtTemp.Rows.Count; c++)
            {
                bool brk = false;
                string strv = string.Empty;
                for (int col = 0; col < dtTemp.Columns.Count; col++)
                {
                    if (ExtensionMethods.ToNullString(dtTemp.Rows[c][col]) != null || ExtensionMethods.ToNullString(dtTemp.Rows[c][col]) != string.Empty)
                    {
                        strv = strv + "," + ExtensionMethods.ToNullString(dtTemp.Rows[c][col]);
                    }

                }
                strv = strv.TrimStart(",".ToCharArray());
                if (strv != string.Empty)
                {
                    for (int i = 0; i < dtTemp.Rows.Count; i++)
                    {
                        string strinner = string.Empty;
                        // When i equals c, strinner stays empty and cannot equal strv, which is
                        // non-empty at this point.
                        if (i != c)
                        {
                            for (int cl = 0; cl < dtTemp.Columns.Count; cl++)
                            {
                                if (ExtensionMethods.ToNullString(dtTemp.Rows[i][cl]) != null || ExtensionMethods.ToNullString(dtTemp.Rows[i][cl]) != string.Empty)
                                {
                                    strinner = strinner + "," + ExtensionMethods.ToNullString(dtTemp.Rows[i][cl]);
                                }
                            }
                        }
                        strinner = strinner.TrimStart(",".ToCharArray());
                        if (strv.ToLower() == strinner.ToLower())
                        {
                            // The message uses the other row's text, so rows "North,2020" and
                            // "north,2020" report "north,2020 combination is already present in
                            // datagrid.".
                            strmsg = strmsg + "," + strinner + " combination is already present in datagrid.\n";
                            brk = true;
                            break;
                        }
                    }
                }
                if (brk)
                {
                    break;
                }

            }

            // An empty result means the table passed; a leading comma left by the duplicate
            // message is trimmed.
            strmsg = strmsg.TrimStart(",".ToCharArray());

            return strmsg;
        }

        /// <summary>
        /// Check whether duplicates value is added as domain for Typed Dimensions
        /// </summary>
        /// <param name="dt">Typed Table</param>
        /// <param name="TypedDim">Typed Dimension Caption</param>
        /// <param name="LblVal">Value to check</param>
        /// <param name="Rowskip">Row to skip</param>
        /// <returns>True if value is already present</returns>
        public static bool ValidateDuplicateTyepedDomainLabel(DataTable dt,string TypedDim,string LblVal,int Rowskip)
        {
            // Only the first column whose caption equals TypedDim is searched; if none matches the
            // result is false.
            for (int cm = 0; cm < dt.Columns.Count; cm++)
            {
                if (dt.Columns[cm].Caption == TypedDim)
                {
                    for (int rw = 0; rw < dt.Rows.Count; rw++)
                    {
                        // Rowskip is the row being edited; a value outside 0 to Rows.Count - 1,
                        // such as -1, makes every row count.
                        if (rw != Rowskip)
                        {
                            string Str = ExtensionMethods.ToNullString(dt.Rows[rw][cm]);
                            if (Str != null)
                            {
                                // The comparison is case-insensitive, so "north" duplicates
                                // "North"; LblVal must not be null because ToLower is called on
                                // it.
                                if (Str.ToLower() == LblVal.ToLower())
                                {
                                    return true;
                                }
                            }
                        }
                    }
                    break;
                }
            }
            return false;
        }


        /// <summary>
        /// Set Domain list as per Placeholder present in layout
        /// </summary>
        /// <param name="currWs">Current Layout Worksheet</param>
        /// <param name="lytdet">Current Layout</param>
        /// <param name="lstDimDom">List of Dimension with Domain</param>
        /// <returns>Dictionary containing Dimension and related Domain in order as per layout</returns>
        public static Dictionary<LabelHref, List<LabelHref>> SetDimensionOrderAccordingToLayout(Worksheet currWs, ref LayoutDetails lytdet, Dictionary<LabelHref, List<LabelHref>> lstDimDom)
        {
            // The result holds only dimensions whose headers appear in the layout, in header
            // order; taxonomy dimensions absent from the sheet are dropped, and an empty position
            // yields an empty dictionary.
            Dictionary<LabelHref, List<LabelHref>> dicnew = new Dictionary<LabelHref, List<LabelHref>>();
            string strdimPos = TypedMembers.GetTypedDimensionPositionInLayout(currWs, lytdet);
            

            if (strdimPos == PlaceholderType.Left)
            {
                // Left region: every non-empty header is kept, restated and consolidated ones
                // included, whereas the top branch below filters them with isValidDim.
                List<string> lstcolhref = new List<string>();
                List<Placeholder> lstdom = lytdet.GetPlaceholderInRegion("#DOM#", PlaceholderType.Left);
                if (lstdom.Count > 0)
                {
                    foreach (Placeholder plcElle in lstdom)
                    {
                        string strdim = ExtensionMethods.ToNullString(currWs.get_Range(plcElle.StartCol + lytdet.GetTopDomainRow()).Value2);
                        if (strdim != null && strdim != string.Empty)
                        {
                            string[] splddimhref = Regex.Split(strdim, DomainElement.S_HycDimDom);
                            if (splddimhref != null)
                            {
                                lstcolhref.Add(splddimhref[1]);
                            }
                        }
                    }
                    // For each header href in layout order, the first key with that href is copied
                    // with its member list: layout [B, A] over {A, B, C} gives {B, A}. A href
                    // repeated in the layout makes Add throw ArgumentException.
                    foreach (string strhref in lstcolhref)
                    {
                        foreach (LabelHref lblh in lstDimDom.Keys)
                        {
                            if (strhref == lblh.strHref)
                            {
                                dicnew.Add(lblh, lstDimDom[lblh]);
                                break;
                            }
                        }
                    }
                }
            }
            else if (strdimPos == PlaceholderType.Top)
            {
                List<string> lstrowhref = new List<string>();
                List<Placeholder> lstdom = lytdet.GetPlaceholderInRegion("#DOM#", PlaceholderType.Top);
                if (lstdom.Count > 0)
                {
                    foreach (Placeholder plcElle in lstdom)
                    {
                        string strdim = ExtensionMethods.ToNullString(currWs.get_Range(lytdet.GetLeftDomainCol() + plcElle.StartRow).Value2);
                        if (strdim != null && strdim != string.Empty)
                        {
                            // isValidDim leaves out the restated and consolidated dimensions, so
                            // they get no column in the grid built from this map.
                            if (isValidDim(strdim))
                            {
                                string[] splddimhref = Regex.Split(strdim, DomainElement.S_HycDimDom);
                                if (splddimhref != null)
                                {
                                    lstrowhref.Add(splddimhref[1]);
                                }
                            }
                        }
                    }
                    foreach (string strhref in lstrowhref)
                    {
                        foreach (LabelHref lblh in lstDimDom.Keys)
                        {
                            if (strhref == lblh.strHref)
                            {
                                dicnew.Add(lblh, lstDimDom[lblh]);
                                break;
                            }
                        }
                    }
                }
            }

            return dicnew;
        }

        /// <summary>
        /// Gets value for particular typed dimension placeholder from a string
        /// </summary>
        /// <param name="currWs">Current Worksheet</param>
        /// <param name="lyt">Current Layout</param>
        /// <param name="TypedDomHref">Typed Dimension Href</param>
        /// <param name="rowNo">Row Number</param>
        /// <param name="col">Column Name</param>
        /// <returns>Typed member value</returns>
        public static string GetValueForTypedDomain(Worksheet currWs, ref LayoutDetails lyt, string TypedDomHref, int rowNo, string col)
        {
            string tlbl = null;
            Placeholder plc = new Placeholder();
            // The placeholder is found by matching the header's dimension href;
            // IsPlaceholderVertical then decides whether the member is read down a column or along
            // a row.
            GetTypedMemberPlaceholder(currWs, lyt, TypedDomHref, ref plc);
            string strdim = null;
            // Vertical: the placeholder's column at rowNo, so "C" and 12 give "C12". Otherwise
            // column col on the placeholder's row, so "H" and 4 give "H4".
            if (lyt.IsPlaceholderVertical(plc))
            {
                strdim = ExtensionMethods.ToNullString(currWs.get_Range(plc.StartCol + rowNo).Value2);
            }
            else
            {
                strdim = ExtensionMethods.ToNullString(currWs.get_Range(col + plc.StartRow).Value2);
            }
            // An empty cell returns null, not an empty string.
            if (strdim != null && strdim != string.Empty)
            {
                tlbl = strdim;
            }
            return tlbl;
        }

        /// <summary>
        /// Get Typed Domain Value based on layout position.
        /// </summary>
        /// <param name="curWs">Active Worksheet</param>
        /// <param name="lyt">Active Layout</param>
        /// <param name="dt">Table to fill</param>
        /// <returns>Empty string</returns>
        public static string GetTypedDomainValue(Worksheet curWs,LayoutDetails lyt, ref DataTable dt)
        {
            LayoutEditorBL bll = new LayoutEditorBL();
            // lyt is replaced by the root layout for the same LayoutIndex, so positions are read
            // from the root; the caller's variable is unchanged because lyt is not passed by ref.
            lyt = bll.GetRootLayoutDetail(curWs, lyt.LayoutIndex);
            string strdimPos = GetTypedDimensionPositionInLayout(curWs, lyt);
            if (strdimPos == PlaceholderType.Left)
            {
                // Left region: the table must have one column per left #DOM# placeholder; on a
                // mismatch dt is returned without rows.
                int nrows = lyt.GetPlaceholderInRegion("#DOM#",strdimPos).Count;
                if (nrows != dt.Columns.Count)
                {
                    return string.Empty;
                }
                // One DataRow per table row from StartRow to EndRow inclusive; grid column j is
                // read from the column j steps after the layout's StartCol, computed through Asc
                // and Chr.
                int row = lyt.TablePlaceholder.StartRow;
                while (row <= lyt.TablePlaceholder.EndRow)
                {
                    DataRow drw = dt.NewRow();
                    for (int col = 0; col < dt.Columns.Count; col++)
                    {
                        string strval = ExtensionMethods.ToNullString(curWs.get_Range(ExtensionMethods.Chr(ExtensionMethods.Asc(lyt.StartCol) + col) + row).Value2);
                        if (strval != null && strval != string.Empty)
                        {
                            // Blank cells are stored as null so they join as empty text in the key
                            // comparisons elsewhere.
                            drw[col] = strval;
                        }
                        else
                        {
                            drw[col] = null;
                        }
                    }
                    dt.Rows.Add(drw);
                    row = row + 1;
                }
            }
            else if (strdimPos == PlaceholderType.Top)
            {
                String StDate = GetPlaceholderValue.GlobalCurrentStartDate().ToString("dd/MM/yyyy");
                String EndDate = GetPlaceholderValue.GlobalCurrentEndDate().ToString("dd/MM/yyyy");
                String StPrim = lyt.TablePlaceholder.StartCol;
                String EndPrim = lyt.TablePlaceholder.EndCol;
                Placeholder plcTop = GetTopDomainPlaceholder(curWs, lyt);
                CustomDateEditor cstDateEdit = new CustomDateEditor();
                // GetDifferentDate supplies the step between table columns read; with a step of 2
                // every other column becomes a grid row.
                int cstDatind = cstDateEdit.GetDifferentDate(curWs, lyt, "Group");

                string strcol;
                // When a company placeholder is present, reading stops at the column just before
                // the strcol it reports, so that column is not read as members.
                if (GroupCompanyEditor.IsComapanyPlaceholderPresent(lyt, curWs, out strcol))
                {
                    EndPrim = ExtensionMethods.Chr(ExtensionMethods.Asc(strcol) - 1);
                }

                //Primray element value setting for all layouts irrespective of whether consolidated or unconsolidated
                if (plcTop != null && StPrim != string.Empty && EndPrim != string.Empty)
                {
                    int i = ExtensionMethods.Asc(StPrim);
                    while (i <= ExtensionMethods.Asc(EndPrim))
                    {
                        DataRow drw = dt.NewRow();
                        for (int j = 0; j < dt.Columns.Count; j++)
                        {
                            // Each grid row is one sheet column; grid column j is read from row
                            // plcTop.StartRow + j, so the top dimension rows are taken as
                            // consecutive from the first valid one. Unlike the left branch, the
                            // column count is not checked against the placeholders.
                            string strval = ExtensionMethods.ToNullString(curWs.get_Range(ExtensionMethods.Chr(i) + (plcTop.StartRow + j)).Value2);
                            if (strval != null && strval != string.Empty)
                            {
                                drw[j] = strval;
                            }
                            else
                            {
                                drw[j] = null;
                            }
                        }
                        dt.Rows.Add(drw);
                        i = i + cstDatind;
                    }
                }
                else
                {
                    return string.Empty; 
                }
            }
            // The return value is string.Empty on every path; the outcome of the read is the rows
            // added to dt.
            return string.Empty;
        }

        /// <summary>
        /// Get Unique Typed Dimension from Xml
        /// </summary>
        /// <param name="TypedDimen">Typed Dimension Hrefs</param>
        /// <returns>Saved members for each typed dimension</returns>
        public static Dictionary<string, List<string>> GetSavedTypedDomainFromXml(List<string> TypedDimen)
        {
            // Keys are the requested dimension hrefs; each value lists the member names saved
            // under TypedDimension elements whose Name equals that href, in document order.
            Dictionary<string, List<string>> dic = new Dictionary<string, List<string>>();
            foreach (string strTypedDimen in TypedDimen)
            {
                List<string> lstval = null;
                // The TypedDomain document is fetched through CommonData.GetXml once per requested
                // dimension.
                XDocument xDoc = CommonData.GetXml("TypedDomain");
                // ToList never returns null, so each dimension gets a list, empty when nothing is
                // saved for it.
                List<XElement> lstXMLFiles = xDoc.Root.Elements("TypedDimension").Where(xele => xele.Attribute("Name").Value == strTypedDimen).ToList();
                if (lstXMLFiles != null)
                {
                    lstval = new List<string>();
                    foreach (XElement xele in lstXMLFiles)
                    {
                        if (xele.Elements("Member").ToList().Count != 0)
                        {
                            foreach (XElement xel in xele.Elements("Member"))
                            {
                                string val = ExtensionMethods.ToNullString(xel.Attribute("Name").Value);
                                // Each Name attribute is passed through HttpUtility.HtmlDecode
                                // after the XML parser has already resolved its entities.
                                val = System.Web.HttpUtility.HtmlDecode(val);
                                lstval.Add(val);
                            }
                        }
                    }
                }
                // A href listed twice in TypedDimen makes Add throw ArgumentException.
                dic.Add(strTypedDimen, lstval);
            }
            return dic;
        }

        /// <summary>
        /// Save all typed Domain
        /// </summary>
        /// <param name="TypedDimDom">Typed Dimensions with their members</param>
        public static bool SaveTypedDomainXml(Dictionary<string, List<string>> TypedDimDom)
        {
            // This XmlDocument only creates text nodes, which escape member values for the markup
            // built below.
            XmlDocument xDoc = new XmlDocument();

            var xmlElement = CommonData.GetXml("TypedDomain");
            

            List<string> keys = new List<string>();
            foreach (string key in TypedDimDom.Keys)
            {
                // Descendants finds TypedDimension elements at any depth; a key with none gets an
                // empty element before the saved members are read.
                List<XElement> lstXMLver1 = xmlElement.Root.Descendants("TypedDimension").Where(xele => xele.Attribute("Name").Value == key).ToList();
                if (lstXMLver1.Count == 0)
                {
                    XElement element = XElement.Parse("<TypedDimension Name=\"" + key + "\"></TypedDimension>");
                    xmlElement.Root.Add(element);
                }
                keys.Add(key);
            }

            // dicsaved holds the members already stored per key; values found there are not
            // written again.
            Dictionary<string, List<string>> dicsaved = GetSavedTypedDomainFromXml(keys);

            foreach (string key in TypedDimDom.Keys)
            {
                List<string> Savedlist = dicsaved[key];
                List<string> Editlist = TypedDimDom[key];
                foreach (string val in Editlist)
                {
                    // A text node's OuterXml escapes markup characters such as & and <, and quotes
                    // are then turned into &quot; so the text can sit in the double-quoted Name
                    // attribute: 5" Pipe & Co becomes 5&quot; Pipe &amp; Co.
                    string EncVal = xDoc.CreateTextNode(val).OuterXml.Replace("\"", "&quot;");
                    List<XElement> newEle = new List<XElement>();
                    foreach (XElement xele in xmlElement.Root.Descendants("TypedDimension"))
                    {
                        if (xele.Attribute("Name").Value == key)
                        {
                            if (EncVal != null)
                            {
                                if (Savedlist != null)
                                {
                                    // The check against saved members is case-sensitive, and
                                    // Savedlist is not updated as members are added, so only
                                    // values already in the file are skipped.
                                    if (!Savedlist.Contains(val))
                                    {
                                        XElement element = XElement.Parse("<Member Name=\"" + EncVal + "\"></Member>");
                                        xele.Add(element);
                                    }
                                }
                                else
                                {
                                    XElement element = XElement.Parse("<Member Name=\"" + EncVal + "\"></Member>");
                                    xele.Add(element);
                                }
                            }
                        }
                    }
                }
            }
            // The whole document is written back to the TypedDomain path; exceptions from loading,
            // parsing or saving reach the caller, and true is returned otherwise.
            xmlElement.Save(CommonData.GetPath("TypedDomain"));
            return true;
        }

        /// <summary>
        /// Save Typed Domain in Layout considering Typed Dimensions
        /// </summary>
        /// <param name="currWs">Active Layout WorkSheet</param>
        /// <param name="lyt">Active Layout</param>
        /// <param name="dtTemp">Typed Dimension Table</param>
        /// <param name="globDimDoms">Global Dimension List</param>
        /// <param name="lstTypedDimHref">List of Typed Dimension Href</param>
        /// <param name="IsShowErr">Show error instead of rethrowing</param>
        /// <param name="IsDataToRetain">Retain existing layout data</param>
        /// <returns>True</returns>
        public static bool SaveTypedDimensionDomainInLayout(Worksheet currWs, LayoutDetails lyt, DataTable dtTemp, Dictionary<LabelHref, List<LabelHref>> globDimDoms, List<string> lstTypedDimHref, bool IsShowErr, bool IsDataToRetain)
        {
            try
            {
                List<TypedDimLayoutData> lytdataori = null;
                // The write methods below clear the table's data cells, so when data is to be kept
                // it is snapshotted first, keyed by each row's or column's members.
                if (IsDataToRetain)
                {
                    lytdataori = GetDataFromLayout(currWs, lyt);
                }

                // The same position value drives both the write and the restore, so data goes back
                // in the orientation it was read.
                string strdimPos = GetTypedDimensionPositionInLayout(currWs, lyt);
                if (strdimPos == PlaceholderType.Left)
                {
                    WriteLeftTypedDimensionDomainInLayout(currWs, ref lyt, dtTemp, globDimDoms, lstTypedDimHref);
                }
                else if (strdimPos == PlaceholderType.Top)
                {
                    WriteTopTypedDimensionDomainInLayout(currWs, ref lyt, dtTemp, globDimDoms, lstTypedDimHref);
                }
                if (IsDataToRetain)
                {
                    // SetDataInLayout puts each snapshot back into the row or column whose member
                    // key still matches; rows whose members changed keep their cleared cells.
                    SetDataInLayout(lytdataori, currWs, lyt, strdimPos);
                }
            }
            catch (Exception ec)
            {
                // With IsShowErr the error is shown and true is still returned; otherwise the
                // exception goes to the caller.
                if (IsShowErr)
                {
                    MsgBox.Show(MessageResource.GEN_02, ec);
                }
                else
                {
                    throw ec;
                }
                
            }
            return true;
        }


        /// <summary>
        /// Builds the domain elements of one table row for the domain string
        /// </summary>
        /// <param name="ws">Current Layout Worksheet</param>
        /// <param name="lyt">Current Layout</param>
        /// <param name="rowNo">Row in Typed Dimension Table</param>
        /// <param name="TempDt">Typed Dimension Table</param>
        /// <param name="tempglobDimDoms">Global Dimension List</param>
        /// <param name="domStr">Existing domain string</param>
        /// <returns>List of Domain Elements</returns>
        public static List<DomainElement> GetDomainElementList(Worksheet ws, LayoutDetails lyt, int rowNo, DataTable TempDt, Dictionary<LabelHref, List<LabelHref>> tempglobDimDoms, string domStr)
        {
            // One DomainElement is produced per #DOM# placeholder of the typed region, in
            // placeholder order; GetDomainString turns the list into the text of the row's domain
            // cell.
            List<DomainElement> lstDomEle = new List<DomainElement>();
            List<Placeholder> lstplc = new List<Placeholder>();
            string strdimPos = GetTypedDimensionPositionInLayout(ws, lyt);
            if (strdimPos == PlaceholderType.Top)
            {
                lstplc = lyt.GetPlaceholderInRegion("#DOM#", PlaceholderType.Top);
            }
            else if (strdimPos == PlaceholderType.Left)
            {
                lstplc = lyt.GetPlaceholderInRegion("#DOM#", PlaceholderType.Left);
            }

            List<DomainElement> lstOldDom = new List<DomainElement>();
            // The existing domain string is parsed so that entries for restated and consolidated
            // dimensions, which this grid does not edit, are carried over.
            if (domStr != null)
            {
                lstOldDom = DomainElement.GetDomainList(domStr);
            }

            foreach (Placeholder plc in lstplc)
            {
                string strdim = string.Empty;
                if (strdimPos == PlaceholderType.Top)
                {
                    strdim = ExtensionMethods.ToNullString(ws.get_Range(lyt.GetLeftDomainCol() + plc.StartRow).Value2);
                }
                else if (strdimPos == PlaceholderType.Left)
                {
                    strdim = ExtensionMethods.ToNullString(ws.get_Range(plc.StartCol + lyt.GetTopDomainRow()).Value2);
                }

                // A placeholder without a header still gets an empty DomainElement so later
                // entries keep their positions.
                if (string.IsNullOrEmpty(strdim))
                {
                    lstDomEle.Add(new DomainElement());
                }
                else if (!isValidDim(strdim))
                {
                    DomainElement domEle = new DomainElement();
                    foreach (DomainElement oldDom in lstOldDom)
                    {
                        string[] spldimhref = Regex.Split(strdim, DomainElement.S_HycDimDom);
                        if (oldDom.DimHref == spldimhref[1])
                        {
                            domEle = oldDom;
                            break;
                        }
                    }
                    lstDomEle.Add(domEle);
                }
                else
                {
                    string[] spldimhref = Regex.Split(strdim, DomainElement.S_HycDimDom);
                    LabelHref lblDim = null;
                    // The header's dimension href must be a key in tempglobDimDoms; lblDim is used
                    // without a null test.
                    foreach (LabelHref lbl in tempglobDimDoms.Keys)
                    {
                        if (lbl.strHref == spldimhref[1])
                        {
                            lblDim = lbl;
                            break;
                        }
                    }

                    DomainElement domEle = new DomainElement();
                    // Explicit dimension: the grid cell in the column captioned with its label
                    // holds a member label; an empty cell or "Total" leaves the DomainElement
                    // empty.
                    if (!lblDim.IsTyped)
                    {
                        for (int i = 0; i < TempDt.Columns.Count; i++)
                        {
                            if (TempDt.Columns[i].Caption == lblDim.strLabel)
                            {
                                string strval = ExtensionMethods.ToNullString(TempDt.Rows[rowNo][i]);
                                if (strval != null && strval != string.Empty)
                                {
                                    if (strval != "Total")
                                    {
                                        domEle.DimHref = lblDim.strHref;
                                        domEle.HycHref = lyt.LayoutHycHref;
                                        LabelHref lblDom = null;
                                        List<LabelHref> lstdom = null;
                                        lstdom = tempglobDimDoms[lblDim];
                                        if (lstdom != null)
                                        {
                                            // The member href is found by label; the first member
                                            // with an equal label is used.
                                            lblDom = lstdom.Find(p => p.strLabel == strval);
                                            domEle.DomHref = lblDom.strHref;
                                        }
                                    }
                                }
                                // The element is added only when a grid column carries the
                                // dimension's label; with no such column nothing is added for this
                                // placeholder and the list is one shorter.
                                lstDomEle.Add(domEle);
                                break;
                            }
                        }
                    }
                    else
                    {
                        // Typed dimension: the domain entry stays empty; its member value is
                        // written into the member cell by WriteLeftTypedDimensionDomainInLayout.
                        lstDomEle.Add(domEle);
                    }
                }
            }
            return lstDomEle;
        }


        /// <summary>
        /// Get All Data in Dimpositon below Dimension labels
        /// </summary>
        /// <param name="ws">Current Layout Worksheet</param>
        /// <param name="lyt">Current Layout</param>
        /// <returns>Data of the layout rows or columns</returns>
        public static List<TypedDimLayoutData> GetDataFromLayout(Worksheet ws, LayoutDetails lyt)
        {
            List<TypedDimLayoutData> lstTypedDimLayData = new List<TypedDimLayoutData>();

            // An empty position leaves the placeholder list empty, neither branch below runs and
            // an empty list is returned.
            string dimPos = GetTypedDimensionPositionInLayout(ws, lyt);

            List<Placeholder> lstplc = new List<Placeholder>();
            if (dimPos != null && dimPos != string.Empty)
            {
                lstplc = lyt.GetPlaceholderInRegion("#DOM#", dimPos);
            }
            // Only the first #STDT# and #ENDT# placeholders of the top region are read, and
            // #DIMUSRLBL# marks the company label column or row.
            List<Placeholder> lststartdate = lyt.GetPlaceholderInRegion("#STDT#", PlaceholderType.Top);
            List<Placeholder> lstendDate = lyt.GetPlaceholderInRegion("#ENDT#", PlaceholderType.Top);
            Placeholder plccompany = lyt.Placeholders.Find(p => p.PlaceholderId == "#DIMUSRLBL#");

            if (dimPos == PlaceholderType.Left)
            {
                Int32 row = lyt.TablePlaceholder.StartRow;
                while (row <= lyt.TablePlaceholder.EndRow)
                {
                    TypedDimLayoutData tdl = new TypedDimLayoutData();
                    String strval = string.Empty;
                    // Left-region key: the member cells of every #DOM# placeholder on this row
                    // joined with commas, leading commas trimmed; an all-empty row gives ",,"
                    // which trims to empty and is skipped, while ("A", "") gives "A,".
                    if (lstplc.Count > 0)
                    {
                        foreach (Placeholder p in lstplc)
                        {
                            strval = strval + "," + ExtensionMethods.ToNullString(ws.get_Range(p.StartCol + row).Value2);
                        }
                        strval = strval.TrimStart(",".ToCharArray());
                    }
                    if (strval != string.Empty)
                    {
                        List<PrimaryData> lstPrim = new List<PrimaryData>();

                        // For each table column one PrimaryData records the primary href from the
                        // top primary row, the dates, and the column and row the value came from.
                        for (int i = ExtensionMethods.Asc(lyt.TablePlaceholder.StartCol); i <= ExtensionMethods.Asc(lyt.TablePlaceholder.EndCol); i++)
                        {
                            PrimaryData pd = new PrimaryData();
                            string strpr = ExtensionMethods.ToNullString(ws.get_Range(ExtensionMethods.Chr(i) + lyt.GetTopPrimaryRow()).Value2);
                            pd.primaryHref = strpr;
                            if (lststartdate != null)
                            {
                                if (lststartdate.Count > 0)
                                {
                                    pd.starDate = ExtensionMethods.ToNullString(ws.get_Range(ExtensionMethods.Chr(i) + lststartdate[0].StartRow).Value2);
                                }
                            }
                            if (lstendDate != null)
                            {
                                if (lstendDate.Count > 0)
                                {
                                    pd.endDate = ExtensionMethods.ToNullString(ws.get_Range(ExtensionMethods.Chr(i) + lstendDate[0].StartRow).Value2);
                                }
                            }
                            // The restated and company flags are taken per column letter.
                            pd.IsRestated = CustomDateEditor.IsRestatedDomainPresentInColumn(lyt, ExtensionMethods.Chr(i), ws);
                            pd.IsConsolidated = GroupCompanyEditor.IsCompanyPresentInColumn(lyt, ExtensionMethods.Chr(i), ws);
                            pd.strCol = ExtensionMethods.Chr(i);
                            pd.Row = row;

                            Range cell = ws.get_Range(ExtensionMethods.Chr(i) + row);
                            // A footnote comment is captured with its text and range name so
                            // SetDataInLayout can recreate it.
                            if (CommentData.HasFootnoteComment(ref cell))
                            {
                                pd.IsFootNote = true;
                                FootNotesBL ib = new FootNotesBL(true);
                                pd.footNote = ib.GetFootNote(cell.Row, ExtensionMethods.Chr(cell.Column), ref ws);
                                pd.Rangename = CommonData.GetRangeName(ref ws, ref cell);
                            }
                            else
                            {
                                pd.IsFootNote = false;
                            }

                            // Locked cells keep only a rich text block, recognised by
                            // TextData.RichTextKey; unlocked cells keep their plain value. Other
                            // locked cells store no value.
                            if (Convert.ToBoolean(cell.Locked))
                            {
                                if (ExtensionMethods.ToNullString(cell.Value2) == TextData.RichTextKey)
                                {
                                    pd.IsTextBlock = true;
                                    FootNotesBL ib = new FootNotesBL(false);
                                    pd.textBlock = ib.GetFootNote(cell.Row, ExtensionMethods.Chr(cell.Column), ref ws);
                                    pd.Rangename = CommonData.GetRangeName(ref ws, ref cell);
                                }
                                else
                                {
                                    pd.IsTextBlock = false;
                                }
                            }
                            else
                            {
                                pd.strVal = ExtensionMethods.ToNullString(ws.get_Range(ExtensionMethods.Chr(i) + row).Value2);
                            }
                            lstPrim.Add(pd);
                        }
                        if (plccompany != null)
                        {
                            // The company label sits in the #DIMUSRLBL# column on the same row.
                            tdl.compLabel = ExtensionMethods.ToNullString(ws.get_Range(plccompany.StartCol + row).Value2);
                        }
                        tdl.strDom = strval;
                        tdl.primData = lstPrim;
                        lstTypedDimLayData.Add(tdl);
                    }
                    row = row + 1;
                }

            }
            else if (dimPos == PlaceholderType.Top)
            {
                Int32 col = ExtensionMethods.Asc(lyt.TablePlaceholder.StartCol);
                while (col <= ExtensionMethods.Asc(lyt.TablePlaceholder.EndCol))
                {
                    TypedDimLayoutData tdl = new TypedDimLayoutData();
                    String strval = string.Empty;
                    if (lstplc.Count > 0)
                    {
                        String strConsol = string.Empty;
                        // Top-region key: when a company or restated placeholder exists, the top
                        // domain row value comes first, then the members of valid #DOM# rows, then
                        // start and end dates, so the same members in different periods give
                        // different keys.
                        if (GroupCompanyEditor.IsComapanyPlaceholderPresent(lyt, ws, out strConsol) || CustomDateEditor.IsRestatedDomainPresentInLayout(lyt, ws, out strConsol))
                        {
                            strval = strval + "," + ExtensionMethods.ToNullString(ws.get_Range(ExtensionMethods.Chr(col) + lyt.GetTopDomainRow()).Value2);
                        }

                        foreach (Placeholder p in lstplc)
                        {
                            string strdimName = ExtensionMethods.ToNullString(ws.get_Range(lyt.GetLeftDomainCol() + p.StartRow).Value2);
                            if (isValidDim(strdimName))
                            {
                                strval = strval + "," + ExtensionMethods.ToNullString(ws.get_Range(ExtensionMethods.Chr(col) + p.StartRow).Value2);
                            }
                        }
                        if (lststartdate != null)
                        {
                            if (lststartdate.Count > 0)
                            {
                                strval = strval + "," + ExtensionMethods.ToNullString(ws.get_Range(ExtensionMethods.Chr(col) + lststartdate[0].StartRow).Value2);
                            }
                        }
                        if (lstendDate != null)
                        {
                            if (lstendDate.Count > 0)
                            {
                                strval = strval + "," + ExtensionMethods.ToNullString(ws.get_Range(ExtensionMethods.Chr(col) + lstendDate[0].StartRow).Value2);
                            }
                        }
                        strval = strval.TrimStart(",".ToCharArray());
                    }

                    if (strval != string.Empty)
                    {
                        List<PrimaryData> lstPrim = new List<PrimaryData>();
                        // Each table row of this column becomes one PrimaryData, with the primary
                        // href taken from the left primary column.
                        for (int i = lyt.TablePlaceholder.StartRow; i <= lyt.TablePlaceholder.EndRow; i++)
                        {
                            PrimaryData pd = new PrimaryData();
                            string strpr = ExtensionMethods.ToNullString(ws.get_Range(lyt.GetLeftPrimaryCol() + i).Value2);

                            pd.primaryHref = strpr;
                            if (lststartdate != null)
                            {
                                if (lststartdate.Count > 0)
                                {
                                    pd.starDate = ExtensionMethods.ToNullString(ws.get_Range(ExtensionMethods.Chr(col) + lststartdate[0].StartRow).Value2);
                                }
                            }
                            if (lstendDate != null)
                            {
                                if (lstendDate.Count > 0)
                                {
                                    pd.endDate = ExtensionMethods.ToNullString(ws.get_Range(ExtensionMethods.Chr(col) + lstendDate[0].StartRow).Value2);
                                }
                            }
                            pd.IsRestated = CustomDateEditor.IsRestatedDomainPresentInColumn(lyt, ExtensionMethods.Chr(col), ws);
                            pd.IsConsolidated = GroupCompanyEditor.IsCompanyPresentInColumn(lyt, ExtensionMethods.Chr(col), ws);
                            pd.strCol = ExtensionMethods.Chr(col);
                            pd.Row = i;
                            Range cell = ws.get_Range(ExtensionMethods.Chr(col) + i);
                            if (CommentData.HasFootnoteComment(ref cell))
                            {
                                pd.IsFootNote = true;
                                FootNotesBL ib = new FootNotesBL(true);
                                pd.footNote = ib.GetFootNote(cell.Row, ExtensionMethods.Chr(cell.Column), ref ws);
                                pd.Rangename = CommonData.GetRangeName(ref ws, ref cell);
                            }
                            else
                            {
                                pd.IsFootNote = false;
                            }

                            if (Convert.ToBoolean(cell.Locked))
                            {
                                if (ExtensionMethods.ToNullString(cell.Value2) == TextData.RichTextKey)
                                {
                                    pd.IsTextBlock = true;
                                    FootNotesBL ib = new FootNotesBL(false);
                                    pd.textBlock = ib.GetFootNote(cell.Row, ExtensionMethods.Chr(cell.Column), ref ws);
                                    pd.Rangename = CommonData.GetRangeName(ref ws, ref cell);
                                }
                                else
                                {
                                    pd.IsTextBlock = false;
                                }
                            }
                            else
                            {
                                pd.strVal = ExtensionMethods.ToNullString(ws.get_Range(ExtensionMethods.Chr(col) + i).Value2);
                            }
                            lstPrim.Add(pd);
                        }
                        if (plccompany != null)
                        {
                            tdl.compLabel = ExtensionMethods.ToNullString(ws.get_Range(ExtensionMethods.Chr(col) + plccompany.StartRow).Value2);
                        }
                        tdl.strDom = strval;
                        tdl.primData = lstPrim;
                        lstTypedDimLayData.Add(tdl);
                    }
                    col = col + 1;
                }
            }


            return lstTypedDimLayData;
        }

        /// <summary>
        /// Setting Saved Data in various Placeholders
        /// </summary>
        /// <param name="lytdata">Saved layout data</param>
        /// <param name="ws">Current Layout Worksheet</param>
        /// <param name="lyt">Current Layout</param>
        /// <param name="dimPos">Typed Dimension Position</param>
        /// <returns>True</returns>
        public static bool SetDataInLayout(List<TypedDimLayoutData> lytdata, Worksheet ws, LayoutDetails lyt, String dimPos)
        {
            List<TypedDimLayoutData> lstTypedDimLayData = new List<TypedDimLayoutData>();

            List<Placeholder> lstplc = new List<Placeholder>();
            // dimPos comes from the caller; SaveTypedDimensionDomainInLayout passes the position
            // it computed before writing.
            if (dimPos != null && dimPos != string.Empty)
            {
                lstplc = lyt.GetPlaceholderInRegion("#DOM#", dimPos);
                
            }
            List<Placeholder> lststartdate = lyt.GetPlaceholderInRegion("#STDT#", PlaceholderType.Top);
            List<Placeholder> lstendDate = lyt.GetPlaceholderInRegion("#ENDT#", PlaceholderType.Top);
            Placeholder plccompany = lyt.Placeholders.Find(p => p.PlaceholderId == "#DIMUSRLBL#");

            if (dimPos == PlaceholderType.Left)
            {
                // The key is built exactly as in GetDataFromLayout; a change to one must be made
                // to the other, or restored data will not be found.
                Int32 row = lyt.TablePlaceholder.StartRow;
                while (row <= lyt.TablePlaceholder.EndRow)
                {
                    String strval = string.Empty;
                    if (lstplc.Count > 0)
                    {
                        foreach (Placeholder p in lstplc)
                        {
                            strval = strval + "," + ExtensionMethods.ToNullString(ws.get_Range(p.StartCol + row).Value2);
                        }
                        strval = strval.TrimStart(",".ToCharArray());
                    }
                    if (strval != string.Empty)
                    {

                        foreach (TypedDimLayoutData typedData in lytdata)
                        {
                            // The first snapshot with an equal key is used; later snapshots with
                            // the same key are ignored.
                            if (strval == typedData.strDom)
                            {
                                if (plccompany != null)
                                {
                                    ws.get_Range(plccompany.StartCol + row).Value2 = typedData.compLabel;
                                }

                                // k walks primData in column order, so the snapshot must hold at
                                // least one entry per current table column or the index goes out
                                // of range.
                                int k = 0;
                                for (int i = ExtensionMethods.Asc(lyt.TablePlaceholder.StartCol); i <= ExtensionMethods.Asc(lyt.TablePlaceholder.EndCol); i++)
                                {
                                    PrimaryData pd = typedData.primData[k];

                                    string strpr = ExtensionMethods.ToNullString(ws.get_Range(ExtensionMethods.Chr(i) + lyt.GetTopPrimaryRow()).Value2);
                                    if (strpr != null && pd != null)
                                    {
                                        string sdate = null, edate = null;
                                        // Dates are read only when a start-date placeholder
                                        // exists, and the end date is then read from the first
                                        // end-date placeholder as well.
                                        if (lststartdate.Count > 0)
                                        {
                                            sdate = ExtensionMethods.ToNullString(ws.get_Range(ExtensionMethods.Chr(i) + lststartdate[0].StartRow).Value2);
                                            edate = ExtensionMethods.ToNullString(ws.get_Range(ExtensionMethods.Chr(i) + lstendDate[0].StartRow).Value2);
                                        }

                                        // A value is restored only when the column still has the
                                        // same primary href, the same column letter and the same
                                        // dates, so a column whose heading changed keeps its
                                        // cleared cell.
                                        if (strpr == pd.primaryHref && pd.strCol.ToLower() == ExtensionMethods.Chr(i).ToLower() && pd.starDate == sdate && pd.endDate == edate)
                                        {
                                            Range cell = ws.get_Range(ExtensionMethods.Chr(i) + row);
                                            if (pd.IsFootNote)
                                            {
                                                FootNotesBL ib = new FootNotesBL(true);
                                                // Sheets are unlocked around SetFootNote and locked
                                                // again afterwards.
                                                Startup.UnlockAllSheets(ws.Name);
                                                ib.SetFootNote(ws, pd.footNote, cell.Row, ExtensionMethods.Chr(cell.Column));
                                                Startup.LockAllSheets(ws.Name);
                                            }
                                            // Unlocked cells get their value back; locked cells
                                            // only get a text block back when one was captured.
                                            if (!Convert.ToBoolean(cell.Locked))
                                            {
                                                cell.Value2 = pd.strVal;
                                            }
                                            else
                                            {
                                                if (pd.IsTextBlock)
                                                {
                                                    FootNotesBL ib = new FootNotesBL(false);
                                                    ib.SetTextBlock(ws, pd.textBlock, cell.Row, ExtensionMethods.Chr(cell.Column));
                                                }
                                            }
                                        }
                                    }
                                    k++;
                                }
                                break;
                            }
                        }
                    }
                    row = row + 1;
                }
            }
            else if (dimPos == PlaceholderType.Top)
            {
                int cm = ExtensionMethods.Asc(lyt.TablePlaceholder.StartCol);
                while (cm <= ExtensionMethods.Asc(lyt.TablePlaceholder.EndCol))
                {
                    String strval = string.Empty;
                    if (lstplc.Count > 0)
                    {
                        String strConsol = string.Empty;
                        if (GroupCompanyEditor.IsComapanyPlaceholderPresent(lyt, ws, out strConsol) || CustomDateEditor.IsRestatedDomainPresentInLayout(lyt, ws, out strConsol))
                        {
                            // The key is built exactly as in the top branch of GetDataFromLayout.
                            strval = strval + "," + ExtensionMethods.ToNullString(ws.get_Range(ExtensionMethods.Chr(cm) + lyt.GetTopDomainRow()).Value2);
                        }


                        foreach (Placeholder p in lstplc)
                        {
                            string strdimName = ExtensionMethods.ToNullString(ws.get_Range(lyt.GetLeftDomainCol() + p.StartRow).Value2);
                            if (isValidDim(strdimName))
                            {
                                strval = strval + "," + ExtensionMethods.ToNullString(ws.get_Range(ExtensionMethods.Chr(cm) + p.StartRow).Value2);
                            }
                        }
                        if (lststartdate != null)
                        {
                            if (lststartdate.Count > 0)
                            {
                                strval = strval + "," + ExtensionMethods.ToNullString(ws.get_Range(ExtensionMethods.Chr(cm) + lststartdate[0].StartRow).Value2);
                            }
                        }
                        if (lstendDate != null)
                        {
                            if (lstendDate.Count > 0)
                            {
                                strval = strval + "," + ExtensionMethods.ToNullString(ws.get_Range(ExtensionMethods.Chr(cm) + lstendDate[0].StartRow).Value2);
                            }
                        }

                        strval = strval.TrimStart(",".ToCharArray());
                    }

                    if (strval != string.Empty)
                    {
                        foreach (TypedDimLayoutData typedData in lytdata)
                        {
                            if (strval == typedData.strDom)
                            {
                                if (plccompany != null)
                                {
                                    ws.get_Range(ExtensionMethods.Chr(cm) + plccompany.StartRow).Value2 = typedData.compLabel;
                                }

                                int k = 0;
                                for (int i = lyt.TablePlaceholder.StartRow; i <= lyt.TablePlaceholder.EndRow; i++)
                                {
                                    // k again walks primData, here in row order.
                                    PrimaryData pd = typedData.primData[k];

                                    string strpr = ExtensionMethods.ToNullString(ws.get_Range(lyt.GetLeftPrimaryCol() + i).Value2);
                                    if (strpr != null && pd != null)
                                    {
                                        // A top-region restore needs the same primary href in the
                                        // left primary column and the same row number as when the
                                        // snapshot was taken.
                                        if (strpr == pd.primaryHref && pd.Row == i)
                                        {
                                            Range cell = ws.get_Range(ExtensionMethods.Chr(cm) + i);
                                            if (pd.IsFootNote)
                                            {
                                                FootNotesBL ib = new FootNotesBL(true);
                                                Startup.UnlockAllSheets(ws.Name);
                                                ib.SetFootNote(ws, pd.footNote, cell.Row, ExtensionMethods.Chr(cell.Column));
                                                Startup.LockAllSheets(ws.Name);
                                            }
                                            if (!Convert.ToBoolean(cell.Locked))
                                            {
                                                cell.Value2 = pd.strVal;
                                            }
                                            else
                                            {
                                                if (pd.IsTextBlock)
                                                {
                                                    FootNotesBL ib = new FootNotesBL(false);
                                                    ib.SetTextBlock(ws, pd.textBlock, cell.Row, ExtensionMethods.Chr(cell.Column));
                                                }
                                            }
                                        }
                                    }
                                    k++;
                                }
                                break;
                            }
                        }
                    }
                    cm = cm + 1;
                }
            }

            return true;
        }


        /// <summary>
        /// Gets Typed Domain Hash from Layout Typed Domain List
        /// </summary>
        /// <param name="globDimDoms">Global Dimension Hash Map</param>
        /// <param name="dtTemp">Temoporary Datatable</param>
        /// <returns>Non-numeric typed dimensions with their values</returns>
        public static Dictionary<string, List<string>> GetTypedDomainFromLayout(Dictionary<LabelHref, List<LabelHref>> globDimDoms, DataTable dtTemp)
        {
            Dictionary<string, List<string>> TypedDimDOm = new Dictionary<string, List<string>>();
            foreach (LabelHref lbl in globDimDoms.Keys)
            {
                // Only typed, non-numeric dimensions are collected; explicit and numeric typed
                // dimensions never reach the TypedDomain XML from here.
                if ((!lbl.IsTyped) || (lbl.IsNumeric))
                {
                    continue;
                }
                for (int col = 0; col < dtTemp.Columns.Count; col++)
                {
                    if (lbl.strLabel == dtTemp.Columns[col].Caption)
                    {
                        List<string> lstval = new List<string>();
                        for (int rw = 0; rw < dtTemp.Rows.Count; rw++)
                        {
                            // Each distinct ToNullString result is kept once, case-sensitively and
                            // in first-seen order, so column values [A, B, A] give [A, B].
                            if (!lstval.Contains(ExtensionMethods.ToNullString(dtTemp.Rows[rw][col])))
                            {
                                lstval.Add(ExtensionMethods.ToNullString(dtTemp.Rows[rw][col]));
                            }
                        }
                        // A dimension whose column has no rows gets no entry.
                        if (lstval.Count > 0)
                            TypedDimDOm.Add(lbl.strHref, lstval);
                        break;
                    }
                }
            }
            return TypedDimDOm;
        }


        /// <summary>
        /// Replaces the domain entry of a placeholder in the domain string
        /// </summary>
        /// <param name="currWs">Current Worksheet</param>
        /// <param name="lyt">Current Layout</param>
        /// <param name="plc">Domain Placeholder</param>
        /// <param name="col">Column of the domain string</param>
        /// <param name="row">Row of the domain string</param>
        /// <param name="dimdom">New domain entry</param>
        internal static void SetDomainStringForPlaceholder(Worksheet currWs, LayoutDetails lyt, Placeholder plc, string col, int row, string dimdom)
        {
            // The domain string is in the left domain column on the given row for a vertical
            // placeholder, or in column col on the top domain row otherwise.
            if (lyt.IsPlaceholderVertical(plc))
            {
                string strdom = ExtensionMethods.ToNullString(currWs.get_Range(lyt.GetLeftDomainCol() + row).Value2);
                List<string> lstdom = new List<string>();
                // pos is the placeholder's index within the domain string; the entry there is
                // replaced by dimdom, so entries [a, b, c] with pos 1 and dimdom "0" become [a, 0,
                // c], joined with the same separator.
                int pos = lyt.GetCurrentDomainPosition(plc);
                if (strdom != null)
                {
                    lstdom = Regex.Split(strdom, DomainElement.S_DimCom).ToList();
                    lstdom.RemoveAt(pos);
                }
                // When the cell is empty the list starts empty and Insert succeeds only for pos 0;
                // a larger pos throws ArgumentOutOfRangeException.
                lstdom.Insert(pos, dimdom);
                currWs.get_Range(lyt.GetLeftDomainCol() + row).Value2 = string.Join(DomainElement.S_DimCom, lstdom.ToArray());
            }
            else
            {
                string strdom = ExtensionMethods.ToNullString(currWs.get_Range(col + lyt.GetTopDomainRow()).Value2);
                List<string> lstdom = new List<string>();
                int pos = lyt.GetCurrentDomainPosition(plc);
                if (strdom != null)
                {
                    lstdom = Regex.Split(strdom, DomainElement.S_DimCom).ToList();
                    lstdom.RemoveAt(pos);
                }
                lstdom.Insert(pos, dimdom);
                currWs.get_Range(col + lyt.GetTopDomainRow()).Value2 = string.Join(DomainElement.S_DimCom, lstdom.ToArray());
            }
        }


        /// <summary>
        /// Write Typed Dimensions in Left position
        /// </summary>
        /// <param name="currWs">Current Worksheet</param>
        /// <param name="lyt">Current Layout</param>
        /// <param name="dtTemp">Temp Datatable</param>
        /// <param name="globDimDoms">Dictionary for Global Dimensions</param>
        /// <param name="lstTypedDimHref">List of Typed Dimension Href</param>
        /// <returns>True</returns>
        public static bool WriteLeftTypedDimensionDomainInLayout(Worksheet currWs, ref LayoutDetails lyt, DataTable dtTemp, Dictionary<LabelHref, List<LabelHref>> globDimDoms, List<string> lstTypedDimHref)
        {
            // Writing runs in four steps: clear member cells and reset their domain entries, clear
            // data cells, resize the table to the grid's row count, then write each grid row's
            // domain string and members.
            List<Placeholder> lstdim = lyt.GetPlaceholderInRegion("#DOM#", PlaceholderType.Left);
            Placeholder plccompany = lyt.Placeholders.Find(p => p.PlaceholderId == "#DIMUSRLBL#");

            for (int r = lyt.TablePlaceholder.StartRow; r <= lyt.TablePlaceholder.EndRow; r++)
            {
                if (plccompany != null)
                {
                    // The company label cell on every table row is cleared.
                    currWs.get_Range(plccompany.StartCol + r).Value2 = null;
                }

                foreach (Placeholder pt in lstdim)
                {
                    string domel = ExtensionMethods.ToNullString(currWs.get_Range(pt.StartCol + lyt.GetTopDomainRow()).Value2);
                    if (domel != null)
                    {
                        if (isValidDim(domel))
                        {
                            // Each valid dimension's entry in the row's domain string is reset to
                            // "0"; the empty column argument is read only by the horizontal branch
                            // of SetDomainStringForPlaceholder.
                            SetDomainStringForPlaceholder(currWs, lyt, pt, "", r, "0");
                            currWs.get_Range(pt.StartCol + r).Value2 = null; // nullify dimension value string
                        }
                    }
                }
            }
            TaxonomyManaging txMgr = new TaxonomyManaging();
            for (int c = ExtensionMethods.Asc(lyt.TablePlaceholder.StartCol); c <= ExtensionMethods.Asc(lyt.TablePlaceholder.EndCol); c++)
            {
                for (int r = lyt.TablePlaceholder.StartRow; r <= lyt.TablePlaceholder.EndRow; r++)
                {
                    Microsoft.Office.Interop.Excel.Range currCell = currWs.get_Range(ExtensionMethods.Chr(c) + r);

                    // Unlocked data cells and their footnotes are cleared; locked cells are
                    // cleared only when they hold a rich text block.
                    if (!Convert.ToBoolean(currCell.Locked))
                    {
                        currCell.Value2 = null;
                        if (CommentData.HasFootnoteComment(ref currCell))
                        {
                            FootNotesBL ib = new FootNotesBL(true);
                            ib.DeleteFootNote(currCell.Row, ExtensionMethods.Chr(currCell.Column), ref currWs);
                            Startup.UnlockAllSheets(currWs.Name);
                        }
                    }
                    else
                    {
                        if (ExtensionMethods.ToNullString(currCell.Value2) == TextData.RichTextKey)
                        {
                            currCell.Value2 = null;
                            FootNotesBL ib = new FootNotesBL(false);
                            ib.DeleteFootNote(currCell.Row, ExtensionMethods.Chr(currCell.Column), ref currWs);
                            Startup.UnlockAllSheets(currWs.Name);
                        }
                    }
                }
            }
            DimDomBL bl = new DimDomBL();
            // AddRemoveRows receives the grid's row count and lyt by ref, and the loop below uses
            // lyt as AddRemoveRows leaves it.
            bl.AddRemoveRows(currWs, ref lyt, dtTemp.Rows.Count);

            int domindRemove = 0;

            for (int r = 0; r < dtTemp.Rows.Count; r++)
            {
                // Grid row r goes to sheet row StartRow + r, so with StartRow 10, row 2 lands on
                // sheet row 12.
                domindRemove = lyt.TablePlaceholder.StartRow + r;
                Microsoft.Office.Interop.Excel.Range cellDom = currWs.get_Range(lyt.GetLeftDomainCol() + domindRemove);
                // The old domain string is passed in so restated and consolidated entries survive
                // in the rebuilt one.
                string strOldDomainString = ExtensionMethods.ToNullString(cellDom.Value2);
                List<DomainElement> DomainElements = GetDomainElementList(currWs, lyt, r, dtTemp, globDimDoms, strOldDomainString);
                var domainString = DomainElement.GetDomainString(DomainElements);
                cellDom.Value2 = domainString;

                // Member values are written for each dimension whose label matches a grid column;
                // a grid column with no matching label is not written.
                foreach (LabelHref lbl in globDimDoms.Keys)
                {
                    for (int cDtmp = 0; cDtmp < dtTemp.Columns.Count; cDtmp++)
                    {
                        if (dtTemp.Columns[cDtmp].Caption == lbl.strLabel)
                        {
                            // Text format "@" is set before the value so Excel stores members such
                            // as "007" as typed, not as numbers; columns are offset from
                            // lyt.StartCol the same way GetTypedDomainValue reads them.
                            currWs.get_Range(ExtensionMethods.Chr(ExtensionMethods.Asc(lyt.StartCol) + cDtmp) + domindRemove).NumberFormat = "@";
                            currWs.get_Range(ExtensionMethods.Chr(ExtensionMethods.Asc(lyt.StartCol) + cDtmp) + domindRemove).Value2 = dtTemp.Rows[r][cDtmp].ToNullString();
                            break;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Write Typed Dimensions in Top position
        /// </summary>
        /// <param name="currWs">Current Worksheet</param>
        /// <param name="lyt">Current Layout</param>
        /// <param name="dtTemp">Temp Datatable</param>
        /// <param name="globDimDoms">Dictionary for Global Dimensions</param>
        /// <param name="lstTypedDimHref">List of Typed Dimension Href</param>
        /// <returns>True</returns>
        public static bool WriteTopTypedDimensionDomainInLayout(Worksheet currWs, ref LayoutDetails lyt, DataTable dtTemp, Dictionary<LabelHref, List<LabelHref>> globDimDoms, List<string> lstTypedDimHref)
        {
            List<Placeholder> lstdim = lyt.GetPlaceholderInRegion("#DOM#", PlaceholderType.Top);
            Placeholder plccompany = lyt.Placeholders.Find(p => p.PlaceholderId == "#DIMUSRLBL#");
            // Nullify values
            for (int c = ExtensionMethods.Asc(lyt.TablePlaceholder.StartCol); c <= ExtensionMethods.Asc(lyt.TablePlaceholder.EndCol); c++)
            {
                if (plccompany != null)
                {
                    currWs.get_Range(ExtensionMethods.Chr(c) + plccompany.StartRow).Value2 = null;
                }

                foreach (Placeholder pt in lstdim)
                {
                    string domel = ExtensionMethods.ToNullString(currWs.get_Range(lyt.GetLeftDomainCol() + pt.StartRow).Value2);
                    if (domel != null)
                    {
                        if (isValidDim(domel))
                        {
                            currWs.get_Range(ExtensionMethods.Chr(c) + pt.StartRow).Value2 = null; // nullify dimension value string
                        }
                    }
                }
            }
            for (int c = ExtensionMethods.Asc(lyt.TablePlaceholder.StartCol); c <= ExtensionMethods.Asc(lyt.TablePlaceholder.EndCol); c++)
            {
                for (int r = lyt.TablePlaceholder.StartRow; r <= lyt.TablePlaceholder.EndRow; r++)
                {
                    Microsoft.Office.Interop.Excel.Range currCell = currWs.get_Range(ExtensionMethods.Chr(c) + r);

                    if (!Convert.ToBoolean(currCell.Locked))
                    {
                        currCell.Value2 = null;
                        if (CommentData.HasFootnoteComment(ref currCell))
                        {
                            FootNotesBL ib = new FootNotesBL(true);
                            ib.DeleteFootNote(currCell.Row, ExtensionMethods.Chr(currCell.Column), ref currWs);
                            Startup.UnlockAllSheets(currWs.Name);
                        }
                    }
                }
            }

            // DomainStringOld gets one domain string per grid row (one sheet column each), and
            // strVal maps each dimension href to its values in grid row order.
            List<string> DomainStringOld = new List<string>();
            Dictionary<string, List<string>> strVal = new Dictionary<string, List<string>>();
            // With no grid rows a single column is still produced: every entry is "0", typed
            // dimensions get an empty value and explicit ones "Total"; two dimensions give "0",
            // the separator, "0".
            if (dtTemp.Rows.Count == 0)
            {
                string domainString = string.Empty;
                int colDom = 0;
                while (colDom < dtTemp.Columns.Count)
                {
                    foreach (LabelHref lbl in globDimDoms.Keys)
                    {
                        if (dtTemp.Columns[colDom].Caption == lbl.strLabel)
                        {
                            strVal.Add(lbl.strHref, new List<string>());
                            if (lbl.IsTyped)
                            {
                                strVal[lbl.strHref].Add(string.Empty);
                            }
                            else
                            {
                                strVal[lbl.strHref].Add("Total");
                            }
                            // Adding the integer 0 to a string appends the text "0", the entry
                            // meaning no member.
                            domainString = domainString + 0 + DomainElement.S_DimCom;
                            break;
                        }
                    }
                    colDom = colDom + 1;
                }
                // Trim removes separator characters from both ends, including the one after the
                // last entry.
                domainString = domainString.Trim(DomainElement.S_DimCom.ToCharArray());
                DomainStringOld.Add(domainString);
            }

            // Each grid row yields one domain string, with entries in grid column order.
            for (int r = 0; r < dtTemp.Rows.Count; r++)
            {

                string domainString = string.Empty;

                int colDom = 0;
                while (colDom < dtTemp.Columns.Count)
                {
                    foreach (LabelHref lbl in globDimDoms.Keys)
                    {
                        if (dtTemp.Columns[colDom].Caption == lbl.strLabel)
                        {
                            // Dictionary entries are added on the first row in column order, and
                            // ElementAt(colDom) picks them by position, so every column caption
                            // must match a dimension label or the positions shift.
                            if (r == 0)
                            {
                                strVal.Add(lbl.strHref, new List<string>());
                            }
                            var va = strVal.ElementAt(colDom);
                            va.Value.Add(dtTemp.Rows[r][colDom].ToNullString());
                            if (!lbl.IsTyped)
                            {
                                if (ExtensionMethods.ToNullString(dtTemp.Rows[r][colDom]) != "Total")
                                {
                                    LabelHref tem1 = null;
                                    List<LabelHref> tmpGlb = new List<LabelHref>();
                                    tmpGlb = globDimDoms[lbl];
                                    if (tmpGlb != null)
                                    {
                                       tem1 = tmpGlb.Find(p => p.strLabel == dtTemp.Rows[r][colDom].ToNullString());
                                        // An explicit member entry is LayoutHycHref, the dimension
                                        // href and the member href joined with S_HycDimDom, the
                                        // form other methods split to take [1] as the dimension
                                        // href.
                                        domainString = domainString + lyt.LayoutHycHref + DomainElement.S_HycDimDom + lbl.strHref + DomainElement.S_HycDimDom + tem1.strHref + DomainElement.S_DimCom;
                                    }
                                }
                                else
                                {
                                    domainString = domainString + 0 + DomainElement.S_DimCom;
                                }
                            }
                            else
                            {
                                // Typed dimensions and "Total" both write "0"; the typed value
                                // itself travels in strVal.
                                domainString = domainString + 0 + DomainElement.S_DimCom;
                            }
                            break;
                        }
                    }
                    colDom = colDom + 1;
                }
                domainString = domainString.Trim(DomainElement.S_DimCom.ToCharArray());
                DomainStringOld.Add(domainString);
            }
            DimDomBL bl = new DimDomBL();
            // DimDomBL writes the columns from these strings and values; lyt is passed by ref.
            bl.WriteHorizontalDomainsForTypedDomain(currWs, ref lyt, DomainStringOld, strVal);
            return true;
        }



        /// <summary>
        /// Returns the top dimension placeholder
        /// </summary>
        /// <param name="ws">Current Layout Worksheet</param>
        /// <param name="lytDet">Current Layout</param>
        /// <returns>First valid top domain placeholder</returns>
        internal static Placeholder GetTopDomainPlaceholder(Worksheet ws, LayoutDetails lytDet)
        {
            // Returns the first top #DOM# placeholder whose header passes isValidDim, or null when
            // none does; GetTypedDomainValue reads top grid columns starting at its row.
            Placeholder tempPlc = null;
            var dims = lytDet.TopPlaceholders().FindAll(p => p.PlaceholderId == "#DOM#");
            if (dims != null)
            {
                foreach (Placeholder dim in dims)
                {
                    string strdomodim = ExtensionMethods.ToNullString(ws.get_Range(lytDet.GetLeftDomainCol() + dim.StartRow).Value2);
                    if (strdomodim != null)
                    {
                        if (isValidDim(strdomodim))
                        {
                            tempPlc = dim;
                            break;
                        }
                    }
                }
            }
            return tempPlc;
        }


        /// <summary>
        /// Checks for Dimension Domain Length
        /// </summary>
        /// <param name="dim">string Dimension List in Domain string format</param>
        /// <returns>bool value</returns>
        public static Boolean isValidDim(string dim)
        {
            string[] dims = Regex.Split(dim, DomainElement.S_HycDimDom);
            if (dims.Length > 1)
            {
                // With the separator present the second part is the dimension, otherwise the whole
                // text; ElementId then reduces it to an id for comparison.
                dim = dims[1].ElementId();
            }
            else
            {
                dim = dims[0].ElementId();
            }
            // Each setting is split on ':' and part [1] is compared, so a setting "x:Abc" compares
            // with "Abc"; a setting without ':' throws IndexOutOfRangeException.
            string strRestDim = CommonData._APPCONFIG.RestatedDimDom.Split(':')[1];
            string strconDim = CommonData._APPCONFIG.NatureOfReportConsolidated.Split(':')[1];
            // true means the dimension is neither the restated nor the consolidated one; dim must
            // not be null, since Regex.Split rejects null input.
            if ((strRestDim != dim) && (strconDim != dim))
                return true;
            return false;
        }

        /// <summary>
        /// Sets Typed Member for priror year Data
        /// </summary>
        /// <param name="currWs">Layout Worksheet</param>
        /// <param name="lyt">Current Layout</param>
        /// <param name="domain">Domain</param>
        /// <param name="xelelst">List of Typed Dimensions</param>
        public static void AddTypedDomainInLayoutFprPriorYearData(Worksheet currWs, LayoutDetails lyt, Dictionary<string,string> domain, List<XsdElement> xelelst)
        {
            // Sheets are unlocked before any cell is written.
            Startup.UnlockAllSheets(currWs.Name);

            TaxonomyManaging txMgr = new TaxonomyManaging();
            //Page Level Data
            List<string> listTypedDimHref = new List<string>();
            foreach (XsdElement xele in xelelst)
            {
                string HycHref = txMgr.GetHrefById(xele.Id);
                listTypedDimHref.Add(HycHref);
            }

            List<TypedDimLayoutData> lytdataori = GetDataFromLayout(currWs, lyt);
            Dictionary<LabelHref, List<LabelHref>> tempglobDimDoms = GetimensionDomainListInLayout(currWs, lyt);
            tempglobDimDoms = SetDimensionOrderAccordingToLayout(currWs, ref lyt, tempglobDimDoms);
            DataTable dtTemp = new DataTable();

            foreach (LabelHref lbls in tempglobDimDoms.Keys)
            {
                DataColumn dc = new DataColumn();
                dc.Caption = lbls.strLabel;
                dc.ColumnName = lbls.strLabel;
                dtTemp.Columns.Add(dc);
            }


            // The grid is filled from the sheet; GetTypedDomainValue returns string.Empty, so the
            // else branch runs.
            string strtyp = GetTypedDomainValue(currWs, lyt, ref dtTemp);
            if (strtyp != string.Empty)
            {
                return;
            }
            else
            {
                bool newrow = true;
                // A lone row with any empty cell counts as a blank row and is overwritten with the
                // new members instead of gaining a second row.
                if (dtTemp.Rows.Count == 1)
                {
                    for (int r = 0; r < dtTemp.Columns.Count; r++)
                    {
                        if (!(ExtensionMethods.ToNullString(dtTemp.Rows[0][r]) != string.Empty && ExtensionMethods.ToNullString(dtTemp.Rows[0][r]) != null))
                        {
                            newrow = false;
                        }
                    }
                }
                DataRow drw = dtTemp.NewRow();
                for (int col = 0; col < dtTemp.Columns.Count; col++)
                {
                    // domain must hold an entry for every column caption, or the indexer throws
                    // KeyNotFoundException.
                    string strval = domain[dtTemp.Columns[col].Caption];
                    if (newrow)
                    {
                        drw[col] = strval;
                    }
                    else
                    {
                        dtTemp.Rows[0][col] = strval;
                    }
                }

                

                if (newrow)
                {
                    dtTemp.Rows.Add(drw);
                }

                LayoutEditorBL bllLyt = new LayoutEditorBL();
                // The same grid is saved to every related layout of the sheet, in reversed order,
                // with data kept and errors passed to the caller.
                List<LayoutDetails> lstlayout = bllLyt.GetRelatedLayoutDetails(currWs.Name, lyt.LayoutIndex);
                lstlayout.Reverse();
                for (int c = 0; c < lstlayout.Count; c++)
                {
                    lyt = lstlayout[c];
                    SaveTypedDimensionDomainInLayout(currWs, lyt, dtTemp, tempglobDimDoms, listTypedDimHref, false, true);
                }

                Dictionary<string, List<string>> TypedDimDOm = new Dictionary<string, List<string>>();
                // Finally the non-numeric typed members are merged into the TypedDomain XML.
                TypedDimDOm = GetTypedDomainFromLayout(tempglobDimDoms, dtTemp);
                SaveTypedDomainXml(TypedDimDOm);
            }
        }

        /// <summary>
        /// Return true if any Typed member is present in layout
        /// </summary>
        /// <param name="ws">Current Layout Worksheet</param>
        /// <param name="lyt">Current Layout</param>
        /// <returns>Boolean</returns>
        public static bool IsAnyTypedDomainPresent(Worksheet ws, LayoutDetails lyt)
        {
            List<XsdElement> lstxele = new List<XsdElement>();
            // With no typed dimension the else branch returns true; false is returned only when
            // typed dimensions exist but none has a value in its first member cell.
            if (IsTypedMemberPresentInLayout(ws, lyt, ref lstxele))
            {
                #region Check Typed Member Added in Layout
                string strdimTyp = null;

                List<Placeholder> dimDomList = new List<Placeholder>();

                // Here the left region wins whenever it has any #DOM# placeholder, while
                // GetTypedDimensionPositionInLayout gives Top when both regions hold typed
                // dimensions.
                if (lyt.GetPlaceholderInRegion("#DOM#", PlaceholderType.Left).Count > 0)
                {
                    dimDomList = lyt.GetPlaceholderInRegion("#DOM#", PlaceholderType.Left);
                    strdimTyp = PlaceholderType.Left;
                }
                else if (lyt.GetPlaceholderInRegion("#DOM#", PlaceholderType.Top).Count > 0)
                {
                    dimDomList = lyt.GetPlaceholderInRegion("#DOM#", PlaceholderType.Top);
                    strdimTyp = PlaceholderType.Top;
                }
                TaxonomyManaging txMgr = new TaxonomyManaging();
                string strVal = null;

                if (strdimTyp == PlaceholderType.Left)
                {
                    if (dimDomList.Count > 0)
                    {
                        foreach (Placeholder plc in dimDomList)
                        {
                            strVal = null;
                            strVal = ExtensionMethods.ToNullString(ws.get_Range(plc.StartCol + lyt.GetTopDomainRow()).Value2);
                            if (strVal != null && strVal != string.Empty)
                            {
                                string[] spldimdom = Regex.Split(strVal, DomainElement.S_HycDimDom);
                                if (spldimdom != null)
                                {
                                    XsdElement dimxelem = txMgr.GetElementDetailByHref(spldimdom[1]);
                                    if (dimxelem != null)
                                    {
                                        if (dimxelem.TypedDomainRef != null)
                                        {
                                            // Left: the member cell on the first table row in this
                                            // placeholder's column decides.
                                            string strval = ExtensionMethods.ToNullString(ws.get_Range(plc.StartCol + lyt.TablePlaceholder.StartRow).Value2);
                                            if (strval != null)
                                            {
                                                return true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else if (strdimTyp == PlaceholderType.Top)
                {
                    if (dimDomList.Count > 0)
                    {
                        foreach (Placeholder plc in dimDomList)
                        {
                            strVal = null;
                            strVal = ExtensionMethods.ToNullString(ws.get_Range(lyt.GetLeftDomainCol() + plc.StartRow).Value2);
                            if (strVal != null && strVal != string.Empty)
                            {
                                string[] spldimdom = Regex.Split(strVal, DomainElement.S_HycDimDom);
                                if (spldimdom != null)
                                {
                                    XsdElement dimxelem = txMgr.GetElementDetailByHref(spldimdom[1]);
                                    if (dimxelem != null)
                                    {
                                        if (dimxelem.TypedDomainRef != null)
                                        {
                                            // Top: the member cell in the first table column on
                                            // this placeholder's row decides.
                                            string strval = ExtensionMethods.ToNullString(ws.get_Range(lyt.TablePlaceholder.StartCol + plc.StartRow).Value2);
                                            if (strval != null)
                                            {
                                                return true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                #endregion
            }
            else
            {
                return true;
            }
            return false;
            
        }

        /// <summary>
        /// Add Typed Domain of Page into layout and save its value
        /// </summary>
        /// <param name="lstmtchInstEle">Matching instance elements</param>
        /// <param name="curWs">Current Layout Worksheet</param>
        /// <param name="lyt">Current Layout</param>
        /// <param name="dimen">Dimensions</param>
        /// <param name="lstxele">List of Typed Dimensions</param>
        /// <param name="IsTypedDef">Add Total row for default members</param>
        /// <param name="insData">Instance Data</param>
        /// <returns>False if values could not be read from the layout</returns>
        public static bool AddTypedDomainMemberInLayout(List<InstanceElement> lstmtchInstEle, Worksheet curWs,ref LayoutDetails lyt, List<string> dimen,  List<XsdElement> lstxele, bool IsTypedDef, InstanceData insData)
        {
            TaxonomyManaging txMgr = new TaxonomyManaging();
            SheetDetails sheetDetails = new SheetDetails(curWs.Name.ToString());
            //Page Level Data
            List<string> listTypedDimHref = new List<string>();

            // Two grids with identical columns: dtTemp holds the members already on the sheet,
            // dtTemp1 the rows built from the instance elements.
            Dictionary<LabelHref, List<LabelHref>> tempglobDimDoms = GetimensionDomainListInLayout(curWs, lyt);
            tempglobDimDoms = SetDimensionOrderAccordingToLayout(curWs, ref lyt, tempglobDimDoms);
            DataTable dtTemp = new DataTable();
            DataTable dtTemp1 = new DataTable();
            foreach (LabelHref lbls in tempglobDimDoms.Keys)
            {
                DataColumn dc = new DataColumn();
                dc.Caption = lbls.strLabel;
                dc.ColumnName = lbls.strLabel;
                dtTemp.Columns.Add(dc);

                DataColumn dcTemp1 = new DataColumn();
                dcTemp1.Caption = lbls.strLabel;
                dcTemp1.ColumnName = lbls.strLabel;
                dtTemp1.Columns.Add(dcTemp1);
            }
            foreach (InstanceElement instele in lstmtchInstEle)
            {
                 // Any exception while building an element's row, such as a label with no matching
                 // grid column, drops that element without a message.
                 try
                 {
                     DataRow drw = dtTemp1.NewRow();
                    // The element's context supplies its explicit members, which give the value
                    // for each dimension in dimen.
                    InstanceContext InsCtx = insData.insCtxs.Find(p => p.Id == instele.contextRef);
                    foreach (string dim in dimen)
                    {
                        string tempdim = string.Empty;
                        // An entry of dimen may be a domain string or a plain id; with the
                        // separator, the second part reduced by ElementId is used.
                        if (dim.Contains(DomainElement.S_HycDimDom))
                        {
                            tempdim = Regex.Split(dim, DomainElement.S_HycDimDom).ToArray()[1];
                            tempdim = tempdim.ElementId();
                        }
                        else
                        {
                            tempdim = dim;
                        }


                        string strdimHref = txMgr.GetHrefById(tempdim);
                        // The explicit member is matched by comparing the ElementId of its
                        // DimensionHref with the id.
                        ExplicitMember exm = InsCtx.explicitMembers.Find(p => p.DimensionHref.ElementId() == tempdim);

                        string strDimLabel = string.Empty;
                        PresentationArc pa = txMgr.GetPresentationArcsForDomainHref(sheetDetails.ExtendedLink, lyt.LayoutHycHref, strdimHref);
                        // A failed label lookup leaves strDimLabel empty; the grid then has no
                        // such column and the row is dropped by the outer catch.
                        try
                        {
                            if (pa != null)
                            {
                                strDimLabel = txMgr.GetLabelValue(strdimHref, pa.PreferredLabel);
                            }
                            else
                            {
                                strDimLabel = txMgr.GetLabelValue(strdimHref, "http://www.xbrl.org/2003/role/label");
                            }
                        }
                        catch
                        {
                            //Error in label
                        }

                        if (exm != null)
                        {
                            // A typed member's value is written as it is; an explicit member is
                            // written as its domain label, chosen by label role as for the
                            // dimension.
                            if (exm.TypedDomian != null)
                            {
                                drw[strDimLabel] = exm.TypedDomian;
                            }
                            else
                            {
                                string strdomHref = exm.DomainHref;
                                string strdomainLabel = string.Empty;

                                PresentationArc padom = txMgr.GetPresentationArcsForDomainHref(sheetDetails.ExtendedLink, lyt.LayoutHycHref, strdomHref);
                                if (padom != null)
                                {
                                    strdomainLabel = txMgr.GetLabelValue(strdomHref, padom.PreferredLabel);
                                }
                                else
                                {
                                    strdomainLabel = txMgr.GetLabelValue(strdomHref, "http://www.xbrl.org/2003/role/label");
                                }

                                 
                                drw[strDimLabel] = strdomainLabel;
                            }
                        }
                        else
                        {
                            XsdElement elec = txMgr.GetElementDetailByHref(strdimHref);
                            // A dimension missing from the context is written as "Total" when
                            // explicit; when typed it becomes "Total" only with IsTypedDef and
                            // otherwise stays empty.
                            if (elec.TypedDomainRef == null)
                            {
                                drw[strDimLabel] =  "Total";
                            }
                            else
                            {
                                if (IsTypedDef)
                                {
                                    drw[strDimLabel] = "Total";
                                }
                            }
                        }
                    }
                    dtTemp1.Rows.Add(drw);
                }
                catch
                { 
                //Loop caught straight to preent errors
                }
            }

            // Sheets are unlocked before the layout is rewritten.
            Startup.UnlockAllSheets(curWs.Name);

            foreach (XsdElement xele in lstxele)
            {
                string HycHref = txMgr.GetHrefById(xele.Id);
                listTypedDimHref.Add(HycHref);
            }

            //Layout level Data
            List<TypedDimLayoutData> lytdataori = GetDataFromLayout(curWs, lyt);
            // The sheet's current members fill dtTemp; the result is string.Empty, so the else
            // branch runs.
            string strtyp = GetTypedDomainValue(curWs, lyt, ref dtTemp);
            if (strtyp != string.Empty)
            {
                return false;
            }
            else
            {
                // A lone sheet row counts as replaceable when any cell is empty or, with
                // IsTypedDef, when any cell is "Total" in any letter case.
                bool newrow = true;
                if (dtTemp.Rows.Count == 1)
                {
                    for (int r = 0; r < dtTemp.Columns.Count; r++)
                    {
                        if (!(ExtensionMethods.ToNullString(dtTemp.Rows[0][r]) != string.Empty && ExtensionMethods.ToNullString(dtTemp.Rows[0][r]) != null))
                        {
                            newrow = false;
                        }
                        else if (IsTypedDef && ExtensionMethods.ToNullString(dtTemp.Rows[0][r]).ToLower() == "Total".ToLower())
                        {
                            newrow = false;
                        }
                    }
                }

                int remove = 0;

                // The first instance row overwrites that replaceable row, and remove = 1 keeps it
                // from being appended again.
                if (!newrow && dtTemp1.Rows.Count > 0)
                {
                    remove = 1;
                    for (int r = 0; r < dtTemp.Columns.Count; r++)
                    {
                        dtTemp.Rows[0][r] = dtTemp1.Rows[0][r];
                    }
                }

                // The remaining instance rows are appended after the sheet's rows, copied cell by
                // cell by position since both grids share columns.
                for (int i = remove; i < dtTemp1.Rows.Count; i++)
                {
                    DataRow row = dtTemp.NewRow();
                    for (int j = 0; j < dtTemp1.Columns.Count; j++)
                    {
                        row[j] = dtTemp1.Rows[i][j];
                    }
                    dtTemp.Rows.Add(row);
                }

                string strtotal = string.Empty;

                // strtotal is the key of an all-Total row, "Total,Total,Total" for three columns.
                if (IsTypedDef)
                {
                    for (int j = 0; j < dtTemp1.Columns.Count; j++)
                    {
                        strtotal = strtotal + ",Total";
                    }
                    strtotal = strtotal.TrimStart(",".ToCharArray());
                }

                bool dupcom = false;

                if (dtTemp != null && dtTemp.Rows.Count > 0)
                {
                    try
                    {
                        // Duplicate removal: for each row, the first other row with the same key
                        // (case-insensitive) is removed and currRowCount is stepped back so the
                        // same position is checked again; dupcom records whether any compared row
                        // was all "Total".
                        for (int currRowCount = 0; currRowCount < dtTemp.Rows.Count; currRowCount++)
                        {
                            string strrow = string.Empty;
                            for (int j = 0; j < dtTemp.Columns.Count; j++)
                            {
                                if (ExtensionMethods.ToNullString(dtTemp.Rows[currRowCount][j]) != null || ExtensionMethods.ToNullString(dtTemp.Rows[currRowCount][j]) != string.Empty)
                                {
                                    strrow = strrow + "," + ExtensionMethods.ToNullString(dtTemp.Rows[currRowCount][j]);
                                }
                            }
                            strrow = strrow.TrimStart(",".ToCharArray());
                            if (strrow != string.Empty)
                            {
                                for (int m = 0; m < dtTemp.Rows.Count; m++)
                                {
                                    if (m != currRowCount)
                                    {
                                        string str = string.Empty;
                                        for (int j = 0; j < dtTemp.Columns.Count; j++)
                                        {
                                            if (ExtensionMethods.ToNullString(dtTemp.Rows[m][j]) != null || ExtensionMethods.ToNullString(dtTemp.Rows[m][j]) != string.Empty)
                                            {
                                                str = str + "," + ExtensionMethods.ToNullString(dtTemp.Rows[m][j]);
                                            }
                                        }
                                        str = str.TrimStart(",".ToCharArray());
                                        if (IsTypedDef && strtotal != string.Empty && str.ToLower() == strtotal.ToLower())
                                        {
                                            dupcom = true;
                                        }
                                        if (str.ToLower() == strrow.ToLower())
                                        {
                                            dtTemp.Rows.RemoveAt(m);
                                            currRowCount = currRowCount - 1;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch { 
                    //Loop caught straight
                    }
                    // Exceptions in the duplicate loop are swallowed and whatever was removed
                    // stays removed; with IsTypedDef an all-Total row is appended when no compared
                    // row was one.
                    if (IsTypedDef)
                    {
                        if (!dupcom)
                        {
                            DataRow drnew = dtTemp.NewRow();
                            for (int i = 0; i < dtTemp.Columns.Count; i++)
                            {
                                drnew[i] = "Total";
                            }
                            dtTemp.Rows.Add(drnew);
                        }
                    }


                    // The grid is saved to each related layout in reversed order, then non-numeric
                    // typed members are merged into the TypedDomain XML.
                    LayoutEditorBL bllLyt = new LayoutEditorBL();
                    List<LayoutDetails> lstlayout = bllLyt.GetRelatedLayoutDetails(curWs.Name, lyt.LayoutIndex);
                    lstlayout.Reverse();
                    for (int c = 0; c < lstlayout.Count; c++)
                    {
                        lyt = lstlayout[c];
                        SaveTypedDimensionDomainInLayout(curWs, lyt, dtTemp, tempglobDimDoms, listTypedDimHref, false, true);
                    }
                    Dictionary<string, List<string>> TypedDimDOm = new Dictionary<string, List<string>>();
                    TypedDimDOm = GetTypedDomainFromLayout(tempglobDimDoms, dtTemp);
                    SaveTypedDomainXml(TypedDimDOm);
                }
            }
            // true is also returned when dtTemp ends up with no rows, in which case nothing is
            // written.
            return true;
        }

        /// <summary>
        /// Create a datatable with view to reset all typed dimension domain in layout
        /// </summary>
        /// <param name="curWs">Current Layout Worksheet</param>
        /// <param name="lyt">Current Layout</param>
        /// <param name="globDimDoms">Global Dimension List</param>
        /// <returns>Reset Typed Dimension Table</returns>
        public static DataTable ResetTypedDomainLayout(Worksheet curWs, LayoutDetails lyt, Dictionary<LabelHref, List<LabelHref>> globDimDoms)
        {
            TaxonomyManaging txMgr =new TaxonomyManaging();
            // If any primary element in the table is one of the typed axis default line items,
            // totalVal becomes true and reset rows are filled with "Total" instead of null.
            List<string> totalItem = txMgr.GetTypedAxisDefaultLineItems();
            bool totalVal = false;
            DataTable dt = new DataTable();
            bool blTypedDomExist = false;
            if (totalItem != null && totalItem.Count > 0)
            {
                Placeholder plctyp = lyt.GetPrecedencePlaceholder("#PRIM#");
                List<PrimaryElement> primlist = new List<PrimaryElement>();
                List<string> strPrim = new List<string>();
                bool isVert = true;
                // The #PRIM# placeholder's orientation decides where primary cells are read:
                // horizontal reads down the left primary column over the table rows, vertical
                // reads along the top primary row over the table columns.
                if (!lyt.IsPlaceholderVertical(plctyp))
                {
                    isVert = false;
                }
                if (!isVert)
                {
                    Range rangeP =  curWs.get_Range(lyt.GetLeftPrimaryCol() + lyt.TablePlaceholder.StartRow, lyt.GetLeftPrimaryCol() + lyt.TablePlaceholder.EndRow);
                    strPrim = CommonData.GetListValues(rangeP, false);
                }
                else
                {
                    Range rangeP = curWs.get_Range(lyt.TablePlaceholder.StartCol + lyt.GetTopPrimaryRow(), lyt.TablePlaceholder.EndCol + lyt.GetTopPrimaryRow());
                    strPrim = CommonData.GetListValues(rangeP, true);
                }
                for (int i = 0; i < strPrim.Count; i++)
                {
                    string strval = strPrim[i];
                    PrimaryElement pr = new PrimaryElement();
                    // SetElHrfLabRol parses the cell text into the element; the scan stops at the
                    // first element whose ElHref is a default line item.
                    pr.SetElHrfLabRol(strval);
                    primlist.Add(pr);
                    if (totalItem != null && totalItem.Count > 0)
                    {
                        if (totalItem.Contains(pr.ElHref))
                        {
                            totalVal = true;
                            break;
                        }
                    }
                }
            }
            int incr = 0;
            foreach (LabelHref lbls in globDimDoms.Keys)
            {
                DataColumn dc = new DataColumn();
                dc.Caption = lbls.strLabel;
                dc.ColumnName = lbls.strLabel;
                dt.Columns.Add(dc);
                // blTypedDomExist becomes true when any dimension is not typed, and incr counts
                // those dimensions.
                if (!lbls.IsTyped)
                {
                    blTypedDomExist =true;
                    incr = incr + 1;
                }
            }

            bool newrow = true;

            // With ShowAllDomains set and exactly one untyped dimension, one row is made per
            // member of that dimension, including its leading "Total"; members [Total, A, B] with
            // totalVal false give rows (Total, null), (A, null), (B, null).
            if (blTypedDomExist && Convert.ToBoolean(lyt.LytCustomization.ShowAllDomains) )
            {
                if (incr == 1)
                {
                    newrow = false;
                    LabelHref lab = new LabelHref();
                    List<LabelHref> lstlbl = new List<LabelHref>();
                    foreach (LabelHref lbls in globDimDoms.Keys)
                    {
                        if (!lbls.IsTyped)
                        {
                            lab = lbls;
                            lstlbl = globDimDoms[lbls];
                            break;
                        }
                    }
                    // If that dimension has no members, newrow is already false and the table is
                    // returned with no rows.
                    if (lstlbl != null && lstlbl.Count > 0)
                    {
                        foreach (LabelHref hrefl in lstlbl)
                        {
                            DataRow drw = dt.NewRow();
                            for (int column = 0; column < dt.Columns.Count; column++)
                            {
                                if (dt.Columns[column].Caption == lab.strLabel)
                                {
                                    drw[column] = hrefl.strLabel;
                                }
                                else
                                {
                                    if (totalVal)
                                    {
                                        drw[column] = "Total";
                                    }
                                    else
                                    {
                                        drw[column] = null;
                                    }
                                }
                            }
                            dt.Rows.Add(drw);
                        }
                    }
                }
            }

            // Otherwise a single row is returned, all "Total" when totalVal is set and all null
            // otherwise.
            if (newrow)
            {
                DataRow drw = dt.NewRow();
                for (int column = 0; column < dt.Columns.Count; column++)
                {
                    if (totalVal)
                    {
                        drw[column] = "Total";
                    }
                    else
                    {
                        drw[column] = null;
                    }
                }
                dt.Rows.Add(drw);
            }
            return dt;

        }


    }
}
