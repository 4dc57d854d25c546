/*
 * Turns parsed XBRL instance and taxonomy data into DataTables for display. FinInstanceFilePath
 * and GetXsdFilePathFromFileName search a folder tree for the instance document and a named
 * schema, and getXsdAll reads an instance's schemaRef links. TreeTraverse flattens a presentation
 * tree into GenNode records, which GetDatatable uses to label dimension and line-item rows.
 * GetDatatable filters contexts and facts through ValidExplMem and ValidElement, builds one column
 * per context, and caches each concept's properties from AddXelementDetails in a caller-owned
 * dictionary. RemoveBlannkColumn trims columns that are empty below GetDatatable's LineItems
 * marker row, and ResolveTupleDataTables builds one table per tuple definition.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;

namespace TaxonomyLoader.Render
{
    class RenderingFunctions
    {
        /// <summary>
        /// Result holder shared by the recursive calls of GetXsdFilePathFromFileName; it keeps its
        /// value between calls.
        /// </summary>
        private static string Filepath = "";
        /// <summary>
        /// Name of the tuple table being filled by ResolveTupleDataTables; each recursive call
        /// overwrites it, but only after the calling level has finished using it.
        /// </summary>
        private static string ParentTableName = "";

        /// <summary>
        /// Removes every column whose cells are all empty in the rows below the LineItems marker
        /// row, which is found by scanning the first column. If there is no marker, the index stays
        /// 0 and only row 0 is left out of the check. For example, with the marker at row 3, a
        /// column that is empty from row 4 onward is dropped even if its date header in row 0 is
        /// filled. The table passed in is changed and returned.
        /// </summary>
        public static DataTable RemoveBlannkColumn(DataTable dt)
        {
            int index = 0;
            for (int r = 0; r < dt.Rows.Count; r++)
            {
                if (dt.Rows[r][0].ToString() == "LineItems")
                {
                    index = r;
                    break;
                }
            }
            // Names are collected first and removed afterwards, because removing columns inside
            // the index loop would shift the positions of the remaining columns.
            ArrayList ColumnList = new ArrayList();
            bool isRemove = true;
            for (int c = 0; c < dt.Columns.Count; c++)
            {
                isRemove = true;
                for (int r = index + 1; r < dt.Rows.Count; r++)
                {
                    string s = dt.Rows[r][c].ToString();
                    if (s != "")
                    {
                        isRemove = false;
                    }
                }
                if (isRemove)
                {
                    ColumnList.Add(dt.Columns[c].ColumnName);
                }
            }
            foreach (string colName in ColumnList)
            {
                dt.Columns.Remove(colName);
            }
            return dt;
        }

        /// <summary>
        /// Depth-first search for the first XBRL instance document. Files in a folder are checked
        /// before its subfolders, and a file qualifies when one of its top-level nodes has the
        /// local name xbrl, ignoring case. Returns an empty string when nothing matches.
        /// </summary>
        public static string FinInstanceFilePath(string zipfilesFolderpath)
        {
            string returnValue = "";
            XmlDocument doc = null;
            DirectoryInfo directoryInfo = new DirectoryInfo(zipfilesFolderpath);

            foreach (FileInfo file in directoryInfo.GetFiles())
            {
                doc = new XmlDocument();
                // With no resolver, loading does not fetch external DTDs or other referenced
                // resources.
                doc.XmlResolver = null;
                // Any file that fails to load as XML is skipped rather than ending the search.
                try
                {
                    doc.Load(file.FullName);
                }
                catch { continue; }

                foreach (XmlNode node in doc.ChildNodes)
                {
                    if (node.LocalName.ToLower() == "xbrl")
                    {
                        returnValue = file.FullName;
                        return returnValue;
                    }
                }
            }

            // The first non-empty result from a subfolder ends the search; otherwise the empty
            // string is returned.
            foreach (DirectoryInfo directory in directoryInfo.GetDirectories())
            {
                returnValue = FinInstanceFilePath(directory.FullName);
                if (returnValue != "")
                    return returnValue;
            }
            return returnValue;
        }
        /// <summary>
        /// Looks for a file whose name equals XsdFileName, ignoring case and surrounding spaces,
        /// first in this folder and then recursively in each subfolder. The value returned by the
        /// recursive call is not read; a match found below is passed back through the static
        /// Filepath field, and that field is what this call returns. For example, a search for
        /// ABC.xsd finds root/sub/abc.xsd, the nested call sets Filepath to it, and the outer call
        /// returns it after its loop.
        /// </summary>
        public static string GetXsdFilePathFromFileName(string XsdFileName, string zipfilepath)
        {
            DirectoryInfo directoryInfo = new DirectoryInfo(zipfilepath);

            foreach (FileInfo file in directoryInfo.GetFiles())
            {
                if (Path.GetFileName(file.FullName).ToLower().Trim() == XsdFileName.ToLower().Trim())
                {
                    Filepath = file.FullName;
                    return Filepath;
                }
            }

            foreach (DirectoryInfo directory in directoryInfo.GetDirectories())
            {
                GetXsdFilePathFromFileName(XsdFileName, directory.FullName);
            }
            return Filepath;
        }

        /// <summary>
        /// Builds the unit legend table: row 0 holds the captions Unit and Color, then one row per
        /// unit with its upper-cased id and the color from GetColor. Only the first unit with no
        /// configured color gets #000000, and later ones keep an empty color. For example, units
        /// usd, eur and shares give USD with #000000, EUR with an empty color, and SHARES with its
        /// configured color.
        /// </summary>
        public static DataTable renderUnitLegends(List<InstanceUnit> list)
        {
            //Adding the required columns to the table.

            DataTable dataTable = new DataTable("UnitsData");
            dataTable.Columns.Add("Unit", System.Type.GetType("System.String"));
            dataTable.Columns.Add("Color", System.Type.GetType("System.String"));

            //Insert row for labeling the columns
            DataRow newRow = dataTable.NewRow();
            newRow["Unit"] = "Unit";
            newRow["Color"] = "Color";
            dataTable.Rows.Add(newRow);
            bool isOtherColorPicked = true;
            foreach (InstanceUnit unit in list)
            {
                newRow = dataTable.NewRow();
                newRow["Unit"] = unit.Id.ToUpper();
                string color = GetColor(unit.Id);
                if (color == "" && isOtherColorPicked)
                {
                    color = "#000000";
                    isOtherColorPicked = false;
                }
                newRow["color"] = color;
                dataTable.Rows.Add(newRow);
            }
            return dataTable;
        }

        /// <summary>
        /// Maps a unit id to a color from appSettings, checked in this order and ignoring case: ids
        /// starting with SHARE, then ids ending with PERSHARE, then ids ending with PURE. Because
        /// the SHARE test runs first, an id such as SHARESPERSHARE takes the SHARES color. Any
        /// other id gives an empty string.
        /// </summary>
        public static string GetColor(string unitID)
        {
            if (unitID.ToUpper().StartsWith("SHARE"))
                return ConfigurationSettings.AppSettings["SHARES"].ToString();
            else if (unitID.ToUpper().EndsWith("PERSHARE"))
                return ConfigurationSettings.AppSettings["PERSHARE"].ToString();
            else if (unitID.ToUpper().EndsWith("PURE"))
                return ConfigurationSettings.AppSettings["PURE"].ToString();

            else return "";
        }

        /// <summary>
        /// Loads the instance document and returns the xlink:href value of every link:schemaRef
        /// element in document order, skipping elements without that attribute.
        /// </summary>
        public static List<string> getXsdAll(string FilePath)
        {
            List<string> lst = new List<string>();
            var document = XDocument.Load(FilePath);

            List<XElement> metaTypes = (from schema in document.Descendants(XName.Get("{http://www.xbrl.org/2003/linkbase}schemaRef"))
                                        select schema).ToList();

            string href;
            foreach (XElement x in metaTypes)
            {
                if (x.Attribute(XName.Get("href", "http://www.w3.org/1999/xlink")) != null)
                {
                    href = x.Attribute(XName.Get("href", "http://www.w3.org/1999/xlink")).Value;
                    lst.Add(href);
                }
            }
            return lst;
        }

        /// <summary>
        /// Walks the tree depth-first in pre-order and appends one GenNode per tree node with its
        /// text, level and arc. Each node's ParentNode is the most recently added node one level
        /// up, and that is its tree parent only because a parent is always appended before its
        /// children. A root at level 0 finds no node at level -1 and gets a null parent.
        /// </summary>
        public static void TreeTraverse(TreeNode trn, ref List<GenNode> genNodes)
        {
            if (trn.Level == 1)
            {
                // At level 1 four fields of the arc are copied into a new PresentationArc, so that
                // GenNode does not hold the tree's arc object; deeper levels reuse the tag
                // directly.
                PresentationArc pArc = trn.Tag as PresentationArc;
                PresentationArc temppArc = new PresentationArc();
                temppArc.ArcRole = pArc.ArcRole;
                temppArc.PreferredLabel = pArc.PreferredLabel;
                temppArc.ToHref = pArc.ToHref; // the level-1 node holds the root arc to the top concept
                temppArc.FromHref = pArc.FromHref;
                genNodes.Add(new GenNode { PreArc = temppArc, PresentationLink = trn.Text, Dept = trn.Level, ParentNode = genNodes.FindLast(g => g.Dept == trn.Level - 1) });
            }
            else
            {
                genNodes.Add(new GenNode { PreArc = ((PresentationArc)trn.Tag), PresentationLink = trn.Text, Dept = trn.Level, ParentNode = genNodes.FindLast(g => g.Dept == trn.Level - 1) });
            }

            if (trn.Nodes.Count > 0)
            {
                foreach (TreeNode childNode in trn.Nodes)
                {
                    TreeTraverse(childNode, ref genNodes);
                }
            }

        }

        /// <summary>
        /// Builds the grid for one table: a Particulars column plus one column per context that
        /// passes ValidExplMem, named C001, C002 and so on, with hstColInfo mapping each column
        /// name back to its context id. Row 0 holds each column's period, followed by one row per
        /// dimension, a LineItems marker row, and one row per item in lstItem. Item cells read
        /// value|unitRef|footnotes and labels read label|href. Each concept's property table is
        /// stored in DictXsd under its href, and lstgenItem must line up with lstItem by index.
        /// </summary>
        public static DataTable GetDatatable(List<XsdElement> lstItem, List<ExplicitMember> explMems, List<GenNode> genNodes, ref Dictionary<String, DataTable> DictXsd, InstanceData idata, List<GenNode> lstgenItem, ref Dictionary<string, string> DictFoot)
        {


            DataTable dt = new DataTable("InstanseData");
            dt.Columns.Add("Particulars");
            DataColumn dc = null;

            List<InstanceContext> validExplMems = ValidExplMem(explMems, idata.insCtxs);
            List<InstanceElement> validElements = ValidElement(validExplMems, idata.insEls);
            List<string> dimList = explMems.Select(expl => expl.DimensionHref).Distinct().ToList<string>();


            var hstColInfo = new Hashtable();
            int cc = 1;
            List<string> startDates = new List<string>();
            List<string> endDates = new List<string>();

            // Start and end dates come only from duration contexts and are stored once each as
            // dd-MMM-yyyy strings; they decide below where period start and end label items are
            // placed.
            foreach (InstanceContext instCon in validExplMems)
            {
                string colName = instCon.Id;
                dc = new DataColumn();
                dc.ColumnName = "C" + cc.ToString("000");
                hstColInfo.Add("C" + cc.ToString("000"), colName);
                if (!dt.Columns.Contains(colName))
                    dt.Columns.Add(dc);
                cc++;
                if (!(instCon.IsInstant))
                {
                    if (!startDates.Contains(instCon.PeriodStartDate.ToString("dd-MMM-yyyy"))) { startDates.Add(instCon.PeriodStartDate.ToString("dd-MMM-yyyy")); }
                    if (!endDates.Contains(instCon.PeriodEndDate.ToString("dd-MMM-yyyy"))) { endDates.Add(instCon.PeriodEndDate.ToString("dd-MMM-yyyy")); }
                }

            }

            DataRow dr = null;

            DataRow dtcolrow = dt.NewRow();
            dtcolrow["Particulars"] = "Date";
            bool isNameSpaced = false;
            int dimIndex = 0;
            // Without dimensions only the date row is filled, with each column's instant date or
            // its start - end range.
            if (dimList == null || dimList.Count == 0)
            {
                foreach (DataColumn colName in dt.Columns)
                {
                    if (colName.Caption == "Particulars" || colName.Caption == "Value" || colName.Caption == "Dimension") { continue; }

                    InstanceContext instc = validExplMems.Find(p1 => p1.Id == hstColInfo[colName.Caption].ToString());

                    if (!isNameSpaced)
                    {
                        dtcolrow[colName] = (instc.IsInstant) ? instc.InstanceDate.ToString("dd-MMM-yyyy") : instc.PeriodStartDate.ToString("dd-MMM-yyyy") + " - " + instc.PeriodEndDate.ToString("dd-MMM-yyyy");
                    }
                }
            }
            else
            {
                foreach (string dim in dimList)
                {
                    dr = dt.NewRow();
                    dr["Particulars"] = "";
                    try
                    {
                        // If no presentation node matches the dimension, the dereference throws
                        // and the catch uses the bare dimension href as the row label.
                        GenNode gn = genNodes.Find(p1 => p1.PreArc != null && p1.PreArc.ToHref == dim);
                        dr["Particulars"] = gn.PresentationLink + "|" + dim;

                        if (!DictXsd.Keys.Contains(gn.PreArc.ToHref))
                            DictXsd.Add(gn.PreArc.ToHref, AddXelementDetails(gn.XelementDetails));


                    }
                    catch { dr["Particulars"] = dim; }

                    foreach (DataColumn colName in dt.Columns)
                    {
                        if (colName.Caption == "Particulars" || colName.Caption == "Value" || colName.Caption == "Dimension") { continue; }
                        InstanceContext instc = validExplMems.Find(p1 => p1.Id == hstColInfo[colName.Caption].ToString());
                        if (!isNameSpaced)
                        {
                            dtcolrow[colName] = (instc.IsInstant) ? instc.InstanceDate.ToString("dd-MMM-yyyy") : instc.PeriodStartDate.ToString("dd-MMM-yyyy") + " - " + instc.PeriodEndDate.ToString("dd-MMM-yyyy");
                        }
                        // A cell gets a member label only when the column's context has a member
                        // on this dimension; otherwise it stays empty.
                        for (int x = 0; x < instc.explicitMembers.Count; x++)
                        {
                            if (instc.explicitMembers[x].DimensionHref == dim)
                            {
                                try
                                {
                                    GenNode gn = genNodes.Find(p1 => p1.PreArc != null && p1.PreArc.ToHref == instc.explicitMembers[x].DomainHref);
                                    dr[colName] = gn.PresentationLink + "|" + gn.PreArc.ToHref;

                                    if (!DictXsd.Keys.Contains(gn.PreArc.ToHref))
                                        DictXsd.Add(gn.PreArc.ToHref, AddXelementDetails(gn.XelementDetails));


                                }
                                catch { dr[colName] = instc.explicitMembers[x].DomainHref; }
                            }
                        }
                    }
                    

                    dt.Rows.Add(dr);
                    dimIndex++;
                }
            }
            // The date row was built first but is inserted at index 0 only now, above the
            // dimension rows already added.
            dt.Rows.InsertAt(dtcolrow, 0);


            // RemoveBlannkColumn looks for this marker to find where item data begins.
            DataRow line = dt.NewRow();
            line[0] = "LineItems";
            dt.Rows.Add(line);

            for (int x = 0; x < lstItem.Count; x++)
            {
                XsdElement itemCycle = lstItem[x];
                DataRow linerow = dt.NewRow();
                GenNode gn = lstgenItem[x];

                string particular = "";
                if (gn != null)
                {
                    particular = gn.PresentationLink + "|" + gn.PreArc.ToHref;
                    if (!DictXsd.Keys.Contains(gn.PreArc.ToHref))
                        DictXsd.Add(gn.PreArc.ToHref, AddXelementDetails(gn.XelementDetails));
                }
                else
                {
                    particular = itemCycle.Name;
                    // Without a presentation node, the item is labelled and keyed by its schema
                    // name.
                    DictXsd.Add(itemCycle.Name, AddXelementDetails(itemCycle));
                }
                linerow["Particulars"] = particular;

                string pLabel = (gn != null) ? gn.PreArc.PreferredLabel : "";
                foreach (DataColumn dclm in dt.Columns)
                {
                    if (dclm.Caption == "Particulars" || dclm.Caption == "Value" || dclm.Caption == "Dimension") { continue; }
                    string insValue = "";


                    foreach (InstanceElement instElm in validElements)
                    {
                        // Items labelled as period start or period end only fill columns whose
                        // date header equals a collected start or end date. Duration headers have
                        // the form start - end and never match, so these items land only in
                        // instant columns. For example, an instant column dated 01-Jan-2020
                        // matches when some duration starts on 01-Jan-2020.
                        if (pLabel == "http://www.xbrl.org/2003/role/periodStartLabel" && !startDates.Contains(dtcolrow[dclm].ToString()))
                        {
                            continue;
                        }
                        if (pLabel == "http://www.xbrl.org/2003/role/periodEndLabel" && !endDates.Contains(dtcolrow[dclm].ToString()))
                        {
                            continue;
                        }
                        // A fact matches when the part of its element href after # equals the
                        // item's id and its context is the one behind this column; the first match
                        // is used.
                        if (instElm.ElementHref.Split('#')[1] == itemCycle.Id && instElm.contextRef == hstColInfo[dclm.Caption].ToString())
                        {
                            insValue = instElm.value + "|" + instElm.unitRef + "|" + string.Join(" ", instElm.FootNotes.ToArray());
                            break;
                        }

                    }
                    linerow[dclm] = insValue;
                }

                dt.Rows.Add(linerow);
            }
            return dt;
        }
        /// <summary>
        /// Keeps a context if it has no explicit members, or if each of its members has a dimension
        /// and domain pair found in explMems; when explMems is empty, only contexts without members
        /// are kept. For example, if explMems holds only Segment=A, contexts with no members or
        /// with just Segment=A pass, while a context with Segment=B or with an extra dimension
        /// fails.
        /// </summary>
        private static List<InstanceContext> ValidExplMem(List<ExplicitMember> explMems, List<InstanceContext> list)
        {
            List<InstanceContext> validExplMems = new List<InstanceContext>();
            foreach (InstanceContext insCtx in list)
            {
                bool isMember = true;
                if (insCtx.explicitMembers.Count > 0 && explMems.Count > 0)
                {

                    foreach (ExplicitMember explMem in insCtx.explicitMembers)
                    {
                        bool isExistDimension = false;
                        foreach (ExplicitMember expl in explMems)
                        {
                            if (expl.Dimension == explMem.Dimension)
                            {
                                if (expl.Domain == explMem.Domain)
                                {
                                    isExistDimension = true;
                                }
                            }

                        }
                        if (!isExistDimension)
                        {
                            isMember = false;
                            break;
                        }
                    }
                }
                else if (insCtx.explicitMembers.Count == 0 && explMems.Count == 0)
                {
                    isMember = true;
                }
                else if (insCtx.explicitMembers.Count == 0 && explMems.Count > 0)
                {
                    isMember = true;
                }
                else
                    isMember = false;

                if (isMember)
                    validExplMems.Add(insCtx);
            }

            // Each kept member's DimensionOrder is its dimension's position among the distinct
            // prefixed dimensions in explMems, and its DomainOrder is its domain's position among
            // that dimension's distinct domains. The members of each context, and then the
            // contexts themselves, are sorted by their types' own comparison.
            List<string> dimensions = explMems.Select(expl => expl.prefixDimension).Distinct().ToList<string>();
            for (int i = 0; i < dimensions.Count; i++)
            {
                List<string> domains = explMems.Where(expl => expl.prefixDimension == dimensions[i]).Select(expl => expl.prefixDomain).Distinct().ToList<string>();

                for (int j = 0; j < validExplMems.Count; j++)
                {
                    ExplicitMember explMem = null;
                    if ((explMem = validExplMems[j].explicitMembers.Find(p => p.prefixDimension == dimensions[i])) != null)
                    {
                        explMem.DimensionOrder = i;
                        for (int k = 0; k < domains.Count; k++)
                        {
                            if (domains[k] == explMem.prefixDomain)
                            {
                                explMem.DomainOrder = k;
                            }
                        }
                    }
                }
            }

            foreach (InstanceContext instCtx in validExplMems)
            {
                instCtx.explicitMembers.Sort();
            }
            validExplMems.Sort();
            return validExplMems;
        }
        /// <summary>
        /// Collects the facts whose contextRef names a kept context, grouped in the order of the
        /// contexts; a fact is added once for each context that has that id.
        /// </summary>
        private static List<InstanceElement> ValidElement(List<InstanceContext> ValidexplMems, List<InstanceElement> list)
        {
            List<InstanceElement> validElement = new List<InstanceElement>();
            foreach (InstanceContext instCon in ValidexplMems)
            {
                foreach (InstanceElement instEl in list)
                {
                    if (instCon.Id == instEl.contextRef)
                        validElement.Add(instEl);
                }
            }
            return validElement;
        }
        /// <summary>
        /// Builds a two-column property table for one schema element with ten fixed rows, writing
        /// NA for each null reference field.
        /// </summary>
        private static DataTable AddXelementDetails(XsdElement xsdElement)
        {
            DataTable dt = new DataTable("ElementData");
            dt.Columns.Add("Properties");
            dt.Columns.Add("Values");

            DataRow dr = dt.NewRow();
            dr[0] = "Balance";
            dr[1] = (xsdElement.Balance == null ? "NA" : xsdElement.Balance.ToString());
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr[0] = "Id";
            dr[1] = (xsdElement.Id == null ? "NA" : xsdElement.Id.ToString());
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr[0] = "IsAbstract";
            dr[1] = xsdElement.IsAbstract.ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr[0] = "Name";
            dr[1] = (xsdElement.Name == null ? "NA" : xsdElement.Name.ToString());
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr[0] = "Nillable";
            dr[1] = xsdElement.Nillable.ToString();
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr[0] = "PeriodType";
            dr[1] = (xsdElement.PeriodType == null ? "NA" : xsdElement.PeriodType.ToString());
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr[0] = "SubstitutionGroup";
            dr[1] = (xsdElement.SubstitutionGroup == null ? "NA" : xsdElement.SubstitutionGroup.ToString());
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr[0] = "TupleChildren";
            dr[1] = (xsdElement.TupleChildren == null ? "NA" : xsdElement.TupleChildren.ToString());
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr[0] = "Type";
            dr[1] = (xsdElement.Type == null ? "NA" : xsdElement.Type.ToString());
            dt.Rows.Add(dr);

            dr = dt.NewRow();
            dr[0] = "TypedDomainRef";
            dr[1] = (xsdElement.TypedDomainRef == null ? "NA" : xsdElement.TypedDomainRef.ToString());
            dt.Rows.Add(dr);

            return dt;
        }

        /// <summary>
        /// Builds one table per tuple definition that has children, named by its href, with date
        /// and tupleId columns plus one column per child href. Each tuple instance with the same
        /// href becomes a row, and each child element writes value|unitRef into the column named by
        /// its own href, so date ends up holding the last child's contextRef. The method then
        /// recurses into each child definition, passing the child tuples of the current instances
        /// whose href matches it. Definitions without children add no table.
        /// </summary>
        internal static void ResolveTupleDataTables(TupleChildData tcd, List<TupleInstance> tis, ref DataSet DsTuple)
        {

            TaxonomyManaging tm = new TaxonomyManaging();
            ParentTableName = tcd.Href;
            DataTable dt = new DataTable(ParentTableName);
            if (tcd.TupleChild != null && tcd.TupleChild.Count > 0)
            {
                dt.Columns.Add("date");
                dt.Columns.Add("tupleId");
                foreach (TupleChildData child in tcd.TupleChild)
                {
                    TupleChildData tcdc = child;
                    dt.Columns.Add(tcdc.Href);
                }
                // When a table with this name already exists, the new one is not added and rows go
                // into the existing table.
                if (!DsTuple.Tables.Contains(dt.TableName))
                {
                    DsTuple.Tables.Add(dt);
                }
                foreach (TupleInstance tis1 in tis)
                {
                    TupleInstance tis4 = tis1;
                    if (tis4.ElementHref == ParentTableName)
                    {
                        DataRow dr = DsTuple.Tables[ParentTableName].NewRow();
                        dr["tupleId"] = tis4.TupleId;
                        foreach (InstanceElement insEle in tis4.ChildElements)
                        {
                            dr["date"] = insEle.contextRef;
                            dr[insEle.ElementHref] = insEle.value + "|" + insEle.unitRef;
                        }
                        DsTuple.Tables[ParentTableName].Rows.Add(dr);
                    }

                }
                foreach (TupleChildData cccd in tcd.TupleChild)
                {
                    TupleChildData tcdc = cccd;
                    List<TupleInstance> tisSub = new List<TupleInstance>();
                    foreach (TupleInstance tis2 in tis)
                    {
                        TupleInstance tis5 = tis2;

                        foreach (TupleInstance tis3 in tis5.ChildTuples)
                        {
                            if (tis3.ElementHref == tcdc.Href)
                            {
                                tisSub.Add(tis3);
                            }
                        }


                    }

                    ResolveTupleDataTables(tcdc, tisSub, ref DsTuple);
                }
            }

        }
    }
}
