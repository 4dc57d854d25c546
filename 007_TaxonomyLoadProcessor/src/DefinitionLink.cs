/*
 * Groups the definition arcs of one extended link under its role and title; the arc list starts
 * empty rather than null.
 */
using System.Collections.Generic;

namespace TaxonomyLoaderProcessor
{
    public class DefinitionLink
    {
        public string Role { get; set; }
        public string Title { get; set; }
        public List<DefinitionArc> DefArcs { get; set; }

        public DefinitionLink()
        {
            DefArcs = new List<DefinitionArc>();
        }
    }
}
