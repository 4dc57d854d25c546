using System;
using System.Collections.Generic;
using braroMex.IXVIVEL.Classes;
using braroMex.braroMexCore.Classes;
using Excel = Microsoft.Office.Interop.Excel;

namespace braroMex.IXVIVEL.Utility
{
    /// <summary>
    /// The scoping (filing information) answers of the workbook. The answers are kept in the workbook as the XML of this object
    /// (its ScopingQuestion list) in the cell the CustomConfigureApp file names (Scoping SheetName / SavedCell); loading them sets
    /// the answer properties the start-up reads. The other pieces of this class belong to the scoping screen.
    /// </summary>
    public partial class ActionScopingQuestion
    {
        #region Data members

        /// <summary>
        /// Created on the first GetInstance call, with no locking.
        /// </summary>
        private static ActionScopingQuestion instance;

        /// <summary>
        /// The answers as last saved in the workbook
        /// </summary>
        internal ActionScopingQuestion actionScopingQuestionObject;

        /// <summary>
        /// Extended links made mandatory by the answers, and those the answers remove
        /// </summary>
        public static List<string> MandatoryExtendedlinkAsPerScopingQuestion = new List<string>();

        /// <summary>
        /// Static, so every instance shares these lists.
        /// </summary>
        public static List<string> MandatoryExtendedlinkAsPerScopingQuestionRemove = new List<string>();

        #endregion

        #region Answers

        /// <summary>
        /// SaveScopingToSheet stores only this list. The other answer properties are rebuilt from
        /// it when loading.
        /// </summary>
        public List<Question> ScopingQuestion { get; set; }

        public string CompanyRegisterationNoText { get; set; }

        public string CurrentStartDate { get; set; }

        public string CurrentEndDate { get; set; }

        public string PreviousStartDate { get; set; }

        public string PreviousEndDate { get; set; }

        public string DescriptionOfPresentationCurrencyText { get; set; }

        public string DescriptionOfPresentationCurrencyValue { get; set; }

        public string LevelOfRoundingText { get; set; }

        public string LevelOfRoundingValue { get; set; }

        public string NatureOfFinancialStatementsCompanyLevelOrConsolidatedText { get; set; }

        public string WhetherThereAreRestatementsToComparativeAmountsText { get; set; }

        public string TaxonomySelectedWithVersion { get; set; }

        public bool IsFirstYearIncorporation { get; set; }

        /// <summary>
        /// The company registration number (UEN) answered
        /// </summary>
        public string CompanyRegisterationNo
        {
            // Get-only, so XmlSerializer leaves it out of the saved XML.
            get { return CompanyRegisterationNoText; }
        }

        #endregion

        #region Methods

        public static ActionScopingQuestion GetInstance()
        {
            if (instance == null)
                instance = new ActionScopingQuestion();
            return instance;
        }

        /// <summary>
        /// Whether the workbook holds saved answers
        /// </summary>
        public bool IsScopingSavedDataExist()
        {
            return !string.IsNullOrEmpty(ReadSavedScoping());
        }

        /// <summary>
        /// Loads the saved answers of the workbook and sets the answer properties from them
        /// </summary>
        public void GetScopingFromSheet()
        {
            string xml = ReadSavedScoping();
            if (string.IsNullOrEmpty(xml))
                return;
            // A failed load leaves actionScopingQuestionObject null and the properties unchanged.
            actionScopingQuestionObject = ActionXMLSerializer<ActionScopingQuestion>.Load(xml);
            if (actionScopingQuestionObject == null || actionScopingQuestionObject.ScopingQuestion == null)
                return;
            // Shares the loaded list rather than copying it.
            ScopingQuestion = actionScopingQuestionObject.ScopingQuestion;
            foreach (Question question in ScopingQuestion)
            {
                // Answers with empty text are skipped, so their properties keep any earlier value.
                if (question != null && !string.IsNullOrEmpty(question.TextValue))
                    SetTagValues(question.ElementID, question.DefaultValue, question.TextValue);
            }
        }

