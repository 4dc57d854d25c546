/*
 * Orders presentation arcs ascending by their Order value, placing null arcs before any non-null
 * arc.
 */
using System.Collections.Generic;

namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// Sorts presentation arcs by their order attribute
    /// </summary>
    internal class PresentationArc_SortByOrderID : IComparer<TaxonomyLoader.PresentationArc>
    {
        public int Compare(TaxonomyLoader.PresentationArc x, TaxonomyLoader.PresentationArc y)
        {
            // Two null arcs compare equal, so a sorted list keeps all its nulls together at the
            // front.
            if (x == null || y == null)
                return x == y ? 0 : (x == null ? -1 : 1);
            return x.Order.CompareTo(y.Order);
        }
    }
}
