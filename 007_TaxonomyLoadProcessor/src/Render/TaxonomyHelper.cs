/*
 * Builds Windows Forms trees of a taxonomy's presentation, calculation and definition links for
 * one role, and loads the taxonomy in the constructor or on a BackgroundWorker. Each public
 * Get...Tree method first stores its role in a field, then asks for root arcs with an empty from
 * and groups them under nodes for their source concepts. A recursive method then queries again for
 * the arcs that leave each target concept. That recursion reads the role from the field, so it
 * relies on the public method having set it first. Presentation and definition arcs come from
 * TaxonomyManaging._DTS; calculation arcs, labels and element details come through txm.
 */
using System;
using System.ComponentModel;
using System.Text.RegularExpressions;//regex
using System.Linq;
using System.Windows.Forms;//Windows Specific
using System.Runtime.Serialization.Formatters.Binary;//serialization
using System.Text;//string building
using System.Collections.Generic;

namespace TaxonomyLoaderProcessor.Render
{
  	/*
  	 * Class : TaxonomyHelper
  	*/
	[Serializable]
	
	public class TaxonomyHelper
	{
		/// <summary>
		/// Shared by every tree method for labels, element details, tuple data and calculation
		/// arcs.
		/// </summary>
		TaxonomyManaging txm=new TaxonomyManaging();
		public static String language = "en";
		private BackgroundWorker _bgw;
		private String basePath;
		private String uploadpath;
		private DateTime dt1, dt2;
		/// <summary>
		/// Tuple child data gathered during the current GetPresentationTree call and handed back
		/// through its ref argument.
		/// </summary>
		private List<TupleChildData> tplChildForPrsLink;
		/// <summary>
		/// Roles of the trees being built; the recursive methods read these fields instead of
		/// taking the role as a parameter.
		/// </summary>
		private String prsLink;
		private String calLink;
		private String dfLink;

		
		
		
		/*
		 * Constructor
		*/
		public TaxonomyHelper(String basePath, String uploadpath)
		{
			this.basePath=basePath;
			this.uploadpath=uploadpath;
			// Blocks the calling thread while the whole taxonomy loads, with no proxy and no
			// worker.
			TaxonomyLoading txsld = new TaxonomyLoading(basePath, null, null);
            txsld.LoadEntireTaxonomy(uploadpath, true,true);
		}
			
		/// <summary>
		/// Returns once the worker starts, and the end of loading shows only in
		/// _bgw_RunWorkerCompleted; every call replaces _bgw with a new worker.
		/// </summary>
		public void LoadTaxonomy(String entryPath, String downloadTaxonomyFolder, ProxySettings prxSet, bool LoadAllLinkbases)
        {


            var arg = new DoTaxonomyWorkArgs() { 
                entryPath = entryPath, 
                downloadTaxonomyFolder=downloadTaxonomyFolder, 
                prx=prxSet, 
                LoadAllLinkbases=LoadAllLinkbases 
            };


            _bgw = new BackgroundWorker();
            _bgw.DoWork += new DoWorkEventHandler(_bgw_DoWork);
            // Has to be true for any ReportProgress call on this worker, which DoWork passes to
            // the loader; otherwise BackgroundWorker throws InvalidOperationException.
            _bgw.WorkerReportsProgress = true;
            _bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_bgw_RunWorkerCompleted);
            _bgw.ProgressChanged += new ProgressChangedEventHandler(_bgw_ProgressChanged);
            dt1 = DateTime.Now;
           _bgw.RunWorkerAsync(arg);//Driver Call Taxonomy Business Layer
        }



		//将_bgw.RunWorkerAsync(arg);//Driver Call Taxonomy Business Layer中的arg作为参数传进来
        void _bgw_DoWork(object sender, DoWorkEventArgs e)
        {
			//一系列参数强制转换
        	DoTaxonomyWorkArgs arg = e.Argument as DoTaxonomyWorkArgs;
            // Runs on a thread-pool thread; the worker itself goes to the loader so the loader has
            // access to it.
            TaxonomyLoading txsld = new TaxonomyLoading(arg.downloadTaxonomyFolder,
                arg.prx,
                _bgw);
            txsld.LoadEntireTaxonomy(arg.entryPath, arg.LoadAllLinkbases ,true);   
            // Not read by the completion handler, which looks only at e.Error.
            e.Result = 0;
        }
		
		

