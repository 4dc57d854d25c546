/*
 * Holds a dimension href and a dictionary that maps each parent key to its list of children; the
 * dictionary starts empty.
 */
using System.Collections.Generic;

namespace TaxonomyLoader
{
    public class DefinitionDimensionDomainParCh
    {
        public string DimensionHref;
        public Dictionary<string, List<string>> ParentChildDomArcs;

        public DefinitionDimensionDomainParCh()
        {
            this.ParentChildDomArcs = new Dictionary<string, List<string>>();

        }

    }
}
