/*
 * Turns a layout worksheet into taxonomy objects and formats its data cells. Primary items are
 * read from a top row or a left column, and left-column items are nested into a tree by their
 * Excel indent level. Dimension members are read from the domain row or column, and summation arcs
 * are built from calculation cells. Cell positions are copied from LayoutDetails once, in the
 * constructor, and every later address is formed by joining those column letters with row numbers.
 * Label text, abstractness and presentation order are looked up through one shared
 * TaxonomyManaging instance.
 */
using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.Excel;
using TaxonomyLoader;
using braroMex.IXVIVEL.Utility;
using System.Windows.Forms;
using System.Linq;

namespace braroMex.braroMexCore.Classes
{
    class LayoutTaxonomy
    {
        /// <summary>
        /// When a left-column label starts with this prefix and the row is already indented,
        /// GetLeftPrimaryElements raises its indent by one, so it nests one level below its
        /// indented neighbours.
        /// </summary>
        private const String AsterikSpace = "* ";

        /// <summary>
        /// Column letters are kept as strings and rows as ints so that an address is built by
        /// joining them, for example "C" + 5 gives "C5".
        /// </summary>
        private LayoutDetails lytDet;
        private String lftPrItmCol;
        private int topPrItmRow;
        private String lftDomCol;
        private int topDomRow;

        /// <summary>
        /// Used as the Row of every element that AddLeftPrimaryHrefRecursive creates.
        /// </summary>
        private int currRow = 0;
        /// <summary>
        /// Shared lookup for label text by role, element details (abstractness) and presentation
        /// arcs.
        /// </summary>
        TaxonomyManaging txm;

        #region Public

        /// <summary>
        /// Copies the primary and domain anchor positions out of lytDet once, so later methods read
        /// these fields instead of asking lytDet again.
        /// </summary>
        public LayoutTaxonomy(LayoutDetails lytDet)
        {
            this.lytDet = lytDet;
            this.lftPrItmCol = lytDet.GetLeftPrimaryCol();
            this.topPrItmRow = lytDet.GetTopPrimaryRow();
            this.lftDomCol = lytDet.GetLeftDomainCol();
            this.topDomRow = lytDet.GetTopDomainRow();
            this.txm = new TaxonomyManaging();
        }

        /// <summary>
        /// Builds one PrimaryElement for each filled header cell in the top primary row across the
        /// placeholder's columns. Each element's label is taken from the cell in the same column on
        /// the placeholder's first row.
        /// </summary>
        public List<PrimaryElement> GetTopPrimaryElements(ref Worksheet ws, Placeholder plc)
        {
            List<PrimaryElement> pelList = new List<PrimaryElement>();

            // Value arrays from Excel are read 1-based, so index l starts at 1 and lines up with
            // the first column of each range.
            Array arr = CommonData.ReadAllValues(ws.Range[plc.StartCol + topPrItmRow, plc.EndCol + topPrItmRow]);
            // The whole placeholder block is read, but only its first row (index 1) is used for
            // labels.
            Array arr1 = CommonData.ReadAllValues(ws.Range[plc.StartCol + plc.StartRow, plc.EndCol + plc.EndRow]);
            int l = 1;
            // Column letters are turned into numbers with Asc so the loop can step through them,
            // and back into letters with Chr. With StartCol "C" and EndCol "E", i covers C, D and
            // E while l runs 1 to 3.
            for (int i = plc.StartCol.Asc(); i <= plc.EndCol.Asc(); i++)
            {
                var cellVal = arr.GetValue(1, l);
                if (cellVal != null)
                {
                    PrimaryElement pel = new PrimaryElement();
                    pel.SetElHrfLabRol(cellVal.ToString());
                    pel.Row = this.topPrItmRow;
                    pel.Column = i.Chr();
                    pel.LabelValue = Convert.ToString(arr1.GetValue(1, l));
                    pelList.Add(pel);
                }
                // l advances even for empty header cells, so the header array and the label array
                // stay aligned column by column.
                l++;
            }
            return pelList;
        }

