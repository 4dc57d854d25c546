/*
 * Reads and edits two kinds of marker embedded in footnote text: a template marker, where a
 * bracketed number is followed by "] =", and an instance marker " [[Instance Value = n ]] ". All
 * methods are static and share no state beyond the marker constants. GetFootnoteValueTemplate
 * reports the number plus an index; passing that index to AddFootnoteValueInstance inserts the
 * instance marker just before the template's '['. RemoveFootnoteValueInstance strips exactly the
 * text that AddFootnoteValueInstance inserts. Every method dereferences footnote, so a null
 * footnote throws.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace braroMex.braroMexCore.Classes
{
    public class FootnoteAggregation
    {
        private const string FootnoteInstanceStart = " [[Instance Value = ";
        private const string FootnoteInstanceEnd = " ]] ";
        private const string FootnoteTemplateStart = "] =";

        /// <summary>
        /// Determines whether [is footnote aggregated template] [the specified footnote].
        /// </summary>
        /// <param name="footnote">The footnote.</param>
        /// <returns></returns>
        public static bool IsFootnoteAggregatedTemplate(string footnote)
        {
            if (footnote.Contains(FootnoteTemplateStart))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Determines whether [is footnote aggregated instance] [the specified footnote].
        /// </summary>
        /// <param name="footnote">The footnote.</param>
        /// <returns></returns>
        public static bool IsFootnoteAggregatedInstance(string footnote)
        {
            if (footnote.Contains(FootnoteInstanceStart))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Adds the footnote value instance.
        /// </summary>
        /// <param name="footnote">The footnote.</param>
        /// <param name="value">The value.</param>
        /// <param name="insIndex">Index of the instertion.</param>
        /// <returns></returns>
        public static string AddFootnoteValueInstance(string footnote, double value, int insIndex)
        {
            // The marker goes in at insIndex + 1. For example, insIndex 5 puts it at position 6.
            // An insIndex of -1 puts it at the start. A position past the end of the string
            // throws. The number is written with double's default string form.
            footnote = footnote.Insert(insIndex + 1,
                    FootnoteInstanceStart + value + FootnoteInstanceEnd);

            return footnote;
        }

        /// <summary>
        /// Removes the footnote value instance.
        /// </summary>
        /// <param name="footnote">The footnote.</param>
        /// <returns></returns>
        public static string RemoveFootnoteValueInstance(string footnote)
        {
            // Only the first instance marker is removed. A footnote without a start marker, or
            // without an end marker after it, gives null rather than the unchanged text.
            int valueIndex = footnote.IndexOf(FootnoteInstanceStart);
            if (valueIndex == -1 || valueIndex > footnote.Length)
                return null;

            // The search for the end marker starts at the start marker, so an earlier " ]] " is
            // ignored.
            int closeBraceIndex = footnote.IndexOf(FootnoteInstanceEnd, valueIndex);
            if (closeBraceIndex == -1 || closeBraceIndex > footnote.Length)
                return null;

            // Moving past the end marker also drops its trailing space. Because the start marker's
            // leading space is dropped too, the removal is the exact inverse of the insertion.
            closeBraceIndex += FootnoteInstanceEnd.Length;

            if (closeBraceIndex > footnote.Length)
                return null;

            if (closeBraceIndex < valueIndex)
                return null;

            string footnoteUpdated = footnote.Substring(0, valueIndex);
            footnoteUpdated = footnoteUpdated + footnote.Substring(closeBraceIndex);

            return footnoteUpdated;
        }

        /// <summary>
        /// Returns the footnote value from the path.
        /// </summary>
        /// <param name="footnote">The footnote.</param>
        /// <returns></returns>
        public static double? GetFootnoteValueTemplate(string footnote, ref int StIndex)
        {
            // The footnote must contain "] =" exactly once. No occurrence, or several, gives null.
            // Worked example: "Sales [1,234] = see" splits into "Sales [1,234" and " see". The '['
            // is at 6, so StIndex becomes 5, and "1,234" loses its commas and parses as 1234.
            var elements = Regex.Split(footnote, FootnoteTemplateStart).ToList();
            if (elements != null && elements.Count > 0)
            {
                if (elements.Count == 2)
                {
                    string value = elements[0];
                    // StIndex is written before the parse, so it changes even when null is
                    // returned. If the first piece has no '[', StIndex becomes -2 and the whole
                    // piece is parsed.
                    StIndex = value.LastIndexOf('[') - 1;
                    value = value.Substring(value.LastIndexOf('[') + 1);
                    value = value.Replace(",", string.Empty);
                    double actValue = -1;
                    if (double.TryParse(value, out actValue))
                        return actValue;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the instance value from footnote
        /// </summary>
        /// <param name="footnote">The footnote.</param>
        /// <returns></returns>
        public static double? GetFootnoteValueInstance(string footnote)
        {
            // The text between the start and end markers is parsed as a double using the current
            // culture. For example, " [[Instance Value = 5 ]] " yields 5. A missing marker or text
            // that does not parse gives null.
            int valueIndex = footnote.IndexOf(FootnoteInstanceStart);

            if (valueIndex == -1 || valueIndex > footnote.Length)
                return null;

            valueIndex = valueIndex + FootnoteInstanceStart.Length;
            if (valueIndex > footnote.Length)
                return null;

            int closeBraceIndex = footnote.IndexOf(FootnoteInstanceEnd, valueIndex);
            if (closeBraceIndex == -1 || closeBraceIndex > footnote.Length)
                return null;

            if (closeBraceIndex < valueIndex)
                return null;

            // The length is the distance from the end of the start marker to the start of the end
            // marker.
            string value = footnote.Substring(valueIndex, closeBraceIndex - valueIndex);

            double actValue = 0;
            if (double.TryParse(value, out actValue))
                return actValue;
            else
                return null;
        }
    }
}
