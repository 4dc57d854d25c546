/*
 * Runs minimum-tagging selection on trees of TreeNodes whose tags are PresentationArc objects. The
 * static loader fills CommonData.SheetMinTag from the MinimumTagging XML, and the lookup by
 * extended link reads that value afterwards. Element lists from a minimum-tag sheet, and
 * optionally from a worksheet's layouts, are matched to nodes by element id and preferred label.
 * Matched nodes are checked and shaded light gray; with parent checking, their ancestors,
 * hypercubes and dimensions are also checked and shown in orange. The marked tree is then pruned
 * to its checked nodes, compared with a layout to get add and delete lists, or flattened into a
 * map from row index to highlight flag, while a separate lookup builds dimension-to-domain label
 * lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TaxonomyLoader;
using System.Xml.Linq;
using System.IO.IsolatedStorage;
using System.Text.RegularExpressions;
using Microsoft.Office.Interop.Excel;
using braroMex.braroMexCore.Classes;


namespace braroMex.braroMexCore.Utility
{
    /// <summary>
    /// Every element, href and label lookup in the instance methods goes through the single
    /// TaxonomyManaging instance held in txm; the static loader does not use it.
    /// </summary>
    class MinimumTaggingBL
    {

        private TaxonomyManaging txm = new TaxonomyManaging();

        /// <summary>
        /// ExtLink is compared without regard to case by lowering both sides. The first match, or
        /// null, is always written to minTagSheet, so the caller's earlier value is replaced even
        /// on a miss. Because this reads CommonData.SheetMinTag, GetMinimumTaggingXml must have run
        /// first.
        /// </summary>
        public bool IsMinimumTaggingPresentInExtLink(string extLink, ref MinimumTagSheetsMinimumTagSheet minTagSheet)
        {
            minTagSheet = CommonData.SheetMinTag.Items.Find(p => p.ExtLink.ToLower() == extLink.ToLower());
            if (minTagSheet != null)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Replaces the shared CommonData.SheetMinTag with the sheets read from the file registered
        /// under the MinimumTagging key.
        /// </summary>
        public static void GetMinimumTaggingXml()
        {
            CommonData.SheetMinTag = IXVIVEL.Utility.ActionXMLSerializer<braroMex.braroMexCore.Classes.MinimumTagSheets>.Load(CommonData.GetPath("MinimumTagging"), null);

        }



        /// <summary>
        /// Replaces MainTrn with a pruned tree that holds only the minimum-tag selection. It
        /// becomes null when no checked non-abstract item remains at or beyond preorder position
        /// rowsToHide. All marking and removal happen on a clone, so the node objects of the tree
        /// passed in are not edited.
        /// </summary>
        public void GetMinimumTaggingLayout(ref TreeNode MainTrn, List<MinimumTagSheetsMinimumTagSheetElement> lstElement, string absPrimEls, int rowsToHide)
        {
            string hyce = string.Empty;
            bool IsItem = false;
            // IsItem is set when the root element is a tuple. It decides below whether the root
            // itself is kept in the working tree.
            if (MainTrn.Tag != null)
            {
                PresentationArc pra = (PresentationArc)MainTrn.Tag;
                XsdElement elx = txm.GetElementDetailByHref(pra.ToHref);
                if (elx.SubstitutionGroup == "http://www.xbrl.org/2003/instance:tuple")
                {
                    IsItem = true;
                }
            }
            // Only direct children are scanned, and only the first hypercube child is recorded.
            // Each child needs a PresentationArc tag, because a null tag fails at pa.ToHref.
            foreach (TreeNode item in MainTrn.Nodes)
            {
                PresentationArc pa = (PresentationArc)item.Tag;
                XsdElement el = txm.GetElementDetailByHref(pa.ToHref);
                if (el.SubstitutionGroup == "http://xbrl.org/2005/xbrldt:hypercubeItem")
                {
                    hyce = pa.ToHref;
                    break;
                }
            }
            TreeNode tn = null;
            PresentationArc pac = null;
            // There are three cases. With a hypercube child or a tuple root, the whole clone is
            // used. Otherwise work starts at the clone's first child, which needs MainTrn to have
            // at least one child, and the root arc is kept in pac so the root can be rebuilt.
            if (hyce == string.Empty || hyce==null)
            {
                if (IsItem)
                {
                    tn = (TreeNode)MainTrn.Clone();
                }
                else
                {
                    tn = (TreeNode)((TreeNode)MainTrn.Clone()).Nodes[0];
                    pac = (PresentationArc)MainTrn.Tag;
                }
            }
            else
            {
                tn = (TreeNode)MainTrn.Clone();
            }

            // On success the same case test picks the result. In the first-child case the pruned
            // node is wrapped in a new root that carries the original root arc, so the caller gets
            // back the two-level shape it passed in.
            if (GetTreeviewForMinimumTagging(ref tn, lstElement, rowsToHide))
            {
                if ((hyce == string.Empty || hyce == null) && !IsItem)
                {
                    TreeNode trn = new TreeNode();
                    trn.Tag = pac;
                    trn.Nodes.Add(tn);
                    MainTrn = trn;
                }
                else
                {
                    MainTrn = tn;
                }
            }
            else
                MainTrn = null;
        }



        /// <summary>
        /// Marks every listed element without walking up to parents, so only the matched nodes are
        /// checked and shaded. With IsSheetEle, elements already placed on the worksheet's layouts
        /// are marked too, unless the list already names the same id and label role.
        /// </summary>
        public void SetMinimumTaggingTreeView(TreeNode trnNode, List<MinimumTagSheetsMinimumTagSheetElement> lstElement, Worksheet ws, bool IsSheetEle)
        {
            foreach (MinimumTagSheetsMinimumTagSheetElement items in lstElement)
            {
                GetTreenodeForElement(ref trnNode, items.Id, items.LabelRole, false);
            }
            if (IsSheetEle)
            {
                SheetEditorBL obj = new SheetEditorBL();
                SheetDetails shtDetails = obj.GetSheetDetails(ws.Name, true, true);
                for (int i = 0; i < shtDetails.Layouts.Count; i++)
                {
                    LayoutDetails lyt = shtDetails.Layouts[i];
                    List<string> lstabsEle = lyt.ReadLayoutPrimaryElements(ws, lyt);
                    foreach (string item in lstabsEle)
                    {
                        if (item != null && item != string.Empty)
                        {
                            // An entry that fails to parse, such as one without a '#', throws
                            // inside this block. The empty catch skips it and the loop goes on
                            // with the next entry.
                            try
                            {
                                PrimaryElement pre = new PrimaryElement();
                                pre.SetElHrfLabRol(item);
                                // The element id is the text between the first '#' and the first
                                // '@'. For an entry shaped a#b@c, id is a#b and eleId is b.
                                string id = item.Split('@')[0];
                                string eleId = id.Split('#')[1];
                                if (lstElement.Find(p => p.LabelRole == pre.LabelRole && p.Id == eleId) == null)
                                    GetTreenodeForElement(ref trnNode, eleId, pre.LabelRole, false);
                            }
                            catch { }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the nodes whose checked state differs from the contents of the layout whose
        /// LayoutIndex equals lytIndex, under the keys Add and Delete. The returned nodes belong to
        /// a clone of MainTrn, not to MainTrn, which this method does not reassign.
        /// </summary>
        public Dictionary<string, List<TreeNode>> GetElementsAddDeleteInLayout(ref TreeNode MainTrn, Worksheet ws, int lytIndex, string absPrimEls, ref bool IsAddLyt, int rowsToHide)
        {
            Dictionary<string, List<TreeNode>> ListEle = new Dictionary<string, List<TreeNode>>();
            LayoutDetails selectedLayout = null;
            SheetEditorBL obj = new SheetEditorBL();
            SheetDetails shtDetails = obj.GetSheetDetails(ws.Name, true, true);
            for (int i = 0; i < shtDetails.Layouts.Count; i++)
            {
                LayoutDetails lyt = shtDetails.Layouts[i];
                if (lyt.LayoutIndex == lytIndex)
                {
                    // IsAddLyt is only ever cleared here. When no layout has the index, the
                    // caller's value stays as it was and the element list stays empty, so every
                    // checked item past the hidden rows lands in Add.
                    IsAddLyt = false;
                    selectedLayout = lyt;
                    break;
                }
            }
            List<string> lstabsEle = new List<string>();
            if (selectedLayout != null)
                lstabsEle = selectedLayout.ReadLayoutPrimaryElements(ws, selectedLayout);


            // Uses the same root analysis as GetMinimumTaggingLayout. A tuple root or a hypercube
            // child keeps the whole clone; otherwise only the clone's first child is compared.
            string hyce = string.Empty;
            bool IsItem = false;
            if (MainTrn.Tag != null)
            {
                PresentationArc pra = (PresentationArc)MainTrn.Tag;
                XsdElement elx = txm.GetElementDetailByHref(pra.ToHref);
                if (elx.SubstitutionGroup == "http://www.xbrl.org/2003/instance:tuple")
                {
                    IsItem = true;
                }
            }
            foreach (TreeNode item in MainTrn.Nodes)
            {
                PresentationArc pa = (PresentationArc)item.Tag;
                XsdElement el = txm.GetElementDetailByHref(pa.ToHref);
                if (el.SubstitutionGroup == "http://xbrl.org/2005/xbrldt:hypercubeItem")
                {
                    hyce = pa.ToHref;
                    break;
                }
            }
            TreeNode tn = null;
            PresentationArc pac = null;
            if (hyce == string.Empty || hyce==null)
            {
                if (IsItem)
                {
                    tn = (TreeNode)MainTrn.Clone();
                }
                else
                {
                    tn = (TreeNode)((TreeNode)MainTrn.Clone()).Nodes[0];
                    pac = (PresentationArc)MainTrn.Tag;
                }
            }
            else
            {
                tn = (TreeNode)MainTrn.Clone();
            }

            ListEle = IsAnyPrimaryElementPresentInLayout(tn, rowsToHide, lstabsEle);

            return ListEle;

        }

        /// <summary>
        /// Starts the recursive walk with a preorder counter at 0 and two new lists, and returns
        /// them under the fixed keys Add and Delete.
        /// </summary>
        private Dictionary<string, List<TreeNode>> IsAnyPrimaryElementPresentInLayout(TreeNode MainTrn, int RowtoHide, List<string> lytElement)
        {
            int cnt = 0;
            Dictionary<string, List<TreeNode>> listEle = new Dictionary<string, List<TreeNode>>();
            List<TreeNode> lstDelEle = new List<TreeNode>();
            List<TreeNode> lstAddEle = new List<TreeNode>();
            IsAnyPrimaryElementPresentInLayoutRecursively(MainTrn, RowtoHide, ref cnt, lytElement, ref lstAddEle, ref lstDelEle);
            listEle.Add("Add", lstAddEle);
            listEle.Add("Delete", lstDelEle);
            return listEle;
        }
        /// <summary>
        /// Numbers each node in preorder with cnt. Nodes numbered below RowtoHide are not compared,
        /// but their children still are. For example, with RowtoHide 2 the start node (0) and its
        /// first child (1) are passed over, and comparison begins at the next node (2). Only
        /// non-abstract item elements are compared.
        /// </summary>
        private void IsAnyPrimaryElementPresentInLayoutRecursively(TreeNode treeNode, int RowtoHide, ref int cnt, List<string> lytElement, ref List<TreeNode> lstAddEle, ref List<TreeNode> lstDelEle)
        {

            if (RowtoHide <= cnt)
            {
                if (treeNode.Tag != null)
                {
                    PresentationArc pa = (PresentationArc)treeNode.Tag;
                    XsdElement el = txm.GetElementDetailByHref(pa.ToHref);
                    if (el.SubstitutionGroup == "http://www.xbrl.org/2003/instance:item" && !el.IsAbstract)
                    {
                        bool IsLayout = false;
                        // A layout entry matches when its element id equals the node's and its
                        // label role equals the node's preferred label, ignoring case. Here an
                        // entry without '#' raises an exception out of the whole walk instead of
                        // being skipped.
                        foreach (string item in lytElement)
                        {
                            if (item != null && item != string.Empty)
                            {
                                PrimaryElement pre = new PrimaryElement();
                                pre.SetElHrfLabRol(item);
                                string id = item.Split('@')[0];
                                string eleId = id.Split('#')[1];
                                if ((eleId == el.Id) && (pa.PreferredLabel.ToLower() == pre.LabelRole.ToLower()))
                                {
                                    IsLayout = true;
                                    break;
                                }
                            }
                        }
                        // An element in the layout but unchecked goes to Delete. An element that
                        // is checked but absent from the layout goes to Add. Nodes whose state
                        // already agrees with the layout go to neither list.
                        if (IsLayout)
                        {
                            if (!treeNode.Checked)
                            {
                                lstDelEle.Add(treeNode);
                            }
                        }
                        else
                        {
                            if (treeNode.Checked)
                                lstAddEle.Add(treeNode);

                        }
                    }
                }
            }
            // The counter advances before the children are visited, which gives the preorder
            // numbering.
            cnt = cnt + 1;
            for (int i = 0; i < treeNode.Nodes.Count; i++)
            {
                IsAnyPrimaryElementPresentInLayoutRecursively(treeNode.Nodes[i], RowtoHide, ref cnt, lytElement, ref lstAddEle, ref lstDelEle);
            }
        }

        /// <summary>
        /// Marks the listed elements with parent checking, so each match also checks its ancestors
        /// up to the root. It then prunes unchecked nodes, but only when a qualifying checked item
        /// exists, and the returned flag reports whether that happened.
        /// </summary>
        private bool GetTreeviewForMinimumTagging(ref TreeNode MainTrn, List<MinimumTagSheetsMinimumTagSheetElement> lstElement, int rowToHide)
        {

            foreach (MinimumTagSheetsMinimumTagSheetElement items in lstElement)
            {
                GetTreenodeForElement(ref MainTrn, items.Id, items.LabelRole, true);
            }

            bool IslayoutCheck = false;
            DeleteUncheckedNodes(ref MainTrn, rowToHide, ref IslayoutCheck);


            bool IsPrimPresent = IslayoutCheck;

            return IsPrimPresent;
        }

        /// <summary>
        /// Reports whether any checked, non-abstract item sits at preorder position RowtoHide or
        /// later. As a side effect it checks every node in the first RowtoHide positions, so those
        /// rows survive the pruning that follows.
        /// </summary>
        private bool IsAnyPrimaryElementPresent(TreeNode MainTrn, int RowtoHide)
        {
            int cnt = 0;
            bool IsPrimepresent = false;
            IsAnyPrimaryElementPresentRecursively(MainTrn, RowtoHide, ref IsPrimepresent, ref cnt);
            return IsPrimepresent;
        }
        private void IsAnyPrimaryElementPresentRecursively(TreeNode treeNode, int RowtoHide, ref bool IsPrimepresent, ref int cnt)
        {

            // For example, with RowtoHide 3 the first three nodes in preorder are checked
            // unconditionally, and the search for a checked item starts at the fourth.
            if (RowtoHide <= cnt)
            {
                if (treeNode.Checked == true)
                {
                    PresentationArc pa = (PresentationArc)treeNode.Tag;
                    XsdElement el = txm.GetElementDetailByHref(pa.ToHref);
                    if (el.SubstitutionGroup == "http://www.xbrl.org/2003/instance:item" && !el.IsAbstract)
                    {
                        IsPrimepresent = true;
                        // Returning here stops the descent into this node and skips its counter
                        // increment. Sibling calls still run in the caller's loop, but only test,
                        // because their positions are already past RowtoHide.
                        return;
                    }
                }
            }
            else
            {
                treeNode.Checked = true;
            }
            cnt = cnt + 1;
            for (int i = 0; i < treeNode.Nodes.Count; i++)
            {
                IsAnyPrimaryElementPresentRecursively(treeNode.Nodes[i], RowtoHide, ref IsPrimepresent, ref cnt);
            }
        }

        /// <summary>
        /// element may be written as child::parent. The part after :: then limits matches to nodes
        /// whose parent's element id equals it. For example, A::B matches a node for A only under a
        /// node for B, while plain A matches A anywhere. A string with more than two parts keeps
        /// only the first two.
        /// </summary>
        public void GetTreenodeForElement(ref TreeNode MainTrn, string element, string lblRole, bool IsParentChk)
        {
            string parEl = string.Empty;
            if (element.Contains("::"))
            {
                string[] strings = Regex.Split(element, "::");
                parEl = strings[1];
                element = strings[0];
            }

            GetTreenodeForElementRecursively(MainTrn, element, parEl, lblRole, IsParentChk);
        }
        /// <summary>
        /// Searches the whole subtree in preorder. Nodes with a null tag are not tested, but their
        /// children are. The element id must match, and the preferred label must equal lblRole
        /// exactly, including case.
        /// </summary>
        private void GetTreenodeForElementRecursively(TreeNode treeNode, string element, string parEl, string lblRole, bool IsParentChk)
        {
            if (treeNode.Tag != null)
            {
                PresentationArc pac = (PresentationArc)treeNode.Tag;
                XsdElement el = txm.GetElementDetailByHref(pac.ToHref);
                if (el.Id == element && pac.PreferredLabel == lblRole)
                {
                    bool IsMatch = true;
                    if (!string.IsNullOrEmpty(parEl))
                    {
                        IsMatch = false;
                        PresentationArc prnt = null;
                        if (treeNode.Parent != null)
                            prnt = (PresentationArc)treeNode.Parent.Tag;
                        if (prnt != null)
                        {
                            if (parEl == braroMex.braroMexCore.Classes.ExtensionMethods.ElementId(prnt.ToHref))
                            {
                                IsMatch = true;
                            }
                        }
                    }

                    if (IsMatch)
                    {
                        // The light gray back color marks directly matched rows, and
                        // FillPrimaryListRecursiveForMinTagInFullView later reads it. Ancestors
                        // checked by CheckParentNode get orange text instead and are not flagged.
                        treeNode.Checked = true;
                        treeNode.BackColor = System.Drawing.Color.LightGray;
                        treeNode.Expand();
                        if (IsParentChk)
                        {
                            CheckParentForCheckedNodes(treeNode);
                        }
                    }
                    // Once the id and role match, the search does not go into this node's
                    // children, whether or not the parent test passed. Matching nodes in sibling
                    // branches are still reached by the parent frame's loop.
                    return;
                }
            }
            for (int i = 0; i < treeNode.Nodes.Count; i++)
            {
                GetTreenodeForElementRecursively(treeNode.Nodes[i], element, parEl, lblRole, IsParentChk);
            }
        }

        /// <summary>
        /// Removes trnSl from its parent when it is unchecked and reports true. Otherwise it prunes
        /// the node's children and reports false.
        /// </summary>
        private bool DeleteUncheckedNodes(ref TreeNode trnSl)
        {
            if (trnSl.Checked == false)
            {
                trnSl.Remove();
                return true;
            }
            else
            {
                for (int i = 0; i < trnSl.Nodes.Count; i++)
                {
                    TreeNode trn = trnSl.Nodes[i];
                    if (DeleteUncheckedNodes(ref trn))
                    {
                        // Removing a child shifts the next sibling into index i, so i is stepped
                        // back to visit it. For example, with children [A unchecked, B], A is
                        // removed at i 0, i drops to -1, the loop raises it to 0, and B is
                        // visited.
                        i = i - 1;
                    }

                }
                return false;
            }
        }

        /// <summary>
        /// When the root is unchecked, IsLayoutadd is set to false and nothing is pruned. For a
        /// checked root it first runs IsAnyPrimaryElementPresent, which also checks the first
        /// rowToHide rows, and prunes only when that finds a checked item. Otherwise the tree is
        /// left whole and GetMinimumTaggingLayout returns null.
        /// </summary>
        private void DeleteUncheckedNodes(ref TreeNode trnSl, int rowToHide, ref bool IsLayoutadd)
        {

            if (trnSl.Checked == false)
            {
                IsLayoutadd = false;

            }
            else
            {
                IsLayoutadd = IsAnyPrimaryElementPresent(trnSl, rowToHide);
                if (IsLayoutadd)
                {
                    DeleteUncheckedNodes(ref trnSl);
                }
            }

        }

        /// <summary>
        /// Checks, expands and colors trn orange, then repeats for every ancestor up to the root.
        /// At each level it also checks all direct children of a tuple node. It also checks the
        /// node's first direct hypercube child and that hypercube's direct dimension children.
        /// </summary>
        private void CheckParentNode(TreeNode trn)
        {
            trn.Checked = true;
            trn.ForeColor = System.Drawing.Color.Orange;
            trn.Expand();

            if (trn.Tag != null)
            {
                PresentationArc pac = (PresentationArc)trn.Tag;
                XsdElement el = txm.GetElementDetailByHref(pac.ToHref);
                if (el.SubstitutionGroup == "http://www.xbrl.org/2003/instance:tuple")
                {
                    foreach (TreeNode item in trn.Nodes)
                    {
                        item.Checked = true;
                        item.ForeColor = System.Drawing.Color.Orange;
                        item.Expand();

                    }
                }
            }

            // Every direct child is cast and looked up here even when trn has no tag, so each
            // child needs a PresentationArc tag. The break stops the loop after the first
            // hypercube.
            foreach (TreeNode item in trn.Nodes)
            {
                PresentationArc pac = (PresentationArc)item.Tag;
                XsdElement el = txm.GetElementDetailByHref(pac.ToHref);
                if (el.SubstitutionGroup == "http://xbrl.org/2005/xbrldt:hypercubeItem")
                {
                    item.Checked = true;
                    item.ForeColor = System.Drawing.Color.Orange;
                    item.Expand();

                    foreach (TreeNode item1 in item.Nodes)
                    {
                        PresentationArc pac1 = (PresentationArc)item1.Tag;
                        XsdElement el1 = txm.GetElementDetailByHref(pac1.ToHref);
                        if (el1.SubstitutionGroup == "http://xbrl.org/2005/xbrldt:dimensionItem")
                        {
                            item1.Checked = true;
                            item1.ForeColor = System.Drawing.Color.Orange;
                            item1.Expand();

                        }
                    }
                    break;
                }
            }
            if (trn.Parent != null)
                CheckParentNode(trn.Parent);
        }

        /// <summary>
        /// Applies CheckParentNode to trn and to every node below it that is checked when reached.
        /// CheckParentNode runs before the children are visited, so tuple members and hypercube
        /// nodes it has just checked are visited as checked nodes too.
        /// </summary>
        private void CheckParentForCheckedNodes(TreeNode trn)
        {

            if (trn.Checked == true)
            {
                CheckParentNode(trn);
            }
            foreach (TreeNode item in trn.Nodes)
            {
                CheckParentForCheckedNodes(item);
            }
        }
        /// <summary>
        /// Works like CheckParentNode but without colors. It unchecks trn, its first hypercube
        /// child and that hypercube's dimension children, then every ancestor. Tuple children are
        /// not unchecked, and ForeColor is left unchanged.
        /// </summary>
        private void UncheckParentNode(TreeNode trn)
        {
            trn.Checked = false;
            foreach (TreeNode item in trn.Nodes)
            {
                PresentationArc pac = (PresentationArc)item.Tag;
                XsdElement el = txm.GetElementDetailByHref(pac.ToHref);
                if (el.SubstitutionGroup == "http://xbrl.org/2005/xbrldt:hypercubeItem")
                {
                    item.Checked = false;
                    foreach (TreeNode item1 in item.Nodes)
                    {
                        PresentationArc pac1 = (PresentationArc)item1.Tag;
                        XsdElement el1 = txm.GetElementDetailByHref(pac1.ToHref);
                        if (el1.SubstitutionGroup == "http://xbrl.org/2005/xbrldt:dimensionItem")
                        {
                            item1.Checked = false;
                        }
                    }
                    break;
                }
            }
            if (trn.Parent != null)
                UncheckParentNode(trn.Parent);
        }
        /// <summary>
        /// Runs UncheckParentNode for every unchecked node in trn's subtree, in preorder. As a
        /// result, one unchecked leaf clears the checkbox of each of its ancestors.
        /// </summary>
        private void UncheckParentNodesForNode(TreeNode trn)
        {
            if (trn.Checked == false)
            {
                UncheckParentNode(trn);
            }
            foreach (TreeNode item in trn.Nodes)
            {
                UncheckParentNodesForNode(item);
            }
        }


        /// <summary>
        /// Fills primWithColor with one entry per counted node in preorder, keyed from 0 upward,
        /// with true for nodes carrying the light gray marker. An untagged root is not counted; its
        /// children are walked instead. Keys are added with Dictionary.Add, so a dictionary that
        /// already holds any of these keys makes the call throw.
        /// </summary>
        public void SetPrimaryListsFromTreenodeForMinTagInFullView(TreeNode trnPr, ref Dictionary<int, bool> primWithColor, bool forLeftPlc)
        {
            int cnt = 0;
            if (trnPr.Tag != null)
            {
                FillPrimaryListRecursiveForMinTagInFullView(trnPr, ref cnt, ref primWithColor, forLeftPlc);
            }
            else
            {
                foreach (TreeNode trnP in trnPr.Nodes)
                {
                    FillPrimaryListRecursiveForMinTagInFullView(trnP, ref cnt, ref primWithColor, forLeftPlc);
                }
            }
        }
        /// <summary>
        /// When forLeftPlc is false, abstract elements get no key, but their children are still
        /// walked. For example, an abstract root, a gray child A and a plain grandchild B give {0:
        /// true, 1: false}. With forLeftPlc true the root is counted too, giving {0: false, 1:
        /// true, 2: false}.
        /// </summary>
        private void FillPrimaryListRecursiveForMinTagInFullView(TreeNode trn1, ref int cnt, ref Dictionary<int, bool> primWithColor, bool forLeftPlc)
        {
            PresentationArc pres = (PresentationArc)trn1.Tag;
            bool IsAllow = true;
            if (!forLeftPlc)
            {
                XsdElement xsdEl = txm.GetElementDetailByHref(pres.ToHref);
                if (xsdEl.IsAbstract)
                {
                    IsAllow = false;
                }
            }
            if (IsAllow)
            {
                PrimaryElement pre = new PrimaryElement();
                pre.LabelRole = pres.PreferredLabel;
                pre.ElHref = pres.ToHref;
                if (trn1.BackColor == System.Drawing.Color.LightGray)
                {
                    primWithColor.Add(cnt, true);
                }
                else
                {
                    primWithColor.Add(cnt, false);
                }
                cnt = cnt + 1;

            }
            foreach (TreeNode trnPa in trn1.Nodes)
            {
                FillPrimaryListRecursiveForMinTagInFullView(trnPa, ref cnt, ref primWithColor, forLeftPlc);
            }
        }

        /// <summary>
        /// Returns null when the sheet's extended link has no minimum-tag entry, or when
        /// MinimumTagStatus is null, empty or None. Returns an empty dictionary when hycName is
        /// empty or no dimension default names that hypercube. Otherwise it maps each listed
        /// dimension's href to its domain labels.
        /// </summary>
        public Dictionary<string, List<string>> GetDomainListForMinTagForHighlighting(string hycName, string sheetName)
        {
            SheetDetails shtDetails = new SheetDetails(sheetName);
            if (shtDetails != null)
            {
                Dictionary<string, List<string>> dicDim = null;


                MinimumTagSheetsMinimumTagSheet minTagSheet = null;
                if (IsMinimumTaggingPresentInExtLink(shtDetails.ExtendedLink, ref minTagSheet))
                {
                    if (minTagSheet != null)
                    {
                        string minTagStatus = shtDetails.MinimumTagStatus;
                        if (minTagStatus != null && minTagStatus != string.Empty && minTagStatus != "None")
                        {
                            dicDim = new Dictionary<string, List<string>>();
                            if (hycName != null && hycName != string.Empty)
                            {
                                List<MinimumTagSheetsMinimumTagSheetDimensionDefault> lstDimDef = minTagSheet.DimensionDefault;
                                if (lstDimDef != null && lstDimDef.Count != 0)
                                {
                                    // The hypercube is matched by element id: ElementId is applied
                                    // to hycName and compared with the HyperCube value stored in
                                    // the sheet.
                                    MinimumTagSheetsMinimumTagSheetDimensionDefault mindm = lstDimDef.Find(p => p.HyperCube == hycName.ElementId());
                                    if (mindm != null)
                                    {
                                        List<MinimumTagSheetsMinimumTagSheetDimensionDefaultDimension> lstDim = mindm.Dimension;
                                        if (lstDim != null && lstDim.Count != 0)
                                        {
                                            foreach (MinimumTagSheetsMinimumTagSheetDimensionDefaultDimension mindim in lstDim)
                                            {
                                                // Dimensions whose id does not resolve to an href
                                                // are skipped. A dimension counts as typed when its
                                                // element has a TypedDomainRef; a null element
                                                // counts as not typed.
                                                string href = txm.GetHrefById(mindim.Id);
                                                if (href != null && href != string.Empty)
                                                {
                                                    XsdElement el = txm.GetElementDetailByHref(href);

                                                    bool IsTypedDim = false;
                                                    if (el != null)
                                                    {
                                                        if (el.TypedDomainRef != null)
                                                        {
                                                            IsTypedDim = true;
                                                        }
                                                    }
                                                    List<string> lstOfDim = new List<string>();
                                                    if (mindim.Domain != null)
                                                    {
                                                        foreach (MinimumTagSheetsMinimumTagSheetDimensionDefaultDimensionDomain dm in mindim.Domain)
                                                        {
                                                            string strDom = string.Empty;
                                                            string domRef = txm.GetHrefById(dm.Id);
                                                            if (domRef != null && domRef != string.Empty)
                                                            {
                                                                // The label role comes from the arc that places this
                                                                // domain under the hypercube in the sheet's extended
                                                                // link. Without such an arc, the standard label role
                                                                // is used. Domains with an empty label are left out.
                                                                PresentationArc prAr = txm.GetPresentationArcsForDomainHref(shtDetails.ExtendedLink,hycName, domRef);
                                                                if (prAr != null)
                                                                {
                                                                    strDom = txm.GetLabelValue(domRef, prAr.PreferredLabel);
                                                                }
                                                                else
                                                                {
                                                                    strDom = txm.GetLabelValue(domRef, "http://www.xbrl.org/2003/role/label");
                                                                }
                                                                if (strDom != null && strDom != string.Empty)
                                                                {
                                                                    lstOfDim.Add(strDom);
                                                                }
                                                            }
                                                        }
                                                        // A Total entry is added after the domain labels
                                                        // only for dimensions that are not typed and have a
                                                        // non-null Domain list. A dimension with no Domain
                                                        // list maps to an empty list.
                                                        if (!IsTypedDim)
                                                        {
                                                            lstOfDim.Add("Total");
                                                        }

                                                    }
                                                    // Dictionary.Add throws if two listed dimensions
                                                    // resolve to the same href.
                                                    dicDim.Add(href, lstOfDim);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                }

                return dicDim;
            }
            return null;
        }
    }
}
