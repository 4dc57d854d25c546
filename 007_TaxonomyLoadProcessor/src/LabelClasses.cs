/*
 * Reads an XBRL label linkbase file and returns one LabelLinkbase holding a LabelLink for each
 * labelLink element found. A single forward-only XmlReader walks the file. Inside each labelLink
 * it gathers arcs, locators and label resources into separate lists. It then joins them so each
 * arc carries a concept href and the text, language and role of its label, with one arc per
 * matching label.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.Linq;

namespace TaxonomyLoaderProcessor
{
    public class LabelClasses
    {
        public LabelLinkbase ReadLabelLinkbase(string path)
        {
            LabelLinkbase linkbase = new LabelLinkbase();
            linkbase.LabelLinks = new List<LabelLink>();
            // The reader is closed only after the whole file has been scanned, so every labelLink
            // comes from this one pass.
            XmlReader reader = XmlReader.Create(path);
            while (reader.Read())
            {
                if (reader.LocalName == "labelLink" && reader.NamespaceURI == "http://www.xbrl.org/2003/linkbase")
                {
                    LabelLink link = new LabelLink();
                    List<Locator> locators = new List<Locator>();
                    List<LabelArc> labelArcs = new List<LabelArc>();
                    List<LabelNode> labelNodes = new List<LabelNode>();

                    // This loop shares the outer reader, so it resumes just after the labelLink
                    // start tag. It stops at the next labelLink match, which is that link's end
                    // tag.
                    while (reader.Read())
                    {
                        if (reader.LocalName == "labelArc" && reader.NamespaceURI == "http://www.xbrl.org/2003/linkbase")
                        {
                            LabelArc lbArc = new LabelArc();
                            lbArc.ArcRole = reader.GetAttribute("arcrole", "http://www.w3.org/1999/xlink");
                            lbArc.FromHref = reader.GetAttribute("from", "http://www.w3.org/1999/xlink");
                            lbArc.To = reader.GetAttribute("to", "http://www.w3.org/1999/xlink");
                            labelArcs.Add(lbArc);
                        }
                        else if (reader.LocalName == "loc" && reader.NamespaceURI == "http://www.xbrl.org/2003/linkbase")
                        {
                            Locator loc = new Locator();
                            loc.Href = reader.GetAttribute("href", "http://www.w3.org/1999/xlink");
                            loc.Label = reader.GetAttribute("label", "http://www.w3.org/1999/xlink");
                            locators.Add(loc);
                        }
                        else if (reader.LocalName == "label" && reader.NamespaceURI == "http://www.xbrl.org/2003/linkbase")
                        {
                            LabelNode lbNode = new LabelNode();
                            lbNode.Label = reader.GetAttribute("label", "http://www.w3.org/1999/xlink");
                            // When the id attribute is absent, Id keeps its default value.
                            if (reader.GetAttribute("id") != null)
                            {
                                lbNode.Id = reader.GetAttribute("id");
                            }

                            // The attribute is looked up by its prefixed name. A label without
                            // xml:lang is treated as English.
                            if (reader.GetAttribute("xml:lang") != null)
                            {
                                lbNode.Language = reader.GetAttribute("xml:lang");
                            }
                            else
                            {
                                lbNode.Language = "en";
                            }

                            if (reader.GetAttribute("role", "http://www.w3.org/1999/xlink") != null)
                            {
                                lbNode.Role = reader.GetAttribute("role", "http://www.w3.org/1999/xlink");
                            }
                            else
                            {
                                // A label without an xlink role gets the standard label role.
                                lbNode.Role = "http://www.xbrl.org/2003/role/label";
                            }

                            // ReadString consumes the element's text and moves the reader forward,
                            // so reading the value must come after all attribute lookups.
                            lbNode.LabelValue = reader.ReadString();
                            labelNodes.Add(lbNode);
                        }
                        else if (reader.LocalName == "labelLink" && reader.NamespaceURI == "http://www.xbrl.org/2003/linkbase")
                        {
                            break;
                        }
                    }


                    // Clones for extra labels go into this separate list. Adding them to labelArcs
                    // during the loop would make them be matched again, because the loop rereads
                    // Count.
                    List<LabelArc> toBeAddedlabelArc = new List<LabelArc>();


                    //Syncronizing the loc/label tags as well as label tag
                    for (int i = 0; i < labelArcs.Count; i++)
                    {
                        foreach (Locator loc in locators)
                        {
                            // The arc's from holds an xlink label, and the first locator with that
                            // label replaces it with the locator's href. If no locator matches,
                            // FromHref keeps the raw label.
                            if (loc.Label == labelArcs[i].FromHref)
                            {
                                labelArcs[i].FromHref = loc.Href;
                                break;
                            }
                        }

                        // Example: an arc to "lab_A" with an English and then a German label node
                        // is filled with the English values. One clone carrying the German values
                        // is then queued.
                        Boolean firstOccurance = true;
                        LabelArc lbArcInner;
                        foreach (LabelNode lbNode in labelNodes)
                        {
                            if (lbNode.Label == labelArcs[i].To)
                            {
                                if (firstOccurance)
                                {
                                    labelArcs[i].Id = lbNode.Id;
                                    labelArcs[i].LabelValue = lbNode.LabelValue;
                                    labelArcs[i].Language = lbNode.Language;
                                    labelArcs[i].Role = lbNode.Role;
                                    firstOccurance = false;
                                }
                                else
                                {
                                    lbArcInner = new LabelArc();
                                    lbArcInner.ArcRole = labelArcs[i].ArcRole;
                                    lbArcInner.FromHref = labelArcs[i].FromHref;
                                    lbArcInner.To = labelArcs[i].To;
                                    lbArcInner.Id = lbNode.Id;
                                    lbArcInner.LabelValue = lbNode.LabelValue;
                                    lbArcInner.Language = lbNode.Language;
                                    lbArcInner.Role = lbNode.Role;
                                    toBeAddedlabelArc.Add(lbArcInner);
                                }


                            }
                        }
                    }

                    // Clones are appended after all original arcs, not next to the arc they came
                    // from.
                    labelArcs.AddRange(toBeAddedlabelArc);
                    link.LabArcs = labelArcs;
                    // Only the joined arcs are kept on the link. The locator and label lists are
                    // discarded when this block ends.
                    linkbase.LabelLinks.Add(link);
                }//end the check if "labelLink"

            }//Finish readinf the file
            reader.Close();

            return linkbase;
        }
    }
}
