/*
 * Prepares taxonomy trees and lists for sheet generation. It strips hypercube and tuple nodes from
 * a presentation tree and flattens the remaining primary items into parallel tag, label and indent
 * lists. It also extracts per-dimension member lists from a dimension tree, expands them into
 * every combination of members, and finds calculation arcs for layout rows. All element lookups go
 * through one TaxonomyManaging instance. The flattening and dimension walks keep their working
 * lists in instance fields, which each public call resets first and reads back at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using TaxonomyLoader;

namespace braroMex.braroMexCore.Classes
{
    class GenerateSheetHelper
    {
        /// <summary>
        /// Shared lookup used throughout to resolve an element href to its XsdElement details and
        /// to fetch calculation links and arcs.
        /// </summary>
        TaxonomyManaging txm = new TaxonomyManaging();

        /// <summary>
        /// Working state for GetPrimaryListsFromTreenode. The three lists grow in step, with one
        /// entry per accepted node, and are handed back through the ref parameters.
        /// </summary>
        private List<string> tagList = null;
        private List<string> labList = null;
        private bool forLeft = false;
        private List<int> idntLevel = null;
        /// <summary>
        /// Tree level of the first node added in the current walk. Indents are measured from it, so
        /// the first entry gets indent 0, or -1 if it is mandatory and isMinTag is set.
        /// </summary>
        private int rootLvl = 0;
        private bool isMinTag = false;

        /// <summary>
        /// remove all known HyperCubes and Tuples from the Tree 
        /// </summary>
        /// <param name="treeNode"></param>
        public void GetPrimaryTreeFromTreeNode(ref TreeNode treeNode)
        {
            // A node whose Tag is not a PresentationArc is not checked itself, but its children
            // still are.
            var tagName = (treeNode.Tag as PresentationArc);
            if (tagName != null)
            {
                XsdElement xse = txm.GetElementDetailByHref(tagName.ToHref);
                if (xse.SubstitutionGroup == "http://xbrl.org/2005/xbrldt:hypercubeItem" || xse.SubstitutionGroup == "http://www.xbrl.org/2003/instance:tuple")
                {
                    // Removing the node drops its whole subtree, so there is no need to recurse
                    // into it.
                    treeNode.Remove();
                    return;
                }
            }
            // The children are copied with ToList because the recursive calls may remove nodes,
            // which would break an enumeration over Nodes itself.
            foreach (TreeNode trn in treeNode.Nodes.Cast<TreeNode>().ToList())
            {
                var trn1 = trn;
                GetPrimaryTreeFromTreeNode(ref trn1);
            }
        }

        /// <summary>
        /// Get All Primary Values in list from the Treenode [ Without TreeNode ]
        /// </summary>
        /// <param name="trnPr">Treenode To Fill Lists</param>
        /// <param name="tgList">hol elhtref with PrefLabel</param>
        /// <param name="lbList">Only Label Part</param>
        public void GetPrimaryListsFromTreenode(TreeNode trnPr, ref List<string> tgList, ref List<string> lbList,
    ref List<int> idntLvl, bool frLeft, bool isMinTag)
        {
            // Fresh lists on each call keep results from earlier calls out, and the caller
            // receives these same list objects.
            tagList = new List<string>();
            labList = new List<string>();
            idntLevel = new List<int>();
            forLeft = frLeft;
            this.isMinTag = isMinTag;
            // A root without a Tag is treated as a container: it gets no entry, and each child
            // subtree is walked in order.
            if (trnPr.Tag != null)
                FillPrimaryListRecursive(trnPr);
            else
                foreach (TreeNode trn1 in trnPr.Nodes)
                    FillPrimaryListRecursive(trn1);

            tgList = tagList;
            lbList = labList;
            idntLvl = idntLevel;
        }

        private void FillPrimaryListRecursive(TreeNode trn1)
        {
            var prArc = trn1.Tag as PresentationArc;
            bool allowedForRight = true;
            // When frLeft is false, abstract elements get no row, but their children are still
            // visited below, so their concrete descendants keep their depth in the indent.
            if (!forLeft)
            {
                XsdElement xsdEle = txm.GetElementDetailByHref(prArc.ToHref);
                if (xsdEle.IsAbstract)
                {
                    allowedForRight = false;
                    //skip adding taxonomy for Abstract
                }
            }
            if (allowedForRight)
            {
                var prEl = new PrimaryElement();
                prEl.LabelRole = prArc.PreferredLabel;
                prEl.ElHref = prArc.ToHref;
                tagList.Add(prEl.GetElHrfLabRol());

                if (isMinTag)
                {
                    // Elements in CommonData._MANDATORYELEMENT get a leading "* " and one less
                    // indent. For example, with rootLvl 1 a node at level 3 gets indent 4 normally
                    // and 3 when mandatory.
                    if (CommonData._MANDATORYELEMENT.Contains(prArc.ToHref))
                    {
                        string mandLab = ("* " + trn1.Text);
                        labList.Add(mandLab);
                        // rootLvl is set on the first entry added, not the first node visited, so
                        // skipped abstract ancestors do not add indentation.
                        if (idntLevel.Count == 0)
                            rootLvl = trn1.Level;

                        idntLevel.Add((((trn1.Level - rootLvl) * 2) - 1));
                    }
                    else
                    {
                        labList.Add(trn1.Text);
                        if (idntLevel.Count == 0)
                            rootLvl = trn1.Level;

                        idntLevel.Add(((trn1.Level - rootLvl) * 2));
                    }
                }
                else
                {
                    labList.Add(trn1.Text);
                    if (idntLevel.Count == 0)
                        rootLvl = trn1.Level;

                    idntLevel.Add(((trn1.Level - rootLvl) * 2));
                }
            }

            // Depth-first pre-order: a node's entry comes before those of all its descendants.
            foreach (TreeNode trn in trn1.Nodes)
                FillPrimaryListRecursive(trn);
        }

        /// <summary>
        /// Builds the cross-product of domain members across all dimensions, one row per
        /// combination. allPlcValues maps each dimension href to its label per row. domainTags
        /// holds one tag per row, joining each dimension's hypercube, dimension and member string
        /// with DomainElement.S_DimCom. Each dom must be a key in dimLabels, or the indexer throws.
        /// </summary>
        public void CreateDomainCombinations(string hycName, Dictionary<string, List<string>> dimDomArcs, Dictionary<string, string> dimLabels,
          ref List<string> domainTags, ref Dictionary<string, List<string>> allPlcValues)
        {
            allPlcValues = new Dictionary<string, List<string>>();
            int maxRow = 0;
            domainTags = new List<string>();
            var dimList = dimDomArcs.Keys.ToList();

            foreach (var dim in dimList)
            {
                List<string> plcValues = new List<string>();
                List<string> plcLabels = new List<string>();
                List<string> domItems = dimDomArcs[dim];
                XsdElement xsdEle = txm.GetElementDetailByHref(dim);
                // A typed dimension has no enumerated members, so its entries get the value "0"
                // instead of a member tag; a dom of "0" is treated the same way.
                bool isTypDim = (xsdEle != null && xsdEle.TypedDomainRef != null) ? true : false;
                foreach (string dom in domItems)
                {
                    if (!isTypDim && dom != "0")
                        plcValues.Add(hycName + DomainElement.S_HycDimDom + dim
                     + DomainElement.S_HycDimDom + dom);
                    else
                        plcValues.Add("0");
                    plcLabels.Add(dimLabels[dom]);
                }
                maxRow = 0;
                // Existing rows are expanded in place, with each row repeated once per member of
                // the new dimension. Example: A=[a1,a2] combined with a 3-member B becomes
                // A=[a1,a1,a1,a2,a2,a2].
                var contextList = allPlcValues.Keys.ToList();
                foreach (string key in contextList)
                {
                    var lst = allPlcValues[key];
                    // The step equals plcLabels.Count, so after Count-1 copies are inserted at i,
                    // the loop jumps past that block to the next original row.
                    for (int i = 0; i < lst.Count; i += (plcLabels.Count - 1 + 1))
                    {
                        for (int j = (plcLabels.Count - 1); j >= 1; j--)
                        {
                            lst.Insert(i, lst[i]);
                            // domainTags runs parallel to the rows, so it is expanded once,
                            // together with the first key's list, rather than once per key.
                            if (key == contextList[0])
                            {
                                //Insert and Update domainTag also
                                domainTags.Insert(i, domainTags[i]);
                            }
                        }
                    }
                    maxRow = lst.Count;
                    allPlcValues[key] = lst;
                }
                // For the first dimension maxRow stays 0 and the lists are used as they are.
                // Otherwise the new members are tiled countRR times. Continuing the example, 6
                // rows divided by 3 members gives 2, so B=[b1,b2,b3,b1,b2,b3], which lines up with
                // A's blocks.
                if (maxRow > 0)
                {
                    int countRR = (maxRow / plcLabels.Count);

                    List<string> dimL = new List<string>();
                    // Copies of the original member lists let each pass append exactly one block.
                    // Appending plcLabels to itself would double it on each pass.
                    foreach (var item in plcLabels) { dimL.Add(item); }
                    List<string> dimV = new List<string>();
                    foreach (var item in plcValues) { dimV.Add(item); }

                    for (int q = countRR; q > 1; q--)
                    {
                        plcLabels.AddRange(dimL);
                        if (plcValues.Count > 0)
                            plcValues.AddRange(dimV);
                    }
                    maxRow = plcLabels.Count;
                }
                allPlcValues.Add(dim, plcLabels);

                if (plcValues.Count > 0)
                {
                    // The first dimension's values become domainTags directly. Values for later
                    // dimensions are appended entry by entry in place, since after expansion both
                    // lists have one entry per row.
                    if (domainTags.Count == 0)
                        domainTags = plcValues;
                    else
                    {
                        List<string> tagsTemp = domainTags;
                        for (int m = 0; m < tagsTemp.Count; m++)
                            tagsTemp[m] = tagsTemp[m] + DomainElement.S_DimCom + plcValues[m];

                        domainTags = tagsTemp;
                    }
                }
            }
        }

        /// <summary>
        /// Returns calculation parts for the rows of a layout node. Each key is a row index, as a
        /// string, into the layout's element list, and each value is the CalculationPart list built
        /// for that row.
        /// </summary>
        public Dictionary<string, List<CalculationPart>> GetCalculations(LayoutTreeNode lytTrn, string presRoleUri)
        {
            TaxonomyHelper tH = new TaxonomyHelper();
            TreeNode trnPres = tH.GetPresentationTree(presRoleUri);
            Dictionary<string, List<CalculationPart>> returnList = new Dictionary<string, List<CalculationPart>>();
            // Each entry has the form "href@labelRole". Splitting on "@" fills two parallel lists
            // indexed by row.
            List<string> lytElDet = lytTrn.GetIndentElementList(false, false);
            List<string> indentList = new List<string>();
            List<string> elements = new List<string>();
            foreach (var item in lytElDet)
            {
                string[] split = Regex.Split(item, "@");
                var xsdElementHref = split[0];
                var labelRole = split[1];
                elements.Add(xsdElementHref);
                indentList.Add(labelRole);
            }
            for (int i = 0; i < elements.Count; i++)
            {
                var elHref = elements[i];
                var lblRole = indentList[i];

                // Rows whose label role names periodStart or periodEnd are skipped, matching the
                // filter in FindAllTreeNodesForCalculationRecursive, so they get no entry.
                if (lblRole.ToLower().Contains("periodstart") || lblRole.ToLower().Contains("periodend"))
                    continue;

                List<List<CalculationArc>> parentCalTimeList = new List<List<CalculationArc>>();
                List<string> calLinkLst = txm.GetCalculationLinksForExtendedLink(presRoleUri);
                // An element can appear several times in the presentation tree. whichTrn is the
                // 1-based position of the occurrence whose ancestor path matches the layout node,
                // and it selects among the calculation links that have arcs for this element.
                int whichTrn = FindOccuranceOfElementInPresentation(trnPres, lytTrn, elHref);
                foreach (var calLink in calLinkLst)
                {
                    List<CalculationArc> lstCalArc = txm.GetCalculationArcs(calLink, elHref);
                    if (lstCalArc != null && lstCalArc.Count > 0)
                    {
                        parentCalTimeList.Add(lstCalArc);
                    }
                }
                List<CalculationArc> calcArcList = null;
                // Example: if the match is the second occurrence and two links have arcs, the
                // second link's arcs are used. A value of 0, or one past the list, leaves
                // calcArcList null and the row is skipped.
                if (whichTrn > 0 && whichTrn <= parentCalTimeList.Count)
                    calcArcList = parentCalTimeList[whichTrn - 1];

                if (calcArcList != null && calcArcList.Count > 0)
                {
                    var calList = CalculationPart.GetCalculationPart(calcArcList, elements, indentList, i);
                    returnList.Add(i.ToString(), calList);
                }
            }

            return returnList;
        }

        /// <summary>
        /// Returns the 1-based index, in depth-first order, of the first presentation node for
        /// elHref whose ancestor path equals the layout node's. If no path matches, the candidate
        /// count is returned, which is 0 when there are none.
        /// </summary>
        private int FindOccuranceOfElementInPresentation(TreeNode trnPres, LayoutTreeNode lytTrn, String elHref)
        {
            List<TreeNode> aboveItemList = new List<TreeNode>();
            foreach (TreeNode trn in trnPres.Nodes)
            {
                FindAllTreeNodesForCalculationRecursive(trn, elHref, ref aboveItemList);
            }

            PresentationArc prArc;
            TreeNode lytTrnTemp = lytTrn.LytTreeNode;
            string lytStrTemp = "";
            // The path runs from the node up to, but not including, the tree root, with one
            // "@href@preferredLabel" per level. Two nodes therefore match only if every level has
            // the same element and label role.
            while (lytTrnTemp.Parent != null)
            {
                prArc = lytTrnTemp.Tag as PresentationArc;
                lytStrTemp += "@" + prArc.ToHref + "@" + prArc.PreferredLabel;
                lytTrnTemp = lytTrnTemp.Parent;
            }            

            int occuranceNo = 0;
            foreach (var item in aboveItemList)
            {
                PresentationArc tgNme;
                TreeNode trnTemp = item;
                string trnStrTemp = "";
                while (trnTemp.Parent != null)
                {
                    tgNme = trnTemp.Tag as PresentationArc;
                    trnStrTemp += "@" + tgNme.ToHref + "@" + tgNme.PreferredLabel;
                    trnTemp = trnTemp.Parent;
                }
                occuranceNo += 1;
                 
                if (trnStrTemp == lytStrTemp)
                    break;
            }

            return occuranceNo;
        }

        /// <summary>
        /// Collects, in pre-order, every node from trn downward that points to elHref, leaving out
        /// period start and end label variants.
        /// </summary>
        private void FindAllTreeNodesForCalculationRecursive(TreeNode trn, String elHref, ref List<TreeNode> trnList)
        {
            PresentationArc prArc = trn.Tag as PresentationArc;

            if (prArc.ToHref == elHref)
            {
                string prefLabel = prArc.PreferredLabel;
                bool allowed = true;
                if (prefLabel.ToLower().Contains("periodstart") || prefLabel.ToLower().Contains("periodend"))
                {
                    allowed = false;
                }
                if (allowed)
                {
                    trnList.Add(trn);
                }
            }

            foreach (TreeNode trn1 in trn.Nodes)
            {
                FindAllTreeNodesForCalculationRecursive(trn1, elHref, ref trnList);
            }
        }

        #region GetDimensionDomainArcsFromTree

        /// <summary>
        /// Working state for the dimension walk. m_DimArcs is the result, and m_PrsArcs collects
        /// the members of the dimension being visited.
        /// </summary>
        private Dictionary<string, List<string>> m_DimArcs = null;
        private List<string> m_PrsArcs = null;

        /// <summary>
        /// Get Dimension(Domain member Tree) From Presentation tree
        /// </summary>
        /// <param name="treeNode">Presentation Tree</param>
        /// <returns>Dictionary with Dimensions and list of Domain Members</returns>
        public Dictionary<string, List<string>> GetDimensionDomainArcsFromTree(TreeNode treeNode, ref Dictionary<string, string> dimLabels)
        {
            // Each top-level child is a dimension, and its first child is taken as the domain.
            // Only the domain's descendants become members, not the domain node itself, and a
            // typed dimension gets an empty list. A repeated dimension href makes Dictionary.Add
            // throw.
            m_DimArcs = new Dictionary<string, List<string>>();
            foreach (TreeNode trn in treeNode.Nodes)
            {
                m_PrsArcs = new List<string>();
                PresentationArc prArc = trn.Tag as PresentationArc;
                XsdElement xse = txm.GetElementDetailByHref(prArc.ToHref);
                if (xse.TypedDomainRef == null)
                {
                    if (trn.Nodes.Count != 0)
                    {
                        foreach (TreeNode trn1 in trn.Nodes[0].Nodes)
                        {
                            GetDomainArcsRec(trn1, ref dimLabels);
                        }
                    }
                }
                m_DimArcs.Add(prArc.ToHref, m_PrsArcs);
                // Only the first label seen for an href is kept, so a member label added earlier
                // is never overwritten.
                if (!dimLabels.Keys.Contains(prArc.ToHref))
                    dimLabels.Add(prArc.ToHref, trn.Text);
            }
            return m_DimArcs;
        }

        /// <summary>
        /// Lists members in post-order, so descendants come before the node itself. Example: member
        /// M with children C1 and C2 yields C1, C2, M.
        /// </summary>
        private void GetDomainArcsRec(TreeNode treeNode, ref Dictionary<string, string> dimLabels)
        {
            if (treeNode.Nodes == null || treeNode.Nodes.Count == 0)
            {
                PresentationArc prArc = treeNode.Tag as PresentationArc;
                m_PrsArcs.Add(prArc.ToHref);
                if (!dimLabels.Keys.Contains(prArc.ToHref))
                    dimLabels.Add(prArc.ToHref, treeNode.Text);

                return;
            }
            else
            {
                foreach (TreeNode trn in treeNode.Nodes)
                {
                    GetDomainArcsRec(trn, ref dimLabels);
                }
                PresentationArc prArc = treeNode.Tag as PresentationArc;
                m_PrsArcs.Add(prArc.ToHref);
                if (!dimLabels.Keys.Contains(prArc.ToHref))
                    dimLabels.Add(prArc.ToHref, treeNode.Text);
            }
        }
        #endregion
    }
}
