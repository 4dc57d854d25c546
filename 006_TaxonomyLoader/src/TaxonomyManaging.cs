/*
 * Answers lookup queries against an XBRL taxonomy held in the static _DTS field, covering schemas,
 * elements, role types, labels, references, and the presentation, calculation and definition
 * linkbases. Most public methods walk _DTS collections in order and return the first match, and a
 * private recursive helper descends arc trees through their Children lists where a search has to
 * go deeper than the top level. Element references are hrefs of the form "schemaFile#elementId",
 * split on '#' and matched against XsdSchema.FileName and XsdElement.Id. _DTS must be assigned
 * before any query runs. The flattening and search helpers collect results in instance fields that
 * their public entry point resets, so calls sharing one of those fields must not overlap on the
 * same instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TaxonomyLoader
{
    /// <summary>
    /// Serialization only covers instance state, which here means the m_ accumulator fields; static
    /// fields such as _DTS, _DTS2 and language are not part of a serialized instance.
    /// </summary>
    [Serializable]
    public class TaxonomyManaging
    {
        /// <summary>
        /// Compared with the RoleUriPart() of definition link roles in GetTypedAxisDefaultLineItems
        /// to find the single extended link that lists typed-axis default line items.
        /// </summary>
        public const string TypedDefaultAxis = "TypedAxisDefaults";
        /// <summary>
        /// Process-wide taxonomy that almost every method here reads; all instances share it, and
        /// it stays null until a loader assigns it.
        /// </summary>
        public static DTS _DTS;
        /// <summary>
        /// A second taxonomy, read only by GetElementDetailByHref2, so that elements can be
        /// resolved against another DTS while _DTS stays in place.
        /// </summary>
        public static DTS _DTS2;
        public static List<InstanceData> _Instances;

        /// <summary>
        /// Language filter applied by GetLabelArcs, GetLabelValue and GetLabelValue_old; because it
        /// is static, changing it affects every instance, and arcs in other languages are ignored.
        /// </summary>
        public static string language = "en";

        #region Extended Link Class

        [Serializable]
        public class ExtendedLink
        {
            string _RoleUri;
            public string RoleUri
            {
                get { return _RoleUri; }
                set { _RoleUri = value; }
            }
            string _Title;
            public string Title
            {
                get { return _Title; }
                set { _Title = value; }
            }


        }

        #endregion

        #region Taxonomy Management

        #region Get Schema Details

        /// <summary>
        /// Returns the FileName of every schema in _DTS, sorted with the default string comparer;
        /// duplicates stay if two schemas share a name. With hasElementsOnly set, schemas whose
        /// Elements is null or empty are skipped.
        /// </summary>
        public List<string> GetSchemaFileNames(bool hasElementsOnly)
        {
            List<string> filenames = new List<string>();
            foreach (XsdSchema xsd in _DTS.XsdSchemas)
            {
                if (hasElementsOnly)
                {
                    if (xsd.Elements == null || xsd.Elements.Count <= 0)
                        continue;
                }
                filenames.Add(xsd.FileName);
            }
            filenames.Sort();
            return filenames;
        }

        /// <summary>
        /// Returns elements ordered by Name: an empty schemaName gathers the elements of every
        /// schema, otherwise only the first schema whose FileName matches exactly. If no schema
        /// matches, the result is an empty list rather than null.
        /// </summary>
        public List<XsdElement> GetSchemaElements(string schemaName)
        {
            List<XsdElement> elements = new List<XsdElement>();
            foreach (XsdSchema xsd in _DTS.XsdSchemas)
            {
                // The two checks on schemaName are mutually exclusive; the break below ends the
                // scan once the named schema has been copied, so a later schema with the same file
                // name is never read.
                if (schemaName != "")
                {
                    if (xsd.FileName == schemaName)
                    {
                        elements.AddRange(xsd.Elements);
                        break;
                    }
                }
                if (schemaName == "")
                {
                    elements.AddRange(xsd.Elements);
                }
            }
            // OrderBy is a stable sort, so elements with equal names keep their schema order.
            List<XsdElement> finalel = elements.OrderBy(xsdel => xsdel.Name).ToList<XsdElement>();
            return finalel;
        }
        /// <summary>
        /// Get element by comparing target namespace and element name for tuple
        /// </summary>
        /// <param name="trgtNs"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public XsdElement GetHrefByPrefixNameForTuple(string trgtNs, string name)
        {
            // Returns the XsdElement itself, not an href. Several schemas may share a target
            // namespace; they are searched in _DTS order and the first element with the exact name
            // wins. Returns null when nothing matches.
            foreach (XsdSchema xsd in _DTS.XsdSchemas)
            {
                if (trgtNs == xsd.TargetNamespace)
                {
                    foreach (XsdElement el in xsd.Elements)
                    {
                        if (el.Name == name)
                            return el;
                    }
                }
            }
            return null;
        }

        #endregion

        #region Element Management
        /// <summary>
        /// Get Element details with Element Href
        /// </summary>
        /// <param name="elHref"></param>
        /// <returns></returns>
        public XsdElement GetElementDetailByHref(string elHref)
        {
            // Expects "file#id": for example "a.xsd#a_Cash" splits into "a.xsd" and "a_Cash". The
            // file part selects the schema and the id part is compared with XsdElement.Id; the
            // first match is returned, otherwise null.
            string[] hrefParts = elHref.Split(new char[] { '#' });
            foreach (XsdSchema xsd in _DTS.XsdSchemas)
            { 
                if (xsd.FileName == hrefParts[0])
                {
                    foreach (XsdElement el in xsd.Elements)
                    {
                        if (el.Id == hrefParts[1])
                            return el;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Same file-then-id lookup as GetElementDetailByHref, but against _DTS2 instead of _DTS.
        /// </summary>
        public XsdElement GetElementDetailByHref2(string elHref) 
        { 
            string[] hrefParts = elHref.Split(new char[] { '#' });
            foreach (XsdSchema xsd in _DTS2.XsdSchemas)
            {
                if (xsd.FileName == hrefParts[0])
                {
                    foreach (XsdElement el in xsd.Elements)
                    {
                        if (el.Id == hrefParts[1])
                            return el;
                    }
                }
            }
            return null;
        
        }
        /// <summary>
        /// Same lookup as the one-argument overload, but it also writes the matched schema's
        /// TargetNamespace into ns; ns is left unchanged when nothing is found.
        /// </summary>
        public XsdElement GetElementDetailByHref(string elHref, ref string ns)
        {
            string[] hrefParts = elHref.Split(new char[] { '#' });
            foreach (XsdSchema xsd in _DTS.XsdSchemas)
            {
                if (xsd.FileName == hrefParts[0])
                {
                    foreach (XsdElement el in xsd.Elements)
                    {
                        if (el.Id == hrefParts[1])
                        {
                            ns = xsd.TargetNamespace;
                            return el;
                        }
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Get href by comparing target namespace and element name
        /// </summary>
        /// <param name="trgtNs"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public string GetHrefByPrefixName(string trgtNs, string name)
        {
            if (_DTS == null) return ""; // no taxonomy loaded yet (an instance read before its taxonomy)
            // On a match the result is built as FileName + "#" + Id, for example "a.xsd#a_Cash".
            // When nothing matches, the method returns an empty string, never null.
            foreach (XsdSchema xsd in _DTS.XsdSchemas)
            {
                if (trgtNs == xsd.TargetNamespace)
                {
                    foreach (XsdElement el in xsd.Elements)
                    {
                        if (el.Name == name)
                            return xsd.FileName + "#" + el.Id;
                    }
                }
            }
            return "";
        }
        /// <summary>
        /// Searches in two passes. The first is restricted to schemas with the given target
        /// namespace; if that fails, the second takes the first element with that name in any
        /// schema, whatever its namespace. For example, if no "Cash" exists under trgtNs but b.xsd
        /// declares one, the result is "b.xsd#" plus its id. elementId is assigned on every path,
        /// and set to empty when nothing matches.
        /// </summary>
        public string GetHrefByPrefixName(string trgtNs, string name, out string elementId)
        {
            if (_DTS == null) { elementId = String.Empty; return ""; }
            foreach (XsdSchema xsd in _DTS.XsdSchemas)
            {
                if (trgtNs == xsd.TargetNamespace)
                {
                    foreach (XsdElement el in xsd.Elements)
                    {
                        if (el.Name == name)
                        {
                            elementId = el.Id;
                            return xsd.FileName + "#" + el.Id;
                        }
                    }
                }
            }
            // Fallback pass that ignores the namespace entirely, so the same name declared in two
            // schemas resolves to the first one in _DTS order.
            foreach (XsdSchema xsd in _DTS.XsdSchemas)
            {
                foreach (XsdElement el in xsd.Elements)
                {
                    if (el.Name == name)
                    {
                        elementId = el.Id;
                        return xsd.FileName + "#" + el.Id;
                    }
                }
            }
            elementId = String.Empty;
            return "";
        }

        #endregion

        #region Reference Management

        /// <summary>
        /// Get Reference details with Reference Href
        /// </summary>
        /// <param name="elHref"></param>
        /// <returns></returns>
        public ReferenceNode GetReferenceDetailByHref(string elHref)
        {
            // Only reference linkbases whose xsdFile equals the href's file part are scanned.
            // Within them, Reference.Hrefs must equal the whole href. Every match is collected,
            // the first in linkbase order is returned, and null is returned when none match.
            string[] hrefParts = elHref.Split(new char[] { '#' });

            List<ReferenceNode> references = new List<ReferenceNode>();
            foreach (ReferenceLinkbaseData reffile in _DTS.ReferenceLinkbaseData)
            {
                if (reffile.xsdFile == hrefParts[0])
                {
                    foreach (Reference re in reffile.References)
                    {
                        if (re.Hrefs == elHref)
                            references.Add(re.RfNode);

                    }
                }

            }
            if (references != null && references.Count > 0)
            {
                return references[0];
            }
            return null;
        }
        /// <summary>
        /// Same matching as GetReferenceDetailByHref, but returns all matching nodes in linkbase
        /// order; the result is an empty list, not null, when there are none.
        /// </summary>
        public List<ReferenceNode> GetReferenceDetailListByHref(string elHref)
        {
            string[] hrefParts = elHref.Split(new char[] { '#' });

            List<ReferenceNode> references = new List<ReferenceNode>();
            foreach (ReferenceLinkbaseData reffile in _DTS.ReferenceLinkbaseData)
            {
                if (reffile.xsdFile == hrefParts[0])
                {
                    foreach (Reference re in reffile.References)
                    {
                        if (re.Hrefs == elHref)
                            references.Add(re.RfNode);

                    }
                }
            }

            return references;
        }

        #endregion

        #region Label Management

        /// <summary>
        /// Label linkbase file names from _DTS, sorted with the default comparer; duplicates are
        /// kept.
        /// </summary>
        public List<string> GetLabelFileNames()
        {
            List<string> filenames = new List<string>();
            foreach (LabelLinkbase lb in _DTS.LabelLinkbases)
            {
                filenames.Add(lb.FileName);
            }
            filenames.Sort();
            return filenames;
        }

        /// <summary>
        /// An empty string for flnm, href or labelRole switches that filter off, while the language
        /// filter always applies. For example, flnm "", href "a.xsd#a_Cash" and labelRole "" return
        /// every arc in the current language from that href, across all label linkbases and all
        /// roles.
        /// </summary>
        public List<LabelArc> GetLabelArcs(string flnm, string href, string labelRole)
        {
            List<LabelArc> labelArcs = new List<LabelArc>();
            bool matchfln = flnm != "";
            bool matchhref = href != "";
            bool matchRole = labelRole != "";

            foreach (LabelLinkbase lb in _DTS.LabelLinkbases)
            {
                // This is true when no file filter is set or when the file name matches; the href
                // and role checks below follow the same pattern.
                if (!matchfln ||
                    (matchfln && lb.FileName == flnm))
                {
                    foreach (LabelLink label in lb.LabelLinks)
                    {
                        foreach (LabelArc la in label.LabArcs)
                        {
                            if (la.Language == language)
                            { 
                                if (!matchhref ||
                                    (matchhref && la.FromHref == href))
                                {
                                    if (!matchRole ||
                                        (matchRole && la.Role == labelRole))
                                    {
                                        labelArcs.Add(la);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return labelArcs;
        }

        /// <summary>
        /// Uses the per-schema LabelLinkbaseData, keyed by the href's file part, to narrow the
        /// search. It returns the first arc whose language, FromHref and role all match exactly.
        /// When none match, the href itself is returned, so callers always get non-null display
        /// text.
        /// </summary>
        public string GetLabelValue(string href, string labelRole)
        {
            string hrefSplitter = href.Split(new char[] { '#' })[0].ToString();

            foreach (LabelLinkbaseData labelfiledata in _DTS.LabelLinkbaseData)
            {
                if (hrefSplitter == labelfiledata.xsdFileName)
                {
                    foreach (LabelArc labelArc in labelfiledata.LabelArcs)
                    {
                        if (labelArc.Language == language)
                        {
                            if (labelArc.FromHref == href)
                            {
                                if (labelArc.Role == labelRole)
                                {
                                    return
                                        labelArc.LabelValue;
                                }
                            }
                        }
                    }
                }
            }

            return href;
        }

        /// <summary>
        /// Gives the same result rule as GetLabelValue, first matching arc or else the href, but
        /// scans every arc of every label link in every label linkbase, with no narrowing by schema
        /// file.
        /// </summary>
        public string GetLabelValue_old(string href, string labelRole)
        {
            foreach (LabelLinkbase lb in _DTS.LabelLinkbases)
            {
                foreach (LabelLink label in lb.LabelLinks)
                {
                    foreach (LabelArc la in label.LabArcs)
                    {
                        if (la.Language == language)
                        {
                            if (la.FromHref == href)
                            {
                                if (la.Role == labelRole)
                                {
                                    return
                                        la.LabelValue;
                                }
                            }
                        }
                    }
                }
            }
            return href;
        }

        #endregion

        #region Linkbase management

        public List<ExtendedLink> GetExtendedLinks(string type)
        {
            List<ExtendedLink> extLinks = new List<ExtendedLink>();
            if (type == "http://www.xbrl.org/2003/role/presentationLinkbaseRef" || type == "")
            {
                foreach (PresentationLinkbase prl in _DTS.PresentationLinkbases)
                {
                    foreach (PresentationLink pl in prl.PresentationLinks)
                    {
                        ExtendedLink tmp = new ExtendedLink();
                        tmp.RoleUri = pl.Role;
                        if (pl.Title == null)
                        {
                            // The linkbase's own roleRef for this role supplies the href of the
                            // roleType whose definition serves as the title.
                            RoleRef roleRef = prl.Roles.Find(p => p.RoleUri == pl.Role);
                            string elTitle = null;
                            if (roleRef != null)
                            {
                                elTitle = GetExtendedLinkDefinitionByHref(roleRef.Href);
                            }
                            // A null definition, whether the role was not found or the definition
                            // itself is null, falls back to the text after the last '/'. With no
                            // '/', LastIndexOf returns -1, so the substring starts at 0 and the
                            // whole role is used.
                            if (elTitle == null)
                                tmp.Title = pl.Role.Substring(pl.Role.LastIndexOf('/') + 1);
                            else
                                tmp.Title = elTitle;
                        }
                        else
                            tmp.Title = pl.Title;

                        // A role already taken from an earlier link or linkbase keeps that first
                        // title; later duplicates are dropped.
                        if (extLinks.Find(p => p.RoleUri == tmp.RoleUri) == null)
                            extLinks.Add(tmp);
                    }
                }
            }
            // Calculation links follow the same title fallback chain and RoleUri deduplication as
            // the presentation links above.
            if (type == "http://www.xbrl.org/2003/role/calculationLinkbaseRef"
                || type == "")
            {
                foreach (CalculationLinkbase cb in _DTS.CalculationLinkbases)
                {
                    foreach (CalculationLink cl in cb.CalculationLinks)
                    {
                        ExtendedLink tmp = new ExtendedLink();
                        tmp.RoleUri = cl.Role;
                        if (cl.Title == null)
                        {
                            RoleRef roleRef = cb.Roles.Find(p => p.RoleUri == cl.Role);
                            string elTitle = null;
                            if (roleRef != null)
                            {
                                elTitle = GetExtendedLinkDefinitionByHref(roleRef.Href);
                            }
                            if (elTitle == null)
                                tmp.Title = cl.Role.Substring(cl.Role.LastIndexOf('/') + 1);
                            else
                                tmp.Title = elTitle;
                        }
                        else
                            tmp.Title = cl.Title;

                        if (extLinks.Find(p => p.RoleUri == tmp.RoleUri) == null)
                            extLinks.Add(tmp);
                    }
                }
            }
            // Definition links follow the same rules; when type is empty they come last, so they
            // only add roles not already seen.
            if (type == "http://www.xbrl.org/2003/role/definitionLinkbaseRef"
                || type == "")
            {
                foreach (DefinitionLinkbase dl in _DTS.DefinitionLinkbases)
                {
                    foreach (DefinitionLink cl in dl.DefinitionLinks)
                    {
                        ExtendedLink tmp = new ExtendedLink();
                        tmp.RoleUri = cl.Role;
                        if (cl.Title == null)
                        {
                            RoleRef roleRef = dl.Roles.Find(p => p.RoleUri == cl.Role);
                            string elTitle = null;
                            if (roleRef != null)
                            {
                                elTitle = GetExtendedLinkDefinitionByHref(roleRef.Href);
                            }
                            if (elTitle == null)
                                tmp.Title = cl.Role.Substring(cl.Role.LastIndexOf('/') + 1);
                            else
                                tmp.Title = elTitle;
                        }
                        else
                            tmp.Title = cl.Title;

                        if (extLinks.Find(p => p.RoleUri == tmp.RoleUri) == null)
                            extLinks.Add(tmp);
                    }
                }
            }

            // OrderBy is stable, so links with equal titles keep their gathering order.
            List<ExtendedLink> tmplist = extLinks.OrderBy(extlink => extlink.Title).ToList<ExtendedLink>();

            return tmplist;
        }
        
        /// <summary>
        /// Resolves a roleRef href "file#id" to the matching RoleType.Definition in that schema,
        /// returning null when the file or id is unknown. A null result sends GetExtendedLinks to
        /// its URI-tail fallback.
        /// </summary>
        private string GetExtendedLinkDefinitionByHref(string href)
        {
            string[] hrefParts = href.Split(new char[] { '#' });
            foreach (XsdSchema xsd in _DTS.XsdSchemas)
            {
                if (xsd.FileName == hrefParts[0])
                {
                    foreach (RoleType rt in xsd.RoleTypes)
                    {
                        if (rt.Id == hrefParts[1])
                        {
                            return rt.Definition;
                        }
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Looks up a role definition by role URI within one named schema, instead of by the id in
        /// an href; returns null when no roleType matches.
        /// </summary>
        private string GetExtendedLinkDefinition(string schFilNam, string extLinkRole)
        {
            foreach (XsdSchema xsd in _DTS.XsdSchemas)
            {
                if (xsd.FileName == schFilNam)
                {
                    foreach (RoleType rt in xsd.RoleTypes)
                    {
                        if (rt.RoleUri == extLinkRole)
                        {
                            return rt.Definition;
                        }
                    }
                }
            }
            return null;
        }

        #endregion

        #region Definition linkbase management

        /// <summary>
        /// Collects the distinct arcrole URIs declared by the definition linkbases, in first-seen
        /// order and without sorting; the Contains check is linear, so the cost grows with the
        /// square of the count.
        /// </summary>
        public List<string> GetDefArcRoles()
        {
            List<string> defArcRoles = new List<string>();
            foreach (DefinitionLinkbase dfinfile in _DTS.DefinitionLinkbases)
            {
                foreach (ArcRoleRef dfterm in dfinfile.ArcRoles)
                {
                    if (!defArcRoles.Contains(dfterm.ArcroleURI))
                        defArcRoles.Add(dfterm.ArcroleURI);
                }
            }
            return defArcRoles;
        }

        /// <summary>
        /// Both role strings are reduced with RoleUriPart() before comparing, so the first link
        /// whose part matches is returned even if the full URIs differ. Returns null when no link
        /// matches.
        /// </summary>
        public List<PresentationArc> GetPresentationArcs(string prsLink)
        {
            foreach (PresentationLinkbase prlf in _DTS.PresentationLinkbases)
            {
                foreach (PresentationLink prln in prlf.PresentationLinks)
                {
                    if (prln.Role.RoleUriPart() == prsLink.RoleUriPart())
                    {
                        return prln.PresArcs;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Calculation counterpart of GetPresentationArcs(string), with the same RoleUriPart()
        /// comparison, first-match rule and null when nothing is found.
        /// </summary>
        public List<CalculationArc> GetCalculationArcs(string calLink)
        {
            foreach (CalculationLinkbase clf in _DTS.CalculationLinkbases)
            {
                foreach (CalculationLink clrefs in clf.CalculationLinks)
                {
                    if (clrefs.Role.RoleUriPart() == calLink.RoleUriPart())
                    {
                        return clrefs.CalcArcs;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Unlike the presentation and calculation lookups, this one requires the full Role to
        /// equal dfLink exactly.
        /// </summary>
        public List<DefinitionArc> GetDefinitionArcs(string dfLink)
        {
            foreach (DefinitionLinkbase dfinfile in _DTS.DefinitionLinkbases)
            {
                foreach (DefinitionLink dfterm in dfinfile.DefinitionLinks)
                {
                    if (dfterm.Role == dfLink)
                    {
                        return dfterm.DefArcs;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Searches each root arc depth-first for the first arc whose FromHref equals fromel;
        /// matching is on FromHref alone. Returns null when the link is not found or nothing
        /// matches.
        /// </summary>
        public PresentationArc GetPresentationArcsForChildforGivenParent(string prslink, string fromel, string lblRole)
        {
            List<PresentationArc> prarcs = GetPresentationArcs(prslink);
            if (prarcs != null)
            {
                PresentationArc retVal = null;
                foreach (PresentationArc pac in prarcs)
                {
                    retVal = GetPresentationArcsForChildforGivenParentRecursive(pac, fromel, lblRole);
                    if (retVal != null)
                        return retVal;
                }
            }
            return null;
        }

        /// <summary>
        /// Pre-order search: the arc itself is tested before its children, and the first hit
        /// anywhere ends the walk. Each Children list is iterated directly, so it must not be null.
        /// </summary>
        private PresentationArc GetPresentationArcsForChildforGivenParentRecursive(PresentationArc prac, string fromel, string lblRole)
        {
            if (prac.FromHref == fromel)
            {
                return prac;
            }
            else
            {
                foreach (PresentationArc pac in prac.Children)
                {
                    PresentationArc presArc = GetPresentationArcsForChildforGivenParentRecursive(pac, fromel, lblRole);
                    if (presArc != null)
                        return presArc;
                }
                return null;
            }
        }

        /// <summary>
        /// Finds the first arc whose ToHref is fromel and returns its Children, that is, the items
        /// presented directly under that element. The result is null when the link or the element
        /// is not found, and an empty list when the element is a leaf.
        /// </summary>
        public List<PresentationArc> GetPresentationArcs(string prslink, string fromel)
        {
            List<PresentationArc> prarcs = GetPresentationArcs(prslink);
            if (prarcs != null)
            {
                List<PresentationArc> pralst = null;
                
                foreach (PresentationArc pac in prarcs)
                {
                    pralst = FindPrsArcsRecursive(pac, fromel);
                    if (pralst != null)
                        return pralst;
                }
            }
            return null;
        }
        /// <summary>
        /// Depth-first, pre-order, matching on ToHref; because the arc's Children list is returned,
        /// the caller receives the children of the matched node rather than the node itself.
        /// </summary>
        private List<PresentationArc> FindPrsArcsRecursive(PresentationArc prac, string fromel)
        {
            if (prac.ToHref == fromel)
            {
                return prac.Children;
            }
            else
            {
                foreach (PresentationArc pac in prac.Children)
                {
                    List<PresentationArc> pralst = FindPrsArcsRecursive(pac, fromel);
                    if (pralst != null)
                        return pralst;
                }
                return null;
            }
        }

        /// <summary>
        /// Works in two steps: the children presented under HypHref are located first, and then
        /// their subtrees are searched for an arc whose ToHref is DomHref. For example, with
        /// hypercube H over axis A over member M, passing H and M returns the arc that leads to M.
        /// Null means one of the steps failed.
        /// </summary>
        public PresentationArc GetPresentationArcsForDomainHref(string prslink, string HypHref, string DomHref)
        {
            List<PresentationArc> prarcs = GetPresentationArcs(prslink, HypHref);
            if (prarcs != null)
            {
                PresentationArc pralst = null;
                foreach (PresentationArc pac in prarcs)
                {
                    pralst = FindPresentationArcRecursive(pac, DomHref);
                    if (pralst != null)
                        return pralst;
                }
            }
            return null;
        }

        /// <summary>
        /// Pre-order search that returns the arc itself, not its children, for the first ToHref
        /// equal to FindHref.
        /// </summary>
        private PresentationArc FindPresentationArcRecursive(PresentationArc prac, string FindHref)
        {
            if (prac.ToHref == FindHref)
            {
                return prac;
            }
            else
            {
                foreach (PresentationArc pac in prac.Children)
                {
                    PresentationArc pralst = FindPresentationArcRecursive(pac, FindHref);
                    if (pralst != null)
                        return pralst;
                }
                return null;
            }
        }

        /// <summary>
        /// Matches on both ToHref and PreferredLabel, so an element presented twice under different
        /// label roles can be told apart. prslink must resolve to an existing link, because the arc
        /// list is iterated without a null check.
        /// </summary>
        public PresentationArc GetPresentationArcForElement(string prslink, string fromel, string labelRole)
        {
            List<PresentationArc> prarcs = GetPresentationArcs(prslink);
            PresentationArc pralst = null;
            foreach (PresentationArc pac in prarcs)
            {
                pralst = FindPrsArcsRecursiveForElement(pac, fromel, labelRole);
                if (pralst != null)
                    return pralst;
            }
            return null;
        }
        /// <summary>
        /// Both fields must be equal, and a null labelRole matches only arcs whose PreferredLabel
        /// is also null.
        /// </summary>
        private PresentationArc FindPrsArcsRecursiveForElement(PresentationArc prac, string fromel, string labelRole)
        {
            if (prac.ToHref == fromel && prac.PreferredLabel == labelRole)
            {
                return prac;
            }
            else
            {
                foreach (PresentationArc pac in prac.Children)
                {
                    PresentationArc pralst = FindPrsArcsRecursiveForElement(pac, fromel, labelRole);
                    if (pralst != null)
                        return pralst;
                }
                return null;
            }
        }

        /// <summary>
        /// Returns the children of the first arc matching both the element and the preferred label
        /// role. As in GetPresentationArcForElement, prslink must name an existing link.
        /// </summary>
        public List<PresentationArc> GetPresentationArcs(string prslink, string fromel, string labelRole)
        {
            List<PresentationArc> prarcs = GetPresentationArcs(prslink);
            List<PresentationArc> pralst = null;
            foreach (PresentationArc pac in prarcs)
            {
                pralst = FindPrsArcsRecursive(pac, fromel, labelRole);
                if (pralst != null)
                    return pralst;
            }
            return null;
        }
        /// <summary>
        /// Pre-order search on ToHref together with PreferredLabel; it returns the matched arc's
        /// Children list.
        /// </summary>
        private List<PresentationArc> FindPrsArcsRecursive(PresentationArc prac, string fromel, string labelRole)
        {
            if (prac.ToHref == fromel && prac.PreferredLabel == labelRole)
            {
                return prac.Children;
            }
            else
            {
                foreach (PresentationArc pac in prac.Children)
                {
                    List<PresentationArc> pralst = FindPrsArcsRecursive(pac, fromel, labelRole);
                    if (pralst != null)
                        return pralst;
                }
                return null;
            }
        }

        /// <summary>
        /// Only the top-level arcs of the link are inspected. The element counts as a root when one
        /// of them targets fromHref and has a null FromHref. Returns false for an unknown link.
        /// </summary>
        public bool IsRootCalculationElement(string extLink, string fromHref)
        {
            List<CalculationArc> cals = GetCalculationArcs(extLink);
            if (cals == null)
                return false;
            foreach (CalculationArc calc in cals)
            {
                if (calc.ToHref == fromHref)
                {
                    if(calc.FromHref == null)
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the children of the first arc anywhere in the tree whose ToHref is fromHref,
        /// which are the items that sum into it. The local parentHref only satisfies the helper's
        /// ref parameter, because parent matching is off.
        /// </summary>
        public List<CalculationArc> GetCalculationArcs(string extLink, string fromHref)
        {
            List<CalculationArc> carcs = GetCalculationArcs(extLink);
            if (carcs == null)
                return null;
            List<CalculationArc> calst = null;
            string parentHref = null;
            foreach (CalculationArc cac in carcs)
            {
                calst = FindCalArcsRecursive(cac, fromHref, false, ref parentHref);
                if (calst != null)
                    return calst;
            }
            return null;
        }

        /// <summary>
        /// Returns the siblings of fromHref: the children of the first parent found for it, with
        /// fromHref included. parentHref receives that parent's ToHref. If no qualifying parent is
        /// found but an arc for fromHref exists, that arc's own children are returned and
        /// parentHref keeps its incoming value.
        /// </summary>
        public List<CalculationArc> GetCalculationArcsForParent(string extLink, string fromHref, ref string parentHref)
        {
            List<CalculationArc> carcs = GetCalculationArcs(extLink);
            if (carcs == null)
                return null;
            List<CalculationArc> calst = null;
            foreach (CalculationArc cac in carcs)
            {
                calst = FindCalArcsRecursive(cac, fromHref, true, ref parentHref);
                if (calst != null)
                    return calst;
            }
            return null;
        }

        /// <summary>
        /// Order of checks on each arc: first the parent rule, if enabled, then the arc's own
        /// ToHref, then recursion into its children. The parent rule only fires when the current
        /// arc's Weight is exactly 0 and one of its direct children targets fromel. The first hit
        /// returns at once.
        /// </summary>
        private List<CalculationArc> FindCalArcsRecursive(CalculationArc cac, string fromel, bool CompareParent, ref string parentHref)
        {
            if (CompareParent)
            { 
                foreach(CalculationArc chil in cac.Children)
                {
                    if (chil.ToHref == fromel && cac.Weight == 0)
                    {
                        parentHref = cac.ToHref;
                        return cac.Children;
                    }
                }
            }
            if (cac.ToHref == fromel)
            {
                return cac.Children;
            }
            else
            {
                foreach (CalculationArc calc in cac.Children)
                {
                    List<CalculationArc> calst = FindCalArcsRecursive(calc, fromel, CompareParent, ref parentHref);
                    if (calst != null)
                        return calst;
                }
                return null;
            }
        }

        /// <summary>
        /// A thin wrapper over GetPresentationArcs(prslink, fromel); note that its parameters
        /// arrive in the reverse order, href first and link second.
        /// </summary>
        public List<PresentationArc> GetDomainPresentationArcsFromTaxonomy(string hycHref,string extLink)
        {
            List<PresentationArc> dimLst = GetPresentationArcs(extLink, hycHref);

            return dimLst;
        }

        /// <summary>
        /// Builds a prefix-to-namespace map in two passes: first the schemas that declare elements,
        /// then every schema. A repeated prefix gets the key prefix + "_" + the current count. For
        /// example, with 3 entries already present, a second "a" becomes "a_3".
        /// </summary>
        public Dictionary<string, string> GetAllPrefixNamespaces()
        {
            Dictionary<string, string> retval = new Dictionary<string, string>();
            foreach (XsdSchema xsd in _DTS.XsdSchemas)
            {
                // In this first pass a repeated prefix is always given a suffixed key, even when
                // its namespace matches the one already stored.
                if (xsd.Elements.Count > 0)
                {
                    if (retval.ContainsKey(xsd.Prefix))
                        retval.Add(xsd.Prefix + "_" + retval.Count, xsd.TargetNamespace);
                    else
                        retval.Add(xsd.Prefix, xsd.TargetNamespace);
                }
            }


            // In the second pass, a schema whose prefix is already present under the bare key is
            // skipped when its namespace matches that entry, and added under a suffixed key when
            // it differs.
            foreach (XsdSchema xsd in _DTS.XsdSchemas)
            {
                if(retval.ContainsKey(xsd.Prefix))
                {
                    if (retval[xsd.Prefix] != xsd.TargetNamespace)
                        retval.Add(xsd.Prefix + "_" + retval.Count, xsd.TargetNamespace);
                }
                else
                    retval.Add(xsd.Prefix, xsd.TargetNamespace);
            }
            return retval;
        }

        /// <summary>
        /// Substitution groups are compared as strings made of the namespace URI, a ':' and the
        /// local name. This returns sorted hrefs for abstract elements in the xbrli:item group,
        /// which are typically headings and domains.
        /// </summary>
        public List<string> GetAllAbstractPrimaryElements()
        {
            List<string> abPrElmts = new List<string>();
            foreach (XsdSchema xsd in _DTS.XsdSchemas)
            {
                foreach (XsdElement el in xsd.Elements)
                {
                    if (el.IsAbstract && el.SubstitutionGroup == "http://www.xbrl.org/2003/instance:item")
                        abPrElmts.Add(xsd.FileName + "#" + el.Id);
                }
            }
            abPrElmts.Sort();
            return abPrElmts;
        }

        /// <summary>
        /// Returns sorted hrefs for every element in the xbrldt:hypercubeItem substitution group,
        /// whether abstract or not.
        /// </summary>
        public List<string> GetAllHypercubeElements()
        {
            List<string> hycatr = new List<string>();
            foreach (XsdSchema xsd in _DTS.XsdSchemas)
            {
                foreach (XsdElement el in xsd.Elements)
                {
                    if (el.SubstitutionGroup == "http://xbrl.org/2005/xbrldt:hypercubeItem")
                        hycatr.Add(xsd.FileName + "#" + el.Id);
                }
            }
            hycatr.Sort();
            return hycatr;
        }

        /// <summary>
        /// Returns sorted hrefs for every element in the xbrldt:dimensionItem substitution group,
        /// which covers both explicit and typed dimensions.
        /// </summary>
        public List<string> GetAllDimensionElements()
        {
            List<string> dimatr = new List<string>();
            foreach (XsdSchema xsd in _DTS.XsdSchemas)
            {
                foreach (XsdElement el in xsd.Elements)
                {
                    if (el.SubstitutionGroup == "http://xbrl.org/2005/xbrldt:dimensionItem")
                        dimatr.Add(xsd.FileName + "#" + el.Id);
                }
            }
            dimatr.Sort();
            return dimatr;
        }

        /// <summary>
        /// Walks every definition arc tree in every definition link and merges the members found
        /// under each hypercube-to-dimension arc that matches the given pair. Results from several
        /// extended links end up in one list, in discovery order and without duplicates.
        /// </summary>
        public List<string> GetAllDomainHrefForDimHref(string dimHref,string hycHref)
        {
            List<string> ret = new List<string>();
            foreach (DefinitionLinkbase dflb in _DTS.DefinitionLinkbases)
            {
                foreach (DefinitionLink dftm in dflb.DefinitionLinks)
                { 
                    foreach(DefinitionArc dfArc in dftm.DefArcs)
                    {
                        FillDomains(dimHref,hycHref,dfArc,ref ret);
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// Descends until it reaches an arc from hycHref to dimHref, then hands that whole subtree
        /// to FillDomainsRec and does not search below it again.
        /// </summary>
        private void FillDomains(string dimHref,string hycHref,DefinitionArc dfArc,ref List<string> allDomHref)
        {
            if(dfArc.FromHref == hycHref && dfArc.ToHref == dimHref)
            {
                FillDomainsRec(dfArc,ref allDomHref);
            }
            else
            {
                foreach (DefinitionArc dfarc in dfArc.Children)
                    FillDomains(dimHref, hycHref,dfarc, ref allDomHref);
            }
        }

        /// <summary>
        /// Collects in post-order, children before their parent. An arc's ToHref is added unless
        /// its arcrole is dimension-domain, dimension-default or hypercube-dimension. For example,
        /// hc→dim, dim→Dom (dimension-domain) and Dom→M1, Dom→M2 (domain-member) yield [M1, M2]:
        /// the domain head and the dimension itself are left out.
        /// </summary>
        private void FillDomainsRec(DefinitionArc dfArc, ref List<string> allDomHref)
        {
            bool chk;
            // Leaf arcs have no members below them, so only the arc itself is considered.
            if (dfArc.Children == null || dfArc.Children.Count == 0)
            {
                chk = true;
                if (dfArc.ArcRole == "http://xbrl.org/int/dim/arcrole/dimension-domain" ||
                        dfArc.ArcRole == "http://xbrl.org/int/dim/arcrole/dimension-default" ||
                        dfArc.ArcRole == "http://xbrl.org/int/dim/arcrole/hypercube-dimension")
                    chk = false;
                if (chk)
                {
                    if (!allDomHref.Contains(dfArc.ToHref))
                        allDomHref.Add(dfArc.ToHref);
                }
            }
            else
            {
                // Members deeper in the tree are added before this arc's own target, which decides
                // the list order for nested domains.
                foreach (DefinitionArc dfarc in dfArc.Children)
                {
                    FillDomainsRec(dfarc, ref allDomHref);
                }
                chk = true;
                if (dfArc.ArcRole == "http://xbrl.org/int/dim/arcrole/dimension-domain" ||
                        dfArc.ArcRole == "http://xbrl.org/int/dim/arcrole/dimension-default" ||
                        dfArc.ArcRole == "http://xbrl.org/int/dim/arcrole/hypercube-dimension")
                    chk = false;
                if (chk)
                {
                    if (!allDomHref.Contains(dfArc.ToHref))
                        allDomHref.Add(dfArc.ToHref);
                }
            }
        }

        /// <summary>
        /// Searches every definition link for the first "all" arc that targets the hypercube and
        /// returns that arc's ContextElement; returns null when there is none.
        /// </summary>
        public string GetContextElementForHypercubeByHref(string hypercube_ref)
        {
            foreach (DefinitionLinkbase dflb in _DTS.DefinitionLinkbases)
            {
                foreach (DefinitionLink dftm in dflb.DefinitionLinks)
                {
                    foreach (DefinitionArc dfArc in dftm.DefArcs)
                    {
                        string cntxEl = GetContextElementForHypercubeByHrefRecursive(dfArc, hypercube_ref);
                        
                        if (cntxEl != null)
                            return cntxEl;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Pre-order search; unlike several of the walkers above, it tolerates a null Children
        /// list.
        /// </summary>
        private string GetContextElementForHypercubeByHrefRecursive(DefinitionArc dfArc, string hypercube_ref)
        {
            if (dfArc.ArcRole == "http://xbrl.org/int/dim/arcrole/all" &&
                dfArc.ToHref == hypercube_ref)
            {
                return dfArc.ContextElement;
            }
            else
            {
                if (dfArc.Children != null)
                {
                    foreach (DefinitionArc dfarc in dfArc.Children)
                    {
                        string cntxEl = GetContextElementForHypercubeByHrefRecursive(dfarc, hypercube_ref);
                        if (cntxEl != null)
                            return cntxEl;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Returns sorted hrefs for the non-abstract xbrli:item elements, the counterpart of
        /// GetAllAbstractPrimaryElements.
        /// </summary>
        public List<string> GetAllPrimaryElements()
        {
            List<string> abPrElmts = new List<string>();
            foreach (XsdSchema xsd in _DTS.XsdSchemas)
            {
                foreach (XsdElement el in xsd.Elements)
                {
                    if (!el.IsAbstract && el.SubstitutionGroup == "http://www.xbrl.org/2003/instance:item")
                        abPrElmts.Add(xsd.FileName + "#" + el.Id);
                }
            }
            abPrElmts.Sort();
            return abPrElmts;
        }

        /// <summary>
        /// Returns the target of the first dimension-domain or dimension-default arc leaving
        /// DimHref, in link order. Whichever of the two arcroles comes first wins, and no check is
        /// made that the target is abstract.
        /// </summary>
        public string GetAbstractDomainForDimension(string DimHref)
        {

            foreach (DefinitionLinkbase dflb in _DTS.DefinitionLinkbases)
            {
                foreach (DefinitionLink dftm in dflb.DefinitionLinks)
                {
                    foreach (DefinitionArc dfArc in dftm.DefArcs)
                    {
                        string dimMem = GetAbstractDomainForDimensionRecursive(dfArc, DimHref);
                        if (dimMem != null)
                            return dimMem;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Pre-order search in which the arcrole and the source must both match before the arc's
        /// ToHref is returned.
        /// </summary>
        private string GetAbstractDomainForDimensionRecursive(DefinitionArc dfArc, string DimHref)
        {
            if ((dfArc.ArcRole == "http://xbrl.org/int/dim/arcrole/dimension-domain" ||
                dfArc.ArcRole == "http://xbrl.org/int/dim/arcrole/dimension-default")
                && dfArc.FromHref == DimHref)
            {
                return dfArc.ToHref;
            }
            else
            {
                foreach (DefinitionArc dfarc in dfArc.Children)
                {
                    string dimMem = GetAbstractDomainForDimensionRecursive(dfarc, DimHref);
                    if (dimMem != null)
                        return dimMem;
                }
                return null;
            }
        }

        public List<Import> GetImportsForEntryPoint()
        {
            string[] pathParts = _DTS.EntryPath.Split(new char[] { '/' });
            string schFile = pathParts[pathParts.Length - 1];
            pathParts = schFile.Split(new char[] { '\\' });
            schFile = pathParts[pathParts.Length - 1];
            foreach (XsdSchema xsd in _DTS.XsdSchemas)
            {
                if (schFile == xsd.FileName)
                {
                    // Returns the Imports of the first schema whose FileName equals that bare
                    // name, or null when there is none.
                    return xsd.Imports;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the entry schema's linkbase references other than presentation, definition and
        /// calculation ones, with each href prefixed by the entry schema's relative folder. The
        /// folder comes from TaxonomyLoading.SchemaNameRelPaths with the file name removed:
        /// "core/entry.xsd" gives "core/", so "entry-lab.xml" becomes "core/entry-lab.xml".
        /// </summary>
        public List<LinkbaseRef> GetLinkBaseRefForEntryPoint()
        {
            string[] pathParts=_DTS.EntryPath.Split(new char[] {'/'});
            string schFile=pathParts[pathParts.Length-1];
            pathParts = schFile.Split(new char[] { '\\' });
            schFile = pathParts[pathParts.Length - 1];
            string relpath = "";
            if (TaxonomyLoading.SchemaNameRelPaths.ContainsKey(schFile))
            { 
                relpath=TaxonomyLoading.SchemaNameRelPaths[schFile];
                // Replace removes every occurrence of the file name, leaving the directory part.
                // When the name is not in the map, relpath stays "" and, since every string
                // contains "", no href is prefixed.
                relpath = relpath.Replace(schFile, "");
            }
            foreach (XsdSchema xsd in _DTS.XsdSchemas)
            {
                if (schFile == xsd.FileName)
                {
                    List<LinkbaseRef> temp = new List<LinkbaseRef>();
                    // Copying the refs into a new array and then into a new list means the
                    // RemoveAt calls below never change the count of xsd.LinkbaseRefs itself.
                    LinkbaseRef[] lbArr = new LinkbaseRef[xsd.LinkbaseRefs.Count];
                    xsd.LinkbaseRefs.CopyTo(lbArr);
                    temp = lbArr.ToList<LinkbaseRef>();
                    for (int i = 0; i < temp.Count; i++)
                    {
                        LinkbaseRef lbref = temp[i];
                        string lbRef=lbref.Href;
                        if(!lbref.Href.Contains(relpath))
                            lbref.Href= relpath + lbRef;
                        if (lbref.Role == "http://www.xbrl.org/2003/role/presentationLinkbaseRef" ||
                                        lbref.Role == "http://www.xbrl.org/2003/role/definitionLinkbaseRef" ||
                                        lbref.Role == "http://www.xbrl.org/2003/role/calculationLinkbaseRef")
                        {
                            // After RemoveAt, the decrement keeps i on the item that shifted into
                            // this slot, so no entry is skipped.
                            temp.RemoveAt(i);
                            i--;
                        }

                    }
                    return temp;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns a new list of the entry schema's imports, leaving out every import whose
        /// schemaLocation file name contains the case-sensitive substring "roles"; "ext-roles.xsd",
        /// for example, is removed.
        /// </summary>
        public List<Import> GetImportsForEntryPointWithoutRoles()
        {
            string[] pathParts = _DTS.EntryPath.Split(new char[] { '/' });
            string schFile = pathParts[pathParts.Length - 1];
            pathParts = schFile.Split(new char[] { '\\' });
            schFile = pathParts[pathParts.Length - 1];
            foreach (XsdSchema xsd in _DTS.XsdSchemas)
            {
                if (schFile == xsd.FileName)
                {
                    Import[] temp = new Import[xsd.Imports.Count];
                    xsd.Imports.CopyTo(temp);
                    List<Import> imports = temp.ToList<Import>();
                    
                    for (int i = 0; i < imports.Count; i++)
                    {
                        string impSchla = imports[i].ImpSchLoc;
                        // Each schemaLocation is reduced to its file name the same way EntryPath
                        // is, so a "roles" that appears only in a folder name does not remove the
                        // import.
                        pathParts = impSchla.Split(new char[] { '/' });
                        impSchla = pathParts[pathParts.Length - 1];
                        pathParts = impSchla.Split(new char[] { '\\' });
                        impSchla = pathParts[pathParts.Length - 1];
                        if (impSchla.Contains("roles"))
                        {
                            imports.RemoveAt(i);
                            i--;
                        }

                    }
                    return imports;
                }
            }
            return null;
        }

        public TupleChildData GetTupleChildDataByHref(string href)
        {
            // Only the id part of the href is compared, with ParentElement.Id; the file part is
            // ignored. The href must contain '#', because index 1 is read unconditionally.
            string elHref = href.Split(new char[] { '#' })[1];
            foreach (TupleChildData tcdata in _DTS.TplData)
            {
                if (tcdata.ParentElement.Id == elHref)
                {
                    return tcdata;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the file name of the first schema with that target namespace, or "" rather than
        /// null when none matches.
        /// </summary>
        public string GetSchemaFileNameByNamespace(string eleNs)
        {
            foreach (XsdSchema xsd in _DTS.XsdSchemas)
            {
                if (xsd.TargetNamespace == eleNs)
                    return xsd.FileName;
            }
            return "";
        }

        /// <summary>
        /// Assigns dotted, 1-based ids down a tuple tree and resolves the hrefs of the tuple and
        /// its child elements. For example, a root given tupleNo 2 with parent "" becomes "2", its
        /// child tuples become "2.1" and "2.2", and a grandchild becomes "2.1.1".
        /// </summary>
        public void SetIdAndHrefForTupleInstance(TupleInstance ti, int tupleNo, string parentTupleId)
        {
            if (parentTupleId == "")
                ti.TupleId = tupleNo.ToString();
            else
                ti.TupleId = parentTupleId + "." + tupleNo;

            // GetHrefByPrefixName gives "" when no taxonomy is loaded or the name is unknown, so
            // unresolved hrefs end up empty rather than null.
            ti.ElementHref = GetHrefByPrefixName(ti.ElementNs, ti.Element);
            foreach (InstanceElement ele in ti.ChildElements)
            {
                ele.ElementHref = GetHrefByPrefixName(ele.ElementNs, ele.Element);
            }

            // Numbering restarts at 1 for the children of each tuple, and the recursion passes
            // this tuple's id down as their prefix.
            int k = 1;
            foreach (TupleInstance ti1 in ti.ChildTuples)
            {
                SetIdAndHrefForTupleInstance(ti1, k, ti.TupleId);
                k++;
            }
        }

        /// <summary>
        /// Collects the RoleTypes of every schema in _DTS, in schema order and with duplicates
        /// kept, not just those of the entry schema.
        /// </summary>
        public List<RoleType> GetRoleTypesFromEntryPoint()
        {
            List<RoleType> rtypes = new List<RoleType>();
            foreach (XsdSchema schmf in _DTS.XsdSchemas)
            {
                foreach (RoleType role in schmf.RoleTypes)
                {
                    rtypes.Add(role);
                }
            }
            return rtypes;
        }


        /// <summary>
        /// Matches on id alone across all schemas; if two schema files reuse an id, the first in
        /// _DTS order wins. Returns null when nothing matches.
        /// </summary>
        public XsdElement GetXsdElementById(string elId)
        {
            foreach (XsdSchema schmf in _DTS.XsdSchemas)
            {
                foreach (XsdElement xsdel in schmf.Elements)
                {
                    if (xsdel.Id == elId)
                        return xsdel;
                }
            }
            return null;
        }
        /// <summary>
        /// Same id-only lookup, but it also writes the schema's TargetNamespace into ns, which is
        /// left unchanged when nothing is found.
        /// </summary>
        public XsdElement GetXsdElementById(string elId, ref string ns)
        {
            foreach (XsdSchema schmf in _DTS.XsdSchemas)
            {
                foreach (XsdElement xsdel in schmf.Elements)
                {
                    if (xsdel.Id == elId)
                    {
                        ns = schmf.TargetNamespace;
                        return xsdel;
                    }
                }
            }
            return null;
        }


        /// <summary>
        /// Builds "file#id" for the first element with that id; unlike GetHrefByPrefixName, it
        /// returns null, not "", on a miss.
        /// </summary>
        public string GetHrefById(string elId)
        {
            foreach (XsdSchema schmf in _DTS.XsdSchemas)
            {
                foreach (XsdElement xsdel in schmf.Elements)
                {
                    if (xsdel.Id == elId)
                        return schmf.FileName + "#" + xsdel.Id;
                }
            }
            return null;
        }
        #endregion


        /// <summary>
        /// Uses a prefix match on RoleUriPart(), so the given link relates to every calculation
        /// link whose part begins with its own part; a part "Income" matches both "Income" and
        /// "Income2". Full role URIs are returned, sorted.
        /// </summary>
        public List<string> GetCalculationLinksForExtendedLink(string extLinkName)
        {
            List<string> calLinks = new List<string>();
            foreach (CalculationLinkbase calLb in _DTS.CalculationLinkbases)
            {
                foreach (CalculationLink calLn in calLb.CalculationLinks)
                {
                    if(calLn.Role.RoleUriPart().StartsWith(extLinkName.RoleUriPart()))
                        calLinks.Add(calLn.Role);
                }
            }
            calLinks.Sort();
            return calLinks;
        }

        /// <summary>
        /// Definition counterpart of GetCalculationLinksForExtendedLink, using the same prefix
        /// match on RoleUriPart(); the caller's part is computed once before the loop.
        /// </summary>
        public List<string> GetDefinitionLinksForExtendedLink(string extLinkName)
        {
            extLinkName = extLinkName.RoleUriPart();
            List<string> defLinks = new List<string>();
            foreach (DefinitionLinkbase defLb in _DTS.DefinitionLinkbases)
            {
                foreach (DefinitionLink defLn in defLb.DefinitionLinks)
                {
                    if(defLn.Role.RoleUriPart().StartsWith(extLinkName))
                        defLinks.Add(defLn.Role);
                }
            }
            defLinks.Sort();
            return defLinks;
        }

        #region Arclist management

        /// <summary>
        /// Accumulator shared by GetFlatCalculationArcs and its recursive helper; it is replaced
        /// with a new list on each call.
        /// </summary>
        private List<CalculationArc> m_carcs = null;
        /// <summary>
        /// Flattens the calculation tree in pre-order, each parent followed by its descendants.
        /// With getDistinct set, only the first arc for each ToHref is kept, but its subtree is
        /// still walked. The link must exist, because the root list is iterated without a null
        /// check.
        /// </summary>
        public List<CalculationArc> GetFlatCalculationArcs(string calclink,bool getDistinct)
        {
            m_carcs=new List<CalculationArc>();
            List<CalculationArc> cals = GetCalculationArcs(calclink);
            foreach (CalculationArc ca in cals)
            {
                GetFlatCalculationArcsRecursive(ca,getDistinct);
            }
            return m_carcs;
        }

        /// <summary>
        /// The duplicate check scans the whole accumulated list, which makes flattening quadratic
        /// in the number of arcs. Children are visited whether or not this arc was added.
        /// </summary>
        private void GetFlatCalculationArcsRecursive(CalculationArc carc,bool getDistinct)
        {
            
            bool addelment = true;
            if(getDistinct)
            {
                foreach(CalculationArc ca in m_carcs)
                {
                    if(ca.ToHref==carc.ToHref)
                    {
                        addelment = false;
                        break;
                    }
                }
            }
            if(addelment)
              m_carcs.Add(carc);
            if (carc.Children != null && carc.Children.Count > 0)
            {
                foreach (CalculationArc ca in carc.Children)
                {
                    GetFlatCalculationArcsRecursive(ca, getDistinct);
                }
            }
        }

        /// <summary>
        /// Accumulator for GetFlatDefinitionArcs, replaced with a new list on each call.
        /// </summary>
        private List<DefinitionArc> m_dfarcs = null;
        /// <summary>
        /// Pre-order flattening of a definition link, found by exact role match, with the same
        /// first-per-ToHref rule when getDistinct is set. An unknown role gives a null root list,
        /// which must not happen here.
        /// </summary>
        public List<DefinitionArc> GetFlatDefinitionArcs(string dflink,bool getDistinct)
        {
            m_dfarcs = new List<DefinitionArc>();
            List<DefinitionArc> cals = GetDefinitionArcs(dflink);
            foreach (DefinitionArc ca in cals)
            {
                GetFlatDefinitionArcsRecursive(ca,getDistinct);
            }
            return m_dfarcs;
        }

        /// <summary>
        /// Same linear duplicate scan as the calculation version; duplicate arcs are skipped but
        /// their children are still visited.
        /// </summary>
        private void GetFlatDefinitionArcsRecursive(DefinitionArc dfarc,bool getDistinct)
        {

            bool addelment = true;
            if (getDistinct)
            {
                foreach (DefinitionArc ca in m_dfarcs)
                {
                    if (ca.ToHref == dfarc.ToHref)
                    {
                        addelment = false;
                        break;
                    }
                }
            }
            if(addelment)
               m_dfarcs.Add(dfarc);
            if (dfarc.Children != null && dfarc.Children.Count > 0)
            {
                foreach (DefinitionArc ca in dfarc.Children)
                {
                    GetFlatDefinitionArcsRecursive(ca, getDistinct);
                }
            }
        }

        /// <summary>
        /// Accumulator for GetFlatPresentationArcs, replaced with a new list on each call.
        /// </summary>
        private List<PresentationArc> m_parcs = null;
        /// <summary>
        /// Pre-order flattening of a presentation link that returns null for an unknown link.
        /// Duplicates are keyed on ToHref together with PreferredLabel, so one element shown under
        /// two label roles stays twice. With toFillDisplLabl set, DisplayLabel is written onto the
        /// arc objects themselves.
        /// </summary>
        public List<PresentationArc> GetFlatPresentationArcs(string prlink,bool toFillDisplLabl,bool getDistinct)
        {
            m_parcs = new List<PresentationArc>();
            List<PresentationArc> prs = GetPresentationArcs(prlink);
            if (prs == null)
                return null;
            foreach (PresentationArc pra in prs)
            {
                GetFlatPresentationArcsRecursive(pra,toFillDisplLabl,getDistinct);
            }
            return m_parcs;
        }

        private void GetFlatPresentationArcsRecursive(PresentationArc parc,bool toFillDisplLabl,bool getDistinct)
        {
            // The label is resolved before the duplicate check, so arcs that are skipped as
            // duplicates still get DisplayLabel set.
            if(toFillDisplLabl)
              parc.DisplayLabel= GetLabelValue(parc.ToHref, parc.PreferredLabel);
            bool addelment = true;
            if (getDistinct)
            {
                foreach (PresentationArc ca in m_parcs)
                {
                    if (ca.ToHref == parc.ToHref && ca.PreferredLabel==parc.PreferredLabel)
                    {
                        addelment = false;
                        break;
                    }
                }
            }
            if (addelment)
                m_parcs.Add(parc);
            if (parc.Children != null && parc.Children.Count > 0)
            {
                foreach (PresentationArc ca in parc.Children)
                {
                    GetFlatPresentationArcsRecursive(ca,toFillDisplLabl,getDistinct);
                }
            }
        }
        #endregion


        public string GetNamespaceNameForHref(string href, ref string ns, ref string name)
        {
            string[] hrefSplit = href.Split(new char[] { '#' });
            string scLoc = hrefSplit[0];
            string elId = hrefSplit[1];
            foreach (XsdSchema e in _DTS.XsdSchemas)
            {
                XsdSchema xsd = e;
                if (xsd.FileName == scLoc)
                {
                    foreach (XsdElement ele in xsd.Elements)
                    {
                        if (ele.Id == elId)
                        {
                            ns = xsd.TargetNamespace;
                            name = ele.Name;
                            return ns + ":" + name;
                        }
                    }
                }
            }
            // This fallback expects the href to resolve to a custom item type, since cit is
            // dereferenced directly. It returns "" only when that type's schema file is not among
            // the schemas.
            CustomItemType cit = GetCustItemTypeByHref(href);
            foreach (XsdSchema e1 in _DTS.XsdSchemas)
            {
                XsdSchema xsd = e1;
                if (xsd.FileName == cit.SchemaFileName)
                {
                    ns = xsd.TargetNamespace;
                    name = cit.ItemTye;
                    return ns + ":" + name;
                }
            }
            return "";
        }

        /// <summary>
        /// Splits a presentation link at every arc that has a hypercube as a direct child. It
        /// returns those arcs and fills two lists kept index-aligned with them: the "::"-joined
        /// ToHref path from the root down to each arc, and the hypercube href found under it.
        /// </summary>
        public List<PresentationArc> SplitPresenatationLinkByHypercubeTuple(PresentationLink prln, ref List<string> absPrEls, ref List<string> hypercubeHrefs)
        {
            List<PresentationArc> m_ListPrsArcs = new List<PresentationArc>();

            absPrEls = new List<string>();
            string parentList = "";
            hypercubeHrefs = new List<string>();

            // The top-level arcs are copied into a new list, and the recursion copies each child
            // list the same way, so the RemoveAt calls in the helper never change the link's own
            // lists.
            PresentationArc[] tmp = new PresentationArc[prln.PresArcs.Count];
            prln.PresArcs.CopyTo(tmp);

            SplitPresenatationLinkByHypercubeTupleRecursive(tmp.ToList<PresentationArc>(), ref m_ListPrsArcs, ref absPrEls, ref parentList, ref hypercubeHrefs);
            
            return m_ListPrsArcs;
        }
        /// <summary>
        /// parentList acts as a path stack: the arc's ToHref is appended on entry and the last
        /// segment is removed after the arc is handled. For example, with root R → A → hypercube H,
        /// A is taken when parentList is "R::A", and the path then goes back to "R". Once an arc is
        /// taken, its subtree is not searched again.
        /// </summary>
        private void SplitPresenatationLinkByHypercubeTupleRecursive(List<PresentationArc> list, ref List<PresentationArc> m_ListPrsArcs, ref List<string> absPrEls, ref string parentList, ref List<string> HyperCubeHrefs)
        {
            for (int i = 0; i < list.Count; i++)
            {
                PresentationArc prac = list[i];
                if (parentList == "")
                    parentList = prac.ToHref;
                else
                    parentList = parentList + "::" + prac.ToHref;

                if (prac.Children != null)
                {
                    string toHref = "";
                    if (HasHypercubeChild(prac.Children,ref toHref))
                    {
                        m_ListPrsArcs.Add(list[i]);
                        absPrEls.Add(parentList);
                        HyperCubeHrefs.Add(toHref);
                        // Removing the taken arc from this working copy and decrementing i keeps
                        // the loop on the next sibling.
                        list.RemoveAt(i);
                        i--;
                    }
                    else
                    {
                        SplitPresenatationLinkByHypercubeTupleRecursive(new List<PresentationArc>(prac.Children), ref  m_ListPrsArcs, ref absPrEls, ref parentList, ref HyperCubeHrefs);
                    }
                }
                // Strips the segment added for this arc; at the root there is no "::", so sepIndex
                // is -1 and the path becomes empty.
                int sepIndex = parentList.LastIndexOf("::");
                parentList = sepIndex >= 0 ? parentList.Substring(0, sepIndex) : "";
            }
        }

        /// <summary>
        /// Checks only direct children and reports the first whose schema element is in the
        /// hypercubeItem group. Every child href must resolve to an element, because
        /// SubstitutionGroup is read without a null check.
        /// </summary>
        private bool HasHypercubeChild(List<PresentationArc> list,ref string hycHref)
        {
            foreach (PresentationArc pac in list)
            {
                XsdElement xsdEl = GetElementDetailByHref(pac.ToHref);
                if (xsdEl.SubstitutionGroup == "http://xbrl.org/2005/xbrldt:hypercubeItem")
                {
                    hycHref = pac.ToHref;
                    return true;
                }

            }
            return false;
        }

        #region Validation

        /// <summary>
        /// Returns the presentation link whose Role equals linkName exactly, or null when there is
        /// none.
        /// </summary>
        public PresentationLink GetPresentationLink(string linkName)
        {
            foreach (PresentationLinkbase i in _DTS.PresentationLinkbases)
            {
                foreach (PresentationLink p in i.PresentationLinks)
                {
                    if (p.Role == linkName)
                    {
                        return p;
                    }
                }
            }
            return null;
        }

        #endregion


        /// <summary>
        /// Maps each hypercube href to the hrefs of its direct presentation children, its axes.
        /// Only the first top-level arc of the matching link is examined, because the method
        /// returns inside that loop. Returns null when no link has the role.
        /// </summary>
        public Dictionary<string,List<string>> GetHypercubeDimensionDetails(string roleUri)
        {
            Dictionary<string,List<string>> details=new Dictionary<string,List<string>>();

            foreach (PresentationLinkbase prlb in _DTS.PresentationLinkbases)
            {
                foreach (PresentationLink prl in prlb.PresentationLinks)
                {
                    if (prl.Role == roleUri)
                    {
                        foreach (PresentationArc prarc in prl.PresArcs )
                        {
                            CheckForHypercube(prarc, ref details);
                            return details;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Descent stops at a hypercube, so nested content below it is not searched. A hypercube
        /// that appears twice repeats its key, and Dictionary.Add then throws ArgumentException.
        /// </summary>
        private void CheckForHypercube(PresentationArc pac,ref Dictionary<string,List<string>> details)
        {
            XsdElement xsdEl = GetElementDetailByHref(pac.ToHref);
            if (xsdEl.SubstitutionGroup == "http://xbrl.org/2005/xbrldt:hypercubeItem")
            {
                List<string> dimHrefs=new List<string>();
                foreach (PresentationArc pac1 in pac.Children)
                {
                    dimHrefs.Add(pac1.ToHref);
                }
                details.Add(pac.ToHref, dimHrefs);
            }
            else
            {
                foreach (PresentationArc pac1 in pac.Children)
                {
                    CheckForHypercube(pac1, ref details);
                }
            }
        }

        /// <summary>
        /// The href's id part must match ItemId and its file part must match SchemaFileName;
        /// returns null when no custom item type matches.
        /// </summary>
        public CustomItemType GetCustItemTypeByHref(string Href)
        {
            string[] hrefSplit = Href.Split(new char[] {'#'});
            foreach (CustomItemType cit in _DTS.CustType)
            {
                if (cit.ItemId == hrefSplit[1] && cit.SchemaFileName == hrefSplit[0])
                {
                    return cit;
                }
            }
            return null;
        }

        /// <summary>
        /// For the hypercube hycHref, maps each axis href presented under it to that axis's
        /// members. As in GetHypercubeDimensionDetails, only the first top-level arc of the link is
        /// walked. Returns an empty dictionary, not null, when the link is missing.
        /// </summary>
        public Dictionary<string,List<string>> GetDimensionDomainList(string hycHref,string extLink)
        {
            Dictionary<string, List<string>> domainnDims = new Dictionary<string, List<string>>();
            foreach (PresentationLinkbase prlb in _DTS.PresentationLinkbases)
            {
                foreach (PresentationLink prl in prlb.PresentationLinks)
                {
                    if (prl.Role == extLink)
                    {
                        foreach (PresentationArc prarc in prl.PresArcs)
                        {
                            CheckForHypercube(prarc, ref domainnDims, hycHref);
                            return domainnDims;
                        }
                    }
                }
            }
            return domainnDims;
        }

        /// <summary>
        /// Among a hypercube's children, only those whose FromHref equals the requested hypercube
        /// are kept, so other hypercubes in the same tree produce no entries.
        /// </summary>
        private void CheckForHypercube(PresentationArc pac, ref Dictionary<string, List<string>> details, string FromHref)
        {
            XsdElement xsdEl = GetElementDetailByHref(pac.ToHref);
            if (xsdEl.SubstitutionGroup == "http://xbrl.org/2005/xbrldt:hypercubeItem")
            {
                foreach (PresentationArc pac1 in pac.Children)
                {
                    if (pac1.FromHref == FromHref)
                    {
                        List<string> dimHrefs = new List<string>();
                        GetDomainList(pac1, ref dimHrefs, pac1.ToHref);
                        details.Add(pac1.ToHref, dimHrefs);
                    }
                }
            }
            else
            {
                foreach (PresentationArc pac1 in pac.Children)
                {
                    CheckForHypercube(pac1, ref details, FromHref);
                }
            }
        }

        /// <summary>
        /// Collects the xbrli:item elements found at or below pac in pre-order, skipping arcs whose
        /// FromHref is the axis itself. For example, Axis → Dom → {M1, M2} yields [M1, M2]: Dom is
        /// dropped because it comes directly from the axis.
        /// </summary>
        private void GetDomainList(PresentationArc pac,ref List<string> dimHrefs, string FromHref)
        {
            XsdElement xsdEl = GetElementDetailByHref(pac.ToHref);
            if (xsdEl.SubstitutionGroup == "http://www.xbrl.org/2003/instance:item")
            {
                if (pac.FromHref != FromHref)
                {
                    dimHrefs.Add(pac.ToHref);
                }
            }
            foreach (PresentationArc pac1 in pac.Children)
            {
                GetDomainList(pac1, ref dimHrefs, FromHref);
            }
        }

        #region Assembly Helpers

        /// <summary>
        /// Strips any prefix from the data type, so "x:MyType" becomes "MyType" and a name without
        /// ':' is used whole. Only schemas whose target namespace is tarNs are searched, and the
        /// first complex type with that name is returned.
        /// </summary>
        public ComplexTypeSimpleContent GetComplexTypeForElementByDataType(string tarNs, string eleCustDataType)
        {
            string[] custTypelst = eleCustDataType.Split(new char[] { ':' });
            foreach (XsdSchema xsd in _DTS.XsdSchemas)
            {
                if (tarNs == xsd.TargetNamespace)
                {
                    foreach (ComplexTypeSimpleContent cints in xsd.ComplexTypes)
                    {
                        if (cints.Name == custTypelst[custTypelst.Length - 1])
                            return cints;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Returns the complex type's BaseType, or null when no complex type is given.
        /// </summary>
        public string GetDataTypeOfComplexType(ComplexTypeSimpleContent complexType)
        {
            if (complexType != null)
            {
                return complexType.BaseType;
            }
            return null;
        }
        #endregion

        #region SearchHelper


        /// <summary>
        /// m_NegativeElIds collects ids whose effective weight is -1. wt_IssueIds collects ids
        /// already in that list that later appear with another effective weight. Both lists are
        /// rebuilt by each call to GetNegativeMultiplierElementIds.
        /// </summary>
        private List<string> m_NegativeElIds = null;
        private List<string> wt_IssueIds = null;
        /// <summary>
        /// Walks every calculation tree, multiplying weights along each path from the root, and
        /// returns the ElId() of each target whose product is exactly -1. The root arc's own weight
        /// is not applied; each walk starts from 1.
        /// </summary>
        public List<string> GetNegativeMultiplierElementIds()
        {
            m_NegativeElIds = new List<string>();
            wt_IssueIds = new List<string>();
            foreach (CalculationLinkbase calLb in _DTS.CalculationLinkbases)
            {
                foreach (CalculationLink calln in calLb.CalculationLinks)
                {
                    foreach (CalculationArc calc in calln.CalcArcs)
                    {
                        double currWt=1;
                        FindNegativeElementIds(calc,currWt);
                    }
                }
            }
            return m_NegativeElIds;
        }

        /// <summary>
        /// Example: R→A with weight 1 gives A an effective weight of 1; A→B with weight -1 gives B
        /// -1, so B is recorded; B→C with weight -1 gives C 1. An id is flagged as an issue only if
        /// it was already recorded as negative, so traversal order decides what is flagged.
        /// </summary>
        private void FindNegativeElementIds(CalculationArc carc, double currWt)
        {
            foreach (CalculationArc calarc in carc.Children)
            {
                double wt = calarc.Weight * currWt;
                // This is an exact floating-point comparison: -0.5 × 2 counts as -1, but a product
                // that only comes close does not.
                if (wt == -1)
                {
                    if (!m_NegativeElIds.Contains(calarc.ToHref.ElId()))
                        m_NegativeElIds.Add(calarc.ToHref.ElId());
                }
                else 
                {
                    if (m_NegativeElIds.Contains(calarc.ToHref.ElId()))
                    {
                        if (!wt_IssueIds.Contains(calarc.ToHref.ElId()))
                            wt_IssueIds.Add(calarc.ToHref.ElId());
                    }
                }
                FindNegativeElementIds(calarc, wt);
            }
        }

        /// <summary>
        /// Among the calculation links related by prefix to extLinkName, finds the (Occurance+1)-th
        /// link that contains eleHref, counting from 0. It stores that link's role in
        /// CalExtLinkByOccurance and returns the product of the non-zero weights on the path from
        /// the root to the element. chldFound must be false on entry.
        /// </summary>
        public double GetElementFromCalculationLinkbase(string extLinkName, string eleHref, int Occurance, ref bool chldFound, ref string CalExtLinkByOccurance)
        {
            List<string> extLinks = GetCalculationLinksForExtendedLink(extLinkName);
            double retVal=1.0;
            if (extLinks.Count > 0)
            {
                int extOccCount = 0;
                for (int c = 0; c < extLinks.Count; c++)
                {
                    // The weight stack starts empty for each link, so paths from different links
                    // never mix.
                    List<double> lstCalcArcs = new List<double>();
                    List<CalculationArc> calArc = GetCalculationArcs(extLinks[c]);
                    if (calArc.Count > 0 && calArc != null)
                    {
                        GetCalculationElementrecursively(calArc, ref lstCalcArcs, eleHref,ref chldFound);
                        // Earlier occurrences only advance the counter; chldFound is reset so that
                        // the next link is searched afresh.
                        if (chldFound)
                        {extOccCount++;
                            if (extOccCount > Occurance)
                            {
                                CalExtLinkByOccurance = extLinks[c];
                                // Zero weights are skipped in the product. For example, a path [0,
                                // 1, -1] gives 1 × 1 × -1 = -1. If the occurrence is never
                                // reached, the result stays 1.0.
                                for (int i = 0; i < lstCalcArcs.Count; i++)
                                {
                                    if (lstCalcArcs[i] == 0)
                                        continue;
                                    retVal = retVal * lstCalcArcs[i];
                                }
                                break;
                            }
                            else
                                chldFound = false;
                        }
                        
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Maintains a stack of weights along the current path: a weight is pushed before
        /// descending and popped if the element was not found below. On a hit, the element's own
        /// weight is pushed and the search stops. Non-matching leaves add nothing.
        /// </summary>
        private void GetCalculationElementrecursively(List<CalculationArc> calArc, ref List<double> lstCalcArcs, string eleHref, ref bool chldFound)
        {
            foreach (CalculationArc calcArc in calArc)
            {
                if (calcArc.ToHref != eleHref)
                {
                    // Descends only while nothing has been found yet; Children must not be null
                    // here, because Count is read directly.
                    if (calcArc.Children.Count > 0 && !chldFound)
                    {
                        lstCalcArcs.Add(calcArc.Weight);
                        GetCalculationElementrecursively(calcArc.Children, ref lstCalcArcs, eleHref,ref chldFound);
                        if (!chldFound)
                            lstCalcArcs.RemoveAt(lstCalcArcs.Count - 1);
                    }
                    else
                        continue;
                }
                else
                {
                    lstCalcArcs.Add(calcArc.Weight);
                    chldFound = true;
                    break;
                }
            }
        }

        /// <summary>
        /// Counts definition links whose role is extLinkName followed by exactly one more
        /// character. For "…/Bal", the role "…/Bal1" counts, while "…/Bal" and "…/Bal12" do not.
        /// </summary>
        public int GetCountDefinitionLinks(string extLinkName)
        {
            int retVal = 0;
            foreach (DefinitionLinkbase defLb in _DTS.DefinitionLinkbases)
            {
                foreach (DefinitionLink defLn in defLb.DefinitionLinks)
                {
                    if (defLn.Role.StartsWith(extLinkName) && defLn.Role.Length == extLinkName.Length + 1)
                    {
                        retVal++;
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Builds the full list of titled presentation links on every call and returns the one
        /// whose RoleUri equals the argument exactly, or null when there is none.
        /// </summary>
        public ExtendedLink GetExtendedLinkByPresRoleUri(string PresRoleUri)
        {
            List<ExtendedLink> _ExtendedLinks = GetExtendedLinks("http://www.xbrl.org/2003/role/presentationLinkbaseRef");
            foreach (ExtendedLink el in _ExtendedLinks)
            {
                if (PresRoleUri == el.RoleUri)
                {
                    return el;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the top-level arcs of the calculation link whose Role matches exactly, with no
        /// RoleUriPart() comparison, or null when there is none.
        /// </summary>
        public List<CalculationArc> GetRootCalculationArcs(string calcLink)
        {
            List<CalculationArc> cals = new List<CalculationArc>();
            foreach (CalculationLinkbase clb in _DTS.CalculationLinkbases)
            {
                foreach (CalculationLink cl in clb.CalculationLinks)
                {
                    if (cl.Role == calcLink)
                    {
                        return cl.CalcArcs;
                    }
                }
            }
            return null;
        }

        #endregion

        #region Other Methods
        /// <summary>
        /// Flattens the definition link with duplicates removed and records the ElId() of each
        /// typed dimension, meaning a dimensionItem with a TypedDomainRef. If any exist, every
        /// non-abstract item not in typaxisLinItms becomes a key mapped to that one shared list
        /// object. typaxisLinItms is compared with full hrefs, while the keys are ElId() values.
        /// </summary>
        public Dictionary<string, List<string>> GetLineItemsWithTypedDim(string dfRole, List<string> typaxisLinItms)
        {
            //LineItemsWithTypedDim
            List<DefinitionArc> dfArcs = GetFlatDefinitionArcs(dfRole, true);
            List<string> typDims = new List<string>();
            foreach (DefinitionArc dfa in dfArcs)
            {
                // Every flattened target must resolve through GetElementDetailByHref, because
                // SubstitutionGroup is read without a null check.
                XsdElement xsdEl = GetElementDetailByHref(dfa.ToHref);
                if (xsdEl.SubstitutionGroup == "http://xbrl.org/2005/xbrldt:dimensionItem" && xsdEl.TypedDomainRef != null)
                {
                    typDims.Add(dfa.ToHref.ElId());
                }
            }
            List<string> absLineItems = new List<string>();
            if (typDims.Count > 0)
            {
                foreach (DefinitionArc dfa in dfArcs)
                {
                    XsdElement xsdEl = GetElementDetailByHref(dfa.ToHref);
                    if (xsdEl.SubstitutionGroup == "http://www.xbrl.org/2003/instance:item" && !xsdEl.IsAbstract)
                    {
                        if (!typaxisLinItms.Contains(dfa.ToHref))
                            absLineItems.Add(dfa.ToHref.ElId());
                    }
                }
            }
            Dictionary<string, List<string>> retVal = new Dictionary<string, List<string>>();
            foreach (string absItm in absLineItems)
            {
                // Every key points to the same typDims instance, so changing one entry's list
                // changes them all.
                retVal.Add(absItm, typDims);
            }
            return retVal;
        }

        /// <summary>
        /// Flattens the definition link without removing duplicates. Every dimensionItem target
        /// goes into both allDims and typDims, and allDims then receives consAxisId and
        /// restatedAxisId as well. One entry is appended to defElDimList for each non-abstract item
        /// occurrence, and all entries share the same two list objects.
        /// </summary>
        public void GetDefinitionElementDimensions(ref List<DefinitionElementDimension> defElDimList, string defLink, string consAxisId, string restatedAxisId)
        {
            List<DefinitionArc> dfArcs = GetFlatDefinitionArcs(defLink, false);
            List<string> allDims = new List<string>();
            List<string> typDims = new List<string>();
            List<string> absLineItems = new List<string>();
            foreach (DefinitionArc dfa in dfArcs)
            {
                XsdElement xsdEl = GetElementDetailByHref(dfa.ToHref);
                if (xsdEl.SubstitutionGroup == "http://xbrl.org/2005/xbrldt:dimensionItem")
                {
                    allDims.Add(dfa.ToHref);
                    typDims.Add(dfa.ToHref);
                }
                else if (xsdEl.SubstitutionGroup == "http://www.xbrl.org/2003/instance:item" && !xsdEl.IsAbstract)
                {
                    absLineItems.Add(dfa.ToHref);
                }
            }
            // The two extra axes are added only to allDims; typDims holds just the dimensions
            // found in the link.
            allDims.Add(consAxisId);
            allDims.Add(restatedAxisId);
            foreach (string absItm in absLineItems)
            {
                DefinitionElementDimension defEleDim = new DefinitionElementDimension();
                defEleDim.ElementHref = absItm;
                defEleDim.DimensionHrefs = allDims;
                defEleDim.TypedDimensionHrefs = typDims;
                defElDimList.Add(defEleDim);
            }
        }

        /// <summary>
        /// Maps each parent href to its child member hrefs below a dimension arc; the children of
        /// each direct child of the dimension go under the key "Total". For example, Dim→Dom→{M1,
        /// M2} and M1→{M1a} give "Total"→[M1, M2] and M1→[M1a]. A second direct child with members
        /// would repeat "Total", and Dictionary.Add rejects that with ArgumentException.
        /// </summary>
        public Dictionary<string, List<string>> GetParentChildDomainArcs(DefinitionArc dimensionDfArc)
        {
            Dictionary<string, List<string>> retlist = new Dictionary<string, List<string>>();
            foreach(DefinitionArc dfac in dimensionDfArc.Children)
            {
                FillParentChildDomainArcsRecursuve(dfac,ref retlist,"Total");
            }
            return retlist;
        }

        /// <summary>
        /// An arc with no children adds no entry; the recursion passes each child's href down as
        /// the key for its own children.
        /// </summary>
        private void FillParentChildDomainArcsRecursuve(DefinitionArc dfac, ref Dictionary<string, List<string>> retlist,string parentDom)
        {
            List<string> chlds = new List<string>();
            foreach (DefinitionArc dfa in dfac.Children)
            {
                chlds.Add(dfa.ToHref);
            }
            if (chlds.Count > 0)
                retlist.Add(parentDom, chlds);
            foreach (DefinitionArc dfa in dfac.Children)
            {
                FillParentChildDomainArcsRecursuve(dfa, ref retlist, dfa.ToHref);
            }
        }

        /// <summary>
        /// Finds the first definition link whose RoleUriPart() equals TypedDefaultAxis and returns
        /// the full hrefs of its distinct non-abstract item targets. The result is an empty list
        /// when there is no such link.
        /// </summary>
        public List<string> GetTypedAxisDefaultLineItems()
        {
            List<string> axisLinItmList = new List<string>();
            List<ExtendedLink> extLinks = GetExtendedLinks("http://www.xbrl.org/2003/role/definitionLinkbaseRef");
            foreach (ExtendedLink extLink in extLinks)
            {
                if (extLink.RoleUri.RoleUriPart() == TypedDefaultAxis)
                {
                    List<DefinitionArc> dfArcs = GetFlatDefinitionArcs(extLink.RoleUri, true);
                    foreach (DefinitionArc dfa in dfArcs)
                    {
                        XsdElement xsdEl = GetElementDetailByHref(dfa.ToHref);
                        if (xsdEl.SubstitutionGroup == "http://www.xbrl.org/2003/instance:item" && !xsdEl.IsAbstract)
                        {
                            axisLinItmList.Add(dfa.ToHref);
                        }
                    }
                    break;
                }
            }
            return axisLinItmList;
        }

        /// <summary>
        /// Resolves the href's file to a namespace, takes the first prefix key in prefNs that maps
        /// to that namespace, and joins it to the element name. A namespace missing from prefNs
        /// gives ":Name". Any exception, such as an href without '#' or an unknown element, makes
        /// the result null.
        /// </summary>
        public string GetQNameForHref(Dictionary<string, string> prefNs, string href)
        {
            try
            {
                string[] ar = href.Split(new char[] { '#' });
                string ns = string.Empty;
                foreach (XsdSchema xsd in _DTS.XsdSchemas)
                {
                    if (xsd.FileName == ar[0])
                    {
                        ns = xsd.TargetNamespace;
                        break;
                    }
                }
                string prefix = string.Empty;
                foreach (string pref in prefNs.Keys)
                {
                    if (prefNs[pref] == ns)
                    {
                        prefix = pref;
                        break;
                    }
                }
                XsdElement xsdEle = GetElementDetailByHref(href);
                return prefix + ":" + xsdEle.Name;
            }
            catch
            {
                return null;
            }
        }
        #endregion


        /// <summary>
        /// Accumulator for GetElementsForElrPart, replaced with a new list on each successful call.
        /// </summary>
        List<string> m_Lineitmes = null;
        /// <summary>
        /// Returns every ToHref in pre-order from the first presentation link whose RoleUriPart()
        /// equals elrPart, with repeats kept. Returns null when no link matches.
        /// </summary>
        public List<string> GetElementsForElrPart(string elrPart)
        {
            foreach (PresentationLinkbase pbm in _DTS.PresentationLinkbases)
            {
                foreach (PresentationLink pln in pbm.PresentationLinks)
                {
                    if (pln.Role.RoleUriPart()==elrPart)
                    {
                         m_Lineitmes = new List<string>();
                         GetPresentationLineItemsRecursive(pln.PresArcs);
                         return m_Lineitmes;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Pre-order walk: each arc is added before its children, so the list follows the on-screen
        /// presentation order.
        /// </summary>
        private void GetPresentationLineItemsRecursive(List<PresentationArc> list)
        {
            foreach (PresentationArc pac in list)
            {
                m_Lineitmes.Add(pac.ToHref);
                if (pac.Children != null && pac.Children.Count > 0)
                    GetPresentationLineItemsRecursive(pac.Children);
            }
        }

        #region All Role Refs

        /// <summary>
        /// Keeps the first RoleRef for each distinct RoleUri and Href pair across all label
        /// linkbases, then orders the result by RoleUri; the sort is stable, so refs with the same
        /// URI keep their discovery order.
        /// </summary>
        public List<RoleRef> GetAllUniqueLabelRoleRefs()
        {
            List<RoleRef> refLst = new List<RoleRef>();
            foreach (LabelLinkbase lbase in _DTS.LabelLinkbases)
            {
                foreach (RoleRef rf in lbase.RoleRefs)
                {
                    if (refLst.Find(p=>p.RoleUri==rf.RoleUri && p.Href==rf.Href) == null)
                        refLst.Add(rf);
                }
            }
            refLst = refLst.OrderBy(p => p.RoleUri).ToList<RoleRef>();
            return refLst;
        }

        #endregion
    }
    #endregion
}
