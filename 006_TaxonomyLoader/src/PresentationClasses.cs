/*
 * Reads and writes XBRL presentation linkbases. ReadPresentationLinkbase streams a file with
 * XmlReader and collects role references and presentation links. For each link it resolves arc
 * labels to locator hrefs, then turns the flat arc list into trees of PresentationArc copies, one
 * synthetic root per top concept. It also picks up the FillData and FullView comments that
 * WritePresentationLinkbase emits, so a written file can be read back with those sheet lists.
 * WritePresentationLinkbase works the other way: it registers each link's role, filters the link's
 * flat arc list, and serializes locators, arcs and the two comments into one string.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Globalization;
using System.Xml.Serialization;

namespace TaxonomyLoader
{
    [Serializable]
    public class PresentationClasses
    {
        /// <summary>
        /// The returned object always has non-null PresentationLinks, Roles, FilledDataElrs and
        /// FullViewElrs, even for a file with none of them; ArcRoles, XmlPrefNs, FileName and
        /// SchemaFileName are left unset here.
        /// </summary>
        public PresentationLinkbase ReadPresentationLinkbase(string path)
        {
            PresentationLinkbase prLbase = new PresentationLinkbase();
            prLbase.PresentationLinks = new List<PresentationLink>();
            prLbase.Roles = new List<RoleRef>();

            prLbase.HasFillDataComment = false;
            prLbase.HasFullViewComment = false;
            prLbase.FilledDataElrs = new List<string>();
            prLbase.FullViewElrs = new List<string>();
            // The reader is closed explicitly on both the success and the failure path rather than
            // by a using block, so any new early return must also close it.
            XmlReader xmlReader = XmlReader.Create(path);
            try
            {
                while (xmlReader.Read())
                {
                    // roleRef elements are recorded with whichever of href and roleURI are
                    // present; a missing attribute leaves that property null.
                    if (xmlReader.LocalName == "roleRef" && xmlReader.NamespaceURI == @"http://www.xbrl.org/2003/linkbase")
                    {
                        RoleRef role = new RoleRef();
                        if (xmlReader.GetAttribute("href", "http://www.w3.org/1999/xlink") != null)
                            role.Href = xmlReader.GetAttribute("href", "http://www.w3.org/1999/xlink");
                        if (xmlReader.GetAttribute("roleURI") != null)
                            role.RoleUri = xmlReader.GetAttribute("roleURI");
                        prLbase.Roles.Add(role);
                    }
                    else if (xmlReader.LocalName == "presentationLink" && xmlReader.NamespaceURI == @"http://www.xbrl.org/2003/linkbase")
                    {
                        PresentationLink prLink = new PresentationLink();
                        if (xmlReader.GetAttribute("role", "http://www.w3.org/1999/xlink") != null)
                            prLink.Role = xmlReader.GetAttribute("role", "http://www.w3.org/1999/xlink");
                        if (xmlReader.GetAttribute("title", "http://www.w3.org/1999/xlink") != null)
                            prLink.Title = xmlReader.GetAttribute("title", "http://www.w3.org/1999/xlink");
                        // A self-closing presentationLink has no arcs and is not added to
                        // PresentationLinks.
                        if (xmlReader.IsEmptyElement) continue;
                        List<Locator> locList = new List<Locator>();
                        List<PresentationArc> prArcList = new List<PresentationArc>();
                        // Reads forward through the link's children until the next node named
                        // presentationLink, which is this link's end tag; loc and presentationArc
                        // nodes found along the way are collected.
                        while (xmlReader.Read())
                        {
                            if (xmlReader.LocalName == "presentationArc" && xmlReader.NamespaceURI == @"http://www.xbrl.org/2003/linkbase")
                            {
                                PresentationArc prArc = new PresentationArc();
                                prArc.ArcRole = xmlReader.GetAttribute("arcrole", "http://www.w3.org/1999/xlink");
                                prArc.FromLabel = xmlReader.GetAttribute("from", "http://www.w3.org/1999/xlink");
                                prArc.ToLabel = xmlReader.GetAttribute("to", "http://www.w3.org/1999/xlink");
                                // A missing order leaves Order at 0; a value that is not a number
                                // makes Double.Parse throw, and the outer catch then logs and
                                // rethrows, failing the whole file.
                                if (xmlReader.GetAttribute("order") != null)
                                    prArc.Order = Double.Parse(xmlReader.GetAttribute("order"), CultureInfo.InvariantCulture);
                                if (xmlReader.GetAttribute("preferredLabel") != null)
                                    prArc.PreferredLabel = xmlReader.GetAttribute("preferredLabel");
                                if (xmlReader.GetAttribute("priority") != null)
                                    prArc.Priority = Double.Parse(xmlReader.GetAttribute("priority"), CultureInfo.InvariantCulture);
                                if (xmlReader.GetAttribute("show", "http://www.w3.org/1999/xlink") != null)
                                    prArc.Show = xmlReader.GetAttribute("show", "http://www.w3.org/1999/xlink");
                                if (xmlReader.GetAttribute("title", "http://www.w3.org/1999/xlink") != null)
                                    prArc.Title = xmlReader.GetAttribute("title", "http://www.w3.org/1999/xlink");
                                if (xmlReader.GetAttribute("use") != null)
                                    prArc.Use = xmlReader.GetAttribute("use");
                                prArcList.Add(prArc);
                                continue;
                            }
                            else if (xmlReader.LocalName == "loc" && xmlReader.NamespaceURI == @"http://www.xbrl.org/2003/linkbase")
                            {
                                Locator loc = new Locator();
                                loc.Href = xmlReader.GetAttribute("href", "http://www.w3.org/1999/xlink");
                                loc.Label = xmlReader.GetAttribute("label", "http://www.w3.org/1999/xlink");
                                locList.Add(loc);
                                continue;
                            }
                            else if (xmlReader.LocalName == "presentationLink" && xmlReader.NamespaceURI == @"http://www.xbrl.org/2003/linkbase")
                            {
                                break;
                            }
                        }
                        // Resolves each arc's labels to hrefs by scanning the link's locators; the
                        // scan stops once both ends are found. A label with no matching locator
                        // leaves that href null, and WritePresentationLinkbase later drops arcs
                        // with a null href.
                        for (Int32 i = 0; i < prArcList.Count; i++)
                        {
                            Boolean fromProcessed = false;
                            Boolean toProcessed = false;

                            foreach (Locator loc in locList)
                            {
                                Locator trgtLoc = loc;
                                // Because of the else-if, one locator fills only one end per pass;
                                // if several locators share a label, a later match overwrites the
                                // href set by an earlier one.
                                if (trgtLoc.Label == prArcList[i].FromLabel)
                                {
                                    prArcList[i].FromHref = trgtLoc.Href;
                                    fromProcessed = true;
                                }
                                else if (trgtLoc.Label == prArcList[i].ToLabel)
                                {
                                    prArcList[i].ToHref = trgtLoc.Href;
                                    toProcessed = true;
                                }
                                if (fromProcessed == true && toProcessed == true) break;
                            }
                        }

                        // One synthetic root node is created per distinct top concept. Its ToLabel
                        // and ToHref are the top arc's From values, and its FromLabel and FromHref
                        // stay null. Example: arcs A→B (order 2), A→C (order 1) and C→D give top
                        // arcs A→B and A→C; only one root for A is made, with children C then B,
                        // and C has child D.
                        List<PresentationArc> idealPrArcs = new List<PresentationArc>();
                        List<PresentationArc> firstPrArcs = GetPresentationArcs(ref prArcList, "");

                        foreach (PresentationArc prlArc in firstPrArcs)
                        {
                            PresentationArc tmpPrArc = new PresentationArc();

                            tmpPrArc.ToHref = prlArc.FromHref;
                            tmpPrArc.ArcRole = prlArc.ArcRole;
                            tmpPrArc.ToLabel = prlArc.FromLabel;
                            tmpPrArc.PreferredLabel = "http://www.xbrl.org/2003/role/label";
                            Boolean addTmpPrArc = true;
                            // Skips a root whose concept already has one, since several top arcs
                            // usually share the same FromLabel.
                            foreach (PresentationArc prArcTmp in idealPrArcs)
                            {
                                if (prArcTmp.ToLabel == tmpPrArc.ToLabel)
                                {
                                    addTmpPrArc = false;
                                    break;
                                }
                            }
                            if (addTmpPrArc)
                            {
                                // Fills the root's Children from the full arc list; prArcList
                                // itself is not modified by this.
                                GetPresentationTreeRecursive(ref tmpPrArc, ref prArcList);
                                idealPrArcs.Add(tmpPrArc);
                            }
                        }
                        // PresArcs holds the tree roots, not the flat arc list read from the file.
                        prLink.PresArcs = idealPrArcs;
                        prLbase.PresentationLinks.Add(prLink);
                    }
                    else if (xmlReader.NodeType == XmlNodeType.Comment)
                    {
                        // Any failure while parsing a comment is ignored so that a malformed
                        // comment cannot stop the file from loading.
                        try
                        {
                            String commentVal = xmlReader.Value;
                            if (commentVal.StartsWith(" FillData:"))
                            {
                                prLbase.HasFillDataComment = true;
                                // Takes the text between the first colon and the next colon,
                                // splits it on commas, and keeps trimmed, non-empty entries. The
                                // trailing comma the writer puts after each sheet therefore adds
                                // nothing. Example: " FillData: s1, s2," yields s1 and s2.
                                String[] fillDatalrs = commentVal.Split(':')[1].Split(',');
                                foreach (String lr in fillDatalrs)
                                {
                                    String lrVal = lr;
                                    if (string.IsNullOrEmpty(lrVal.Trim()))
                                    {
                                        continue;
                                    }
                                    else
                                        prLbase.FilledDataElrs.Add(lrVal.Trim());
                                }
                            }

                            // Checked separately rather than with else, so both tests run for
                            // every comment.
                            if (commentVal.StartsWith(" FullView:"))
                            {
                                prLbase.HasFullViewComment = true;
                                String[] fullViewlrs = commentVal.Split(':')[1].Split(',');

                                foreach (String lr in fullViewlrs)
                                {
                                    String lrVal = lr;
                                    if (string.IsNullOrEmpty(lrVal.Trim()))
                                    {
                                        continue;
                                    }
                                    else
                                        prLbase.FullViewElrs.Add(lrVal.Trim());
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                // Logging is skipped when no log path is set. The shared lock serializes appends
                // to the log file when several loads run at once.
                if (!String.IsNullOrEmpty(TaxonomyLoading._logFilePath))
                {
                    lock (TaxonomyLoading.lockLog)
                    {
                        System.IO.File.AppendAllText(TaxonomyLoading._logFilePath, Environment.NewLine + Environment.NewLine + "TaxonomyLoading: " + System.DateTime.Now.ToString() + "PresFileError: " + path + exp.ToString());
                    }
                }
                xmlReader.Close();
                // The error is rethrown after logging, so callers see the failure and get no
                // partial linkbase.
                throw exp;
            }
            xmlReader.Close();
            return prLbase;
        }

        /// <summary>
        /// Starts a tree walk with an empty ancestor set.
        /// </summary>
        private void GetPresentationTreeRecursive(ref PresentationArc prArc, ref List<PresentationArc> prArcs)
        {
            GetPresentationTreeRecursive(ref prArc, ref prArcs, new HashSet<String>());
        }

        /// <summary>
        /// Depth-first build. Each child is a fresh copy of an arc starting at the node's ToLabel,
        /// in ascending Order, and its own subtree is filled before it is attached. The ancestor
        /// set holds the labels on the current path. A label that is already on the path is not
        /// expanded again, which ends cycles such as A→B→A. The label is removed on the way back,
        /// so the same concept can still appear under sibling branches.
        /// </summary>
        private void GetPresentationTreeRecursive(ref PresentationArc prArc, ref List<PresentationArc> prArcs, HashSet<String> ancestors)
        {
            if (!ancestors.Add(prArc.ToLabel)) return;
            List<PresentationArc> tmpPrArcs = GetPresentationArcs(ref prArcs, prArc.ToLabel);
            for (Int32 i = 0; i < tmpPrArcs.Count; i++)
            {
                PresentationArc tmpP = tmpPrArcs[i];
                // tmpP refers to the same object as tmpPrArcs[i], so the subtree filled through
                // tmpP is the one that gets attached.
                GetPresentationTreeRecursive(ref tmpP, ref prArcs, ancestors);
                prArc.Children.Add(tmpPrArcs[i]);
            }
            ancestors.Remove(prArc.ToLabel);
        }

        /// <summary>
        /// Returns copies, never the stored arcs, so the tree nodes are independent of prArcs. With
        /// an empty fromLabel it returns the top arcs, meaning those whose FromLabel is no arc's
        /// ToLabel, in list order. With a non-empty fromLabel it returns the arcs starting at that
        /// label, sorted by Order. Arcs that form a closed cycle with no arc entering from outside
        /// are never top arcs, so they produce no tree.
        /// </summary>
        private List<PresentationArc> GetPresentationArcs(ref List<PresentationArc> prArcs, String fromLabel)
        {
            List<PresentationArc> result = new List<PresentationArc>();

            foreach (PresentationArc prArc in prArcs)
            {
                // The empty string is the marker for a top-arc query; each arc is checked against
                // every arc, so this branch is quadratic in the arc count.
                if (fromLabel == "")
                {
                    Boolean isTop = true;
                    foreach (PresentationArc tmpArc in prArcs)
                    {
                        if (tmpArc.ToLabel == prArc.FromLabel)
                        {
                            isTop = false;
                            break;
                        }
                    }
                    if (isTop)
                    {
                        PresentationArc prArcPres = new PresentationArc(prArc);
                        result.Add(prArcPres);
                    }
                }
                else
                {
                    if (prArc.FromLabel == fromLabel)
                    {
                        PresentationArc prArcPres = new PresentationArc(prArc);
                        result.Add(prArcPres);
                    }
                }
            }
            // Top arcs keep document order; only children are sorted.
            if (fromLabel != "")
                result.Sort();
            return result;
        }

        /// <summary>
        /// Produces the complete linkbase text. roleTyps is updated in place: roles of presentation
        /// links that are missing from it are added, and existing ones gain link:presentationLink
        /// in UsedOn. Each link's PresArcs list is also filtered in place, so callers see the arcs
        /// that were removed. Only the arcs directly in PresArcs are written; Children are never
        /// visited.
        /// </summary>
        public static string WritePresentationLinkbase(ref List<RoleType> roleTyps, List<RoleRef> roleFixTyps, List<PresentationLink> PrLinks, string extSchFilNam, List<string> _SheetsWithData, List<String> _SheetsFullView)
        {
            StringBuilder strBld = new StringBuilder();
            strBld.Append(@"<?xml version=""1.0"" encoding=""UTF-8"" ?>");
            strBld.Append(@"<!--  Presentation Linkbase Generated by MiriNia Preparation Tool  -->");
            strBld.Append(@"<link:linkbase xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" ")
                .Append(@"xsi:schemaLocation=""http://www.xbrl.org/2003/linkbase http://www.xbrl.org/2003/xbrl-linkbase-2003-12-31.xsd"" ")
                .Append(@"xmlns:link=""http://www.xbrl.org/2003/linkbase"" ")
                .Append(@"xmlns:xlink=""http://www.w3.org/1999/xlink"" xmlns:xbrli=""http://www.xbrl.org/2003/instance"" xmlns:xbrldt=""http://xbrl.org/2005/xbrldt"" >");
            // roleTyps2 collects one roleRef per link written, in link order, and hyperLinks
            // collects the serialized links until the roleRefs are out, because roleRef elements
            // must come before the links.
            List<RoleRef> roleTyps2 = new List<RoleRef>();
            List<string> hyperLinks = new List<string>();
            foreach (PresentationLink presLink in PrLinks)
            {
                try
                {
                    RoleRef roleRef2 = new RoleRef();
                    roleRef2.RoleUri = presLink.Role;
                    string[] splits = presLink.Role.Split('/');
                    // The roleRef href points into the extension schema at an id equal to the last
                    // path segment of the role URI. Example: schema "ext.xsd" and a role ending in
                    // "/role/BalanceSheet" give "ext.xsd#BalanceSheet".
                    roleRef2.Href = extSchFilNam + "#" + splits[splits.Length - 1];
                    roleTyps2.Add(roleRef2);

                    // processed stays true only when no role type with this URI exists yet, which
                    // is when a new one is created below.
                    Boolean processed = true;
                    foreach (RoleType rl in roleTyps)
                    {
                        RoleType role = rl;
                        if (role.RoleUri == roleRef2.RoleUri)
                        {
                            if (!role.UsedOn.Contains("link:presentationLink"))
                                role.UsedOn.Add("link:presentationLink");
                            processed = false;
                            break;
                        }
                    }
                    if (processed)
                    {
                        RoleType role = new RoleType();
                        splits = presLink.Role.Split('/');
                        // A new role type gets the same last-segment id that the roleRef href
                        // points to, and uses the link title as its definition.
                        role.Id = splits[splits.Length - 1];
                        role.RoleUri = roleRef2.RoleUri;
                        role.Definition = presLink.Title;
                        if (!role.UsedOn.Contains("link:presentationLink"))
                            role.UsedOn.Add("link:presentationLink");
                        roleTyps.Add(role);
                    }


                    StringBuilder presLinkStr = new StringBuilder();
                    presLinkStr.Append(@"<link:presentationLink xlink:type=""extended"" xlink:role=""" + presLink.Role + @""">");
                    presLinkStr.Append(Environment.NewLine);
                    // Removes arcs whose two ends share an href or a label. For the remaining arcs
                    // it drops later duplicates of the same from/to label pair, keeping the first.
                    // Stepping i or j back after RemoveAt re-checks the entry that moved into the
                    // freed slot.
                    for (Int32 i = 0; i < presLink.PresArcs.Count; i++) // start of presArc data validation
                    {
                        if (presLink.PresArcs[i].FromHref == presLink.PresArcs[i].ToHref || presLink.PresArcs[i].FromLabel == presLink.PresArcs[i].ToLabel)
                        {
                            presLink.PresArcs.RemoveAt(i);
                            i--;
                        }
                        else
                        {
                            for (Int32 j = i + 1; j < presLink.PresArcs.Count; j++)
                            {
                                if (presLink.PresArcs[i].FromLabel == presLink.PresArcs[j].FromLabel && presLink.PresArcs[i].ToLabel == presLink.PresArcs[j].ToLabel)
                                {
                                    presLink.PresArcs.RemoveAt(j);
                                    j--;
                                }
                            }
                        }
                    }
                    // Arcs with an unresolved end are removed: a null ToHref here, a null FromHref
                    // in the next loop. Every arc left therefore has both hrefs for its locators.
                    for (Int32 i = 0; i < presLink.PresArcs.Count; i++)
                    {
                        if (presLink.PresArcs[i].ToHref == null)
                        {
                            presLink.PresArcs.RemoveAt(i);
                            i--;
                        }
                    }
                    for (Int32 i = 0; i < presLink.PresArcs.Count; i++)
                    {
                        if (presLink.PresArcs[i].FromHref == null)
                        {
                            presLink.PresArcs.RemoveAt(i);
                            i--;
                        }
                    }
                    //close of data validation
                    List<Locator> presLocators = CreateLocatorFromPresentationArc(presLink.PresArcs);
                    presLinkStr.Append(Locator.GetString(presLocators));
                    presLinkStr.Append(PresentationArc.GetString(presLink.PresArcs));
                    presLinkStr.Append(@"</link:presentationLink>");
                    presLinkStr.Append(Environment.NewLine);

                    hyperLinks.Add(presLinkStr.ToString());
                }
                catch
                {
                }
            }


            // Role references from the links come first, then any fixed ones supplied by the
            // caller.
            strBld.Append(RoleRef.GetString(roleTyps2));
            if (roleFixTyps != null)
            {
                if (roleFixTyps.Count > 0)
                {
                    strBld.Append(RoleRef.GetString(roleFixTyps));
                }
            }


            foreach (string linkPr in hyperLinks)
            {
                strBld.Append(linkPr);
            }

            // Writes each sheet name followed by a comma on its own line inside a comment;
            // ReadPresentationLinkbase parses this back into FilledDataElrs. The FillData comment
            // is always written, even when the list is empty.
            strBld.Append(@"<!-- FillData:").Append(Environment.NewLine);
            foreach (String sheetname in _SheetsWithData)
            {
                String sheet = sheetname;
                strBld.Append(sheet).Append(",").Append(Environment.NewLine);

            }
            strBld.Append(@"-->").Append(Environment.NewLine);


            // The FullView comment is written only when a list is supplied.
            if (_SheetsFullView != null)
            {
                strBld.Append(@"<!-- FullView:").Append(Environment.NewLine);
                foreach (String sheetname in _SheetsFullView)
                {
                    String sheet = sheetname;
                    strBld.Append(sheet).Append(",").Append(Environment.NewLine);
                }
                strBld.Append(@"-->").Append(Environment.NewLine);
            }

            strBld.Append(@"</link:linkbase>");
            return strBld.ToString();
        }

        /// <summary>
        /// Builds one locator per distinct label in first-seen order, so a concept used by several
        /// arcs is located once. When labels repeat, the href of the first occurrence wins. The
        /// from end is skipped when FromHref is null; the to end is always added.
        /// </summary>
        private static List<Locator> CreateLocatorFromPresentationArc(List<PresentationArc> list)
        {
            List<Locator> res = new List<Locator>();
            for (Int32 i = 0; i < list.Count; i++)
            {
                PresentationArc prArc = list[i];
                if (prArc.FromHref != null)
                {
                    Locator locFrom = new Locator { Href = prArc.FromHref, Label = prArc.FromLabel };
                    Boolean add = true;
                    foreach (Locator loc in res)
                    {
                        Locator locL = loc;
                        if (locL.Label == locFrom.Label)
                        {
                            add = false;
                            break;
                        }
                    }
                    if (add)
                        res.Add(locFrom);
                }
                Locator locTo = new Locator { Href = prArc.ToHref, Label = prArc.ToLabel };
                Boolean addTo = true;
                foreach (Locator loc in res)
                {
                    Locator locL = loc;
                    if (locL.Label == locTo.Label)
                    {
                        addTo = false;
                        break;
                    }
                }
                if (addTo)
                    res.Add(locTo);
            }
            return res;
        }
    }
}
