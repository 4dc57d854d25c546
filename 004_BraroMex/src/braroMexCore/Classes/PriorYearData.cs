/*
 * Imports data from an instance file into the active Excel workbook, either into chosen sheets, as
 * prior-year data, or as a full import that also rebuilds the sheets. ImportDataFromInstance reads
 * the taxonomy version from the instance and checks it. With ImportAll it loads that taxonomy;
 * otherwise it matches the version against the loaded one. It then registers namespaces, parses
 * the instance into insData, and collects the target sheets into an ImportPriorYearArgs. It hands
 * that to PopulateImportedDataInSheet, either directly or behind a progress form. State is shared
 * through static members such as _NewSheets, EditXbrlData, InstanceClass.NamespacesPrefix and
 * CommonData, so calls on one object affect later imports.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TaxonomyLoader;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;
using System.Security.Cryptography;
using System.Xml.Linq;
using braroMex.IXVIVEL.Utility;
using braroMex.braroMexCore.UI.Forms;
using braroMex.IXVIVEL.Classes;
/******************************************************
 * This class performs import of the prior year data which is available from the instance files.
 * Supported instance files are braroMex instance file itself or the file satisfying IXVIVEL's post-preparation requirements (MinTag)
 * *****************************************************/
namespace braroMex.braroMexCore.Classes
{
    partial class PriorYearData
    {
        /// <summary>
        /// Helper objects held per importer; txm answers taxonomy lookups and pydh does version
        /// reading, taxonomy loading and the prior-year prompt for ImportDataFromInstance.
        /// </summary>
        LayoutEditorBL lytBl = new LayoutEditorBL();
        TaxonomyLoader.TaxonomyManaging txm = new TaxonomyLoader.TaxonomyManaging();
        CustomDateEditor cde = new CustomDateEditor();
        GroupCompanyEditor gce = new GroupCompanyEditor();
        CalculationSheetHelper calcHelp = new CalculationSheetHelper();
        XDocument serialXmlDoc = null;
        SheetEditorBL shtBl = new SheetEditorBL();
        SerialToNotesBL srNoteBl = new SerialToNotesBL();
        /// <summary>
        /// Static, so one value is shared by every PriorYearData object.
        /// </summary>
        public static bool _HasTaxChanged = false;

        /// <summary>
        /// Static list of target sheets, used only when ImportDataFromInstance runs with
        /// forPriorYear and ImportAll both false and sheetName null.
        /// </summary>
        public static List<string> _NewSheets = new List<string>();

        /// <summary>
        /// Set up in the constructor as yyyy-MM-dd with '-' as separator, and passed to
        /// SetCommonDataFromInstance during a full import.
        /// </summary>
        System.Globalization.DateTimeFormatInfo dtfi = null;
        /// <summary>
        /// This variable acts as a flag to determine whether the particular year details are to be imported. This is false in instances for other 
        /// folders.This flag is set to true only for instances available in TEMPfolder
        /// </summary>
        public bool ImportPriorYear;

        /// <summary>
        /// List of all the available scale details from global parameters
        /// </summary>
        private List<ScaleDetails> m_scales = ScaleDetails.GetScales();
        private List<int> grpCmpLytDets = new List<int>();
        /// <summary>
        /// Parsed instance from the latest ImportDataFromInstance call; during a full import it is
        /// also exposed through EditXbrlData.InsData.
        /// </summary>
        private InstanceData insData;

        //Sets inner value of flat shares
        private bool overrideValue = false;
        private bool ask = false;

