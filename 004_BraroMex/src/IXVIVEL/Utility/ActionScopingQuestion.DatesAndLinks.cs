/*
 * Validates the scoping grids and works out which extended-link sheets a set of scoping answers
 * keeps or drops. The date check reads the current period from the main grid and the prior period
 * from the sub grid. It fails on unparseable text or misordered dates, and shows a message and
 * selects the bad row unless messages are suppressed. The empty-field helpers share one test: a
 * visible, enabled, mandatory Question row whose value is blank or equals the configured first
 * enum item. SetMinimumExtendedLinksListCommon fills the shared static link lists, first through
 * GetAllStatementExtendedLinksAndSet and then by matching statement types, and moves the leftovers
 * into the caller's sheetsToRemove list.
 */
#region Namespace

using System;
using System.Collections.Generic;
using System.Configuration;
using System.Windows.Forms;
using braroMex.IXVIVEL.Classes;
using braroMex.IXVIVEL.UI.Forms;
using System.Linq;
using braroMex.braroMexCore.Classes;

#endregion

namespace braroMex.IXVIVEL.Utility
{
    public partial class ActionScopingQuestion
    {
        /// <summary>
        /// Returns true only when every present date parses and the periods are ordered; an empty
        /// cell skips the checks that need it, and the final IsDateValid step treats a null grid as
        /// valid.
        /// </summary>
        public bool DatesValidationSucceeded(DataGridView dgMainScoping, DataGridView dgSubScoping,
            bool suppressMessage)
        {
            var curPeriodStartDate = DateTime.MinValue;
            var curPeriodEndDate = DateTime.MinValue;
            var priodPeriodStartDate = DateTime.MinValue;
            var priodPeriodEndDate = DateTime.MinValue;

            // Condition 2
            var dtCurrStartDateVal = GetDatagridRowCellText("sg-dei_CurrentPeriodStartDate", dgMainScoping);

            // TryParse follows the current culture's date format, so the same cell text can pass
            // or fail depending on the machine's regional settings.
            if (DateTime.TryParse(dtCurrStartDateVal, out curPeriodStartDate))
            {
                var dtCurrEndDateVal = GetDatagridRowCellText("sg-dei_CurrentPeriodEndDate", dgMainScoping);

                if (DateTime.TryParse(dtCurrEndDateVal, out curPeriodEndDate))
                {
                    // A start later than the end fails; equal start and end dates pass because
                    // only a positive CompareTo is rejected.
                    if (curPeriodStartDate.CompareTo(curPeriodEndDate) > 0)
                    {
                        if (!suppressMessage)
                        {
                            MsgBox.Show(MessageResource.BP02_01_EM16, MessageBoxIcon.Error);
                            SelectGridItem("sg-dei_CurrentPeriodStartDate", dgMainScoping);
                            // The sub grid's CellEnter handler is detached while focus moves to
                            // the sub grid and reattached afterwards, so the focus change itself
                            // does not run dgQuestion_CellEnter.
                            FrmScopingQuestion.GetInstance().dgSubQuestion.CellEnter -=
                                FrmScopingQuestion.GetInstance().dgQuestion_CellEnter;
                            dgSubScoping.Focus();
                            FrmScopingQuestion.GetInstance().dgSubQuestion.CellEnter +=
                                FrmScopingQuestion.GetInstance().dgQuestion_CellEnter;
                        }
                        return false;
                    }
                }
            }
            else
            {
                // Non-empty text that is not a date fails without a message, even when messages
                // are allowed; an empty start skips the current-period checks. An unparseable
                // current end date is not rejected here but in a later block.
                if (!string.IsNullOrEmpty(dtCurrStartDateVal))
                {
                    return false;
                }
            }

            // Condition 4
            var dtPrevStartDateVal = GetDatagridRowCellText("sg-dei_PriorPeriodStartDate", dgSubScoping);

            // The same rule applies to the prior period, read from the sub grid; the message
            // carries both dates formatted with the dateFormat application setting.
            if (DateTime.TryParse(dtPrevStartDateVal, out priodPeriodStartDate))
            {
                var dtPrevEndDateVal = GetDatagridRowCellText("sg-dei_PriorPeriodEndDate", dgSubScoping);

                if (DateTime.TryParse(dtPrevEndDateVal, out priodPeriodEndDate))
                {
                    if (priodPeriodStartDate.CompareTo(priodPeriodEndDate) > 0)
                    {
                        if (!suppressMessage)
                        {
                            MsgBox.Show(
                                string.Format(MessageResource.BP02_01_EM11,
                                    priodPeriodStartDate.ToString(
                                        ConfigurationSettings.AppSettings["dateFormat"]),
                                    priodPeriodEndDate.ToString(
                                        ConfigurationSettings.AppSettings["dateFormat"])),
                                MessageBoxIcon.Error);
                            SelectGridItem("sg-dei_PriorPeriodStartDate", dgSubScoping);
                            FrmScopingQuestion.GetInstance().dgSubQuestion.CellEnter -=
                                FrmScopingQuestion.GetInstance().dgQuestion_CellEnter;
                            dgSubScoping.Focus();
                            FrmScopingQuestion.GetInstance().dgSubQuestion.CellEnter +=
                                FrmScopingQuestion.GetInstance().dgQuestion_CellEnter;
                        }
                        return false;
                    }
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(dtPrevStartDateVal))
                {
                    return false;
                }
            }


            // Condition 7
            if (DateTime.TryParse(GetDatagridRowCellText("sg-dei_PriorPeriodStartDate", dgSubScoping),
                out priodPeriodStartDate)
                && DateTime.TryParse(GetDatagridRowCellText("sg-dei_PriorPeriodEndDate", dgSubScoping), out priodPeriodEndDate))
            {
                if (priodPeriodEndDate < priodPeriodStartDate)
                {
                    if (!suppressMessage)
                    {
                        MsgBox.Show(
                            string.Format(MessageResource.BP02_01_EM10,
                                priodPeriodStartDate.ToString(
                                    ConfigurationSettings.AppSettings["dateFormat"]),
                                priodPeriodEndDate.ToString(
                                    ConfigurationSettings.AppSettings["dateFormat"])),
                            MessageBoxIcon.Warning);
                        SelectGridItem("sg-dei_CurrentPeriodStartDate", dgMainScoping);
                        FrmScopingQuestion.GetInstance().dgSubQuestion.CellEnter -=
                            FrmScopingQuestion.GetInstance().dgQuestion_CellEnter;
                        dgSubScoping.Focus();
                        FrmScopingQuestion.GetInstance().dgSubQuestion.CellEnter +=
                            FrmScopingQuestion.GetInstance().dgQuestion_CellEnter;
                    }
                    return false;
                }
            }
            // dei_CurrentPeriodStartDate
            var dtCurrPeriodStartDate = GetDatagridRowCellText("sg-dei_CurrentPeriodStartDate", dgMainScoping);
            if (DateTime.TryParse(dtCurrPeriodStartDate, out curPeriodStartDate))
            {
                var dtPrevPeriodStartDate = GetDatagridRowCellText("sg-dei_PriorPeriodStartDate", dgSubScoping);
                if (DateTime.TryParse(dtPrevPeriodStartDate, out priodPeriodStartDate))
                {
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(dtCurrPeriodStartDate))
                {
                    return false;
                }
            }


            // dei_CurrentPeriodEndDate
            var dtCurrPeriodEndDate = GetDatagridRowCellText("sg-dei_CurrentPeriodEndDate", dgMainScoping);
            if (DateTime.TryParse(dtCurrPeriodEndDate, out curPeriodStartDate))
            {
                var dtPrevPeriodStartDate = GetDatagridRowCellText("sg-dei_PriorPeriodStartDate", dgSubScoping);
                if (DateTime.TryParse(dtPrevPeriodStartDate, out priodPeriodStartDate))
                {
                }
            }
            else
            {
                // A non-empty current end date that does not parse fails here without a message;
                // this is where an unreadable end date is first rejected.
                if (!string.IsNullOrEmpty(dtCurrPeriodEndDate))
                {
                    return false;
                }
            }

            // dei_CurrentPeriodStartDate
            var dtCurrStartDateText = GetDatagridRowCellText("sg-dei_CurrentPeriodStartDate", dgMainScoping);
            if (DateTime.TryParse(dtCurrStartDateText, out curPeriodStartDate))
            {
                if (DateTime.TryParse(GetDatagridRowCellText("sg-dei_PriorPeriodEndDate", dgSubScoping),
                    out priodPeriodEndDate))
                {
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(dtCurrStartDateText))
                {
                    return false;
                }
            }
            // dei_CurrentPeriodEndDate
            var dtCurrEndDateText = GetDatagridRowCellText("sg-dei_CurrentPeriodEndDate", dgMainScoping);
            if (DateTime.TryParse(dtCurrEndDateText, out curPeriodEndDate))
            {
                if (DateTime.TryParse(GetDatagridRowCellText("sg-dei_PriorPeriodEndDate", dgSubScoping),
                    out priodPeriodEndDate))
                {
                    // The prior period must end strictly before the current one: equal end dates
                    // also fail, since a CompareTo result of zero is rejected.
                    if (priodPeriodEndDate.CompareTo(curPeriodEndDate) >= 0)
                    {
                        if (!suppressMessage)
                        {
                            MsgBox.Show(MessageResource.BP02_01_EM35, MessageBoxIcon.Error);
                            // Selects the prior end row but, unlike the other date errors, does
                            // not move focus to the sub grid.
                            SelectGridItem("sg-dei_PriorPeriodEndDate", dgSubScoping);
                        }
                        return false;
                    }
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(dtCurrEndDateText))
                {
                    return false;
                }
            }
            // Filing Indicator StartDate
            var isEndDateValid = dgMainScoping == null || IsDateValid(dgMainScoping);
            if (!isEndDateValid)
            {
                return false;
            }
            // Filing Indicator EndDate

            return dgSubScoping == null || IsDateValid(dgSubScoping);
        }

