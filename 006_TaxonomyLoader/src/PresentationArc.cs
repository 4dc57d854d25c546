/*
 * Represents one presentation relationship between two concepts, and also serves as a node in the
 * presentation tree. The reader fills the xlink attributes and the resolved hrefs. Children holds
 * copies of the arcs that start at this arc's ToLabel. CompareTo orders instances by Order, and
 * the tree builder uses it to sort siblings. GetString turns a flat list back into presentationArc
 * elements; it reads only the list it is given and never descends into Children.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Globalization;

namespace TaxonomyLoader
{
    [Serializable]
    public class PresentationArc : IComparable<PresentationArc>
    {
        private string _ArcRole;
        private string _Title;
        private string _show;
        /// <summary>
        /// Sibling position from the order attribute, parsed with the invariant culture; it stays 0
        /// when the attribute is absent, so such arcs sort before any arc with a positive order.
        /// </summary>
        private Double _order;
        private String _use;
        private Double _priority;
        /// <summary>
        /// Starts as the standard label role (set in the default constructor) and is replaced only
        /// when the source arc carries a preferredLabel attribute.
        /// </summary>
        private String _PreferredLabel;
        private String _FromHref;
        private String _ToHref;
        private String _FromLabel;
        private String _ToLabel;
        private Int32 _Depth;
        private String _DisplayLabel;
        /// <summary>
        /// Child nodes: arcs whose FromLabel equals this node's ToLabel. After the tree builder
        /// runs they are in ascending Order.
        /// </summary>
        private List<PresentationArc> _Children;

        public String ArcRole
        {
            get
            {
                return _ArcRole;
            }
            set
            {
                _ArcRole = value;
            }
        }
        public string Title
        {
            get
            {
                return _Title;
            }
            set
            {
                _Title = value;
            }
        }

        /// <summary>
        /// Browsable(false) keeps these properties out of a property grid; it does not affect XML
        /// or binary serialization.
        /// </summary>
        [Browsable(false)]
        public string Show
        {
            get
            {
                return _show;
            }
            set
            {
                _show = value;
            }
        }

        public Double Order
        {
            get
            {
                return _order;
            }
            set
            {
                _order = value;
            }
        }

        [Browsable(false)]
        public string Use
        {
            get
            {
                return _use;
            }
            set
            {
                _use = value;
            }
        }

        [Browsable(false)]
        public Double Priority
        {
            get
            {
                return _priority;
            }
            set
            {
                _priority = value;
            }
        }

        public String PreferredLabel
        {
            get
            {
                return _PreferredLabel;
            }
            set
            {
                _PreferredLabel = value;
            }
        }

        public String FromHref
        {
            get
            {
                return _FromHref;
            }
            set
            {
                _FromHref = value;
            }
        }

        public String ToHref
        {
            get
            {
                return _ToHref;
            }
            set
            {
                _ToHref = value;
            }
        }

        public String FromLabel
        {
            get
            {
                return _FromLabel;
            }
            set
            {
                _FromLabel = value;
            }
        }

        public String ToLabel
        {
            get
            {
                return _ToLabel;
            }
            set
            {
                _ToLabel = value;
            }
        }

        [Browsable(false)]
        public Int32 Depth
        {
            get
            {
                return _Depth;
            }
            set
            {
                _Depth = value;
            }
        }

        [Browsable(false)]
        public string DisplayLabel
        {
            get
            {
                return _DisplayLabel;
            }
            set
            {
                _DisplayLabel = value;
            }
        }

        [Browsable(false)]
        public List<PresentationArc> Children
        {
            get
            {
                return _Children;
            }
            set
            {
                _Children = value;
            }
        }

        /// <summary>
        /// The default preferred label matches the value GetString treats as the default, so an arc
        /// read without preferredLabel is written back without one. Children starts empty, never
        /// null, so the tree builder can add to it directly.
        /// </summary>
        public PresentationArc()
        {
            PreferredLabel = "http://www.xbrl.org/2003/role/label";
            Children = new List<PresentationArc>();
        }

        /// <summary>
        /// Copies every scalar field but gives the copy a fresh, empty Children list, so each copy
        /// is a detached node; the tree builder relies on this to build a separate subtree each
        /// time a concept appears. Children of the source are not copied.
        /// </summary>
        public PresentationArc(PresentationArc prac)
        {
            ArcRole = prac.ArcRole;
            Depth = prac.Depth;
            DisplayLabel = prac.DisplayLabel;
            FromHref = prac.FromHref;
            FromLabel = prac.FromLabel;
            Order = prac.Order;
            PreferredLabel = prac.PreferredLabel;
            Priority = prac.Priority;
            Show = prac.Show;
            Title = prac.Title;
            ToHref = prac.ToHref;
            ToLabel = prac.ToLabel;
            Use = prac.Use;
            Children = new List<PresentationArc>();
        }
        /// <summary>
        /// Orders by Order only, so labels and hrefs play no part and equal orders compare as 0.
        /// List.Sort is not stable, so siblings with equal Order may not keep their document order.
        /// </summary>
        public int CompareTo(PresentationArc prsArc)
        {
            // The same instance compares equal before anything else is checked.
            if (this == prsArc) return 0;
            // A null argument sorts after this instance, because a negative result puts this
            // instance first.
            if (prsArc == null) return -1;
            if (this.Order == prsArc.Order) return 0;
            if (this.Order < prsArc.Order)
            {
                return -1;
            }
            else
            {
                return 1;
            }
        }

        /// <summary>
        /// Builds one presentationArc element per list entry, each on its own line, in list order;
        /// the caller writes the matching locators separately.
        /// </summary>
        public static string GetString(List<PresentationArc> list)
        {
            StringBuilder str = new StringBuilder();
            foreach (PresentationArc prArc in list)
            {
                // An arc whose from and to labels are the same is left out of the output.
                if (prArc.FromLabel == prArc.ToLabel)
                {
                    continue;
                }

                str.Append(@"<link:presentationArc xlink:type=""arc"" xlink:arcrole=""");
                str.Append(prArc.ArcRole);
                str.Append(@""" xlink:from=""");
                str.Append(prArc.FromLabel);
                str.Append(@""" xlink:to=""");
                str.Append(prArc.ToLabel);
                // use is always written as optional, whatever the arc's Use property holds.
                str.Append(@""" use=""optional"" order=""");
                // The invariant culture keeps the decimal separator a dot, so an order of 1.5 is
                // written as "1.5" on every system locale.
                str.Append(prArc.Order.ToString(CultureInfo.InvariantCulture));
                // preferredLabel is written only when it differs from the standard label role; the
                // closing quote for either the order or the preferredLabel attribute comes from
                // the next Append.
                if (prArc.PreferredLabel != "http://www.xbrl.org/2003/role/label")
                {
                    str.Append(@""" preferredLabel=""");
                    str.Append(prArc.PreferredLabel);
                }
                str.Append(@""" />");
                str.Append(Environment.NewLine);
            }
            return str.ToString();
        }

    }
}
