/*
 * Groups the calculation arcs of one extended link under its role and title; the arc list starts
 * empty rather than null.
 */
using System.Collections.Generic;

namespace TaxonomyLoaderProcessor
{
    public class CalculationLink
    {
        public string Role { get; set; }
        public string Title { get; set; }
        public List<CalculationArc> CalcArcs { get; set; }

        public CalculationLink()
        {
            CalcArcs = new List<CalculationArc>();
        }
    }
}