        /// <summary>
        /// Returns true at the first visible, enabled, mandatory row that is blank after trimming
        /// or still shows the configured first enum item; error texts are cleared only when no such
        /// row exists.
        /// </summary>
        public bool IsEmptyFieldInDatagrid(DataGridView dgScoping, bool suppressMessage)
        {
            foreach (DataGridViewRow dgRow in dgScoping.Rows)
            {
                // Rows are expected to carry a Question in Tag; a non-null tag of another type
                // makes the as-cast null and throws on IsMandatory.
                if (dgRow.Tag != null && (dgRow.Tag as Question).IsMandatory && !(dgRow.Tag as Question).IsDisabled &&
                    dgRow.Visible)
                {
                    // Convert.ToString turns a null cell value into an empty string, which the
                    // blank test then catches.
                    var value = Convert.ToString(dgRow.Cells["Values"].Value);

                    if (value != null)
                    {
                        value = value.Trim();
                    }

                    if (string.IsNullOrEmpty(value)
                        || CheckWhether1stEnumItem(dgRow.Cells["Values"].EditedFormattedValue))
                    {
                        if (!suppressMessage)
                        {
                            // Every empty row gets its error text before the form is shown and the
                            // message raised, then the row found first is selected through the key
                            // held in its Values cell tag.
                            SetErrorTextForDGFields(dgScoping);

                            dgScoping.FindForm().Show();
                            MsgBox.Show(MessageResource.BP02_01_EM01, MessageBoxIcon.Information);
                            SelectGridItem(Convert.ToString(dgRow.Cells["Values"].Tag), dgScoping);                            
                            return true;
                        }
                        // With messages suppressed the result is the same, but no error text or
                        // selection is touched.
                        return true;
                    }
                }
            }
            UnSetErrorTextForDGFields(dgScoping);
            
            return false;
        }

