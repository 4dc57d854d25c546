/*
 * Classifies Windows Forms tree nodes by the substitution group of the taxonomy element their
 * presentation-arc tag points to. All lookups go through one shared TaxonomyManaging instance. One
 * path prunes CommonData.SelectedNodes in place so that only item elements and unresolved elements
 * stay. The other paths descend to a leaf, one of them recording the dimension and hypercube hrefs
 * it passes.
 */
using System;
using System.Collections.Generic;

namespace braroMex.braroMexCore.Classes
{
    class CommonDataSelectedNode
    {
        private static TaxonomyLoader.TaxonomyManaging txm = new TaxonomyLoader.TaxonomyManaging();
        /// <summary>
        /// Depth-first search that returns the first leaf it reaches. A dimension element stores
        /// its href in dimHref and moves the search to its first child. isDomMem is set when that
        /// child has children of its own, and a hypercube element stores its href in hycHref. The
        /// ref values are shared by the whole recursion, so a later match overwrites an earlier
        /// one.
        /// </summary>
        private static System.Windows.Forms.TreeNode GetDomainMemberNode(System.Windows.Forms.TreeNode trn, ref Boolean isDomMem, ref string dimHref, ref string hycHref)
        {
            if (trn.Tag != null)
            {                
                        TaxonomyLoader.PresentationArc prAr = trn.Tag as TaxonomyLoader.PresentationArc;
                        TaxonomyLoader.XsdElement xsdElem = txm.GetElementDetailByHref(prAr.ToHref);
                        if (xsdElem != null)
                        {
                            if (xsdElem.SubstitutionGroup == "http://xbrl.org/2005/xbrldt:dimensionItem")
                            {
                                dimHref = prAr.ToHref;
                                if (trn.Nodes.Count > 0)
                                {
                                    trn = trn.Nodes[0];
                                    if (trn.Nodes.Count > 0)
                                        isDomMem = true;
                                }
                            }
                            if (xsdElem.SubstitutionGroup == "http://xbrl.org/2005/xbrldt:hypercubeItem")
                            {
                                hycHref = prAr.ToHref;
                            }
                        }
            }
            foreach (System.Windows.Forms.TreeNode tn in trn.Nodes)
            {
                System.Windows.Forms.TreeNode isThis = GetDomainMemberNode(tn, ref isDomMem, ref dimHref, ref hycHref);
                if (isThis != null)
                    return isThis;
            }
            if (trn.Nodes.Count == 0) return trn;
            else return null;
        }
        public static void RemoveHycDimElements()
        {
            RemoveHycDimElementsRecursive(ref CommonData.SelectedNodes);
        }
        /// <summary>
        /// A node is removed with its whole subtree when its element resolves to something other
        /// than an instance item. A node whose element is not found is kept and searched.
        /// </summary>
        public static void RemoveHycDimElementsRecursive(ref System.Windows.Forms.TreeNode treeNode)
        {

            for (int i = 0; i < treeNode.Nodes.Count; i++)
            {
                System.Windows.Forms.TreeNode trn = treeNode.Nodes[i];
                // Nodes without a tag are neither removed nor searched below.
                if (trn.Tag != null)
                {
                    TaxonomyLoader.PresentationArc prAr = trn.Tag as TaxonomyLoader.PresentationArc;
                    TaxonomyLoader.XsdElement xsdElem = txm.GetElementDetailByHref(prAr.ToHref);
                    if (xsdElem != null && xsdElem.SubstitutionGroup != "http://www.xbrl.org/2003/instance:item")
                    {
                        trn.Remove();
                        // Remove shifts the next sibling into index i, so stepping back keeps that
                        // sibling from being skipped.
                        i--;
                    }
                    else
                    {
                        RemoveHycDimElementsRecursive(ref trn);
                    }
                }
            }


        }
        /// <summary>
        /// Returns the first node without children found depth-first, or trn itself when it has
        /// none.
        /// </summary>
        public static System.Windows.Forms.TreeNode GetLeafNode(System.Windows.Forms.TreeNode trn)
        {
            foreach (System.Windows.Forms.TreeNode tn in trn.Nodes)
            {
                System.Windows.Forms.TreeNode isThis = GetLeafNode(tn);
                if (isThis != null)
                    return isThis;
            }
            if (trn.Nodes.Count == 0) return trn;
            else return null;
        }


    }
}
