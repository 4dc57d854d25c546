/*
 * Drives the scoping questionnaire's two grids, a main question grid and a sub question grid. It
 * reads coded answers through GetDatagridRowCellValue by element id and enables or disables the
 * cells of the questions that depend on them. ValidateOnEditXBRL, ValidateAfterMainClick and
 * ValidateOnProceedClick reapply overlapping sets of these dependency rules. ValidateMainClick and
 * ValidateOnProceedClick also reject disallowed answer combinations: they bring a form forward,
 * show a MessageResource error and return false. Three methods record the first-year answer in the
 * shared IsFirstYearIncorporation property, and the last two methods prune empty rows and compare
 * answers with each question's default.
 */
using braroMex.IXVIVEL.Classes;
using System;
using System.Windows;
using System.Windows.Forms;
using System.Xml.XPath;

namespace braroMex.IXVIVEL.Utility
{
    public partial class ActionScopingQuestion
    {
        /// <summary>
        /// Recomputes enabled states across both grids from the current answers and returns true on
        /// every path, so its result cannot block an edit. The blocks run top to bottom, and a
        /// later block can override an earlier one for the same cell. A value that matches none of
        /// a block's listed codes leaves that block's cells as they were.
        /// </summary>
        internal bool ValidateOnEditXBRL(DataGridView dgMainQuestion, DataGridView dgSubQuestion)
        {
            // The XBRL document type decides which of company type and filing nature stay
            // editable. "1" opens company type only, "2" opens filing nature only, and "0" opens
            // both. Any other code skips this block.
            if (GetDatagridRowCellValue("sg-dei_TypeOfXBRLInstanceDocumentPrepared", dgMainQuestion).Equals("1"))
            {
                EnableCell("sg-dei_TypeOfCompanyDuringCurrentPeriod", dgMainQuestion);
                DisableCell("sg-fsh_NatureOfCompanyFilingFinancialStatementsHighlights", dgMainQuestion);
                DisableCell("sg-dei_WhetherCompanyIsCharityRegisteredWithCommissionerOfCharitiesForCurrentPeriod", dgMainQuestion);
                // With XBRL "1" the charity question was just disabled, and it is reopened here
                // only when company type is "4".
                if (GetDatagridRowCellValue("sg-dei_TypeOfCompanyDuringCurrentPeriod", dgMainQuestion).Equals("4") == false)
                {
                    DisableCell("sg-dei_WhetherCompanyIsCharityRegisteredWithCommissionerOfCharitiesForCurrentPeriod", dgMainQuestion);
                }
                else if (GetDatagridRowCellValue("sg-dei_TypeOfCompanyDuringCurrentPeriod", dgMainQuestion).Equals("4") || GetDatagridRowCellValue("sg-dei_TypeOfCompanyDuringCurrentPeriod", dgMainQuestion).Equals("0"))
                {
                    EnableCell("sg-dei_WhetherCompanyIsCharityRegisteredWithCommissionerOfCharitiesForCurrentPeriod", dgMainQuestion);
                }
            }
            else if (GetDatagridRowCellValue("sg-dei_TypeOfXBRLInstanceDocumentPrepared", dgMainQuestion).Equals("2"))
            {
                DisableCell("sg-dei_TypeOfCompanyDuringCurrentPeriod", dgMainQuestion);
                EnableCell("sg-fsh_NatureOfCompanyFilingFinancialStatementsHighlights", dgMainQuestion);
                EnableCell("sg-dei_WhetherCompanyIsCharityRegisteredWithCommissionerOfCharitiesForCurrentPeriod", dgMainQuestion);
            }
            else if (GetDatagridRowCellValue("sg-dei_TypeOfXBRLInstanceDocumentPrepared", dgMainQuestion).Equals("0"))
            {
                EnableCell("sg-dei_TypeOfCompanyDuringCurrentPeriod", dgMainQuestion);
                EnableCell("sg-fsh_NatureOfCompanyFilingFinancialStatementsHighlights", dgMainQuestion);
                EnableCell("sg-dei_WhetherCompanyIsCharityRegisteredWithCommissionerOfCharitiesForCurrentPeriod", dgMainQuestion);
            }

            // Three later blocks toggle the charity question, but only the last one, keyed on
            // company type, settles its final state, because its two branches between them cover
            // every value. Example: XBRL "2", nature "1" and company type "2" enable the cell
            // here, and the company-type block then disables it.
            if (GetDatagridRowCellValue("sg-fsh_NatureOfCompanyFilingFinancialStatementsHighlights", dgMainQuestion).Equals("1") && GetDatagridRowCellValue("sg-dei_TypeOfXBRLInstanceDocumentPrepared", dgMainQuestion).Equals("2"))
            {
                EnableCell("sg-dei_WhetherCompanyIsCharityRegisteredWithCommissionerOfCharitiesForCurrentPeriod", dgMainQuestion);
            }

            if (GetDatagridRowCellValue("sg-fsh_NatureOfCompanyFilingFinancialStatementsHighlights", dgMainQuestion).Equals("1") == false && GetDatagridRowCellValue("sg-fsh_NatureOfCompanyFilingFinancialStatementsHighlights", dgMainQuestion).Equals("0") == false)
            {
                DisableCell("sg-dei_WhetherCompanyIsCharityRegisteredWithCommissionerOfCharitiesForCurrentPeriod", dgMainQuestion);
            }
            else if (GetDatagridRowCellValue("sg-fsh_NatureOfCompanyFilingFinancialStatementsHighlights", dgMainQuestion).Equals("0"))
            {
                EnableCell("sg-dei_WhetherCompanyIsCharityRegisteredWithCommissionerOfCharitiesForCurrentPeriod", dgMainQuestion);
            }

            // Company type "4" or "0" leaves the charity question editable, and any other code
            // disables it, whatever the XBRL type and filing nature said above.
            if (GetDatagridRowCellValue("sg-dei_TypeOfCompanyDuringCurrentPeriod", dgMainQuestion).Equals("4") == false && GetDatagridRowCellValue("sg-dei_TypeOfCompanyDuringCurrentPeriod", dgMainQuestion).Equals("0") == false)
            {
                DisableCell("sg-dei_WhetherCompanyIsCharityRegisteredWithCommissionerOfCharitiesForCurrentPeriod", dgMainQuestion);
            }
            else if (GetDatagridRowCellValue("sg-dei_TypeOfCompanyDuringCurrentPeriod", dgMainQuestion).Equals("4") || GetDatagridRowCellValue("sg-dei_TypeOfCompanyDuringCurrentPeriod", dgMainQuestion).Equals("0"))
            {
                EnableCell("sg-dei_WhetherCompanyIsCharityRegisteredWithCommissionerOfCharitiesForCurrentPeriod", dgMainQuestion);
            }

            // A listing answer of "1" or "0" opens the exchange question and "2" closes it; other
            // codes leave it unchanged. ValidateAfterMainClick and ValidateOnProceedClick repeat
            // the same rule.
            if (GetDatagridRowCellValue("sg-dei_WhetherCompanyIsListedAsAtCurrentPeriodEndDate", dgSubQuestion).Equals("1") || GetDatagridRowCellValue("sg-dei_WhetherCompanyIsListedAsAtCurrentPeriodEndDate", dgSubQuestion).Equals("0"))
            {
                EnableCell("sg-dei_TypeOfExchangeOnWhichCompanyIsListed", dgSubQuestion);
            }
            else if (GetDatagridRowCellValue("sg-dei_WhetherCompanyIsListedAsAtCurrentPeriodEndDate", dgSubQuestion).Equals("2"))
            {
                DisableCell("sg-dei_TypeOfExchangeOnWhichCompanyIsListed", dgSubQuestion);
            }

            // A comprehensive income answer of "3" or "0" makes the reason-for-not-preparing cell
            // editable, while "1" or "2" locks it.
            if (GetDatagridRowCellValue("sg-dei_TypeOfOtherComprehensiveIncome", dgSubQuestion).Equals("3") || GetDatagridRowCellValue("sg-dei_TypeOfOtherComprehensiveIncome", dgSubQuestion).Equals("0"))
            {
                EnableCell("sg-dei_ReasonForNotPreparingStatementOfComprehensiveIncome", dgSubQuestion);
            }
            else if (GetDatagridRowCellValue("sg-dei_TypeOfOtherComprehensiveIncome", dgSubQuestion).Equals("1") || GetDatagridRowCellValue("sg-dei_TypeOfOtherComprehensiveIncome", dgSubQuestion).Equals("2"))
            {
                DisableCell("sg-dei_ReasonForNotPreparingStatementOfComprehensiveIncome", dgSubQuestion);
            }

            // With the repeated check further down, the income-and-expense method cell ends
            // disabled only for "1". An answer of "2" is enabled by the later block, and any other
            // value, including an empty one, is enabled by one of the two.
            if (GetDatagridRowCellValue("sg-dei_WhetherStatementOfIncomeAndRetainedEarningsUsed", dgSubQuestion).Equals("1"))
            {
                DisableCell("sg-dei_MethodOfPresentingAllItemsOfIncomeAndExpenses", dgSubQuestion);
            }
            else if (GetDatagridRowCellValue("sg-dei_WhetherStatementOfIncomeAndRetainedEarningsUsed", dgSubQuestion).Equals("2") == false || GetDatagridRowCellValue("sg-dei_WhetherStatementOfIncomeAndRetainedEarningsUsed", dgSubQuestion) == null)
            {
                EnableCell("sg-dei_MethodOfPresentingAllItemsOfIncomeAndExpenses", dgSubQuestion);
            }

            // A cash flow statement type of "3" or "0" opens the reason-for-not-preparing cell,
            // while "1" or "2" locks it.
            if (GetDatagridRowCellValue("sg-dei_TypeOfStatementOfCashFlows", dgSubQuestion).Equals("3") || GetDatagridRowCellValue("sg-dei_TypeOfStatementOfCashFlows", dgSubQuestion).Equals("0"))
            {
                EnableCell("sg-dei_ReasonForNotPreparingStatementOfCashFlows", dgSubQuestion);
            }
            else if (GetDatagridRowCellValue("sg-dei_TypeOfStatementOfCashFlows", dgSubQuestion).Equals("1") || GetDatagridRowCellValue("sg-dei_TypeOfStatementOfCashFlows", dgSubQuestion).Equals("2"))
            {
                DisableCell("sg-dei_ReasonForNotPreparingStatementOfCashFlows", dgSubQuestion);
            }

            // Every value falls into exactly one of the two branches, so the five prior-period
            // cells and IsFirstYearIncorporation are always set here. Only "1" marks a first-year
            // filing and locks the comparative questions. ToLower is called on the value directly,
            // so the lookup is expected to return a string here.
            var firstYearIncorporationFlag = GetDatagridRowCellValue("sg-dei_WhetherCompanyIsPreparingFinancialStatementsForFirstTimeSinceIncorporation", dgSubQuestion);
            if (firstYearIncorporationFlag.ToLower().Equals("1"))
            {
                DisableCell("sg-dei_PriorPeriodStartDate", dgSubQuestion);
                DisableCell("sg-dei_PriorPeriodEndDate", dgSubQuestion);
                DisableCell("sg-dei_WhetherThereAreReclassificationsToComparativeAmounts", dgSubQuestion);
                DisableCell("sg-dei_WhetherThereAreRestatementsToComparativeAmounts", dgSubQuestion);
                DisableCell("sg-dei_WhetherThereAreChangesToComparativeAmountsDueToOtherReasons", dgSubQuestion);
                // This property is shared: ValidateAfterMainClick and ValidateOnProceedClick make
                // the same assignment, so its value reflects whichever of the three ran last.
                IsFirstYearIncorporation = true;
            }
            else if (firstYearIncorporationFlag.ToLower().Equals("1") == false)
            {
                EnableCell("sg-dei_PriorPeriodStartDate", dgSubQuestion);
                EnableCell("sg-dei_PriorPeriodEndDate", dgSubQuestion);
                EnableCell("sg-dei_WhetherThereAreReclassificationsToComparativeAmounts", dgSubQuestion);
                EnableCell("sg-dei_WhetherThereAreRestatementsToComparativeAmounts", dgSubQuestion);
                EnableCell("sg-dei_WhetherThereAreChangesToComparativeAmountsDueToOtherReasons", dgSubQuestion);
                IsFirstYearIncorporation = false;
            }

            var statementPerticulars = GetDatagridRowCellValue("sg-dei_WhetherStatementOfIncomeAndRetainedEarningsUsed", dgSubQuestion);
            var comprehensiveIncome = GetDatagridRowCellValue("sg-dei_TypeOfOtherComprehensiveIncome", dgSubQuestion);
            // Repeats the method-cell rule from above and adds that an answer of "2" or an empty
            // answer enables the cell.
            if (GetDatagridRowCellValue("sg-dei_WhetherStatementOfIncomeAndRetainedEarningsUsed", dgSubQuestion).Equals("1"))
            {
                DisableCell("sg-dei_MethodOfPresentingAllItemsOfIncomeAndExpenses", dgSubQuestion);
            }
            else if (GetDatagridRowCellValue("sg-dei_WhetherStatementOfIncomeAndRetainedEarningsUsed", dgSubQuestion).Equals("2") || string.IsNullOrEmpty(statementPerticulars))
            {
                EnableCell("sg-dei_MethodOfPresentingAllItemsOfIncomeAndExpenses", dgSubQuestion);
            }

            return true;
        }

