/*
 * Plain serializable models of an XBRL taxonomy schema: XsdSchema groups imports, linkbase
 * references, role types, element declarations and types, with a file name, prefix and target
 * namespace. Import, LinkbaseRef and RoleType also provide static methods that render their lists
 * as XML fragments for a schema document, drawing on TaxonomyLoading's shared schema path map.
 * XsdElement describes a concept declaration, and TupleChild and TupleChildData describe tuple
 * content and a nested tree of tuple members.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;

namespace TaxonomyLoader
{
    /// <summary>
    /// Aggregate model of one schema file. Its lists are created by the constructor and exposed
    /// through settable properties.
    /// </summary>
    [Serializable]
    public class XsdSchema
    {
        #region Constructor

        /// <summary>
        /// Starting every list as empty lets callers Add to them at once; assigning a property
        /// afterwards can still replace a list with null.
        /// </summary>
        public XsdSchema()
        {
            Imports = new List<Import>();
            LinkbaseRefs = new List<LinkbaseRef>();
            RoleTypes = new List<RoleType>();
            Elements = new List<XsdElement>();
            ComplexTypes = new List<ComplexTypeSimpleContent>();
            SimpleTypes = new List<SimpleType>();
        }

        #endregion

        #region Properties

        private List<Import> imports;

        public List<Import> Imports
        {
            get { return imports; }
            set { imports = value; }
        }

        private List<LinkbaseRef> linkbaseRefs;

        public List<LinkbaseRef> LinkbaseRefs
        {
            get { return linkbaseRefs; }
            set { linkbaseRefs = value; }
        }

        private List<RoleType> roleTypes;

        public List<RoleType> RoleTypes
        {
            get { return roleTypes; }
            set { roleTypes = value; }
        }

        private List<XsdElement> elements;

        public List<XsdElement> Elements
        {
            get { return elements; }
            set { elements = value; }
        }

        private string targetNamespace;

        public string TargetNamespace
        {
            get { return targetNamespace; }
            set { targetNamespace = value; }
        }
        private string prefix;

        public string Prefix
        {
            get { return prefix; }
            set { prefix = value; }
        }

        private string documentation;

        public string Documentation
        {
            get { return documentation; }
            set { documentation = value; }
        }

        private List<ComplexTypeSimpleContent> complexTypes;

        public List<ComplexTypeSimpleContent> ComplexTypes
        {
            get { return complexTypes; }
            set { complexTypes = value; }
        }
        private List<SimpleType> simpleTypes;

        public List<SimpleType> SimpleTypes
        {
            get { return simpleTypes; }
            set { simpleTypes = value; }
        }
        private string fileName;

        public string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }
        #endregion


    }

    /// <summary>
    /// One xsd:import entry: the imported namespace and its schema location.
    /// </summary>
    [Serializable]
    public class Import
    {
        private string impns;
        private string impschloc;

        public string ImpNs
        {
            get { return impns; }
            set { impns = value; }
        }
        public string ImpSchLoc
        {
            get { return impschloc; }
            set { impschloc = value; }
        }

        /// <summary>
        /// Gets import string which is to be added into Schema
        /// </summary>
        /// <param name="imports">imports</param>
        /// <returns>string with imports</returns>
        public static string GetImportString(List<Import> imports)
        {
            // For each import, ImpSchLoc must be non-null. Locations starting with "http" are
            // written unchanged. Other locations are reduced to their last path segment and looked
            // up in TaxonomyLoading.SchemaNameRelPaths, and the original text is used when no
            // entry exists. For example, "../core/base.xsd" looks up "base.xsd".
            StringBuilder importString = new StringBuilder();
            foreach (var item in imports)
            {
                importString.Append("<xsd:import namespace=\"");
                importString.Append(item.ImpNs);
                importString.Append("\" schemaLocation=\"");
                if (item.ImpSchLoc.StartsWith("http"))
                    importString.Append(item.ImpSchLoc);
                else
                {
                    string[] words = item.ImpSchLoc.Split('/');
                    string xsdNam = words[words.Length - 1];
                    if (TaxonomyLoading.SchemaNameRelPaths.ContainsKey(xsdNam))
                        importString.Append(TaxonomyLoading.SchemaNameRelPaths[xsdNam]);
                    else
                        importString.Append(item.ImpSchLoc);
                }
                importString.Append("\"/>");
                importString.Append(Environment.NewLine);
            }

            string tmpStr = importString.ToString();

            // The xbrldt and the two dtr type imports are appended at the end unless identical
            // text, including the trailing newline, is already present. An import of the same
            // namespace with a different location is not detected.
            string xbrldtImpor = "<xsd:import namespace=\"http://xbrl.org/2005/xbrldt\" schemaLocation=\"http://www.xbrl.org/2005/xbrldt-2005.xsd\"/>" + Environment.NewLine;
            string dtrnumImpor = "<xsd:import namespace=\"http://www.xbrl.org/dtr/type/numeric\" schemaLocation=\"http://www.xbrl.org/dtr/type/numeric-2009-12-16.xsd\"/>" + Environment.NewLine;
            string dtrnonNumImpor = "<xsd:import namespace=\"http://www.xbrl.org/dtr/type/non-numeric\" schemaLocation=\"http://www.xbrl.org/dtr/type/nonNumeric-2009-12-16.xsd\"/>" + Environment.NewLine;
            if (!tmpStr.Contains(xbrldtImpor)) tmpStr += xbrldtImpor;
            if (!tmpStr.Contains(dtrnumImpor)) tmpStr += dtrnumImpor;
            if (!tmpStr.Contains(dtrnonNumImpor)) tmpStr += dtrnonNumImpor;
            return tmpStr;
        }

    }

    /// <summary>
    /// One linkbaseRef entry for a schema's appinfo, with href, role, arcrole and title.
    /// </summary>
    [Serializable]
    public class LinkbaseRef
    {
        private string href;

        public string Href
        {
            get { return href; }
            set { href = value; }
        }

        private string role;

        public string Role
        {
            get { return role; }
            set { role = value; }
        }

        private string arcrole;

        public string ArcRole
        {
            get { return arcrole; }
            set { arcrole = value; }
        }

        private string title;

        public string Title
        {
            get { return title; }
            set { title = value; }
        }
        /// <summary>
        /// gets linkbase Refs
        /// </summary>
        /// <param name="linkrfs">linkbase refs</param>
        /// <returns>string builder with linkbase refs</returns>
        public static StringBuilder GetLinkBaseString(List<LinkbaseRef> linkrfs)
        {
            // Role is written only when non-null, while href and arcrole are always written. Title
            // is not written. Returns the builder itself so that callers can append it directly.
            StringBuilder linkBaseRefs = new StringBuilder();
            foreach (var item in linkrfs)
            {
                linkBaseRefs.Append("<link:linkbaseRef ");
                linkBaseRefs.Append("xlink:type=\"simple");
                linkBaseRefs.Append("\" xlink:href=\"" + item.Href);
                if (item.Role != null)
                    linkBaseRefs.Append("\" xlink:role=\"" + item.Role);
                linkBaseRefs.Append("\" xlink:arcrole=\"" + item.ArcRole);
                linkBaseRefs.Append("\" />");
                linkBaseRefs.Append(Environment.NewLine);
            }
            return linkBaseRefs;
        }
    }
    /// <summary>
    /// A custom role definition: its URI, the id used as an href fragment, a description, and the
    /// link element names it is used on.
    /// </summary>
    [Serializable]
    public class RoleType
    {
        private string roleUri;

        public string RoleUri
        {
            get { return roleUri; }
            set { roleUri = value; }
        }
        private string id;

        public string Id
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// UsedOn starts as an empty list, which lets WriteDefinitionLinkbase call Contains and Add
        /// on new instances directly.
        /// </summary>
        public RoleType()
        {
            UsedOn = new List<string>();
        }
        private string definition;

        public string Definition
        {
            get { return definition; }
            set { definition = value; }
        }

        private List<string> usedOn;

        public List<string> UsedOn
        {
            get { return usedOn; }
            set { usedOn = value; }
        }

        /// <summary>
        /// Gets all app info string for xsd schema
        /// </summary>
        /// <param name="roleTyps">role Types</param>
        /// <param name="lnkbaseref">linkbase refs</param>
        /// <param name="prsFilNam">Presentatin filename</param>
        /// <param name="calFilNam">Calculation filename</param>
        /// <param name="defFilNam">Definition filename</param>
        /// <param name="labFilNam">Label filename</param>
        /// <returns>string with app info</returns>
        public static string GetAppInfoString(List<RoleType> roleTyps, List<LinkbaseRef> lnkbaseref, string prsFilNam, string calFilNam, string defFilNam,string labFilNam)
        {
            // Produces the xsd:annotation/xsd:appinfo block. First come the standard presentation,
            // calculation, definition and label linkbaseRefs for each file name that is not
            // exactly "", then the extra linkbaseRefs when the list is non-empty, and then one
            // roleType per entry. Only the Definition text is escaped through
            // SecurityElement.Escape, so characters such as & and < in it become entities. Each
            // UsedOn value becomes one usedOn element, and an empty list writes none.
            StringBuilder annotation = new StringBuilder();
            annotation.Append("<xsd:annotation>");
            annotation.Append(Environment.NewLine);
            annotation.Append("<xsd:appinfo>");
            annotation.Append(Environment.NewLine);
            //LinkbaseRefs for Presentation,calculation,definition,label
            if (prsFilNam != "")
            {
                annotation.Append("<link:linkbaseRef xlink:type=\"simple\" xlink:href=\"");
                annotation.Append(prsFilNam);
                annotation.Append("\" xlink:role=\"http://www.xbrl.org/2003/role/presentationLinkbaseRef\" xlink:arcrole=\"http://www.w3.org/1999/xlink/properties/linkbase\"/>");
                annotation.Append(Environment.NewLine);
            }
            if (calFilNam != "")
            {
                annotation.Append("<link:linkbaseRef xlink:type=\"simple\" xlink:href=\"");
                annotation.Append(calFilNam);
                annotation.Append("\" xlink:role=\"http://www.xbrl.org/2003/role/calculationLinkbaseRef\" xlink:arcrole=\"http://www.w3.org/1999/xlink/properties/linkbase\"/>");
                annotation.Append(Environment.NewLine);
            }
            if (defFilNam != "")
            {
                annotation.Append("<link:linkbaseRef xlink:type=\"simple\" xlink:href=\"");
                annotation.Append(defFilNam);
                annotation.Append("\" xlink:role=\"http://www.xbrl.org/2003/role/definitionLinkbaseRef\" xlink:arcrole=\"http://www.w3.org/1999/xlink/properties/linkbase\"/>");
                annotation.Append(Environment.NewLine);
            }
            if (labFilNam != "")
            {
                annotation.Append("<link:linkbaseRef xlink:type=\"simple\" xlink:href=\"");
                annotation.Append(labFilNam);
                annotation.Append("\" xlink:role=\"http://www.xbrl.org/2003/role/labelLinkbaseRef\" xlink:arcrole=\"http://www.w3.org/1999/xlink/properties/linkbase\"/>");
                annotation.Append(Environment.NewLine);
            }

            if (lnkbaseref != null)
            {
                if (lnkbaseref.Count > 0)
                {
                    StringBuilder lnkRef = LinkbaseRef.GetLinkBaseString(lnkbaseref);
                    annotation.Append(lnkRef);
                }
            }
            
            foreach (var item in roleTyps)
            {
                annotation.Append("<link:roleType roleURI=\"");
                annotation.Append(item.RoleUri);
                annotation.Append("\" id=\"");
                annotation.Append(item.Id);
                annotation.Append("\">");
                annotation.Append(Environment.NewLine);
                annotation.Append("<link:definition>");
                annotation.Append(System.Security.SecurityElement.Escape(item.Definition));
                annotation.Append("</link:definition>");
                annotation.Append(Environment.NewLine);
                foreach (var item2 in item.UsedOn)
                {
                    annotation.Append("<link:usedOn>");
                    annotation.Append(item2);
                    annotation.Append("</link:usedOn>");
                    annotation.Append(Environment.NewLine);
                }
                annotation.Append("</link:roleType>");
                annotation.Append(Environment.NewLine);
            }
            annotation.Append("</xsd:appinfo>");
            annotation.Append(Environment.NewLine);
            annotation.Append("</xsd:annotation>");
            annotation.Append(Environment.NewLine);
            return annotation.ToString();
        }
    }

    /// <summary>
    /// One concept declaration. IsAbstract and Nillable default to false, and TypedDomainRef keeps
    /// only the last path segment of whatever is assigned.
    /// </summary>
    [Serializable]
    public class XsdElement
    {
        private string name;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        private string id;

        public string Id
        {
            get { return id; }
            set { id = value; }
        }
        private string type;

        public string Type
        {
            get { return type; }
            set { type = value; }
        }

        private bool _isAbstract;

        public bool IsAbstract
        {
            get { return _isAbstract; }
            set { _isAbstract = value; }
        }

        private string substitutionGroup;

        public string SubstitutionGroup
        {
            get { return substitutionGroup; }
            set { substitutionGroup = value; }
        }

        private bool nillable;

        public bool Nillable
        {
            get { return nillable; }
            set { nillable = value; }
        }

        private string periodType;

        public string PeriodType
        {
            get { return periodType; }
            set { periodType = value; }
        }

        private string balance;

        public string Balance
        {
            get { return balance; }
            set { balance = value; }
        }
        private string _TypedDomainRef;

        public string TypedDomainRef
        {
            get { return _TypedDomainRef; }
            set { _TypedDomainRef = ResolveTypedDomain(value); }
        }

        /// <summary>
        /// Returns the text after the last '/', or the value unchanged when it has none. For
        /// example, "schemas/types.xsd#dom" becomes "types.xsd#dom". A null value throws, because
        /// Contains is called on it.
        /// </summary>
        private string ResolveTypedDomain(string href)
        {
            string[] wors = null;
            if (href.Contains('/'))
            {
                wors = href.Split('/');
                href = wors[wors.Length - 1];
            }
            return href;
        }

        private List<TupleChild> tupleChildren;

        /// <summary>
        /// Hides the tuple child list from property browsers that honour Browsable.
        /// </summary>
        [Browsable(false)]
        public List<TupleChild> TupleChildren
        {
            get { return tupleChildren; }
            set { tupleChildren = value; }
        }
    }

    #region tuple element
    /// <summary>
    /// One child reference in a tuple's content model. A null MinOccurs or MaxOccurs means the
    /// value was not set.
    /// </summary>
    [Serializable]
    public class TupleChild
    {
        private string elementRef;

        public string ElementRef
        {
            get { return elementRef; }
            set { elementRef = value; }
        }
        private int? minOccurs;

        public int? MinOccurs
        {
            get { return minOccurs; }
            set { minOccurs = value; }
        }
        private int? maxOccurs;

        public int? MaxOccurs
        {
            get { return maxOccurs; }
            set { maxOccurs = value; }
        }
    }
    /// <summary>
    /// A node in a tree of tuple members: an href, the XsdElement it belongs to, nested children
    /// and optional occurrence bounds.
    /// </summary>
    [Serializable]
    public class TupleChildData
    {
        private string href;

        public string Href
        {
            get { return href; }
            set { href = value; }
        }
        private XsdElement parentElement;

        public XsdElement ParentElement
        {
            get { return parentElement; }
            set { parentElement = value; }
        }

        private List<TupleChildData> tupleChild;

        public List<TupleChildData> TupleChild
        {
            get { return tupleChild; }
            set { tupleChild = value; }
        }

        private int? minOccurs;

        public int? MinOccurs
        {
            get { return minOccurs; }
            set { minOccurs = value; }
        }
        private int? maxOccurs;

        public int? MaxOccurs
        {
            get { return maxOccurs; }
            set { maxOccurs = value; }
        }

    }
    #endregion
}
