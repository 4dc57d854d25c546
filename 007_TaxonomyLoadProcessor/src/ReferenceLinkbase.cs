/*
 * Data holders for reference linkbase content: an arc record with from, to, arcrole and order, and
 * reference lists tied to a file name or schema file.
 */
using System.Collections.Generic;

namespace TaxonomyLoaderProcessor
{
    public class ReferenceArc
    {
        public string ArcRole { get; set; }
        public string From { get; set; }
        public string To { get; set; }
        public double Order { get; set; }
    }
    public class ReferenceLinkbase
    {
        public string FileName { get; set; }
        public string SchemaFileName { get; set; }
        public List<Reference> References { get; set; }

    }
    public class ReferenceLinkbaseData
    {
        public string xsdFile { get; set; }
        public List<Reference> References { get; set; }
    }
}
