/*
 * Pairs an element href with its dimension hrefs and its typed-dimension hrefs, kept apart; both
 * lists start empty.
 */
using System.Collections.Generic;

namespace TaxonomyLoader
{
    public class DefinitionElementDimension
    {
        public DefinitionElementDimension()
        {
            this.DimensionHrefs = new List<string>();
            this.TypedDimensionHrefs = new List<string>();
        }
        public string ElementHref;
        public List<string> DimensionHrefs;
        public List<string> TypedDimensionHrefs;
    }
}
