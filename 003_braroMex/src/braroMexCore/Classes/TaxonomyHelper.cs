/*
 * Loads an XBRL taxonomy behind progress forms and turns its linkbases and schemas into WinForms
 * TreeNode views. LoadTaxonomyViewer asks for a schema when no taxonomy set is loaded, saves the
 * path to the project config and calls LoadTaxonomy. LoadTaxonomy stores the arguments in weargs,
 * then runs LocalLoadTaxonomy and DoWorkAfterComplete, each under its own BackgroundForm that the
 * worker closes when it finishes. Each tree builder turns every arc into a node, labels it and
 * looks up its element through TaxonomyManaging, tags it with the arc and colours it in
 * SetItemColor. The isDimensionChild field records whether the recursion is currently beneath a
 * dimension. GetImportTree uses the importPath list to stop at schemas already open on its
 * recursion path.
 */
using System;
using System.Collections.Generic;
using TaxonomyLoader;
using System.ComponentModel;
using braroMex.braroMexCore.UI.Forms;
using System.Windows.Forms;
using System.Drawing;

namespace braroMex.braroMexCore.Classes
{
    class TaxonomyHelper
    {

        #region Data members
        /// <summary>
        /// Progress list that the BackgroundWorker handlers append timestamped messages to and
        /// close once loading succeeds.
        /// </summary>
        private ListProgress prgrs;
        private TaxonomyManaging txm = new TaxonomyManaging();
        /// <summary>
        /// Schema paths on the current GetImportTree recursion path: each is added on entry and
        /// removed on exit.
        /// </summary>
        private List<string> importPath = new List<string>();
        
        /// <summary>
        /// Passed to every TaxonomyLoading created here; its handlers below take the load arguments
        /// from DoWorkEventArgs rather than from weargs.
        /// </summary>
        private BackgroundWorker _bgw;

        /// <summary>
        /// Shared base font; GetImportTree derives the bold font for schema nodes from it.
        /// </summary>
        public static System.Drawing.Font m_font;
        
        /// <summary>
        /// Work arguments passed to Background thread
        /// </summary>
        public class DoTaxonomyWorkArgs
        {
            #region Properties
            public string entryPath {get;set;}
            public string downloadTaxonomyFolder { get; set; }
            public ProxySettings prx { get; set; }
            public bool LoadAllLinkbases { get; set; }
            #endregion
        }
        /// <summary>
        /// Set by LoadTaxonomy before the loading form starts, because LocalLoadTaxonomy takes no
        /// parameters and reads its arguments from here.
        /// </summary>
        private DoTaxonomyWorkArgs weargs;
        
        /// <summary>
        /// Defines treeview node color.
        /// </summary>
        public class TreeviewItemColor
        {
            /// <summary>
            /// These are mutable static fields, so changing one recolours every tree built
            /// afterwards.
            /// </summary>
            public static System.Drawing.Color LineItem = System.Drawing.Color.LightCyan;
            public static System.Drawing.Color Dimension = System.Drawing.Color.LightYellow;
            public static System.Drawing.Color Domain = System.Drawing.Color.LightGreen;
            public static System.Drawing.Color HycItem = System.Drawing.Color.LightCoral;
            public static System.Drawing.Color AbsPrEl = System.Drawing.Color.AliceBlue;
            public static System.Drawing.Color TplItm = System.Drawing.Color.LightGoldenrodYellow;
        }
        #endregion


        #region Load method
        
