/*
 * Loads XBRL label linkbases, either through the label linkbase references of a schema or from a
 * named file. Label arcs whose role ELR part is on a configured list get their role rebuilt with a
 * replacement prefix. All loaded arcs are then grouped by the schema file named in their
 * from-href, and both GetLabelValue overloads search those groups for an element's label text,
 * HTML-decoded. The lists persist across calls, and a Read method must run before any lookup
 * returns a non-empty label.
 */
using System;
using System.Collections.Generic;
using TaxonomyLoader;
using System.Linq;
using System.Web;
using System.IO;

namespace braroMex.braroMexCore.Classes
{
    class ImportLabelLinkBase
    {
        /// <summary>
        /// Accumulates every linkbase read by this instance across all Read calls.
        /// </summary>
        private List<LabelLinkbase> labelLinkBases;
        /// <summary>
        /// Holds one entry per distinct schema path taken from arc from-hrefs, each listing its
        /// arcs in the order they were met.
        /// </summary>
        private List<LabelLinkbaseData> LabelLinkData;
        
        /// <summary>
        /// Used only by the PrimaryElement overload of GetLabelValue, to look up a label under a
        /// different role.
        /// </summary>
        private TaxonomyManaging txm = new TaxonomyManaging();

        /// <summary>
        ///                          Constructor.
        /// </summary>
        public ImportLabelLinkBase()
        {
            labelLinkBases = new List<LabelLinkbase>();
            LabelLinkData=new List<LabelLinkbaseData>();
        }

