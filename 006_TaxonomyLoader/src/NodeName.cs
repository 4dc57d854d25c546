namespace TaxonomyLoader
{
    /// <summary>
    /// Class XML Node to Hold XML Nodes Key Value Pair with Namespace
    /// </summary>
    public static class NodeName
    {
        /// <summary>
        /// locator - NS
        /// </summary>
        public const string locatorNs = "http://www.xbrl.org/2003/linkbase";

        /// <summary>
        /// locator
        /// </summary>
        public const string locator = "loc";

        /// <summary>
        /// roleref - NS
        /// </summary>
        public const string roleRefNs = "http://www.xbrl.org/2003/linkbase";

        /// <summary>
        /// roleref
        /// </summary>
        public const string roleRef = "roleRef";

        /// <summary>
        /// arc role ref - NS
        /// </summary>
        public const string arcroleRefNs = "http://www.xbrl.org/2003/linkbase";

        /// <summary>
        /// arc role ref
        /// </summary>
        public const string arcroleRef = "arcroleRef";

        /// <summary>
        /// Linkbase - NS
        /// </summary>
        public const string linkbaseNs = "http://www.xbrl.org/2003/linkbase";

        /// <summary>
        /// Linkbase
        /// </summary>
        public const string linkbase = "linkbase";

        /// <summary>
        /// Definition Link
        /// </summary>
        public const string definitionLinkNs = "http://www.xbrl.org/2003/linkbase";

        /// <summary>
        /// Definition Link
        /// </summary>
        public const string definitionLink = "definitionLink";

        /// <summary>
        /// Definition Arc
        /// </summary>
        public const string definitionArcNs = "http://www.xbrl.org/2003/linkbase";

        /// <summary>
        /// Definition Arc
        /// </summary>
        public const string definitionArc = "definitionArc";

        /// <summary>
        /// Presentation Link - NS
        /// </summary>
        public const string presentationLinkNs = "http://www.xbrl.org/2003/linkbase";

        /// <summary>
        /// Presentation Link
        /// </summary>
        public const string presentationLink = "presentationLink";

        /// <summary>
        /// Presentation Arc - NS
        /// </summary>
        public const string presentationArcNs = "http://www.xbrl.org/2003/linkbase";

        /// <summary>
        /// Presentation Arc
        /// </summary>
        public const string presentationArc = "presentationArc";


        /// <summary>
        /// Calculation Link - NS
        /// </summary>
        public const string calculationLinkNs = "http://www.xbrl.org/2003/linkbase";

        /// <summary>
        /// Calculation Link
        /// </summary>
        public const string calculationLink = "calculationLink";

        /// <summary>
        /// Calculation Arc - NS
        /// </summary>
        public const string calculationArcNs = "http://www.xbrl.org/2003/linkbase";

        /// <summary>
        /// Calculation Arc
        /// </summary>
        public const string calculationArc = "calculationArc";


        /// <summary>
        /// Label - NS
        /// </summary>
        public const string labelNs = "http://www.xbrl.org/2003/linkbase";

        /// <summary>
        /// Label
        /// </summary>
        public const string label = "label";

        /// <summary>
        /// Label Link - NS
        /// </summary>
        public const string labelLinkNs = "http://www.xbrl.org/2003/linkbase";

        /// <summary>
        /// Label Link
        /// </summary>
        public const string labelLink = "labelLink";


        /// <summary>
        /// Label Arc - NS
        /// </summary>
        public const string labelArcNs = "http://www.xbrl.org/2003/linkbase";

        /// <summary>
        /// Label Arc
        /// </summary>
        public const string labelArc = "labelArc";

        /// <summary>
        /// Reference Link
        /// </summary>
        public const string referenceLink = "referenceLink";

        /// <summary>
        /// Reference Link - NS
        /// </summary>
        public const string referenceLinkNs = "http://www.xbrl.org/2003/linkbase";

        /// <summary>
        /// Reference Arc - NS
        /// </summary>
        public const string referenceArcNs = "http://www.xbrl.org/2003/linkbase";

        /// <summary>
        /// Reference Arc
        /// </summary>
        public const string referenceArc = "referenceArc";

        /// <summary>
        /// Reference - NS
        /// </summary>
        public const string referenceNs = "http://www.xbrl.org/2003/linkbase";

        /// <summary>
        /// Reference
        /// </summary>
        public const string reference = "reference";

        /// <summary>
        /// Reference part
        /// </summary>
        public const string Publisher = "Publisher";

        /// <summary>
        /// Reference part
        /// </summary>
        public const string Name = "Name";

        /// <summary>
        /// Reference part
        /// </summary>
        public const string Number = "Number";

        /// <summary>
        /// Reference part
        /// </summary>
        public const string IssueDate = "IssueDate";

        /// <summary>
        /// Reference part
        /// </summary>
        public const string Chapter = "Chapter";

        /// <summary>
        /// Reference part
        /// </summary>
        public const string Article = "Article";

        /// <summary>
        /// Reference part
        /// </summary>
        public const string Note = "Note";

        /// <summary>
        /// Reference part
        /// </summary>
        public const string Notice = "Notice";

        /// <summary>
        /// Reference part
        /// </summary>
        public const string Section = "Section";

        /// <summary>
        /// Reference part
        /// </summary>
        public const string SubSection = "Subsection";

        /// <summary>
        /// Reference part
        /// </summary>
        public const string Paragraph = "Paragraph";

        /// <summary>
        /// Reference part
        /// </summary>
        public const string SubParagraph = "Subparagraph";

        /// <summary>
        /// Reference part
        /// </summary>
        public const string Clause = "Clause";

        /// <summary>
        /// Reference part
        /// </summary>
        public const string SubClause = "Subclause";

        /// <summary>
        /// Reference part
        /// </summary>
        public const string Appendix = "Appendix";

        /// <summary>
        /// Reference part
        /// </summary>
        public const string Example = "Example";

        /// <summary>
        /// Reference part
        /// </summary>
        public const string Page = "Page";

        /// <summary>
        /// Reference part
        /// </summary>
        public const string Exhibit = "Exhibit";

        /// <summary>
        /// Reference part
        /// </summary>
        public const string Footnote = "Footnote";

        /// <summary>
        /// Reference part
        /// </summary>
        public const string Sentence = "Sentence";

        /// <summary>
        /// Reference part
        /// </summary>
        public const string URI = "URI";

        /// <summary>
        /// Reference part
        /// </summary>
        public const string URIDate = "URIDate";

        /// <summary>
        /// Reference part
        /// </summary>
        public const string EffectiveDate = "EffectiveDate";

        /// <summary>
        /// Reference part
        /// </summary>
        public const string ExpiryDate = "ExpiryDate";

        /// <summary>
        /// schema - NS
        /// </summary>
        public const string schemaNs = "http://www.w3.org/2001/XMLSchema";

        /// <summary>
        /// schema
        /// </summary>
        public const string schema = "schema";

        /// <summary>
        /// schemaRef - NS
        /// </summary>
        public const string schemaRefNs = "http://www.xbrl.org/2003/linkbase";

        /// <summary>
        /// schemaRef
        /// </summary>
        public const string schemaRef = "schemaRef";

        /// <summary>
        /// annotation - NS
        /// </summary>
        public const string annotationNs = "http://www.w3.org/2001/XMLSchema";

        /// <summary>
        /// annotation
        /// </summary>
        public const string annotation = "annotation";

        /// <summary>
        /// documentation - NS
        /// </summary>
        public const string documentationNs = "http://www.w3.org/2001/XMLSchema";

        /// <summary>
        /// documentation
        /// </summary>
        public const string documentation = "documentation";

        /// <summary>
        /// appinfo - NS
        /// </summary>
        public const string appinfoNs = "http://www.w3.org/2001/XMLSchema";

        /// <summary>
        /// appinfo
        /// </summary>
        public const string appinfo = "appinfo";

        /// <summary>
        /// import
        /// </summary>
        public const string importNs = "http://www.w3.org/2001/XMLSchema";

        /// <summary>
        /// import
        /// </summary>
        public const string import = "import";

        /// <summary>
        /// linkbaseRef
        /// </summary>
        public const string linkbaseRefNs = "http://www.xbrl.org/2003/linkbase";

        /// <summary>
        /// linkbaseRef
        /// </summary>
        public const string linkbaseRef = "linkbaseRef";

        /// <summary>
        /// roleType
        /// </summary>
        public const string roleTypeNs = "http://www.xbrl.org/2003/linkbase";

        /// <summary>
        /// roleType
        /// </summary>
        public const string roleType = "roleType";

        /// <summary>
        /// element
        /// </summary>
        public const string elementNs = "http://www.w3.org/2001/XMLSchema";

        /// <summary>
        /// element
        /// </summary>
        public const string element = "element";

        /// <summary>
        /// definition
        /// </summary>
        public const string definitionNs = "http://www.xbrl.org/2003/linkbase";

        /// <summary>
        /// definition
        /// </summary>
        public const string definition = "definition";

        /// <summary>
        /// usedOn
        /// </summary>
        public const string usedOnNs = "http://www.xbrl.org/2003/linkbase";

        /// <summary>
        /// usedOn
        /// </summary>
        public const string usedOn = "usedOn";

        /// <summary>
        /// complexType
        /// </summary>
        public const string complexTypeNs = "http://www.w3.org/2001/XMLSchema";

        /// <summary>
        /// complexType
        /// </summary>
        public const string complexType = "complexType";

        /// <summary>
        /// restriction
        /// </summary>
        public const string restrictionNs = "http://www.w3.org/2001/XMLSchema";

        /// <summary>
        /// restriction
        /// </summary>
        public const string restriction = "restriction";

        /// <summary>
        /// simpleContent
        /// </summary>
        public const string simpleContentNs = "http://www.w3.org/2001/XMLSchema";

        /// <summary>
        /// simpleContent
        /// </summary>
        public const string simpleContent = "simpleContent";

        /// <summary>
        /// simpleType
        /// </summary>
        public const string simpleTypeNs = "http://www.w3.org/2001/XMLSchema";

        /// <summary>
        /// simpleType
        /// </summary>
        public const string simpleType = "simpleType";

        /// <summary>
        /// sequence
        /// </summary>
        public const string sequenceNs = "http://www.w3.org/2001/XMLSchema";

        /// <summary>
        /// sequence
        /// </summary>
        public const string sequence = "sequence";


        #region Xml Navigation
        /// <summary>
        /// Despite the name, this holds the full XBRL instance namespace URI, the same value as
        /// AttributeName.periodTypeNs. Pair it with the local names below to form qualified names,
        /// for example "{" + instanceprefix + "}context".
        /// </summary>
        public const string instanceprefix = "http://www.xbrl.org/2003/instance";

        /// <summary>
        /// Local name of the context element. AttributeName.contextElement has the same identifier
        /// but holds the xbrldt attribute name "contextElement", so qualify the class when both are
        /// in scope.
        /// </summary>
        public const string contextElement = "context";

        /// <summary>
        /// Local name of the entity identifier. Its scheme attribute is read through
        /// AttributeName.identifierschema.
        /// </summary>
        public const string identifier = "identifier";

        public const string scenario = "scenario";

        /// <summary>
        /// Segment and scenario are the two context containers where explicitMember and typedMember
        /// children appear.
        /// </summary>
        public const string segment = "segment";

        /// <summary>
        /// The 2006 xbrldi namespace is for dimension members in instances. It differs from the
        /// 2005 xbrldt namespace that AttributeName uses for dimension attributes in taxonomies,
        /// and swapping the two matches nothing.
        /// </summary>
        public const string explicitmemeberNs = "http://xbrl.org/2006/xbrldi";

        public const string explicitmemeber = "explicitMember";

        public const string typedmember = "typedMember";

        /// <summary>
        /// Same namespace as explicitmemeberNs, because typed and explicit members both sit in the
        /// xbrldi namespace.
        /// </summary>
        public const string typedmemberNs = "http://xbrl.org/2006/xbrldi";

        /// <summary>
        /// A dated period carries either a single instant or a startDate and endDate pair, so code
        /// reading a period looks for this name or for the pair below.
        /// </summary>
        public const string instantdate = "instant";

        public const string startdate = "startDate";

        public const string enddate = "endDate";


        /// <summary>
        /// Same value as NodeName.schemaRef. C# names are case-sensitive, so both constants can
        /// exist side by side. InstanceType.schemaRefbase combines this name with schemarefprefix
        /// in "{namespace}name" form.
        /// </summary>
        public const string schemaref = "schemaRef";

        /// <summary>
        /// Also a namespace URI despite the name. Its value equals schemaRefNs and linkbaseNs.
        /// </summary>
        public const string schemarefprefix = "http://www.xbrl.org/2003/linkbase";

        /// <summary>
        /// Period and entity are direct children of a context. Unit elements stand beside contexts
        /// at instance level, not inside them.
        /// </summary>
        public const string period = "period";

        public const string entity = "entity";

        public const string unit = "unit";

        public const string measure = "measure";

        /// <summary>
        /// A divide element holds a unitNumerator and a unitDenominator, each with its own measure
        /// children. A unit without divide has its measure children directly.
        /// </summary>
        public const string unitdevide = "divide";

        public const string unitnumerator = "unitNumerator";

        public const string unitdenumerator = "unitDenominator";

        #endregion

        #region XBRL instance file footnotes

        /// <summary>
        /// Local names of the instance footnote link, its footnote resources and the arcs that join
        /// facts to footnotes.
        /// </summary>
        public const string footnotelink = "footnoteLink";

        public const string footnote = "footnote";

        public const string footnotearc = "footnoteArc";

        /// <summary>
        /// Holds a prefixed qualified name, not a local name, so it matches only where the document
        /// binds the xlink prefix. AttributeName.from with fromNs matches by namespace, whatever
        /// prefix the file uses.
        /// </summary>
        public const string footnotefrom = "xlink:from";

        /// <summary>
        /// Same rule as footnotefrom: the "xlink:" prefix is part of the value, so a file that maps
        /// the xlink namespace to another prefix will not match.
        /// </summary>
        public const string footnoteto = "xlink:to";

        #endregion


    }

}
