/*
 * Moves scoping-question answers between a list of Question objects, a set of per-tag fields on
 * this partial class, and a DataGridView whose rows carry an element ID in the Tag of their
 * "Values" cell. UpdateScopingWithDropdownIDS resolves each question's DefaultValue from the grid
 * and stores the list in actionScopingQuestionObject. LoadDatagridFromSavedQuestionObjects later
 * reads that list to refill, disable and hide rows, so the first must run before the second for
 * saved answers to show. SetTagValues copies one tag's answer into its fields, PreTagValues writes
 * those fields back into the grid, and ScopingFieldValidation combines date and empty-field checks
 * over two grids.
 */
using braroMex.IXVIVEL.Classes;
using braroMex.braroMexCore.Classes;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Windows.Forms;
namespace braroMex.IXVIVEL.Utility
{
    public partial class ActionScopingQuestion
    {
        /// <summary>
        /// Resolves each question's DefaultValue from the grid, looking up a cell value by the
        /// question's TextValue and ElementID, and falls back to TextValue when the lookup yields
        /// null or empty. The list object itself is then kept on actionScopingQuestionObject, so
        /// later edits to these questions are seen by LoadDatagridFromSavedQuestionObjects.
        /// </summary>
        internal void UpdateScopingWithDropdownIDS(List<Question> scopingQuestions, DataGridView dg)
        {
            string AssignValue;
            foreach (Question  item in scopingQuestions)
            {
                AssignValue = string.Empty;
                // GetDatagridRowCellValue is reached through GetInstance(), not through this
                // instance. For a question whose lookup returns "X", DefaultValue becomes "X"; for
                // one whose lookup returns empty, DefaultValue becomes its TextValue.
                AssignValue = GetInstance().GetDatagridRowCellValue(item.TextValue, item.ElementID, dg);
                if (!string.IsNullOrEmpty(AssignValue))
                    item.DefaultValue = AssignValue;
                else
                    item.DefaultValue = item.TextValue;
            }

            // The holder object is created on first use, so calling this method is what makes
            // saved questions available to the loader. An empty list is still stored, and the
            // loader then does nothing because it requires Count > 0.
            if (actionScopingQuestionObject == null)
                actionScopingQuestionObject = new ActionScopingQuestion();

             actionScopingQuestionObject.ScopingQuestion = scopingQuestions;
        }
        /// <summary>
        /// Walks every grid row, matches it to a saved question by the element ID in the "Values"
        /// cell Tag, and refills, disables or hides the row. Any exception is swallowed by the
        /// outer catch, so a failure on one row leaves the rows already processed changed and later
        /// rows untouched.
        /// </summary>
        public void LoadDatagridFromSavedQuestionObjects(DataGridView dg)
        {
            try
            {
                // Nothing happens unless a non-empty question list has been stored, for example by
                // UpdateScopingWithDropdownIDS.
                if (actionScopingQuestionObject != null && actionScopingQuestionObject.ScopingQuestion != null && actionScopingQuestionObject.ScopingQuestion.Count > 0)
                {
                    foreach (DataGridViewRow gvr in dg.Rows)
                    {
                        if (gvr != null && gvr.Cells.Count > 0)
                        {
                            // Rows without a Tag on their "Values" cell are skipped entirely,
                            // including the FilingInformation hiding below.
                            if (gvr.Cells["Values"].Tag != null)
                            {
                                string elementID = Convert.ToString(gvr.Cells["Values"].Tag);
                                // Find returns the first question whose ElementID equals the tag
                                // text exactly, case-sensitive, or null when none does.
                                Question question = actionScopingQuestionObject.ScopingQuestion.Find(p => p.ElementID == elementID);
                                // Only questions that have answer text or are marked disabled are
                                // applied. A disabled question with an empty TextValue still gets
                                // its cell written and disabled.
                                if (question != null && !string.IsNullOrEmpty(question.ElementID) && (!string.IsNullOrEmpty(question.TextValue) || question.IsDisabled))
                                {
                                    // The four period-date IDs are reformatted rather than copied:
                                    // DefaultValue is parsed and written back using the
                                    // "dateFormat" app setting, so the grid shows one format
                                    // whatever form was saved. When DefaultValue is empty or not
                                    // parseable, the cell keeps its current value.
                                    if (question.ElementID.Equals("sg-dei_PriorPeriodEndDate") || question.ElementID.Equals("sg-dei_PriorPeriodStartDate") || question.ElementID.Equals("sg-dei_CurrentPeriodEndDate") || question.ElementID.Equals("sg-dei_CurrentPeriodStartDate"))
                                    {
                                        try
                                        {
                                            DateTime ls_DateTime;
                                            if (!string.IsNullOrEmpty(question.DefaultValue) && DateTime.TryParse(question.DefaultValue,out ls_DateTime))
                                                gvr.Cells["Values"].Value = ls_DateTime.ToString(ConfigurationSettings.AppSettings["dateFormat"]);
                                        }
                                        catch { }
                                    }
                                    else
                                    {
                                        // Other questions prefer DefaultValue, the value resolved
                                        // from the grid, and fall back to TextValue. When both are
                                        // empty, the cell is left as it is.
                                        if (!string.IsNullOrEmpty(question.DefaultValue))
                                            gvr.Cells["Values"].Value = question.DefaultValue;
                                        else if (!string.IsNullOrEmpty(question.TextValue))
                                            gvr.Cells["Values"].Value = question.TextValue;
                                    }

                                    // DisableCell is also reached through GetInstance() and
                                    // locates the cell by element ID rather than by this row.
                                    if (question.IsDisabled)
                                        GetInstance().DisableCell(question.ElementID, dg);

                                    // The software name and version rows are hidden. This
                                    // comparison lowercases both sides, so ID casing does not
                                    // matter here, unlike the exact match used by Find.
                                    if ((question.ElementID.ToLower().Equals("sg-dei_VersionOfSoftwareUsedToGenerateInstanceDocument".ToLower()) || question.ElementID.ToLower().Equals("sg-dei_NameOfSoftwareUsedToGenerateInstanceDocument".ToLower())))
                                    {

                                        gvr.Visible = false;

                                    }
                                }
                                // This check runs for every row with a Tag, matched or not: a row
                                // whose FilingInformation cell is null or empty is hidden.
                                if (string.IsNullOrEmpty(Convert.ToString(gvr.Cells["FilingInformation"].Value)))
                                {
                                    gvr.Visible = false;
                                }
                                // The taxonomy row is handled after the general write above, so
                                // its cell ends up with the normalised value written below. The
                                // suffix tests lowercase the text but Replace is case-sensitive. A
                                // value ending in "2013_v2.0" becomes one ending in "2016_v4.1",
                                // while a value ending in "v2.0" without that exact "2013_v2.0"
                                // substring passes the test and stays unchanged.
                                if (question != null && question.ElementID.ToLower().Equals("sg-dei_TaxonomyVersion".ToLower()))
                                {
                                    // These rewrites change the saved Question itself, so the
                                    // normalised text remains in actionScopingQuestionObject after
                                    // this method returns.
                                    if (!string.IsNullOrEmpty(question.DefaultValue) && question.DefaultValue.ToLower().EndsWith("v1.0"))
                                    {
                                        question.DefaultValue = question.DefaultValue.Replace("2013_v1.0", "2016_v4.1");
                                    }
                                    if (!string.IsNullOrEmpty(question.DefaultValue) && question.DefaultValue.ToLower().EndsWith("v2.0"))
                                    {
                                        question.DefaultValue = question.DefaultValue.Replace("2013_v2.0", "2016_v4.1");
                                    }
                                    if (!string.IsNullOrEmpty(question.DefaultValue) && question.DefaultValue.ToLower().EndsWith("v3.0"))
                                    {
                                        question.DefaultValue = question.DefaultValue.Replace("2013_v3.0", "2016_v4.1");
                                    }
                                    if (!string.IsNullOrEmpty(question.DefaultValue) && question.DefaultValue.ToLower().EndsWith("v4.0"))
                                    {
                                        question.DefaultValue = question.DefaultValue.Replace("2016_v4.0", "2016_v4.1");
                                    }
                                    // TextValue goes through the same four rewrites, since it is
                                    // the value written to a non-dropdown cell below.
                                    if (!string.IsNullOrEmpty(question.TextValue) && question.TextValue.ToLower().EndsWith("v1.0"))
                                    {
                                        question.TextValue = question.TextValue.Replace("2013_v1.0", "2016_v4.1");
                                    }
                                    if (!string.IsNullOrEmpty(question.TextValue) && question.TextValue.ToLower().EndsWith("v2.0"))
                                    {
                                        question.TextValue = question.TextValue.Replace("2013_v2.0", "2016_v4.1");
                                    }
                                    if (!string.IsNullOrEmpty(question.TextValue) && question.TextValue.ToLower().EndsWith("v3.0"))
                                    {
                                        question.TextValue = question.TextValue.Replace("2013_v3.0", "2016_v4.1");
                                    }
                                    if (!string.IsNullOrEmpty(question.TextValue) && question.TextValue.ToLower().EndsWith("v4.0"))
                                    {
                                        question.TextValue = question.TextValue.Replace("2016_v4.0", "2016_v4.1");
                                    }
                                    // A dropdown cell with a DefaultValue is set through
                                    // SetDatagridTextCellValue by element ID; any other cell gets
                                    // the raw TextValue. Errors here are swallowed, so the loop
                                    // continues with the next row.
                                    try
                                    {
                                        if (gvr.Cells["Values"] is DataGridViewComboBoxCell && !string.IsNullOrEmpty(question.DefaultValue))
                                            SetDatagridTextCellValue(question.ElementID, dg, question.DefaultValue);
                                        else
                                            gvr.Cells["Values"].Value = question.TextValue;
                                    }
                                    catch { }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Records one tag's answer in this object's fields: text is the displayed answer and value
        /// is the underlying dropdown value. Tags not listed are ignored, and for plain-text tags
        /// value is unused.
        /// </summary>
        public void SetTagValues(string tagID, string value, string text)
        {
            switch (tagID)
            {
                case "sg-dei_NameOfCompany":
                    CompanyNameText = text;
                    // Line feeds, carriage returns and tabs are stripped before the name is copied
                    // to DataStructure.CompanyName, so "A\r\nB" becomes "AB"; spaces are kept.
                    if (!string.IsNullOrEmpty(CompanyNameText))
                    {
                        CompanyNameText = CompanyNameText.Replace("\n", string.Empty);
                        CompanyNameText = CompanyNameText.Replace("\r", string.Empty);
                        CompanyNameText = CompanyNameText.Replace("\t", string.Empty);
                    }
                    DataStructure.CompanyName = CompanyNameText;
                    break;
                case "sg-dei_UniqueEntityNumber":
                    CompanyRegisterationNoText = text;
                    // Only the raw text is kept in CompanyRegisterationNoText; DataStructure gets
                    // the result of the GetLastCharUpper extension applied to it.
                    DataStructure.CompanyRegistrationNo = CompanyRegisterationNoText.GetLastCharUpper();
                    break;
                case "sg-dei_CurrentPeriodStartDate":
                    CurrentStartDate = text;
                    // Year is taken from the parsed start date here, whereas PreTagValues derives
                    // it from the text after the last slash. Text that DateTime.Parse rejects
                    // throws out of this method.
                    DateTime dateCurrentStartDate = DateTime.Parse(CurrentStartDate);
                    Year = dateCurrentStartDate.Year.ToString();
                    break;
                case "sg-dei_CurrentPeriodEndDate":
                    CurrentEndDate = text;
                    break;
                case "sg-dei_PriorPeriodStartDate":
                    // Prior-period dates are stored already reformatted with the "dateFormat" app
                    // setting. Empty text leaves the previously stored value in place, unlike the
                    // current-period cases, which store the text as given.
                    if (!string.IsNullOrEmpty(text))
                    {
                    DateTime datePreviousStartDate = DateTime.Parse(text);
                    PreviousStartDate = datePreviousStartDate.ToString(ConfigurationSettings.AppSettings["dateFormat"]);
                    }
                    break;
                case "sg-dei_PriorPeriodEndDate":
                    if (!string.IsNullOrEmpty(text))
                    {
                    DateTime datePreviousEndDate = DateTime.Parse(text);
                    PreviousEndDate = datePreviousEndDate.ToString(ConfigurationSettings.AppSettings["dateFormat"]);
                    }
                    break;
                // For dropdown tags both the display text and the value are kept; PreTagValues
                // later writes the value back into the grid.
                case "sg-dei_TypeOfCompanyDuringCurrentPeriod":
                    TypeofCompanyDuringCurrentPeriodText = text;
                    TypeofCompanyDuringCurrentPeriodValue = value;
                    break;
                case "sg-dei_WhetherCompanyIsDormantForCurrentPeriod":
                    WhetherCompanyIsDormantForCurrentPeriodText = text;
                    WhetherCompanyIsDormantForCurrentPeriodValue = value;
                    break;
                case "sg-dei_WhetherCompanyIsListedAsAtCurrentPeriodEndDate":
                    WhetherCompanyIsListedAsAtCurrentPeriodEndDateText = text;
                    WhetherCompanyIsListedAsAtCurrentPeriodEndDateValue = value;
                    break;
                case "sg-dei_TypeOfExchangeOnWhichCompanyIsListed":
                    TypeOfExchangeOnWhichCompanyIsListedText = text;
                    TypeOfExchangeOnWhichCompanyIsListedValue = value;
                    break;
                case "sg-dei_TypeOfAccountingStandardUsedToPrepareFinancialStatements":
                    TypeOfAccountingStandardUsedToPrepareFinancialStatementsText = text;
                    TypeOfAccountingStandardUsedToPrepareFinancialStatementsValue = value;
                    break;
                case "sg-dei_WhetherFinancialStatementsAreAudited":
                    WhetherFinancialStatementsAuditedText = text;
                    WhetherFinancialStatementsAuditedValue = value;
                    break;
                case "sg-dei_NatureOfFinancialStatementsCompanyLevelOrConsolidated":
                    NatureOfFinancialStatementsCompanyLevelOrConsolidatedText = text;
                    NatureOfFinancialStatementsCompanyLevelOrConsolidatedValue = value;
                    break;
                case "sg-dei_DescriptionOfPresentationCurrency":
                    DescriptionOfPresentationCurrencyText = text;
                    DescriptionOfPresentationCurrencyValue = value;
                    break;
                case "sg-dei_LevelOfRoundingUsedInFinancialStatements":
                    LevelOfRoundingText = text;
                    LevelOfRoundingValue = value;
                    break;
                case "sg-dei_TypeOfStatementOfFinancialPosition":
                    TypeOfStatementOfFinancialPositionText = text;
                    TypeOfStatementOfFinancialPositionValue = value;
                    break;
                case "sg-dei_MethodOfPresentingAllItemsOfIncomeAndExpenses":
                    MethodOfPresentingAllItemsOfIncomeAndExpensesText = text;
                    MethodOfPresentingAllItemsOfIncomeAndExpensesValue = value;
                    break;
                case "sg-dei_TypeOfIncomeStatement":
                    TypeOfIncomeStatementText = text;
                    TypeOfIncomeStatementValue = value;
                    break;
                case "sg-dei_TypeOfOtherComprehensiveIncome":
                    TypeOfOtherComprehensiveIncomeText = text;
                    TypeOfOtherComprehensiveIncomeValue = value;
                    break;
                case "sg-dei_TypeOfStatementOfCashFlows":
                    TypeOfStatementOfCashFlowsText = text;
                    TypeOfStatementOfCashFlowsValue = value;
                    break;
                case "sg-dei_WhetherThereAreRestatementsToComparativeAmounts":
                    WhetherThereAreRestatementsToComparativeAmountsText = text;
                    WhetherThereAreRestatementsToComparativeAmountsValue = value;
                    break;
                case "sg-dei_WhetherThereAreReclassificationsToComparativeAmounts":
                    WhetherThereAreReclassificationsToComparativeAmountsText = text;
                    WhetherThereAreReclassificationsToComparativeAmountsValue = value;
                    break;
                case "sg-dei_NameOfSoftwareUsedToGenerateInstanceDocument":
                    // The software name and version ignore both arguments and come from the
                    // AppName and AppVersion app settings, so whatever the caller passes cannot
                    // change them.
                    NameOfSoftwareUsedToGenerateInstanceDocumentText = ConfigurationManager.AppSettings["AppName"];
                    NameOfSoftwareUsedToGenerateInstanceDocumentValue = ConfigurationManager.AppSettings["AppName"];
                    break;
                case "sg-dei_VersionOfSoftwareUsedToGenerateInstanceDocument":
                    VersionOfSoftwareUsedToGenerateInstanceDocument = ConfigurationManager.AppSettings["AppVersion"];
                    break;
                case "sg-dei_TaxonomyVersion":
                    TaxonomySelectedWithVersion = text;
                    break;
                case "sg-dei_WhetherCompanyIsPreparingFinancialStatementsForFirstTimeSinceIncorporation":
                    // Only text equal to "no", in any casing, marks a non-first year. Any other
                    // text, including "n" or "No " with a trailing space, sets
                    // IsFirstYearIncorporation to true.
                    if (text.ToLower().Equals("no"))
                        IsFirstYearIncorporation = false;
                    else
                        IsFirstYearIncorporation = true;
                    break;
            }
        }
        /// <summary>
        /// Does the reverse of SetTagValues for one tag: it writes the stored field back into the
        /// grid row identified by tagID. The write is skipped when that field is empty, so a blank
        /// stored value never clears a cell.
        /// </summary>
        private void PreTagValues(string tagID, DataGridView dg)
        {
            switch (tagID)
            {
                case "sg-dei_NameOfCompany":
                    if (!string.IsNullOrEmpty(CompanyNameText))
                    {
                        SetDatagridTextCellValue(tagID, dg, CompanyNameText);
                    }
                    break;
                case "sg-dei_UniqueEntityNumber":
                    if (!string.IsNullOrEmpty(CompanyRegisterationNoText))
                    {
                        SetDatagridTextCellValue(tagID, dg, CompanyRegisterationNoText);
                    }
                    break;
                // Current-period dates are written as the stored text, without the date-format
                // conversion that SetTagValues applies to prior-period dates.
                case "sg-dei_CurrentPeriodStartDate":
                    if (!string.IsNullOrEmpty(CurrentStartDate))
                    {
                        SetDatagridTextCellValue(tagID, dg, CurrentStartDate);
                        // Year is overwritten with the text after the last "/", so "aa/bb/cccc"
                        // gives "cccc". A value with no slash, or whose first slash is at position
                        // 0, keeps the Year set earlier.
                        if (!string.IsNullOrEmpty(CurrentStartDate) && CurrentStartDate.IndexOf("/") > 0)
                        {
                            Year = CurrentStartDate.Substring(CurrentStartDate.LastIndexOf("/") + 1);
                        }
                    }
                    break;
                case "sg-dei_CurrentPeriodEndDate":
                    if (!string.IsNullOrEmpty(CurrentEndDate))
                    {
                    SetDatagridTextCellValue(tagID, dg, CurrentEndDate);
                    }
                    break;
                case "sg-dei_PriorPeriodStartDate":
                    if (!string.IsNullOrEmpty(PreviousStartDate))
                    {
                    SetDatagridTextCellValue(tagID, dg, PreviousStartDate);
                }
                    break;
                case "sg-dei_PriorPeriodEndDate":
                    if (!string.IsNullOrEmpty(PreviousEndDate))
                    {
                    SetDatagridTextCellValue(tagID, dg, PreviousEndDate);
                    }
                    break;
                // Dropdown tags are guarded by the stored value, not the text. Before writing, the
                // Text field is replaced with what GetDatagridRowCellText returns for the row, so
                // the text follows the grid rather than what SetTagValues stored.
                case "sg-dei_TypeOfCompanyDuringCurrentPeriod":
                    if (!string.IsNullOrEmpty(TypeofCompanyDuringCurrentPeriodValue))
                    {
                        TypeofCompanyDuringCurrentPeriodText = GetDatagridRowCellText(tagID, dg); //Code of Update to support the Query on screen at the time of load.
                        SetDatagridTextCellValue(tagID, dg, TypeofCompanyDuringCurrentPeriodValue);
                    }
                    break;
                case "sg-dei_WhetherCompanyIsDormantForCurrentPeriod":
                    if (!string.IsNullOrEmpty(WhetherCompanyIsDormantForCurrentPeriodValue))
                    {
                        WhetherCompanyIsDormantForCurrentPeriodText = GetDatagridRowCellText(tagID, dg); //Code of Update to support the Query on screen at the time of load.
                        SetDatagridTextCellValue(tagID, dg, WhetherCompanyIsDormantForCurrentPeriodValue);
                    }
                    break;
                case "sg-dei_WhetherCompanyIsListedAsAtCurrentPeriodEndDate":
                    if (!string.IsNullOrEmpty(WhetherCompanyIsListedAsAtCurrentPeriodEndDateValue))
                    {
                        WhetherCompanyIsListedAsAtCurrentPeriodEndDateText = GetDatagridRowCellText(tagID, dg); //Code of Update to support the Query on screen at the time of load.
                        SetDatagridTextCellValue(tagID, dg, WhetherCompanyIsListedAsAtCurrentPeriodEndDateValue);
                    }
                    break;
                case "sg-dei_TypeOfExchangeOnWhichCompanyIsListed":
                    if (!string.IsNullOrEmpty(TypeOfExchangeOnWhichCompanyIsListedValue))
                    {
                        TypeOfExchangeOnWhichCompanyIsListedText = GetDatagridRowCellText(tagID, dg); //Code of Update to support the Query on screen at the time of load.
                        SetDatagridTextCellValue(tagID, dg, TypeOfExchangeOnWhichCompanyIsListedValue);
                    }
                    break;
                case "sg-dei_TypeOfAccountingStandardUsedToPrepareFinancialStatements":
                    if (!string.IsNullOrEmpty(TypeOfAccountingStandardUsedToPrepareFinancialStatementsValue))
                    {
                        TypeOfAccountingStandardUsedToPrepareFinancialStatementsText = GetDatagridRowCellText(tagID, dg); //Code of Update to support the Query on screen at the time of load.
                        SetDatagridTextCellValue(tagID, dg, TypeOfAccountingStandardUsedToPrepareFinancialStatementsValue);
                    }
                    break;
                case "sg-dei_WhetherFinancialStatementsAreAudited":
                    if (!string.IsNullOrEmpty(WhetherFinancialStatementsAuditedValue))
                    {
                        WhetherFinancialStatementsAuditedText = GetDatagridRowCellText(tagID, dg); //Code of Update to support the Query on screen at the time of load.
                        SetDatagridTextCellValue(tagID, dg, WhetherFinancialStatementsAuditedValue);
                    }
                    break;
                case "sg-dei_NatureOfFinancialStatementsCompanyLevelOrConsolidated":
                    if (!string.IsNullOrEmpty(NatureOfFinancialStatementsCompanyLevelOrConsolidatedValue))
                    {
                        NatureOfFinancialStatementsCompanyLevelOrConsolidatedText = GetDatagridRowCellText(tagID, dg); //Code of Update to support the Query on screen at the time of load.
                        SetDatagridTextCellValue(tagID, dg, NatureOfFinancialStatementsCompanyLevelOrConsolidatedValue);
                    }
                    break;
                case "sg-dei_DescriptionOfPresentationCurrency":
                    if (!string.IsNullOrEmpty(DescriptionOfPresentationCurrencyValue))
                    {
                        DescriptionOfPresentationCurrencyText = GetDatagridRowCellText(tagID, dg); //Code of Update to support the Query on screen at the time of load.
                        SetDatagridTextCellValue(tagID, dg, DescriptionOfPresentationCurrencyValue);
                    }
                    break;
                case "sg-dei_LevelOfRoundingUsedInFinancialStatements":
                    if (!string.IsNullOrEmpty(LevelOfRoundingValue))
                    {
                        LevelOfRoundingText = GetDatagridRowCellText(tagID, dg); //Code of Update to support the Query on screen at the time of load.
                        SetDatagridTextCellValue(tagID, dg, LevelOfRoundingValue);
                    }
                    break;
                case "sg-dei_TypeOfStatementOfFinancialPosition":
                    if (!string.IsNullOrEmpty(TypeOfStatementOfFinancialPositionValue))
                    {
                        TypeOfStatementOfFinancialPositionText = GetDatagridRowCellText(tagID, dg); //Code of Update to support the Query on screen at the time of load.
                        SetDatagridTextCellValue(tagID, dg, TypeOfStatementOfFinancialPositionValue);
                    }
                    break;
                case "sg-dei_MethodOfPresentingAllItemsOfIncomeAndExpenses":
                    if (!string.IsNullOrEmpty(MethodOfPresentingAllItemsOfIncomeAndExpensesValue))
                    {
                        MethodOfPresentingAllItemsOfIncomeAndExpensesText = GetDatagridRowCellText(tagID, dg); //Code of Update to support the Query on screen at the time of load.
                        SetDatagridTextCellValue(tagID, dg, MethodOfPresentingAllItemsOfIncomeAndExpensesValue);
                    }
                    break;
                case "sg-dei_TypeOfIncomeStatement":
                    if (!string.IsNullOrEmpty(TypeOfIncomeStatementValue))
                    {
                        TypeOfIncomeStatementText = GetDatagridRowCellText(tagID, dg); //Code of Update to support the Query on screen at the time of load.
                        SetDatagridTextCellValue(tagID, dg, TypeOfIncomeStatementValue);
                    }
                    break;
                case "sg-dei_TypeOfOtherComprehensiveIncome":
                    if (!string.IsNullOrEmpty(TypeOfOtherComprehensiveIncomeValue))
                    {
                        TypeOfOtherComprehensiveIncomeText = GetDatagridRowCellText(tagID, dg); //Code of Update to support the Query on screen at the time of load.
                        SetDatagridTextCellValue(tagID, dg, TypeOfOtherComprehensiveIncomeValue);
                    }
                    break;
                case "sg-dei_TypeOfStatementOfCashFlows":
                    if (!string.IsNullOrEmpty(TypeOfStatementOfCashFlowsValue))
                    {
                        TypeOfStatementOfCashFlowsText = GetDatagridRowCellText(tagID, dg); //Code of Update to support the Query on screen at the time of load.
                        SetDatagridTextCellValue(tagID, dg, TypeOfStatementOfCashFlowsValue);
                    }
                    break;
                case "sg-dei_WhetherThereAreRestatementsToComparativeAmounts":
                    if (!string.IsNullOrEmpty(WhetherThereAreRestatementsToComparativeAmountsValue))
                    {
                        WhetherThereAreRestatementsToComparativeAmountsText = GetDatagridRowCellText(tagID, dg); //Code of Update to support the Query on screen at the time of load.
                        SetDatagridTextCellValue(tagID, dg, WhetherThereAreRestatementsToComparativeAmountsValue);
                    }
                    break;
                case "sg-dei_WhetherThereAreReclassificationsToComparativeAmounts":
                    if (!string.IsNullOrEmpty(WhetherThereAreReclassificationsToComparativeAmountsValue))
                    {
                        WhetherThereAreReclassificationsToComparativeAmountsText = GetDatagridRowCellText(tagID, dg); //Code of Update to support the Query on screen at the time of load.
                        SetDatagridTextCellValue(tagID, dg, WhetherThereAreReclassificationsToComparativeAmountsValue);
                    }
                    break;
                // Guarded by the stored value, but it always writes the current AppName setting to
                // both the field and the grid.
                case "sg-dei_NameOfSoftwareUsedToGenerateInstanceDocument":
                    if (!string.IsNullOrEmpty(NameOfSoftwareUsedToGenerateInstanceDocumentValue))
                    {
                        NameOfSoftwareUsedToGenerateInstanceDocumentText = ConfigurationManager.AppSettings["AppName"];
                        SetDatagridTextCellValue(tagID, dg, ConfigurationManager.AppSettings["AppName"]);
                    }
                    break;
                case "sg-dei_VersionOfSoftwareUsedToGenerateInstanceDocument":
                    // The stored version only acts as a flag here; the cell receives the current
                    // AppVersion setting.
                    if (!string.IsNullOrEmpty(VersionOfSoftwareUsedToGenerateInstanceDocument))
                    {
                        SetDatagridTextCellValue(tagID, dg, ConfigurationManager.AppSettings["AppVersion"]);
                    }
                    break;
                // The taxonomy text is written unchanged; the v4.1 normalisation happens only in
                // LoadDatagridFromSavedQuestionObjects.
                case "sg-dei_TaxonomyVersion":
                    if (!string.IsNullOrEmpty(TaxonomySelectedWithVersion))
                    {
                        SetDatagridTextCellValue(tagID, dg, TaxonomySelectedWithVersion);
                    }
                    break;                
            }
        }

        /// <summary>
        /// Dates are checked first, and because &amp;&amp; short-circuits, the empty-field checks
        /// run only when date validation passes. The sub grid is checked only when the main grid
        /// has no empty field. A null grid counts as having no empty fields.
        /// </summary>
        public bool ScopingFieldValidation(DataGridView dgMainScoping, DataGridView dgSubScoping, bool suppressMessage)
        {
            return (DatesValidationSucceeded(dgMainScoping, dgSubScoping, suppressMessage)) && (dgMainScoping == null || !IsEmptyFieldInDatagrid(dgMainScoping, suppressMessage)) && (dgSubScoping == null || !IsEmptyFieldInDatagrid(dgSubScoping, suppressMessage)) ? true : false;
        }
    }
}
