using System;
using System.Collections.Generic;
using System.Linq;
using braroMex.IXVIVEL.Utility;

namespace braroMex.braroMexCore.Classes
{
    /// <summary>
    /// The layout generation's use of a retained view (ActionRetainViewOnImport)
    /// </summary>
    static class GenerateSheetRetainView
    {
        /// <summary>
        /// The members of each dimension (dimDom: dimension href -> member hrefs) put in the order the retained view of the
        /// hypercube (hycId) on the extended link showed them; members the view did not show follow in their own order
        /// </summary>
        public static Dictionary<string, List<string>> ReturnLayoutPropertyDimDom(this GenerateSheet generateSheet, Dictionary<string, List<string>> dimDom, RetainViewImport retainView, string hycId, string extendedLink)
        {
            // Matches on the exact hrefs or on their ELR part and element id, so a view stored
            // under another href form still applies. A null view or null details list leaves
            // dimDom as it is.
            HypercubeDetail detail = retainView == null || retainView.HypercubeDetails == null ? null
                : retainView.HypercubeDetails.Find(h => (h.ExtendedLink == extendedLink || h.ExtendedLink.ElrPart() == extendedLink.ElrPart())
                    && (h.HypercubeHref == hycId || h.HypercubeHref.ElementId() == hycId));
            if (detail == null)
                return dimDom;
            Dictionary<string, List<string>> ordered = new Dictionary<string, List<string>>();
            foreach (KeyValuePair<string, List<string>> dim in dimDom)
            {
                string key = detail.DimensionDomains.Keys.FirstOrDefault(k => k == dim.Key || k.ElementId() == dim.Key.ElementId());
                if (key == null)
                {
                    ordered.Add(dim.Key, dim.Value);
                    continue;
                }
                List<string> order = detail.DimensionDomains[key].Select(d => d.ElementId()).ToList();
                // Members the view did not show sort with int.MaxValue, after every shown member,
                // and OrderBy is stable, so they keep their incoming order. For example, view [b,
                // a] with members [a, c, b] gives [b, a, c].
                ordered.Add(dim.Key, dim.Value.OrderBy(m => order.IndexOf(m.ElementId()) < 0 ? int.MaxValue : order.IndexOf(m.ElementId())).ToList());
            }
            return ordered;
        }
    }
}
