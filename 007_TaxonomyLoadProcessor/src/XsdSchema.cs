/*
 * Holds the content of one taxonomy schema: its imports, linkbase references, role types, element
 * declarations, and complex and simple types. It also carries the target namespace, prefix,
 * annotation documentation and file name.
 */
using System.Collections.Generic;

namespace TaxonomyLoaderProcessor
{
    public class XsdSchema
    {
        public List<TaxonomyLoaderProcessor.Import> Imports { get; set; }
        public List<TaxonomyLoaderProcessor.LinkbaseRef> LinkbaseRefs { get; set; }
        public List<TaxonomyLoaderProcessor.RoleType> RoleTypes { get; set; }
        public List<XsdElement> Elements { get; set; }
        public string TargetNamespace { get; set; }
        public string Prefix { get; set; }
        /// <summary>
        /// documentation into the annotation element
        /// </summary>
        public string Documentation { get; set; }
        public List<ComplexTypeSimpleContent> ComplexTypes { get; set; }
        /// <summary>
        /// simple types element
        /// </summary>
        public List<SimpleType> SimpleTypes { get; set; }
        public string FileName { get; set; }

        /// <summary>
        /// All six lists start empty, so they can be added to directly. TargetNamespace, Prefix,
        /// Documentation and FileName stay null until set.
        /// </summary>
        public XsdSchema()
        {
            Imports = new List<TaxonomyLoaderProcessor.Import>();
            LinkbaseRefs = new List<TaxonomyLoaderProcessor.LinkbaseRef>();
            RoleTypes = new List<TaxonomyLoaderProcessor.RoleType>();
            Elements = new List<XsdElement>();
            ComplexTypes = new List<TaxonomyLoaderProcessor.ComplexTypeSimpleContent>();
            SimpleTypes = new List<TaxonomyLoaderProcessor.SimpleType>();
        }
    }
}