        private PriorYearDataHelper pydh = new PriorYearDataHelper();
        private ImportLabelLinkBase ImpLblLinkBase;
        private List<string> negativeElementIds = null;
        private List<string> TypedAxisDefaultLinItmHrefs = null;
        private int tplRow;
        /// <summary>
        /// Reset to 1 at the start of every import.
        /// </summary>
        private double AdjustmentScale = 1;
        private string m_NatureOfReport = string.Empty;
        private string _StEnDateStr = string.Empty;
        private string _PrvStEnDateStr = string.Empty;
        private string _PrvToPrvStEnDate = string.Empty;
        private string _OldPrvStEnDateStr = string.Empty;
        private string _OldPrvToPrvStEnDate = string.Empty;
        /// <summary>
        /// Set to true only when the instance path lies under the temp MinTag folder, which also
        /// triggers loading its extension presentation.
        /// </summary>
        private bool IsMintoFull = false;
        private GroupDate _gpOldDate = null;
        /// <summary>
        /// Read when the instance has no contexts; it starts false and is not assigned in this
        /// file.
        /// </summary>
        private bool ToImportAll = false;
        private List<string> relList = new List<string>();
        private List<FootNotes> fnsWithoutText = null;
        private Dictionary<string, string> ColRowRangeNames = null;

        /// <summary>
        /// Besides the date format, clears the static GenDataInstance.lytElrProperties so a new
        /// importer does not reuse layout values left by an earlier one.
        /// </summary>
        public PriorYearData()
        {
            ImpLblLinkBase = new ImportLabelLinkBase();
            dtfi = new System.Globalization.DateTimeFormatInfo();
            dtfi.DateSeparator = "-";
            dtfi.ShortDatePattern = "yyyy-MM-dd";
            GenDataInstance.lytElrProperties = null;
            IsMintoFull = false;
        }

