/*
 * Defines serializable data holders for XSD simple types, their restriction facets, item types,
 * and the parts of an XBRL instance document, plus the code that turns tuples and footnotes into
 * XML text. Most classes are plain get/set wrappers with no validation. InstanceData groups the
 * lists that make up one instance, and its constructor and Dispose create and drop those lists
 * together. TupleInstance keeps a prefixed element name in step with its namespace and name, and
 * builds nested tuple XML recursively. For that it looks up each child's definition through
 * TaxonomyManaging and lets the child items render themselves. InstanceFootNote assembles locator,
 * footnote resource and footnote arc markup from fixed string pieces and its ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace TaxonomyLoader
{
    /// <summary>
    /// Xsd simple type
    /// </summary>
    [Serializable]
    public class SimpleType
    {
        #region Properties

        /// <summary>
        /// Each SimpleType property is a bare get/set over its backing field with no checks, so
        /// every value is null until a caller assigns it.
        /// </summary>
        string _name;
        /// <summary>
        /// Name of the Xsd SimpleType
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        string _id;
        /// <summary>
        /// Id of the Xsd SimpleType
        /// </summary>
        public string Id
        {
            get { return _id; }
            set { _id = value; }
        }

        string _documentation;
        /// <summary>
        /// Xml documentation of the item
        /// </summary>
        public string Documentation
        {
            get { return _documentation; }
            set { _documentation = value; }
        }

        /// <summary>
        /// BaseType is kept only as a type name string; nothing here resolves it to another
        /// SimpleType or checks that it exists.
        /// </summary>
        string _baseType;
        /// <summary>
        /// Base type of the Simpletype
        /// </summary>
        public string BaseType
        {
            get { return _baseType; }
            set { _baseType = value; }
        }

        /// <summary>
        /// The setter stores the reference it is given, so changes made through any other holder of
        /// the same SimpleRestriction object show up here too.
        /// </summary>
        SimpleRestriction _restriction;
        /// <summary>
        /// Restriction imposed on the Simpletype
        /// </summary>
        public SimpleRestriction Restriction
        {
            get { return _restriction; }
            set { _restriction = value; }
        }

        #endregion
    }

    /// <summary>
    /// Xsd complex type
    /// </summary>
    [Serializable]
    public class ComplexTypeSimpleContent
    {
        #region Properties

        /// <summary>
        /// Name of the Xsd Type
        /// </summary>
        string _name;
        /// <summary>
        /// Carries the same five members with the same types as SimpleType, but the two classes
        /// share no base type or interface, so code that handles both must treat each one
        /// separately.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Id of the Xsd SimpleType
        /// </summary>
        string _id;
        public string Id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Xml documentation of the item
        /// </summary>
        string _documentation;
        public string Documentation
        {
            get { return _documentation; }
            set { _documentation = value; }
        }

        /// <summary>
        /// Base type of the Simpletype
        /// </summary>
        string _baseType;
        public string BaseType
        {
            get { return _baseType; }
            set { _baseType = value; }
        }

        /// <summary>
        /// Restriction imposed on the Simpletype
        /// </summary>
        SimpleRestriction _restriction;
        public SimpleRestriction Restriction
        {
            get { return _restriction; }
            set { _restriction = value; }
        }

        #endregion
    }

    /// <summary>
    /// Xsd Custom Type
    /// </summary>
    [Serializable]
    public class SimpleRestriction
    {
        #region Properties

        /// <summary>
        /// min length restriction
        /// </summary>
        double? _minLength;
        /// <summary>
        /// The length facets are nullable doubles, so null means the facet was never set, while 0
        /// is a real value that a caller assigned.
        /// </summary>
        public double? MinLength
        {
            get { return _minLength; }
            set { _minLength = value; }
        }

        /// <summary>
        /// max length restriction
        /// </summary>
        double? _maxLength;
        public double? MaxLength
        {
            get { return _maxLength; }
            set { _maxLength = value; }
        }

        /// <summary>
        /// length restriction
        /// </summary>
        double? _length;
        public double? Length
        {
            get { return _length; }
            set { _length = value; }
        }

        /// <summary>
        /// pattern applied on the custom type
        /// </summary>
        string _pattern;
        /// <summary>
        /// Pattern is kept as raw text; nothing in this class compiles it or checks it against
        /// values.
        /// </summary>
        public string Pattern
        {
            get { return _pattern; }
            set { _pattern = value; }
        }

        /// <summary>
        /// value restriction
        /// </summary>
        List<string> _enumerations;
        /// <summary>
        /// Enumerations starts as null rather than empty, so a caller must assign a list before
        /// adding allowed values.
        /// </summary>
        public List<string> Enumerations
        {
            get { return _enumerations; }
            set { _enumerations = value; }
        }

        #endregion
    }

    /// <summary>
    /// ItemType Definitions
    /// </summary>
    [Serializable]
    public class CustomItemType
    {
        #region Properties

        /// <summary>
        /// Name of the Item type
        /// </summary>
        string _itemType;
        /// <summary>
        /// DisplayName makes component-model consumers such as a property grid show the label
        /// ItemType, while code must still use the property name ItemTye.
        /// </summary>
        [DisplayName("ItemType")]
        public string ItemTye
        {
            get { return _itemType; }
            set { _itemType = value; }
        }

        /// <summary>
        /// Base ItemType item belongs to
        /// </summary>
        string _baseItemType;
        /// <summary>
        /// The base item type is a plain name string; no lookup or inheritance of facets happens
        /// here.
        /// </summary>
        public string BaseItemType
        {
            get { return _baseItemType; }
            set { _baseItemType = value; }
        }

        /// <summary>
        /// Minimum length restriction applied on the ItemType
        /// </summary>
        double? _minLength;
        /// <summary>
        /// These facets repeat those of SimpleRestriction but are stored directly on the item type
        /// instead of in a separate restriction object.
        /// </summary>
        public double? MinLength
        {
            get { return _minLength; }
            set { _minLength = value; }
        }

        /// <summary>
        /// Maximum length restriction applied on the ItemType
        /// </summary>
        double? _maxLength;
        public double? MaxLength
        {
            get { return _maxLength; }
            set { _maxLength = value; }
        }

        /// <summary>
        /// Fixed length restriction applied on the ItemType
        /// </summary>
        double? _length;
        public double? Length
        {
            get { return _length; }
            set { _length = value; }
        }

        /// <summary>
        /// Pattern restriction applied on the ItemType
        /// </summary>
        string _pattern;
        public string Pattern
        {
            get { return _pattern; }
            set { _pattern = value; }
        }

        /// <summary>
        /// List of valid values specified for the ItemType
        /// </summary>
        List<string> _enumerations;
        /// <summary>
        /// Like the other list fields here, this stays null until assigned.
        /// </summary>
        public List<string> Enumerations
        {
            get { return _enumerations; }
            set { _enumerations = value; }
        }

        /// <summary>
        /// Xml documentation of the ItemType
        /// </summary>
        string _doc;
        public string Documentation
        {
            get { return _doc; }
            set { _doc = value; }
        }

        string _filenm;
        /// <summary>
        /// Browsable(false) only hides this from property-grid style consumers; it stays public and
        /// settable from code.
        /// </summary>
        [Browsable(false)]
        public string SchemaFileName
        {
            get { return _filenm; }
            set { _filenm = value; }
        }

        string _itemId;
        /// <summary>
        /// Hidden from property grids in the same way as SchemaFileName.
        /// </summary>
        [Browsable(false)]
        public string ItemId
        {
            get { return _itemId; }
            set { _itemId = value; }
        }

        #endregion
    }

    /// <summary>
    /// Instance document base class
    /// </summary>
    [Serializable]
    public class InstanceData : IDisposable
    {
        #region Properties

        /// <summary>
        /// Every list in InstanceData is created empty by the constructor and set to null by
        /// Dispose, so it is non-null only between those two calls unless a caller assigns its own
        /// list.
        /// </summary>
        List<InstanceContext> _insCtxs;
        public List<InstanceContext> insCtxs
        {
            get { return _insCtxs; }
            set { _insCtxs = value; }
        }

        List<InstanceUnit> _insUns;
        public List<InstanceUnit> insUns
        {
            get { return _insUns; }
            set { _insUns = value; }
        }

        List<InstanceElement> _insEls;
        public List<InstanceElement> insEls
        {
            get { return _insEls; }
            set { _insEls = value; }
        }

        List<InstanceFootNote> _insFns;
        public List<InstanceFootNote> insFns
        {
            get { return _insFns; }
            set { _insFns = value; }
        }

        /// <summary>
        /// FileName is neither set by the constructor nor cleared by Dispose, so it stays null
        /// until assigned and keeps its value afterwards.
        /// </summary>
        string _fileName;
        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

        List<string> _schemaRef;
        public List<string> SchemaRef
        {
            get { return _schemaRef; }
            set { _schemaRef = value; }
        }

        List<PrefNs> _namespaces;
        public List<PrefNs> Namespaces
        {
            get { return _namespaces; }
            set { _namespaces = value; }
        }

        List<Locator> _fnLocators;
        public List<Locator> FnLocators
        {
            get { return _fnLocators; }
            set { _fnLocators = value; }
        }

        List<FootNote> _fnNotes;
        public List<FootNote> FnNotes
        {
            get { return _fnNotes; }
            set { _fnNotes = value; }
        }

        List<FootNoteArc> _fnArcs;
        public List<FootNoteArc> FnArcs
        {
            get { return _fnArcs; }
            set { _fnArcs = value; }
        }

        List<ResolveFootNote> _resFootNote;
        public List<ResolveFootNote> ResFootNote
        {
            get { return _resFootNote; }
            set { _resFootNote = value; }
        }

        List<TupleInstance> _tplTnst;
        public List<TupleInstance> TplTnst
        {
            get { return _tplTnst; }
            set { _tplTnst = value; }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Creates all eleven lists empty so callers can Add to any of them at once without null
        /// checks.
        /// </summary>
        public InstanceData()
        {
            SchemaRef = new List<string>();
            insCtxs = new List<InstanceContext>();
            insUns = new List<InstanceUnit>();
            insEls = new List<InstanceElement>();
            insFns = new List<InstanceFootNote>();

            Namespaces = new List<PrefNs>();
            FnLocators = new List<Locator>();
            FnNotes = new List<FootNote>();
            FnArcs = new List<FootNoteArc>();
            ResFootNote = new List<ResolveFootNote>();
            TplTnst = new List<TupleInstance>();
        }
        #endregion

        #region Dispose

        /// <summary>
        /// Only drops the references to the eleven lists; it does not clear or dispose what they
        /// hold, and any list property read afterwards returns null. A second call just assigns
        /// null again.
        /// </summary>
        public void Dispose()
        {
            insCtxs = null;
            insUns = null;
            insEls = null;
            insFns = null;
            SchemaRef = null;
            Namespaces = null;
            FnLocators = null;
            FnNotes = null;
            FnArcs = null;
            ResFootNote = null;
            TplTnst = null;
        }

        #endregion
    }

    /// <summary>
    /// Holds the tuple instance data
    /// </summary>
    [Serializable]
    public class TupleInstance
    {
        #region Properties
        /// <summary>
        /// StrCol and StrRow are plain values set by callers. _grpId defaults to 0 and _tplId to
        /// null until assigned.
        /// </summary>
        private string _elementNs;
        private string _element;
        private string _strCol;
        private int _strRow;
        private string _pref_ele;
        private string _elementHref;
        private List<InstanceElement> _childEles;
        private List<TupleInstance> _childTups;
        private string _tplId;
        private int _grpId;

        public string StrCol
        {
            get { return _strCol; }
            set { _strCol = value; }
        }

        public int StrRow
        {
            get { return _strRow; }
            set { _strRow = value; }
        }
        /// <summary>
        /// Namespace for the tuple element
        /// </summary>
        public string ElementNs
        {
            get { return _elementNs; }
            set
            {
                _elementNs = value;
                // Both setters rebuild prefixElement only once namespace and name are both
                // non-empty, so the two can be set in either order. While either is null or empty,
                // prefixElement keeps whatever value it had before.
                if (_elementNs != null && _elementNs != "" && _element != null && _element != "")
                {
                    // With no prefix map, or a namespace that has no entry, the full namespace is
                    // used as the prefix. For example, namespace N mapped to "p" with element
                    // "Cash" gives "p:Cash", while an unmapped N gives "N:Cash".
                    if (InstanceClass.NamespacesPrefix == null)
                        prefixElement = _elementNs + ":" + _element;
                    else
                    {
                        if (InstanceClass.NamespacesPrefix.ContainsKey(_elementNs))
                            prefixElement = InstanceClass.NamespacesPrefix[_elementNs] + ":" + _element;
                        else prefixElement = _elementNs + ":" + _element;
                    }

                }
            }
        }

        /// <summary>
        /// Tuple element name
        /// </summary>
        public string Element
        {
            get { return _element; }
            set
            {
                _element = value;
                // Applies the same rebuild rule as the ElementNs setter, so setting the name last
                // also brings prefixElement up to date.
                if (_elementNs != null && _elementNs != "" && _element != null && _element != "")
                {
                    if (InstanceClass.NamespacesPrefix == null)
                        prefixElement = _elementNs + ":" + _element;
                    else
                    {
                        if (InstanceClass.NamespacesPrefix.ContainsKey(_elementNs))
                            prefixElement = InstanceClass.NamespacesPrefix[_elementNs] + ":" + _element;
                        else prefixElement = _elementNs + ":" + _element;
                    }
                }
            }
        }

        /// <summary>
        /// Prefix Element
        /// </summary>
        public string prefixElement
        {
            // Because this can be assigned directly, a value written here is replaced the next
            // time ElementNs or Element is set while both are non-empty.
            get { return _pref_ele; }
            set { _pref_ele = value; }
        }

        /// <summary>
        /// Href of tuple element
        /// </summary>
        public string ElementHref
        {
            get { return _elementHref; }
            set { _elementHref = value; }
        }

        /// <summary>
        /// Child elements of the particular tuple
        /// </summary>
        public List<InstanceElement> ChildElements
        {
            get { return _childEles; }
            set { _childEles = value; }
        }

        /// <summary>
        /// Child tuples of the particular tuple
        /// </summary>
        public List<TupleInstance> ChildTuples
        {
            get { return _childTups; }
            set { _childTups = value; }
        }
        #endregion

        #region Compare Tuples

        /// <summary>
        /// Override Equals to Compare Tuples
        /// </summary>
        /// <param name="obj">Tuple object</param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // Compares obj's own ChildElements with the ChildElements of each of this tuple's
            // ChildTuples, matching position by position on InstanceElement.Equals and on value.
            // It returns true for the first child tuple whose elements all match. If this tuple
            // has no child tuples, the result is false.
            bool bEqual = false;
            //Compare input object with tuple to get same instance tuple
            TupleInstance compObj = obj as TupleInstance;
            if (compObj == null)
            {
                return false;
            }
            else
            {
                //Compare each tuple element from tuple set
                foreach (TupleInstance tup in this.ChildTuples)
                {
                    // Only the child tuple's element count is walked. So if obj has extra trailing
                    // elements it can still match, but if obj has fewer elements the check fails
                    // at the first index it lacks.
                    for (int i = 0; i < tup.ChildElements.Count; i++)
                    {
                        //Compare input object with tuple from tuple set by comparing Element and Value 
                        if (i < compObj.ChildElements.Count && compObj.ChildElements[i].Equals(tup.ChildElements[i]) && compObj.ChildElements[i].value == tup.ChildElements[i].value)
                        {
                            bEqual = true;
                        }
                        else
                        {
                            //Once Object elements are unequal then no need of further comparisons
                            bEqual = false;
                            break;
                        }
                    }
                    // A child tuple with no elements leaves bEqual unchanged. bEqual can only
                    // reach this point as false from an earlier pass, because a true result
                    // returns at once, so such a tuple never matches.
                    if (bEqual)
                    {
                        return true;
                    }
                }
                // Reached only when no child tuple matched, so this always returns false here.
                return bEqual;
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Both child lists start empty so GetXml and Equals can iterate them right away. TupleId
        /// starts null and TupleGroupId starts at 0.
        /// </summary>
        public TupleInstance()
        {
            ChildElements = new List<InstanceElement>();
            ChildTuples = new List<TupleInstance>();
        }
        #endregion

        #region Tuple Identification

        /// <summary>
        /// Tuple identifier
        /// </summary>
        public string TupleId
        {
            get { return _tplId; }
            set { _tplId = value; }
        }

        /// <summary>
        /// Tuple group identifier
        /// </summary>
        public int TupleGroupId
        {
            get { return _grpId; }
            set { _grpId = value; }
        }
        #endregion

        #region Get Xml For Tuple Instances

        /// <summary>
        /// Get the XML from Recursive tuple instances
        /// </summary>
        /// <param name="tupInsEleLst">List of tuple instances</param>
        /// <returns>XML in string format</returns>
        public static string GetXmlForTupleInstance(List<TupleInstance> tupInsEleLst)
        {
            // Concatenates the XML of each listed tuple that has at least one child element, then
            // replaces every character outside printable ASCII (codes 32 to 126) with a space.
            StringBuilder sb = new StringBuilder();
            // This instance exists only so the private GetXml can be called. GetXml works entirely
            // from its tpIns argument, not from this object's fields.
            TupleInstance getTupIns = new TupleInstance();
            foreach (TupleInstance inTp in tupInsEleLst)
            {
                if (inTp.ChildElements.Count > 0)
                {
                    getTupIns.GetXml(inTp, ref sb);
                }
            }
            string st = sb.ToString();
            // Replace swaps a character for a space everywhere in st, so later copies of it are
            // already spaces when the loop reaches them. Because one character replaces another,
            // st keeps the same length as sb, and index i still lines up with sb.ToString()[i].
            for (int i = 0; i < st.Length; i++)
            {
                if (st[i] < 32 || st[i] > 126)
                {
                    st = st.Replace(sb.ToString()[i], ' ');
                }
            }

            return st;
        }

        /// <summary>
        /// Get XML from recursive tuple instance.
        /// </summary>
        /// <param name="tpIns">Tuple Instance</param>
        /// <param name="sb">Out Parameter of Stringbuilder</param>
        private void GetXml(TupleInstance tpIns, ref StringBuilder sb)
        {
            // A new TaxonomyManaging is created on each call, including each recursive call, and
            // is used for the href lookups below.
            TaxonomyManaging taxomg = new TaxonomyManaging();
            XsdElement getTypelmt = null;
            if (tpIns.ElementHref != null)
            {
                getTypelmt = taxomg.GetElementDetailByHref(tpIns.ElementHref);
            }

            string[] ns = null;
            if (tpIns.ElementHref != null && tpIns.ElementHref != "")
            {
                // Takes the text after the last ':' in the href, then the part after the first
                // '#', then splits that on '_'. For example, "schema.xsd#p_Cash" gives "p_Cash"
                // and then ["p", "Cash"], so the tag written is <p:Cash>. With "p_Cash_Total",
                // only ns[1] = "Cash" is used.
                string[] arrNS = System.Text.RegularExpressions.Regex.Split(tpIns.ElementHref, @":");
                string getelementData = arrNS[arrNS.Length - 1];
                string[] str1 = System.Text.RegularExpressions.Regex.Split(System.Text.RegularExpressions.Regex.Split(getelementData, "#")[1], @"_");

                ns = str1;

            }

            //start Tag with tuple Element
            sb.Append("<" + ns[0] + ":" + ns[1] + ">");

            //Recursion for Tuple Elements(Inner Tuple)
            for (int t = 0; t < tpIns.ChildElements.Count; t++)
            {
                // Each child element's definition is looked up by its href, and its substitution
                // group decides how it is written: a tuple recurses, an item renders itself, and
                // any other group writes nothing.
                XsdElement getDt = taxomg.GetElementDetailByHref(tpIns.ChildElements[t].ElementHref);


                //For every inner child tuple call the recursive method of
                //the tuple. and create xml for the particular inner tuple
                //from out there.
                if (getDt.SubstitutionGroup == "http://www.xbrl.org/2003/instance:tuple")
                {
                    foreach (TupleInstance inTp in tpIns.ChildTuples)
                    {
                        // A child tuple belongs at this position when the text after the last ':'
                        // in its href equals the child element's href. Every child tuple that
                        // matches is written here, in ChildTuples order.
                        string[] arrNS = System.Text.RegularExpressions.Regex.Split(inTp.ElementHref, @":");
                        string getelementData = arrNS[arrNS.Length - 1];

                        if (getelementData == tpIns.ChildElements[t].ElementHref)
                        {
                            // The nested tuple is built in its own builder and then appended, so
                            // its open tag, body, close tag and newline land as one block inside
                            // the parent.
                            StringBuilder sb1 = new StringBuilder();
                            GetXml(inTp, ref sb1);
                            sb.Append(sb1.ToString());
                        }
                    }
                }
                else if (getDt.SubstitutionGroup == "http://www.xbrl.org/2003/instance:item")
                {
                    // Item children supply their own markup through InstanceElement.GetXml, which
                    // is appended as returned.
                    string st = tpIns.ChildElements[t].GetXml();
                    sb.Append(st);
                }
            }
            //close Tag of tuple element
            sb.Append("</" + ns[0] + ":" + ns[1] + ">");
            // Every tuple, nested ones included, ends with a newline after its closing tag, so
            // each nested block also ends its own line inside the parent.
            sb.Append(Environment.NewLine);
        }
        #endregion
    }
    #region Footnote DataHandling
    [Serializable]
    public class FootNote
    {
        #region FootNote Data Members

        /// <summary>
        /// FootNote holds a language, a label and the note text as plain strings, with no link to
        /// arcs or locators kept here.
        /// </summary>
        private string _lang;

        public string language
        {
            get { return _lang; }
            set { _lang = value; }
        }

        private string _label;

        public string label
        {
            get { return _label; }
            set { _label = value; }
        }

        private string _notes;

        public string value
        {
            get { return _notes; }
            set { _notes = value; }
        }
        #endregion
    }

    [Serializable]
    public class FootNoteArc
    {
        #region Fields

        /// <summary>
        /// The arc ends are label strings only; nothing here ties them to FootNote or Locator
        /// objects.
        /// </summary>
        private string _from;

        public string FromFootnote
        {
            get { return _from; }
            set { _from = value; }
        }

        private string _to;

        public string ToFootnote
        {
            get { return _to; }
            set { _to = value; }
        }

        #endregion
    }

    [Serializable]
    public class ResolveFootNote
    {
        #region Fields

        /// <summary>
        /// Pairs a footnote id with its resolved text; both are plain strings set by callers.
        /// </summary>
        private string _footnoteId;

        public string FootnoteId
        {
            get { return _footnoteId; }
            set { _footnoteId = value; }
        }

        private string _footnoteText;

        public string FootnoteText
        {
            get { return _footnoteText; }
            set { _footnoteText = value; }
        }

        #endregion
    }
    #endregion

    #region InstanceFootNote
    [Serializable]
    public class InstanceFootNote
    {
        /// <summary>
        /// These fixed pieces are joined with ids and text by GetXml and GetXML. Each PartN
        /// constant ends just where a value goes, so the order in which they are appended matters.
        /// </summary>
        public const string LocPart1 = "<link:loc xlink:href=\"#";
        public const string LocPart2 = "\" xlink:label=\"";
        public const string LocPart3 = "\" xlink:type=\"locator\"/>";
        public const string FootnotePart1 = "<link:footnote xlink:label=\"";
        public const string FootnotePart2 = "\" xlink:role=\"http://www.xbrl.org/2003/role/footnote\" xlink:type=\"resource\" xml:lang=\"";
        public const string FootnotePart3 = "\">";
        public const string FootnotePart4 = "</link:footnote>";
        public const string FootnoteArcPart1 = "<link:footnoteArc order=\"1.0\" xlink:arcrole=\"http://www.xbrl.org/2003/arcrole/fact-footnote\" xlink:from=\"";
        public const string FootnoteArcPart2 = "\" xlink:to=\"";
        public const string FootnoteArcPart3 = "\" xlink:type=\"arc\"/>";

        #region Fields
        /// <summary>
        /// Id becomes the locator href target after '#', FromFootnoteId is the locator label and
        /// arc start, and ToFootnoteId is the footnote label and arc end.
        /// </summary>
        private string _id;

        public string Id
        {
            get { return _id; }
            set { _id = value; }
        }

        private string _fromFootnoteId;

        public string FromFootnoteId
        {
            get { return _fromFootnoteId; }
            set { _fromFootnoteId = value; }
        }

        private string _toFootnoteId;

        public string ToFootnoteId
        {
            get { return _toFootnoteId; }
            set { _toFootnoteId = value; }
        }

        private string _footnoteText;

        public string FootnoteText
        {
            get { return _footnoteText; }
            set { _footnoteText = value; }
        }

        private string _pageDetails;

        public string PageDetails
        {
            get { return _pageDetails; }
            set { _pageDetails = value; }
        }
        #endregion

        #region Get XML
        /// <summary>
        /// Builds three lines: a locator, a footnote resource and a fact-footnote arc. For example,
        /// Id "f1", FromFootnoteId "L1", ToFootnoteId "F1" and text "Note" give loc href "#f1" with
        /// label "L1", footnote label "F1" around "Note", and an arc from "L1" to "F1". There is no
        /// newline after the arc.
        /// </summary>
        public string GetXml()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(LocPart1).Append(this.Id).Append(LocPart2).Append(this.FromFootnoteId).Append(LocPart3);
            sb.Append(Environment.NewLine);
            // The xml:lang value comes from the static TaxonomyManaging.language, so every
            // footnote written at the same time gets the same language.
            sb.Append(FootnotePart1).Append(this.ToFootnoteId).Append(FootnotePart2).Append(TaxonomyManaging.language).Append(FootnotePart3);
            sb.Append(this.FootnoteText).Append(FootnotePart4);
            sb.Append(Environment.NewLine);
            sb.Append(FootnoteArcPart1).Append(this.FromFootnoteId).Append(FootnoteArcPart2).Append(this.ToFootnoteId).Append(FootnoteArcPart3);

            return sb.ToString();
        }

        /// <summary>
        /// Writes the same three-part markup for each footnote in order. Unlike GetXml, it adds a
        /// newline after each arc, and it returns an empty string for an empty list.
        /// </summary>
        public static string GetXML(List<InstanceFootNote> instFootnotes)
        {
            StringBuilder sb = new StringBuilder();
            foreach (InstanceFootNote instFn in instFootnotes)
            {
                sb.Append(LocPart1).Append(instFn.Id).Append(LocPart2).Append(instFn.FromFootnoteId).Append(LocPart3);
                sb.Append(Environment.NewLine);
                sb.Append(FootnotePart1).Append(instFn.ToFootnoteId).Append(FootnotePart2).Append(TaxonomyManaging.language).Append(FootnotePart3);
                sb.Append(instFn.FootnoteText).Append(FootnotePart4);
                sb.Append(Environment.NewLine);
                sb.Append(FootnoteArcPart1).Append(instFn.FromFootnoteId).Append(FootnoteArcPart2).Append(instFn.ToFootnoteId).Append(FootnoteArcPart3);
                sb.Append(Environment.NewLine);
            }
            return sb.ToString();
        }
        #endregion
    }
    #endregion
}
