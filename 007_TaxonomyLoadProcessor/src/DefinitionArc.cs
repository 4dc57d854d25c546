/*
 * Represents one XBRL definition arc: its locators, order and dimensional ContextElement and
 * Closed settings, plus Depth, DisplayLabel and Children so arcs can form a tree. The copy
 * constructor copies every scalar property but starts the copy with an empty Children list. Arcs
 * sort by Order, and GetString turns a list of them into definitionArc element text.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;

namespace TaxonomyLoaderProcessor
{
    public class DefinitionArc : System.IComparable<DefinitionArc>
    {
        public string ArcRole { get; set; }
        public string Title { get; set; }
        public double Order { get; set; }
        [Browsable(false)]
        public string Use { get; set; }
        public string ContextElement { get; set; }
        public bool Closed { get; set; }
        public string FromHref { get; set; }
        public string ToHref { get; set; }
        public string FromLabel { get; set; }
        public string ToLabel { get; set; }
        [Browsable(false)]
        public int Depth { get; set; }
        [Browsable(false)]
        public string DisplayLabel { get; set; }
        [Browsable(false)]
        public List<DefinitionArc> Children { get; set; }
        public DefinitionArc()
        {
            Children = new List<DefinitionArc>();
        }
        public DefinitionArc(DefinitionArc dfArc)
        {
            ArcRole = dfArc.ArcRole;
            Closed = dfArc.Closed;
            ContextElement = dfArc.ContextElement;
            Depth = dfArc.Depth;
            DisplayLabel = dfArc.DisplayLabel;
            FromHref = dfArc.FromHref;
            FromLabel = dfArc.FromLabel;
            Order = dfArc.Order;
            Title = dfArc.Title;
            ToHref = dfArc.ToHref;
            ToLabel = dfArc.ToLabel;
            Use = dfArc.Use;
            Children = new List<DefinitionArc>();
        }
        /// <summary>
        /// The same instance compares as 0, and a null argument sorts after this arc. Otherwise
        /// only Order decides, so arcs with equal Order compare as 0 and a sort may leave them in
        /// any order.
        /// </summary>
        public int CompareTo(DefinitionArc defArc)
        {
            if (this == defArc)
                return 0;
            if (defArc == null)
                return -1;
            return this.Order.CompareTo(defArc.Order);
        }
        public static string GetString(List<DefinitionArc> list)
        {
            StringBuilder builder = new StringBuilder();

            foreach (DefinitionArc item in list)
            {
                // Arcs whose from and to labels are equal are skipped and never written.
                if (item.FromLabel != item.ToLabel)
                {
                    builder.Append("<definitionArc xlink:type=\"arc\" xlink:arcrole=\"");
                    builder.Append(item.ArcRole);
                    builder.Append("\" xlink:from=\"");
                    builder.Append(item.FromLabel);
                    builder.Append("\" xlink:to=\"");
                    builder.Append(item.ToLabel);
                    // use is always written as optional, whatever the Use property holds.
                    builder.Append("\" use=\"optional\" order=\"");
                    // Invariant culture keeps a period as the decimal mark, so an Order of 2.5 is
                    // always written as 2.5.
                    builder.Append(item.Order.ToString(global::System.Globalization.CultureInfo.InvariantCulture));
                    // Only arcs with the all arcrole get xbrldt:closed and xbrldt:contextElement.
                    // closed is written as the literal true and is not taken from the Closed
                    // property.
                    if (item.ArcRole == "http://xbrl.org/int/dim/arcrole/all")
                    {
                        builder.Append("\" xbrldt:closed=\"true\" xbrldt:contextElement=\"");
                        builder.Append(item.ContextElement);
                    }
                    builder.Append("\" />");
                    builder.Append(global::System.Environment.NewLine);
                }
            }


            return builder.ToString();
        }
    }
}
