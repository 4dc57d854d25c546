/*
 * Static helpers that turn parsed XBRL instance data and a presentation tree into DataTables for
 * display, and find files inside an extracted folder. TreeTraverse flattens a TreeNode tree into a
 * GenNode list. GetDatatable uses that list for labels, ValidExplMem and ValidElement to choose
 * and order contexts and facts, and AddXelementDetails to fill the caller's DictXsd with
 * per-element property tables. RemoveBlannkColumn is meant to run on the grid afterwards, because
 * it looks for the "LineItems" marker row that GetDatatable writes. The static fields Filepath and
 * ParentTableName are shared by every caller and keep their values between calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using TaxonomyLoaderProcessor.Render;
using System.Windows.Forms;
using System.Configuration;
using System.Data;
using System.Linq;

namespace TaxonomyLoaderProcessor.Render
{
    class RenderingFunctions
    {
        /// <summary>
        /// Last path matched by GetXsdFilePathFromFileName. Its recursive calls report a match only
        /// through this field, because their return values are ignored, and nothing clears it
        /// between searches.
        /// </summary>
        static string Filepath = "";
        /// <summary>
        /// Set at the start of each ResolveTupleDataTables call; each call finishes reading it
        /// before its recursive calls overwrite it.
        /// </summary>
        static string ParentTableName = "";
        /// <summary>
        /// Removes, in place, every column whose cells below the first "LineItems" row are all
        /// empty, and returns the same table. Example: rows Date, a dimension row, LineItems,
        /// itemA, itemB; k becomes 2, so a column with a date but "" in itemA and itemB is dropped.
        /// If no LineItems row exists, k stays 0 and every row from index 1 is checked.
        /// </summary>
        public static DataTable RemoveBlannkColumn(DataTable dt)
        {
            int k = 0;
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                if (dt.Rows[i][0].ToString() == "LineItems")
                {
                    k = i;
                   break;
                }
            }
            
            // Names are collected first and removed afterwards, because removing columns inside
            // the index loop would shift the remaining column indexes.
            System.Collections.ArrayList al = new System.Collections.ArrayList();
            bool del = true;
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                del = true;
                for (int j = k + 1; j < dt.Rows.Count; j++)
                {
                    // A DBNull cell converts to "", so null cells count as empty too.
                    var ch = dt.Rows[j][i].ToString();
                    if (ch != "")
                    {
                        del = false;
                    }
                }
                if (del)
                {
                    al.Add(dt.Columns[i].ColumnName);
                }
            }
            foreach (string str in al)
            {
                dt.Columns.Remove(str);
            }
            return dt;
        }

        /// <summary>
        /// Depth-first search for the instance document. It checks every file in this folder first,
        /// taking the first whose top-level node has local name "xbrl" in any letter case. Only
        /// then does it recurse into subfolders in GetDirectories order. Returns "" when nothing
        /// matches.
        /// </summary>
        public static string FinInstanceFilePath(string zipfilesFolderpath)
        {
            string path = "";
            XmlDocument xdoc = null;
            DirectoryInfo directory = new DirectoryInfo(zipfilesFolderpath);
            FileInfo[] files = directory.GetFiles();
            foreach (FileInfo file in files)
            {
                xdoc = new XmlDocument();
                try
                {
                    xdoc.Load(file.FullName);
                }
                catch
                {
                    // Files that fail to parse as XML, such as images or schema leftovers, are
                    // skipped.
                    continue;
                }

                foreach (XmlNode node in xdoc.ChildNodes)
                {
                    if (node.LocalName.ToLower() == "xbrl")
                    {
                        path = file.FullName;
                        return path;
                    }
                }
            }
            // Reached only when no file in this folder matched; the first subfolder that yields a
            // non-empty path ends the search.
            DirectoryInfo[] directories = directory.GetDirectories();
            
            foreach (DirectoryInfo dir in directories)
            {
                path = FinInstanceFilePath(dir.FullName);
                if (path != "")
                    return path;

            }
            return path;
        }

        /// <summary>
        /// Matches the file name ignoring case and surrounding spaces. A match in this folder is
        /// returned at once. Subfolders are all searched even after one matches, so a later
        /// subfolder's match overwrites an earlier one in Filepath. When nothing matches anywhere,
        /// the value left in Filepath from any earlier call is returned.
        /// </summary>
        public static string GetXsdFilePathFromFileName(string XsdFileName, string zipfilepath)
        {
            DirectoryInfo directory = new DirectoryInfo(zipfilepath);
            FileInfo[] files = directory.GetFiles();
            foreach (FileInfo file in files)
            {
                if (Path.GetFileName(file.FullName).ToLower().Trim() == XsdFileName.ToLower().Trim())
                {
                    Filepath = file.FullName;
                    return Filepath;
                }
            }
            DirectoryInfo[] directories = directory.GetDirectories();
            foreach (DirectoryInfo dir in directories)
            {
                GetXsdFilePathFromFileName(XsdFileName, dir.FullName);
            }
            return Filepath;
        }

        /// <summary>
        /// Row 0 holds the literal header texts "Unit" and "Color" as data. Each later row holds
        /// one unit's upper-cased id and its configured color.
        /// </summary>
        public static DataTable renderUnitLegends(List<InstanceUnit> list)
        {
            DataTable dt = new DataTable("UnitsData");
            dt.Columns.Add("Unit", typeof(string));
            dt.Columns.Add("Color", typeof(string));
            DataRow dr = dt.NewRow();
            dr["Unit"] = "Unit";
            dr["Color"] = "Color";
            dt.Rows.Add(dr);
            bool flag = true;
            foreach (InstanceUnit unit in list)
            {
                dr = dt.NewRow();
                dr["Unit"] = unit.Id.ToUpper();
                string color = GetColor(unit.Id);
                // Only the first unit with no configured color gets black; later unconfigured
                // units keep "". Example: units USD, EUR, shares give USD "#000000", EUR "",
                // SHARES the SHARES setting.
                if (color == "" && flag != false)
                {
                    color = "#000000" ;
                    flag = false;
                }
                // "color" still finds the "Color" column, because DataTable falls back to a
                // case-insensitive name match.
                dr["color"] = color;               
                dt.Rows.Add(dr);
                
            }
            return dt;
        }

        /// <summary>
        /// Checks run in this order on the upper-cased id, so "SharesPerShare" gets the SHARES
        /// color, not PERSHARE. "USDPerShare" becomes "USDPERSHARE" and gets PERSHARE. The matching
        /// appSettings key must exist, since a missing key yields null and ToString then throws.
        /// </summary>
        public static string GetColor(string unitID)
        {
            if (unitID.ToUpper().StartsWith("SHARE"))
            {
                return ConfigurationSettings.AppSettings["SHARES"].ToString();
            }
            if (unitID.ToUpper().EndsWith("PERSHARE"))
            {
                return ConfigurationSettings.AppSettings["PERSHARE"].ToString();
            }
            if (unitID.ToUpper().EndsWith("PURE"))
            {
                return ConfigurationSettings.AppSettings["PURE"].ToString();
            }
            return "";
        }

        /// <summary>
        /// Returns the xlink:href of every link:schemaRef at any depth, in document order, exactly
        /// as written, with relative paths left unresolved. schemaRef elements without href are
        /// skipped.
        /// </summary>
        public static List<string> getXsdAll(string FilePath)
        {
            List<string> XsdAll = new List<string>();
            XDocument doc = XDocument.Load(FilePath);
            List<XElement> schemas = doc.Descendants(XName.Get(@"{http://www.xbrl.org/2003/linkbase}schemaRef")).Select(schema => schema).ToList();
            foreach (XElement validate in schemas)
            {
                if (validate.Attribute(XName.Get("href", "http://www.w3.org/1999/xlink")) != null)
                {
                    string path = validate.Attribute(XName.Get("href", "http://www.w3.org/1999/xlink")).Value;
                    XsdAll.Add(path);
                }
            }
            return XsdAll;
        }
       


        /// <summary>
        /// Builds the display grid. There is one "Particulars" column plus one column per accepted
        /// context, named C001, C002 and so on. The rows are, in order: a Date row, one row per
        /// dimension, a "LineItems" marker row, then one row per entry of lstItem. Label cells hold
        /// "presentationLabel|href" and fact cells hold "value|unitRef|footnotes". Each href that
        /// gets a label also gets a property table in DictXsd, and the first table for a key is
        /// kept.
        /// </summary>
        public static DataTable GetDatatable(List<XsdElement> lstItem, List<ExplicitMember> explMems,List<GenNode>genNodes, ref Dictionary<string, DataTable> DictXsd,InstanceData idata,List<GenNode> lstgenItem,ref Dictionary<string,string>DictFoot)
        {
            DataTable dt = new DataTable("InstanseData");
            dt.Columns.Add("Particulars");
            DataColumn col = null;
            // The contexts come back filtered and sorted, and their order sets the column order.
            List<InstanceContext> ValidexplMems = ValidExplMem(explMems,idata.insCtxs);
            List<InstanceElement> ValidElements = ValidElement(ValidexplMems, idata.insEls);
            // Each distinct dimension href becomes one header row, in the order of its first
            // appearance in explMems.
            List<string> dimensions = explMems.Select(expl => expl.DimensionHref).Distinct().ToList();
            Hashtable hstColInfo = new Hashtable();
            int k = 1;
            #region date
            List<string> lstStartDate = new List<string>();
            List<string> lstEndDate = new List<string>();
            foreach (InstanceContext instContext in ValidexplMems)
            {
                string header = instContext.Id;
                col = new DataColumn();
                // For example, the third accepted context becomes column "C003", and hstColInfo
                // maps "C003" back to that context's id so later cells can find their context.
                col.ColumnName = "C" + k.ToString("000");
                hstColInfo.Add("C" + k.ToString("000"), header);
                if (!dt.Columns.Contains(header))
                {
                    dt.Columns.Add(col);
                }
                k++;
                if (!instContext.IsInstant)
                {
                    // Distinct start and end dates of duration contexts are kept as dd-MMM-yyyy
                    // text, so they compare equal to the Date row text in the period-label filter
                    // below.
                    if (!lstStartDate.Contains(instContext.PeriodStartDate.ToString("dd-MMM-yyyy")))
                    {
                        lstStartDate.Add(instContext.PeriodStartDate.ToString("dd-MMM-yyyy"));
                    }
                    if (!lstEndDate.Contains(instContext.PeriodEndDate.ToString("dd-MMM-yyyy")))
                    {
                        lstEndDate.Add(instContext.PeriodEndDate.ToString("dd-MMM-yyyy"));
                    }
                }
            }
            DataRow drDim = null;
            DataRow dr = null;
            {
                dr = dt.NewRow();
                dr["Particulars"] = "Date";
                bool flag = false;
                int t = 0;
                // The Date cell is "dd-MMM-yyyy" for an instant context and "start - end" for a
                // duration. It is filled here when there are no dimensions, and inside the
                // dimension loop otherwise.
                if (dimensions == null || dimensions.Count == 0)
                {
                    foreach (DataColumn dcc in dt.Columns)
                    {
                        if (dcc.Caption == "Particulars" || dcc.Caption == "Value" || dcc.Caption == "Dimension")
                            continue;
                        InstanceContext insc = ValidexplMems.Find(p1 => { return p1.Id == hstColInfo[dcc.Caption].ToString(); });

                        if (!flag)
                            dr[dcc] = insc.IsInstant ? insc.InstanceDate.ToString("dd-MMM-yyyy") : insc.PeriodStartDate.ToString("dd-MMM-yyyy") + " - " + insc.PeriodEndDate.ToString("dd-MMM-yyyy");
                    }
                }
                else
                {
                    foreach (string dim in dimensions)
                    {
                        drDim = dt.NewRow();
                        drDim["Particulars"] = "";                        
                        try
                        {
                            // When no GenNode points at the dimension, gn is null, the dereference
                            // throws, and the catch falls back to the raw dimension href.
                            GenNode gn = genNodes.Find(p1 => { return p1.PreArc != null && p1.PreArc.ToHref == dim; });
                            drDim["Particulars"] = gn.PresentationLink + "|" + dim;
                            if (!DictXsd.Keys.Contains(gn.PreArc.ToHref))
                            {
                                DictXsd.Add(gn.PreArc.ToHref, AddXelementDetails(gn.XelementDetails));
                            }
                        }
                        catch
                        {
                            drDim["Particulars"] = dim;
                        }
                        foreach (DataColumn dcc in dt.Columns)
                        {
                            if (dcc.Caption == "Particulars" || dcc.Caption == "Value" || dcc.Caption == "Dimension")
                                continue;
                            InstanceContext insc = ValidexplMems.Find(p1 => { return p1.Id == hstColInfo[dcc.Caption].ToString(); });
                            if (!flag)
                                dr[dcc] = insc.IsInstant ? insc.InstanceDate.ToString("dd-MMM-yyyy") : insc.PeriodStartDate.ToString("dd-MMM-yyyy") + " - " + insc.PeriodEndDate.ToString("dd-MMM-yyyy");
                            // A cell gets the label of the context's domain member on this
                            // dimension. It stays empty when the context has no member for that
                            // dimension.
                            for (int x = 0; x < insc.explicitMembers.Count; x++)
                            {
                                if (insc.explicitMembers[x].DimensionHref == dim)
                                {
                                    try
                                    {
                                        GenNode gn = genNodes.Find(p1 =>
                                        {
                                            return p1.PreArc != null && p1.PreArc.ToHref == insc.explicitMembers[x].DomainHref;
                                        });

                                        drDim[dcc] = gn.PresentationLink + "|" + gn.PreArc.ToHref;
                                        if (!DictXsd.Keys.Contains(gn.PreArc.ToHref))
                                        {
                                            DictXsd.Add(gn.PreArc.ToHref, AddXelementDetails(gn.XelementDetails));
                                        }
                                    }
                                    catch
                                    {
                                        drDim[dcc] = insc.explicitMembers[x].DomainHref;
                                    }
                                }
                            }
                        }
                        dt.Rows.Add(drDim);
                        t++;
                    }
                }
                #endregion

                //add date row in datatable
                dt.Rows.InsertAt(dr, 0);

                #region LineItems
                {
                    // The Date row was inserted at index 0 after the dimension rows were added.
                    // This marker row therefore sits between the header rows and the line items,
                    // and RemoveBlannkColumn relies on it.
                    DataRow drLineItem = dt.NewRow();
                    drLineItem[0] = "LineItems";
                    dt.Rows.Add(drLineItem);

                    for (int n = 0; n < lstItem.Count; n++)
                    {
                        XsdElement xsdele = lstItem[n];
                        DataRow dr1 = dt.NewRow();
                        // lstgenItem is read in parallel with lstItem, so it must have at least as
                        // many entries. A null entry means the item has no presentation node.
                        GenNode gn = lstgenItem[n];
                        string linename = "";
                        if (gn != null)
                        {
                            linename = gn.PresentationLink + "|" + gn.PreArc.ToHref;
                            if (!DictXsd.Keys.Contains(gn.PreArc.ToHref))
                            {
                                DictXsd.Add(gn.PreArc.ToHref, AddXelementDetails(gn.XelementDetails));
                            }
                        }
                        else
                        {
                            linename = xsdele.Name;
                            // This Add has no key check, so two line items with the same name and
                            // no GenNode make Dictionary.Add throw.
                            DictXsd.Add(xsdele.Name, AddXelementDetails(xsdele));
                        }
                        dr1["Particulars"] = linename;

                        string prefValue = gn != null ? gn.PreArc.PreferredLabel : "";
                        foreach (DataColumn dcc in dt.Columns)
                        {
                            if (dcc.Caption == "Particulars" || dcc.Caption == "Value" || dcc.Caption == "Dimension")
                                continue;

                            string contextitem = "";
                            foreach (InstanceElement inse in ValidElements)
                            {
                                // For period start and end label rows, a column takes part only if
                                // its Date row text is among the collected start or end dates.
                                // Example: with a 01-Jan-2020 - 31-Dec-2020 duration, an instant
                                // column dated 01-Jan-2020 is filled for a periodStartLabel row,
                                // while a 31-Dec-2020 instant column and every duration column
                                // stay "".
                                if (prefValue == "http://www.xbrl.org/2003/role/periodStartLabel" )
                                {
                                    if(!lstStartDate.Contains(dr[dcc].ToString()))                                    
                                            continue;
                                }else if (prefValue == "http://www.xbrl.org/2003/role/periodEndLabel"){if(!lstEndDate.Contains(dr[dcc].ToString()))
                                        {
                                    continue;
                                    }
                                }
                                // ElementHref must contain '#', since the part after it is
                                // compared with the element id. The first fact matching both the
                                // element and the column's context wins.
                                if (inse.ElementHref.Split('#')[1] == xsdele.Id && inse.contextRef == hstColInfo[dcc.Caption].ToString())
                                {
                                    // Footnotes are joined with single spaces, so the cell reads
                                    // e.g. "1000|usd|" when the fact has no footnotes.
                                    contextitem = inse.value + "|" + inse.unitRef + "|"+string.Join(" ", inse.FootNotes.ToArray());
                                    break;
                                }

                            }
                            dr1[dcc] = contextitem;
                        }
                        dt.Rows.Add(dr1);
                    }
                   
                }
                #endregion
            }
            return dt;
        }

        /// <summary>
        /// A context with no explicit members is always kept. A context with members is kept only
        /// if explMems is non-empty and every one of its (Dimension, Domain) pairs appears in
        /// explMems. Example: if explMems holds (Seg, A) and (Seg, B), a context with Seg=A is kept
        /// but one with Seg=A and Geo=US is dropped.
        /// </summary>
        private static List<InstanceContext> ValidExplMem(List<ExplicitMember> explMems, List<InstanceContext> list)
        {
            List<InstanceContext> ValidexplMems = new List<InstanceContext>();
            foreach (InstanceContext iscons in list)
            {
                bool child = true;
                if (iscons.explicitMembers.Count > 0 && explMems.Count>0)
                {

                    foreach (ExplicitMember explmemscons in iscons.explicitMembers)
                    {
                        bool ch = false;
                        foreach (ExplicitMember exp in explMems)
                        {
                            if (exp.Dimension == explmemscons.Dimension && exp.Domain == explmemscons.Domain)
                            {                                
                                ch = true;
                            }
                        }
                        if (!ch)
                        {
                            child = false;
                            break;
                        }

                    }

                }
                else
                {
                    // This branch covers the cases where one side has no members. It keeps
                    // dimensionless contexts and drops dimensional ones when nothing is selected.
                    if ((iscons.explicitMembers.Count == 0 && explMems.Count == 0))
                    {                        
                        child = true;
                    }
                    else if ((iscons.explicitMembers.Count == 0 && explMems.Count > 0))
                    {
                        child = true;
                    }
                    else
                    {
                        child = false;

                    }
                }

                if (child)
                {
                    ValidexplMems.Add(iscons);
                }
                
            }
            //sort explicitmembers
            List<string> dimensions = explMems.Select(expl => expl.prefixDimension).Distinct().ToList();
            // Dimensions get DimensionOrder by first appearance in explMems, and domains get
            // DomainOrder by first appearance within their dimension. Example: explMems (Seg,A),
            // (Seg,B), (Geo,US) gives Seg order 0 and Geo order 1, and a member Seg=B gets
            // DomainOrder 1.
            for (int i = 0; i < dimensions.Count; i++)
            {
                List<string> domains = explMems.Where(expl => { return expl.prefixDimension == dimensions[i]; }).Select(expl => expl.prefixDomain).Distinct().ToList();
                for (int j = 0; j < ValidexplMems.Count; j++)
                {
                    ExplicitMember exp;
                    // Only the first member of the context for this dimension is tagged. The
                    // orders are written onto the ExplicitMember objects that the contexts
                    // themselves hold.
                    if ((exp = ValidexplMems[j].explicitMembers.Find(p => { return p.prefixDimension == dimensions[i]; })) != null)
                    {
                        exp.DimensionOrder = i;
                        for (int k = 0; k < domains.Count; k++)
                        {
                            if (domains[k] == exp.prefixDomain)
                            {
                                exp.DomainOrder = k;
                            }
                        }
                    }

                }
            }
            foreach (InstanceContext iscons in ValidexplMems)
            {
                // Both sorts run in place with each type's default comparer, so the member order
                // and column order depend on how ExplicitMember and InstanceContext compare. The
                // caller's contexts are reordered too.
                iscons.explicitMembers.Sort();
            }
            ValidexplMems.Sort();
            return ValidexplMems;
        }

        /// <summary>
        /// Keeps facts whose contextRef names an accepted context. Facts come out grouped by
        /// context in the sorted context order.
        /// </summary>
        private static List<InstanceElement> ValidElement(List<InstanceContext> ValidexplMems, List<InstanceElement> list)
        {
            List<InstanceElement> ValidElements = new List<InstanceElement>();
            foreach (InstanceContext instcons in ValidexplMems)
            {
                foreach (InstanceElement insele in list)
                {
                    if (instcons.Id == insele.contextRef)
                    {
                        ValidElements.Add(insele);
                    }
                }
            }
            return ValidElements;
        }

        /// <summary>
        /// Builds a fixed ten-row Properties/Values table in a fixed row order. Null reference
        /// properties show as "NA", and IsAbstract and Nillable are written straight through
        /// ToString.
        /// </summary>
        private static DataTable AddXelementDetails(XsdElement xsdElement)
        {
            DataTable dt=new DataTable("ElementData");
            dt.Columns.Add("Properties");
            dt.Columns.Add("Values");
            DataRow dr=dt.NewRow();
            dr[0]="Balance";
            dr[1]=xsdElement.Balance== null? "NA":xsdElement.Balance.ToString();
            dt.Rows.Add(dr);
            dr = dt.NewRow();
            dr[0] = "Id";
            dr[1] = xsdElement.Id == null ? "NA" : xsdElement.Id.ToString();
            dt.Rows.Add(dr);
            dr = dt.NewRow();
            dr[0] = "IsAbstract";
            dr[1] = xsdElement.IsAbstract.ToString();
            dt.Rows.Add(dr);
            dr = dt.NewRow();
            dr[0] = "Name";
            dr[1] =xsdElement.Name == null ? "NA" : xsdElement.Name.ToString();
            dt.Rows.Add(dr);
            dr = dt.NewRow();
            dr[0] = "Nillable";
            dr[1] = xsdElement.Nillable.ToString();
            dt.Rows.Add(dr);
            dr = dt.NewRow();
            dr[0] = "PeriodType";
            dr[1] = xsdElement.PeriodType == null ? "NA" : xsdElement.PeriodType.ToString();
            dt.Rows.Add(dr);
            dr = dt.NewRow();
            dr[0] = "SubstitutionGroup";
            dr[1] = xsdElement.SubstitutionGroup == null ? "NA" : xsdElement.SubstitutionGroup.ToString();
            dt.Rows.Add(dr);
            dr = dt.NewRow();
            dr[0] = "TupleChildren";
            dr[1] = xsdElement.TupleChildren == null ? "NA" : xsdElement.TupleChildren.ToString();
            dt.Rows.Add(dr);
            dr = dt.NewRow();
            dr[0] = "Type";
            dr[1] = xsdElement.Type == null ? "NA" : xsdElement.Type.ToString();
            dt.Rows.Add(dr);
            dr = dt.NewRow();
            dr[0] = "TypedDomainRef";
            dr[1] = xsdElement.TypedDomainRef == null ? "NA" : xsdElement.TypedDomainRef.ToString();
            dt.Rows.Add(dr);

            return dt;
        }

       
        /// <summary>
        /// Appends one GenNode per tree node in pre-order. ParentNode is the last node appended one
        /// level higher, which in pre-order is the nearest ancestor. The root gets null because no
        /// node has depth -1. Example: root, child A, grandchildren B and C give [root, A', B, C],
        /// and B and C both point to A'.
        /// </summary>
        public static void TreeTraverse(TreeNode trn, ref List<GenNode> genNodes)
        {
            if (trn.Level == 1)
            {
                // Level-1 nodes get a new arc whose ToHref is the original FromHref, so lookups by
                // PreArc.ToHref find the source element. Copying leaves the arc held in the tree's
                // Tag unchanged. Tag must be a PresentationArc here.
                PresentationArc pre = (trn.Tag as PresentationArc);
                PresentationArc pre1 = new PresentationArc();
                pre1.ArcRole = pre.ArcRole;
                pre1.PreferredLabel = pre.PreferredLabel;
                pre1.ToHref = pre.FromHref;
                pre1.FromHref = pre.FromHref;
                genNodes.Add(new GenNode()
                {
                    PreArc = pre1,
                    PresentationLink = trn.Text,
                    Dept = trn.Level,
                    ParentNode = genNodes.FindLast(g => g.Dept == trn.Level - 1)
                });
            }
            else
            {
                genNodes.Add(new GenNode()
                {
                    PreArc = (PresentationArc)trn.Tag,
                    PresentationLink = trn.Text,
                    Dept = trn.Level,
                    ParentNode = genNodes.FindLast(g => g.Dept == trn.Level - 1)
                });

            }
            if (trn.Nodes.Count > 0)
            {
                foreach (TreeNode tr in trn.Nodes)
                {
                    TreeTraverse(tr, ref genNodes);
                }
            }
        }

        /// <summary>
        /// Builds one table per tuple type that has children, named by its href. Its columns are
        /// date, tupleId and one per child href. It then recurses into each child type with the
        /// matching nested tuples, so the DataSet ends up with one table per tuple type that has
        /// children.
        /// </summary>
        internal static void ResolveTupleDataTables(TupleChildData tcd, List<TupleInstance> tis, ref DataSet DsTuple)
        {
            TaxonomyManaging taxMng = new TaxonomyManaging();
            ParentTableName = tcd.Href;
            DataTable tupleView = new DataTable(ParentTableName);
            // Tuple types without children get no table and stop the recursion.
            if (tcd.TupleChild != null && tcd.TupleChild.Count > 0)
            {
                tupleView.Columns.Add("date");
                tupleView.Columns.Add("tupleId");
                foreach (TupleChildData tib in tcd.TupleChild)
                {
                    tupleView.Columns.Add(tib.Href);
                }
                // When a table with this name already exists, the new one is discarded and rows go
                // to the existing table.
                if (!DsTuple.Tables.Contains(tupleView.TableName))
                {
                    DsTuple.Tables.Add(tupleView);
                }
                DataRow tuplerow;
                foreach (TupleInstance ti in tis)
                {
                    if (ti.ElementHref == ParentTableName)
                    {
                        tuplerow = DsTuple.Tables[ParentTableName].NewRow();
                        tuplerow["tupleId"] = ti.TupleId;
                        foreach (InstanceElement ie in ti.ChildElements)
                        {
                            // The row's date is the contextRef of its last child element. Each
                            // child's href must be a column name, or the indexer throws. Example:
                            // a child X with value 5 in context c1 and unit usd gives date "c1"
                            // and X "5|usd".
                            tuplerow["date"] = ie.contextRef;
                            tuplerow[ie.ElementHref] = ie.value + "|" + ie.unitRef;
                        }
                        DsTuple.Tables[ParentTableName].Rows.Add(tuplerow);
                    }
                }
                // Only the direct ChildTuples of the given instances are gathered for each child
                // type, and deeper levels are reached through the recursion.
                foreach (TupleChildData tcdb in tcd.TupleChild)
                {
                    List<TupleInstance> childIS = new List<TupleInstance>();
                    foreach (TupleInstance tii in tis)
                    {
                        foreach (TupleInstance tx in tii.ChildTuples)
                        {
                            if (tx.ElementHref == tcdb.Href)
                            {
                                childIS.Add(tx);
                            }
                        }
                    }
                    ResolveTupleDataTables(tcdb, childIS,ref DsTuple);
                }
            }
        }
    }
}
