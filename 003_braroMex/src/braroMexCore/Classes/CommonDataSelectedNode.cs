/*
 * Prunes and searches WinForms presentation trees whose nodes carry PresentationArc tags, looking
 * up each arc's target element through one shared static TaxonomyManaging. RemoveHycDimElements
 * edits CommonData.SelectedNodes in place and drops every subtree whose element is found and is
 * not in the XBRL item substitution group. The two search methods return the first childless node
 * in depth-first order, and one of them also reports the dimension and hypercube hrefs it meets on
 * the way down.
 */
using System.Collections.Generic;
using TaxonomyLoader;
using System.Windows.Forms;

namespace braroMex.braroMexCore.Classes
{
    class CommonDataSelectedNode
    {
        /// <summary>
        /// Taxonomy Managing class object
        /// </summary>
        private static TaxonomyManaging txm = new TaxonomyManaging();

        #region Remove Dimensions/HyperCube/DomainMember elements form Presentation Tree
        public static void RemoveHycDimElements()
        {
            RemoveHycDimElementsRecursive(ref CommonData.SelectedNodes);
        }
        public static void RemoveHycDimElementsRecursive(ref TreeNode treeNode)
        {

            // Children with no Tag are neither removed nor searched, and children whose element
            // details are not found are kept and descended into.
            for (int i = 0; i < treeNode.Nodes.Count; i++)
            {
                var trn = treeNode.Nodes[i];
                if (trn.Tag != null)
                {
                    PresentationArc prArc = trn.Tag as PresentationArc;
                    XsdElement xsEl = txm.GetElementDetailByHref(prArc.ToHref);
                    if (xsEl != null && xsEl.SubstitutionGroup != "http://www.xbrl.org/2003/instance:item")
                    {
                        trn.Remove();
                        // Removing a child shifts the later siblings down one index, so i is
                        // stepped back to revisit the same slot: with children [X, Y] and X
                        // removed at i = 0, Y moves to 0, i becomes -1 and the loop step brings it
                        // back to 0.
                        i--;
                        
                    }
                    else
                    {
                        RemoveHycDimElementsRecursive(ref trn);
                    }
                }

            }
        }
        #endregion

        #region Get Leaf Node
        /// <summary>
        /// Returns the first childless node in depth-first order: for A with children B (which has
        /// child C) and D, the result is C.
        /// </summary>
        public static TreeNode GetLeafNode(TreeNode trn)
        {
            TreeNode trnRet;
            foreach (TreeNode trn1 in trn.Nodes)
            {
                trnRet = GetLeafNode(trn1);
                if (trnRet != null)
                    return trnRet;
            }

            // The null result tells a calling loop to try the next sibling.
            if (trn.Nodes.Count == 0)
                return trn;
            else
                return null;
        }
        #endregion

        #region Get Domain Members with Dimension
        private static TreeNode GetDomainMemberNode(TreeNode trn, ref bool isDomMem, ref string dimHref, ref string hycHref)
        {
            if (trn.Tag != null)
            {
                PresentationArc prArc = trn.Tag as PresentationArc;
                XsdElement xsEl = txm.GetElementDetailByHref(prArc.ToHref);



                if (xsEl != null)
                {
                    if (xsEl.SubstitutionGroup == "http://xbrl.org/2005/xbrldt:dimensionItem")
                    {
                        dimHref = prArc.ToHref;
                        if (trn.Nodes.Count > 0)
                        {
                            // The dimension's first child is taken as its domain and the search
                            // goes on from there; isDomMem turns true only when that domain has
                            // members of its own.
                            trn = trn.Nodes[0];//Domain
                            if (trn.Nodes.Count > 0)
                                isDomMem = true;
                        }
                    }

                    if (xsEl.SubstitutionGroup == "http://xbrl.org/2005/xbrldt:hypercubeItem")
                    {
                        hycHref = prArc.ToHref;
                    }
                }
            }

            // The ref values end up holding the last dimension and hypercube met on the path down
            // to the returned node.
            TreeNode trn1;
            foreach (TreeNode trn2 in trn.Nodes)
            {
                trn1 = GetDomainMemberNode(trn2, ref isDomMem, ref dimHref, ref hycHref);
                if (trn1 != null)
                    return trn1;
            }

            if (trn.Nodes.Count == 0)
                return trn;
            else
                return null;
        }
        #endregion




    }
}
