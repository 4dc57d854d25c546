/*
 * Builds an XBRL instance document from the workbook's visible, active data sheets. When an
 * extension is requested, it also builds an extension schema and presentation, calculation,
 * definition and label linkbases, then packages them. CreateInstance walks the sheets and lets
 * GenExtension and GenDataInstance fill shared lists passed by ref. It stores the results in
 * static fields and, if no messages or errors were collected, calls GenerateInstanceXml, which
 * reads those fields back, so that method depends on CreateInstance having run first.
 * GenerateInstanceXml renumbers arcs, resolves relative schema paths, writes each XML file into a
 * freshly cleared temp folder, reports self-referencing or duplicate arcs, and zips the folder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using braroMex.braroMexCore.Classes;
using braroMex.braroMexCore.UI.Forms;
using TaxonomyLoader;

namespace braroMex.braroMexCore.Classes
{
    partial class GenerateInstance
    {
        /// <summary>
        /// Results of the last CreateInstance run. They are static, so they are shared by every
        /// GenerateInstance object and overwritten by each run; GenerateInstanceXml reads them
        /// instead of taking parameters.
        /// </summary>
        private static List<DefinitionArc> _defaultDefArcs = null;
        private static List<DefinitionLink> _DfLinks = null;
        private static List<PresentationLink> _PrLinks = null;
        private static List<CalculationLink> _CaLinks = null;
        /// <summary>
        /// Fixed at construction. When true, the generation prefix is registered, arc orders are
        /// renumbered, schema paths are resolved, and schema and linkbase files are written next to
        /// the instance.
        /// </summary>
        private Boolean _WithExtension = false;
        TaxonomyManaging txm = new TaxonomyManaging();
        private static Dictionary<string, string> _allPrfNs = null;
        private static List<string> _NamespacesUsed = null;
        private static InstanceData _insd = null;
        private static List<string> _allHycs = null;
        private static List<NewElement> _NewHypercubesElements = null;
        private static List<TupleInstance> _tupInsData = null;

        /// <summary>
        /// Folder part of the entry schema path relative to CommonData.InstancePathForExtension,
        /// using forward slashes and ending in a slash, or empty. SetSchemaPathsForInstance sets it
        /// and SetRelatedPath prefixes it onto import locations.
        /// </summary>
        private string _difPath = "";

        public GenerateInstance(Boolean withExtension)
        {
            _WithExtension = withExtension;
        }

        #region Generate Custom Instance
        /// <summary>
        /// Collects instance data and taxonomy-extension data sheet by sheet, then either shows the
        /// gathered messages or continues straight into XML generation. The background form is
        /// closed on every exit path.
        /// </summary>
        public void CreateInstance()
        {
            BackgroundForm.SetLabel(LngLbl.Get("Generating instance data"));
            InstanceData insd = new InstanceData();
            List<DefinitionArc> DefaultDefArcs = new List<DefinitionArc>();
            List<DefinitionLink> definitionLinks = new List<DefinitionLink>();
            List<PresentationLink> presentationLinks = new List<PresentationLink>();
            List<CalculationLink> calculationLinks = new List<CalculationLink>();
            List<NewElement> newHyperCubeElements = new List<NewElement>();
            List<TupleInstance> tupleInstancedata = new List<TupleInstance>();
            
            GenerationDetails genDetails = new GenerationDetails();
            if (genDetails == null)
            {
                throw new Exception("Layout Error>> " + LngLbl.Get("Error fetching generation details"));
            }
            // Prefix-to-namespace map from the loaded taxonomy. With an extension the generation
            // prefix is added, and Dictionary.Add throws if that prefix is already a key.
            Dictionary<string, string> allPrefixNs = txm.GetAllPrefixNamespaces();
            if (_WithExtension)
                allPrefixNs.Add(genDetails.Prefix, genDetails.Namespace);
            // Reverse map, namespace to prefix, used by InstanceClass. Add throws if two prefixes
            // point at the same namespace, and that happens before the try block, so the exception
            // reaches the caller.
            InstanceClass.NamespacesPrefix = new Dictionary<string, string>();
            foreach (String pre in allPrefixNs.Keys)
            {
                InstanceClass.NamespacesPrefix.Add(allPrefixNs[pre], pre);
            }

            List<String> NamespacesUsed = new List<string>();
            List<String> Messages = new List<string>();
            StringBuilder strErrorBuilder = new StringBuilder();
            try
            {

                NewElementRep newEl = new NewElementRep();
                // Running value passed by ref into every FillInstanceData call, so each sheet
                // starts from what the previous sheet left.
                double currentCumulate = 0;
                List<string> allHypercubes = new List<string>();
                // Starts true; the ref call to FillInstanceData is what can clear it. If no sheet
                // clears it, an error is appended after the loop.
                Boolean allDataSheetsEmpty = true;
                
                // A sheet is processed only if its upper-cased name is not locked, it is an i-file
                // sheet, it is fully visible (hidden and very hidden are skipped), and its
                // SheetDetails mark it active.
                foreach (Microsoft.Office.Interop.Excel.Worksheet sheet in CommonData._WORKBOOK.Sheets)
                {
                    if (CommonData._LOCKEDSHEETNAMES.Contains(sheet.Name.ToUpper()))
                    {
                        continue;
                    }

                    if (!SheetEditorBL.IsiFileSheet(sheet.Name))
                    {
                        continue;
                    }
                    if (sheet.Visible != Microsoft.Office.Interop.Excel.XlSheetVisibility.xlSheetVisible)
                    {
                        continue;
                    }
                    SheetEditorBL bl = new SheetEditorBL();
                    SheetDetails sh_details = bl.GetSheetDetails(sheet.Name,true,true);

                    if (!sh_details.IsActive)
                    {
                        continue;
                    }

                    
                    GenExtension ge = new GenExtension();
                    // Extension data is gathered before instance data for each sheet. All lists
                    // are passed by ref and keep growing across sheets, so the final lists hold
                    // every processed sheet's contributions.
                    ge.CreateTaxonomyExtension(sheet, _WithExtension, ref allHypercubes, ref DefaultDefArcs, ref definitionLinks, ref calculationLinks, ref presentationLinks, ref newHyperCubeElements);
                    GenDataInstance gdi = new GenDataInstance();
                    gdi.FillInstanceData(sheet, ref Messages, ref strErrorBuilder, ref allDataSheetsEmpty, ref currentCumulate, ref NamespacesUsed, ref insd, ref tupleInstancedata);
                }
                if (allDataSheetsEmpty)
                {
                    strErrorBuilder.Append("Error>> " + LngLbl.Get("All data sheets are empty")).Append(Environment.NewLine);
                }
                string msg = "";
                
                string mess1 = string.Join(Environment.NewLine, Messages.ToArray());
                string mess2 = strErrorBuilder.ToString();
                // A text counts only if it is longer than two characters, so output made of a lone
                // line break does not block generation. Example: no messages and an empty builder
                // leave msg empty, and XML generation proceeds.
                if ((mess1 != "" && mess1.Length>2) || (mess2 != "" && mess2.Length>2))
                    msg = mess1 + Environment.NewLine + mess2;


                // The statics are assigned before msg is checked, so they hold this run's data
                // even when errors stop generation here.
                _defaultDefArcs = DefaultDefArcs;
                _DfLinks = definitionLinks;
                _PrLinks = presentationLinks;
                _CaLinks = calculationLinks;
                _allPrfNs = allPrefixNs;
                _NamespacesUsed = NamespacesUsed;
                _insd = insd;
                _allHycs = allHypercubes;
                _NewHypercubesElements = newHyperCubeElements;
                _tupInsData = tupleInstancedata;

                msg = msg.Trim();

                // Any remaining message text stops the run and is shown in an ErrorWindow. Only an
                // empty msg leads to GenerateInstanceXml.
                if (msg != "")
                {
                    BackgroundForm.CloseBackgroundForm();
                    ErrorWindow ew = new ErrorWindow(msg);
                    ew.Show();
                }
                else
                {
                    BackgroundForm.SetLabel(LngLbl.Get("Generating XML files"));
                    GenerateInstanceXml();
                }
            }
            catch (Exception ex)
            {
                // Any exception from the sheet walk or from GenerateInstanceXml's own unhandled
                // path ends up here, and the full exception text is shown.
                BackgroundForm.CloseBackgroundForm();
                System.Windows.Forms.MessageBox.Show(ex.ToString());
            }
            BackgroundForm.CloseBackgroundForm();
        }

        /// <summary>
        /// Turns the stored results of CreateInstance into XML files and a zip package. If the
        /// statics are still null, setting insd.TplTnst throws before the try block, so the caller
        /// sees a NullReferenceException.
        /// </summary>
        public void GenerateInstanceXml()
        {
            BackgroundForm.SetLabel(LngLbl.Get("Generating XML files"));
            List<PresentationLink> presentationLinks = _PrLinks;
            List<DefinitionLink> definitionLinks = _DfLinks;
            List<CalculationLink> calculationLinks = _CaLinks;
            List<String> allHypercubes = _allHycs;
            InstanceData insd = _insd;
            List<DefinitionArc> DefaultDefArcs = _defaultDefArcs;
            Dictionary<string, string> allPrefixNs = _allPrfNs;
            List<String> NamespacesUsed = _NamespacesUsed;
            List<NewElement> newHyperCubeElements = _NewHypercubesElements;
            // Tuple data gathered per sheet is attached to the instance data only now, just before
            // rendering.
            insd.TplTnst = _tupInsData;

            GenerationDetails genDetails = new GenerationDetails();
            
            try
            {
                // Order renumbering and schema path resolution run only for extensions; without
                // one, only the instance file is produced.
                if (_WithExtension)
                {
                    foreach (PresentationLink pslink in presentationLinks)
                    {
                        // Moves every arc whose target is a hypercube to the front of its link.
                        // The removal and insertion keep later indexes unchanged, so the scan
                        // continues correctly. Example: [H1, A, H2] becomes [H2, H1, A], because
                        // each later hypercube arc is placed ahead of the earlier ones.
                        for (int i = 0; i < pslink.PresArcs.Count; i++)
                        {
                            if (allHypercubes.Contains(pslink.PresArcs[i].ToHref))
                            {
                                PresentationArc pr = pslink.PresArcs[i];
                                pslink.PresArcs.RemoveAt(i);
                                pslink.PresArcs.Insert(0, pr);
                            }
                        }
                        // Distinct from labels, in first-seen order.
                        List<String> fromLabels = new List<string>();
                        foreach (PresentationArc psarc in pslink.PresArcs)
                        {
                            if (!fromLabels.Contains(psarc.FromLabel))
                                fromLabels.Add(psarc.FromLabel);
                        }
                        // Numbers the arcs of each parent 1, 2, 3… in list order, independently
                        // per parent. Example: arcs from X, Y, X get orders 1, 1, 2. Hypercube
                        // arcs moved to the front therefore get the lowest orders.
                        foreach (String fLb in fromLabels)
                        {
                            int order = 1;
                            for (int i = 0; i < pslink.PresArcs.Count; i++)
                            {
                                if (pslink.PresArcs[i].FromLabel == fLb)
                                {
                                    (pslink.PresArcs[i]).Order = order++;
                                }
                            }
                        }
                    }

                    // Calculation arcs are renumbered the same way per parent, without any
                    // hypercube reordering.
                    foreach (CalculationLink clink in calculationLinks)
                    {
                        List<String> fromLabels = new List<string>();
                        foreach (CalculationArc clarc in clink.CalcArcs)
                        {
                            if (!fromLabels.Contains(clarc.FromLabel))
                                fromLabels.Add(clarc.FromLabel);
                        }
                        foreach (String frmLbl in fromLabels)
                        {
                            int order = 1;
                            for (int i = 0; i < clink.CalcArcs.Count; i++)
                            {
                                if (clink.CalcArcs[i].FromLabel == frmLbl)
                                {
                                    (clink.CalcArcs[i]).Order = order++;
                                }
                            }
                        }
                    }

                    
                    // Definition arcs get the same hypercube-first move before renumbering.
                    foreach (DefinitionLink def in definitionLinks)
                    {
                        for (int i = 0; i < def.DefArcs.Count; i++)
                        {
                            if (allHypercubes.Contains(def.DefArcs[i].ToHref))
                            {
                                DefinitionArc da = def.DefArcs[i];
                                def.DefArcs.RemoveAt(i);
                                def.DefArcs.Insert(0, da);
                            }
                        }

                        // Numbering keys combine the from label and the arc role, so arcs from one
                        // parent under different arc roles get separate 1-based sequences.
                        List<String> fromLabels = new List<string>();
                        foreach (DefinitionArc deda in def.DefArcs)
                        {
                            if (!fromLabels.Contains(deda.FromLabel))
                                fromLabels.Add(deda.FromLabel+"::"+deda.ArcRole);
                        }
                        foreach (String frmLbl in fromLabels)
                        {
                            int order = 1;
                            for (int i = 0; i < def.DefArcs.Count; i++)
                            {
                                if (def.DefArcs[i].FromLabel + "::" + def.DefArcs[i].ArcRole == frmLbl)
                                {
                                    (def.DefArcs[i]).Order = order++;
                                }
                            }
                        }
                        
                    }

                    // Fills TaxonomyLoading.SchemaNameRelPaths. The href rewriting further down
                    // reads that map, so this call must happen first.
                    SetSchemaPathsForInstance();

                }

                String instanceString = "";
                String prLink = "";
                String preLink = "";
                String calLink = "";
                String defLink = "";
                String calString = "";
                String preLabLink = "";
                String defString = "";
                String prString = "";
                String labelString = "";
                
                
                InstanceClass ic = new InstanceClass();

                
                // The instance references either the extension schema file or the taxonomy entry
                // point. The entry point is reduced to its last path segment after turning '/'
                // into '\', so "folder/entry.xsd" becomes "entry.xsd".
                if (_WithExtension)
                    instanceString = ic.GenerateInstance(insd, genDetails.SchemaFileName, allPrefixNs, NamespacesUsed);
                else
                {
                    String str = TaxonomyManaging._DTS.EntryPath;
                    str = str.Replace('/', '\\');
                    String[] strsplit = str.Split('\\');
                    str = strsplit[strsplit.Length - 1];
                    instanceString = ic.GenerateInstance(insd, str, allPrefixNs, NamespacesUsed);
                }
                if (_WithExtension)
                {
                    // Each linkbase writer adds the role types it uses to this list by ref. The
                    // list is later given definitions and written into the schema's appinfo.
                    List<RoleType> roleTypesAllowed = new List<RoleType>();
                    List<RoleRef> roleRefs = CommonData.GetPresentationRoleRef();


                    if (presentationLinks.Count > 0)
                    {
                        preLink = PresentationClasses.WritePresentationLinkbase(ref roleTypesAllowed, roleRefs, presentationLinks, genDetails.SchemaFileName, new List<string>(), null);
                        // Rewrites the literal ".xsd#pref_" to point at the extension schema and
                        // prefix. With SchemaFileName "ext.xsd" and Prefix "ab", the text
                        // ".xsd#pref_Sales" becomes "ext.xsd#ab_Sales".
                        preLink = preLink.Replace(".xsd#pref_", genDetails.SchemaFileName + "#" + genDetails.Prefix + "_");
                        // File name is "pre_" plus the schema's name without its extension, e.g.
                        // "pre_ext.xml". It stays empty when there are no presentation links, and
                        // that empty name is what later skips the save.
                        prLink = "pre_" + System.IO.Path.GetFileNameWithoutExtension(genDetails.SchemaFileName) + ".xml";
                    }
                    if (calculationLinks.Count > 0)
                    {
                        calString = CalculationClasses.WriteCalculationLinkbase(ref roleTypesAllowed, calculationLinks, genDetails.SchemaFileName);
                        calString = calString.Replace(".xsd#pref_", genDetails.SchemaFileName + "#" + genDetails.Prefix + "_");
                        calLink = "cal_" + System.IO.Path.GetFileNameWithoutExtension(genDetails.SchemaFileName) + ".xml";
                    }

                    // For each definition link in the loaded taxonomy, a link is created whose
                    // role keeps the last URI segment but sits under the extension namespace, for
                    // example Namespace + "/role/Foo". It is added only if no link with that role
                    // exists yet.
                    List<RoleType> ur = txm.GetRoleTypesFromEntryPoint();
                    foreach (DefinitionLinkbase defLB in TaxonomyManaging._DTS.DefinitionLinkbases)
                    {
                        foreach (DefinitionLink defLink2 in defLB.DefinitionLinks)
                        {
                            String role = defLink2.Role.Split('/').Last();
                            role = genDetails.Namespace + "/role/" + role;
                            if (definitionLinks.Find(p => p.Role == role) == null)
                            {
                                DefinitionLink dl = new DefinitionLink();
                                dl.Role = role;

                                foreach (RoleType rt in ur)
                                {
                                    // Compares role URIs case-insensitively. If several role types
                                    // match, the last one's Id becomes the title.
                                    if (rt.RoleUri.ToLower() == defLink2.Role.ToLower())
                                    {
                                        dl.Title = rt.Id;
                                    }
                                }
                                // Only the descendants of each top-level arc are appended,
                                // flattened by RemoveHierarchy; the top-level arcs themselves are
                                // not added to dl.
                                foreach (DefinitionArc defArc in defLink2.DefArcs)
                                {
                                    RemoveHierarchy(dl, defArc);
                                }

                                definitionLinks.Add(dl);
                            }
                        }
                    }
                    // Unlike presentation and calculation, the definition linkbase is always
                    // written, even when definitionLinks is empty.
                    defLink = DefinitionClasses.WriteDefinitionLinkbase(ref roleTypesAllowed, definitionLinks, genDetails.SchemaFileName);
                    defLink = defLink.Replace(".xsd#pref_", genDetails.SchemaFileName + "#" + genDetails.Prefix + "_");
                    defString = "def_" + System.IO.Path.GetFileNameWithoutExtension(genDetails.SchemaFileName) + ".xml";

                    string newElementsString = "";

                    // Gathers every new element from the repository by kind, plus the hypercube
                    // elements created from the sheets, for the schema and the label linkbase.
                    NewElementRep newEl = new NewElementRep();
                    List<NewElement> allNewElements = new List<NewElement>();
                    allNewElements.AddRange(newEl.GetAbsPrimaryElements());
                    allNewElements.AddRange(newEl.GetPrimaryElements());
                    allNewElements.AddRange(newEl.GetHypercubeElements());
                    allNewElements.AddRange(newEl.GetDimensionElements());
                    allNewElements.AddRange(newEl.GetDomainElements());
                    allNewElements.AddRange(newHyperCubeElements);

                    newElementsString = NewElement.GetElementString(allNewElements, genDetails.Prefix);

                    // A label linkbase and its file name are produced only when there are element
                    // declarations to label.
                    if (newElementsString != "")
                    {
                        labelString = CreateLabelString(allNewElements);
                        labelString = labelString.Replace(".xsd#pref_", genDetails.SchemaFileName + "#" + genDetails.Prefix + "_");
                        preLabLink = "lab_" + System.IO.Path.GetFileNameWithoutExtension(genDetails.SchemaFileName) + ".xml";
                    }

                    // Gives each used role type the definition of the taxonomy role whose last URI
                    // segment starts with this role's last segment, compared case-insensitively.
                    // The first match wins.
                    List<RoleType> allRoleTypes = txm.GetRoleTypesFromEntryPoint();
                    for (int i = 0; i < roleTypesAllowed.Count; i++)
                    {
                        String[] roleSplit = roleTypesAllowed[i].RoleUri.Split('/');
                        String role = roleSplit[roleSplit.Length - 1];
                        Boolean flag = false;
                        foreach (RoleType rt in allRoleTypes)
                        {
                            String[] roleSplit1 = rt.RoleUri.Split('/');
                            if (roleSplit1[roleSplit1.Length - 1].ToUpper().StartsWith(role.ToUpper()))
                            {
                                roleTypesAllowed[i].Definition = rt.Definition;
                                flag = true;
                                break;
                            }
                        }
                        if (!flag) //Hypecude Name may not match truncate array index
                        {
                            // Fallback: drop the last character of the role and search again. If
                            // found, that character is inserted in lower case before the first ']'
                            // of the definition. Example: role "RoleB" matches no role type,
                            // "ROLE" matches one defined as "[100] Title", and the result is
                            // "[100b] Title".
                            String trunRole = role.Substring(0, role.Length - 1).ToUpper();
                            foreach (RoleType rt in allRoleTypes)
                            {
                                String[] roleSplit1 = rt.RoleUri.Split('/');
                                if (roleSplit1[roleSplit1.Length - 1].ToUpper().StartsWith(trunRole))
                                {
                                    String definition = rt.Definition;
                                    if (definition.Contains(']'))
                                    {
                                        definition = definition.Insert(definition.IndexOf(']'), role[role.Length - 1].ToString().ToLower());
                                    }
                                    roleTypesAllowed[i].Definition = definition;
                                    break;
                                }
                            }
                        }
                    }
                    List<LinkbaseRef> linkedBases = txm.GetLinkBaseRefForEntryPoint();
                    String appInfo = "";
                    // Linkbase file names that stayed empty are passed as they are, so the appinfo
                    // only points at files that were actually produced.
                    appInfo = RoleType.GetAppInfoString(roleTypesAllowed, linkedBases, prLink, calLink, defString, preLabLink);
                    prString = CreateSchemaString(newElementsString, appInfo, genDetails.Namespace, genDetails.Prefix);

                    // For each known schema file, an href written as "\"file.xsd#" gets the file's
                    // relative path from SchemaNameRelPaths, e.g. "\"../x/file.xsd#". Only
                    // occurrences right after a quote change.
                    foreach (String fsn in TaxonomyLoading.SchemaNameRelPaths.Keys)
                    {
                        preLink = preLink.Replace("\"" + fsn + "#", "\"" + TaxonomyLoading.SchemaNameRelPaths[fsn] + "#");
                        calString = calString.Replace("\"" + fsn + "#", "\"" + TaxonomyLoading.SchemaNameRelPaths[fsn] + "#");
                        defLink = defLink.Replace("\"" + fsn + "#", "\"" + TaxonomyLoading.SchemaNameRelPaths[fsn] + "#");
                        labelString = labelString.Replace("\"" + fsn + "#", "\"" + TaxonomyLoading.SchemaNameRelPaths[fsn] + "#");
                    }
                    

                }


                // Fixed folder under the user's application data. An existing folder is deleted
                // recursively and recreated, so no file from an earlier run can end up in the
                // package.
                string tempDir = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "braroMex2Temp") + System.IO.Path.DirectorySeparatorChar;
                try
                {
                    if (!System.IO.Directory.Exists(tempDir))
                    {
                        System.IO.Directory.CreateDirectory(tempDir);
                    }
                    else
                    {
                        System.IO.Directory.Delete(tempDir,true);
                        System.IO.Directory.CreateDirectory(tempDir);
                    }
                }
                catch
                {
                    BackgroundForm.CloseBackgroundForm();
                    System.Windows.Forms.MessageBox.Show(LngLbl.Get("Unable to create directory at ") + tempDir + Environment.NewLine + LngLbl.Get("Cannot generate instance"));
                    return;
                }
                System.IO.DirectoryInfo folder = new System.IO.DirectoryInfo(tempDir);
                // The instance string is loaded from its UTF-8 bytes through an XmlTextReader with
                // no XmlResolver, so no external resources are fetched. It is then saved
                // reformatted as the schema's name with ".xml".
                System.IO.MemoryStream insS = new System.IO.MemoryStream();
                Byte[] insB = System.Text.UTF8Encoding.UTF8.GetBytes(instanceString);
                insS.Write(insB, 0, insB.Length);
                insS.Seek(0, System.IO.SeekOrigin.Begin);
                System.Xml.Linq.XDocument doc = System.Xml.Linq.XDocument.Load(new System.Xml.XmlTextReader(insS) { XmlResolver = null });
                doc.Save(System.IO.Path.Combine(folder.FullName, System.IO.Path.GetFileNameWithoutExtension(genDetails.SchemaFileName) + ".xml"));

                if (_WithExtension)
                {
                    // The extension schema is saved under SchemaFileName itself, matching the name
                    // the instance and linkbases reference.
                    if (prString != "")
                    {
                        doc = System.Xml.Linq.XDocument.Parse(prString);
                        doc.Save(System.IO.Path.Combine(folder.FullName, genDetails.SchemaFileName));
                    }
                    // Report text starts with a header for each linkbase kind. If nothing is
                    // appended under any header, the text equals the headers-only string checked
                    // below.
                    String err = "";

                    err += "PRESENTATION LINKS"+Environment.NewLine+Environment.NewLine;

                    if (prLink != "" && preLink != "")
                    {
                        doc = System.Xml.Linq.XDocument.Parse(preLink);

                        var items = doc.Descendants("{http://www.xbrl.org/2003/linkbase}presentationArc");
                        foreach (var item in items)
                        {
                            // Reports arcs whose xlink:from equals xlink:to across the whole
                            // presentation document.
                            if (item.Attribute("{http://www.w3.org/1999/xlink}from").Value == item.Attribute("{http://www.w3.org/1999/xlink}to").Value)
                            {
                                err += "FROM TO SAME " + item.Attribute("{http://www.w3.org/1999/xlink}from").Value + Environment.NewLine;
                            }
                        }
                        
                        var roots = doc.Root.Elements("{http://www.xbrl.org/2003/linkbase}presentationLink");
                        foreach (var root in roots)
                        {
                            // Compares every pair of arcs within one link (quadratic in the arc
                            // count) and reports pairs with the same from and to. The reported
                            // from and to are joined with no separator.
                            List<System.Xml.Linq.XElement> arcs = root.Elements("{http://www.xbrl.org/2003/linkbase}presentationArc").ToList<System.Xml.Linq.XElement>();
                            for (int i = 0; i < arcs.Count; i++)
                            {
                                for (int j = i + 1; j < arcs.Count; j++)
                                {
                                    if (arcs[i].Attribute("{http://www.w3.org/1999/xlink}from").Value == arcs[j].Attribute("{http://www.w3.org/1999/xlink}from").Value &&
                                        arcs[i].Attribute("{http://www.w3.org/1999/xlink}to").Value == arcs[j].Attribute("{http://www.w3.org/1999/xlink}to").Value)
                                    {
                                        err += "ROLE " + root.Attribute("{http://www.w3.org/1999/xlink}role").Value+" "+arcs[i].Attribute("{http://www.w3.org/1999/xlink}from").Value+ arcs[i].Attribute("{http://www.w3.org/1999/xlink}to").Value + Environment.NewLine;
                                    }
                                }
                            }
                        }
                        // The linkbase is saved whether or not problems were reported.
                        doc.Save(System.IO.Path.Combine(folder.FullName, prLink));
                    }
                    err += "DEFINITION LINKS" + Environment.NewLine + Environment.NewLine;
                    if (defString != "" && defLink != "")
                    {
                        doc = System.Xml.Linq.XDocument.Parse(defLink);

                        var items = doc.Descendants("{http://www.xbrl.org/2003/linkbase}definitionArc");
                        foreach (var item in items)
                        {
                            if (item.Attribute("{http://www.w3.org/1999/xlink}from").Value == item.Attribute("{http://www.w3.org/1999/xlink}to").Value)
                            {
                                err += "FROM TO SAME " + item.Attribute("{http://www.w3.org/1999/xlink}from").Value + Environment.NewLine;
                            }
                        }

                        var roots = doc.Root.Elements("{http://www.xbrl.org/2003/linkbase}definitionLink");
                        foreach (var root in roots)
                        {
                            List<System.Xml.Linq.XElement> arcs = root.Elements("{http://www.xbrl.org/2003/linkbase}definitionArc").ToList<System.Xml.Linq.XElement>();
                            for (int i = 0; i < arcs.Count; i++)
                            {
                                for (int j = i + 1; j < arcs.Count; j++)
                                {
                                    // Definition arcs count as duplicates only if from, to and
                                    // xlink:arcrole all match, so the same pair under different
                                    // arc roles is allowed.
                                    if (arcs[i].Attribute("{http://www.w3.org/1999/xlink}from").Value == arcs[j].Attribute("{http://www.w3.org/1999/xlink}from").Value &&
                                        arcs[i].Attribute("{http://www.w3.org/1999/xlink}to").Value == arcs[j].Attribute("{http://www.w3.org/1999/xlink}to").Value && arcs[i].Attribute("{http://www.w3.org/1999/xlink}arcrole").Value == arcs[j].Attribute("{http://www.w3.org/1999/xlink}arcrole").Value)
                                    {
                                        err += "ROLE " + root.Attribute("{http://www.w3.org/1999/xlink}role").Value + " " + arcs[i].Attribute("{http://www.w3.org/1999/xlink}from").Value + arcs[i].Attribute("{http://www.w3.org/1999/xlink}to").Value + Environment.NewLine;
                                    }
                                }
                            }
                        }
                        doc.Save(System.IO.Path.Combine(folder.FullName, defString));
                    }
                    err += "CALCULATION LINKS" + Environment.NewLine + Environment.NewLine;
                    if (calLink != "" && calString != "")
                    {
                        doc = System.Xml.Linq.XDocument.Parse(calString);

                        var items = doc.Descendants("{http://www.xbrl.org/2003/linkbase}calculationArc");
                        foreach (var item in items)
                        {
                            if (item.Attribute("{http://www.w3.org/1999/xlink}from").Value == item.Attribute("{http://www.w3.org/1999/xlink}to").Value)
                            {
                                err += "FROM TO SAME " + item.Attribute("{http://www.w3.org/1999/xlink}from").Value + Environment.NewLine;
                            }
                        }

                        var roots = doc.Root.Elements("{http://www.xbrl.org/2003/linkbase}calculationLink");
                        foreach (var root in roots)
                        {
                            List<System.Xml.Linq.XElement> arcs = root.Elements("{http://www.xbrl.org/2003/linkbase}calculationArc").ToList<System.Xml.Linq.XElement>();
                            for (int i = 0; i < arcs.Count; i++)
                            {
                                for (int j = i + 1; j < arcs.Count; j++)
                                {
                                    if (arcs[i].Attribute("{http://www.w3.org/1999/xlink}from").Value == arcs[j].Attribute("{http://www.w3.org/1999/xlink}from").Value &&
                                        arcs[i].Attribute("{http://www.w3.org/1999/xlink}to").Value == arcs[j].Attribute("{http://www.w3.org/1999/xlink}to").Value)
                                    {
                                        err += "ROLE " + root.Attribute("{http://www.w3.org/1999/xlink}role").Value + " " + arcs[i].Attribute("{http://www.w3.org/1999/xlink}from").Value + arcs[i].Attribute("{http://www.w3.org/1999/xlink}to").Value + Environment.NewLine;
                                    }
                                }
                            }
                        }
                        doc.Save(System.IO.Path.Combine(folder.FullName, calLink));
                    }
                    // The label linkbase takes the same byte-stream path as the instance, without
                    // resolving external resources, before being saved.
                    if (preLabLink != "" && labelString != "")
                    {
                        System.IO.MemoryStream labS = new System.IO.MemoryStream();
                        Byte[] labB = System.Text.UTF8Encoding.UTF8.GetBytes(labelString);
                        labS.Write(labB, 0, labB.Length);
                        labS.Seek(0, System.IO.SeekOrigin.Begin);
                        doc = System.Xml.Linq.XDocument.Load(new System.Xml.XmlTextReader(labS) { XmlResolver = null });

                        doc.Save(System.IO.Path.Combine(folder.FullName, preLabLink));
                    }
                    BackgroundForm.CloseBackgroundForm();
                    // If any problem was reported, the report is shown and packaging is skipped.
                    // The files already written stay in the temp folder.
                    if (err != "PRESENTATION LINKS" + Environment.NewLine + Environment.NewLine + "DEFINITION LINKS" + Environment.NewLine 
                        + Environment.NewLine + "CALCULATION LINKS" + Environment.NewLine + Environment.NewLine)
                    {
                        ErrorWindow ew = new ErrorWindow(err);
                        ew.Show();
                        return;
                    }
                }
                BackgroundForm.CloseBackgroundForm();
                String instanceIdentifier = GetPlaceholderValue.GetIdentifier();
                DateTime currenty = GetPlaceholderValue.GlobalCurrentEndDate();

                // In retain mode, the folder is zipped to the retain path and the method returns
                // without a dialog and without clearing the temp folder.
                if (_ForRetain)
                {
                    CommonData.PackageZipFiles(folder.FullName, TempFolderPath.GetTempRetainFolderPath() + RetainZipName);
                    return;
                }
                System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog();
                sfd.Filter = "Zip folder(*.zip)|*.zip";
                // Default name: package name, instance identifier, the current end date as
                // dd-MMM-yyyy, and today's date as ddMMyyyy, joined by underscores.
                sfd.FileName = CommonData._PROJECTCONFIG.PackageName + "_" + instanceIdentifier + "_" + currenty.ToString("dd-MMM-yyyy") + "_" + DateTime.Now.ToString("ddMMyyyy");
                System.Windows.Forms.DialogResult result = sfd.ShowDialog();
                if (result == System.Windows.Forms.DialogResult.OK)
                {
                    if (sfd.FileName != "")
                    {
                        // Appends ".zip" when the chosen name has another extension or none, so
                        // the package always gets that extension.
                        if (System.IO.Path.GetExtension(sfd.FileName).ToLower() != ".zip")
                        {
                            sfd.FileName = sfd.FileName + ".zip";
                        }
                        CommonData.PackageZipFiles(folder.FullName, sfd.FileName);
                        System.Windows.Forms.MessageBox.Show(LngLbl.Get("Instance file generated successfully"));
                    }
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show(LngLbl.Get("User cancelled instance generate process"));
                }

                // Lets pending finalizers run before the temp folder is deleted and recreated
                // empty. Any failure here is ignored, so leftover files do not affect the reported
                // result.
                try
                {
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                    System.IO.Directory.Delete(folder.FullName, true);
                    System.IO.Directory.CreateDirectory(folder.FullName);
                }
                catch
                { 
                }
                
            }
            catch (Exception ex)
            {
                BackgroundForm.CloseBackgroundForm();
                System.Windows.Forms.MessageBox.Show(ex.ToString());
            }
            BackgroundForm.CloseBackgroundForm();
        }

        /// <summary>
        /// Fills TaxonomyLoading.SchemaNameRelPaths, keyed by schema file name, with paths relative
        /// to the extension folder, starting from the entry schema and following its imports
        /// through SetRelatedPath. Any exception is swallowed, which can leave the map partly
        /// filled.
        /// </summary>
        public void SetSchemaPathsForInstance()
        {
            TaxonomyLoading.SchemaNameRelPaths = new Dictionary<String, String>();
            try
            {
                String xsdFolder = CommonData.InstancePathForExtension;
                String xsde = TaxonomyManaging._DTS.EntryPath;
                _difPath = "";
                // Example: folder "C:\tax\" and entry "C:\tax\sub\entry.xsd" give "sub\entry.xsd",
                // then "sub/entry.xsd". The loop drops the file name and empty segments, leaving
                // "sub/".
                _difPath = xsde.Replace(xsdFolder, "");
                _difPath = _difPath.Replace("\\", "/");
                String[] prths = _difPath.Split(new char[] { '/' });
                _difPath = "";
                for (int i = 0; i < prths.Length - 1; i++)
                {
                    if (prths[i].Length > 0)
                    {
                        _difPath = _difPath + prths[i] + "/";
                    }
                }

                // Entry points given as http URLs get no path entries; their hrefs are left
                // unchanged by the rewriting loop.
                if (!xsde.StartsWith("http"))
                {
                    String entryFile = System.IO.Path.GetFileName(xsde);
                    foreach (XsdSchema xs in TaxonomyManaging._DTS.XsdSchemas)
                    {
                        if (xs.FileName == entryFile)
                        {
                            if (!TaxonomyLoading.SchemaNameRelPaths.ContainsKey(entryFile))
                                TaxonomyLoading.SchemaNameRelPaths.Add(entryFile, _difPath + entryFile);

                            Uri tempuri = null;
                            // A failed TryCreate leaves tempuri null. The resulting exception is
                            // caught by the empty catch below, ending the mapping early.
                            Uri.TryCreate(new Uri(xsdFolder), _difPath + entryFile, out tempuri);
                            String relFolder = tempuri.LocalPath.Replace("%20", " ");
                            // Folder of the entry schema, with a trailing backslash, used as the
                            // base for resolving its imports.
                            relFolder = System.IO.Path.GetDirectoryName(relFolder) + "\\";

                            foreach (Import imp in xs.Imports)
                            {
                                SetRelatedPath(imp, xsdFolder, relFolder);
                            }

                            break;
                        }
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Records the relative path of the schema imported by imp, then recurses into that
        /// schema's own imports. Imports with http locations are skipped. The first schema whose
        /// target namespace equals the import namespace is used, and the first path recorded for a
        /// file name wins.
        /// </summary>
        private void SetRelatedPath(Import imp, String xsdFolder, String relFolder)
        {
            if (!imp.ImpSchLoc.StartsWith("http"))
            {
                String impPath;
                Uri tempuri;
                foreach (XsdSchema xs in TaxonomyManaging._DTS.XsdSchemas)
                {
                    if (imp.ImpNs == xs.TargetNamespace)
                    {
                        // With no base folder, the path is built from "..", the entry folder part
                        // and the import location. That location's folder becomes the base for
                        // nested imports.
                        if (relFolder == "")
                        {
                            if (!TaxonomyLoading.SchemaNameRelPaths.ContainsKey(xs.FileName))
                                TaxonomyLoading.SchemaNameRelPaths.Add(xs.FileName, ".." + _difPath + imp.ImpSchLoc);
                            impPath = ".." + _difPath + imp.ImpSchLoc.Replace('/', '\\');
                            tempuri = null;
                            Uri.TryCreate(new Uri(xsdFolder), impPath, out tempuri);
                            relFolder = tempuri.LocalPath;
                            relFolder = System.IO.Path.GetDirectoryName(relFolder) + "\\";
                        }
                        else
                        {
                            // Resolves the import location against the importing schema's folder
                            // to get an absolute path abpath.
                            impPath = imp.ImpSchLoc.Replace('/', '\\');
                            tempuri = null;
                            Uri.TryCreate(new Uri(relFolder), impPath, out tempuri);
                            String abpath = tempuri.LocalPath.Replace("%20", " ");
                            // Finds the longest leading folder shared by xsdFolder and abpath,
                            // then adds one "..\" per remaining folder. Example: folder "C:\a\b\"
                            // and abpath "C:\a\x\s.xsd" share "C:\a\", need one "..\", and give
                            // "../x/s.xsd".
                            String[] abspths = xsdFolder.Split(new char[] { '\\' });
                            String relv = "";
                            int cnt = 0;
                            for (cnt = 0; cnt < abspths.Length - 1; cnt++)
                            {
                                relv = relv + abspths[cnt] + "\\";
                                if (!abpath.StartsWith(relv))
                                {
                                    relv = relv.Substring(0, relv.Length - (abspths[cnt] + "\\").Length);
                                    break;
                                }
                            }
                            String rvp = "";
                            for (; cnt < abspths.Length - 1; cnt++)
                            {
                                rvp = rvp + "..\\";
                            }
                            rvp = rvp + abpath.Replace(relv, "");
                            rvp = rvp.Replace('\\', '/');

                            if (!TaxonomyLoading.SchemaNameRelPaths.ContainsKey(xs.FileName))
                                TaxonomyLoading.SchemaNameRelPaths.Add(xs.FileName, rvp);
                            // Nested imports are resolved relative to the folder of the schema
                            // just mapped.
                            relFolder = System.IO.Path.GetDirectoryName(abpath) + "\\";
                        }
                        foreach (Import imp1 in xs.Imports)
                        {
                            SetRelatedPath(imp1, xsdFolder, relFolder);
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Assembles the extension schema text: an XML declaration, an xsd:schema root declaring
        /// the target namespace, the extension prefix and every taxonomy prefix, then the appinfo,
        /// the imports of the entry point without roles, and the element declarations.
        /// </summary>
        private String CreateSchemaString(String newElementsString, String AppInfo, String Ns, String pref)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
            sb.Append(Environment.NewLine);
            sb.Append("<xsd:schema targetNamespace=\"" + Ns + "\" elementFormDefault=\"qualified\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\" ");
            sb.Append("xmlns:");
            sb.Append(pref);
            sb.Append("=\"");
            sb.Append(Ns);
            sb.Append("\" ");
            TaxonomyManaging txm = new TaxonomyManaging();
            Dictionary<String, String> allPrefNs = txm.GetAllPrefixNamespaces();
            foreach (String prf in allPrefNs.Keys)
            {
                sb.Append("xmlns:");
                sb.Append(prf);
                sb.Append("=\"");
                sb.Append(allPrefNs[prf]);
                sb.Append("\" ");
            }
            sb.Append(" >");
            sb.Append(Environment.NewLine);
            sb.Append(AppInfo);
            sb.Append(Environment.NewLine);
            List<Import> imports = txm.GetImportsForEntryPointWithoutRoles();
            String impString = Import.GetImportString(imports);
            sb.Append(impString);
            sb.Append(Environment.NewLine);
            sb.Append(newElementsString);
            sb.Append(Environment.NewLine);
            sb.Append("</xsd:schema>");
            return sb.ToString();
        }
        /// <summary>
        /// Builds a label linkbase for the new elements. Each element gets a locator labelled with
        /// its name, one concept-label arc to "label_" plus the name, and one label per role in the
        /// dictionary for the current language. Example: "Sales" with two roles gives ids
        /// "label_Sales" and "label_Sales_1", both labelled "label_Sales". For a language other
        /// than "en" or "ar", labels stays null and the foreach throws.
        /// </summary>
        private String CreateLabelString(List<NewElement> nwEls)
        {
            List<LabelNode> LabelsToAdd = new List<LabelNode>();
            List<LabelArc> ArcsToAdd = new List<LabelArc>();
            List<Locator> locator = new List<Locator>();
            foreach (NewElement nw in nwEls)
            {
                Locator loc = new Locator();
                loc.Href = nw.ElHref;
                loc.Label = nw.ElName;
                locator.Add(loc);

                LabelArc lbarc = new LabelArc();
                lbarc.ArcRole = "http://www.xbrl.org/2003/arcrole/concept-label";
                lbarc.FromLabel = nw.ElName;
                lbarc.To = "label_" + nw.ElName;
                ArcsToAdd.Add(lbarc);
                Dictionary<string, string> labels = null;
                if (TaxonomyManaging.language == "en")
                {
                    labels = nw.Labels;
                }
                else if (TaxonomyManaging.language == "ar")
                {
                    labels = nw.ArabicLabels;
                }
                int cnt = 0;
                foreach (String key in labels.Keys)
                {
                    LabelNode lbNode = new LabelNode();
                    lbNode.Label = lbarc.To;
                    lbNode.Role = key;
                    lbNode.Language = TaxonomyManaging.language;
                    lbNode.Id = lbarc.To + (cnt == 0 ? "" : "_" + cnt);
                    lbNode.LabelValue = labels[key];
                    cnt++;
                    LabelsToAdd.Add(lbNode);
                }
            }
            String labelString = LabelLinkbase.GetLabelLinkbaseString(locator, ArcsToAdd, LabelsToAdd, null);
            return labelString;
        }
        /// <summary>
        /// Flattens an arc tree into Main depth-first. Each arc's children are appended before any
        /// grandchildren. Example: P with children [A, B], where A has child A1, appends A, B, A1,
        /// and never appends P itself.
        /// </summary>
        private void RemoveHierarchy(DefinitionLink Main, DefinitionArc pls)
        {
            Main.DefArcs.AddRange(pls.Children);
            foreach (DefinitionArc temp3 in pls.Children)
            {
                RemoveHierarchy(Main, temp3);
            }
        }
        #endregion Generate Custom Instance
    }
}