        /// <summary>
        /// Uses the same row test as IsEmptyFieldInDatagrid, trimming before the blank check, so
        /// whitespace-only values get the error text too.
        /// </summary>
        private void SetErrorTextForDGFields(DataGridView dgScoping)
        {
            foreach (DataGridViewRow dgRow in dgScoping.Rows)
            {
                if (dgRow.Tag != null && (dgRow.Tag as Question).IsMandatory && !(dgRow.Tag as Question).IsDisabled &&
                    dgRow.Visible)
                {
                    var value = Convert.ToString(dgRow.Cells["Values"].Value);

                    if (value != null)
                    {
                        value = value.Trim();
                    }

                    if (string.IsNullOrEmpty(value)
                        || CheckWhether1stEnumItem(dgRow.Cells["Values"].EditedFormattedValue))
                    {
                        dgRow.Cells["Values"].ErrorText = "Enter value here";
                    }
                }
            }
        }

        private void UnSetErrorTextForDGFields(DataGridView dgScoping)
        {
            foreach (DataGridViewRow dgRow in dgScoping.Rows)
            {
                if (dgRow.Tag != null && (dgRow.Tag as Question).IsMandatory && !(dgRow.Tag as Question).IsDisabled &&
                    dgRow.Visible)
                {
                    // Clears the error only where the cell now has a value; rows still empty keep
                    // their error text.
                    if (!(string.IsNullOrEmpty(Convert.ToString(dgRow.Cells["Values"].Value))
                            || CheckWhether1stEnumItem(dgRow.Cells["Values"].EditedFormattedValue)))
                    {
                        dgRow.Cells["Values"].ErrorText = "";
                    }
                }
            }
        }

