/*
 * Models one xbrli:context and writes lists of contexts as XML. GetXML places segment members
 * inside the entity and scenario members after the period, splitting them on isScenario. SetID
 * either reuses the id of a matching context already in the list or makes an id that is not yet
 * taken. CompareTo orders contexts by member count, then by members pairwise, then by period end,
 * latest first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace TaxonomyLoader
{
    /// <summary>
    /// An xbrli:context of an instance: entity, period and dimension members.
    /// </summary>
    [Serializable]
    public class InstanceContext : IComparable<InstanceContext>
    {
        #region Fields
        public string Id { get; set; }
        public string EntityScheme { get; set; }
        public string EntityIdentifier { get; set; }
        /// <summary>
        /// The constructor creates this list, and GetXML, SetID and CompareTo all dereference it
        /// without a null check.
        /// </summary>
        public List<ExplicitMember> explicitMembers { get; set; }
        public bool IsInstant { get; set; }
        /// <summary>
        /// SetID compares all three dates whatever IsInstant is, so two contexts match only when
        /// their unused dates are equal too.
        /// </summary>
        public DateTime InstanceDate { get; set; }
        public DateTime PeriodStartDate { get; set; }
        public DateTime PeriodEndDate { get; set; }
        #endregion

        public InstanceContext()
        {
            explicitMembers = new List<ExplicitMember>();
        }

        /// <summary>
        /// Writes the contexts as xbrli:context elements (the inverse of InstanceClass.ReadInstance)
        /// </summary>
        public static string GetXML(List<InstanceContext> contexts)
        {
            StringBuilder sb = new StringBuilder();
            // Each context's elements are written in a fixed order: identifier, segment, period,
            // scenario.
            foreach (InstanceContext ic in contexts)
            {
                sb.Append("<xbrli:context id=\"").Append(ic.Id).Append("\">").Append(Environment.NewLine);
                sb.Append("<xbrli:entity>").Append(Environment.NewLine);
                sb.Append("<xbrli:identifier scheme=\"").Append(ic.EntityScheme).Append("\">");
                sb.Append(System.Security.SecurityElement.Escape(ic.EntityIdentifier)).Append("</xbrli:identifier>").Append(Environment.NewLine);
                // The segment is nested inside xbrli:entity, after the identifier.
                AppendMembers(sb, "xbrli:segment", ic.explicitMembers.Where(p => !p.isScenario));
                sb.Append("</xbrli:entity>").Append(Environment.NewLine);
                sb.Append("<xbrli:period>");
                if (ic.IsInstant)
                {
                    // Dates are written as yyyy-MM-dd, so any time of day is dropped.
                    sb.Append("<xbrli:instant>").Append(ic.InstanceDate.ToString("yyyy-MM-dd")).Append("</xbrli:instant>");
                }
                else
                {
                    sb.Append("<xbrli:startDate>").Append(ic.PeriodStartDate.ToString("yyyy-MM-dd")).Append("</xbrli:startDate>");
                    sb.Append("<xbrli:endDate>").Append(ic.PeriodEndDate.ToString("yyyy-MM-dd")).Append("</xbrli:endDate>");
                }
                sb.Append("</xbrli:period>").Append(Environment.NewLine);
                // Scenario members come after the period, outside the entity.
                AppendMembers(sb, "xbrli:scenario", ic.explicitMembers.Where(p => p.isScenario));
                sb.Append("</xbrli:context>").Append(Environment.NewLine);
            }
            return sb.ToString();
        }

        private static void AppendMembers(StringBuilder sb, string container, IEnumerable<ExplicitMember> members)
        {
            // When there are no members the container is left out, so no empty segment or scenario
            // element is written.
            if (!members.Any())
                return;
            sb.Append("<").Append(container).Append(">").Append(Environment.NewLine);
            foreach (ExplicitMember em in members)
            {
                sb.Append(em.GetXml());
            }
            sb.Append("</").Append(container).Append(">").Append(Environment.NewLine);
        }

        /// <summary>
        /// Gives this context the id of an equal context of the list (same entity, period and members: isNew false), or a new
        /// id no context of the list has (isNew true: the caller adds it)
        /// </summary>
        public void SetID(List<InstanceContext> contexts, ref bool isNew)
        {
            // A match needs the same identifier (the scheme is not compared), the same IsInstant,
            // the same three dates and the same member count. Every member of the other context
            // must also appear here by DimensionId, DomainId and TypedDomian. isScenario is not
            // compared, and the reference check skips this context itself.
            foreach (InstanceContext ctx in contexts)
            {
                if (ctx != this && ctx.EntityIdentifier == EntityIdentifier && ctx.IsInstant == IsInstant && ctx.InstanceDate == InstanceDate
                    && ctx.PeriodStartDate == PeriodStartDate && ctx.PeriodEndDate == PeriodEndDate && ctx.explicitMembers.Count == explicitMembers.Count
                    && ctx.explicitMembers.All(m => explicitMembers.Exists(o => o.DimensionId == m.DimensionId && o.DomainId == m.DomainId && o.TypedDomian == m.TypedDomian)))
                {
                    Id = ctx.Id;
                    isNew = false;
                    return;
                }
            }
            // The base id is "I" plus the instant as yyyyMMdd, or "D" plus the start and end dates
            // joined by "_".
            string baseId = (IsInstant ? "I" + InstanceDate.ToString("yyyyMMdd") : "D" + PeriodStartDate.ToString("yyyyMMdd") + "_" + PeriodEndDate.ToString("yyyyMMdd"));
            string id = baseId;
            // The lambda reads the current id on every test. For example, if both the base id and
            // base_1 exist, the loop tries base, then base_1, and settles on base_2.
            for (int i = 1; contexts.Exists(c => c.Id == id); i++)
                id = baseId + "_" + i;
            Id = id;
            isNew = true;
        }

        /// <summary>
        /// Contexts sort by their (sorted) dimension members in presentation order, then latest period first
        /// </summary>
        public int CompareTo(InstanceContext other)
        {
            // A null context sorts before any context.
            if (other == null)
                return 1;
            // Contexts with fewer members come first. Equal counts are then compared member by
            // member in list order, so the lists should already be sorted.
            int cmp = explicitMembers.Count.CompareTo(other.explicitMembers.Count);
            for (int i = 0; cmp == 0 && i < explicitMembers.Count; i++)
            {
                cmp = explicitMembers[i].CompareTo(other.explicitMembers[i]);
            }
            if (cmp != 0)
                return cmp;
            DateTime end = IsInstant ? InstanceDate : PeriodEndDate;
            DateTime otherEnd = other.IsInstant ? other.InstanceDate : other.PeriodEndDate;
            // The arguments are reversed, so the later end date sorts first. An instant's date
            // stands in as its end.
            cmp = otherEnd.CompareTo(end);
            // With the same end date, a duration (false) sorts before an instant (true).
            return cmp != 0 ? cmp : IsInstant.CompareTo(other.IsInstant);
        }
    }
}
