/*
 * Loads an XBRL presentation linkbase into one static slot that every instance shares. It then
 * rewrites the linkbase's extended link roles and sheet lists through CommonData's mappings and
 * answers queries against it: non-abstract line item ids for an ELR, the flattened arcs under a
 * '::'-separated element path, and dimension-to-member lists under a hypercube path. It also
 * reorders WinForms tree nodes and base domain lists to follow the extension's order. One of the
 * LoadPresentation overloads or LoadExtendedPresentation must run first; several queries return
 * null, false or true defaults when nothing is loaded, and ClearPresentation empties the slot for
 * all instances. Flattening writes into the instance lists m_parcs or m_parcs1, so each public
 * call rebuilds the list it reads before recursing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using TaxonomyLoader;
using System.Windows.Forms;
using System.Linq;
using braroMex.IXVIVEL.Utility;
namespace braroMex.braroMexCore.Classes
{
    internal class ImportExtensionPresentation : IDisposable
    {
        #region Declarations
        /// <summary>
        /// Resolves hrefs to element details, labels and ids for the line item, label and hypercube
        /// lookups; Dispose sets it to null.
        /// </summary>
        TaxonomyManaging txm = new TaxonomyManaging();
        /// <summary>
        /// Scratch list filled by the three-argument GetFlatPresentationArcsRecursive;
        /// GetFlatExtPrimaryElements and GetFlatExtHypercubeElements replace it before each walk.
        /// </summary>
        List<PresentationArc> m_parcs1 = null;
        /// <summary>
        /// Scratch list filled by the one-argument GetFlatPresentationArcsRecursive, deduplicated
        /// on ToHref and PreferredLabel.
        /// </summary>
        List<PresentationArc> m_parcs = null;
        /// <summary>
        /// Static, so the loaded linkbase is shared by every instance; null means nothing is
        /// loaded, which IsPresentationLoaded reports.
        /// </summary>
        static PresentationLinkbase PrsLnbs = null;
        #endregion

        /// <summary>
        /// Resolves schemaFile against the folder of instancePath, reads the schema, and loads the
        /// linkbase its presentation linkbaseRef points to, also resolved against that folder. If
        /// the schema or linkbase file is missing, the previously loaded linkbase stays in place;
        /// any exception is logged and clears it.
        /// </summary>
        public void LoadPresentation(string schemaFile, string instancePath)
        {
            string extPrelFile = string.Empty;
            try
            {
                var instancefoldPath = Path.GetDirectoryName(instancePath);
                var schemaPath = Path.Combine(instancefoldPath, schemaFile);
               
                if (File.Exists(schemaPath))
                {
                    var sh = new SchemaClass();
                    var schemaObj = sh.ReadSchema(schemaPath);
                    // The loop does not stop at a match, so with several presentation refs the
                    // last one wins.
                    foreach (var lrnf in schemaObj.LinkbaseRefs)
                    {
                        if (lrnf.Role == "http://www.xbrl.org/2003/role/presentationLinkbaseRef")
                        {
                            extPrelFile = Path.Combine(instancefoldPath, lrnf.Href);
                        }
                    }
                    // extPrelFile stays empty when no presentation ref was found, and File.Exists
                    // is false for an empty path.
                    if (File.Exists(extPrelFile))
                    {
                        var extPrl = new PresentationClasses();
                        PrsLnbs = extPrl.ReadPresentationLinkbase(extPrelFile);
                        // Remapping must follow the read, since it rewrites the roles and sheet
                        // lists of the freshly loaded PrsLnbs.
                        ModifyPresentationForSheetAlternate();
                    }
                }
            }
            catch (Exception exc)
            {
                ApplicationLog.WriteLog(exc);
                // Clearing here makes a load that threw part way, including inside the remapping,
                // read as not loaded.
                PrsLnbs=null;
            }
        }

        /// <summary>
        /// Loads a linkbase from a direct path with the same remapping and error handling as the
        /// schema-based overload, but without an existence check on the path.
        /// </summary>
        public void LoadPresentation(string presentationFilePath)
        {
            try
            {
                var extPrl = new PresentationClasses();
                PrsLnbs = extPrl.ReadPresentationLinkbase(presentationFilePath);
                ModifyPresentationForSheetAlternate();
            }
            catch (Exception exc)
            {
                ApplicationLog.WriteLog(exc);
                PrsLnbs = null;
            }
        }

        /// <summary>
        /// Static, so it reports on the slot shared by all instances.
        /// </summary>
        public static bool IsPresentationLoaded()
        {
            bool loaded = (PrsLnbs != null);
            return loaded;
        }

        /// <summary>
        /// Releases only instance state; the static PrsLnbs and m_parcs1 are untouched, so the
        /// linkbase stays loaded for other instances until ClearPresentation.
        /// </summary>
        public void Dispose()
        {
            m_parcs = null;
            txm = null;
        }

        /// <summary>
        /// Returns ids of the non-abstract elements reached from the ELR named by prsLinkName, in
        /// flattened arc order; null when nothing is loaded, empty when no link matches. Arcs whose
        /// href txm cannot resolve are skipped.
        /// </summary>
        public List<string> GetLineItemsId(string prsLinkName)
        {            
            if (!IsPresentationLoaded())
            {
                return null;
            }           
            var liIds = new List<string>();
            var presArcs = GetFlatPresentationArcs(prsLinkName);
            foreach (var prArc in presArcs)
            {               
                var eleDetail = txm.GetElementDetailByHref(prArc.ToHref);
                if (eleDetail != null && !eleDetail.IsAbstract)
                {
                    liIds.Add(eleDetail.Id);
                }       
            }
            return liIds;           
        }

        /// <summary>
        /// Returns the first presentation link whose role has the same ElrPart as extLink, or null
        /// when none matches or nothing is loaded.
        /// </summary>
        public PresentationLink GetPresentationLinkForELR(string extLink)
        {
            if (!IsPresentationLoaded())
            {
                return null;
            }
            PresentationLink fndPrl = null;
            List<PresentationLink> lstPrl = PrsLnbs.PresentationLinks;
            foreach (var presLink in lstPrl)
            {
                if (presLink.Role.ElrPart() == extLink.ElrPart())
                {
                    fndPrl = presLink;
                    break;
                }
            }
            return fndPrl;
        }

        /// <summary>
        /// absPrimEl is a '::'-separated path, each segment parsed by SetElHrfLabRol into an href
        /// and label role. The walk finds the first segment anywhere in the link's arc tree, the
        /// next anywhere under that arc, and so on; if a step fails the result is empty. Otherwise
        /// the last arc's subtree, itself first, is flattened in preorder into PrimaryElements
        /// carrying href, label role and parent href, and path segments not found among them are
        /// put in front in path order.
        /// </summary>
        public List<PrimaryElement> GetFlatExtPrimaryElements(PresentationLink prslink, string absPrimEl)
        {
            List<PrimaryElement> lstExtPrim = new List<PrimaryElement>();
            var prsArcs = prslink.PresArcs;
            if (prsArcs == null)
            {
                // Returns null here, unlike the empty list returned when the path cannot be
                // followed.
                return null;
            }
            string[] strLstAlmtPrimEl = Regex.Split(absPrimEl, "::");
            if (strLstAlmtPrimEl == null)
            {
                return null;
            }
            List<PrimaryElement> lstPrimEl = new List<PrimaryElement>();
            foreach (string almtPrimEl in strLstAlmtPrimEl)
            {
                // Empty segments, as from a leading, trailing or doubled '::', are dropped.
                if (almtPrimEl != null && almtPrimEl != string.Empty)
                {
                    PrimaryElement prEl = new PrimaryElement();
                    prEl.SetElHrfLabRol(almtPrimEl);
                    lstPrimEl.Add(prEl);
                }
            }

            m_parcs1 = new List<PresentationArc>();
            PresentationArc fndParc = null;
            if (lstPrimEl != null && lstPrimEl.Count > 0)
            {
                foreach (var almAbsPrimEl in lstPrimEl)
                {
                    // Reset per segment so that a failed step leaves fndParc null and the check
                    // after the loop yields an empty result.
                    fndParc = null;
                    GetAbsParentRecursively(prsArcs, almAbsPrimEl, ref fndParc);
                    if (fndParc != null)
                    {
                        // The next segment is searched only below the arc just found, so the path
                        // must follow the tree's nesting, though not necessarily from parent to
                        // direct child.
                        prsArcs = fndParc.Children;
                    }
                    else
                    {
                        break;
                    }
                }
                if (fndParc != null)
                {
                    // No label filling and no deduplication, so repeated arcs in the subtree each
                    // yield an entry.
                    GetFlatPresentationArcsRecursive(fndParc, false, false);
                    if (m_parcs1 != null)
                    {
                        foreach (var parcs in m_parcs1)
                        {
                            if (parcs != null)
                            {   
                                PrimaryElement prEl = new PrimaryElement();
                                prEl.ElHref = parcs.ToHref;
                                prEl.LabelRole = parcs.PreferredLabel;
                                prEl.ParentElement = parcs.FromHref;
                                lstExtPrim.Add(prEl);
                            }
                        }
                        // i counts inserts, so missing segments keep path order at the front.
                        // Example: path A::B where B's subtree flattens to B, C gives B, C; A is
                        // absent by element id and label role and goes to index 0, giving A, B, C.
                        int i = 0;
                        foreach (var almPrelIn in lstPrimEl)
                        {
                            if (lstExtPrim.Find(p => p.ElHref.ElementId() == almPrelIn.ElHref.ElementId() && p.LabelRole == almPrelIn.LabelRole) == null)
                            {
                                lstExtPrim.Insert(i, almPrelIn);
                                i++;
                            }
                        }
                    }
                }
            }
            return lstExtPrim;
        }

        /// <summary>
        /// Depth-first search for an arc whose ToHref element id and preferred label match absPara.
        /// A match at one level stops that level's loop, but after recursing into a child subtree
        /// the loop goes on to later siblings, and a match there replaces what the subtree set.
        /// pracRet is left as it was when nothing matches, so callers reset it first.
        /// </summary>
        void GetAbsParentRecursively(List<PresentationArc> prArcs, PrimaryElement absPara, ref PresentationArc pracRet)
        {
            foreach (var prArc in prArcs)
            {
                if (prArc.ToHref.ElementId() == absPara.ElHref.ElementId() && prArc.PreferredLabel == absPara.LabelRole)
                {
                    pracRet = prArc;
                    break;
                }
                else
                {
                    if (prArc.Children != null && prArc.Children.Count > 0)
                    {
                        GetAbsParentRecursively(prArc.Children, absPara, ref pracRet);
                    }
                }
            }
        }

        /// <summary>
        /// Preorder flatten of parc and its descendants into m_parcs1, which the caller must have
        /// created. With toFillDisplLabl each arc's DisplayLabel is set from txm before adding;
        /// with getDistinct an arc already present by ToHref and PreferredLabel is skipped, though
        /// its children are still visited.
        /// </summary>
        void GetFlatPresentationArcsRecursive(PresentationArc parc, bool toFillDisplLabl, bool getDistinct)
        {
            if (toFillDisplLabl)
                parc.DisplayLabel = txm.GetLabelValue(parc.ToHref, parc.PreferredLabel);
            bool toBeAdded = true;
            if (getDistinct)
            {
                foreach (var par in m_parcs1)
                    if (par.ToHref == parc.ToHref && par.PreferredLabel == parc.PreferredLabel)
                    {
                        toBeAdded = false;
                        break;
                    }
            }
            if (toBeAdded)
                m_parcs1.Add(parc);
            if (parc.Children != null && parc.Children.Count > 0)
            {
                foreach (var p in parc.Children)
                    GetFlatPresentationArcsRecursive(p, toFillDisplLabl, getDistinct);
            }

        }

        /// <summary>
        /// Reorders the children at every level of trnPrim in place to follow lstExtPrim, and
        /// returns the same node.
        /// </summary>
        public TreeNode GetPrimaryReoderedTreeNode(TreeNode trnPrim, List<PrimaryElement> lstExtPrim)
        {
            ReoderedTreeNodeRecursively(trnPrim, lstExtPrim);
            return trnPrim;
        }

        /// <summary>
        /// Children are copied out first because the collection is cleared and refilled; an empty
        /// result keeps the original order.
        /// </summary>
        void ReoderedTreeNodeRecursively(TreeNode trn, List<PrimaryElement> lstExtPrim)
        {
            List<TreeNode> lstClTreNds = new List<TreeNode>();

            foreach (TreeNode childnd in trn.Nodes)
            {
                lstClTreNds.Add(childnd);
            }

            var result = ReoderTreenodeList(lstClTreNds, lstExtPrim);

            if (result != null && result.Count > 0)
            {
                trn.Nodes.Clear();
                foreach (var ds in result)
                    trn.Nodes.Add(ds);
            }

            //..proceed to child..//
            if (trn.Nodes != null && trn.Nodes.Count > 0)
            {
                // Recursion runs on the rebuilt order, and each level is matched against the whole
                // lstExtPrim, since matching also checks the parent element.
                foreach (TreeNode childnd in trn.Nodes)
                {
                    ReoderedTreeNodeRecursively(childnd, lstExtPrim);
                }
            }
        }

        /// <summary>
        /// The first pass takes, in lstExtPrim order, the first node whose PresentationArc tag has
        /// the same element id and label role and, when the element carries a parent, the same
        /// parent element id. The second pass puts each node not yet taken back at its original
        /// index. Example: nodes A, B, C with extension order C, A give C, A; then B is inserted at
        /// 1, yielding C, B, A.
        /// </summary>
        List<TreeNode> ReoderTreenodeList(List<TreeNode> lstTrn, List<PrimaryElement> lstExtPrim)
        {
            List<TreeNode> lstRet = new List<TreeNode>();
            foreach (var prsElPrim in lstExtPrim)
            {
                foreach (TreeNode trn in lstTrn)
                {
                    if (trn.Tag != null)
                    {
                        var trnTag = (PresentationArc)trn.Tag;
                        if (trnTag != null)
                        {
                            if (trnTag.ToHref.ElementId() == prsElPrim.ElHref.ElementId() && prsElPrim.LabelRole == trnTag.PreferredLabel)
                            {
                                // An element without a parent matches the first node with the
                                // right element and label under any parent.
                                if (prsElPrim.ParentElement != null && prsElPrim.ParentElement != string.Empty)
                                {
                                    if (trnTag.FromHref.ElementId() == prsElPrim.ParentElement.ElementId())
                                    {
                                        lstRet.Add(trn);
                                        break;
                                    }
                                }
                                else
                                {
                                    lstRet.Add(trn);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            int ndIn = 0;
           foreach (TreeNode trn in lstTrn)
            {
                bool isExist = false;
                if (trn.Tag != null)
                {
                    var trnTag = (PresentationArc)trn.Tag;
                    if (trnTag != null)
                    {
                        foreach (var lr in lstRet)
                        {
                            var lrTag = (PresentationArc) lr.Tag;
                            if (lrTag != null)
                            {
                                // This comparison uses full href strings rather than element ids:
                                // a node counts as taken only when its tag's ToHref,
                                // PreferredLabel and FromHref equal those of a taken node.
                                if (lrTag.ToHref == trnTag.ToHref && lrTag.PreferredLabel == trnTag.PreferredLabel && lrTag.FromHref == trnTag.FromHref)
                                {
                                    isExist = true;
                                    break;
                                }
                            }
                        }
                        if (!isExist)
                        {
                            lstRet.Insert(ndIn, trn);
                        }
                    }
                }
                // ndIn advances for every node, tagged or not, so it tracks the original index.
                ndIn++;
            }
            return lstRet;
        }

        /// <summary>
        /// Follows the '::' path in hypHref the same way as GetFlatExtPrimaryElements, then
        /// flattens the final arc's subtree and groups it into a map from dimension href to the
        /// hrefs of the items listed after it. Returns null for a null or empty hypHref or a link
        /// without arcs, and an empty map when the path cannot be followed.
        /// </summary>
        public Dictionary<string, List<string>> GetFlatExtHypercubeElements(PresentationLink prslink, string hypHref)
        {
            Dictionary<string, List<string>> dicResult = new Dictionary<string, List<string>>();
            if ((hypHref == string.Empty) || (hypHref == null))
            {
                return null;
            }
            var prsArcs = prslink.PresArcs;
            if (prsArcs == null)
            {
                return null;
            }
            string[] strLstAlmtPrimEl = Regex.Split(hypHref, "::");
            if (strLstAlmtPrimEl == null)
            {
                return null;
            }
            List<PrimaryElement> lstPrimEl = new List<PrimaryElement>();
            foreach (string almtPrimEl in strLstAlmtPrimEl)
            {
                if (almtPrimEl != null && almtPrimEl != string.Empty)
                {
                    PrimaryElement prEl = new PrimaryElement();
                    prEl.SetElHrfLabRol(almtPrimEl);
                    lstPrimEl.Add(prEl);
                }
            }

            m_parcs1 = new List<PresentationArc>();
            PresentationArc fndParc = null;
            if (lstPrimEl != null && lstPrimEl.Count > 0)
            {
                foreach (var almAbsPrimEl in lstPrimEl)
                {
                    fndParc = null;
                    GetAbsParentRecursively(prsArcs, almAbsPrimEl, ref fndParc);
                    if (fndParc != null)
                    {
                        prsArcs = fndParc.Children;
                    }
                    else
                    {
                        break;
                    }
                }
                if (fndParc != null)
                {
                    GetFlatPresentationArcsRecursive(fndParc, false, false);
                    if (m_parcs1 != null && m_parcs1.Count > 0)
                    {
                        List<string> lstDimDomain = new List<string>();
                        string strDim = string.Empty;
                        bool isTypeComplete = true;

                        foreach (var parcs in m_parcs1)
                        {
                            if (parcs != null)
                            {
                                // Hrefs are re-resolved through txm from the element id, so keys
                                // and members use txm's href form rather than the arc's.
                                var strHref = txm.GetHrefById(parcs.ToHref.ElementId());

                                if (strHref != null && strHref != string.Empty)
                                {
                                    var eDet = txm.GetElementDetailByHref(strHref);
                                    if (eDet != null)
                                    {
                                        // A dimension starts a new group, and isTypeComplete
                                        // records whether TypedMembers accepts it.
                                        if (eDet.SubstitutionGroup == "http://xbrl.org/2005/xbrldt:dimensionItem")
                                        {
                                            if (TypedMembers.isValidDim(strHref))
                                            {
                                                isTypeComplete = true;
                                            }
                                            else
                                            {
                                                isTypeComplete = false;
                                            }

                                            // Consecutive arcs to the same dimension keep the
                                            // current list; a dimension seen again after another
                                            // one reuses its existing list in the map, so its
                                            // members are appended.
                                            if (strDim != strHref)
                                            {
                                                if (isTypeComplete)
                                                {
                                                    strDim = strHref;
                                                    if (!dicResult.TryGetValue(strHref, out lstDimDomain))
                                                    {
                                                        lstDimDomain = new List<string>();
                                                        dicResult.Add(strHref, lstDimDomain);
                                                    }
                                                }
                                                else
                                                {
                                                    // An invalid dimension gets a list that is never put
                                                    // in the map, and isTypeComplete being false stops
                                                    // items from being added until the next valid
                                                    // dimension.
                                                    strDim = strHref;
                                                    lstDimDomain = new List<string>();
                                                }

                                            }
                                        }
                                        // Items go to whichever list is current; items before the
                                        // first dimension go to the initial list, which is not in
                                        // the map.
                                        if (eDet.SubstitutionGroup == "http://www.xbrl.org/2003/instance:item")
                                        {
                                            if (isTypeComplete)
                                            {
                                                lstDimDomain.Add(strHref);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return dicResult;
        }

        /// <summary>
        /// Reorders each dimension's base domain list in dimDomArcs to follow ExtdimDomArcs,
        /// matching members by element id. Nothing changes unless both maps have exactly the same
        /// dimension keys. Without toRetainExtraDomains, base members absent from the extension are
        /// first removed in place from the existing list objects.
        /// </summary>
        public void GetReoderedDomainList(ref Dictionary<string, List<string>> dimDomArcs, Dictionary<string, List<string>> ExtdimDomArcs, bool toRetainExtraDomains)
        {
            if (dimDomArcs.Keys.Count != ExtdimDomArcs.Keys.Count || dimDomArcs.Keys.Any(k => !ExtdimDomArcs.ContainsKey(k)))
            {
                return;
            }
            List<string> lstDimKeys = dimDomArcs.Keys.ToList<string>();

            List<string> lstDimKeysFT = new List<string>();

            foreach (var lstDimKey in lstDimKeys)
            {
                List<string> baseDimDomns = dimDomArcs[lstDimKey];
                List<string> extDimDomns = ExtdimDomArcs[lstDimKey];
                if (!toRetainExtraDomains)
                {
                    for (int i = 0; i < baseDimDomns.Count; i++)
                    {
                        var imtStr = baseDimDomns[i].ElementId();
                        bool exists = false;
                        foreach (var edms in extDimDomns)
                        {
                            if (imtStr == edms.ElementId())
                            {
                                exists = true;
                                break;
                            }
                        }
                        if (!exists)
                        {
                            baseDimDomns.RemoveAt(i);
                            // Step back so the element shifted into slot i is not skipped.
                            i--;
                        }
                    }
                }
                // Members in extension order come first, then each remaining base member is
                // inserted at its base index. Example: base X, Y, Z and extension Z, X give Z, X,
                // then Y at 1, so Z, Y, X; without toRetainExtraDomains Y is already gone and the
                // result is Z, X.
                if (baseDimDomns != null && baseDimDomns.Count > 0)
                {
                    var lstNewDomns = new List<string>();
                    foreach (var edm in extDimDomns)
                    {
                        foreach (var bdm in baseDimDomns)
                        {
                            if (edm.ElementId() == bdm.ElementId())
                            {
                                lstNewDomns.Add(bdm);
                                break;
                            }
                        }
                    }

                    int j = 0;
                    foreach (var bdm in baseDimDomns)
                    {
                        bool isExist = false;
                        foreach (var lndm in lstNewDomns)
                        {
                            if (lndm.ElementId() == bdm.ElementId())
                            {
                                isExist = true;
                                break;
                            }
                        }
                        if (!isExist)
                        {
                            lstNewDomns.Insert(j, bdm);
                        }
                        j++;
                    }

                    // Only a non-empty new list replaces the entry; a base list emptied by the
                    // removal step stays in the map as an empty list.
                    if (lstNewDomns != null && lstNewDomns.Count > 0)
                    {
                        dimDomArcs[lstDimKey] = lstNewDomns;
                    }
                }
            }
        }

        /// <summary>
        /// Flattens, with deduplication, every arc of each link whose role's ElrPart matches
        /// prlinkStr's; m_parcs is replaced on each call.
        /// </summary>
        List<PresentationArc> GetFlatPresentationArcs(string prlinkStr)
        {
            m_parcs = new List<PresentationArc>();
            foreach (var prl in PrsLnbs.PresentationLinks)
            {
                if (prl.Role.ElrPart() == prlinkStr.ElrPart())
                {
                    foreach (var parc in prl.PresArcs)
                    {
                        GetFlatPresentationArcsRecursive(parc);
                    }
                }
            }
            return m_parcs;
        }

        /// <summary>
        /// Preorder flatten into m_parcs, skipping an arc whose ToHref and PreferredLabel already
        /// appear while still visiting its children.
        /// </summary>
        void GetFlatPresentationArcsRecursive(PresentationArc parc)
        {
            bool toBeAdded = true;
            foreach (var par in m_parcs)
                if (par.ToHref == parc.ToHref && par.PreferredLabel == parc.PreferredLabel)
                {
                    toBeAdded = false;
                    break;
                }
            if(toBeAdded)
                m_parcs.Add(parc);
            if(parc.Children != null && parc.Children.Count > 0)
            {
                foreach(var p in parc.Children)
                            GetFlatPresentationArcsRecursive(p);
            }
        }

        /// <summary>
        /// Returns true when nothing is loaded, so with no extension every ELR counts as present.
        /// elrPart is compared as given against each role's ElrPart.
        /// </summary>
        public bool HasExtendedLinkPart(string elrPart)
        {
            if (!IsPresentationLoaded())
            {
                return true;
            }

            foreach (var prl in PrsLnbs.PresentationLinks)
            {
                if (prl.Role.ElrPart() == elrPart)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Empties the shared slot for every instance; later queries see nothing loaded.
        /// </summary>
        public static void ClearPresentation()
        {
            PrsLnbs = null;
        }
    
        /// <summary>
        /// Checks the full-view list, whose entries were remapped and widened with alternate sheets
        /// during loading. Call only while a presentation is loaded, since PrsLnbs is read
        /// directly.
        /// </summary>
        public bool HasFullViewAsPerPresFullViewComment(string elrPart)
        {
            foreach (var prl2 in PrsLnbs.FullViewElrs)
            {
                if (prl2.ElrPart() == elrPart)
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Same lookup as the full-view check, against the filled-data list, with the same need for
        /// a loaded presentation.
        /// </summary>
        public bool HasDataAsPerPresFillDataComment(string elrPart)
        {

            foreach (var prl2 in PrsLnbs.FilledDataElrs)
            {
                if (prl2.ElrPart() == elrPart)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Replaces the loaded linkbase when path names an existing file, otherwise keeps the
        /// current one. Nothing is caught here, so errors reach the caller, and because PrsLnbs is
        /// cleared first, a read that throws leaves nothing loaded.
        /// </summary>
        public void LoadExtendedPresentation(string path)
        {
            if (!string.IsNullOrEmpty(path) && File.Exists(path))
            {
                PrsLnbs = null;
                var extPrl = new PresentationClasses();
                PrsLnbs = extPrl.ReadPresentationLinkbase(path);
                ModifyPresentationForSheetAlternate();
            }
        }

        /// <summary>
        /// Rewrites the loaded linkbase through CommonData. Renaming comes first so that alternate
        /// sheet groups are looked up by the renamed ELRs.
        /// </summary>
        private void ModifyPresentationForSheetAlternate()
        {
            for (var vi = 0; vi < PrsLnbs.PresentationLinks.Count; vi++)
            {
                var elr = PrsLnbs.PresentationLinks[vi].Role;
                // Only the text after the last '/' is replaced: a role ending in '/s1' whose
                // ElrPart is mapped to 's2' ends in '/s2' afterwards, with the prefix kept.
                if (CommonData.MappedElrParts.ContainsKey(elr.ElrPart()))
                {
                    PrsLnbs.PresentationLinks[vi].Role = elr.Substring(0, elr.LastIndexOf('/')) + '/' + CommonData.MappedElrParts[elr.ElrPart()];
                }
            }
            if (PrsLnbs.HasFullViewComment)
            {
                for (var vi = 0; vi < PrsLnbs.FullViewElrs.Count; vi++)
                {
                    // List entries are used as keys directly, not through ElrPart.
                    if (CommonData.MappedElrParts.ContainsKey(PrsLnbs.FullViewElrs[vi]))
                    {
                        PrsLnbs.FullViewElrs[vi] =  CommonData.MappedElrParts[PrsLnbs.FullViewElrs[vi]];
                    }
                }
            }

            if (PrsLnbs.HasFillDataComment)
            {
                for (var vi = 0; vi < PrsLnbs.FilledDataElrs.Count; vi++)
                {
                    if (CommonData.MappedElrParts.ContainsKey(PrsLnbs.FilledDataElrs[vi]))
                    {
                        PrsLnbs.FilledDataElrs[vi] = CommonData.MappedElrParts[PrsLnbs.FilledDataElrs[vi]];
                    }
                }
            }
            // For each full-view ELR, the first sheet group in _ShtAlts that contains it
            // contributes all of its sheets, and collected names not yet listed are appended, so
            // alternates of a full-view sheet become full-view too. Example: list S1 with a group
            // S1, S1b gives S1, S1b.
            List<string> lstAlter = null;
            if (PrsLnbs.HasFullViewComment)
            {
                lstAlter = new List<string>();
                foreach (var strfv in PrsLnbs.FullViewElrs)
                {
                    foreach (var Shtfv in CommonData._ShtAlts)
                    {
                        if (Shtfv.AlternateSheets.Contains(strfv))
                        {
                            foreach (var gLis in Shtfv.AlternateSheets)
                            {
                                if (!lstAlter.Contains(gLis))
                                {
                                    lstAlter.Add(gLis);
                                }
                            }
                            break;
                        }
                    }
                }
                foreach (var strfv in lstAlter)
                {
                    if (!PrsLnbs.FullViewElrs.Contains(strfv))
                    {
                        PrsLnbs.FullViewElrs.Add(strfv);
                    }
                }
            }
            // Same widening for the filled-data list, collected into a fresh list.
            if (PrsLnbs.HasFillDataComment)
            {
                lstAlter = new List<string>();
                foreach (var strfv in PrsLnbs.FilledDataElrs)
                {
                    foreach (var Shtfv in CommonData._ShtAlts)
                    {
                        if (Shtfv.AlternateSheets.Contains(strfv))
                        {
                            foreach (var gLis in Shtfv.AlternateSheets)
                            {
                                if (!lstAlter.Contains(gLis))
                                {
                                    lstAlter.Add(gLis);
                                }
                            }
                            break;
                        }
                    }
                }
                foreach (var strfv in lstAlter)
                {
                    if (!PrsLnbs.FilledDataElrs.Contains(strfv))
                    {
                        PrsLnbs.FilledDataElrs.Add(strfv);
                    }
                }
            }
            lstAlter = null;
        }

        /// <summary>
        /// False when nothing is loaded or the linkbase lacks a fill-data comment.
        /// </summary>
        public bool HasFillDataComment()
        {
            if (IsPresentationLoaded())
            {
                if (PrsLnbs.HasFillDataComment)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// False when nothing is loaded or the linkbase lacks a full-view comment.
        /// </summary>
        public bool HasFullViewComment()
        {
            if (IsPresentationLoaded())
            {
                if (PrsLnbs.HasFullViewComment)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
