/*
 * Reads user-defined labels kept in worksheet cells beside a layout's table and attaches them to
 * the elements that table describes. GetLytUserDefPrimLabel pairs cells of the #PRMUSRLBL#
 * placeholder with primary elements. GetLytUserDefDomLabel splits multi-part labels beside left or
 * top dimension cells and maps them onto domain elements grouped by DimHref. GetUserDefPrimLabel
 * and GetUserDefDomLabel load the sheet's layouts by worksheet name, run the per-layout scans in
 * layout order and merge the results, so an earlier layout's element wins over a later duplicate.
 */
#region Using Directives

using System;
using braroMex.braroMexCore.UI.Forms;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Excel;
using braroMex.braroMexCore.UI.UserControls;
using XbrlProcessing;
using braroMex.braroMexCore.UI.Watermark;
using Business = Microsoft.Office.Interop.Excel;
#endregion

namespace braroMex.braroMexCore.Classes
{
    class UserLabels
    {
        /// <summary>
        /// Deduplication is by ElHref and only against elements kept from earlier layouts; two
        /// matches inside one layout both survive. Example: layout 0 yields A, B and layout 1
        /// yields B, C, giving A, B, C with B from layout 0.
        /// </summary>
        public List<PrimaryElement> GetUserDefPrimLabel(ref Worksheet ws)
        {
            List<PrimaryElement> lstPrmEles = new List<PrimaryElement>();
            LayoutEditorBL lytBl = new LayoutEditorBL();
            SheetEditorBL shtBl = new SheetEditorBL();
            SheetDetails sheetDet = shtBl.GetSheetDetails((ws as Business._Worksheet).Name, true, true);

            for (int i = 0; i < sheetDet.Layouts.Count; i++)
            {
                var lytUsrLbl = GetLytUserDefPrimLabel(ws, sheetDet.Layouts[i]);
                if (lytUsrLbl.Count == 0)
                    continue;

                for (int j = 0; j < lytUsrLbl.Count; j++)
                {
                    if(lstPrmEles.Find(p=>lytUsrLbl[j].ElHref== p.ElHref)!=null)
                    {
                        // Stepping j back after RemoveAt keeps the element that shifts into slot j
                        // from being skipped.
                        lytUsrLbl.RemoveAt(j);
                        j--;
                    }
                }
                lstPrmEles.AddRange(lytUsrLbl);
            }

            return lstPrmEles;
        }
        public List<PrimaryElement> GetLytUserDefPrimLabel(Worksheet ws, LayoutDetails lytDet)
        {
            List<PrimaryElement> lstPrmEles = new List<PrimaryElement>();
            // Only the label placeholder is null-checked, so a layout with #PRMUSRLBL# needs a
            // #PRIM# placeholder as well.
            Placeholder usrLblPlc = lytDet.Placeholders.Find(p => p.PlaceholderId == "#PRMUSRLBL#");
            Placeholder primPlc = lytDet.Placeholders.Find(p => p.PlaceholderId == "#PRIM#");
            if (usrLblPlc != null)
            {
                // A vertical placeholder is walked row by row, pairing each label cell with the
                // primary element at the #PRIM# start column of that row; the else branch walks
                // columns and pairs them with the #PRIM# start row.
                if (lytDet.IsPlaceholderVertical(usrLblPlc))
                {
                    string range = primPlc.StartCol;
                    for (int i = usrLblPlc.StartRow; i <= usrLblPlc.EndRow; i++)
                    {
                        PrimaryElement ele = GetPlaceholderValue.GetPrimaryElementForCell(range, i, ref ws, ref lytDet, primPlc);
                        // UserLabel is set before the test, but an element is collected only when
                        // the cell text comes back non-null.
                        string value= (ws as Business._Worksheet).get_Range(usrLblPlc.StartCol + i).Value2.ToNullString();
                        ele.UserLabel = value;
                        if (value != null)
                        {
                            lstPrmEles.Add(ele);
                        }
                    }
                }
                else
                {
                    int range = primPlc.StartRow;
                    // Columns are stepped as integers through Asc and turned back into column
                    // letters with Chr to build each address.
                    for (int i = usrLblPlc.StartCol.Asc(); i <= usrLblPlc.EndCol.Asc(); i++)
                    {
                        PrimaryElement ele = GetPlaceholderValue.GetPrimaryElementForCell(ExtensionMethods.Chr(i), range, ref ws, ref lytDet, primPlc);
                        string value = (ws as Business._Worksheet).get_Range(ExtensionMethods.Chr(i) + usrLblPlc.StartRow).Value2.ToNullString();
                        ele.UserLabel = value;
                        if (value != null)
                        {
                            lstPrmEles.Add(ele);
                        }
                    }
                }
            }

            return lstPrmEles;
        }

