/*
 * Data shapes for schema types: tuple child trees, simple and complex types with restriction
 * facets, and custom item types.
 */
using System.Collections.Generic;

namespace TaxonomyLoaderProcessor
{
     /// <summary>
     /// Recursive through TupleChild, so tuples nested in tuples form a tree, and each node keeps
     /// the element that contains it.
     /// </summary>
     public class TupleChildData
    {
        public string Href { get; set; }
        public XsdElement ParentElement { get; set; }
        public List<TupleChildData> TupleChild { get; set; }
        public int? MinOccurs { get; set; }
        public int? MaxOccurs { get; set; }
    }

     public class SimpleType
     {
         public string Name { get; set; }
         public string Id { get; set; }
         public string Documentation { get; set; }
         public string BaseType { get; set; }
         public SimpleRestriction Restriction { get; set; }
     }

     public class ComplexTypeSimpleContent
     {
         public string Name { get; set; }
         public string Id { get; set; }
         public string Documentation { get; set; }
         public string BaseType { get; set; }
         public SimpleRestriction Restriction { get; set; }
     }
     /// <summary>
     /// Each facet is null when absent, and numeric facets are held as double.
     /// </summary>
     public class SimpleRestriction
     {
         public double? MinLength { get; set; }
         public double? MaxLength { get; set; }
         public double? Length { get; set; }
         public string Pattern { get; set; }
         public List<string> Enumerations { get; set; }
     }

     /// <summary>
     /// Carries the same facets as SimpleRestriction directly on itself, alongside the item type
     /// name and its base.
     /// </summary>
     public class CustomItemType
     {
         public string ItemTye { get; set; }
         public string BaseItemType { get; set; }
         public double? MinLength { get; set; }
         public double? MaxLength { get; set; }
         public double? Length { get; set; }
         public string Pattern { get; set; }
         public List<string> Enumerations { get; set; }
     }
    
}
