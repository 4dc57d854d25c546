/*
 * Reads a worksheet laid out by LayoutDetails and rebuilds taxonomy data from its cells. Primary
 * elements come from the href row or column, domain elements from the domain row or column, and
 * calculation arcs from calculation cells. Left primary elements are rebuilt into a tree by indent
 * level, in steps of 2. FindPrimaryElementByHref searches that tree depth-first, and the sort and
 * add methods use TaxonomyManaging presentation arcs to reorder or extend it. FormatRange styles a
 * cell according to a TableCell.
 */
using braroMex;
using braroMex.braroMexCore.Classes;

using Microsoft.Office.Interop.Excel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using System.Xml.Linq;

using TaxonomyLoader;

namespace braroMex.braroMexCore.Classes
{
    class LayoutTaxonomy
    {
        /// <summary>
        /// The row and column positions below are copied from LayoutDetails once, in the
        /// constructor.
        /// </summary>
        LayoutDetails lytDet;
        string lftPrItmCol;
        int topPrItmRow;
        string lftDomCol;
        int topDomRow;
        /// <summary>
        /// Used as the Row of every element that AddLeftPrimaryHrefRecursive adds.
        /// </summary>
        int currRow = 0;

        /// <summary>
        /// Created per instance and used for the abstract checks and the presentation-arc lookups.
        /// </summary>
        TaxonomyManaging txm;
        public LayoutTaxonomy(LayoutDetails lytDet)
        {
            this.lytDet = lytDet;
            lftPrItmCol = lytDet.GetLeftPrimaryCol();
            topPrItmRow = lytDet.GetTopPrimaryRow();
            lftDomCol = lytDet.GetLeftDomainCol();
            topDomRow = lytDet.GetTopDomainRow();
            txm = new TaxonomyManaging();
        }

        /// <summary>
        /// Returns one element for each column of the placeholder whose cell in topPrItmRow holds
        /// an href, in left-to-right order.
        /// </summary>
        public List<PrimaryElement> GetTopPrimaryElements(ref Worksheet ws, Placeholder plc)
        {
            List<PrimaryElement> topPri = new List<PrimaryElement>();
            //read links and labels simultaneously in double dimension array
            Array arrLink = CommonData.ReadAllValues(ws.get_Range(plc.StartCol + topPrItmRow, plc.EndCol + topPrItmRow));
            // Labels are read from the whole placeholder block, but only its first row,
            // GetValue(1, j), is used.
            Array arrLabel = CommonData.ReadAllValues(ws.get_Range(plc.StartCol + plc.StartRow, plc.EndCol + plc.EndRow));
            // j is the 1-based array column and advances in both branches, so it stays in step
            // with the column code i. Example: StartCol "C" to EndCol "E" gives j 1..3, and an
            // href found at j 2 gets Column "D".
            int j = 1;
            for (int i = plc.StartCol.Asc(); i <= plc.EndCol.Asc(); i++)
            {
                if (arrLink.GetValue(1, j) != null)
                {
                    PrimaryElement prih = new PrimaryElement();
                    prih.SetElHrfLabRol(arrLink.GetValue(1, j).ToString());
                    prih.Row = topPrItmRow;
                    prih.Column = i.Chr();
                    // An href whose label cell is empty throws NullReferenceException here, and
                    // this method catches nothing.
                    prih.LabelValue = (arrLabel.GetValue(1, j).ToString());
                    j = j + 1;
                    topPri.Add(prih);
                }
                else
                    j = j + 1;
            }
            return topPri;
        }

