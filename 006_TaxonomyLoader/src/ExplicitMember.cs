/*
 * Holds one dimension member of a context and writes it as XBRL dimension XML. GetXml writes a
 * typedMember when TypedDtName is set and an explicitMember otherwise, naming the dimension and
 * domain through prefixDimension and prefixDomain. CompareTo orders members by DimensionOrder,
 * then DomainOrder, which InstanceContext.CompareTo uses when it compares member lists position by
 * position.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace TaxonomyLoader
{
    /// <summary>
    /// An explicit or typed dimension member of an instance context (segment or scenario).
    /// </summary>
    [Serializable]
    public class ExplicitMember : IComparable<ExplicitMember>
    {
        #region Fields
        /// <summary>
        /// True places the member in xbrli:scenario and false in xbrli:segment when
        /// InstanceContext.GetXML writes the context.
        /// </summary>
        public bool isScenario { get; set; }
        public string DimPref { get; set; }
        public string DimensionNs { get; set; }
        public string Dimension { get; set; }
        public string DimensionHref { get; set; }
        public string DimensionId { get; set; }
        public string DomPref { get; set; }
        public string DomainNs { get; set; }
        public string Domain { get; set; }
        public string DomainHref { get; set; }
        public string DomainId { get; set; }
        public string TypedDtName { get; set; }
        public string TypedDtNs { get; set; }
        /// <summary>
        /// The typed member's text value, written escaped inside the typed element.
        /// </summary>
        public string TypedDomian { get; set; }
        /// <summary>
        /// Sort keys for CompareTo: the dimension first, with the domain breaking ties.
        /// </summary>
        public int DimensionOrder { get; set; }
        public int DomainOrder { get; set; }

        /// <summary>
        /// A null backing field means the name is computed on every get, and a set value overrides
        /// the computed one.
        /// </summary>
        private string _prefixDimension;
        private string _prefixDomain;

        /// <summary>
        /// prefix:name of the dimension, the prefix taken from InstanceClass.NamespacesPrefix where it knows the namespace
        /// </summary>
        public string prefixDimension
        {
            get { return _prefixDimension ?? PrefixedName(DimensionNs, DimPref, Dimension); }
            set { _prefixDimension = value; }
        }

        public string prefixDomain
        {
            // Same precedence as prefixDimension, built from the domain's namespace, prefix and
            // name.
            get { return _prefixDomain ?? PrefixedName(DomainNs, DomPref, Domain); }
            set { _prefixDomain = value; }
        }
        #endregion

        /// <summary>
        /// Returns null when there is no name. A prefix that InstanceClass.NamespacesPrefix maps to
        /// the namespace wins over pref, and pref wins over the namespace text itself. For example,
        /// with pref "a", name "D" and an unmapped namespace, the result is "a:D".
        /// </summary>
        internal static string PrefixedName(string ns, string pref, string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            if (!string.IsNullOrEmpty(ns) && InstanceClass.NamespacesPrefix != null && InstanceClass.NamespacesPrefix.ContainsKey(ns))
                return InstanceClass.NamespacesPrefix[ns] + ":" + name;
            if (!string.IsNullOrEmpty(pref))
                return pref + ":" + name;
            return ns + ":" + name;
        }

        public string GetXml()
        {
            StringBuilder sb = new StringBuilder();
            if (!string.IsNullOrEmpty(TypedDtName))
            {
                // The typed element takes its namespace from TypedDtNs but borrows the dimension's
                // prefix, DimPref, as its fallback.
                string typedName = PrefixedName(TypedDtNs, DimPref, TypedDtName);
                sb.Append("<xbrldi:typedMember dimension=\"").Append(prefixDimension).Append("\">");
                // SecurityElement.Escape turns characters such as < and & in the value into
                // entities.
                sb.Append("<").Append(typedName).Append(">").Append(System.Security.SecurityElement.Escape(TypedDomian)).Append("</").Append(typedName).Append(">");
                sb.Append("</xbrldi:typedMember>");
            }
            else
            {
                sb.Append("<xbrldi:explicitMember dimension=\"").Append(prefixDimension).Append("\">");
                sb.Append(prefixDomain).Append("</xbrldi:explicitMember>");
            }
            // Each member ends its own line, so a container lists one member per line.
            sb.Append(Environment.NewLine);
            return sb.ToString();
        }

        /// <summary>
        /// Members sort in presentation order: dimension first, then domain
        /// </summary>
        public int CompareTo(ExplicitMember other)
        {
            // A null member sorts before any member.
            if (other == null)
                return 1;
            // For example, orders (1,5) against (1,2) have equal dimensions, so the domain
            // decides: 5 > 2 gives a positive result.
            int cmp = DimensionOrder.CompareTo(other.DimensionOrder);
            return cmp != 0 ? cmp : DomainOrder.CompareTo(other.DomainOrder);
        }
    }
}