        public Dictionary<string, List<DomainElement>> GetLytUserDefDomLabel(Worksheet ws, LayoutDetails lytDet)
        {
            // Maps each DimHref to its labelled domain elements, holding at most one entry per
            // DomHref in a list.
            Dictionary<string, List<DomainElement>> lstPrmEles = new Dictionary<string, List<DomainElement>>();
            int cnt = 0;
            Placeholder leftPlc = null;
            Placeholder topPlc = null;
            // Left and top placeholders are searched separately; a layout may have a label
            // placeholder on either side or both, and both branches fill the same dictionary.
            Placeholder udLblPlc = lytDet.LeftPlaceholders().Find(p => p.PlaceholderId == "#DIMUSRLBL#");
            if (udLblPlc != null)
                leftPlc = udLblPlc;

            udLblPlc = lytDet.TopPlaceholders().Find(p => p.PlaceholderId == "#DIMUSRLBL#");
            if (udLblPlc != null)
                topPlc = udLblPlc;

            //Bind User label for left placeholder
            if (leftPlc != null)
            {
                // Each table row gets its domain elements from a lookup at the table's start
                // column, and its combined label from the column directly left of the table.
                int endRow = lytDet.TablePlaceholder.EndRow;
                int sr = lytDet.TablePlaceholder.StartRow;
                for (int row = sr; row <= endRow; row++)
                {
                    List<DomainElement> domEles = GetPlaceholderValue.GetLftDimenstionDomainForCell(lytDet.TablePlaceholder.StartCol, row, ref ws, ref lytDet);
                    if (domEles == null)
                        continue;
                    string usrLblVal = null;
                    usrLblVal =
                      (ws as Business._Worksheet).get_Range((lytDet.TablePlaceholder.StartCol.Asc() - 1).Chr() + row)
                          .Value2.ToNullString();

                    // Sorting the #DOM# placeholders by column lines placeholder k up with
                    // domEles[k], whose LabelValue comes from that placeholder's cell in this row;
                    // domEles needs at least as many entries as there are placeholders.
                    var lftDimPlcs = lytDet.LeftPlaceholders().FindAll(p => p.PlaceholderId == "#DOM#");
                    if (lftDimPlcs != null)
                    {
                        lftDimPlcs.Sort((x, y) => x.StartCol.CompareTo(y.StartCol));
                    }
                    cnt = lftDimPlcs.Count;
                    for (int k = 0; k < cnt; k++)
                    {
                        var val=(ws as Business._Worksheet).get_Range(lftDimPlcs[k].StartCol + row).Value2;
                        if (val != null)
                        {
                            domEles[k].LabelValue = val.ToString();
                        }
                    }
               
                    string[] usrLblArr = null;
                    if (usrLblVal != null)
                    {
                        // The cell holds one label per domain element joined by
                        // AddUserLabel.s_Lbl. Array.Resize pads a short split with nulls: with
                        // three elements and text x the parts become x, null, null, so only the
                        // first element is labelled. Parts beyond domEles.Count are ignored.
                        usrLblArr = usrLblVal.Split(AddUserLabel.s_Lbl);
                        if (usrLblArr.Length < domEles.Count)
                            Array.Resize(ref usrLblArr, domEles.Count);
                        for (int eleIndx = 0; eleIndx < domEles.Count; eleIndx++)
                        {
                            if (usrLblArr[eleIndx] != null && usrLblArr[eleIndx] != "")
                            {
                                domEles[eleIndx].UserLabel = usrLblArr[eleIndx];
                                // A new DimHref starts its own list; an existing one takes the
                                // element only if no entry with that DomHref is there yet, so the
                                // first label seen for a member is kept.
                                if (lstPrmEles.Keys.Contains(domEles[eleIndx].DimHref))
                                {
                                    if (lstPrmEles[domEles[eleIndx].DimHref].Find(
                                            p => p.DomHref == domEles[eleIndx].DomHref) == null)
                                        lstPrmEles[domEles[eleIndx].DimHref].Add(domEles[eleIndx]);
                                }
                                else
                                {
                                    List<DomainElement> lstDoms = new List<DomainElement>();
                                    lstDoms.Add(domEles[eleIndx]);
                                    lstPrmEles.Add(domEles[eleIndx].DimHref, lstDoms);
                                }

                            }
                        }
                    }
                }
            }
            //Bind user label for top placeholder
            if (topPlc != null)
            {
                // This loop counts table columns despite its names: row is a column number, and
                // StartCol.Asc() + (row - sr) equals row, so each address uses the column being
                // visited.
                int endRow = lytDet.TablePlaceholder.EndCol.Asc();
                int sr = lytDet.TablePlaceholder.StartCol.Asc();
                for (int row = sr; row <= endRow; row++)
                {
                    var domEles = GetPlaceholderValue.GetTopDimenstionDomainForCell((lytDet.TablePlaceholder.StartCol.Asc() + (row - sr)).Chr(),
                        lytDet.TablePlaceholder.StartRow, ref ws, ref lytDet);
                    if (domEles == null)
                        continue;
                    string usrLblVal = null;
                    // A column's combined label sits two rows above the table's start row.
                    usrLblVal =
                        (ws as Business._Worksheet).get_Range((lytDet.TablePlaceholder.StartCol.Asc() + (row - sr)).Chr()
                                                              + (lytDet.TablePlaceholder.StartRow - 2).ToString())
                            .Value2.ToNullString();
                    //bind dimension value
                    var topDimPlcs = lytDet.TopPlaceholders().FindAll(p => p.PlaceholderId == "#DOM#");
                    // Top #DOM# placeholders are sorted by row so index k matches domEles[k]; each
                    // value is read in that placeholder's row, shifted right by the same offset as
                    // the table column.
                    if (topDimPlcs != null)
                    {
                        topDimPlcs.Sort((x, y) => x.StartRow.CompareTo(y.StartRow));
                    }
                    cnt = topDimPlcs.Count;
                    for (int k = 0; k < cnt; k++)
                    {
                        var val =
                            (ws as Business._Worksheet).get_Range((topDimPlcs[k].StartCol.Asc() + (row - sr)).Chr() +
                                                                  (topDimPlcs[k].StartRow.ToString())).Value2;
                        if (val != null)
                        {
                            domEles[k].LabelValue = val.ToString();
                        }
                    }

                    string[] usrLblArr = null;
                    if (usrLblVal != null)
                    {
                        // Splitting, padding and grouping follow the same rules as the left
                        // branch.
                        usrLblArr = usrLblVal.Split(AddUserLabel.s_Lbl);
                        if (usrLblArr.Length < domEles.Count)
                            Array.Resize(ref usrLblArr, domEles.Count);
                        for (int eleIndx = 0; eleIndx < domEles.Count; eleIndx++)
                        {
                            if (usrLblArr[eleIndx] != null && usrLblArr[eleIndx] != "")
                            {
                                domEles[eleIndx].UserLabel = usrLblArr[eleIndx];
                                if (lstPrmEles.Keys.Contains(domEles[eleIndx].DimHref))
                                {
                                    if (lstPrmEles[domEles[eleIndx].DimHref].Find(
                                            p => p.DomHref == domEles[eleIndx].DomHref) == null)
                                        lstPrmEles[domEles[eleIndx].DimHref].Add(domEles[eleIndx]);
                                }
                                else
                                {
                                    List<DomainElement> lstDoms = new List<DomainElement>();
                                    lstDoms.Add(domEles[eleIndx]);
                                    lstPrmEles.Add(domEles[eleIndx].DimHref, lstDoms);
                                }

                            }
                        }
                    }
                }
            }
            return lstPrmEles;
        }

