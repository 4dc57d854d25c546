/*
 * Walks WinForms presentation trees whose nodes carry PresentationArc tags, with XsdElement
 * details looked up through a shared TaxonomyManaging. GetExtendedLinksByHypercube splits one tree
 * into subtrees around hypercube and tuple nodes, pairing each subtree with an "href@@level" entry
 * at the same list index. Other methods pull a tree for an extended link out of the viewer form,
 * collect dimension-to-domain member hrefs, strip hypercubes from a primary tree, and flatten it
 * into parallel tag, label and indent lists. Working state sits in static fields that each entry
 * point resets, so calls must not overlap. FormatSheets writes an extended link title banner on a
 * worksheet.
 */
using System;
using System.Data;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Data.SqlClient;
using System.Collections.Generic;

using braroMex.braroMexCore;
using braroMex.braroMexCore.Classes;
using braroMex.braroMexCore.UI.UserControls;
using TaxonomyLoader;
using braroMex.braroMexCore.UI.Forms;
using System.Text.RegularExpressions;
using Microsoft.VisualStudio.Tools.Applications.Runtime;

namespace braroMex.braroMexCore.Classes
{
    class TaxVwSelect
    {
        /// <summary>
        /// Set to true only while GetTreeForExtendedLink changes the viewer's combo selection.
        /// </summary>
        public static bool FromTaxVwSelect = false;
        public static TreeNode ReferenceTreeNode = null;
        /// <summary>
        /// Static working state shared by the recursive helpers; each public entry point
        /// reinitialises the parts it uses.
        /// </summary>
        static TaxonomyManaging txm = new TaxonomyManaging();
        static List<TreeNode> retVal = null;
        static TreeNode mainTree = null;
        static String prevHyc = "";
        static Dictionary<string, List<string>> m_DimArcs = null;
        static List<string> m_PrsArcs = null;

        /// <summary>
        /// Method to get the extended links in a recursive manner
        /// </summary>
        /// <param name="MainTrn"></param>
        /// <param name="absPrimEls">Returned value: Primary Absract element for each tree</param>
        /// <returns></returns>
        public static List<TreeNode> GetExtendedLinksByHypercube(TreeNode MainTrn, ref List<string> absPrimEls)
        {
            // Clears state from any previous call; prevHyc tracks the href of the last hypercube,
            // or the first child of the last tuple, found in preorder.
            mainTree = MainTrn;
            retVal = new List<TreeNode>();
            prevHyc = "";
            for (int i = 0; i < MainTrn.Nodes.Count; i++)
            {
                GetExtendedLinksByHypercubeRecursive(MainTrn.Nodes[i], ref absPrimEls);
            }
            // After recursion, a non-empty prevHyc means at least one split happened and the part
            // of the tree after the last hypercube may still need its own entry.
            if (prevHyc != "")
            {
                TreeNode trn = (TreeNode)mainTree.Clone();
                Boolean isAlong = false;
                TreeNode refNode = FindTreeNode(ref trn, prevHyc);
                // Looks for any ancestor of the last hypercube, below the root, that has a
                // following sibling, which means content remains after it.
                for (TreeNode trn1 = refNode.Parent; trn1 != null; trn1 = trn1.Parent)
                {
                    if (trn1.Parent != null)
                    {
                        if (trn1.NextNode != null)
                        {
                            isAlong = true;
                            break;
                        }
                    }
                }
                if (isAlong == true)
                {
                    // Keeps only what follows the last hypercube's parent branch in the clone.
                    TrimNewTreeNodePrev(prevHyc, ref trn);
                    int lvl1 = 0;
                    TreeNode clon = (TreeNode)mainTree.Clone();
                    TreeNode foundNode = FindTreeNode(ref clon, prevHyc);
                    // The level counts PresentationArc-tagged ancestors from the hypercube's
                    // grandparent upward. For example, a grandparent at tree depth 3 under a
                    // tag-less root gives 3.
                    foundNode = foundNode.Parent.Parent;
                    while (foundNode != null && foundNode.Tag as PresentationArc != null)
                    {
                        lvl1++;
                        foundNode = foundNode.Parent;
                    }
                    // The tail tree is keyed by the href of the first top-level node.
                    string valStr = (mainTree.Nodes[0].Tag as PresentationArc).ToHref;
                    retVal.Add(trn);
                    absPrimEls.Add(valStr + "@@" + lvl1);
                }
            }
            else
            {
                // With no hypercube found, the whole tree is returned as one entry at level 0.
                retVal.Add(mainTree);
                absPrimEls.Add((mainTree.Nodes[0].Tag as PresentationArc).ToHref + "@@" + 0);
            }
            return retVal;
        }