        /// <summary>
        /// Reads primary items down the left primary column over the placeholder rows and takes
        /// each label from the placeholder's start column. A single-row placeholder gives a flat
        /// list. Otherwise the rows become a forest of copies nested by indent level, and only the
        /// root copies are returned.
        /// </summary>
        public List<PrimaryElement> GetLeftPrimaryElements(ref Worksheet ws, Placeholder plc)
        {
            List<PrimaryElement> pelList = new List<PrimaryElement>();

            // Both ranges are one column wide and cover the same rows, so index l points at the
            // same sheet row in both arrays.
            Array arr = CommonData.ReadAllValues(ws.Range[lftPrItmCol + plc.StartRow, lftPrItmCol + plc.EndRow]);
            Array arr1 = CommonData.ReadAllValues(ws.Range[plc.StartCol + plc.StartRow, plc.StartCol + plc.EndRow]);
            int l = 1;
            for (int i = plc.StartRow; i <= plc.EndRow; i++)
            {
                var cellVal = arr.GetValue(l, 1);
                if (cellVal != null)
                {
                    PrimaryElement pel = new PrimaryElement();
                    pel.SetElHrfLabRol(cellVal.ToString());
                    pel.Row = i;
                    pel.Column = lftPrItmCol;

                    // The indent is read from the label cell in the placeholder's start column,
                    // not from the primary-item column.
                    pel.IndentLevel = Convert.ToInt32(ws.Range[plc.StartCol + i].IndentLevel);
                    //If Label Value is null in excel cell(Corner cell)
                    if (arr1.GetValue(l, 1).ToNullString() == null)
                    {
                        // An empty label cell falls back to the concept's standard-role label from
                        // the taxonomy.
                        pel.LabelValue = txm.GetLabelValue(pel.ElHref, "http://www.xbrl.org/2003/role/label");
                    }
                    else
                    {
                        pel.LabelValue = arr1.GetValue(l, 1).ToString();
                    }

                    // Example: a label "* Other" on a row with indent 2 ends up at indent 3.
                    if (pel.LabelValue.StartsWith(AsterikSpace) && pel.IndentLevel > 0)
                    {
                        pel.IndentLevel++;
                    }
                    l++;
                    pelList.Add(pel);
                }
                else
                {
                    l++;
                }
            }

            // With one row there is nothing to nest, so the original elements are returned without
            // copying.
            if (plc.StartRow == plc.EndRow)
            {
                return pelList;
            }
            else
            {
                List<PrimaryElement> tmpPelList = new List<PrimaryElement>();

                // Indent levels are handled from shallowest to deepest, so a parent's copy is
                // always in the tree before its children look for it.
                int indent = 0;
                var pelElements = pelList.FindAll(p => p.IndentLevel == indent);

                while (pelElements != null && pelElements.Count > 0)
                {
                    if (indent == 0)
                    {
                        foreach (var p in pelElements)
                        {
                            // Roots are copies rather than the read elements themselves, so
                            // children are attached only to nodes of the returned tree.
                            var tmpForPel = new PrimaryElement();
                            tmpForPel.Column = p.Column;
                            tmpForPel.ElHref = p.ElHref;
                            tmpForPel.IndentLevel = p.IndentLevel;
                            tmpForPel.LabelRole = p.LabelRole;
                            tmpForPel.Row = p.Row;
                            tmpForPel.LabelValue = p.LabelValue;
                            tmpPelList.Add(tmpForPel);
                        }
                    }
                    else
                    {
                        foreach (var p in pelElements)
                        {
                            var tmpForPel = new PrimaryElement();
                            tmpForPel.Column = p.Column;
                            tmpForPel.ElHref = p.ElHref;
                            tmpForPel.IndentLevel = p.IndentLevel;
                            tmpForPel.LabelRole = p.LabelRole;
                            tmpForPel.Row = p.Row;
                            tmpForPel.LabelValue = p.LabelValue;

                            // The parent is the last earlier row with a smaller indent. pelList is
                            // in sheet-row order, so that is the nearest shallower row above the
                            // child.
                            PrimaryElement parentEl = null;
                            foreach (var cp in pelList)
                            {
                                // Example: rows 5 (indent 0), 6 (indent 2) and 7 (indent 4). Row 7
                                // sees rows 5 and 6 as candidates and keeps row 6, the later one.
                                if (cp.Row < tmpForPel.Row && cp.IndentLevel < tmpForPel.IndentLevel)
                                {
                                    parentEl = cp;
                                }
                            }

                            if (parentEl != null)
                            {
                                PrimaryElement elp = null;
                                for (int s = 0; s < tmpPelList.Count; s++)
                                {
                                    // Finds the parent's copy inside the trees built so far,
                                    // depth-first. With an empty or standard label role, the first
                                    // copy with the same href is taken whatever its role.
                                    elp = FindPrimaryElementByHref(tmpPelList[s], parentEl.ElHref, parentEl.LabelRole);
                                    if (elp != null)
                                    {
                                        parentEl = elp;
                                        break;
                                    }
                                }

                                if (parentEl != null)
                                {
                                    parentEl.Children.Add(tmpForPel);
                                }
                            }
                            else
                            {
                                // A deeper row with no shallower row above it becomes a root of
                                // its own.
                                tmpPelList.Add(tmpForPel);
                            }
                        }
                    }
                    // Moves to the next higher indent present in the list, or to -1 when none is
                    // left, which ends the loop. Indents 0, 2 and 4 are visited in that order,
                    // then -1.
                    indent = pelList.Where(p => p.IndentLevel > indent).Select(p => p.IndentLevel).DefaultIfEmpty(-1).Min();
                    pelElements = pelList.FindAll(p => p.IndentLevel == indent);
                }
                return tmpPelList;
            }
        }

