/*
 * Reads XBRL label linkbase XML into LabelArc records, each pairing one arc with one label's text,
 * role, language and id, and writes such records back out as linkbase XML text.
 * LabelClasses.ReadLabelLinkbase streams the file with XmlReader and collects the roleRefs and,
 * per labelLink, its locators, arcs and label resources. It then joins arcs to locators by the
 * from label and to label resources by the to label, so only the joined arcs survive into each
 * LabelLink. LabelLinkbase.GetLabelLinkbaseString goes the other way, removing duplicates from the
 * given lists in place before emitting one escaped labelLink.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using System.Xml;

namespace TaxonomyLoader
{
    /// <summary>
    /// One arc joined with one label resource: ArcRole, FromHref and To come from the labelArc
    /// element, while Id, LabelValue, Role and Language come from the matched label; Title and
    /// FromLabel are not filled by ReadLabelLinkbase.
    /// </summary>
    [Serializable]
    public class LabelArc : IComparable<LabelArc>
    {
        public string ArcRole { get; set; }
        public string To { get; set; }
        public string Title { get; set; }
        //This is only used for the "from"
        public string FromHref { get; set; }
        public string FromLabel { get; set; }

        public string LabelValue { get; set; }

        public string Role { get; set; }

        public string Language { get; set; }

        public string Id { get; set; }

        /// <summary>
        /// Orders by LabelValue using ordinal character codes, with the shorter string first when
        /// one is a prefix of the other and empty values after all non-empty ones. For example,
        /// "ab" against "abc" matches for two characters and then returns 2.CompareTo(3) = -1, and
        /// "" against "a" returns 1. Both LabelValue strings must be non-null, which does not hold
        /// for arcs whose To matched no label resource.
        /// </summary>
        public int CompareTo(LabelArc other)
        {
            // This is reference equality, since LabelArc defines no == overload, so only comparing
            // an arc with itself short-circuits here.
            if (this == other)
                return 0;

            string firstVal = LabelValue;
            string nextVal = other.LabelValue;

            if (firstVal == "")
            { return nextVal == "" ? 0 : 1; }
            if (nextVal == "")
            { return -1; }
            // Only the shorter length is walked, so indexing never runs past either string; the
            // two branches differ just in which length bounds the loop.
            if (firstVal.Length <= nextVal.Length)
            {
                for (int i = 0; i < firstVal.Length; i++)
                {
                    int first = Convert.ToInt32(firstVal[i]);
                    int next = Convert.ToInt32(nextVal[i]);

                    if (first < next)
                        return -1;
                    if (first > next)
                        return 1;
                }
            }
            else
            {
                for (int i = 0; i < nextVal.Length; i++)
                {
                    int first = Convert.ToInt32(firstVal[i]);
                    int next = Convert.ToInt32(nextVal[i]);

                    if (first < next)
                        return -1;
                    if (first > next)
                        return 1;
                }
            }
            // Reached only when the shared prefix is identical, so the shorter value sorts first
            // and equal strings return 0.
            return firstVal.Length.CompareTo(nextVal.Length);
        }
    }

    [Serializable]
    public class LabelNode
    {
        string _language;
        public string LabelValue { get; set; }
        public string Label { get; set; }
        public string Role { get; set; }

        public string Title { get; set; }

        public string Language
        {
            get
            {
                return _language;
            }
            set
            {
                // Any tag starting with "en", such as "en-US", collapses to plain "en" so English
                // labels share one key; other tags are kept as given, and a null value throws from
                // StartsWith.
                if (value.StartsWith("en")) _language = "en";
                else _language = value;
            }
        }

        public string Id { get; set; }
    }

    [Serializable]
    public class LabelLink
    {
        public string Role { get; set; }
        public string Title { get; set; }
        public List<LabelArc> LabArcs { get; set; }

        public LabelLink()
        {
            LabArcs = new List<LabelArc>();
        }
    }

    [Serializable]
    public class LabelLinkbase
    {
        public string FileName;
        public List<LabelLink> LabelLinks { get; set; }
        public string SchemaFileName { get; set; }
        public List<RoleRef> RoleRefs { get; set; }

        /// <summary>
        /// Emits the XML declaration, the linkbase root, the optional roleRefs, and then a single
        /// labelLink with the standard link role holding locators, arcs and labels in that order.
        /// The three input lists are shortened in place, so the caller sees the reduced lists
        /// afterwards; they must be non-null, while roleFixTyps may be null or empty.
        /// </summary>
        public static String GetLabelLinkbaseString(List<Locator> lbLocs, List<LabelArc> lbArcs, List<LabelNode> lbNodes, List<RoleRef> roleFixTyps)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
            sb.Append(Environment.NewLine);
            sb.Append("<link:linkbase xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:schemaLocation=\"http://www.xbrl.org/2003/linkbase http://www.xbrl.org/2003/xbrl-linkbase-2003-12-31.xsd\" xmlns:link=\"http://www.xbrl.org/2003/linkbase\" xmlns:xlink=\"http://www.w3.org/1999/xlink\" xmlns:xbrli=\"http://www.xbrl.org/2003/instance\">");
            sb.Append(Environment.NewLine);
            if (roleFixTyps != null)
            {
                if (roleFixTyps.Count > 0)
                {
                    sb.Append(RoleRef.GetString(roleFixTyps));
                }
            }

            //We don't want duplicate entries!
            for (int i = 0; i < lbLocs.Count; i++)
            {
                // The pairwise scan keeps the first locator for each Label and removes later ones;
                // j-- re-checks the element that RemoveAt shifted into position j, and the cost
                // grows quadratically with list length.
                for (int j = i + 1; j < lbLocs.Count; j++)
                {
                    if (lbLocs[i].Label == lbLocs[j].Label)
                    {
                        lbLocs.RemoveAt(j);
                        j--;
                    }
                }
            }
            // Two arcs count as duplicates when both FromLabel and To match, and the first
            // occurrence wins.
            for (int i = 0; i < lbArcs.Count; i++)
            {
                for (int j = i + 1; j < lbArcs.Count; j++)
                {
                    if (lbArcs[i].FromLabel == lbArcs[j].FromLabel && lbArcs[i].To == lbArcs[j].To)
                    {
                        lbArcs.RemoveAt(j);
                        j--;
                    }
                }
            }
            // Label resources are compared by Id alone, so two labels with a null Id also count as
            // duplicates.
            for (int i = 0; i < lbNodes.Count; i++)
            {
                for (int j = i + 1; j < lbNodes.Count; j++)
                {
                    if (lbNodes[i].Id == lbNodes[j].Id)
                    {
                        lbNodes.RemoveAt(j);
                        j--;
                    }
                }
            }
            sb.Append("<link:labelLink xlink:type=\"extended\" xlink:role=\"http://www.xbrl.org/2003/role/link\">");
            sb.Append(Environment.NewLine);

            foreach (Locator lbLoc in lbLocs)
            {
                // SecurityElement.Escape turns &, <, >, quotes and apostrophes into entities, so
                // the values stay well-formed inside attributes and element text.
                sb.Append("<link:loc xlink:type=\"locator\" xlink:href=\"" + SecurityElement.Escape(lbLoc.Href) + "\" xlink:label=\"" + SecurityElement.Escape(lbLoc.Label) + "\" />");
                sb.Append(Environment.NewLine);
            }

            foreach (LabelArc lbArc in lbArcs)
            {
                // Every arc is written with the concept-label arcrole and priority 1, whatever its
                // ArcRole property holds, and xlink:from takes FromLabel, not FromHref.
                sb.Append("<link:labelArc xlink:type=\"arc\" xlink:arcrole=\"http://www.xbrl.org/2003/arcrole/concept-label\" xlink:from=\"" + SecurityElement.Escape(lbArc.FromLabel) + "\" xlink:to=\"" + SecurityElement.Escape(lbArc.To) + "\" priority=\"1\" />");
                sb.Append(Environment.NewLine);
            }

            foreach (LabelNode lbNode in lbNodes)
            {
                // Language is written as stored, so English labels that passed through the
                // LabelNode setter appear as "en".
                sb.Append("<link:label xlink:type=\"resource\" xlink:label=\"" + SecurityElement.Escape(lbNode.Label) + "\" xlink:role=\"" + SecurityElement.Escape(lbNode.Role) + "\" xml:lang=\"" + SecurityElement.Escape(lbNode.Language) + "\" id=\"" + SecurityElement.Escape(lbNode.Id) + "\">" + SecurityElement.Escape(lbNode.LabelValue) + "</link:label>");
                sb.Append(Environment.NewLine);
            }

            sb.Append("</link:labelLink>");
            sb.Append("</link:linkbase>");
            return sb.ToString();
        }
    }

    //This is used for the data that in used outside of this namespace. 
    [Serializable]
    public class LabelLinkbaseData
    {
        public List<LabelArc> LabelArcs { get; set; }
        public string xsdFileName { get; set; }
    }

    [Serializable]
    public class LabelClasses
    {
        /// <summary>
        /// These suffixes are stripped from label text on reading, and matching ignores case, so "
        /// [Abstract]" and " [Text Block]" are removed too.
        /// </summary>
        List<string> TrimEnds = new List<string>() { " [text block]", " [abstract]", " [table]", " [axis]", " [line items]", " [member]" };


        /// <summary>
        /// Each labelLink element becomes one LabelLink whose LabArcs hold one entry per arc and
        /// label pairing, while roleRef elements anywhere in the file go into RoleRefs. On any
        /// exception the error is appended to the log when a log path is set, the reader is closed
        /// and the exception is rethrown.
        /// </summary>
        public LabelLinkbase ReadLabelLinkbase(string path)
        {
            LabelLinkbase lbl = new LabelLinkbase();
            lbl.LabelLinks = new List<LabelLink>();
            lbl.RoleRefs = new List<RoleRef>();
            XmlReader reader = XmlReader.Create(path);

            try
            {
                while (reader.Read())
                {
                    // roleRef hrefs not starting with "http:" are passed through
                    // Locator.ResolveHref, and a missing roleURI leaves RoleUri unset.
                    if (reader.LocalName == "roleRef" && reader.NamespaceURI == "http://www.xbrl.org/2003/linkbase")
                    {
                        RoleRef rr = new RoleRef();
                        if (reader.GetAttribute("href", "http://www.w3.org/1999/xlink") != null)
                        {
                            rr.Href = reader.GetAttribute("href", "http://www.w3.org/1999/xlink");
                            if (!rr.Href.StartsWith("http:"))
                            {
                                rr.Href = Locator.ResolveHref(rr.Href);
                            }
                        }
                        if (reader.GetAttribute("roleURI") != null)
                            rr.RoleUri = reader.GetAttribute("roleURI");
                        lbl.RoleRefs.Add(rr);
                    }
                    if (reader.LocalName == "labelLink" && reader.NamespaceURI == "http://www.xbrl.org/2003/linkbase")
                    {
                        // Locators, arcs and label resources are gathered per labelLink, so labels
                        // in one link never match arcs of another.
                        LabelLink lbLink = new LabelLink();

                        List<Locator> locs = new List<Locator>();
                        List<LabelArc> lbArcs = new List<LabelArc>();
                        List<LabelNode> lbNodes = new List<LabelNode>();

                        // Because the start tag is already consumed, the next node named labelLink
                        // in the linkbase namespace is this link's end tag, which ends the inner
                        // loop.
                        while (reader.Read())
                        {
                            if (reader.LocalName == "labelArc" && reader.NamespaceURI == "http://www.xbrl.org/2003/linkbase")
                            {
                                LabelArc lbArc = new LabelArc();
                                lbArc.ArcRole = reader.GetAttribute("arcrole", "http://www.w3.org/1999/xlink");
                                // For now FromHref holds the xlink:from label; the join below
                                // swaps it for the matching locator's href.
                                lbArc.FromHref = reader.GetAttribute("from", "http://www.w3.org/1999/xlink");
                                lbArc.To = reader.GetAttribute("to", "http://www.w3.org/1999/xlink");
                                lbArcs.Add(lbArc);
                            }
                            else if (reader.LocalName == "loc" && reader.NamespaceURI == "http://www.xbrl.org/2003/linkbase")
                            {
                                Locator loc = new Locator();
                                loc.Href = reader.GetAttribute("href", "http://www.w3.org/1999/xlink");
                                loc.Label = reader.GetAttribute("label", "http://www.w3.org/1999/xlink");
                                locs.Add(loc);
                            }
                            else if (reader.LocalName == "label" && reader.NamespaceURI == "http://www.xbrl.org/2003/linkbase")
                            {
                                LabelNode lbNode = new LabelNode();
                                lbNode.Label = reader.GetAttribute("label", "http://www.w3.org/1999/xlink");
                                if (reader.GetAttribute("id") != null) lbNode.Id = reader.GetAttribute("id");
                                // A missing xml:lang defaults to "en" and a missing role to the
                                // standard label role, so Language and Role are never null here.
                                if (reader.GetAttribute("xml:lang") != null)
                                    lbNode.Language = reader.GetAttribute("xml:lang");
                                else
                                    lbNode.Language = "en";
                                if (reader.GetAttribute("role", "http://www.w3.org/1999/xlink") != null)
                                    lbNode.Role = reader.GetAttribute("role", "http://www.w3.org/1999/xlink");
                                else
                                    lbNode.Role = "http://www.xbrl.org/2003/role/label";
                                // ReadString returns the element's text content and leaves the
                                // reader on the label's end tag.
                                lbNode.LabelValue = reader.ReadString();

                                // Each suffix is tested once, in list order, against the current
                                // value, so "Revenue [Abstract]" becomes "Revenue". Two stacked
                                // suffixes are both removed only when the outer one comes earlier
                                // in the list.
                                for (int i = 0; i < TrimEnds.Count; i++ )
                                {
                                    if (lbNode.LabelValue.ToLower().EndsWith(TrimEnds[i].ToLower()))
                                    {
                                        lbNode.LabelValue = lbNode.LabelValue.Substring(0, lbNode.LabelValue.Length - TrimEnds[i].Length);
                                    }
                                }

                               lbNodes.Add(lbNode);

                            }
                            else if (reader.LocalName == "labelLink" && reader.NamespaceURI == "http://www.xbrl.org/2003/linkbase")
                            {
                                break;
                            }
                        }

                        // Copies for the second and later matching labels are collected separately
                        // and appended after the loop, so they are not joined again.
                        List<LabelArc> lbArcs2 = new List<LabelArc>();
                        for (int i = 0; i < lbArcs.Count; i++)
                        {
                            //We need to convert the labels to locs
                            foreach (Locator lbLoc in locs)
                            {
                                // The first locator whose Label equals the arc's from label
                                // supplies the href; with no match, FromHref keeps the label text.
                                if (lbLoc.Label == lbArcs[i].FromHref)
                                {
                                    lbArcs[i].FromHref = lbLoc.Href;
                                    break;
                                }
                            }
                            bool first = true;
                            //For multiple lables
                            foreach (LabelNode lbNode in lbNodes)
                            {

                                // For example, if a standard label and a terse label share the
                                // label "lab_X", an arc to "lab_X" is filled from the first one
                                // and one copy is made from the second. An arc with no matching
                                // label keeps null label fields.
                                if (lbNode.Label == lbArcs[i].To)
                                {
                                    if (first)
                                    {
                                        lbArcs[i].Id = lbNode.Id;
                                        lbArcs[i].LabelValue = lbNode.LabelValue;
                                        lbArcs[i].Language = lbNode.Language;
                                        lbArcs[i].Role = lbNode.Role;
                                        first = false;
                                    }
                                    else
                                    {
                                        LabelArc lbArc = new LabelArc();
                                        lbArc.ArcRole = lbArcs[i].ArcRole;
                                        lbArc.FromHref = lbArcs[i].FromHref;
                                        lbArc.To = lbArcs[i].To;
                                        lbArc.Id = lbNode.Id;
                                        lbArc.LabelValue = lbNode.LabelValue;
                                        lbArc.Language = lbNode.Language;
                                        lbArc.Role = lbNode.Role;
                                        lbArcs2.Add(lbArc);
                                    }
                                }
                            }
                        }

                        lbArcs.AddRange(lbArcs2);

                        // Locators and label resources are dropped here, and only the joined arcs
                        // are kept on the link.
                        lbLink.LabArcs = lbArcs;
                        lbl.LabelLinks.Add(lbLink);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Logging is skipped when the path is null or empty, and the shared lock keeps
                // appends from different threads from interleaving in the log file.
                if (TaxonomyLoading._logFilePath != null && TaxonomyLoading._logFilePath != "")
                {
                    lock (TaxonomyLoading.lockLog)
                    {
                        File.AppendAllText(TaxonomyLoading._logFilePath, Environment.NewLine + Environment.NewLine + "TaxonomyLoading: " + System.DateTime.Now.ToString() + "LabelFileError: " + path + ex.ToString());
                    }
                }
                reader.Close();
                throw ex;
            }
            reader.Close();
            return lbl;
            
        }
    }
}