        private static void GetExtendedLinksByHypercubeRecursive(TreeNode treeNode, ref List<string> absPrimEls)
        {
            // Every visited node is expected to carry a PresentationArc, and its href is expected
            // to resolve to an element.
            PresentationArc prsArc = treeNode.Tag as PresentationArc;
            XsdElement Xsde = txm.GetElementDetailByHref(prsArc.ToHref);
            if (Xsde.SubstitutionGroup == "http://xbrl.org/2005/xbrldt:hypercubeItem" || Xsde.SubstitutionGroup == "http://www.xbrl.org/2003/instance:tuple")
            {
                TreeNode refined;
                if (Xsde.SubstitutionGroup == "http://www.xbrl.org/2003/instance:tuple")
                {
                    refined = treeNode;
                }
                else
                {
                    refined = treeNode.Parent;
                }
                retVal.Add(refined);
                string currAbs = "";
                if (Xsde.SubstitutionGroup == "http://www.xbrl.org/2003/instance:tuple")
                {
                    currAbs = GetAbsPrElForHycTree(treeNode, currAbs);//For tuples, Hypercube will be in the tree itself. and so the abs elements must be of treeNode and not next node
                }
                else
                {
                    // For a hypercube, the abstract chain starts at its next sibling; a missing
                    // sibling gives an empty chain and the entry "@@0".
                    currAbs = GetAbsPrElForHycTree(treeNode.NextNode, currAbs);
                }
                absPrimEls.Add(currAbs + "@@" + 0);
                // When the refined subtree is nested at least two levels deep, the part of the
                // tree between the previous hypercube and this one becomes an extra entry.
                if (refined.Parent.Level > 0)
                {
                    TreeNode newTnode = (TreeNode)mainTree.Clone();
                    if (prevHyc != "")
                    {
                        TrimNewTreeNodePrev(prevHyc, ref newTnode);
                    }
                    string currHyc = prsArc.ToHref;
                    // The clone is cut on both sides: before the previous hypercube (if any) and
                    // after the current one.
                    TrimNewTreeNodeNext(currHyc, ref newTnode);
                    int lvl = 0;
                    if (prevHyc != "")
                    {
                        TreeNode trn = (TreeNode)mainTree.Clone();
                        TreeNode foundNode = FindTreeNode(ref trn, prevHyc);
                        foundNode = foundNode.Parent.Parent;
                        while (foundNode != null && foundNode.Tag as PresentationArc != null)
                        {
                            lvl++;
                            foundNode = foundNode.Parent;
                        }
                    }
                    // Keeps only the outermost href of the chain: "A::B::C" becomes "A".
                    currAbs = Regex.Split(currAbs, "::")[0];
                    retVal.Insert(retVal.Count - 1, newTnode);//To see that the head is always 'head'
                    absPrimEls.Insert(absPrimEls.Count - 1, currAbs + "@@" + lvl);//To see that the head is always 'head'
                }
                // A tuple without children leaves prevHyc unchanged.
                if (Xsde.SubstitutionGroup == "http://www.xbrl.org/2003/instance:tuple")
                {
                    if (prsArc.Children.Count > 0)
                        prevHyc = prsArc.Children[0].ToHref;
                }
                else
                    prevHyc = prsArc.ToHref;
            }
            // Recursion continues into the children of hypercube and tuple nodes too, so nested
            // ones are also split out.
            for (int i = 0; i < treeNode.Nodes.Count; i++)
            {
                GetExtendedLinksByHypercubeRecursive(treeNode.Nodes[i], ref absPrimEls);
            }
        }

        /// <summary>
        /// Finds the current hypercube in the clone and removes every sibling that follows its
        /// parent branch at each level up to the root. It then removes the parent's first child,
        /// and clears the children of whatever node is left in first position.
        /// </summary>
        private static void TrimNewTreeNodeNext(string currHyc, ref TreeNode newTreeNode)
        {
            TreeNode fn = FindTreeNode(ref newTreeNode, currHyc);
            TreeNode prsNode = null;
            prsNode = fn.Parent;
            DeleteAllNodesBelow(prsNode, prsNode.Parent);
            prsNode.Nodes[0].Remove();
            // If the parent has no child left after the removal, Nodes[0] throws and the catch
            // leaves the clone as it is.
            try
            {
                for (int i = 0; i < prsNode.Nodes[0].Nodes.Count; i++)
                {
                    prsNode.Nodes[0].Nodes[i].Remove(); i--;
                }
            }
            catch { }
        }

