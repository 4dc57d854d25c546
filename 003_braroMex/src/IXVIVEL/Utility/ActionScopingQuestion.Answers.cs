using System.Threading;

namespace braroMex.IXVIVEL.Utility
{
    /// <summary>
    /// The answers of the scoping screen as SetTagValues keeps them (the text shown and, for a list answer, the id of the item),
    /// the taxonomy they select and the thread that loads it.
    /// </summary>
    public partial class ActionScopingQuestion
    {
        #region Data members

        /// <summary>
        /// Loads the selected taxonomy in the background (LoadTaxonomyProcess)
        /// </summary>
        internal Thread thrdLoadTaxonomy;

        #endregion

        #region Answers

        /// <summary>
        /// The bare taxonomy name. SetTaxonomySelectedFromObject sets it without the version part
        /// of TaxonomySelectedWithVersion.
        /// </summary>
        public string TaxonomySelected { get; set; }

        public string CompanyNameText { get; set; }

        /// <summary>
        /// The year of the current period start date
        /// </summary>
        public string Year { get; set; }

        /// <summary>
        /// For a list answer, Text is the item shown and Value is the item's id. The pairs below
        /// follow this pattern.
        /// </summary>
        public string TypeofCompanyDuringCurrentPeriodText { get; set; }

        public string TypeofCompanyDuringCurrentPeriodValue { get; set; }

        public string WhetherCompanyIsDormantForCurrentPeriodText { get; set; }

        public string WhetherCompanyIsDormantForCurrentPeriodValue { get; set; }

        public string WhetherCompanyIsListedAsAtCurrentPeriodEndDateText { get; set; }

        public string WhetherCompanyIsListedAsAtCurrentPeriodEndDateValue { get; set; }

        public string TypeOfExchangeOnWhichCompanyIsListedText { get; set; }

        public string TypeOfExchangeOnWhichCompanyIsListedValue { get; set; }

        public string TypeOfAccountingStandardUsedToPrepareFinancialStatementsText { get; set; }

        public string TypeOfAccountingStandardUsedToPrepareFinancialStatementsValue { get; set; }

        public string WhetherFinancialStatementsAuditedText { get; set; }

        public string WhetherFinancialStatementsAuditedValue { get; set; }

        /// <summary>
        /// Only Value is declared here. Its Text half, and the Text half of the restatements
        /// answer, are in ActionScopingQuestion.cs.
        /// </summary>
        public string NatureOfFinancialStatementsCompanyLevelOrConsolidatedValue { get; set; }

        public string TypeOfStatementOfFinancialPositionText { get; set; }

        public string TypeOfStatementOfFinancialPositionValue { get; set; }

        public string MethodOfPresentingAllItemsOfIncomeAndExpensesText { get; set; }

        public string MethodOfPresentingAllItemsOfIncomeAndExpensesValue { get; set; }

        public string TypeOfIncomeStatementText { get; set; }

        public string TypeOfIncomeStatementValue { get; set; }

        public string TypeOfOtherComprehensiveIncomeText { get; set; }

        public string TypeOfOtherComprehensiveIncomeValue { get; set; }

        public string TypeOfStatementOfCashFlowsText { get; set; }

        public string TypeOfStatementOfCashFlowsValue { get; set; }

        public string WhetherThereAreRestatementsToComparativeAmountsValue { get; set; }

        public string WhetherThereAreReclassificationsToComparativeAmountsText { get; set; }

        public string WhetherThereAreReclassificationsToComparativeAmountsValue { get; set; }

        public string NameOfSoftwareUsedToGenerateInstanceDocumentText { get; set; }

        public string NameOfSoftwareUsedToGenerateInstanceDocumentValue { get; set; }

        /// <summary>
        /// A single property with no Text/Value pair.
        /// </summary>
        public string VersionOfSoftwareUsedToGenerateInstanceDocument { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// The answers saved in the workbook (null when the workbook holds none)
        /// </summary>
        public ActionScopingQuestion GetScopingQuestionFromSheet()
        {
            // An empty or unreadable cell, or no workbook or configuration, means no saved
            // answers.
            string xml = ReadSavedScoping();
            if (string.IsNullOrEmpty(xml))
                return null;
            // Returns a separate object. Unlike GetScopingFromSheet, this instance's answer
            // properties are left untouched.
            return ActionXMLSerializer<ActionScopingQuestion>.Load(xml);
        }

        #endregion
    }
}