        /// <summary>
        /// Reads hrefs from lftPrItmCol, labels from plc.StartCol and indents from the label cells.
        /// A multi-row placeholder then turns the flat list into a tree by indent level.
        /// </summary>
        public List<PrimaryElement> GetLeftPrimaryElements(ref Worksheet ws, Placeholder plc)
        {

            List<PrimaryElement> allPri = new List<PrimaryElement>();
            Array arrLink = CommonData.ReadAllValues(ws.get_Range(lftPrItmCol + plc.StartRow, lftPrItmCol + plc.EndRow));
            Array arrLabel = CommonData.ReadAllValues(ws.get_Range(plc.StartCol + plc.StartRow, plc.StartCol + plc.EndRow));
            int j = 1;

            for (int i = plc.StartRow; i <= plc.EndRow; i++)
            {
                if (arrLink.GetValue(j, 1) != null)
                {
                    PrimaryElement deHrf = new PrimaryElement();
                    deHrf.SetElHrfLabRol(arrLink.GetValue(j, 1).ToString());
                    deHrf.Row = i;
                    deHrf.Column = lftPrItmCol;
                    // The indent comes from the label cell, not from the href cell, and it decides
                    // where the element lands in the tree below.
                    deHrf.IndentLevel = Convert.ToInt32(ws.get_Range(plc.StartCol + i).IndentLevel);
                    deHrf.LabelValue = (arrLabel.GetValue(j, 1).ToString());
                    j = j + 1;
                    allPri.Add(deHrf);
                }
                else
                    j = j + 1;
            }

            // A one-row placeholder returns the flat list, with no tree built.
            if (plc.StartRow == plc.EndRow)
                return allPri;

            // Example: rows 10 A (indent 0), 11 B (2), 12 C (4) and 13 D (2). Pass 0 adds A. Pass
            // 2 hangs B and D under A. Pass 4 hangs C under B, the last earlier row whose indent
            // is below 4.
            List<PrimaryElement> mainPri = new List<PrimaryElement>();
            int indent = 0;
            List<PrimaryElement> pltwo = allPri.FindAll(p => p.IndentLevel == indent);
            // Stops at the first indent level that has no elements. An element at an odd indent,
            // or below a missing level such as 4 without 2, is never placed.
            while (pltwo != null && pltwo.Count > 0)
            {
                if (indent == 0)
                {
                    foreach (PrimaryElement pri in pltwo)
                    {
                        // Copies are put into the tree, so tree Children lists never modify the
                        // objects in allPri.
                        PrimaryElement prmcoy = pri;
                        PrimaryElement newpri = new PrimaryElement();
                        newpri.Column = prmcoy.Column;
                        newpri.ElHref = prmcoy.ElHref;
                        newpri.IndentLevel = prmcoy.IndentLevel;
                        newpri.LabelRole = prmcoy.LabelRole;
                        newpri.Row = prmcoy.Row;
                        newpri.LabelValue = prmcoy.LabelValue;
                        mainPri.Add(newpri);
                    }
                }
                else
                {
                    foreach (PrimaryElement pr in pltwo)
                    {
                        PrimaryElement prmcoy = pr;
                        PrimaryElement newpri = new PrimaryElement();
                        newpri.Column = prmcoy.Column;
                        newpri.ElHref = prmcoy.ElHref;
                        newpri.IndentLevel = prmcoy.IndentLevel;
                        newpri.LabelRole = prmcoy.LabelRole;
                        newpri.Row = prmcoy.Row;
                        newpri.LabelValue = prmcoy.LabelValue;
                        PrimaryElement foundPri = null;
                        // Keeps the last earlier row with a smaller indent; allPri is in row
                        // order, so this is the closest such row above.
                        foreach (PrimaryElement pra in allPri)
                        {
                            if (pra.Row < newpri.Row && pra.IndentLevel < newpri.IndentLevel)
                            {
                                foundPri = pra;
                            }
                        }
                        if (foundPri != null)
                        {
                            PrimaryElement towantedPri = null;
                            // Finds that parent's copy in the tree by ElHref and LabelRole. When
                            // an href repeats, the first depth-first match wins.
                            for (int i = 0; i < mainPri.Count; i++)
                            {
                                PrimaryElement maChi = mainPri[i];
                                towantedPri = FindPrimaryElementByHref(maChi, foundPri.ElHref, foundPri.LabelRole);
                                if (towantedPri != null)
                                {
                                    foundPri = towantedPri;
                                    break;
                                }
                            }
                            if (foundPri != null)
                                foundPri.Children.Add(newpri);
                        }
                        else
                            mainPri.Add(newpri);
                    }
                }
                indent = indent + 2;
                pltwo = allPri.FindAll(p => p.IndentLevel == indent);
            }

            return mainPri;
        }