        /// <summary>
        /// Open taxonomy viewer and show taxonomy elements
        /// </summary>
        public void LoadTaxonomyViewer()
        {

            #region user select schema

            // Prompts only when no taxonomy set is loaded; otherwise it goes straight to showing
            // the viewer.
            if (TaxonomyManaging._DTS == null)
            {

                OpenFileDialog fr = new OpenFileDialog();
                fr.Title = "Please select a XBRL schema file";
                fr.Filter = "(Schema Files)|*.xsd";

                DialogResult result = fr.ShowDialog();
                if (result == DialogResult.OK)
                {
                    string strSchemaFileName = fr.FileName;

                    // The chosen path is written to the project config before loading starts.
                    CommonData._PROJECTCONFIG.TaxonomyPath = strSchemaFileName;
                    CommonData._PROJECTCONFIG.WriteProjectConfig();
                    TaxonomyHelper thp = new TaxonomyHelper();
                    // No proxy is passed, all linkbases are requested, and downloads go to the
                    // project's Download folder.
                    thp.LoadTaxonomy(strSchemaFileName, CommonData.GetPath("Download"), null, true);


                }
                else
                {
                    MessageBox.Show("NO Taxonomy Loaded !!");
                }
            }
            #endregion

            #region Show Taxonomyl viewer form
            // This is checked again rather than placed in an else. The viewer therefore also opens
            // right after a load above leaves a taxonomy set in place, while a cancelled dialog
            // leaves it null and nothing opens.
            if (TaxonomyManaging._DTS != null)
            {
                TaxonomyViewerForm txf = TaxonomyViewerForm.GetTaxonomyViewerForm();
                txf.Show();
                txf.Activate();
            }
            #endregion
            
       
        }

        /// <summary>
        /// Start taxonomy loading in background thread.
        /// </summary>
        /// <param name="entryPath">Schema file path</param>
        /// <param name="downloadTaxonomyFolder">the path to store downloaded taxonomies</param>
        /// <param name="prxSet">Proxy setting object</param>
        public void LoadTaxonomy(string entryPath, string downloadTaxonomyFolder, ProxySettings prxSet, bool LoadAllLinkbases)
        {

            this.weargs = new DoTaxonomyWorkArgs
            {
                entryPath = entryPath,
                downloadTaxonomyFolder = downloadTaxonomyFolder,
                prx = prxSet,
                LoadAllLinkbases = LoadAllLinkbases
            };

            // The loading step runs first and the template step second, in that order.
            BackgroundForm bf = new BackgroundForm(LocalLoadTaxonomy, "Loading taxonomy, please wait");
            bf.RunBackgroundForm();

            BackgroundForm bf2 = new BackgroundForm(DoWorkAfterComplete, "Generating templates, please wait");
            bf2.RunBackgroundForm();

        }

        private void LocalLoadTaxonomy()
        {
            TaxonomyLoading txl = new TaxonomyLoading(this.weargs.downloadTaxonomyFolder, this.weargs.prx,
                this._bgw);

            // The last two flags are fixed to true and false, here and in _bgw_DoWork alike.
            txl.LoadEntireTaxonomy(this.weargs.entryPath, this.weargs.LoadAllLinkbases, true, false);

            // The worker closes its own form, which ends the loading step.
            BackgroundForm.CloseBackgroundForm();


        }

        #region BackGround Thread Functions for downloading and loading

        private void _bgw_DoWork(object sender, DoWorkEventArgs e)
        {
            DoTaxonomyWorkArgs wargs = e.Argument as DoTaxonomyWorkArgs;


            TaxonomyLoading txl = new TaxonomyLoading(wargs.downloadTaxonomyFolder, wargs.prx,
                this._bgw);

            txl.LoadEntireTaxonomy(wargs.entryPath, wargs.LoadAllLinkbases, true, false);

            // A Result of 0 is what _bgw_RunWorkerCompleted checks before continuing with the
            // viewer.
            e.Result = 0;
        }

        private void _bgw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            string state = e.UserState as string;
            // Each message is prefixed with the current long time string in square brackets.
            prgrs.UpdateMethod("[" + System.DateTime.Now.ToLongTimeString() + "] " + state);
        }

        private void _bgw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

            // Lets the progress list close once the worker has finished, whatever the result.
            ListProgress.CanClose = true;