        /// <summary>
        /// Checks pairs of main-grid answers in a fixed order and returns false at the first
        /// rejected pair. A null main grid, or one with no rows, passes without any check.
        /// </summary>
        internal bool ValidateMainClick(DataGridView dgMainQuestion, DataGridView dgSubQuestion)
        {
            if (dgMainQuestion == null || dgMainQuestion.RowCount <= 0)
            {
                return true;
            }

            // Accounting standard "5" together with XBRL type "1" is rejected with EM12. The form
            // that holds the sub grid is shown before the message box.
            if (GetDatagridRowCellValue("sg-dei_TypeOfAccountingStandardUsedToPrepareFinancialStatements", dgMainQuestion).Equals("5") && GetDatagridRowCellValue("sg-dei_TypeOfXBRLInstanceDocumentPrepared", dgMainQuestion).Equals("1"))
            {
                dgSubQuestion.FindForm().Show();
                MsgBox.Show(MessageResource.BP02_01_EM12, MessageBoxIcon.Error);
                return false;
            }

            // Accounting standard "2" together with company type "2" is rejected with EM20.
            if (GetDatagridRowCellValue("sg-dei_TypeOfAccountingStandardUsedToPrepareFinancialStatements", dgMainQuestion).Equals("2") && GetDatagridRowCellValue("sg-dei_TypeOfCompanyDuringCurrentPeriod", dgMainQuestion).Equals("2"))
            {
                dgSubQuestion.FindForm().Show();
                MsgBox.Show(MessageResource.BP02_01_EM20, MessageBoxIcon.Error);
                return false;
            }

            // The remaining checks read each answer once into locals instead of looking it up
            // again for each comparison.
            var filingNature = GetDatagridRowCellValue("sg-fsh_NatureOfCompanyFilingFinancialStatementsHighlights", dgMainQuestion);
            var companyType = GetDatagridRowCellValue("sg-dei_TypeOfCompanyDuringCurrentPeriod", dgMainQuestion);
            var xbrlType = GetDatagridRowCellValue("sg-dei_TypeOfXBRLInstanceDocumentPrepared", dgMainQuestion);
            var financialStandard = GetDatagridRowCellValue("sg-dei_TypeOfAccountingStandardUsedToPrepareFinancialStatements", dgMainQuestion);

            // Standard "3" with XBRL "1" reopens the listing and exchange questions in the sub
            // grid but does not fail validation. Nothing in this method disables them for other
            // combinations.
            if (financialStandard.Equals("3") && xbrlType.Equals("1"))
            {
                EnableCell("sg-dei_WhetherCompanyIsListedAsAtCurrentPeriodEndDate", dgSubQuestion);
                EnableCell("sg-dei_TypeOfExchangeOnWhichCompanyIsListed", dgSubQuestion);
            }

            // Filing nature "3" or "4" under accounting standard "2" is rejected with EM13.
            if ((filingNature.Equals("4") || filingNature.Equals("3")) && financialStandard.Equals("2"))
            {
                dgSubQuestion.FindForm().Show();
                MsgBox.Show(MessageResource.BP02_01_EM13, MessageBoxIcon.Error);
                return false;
            }

            // True means none of the main-grid combinations above was rejected.
            return true;
        }

