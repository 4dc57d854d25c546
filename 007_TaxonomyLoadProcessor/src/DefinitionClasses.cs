/*
 * Reads an XBRL definition linkbase into DefinitionLinkbase objects, and writes a list of
 * DefinitionLink objects back out as linkbase XML text. Reading makes one forward pass with
 * XmlReader. It collects roleRefs, and for each definitionLink with content it gathers arcs and
 * locators, resolves arc labels to hrefs, then rebuilds the arcs as trees: GetDefinitionArcs picks
 * root arcs or the children of a label, and GetDefinitionTreeRecursive attaches children
 * depth-first. Writing buffers each link body while it collects roleRefs and registers role types
 * in the caller's list, then emits roleRefs, arcrole refs and the bodies in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Windows.Forms;

namespace TaxonomyLoaderProcessor
{
    /// <summary>
    /// Has no fields, so each call depends only on its arguments and the file it reads.
    /// </summary>
    public class DefinitionClasses
    {
       //Definition Linkbase reading function
        public DefinitionLinkbase ReadDefinitionLinkbase(string path)
        {
            // The result holds every roleRef in document order and one DefinitionLink per
            // definitionLink element with content. Each link's DefArcs holds tree roots, not the
            // flat arc list found in the file.
            DefinitionLinkbase defLinkbase = new DefinitionLinkbase();
            defLinkbase.DefinitionLinks = new List<DefinitionLink>();
            defLinkbase.Roles = new List<RoleRef>();
            XmlReader reader = XmlReader.Create(path);
            while (reader.Read())
            {
                // Elements are matched by LocalName plus NamespaceURI, so any prefix bound to the
                // linkbase namespace is accepted.
                if (reader.LocalName == "roleRef" && reader.NamespaceURI == "http://www.xbrl.org/2003/linkbase")
                {
                    RoleRef role = new RoleRef();
                    if (reader.GetAttribute("href", "http://www.w3.org/1999/xlink") != null)
                    {
                        role.Href = reader.GetAttribute("href", "http://www.w3.org/1999/xlink");
                    }
                    if (reader.GetAttribute("roleURI") != null)
                    {
                        role.RoleUri =reader.GetAttribute("roleURI");
                    }
                    defLinkbase.Roles.Add(role);
                }
                else if (reader.LocalName == "definitionLink" && reader.NamespaceURI == "http://www.xbrl.org/2003/linkbase")
                {
                    DefinitionLink defLink = new DefinitionLink();
                    if (reader.GetAttribute("role", "http://www.w3.org/1999/xlink") != null)
                    {
                        defLink.Role = reader.GetAttribute("role", "http://www.w3.org/1999/xlink");
                    }
                    if (reader.GetAttribute("title", "http://www.w3.org/1999/xlink") != null)
                    {
                        defLink.Title = reader.GetAttribute("title", "http://www.w3.org/1999/xlink");
                    }
                    // A self-closing definitionLink is not added to DefinitionLinks at all,
                    // because only links with content reach the Add below.
                    if (!reader.IsEmptyElement)
                    {
                        List<Locator> locators = new List<Locator>();
                        List<DefinitionArc> defArc = new List<DefinitionArc>();
                        // Advances the same reader. The loop ends at the definitionLink end tag,
                        // which has the same local name and namespace as the start tag, and the
                        // outer loop then continues after this link.
                        while (reader.Read())
                        {
                            if (reader.LocalName == "definitionArc" && reader.NamespaceURI == "http://www.xbrl.org/2003/linkbase")
                            {
                                DefinitionArc arc = new DefinitionArc();
                                arc.ArcRole = reader.GetAttribute("arcrole", "http://www.w3.org/1999/xlink");
                                arc.FromLabel = reader.GetAttribute("from", "http://www.w3.org/1999/xlink");
                                arc.ToLabel = reader.GetAttribute("to", "http://www.w3.org/1999/xlink");
                                // XmlConvert.ToBoolean accepts true, false, 1 and 0, and throws on
                                // any other text.
                                if (reader.GetAttribute("closed", "http://xbrl.org/2005/xbrldt") != null)
                                {
                                    arc.Closed = XmlConvert.ToBoolean(reader.GetAttribute("closed", "http://xbrl.org/2005/xbrldt"));
                                }
                                // contextElement is read only for the all arcrole, so it stays
                                // null on every other arc.
                                if (arc.ArcRole == "http://xbrl.org/int/dim/arcrole/all")
                                {
                                    arc.ContextElement =reader.GetAttribute("contextElement", "http://xbrl.org/2005/xbrldt");
                                }
                                if (reader.GetAttribute("order") != null)
                                {
                                    // The invariant culture makes a value such as 1.5 parse the
                                    // same under any machine locale. A missing order attribute
                                    // leaves Order at its default.
                                    arc.Order = double.Parse(reader.GetAttribute("order"), System.Globalization.CultureInfo.InvariantCulture);
                                }
                                if (reader.GetAttribute("title", "http://www.w3.org/1999/xlink") != null)
                                {
                                    arc.Title = reader.GetAttribute("title", "http://www.w3.org/1999/xlink");
                                }
                                if (reader.GetAttribute("use") != null)
                                {
                                    arc.Use = reader.GetAttribute("use");
                                }
                                defArc.Add(arc);
                            }
                            else if (reader.LocalName == "loc" && reader.NamespaceURI == "http://www.xbrl.org/2003/linkbase")
                            {
                                Locator loc = new Locator();
                                loc.Href = reader.GetAttribute("href", "http://www.w3.org/1999/xlink");
                                loc.Label = reader.GetAttribute("label", "http://www.w3.org/1999/xlink");
                                locators.Add(loc);
                            }
                            else if (reader.LocalName == "definitionLink" && reader.NamespaceURI == "http://www.xbrl.org/2003/linkbase")
                            {
                                break;
                            }
                        }
                        // Fills each arc's FromHref and ToHref from the locator with the matching
                        // label. The scan stops once both are found, and a label with no matching
                        // locator leaves its href null.
                        for (int j = 0; j < defArc.Count; j++)
                        {
                            bool frmHrefFnd = false, toHrefFnd = false;
                            foreach (Locator loc in locators)
                            {
                                if (loc.Label == defArc[j].FromLabel)
                                {
                                    defArc[j].FromHref = loc.Href;
                                    frmHrefFnd = true;
                                }
                                else if (loc.Label == defArc[j].ToLabel)
                                {
                                    defArc[j].ToHref = loc.Href;
                                    toHrefFnd = true;
                                }
                                if (frmHrefFnd)
                                {
                                    if (toHrefFnd) break;
                                }
                            }
                           
                        }
                        List<DefinitionArc> defArcs = new List<DefinitionArc>();
                        // Root arcs are those whose FromLabel never appears as any arc's ToLabel.
                        // Each distinct root label becomes a synthetic arc pointing at the root
                        // itself, and the real arcs hang beneath it.
                        List<DefinitionArc> fstLvDefArcs = GetDefinitionArcs(ref defArc,"");
                        foreach (DefinitionArc fDArc in fstLvDefArcs)
                        {
                            // Example: arcs A→B, A→D and B→C give two root arcs from A. The first
                            // yields a synthetic arc with ToLabel A, and the second is skipped by
                            // the duplicate check. Recursion then places A→B and A→D under it, and
                            // B→C under A→B.
                            DefinitionArc defArc2 = new DefinitionArc();
                            defArc2.ToHref = fDArc.FromHref;
                            defArc2.ArcRole = fDArc.ArcRole;
                            defArc2.ToLabel = fDArc.FromLabel;
                            bool OkayToAdd = true;
                            foreach (DefinitionArc dfArc in defArcs)
                            {
                                if (dfArc.ToLabel == defArc2.ToLabel)
                                {
                                    OkayToAdd = false; break;
                                }
                            }
                            if (OkayToAdd)
                            {
                                // Children are fresh copies from GetDefinitionArcs, so a label
                                // reached from two parents gets a separate subtree under each.
                                GetDefinitionTreeRecursive(ref defArc2, ref defArc);
                                defArcs.Add(defArc2);
                            }
                        }
                        // If every arc lies on a cycle, no root is found and DefArcs is empty.
                        defLink.DefArcs = defArcs;
                       defLinkbase.DefinitionLinks.Add(defLink);
                    }
                   
                }
            }
            reader.Close();
            return defLinkbase;
        }

        //To get Definition Tree Recursively
        private void GetDefinitionTreeRecursive(ref DefinitionArc dfArc,ref List<DefinitionArc> dfArcs)
        {
            // The ancestor set starts empty and holds only the labels on the current root-to-node
            // path.
            GetDefinitionTreeRecursive(ref dfArc, ref dfArcs, new HashSet<string>());
        }

        private void GetDefinitionTreeRecursive(ref DefinitionArc dfArc,ref List<DefinitionArc> dfArcs, HashSet<string> ancestors)
        {
            // A label already on the path means the arc loops back to an ancestor, so it is kept
            // but gets no children. Example: with A→B, B→C and C→B, the copy of C→B under B→C ends
            // childless.
            if (!ancestors.Add(dfArc.ToLabel)) return;
            List<DefinitionArc> defArcs = GetDefinitionArcs(ref dfArcs,dfArc.ToLabel); 
            for (int i = 0; i < defArcs.Count; i++)
            {
                DefinitionArc dfArc2 = defArcs[i];
                GetDefinitionTreeRecursive(ref dfArc2,ref dfArcs, ancestors);
                dfArc.Children.Add(defArcs[i]);
            }
            // Removing the label on the way back lets the same concept appear again in a sibling
            // branch. Only a repeat within one path stops the recursion.
            ancestors.Remove(dfArc.ToLabel);
        }

        //to get Definition Arcs
        private List<DefinitionArc> GetDefinitionArcs(ref List<DefinitionArc> dfArcs,string fromLabel)
        {
            // An empty fromLabel selects root arcs, and any other value selects the arcs leaving
            // that label. The results are copies made with the DefinitionArc copy constructor, so
            // dfArcs itself is not changed. The copies are sorted with DefinitionArc's own
            // comparison.
            List<DefinitionArc> defaArcs = new List<DefinitionArc>();
            foreach (DefinitionArc dfrc in dfArcs)
            {
                // The root test compares each arc against the whole list, so its cost grows with
                // the square of the arc count.
                if (fromLabel == "")
                {
                    bool OKayToAdd = true;
                    foreach (DefinitionArc defArc in dfArcs)
                    {
                        if (defArc.ToLabel == dfrc.FromLabel)
                        {
                            OKayToAdd = false; break;
                        }
                    }
                    if (OKayToAdd)
                    {
                        DefinitionArc arc = new DefinitionArc(dfrc);
                        defaArcs.Add(arc);
                    }
                }
                else if (dfrc.FromLabel == fromLabel)
                {
                    DefinitionArc arc = new DefinitionArc(dfrc);
                    defaArcs.Add(arc);
                }
               
            }
            defaArcs.Sort();
            return defaArcs;
        }

        //build Definition Linkbase content as a string
        public static string WriteDefinitionLinkbase(ref List<RoleType> roleTyps, List<DefinitionLink> DfLinks,string extSchFilNam)
        {
            // Returns the whole document as one string. It also changes its inputs: roleTyps gains
            // entries or usedOn values, and each link's DefArcs is pruned in place.
            StringBuilder sbDefLink = new StringBuilder();
            sbDefLink.Append("<?xml version=\"1.0\" encoding=\"UTF-8\" ?>");
            sbDefLink.Append("<!--  Definition Linkbase Generated by Sample Filing Tool  -->");
            sbDefLink.Append("<linkbase xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:schemaLocation=\"http://www.xbrl.org/2003/linkbase http://www.xbrl.org/2003/xbrl-linkbase-2003-12-31.xsd\" xmlns=\"http://www.xbrl.org/2003/linkbase\" xmlns:xlink=\"http://www.w3.org/1999/xlink\" xmlns:xbrli=\"http://www.xbrl.org/2003/instance\" xmlns:xbrldt=\"http://xbrl.org/2005/xbrldt\" >");
            List<RoleRef> defframref = new List<RoleRef>();
            List<string> defLbstRt = new List<string>();
            foreach (DefinitionLink defLink in DfLinks)
            {
                RoleRef rolref = new RoleRef();
                rolref.RoleUri = defLink.Role;
                // The link title is the href fragment, and for a role type created below it is
                // also the Id. The roleRef then points at the id that RoleType.GetAppInfoString
                // writes for that role type.
                rolref.Href = extSchFilNam + "#" + defLink.Title;
                defframref.Add(rolref);
                bool isNewRoleTyp = true;
                // An existing role type with the same URI only gets link:definitionLink added to
                // its UsedOn, and the first match wins.
                foreach (RoleType roleTyp in roleTyps)
                {
                    if (roleTyp.RoleUri == rolref.RoleUri)
                    {
                        roleTyp.UsedOn.Add("link:definitionLink");
                        isNewRoleTyp = false;
                        break;
                    }
                }
                if (isNewRoleTyp)
                {
                    RoleType roleTyp = new RoleType(); roleTyp.Id = defLink.Title;
                    roleTyp.RoleUri = rolref.RoleUri;
                    roleTyp.Definition = defLink.Title;
                    roleTyp.UsedOn.Add("link:definitionLink");
                    roleTyps.Add(roleTyp);
                }
            
                // Bodies are buffered in defLbstRt because all roleRef elements must come before
                // any link, yet both are gathered in this one loop.
                StringBuilder sbDefLin = new StringBuilder();
                sbDefLin.Append("<definitionLink xlink:type=\"extended\" xlink:role=\"" + defLink.Role + "\">");
                sbDefLin.Append(System.Environment.NewLine);
                //Removing unwanted definitin arcs
                for (int j = 0; j < defLink.DefArcs.Count; j++)
                {
                    // Drops arcs that point to themselves, by href or by label, and later arcs
                    // that repeat an earlier arc's from and to labels, keeping the first. After
                    // each RemoveAt the index steps back so the element shifted into that slot is
                    // still checked.
                    if (defLink.DefArcs[j].FromHref == defLink.DefArcs[j].ToHref || defLink.DefArcs[j].FromLabel == defLink.DefArcs[j].ToLabel)
                    {
                        defLink.DefArcs.RemoveAt(j);
                        j--;
                    }
                    else
                    {
                        for (int k = j + 1; k < defLink.DefArcs.Count; k++)
                        {
                            if (defLink.DefArcs[j].FromLabel == defLink.DefArcs[k].FromLabel && defLink.DefArcs[j].ToLabel == defLink.DefArcs[k].ToLabel)
                            {
                                defLink.DefArcs.RemoveAt(k);
                                k--;
                            }
                        }
                    }
                }
                // Locators come from the pruned arcs, so each distinct label the arcs use gets one
                // loc element.
                List<Locator> locators = CreateLocatorFromDefinitionArc(defLink.DefArcs);
                sbDefLin.Append(Locator.GetString(locators));
                sbDefLin.Append(DefinitionArc.GetString(defLink.DefArcs));
                sbDefLin.Append("</definitionLink>");
                sbDefLin.Append(System.Environment.NewLine);
                defLbstRt.Add(sbDefLin.ToString());
            }
            // Output order is header, roleRefs, the fixed definition arcroleRefs, the buffered
            // link bodies, then the closing tag.
            sbDefLink.Append(RoleRef.GetString(defframref));
            sbDefLink.Append(ArcRoleRef.GetDefinitionArcRoleString());
            foreach (string dfLinkBd in defLbstRt)
                sbDefLink.Append(dfLinkBd);
            sbDefLink.Append("</linkbase>");
            return sbDefLink.ToString();
        }
        /// <summary>
        /// Makes one locator per distinct label, in order of first appearance, taking the from end
        /// before the to end. A repeated label keeps the href from its first occurrence. Example:
        /// arcs A→B and A→C give locators A, B, C.
        /// </summary>
        private static List<Locator> CreateLocatorFromDefinitionArc(List<DefinitionArc> list)
        {
            List<Locator> lstLocators = new List<Locator>();
            for (int j = 0; j < list.Count; j++)
            {
                DefinitionArc defArc = list[j];
                Locator loc = new Locator();
                loc.Href = defArc.FromHref;
                loc.Label = defArc.FromLabel;
                bool a = true;
                foreach (Locator locc in lstLocators)
                {
                    if (locc.Label == loc.Label)
                    {
                        a = false; break;
                    }
                }
                if (a) 
                    lstLocators.Add(loc);
                Locator loc2 = new Locator();
                loc2.Href = defArc.ToHref;
                loc2.Label = defArc.ToLabel;
                bool a2 = true;
                foreach (Locator locc2 in lstLocators)
                {
                    if (locc2.Label == loc2.Label)
                    {
                        a2 = false; break;
                    }
                }
                if (a2) 
                    lstLocators.Add(loc2);
            }
            return lstLocators;

        }
    }
  
}
