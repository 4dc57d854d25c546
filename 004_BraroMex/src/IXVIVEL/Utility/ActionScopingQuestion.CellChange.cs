/*
 * Controls which question rows can be edited and checks combinations of answers across two
 * DataGridViews, a main-question grid and a sub-question grid. In both grids a row is found by its
 * question ID and its answer sits in the "Values" cell. On each cell change, ValidateOnCellChange
 * stores the typed text, reads answers through GetDatagridRowCellValue and unlocks or locks
 * dependent rows through EnableCell and DisableCell. It returns false and shows an error box when
 * a pair of answers is rejected. ValidateAllPanelOne reapplies the main grid's lock rules without
 * those checks, and TypeOfCompanyDuringCurrentPeriodWithOptions rebuilds one question's dropdown
 * from a subset of its options. State is shared through the Question objects held in row Tags and
 * the IsFirstYearIncorporation flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using braroMex.IXVIVEL.Classes;

namespace braroMex.IXVIVEL.Utility
{
    public partial class ActionScopingQuestion
    {
        #region Shared Code

        /// <summary>
        /// enables the values cell of a question row
        /// </summary>
        /// <param name="questionID">id of the question to be enabled</param>
        /// <param name="dg">datagridview holding the question</param>
        internal void EnableCell(String questionID, DataGridView dg)
        {
            String itemVal = string.Empty;
            // GetDatagridRow finds the row by question ID; the null and cell-count check makes an
            // ID with no matching row do nothing.
            DataGridViewRow dd = GetDatagridRow(questionID, dg, true);
            if (dd != null && dd.Cells.Count > 0)
            {
                // Unlocking the Values cell lets the user answer again, and the white back colour
                // restores the normal look of the whole row.
                dd.Cells["Values"].ReadOnly = false;

                // This is an exact type check, so only a plain DataGridViewComboBoxCell gets the
                // flat style; other cell types keep their own style.
                if (dd.Cells["Values"].GetType().Equals(typeof(DataGridViewComboBoxCell)))
                {
                    DataGridViewComboBoxCell comboCell = dd.Cells["Values"] as DataGridViewComboBoxCell;
                    comboCell.FlatStyle = FlatStyle.Flat;
                }
                dd.DefaultCellStyle.BackColor = Color.White;

                // The Question in the row Tag carries the disabled flag alongside the grid state,
                // so code that reads IsDisabled sees the row as active again. Rows whose Tag is
                // not a Question only get the visual change.
                if (dd.Tag != null && dd.Tag as Question != null)
                {
                    Question muQ = dd.Tag as Question;
                    muQ.IsDisabled = false;
                }
                else
                {
                    if (dd.Tag != null && dd.Tag as Question != null)
                    {
                        Question muQ = dd.Tag as Question;
                        muQ.IsDisabled = false;
                    }
                }
                // Whatever happens to the Values cell, FilingInformation stays read-only, so
                // enabling a question never opens that column for editing.
                dd.Cells["FilingInformation"].ReadOnly = true;
            }
        }

        /// <summary>
        /// Replaces a question's Values cell with a new combo box built from the Question in the
        /// row Tag. When isFullOption is false, only items whose original value is in itemValueList
        /// are kept. Each kept item is renumbered by its 1-based position in the full list instead
        /// of keeping its original value. Example: items with values x, y and z, filtered to y and
        /// z, give options "2" and "3".
        /// </summary>
        internal void TypeOfCompanyDuringCurrentPeriodWithOptions(String questionID, DataGridView dg, bool isFullOption, List<string> itemValueList)
        {
            // Nothing happens unless the row exists and its Tag is a Question, because the options
            // come from that Question's Item list.
            DataGridViewRow row = GetDatagridRow(questionID, dg, true);
            if (row != null && row.Tag != null && row.Tag as Question != null)
            {
                bool isSelected = false;
                // The current answer is read before the cell is replaced, because the new combo
                // cell starts without it.
                String itemVal = Convert.ToString(row.Cells["Values"].Value);
                List<Item> items = new List<Item>();

                // count tracks the position in the full item list and advances for skipped items
                // too, so an item keeps the same number whether or not the list is filtered.
                int count = 1;
                foreach (Item dd in ((Question)row.Tag).Item)
                {
                    // Filtering compares the item's original value, not its position; with
                    // isFullOption true every item is kept.
                    if (!isFullOption)
                    {
                        if (isFullOption || !itemValueList.Contains(dd.value))
                        {
                            count++;
                            continue;
                        }
                    }

                    Item item = new Item();
                    item.Name = dd.Name;
                    // The option's value is its position as text, not dd.value, and the old answer
                    // is matched against this position.
                    item.value = count.ToString();
                    if (item.value.Equals(itemVal))
                    {
                        isSelected = true;
                    }
                    items.Add(item);

                    count++;
                }

                // The new cell from GetComboDatasource is bound to the built list, showing Name
                // and storing value, and its tag ties it back to the question ID.
                DataGridViewComboBoxCell ddl = GetComboDatasource();
                ddl.Tag = questionID;
                ddl.DataSource = items;
                ddl.DisplayMember = "Name";
                ddl.ValueMember = "value";
                ddl.FlatStyle = FlatStyle.Flat;
                // Assigning a new cell object replaces the previous Values cell together with its
                // value and data source.
                row.Cells["Values"] = ddl;
                // The old answer is put back only if its position survived the filter. Otherwise
                // the new cell has no value: for example, an old answer "1" is lost when item 1 is
                // filtered out.
                if (isSelected)
                {
                    row.Cells["Values"].Value = itemVal;
                }
            }
        }

        #endregion

        #region Private/Internal Methods

        /// <summary>
        /// validates the answers when changing cell selection on
        /// main and sub questions data grid
        /// </summary>
        /// <param name="dgMainQuestion"></param>
        /// <param name="dgSubQuestion"></param>
        /// <param name="cellText"></param>
        /// <returns></returns>
        #region ValidationOnCellChange

        internal bool ValidateOnCellChange(DataGridView dgMainQuestion, DataGridView dgSubQuestion, string cellText)
        {
            // The main-grid rules need a current cell on a real row whose Tag holds the question
            // ID. Without one, this whole block is skipped and only the sub-question grid is
            // checked.
            if (dgMainQuestion != null && dgMainQuestion.CurrentCell != null
                && dgMainQuestion.CurrentCell.RowIndex >= 0 && dgMainQuestion.CurrentCell.Tag != null)
            {
                // Non-empty typed text is stored for the current question before any rule reads
                // the grid; empty text leaves the stored answer untouched here.
                if (!string.IsNullOrEmpty(cellText))
                {
                    SetDatagridTextCellValue(dgMainQuestion.CurrentCell.Tag.ToString(), dgMainQuestion, cellText);
                }

                // Every question except the taxonomy version triggers three steps. The selected
                // taxonomy is recomputed from the text and the row's Question tag, column 1 of the
                // current row is redrawn, and the Values cell of the last row is locked again. Tag
                // comparisons here and below lower-case both sides, so they ignore case.
                if (!dgMainQuestion.CurrentCell.Tag.ToString().ToLower().Equals("sg-dei_TaxonomyVersion".ToLower()))
                {
                    ComputeAndSetSelectedTaxonomy(dgMainQuestion, cellText
                        , dgMainQuestion.Rows[dgMainQuestion.CurrentCell.RowIndex].Tag, false);
                    dgMainQuestion.UpdateCellValue(1, dgMainQuestion.CurrentCell.RowIndex);
                    dgMainQuestion["Values", dgMainQuestion.RowCount - 1].ReadOnly = true;
                }

                // The charity question follows the nature-of-company answer, but only while the
                // nature question is the cell being changed.
                if (dgMainQuestion.CurrentCell.Tag.ToString().ToLower().Equals("sg-fsh_NatureOfCompanyFilingFinancialStatementsHighlights".ToLower()))
                {
                    if (GetDatagridRowCellValue("sg-fsh_NatureOfCompanyFilingFinancialStatementsHighlights", dgMainQuestion).Equals("1")
                        && GetDatagridRowCellValue("sg-dei_TypeOfXBRLInstanceDocumentPrepared", dgMainQuestion).Equals("2"))
                    {
                        EnableCell("sg-dei_WhetherCompanyIsCharityRegisteredWithCommissionerOfCharitiesForCurrentPeriod", dgMainQuestion);
                    }

                    // A nature answer other than "1" or "0" locks the charity question and "0"
                    // unlocks it. With "1", charity keeps whatever the check just above set.
                    if (!GetDatagridRowCellValue("sg-fsh_NatureOfCompanyFilingFinancialStatementsHighlights", dgMainQuestion).Equals("1")
                        && !GetDatagridRowCellValue("sg-fsh_NatureOfCompanyFilingFinancialStatementsHighlights", dgMainQuestion).Equals("0"))
                    {
                        DisableCell("sg-dei_WhetherCompanyIsCharityRegisteredWithCommissionerOfCharitiesForCurrentPeriod", dgMainQuestion);
                    }
                    else if (GetDatagridRowCellValue("sg-fsh_NatureOfCompanyFilingFinancialStatementsHighlights", dgMainQuestion).Equals("0"))
                    {
                        EnableCell("sg-dei_WhetherCompanyIsCharityRegisteredWithCommissionerOfCharitiesForCurrentPeriod", dgMainQuestion);
                    }
                }

                // These XBRL-type rules run on every main-grid change, whatever cell is current.
                // Because they run after the nature rule, their calls override it. A type value
                // other than "0", "1" or "2" leaves the three dependent rows as they are.
                if (GetDatagridRowCellValue("sg-dei_TypeOfXBRLInstanceDocumentPrepared", dgMainQuestion).Equals("1"))
                {
                    EnableCell("sg-dei_TypeOfCompanyDuringCurrentPeriod", dgMainQuestion);
                    DisableCell("sg-fsh_NatureOfCompanyFilingFinancialStatementsHighlights", dgMainQuestion);
                    DisableCell("sg-dei_WhetherCompanyIsCharityRegisteredWithCommissionerOfCharitiesForCurrentPeriod", dgMainQuestion);

                    if (!GetDatagridRowCellValue("sg-dei_TypeOfCompanyDuringCurrentPeriod", dgMainQuestion).Equals("4"))
                    {
                        DisableCell("sg-dei_WhetherCompanyIsCharityRegisteredWithCommissionerOfCharitiesForCurrentPeriod", dgMainQuestion);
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

                // This final override applies when one of these four questions changes and the
                // type is "2": unless nature is "1", type-of-company and charity end up locked.
                // Trace with type "2", nature "3" and the nature cell current: the nature rule
                // locks charity, the type-"2" branch unlocks it, and this block locks it again.
                if (dgMainQuestion.CurrentCell.Tag.ToString().ToLower().Equals("sg-dei_WhetherCompanyIsCharityRegisteredWithCommissionerOfCharitiesForCurrentPeriod".ToLower())
                    || dgMainQuestion.CurrentCell.Tag.ToString().ToLower().Equals("sg-fsh_NatureOfCompanyFilingFinancialStatementsHighlights".ToLower())
                    || dgMainQuestion.CurrentCell.Tag.ToString().ToLower().Equals("sg-dei_TypeOfXBRLInstanceDocumentPrepared".ToLower())
                    || dgMainQuestion.CurrentCell.Tag.ToString().ToLower().Equals("sg-dei_TypeOfAccountingStandardUsedToPrepareFinancialStatements".ToLower()))
                {
                    if (!GetDatagridRowCellValue("sg-fsh_NatureOfCompanyFilingFinancialStatementsHighlights", dgMainQuestion).Equals("1")
                    && GetDatagridRowCellValue("sg-dei_TypeOfXBRLInstanceDocumentPrepared", dgMainQuestion).Equals("2"))
                    {
                        DisableCell("sg-dei_TypeOfCompanyDuringCurrentPeriod", dgMainQuestion);
                        DisableCell("sg-dei_WhetherCompanyIsCharityRegisteredWithCommissionerOfCharitiesForCurrentPeriod", dgMainQuestion);
                    }
                }

                // Accounting standard "5" with XBRL type "1" is rejected, but only when one of
                // those two questions is being changed. Returning false leaves the lock changes
                // above in place and skips the sub-question grid.
                if (dgMainQuestion.CurrentCell.Tag.ToString().ToLower().Equals("sg-dei_TypeOfAccountingStandardUsedToPrepareFinancialStatements".ToLower())
                    || dgMainQuestion.CurrentCell.Tag.ToString().ToLower().Equals("sg-dei_TypeOfXBRLInstanceDocumentPrepared".ToLower()))
                {
                    if (GetDatagridRowCellValue("sg-dei_TypeOfAccountingStandardUsedToPrepareFinancialStatements", dgMainQuestion).Equals("5")
                        && GetDatagridRowCellValue("sg-dei_TypeOfXBRLInstanceDocumentPrepared", dgMainQuestion).Equals("1"))
                    {
                        MsgBox.Show(MessageResource.BP02_01_EM12, MessageBoxIcon.Error);
                        return false;
                    }
                }

                // Unlike the other checks, this pair is tested on every main-grid change. While
                // standard "2" and company type "2" both hold, any edit in the main grid returns
                // false.
                if (GetDatagridRowCellValue("sg-dei_TypeOfAccountingStandardUsedToPrepareFinancialStatements", dgMainQuestion).Equals("2")
                    && GetDatagridRowCellValue("sg-dei_TypeOfCompanyDuringCurrentPeriod", dgMainQuestion).Equals("2"))
                {
                    MsgBox.Show(MessageResource.BP02_01_EM20, MessageBoxIcon.Error);
                    return false;
                }                

                // Only when one of these four questions changes is the nature answer checked
                // against the accounting standard. Nature "3" or "4" together with standard "2" is
                // rejected.
                if (dgMainQuestion.CurrentCell.Tag.ToString().ToLower().Equals("sg-dei_TypeOfCompanyDuringCurrentPeriod".ToLower())
                    || dgMainQuestion.CurrentCell.Tag.ToString().ToLower().Equals("sg-dei_TypeOfAccountingStandardUsedToPrepareFinancialStatements".ToLower())
                    || dgMainQuestion.CurrentCell.Tag.ToString().ToLower().Equals("sg-fsh_NatureOfCompanyFilingFinancialStatementsHighlights".ToLower())
                    || dgMainQuestion.CurrentCell.Tag.ToString().ToLower().Equals("sg-dei_TypeOfXBRLInstanceDocumentPrepared".ToLower()))
                {
                    string privateTrust = GetDatagridRowCellValue("sg-fsh_NatureOfCompanyFilingFinancialStatementsHighlights", dgMainQuestion);
                    string typeOfCompany = GetDatagridRowCellValue("sg-dei_TypeOfCompanyDuringCurrentPeriod", dgMainQuestion);
                    string typeOfXBRLInstance = GetDatagridRowCellValue("sg-dei_TypeOfXBRLInstanceDocumentPrepared", dgMainQuestion);
                    string typeOfAccountingStandard = GetDatagridRowCellValue("sg-dei_TypeOfAccountingStandardUsedToPrepareFinancialStatements", dgMainQuestion);

                    if ((privateTrust.Equals("4") || privateTrust.Equals("3")) && typeOfAccountingStandard.Equals("2"))
                    {
                        MsgBox.Show(MessageResource.BP02_01_EM13, MessageBoxIcon.Error);
                        return false;
                    }
                }
            }

            // The sub-question block runs separately from the main block. When both grids have a
            // tagged current cell, cellText is written to both of them.
            if (dgSubQuestion != null && dgSubQuestion.CurrentCell != null
                && dgSubQuestion.CurrentCell.RowIndex >= 0 && dgSubQuestion.CurrentCell.Tag != null)
            {
                if (!string.IsNullOrEmpty(cellText))
                {
                    SetDatagridTextCellValue(dgSubQuestion.CurrentCell.Tag.ToString(), dgSubQuestion, cellText);
                }

                // The exchange question follows the listed answer: "1" or "0" unlocks it, "2"
                // locks it, and any other value leaves it unchanged. It is also rechecked when the
                // dormant question changes.
                if (dgSubQuestion.CurrentCell.Tag.ToString().ToLower().Equals("sg-dei_WhetherCompanyIsListedAsAtCurrentPeriodEndDate".ToLower())
                   || dgSubQuestion.CurrentCell.Tag.ToString().ToLower().Equals("sg-dei_WhetherCompanyIsDormantForCurrentPeriod".ToLower()))
                {
                    if (GetDatagridRowCellValue("sg-dei_WhetherCompanyIsListedAsAtCurrentPeriodEndDate", dgSubQuestion).Equals("1")
                        || GetDatagridRowCellValue("sg-dei_WhetherCompanyIsListedAsAtCurrentPeriodEndDate", dgSubQuestion).Equals("0"))
                    {
                        EnableCell("sg-dei_TypeOfExchangeOnWhichCompanyIsListed", dgSubQuestion);
                    }
                    else if (GetDatagridRowCellValue("sg-dei_WhetherCompanyIsListedAsAtCurrentPeriodEndDate", dgSubQuestion).Equals("2"))
                    {
                        DisableCell("sg-dei_TypeOfExchangeOnWhichCompanyIsListed", dgSubQuestion);
                    }
                }

                if (dgSubQuestion.CurrentCell.Tag.ToString().ToLower().Equals("sg-dei_TypeOfStatementOfCashFlows".ToLower()))
                {
                    // The reason for not preparing a cash flow statement is open for "3" or "0"
                    // and locked for "1" or "2"; other values change nothing.
                    if (GetDatagridRowCellValue("sg-dei_TypeOfStatementOfCashFlows", dgSubQuestion).Equals("3")
                         || GetDatagridRowCellValue("sg-dei_TypeOfStatementOfCashFlows", dgSubQuestion).Equals("0"))
                    {
                        EnableCell("sg-dei_ReasonForNotPreparingStatementOfCashFlows", dgSubQuestion);
                    }
                    else if (GetDatagridRowCellValue("sg-dei_TypeOfStatementOfCashFlows", dgSubQuestion).Equals("1")
                        || GetDatagridRowCellValue("sg-dei_TypeOfStatementOfCashFlows", dgSubQuestion).Equals("2"))
                    {
                        DisableCell("sg-dei_ReasonForNotPreparingStatementOfCashFlows", dgSubQuestion);
                    }
                }

                // A first-time preparation answer of "1" locks the prior-period dates and the
                // three comparative-amount questions and sets IsFirstYearIncorporation for the
                // rest of the class. Any other value, including empty, reopens them and clears the
                // flag.
                if (dgSubQuestion.CurrentCell.Tag.ToString().ToLower().Equals("sg-dei_WhetherCompanyIsPreparingFinancialStatementsForFirstTimeSinceIncorporation".ToLower()))
                {
                    string value = GetDatagridRowCellValue("sg-dei_WhetherCompanyIsPreparingFinancialStatementsForFirstTimeSinceIncorporation", dgSubQuestion);

                    if (value.ToLower().Equals("1"))//Yes
                    {
                        DisableCell("sg-dei_PriorPeriodStartDate", dgSubQuestion);
                        DisableCell("sg-dei_PriorPeriodEndDate", dgSubQuestion);
                        DisableCell("sg-dei_WhetherThereAreReclassificationsToComparativeAmounts", dgSubQuestion);
                        DisableCell("sg-dei_WhetherThereAreRestatementsToComparativeAmounts", dgSubQuestion);
                        DisableCell("sg-dei_WhetherThereAreChangesToComparativeAmountsDueToOtherReasons", dgSubQuestion);
                        IsFirstYearIncorporation = true;
                    }
                    else if (value.ToLower().Equals(string.Empty) || !value.ToLower().Equals("1"))
                    {
                        EnableCell("sg-dei_PriorPeriodStartDate", dgSubQuestion);
                        EnableCell("sg-dei_PriorPeriodEndDate", dgSubQuestion);
                        EnableCell("sg-dei_WhetherThereAreReclassificationsToComparativeAmounts", dgSubQuestion);
                        EnableCell("sg-dei_WhetherThereAreRestatementsToComparativeAmounts", dgSubQuestion);
                        EnableCell("sg-dei_WhetherThereAreChangesToComparativeAmountsDueToOtherReasons", dgSubQuestion);
                        IsFirstYearIncorporation = false;
                    }
                }

                // An empty income-and-retained-earnings answer is treated like "2" and reopens the
                // presentation-method question. "1" locks it, and other values leave it as it is.
                if (dgSubQuestion.CurrentCell.Tag.ToString().ToLower().Equals("sg-dei_WhetherStatementOfIncomeAndRetainedEarningsUsed".ToLower())
                    || dgSubQuestion.CurrentCell.Tag.ToString().ToLower().Equals("sg-dei_TypeOfOtherComprehensiveIncome".ToLower()))
                {
                    string statementIncomeRetainEarning = GetDatagridRowCellValue("sg-dei_WhetherStatementOfIncomeAndRetainedEarningsUsed", dgSubQuestion);
                    string methodofReporting = GetDatagridRowCellValue("sg-dei_TypeOfOtherComprehensiveIncome", dgSubQuestion);

                    if (GetDatagridRowCellValue("sg-dei_WhetherStatementOfIncomeAndRetainedEarningsUsed", dgSubQuestion).Equals("1"))
                    {
                        DisableCell("sg-dei_MethodOfPresentingAllItemsOfIncomeAndExpenses", dgSubQuestion);
                    }
                    else if (GetDatagridRowCellValue("sg-dei_WhetherStatementOfIncomeAndRetainedEarningsUsed", dgSubQuestion).Equals("2")
                        || string.IsNullOrEmpty(statementIncomeRetainEarning))
                    {
                        EnableCell("sg-dei_MethodOfPresentingAllItemsOfIncomeAndExpenses", dgSubQuestion);
                    }
                }

                // This is a cross-grid check: a listed answer of "1" in the sub grid is rejected
                // when the main grid's type-of-company answer is "1", "3" or "4". The main-grid
                // value is read from dgMainQuestion even when the main block above was skipped.
                if (dgSubQuestion.CurrentCell.Tag.ToString().ToLower().Equals("sg-dei_WhetherCompanyIsListedAsAtCurrentPeriodEndDate".ToLower()))
                {
                    if (GetDatagridRowCellValue("sg-dei_WhetherCompanyIsListedAsAtCurrentPeriodEndDate", dgSubQuestion).Equals("1")
                        && (GetDatagridRowCellValue("sg-dei_TypeOfCompanyDuringCurrentPeriod", dgMainQuestion).Equals("1")
                        || GetDatagridRowCellValue("sg-dei_TypeOfCompanyDuringCurrentPeriod", dgMainQuestion).Equals("3")
                        || GetDatagridRowCellValue("sg-dei_TypeOfCompanyDuringCurrentPeriod", dgMainQuestion).Equals("4")))
                    {
                        MsgBox.Show(MessageResource.BP02_01_EM16, MessageBoxIcon.Error);
                        return false;
                    }
                }

                // Other-comprehensive-income "1" or "2" together with income-and-retained-earnings
                // "1" is rejected, and this is checked when either of the two questions changes.
                if (dgSubQuestion.CurrentCell.Tag.ToString().ToLower().Equals("sg-dei_TypeOfOtherComprehensiveIncome".ToLower())
                    || dgSubQuestion.CurrentCell.Tag.ToString().ToLower().Equals("sg-dei_WhetherStatementOfIncomeAndRetainedEarningsUsed".ToLower()))
                {
                    if ((GetDatagridRowCellValue("sg-dei_TypeOfOtherComprehensiveIncome", dgSubQuestion).Equals("1")
                        || GetDatagridRowCellValue("sg-dei_TypeOfOtherComprehensiveIncome", dgSubQuestion).Equals("2"))
                        && GetDatagridRowCellValue("sg-dei_WhetherStatementOfIncomeAndRetainedEarningsUsed", dgSubQuestion).Equals("1"))
                    {
                        MsgBox.Show(MessageResource.BP02_01_EM24, MessageBoxIcon.Error);
                        return false;
                    }
                }
            }

            // True means no rule rejected the answers, which includes the case where neither grid
            // had a tagged current cell.
            return true;
        }

        #endregion

        /// <summary>
        /// validate all controls on first panel that has another values to modify/enable
        /// after initialization of controls
        /// </summary>
        /// <param name="dgMainQuestion"></param>
        /// <param name="dgSubQuestion"></param>
        internal void ValidateAllPanelOne(DataGridView dgMainQuestion, DataGridView dgSubQuestion)
        {
            // These are the same main-grid lock rules as in ValidateOnCellChange, but they apply
            // whatever cell is current, so the nature rule and the final type-"2" override always
            // run. No error checks are made and dgSubQuestion is not read.
            if (GetDatagridRowCellValue("sg-fsh_NatureOfCompanyFilingFinancialStatementsHighlights", dgMainQuestion).Equals("1")
                    && GetDatagridRowCellValue("sg-dei_TypeOfXBRLInstanceDocumentPrepared", dgMainQuestion).Equals("2"))
            {
                EnableCell("sg-dei_WhetherCompanyIsCharityRegisteredWithCommissionerOfCharitiesForCurrentPeriod", dgMainQuestion);
            }

            if (!GetDatagridRowCellValue("sg-fsh_NatureOfCompanyFilingFinancialStatementsHighlights", dgMainQuestion).Equals("1")
                && !GetDatagridRowCellValue("sg-fsh_NatureOfCompanyFilingFinancialStatementsHighlights", dgMainQuestion).Equals("0"))
            {
                DisableCell("sg-dei_WhetherCompanyIsCharityRegisteredWithCommissionerOfCharitiesForCurrentPeriod", dgMainQuestion);
            }
            else if (GetDatagridRowCellValue("sg-fsh_NatureOfCompanyFilingFinancialStatementsHighlights", dgMainQuestion).Equals("0"))
            {
                EnableCell("sg-dei_WhetherCompanyIsCharityRegisteredWithCommissionerOfCharitiesForCurrentPeriod", dgMainQuestion);
            }

            // Type "1" opens type-of-company and locks nature and charity, type "2" does the
            // reverse, and "0" opens all three. These follow the nature rule, so they take
            // precedence over it.
            if (GetDatagridRowCellValue("sg-dei_TypeOfXBRLInstanceDocumentPrepared", dgMainQuestion).Equals("1"))
            {
                EnableCell("sg-dei_TypeOfCompanyDuringCurrentPeriod", dgMainQuestion);
                DisableCell("sg-fsh_NatureOfCompanyFilingFinancialStatementsHighlights", dgMainQuestion);
                DisableCell("sg-dei_WhetherCompanyIsCharityRegisteredWithCommissionerOfCharitiesForCurrentPeriod", dgMainQuestion);

                if (!GetDatagridRowCellValue("sg-dei_TypeOfCompanyDuringCurrentPeriod", dgMainQuestion).Equals("4"))
                {
                    DisableCell("sg-dei_WhetherCompanyIsCharityRegisteredWithCommissionerOfCharitiesForCurrentPeriod", dgMainQuestion);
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

            // This runs last and unconditionally: type "2" with a nature answer other than "1"
            // ends with type-of-company and charity locked, overriding the unlock from the
            // type-"2" branch.
            if (!GetDatagridRowCellValue("sg-fsh_NatureOfCompanyFilingFinancialStatementsHighlights", dgMainQuestion).Equals("1")
                    && GetDatagridRowCellValue("sg-dei_TypeOfXBRLInstanceDocumentPrepared", dgMainQuestion).Equals("2"))
            {
                DisableCell("sg-dei_TypeOfCompanyDuringCurrentPeriod", dgMainQuestion);
                DisableCell("sg-dei_WhetherCompanyIsCharityRegisteredWithCommissionerOfCharitiesForCurrentPeriod", dgMainQuestion);
            }
        }

        #endregion 
    }
}
