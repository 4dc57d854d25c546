/*
 * Represents one XBRL calculation arc: its source and target locators, order and weight, plus
 * Depth, DisplayLabel and Children so arcs can be arranged as a tree. The copy constructor copies
 * every scalar property but gives the copy a new empty Children list, so a copied arc starts with
 * no subtree. Arcs sort by Order, and GetString turns a list of them into calculationArc element
 * text.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;

namespace TaxonomyLoaderProcessor
{
    public class CalculationArc : System.IComparable<CalculationArc>
    {
        public string ArcRole { get; set; }
        public string Title { get; set; }
        /// <summary>
        /// Browsable(false) hides a property from PropertyGrid-style designers, while the unmarked
        /// properties stay visible there.
        /// </summary>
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
        public CalculationArc()
        {
            Children = new List<CalculationArc>();
        }
        public CalculationArc(CalculationArc carc)
        {
            ArcRole = carc.ArcRole;
            Depth = carc.Depth;
            DisplayLabel = carc.DisplayLabel;
            FromHref = carc.FromHref;
            FromLabel = carc.FromLabel;
            Order = carc.Order;
            Priority = carc.Priority;
            Show = carc.Show;
            Title = carc.Title;
            ToHref = carc.ToHref;
            ToLabel = carc.ToLabel;
            Use = carc.Use;
            Weight = carc.Weight;
            Children = new List<CalculationArc>();
        }
        /// <summary>
        /// The same instance compares as 0, and a null argument sorts after this arc. Otherwise
        /// only Order is compared, so arcs with equal Order compare as 0 and List.Sort may put them
        /// in any order.
        /// </summary>
        public int CompareTo(CalculationArc calArc)
        {
            if (this == calArc)
                return 0;
            if (calArc == null)
                return -1;
            return this.Order.CompareTo(calArc.Order);
        }
        public static string GetString(List<CalculationArc> list)
        {
            StringBuilder builder = new StringBuilder();

            foreach (CalculationArc item in list)
            {
                // Arcs whose from and to labels are equal are skipped, so self-referencing arcs
                // are never written.
                if (item.FromLabel != item.ToLabel)
                {
                    builder.Append("<calculationArc xlink:type=\"arc\" xlink:arcrole=\"");
                    builder.Append(item.ArcRole);
                    builder.Append("\" xlink:from=\"");
                    builder.Append(item.FromLabel);
                    builder.Append("\" xlink:to=\"");
                    builder.Append(item.ToLabel);
                    // use is always written as optional whatever the Use property holds, and
                    // Title, Show and Priority are not written at all.
                    builder.Append("\" use=\"optional\" order=\"");
                    // Invariant culture keeps a period as the decimal mark, so an Order of 1.5 is
                    // written as 1.5 on every machine.
                    builder.Append(item.Order.ToString(global::System.Globalization.CultureInfo.InvariantCulture));
                    builder.Append("\" weight=\"");
                    builder.Append(item.Weight.ToString(global::System.Globalization.CultureInfo.InvariantCulture));
                    builder.Append("\" />");
                    builder.Append(global::System.Environment.NewLine);
                }
            }

            return builder.ToString();
        }
    }
}
