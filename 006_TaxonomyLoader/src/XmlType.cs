using System;

namespace TaxonomyLoader
{
    /// <summary>
    /// Class XML Type to Hold XML Types with Namespace
    /// </summary>
    public static class XmlType
    {
        /// <summary>
        /// date
        /// </summary>
        public const string Date = "http://www.w3.org/2001/XMLSchema:date";
    }

}
