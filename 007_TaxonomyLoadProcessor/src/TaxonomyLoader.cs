/*
 * Holds, as compile-time string constants, the XML local names and namespace URIs for elements of
 * XBRL linkbases, XML Schema taxonomy files and XBRL instance documents. Most local names come
 * with a sibling constant of the same stem ending in Ns that holds that element's namespace URI.
 * An XML element is identified by its local name together with its namespace, so the two constants
 * of a pair belong together. The class has no state or methods, so nothing depends on call order.
 */
using System.Linq;
using System.Xml.XPath;
using System.Windows.Forms;

namespace TaxonomyLoaderProcessor
{
    /// <summary>
    /// Being const, these values are copied into each compiled use site, so changing one takes
    /// effect only after the code that uses it is recompiled.
    /// </summary>
    public static class NodeName
    {
        /// <summary>
        /// Every linkbase-related Ns constant repeats this same URI as a separate literal, so
        /// changing the namespace means editing each of them.
        /// </summary>
        public const string locatorNs = "http://www.xbrl.org/2003/linkbase";
        public const string locator = "loc";

        public const string roleRefNs = "http://www.xbrl.org/2003/linkbase";
        public const string roleRef = "roleRef";

        public const string arcroleRefNs = "http://www.xbrl.org/2003/linkbase";
        public const string arcroleRef = "arcroleRef";

        public const string linkbaseNs = "http://www.xbrl.org/2003/linkbase";
        public const string linkbase = "linkbase";

        public const string definitionLinkNs = "http://www.xbrl.org/2003/linkbase";
        public const string definitionLink = "definitionLink";

        public const string definitionArcNs = "http://www.xbrl.org/2003/linkbase";
        public const string definitionArc = "definitionArc";

        public const string presentationLinkNs = "http://www.xbrl.org/2003/linkbase";
        public const string presentationLink = "presentationLink";

        public const string presentationArcNs = "http://www.xbrl.org/2003/linkbase";
        public const string presentationArc = "presentationArc";

        public const string calculationLinkNs = "http://www.xbrl.org/2003/linkbase";
        public const string calculationLink = "calculationLink";

        public const string calculationArcNs = "http://www.xbrl.org/2003/linkbase";
        public const string calculationArc = "calculationArc";

        public const string labelNs = "http://www.xbrl.org/2003/linkbase";
        public const string label = "label";

        public const string labelLinkNs = "http://www.xbrl.org/2003/linkbase";
        public const string labelLink = "labelLink";

        public const string labelArcNs = "http://www.xbrl.org/2003/linkbase";
        public const string labelArc = "labelArc";

        /// <summary>
        /// Here the local name is declared before its namespace constant, unlike the other pairs;
        /// the order of const declarations has no effect.
        /// </summary>
        public const string referenceLink = "referenceLink";

        public const string referenceLinkNs = "http://www.xbrl.org/2003/linkbase";

        public const string referenceArcNs = "http://www.xbrl.org/2003/linkbase";
        public const string referenceArc = "referenceArc";

        public const string referenceNs = "http://www.xbrl.org/2003/linkbase";
        public const string reference = "reference";

        /// <summary>
        /// From here down to URIDate the constants are local names with no matching Ns constant.
        /// Comparing XML names is case-sensitive, so the string value is what gets matched, not the
        /// identifier spelling.
        /// </summary>
        public const string Publisher = "Publisher";

        public const string Name = "Name";

        public const string Number = "Number";

        public const string IssueDate = "IssueDate";

        public const string Chapter = "Chapter";

        public const string Article = "Article";

        public const string Note = "Note";

        public const string Section = "Section";

        /// <summary>
        /// The identifier is SubSection but the value is "Subsection"; only the value matters for
        /// matching, and SubParagraph, SubClause and URIDate follow the same rule.
        /// </summary>
        public const string SubSection = "Subsection";

        public const string Paragraph = "Paragraph";

        public const string SubParagraph = "Subparagraph";

        public const string Clause = "Clause";

        public const string SubClause = "Subclause";

        public const string Appendix = "Appendix";

        public const string Example = "Example";

        public const string Page = "Page";

        public const string Exhibit = "Exhibit";

        public const string Footnote = "Footnote";

        public const string Sentence = "Sentence";

        public const string URI = "URI";