        /// <summary>
        /// Selects the taxonomy named by the taxonomy-version answer ("name version"): its entry of the MappingTaxonomy list gives
        /// the taxonomy and sheet catalogue paths. Without a version match the latest entry of that name is taken.
        /// </summary>
        public void SetTaxonomySelectedFromObject()
        {
            if (string.IsNullOrEmpty(TaxonomySelectedWithVersion) || DataStructure.CustomConfigureAppObject == null
                || DataStructure.CustomConfigureAppObject.MappingTaxonomy == null || DataStructure.CustomConfigureAppObject.MappingTaxonomy.TaxonomyNames == null)
                return;
            // The split is at the last space, e.g. "Full Set 2019" gives name "Full Set" and
            // version "2019". With no space, or only a leading one, the whole string is the name
            // and the version is empty.
            int space = TaxonomySelectedWithVersion.LastIndexOf(' ');
            string name = space > 0 ? TaxonomySelectedWithVersion.Substring(0, space) : TaxonomySelectedWithVersion;
            string version = space > 0 ? TaxonomySelectedWithVersion.Substring(space + 1) : string.Empty;
            TaxonomyName selected = null;
            foreach (TaxonomyName taxonomy in DataStructure.CustomConfigureAppObject.MappingTaxonomy.TaxonomyNames)
            {
                if (taxonomy.name != name)
                    continue;
                // An exact year match ends the search, even if an IsLatest entry was picked first.
                if (taxonomy.year == version)
                {
                    selected = taxonomy;
                    break;
                }
                // Without a year match, the last entry flagged IsLatest is taken. If none is
                // flagged, the first entry of that name is taken.
                if (taxonomy.IsLatest || selected == null)
                    selected = taxonomy;
            }
            // When no entry has that name, TaxonomySelected and the path object stay as they were.
            if (selected != null)
            {
                TaxonomySelected = selected.name;
                DataStructure.TaxonomyTableXMLPathObject = selected.TaxonomyTableXMLPath;
            }
        }

        /// <summary>
        /// Keeps the answers in the workbook (the cell the CustomConfigureApp file names) and loads them
        /// </summary>
        public void SaveScopingToSheet(List<Question> questions)
        {
            Scoping scoping = DataStructure.CustomConfigureAppObject.Scoping;
            // A fresh object, so no other state of this instance goes into the cell.
            string xml = ActionXMLSerializer<ActionScopingQuestion>.Save(new ActionScopingQuestion { ScopingQuestion = questions });
            Excel.Worksheet ws = CommonData._WORKBOOK.Sheets[scoping.SheetName] as Excel.Worksheet;
            // Overwrites whatever answers the cell held before.
            ws.get_Range(scoping.SavedCell, Type.Missing).Value2 = xml;
            // Reloads, so the answer properties match exactly what the cell now holds.
            GetScopingFromSheet();
        }

        private static string ReadSavedScoping()
        {
            // Returns null while the configuration or workbook is not loaded. Callers read this as
            // no saved answers.
            if (DataStructure.CustomConfigureAppObject == null || DataStructure.CustomConfigureAppObject.Scoping == null || CommonData._WORKBOOK == null)
                return null;
            Scoping scoping = DataStructure.CustomConfigureAppObject.Scoping;
            try
            {
                // A sheet name missing from the workbook throws here; it is logged and read as
                // nothing saved. A sheet that is not a worksheet gives null through "as".
                Excel.Worksheet ws = CommonData._WORKBOOK.Sheets[scoping.SheetName] as Excel.Worksheet;
                return ws == null ? null : Convert.ToString(ws.get_Range(scoping.SavedCell, Type.Missing).Value2);
            }
            catch (Exception ex)
            {
                ApplicationLog.WriteLog(ex);
                return null;
            }
        }

        #endregion
    }
}