        /// <summary>
        /// Walks a presentation tree node and its descendants. Each node's Tag must hold a
        /// PresentationArc. For each arc whose parent concept is found in pelList, it may add a
        /// child element under that parent, then recurses into the node's children. The children of
        /// a node whose parent is not found are skipped entirely.
        /// </summary>
        private void AddLeftPrimaryHrefRecursive(ref List<PrimaryElement> pelList, ref Worksheet ws, ref Placeholder plc, TreeNode trn)
        {
            // "as" gives null for any other Tag, and the next read of FromHref would then throw.
            PresentationArc prA = trn.Tag as PresentationArc;
            PrimaryElement fpel = null;
            foreach (PrimaryElement el in pelList)
            {
                fpel = FindPrimaryElementByHref(el, prA.FromHref, "http://www.xbrl.org/2003/role/label");
                if (fpel != null)
                    break;
            }

            if (fpel != null)
            {
                PrimaryElement tpel = null;
                foreach (PrimaryElement el in pelList)
                {
                    tpel = FindPrimaryElementByHref(el, prA.ToHref, prA.PreferredLabel);
                    if (tpel != null)
                        break;
                }

                // A child is added when the target concept is missing, or when it is present but
                // not abstract, so a non-abstract concept can appear more than once. An abstract
                // one that is already present is not duplicated.
                bool toAddToTree = false;
                if (tpel == null)
                {
                    toAddToTree = true;
                }
                else
                {
                    //Label data Or Child Element With Same Role And href
                    if (tpel != null)
                    {
                        var ed = txm.GetElementDetailByHref(tpel.ElHref);
                        if (!ed.IsAbstract)
                        {
                            toAddToTree = true;
                        }
                    }
                }

                if (toAddToTree)
                {
                    PrimaryElement pel = new PrimaryElement();
                    pel.ElHref = prA.ToHref;
                    pel.LabelRole = prA.PreferredLabel;
                    // TreeNode.Level is 0 for a root, so a node at Level 1 gets indent 0 and one
                    // at Level 3 gets indent 4.
                    pel.IndentLevel = (trn.Level - 1) * 2;
                    pel.Row = currRow;
                    pel.LabelValue = trn.Text;
                    fpel.Children.Add(pel);
                }

                // The recursion runs inside the found-parent branch, so it only continues below
                // nodes whose parent was located.
                if (trn.Nodes != null && trn.Nodes.Count > 0)
                {
                    foreach (TreeNode ctrn in trn.Nodes)
                    {
                        AddLeftPrimaryHrefRecursive(ref pelList, ref ws, ref plc, ctrn);
                    }
                }
            }
        }

