/*
 * Reads an XSD file through XmlReader and XmlSchema.Read, then maps the schema object model into
 * an XsdSchema. The mapping covers the target namespace and its prefix, imports and includes,
 * annotation documentation, roleType and linkbaseRef entries from appinfo, complex and simple
 * types, and global elements with their XBRL attributes and tuple children. GetRestrictionElement
 * turns each facet collection into a SimpleRestriction for the type mappers. Any exception raised
 * during mapping is appended to the shared log file under a lock, the reader is closed, and the
 * exception is rethrown.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;

namespace TaxonomyLoader
{
    [Serializable]
    public class SchemaClass
    {
        /// <summary>
        /// Returns a new XsdSchema for the file at actualPath. The reader is opened and the schema
        /// read before the try block, so failures at that stage reach the caller without a log
        /// entry.
        /// </summary>
        public XsdSchema ReadSchema(string actualPath)
        {
            XmlReader schemaReader = XmlReader.Create(actualPath);
            XmlSchema schemaDom = XmlSchema.Read(schemaReader, ValidationHandler);
            XsdSchema schema = new XsdSchema();
            try
            {
                schema.TargetNamespace = schemaDom.TargetNamespace;
                // Namespaces lists each declared prefix as Name with its URI as Namespace. The
                // last prefix bound to the target namespace wins, and a default namespace
                // declaration for it yields an empty but non-null prefix, which skips generation
                // below.
                foreach (var qname in schemaDom.Namespaces.ToArray())
                {
                    if (!qname.IsEmpty)
                    {
                        if (qname.Namespace == schemaDom.TargetNamespace)
                        {
                            schema.Prefix = qname.Name;
                        }
                    }
                }

                //In case prefix hasnt been found, create one from the Target Namespace
                if (schema.Prefix == null)
                {
                    // Example: a target namespace ending in "/abc-2020-01-01" has the last segment
                    // "abc-2020-01-01". Letters are taken up to the first digit, giving "abc-",
                    // and the trailing hyphen is trimmed to leave "abc". A segment that starts
                    // with a digit produces an empty prefix.
                    string namespaceEnd = schema.TargetNamespace;
                    string[] ss = namespaceEnd.Split('/');
                    var lastPart = ss[ss.Length - 1];
                    var generated = "";
                    foreach (var letter in lastPart)
                    {
                        if (letter >= '0' && letter <= '9')
                        {
                            break;
                        }
                        else
                        {
                            generated += letter;
                        }
                    }
                    generated = generated.Trim('-');
                    schema.Prefix = generated;
                }

                // imports and includes
                for (int i = 0; i < schemaDom.Includes.Count; i++)
                {

                    // Includes holds imports together with other external references. Anything
                    // that is not an import is recorded as an include, using this schema's own
                    // target namespace as its namespace.
                    var imp = schemaDom.Includes[i] as XmlSchemaImport;
                    XmlSchemaInclude inc;
                    Import impo;
                    if (imp == null)
                    {
                        inc = schemaDom.Includes[i] as XmlSchemaInclude;
                        impo = new Import
                        {
                            ImpNs = schema.TargetNamespace,
                            ImpSchLoc = inc.SchemaLocation

                        };
                        schema.Imports.Add(impo);


                    }
                    else
                    {
                        impo = new Import
                        {
                            ImpNs = imp.Namespace,
                            ImpSchLoc = imp.SchemaLocation

                        };
                        schema.Imports.Add(impo);

                    }




                }


                // Top-level items are dispatched on their exact runtime type. Attributes, groups
                // and other item kinds match no branch and are skipped.
                for (int i = 0; i < schemaDom.Items.Count; i++)
                {
                    var item = schemaDom.Items[i];
                    if (item.GetType() == typeof(XmlSchemaAnnotation))
                    {
                        var annotation = item as XmlSchemaAnnotation;

                        for (int j = 0; j < annotation.Items.Count; j++)
                        {
                            var ai = annotation.Items[j];
                            if (ai.GetType() == typeof(XmlSchemaDocumentation))
                            {
                                // Documentation stays null until the first documentation block
                                // appears. Text from every block and every node is then
                                // concatenated with no separator.
                                if (schema.Documentation == null) schema.Documentation = "";
                                foreach (XmlNode node in (ai as XmlSchemaDocumentation).Markup)
                                {
                                    schema.Documentation += node.InnerText;
                                }
                            }
                            else if (ai.GetType() == typeof(XmlSchemaAppInfo))
                            {
                                // Appinfo markup nodes are examined one by one; only roleType and
                                // linkbaseRef elements in the XBRL linkbase namespace are used.
                                foreach (XmlNode node in (ai as XmlSchemaAppInfo).Markup)
                                {
                                    if (node.LocalName == "roleType" && node.NamespaceURI == "http://www.xbrl.org/2003/linkbase")
                                    {
                                        // Attributes here are matched by plain name, while the
                                        // definition and usedOn children must be in the linkbase
                                        // namespace. Each usedOn element adds one UsedOn entry; if
                                        // there are several definitions, the last one is kept.
                                        RoleType rt = new RoleType();
                                        foreach (object obj in node.Attributes)
                                        {
                                            XmlAttribute attribute = (XmlAttribute)obj;
                                            if (attribute.Name == "roleURI")
                                                rt.RoleUri = attribute.Value;
                                            else if (attribute.Name == "id")
                                                rt.Id = attribute.Value;
                                        }
                                        rt.UsedOn = new List<string>();
                                        foreach (object obj in node.ChildNodes)
                                        {
                                            XmlNode xn = (XmlNode)obj;
                                            if (xn.LocalName == "definition" && xn.NamespaceURI == "http://www.xbrl.org/2003/linkbase")
                                            {
                                                rt.Definition = xn.InnerText;
                                            }
                                            else if (xn.LocalName == "usedOn" && xn.NamespaceURI == "http://www.xbrl.org/2003/linkbase")
                                            {
                                                rt.UsedOn.Add(xn.InnerText);
                                            }
                                        }
                                        schema.RoleTypes.Add(rt);

                                    }
                                    else if (node.LocalName == "linkbaseRef" && node.NamespaceURI == "http://www.xbrl.org/2003/linkbase")
                                    {
                                        // linkbaseRef attributes are matched by local name within
                                        // the XLink namespace, so arcrole, href, role or title
                                        // attributes in any other namespace are ignored.
                                        LinkbaseRef lbr = new LinkbaseRef();
                                        foreach (object ob in node.Attributes)
                                        {
                                            XmlAttribute attr = (XmlAttribute)ob;
                                            if (attr.LocalName == "arcrole" && attr.NamespaceURI == "http://www.w3.org/1999/xlink")
                                            {
                                                lbr.ArcRole = attr.Value;
                                            }
                                            else if (attr.LocalName == "href" && attr.NamespaceURI == "http://www.w3.org/1999/xlink")
                                            {
                                                lbr.Href = attr.Value;
                                            }
                                            else if (attr.LocalName == "role" && attr.NamespaceURI == "http://www.w3.org/1999/xlink")
                                            {
                                                lbr.Role = attr.Value;
                                            }
                                            else if (attr.LocalName == "title" && attr.NamespaceURI == "http://www.w3.org/1999/xlink")
                                            {
                                                lbr.Title = attr.Value;
                                            }
                                        }
                                        schema.LinkbaseRefs.Add(lbr);

                                    }
                                }
                            }
                        }
                    }
                    else if (item.GetType() == typeof(XmlSchemaComplexType))
                    {
                        var complextype = item as XmlSchemaComplexType;
                        // Every top-level complex type is recorded as ComplexTypeSimpleContent.
                        // Restriction and BaseType are filled only for a simple content
                        // restriction, so extensions and complex content leave them unset.
                        // Documentation starts as an empty string here, unlike the schema-level
                        // Documentation.
                        var simpleContentComplexType = new ComplexTypeSimpleContent();

                        simpleContentComplexType.Id = complextype.Id;

                        simpleContentComplexType.Name = complextype.Name;

                        simpleContentComplexType.Documentation = "";

                        var xGS = complextype.Annotation;
                        if (xGS != null)
                        {
                            foreach (XmlSchemaObject obj in xGS.Items)
                            {
                                XmlSchemaObject xy = obj;
                                if (xy.GetType() == typeof(XmlSchemaDocumentation))
                                {
                                    foreach (XmlNode node in (xy as XmlSchemaDocumentation).Markup)
                                    {
                                        XmlNode xn = node;
                                        simpleContentComplexType.Documentation += xn.InnerText;
                                    }
                                }
                            }
                        }

                        var xer = complextype.ContentModel as XmlSchemaSimpleContent;
                        if (xer != null)
                        {
                            var hg = xer.Content as XmlSchemaSimpleContentRestriction;
                            if (hg != null)
                            {
                                simpleContentComplexType.Restriction = GetRestrictionElement(hg.Facets);

                                // XmlQualifiedName.ToString gives the namespace URI, a colon and
                                // the local name. The tuple check further down depends on this
                                // same form for the substitution group.
                                if (!hg.BaseTypeName.IsEmpty)
                                    simpleContentComplexType.BaseType = hg.BaseTypeName.ToString();
                            }
                        }

                        schema.ComplexTypes.Add(simpleContentComplexType);

                    }
                    else if (item.GetType() == typeof(XmlSchemaSimpleType))
                    {
                        var type = item as XmlSchemaSimpleType;
                        var simpleT = new SimpleType();
                        simpleT.Id = type.Id;
                        simpleT.Name = type.Name;

                        // Only restriction content is mapped; list and union simple types keep a
                        // null Restriction and BaseType.
                        var restriction = type.Content as XmlSchemaSimpleTypeRestriction;
                        if (restriction != null)
                        {
                            simpleT.Restriction = GetRestrictionElement(restriction.Facets);

                            if (!restriction.BaseTypeName.IsEmpty)
                                simpleT.BaseType = restriction.BaseTypeName.ToString();
                        }

                        simpleT.Documentation = "";

                        var xGS = type.Annotation;
                        if (xGS != null)
                        {
                            foreach (XmlSchemaObject obj in xGS.Items)
                            {
                                XmlSchemaObject xy = obj;
                                if (xy.GetType() == typeof(XmlSchemaDocumentation))
                                {
                                    foreach (XmlNode node in (xy as XmlSchemaDocumentation).Markup)
                                    {
                                        XmlNode xn = node;
                                        simpleT.Documentation += xn.InnerText;
                                    }
                                }
                            }
                        }

                        schema.SimpleTypes.Add(simpleT);

                    }
                    else if (item.GetType() == typeof(XmlSchemaElement))
                    {
                        var element = item as XmlSchemaElement;
                        // A global element with an anonymous simple type is stored as a SimpleType
                        // named after the element instead of as an XsdElement. Its abstract,
                        // nillable and XBRL attributes are therefore not kept.
                        if (element.SchemaType != null && element.SchemaType.GetType() == typeof(XmlSchemaSimpleType))
                        {
                            var type = element.SchemaType as XmlSchemaSimpleType;
                            var simpleT = new SimpleType();
                            simpleT.Id = element.Id;
                            simpleT.Name = element.Name;

                            var restriction = type.Content as XmlSchemaSimpleTypeRestriction;
                            if (restriction != null)
                            {
                                simpleT.Restriction = GetRestrictionElement(restriction.Facets);

                                if (!restriction.BaseTypeName.IsEmpty)
                                    simpleT.BaseType = restriction.BaseTypeName.ToString();
                            }

                            simpleT.Documentation = "";

                            var xGS = type.Annotation;
                            if (xGS != null)
                            {
                                foreach (XmlSchemaObject obj in xGS.Items)
                                {
                                    XmlSchemaObject xy = obj;
                                    if (xy.GetType() == typeof(XmlSchemaDocumentation))
                                    {
                                        foreach (XmlNode node in (xy as XmlSchemaDocumentation).Markup)
                                        {
                                            XmlNode xn = node;
                                            simpleT.Documentation += xn.InnerText;
                                        }
                                    }
                                }
                            }

                            schema.SimpleTypes.Add(simpleT);
                        }
                        else
                        {
                            var xsdElement = new XsdElement();
                            xsdElement.IsAbstract = element.IsAbstract;
                            xsdElement.Name = element.Name;
                            xsdElement.Nillable = element.IsNillable;
                            xsdElement.Id = element.Id;
                            if (!element.SubstitutionGroup.IsEmpty)
                                xsdElement.SubstitutionGroup = element.SubstitutionGroup.ToString();
                            if (!element.SchemaTypeName.IsEmpty)
                                xsdElement.Type = element.SchemaTypeName.ToString();

                            // UnhandledAttributes carries attributes from namespaces outside XML
                            // Schema, which is where the XBRL balance, periodType and
                            // typedDomainRef attributes appear. Any other foreign attributes are
                            // ignored.
                            if (element.UnhandledAttributes != null)
                            {
                                foreach (var obj in element.UnhandledAttributes)
                                {
                                    XmlAttribute att = obj;
                                    if (att.LocalName == "balance" && att.NamespaceURI == "http://www.xbrl.org/2003/instance")
                                        xsdElement.Balance = att.Value;
                                    if (att.LocalName == "periodType" && att.NamespaceURI == "http://www.xbrl.org/2003/instance")
                                        xsdElement.PeriodType = att.Value;
                                    if (att.LocalName == "typedDomainRef" && att.NamespaceURI == "http://xbrl.org/2005/xbrldt")
                                        xsdElement.TypedDomainRef = att.Value;
                                }
                            }

                            // Tuple children are read from either of two anonymous complex type
                            // shapes: complex content with a restriction that holds a sequence, or
                            // a sequence particle placed directly on the type.
                            if (xsdElement.SubstitutionGroup == "http://www.xbrl.org/2003/instance:tuple")
                            {
                                if (element.SchemaType != null && element.SchemaType.GetType() == typeof(XmlSchemaComplexType))
                                {
                                    var cpType = element.SchemaType as XmlSchemaComplexType;
                                    if (cpType.ContentModel != null && cpType.ContentModel.GetType() == typeof(XmlSchemaComplexContent))
                                    {
                                        XmlSchemaComplexContent src = cpType.ContentModel as XmlSchemaComplexContent;
                                        try
                                        {
                                            // The list is created before the cast chain runs. If
                                            // the content is not a restriction holding a sequence,
                                            // the resulting exception is swallowed, and the tuple
                                            // keeps an empty or partly filled child list.
                                            xsdElement.TupleChildren = new List<TupleChild>();
                                            foreach (var obj in (((src.Content as XmlSchemaComplexContentRestriction).Particle as XmlSchemaSequence).Items))
                                            {
                                                var item2 = obj;
                                                // Only direct element particles are recorded; nested
                                                // choice or sequence groups inside the sequence are
                                                // skipped.
                                                if (item2.GetType() == typeof(XmlSchemaElement))//schemaSequence
                                                {
                                                    var schemaElement = item2 as XmlSchemaElement;
                                                    var tupleChild = new TupleChild();
                                                    // ElementRef comes from the ref attribute. A child
                                                    // declared locally by name has an empty RefName, so
                                                    // its ElementRef is an empty string.
                                                    tupleChild.ElementRef = schemaElement.RefName.ToString();
                                                    // Occurrence example: maxOccurs="unbounded" gives
                                                    // null, meaning no limit, which also avoids
                                                    // converting the decimal maximum to int.
                                                    // maxOccurs="3" gives 3. When the attribute is
                                                    // absent, the string is null and the default of 1 is
                                                    // converted.
                                                    tupleChild.MinOccurs = schemaElement.MinOccursString == "unbounded" ? (int?)null : Convert.ToInt32(schemaElement.MinOccurs);
                                                    tupleChild.MaxOccurs = schemaElement.MaxOccursString == "unbounded" ? (int?)null : Convert.ToInt32(schemaElement.MaxOccurs);
                                                    xsdElement.TupleChildren.Add(tupleChild);
                                                }
                                            }
                                        }
                                        catch
                                        { }
                                    }
                                    else
                                    {
                                        // In this shape TupleChildren is assigned only when the
                                        // particle is a sequence; otherwise it keeps the value the
                                        // new XsdElement started with.
                                        try
                                        {
                                            XmlSchemaComplexType complexType = (XmlSchemaComplexType)element.SchemaType;
                                            if (complexType.Particle is XmlSchemaSequence)
                                            {
                                                XmlSchemaSequence sequence = (XmlSchemaSequence)complexType.Particle;
                                                xsdElement.TupleChildren = new List<TupleChild>();
                                                foreach (var obj in sequence.Items)
                                                {
                                                    var item2 = obj;
                                                    if (item2.GetType() == typeof(XmlSchemaElement))//schemaSequence
                                                    {
                                                        var schemaElement = item2 as XmlSchemaElement;
                                                        var tupleChild = new TupleChild();
                                                        tupleChild.ElementRef = schemaElement.RefName.ToString();
                                                        tupleChild.MinOccurs = schemaElement.MinOccursString == "unbounded" ? (int?)null : Convert.ToInt32(schemaElement.MinOccurs);
                                                        tupleChild.MaxOccurs = schemaElement.MaxOccursString == "unbounded" ? (int?)null : Convert.ToInt32(schemaElement.MaxOccurs);
                                                        xsdElement.TupleChildren.Add(tupleChild);
                                                    }
                                                }
                                            }
                                        }
                                        catch
                                        { }
                                    }
                                }

                            }
                            // Every global element that is not an anonymous simple type is added
                            // here, whether it is a tuple or not.
                            schema.Elements.Add(xsdElement);
                        }


                    }


                }
            }
            catch(Exception exception)
            {
                // Mapping failures are logged only when a log path is configured. The shared lock
                // keeps concurrent loads from interleaving their appends to the same file.
                if (!String.IsNullOrEmpty(TaxonomyLoading._logFilePath))
                {
                    lock (TaxonomyLoading.lockLog)
                    {
                        System.IO.File.AppendAllText(TaxonomyLoading._logFilePath, Environment.NewLine + Environment.NewLine + "TaxonomyLoading: " + DateTime.Now.ToString() + "XsdFileError: " + actualPath + exception.ToString());
                    }
                }
                // The reader is closed before rethrowing so that the file is released; the caller
                // still receives the exception.
                schemaReader.Close();
                throw exception;
            }
            schemaReader.Close();
            return schema;
        }
        /// <summary>
        /// Folds a facet collection into one SimpleRestriction. An empty collection gives a
        /// restriction with every member at its default value.
        /// </summary>
        private SimpleRestriction GetRestrictionElement(XmlSchemaObjectCollection xmlSchObjs)
        {
            SimpleRestriction restriction = new SimpleRestriction();

            foreach (var obj in xmlSchObjs)
            {
                if (obj as XmlSchemaLengthFacet != null)
                {
                    // Length values are parsed as double with the invariant culture, so a decimal
                    // point reads the same under any locale. A repeated length, minLength or
                    // maxLength facet overwrites the earlier value.
                    restriction.Length =
                        Double.Parse(
                            (obj as XmlSchemaLengthFacet).Value,
                            System.Globalization.CultureInfo.InvariantCulture);
                }
                else if (obj as XmlSchemaEnumerationFacet != null)
                {
                    // Enumerations stays null when there is no enumeration facet; otherwise each
                    // value is appended in document order.
                    if (restriction.Enumerations == null) restriction.Enumerations = new List<string>();
                    restriction.Enumerations.Add((obj as XmlSchemaEnumerationFacet).Value);
                }
                else if (obj as XmlSchemaMaxLengthFacet != null)
                {
                    restriction.MaxLength = Double.Parse((obj as XmlSchemaMaxLengthFacet).Value, System.Globalization.CultureInfo.InvariantCulture);
                }
                else if (obj as XmlSchemaMinLengthFacet != null)
                {
                    restriction.MinLength = Double.Parse((obj as XmlSchemaMinLengthFacet).Value, System.Globalization.CultureInfo.InvariantCulture);
                }
                else if (obj as XmlSchemaPatternFacet != null)
                {
                    // Only the last pattern facet is kept. Facets such as minInclusive or
                    // totalDigits match no branch and are ignored.
                    restriction.Pattern = (obj as XmlSchemaPatternFacet).Value;
                }
            }

            return restriction;
        }

        /// <summary>
        /// Because a handler is supplied, XmlSchema.Read reports schema errors here instead of
        /// throwing. The body is empty, so those errors and warnings are discarded and reading
        /// continues.
        /// </summary>
        private void ValidationHandler(object obj, ValidationEventArgs args)
        {

        }

    }

}
