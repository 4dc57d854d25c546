/*
 * A serializable record of one calculation link: its role, its title and its arcs.
 */
using System;
using System.Collections.Generic;

namespace TaxonomyLoader
{
    [Serializable]
    public class CalculationLink
    {

        public string Role { get; set; }
        public string Title { get; set; }
        public List<CalculationArc> CalcArcs { get; set; }

        public CalculationLink() { 
            // The list starts empty, so arcs can be added without a null check.
            this.CalcArcs = new List<CalculationArc>();
        }
    }
}
