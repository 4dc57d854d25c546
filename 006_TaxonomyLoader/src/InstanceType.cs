using System;

namespace TaxonomyLoader
{
    /// <summary>
    ///Class Instance Type to Hold Instance Types with Namespace
    /// </summary>
    public static class InstanceType
    {

        /// <summary>
        /// The schema referencebase
        /// </summary>
        public const string schemaRefbase = "{http://www.xbrl.org/2003/linkbase}schemaRef";
    }
}
