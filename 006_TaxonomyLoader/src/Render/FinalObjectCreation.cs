/*
 * Turns an uploaded XBRL zip into one serialized rendering object. The zip is extracted into a new
 * folder, and the instance and its first referenced schema are read. Hrefs are resolved for
 * explicit members, elements and tuples. Then every presentation role is walked in turn: its tree
 * is flattened, split into column headings and dimension members, and turned into data tables.
 * Roles that yield content become PrimeObjects, which are gathered into an EntireObject and
 * binary-serialized to a .dev file whose path is returned. The other types are serializable
 * containers for that object graph.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TaxonomyLoader;
using System.Windows.Forms;
using System.IO;
using System.IO.Compression;
using System.Runtime.Serialization.Formatters.Binary;
using TaxonomyLoader.Render;

namespace TaxonomyLoader.Render
{
    [Serializable]
    public class CustomObj
    {
        public string Nodename="";
        public List<string> NodePath = new List<string>() ;  
    }
    /// <summary>
    /// A flattened presentation-tree node carrying its depth, its arc and, once looked up, the
    /// schema element the arc points to.
    /// </summary>
    [Serializable]
    public class GenNode : IComparable
    {
        private string presentationLink;
        private GenNode parentNode;
        private string labelname;
        private PresentationArc preArc;
        private XsdElement xelementDetails;

        public string Labelname { get { return this.labelname; } set { this.labelname = value; } }
        public GenNode ParentNode { get { return this.parentNode; } set { this.parentNode = value; } }
        private int dept = 0;
        public int Dept { get { return this.dept; } set { this.dept = value; } }
        public string PresentationLink { get { return this.presentationLink; } set { this.presentationLink = value; } }
        public PresentationArc PreArc { get { return this.preArc; } set { this.preArc = value; } }
        public XsdElement XelementDetails { get { return this.xelementDetails; } set { this.xelementDetails = value; } }
        /// <summary>
        /// Returns 0 when both depths match and 1 otherwise, whichever depth is larger. Depth 2
        /// against 3 gives 1, and so does 3 against 2. A null or non-GenNode argument gives 0.
        /// </summary>
        public int CompareTo(object obj)
        {
            int res = 0;
            GenNode obj1 = obj as GenNode;
            
                if (obj1 != null)
                {
                    if (this.Dept == obj1.Dept) res = 0;
                    else res = 1;

                }
            
            return res;
        }
    }

    /// <summary>
    /// Holds a fact's text, its context reference and a hierarchy list, all initialised empty so
    /// they are non-null until replaced.
    /// </summary>
    [Serializable]
    public class Xbrlnode
    {
        private string nodeData = "";
        private string contextRef = "";

        private List<string> hierarchy = new List<string>();
        public string ContextRef { get { return this.contextRef; } set { this.contextRef = value; } }
        public string NodeData { get { return this.nodeData; } set { this.nodeData = value; } }
        public List<string> Hierarchy { get { return this.hierarchy; } set { this.hierarchy = value; } }

    }
    [Serializable]
    public class GetDmoainValue
    {
        public string ElementName = "";
        public string Id = "";
        public GetDmoainValue(string Element, string ID)
        {
            this.ElementName = Element;
            this.Id = ID;

        }
    }
    /// <summary>
    /// The rendering result for a single presentation role. Dict and DictFoot start empty, while
    /// DtText, DsTuple and LstGenItem stay null until the builder fills them in.
    /// </summary>
    [Serializable]
    public class PrimeObject
    {
        private int primeIndex=0;
        private DataTable dtText;
        private Dictionary<string,DataTable> dict = new Dictionary<string,DataTable>();
        private DataSet dsTuple;
        private Dictionary<string, string> dictFoot = new Dictionary<string, string>();
        private string roleUri;
        private string title;
        private List<GenNode> lstGenItem;
        public int PrimeIndex { get { return this.primeIndex; } set { this.primeIndex = value; } }
        public DataSet DsTuple { get { return this.dsTuple; } set { this.dsTuple = value; } }
        public Dictionary<string, string> DictFoot { get { return this.dictFoot; } set { this.dictFoot = value; } }
        public List<GenNode> LstGenItem { get { return this.lstGenItem; } set { this.lstGenItem = value; } }
        public string Title { get { return this.title; } set { this.title = value; } }
        public string RoleUri { get { return roleUri; } set { roleUri = value; } }

        public Dictionary<string, DataTable> Dict { get { return this.dict; } set { this.dict = value; } }
        public DataTable DtText { get { return dtText; } set { this.dtText = value; } }
    }   
    /// <summary>
    /// Root of the serialized graph. BinaryFormatter walks everything reachable from it, so each
    /// type stored here must stay [Serializable].
    /// </summary>
    [Serializable]
    public class EntireObject
    {        
        private PrimeObject[] pobj;
        private string instancefilename;
        private DataTable dtUnit;

        public string Instancefilename { get { return instancefilename; } set { instancefilename = value; } }
        public PrimeObject[] Pobj { get { return pobj; } set { this.pobj = value; } }
        public DataTable DtUnit { get { return dtUnit; } set { this.dtUnit = value; } }
    }
    [Serializable]
    public class FinalObjectCreation
    {
        /// <summary>
        /// Needs the zip to hold an instance that references at least one schema, since xsdAll[0]
        /// is read without a check.
        /// </summary>
        public string CreatFinalObject_GetPath(string ZipFilepathsource)
        {
            DataSet ds = new DataSet();

            TaxonomyManaging tm = new TaxonomyManaging();

            TaxonomyHelper th = null;

            EntireObject eobj = new EntireObject();
            PrimeObject[] pobj;
            
            string instanceName = "";
            // These paths are joined to the folder name by plain concatenation, so the upload path
            // must end with a directory separator.
            string basepath = IEntity.Settings.BaseTexonomyPath;
            string sobjctsPth = IEntity.Settings.UploadedTexonomyPath;

            // The "N" format gives 32 hex digits without hyphens, so two uploads in the same
            // second still get distinct folders.
            string directoryname = System.DateTime.Now.ToString("dd_mm_yyyy_hh_mm_ss_tt") + "_" + Guid.NewGuid().ToString("N"); // a fresh folder per upload
            Directory.CreateDirectory(sobjctsPth + directoryname);
            string tempPath = sobjctsPth + directoryname;
            ZipFile.ExtractToDirectory(ZipFilepathsource, tempPath);

            instanceName = RenderingFunctions.FinInstanceFilePath(tempPath);
            
            InstanceClass ic = new InstanceClass();
            InstanceData isinstd = ic.ReadInstance(instanceName);
            DataTable dtUnit = RenderingFunctions.renderUnitLegends(isinstd.insUns);


            // Only the first schema reference counts. Its file name is searched for inside the
            // extracted folder, not at the referenced location.
            List<string> xsdAll = RenderingFunctions.getXsdAll(instanceName);
            string Xsdfname = Path.GetFileName(xsdAll[0]);                
            string fullXsdDir = RenderingFunctions.GetXsdFilePathFromFileName(Xsdfname, tempPath);
            try
            {
                th = new TaxonomyHelper(basepath, fullXsdDir);
            }
            catch (Exception th_ex)
            {
                throw th_ex;
            }

            // Hrefs are filled in before any role is processed, because later steps match by href,
            // as in the tuple match below, and carry hrefs into domainValue.
            foreach (InstanceContext icn in isinstd.insCtxs)
            {
                foreach (ExplicitMember em in icn.explicitMembers)
                {
                    em.DimensionHref = tm.GetHrefByPrefixName(em.DimensionNs, em.Dimension);
                    em.DomainHref = tm.GetHrefByPrefixName(em.DomainNs, em.Domain);
                }
            }
            foreach (InstanceElement inselmt in isinstd.insEls)
            {
                inselmt.ElementHref = tm.GetHrefByPrefixName(inselmt.ElementNs, inselmt.Element);
            }

            // Gives each tuple a running number in instance order, starting at 1, so the third
            // tuple gets 3.
            int c = 1;
            foreach (TupleInstance tp in isinstd.TplTnst)
            {
                tm.SetIdAndHrefForTupleInstance(tp, c, "");
                c++;
            }
            #region Presentation
            // One slot is allocated per presentation link. The array is trimmed later to the roles
            // actually kept.
            List<TaxonomyManaging.ExtendedLink> lstPresLinks = tm.GetExtendedLinks("http://www.xbrl.org/2003/role/presentationLinkbaseRef");
            pobj = new PrimeObject[lstPresLinks.Count];
            
            // Counts the kept roles and is also the next free slot. A skipped role leaves index
            // unchanged, so the next role's new PrimeObject overwrites that slot.
            int index = 0;
            
            #region tuple
            foreach (TaxonomyManaging.ExtendedLink item in lstPresLinks)
            {
                pobj[index] = new PrimeObject();
                // A new DataSet per role keeps each role's tuple tables apart. Only kept roles
                // store it.
                ds = new DataSet();
                List<TupleChildData> tplchildren = new List<TupleChildData>();
                // Returns the role's tree root and fills tplchildren with the tuple children it
                // contains.
                TreeNode rootNode = th.GetPresentationTree(item.RoleUri, ref tplchildren);
                // Each tuple child is paired with every instance tuple of the same href through a
                // full scan, so the cost grows with children times tuples.
                foreach (TupleChildData tcd in tplchildren)
                {
                    List<TupleInstance> instance = new List<TupleInstance>();
                    foreach (TupleInstance chld in isinstd.TplTnst)
                    {
                        TupleInstance tp = chld;
                        if (tcd.Href == tp.ElementHref)
                        {
                            instance.Add(tp);
                        }
                    }
                    RenderingFunctions.ResolveTupleDataTables(tcd, instance, ref ds);
                }

                List<GenNode> lstDepth = new List<GenNode>();
                // The dimension logic below relies on lstDepth listing a dimension before the
                // deeper nodes that follow it as members.
                RenderingFunctions.TreeTraverse(rootNode, ref lstDepth);

                List<XsdElement> lstColHeadings = new List<XsdElement>();
                List<ExplicitMember> domainValue = new List<ExplicitMember>();
                bool hasDim = false;
                int dimDept = 0;
                string DimNs = "", DimensionName = "", dimHref = "";
                // Works as a small state machine. A dimensionItem opens a dimension at its depth.
                // Items deeper than that become its domain members, and the first item that is not
                // deeper closes it and becomes a column heading. For example, a dimension at depth
                // 2, members at depth 3 and then an item at depth 2 give two members and one
                // heading. Other substitution groups leave the state unchanged.
                foreach (GenNode gn in lstDepth)
                {
                    XsdElement xElmntDetails = null;
                    string pLName = "";
                    // Nodes without an arc, such as the root, keep null details and play no part
                    // in headings or members.
                    if (gn.PreArc != null)
                    {
                        if (gn.Dept == 1)
                            xElmntDetails = tm.GetElementDetailByHref(gn.PreArc.ToHref, ref pLName);
                        else
                            xElmntDetails = tm.GetElementDetailByHref(gn.PreArc.ToHref, ref pLName);
                    }
                    gn.XelementDetails = xElmntDetails;
                    if (xElmntDetails != null)
                    {
                        string sg = xElmntDetails.SubstitutionGroup;
                        switch (sg)
                        {
                            case @"http://www.xbrl.org/2003/instance:item":
                                if (hasDim && gn.Dept > dimDept) // members sit under their dimension; line items do not
                                {
                                    string rsltDomain = xElmntDetails.Name; ;
                                    // pLName, filled by the lookup, is stored as the member's
                                    // namespace, and the dimension's own lookup result serves as
                                    // DimensionNs.
                                    domainValue.Add(new ExplicitMember()
                                    {
                                        Dimension = DimensionName,
                                        DomainNs = pLName,
                                        Domain = rsltDomain,
                                        DimensionNs = DimNs,
                                        DimensionHref = dimHref, DomainHref = gn.PreArc.ToHref
                                    });
                                    break;

                                }
                                hasDim = false; // past the dimension's members
                                lstColHeadings.Add(xElmntDetails);
                                break;
                            // A later dimension replaces the remembered one, so members always
                            // attach to the most recent dimension.
                            case @"http://xbrl.org/2005/xbrldt:dimensionItem":
                                hasDim = true;
                                dimDept = gn.Dept;
                                DimNs = pLName;
                                DimensionName = xElmntDetails.Name;
                                dimHref = gn.PreArc.ToHref;
                                break;

                            default:
                                break;
                        }


                    }
                }

                // Keeps only the nodes whose element became a heading, in flattened-tree order.
                List<GenNode> lstGenItem = new List<GenNode>();
                foreach (GenNode gn in lstDepth)
                {
                    if (gn.XelementDetails != null && lstColHeadings.Contains(gn.XelementDetails)) // GetDatatable pairs it with lstColHeadings
                        lstGenItem.Add(gn);
                }

                Dictionary<string, DataTable> itemdt = new Dictionary<string, DataTable>();
                Dictionary<string, string> dictFoot = new Dictionary<string, string>();
                // Returns the text table and fills itemdt and dictFoot through ref.
                DataTable dtTempText = RenderingFunctions.GetDatatable(lstColHeadings, domainValue, lstDepth, ref itemdt, isinstd, lstGenItem, ref dictFoot);
                // A role with no rows is dropped together with its tuple tables.
                if (dtTempText.Rows.Count > 0)
                {
                    // The column test runs on the trimmed table, so columns that held only blanks
                    // cannot keep a role.
                    dtTempText = RenderingFunctions.RemoveBlannkColumn(dtTempText);
                    if (dtTempText.Columns.Count > 1 || ds.Tables.Cast<DataTable>().Any(t => t.Rows.Count > 0)) // a role whose facts are all in tuples keeps its tuple rows
                    {
                        dtTempText.TableName = item.Title;
                        pobj[index].Dict = itemdt;
                        pobj[index].DtText = dtTempText;
                        pobj[index].RoleUri = item.RoleUri;
                        pobj[index].Title = item.Title;
                        pobj[index].LstGenItem = lstGenItem;
                        pobj[index].DictFoot = dictFoot;
                        // Holds the role's position in the trimmed array, not among all
                        // presentation links.
                        pobj[index].PrimeIndex = index;
                        pobj[index].DsTuple = ds;
                        index++;
                    }
                }
            }
            #endregion
            #endregion
            eobj.DtUnit = dtUnit;
            // Trims the array to the kept roles. For example, 10 links with 7 kept leaves a length
            // of 7.
            Array.Resize(ref pobj, index);
            eobj.Pobj = pobj;
            eobj.Instancefilename = Path.GetFileName(instanceName);
            // The file name comes from the instance name alone. FileMode.Create therefore
            // overwrites an earlier .dev file for a same-named instance, even though each upload
            // gets its own extraction folder.
            string sfname = IEntity.Settings.SobjectsPath + Path.GetFileName(instanceName) + ".dev";
            // This has no effect when the folder already exists.
            Directory.CreateDirectory(IEntity.Settings.SobjectsPath);
            using (FileStream fs = new FileStream(sfname, FileMode.Create))
            {
                new BinaryFormatter().Serialize(fs, eobj);
            }
            return sfname;
        }
        public FinalObjectCreation()
        {
        }
    }
}
