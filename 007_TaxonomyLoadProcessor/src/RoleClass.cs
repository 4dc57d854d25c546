/*
 * Groups string constants for XBRL attribute names, linkbase reference roles, an instance element
 * name and arc roles, so that readers and writers share the same literals.
 */
using System.Linq;

namespace TaxonomyLoaderProcessor
{
    /// <summary>
    /// Each qualified attribute has a local-name constant and a matching Ns constant, meant to be
    /// passed together, as in GetAttribute(href, hrefNs). The last four entries have no namespace
    /// partner.
    /// </summary>
    public static class AttributeName
    {
        public const string hrefNs = "http://www.w3.org/1999/xlink";
        public const string href = "href";
        public const string labelNs = "http://www.w3.org/1999/xlink";
        public const string label = "label";
        public const string periodTypeNs = "http://www.xbrl.org/2003/instance";
        public const string periodType = "periodType";
        public const string balanceNs = "http://www.xbrl.org/2003/instance";
        public const string balance = "balance";
        public const string typedDomainRefNs = "http://xbrl.org/2005/xbrldt";
        public const string typedDomainRef = "typedDomainRef";
        public const string arcroleNs = "http://www.w3.org/1999/xlink";
        public const string arcrole = "arcrole";
        public const string fromNs = "http://www.w3.org/1999/xlink";
        public const string from = "from";
        public const string toNs = "http://www.w3.org/1999/xlink";
        public const string to = "to";
        public const string titleNs = "http://www.w3.org/1999/xlink";
        public const string title = "title";
        public const string showNs = "http://www.w3.org/1999/xlink";
        public const string show = "show";
        public const string contextElementNs = "http://xbrl.org/2005/xbrldt";
        public const string contextElement = "contextElement";
        public const string closedNs = "http://xbrl.org/2005/xbrldt";
        public const string closed = "closed";
        public const string roleNs = "http://www.w3.org/1999/xlink";
        public const string role = "role";
        public const string contextId = "id";
        public const string identifierschema = "scheme";
        public const string expdimension = "dimension";
        /// <summary>
        /// This value is a prefixed name, not a local name, so it matches only lookups by qualified
        /// name.
        /// </summary>
        public const string schemahref = "xlink:href";
    }
    /// <summary>
    /// Four of these values are the roles RoleType.GetAppInfoString writes literally into
    /// linkbaseRef elements.
    /// </summary>
    public static class LinkbaseRole
    {
        public const string Label = "http://www.xbrl.org/2003/role/labelLinkbaseRef";
        public const string Presentation = "http://www.xbrl.org/2003/role/presentationLinkbaseRef";
        public const string Calculation = "http://www.xbrl.org/2003/role/calculationLinkbaseRef";
        public const string Definition = "http://www.xbrl.org/2003/role/definitionLinkbaseRef";
        public const string Reference = "http://www.xbrl.org/2003/role/referenceLinkbaseRef";

    }
    public static class InstanceType
    {
        /// <summary>
        /// The value has the form {namespace}localName. The concatenation of constants is folded at
        /// compile time, so this is still a const.
        /// </summary>
        public const string schemaRefbase = "{" + "http://www.xbrl.org/2003/linkbase" + "}" + "schemaRef";
    }
    public static class ArcRoleType
    {
        public const string Dom_Mem = "http://xbrl.org/int/dim/arcrole/domain-member";
        /// <summary>
        /// Hyc_All has the same value that ReadDefinitionLinkbase compares against before it reads
        /// contextElement.
        /// </summary>
        public const string Hyc_All = "http://xbrl.org/int/dim/arcrole/all";
        public const string Hyc_Dim = "http://xbrl.org/int/dim/arcrole/hypercube-dimension";
        public const string Dim_Def = "http://xbrl.org/int/dim/arcrole/dimension-default";
        public const string Dim_Dom = "http://xbrl.org/int/dim/arcrole/dimension-domain";
        public const string Par_Ch = "http://www.xbrl.org/2003/arcrole/parent-child";
        public const string Summ_It = "http://www.xbrl.org/2003/arcrole/summation-item";
        public const string Cnc_Lbl = "http://www.xbrl.org/2003/arcrole/concept-label";
    }
}
