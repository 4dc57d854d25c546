/*
 * Models definition linkbase content in memory. DefinitionArc holds one arc's XLink and
 * dimensional attributes plus a Children list, so arcs can form a tree. DefinitionLink groups arcs
 * under a role and title. Arcs sort by Order through IComparable, and DefinitionArc.GetString
 * serializes a flat list of arcs into definitionArc XML elements.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace TaxonomyLoader
{
    [Serializable]
    public class DefinitionArc : IComparable<DefinitionArc>
    {
        string arcRole;

        public string ArcRole
        {
            get { return arcRole; }
            set { arcRole = value; }
        }
        string title;

        public string Title
        {
            get { return title; }
            set { title = value; }
        }
        double order;

        public double Order
        {
            get { return order; }
            set { order = value; }
        }
        string use;

        /// <summary>
        /// Browsable(false) hides the property from designer property grids; it has no effect on
        /// serialization.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string Use
        {
            get { return use; }
            set { use = value; }
        }
        string contextElement;
        
        public string ContextElement
        {
            get { return contextElement; }
            set { contextElement = value; }
        }
        bool closed;
        
        public bool Closed
        {
            get { return closed; }
            set { closed = value; }
        }
        string fromHref;
        
        public string FromHref
        {
            get { return fromHref; }
            set { fromHref = value; }
        }
        string toHref;
        
        public string ToHref
        {
            get { return toHref; }
            set { toHref = value; }
        }
        string fromLabel;

        public string FromLabel
        {
            get { return fromLabel; }
            set { fromLabel = value; }
        }
        string toLabel;

        public string ToLabel
        {
            get { return toLabel; }
            set { toLabel = value; }
        }
        int depth;
        
        [System.ComponentModel.Browsable(false)]
        public int Depth
        {
            get { return depth; }
            set { depth = value; }
        }
        string displayLabel;
        
        [System.ComponentModel.Browsable(false)]
        public string DisplayLabel
        {
            get { return displayLabel; }
            set { displayLabel = value; }
        }

        /// <summary>
        /// Child arcs when arcs are arranged as a tree; GetString does not write them.
        /// </summary>
        List<DefinitionArc> children;
        
        [System.ComponentModel.Browsable(false)]
        public List<DefinitionArc> Children
        {
            get { return children; }
            set { children = value; }
        }

        /// <summary>
        /// Children starts as an empty list rather than null, so tree builders can add to it
        /// directly.
        /// </summary>
        public DefinitionArc()
        {
            this.Children = new List<DefinitionArc>();
        }

        /// <summary>
        /// Copies every scalar field but gives the copy a new, empty Children list, so copying a
        /// node neither copies nor shares its subtree.
        /// </summary>
        public DefinitionArc(DefinitionArc dfArc)
        {
            this.ArcRole = dfArc.ArcRole;
            this.Closed = dfArc.Closed;
            this.ContextElement = dfArc.ContextElement;
            this.Depth = dfArc.Depth;
            this.DisplayLabel = dfArc.DisplayLabel;
            this.FromHref = dfArc.FromHref;
            this.FromLabel = dfArc.FromLabel;
            this.Order = dfArc.Order;
            this.Title = dfArc.Title;
            this.ToHref = dfArc.ToHref;
            this.ToLabel = dfArc.ToLabel;
            this.Use = dfArc.Use;
            this.Children = new List<DefinitionArc>();
        }

        /// <summary>
        /// Orders arcs by Order alone, and equal orders compare as 0. Because List.Sort is not
        /// stable, siblings with the same Order may end up in any relative order.
        /// </summary>
        public int CompareTo(DefinitionArc defArc)
        {
            if (this == defArc) return 0; //equal
            if (defArc == null) return -1; // null follows all objects
            if (this.Order == defArc.Order) return 0;
            if (this.Order < defArc.Order) return -1;
            return 1;
        }

        /// <summary>
        /// Writes one definitionArc element per arc, skipping arcs whose from and to labels are
        /// equal. use is always optional, and order uses the invariant culture, so 1.5 becomes
        /// "1.5". Only arcs with the all arcrole get xbrldt:closed and xbrldt:contextElement.
        /// closed comes from isClosed for the whole list, not from each arc's Closed property.
        /// </summary>
        public static string GetString(List<DefinitionArc> list, bool isClosed)
        {
            StringBuilder SB = new StringBuilder();
            foreach (DefinitionArc item in list)
            {
                if(item.FromLabel == item.ToLabel) continue;
                SB.Append("<link:definitionArc xlink:type=\"arc\" xlink:arcrole=\"");
                SB.Append(item.ArcRole);
                SB.Append("\" xlink:from=\"");
                SB.Append(item.FromLabel);
                SB.Append("\" xlink:to=\"");
                SB.Append(item.ToLabel);
                SB.Append("\" use=\"optional\" order=\"");
                SB.Append(item.Order.ToString(CultureInfo.InvariantCulture));
                if (item.ArcRole == "http://xbrl.org/int/dim/arcrole/all" && isClosed == true)
                {
                    SB.Append("\" xbrldt:closed=\"true\" xbrldt:contextElement=\"");
                    SB.Append(item.ContextElement);
                }
                else if (item.ArcRole == "http://xbrl.org/int/dim/arcrole/all" && isClosed == false)
                {
                    SB.Append("\" xbrldt:closed=\"false\" xbrldt:contextElement=\"");
                    SB.Append(item.ContextElement);
                }
                SB.Append("\" />");
                SB.Append(Environment.NewLine);
            }
            return SB.ToString();
        }
    }


    [Serializable]
    public class DefinitionLink
    {
        string role;

        public string Role
        {
            get { return role; }
            set { role = value; }
        }
        string title;

        public string Title
        {
            get { return title; }
            set { title = value; }
        }
        List<DefinitionArc> defArcs;

        public List<DefinitionArc> DefArcs
        {
            get { return defArcs; }
            set { defArcs = value; }
        }

        /// <summary>
        /// DefArcs starts as an empty list, so a new link can be filled without a null check.
        /// </summary>
        public DefinitionLink()
        {
            this.DefArcs = new List<DefinitionArc>();
        }
    }


}
