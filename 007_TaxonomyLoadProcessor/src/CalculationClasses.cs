/*
 * Reads a calculation linkbase into a tree of calculation arcs for each extended link, and writes
 * calculation links back out as linkbase XML text. Reading streams the file with XmlReader and
 * collects roleRef elements. For each calculationLink it gathers the loc and calculationArc
 * elements, resolves arc labels to locator hrefs, and builds a forest rooted at concepts that
 * never appear as an arc target. Writing records each link's role in a caller-owned RoleType list,
 * removes self and duplicate arcs in place, and emits roleRefs, locators and arcs. The class holds
 * no fields, so the reading and writing paths share no state.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace TaxonomyLoaderProcessor
{
    public class CalculationClasses
    {
        /// <summary>
        /// calculation links classes processor for reading linkbases
        /// </summary>
        /// <param name="path">path for the calculation linkbases</param>
        /// <returns></returns>
        public CalculationLinkbase ReadCalculationLinkbase(string path)
        {
            // The returned linkbase always has non-null CalculationLinks and Roles lists; they
            // stay empty when the file has no matching elements.
            CalculationLinkbase CalcLbase = new CalculationLinkbase();
            CalcLbase.CalculationLinks = new List<CalculationLink>();
            CalcLbase.Roles = new List<RoleRef>();
            // Elements are matched by local name and the 2003 linkbase namespace, so any prefix
            // bound to that namespace is accepted.
            XmlReader Reader = System.Xml.XmlReader.Create(path);
            while (Reader.Read())
            {
                if (Reader.LocalName == "roleRef" && Reader.NamespaceURI == "http://www.xbrl.org/2003/linkbase")
                {
                    // Each roleRef becomes a RoleRef; Href and RoleUri stay null when the
                    // attribute is absent.
                    RoleRef roRef = new RoleRef();
                    if (Reader.GetAttribute("href", "http://www.w3.org/1999/xlink") != null)
                    {
                        roRef.Href = Reader.GetAttribute("href", "http://www.w3.org/1999/xlink");
                    }
                    if (Reader.GetAttribute("roleURI") != null)
                    {
                        roRef.RoleUri = Reader.GetAttribute("roleURI");
                    }
                    CalcLbase.Roles.Add(roRef);
                }
                else if (Reader.LocalName == "calculationLink" && Reader.NamespaceURI == "http://www.xbrl.org/2003/linkbase")
                {
                    // A calculationLink written as an empty element is never added to
                    // CalculationLinks, because only the non-empty branch below adds the link.
                    CalculationLink Cal = new CalculationLink();
                    if (Reader.GetAttribute("role", "http://www.w3.org/1999/xlink") != null)
                    {
                        Cal.Role = Reader.GetAttribute("role", "http://www.w3.org/1999/xlink");
                    }
                    if (Reader.GetAttribute("title", "http://www.w3.org/1999/xlink") != null)
                    {
                        Cal.Title = Reader.GetAttribute("title", "http://www.w3.org/1999/xlink");
                    }
                    if (!Reader.IsEmptyElement)
                    {
                        List<Locator> Locs = new List<Locator>();
                        List<CalculationArc> CalArcs = new List<CalculationArc>();
                        // Keeps reading with the same reader through the link's children. The
                        // first node named calculationLink, which is the link's end tag, stops the
                        // scan before the outer loop resumes.
                        while (Reader.Read())
                        {
                            // Only element nodes are accepted here, so a calculationArc end tag is
                            // not read as a second arc.
                            if (Reader.NodeType == XmlNodeType.Element && Reader.LocalName == "calculationArc" && Reader.NamespaceURI == "http://www.xbrl.org/2003/linkbase")
                            {
                                CalculationArc CalArc = new CalculationArc();
                                CalArc.ArcRole = Reader.GetAttribute("arcrole", "http://www.w3.org/1999/xlink");
                                CalArc.FromLabel = Reader.GetAttribute("from", "http://www.w3.org/1999/xlink");
                                CalArc.ToLabel = Reader.GetAttribute("to", "http://www.w3.org/1999/xlink");
                                // weight is parsed on every arc, so an arc without it makes
                                // Double.Parse throw on null. Invariant culture means "-1" or
                                // "0.5" parse the same way under any locale.
                                CalArc.Weight = Double.Parse(Reader.GetAttribute("weight"), System.Globalization.CultureInfo.InvariantCulture);
                                // order and priority are optional and keep the CalculationArc
                                // defaults when absent.
                                if (Reader.GetAttribute("order") != null)
                                {
                                    CalArc.Order = Double.Parse(Reader.GetAttribute("order"), System.Globalization.CultureInfo.InvariantCulture);
                                }
                                if (Reader.GetAttribute("priority") != null)
                                {
                                    CalArc.Priority = Double.Parse(Reader.GetAttribute("priority"), System.Globalization.CultureInfo.InvariantCulture);
                                }
                                if (Reader.GetAttribute("show", "http://www.w3.org/1999/xlink") != null)
                                {
                                    CalArc.Show = Reader.GetAttribute("show", "http://www.w3.org/1999/xlink");
                                }
                                if (Reader.GetAttribute("title", "http://www.w3.org/1999/xlink") != null)
                                {
                                    CalArc.Title = Reader.GetAttribute("title", "http://www.w3.org/1999/xlink");
                                }
                                if (Reader.GetAttribute("use") != null)
                                {
                                    CalArc.Use = Reader.GetAttribute("use");
                                }
                                CalArcs.Add(CalArc);
                            }
                            else if (Reader.LocalName == "loc" && Reader.NamespaceURI == "http://www.xbrl.org/2003/linkbase")
                            {
                                Locator Loc = new Locator();
                                // The Href setter runs ResolveHref, so the stored href keeps only
                                // the file name and fragment.
                                Loc.Href = Reader.GetAttribute("href", "http://www.w3.org/1999/xlink");
                                Loc.Label = Reader.GetAttribute("label", "http://www.w3.org/1999/xlink");
                                Locs.Add(Loc);
                            }
                            else if (Reader.LocalName == "calculationLink" && Reader.NamespaceURI == "http://www.xbrl.org/2003/linkbase")
                            {
                                break;
                            }
                        }
                        /////// RESOLVING THE LOCATORS OF THE CALCULATION ARCS ...
                        for (int i = 0; i < CalArcs.Count; i++)
                        {
                            // For each arc, scans the locators to fill FromHref and ToHref,
                            // stopping once both are found. Because of the else-if, one locator
                            // fills at most one side. A label that matches no locator leaves that
                            // side's href null.
                            bool f1 = false, f2 = false;
                            foreach (Locator item in Locs)
                            {
                                if (CalArcs[i].FromLabel == item.Label)
                                {
                                    CalArcs[i].FromHref = item.Href;
                                    f1 = true;
                                }
                                else if (CalArcs[i].ToLabel == item.Label)
                                {
                                    CalArcs[i].ToHref = item.Href;
                                    f2 = true;
                                }
                                if (f1)
                                {
                                    if (f2)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                        /////// GENERATING THE CALCULATION NETWORK TREE ...
                        List<CalculationArc> FilteredCalcArcs = new List<CalculationArc>();
                        // Roots are arcs whose FromLabel is no arc's ToLabel. For arcs A→B, A→C
                        // and B→D this returns new arcs for A→B and A→C, since A is never a
                        // target.
                        List<CalculationArc> CArcs = GetCalculationArcs(ref CalArcs, "");
                        foreach (CalculationArc item in CArcs)
                        {
                            // Each root concept gets a synthetic arc whose ToLabel and ToHref are
                            // the root's from side, with its own from fields unset. The top level
                            // of the tree is therefore the root concept itself.
                            CalculationArc C = new CalculationArc();
                            C.ToHref = item.FromHref;
                            C.ArcRole = item.ArcRole;
                            C.ToLabel = item.FromLabel;
                            bool al = true;
                            // A root with several outgoing arcs is returned once per arc. This
                            // check keeps only the first, so in the example A→C adds nothing and A
                            // appears once.
                            foreach (CalculationArc current in FilteredCalcArcs)
                            {
                                if (current.ToLabel == C.ToLabel)
                                {
                                    al = false;
                                    break;
                                }
                            }
                            if (al)
                            {
                                // Fills C.Children recursively from the full flat arc list. In the
                                // example, A gets children A→B and A→C, and B gets B→D.
                                this.GetCalculationTreeRecursive(ref C, ref CalArcs);
                                FilteredCalcArcs.Add(C);
                            }
                        }
                        // The link stores only the root arcs; every other arc is reached through
                        // Children.
                        Cal.CalcArcs = FilteredCalcArcs;
                        CalcLbase.CalculationLinks.Add(Cal);
                    }
                }
            }
            Reader.Close();
            return CalcLbase;
        }

        //
        //getting the calculation arcs recursively ...
        //
        private void GetCalculationTreeRecursive(ref CalculationArc caArc, ref List<CalculationArc> calArcs)
        {
            // Starts the descent with an empty set of labels on the current path.
            GetCalculationTreeRecursive(ref caArc, ref calArcs, new HashSet<string>());
        }

        /// <summary>
        /// Attaches to caArc every arc that leaves its ToLabel, building each child's subtree
        /// before adding it. ancestors holds the labels on the path from the root. Meeting a label
        /// already on that path returns with no children, so a cycle such as A→B, B→A ends instead
        /// of recursing forever. The label is removed on the way out, so the same concept can still
        /// appear under other branches.
        /// </summary>
        private void GetCalculationTreeRecursive(ref CalculationArc caArc, ref List<CalculationArc> calArcs, HashSet<string> ancestors)
        {
            if (!ancestors.Add(caArc.ToLabel)) return;
            List<CalculationArc> CArcs = GetCalculationArcs(ref calArcs, caArc.ToLabel);
            for (int i = 0; i < CArcs.Count; i++)
            {
                CalculationArc CA = CArcs[i];
                this.GetCalculationTreeRecursive(ref CA, ref calArcs, ancestors);
                // CA and CArcs[i] are the same object, so the children filled in by the recursive
                // call belong to the arc added here.
                caArc.Children.Add(CArcs[i]);
            }
            ancestors.Remove(caArc.ToLabel);
        }

        //
        //method for getting a calculation arc from a list ...
        //
        private List<CalculationArc> GetCalculationArcs(ref List<CalculationArc> caArcs, string fromLabel)
        {
            // An empty fromLabel selects root arcs; any other value selects the arcs leaving that
            // label. Each match is added as a new CalculationArc constructed from the original
            // entry.
            List<CalculationArc> CalcArcs = new List<CalculationArc>();
            if (fromLabel == "")
            {
                foreach (CalculationArc item in caArcs)
                {
                    // Each arc is checked against every arc's ToLabel, so the cost grows with the
                    // square of the arc count.
                    bool al = true;
                    foreach (CalculationArc current in caArcs)
                    {
                        if (current.ToLabel == item.FromLabel)
                        {
                            al = false;
                            break;
                        }
                    }
                    if (al)
                    {
                        CalculationArc C = new CalculationArc(item);
                        CalcArcs.Add(C);
                    }
                }
            }
            else
            {
                foreach (CalculationArc item in caArcs)
                {
                    if (item.FromLabel == fromLabel)
                    {
                        CalculationArc C = new CalculationArc(item);
                        CalcArcs.Add(C);
                    }
                }
            }
            // Both root lists and child lists are ordered by CalculationArc's own comparison.
            CalcArcs.Sort();
            return CalcArcs;
        }














        /// <summary>
        /// Builds the whole calculation linkbase as one string. roleTyps belongs to the caller: a
        /// role already listed gains "link:calculationLink" in UsedOn, and a new role is appended
        /// with Id and Definition set to the link title. Each link's CalcArcs list is edited in
        /// place, so the caller's links lose their self and duplicate arcs.
        /// </summary>
        public static string WriteCalculationLinkbase(ref List<RoleType> roleTyps, List<CalculationLink> CaLinks, string extSchFilNam)
        {
            StringBuilder S = new StringBuilder();
            //XML DECLARATION
            S.Append("<?xml version=\"1.0\" encoding=\"UTF-8\" ?>");
            //AUTO GENERATED COMMENT
            S.Append("<!--  Calculation Linkbase Generated by Contoso Filing Tool  -->");
            //.. LINKBASE DECLARE
            S.Append(@"<linkbase xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xsi:schemaLocation=""http://www.xbrl.org/2003/linkbase http://www.xbrl.org/2003/xbrl-linkbase-2003-12-31.xsd"" xmlns=""http://www.xbrl.org/2003/linkbase"" xmlns:xlink=""http://www.w3.org/1999/xlink"" xmlns:xbrli=""http://www.xbrl.org/2003/instance"" xmlns:xbrldt=""http://xbrl.org/2005/xbrldt"" >");

            // Link bodies are buffered in prSt so that all roleRef elements can be written ahead
            // of them in one block.
            List<RoleRef> rfs = new List<RoleRef>();
            List<string> prSt = new List<string>();
            foreach (CalculationLink item in CaLinks)
            {
                RoleRef rf = new RoleRef();
                rf.RoleUri = item.Role;
                // With extSchFilNam "ext.xsd" and title "Balance", the href is "ext.xsd#Balance".
                // This matches the Id given to a new RoleType below.
                rf.Href = extSchFilNam + "#" + item.Title;
                rfs.Add(rf);
                bool add = true;

                //AVOID DUPLICATED
                foreach (RoleType rl in roleTyps)
                {
                    if (rl.RoleUri == rf.RoleUri)
                    {
                        rl.UsedOn.Add("link:calculationLink");
                        add = false;
                        break;
                    }
                }

                if (add)
                {
                    RoleType r = new RoleType();
                    r.Id = item.Title;
                    r.RoleUri = rf.RoleUri;
                    r.Definition = item.Title;
                    r.UsedOn.Add("link:calculationLink");
                    roleTyps.Add(r);
                }

                StringBuilder st = new StringBuilder();
                // Role is inserted into the attribute verbatim, so it must already be valid
                // attribute text.
                st.Append("<calculationLink xlink:type=\"extended\" xlink:role=\"" + item.Role + "\">");
                st.Append(Environment.NewLine);

                // First drops arcs whose two ends are equal by href or by label. It then drops
                // every later arc with the same from and to labels as arc i, keeping the first.
                // RemoveAt shifts the rest left, so the index steps back to visit the element
                // moved into its slot. Example: [A→B, A→A, A→B, A→C] becomes [A→B, A→C].
                for (int i = 0; i < item.CalcArcs.Count; i++)
                {
                    if ((item.CalcArcs[i].FromHref == item.CalcArcs[i].ToHref) || (item.CalcArcs[i].FromLabel == item.CalcArcs[i].ToLabel))
                    {
                        item.CalcArcs.RemoveAt(i);
                        i--;
                    }
                    else
                    {
                        for (int j = i + 1; j < item.CalcArcs.Count; j++)
                        {
                            if (item.CalcArcs[i].FromLabel == item.CalcArcs[j].FromLabel && item.CalcArcs[i].ToLabel == item.CalcArcs[j].ToLabel)
                            {
                                item.CalcArcs.RemoveAt(j);
                                j--;
                            }
                        }
                    }
                }
                // Locators are built from the cleaned arcs, so only labels still in use get a loc
                // element.
                List<Locator> locs = CreateLocatorFromCalculationArc(item.CalcArcs);
                st.Append(Locator.GetString(locs));
                //ADDING THE CALCULATION ARCS
                st.Append(CalculationArc.GetString(item.CalcArcs));

                st.Append("</calculationLink>");
                st.Append(Environment.NewLine);
                prSt.Add(st.ToString());
            }

            //ATTACHING ALL ROLE REF
            S.Append(RoleRef.GetString(rfs));

            //ATTACHING ALL CALCULATION LINKS
            foreach (string item in prSt)
            {
                S.Append(item);
            }
            //END OF LINKBASE ELEMENT CLOSE
            S.Append("</linkbase>");
            return S.ToString();
        }
        //
        //CREATING LOCATORS FROM CALCULATION ARCS
        //
        private static List<Locator> CreateLocatorFromCalculationArc(List<CalculationArc> list)
        {
            // Produces one locator per distinct label in arc order, from side before to side,
            // keeping the first href seen for a label. Arcs A→B, A→C and B→D yield locators A, B,
            // C and D.
            List<Locator> locs = new List<Locator>();
            for (int i = 0; i < list.Count; i++)
            {
                CalculationArc d = list[i];
                // Setting Href runs ResolveHref, so each stored href is trimmed to file name and
                // fragment.
                Locator l1 = new Locator() { Href = d.FromHref, Label = d.FromLabel };
                bool a1 = true;
                foreach (Locator item in locs)
                {
                    if (item.Label == l1.Label)
                    {
                        a1 = false;
                        break;
                    }
                }
                if (a1)
                {
                    locs.Add(l1);
                }
                Locator l2 = new Locator() { Href = d.ToHref, Label = d.ToLabel };
                {
                    bool a2 = true;
                    foreach (Locator item in locs)
                    {
                        if (item.Label == l2.Label)
                        {
                            a2 = false;
                            break;
                        }
                    }
                    if (a2)
                    {
                        locs.Add(l2);
                    }
                }
            }
            return locs;
        }




    }
}
