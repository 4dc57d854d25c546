/*
 * Parses XBRL definition linkbase files into DefinitionLinkbase objects and writes DefinitionLink
 * lists back out as linkbase XML text. Reading makes one forward pass with an XmlReader: roleRef
 * elements become RoleRef entries, and each definitionLink's loc and definitionArc children are
 * collected until its end tag. Arc labels are then resolved to locator hrefs, and the arcs are
 * arranged into a tree under synthetic root nodes, one per top-level source label. Writing also
 * updates the caller's RoleType list, prunes the arcs of each link in place, and rebuilds locators
 * from the surviving arcs before serializing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Globalization;

namespace TaxonomyLoader
{
    [Serializable]
    public class DefinitionClasses
    {
        #region Read Defintion Linkbase
        /// <summary>
        /// Reading Defintion Linkbase file
        /// </summary>
        /// <param name="path">path of the file to be read</param>
        /// <returns>definition linkabse</returns>
        public DefinitionLinkbase ReadDefinitionLinkbase(string path)
        {
            // Returns a linkbase whose Roles and DefinitionLinks are always non-null lists. A
            // definitionLink written as an empty element is skipped and never added. Any exception
            // is logged when a log path is configured, and is then rethrown.
            DefinitionLinkbase DfLinkbase = new DefinitionLinkbase();
            DfLinkbase.DefinitionLinks = new List<DefinitionLink>();
            DfLinkbase.Roles = new List<RoleRef>();
            Locator loc;
            // The reader is closed on both the success path and the failure path.
            XmlReader reader = XmlReader.Create(path);
            try
            {
                // Only roleRef and definitionLink start elements in the linkbase namespace are
                // handled here; every other node is read past.
                while (reader.Read())
                {
                    if (reader.LocalName == "roleRef" && reader.NamespaceURI == "http://www.xbrl.org/2003/linkbase")
                    {
                        RoleRef RoleRf = new RoleRef();
                        if (reader.GetAttribute("href", "http://www.w3.org/1999/xlink") != null)
                            RoleRf.Href = reader.GetAttribute("href", "http://www.w3.org/1999/xlink");
                        if (reader.GetAttribute("roleURI") != null)
                            RoleRf.RoleUri = reader.GetAttribute("roleURI");
                        DfLinkbase.Roles.Add(RoleRf);

                    }
                    else if (reader.LocalName == "definitionLink" && reader.NamespaceURI == "http://www.xbrl.org/2003/linkbase")
                    {
                        DefinitionLink DfLink = new DefinitionLink();
                         if (reader.GetAttribute("role", "http://www.w3.org/1999/xlink") != null) 
                             DfLink.Role = reader.GetAttribute("role", "http://www.w3.org/1999/xlink");
                         if (reader.GetAttribute("title", "http://www.w3.org/1999/xlink") != null)
                             DfLink.Title = reader.GetAttribute("title", "http://www.w3.org/1999/xlink");

                        // An empty definitionLink has no end tag, so the inner loop below would
                        // run past it into the next link; skipping it also means the link is not
                        // stored.
                        if (reader.IsEmptyElement)
                            continue;

                        List<Locator> locators = new List<Locator>();
                        List<DefinitionArc> DfArcs = new List<DefinitionArc>();

                        // Reads the children of the current link until its end tag; loc and
                        // definitionArc elements that come before it are both collected, in any
                        // order.
                        while (reader.Read())
                        {
                            if (reader.LocalName == "definitionArc" && reader.NamespaceURI == "http://www.xbrl.org/2003/linkbase")
                            {
                                DefinitionArc DfArc = new DefinitionArc();
                                DfArc.ArcRole = reader.GetAttribute("arcrole", "http://www.w3.org/1999/xlink");
                                DfArc.FromLabel = reader.GetAttribute("from", "http://www.w3.org/1999/xlink");
                                DfArc.ToLabel = reader.GetAttribute("to", "http://www.w3.org/1999/xlink");
                                 // Trimming and lower-casing let values such as "True " parse as
                                 // true, while a value that XmlConvert does not accept throws
                                 // FormatException and goes to the catch block.
                                 if (reader.GetAttribute("closed", "http://xbrl.org/2005/xbrldt") != null)
                                     DfArc.Closed = XmlConvert.ToBoolean(reader.GetAttribute("closed", "http://xbrl.org/2005/xbrldt").Trim().ToLowerInvariant());
                                 // contextElement is only read for arcs whose arcrole is the
                                 // dimensional all arcrole; on other arcs it stays unset.
                                 if(DfArc.ArcRole == "http://xbrl.org/int/dim/arcrole/all")
                                     DfArc.ContextElement = reader.GetAttribute("contextElement", "http://xbrl.org/2005/xbrldt");
                                 // Invariant culture makes "1.5" parse as 1.5 whatever the
                                 // machine's locale.
                                 if (reader.GetAttribute("order") != null) DfArc.Order = Convert.ToDouble(reader.GetAttribute("order"), CultureInfo.InvariantCulture);
                                 if (reader.GetAttribute("title", "http://www.w3.org/1999/xlink") != null) DfArc.Title = reader.GetAttribute("title", "http://www.w3.org/1999/xlink");
                                 if (reader.GetAttribute("use") != null)
                                     DfArc.Use = reader.GetAttribute("use");
                               
                                DfArcs.Add(DfArc);
                            }
                            else if (reader.LocalName == "loc" && reader.NamespaceURI == "http://www.xbrl.org/2003/linkbase")
                            {
                                loc = new Locator();
                                loc.Href = reader.GetAttribute("href", "http://www.w3.org/1999/xlink");
                                loc.Label = reader.GetAttribute("label", "http://www.w3.org/1999/xlink");
                                locators.Add(loc);
                            }
                            else if (reader.LocalName == "definitionLink" && reader.NamespaceURI == "http://www.xbrl.org/2003/linkbase")
                            {
                                // Reached on the link's end tag, which ends collection for this
                                // link.
                                break;
                            }

                        }
                      
                        //To have actual hrefs(as we have saved href as labels) in other words to have locators info in arc subelement
                        for (int i = 0; i < DfArcs.Count; i++)
                        {
                            // For each arc, the first locator whose label matches the from side,
                            // or else the to side, supplies the href; the search stops once both
                            // have been found.
                            bool fromHref = false, tohrf = false;
                            foreach (var loc2 in locators)
                            {
                                var locator = loc2;
                                if (locator.Label == DfArcs[i].FromLabel)
                                {
                                    DfArcs[i].FromHref = locator.Href;
                                    fromHref = true;
                                }
                                else if (locator.Label == DfArcs[i].ToLabel)
                                {
                                    DfArcs[i].ToHref = locator.Href;
                                    tohrf = true;

                                }
                                if (fromHref && tohrf)
                                {
                                    break;
                                }
                            }
                        }

                        //Bulding treee structure for definition Links
                        //1.Geting top most ancesters
                        List<DefinitionArc> TopdfArcs = new List<DefinitionArc>();
                        // With an empty label this returns copies of the arcs whose source label
                        // is never the target of any arc. For arcs A->B, B->C and A->D, it returns
                        // A->B and A->D.
                        List<DefinitionArc> AllArcs = GetDefinitionArcs(ref DfArcs, "");
                        foreach (var arc in AllArcs)
                        {
                            // Creates a synthetic node whose "to" side is the root arc's source,
                            // so that the recursion collects every arc leaving that label as its
                            // children.
                            DefinitionArc DfArc = new DefinitionArc();
                            DfArc.ToHref = arc.FromHref;                            
                            DfArc.ArcRole = arc.ArcRole;// Note for which line items this belongs too
                            DfArc.ToLabel = arc.FromLabel;//used for  geting chilldren
                            bool add = true;
                            foreach (var arc2 in TopdfArcs)
                            {
                                // Roots are deduplicated by label. In the A->B and A->D example,
                                // only one node for A is built, and it holds both arcs as
                                // children.
                                if (arc2.ToLabel == DfArc.ToLabel)
                                {
                                    add = false;
                                    break;
                                }
                            }
                            if (add)
                            {
                                GetDefinitionTreeRecursive(ref DfArc, ref DfArcs);
                                TopdfArcs.Add(DfArc);
                            }
                        }
                        DfLink.DefArcs = TopdfArcs;
                        DfLinkbase.DefinitionLinks.Add(DfLink);
                    }
                }
            }
            catch (Exception ex)
            {
                // Logging happens only when a log path is set, and the shared lock keeps entries
                // from concurrent loads from interleaving in the file.
                if (!String.IsNullOrEmpty(TaxonomyLoading._logFilePath))
                {
                    lock (TaxonomyLoading.lockLog)
                    {
                        System.IO.File.AppendAllText(TaxonomyLoading._logFilePath, System.Environment.NewLine + System.Environment.NewLine +
                                     "TaxonomyLoading: " + DateTime.Now.ToString() + "DefFileError: " + path + ex.ToString());
                    }
                }
                reader.Close();
                throw ex;
            }
            reader.Close();
            return DfLinkbase;
        }
        /// <summary>
        /// buildsthe defenition link tree stucute
        /// </summary>
        /// <param name="ArcElement">Class to save the definition arc</param>
        /// <param name="arcs">list of all def arcs</param>
        private void GetDefinitionTreeRecursive(ref DefinitionArc ArcElement, ref List<DefinitionArc> arcs)
        {
            // Starts the recursion with an empty ancestor set.
            GetDefinitionTreeRecursive(ref ArcElement, ref arcs, new HashSet<string>());
        }

        /// <summary>
        /// Depth-first: each child gets its own subtree built before it is appended, so the
        /// children end up in the sorted order returned by GetDefinitionArcs. The ancestor set
        /// holds the labels on the current path only, so a label can appear in separate branches,
        /// but a cycle such as A-&gt;B and B-&gt;A stops when A comes up again.
        /// </summary>
        private void GetDefinitionTreeRecursive(ref DefinitionArc ArcElement, ref List<DefinitionArc> arcs, HashSet<string> ancestors)
        {
            // A label already on the path returns immediately and gets no children, which ends the
            // cycle.
            if (!ancestors.Add(ArcElement.ToLabel)) return;
            var ch = GetDefinitionArcs(ref arcs, ArcElement.ToLabel);
            for (int i = 0; i < ch.Count; i++)
            {
                DefinitionArc cH = ch[i];
                GetDefinitionTreeRecursive(ref cH, ref arcs, ancestors);
                ArcElement.Children.Add(ch[i]);
            }
            // Removing the label on the way back up lets sibling branches reach the same label
            // again.
            ancestors.Remove(ArcElement.ToLabel);


        }
        /// <summary>
        /// Gets the definition arcs starting at the given label, or the top most ones when the label is empty
        /// </summary>
        /// <param name="dfArcs">List of definition arcs</param>
        /// <param name="fromLabel">arc element</param>
        /// <returns>Definition arcs</returns>
        private List<DefinitionArc> GetDefinitionArcs(ref List<DefinitionArc> dfArcs, string fromLabel)
        {
            // Every returned arc is a new DefinitionArc built from the stored one, and the result
            // is sorted by the type's own ordering. With an empty label, each candidate is checked
            // against all arcs, so the cost grows with the square of the arc count.
            List<DefinitionArc> DfArcElements = new List<DefinitionArc>();
            foreach (var dfarc in dfArcs)
            {
                if (fromLabel == "")
                {
                    bool add = true;
                    foreach (var arc in dfArcs)
                    {
                        if (arc.ToLabel == dfarc.FromLabel)
                        {
                            add = false;
                            break;
                        }
                    }
                    if (add)
                    {
                        DefinitionArc df = new DefinitionArc(dfarc);
                        DfArcElements.Add(df);
                    }
                }
                else if (dfarc.FromLabel == fromLabel)
                {
                    DefinitionArc df = new DefinitionArc(dfarc);
                    DfArcElements.Add(df);
                }

            }

            DfArcElements.Sort();
            return DfArcElements;
        }
        #endregion

        #region write Definition Linkbase
        /// <summary>
        /// Writes definition Linkbase
        /// </summary>
        /// <param name="roleTyps">List of role Types</param>
        /// <param name="DfLinks">List of Definition links</param>
        /// <param name="extSchFilNam">extension schema filename</param>
        /// <returns>string with definition Linkbase writeen</returns>
        public static string WriteDefinitionLinkbase(ref List<RoleType> roleTyps, List<DefinitionLink> DfLinks, string extSchFilNam)
        {
            // Builds the complete linkbase document as one string. It mutates its inputs: roleTyps
            // gains RoleTypes for unknown roles or an added usedOn entry, and each link's DefArcs
            // list is pruned in place. Each link's text is buffered so that all roleRefs and the
            // arcroleRefs are written before any definitionLink.
            var sb = new StringBuilder();
            sb.Append("<?xml version=\"1.0\" encoding=\"UTF-8\" ?>");
            sb.Append("<!--  Definition Linkbase Generated by MiriNia Preparation Tool  -->");
            sb.Append("<link:linkbase xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" ")
            .Append("xsi:schemaLocation=\"http://www.xbrl.org/2003/linkbase http://www.xbrl.org/2003/xbrl-linkbase-2003-12-31.xsd\" ")
            .Append("xmlns:link=\"http://www.xbrl.org/2003/linkbase\" ")
            .Append("xmlns:xlink=\"http://www.w3.org/1999/xlink\" xmlns:xbrli=\"http://www.xbrl.org/2003/instance\" xmlns:xbrldt=\"http://xbrl.org/2005/xbrldt\" >");
            List<RoleRef> roleRefs = new List<RoleRef>();
            List<string> dfEltsStrings = new List<string>();
            foreach (DefinitionLink item in DfLinks)
            {
                RoleRef roleRef = new RoleRef();
                roleRef.RoleUri = item.Role;
                // The text after the last '/' becomes the fragment. A role ending in
                // "/role/BalanceSheet" with extSchFilNam "ext.xsd" gives href
                // "ext.xsd#BalanceSheet".
                string[] words = item.Role.Split('/');//assuming RoleURI is in the format http://www.companyNsapce.com/role/Detail(or summary)
                roleRef.Href = extSchFilNam + "#" + words[words.Length - 1];
                roleRefs.Add(roleRef);

                //Add a new roleType to list of roleTypes if needed
                bool addNewRole = true;
                // An existing RoleType with the same URI is reused, and link:definitionLink is
                // added to its usedOn entries only once.
                foreach (var rT in roleTyps)
                {
                    if (rT.RoleUri == roleRef.RoleUri)
                    {
                        if (!rT.UsedOn.Contains(@"link:definitionLink"))
                            rT.UsedOn.Add(@"link:definitionLink");
                        addNewRole = false;
                        break;
                    }
                }
                if (addNewRole)
                {
                    // A new RoleType takes its id from the same last URI segment and its
                    // definition from the link title.
                    RoleType rT = new RoleType();
                    words = item.Role.Split('/');//assuming RoleURI is in the format http://www.companyNsapce.com/role/Detail(or summary)
                    rT.Id = words[words.Length - 1];
                    rT.RoleUri = roleRef.RoleUri;
                    rT.Definition = item.Title;
                    if (!rT.UsedOn.Contains(@"link:definitionLink"))
                        rT.UsedOn.Add(@"link:definitionLink");
                    roleTyps.Add(rT);
                }
                StringBuilder trSB = new StringBuilder();
                trSB.Append("<link:definitionLink xlink:type=\"extended\" xlink:role=\"" + item.Role + "\">");
                trSB.Append(Environment.NewLine);

                for (int i = 0; i < item.DefArcs.Count; i++)
                {
                    // Removes arcs that point to themselves, by href or by label. For the
                    // remaining arcs, it drops any later arc with the same from label, to label
                    // and arcrole. After a removal, i is stepped back so the arc that moved into
                    // slot i is checked next.
                    if (item.DefArcs[i].FromHref == item.DefArcs[i].ToHref || item.DefArcs[i].FromLabel == item.DefArcs[i].ToLabel)
                    {
                        item.DefArcs.RemoveAt(i);
                        i--;
                    }
                    else
                        for (int j = i + 1; j < item.DefArcs.Count; j++)
                        {
                            if (item.DefArcs[i].FromLabel == item.DefArcs[j].FromLabel && item.DefArcs[i].ToLabel == item.DefArcs[j].ToLabel && item.DefArcs[i].ArcRole == item.DefArcs[j].ArcRole) // e.g. dimension-domain and dimension-default share from and to
                            {
                                item.DefArcs.RemoveAt(j);
                                j--;
                            }
                        }

                }

                // Arcs whose target href was never resolved are dropped before locators are built,
                // so no locator gets a null href on the target side.
                for (int i = 0; i < item.DefArcs.Count; i++)
                {
                    if (item.DefArcs[i].ToHref == null)
                    {
                        item.DefArcs.RemoveAt(i);
                        i--;
                    }
                }
                bool hypercubeall = true;
                // For the role whose RoleUriPart is "TypedAxisDefaults", false is passed as the
                // hypercubeall flag to DefinitionArc.GetString.
                if (item.Role.RoleUriPart() == "TypedAxisDefaults")
                {
                    hypercubeall = false;
                }
                // Locators are rebuilt from the pruned arcs, not taken from what was read, so each
                // label that the remaining arcs use gets exactly one locator.
                var locs = CreateLocatorFromDefinitionArc(item.DefArcs);
                trSB.Append(Locator.GetString(locs));
                trSB.Append(DefinitionArc.GetString(item.DefArcs, hypercubeall));
                trSB.Append("</link:definitionLink>");
                trSB.Append(Environment.NewLine);
                dfEltsStrings.Add(trSB.ToString());
            }

            sb.Append(RoleRef.GetString(roleRefs));
            sb.Append(ArcRoleRef.GetDefinitionArcRoleString());
            foreach (var st in dfEltsStrings)
            {
                sb.Append(st);
            }
            sb.Append("</link:linkbase>");
            return sb.ToString();
        }
        /// <summary>
        /// gets Lcators from arc elements
        /// </summary>
        /// <param name="list">list of defintion arcs</param>
        /// <returns>locators</returns>
        private static List<Locator> CreateLocatorFromDefinitionArc(List<DefinitionArc> list)
        {
            // Walks the arcs in order and adds the source locator and then the target locator of
            // each. A label already present is not added again, so the href comes from the first
            // arc that mentions it. For A->B and then A->C, the result is A, B, C.
            List<Locator> locs = new List<Locator>();
            for (int i = 0; i < list.Count; i++)
            {
                DefinitionArc arc = list[i];
                Locator loc1 = new Locator() { Href = arc.FromHref, Label = arc.FromLabel };
                bool add = true;
                foreach (var loc in locs)
                {
                    var lc = loc;
                    if (lc.Label == loc1.Label)
                    {
                        add = false;
                        break;
                    }
                }
                if (add) locs.Add(loc1);
                Locator loc2 = new Locator() { Href = arc.ToHref, Label = arc.ToLabel };
                bool add1 = true;
                foreach (var loc in locs)
                {
                    var lc = loc;
                    if (lc.Label == loc2.Label)
                    {
                        add1 = false;
                        break;
                    }
                }
                if (add1) locs.Add(loc2);
            }
            return locs;
        }
        #endregion
    }
}