        /// <summary>
        /// Reapplies the sub-grid dependency rules from ValidateOnEditXBRL: listing, comprehensive
        /// income, cash flows, first year and income-statement method. It never rejects and always
        /// returns true. When the sub grid is null or has no rows it changes nothing.
        /// </summary>
        internal bool ValidateAfterMainClick(DataGridView dgMainQuestion, DataGridView dgSubQuestion, bool supressErrorMessage)
        {
            if (dgSubQuestion != null && dgSubQuestion.RowCount > 0)
            {
                if (GetDatagridRowCellValue("sg-dei_WhetherCompanyIsListedAsAtCurrentPeriodEndDate", dgSubQuestion).Equals("1") || GetDatagridRowCellValue("sg-dei_WhetherCompanyIsListedAsAtCurrentPeriodEndDate", dgSubQuestion).Equals("0"))
                {
                    EnableCell("sg-dei_TypeOfExchangeOnWhichCompanyIsListed", dgSubQuestion);
                }
                else if (GetDatagridRowCellValue("sg-dei_WhetherCompanyIsListedAsAtCurrentPeriodEndDate", dgSubQuestion).Equals("2"))
                {
                    DisableCell("sg-dei_TypeOfExchangeOnWhichCompanyIsListed", dgSubQuestion);
                }

                if (GetDatagridRowCellValue("sg-dei_TypeOfOtherComprehensiveIncome", dgSubQuestion).Equals("3") || GetDatagridRowCellValue("sg-dei_TypeOfOtherComprehensiveIncome", dgSubQuestion).Equals("0"))
                {
                    EnableCell("sg-dei_ReasonForNotPreparingStatementOfComprehensiveIncome", dgSubQuestion);
                }
                else if (GetDatagridRowCellValue("sg-dei_TypeOfOtherComprehensiveIncome", dgSubQuestion).Equals("1") || GetDatagridRowCellValue("sg-dei_TypeOfOtherComprehensiveIncome", dgSubQuestion).Equals("2"))
                {
                    DisableCell("sg-dei_ReasonForNotPreparingStatementOfComprehensiveIncome", dgSubQuestion);
                }

                if (GetDatagridRowCellValue("sg-dei_TypeOfStatementOfCashFlows", dgSubQuestion).Equals("3") || GetDatagridRowCellValue("sg-dei_TypeOfStatementOfCashFlows", dgSubQuestion).Equals("0"))
                {
                    EnableCell("sg-dei_ReasonForNotPreparingStatementOfCashFlows", dgSubQuestion);
                }
                else if (GetDatagridRowCellValue("sg-dei_TypeOfStatementOfCashFlows", dgSubQuestion).Equals("1") || GetDatagridRowCellValue("sg-dei_TypeOfStatementOfCashFlows", dgSubQuestion).Equals("2"))
                {
                    DisableCell("sg-dei_ReasonForNotPreparingStatementOfCashFlows", dgSubQuestion);
                }

                // Also refreshes IsFirstYearIncorporation, so code that reads the property after
                // this call sees the current sub-grid answer.
                var firstYearIncorporation = GetDatagridRowCellValue("sg-dei_WhetherCompanyIsPreparingFinancialStatementsForFirstTimeSinceIncorporation", dgSubQuestion);
                if (firstYearIncorporation.ToLower().Equals("1"))
                {
                    DisableCell("sg-dei_PriorPeriodStartDate", dgSubQuestion);
                    DisableCell("sg-dei_PriorPeriodEndDate", dgSubQuestion);
                    DisableCell("sg-dei_WhetherThereAreReclassificationsToComparativeAmounts", dgSubQuestion);
                    DisableCell("sg-dei_WhetherThereAreRestatementsToComparativeAmounts", dgSubQuestion);
                    DisableCell("sg-dei_WhetherThereAreChangesToComparativeAmountsDueToOtherReasons", dgSubQuestion);
                    IsFirstYearIncorporation = true;
                }
                else if (firstYearIncorporation.ToLower().Equals("1") == false)
                {
                    EnableCell("sg-dei_PriorPeriodStartDate", dgSubQuestion);
                    EnableCell("sg-dei_PriorPeriodEndDate", dgSubQuestion);
                    EnableCell("sg-dei_WhetherThereAreReclassificationsToComparativeAmounts", dgSubQuestion);
                    EnableCell("sg-dei_WhetherThereAreRestatementsToComparativeAmounts", dgSubQuestion);
                    EnableCell("sg-dei_WhetherThereAreChangesToComparativeAmountsDueToOtherReasons", dgSubQuestion);
                    IsFirstYearIncorporation = false;
                }

                var statementPerticulars = GetDatagridRowCellValue("sg-dei_WhetherStatementOfIncomeAndRetainedEarningsUsed", dgSubQuestion);
                var comprehensiveIncome = GetDatagridRowCellValue("sg-dei_TypeOfOtherComprehensiveIncome", dgSubQuestion);
                if (GetDatagridRowCellValue("sg-dei_WhetherStatementOfIncomeAndRetainedEarningsUsed", dgSubQuestion).Equals("1"))
                {
                    DisableCell("sg-dei_MethodOfPresentingAllItemsOfIncomeAndExpenses", dgSubQuestion);
                }
                else if (GetDatagridRowCellValue("sg-dei_WhetherStatementOfIncomeAndRetainedEarningsUsed", dgSubQuestion).Equals("2") || string.IsNullOrEmpty(statementPerticulars))
                {
                    EnableCell("sg-dei_MethodOfPresentingAllItemsOfIncomeAndExpenses", dgSubQuestion);
                }
            }

            return true;
        }