        /// <summary>
        /// Gets data from instance 
        /// </summary>
        /// <param name="instancePath"></param>
        /// <param name="sheetName"></param>
        /// <returns></returns>
        public bool ImportDataFromInstance(string instancePath, string sheetName, bool forPriorYear, bool ImportAll)
        {
            // Clears the dates and the scale from a previous import so they do not carry over into
            // this one.
            CurrentStartEndDateForImportPrior.ResetDates();
            AdjustmentScale = 1; 
            Startup startupobj = new Startup();

            //Mintofull file
            IsMintoFull = false;

            #region Get Taxonomy version from instance

            string taxUrl = "";
            string[] insPaths = { instancePath };
            // Reads the retain-order mapping from the path as given, before the next call may
            // replace instancePath.
            ActionRetainViewOnImport.GetInstance().ReadRetainOrderMapping(instancePath);
            // instancePath is overwritten through the out parameter; every later step, including
            // the MinTag folder checks, uses the returned path.
            string taxVer = pydh.GetTaxonomyVersionFromInstance(insPaths, out instancePath, out taxUrl);
            #endregion

            #region Check whether current file is correct file NON FSM file (especially when refer instance option is selected)

            bool isOK = CheckNotFSMFile(instancePath, taxUrl);
            if (!isOK)
            {
                return false;
            }

            #endregion

            // An empty version means the instance could not be tied to a taxonomy, so the import
            // stops with the same error used for a version mismatch.
            if(string.IsNullOrEmpty(taxVer) )
            {
                MsgBox.Show(MessageResource.BP02_05_EM13, MessageBoxIcon.Error);
                return false;
            }

            if (ImportAll)
            {
                //Load taxonomy and set version
                isOK = pydh.LoadTaxonomyBeforeImport(instancePath, taxVer, taxUrl);
                if (!isOK)
                {
                    return false;
                }
            }
            else
            {
                /******************* Verify the file version matches the current taxonomy being loaded or not***********/
                //If already in MINTAG folder, then no need to verify
                if (Path.GetDirectoryName(instancePath) == TempFolderPath.GetTempMinTagInstanceFolderPath().TrimEnd(Path.DirectorySeparatorChar))
                {
                    //No verification required
                }
                else
                {

                    CommonData.SetIsSkipOrder(taxVer);
                    XsdElement selectElement = txm.GetXsdElementById(StartupElementKeys.GetElementNameForStartupKey("_CurrTaxonomyVersion"));

                    //Get the current Taxonomy Version
                    string curVersion = selectElement.Type;
                    string[] lst = curVersion.Split(':');

                    // Maps older versions onto 2016_v4.1 before validation. For example, a version
                    // ending "2013_v2.0" passes the "_v2.0" test and becomes "2016_v4.1". If the
                    // ending matches but the year differs, Replace leaves the string unchanged.
                    if (!string.IsNullOrEmpty(taxVer) && taxVer.ToLower().EndsWith("_v1.0"))
                    {
                        taxVer = taxVer.Replace("2013_v1.0", "2016_v4.1");
                    }
                    if (!string.IsNullOrEmpty(taxVer) && taxVer.ToLower().EndsWith("_v2.0"))
                    {
                        taxVer = taxVer.Replace("2013_v2.0", "2016_v4.1");
                    }
                    if (!string.IsNullOrEmpty(taxVer) && taxVer.ToLower().EndsWith("_v3.0"))
                    {
                        taxVer = taxVer.Replace("2013_v3.0", "2016_v4.1");
                    }
                    if (!string.IsNullOrEmpty(taxVer) && taxVer.ToLower().EndsWith("_v4.0"))
                    {
                        taxVer = taxVer.Replace("2016_v4.0", "2016_v4.1");
                    }

                    // Validates taxVer against the third part, with the first two parts rejoined
                    // by a colon.
                    isOK = TaxonomyLoader.XbrlType.ValidateStringData(lst[2], lst[0] + ":" + lst[1], taxVer);
                    if (!isOK)
                    {
                        MsgBox.Show(MessageResource.BP02_05_EM13, MessageBoxIcon.Error);
                        return false;
                    }
                }
                /**************************/
            }

            // Replaced on each import. It is filled inverted: each value from
            // GetAllPrefixNamespaces becomes a key, so a value repeated in dic makes
            // Dictionary.Add throw.
            InstanceClass.NamespacesPrefix = new Dictionary<string, string>();
            InstanceClass iclsObj = new InstanceClass();

            //Load All Namespaces and Prefix
            Dictionary<string, string> dic = txm.GetAllPrefixNamespaces();
            foreach (string key in dic.Keys)
            {
                InstanceClass.NamespacesPrefix.Add(dic[key], key);
            }

            try
            {
                insData = iclsObj.ReadInstance(instancePath);
            }
            catch (Exception ex)
            {
                ApplicationLog.WriteLog(ex);
                MsgBox.Show(MessageResource.BP02_05_EM03, MessageBoxIcon.Error);
                return false;
            }
            // An instance with no contexts has nothing to import. The error message appears only
            // for a prior-year import when ToImportAll is false; every other case returns false
            // silently.
            if (insData == null || insData.insCtxs == null || insData.insCtxs.Count == 0)
            {
                if (!ToImportAll && forPriorYear)
                {
                    MsgBox.Show(MessageResource.BP02_05_EM09, MessageBoxIcon.Error);
                    return false;
                }
                else
                {
                    return false;
                }
            }

            // flagImportAll stays false unless the full-import branch below completes.
            ImportPriorYearArgs taskArgs = new ImportPriorYearArgs();
            taskArgs.flagImportAll = false;
            if (!forPriorYear && !ImportAll)
            {
                taskArgs.sheetsForData.AddRange(sheetName == null ? _NewSheets : new List<string> { sheetName });
            }
            else
            {
                // Collects every sheet that is not locked, is an i-file sheet, is visible and is
                // marked active in its sheet details.
                foreach (Microsoft.Office.Interop.Excel.Worksheet ws in CommonData._WORKBOOK.Sheets)
                {
                    if (CommonData._LOCKEDSHEETNAMES.Contains(ws.Name.ToUpper()))
                        continue;

                    if (!SheetEditorBL.IsiFileSheet(ws.Name)) continue;
                    if (ws.Visible != Microsoft.Office.Interop.Excel.XlSheetVisibility.xlSheetVisible) continue;
                    SheetEditorBL shlBlh = new SheetEditorBL();
                    SheetDetails shls = shlBlh.GetSheetDetails(ws.Name, false, false);
                    if (!shls.IsActive) continue;

                    taskArgs.sheetsForData.Add(ws.Name);
                }

                if (forPriorYear)
                {
                    // For a prior-year import the user may still decline here, before anything is
                    // written.
                    if (!CheckImportPreviousYear())
                    {
                        return false;
                    }
                }
            }


            //Load Presentation
            if (instancePath.StartsWith(TempFolderPath.GetTempMinTagInstanceFolderPath()))
            {
                // The presentation loaded here is cleared at every later exit: on the early
                // returns below and in the finally block.
                IsMintoFull = true;
                ImportExtensionPresentation expObj = new ImportExtensionPresentation();
                expObj.LoadPresentation(taxUrl, instancePath);
            }

            TypedAxisDefaultLinItmHrefs = txm.GetTypedAxisDefaultLineItems();

            // Full import: EditXbrlData is pointed at this instance while scoping and sheet
            // generation run, then reset to its empty values afterwards.
            if (ImportAll) //Complete Sheet
            {
                // Prompt only when from instance 
                if (ImportPriorYear)
                {
                    // The prompt may modify insData, which is passed by reference.
                    if (!pydh.CheckImportPriorYear(ref insData))
                    {
                        ImportExtensionPresentation.ClearPresentation();
                        return false;
                    }
                }

                EditXbrlData.InstancePath = true;
                EditXbrlData.InsData = insData;
                EditXbrlData.oldDate = new GroupDate();

                List<Question> fi = GetAllFillingInfoScopingQuestions(insData);
                bool isCancelled = false;
                // A true result aborts the import; isCancelled separately decides whether common
                // data and package startup are applied.
                if (SetScopingScreenAndGenerateSheet(fi, out isCancelled))
                {
                    ImportExtensionPresentation.ClearPresentation();
                    return false;
                }
                if (!isCancelled)
                {
                    pydh.SetCommonDataFromInstance(insData, dtfi);
                    startupobj.DoPackageStartup();
                    CommonData.SetFillingInfoSheet();
                }

                EditXbrlData.InstancePath = false;
                EditXbrlData.InsData = null;
                EditXbrlData.oldDate = null;
                taskArgs.flagImportAll = true;

            }
            // ImportPriorYear forces prior-year mode; otherwise the caller's forPriorYear flag
            // decides.
            if (ImportPriorYear)
            {
                taskArgs.flagImportPrior = true;
            }
            else
            {
                taskArgs.flagImportPrior = forPriorYear;
            }

            try
            {
                // With no single sheet, Excel is switched to optimized settings and the work runs
                // behind a progress form. A single-sheet import runs synchronously without
                // changing settings.
                if (sheetName == null)
                {
                    //Optimze Excel Calculation
                    CommonData.ApplyLoadRestoreSettings = true;
                    CommonData.LoadOptimizedSettings();
                    CommonData.ApplyLoadRestoreSettings = false;
                    ProgressForm ipfrm = new ProgressForm(new ProgressForm.FuncDelegate(PopulateImportedDataInSheet), taskArgs, "", "Import XBRL File", "Please wait. This might take 3-10 minutes to complete.", "Importing XBRL File Data");
                    ipfrm.RunProgressForm();
                }
                else
                {
                    PopulateImportedDataInSheet(taskArgs);
                }
                //Optimze Excel Calculation
                if (sheetName == null)
                {
                    // Restoring only when sheetName is null matches the branch that applied the
                    // optimized settings.
                    CommonData.ApplyLoadRestoreSettings = true;
                    CommonData.RestoreSettings();
                }
                // Runs only after population succeeds; the catch below skips it.
                ViewUnmatchedElements(ImportAll,forPriorYear);
            }
            catch (Exception ex)
            {
                ApplicationLog.WriteLog(ex);
                MsgBox.Show(MessageResource.GEN_02, ex);
                //Optimze Excel Calculation
                if (sheetName == null)
                {
                    // Settings are restored on failure too, so Excel is not left in its optimized
                    // state.
                    CommonData.ApplyLoadRestoreSettings = true;
                    CommonData.RestoreSettings();
                }
                return false;
            }
            finally
            {
                // Runs on both success and failure after the presentation may have been loaded, so
                // no extension presentation outlives this import.
                ImportExtensionPresentation.ClearPresentation();
            }

            return true;
        }
    }
}
