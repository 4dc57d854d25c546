/*
 * Reads an XBRL taxonomy schema with System.Xml.Schema and copies what the loader needs into an
 * XsdSchema. That covers the target namespace and its prefix, imports, top-level documentation,
 * roleType and linkbaseRef entries from appinfo, named complex and simple types with their facets,
 * and top-level elements with their XBRL attributes and tuple children. ReadSchema walks the
 * top-level items once, in order, choosing a branch by exact runtime type. GetRestrictionElement
 * is shared by both type branches to turn a facet list into a SimpleRestriction. The schema is
 * read but never compiled, so types and substitution groups stay qualified-name strings, not
 * resolved objects.
 */
using System.Xml.Schema;
using System.Xml;
using System.Collections.Generic;
using System.IO;

namespace TaxonomyLoaderProcessor
{
    public class SchemaClass
    {
        /// <summary>
        /// actualPath goes straight to XmlReader.Create, so it may be a file path or a URI. The
        /// returned object holds only what the branches below pick out; any other schema content is
        /// dropped.
        /// </summary>
        public XsdSchema ReadSchema(string actualPath)
        {
            XmlReader reader = XmlReader.Create(actualPath);
            XmlSchema xs = XmlSchema.Read(reader, ValidationHandler);
            XsdSchema eis_xs = new XsdSchema();
            eis_xs.TargetNamespace = xs.TargetNamespace;
            // Each pair maps a prefix (Name) to a namespace. When several prefixes map to the
            // target namespace, a later match overwrites an earlier one. A default declaration of
            // the target namespace yields an empty, non-null prefix, which also stops the fallback
            // below from running.
            foreach (XmlQualifiedName q in xs.Namespaces.ToArray())
            {
                if (!q.IsEmpty && q.Namespace == xs.TargetNamespace)
                    eis_xs.Prefix = q.Name;
            }
            // With no declared prefix, one is built from the last '/'-separated segment of the
            // namespace: characters up to the first digit, with hyphens trimmed from both ends.
            // For example, segment abc-2010-01-01 gives abc- before the digit 2, trimmed to abc. A
            // namespace ending in '/' has an empty last segment and gives an empty prefix.
            if (eis_xs.Prefix == null)
            {
                string taxURI = eis_xs.TargetNamespace;
                string[] tmpStr = taxURI.Split('/');
                string last = tmpStr[tmpStr.Length - 1];
                string prefix = "";
                foreach (char ch in last)
                {
                    int i = ch;
                    // 48 to 57 are the character codes of '0' to '9', so collection stops at the
                    // first ASCII digit.
                    if (i >= 48 && i <= 57)
                        break;
                    else
                        prefix += ch;
                }
                prefix = prefix.Trim(new char[] { '-' });
                eis_xs.Prefix = prefix;
            }
            
            // Includes also holds xs:include and xs:redefine entries; only imports are kept, with
            // namespace and schemaLocation exactly as written.
            for (int i = 0; i < xs.Includes.Count; i++)
            {
                XmlSchemaImport tmpImport = xs.Includes[i] as XmlSchemaImport;
                if (tmpImport == null)
                    continue;
                Import imp = new Import() { ImpNs = tmpImport.Namespace, ImpSchLoc = tmpImport.SchemaLocation };
                eis_xs.Imports.Add(imp);
            }
            // Each top-level item is matched with GetType() against an exact type. Items of any
            // other type, such as top-level attributes or groups, are ignored.
            for (int i = 0; i < xs.Items.Count; i++)
            {
                XmlSchemaObject item = xs.Items[i];
                if (item.GetType() == typeof(XmlSchemaAnnotation))
                {
                    XmlSchemaAnnotation annot = item as XmlSchemaAnnotation;
                    for (int j = 0; j < annot.Items.Count; j++)
                    {
                        XmlSchemaObject annotObj = annot.Items[j];
                        if (annotObj.GetType() == typeof(XmlSchemaDocumentation))
                        {
                            // Documentation stays null if the schema has no documentation. Text
                            // from several documentation blocks is joined with no separator
                            // between them.
                            if (eis_xs.Documentation == null)
                                eis_xs.Documentation = "";
                            foreach (XmlNode node1 in (annotObj as XmlSchemaDocumentation).Markup)
                            {
                                eis_xs.Documentation += node1.InnerText;
                            }
                        }
                        else if (annotObj.GetType() == typeof(XmlSchemaAppInfo))
                        {
                            foreach (XmlNode node in (annotObj as XmlSchemaAppInfo).Markup)
                            {
                                // Only roleType and linkbaseRef elements in the XBRL linkbase
                                // namespace are recognised; any other appinfo content is passed
                                // over.
                                if (node.LocalName == "roleType"
                                    && node.NamespaceURI == "http://www.xbrl.org/2003/linkbase")
                                {
                                    RoleType role = new RoleType();
                                    foreach (XmlAttribute attr in node.Attributes)
                                    {
                                        // These attributes are matched by Name, the name as
                                        // written, whereas the linkbaseRef branch below matches
                                        // local name plus the XLink namespace.
                                        if (attr.Name == "roleURI")
                                            role.RoleUri = attr.Value;
                                        else if (attr.Name == "id")
                                            role.Id = attr.Value;
                                    }
                                    // UsedOn starts empty, so a roleType without usedOn children
                                    // gets an empty list, not null. Each usedOn text is added in
                                    // document order, and a repeated definition element overwrites
                                    // the earlier one.
                                    role.UsedOn = new List<string>();
                                    foreach (XmlNode cNode in node.ChildNodes)
                                    {
                                        if (cNode.LocalName == "definition"
                                            && cNode.NamespaceURI == "http://www.xbrl.org/2003/linkbase")
                                        {
                                            role.Definition = cNode.InnerText;
                                        }
                                        else if (cNode.LocalName == "usedOn"
                                                && cNode.NamespaceURI == "http://www.xbrl.org/2003/linkbase")
                                        {
                                            role.UsedOn.Add(cNode.InnerText);
                                        }
                                    }
                                    eis_xs.RoleTypes.Add(role);
                                }
                                else if (node.LocalName == "linkbaseRef"
                                    && node.NamespaceURI == "http://www.xbrl.org/2003/linkbase")
                                {
                                    // Only XLink arcrole, href, role and title attributes are
                                    // read; an attribute that is absent leaves its property unset.
                                    LinkbaseRef linkbaseRef = new LinkbaseRef();
                                    foreach (XmlAttribute attr in node.Attributes)
                                    {
                                        if (attr.LocalName == "arcrole" && attr.NamespaceURI == "http://www.w3.org/1999/xlink")
                                        {
                                            linkbaseRef.ArcRole = attr.Value;
                                        }
                                        else if (attr.LocalName == "href" && attr.NamespaceURI == "http://www.w3.org/1999/xlink")
                                        {
                                            linkbaseRef.Href = attr.Value;
                                        }
                                        else if (attr.LocalName == "role" && attr.NamespaceURI == "http://www.w3.org/1999/xlink")
                                        {
                                            linkbaseRef.Role = attr.Value;
                                        }
                                        else if (attr.LocalName == "title" && attr.NamespaceURI == "http://www.w3.org/1999/xlink")
                                        {
                                            linkbaseRef.Title = attr.Value;
                                        }
                                    }
                                    eis_xs.LinkbaseRefs.Add(linkbaseRef);
                                }
                            }
                        }
                    }
                }
                
                else if (item.GetType() == typeof(XmlSchemaComplexType))
                {
                    XmlSchemaComplexType complexType = item as XmlSchemaComplexType;
                    // Every named complex type is added. Only those with simple content derived by
                    // restriction also get Restriction and BaseType; other content models keep
                    // just id, name and documentation.
                    ComplexTypeSimpleContent complexTypeSimple = new ComplexTypeSimpleContent()
                    {
                        Id = complexType.Id,
                        Name = complexType.Name
                    };
                    // Unlike the schema-level text, type documentation starts as an empty string,
                    // so it is never null even without annotations.
                    complexTypeSimple.Documentation = "";
                    XmlSchemaAnnotation annot = complexType.Annotation;
                    if (annot != null)
                    {
                        foreach (XmlSchemaObject xso in annot.Items)
                        {
                            if (xso.GetType() == typeof(XmlSchemaDocumentation))
                            {             
                                foreach (XmlNode node in (xso as XmlSchemaDocumentation).Markup)
                                {
                                    complexTypeSimple.Documentation += node.InnerText;
                                }
                            }
                        }
                    }
                	
                    XmlSchemaSimpleContent simpleContent = complexType.ContentModel as XmlSchemaSimpleContent;
                    if (simpleContent != null)
                    {
                        XmlSchemaSimpleContentRestriction simpleContentRestriction = simpleContent.Content as XmlSchemaSimpleContentRestriction;
                        if (simpleContentRestriction != null)
                        {
                            complexTypeSimple.Restriction = GetRestrictionElement(simpleContentRestriction.Facets);
                            // XmlQualifiedName.ToString joins the namespace and local name with a
                            // colon, or gives only the name when the namespace is empty.
                            if(!simpleContentRestriction.BaseTypeName.IsEmpty)
                                complexTypeSimple.BaseType = simpleContentRestriction.BaseTypeName.ToString();
                        }
                    }
                    eis_xs.ComplexTypes.Add(complexTypeSimple);
                }
                else if (item.GetType() == typeof(XmlSchemaSimpleType))
                {
                    XmlSchemaSimpleType simpleType = item as XmlSchemaSimpleType;
                    SimpleType simpType = new SimpleType()
                    {
                        Id = simpleType.Id,
                        Name = simpleType.Name,
                    };
                    // Only restriction-derived simple types get Restriction and BaseType; list and
                    // union types leave both unset.
                    XmlSchemaSimpleTypeRestriction simpleTypeRestriction = simpleType.Content as XmlSchemaSimpleTypeRestriction;
                    if (simpleTypeRestriction != null)
                    {
                        simpType.Restriction = GetRestrictionElement(simpleTypeRestriction.Facets);
                        if (!simpleTypeRestriction.BaseTypeName.IsEmpty)
                            simpType.BaseType = simpleTypeRestriction.BaseTypeName.ToString();
                    }

                    simpType.Documentation = "";

                    XmlSchemaAnnotation annot = simpleType.Annotation;
                    if (annot != null)
                    {
                        foreach (XmlSchemaObject xso in annot.Items)
                        {
                            if (xso.GetType() == typeof(XmlSchemaDocumentation))
                            {
                                foreach (XmlNode node in (xso as XmlSchemaDocumentation).Markup)
                                {
                                    simpType.Documentation += node.InnerText;
                                }
                            }
                        }
                    }

                    eis_xs.SimpleTypes.Add(simpType);
                }
                else if (item.GetType() == typeof(XmlSchemaElement))
                {
                    // IsAbstract and IsNillable reflect the attributes as written and are false
                    // when absent.
                    XmlSchemaElement ele = item as XmlSchemaElement;
                    XsdElement el = new XsdElement()
                    {
                        IsAbstract = ele.IsAbstract,
                        Name = ele.Name,
                        Nillable = ele.IsNillable,
                        Id = ele.Id
                    };
                    // SubstitutionGroup and Type are stored as the namespace joined to the local
                    // name by a colon, which is the form the tuple test below compares against.
                    if (!ele.SubstitutionGroup.IsEmpty)
                        el.SubstitutionGroup = ele.SubstitutionGroup.ToString();
                    if(!ele.SchemaTypeName.IsEmpty)
                        el.Type = ele.SchemaTypeName.ToString();
                    // XBRL attributes such as balance, periodType and typedDomainRef are not XSD
                    // attributes, so the reader places them in UnhandledAttributes. Each is
                    // matched by local name and namespace, and one that is absent leaves its
                    // property null.
                    if (ele.UnhandledAttributes != null)
                    {
                        foreach (XmlAttribute attr in ele.UnhandledAttributes)
                        {
                            if (attr.LocalName == "balance" && attr.NamespaceURI == "http://www.xbrl.org/2003/instance")
                            {
                                el.Balance = attr.Value;
                            }
                            if (attr.LocalName == "periodType" && attr.NamespaceURI == "http://www.xbrl.org/2003/instance")
                            {
                                el.PeriodType = attr.Value;
                            }
                            if (attr.LocalName == "typedDomainRef" && attr.NamespaceURI == "http://xbrl.org/2005/xbrldt")
                            {
                                el.TypedDomainRef = attr.Value;
                            }
                        }
                    }
                    // Tuple children are read only for tuples declared with an inline anonymous
                    // complexType. A tuple that points to a named type gets no TupleChildren.
                    if (el.SubstitutionGroup == "http://www.xbrl.org/2003/instance:tuple"
                        && ele.SchemaType != null
                        && ele.SchemaType.GetType() == typeof(XmlSchemaComplexType))
                    {
                        XmlSchemaComplexType schType = ele.SchemaType as XmlSchemaComplexType;
                        // Complex-content branch: child references come from the sequence inside a
                        // complexContent restriction. If the content is not a restriction, or its
                        // particle is not a sequence, the null dereference is caught by the empty
                        // catch. TupleChildren is then left as the empty or partly filled list
                        // created first.
                        if (schType.ContentModel != null && schType.ContentModel.GetType() == typeof(XmlSchemaComplexContent))
                        {
                            XmlSchemaComplexContent complexCont = schType.ContentModel as XmlSchemaComplexContent;
                            try
                            {
                                el.TupleChildren = new List<TupleChild>();
                                XmlSchemaComplexContentRestriction complexRest = complexCont.Content as XmlSchemaComplexContentRestriction;
                                XmlSchemaSequence schemaSeq = complexRest.Particle as XmlSchemaSequence;

                                foreach (XmlSchemaObject schOb in schemaSeq.Items)
                                {
                                    if (schOb.GetType() == typeof(XmlSchemaElement))
                                    {
                                        XmlSchemaElement xschEl = schOb as XmlSchemaElement;
                                        TupleChild tupleChild = new TupleChild();
                                        // RefName is the ref target as namespace:name; a child
                                        // declared locally without ref has an empty RefName.
                                        tupleChild.ElementRef = xschEl.RefName.ToString();
                                        
                                        // An unbounded value becomes null, and otherwise the
                                        // decimal bound is cast to int: minOccurs 0 gives 0 and
                                        // maxOccurs unbounded gives null. When the attribute is
                                        // absent the string is null, so the particle default of 1
                                        // is used.
                                        tupleChild.MinOccurs = xschEl.MinOccursString == "unbounded" ? (int?)null : (int)xschEl.MinOccurs;
                                        tupleChild.MaxOccurs = xschEl.MaxOccursString == "unbounded" ? (int?)null : (int)xschEl.MaxOccurs;
                                        el.TupleChildren.Add(tupleChild);
                                    }
                                }
                            }
                            catch { }
                        }
                        else
                        {
                            // Without a complex content model, children come straight from the
                            // type's own particle. Only a sequence is read; a choice or all
                            // particle leaves TupleChildren null.
                            try
                            {
                            // This cast cannot fail, because the enclosing condition already
                            // required an XmlSchemaComplexType.
                            XmlSchemaComplexType xscTmp = (XmlSchemaComplexType)ele.SchemaType;
                            if (xscTmp.Particle is XmlSchemaSequence)
                            {
                                XmlSchemaSequence schemaSeq = (XmlSchemaSequence)xscTmp.Particle;
                                el.TupleChildren = new List<TupleChild>();
                                foreach (XmlSchemaObject schOb in schemaSeq.Items)
                                {
                                    if (schOb.GetType() == typeof(XmlSchemaElement))
                                    {
                                        XmlSchemaElement xschEl = schOb as XmlSchemaElement;
                                        TupleChild tupleChild = new TupleChild();
                                        tupleChild.ElementRef = xschEl.RefName.ToString();
                                        tupleChild.MinOccurs = xschEl.MinOccursString == "unbounded" ? (int?)null : (int)xschEl.MinOccurs;
                                        tupleChild.MaxOccurs = xschEl.MaxOccursString == "unbounded" ? (int?)null : (int)xschEl.MaxOccurs;
                                        el.TupleChildren.Add(tupleChild);
                                    }
                                }
                             }
                            }
                            catch { }
                        }
                    }

                    eis_xs.Elements.Add(el);
                }
            }
            // XmlSchema.Read has already consumed the reader; it is closed only once every item
            // has been copied.
            reader.Close();
            return eis_xs;
        }