        /// <summary>
        /// Searches depth-first, checking an element before its children, and returns the first
        /// element with the given href whose label role matches the rule below. Null is returned
        /// when nothing matches. Null is also returned when any exception occurs, such as a null
        /// element or children list, so callers treat errors as not found.
        /// </summary>
        public PrimaryElement FindPrimaryElementByHref(PrimaryElement primaryElement, String fromHref, String prfLbl)
        {
            try
            {
                if (primaryElement.ElHref == fromHref)
                {
                    // An empty or standard label role matches any role, so the href alone decides.
                    if (prfLbl == String.Empty || prfLbl == "http://www.xbrl.org/2003/role/label")
                    {
                        return primaryElement;
                    }
                    if (primaryElement.LabelRole == prfLbl)
                    {
                        return primaryElement;
                    }
                }
                // Children are searched in list order, and the first hit in a subtree ends the
                // search.
                if (primaryElement.Children.Count > 0)
                {
                    foreach (PrimaryElement child in primaryElement.Children)
                    {
                        PrimaryElement fpel = FindPrimaryElementByHref(child, fromHref, prfLbl);
                        if (fpel != null)
                        {
                            return fpel;
                        }
                    }
                }
            }
            catch
            {
                // Errors are turned into a miss rather than passed to the caller.
                return null;
            }
            return null;
        }

