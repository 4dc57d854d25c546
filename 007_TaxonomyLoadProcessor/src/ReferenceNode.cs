/*
 * Holds the parts of one reference entry as optional strings plus a date, and turns the parts that
 * are set into readable text. Each string part uses null to mean absent. The date uses
 * DateTime.MinValue to mean absent, because a DateTime cannot be null. GetRefString writes one
 * "Name : value" line per part that is present, in a fixed order.
 */
using System;

namespace TaxonomyLoader
{
    /// <summary>
    /// Serializable marks the type for runtime serialization, and every member is a string or a
    /// DateTime.
    /// </summary>
    [Serializable]
    public class ReferenceNode
    {
        public ReferenceNode()
        {
            // MinValue is the value GetRefString treats as unset. Any other date makes URIDate
            // appear in the output.
            URIDate = DateTime.MinValue;
        }
        public string Publisher { get; set; }
        public string Name { get; set; }
        public string Number { get; set; }
        public string IssueDate { get; set; }
        public string Chapter { get; set; }
        public string Article { get; set; }
        public string Note { get; set; }
        public string Section { get; set; }
        public string SubSection { get; set; }
        public string Paragraph { get; set; }
        public string SubParagraph { get; set; }
        public string Clause { get; set; }
        public string SubClause { get; set; }
        public string Appendix { get; set; }
        public string Example { get; set; }
        public string Page { get; set; }
        public string Exhibit { get; set; }
        public string Footnote { get; set; }
        public string Sentence { get; set; }
        public string URI { get; set; }
        public DateTime URIDate { get; set; }
        public string Role { get; set; }
        public string Label { get; set; }

        /// <summary>
        /// Empty strings are still written, because only null parts are skipped, and Label is never
        /// included. With only Publisher set to P and Section set to 5, the result is two lines,
        /// Publisher then Section, each ending in the platform newline. With nothing set, the
        /// result is the empty string.
        /// </summary>
        public string GetRefString()
        {
            string refStr = "";
            if (Publisher != null)
            {
                refStr = refStr + "Publisher : " + Publisher + System.Environment.NewLine;
            }
            if (Name != null)
            {
                refStr = refStr + "Name : " + Name + System.Environment.NewLine;
            }
            if (Number != null)
            {
                refStr = refStr + "Number : " + Number + System.Environment.NewLine;
            }
            if (IssueDate != null)
            {
                refStr = refStr + "IssueDate : " + IssueDate + System.Environment.NewLine;
            }
            if (Chapter != null)
            {
                refStr = refStr + "Chapter : " + Chapter + System.Environment.NewLine;
            }
            if (Article != null)
            {
                refStr = refStr + "Article : " + Article + System.Environment.NewLine;
            }
            if (Note != null)
            {
                refStr = refStr + "Note : " + Note + System.Environment.NewLine;
            }
            if (Section != null)
            {
                refStr = refStr + "Section : " + Section + System.Environment.NewLine;
            }
            if (SubSection != null)
            {
                refStr = refStr + "SubSection : " + SubSection + System.Environment.NewLine;
            }
            if (Paragraph != null)
            {
                refStr = refStr + "Paragraph : " + Paragraph + System.Environment.NewLine;
            }
            if (SubParagraph != null)
            {
                refStr = refStr + "SubParagraph : " + SubParagraph + System.Environment.NewLine;
            }
            if (Clause != null)
            {
                refStr = refStr + "Clause : " + Clause + System.Environment.NewLine;
            }
            if (SubClause != null)
            {
                refStr = refStr + "SubClause : " + SubClause + System.Environment.NewLine;
            }
            if (Appendix != null)
            {
                refStr = refStr + "Appendix : " + Appendix + System.Environment.NewLine;
            }
            if (Example != null)
            {
                refStr = refStr + "Example : " + Example + System.Environment.NewLine;
            }
            if (Page != null)
            {
                refStr = refStr + "Page : " + Page + System.Environment.NewLine;
            }
            if (Exhibit != null)
            {
                refStr = refStr + "Exhibit : " + Exhibit + System.Environment.NewLine;
            }
            if (Footnote != null)
            {
                refStr = refStr + "Footnote : " + Footnote + System.Environment.NewLine;
            }
            if (Sentence != null)
            {
                refStr = refStr + "Sentence : " + Sentence + System.Environment.NewLine;
            }
            if (URI != null)
            {
                refStr = refStr + "URI : " + URI + System.Environment.NewLine;
            }
            if (URIDate != DateTime.MinValue)
            {
                // dd-MMM-yyyy uses the current culture's abbreviated month name, so the text
                // depends on the machine's locale.
                refStr = refStr + "URIDate : " + URIDate.ToString("dd-MMM-yyyy") + System.Environment.NewLine;
            }
            if (Role != null)
            {
                refStr = refStr + "Role : " + Role + System.Environment.NewLine;
            }
            return refStr;
        }
    }
}