        /// <summary>
        /// Builds one SimpleRestriction from a facet collection. Facets not listed here, such as
        /// minInclusive, totalDigits or whiteSpace, are ignored. Enumerations stays null when there
        /// are none and otherwise keeps the values in document order; for a repeated length,
        /// maxLength, minLength or pattern facet, the last one wins.
        /// </summary>
        private SimpleRestriction GetRestrictionElement(XmlSchemaObjectCollection xmlSchObjs)
        {
            SimpleRestriction restriction = new SimpleRestriction();
            foreach(XmlSchemaObject xsoTmp in xmlSchObjs)
            {
                if(xsoTmp is XmlSchemaLengthFacet)
                    restriction.Length = double.Parse((xsoTmp as XmlSchemaLengthFacet).Value);
                else if(xsoTmp is XmlSchemaEnumerationFacet)
                {
                    if (restriction.Enumerations == null)
                        restriction.Enumerations = new List<string>();
                    restriction.Enumerations.Add((xsoTmp as XmlSchemaEnumerationFacet).Value);
                }
                else if (xsoTmp is XmlSchemaMaxLengthFacet)
                    restriction.MaxLength = double.Parse((xsoTmp as XmlSchemaMaxLengthFacet).Value);
                else if (xsoTmp is XmlSchemaMinLengthFacet)
                    restriction.MinLength = double.Parse((xsoTmp as XmlSchemaMinLengthFacet).Value);
                else if (xsoTmp is XmlSchemaPatternFacet)
                    restriction.Pattern = (xsoTmp as XmlSchemaPatternFacet).Value;
            }
            return restriction;
        }

         /// <summary>
         /// XmlSchema.Read reports schema errors and warnings here instead of throwing them; the
         /// empty body discards them, so reading carries on with whatever objects the reader
         /// produced.
         /// </summary>
         void ValidationHandler(object obj, ValidationEventArgs args)
         {
         }

    }
}