        /// <summary>
        /// Walks upward: at each level it removes every sibling after the node on the path, then
        /// repeats one level higher until the root's parent, which is null.
        /// </summary>
        private static void DeleteAllNodesBelow(TreeNode currAbsPrTrn, TreeNode parTrn)
        {
            if (currAbsPrTrn == null || parTrn == null) return;
            bool startRemoving = false;
            for (int i = 0; i < parTrn.Nodes.Count; i++)
            {
                // Path nodes are matched by Text, so an earlier sibling with the same text is
                // taken as the path node.
                if (parTrn.Nodes[i].Text == currAbsPrTrn.Text)
                {
                    startRemoving = true;
                    continue;
                }
                else
                {
                    if (startRemoving == true)
                    {
                        parTrn.Nodes[i].Remove();
                        // Stepping back after Remove keeps the index on the sibling that shifted
                        // into place.
                        i--;
                        continue;
                    }
                }
            }
            DeleteAllNodesBelow(parTrn, parTrn.Parent);
        }

        /// <summary>
        /// Mirror of TrimNewTreeNodeNext: removes siblings before the previous hypercube's parent
        /// branch at every level, then that parent node itself.
        /// </summary>
        private static void TrimNewTreeNodePrev(string prevHyc, ref TreeNode newTreeNode)
        {
            TreeNode fn = FindTreeNode(ref newTreeNode, prevHyc);
            TreeNode prsNode = fn.Parent;
            DeleteAllNodesAbove(prsNode, prsNode.Parent);
            prsNode.Remove();
        }

        /// <summary>
        /// Removes siblings from the front until the path node, matched by Text, is reached, then
        /// moves one level up.
        /// </summary>
        private static void DeleteAllNodesAbove(TreeNode parAbsEl, TreeNode parTrn)
        {
            if (parAbsEl == null || parTrn == null) return;
            for (int i = 0; i < parTrn.Nodes.Count; i++)
            {
                if (parTrn.Nodes[i].Text == parAbsEl.Text)
                {
                    break;
                }
                else
                {
                    parTrn.Nodes[i].Remove();
                    i--;
                }
            }
            DeleteAllNodesAbove(parTrn, parTrn.Parent);
        }

        /// <summary>
        /// Preorder depth-first search that returns the first node whose tag's ToHref matches, or
        /// null if none does.
        /// </summary>
        private static TreeNode FindTreeNode(ref TreeNode newTreeNode, string prevHyc1)
        {
            if (newTreeNode.Tag as PresentationArc != null)
            {
                if (prevHyc1 == (newTreeNode.Tag as PresentationArc).ToHref)
                    return newTreeNode;
            }
            foreach (TreeNode trn in newTreeNode.Nodes)
            {
                TreeNode trn1 = trn;
                TreeNode refnd = FindTreeNode(ref trn1, prevHyc1);
                if (refnd != null)
                    return refnd;
            }
            return null;
        }

        /// <summary>
        /// Builds an ancestor chain of hrefs, outermost first. Starting at C with parent B and
        /// grandparent A under a tag-less root gives "A::B::C". The walk stops at the first node
        /// without a PresentationArc tag.
        /// </summary>
        private static string GetAbsPrElForHycTree(TreeNode treeNode, string prel)
        {
            if (treeNode == null || treeNode.Tag == null || (treeNode.Tag as PresentationArc) == null)
                return prel;
            else
            {
                if (prel == "")
                    prel = (treeNode.Tag as PresentationArc).ToHref;
                else
                    prel = (treeNode.Tag as PresentationArc).ToHref + "::" + prel;
                prel = GetAbsPrElForHycTree(treeNode.Parent, prel);
                return prel;
            }
        }

