/*
 * Writes units as xbrli:unit elements. A non-empty UnitNumerator selects the divide form with a
 * numerator and a denominator; otherwise the single Measure is written.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace TaxonomyLoader
{
    /// <summary>
    /// An xbrli:unit of an instance: one measure, or a numerator divided by a denominator.
    /// </summary>
    [Serializable]
    public class InstanceUnit
    {
        #region Fields
        public string Id { get; set; }
        public string Measure { get; set; }
        /// <summary>
        /// A non-empty numerator makes the unit a divide, and Measure is then ignored.
        /// </summary>
        public string UnitNumerator { get; set; }
        public string UnitDenominator { get; set; }
        #endregion

        public static string GetXML(List<InstanceUnit> units)
        {
            StringBuilder sb = new StringBuilder();
            foreach (InstanceUnit iu in units)
            {
                sb.Append("<xbrli:unit id=\"").Append(iu.Id).Append("\">");
                if (!string.IsNullOrEmpty(iu.UnitNumerator))
                {
                    sb.Append("<xbrli:divide>");
                    sb.Append("<xbrli:unitNumerator><xbrli:measure>").Append(iu.UnitNumerator).Append("</xbrli:measure></xbrli:unitNumerator>");
                    // The denominator is written as it stands, even when it is empty.
                    sb.Append("<xbrli:unitDenominator><xbrli:measure>").Append(iu.UnitDenominator).Append("</xbrli:measure></xbrli:unitDenominator>");
                    sb.Append("</xbrli:divide>");
                }
                else
                {
                    sb.Append("<xbrli:measure>").Append(iu.Measure).Append("</xbrli:measure>");
                }
                // Each unit element ends its own line.
                sb.Append("</xbrli:unit>").Append(Environment.NewLine);
            }
            return sb.ToString();
        }
    }
}
