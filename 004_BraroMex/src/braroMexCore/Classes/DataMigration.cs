/*
 * Migrates the data of an older Excel template into the current application in two phases. When
 * CheckTemplateVersion finds an older template, HandleMigration runs GenerateAutomateCode under a
 * progress form. That work reads every active, unlocked sheet's tagged cells, contexts, footnotes,
 * labels and notes into a TemplateData object. It then writes that object, an instance, layout
 * properties, a presentation linkbase, content page data and a Task.xml into the migration folder.
 * CheckAndDoMigration later reads Task.xml, as long as it and the workbook file both exist, and
 * replays the ImportInstance task through EditXbrlData. The steps share state through static
 * holders in GenDataInstance, CommonData and EditXbrlData, and through this class's footnote lists
 * and range-name dictionary, which ExtractTemplateData fills before per-layout extraction reads
 * them.
 */
namespace braroMex.braroMexCore.Classes
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using EncryptDecrypyKeyDPAPI;
    using braroMex.IXVIVEL;
    using braroMex.IXVIVEL.Classes;
    using braroMex.IXVIVEL.Classes.Constant;
    using braroMex.IXVIVEL.Utility;
    using System.Configuration;
    using braroMex.braroMexCore.Classes.Serialization;
    using System.IO;
    using TaxonomyLoader;
    using braroMex.braroMexCore.UI.Forms;
    using braroMex.braroMexCore.XBRLGenerator.DigitalSignature;
    using System.Data;
    using Microsoft.Office.Interop.Excel;
    using braroMex.IXVIVEL.Controls;
    using System.Xml.Linq;
    using braroMex.IXVIVEL.Classes.XBRLGeneratorMain;
    using braroMex.braroMexCore.UI.Controls;
    using braroMex.braroMexCore.Utility;

    internal class DataMigration
    {
        /// <summary>
        /// Migrates only when CheckTemplateVersion returns true; an equal or empty version does
        /// nothing and leaves the flag false. The out flag becomes true as soon as migration
        /// starts, so the caller is told to close even if the background work failed.
        /// HigherVersionException and InvalidTemplateException from the version check are not
        /// caught here and reach the caller.
        /// </summary>
        public void HandleMigration(out bool isAppNeedToClose)
        {
            isAppNeedToClose = false;
            if (CheckTemplateVersion())
            {
                isAppNeedToClose = true;
                // Runs before any migration file is written, because every later step builds its
                // file names from GetMigrationFolderPath.
                TempFolderPath.ResetMigrationFolderPath();

                // ApplyLoadRestoreSettings is true only while LoadOptimizedSettings and
                // RestoreSettings run, so the progress work in between executes with it false.
                CommonData.ApplyLoadRestoreSettings = true;

                CommonData.LoadOptimizedSettings();

                CommonData.ApplyLoadRestoreSettings = false;

                // GenerateAutomateCode is the work this form runs; the switch-error check that
                // follows reads what that work left in EditXbrlData.
                ProgressForm progForm = new ProgressForm(GenerateAutomateCode, "Performing data migration, please wait..",
                                                         "Performing data migration, please wait..",
                                                         "Please wait. This might take 3-10 minutes to complete.",
                                                         "Performing data migration, please wait..");
                progForm.RunProgressForm();

                // Here any non-null error list, even an empty one, shows the migration switch
                // error. GenerateAutomateCode stops early only when the list has entries.
                if (EditXbrlData._GenerateInstanceSwitchErrors != null)
                {                    
                    CommonData.DisplaySwitchInstanceError("ErrMigrationSwitch");
                    isAppNeedToClose = true;
                }

                // Settings are restored on both paths, whether or not a switch error was shown.
                CommonData.ApplyLoadRestoreSettings = true;

                CommonData.RestoreSettings();
            }




        }

        /// <summary>
        /// Used only by ExtractLabelNotesFromWorksheet, which reads per-sheet serial notes and
        /// user-defined primary and domain labels through these two.
        /// </summary>
        SerialNotes m_SerialNotes = new SerialNotes();
        UserLabels m_userLabels = new UserLabels();
        /// <summary>
        /// Performs every XML save and load of template data, tasks and content page data in the
        /// migration folder.
        /// </summary>
        DataMigrationHelper m_DataMigrationHelper = new DataMigrationHelper();
        /// <summary>
        /// Footnotes from FootNotes.GetAllFootnotesWithoutText(true). ExtractTemplateData fills
        /// this at its start and sets it back to null at its end, and ExtractElementInfoFromLayout
        /// reads it to attach footnotes. That method therefore works only while ExtractTemplateData
        /// is running.
        /// </summary>
        List<FootNotes> fnsWithoutText = null;
        /// <summary>
        /// Companion list from GetAllFootnotesWithoutText(false); a match here replaces a cell's
        /// value with the stored HTML text instead of the cell content.
        /// </summary>
        List<FootNotes> txtsWithoutText = null;
        /// <summary>
        /// Rebuilt for each sheet. It maps a cell address (ExtensionMethods.Chr of the column
        /// followed by the row number) to the part after '!' of a worksheet-level name, and it is
        /// null outside ExtractTemplateData.
        /// </summary>
        Dictionary<string, string> ColRowRangeNames = null;

        /// <summary>
        /// Runs inside the progress form. It extracts template data, writes and reloads
        /// TemplateData.xml, and builds the instance from the reloaded copy. Only without switch
        /// errors does it go on to write layout properties, the presentation linkbase, Task.xml and
        /// ContentPageData.xml. Any other exception is shown with GEN_02 and logged, not rethrown,
        /// so HandleMigration carries on to restore settings.
        /// </summary>
        private void GenerateAutomateCode()
        {            
            try
            {
                //Getting custom progress into start
                ProgressForm pfrm = ProgressForm.ActiveInstance();
                List<string> _SheetsWithData = new List<string>();
                List<string> _SheetsWithFullView = new List<string>();
                // Must exist before extraction, because ExtractTemplateData appends one layout
                // entry per sheet that has an extended link, and WriteXML below writes them out.
                GenDataInstance.lytElrProperties = new List<LayoutCustomPropertiesElr>();
                braroMex.braroMexCore.Classes.TemplateData TD = ExtractTemplateData(ref _SheetsWithData, ref _SheetsWithFullView);

                m_DataMigrationHelper.SaveTemplateData(TD, TempFolderPath.GetMigrationFolderPath() + @"TemplateData.xml");

                string path = TempFolderPath.GetMigrationFolderPath() + @"TemplateData.xml";
                // The instance is built from the data read back from disk, so it reflects exactly
                // what was serialized, not the in-memory TD object.
                braroMex.braroMexCore.Classes.TemplateData templateData = m_DataMigrationHelper.LoadTemplateData(path);

                var dataMigrationInstance = new DataMigrationInstance();
                dataMigrationInstance.CreateFileFromTemplateData(templateData);

                if (EditXbrlData._GenerateInstanceSwitchErrors != null
                    && EditXbrlData._GenerateInstanceSwitchErrors.Count > 0)
                {
                    // With switch errors, no layout, presentation, task or content page file is
                    // written in this run, so this run leaves nothing for CheckAndDoMigration to
                    // replay.
                    return;
                }
                else
                {
                    try
                    {
                        // Each of these two steps has its own try, so a failure writing layout
                        // properties is only logged and the presentation linkbase is still
                        // attempted.
                        LayoutCustomPropertiesElr.WriteXML(TempFolderPath.GetMigrationFolderPath() + @"LayoutProperty.xml");
                    }
                    catch (Exception ex)
                    {
                        ApplicationLog.WriteLog(ex);
                    }
                    try
                    {
                        CreatePresentationLinkbase(_SheetsWithData, _SheetsWithFullView);
                    }
                    catch (Exception ex)
                    {
                        ApplicationLog.WriteLog(ex);
                    }
                }

                // Written after the other files; CheckAndDoMigration looks for this file to decide
                // whether to replay the migration.
                WriteTaskXml();

                List<BackupInformation> _ContPageData = CreateContentPageData();
                // ContentPageData.xml is written only when navigation returned entries;
                // RunAutomateCode passes its path to the import either way.
                if (_ContPageData != null && _ContPageData.Count > 0)
                {
                    m_DataMigrationHelper.SaveContentPageData(_ContPageData, TempFolderPath.GetMigrationFolderPath() + @"ContentPageData.xml");
                }

            }
            catch (Exception ex)
            {
                MsgBox.Show(MessageResource.GEN_02, ex);
                ApplicationLog.WriteLog(ex);
            }
            finally
            {
                // Runs on success, early return and failure alike, so the static layout list never
                // outlives the run.
                GenDataInstance.lytElrProperties = null;
                CommonData.GcCollect();
            }
        }

        /// <summary>
        /// Builds a task list with a single ImportInstance task. Its Instance parameter points at
        /// the migration folder and its TemplateName is the current workbook's full path, which
        /// RunAutomateCode later passes to the import.
        /// </summary>
        private void WriteTaskXml()
        {
            Tasks tasksList = new Tasks();

            //Task for Import XML
            Tasks.Task taskImport = new Tasks.Task();
            taskImport.Name = "ImportInstance";
            taskImport.Parameters.Add(new Tasks.Parameter { Name = "Instance", Value = TempFolderPath.GetMigrationFolderPath() + @"Instance.xml" });
            taskImport.Parameters.Add(new Tasks.Parameter { Name = "TemplateName", Value = CommonData._WORKBOOK.FullName });
            tasksList.TaskList.Add(taskImport);

            //Save the tasks into Local Folder
            m_DataMigrationHelper.SaveTasks(tasksList, TempFolderPath.GetMigrationFolderPath() + @"Task.xml");
        }

        /// <summary>
        /// Replays the tasks saved by WriteTaskXml. Task.xml is deleted before any task runs, so a
        /// failing import is not found and repeated by the next CheckAndDoMigration call.
        /// </summary>
        private void RunAutomateCode()
        {
            //Load the saved Tasks
            var tasksList = m_DataMigrationHelper.LoadTaks(TempFolderPath.GetMigrationFolderPath() + @"Task.xml");

            //Delete Task.XML file Now Only because it will be created everytime.
            System.IO.File.Delete(TempFolderPath.GetMigrationFolderPath() + @"Task.xml");

            //Start executing the task one by one
            foreach (var task in tasksList.TaskList)
            {
                //Import Instance File
                if (task.Name == "ImportInstance")
                {
                    string templateName = string.Empty;
                    string instanceFromTask = string.Empty;
                    if (task.Parameters != null)
                    {
                        //Find the parameters of this task.
                        var instance = task.Parameters.Find(p => p.Name == "Instance");
                        instanceFromTask = instance.Value;
                        templateName = task.Parameters.Find(p => p.Name == "TemplateName").Value;
                    }

                    // All import inputs come from fixed file names in the migration folder, the
                    // same names GenerateAutomateCode and DataMigrationHelper write.
                    var instancePath = TempFolderPath.GetMigrationFolderPath() + @"Instance.xml";
                    var labelsPath = TempFolderPath.GetMigrationFolderPath() + @"Label.xml";
                    var serialNotesPath = TempFolderPath.GetMigrationFolderPath() + @"SerialNote.xml";
                    var contentPageDataPath = TempFolderPath.GetMigrationFolderPath() + @"ContentPageData.xml";
                    // Without Instance.xml the task does nothing, so none of the editing flags
                    // below are touched.
                    if (System.IO.File.Exists(instancePath))
                    {
                        // EditDataTxChange stays true for the length of the import.
                        // CheckAndDoMigration's finally also clears it, so it ends false even when
                        // the import throws.
                        EditXbrlData.EditDataTxChange = true;
                        EditXbrlData.ScopingOpenedOnEdit = false;
                        var presentationPath = TempFolderPath.GetMigrationFolderPath() + @"Presentation.xml";
                        // The order is presentation extension, then layout properties, then the
                        // import, so both are already loaded when CallImportFile runs. A missing
                        // Presentation.xml (for example after a failed write) just skips that
                        // step.
                        if (System.IO.File.Exists(presentationPath))
                        {
                            ImportExtensionPresentation importExtensionPresentation = new ImportExtensionPresentation();
                            importExtensionPresentation.LoadExtendedPresentation(presentationPath);
                        }

                        var layoutPropertyPath = TempFolderPath.GetMigrationFolderPath() + @"LayoutProperty.xml";
                        if (System.IO.File.Exists(layoutPropertyPath))
                        {
                            // Repopulates the static layout list from the file written in the
                            // first phase, replacing whatever it held before.
                            GenDataInstance.lytElrProperties = LayoutCustomPropertiesElr.ReadXML(layoutPropertyPath);
                        }
                        
                        EditXbrlData.CallImportFile(false, instancePath, serialNotesPath, labelsPath,templateName,contentPageDataPath);

                        EditXbrlData.EditDataTxChange = false;
                        EditXbrlData.ScopingOpenedOnEdit = false;
                    }
                }
            }
        }


        /// <summary>
        /// Check template version while loading workbook
        /// </summary>
        public static bool CheckTemplateVersion()
        {
            bool _isCompatibilityMode = false;
            try
            {
                ProjectConfig projectConfig = new ProjectConfig();
                if (!string.IsNullOrEmpty(projectConfig.VersionNo))
                {
                    // This literal must be checked before parsing, since new Version("v1.0") would
                    // throw FormatException and end up as InvalidTemplateException.
                    if (projectConfig.VersionNo == "v1.0")
                    {
                        return true;
                    }
                    string templateVersion = projectConfig.VersionNo;
                    string appVersion = ConfigurationManager.AppSettings["AppVersion"];

                    // An unparseable template version or a missing AppVersion setting makes this
                    // or the next line throw, and the general catch below turns that into
                    // InvalidTemplateException.
                    Version instanceVersion = new Version(templateVersion);
                    Version applicationVersion = new Version(appVersion);

                    int versionComparison = instanceVersion.CompareTo(applicationVersion);
                    if (versionComparison < 0)
                    {
                        return true;
                    }
                    else if (versionComparison > 0)
                    {
                        throw new HigherVersionException();
                    }
                }

                _isCompatibilityMode = false;
            }
            catch (HigherVersionException)
            {
                throw;
            }
            catch
            {
                throw new InvalidTemplateException();
            }

            return _isCompatibilityMode;
        }

        /// <summary>
        /// Builds the presentation linkbase for migration. It resets the GenDataInstance
        /// collections, runs GenExtension on every active, unlocked sheet, reorders and renumbers
        /// the collected presentation arcs, writes the linkbase, scans it for self-referencing and
        /// duplicate arcs, and saves it as Presentation.xml. It sets all of these statics to null
        /// before returning.
        /// </summary>
        private void CreatePresentationLinkbase(List<string> _SheetsWithData, List<string> _SheetsWithFullView)
        {


            // These static collections are read after the sheet loop below, so they must be fresh
            // lists before any GenExtension call.
            GenDataInstance._allHycs = new List<string>();

            GenDataInstance._defaultDefArcs = new List<DefinitionArc>();
            GenDataInstance._DfLinks = new List<DefinitionLink>();
            GenDataInstance._CaLinks = new List<CalculationLink>();
            GenDataInstance._PrLinks = new List<PresentationLink>();

            GenDataInstance._NewHypercubesElements = new List<NewElement>();

            foreach (Worksheet ws in CommonData._WORKBOOK.Worksheets)
            {
                // Locked sheet names are compared in upper case, so _LOCKEDSHEETNAMES must hold
                // upper-case names for the skip to work.
                if (CommonData._LOCKEDSHEETNAMES.Contains(ws.Name.ToUpper()))
                    continue;

                SheetEditorBL secCnt = new SheetEditorBL();
                SheetDetails shtDet = secCnt.GetSheetDetails(ws.Name);
                if (shtDet == null || !shtDet.IsActive)
                    continue;

                // Up to five attempts per sheet; the first success breaks out. After five failures
                // the sheet is logged each time and silently left out of the linkbase.
                for (int i = 0; i < 5; i++)
                {
                    try
                    {
                        GenExtension ge = new GenExtension();
                        ge.CreateTaxonomyExtension(ws, true);
                        break;
                    }
                    catch (Exception ex) { ApplicationLog.WriteLog(ex); }
                    finally
                    {
                        CommonData.GcCollect();
                    }
                }
            }


            // Definition, calculation and hypercube-element lists are dropped here because only
            // the presentation links and the hypercube list are used from this point on.
            GenDataInstance._defaultDefArcs = null;
            GenDataInstance._DfLinks = null;
            GenDataInstance._CaLinks = null;
            GenDataInstance._NewHypercubesElements = null;

            foreach (PresentationLink pl in GenDataInstance._PrLinks)
            {
                // Moves every arc whose target is a hypercube to the front of its link. For
                // example [A, B, H] becomes [H, A, B], and [H1, A, H2] becomes [H2, H1, A],
                // because each later hypercube arc is inserted ahead of earlier ones. Moving an
                // arc from i to 0 shifts the skipped arcs right, so none is examined twice.
                for (int i = 0; i < pl.PresArcs.Count; i++)
                {
                    if (GenDataInstance._allHycs.Contains(pl.PresArcs[i].ToHref))
                    {
                        PresentationArc pa = pl.PresArcs[i];
                        pl.PresArcs.RemoveAt(i);
                        pl.PresArcs.Insert(0, pa);
                    }
                }

                // Distinct parent labels in first-seen order, used to number each parent's
                // children separately.
                List<string> lstDistinctFrom = new List<string>();

                foreach (PresentationArc presntationArc in pl.PresArcs)
                {
                    if (!lstDistinctFrom.Contains(presntationArc.FromLabel))
                        lstDistinctFrom.Add(presntationArc.FromLabel);
                }

                // Order restarts at 1 for each parent and follows list position, so hypercube arcs
                // moved to the front get the lowest orders among their siblings. For example, arcs
                // from P listed as [H, A, B] get orders 1, 2 and 3.
                foreach (string FrmLabel in lstDistinctFrom)
                {
                    int order = 1;
                    for (int i = 0; i < pl.PresArcs.Count; i++)
                    {
                        if (pl.PresArcs[i].FromLabel == FrmLabel)
                            pl.PresArcs[i].Order = order++;
                    }
                }

            }

            // Fixed name passed to WritePresentationLinkbase as its path argument.
            string Path = "abc.xsd";

            List<RoleType> roleTypes = new List<RoleType>();

            List<RoleRef> allUniqueRNRoleRef = new List<RoleRef>();

            // Label role references are collected only when a taxonomy DTS is loaded; otherwise an
            // empty list is passed.
            if (TaxonomyManaging._DTS != null)
            {
                TaxonomyLoader.TaxonomyManaging dtsCont = new TaxonomyLoader.TaxonomyManaging();
                allUniqueRNRoleRef = dtsCont.GetAllUniqueLabelRoleRefs();
            }

            if (GenDataInstance._PrLinks.Count > 0)
            {
                try
                {
                    // The returned string is parsed as XML just below, so it carries the linkbase
                    // content itself.
                    string presentationPath = TaxonomyLoader.PresentationClasses.WritePresentationLinkbase(ref roleTypes, allUniqueRNRoleRef, GenDataInstance._PrLinks, Path, _SheetsWithData, _SheetsWithFullView);
                    string path = TempFolderPath.GetMigrationFolderPath() + @"Presentation.xml";

                    var xdoc = XDocument.Parse(presentationPath);
                    // Message collects two diagnostics: arcs whose xlink:from equals xlink:to, and
                    // pairs of arcs within one presentationLink that share both from and to.
                    string Message = string.Empty;
                    //If presentation-From = presentation-To
                    foreach (XElement presentationArc in xdoc.Descendants("{http://www.xbrl.org/2003/linkbase}presentationArc"))
                    {
                        if (presentationArc.Attribute("{http://www.w3.org/1999/xlink}from").Value == presentationArc.Attribute("{http://www.w3.org/1999/xlink}to").Value)
                        {
                            Message = Message + @"FROM TO SAME " + presentationArc.Attribute("{http://www.w3.org/1999/xlink}from").Value + System.Environment.NewLine;
                        }
                    }
                    //If presentation-from is same at two location in same link role
                    foreach (XElement presentationLink in xdoc.Root.Elements("{http://www.xbrl.org/2003/linkbase}presentationLink"))
                    {
                        var presentationArcs = presentationLink.Elements("{http://www.xbrl.org/2003/linkbase}presentationArc").ToList();

                        // Every pair of arcs in a link is compared once. For example, arcs P→A,
                        // P→B and P→A match at positions 0 and 2, adding one ROLE line.
                        for (int presentationArc1 = 0; presentationArc1 < presentationArcs.Count; presentationArc1++)
                        {
                            for (int presentationArc2 = presentationArc1 + 1; presentationArc2 < presentationArcs.Count; presentationArc2++)
                            {
                                if (presentationArcs[presentationArc1].Attribute("{http://www.w3.org/1999/xlink}from").Value == presentationArcs[presentationArc2].Attribute("{http://www.w3.org/1999/xlink}from").Value &&
                                    presentationArcs[presentationArc1].Attribute("{http://www.w3.org/1999/xlink}to").Value == presentationArcs[presentationArc2].Attribute("{http://www.w3.org/1999/xlink}to").Value)
                                {
                                    Message = Message + @"ROLE " + presentationLink.Attribute("{http://www.w3.org/1999/xlink}role").Value + " " + presentationArcs[presentationArc1].Attribute("{http://www.w3.org/1999/xlink}from").Value + presentationArcs[presentationArc1].Attribute("{http://www.w3.org/1999/xlink}to").Value + System.Environment.NewLine;
                                }
                            }
                        }
                    }
                    // The document is saved whatever the scan found.
                    xdoc.Save(path);
                }
                catch(Exception ex)
                {
                    // On any failure Presentation.xml is not written, and RunAutomateCode then
                    // skips loading the extension presentation.
                    ApplicationLog.WriteEvent("Failed to Write Presentation File in Migration");
                    ApplicationLog.WriteLog(ex);
                }                
            }

            GenDataInstance._PrLinks = null;
            GenDataInstance._allHycs = null;

            
        }


        /// <summary>
        /// Walks every worksheet and builds one TemplateData.ExtendedLink per active, unlocked
        /// sheet that has a SheetID and a non-empty extended link. Along the way it applies
        /// configured role URI and ELR renames, records the names of sheets with data and full-view
        /// sheets in the caller's lists, loads the taxonomy once the FilingInformation sheet is
        /// done, and records each sheet's layout properties. A sheet that still fails after five
        /// attempts aborts the whole extraction with its last exception.
        /// </summary>
        private TemplateData ExtractTemplateData(ref List<string> _SheetsWithData, ref List<string> _SheetsWithFullView)
        {
            TemplateData templateData = new TemplateData();

            SheetEditorBL secCnt = new SheetEditorBL();


            // Both footnote lists are loaded once for the whole workbook and cleared after the
            // loop; ExtractElementInfoFromLayout depends on them.
            fnsWithoutText = FootNotes.GetAllFootnotesWithoutText(true);
            txtsWithoutText = FootNotes.GetAllFootnotesWithoutText(false);
            bool isDbView = true;
            foreach (Worksheet ws in CommonData._WORKBOOK.Worksheets)
            {
                if (CommonData._LOCKEDSHEETNAMES.Contains(ws.Name.ToUpper()))
                    continue;

                SheetDetails shtDet = secCnt.GetSheetDetails(ws.Name, true, true);
                if (shtDet == null || !shtDet.IsActive || string.IsNullOrEmpty(shtDet.SheetID) || CommonData._LOCKEDSHEETNAMES.Contains(ws.Name.ToUpper()))
                    continue;

                Worksheet currSheet = ws;


                // The first configured key that prefixes the sheet's extended link wins. That
                // prefix is replaced by the mapped value plus the link's ElrPart, and the result
                // is written back into the sheet, which is unlocked only for that write.
                if (CommonData.MappedRoleUriParts.Count > 0)
                {
                    foreach (var key in CommonData.MappedRoleUriParts.Keys)
                    {
                        if (shtDet.ExtendedLink.StartsWith(key))
                        {
                            Startup.UnlockAllSheets(ws.Name);
                            shtDet.ExtendedLink = CommonData.MappedRoleUriParts[key] + shtDet.ExtendedLink.ElrPart();
                            shtDet.WriteSheetInformation(ref currSheet, isDbView);
                            Startup.LockAllSheets(ws.Name);

                            break;
                        }
                    }
                }

                // Checked after any role URI remap, so the lookup uses the possibly rewritten
                // link. On a match the worksheet itself is renamed to the mapped name, with
                // workbook protection lifted just for the rename.
                if (CommonData.MappedElrParts.ContainsKey(shtDet.ExtendedLink.ElrPart()))
                {
                    Startup stup = new Startup();
                    stup.UnProtect();
                    currSheet.Name = CommonData.MappedElrParts[shtDet.ExtendedLink.ElrPart()];
                    stup.Protect();

                    // ws and currSheet refer to the same sheet, so ws.Name here is already the new
                    // name.
                    Startup.UnlockAllSheets(ws.Name);
                    var linkroleWithoutSheetName = shtDet.ExtendedLink;
                    // Everything after the last '/' is replaced by the new sheet name; for example
                    // "a/b/Old" becomes "a/b/" plus the new name.
                    linkroleWithoutSheetName = linkroleWithoutSheetName.Substring(0, linkroleWithoutSheetName.LastIndexOf('/'));
                    shtDet.ExtendedLink = linkroleWithoutSheetName + '/' + currSheet.Name;
                    shtDet.WriteSheetInformation(ref currSheet, isDbView);
                    Startup.LockAllSheets(ws.Name);
                }

                //changnges for parts extension start
                ColRowRangeNames = new Dictionary<string, string>();
                // Address keys come from the first cell of each named range. Names that cannot be
                // resolved, names without a '!' part, and a second name on an already used address
                // all throw and are skipped by the empty catch, so the first name per address
                // wins.
                foreach (Name objName in ((_Worksheet)ws).Names)
                {
                    if (objName != null)
                    {
                        try
                        {
                            var id = ExtensionMethods.Chr(objName.RefersToRange.Column) + objName.RefersToRange.Row;
                            ColRowRangeNames.Add(id, objName.Name.Split('!')[1]);
                        }
                        catch { }
                    }
                }

                // Because the list is passed by ref, the first processed sheet with no
                // MinimumTagStatus sets the caller's list to null. From then on no full-view
                // sheets are recorded, and later code receives null.
                if (_SheetsWithFullView != null)
                {
                    if (string.IsNullOrEmpty(shtDet.MinimumTagStatus))
                    {
                        _SheetsWithFullView = null;
                    }
                    else if (shtDet.MinimumTagStatus == "FullView")
                    {
                        _SheetsWithFullView.Add(shtDet.SheetName);
                    }
                }
                //changnges for parts extension end
                TemplateData.GlobalVariables globalVariables = GetGlobalVariables();

                //Only active sheets will be sent. It it exists in dictionary, then only sent it extracted data
                if (!string.IsNullOrEmpty(shtDet.ExtendedLink))
                {
                    ProgressForm pfrm = ProgressForm.ActiveInstance();
                    pfrm.SetActionName("Performing data migration for " + ws.Name);

                    // Progress grows by a fixed share per sheet on top of the current percentage.
                    // For example, 25 worksheets give 100 / 20 = 5 points per processed sheet.
                    var percentage = 100.0 / (CommonData._WORKBOOK.Worksheets.Count - 5);
                    percentage = percentage + pfrm._bgWorker.GetExactPercentage();
                    pfrm._bgWorker.ReportProgress(percentage);

                    Exception exe = null;
                    // Up to five attempts, with garbage collection after each one. A success
                    // clears exe and breaks out; after five failures the last exception is
                    // rethrown and ends ExtractTemplateData, and GenerateAutomateCode reports it.
                    for (int i = 0; i < 5; i++)
                    {
                        try
                        {
                            TemplateData.ExtendedLink extendedLink = ExtractDataFromWorksheet(ws, shtDet, globalVariables, ref _SheetsWithData, ref _SheetsWithFullView);

                            // Only extended links with a name are kept, so a sheet whose
                            // ExtractDataFromWorksheet returns null is dropped without error.
                            if (extendedLink != null && !string.IsNullOrEmpty(extendedLink.Name))
                            {
                                templateData.ExtendedLinks.Add(extendedLink);
                            }
                            exe = null;
                            break;
                        }
                        catch (Exception ex)
                        {
                            exe = ex;
                        }
                        finally
                        {
                            CommonData.GcCollect();
                        }
                    }

                    if (exe != null)
                        throw exe;

                    // This runs inside the sheet loop after the sheet's data has been added. The
                    // current taxonomy version is looked up in everything extracted so far and
                    // translated through MappedTaxonomyVersion when a mapping exists, and the
                    // result is passed to LoadTaxonomyBeforeImport.
                    if (ws.Name == "FilingInformation")
                    {
                        var current = DataMigrationInstance.GetElementInfo(templateData, StartupElementKeys.GetElementNameForStartupKey("_CurrTaxonomyVersion"));
                        if (current != null)
                        {
                            var currTaxVersion = current.Value;

                            if (CommonData.MappedTaxonomyVersion != null && CommonData.MappedTaxonomyVersion.Count > 0)
                            {
                                if (CommonData.MappedTaxonomyVersion.ContainsKey(currTaxVersion))
                                {
                                    currTaxVersion = CommonData.MappedTaxonomyVersion[currTaxVersion];
                                }
                            }

                            PriorYearDataHelper PriorYearDataHelper = new PriorYearDataHelper();
                            PriorYearDataHelper.LoadTaxonomyBeforeImport("abc", currTaxVersion, "abc");
                        }

                    }

                    // One layout property entry per sheet, keyed by its ElrPart;
                    // GenerateAutomateCode writes these to LayoutProperty.xml.
                    GenerateTemplate generateTemplate = new GenerateTemplate();
                    LayoutCustomPropertiesElr lytCustomPropertyElr = new LayoutCustomPropertiesElr();
                    lytCustomPropertyElr.ElrPart = shtDet.ExtendedLink.ElrPart();
                    lytCustomPropertyElr.layoutCustomProperties = generateTemplate.GetLayoutDetailsForViewToggling(ws, false);
                    GenDataInstance.lytElrProperties.Add(lytCustomPropertyElr);
                }
            }
            // The per-run lookups are released once every sheet has been read, so no element
            // extraction can run after this.
            fnsWithoutText = null;
            txtsWithoutText = null;
            ColRowRangeNames = null;

            List<ErrorsToDisplay> ErrorsToDisplayList = new List<ErrorsToDisplay>();
            ErrorsToDisplay _e = new ErrorsToDisplay();
            _e.errorId = "XBRL Error";
            _e.errorType = "Error";
            _e.errorMesg = "No primary element but value present";

            return templateData;
        }

        /// <summary>
        /// Reads workbook-wide start date, end date, scale and unit. These are the last fallback
        /// for every cell, after cell-level and layout-level values.
        /// </summary>
        private TemplateData.GlobalVariables GetGlobalVariables()
        {
            TemplateData.GlobalVariables globalVariables = new TemplateData.GlobalVariables();
            globalVariables.StartDate = GetPlaceholderValue.GlobalCurrentStartDate();
            globalVariables.EndDate = GetPlaceholderValue.GlobalCurrentEndDate();
            globalVariables.Scale = GetPlaceholderValue.GlobalScale();
            globalVariables.Unit = GetPlaceholderValue.GlobalUnit();
            return globalVariables;
        }

        /// <summary>
        /// Converts one sheet into an ExtendedLink named by the sheet's extended link, holding
        /// element values from every layout plus label notes. A layout overrides the global date,
        /// scale or unit only when its own value is present, meaning not DateTime.MinValue and not
        /// empty. The sheet name is added to _SheetsWithData only when at least one element value
        /// was found.
        /// </summary>
        private TemplateData.ExtendedLink ExtractDataFromWorksheet(Worksheet ws, SheetDetails shtDet, TemplateData.GlobalVariables globalVariables, ref List<string> _SheetsWithData, ref List<string> _SheetsWithFullView)
        {
            if (shtDet == null)
                return null;
            TemplateData.ExtendedLink extendedLink = new TemplateData.ExtendedLink();
            extendedLink.Name = shtDet.ExtendedLink;
            List<LayoutDetails> Layouts = shtDet.Layouts;

            //Get Parts of worksheet - If worksheet has 3 layouts, then it gets multiplier for all layouts in 1 shot
            Dictionary<int, List<CalculationPart>> lytWiseMul = null;
            // Multipliers for all layouts come in one call, keyed by layout index. Without a
            // loaded DTS, or if the call fails, every cell gets multiplier 1.
            if (TaxonomyManaging._DTS != null)
            {
                CalculationSheetHelper calculationEngine = new CalculationSheetHelper();
                try
                {
                    lytWiseMul = calculationEngine.GetMultiplierForLayout(ws);
                }
                catch
                {
                    //Don't throw exception. 
                }
            }

            //Iterate through each layout

            for (int i = 0; i < Layouts.Count; i++)
            {
                LayoutDetails layout = Layouts[i];

                TemplateData.LayoutVariables layoutVariables = new TemplateData.LayoutVariables(globalVariables);
                DateTime startdate = GetPlaceholderValue.GetLayoutStartDate(ref ws, ref layout);
                if (startdate != DateTime.MinValue)
                {
                    layoutVariables.StartDate = startdate;
                }
                DateTime enddate = GetPlaceholderValue.GetLayoutEndDate(ref ws, ref layout);
                if (enddate != DateTime.MinValue)
                {
                    layoutVariables.EndDate = enddate;
                }
                string scale = GetPlaceholderValue.GetLayoutScale(ref ws, ref layout);
                if (!string.IsNullOrEmpty(scale))
                {
                    layoutVariables.Scale = scale;
                }
                string unit = GetPlaceholderValue.GetLayoutUnit(ref ws, ref layout);
                if (!string.IsNullOrEmpty(unit))
                {
                    layoutVariables.Unit = unit;
                }

                //Get multiplier for the layout
                List<CalculationPart> lstMultCal = null;
                // A layout index missing from the dictionary throws KeyNotFoundException, which
                // the empty catch turns into a null list, so that layout also uses multiplier 1.
                try
                {
                    if (lytWiseMul != null)//null check, even if in 1 of the layout exception occured, keys will increment, that's why null check
                        lstMultCal = lytWiseMul[layout.LayoutIndex];
                }
                catch { }

                List<TemplateData.ElementInfo> elementInfos = ExtractElementInfoFromLayout(ws, layout, layoutVariables, lstMultCal);
                if (elementInfos != null)
                {
                    extendedLink.ElementInfos.AddRange(elementInfos);
                }
            }
            if (extendedLink.ElementInfos != null && extendedLink.ElementInfos.Count > 0)
            {
                _SheetsWithData.Add(ws.Name);
            }
            // Label notes are extracted for every sheet, including sheets with no element values.
            TemplateData.LabelNotes labelNotes = ExtractLabelNotesFromWorksheet(ws, shtDet);

            extendedLink.LabelNotes = labelNotes;

            return extendedLink;

        }

        /// <summary>
        /// Reads every visible, non-empty cell of the layout's table placeholder that maps to a
        /// primary element. For each cell it builds an ElementInfo with the value, scale, unit,
        /// footnote, dates, dimensions, cell address and label. Any exception is logged and
        /// rethrown so that ExtractTemplateData's retry loop sees it.
        /// </summary>
        private List<TemplateData.ElementInfo> ExtractElementInfoFromLayout(Worksheet ws, LayoutDetails lyt, TemplateData.LayoutVariables layoutVariables, List<CalculationPart> lstMultCal)
        {
            try
            {

                List<TemplateData.ElementInfo> elementInfos = null;

                string sheetId = ws.Name;
                // Only the first #PRIM# placeholder is used. An empty placeholder list throws here
                // and reaches the retry loop, while a null entry returns null and the layout
                // contributes nothing.
                Placeholder primElPlaceholder = lyt.GetPlaceholderInRegion("#PRIM#")[0];
                if (primElPlaceholder == null)
                {
                    //Don't send layout with null primary element placeholder
                    return elementInfos;
                }

                bool isHorizontal;
                // Orientation decides whether calculation parts are keyed per column (horizontal)
                // or per row (vertical), and how related cells are addressed later.
                if (lyt.IsPlaceholderHorizontal(primElPlaceholder))
                {
                    //Horiztontal element
                    isHorizontal = true;
                }
                else
                {
                    //Vertical Element
                    isHorizontal = false;
                }

                Range checkRange = null;
                Dictionary<string, List<string>> dictCalculationParts = new Dictionary<string, List<string>>();
                // For each column, the formula of its cell in the table's first row is read, the
                // leading '=' is dropped, and the referenced parts are resolved into lstParts.
                // Every column gets a key, possibly with an empty list.
                if (isHorizontal)
                {
                    for (int j = ExtensionMethods.Asc(lyt.TablePlaceholder.StartCol); j <= ExtensionMethods.Asc(lyt.TablePlaceholder.EndCol); j++)
                    {
                        checkRange = (Range)ws.get_Range(ExtensionMethods.Chr(j) + lyt.TablePlaceholder.StartRow);
                        List<string> lstParts = new List<string>();
                        string rngFormula = ZeroFormulaCalculation.GetFormulaForCell(ref checkRange, isHorizontal);
                        if (rngFormula != string.Empty && rngFormula != null)
                        {
                            rngFormula = rngFormula.Substring(1);
                            ZeroFormulaCalculation.GetRelatedFormula(rngFormula, ws, ref lstParts, isHorizontal, lyt.TablePlaceholder.StartRow.ToString());
                        }

                        dictCalculationParts.Add(ExtensionMethods.Chr(j), lstParts);
                    }
                }
                else
                {
                    // In the vertical case each row's formula cell in the start column is used,
                    // keyed by the row number as a string.
                    for (int j = lyt.TablePlaceholder.StartRow; j <= lyt.TablePlaceholder.EndRow; j++)
                    {
                        checkRange = (Range)ws.get_Range(lyt.TablePlaceholder.StartCol + j);
                        List<string> lstParts = new List<string>();
                        string rngFormula = ZeroFormulaCalculation.GetFormulaForCell(ref checkRange, isHorizontal);
                        if (rngFormula != string.Empty && rngFormula != null)
                        {
                            rngFormula = rngFormula.Substring(1);
                            ZeroFormulaCalculation.GetRelatedFormula(rngFormula, ws, ref lstParts, isHorizontal, lyt.TablePlaceholder.StartCol);
                        }

                        dictCalculationParts.Add(j.ToString(), lstParts);
                    }
                }

                elementInfos = new List<TemplateData.ElementInfo>();

                //Iterate through each tag in layout split region data row-wise across the table placeholder
                for (int rowCount = lyt.TablePlaceholder.StartRow; rowCount <= lyt.TablePlaceholder.EndRow; rowCount++)
                {
                    // Hidden rows and hidden columns are skipped, and so are cells whose value is
                    // empty.
                    if (Convert.ToBoolean(ws.get_Range(lyt.TablePlaceholder.StartCol + rowCount).EntireRow.Hidden))
                        continue;

                    //For each row, go column-wise across the table placeholder
                    for (int colCount = ExtensionMethods.Asc(lyt.TablePlaceholder.StartCol); colCount <= ExtensionMethods.Asc(lyt.TablePlaceholder.EndCol); colCount++)
                    {
                        //Get the value of the current column entry
                        string colname = ExtensionMethods.Chr(colCount);
                        Range currRange = (Range)ws.get_Range(colname + rowCount);

                        if (Convert.ToBoolean(currRange.EntireColumn.Hidden))
                            continue;

                        string currCellValue = currRange.Value2.ToNullString();

                        if (string.IsNullOrEmpty(currCellValue))
                            continue;

                        var currentCellFormula = string.Empty;
                        // If the formula cannot be read it stays empty, and the cell is treated as
                        // a plain value.
                        try
                        {
                            currentCellFormula = currRange.Formula.ToString();
                        }
                        catch
                        {
                        }

                        bool isCalculationCell = false;
                        decimal sumOFCalculationCell = 0;

                        // A calculation cell is a locked cell whose formula starts with '='. If it
                        // shows "0", it is kept only when CheckIfChildCellContains0 reports all of
                        // its children as zero; otherwise the cell is skipped entirely.
                        if (currentCellFormula.StartsWith("=") && Convert.ToBoolean(currRange.Locked))
                        {
                            isCalculationCell = true;

                            if (currCellValue == "0")
                            {
                                List<string> Formulas = null;
                                string currCellRangeAdd = string.Empty;
                                if (isHorizontal)
                                {
                                    if (dictCalculationParts.ContainsKey(colname))
                                        Formulas = dictCalculationParts[colname];
                                    currCellRangeAdd = rowCount.ToString();
                                }
                                else
                                {
                                    if (dictCalculationParts.ContainsKey(rowCount.ToString()))
                                        Formulas = dictCalculationParts[rowCount.ToString()];
                                    currCellRangeAdd = colname;
                                }
                                bool isAllChildren0 = ZeroFormulaCalculation.CheckIfChildCellContains0(ws, Formulas, currCellRangeAdd, isHorizontal);

                                if (!isAllChildren0)
                                {
                                    continue;
                                }
                            }

                            // The value of a calculation cell is recomputed by adding its related
                            // cells. Horizontally each part is a column read at the current row;
                            // vertically each part is a row read at the current column. Text that
                            // does not parse as a decimal is ignored. For example, parts C and D
                            // holding 100 and 250.5 sum to 350.5.
                            if (isHorizontal)
                            {
                                if (dictCalculationParts.ContainsKey(colname))
                                {
                                    foreach (string prnRng in dictCalculationParts[colname])
                                    {
                                        //Find if the related cell exits
                                        bool hasRelatedSumIsZero = false;
                                        if (!hasRelatedSumIsZero)
                                        {
                                            string strRelatedCellValue = ((Range)ws.get_Range(prnRng + rowCount)).Value2.ToNullString();
                                            if (!string.IsNullOrEmpty(strRelatedCellValue))
                                            {
                                                decimal decRelatedCellValue = 0;
                                                if (decimal.TryParse(strRelatedCellValue, out decRelatedCellValue))
                                                {
                                                    sumOFCalculationCell = sumOFCalculationCell + decRelatedCellValue;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                if (dictCalculationParts.ContainsKey(rowCount.ToString()))
                                {
                                    foreach (string prnRng in dictCalculationParts[rowCount.ToString()])
                                    {
                                        //Find if the related cell exits
                                        bool hasRelatedSumIsZero = false;
                                        if (!hasRelatedSumIsZero)
                                        {
                                            string strRelatedCellValue = ((Range)ws.get_Range(colname + prnRng)).Value2.ToNullString();
                                            if (!string.IsNullOrEmpty(strRelatedCellValue))
                                            {
                                                decimal decRelatedCellValue = 0;
                                                if (decimal.TryParse(strRelatedCellValue, out decRelatedCellValue))
                                                {
                                                    sumOFCalculationCell = sumOFCalculationCell + decRelatedCellValue;
                                                }
                                            }
                                        }
                                    }
                                }

                            }
                        }

                        //Get the Primary Element for this cell
                        PrimaryElement primaryElement = GetPlaceholderValue.GetPrimaryElementForCell(colname, rowCount, ref ws, ref lyt, primElPlaceholder);
                        // Cells without a primary element, or whose element has no href, produce
                        // no ElementInfo.
                        if (primaryElement == null)
                        {
                            continue;
                        }

                        if (!string.IsNullOrEmpty(primaryElement.ElHref))
                        {
                            TemplateData.ElementInfo elementInfo = new TemplateData.ElementInfo();

                            elementInfo.Id = primaryElement.ElHref.ElementId();
                            elementInfo.LabelRole = primaryElement.LabelRole;
                            if (TaxonomyManaging._DTS != null)
                            {
                                TaxonomyManaging tax = new TaxonomyManaging();
                                XsdElement xe = tax.GetXsdElementById(elementInfo.Id);

                                if (xe != null)
                                {
                                    // For date item types, a numeric cell value is read as an
                                    // Excel serial day count through DateTime.FromOADate, and any
                                    // other value goes through Convert.ToDateTime. Both are
                                    // written as yyyy-MM-dd, and text that is not a date throws
                                    // and reaches the retry loop.
                                    if (xe.Type == "http://www.xbrl.org/2003/instance:dateItemType" || xe.Type == "http://www.xbrl.org/2003/instance:datetimeItemType")
                                    {
                                        double oaDate;
                                        DateTime dt = double.TryParse(currCellValue, out oaDate) ? DateTime.FromOADate(oaDate) : Convert.ToDateTime(currCellValue);
                                        currCellValue = dt.ToString("yyyy-MM-dd");
                                    }
                                }
                            }
                            // Period start and end label roles always keep multiplier 1. Otherwise
                            // the first CalculationPart with the same element id and label role
                            // supplies the multiplier.
                            double multiplier = 1.0;
                            if (!elementInfo.LabelRole.ToLower().Contains(braroMex.IXVIVEL.Classes.Constant.CalculationSheetHelper.PeriodStartWord) && !elementInfo.LabelRole.ToLower().Contains(braroMex.IXVIVEL.Classes.Constant.CalculationSheetHelper.PeriodEndWord))
                            {
                                if (lstMultCal != null && lstMultCal.Count > 0)
                                {
                                    foreach (CalculationPart cal in lstMultCal)
                                    {
                                        if (cal.ElHref.ElementId() == elementInfo.Id && cal.LabelRole == elementInfo.LabelRole)
                                        {
                                            multiplier = cal.Multiplier;
                                            break;
                                        }
                                    }
                                }
                            }

                            // When the cell's range name matches a text entry for this sheet
                            // (FootNotes.SheetID compared with the sheet name), the stored HTML
                            // becomes the value and all numeric handling below is skipped. If that
                            // HTML is empty, Value stays unassigned.
                            bool needToAppend0AtFront = false;
                            string cellAddress = colname + rowCount;
                            FootNotes fn = null;
                            if (ColRowRangeNames.ContainsKey(cellAddress))
                            {
                                var currAdd = ColRowRangeNames[cellAddress];
                                fn = null;
                                foreach (var tfn in txtsWithoutText)
                                {
                                    if (tfn.SheetID == sheetId && tfn.RangeName == currAdd)
                                    {
                                        fn = tfn;
                                        needToAppend0AtFront = true;
                                        break;
                                    }
                                }
                                if (fn != null)
                                {
                                    var fin = FootNotes.GetFootnote(fn.SheetID, fn.RangeName, fn.RowNo, false);
                                    if (!string.IsNullOrEmpty(fin.HtmlText))
                                    {
                                        elementInfo.Value = fin.HtmlText;
                                    }
                                }
                            }
                            if (!needToAppend0AtFront)
                            {
                                // A calculation cell takes the recomputed sum as its value. If the
                                // sum's text differs from the displayed text, both are logged.
                                if (isCalculationCell)
                                {
                                    if (currCellValue != sumOFCalculationCell.ToString())
                                    {
                                        ApplicationLog.WriteEvent(currCellValue);
                                        ApplicationLog.WriteEvent(sumOFCalculationCell.ToString());
                                    }
                                    elementInfo.Value = sumOFCalculationCell.ToString();
                                }
                                else
                                {
                                    elementInfo.Value = currCellValue;
                                }
                                double currCellValInDouble = 0;
                                // Any value that parses as a double becomes multiplier times the
                                // cell's own text value; for example "250" with multiplier -1
                                // gives "-250". Exponent forms such as "1.5E+06" go through
                                // ToLongString first, because Convert.ToDecimal on a string does
                                // not accept exponent notation.
                                if (double.TryParse(currCellValue, out currCellValInDouble))
                                {
                                    if (currCellValue.Contains("E"))
                                        currCellValue = FormatDecimalToString.ToLongString(currCellValue);
                                    elementInfo.Value = (Convert.ToDecimal(multiplier) * Convert.ToDecimal(currCellValue)).ToString();
                                }
                            }

                            //scale
                            string cellScale = GetPlaceholderValue.GetLocalScale(colname, rowCount, ref ws, ref lyt);
                            if (string.IsNullOrEmpty(cellScale))
                                cellScale = layoutVariables.Scale;

                            elementInfo.Scale = cellScale;

                            //unit
                            string cellUnit = GetPlaceholderValue.GetLocalUnit(colname, rowCount, ref ws, ref lyt);
                            if (string.IsNullOrEmpty(cellUnit))
                                cellUnit = layoutVariables.Unit;

                            elementInfo.Unit = cellUnit;

                            //footnote
                            if (ColRowRangeNames.ContainsKey(cellAddress))
                            {
                                var currAdd = ColRowRangeNames[cellAddress];
                                fn = null;
                                foreach (var tfn in fnsWithoutText)
                                {
                                    if (tfn.SheetID == sheetId && tfn.RangeName == currAdd)
                                    {
                                        fn = tfn;
                                        break;
                                    }
                                }
                                if (fn != null)
                                {
                                    var fin = FootNotes.GetFootnote(fn.SheetID, fn.RangeName, fn.RowNo, true);
                                    if (!string.IsNullOrEmpty(fin.HtmlText))
                                    {
                                        elementInfo.FootNote = fin.HtmlText;
                                    }
                                }
                            }

                            //Context
                            TemplateData.ContextInfo contextInfo = new TemplateData.ContextInfo();

                            //startdate - local, layout, global
                            DateTime startDate = GetPlaceholderValue.GetLocalStartDate(colname, rowCount, ref ws, ref lyt);
                            DateTime endDate = GetPlaceholderValue.GetLocalEndDate(colname, rowCount, ref ws, ref lyt);

                            // DateTime.MinValue means the cell has no date of its own;
                            // layoutVariables already carries the layout or global date.
                            if (DateTime.MinValue == startDate)
                            {
                                startDate = layoutVariables.StartDate;
                            }
                            if (DateTime.MinValue == endDate)
                            {
                                endDate = layoutVariables.EndDate;
                            }

                            contextInfo.StartDate = startDate.ToString("yyyy-MM-dd");
                            contextInfo.EndDate = endDate.ToString("yyyy-MM-dd");

                            string sheetName = ws.Name;
                            // The hypercube id comes from the first domain entry with a non-empty
                            // HycHref; later entries do not change it.
                            contextInfo.HypercubeId = "";

                            List<DomainElement> domainInfos = new List<DomainElement>();
                            List<DomainElement> dimensionDomainInfos = GetPlaceholderValue.GetDimensionDomainForCell(colname, rowCount, ref ws, ref lyt);
                            List<DomainElement> typedDimensionDomainInfos = GetPlaceholderValue.GetTypedDimensionDomainForCell(colname, rowCount, ref ws, ref lyt);

                            if (dimensionDomainInfos != null && dimensionDomainInfos.Count > 0)
                                domainInfos.AddRange(dimensionDomainInfos);

                            if (typedDimensionDomainInfos != null && typedDimensionDomainInfos.Count > 0)
                                domainInfos.AddRange(typedDimensionDomainInfos);

                            if (domainInfos != null)
                            {
                                foreach (DomainElement domainInfo in domainInfos)
                                {
                                    if (!string.IsNullOrEmpty(domainInfo.HycHref) && string.IsNullOrEmpty(contextInfo.HypercubeId))
                                        contextInfo.HypercubeId = domainInfo.HycHref.ElementId();

                                    TemplateData.Dimension dimension = new TemplateData.Dimension();
                                    dimension.Id = domainInfo.DimHref.ElementId();
                                    // An entry without a domain href is a typed dimension, whose
                                    // member value is its LabelValue; otherwise the explicit
                                    // member's element id is used.
                                    if (string.IsNullOrEmpty(domainInfo.DomHref))
                                    {
                                        dimension.DomainId = domainInfo.LabelValue;
                                        dimension.IsTyped = true;
                                    }
                                    else
                                    {
                                        dimension.DomainId = domainInfo.DomHref.ElementId();
                                    }
                                    contextInfo.Dimensions.Add(dimension);
                                }
                            }

                            elementInfo.ContextInfo = contextInfo;

                            // Stored as the column string from ExtensionMethods.Chr followed by
                            // the row number, the same form used for ColRowRangeNames keys.
                            elementInfo.CellNo = ExtensionMethods.Chr(colCount) + rowCount.ToString();
                            elementInfo.SheetName = sheetName;

                            elementInfo.Label = primaryElement.LabelValue;

                            elementInfos.Add(elementInfo);
                        }
                    }
                }

                return elementInfos;
            }
            catch (Exception ex)
            {
                ApplicationLog.WriteLog(ex);
                throw;
            }
        }

        /// <summary>
        /// True only when the text is exactly TextData.RichTextKey, compared case-sensitively.
        /// </summary>
        private bool isRichTextCell(string cellValue)
        {
            if (cellValue == TextData.RichTextKey)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Builds the label notes for one sheet. Primary elements merge serial notes with user
        /// labels, keeping their own label role. Domain members take their user labels under the
        /// standard label role. Entries without an href are left out.
        /// </summary>
        private TemplateData.LabelNotes ExtractLabelNotesFromWorksheet(Worksheet ws, SheetDetails shtDet)
        {
            TemplateData.LabelNotes labelNotes = new TemplateData.LabelNotes();


            List<PrimaryElement> serialToNt = m_SerialNotes.GetSerialToNotes(ws, shtDet);
            List<PrimaryElement> userLabels = m_userLabels.GetUserDefPrimLabel(ws, shtDet);
            Dictionary<string, List<DomainElement>> userDefDomLabel = m_userLabels.GetUserDefDomLabel(ws, shtDet);
            List<PrimaryElement> prmsWithLblsAndNotes = CombineUserLabelsAndNotes(serialToNt, userLabels);
            List<DomainElement> dommsWithLblsAndNotes = CombineDomainElement(userDefDomLabel);

            foreach (PrimaryElement pEle in prmsWithLblsAndNotes)
            {
                if (!string.IsNullOrEmpty(pEle.ElHref))
                {
                    TemplateData.Element element = new TemplateData.Element();
                    element.Id = pEle.ElHref.ElementId();
                    element.PreferredLabel = pEle.LabelRole;
                    element.SerialToNote = pEle.SerialNote;
                    element.CompanyLabel = pEle.UserLabel;
                    labelNotes.Elements.Add(element);
                }
            }

            foreach (DomainElement dEle in dommsWithLblsAndNotes)
            {
                if (!string.IsNullOrEmpty(dEle.DomHref))
                {
                    TemplateData.Element element = new TemplateData.Element();
                    element.Id = dEle.DomHref.ElementId();
                    element.PreferredLabel = "http://www.xbrl.org/2003/role/label";
                    element.CompanyLabel = dEle.UserLabel;
                    labelNotes.Elements.Add(element);
                }
            }
            return labelNotes;


        }

        /// <summary>
        /// Merges the two lists on matching ElHref and LabelRole. Each user-label entry takes the
        /// serial note of its match, that match is removed from the notes list, and the notes left
        /// over are appended. For example, labels [A] and notes [A(n1), B(n2)] give [A(label, n1),
        /// B(n2)]. The user-label list itself is modified and returned. When one input is null the
        /// other is returned, and when both are null the result is null.
        /// </summary>
        private List<PrimaryElement> CombineUserLabelsAndNotes(List<PrimaryElement> prmNotesInfo, List<PrimaryElement> prmuserLabelsInfo)
        {
            if (prmNotesInfo == null && prmuserLabelsInfo == null)
            {
                return null;
            }
            else if (prmNotesInfo == null && prmuserLabelsInfo != null)
            {
                return prmuserLabelsInfo;
            }
            else if (prmNotesInfo != null && prmuserLabelsInfo == null)
            {
                return prmNotesInfo;
            }
            else
            {
                foreach (var prmEle in prmuserLabelsInfo)
                {
                    var prmSerialNote = prmNotesInfo.Find(p => p.ElHref == prmEle.ElHref && p.LabelRole == prmEle.LabelRole);
                    if (prmSerialNote != null)
                    {
                        prmEle.SerialNote = prmSerialNote.SerialNote;
                    }
                    prmNotesInfo.Remove(prmSerialNote);
                }
                prmuserLabelsInfo.AddRange(prmNotesInfo);
                return prmuserLabelsInfo;
            }

        }

        /// <summary>
        /// Flattens the dictionary and keeps only the first element seen for each DomHref across
        /// all keys. A null dictionary gives an empty list.
        /// </summary>
        private List<DomainElement> CombineDomainElement(Dictionary<string, List<DomainElement>> domUserLabelsInfo)
        {
            List<DomainElement> dommsWithLblsAndNotes = new List<DomainElement>();
            if (domUserLabelsInfo != null)
            {
                foreach (KeyValuePair<string, List<DomainElement>> domUserLabelsPair in domUserLabelsInfo)
                {
                    foreach (var de in domUserLabelsPair.Value)
                    {
                        var dommSerialNote = dommsWithLblsAndNotes.Find(p => p.DomHref == de.DomHref);
                        if (dommSerialNote == null)
                        {
                            dommsWithLblsAndNotes.Add(de);
                        }
                    }
                }
            }
            return dommsWithLblsAndNotes;
        }

        /// <summary>
        /// Collects the distinct group names of the sheets listed in the table XML and returns
        /// whatever Startup.ReadNavigation produces for them.
        /// </summary>
        private List<BackupInformation> CreateContentPageData()
        {
            List<BackupInformation> ContPageData = null;
            Startup sup = new Startup();
            TableXml m_TableXml = TableXml.GetTableXml(CommonData.GetPath("Tablexml"));
            List<TableXmlSheet> m_TableXmlSheets = UtilSheetXml.GetTableXmlSheets(m_TableXml);
            var groups = m_TableXmlSheets.Select(sht => sht.Group).Distinct().ToList();
            ContPageData = new List<BackupInformation>();
            ContPageData = sup.ReadNavigation(groups);
            return ContPageData;
        }

        /// <summary>
        /// Replays the migration only when both Task.xml and the workbook file exist. flagIsStart
        /// is true for the duration of the run. On failure the error is logged, Task.xml is deleted
        /// (File.Delete does not throw when the file is already gone) and the exception is
        /// rethrown. The finally clears the saved pre-migration taxonomy version and both flags on
        /// every path.
        /// </summary>
        internal void CheckAndDoMigration()
        {
            if (File.Exists(TempFolderPath.GetMigrationFolderPath() + @"Task.xml") // Migration Folder Section
                && File.Exists(CommonData._WORKBOOK.FullName))
            {
                try
                {
                    ActionToolMenu.flagIsStart = true;
                    RunAutomateCode();
                }
                catch (Exception ex)
                {
                    ApplicationLog.WriteLog(ex);
                    ActionToolMenu.flagIsStart = false;
                    File.Delete(TempFolderPath.GetMigrationFolderPath() + @"Task.xml"); // Migration Folder Section
                    throw ex;
                }
                finally
                {
                    PriorYearData.TaxonomyVersionBeforeDataMigration = string.Empty;
                    ActionToolMenu.flagIsStart = false;
                    EditXbrlData.EditDataTxChange = false;
                }
            }
        }

    }
}
