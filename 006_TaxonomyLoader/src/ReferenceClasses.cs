/*
 * Reads a reference linkbase forward-only with XmlReader. Within each referenceLink it collects
 * locators, arcs and reference nodes keyed by label. When the link closes, it joins them: every
 * arc whose to-label names references and whose from-label names a locator yields one Reference
 * per node, pairing the locator's href with that node. Labels are resolved only inside the same
 * referenceLink.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace TaxonomyLoader
{
    #region " REFERENCE CLASSES "

    /// <summary>
    /// Reads a reference linkbase: each element's references (link:reference with its ref:* parts)
    /// </summary>
    [Serializable]
    public class ReferenceClasses
    {
        public ReferenceLinkbase ReadReferenceLinkbase(string path)
        {
            ReferenceLinkbase rlb = new ReferenceLinkbase();
            rlb.References = new List<Reference>();
            // The finally block closes the reader even when parsing throws, and the exception
            // still reaches the caller.
            XmlReader reader = XmlReader.Create(path);
            try
            {
                while (reader.Read())
                {
                    // The element check keeps the referenceLink end tag from starting a new link.
                    if (reader.LocalName == "referenceLink" && reader.NamespaceURI == "http://www.xbrl.org/2003/linkbase" && reader.NodeType == XmlNodeType.Element)
                    {
                        List<Locator> locs = new List<Locator>();
                        List<ReferenceArc> arcs = new List<ReferenceArc>();
                        Dictionary<string, List<ReferenceNode>> nodes = new Dictionary<string, List<ReferenceNode>>();

                        while (reader.Read())
                        {
                            if (reader.LocalName == "loc" && reader.NamespaceURI == "http://www.xbrl.org/2003/linkbase")
                            {
                                Locator loc = new Locator();
                                loc.Href = reader.GetAttribute("href", "http://www.w3.org/1999/xlink");
                                loc.Label = reader.GetAttribute("label", "http://www.w3.org/1999/xlink");
                                locs.Add(loc);
                            }
                            else if (reader.LocalName == "referenceArc" && reader.NamespaceURI == "http://www.xbrl.org/2003/linkbase")
                            {
                                ReferenceArc arc = new ReferenceArc();
                                arc.ArcRole = reader.GetAttribute("arcrole", "http://www.w3.org/1999/xlink");
                                arc.From = reader.GetAttribute("from", "http://www.w3.org/1999/xlink");
                                arc.To = reader.GetAttribute("to", "http://www.w3.org/1999/xlink");
                                double order;
                                // Order is parsed with the invariant culture, so "1.5" reads the
                                // same on any locale. A missing or unparseable order leaves Order
                                // at its default.
                                if (double.TryParse(reader.GetAttribute("order"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out order))
                                    arc.Order = order;
                                arcs.Add(arc);
                            }
                            else if (reader.LocalName == "reference" && reader.NamespaceURI == "http://www.xbrl.org/2003/linkbase" && reader.NodeType == XmlNodeType.Element)
                            {
                                string label = reader.GetAttribute("label", "http://www.w3.org/1999/xlink");
                                // ReadSubtree limits ReadReferenceNode to this reference element.
                                // Closing that subtree leaves the outer reader on the element's
                                // end.
                                ReferenceNode node = ReadReferenceNode(reader.ReadSubtree());
                                node.Label = label;
                                // Several references may share a label, and all of them are kept,
                                // in document order.
                                if (!nodes.ContainsKey(label))
                                    nodes.Add(label, new List<ReferenceNode>());
                                nodes[label].Add(node);
                            }
                            else if (reader.LocalName == "referenceLink" && reader.NamespaceURI == "http://www.xbrl.org/2003/linkbase")
                            {
                                // The link's end tag stops the inner loop, and the outer loop then
                                // looks for the next referenceLink.
                                break;
                            }
                        }

                        // an arc joins the locator of an element (from) to its references (to)
                        foreach (ReferenceArc arc in arcs)
                        {
                            // Arcs whose to-label names no reference are skipped. The arcrole is
                            // stored but not checked here.
                            if (!nodes.ContainsKey(arc.To))
                                continue;
                            // For example, one locator labelled L and two references labelled R,
                            // joined by an arc from L to R, give two References with the same
                            // href.
                            foreach (Locator loc in locs)
                            {
                                if (loc.Label != arc.From)
                                    continue;
                                foreach (ReferenceNode node in nodes[arc.To])
                                {
                                    rlb.References.Add(new Reference() { Hrefs = loc.Href, RfNode = node });
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                reader.Close();
            }
            return rlb;
        }

        /// <summary>
        /// Fills one ReferenceNode from a reference element's subtree and closes that subtree when
        /// done.
        /// </summary>
        private ReferenceNode ReadReferenceNode(XmlReader part)
        {
            ReferenceNode node = new ReferenceNode();
            // The first Read lands on the reference element itself, so its role can be read. The
            // second Read moves to its first child.
            part.Read();
            node.Role = part.GetAttribute("role", "http://www.w3.org/1999/xlink");
            part.Read();
            while (!part.EOF)
            {
                // Text, whitespace and end tags are stepped over. Only child elements carry parts.
                if (part.NodeType != XmlNodeType.Element)
                {
                    part.Read();
                    continue;
                }
                // each part (ref:Name, ref:Paragraph, ...) fills the ReferenceNode property of that name
                string name = part.LocalName;
                // ReadElementContentAsString already moves past the element, so the loop does not
                // Read again and the continue below cannot repeat a node.
                string value = part.ReadElementContentAsString();
                // The lookup ignores case, and parts with no matching property are dropped.
                System.Reflection.PropertyInfo pi = typeof(ReferenceNode).GetProperty(name, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.IgnoreCase);
                if (pi == null)
                    continue;
                // DateTime properties are parsed with the invariant culture, and an unparseable
                // value leaves the default. Every other property gets the raw string.
                if (pi.PropertyType == typeof(DateTime))
                {
                    DateTime date;
                    if (DateTime.TryParse(value, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out date))
                        pi.SetValue(node, date, null);
                }
                else
                {
                    pi.SetValue(node, value, null);
                }
            }
            // Closing the subtree moves the outer reader to the end of the reference element.
            part.Close();
            return node;
        }
    }

    #endregion
}
