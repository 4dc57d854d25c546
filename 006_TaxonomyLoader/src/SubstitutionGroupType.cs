namespace TaxonomyLoader
{
    /// <summary>
    /// Substitution groups of elements, written as "namespace:localName" (e.g. "http://www.xbrl.org/2003/instance:item")
    /// </summary>
    public static class SubstitutionGroupType
    {
        /// <summary>
        /// The form "prefix:localName" of a substitution group, with the prefixes the extension schema declares
        /// ("http://xbrl.org/2005/xbrldt:hypercubeItem" gives "xbrldt:hypercubeItem")
        /// </summary>
        public static string GetPrefixItem(string substitutionGroup)
        {
            // Split at the last colon, because the namespace part has its own "http:" colon. Null,
            // empty, no colon or a colon at index 0 return the input unchanged.
            int colon = string.IsNullOrEmpty(substitutionGroup) ? -1 : substitutionGroup.LastIndexOf(':');
            if (colon <= 0)
                return substitutionGroup;
            return XbrlType.PrefixFor(substitutionGroup.Substring(0, colon)) + ":" + substitutionGroup.Substring(colon + 1);
        }
    }
}