        /// <summary>
        /// Method to get a particular extended link by selecting specified arccombobox...
        /// Only need to call the method and specify extLinkRoleUri.
        /// </summary>
        /// <param name="extLinkRoleUri"></param>
        /// <returns></returns>
        public static TreeNode GetTreeForExtendedLink(string extLinkRoleUri)
        {
            // The result is whatever ReferenceTreeNode holds after the combo selection changes, so
            // it is cleared first.
            ReferenceTreeNode = null;
            TaxonomyViewerForm tvf = TaxonomyViewerForm.GetTaxonomyViewerForm();
            TaxonomyViewerUserControl tuc = (tvf.panelUc.Controls[0] as TaxonomyViewerUserControl);
            List<TaxonomyManaging.ExtendedLink> ell = tuc.cmbxPrsLink.DataSource as List<TaxonomyManaging.ExtendedLink>;
            foreach (TaxonomyManaging.ExtendedLink el in ell)
            {
                if (el.RoleUri == extLinkRoleUri)
                {
                    TaxVwSelect.FromTaxVwSelect = true;
                    // Clearing the index first forces a selection change even when the same link
                    // is already selected.
                    tuc.cmbxPrsLink.SelectedIndex = -1;
                    tuc.cmbxPrsLink.SelectedItem = el;
                    TaxVwSelect.FromTaxVwSelect = false;
                    break;
                }
            }
            // If no link matched, or nothing assigned ReferenceTreeNode during the selection, a
            // message box is shown and null is returned.
            if (ReferenceTreeNode == null)
            {
                MessageBox.Show("Some error");
            }
            return ReferenceTreeNode;
        }

        /// <summary>
        /// Treats each top-level child as a dimension. Explicit dimensions, those without a
        /// TypedDomainRef, map to the hrefs of every node below their first child in preorder; the
        /// domain node itself is not included. Typed dimensions map to an empty list. A repeated
        /// dimension href makes Add throw. dimLabels keeps the first text seen for each href.
        /// </summary>
        public static Dictionary<string, List<string>> GetDimensionDomainArcsFromTree(TreeNode treeNode, ref Dictionary<string, string> dimLabels)
        {
            m_DimArcs = new Dictionary<string, List<string>>();
            foreach (TreeNode trn in treeNode.Nodes)
            {
                m_PrsArcs = new List<string>();
                PresentationArc prsArc = trn.Tag as PresentationArc;
                XsdElement Xsde = txm.GetElementDetailByHref(prsArc.ToHref);
                if (Xsde.TypedDomainRef == null)
                {
                    foreach (TreeNode trnPrs in trn.Nodes[0].Nodes)
                    {
                        GetDomainArcsRec(trnPrs, ref dimLabels);
                    }
                }
                m_DimArcs.Add(prsArc.ToHref, m_PrsArcs);
                if (!dimLabels.Keys.Contains(prsArc.ToHref))
                    dimLabels.Add(prsArc.ToHref, trn.Text);
            }
            return m_DimArcs;
        }

        static void GetDomainArcsRec(TreeNode treeNode, ref Dictionary<string, string> dimLabels)
        {
            PresentationArc prsArc = treeNode.Tag as PresentationArc;
            m_PrsArcs.Add(prsArc.ToHref);
            if (!dimLabels.Keys.Contains(prsArc.ToHref))
                dimLabels.Add(prsArc.ToHref, treeNode.Text);
            foreach (TreeNode trn in treeNode.Nodes)
            {
                GetDomainArcsRec(trn, ref dimLabels);
            }
        }

        /// <summary>
        /// Method to get recursively the primary treeview from main treeview. The recursion gets the primary tree till there is Hypcube in hypercuVW
        /// </summary>
        /// <param name="treeNode"></param>
        /// <returns></returns>
        public static void GetPrimaryTreeFromTreeNode(ref TreeNode treeNode)
        {
            // Removes each hypercube node together with its subtree, so only the primary hierarchy
            // remains. Nodes without a PresentationArc are kept and searched.
            PresentationArc prsArc = treeNode.Tag as PresentationArc;
            if (prsArc != null)
            {
                XsdElement Xsde = txm.GetElementDetailByHref(prsArc.ToHref);
                if (Xsde.SubstitutionGroup == "http://xbrl.org/2005/xbrldt:hypercubeItem")
                {
                    treeNode.Remove();
                    return;
                }
            }            
            // Iterates over a copied list because Remove changes the Nodes collection during the
            // loop.
            foreach (TreeNode trn in treeNode.Nodes.Cast<TreeNode>().ToList())
            {
                TreeNode trn1 = trn;
                GetPrimaryTreeFromTreeNode(ref trn1);
            }
        }

        static List<string> tagList = null;
        static List<string> labList = null;
        static bool forLeft = false;
        static List<int> idntLevel = null;

        /// <summary>
        /// Fills three parallel lists in preorder, one entry per element kept. When frLeft is
        /// false, abstract elements are left out of the lists but their children are still visited.
        /// </summary>
        public static void GetPrimaryListsFromTreenode(TreeNode trnPr, ref List<string> tgList, ref List<string> lbList, ref List<int> idntLvl, bool frLeft)
        {
            tagList = new List<string>();
            labList = new List<string>();
            idntLevel = new List<int>();
            forLeft = frLeft;
            foreach (TreeNode trn1 in trnPr.Nodes)
            {
                FillPrimaryListRecursive(trn1);
            }
            tgList = tagList;
            lbList = labList;
            idntLvl = idntLevel;
        }

