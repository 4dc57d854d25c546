/*
 * Reads an XBRL calculation linkbase from disk into a CalculationLinkbase, and writes calculation
 * links back out as linkbase XML text. Reading streams the file once. roleRef elements become
 * RoleRef entries, and each calculationLink's loc and calculationArc children are collected. Arcs
 * then take their from/to hrefs from locators with matching labels, and the flat arcs are turned
 * into trees rooted at concepts that no arc points to. Writing takes flat arc lists, records each
 * link's role in the caller's RoleType list, prunes self-referencing, duplicate and unresolved
 * arcs, and emits roleRefs, locators and arcs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.IO;
using System.Globalization;

namespace TaxonomyLoader
{
    /// <summary>
    /// Holds no state of its own: reading goes through instance methods, and writing is static.
    /// </summary>
    [Serializable]
    public class CalculationClasses
    {
        /// <summary>
        /// Parses the file at path in one forward pass with XmlReader. Any exception is logged when
        /// a log path is set, then rethrown after the reader is closed. A calculationArc without a
        /// weight attribute fails the whole file, because Double.Parse throws on a null string.
        /// </summary>
        public CalculationLinkbase ReadCalculationLinkbase(string path)
        {
            CalculationLinkbase calcLinkbase = new CalculationLinkbase();
            calcLinkbase.CalculationLinks = new List<CalculationLink>();
            calcLinkbase.Roles = new List<RoleRef>();
            //Start Parsing
            XmlReader reader = XmlReader.Create(path);
            try
            {
                while (reader.Read())
                {
                    // Elements are matched on local name plus linkbase namespace, so any prefix is
                    // accepted; a missing attribute leaves that RoleRef property unset.
                    if (reader.LocalName == "roleRef" && reader.NamespaceURI == "http://www.xbrl.org/2003/linkbase")
                    {
                        RoleRef roleRef = new RoleRef();
                        if (reader.GetAttribute("href", "http://www.w3.org/1999/xlink") != null) roleRef.Href = reader.GetAttribute("href", "http://www.w3.org/1999/xlink");
                        if (reader.GetAttribute("roleURI") != null) roleRef.RoleUri = reader.GetAttribute("roleURI");
                        calcLinkbase.Roles.Add(roleRef);
                    }
                    else if (reader.LocalName == "calculationLink" && reader.NamespaceURI == "http://www.xbrl.org/2003/linkbase")
                    {
                        CalculationLink calcLink = new CalculationLink();
                        if (reader.GetAttribute("role", "http://www.w3.org/1999/xlink") != null) calcLink.Role = reader.GetAttribute("role", "http://www.w3.org/1999/xlink");
                        if (reader.GetAttribute("title", "http://www.w3.org/1999/xlink") != null) calcLink.Title = reader.GetAttribute("title", "http://www.w3.org/1999/xlink");
                        //Go to next element if the calclink element is empty
                        if (reader.IsEmptyElement) { continue; }

                        List<Locator> locatorsTemp = new List<Locator>();
                        List<CalculationArc> calcArcsTemp = new List<CalculationArc>();
                        CalculationArc calcArc;
                        Locator loc;

                        // Consumes the link's children up to its closing tag; only loc and
                        // calculationArc elements are kept, and anything else is ignored.
                        while (reader.Read())
                        {
                            // Weight is read without a null check, while order and priority are
                            // optional. All three are parsed with the invariant culture, so "1.5"
                            // reads the same on every machine.
                            if (reader.NodeType == XmlNodeType.Element && reader.LocalName == "calculationArc" && reader.NamespaceURI == "http://www.xbrl.org/2003/linkbase")
                            {
                                calcArc = new CalculationArc();
                                calcArc.ArcRole = reader.GetAttribute("arcrole", "http://www.w3.org/1999/xlink");
                                calcArc.FromLabel = reader.GetAttribute("from", "http://www.w3.org/1999/xlink");
                                calcArc.ToLabel = reader.GetAttribute("to", "http://www.w3.org/1999/xlink");
                                calcArc.Weight = Double.Parse(reader.GetAttribute("weight"), CultureInfo.InvariantCulture );
                                if (reader.GetAttribute("order") != null) calcArc.Order = Double.Parse(reader.GetAttribute("order"), CultureInfo.InvariantCulture);
                                if (reader.GetAttribute("priority") != null) calcArc.Priority = Double.Parse(reader.GetAttribute("priority"), CultureInfo.InvariantCulture);
                                if (reader.GetAttribute("show", "http://www.w3.org/1999/xlink") != null) calcArc.Show = reader.GetAttribute("show", "http://www.w3.org/1999/xlink");
                                if (reader.GetAttribute("title", "http://www.w3.org/1999/xlink") != null) calcArc.Title = reader.GetAttribute("title", "http://www.w3.org/1999/xlink");
                                if (reader.GetAttribute("use") != null) calcArc.Use = reader.GetAttribute("use");
                                calcArcsTemp.Add(calcArc);
                            }
                            else if (reader.LocalName == "loc" && reader.NamespaceURI == "http://www.xbrl.org/2003/linkbase")
                            {
                                loc = new Locator();
                                loc.Href = reader.GetAttribute("href", "http://www.w3.org/1999/xlink");
                                loc.Label = reader.GetAttribute("label", "http://www.w3.org/1999/xlink");
                                locatorsTemp.Add(loc);
                            }
                            else if (reader.LocalName == "calculationLink" && reader.NamespaceURI == "http://www.xbrl.org/2003/linkbase")
                            {
                                // Reached on the calculationLink end tag, which hands control back
                                // to the outer loop for the next element.
                                break; //Go to next calculationLink element;
                            }
                        }

                        //Assign Href's to calcArc's from and to lables
                        for (int i = 0; i < calcArcsTemp.Count; i++)
                        {
                            // Each arc scans the locators for its from and to labels, and the scan
                            // stops once both are found. Because of the else-if, an arc whose from
                            // and to labels are equal only gets FromHref. Arcs with no matching
                            // locator keep null hrefs.
                            bool isMatchingLabelFound1 = false;
                            bool isMatchingLabelFound2 = false;
                            foreach (var item in locatorsTemp)
                            {
                                loc = item;
                                if (calcArcsTemp[i].FromLabel == loc.Label)
                                {
                                    calcArcsTemp[i].FromHref = loc.Href;
                                    isMatchingLabelFound1 = true;
                                }
                                else if (calcArcsTemp[i].ToLabel == loc.Label)
                                {
                                    calcArcsTemp[i].ToHref = loc.Href;
                                    isMatchingLabelFound2 = true;
                                }
                                if (isMatchingLabelFound1 && isMatchingLabelFound2) break;
                            }
                        }

                        List<CalculationArc> calArcs = new List<CalculationArc>();

                        // Top arcs are copies of the arcs whose FromLabel is never any arc's
                        // ToLabel, that is, arcs leaving root concepts. For arcs A→B, A→D and B→C
                        // this gives A→B and A→D.
                        List<CalculationArc> topArcs = GetCalculationArcs(ref calcArcsTemp, "");
                        foreach (CalculationArc topArc in topArcs)
                        {
                            // A synthetic node stands for the root concept itself: its To fields
                            // hold the top arc's From side, and its From fields stay null. The
                            // ToLabel check creates each root only once. In the example A→D is
                            // skipped because A already exists, so the tree is A with children B
                            // and D, and B with child C.
                            CalculationArc ca = new CalculationArc();
                            ca.ToHref = topArc.FromHref;
                            ca.ArcRole = topArc.ArcRole;
                            ca.ToLabel = topArc.FromLabel;
                            bool isUniqueHref = true;
                            foreach (CalculationArc a in calArcs)
                            {
                                if (a.ToLabel == ca.ToLabel)
                                {
                                    isUniqueHref = false;
                                    break;
                                }
                            }
                            if (isUniqueHref)
                            {
                                GetCalculationTreeRecursive(ref ca, ref calcArcsTemp);
                                calArcs.Add(ca);
                            }
                        }
                        // CalcArcs holds only the synthetic root nodes; every real arc sits, as a
                        // copy, in some node's Children.
                        calcLink.CalcArcs = calArcs;
                        calcLinkbase.CalculationLinks.Add(calcLink);
                    }
                }
                                
            }
            catch (Exception e)
            {
                // The shared TaxonomyLoading.lockLog lock keeps concurrent loaders from
                // interleaving their appends to the same log file.
                if (!String.IsNullOrEmpty(TaxonomyLoading._logFilePath))
                {
                    lock (TaxonomyLoading.lockLog)
                    {
                        System.IO.File.AppendAllText(TaxonomyLoading._logFilePath,
                        Environment.NewLine + Environment.NewLine + "TaxonomyLoading: " + DateTime.Now.ToString() + "CalcFileError: " + path + e.ToString());
                    }
                }
                reader.Close();
                throw e;
            }
            reader.Close();
                
            return calcLinkbase;
        }

        /// <summary>
        /// Starts the depth-first expansion with an empty ancestor set.
        /// </summary>
        private void GetCalculationTreeRecursive(ref CalculationArc caArc, ref List<CalculationArc> calArcs)
        {
            GetCalculationTreeRecursive(ref caArc, ref calArcs, new HashSet<string>());
        }

        /// <summary>
        /// Attaches to caArc copies of all arcs leaving caArc.ToLabel, each expanded in turn.
        /// ancestors holds the labels on the current path, and a label already on it ends the
        /// branch. For R→A, A→B and B→A, the path R, A, B gets a childless A under B instead of
        /// endless recursion. The label is removed on return, so a concept reached through two
        /// branches is expanded under each.
        /// </summary>
        private void GetCalculationTreeRecursive(ref CalculationArc caArc, ref List<CalculationArc> calArcs, HashSet<string> ancestors)
        {
            if (!ancestors.Add(caArc.ToLabel)) return;
            List<CalculationArc> children = GetCalculationArcs(ref calArcs, caArc.ToLabel);
            
            for (int i = 0; i < children.Count; i++)
            {
                CalculationArc arc = children[i];
                // arc refers to the same object as children[i], so the Children filled in by the
                // recursion are present on the element added below.
                GetCalculationTreeRecursive(ref arc, ref calArcs, ancestors);
                caArc.Children.Add(children[i]);
            }
            ancestors.Remove(caArc.ToLabel);
        }

        /// <summary>
        /// Returns new copies made with the CalculationArc copy constructor, so the flat source
        /// list is left as it was. An empty fromLabel selects root arcs; any other value selects
        /// the arcs whose FromLabel equals it.
        /// </summary>
        private List<CalculationArc> GetCalculationArcs(ref List<CalculationArc> caArcs, string fromLabel)
        {
            List<CalculationArc> arcs = new List<CalculationArc>();
            foreach (CalculationArc item in caArcs)
            {
                if (fromLabel == "")
                {
                    bool isToLabel = true;
                    foreach (CalculationArc arc in caArcs)
                    {
                        if (arc.ToLabel == item.FromLabel)
                        {
                            isToLabel = false;
                            break;
                        }
                    }
                    if (isToLabel)
                    {
                        CalculationArc newArc = new CalculationArc(item);

                        arcs.Add(newArc);
                    }
                    continue;
                }
                if (item.FromLabel == fromLabel)
                {
                    CalculationArc newArc = new CalculationArc(item);

                    arcs.Add(newArc);
                }
            }
            // Uses CalculationArc's default comparer, so sibling order follows its CompareTo.
            arcs.Sort();
            return arcs;
        }

        /// <summary>
        /// Builds the whole linkbase as one string. roleTyps is changed for the caller, and each
        /// link's CalcArcs list is pruned in place. extSchFilNam is the schema file that roleRef
        /// hrefs point into.
        /// </summary>
        public static string WriteCalculationLinkbase(ref List<RoleType> roleTyps, List<CalculationLink> CaLinks,
            string extSchFilNam)
        {
            StringBuilder SB = new StringBuilder();
            SB.Append("<?xml version=\"1.0\" encoding=\"UTF-8\" ?>");
            SB.Append("<!--  Calculation Linkbase Generated by MiriNia Preparation Tool  -->");
            SB.Append("<link:linkbase xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:schemaLocation=\"http://www.xbrl.org/2003/linkbase http://www.xbrl.org/2003/xbrl-linkbase-2003-12-31.xsd\" ")
                .Append("xmlns:link=\"http://www.xbrl.org/2003/linkbase\" ")
                .Append("xmlns:xlink=\"http://www.w3.org/1999/xlink\" xmlns:xbrli=\"http://www.xbrl.org/2003/instance\" xmlns:xbrldt=\"http://xbrl.org/2005/xbrldt\" >");

            List<RoleRef> roles = new List<RoleRef>();
            List<string> csls = new List<string>();
            foreach (CalculationLink calLink in CaLinks)
            {
                RoleRef roleRef = new RoleRef();
                roleRef.RoleUri = calLink.Role;
                // The href fragment is the last '/' segment of the role: a role ending in
                // /role/Assets with extSchFilNam ext.xsd gives ext.xsd#Assets. A null Role throws
                // here.
                string[] rrs = calLink.Role.Split('/');
                roleRef.Href = extSchFilNam + "#" + rrs[rrs.Length - 1];

                roles.Add(roleRef);
                bool unique = true;
                // An existing RoleType with the same URI only gains the link:calculationLink
                // usedOn entry. Otherwise a new RoleType is added, taking that last segment as Id
                // and the link's Title as definition.
                foreach (RoleType roleType in roleTyps)
                {
                    if (roleType.RoleUri == roleRef.RoleUri)
                    {
                        if (!roleType.UsedOn.Contains("link:calculationLink")) roleType.UsedOn.Add("link:calculationLink");
                        unique = false;
                        break;
                    }
                }
                if (unique)
                {
                    RoleType roleType = new RoleType();
                    string[] tmpRs = calLink.Role.Split('/');
                    roleType.Id = tmpRs[tmpRs.Length - 1];
                    roleType.RoleUri = roleRef.RoleUri;
                    roleType.Definition = calLink.Title;
                    if (!roleType.UsedOn.Contains("link:calculationLink")) roleType.UsedOn.Add("link:calculationLink");
                    roleTyps.Add(roleType);
                }

                // Each link is rendered into its own buffer and collected in csls, so that every
                // roleRef can be written before any calculationLink.
                StringBuilder SBcls = new StringBuilder();
                SBcls.Append("<link:calculationLink xlink:type=\"extended\" xlink:role=\"" + calLink.Role + "\">");
                SBcls.Append(Environment.NewLine);
                //Remove Circular Referencing Links
                for (int i = 0; i < calLink.CalcArcs.Count; i++)
                {
                    // Drops arcs that point to themselves by href or by label. After a removal, i
                    // steps back so the element that shifted into slot i is not skipped.
                    if (calLink.CalcArcs[i].FromHref == calLink.CalcArcs[i].ToHref || calLink.CalcArcs[i].FromLabel == calLink.CalcArcs[i].ToLabel)
                    {
                        #region Remove Circular Referencing Links
                        calLink.CalcArcs.RemoveAt(i);
                        i--;
                        #endregion
                        continue;
                    }

                    // Later arcs with the same from/to label pair as arc i are removed, keeping
                    // the first occurrence; j-- makes up for the shift in the same way.
                    for (int j = i+1; j < calLink.CalcArcs.Count; j++)
                    {
                        if (calLink.CalcArcs[i].FromLabel == calLink.CalcArcs[j].FromLabel && calLink.CalcArcs[i].ToLabel == calLink.CalcArcs[j].ToLabel)
                        {
                            calLink.CalcArcs.RemoveAt(j);
                            j--;
                        }
                    }
                }

                //Remove Calcarcs that have null values
                for (int i = 0; i < calLink.CalcArcs.Count; i++)
                {
                    // An arc without ToHref has no locator to point to, so it is removed before
                    // locators are built.
                    if (calLink.CalcArcs[i].ToHref == null)
                    {
                        calLink.CalcArcs.RemoveAt(i);
                        i--;
                        continue;
                    }
                }
                
                // Locators are built from the pruned arcs, so only labels still in use get a loc
                // element.
                List<Locator> locs = CreateLocatorFromCalculationArc(calLink.CalcArcs);
                SBcls.Append(Locator.GetString(locs));

                SBcls.Append(CalculationArc.GetString(calLink.CalcArcs));
                SBcls.Append("</link:calculationLink>");
                SBcls.Append(Environment.NewLine);
                csls.Add(SBcls.ToString());
            }

            // One roleRef per link, written ahead of all the collected link bodies.
            SB.Append(RoleRef.GetString(roles));

            foreach (string item in csls)
            {
                SB.Append(item);
            }

            SB.Append("</link:linkbase>");

            return SB.ToString();
        }

        /// <summary>
        /// Builds one Locator per distinct label from both arc ends, in first-seen order; when a
        /// label comes up again, its first href is kept. From ends with a null FromHref, such as
        /// the synthetic root nodes, are skipped. Arcs A→B and A→C give locators A, B and C.
        /// </summary>
        private static List<Locator> CreateLocatorFromCalculationArc(List<CalculationArc> list)
        {
            List<Locator> locators = new List<Locator>();
            for (int i = 0; i < list.Count; i++)
            {
                CalculationArc calArc = list[i];
                if (calArc.FromHref != null)
                {
                    Locator locFrom = new Locator(){Href = calArc.FromHref, Label = calArc.FromLabel};
                    bool unique1 = true;
                    foreach (Locator item in locators)
                    {
                        Locator temLoc = item;
                        #region If Locator is not in the List then Add it
                        if (temLoc.Label == locFrom.Label)
                        {
                            unique1 = false;
                            break;
                        }
                        #endregion
                    }
                    if (unique1) locators.Add(locFrom);
                }

                Locator locTo = new Locator(){Href = calArc.ToHref, Label = calArc.ToLabel};
                bool unique2 = true;

                foreach (Locator item in locators)
                {
                    Locator temLoc = item;
                    #region If Locator is not in the List then Add it
                    if (temLoc.Label == locTo.Label)
                    {
                        unique2 = false;
                        break;
                    }
                    #endregion
                }

                if (unique2) locators.Add(locTo);
            }
            return locators;
        }
    }
}