        public const string URIDate = "URIDate";

        /// <summary>
        /// Schema-structure names such as schema, element, import and complexType pair with the W3C
        /// XML Schema namespace, not the linkbase namespace.
        /// </summary>
        public const string schemaNs = "http://www.w3.org/2001/XMLSchema";
        public const string schema = "schema";

        public const string schemaRefNs = "http://www.xbrl.org/2003/linkbase";
        public const string schemaRef = "schemaRef";

        public const string annotationNs = "http://www.w3.org/2001/XMLSchema";
        public const string annotation = "annotation";

        public const string documentationNs = "http://www.w3.org/2001/XMLSchema";
        public const string documentation = "documentation";

        public const string appinfoNs = "http://www.w3.org/2001/XMLSchema";
        public const string appinfo = "appinfo";

        public const string importNs = "http://www.w3.org/2001/XMLSchema";
        public const string import = "import";

        public const string linkbaseRefNs = "http://www.xbrl.org/2003/linkbase";
        public const string linkbaseRef = "linkbaseRef";

        public const string roleTypeNs = "http://www.xbrl.org/2003/linkbase";
        public const string roleType = "roleType";

        public const string elementNs = "http://www.w3.org/2001/XMLSchema";
        public const string element = "element";

        public const string definitionNs = "http://www.xbrl.org/2003/linkbase";
        public const string definition = "definition";

        public const string usedOnNs = "http://www.xbrl.org/2003/linkbase";
        public const string usedOn = "usedOn";

        public const string complexTypeNs = "http://www.w3.org/2001/XMLSchema";
        public const string complexType = "complexType";

        public const string restrictionNs = "http://www.w3.org/2001/XMLSchema";
        public const string restriction = "restriction";

        public const string simpleContentNs = "http://www.w3.org/2001/XMLSchema";
        public const string simpleContent = "simpleContent";

        public const string simpleTypeNs = "http://www.w3.org/2001/XMLSchema";
        public const string simpleType = "simpleType";

        public const string sequenceNs = "http://www.w3.org/2001/XMLSchema";
        public const string sequence = "sequence";

        /// <summary>
        /// Although its name ends in prefix, this holds the instance namespace URI. The context,
        /// identifier, scenario and segment names below it have no Ns constants of their own.
        /// </summary>
        public const string instanceprefix = "http://www.xbrl.org/2003/instance";
        public const string contextElement = "context";
        public const string identifier = "identifier";
        public const string scenario = "scenario";
        public const string segment = "segment";

        /// <summary>
        /// Dimension members use a different namespace from the instance elements around them, so
        /// they need this separate constant.
        /// </summary>
        public const string explicitmemeberNs = "http://xbrl.org/2006/xbrldi";
        public const string explicitmemeber = "explicitMember";

        /// <summary>
        /// instant is the single-date form of a period; startDate and endDate together give a
        /// duration.
        /// </summary>
        public const string instantdate = "instant";
	    public const string startdate = "startDate";
        public const string enddate = "endDate";

	    /// <summary>
	    /// Has the same value as schemaRef above. C# identifiers are case-sensitive, so both
	    /// constants can exist side by side.
	    /// </summary>
	    public const string schemaref = "schemaRef";

        /// <summary>
        /// Has the same value as the linkbase namespace constants; it is simply a separate literal.
        /// </summary>
        public const string schemarefprefix = "http://www.xbrl.org/2003/linkbase";
        public const string period = "period";

	    public const string entity = "entity";

        public const string unit = "unit";
        public const string measure = "measure";
        /// <summary>
        /// divide, unitNumerator and unitDenominator describe a unit built as a ratio, for example
        /// a currency per share, while measure names a single unit.
        /// </summary>
        public const string unitdevide = "divide";
        public const string unitnumerator = "unitNumerator";
        public const string unitdenumerator = "unitDenominator";

        public const string footnotelink = "footnotelink";

        public const string footnote = "footnote";
        public const string footnotearc = "footnotearc";
        /// <summary>
        /// Unlike the other constants, these two include the xlink prefix, so they are qualified
        /// names. A match made on this literal text works only where the document uses the prefix
        /// xlink.
        /// </summary>
        public const string footnotefrom = "xlink:from";
        public const string footnoteto = "xlink:to";
    }
}
