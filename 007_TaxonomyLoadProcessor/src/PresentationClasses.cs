/*
 * Reads a presentation linkbase into a tree of presentation arcs for each extended link, and
 * writes presentation links back out as linkbase XML text. Reading follows the same path as the
 * calculation reader. It collects roleRefs, gathers each presentationLink's loc and
 * presentationArc elements, and resolves labels to locator hrefs. It then hangs child arcs under
 * synthetic root arcs for concepts that are never an arc target. Writing registers roles in a
 * caller-owned RoleType list, trims self and duplicate arcs in place, and emits roleRefs, locators
 * and arcs. The class keeps no state between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Xml;

namespace TaxonomyLoaderProcessor
{
    public class PresentationClasses
    {
        /// <summary>
        /// Returns a linkbase whose PresentationLinks and Roles lists are non-null. A
        /// presentationLink written as an empty element is skipped and never added.
        /// </summary>
        public PresentationLinkbase ReadPresentationLinkbase(string path)
        {
            PresentationLinkbase PrLBase = new PresentationLinkbase();
            PrLBase.PresentationLinks = new List<PresentationLink>();
            PrLBase.Roles = new List<RoleRef>();
            XmlReader Reader = System.Xml.XmlReader.Create(path);
            while (Reader.Read())
            {
                if (Reader.LocalName == "roleRef" && Reader.NamespaceURI == "http://www.xbrl.org/2003/linkbase")
                {
                    // Each roleRef becomes a RoleRef; Href and RoleUri stay null when the
                    // attribute is absent.
                    RoleRef RoRef = new RoleRef();
                    if (Reader.GetAttribute("href", "http://www.w3.org/1999/xlink") != null)
                    {
                        RoRef.Href = Reader.GetAttribute("href", "http://www.w3.org/1999/xlink");
                    }
                    if (Reader.GetAttribute("roleURI") != null)
                    {
                        RoRef.RoleUri = Reader.GetAttribute("roleURI");
                    }
                    PrLBase.Roles.Add(RoRef);
                }
                else if (Reader.LocalName == "presentationLink" && Reader.NamespaceURI == "http://www.xbrl.org/2003/linkbase")
                {
                    PresentationLink Pr = new PresentationLink();
                    if (Reader.GetAttribute("role", "http://www.w3.org/1999/xlink") != null)
                    {
                        Pr.Role = Reader.GetAttribute("role", "http://www.w3.org/1999/xlink");
                    }
                    if (Reader.GetAttribute("title", "http://www.w3.org/1999/xlink") != null)
                    {
                        Pr.Title = Reader.GetAttribute("title", "http://www.w3.org/1999/xlink");
                    }
                    if (!Reader.IsEmptyElement)
                    {
                        List<Locator> Locs = new List<Locator>();
                        List<PresentationArc> PresArcs = new List<PresentationArc>();
                        // Keeps reading through the link's children until a node named
                        // presentationLink, the link's end tag, stops the scan.
                        while (Reader.Read())
                        {
                            if (Reader.LocalName == "presentationArc" && Reader.NamespaceURI == "http://www.xbrl.org/2003/linkbase")
                            {
                                PresentationArc PrArc = new PresentationArc();
                                PrArc.ArcRole = Reader.GetAttribute("arcrole", "http://www.w3.org/1999/xlink");
                                PrArc.FromLabel = Reader.GetAttribute("from", "http://www.w3.org/1999/xlink");
                                PrArc.ToLabel = Reader.GetAttribute("to", "http://www.w3.org/1999/xlink");
                                // order and priority are parsed with invariant culture, so "1.5"
                                // reads as 1.5 under any locale. When absent, they keep the
                                // PresentationArc defaults.
                                if (Reader.GetAttribute("order") != null)
                                {
                                    PrArc.Order = Double.Parse(Reader.GetAttribute("order"), System.Globalization.CultureInfo.InvariantCulture);
                                }
                                if (Reader.GetAttribute("preferredLabel") != null)
                                {
                                    // preferredLabel is copied as plain text; when absent, the arc
                                    // keeps its default.
                                    PrArc.PreferredLabel = Reader.GetAttribute("preferredLabel");
                                }
                                if (Reader.GetAttribute("priority") != null)
                                {
                                    PrArc.Priority = Double.Parse(Reader.GetAttribute("priority"), System.Globalization.CultureInfo.InvariantCulture);
                                }
                                if (Reader.GetAttribute("show", "http://www.w3.org/1999/xlink") != null)
                                {
                                    PrArc.Show = Reader.GetAttribute("show", "http://www.w3.org/1999/xlink");
                                }
                                if (Reader.GetAttribute("title", "http://www.w3.org/1999/xlink") != null)
                                {
                                    PrArc.Title = Reader.GetAttribute("title", "http://www.w3.org/1999/xlink");
                                }
                                if (Reader.GetAttribute("use") != null)
                                {
                                    PrArc.Use = Reader.GetAttribute("use");
                                }
                                PresArcs.Add(PrArc);
                            }
                            else if (Reader.LocalName == "loc" && Reader.NamespaceURI == "http://www.xbrl.org/2003/linkbase")
                            {
                                Locator Loc = new Locator();
                                // The Href setter reduces the href to file name and fragment
                                // through ResolveHref, so each loc must carry an href containing
                                // '#'.
                                Loc.Href = Reader.GetAttribute("href", "http://www.w3.org/1999/xlink");
                                Loc.Label = Reader.GetAttribute("label", "http://www.w3.org/1999/xlink");
                                Locs.Add(Loc);
                            }
                            else if (Reader.LocalName == "presentationLink" && Reader.NamespaceURI == "http://www.xbrl.org/2003/linkbase")
                            {
                                break;
                            }
                        }
                        /////// GENERATING THE PRESENTATION NETWORK TREE ...
                        for (int i = 0; i < PresArcs.Count; i++)
                        {
                            // Fills FromHref and ToHref from locators with matching labels, and
                            // the scan ends once both are set. Because of the else-if, one locator
                            // supplies at most one side. Unmatched labels leave that href null.
                            bool f1 = false, f2 = false;
                            foreach (Locator item in Locs)
                            {
                                if (item.Label == PresArcs[i].FromLabel)
                                {
                                    PresArcs[i].FromHref = item.Href;
                                    f1 = true;
                                }
                                else if (item.Label == PresArcs[i].ToLabel)
                                {
                                    PresArcs[i].ToHref = item.Href;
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
                        List<PresentationArc> FilteredPresArcs = new List<PresentationArc>();
                        // Roots are arcs whose FromLabel is never any arc's ToLabel. This list is
                        // not sorted, so roots keep document order. For arcs A→B, A→C and B→D the
                        // roots are A→B and A→C.
                        List<PresentationArc> PArcs = GetPresentationArcs(ref PresArcs, "");
                        foreach (PresentationArc item in PArcs)
                        {
                            // Each root concept becomes a synthetic arc with no from side. It
                            // carries the root's label and href on its to side, and the standard
                            // label role as its PreferredLabel.
                            PresentationArc P = new PresentationArc();
                            P.ToHref = item.FromHref;
                            P.ArcRole = item.ArcRole;
                            P.ToLabel = item.FromLabel;
                            P.PreferredLabel = "http://www.xbrl.org/2003/role/label";
                            bool al = true;
                            // A root with several outgoing arcs appears once per arc in PArcs.
                            // Only its first synthetic arc is kept, so A is added once.
                            foreach (PresentationArc current in FilteredPresArcs)
                            {
                                if (current.ToLabel == P.ToLabel)
                                {
                                    al = false;
                                    break;
                                }
                            }
                            if (al)
                            {
                                // Working from the full flat list, this hangs A→B and A→C under A
                                // and B→D under B.
                                this.GetPresentationTreeRecursive(ref P, ref PresArcs);
                                FilteredPresArcs.Add(P);
                            }
                        }
                        // Only the root arcs are stored on the link; the rest hang under Children.
                        Pr.PresArcs = FilteredPresArcs;
                        PrLBase.PresentationLinks.Add(Pr);
                    }
                }
            }
            Reader.Close();
            return PrLBase;
        }

        //
        //getting the presentation arcs recursively ...
        //
        private void GetPresentationTreeRecursive(ref PresentationArc prArc, ref List<PresentationArc> prArcs)
        {
            // Collects the arcs leaving prArc's ToLabel and completes each child's own subtree
            // before adding it. Recursion ends at a label with no outgoing arcs.
            List<PresentationArc> PrArcs = GetPresentationArcs(ref prArcs, prArc.ToLabel);
            for (int i = 0; i < PrArcs.Count; i++)
            {
                PresentationArc Pr = PrArcs[i];
                this.GetPresentationTreeRecursive(ref Pr, ref prArcs);
                // Pr and PrArcs[i] refer to the same object, so the subtree built through Pr
                // belongs to the added child.
                prArc.Children.Add(PrArcs[i]);
            }
        }

        //
        //method for getting a presentation arc from a list ...
        //
        private List<PresentationArc> GetPresentationArcs(ref List<PresentationArc> prArcs, string fromLabel)
        {
            // An empty fromLabel selects root arcs; any other value selects the arcs leaving that
            // label. Each match is added as a new PresentationArc constructed from the original.
            List<PresentationArc> PrArcs = new List<PresentationArc>();
            if (fromLabel == "")
            {
                foreach (PresentationArc item in prArcs)
                {
                    bool al = true;
                    foreach (PresentationArc current in prArcs)
                    {
                        if (current.ToLabel == item.FromLabel)
                        {
                            al = false;
                            break;
                        }
                    }
                    if (al)
                    {
                        PresentationArc P = new PresentationArc(item);
                        PrArcs.Add(P);
                    }
                }
            }
            else
            {
                foreach (PresentationArc item in prArcs)
                {
                    if (item.FromLabel == fromLabel)
                    {
                        PresentationArc P = new PresentationArc(item);
                        PrArcs.Add(P);
                    }
                }
            }
            // Child lists are ordered by PresentationArc's own comparison, while root lists keep
            // document order.
            if (fromLabel != "")
            {
                PrArcs.Sort();
            }
            return PrArcs;
        }
























        /// <summary>
        /// Builds the presentation linkbase as a single string. The caller's roleTyps list is
        /// updated: a role already present gains "link:presentationLink" in UsedOn, and otherwise a
        /// RoleType named after the link title is added. Each link's PresArcs list is edited in
        /// place.
        /// </summary>
        public static string WritePresentationLinkbase(ref List<RoleType> roleTyps, List<PresentationLink> PrLinks, string extSchFilNam)
        {
            StringBuilder S = new StringBuilder();
            //XML DECLARATION
            S.Append("<?xml version=\"1.0\" encoding=\"UTF-8\" ?>");
            //AUTO GENERATED COMMENT
            S.Append("<!--  Presentation Linkbase Generated by Contoso Filing Tool  -->");
            //.. LINKBASE DECLARE
            S.Append(@"<linkbase xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xsi:schemaLocation=""http://www.xbrl.org/2003/linkbase http://www.xbrl.org/2003/xbrl-linkbase-2003-12-31.xsd"" xmlns=""http://www.xbrl.org/2003/linkbase"" xmlns:xlink=""http://www.w3.org/1999/xlink"" xmlns:xbrli=""http://www.xbrl.org/2003/instance"" xmlns:xbrldt=""http://xbrl.org/2005/xbrldt"" >");

            // Link bodies go to prSt first so that every roleRef can be emitted before them.
            List<RoleRef> rfs = new List<RoleRef>();
            List<string> prSt = new List<string>();
            foreach (PresentationLink item in PrLinks)
            {
                RoleRef rf = new RoleRef();
                rf.RoleUri = item.Role;
                // With extSchFilNam "ext.xsd" and title "Statement", the href is
                // "ext.xsd#Statement". This matches the Id given to a new RoleType below.
                rf.Href = extSchFilNam + "#" + item.Title;
                rfs.Add(rf);
                bool add = true;

                //AVOID DUPLICATED
                foreach (RoleType rl in roleTyps)
                {
                    if (rl.RoleUri == rf.RoleUri)
                    {
                        rl.UsedOn.Add("link:presentationLink");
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
                    r.UsedOn.Add("link:presentationLink");
                    roleTyps.Add(r);
                }

                StringBuilder st = new StringBuilder();
                // Role goes into the attribute verbatim, so it must already be valid attribute
                // text.
                st.Append("<presentationLink xlink:type=\"extended\" xlink:role=\"" + item.Role + "\">");
                st.Append(Environment.NewLine);

                // First drops arcs whose ends match by href or by label, then drops later arcs
                // that repeat arc i's from and to labels. Stepping the index back after RemoveAt
                // revisits the element shifted into that slot. [A→B, A→A, A→B, A→C] ends as [A→B,
                // A→C].
                for (int i = 0; i < item.PresArcs.Count; i++)
                {
                    if ((item.PresArcs[i].FromHref == item.PresArcs[i].ToHref) || (item.PresArcs[i].FromLabel == item.PresArcs[i].ToLabel))
                    {
                        item.PresArcs.RemoveAt(i);
                        i--;
                    }
                    else
                    {
                        for (int j = i + 1; j < item.PresArcs.Count; j++)
                        {
                            if (item.PresArcs[i].FromLabel == item.PresArcs[j].FromLabel && item.PresArcs[i].ToLabel == item.PresArcs[j].ToLabel)
                            {
                                item.PresArcs.RemoveAt(j);
                                j--;
                            }
                        }
                    }
                }
                // Locators come from the cleaned arcs, one for each label still in use.
                List<Locator> locs = CreateLocatorFromPresentationArc(item.PresArcs);
                st.Append(Locator.GetString(locs));
                //ADDING THE PRESENTATION ARCS
                st.Append(PresentationArc.GetString(item.PresArcs));

                st.Append("</presentationLink>");
                st.Append(Environment.NewLine);
                prSt.Add(st.ToString());
            }

            //ATTACHING ALL ROLE REF
            S.Append(RoleRef.GetString(rfs));

            //ATTACHING ALL PRESENTATION LINKS
            foreach (string item in prSt)
            {
                S.Append(item);
            }
            //END OF LINKBASE ELEMENT CLOSE
            S.Append("</linkbase>");
            return S.ToString();
        }
        //
        //CREATING LOCATORS FROM PRESENTATION ARCS
        //
        private static List<Locator> CreateLocatorFromPresentationArc(List<PresentationArc> list)
        {
            // Creates one locator per distinct label in arc order, from side first, and the first
            // href seen for a label wins. Arcs A→B, A→C and B→D give locators A, B, C and D.
            List<Locator> locs = new List<Locator>();
            for (int i = 0; i < list.Count; i++)
            {
                PresentationArc d = list[i];
                // The Href setter trims each href to file name and fragment.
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