        /// <summary>
        /// The check run when the user proceeds: it refreshes the first-year and listing cells,
        /// then rejects two answer combinations. When supressErrorMessage is true a rejection is
        /// silent, with no form, message or selection, so callers can test validity without any UI.
        /// A null sub grid, or one with no rows, passes.
        /// </summary>
        internal bool ValidateOnProceedClick(DataGridView dgMainQuestion, DataGridView dgSubQuestion, bool supressErrorMessage)
        {
            if (dgSubQuestion != null && dgSubQuestion.RowCount > 0)
            {
                var firstYearIncorporation = GetDatagridRowCellValue("sg-dei_WhetherCompanyIsPreparingFinancialStatementsForFirstTimeSinceIncorporation", dgSubQuestion);
                var isListed = GetDatagridRowCellValue("sg-dei_WhetherCompanyIsListedAsAtCurrentPeriodEndDate", dgSubQuestion);
                var dormanceQualifier = GetDatagridRowCellValue("sg-dei_WhetherCompanyIsDormantForCurrentPeriod", dgSubQuestion);

                // Cell states and IsFirstYearIncorporation are updated before the rejection checks
                // below, so they change even when the method returns false.
                if (firstYearIncorporation.ToLower().Equals("1"))
                {
                    DisableCell("sg-dei_PriorPeriodStartDate", dgSubQuestion);
                    DisableCell("sg-dei_PriorPeriodEndDate", dgSubQuestion);
                    DisableCell("sg-dei_WhetherThereAreReclassificationsToComparativeAmounts", dgSubQuestion);
                    DisableCell("sg-dei_WhetherThereAreRestatementsToComparativeAmounts", dgSubQuestion);
                    DisableCell("sg-dei_WhetherThereAreChangesToComparativeAmountsDueToOtherReasons", dgSubQuestion);
                    IsFirstYearIncorporation = true;
                }
                else if (firstYearIncorporation.ToLower().Equals("1") == false)
                {
                    EnableCell("sg-dei_PriorPeriodStartDate", dgSubQuestion);
                    EnableCell("sg-dei_PriorPeriodEndDate", dgSubQuestion);
                    EnableCell("sg-dei_WhetherThereAreReclassificationsToComparativeAmounts", dgSubQuestion);
                    EnableCell("sg-dei_WhetherThereAreRestatementsToComparativeAmounts", dgSubQuestion);
                    EnableCell("sg-dei_WhetherThereAreChangesToComparativeAmountsDueToOtherReasons", dgSubQuestion);
                    IsFirstYearIncorporation = false;
                }

                var statementPerticular = GetDatagridRowCellValue("sg-dei_WhetherStatementOfIncomeAndRetainedEarningsUsed", dgSubQuestion);
                var comprehensiveIncome = GetDatagridRowCellValue("sg-dei_TypeOfOtherComprehensiveIncome", dgSubQuestion);

                if (isListed.Equals("1") || isListed.Equals("0"))
                {
                    EnableCell("sg-dei_TypeOfExchangeOnWhichCompanyIsListed", dgSubQuestion);
                }
                else if (isListed.Equals("2"))
                {
                    DisableCell("sg-dei_TypeOfExchangeOnWhichCompanyIsListed", dgSubQuestion);
                }

                // An income statement answer of "1" together with a non-empty comprehensive income
                // answer other than "3" or "0" fails with EM24. Example: statement "1" with income
                // "2" fails, while income "3" or an empty income answer passes this check.
                if (string.IsNullOrEmpty(statementPerticular) == false && string.IsNullOrEmpty(comprehensiveIncome) != true && comprehensiveIncome.Equals("3") != true && comprehensiveIncome.Equals("0") != true && statementPerticular.Equals("1"))
                {
                    if (supressErrorMessage == false)
                    {
                        // Unlike ValidateMainClick, this brings forward the form that holds the
                        // main grid.
                        dgMainQuestion.FindForm().Show();
                        MsgBox.Show(MessageResource.BP02_01_EM24, MessageBoxIcon.Error);
                        // Moves the selection to the comprehensive income question, the answer
                        // that has to change.
                        SelectGridItem("sg-dei_TypeOfOtherComprehensiveIncome", dgSubQuestion);
                    }
                    return false;
                }

                // A listing answer of "1" fails with EM16 when the main grid's company type is
                // "1", "3" or "4". This is the only check in the method that reads the main grid.
                if (GetDatagridRowCellValue("sg-dei_WhetherCompanyIsListedAsAtCurrentPeriodEndDate", dgSubQuestion).Equals("1") && (GetDatagridRowCellValue("sg-dei_TypeOfCompanyDuringCurrentPeriod", dgMainQuestion).Equals("1") || GetDatagridRowCellValue("sg-dei_TypeOfCompanyDuringCurrentPeriod", dgMainQuestion).Equals("3") || GetDatagridRowCellValue("sg-dei_TypeOfCompanyDuringCurrentPeriod", dgMainQuestion).Equals("4")))
                {
                    if (supressErrorMessage == false)
                    {
                        dgMainQuestion.FindForm().Show();
                        MsgBox.Show(MessageResource.BP02_01_EM16, MessageBoxIcon.Error);
                        SelectGridItem("sg-dei_WhetherCompanyIsListedAsAtCurrentPeriodEndDate", dgSubQuestion);
                    }
                    // Returns false whether or not the message was shown.
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Walks the rows from the last index down so that RemoveAt does not shift rows still to be
        /// visited; walking upward would skip the row after each removal. A row is dropped when its
        /// FilingInformation cell is null or empty, because Convert.ToString turns null into an
        /// empty string.
        /// </summary>
        internal void RemoveEmptyRow(DataGridView dataGridView)
        {
            for (int index = dataGridView.RowCount - 1; index >= 0; index--)
            {
                if (string.IsNullOrEmpty(Convert.ToString(dataGridView.Rows[index].Cells["FilingInformation"].Value)))
                {
                    dataGridView.Rows.RemoveAt(index);
                }
            }
        }

        /// <summary>
        /// Reports whether any tagged question's answer differs from its DefaultValue. It checks
        /// the main grid before the sub grid and returns true at the first difference. Rows without
        /// a Question tag, and rows whose answer or default is null, count as unchanged, so false
        /// means no comparable answer differed.
        /// </summary>
        internal bool CheckIfUserChangedScopingData(DataGridView dgMainQuestion, DataGridView dgSubQuestion)
        {
            foreach (DataGridViewRow dgRow in dgMainQuestion.Rows)
            {
                var objQuestion = dgRow.Tag as Classes.Question;
                if (dgRow.Tag != null && objQuestion != null)
                {
                    // The answer is found by the question's ElementID through the grid-wide
                    // lookup, not read from dgRow itself.
                    var val = GetDatagridRowCellValue(objQuestion.ElementID, dgMainQuestion);
                    if (val != null && objQuestion.DefaultValue != null && objQuestion.DefaultValue.Equals(val) != true)
                    {
                        return true;
                    }
                }
            }

            foreach (DataGridViewRow dgRow in dgSubQuestion.Rows)
            {
                var objQuestion = dgRow.Tag as Classes.Question;
                if (dgRow.Tag != null && objQuestion != null)
                {
                    var val = GetDatagridRowCellValue(objQuestion.ElementID, dgSubQuestion);
                    if (val != null && objQuestion.DefaultValue != null && objQuestion.DefaultValue.Equals(val) != true)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