        public Dictionary<string, List<DomainElement>> GetUserDefDomLabel(ref Worksheet ws)
        {
            Dictionary<string, List<DomainElement>> lstPrmEles = new Dictionary<string, List<DomainElement>>();
            LayoutEditorBL lytBl = new LayoutEditorBL();
            SheetEditorBL shtBl = new SheetEditorBL();
            SheetDetails sheetDet = shtBl.GetSheetDetails((ws as Business._Worksheet).Name, true, true);

            for (int i = 0; i < sheetDet.Layouts.Count; i++)
            {
                var lytUsrLbl = GetLytUserDefDomLabel(ws, sheetDet.Layouts[i]);
                if (lytUsrLbl.Count == 0)
                    continue;

                for (int j = 0; j < lytUsrLbl.Count; j++)
                {
                    // ElementAt reaches the j-th key in enumeration order; only the lists are
                    // changed inside this loop, never the dictionary's keys.
                    var key = lytUsrLbl.ElementAt(j).Key;

                    if (lstPrmEles.Keys.Contains(key))
                    {
                        for (int k = 0; k < lytUsrLbl[key].Count; k++)
                        {
                            // Members already merged under this key are removed from the layout's
                            // list in place, with k stepped back after each removal, before the
                            // rest is appended.
                            if (lstPrmEles[key].Find(p => p.DomHref == lytUsrLbl[key].ElementAt(k).DomHref) != null)
                            {
                                lytUsrLbl[key].RemoveAt(k);
                                k--;
                            }
                        }
                        lstPrmEles[key].AddRange(lytUsrLbl[key]);
                    }
                    else
                    {
                        // A first-seen key keeps the layout's own list object, so later AddRange
                        // calls grow that same list.
                        lstPrmEles.Add(key, lytUsrLbl[key]);
                    }
                }
            }

            return lstPrmEles;
        }
    }
}
