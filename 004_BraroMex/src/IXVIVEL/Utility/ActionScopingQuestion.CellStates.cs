/*
 * Reads, resets, validates and locks the rows of the scoping-question grids. Each row carries a
 * Question in its Tag, a label in its FilingInformation cell and the answer in its Values cell,
 * whose Tag is compared against element IDs. SetAllDatagridValues pushes each Question's
 * DefaultValue into the grid, and SetAllScopingObjectFromDatagridValues copies the edits back.
 * MainPanelValidation chains the empty-field, UEN, date and special-character checks and stops at
 * the first failure, which shows one message and moves the selection to that row.
 * Question.IsDisabled is the shared state: DisableCell and DisableCellWithOutValues set it,
 * EnableAllCells reads it, and DisableAllCells leaves it unchanged.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Windows.Forms;
using TaxonomyLoader;
using braroMex.IXVIVEL.Classes;
using braroMex.IXVIVEL.Utility;
using braroMex.IXVIVEL.UI.Forms;
using braroMex.braroMexCore.Utility;
using braroMex.braroMexCore.Classes;

namespace braroMex.IXVIVEL.Utility
{
    public partial class ActionScopingQuestion
    {
        private string GetSelectedTaxonomyVersion()
        {
            // Returns the text after the last space in TaxonomySelectedWithVersion, so "ABC 2016"
            // gives "2016". An empty name, a name with no space, or one whose first space is at
            // index 0 gives an empty string. A trailing space also gives an empty string, because
            // nothing follows the last space.
            string TaxonomyVersion = (string.IsNullOrEmpty(this.TaxonomySelectedWithVersion) == true || this.TaxonomySelectedWithVersion.IndexOf(" ") <= 0) ? string.Empty : this.TaxonomySelectedWithVersion.Substring(this.TaxonomySelectedWithVersion.LastIndexOf(" ") + 1);
            return TaxonomyVersion;
        }

        internal void SetMinimumViewExtendedLinks(DataGridView dg, DataGridView dgMain, ref List<string> sheetsToRemove)
        {
            try
            {
                // Runs before SetMinimumExtendedLinksList, which is called next.
                MinimumTaggingBL.GetMinimumTaggingXml();

                #region Sets Minimum Tagging on Balance Sheet, Statement of Comprehensive Income and Statement of Profit or Loss and Other Comprehensive Income
                SetMinimumExtendedLinksList(dg, dgMain, ref sheetsToRemove);
                #endregion

                #region Other Comprehensive Income

                string value = string.Empty;
                // Takes the displayed answer of the first row whose Values tag names the
                // other-comprehensive-income question. If no such row exists, value stays empty.
                foreach (DataGridViewRow grdRow in dg.Rows)
                {
                    if (Convert.ToString(grdRow.Cells["Values"].Tag) == "sg-dei_TypeOfOtherComprehensiveIncome")
                    {
                        value = grdRow.Cells["Values"].FormattedValue.ToString();
                        break;
                    }
                }

                TaxonomyManaging taxonomyManaging = new TaxonomyManaging();
                // Only the first link's RoleUri is used, and only as a prefix. Removing its last
                // segment turns "a/b/c" into "a/b", so sheet "S" becomes "a/b/S".
                List<TaxonomyManaging.ExtendedLink> lst = taxonomyManaging.GetExtendedLinks("");
                if (lst.Count > 0)
                {
                    String roleUri = lst[0].RoleUri;
                    roleUri = roleUri.Substring(0, roleUri.LastIndexOf('/'));

                    foreach (SheetAlternate shtAlts in CommonData._ShtAlts)
                    {
                        // Every alternate whose SkipCondition equals the chosen answer adds its
                        // sheets. Duplicates are not added, and nothing is added when
                        // sheetsToRemove is null.
                        if (shtAlts.SkipCondition == value)
                        {
                            foreach (string shtName in shtAlts.AlternateSheets)
                            {
                                if (!(sheetsToRemove == null || sheetsToRemove.Contains(roleUri + "/" + shtName)))
                                {
                                    sheetsToRemove.Add(roleUri + "/" + shtName);
                                }
                            }
                        }
                    }
                }

                #endregion
            }
            catch
            {
            }
        }

        #region Sets  Taxonomy Details in 'FrmTaxonomy' based on the Selected Year

        internal void SetSelectedTaxonomyDetails(DataGridView dgMainQuestion)
        {
            string taxonomyVersion = GetDatagridRowCellText("sg-dei_TaxonomyVersion", dgMainQuestion);

            if (!string.IsNullOrEmpty(taxonomyVersion))
            {
                if (DataStructure.CustomConfigureAppObject.MappingTaxonomy != null && DataStructure.CustomConfigureAppObject.MappingTaxonomy.TaxonomyNames != null && DataStructure.CustomConfigureAppObject.MappingTaxonomy.TaxonomyNames.Count > 0)
                {
                    // Every mapping whose SubTaxonomyYear matches is applied in turn. Each sets
                    // the singleton's TaxonomySelected and the table path, then reloads, so with
                    // several matches the last one's state remains. With no match, nothing
                    // changes.
                    DataStructure.CustomConfigureAppObject.MappingTaxonomy.TaxonomyNames.FindAll(x => x.SubTaxonomyYear == taxonomyVersion).ForEach(x => { GetInstance().TaxonomySelected = x.name; DataStructure.TaxonomyTableXMLPathObject = x.TaxonomyTableXMLPath; ActionLoadTaxonomy.LoadTaxonomyAndTableXMLObject(); });
                }
            }
        }

        /// <summary>
        /// Same mapping as the grid overload, but it takes the version string directly, so it can
        /// be called without a form instance.
        /// </summary>
        internal static void SetSelectedTaxonomyDetails(string taxonomyVersion)
        {
            // This check only writes a log entry; execution continues to the mapping lookup below.
            if (DataStructure.CustomConfigureAppObject == null)
            {
                ApplicationLog.WriteEvent("DataStructure.CustomConfigureAppObject is null");
            }

            if (!string.IsNullOrEmpty(taxonomyVersion))
            {
                if (DataStructure.CustomConfigureAppObject.MappingTaxonomy != null && DataStructure.CustomConfigureAppObject.MappingTaxonomy.TaxonomyNames != null && DataStructure.CustomConfigureAppObject.MappingTaxonomy.TaxonomyNames.Count > 0)
                {
                    DataStructure.CustomConfigureAppObject.MappingTaxonomy.TaxonomyNames.FindAll(x=>x.SubTaxonomyYear==taxonomyVersion).ForEach(x => { GetInstance().TaxonomySelected = x.name; DataStructure.TaxonomyTableXMLPathObject = x.TaxonomyTableXMLPath; ActionLoadTaxonomy.LoadTaxonomyAndTableXMLObject(); });
                }
            }
        }
        #endregion

        #region UEN Checking
        internal bool IsUENvalid(string cellVal, DataGridView dgMainPanel)
        {
            long longVal;
            // Together with the raw-length check that follows, this makes the value exactly 10
            // characters with no spaces. Removing the spaces catches padded input, while the raw
            // length catches everything else.
            if (cellVal.Replace(" ", "").Length != 10)
            {
                MsgBox.Show(MessageResource.BP02_01_EM02, MessageBoxIcon.Error);
                SelectGridItem("sg-dei_UniqueEntityNumber", dgMainPanel);
                return false;
            }

            if (cellVal.Length != 10)
            {
                MsgBox.Show(MessageResource.BP02_01_EM02, MessageBoxIcon.Error);
                SelectGridItem("sg-dei_UniqueEntityNumber", dgMainPanel);
                return false;
            }
            else if (!long.TryParse(cellVal.Substring(0, 9), out longVal))
            {
                MsgBox.Show(MessageResource.BP02_01_EM02, MessageBoxIcon.Error);
                SelectGridItem("sg-dei_UniqueEntityNumber", dgMainPanel);
                return false;
            }
            else if (!char.IsLetter(cellVal, 9))
            {
                MsgBox.Show(MessageResource.BP02_01_EM02, MessageBoxIcon.Error);
                SelectGridItem("sg-dei_UniqueEntityNumber", dgMainPanel);
                return false;
            }
            else if (long.TryParse(cellVal.Substring(0, 4), out longVal) && (longVal < 1800 || longVal > 2100))
            {
                MsgBox.Show(MessageResource.BP02_01_EM02, MessageBoxIcon.Error);
                SelectGridItem("sg-dei_UniqueEntityNumber", dgMainPanel);
                return false;
            }
            return true;
        }
        #endregion 

        #region Set and Reset DataGrid Values

        internal void SetAllDatagridValues(DataGridView dg)
        {
            foreach (DataGridViewRow dgRow in dg.Rows)
            {
                if (dgRow != null && dgRow.Cells.Count > 0)
                {
                    if (dgRow.Cells["Values"].Tag != null)
                    {
                        Question question = dgRow.Tag as Question;
                        if (question != null)
                        {
                            // Element IDs are compared after ToLower, so case differences do not
                            // matter. The taxonomy-version row is skipped and keeps whatever is
                            // currently selected.
                            if (!question.ElementID.ToLower().Equals("sg-dei_TaxonomyVersion".ToLower()))
                            {
                                if (question.ElementID.ToLower().Equals("sg-dei_CurrentPeriodEndDate".ToLower()) || question.ElementID.ToLower().Equals("sg-dei_CurrentPeriodStartDate".ToLower()) || question.ElementID.ToLower().Equals("sg-dei_PriorPeriodEndDate".ToLower()) || question.ElementID.ToLower().Equals("sg-dei_PriorPeriodStartDate".ToLower()))
                                {
                                    // The four period dates are parsed from DefaultValue and
                                    // reformatted with the dateFormat app setting. An unparseable
                                    // default throws FormatException, which propagates to the
                                    // caller.
                                    dgRow.Cells["Values"].Value = DateTime.Parse(question.DefaultValue).ToString(ConfigurationSettings.AppSettings["dateFormat"]);
                                }
                                else
                                {
                                    dgRow.Cells["Values"].Value = question.DefaultValue;
                                }
                            }
                        }
                    }
                }
            }
        }

        //copy value from datagrid back into objects

        internal void SetAllScopingObjectFromDatagridValues(DataGridView dg)
        {
            foreach (DataGridViewRow dgRow in dg.Rows)
            {
                if (dgRow != null && dgRow.Cells.Count > 0)
                {
                    if (dgRow.Cells["Values"].Tag != null)
                    {
                        Question question = dgRow.Tag as Question;
                        if (question != null)
                        {
                            // Convert.ToString turns a null cell value into an empty string.
                            // Unlike SetAllDatagridValues, this method also stores the
                            // taxonomy-version row, and dates are stored in their displayed form.
                            question.DefaultValue = Convert.ToString(dgRow.Cells["Values"].Value);
                        }
                    }
                }
            }
        }

        //check whether the whole panel has been properly filled in
        internal bool MainPanelValidation(DataGridView dg)
        {
            //checks for empty fields
            if (!IsEmptyFieldInDatagrid(dg,false))
            {
                //check if UEN entered is Valid
                if (!IsUENvalid(GetDatagridRowCellText("sg-dei_UniqueEntityNumber", dg), dg))
                    return false;

                //check if Dates entered are Valid
                bool result = IsDateValid(dg);
                // The UEN, date and special-character checks run only when no empty field was
                // found. Each check returns early, so the user sees at most one message per
                // validation.
                if (result == false)
                    return false;

                //check for special characters anywhere in the text cells
                result = IsSpecialCharactersExist(dg,false);
                if (result == true)
                    return false;
            }
            else
            {

                return false;
            }

            //passed everything, return true
            return true;
        }

        /// <summary>
        /// Checks for special characters in one of two modes and returns true when a cell failed.
        /// The check uses EditedFormattedValue, so text still being typed is tested before it is
        /// committed.
        /// </summary>
        public bool IsSpecialCharactersExist(DataGridView dg,Boolean isCurrentCellCheck)
        {

            if (!isCurrentCellCheck)
            {
                foreach (DataGridViewRow dr in dg.Rows)
                {
                    // The type must equal DataGridViewTextBoxCell exactly, so combo-box cells and
                    // subclasses are skipped. The first offending cell is cleared and the scan
                    // stops, leaving later rows unchecked.
                    if (dr.Cells["Values"].GetType().Equals(typeof(DataGridViewTextBoxCell)))
                    {
                        if (CommonUtil.Check4SpecialCharacters(Convert.ToString(dr.Cells["Values"].EditedFormattedValue), String.Format(MessageResource.BP02_01_EM14, Convert.ToString(dr.Cells["FilingInformation"].Value))))
                        {
                            dr.Cells["Values"].Value = String.Empty;
                            return true;
                        }
                    }
                }
            }
            else
            {
                if (dg.CurrentCell != null)
                {
                    if (dg.CurrentCell.GetType().Equals(typeof(DataGridViewTextBoxCell)))
                    {
                        // This branch finds the label and the cell to clear by column index 1 and
                        // 2 of the current row rather than by name. RefreshEdit makes the open
                        // editor show the cleared value.
                        if (CommonUtil.Check4SpecialCharacters(Convert.ToString(dg.CurrentCell.EditedFormattedValue), String.Format(MessageResource.BP02_01_EM14, Convert.ToString(dg[1, dg.CurrentCell.RowIndex].Value))))
                        {

                            dg[2, dg.CurrentCell.RowIndex].Value = String.Empty;
                            dg.RefreshEdit();
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        //date checking based on checking the whole datagrid instead of only individual values

        private bool IsDateValid(DataGridView dg)
        {
            DataGridViewRow row = null;

            string CurrentStartDate = String.Empty;
            string CurrentEndDate = String.Empty;
            string PriorStartDate = String.Empty;
            string PriorEndDate = String.Empty;

            // Inclusive bounds for all four period dates.
            DateTime MinStartDate = new DateTime(1900, 1, 1);
            DateTime MaxEndDate = new DateTime(2050, 12, 31);

            //current period start date must lie within the allowed range
            row = GetDatagridRow("sg-dei_CurrentPeriodStartDate", dg,true);
            if (row != null)
            {
                CurrentStartDate = Convert.ToString(row.Cells["Values"].Value);
                // Unlike the other three dates, an empty current start date is not skipped, so
                // DateTime.Parse throws on it.
                if (DateTime.Parse(CurrentStartDate) > MaxEndDate || DateTime.Parse(CurrentStartDate) < MinStartDate)
                {
                    dg.FindForm().Show();
                    MsgBox.Show(String.Format(MessageResource.BP02_01_EM33, Convert.ToString(row.Cells["FilingInformation"].Value)), MessageBoxIcon.Error);
                    SelectGridItem("sg-dei_CurrentPeriodStartDate", dg);
                    // The CellEnter handler is detached while focus moves and then reattached, so
                    // dgQuestion_CellEnter does not run for this programmatic focus change.
                    FrmScopingQuestion.GetInstance().dgMainQuestion.CellEnter -= new DataGridViewCellEventHandler(FrmScopingQuestion.GetInstance().dgQuestion_CellEnter);
                    dg.Focus();
                    FrmScopingQuestion.GetInstance().dgMainQuestion.CellEnter += new DataGridViewCellEventHandler(FrmScopingQuestion.GetInstance().dgQuestion_CellEnter);
                    return false;
                }
            }

            //check if current end date < current start date
            row = GetDatagridRow("sg-dei_CurrentPeriodEndDate", dg,true);
            if (row != null)
            {
                CurrentEndDate = Convert.ToString(row.Cells["Values"].Value);
                if (!string.IsNullOrEmpty(CurrentEndDate))
                {
                    // An out-of-range end date only moves the current cell to the row's Values
                    // cell. The handler is not detached here, unlike the other failures.
                    if (DateTime.Parse(CurrentEndDate) > MaxEndDate || DateTime.Parse(CurrentEndDate) < MinStartDate)
                    {
                        dg.FindForm().Show();
                        MsgBox.Show(String.Format(MessageResource.BP02_01_EM33, Convert.ToString(row.Cells["FilingInformation"].Value)), MessageBoxIcon.Error);
                        dg.CurrentCell = row.Cells["Values"];
                        return false;
                    }
                    // The end date may equal the start date; a date one day earlier fails. The
                    // comparison uses the start value read above, so it depends on the start row
                    // having been found.
                    if (DateTime.Parse(CurrentEndDate) < DateTime.Parse(CurrentStartDate))
                    {
                        dg.FindForm().Show();
                        MsgBox.Show(String.Format(MessageResource.BP02_01_EM10, CurrentStartDate, CurrentEndDate), MessageBoxIcon.Error);
                        // move to the info icon cell first so the view switches to the cell with the error
                        dg.CurrentCell = row.Cells["InfoIcon"];
                        dg.CurrentCell = row.Cells["Values"];
                        FrmScopingQuestion.GetInstance().dgMainQuestion.CellEnter -= new DataGridViewCellEventHandler(FrmScopingQuestion.GetInstance().dgQuestion_CellEnter);
                        dg.Focus();
                        FrmScopingQuestion.GetInstance().dgMainQuestion.CellEnter += new DataGridViewCellEventHandler(FrmScopingQuestion.GetInstance().dgQuestion_CellEnter);
                        return false;
                    }
                }
            }
            //prior period start date must lie within the allowed range
            row = GetDatagridRow("sg-dei_PriorPeriodStartDate", dg,true);
            if (row != null)
            {
                PriorStartDate = Convert.ToString(row.Cells["Values"].Value);
                

                    // The prior-period dates are optional: an empty value skips the range check.
                    // Neither is compared with the other or with the current period.
                    if (!string.IsNullOrEmpty(PriorStartDate))
                    {
                        if (DateTime.Parse(PriorStartDate) > MaxEndDate || DateTime.Parse(PriorStartDate) < MinStartDate)
                        {
                            dg.FindForm().Show();
                        MsgBox.Show(String.Format(MessageResource.BP02_01_EM33, Convert.ToString(row.Cells["FilingInformation"].Value)), MessageBoxIcon.Error);
                            SelectGridItem("sg-dei_PriorPeriodStartDate", dg);
                            // For the prior-period rows, the handler is toggled on dgSubQuestion
                            // instead of dgMainQuestion.
                            FrmScopingQuestion.GetInstance().dgSubQuestion.CellEnter -= new DataGridViewCellEventHandler(FrmScopingQuestion.GetInstance().dgQuestion_CellEnter);
                            dg.Focus();
                            FrmScopingQuestion.GetInstance().dgSubQuestion.CellEnter += new DataGridViewCellEventHandler(FrmScopingQuestion.GetInstance().dgQuestion_CellEnter);
                            return false;
                        }
                    }
            }
            //prior period end date must lie within the allowed range
            row = GetDatagridRow("sg-dei_PriorPeriodEndDate", dg,true);
            if (row != null)
            {
                PriorEndDate = Convert.ToString(row.Cells["Values"].Value);
                if (!string.IsNullOrEmpty(PriorEndDate))
                {
                    if (DateTime.Parse(PriorEndDate) > MaxEndDate || DateTime.Parse(PriorEndDate) < MinStartDate)
                    {
                        dg.FindForm().Show();
                        MsgBox.Show(String.Format(MessageResource.BP02_01_EM33, Convert.ToString(row.Cells["FilingInformation"].Value)), MessageBoxIcon.Error);
                        SelectGridItem("sg-dei_PriorPeriodEndDate", dg);
                        FrmScopingQuestion.GetInstance().dgSubQuestion.CellEnter -= new DataGridViewCellEventHandler(FrmScopingQuestion.GetInstance().dgQuestion_CellEnter);
                        dg.Focus();
                        FrmScopingQuestion.GetInstance().dgSubQuestion.CellEnter += new DataGridViewCellEventHandler(FrmScopingQuestion.GetInstance().dgQuestion_CellEnter);
                        return false;
                    }
                }
            }
            // True only when every present date passed its checks.
            return true;
        }

        #endregion

        #region Disable and Enable

        //after setting all datagrid values, disable any further editing/changing to any of the questions

        internal void DisableAllCells(DataGridView dg)
        {
            foreach (DataGridViewRow row in dg.Rows)
            {
                //sanity check
                if (row != null && row.Cells.Count > 0)
                {
                    //only disable the Value.
                    row.Cells["Values"].ReadOnly = true;
                    // Read-only and grey are set on every row without touching
                    // Question.IsDisabled. This lets EnableAllCells later restore each question's
                    // own state.
                    row.DefaultCellStyle.BackColor = System.Drawing.Color.DarkGray;
                    if (row.Cells["Values"].GetType().Equals(typeof(DataGridViewComboBoxCell)))
                    {
                        var vals = row.Cells["Values"] as DataGridViewComboBoxCell;
                        vals.FlatStyle = FlatStyle.Flat;
                    }
                }

                //clear out all error texts
                row.Cells["Values"].ErrorText = string.Empty;

                //disable the filing formation column
                row.Cells["FilingInformation"].ReadOnly = true;
            }
        }

        /// <summary>
        /// Restores editing by first painting every row white, then re-applying read-only state and
        /// grey from each row's Question.IsDisabled. Rows without a Question keep whatever
        /// read-only state they had.
        /// </summary>
        internal void EnableAllCells(DataGridView dg)
        {
            foreach (DataGridViewRow row in dg.Rows)
            {
                //sanity check
                if (row != null && row.Cells.Count > 0)
                {
                   

                    //when enabling all cells, enable all to be in editable state, and also disable those cells that shoudld be disabled
                    if (row.Cells["Values"].GetType().Equals(typeof(DataGridViewComboBoxCell)))
                    {
                        var vals = row.Cells["Values"] as DataGridViewComboBoxCell;
                        vals.FlatStyle = FlatStyle.Flat;
                        
                    }

                    row.DefaultCellStyle.BackColor = System.Drawing.Color.White;


                    if (row.Tag != null && row.Tag as Question != null)
                    {
                        Question ques = row.Tag as Question;
                        row.ReadOnly = ques.IsDisabled;
                        row.Cells["FilingInformation"].ReadOnly = ques.IsDisabled;
                        row.Cells["Values"].ReadOnly = ques.IsDisabled;

                        //disabled questions keep the dark back color

                        if (ques.IsDisabled == true)
                        {
                            row.DefaultCellStyle.BackColor = System.Drawing.Color.DarkGray;
                                                    
                            if (row.Cells["Values"].GetType().Equals(typeof(DataGridViewComboBoxCell)))
                            {
                                var vals = row.Cells["Values"] as DataGridViewComboBoxCell;
                                vals.FlatStyle = FlatStyle.Flat;
                                
                            }
                        }
                    }

                    
                    // This runs after the IsDisabled-based setting above and overrides it, so the
                    // label column is read-only for every row.
                    row.Cells["FilingInformation"].ReadOnly = true;
                    
                }
            }
        }

        //disable any further editing/changing to a specific question and clear its value
        internal void DisableCell(string questionID, DataGridView dg)
        {
            // Clears the answer and its error, and marks the Question disabled so that a later
            // EnableAllCells keeps the row locked. If the question ID has no row, nothing happens.
            var row = GetDatagridRow(questionID, dg, true);

            //sanity check
            if (row != null && row.Cells.Count > 0)
            {
                //only disable the Value.
                row.Cells["Values"].ReadOnly = true;
                row.Cells["Values"].Value = null;
                //clear out all error texts
                row.Cells["Values"].ErrorText = string.Empty;
                row.DefaultCellStyle.BackColor = System.Drawing.Color.DarkGray;
                if (row.Cells["Values"].GetType().Equals(typeof(DataGridViewComboBoxCell)))
                {
                    var vals = row.Cells["Values"] as DataGridViewComboBoxCell;
                    vals.FlatStyle = FlatStyle.Flat;
                }

                if (row.Tag != null && row.Tag as Question != null)
                {
                    Question ques = row.Tag as Question;
                    ques.IsDisabled = true;

                }
                
                //disable the filing formation column
                row.Cells["FilingInformation"].ReadOnly = true;
            }
        }

        //disable any further editing/changing to a specific question
        // used to disable a question without clearing its value
        internal void DisableCellWithOutValues(string questionID, DataGridView dg)
        {
            // Same as DisableCell except that the current value and error text are kept.
            // Question.IsDisabled is still set, so EnableAllCells leaves the row read-only.
            var row = GetDatagridRow(questionID, dg, true);

            //sanity check
            if (row != null && row.Cells.Count > 0)
            {
                //only disable the Value.
                row.Cells["Values"].ReadOnly = true;
                row.DefaultCellStyle.BackColor = System.Drawing.Color.DarkGray;
                if (row.Cells["Values"].GetType().Equals(typeof(DataGridViewComboBoxCell)))
                {
                    var vals = row.Cells["Values"] as DataGridViewComboBoxCell;
                    vals.FlatStyle = FlatStyle.Flat;
                }

                if (row.Tag != null && row.Tag as Question != null)
                {
                    Question ques = row.Tag as Question;
                    ques.IsDisabled = true;

                }
                //disable the filing formation column
                row.Cells["FilingInformation"].ReadOnly = true;
            }
        }
        #endregion
    }
}