            if ((int)e.Result == 0)
            {
                // Invoke runs the follow-up on the thread that owns prgrs, the thread that creates
                // and shows the forms.
                prgrs.Invoke(new Action(() =>
                {
                    BackgroundForm bf = new BackgroundForm(DoWorkAfterComplete, "Loading Taxonomy Viewer, please wait");
                    bf.RunBackgroundForm();
                    prgrs.Close();
                    GC.Collect();
                }));

            }
        }
        #endregion

        private void DoWorkAfterComplete()
        {

            // The label is set here because this method also runs under a form that starts with a
            // different message.
            BackgroundForm.SetLabel("Generating templates, please wait");

            try
            {
                #region If user is clicking on LoadTaxonomy second time
                // The viewer is cleared before it is fetched and shown, so a repeated load goes
                // through this step first.
                TaxonomyViewerForm.ClearTaxonomyViewerForm();

                TaxonomyViewerForm txf = TaxonomyViewerForm.GetTaxonomyViewerForm();
                txf.Show();
                // In Package mode the viewer is shown, then hidden, and package startup runs
                // instead.
                if (CommonData._PROJECTCONFIG.ProjectMode == ProjectModeKeys.Package)
                {
                    txf.Hide();
                    Startup su = new Startup();
                    su.DoPackageStartup();
                }
                #endregion
            }
            catch { }

            // The empty catch above swallows failures from the viewer or the package startup, so
            // this close is still reached when they throw.
            BackgroundForm.CloseBackgroundForm();

        }
        #endregion


        /// <summary>
        /// Recursive method to generate and give presentation tree
        /// </summary>
        public TreeNode GetPresentationTree(string prsLink)
        {
            TreeNode root = new TreeNode();
            root.Text = prsLink;
            List<PresentationArc> lstPArcs = txm.GetPresentationArcs(prsLink);
            // Reset so that a flag left over from an earlier build cannot give this tree's
            // top-level abstract items the Domain colour.
            isDimensionChild = false;
            foreach (PresentationArc pr in lstPArcs)
            {
                GetPresentationTreeRecursive(pr, ref root);
            }
            return root;
        }
        bool isDimensionChild = false;
        private void GetPresentationTreeRecursive(PresentationArc prArc, ref TreeNode trn)
        {
            TreeNode trn1 = new TreeNode();

            // Presentation nodes use the arc's preferred label role, while the calculation and
            // definition builders always use the standard label role.
            trn1.Text = txm.GetLabelValue(prArc.ToHref, prArc.PreferredLabel);
            trn1.Tag = prArc;


            XsdElement xsdEl = txm.GetElementDetailByHref(prArc.ToHref);

            #region Set Item color
            SetItemColor(ref trn1, ref xsdEl);
            #endregion

            // The node is coloured before the flag is set, so a dimension keeps the Dimension
            // colour while abstract items beneath it get Domain. The flag is cleared after the
            // subtree is built.
            if (xsdEl.SubstitutionGroup == "http://xbrl.org/2005/xbrldt:dimensionItem") isDimensionChild = true;
            foreach (PresentationArc prArc1 in prArc.Children)
            {
                GetPresentationTreeRecursive(prArc1, ref trn1);
            }
            if (xsdEl.SubstitutionGroup == "http://xbrl.org/2005/xbrldt:dimensionItem") isDimensionChild = false;
            // A node is attached to its parent only after its own subtree is complete, and
            // siblings keep the order of the arcs.
            trn.Nodes.Add(trn1);
        }

        #region Calculation ! Definition
        /// <summary>
        /// Unlike GetPresentationTree, this does not reset isDimensionChild, so it starts from
        /// whatever value the field holds.
        /// </summary>
        public TreeNode GetCalculationTree(string calLink)
        {
            TreeNode root = new TreeNode();
            root.Text = calLink;
            List<CalculationArc> lstCArcs = txm.GetCalculationArcs(calLink);
            foreach (CalculationArc cl in lstCArcs)
            {
                GetCalculationTreeRecursive(cl, ref root);
            }
            return root;

        }

        private void GetCalculationTreeRecursive(CalculationArc calArc, ref TreeNode trn)
        {
            TreeNode trn1 = new TreeNode();
            trn1.Text = txm.GetLabelValue(calArc.ToHref, "http://www.xbrl.org/2003/role/label");
            trn1.Tag = calArc;

            XsdElement xsdEl = txm.GetElementDetailByHref(calArc.ToHref);

            #region Set Item color
            SetItemColor(ref trn1, ref xsdEl);
            #endregion

            if (xsdEl.SubstitutionGroup == "http://xbrl.org/2005/xbrldt:dimensionItem") isDimensionChild = true;
            foreach (CalculationArc cl in calArc.Children)
            {
                GetCalculationTreeRecursive(cl, ref trn1);
            }
            if (xsdEl.SubstitutionGroup == "http://xbrl.org/2005/xbrldt:dimensionItem") isDimensionChild = false;
            trn.Nodes.Add(trn1);
        }



        /// <summary>
        /// Builds the definition tree the same way as the calculation tree, with no reset of
        /// isDimensionChild.
        /// </summary>
        public TreeNode GetDefinitionTree(string dfLink)
        {
            TreeNode root = new TreeNode();
            root.Text = dfLink;
            List<DefinitionArc> lstDArcs = txm.GetDefinitionArcs(dfLink);
            foreach (DefinitionArc df in lstDArcs)
            {
                GetDefinitionTreeRecursive(df, ref root);
            }
            return root;
        }

        private void GetDefinitionTreeRecursive(DefinitionArc dfArc, ref TreeNode trn)
        {
            TreeNode trn1 = new TreeNode();
            trn1.Text = txm.GetLabelValue(dfArc.ToHref, "http://www.xbrl.org/2003/role/label");
            trn1.Tag = dfArc;

            XsdElement xsdEl = txm.GetElementDetailByHref(dfArc.ToHref);

            #region Set Item color
            SetItemColor(ref trn1, ref xsdEl);
            #endregion

            if (xsdEl.SubstitutionGroup == "http://xbrl.org/2005/xbrldt:dimensionItem") isDimensionChild = true;
            foreach (DefinitionArc df in dfArc.Children)
            {
                GetDefinitionTreeRecursive(df, ref trn1);
            }
            if (xsdEl.SubstitutionGroup == "http://xbrl.org/2005/xbrldt:dimensionItem") isDimensionChild = false;
            trn.Nodes.Add(trn1);
        }
        #endregion



        /// <summary>
        /// Branches are tried in order, so a non-abstract item is always a LineItem, even beneath a
        /// dimension. An abstract item becomes Domain or AbsPrEl depending on isDimensionChild, and
        /// elements of any other substitution group keep the default background.
        /// </summary>
        private void SetItemColor(ref TreeNode trn1, ref XsdElement xsdEl)
        {
            #region Color Scheme Based upon XBRL Syntax element type.
            if (xsdEl.SubstitutionGroup == "http://www.xbrl.org/2003/instance:item" && !xsdEl.IsAbstract)
            {
                trn1.BackColor = TreeviewItemColor.LineItem;
            }
            else if (xsdEl.SubstitutionGroup == "http://www.xbrl.org/2003/instance:item" && xsdEl.IsAbstract && !isDimensionChild)
            {
                trn1.BackColor = TreeviewItemColor.AbsPrEl;
            }
            else if (xsdEl.SubstitutionGroup == "http://www.xbrl.org/2003/instance:item" && xsdEl.IsAbstract && isDimensionChild)
            {
                trn1.BackColor = TreeviewItemColor.Domain;
            }
            else if (xsdEl.SubstitutionGroup == "http://xbrl.org/2005/xbrldt:hypercubeItem")
            {
                trn1.BackColor = TreeviewItemColor.HycItem;
            }
            else if (xsdEl.SubstitutionGroup == "http://xbrl.org/2005/xbrldt:dimensionItem")
            {
                trn1.BackColor = TreeviewItemColor.Dimension;
            }
            else if (xsdEl.SubstitutionGroup == "http://www.xbrl.org/2003/instance:tuple")
            {
                trn1.BackColor = TreeviewItemColor.TplItm;
            }
            #endregion
        }



        /// <summary>
        /// Recursive method to fetch tuple tree
        /// </summary>
        public TreeNode GetTupleTree(string prsLink)
        {
            TreeNode root = new TreeNode();
            root.Text = prsLink;
            // prsLink only names the root; the content always comes from the loaded set's tuple
            // data, so TaxonomyManaging._DTS has to be loaded.
            List<TupleChildData> lstPArcs = TaxonomyManaging._DTS.TplData;
            foreach (TupleChildData pr in lstPArcs)
            {
                GetTupleTreeRecursive(pr, ref root);
            }
            return root;

        }

        private void GetTupleTreeRecursive(TupleChildData element, ref TreeNode trn)
        {
            // An entry without a ParentElement is skipped along with its TupleChild list. For
            // example, a tuple T with children A and B becomes node T holding nodes A and B, each
            // tagged with its TupleChildData.
            if (element.ParentElement != null)
            {
                TreeNode trn1 = new TreeNode();
                trn1.Text = element.ParentElement.Name;
                trn1.Tag = element;
                if (element.TupleChild != null)
                {
                    foreach (TupleChildData ele in element.TupleChild)
                    {
                        GetTupleTreeRecursive(ele, ref trn1);
                    }
                }
                trn.Nodes.Add(trn1);
            }

        }



        /// <summary>
        /// Import tree data creation based upon schema file
        /// </summary>
        public TreeNode GetImportTree(string txPath)
        {
            // Bold form of m_font, applied to this schema node and again to each nested import
            // node.
            Font treeFont = new Font(TaxonomyHelper.m_font, System.Drawing.FontStyle.Bold);

            TreeNode trnMain = new TreeNode();
            trnMain.Text = txPath;

            trnMain.NodeFont = treeFont;

            // A path already on the recursion path comes back as a bare node with no children,
            // which stops import cycles. If A imports B and B imports A, the inner A appears
            // empty.
            if (importPath.Contains(txPath))
                return trnMain;
            importPath.Add(txPath);

            // Each schema whose FileName matches adds one Linkbases node listing every linkbase
            // href and one Imports node.
            foreach (XsdSchema sch in TaxonomyManaging._DTS.XsdSchemas)
            {
                if (sch.FileName == txPath)
                {
                    TreeNode trnLbs = new TreeNode("Linkbases");

                    foreach (LinkbaseRef lb in sch.LinkbaseRefs)
                    {

                        TreeNode trnLb = new TreeNode();
                        trnLb.Text = lb.Href;
                        trnLbs.Nodes.Add(trnLb);
                    }
                    trnMain.Nodes.Add(trnLbs);

                    TreeNode trnImps = new TreeNode("Imports");

                    foreach (Import imp in sch.Imports)
                    {
                        // Each import is resolved from its namespace to a schema file name and
                        // expanded recursively.
                        string impPath = txm.GetSchemaFileNameByNamespace(imp.ImpNs);
                        TreeNode trnImp = GetImportTree(impPath);
                        trnImp.NodeFont = treeFont;
                        if (trnImp != null)
                        {
                            trnImps.Nodes.Add(trnImp);
                        }
                    }

                    trnMain.Nodes.Add(trnImps);
                }
            }
            // Removing the path on exit lets the same schema appear in full under separate
            // branches; only its own descendants are blocked from reopening it.
            importPath.Remove(txPath);
            return trnMain;
        }


    }
}
