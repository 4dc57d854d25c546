/*
 * Loads an XBRL taxonomy and turns it into WinForms tree nodes for a viewer. LoadTaxonomyViewer
 * asks for a schema file when no taxonomy is loaded yet, saves the path to the project config and
 * loads it. It then opens the viewer form once TaxonomyManaging._DTS is set. Loading passes its
 * arguments through the weargs field to a parameterless delegate run under a BackgroundForm.
 * Package-mode startup runs afterwards. The Get*Tree methods walk presentation, calculation,
 * definition and tuple data recursively. Each node's Tag is its arc or tuple data. They share the
 * isDimensionChild flag, and GetImportTree shares the importPath list as a guard against import
 * cycles.
 */
using TaxonomyLoader;
using TaxonomyLoader.Events;
using System;
using System.Collections.Generic;

using System.Windows.Forms;
using braroMex.braroMexCore.UI.Forms;
using braroMex.braroMexCore.Classes;
using System.ComponentModel;


namespace braroMex.braroMexCore.Classes
{
    class TaxonomyHelper
    {
        /// <summary>
        /// Progress window updated by the BackgroundWorker handlers and closed in btt. It must be
        /// set before those handlers fire.
        /// </summary>
        private braroMex.braroMexCore.UI.Forms.ListProgress prgrs;
        private BackgroundWorker _bgw;
        /// <summary>
        /// Load arguments stored by LoadTaxonomy so that LocalLoadTaxonomy, which takes no
        /// parameters, can read them.
        /// </summary>
        private DoTaxonomyWorkArgs weargs;

        private TaxonomyManaging txm = new TaxonomyManaging();
        private List<string> importPath = new List<string>();
        /// <summary>
        /// Base font for GetImportTree's bold nodes. It must be assigned before GetImportTree is
        /// called, because that method builds a bold copy of this font.
        /// </summary>
        public static System.Drawing.Font m_font;
        public void LoadTaxonomyViewer()
        {
                // The file dialog only appears when no taxonomy is loaded. An already loaded
                // taxonomy goes straight to the viewer.
                if (TaxonomyLoader.TaxonomyManaging._DTS == null)
                {
                    System.Windows.Forms.OpenFileDialog _ofd = new System.Windows.Forms.OpenFileDialog();
                    _ofd.Title = "Please select a XBRL schema file";
                    _ofd.Filter = "(Schema Files)|*.xsd";

                    DialogResult dio = _ofd.ShowDialog();

                    if (dio == System.Windows.Forms.DialogResult.OK)
                    {
                        string _path = _ofd.FileName;
                        // The chosen path is written to the project config before loading starts,
                        // so it is saved even if loading then fails.
                        CommonData._PROJECTCONFIG.TaxonomyPath = _path;
                        CommonData._PROJECTCONFIG.WriteProjectConfig();
                        // A fresh helper is used for the load, so its weargs and other fields stay
                        // separate from this instance.
                        TaxonomyHelper p = new TaxonomyHelper();
                        p.LoadTaxonomy(_path, CommonData.GetPath("Download"), null, true);

                    }
                    else
                        System.Windows.Forms.MessageBox.Show("NO Taxonomy Loaded !!");
                }
                // This is checked again after the load attempt. If the dialog was cancelled, or
                // the load left _DTS null, no viewer is shown.
                if (TaxonomyLoader.TaxonomyManaging._DTS != null)
                {
                    braroMex.braroMexCore.UI.Forms.TaxonomyViewerForm frm = 
                        braroMex.braroMexCore.UI.Forms.TaxonomyViewerForm.GetTaxonomyViewerForm();
                    frm.Show();
                    frm.Activate();
                }
            
            
        }

        public void LoadTaxonomy(string entryPath, string downloadTaxonomyFolder, ProxySettings prxSet, bool LoadAllLinkbases)
        {
            this.weargs = new DoTaxonomyWorkArgs { entryPath = entryPath, downloadTaxonomyFolder = downloadTaxonomyFolder, prx = prxSet, LoadAllLinkbases = LoadAllLinkbases };
            // The delegate takes no arguments, which is why weargs has to be set on the line above
            // before the form starts.
            BackgroundForm ldf = new BackgroundForm(new BackgroundForm.VoidDelegate(this.LocalLoadTaxonomy), "Loading Taxonomy, please wait");
            ldf.RunBackgroundForm();
            // Package-mode startup runs after RunBackgroundForm returns, on the thread that called
            // LoadTaxonomy.
            this.DoWorkAfterComplete();
        }

