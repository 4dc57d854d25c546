/*
 * Turns a loaded XBRL taxonomy into Windows Forms trees for the presentation, calculation and
 * definition links of one role each. It also loads the taxonomy, either synchronously in the
 * constructor or on a BackgroundWorker. The arc queries walk the static TaxonomyManaging._DTS,
 * while labels, element details, tuple data and calculation arcs come from the txm instance. Each
 * public Get...Tree method asks for the root arcs, merges roots that share a label, and hands each
 * root to a private recursive method. That method follows the arc's Children and fills a child
 * node completely before adding it to its parent. Presentation trees leave tuple concepts out and
 * return their child data through a ref list that each call rebuilds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;

namespace TaxonomyLoader.Render
{
    [Serializable]
    public class TaxonomyHelper
    {
        #region class TaxonomyHelper
        public static string language = "en";

        BackgroundWorker _bgw;
        string basePath;
        string uploadpath;
        private DateTime dt1;
        private DateTime dt2;

        /// <summary>
        /// Loads the whole taxonomy on the calling thread, with no proxy settings and no worker, so
        /// construction blocks until loading ends, and an exception the loading lets through
        /// escapes the constructor.
        /// </summary>
        public TaxonomyHelper(string basePath, string uploadpath)
        {
            this.basePath = basePath;
            this.uploadpath = uploadpath;
            TaxonomyLoading taxLoad = new TaxonomyLoading(basePath, null, null);
            taxLoad.LoadEntireTaxonomy(uploadpath, true, true,false);
        }


        /// <summary>
        /// Carries LoadTaxonomy's arguments to the worker thread as the single object that
        /// RunWorkerAsync accepts and DoWork reads back from e.Argument.
        /// </summary>
        private class DoTaxonomyWorkArgs
        {
            public string entryPath;
            public string downloadTaxonomyFolder;
            public ProxySettings prx;
            public bool LoadAllLinkbases;
        }
        /// <summary>
        /// Returns as soon as the worker starts, and the caller learns that loading has ended only
        /// through _bgw_RunWorkerCompleted; each call creates a new worker and overwrites _bgw and
        /// dt1.
        /// </summary>
        public void LoadTaxonomy(string entryPath, string downloadTaxonomyFolder, ProxySettings prxSet, bool LoadAllLinkbases)
        {
            #region Assign data to DoTaxonomyWorkArgs and use it in DoWork event
            DoTaxonomyWorkArgs args = new DoTaxonomyWorkArgs()
            {
                entryPath = entryPath,
                downloadTaxonomyFolder = downloadTaxonomyFolder,
                prx = prxSet,
                LoadAllLinkbases = LoadAllLinkbases
            };
            #endregion
            _bgw = new BackgroundWorker();
            _bgw.DoWork += new DoWorkEventHandler(_bgw_DoWork);
            // Must be true for any ReportProgress call on this worker, which is handed to
            // TaxonomyLoading in DoWork; BackgroundWorker otherwise rejects such calls with
            // InvalidOperationException.
            _bgw.WorkerReportsProgress = true;
            _bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_bgw_RunWorkerCompleted);
            _bgw.ProgressChanged += new ProgressChangedEventHandler(_bgw_ProgressChanged);

            // Start time for the elapsed-seconds line printed on completion.
            dt1 = DateTime.Now;
            _bgw.RunWorkerAsync(args);
        }

        /// <summary>
        /// Runs on a thread-pool thread, not the UI thread, and passes the worker itself to
        /// TaxonomyLoading so the loader has access to it.
        /// </summary>
        void _bgw_DoWork(object sender, DoWorkEventArgs e)
        {

            DoTaxonomyWorkArgs args = (DoTaxonomyWorkArgs)e.Argument;
            TaxonomyLoading taxLoad = new TaxonomyLoading(args.downloadTaxonomyFolder, args.prx, _bgw);
            taxLoad.LoadEntireTaxonomy(args.entryPath, args.LoadAllLinkbases, true, false);
            // The completion handler reads only e.Error, never this value.
            e.Result = 0;
        }
        void _bgw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            Debug.Print("bgw -ProgressChanged");
        }
        /// <summary>
        /// Runs on the synchronization context of the thread that called RunWorkerAsync, so a
        /// MessageBox can be shown here; e.Error holds any exception thrown out of DoWork, and it
        /// is shown, not rethrown.
        /// </summary>
        void _bgw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            dt2 = DateTime.Now;
            if (e.Error != null)
                MessageBox.Show(e.Error.Message);
            // Math.Round uses banker's rounding by default, so 12.6 s prints 13 and 12.5 s prints
            // 12.
            Debug.Print("Taxonomy loaded in " + Math.Round(TimeSpan.FromTicks(dt2.Ticks - dt1.Ticks).TotalSeconds) + " seconds");
        }

        /// <summary>
        /// Returns an unattached root node whose text is the role URI, with one child per distinct
        /// top concept; tpls receives the tuple child data met on the way, in visiting order.
        /// </summary>
        public TreeNode GetPresentationTree(string prsLink, ref List<TupleChildData> tpls)
        {
            this.prsLink = prsLink;
            TreeNode tn1 = new TreeNode();
            tn1.Text = prsLink;
            // A fresh list on every call, so tuple data from an earlier tree never ends up in this
            // one.
            tplChildForPrsLink = new List<TupleChildData>();
            // An empty from asks only for root arcs, whose source concept is not the target of any
            // other arc in the link.
            List<PresentationArc> prArcs = GetPresentationArcs(prsLink, "");
            foreach (var item in prArcs)
            {
                TreeNode tn2 = new TreeNode();
                SetDefCalLabelArc(ref tn2, item.ToHref, "http://www.xbrl.org/2003/role/label"); // the readers' root arc: FromHref null, ToHref the top concept
                tn2.Tag = item;
                // Roots are matched by displayed text, so a concept reached by two root arcs shows
                // once and both arcs' children land under the first node; two different concepts
                // with equal labels merge the same way.
                bool unique = true;
                foreach (TreeNode tNode in tn1.Nodes)
                {
                    if (tNode.Text == tn2.Text)
                    {
                        tn2 = tNode;  //  if 2 nodes are identical, only the tncild will be added in the next line
                        unique = false;
                        break;
                    }
                }
                if (unique) tn1.Nodes.Add(tn2);
                // Children come from the arc's own prepared Children list rather than from a new
                // query of the linkbases.
                foreach (PresentationArc child in item.Children) GetPresentationTreeRecursive(child, ref tn2);
            }
            tpls = tplChildForPrsLink;
            return tn1;
        }

        private string prsLink;
        private string calLink;
        private string dfLink;

        /// <summary>
        /// Supplies labels, element details, tuple data and calculation arcs for every tree this
        /// helper builds.
        /// </summary>
        private TaxonomyManaging txm = new TaxonomyManaging();

        /// <summary>
        /// Filled by GetPresentationTreeRecursive during one GetPresentationTree call; null until
        /// the first such call.
        /// </summary>
        private List<TupleChildData> tplChildForPrsLink = null;
        
        /// <summary>
        /// Gathers arcs from every presentation link with the given role across all loaded
        /// linkbases. For example, arcs A→B, B→C and A→D give A→B and A→D for an empty from,
        /// because B is the target of A→B; from = B gives B→C.
        /// </summary>
        public List<PresentationArc> GetPresentationArcs(string prsLink, string from)
        {
            List<PresentationArc> prsArcs = new List<PresentationArc>();
            foreach (PresentationLinkbase presLB in TaxonomyManaging._DTS.PresentationLinkbases)
            {
                foreach (PresentationLink presLink in presLB.PresentationLinks)
                {
                    if (presLink.Role == prsLink)
                    {
                        foreach (PresentationArc presArc in presLink.PresArcs)
                        {
                            // The inner scan over the same link's arcs makes root selection
                            // quadratic in the number of arcs per link.
                            if (from == "") //get the first element(where href and from doesnt match any other href in the presarcs)
                            {
                                bool unique = true;
                                foreach (PresentationArc item in presLink.PresArcs)
                                {
                                    if (item.ToHref == presArc.FromHref)
                                    {
                                        unique = false;
                                        break;
                                    }
                                }
                                if (unique) prsArcs.Add(presArc);
                                continue;
                            }
                            if (presArc.FromHref == from)
                            {
                                prsArcs.Add(presArc);
                            }
                        }
                        // Runs after each matching link, so arcs gathered from several links with
                        // this role end up in one order set by PresentationArc's default comparer.
                        prsArcs.Sort();
                        continue;
                    }
                }
            }
            return prsArcs;
        }

        /// <summary>
        /// A tuple concept gets no node at all: its child data goes to tplChildForPrsLink, and its
        /// children are not visited.
        /// </summary>
        private void GetPresentationTreeRecursive(PresentationArc prArc, ref TreeNode trn)
        {
            TreeNode trn2 = new TreeNode();
            // Uses the arc's preferred label role, so the same concept can read differently in
            // different branches; root nodes use the standard label.
            SetDefCalLabelArc(ref trn2, prArc.ToHref, prArc.PreferredLabel);
            trn2.Tag = prArc;
            XsdElement xe = txm.GetElementDetailByHref(prArc.ToHref);
            if (xe.SubstitutionGroup == "http://www.xbrl.org/2003/instance:tuple")
            {
                tplChildForPrsLink.Add(txm.GetTupleChildDataByHref(prArc.ToHref));
            }
            else
            {
                List<PresentationArc> pa = prArc.Children;
                foreach (PresentationArc item in pa)
                {
                    GetPresentationTreeRecursive(item, ref trn2);
                }
                // Added only after its subtree is filled, so siblings keep the order of the
                // parent's Children list.
                trn.Nodes.Add(trn2);
            }
        }

        /// <summary>
        /// Builds the calculation tree in the same shape as the presentation tree, but every node
        /// uses the standard label and tuples get no special handling; a null arc list yields a
        /// root with no children.
        /// </summary>
        public TreeNode GetCalculationTree(string calLink)
        {
            this.calLink = calLink;
            TreeNode trn = new TreeNode();
            trn.Text = calLink;

            List<CalculationArc> caArcs = txm.GetCalculationArcs(calLink) ?? new List<CalculationArc>();
            foreach (var item in caArcs)
            {
                TreeNode tn2 = new TreeNode();
                SetDefCalLabelArc(ref tn2, item.ToHref, "http://www.xbrl.org/2003/role/label");
                tn2.Tag = item;
                bool unique = true;
                foreach (TreeNode tNode in trn.Nodes)
                {
                    if (tNode.Text == tn2.Text)
                    {
                        tn2 = tNode;  //  if 2 nodes are identical, only the tncild will be added in the next line
                        unique = false;
                        break;
                    }
                }
                if (unique) trn.Nodes.Add(tn2);
                foreach (CalculationArc child in item.Children) GetCalculationTreeRecursive(child, ref tn2);
            }
            return trn;        
        }

        private void GetCalculationTreeRecursive(CalculationArc calArc, ref TreeNode trn)
        {
            TreeNode tn = new TreeNode();
            SetDefCalLabelArc(ref tn, calArc.ToHref, "http://www.xbrl.org/2003/role/label");
            tn.Tag = calArc;
            List<CalculationArc> tmpCalArcs = calArc.Children;
            foreach (var item in tmpCalArcs)
            {
                GetCalculationTreeRecursive(item, ref tn);
            }
            trn.Nodes.Add(tn);
        }

        /// <summary>
        /// Same shape as the calculation tree, fed by the local GetDefinitionArcs root query and by
        /// each arc's Children list.
        /// </summary>
        public TreeNode GetDefinitionTree(string dfLink)
        {
            this.dfLink = dfLink;
            TreeNode trn = new TreeNode();
            trn.Text = dfLink;
            List<DefinitionArc> dfArcs = GetDefinitionArcs(dfLink, "");
            foreach (var item in dfArcs)
            {
                TreeNode tn2 = new TreeNode();
                SetDefCalLabelArc(ref tn2, item.ToHref, "http://www.xbrl.org/2003/role/label");
                tn2.Tag = item;
                bool unique = true;
                foreach (TreeNode tNode in trn.Nodes)
                {
                    if (tNode.Text == tn2.Text)
                    {
                        tn2 = tNode;  //  if 2 nodes are identical, only the tncild will be added in the next line
                        unique = false;
                        break;
                    }
                }
                if(unique)trn.Nodes.Add(tn2);
                foreach (DefinitionArc child in item.Children) GetDefinitionTreeRecursive(child, ref tn2);
            }
            return trn;
        }

        /// <summary>
        /// Uses the same root and child selection as GetPresentationArcs over the definition
        /// linkbases, but does not sort, so arcs keep the order of linkbases, links and arcs as
        /// loaded.
        /// </summary>
        public List<DefinitionArc> GetDefinitionArcs(string dfLink, string from)
        {
            List<DefinitionArc> dfArcs = new List<DefinitionArc>();
            foreach (DefinitionLinkbase defLB in TaxonomyManaging._DTS.DefinitionLinkbases)
            {
                foreach (DefinitionLink defLink in defLB.DefinitionLinks)
                {
                    if (defLink.Role == dfLink)
                    {
                        foreach (DefinitionArc defArc in defLink.DefArcs)
                        {
                            if (from == "") //get the first element(where href and from doesnt match any other href in the prearcs)
                            {
                                bool unique = true;
                                foreach (DefinitionArc item in defLink.DefArcs)
                                {
                                    if (item.ToHref == defArc.FromHref)
                                    {
                                        unique = false;
                                        break;
                                    }
                                }
                                if (unique) dfArcs.Add(defArc);
                                continue;
                            }
                            if (defArc.FromHref == from)
                            {
                                dfArcs.Add(defArc);
                            }
                        }
                        continue;
                    }
                }
            }
            return dfArcs;
        }

        /// <summary>
        /// Children first, then the node is added to trn; definition arcs get no tuple check.
        /// </summary>
        private void GetDefinitionTreeRecursive(DefinitionArc dfArc, ref TreeNode trn)
        {
            TreeNode tn = new TreeNode();
            SetDefCalLabelArc(ref tn, dfArc.ToHref, "http://www.xbrl.org/2003/role/label");
            tn.Tag = dfArc;
            List<DefinitionArc> tmpDfArcs = dfArc.Children;
            foreach (var item in tmpDfArcs)
            {
                GetDefinitionTreeRecursive(item, ref tn);
            }
            trn.Nodes.Add(tn);
        }

        /// <summary>
        /// Falls back to the href when the lookup gives an empty string, so a concept with no label
        /// for that role still shows an identifier.
        /// </summary>
        private void SetDefCalLabelArc(ref TreeNode trn3, string href, string labelRole)
        {
            trn3.Text = txm.GetLabelValue(href, labelRole);
            if (trn3.Text == "")
                trn3.Text = href;
        }
        /// <summary>
        /// GenNode overload: the label, or the href when the label is empty, goes into
        /// PresentationLink.
        /// </summary>
        private void SetDefCalLabelArc(ref GenNode trn3, string href, string labelRole)
        {
            trn3.PresentationLink = txm.GetLabelValue(href, labelRole);
            if (trn3.PresentationLink == "")
                trn3.PresentationLink = href;
        }
        
        
        #endregion
    }
}