        static int rootLvl = 0;
        static void FillPrimaryListRecursive(TreeNode trn1)
        {
            PresentationArc prantArc = trn1.Tag as PresentationArc;
            Boolean IsValid = true;

            if (!forLeft)
            {
                XsdElement Xsde = txm.GetElementDetailByHref(prantArc.ToHref);
                if (Xsde.IsAbstract)
                    IsValid = false;
            }
            if (IsValid)
            {
                PrimaryElement primEl = new PrimaryElement();
                primEl.LabelRole = prantArc.PreferredLabel;
                primEl.ElHref = prantArc.ToHref;
                tagList.Add(primEl.GetElHrfLabRol());
                labList.Add(trn1.Text);
                // The indent base is the level of the first node added, so indents are relative to
                // it. A first node at Level 2 followed by a node at Level 4 gives 0, then 4.
                if (idntLevel.Count == 0)
                {
                    rootLvl = trn1.Level;
                }
                idntLevel.Add((trn1.Level - rootLvl) * 2);
            }

            foreach (TreeNode trn in trn1.Nodes)
            {
                FillPrimaryListRecursive(trn);
            }
        }
    }


    /// <summary>
    /// Formats worksheets that belong to the filing: the title comes from the sheet's extended
    /// link, and the first three columns are hidden.
    /// </summary>
    class FormatSheets
    {
        TaxonomyManaging txm = new TaxonomyManaging();

        /// <summary>
        /// Picks the layout end column with the largest ExtensionMethods.Asc value; the comparison
        /// starts from an empty string.
        /// </summary>
        private string GetMaxColumn(SheetEditorBL sheetBL, SheetDetails sheetDt)
        {
            string endCol = string.Empty;
            foreach (LayoutDetails ld in sheetDt.Layouts)
            {
                if (ExtensionMethods.Asc(endCol) < ExtensionMethods.Asc(ld.EndCol))
                    endCol = ld.EndCol;
            }
            return endCol;
        }

        private int GetMaxRow(SheetEditorBL sheetBL, SheetDetails sheetDt)
        {
            // The largest EndRow over all layouts, or 0 when the sheet has none.
            int retVal = 0;
            foreach (LayoutDetails ld in sheetDt.Layouts)
            {
                if (retVal < ld.EndRow)
                    retVal = ld.EndRow;
            }
            return retVal;
        }


        public void WriteTitleForAllSheets(Microsoft.Office.Interop.Excel.Worksheet ws)
        {
            Microsoft.Office.Interop.Excel.Range rng = null;
            List<TaxonomyManaging.ExtendedLink> ell = txm.GetExtendedLinks("");
            // Locked sheets, sheets that are not filing sheets and inactive sheets are left
            // untouched.
            if (CommonData._LOCKEDSHEETNAMES.Contains(ws.Name.ToUpper())) return;
            if (!SheetEditorBL.IsiFileSheet(ws.Name)) return;
            SheetEditorBL sheetBL = new SheetEditorBL();
            SheetDetails sheetDt = sheetBL.GetSheetDetails(ws.Name, true, true);
            if (!sheetDt.IsActive) return;
            string extLinkName = sheetDt.ExtendedLink;
            // The sheet's ExtendedLink must match a loaded link's RoleUri; otherwise el is null.
            TaxonomyManaging.ExtendedLink el = ell.Find(p => p.RoleUri == extLinkName);
            rng = ws.get_Range("D1", "H1");
            rng.EntireRow.RowHeight = 28;
            rng.Merge(true);
            // Drops everything up to the first "]": "[100] Balance" becomes " Balance", with its
            // leading space. A title without "]" is used whole, since IndexOf gives -1 and the
            // substring starts at 0.
            rng.Value2 = el.Title.Substring(el.Title.IndexOf("]") + 1);
            rng.Font.ColorIndex = ExcelColor2003.White;
            rng.Font.Size = 14;
            rng.Interior.ColorIndex = ExcelColor2003.LightOrange;
            // Columns A to C are selected and then hidden.
            ws.get_Range("A1", "C1").EntireColumn.Select();
            ws.get_Range("A1", "C1").EntireColumn.Hidden = true;
        }
    }


}