        private void LocalLoadTaxonomy()
        {

             TaxonomyLoading tXml = new TaxonomyLoading(weargs.downloadTaxonomyFolder,weargs.prx,_bgw);
             tXml.LoadEntireTaxonomy(weargs.entryPath, weargs.LoadAllLinkbases, true, false);
             // Closes the waiting form itself after LoadEntireTaxonomy returns, because the load
             // runs inside the form's delegate.
             BackgroundForm.CloseBackgroundForm();
            
        }

        private void _bgw_DoWork(object sender, DoWorkEventArgs e)
        {
            // The arguments come from e.Argument here, not from weargs. Whoever starts the worker
            // must pass a DoTaxonomyWorkArgs.
            DoTaxonomyWorkArgs args = e.Argument as DoTaxonomyWorkArgs;
            TaxonomyLoading tXml = new TaxonomyLoading(args.downloadTaxonomyFolder, args.prx, this._bgw);
            tXml.LoadEntireTaxonomy(args.entryPath, args.LoadAllLinkbases, true, false);
            // A result of 0 is what RunWorkerCompleted tests before it continues to btt.
            e.Result = 0;
        }

        private void _bgw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            string standardMsg = e.UserState as string;
            // Each progress message gets a local-time prefix in square brackets, for example
            // "[10:15:02 AM] message", depending on the current culture.
            prgrs.UpdateMethod("[" + DateTime.Now.ToLongTimeString() + "] " + standardMsg);
        }