        /// <summary>
        /// Progress reports are accepted and ignored.
        /// </summary>
        void _bgw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        /// <summary>
        /// Runs on the synchronization context that started the worker, so a MessageBox can be
        /// shown; an exception from DoWork arrives in e.Error and is only displayed.
        /// </summary>
        void _bgw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            dt2 = DateTime.Now;
            if (e.Error != null)
                MessageBox.Show(e.Error.Message);
        }

        /// <summary>
        /// Bundles the four LoadTaxonomy arguments into the single object that RunWorkerAsync
        /// passes to DoWork.
        /// </summary>
        private class DoTaxonomyWorkArgs
        {
            public String entryPath;
            public String downloadTaxonomyFolder;
            public ProxySettings prx;
            public bool LoadAllLinkbases;
        }




		
			
			
		
		

	        		    
        
        
		/// <summary>
		/// Top nodes are labelled by each root arc's source concept, and the root arc itself
		/// becomes the first level under that node. For example, root arcs A→B and A→D give one
		/// node A, merged by text, with children B and D.
		/// </summary>
		public  TreeNode GetPresentationTree(String prsLink, ref List<TupleChildData> tpls)
		{
            this.prsLink=prsLink;
			TreeNode rootNode=new TreeNode();
			rootNode.Text=prsLink;
            tplChildForPrsLink = new List<TupleChildData>();
			List<PresentationArc> prsArcs=GetPresentationArcs(prsLink, "");
			foreach(PresentationArc prsArc in prsArcs)
			{
				TreeNode rootNodeInner=new TreeNode();
				SetDefCalLabelArc(ref rootNodeInner, prsArc.FromHref, "http://www.xbrl.org/2003/role/label");
				rootNodeInner.Tag=prsArc;
				Boolean DoAddIn=true;
				foreach(TreeNode tND in rootNode.Nodes)
				{
					if(tND.Text==rootNodeInner.Text)
					{
						rootNodeInner=tND;
						DoAddIn=false;
						break;
					}
				}
				// Merging is by displayed text, so root arcs from the same concept share one node,
				// and so do different concepts with equal labels.
				if(DoAddIn)
					rootNode.Nodes.Add(rootNodeInner);
				GetPresentationTreeRecursive(prsArc ,ref rootNodeInner);
			}//End the foreach "PresentationArc prsArc in prsArcs"
			tpls = tplChildForPrsLink;
			return rootNode;
		}//End of the method "GetPresentationTree "
		
		
		
		/// <summary>
		/// Collects arcs of every presentation link with this role. An empty from keeps arcs whose
		/// source is not a target within the same link; a non-empty from keeps the arcs leaving
		/// that concept. For A→B and B→C, "" gives A→B and "B" gives B→C.
		/// </summary>
		public List<PresentationArc> GetPresentationArcs(String prsLink, String from)
		{
			List<PresentationArc> arcs=new List<PresentationArc>();
			foreach(PresentationLinkbase prsLb in TaxonomyManaging._DTS.PresentationLinkbases)
			{
				foreach(PresentationLink prsLi in prsLb.PresentationLinks)
				{
					if(prsLi.Role==prsLink)
					{
						foreach(PresentationArc prsArc in prsLi.PresArcs)
						{
							if(from=="")
							{
								Boolean DoAddIn=true;
								foreach(PresentationArc prsArcInner in prsLi.PresArcs)
								{
									if(prsArcInner.ToHref==prsArc.FromHref)
									{
										DoAddIn=false;
										break;
									}
								}
								if(DoAddIn)
									arcs.Add(prsArc);
							}
							else
							{
								if(prsArc.FromHref==from)
									arcs.Add(prsArc);
							}
							
						}
                        // Re-sorts the whole accumulated list with PresentationArc's default
                        // comparer after each matching link.
                        arcs.Sort();
						continue;
					}
				}
			}
			return arcs;
		}//End of the method "GetPresentationArcs "
		
		
		/*Recursive solution. 
		 * The outside loop call this method once every time, 
		 * the method will call itself recursively
		*/
		void GetPresentationTreeRecursive(PresentationArc prArc,  ref TreeNode rootNode)
		{
			TreeNode rootNodeInner=new TreeNode();
			SetDefCalLabelArc(ref rootNodeInner, prArc.ToHref, prArc.PreferredLabel);
			rootNodeInner.Tag=prArc;
            // A tuple concept ends the branch: its child data is recorded and the method returns
            // before adding a node, so tuples never appear in the tree.
            XsdElement el = txm.GetElementDetailByHref(prArc.ToHref);
            if (el.SubstitutionGroup == "http://www.xbrl.org/2003/instance:tuple")
            {
                tplChildForPrsLink.Add(txm.GetTupleChildDataByHref(prArc.ToHref));
                return;
            }
            // Each level scans every presentation linkbase again for the arcs leaving this
            // concept, under the role that GetPresentationTree stored.
            List<PresentationArc> prsArcs = GetPresentationArcs(prsLink, prArc.ToHref);
            foreach (PresentationArc prsArc in prsArcs)
            {
                GetPresentationTreeRecursive(prsArc, ref rootNodeInner);
            }//End the foreach "PresentationArc prsArc in prsArcs"
			
           	// Added after its subtree is filled, so the parent receives a complete node.
           	rootNode.Nodes.Add(rootNodeInner); 
		}//End of the method "GetPresentationTreeRecursive"
		
		
		
		/// <summary>
		/// Groups arcs the same way as the presentation tree and uses the standard label
		/// throughout; txm is asked with "" for the top level and with each concept's href below
		/// it.
		/// </summary>
		public TreeNode GetCalculationTree(String calLink)
		{
            this.calLink = calLink;
			TreeNode rootNode=new TreeNode();
			rootNode.Text=calLink;
			List<CalculationArc> calArcs = txm.GetCalculationArcs(calLink, "");
			foreach(CalculationArc calArc in calArcs)
			{
				TreeNode rootNodeInner=new TreeNode();
				SetDefCalLabelArc(ref rootNodeInner, calArc.FromHref, "http://www.xbrl.org/2003/role/label");
				rootNodeInner.Tag=calArc;
				Boolean DoAddIn=true;
				foreach(TreeNode tn in rootNode.Nodes)
				{
					if(tn.Text==rootNodeInner.Text)
					{
						rootNodeInner=tn;
						DoAddIn=false;
						break;
					}
				}
				if(DoAddIn)
					rootNode.Nodes.Add(rootNodeInner);
				GetCalculationTreeRecursive(calArc, ref rootNodeInner);
			}
			return rootNode;
		}//End of the method "GetCalculationTree "
		
		
		void GetCalculationTreeRecursive(CalculationArc calArc,  ref TreeNode rootNode)
		{
			TreeNode rootNodeInner=new TreeNode();
			SetDefCalLabelArc(ref rootNodeInner, calArc.ToHref, "http://www.xbrl.org/2003/role/label");
			rootNodeInner.Tag=calArc;
            // Reads calLink from the field that GetCalculationTree sets before recursing.
            List<CalculationArc> calArcs = txm.GetCalculationArcs(calLink, calArc.ToHref);
			foreach(CalculationArc calArcInner in calArcs)
			{
				GetCalculationTreeRecursive(calArcInner, ref rootNodeInner);
			}
         rootNode.Nodes.Add(rootNodeInner);
		}//End of the method "GetCalculationTreeRecursive"
		/// <summary>
		/// Groups root definition arcs under their source concepts and expands each through
		/// GetDefinitionTreeRecursive.
		/// </summary>
		public TreeNode GetDefinitionTree(String dfLink)
		{
            this.dfLink = dfLink;
			TreeNode rootNode=new TreeNode();
			rootNode.Text=dfLink;
			List<DefinitionArc> dfArcs=GetDefinitionArcs(dfLink , "");
			foreach(DefinitionArc dfArc in dfArcs)
			{
				TreeNode rootNodeInner=new TreeNode();
				SetDefCalLabelArc(ref rootNodeInner, dfArc.FromHref, "http://www.xbrl.org/2003/role/label");
				rootNodeInner.Tag=dfArc;
				Boolean DoAddIn=true;
				foreach(TreeNode tn in rootNode.Nodes)
				{
					if(tn.Text==rootNodeInner.Text)
					{
						rootNodeInner=tn;
						DoAddIn=false;
						break;
					}
				}
				if(DoAddIn)
					rootNode.Nodes.Add(rootNodeInner);
				GetDefinitionTreeRecursive(dfArc,ref rootNodeInner);
			}
			return rootNode;
		}//End of the method "GetDefinitionTree "
		
		/// <summary>
		/// Same selection rule as GetPresentationArcs but without sorting, so arcs keep the order
		/// in which they were loaded.
		/// </summary>
		public List<DefinitionArc> GetDefinitionArcs(String dfLink, String from)
		{
			List<DefinitionArc> dfArcs=new List<DefinitionArc>();
			foreach(DefinitionLinkbase dfLb in TaxonomyManaging._DTS.DefinitionLinkbases)
			{
				foreach(DefinitionLink dfLi in dfLb.DefinitionLinks)
				{
					if(dfLi.Role==dfLink)
					{
						foreach(DefinitionArc dfArc in dfLi.DefArcs)
						{
							if(from=="")
							{
								Boolean DoAddIn=true;
								foreach(DefinitionArc dfArc2 in dfLi.DefArcs)
								{
									if(dfArc2.ToHref==dfArc.FromHref)
									{
										DoAddIn=false;
										break;
									}
								}
								if(DoAddIn)
									dfArcs.Add(dfArc);
							}
							else
							{
								if(dfArc.FromHref==from)
									dfArcs.Add(dfArc);
							}
						}
						continue;
					}
				}
			}
			return dfArcs;
		}//End of the method "GetDefinitionArcs "
		void GetDefinitionTreeRecursive(DefinitionArc dfArc,  ref TreeNode rootNode)
		{
			TreeNode rootNodeInner=new TreeNode();
			SetDefCalLabelArc(ref rootNodeInner, dfArc.ToHref, "http://www.xbrl.org/2003/role/label");
			rootNodeInner.Tag=dfArc;
			// Reads dfLink from the field that GetDefinitionTree sets.
			List<DefinitionArc> dfArcs=GetDefinitionArcs(dfLink, dfArc.ToHref);
			foreach(DefinitionArc df in dfArcs)
			{
				GetDefinitionTreeRecursive(df, ref rootNodeInner);
			}
			rootNode.Nodes.Add(rootNodeInner);
		}//End of the method "GetDefinitionTreeRecursive"

		



		
		
	
		/// <summary>
		/// An empty label for the role falls back to the href, so every node shows some text.
		/// </summary>
		void SetDefCalLabelArc(ref TreeNode trn3, String href, String labelRole)
		{
			trn3.Text=txm.GetLabelValue(href, labelRole,null);
			if(trn3.Text=="")
			{
				trn3.Text=href;
			}
		}

		/// <summary>
		/// GenNode variant: the label, or the href when the label is empty, goes into
		/// PresentationLink.
		/// </summary>
		void SetDefCalLabelArc(ref GenNode trn3, String href, String labelRole)
		{
			trn3.PresentationLink = txm.GetLabelValue(href, labelRole, null);
			if (trn3.PresentationLink == "")
			{
				trn3.PresentationLink = href;
			}
		}
		
	}//End of the class definition "TaxonomyHelper"
	
	
	
	
	
	
	
}//End of namespace "TaxonomyLoaderProcessor.Render"