        /// <summary>
        /// Each node's Tag must be a PresentationArc. The arc's FromHref is looked up across all
        /// roots of pelList, and ToHref is then added under the match.
        /// </summary>
        private void AddLeftPrimaryHrefRecursive(ref List<PrimaryElement> pelList, ref Worksheet ws, ref Placeholder plc, TreeNode trn)
        {
            PresentationArc preArc = trn.Tag as PresentationArc;

            PrimaryElement parentPel = null;
            foreach (PrimaryElement pelP in pelList)
            {
                PrimaryElement pells = pelP;
                // The standard label role makes FindPrimaryElementByHref match FromHref on the
                // href alone.
                parentPel = FindPrimaryElementByHref(pells, preArc.FromHref, "http://www.xbrl.org/2003/role/label");
                if (parentPel != null)
                    break;
            }
            if (parentPel != null)
            {
                PrimaryElement foundPel = null;
                foreach (PrimaryElement pel in pelList)
                {
                    PrimaryElement pelee = pel;
                    foundPel = FindPrimaryElementByHref(pelee, preArc.ToHref, preArc.PreferredLabel);
                    if (foundPel != null)
                    {
                        break;
                    }
                }
                // A child is added when ToHref is not yet in the tree, or when it is present but
                // not abstract by txm. An existing abstract element is never added a second time.
                bool isAdd = false;
                if (foundPel == null)
                    isAdd = true;
                else if (foundPel != null)
                {
                    XsdElement xsdEl = txm.GetElementDetailByHref(foundPel.ElHref);
                    if (!xsdEl.IsAbstract)
                        isAdd = true;
                }
                if (isAdd)
                {
                    PrimaryElement pelchi = new PrimaryElement();
                    pelchi.ElHref = preArc.ToHref;
                    pelchi.LabelRole = preArc.PreferredLabel;
                    // TreeNode.Level is 0 for root nodes, so Level 2 gives indent 2 and Level 3
                    // gives 4, the same steps as GetLeftPrimaryElements.
                    pelchi.IndentLevel = (trn.Level - 1) * 2;
                    pelchi.Row = currRow;
                    pelchi.LabelValue = trn.Text;
                    parentPel.Children.Add(pelchi);
                }
                // Recursion happens only when the parent was found, so the whole subtree of an
                // unmatched node is skipped.
                if (trn.Nodes != null && trn.Nodes.Count > 0)
                {
                    foreach (TreeNode chtrn in trn.Nodes)
                    {
                        AddLeftPrimaryHrefRecursive(ref pelList, ref ws, ref plc, chtrn);
                    }
                }
            }
        }