        public void HighlightEmptyField(DataGridView dgScoping)
        {
            foreach (DataGridViewRow dgRow in dgScoping.Rows)
            {
                if (dgRow.Tag != null && (dgRow.Tag as Question).IsMandatory && !(dgRow.Tag as Question).IsDisabled &&
                    dgRow.Visible)
                {
                    if (string.IsNullOrEmpty(Convert.ToString(dgRow.Cells["Values"].Value)) || CheckWhether1stEnumItem(dgRow.Cells["Values"].EditedFormattedValue))
                    {
                        // Only sets the grey background; nothing here resets it when the row is
                        // filled later.
                        dgRow.DefaultCellStyle.BackColor = System.Drawing.Color.Gainsboro;
                    }
                }
            }
        }

        internal bool CheckWhether1stEnumItem(object cellVal)
        {
            // A non-empty value equal to the configured scoping enum item name, compared in lower
            // case, counts as unfilled; this match needs the configuration and its Scoping section
            // to be loaded.
            if (!string.IsNullOrEmpty((Convert.ToString(cellVal))) &&
                DataStructure.CustomConfigureAppObject != null &&
                DataStructure.CustomConfigureAppObject.Scoping != null &&
                DataStructure.CustomConfigureAppObject.Scoping.EnumItemName.ToLower()
                    .Equals(Convert.ToString(cellVal).ToLower()))
                return true;
            else
            {
                // A null or empty value also counts as unfilled, because Convert.ToString turns
                // null into an empty string; whitespace-only text returns false.
                if (string.IsNullOrEmpty(Convert.ToString(cellVal)) && string.IsNullOrEmpty((Convert.ToString(cellVal)).Trim()))
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// This method will set the required & reamining sheets that need to be removed while "NEXT" outcome.
        /// This methos will set Minimum Tag and will also check at what level Tagging has to be done and will remove the respective sheets those needs to be removed
        /// </summary>
        /// <param name="dg">DataGridView</param>
        /// <param name="dgMain">DataGridView</param>
        /// <param name="sheetsToRemove">List<string></param>
        /// <returns>Void</returns>
        private void SetMinimumExtendedLinksList(DataGridView dg, DataGridView dgMain, ref List<string> sheetsToRemove)
        {
            // Reads the scoping answers from the sub grid by row key and the taxonomy version text
            // from the main grid, then passes them with TaxonomySelected to the static worker.
            var whetherStatementOfIncomeAndRetainedEarningsUsed = GetDatagridRowCellValue(
                "sg-dei_WhetherStatementOfIncomeAndRetainedEarningsUsed", dg);
            var typeOfOtherComprehensiveIncome =
                GetDatagridRowCellValue("sg-dei_TypeOfOtherComprehensiveIncome", dg);
            var typeOfIncomeStatement = GetDatagridRowCellValue("sg-dei_TypeOfIncomeStatement", dg);
            var whetherIncomeStatementAndComprehensiveIncomeCombined =
                GetDatagridRowCellValue("sg-dei_MethodOfPresentingAllItemsOfIncomeAndExpenses", dg);
            var typeOfStatementOfFinancialPosition =
                GetDatagridRowCellValue("sg-dei_TypeOfStatementOfFinancialPosition", dg);
            var typeOfStatementOfCashFlows = GetDatagridRowCellValue("sg-dei_TypeOfStatementOfCashFlows", dg);

            var taxonomyNameVersion = GetDatagridRowCellText("sg-dei_TaxonomyVersion", dgMain);

            SetMinimumExtendedLinksListCommon(whetherStatementOfIncomeAndRetainedEarningsUsed,
                typeOfOtherComprehensiveIncome, typeOfIncomeStatement,
                whetherIncomeStatementAndComprehensiveIncomeCombined, typeOfStatementOfFinancialPosition,
                typeOfStatementOfCashFlows, ref sheetsToRemove, taxonomyNameVersion, TaxonomySelected);
        }

        /// <summary>
        /// Resets and refills the shared static lists MandatoryExtendedlinkAsPerScopingQuestion and
        /// MandatoryExtendedlinkAsPerScopingQuestionRemove. It only appends to or removes from
        /// sheetsToRemove. When no mapping taxonomy is configured, both lists are left empty and
        /// sheetsToRemove is untouched.
        /// </summary>
        public static void SetMinimumExtendedLinksListCommon(string whetherStatementOfIncomeAndRetainedEarningsUsed,
            string typeOfOtherComprehensiveIncome, string typeOfIncomeStatement,
            string whetherIncomeStatementAndComprehensiveIncomeCombined, string typeOfStatementOfFinancialPosition,
            string typeOfStatementOfCashFlows, ref List<string> sheetsToRemove, string taxonomyNameVersion,
            string taxonomySelected)
        {
            
            MandatoryExtendedlinkAsPerScopingQuestionRemove = new List<string>();

            MandatoryExtendedlinkAsPerScopingQuestion = new List<string>();

            var tempRemoveList = new List<string>();
            if (DataStructure.CustomConfigureAppObject != null &&
                DataStructure.CustomConfigureAppObject.MappingTaxonomy != null &&
                DataStructure.CustomConfigureAppObject.MappingTaxonomy.TaxonomyNames != null &&
                DataStructure.CustomConfigureAppObject.MappingTaxonomy.TaxonomyNames.Count > 0)
            {
                try
                {
                    //Added to get all the Statements Extended links and add in the global variable list
                    GetAllStatementExtendedLinksAndSet(taxonomyNameVersion, taxonomySelected);

                    // tempRemoveList starts as every extended link found for the version, so any
                    // link not claimed below ends up removed.
                    tempRemoveList.AddRange(MandatoryExtendedlinkAsPerScopingQuestionRemove);

                    // SheetMinTag links join the Remove list only, not tempRemoveList, so this
                    // step does not schedule their sheets for removal.
                    if (CommonData.SheetMinTag != null)
                    {
                        foreach (var x in CommonData.SheetMinTag.Items)
                        {
                            if (!MandatoryExtendedlinkAsPerScopingQuestionRemove.Contains(x.ExtLink))
                            {
                                MandatoryExtendedlinkAsPerScopingQuestionRemove.Add(x.ExtLink);
                            }
                        }
                    }

                    foreach (TaxonomyName taxonomyName in DataStructure.CustomConfigureAppObject.MappingTaxonomy
                        .TaxonomyNames)
                    {
                        // The one-element array makes this loop run once per taxonomy name, over
                        // its table XML path.
                        foreach (var taxonomyNameXMLPath in new[] { taxonomyName.TaxonomyTableXMLPath })
                        {
                            // Only entries whose Version equals the grid's version text take part.
                            // For a version with no entry, the fallback links already in
                            // tempRemoveList all end up in sheetsToRemove, since nothing becomes
                            // mandatory.
                            if (taxonomyNameXMLPath != null &&
                                taxonomyNameXMLPath.Version.Equals(taxonomyNameVersion))
                            {
                                foreach (var item in taxonomyNameXMLPath.BalancesheetItem)
                                {
                                    // A balance sheet link whose statement type matches the answer
                                    // becomes mandatory and leaves tempRemoveList; a non-matching
                                    // one is appended, possibly a second time. List.Remove drops
                                    // only the first copy, but the final RemoveAll clears every
                                    // copy of a mandatory link.
                                    if (item.typeOfFinancialStatement.Equals(typeOfStatementOfFinancialPosition))
                                    {
                                        if (!MandatoryExtendedlinkAsPerScopingQuestion.Contains(item.value))
                                        {
                                            MandatoryExtendedlinkAsPerScopingQuestion.Add(item.value);
                                        }

                                        if (tempRemoveList.Contains(item.value))
                                        {
                                            tempRemoveList.Remove(item.value);
                                        }
                                    }
                                    else
                                    {
                                        tempRemoveList.Add(item.value);
                                    }
                                }

                                // Cash flow links follow the same rule against the cash flow
                                // statement type answer.
                                foreach (var item in taxonomyNameXMLPath.CashflowItem)
                                {
                                    if (item.cashFlowStatementItemtype.Equals(typeOfStatementOfCashFlows))
                                    {
                                        if (!MandatoryExtendedlinkAsPerScopingQuestion.Contains(item.value))
                                        {
                                            MandatoryExtendedlinkAsPerScopingQuestion.Add(item.value);
                                        }

                                        if (tempRemoveList.Contains(item.value))
                                        {
                                            tempRemoveList.Remove(item.value);
                                        }
                                    }
                                    else
                                    {
                                        tempRemoveList.Add(item.value);
                                    }
                                }

                                foreach (var item in taxonomyNameXMLPath.IncomeStatementItem)
                                {
                                    // First rule: the income and comprehensive income types are
                                    // both present and equal to the answers, the combined flag
                                    // equals its answer or is NA in any letter case, and the
                                    // retained-earnings flag is empty or equal to its answer.
                                    if (!String.IsNullOrEmpty(item.typeOfIncomeStatement) &&
                                        item.typeOfIncomeStatement.Equals(typeOfIncomeStatement) &&
                                        !String.IsNullOrEmpty(item.typeOfComprehensiveIncome) &&
                                        item.typeOfComprehensiveIncome.Equals(typeOfOtherComprehensiveIncome) &&
                                        (!String.IsNullOrEmpty(item.whetherIncomeStatementCombined) && item.whetherIncomeStatementCombined.Equals(whetherIncomeStatementAndComprehensiveIncomeCombined) || item.whetherIncomeStatementCombined != null && item.whetherIncomeStatementCombined.ToLower().Equals("na")) &&
                                        (String.IsNullOrEmpty(item.whetherStatementRetainedEarnings) ||
                                         item.whetherStatementRetainedEarnings.Equals(
                                             whetherStatementOfIncomeAndRetainedEarningsUsed)))
                                    {
                                        if (!MandatoryExtendedlinkAsPerScopingQuestion.Contains(item.value))
                                        {
                                            MandatoryExtendedlinkAsPerScopingQuestion.Add(item.value);
                                        }

                                        if (tempRemoveList.Contains(item.value))
                                        {
                                            tempRemoveList.Remove(item.value);
                                        }
                                    }
                                    else if (item.typeOfIncomeStatement.Equals(typeOfIncomeStatement) &&
                                             item.whetherStatementRetainedEarnings != null &&
                                             item.whetherStatementRetainedEarnings.Equals(
                                                 whetherStatementOfIncomeAndRetainedEarningsUsed) &&
                                             (item.typeOfComprehensiveIncome == null ||
                                              item.typeOfComprehensiveIncome.Equals(typeOfOtherComprehensiveIncome)))
                                    {
                                        if (!MandatoryExtendedlinkAsPerScopingQuestion.Contains(item.value))
                                        {
                                            MandatoryExtendedlinkAsPerScopingQuestion.Add(item.value);
                                        }

                                        if (tempRemoveList.Contains(item.value))
                                        {
                                            tempRemoveList.Remove(item.value);
                                        }
                                    }
                                    else
                                    {
                                        // Unlike the balance sheet and cash flow loops, an
                                        // unmatched income link is added only if it is not already
                                        // listed.
                                        if (!tempRemoveList.Contains(item.value))
                                        {
                                            tempRemoveList.Add(item.value);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // On any error the exception is logged and the method returns before
                    // sheetsToRemove is touched, leaving the static lists as far as they were
                    // filled.
                    ApplicationLog.WriteLog(ex);
                    return;
                }

                MandatoryExtendedlinkAsPerScopingQuestion.Find(file => file.Contains("dei_BusinessTag"));
                tempRemoveList.Find(file => file.Contains("dei_BusinessTag"));

                // Appends to whatever the caller already placed in sheetsToRemove.
                sheetsToRemove.AddRange(tempRemoveList);
                foreach (var next in MandatoryExtendedlinkAsPerScopingQuestion)
                {
                    // Removes every entry that is a substring of a mandatory link, so both an
                    // exact match and any shorter name contained in it are kept; for mandatory
                    // link ab_c, the entries ab_c and ab both stay.
                    sheetsToRemove.RemoveAll(de => next.Contains(de));
                }

                // Afterwards the Remove list holds the version's links, the SheetMinTag links and
                // the mandatory links, with duplicates possible.
                MandatoryExtendedlinkAsPerScopingQuestionRemove.AddRange(
                    MandatoryExtendedlinkAsPerScopingQuestion);
            }
        }

        /// <summary>
        /// This will extract the statements Extended Links with its own selected Taxonomy version
        /// </summary>
        /// <param name="taxonomyNameVersion"></param>
        /// <param name="TaxonomySelected"></param>
        private static void GetAllStatementExtendedLinksAndSet(string taxonomyNameVersion, string TaxonomySelected)
        {
            if (DataStructure.CustomConfigureAppObject != null &&
                DataStructure.CustomConfigureAppObject.MappingTaxonomy != null &&
                DataStructure.CustomConfigureAppObject.MappingTaxonomy.TaxonomyNames != null &&
                DataStructure.CustomConfigureAppObject.MappingTaxonomy.TaxonomyNames.Count > 0)
            {
                // Recreates both shared lists, so anything set beforehand is discarded.
                MandatoryExtendedlinkAsPerScopingQuestion = new List<string>();

                MandatoryExtendedlinkAsPerScopingQuestionRemove = new List<string>();

                bool isVersionNotFound = false;

                foreach (TaxonomyName taxonomyName in DataStructure.CustomConfigureAppObject.MappingTaxonomy
                    .TaxonomyNames)
                {
                    foreach (var taxonomyNameXMLPath in new[] { taxonomyName.TaxonomyTableXMLPath })
                    {
                        // Collects every extended link of the entries whose table version equals
                        // the requested one, skipping entries with a null name, path or version.
                        if (taxonomyNameXMLPath != null && taxonomyName.name != null &&
                            taxonomyNameXMLPath.Version != null &&
                            taxonomyNameXMLPath.Version.Equals(taxonomyNameVersion))
                        {    
                            foreach (var item in taxonomyNameXMLPath.AllExtendedLink)
                            {   
                                // isVersionNotFound becomes true once any link is collected, so a
                                // matching version with no links also falls through to the
                                // fallback.
                                isVersionNotFound = true;
                                if (!MandatoryExtendedlinkAsPerScopingQuestionRemove.Contains(item.value))
                                {
                                    MandatoryExtendedlinkAsPerScopingQuestionRemove.Add(item.value);
                                }
                            }
                        }
                    }
                }

                //Version not found in Map-Taxonomy, hence default will be selected
                if (!isVersionNotFound)
                {
                    // The fallback clears the list and collects links from entries whose name
                    // equals TaxonomySelected and whose table is marked latest. These fields are
                    // not null-checked here, so each entry needs a name and a table path.
                    MandatoryExtendedlinkAsPerScopingQuestionRemove = new List<string>();
                    foreach (TaxonomyName taxonomyName in DataStructure.CustomConfigureAppObject.MappingTaxonomy
                        .TaxonomyNames)
                    {
                        foreach (var taxonomyNameXMLPath in new[] { taxonomyName.TaxonomyTableXMLPath })
                        {
                            if (taxonomyName.name.Equals(TaxonomySelected) && taxonomyNameXMLPath.IsLatest)
                            {
                                foreach (var item in taxonomyNameXMLPath.AllExtendedLink)
                                {
                                    isVersionNotFound = true;
                                    if (!MandatoryExtendedlinkAsPerScopingQuestionRemove.Contains(item.value))
                                    {
                                        MandatoryExtendedlinkAsPerScopingQuestionRemove.Add(item.value);
                                    }
                                }
                            }
                        }
                    }
                }


            }
        }

        /// <summary>
        /// This method will get the selected TaxonomyName from the list shown.
        /// </summary>
        /// <returns>string</returns>
        private string GetSelectedTaxonomyName()
        {
            // Returns the text before the last space; for example, Alpha Beta 2 gives Alpha Beta.
            // With no space, or when the first space is the leading character, the result is
            // empty.
            if (!string.IsNullOrEmpty(TaxonomySelectedWithVersion))
            {
                if ((TaxonomySelectedWithVersion.IndexOf(" ") > 0))
                {
                    var taxonomyName =
                        TaxonomySelectedWithVersion.Substring(0,
                            TaxonomySelectedWithVersion.LastIndexOf(" "));
                    return taxonomyName;
                }
            }
            return string.Empty;
        }
    }
}
