/*
 * Loads an XBRL taxonomy from an entry schema into the static TaxonomyManaging._DTS, fetching
 * schemas and linkbases in parallel on the thread pool. Each queued work item raises a shared
 * counter; each worker lowers it when done and signals a ManualResetEvent once it reaches zero,
 * which releases the waiting LoadEntireTaxonomy. Schemas are de-duplicated by file name in a
 * static list, and remote files are downloaded into DownloadFolderPath first. Once loading ends,
 * the loader groups reference and label arcs by schema file, builds tuple-child trees, reads
 * custom item types and checks where hypercubes sit in presentation trees.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.IO;
using System.Linq;
using System.Threading;
using System.ComponentModel;
using System.Xml.Linq;
namespace TaxonomyLoaderProcessor
{
    public class TaxonomyLoading
    {
        /// <summary>
        /// Folder where remote files are saved and where missing local files are looked for; file
        /// names are appended to it directly, with no separator added.
        /// </summary>
        public string DownloadFolderPath;
        public ProxySettings proxyObject;
        /// <summary>
        /// Optional progress sink; every ReportProgress call is guarded by a null check, so
        /// progress and error messages are simply dropped when it is null.
        /// </summary>
        BackgroundWorker _bgw;
        /// <summary>
        /// When false, only the entry schema loads all its linkbases and every other schema loads
        /// only its label linkbases.
        /// </summary>
        bool loadAllLevelLinkbases = false;
        public static Dictionary<string, string> SchemaNameRelPaths;
        /// <summary>
        /// One-element array so WaitHandle.WaitAll can be used; it is recreated on each
        /// LoadEntireTaxonomy call and set by CheckItem.
        /// </summary>
        ManualResetEvent[] mre;
        /// <summary>
        /// Number of queued or running load work items; guarded by thisLock.
        /// </summary>
        private int items = 0;
        bool hasHyc;
        /// <summary>
        /// Called before each QueueUserWorkItem, so the count includes a child before its parent
        /// lowers its own count and cannot reach zero while work is still pending.
        /// </summary>
        public void AddItem()
        {
            lock (thisLock)
            {
                items++;
            }
        }
        public void RemoveItem()
        {
            lock (thisLock)
            {
                items--;
            }
        }
        /// <summary>
        /// Run by every worker right after RemoveItem; the first caller that sees zero releases the
        /// wait in LoadEntireTaxonomy.
        /// </summary>
        public void CheckItem()
        {
            lock (thisLock)
            {
                if (items == 0)
                {
                    mre[0].Set();
                }
            }
        }
        /// <summary>
        /// thisLock guards the item counter, and thisLock2 guards SchemaFileNames.
        /// </summary>
        object thisLock = new object(), thisLock2 = new object();
        /// <summary>
        /// Static, so it is shared by all instances; it holds bare file names already claimed by a
        /// load and is replaced only when ResetDTS is true.
        /// </summary>
        private static List<string> SchemaFileNames;

        /// <summary>
        /// Separate locks serialize concurrent Add calls on each DTS list from pool threads.
        /// </summary>
        object lockSchemaAdd = new object();
        object lockPresAdd = new object();
        object lockCalcAdd = new object();
        object lockDefAdd = new object();
        object lockLabAdd = new object();

        public TaxonomyLoading(string downloadFolderPath, ProxySettings proxyObject, BackgroundWorker _bgw)
        {
            this.DownloadFolderPath = downloadFolderPath;
            this.proxyObject = proxyObject;
            this._bgw = _bgw;
        }

        /// <summary>
        /// Filled only after all workers have finished, so it is used from a single thread and
        /// needs no lock.
        /// </summary>
        List<string> hycErrors = new List<string>();
        TaxonomyManaging txm1 = new TaxonomyManaging();
        /// <summary>
        /// Runs synchronously on the caller's thread: queues the entry schema, blocks until every
        /// schema and linkbase worker is done, then runs the post-processing steps in order,
        /// reporting progress at 0, 90 and 100.
        /// </summary>
        public void LoadEntireTaxonomy(string txPath, bool loadAllLevelLinkbases, bool ResetDTS)
        {

            // A fresh DTS also clears the seen-file list; without a reset, new schemas are merged
            // into the existing DTS and previously loaded names are skipped.
            if (ResetDTS)
            {
                TaxonomyManaging._DTS = new DTS();
                TaxonomyManaging._DTS.EntryPath = txPath;
                SchemaFileNames = new List<string>();
            }
            this.loadAllLevelLinkbases = loadAllLevelLinkbases;
            mre = new ManualResetEvent[1];
            mre[0] = new ManualResetEvent(false);
            if (_bgw != null)
            {
                _bgw.ReportProgress(0, "Loading Schema " + txPath);
            }

            // An empty sourcePath makes ResolvePath use txPath as given.
            LoadTaxonomyArgs args = new LoadTaxonomyArgs() { txPath = txPath, sourcePath = "" };
            AddItem();
            ThreadPool.QueueUserWorkItem(new WaitCallback(LoadTaxonomy), args);
            // Returns only when the item counter drains to zero, so every DTS list is complete
            // before it is read below.
            WaitHandle.WaitAll(mre);

            if (_bgw != null)
            {
                _bgw.ReportProgress(90, "Verifying Taxonomy " + txPath);
            }

            #region Create ReferenceLinkbaseData
            // Groups reference arcs by the file part of their href, e.g. "a.xsd#x" and "a.xsd#y"
            // both go to one "a.xsd" entry, while "b.xsd#z" starts a new one.
            List<ReferenceLinkbaseData> listRefLabl = new List<ReferenceLinkbaseData>();
            ReferenceLinkbaseData refLbl = new ReferenceLinkbaseData();
            bool addCheck = true;
            foreach (ReferenceLinkbase item in TaxonomyManaging._DTS.ReferenceLinkbases)
            {
                foreach (Reference refItem in item.References)
                {
                    addCheck = true;
                    string href = refItem.Hrefs.Split(new char[] { '#' })[0].ToString();
                    if (listRefLabl.Count == 0)
                    {
                        ReferenceLinkbaseData refLblNew = new ReferenceLinkbaseData();
                        refLblNew.References = new List<Reference>();
                        refLblNew.xsdFile = href;
                        refLblNew.References.Add(refItem);
                        listRefLabl.Add(refLblNew);
                    }
                    else
                    {
                        // addCheck ends false only if no group matched; a match adds to that group
                        // and breaks out of the loop.
                        foreach (ReferenceLinkbaseData item1 in listRefLabl)
                        {
                            if (item1.xsdFile == href)
                            {
                                addCheck = true;
                                item1.References.Add(refItem);
                                break;
                            }
                            else
                            {
                                addCheck = false;
                            }
                        }
                        if (addCheck == false)
                        {
                            ReferenceLinkbaseData refLblNew = new ReferenceLinkbaseData();
                            refLblNew.References = new List<Reference>();
                            refLblNew.xsdFile = href;
                            refLblNew.References.Add(refItem);
                            listRefLabl.Add(refLblNew);
                        }
                    }
                }
            }
            TaxonomyManaging._DTS.ReferenceLinkbaseData = listRefLabl;

            #endregion

            #region Create Label Data

            // Same grouping as for references, keyed on the file part of each label arc's
            // FromHref.
            List<LabelLinkbaseData> listLabl = new List<LabelLinkbaseData>();
            bool addCheck1 = true;
            foreach (LabelLinkbase item in TaxonomyManaging._DTS.LabelLinkbases)
            {
                foreach (LabelLink item1 in item.LabelLinks)
                {
                    foreach (LabelArc labArcs1 in item1.LabArcs)
                    {
                        addCheck1 = true;
                        string href1 = labArcs1.FromHref.Split(new char[] { '#' })[0].ToString();
                        if (listLabl.Count == 0)
                        {
                            LabelLinkbaseData lblNew = new LabelLinkbaseData();
                            lblNew.LabelArcs = new List<LabelArc>();
                            lblNew.xsdFileName = href1;
                            lblNew.LabelArcs.Add(labArcs1);
                            listLabl.Add(lblNew);
                        }
                        else
                        {
                            foreach (LabelLinkbaseData item2 in listLabl)
                            {
                                if (item2.xsdFileName == href1)
                                {
                                    addCheck1 = true;
                                    item2.LabelArcs.Add(labArcs1);
                                    break;
                                }
                                else
                                {
                                    addCheck1 = false;
                                }
                            }
                            if (addCheck1 == false)
                            {
                                LabelLinkbaseData lblNew = new LabelLinkbaseData();
                                lblNew.LabelArcs = new List<LabelArc>();
                                lblNew.xsdFileName = href1;
                                lblNew.LabelArcs.Add(labArcs1);
                                listLabl.Add(lblNew);

                            }
                        }
                    }
                }
            }
            TaxonomyManaging._DTS.LabelLinkbaseData = listLabl;
            #endregion

            // Builds, for every element that has tuple children, a tree of its children,
            // descending into nested tuples through GetChidData.
            List<TupleChildData> dtaObj = new List<TupleChildData>();
            TaxonomyManaging tempTm = new TaxonomyManaging();
            foreach (XsdSchema item in TaxonomyManaging._DTS.XsdSchemas)
            {
                foreach (XsdElement item1 in item.Elements)
                {
                    if (item1.TupleChildren != null)
                    {
                        TupleChildData d = new TupleChildData();
                        d.ParentElement = item1;
                        d.TupleChild = new List<TupleChildData>();

                        foreach (TupleChild item2 in item1.TupleChildren)
                        {
                            TupleChildData e = new TupleChildData();

                            // ElementRef must contain at least two colons: the first two parts
                            // form the lookup key and the third is the name; fewer parts throw
                            // IndexOutOfRangeException.
                            string[] s = item2.ElementRef.Split(':');
                            string er = s[0] + ":" + s[1];
                            string n = s[2];
                            XsdElement xe = tempTm.GetHrefByPrefixNameForTuple(er, n);
                            // Here a child that cannot be resolved is left out of the parent's
                            // list.
                            if (xe != null)
                            {
                                if (xe.TupleChildren != null)
                                {
                                    // A nested tuple becomes a full subtree; only leaf children
                                    // get the Min/MaxOccurs from the referencing TupleChild.
                                    TupleChildData d1 = GetChidData(xe);
                                    e = d1;
                                }
                                else
                                {
                                    e.ParentElement = xe;
                                    e.MaxOccurs = item2.MaxOccurs;
                                    e.MinOccurs = item2.MinOccurs;
                                }
                                d.TupleChild.Add(e);
                            }

                        }
                        dtaObj.Add(d);
                    }
                }
            }
            TaxonomyManaging._DTS.TplData = dtaObj;


            // Replaces CustType on every call, with an empty list when NewTypes.xml is absent.
            GetCustomItemType(this.DownloadFolderPath);

            hycErrors = new List<string>();
            foreach (PresentationLinkbase item in TaxonomyManaging._DTS.PresentationLinkbases)
            {
                foreach (PresentationLink item1 in item.PresentationLinks)
                {
                    foreach (PresentationArc item2 in item1.PresArcs)
                    {
                        // Top-level arcs are passed with no parent, so sibling checks start one
                        // level down.
                        CheckHypercube(item2, null);
                    }
                }

            }
            // Any failure while writing the error file is silently ignored, and loading still
            // reports completion.
            try
            {
                if (hycErrors.Count > 0)
                {
                    // The error file is written next to the entry schema.
                    string hycErrorsPath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(txPath), "hycerrors.txt");
                    System.IO.File.WriteAllText(hycErrorsPath, string.Join(Environment.NewLine, hycErrors.ToArray()));
                    if (_bgw != null)
                    {
                        _bgw.ReportProgress(100, "Error: Hypercube validation error, check file " + hycErrorsPath);
                    }
                }
            }
            catch
            {
            }

            if (_bgw != null)
            {
                _bgw.ReportProgress(100, "Taxonomy Loding Complete " + txPath);
            }
        }

        /// <summary>
        /// Reads &lt;type&gt; elements from NewTypes.xml in the given folder; each element must
        /// carry all six attributes, because a missing one makes Attribute return null and .Value
        /// throw.
        /// </summary>
        void GetCustomItemType(string folderpath)
        {

            List<CustomItemType> lstCit = new List<CustomItemType>();
            string p = folderpath + "\\NewTypes.xml";

            if (System.IO.File.Exists(p))
            {
                XDocument doc = XDocument.Load(p);

                lstCit = (from xele in doc.Descendants("type")

                          select new CustomItemType()
                          {
                              // An empty length attribute becomes null; otherwise, e.g. "20", it
                              // is parsed with Convert.ToInt32 and stored as 20.0 in a double?.
                              ItemTye = xele.Attribute("name").Value,
                              BaseItemType = xele.Attribute("base").Value,
                              Length = ((xele.Attribute("length").Value == "") ? null : (double?)Convert.ToInt32(xele.Attribute("length").Value)),
                              MaxLength = ((xele.Attribute("maxlength").Value == "") ? null : (double?)Convert.ToInt32(xele.Attribute("maxlength").Value)),
                              MinLength = ((xele.Attribute("minlength").Value == "") ? null : (double?)Convert.ToInt32(xele.Attribute("minlength").Value)),
                              Pattern = xele.Attribute("pattern").Value
                          }).ToList();
            }

            TaxonomyManaging._DTS.CustType = lstCit;
        }

        /// <summary>
        /// Recursively walks a presentation arc tree, recording an error for each hypercube arc
        /// whose Order is not 1 and for each hypercube found anywhere under that arc's siblings.
        /// </summary>
        private void CheckHypercube(PresentationArc prac, PresentationArc parentPrac)
        {
            XsdElement ele = txm1.GetElementDetailByHref(prac.ToHref);
            if (ele != null)
            {
                if (ele.SubstitutionGroup == "http://xbrl.org/2005/xbrldt:hypercubeItem")
                {
                    if ((int)prac.Order != 1)
                    {
                        hycErrors.Add(prac.ToHref + " has order " + prac.Order + " in presentation linkbase");
                    }
                    if (parentPrac != null)
                    {

                        foreach (PresentationArc item in parentPrac.Children)
                        {
                            // Siblings are matched by ToHref, so the hypercube arc itself is not
                            // searched again.
                            if (item.ToHref != prac.ToHref)
                                CheckHypercubePresenceInParentChildrens(item);
                        }
                    }
                }
            }

            foreach (PresentationArc item in prac.Children)
            {
                CheckHypercube(item, prac);
            }
        }
        /// <summary>
        /// Searches a whole subtree and records every hypercube element it finds, at any depth.
        /// </summary>
        private void CheckHypercubePresenceInParentChildrens(PresentationArc chPrac)
        {
            XsdElement ele = txm1.GetElementDetailByHref(chPrac.ToHref);
            if (ele != null)
            {
                if (ele.SubstitutionGroup == "http://xbrl.org/2005/xbrldt:hypercubeItem")
                {
                    hycErrors.Add(chPrac.ToHref + " is present inside a hypercube-parent-childrens in presentation linkbase");
                }
            }

            foreach (PresentationArc item in chPrac.Children)
            {
                CheckHypercubePresenceInParentChildrens(item);
            }
        }
        #region Tuple Childrens
        /// <summary>
        /// Recursive counterpart of the tuple loop in LoadEntireTaxonomy; returns null for an
        /// element without tuple children.
        /// </summary>
        private TupleChildData GetChidData(XsdElement ele)
        {
            TaxonomyManaging tempTm = new TaxonomyManaging();
            if (ele.TupleChildren != null)
            {
                TupleChildData d = new TupleChildData();
                d.ParentElement = ele;
                d.TupleChild = new List<TupleChildData>();

                foreach (TupleChild item2 in ele.TupleChildren)
                {
                    // Unlike the top-level loop, an unresolved child is still added here, as an
                    // empty TupleChildData.
                    TupleChildData e = new TupleChildData();

                    string[] s = item2.ElementRef.Split(':');
                    string er = s[0] + ":" + s[1];
                    string n = s[2];
                    XsdElement xe = tempTm.GetHrefByPrefixNameForTuple(er, n);
                    if (xe != null)
                    {
                        if (xe.TupleChildren != null)
                        {
                            TupleChildData d1 = GetChidData(xe);
                            e = d1;
                        }
                        else
                        {
                            e.ParentElement = xe;
                            e.MaxOccurs = item2.MaxOccurs;
                            e.MinOccurs = item2.MinOccurs;
                        }
                    }
                    d.TupleChild.Add(e);
                }
                return d;
            }
            return null;
        }
        #endregion
        /// <summary>
        /// sourcePath is the folder of the schema that imports txPath, with a trailing separator,
        /// and is empty for the entry schema.
        /// </summary>
        public class LoadTaxonomyArgs
        {
            public string txPath;
            public string sourcePath;
            public string impNs;
        }
        /// <summary>
        /// xsdFileName is the file name of the schema that referenced the linkbase; it ends up in
        /// the linkbase's SchemaFileName.
        /// </summary>
        public class LoadLinkbaseArgs
        {
            public LinkbaseRef lnbref;
            public string sourcePath;
            public string xsdFileName;
        }
        #region "Thread methods"
        /// <summary>
        /// Pool worker for one schema: it resolves and fetches the file, claims its name, parses
        /// it, queues its imports and selected linkbases, then adds the schema to the DTS.
        /// </summary>
        private void LoadTaxonomy(object args)
        {
            LoadTaxonomyArgs aArgs = args as LoadTaxonomyArgs;

            string txPath = aArgs.txPath;
            string sourcePath = aArgs.sourcePath;
            try
            {
                string filePath = ResolvePath(txPath, sourcePath);
                string xsdFolder = "";
                string xsdFileName = "";
                xsdFileName = GetXsdFolderFile(filePath, out xsdFolder);
                // Checking and adding under one lock ensures only one worker loads a given file
                // name; the key is the bare name, so a same-named schema from another folder is
                // skipped.
                lock (thisLock2)
                {
                    if (SchemaFileNames.Contains(xsdFileName))
                    {
                        // The skipping path still has to lower the counter and check it, or the
                        // wait in LoadEntireTaxonomy would never end.
                        RemoveItem();
                        CheckItem();
                        return;
                    }
                    else
                    {
                        SchemaFileNames.Add(xsdFileName);
                    }
                }


                string lfPath = filePath;
                // Remote schemas are read from their downloaded copy in DownloadFolderPath.
                if(filePath.StartsWith("http:")||filePath.StartsWith("https:")){
                lfPath = DownloadFolderPath + xsdFileName;
                DownloadFileFromHttp(xsdFileName, filePath);
                }
                // A local path that does not exist falls back to a same-named file in the download
                // folder before giving up.
                if (!System.IO.File.Exists(lfPath))
                {
                    if (System.IO.File.Exists(DownloadFolderPath + xsdFileName))
                    {
                        lfPath = DownloadFolderPath + xsdFileName;
                    }
                    else
                    {
                        throw new System.IO.FileNotFoundException("FileNotFound", lfPath);
                    }
                }
                
                SchemaClass xsd = new SchemaClass();
                XsdSchema xsc = xsd.ReadSchema(lfPath);
                xsc.FileName = xsdFileName;
                //schema import
                if (xsc.Imports != null && xsc.Imports.Count > 0)
                {
                    foreach (Import imp in xsc.Imports)
                    {
                        string xsdRelFolder = "";
                        string xsdFileName1 = "";
                        // A pre-check only, done to avoid queuing known names; the claim itself
                        // happens inside the queued LoadTaxonomy.
                        xsdFileName1 = GetXsdFolderFile(imp.ImpSchLoc, out xsdRelFolder);
                        lock (thisLock2)
                        {
                            if (SchemaFileNames.Contains(xsdFileName1))
                            {
                                continue;
                            }
                        }

                        // Imports resolve relative to this schema's folder, so relative
                        // schemaLocations follow the referencing file.
                        LoadTaxonomyArgs argsImpTax = new LoadTaxonomyArgs() { txPath = imp.ImpSchLoc, sourcePath = xsdFolder, impNs = imp.ImpNs };
                        if (_bgw != null)
                        {
                            _bgw.ReportProgress(0, "Loading Schema " + txPath);
                        }
                        AddItem();
                        ThreadPool.QueueUserWorkItem(new WaitCallback(LoadTaxonomy), argsImpTax);
                    }
                }

                //linkbases
                if (xsc.LinkbaseRefs != null && xsc.LinkbaseRefs.Count > 0)
                {
                    bool loadLnk = false;
                    bool isEntryPath = true;

                    if (loadAllLevelLinkbases == false)
                    {
                        loadLnk = true;
                        // isEntryPath is cleared when the entry path ends with this schema's file
                        // name, so the entry schema loads every linkbase while other schemas load
                        // only label linkbases.
                        if (TaxonomyManaging._DTS.EntryPath.EndsWith(xsdFileName))
                        {
                            isEntryPath = false;
                        }
                    }
                    else
                    {
                        isEntryPath = false;
                    }

                    foreach (LinkbaseRef lnbRef in xsc.LinkbaseRefs)
                    {
                        if (loadLnk == true && isEntryPath == true)
                        {

                            if (lnbRef.Role != "http://www.xbrl.org/2003/role/labelLinkbaseRef")
                            {
                                continue;
                            }

                        }
                        // Linkbases resolve against this schema's folder and remember which schema
                        // referenced them.
                        LoadLinkbaseArgs argsLnk = new LoadLinkbaseArgs() { lnbref = lnbRef, sourcePath = xsdFolder, xsdFileName = xsdFileName };
                        if (_bgw != null)
                        {
                            _bgw.ReportProgress(0, "Loading Linkbase " + lnbRef.Href);
                        }
                        AddItem();
                        ThreadPool.QueueUserWorkItem(new WaitCallback(LoadLinkbase), argsLnk);
                    }
                }
                lock (lockSchemaAdd)
                {
                    // The schema is added only after its children are queued; they may finish
                    // before it appears in the list.
                    TaxonomyManaging._DTS.XsdSchemas.Add(xsc);
                }

                if (_bgw != null)
                {
                    _bgw.ReportProgress(0, "Load Schema Complete " + txPath);
                }
            }
            catch (Exception ex)
            {
                if (_bgw != null)
                {
                    _bgw.ReportProgress(0, "Error: in processing file " + aArgs.txPath + Environment.NewLine + ex.ToString());
                }
            }
            // Reached on both success and failure, so each work item lowers the counter exactly
            // once.
            RemoveItem();
            CheckItem();
        }

        /// <summary>
        /// Pool worker for one linkbase: it resolves and fetches the file, then parses it with the
        /// reader chosen by its role URI and adds the result to the matching DTS list.
        /// </summary>
        private void LoadLinkbase(object args)
        {
            LoadLinkbaseArgs aArgs = args as LoadLinkbaseArgs;

            LinkbaseRef lnbRef = aArgs.lnbref;
            string sourcePath = aArgs.sourcePath;
            string xsdFileName = aArgs.xsdFileName;

            try
            {
                // xsdFileName1 here is the linkbase's own file name, unlike xsdFileName, which
                // names the owning schema.
                string filePath = ResolvePath(lnbRef.Href, sourcePath);
                string xsdRelFolder = "";
                string xsdFileName1 = "";
                xsdFileName1 = GetXsdFolderFile(filePath, out xsdRelFolder);

                string lfPath = filePath;
                if(filePath.StartsWith("http:")|| filePath.StartsWith("https:")){
                  lfPath = DownloadFolderPath + xsdFileName1;
                    DownloadFileFromHttp(xsdFileName1, filePath);   
                }
                 

                if (!System.IO.File.Exists(lfPath))
                {
                    if (System.IO.File.Exists(DownloadFolderPath + xsdFileName1))
                    {
                        lfPath = DownloadFolderPath + xsdFileName1;
                    }
                    else
                    {
                        throw new System.IO.FileNotFoundException("FileNotFound", lfPath);
                    }
                }


                // A role that matches none of the branches below is not parsed, but is still
                // reported as complete.
                if (lnbRef.Role == "http://www.xbrl.org/2003/role/presentationLinkbaseRef")
                {
                   
                    //presentation linkbase
                    PresentationClasses presentationLinkbase = new PresentationClasses();
                    PresentationLinkbase presLbse = presentationLinkbase.ReadPresentationLinkbase(lfPath);
                    presLbse.SchemaFileName = xsdFileName;
                    presLbse.FileName = xsdFileName1;

                    lock (lockPresAdd)
                    {
                        TaxonomyManaging._DTS.PresentationLinkbases.Add(presLbse);
                    }
                }
                else if (lnbRef.Role == "http://www.xbrl.org/2003/role/calculationLinkbaseRef")
                {
                    //calculation linkbase
                    CalculationClasses calculationLinkbase = new CalculationClasses();
                    CalculationLinkbase calLbse = calculationLinkbase.ReadCalculationLinkbase(lfPath);
                    calLbse.SchemaFileName = xsdFileName;
                    calLbse.FileName = xsdFileName1;
                    lock (lockCalcAdd)
                    {
                        TaxonomyManaging._DTS.CalculationLinkbases.Add(calLbse);
                    }
                }
                else if (lnbRef.Role == "http://www.xbrl.org/2003/role/definitionLinkbaseRef")
                {
                    //definition linkbase
                    DefinitionClasses definitionLinkbase = new DefinitionClasses();
                    DefinitionLinkbase definitionLbse = definitionLinkbase.ReadDefinitionLinkbase(lfPath);
                    definitionLbse.SchemaFileName = xsdFileName;
                    definitionLbse.FileName = xsdFileName1;
                    lock (lockDefAdd)
                    {
                        TaxonomyManaging._DTS.DefinitionLinkbases.Add(definitionLbse);
                    }
                }
                else if (lnbRef.Role == "http://www.xbrl.org/2003/role/labelLinkbaseRef")
                {
                    //label linkbase
                    LabelClasses labelLinkbase = new LabelClasses();
                    LabelLinkbase labelLbse = labelLinkbase.ReadLabelLinkbase(lfPath);
                    labelLbse.SchemaFileName = xsdFileName;
                    labelLbse.FileName = xsdFileName1;
                    lock (lockLabAdd)
                    {
                        TaxonomyManaging._DTS.LabelLinkbases.Add(labelLbse);
                    }

                }
                else if (lnbRef.Role == "http://www.xbrl.org/2003/role/referenceLinkbaseRef")
                {
                    //reference linkbase
                    ReferenceClasses referenceLinkbase = new ReferenceClasses();
                    ReferenceLinkbase refLbse = referenceLinkbase.ReadReferenceLinkbase(lfPath);
                    refLbse.SchemaFileName = xsdFileName;
                    refLbse.FileName = xsdFileName1;
                    lock (lockLabAdd)
                    {
                        TaxonomyManaging._DTS.ReferenceLinkbases.Add(refLbse);
                    }
                }

                if (_bgw != null)
                {
                    _bgw.ReportProgress(0, "Load Linkbase Complete " + lnbRef.Href);
                }


            }
            catch (Exception ex)
            {

                if (_bgw != null)
                {
                    _bgw.ReportProgress(0, "Error: in processing file " + aArgs.lnbref + Environment.NewLine + ex.ToString());
                }

            }
            // Run after the try/catch so the counter drops even when parsing fails.
            RemoveItem();
            CheckItem();

        }
        #endregion



        #region Helper Methods
        /// <summary>
        /// Splits on '/' for web addresses and '\' otherwise; e.g. "C:\tx\a.xsd" gives "a.xsd" with
        /// folder "C:\tx\", keeping the trailing separator.
        /// </summary>
        private string GetXsdFolderFile(string txPath, out string xsdFolder)
        {
            string[] items = null;
            if (txPath.StartsWith("http:") || txPath.StartsWith("https"))
            {
                items = txPath.Split('/');
            }
            else
            {
                items = txPath.Split('\\');
            }
            string fileName = items[items.Length - 1];
            // The trailing separator matters, because Uri resolution in ResolvePath treats a base
            // without one as a file and drops its last segment.
            xsdFolder = txPath.Substring(0, txPath.Length - fileName.Length);
            return fileName;
        }

        private string ResolvePath(string path, string sourceFilePath)
        {
            if (path.StartsWith("http:") || path.StartsWith("https:"))
            {
                return path;
            }
            // A colon at index 1 marks a drive letter such as "C:".
            if (path.IndexOf(':') == 1)
            {
                return path;
            }
            // With an empty source folder, a relative path is returned as it is.
            if (sourceFilePath != "")
            {
                if (sourceFilePath.StartsWith("http:") || sourceFilePath.StartsWith("https:"))
                {
                    // Separators are normalized to match the base, URL slashes for web bases and
                    // backslashes for local ones.
                    path = path.Replace('\\', '/');
                    Uri uri = new Uri(new Uri(sourceFilePath), path);
                    path = uri.AbsoluteUri;
                }
                else
                {
                    path = path.Replace('/', '\\');
                    Uri uri = new Uri(new Uri(sourceFilePath), path);
                    path = uri.LocalPath;
                }
            }
            return path;
        }

        /// <summary>
        /// Acts as a cache: a file already present under the same name is not fetched again.
        /// </summary>
        private void DownloadFileFromHttp(string xsdFileName, string address)
        {
            string downLoadFolderPath = this.DownloadFolderPath;
            if (!System.IO.Directory.Exists(downLoadFolderPath))
            {
                System.IO.Directory.CreateDirectory(downLoadFolderPath);
            }
            if (!System.IO.File.Exists(downLoadFolderPath + xsdFileName))
            {
                try
                {
                    WebClient wc = new WebClient();
                    if (proxyObject != null)
                    {
                        // The second argument makes the proxy bypass local addresses.
                        WebProxy proxyObj = new WebProxy(proxyObject.server + ":" + proxyObject.port, true);

                        proxyObj.Credentials = new NetworkCredential(proxyObject.Username, proxyObject.Password, proxyObject.Domain);
                        wc.Proxy = proxyObj;
                    }
                    wc.DownloadFile(address, downLoadFolderPath + xsdFileName);
                }
                catch (Exception ex)
                {
                    // Download errors are rethrown as FileNotFoundException carrying the address
                    // and the inner error text, and the calling worker reports them.
                    throw new System.IO.FileNotFoundException("FileDownloadFailed" + Environment.NewLine + address, ex.ToString());

                }
            }
        }

        #endregion





    }

}
