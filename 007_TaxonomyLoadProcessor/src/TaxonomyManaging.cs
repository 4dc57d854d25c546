/*
 * Answers queries against a loaded taxonomy model held in the static _DTS field: schema files and
 * their elements, role types and imports, plus the label, reference, presentation, calculation and
 * definition linkbases. Most lookups are linear scans over _DTS collections keyed by an href of
 * the form "file#id", which is built as FileName + "#" + Id by GetHrefByPrefixName, GetHrefById
 * and the GetAll...Elements methods and split back on '#' by the ByHref lookups. Label lookups
 * filter on the shared static language code. Arc trees are searched depth-first by private
 * recursive helpers that return the first match. _DTS must be assigned before any instance method
 * runs, and because all state is static every instance sees the same model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using _XRL = System.Xml.Linq;
using System.Xml;

namespace TaxonomyLoaderProcessor
{
    /// <summary>
    /// Holds no instance state; every method reads the static fields below, so any number of
    /// instances can be created and they all query the same model.
    /// </summary>
    public class TaxonomyManaging
    {
        /// <summary>
        /// Shared taxonomy model that every method dereferences, so it must be assigned before any
        /// query or the first access throws a NullReferenceException.
        /// </summary>
        public static DTS _DTS = null;
        public static List<InstanceData> _Instances = null;
        /// <summary>
        /// Compared with LabelArc.Language in GetLabelArcs, the non-schema branch of GetLabelValue
        /// and GetLabelValue_old. Being static, a change here affects every instance at once.
        /// </summary>
        public static string language = "en";

        /// <summary>
        /// With hasElementsOnly false, every schema's file name is returned. With true, only
        /// schemas whose Elements list is non-null and non-empty are kept.
        /// </summary>
        public List<string> GetSchemaFileNames(bool hasElementsOnly)
        {
            List<string> sc_files = new List<string>();
            foreach (XsdSchema xsd in _DTS.XsdSchemas)
            {
                // && binds tighter than ||, so this reads as !hasElementsOnly || (Elements != null
                // && Count > 0), and the null check short-circuits before Count is read.
                if (!hasElementsOnly || xsd.Elements != null && xsd.Elements.Count > 0)
                {
                    sc_files.Add(xsd.FileName);
                }
            }
            // Uses the default culture-sensitive string comparer, so callers get names in
            // alphabetical order rather than load order.
            sc_files.Sort();
            return sc_files;
        }

        /// <summary>
        /// An empty schemaName collects the elements of every schema. A non-empty name takes only
        /// the first schema with that exact file name and stops; an unknown name gives an empty
        /// list. The result is ordered by element Name.
        /// </summary>
        public List<XsdElement> GetSchemaElements(string schemaName)
        {
            List<XsdElement> els = new List<XsdElement>();
            foreach (XsdSchema xsd in _DTS.XsdSchemas)
            {
                if (schemaName != "" && xsd.FileName == schemaName)
                {
                    els.AddRange(xsd.Elements);
                    break;
                }
                else if (schemaName == "")
                {
                    els.AddRange(xsd.Elements);
                }
            }
            return (from xsdel in els orderby xsdel.Name ascending select xsdel).ToList<XsdElement>();
        }

        /// <summary>
        /// Despite the name, returns the element itself. It looks in each schema whose target
        /// namespace equals trgtNs (several may share one) and returns the first element with that
        /// local name, or null.
        /// </summary>
        public XsdElement GetHrefByPrefixNameForTuple(string trgtNs, string name)
        {
            foreach (XsdSchema xsd in _DTS.XsdSchemas)
            {
                if (trgtNs == xsd.TargetNamespace)
                {
                    foreach (XsdElement xel in xsd.Elements)
                    {
                        if (xel.Name == name)
                            return xel;
                    }
                }
            }
            return null;
        }

        public XsdElement GetElementDetailByHref(string elHref)
        {
            // For "a.xsd#x_Foo", hrf[0] is "a.xsd" and hrf[1] is "x_Foo". hrf[1] is read only
            // after a file name matches, so an href without '#' only fails when its whole text
            // equals a schema file name.
            string[] hrf = elHref.Split('#');
            foreach (XsdSchema xsd in _DTS.XsdSchemas)
            {
                if (xsd.FileName == hrf[0])
                {
                    foreach (XsdElement xel in xsd.Elements)
                    {
                        if (xel.Id == hrf[1])
                        {
                            return xel;
                        }
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Same search as the overload above, but also reports the owning schema's target namespace
        /// through ns. On a miss it returns null and leaves ns as the caller passed it.
        /// </summary>
        public XsdElement GetElementDetailByHref(string elHref, ref string ns)
        {
            string[] hrf = elHref.Split('#');
            foreach (XsdSchema xsd in _DTS.XsdSchemas)
            {
                if (xsd.FileName == hrf[0])
                {
                    foreach (XsdElement xel in xsd.Elements)
                    {
                        if (xel.Id == hrf[1])
                        {
                            ns = xsd.TargetNamespace;
                            return xel;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Inverse of GetElementDetailByHref: builds "file#id" for an element found by namespace
        /// and local name. Returns "" on a miss rather than null, which callers such as
        /// SetIdAndHrefForTupleInstance store as is.
        /// </summary>
        public string GetHrefByPrefixName(string trgtNs, string name)
        {
            foreach (XsdSchema xsd in _DTS.XsdSchemas)
            {
                if (trgtNs == xsd.TargetNamespace)
                {
                    foreach (XsdElement xel in xsd.Elements)
                    {
                        if (xel.Name == name)
                            return xsd.FileName + "#" + xel.Id;
                    }
                }
            }
            return "";
        }
        /// <summary>
        /// Picks the reference linkbase whose xsdFile equals the file part of elHref, then compares
        /// only the id part after the first '#' in each Reference.Hrefs. Returns the RfNode of the
        /// first match, or null.
        /// </summary>
        public ReferenceNode GetReferenceDetailByHref(string elHref)
        {
            string[] hrf = elHref.Split('#');
            foreach (ReferenceLinkbaseData reflbd in _DTS.ReferenceLinkbaseData)
            {
                if (reflbd.xsdFile == hrf[0])
                {
                    foreach (Reference refn in reflbd.References)
                    {
                        // Indexing [1] requires every scanned Hrefs value to contain '#';
                        // otherwise an IndexOutOfRangeException escapes to the caller.
                        if (refn.Hrefs.Split('#')[1].ToString() == hrf[1])
                            return refn.RfNode;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the file name of each label linkbase, sorted alphabetically.
        /// </summary>
        public List<string> GetLabelFileNames()
        {
            List<string> lblfl = new List<string>();
            foreach (LabelLinkbase lbllks in _DTS.LabelLinkbases)
            {
                lblfl.Add(lbllks.FileName);
            }
            lblfl.Sort();
            return lblfl;
        }

        /// <summary>
        /// Each string argument acts as an optional filter: "" turns it off. The language filter
        /// always applies. Example: GetLabelArcs("", href, "") returns arcs from href with any role
        /// in the current language across all label files.
        /// </summary>
        public List<LabelArc> GetLabelArcs(string flnm, string href, string labelRole)
        {
            List<LabelArc> labelarcs = new List<LabelArc>();
            bool flt1 = (flnm != "");
            bool flt2 = (href != "");
            bool flt3 = (labelRole != "");
            foreach (LabelLinkbase lbllink in _DTS.LabelLinkbases)
            {
                // Equivalent to !flt1 || FileName == flnm; the same pattern is used for flt2 and
                // flt3 below.
                if (!flt1 || (flt1 && lbllink.FileName == flnm))
                {
                    foreach (LabelLink lblk in lbllink.LabelLinks)
                    {
                        foreach (LabelArc lblarc in lblk.LabArcs)
                        {
                            if (lblarc.Language == language)
                            {
                                if ((!flt2 || (flt2 && lblarc.FromHref == href)) &&
                                    ((!flt3 || (flt3 && lblarc.Role == labelRole))))
                                {
                                    labelarcs.Add(lblarc);
                                }
                            }
                        }
                    }
                }
            }
            return labelarcs;
        }


        /// <summary>
        /// Resolves a display label for href, falling back to href itself when nothing matches or
        /// any exception is thrown. In "Schema View" the caller passes a bare id; language and role
        /// are ignored and the first arc in any label data whose FromHref fragment equals it wins.
        /// In any other view, the file part of href selects the label data, and FromHref, language
        /// and role must all match exactly.
        /// </summary>
        public string GetLabelValue(string href, string labelRole, string view)
        {
            try
            {
                // Split always yields at least one part, so [0] is safe. A null href throws here
                // and is swallowed, and the method then returns null.
                string schfl = href.Split('#')[0].ToString();
                if (view == "Schema View")
                {
                    foreach (LabelLinkbaseData lbld in _DTS.LabelLinkbaseData)
                    {
                        foreach (LabelArc mlblarc in lbld.LabelArcs)
                        {
                            // Strips everything up to the last '#': "a.xsd#x_Foo" becomes "x_Foo".
                            // With no '#', LastIndexOf gives -1, Remove(0, 0) keeps the whole
                            // string, and the comparison uses the full FromHref.
                            if (href == mlblarc.FromHref.Remove(0, mlblarc.FromHref.LastIndexOf("#") + 1))
                            {
                                return mlblarc.LabelValue;
                            }
                        }
                    }
                }
                else
                {
                    foreach (LabelLinkbaseData lbld in _DTS.LabelLinkbaseData)
                    {
                        if (schfl == lbld.xsdFileName)
                        {
                            foreach (LabelArc mlblarc in lbld.LabelArcs)
                            {
                                if (mlblarc.Language == language && mlblarc.FromHref == href && mlblarc.Role == labelRole)
                                {
                                    return mlblarc.LabelValue;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {}
            return href;
        }

        /// <summary>
        /// Older form of the lookup: scans every LabelLinkbase's arcs rather than
        /// LabelLinkbaseData, with no file filter. It needs an exact href, language and role, and
        /// returns href on a miss.
        /// </summary>
        public string GetLabelValue_old(string href, string labelRole)
        {
            foreach (LabelLinkbase lbllink in _DTS.LabelLinkbases)
            {
                foreach (LabelLink lblk in lbllink.LabelLinks)
                {
                    foreach (LabelArc lblarc in lblk.LabArcs)
                    {
                        if (lblarc.Language == language && lblarc.FromHref == href && lblarc.Role == labelRole)
                        {
                            return lblarc.LabelValue;
                        }
                    }
                }
            }
            return href;
        }

        /// <summary>
        /// type selects presentation, calculation or definition links by their linkbaseRef role
        /// URI; "" means all three and any other value gives an empty list. Each link becomes a
        /// RoleUri/Title pair, deduplicated by RoleUri with the first occurrence kept. With type ""
        /// the presentation title therefore wins over calculation and definition titles for the
        /// same role. The result is sorted by Title.
        /// </summary>
        public List<ExtendedLink> GetExtendedLinks(string type)
        {
            List<ExtendedLink> extlinks = new List<ExtendedLink>();
            if (type == "http://www.xbrl.org/2003/role/presentationLinkbaseRef" || type == "")
            {
                foreach (PresentationLinkbase lbas in _DTS.PresentationLinkbases)
                {
                    foreach (PresentationLink extln in lbas.PresentationLinks)
                    {
                        ExtendedLink tmp = new ExtendedLink();
                        tmp.RoleUri = extln.Role;
                        // When the link has no title, its RoleRef is found by role URI and its
                        // Href is resolved to the roleType Definition in the schemas. If either
                        // step fails, the last path segment of the role URI is used instead.
                        if (extln.Title == null )
                        {
                            RoleRef rle = lbas.Roles.Find(p => p.RoleUri == extln.Role);
                            string itmpt = null;
                            if (rle != null)
                            {
                                itmpt = GetExtendedLinkDefinitionByHref(rle.Href);
                            }
                            if (itmpt == null)
                            {
                                string tp = extln.Role;
                                tmp.Title = tp.Substring(tp.LastIndexOf('/') + 1);
                            }
                            else
                            {
                                tmp.Title = itmpt;
                            }
                        }
                        else
                        {
                            tmp.Title = extln.Title;
                        }
                        // Checks against titles already gathered from every linkbase kind, not
                        // just the current one, so a role shared between kinds appears only once.
                        if (extlinks.Find(p => p.RoleUri == tmp.RoleUri) == null)
                        {
                            extlinks.Add(tmp);
                        }
                    }
                }
            }
            if (type == "http://www.xbrl.org/2003/role/calculationLinkbaseRef" || type == "")
            {
                foreach (CalculationLinkbase cbas in _DTS.CalculationLinkbases)
                {
                    foreach (CalculationLink extln in cbas.CalculationLinks)
                    {
                        ExtendedLink tmp = new ExtendedLink();
                        tmp.RoleUri = extln.Role;
                        if (extln.Title == null)
                        {
                            RoleRef rle = cbas.Roles.Find(p => p.RoleUri == extln.Role);
                            string itmpt = null;
                            if (rle != null)
                            {
                                itmpt = GetExtendedLinkDefinitionByHref(rle.Href);
                            }
                            if (itmpt == null)
                            {
                                string tp = extln.Role;
                                tmp.Title = tp.Substring(tp.LastIndexOf('/') + 1);
                            }
                            else
                            {
                                tmp.Title = itmpt;
                            }
                        }
                        else
                        {
                            tmp.Title = extln.Title;
                        }
                        if (extlinks.Find(p => p.RoleUri == tmp.RoleUri) == null)
                        {
                            extlinks.Add(tmp);
                        }
                    }
                }
            }
            if (type == "http://www.xbrl.org/2003/role/definitionLinkbaseRef" || type == "")
            {
                foreach (DefinitionLinkbase dbas in _DTS.DefinitionLinkbases)
                {
                    foreach (DefinitionLink extln in dbas.DefinitionLinks)
                    {
                        ExtendedLink tmp = new ExtendedLink();
                        tmp.RoleUri = extln.Role;
                        if (extln.Title == null)
                        {
                            RoleRef rle = dbas.Roles.Find(p => p.RoleUri == extln.Role);
                            string itmpt = null;
                            if (rle != null)
                            {
                                itmpt = GetExtendedLinkDefinitionByHref(rle.Href);
                            }
                            if (itmpt == null)
                            {
                                string tp = extln.Role;
                                tmp.Title = tp.Substring(tp.LastIndexOf('/') + 1);
                            }
                            else
                            {
                                tmp.Title = itmpt;
                            }
                        }
                        else
                        {
                            tmp.Title = extln.Title;
                        }
                        if (extlinks.Find(p => p.RoleUri == tmp.RoleUri) == null)
                        {
                            extlinks.Add(tmp);
                        }
                    }
                }
            }
            return (from extlink in extlinks orderby extlink.Title ascending select extlink).ToList<ExtendedLink>();
        }

        /// <summary>
        /// Plain pair returned by GetExtendedLinks for display: the link's role URI and its
        /// resolved title.
        /// </summary>
        public class ExtendedLink
        {
            public string RoleUri { get; set; }
            public string Title { get; set; }
        }

        /// <summary>
        /// Resolves a "file#id" roleType reference to its Definition text. Returns null when the
        /// file or id is not found, which GetExtendedLinks uses to fall back to the URI segment.
        /// </summary>
        private string GetExtendedLinkDefinitionByHref(string href)
        {
            string[] hrf = href.Split('#');
            foreach (XsdSchema xsd in _DTS.XsdSchemas)
            {
                if (xsd.FileName == hrf[0])
                {
                    foreach (RoleType rlt in xsd.RoleTypes)
                    {
                        if (rlt.Id == hrf[1])
                        {
                            return rlt.Definition;
                        }
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Looks up a roleType by role URI within one named schema file and returns its Definition,
        /// or null.
        /// </summary>
        private string GetExtendedLinkDefinition(string schFilNam, string extLinkRole)
        {
            foreach (XsdSchema xsd in _DTS.XsdSchemas)
            {
                if (xsd.FileName == schFilNam)
                {
                    foreach (RoleType rlt in xsd.RoleTypes)
                    {
                        if (rlt.RoleUri == extLinkRole)
                        {
                            return rlt.Definition;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Gathers the distinct arcrole URIs declared across all definition linkbases, in
        /// first-seen order without sorting. Contains is a linear check, so duplicates are dropped
        /// at insertion time.
        /// </summary>
        public List<string> GetDefArcRoles()
        {
            List<string> defarcroles = new List<string>();
            foreach (DefinitionLinkbase df in _DTS.DefinitionLinkbases)
            {
                foreach (ArcRoleRef arcr in df.ArcRoles)
                {
                    if (!defarcroles.Contains(arcr.ArcroleURI))
                    {
                        defarcroles.Add(arcr.ArcroleURI);
                    }
                }
            }
            return defarcroles;
        }

        /// <summary>
        /// Returns the top-level arc list of the first presentation link whose role equals prsLink,
        /// or null if no link has that role.
        /// </summary>
        public List<PresentationArc> GetPresentationArcs(string prsLink)
        {
            foreach (PresentationLinkbase pl in _DTS.PresentationLinkbases)
            {
                foreach (PresentationLink prl in pl.PresentationLinks)
                {
                    if (prl.Role == prsLink)
                    {
                        return prl.PresArcs;
                    }
                }
            }
            return null;
        }

        public List<CalculationArc> GetCalculationArcs(string calLink)
        {
            foreach (CalculationLinkbase cl in _DTS.CalculationLinkbases)
            {
                foreach (CalculationLink clk in cl.CalculationLinks)
                {
                    if (clk.Role == calLink)
                    {
                        return clk.CalcArcs;
                    }
                }
            }
            return null;
        }

        public List<DefinitionArc> GetDefinitionArcs(string dfLink)
        {
            foreach (DefinitionLinkbase dfl in _DTS.DefinitionLinkbases)
            {
                foreach (DefinitionLink dlk in dfl.DefinitionLinks)
                {
                    if (dlk.Role == dfLink)
                    {
                        return dlk.DefArcs;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Finds the children of the arc whose ToHref is fromel and whose PreferredLabel is
        /// labelRole, searching each root depth-first in list order. A matching arc with an empty
        /// Children list still counts as found and stops the search with an empty list. A null
        /// result means either the link or the arc was not found.
        /// </summary>
        public List<PresentationArc> GetPresentationArcs(string prslink, string fromel, string labelRole)
        {
            List<PresentationArc> prslinkarcs = GetPresentationArcs(prslink);
            if (prslinkarcs == null)
                return null;
            List<PresentationArc> arcs = null;
            foreach (PresentationArc prac in prslinkarcs)
            {
                arcs = FindPrsArcsRecursive(prac, fromel, labelRole);
                if (arcs != null)
                    return arcs;
            }
            return null;
        }

        private List<PresentationArc> FindPrsArcsRecursive(PresentationArc prac, string fromel, string labelRole)
        {
            // Both values must match exactly, so a null PreferredLabel only matches a null
            // labelRole, not "".
            if (prac.ToHref == fromel && prac.PreferredLabel == labelRole)
            {
                return prac.Children;
            }
            else
            {
                List<PresentationArc> arcs = null;
                foreach (PresentationArc mprac in prac.Children)
                {
                    arcs = FindPrsArcsRecursive(mprac, fromel,labelRole);
                    if (arcs != null)
                        return arcs;
                }
                return null;
            }
        }

        /// <summary>
        /// Calculation counterpart of the presentation search above, matching only on ToHref. It
        /// returns the children of the first arc pointing at fromHref in depth-first order, or
        /// null.
        /// </summary>
        public List<CalculationArc> GetCalculationArcs(string extLink, string fromHref)
        {
            List<CalculationArc> callinkarcs = GetCalculationArcs(extLink);
            if (callinkarcs == null)
                return null;
            List<CalculationArc> arcs = null;
            foreach (CalculationArc cac in callinkarcs)
            {
                arcs = FindCalArcsRecursive(cac, fromHref);
                if (arcs != null)
                    return arcs;
            }
            return null;
        }

        private List<CalculationArc> FindCalArcsRecursive(CalculationArc cac, string fromel)
        {
            if (cac.ToHref == fromel)
            {
                return cac.Children;
            }
            else
            {
                List<CalculationArc> cas = null;
                foreach (CalculationArc mcac in cac.Children)
                {
                    cas = FindCalArcsRecursive(mcac, fromel);
                    if (cas != null)
                        return cas;
                }
                return null;
            }
        }

        /// <summary>
        /// Maps prefixes to target namespaces in two passes. Pass one takes only schemas with
        /// elements, and a repeated prefix gets "_" plus the current dictionary size appended:
        /// prefixes "a", "b", "a" give keys "a", "b", "a_2". Pass two visits every schema, skips a
        /// prefix already mapped to the same namespace, and adds new prefixes or suffixed keys for
        /// conflicting namespaces.
        /// </summary>
        public Dictionary<string, string> GetAllPrefixNamespaces()
        {
            Dictionary<string, string> prfNsList = new Dictionary<string, string>();
            foreach (XsdSchema xsd1 in _DTS.XsdSchemas)
            {
                if (xsd1.Elements.Count > 0)
                {
                    if (prfNsList.ContainsKey(xsd1.Prefix))
                    {
                        prfNsList.Add((xsd1.Prefix + "_" + prfNsList.Count.ToString()), xsd1.TargetNamespace);
                    }
                    else
                    {
                        prfNsList.Add(xsd1.Prefix, xsd1.TargetNamespace);
                    }
                }
            }
            foreach (XsdSchema xsd2 in _DTS.XsdSchemas)
            {
                if (prfNsList.ContainsKey(xsd2.Prefix))
                {
                    if (prfNsList[xsd2.Prefix] != xsd2.TargetNamespace)
                    {
                        prfNsList.Add((xsd2.Prefix + "_" + prfNsList.Count.ToString()), xsd2.TargetNamespace);
                    }
                }
                else
                {
                    prfNsList.Add(xsd2.Prefix, xsd2.TargetNamespace);
                }
            }            
            return prfNsList;
        }

        /// <summary>
        /// Selects abstract elements whose substitution group, stored as namespace + ":" + local
        /// name, is the XBRL item group. Returns their "file#id" hrefs sorted alphabetically.
        /// </summary>
        public List<string> GetAllAbstractPrimaryElements()
        {
            List<string> primaryAbstract = new List<string>();
            foreach (XsdSchema xsd in _DTS.XsdSchemas)
            {
                foreach(XsdElement el in xsd.Elements)
                {
                    if (el.IsAbstract && el.SubstitutionGroup == "http://www.xbrl.org/2003/instance:item")
                    {
                        primaryAbstract.Add(xsd.FileName + "#" + el.Id);
                    }
                }
            }
            primaryAbstract.Sort();
            return primaryAbstract;
        }
        /// <summary>
        /// Returns sorted "file#id" hrefs of every element in the XBRL dimensions hypercubeItem
        /// substitution group.
        /// </summary>
        public List<string> GetAllHypercubeElements()
        {
            List<string> hypercubes = new List<string>();
            foreach (XsdSchema xsd in _DTS.XsdSchemas)
            {
                foreach (XsdElement el in xsd.Elements)
                {
                    if (el.SubstitutionGroup == "http://xbrl.org/2005/xbrldt:hypercubeItem")
                    {
                        hypercubes.Add(xsd.FileName + "#" + el.Id);
                    }
                }
            }
            hypercubes.Sort();
            return hypercubes;
        }

        /// <summary>
        /// Returns sorted "file#id" hrefs of every element in the XBRL dimensions dimensionItem
        /// substitution group.
        /// </summary>
        public List<string> GetAllDimensionElements()
        {
            List<string> dimensions = new List<string>();
            foreach (XsdSchema xsd in _DTS.XsdSchemas)
            {
                foreach (XsdElement el in xsd.Elements)
                {
                    if (el.SubstitutionGroup == "http://xbrl.org/2005/xbrldt:dimensionItem")
                    {
                        dimensions.Add(xsd.FileName + "#" + el.Id);
                    }
                }
            }
            dimensions.Sort();
            return dimensions;
        }

        /// <summary>
        /// Searches every definition link's arc trees for the first "all" arc pointing at
        /// hypercube_ref and returns its ContextElement. A matching arc whose ContextElement is
        /// null does not stop the search, because null is also the not-found signal.
        /// </summary>
        public string GetContextElementForHypercubeByHref(string hypercube_ref)
        {
            foreach (DefinitionLinkbase bas in _DTS.DefinitionLinkbases)
            {
                foreach (DefinitionLink trl in bas.DefinitionLinks)
                {
                    foreach (DefinitionArc oar in trl.DefArcs)
                    {
                        string cle = GetContextElementForHypercubeByHrefRecursive(oar, hypercube_ref);
                        if (cle != null)
                            return cle;
                    }
                }
            }
            return null;
        }

        private string GetContextElementForHypercubeByHrefRecursive(DefinitionArc dfArc, string hypercube_ref)
        {
            if (dfArc.ArcRole == "http://xbrl.org/int/dim/arcrole/all" && dfArc.ToHref == hypercube_ref)
            {
                return dfArc.ContextElement;
            }
            else
            {
                // Arcs with null Children are treated as leaves here.
                if(dfArc.Children != null)
                {
                    foreach (DefinitionArc chdr in dfArc.Children)
                    {
                        string cle = GetContextElementForHypercubeByHrefRecursive(chdr, hypercube_ref);
                        if (cle != null)
                            return cle;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Counterpart of GetAllAbstractPrimaryElements: non-abstract items in the XBRL item group,
        /// as sorted "file#id" hrefs.
        /// </summary>
        public List<string> GetAllPrimaryElements()
        {
            List<string> primary = new List<string>();
            foreach (XsdSchema xsd in _DTS.XsdSchemas)
            {
                foreach(XsdElement el in xsd.Elements)
                {
                    if (!el.IsAbstract && el.SubstitutionGroup == "http://www.xbrl.org/2003/instance:item")
                    {
                        primary.Add(xsd.FileName + "#" + el.Id);
                    }
                }
            }
            primary.Sort();
            return primary;
        }

        /// <summary>
        /// Returns the ToHref of the first dimension-domain or dimension-default arc leaving
        /// DimHref, in depth-first order across all definition links. Whichever of the two arc
        /// kinds is reached first wins, and null means neither exists.
        /// </summary>
        public string GetAbstractDomainForDimension(string DimHref)
        {
            foreach (DefinitionLinkbase bas in _DTS.DefinitionLinkbases)
            {
                foreach (DefinitionLink trl in bas.DefinitionLinks)
                {
                    foreach (DefinitionArc oar in trl.DefArcs)
                    {
                        string adm = GetAbstractDomainForDimensionRecursive(oar, DimHref);
                        if (adm != null)
                            return adm;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The current arc is tested before its children, so a match higher in the tree takes
        /// precedence over one deeper down.
        /// </summary>
        private string GetAbstractDomainForDimensionRecursive(DefinitionArc dfArc, string DimHref)
        {
            if (dfArc.ArcRole == "http://xbrl.org/int/dim/arcrole/dimension-domain" ||
                dfArc.ArcRole == "http://xbrl.org/int/dim/arcrole/dimension-default")
            {
                if (dfArc.FromHref == DimHref)
                {
                    return dfArc.ToHref;
                }
            }
            foreach (DefinitionArc chdr in dfArc.Children)
            {
                string adm = GetAbstractDomainForDimensionRecursive(chdr, DimHref);
                if (adm != null)
                    return adm;
            }
            return null;
        }

        public List<Import> GetImportsForEntryPoint()
        {
            // Takes the last segment after '/' and then after '\', so mixed separators work:
            // "C:\tax/entry\main.xsd" gives "entry\main.xsd" and then "main.xsd". The result is
            // compared with the bare schema file names, and null is returned when none matches.
            string fname = _DTS.EntryPath.Split(new char[] { '/' })[_DTS.EntryPath.Split(new char[] { '/' }).Length - 1];
            fname = fname.Split(new char[] { '\\' })[fname.Split(new char[] { '\\' }).Length - 1];
            foreach (XsdSchema xsdle in _DTS.XsdSchemas)
            {
                if (fname == xsdle.FileName)
                {
                    return xsdle.Imports;
                }
            }
            return null;
        }

        public List<Import> GetImportsForEntryPointWithoutRoles()
        {
            string fname = _DTS.EntryPath.Split(new char[] { '/' })[_DTS.EntryPath.Split(new char[] { '/' }).Length - 1];
            fname = fname.Split(new char[] { '\\' })[fname.Split(new char[] { '\\' }).Length - 1];
            foreach (XsdSchema xsdle in _DTS.XsdSchemas)
            {
                if (fname == xsdle.FileName)
                {
                    // The imports are copied into a new list so that removing items below leaves
                    // the schema's own Imports collection unchanged.
                    Import[] tmpimp = new Import[xsdle.Imports.Count];    //temporary import array
                    xsdle.Imports.CopyTo(tmpimp);   
                    List<Import> lstImp = tmpimp.ToList<Import>();  //temporary import list
                    for (int i=0; i<lstImp.Count;i++)
                    {
                        string impchld = lstImp[i].ImpSchLoc;
                        impchld = impchld.Split(new char[] { '/' })[impchld.Split(new char[] { '/' }).Length - 1];
                        impchld = impchld.Split(new char[] { '\\' })[impchld.Split(new char[] { '\\' }).Length - 1];
                        // Drops any import whose schema location file name contains "roles" as a
                        // case-sensitive substring.
                        if (impchld.Contains("roles"))
                        {
                            lstImp.RemoveAt(i);
                            // After RemoveAt the next item shifts into index i, so stepping back
                            // keeps it from being skipped.
                            i--;
                        }
                    }
                    return lstImp;
                }
            }
            return null;
        }

        /// <summary>
        /// Matches only the id after '#' against each tuple's parent element id and ignores the
        /// file part. An href without '#' throws IndexOutOfRangeException before any comparison.
        /// </summary>
        public TupleChildData GetTupleChildDataByHref(string href)
        {
            string tupletagid = href.Split('#')[1];
            foreach (TupleChildData tcd in _DTS.TplData)
            {
                if (tcd.ParentElement.Id == tupletagid)
                {
                    return tcd;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the file name of the first schema declaring eleNs as its target namespace, or ""
        /// when none does.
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
        /// Numbers tuples hierarchically: a top-level tuple with parentTupleId "" and tupleNo 3
        /// gets "3", and its child tuples get "3.1", "3.2" and so on, numbered from 1 in list
        /// order. The hrefs of the tuple and its direct child elements are resolved through
        /// GetHrefByPrefixName, so unresolved ones become "". Nested child elements are handled by
        /// the recursive call.
        /// </summary>
        public void SetIdAndHrefForTupleInstance(TupleInstance ti, int tupleNo, string parentTupleId)
        {
            if (parentTupleId == "")
            {
                ti.TupleId = tupleNo.ToString();
            }
            else
            {
                ti.TupleId = parentTupleId + "." + tupleNo.ToString();
            }
            ti.ElementHref = this.GetHrefByPrefixName(ti.ElementNs, ti.Element);
            foreach (InstanceElement chie in ti.ChildElements)
            {
                chie.ElementHref = this.GetHrefByPrefixName(chie.ElementNs, chie.Element);
            }
            int i = 1;
            foreach (TupleInstance chti in ti.ChildTuples)
            {
                SetIdAndHrefForTupleInstance(chti, i, ti.TupleId);
                i += 1;
            }
        }

        /// <summary>
        /// Collects the role types of every schema in _DTS, in schema order, not only those of the
        /// entry-point schema.
        /// </summary>
        public List<RoleType> GetRoleTypesFromEntryPoint()
        {
            List<RoleType> rls = new List<RoleType>();
            foreach (XsdSchema xsd in _DTS.XsdSchemas)
            {
                foreach (RoleType rl in xsd.RoleTypes)
                {
                    rls.Add(rl);
                }
            }
            return rls;
        }

        /// <summary>
        /// Returns the first element with this id across all schemas in load order, or null. Ids
        /// repeated in different files resolve to the earliest schema.
        /// </summary>
        public XsdElement GetXsdElementById(string elId)
        {
            foreach (XsdSchema xsd in _DTS.XsdSchemas)
            {
                foreach (XsdElement el in xsd.Elements)
                {
                    if (el.Id == elId)
                        return el;
                }
            }
            return null;
        }

        /// <summary>
        /// Same search as GetXsdElementById but returns the "file#id" href, or null rather than ""
        /// on a miss.
        /// </summary>
        public string GetHrefById(string elId)
        {
            foreach (XsdSchema xsd in _DTS.XsdSchemas)
            {
                foreach (XsdElement el in xsd.Elements)
                {
                    if (el.Id == elId)
                        return xsd.FileName + "#" + el.Id;
                }
            }
            return null;
        }


        /// <summary>
        /// Takes the fragment after the last '#' (the whole string if there is none) and returns it
        /// when some element has that id, otherwise null. In effect it is an existence check that
        /// echoes the id.
        /// </summary>
        public string getTagID(string href)
        {
            foreach (XsdSchema xsd in _DTS.XsdSchemas)
            {
                foreach (XsdElement el in xsd.Elements)
                {
                    if (el.Id == href.Substring(href.LastIndexOf("#") + 1))
                        return el.Id;
                }
            }
            return null;
        }

        /// <summary>
        /// Compares each element's Name with the whole argument, with no '#' splitting, and returns
        /// that name when present or null otherwise.
        /// </summary>
        public string getTagName(string href)
        {
            foreach (XsdSchema xsd in _DTS.XsdSchemas)
            {
                foreach (XsdElement el in xsd.Elements)
                {
                    if (el.Name == href)
                        return el.Name;
                }
            }
            return null;
        }
    }
}