        private void _bgw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The progress window is allowed to close whatever the result is, and before btt runs.
            ListProgress.CanClose = true;
            if ((int)e.Result == 0)
            {
                // Invoke runs btt on the progress window's UI thread, since completion handlers
                // can fire off that thread.
                prgrs.Invoke(new Action(btt));
            }
        }

        private void btt()
        {
            // Runs the post-load work under a second waiting form, then closes the progress window
            // and forces a garbage collection to free memory held from the load.
            BackgroundForm ff = new BackgroundForm(new BackgroundForm.VoidDelegate(this.DoWorkAfterComplete), "Loading Taxonomy Viewer, please wait");
            ff.RunBackgroundForm();
            prgrs.Close();
            GC.Collect();
        }
        public class DoTaxonomyWorkArgs
        {
            public string entryPath { get; set; }
            public string downloadTaxonomyFolder { get; set; }
            public ProxySettings prx { get; set; }
            public bool LoadAllLinkbases { get; set; }
        }

        private void DoWorkAfterComplete()
        {
            try
            {
              // Startup only runs when the project mode is exactly "Package". Any exception it
              // throws, or that comes from reading the config, is caught and dropped, so the
              // caller carries on as if it succeeded.
              if(CommonData._PROJECTCONFIG.ProjectMode==ProjectModeKeys.Package)
              {
                  Startup stp = new Startup();
                  stp.DoPackageStartup();
              }
            }
            catch {}
            
        }

        public class TreeviewItemColor
        {
            /// <summary>
            /// Background colours picked by SetItemColor for each kind of taxonomy element.
            /// </summary>
            public static System.Drawing.Color LineItem = System.Drawing.Color.LightCyan;
            public static System.Drawing.Color Dimension = System.Drawing.Color.LightYellow;
            public static System.Drawing.Color Domain = System.Drawing.Color.LightGreen;
            public static System.Drawing.Color HycItem = System.Drawing.Color.LightCoral;
            public static System.Drawing.Color AbsPrEl = System.Drawing.Color.AliceBlue;
            public static System.Drawing.Color TplItm = System.Drawing.Color.LightGoldenrodYellow;
        }

        /// <summary>
        /// Set true while the recursive builders are inside the subtree of a dimensionItem element.
        /// SetItemColor reads it to tell domain members from other abstract items.
        /// </summary>
        private bool isDimensionChild = false;

        public System.Windows.Forms.TreeNode GetPresentationTree(string prsLink)
        {
            TreeNode tr1 = new TreeNode();
            tr1.Text = prsLink;

            // The root node's text is the link role. Each top-level arc of that role becomes a
            // child of it.
            List<PresentationArc> prLst = txm.GetPresentationArcs(prsLink);
            // Reset before walking, so a flag left over from an earlier build cannot colour this
            // tree.
            isDimensionChild = false;
            foreach (PresentationArc prArc in prLst)
            {
                GetPresentationTreeRecursive(prArc, ref tr1);
            }

            return tr1;
        }

        private void GetPresentationTreeRecursive(PresentationArc prArc, ref TreeNode trn)
        {
            TreeNode trn1 = new TreeNode();
            // Uses the arc's preferred label role, so the same element can show different text
            // under different parents. The calculation and definition builders always use the
            // standard label role.
            trn1.Text = txm.GetLabelValue(prArc.ToHref, prArc.PreferredLabel);
            trn1.Tag = prArc;

            XsdElement xsdEl = txm.GetElementDetailByHref(prArc.ToHref);
            // The flag is raised before the children are visited and lowered after them. It is
            // therefore true only for descendants of a dimension element.
            if (xsdEl.SubstitutionGroup == "http://xbrl.org/2005/xbrldt:dimensionItem")
                isDimensionChild = true;
            foreach (PresentationArc prv in prArc.Children)
            {
                GetPresentationTreeRecursive(prv, ref trn1);
            }
            if (xsdEl.SubstitutionGroup == "http://xbrl.org/2005/xbrldt:dimensionItem")
                isDimensionChild = false;
            // Each node is attached to its parent only after its own subtree is complete, so
            // children appear in arc order.
            trn.Nodes.Add(trn1);
        }

        public System.Windows.Forms.TreeNode GetCalculationTree(string calLink)
        {
            TreeNode tr1 = new TreeNode();
            tr1.Text = calLink;

            List<CalculationArc> calLst = txm.GetCalculationArcs(calLink);
            foreach (CalculationArc calArc in calLst)
            {
                GetCalculationTreeRecursive(calArc, ref tr1);
            }

            return tr1;
        }

        private void GetCalculationTreeRecursive(CalculationArc calArc, ref TreeNode trn)
        {
            TreeNode trn1 = new TreeNode();
            // Calculation nodes always show the standard label, whatever label role the arc names.
            trn1.Text = txm.GetLabelValue(calArc.ToHref, "http://www.xbrl.org/2003/role/label");
            trn1.Tag = calArc;
            XsdElement xsdEl = txm.GetElementDetailByHref(calArc.ToHref);
            if (xsdEl.SubstitutionGroup == "http://xbrl.org/2005/xbrldt:dimensionItem")
                isDimensionChild = true;
            foreach (CalculationArc prv in calArc.Children)
            {
                GetCalculationTreeRecursive(prv, ref trn1);
            }
            if (xsdEl.SubstitutionGroup == "http://xbrl.org/2005/xbrldt:dimensionItem")
                isDimensionChild = false;
            trn.Nodes.Add(trn1);
        }


        public System.Windows.Forms.TreeNode GetDefinitionTree(string dfLink)
        {
            TreeNode tr1 = new TreeNode();
            tr1.Text = dfLink;

            // Walks the definition arcs of the given role in the same way as the calculation tree.
            // It also tracks dimension subtrees through isDimensionChild.
            List<DefinitionArc> calLst = txm.GetDefinitionArcs(dfLink);
            foreach (DefinitionArc calArc in calLst)
            {
                GetDefinitionTreeRecursive(calArc, ref tr1);
            }

            return tr1;
        }

        private void GetDefinitionTreeRecursive(DefinitionArc dfArc, ref TreeNode trn)
        {
            TreeNode trn1 = new TreeNode();
            trn1.Text = txm.GetLabelValue(dfArc.ToHref, "http://www.xbrl.org/2003/role/label");
            trn1.Tag = dfArc;

            XsdElement xsdEl = txm.GetElementDetailByHref(dfArc.ToHref);
            if (xsdEl.SubstitutionGroup == "http://xbrl.org/2005/xbrldt:dimensionItem")
                isDimensionChild = true;
            
            foreach (DefinitionArc prv in dfArc.Children)
            {
                GetDefinitionTreeRecursive(prv, ref trn1);
            }
            if (xsdEl.SubstitutionGroup == "http://xbrl.org/2005/xbrldt:dimensionItem")
                isDimensionChild = false;
            trn.Nodes.Add(trn1);
        }

        /// <summary>
        /// The checks are tested in order and the first match wins. For example, an abstract
        /// instance:item with isDimensionChild true gets Domain (LightGreen), but with the flag
        /// false gets AbsPrEl (AliceBlue). An element whose substitution group matches none of the
        /// checks keeps its default background.
        /// </summary>
        private void SetItemColor(ref TreeNode trn1, ref XsdElement xsdEl)
        {
            if (xsdEl.SubstitutionGroup == "http://www.xbrl.org/2003/instance:item" && xsdEl.IsAbstract==false)
            {
                trn1.BackColor = TreeviewItemColor.LineItem;
            }
            else if (xsdEl.SubstitutionGroup == "http://www.xbrl.org/2003/instance:item" && xsdEl.IsAbstract == true && isDimensionChild == false)
            {
                trn1.BackColor = TreeviewItemColor.AbsPrEl;
            }
            else if (xsdEl.SubstitutionGroup == "http://www.xbrl.org/2003/instance:item" && xsdEl.IsAbstract == true && isDimensionChild == true)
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

        }

        /// <summary>
        /// The argument is used only as the root text. The tuple tree is always built from the
        /// loaded taxonomy's TplData, so _DTS must be loaded first.
        /// </summary>
        public System.Windows.Forms.TreeNode GetTupleTree(string prsLink)
        {
            TreeNode tr1 = new TreeNode();
            tr1.Text = prsLink;

            List<TupleChildData> prLst = TaxonomyLoader.TaxonomyManaging._DTS.TplData;
            foreach (TupleChildData prArc in prLst)
            {
                GetTupleTreeRecursive(prArc, ref tr1);
            }

            return tr1;
        }

        private void GetTupleTreeRecursive(TupleChildData element, ref TreeNode trn)
        {
            // An entry with no ParentElement is skipped along with its whole TupleChild subtree.
            if (element.ParentElement!=null)
            {
                TreeNode trn1 = new TreeNode();
                trn1.Text = element.ParentElement.Name;
                trn1.Tag = element;

                // A null TupleChild list is treated as a leaf.
                if (element.TupleChild != null)
                    foreach (TupleChildData prv in element.TupleChild)
                    {
                        GetTupleTreeRecursive(prv, ref trn1);
                    }
                trn.Nodes.Add(trn1);
            }
        }

        public System.Windows.Forms.TreeNode GetImportTree(string txPath)
        {
            // A new bold font is created on every call, including the recursive ones, and it is
            // based on the static m_font.
            System.Drawing.Font ff=new System.Drawing.Font(TaxonomyHelper.m_font, System.Drawing.FontStyle.Bold);
            TreeNode trn1 = new TreeNode();
            trn1.Text = txPath;
            trn1.NodeFont = ff;
            // importPath holds only the chain of schemas being expanded right now. If A imports B
            // and B imports A, the inner A comes back as a bare bold node with no children, which
            // stops the recursion.
            if (importPath.Contains(txPath))
                return trn1;
            importPath.Add(txPath);
            
            // If several loaded schemas share this file name, each one adds its own "Linkbases"
            // and "Imports" groups under the same node.
            foreach (XsdSchema xsd in TaxonomyLoader.TaxonomyManaging._DTS.XsdSchemas)
            {
                if (xsd.FileName == txPath)
                {
                    TreeNode trlnk = new TreeNode("Linkbases");
                    foreach (LinkbaseRef lbref in xsd.LinkbaseRefs)
                    {
                        TreeNode trlnk1 = new TreeNode();
                        trlnk1.Text = lbref.Href;
                        trlnk.Nodes.Add(trlnk1);
                    }
                    trn1.Nodes.Add(trlnk);

                    TreeNode trimp = new System.Windows.Forms.TreeNode("Imports");
                    foreach (Import imp in xsd.Imports)
                    {
                        // Each import is resolved by namespace to a schema file name and expanded
                        // recursively. Expansion depends on that name matching an
                        // XsdSchema.FileName.
                        string hf = txm.GetSchemaFileNameByNamespace(imp.ImpNs);
                        TreeNode tree = GetImportTree(hf);
                        tree.NodeFont = ff;
                        if (tree != null)
                            trimp.Nodes.Add(tree);
                    }
                    trn1.Nodes.Add(trimp);
                }
            }
            // The path is removed once this level finishes, so the same schema can still be fully
            // expanded under a different branch.
            importPath.Remove(txPath);
            return trn1;
        }
    }
}
