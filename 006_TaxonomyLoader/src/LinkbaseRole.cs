using System;

namespace TaxonomyLoader
{
    /// <summary>
    /// Class Linkbase Role to Hold Linkbase Type XBRL elements with Namespace
    /// </summary>
    public static class LinkbaseRole
    {
        /// <summary>
        /// Label
        /// </summary>
        public const string Label = "http://www.xbrl.org/2003/role/labelLinkbaseRef";

        /// <summary>
        /// Presentation
        /// </summary>
        public const string Presentation = "http://www.xbrl.org/2003/role/presentationLinkbaseRef";

        /// <summary>
        /// Calculation
        /// </summary>
        public const string Calculation = "http://www.xbrl.org/2003/role/calculationLinkbaseRef";

        /// <summary>
        /// Definition
        /// </summary>
        public const string Definition = "http://www.xbrl.org/2003/role/definitionLinkbaseRef";

        /// <summary>
        /// Reference link
        /// </summary>
        public const string Reference = "http://www.xbrl.org/2003/role/referenceLinkbaseRef";

    }
}