        /// <summary>
        /// Searches depth-first, preorder, starting with primaryElement itself, and returns the
        /// first match or null. Any exception during the search is swallowed and gives null.
        /// </summary>
        public PrimaryElement FindPrimaryElementByHref(PrimaryElement primaryElement, string fromHref, string prfLbl)
        {
            try
            {
                if (primaryElement.ElHref == fromHref)
                {
                    // An empty or standard label role matches on href alone; any other role must
                    // also equal LabelRole.
                    if (prfLbl == ""  || prfLbl == "http://www.xbrl.org/2003/role/label")
                        return primaryElement;
                    if(primaryElement.LabelRole == prfLbl)
                    return primaryElement;
                }
                if (primaryElement.Children.Count > 0)
                {
                    foreach (PrimaryElement pelcc in primaryElement.Children)
                    {
                        PrimaryElement foundPel=FindPrimaryElementByHref(pelcc, fromHref, prfLbl);
                        if (foundPel != null)
                            return foundPel;
                    }
                }
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Does nothing when el has no children, when txm returns no arcs, or when no arc matches.
        /// </summary>
        private void SortElementRecursiveByOrder(ref PrimaryElement el)
        {
            // first sort element's direct children 
            //then go to direct children's children sort and so on
            // if a layout contains same elements at different levels-> choose order from element's immediate parent
            if (el.Children != null && el.Children.Count > 0)
            {
                // The order of these arcs becomes the new order of the children.
                List<PresentationArc> pArcs = txm.GetPresentationArcs(CommonData.ExtLinkName, el.ElHref, el.LabelRole);
                if (pArcs != null)
                {
                    List<PrimaryElement> srtPelList = new List<PrimaryElement>();
                    foreach (PresentationArc parc in pArcs)
                    {
                        // The search covers el and all its descendants, not only its direct
                        // children.
                        PrimaryElement pel = FindPrimaryElementByHref(el, parc.ToHref, parc.PreferredLabel);
                        if (pel != null)
                        {
                            srtPelList.Add(pel);
                        }
                    }
                    if (srtPelList.Count > 0)
                    {
                        for (int i = 0; i < srtPelList.Count; i++)
                        {
                            PrimaryElement prel = srtPelList[i];
                            int cnt = 0;
                            // A child that appears several times is kept several times. Example:
                            // two X children and one X arc give cnt 2, so one copy is inserted
                            // before X and i skips past it, giving [copy, X]. Copies have no
                            // Children.
                            if ((cnt = el.Children.FindAll(p => p.ElHref == prel.ElHref && p.LabelRole == prel.LabelRole).Count) > 1)
                            {
                                while (cnt > 1)
                                {
                                    PrimaryElement newPel = new PrimaryElement();
                                    newPel.Column = prel.Column;
                                    newPel.ElHref = prel.ElHref;
                                    newPel.IndentLevel = prel.IndentLevel;
                                    newPel.LabelRole = prel.LabelRole;
                                    newPel.LabelValue = prel.LabelValue;
                                    newPel.Row = prel.Row;
                                    srtPelList.Insert(i, newPel);
                                    cnt = cnt - 1;
                                    i++;
                                }
                            }
                        }
                        // Children that no arc names are dropped here.
                        el.Children = srtPelList;
                        for (int i = 0; i < el.Children.Count; i++)
                        {
                            PrimaryElement chPel = el.Children[i];
                            // ref only aliases the local variable; the recursion changes that
                            // child's Children in place.
                            SortElementRecursiveByOrder(ref chPel);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Any exception is swallowed, leaving the range with only the steps done so far, and in
        /// that case no borders are set.
        /// </summary>
        public void FormatRange(TableCell tc1, ref Range rng, bool isVertical)
        {
            try
            {
                // Clears earlier contents and formatting so the format branch below starts from a
                // blank cell.
                rng.Clear();
                // Format names are compared exactly and are case-sensitive. An unknown format only
                // gets the clear, the formula handling and the borders.
                if (tc1.TableFormat == "Abstract")
                {
                    rng.Locked = true;
                    rng.Interior.ColorIndex = 2;
                    rng.Interior.Pattern = XlPattern.xlPatternGray8;
                }
                else if (tc1.TableFormat == "Date")
                {
                    rng.Locked = false;
                    CommentData.AddDateFormatComment(ref rng);
                    if (TaxonomyManaging.language == "ar")
                        rng.HorizontalAlignment = XlHAlign.xlHAlignJustify;
                    else
                        rng.HorizontalAlignment = XlHAlign.xlHAlignLeft;
                    rng.Interior.ColorIndex = 2;

                }
                else if (tc1.TableFormat == "Decimal" || tc1.TableFormat == "Percentage")
                {
                    rng.Locked = false;
                    if (tc1.TableFormat == "Percentage")
                        rng.NumberFormat = "0.00%";
                    else if (tc1.TableFormat == "Decimal")
                        rng.NumberFormat = "#,##0.00";
                    if (TaxonomyManaging.language == "ar")
                        rng.HorizontalAlignment = XlHAlign.xlHAlignJustify;
                    else
                        rng.HorizontalAlignment = XlHAlign.xlHAlignRight;
                    rng.Interior.ColorIndex = 2;
                    // Values outside these bounds are refused with the stop alert and the message
                    // set below.
                    rng.Validation.Add(XlDVType.xlValidateDecimal, XlDVAlertStyle.xlValidAlertStop, XlFormatConditionOperator.xlBetween, "-99999999999999999", "99999999999999999");
                    rng.Validation.IgnoreBlank = true;
                    rng.Validation.InCellDropdown = true;
                    rng.Validation.ErrorTitle = "Input Error";
                    rng.Validation.ErrorMessage = "Please enter a numeric value between -99999999999999999 and 99999999999999999";
                    rng.Validation.ShowError = true;
                    if (tc1.Unit != null)
                    {
                        CommentData.SetUnit(ref rng, tc1.Unit);
                    }
                    if (tc1.Scale != null)
                    {
                        CommentData.SetScale(ref rng, tc1.Scale);
                    }
                }
                else if (tc1.TableFormat == "String")
                {
                    rng.Locked = false;
                    rng.NumberFormat = "General";
                    rng.WrapText = true;
                    rng.HorizontalAlignment = LngLbl.GetHorizontalAlignmentForLanguage(XlHAlign.xlHAlignLeft);
                    rng.Interior.ColorIndex = 2;
                    rng.Interior.Pattern = XlPattern.xlPatternLightHorizontal;
                    rng.Interior.PatternColorIndex = 15;
                }
                else if (tc1.TableFormat == "List")
                {
                    rng.Locked = false;
                    rng.HorizontalAlignment = LngLbl.GetHorizontalAlignmentForLanguage(XlHAlign.xlHAlignLeft);
                    rng.Interior.ColorIndex = 36;
                    rng.Interior.Pattern = XlPattern.xlPatternLightHorizontal;
                    rng.Interior.PatternColorIndex = 15;
                    rng.NumberFormat = "General";
                    rng.WrapText = true;
                    // EnumValue is joined with commas to form the dropdown source. A null
                    // EnumValue throws here and ends formatting through the catch.
                    string enumv = String.Join(",", tc1.EnumValue.ToArray());
                    rng.Validation.Add(XlDVType.xlValidateList, XlDVAlertStyle.xlValidAlertStop, Type.Missing, enumv, Type.Missing);
                    rng.Validation.IgnoreBlank = true;
                    rng.Validation.InCellDropdown = true;
                    rng.Validation.ErrorTitle = "Input Error";
                    rng.Validation.ErrorMessage = "Please enter a valid value from dropdown";
                    rng.Validation.ShowError = true;
                }
                // A formula overrides the format branch: the cell is locked and recoloured after
                // any of them.
                if (tc1.Formula != null && tc1.Formula != "")
                {
                    string form = tc1.Formula;
                    // Vertical: each "*" becomes "*" plus the range's column letter, so in column
                    // E every "*" turns into "*E".
                    if (isVertical)
                        rng.Value2 = form.Replace("*", "*" + rng.Column.Chr());
                    else
                    {
                        // Horizontal: the row number is appended to every '+' piece. Example:
                        // "=B+C" in row 7 becomes "=B7+C7".
                        string[] strColumns = form.Split('+');
                        for (int i = 0; i < strColumns.Length; i++)
                        {
                            strColumns[i] = strColumns[i] + rng.Row;
                        }
                        rng.Value2 = string.Join("+", strColumns);
                    }
                    rng.Locked = true;
                    rng.Interior.ColorIndex = 37;
                }
                rng.Borders.LineStyle = XlLineStyle.xlContinuous;
            }
            catch { }
        }


        /// <summary>
        /// Collects the distinct domain elements named in the left domain column across the table
        /// rows.
        /// </summary>
        public List<DomainElement> GetLeftDomainElements(ref Worksheet curWs, ref List<DomainElement> extDims)
        {
            List<DomainElement> seldimdom = new List<DomainElement>();
            Array selDim = CommonData.ReadAllValues(curWs.get_Range(lftDomCol + lytDet.TablePlaceholder.StartRow, lftDomCol + lytDet.TablePlaceholder.EndRow));
            if (selDim != null)
            {
                // The column read gives an n×1 array, whose Length is n, so i covers each row
                // once.
                for (int i = 1; i <= selDim.Length; i++)
                {
                    if (selDim.GetValue(i, 1) != null)
                    {
                        List<DomainElement> lstDimDom = DomainElement.GetDomainList(selDim.GetValue(i, 1).ToString());
                        foreach (DomainElement de in lstDimDom)
                        {
                            // Contains relies on DomainElement.Equals, so a triple found in
                            // several cells is kept once, in first-seen order.
                            if (!seldimdom.Contains(de))
                                seldimdom.Add(de);
                        }
                    }
                }
            }
            return seldimdom;
        }
        /// <summary>
        /// Same as GetLeftDomainElements, but it reads topDomRow across the table columns, a 1×n
        /// array.
        /// </summary>
        public List<DomainElement> GetTopDomainElements(ref Worksheet curWs)
        {
            List<DomainElement> seldimdom = new List<DomainElement>();
            Array selDim = CommonData.ReadAllValues(curWs.get_Range(lytDet.TablePlaceholder.StartCol + topDomRow, lytDet.TablePlaceholder.EndCol + topDomRow));
            if (selDim != null)
            {
                for (int i = 1; i <= selDim.Length; i++)
                {
                    if (selDim.GetValue(1, i) != null)
                    {
                        List<DomainElement> lstDimDom = DomainElement.GetDomainList(selDim.GetValue(1, i).ToString());
                        foreach (DomainElement de in lstDimDom)
                        {
                            if (!seldimdom.Contains(de))
                                seldimdom.Add(de);
                        }
                    }
                }
            }
            return seldimdom;
        }

        /// <summary>
        /// Builds summation arcs from calculation cells. The direction is chosen by the "#PRIM#"
        /// placeholder: a horizontal one gives one source per column, and a vertical one gives one
        /// source per row.
        /// </summary>
        public List<CalculationArc> GetCalculationArcs(ref Worksheet curWs, bool toGetAll)
        {
            List<CalculationArc> calList = new List<CalculationArc>();
            try
            {
                // load to get bottom aligned calculation formula or sign for which also a header exists
                Placeholder plcTopPrim = lytDet.GetPrecedencePlaceholder("#PRIM#");

                // Tuple layouts give an empty list.
                if (lytDet.isTupleLayout())
                    return calList;
                if (lytDet.IsPlaceholderHorizontal(plcTopPrim))
                {
                    for (int j = lytDet.TablePlaceholder.StartCol.Asc(); j <= lytDet.TablePlaceholder.EndCol.Asc(); j++)
                    {
                        object o1 = (curWs.get_Range(j.Chr() + topPrItmRow.ToString())).Value2;
                        if (o1 == null)
                            continue;
                        // The calculation cells are read from the column's first table row; each
                        // CalcCell names a target column.
                        List<CalcCell> calCells = CalcCell.GetCalculationCells(curWs.get_Range(j.Chr() + lytDet.TablePlaceholder.StartRow.ToString()));
                        if (calCells == null || calCells.Count == 0)
                            continue;
                        PrimaryElement fromPri = new PrimaryElement();
                        fromPri.SetElHrfLabRol(o1.ToString());
                        int order = 1;
                        foreach (CalcCell c in calCells)
                        {
                            CalcCell c1 = c;
                            object fhdr = (curWs.get_Range(c1.Column + topPrItmRow.ToString())).Value2;
                            // to check wheter there is data
                            bool isData = false;
                            for (int k = lytDet.TablePlaceholder.StartRow; k <= lytDet.TablePlaceholder.EndRow; k++)
                            {
                                object f = (curWs.get_Range(c1.Column + k.ToString())).Value2;
                                if (f != null)
                                {
                                    isData = true;
                                    break;
                                }
                            }
                            // A target header is always required. When toGetAll is false, the
                            // target column also needs at least one non-empty table cell.
                            if (fhdr == null || !toGetAll)
                            {
                                if (fhdr == null)
                                    continue;
                                if (!isData)
                                    continue;
                            }
                            PrimaryElement toPri = new PrimaryElement();
                            toPri.SetElHrfLabRol(fhdr.ToString());
                            CalculationArc carc = new CalculationArc();
                            carc.FromHref = fromPri.ElHref;
                            carc.FromLabel = fromPri.ElHref.GetLocatorLabelFromHref();
                            carc.ToHref = toPri.ElHref;
                            carc.ToLabel = toPri.ElHref.GetLocatorLabelFromHref();
                            carc.Weight = c1.Multiplier;
                            carc.ArcRole = "http://www.xbrl.org/2003/arcrole/summation-item";
                            // Order counts from 1 for each source element, following the order of
                            // calCells.
                            carc.Order = order++;
                            calList.Add(carc);
                        }
                    }
                }
                else if (lytDet.IsPlaceholderVertical(plcTopPrim))
                {
                    // Mirrors the horizontal case: the source href is in lftPrItmCol, and each
                    // CalcCell names a target row.
                    for (int j = lytDet.TablePlaceholder.StartRow; j <= lytDet.TablePlaceholder.EndRow; j++)
                    {
                        object o1 = (curWs.get_Range(lftPrItmCol + j)).Value2;
                        if (o1 == null)
                            continue;
                        List<CalcCell> calCells = CalcCell.GetCalculationCells(curWs.get_Range(lytDet.TablePlaceholder.StartCol + j));
                        if (calCells == null || calCells.Count == 0)
                            continue;
                        PrimaryElement fromPri = new PrimaryElement();
                        fromPri.SetElHrfLabRol(o1.ToString());
                        int order = 1;
                        foreach (CalcCell c in calCells)
                        {
                            CalcCell c1 = c;
                            object fhdr = (curWs.get_Range(lftPrItmCol + c.Row)).Value2;
                            // to check wheter there is data
                            bool isData = false;
                            for (int k = lytDet.TablePlaceholder.StartCol.Asc(); k <= lytDet.TablePlaceholder.EndCol.Asc(); k++)
                            {
                                object f = (curWs.get_Range(k.Chr().ToString() + c.Row)).Value2;
                                if (f != null)
                                {
                                    isData = true;
                                    break;
                                }
                            }
                            if (fhdr == null || !toGetAll)
                            {
                                if (fhdr == null)
                                    continue;
                                if (!isData)
                                    continue;
                            }
                            PrimaryElement toPri = new PrimaryElement();
                            toPri.SetElHrfLabRol(fhdr.ToString());
                            CalculationArc carc = new CalculationArc();
                            carc.FromHref = fromPri.ElHref;
                            carc.FromLabel = fromPri.ElHref.GetLocatorLabelFromHref();
                            carc.ToHref = toPri.ElHref;
                            carc.ToLabel = toPri.ElHref.GetLocatorLabelFromHref();
                            carc.Weight = c1.Multiplier;
                            carc.ArcRole = "http://www.xbrl.org/2003/arcrole/summation-item";
                            carc.Order = order++;
                            calList.Add(carc);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any error shows its text, and the arcs collected before it are still returned.
                MessageBox.Show(ex.ToString());
            }
            return calList;
        }
        /// <summary>
        /// Collects every summation ancestor of findHref. Example: arcs A→B and B→C, called with
        /// B→C and findHref C, add B and then A; an href reachable by several paths is added once
        /// per path.
        /// </summary>
        public void FindCalculationArcFor(CalculationArc carc, string findHref, ref List<string> allCalcPar, List<CalculationArc> calArcList)
        {
            if (carc.ToHref == findHref)
            {
                allCalcPar.Add(carc.FromHref);
                foreach (CalculationArc carci in calArcList)
                {
                    FindCalculationArcFor(carci, carc.FromHref, ref allCalcPar, calArcList);
                }
            }

        }
    }
}