        /// <summary>
        /// Reorders an element's children into the order of its presentation arcs in the extended
        /// link named by CommonData.ExtLinkName, then does the same for each new child. Children
        /// that no arc leads to are not kept. If no arc target is found, the children are left
        /// unchanged.
        /// </summary>
        private void SortElementRecursiveByOrder(ref PrimaryElement el)
        {
            if (!(el.Children == null || el.Children.Count <= 0))
            {
                // Arcs are looked up by the element's own href and label role, so the same concept
                // under another role can sort differently.
                var pArcs = txm.GetPresentationArcs(CommonData.ExtLinkName, el.ElHref, el.LabelRole);
                if (pArcs != null)
                {
                    List<PrimaryElement> lstPrel = new List<PrimaryElement>();
                    foreach (PresentationArc pa in pArcs)
                    {
                        // The search covers el's whole subtree, el included, not only its direct
                        // children.
                        var curLstPrel = FindPrimaryElementByHref(el, pa.ToHref, pa.PreferredLabel);
                        if (curLstPrel != null)
                        {
                            lstPrel.Add(curLstPrel);
                        }
                    }
                    
                    if (lstPrel.Count > 0)
                    {
                        for (int l = 0; l < lstPrel.Count; l++)
                        {
                            var prel = lstPrel[l];
                            int findCount = 0;
                            // Counts how many direct children share this href and role, so
                            // repeated rows of one concept survive the reordering.
                            findCount = el.Children.FindAll(p => p.ElHref == prel.ElHref && p.LabelRole == prel.LabelRole).Count;
                            if (findCount > 1)
                            {
                                // Each pass inserts a copy in front of prel and moves l forward
                                // one, so l still points at prel. Example: a count of 3 inserts
                                // two copies, leaving three entries. The copies have no children.
                                while (findCount > 1)
                                {
                                    var copyEl = new PrimaryElement();
                                    copyEl.Column = prel.Column;
                                    copyEl.ElHref = prel.ElHref;
                                    copyEl.IndentLevel = prel.IndentLevel;
                                    copyEl.LabelRole = prel.LabelRole;
                                    copyEl.LabelValue = prel.LabelValue;
                                    copyEl.Row = prel.Row;
                                    lstPrel.Insert(l, copyEl);
                                    findCount = findCount - 1;
                                    l += 1;
                                }
                            }
                        }

                        // Replaces the children with the arc-ordered list, and any child not
                        // reached through an arc is dropped here.
                        el.Children = lstPrel;

                        // The recursion passes a local variable by ref. The method never reassigns
                        // it, so the list entries are unaffected.
                        for (int l = 0; l < el.Children.Count; l++)
                        {
                            var tel1 = el.Children[l];
                            SortElementRecursiveByOrder(ref tel1);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Restyles a data cell according to its TableFormat: locking, fill, alignment, number
        /// format, and comments for date hints, unit and scale. It adds Excel input validation for
        /// numbers and lists, and writes and locks a formula when the cell has one. Any exception
        /// stops the work silently, so later steps such as borders may be left undone.
        /// </summary>
        public void FormatRange(TableCell tc1, ref Range rng, bool isVertical)
        {
            try
            {
                // Range.Clear removes contents and formats together, so earlier validation, values
                // and styles do not stack up across calls.
                rng.Clear();

                // A format string not matched below gets no styling of its own, only the formula
                // handling and borders.
                if (tc1.TableFormat == "Abstract")
                {
                    rng.Locked = true;
                    rng.Interior.ColorIndex = ExcelColor2003.White;
                    rng.Interior.Pattern = XlPattern.xlPatternGray8;
                }
                else if (tc1.TableFormat == "Date")
                {
                    rng.Locked = false;
                    CommentData.AddDateFormatComment(ref rng);
                    // Arabic ("ar") uses justified alignment here, while the String and List
                    // branches take their alignment from LngLbl instead.
                    if (TaxonomyLoader.TaxonomyManaging.language == "ar")
                    {
                        rng.HorizontalAlignment = XlHAlign.xlHAlignJustify;
                    }
                    else
                    {
                        rng.HorizontalAlignment = XlHAlign.xlHAlignLeft;
                    }
                    rng.Interior.ColorIndex = ExcelColor2003.White;

                }
                else if (tc1.TableFormat == "Decimal" || tc1.TableFormat == "Percentage")
                {
                    rng.Locked = false;
                    if (tc1.TableFormat == "Percentage")
                    {
                        rng.NumberFormat = "0.00%";
                    }
                    else if (tc1.TableFormat == "Decimal")
                    {
                        rng.NumberFormat = "#,##0.00";
                    }

                    if (TaxonomyLoader.TaxonomyManaging.language == "ar")
                    {
                        rng.HorizontalAlignment = XlHAlign.xlHAlignJustify;
                    }
                    else
                    {
                        rng.HorizontalAlignment = XlHAlign.xlHAlignRight;
                    }
                    rng.Interior.ColorIndex = ExcelColor2003.White;

                    // Only decimals between the two limits are accepted, and the stop alert blocks
                    // any other entry.
                    rng.Validation.Add(XlDVType.xlValidateDecimal, XlDVAlertStyle.xlValidAlertStop, XlFormatConditionOperator.xlBetween, "-999999999999999", "999999999999999");
                    rng.Validation.IgnoreBlank = true;
                    rng.Validation.InCellDropdown = true;
                    rng.Validation.ErrorTitle = "Input Error";
                    rng.Validation.ErrorMessage = "Please enter a numeric value between -999999999999999 and 999999999999999";
                    rng.Validation.ShowError = true;
                    // Unit and scale comments are written only when the cell carries those values.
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
                    // Left alignment is passed to LngLbl, which decides the final alignment for
                    // the current language.
                    rng.HorizontalAlignment = LngLbl.GetHorizontalAlignmentForLanguage(XlHAlign.xlHAlignLeft);
                    rng.Interior.ColorIndex = ExcelColor2003.White;
                    rng.Interior.Pattern = XlPattern.xlPatternLightHorizontal;
                    rng.Interior.PatternColorIndex = ExcelColor2003.Gray25;
                }
                else if (tc1.TableFormat == "List")
                {
                    rng.Locked = false;
                    rng.HorizontalAlignment = LngLbl.GetHorizontalAlignmentForLanguage(XlHAlign.xlHAlignLeft);
                    rng.Interior.ColorIndex = ExcelColor2003.LightYellow;
                    rng.Interior.Pattern = XlPattern.xlPatternLightHorizontal;
                    rng.Interior.PatternColorIndex = ExcelColor2003.Gray25;
                    rng.NumberFormat = "General";
                    rng.WrapText = true;

                    // Excel splits a list-validation source on commas, so an enumeration value
                    // that itself contains a comma would show up as two entries.
                    string tstEvalue = String.Join(",", tc1.EnumValue.ToArray());
                    // The operator and second formula arguments are Type.Missing because list
                    // validation uses only the source string.
                    rng.Validation.Add(XlDVType.xlValidateList, XlDVAlertStyle.xlValidAlertStop, Type.Missing, tstEvalue, Type.Missing);
                    rng.Validation.IgnoreBlank = true;
                    rng.Validation.InCellDropdown = true;
                    rng.Validation.ErrorTitle = "Input Error";
                    rng.Validation.ErrorMessage = "Please enter a valid value from dropdown";
                    rng.Validation.ShowError = true;
                }

                // A formula overrides the format-specific locking above: the cell is filled,
                // locked and coloured as calculated.
                if (tc1.Formula != null && tc1.Formula != "")
                {
                    var newFormula = tc1.Formula;
                    if (isVertical)
                    {
                        // In a vertical layout the cell's column letter follows every "*". In
                        // column F, each "*" becomes "*F".
                        rng.Value2 = newFormula.Replace("*", "*" + rng.Column.Chr());
                    }
                    else
                    {
                        // In a horizontal layout the cell's row number is appended to every
                        // "+"-separated term. In row 7, "=B+C" becomes "=B7+C7".
                        var formulaTerms = newFormula.Split('+');
                        for (int i = 0; i < formulaTerms.Length; i++)
                        {
                            formulaTerms[i] = formulaTerms[i] + rng.Row;
                        }
                        rng.Value2 = String.Join("+", formulaTerms);
                    }
                    rng.Locked = true;
                    rng.Interior.ColorIndex = ExcelColor2003.PaleBlue;
                }
                // Borders come last, so they are applied after any of the format branches.
                rng.Borders.LineStyle = XlLineStyle.xlContinuous;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads the left domain column over the table placeholder rows and parses each filled cell
        /// into dimension members. It returns each member once, in first-seen order.
        /// </summary>
        public List<DomainElement> GetLeftDomainElements(ref Worksheet curWs, ref List<DomainElement> extDims)
        {
            List<DomainElement> extDomains = new List<DomainElement>();
            Array left_Dom = CommonData.ReadAllValues(curWs.Range[lftDomCol + lytDet.TablePlaceholder.StartRow, lftDomCol + lytDet.TablePlaceholder.EndRow]);
            if (left_Dom != null)
            {
                // The range is one column wide, so Length equals the number of rows read.
                for (int j = 1; j <= left_Dom.Length; j++)
                {
                    if (left_Dom.GetValue(j, 1) != null)
                    {
                        List<DomainElement> curDomEls = DomainElement.GetDomainList(left_Dom.GetValue(j, 1).ToString());

                        foreach (DomainElement de in curDomEls)
                        {
                            // Duplicates are removed with List.Contains, so "same member" means
                            // whatever DomainElement's equality says.
                            if (!extDomains.Contains(de))
                            {
                                extDomains.Add(de);
                            }
                        }
                    }
                }
            }
            return extDomains;
        }

        /// <summary>
        /// Mirrors GetLeftDomainElements for the top domain row across the table placeholder's
        /// columns.
        /// </summary>
        public List<DomainElement> GetTopDomainElements(ref Worksheet curWs)
        {
            List<DomainElement> extDomains = new List<DomainElement>();
            Array top_Dom = CommonData.ReadAllValues(curWs.Range[lytDet.TablePlaceholder.StartCol + topDomRow, lytDet.TablePlaceholder.EndCol + topDomRow]);
            if (top_Dom != null)
            {
                // The range is one row wide, so Length equals the number of columns read and j
                // indexes columns.
                for (int j = 1; j <= top_Dom.Length; j++)
                {
                    if (top_Dom.GetValue(1, j) != null)
                    {
                        List<DomainElement> curDomEls = DomainElement.GetDomainList(top_Dom.GetValue(1, j).ToString());
                        foreach (DomainElement de in curDomEls)
                        {
                            if (!extDomains.Contains(de))
                            {
                                extDomains.Add(de);
                            }
                        }
                    }
                }
            }
            return extDomains;
        }

        /// <summary>
        /// Builds summation-item arcs from the calculation cells of the table. The source concept
        /// comes from a primary header, and each target concept and weight come from one CalcCell.
        /// Tuple layouts, and layouts whose primary placeholder is neither horizontal nor vertical,
        /// give an empty list. On error the message is shown and the arcs gathered so far are
        /// returned.
        /// </summary>
        public List<TaxonomyLoader.CalculationArc> GetCalculationArcs(ref Worksheet curWs, bool toGetAll)
        {
            List<TaxonomyLoader.CalculationArc> calList = new List<TaxonomyLoader.CalculationArc>();
            try
            {
                // The primary placeholder's direction decides whether calculations run down
                // columns (horizontal headers) or across rows (vertical headers).
                Placeholder prfPlc = lytDet.GetPrecedencePlaceholder("#PRIM#");
                if (lytDet.isTupleLayout())
                {
                    return calList;
                }
                else if (lytDet.IsPlaceholderHorizontal(prfPlc))
                {
                    // Each column with a filled top primary header may hold calculation cells in
                    // its first table row.
                    for (int i = lytDet.TablePlaceholder.StartCol.Asc(); i <= lytDet.TablePlaceholder.EndCol.Asc(); i++)
                    {
                        var prfCellVal = curWs.Range[i.Chr() + topPrItmRow].Value2;//primary cell
                        if (prfCellVal == null)
                        {
                            continue;
                        }
                        else
                        {
                            // Calculation cells are read from the column's cell on the table's
                            // first row only.
                            List<CalcCell> cc = CalcCell.GetCalculationCells(curWs.Range[i.Chr() + lytDet.TablePlaceholder.StartRow]);
                            if (cc != null && cc.Count != 0)
                            {
                                PrimaryElement prfParPel = new PrimaryElement();
                                prfParPel.SetElHrfLabRol(prfCellVal.ToString());
                                int j = 1;
                                foreach (CalcCell cal in cc)
                                {
                                    // The target concept is the header above the column that the
                                    // calculation cell points to.
                                    var mtrCellVal = curWs.Range[cal.Column + topPrItmRow].Value2;//metric cell

                                    bool isEmptyCol = false;
                                    // isEmptyCol becomes true as soon as any table cell in the
                                    // target column holds a value.
                                    for (int wq = lytDet.TablePlaceholder.StartRow; wq <= lytDet.TablePlaceholder.EndRow; wq++)
                                    {
                                        var wqCellVal = curWs.Range[cal.Column + wq].Value2;
                                        if (wqCellVal != null)
                                        {
                                            isEmptyCol = true;
                                            break;
                                        }
                                    }
                                    // A target with no header is always skipped. Unless toGetAll
                                    // is set, a target whose column holds no values within the
                                    // table is skipped too.
                                    if (mtrCellVal == null || (!toGetAll && !isEmptyCol))
                                    {
                                        continue;
                                    }

                                    PrimaryElement mtrParPel = new PrimaryElement();
                                    mtrParPel.SetElHrfLabRol(mtrCellVal.ToString());

                                    var cart = new TaxonomyLoader.CalculationArc();
                                    cart.FromHref = prfParPel.ElHref;
                                    cart.FromLabel = prfParPel.ElHref.GetLocatorLabelFromHref();
                                    cart.ToHref = mtrParPel.ElHref;
                                    cart.ToLabel = mtrParPel.ElHref.GetLocatorLabelFromHref();
                                    cart.Weight = cal.Multiplier;
                                    cart.ArcRole = "http://www.xbrl.org/2003/arcrole/summation-item";
                                    // Order counts from 1 for each source and only goes up for
                                    // arcs that are actually added.
                                    cart.Order = j++;
                                    calList.Add(cart);
                                }
                            }
                        }
                    }
                }
                else if (lytDet.IsPlaceholderVertical(prfPlc))
                {
                    // The vertical case mirrors the horizontal one with rows and columns swapped.
                    // Calculation cells are read from the row's cell in the table's start column.
                    for (int i = lytDet.TablePlaceholder.StartRow; i <= lytDet.TablePlaceholder.EndRow; i++)
                    {
                        var prfCellVal = curWs.Range[lftPrItmCol + i].Value2;
                        if (prfCellVal == null)
                        {
                            continue;
                        }
                        else
                        {
                            List<CalcCell> cc = CalcCell.GetCalculationCells(curWs.Range[lytDet.TablePlaceholder.StartCol + i]);
                            if (cc != null && cc.Count != 0)
                            {
                                PrimaryElement prfParPel = new PrimaryElement();
                                prfParPel.SetElHrfLabRol(prfCellVal.ToString());
                                int j = 1;
                                foreach (CalcCell cal in cc)
                                {
                                    // The target concept is the left primary header on the row
                                    // that the calculation cell points to.
                                    var mtrCellVal = curWs.Range[lftPrItmCol + cal.Row].Value2;
                                    bool isEmptyCol = false;
                                    // Here the table's columns are scanned along the target row to
                                    // see whether that row holds any value.
                                    for (int wq = lytDet.TablePlaceholder.StartCol.Asc(); wq <= lytDet.TablePlaceholder.EndCol.Asc(); wq++)
                                    {
                                        var wqCellVal = curWs.Range[wq.Chr() + cal.Row].Value2;
                                        if (wqCellVal != null)
                                        {
                                            isEmptyCol = true;
                                            break;
                                        }
                                    }
                                    if (mtrCellVal == null || (!toGetAll && !isEmptyCol))
                                    {
                                        continue;
                                    }

                                    PrimaryElement mtrParPel = new PrimaryElement();
                                    mtrParPel.SetElHrfLabRol(mtrCellVal.ToString());

                                    var cart = new TaxonomyLoader.CalculationArc();
                                    cart.FromHref = prfParPel.ElHref;
                                    cart.FromLabel = prfParPel.ElHref.GetLocatorLabelFromHref();
                                    cart.ToHref = mtrParPel.ElHref;
                                    cart.ToLabel = mtrParPel.ElHref.GetLocatorLabelFromHref();
                                    cart.Weight = cal.Multiplier;
                                    cart.ArcRole = "http://www.xbrl.org/2003/arcrole/summation-item";
                                    cart.Order = j++;
                                    calList.Add(cart);
                                }
                            }
                        }
                    }
                }
            }
            catch(Exception ex) {
                // The exception is shown to the user instead of being thrown, so callers always
                // get a list back.
                MsgBox.Show(MessageResource.GEN_02, ex);
            }
            return calList;
        }
        #endregion
    }
}
