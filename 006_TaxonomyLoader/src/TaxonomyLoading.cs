/*
 * Loads an XBRL taxonomy (schemas plus their presentation, calculation, definition, label and
 * reference linkbases) into the shared TaxonomyManaging._DTS, then builds grouped label and
 * reference data, tuple trees and a custom item type list, and runs presentation, calculation,
 * definition and dimension checks. LoadEntireTaxonomy queues LoadTaxonomy for the entry schema on
 * the thread pool. Each LoadTaxonomy queues more LoadTaxonomy calls for its imports and
 * LoadLinkbase calls for its linkbase references, then the caller blocks until all of them finish.
 * A counter (AddItem, RemoveItem, CheckItem) tracks the queued work and sets a ManualResetEvent at
 * zero. The static SchemaFileNames list stops a schema file name from loading twice, and per-list
 * lock objects guard additions to the DTS. LoadInstanceDocuments reads instance files, loads the
 * taxonomy behind each schemaRef, then reads each instance again.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Threading;
using System.IO;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Xml;
using System.Linq;
using System.Net;
using System.ComponentModel;
using System.Globalization;
using System.Configuration;
using System.Runtime.Serialization.Formatters.Binary;

namespace TaxonomyLoader
{
    [Serializable]
    public class TaxonomyLoading
    {
        
        #region Declarations...
        /// <summary>
        /// Static log file path, set at the start of every LoadEntireTaxonomy call; when null or
        /// empty, the error and count entries are not written.
        /// </summary>
        public static string _logFilePath;
        public static bool ToUseFNV;
        /// <summary>
        /// Static copy of the download folder, set together with DownloadFolderPath by the
        /// constructor.
        /// </summary>
        public static string _DownloadFolderPath;
        /// <summary>
        /// File names (not full paths) of schemas already claimed for loading. It is shared by all
        /// instances and is cleared only when a load is started with ResetDTS. A second schema with
        /// the same file name in another folder is therefore not loaded. Guarded by thisLock2.
        /// </summary>
        static List<string> SchemaFileNames;
        /// <summary>
        /// Folder that remote files are saved to and that missing local files are looked up in.
        /// File names are appended with no separator added, so the value is expected to end in one.
        /// </summary>
        public string DownloadFolderPath;
        public ProxySettings proxyObject;
        /// <summary>
        /// Copied from the LoadEntireTaxonomy argument so the worker threads can read it when
        /// deciding which linkbases to load.
        /// </summary>
        private bool loadAllLevelLinkbases = false;
        /// <summary>
        /// Guards the items counter.
        /// </summary>
        private object thisLock = new object();
        /// <summary>
        /// Guards SchemaFileNames, so that checking a name and claiming it happen as one step
        /// across worker threads.
        /// </summary>
        private object thisLock2 = new object();
        /// <summary>
        /// Number of queued LoadTaxonomy and LoadLinkbase calls that have not yet finished; when it
        /// returns to zero, mre[0] is set.
        /// </summary>
        private int items = 0;
        /// <summary>
        /// Optional progress sink; every report is skipped when it is null.
        /// </summary>
        private BackgroundWorker _bgw;
        /// <summary>
        /// Serializes log file appends from the worker threads.
        /// </summary>
        internal static object lockLog = new object();
        /// <summary>
        /// Messages collected by the validation checks; replaced with an empty list before the
        /// checks run and written to a text file when not empty.
        /// </summary>
        List<string> hycErrors = new List<string>();
        /// <summary>
        /// Used by the recursive hypercube checks to look up elements by href.
        /// </summary>
        TaxonomyManaging txm1 = new TaxonomyManaging();
        
        //lock objects to write data into DTS
        private object lockSchemaAdd = new object();
        /// <summary>
        /// One lock per DTS list, so workers adding different linkbase kinds don't block one
        /// another.
        /// </summary>
        private object lockPresAdd = new object();
        private object lockCalcAdd = new object();
        private object lockDefAdd = new object();
        /// <summary>
        /// Also taken when adding reference linkbases in LoadLinkbase.
        /// </summary>
        private object lockLabAdd = new object();
        public static Dictionary<string, string> SchemaNameRelPaths; // filename and relative path
        /// <summary>
        /// Culture name read from the application settings; when absent, SetThreadCulture leaves
        /// each thread's culture unchanged.
        /// </summary>
        string app_culture = ConfigurationSettings.AppSettings["ApplicationCulture"];

        #endregion

        /// <summary>
        /// Stores the download folder (on the instance and in the static field), the optional proxy
        /// settings and the optional progress reporter.
        /// </summary>
        public TaxonomyLoading(string downloadFolderPath, ProxySettings proxyObject, BackgroundWorker _bgw)
        {
            DownloadFolderPath = _DownloadFolderPath = downloadFolderPath;
            this.proxyObject = proxyObject;
            this._bgw = _bgw;
        }

        /// <summary>
        /// Loads the taxonomies of a set of instance documents and fills
        /// TaxonomyManaging._Instances, which is always replaced, even when ResetDTS is false.
        /// </summary>
        public void LoadInstanceDocuments(List<string> instancePaths, bool loadAllLevelLinkbases, bool ResetDTS)
        {
            // With ResetDTS the DTS and the loaded-name list start empty. Without it, new schemas
            // are merged into the existing DTS and names already loaded are skipped.
            if (ResetDTS)
            {
                TaxonomyManaging._DTS = new DTS();
                SchemaFileNames = new List<string>();
            }
            TaxonomyManaging._Instances = new List<InstanceData>();
            foreach (string instancepath in instancePaths)
            {
                // A missing instance is reported at 0 percent and skipped; the rest are still
                // processed.
                if (!File.Exists(instancepath))
                {
                    if (_bgw != null) _bgw.ReportProgress(0, "Error: in processing instance");
                    continue;
                }
                InstanceClass insc = new InstanceClass();
                InstanceData indt = insc.ReadInstance(instancepath);
                foreach (string sref in indt.SchemaRef)
                {
                    string spath = ResolvePath(sref, Path.GetDirectoryName(Path.GetFullPath(instancepath)) + Path.DirectorySeparatorChar); // schemaRef is relative to the instance
                    // The first resolved schemaRef becomes the entry path. Each LoadEntireTaxonomy
                    // call passes ResetDTS false, so schemas from earlier instances stay in the
                    // DTS.
                    if (TaxonomyManaging._DTS.EntryPath == null) TaxonomyManaging._DTS.EntryPath = spath;
                    LoadEntireTaxonomy(spath, loadAllLevelLinkbases, false, false);
                }
                indt = insc.ReadInstance(instancepath); // again, now that its taxonomy resolves the hrefs
                TaxonomyManaging._Instances.Add(indt);
            }
        }

        /// <summary>
        /// Runs the whole load in order: optional backup, optional reset, threaded load of the
        /// schema graph, a sweep of the "elts" and "labels" folders, grouping of reference and
        /// label arcs, tuple trees, custom types, validations, and an optional swap of the result
        /// into _DTS2. It blocks the calling thread until every queued worker has finished.
        /// </summary>
        public void LoadEntireTaxonomy(string txPath, bool loadAllLevelLinkbases, bool ResetDTS, bool BackupAndReload)
        {
            // Every call overwrites the shared static log path used by all logging in this class.
            _logFilePath = @"C:\Ixvivel Preparation Tool\braroMex\Conf\Log.txt";
            SetThreadCulture();
            MemoryStream tmpDTS = null;
            // Serializes the current DTS before anything changes, so it can be put back at the
            // end. The backup is taken before any reset below.
            if (BackupAndReload)
            {
                if (TaxonomyManaging._DTS != null)
                {
                    tmpDTS = new MemoryStream();
                    BinaryFormatter b = new BinaryFormatter();
                    b.Serialize(tmpDTS, TaxonomyManaging._DTS);
                }
            }
            // A reset also records txPath as the entry path, which LoadTaxonomy compares against
            // to decide which schemas get all their linkbases.
            if (ResetDTS) 
            {
                TaxonomyManaging._DTS = new DTS();
                TaxonomyManaging._DTS.EntryPath = txPath;
                SchemaFileNames = new List<string>(); // to store schema names
            }
            this.loadAllLevelLinkbases = loadAllLevelLinkbases;
            // A fresh, unsignalled event per call; CheckItem sets it once the counter returns to
            // zero.
            mre = new ManualResetEvent[1];
            mre[0] = new ManualResetEvent(false);
            if (_bgw != null) _bgw.ReportProgress(0, "Loading Schema " + txPath);
            LoadTaxonomyArgs lt = new LoadTaxonomyArgs() { txPath = txPath, sourcePath = "" };
            // The counter is raised before queuing, so it is already 1 when the worker runs and
            // can't reach zero before the worker's own RemoveItem.
            AddItem();
            ThreadPool.QueueUserWorkItem(LoadTaxonomy, lt);
            // Waits until every schema and linkbase worker, including those queued by other
            // workers, has called RemoveItem and CheckItem.
            WaitHandle.WaitAll(mre);

            // Only for local entry paths (StartsWith "http" also covers https). Every file in the
            // "elts" and "labels" folders beside the entry schema is loaded unless a loaded schema
            // or label linkbase already has that file name.
            if (!(txPath.StartsWith("http")))
            {
                // The folder path is built with backslashes.
                DirectoryInfo eltsDir = new DirectoryInfo(Path.GetDirectoryName(txPath) +  "\\elts\\");
                if (eltsDir.Exists)
                {
                    FileInfo[] eltsFi = eltsDir.GetFiles();
                    foreach (FileInfo fln in eltsFi)
                    {
                        bool flag = false;
                        // Match is by file name only, the same key the workers use.
                        foreach (XsdSchema it in TaxonomyManaging._DTS.XsdSchemas)
                        {
                            if (it.FileName == Path.GetFileName(fln.FullName))
                            {
                                flag = true;
                                break;
                            }

                        }
                        if (!flag)
                        {
                            SchemaClass schc = new SchemaClass();
                            // Each file in the folder is read as a schema, whatever its extension.
                            XsdSchema xsdS = schc.ReadSchema(fln.FullName);

                            xsdS.FileName = Path.GetFileName(fln.FullName);
                            
                            TaxonomyManaging._DTS.XsdSchemas.Add(xsdS);
                        }
                    }
                }
                // Same sweep as above, for label linkbases.
                DirectoryInfo labelsDir = new DirectoryInfo(Path.GetDirectoryName(txPath) + "\\labels\\");
                if (labelsDir.Exists)
                {
                    FileInfo[] labelsFi = labelsDir.GetFiles();

                    foreach (FileInfo labelfile in labelsFi)
                    {
                        bool flag = false;
                        foreach (var item in TaxonomyManaging._DTS.LabelLinkbases)
                        {
                            if (item.FileName == Path.GetFileName(labelfile.FullName))
                            {
                                flag = true;
                                break;
                            }
                        }
                       
                        if (!flag)
                        {
                            LabelClasses lbc = new LabelClasses();
                            LabelLinkbase lbl = lbc.ReadLabelLinkbase(labelfile.FullName);
                            lbl.FileName = Path.GetFileName(labelfile.FullName);
                            TaxonomyManaging._DTS.LabelLinkbases.Add(lbl);
                            
                        }


                    }

                }

            }

            // Loading is done; the remaining steps derive data from the DTS and validate it.
            if (_bgw != null) _bgw.ReportProgress(90, "Verifying Taxonomy " + txPath);

            /***********  load Reference Linkbase Data *******************/
            List<ReferenceLinkbaseData> retData = new List<ReferenceLinkbaseData>();
            // Overwritten before use; it only holds the current group while the loop runs.
            ReferenceLinkbaseData retLinkbase = new ReferenceLinkbaseData();
            // Ends false only when the scan below finds no group for the file name. A match sets
            // it true and breaks, so a false set by an earlier non-matching group can't survive a
            // later match.
            bool flag1 = true;

            // Getting Referncelinkbase data from DTS
            foreach (ReferenceLinkbase item in TaxonomyManaging._DTS.ReferenceLinkbases)
            {
                foreach (Reference lArc in item.References)
                {
                    flag1 = true;
                    // The part of the href before '#' is the group key. For example,
                    // "core.xsd#Assets" goes to group "core.xsd"; an href with no '#' is used
                    // whole.
                    string xsdFileName = lArc.Hrefs.Split('#')[0].ToString();

                    // Groups keep the order in which their file names are first seen, and each
                    // group keeps its arcs in DTS order.
                    if (retData.Count == 0)
                    {
                        retLinkbase = new ReferenceLinkbaseData();
                        retLinkbase.References = new List<Reference>();
                        retLinkbase.xsdFile = xsdFileName;
                        retLinkbase.References.Add(lArc);
                        retData.Add(retLinkbase);
                    }
                    else
                    {
                        foreach (ReferenceLinkbaseData itm in retData)
                        {
                            retLinkbase = itm;
                            if (retLinkbase.xsdFile == xsdFileName)
                            {
                                flag1 = true;
                                retLinkbase.References.Add(lArc);
                                break;
                            }
                            else
                            {
                                flag1 = false;
                            }
                        }
                        if (!flag1)
                        {
                            retLinkbase = new ReferenceLinkbaseData();
                            retLinkbase.References = new List<Reference>();
                            retLinkbase.xsdFile = xsdFileName;
                            retLinkbase.References.Add(lArc);
                            retData.Add(retLinkbase);
                        }
                    }
                }



            }
            // Replaces any earlier grouping, so a reload gives grouping for the current DTS only.
            TaxonomyManaging._DTS.ReferenceLinkbaseData = retData;

            /***********  load label Linkbase Data *******************/

            List<LabelLinkbaseData> retData1 = new List<LabelLinkbaseData>();
            // Works as flag1 above, keyed on the part of FromHref before '#'.
            bool flag2 = true;

    
            // Getting label data from DTS
            foreach (LabelLinkbase item in TaxonomyManaging._DTS.LabelLinkbases)
            {
                foreach (LabelLink lnk in item.LabelLinks)
                {
                    foreach (LabelArc lArc in lnk.LabArcs)
                    {
                        flag2 = true;
                        // For example, a FromHref of "core.xsd#Revenue" lands in group "core.xsd".
                        string xsdFileName = lArc.FromHref.Split('#')[0].ToString();
                        if (retData1.Count == 0)
                        {
                            LabelLinkbaseData ttd = new LabelLinkbaseData();
                            ttd.LabelArcs = new List<LabelArc>();
                            ttd.xsdFileName = xsdFileName;
                            ttd.LabelArcs.Add(lArc);
                            retData1.Add(ttd);
                        }
                        else
                        {
                            foreach (LabelLinkbaseData t in retData1)
                            {
                                if (t.xsdFileName == xsdFileName)
                                {
                                    flag2 = true;
                                    t.LabelArcs.Add(lArc);
                                    break;
                                }
                                else
                                {
                                    flag2 = false;
                                }
                            }
                            if (!flag2)
                            {
                                LabelLinkbaseData ttd = new LabelLinkbaseData();
                                ttd.LabelArcs = new List<LabelArc>();
                                ttd.xsdFileName = xsdFileName;
                                ttd.LabelArcs.Add(lArc);
                                retData1.Add(ttd);
                            }
                        }
                    }
                }
            }

            // Stored on the DTS for the code that reads label arcs per schema file.
            TaxonomyManaging._DTS.LabelLinkbaseData = retData1;
            #region Tuple Data
            // Builds a TupleChildData tree for every schema element that declares tuple children,
            // across all loaded schemas.
            TaxonomyManaging txm = new TaxonomyManaging();
            List<TupleChildData> ListTupleChilds = new List<TupleChildData>();
            foreach (var item1 in TaxonomyManaging._DTS.XsdSchemas)
            {
                foreach (var item in item1.Elements)
                {
                    // Elements without tuple children get no entry at all.
                    if (item.TupleChildren != null)
                    {
                        TupleChildData tlCDt = new TupleChildData();
                        tlCDt.ParentElement = item;
                        tlCDt.Href = item1.FileName + "#" + item.Id; // the form GetHrefByPrefixName gives the instance's tuples
                        tlCDt.TupleChild = new List<TupleChildData>();

                        foreach (var itm in item.TupleChildren)
                        {
                            TupleChildData innrTlCDt = new TupleChildData();

                            // ElementRef is split on ':' into at least three parts. The first two,
                            // rejoined with ':', and the third are passed to the lookup. A ref
                            // with fewer than two colons throws IndexOutOfRangeException, which
                            // this method does not catch.
                            string[] split = itm.ElementRef.Split(':');
                            string fileName = split[0]+":"+split[1];
                            string prefix = split[2];
                            XsdElement ele = txm.GetHrefByPrefixNameForTuple(fileName, prefix);
                            // A child that does not resolve to an element is left out of the tree
                            // here, whereas GetChidData adds an empty entry for it.
                            if (ele != null)
                            {
                                if (ele.TupleChildren != null)
                                {
                                    // A child that is itself a tuple is expanded recursively, and
                                    // its MaxOccurs and MinOccurs from this reference are not
                                    // copied.
                                    TupleChildData tdt = GetChidData(ele);
                                    innrTlCDt = tdt;
                                }
                                else
                                {
                                    innrTlCDt.ParentElement = ele;
                                    innrTlCDt.MaxOccurs = itm.MaxOccurs;
                                    innrTlCDt.MinOccurs = itm.MinOccurs;
                                }
                                // Set after either branch, so nested tuples also get the href of
                                // this reference.
                                innrTlCDt.Href = txm.GetHrefByPrefixName(fileName, prefix);
                                tlCDt.TupleChild.Add(innrTlCDt);
                            }
                        }
                        ListTupleChilds.Add(tlCDt);
                    }
                }
            }
            TaxonomyManaging._DTS.TplData = ListTupleChilds;
            #endregion

            // Needs the DTS schemas to be fully loaded, since it reads their simple and complex
            // types.
            GetCustomItemType(DownloadFolderPath);

            #region validations
            // Each check below adds to this list. The presentation, calculation and definition
            // checks each catch and log their own exceptions, so one failing check does not stop
            // the others.
            hycErrors = new List<string>();
            try
            {
                // Each top-level presentation arc is checked with a null parent, so only
                // hypercubes below a root get the sibling check.
                foreach (PresentationLinkbase presentationb in TaxonomyManaging._DTS.PresentationLinkbases)
                {

                    PresentationLinkbase presLnkb = presentationb as PresentationLinkbase;
                    foreach (PresentationLink pp in presLnkb.PresentationLinks)
                    {
                        PresentationLink preLink = pp as PresentationLink;
                        foreach (PresentationArc item in preLink.PresArcs)
                        {
                            PresentationArc prac = item as PresentationArc;
                            CheckHypercube(prac, null);
                            // process presentation tree check hypercube
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                if (!string.IsNullOrEmpty(_logFilePath))
                {
                    File.AppendAllText(_logFilePath, Environment.NewLine + Environment.NewLine + "TaxonomyLoading: " + DateTime.Now.ToString() + " CheckHyc_ForPres " + ex.ToString());
                }
            }
            // Number of calculation links visited, written to the log after the check.
            int cnt = 0;
            try
            {
                foreach (CalculationLinkbase calclb in TaxonomyManaging._DTS.CalculationLinkbases)
                {
                    foreach (CalculationLink cl in calclb.CalculationLinks)
                    {
                        cnt++;
                        string role = cl.Role;
                        // Calculation totals are checked against the flattened presentation arcs
                        // of the link with the same role.
                        List<PresentationArc> fltPrsArcs = txm.GetFlatPresentationArcs(role, false, true); //sheet role

                        //compairing same file name but not perfectly matching with the role.

                        if (fltPrsArcs == null || fltPrsArcs.Count == 0)
                        {
                            // Retries with the role minus its final character, so a role "r12" is
                            // retried as "r1". A one-character-shorter role is the only fallback
                            // tried.
                            fltPrsArcs = txm.GetFlatPresentationArcs(role.Substring(0, role.Length - 1), false, true);
                        }

                        // Each root arc is walked recursively, with its descendants.
                        foreach (CalculationArc cla in cl.CalcArcs)
                        {
                            CheckCalculationRecursive(cla, fltPrsArcs, role);
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                if (!string.IsNullOrEmpty(_logFilePath))
                {
                    File.AppendAllText(_logFilePath, Environment.NewLine + Environment.NewLine + "TaxonomyLoading: " + DateTime.Now.ToString() + " CheckHyc_ForCalc " + ex.ToString());
                }
            }




            // The count is logged even when the calculation check threw part way through.
            if (!string.IsNullOrEmpty(_logFilePath))
            {
                File.AppendAllText(_logFilePath, Environment.NewLine + Environment.NewLine + "TaxonomyLoading: " + DateTime.Now.ToString() + " Calc LinkCount " + cnt);
            }
             

            

             
            // Per definition link, every arc whose target is a hypercubeItem is counted. Each one
            // after the first adds an error, so three hypercubes give two messages.
            try
            {
                foreach (DefinitionLinkbase defNlb in TaxonomyManaging._DTS.DefinitionLinkbases)
                {
                    foreach (DefinitionLink dfl in defNlb.DefinitionLinks)
                    {
                        string role = dfl.Role;
                        List<DefinitionArc> fltDefArcs = txm.GetFlatDefinitionArcs(role, false); //sheet role
                        bool hyc_exists = false;
                        foreach (DefinitionArc item in fltDefArcs)
                        {
                            XsdElement ele = txm.GetElementDetailByHref(item.ToHref);
                            if (ele.SubstitutionGroup == "http://xbrl.org/2005/xbrldt:hypercubeItem")
                            {
                                if (hyc_exists) // if style definition has more than 1 hyc
                                {
                                    hycErrors.Add("ERROR >> Definition link '" + role + "' has more than 1 hypercube");
                                }
                                hyc_exists = true;// mark it first

                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                if (!string.IsNullOrEmpty(_logFilePath))
                {
                    File.AppendAllText(_logFilePath, Environment.NewLine + Environment.NewLine + "TaxonomyLoading: " + DateTime.Now.ToString() + " CheckHyc_ForDef " + ex.ToString());
                }
            }


            // Counts each dimensionItem href per presentation link; an href seen twice gives one
            // message. This loop has no try block, so an exception here ends LoadEntireTaxonomy.
            foreach (PresentationLinkbase presentationb in TaxonomyManaging._DTS.PresentationLinkbases)
            {

                PresentationLinkbase presLnkb = presentationb as PresentationLinkbase;
                foreach (PresentationLink pp in presLnkb.PresentationLinks)
                {
                    PresentationLink preLink = pp as PresentationLink;
                    List<PresentationArc> fltPrsArcs = txm.GetFlatPresentationArcs(preLink.Role, false,false);
                    Dictionary<string, int> dims = new Dictionary<string, int>();
                    foreach (PresentationArc prac in fltPrsArcs)
                    {
                        XsdElement ele = txm.GetElementDetailByHref(prac.ToHref);
                        if (ele.SubstitutionGroup == "http://xbrl.org/2005/xbrldt:dimensionItem")
                        {
                            if(dims.ContainsKey(prac.ToHref))
                                dims[prac.ToHref] = dims[prac.ToHref] + 1;
                            else
                                dims.Add(prac.ToHref, 1);
                        }

                    }

                    foreach (string rl in dims.Keys)
                    {
                        if(dims[rl]>1)
                        {
                            hycErrors.Add("Dimension-Multiple-Occurance Link: " + preLink.Role+ " Href: "+ rl);
                        }
                    }
                }
            }
                


            // Errors go to "hycerrors_<entry name>.txt" beside the entry schema, one per line. No
            // file is written when there are none, and a failed write is ignored.
            try
            {
                if (hycErrors.Count > 0)
                {
                    File.WriteAllText(Path.GetDirectoryName(txPath) + @"\hycerrors_" + Path.GetFileNameWithoutExtension(txPath) + ".txt", string.Join(Environment.NewLine, hycErrors.ToArray()));
                }
            }
            catch
            {

            }
            #endregion
            //Backup and reload if changeset is applied
            if (BackupAndReload)
            {
                // The newly built DTS is copied into _DTS2 through serialization, and _DTS goes
                // back to the backup taken at the start, or to null if there was none. The caller
                // then reads the new result from _DTS2 while _DTS keeps its earlier state.
                MemoryStream tmpDTS1 = new MemoryStream();
                BinaryFormatter b1 = new BinaryFormatter();
                b1.Serialize(tmpDTS1, TaxonomyManaging._DTS);

                //restore backup
                if (tmpDTS != null)
                {
                    tmpDTS.Seek(0, SeekOrigin.Begin);
                    BinaryFormatter b2 = new BinaryFormatter();
                    TaxonomyManaging._DTS = b2.Deserialize(tmpDTS) as DTS;
                }
                else
                {
                    TaxonomyManaging._DTS = null;
                }

                //set _DTS2
                tmpDTS1.Seek(0, SeekOrigin.Begin);
                BinaryFormatter b3 = new BinaryFormatter();
                TaxonomyManaging._DTS2 = b3.Deserialize(tmpDTS1) as DTS;

                tmpDTS1.Close();
                tmpDTS1.Dispose();
                if (tmpDTS != null)
                {
                    tmpDTS.Close();
                    tmpDTS.Dispose();
                }
            }
            // Reported even when workers or checks logged errors; failures show only in earlier
            // reports and the log.
            if (_bgw != null) _bgw.ReportProgress(100, "Taxonomy Loding Complete " + txPath);
        }


        /// <summary>
        /// Builds _DTS.CustType from the optional NewTypes.xml in the given folder plus every
        /// simple and complex type in the loaded schemas, sorted by type name.
        /// </summary>
        private void GetCustomItemType(string folderpath)
        {
            List<CustomItemType> clst = new List<CustomItemType>();

            // Reading NewTypes.xml file and stroking in clst.
            string customItemTypeFilePath = Path.Combine(folderpath, "NewTypes.xml");
            if (File.Exists(customItemTypeFilePath))
            {
                // DTDs are ignored and no resolver is set, so no external entity or DTD is fetched
                // while reading the file.
                XmlReaderSettings readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null };
                XDocument xd;
                using (XmlReader reader = XmlReader.Create(customItemTypeFilePath, readerSettings))
                {
                    xd = XDocument.Load(reader);
                }
                // Each "type" element must carry name, base, length, minlength, maxlength and
                // pattern attributes. A missing one throws NullReferenceException; an empty length
                // gives null, and "10" gives 10.0. A non-numeric value throws FormatException.
                // None of these is caught here, so they end LoadEntireTaxonomy.
                clst = xd.Descendants("type").Select(xele => new CustomItemType
                    {
                        ItemTye = xele.Attribute("name").Value,
                        BaseItemType = xele.Attribute("base").Value,
                        Length = xele.Attribute("length").Value == "" ? (double?)null : Convert.ToInt32(xele.Attribute("length").Value),
                        MinLength = xele.Attribute("minlength").Value == "" ? (double?)null : Convert.ToInt32(xele.Attribute("minlength").Value),
                        MaxLength = xele.Attribute("maxlength").Value == "" ? (double?)null : Convert.ToInt32(xele.Attribute("maxlength").Value),
                        Pattern = xele.Attribute("pattern").Value,

                    }).ToList();
            }

            // getting SimpleType and ComplexType from Schema's-- loaded -DTS.
            foreach (var sc in TaxonomyManaging._DTS.XsdSchemas)
            {
                #region simpletype
                foreach (SimpleType clm in sc.SimpleTypes)
                {
                    CustomItemType cct = new CustomItemType();
                    cct.ItemTye = clm.Name;
                    cct.BaseItemType = clm.BaseType;
                    cct.Documentation = clm.Documentation;
                    cct.ItemId = clm.Id;
                    cct.SchemaFileName = sc.FileName;

                    // Without a restriction the length, pattern and enumeration facets keep their
                    // defaults.
                    if (clm.Restriction != null)
                    {
                        cct.Length = clm.Restriction.Length;
                        cct.MaxLength = clm.Restriction.MaxLength;
                        cct.MinLength = clm.Restriction.MinLength;
                        cct.Pattern = clm.Restriction.Pattern;
                        cct.Enumerations = clm.Restriction.Enumerations;
                    }
                    clst.Add(cct);
                }
                #endregion

                #region complextype
                // Complex types with simple content are mapped the same way as simple types.
                foreach (ComplexTypeSimpleContent ccm in sc.ComplexTypes)
                {
                    CustomItemType cct = new CustomItemType();
                    cct.ItemTye = ccm.Name;
                    cct.BaseItemType = ccm.BaseType;
                    cct.Documentation = ccm.Documentation;
                    cct.ItemId = ccm.Id;
                    cct.SchemaFileName = sc.FileName;
                    if (ccm.Restriction != null)
                    {
                        cct.Length = ccm.Restriction.Length;
                        cct.MaxLength = ccm.Restriction.MaxLength;
                        cct.MinLength = ccm.Restriction.MinLength;
                        cct.Pattern = ccm.Restriction.Pattern;
                        cct.Enumerations = ccm.Restriction.Enumerations;
                    }
                    clst.Add(cct);
                }
                #endregion
            }


            if (clst.Count > 0)
            {
                #region sorted by custom item types by name
                // LINQ OrderBy is stable, so types with equal names keep their order: NewTypes.xml
                // entries first, then schema types in schema order.
                clst = (from xsdel in clst orderby xsdel.ItemTye select xsdel).ToList(); // order by type name alphabetically
                #endregion
            }
            // Always replaced, with an empty list when there is neither a file nor any types.
            TaxonomyManaging._DTS.CustType = clst;
        }

        /// <summary>
        /// For each calculation arc that has children (a total), requires a presentation arc in the
        /// sheet with the same target whose preferred label ends, ignoring case, in netlabel,
        /// negatednetlabel, totallabel or negatedtotallabel. For example, a total with a preferred
        /// label ending in "/totalLabel" passes, and one with "/terseLabel" adds a "TOTAL LABEL NOT
        /// FOUND" error naming the sheet role and element.
        /// </summary>
        private void CheckCalculationRecursive(CalculationArc carc, List<PresentationArc> fltPrsArcs, string linkname)
        {
            if (carc.Children != null && carc.Children.Count > 0)
            {
                // totallabel check in corresponding presentation arcs
                bool found = false;
                foreach (PresentationArc item in fltPrsArcs)
                {
                    PresentationArc prac = item as PresentationArc;
                    if (prac.ToHref == carc.ToHref)
                    {
                        if (prac.PreferredLabel.ToLower().EndsWith("netlabel") || prac.PreferredLabel.ToLower().EndsWith("negatednetlabel") || prac.PreferredLabel.ToLower().EndsWith("totallabel") || prac.PreferredLabel.ToLower().EndsWith("negatedtotallabel"))
                        {
                            found = true;
                            break;
                        }
                    }
                }

                if (!found)
                {
                    hycErrors.Add("CALCULATION ERROR>> TOTAL LABEL NOT FOUND, SHEET: " + linkname + " ELEMENT :" + carc.ToHref);
                }


            }

            // Descends into every child; leaf arcs add nothing.
            if (carc.Children != null && carc.Children.Count > 0)
            {
                foreach (CalculationArc child in carc.Children)
                {
                    CheckCalculationRecursive(child, fltPrsArcs, linkname);
                }
            }
        }

        /// <summary>
        /// Walks the presentation tree. A hypercube must be its parent's first child (order 1), and
        /// no other child of that parent, nor anything below such a child, may be a hypercube.
        /// </summary>
        private void CheckHypercube(PresentationArc prac, PresentationArc parentPrac)
        {
            XsdElement ele = txm1.GetElementDetailByHref(prac.ToHref);
            if (ele.SubstitutionGroup == "http://xbrl.org/2005/xbrldt:hypercubeItem")
            {
                #region CHECK HYPERCUBE PARENT BEING FIRST CHILD IN PRESENTATION TREE
                // The order is cast to int before comparing, so any order other than 1 is reported
                // with its value.
                if ((int)prac.Order != 1)
                {
                    hycErrors.Add(prac.ToHref + " has order " + prac.Order + " in presentation linkbase");
                }
                #endregion

                #region CHECK NO OTHER HYPERCUBE CHILD
                if (parentPrac != null)
                {
                    // Siblings whose target equals the hypercube's own are skipped; the others are
                    // searched, with their descendants.
                    foreach (PresentationArc chPrac in parentPrac.Children)
                    {
                        if (chPrac.ToHref == prac.ToHref)
                        {
                            continue;
                        }
                        CheckHypercubePresenceInParentChildrens(chPrac);
                    }
                }
                #endregion
            }

            // Recursion passes the current arc as parent, so every hypercube below the roots gets
            // the sibling check.
            foreach (PresentationArc childPrac in prac.Children)
                CheckHypercube(childPrac, prac);
        }

        /// <summary>
        /// Depth-first search of an arc and all its descendants, adding one error for each
        /// hypercube found.
        /// </summary>
        private void CheckHypercubePresenceInParentChildrens(PresentationArc chPrac)
        {
            XsdElement ele = txm1.GetElementDetailByHref(chPrac.ToHref);
            if (ele.SubstitutionGroup == "http://xbrl.org/2005/xbrldt:hypercubeItem")
            {
                hycErrors.Add(chPrac.ToHref + " is present inside a hypercube-parent-childrens in presentation linkbase");
            }

            foreach (PresentationArc childPrac in chPrac.Children)
                CheckHypercubePresenceInParentChildrens(childPrac);

        }

        /// <summary>
        /// Builds the subtree for a tuple element; returns null when it has no tuple children. The
        /// caller sets the Href of the returned node.
        /// </summary>
        private TupleChildData GetChidData(XsdElement ele)
        {
            TaxonomyManaging txm = new TaxonomyManaging();
            if (ele.TupleChildren != null)
            {
                TupleChildData tlCDt = new TupleChildData();
                tlCDt.ParentElement = ele;
                tlCDt.TupleChild = new List<TupleChildData>();

                foreach (var itm in ele.TupleChildren)
                {
                    TupleChildData innrTlCDt = new TupleChildData();
                    // Same three-part ElementRef split as the tuple loop in LoadEntireTaxonomy.
                    string[] split = itm.ElementRef.Split(':');
                    string prefix = split[0] + ":" + split[1];
                    string name = split[2];
                    XsdElement ele1 = txm.GetHrefByPrefixNameForTuple(prefix, name);
                    // Unlike the top-level tuple loop, an unresolved child is still added below,
                    // as an empty node with no element or href.
                    if (ele1 != null)
                    {
                        if (ele1.TupleChildren != null)
                        {
                            TupleChildData HELL = GetChidData(ele1);
                            innrTlCDt = HELL;
                        }
                        else
                        {
                            innrTlCDt.ParentElement = ele1;
                            innrTlCDt.MaxOccurs = itm.MaxOccurs;
                            innrTlCDt.MinOccurs = itm.MinOccurs;
                        }
                        innrTlCDt.Href = txm.GetHrefByPrefixName(prefix, name);
                    }
                    tlCDt.TupleChild.Add(innrTlCDt);
                   

                }
                return tlCDt;

            }
            else
                return null;

        }

        #region Load Taxonomy
        
        /// <summary>
        /// Arguments for one LoadTaxonomy work item: txPath may be relative to sourcePath, the
        /// folder or URL of the schema that referenced it (empty for the entry schema).
        /// </summary>
        [Serializable]
        public class LoadTaxonomyArgs
        {
            public string txPath;
            public string sourcePath;
            public string impNs;
        }
        /// <summary>
        /// Worker run on a pool thread for one schema. It claims the schema's file name, downloads
        /// or locates the file, reads it, queues its imports and linkbases as further work items,
        /// and adds it to the DTS. Every path ends with one RemoveItem and CheckItem, matching the
        /// AddItem done before this item was queued.
        /// </summary>
        private void LoadTaxonomy(object args)
        {
            SetThreadCulture();
            LoadTaxonomyArgs LtArgs = args as LoadTaxonomyArgs;
            string txPath = LtArgs.txPath;
            string sourcePath = LtArgs.sourcePath;

            try
            {
                // With an empty source path the path is returned as given.
                string spath = ResolvePath(txPath, sourcePath);
                string sourceFolder = "";
                string xsdFileName = "";
                // The last path segment is the key used in SchemaFileNames and on the schema. The
                // rest, with its trailing separator, is the base for resolving this schema's
                // imports and linkbases.
                xsdFileName = GetXsdFolderFile(spath, out sourceFolder);
                // The check and the claim happen under one lock, so two workers that reach the
                // same file name load it only once.
                lock (thisLock2)
                {
                    if (SchemaFileNames.Contains(xsdFileName))
                    {
                        // A duplicate still balances its counter before returning.
                        RemoveItem();
                        CheckItem();
                        return;
                    }
                    {
                        if (!SchemaFileNames.Contains(xsdFileName)) SchemaFileNames.Add(xsdFileName);
                    }

                    
                }
                string spath1 = spath;
                // A remote schema is saved to the download folder under its file name and read
                // from there.
                if (spath.StartsWith("http:") || spath.StartsWith("https:"))// from internet
                {
                    DownloadFileFromHttp(xsdFileName, spath);
                    spath1 = DownloadFolderPath + xsdFileName;
                }
                // A local file that is not found falls back to a copy of the same name in the
                // download folder. Otherwise the FileNotFoundException is logged and reported by
                // the catch below.
                if (!File.Exists(spath1))
                {
                    if (File.Exists(DownloadFolderPath + xsdFileName))
                        spath1 = DownloadFolderPath + xsdFileName;
                    else
                        throw new FileNotFoundException("FileNotFound", spath1); 
                }
                
                SchemaClass schc = new SchemaClass();
                XsdSchema xsdS = schc.ReadSchema(spath1);  // load xsd schema from xsd file
                xsdS.FileName = xsdFileName;

                // if Xsd schema refers to more xsd
                if (xsdS.Imports != null && xsdS.Imports.Count > 0)
                {
                    foreach (Import impt in xsdS.Imports)
                    {
                        string folder = ""; //  to get folder name of xsd
                        string impFileName = ""; // to get filename

                        impFileName = GetXsdFolderFile(impt.ImpSchLoc, out folder);
                        
                        // A quick pre-check that does not claim the name. If another worker claims
                        // it first, the queued item simply returns at its own check above.
                        lock (thisLock2)
                        {
                            if (SchemaFileNames.Contains(impFileName))
                            {
                                continue;
                            }
                        }

                        // Relative import locations are resolved against this schema's folder in
                        // the child item.
                        LoadTaxonomyArgs ltax = new LoadTaxonomyArgs() { txPath = impt.ImpSchLoc, sourcePath = sourceFolder, impNs = impt.ImpNs };
                        if (_bgw != null) _bgw.ReportProgress(0, "Loading Schema " + txPath);
                        // Raised before queuing and before this worker's own RemoveItem, so the
                        // counter can't reach zero while children are pending.
                        AddItem();
                        ThreadPool.QueueUserWorkItem(LoadTaxonomy, ltax);
                    }
                }
                if (xsdS.LinkbaseRefs != null && xsdS.LinkbaseRefs.Count > 0)
                {
                    // When loadlb is true, only label linkbases are loaded for this schema. With
                    // loadAllLevelLinkbases false, the schema whose name ends the entry path gets
                    // all linkbases and every other schema gets only labels. With it true, every
                    // schema gets all linkbases. For example, an imported "core.xsd" gets just its
                    // label linkbase unless the flag is set.
                    bool loadlb = true;
                    if (!loadAllLevelLinkbases)
                    {
                        // A suffix match, so any schema whose file name ends the entry path counts
                        // as the entry schema.
                        if (TaxonomyManaging._DTS.EntryPath.EndsWith(xsdFileName)) // used for Multi Schema 
                            loadlb = false; 
                    }
                    else
                    {
                        loadlb = false;
                    }

                    // loaded xsd linked with more linkbases.
                    foreach (LinkbaseRef lnbref in xsdS.LinkbaseRefs)
                    {
                        #region for testing Label
                        if (loadlb && lnbref.Role != "http://www.xbrl.org/2003/role/labelLinkbaseRef")
                        {
                            continue;
                        }
                        #endregion
                        LoadLinkbaseArgs ttd = new LoadLinkbaseArgs() { lnbref = lnbref, sourcePath = sourceFolder, xsdFileName = xsdFileName };
                        if (_bgw != null) _bgw.ReportProgress(0, "Loading Linkbase " + lnbref.Href);
                        AddItem();
                        ThreadPool.QueueUserWorkItem(LoadLinkbase, ttd);
                    }
                }
                // Added after its children are queued, so the order of XsdSchemas depends on
                // thread timing.
                lock (lockSchemaAdd)
                {
                    TaxonomyManaging._DTS.XsdSchemas.Add(xsdS);
                }
                if (_bgw != null) _bgw.ReportProgress(0, "Load Schema Complete " + txPath);
            }
            catch (Exception ex)
            {
                // Failures are logged and reported, but the worker still falls through to
                // RemoveItem and CheckItem, so the waiting caller is released.
                if (!string.IsNullOrEmpty(_logFilePath))
                {
                    lock (lockLog)
                    {
                        File.AppendAllText(_logFilePath, Environment.NewLine + Environment.NewLine + "TaxonomyLoading: " + DateTime.Now.ToString() + "LoadTaxonomy File:" + LtArgs.txPath + ex.ToString());
                    }
                }
                if (_bgw != null) _bgw.ReportProgress(0, "Error: in processing file " + LtArgs.txPath + Environment.NewLine + ex.ToString());
            }
            RemoveItem();
            CheckItem();
        }
        #endregion
        #region Load Linkbases for Updations
        /// <summary>
        /// Arguments for one LoadLinkbase work item: the reference, the folder of the schema that
        /// declared it, and that schema's file name, which is stamped on the loaded linkbase.
        /// </summary>
        [Serializable]
        public class LoadLinkbaseArgs
        {
            public LinkbaseRef lnbref;
            public string sourcePath;
            public string xsdFileName;
        }
        /// <summary>
        /// Worker for one linkbase reference. It resolves and fetches the file like LoadTaxonomy,
        /// picks the reader from the reference role, stamps the schema and file names, and adds the
        /// result to the matching DTS list under that list's lock. A reference with any other role
        /// is fetched but nothing is added.
        /// </summary>
        private void LoadLinkbase(object args)
        {
            SetThreadCulture();
            LoadLinkbaseArgs LkArgs = args as LoadLinkbaseArgs;
            LinkbaseRef lnbref = LkArgs.lnbref;

            string sourcePath = LkArgs.sourcePath;
            string xsdFileName = LkArgs.xsdFileName;
            try
            {
                // Relative hrefs resolve against the declaring schema's folder.
                string path1 = ResolvePath(lnbref.Href, sourcePath); // fullpath of linkbase with relative path concat

                string folder = "";
                string fileName = "";

                // Only the file name is needed here; it names the downloaded copy and the
                // linkbase's FileName.
                fileName = GetXsdFolderFile(path1, out folder); // folder name for each linkbase

                string path11 = path1;
                if (path1.StartsWith("http:") || path1.StartsWith("https:"))
                {
                    DownloadFileFromHttp(fileName, path1);
                    path11 = DownloadFolderPath + fileName;
                }
                // Same fallback as for schemas: use a copy of the same name in the download
                // folder, or throw to the catch below.
                if (!File.Exists(path11))
                {
                    if (File.Exists(DownloadFolderPath + fileName))
                        path11 = DownloadFolderPath + fileName;
                    else
                        throw new FileNotFoundException("FileNotFound", path11);
                }
                if (lnbref.Role == "http://www.xbrl.org/2003/role/presentationLinkbaseRef")
                {
                    PresentationClasses pcm = new PresentationClasses();
                    PresentationLinkbase pvb = pcm.ReadPresentationLinkbase(path11);// load presentation linkbase with relative path..
                    pvb.SchemaFileName = xsdFileName;
                    pvb.FileName = fileName;
                    lock (lockPresAdd)
                    {
                        TaxonomyManaging._DTS.PresentationLinkbases.Add(pvb);
                    }
                }
                else if (lnbref.Role == "http://www.xbrl.org/2003/role/calculationLinkbaseRef")
                {

                    CalculationClasses pcm = new CalculationClasses();
                    CalculationLinkbase pvb = pcm.ReadCalculationLinkbase(path11);
                    pvb.SchemaFileName = xsdFileName;
                    pvb.FileName = fileName;
                    lock (lockCalcAdd)
                    {
                        TaxonomyManaging._DTS.CalculationLinkbases.Add(pvb);
                    }
                }
                else if (lnbref.Role == "http://www.xbrl.org/2003/role/definitionLinkbaseRef")
                {
                    DefinitionClasses pcm = new DefinitionClasses();
                    DefinitionLinkbase pvb = pcm.ReadDefinitionLinkbase(path11);
                    pvb.SchemaFileName = xsdFileName;
                    pvb.FileName = fileName;
                    lock (lockDefAdd)
                    {
                        TaxonomyManaging._DTS.DefinitionLinkbases.Add(pvb);
                    }
                }
                else if (lnbref.Role == "http://www.xbrl.org/2003/role/labelLinkbaseRef")
                {
                    LabelClasses pcm = new LabelClasses();
                    LabelLinkbase pvb = pcm.ReadLabelLinkbase(path11);
                    pvb.SchemaFileName = xsdFileName;
                    pvb.FileName = fileName;
                    lock (lockLabAdd)
                    {
                        TaxonomyManaging._DTS.LabelLinkbases.Add(pvb);
                    }

                    
                }
                else if (lnbref.Role == "http://www.xbrl.org/2003/role/referenceLinkbaseRef")
                {
                    ReferenceClasses pcm = new ReferenceClasses();
                    ReferenceLinkbase pvb = pcm.ReadReferenceLinkbase(path11);
                    pvb.SchemaFileName = xsdFileName;
                    pvb.FileName = fileName;
                    // Reference linkbases share the label lock; each list is still only changed
                    // while one lock is held.
                    lock (lockLabAdd)
                    {
                        TaxonomyManaging._DTS.ReferenceLinkbases.Add(pvb);
                    }
                }
                if (_bgw != null) _bgw.ReportProgress(0, "Load Linkbase Complete " + lnbref.Href);
            }
            catch (Exception ex)
            {
                // As in LoadTaxonomy, the error is logged and reported, and the counter is still
                // released below.
                if (!string.IsNullOrEmpty(_logFilePath))
                {
                    lock (lockLog)
                    {
                        File.AppendAllText(_logFilePath, Environment.NewLine + Environment.NewLine + "TaxonomyLoading: " + DateTime.Now.ToString() + "LoadLinkbase File:" + LkArgs.lnbref + ex.ToString());
                    }
                }
                if (_bgw != null) _bgw.ReportProgress(0, "Error: in processing file " + LkArgs.lnbref + Environment.NewLine + ex.ToString());
            }
            RemoveItem();
            CheckItem();
        }

        
        
        /// <summary>
        /// Splits a path into its last segment (returned) and everything before it (xsdFolder,
        /// keeping the trailing separator). URLs split on '/' only, and local paths on both
        /// slashes. For example, "dir/sub\a.xsd" gives "a.xsd" and "dir/sub\". A path ending in a
        /// separator gives an empty name and the whole path as folder.
        /// </summary>
        private string GetXsdFolderFile(string txPath, out string xsdFolder)
        {
            string[] files = null;
            if (txPath.StartsWith("http:") || txPath.StartsWith("https")) 
            {
                files = txPath.Split('/');
            }
            else
            {
                files = txPath.Split('\\', '/');
            }
            string xsdFileName = files[files.Length - 1]; // the last item is the file name
            // till here, we got file name
            xsdFolder = txPath.Substring(0, txPath.Length - xsdFileName.Length); // txpath .. and xsd file name .. length difference
            return xsdFileName;
        }

        // orignal path from linkbase 

        private string ResolvePath(string path, string sourceFilePath)
        {
            // Absolute URLs are returned unchanged.
            if (path.StartsWith("http:") || path.StartsWith("https:")) // if it is from internet return url
            {
                return path;
            }
            // A colon at index 1 marks a drive-letter path such as "C:...", which is already
            // absolute.
            if (path.IndexOf(':') == 1)
            {
                return path;
            }
            // With no source path, a relative path comes back unchanged and is then read relative
            // to the process's working folder.
            if (sourceFilePath != "")
            {
                // Standard URI resolution drops the last segment of a base that lacks a trailing
                // slash, which is why callers pass folders with their separator kept.
                if (sourceFilePath.StartsWith("http:") || sourceFilePath.StartsWith("https:"))
                {
                    path = path.Replace('\\', '/');
                    Uri resolvedUri = new Uri(new Uri(sourceFilePath), path);
                    path = resolvedUri.AbsoluteUri;
                }
                else
                {
                    // For a local base, for example "C:\t\s\" with "..\core\x.xsd", the result is
                    // the local path of the combined file URI, with ".." segments collapsed.
                    path = path.Replace('/', '\\');
                    Uri resolvedUri = new Uri(new Uri(sourceFilePath), path);
                    path = resolvedUri.LocalPath;
                }
            }
            return path;
        }
        /// <summary>
        /// Saves a remote file into DownloadFolderPath under the given name unless a file of that
        /// name is already there. Any failure comes out as a FileNotFoundException, which the
        /// calling worker logs.
        /// </summary>
        private void DownloadFileFromHttp(string xsdFileName, string address)
        {
            string folder = DownloadFolderPath;
            // A name that contains a directory part, or that is "..", is refused, so the saved
            // file stays directly inside the download folder.
            if (xsdFileName != Path.GetFileName(xsdFileName) || xsdFileName == "..")
            {
                throw new FileNotFoundException("FileDownloadFailed" + Environment.NewLine + address, xsdFileName);
            }
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
            // An existing file is reused without comparing its content with the remote one.
            if (!File.Exists(folder + xsdFileName)) // overwrite check
            {
                try
                {
                    WebClient webClient = new WebClient();
                    // The system default proxy with the current user's credentials is used, unless
                    // proxy settings were supplied.
                    System.Net.IWebProxy defaultWebProxy = System.Net.HttpWebRequest.DefaultWebProxy;
                    defaultWebProxy.Credentials = System.Net.CredentialCache.DefaultCredentials;
                    webClient.Proxy = defaultWebProxy;
                    
                    if(proxyObject!=null)
                    {
                        // The proxy is built from server and port joined with ':' and bypasses
                        // local addresses. The stored password is converted from its SecureString
                        // form for the credential.
                        WebProxy proxySetting = new WebProxy(proxyObject.server + ":" + proxyObject.port, true);
                        proxySetting.Credentials = new NetworkCredential(proxyObject.Username, ProxySettings.SecureStringToString(proxyObject.Password), proxyObject.Domain);
                        webClient.Proxy = proxySetting;
                    }
                    webClient.DownloadFile(address, folder + xsdFileName);
                }
                catch(Exception ex)
                {
                    // The original exception text is carried in the new exception's file name
                    // field.
                    throw new FileNotFoundException("FileDownloadFailed" + Environment.NewLine + address,ex.ToString());
                }
            }
        }
        #endregion


        /// <summary>
        /// Called before each work item is queued.
        /// </summary>
        public void AddItem()
        {
            lock (thisLock)
            {
                items++;
            }
        }
        /// <summary>
        /// Called once by each work item when it ends, before CheckItem.
        /// </summary>
        public void RemoveItem()
        {
            lock (thisLock)
            {
                items--;
            }
        }
        /// <summary>
        /// Decrement and check take the lock separately, so two finishing workers may both see zero
        /// and both set the event; setting it again has no further effect.
        /// </summary>
        public void CheckItem()
        {
            lock (thisLock)
            {
                if (items == 0)// when total count reaches 0, import is comple
                    mre[0].Set();
            }
        }

        /// <summary>
        /// One-element array so WaitHandle.WaitAll can be used. A new event is created by each
        /// LoadEntireTaxonomy call.
        /// </summary>
        private ManualResetEvent[] mre;
        
        /// <summary>
        /// Called at the start of LoadEntireTaxonomy and of each worker, so culture-dependent
        /// parsing on every thread follows the configured culture.
        /// </summary>
        private void SetThreadCulture()
        {
            if (!string.IsNullOrEmpty(app_culture))
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo(app_culture);
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(app_culture);
            }
        }
    }
}
