/*
 * Models one calculation arc between two labelled locators, with its order, weight and display
 * data, and writes lists of such arcs as calculationArc XML elements. Arcs compare by Order alone,
 * and Children lets them form a tree that the copy constructor does not copy.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace TaxonomyLoader
{
    [Serializable]
    public class CalculationArc : IComparable<CalculationArc>
    {
        public CalculationArc() { 
            this.Children = new List<TaxonomyLoader.CalculationArc>();
        }

        /// <summary>
        /// Copies every scalar property from the source arc but gives the copy a new, empty
        /// Children list, so the source's subtree is not carried over.
        /// </summary>
        public CalculationArc(CalculationArc carc) {
            this.ArcRole = carc.ArcRole;
            this.Depth = carc.Depth;
            this.DisplayLabel = carc.DisplayLabel;
            this.FromHref = carc.FromHref; 
            this.FromLabel = carc.FromLabel;
            this.Order = carc.Order;
            this.Priority = carc.Priority;
            this.Show = carc.Show;
            this.Title = carc.Title;
            this.ToHref = carc.ToHref;
            this.ToLabel = carc.ToLabel;
            this.Use = carc.Use;
            this.Weight = carc.Weight; 
            this.Children = new List<TaxonomyLoader.CalculationArc>();
        }
        public string ArcRole { get; set; }
        public string Title { get; set; }
        [Browsable(false)]
        public string Show { get; set; }
        public double Order { get; set; }
        [Browsable(false)]
        public string Use { get; set; }
        [Browsable(false)]
        public double Priority { get; set; }
        public double Weight { get; set; }
        public string FromHref { get; set; }
        public string ToHref { get; set; }
        public string FromLabel { get; set; }
        public string ToLabel { get; set; }
        [Browsable(false)]
        public int Depth { get; set; }
        [Browsable(false)]
        public string DisplayLabel { get; set; }
        [Browsable(false)]
        public List<CalculationArc> Children { get; set; }

        #region IComparable<CalculationArc> Members

        /// <summary>
        /// Sorts ascending by Order, and arcs with equal Order compare as 0. For example, Order 1.0
        /// against 2.0 gives -1. The same instance gives 0, and a null argument gives -1.
        /// </summary>
        public int CompareTo(CalculationArc calArc)
        {
            if (this == calArc)
                return 0;
            if (calArc == null)
                return -1;
            if (this.Order == calArc.Order)
                return 0;
            if (this.Order < calArc.Order)
                return -1;
            else
                return 1;
        }
        
        #endregion

        /// <summary>
        /// Emits one calculationArc element per arc, each on its own line, and returns an empty
        /// string for an empty list.
        /// </summary>
        public static string GetString(List<CalculationArc> list)
        {
            StringBuilder sbCalc = new StringBuilder();

            foreach (CalculationArc arc in list)
            {
                // An arc whose from and to labels are equal would point a locator at itself, so it
                // is left out of the output.
                if (arc.FromLabel == arc.ToLabel)
                    continue; 
                sbCalc.Append("<link:calculationArc xlink:type=\"arc\" xlink:arcrole=\"");
                sbCalc.Append(arc.ArcRole); sbCalc.Append("\" xlink:from=\""); sbCalc.Append(arc.FromLabel); sbCalc.Append("\" xlink:to=\""); sbCalc.Append(arc.ToLabel);
                    // The use attribute is always written as optional whatever Use holds. Numbers
                    // are formatted with the invariant culture, so a weight of -1.5 is written as
                    // "-1.5" and never as "-1,5".
                    sbCalc.Append("\" use=\"optional\" order=\""); sbCalc.Append(arc.Order.ToString(CultureInfo.InvariantCulture)); sbCalc.Append("\" weight=\""); sbCalc.Append(arc.Weight.ToString(CultureInfo.InvariantCulture)); sbCalc.Append("\" />");
                sbCalc.Append(Environment.NewLine);
            }

            return sbCalc.ToString();
        }
    }
}