        /// <summary>
        /// Read labellink base for each file referred in the schema file.
        /// </summary>
        /// <param name="schemaFileName"></param>
        /// <returns></returns>
        public bool ReadLabelLinkBase(string schemaFileName)
        {
            try
            {
                string replaceRolePart=string.Empty;
                // The call fills replaceRolePart through ref, which is why the variable needs a
                // value first. It returns the ELR parts whose roles get rewritten.
                List<string> defaultRolesList = CommonData.GetCustomLabelRoleElrParts(ref replaceRolePart);

                // When the path does not exist, the file is searched for by name from its
                // directory. The path found replaces schemaFileName for both reading and resolving
                // hrefs.
                if (!File.Exists(schemaFileName))
                {
                    string directoryPath = Path.GetDirectoryName(schemaFileName);
                    string fileName = Path.GetFileName(schemaFileName);
                    schemaFileName = CommonData.SearchFile(fileName, directoryPath);
                }
                
                //Reading Xsd Schema
                SchemaClass sc = new SchemaClass();
                XsdSchema schemaObj=sc.ReadSchema(schemaFileName);
               

                //Reading Label LinkBase
                LabelClasses labelClassObj = new LabelClasses();
                foreach (LinkbaseRef lbr in schemaObj.LinkbaseRefs)
                {
                    // Only label linkbase references are loaded, and other linkbase kinds in the
                    // schema are skipped.
                    if (lbr.Role == "http://www.xbrl.org/2003/role/labelLinkbaseRef")
                    {
                        string labelFilePath = Path.Combine(Path.GetDirectoryName(schemaFileName), lbr.Href);
                        // Only hrefs that resolve into the schema's own folder are read. For
                        // example, "lab.xml" passes, while "sub/lab.xml" yields a different
                        // directory and is skipped.
                        if (Path.GetDirectoryName(schemaFileName) == Path.GetDirectoryName(labelFilePath))
                        {
                            labelLinkBases.Add(labelClassObj.ReadLabelLinkbase(labelFilePath));

                            #region for Custom Labels and Comm Labels

                            //This dealing with custom elr parts to be replaced from config file
                            #region Custom Label

                            for (int cntLbl = 0; cntLbl < labelLinkBases.Count; cntLbl++)
                            {
                                // Runs over every linkbase loaded so far, not only the one just
                                // added.
                                LabelLinkbase lbl = labelLinkBases[cntLbl];
                                for (int lblLnk = 0; lblLnk < lbl.LabelLinks.Count; lblLnk++)
                                {
                                    LabelLink lnk = lbl.LabelLinks[lblLnk];
                                    for (int lblArc = 0; lblArc < lnk.LabArcs.Count; lblArc++)
                                    {
                                        // When an arc's role ELR part, say "X", is listed, the
                                        // role becomes replaceRolePart + "X".
                                        if (defaultRolesList.Contains(lnk.LabArcs[lblArc].Role.ElrPart()))
                                        {
                                            labelLinkBases[cntLbl].LabelLinks[lblLnk].LabArcs[lblArc].Role = replaceRolePart + lnk.LabArcs[lblArc].Role.ElrPart();
                                        }
                                    }
                                }
                            }

                            #endregion Custom Label

                            #endregion
                        }
                    }
                }

                // Grouping runs once after all references are read. Its boolean result is
                // discarded, so this method still returns true if grouping fails.
                ResolveLabelLinkBase();
            }
            catch
            {
                // Any exception, such as an unreadable file, yields false. Linkbases added before
                // the failure stay in the list.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Read Label Linkbase bases for direct files.
        /// </summary>
        /// <param name="lblFile"></param>
        /// <returns></returns>
        public bool ReadLabelLinkBaseFromFile(string lblFile)
        { 
            try
            {
                string replaceRolePart=string.Empty;
                List<string> defaultRolesList = CommonData.GetCustomLabelRoleElrParts(ref replaceRolePart);
                LabelClasses labelClassObj = new LabelClasses();
                // The path is used as given, with no existence check or search.
                labelLinkBases.Add(labelClassObj.ReadLabelLinkbase(lblFile));
                #region for Custom Labels and Comm Labels

                    //This dealing with custom elr parts to be replaced from config file
                    #region Custom Label

                    for (int cntLbl = 0; cntLbl < labelLinkBases.Count; cntLbl++)
                    {
                        LabelLinkbase lbl = labelLinkBases[cntLbl];
                        for (int lblLnk = 0; lblLnk < lbl.LabelLinks.Count; lblLnk++)
                        {
                            LabelLink lnk = lbl.LabelLinks[lblLnk];
                            for (int lblArc = 0; lblArc < lnk.LabArcs.Count; lblArc++)
                            {
                                if (defaultRolesList.Contains(lnk.LabArcs[lblArc].Role.ElrPart()))
                                {
                                    labelLinkBases[cntLbl].LabelLinks[lblLnk].LabArcs[lblArc].Role = replaceRolePart + lnk.LabArcs[lblArc].Role.ElrPart();
                                }
                            }
                        }
                    }

                    #endregion Custom Label

                    #endregion

                ResolveLabelLinkBase();
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Groups arcs by their schema path. For example, arcs from "a.xsd#x", "b.xsd#y" and
        /// "a.xsd#z" give two entries: a.xsd with x and z, and b.xsd with y. Every Read call
        /// regroups all loaded linkbases, so arcs from earlier loads are appended again.
        /// </summary>
        private bool ResolveLabelLinkBase()
        {
            try
            {
                bool boolxsd;
                foreach(LabelLinkbase llbase in labelLinkBases)
                {
                    foreach (LabelLink link in llbase.LabelLinks)
                    {
                        foreach (LabelArc arc in link.LabArcs)
                        {
                            boolxsd = true;
                            // An href without '#' keeps its whole text as the schema path.
                            string xsdFile = arc.FromHref.Split('#')[0].ToString();

                            // An empty list needs its own branch because the search loop below
                            // would not run and boolxsd would stay true, so no entry would be
                            // created.
                            if (LabelLinkData.Count == 0)
                            {
                                LabelLinkbaseData lldata = new LabelLinkbaseData();
                                lldata.LabelArcs = new List<LabelArc>();
                                lldata.xsdFileName = xsdFile;
                                lldata.LabelArcs.Add(arc);
                                LabelLinkData.Add(lldata);

                            }
                            else
                            {
                                foreach (LabelLinkbaseData lldata in LabelLinkData)
                                {
                                    if (lldata.xsdFileName == xsdFile)
                                    {
                                        boolxsd = true;
                                        lldata.LabelArcs.Add(arc);
                                        
                                        break;
                                    }
                                    else
                                    {
                                        // The flag ends false only when no entry matched, since a
                                        // match sets it true and breaks out.
                                        boolxsd = false;                                        
                                    }
                                }
                                if (!boolxsd)
                                {
                                    LabelLinkbaseData lldata = new LabelLinkbaseData();
                                    lldata.LabelArcs = new List<LabelArc>();
                                    lldata.xsdFileName = xsdFile;
                                    lldata.LabelArcs.Add(arc);
                                    LabelLinkData.Add(lldata);
                                    
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

       //Get the label for the passed prmEle Object.
        public string GetLabelValue(PrimaryElement prmEle)
        {
            string elHrefPart = prmEle.ElHref.Split(new char[] { '#' }).ToArray()[0];
            string lblValue = string.Empty;
            foreach (LabelLinkbaseData lblData in LabelLinkData)
            {
                foreach (LabelArc lblArc in lblData.LabelArcs)
                {
                    // Entries and arcs are scanned in order, and the first arc that yields a
                    // non-empty label wins.
                    if (prmEle.ElHref.ElementId() == lblArc.FromHref.ElementId())
                    {
                        // A role equal to the element's LabelRole takes the arc's label directly.
                        // Otherwise the arc counts only when the TaxonomyManaging label for the
                        // element under that arc's role equals the element's current LabelValue.
                        if (lblArc.Role == prmEle.LabelRole)
                        {
                            lblValue = lblArc.LabelValue;
                        }
                        else
                        {
                            string labelValueNew=txm.GetLabelValue(prmEle.ElHref,lblArc.Role);
                            if (labelValueNew == prmEle.LabelValue)
                            {
                                lblValue = lblArc.LabelValue;
                            }
                        }
                        // lblValue carries over between arcs, but it only becomes non-empty right
                        // before returning. An arc with an empty label does not stop the search.
                        if (!string.IsNullOrEmpty(lblValue))
                        {
                            lblValue = HttpUtility.HtmlDecode(lblValue);
                            return lblValue;
                        }
                    }

                }                
            }
            // Gives an empty string when nothing matches, including before any Read call.
            return lblValue;
        }

        public string GetLabelValue(string href, string labelRole)
        {
            string elHrefPart = href.Split(new char[] { '#' }).ToArray()[0];
            string lblValue = string.Empty;
            foreach (LabelLinkbaseData lblData in LabelLinkData)
            {
                foreach (LabelArc lblArc in lblData.LabelArcs)
                {
                    // Needs both the same element id and an exact role match. The first matching
                    // arc is returned decoded, so "R&amp;D" becomes "R&D".
                    if (href.ElementId() == lblArc.FromHref.ElementId() && lblArc.Role == labelRole)
                    {
                        lblValue = HttpUtility.HtmlDecode(lblArc.LabelValue);
                        return lblValue;
                    }
                }
            }
            return lblValue;
        }
    }
}
